/*
 * Builds T-SQL batches as text and runs them through SqlHelper to match a caller-supplied set of
 * RFC values against list tables, count and total the matching invoices, and load the project tree
 * a user may see. The list checks run from ValidateListArticle69_V2 or ValidateListArticle69B_V2
 * into EstructuraArticulo and ConsultListArticle69_V2 or ConsultListArticle69B_V2, which take
 * their column list from CadenaSeleccionListSQL; all of them read the same XML field descriptor at
 * DirXML. Most batches read temporary tables such as #RFCs, #LN69_TMP or #LN69B_TMP that they
 * never create, so these must already exist in the session of the SqlConnection passed in.
 * CreateTableTMP and BulkInsert work on such a connection, and ValidateAndDeleteTableTEMP drops a
 * temporary table when it exists. Physical table names are looked up at run time through
 * CLS_MAESTRA.GetHeaderTableName, using either a connection string passed in or the
 * ConnectionString property.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.IO;

using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;


namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification
{
   public class CLS_VerificationDAL
   {
        /// <summary>
        /// Connection string used for table-name lookups in GetTotalInvoices and
        /// CalculateTotalsCheck, and for running the batch in the single-argument
        /// ValidateAndDeleteTableTEMP. It stays null unless the constructor copies a value in or
        /// the caller sets it.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Copies the global system connection string only when it is non-empty, so an empty global
        /// value leaves ConnectionString null rather than empty.
        /// </summary>
        public CLS_VerificationDAL()
        {
            if (!string.IsNullOrEmpty(GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = GLOBAL.CONFIG.SystemConnectionString;
            }
        }
        #region METODOS PARA CONEXION A MAESTRAS 
        /// <summary>
        /// Returns the rows of the list table resolved from the key LN69 whose RFC appears in
        /// #RFCs, with one column per field in the XML descriptor plus HasError, Message and
        /// IsArticulo69. The result table is always named A69 when this method returns normally.
        /// </summary>
        public DataTable ValidateListArticle69_V2(string DirXML, SqlConnection Connection,string ConnectionMaestra)
        {
            DataTable dtList = new DataTable();

            try
            {
                // The structure table is assigned before the query runs. If
                // ConsultListArticle69_V2 throws, dtList still holds this table, so the catch
                // below has the RFC, HasError, Message and IsArticulo69 columns to write into.
                dtList = EstructuraArticulo(DirXML);

                // Replaces the structure table with the query result, whose columns come from the
                // SELECT list built out of the same descriptor rather than from
                // EstructuraArticulo.
                dtList = ConsultListArticle69_V2(DirXML, Connection, ConnectionMaestra);
                dtList.TableName = "A69";
                return dtList;
            }
            catch (Exception ex)
            {
                // Reached mainly when ConsultListArticle69_V2 fails inside its own catch, for
                // example when its empty result table lacks the RFC column. The row takes an empty
                // RFC, HasError true, IsArticulo69 true and the exception text; if dtList itself
                // lacks those columns, the indexers throw and the exception leaves this method.
                DataRow dr = dtList.NewRow();
                dr[CLS_Enums_Info.A69.RFC.ToString()] = "";
                dr["HasError"] = true;
                dr["IsArticulo69"] = true;
                dr["Message"] = ex.Message.ToString();
                dtList.TableName = "A69";
                return dtList;
            }

        }
        /// <summary>
        /// Same flow as ValidateListArticle69_V2 but queries the list table resolved from the key
        /// LN69B. The result is still named A69 and the IsArticulo69 flag is still set to true, so
        /// callers cannot tell the two lists apart by table name or flag.
        /// </summary>
        public DataTable ValidateListArticle69B_V2(string DirXML, SqlConnection Connection, string ConnectionMaestra)
        {
            DataTable dtList = new DataTable();

            try
            {
                dtList = EstructuraArticulo(DirXML);

                // As in the 69 variant, the structure table from the line above survives in dtList
                // only if this call throws.
                dtList = ConsultListArticle69B_V2(DirXML, Connection, ConnectionMaestra);
                dtList.TableName = "A69";
                return dtList;
            }
            catch (Exception ex)
            {
                DataRow dr = dtList.NewRow();
                dr[CLS_Enums_Info.A69B.RFC.ToString()] = "";
                dr["HasError"] = true;
                dr["IsArticulo69"] = true;
                dr["Message"] = ex.Message.ToString();
                dtList.TableName = "A69";
                return dtList;
            }

        }
        /// <summary>
        /// Builds an empty DataTable whose schema follows the XML descriptor. Each row of the
        /// descriptor's Field table gives a FieldName and a FieldType: TEXTO maps to string, FECHA
        /// to DateTime and BIT to bool, compared case-insensitively through ToUpper. Any other type
        /// adds no column. For fields RFC of type texto and Fecha of type FECHA, the result has RFC
        /// (string), Fecha (DateTime), HasError, Message and IsArticulo69.
        /// </summary>
        public DataTable EstructuraArticulo(string DirXML)
        {
            DataTable dt = new DataTable();

            try
            {
                DataSet ds = new DataSet();
                // DataSet.ReadXml infers the tables from the XML, so the descriptor must contain
                // elements that form a table named Field with FieldName and FieldType columns.
                ds.ReadXml(DirXML);
                if (ds != null)
                {
                    // A descriptor with no Field table, or with an empty one, yields a table with
                    // no columns at all; the three status columns are added only after at least
                    // one field row has been read.
                    if (ds.Tables.Contains("Field"))
                    {
                        if (ds.Tables["Field"].Rows.Count > 0)
                        {
                            foreach (DataRow row in ds.Tables["Field"].Rows)
                            {
                                if (row["FieldType"].ToString().ToUpper() == "TEXTO")
                                {
                                    dt.Columns.Add(row["FieldName"].ToString(), typeof(string));
                                }
                                if (row["FieldType"].ToString().ToUpper() == "FECHA")
                                {
                                    dt.Columns.Add(row["FieldName"].ToString(), typeof(DateTime));
                                }
                                if (row["FieldType"].ToString().ToUpper() == "BIT")
                                {
                                    dt.Columns.Add(row["FieldName"].ToString(), typeof(bool));
                                }
                            }

                            // These three columns match the constant columns that the list queries
                            // append after the descriptor fields, in the same order as the SELECT:
                            // HasError, Message, IsArticulo69.
                            dt.Columns.Add("HasError", typeof(bool));
                            dt.Columns.Add("Message", typeof(string));
                            dt.Columns.Add("IsArticulo69", typeof(bool));
                        }
                    }

                }


                return dt;
            }
            catch (Exception)
            {
                // Any failure, such as a missing file, a missing FieldType column or two fields
                // with the same name (DataTable rejects duplicate column names), returns the
                // columns added up to that point instead of throwing.
                return dt;
            }

        }
        /// <summary>
        /// Runs one batch on the given connection that copies #RFCs into #RFCTMP and inner-joins it
        /// to the list table resolved from the key LN69 through ConnectionMaestra. The caller must
        /// have created #RFCs, with an RFC column, in the same session, because a # table is
        /// visible only to the session that created it.
        /// </summary>
        public DataTable ConsultListArticle69_V2(string DirXML, SqlConnection Connection, string ConnectionMaestra)
        {
            string Cadena = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                try
                {
                    //Consulta RFCs.

                    CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA helperCoreFoundation = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA() { ConnectionString = ConnectionMaestra };
                    // The table name is looked up through a separate connection string, so the
                    // lookup database and the database of Connection can differ.
                    string MaestraLN69 = helperCoreFoundation.GetHeaderTableName("LN69");

                    StringBuilder SqlBuilderEx = new StringBuilder();                   

                    // The batch runs inside TRY/CATCH with an explicit transaction. The CATCH
                    // block only rolls back and does not re-raise, so a SQL error inside the TRY
                    // does not reach the C# catch blocks as an exception from the server.
                    SqlBuilderEx.AppendLine("BEGIN TRY");
                    SqlBuilderEx.AppendLine("\tBEGIN TRANSACTION;");
                    // #RFCs is copied into an NVARCHAR(100) column before the join, so the join
                    // always compares against that column definition whatever type #RFCs declares.
                    SqlBuilderEx.AppendLine("   CREATE TABLE #RFCTMP (RFC NVARCHAR(100))");
                    SqlBuilderEx.AppendLine("   INSERT INTO #RFCTMP ");
                    SqlBuilderEx.AppendLine("   select RFC FROM #RFCs");

                    // The selected columns come from the XML descriptor, each prefixed with the LN
                    // alias; the three constants give every matched row HasError 0, an empty
                    // Message and IsArticulo69 1. With fields RFC and Nombre the line reads:
                    // select LN.[RFC],LN.[Nombre],CAST ((0) AS BIT) as HasError,...
                    SqlBuilderEx.AppendLine("   select " + CadenaSeleccionListSQL(DirXML) + ",CAST ((0) AS BIT) as HasError,'' as Message,CAST ((1) AS BIT) as IsArticulo69");
                    SqlBuilderEx.AppendLine("   from " + MaestraLN69 + " LN");
                    SqlBuilderEx.AppendLine("   INNER JOIN");
                    // COLLATE DATABASE_DEFAULT on both sides makes SQL Server compare the
                    // temporary column and the list column under one collation, which avoids a
                    // collation conflict error when tempdb and the list database use different
                    // default collations.
                    SqlBuilderEx.AppendLine("   #RFCTMP R ON LN.RFC COLLATE DATABASE_DEFAULT = R.RFC COLLATE DATABASE_DEFAULT");
                    // Only rows whose Eliminado flag is 0 or NULL and whose descargado flag is
                    // exactly 1 count as matches; ISNULL makes a NULL descargado count as 0 and
                    // therefore excluded.
                    SqlBuilderEx.AppendLine("   where isnull(LN.Eliminado,0) = 0 and ISNULL(LN.descargado,0) = 1 ");
                    SqlBuilderEx.AppendLine("   DROP TABLE #RFCTMP");
                    SqlBuilderEx.AppendLine("\tCOMMIT TRANSACTION;");
                    SqlBuilderEx.AppendLine("END TRY");
                    SqlBuilderEx.AppendLine("BEGIN CATCH");
                    SqlBuilderEx.AppendLine("\tROLLBACK TRANSACTION;");
                    SqlBuilderEx.AppendLine("END CATCH");

                    // The returned table holds the rows of the final SELECT; an RFC in #RFCs with
                    // no matching list row produces no row at all.
                    dt = SqlHelper.ExecuteDatatable(SqlBuilderEx.ToString(), Connection,999);
                }
                catch (Exception ex)
                {
                    // Re-wraps the failure as a plain Exception carrying only the message, which
                    // the outer catch then handles.
                    throw new Exception(ex.Message);
                }
                return dt;
            }
            catch (Exception ex)
            {
                // At this point dt is the empty table created at the top unless the failure came
                // after the query returned. Setting a column that the table lacks throws, so a
                // failed query propagates out of this catch to the caller's catch; otherwise dt is
                // returned unchanged.
                DataRow dr = dt.NewRow();
                dr[CLS_Enums_Info.A69.RFC.ToString()] = "";
                dr["HasError"] = true;
                dr["IsArticulo69"] = true;
                dr["Message"] = ex.Message.ToString();
                return dt;
            }
        }
        /// <summary>
        /// Same batch shape as ConsultListArticle69_V2, against the list table resolved from the
        /// key LN69B. The same #RFCs, collation and Eliminado/descargado rules apply.
        /// </summary>
        public DataTable ConsultListArticle69B_V2(string DirXML, SqlConnection Connection, string ConnectionMaestra)
        {
            string queryCatalogo = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                try
                {
                    CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA helperCoreFoundation = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA() { ConnectionString = ConnectionMaestra };
                    string MaestraLN69B = helperCoreFoundation.GetHeaderTableName("LN69B");

                    StringBuilder SqlBuilderEx = new StringBuilder();
                    SqlBuilderEx.AppendLine("BEGIN TRY");
                    SqlBuilderEx.AppendLine("\tBEGIN TRANSACTION;");
                    // Unlike the 69 batch, these lines carry no indentation; the SQL text is
                    // otherwise the same apart from the table name.
                    SqlBuilderEx.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(100))");
                    SqlBuilderEx.AppendLine("INSERT INTO #RFCTMP ");
                    SqlBuilderEx.AppendLine("select RFC FROM #RFCs");

                    SqlBuilderEx.AppendLine("select " + CadenaSeleccionListSQL(DirXML) +",CAST ((0) AS BIT) as HasError,'' as Message,CAST ((1) AS BIT) as IsArticulo69");
                    SqlBuilderEx.AppendLine("from " +  MaestraLN69B + " LN");
                    SqlBuilderEx.AppendLine("INNER JOIN");
                    SqlBuilderEx.AppendLine("#RFCTMP R ON LN.RFC COLLATE DATABASE_DEFAULT = R.RFC COLLATE DATABASE_DEFAULT");
                    SqlBuilderEx.AppendLine("where isnull(LN.Eliminado,0) = 0 and ISNULL(LN.descargado,0) = 1 ");
                    SqlBuilderEx.AppendLine("DROP TABLE #RFCTMP");
                    SqlBuilderEx.AppendLine("\tCOMMIT TRANSACTION;");
                    SqlBuilderEx.AppendLine("END TRY");
                    SqlBuilderEx.AppendLine("BEGIN CATCH");
                    SqlBuilderEx.AppendLine("\tROLLBACK TRANSACTION;");
                    SqlBuilderEx.AppendLine("END CATCH");



                    // The result has one row per matching list row, with the descriptor columns
                    // followed by HasError, Message and IsArticulo69.
                    dt = SqlHelper.ExecuteDatatable(SqlBuilderEx.ToString(), Connection,999);

                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
                return dt;
            }
            catch (Exception ex)
            {
                // Mirrors the 69 catch: writing to a column the empty table lacks throws out of
                // here, so the caller's catch sees the error.
                DataRow dr = dt.NewRow();
                dr[CLS_Enums_Info.A69B.RFC.ToString()] = "";
                dr["HasError"] = true;
                dr["IsArticulo69"] = true;
                dr["Message"] = ex.Message.ToString();
                return dt;
            }
        }
        /// <summary>
        /// Reads the XML descriptor again and returns the SELECT column list, each FieldName quoted
        /// and prefixed with the LN alias, in descriptor order. For FieldName values RFC and Razon
        /// Social the result is LN.[RFC],LN.[Razon Social]. Without a Field table, or with no rows,
        /// it returns an empty string.
        /// </summary>
        public string CadenaSeleccionListSQL(string DirXML)
        {
            string strSeleccionLista = string.Empty;
            try
            {
                string queryCatalogo = string.Empty;
                DataSet ds = new DataSet();
                ds.ReadXml(DirXML);
                if (ds != null)
                {
                    if (ds.Tables.Contains("Field"))
                    {
                        if (ds.Tables["Field"].Rows.Count > 0)
                        {
                            foreach (DataRow row in ds.Tables["Field"].Rows)
                            {

                                // The list is built with a trailing comma after every field so
                                // each step appends in the same way; the comma after the last
                                // field is removed below.
                                strSeleccionLista = strSeleccionLista + "LN." + QuoteIdentifier(row["FieldName"].ToString()) + ",";
                            }

                            // Drops the single trailing comma; this only runs when at least one
                            // field row was appended, so the length is never zero here.
                            strSeleccionLista = strSeleccionLista.Substring(0, strSeleccionLista.Length - 1);

                        }
                    }
                }

                return strSeleccionLista;
            }
            catch
            {
                // On any failure, such as a missing FieldName column, the text built so far is
                // returned; if the loop stopped midway this can still end in a comma.
                return strSeleccionLista;
            }

        }
        /// <summary>
        /// Wraps a name in square brackets and doubles every closing bracket inside it, so the name
        /// cannot end the identifier early. For a]b the result is [a]]b]; a null name becomes [].
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }
        #endregion

        /// <summary>
        /// Reads the corporate configuration file next to the executing assembly, then loads the
        /// levels and projects the current user may see from the database named in that
        /// configuration. Rows are returned distinct and ordered by LEVEL_SUM. The PathLORVAVEX
        /// argument does not take part in the result.
        /// </summary>
        public DataTable GetProyectCorp(string PathLORVAVEX)
        {
            try
            {
                // CodeBase is a file URI; Uri.LocalPath turns it into a local path, unescaping
                // characters such as %20, and GetDirectoryName strips the file name to leave the
                // assembly's folder.
                string PathCORP = System.IO.Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
                string CONFIG_FILE_CORP = string.Empty;

                // Without MinetraCorp.sys in that folder the method throws before touching any
                // global state; the message is rewrapped by the catch at the end with the method
                // name.
                if (!File.Exists(PathCORP + @"\MinetraCorp.sys"))
                {
                    throw new Exception("No se encontro el archivo MinetraCorp.sys");
                }
                // Replaces the shared global CONFIG_CORP object and reads it, so every other code
                // that uses GLOBAL.CONFIG_CORP sees this configuration after the call.
                PROCNASA.GLOBAL.CONFIG_CORP = new PROCNASA.BusinessLayer.CLS_ConfigCorp("MinetraCorp", PathCORP);
                PROCNASA.GLOBAL.CONFIG_CORP.Read();
                CONFIG_FILE_CORP = PROCNASA.GLOBAL.CONFIG_CORP.DbMinetraConnectionString;


                StringBuilder SqlBuilder = new StringBuilder();
                // #LISTPROJECTS receives both the levels tied to permitted projects and their
                // parent or root levels; its seven columns match, in order, the columns of
                // #LIST_LEVES so that INSERT ... SELECT * below lines up by position.
                SqlBuilder.AppendLine("CREATE TABLE  #LISTPROJECTS (ID NVARCHAR(50), ParentID NVARCHAR(50),LEVEL_SUM NVARCHAR(50), ALIAS NVARCHAR(200), CLAVE NVARCHAR(50), PROJECTNAME NVARCHAR(50), PROJECTID NVARCHAR(50))");
                // The user's initials go into the batch as a literal with each single quote
                // doubled; a null Iniciales becomes an empty string, which matches no permission
                // row unless one has empty initials.
                SqlBuilder.AppendLine("DECLARE @USUARIO NVARCHAR(50); SET @USUARIO = '" + (PROCNASA.GLOBAL.gUsuario.Iniciales ?? "").Replace("'", "''") + "';");
                // Projects granted directly to the user, with PERMIT set to 1.
                SqlBuilder.AppendLine("SELECT PROJECTKEY AS PROJECTID INTO #UP FROM DBPROJECTPERMIT WHERE INICIALES = @USUARIO AND PERMIT = 1");
                SqlBuilder.AppendLine("SELECT GROUP_NAME INTO #USERGROUPS FROM DBREL_GROUP_USER WHERE INICPW = @USUARIO");
                // Projects granted through any group the user belongs to; the group names come
                // from #USERGROUPS built on the previous line.
                SqlBuilder.AppendLine("SELECT PROJECT_CODE AS PROJECTID INTO #GP FROM DBPROJECT_PERMIT_GROUPS INNER JOIN #USERGROUPS ON PERMIT = 1 AND GROUP_CODE = GROUP_NAME ");
                // UNION merges direct and group grants and removes duplicates, so a project
                // granted both ways appears once in #P.
                SqlBuilder.AppendLine("SELECT PROJECTID INTO #P FROM #UP UNION SELECT PROJECTID FROM #GP");
                SqlBuilder.AppendLine("");
                // Keeps only granted keys that exist in DBPROJECTS and translates each PROJECTKEY
                // into its PROJECTID.
                SqlBuilder.AppendLine("SELECT DBPROJECTS.PROJECTID INTO #PROJECTS FROM #P INNER JOIN DBPROJECTS ON #P.PROJECTID COLLATE DATABASE_DEFAULT = DBPROJECTS.PROJECTKEY");
                SqlBuilder.AppendLine("");
                // Adds every level whose project is permitted. The WHERE on the LNP column
                // discards rows the LEFT OUTER JOIN would have kept with NULLs, so only levels
                // that have a permitted project are inserted.
                SqlBuilder.AppendLine("INSERT INTO #LISTPROJECTS");
                SqlBuilder.AppendLine("SELECT LV.LEVEL, LV.LEVEL_PARENT,LV.LEVEL_SUM, LV.ALIAS,  LNP.CLAVE, LNP.PROJECTNAME, LNP.PROJECTID");
                SqlBuilder.AppendLine("FROM dbLEVELS LV");
                SqlBuilder.AppendLine("LEFT OUTER JOIN");
                SqlBuilder.AppendLine("dbLEVELS_PROJECT LNP ON LNP.CLAVE = LV.CLAVE");
                SqlBuilder.AppendLine("WHERE LNP.PROJECTID COLLATE DATABASE_DEFAULT IN (SELECT PROJECTID FROM #PROJECTS)");
                SqlBuilder.AppendLine("");
                // For each CLAVE keeps only the DBLEVELS_PROJECT row with the highest CVE_ENC; if
                // CLAVE K has rows with CVE_ENC 4 and 9, only the row with 9 goes into #TMP.
                SqlBuilder.AppendLine("SELECT LP.CVE_ENC, LP.PROJECTID, LP.PROJECTNAME, LP.ALIAS, LP.CLAVE INTO #TMP ");
                SqlBuilder.AppendLine("FROM DBLEVELS_PROJECT LP ");
                SqlBuilder.AppendLine("INNER JOIN (SELECT MAX(CVE_ENC) AS CVE_ENC, CLAVE FROM DBLEVELS_PROJECT GROUP BY CLAVE) P ON LP.CVE_ENC = P.CVE_ENC;");
                SqlBuilder.AppendLine("");
                // Every level, with its latest project when one exists; levels without a project
                // keep NULL PROJECTNAME and PROJECTID.
                SqlBuilder.AppendLine("SELECT distinct L.[LEVEL],LEVEL_PARENT, L.LEVEL_SUM,L.ALIAS, L.CLAVE,LP.PROJECTNAME,LP.PROJECTID  INTO #LIST_LEVES");
                SqlBuilder.AppendLine("FROM dbLEVELS AS L");
                SqlBuilder.AppendLine("LEFT JOIN #TMP AS LP ON L.CLAVE COLLATE DATABASE_DEFAULT = LP.CLAVE\t COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("INSERT INTO #LISTPROJECTS ");
                // Root rows: levels named A whose PROJECTID is NULL or empty, so a root that has
                // its own project is not added through this branch.
                SqlBuilder.AppendLine("SELECT * FROM #LIST_LEVES WHERE LEVEL ='A' AND ISNULL(PROJECTID ,'')=''");
                SqlBuilder.AppendLine("UNION");
                // Parent rows: levels whose LEVEL equals the ParentID of a row already in
                // #LISTPROJECTS. The SELECT reads #LISTPROJECTS as it was before this INSERT, so
                // only direct parents of the permitted project levels are added, not grandparents.
                SqlBuilder.AppendLine("SELECT distinct L.[LEVEL],LEVEL_PARENT, L.LEVEL_SUM,L.ALIAS, L.CLAVE,L.PROJECTNAME,L.PROJECTID FROM #LIST_LEVES AS L ");
                SqlBuilder.AppendLine("LEFT OUTER JOIN #LISTPROJECTS LP ON LP.ParentID COLLATE DATABASE_DEFAULT =L.LEVEL  COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("WHERE LP.ParentID COLLATE DATABASE_DEFAULT =L.LEVEL  COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("");
                // DISTINCT removes rows added twice, such as a parent shared by several project
                // levels, and LEVEL_SUM gives the display order.
                SqlBuilder.AppendLine("SELECT DISTINCT * ");
                SqlBuilder.AppendLine("FROM #LISTPROJECTS ORDER BY LEVEL_SUM ");
                SqlBuilder.AppendLine("");

                // The temporary tables are dropped explicitly at the end so the batch can run
                // again in the same session without name clashes.
                SqlBuilder.AppendLine("DROP TABLE #USERGROUPS");
                SqlBuilder.AppendLine("DROP TABLE #UP");
                SqlBuilder.AppendLine("DROP TABLE #GP");
                SqlBuilder.AppendLine("DROP TABLE #P");
                SqlBuilder.AppendLine("DROP TABLE #PROJECTS");
                SqlBuilder.AppendLine("DROP TABLE #TMP");
                SqlBuilder.AppendLine("DROP TABLE #LISTPROJECTS");
                SqlBuilder.AppendLine("DROP TABLE #LIST_LEVES");


                // The batch runs against the connection string taken from the corporate
                // configuration, not the ConnectionString property.
                return SqlHelper.ExecuteDatatable(SqlBuilder.ToString(), CONFIG_FILE_CORP, 999);
            }
            catch (System.Exception Err)
            {
                // Prefixes the message with the class and method name; the inner exception is not
                // attached, only its text.
                throw new System.Exception("CLS_VerificationDAL.GetProyectCorp: " + Err.Message);
            }
        }

        #region NUEVAS CONSULTAS
        /// <summary>
        /// Counts and totals the invoices whose issuer or receiver RFC is both in #RFCs and in the
        /// temporary list table chosen by CurrentArt, for the module and origin given. The result
        /// has one row of twelve columns: counts and amounts per side and module, plus the
        /// provider-plus-client sums for each module.
        /// </summary>
        public DataTable GetTotalInvoices(SqlConnection Connection, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.ArticleType CurrentArt)
        {
            string QueryRegistrosMaestra = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                // The table-name lookup uses the ConnectionString property, while the batch itself
                // runs on Connection, so both must be usable.
                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA helperCoreFoundation = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string MaestraEBook = helperCoreFoundation.GetHeaderTableName("gMaestra");
                string MaestraSAT = helperCoreFoundation.GetHeaderTableName("gMaestraSAT");
                string MaestraA69 = helperCoreFoundation.GetHeaderTableName("RFCArticulo69");
                string MaestraA69B = helperCoreFoundation.GetHeaderTableName("RFCArticulo69B");
                string MaestraA69B_DOF = helperCoreFoundation.GetHeaderTableName("RFCDOF69B");
                string MaestraA69B_NOTIFICACION = helperCoreFoundation.GetHeaderTableName("RFCNotificaciones69B");
                StringBuilder SqlBuilder = new StringBuilder();

                // The batch runs in TRY/CATCH with a transaction; the CATCH only rolls back and
                // does not re-raise.
                SqlBuilder.AppendLine("BEGIN TRY");
                SqlBuilder.AppendLine("\tBEGIN TRANSACTION;");
                SqlBuilder.AppendLine("   DECLARE @MODULO int");
                SqlBuilder.AppendLine("   DECLARE @ORIGEN int");
                // The two enum arguments go into the batch as their integer values, which the
                // nested IF blocks compare against 0, 1 and 2.
                SqlBuilder.AppendLine(string.Format("   SET @modulo ={0}", Convert.ToInt32(InvoiceModule)));
                SqlBuilder.AppendLine(string.Format("   SET @ORIGEN={0}", Convert.ToInt32(Origen)));
                SqlBuilder.AppendLine("   /* ORIGEN");
                SqlBuilder.AppendLine("   0 - TODOS");
                SqlBuilder.AppendLine("   1 -PROVEEDORES");
                SqlBuilder.AppendLine("   2 -CLIENTES");
                SqlBuilder.AppendLine("  */");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("   /*MODULO");
                SqlBuilder.AppendLine("   0 - Guardata");
                SqlBuilder.AppendLine("   1 - AuditaNET");
                SqlBuilder.AppendLine("   2 - Ambos");
                SqlBuilder.AppendLine("   3 - Ninguno");
                SqlBuilder.AppendLine("   */");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("   DECLARE @TotalComprobantesProveedores_GDA INT");
                SqlBuilder.AppendLine("   DECLARE @MontoTotalProveedores_GDA FLOAT");
                SqlBuilder.AppendLine("   DECLARE @TotalComprobantesProveedores_AUD INT");
                SqlBuilder.AppendLine("   DECLARE @MontoTotalProveedores_AUD FLOAT");
                SqlBuilder.AppendLine("   DECLARE @CantidadRFCClientes INT");
                SqlBuilder.AppendLine("   DECLARE @TotalComprobantesClientes_GDA INT");
                SqlBuilder.AppendLine("   DECLARE @MontoTotalClientes_GDA FLOAT");
                SqlBuilder.AppendLine("   DECLARE @TotalComprobantesClientes_AUD INT");
                SqlBuilder.AppendLine("   DECLARE @MontoTotalClientes_AUD FLOAT");
                SqlBuilder.AppendLine("   DECLARE @BookMaestra NVARCHAR(50)");
                SqlBuilder.AppendLine("   DECLARE @BookgMaestraSAT NVARCHAR(50)");
                SqlBuilder.AppendLine("");
                // Every count and amount starts at zero. A SELECT that assigns variables from no
                // rows leaves them unchanged, so a side with no matching invoices keeps 0 rather
                // than NULL.
                SqlBuilder.AppendLine("   SET @TotalComprobantesProveedores_GDA = 0");
                SqlBuilder.AppendLine("   SET @MontoTotalProveedores_GDA = 0 ");
                SqlBuilder.AppendLine("   SET @TotalComprobantesProveedores_AUD = 0");
                SqlBuilder.AppendLine("   SET @MontoTotalProveedores_AUD =0");
                SqlBuilder.AppendLine("   SET @CantidadRFCClientes =0");
                SqlBuilder.AppendLine("   SET @TotalComprobantesClientes_GDA =0");
                SqlBuilder.AppendLine("   SET @MontoTotalClientes_GDA =0");
                SqlBuilder.AppendLine("   SET @MontoTotalClientes_AUD  =0");
                SqlBuilder.AppendLine("   SET @TotalComprobantesClientes_AUD=0 ");
                // The two invoice table names are also stored as SQL variables so that the batch
                // can skip the queries for a table whose name came back empty.
                SqlBuilder.AppendLine("   SET @BookMaestra='" + MaestraEBook + "'");
                SqlBuilder.AppendLine("   SET @BookgMaestraSAT='" + MaestraSAT + "'");
                SqlBuilder.AppendLine("");
                // #TOTALESFACT holds the single result row; #RFCs2 starts as a copy of #RFCs and
                // is narrowed to RFCs present in the chosen list; #RFCs3 holds the distinct RFCs
                // of that list.
                SqlBuilder.AppendLine("   CREATE TABLE #TOTALESFACT(TotalComprobantesProveedores_GDA INT, MontoTotalProveedores_GDA FLOAT,TotalComprobantesProveedores_AUD INT, MontoTotalProveedores_AUD FLOAT,");
                SqlBuilder.AppendLine("                             TotalComprobantesClientes_GDA INT, MontoTotalClientes_GDA FLOAT, TotalComprobantesClientes_AUD INT, MontoTotalClientes_AUD FLOAT,");
                SqlBuilder.AppendLine("                             TotalComprobantes_GDA INT,MontoTotalComprobantes_GDA FLOAT,TotalComprobantes_AUD INT, MontoTotalComprobantes_AUD FLOAT)");
                SqlBuilder.AppendLine("   CREATE TABLE #RFCs2(rfc nvarchar(20))");
                SqlBuilder.AppendLine("   CREATE TABLE #RFCs3(rfc nvarchar(20),Origen nvarchar(10))");
                SqlBuilder.AppendLine("");

                SqlBuilder.AppendLine("   INSERT INTO #rfcs2");
                SqlBuilder.AppendLine("   SELECT RFC from #rfcs");
                SqlBuilder.AppendLine("");

                // For the 69 list, RFCs in #RFCs2 with no match in #LN69_TMP are deleted. With
                // #RFCs = A, B, C and #LN69_TMP containing only B, #RFCs2 ends as B. #LN69_TMP
                // must exist in the session for this branch only.
                if (CurrentArt == CLS_Enums_Info.ArticleType.Articulo69)
                {
                    SqlBuilder.AppendLine("   INSERT INTO #rfcs3");
                    SqlBuilder.AppendLine("   SELECT distinct(RFC),'SAT' FROM #LN69_TMP --WHERE NUM_DOC>0");
                    SqlBuilder.AppendLine("");
                    SqlBuilder.AppendLine("DELETE FROM #rfcs2");
                    SqlBuilder.AppendLine("FROM #rfcs2 T1 LEFT OUTER JOIN #rfcs3  T2 on T2.RFC COLLATE DATABASE_DEFAULT = t1.RFC COLLATE DATABASE_DEFAULT ");
                    SqlBuilder.AppendLine("WHERE T2.RFC IS NULL");
                }
                // Same narrowing against #LN69B_TMP; only one of these four blocks is emitted, so
                // only the temporary table of the chosen article has to exist.
                if (CurrentArt == CLS_Enums_Info.ArticleType.Articulo69B)
                {
                    SqlBuilder.AppendLine("   INSERT INTO #rfcs3");
                    SqlBuilder.AppendLine("   SELECT distinct(RFC),'SAT' FROM #LN69B_TMP --WHERE NUM_DOC>0");
                    SqlBuilder.AppendLine("");
                    SqlBuilder.AppendLine("DELETE FROM #rfcs2");
                    SqlBuilder.AppendLine("FROM #rfcs2 T1 LEFT OUTER JOIN #rfcs3  T2 on T2.RFC COLLATE DATABASE_DEFAULT = t1.RFC COLLATE DATABASE_DEFAULT ");
                    SqlBuilder.AppendLine("WHERE T2.RFC IS NULL");
                }
                // Same narrowing against #LN69BDOF_TMP; the 'DOF' tag stored in #RFCs3 plays no
                // part in the delete, which joins on RFC alone.
                if (CurrentArt == CLS_Enums_Info.ArticleType.DOF69B)
                {
                    SqlBuilder.AppendLine("   INSERT INTO #rfcs3");
                    SqlBuilder.AppendLine("   SELECT distinct(RFC),'DOF' FROM #LN69BDOF_TMP --WHERE NUM_DOC>0");
                    SqlBuilder.AppendLine("");
                    SqlBuilder.AppendLine("DELETE FROM #rfcs2");
                    SqlBuilder.AppendLine("FROM #rfcs2 T1 LEFT OUTER JOIN #rfcs3  T2 on T2.RFC COLLATE DATABASE_DEFAULT = t1.RFC COLLATE DATABASE_DEFAULT ");
                    SqlBuilder.AppendLine("WHERE T2.RFC IS NULL");
                }


                // Same narrowing against #LN69BNOTIFICACIONES_TMP. If CurrentArt matches none of
                // the four blocks, #RFCs2 keeps every RFC from #RFCs.
                if (CurrentArt == CLS_Enums_Info.ArticleType.NOTIFICACIONES69B)
                {
                    SqlBuilder.AppendLine("   INSERT INTO #rfcs3");
                    SqlBuilder.AppendLine("   SELECT distinct(RFC),'NOTIF' FROM #LN69BNOTIFICACIONES_TMP --WHERE NUM_DOC>0");
                    SqlBuilder.AppendLine("");
                    SqlBuilder.AppendLine("DELETE FROM #rfcs2");
                    SqlBuilder.AppendLine("FROM #rfcs2 T1 LEFT OUTER JOIN #rfcs3  T2 on T2.RFC COLLATE DATABASE_DEFAULT = t1.RFC COLLATE DATABASE_DEFAULT ");
                    SqlBuilder.AppendLine("WHERE T2.RFC IS NULL");
                }

                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("");
                // Module 0 reads only the table in @BookMaestra: clients are matched on
                // RFCReceptor and providers on RFCEmisor. Origin 0 computes both sides, 1 only
                // providers and 2 only clients.
                SqlBuilder.AppendLine("   IF (@modulo = 0) BEGIN");//Guardata
                SqlBuilder.AppendLine("      IF(@ORIGEN =0)BEGIN ");//TODOS
                SqlBuilder.AppendLine("\t\t\tIF(@BookMaestra<>'') BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t/*Clientes*/");
                SqlBuilder.AppendLine("\t\t\t\t/*Guardata*/");
                // The LEFT OUTER JOIN becomes an inner join through the equality in the WHERE
                // clause. LEN(M.UUID)=36 keeps only rows whose UUID is exactly 36 characters long,
                // and the fixed Origen filter leaves at most one group, so the variables receive
                // one count and one sum.
                SqlBuilder.AppendLine("\t\t\t\tSELECT @TotalComprobantesClientes_GDA =COUNT(M.UUID),@MontoTotalClientes_GDA=sum(M.Total) ");
                SqlBuilder.AppendLine(" \t\t\tFROM " + MaestraEBook + "  M");
                SqlBuilder.AppendLine("\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptor COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\tWHERE LEN(M.UUID)=36 AND M.Origen ='Clientes' AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptor COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\tGROUP BY M.Origen");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\t\t\t\t/*Proveedores*/");
                SqlBuilder.AppendLine("\t\t\t\t/*Guardata*/");
                SqlBuilder.AppendLine("\t\t\t\tSELECT @TotalComprobantesProveedores_GDA =COUNT(M.UUID),@MontoTotalProveedores_GDA =sum(M.Total) ");
                SqlBuilder.AppendLine(" \t\t\tFROM " + MaestraEBook + " M");
                SqlBuilder.AppendLine("\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisor COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\tWHERE LEN(M.UUID)=36 AND M.Origen ='Proveedores' AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisor COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\tGROUP BY M.Origen");
                SqlBuilder.AppendLine("\t\t\tEND");
                SqlBuilder.AppendLine("\t\tEND");
                SqlBuilder.AppendLine("\t\tELSE BEGIN ");
                SqlBuilder.AppendLine("\t\t\tIF(@ORIGEN =1)BEGIN ");//PROVEEDORES
                SqlBuilder.AppendLine("\t\t\t\tIF(@BookMaestra<>'') BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t/*Proveedores*/");
                SqlBuilder.AppendLine("\t\t\t\t\t/*Guardata*/");
                SqlBuilder.AppendLine("\t\t\t\t\tSELECT @TotalComprobantesProveedores_GDA =COUNT(M.UUID),@MontoTotalProveedores_GDA =sum(M.Total) ");
                SqlBuilder.AppendLine(" \t\t\t\tFROM " + MaestraEBook + " M");
                SqlBuilder.AppendLine("\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisor COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\t\t\t\tWHERE LEN(M.UUID)=36 AND M.Origen ='Proveedores' AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisor COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\tGROUP BY M.Origen ");
                SqlBuilder.AppendLine("\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\tELSE BEGIN");
                SqlBuilder.AppendLine("\t\t\t\tIF(@ORIGEN =2)BEGIN");//CLIENTES
                SqlBuilder.AppendLine("\t\t\t\t\tIF(@BookMaestra<>'') BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t\t/*Clientes*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\t/*Guardata*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\tSELECT @TotalComprobantesClientes_GDA =COUNT(M.UUID),@MontoTotalClientes_GDA=sum(M.Total) ");
                SqlBuilder.AppendLine(" \t\t\t\t\tFROM " + MaestraEBook + " M");
                SqlBuilder.AppendLine("\t\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptor COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\tWHERE LEN(M.UUID)=36 AND M.Origen ='Clientes' AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptor COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\tGROUP BY M.Origen ");
                SqlBuilder.AppendLine("\t\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\tEND");
                SqlBuilder.AppendLine("\t\tEND");
                // Module 0 always inserts exactly one row. The last four values are the sums of
                // the provider and client figures: 3 provider invoices for 100.0 and 2 client
                // invoices for 50.0 give TotalComprobantes_GDA 5 and MontoTotalComprobantes_GDA
                // 150.0.
                SqlBuilder.AppendLine("\t\tINSERT INTO #TOTALESFACT  VALUES (@TotalComprobantesProveedores_GDA, @MontoTotalProveedores_GDA ,@TotalComprobantesProveedores_AUD, @MontoTotalProveedores_AUD,");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t  @TotalComprobantesClientes_GDA, @MontoTotalClientes_GDA , @TotalComprobantesClientes_AUD, @MontoTotalClientes_AUD,");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t  (@TotalComprobantesProveedores_GDA+@TotalComprobantesClientes_GDA),(@MontoTotalProveedores_GDA+@MontoTotalClientes_GDA),(@TotalComprobantesProveedores_AUD+@TotalComprobantesClientes_AUD), (@MontoTotalProveedores_AUD+@MontoTotalClientes_AUD))");
                SqlBuilder.AppendLine("\tEND");
                SqlBuilder.AppendLine("\tELSE BEGIN");//Auditenet
                // Module 1 reads only the table in @BookgMaestraSAT, using the SAT-suffixed
                // columns UUIDSAT, TotalSAT, OrigenSAT, RFCReceptorSAT and RFCEmisorSAT, with the
                // same origin rules as module 0.
                SqlBuilder.AppendLine("\t\tIF(@modulo =1) BEGIN");
                SqlBuilder.AppendLine("\t\t\tIF(@ORIGEN =0)BEGIN");//TODOS
                SqlBuilder.AppendLine("\t\t\t\tIF(@BookgMaestraSAT<>'') BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t/*Clientes*/");
                SqlBuilder.AppendLine("\t\t\t\t\t/*AuditeNET*/");
                SqlBuilder.AppendLine("\t\t\t\t\tSELECT @TotalComprobantesClientes_AUD=COUNT(M.UUIDSAT), @MontoTotalClientes_AUD=sum(M.TotalSAT) ");
                SqlBuilder.AppendLine(" \t\t\t\tFROM " + MaestraSAT + " M");
                SqlBuilder.AppendLine("\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptorSAT COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\tWHERE LEN(M.UUIDSAT)=36 AND M.OrigenSAT ='Clientes'  AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptorSAT  COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\tGROUP BY M.OrigenSAT");
                SqlBuilder.AppendLine("\t\t\t\t\t/*Proveedores*/\t");
                SqlBuilder.AppendLine("\t\t\t\t\t/*Auditanet*/");
                SqlBuilder.AppendLine("\t\t\t\t\tSELECT @TotalComprobantesProveedores_AUD=COUNT(M.UUIDSAT), @MontoTotalProveedores_AUD =sum(M.TotalSAT) ");
                SqlBuilder.AppendLine(" \t\t\t\tFROM " + MaestraSAT + " M");
                SqlBuilder.AppendLine("\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisorSAT COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\t\t\t\tWHERE LEN(M.UUIDSAT)=36 AND M.OrigenSAT ='Proveedores'  AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisorSAT COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\tGROUP BY M.OrigenSAT");
                SqlBuilder.AppendLine("\t\t\t\tEND\t");
                SqlBuilder.AppendLine("\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\tELSE BEGIN ");
                SqlBuilder.AppendLine("\t\t\t\tIF(@ORIGEN =1)BEGIN");//PROVEEDORES
                SqlBuilder.AppendLine("\t\t\t\t\tIF(@BookgMaestraSAT<>'') BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t\t/*Proveedores*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\t/*Auditanet*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\tSELECT @TotalComprobantesProveedores_AUD=COUNT(M.UUIDSAT), @MontoTotalProveedores_AUD =sum(M.TotalSAT) ");
                SqlBuilder.AppendLine(" \t\t\t\t\tFROM " + MaestraSAT + " M");
                SqlBuilder.AppendLine("\t\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisorSAT COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\tWHERE LEN(M.UUIDSAT)=36 AND M.OrigenSAT ='Proveedores'  AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisorSAT COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\tGROUP BY M.OrigenSAT");
                SqlBuilder.AppendLine("\t\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\tELSE BEGIN");//CLIENTES
                SqlBuilder.AppendLine("\t\t\t\t\tIF(@ORIGEN =2)BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t\tIF(@BookgMaestraSAT<>'') BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t/*Clientes*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t/*AuditeNET*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\tSELECT @TotalComprobantesClientes_AUD=COUNT(M.UUIDSAT), @MontoTotalClientes_AUD=sum(M.TotalSAT) ");
                SqlBuilder.AppendLine(" \t\t\t\t\t\tFROM " + MaestraSAT + " M");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptorSAT COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\tWHERE LEN(M.UUIDSAT)=36 AND M.OrigenSAT ='Clientes'  AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptorSAT  COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\tGROUP BY M.OrigenSAT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\tEND");
                // Module 1 inserts its row with the GDA figures still at zero, so its combined GDA
                // columns are zero too.
                SqlBuilder.AppendLine("\t\t\tINSERT INTO #TOTALESFACT  VALUES (@TotalComprobantesProveedores_GDA, @MontoTotalProveedores_GDA ,@TotalComprobantesProveedores_AUD, @MontoTotalProveedores_AUD,");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\t  @TotalComprobantesClientes_GDA, @MontoTotalClientes_GDA , @TotalComprobantesClientes_AUD, @MontoTotalClientes_AUD,");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\t  (@TotalComprobantesProveedores_GDA+@TotalComprobantesClientes_GDA),(@MontoTotalProveedores_GDA+@MontoTotalClientes_GDA),(@TotalComprobantesProveedores_AUD+@TotalComprobantesClientes_AUD), (@MontoTotalProveedores_AUD+@MontoTotalClientes_AUD))");
                SqlBuilder.AppendLine("\t\tEND");
                SqlBuilder.AppendLine("\t\tELSE BEGIN");
                // Module 2 fills both sets of variables, each set only when its table name is
                // non-empty, so a missing SAT table leaves the AUD figures at zero while the GDA
                // figures are still counted.
                SqlBuilder.AppendLine("\t\t\tIF (@MODULO =2) BEGIN");//Ambos
                SqlBuilder.AppendLine("\t\t\t\tIF(@ORIGEN =0)BEGIN");//TODOS
                SqlBuilder.AppendLine("\t\t\t\t\tIF(@BookMaestra <>'') BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t\t/*Clientes*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\t/*Guardata*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\tSELECT @TotalComprobantesClientes_GDA =COUNT(M.UUID),@MontoTotalClientes_GDA=sum(M.Total) ");
                SqlBuilder.AppendLine(" \t\t\t\t\tFROM " + MaestraEBook + " M");
                SqlBuilder.AppendLine("\t\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptor COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\tWHERE LEN(M.UUID)=36 AND M.Origen ='Clientes' AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptor COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\tGROUP BY M.Origen");
                SqlBuilder.AppendLine("\t\t\t\t\t\t/*Proveedores*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\t/*Guardata*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\tSELECT @TotalComprobantesProveedores_GDA =COUNT(M.UUID),@MontoTotalProveedores_GDA =sum(M.Total) ");
                SqlBuilder.AppendLine(" \t\t\t\t\tFROM " + MaestraEBook + " M");
                SqlBuilder.AppendLine("\t\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisor COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\t\t\t\t\tWHERE LEN(M.UUID)=36 AND M.Origen ='Proveedores' AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisor COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\tGROUP BY M.Origen ");
                SqlBuilder.AppendLine("\t\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\t\tIF(@BookgMaestraSAT<>'') BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t\t/*AuditeNET*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\tSELECT @TotalComprobantesClientes_AUD=COUNT(M.UUIDSAT), @MontoTotalClientes_AUD=sum(M.TotalSAT) ");
                SqlBuilder.AppendLine(" \t\t\t\t\tFROM " + MaestraSAT + " M");
                SqlBuilder.AppendLine("\t\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptorSAT COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\tWHERE LEN(M.UUIDSAT)=36 AND M.OrigenSAT ='Clientes'  AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptorSAT  COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\tGROUP BY M.OrigenSAT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\t/*Auditanet*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\tSELECT @TotalComprobantesProveedores_AUD=COUNT(M.UUIDSAT), @MontoTotalProveedores_AUD =sum(M.TotalSAT) ");
                SqlBuilder.AppendLine(" \t\t\t\t\tFROM " + MaestraSAT + " M");
                SqlBuilder.AppendLine("\t\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisorSAT COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\tWHERE LEN(M.UUIDSAT)=36 AND M.OrigenSAT ='Proveedores'  AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisorSAT COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\tGROUP BY M.OrigenSAT");
                SqlBuilder.AppendLine("\t\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\tELSE BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\tIF(@ORIGEN =1)BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\tIF(@BookMaestra <>'') BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\t/*Proveedores*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\t/*Guardata*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tSELECT @TotalComprobantesProveedores_GDA =COUNT(M.UUID),@MontoTotalProveedores_GDA =sum(M.Total) ");
                SqlBuilder.AppendLine(" \t\t\t\t\t\t\tFROM " + MaestraEBook + " M");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisor COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tWHERE LEN(M.UUID)=36 AND M.Origen ='Proveedores' AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisor COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tGROUP BY M.Origen ");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\tIF(@BookgMaestraSAT<>'') BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\t/*Auditanet*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tSELECT @TotalComprobantesProveedores_AUD=COUNT(M.UUIDSAT), @MontoTotalProveedores_AUD =sum(M.TotalSAT) ");
                SqlBuilder.AppendLine(" \t\t\t\t\t\t\tFROM " + MaestraSAT + "  M");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisorSAT COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tWHERE LEN(M.UUIDSAT)=36 AND M.OrigenSAT ='Proveedores'  AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCEmisorSAT COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tGROUP BY M.OrigenSAT");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\tEND\t");
                SqlBuilder.AppendLine("\t\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\t\tELSE BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t\tIF(@ORIGEN =2)BEGIN "); //CLIENTES
                SqlBuilder.AppendLine("\t\t\t\t\t\t\tIF(@BookMaestra <>'') BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\t/*Clientes*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\t/*Guardata*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tSELECT @TotalComprobantesClientes_GDA =COUNT(M.UUID),@MontoTotalClientes_GDA=sum(M.Total) ");
                SqlBuilder.AppendLine(" \t\t\t\t\t\t\tFROM " + MaestraEBook + " M");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptor COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tWHERE LEN(M.UUID)=36 AND M.Origen ='Clientes' AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptor COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tGROUP BY M.Origen ");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\tIF(@BookgMaestraSAT<>'') BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\t/*AuditeNET*/");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tSELECT @TotalComprobantesClientes_AUD=COUNT(M.UUIDSAT), @MontoTotalClientes_AUD=sum(M.TotalSAT) ");
                SqlBuilder.AppendLine(" \t\t\t\t\t\t\tFROM " + MaestraSAT + " M");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tLEFT OUTER JOIN #RFCs2 R ON R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptorSAT COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tWHERE LEN(M.UUIDSAT)=36 AND M.OrigenSAT ='Clientes'  AND R.RFC COLLATE DATABASE_DEFAULT  = M.RFCReceptorSAT  COLLATE DATABASE_DEFAULT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\tGROUP BY M.OrigenSAT ");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\tEND\t");
                SqlBuilder.AppendLine("\t\t\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\t\tINSERT INTO #TOTALESFACT  VALUES (@TotalComprobantesProveedores_GDA, @MontoTotalProveedores_GDA ,@TotalComprobantesProveedores_AUD, @MontoTotalProveedores_AUD,");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\t\t  @TotalComprobantesClientes_GDA, @MontoTotalClientes_GDA , @TotalComprobantesClientes_AUD, @MontoTotalClientes_AUD,");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\t\t  (@TotalComprobantesProveedores_GDA+@TotalComprobantesClientes_GDA),(@MontoTotalProveedores_GDA+@MontoTotalClientes_GDA),(@TotalComprobantesProveedores_AUD+@TotalComprobantesClientes_AUD), (@MontoTotalProveedores_AUD+@MontoTotalClientes_AUD))");
                SqlBuilder.AppendLine("\t\t\tEND");
                SqlBuilder.AppendLine("\t\t\tELSE BEGIN");
                // Any other module value, such as 3, inserts a row of zeros, so the result always
                // has one row when the batch succeeds.
                SqlBuilder.AppendLine("\t\t\t\tINSERT INTO #TOTALESFACT  VALUES (@TotalComprobantesProveedores_GDA, @MontoTotalProveedores_GDA ,@TotalComprobantesProveedores_AUD, @MontoTotalProveedores_AUD,");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\t\t  @TotalComprobantesClientes_GDA, @MontoTotalClientes_GDA , @TotalComprobantesClientes_AUD, @MontoTotalClientes_AUD,");
                SqlBuilder.AppendLine("\t\t\t\t\t\t\t\t\t  (@TotalComprobantesProveedores_GDA+@TotalComprobantesClientes_GDA),(@MontoTotalProveedores_GDA+@MontoTotalClientes_GDA),(@TotalComprobantesProveedores_AUD+@TotalComprobantesClientes_AUD), (@MontoTotalProveedores_AUD+@MontoTotalClientes_AUD))");
                SqlBuilder.AppendLine("\t\t\tEND");
                SqlBuilder.AppendLine("\t\tEND");
                SqlBuilder.AppendLine("\tEND");

                // The SELECT runs before the drops and the commit, so its rows are the result set
                // the method returns.
                SqlBuilder.AppendLine("\tSELECT * FROM #TOTALESFACT");
                SqlBuilder.AppendLine(" DROP TABLE #RFCs2 ");
                SqlBuilder.AppendLine(" DROP TABLE #RFCs3 ");
                SqlBuilder.AppendLine("\tDROP TABLE #TOTALESFACT");
                SqlBuilder.AppendLine("\tCOMMIT TRANSACTION;");
                SqlBuilder.AppendLine("END TRY");
                SqlBuilder.AppendLine("BEGIN CATCH");
                SqlBuilder.AppendLine("\tROLLBACK TRANSACTION;");
                SqlBuilder.AppendLine("END CATCH");
                // The result comes back on the caller's connection, inside the session where #RFCs
                // and the list temporary table live.
                dt = SqlHelper.ExecuteDatatable(SqlBuilder.ToString(), Connection,999);

            }
            catch (Exception ex)
            {
                // Failures are rethrown as a plain Exception carrying only the message.
                throw new Exception(ex.Message);
            }

            return dt;
        }
        /// <summary>
        /// Drops a temporary table when it exists, by running the check and the DROP through the
        /// ConnectionString property. For #RFCs the batch reads IF OBJECT_ID('tempdb..[#RFCs]') IS
        /// NOT NULL BEGIN; DROP TABLE [#RFCs] END.
        /// </summary>
        public int ValidateAndDeleteTableTEMP(string TableName)
        {
            string Cadena = string.Empty;
            try
            {
                try
                {
                    StringBuilder SqlBuilderEx = new StringBuilder();
                    // The name is bracket-quoted, and then its single quotes are doubled because
                    // it sits inside a string literal passed to OBJECT_ID.
                    SqlBuilderEx.AppendLine("IF OBJECT_ID('tempdb.." + QuoteIdentifier(TableName).Replace("'", "''") + "') IS NOT NULL");
                    SqlBuilderEx.AppendLine("\tBEGIN;");
                    SqlBuilderEx.AppendLine("   DROP TABLE " + QuoteIdentifier(TableName));
                    SqlBuilderEx.AppendLine(" END");

                    // Returns whatever SqlHelper.ExecuteNonQuery reports for the batch.
                    return SqlHelper.ExecuteNonQuery(SqlBuilderEx.ToString(), ConnectionString,999);
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
            catch (Exception ex)
            {
                // The inner catch rethrows only the message; this outer one adds the class and
                // method name in front of it.
                throw new Exception("CLS_VerificationDAL.ValidateAndDeleteTableTEMP: " + ex.Message);
            }

        }
        /// <summary>
        /// Returns one row of RFC counts for the chosen article list, origin and
        /// general-or-individual mode: how many RFCs were found, verified, split by supplier and
        /// client, found without a supplier or client record, and duplicated. The individual mode
        /// reads the article's temporary list table; the general mode reads the persistent list
        /// table. #RFCs must exist in the session of Connection.
        /// </summary>
        public DataTable CalculateTotalsCheck(CLS_Enums_Info.OriginType Origin, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.GeneralOrIndividual Type, SqlConnection Connection)
        {
            try
            {
                // The client and supplier table names and the four list table names are resolved
                // through the ConnectionString property before the batch is built.
                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA helperCoreFoundation = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string MaestraClientes = helperCoreFoundation.GetHeaderTableName("eClient");
                string MaestraProveedores = helperCoreFoundation.GetHeaderTableName("eSupplier");
                string MaestraA69 = helperCoreFoundation.GetHeaderTableName("RFCArticulo69");
                string MaestraA69B = helperCoreFoundation.GetHeaderTableName("RFCArticulo69B");
                string MaestraA69B_DOF = helperCoreFoundation.GetHeaderTableName("RFCDOF69B");
                string MaestraA69B_NOTIFICACION = helperCoreFoundation.GetHeaderTableName("RFCNotificaciones69B");

                StringBuilder SqlBuilder = new StringBuilder();

                SqlBuilder.AppendLine("/* ORIGEN");
                SqlBuilder.AppendLine("All = 0");
                SqlBuilder.AppendLine("Suppliers = 1");
                SqlBuilder.AppendLine("Clients = 2*/");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("/* @ARTICULO");
                SqlBuilder.AppendLine("0 = 69");
                SqlBuilder.AppendLine("1 = 69B");
                SqlBuilder.AppendLine("3 = DOF69B");
                SqlBuilder.AppendLine("5 = NOTIFICAIONES69B");
                SqlBuilder.AppendLine("*/");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("/* @TIPO");
                SqlBuilder.AppendLine("0 = GENERAL");
                SqlBuilder.AppendLine("1 = INDIVIDUAL");
                SqlBuilder.AppendLine("*/");
                SqlBuilder.AppendLine("");
                // #RFCTMP holds RFCs taken from the list, with their origin; #RFCTMP2 holds RFCs
                // from #RFCs tagged PROVEEDORES, CLIENTES or empty; the two duplicate tables hold
                // each RFC that occurs more than once per origin, with its count.
                SqlBuilder.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50))");
                SqlBuilder.AppendLine("CREATE TABLE #RFCTMP2 (RFC NVARCHAR(50), ORIGEN NVARCHAR(50))");
                SqlBuilder.AppendLine("CREATE TABLE #PROVEEDORESDUPLICADOS (RFC NVARCHAR(50), TOTAL INT)");
                SqlBuilder.AppendLine("CREATE TABLE #CLIENTESDUPLICADOS (RFC NVARCHAR(50), TOTAL INT)");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("DECLARE @ORIGEN NVARCHAR(50)");
                SqlBuilder.AppendLine("DECLARE @ARTICULO INT");
                SqlBuilder.AppendLine("DECLARE @TIPO INT");
                SqlBuilder.AppendLine("DECLARE @RFCVERIFICADOS INT");
                SqlBuilder.AppendLine("DECLARE @TOTALENCONTRADOS INT");
                SqlBuilder.AppendLine("DECLARE @TOTALPROVEEDORES INT");
                SqlBuilder.AppendLine("DECLARE @TOTALPROVEEDORESDUPLICADOS INT");
                SqlBuilder.AppendLine("DECLARE @TOTALCLIENTES INT");
                SqlBuilder.AppendLine("DECLARE @TOTALCLIENTESDUPLICADOS INT");
                SqlBuilder.AppendLine("DECLARE @TOTALREGISTROSDUPLICADOS INT");
                SqlBuilder.AppendLine("DECLARE @TOTALSUMPROVEEDORESDUPLICADOS INT");
                SqlBuilder.AppendLine("DECLARE @TOTALSUMCLIENTESDUPLICADOS INT");
                SqlBuilder.AppendLine("DECLARE @TOTAL_SN_REGISTRAR INT");
                SqlBuilder.AppendLine("");
                // Every counter starts at zero except @TOTAL_SN_REGISTRAR, which is only set in
                // individual mode; the final SELECT wraps every value in ISNULL, so unset values
                // come out as 0.
                SqlBuilder.AppendLine("SET @TOTALENCONTRADOS =0");
                SqlBuilder.AppendLine("SET @TOTALPROVEEDORES=0");
                SqlBuilder.AppendLine("SET @TOTALPROVEEDORESDUPLICADOS =0");
                SqlBuilder.AppendLine("SET @TOTALCLIENTES =0");
                SqlBuilder.AppendLine("SET @TOTALCLIENTESDUPLICADOS =0");
                SqlBuilder.AppendLine("SET @RFCVERIFICADOS =0");
                SqlBuilder.AppendLine("SET @TOTALREGISTROSDUPLICADOS=0");
                SqlBuilder.AppendLine("SET @TOTALSUMPROVEEDORESDUPLICADOS=0");
                SqlBuilder.AppendLine("SET @TOTALSUMCLIENTESDUPLICADOS=0");
                // The enum arguments are written in as integers, and the IF tests below are built
                // from the same enum members, so they stay in step with the enum values.
                SqlBuilder.AppendLine(string.Format("SET @ORIGEN = {0}", Convert.ToInt32(Origin)));
                SqlBuilder.AppendLine(string.Format("SET @ARTICULO = {0}", Convert.ToInt32(CurrentArticle)));
                SqlBuilder.AppendLine(string.Format("SET @TIPO = {0}", Convert.ToInt32(Type)));
                SqlBuilder.AppendLine("");
                // For the 69 list in general mode, #RFCTMP takes every list row with NUM_DOC above
                // 0 together with its Origen; the left join to #RFCs keeps each such row whether
                // or not its RFC is in #RFCs. In individual mode it takes the distinct RFCs of
                // #LN69_TMP with an empty origin.
                SqlBuilder.AppendLine(string.Format("IF(@ARTICULO={0}) BEGIN ", Convert.ToInt32(CLS_Enums_Info.ArticleType.Articulo69)));
                SqlBuilder.AppendLine(string.Format("\tIF (@TIPO = {0}) BEGIN", Convert.ToInt32(CLS_Enums_Info.GeneralOrIndividual.General)));
                SqlBuilder.AppendLine("\t\tINSERT INTO #RFCTMP");
                SqlBuilder.AppendLine("\t\tSELECT A.RFC,A.Origen FROM " + MaestraA69 + "  A LEFT OUTER JOIN #RFCs R ON R.RFC COLLATE DATABASE_DEFAULT = A.RFC COLLATE DATABASE_DEFAULT WHERE NUM_DOC >0");
                SqlBuilder.AppendLine("\tEND ELSE BEGIN");
                SqlBuilder.AppendLine("\t\tINSERT INTO #RFCTMP");
                SqlBuilder.AppendLine("\t\tSELECT  DISTINCT A.RFC,'' FROM #LN69_TMP A LEFT OUTER JOIN #RFCs R ON R.RFC COLLATE DATABASE_DEFAULT = A.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\tEND");
                SqlBuilder.AppendLine("END ELSE BEGIN");
                // The 69B, DOF69B and notification branches repeat the same two modes against
                // their own persistent table or temporary table; these branches test @TIPO against
                // the literal 0 instead of the enum member.
                SqlBuilder.AppendLine(string.Format("\tIF(@ARTICULO= {0}) BEGIN /*Validar RFC no repetidos articulo 69b*/", Convert.ToInt32(CLS_Enums_Info.ArticleType.Articulo69B)));
                SqlBuilder.AppendLine("\t\tIF (@TIPO = 0) BEGIN");
                SqlBuilder.AppendLine("\t\t\tINSERT INTO #RFCTMP");
                SqlBuilder.AppendLine("\t\t\tSELECT  A.RFC,A.Origen  FROM " + MaestraA69B + " A LEFT OUTER JOIN #RFCs R ON R.RFC COLLATE DATABASE_DEFAULT = A.RFC COLLATE DATABASE_DEFAULT WHERE NUM_DOC >0");
                SqlBuilder.AppendLine("\t\tEND ELSE BEGIN");
                SqlBuilder.AppendLine("\t\t\tINSERT INTO #RFCTMP");
                SqlBuilder.AppendLine("\t\t\tSELECT DISTINCT A.RFC,''  FROM #LN69B_TMP A LEFT OUTER JOIN #RFCs R ON R.RFC COLLATE DATABASE_DEFAULT = A.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\tEND");
                SqlBuilder.AppendLine("\tEND");
                SqlBuilder.AppendLine("\tELSE BEGIN");
                SqlBuilder.AppendLine(string.Format("\t\tIF(@ARTICULO= {0}) BEGIN /*Validar RFC no repetidos articulo DOF69B*/", Convert.ToInt32(CLS_Enums_Info.ArticleType.DOF69B)));
                SqlBuilder.AppendLine("\t\t\tIF (@TIPO = 0) BEGIN");
                SqlBuilder.AppendLine("\t\t\t\tINSERT INTO #RFCTMP");
                SqlBuilder.AppendLine("\t\t\t\tSELECT A.RFC,A.Origen  FROM " + MaestraA69B_DOF + " A LEFT OUTER JOIN #RFCs R ON R.RFC COLLATE DATABASE_DEFAULT = A.RFC COLLATE DATABASE_DEFAULT WHERE NUM_DOC >0");
                SqlBuilder.AppendLine("\t\t\tEND ELSE BEGIN");
                SqlBuilder.AppendLine("\t\t\t\tINSERT INTO #RFCTMP");
                SqlBuilder.AppendLine("\t\t\t\tSELECT DISTINCT A.RFC,'' FROM #LN69BDOF_TMP A LEFT OUTER JOIN #RFCs R ON R.RFC COLLATE DATABASE_DEFAULT = A.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\t\tEND\t");
                SqlBuilder.AppendLine("\t\tEND");
                SqlBuilder.AppendLine("\t\tELSE BEGIN");
                SqlBuilder.AppendLine(string.Format("\t\t\tIF(@ARTICULO= {0}) BEGIN /*Validar RFC no repetidos articulo NOTIFICACIONES69B*/", Convert.ToInt32(CLS_Enums_Info.ArticleType.NOTIFICACIONES69B)));
                SqlBuilder.AppendLine("\t\t\t\tIF (@TIPO = 0) BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\tINSERT INTO #RFCTMP");
                SqlBuilder.AppendLine("\t\t\t\t\tSELECT A.RFC,A.Origen  FROM " + MaestraA69B_NOTIFICACION + " A LEFT OUTER JOIN #RFCs R ON R.RFC COLLATE DATABASE_DEFAULT = A.RFC COLLATE DATABASE_DEFAULT WHERE NUM_DOC >0");
                SqlBuilder.AppendLine("\t\t\t\tEND ELSE BEGIN");
                SqlBuilder.AppendLine("\t\t\t\t\tINSERT INTO #RFCTMP");
                SqlBuilder.AppendLine("\t\t\t\t\tSELECT DISTINCT A.RFC,''  FROM #LN69BNOTIFICACIONES_TMP A LEFT OUTER JOIN #RFCs R ON R.RFC COLLATE DATABASE_DEFAULT = A.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\t\t\tEND\t");
                SqlBuilder.AppendLine("\t\t\tEND");
                SqlBuilder.AppendLine("\t\tEND");
                SqlBuilder.AppendLine("\tEND");
                SqlBuilder.AppendLine("END");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine(string.Format("IF (@ORIGEN = {0}) BEGIN", Convert.ToInt32(CLS_Enums_Info.OriginType.Todos)));//ORIGEN = TODOS
                SqlBuilder.AppendLine("\tIF (@TIPO = 1) BEGIN");//TIPO = INDIVIDUAL
                SqlBuilder.AppendLine("\t\tUPDATE T1 SET T1.ORIGEN= 'PROVEEDORES' FROM #RFCTMP T1");
                SqlBuilder.AppendLine("\t\tINNER JOIN " + MaestraProveedores + " T2 ON T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\tWHERE T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\t\tUPDATE T1 SET T1.ORIGEN= 'CLIENTES' FROM #RFCTMP T1");
                SqlBuilder.AppendLine("\t\tINNER JOIN " + MaestraClientes + " T2 ON T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\tWHERE T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\tEND");
                SqlBuilder.AppendLine("");
                // #RFCTMP2 gets every #RFCs value present among suppliers with NUM_DOC above 0,
                // then every one present among clients, excluding two fixed RFC values in both
                // cases; an RFC in both tables is inserted twice, once per tag.
                SqlBuilder.AppendLine("\tINSERT INTO #RFCTMP2");
                SqlBuilder.AppendLine("\tSELECT PROV.RFC,'PROVEEDORES' FROM #RFCS RFC");
                SqlBuilder.AppendLine("\tINNER JOIN " + MaestraProveedores + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\tINSERT INTO #RFCTMP2");
                SqlBuilder.AppendLine("\tSELECT CLI.RFC,'CLIENTES' FROM #RFCS RFC");
                SqlBuilder.AppendLine("\tINNER JOIN " + MaestraClientes + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SqlBuilder.AppendLine("");
                // RFCs from #RFCs that matched neither table are added with an empty tag, so in
                // this branch every RFC of #RFCs appears at least once in #RFCTMP2.
                SqlBuilder.AppendLine("\tINSERT INTO #RFCTMP2");
                SqlBuilder.AppendLine("\tSELECT R1.RFC,'' FROM #RFCS R1");
                SqlBuilder.AppendLine("\tLEFT OUTER JOIN #RFCTMP2  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\tWHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\tIF (@TIPO = 1) BEGIN");//TIPO INDIVIDUAL
                // Counts the distinct RFCs that are in the list but have no supplier or client
                // record: rows with an empty tag in #RFCTMP2 whose RFC is also in #RFCTMP.
                SqlBuilder.AppendLine("\t\tSET @TOTAL_SN_REGISTRAR = (SELECT COUNT(DISTINCT T1.RFC) FROM  #RFCTMP2 T1");
                SqlBuilder.AppendLine("\t\tLEFT OUTER JOIN #RFCTMP T2 ON T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\tWHERE T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT AND ISNULL(T1.ORIGEN,'') ='')");
                SqlBuilder.AppendLine("\tEND");
                SqlBuilder.AppendLine("");
                // An RFC counts as duplicated when it appears more than once among the
                // supplier-tagged rows of #RFCTMP; the client table below applies the same rule to
                // client-tagged rows.
                SqlBuilder.AppendLine("\tINSERT INTO #PROVEEDORESDUPLICADOS");
                SqlBuilder.AppendLine("\tSELECT RFC, COUNT(RFC)  FROM #RFCTMP WHERE ORIGEN='PROVEEDORES' GROUP BY RFC HAVING COUNT(RFC)>1");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\tINSERT INTO #CLIENTESDUPLICADOS");
                SqlBuilder.AppendLine("\tSELECT RFC, COUNT(RFC)  FROM #RFCTMP WHERE ORIGEN='CLIENTES' GROUP BY RFC HAVING COUNT(RFC)>1");
                SqlBuilder.AppendLine("");
                // Supplier and client totals are distinct RFC counts. SUM over an empty duplicate
                // table gives NULL, which the ISNULL calls in the final SELECT turn into 0.
                SqlBuilder.AppendLine("\tSET @TOTALPROVEEDORES =(SELECT COUNT(DISTINCT RFC) FROM #RFCTMP WHERE ORIGEN='PROVEEDORES')");
                SqlBuilder.AppendLine("\tSET @TOTALPROVEEDORESDUPLICADOS =(SELECT COUNT(RFC) FROM #PROVEEDORESDUPLICADOS)");
                SqlBuilder.AppendLine("\tSET @TOTALSUMPROVEEDORESDUPLICADOS =(SELECT SUM(TOTAL) FROM #PROVEEDORESDUPLICADOS)");
                SqlBuilder.AppendLine("\tSET @TOTALCLIENTES =(SELECT COUNT(DISTINCT RFC) FROM #RFCTMP WHERE ORIGEN='CLIENTES')");
                SqlBuilder.AppendLine("\tSET @TOTALCLIENTESDUPLICADOS =(SELECT COUNT(RFC) FROM #CLIENTESDUPLICADOS)");
                SqlBuilder.AppendLine("\tSET @TOTALSUMCLIENTESDUPLICADOS =(SELECT SUM(TOTAL) FROM #CLIENTESDUPLICADOS)");
                SqlBuilder.AppendLine("END");
                SqlBuilder.AppendLine("ELSE BEGIN");
                // Origin Proveedores uses the same tagging but adds only supplier RFCs to #RFCTMP2
                // and fills only the supplier totals; client totals stay at zero.
                SqlBuilder.AppendLine(string.Format("\tIF (@ORIGEN = {0}) BEGIN", Convert.ToInt32(CLS_Enums_Info.OriginType.Proveedores)));
                SqlBuilder.AppendLine("\t\tIF (@TIPO = 1) BEGIN");//TIPO = INDIVIDUAL
                SqlBuilder.AppendLine("\t\t\tUPDATE T1 SET T1.ORIGEN= 'PROVEEDORES' FROM #RFCTMP T1");
                SqlBuilder.AppendLine("\t\t\tINNER JOIN " + MaestraProveedores + " T2 ON T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\t\tWHERE T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\t\t\tUPDATE T1 SET T1.ORIGEN= 'CLIENTES' FROM #RFCTMP T1");
                SqlBuilder.AppendLine("\t\t\tINNER JOIN " + MaestraClientes + " T2 ON T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\t\tWHERE T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\tEND");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\t\tINSERT INTO #RFCTMP2");
                SqlBuilder.AppendLine("\t\tSELECT PROV.RFC,'PROVEEDORES' FROM #RFCS RFC");
                SqlBuilder.AppendLine("\t\tINNER JOIN " + MaestraProveedores + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\t\tIF (@TIPO = 1) BEGIN");
                SqlBuilder.AppendLine("\t\t\tSET @TOTAL_SN_REGISTRAR = (SELECT COUNT(DISTINCT T1.RFC) FROM  #RFCTMP2 T1");
                SqlBuilder.AppendLine("\t\t\tLEFT OUTER JOIN #RFCTMP T2 ON T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\t\tWHERE T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT AND ISNULL(T1.ORIGEN,'') ='')");
                SqlBuilder.AppendLine("\t\tEND");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\t\tINSERT INTO #PROVEEDORESDUPLICADOS");
                SqlBuilder.AppendLine("\t\tSELECT RFC, COUNT(RFC)  FROM #RFCTMP WHERE ORIGEN='PROVEEDORES' GROUP BY RFC HAVING COUNT(RFC)>1");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\t\tSET @TOTALPROVEEDORES =(SELECT COUNT(DISTINCT RFC) FROM #RFCTMP WHERE ORIGEN='PROVEEDORES')");
                SqlBuilder.AppendLine("\t\tSET @TOTALPROVEEDORESDUPLICADOS =(SELECT COUNT(RFC) FROM #PROVEEDORESDUPLICADOS)");
                SqlBuilder.AppendLine("\t\tSET @TOTALSUMPROVEEDORESDUPLICADOS =(SELECT SUM(TOTAL) FROM #PROVEEDORESDUPLICADOS)");
                SqlBuilder.AppendLine("\tEND");
                SqlBuilder.AppendLine("\tELSE BEGIN");
                // Origin Clientes is the mirror case: only client RFCs go into #RFCTMP2 and only
                // the client totals are filled.
                SqlBuilder.AppendLine(string.Format("\t\tIF (@ORIGEN = {0}) BEGIN", Convert.ToInt32(CLS_Enums_Info.OriginType.Clientes)));
                SqlBuilder.AppendLine("\t\t\tIF (@TIPO = 1) BEGIN");//TIPO = INDIVIDUAL
                SqlBuilder.AppendLine("\t\t\t\tUPDATE T1 SET T1.ORIGEN= 'PROVEEDORES' FROM #RFCTMP T1");
                SqlBuilder.AppendLine("\t\t\t\tINNER JOIN " + MaestraProveedores + " T2 ON T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\t\t\tWHERE T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\t\t\t\tUPDATE T1 SET T1.ORIGEN= 'CLIENTES' FROM #RFCTMP T1");
                SqlBuilder.AppendLine("\t\t\t\tINNER JOIN " + MaestraClientes + " T2 ON T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\t\t\tWHERE T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\t\tEND");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\t\t\tINSERT INTO #RFCTMP2");
                SqlBuilder.AppendLine("\t\t\tSELECT CLI.RFC,'CLIENTES' FROM #RFCS RFC");
                SqlBuilder.AppendLine("\t\t\tINNER JOIN " + MaestraClientes + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\t\t\tIF (@TIPO = 1) BEGIN");
                SqlBuilder.AppendLine("\t\t\t\tSET @TOTAL_SN_REGISTRAR = (SELECT COUNT(DISTINCT T1.RFC) FROM  #RFCTMP2 T1");
                SqlBuilder.AppendLine("\t\t\t\tLEFT OUTER JOIN #RFCTMP T2 ON T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT");
                SqlBuilder.AppendLine("\t\t\t\tWHERE T2.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT AND ISNULL(T1.ORIGEN,'') ='')");
                SqlBuilder.AppendLine("\t\t\tEND");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\t\t\tINSERT INTO #CLIENTESDUPLICADOS");
                SqlBuilder.AppendLine("\t\t\tSELECT RFC, COUNT(RFC)  FROM #RFCTMP WHERE ORIGEN='CLIENTES' GROUP BY RFC HAVING COUNT(RFC)>1");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("\t\t\tSET @TOTALCLIENTES =(SELECT COUNT(DISTINCT RFC) FROM #RFCTMP WHERE ORIGEN='CLIENTES')");
                SqlBuilder.AppendLine("\t\t\tSET @TOTALCLIENTESDUPLICADOS =(SELECT COUNT(RFC) FROM #CLIENTESDUPLICADOS)");
                SqlBuilder.AppendLine("\t\t\tSET @TOTALSUMCLIENTESDUPLICADOS =(SELECT SUM(TOTAL) FROM #CLIENTESDUPLICADOS)");
                SqlBuilder.AppendLine("\t\tEND");
                SqlBuilder.AppendLine("\tEND");
                SqlBuilder.AppendLine("END");
                SqlBuilder.AppendLine("");
                // Removes from #RFCTMP2 every row whose RFC and tag both match a row of #RFCTMP,
                // so what remains are the verified RFCs that the list did not account for. This
                // join has no COLLATE clause, unlike the earlier ones.
                SqlBuilder.AppendLine("DELETE w");
                SqlBuilder.AppendLine("FROM #RFCTMP2 w");
                SqlBuilder.AppendLine("INNER JOIN #RFCTMP e");
                SqlBuilder.AppendLine("ON e.RFC =w.RFC and e.ORIGEN = w.ORIGEN");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("SET @TOTALENCONTRADOS = (SELECT COUNT(DISTINCT RFC) FROM #RFCTMP)");
                SqlBuilder.AppendLine("SET @RFCVERIFICADOS = (SELECT COUNT(RFC) FROM #RFCTMP2)+@TOTALENCONTRADOS");
                SqlBuilder.AppendLine("");
                // Duplicate records are the extra rows beyond the first per duplicated RFC.
                // Supplier RFC X seen 3 times and Y seen 2 times give 2 duplicated RFCs with a
                // count sum of 5, hence 5 - 2 = 3 duplicate records.
                SqlBuilder.AppendLine("SET @TOTALREGISTROSDUPLICADOS=(ISNULL(@TOTALSUMCLIENTESDUPLICADOS,0)+ISNULL(@TOTALSUMPROVEEDORESDUPLICADOS,0))-(ISNULL(@TOTALCLIENTESDUPLICADOS,0)+ISNULL(@TOTALPROVEEDORESDUPLICADOS,0))");
                SqlBuilder.AppendLine("SELECT "
                    + "ISNULL(@RFCVERIFICADOS,0) AS TOTAL_VERIFICADOS, "
                        + "ISNULL(@TOTALENCONTRADOS,0) AS ENCONTRADOS,"
                            + "ISNULL(@TOTALCLIENTES,0) AS CLIENTES_ENCONTRADOS,"
                                + "ISNULL(@TOTALPROVEEDORES,0) AS PROVEEDORES_ENCONTRADOS,"
                                    + "ISNULL(@TOTAL_SN_REGISTRAR,0) AS [SN_REGISTRAR_ENCONTRADOS], "
                                        + "ISNULL(@TOTALPROVEEDORESDUPLICADOS,0) AS PROVEEDORES_DUPLICADOS,"
                                            + "ISNULL(@TOTALCLIENTESDUPLICADOS,0) AS CLIENTES_DUPLICADOS,"
                                                + "(ISNULL(@TOTALSUMCLIENTESDUPLICADOS,0)-ISNULL(@TOTALCLIENTESDUPLICADOS,0)) AS REG_CLIENTES_DUPLICADOS, "
                                                    + "(ISNULL(@TOTALSUMPROVEEDORESDUPLICADOS,0))-(ISNULL(@TOTALPROVEEDORESDUPLICADOS,0)) AS REG_PROVEEDORES_DUPLICADOS,"
                                                        + "ISNULL(@TOTALREGISTROSDUPLICADOS,0) AS REGISTROS_DUPLICADOS"
                );
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("DROP TABLE #PROVEEDORESDUPLICADOS");
                SqlBuilder.AppendLine("DROP TABLE #CLIENTESDUPLICADOS");
                SqlBuilder.AppendLine("DROP TABLE #RFCTMP");
                SqlBuilder.AppendLine("DROP TABLE #RFCTMP2");

                // Runs on the caller's connection, so the # tables this batch reads are those of
                // that session.
                return SqlHelper.ExecuteDatatable(SqlBuilder.ToString(), Connection, 9999);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_VerificationDAL.CalculateTotalsCheck: " + ex.Message);
            }
        }
        /// <summary>
        /// Same check-and-drop batch as the overload above, but run on the given connection, which
        /// is the session that owns any # table created on it. It returns 1 whenever the batch
        /// completes without an exception.
        /// </summary>
        public int ValidateAndDeleteTableTEMP(string TableName, SqlConnection _Connection)
        {
            string Cadena = string.Empty;
            try
            {
                try
                {
                    StringBuilder SqlBuilderEx = new StringBuilder();
                    SqlBuilderEx.AppendLine("IF OBJECT_ID('tempdb.." + QuoteIdentifier(TableName).Replace("'", "''") + "') IS NOT NULL");
                    SqlBuilderEx.AppendLine("\tBEGIN;");
                    SqlBuilderEx.AppendLine("   DROP TABLE " + QuoteIdentifier(TableName));
                    SqlBuilderEx.AppendLine(" END");

                    // The batch is run through ExecuteDatatable even though it returns no rows;
                    // only success or an exception matters here.
                    SqlHelper.ExecuteDatatable(SqlBuilderEx.ToString(), _Connection,999);
                    return 1;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_VerificationDAL.ValidateAndDeleteTableTEMP: " + ex.Message);
            }

        }
        /// <summary>
        /// Creates a table, named TableName under the dbo schema, whose columns mirror the
        /// DataTable's columns, then returns an empty string. A column whose type has no mapping
        /// below gets no column in the table, so the table can have fewer columns than dt.
        /// </summary>
        public string CreateTableTMP(DataTable dt, string TableName, SqlConnection Connection)
        {
            try
            {
                string TableSEL = string.Empty;
                string TableSELLength = string.Empty;
                string Campo = string.Empty;
                // Each column is bracket-quoted with QuoteIdentifier, so names with spaces or
                // other characters are valid identifiers.
                foreach (DataColumn DC in dt.Columns)
                {
                    if (DC.ColumnName.Contains(" "))
                    {
                        Campo = QuoteIdentifier(DC.ColumnName);
                    }
                    else { Campo = QuoteIdentifier(DC.ColumnName); }


                    // Int16, Int32 and Int64 all become INT, so Int64 values outside the INT range
                    // cannot be stored in the created column.
                    if (DC.DataType.ToString() == "System.Int16" || DC.DataType.ToString() == "System.Int32" || DC.DataType.ToString() == "System.Int64")
                    {
                        // The first column is written without a separator and each later column is
                        // prefixed with a comma, so the list never starts or ends with a comma.
                        if (String.IsNullOrEmpty(TableSEL))
                        {
                            TableSEL = Campo + " INT";

                        }
                        else
                        {
                            TableSEL = TableSEL + ", " + Campo + " INT";

                        }

                    }

                    if (DC.DataType.ToString() == "System.String")
                    {
                        // DataColumn.MaxLength is -1 when no limit is set, which maps to
                        // NVARCHAR(MAX); a limit of 13 gives NVARCHAR(13). For RFC string with no
                        // limit and Total decimal, the list becomes [RFC] NVARCHAR(MAX), [Total]
                        // DECIMAL(19,2).
                        TableSELLength = DC.MaxLength == -1 ? "MAX" : DC.MaxLength.ToString();
                        if (String.IsNullOrEmpty(TableSEL))
                        {
                            TableSEL = Campo + " NVARCHAR(" + TableSELLength + ")";

                        }
                        else
                        {
                            TableSEL = TableSEL + ", " + Campo + " NVARCHAR(" + TableSELLength + ")";

                        }

                    }



                    // Decimal and Double both become DECIMAL(19,2), so stored values are rounded
                    // to two decimal places.
                    if (DC.DataType.ToString() == "System.Decimal" || DC.DataType.ToString() == "System.Double")
                    {
                        if (String.IsNullOrEmpty(TableSEL))
                        {
                            TableSEL = Campo + " DECIMAL(19,2)";

                        }
                        else
                        {
                            TableSEL = TableSEL + ", " + Campo + " DECIMAL(19,2)";

                        }

                    }
                    if (DC.DataType.ToString() == "System.DateTime")
                    {
                        if (String.IsNullOrEmpty(TableSEL))
                        {
                            TableSEL = Campo + " DATETIME";

                        }
                        else
                        {
                            TableSEL = TableSEL + ", " + Campo + " DATETIME";

                        }

                    }
                    if (DC.DataType.ToString() == "System.Boolean")
                    {
                        if (String.IsNullOrEmpty(TableSEL))
                        {
                            TableSEL = Campo + " BIT";

                        }
                        else
                        {
                            TableSEL = TableSEL + ", " + Campo + " BIT";

                        }

                    }

                }

                // Runs on the given connection, so a name beginning with # creates a temporary
                // table owned by that session.
                SqlHelper.ExecuteDatatable("CREATE TABLE [dbo]." + QuoteIdentifier(TableName) + "(" + TableSEL + ")", Connection);

                return "";
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_VerificationDAL.CreateTableTMP: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies every row of dt into TableName on the given connection with SqlBulkCopy. Without
        /// ColumnMappings, SqlBulkCopy matches columns by position, so dt must have the same column
        /// order as the destination, as when CreateTableTMP built the table from the same DataTable
        /// with every column type mapped.
        /// </summary>
        public void BulkInsert(DataTable dt, string TableName, SqlConnection _Connect)
        {
            try
            {
                using (SqlBulkCopy s = new SqlBulkCopy(_Connect))
                {
                    // The name is passed as given, not bracket-quoted, so it must already be a
                    // valid table reference; a # name reaches the session's temporary table.
                    s.DestinationTableName = TableName;
                    // BulkCopyTimeout is in seconds, so a copy may run for up to 1000 seconds
                    // before it is cancelled.
                    s.BulkCopyTimeout = 1000;
                    s.WriteToServer(dt);
                    s.Close();
                }
            }
            catch (Exception err)
            {
                // Rethrows with the class and method name and the original message only.
                throw new Exception("CLS_VerificationDAL.BulkInsert: " + err.Message);
            }

        }
        #endregion

        #region HISTORIAL METODOS
        /// <summary>
        /// Reads the same corporate configuration as GetProyectCorp and returns the levels tied to
        /// the projects the current user may see, aliased as ID and ParentID, without the root and
        /// parent levels that GetProyectCorp adds and without the DISTINCT and ordering it applies.
        /// </summary>
        public DataTable GetProyectCorp_OLD(string PathLORVAVEX)
        {
            try
            {
                
                // GetDirectoryName on the CodeBase URI leaves a file:\ prefix in the result, which
                // Replace removes; escaped characters such as %20 are left as they are, unlike the
                // Uri.LocalPath route in GetProyectCorp.
                string PathCORP = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Replace(@"file:\", "");
                string CONFIG_FILE_CORP = string.Empty;

                if (!File.Exists(PathCORP + @"\MinetraCorp.sys"))
                {
                    throw new Exception("No se encontro el archivo MinetraCorp.sys");
                }
                PROCNASA.GLOBAL.CONFIG_CORP = new PROCNASA.BusinessLayer.CLS_ConfigCorp("MinetraCorp", PathCORP);
                PROCNASA.GLOBAL.CONFIG_CORP.Read();
                CONFIG_FILE_CORP = PROCNASA.GLOBAL.CONFIG_CORP.DbMinetraConnectionString;

                StringBuilder SqlBuilder = new StringBuilder();
                // Same permission resolution as GetProyectCorp: direct grants and group grants,
                // merged and matched to DBPROJECTS.
                SqlBuilder.AppendLine("DECLARE @USUARIO NVARCHAR(50); SET @USUARIO = '" + (PROCNASA.GLOBAL.gUsuario.Iniciales ?? "").Replace("'", "''") + "';");
                SqlBuilder.AppendLine("SELECT PROJECTKEY AS PROJECTID INTO #UP FROM DBPROJECTPERMIT WHERE INICIALES = @USUARIO AND PERMIT = 1");
                SqlBuilder.AppendLine("SELECT GROUP_NAME INTO #USERGROUPS FROM DBREL_GROUP_USER WHERE INICPW = @USUARIO");
                SqlBuilder.AppendLine("SELECT PROJECT_CODE AS PROJECTID INTO #GP FROM DBPROJECT_PERMIT_GROUPS INNER JOIN #USERGROUPS ON PERMIT = 1 AND GROUP_CODE = GROUP_NAME ");
                SqlBuilder.AppendLine("SELECT PROJECTID INTO #P FROM #UP UNION SELECT PROJECTID FROM #GP");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("SELECT DBPROJECTS.PROJECTID INTO #PROJECTS FROM #P INNER JOIN DBPROJECTS ON #P.PROJECTID COLLATE DATABASE_DEFAULT = DBPROJECTS.PROJECTKEY");
                // The LEFT OUTER JOIN with a WHERE on the LNP column keeps only levels that have a
                // permitted project.
                SqlBuilder.AppendLine("SELECT LV.LEVEL AS ID, LV.LEVEL_PARENT AS ParentID,LV.LEVEL_SUM, LV.ALIAS,  LNP.CLAVE, LNP.PROJECTNAME, LNP.PROJECTID");
                SqlBuilder.AppendLine("FROM dbLEVELS LV");
                SqlBuilder.AppendLine("LEFT OUTER JOIN");
                SqlBuilder.AppendLine("dbLEVELS_PROJECT LNP ON LNP.CLAVE = LV.CLAVE");
                SqlBuilder.AppendLine("WHERE LNP.PROJECTID COLLATE DATABASE_DEFAULT IN (SELECT PROJECTID FROM #PROJECTS)");
                SqlBuilder.AppendLine("");
                SqlBuilder.AppendLine("DROP TABLE #USERGROUPS");
                SqlBuilder.AppendLine("DROP TABLE #UP");
                SqlBuilder.AppendLine("DROP TABLE #GP");
                SqlBuilder.AppendLine("DROP TABLE #P");
                SqlBuilder.AppendLine("DROP TABLE #PROJECTS");

                return SqlHelper.ExecuteDatatable(SqlBuilder.ToString(), CONFIG_FILE_CORP,999);
            }
            catch (Exception ex)
            {
                // Unlike GetProyectCorp, the rethrown message carries no method-name prefix.
                throw new Exception(ex.Message);
            }


        }
        #endregion

    }
}
