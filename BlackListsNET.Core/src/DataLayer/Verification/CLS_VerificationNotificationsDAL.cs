/*
 * Looks up a batch of RFCs in the table that CLS_MAESTRA resolves for the key LN69BNOTIFICACIONES
 * and returns each row that matches. ValidateListArticle69B_V2 names the result A69 and delegates
 * to ConsultListArticle69B_V2. That method turns the Field list of the XML at DirXML into a column
 * list through CadenaSeleccionListSQL and runs one transactional T-SQL batch over the caller's
 * connection. EstructuraArticulo reads the same XML into an empty DataTable with matching columns
 * and three status columns.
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
    public class CLS_VerificationNotificationsDAL
    {
        /// <summary>
        /// When the configured system string is null or empty, ConnectionString keeps its default
        /// of null; the queries below do not read it.
        /// </summary>
        public CLS_VerificationNotificationsDAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                this.ConnectionString = CONFIG.SystemConnectionString;
            }
        }
        public string ConnectionString { get; set; }

        /// <summary>
        /// Valida contra notificaciones
        /// </summary>
        public DataTable ValidateListArticle69B_V2(string DirXML, SqlConnection Connection, string ConnectionMaestra)
        {
            DataTable dt = new DataTable();
            try
            {
                dt = ConsultListArticle69B_V2(DirXML, Connection, ConnectionMaestra);
                // Set after the query returns, so every successful result carries the name A69.
                dt.TableName = "A69";
                return dt;
            }
            catch (Exception pEx)
            {
                // Failures reach the caller as a new Exception whose message starts with this
                // method's name.
                throw new Exception("ValidateListArticle69B_V2: " + pEx.Message);
            }
        }

        /// <summary>
        /// Maps each Field row's FieldType, upper-cased, to a column type: TEXTO to string, FECHA
        /// to DateTime and BIT to bool. Unknown types are skipped, so the schema lines up column
        /// for column with the query only when every field uses one of these three.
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
                        // Added only when the Field table has rows; an XML with no fields gives a
                        // table with no columns at all.
                        dt.Columns.Add("HasError", typeof(bool));
                        dt.Columns.Add("Message", typeof(string));
                        dt.Columns.Add("IsArticulo69", typeof(bool));
                    }
                }
                return dt;
            }
            catch (Exception)
            {
                // A read error or a repeated FieldName returns the columns built so far rather
                // than throwing.
                return dt;
            }
        }    
        
        /// <summary>
        /// Consulta contra notificaciones
        /// </summary>
        public DataTable ConsultListArticle69B_V2(string DirXML, SqlConnection Connection, string ConnectionMaestra)
        {
            DataTable dt = new DataTable();
            try
            {
                // The key LN69BNOTIFICACIONES is resolved to a table name over the master
                // connection and inserted directly into the FROM clause.
                String LN69BNOTIFICACIONES = new CLS_MAESTRA { ConnectionString = ConnectionMaestra }.GetHeaderTableName("LN69BNOTIFICACIONES");
                StringBuilder sBuilder = new StringBuilder();
                sBuilder.AppendLine("BEGIN TRY");
                sBuilder.AppendLine("	BEGIN TRANSACTION;");
                // The caller must have created and filled #RFCs in the same session as Connection;
                // its RFC values are copied here into an NVARCHAR(100) temp table.
                sBuilder.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(100))");
                sBuilder.AppendLine("INSERT INTO #RFCTMP ");
                sBuilder.AppendLine("select RFC FROM #RFCs");
                // Selected fields come first in XML order, followed by the constants HasError
                // false, an empty Message and IsArticulo69 true on each matched row.
                sBuilder.AppendLine("select " + CadenaSeleccionListSQL(DirXML) + ",CAST ((0) AS BIT) as HasError,'' as Message,CAST ((1) AS BIT) as IsArticulo69");
                sBuilder.AppendLine("from "+ LN69BNOTIFICACIONES + " LN");
                sBuilder.AppendLine("INNER JOIN");
                // Forcing DATABASE_DEFAULT on both sides stops a collation mismatch between tempdb
                // and the list table from raising an error.
                sBuilder.AppendLine("#RFCTMP R ON LN.RFC COLLATE DATABASE_DEFAULT = R.RFC COLLATE DATABASE_DEFAULT");
                sBuilder.AppendLine("DROP TABLE #RFCTMP");
                sBuilder.AppendLine("	COMMIT TRANSACTION;");
                sBuilder.AppendLine("END TRY");
                sBuilder.AppendLine("BEGIN CATCH");
                // An error inside TRY is rolled back on the server and raised again, so it
                // shows up as an exception here.
                sBuilder.AppendLine("	ROLLBACK TRANSACTION;");
                sBuilder.AppendLine("	THROW;");
                sBuilder.AppendLine("END CATCH");
                dt = SqlHelper.ExecuteDatatable(sBuilder.ToString(), Connection, 9999);
                return dt;
            }
            catch (Exception pEx)
            {
                // Rewrapping keeps only the message text and drops the inner exception's type and
                // stack.
                throw new Exception(pEx.Message);
            }
        }

        /// <summary>
        /// Each FieldName becomes LN.FieldName followed by a comma, whatever its type; for RFC and
        /// Nombre the loop yields LN.RFC,LN.Nombre, before the last comma is trimmed.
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
                        // Reached only when the loop added at least one entry, so the last
                        // character is always the comma being removed.
                        Cadena = Cadena.Substring(0,Cadena.Length - 1);
                    }
                }

                return Cadena;
            }
            catch
            {
                // A missing or unparseable file gives an empty string instead of an exception.
                return Cadena;
            }
        }
    }
}
