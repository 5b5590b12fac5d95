/*
 * Reads and writes the one general-configuration record of the ConfiguracionLN book. The
 * connection string comes from the system connection when one is configured, and a caller can
 * replace it before any call. GetEntityObject looks up the book's physical table through
 * CLS_MAESTRA and maps one live row to a CLS_ConfiguracionLNInfo. Insert and Update both build the
 * same four field values through GetValues and pass them to the platform book functions, so a new
 * field has to be added in GetValues and in the read mapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    /// <summary>
    /// Acceso al book ConfiguracionLN, que guarda en un solo registro la configuración general de
    /// BlackListsNET (carpetas de descarga y proyecto).
    /// </summary>
    public class CLS_ConfiguracionLNDAL
    {
        public const string BookName = "ConfiguracionLN";

        /// <summary>
        /// Set by the constructor only when CONFIG.SystemConnectionString is non-empty; otherwise
        /// it stays null until a caller assigns it, as CLS_ConfiguracionLNBAL does through its own
        /// ConnectionString property.
        /// </summary>
        public string ConnectionString { get; set; }

        public CLS_ConfiguracionLNDAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
                ConnectionString = CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// El registro de configuración vigente (el primero no borrado), o null si no hay.
        /// </summary>
        public CLS_ConfiguracionLNInfo GetEntityObject()
        {
            try
            {
                // The table name is resolved at run time; an empty result means the book has not
                // been created yet, and that is reported as "no configuration" (null) instead of
                // an error.
                string HeaderTableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
                if (string.IsNullOrEmpty(HeaderTableName))
                    return null;
                // Rows with NUM_DOC of zero or below are skipped, and the lowest positive NUM_DOC
                // wins: with live rows 3 and 7, row 3 is returned.
                DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT TOP 1 * FROM {0} WHERE NUM_DOC > 0 ORDER BY NUM_DOC", HeaderTableName), ConnectionString);
                if (dt == null || dt.Rows.Count == 0)
                    return null;

                DataRow row = dt.Rows[0];
                CLS_ConfiguracionLNInfo Info = new CLS_ConfiguracionLNInfo();
                Info.Id = Convert.ToInt32(row[CLS_ConfiguracionLNInfo.FieldNames.Id]);
                Info.DirDescargaXML = Convert.ToString(row[CLS_ConfiguracionLNInfo.FieldNames.DirDescargaXML]);
                Info.DirDescargaCSV = Convert.ToString(row[CLS_ConfiguracionLNInfo.FieldNames.DirDescargaCSV]);
                // IdProject may be NULL in the table; then Info.IdProject keeps the value the
                // entity starts with.
                if (row[CLS_ConfiguracionLNInfo.FieldNames.IdProject] != DBNull.Value)
                    Info.IdProject = Convert.ToInt32(row[CLS_ConfiguracionLNInfo.FieldNames.IdProject]);
                Info.Proyecto = Convert.ToString(row[CLS_ConfiguracionLNInfo.FieldNames.Proyecto]);
                return Info;
            }
            catch (Exception ex)
            {
                // Only the inner message is kept, prefixed with the method name; the original
                // exception type and stack are not carried along.
                throw new Exception("CLS_ConfiguracionLNDAL.GetEntityObject: " + ex.Message);
            }
        }

        public int Insert(CLS_ConfiguracionLNInfo Info)
        {
            // Always adds a new row; CLS_ConfiguracionLNBAL calls it only when Info.Id is 0 or no
            // configuration exists yet.
            return Functions.InsertinBook(BookName, GetValues(Info), null, ConnectionString);
        }

        public int Update(CLS_ConfiguracionLNInfo Info)
        {
            // Writes all four fields to the row identified by Info.Id.
            return Functions.UpdateinBook(BookName, GetValues(Info), null, Info.Id, ConnectionString);
        }

        private List<CLS_FieldValues> GetValues(CLS_ConfiguracionLNInfo Info)
        {
            List<CLS_FieldValues> values = new List<CLS_FieldValues>();
            values.Add(new CLS_FieldValues(CLS_ConfiguracionLNInfo.FieldNames.DirDescargaXML, Info.DirDescargaXML, ModEnums.FieldType.String));
            values.Add(new CLS_FieldValues(CLS_ConfiguracionLNInfo.FieldNames.DirDescargaCSV, Info.DirDescargaCSV, ModEnums.FieldType.String));
            // IdProject is sent as its decimal text with the Numeric type; the other three fields
            // go as strings.
            values.Add(new CLS_FieldValues(CLS_ConfiguracionLNInfo.FieldNames.IdProject, Info.IdProject.ToString(), ModEnums.FieldType.Numeric));
            values.Add(new CLS_FieldValues(CLS_ConfiguracionLNInfo.FieldNames.Proyecto, Info.Proyecto, ModEnums.FieldType.String));
            return values;
        }
    }
}
