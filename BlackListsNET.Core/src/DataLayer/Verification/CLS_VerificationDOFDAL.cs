/*
 * Checks a batch of RFCs against the table that CLS_MAESTRA resolves for the key LN69BDOF and
 * returns the rows that match. ValidateListArticle69B_V2 calls ConsultListArticle69B_V2. That
 * method builds its column list from the XML file at DirXML through CadenaSeleccionListSQL,
 * assembles one T-SQL batch and runs it on the caller's connection. EstructuraArticulo reads the
 * same XML to build an empty table whose columns follow that field list, plus three status
 * columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification
{
    public class CLS_VerificationDOFDAL
    {
        /// <summary>
        /// ConnectionString stays null when the configured system string is null or empty; the
        /// query methods here take their connections as parameters instead.
        /// </summary>
        public CLS_VerificationDOFDAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                this.ConnectionString = CONFIG.SystemConnectionString;
            }
        }
        public string ConnectionString { get; set; }

        /// <summary>
        /// Valida contra DOF
        /// </summary>
        public DataTable ValidateListArticle69B_V2(string DirXML, SqlConnection Connection, string ConnectionMaestra)
        {
            DataTable dt = new DataTable();
            try
            {
                dt = ConsultListArticle69B_V2(DirXML, Connection, ConnectionMaestra);
                // The name A69 is set on every successful result, so callers always get the same
                // table name.
                dt.TableName = "A69";
                return dt;
            }
            catch (Exception pEx)
            {
                // Any failure is rethrown as a plain Exception whose message is prefixed with this
                // method's name.
                throw new Exception("ValidateListArticle69B_V2: " + pEx.Message);
            }
        }

        /// <summary>
        /// Builds an empty schema from the Field rows of the XML, comparing types after ToUpper:
        /// TEXTO becomes string, FECHA DateTime and BIT bool, and any other type adds no column.
        /// For fields RFC (TEXTO) and Fecha (FECHA) the columns are RFC, Fecha, HasError, Message,
        /// IsArticulo69.
        /// </summary>
        public DataTable EstructuraArticulo(string DirXML)
        {
            DataTable dt = new DataTable();
            try
            {
                DataSet ds = new DataSet();
                ds.ReadXml(DirXML);
                if (ds != null && ds.Tables.Contains("Field"))
                {
                    if (ds.Tables["Field"].Rows.Count > 0)
                    {
                        foreach (DataRow nrwOrigen in ds.Tables["Field"].Rows)
                        {
                            if (nrwOrigen["FieldType"].ToString().ToUpper() == "TEXTO")
                            {
                                dt.Columns.Add(nrwOrigen["FieldName"].ToString(), typeof(string));
                            }
                            if (nrwOrigen["FieldType"].ToString().ToUpper() == "FECHA")
                            {
                                dt.Columns.Add(nrwOrigen["FieldName"].ToString(), typeof(DateTime));
                            }
                            if (nrwOrigen["FieldType"].ToString().ToUpper() == "BIT")
                            {
                                dt.Columns.Add(nrwOrigen["FieldName"].ToString(), typeof(bool));
                            }
                        }
                        // The status columns are added only when at least one Field row exists,
                        // and they match the constant columns the query appends.
                        dt.Columns.Add("HasError", typeof(bool));
                        dt.Columns.Add("Message", typeof(string));
                        dt.Columns.Add("IsArticulo69", typeof(bool));
                    }
                }
                return dt;
            }
            catch (Exception)
            {
                // A missing file, bad XML or a duplicate FieldName returns the columns added so
                // far instead of throwing.
                return dt;
            }
        }    
        
        /// <summary>
        /// Consulta contra DOF
        /// </summary>
        public DataTable ConsultListArticle69B_V2(string DirXML, SqlConnection Connection, string ConnectionMaestra)
        {
            DataTable dt = new DataTable();
            try
            {
                // The physical table name is looked up over the master connection and spliced into
                // the FROM clause.
                String LN69BDOF = new CLS_MAESTRA { ConnectionString = ConnectionMaestra }.GetHeaderTableName("LN69BDOF");
                StringBuilder sBuilder = new StringBuilder();
                sBuilder.AppendLine("BEGIN TRY");
                sBuilder.AppendLine("	BEGIN TRANSACTION;");
                // #RFCs must already exist in the session of Connection; this batch only copies
                // its RFC column into a local NVARCHAR(100) table.
                sBuilder.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(100))");
                sBuilder.AppendLine("INSERT INTO #RFCTMP ");
                sBuilder.AppendLine("select RFC FROM #RFCs");
                // Every matched row gets HasError false, an empty Message and IsArticulo69 true;
                // RFCs with no match produce no row.
                sBuilder.AppendLine("select " + CadenaSeleccionListSQL(DirXML) + ",CAST ((0) AS BIT) as HasError,'' as Message,CAST ((1) AS BIT) as IsArticulo69");
                sBuilder.AppendLine("from " + LN69BDOF + " LN");
                sBuilder.AppendLine("INNER JOIN");
                // COLLATE DATABASE_DEFAULT on both sides prevents a collation conflict between the
                // temp table, which takes the tempdb collation, and the list table.
                sBuilder.AppendLine("#RFCTMP R ON LN.RFC COLLATE DATABASE_DEFAULT = R.RFC COLLATE DATABASE_DEFAULT");
                sBuilder.AppendLine("DROP TABLE #RFCTMP");
                sBuilder.AppendLine("	COMMIT TRANSACTION;");
                sBuilder.AppendLine("END TRY");
                sBuilder.AppendLine("BEGIN CATCH");
                // An error inside TRY is rolled back on the server and raised again, so it
                // reaches the catch block here as an exception.
                sBuilder.AppendLine("	ROLLBACK TRANSACTION;");
                sBuilder.AppendLine("	THROW;");
                sBuilder.AppendLine("END CATCH");
                dt = SqlHelper.ExecuteDatatable(sBuilder.ToString(), Connection, 999);
                return dt;
            }
            catch (Exception pEx)
            {
                // Only the message is kept; the original exception type and stack trace are lost.
                throw new Exception(pEx.Message);
            }
        }

        /// <summary>
        /// Prefixes every FieldName with LN. and joins them with commas, whatever its FieldType, so
        /// fields RFC and Nombre give LN.RFC,LN.Nombre.
        /// </summary>
        public string CadenaSeleccionListSQL(string DirXML)
        {
            string Cadena = string.Empty;
            try
            {
                DataSet ds = new DataSet();
                ds.ReadXml(DirXML);
                if (ds != null && ds.Tables.Contains("Field"))
                {
                    if (ds.Tables["Field"].Rows.Count > 0)
                    {
                        foreach (DataRow nrwOrigen in ds.Tables["Field"].Rows)
                        {
                            Cadena += "LN." + nrwOrigen["FieldName"].ToString() + ",";
                        }
                        // Removes the trailing comma left by the loop. This runs only after at
                        // least one field was added, so Length is at least 4.
                        Cadena = Cadena.Substring(0,Cadena.Length - 1);
                    }
                }

                return Cadena;
            }
            catch
            {
                // A missing or unreadable XML file yields an empty string instead of an exception.
                return Cadena;
            }
        }
    }
}
