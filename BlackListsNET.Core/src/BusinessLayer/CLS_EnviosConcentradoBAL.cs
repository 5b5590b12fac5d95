using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Destinatarios del reporte concentrado (book EnviosConcentrado) y los grupos, usuarios y
    /// puestos de la base de datos corporativa entre los que se eligen.
    /// </summary>
    public class CLS_EnviosConcentradoBAL
    {
        private CLS_EnviosConcentradoDAL EnviosDAL = new CLS_EnviosConcentradoDAL();
        private const string TemplateVersion = "1.0.0.0";

        /// <summary>
        /// Todos los envíos configurados.
        /// </summary>
        public DataTable GetAllSend()
        {
            return EnviosDAL.GetAll();
        }

        /// <summary>
        /// El envío configurado para ese grupo, usuario o puesto en el módulo, o null.
        /// </summary>
        public CLS_EnviosConcentradoInfo GetEntityObject(CLS_Enums_Info.TypeSends Type, string UserOrGroupOrJob, string ModuleOrSatelite)
        {
            return EnviosDAL.GetEntityObject(Type.ToString(), UserOrGroupOrJob, ModuleOrSatelite);
        }

        /// <summary>
        /// Si ya existe un envío de ese tipo, grupo/usuario/puesto y módulo.
        /// </summary>
        public bool ValidateSend(string Type, string UserOrGroupOrJob, string ModuleOrSatelite)
        {
            return EnviosDAL.GetEntityObject(Type, UserOrGroupOrJob, ModuleOrSatelite) != null;
        }

        /// <summary>
        /// Inserta el envío cuando su Id es 0, en otro caso lo actualiza. Devuelve su Id.
        /// </summary>
        public int Save(CLS_EnviosConcentradoInfo EnviosInfo)
        {
            try
            {
                return EnviosInfo.Id == 0 ? EnviosDAL.Insert(EnviosInfo) : EnviosDAL.Update(EnviosInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_EnviosConcentradoBAL.Save: " + ex.Message);
            }
        }

        public void Delete(int Id)
        {
            EnviosDAL.Delete(Id);
        }

        /// <summary>
        /// Los módulos o satélites cuyo concentrado se envía: este satélite.
        /// </summary>
        public DataTable GetSatelite()
        {
            DataTable Satelites = new DataTable("Satelites");
            Satelites.Columns.Add(CLS_EnviosConcentradoInfo.FieldNames.ModuleOrSatelite, typeof(string));
            Satelites.Rows.Add(Resources.ProgramName.ToUpper());
            return Satelites;
        }

        /// <summary>
        /// Los grupos de la base de datos corporativa (GROUP_NAME).
        /// </summary>
        public DataTable GetAllGroup()
        {
            return CLS_GROUP.GetAllRelations(CorpConnectionString()).DefaultView.ToTable(true, "GROUP_NAME");
        }

        /// <summary>
        /// Los usuarios de la base de datos corporativa.
        /// </summary>
        public DataTable GetAllUser()
        {
            return CLS_USUARIO.GetAllUsuarioDbMinetra(CorpConnectionString());
        }

        /// <summary>
        /// Los puestos de los usuarios de la base de datos corporativa (CVEPUESS).
        /// </summary>
        public DataTable GetAllJobs()
        {
            return GetAllUser().DefaultView.ToTable(true, "CVEPUESS");
        }

        /// <summary>
        /// Estructura del book de envíos del concentrado.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_EnviosConcentradoDAL.BookName, "Destinatarios del reporte concentrado por módulo.", TemplateVersion,
                CLS_BookStructureBuilder.GetFields("Type,Texto,50", "ModuleOrSatelite,Texto,100", "UserOrGroupOrJob,Texto,100", "Email,Texto,500"));
        }

        /// <summary>
        /// Conexión a la base de datos corporativa; lee la configuración corporativa si aún no se ha leído
        /// (una lectura fallida no se guarda: la siguiente vuelve a leer).
        /// </summary>
        private static string CorpConnectionString()
        {
            if (GLOBAL.CONFIG_CORP == null)
            {
                CLS_ConfigCorp Corp = new CLS_ConfigCorp("MinetraCorp", AppDomain.CurrentDomain.BaseDirectory);
                Corp.Read();
                GLOBAL.CONFIG_CORP = Corp;
            }
            return GLOBAL.CONFIG_CORP.DbMinetraConnectionString;
        }
    }
}
