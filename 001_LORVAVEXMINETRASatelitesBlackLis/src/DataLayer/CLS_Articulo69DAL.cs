/*
 * Reads and maintains the article-69 RFC book and its reports on SQL Server, either by running
 * statements through SqlHelper or by returning T-SQL text for a caller to install or run. Most
 * methods first ask a CLS_MAESTRA, pointed at ConnectionString, for a physical table name via
 * GetHeaderTableName, and skip their work or return an empty value when that name is empty. The
 * returned scripts declare none of their inputs: they read parameters such as @VERIFICAR, @ORIGEN,
 * @RANGO or @CARGAR and the temp tables #RFCS and #LN69_TMP, which the calling procedure or
 * session must supply, and several wrappers call stored procedures whose parameter names match
 * those inputs. Book rows stay live while NUM_DOC is positive; the generated insert procedure
 * retires rows by negating NUM_DOC, and the book-table reads filter on NUM_DOC > 0.
 * HeaderTableName is a shared field that each resolving method overwrites before reading it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    /// <summary>
    /// Holds no open connection of its own: the string ConnectionString is handed to each
    /// CLS_MAESTRA and to SqlHelper calls, while methods that take a SqlConnection run their
    /// statements on that connection instead. HeaderTableName keeps the name resolved by whichever
    /// method ran last, so concurrent callers of one instance share that value.
    /// </summary>
    public class CLS_Articulo69DAL
    {
        #region VARIABLES

        /// <summary>
        /// Filled by the constructor only when CONFIG.SystemConnectionString is non-empty;
        /// otherwise it stays null until a caller assigns it. Table-name lookups use this value in
        /// every method except GetRFCSListaNegra, which resolves and queries through its
        /// ConexionSucursales argument, so methods that also take a SqlConnection need both to
        /// reach the same database for the names to match.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Key passed to GetHeaderTableName to find the article-69 book table. The generated insert
        /// procedure looks the same book up in DBCONF_BLOQ by the upper-case literal
        /// 'RFCARTICULO69', so changing this constant does not change that lookup.
        /// </summary>
        public const string BookName = "RFCArticulo69";
        /// <summary>
        /// File name joined to the configured DirDescargaXML folder by ProcedureInsertBookA69; its
        /// Field table drives every column list of the generated insert procedure.
        /// </summary>
        public const string XMLName = "BlackList_A69_Local.xml";

        /// <summary>
        /// Last book table name resolved from BookName; each method that uses it assigns it first,
        /// so its value between calls is whatever the latest call left.
        /// </summary>
        string HeaderTableName = string.Empty;
        string HeaderTableNamegMaestra = string.Empty;
        DataTable dt_lista69b = new DataTable();

        DataTable Dt_Totales = new DataTable();
        DataTable Dt_Pruebas = new DataTable();
        string FechaPublicacionSAT_69B = string.Empty;
        string FechaPublicacionSAT_69 = string.Empty;
        string FechaPublicacionDOC_69B = string.Empty;
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Leaves ConnectionString unset when the configured string is null or empty, so in that
        /// case callers must assign it before any lookup or query.
        /// </summary>
        public CLS_Articulo69DAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;
            }
        }
        #endregion

        #region METODOS PUBLICOS
        /// <summary>
        /// Doubles each single quote so the value can be placed between quotes in a T-SQL literal;
        /// null becomes an empty string. Example: it's comes out as it''s, which SQL Server reads
        /// back as the original text.
        /// </summary>
        private static string SqlText(string Value)
        {
            return (Value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Keeps only digits, commas and hyphens of ListaID so the result can be pasted into an IN
        /// list; every other character, spaces included, is dropped and null gives an empty string.
        /// Example: " 12, 34 " becomes "12,34". An input with no digits leaves nothing between the
        /// parentheses of the caller's IN clause, so callers must pass at least one id.
        /// </summary>
        private static string SqlIdList(string ListaID)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in ListaID ?? string.Empty)
            {
                if (char.IsDigit(c) || c == ',' || c == '-')
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Sets EstatusInvestigacion to Estatus and UsuarioCambioEstatus to the current
        /// gUsuario.Login on every book row whose NUM_DOC is in ListaID. Example: ListaID "5,7"
        /// produces WHERE NUM_DOC in (5,7). Returns -1 without touching the database when the book
        /// table name cannot be resolved; otherwise it returns SqlHelper.ExecuteScalar's value
        /// converted to int.
        /// </summary>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            try
            {
                CLS_EstatusInvestigacionInfo ClsCambioEstatus = new CLS_EstatusInvestigacionInfo();
                CLS_MAESTRA ClsLectura = new CLS_MAESTRA();

                ClsLectura.ConnectionString = ConnectionString;
                string TBL_NAME_A69 = ClsLectura.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(TBL_NAME_A69))
                {
                    // The table name, status, login and id list are placed into the text by
                    // string.Format; status and login go through SqlText so an embedded quote does
                    // not end the literal, and the id list goes through SqlIdList.
                    var QueryBuild = @"UPDATE {0} SET EstatusInvestigacion = '{1}', UsuarioCambioEstatus='{2}' WHERE NUM_DOC in ({3});";
                    string Query = string.Format(QueryBuild,
                        TBL_NAME_A69, SqlText(Estatus), SqlText(gUsuario.Login), SqlIdList(ListaID));

                    // Runs on ConnectionString rather than on a SqlConnection argument.
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(Query, this.ConnectionString));
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception carrying only the original message; the
                // original type and stack trace are not passed on as an inner exception. Most
                // methods below follow the same pattern.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Returns one RFC column holding each distinct RFC of live rows in the client or supplier
        /// tables; UNION also merges an RFC present in both into one row. Table names are resolved
        /// through ConnectionString but the query runs on Connection. Returns null, not an empty
        /// table, when either table name is missing.
        /// </summary>
        public DataTable GetSuppliersAndClient(SqlConnection Connection)
        {
            try
            {
                CLS_MAESTRA Cls = new CLS_MAESTRA();
                Cls.ConnectionString = ConnectionString;

                StringBuilder sb = new StringBuilder();

                string NameGmaestraClients = Cls.GetHeaderTableName("eClient");

                string NameGmaestraProveedores = Cls.GetHeaderTableName("eSupplier");

                if (!string.IsNullOrEmpty(NameGmaestraClients) && !string.IsNullOrEmpty(NameGmaestraProveedores))
                {
                    // The two fixed RFC literals are left out of both halves; the same pair is
                    // removed in GetSuppliersOrClient and from #RFCTMP in the generated scripts.
                    sb.AppendLine("SELECT DISTINCT ISNULL(RFC,'') AS RFC FROM " + NameGmaestraClients + " WHERE RFC NOT IN('XAXX010101000', 'XEXX010101000') AND NUM_DOC>0");
                    sb.AppendLine("UNION");
                    sb.AppendLine("SELECT DISTINCT ISNULL(RFC,'') AS RFC FROM " + NameGmaestraProveedores + " WHERE RFC NOT IN('XAXX010101000', 'XEXX010101000') AND NUM_DOC>0");
                    return SqlHelper.ExecuteDatatable(sb.ToString(), Connection, 999);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Same query for one side only: Clientes reads the client table and Proveedores the
        /// supplier table. Any other OriginType leaves the name empty and the method returns null,
        /// so callers wanting both sides use GetSuppliersAndClient, which also removes RFCs
        /// repeated across the two tables.
        /// </summary>
        public DataTable GetSuppliersOrClient(CLS_Enums_Info.OriginType Origen, SqlConnection Connection)
        {
            try
            {
                CLS_MAESTRA Cls = new CLS_MAESTRA();
                Cls.ConnectionString = ConnectionString;

                StringBuilder sb = new StringBuilder();

                string NameGmaestra = string.Empty;

                if (Origen == CLS_Enums_Info.OriginType.Clientes)
                {
                    NameGmaestra = Cls.GetHeaderTableName("eClient");
                }

                if (Origen == CLS_Enums_Info.OriginType.Proveedores)
                {
                    NameGmaestra = Cls.GetHeaderTableName("eSupplier");
                }

                if (!string.IsNullOrEmpty(NameGmaestra))
                {
                    sb.AppendLine("SELECT DISTINCT ISNULL(RFC,'') AS RFC FROM " + NameGmaestra + " WHERE RFC NOT IN ('XAXX010101000', 'XEXX010101000') AND NUM_DOC>0");

                    return SqlHelper.ExecuteDatatable(sb.ToString(), Connection);

                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region METODOS INDIVIDUAL
        public string GetListaRFCIndividual69()
        {
            DataTable Dt_Result = new DataTable();
            StringBuilder ScriptQuery = new StringBuilder();

            try
            {
                CLS_MAESTRA Cls = new CLS_MAESTRA();
                Cls.ConnectionString = ConnectionString;

                HeaderTableName = Cls.GetHeaderTableName(BookName);

                string NameGmaestraClients = Cls.GetHeaderTableName("eClient");

                string NameGmaestraProveedores = Cls.GetHeaderTableName("eSupplier");

                string TMPTable_LNA = Cls.GetHeaderTableName("LN69");

                // Fixed temp table name; the script selects from it but never creates it, so the
                // session that runs the script must create and fill #LN69_TMP first. Its rows are
                // read through RFC, NOMBRE, TIPO, PERSONA, FECHAINI, FECHAPUB,
                // FECHAINICIALCORREGIDA, DESCARGADO and ELIMINADO.
                string TMPTable_WSA = "#LN69_TMP";

                string NameGmaestraDigitalizacion = Cls.GetHeaderTableName("Digitalizador_Articulo69");


                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    ScriptQuery.AppendLine("/*");
                    ScriptQuery.AppendLine("@VERIFICAR");
                    ScriptQuery.AppendLine("0= VERIFICACION");
                    ScriptQuery.AppendLine("1= CARGAR GRID INICIO");
                    ScriptQuery.AppendLine("*/");
                    ScriptQuery.AppendLine("");
                    // All work runs in one transaction; the CATCH block only rolls back, so an
                    // error ends with no final result set instead of an error raised to the
                    // caller.
                    ScriptQuery.AppendLine("BEGIN TRY");
                    ScriptQuery.AppendLine("	BEGIN TRANSACTION;");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine("   DECLARE @FILTROORIGEN NVARCHAR(100)");
                    ScriptQuery.AppendLine("   DECLARE @SQL NVARCHAR(MAX)");
                    ScriptQuery.AppendLine("   SET @FILTROORIGEN=''");
                    ScriptQuery.AppendLine("   SET @SQL =''");
                    // #RESULT and #ARTICULO69 must keep identical column order and types, because
                    // #ARTICULO69 is copied into #RESULT with SELECT * further down.
                    ScriptQuery.AppendLine("   CREATE TABLE #RESULT (ID INT,RFC NVARCHAR(30),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),ESTATUSINVESTIGACION NVARCHAR(150),USUARIOCAMBIOESTATUS NVARCHAR(50),PERSONA NVARCHAR(1000),FECHAINICIAL NVARCHAR(100),FECHAPUBLICACION NVARCHAR(100),ORIGEN NVARCHAR(50), FECHAINICIALCORREGIDA DATETIME,ADJUNTOS BIT)");
                    // #DOCDI is created outside the @VERIFICAR branch so the final ADJUNTOS update
                    // can reference it in both modes.
                    ScriptQuery.AppendLine("   CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    ScriptQuery.AppendLine("");
                    // Only @VERIFICAR = 0 fills anything; for any other value #RESULT and #DOCDI
                    // stay empty and the script returns an empty set with #RESULT's columns.
                    ScriptQuery.AppendLine("   IF (@VERIFICAR =0) BEGIN");
                    ScriptQuery.AppendLine("	      CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                    ScriptQuery.AppendLine("       CREATE TABLE #ARTICULO69 (ID INT,RFC NVARCHAR(30),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),ESTATUSINVESTIGACION NVARCHAR(150),USUARIOCAMBIOESTATUS NVARCHAR(50),PERSONA NVARCHAR(1000),FECHAINICIAL NVARCHAR(100),FECHAPUBLICACION NVARCHAR(100),ORIGEN NVARCHAR(50), FECHAINICIALCORREGIDA DATETIME,ADJUNTOS BIT)");
                    ScriptQuery.AppendLine("");
                    // @ORIGEN picks the sides matched against #RFCS: 0 joins both clients and
                    // suppliers, 1 only suppliers, any other value only clients. With 0, an RFC
                    // that is both client and supplier gives two #RFCTMP rows, one per origin.
                    ScriptQuery.AppendLine("       IF (@ORIGEN=0) BEGIN");
                    ScriptQuery.AppendLine("	         INSERT INTO #RFCTMP");
                    ScriptQuery.AppendLine("	         SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    ScriptQuery.AppendLine("           INNER JOIN " + NameGmaestraClients + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine("	         INSERT INTO #RFCTMP");
                    ScriptQuery.AppendLine("	         SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    ScriptQuery.AppendLine("           INNER JOIN " + NameGmaestraProveedores + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    ScriptQuery.AppendLine("");
                    // Adds each #RFCS value that matched no table, with blank origin and name, so
                    // every input RFC is in #RFCTMP at least once. The same pattern repeats in the
                    // other two @ORIGEN branches.
                    ScriptQuery.AppendLine("	         INSERT INTO #RFCTMP");
                    ScriptQuery.AppendLine("	         SELECT R1.RFC,'',''	FROM #RFCS R1");
                    ScriptQuery.AppendLine("	         LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    ScriptQuery.AppendLine("	         WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine("           SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'','''')'");
                    ScriptQuery.AppendLine("       END");
                    ScriptQuery.AppendLine("       ELSE BEGIN");
                    ScriptQuery.AppendLine("	          IF(@ORIGEN =1) BEGIN");
                    ScriptQuery.AppendLine("	             INSERT INTO #RFCTMP");
                    ScriptQuery.AppendLine("	             SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    ScriptQuery.AppendLine("              INNER JOIN " + NameGmaestraProveedores + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine("	             INSERT INTO #RFCTMP");
                    ScriptQuery.AppendLine("	             SELECT R1.RFC,'',''	FROM #RFCS R1");
                    ScriptQuery.AppendLine("	             LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    ScriptQuery.AppendLine("	             WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine("              SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''PROVEEDORES'','''')'");
                    ScriptQuery.AppendLine("	          END");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine("	          ELSE BEGIN");
                    ScriptQuery.AppendLine("	             INSERT INTO #RFCTMP");
                    ScriptQuery.AppendLine("	             SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    ScriptQuery.AppendLine("              INNER JOIN " + NameGmaestraClients + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine("	             INSERT INTO #RFCTMP");
                    ScriptQuery.AppendLine("	             SELECT R1.RFC,'',''	FROM #RFCS R1");
                    ScriptQuery.AppendLine("	             LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    ScriptQuery.AppendLine("	             WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine("              SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'','''')'");
                    ScriptQuery.AppendLine("	          END");
                    ScriptQuery.AppendLine("       END");
                    ScriptQuery.AppendLine("");
                    // Removes the two fixed RFC values after all inserts, so they are dropped even
                    // when they arrive through the blank-origin fallback.
                    ScriptQuery.AppendLine("       DELETE FROM #RFCTMP where RFC in('XAXX010101000', 'XEXX010101000')");
                    ScriptQuery.AppendLine("");
                    // Flags with 1 each RFC that has a live digitalizer row with TIPOARTICULO = 0;
                    // DISTINCT keeps one row per RFC.
                    ScriptQuery.AppendLine("       INSERT INTO #DOCDI");
                    ScriptQuery.AppendLine("       SELECT DISTINCT (RFC), (1)AS BIT FROM " + NameGmaestraDigitalizacion + " WHERE NUM_DOC >0 AND TIPOARTICULO =0");
                    ScriptQuery.AppendLine("");
                    // Copies every row of #LN69_TMP with ID 0, blank status and origin and
                    // ADJUNTOS 0, whatever its DESCARGADO or ELIMINADO values; those flags are
                    // only used for the no-incidence rows below.
                    ScriptQuery.AppendLine("       INSERT INTO #ARTICULO69");
                    ScriptQuery.AppendLine("       SELECT 0,RFC,NOMBRE,TIPO,'','',PERSONA,FECHAINI,FECHAPUB,'', FECHAINICIALCORREGIDA,0");
                    ScriptQuery.AppendLine("       FROM " + TMPTable_WSA);
                    ScriptQuery.AppendLine("");

                    ScriptQuery.AppendLine("");

                    // Copies the book row's NUM_DOC into ID, plus its investigation status and
                    // status user, for each list row whose RFC has a live book row; other rows
                    // keep ID 0. When several live book rows share an RFC, the UPDATE ... FROM
                    // join does not define which of them supplies the values.
                    ScriptQuery.AppendLine("       UPDATE A69 SET A69.ID= R.NUM_DOC, A69.ESTATUSINVESTIGACION =R.ESTATUSINVESTIGACION ,A69.USUARIOCAMBIOESTATUS = R.USUARIOCAMBIOESTATUS FROM #ARTICULO69 A69");
                    ScriptQuery.AppendLine("       INNER JOIN " + HeaderTableName + " R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    ScriptQuery.AppendLine("       WHERE R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT AND R.NUM_DOC >0");
                    ScriptQuery.AppendLine("");

                    // Sets the origin from #RFCTMP, upper-cased; list RFCs absent from #RFCTMP
                    // keep the blank origin, and an RFC with both a client and a supplier row
                    // takes one of the two.
                    ScriptQuery.AppendLine("       UPDATE A69 SET A69.ORIGEN= UPPER(R.ORIGEN) FROM #ARTICULO69 A69");
                    ScriptQuery.AppendLine("       INNER JOIN #RFCTMP R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    ScriptQuery.AppendLine("       WHERE R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    ScriptQuery.AppendLine("");

                    ScriptQuery.AppendLine("");
                    // Adds one 'RFC SIN INCIDENCIAS' row with ID 0 for each #RFCTMP row whose RFC
                    // has no downloaded (DESCARGADO = 1) and kept (ELIMINADO = 0, NULL counting as
                    // 0) row in #LN69_TMP. Example: #RFCS holds A and B and the list has A with
                    // DESCARGADO 1 and ELIMINADO 0; only B gets this row. Its status and ADJUNTOS
                    // columns start NULL because they are not in the insert list.
                    ScriptQuery.AppendLine("       INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    ScriptQuery.AppendLine("	      SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS' ");
                    ScriptQuery.AppendLine("	      FROM #RFCTMP T1 ");
                    ScriptQuery.AppendLine("       LEFT JOIN " + TMPTable_WSA + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND ISNULL(T2.DESCARGADO,0) =1 AND ISNULL(T2.ELIMINADO,0) =0");
                    ScriptQuery.AppendLine("       WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    ScriptQuery.AppendLine("");

                    ScriptQuery.AppendLine("       INSERT INTO #RESULT SELECT * FROM #ARTICULO69");
                    ScriptQuery.AppendLine("");


                    ScriptQuery.AppendLine("       DROP TABLE #ARTICULO69");
                    ScriptQuery.AppendLine("       DROP TABLE #RFCTMP");
                    ScriptQuery.AppendLine("   END");

                    ScriptQuery.AppendLine("");
                    // Marks ADJUNTOS = 1 on result rows whose RFC is in #DOCDI; other rows keep 0
                    // (list rows) or NULL (no-incidence rows).
                    ScriptQuery.AppendLine("   UPDATE A69 SET A69.ADJUNTOS= R.ADJUNTOS");
                    ScriptQuery.AppendLine("   FROM #RESULT A69");
                    ScriptQuery.AppendLine("   INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    ScriptQuery.AppendLine("");

                    // ID DESC puts rows linked to a book NUM_DOC, highest first, ahead of all ID 0
                    // rows; the order among ID 0 rows is not fixed.
                    ScriptQuery.AppendLine("   SELECT * FROM #RESULT ORDER BY ID DESC");
                    ScriptQuery.AppendLine("   DROP TABLE #RESULT");
                    ScriptQuery.AppendLine("   DROP TABLE #DOCDI");
                    ScriptQuery.AppendLine("");

                    ScriptQuery.AppendLine("	COMMIT TRANSACTION;");
                    ScriptQuery.AppendLine("END TRY");
                    ScriptQuery.AppendLine("BEGIN CATCH");
                    ScriptQuery.AppendLine("	ROLLBACK TRANSACTION;");
                    ScriptQuery.AppendLine("END CATCH");
                    ScriptQuery.AppendLine("");
                }

                return ScriptQuery.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region METODOS GENERALES

        public string GetListaRFCGeneral69()
        {
            DataTable Dt_Result = new DataTable();
            StringBuilder ScriptQuery = new StringBuilder();

            try
            {
                CLS_MAESTRA Cls = new CLS_MAESTRA();
                Cls.ConnectionString = ConnectionString;

                HeaderTableName = Cls.GetHeaderTableName(BookName);

                string NameGmaestraClients = Cls.GetHeaderTableName("eClient");

                string NameGmaestraProveedores = Cls.GetHeaderTableName("eSupplier");

                string TMPTable_LNA = Cls.GetHeaderTableName("LN69");

                string TMPTable_WSA = "#LN69_TMP";

                string NameGmaestraDigitalizacion = Cls.GetHeaderTableName("Digitalizador_Articulo69");


                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    ScriptQuery.AppendLine("/*");
                    ScriptQuery.AppendLine("@VERIFICAR");
                    ScriptQuery.AppendLine("0= VERIFICACION");
                    ScriptQuery.AppendLine("1= CARGAR GRID INICIO");
                    ScriptQuery.AppendLine("*/");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine("BEGIN TRY");
                    ScriptQuery.AppendLine("	BEGIN TRANSACTION;");
                    ScriptQuery.AppendLine(@" DECLARE @FILTROORIGEN NVARCHAR(100)");
                    ScriptQuery.AppendLine(@" DECLARE @SQL NVARCHAR(MAX)");
                    ScriptQuery.AppendLine(@" SET @FILTROORIGEN=''");
                    ScriptQuery.AppendLine(@" SET @SQL =''");

                    // #RESULT and #ARTICULO69 share column order because of the SELECT * copy
                    // below; the status-user column is named USUARIOCAMBIODEESTATUS here, which
                    // does not matter because every insert that fills it is positional.
                    ScriptQuery.AppendLine(@" CREATE TABLE #RESULT (ID INT,RFC NVARCHAR(30),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),ESTATUSINVESTIGACION NVARCHAR(150),USUARIOCAMBIODEESTATUS NVARCHAR (50),PERSONA NVARCHAR(1000),FECHAINICIAL NVARCHAR(100),FECHAPUBLICACION NVARCHAR(100),ORIGEN NVARCHAR(50), FECHAINICIALCORREGIDA DATETIME,ADJUNTOS BIT)");
                    ScriptQuery.AppendLine(@" CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                    ScriptQuery.AppendLine(@" CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    ScriptQuery.AppendLine(@" CREATE TABLE #ARTICULO69 (ID INT,RFC NVARCHAR(30),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),ESTATUSINVESTIGACION NVARCHAR(150),USUARIOCAMBIODEESTATUS NVARCHAR (50),PERSONA NVARCHAR(1000),FECHAINICIAL NVARCHAR(100),FECHAPUBLICACION NVARCHAR(100),ORIGEN NVARCHAR(50), FECHAINICIALCORREGIDA DATETIME,ADJUNTOS BIT)");
                    ScriptQuery.AppendLine(@" CREATE TABLE #RFCLN (RFC NVARCHAR(30))");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine(@" IF (@VERIFICAR =0) BEGIN");
                    // Same @ORIGEN meaning as the individual script (0 both, 1 suppliers,
                    // otherwise clients), but the fixed RFCs are excluded inside each join and
                    // unmatched #RFCS values get no blank-origin row.
                    ScriptQuery.AppendLine(@"	 IF (@ORIGEN=0) BEGIN");
                    ScriptQuery.AppendLine(@"		 INSERT INTO #RFCTMP");
                    ScriptQuery.AppendLine(@"		 SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    ScriptQuery.AppendLine(@"		 INNER JOIN " + NameGmaestraClients + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine(@"		 INSERT INTO #RFCTMP");
                    ScriptQuery.AppendLine(@"		 SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    ScriptQuery.AppendLine(@"		 INNER JOIN " + NameGmaestraProveedores + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    ScriptQuery.AppendLine("");
                    // @FILTROORIGEN is text appended to the dynamic SQL below, so its quotes are
                    // doubled. For @ORIGEN = 0 the appended text reads AND A69.ORIGEN ... IN
                    // ('CLIENTES','PROVEEDORES'), which leaves out book rows with a blank origin.
                    ScriptQuery.AppendLine("       SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'')'");
                    ScriptQuery.AppendLine(@"	 END");
                    ScriptQuery.AppendLine(@"	 ELSE BEGIN");
                    ScriptQuery.AppendLine(@"		 IF(@ORIGEN =1) BEGIN");
                    ScriptQuery.AppendLine(@"		   INSERT INTO #RFCTMP");
                    ScriptQuery.AppendLine(@"		   SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    ScriptQuery.AppendLine(@"		   INNER JOIN " + NameGmaestraProveedores + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine(@"         SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT =''PROVEEDORES'''");
                    ScriptQuery.AppendLine(@"		 END");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine(@"		 ELSE BEGIN");
                    ScriptQuery.AppendLine(@"		   INSERT INTO #RFCTMP");
                    ScriptQuery.AppendLine(@"		   SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    ScriptQuery.AppendLine(@"		   INNER JOIN " + NameGmaestraClients + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine(@"         SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT = ''CLIENTES'''");
                    ScriptQuery.AppendLine(@"		 END");
                    ScriptQuery.AppendLine(@"	 END");
                    ScriptQuery.AppendLine("");
                    // #RFCLN holds each RFC with at least one downloaded and kept row in
                    // #LN69_TMP, NULL flags counting as 0.
                    ScriptQuery.AppendLine(@"  INSERT INTO #RFCLN");
                    ScriptQuery.AppendLine("  SELECT DISTINCT(RFC) FROM " + TMPTable_WSA + " WHERE  ISNULL(DESCARGADO,0) =1 AND ISNULL(ELIMINADO,0) =0");
                    ScriptQuery.AppendLine("");

                    // The insert is built as a string so @FILTROORIGEN can be appended, then run
                    // by SP_EXECUTESQL; the temp tables stay visible because dynamic SQL runs in
                    // the same session. The WHERE equality turns the LEFT JOIN into an inner
                    // match, so only live book rows whose RFC is in #RFCLN are copied, and #RFCS
                    // does not limit this set. The --- inside the literal comments out only the
                    // rest of its line, because AppendLine puts a line break into the string.
                    ScriptQuery.AppendLine("    SET @SQL='INSERT INTO #ARTICULO69");
                    ScriptQuery.AppendLine("    SELECT A69.NUM_DOC,A69.RFC,A69.RAZONSOCIAL,A69.TIPO,A69.ESTATUSINVESTIGACION,A69.USUARIOCAMBIOESTATUS,A69.PERSONA,A69.FECHAINICIAL,A69.FECHAPUBLICACION,A69.ORIGEN, A69.FECHAINICIALCORREGIDA,0");
                    ScriptQuery.AppendLine("    FROM " + HeaderTableName + " A69");
                    ScriptQuery.AppendLine("    LEFT JOIN #RFCLN T1 ON A69.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT--- AND ISNULL(T1.DESCARGADO,0) =1 AND ISNULL(T1.ELIMINADO,0) =0");
                    ScriptQuery.AppendLine("    WHERE A69.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT AND A69.NUM_DOC > 0 '+@FILTROORIGEN");
                    ScriptQuery.AppendLine("    EXECUTE SP_EXECUTESQL @SQL");
                    ScriptQuery.AppendLine(@" END");
                    // Outside verification mode every live book row of the chosen origin is copied
                    // with its origin upper-cased; the ORDER BY inside the insert does not order
                    // the output, which is sorted by ID at the end.
                    ScriptQuery.AppendLine(@" ELSE BEGIN");
                    ScriptQuery.AppendLine(@"   IF (@ORIGEN=0) SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'')'");
                    ScriptQuery.AppendLine(@"   ELSE IF (@ORIGEN=1) SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT =''PROVEEDORES'''");
                    ScriptQuery.AppendLine(@"   ELSE SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT = ''CLIENTES'''");
                    ScriptQuery.AppendLine(@"   SET @SQL='INSERT INTO #ARTICULO69");
                    ScriptQuery.AppendLine(@"   SELECT A69.NUM_DOC,A69.RFC,A69.RAZONSOCIAL,A69.TIPO,A69.ESTATUSINVESTIGACION,A69.USUARIOCAMBIOESTATUS,A69.PERSONA,A69.FECHAINICIAL,A69.FECHAPUBLICACION,UPPER(A69.ORIGEN), A69.FECHAINICIALCORREGIDA,0");
                    ScriptQuery.AppendLine(@"   FROM " + HeaderTableName + " A69");
                    ScriptQuery.AppendLine(@"   WHERE NUM_DOC > 0 '+@FILTROORIGEN+'");
                    ScriptQuery.AppendLine(@"   ORDER BY A69.FHA_ALTA DESC'");
                    ScriptQuery.AppendLine("");

                    ScriptQuery.AppendLine(@"   EXECUTE SP_EXECUTESQL @SQL");
                    ScriptQuery.AppendLine(@" END");
                    ScriptQuery.AppendLine("");

                    ScriptQuery.AppendLine("DELETE FROM #RFCTMP where RFC in('XAXX010101000', 'XEXX010101000')");
                    ScriptQuery.AppendLine("");

                    // #DOCDI is filled in both modes here, so ADJUNTOS is set for the
                    // non-verification rows as well.
                    ScriptQuery.AppendLine(@" INSERT INTO #DOCDI");
                    ScriptQuery.AppendLine(@" SELECT DISTINCT (RFC), (1)AS BIT FROM " + NameGmaestraDigitalizacion + " WHERE NUM_DOC >0 AND TIPOARTICULO =0");
                    ScriptQuery.AppendLine("");

                    ScriptQuery.AppendLine(@" INSERT INTO #RESULT SELECT * from #ARTICULO69");
                    ScriptQuery.AppendLine("");

                    // In verification mode each #RFCTMP row whose RFC has no row in #ARTICULO69 is
                    // added as 'RFC SIN INCIDENCIAS' with ID 0. That covers RFCs missing from the
                    // downloaded list and also RFCs on the list without a live book row of the
                    // chosen origin. Example: #RFCS holds A and B as suppliers and only A is in
                    // #ARTICULO69; B is added. An RFC that is both client and supplier appears
                    // twice.
                    ScriptQuery.AppendLine(@" IF (@VERIFICAR =0) BEGIN");
                    ScriptQuery.AppendLine(@"	   INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    ScriptQuery.AppendLine(@"	   SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS'");
                    ScriptQuery.AppendLine(@"	   FROM #RFCTMP T1 ");
                    ScriptQuery.AppendLine(@"	   LEFT JOIN #ARTICULO69 T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT --AND ISNULL(T2.DESCARGADO,0) =1 AND ISNULL(T2.ELIMINADO,0) =0");
                    ScriptQuery.AppendLine(@"	   WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    ScriptQuery.AppendLine("");
                    ScriptQuery.AppendLine(@"	 END");
                    ScriptQuery.AppendLine("");



                    // Sets ADJUNTOS to 1 for result rows whose RFC has digitalizer documents; book
                    // rows otherwise keep 0 and no-incidence rows keep NULL.
                    ScriptQuery.AppendLine("UPDATE A69 SET A69.ADJUNTOS= R.ADJUNTOS");
                    ScriptQuery.AppendLine("FROM #RESULT A69");
                    ScriptQuery.AppendLine("INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                    ScriptQuery.AppendLine("");

                    // ID here is the book NUM_DOC, so the highest-numbered book rows come first
                    // and no-incidence rows, with ID 0, last.
                    ScriptQuery.AppendLine(@" SELECT * FROM #RESULT ORDER BY ID DESC");
                    ScriptQuery.AppendLine("");

                    ScriptQuery.AppendLine(@" DROP TABLE #ARTICULO69");
                    ScriptQuery.AppendLine(@" DROP TABLE #RFCDUP");
                    ScriptQuery.AppendLine(@" DROP TABLE #RFCUNIQ");
                    ScriptQuery.AppendLine(@" DROP TABLE #RFCTMP");
                    ScriptQuery.AppendLine(@" DROP TABLE #RESULT");
                    ScriptQuery.AppendLine(@" DROP TABLE #DOCDI");
                    ScriptQuery.AppendLine(@" DROP TABLE #RFCLN");


                    ScriptQuery.AppendLine("	COMMIT TRANSACTION;");
                    ScriptQuery.AppendLine("END TRY");
                    ScriptQuery.AppendLine("BEGIN CATCH");
                    ScriptQuery.AppendLine("	ROLLBACK TRANSACTION;");
                    ScriptQuery.AppendLine("END CATCH");
                }

                return ScriptQuery.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Makes sure the scalar function getFormattedDateA69 exists. When
        /// SqlHelper.StoreProcedureExists reports it missing, the method writes a CREATE FUNCTION
        /// header taking an NVARCHAR(100) and returning VARCHAR(50), appends the text of
        /// Resources.getFormattedDateA69 right after BEGIN, and runs the whole on ConnectionString.
        /// The resource therefore has to carry the function body and its closing END.
        /// </summary>
        public void CreateDefaultFuctionFormatDate()
        {
            var SpName = "getFormattedDateA69";

            try
            {
                StringBuilder Query = new StringBuilder();

                if (SqlHelper.StoreProcedureExists(SpName))
                {
                    Query.AppendLine("ALTER FUNCTION [dbo].[" + SpName + "] (@DateValue AS NVARCHAR(100))");
                }
                else
                {
                    Query.AppendLine("CREATE FUNCTION [dbo].[" + SpName + "] (@DateValue AS NVARCHAR(100))");
                    Query.AppendLine("RETURNS VARCHAR(50)");
                    Query.AppendLine("AS");
                    Query.AppendLine("BEGIN");

                    Query.AppendLine(Resources.getFormattedDateA69.ToString());

                    SqlHelper.ExecuteNonQuery(Query.ToString(), ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CreateDefaultFuctionImpuestoPorcentajeTrasladoDIOT: {0}", ex.Message));
            }
        }

        public DataTable LoadGridIndidualA69(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                Hashtable Parameters = new Hashtable();

                Parameters.Add("@VERIFICAR", Verificar);
                Parameters.Add("@ORIGEN", Convert.ToInt32(Origen));

                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetLoadIndividualA69", Parameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("LoadGridIndidualA69: {0}", ex.Message));
            }
        }
        public DataTable LoadGridGeneralA69(CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.OriginType Origen, SqlConnection Connection)
        {
            try
            {
                Hashtable Parameters = new Hashtable();

                Parameters.Add("@VERIFICAR", Convert.ToInt32(Verificar));
                Parameters.Add("@ORIGEN", Convert.ToInt32(Origen));

                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetLoadGeneralA69", Parameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("LoadGridGeneralA69: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Widens FechaInicial, FechaPublicacion, FechaListaSAT, FechaActualizacionLista and
        /// Persona in the book table to nvarchar(500). The OBJECT_ID guard skips the ALTERs when
        /// the table does not exist; the method returns 0 without any query when the name is empty
        /// and otherwise returns SqlHelper.ExecuteNonQuery's result.
        /// </summary>
        public int AlaterBook69()
        {
            DataTable Dt_Result = new DataTable();

            try
            {

                CLS_MAESTRA Cls = new CLS_MAESTRA();
                Cls.ConnectionString = ConnectionString;

                StringBuilder Query = new StringBuilder();

                HeaderTableName = Cls.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    Query.AppendLine("IF OBJECT_ID('" + HeaderTableName + "') IS NOT NULL");
                    Query.AppendLine("BEGIN");
                    Query.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaInicial nvarchar(500)");
                    Query.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaPublicacion nvarchar(500)");
                    Query.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaListaSAT nvarchar(500)");
                    Query.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaActualizacionLista nvarchar(500)");
                    Query.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN Persona nvarchar(500)");
                    Query.AppendLine("END");

                    return SqlHelper.ExecuteNonQuery(Query.ToString(), ConnectionString);
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Installs or replaces SP_BL_InsertBookA69. The template comes from the packaged resource
        /// when FromCHK is true, or from ProcedureInsertBookA69 otherwise; either way its
        /// placeholder tokens are replaced by table names resolved now, so the installed procedure
        /// has those names fixed into it. There is no catch here, so failures reach the caller with
        /// their original exception type.
        /// </summary>
        public void VerifyDefaultProceduresA69(bool FromCHK)
        {
            BusinessLayer.Funciones.Funciones Funciones = new BusinessLayer.Funciones.Funciones();

            CLS_MAESTRA Cls = new CLS_MAESTRA();
            Cls.ConnectionString = ConnectionString;


            HeaderTableName = Cls.GetHeaderTableName(BookName);

            string NameGmaestraClients = Cls.GetHeaderTableName("eClient");

            string NameGmaestraProveedores = Cls.GetHeaderTableName("eSupplier");

            string TMPTable_LNA = Cls.GetHeaderTableName("LN69");

            string QueryAInsert = string.Empty;

            if (FromCHK)
                QueryAInsert = Resources.SP_BL_InsertBookA69;
            else
                QueryAInsert = ProcedureInsertBookA69();

            // Tokens are swapped by ordinal, case-sensitive Replace: @RFCARTICULO69 becomes the
            // book table, @CLIENT and @PROVEEDOR the client and supplier tables, @Local_A the LN69
            // table and @WS_A the fixed #LN69_TMP. A null or empty lookup removes its token
            // outright, leaving that table name missing from the procedure text.
            QueryAInsert = QueryAInsert.Replace("@RFCARTICULO69", HeaderTableName);
            QueryAInsert = QueryAInsert.Replace("@CLIENT", NameGmaestraClients);
            QueryAInsert = QueryAInsert.Replace("@PROVEEDOR", NameGmaestraProveedores);
            QueryAInsert = QueryAInsert.Replace("@Local_A", TMPTable_LNA);
            QueryAInsert = QueryAInsert.Replace("@WS_A", "#LN69_TMP");

            // For an existing procedure the CREATE PROCEDURE header is switched to ALTER PROCEDURE
            // so the same text can run again; the match is case-sensitive, so a template must
            // spell the header exactly this way.
            if (Funciones.VerifyIfStoredExists("SP_BL_InsertBookA69", ConnectionString))
                QueryAInsert = QueryAInsert.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

            SqlHelper.ExecuteNonQuery(QueryAInsert, ConnectionString);
        }
        public string ProcedureInsertBookA69()
        {
            try
            {
                CLS_ConfiguracionLNBAL ClsB = new CLS_ConfiguracionLNBAL();
                CLS_ConfiguracionLNInfo ClsI = new CLS_ConfiguracionLNInfo();

                ClsI = ClsB.GetGeneralConfigInfo();

                DataSet ds_LN = new DataSet();

                // The configured DirDescargaXML folder locates the field-definition file; a
                // missing file, or a file without a Field table, ends in an exception that is
                // rethrown with its message.
                ds_LN.ReadXml(ClsI.DirDescargaXML + "\\" + CLS_Articulo69DAL.XMLName);

                string Tipo = string.Empty;

                string Tabla167Campos = string.Empty;
                string Tabla71Campos = string.Empty;


                string Tabla167TmpCampos = string.Empty;
                string Tabla167CamposTmp = string.Empty;

                string CamposReal = string.Empty;

                string UpdateCamposReal = string.Empty;

                // Each Field row must carry FieldName, FieldType, FieldSize, FieldWS and Exclude,
                // since the loop reads all five by name.
                foreach (DataRow Fila in ds_LN.Tables["Field"].Rows)
                {
                    string Sze = string.Empty;
                    // Sze is the NVARCHAR length for TEXTO fields: MAX when FieldSize says MAX or
                    // exceeds 4000, else FieldSize as written. Example: 250 gives NVARCHAR(250)
                    // and 5000 gives NVARCHAR(MAX). A FieldSize that is neither MAX nor a number
                    // makes Convert.ToInt32 throw.
                    if (!string.IsNullOrEmpty(Fila["FieldSize"].ToString()))
                    {
                        if (Fila["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            if (Fila["FieldSize"].ToString().ToUpper() == "MAX")
                            {
                                Sze = "MAX";
                            }
                            else
                            {
                                if (Convert.ToInt32(Fila["FieldSize"].ToString()) > 4000)
                                {
                                    Sze = "MAX";
                                }
                                else
                                {
                                    Sze = Fila["FieldSize"].ToString();
                                }
                            }
                        }
                    }

                    // Maps FieldType to a SQL type, ignoring case through ToUpper: TEXTO to
                    // NVARCHAR(Sze), FECHA to DATETIME, BIT to BIT and NUMERO to INT.
                    if (Fila["FieldType"].ToString().ToUpper() == "TEXTO")
                        Tipo = "NVARCHAR(" + Sze + ")";
                    if (Fila["FieldType"].ToString().ToUpper() == "FECHA")
                        Tipo = "DATETIME";
                    if (Fila["FieldType"].ToString().ToUpper() == "BIT")
                        Tipo = "BIT";
                    if (Fila["FieldType"].ToString().ToUpper() == "NUMERO")
                        Tipo = "INT";

                    // Every field, excluded or not, becomes a bracketed, typed column of #RESULT
                    // and #RESULT2, for example [RFC] NVARCHAR(30),.
                    Tabla167Campos = Tabla167Campos + "[" + Fila["FieldName"].ToString() + "] " + Tipo + ",";

                    // UpdateCamposReal lists A69.X = A.X for every field except RFC, RAZONSOCIAL,
                    // TIPO, ESTATUSINVESTIGACION, FECHAVALIDACIONRFC and USUARIOCAMBIOESTATUS, so
                    // refreshing existing book rows never rewrites those six columns; RFC and TIPO
                    // are also that refresh's join keys. The first item has no leading comma.
                    // Example: fields PERSONA and FECHAPUBLICACION give A69.PERSONA =
                    // A.PERSONA,A69.FECHAPUBLICACION = A.FECHAPUBLICACION.
                    if (Fila["FieldName"].ToString().ToUpper() != "RFC" && Fila["FieldName"].ToString().ToUpper() != "RAZONSOCIAL" &&
                        Fila["FieldName"].ToString().ToUpper() != "TIPO" && Fila["FieldName"].ToString().ToUpper() != "ESTATUSINVESTIGACION" &&
                        Fila["FieldName"].ToString().ToUpper() != "FECHAVALIDACIONRFC" && Fila["FieldName"].ToString().ToUpper() != "USUARIOCAMBIOESTATUS")
                    {
                        if (string.IsNullOrEmpty(UpdateCamposReal))
                        {
                            UpdateCamposReal = "A69." + Fila["FieldName"].ToString() + " = A." + Fila["FieldName"].ToString();
                        }
                        else
                        {
                            UpdateCamposReal = UpdateCamposReal + ",A69." + Fila["FieldName"].ToString() + " = A." + Fila["FieldName"].ToString();
                        }
                    }

                    // Only fields whose Exclude value is exactly "0" get a #TMP69 column, named by
                    // FieldWS rather than FieldName.
                    if (Fila["Exclude"].ToString() == "0")
                    {
                        if (Fila["FieldType"].ToString().ToUpper() == "TEXTO")
                            Tipo = "NVARCHAR(" + Sze + ")";
                        if (Fila["FieldType"].ToString().ToUpper() == "FECHA")
                            Tipo = "DATETIME";
                        if (Fila["FieldType"].ToString().ToUpper() == "BIT")
                            Tipo = "BIT";
                        if (Fila["FieldType"].ToString().ToUpper() == "NUMERO")
                            Tipo = "INT";

                        Tabla167TmpCampos = Tabla167TmpCampos + "[" + Fila["FieldWS"].ToString() + "] " + Tipo + ",";

                        Tabla167CamposTmp = Tabla167CamposTmp + "LN." + Fila["FieldWS"].ToString() + ",";
                    }

                    // Tabla71Campos is the SELECT list that fills #RESULT from #RFCTMP (R) and
                    // #LN69_TMP (LN). A field with no FieldWS or with Exclude "1" gets a constant:
                    // '' for TEXTO, null for FECHA, 0 for NUMERO, and 0 for BIT except
                    // ISARTICULO69, which gets 1. ORIGEN always reads R.ORIGEN; any other field
                    // reads LN.<FieldWS>. Example: RFC with FieldWS RFC gives LN.RFC, while an
                    // excluded FECHA field gives null.
                    if ((string.IsNullOrEmpty(Fila["FieldWS"].ToString()) || Fila["Exclude"].ToString() == "1") && Fila["FieldName"].ToString().ToUpper() != "ORIGEN")
                    {
                        if (Fila["FieldType"].ToString().ToUpper() == "TEXTO")
                            Tabla71Campos = Tabla71Campos + "'',";

                        if (Fila["FieldType"].ToString().ToUpper() == "FECHA")
                            Tabla71Campos = Tabla71Campos + "null,";

                        if (Fila["FieldType"].ToString().ToUpper() == "BIT")
                        {
                            if (Fila["FieldName"].ToString().ToUpper() == "ISARTICULO69")
                                Tabla71Campos = Tabla71Campos + "1,";
                            else
                                Tabla71Campos = Tabla71Campos + "0,";
                        }
                        if (Fila["FieldType"].ToString().ToUpper() == "NUMERO")
                            Tabla71Campos = Tabla71Campos + "0,";
                    }
                    else
                    {                       
                        if (Fila["FieldName"].ToString().ToUpper() == "ORIGEN")
                        {
                            Tabla71Campos = Tabla71Campos + "R." + Fila["FieldName"].ToString() + ",";
                        }
                        else
                        {
                            Tabla71Campos = Tabla71Campos + "LN." + Fila["FieldWS"].ToString() + ",";
                        }                        
                    }

                    // CamposReal names every named field as LN.<FieldName>; it later becomes the
                    // column list and, after prefix swaps, the value list for #RESULT2 and for the
                    // book-table insert.
                    if (!string.IsNullOrEmpty(Fila["FieldName"].ToString()))
                    {
                        CamposReal = CamposReal + "LN." + Fila["FieldName"].ToString() + ",";
                    }
                    // Tipo is cleared per row so a FieldType outside the four known values does
                    // not reuse the previous field's type.
                    Tipo = string.Empty;
                }

                // Drops each list's trailing comma and upper-cases it. Substring(0, Length - 1)
                // throws on an empty list, so the XML must give at least one field, one Exclude
                // "0" field and one named field. Upper-casing CamposReal is what lets the
                // FECHAVALIDACIONRFC replacement in the insert statement match.
                Tabla167Campos = Tabla167Campos.Substring(0, Tabla167Campos.Length - 1).ToUpper();
                Tabla167CamposTmp = Tabla167CamposTmp.Substring(0, Tabla167CamposTmp.Length - 1).ToUpper();
                Tabla71Campos = Tabla71Campos.Substring(0, Tabla71Campos.Length - 1).ToUpper();
                CamposReal = CamposReal.Substring(0, CamposReal.Length - 1).ToUpper();


                string tab = string.Empty;

                StringBuilder sb = new StringBuilder();

                // The generated procedure takes @USUARIO, stamped on new rows, and @ORIGEN, which
                // picks the sides as listed in the comment it carries; @CLIENT, @PROVEEDOR, @WS_A
                // and @RFCARTICULO69 in its body are table placeholders, not parameters.
                sb.AppendLine("CREATE PROCEDURE [dbo].[SP_BL_InsertBookA69]");
                sb.AppendLine(@"@USUARIO NVARCHAR(50),");
                sb.AppendLine(@"@ORIGEN NVARCHAR(50)");
                sb.AppendLine(@"");
                sb.AppendLine("AS");
                sb.AppendLine("BEGIN");
                sb.AppendLine("/* @ORIGEN");
                sb.AppendLine("ALL = 0");
                sb.AppendLine("SUPPLIERS = 1 ");
                sb.AppendLine("CLIENTS = 2*/");
                sb.AppendLine("/*");
                sb.AppendLine("@VERIFICAR");
                sb.AppendLine("0= VERIFICACION");
                sb.AppendLine("1= CARGAR GRID INICIO");
                sb.AppendLine("*/");
                sb.AppendLine("");

                // Every book change of one run, including the folio counter in DBCONF_BLOQ,
                // happens in one transaction; the CATCH only rolls back, so a failed run leaves no
                // changes and returns no summary rows.
                sb.AppendLine("BEGIN TRY");
                sb.AppendLine("	  BEGIN TRANSACTION;");

                tab = "   ";

                sb.AppendLine(tab + "DECLARE @CONT INT ");
                // @FECHAVERIFICACION is read once, so every row inserted in a run shares one
                // FHA_ALTA; the folio step uses that value to find this run's rows.
                sb.AppendLine(tab + "DECLARE @FECHAVERIFICACION DATETIME");
                sb.AppendLine(tab + "SET @FECHAVERIFICACION = GETDATE()");
                // @CVE_BLOQ is the active DBCONF_BLOQ entry for the book; it is stamped on new
                // rows and selects the folio counter.
                sb.AppendLine(tab + "DECLARE @CVE_BLOQ INTEGER = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCARTICULO69' AND ESTATUS='A' )");
                sb.AppendLine("");

                // #RFCTMP is built as in the individual grid script, matching clients and
                // suppliers by @ORIGEN and adding blank-origin rows for unmatched #RFCS values,
                // with the fixed RFCs also excluded inside each join.
                sb.AppendLine(tab + "CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                sb.AppendLine(@"");
                sb.AppendLine(tab + "IF (@ORIGEN=0) BEGIN");
                sb.AppendLine(tab + "	     INSERT INTO #RFCTMP");
                sb.AppendLine(tab + "	     SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                sb.AppendLine(tab + "	     INNER JOIN @CLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                sb.AppendLine("");
                sb.AppendLine(tab + "	     INSERT INTO #RFCTMP");
                sb.AppendLine(tab + "	     SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                sb.AppendLine(tab + "	     INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                sb.AppendLine("");
                sb.AppendLine(tab + "	     INSERT INTO #RFCTMP");
                sb.AppendLine(tab + "	     SELECT R1.RFC,'',''	FROM #RFCS R1");
                sb.AppendLine(tab + "	     LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                sb.AppendLine(tab + "	     WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                sb.AppendLine(tab + "   END");
                sb.AppendLine(tab + "   ELSE BEGIN");
                sb.AppendLine(tab + "	     IF (@ORIGEN=1) BEGIN");
                sb.AppendLine(tab + "		    INSERT INTO #RFCTMP");
                sb.AppendLine(tab + "		    SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                sb.AppendLine(tab + "		    INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                sb.AppendLine("");

                sb.AppendLine(tab + "		    INSERT INTO #RFCTMP");
                sb.AppendLine(tab + "		    SELECT R1.RFC,'',''	FROM #RFCS R1");
                sb.AppendLine(tab + "		    LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                sb.AppendLine(tab + "		    WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                sb.AppendLine(tab + "	     END");
                sb.AppendLine(tab + "	     ELSE BEGIN");
                sb.AppendLine(tab + "		     INSERT INTO #RFCTMP");
                sb.AppendLine(tab + "		     SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                sb.AppendLine(tab + "		     INNER JOIN @CLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                sb.AppendLine("");
                sb.AppendLine(tab + "		     INSERT INTO #RFCTMP");
                sb.AppendLine(tab + "		     SELECT R1.RFC,'',''	FROM #RFCS R1");
                sb.AppendLine(tab + "		     LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                sb.AppendLine(tab + "	   	     WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                sb.AppendLine(tab + "	     END");
                sb.AppendLine(tab + "   END");
                sb.AppendLine("");

                sb.AppendLine(tab + "   DELETE FROM #RFCTMP where RFC in('XAXX010101000', 'XEXX010101000')");
                sb.AppendLine("");

                // @CONT counts #RFCTMP rows, not distinct RFCs: an RFC that is both client and
                // supplier counts twice, and unmatched #RFCS values count too. It is returned as
                // TOTAL.
                sb.AppendLine(tab + "   SET @CONT = (SELECT COUNT(*) FROM #RFCTMP)");
                // #RESULT holds this run's matches and #RESULT2 a copy of live book rows, both
                // shaped by Tabla167Campos after a leading NUM_DOC.
                sb.AppendLine(tab + "   CREATE TABLE #RESULT (NUM_DOC [NUMERIC](9, 0), " + Tabla167Campos + ")");
                sb.AppendLine(tab + "   CREATE TABLE #RESULT2 (NUM_DOC [NUMERIC](9, 0), " + Tabla167Campos + ")");
                sb.AppendLine(tab + "   CREATE TABLE #TMP69 (NUM_DOC [NUMERIC](9, 0), " + Tabla167TmpCampos + ")");

                sb.AppendLine(tab + "   CREATE TABLE #RFCDUPLICADOS([RFC] NVARCHAR(50),[TIPO] NVARCHAR(50),[FECHAINICIAL] NVARCHAR(100),[FECHAPUBLICACION] NVARCHAR(100), TOTAL INT)");
                sb.AppendLine("");
                //Verifica contra LN
                sb.AppendLine(tab + "   INSERT INTO #RESULT");
                // Each downloaded, kept list row whose RFC is in #RFCTMP becomes one #RESULT row
                // with NUM_DOC 0. The WHERE on LN columns drops RFCs without a list match, since
                // ISNULL turns their NULL DESCARGADO into 0, so the LEFT JOIN acts as an inner
                // join. An RFC with several list rows, or listed as both client and supplier,
                // gives several rows.
                sb.AppendLine(tab + "   SELECT 0, " + Tabla71Campos);
                sb.AppendLine(tab + "   FROM #RFCTMP R LEFT OUTER JOIN @WS_A LN ON R.RFC COLLATE DATABASE_DEFAULT = LN.RFC COLLATE DATABASE_DEFAULT");
                sb.AppendLine(tab + "   WHERE ISNULL(LN.DESCARGADO,0) =1 AND ISNULL(LN.ELIMINADO,0) =0");
                sb.AppendLine("");

                sb.AppendLine(tab + "   /*ELIMINAR RFC QUE SE CAMBIO EL TIPO*/");
                // Retires book rows by negating NUM_DOC, 15 becoming -15, when their RFC has no
                // #RESULT row in this run. The test looks only at RFC, not at origin or at #RFCS,
                // so any live row whose RFC was not matched this time is retired; retired rows
                // keep their data and later steps skip them through NUM_DOC > 0.
                sb.AppendLine(tab + "   UPDATE A69 SET A69.NUM_DOC= A69.NUM_DOC *-1 FROM @RFCARTICULO69 A69");
                sb.AppendLine(tab + "   LEFT OUTER JOIN #RESULT A ON A.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                sb.AppendLine(tab + "   WHERE A.RFC IS NULL AND A69.NUM_DOC >0");
                sb.AppendLine("");

                // Refreshes the non-key columns of live book rows from #RESULT where both RFC and
                // TIPO match; the WHERE repeats the join so unmatched rows are untouched. If one
                // RFC and TIPO pair has several #RESULT rows, the statement does not define which
                // supplies the values.
                sb.AppendLine("	UPDATE A69 SET " + UpdateCamposReal);
                sb.AppendLine("	FROM @RFCARTICULO69 A69");
                sb.AppendLine("	LEFT OUTER JOIN #RESULT A ON A.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT AND A.TIPO COLLATE DATABASE_DEFAULT = A69.TIPO COLLATE DATABASE_DEFAULT ");
                sb.AppendLine("	WHERE A.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT AND A.TIPO COLLATE DATABASE_DEFAULT = A69.TIPO COLLATE DATABASE_DEFAULT AND A69.NUM_DOC >0");
                sb.AppendLine("");

                sb.AppendLine(tab + "   IF ((SELECT COUNT(*) @RFCARTICULO69)>0) BEGIN");
                sb.AppendLine(tab + "      /*OBTENER UN UNICO REGISTRO DE CADA RFC*/");
                // #RESULT2 snapshots the live book rows after the refresh, using the same
                // XML-defined columns.
                sb.AppendLine(tab + "      INSERT INTO #RESULT2 ");
                sb.AppendLine(tab + "      SELECT LN.NUM_DOC," + CamposReal);
                sb.AppendLine("	     FROM @RFCARTICULO69 LN WHERE ln.NUM_DOC >0 ");
                sb.AppendLine(tab + "      /*ACTUALIZAR ESTATUS DE INVESTIGACION*/");
                // Carries investigation status and status user from existing book rows onto this
                // run's #RESULT rows by RFC, so a new row inserted for a known RFC keeps the
                // status already recorded for it.
                sb.AppendLine("	     UPDATE  R1");
                sb.AppendLine("	     SET R1.ESTATUSINVESTIGACION = R2.ESTATUSINVESTIGACION, R1.USUARIOCAMBIOESTATUS = R2.USUARIOCAMBIOESTATUS");
                sb.AppendLine("			FROM #RESULT R1");
                sb.AppendLine("			INNER JOIN #RESULT2 R2");
                sb.AppendLine("			ON R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                sb.AppendLine("			WHERE R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                sb.AppendLine(tab + "   END");
                sb.AppendLine("");

                sb.AppendLine(tab + "   /*INSERTAR NUEVOS REGISTROS*/");
                // Inserts the #RESULT rows that have no live book row with the same RFC, TIPO and
                // FECHAINICIAL, stamping CVE_BLOQ, FHA_ALTA and USUARIO. NUM_DOC is not in the
                // column list, so new rows start with NULL there, which is how the folio step
                // finds them.
                sb.AppendLine(tab + "   INSERT INTO @RFCARTICULO69(CVE_BLOQ,FHA_ALTA,USUARIO," + CamposReal.Replace("LN.", "") + ")");
                // The value list is CamposReal with LN. turned into R1. and R1.FECHAVALIDACIONRFC
                // turned into @FECHAVERIFICACION, while the column list just drops LN.. Example:
                // LN.RFC,LN.FECHAVALIDACIONRFC gives columns RFC,FECHAVALIDACIONRFC and values
                // R1.RFC,@FECHAVERIFICACION.
                sb.AppendLine(tab + "   SELECT @CVE_BLOQ,@FECHAVERIFICACION,@USUARIO," + CamposReal.Replace("LN.", "R1.").Replace("R1.FECHAVALIDACIONRFC", "@FECHAVERIFICACION").Replace("LN.FECHAVALIDACIONRFC", "@FECHAVERIFICACION"));
                sb.AppendLine(tab + "   FROM #RESULT R1");
                sb.AppendLine(tab + "   LEFT JOIN #RESULT2 T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC AND R1.TIPO = T2.TIPO AND R1.FECHAINICIAL = T2.FECHAINICIAL");
                sb.AppendLine(tab + "    WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL--- AND T2.NUM_DOC >0");
                sb.AppendLine("");

                sb.AppendLine(tab + "   /*ACTUALIZAR NUM_DOC*/");
                sb.AppendLine(tab + "   DECLARE @NUM_DOC NUMERIC(9,0);");
                // @NUM_DOC starts one below FOL_ACT; SET @NUM_DOC = NUM_DOC = @NUM_DOC + 1
                // increments the variable and writes it to each new row in turn, MAXDOP 1 keeping
                // that on a single thread. Example: FOL_ACT 101 and three new rows give NUM_DOC
                // 101, 102 and 103, and FOL_ACT becomes 104. With no new rows the counter is
                // written back unchanged. Which row gets which number follows the scan order.
                sb.AppendLine(tab + "   SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ AND ESTATUS='A')-1)");
                sb.AppendLine(tab + "   UPDATE @RFCARTICULO69 SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAVERIFICACION OPTION(MAXDOP 1);");
                sb.AppendLine(tab + "   UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ;");

                sb.AppendLine("");
                sb.AppendLine(tab + "   /*Eliminar registros duplicados*/");
                // Finds live RFC, TIPO, FECHAINICIAL and FECHAPUBLICACION combinations held by
                // more than one book row; for example, an RFC listed as both client and supplier
                // puts two rows with the same four values into #RESULT, and both get inserted.
                sb.AppendLine(tab + "   INSERT INTO #RFCDUPLICADOS");
                sb.AppendLine(tab + "   SELECT RFC,TIPO,FECHAINICIAL , FECHAPUBLICACION,COUNT(RFC)  FROM @RFCARTICULO69 ");
                sb.AppendLine(tab + "   WHERE NUM_DOC >0 GROUP BY RFC,TIPO,FECHAINICIAL , FECHAPUBLICACION HAVING COUNT(RFC) >1");

                sb.AppendLine("");
                sb.AppendLine(tab + "   DECLARE @RFC NVARCHAR(50)");
                sb.AppendLine(tab + "   DECLARE @TIPO NVARCHAR(50)");
                sb.AppendLine(tab + "   DECLARE @FECHAINICIAL NVARCHAR(100)");
                sb.AppendLine(tab + "   DECLARE @FECHAPUBLICACION NVARCHAR(100)");
                sb.AppendLine(tab + "   DECLARE @NUM_DOC_TOP NUMERIC(9, 0)");
                sb.AppendLine("");

                // For each duplicate group the cursor keeps the NUM_DOC picked by SELECT TOP 1,
                // which has no ORDER BY and so no fixed choice, and negates every other row of the
                // group. Example: a group 40, 41 and 57 where TOP 1 returns 40 ends with 40 live
                // and -41 and -57 retired. Groups with NULL in any of the four columns match none
                // of the equality tests and stay as they are.
                sb.AppendLine(tab + "   DECLARE DELETE_CURSOR CURSOR ");
                sb.AppendLine(tab + "   FOR");
                sb.AppendLine(tab + "   SELECT RFC,TIPO,FECHAINICIAL, FECHAPUBLICACION FROM #RFCDUPLICADOS");
                sb.AppendLine(tab + "   OPEN DELETE_CURSOR ");
                sb.AppendLine(tab + "   FETCH NEXT FROM DELETE_CURSOR INTO @RFC,@TIPO,@FECHAINICIAL, @FECHAPUBLICACION");
                sb.AppendLine(tab + "   WHILE @@FETCH_STATUS = 0 ");
                sb.AppendLine(tab + "   BEGIN");

                sb.AppendLine(tab + "       SELECT TOP 1 @NUM_DOC_TOP= NUM_DOC FROM @RFCARTICULO69  WHERE NUM_DOC >0 AND RFC = @RFC AND TIPO =@TIPO AND FECHAINICIAL = @FECHAINICIAL AND FECHAPUBLICACION = @FECHAPUBLICACION ");
                sb.AppendLine(tab + "       UPDATE @RFCARTICULO69 SET NUM_DOC = NUM_DOC *-1 WHERE NUM_DOC >0 AND RFC = @RFC AND TIPO =@TIPO AND FECHAINICIAL = @FECHAINICIAL AND FECHAPUBLICACION = @FECHAPUBLICACION AND NUM_DOC <> @NUM_DOC_TOP");

                sb.AppendLine(tab + "       FETCH NEXT FROM DELETE_CURSOR INTO @RFC,@TIPO,@FECHAINICIAL, @FECHAPUBLICACION");
                sb.AppendLine(tab + "   END");
                sb.AppendLine(tab + "   CLOSE DELETE_CURSOR");
                sb.AppendLine(tab + "   DEALLOCATE DELETE_CURSOR ");


                sb.AppendLine("");

                // Normalizes origin to upper case on live rows, the form the grid scripts compare
                // against ('CLIENTES', 'PROVEEDORES').
                sb.AppendLine(tab + "   UPDATE @RFCARTICULO69 SET ORIGEN = UPPER(ORIGEN) WHERE NUM_DOC >0");
                sb.AppendLine("");

                // Returns one summary row per origin found in #RESULT: TOTAL is @CONT repeated on
                // each row, ENCONTRADOS the distinct RFCs of that origin, and the third column has
                // no name. Example: @CONT 10 with three supplier RFCs and one client RFC matched
                // gives (10, 3, PROVEEDORES) and (10, 1, CLIENTES); no match at all gives no rows.
                sb.AppendLine(tab + "   SELECT @CONT  AS TOTAL, COUNT(DISTINCT RFC) AS ENCONTRADOS,UPPER(ORIGEN) FROM #RESULT");
                sb.AppendLine(tab + "   GROUP BY ORIGEN");
                sb.AppendLine("");

                sb.AppendLine(tab + "   DROP TABLE #TMP69");
                sb.AppendLine(tab + "   DROP TABLE #RESULT");
                sb.AppendLine(tab + "   DROP TABLE #RFCTMP");
                sb.AppendLine(tab + "   DROP TABLE #RESULT2");
                sb.AppendLine(tab + "   DROP TABLE #RFCDUPLICADOS");

                sb.AppendLine("	  COMMIT TRANSACTION;");
                sb.AppendLine("END TRY");
                sb.AppendLine("BEGIN CATCH");
                sb.AppendLine("	ROLLBACK TRANSACTION;");
                sb.AppendLine("END CATCH");
                sb.AppendLine("");
                sb.AppendLine("END");

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Runs SP_BL_InsertBookA69 with the user and the origin's integer value and returns the
        /// per-origin summary. The version generated by ProcedureInsertBookA69 reads #RFCS and
        /// #LN69_TMP without creating them, so Connection must be the open connection on which the
        /// caller created and filled both; a local temp table is visible to procedures called in
        /// the same session.
        /// </summary>
        public DataTable InsertBookA69(CLS_Enums_Info.OriginType Origen, string Usuario, SqlConnection Connection)
        {
            try
            {

                Hashtable Parameters = new Hashtable();

                Parameters.Add("@USUARIO", Usuario);
                Parameters.Add("@ORIGEN", Convert.ToInt32(Origen));

                DataTable DtResult = SqlHelper.GetTableFromStoredProcedure("SP_BL_InsertBookA69", Parameters, Connection, 999);

                return DtResult;

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("InsertBookA69: {0}", ex.Message));
            }
        }


        /// <summary>
        /// Reads the book in the database behind ConexionSucursales, both for the table lookup and
        /// for the query, and returns one row per distinct live RFC taken from its newest row.
        /// Division, DivisionOrigen and Empresa are written as constant columns on every row after
        /// SqlText escaping.
        /// </summary>
        public DataTable GetRFCSListaNegra(string ConexionSucursales, string Empresa, string Division, CLS_Enums_Info.OriginType OriginType, string DivisionOrigen)
        {
            DataTable Dt_Result = new DataTable();
            StringBuilder ScriptQuery = new StringBuilder();

            try
            {
                CLS_MAESTRA Cls = new CLS_MAESTRA();
                Cls.ConnectionString = ConexionSucursales;

                HeaderTableName = Cls.GetHeaderTableName(BookName);

                string Filtro = string.Empty;

                // OriginType filters the Origen column: Proveedores and Clientes select one side
                // and any other value both. These mixed-case literals match the upper-cased stored
                // origins only under a case-insensitive collation.
                switch (OriginType)
                {
                    case CLS_Enums_Info.OriginType.Proveedores:
                        Filtro = " and Origen = 'Proveedores'";
                        break;
                    case CLS_Enums_Info.OriginType.Clientes:
                        Filtro = " and Origen = 'Clientes'";
                        break;
                    default:
                        Filtro = " and Origen in('Proveedores','Clientes')";
                        break;
                }

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    ScriptQuery.AppendLine("create table #Articulo69" +
                        " (Division nvarchar(500),DivisionOrigen nvarchar(500),Empresa nvarchar(2000), RFC nvarchar(30), " +
                        " RazonSocial nvarchar(2000),OrigenLN nvarchar(50), EstatusInvestigacion nvarchar(150), Tipo nvarchar(50), " +
                        " Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100), " +
                        " FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100),FechaCambio datetime, Usuario nvarchar(100))");
                    ScriptQuery.AppendLine("declare @ID int");
                    ScriptQuery.AppendLine("declare @RFC nvarchar(30)");
                    ScriptQuery.AppendLine("set @ID =0");
                    ScriptQuery.AppendLine("set @RFC =''");
                    ScriptQuery.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    // The cursor visits each distinct live RFC once; the per-RFC insert repeats
                    // the origin filter so the chosen row also has a matching origin.
                    ScriptQuery.AppendLine("SELECT distinct rfc from " + HeaderTableName + " where num_doc>0 " + Filtro);
                    ScriptQuery.AppendLine("OPEN #ListaNegra  ");
                    ScriptQuery.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    ScriptQuery.AppendLine("INTO @RFC");
                    ScriptQuery.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    ScriptQuery.AppendLine("BEGIN  ");
                    ScriptQuery.AppendLine("insert into #Articulo69 ");
                    // Blank or NULL status becomes 'Sin Estatus' and blank or NULL dates 'N/A';
                    // FechaCambio falls back to FHA_ALTA when FHA_CAMBIO is empty and Usuario to
                    // USUARIO when ULTIMOUSR is empty.
                    ScriptQuery.AppendLine("select top 1 " +
                        "'" + SqlText(Division) + "','" + SqlText(DivisionOrigen) + "','" + SqlText(Empresa) + "'," +
                        @"rfc,RazonSocial,Origen,
                        CASE WHEN ISNULL(EstatusInvestigacion,'')='' THEN 'Sin Estatus' ELSE EstatusInvestigacion END,
						Tipo,Persona,
						CASE WHEN ISNULL(FechaInicial,'')='' THEN 'N/A' ELSE FechaInicial END,
						CASE WHEN ISNULL(FechaPublicacion,'')='' THEN 'N/A' ELSE FechaPublicacion END,
						CASE WHEN ISNULL(FechaListaSAT,'')='' THEN 'N/A' ELSE FechaListaSAT END,
						CASE WHEN ISNULL(FechaActualizacionLista,'')='' THEN 'N/A' ELSE FechaActualizacionLista END,
						case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end,
						case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end");
                    // TOP 1 with ORDER BY FHA_ALTA DESC takes the newest live row for the RFC, so
                    // older rows of the same RFC, for instance with another TIPO, are not
                    // returned.
                    ScriptQuery.AppendLine("from " + HeaderTableName + " where num_doc>0 and RFC=@RFC " + Filtro + " order by FHA_ALTA desc");
                    ScriptQuery.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    ScriptQuery.AppendLine("END");
                    ScriptQuery.AppendLine("CLOSE #ListaNegra");
                    ScriptQuery.AppendLine("DEALLOCATE #ListaNegra ");
                    ScriptQuery.AppendLine("select *  from #Articulo69");
                    ScriptQuery.AppendLine("drop table #Articulo69");

                    Dt_Result = SqlHelper.ExecuteDatatable(ScriptQuery.ToString(), ConexionSucursales);
                }
                else
                {
                    // When the book table cannot be resolved the same temp table is still created
                    // and selected, so the caller gets an empty table with the same columns
                    // instead of null.
                    ScriptQuery.AppendLine("create table #Articulo69" +
                        " (Division nvarchar(500),DivisionOrigen nvarchar(500),Empresa nvarchar(2000), RFC nvarchar(30), " +
                        " RazonSocial nvarchar(2000),OrigenLN nvarchar(50), EstatusInvestigacion nvarchar(150), Tipo nvarchar(50), " +
                        " Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100), " +
                        " FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100),FechaCambio datetime, Usuario nvarchar(100))");
                    ScriptQuery.AppendLine("select *  from #Articulo69");
                    ScriptQuery.AppendLine("drop table #Articulo69");

                    Dt_Result = SqlHelper.ExecuteDatatable(ScriptQuery.ToString(), ConexionSucursales);
                }

                return Dt_Result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public string GetConcentradoXDivisionA69()
        {
            try
            {
                StringBuilder Query = new StringBuilder();

                CLS_MAESTRA Cls = new CLS_MAESTRA();
                Cls.ConnectionString = ConnectionString;

                HeaderTableName = Cls.GetHeaderTableName(BookName);

                Query.AppendLine("DECLARE @gMaestra NVARCHAR(50)");
                Query.AppendLine("DECLARE @gMaestraSAT NVARCHAR(50)");
                Query.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                Query.AppendLine("DECLARE @FILTRO_ORIGEN NVARCHAR(100)");
                Query.AppendLine("");
                Query.AppendLine("/*");
                Query.AppendLine("@VerTotalFacturas: No Visualizar TotalFacturas =0 Visualizar TotalFacturas =1");
                Query.AppendLine("@Modulo: Guardata = 0, AuditaNET = 1, Ambos = 2");
                Query.AppendLine("@ORIGEN: Todos = 0, Proveedores = 1, Clientes = 2");
                Query.AppendLine("@Division: Division 1");
                Query.AppendLine("@DivisionOrigen: Corp\\Division 1");
                Query.AppendLine("@Empresa: LORVAVEX");
                Query.AppendLine("*/");
                Query.AppendLine("");

                // #Articulo69 carries four total columns, current and cancelled for each invoice
                // table; which of them come back depends on @Modulo.
                Query.AppendLine("CREATE TABLE #Articulo69 (Division nvarchar(500),DivisionOrigen nvarchar(500),Empresa nvarchar(2000), RFC nvarchar(30), RazonSocial nvarchar(2000),OrigenLN nvarchar(50), EstatusInvestigacion nvarchar(150), Tipo nvarchar(50), Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100), FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100),FechaCambio datetime, Usuario nvarchar(100),UsuarioCambioEstatusInvestigacion nvarchar(50),TotalFacturasVigentesGuardata FLOAT,TotalFacturasCanceladosGuardata FLOAT,TotalFacturasVigentesAuditaNET FLOAT,TotalFacturasCanceladosAuditaNET FLOAT)");
                // One temp table per invoice table and state; each collects partial sums per RFC
                // during the loop.
                Query.AppendLine("CREATE TABLE #TempCantVigentesG (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                Query.AppendLine("CREATE TABLE #TempCantCanceladosG (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                Query.AppendLine("CREATE TABLE #TempCantVigentesA (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                Query.AppendLine("CREATE TABLE #TempCantCanceladosA (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                Query.AppendLine("CREATE TABLE #RFCS (RFC NVARCHAR(50))");
                Query.AppendLine("");

                // Both invoice table names are looked up when the script runs, from the active
                // DBCONF_BLOQ entries keyed gMaestra and gMaestraSAT; a missing entry leaves the
                // variable NULL and the ISNULL(...,'') <> '' checks then skip that table's totals.
                Query.AppendLine("SET @gMaestra = (SELECT TAB_ENC from dbMAESTRA where CVE_BLOQ =( SELECT top 1 CVE_BLOQ from dbCONF_BLOQ WHERE DES_BLOQ='gMaestra' and estatus='A' ));");
                Query.AppendLine("SET @gMaestraSAT = (SELECT TAB_ENC from dbMAESTRA where CVE_BLOQ =( SELECT top 1 CVE_BLOQ from dbCONF_BLOQ WHERE DES_BLOQ='gMaestraSAT' and estatus='A' ));");
                Query.AppendLine("");

                // @FILTRO_ORIGEN is a quoted IN list spliced into dynamic SQL: 0 gives
                // 'Proveedores','Clientes', 1 'Proveedores', 2 'Clientes'. Any other value leaves
                // it NULL, and under the default CONCAT_NULL_YIELDS_NULL setting every @SQL built
                // from it is NULL too, so nothing is inserted.
                Query.AppendLine("IF(@ORIGEN =0) BEGIN");
                Query.AppendLine("	SET @FILTRO_ORIGEN ='''Proveedores'',''Clientes'''");
                Query.AppendLine("END ELSE BEGIN");
                Query.AppendLine("	IF(@ORIGEN =1) BEGIN ");
                Query.AppendLine("		SET @FILTRO_ORIGEN ='''Proveedores'''");
                Query.AppendLine("	END ELSE BEGIN");
                Query.AppendLine("		IF(@ORIGEN =2)BEGIN");
                Query.AppendLine("			SET @FILTRO_ORIGEN ='''Clientes'''");
                Query.AppendLine("		END");
                Query.AppendLine("	END");
                Query.AppendLine("END");
                Query.AppendLine("");

                // Example: @ORIGEN = 1 yields INSERT INTO #RFCS SELECT distinct rfc FROM <book
                // table> WHERE num_doc>0 and Origen in ('Proveedores'); the book table name is
                // fixed into the text when the script is built.
                Query.AppendLine("SET @SQL= 'INSERT INTO #RFCS SELECT distinct rfc FROM " + HeaderTableName + " WHERE num_doc>0 and Origen in ('+@FILTRO_ORIGEN+')'	");
                Query.AppendLine("EXECUTE SP_EXECUTESQL @SQL");
                Query.AppendLine("");

                Query.AppendLine("DECLARE @ID INT");
                Query.AppendLine("DECLARE @RFC NVARCHAR(30)");
                Query.AppendLine("SET @ID =0");
                Query.AppendLine("SET @RFC =''");
                // Loops over every collected RFC; per RFC it optionally gathers invoice totals and
                // then inserts one report row.
                Query.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                Query.AppendLine("SELECT distinct rfc FROM #RFCS");
                Query.AppendLine("OPEN #ListaNegra ");
                Query.AppendLine("FETCH NEXT FROM #ListaNegra  ");
                Query.AppendLine("INTO @RFC");
                Query.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                Query.AppendLine("BEGIN  ");
                Query.AppendLine("");

                // Totals are gathered only when @Detalles = 0 and @VerTotalFacturas = 1. @Modulo =
                // 2 reads both invoice tables, 0 only the gMaestra table, and any other value only
                // the gMaestraSAT table.
                Query.AppendLine("	IF(@Detalles=0) BEGIN");
                Query.AppendLine("	  IF (@VerTotalFacturas=1) BEGIN");
                Query.AppendLine("		  IF(@Modulo =2) BEGIN");
                Query.AppendLine("			  IF (ISNULL(@gMaestraSAT,'')<>'')BEGIN");

                // Signed total of the RFC's current invoices: INGRESO adds, EGRESO and TRASLADO
                // subtract and other types add 0, each amount multiplied by its exchange rate,
                // with a NULL rate taken as 1 and a zero rate passed through replace(...,0,1).
                // Example: an INGRESO of 100 at rate 20 and an EGRESO of 50 with NULL rate give
                // 2000 - 50 = 1950. @RFC goes in as a real sp_executesql parameter, while the
                // table name and origin list are concatenated.
                Query.AppendLine("				  SET @SQL= 'INSERT INTO #TempCantVigentesA");
                Query.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                // Grouping by receptor, emitter and origin can give several rows for one RFC,
                // which the final per-RFC SUM merges; the RFC column is the receptor for Clientes
                // rows and the emitter otherwise.
                Query.AppendLine("				  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= @RFC OR RFCReceptorSAT=@RFC) and CanceladoSAT =0 AND OrigenSAT in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'");
                Query.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC");
                Query.AppendLine("");

                // Same sum over the cancelled invoices (CanceladoSAT = 1) of the same table.
                Query.AppendLine("				  SET @SQL= 'INSERT INTO #TempCantCanceladosA");
                Query.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                Query.AppendLine("				  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= @RFC OR RFCReceptorSAT=@RFC) and CanceladoSAT =1 AND OrigenSAT in ('+@FILTRO_ORIGEN+')  GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'");
                Query.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC");
                Query.AppendLine("			  END");

                Query.AppendLine("");
                Query.AppendLine("			  IF (ISNULL(@gMaestra,'')<>'')BEGIN");
                // Same pair of sums against the gMaestra table, whose columns lack the SAT suffix:
                // current invoices first, then cancelled ones.
                Query.AppendLine("				  SET @SQL= 'INSERT INTO #TempCantVigentesG");
                Query.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                Query.AppendLine("				  FROM '+@gMaestra+' WHERE (RFCEmisor= @RFC OR RFCReceptor=@RFC) and Cancelado =0  AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen'");
                Query.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC");

                Query.AppendLine("");
                Query.AppendLine("				  SET @SQL='INSERT INTO #TempCantCanceladosG");
                Query.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                Query.AppendLine("				  FROM '+@gMaestra+' WHERE (RFCEmisor= @RFC OR RFCReceptor=@RFC) and Cancelado =1 AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen  '");
                Query.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC");
                Query.AppendLine("			  END");
                Query.AppendLine("		  END ELSE BEGIN");
                // @Modulo = 0 fills only the gMaestra totals.
                Query.AppendLine("			  IF (@Modulo =0 ) BEGIN");

                Query.AppendLine("					  IF (ISNULL(@gMaestra,'')<>'')BEGIN");
                Query.AppendLine("						  SET @SQL= 'INSERT INTO #TempCantVigentesG");
                Query.AppendLine("						  SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                Query.AppendLine("						  FROM '+@gMaestra+' WHERE (RFCEmisor= @RFC OR RFCReceptor=@RFC) and Cancelado =0 AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen'");
                Query.AppendLine("						  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC");

                Query.AppendLine("");
                Query.AppendLine("						  SET @SQL='INSERT INTO #TempCantCanceladosG");
                Query.AppendLine("						  SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                Query.AppendLine("						  FROM '+@gMaestra+' WHERE (RFCEmisor= @RFC OR RFCReceptor=@RFC) and Cancelado =1 AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen '");
                Query.AppendLine("						  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC	");
                Query.AppendLine("				      END");

                // Any @Modulo other than 0 or 2 fills only the gMaestraSAT totals.
                Query.AppendLine("			  END ELSE BEGIN");
                Query.AppendLine("				  IF (ISNULL(@gMaestraSAT,'')<>'')BEGIN");
                Query.AppendLine("					  SET @SQL= 'INSERT INTO #TempCantVigentesA");
                Query.AppendLine("					  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                Query.AppendLine("					  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= @RFC OR RFCReceptorSAT=@RFC) and CanceladoSAT =0 AND OrigenSAT in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'");
                Query.AppendLine("					  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC");

                Query.AppendLine("");
                Query.AppendLine("					  SET @SQL= 'INSERT INTO #TempCantCanceladosA");
                Query.AppendLine("					  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                Query.AppendLine("					  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= @RFC OR RFCReceptorSAT=@RFC) and CanceladoSAT =1 AND OrigenSAT in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'		   ");
                Query.AppendLine("					  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC");
                Query.AppendLine("				  END");
                Query.AppendLine("			  END");
                Query.AppendLine("		  END");
                Query.AppendLine("	  END");
                Query.AppendLine("	END");
                Query.AppendLine("");

                // Adds one report row per RFC from its newest live book row, with the same
                // blank-to-'Sin Estatus' and 'N/A' substitutions as GetRFCSListaNegra and all four
                // totals starting at 0. Division, DivisionOrigen and Empresa come from the
                // script's parameters rather than being written into the text.
                Query.AppendLine("	INSERT INTO #Articulo69");
                Query.AppendLine("	SELECT TOP 1 @Division,@DivisionOrigen,@Empresa,rfc,RazonSocial,Origen,CASE WHEN ISNULL(EstatusInvestigacion,'')='' THEN 'Sin Estatus' ELSE EstatusInvestigacion END," +
                    "Tipo,Persona, CASE WHEN ISNULL(FechaInicial,'')='' THEN 'N/A' ELSE FechaInicial END,CASE WHEN ISNULL(FechaPublicacion,'')='' THEN 'N/A' ELSE FechaPublicacion END,CASE WHEN ISNULL(FechaListaSAT,'')='' THEN 'N/A' ELSE FechaListaSAT END,CASE WHEN ISNULL(FechaActualizacionLista,'')='' THEN 'N/A' ELSE FechaActualizacionLista END,case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end,case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end,UsuarioCambioEstatus,0,0,0,0");
                Query.AppendLine(" FROM " + HeaderTableName + " WHERE num_doc>0 and RFC=@RFC ORDER BY FHA_ALTA DESC");
                Query.AppendLine("");
                Query.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                Query.AppendLine("END");
                Query.AppendLine("CLOSE #ListaNegra");
                Query.AppendLine("DEALLOCATE #ListaNegra ");
                Query.AppendLine("");

                // Totals are summed again per RFC because each temp table can hold several rows
                // for one RFC; RFCs without invoices keep 0. @Modulo = 2 returns every column, 0
                // only the gMaestra totals and other values only the gMaestraSAT totals; when
                // totals are not requested, the report columns come back without any total column.
                Query.AppendLine("IF(@Detalles=0) BEGIN");
                Query.AppendLine("  IF (@VerTotalFacturas =1) BEGIN");
                Query.AppendLine("	  IF(@Modulo =2)BEGIN");
                Query.AppendLine("		  UPDATE A69 SET A69.TotalFacturasVigentesGuardata = G.TotalFacturas  FROM #Articulo69 A69");
                Query.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                Query.AppendLine("");
                Query.AppendLine("		  UPDATE A69 SET A69.TotalFacturasCanceladosGuardata = G.TotalFacturas  FROM #Articulo69 A69");
                Query.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                Query.AppendLine("");
                Query.AppendLine("		  UPDATE A69 SET A69.TotalFacturasVigentesAuditaNET = A.TotalFacturas  FROM #Articulo69 A69");
                Query.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                Query.AppendLine("");
                Query.AppendLine("		  UPDATE A69 SET A69.TotalFacturasCanceladosAuditaNET = A.TotalFacturas  FROM #Articulo69 A69");
                Query.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT	");
                Query.AppendLine("");
                Query.AppendLine("		  SELECT *  FROM #Articulo69");
                Query.AppendLine("");
                Query.AppendLine("	  END ELSE BEGIN");
                Query.AppendLine("		  IF (@Modulo =0) BEGIN");
                Query.AppendLine("			  UPDATE A69 SET A69.TotalFacturasVigentesGuardata = G.TotalFacturas  FROM #Articulo69 A69");
                Query.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                Query.AppendLine("");
                Query.AppendLine("			  UPDATE A69 SET A69.TotalFacturasCanceladosGuardata = G.TotalFacturas  FROM #Articulo69 A69");
                Query.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                Query.AppendLine("");
                Query.AppendLine("			  SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo,Persona,FechaInicial,FechaPublicacion,FechaListaSAT,FechaActualizacionLista,FechaCambio, Usuario,UsuarioCambioEstatusInvestigacion,TotalFacturasVigentesGuardata,TotalFacturasCanceladosGuardata FROM #Articulo69");
                Query.AppendLine("");
                Query.AppendLine("		  END ELSE BEGIN");
                Query.AppendLine("			  UPDATE A69 SET A69.TotalFacturasVigentesAuditaNET = A.TotalFacturas  FROM #Articulo69 A69");
                Query.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                Query.AppendLine("");
                Query.AppendLine("			  UPDATE A69 SET A69.TotalFacturasCanceladosAuditaNET = A.TotalFacturas  FROM #Articulo69 A69");
                Query.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT	");
                Query.AppendLine("			  SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo,Persona,FechaInicial,FechaPublicacion,FechaListaSAT,FechaActualizacionLista,FechaCambio, Usuario,UsuarioCambioEstatusInvestigacion,TotalFacturasVigentesAuditaNET,TotalFacturasCanceladosAuditaNET FROM #Articulo69");
                Query.AppendLine("		  END");
                Query.AppendLine("	  END");
                Query.AppendLine("  END ELSE BEGIN");
                Query.AppendLine("	  SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo,Persona,FechaInicial,FechaPublicacion,FechaListaSAT,FechaActualizacionLista,FechaCambio,Usuario,UsuarioCambioEstatusInvestigacion FROM #Articulo69");
                Query.AppendLine("  END");
                Query.AppendLine("END ELSE BEGIN");
                Query.AppendLine(" SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo,Persona,FechaInicial,FechaPublicacion,FechaListaSAT,FechaActualizacionLista,FechaCambio,Usuario,UsuarioCambioEstatusInvestigacion FROM #Articulo69");
                Query.AppendLine("END");
                Query.AppendLine("");

                Query.AppendLine("DROP TABLE #Articulo69");
                Query.AppendLine("DROP TABLE #TempCantVigentesG");
                Query.AppendLine("DROP TABLE #TempCantCanceladosG");
                Query.AppendLine("DROP TABLE #TempCantVigentesA");
                Query.AppendLine("DROP TABLE #TempCantCanceladosA");
                Query.AppendLine("DROP TABLE #RFCS");

                return Query.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("GetConcentradoXDivisionA69: " + ex.Message);
            }
        }
        /// <summary>
        /// Runs usp_rpt_GetConcentradoArticulo69 on the Connection string when VerifyIfStoredExists
        /// finds it, passing each enum as its integer; when the procedure is absent it returns null
        /// rather than an empty table.
        /// </summary>
        public DataTable LoadConcentradoXDivisionA69(CLS_Enums_Info.TotalInvoices TotalFacturas, CLS_Enums_Info.InvoicesModule Modulo, CLS_Enums_Info.OriginType OriginType, string Division, string DivisionOrigen, string Empresa, CLS_Enums_Info.ConcentratedReport Detalles, string Connection)
        {

            try
            {
                BusinessLayer.Funciones.Funciones Funciones = new BusinessLayer.Funciones.Funciones();

                if (Funciones.VerifyIfStoredExists("usp_rpt_GetConcentradoArticulo69", Connection))
                {
                    Hashtable Parameters = new Hashtable();

                    Parameters.Add("@VerTotalFacturas", Convert.ToInt32(TotalFacturas));
                    Parameters.Add("@MODULO", Convert.ToInt32(Modulo));
                    Parameters.Add("@ORIGEN", Convert.ToInt32(OriginType));
                    Parameters.Add("@DIVISION", Division);
                    Parameters.Add("@DIVISIONORIGEN", DivisionOrigen);
                    Parameters.Add("@EMPRESA", Empresa);
                    Parameters.Add("@Detalles", Convert.ToInt32(Detalles));

                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoArticulo69", Parameters, Connection, 999);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("InsertBookA69: {0}", ex.Message));
            }
        }
        public DataTable GetReportConcentratedHeader69(string RFC, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.OriginType Origin, string Division, string DivisionOrigen, string Empresa, string Connection)
        {
            try
            {
                Hashtable Parameters = new Hashtable();

                Parameters.Add("@RFCEMPRESA", RFC);
                Parameters.Add("@EMPRESA", Empresa);
                Parameters.Add("@CURRENTARTICLE", (int)CurrentArticle);
                Parameters.Add("@ORIGINTYPE", (int)Origin);
                Parameters.Add("@DIVISION", Division);
                Parameters.Add("@DIVISIONORIGEN", DivisionOrigen);

                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoArticulo69by69BHeader", Parameters, Connection, 9999);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetReportConcentratedHeader69B: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Wrapper over usp_rpt_GetConcentradoArticulo69by69BDetails, sending RFC with the article,
        /// origin and module enums as integers.
        /// </summary>
        public DataTable GetReportConcentratedDetails69(string RFC, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.OriginType Origin, CLS_Enums_Info.InvoicesModule Module, string Connection)
        {
            try
            {
                Hashtable Parameters = new Hashtable();

                Parameters.Add("@RFC", RFC);
                Parameters.Add("@CURRENTARTICLE", (int)CurrentArticle);
                Parameters.Add("@ORIGINTYPE", (int)Origin);
                Parameters.Add("@MODULO", (int)Module);

                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoArticulo69by69BDetails", Parameters, Connection, 9999);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetReportConcentratedDetails69B: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Runs usp_rpt_GetConcentradoHeaderAndDetails on an open connection; here Module goes in
        /// as a string rather than as an enum.
        /// </summary>
        public DataTable LoadHeaderAndDetail(CLS_Enums_Info.ArticleType CurrentArticle, string Module, SqlConnection Connection)
        {
            try
            {
                Hashtable Parameters = new Hashtable();

                Parameters.Add("@CURRENTARTICLE", (int)CurrentArticle);
                Parameters.Add("@MODULE", Module);

                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoHeaderAndDetails", Parameters, Connection, 9999);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("LoadHeaderAndDetail: {0}", ex.Message));
            }
        }
        public string GetBitacoraVerification69And69B()
        {
            StringBuilder Query = new StringBuilder();

            try
            {
                Query.AppendLine(" /* ");
                Query.AppendLine("@ARTICULO");
                Query.AppendLine("0 = 69");
                Query.AppendLine("1 = 69B");
                Query.AppendLine("*/");

                Query.AppendLine("DECLARE @FILTROSAT NVARCHAR(100)");
                Query.AppendLine("DECLARE @FILTRODOF NVARCHAR(100)");
                Query.AppendLine("DECLARE @FILTRONOT NVARCHAR(100)");

                Query.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                Query.AppendLine("DECLARE @HEADERTABLENAME NVARCHAR(50)");
                Query.AppendLine("DECLARE @CLAVEVERIFICACION NVARCHAR(50)");
                Query.AppendLine("");

                Query.AppendLine("SET @SQL =''");
                Query.AppendLine("SET @FILTROSAT =''");
                Query.AppendLine("SET @FILTRODOF =''");
                Query.AppendLine("SET @FILTRONOT =''");
                Query.AppendLine("");

                // @ARTICULO = 0 filters history rows with Articulo '69'; any other value filters
                // '69B' and also prepares the DOF69B and NOTIFICACIONES69B filters used for the
                // extra rows.
                Query.AppendLine("IF (@ARTICULO =0) BEGIN");
                Query.AppendLine("	SET @FILTROSAT ='''69'''");
                Query.AppendLine("END ELSE BEGIN");
                Query.AppendLine("	SET @FILTROSAT  = '''69B'''");
                Query.AppendLine("	SET @FILTRODOF = '''DOF69B'''");
                Query.AppendLine("	SET @FILTRONOT = '''NOTIFICACIONES69B'''");
                Query.AppendLine("END");


                Query.AppendLine("SET @HEADERTABLENAME = (" +
                    "SELECT TAB_ENC FROM DBMAESTRA WHERE CVE_BLOQ =(" +
                    " SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='HistorialVerificacionArticulo69' AND ESTATUS='A' ));");
                Query.AppendLine("");

                // #HISTORIAL mirrors the history table's counters and amounts, plus EMPRESA and
                // DIVISION copied from the parameters.
                Query.AppendLine("CREATE TABLE #HISTORIAL(NUM_DOC NUMERIC (9, 0),USUARIO NVARCHAR (50),FECHAVERIFICACION DATETIME,TOTALVERICACION FLOAT,CANTIDADENCONTRADOS FLOAT,CANTIDADRFCPROVEEDORES FLOAT,PROVEEDORESDUPLICADOS FLOAT,");
                Query.AppendLine("REGPROVEEDORESDUPLICADOS FLOAT,CANTIDADRFCCLIENTES FLOAT,CLIENTESDUPLICADOS FLOAT,REGCLIENTESDUPLICADOS FLOAT,REGISTROSDUPLICADOS FLOAT,TOTALCOMPROBANTESPROVEEDORES_GDA FLOAT,MONTOTOTALPROVEEDORES_GDA FLOAT,");
                Query.AppendLine("TOTALCOMPROBANTESCLIENTES_GDA FLOAT,MONTOTOTALCLIENTES_GDA FLOAT,TOTALCOMPROBANTES_GDA FLOAT,MONTOTOTALCOMPROBANTES_GDA FLOAT,TOTALCOMPROBANTESPROVEEDORES_AUD FLOAT,MONTOTOTALPROVEEDORES_AUD FLOAT,TOTALCOMPROBANTESCLIENTES_AUD FLOAT,");
                Query.AppendLine("MONTOTOTALCLIENTES_AUD FLOAT,TOTALCOMPROBANTES_AUD FLOAT,MONTOTOTALCOMPROBANTES_AUD FLOAT,ARTICULO NVARCHAR(50), MESSAGEN VARCHAR(MAX), ACCION NVARCHAR(50), CLAVEVERIFICACION NVARCHAR(50), EMPRESA NVARCHAR(MAX), DIVISION NVARCHAR(2000))");
                Query.AppendLine("");

                Query.AppendLine("IF(@CARGAR =0) BEGIN");
                // Takes the single newest live history row for the article, NULL counts and
                // amounts turned into 0, with @EMPRESA and @DIVISION passed into sp_executesql as
                // parameters. If the history table lookup fails, @HEADERTABLENAME is NULL and,
                // under the default CONCAT_NULL_YIELDS_NULL setting, so is @SQL, so no row is
                // added.
                Query.AppendLine("  SET @SQL='INSERT INTO #HISTORIAL '+ CHAR(13)");
                Query.AppendLine("  SET @SQL =@SQL + 'SELECT top 1 NUM_DOC,USUARIO,FECHAVERIFICACION,ISNULL(TOTALVERICACION,0) ,ISNULL(CANTIDADENCONTRADOS,0),ISNULL(CANTIDADRFCPROVEEDORES,0),ISNULL(PROVEEDORESDUPLICADOS,0),'+ CHAR(13)");
                Query.AppendLine("  SET @SQL =@SQL +'ISNULL(REGPROVEEDORESDUPLICADOS,0),ISNULL(CANTIDADRFCCLIENTES,0), ISNULL(CLIENTESDUPLICADOS,0),ISNULL(REGCLIENTESDUPLICADOS,0),ISNULL(REGISTROSDUPLICADOS,0),ISNULL(TOTALCOMPROBANTESPROVEEDORES_GDA,0) ,ISNULL(MONTOTOTALPROVEEDORES_GDA,0),'+ CHAR(13)");
                Query.AppendLine("  SET @SQL =@SQL +'ISNULL(TOTALCOMPROBANTESCLIENTES_GDA,0) ,ISNULL(MONTOTOTALCLIENTES_GDA,0), ISNULL(TOTALCOMPROBANTES_GDA,0),ISNULL(MONTOTOTALCOMPROBANTES_GDA,0),ISNULL(TOTALCOMPROBANTESPROVEEDORES_AUD,0) ,ISNULL(MONTOTOTALPROVEEDORES_AUD,0),ISNULL(TOTALCOMPROBANTESCLIENTES_AUD,0),'+ CHAR(13)");
                Query.AppendLine("  SET @SQL =@SQL +'ISNULL(MONTOTOTALCLIENTES_AUD,0),ISNULL(TOTALCOMPROBANTES_AUD,0),ISNULL(MONTOTOTALCOMPROBANTES_AUD,0),ARTICULO, Message, ACCION,CLAVEVERIFICACION, @EMPRESA, @DIVISION'+ CHAR(13)");
                Query.AppendLine("  SET @SQL =@SQL +'FROM '+ @HEADERTABLENAME + CHAR(13)");
                Query.AppendLine("  SET @SQL =@SQL +'WHERE NUM_DOC >0 AND Articulo in ('+@FILTROSAT +')'+ CHAR(13)");
                Query.AppendLine("  SET @SQL =@SQL +'ORDER BY FHA_ALTA DESC'+ CHAR(13)");
                Query.AppendLine("  EXECUTE SP_EXECUTESQL @SQL, N'@EMPRESA NVARCHAR(MAX), @DIVISION NVARCHAR(MAX)', @EMPRESA, @DIVISION");
                Query.AppendLine("");

                Query.AppendLine("  IF (@ARTICULO =1)BEGIN");
                // #HISTORIAL holds at most that one row here, so this reads its verification key;
                // with no row the variable stays NULL and the two follow-up queries match nothing.
                Query.AppendLine("	   SELECT @CLAVEVERIFICACION = CLAVEVERIFICACION FROM #HISTORIAL ");


                Query.AppendLine("	   /*INSERTAMOS EL REGISTRO DEL DOF 69B*/");
                // Adds the newest DOF69B row sharing that verification key, so a 69B report has up
                // to three rows: the 69B run, its DOF69B row and its NOTIFICACIONES69B row.
                Query.AppendLine("	   SET @SQL='INSERT INTO #HISTORIAL '+ CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL + 'SELECT top 1 NUM_DOC,USUARIO,FECHAVERIFICACION,ISNULL(TOTALVERICACION,0) ,ISNULL(CANTIDADENCONTRADOS,0),ISNULL(CANTIDADRFCPROVEEDORES,0),ISNULL(PROVEEDORESDUPLICADOS,0),'+ CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL +'ISNULL(REGPROVEEDORESDUPLICADOS,0),ISNULL(CANTIDADRFCCLIENTES,0), ISNULL(CLIENTESDUPLICADOS,0),ISNULL(REGCLIENTESDUPLICADOS,0),ISNULL(REGISTROSDUPLICADOS,0),ISNULL(TOTALCOMPROBANTESPROVEEDORES_GDA,0) ,ISNULL(MONTOTOTALPROVEEDORES_GDA,0),'+ CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL +'ISNULL(TOTALCOMPROBANTESCLIENTES_GDA,0) ,ISNULL(MONTOTOTALCLIENTES_GDA,0), ISNULL(TOTALCOMPROBANTES_GDA,0),ISNULL(MONTOTOTALCOMPROBANTES_GDA,0),ISNULL(TOTALCOMPROBANTESPROVEEDORES_AUD,0) ,ISNULL(MONTOTOTALPROVEEDORES_AUD,0),ISNULL(TOTALCOMPROBANTESCLIENTES_AUD,0),'+ CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL +'ISNULL(MONTOTOTALCLIENTES_AUD,0),ISNULL(TOTALCOMPROBANTES_AUD,0),ISNULL(MONTOTOTALCOMPROBANTES_AUD,0),ARTICULO, Message, ACCION,CLAVEVERIFICACION, @EMPRESA, @DIVISION'+ CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL +'FROM '+ @HEADERTABLENAME + CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL +'WHERE NUM_DOC >0 AND Articulo in ('+@FILTRODOF  +') AND CLAVEVERIFICACION=@CLAVEVERIFICACION'+ CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL +'ORDER BY FHA_ALTA DESC'+ CHAR(13)");
                Query.AppendLine("	   EXECUTE SP_EXECUTESQL @SQL, N'@EMPRESA NVARCHAR(MAX), @DIVISION NVARCHAR(MAX), @CLAVEVERIFICACION NVARCHAR(50)', @EMPRESA, @DIVISION, @CLAVEVERIFICACION");
                Query.AppendLine("");

                Query.AppendLine("	   /*INSERTAMOS EL REGISTRO DEL DOF 69B*/");
                // Same query for the NOTIFICACIONES69B row of that key.
                Query.AppendLine("    SET @SQL='INSERT INTO #HISTORIAL '+ CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL + 'SELECT top 1 NUM_DOC,USUARIO,FECHAVERIFICACION,ISNULL(TOTALVERICACION,0) ,ISNULL(CANTIDADENCONTRADOS,0),ISNULL(CANTIDADRFCPROVEEDORES,0),ISNULL(PROVEEDORESDUPLICADOS,0),'+ CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL +'ISNULL(REGPROVEEDORESDUPLICADOS,0),ISNULL(CANTIDADRFCCLIENTES,0), ISNULL(CLIENTESDUPLICADOS,0),ISNULL(REGCLIENTESDUPLICADOS,0),ISNULL(REGISTROSDUPLICADOS,0),ISNULL(TOTALCOMPROBANTESPROVEEDORES_GDA,0) ,ISNULL(MONTOTOTALPROVEEDORES_GDA,0),'+ CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL +'ISNULL(TOTALCOMPROBANTESCLIENTES_GDA,0) ,ISNULL(MONTOTOTALCLIENTES_GDA,0), ISNULL(TOTALCOMPROBANTES_GDA,0),ISNULL(MONTOTOTALCOMPROBANTES_GDA,0),ISNULL(TOTALCOMPROBANTESPROVEEDORES_AUD,0) ,ISNULL(MONTOTOTALPROVEEDORES_AUD,0),ISNULL(TOTALCOMPROBANTESCLIENTES_AUD,0),'+ CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL +'ISNULL(MONTOTOTALCLIENTES_AUD,0),ISNULL(TOTALCOMPROBANTES_AUD,0),ISNULL(MONTOTOTALCOMPROBANTES_AUD,0),ARTICULO, Message, ACCION,CLAVEVERIFICACION, @EMPRESA, @DIVISION'+ CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL +'FROM '+ @HEADERTABLENAME + CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL +'WHERE NUM_DOC >0 AND Articulo in ('+@FILTRONOT  +') AND CLAVEVERIFICACION=@CLAVEVERIFICACION'+ CHAR(13)");
                Query.AppendLine("	   SET @SQL =@SQL +'ORDER BY FHA_ALTA DESC'+ CHAR(13)");
                Query.AppendLine("	   EXECUTE SP_EXECUTESQL @SQL, N'@EMPRESA NVARCHAR(MAX), @DIVISION NVARCHAR(MAX), @CLAVEVERIFICACION NVARCHAR(50)', @EMPRESA, @DIVISION, @CLAVEVERIFICACION");
                Query.AppendLine("  END");
                Query.AppendLine("END");
                Query.AppendLine("");

                // Renames the columns to the report's display headings; CLAVEVERIFICACION is used
                // for matching only and is not returned.
                Query.AppendLine("SELECT NUM_DOC AS ID,USUARIO,ARTICULO, EMPRESA, DIVISION,FECHAVERIFICACION AS [FECHA VERIFICACION] ,TOTALVERICACION AS [TOTAL RFCS VERIFICADOS],CANTIDADENCONTRADOS AS [CANTIDAD RFCS ENCONTRADOS],CANTIDADRFCPROVEEDORES AS [CANTIDAD RFC PROVEEDORES],PROVEEDORESDUPLICADOS AS [RFCS PROVEEDORES REPETIDOS],");
                Query.AppendLine("REGPROVEEDORESDUPLICADOS AS [REGISTROS RFCS PROVEEDORES REPETIDOS],CANTIDADRFCCLIENTES AS [CANTIDAD RFC CLIENTES],CLIENTESDUPLICADOS AS [RFCS CLIENTES REPETIDOS],REGCLIENTESDUPLICADOS AS [REGISTROS RFC CLIENTES REPETIDOS],REGISTROSDUPLICADOS AS [TOTAL REGISTROS RFCS REPETIDOS],TOTALCOMPROBANTESPROVEEDORES_GDA AS [TOTAL COMPROBANTES PROVEEDORES GUARDATA],MONTOTOTALPROVEEDORES_GDA AS [MONTO TOTAL PROVEEDORES GUARDATA],");
                Query.AppendLine("TOTALCOMPROBANTESCLIENTES_GDA AS [TOTAL COMPROBANTES CLIENTES_GUARDATA],MONTOTOTALCLIENTES_GDA AS [MONTO TOTAL CLIENTES GUARDATA],TOTALCOMPROBANTES_GDA AS [TOTAL COMPROBANTES GUARDATA],MONTOTOTALCOMPROBANTES_GDA AS [MONTOTOTALCOMPROBANTES_GDA],TOTALCOMPROBANTESPROVEEDORES_AUD AS [TOTAL COMPROBANTES PROVEEDORES AUDITANET],MONTOTOTALPROVEEDORES_AUD AS [MONTO TOTAL PROVEEDORES AUDITANET],TOTALCOMPROBANTESCLIENTES_AUD AS [TOTAL COMPROBANTES CLIENTES AUDITANET],");
                Query.AppendLine("MONTOTOTALCLIENTES_AUD AS [MONTO TOTAL CLIENTES AUDITANET],TOTALCOMPROBANTES_AUD AS [TOTAL COMPROBANTES AUDITANET],MONTOTOTALCOMPROBANTES_AUD AS [MONTO TOTAL COMPROBANTES AUDITANET], MESSAGEN AS MENSAJE, ACCION  FROM #HISTORIAL");
                Query.AppendLine("");

                Query.AppendLine("DROP TABLE #HISTORIAL");

                return Query.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public string ScriptsNewRFCsA69()
        {
            try
            {
                CLS_MAESTRA Cls = new CLS_MAESTRA();
                Cls.ConnectionString = ConnectionString;

                HeaderTableName = Cls.GetHeaderTableName(BookName);

                StringBuilder Query = new StringBuilder();

                Query.AppendLine("DECLARE @FECHAACTUAL AS DATETIME");
                Query.AppendLine("DECLARE @FECHAINICIAL DATETIME");
                Query.AppendLine("SET @FECHAACTUAL= GETDATE()");
                // @FECHAINICIAL is now minus @RANGO days; a negative @RANGO puts it after today
                // and the BETWEEN then matches nothing, while 0 keeps only today.
                Query.AppendLine("SET @FECHAINICIAL =DATEADD(DAY,-(@RANGO),@FECHAACTUAL)");
                Query.AppendLine("");
                Query.AppendLine("SELECT");
                Query.AppendLine("NUM_DOC AS ID,RFC,RAZONSOCIAL,ORIGEN,TIPO,PERSONA,FECHAINICIAL,FECHAPUBLICACION,ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS,ESTATUSINVESTIGACIONGENERAL,USUARIOCAMBIOESTATUSGENERAL");
                // DATEADD(DD, DATEDIFF(DD, 0, x), 0) strips the time of day from both sides, so a
                // row added late today still counts. Example: @RANGO = 7 covers the current day
                // and the seven before it, eight calendar days.
                Query.AppendLine("FROM " + HeaderTableName + " WHERE NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                Query.AppendLine("");
                return Query.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.ScriptsNewRFCsA69: " + ex.Message);
            }
        }
        public DataTable ExecReportNewRFCs(string ReportName, int Rango)
        {
            try
            {
                BusinessLayer.Funciones.Funciones Funciones = new BusinessLayer.Funciones.Funciones();

                if (Funciones.VerifyIfStoredExists("usp_rpt_" + ReportName, ConnectionString))
                {
                    Hashtable Parameters = new Hashtable();

                    Parameters.Add("@RANGO", Rango);

                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_" + ReportName, Parameters, ConnectionString, 999);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.ExecReportNewRFCs: {0}", ex.Message));
            }
        }
        #endregion
    }
}
