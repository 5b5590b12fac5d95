/*
 * Builds and fills the SQL Server tables that hold the downloaded lists, driven by an XML
 * description whose "Field" table gives FieldName, FieldType, FieldSize and Position for each
 * column. AlterTableDinamic, CreateTableDinamic and CreateTableTMP turn that description into
 * CREATE or ALTER statements, quoting names through QuoteIdentifier. ImportarCSVLN reads a CSV and
 * converts each line into the shape of the book's header table. It then truncates and bulk-loads
 * that table in one transaction and updates the book's current folio. GetResultImport and the
 * UltimaFecha methods read counts and latest change values from LN69 and LN69B.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.PROCNASA.DataAccess;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Transactions;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Download
{
  public  class CLS_DownloadDAL
    {
        /// <summary>
        /// Filled by the constructor from the global system connection string when that is
        /// non-empty. AlterTableDinamic, CheckExistingTable, DropTablaLN and the UltimaFecha
        /// methods always run against it, while ImportarCSVLN and GetResultImport fall back to it
        /// only when the configuration has no project id.
        /// </summary>
        public string ConnectionString { set; get; }
        /// <summary>
        /// These strings equal the table names that GetResultImport and the UltimaFecha methods
        /// query directly.
        /// </summary>
        public const string BookNameLN69 = "LN69";
        public const string BookNameLN69B = "LN69B";

        /// <summary>
        /// The leading # makes SQL Server create these as temporary tables that exist only for the
        /// session that created them. They therefore only suit the methods that take an open
        /// SqlConnection, where creation and bulk copy share one session.
        /// </summary>
        public const string BookNameLN69TMP = "#LN69_TMP";
        public const string BookNameLN69BTMP = "#LN69B_TMP";
        public const string BookNameRFC = "#RFCs";
        public const string XMLName69 = "LN69_Local.xml";
        public const string XMLName69B = "LN69B_Local.xml";

        public CLS_DownloadDAL()
        {
            // Without a non-empty global value the property stays null, and callers must assign it
            // before using the methods that depend on it.
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        /// <summary>
        /// This overload copies the fixed columns CVE_BLOQ, NUM_DOC and USUARIO, FHA_ALTA when the
        /// DataTable has it, plus every described field. Any column not mapped here is left to the
        /// table default.
        /// </summary>
        public void BulkIns(DataTable dt, string TableName, DataSet ds, string NewConn)
        {
            try
            {
                
                using (SqlBulkCopy bc = new SqlBulkCopy(NewConn))
                {
                    bc.ColumnMappings.Add(new SqlBulkCopyColumnMapping("CVE_BLOQ", "CVE_BLOQ"));
                    bc.ColumnMappings.Add(new SqlBulkCopyColumnMapping("NUM_DOC", "NUM_DOC"));
                    bc.ColumnMappings.Add(new SqlBulkCopyColumnMapping("USUARIO", "USUARIO"));
                    if (dt.Columns.Contains("FHA_ALTA"))
                    {
                        bc.ColumnMappings.Add(new SqlBulkCopyColumnMapping("FHA_ALTA", "FHA_ALTA"));
                    }
                    // Every mapping must name a column present in dt. A FieldName missing from dt
                    // makes WriteToServer throw, and the error surfaces through the catch below.
                    foreach (DataRow row in ds.Tables["Field"].Rows)
                    {
                        bc.ColumnMappings.Add(new SqlBulkCopyColumnMapping(row["FieldName"].ToString(), row["FieldName"].ToString()));
                    }
                    bc.DestinationTableName = TableName;
                    // The timeout is in seconds; 1000 is the same span as the TransactionScope
                    // timeout ImportarCSVLN wraps around this call.
                    bc.BulkCopyTimeout = 1000;
                    bc.WriteToServer(dt);
                    bc.Close();
                }
                
            }
            catch (Exception e)
            {
                // Each public method rewraps a failure as a new Exception whose message is the
                // method name in front of the original message, and the original is not attached
                // as inner exception. DropTablaLN and UpdateFolioActual also add the name they
                // were given.
                throw new Exception("CLS_DownloadDAL.BulkIns: " + e.Message);
            }

        }
        /// <summary>
        /// Maps only the described fields, with the same name on both sides, onto a caller-owned
        /// connection. Unlike the string overload it adds no CVE_BLOQ, NUM_DOC, USUARIO or FHA_ALTA
        /// mapping, and because mappings exist SqlBulkCopy copies only mapped columns, so those
        /// columns are not sent.
        /// </summary>
        public void BulkIns(DataTable dt, string TableName, DataSet ds, SqlConnection _Connect)
        {
            try
            {
                using (SqlBulkCopy bc = new SqlBulkCopy(_Connect))
                {
                    
                    foreach (DataRow row in ds.Tables["Field"].Rows)
                    {
                        bc.ColumnMappings.Add(new SqlBulkCopyColumnMapping(row["FieldName"].ToString(), row["FieldName"].ToString()));
                    }
                    bc.DestinationTableName = TableName;
                    bc.BulkCopyTimeout = 1000;
                    bc.WriteToServer(dt);
                    bc.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.BulkIns: " + e.Message);
            }

        }
        /// <summary>
        /// Empties the table before ImportarCSVLN reloads it. TRUNCATE also reseeds any identity
        /// column, so after a reload identity values restart from the seed.
        /// </summary>
        public void TruncateTable(string TableName, string NewConn)
        {
            try
            {
                SqlHelper.ExecuteNonQuery("truncate table " + TableName, NewConn);
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.TruncateTable: " + e.Message);
            }
        }
        /// <summary>
        /// Makes the table on ConnectionString match the XML field list. When the table exists,
        /// only the described fields it lacks are added; when it does not, it is created with
        /// CVE_ENC, FHA_ALTA and Usuario ahead of the described fields. Existing columns are never
        /// dropped or retyped, and the method returns 1 or throws.
        /// </summary>
        public int AlterTableDinamic(DataSet ds, string TableName)
        {
            try
            {
                StringBuilder str_sql = new StringBuilder();
                string strCT;
                DataTable dtStructure = new DataTable();
                dtStructure.Columns.Add("COLUMN_NAME", typeof(string));
                if (this.CheckExistingTable(TableName) == 1)
                {
                    str_sql = new StringBuilder();
                    // If ds is null or has no rows in "Field", an existing table is left as it is.
                    if (ds != null && ds.Tables.Contains("Field") && ds.Tables["Field"].Rows.Count > 0)
                    {
                        // TOP(0) returns no rows, only the column set, which is all the comparison
                        // needs.
                        DataTable dsExist = SqlHelper.ExecuteDatatable("select top(0) * from " + QuoteIdentifier(TableName), this.ConnectionString);
                        foreach (DataColumn dc in dsExist.Columns)
                        {
                            // The three fixed columns are kept out of the list. The comparison is
                            // case-sensitive, so a column spelled USUARIO stays in it.
                            if (dc.ColumnName != "CVE_ENC" && dc.ColumnName != "FHA_ALTA" && dc.ColumnName != "Usuario")
                            {
                                DataRow DR = dtStructure.NewRow();
                                DR["COLUMN_NAME"] = dc.ColumnName;
                                dtStructure.Rows.Add(DR);
                            }
                        }
                        string TipoDato = string.Empty;
                        foreach (DataRow row in ds.Tables["Field"].Rows)
                        {
                            // DataTable.Select compares strings case-insensitively by default, so
                            // a field "rfc" counts as present when the table has "RFC". Quotes are
                            // doubled so that a name containing ' stays a valid filter literal.
                            if (dtStructure.Select("COLUMN_NAME='" + row["FieldName"].ToString().Replace("'", "''") + "'").Length == 0)
                            {
                                if (row["FieldType"].ToString() == "TEXTO")
                                {
                                    TipoDato = "[NVARCHAR](" + SqlLength(row["FieldSize"].ToString()) + ")";
                                }
                                if (row["FieldType"].ToString() == "FECHA")
                                {
                                    TipoDato = "[DATETIME]";
                                }
                                if (row["FieldType"].ToString() == "BIT")
                                {
                                    TipoDato = "[BIT]";
                                }
                                // New columns are added as NULL because rows already in the table
                                // have no value for them. Each missing field gets its own ALTER
                                // line, and all the lines go to the server in the single batch
                                // below.
                                str_sql.AppendLine("ALTER TABLE " + QuoteIdentifier(TableName) + " ADD " + QuoteIdentifier(row["FieldName"].ToString()) + " " + TipoDato + " NULL;");
                            }
                        }
                        // The call is skipped when every described field already exists.
                        if (!string.IsNullOrEmpty(str_sql.ToString()))
                        {
                            SqlHelper.ExecuteNonQuery(str_sql.ToString(), this.ConnectionString);
                        }
                        dtStructure.Clear();
                    }
                }
                else
                {
                    str_sql = new StringBuilder();
                    // CVE_ENC numbers rows automatically from 1, and FHA_ALTA must be filled on
                    // every insert; the described fields follow, each nullable.
                    str_sql.AppendLine("CREATE TABLE [dbo]." + QuoteIdentifier(TableName) + "([CVE_ENC] [numeric](18, 0) IDENTITY(1,1) NOT NULL,[FHA_ALTA][datetime] NOT NULL,[Usuario][varchar](50) NULL, ");
                    // CreateTableDinamic returns the definitions joined by commas with no trailing
                    // comma, so the appended parenthesis closes the column list.
                    strCT = this.CreateTableDinamic(ds.Tables["Field"]);
                    str_sql.AppendFormat(strCT + ")");
                    if (!string.IsNullOrEmpty(str_sql.ToString()))
                    {
                        SqlHelper.ExecuteNonQuery(str_sql.ToString(), this.ConnectionString);
                    }
                }
                return 1;
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.AlterTableDinamic: " + e.Message);
            }
        }
        /// <summary>
        /// Returns 1 when OBJECT_ID resolves TableName in the database of ConnectionString, and 0
        /// otherwise or when no row comes back. The name goes in as a string literal with quotes
        /// doubled, so it may carry a schema prefix such as dbo.LN69. A null name becomes empty,
        /// which OBJECT_ID does not resolve, so it yields 0.
        /// </summary>
        public int CheckExistingTable(string TableName)
        {
            try
            {
                DataTable dt;
                string conN = ConnectionString;
                StringBuilder strCommand = new StringBuilder();
                strCommand.AppendLine("IF OBJECT_ID('" + (TableName ?? string.Empty).Replace("'", "''") + "') IS NOT NULL");
                strCommand.AppendLine("BEGIN");
                strCommand.AppendLine("	SELECT 1 AS Res");
                strCommand.AppendLine("END");
                strCommand.AppendLine("ELSE BEGIN");
                strCommand.AppendLine("	SELECT 0 AS Res");
                strCommand.AppendLine("END");
                dt = SqlHelper.ExecuteDatatable(strCommand.ToString(), conN);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return (Convert.ToInt32(dt.Rows[0]["Res"].ToString()));
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.CheckExistingTable: " + e.Message);
            }
        }
        /// <summary>
        /// Builds the column-definition list for CREATE TABLE from the field rows: TEXTO becomes
        /// NVARCHAR with the size from SqlLength, FECHA becomes DATETIME and BIT becomes BIT, and
        /// every column is nullable. The rows (Nombre, TEXTO, 120) and (Alta, FECHA) give "[Nombre]
        /// [NVARCHAR](120) NULL,[Alta] [DATETIME] NULL".
        /// </summary>
        public string CreateTableDinamic(DataTable dt)
        {
            try
            {
                string TipoDato = string.Empty;
                string contenido = string.Empty;

                foreach (DataRow row in dt.Rows)
                {
                    if (row["FieldType"].ToString() == "TEXTO")
                    {
                        TipoDato = "[NVARCHAR](" + SqlLength(row["FieldSize"].ToString()) + ")";
                    }

                    if (row["FieldType"].ToString() == "FECHA")
                    {
                        TipoDato = "[DATETIME]";
                    }
                    if (row["FieldType"].ToString() == "BIT")
                    {
                        TipoDato = "[BIT]";
                    }
                    contenido = contenido + QuoteIdentifier(row["FieldName"].ToString()) + " " + TipoDato + " NULL,";
                   // The type is reset for each row, so a FieldType outside the three known ones
                   // yields a column with no type rather than the previous row's type.
                   TipoDato = string.Empty;
                }
                // Drops the final comma. With no rows, contenido is empty and Substring gets
                // length -1, which throws and is rewrapped below.
                contenido = contenido.Substring(0, contenido.Length - 1);
                return contenido;
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.CreateTableDinamic: " + e.Message);
            }
        }
        /// <summary>
        /// Returns an empty DataTable carrying the table's columns and types. ImportarCSVLN uses it
        /// both as the template for NewRow and as the source of the bulk copy.
        /// </summary>
        public DataTable GetStructureLN(string TablaName, string NewConn)
        {
            try
            {
                return SqlHelper.ExecuteDatatable("SELECT TOP(0) * FROM " + TablaName, NewConn);
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.GetStructureLN: " + e.Message);
            }


        }
        /// <summary>
        /// Replaces the contents of the header table of BookName with the lines of a CSV file. Each
        /// data line becomes one row, numbered from 1 in NUM_DOC and stamped with today's date, the
        /// user's initials and the book id. Every other described column is filled from the CSV
        /// cell at the 1-based Position the XML gives it.
        /// </summary>
        public void ImportarCSVLN(string DirXML, string DirCSVLN, string BookName)
        {
            try
            {
                CLS_ConfiguracionLNBAL ConfigBAL69 = new CLS_ConfiguracionLNBAL();
                CLS_ConfiguracionLNInfo ConfigInfo69 = ConfigBAL69.GetGeneralConfigInfo();
                string NewConn69 = string.Empty;
                // A configured project id switches every read and write of the import to that
                // project's connection string.
                if (ConfigInfo69.IdProject > 0)
                {
                    BusinessLayer.Funciones.Funciones BALFunc69 = new BusinessLayer.Funciones.Funciones();
                    NewConn69 = BALFunc69.NewConnectionString(ConfigInfo69.IdProject);
                }
                else
                {
                    NewConn69 = ConnectionString;
                }
                // The thread culture is set to es-MX before any formatting or parsing below, and
                // the change remains on the calling thread after return.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("es-MX");
                DataTable dt;
                DataSet dsXML = new DataSet();
                dsXML.ReadXml(DirXML);
                DataTable dtLNCSV = PROCNASA.BusinessLayer.CLS_Excel.GetCSVFile69NewLocal(DirCSVLN);
                CLS_Book cLs_Book = new CLS_Book
                {
                    ConnectionString = NewConn69
                };
                CLS_BookInfo cLS_BookInfo = new CLS_BookInfo();
                // The book id is read through NewConn69 and fills CVE_BLOQ on every row.
                int NumBloq = cLs_Book.GetBook(BookName).Id;
                // Holds the document number of the next row and advances only when a row is
                // actually added.
                int L_Num_Doc = 1;
                CLS_MAESTRA dALmethods = new CLS_MAESTRA();
                dALmethods.ConnectionString = NewConn69;
                // The column set of this header table, not the XML, decides which columns each new
                // row has.
                string TableName = dALmethods.GetHeaderTableName(BookName);
                dt = GetStructureLN(TableName, NewConn69);
                foreach (DataRow row in dtLNCSV.Rows)
                {
                    // A line whose first cell is exactly "RFC" is taken as a header line and
                    // skipped without using up a NUM_DOC.
                    if (row[0].ToString() != "RFC")
                    {
                        DataRow drInsert;
                        drInsert = dt.NewRow();
                        foreach (DataColumn col in dt.Columns)
                        {
                            try
                            {
                                // CVE_ENC is never assigned, and the string overload of BulkIns
                                // does not map it either.
                                if (col.ColumnName != "CVE_ENC")
                                {
                                    if (col.ColumnName == "FHA_ALTA")
                                    {
                                        // Stored as text in the es-MX short date format set above,
                                        // without a time of day.
                                        drInsert["FHA_ALTA"] = DateTime.Now.ToShortDateString();
                                    }
                                    else
                                    if (col.ColumnName == "USUARIO")
                                    {
                                        drInsert["USUARIO"] = PROCNASA.GLOBAL.gUsuario.Iniciales;
                                    }
                                    else
                                    if (col.ColumnName == "CVE_BLOQ")
                                    {
                                        drInsert["CVE_BLOQ"] = NumBloq;
                                    }
                                    else
                                    if (col.ColumnName == "NUM_DOC")
                                    {
                                        drInsert["NUM_DOC"] = L_Num_Doc;
                                    }
                                    else
                                    if (col.ColumnName != "ULTIMOUSR" && col.ColumnName != "ACTUALIZADO" && col.ColumnName != "NUMDOCPADRE" && col.ColumnName != "BLQPADRE" && col.ColumnName != "CONT_ENC")

                                    {
                                        // Columns in the exclusion list above, and columns with no
                                        // matching FieldName in the XML, are left unset in the new
                                        // row. The match goes through a filter expression, which
                                        // is case-insensitive.
                                        DataRow[] dtResult = dsXML.Tables["Field"].Select("FieldName='" + col.ColumnName + "'");
                                        if (dtResult.Length != 0)
                                        {
                                            if (dtResult[0]["FieldType"].ToString() == "TEXTO")
                                            {
                                                // Position is 1-based, hence the -1, so Position 3
                                                // reads the cell at index 2. Single quotes are
                                                // removed from text values, so ab'cd is stored as
                                                // abcd.
                                                drInsert[col.ColumnName] = row[Convert.ToInt32(dtResult[0]["Position"]) - 1].ToString().Replace("'", "");
                                            }
                                            if (dtResult[0]["FieldType"].ToString() == "FECHA")
                                            {
                                                // The es-MX "a. m." / "p. m." markers are removed
                                                // before parsing and applied to the hour afterwards,
                                                // so "05/03/2021 02:10:00 p. m." is read as 14:10.
                                                string FechaHora = row[Convert.ToInt32(dtResult[0]["Position"]) - 1].ToString().Replace(" p. m.", "").Replace(" P. M.", "")
                                                    .Replace(" a. m.", "")
                                                    .Replace(" A. M.", "");
                                                // An empty cell stores DBNull instead of being
                                                // parsed.
                                                if (!string.IsNullOrEmpty(row[Convert.ToInt32(dtResult[0]["Position"]) - 1].ToString()))
                                                {
                                                    DateTime fecha = Convert.ToDateTime(FechaHora, CultureInfo.CreateSpecificCulture("es-MX"));
                                                    string Marca = row[Convert.ToInt32(dtResult[0]["Position"]) - 1].ToString();
                                                    // The marker is looked up in the untouched text
                                                    // because it was stripped from FechaHora. Only hours
                                                    // below 12 get +12, so a p. m. value already written
                                                    // as 15:00 stays 15:00. For a. m. only hour 12 moves
                                                    // back, so "12:30:00 a. m." becomes 00:30.
                                                    if ((Marca.Contains(" p. m.") || Marca.Contains(" P. M.")) && fecha.Hour < 12)
                                                    {
                                                        fecha = fecha.AddHours(12);
                                                    }
                                                    else if ((Marca.Contains(" a. m.") || Marca.Contains(" A. M.")) && fecha.Hour == 12)
                                                    {
                                                        fecha = fecha.AddHours(-12);
                                                    }
                                                    // The value is written back as text in
                                                    // year-month-day order with a 24-hour H that has no
                                                    // leading zero. A time of 14:05 therefore appears as
                                                    // 14:05:00, and 00:30 as 0:30:00.
                                                    drInsert[col.ColumnName] = fecha.ToString("yyyy-MM-dd H:mm:ss");
                                                }
                                                else
                                                {
                                                    drInsert[col.ColumnName] = DBNull.Value;
                                                }
                                            }
                                            if (dtResult[0]["FieldType"].ToString() == "BIT")
                                            {
                                                // Only TRUE or FALSE, in any case and with
                                                // surrounding spaces, set the bit; any other text
                                                // leaves the column unset.
                                                if (row[Convert.ToInt32(dtResult[0]["Position"]) - 1].ToString().ToUpper().Trim() == "FALSE")
                                                {
                                                    drInsert[col.ColumnName] = false;
                                                }
                                                else
                                                if (row[Convert.ToInt32(dtResult[0]["Position"]) - 1].ToString().ToUpper().Trim() == "TRUE")
                                                {
                                                    drInsert[col.ColumnName] = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(ex.Message);
                            }
                        }
                        dt.Rows.Add(drInsert);
                        // NUM_DOC stays consecutive over the rows actually added, because skipped
                        // header lines do not advance it.
                        L_Num_Doc = L_Num_Doc + 1;
                    }
                }
                if (dt.Rows.Count > 0)
                {
                    // The truncate runs only when at least one data row was built. An empty CSV,
                    // or one holding only the header row, leaves the existing table contents
                    // untouched. Truncate and bulk copy run in one transaction, so a failed copy
                    // keeps the previous list.
                    using (TransactionScope Scope = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromSeconds(1000)))
                    {
                        TruncateTable(TableName, NewConn69);
                        BulkIns(dt, TableName, dsXML, NewConn69);
                        Scope.Complete();
                    }
                    // This runs after the scope has been disposed, so it is outside the
                    // transaction. After n data rows L_Num_Doc is n + 1, so FOL_ACT is set to n +
                    // 2; three rows give 5.
                    UpdateFolioActual(BookName, (L_Num_Doc + 1), NewConn69);
                }
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.ImportarCSVLN: " + e.Message);
            }
        }

        /// <summary>
        /// Summarizes LN69 and LN69B per Tipo in one batch on the resolved connection. #Descargados
        /// counts downloaded rows, #Eliminados counts rows in the other states, and the final
        /// select joins them by list and Tipo. A Tipo found only in #Eliminados has no row in the
        /// result, because the join starts from #Descargados.
        /// </summary>
        public DataTable GetResultImport()
        {
            try
            {
                #region Connection
                CLS_ConfiguracionLNBAL ConfigBAL = new CLS_ConfiguracionLNBAL();
                CLS_ConfiguracionLNInfo ConfigInfo = ConfigBAL.GetGeneralConfigInfo();
                string NewConn = string.Empty;
                // The connection is chosen the same way as in ImportarCSVLN.
                if (ConfigInfo.IdProject > 0)
                {
                    BusinessLayer.Funciones.Funciones BALFunc = new BusinessLayer.Funciones.Funciones();
                    NewConn = BALFunc.NewConnectionString(ConfigInfo.IdProject);
                }
                else
                {
                    NewConn = ConnectionString;
                }
                #endregion

                #region Descargados
                StringBuilder strCommand = new StringBuilder();
                strCommand.AppendLine("CREATE TABLE #Descargados (ArticuloWS NVARCHAR(5),TipoWS NVARCHAR(100),TotalesWS INT)");
                // For LN69 a row counts as downloaded only when Descargado = 1 and Eliminado = 0,
                // while LN69B is filtered on Descargado alone. Rows with a null or empty Tipo are
                // excluded.
                strCommand.AppendLine("INSERT INTO #Descargados SELECT '69' AS ArticuloWS,Tipo AS TipoWS,COUNT(Tipo) AS TotalesWS");
                strCommand.AppendLine("FROM LN69");
                strCommand.AppendLine("WHERE Descargado =1 and Eliminado =0 AND ISNULL(Tipo,'')<>''");
                strCommand.AppendLine("GROUP BY Tipo");
                strCommand.AppendLine("UNION");
                strCommand.AppendLine("SELECT '69B' as ArticuloWS,Tipo as TipoWS,COUNT(Tipo) as TotalesWS");
                strCommand.AppendLine("FROM LN69B");
                strCommand.AppendLine("WHERE Descargado =1 and (ISNULL(Tipo,'')<>'')");
                strCommand.AppendLine("GROUP BY Tipo");
                strCommand.AppendLine("");
                #endregion

                #region Eliminados
                strCommand.AppendLine("CREATE TABLE #Eliminados (ArticuloWS NVARCHAR(5),TipoWS NVARCHAR(100),TotalesWS INT)");
                strCommand.AppendLine("INSERT INTO  #Eliminados SELECT '69' AS ArticuloWS,Tipo AS TipoWS,COUNT(Tipo) AS TotalesWS");
                strCommand.AppendLine("FROM LN69");
                strCommand.AppendLine("WHERE (ISNULL(Tipo,'')<>'') and (Descargado =0 and Eliminado =0) or(Descargado =0 and Eliminado =1)or(Descargado =1 and Eliminado =1)");
                strCommand.AppendLine("GROUP BY Tipo");
                strCommand.AppendLine("UNION");
                // For LN69B, every row with Descargado = 0 and a non-empty Tipo is counted here.
                strCommand.AppendLine("SELECT '69B' AS ArticuloWS,Tipo AS TipoWS,COUNT(Tipo) AS TotalesWS");
                strCommand.AppendLine("FROM LN69B");
                strCommand.AppendLine("WHERE Descargado =0 and (ISNULL(Tipo,'')<>'')");
                strCommand.AppendLine("GROUP BY Tipo");
                strCommand.AppendLine("");
                #endregion

                #region Final
                // A missing eliminated count becomes 0, so GranTotalLocal is the sum of both: 10
                // downloaded and 2 eliminated for a Tipo give 12, and 10 with none give 10. The
                // temporary tables are dropped at the end of the same batch, and the returned
                // DataTable holds this select's rows.
                strCommand.AppendLine("SELECT D.ArticuloWS as ArticuloLocal,D.TipoWS as TipoLocal, D.TotalesWS AS TOT_DescargadosLocal, isnull(E.TotalesWS,0) as TOT_EliminadosLocal,(D.TotalesWS+isnull(E.TotalesWS,0)) as GranTotalLocal  FROM #Descargados D");
                strCommand.AppendLine("LEFT OUTER JOIN");
                strCommand.AppendLine("#Eliminados E ON E.ArticuloWS = D.ArticuloWS AND E.TipoWS = D.TipoWS ");
                strCommand.AppendLine("DROP TABLE #Eliminados ");
                strCommand.AppendLine("DROP TABLE #Descargados");
                #endregion

                DataTable dtRes = SqlHelper.ExecuteDatatable(strCommand.ToString(), NewConn);
                return dtRes;
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.GetResultImport: " + e.Message);
            }
        }

        /// <summary>
        /// Returns, as text, the FHA_CAMBIO_DOC value of the LN69B row with the highest CVE_ENC. It
        /// returns an empty string when the table has 12 columns or fewer, when it has no rows, or
        /// when the value is null. The TOP 0 query reads only the column set, and its count is the
        /// only check made before FHA_CAMBIO_DOC is named.
        /// </summary>
        public string UltimaFechaDoc69B()
        {
            try
            {
                DataTable dt = new DataTable();
                StringBuilder strCommand = new StringBuilder();
                strCommand.AppendLine("select top 0 * from LN69B order by CVE_ENC  desc");
                dt = SqlHelper.ExecuteDatatable(strCommand.ToString(), ConnectionString);
                if (dt.Columns.Count > 12)
                {
                    strCommand = new StringBuilder();
                    strCommand.AppendLine("select top 1 FHA_CAMBIO_DOC from LN69B order by CVE_ENC  desc");
                    dt = SqlHelper.ExecuteDatatable(strCommand.ToString(), this.ConnectionString);
                    if (dt.Rows.Count > 0)
                    {
                        return dt.Rows[0]["FHA_CAMBIO_DOC"].ToString();
                    }
                }
                return "";
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.UltimaFechaDoc69B: " + e.Message);
            }
        }
        /// <summary>
        /// Follows the same pattern as UltimaFechaDoc69B, reading FHA_CAMBIO_SAT of the newest LN69
        /// row. It runs on ConnectionString, not on the project connection used by the import.
        /// </summary>
        public string UltimaFechaDocSAT69()
        {
            try
            {
                DataTable dt = new DataTable();
                StringBuilder StrCommand = new StringBuilder();
                StrCommand.AppendLine("select top 0 * from LN69 order by CVE_ENC  desc");
                dt = SqlHelper.ExecuteDatatable(StrCommand.ToString(), this.ConnectionString);
                if (dt.Columns.Count > 12)
                {
                    StringBuilder strCommand2 = new StringBuilder();
                    strCommand2.AppendLine("select top 1 FHA_CAMBIO_SAT from LN69 order by CVE_ENC  desc");
                    dt = SqlHelper.ExecuteDatatable(strCommand2.ToString(), this.ConnectionString);
                    if (dt.Rows.Count > 0)
                    {
                        return dt.Rows[0]["FHA_CAMBIO_SAT"].ToString();
                    }
                }
                return "";
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.UltimaFechaDocSAT69: " + e.Message);
            }
        }

        /// <summary>
        /// Follows the same pattern for FHA_CAMBIO_SAT of the newest LN69B row, on
        /// ConnectionString.
        /// </summary>
        public string UltimaFechaDocSAT69B()
        {
            try
            {
                DataTable dt = new DataTable();
                StringBuilder StrCommand = new StringBuilder();
                StrCommand.AppendLine("select top 0 * from LN69B order by CVE_ENC  desc");
                dt = SqlHelper.ExecuteDatatable(StrCommand.ToString(), this.ConnectionString);
                if (dt.Columns.Count > 12)
                {
                    StringBuilder strCommand2 = new StringBuilder();
                    strCommand2.AppendLine("select top 1 FHA_CAMBIO_SAT from LN69B order by CVE_ENC  desc");
                    dt = SqlHelper.ExecuteDatatable(strCommand2.ToString(), this.ConnectionString);
                    if (dt.Rows.Count > 0)
                    {
                        return dt.Rows[0]["FHA_CAMBIO_SAT"].ToString();
                    }
                }
                return "";
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.UltimaFechaDocSAT69B: " + e.Message);
            }
        }
        /// <summary>
        /// Drops TableName only when it exists and no active (ESTATUS 'A') dbCONF_BLOQ entry has
        /// DES_BLOQ equal to it, so a table still registered as an active book is kept. Otherwise
        /// the batch does nothing and raises no error.
        /// </summary>
        public void DropTablaLN(string TableName)
        {
            try
            {
                StringBuilder strCommand = new StringBuilder();


                // The name is used twice as a string literal with quotes doubled, and once as a
                // bracketed identifier for the DROP.
                strCommand.AppendLine("IF OBJECT_ID('" + (TableName ?? string.Empty).Replace("'", "''") + "') IS NOT NULL BEGIN");
                strCommand.AppendLine("	IF ((SELECT COUNT(*) FROM dbCONF_BLOQ WHERE DES_BLOQ ='" + (TableName ?? string.Empty).Replace("'", "''") + "' AND ESTATUS ='A')=0)BEGIN");
                strCommand.AppendLine("		DROP TABLE " + QuoteIdentifier(TableName));
                strCommand.AppendLine("	END");
                strCommand.AppendLine("END");


                SqlHelper.ExecuteNonQuery(strCommand.ToString(), this.ConnectionString);
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.DropTablaLN " + TableName + ": " + e.Message);
            }
        }
        /// <summary>
        /// Sets FOL_ACT for the active dbCONF_BLOQ entry whose DES_BLOQ is BookName. When no such
        /// entry exists, the update touches no row and nothing is raised.
        /// </summary>
        public void UpdateFolioActual(string BookName, int NuevoTotalFolios, string NewConn)
        {
            try
            {
                StringBuilder strCommand = new StringBuilder();


                strCommand.AppendLine(string.Format("UPDATE dbCONF_BLOQ SET FOL_ACT ={0} WHERE DES_BLOQ = '{1}' AND ESTATUS ='A'", NuevoTotalFolios, (BookName ?? string.Empty).Replace("'", "''")));

                SqlHelper.ExecuteNonQuery(strCommand.ToString(), NewConn);
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.UpdateFolioActual " + BookName + ": " + e.Message);
            }
        }

        /// <summary>
        /// Creates a table from the XML field list on a caller-owned connection and returns an
        /// empty string; besides TEXTO, FECHA and BIT it maps NUMERO to FLOAT. TEXTO sizes are
        /// mapped here instead of through SqlLength: "MAX", or any number above 4000, becomes MAX.
        /// So 5000 gives NVARCHAR(MAX) and 250 gives NVARCHAR(250).
        /// </summary>
        public string CreateTableTMP(DataSet ds, string TableName, SqlConnection Connection)
        {
            try
            {
                string TipoDato = string.Empty;
                string strCampos = string.Empty;
                foreach (DataRow row in ds.Tables["Field"].Rows)
                {
                    string tamano = string.Empty;
                    if (!string.IsNullOrEmpty(row["FieldSize"].ToString()))
                    {
                        if (row["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            if (row["FieldSize"].ToString().ToUpper() == "MAX")
                            {
                                tamano = "MAX";
                            }
                            else
                            {
                                // A size that is not a number throws FormatException, which is
                                // rewrapped below.
                                if (Convert.ToInt32(row["FieldSize"].ToString()) > 4000)
                                {
                                    tamano = "MAX";
                                }
                                else
                                {
                                    tamano = row["FieldSize"].ToString();
                                }
                            }
                        }
                    }
                    if (row["FieldType"].ToString() == "TEXTO")
                    {
                        TipoDato = "[NVARCHAR](" + tamano + ")";
                    }
                    if (row["FieldType"].ToString() == "FECHA")
                    {
                        TipoDato = "[DATETIME]";
                    }
                    if (row["FieldType"].ToString() == "BIT")
                    {
                        TipoDato = "[BIT]";
                    }
                    if (row["FieldType"].ToString() == "NUMERO")
                    {
                        TipoDato = "[FLOAT]";
                    }
                    strCampos = strCampos + QuoteIdentifier(row["FieldName"].ToString()) + " " + TipoDato + " NULL,";
                    TipoDato = string.Empty;
                    
                }
                // Removes the trailing comma as CreateTableDinamic does, so an empty field list
                // throws here too.
                strCampos = strCampos.Substring(0, strCampos.Length - 1);
                // The DDL runs on the passed connection, so a # table created here stays visible
                // to later bulk copies on that same connection.
                SqlHelper.ExecuteDatatable("CREATE TABLE [dbo]." + QuoteIdentifier(TableName) + "(" + strCampos + ")", Connection);
                return "";
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.CreateTableTMP: " + e.Message);
            }
        }
        /// <summary>
        /// Creates a one-column RFC table on the given connection, for instance under the #RFCs
        /// name above, and returns an empty string.
        /// </summary>
        public string CreateTableRFCIndividual(string TableName, SqlConnection Connection)
        {
            try
            {
                SqlHelper.ExecuteDatatable("CREATE TABLE [dbo]." + QuoteIdentifier(TableName) + "(RFC NVARCHAR(50))", Connection);
                return "";
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.CreateTableRFCIndividual: " + e.Message);
            }
        }
        /// <summary>
        /// Copies dt without column mappings, so SqlBulkCopy pairs source and destination columns
        /// by position. dt must therefore list its columns in the table's order, such as a single
        /// RFC column for a table from CreateTableRFCIndividual.
        /// </summary>
        public void BulkInsIndividual(DataTable dt, string TableName, SqlConnection _Connect)
        {
            try
            {
                using (SqlBulkCopy bc = new SqlBulkCopy(_Connect))
                {
                    bc.DestinationTableName = TableName;
                    bc.BulkCopyTimeout = 1000;
                    bc.WriteToServer(dt);
                    bc.Close();
                }
            }
            catch (Exception e)
            {
                throw new Exception("CLS_DownloadDAL.BulkInsIndividual: " + e.Message);
            }

        }

        /// <summary>
        /// Wraps a name in brackets and doubles any closing bracket inside it, so "a]b" becomes
        /// "[a]]b]" and null becomes "[]". The generated CREATE, ALTER and DROP statements pass
        /// their table and column names through it.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Turns a FieldSize into NVARCHAR length text. "max" in any case gives MAX, and a plain
        /// unsigned integer comes back in invariant form, so " 0250 " becomes "250".
        /// </summary>
        private static string SqlLength(string size)
        {
            string value = (size ?? string.Empty).Trim();
            int length;
            if (string.Equals(value, "MAX", StringComparison.OrdinalIgnoreCase))
            {
                return "MAX";
            }
            // NumberStyles.None rejects signs, separators and decimals, so "1,000" or "-5" end in
            // the ArgumentException below, which the calling builder rewraps.
            if (int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out length))
            {
                return length.ToString(CultureInfo.InvariantCulture);
            }
            throw new ArgumentException("FieldSize: " + size);
        }
    }
}
