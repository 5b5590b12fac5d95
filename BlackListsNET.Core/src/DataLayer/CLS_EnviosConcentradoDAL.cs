using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    /// <summary>
    /// Acceso al book EnviosConcentrado: a qué grupo, usuario o puesto se envía el reporte
    /// concentrado de cada módulo o satélite.
    /// </summary>
    public class CLS_EnviosConcentradoDAL
    {
        public const string BookName = "EnviosConcentrado";

        public string ConnectionString { get; set; }

        public CLS_EnviosConcentradoDAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
                ConnectionString = CONFIG.SystemConnectionString;
        }

        private string GetHeaderTableName()
        {
            string HeaderTableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrEmpty(HeaderTableName))
                throw new Exception("No existe el book " + BookName + "; ejecute la verificación de tablas.");
            return HeaderTableName;
        }

        /// <summary>
        /// Todos los envíos configurados.
        /// </summary>
        public DataTable GetAll()
        {
            try
            {
                // Deleted rows are excluded. Rows are grouped by Type and then sorted by recipient
                // within each Type.
                return SqlHelper.ExecuteDatatable(string.Format("SELECT NUM_DOC, Type, ModuleOrSatelite, UserOrGroupOrJob, Email FROM {0} WHERE NUM_DOC > 0 ORDER BY Type, UserOrGroupOrJob", GetHeaderTableName()), ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_EnviosConcentradoDAL.GetAll: " + ex.Message);
            }
        }

        /// <summary>
        /// El envío de ese tipo, grupo/usuario/puesto y módulo, o null si no está configurado.
        /// </summary>
        public CLS_EnviosConcentradoInfo GetEntityObject(string Type, string UserOrGroupOrJob, string ModuleOrSatelite)
        {
            try
            {
                DataTable dt = new DataTable();
                using (SqlConnection Connection = new SqlConnection(ConnectionString))
                using (SqlCommand Command = new SqlCommand(string.Format("SELECT TOP 1 * FROM {0} WHERE NUM_DOC > 0 AND Type = @Type AND UserOrGroupOrJob = @UserOrGroupOrJob AND ModuleOrSatelite = @ModuleOrSatelite", GetHeaderTableName()), Connection))
                {
                    // Null arguments become empty strings, so they match only rows stored with an
                    // empty value. Sending null would leave the parameter unsupplied.
                    Command.Parameters.AddWithValue("@Type", Type ?? string.Empty);
                    Command.Parameters.AddWithValue("@UserOrGroupOrJob", UserOrGroupOrJob ?? string.Empty);
                    Command.Parameters.AddWithValue("@ModuleOrSatelite", ModuleOrSatelite ?? string.Empty);
                    new SqlDataAdapter(Command).Fill(dt);
                }
                if (dt.Rows.Count == 0)
                    return null;

                DataRow row = dt.Rows[0];
                return new CLS_EnviosConcentradoInfo
                {
                    Id = Convert.ToInt32(row[CLS_EnviosConcentradoInfo.FieldNames.Id]),
                    Type = Convert.ToString(row[CLS_EnviosConcentradoInfo.FieldNames.Type]),
                    ModuleOrSatelite = Convert.ToString(row[CLS_EnviosConcentradoInfo.FieldNames.ModuleOrSatelite]),
                    UserOrGroupOrJob = Convert.ToString(row[CLS_EnviosConcentradoInfo.FieldNames.UserOrGroupOrJob]),
                    Email = Convert.ToString(row[CLS_EnviosConcentradoInfo.FieldNames.Email])
                };
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_EnviosConcentradoDAL.GetEntityObject: " + ex.Message);
            }
        }

        public int Insert(CLS_EnviosConcentradoInfo Info)
        {
            // Nothing here checks whether an active row with the same Type, UserOrGroupOrJob and
            // ModuleOrSatelite already exists.
            return Functions.InsertinBook(BookName, GetValues(Info), null, ConnectionString);
        }

        public int Update(CLS_EnviosConcentradoInfo Info)
        {
            // All four fields are rewritten for the row with Info.Id.
            return Functions.UpdateinBook(BookName, GetValues(Info), null, Info.Id, ConnectionString);
        }

        /// <summary>
        /// Borrado lógico: NUM_DOC se vuelve negativo, como en los demás books del módulo.
        /// </summary>
        public int Delete(int Id)
        {
            using (SqlConnection Connection = new SqlConnection(ConnectionString))
            using (SqlCommand Command = new SqlCommand(string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = @Id", GetHeaderTableName()), Connection))
            {
                Command.Parameters.AddWithValue("@Id", Id);
                // There is no try/catch, so errors propagate unwrapped.
                Connection.Open();
                return Command.ExecuteNonQuery();
            }
        }

        private List<CLS_FieldValues> GetValues(CLS_EnviosConcentradoInfo Info)
        {
            List<CLS_FieldValues> values = new List<CLS_FieldValues>();
            values.Add(new CLS_FieldValues(CLS_EnviosConcentradoInfo.FieldNames.Type, Info.Type, ModEnums.FieldType.String));
            values.Add(new CLS_FieldValues(CLS_EnviosConcentradoInfo.FieldNames.ModuleOrSatelite, Info.ModuleOrSatelite, ModEnums.FieldType.String));
            values.Add(new CLS_FieldValues(CLS_EnviosConcentradoInfo.FieldNames.UserOrGroupOrJob, Info.UserOrGroupOrJob, ModEnums.FieldType.String));
            values.Add(new CLS_FieldValues(CLS_EnviosConcentradoInfo.FieldNames.Email, Info.Email, ModEnums.FieldType.String));
            return values;
        }
    }
}
