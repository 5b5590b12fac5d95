using System;
using System.IO;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig
{
    /// <summary>
    /// Configuración general de BlackListsNET (book ConfiguracionLN).
    /// </summary>
    public class CLS_ConfiguracionLNBAL
    {
        private CLS_ConfiguracionLNDAL ConfiguracionDAL = new CLS_ConfiguracionLNDAL();
        private const string TemplateVersion = "1.0.0.0";

        public string ConnectionString
        {
            get { return ConfiguracionDAL.ConnectionString; }
            set { ConfiguracionDAL.ConnectionString = value; }
        }

        /// <summary>
        /// La configuración general, o null cuando aún no se ha configurado.
        /// </summary>
        public CLS_ConfiguracionLNInfo GetGeneralConfigInfo()
        {
            return ConfiguracionDAL.GetEntityObject();
        }

        /// <summary>
        /// Inserta la configuración cuando su Id es 0, en otro caso la actualiza. Devuelve su Id.
        /// </summary>
        public int Save(CLS_ConfiguracionLNInfo Info)
        {
            try
            {
                return Info.Id == 0 ? ConfiguracionDAL.Insert(Info) : ConfiguracionDAL.Update(Info);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ConfiguracionLNBAL.Save: " + ex.Message);
            }
        }

        /// <summary>
        /// Si no hay configuración, guarda una con las carpetas de descarga XML y CSV bajo la
        /// carpeta del programa y sin proyecto. Una configuración existente no se toca.
        /// </summary>
        public void InsertDefaultConfig()
        {
            try
            {
                if (GetGeneralConfigInfo() != null)
                    return;
                string Descargas = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Descargas");
                CLS_ConfiguracionLNInfo Info = new CLS_ConfiguracionLNInfo();
                Info.DirDescargaXML = Path.Combine(Descargas, "XML");
                Info.DirDescargaCSV = Path.Combine(Descargas, "CSV");
                Info.IdProject = 0;
                Info.Proyecto = string.Empty;
                ConfiguracionDAL.Insert(Info);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ConfiguracionLNBAL.InsertDefaultConfig: " + ex.Message);
            }
        }

        /// <summary>
        /// Estructura del book de la configuración general.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_ConfiguracionLNDAL.BookName, "Configuración general de BlackListsNET.", TemplateVersion,
                CLS_BookStructureBuilder.GetFields("DirDescargaXML,Texto,1000", "DirDescargaCSV,Texto,1000", "IdProject,Numero,0", "Proyecto,Texto,500"));
        }
    }
}
