/*
 * Reads the investigation-status catalog book and adds entries to it. The connection string is
 * taken from the system configuration when the object is built. Before each query, the book's
 * header table is looked up by name, and the query fails early if the book is not registered.
 * Exists reuses GetAll and compares the texts in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    /// <summary>
    /// Acceso al book EstatusInvestigacion, el catálogo de estatus de investigación que se asignan
    /// a los RFC encontrados en las listas.
    /// </summary>
    public class CLS_EstatusInvestigacionDAL
    {
        public const string BookName = "EstatusInvestigacion";

        public string ConnectionString { get; set; }

        public CLS_EstatusInvestigacionDAL()
        {
            // When no system connection string is configured, ConnectionString stays unset, and a
            // caller has to assign it before any query.
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
                ConnectionString = CONFIG.SystemConnectionString;
        }

        private string GetHeaderTableName()
        {
            string HeaderTableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            // An empty name means the book is not registered, so the query stops here instead of
            // running SQL with no table name.
            if (string.IsNullOrEmpty(HeaderTableName))
                throw new Exception("No existe el book " + BookName + "; ejecute la verificación de tablas.");
            return HeaderTableName;
        }

        /// <summary>
        /// Los estatus del catálogo (NUM_DOC, Estatus, Descripcion) en el orden en que se dieron de alta.
        /// </summary>
        public DataTable GetAll()
        {
            try
            {
                // NUM_DOC > 0 leaves out soft-deleted rows, which keep a negated NUM_DOC.
                return SqlHelper.ExecuteDatatable(string.Format("SELECT NUM_DOC, Estatus, Descripcion FROM {0} WHERE NUM_DOC > 0 ORDER BY NUM_DOC", GetHeaderTableName()), ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_EstatusInvestigacionDAL.GetAll: " + ex.Message);
            }
        }

        /// <summary>
        /// Si ya existe en el catálogo un estatus con ese texto.
        /// </summary>
        public bool Exists(string Estatus)
        {
            try
            {
                // Matching ignores case, so "Abierto" and "ABIERTO" count as the same status. Each
                // call loads the whole catalog.
                return GetAll().AsEnumerable().Any(Row => string.Equals(Row.Field<string>("Estatus"), Estatus, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_EstatusInvestigacionDAL.Exists: " + ex.Message);
            }
        }

        public int Insert(CLS_EstatusInvestigacionInfo Info)
        {
            List<CLS_FieldValues> values = new List<CLS_FieldValues>();
            values.Add(new CLS_FieldValues(CLS_EstatusInvestigacionInfo.FielNames.Estatus, Info.Estatus, ModEnums.FieldType.String));
            values.Add(new CLS_FieldValues(CLS_EstatusInvestigacionInfo.FielNames.Descripcion, Info.Descripcion, ModEnums.FieldType.String));
            // Insert does not look up the header table, so the missing-book check in
            // GetHeaderTableName does not apply here.
            return Functions.InsertinBook(BookName, values, null, ConnectionString);
        }
    }
}
