/*
 * Reads and maintains the Article 69 blacklist register and builds the T-SQL that checks client
 * and supplier RFCs against the downloaded list. Physical table names are resolved at call time
 * through CLS_MAESTRA.GetHeaderTableName and spliced into SQL text, and each method that resolves
 * the register overwrites the shared HeaderTableName field. Verification depends on session temp
 * tables: #RFCS with the candidate RFCs and #LN69_TMP with the downloaded list must exist on the
 * SqlConnection handed to LoadGridIndidualA69, LoadGridGeneralA69 and InsertBookA69.
 * VerifyDefaultProceduresA69 installs SP_BL_InsertBookA69 either from a resource or from the text
 * that ProcedureInsertBookA69 generates from an XML field layout, while the other script builders
 * only return text. Most report calls check that their procedure exists and return null when it
 * does not, and every method except the constructor wraps failures in a new Exception prefixed
 * with the class and method name.
 */
using System;
using System.Linq;
using System.Text;
using LORVAVEX.PROCNASA.DataAccess;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using System.Collections;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    /// <summary>
    /// Clase para utilizar la lógica del componente de Artículo 69.
    /// </summary>
    public class CLS_Articulo69DAL
    {
        #region Constructor
        /// <summary>
        /// ConnectionString stays null when the global system connection is empty. Callers must
        /// then set it before using the methods that rely on it.
        /// </summary>
        public CLS_Articulo69DAL()
        {
            // The global setting is read only here, so an instance keeps the connection string it
            // had at construction even if the global value changes later; a new instance is needed
            // to pick up a changed value.
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        #endregion

        #region Propiedades
        /// <summary>
        /// Every CLS_MAESTRA built here gets this value for its table-name lookups, except in
        /// GetRFCSListaNegra, which uses its ConexionSucursales argument. Statements that run
        /// through a connection string use it too. GetSuppliersAndClient and GetSuppliersOrClient
        /// run their query on the caller's SqlConnection but still look up table names through this
        /// property, so it must be set even when an open connection is supplied.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Key handed to GetHeaderTableName to find the physical register table. The methods
        /// resolve it on each call and do not carry a resolved name over from one call to the next.
        /// </summary>
        public const string BookName = "RFCArticulo69";
        /// <summary>
        /// ProcedureInsertBookA69 reads a file with this same name, but writes the name there as
        /// its own literal instead of using this constant, so both must change together.
        /// </summary>
        public const string XMLName = "BlackList_A69_Local.xml";
        /// <summary>
        /// This is the name of the session temp table that the individual script fills and that
        /// CreateTableTMPArt69 creates.
        /// </summary>
        public const string TableTMPART69 = "#RESULT_I_SAT69";

        /// <summary>
        /// Each method that reads this field first overwrites it with a fresh lookup, so no method
        /// relies on a value left by another. CambiarEstatusInvestigacion and GetSuppliersOrClient
        /// declare locals of the same name, which hide the field and leave it unchanged.
        /// </summary>
        private string HeaderTableName = string.Empty;
        private string HeaderTableNamegMaestra = string.Empty;
        private DataTable dt_lista69b = new DataTable();
        private DataTable Dt_Totales = new DataTable();
        private DataTable Dt_Pruebas = new DataTable();

        #region 1.2.0.11

        private string FechaPublicacionSAT_69B = string.Empty;
        private string FechaPublicacionSAT_69 = string.Empty;
        private string FechaPublicacionDOC_69B = string.Empty;

        #endregion

        #endregion

        #region Métodos

        /// <summary>
        /// Método para actualizar el campo EstatusInvestigacion del RFC en el componente Local de RFCs 69-B
        /// </summary>
        /// <param name="ListaID"></param>
        /// <param name="Estatus"></param>
        /// <returns></returns>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            try
            {
                CLS_EstatusInvestigacionInfo Info = new CLS_EstatusInvestigacionInfo();
                // The lookup and the UPDATE below both use this instance's ConnectionString, so
                // the table name is resolved in the same database that the statement changes.
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                string HeaderTableName = MaestraDal.GetHeaderTableName(BookName);

                // Only entries that parse as numbers reach the IN list. Example: "5, x ,7" becomes
                // "5,7".
                string ListaIDNumerica = string.Join(",", (ListaID ?? string.Empty).Split(',').Select(Id => Id.Trim()).Where(Id => decimal.TryParse(Id, out decimal Numero)));
                // Doubling single quotes keeps the status and the user inside their SQL string
                // literals.
                string EstatusSeguro = (Estatus ?? string.Empty).Replace("'", "''");
                // The change is attributed to the login of the globally signed-in user rather than
                // to a parameter. With no login, the column is written as an empty string.
                string UsuarioSeguro = (LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login ?? string.Empty).Replace("'", "''");

                // A return value of -1 means the Article 69 register table is not configured, and
                // no update was sent.
                if (!string.IsNullOrEmpty(HeaderTableName)) return (Convert.ToInt32(LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteScalar(String.Format("UPDATE {0} SET EstatusInvestigacion = '{1}', UsuarioCambioEstatus='{2}' WHERE NUM_DOC in ({3}); SELECT @@ROWCOUNT;", HeaderTableName, EstatusSeguro, UsuarioSeguro, ListaIDNumerica), ConnectionString)));
                else return -1;
            }
            catch (Exception Ex)
            {
                // The new exception carries only the prefixed message. The original exception is
                // not attached as an inner exception, so callers see neither its type nor its
                // stack trace; the other methods here wrap errors the same way.
                throw new Exception("CLS_Articulo69DAL.CambiarEstatusInvestigacion: " + Ex.Message);
            }
        }

        /// <summary>
        /// Reads the distinct RFCs of live clients and suppliers as one column over the caller's
        /// open connection. The two generic RFCs are excluded. Only the table-name lookups go
        /// through ConnectionString.
        /// </summary>
        public DataTable GetSuppliersAndClient(SqlConnection Connection)
        {
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                StringBuilder Script = new StringBuilder();
                string HeaderTableNameClientes = MaestraDal.GetHeaderTableName("eClient");
                string HeaderTableNameProveedores = MaestraDal.GetHeaderTableName("eSupplier");

                // Both catalog names must resolve. If either lookup is empty, null is returned
                // instead of a partial list, so callers have to handle null as well as an empty
                // table.
                if (!string.IsNullOrEmpty(HeaderTableNameClientes) && !string.IsNullOrEmpty(HeaderTableNameProveedores))
                {
                    // The generic RFCs for the public and for foreign parties are excluded. UNION
                    // also removes RFCs shared by a client and a supplier.
                    Script.AppendLine("SELECT DISTINCT ISNULL(RFC,'') AS RFC FROM " + HeaderTableNameClientes + " WHERE RFC NOT IN('XAXX010101000', 'XEXX010101000') AND NUM_DOC>0");
                    Script.AppendLine("UNION");
                    Script.AppendLine("SELECT DISTINCT ISNULL(RFC,'') AS RFC FROM " + HeaderTableNameProveedores + " WHERE RFC NOT IN('XAXX010101000', 'XEXX010101000') AND NUM_DOC>0");
                    // A wider command timeout is passed for this query than in
                    // GetSuppliersOrClient.
                    return SqlHelper.ExecuteDatatable(Script.ToString(), Connection, 999);
                }
                else return null;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.GetSuppliersAndClient: " + ex.Message);
            }
        }

        /// <summary>
        /// Single-catalog form of GetSuppliersAndClient: Origen picks the client or the supplier
        /// table, and the same filters on generic RFCs and live rows apply. Example:
        /// OriginType.Proveedores reads only the eSupplier table.
        /// </summary>
        public DataTable GetSuppliersOrClient(CLS_Enums_Info.OriginType Origen, SqlConnection Connection)
        {
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                StringBuilder Script = new StringBuilder();
                string HeaderTableName = string.Empty;
                if (Origen == CLS_Enums_Info.OriginType.Clientes) HeaderTableName = MaestraDal.GetHeaderTableName("eClient");
                if (Origen == CLS_Enums_Info.OriginType.Proveedores) HeaderTableName = MaestraDal.GetHeaderTableName("eSupplier");
                // For any origin other than clients or suppliers, no table name is set and null is
                // returned.
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    Script.AppendLine("SELECT DISTINCT ISNULL(RFC,'') AS RFC FROM " + HeaderTableName + " WHERE RFC NOT IN ('XAXX010101000', 'XEXX010101000') AND NUM_DOC>0");
                    return SqlHelper.ExecuteDatatable(Script.ToString(), Connection);
                }
                else return null;
            }   
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.GetSuppliersOrClient: " + ex.Message);
            }
        }

        /// <summary>
        /// script para crear el procedimiento SP_BL_GetRFCsListaNegraIndicual
        /// </summary>
        /// <returns></returns>
        public string GetListaRFCIndividual69()
        {
            DataTable Dt_Result = new DataTable();
            StringBuilder Script = new StringBuilder();
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                // The resolved name also lands in the shared HeaderTableName field. When it is
                // empty, nothing is appended and the method returns an empty string rather than
                // throwing.
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                string HeaderTableNameClientes = MaestraDal.GetHeaderTableName("eClient");
                string HeaderTableNameProveedores = MaestraDal.GetHeaderTableName("eSupplier");
                string HeaderTableNameLocal = MaestraDal.GetHeaderTableName("LN69");
                // This temp table is not created here. It must already exist in the session that
                // runs the generated script.
                string HeaderTableNameTMP = "#LN69_TMP";
                string TemporalDigitalizaTable = MaestraDal.GetHeaderTableName("Digitalizador_Articulo69");

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The text never declares @VERIFICAR or @ORIGEN. It can therefore only run as
                    // the body of a procedure, or behind a header, that supplies both as
                    // parameters. The comment block written into it records the @VERIFICAR values.
                    Script.AppendLine("/*");
                    Script.AppendLine("@VERIFICAR");
                    Script.AppendLine("0= VERIFICACION");
                    Script.AppendLine("1= CARGAR GRID INICIO");
                    Script.AppendLine("*/");
                    Script.AppendLine("");
                    Script.AppendLine("BEGIN TRY");
                    Script.AppendLine("	BEGIN TRANSACTION;");
                    Script.AppendLine("");

                    Script.AppendLine("   DECLARE @FILTROORIGEN NVARCHAR(100)");
                    Script.AppendLine("   DECLARE @SQL NVARCHAR(MAX)");
                    Script.AppendLine("   SET @FILTROORIGEN=''");
                    Script.AppendLine("   SET @SQL =''");
                    // #RESULT and #ARTICULO69 below share this exact column list and order, and so
                    // does the #RESULT_I_SAT69 definition in CreateTableTMPArt69. The INSERT ...
                    // SELECT * statements between them depend on that, so adding a column means
                    // changing all three definitions in the same order.
                    Script.AppendLine("   CREATE TABLE #RESULT (ID INT,RFC NVARCHAR(30),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),ESTATUSINVESTIGACION NVARCHAR(150),USUARIOCAMBIOESTATUS NVARCHAR(50),PERSONA NVARCHAR(1000),FECHAINICIAL NVARCHAR(100),FECHAPUBLICACION NVARCHAR(100),ORIGEN NVARCHAR(50), FECHAINICIALCORREGIDA DATETIME,ADJUNTOS BIT)");
                    // #DOCDI holds one row per RFC that has attachments. It is used at the end to
                    // set ADJUNTOS on the result rows.
                    Script.AppendLine("   CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    Script.AppendLine("");
                    // @VERIFICAR = 0 rebuilds the verification results. With any other value,
                    // #RESULT stays empty apart from the attachment update.
                    Script.AppendLine("   IF (@VERIFICAR =0) BEGIN");
                    Script.AppendLine("	      CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                    Script.AppendLine("       CREATE TABLE #ARTICULO69 (ID INT,RFC NVARCHAR(30),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),ESTATUSINVESTIGACION NVARCHAR(150),USUARIOCAMBIOESTATUS NVARCHAR(50),PERSONA NVARCHAR(1000),FECHAINICIAL NVARCHAR(100),FECHAPUBLICACION NVARCHAR(100),ORIGEN NVARCHAR(50), FECHAINICIALCORREGIDA DATETIME,ADJUNTOS BIT)");
                    Script.AppendLine("");
                    // @ORIGEN 0 takes candidates from both catalogs, 1 only from suppliers, and
                    // any other value only from clients. Example: @ORIGEN 2 fails both tests and
                    // falls to the client-only branch. Each branch then adds the candidates found
                    // in neither catalog with a blank origin.
                    Script.AppendLine("       IF (@ORIGEN=0) BEGIN");
                    Script.AppendLine("           INSERT INTO #RFCTMP");
                    // #RFCS is a session temp table of candidate RFCs that the caller fills before
                    // running the script.
                    Script.AppendLine("           SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    // COLLATE DATABASE_DEFAULT on both sides lets temp-table columns, which are
                    // created with the tempdb collation, be compared with catalog columns even
                    // when the two collations differ. Without it, such a join can fail with a
                    // collation conflict.
                    Script.AppendLine("           INNER JOIN " + HeaderTableNameClientes + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    Script.AppendLine("");
                    Script.AppendLine("           INSERT INTO #RFCTMP");
                    // An RFC found in both catalogs gets two #RFCTMP rows, one CLIENTES and one
                    // PROVEEDORES. It can therefore appear twice among the 'RFC SIN INCIDENCIAS'
                    // rows added later.
                    Script.AppendLine("           SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    Script.AppendLine("           INNER JOIN " + HeaderTableNameProveedores + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    Script.AppendLine("");
                    Script.AppendLine("           INSERT INTO #RFCTMP");
                    // RFCs matching neither catalog are still added with a blank origin, so they
                    // appear in the results.
                    Script.AppendLine("           SELECT R1.RFC,'',''	FROM #RFCS R1");
                    Script.AppendLine("           LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    Script.AppendLine("           WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    Script.AppendLine("");
                    // The quotes are doubled because this text is later concatenated into dynamic
                    // SQL.
                    Script.AppendLine("           SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'','''')'");
                    Script.AppendLine("       END");
                    Script.AppendLine("       ELSE BEGIN");
                    Script.AppendLine("           IF(@ORIGEN =1) BEGIN");
                    Script.AppendLine("	          INSERT INTO #RFCTMP");
                    Script.AppendLine("	          SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    Script.AppendLine("	          INNER JOIN " + HeaderTableNameProveedores + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    Script.AppendLine("");
                    Script.AppendLine("	          INSERT INTO #RFCTMP");
                    Script.AppendLine("	          SELECT R1.RFC,'',''	FROM #RFCS R1");
                    Script.AppendLine("	          LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    Script.AppendLine("	          WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    Script.AppendLine("");
                    Script.AppendLine("              SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''PROVEEDORES'','''')'");
                    Script.AppendLine("           END");
                    Script.AppendLine("");
                    Script.AppendLine("           ELSE BEGIN");
                    Script.AppendLine("	             INSERT INTO #RFCTMP");
                    Script.AppendLine("	             SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    Script.AppendLine("	             INNER JOIN " + HeaderTableNameClientes + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    Script.AppendLine("");
                    Script.AppendLine("	             INSERT INTO #RFCTMP");
                    Script.AppendLine("	             SELECT R1.RFC,'',''	FROM #RFCS R1");
                    Script.AppendLine("	             LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    Script.AppendLine("	             WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    Script.AppendLine("");
                    Script.AppendLine("	             SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'','''')'");
                    Script.AppendLine("           END");
                    Script.AppendLine("       END");
                    Script.AppendLine("");
                    // In this script the catalog joins do not exclude the generic RFCs, and the
                    // blank-origin rows can carry them as well, so this delete is where both kinds
                    // are removed before any result is built.
                    Script.AppendLine("       DELETE FROM #RFCTMP where RFC in('XAXX010101000', 'XEXX010101000')");
                    Script.AppendLine("");
                    Script.AppendLine("       INSERT INTO #DOCDI");
                    // TIPOARTICULO = 0 limits attachments to Article 69 documents. Every RFC found
                    // gets ADJUNTOS = 1.
                    Script.AppendLine("       SELECT DISTINCT (RFC), (1)AS BIT FROM " + TemporalDigitalizaTable + " WHERE NUM_DOC >0 AND TIPOARTICULO =0");
                    Script.AppendLine("");
                    Script.AppendLine("       INSERT INTO #ARTICULO69");
                    // The IDs start at 0 and are replaced below with NUM_DOC from the stored
                    // register when the RFC exists there.
                    Script.AppendLine("       SELECT 0,RFC,NOMBRE,TIPO,'','',PERSONA,FECHAINI,FECHAPUB,'', FECHAINICIALCORREGIDA,0");
                    Script.AppendLine("       FROM " + HeaderTableNameTMP);
                    Script.AppendLine("");
                    Script.AppendLine("");
                    // Only live register rows (NUM_DOC > 0) supply the ID and status. If several
                    // live rows share one RFC, SQL Server applies the values of one of them, and
                    // which one is not guaranteed.
                    Script.AppendLine("       UPDATE A69 SET A69.ID= R.NUM_DOC, A69.ESTATUSINVESTIGACION =R.ESTATUSINVESTIGACION ,A69.USUARIOCAMBIOESTATUS = R.USUARIOCAMBIOESTATUS FROM #ARTICULO69 A69");
                    Script.AppendLine("       INNER JOIN " + HeaderTableName + " R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    Script.AppendLine("       WHERE R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT AND R.NUM_DOC >0");
                    Script.AppendLine("");
                    // List rows whose RFC is not among the candidates keep the blank origin set
                    // above. A candidate present in both catalogs matches two #RFCTMP rows and
                    // takes one of the two origins.
                    Script.AppendLine("       UPDATE A69 SET A69.ORIGEN= UPPER(R.ORIGEN) FROM #ARTICULO69 A69");
                    Script.AppendLine("       INNER JOIN #RFCTMP R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    Script.AppendLine("       WHERE R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    Script.AppendLine("");
                    Script.AppendLine("");
                    // These rows fill only ID, RFC, RAZONSOCIAL, ORIGEN and TIPO. The other
                    // columns stay NULL, and ADJUNTOS can still be set to 1 by the attachment
                    // update at the end.
                    Script.AppendLine("       INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    Script.AppendLine("	      SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS' ");
                    Script.AppendLine("	      FROM #RFCTMP T1 ");
                    // RFCs with no downloaded, non-deleted list entry are reported as 'RFC SIN
                    // INCIDENCIAS', with ID 0.
                    Script.AppendLine("       LEFT JOIN " + HeaderTableNameTMP + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND ISNULL(T2.DESCARGADO,0) =1 AND ISNULL(T2.ELIMINADO,0) =0");
                    Script.AppendLine("       WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    Script.AppendLine("");
                    // The list rows are appended after the no-incidence rows, but the insertion
                    // order does not matter to the caller, because the final SELECT sorts by ID.
                    Script.AppendLine("       INSERT INTO #RESULT SELECT * FROM #ARTICULO69");
                    // #RESULT_I_SAT69 is created by CreateTableTMPArt69 with the same column order
                    // as #RESULT. SELECT * depends on that match.
                    Script.AppendLine("       INSERT INTO #RESULT_I_SAT69 SELECT * FROM #RESULT");
                    Script.AppendLine("");
                    Script.AppendLine("       DROP TABLE #ARTICULO69");
                    Script.AppendLine("       DROP TABLE #RFCTMP");
                    Script.AppendLine("   END");
                    Script.AppendLine("");
                    // #DOCDI is filled only inside the verification branch, so this update takes
                    // effect only when @VERIFICAR is 0.
                    Script.AppendLine("   UPDATE A69 SET A69.ADJUNTOS= R.ADJUNTOS");
                    Script.AppendLine("   FROM #RESULT A69");
                    Script.AppendLine("   INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    Script.AppendLine("");
                    // With ORDER BY ID DESC, stored matches come first and unmatched RFCs (ID 0)
                    // come last.
                    Script.AppendLine("   SELECT * FROM #RESULT ORDER BY ID DESC");
                    Script.AppendLine("   DROP TABLE #RESULT");
                    Script.AppendLine("   DROP TABLE #DOCDI");
                    Script.AppendLine("");
                    Script.AppendLine("	COMMIT TRANSACTION;");
                    Script.AppendLine("END TRY");
                    // This CATCH has no THROW, so a failure rolls back the transaction and ends
                    // without an error reaching the caller and without the final result set.
                    Script.AppendLine("BEGIN CATCH");
                    Script.AppendLine("	ROLLBACK TRANSACTION;");
                    Script.AppendLine("END CATCH");
                    Script.AppendLine("");
                }

                // Only the script text is returned; nothing is run against the database here.
                return Script.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.GetListaRFCIndividual69: " + ex.Message);
            }
        }
        /// <summary>
        /// script para crear el procedimiento SP_BL_GetRFCsListaNegra
        /// </summary>
        /// <returns></returns>
        public string GetListaRFCGeneral69()
        {
            DataTable Dt_Result = new DataTable();
            StringBuilder Script = new StringBuilder();
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                // The register name is stored in the shared field and spliced into both dynamic
                // @SQL texts below. An empty lookup gives back an empty string.
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                string HeaderTableNameClientes = MaestraDal.GetHeaderTableName("eClient");
                string HeaderTableNameProveedores = MaestraDal.GetHeaderTableName("eSupplier");
                string HeaderTableNameLocal = MaestraDal.GetHeaderTableName("LN69");
                string HeaderTableNameTMP = "#LN69_TMP";
                string TemporalDigitalizaTable = MaestraDal.GetHeaderTableName("Digitalizador_Articulo69");

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    Script.AppendLine("/*");
                    Script.AppendLine("@VERIFICAR");
                    Script.AppendLine("0= VERIFICACION");
                    Script.AppendLine("1= CARGAR GRID INICIO");
                    Script.AppendLine("*/");
                    Script.AppendLine("");
                    Script.AppendLine("BEGIN TRY");
                    Script.AppendLine("	BEGIN TRANSACTION;");
                    Script.AppendLine(" DECLARE @FILTROORIGEN NVARCHAR(100)");
                    Script.AppendLine(" DECLARE @SQL NVARCHAR(MAX)");
                    Script.AppendLine(" SET @FILTROORIGEN=''");
                    Script.AppendLine(" SET @SQL =''");
                    // In this script the status-user column is named USUARIOCAMBIODEESTATUS, both
                    // here and in #ARTICULO69, while the individual script uses
                    // USUARIOCAMBIOESTATUS. The two result sets therefore differ in that column
                    // name.
                    Script.AppendLine(" CREATE TABLE #RESULT (ID INT,RFC NVARCHAR(30),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),ESTATUSINVESTIGACION NVARCHAR(150),USUARIOCAMBIODEESTATUS NVARCHAR (50),PERSONA NVARCHAR(1000),FECHAINICIAL NVARCHAR(100),FECHAPUBLICACION NVARCHAR(100),ORIGEN NVARCHAR(50), FECHAINICIALCORREGIDA DATETIME,ADJUNTOS BIT)");
                    Script.AppendLine(" CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                    Script.AppendLine(" CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    Script.AppendLine(" CREATE TABLE #ARTICULO69 (ID INT,RFC NVARCHAR(30),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),ESTATUSINVESTIGACION NVARCHAR(150),USUARIOCAMBIODEESTATUS NVARCHAR (50),PERSONA NVARCHAR(1000),FECHAINICIAL NVARCHAR(100),FECHAPUBLICACION NVARCHAR(100),ORIGEN NVARCHAR(50), FECHAINICIALCORREGIDA DATETIME,ADJUNTOS BIT)");
                    // #RFCLN holds the distinct RFCs of the downloaded, non-deleted list. The
                    // verification query keeps only register rows whose RFC appears in it.
                    Script.AppendLine(" CREATE TABLE #RFCLN (RFC NVARCHAR(30))");
                    Script.AppendLine("");

                    // In verification mode, the candidates are joined only to the live client and
                    // supplier catalogs. Unlike the individual script, no blank-origin rows are
                    // added.
                    Script.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                    // @ORIGEN has the same meaning as in the individual script: 0 for both
                    // catalogs, 1 for suppliers, anything else for clients. Here the joins
                    // themselves already drop the generic RFCs.
                    Script.AppendLine("	 IF (@ORIGEN=0) BEGIN");
                    Script.AppendLine("		 INSERT INTO #RFCTMP");
                    Script.AppendLine("		 SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    Script.AppendLine("		 INNER JOIN " + HeaderTableNameClientes + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    Script.AppendLine("");
                    Script.AppendLine("		 INSERT INTO #RFCTMP");
                    Script.AppendLine("		 SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    Script.AppendLine("		 INNER JOIN " + HeaderTableNameProveedores + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    Script.AppendLine("");
                    // With @ORIGEN 0, the verification filter accepts only CLIENTES and
                    // PROVEEDORES. The individual script also accepts a blank origin.
                    Script.AppendLine("        SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'')'");
                    Script.AppendLine("	 END");
                    Script.AppendLine("	 ELSE BEGIN");
                    Script.AppendLine("		 IF(@ORIGEN =1) BEGIN");
                    Script.AppendLine("		    INSERT INTO #RFCTMP");
                    Script.AppendLine("		    SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    Script.AppendLine("		    INNER JOIN " + HeaderTableNameProveedores + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    Script.AppendLine("");
                    // Example: with @ORIGEN 1, the dynamic text built below ends with AND
                    // A69.NUM_DOC > 0 AND A69.ORIGEN COLLATE DATABASE_DEFAULT ='PROVEEDORES',
                    // because the doubled quotes collapse to single ones inside @SQL.
                    Script.AppendLine("          SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT =''PROVEEDORES'''");
                    Script.AppendLine("		 END");

                    Script.AppendLine("");
                    Script.AppendLine("		 ELSE BEGIN");
                    Script.AppendLine("		    INSERT INTO #RFCTMP");
                    Script.AppendLine("		    SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    Script.AppendLine("		    INNER JOIN " + HeaderTableNameClientes + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    Script.AppendLine("");
                    Script.AppendLine("          SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT = ''CLIENTES'''");
                    Script.AppendLine("		 END");
                    Script.AppendLine("	 END");
                    Script.AppendLine("");
                    Script.AppendLine("  INSERT INTO #RFCLN");
                    // This is the set of RFCs present in the downloaded, non-deleted list.
                    Script.AppendLine("  SELECT DISTINCT(RFC) FROM " + HeaderTableNameTMP + " WHERE  ISNULL(DESCARGADO,0) =1 AND ISNULL(ELIMINADO,0) =0");
                    Script.AppendLine("");
                    // The register query is dynamic only because its origin filter varies.
                    // #ARTICULO69 is created in this outer batch, and temp tables created there
                    // stay visible to the code run by SP_EXECUTESQL.
                    Script.AppendLine("    SET @SQL='INSERT INTO #ARTICULO69");
                    // Columns are copied in #ARTICULO69's order with ADJUNTOS set to 0. ORIGEN
                    // keeps its stored letter case here, while the non-verification branch
                    // uppercases it.
                    Script.AppendLine("    SELECT A69.NUM_DOC,A69.RFC,A69.RAZONSOCIAL,A69.TIPO,A69.ESTATUSINVESTIGACION,A69.USUARIOCAMBIOESTATUS,A69.PERSONA,A69.FECHAINICIAL,A69.FECHAPUBLICACION,A69.ORIGEN, A69.FECHAINICIALCORREGIDA,0");
                    Script.AppendLine("    FROM " + HeaderTableName + " A69");
                    // The WHERE equality on T1.RFC makes this LEFT JOIN behave as an inner join.
                    // Only stored matches whose RFC is in #RFCLN are kept.
                    Script.AppendLine("    LEFT JOIN #RFCLN T1 ON A69.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT--- AND ISNULL(T1.DESCARGADO,0) =1 AND ISNULL(T1.ELIMINADO,0) =0");
                    // #RFCTMP plays no part in this query. Which register rows appear depends only
                    // on #RFCLN and the origin filter; the candidates are used only for the
                    // no-incidence rows added later.
                    Script.AppendLine("    WHERE A69.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT AND A69.NUM_DOC > 0 '+@FILTROORIGEN");
                    Script.AppendLine("    EXECUTE SP_EXECUTESQL @SQL");
                    Script.AppendLine(" END");
                    // With any @VERIFICAR other than 0, the candidates are not read at all.
                    // #RFCTMP stays empty, so no 'RFC SIN INCIDENCIAS' rows can be added
                    // afterwards.
                    Script.AppendLine(" ELSE BEGIN");
                    // Here too, @ORIGEN 0 keeps both origins, 1 keeps suppliers, and anything else
                    // keeps clients, matching the verification branch.
                    Script.AppendLine("   IF (@ORIGEN=0) SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'')'");
                    Script.AppendLine("   ELSE IF (@ORIGEN=1) SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT =''PROVEEDORES'''");
                    Script.AppendLine("   ELSE SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT = ''CLIENTES'''");
                    Script.AppendLine("   SET @SQL='INSERT INTO #ARTICULO69");
                    // The ORDER BY on FHA_ALTA inside this insert does not decide the order the
                    // caller sees. The final SELECT sorts #RESULT by ID DESC.
                    Script.AppendLine("   SELECT A69.NUM_DOC,A69.RFC,A69.RAZONSOCIAL,A69.TIPO,A69.ESTATUSINVESTIGACION,A69.USUARIOCAMBIOESTATUS,A69.PERSONA,A69.FECHAINICIAL,A69.FECHAPUBLICACION,UPPER(A69.ORIGEN), A69.FECHAINICIALCORREGIDA,0");
                    Script.AppendLine("   FROM " + HeaderTableName + " A69");
                    // Without verification, every live stored row passes, filtered only by origin.
                    // The quote that closes @SQL is on the ORDER BY line.
                    Script.AppendLine("   WHERE NUM_DOC > 0 '+@FILTROORIGEN+'");
                    Script.AppendLine("   ORDER BY A69.FHA_ALTA DESC'");
                    Script.AppendLine("");
                    Script.AppendLine("   EXECUTE SP_EXECUTESQL @SQL");
                    Script.AppendLine(" END");
                    Script.AppendLine("");
                    Script.AppendLine("DELETE FROM #RFCTMP where RFC in('XAXX010101000', 'XEXX010101000')");
                    Script.AppendLine("");
                    Script.AppendLine(" INSERT INTO #DOCDI");
                    // The attachment flag uses the same source table and the same TIPOARTICULO = 0
                    // filter as the individual script.
                    Script.AppendLine(" SELECT DISTINCT (RFC), (1)AS BIT FROM " + TemporalDigitalizaTable + " WHERE NUM_DOC >0 AND TIPOARTICULO =0");
                    Script.AppendLine("");
                    // SELECT * relies on #ARTICULO69 and #RESULT having the same column order,
                    // including the USUARIOCAMBIODEESTATUS spelling.
                    Script.AppendLine(" INSERT INTO #RESULT SELECT * from #ARTICULO69");
                    Script.AppendLine("");
                    Script.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                    // RFCs without a stored match are listed as 'RFC SIN INCIDENCIAS', with ID 0.
                    Script.AppendLine("	   INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    Script.AppendLine("	   SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS'");
                    Script.AppendLine("	   FROM #RFCTMP T1 ");
                    // Example: candidates A and B, with only A among the stored matches, add one
                    // row for B with ID 0 and TIPO 'RFC SIN INCIDENCIAS'; A keeps its stored row.
                    Script.AppendLine("	   LEFT JOIN #ARTICULO69 T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT --AND ISNULL(T2.DESCARGADO,0) =1 AND ISNULL(T2.ELIMINADO,0) =0");
                    Script.AppendLine("	   WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    Script.AppendLine("");
                    Script.AppendLine("	 END");
                    Script.AppendLine("");
                    // Unlike the individual script, #DOCDI is filled outside the @VERIFICAR test,
                    // so ADJUNTOS is set in both modes.
                    Script.AppendLine("UPDATE A69 SET A69.ADJUNTOS= R.ADJUNTOS");
                    Script.AppendLine("FROM #RESULT A69");
                    Script.AppendLine("INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                    Script.AppendLine("");
                    Script.AppendLine(" SELECT * FROM #RESULT ORDER BY ID DESC");
                    Script.AppendLine("");
                    Script.AppendLine(" DROP TABLE #ARTICULO69");
                    Script.AppendLine(" DROP TABLE #RFCDUP");
                    Script.AppendLine(" DROP TABLE #RFCUNIQ");
                    Script.AppendLine(" DROP TABLE #RFCTMP");
                    Script.AppendLine(" DROP TABLE #RESULT");
                    Script.AppendLine(" DROP TABLE #DOCDI");
                    Script.AppendLine(" DROP TABLE #RFCLN");

                    Script.AppendLine("	COMMIT TRANSACTION;");
                    Script.AppendLine("END TRY");
                    Script.AppendLine("BEGIN CATCH");
                    Script.AppendLine("	ROLLBACK TRANSACTION;");
                    Script.AppendLine("END CATCH");
                }


                return Script.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.GetListaRFCGeneral69: " + ex.Message);
            }
        }

        /// <summary>
        /// Crear la función para formatear fecha
        /// </summary>
        public void CreateDefaultFuctionFormatDate()
        {
            try
            {
                StringBuilder Scripts = new StringBuilder();
                // When the function already exists, nothing is executed.
                if (SqlHelper.StoreProcedureExists("getFormattedDateA69")) Scripts.AppendLine("ALTER FUNCTION [dbo].[getFormattedDateA69] @DateValue AS NVARCHAR(100)");
                else
                {
                    // The header ends at BEGIN, so the resource text must supply the rest of the
                    // body, including its RETURN and the closing END.
                    Scripts.AppendLine("CREATE FUNCTION [dbo].[getFormattedDateA69] (@DateValue AS NVARCHAR(100))");
                    Scripts.AppendLine("RETURNS VARCHAR(50)");
                    Scripts.AppendLine("AS");
                    Scripts.AppendLine("BEGIN");
                    // The function body comes from the resources and is appended after BEGIN.
                    Scripts.AppendLine(Properties.Resources.getFormattedDateA69.ToString());
                    // The CREATE runs through ConnectionString, so the function is created in that
                    // database under the dbo schema.
                    SqlHelper.ExecuteNonQuery(Scripts.ToString(), ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw (new Exception(String.Format("CLS_Articulo69DAL.CreateDefaultFuctionFormatDate: {0}", ex.Message)));
            }
        }

        /// <summary>
        /// Mostrar el grid inicial de 69
        /// </summary>
        /// <param name="Origen">Origen UI</param>
        /// <param name="Verificar">Proceso UI</param>
        /// <returns>Datatable que muestra grid</returns>
        public DataTable LoadGridIndidualA69(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                // @VERIFICAR and @ORIGEN are the names the grid scripts built in this class branch
                // on: @VERIFICAR 0 rebuilds the verification results, and @ORIGEN 0, 1 or another
                // value selects both catalogs, suppliers only or clients only.
                Hashtable Parameters = new Hashtable();
                // Unlike the general load, the enum is passed to the procedure without conversion
                // to int.
                Parameters.Add("@VERIFICAR", Verificar);
                // The origin goes over as the enum's integer value, the same conversion the
                // general load and InsertBookA69 use.
                Parameters.Add("@ORIGEN", Convert.ToInt32(Origen));

                // The procedure needs #RFCS and #LN69_TMP on this same connection, so the
                // connection is passed in rather than a connection string.
                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetLoadIndividualA69", Parameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw (new Exception(String.Format("CLS_Articulo69DAL.LoadGridIndidualA69: {0}", ex.Message)));
            }
        }

        /// <summary>
        /// Metodo que muestra carga General de Articulo 69
        /// </summary>
        /// <param name="Verificar">Proceso que se realiza</param>
        /// <param name="TipoVerificacion">Tipo de verificacion</param>
        /// <param name="Origen">Origen de la carga</param>
        /// <returns>Datatable</returns>
        public DataTable LoadGridGeneralA69(CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.OriginType Origen, SqlConnection Connection)
        {
            try
            {
                Hashtable Parameters = new Hashtable();

                // Both enums go over as integers. The caller's open connection is passed through,
                // so any session temp tables the caller created stay available to the procedure.
                Parameters.Add("@VERIFICAR", Convert.ToInt32(Verificar));
                Parameters.Add("@ORIGEN", Convert.ToInt32(Origen));

                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetLoadGeneralA69", Parameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw (new Exception(String.Format("CLS_Articulo69DAL.LoadGridGeneralA69: {0}", ex.Message)));
            }
        }

        /// <summary>
        /// Modificar estructura de datos
        /// </summary>
        /// <returns></returns>
        public int AlaterBook69()
        {
            DataTable Dt_Result = new DataTable();
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                StringBuilder Script = new StringBuilder();
                // The register table is resolved into the shared field. An empty result returns 0
                // without sending anything to the database.
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // OBJECT_ID returns NULL when the table is missing, so the ALTERs are skipped
                    // instead of failing.
                    Script.AppendLine("IF OBJECT_ID('" + HeaderTableName + "') IS NOT NULL");
                    Script.AppendLine("BEGIN");
                    // The date and Persona columns are widened to nvarchar(500). Because they are
                    // stored as text, a published date can keep its original format.
                    Script.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaInicial nvarchar(500)");
                    Script.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaPublicacion nvarchar(500)");
                    Script.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaListaSAT nvarchar(500)");
                    Script.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaActualizacionLista nvarchar(500)");
                    Script.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN Persona nvarchar(500)");
                    Script.AppendLine("END");
                    // The whole IF block is sent as one batch on ConnectionString. It can be run
                    // again, since each ALTER only sets the same type a second time.
                    return SqlHelper.ExecuteNonQuery(Script.ToString(), ConnectionString);
                }
                else return 0;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.AlaterBook69: " + ex.Message);
            }
        }

        /// <summary>
        /// SP_BL_InsertBookA69
        /// </summary>
        /// <param name="FromCHK"></param>
        public void VerifyDefaultProceduresA69(bool FromCHK)
        {
            try
            {
                // Funciones is used only to check whether the procedure already exists, so the
                // script can be turned from CREATE into ALTER.
                BusinessLayer.Funciones.Funciones VerifyFunct = new BusinessLayer.Funciones.Funciones();
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                string HeaderTableNameClientes = MaestraDal.GetHeaderTableName("eClient");
                string HeaderTableNameProveedores = MaestraDal.GetHeaderTableName("eSupplier");
                // The LN69 table name fills the @Local_A placeholder, and the three names above
                // fill @RFCARTICULO69, @CLIENT and @PROVEEDOR.
                string HeaderTableNameLocal = MaestraDal.GetHeaderTableName("LN69");
                string Script = string.Empty;

                // FromCHK selects the fixed script shipped in resources. Otherwise the procedure
                // is generated from the XML field layout.
                if (FromCHK) Script = Properties.Resources.SP_BL_InsertBookA69.ToString();
                else Script = ProcedureInsertBookA69();

                // The template uses @-prefixed placeholders for the physical table names. They are
                // replaced textually before execution, so the placeholders must not collide with
                // real T-SQL variables in the template.
                Script = Script.Replace("@RFCARTICULO69", HeaderTableName);
                // string.Replace is ordinal and case-sensitive and replaces every occurrence. If a
                // lookup returns an empty or null name, the placeholder simply disappears from the
                // text, the execution at the end fails with a SQL error, and the catch rethrows
                // it.
                Script = Script.Replace("@CLIENT", HeaderTableNameClientes);
                Script = Script.Replace("@PROVEEDOR", HeaderTableNameProveedores);
                Script = Script.Replace("@Local_A", HeaderTableNameLocal);
                // #LN69_TMP is a session temp table. The procedure only works when it runs on a
                // connection where that table, and #RFCS, already exist.
                Script = Script.Replace("@WS_A", "#LN69_TMP");

                // If the procedure already exists, CREATE would fail, so the script is turned into
                // ALTER.
                if (VerifyFunct.VerifyIfStoredExists("SP_BL_InsertBookA69", ConnectionString))
                    Script = Script.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

                // The CREATE or ALTER runs on a fresh connection from ConnectionString. That works
                // even though #RFCS and #LN69_TMP do not exist there, because SQL Server resolves
                // missing object names only when the procedure runs, which is when InsertBookA69
                // calls it.
                SqlHelper.ExecuteNonQuery(Script, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.VerifyDefaultProceduresA69: " + ex.Message);
            }

        }

        /// <summary>
        /// Procedimiento utilizado para verificar los RFCs de la lista negra 69
        /// </summary>
        /// <returns></returns>
        public string ProcedureInsertBookA69()
        {
            try
            {
                // The general configuration supplies DirDescargaXML, the folder the field layout
                // is read from.
                CLS_ConfiguracionLNBAL BalConfig = new CLS_ConfiguracionLNBAL();
                CLS_ConfiguracionLNInfo Config = new CLS_ConfiguracionLNInfo();
                Config = BalConfig.GetGeneralConfigInfo();

                DataSet ConigXML = new DataSet();
                // The layout file is read from the configured download folder. A missing file
                // makes ReadXml throw, and the error surfaces through the catch below.
                ConigXML.ReadXml(Config.DirDescargaXML + @"\BlackList_A69_Local.xml");

                string TipoDatoText = string.Empty;
                string FieldName = string.Empty;
                string FieldWs = string.Empty;
                string ValuesList = string.Empty;
                string Filtros = string.Empty;
                string listColumnsWs = string.Empty;
                string ValuesNull = string.Empty;
                string ListaColumnasUpdate = string.Empty;


                // Each Field row of the XML layout contributes to four lists. FieldName feeds the
                // #RESULT columns and ValuesList the values inserted from the download.
                // listColumnsWs and FieldWs take only non-excluded download columns. ValuesNull
                // holds the stored column names used for reading and inserting.
                foreach (DataRow xml in ConigXML.Tables["Field"].Rows)
                {
                    // TamanioTexto is filled only for TEXTO fields that have a FieldSize, so a
                    // TEXTO field needs one: without it, the type text becomes NVARCHAR() and
                    // creating the procedure fails.
                    string TamanioTexto = string.Empty;
                    if (!string.IsNullOrEmpty(xml["FieldSize"].ToString()))
                    {
                        // A FieldSize that is neither MAX nor an integer makes Convert.ToInt32
                        // throw, and the whole generation stops in the catch below.
                        if (xml["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            // Explicit NVARCHAR lengths stop at 4000, so a larger size, or "MAX",
                            // becomes NVARCHAR(MAX). Example: FieldSize 8000 becomes
                            // NVARCHAR(MAX), and 500 becomes NVARCHAR(500).
                            if (xml["FieldSize"].ToString().ToUpper() == "MAX") TamanioTexto = "MAX";
                            else if (Convert.ToInt32(xml["FieldSize"].ToString()) > 4000) TamanioTexto = "MAX";
                            else TamanioTexto = xml["FieldSize"].ToString();

                        }
                    }

                    //Obtenermos Tipo de Datos
                    if (xml["FieldType"].ToString().ToUpper() == "TEXTO") TipoDatoText = "NVARCHAR(" + TamanioTexto + ")";
                    // FieldType is uppercased before each comparison, so Fecha, FECHA and fecha
                    // all map to DATETIME. A type outside these four leaves TipoDatoText empty,
                    // and the field's column is then written with no type.
                    if (xml["FieldType"].ToString().ToUpper() == "FECHA") TipoDatoText = "DATETIME";
                    if (xml["FieldType"].ToString().ToUpper() == "BIT") TipoDatoText = "BIT";
                    if (xml["FieldType"].ToString().ToUpper() == "NUMERO") TipoDatoText = "INT";


                    // Every Field row adds a #RESULT column, named after FieldName and in XML
                    // order. Example: rows RFC (TEXTO, size 13) and FECHAINICIAL (FECHA) add [RFC]
                    // NVARCHAR(13),[FECHAINICIAL] DATETIME, and the trailing comma is cut off
                    // later.
                    FieldName = FieldName + "[" + xml["FieldName"].ToString() + "] " + TipoDatoText + ",";
                    // These columns are left out of the update list. Identity fields and the
                    // status fields set by users are not overwritten from the download.
                    if (xml["FieldName"].ToString().ToUpper() != "RFC" && xml["FieldName"].ToString().ToUpper() != "RAZONSOCIAL"
                        && xml["FieldName"].ToString().ToUpper() != "TIPO"
                        && xml["FieldName"].ToString().ToUpper() != "ESTATUSINVESTIGACION"
                        && xml["FieldName"].ToString().ToUpper() != "FECHAVALIDACIONRFC"
                        && xml["FieldName"].ToString().ToUpper() != "USUARIOCAMBIOESTATUS")
                    {
                        if (string.IsNullOrEmpty(ListaColumnasUpdate)) ListaColumnasUpdate = "A69." + xml["FieldName"].ToString() + " = A." + xml["FieldName"].ToString();
                        else ListaColumnasUpdate = ListaColumnasUpdate + ",A69." + xml["FieldName"].ToString() + " = A." + xml["FieldName"].ToString();

                    }

                    // Exclude is compared as text. Only the exact value "0" adds the field to the
                    // download-column lists, and "1" triggers the default value below; any other
                    // text does neither of these.
                    if (xml["Exclude"].ToString() == "0")
                    {
                        //Obtenermos Tipo de Datos
                        if (xml["FieldType"].ToString().ToUpper() == "TEXTO") TipoDatoText = "NVARCHAR(" + TamanioTexto + ")";
                        if (xml["FieldType"].ToString().ToUpper() == "FECHA") TipoDatoText = "DATETIME";
                        if (xml["FieldType"].ToString().ToUpper() == "BIT") TipoDatoText = "BIT";
                        if (xml["FieldType"].ToString().ToUpper() == "NUMERO") TipoDatoText = "INT";

                        // listColumnsWs uses the FieldWS names, so #TMP69 takes the download
                        // table's column names rather than the register's.
                        listColumnsWs = listColumnsWs + "[" + xml["FieldWS"].ToString() + "] " + TipoDatoText + ",";
                        FieldWs = FieldWs + "LN." + xml["FieldWS"].ToString() + ",";
                    }
                    // A field with no download column, or one marked Exclude = 1, gets a type
                    // default instead of a value: '' for text, null for dates, 0 for numbers and
                    // bits. ISARTICULO69 is the one exception and gets 1. ORIGEN always comes from
                    // the candidate list (R).
                    if ((string.IsNullOrEmpty(xml["FieldWS"].ToString()) || xml["Exclude"].ToString() == "1") && xml["FieldName"].ToString().ToUpper() != "ORIGEN")
                    {
                        if (xml["FieldType"].ToString().ToUpper() == "TEXTO") ValuesList = ValuesList + "'',";
                        if (xml["FieldType"].ToString().ToUpper() == "FECHA") ValuesList = ValuesList + "null,";
                        if (xml["FieldType"].ToString().ToUpper() == "BIT")
                        {
                            // Every row written by this procedure is marked as an Article 69
                            // match.
                            if (xml["FieldName"].ToString().ToUpper() == "ISARTICULO69") ValuesList = ValuesList + "1,";
                            else ValuesList = ValuesList + "0,";
                        }
                        if (xml["FieldType"].ToString().ToUpper() == "NUMERO") ValuesList = ValuesList + "0,";
                    }
                    else if (xml["FieldName"].ToString().ToUpper() == "ORIGEN") ValuesList = ValuesList + "R." + xml["FieldName"].ToString() + ",";
                    else
                        ValuesList = ValuesList + "LN." + xml["FieldWS"].ToString() + ",";
                    if (!string.IsNullOrEmpty(xml["FieldName"].ToString()))
                    {
                        //Obtenermos Tipo de Datos
                        if (xml["FieldType"].ToString().ToUpper() == "TEXTO") TipoDatoText = "NVARCHAR(" + TamanioTexto + ")";
                        if (xml["FieldType"].ToString().ToUpper() == "FECHA") TipoDatoText = "DATETIME";
                        if (xml["FieldType"].ToString().ToUpper() == "BIT") TipoDatoText = "BIT";
                        if (xml["FieldType"].ToString().ToUpper() == "NUMERO") TipoDatoText = "INT";

                        // ValuesNull keeps the register's own column names. It is later turned
                        // into the insert column list (LN. removed) and into the values read from
                        // #RESULT (LN. becomes R1.), so its entries must stay in the same order as
                        // FieldName.
                        ValuesNull = ValuesNull + "LN." + xml["FieldName"].ToString() + ",";
                    }
                    // The type is cleared so that a field with an unknown FieldType does not
                    // inherit the previous field's type.
                    TipoDatoText = string.Empty;
                }

                // Each list ends with a trailing comma, which is cut off here. The XML must
                // contain at least one Field row; otherwise Substring gets a negative length and
                // throws.
                FieldName = FieldName.Substring(0, FieldName.Length - 1).ToUpper();
                // FieldWs is trimmed the same way, so at least one field must also have Exclude =
                // 0. Otherwise this Substring throws even when Field rows exist.
                FieldWs = FieldWs.Substring(0, FieldWs.Length - 1).ToUpper();
                // ToUpper also turns the default null into NULL and uppercases the column names in
                // the generated text; it does not change any data values.
                ValuesList = ValuesList.Substring(0, ValuesList.Length - 1).ToUpper();
                ValuesNull = ValuesNull.Substring(0, ValuesNull.Length - 1).ToUpper();
                string Result = string.Empty;
                StringBuilder Procedure = new StringBuilder();
                // The text always starts with CREATE PROCEDURE. VerifyDefaultProceduresA69 fills
                // in the table-name placeholders and switches this to ALTER when the procedure
                // already exists.
                Procedure.AppendLine("CREATE PROCEDURE [dbo].[SP_BL_InsertBookA69]");
                Procedure.AppendLine("@USUARIO NVARCHAR(50),");
                // @ORIGEN is declared as text. InsertBookA69 sends an integer, which arrives as
                // text such as '1'. The comparisons with 0 and 1 below convert it back to a
                // number, because int takes precedence over nvarchar; a non-numeric value would
                // make that conversion fail.
                Procedure.AppendLine("@ORIGEN NVARCHAR(50)");
                Procedure.AppendLine("");
                Procedure.AppendLine("AS");
                Procedure.AppendLine("BEGIN");
                Procedure.AppendLine("/* @ORIGEN");
                Procedure.AppendLine("ALL = 0");
                Procedure.AppendLine("SUPPLIERS = 1 ");
                Procedure.AppendLine("CLIENTS = 2*/");
                Procedure.AppendLine("/*");
                Procedure.AppendLine("@VERIFICAR");
                Procedure.AppendLine("0= VERIFICACION");
                Procedure.AppendLine("1= CARGAR GRID INICIO");
                Procedure.AppendLine("*/");
                Procedure.AppendLine("");
                Procedure.AppendLine("BEGIN TRY");
                Procedure.AppendLine("	BEGIN TRANSACTION;");
                Procedure.AppendLine("");
                Procedure.AppendLine("	DECLARE @NUM_DOC_TOP NUMERIC(9, 0)");
                Procedure.AppendLine("	DECLARE @RFC NVARCHAR(50)");
                Procedure.AppendLine("	DECLARE @TIPO NVARCHAR(50)");
                Procedure.AppendLine("	DECLARE @ORIGENLN NVARCHAR(50)");
                Procedure.AppendLine("	DECLARE @PERSONA NVARCHAR(1000)");
                Procedure.AppendLine("	DECLARE @FECHAINICIAL NVARCHAR(100)");
                Procedure.AppendLine("	DECLARE @FECHAPUBLICACION NVARCHAR(100)");
                Procedure.AppendLine("	DECLARE @CONT INT ");
                Procedure.AppendLine("	DECLARE @FECHAVERIFICACION DATETIME");
                Procedure.AppendLine("	SET @FECHAVERIFICACION = GETDATE()");
                // This is the register key for RFCARTICULO69. Both the inserted rows and the folio
                // counter are tied to it.
                Procedure.AppendLine("	DECLARE @CVE_BLOQ INTEGER = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCARTICULO69' AND ESTATUS='A' )");
                Procedure.AppendLine("	");
                Procedure.AppendLine("	CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                Procedure.AppendLine("	");
                // The origin branches match the individual grid script: both catalogs for 0,
                // suppliers for 1 and clients otherwise, each followed by blank-origin rows for
                // candidates found in neither. Here the catalog joins already drop the generic
                // RFCs.
                Procedure.AppendLine("	IF (@ORIGEN=0) BEGIN");
                Procedure.AppendLine("		INSERT INTO #RFCTMP");
                Procedure.AppendLine("		SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                Procedure.AppendLine("		INNER JOIN @CLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                Procedure.AppendLine("");
                Procedure.AppendLine("		INSERT INTO #RFCTMP");
                // An RFC in both catalogs gets both a CLIENTES and a PROVEEDORES row. #RESULT can
                // therefore hold it twice, and the final summary counts it under each origin.
                Procedure.AppendLine("		SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                Procedure.AppendLine("		INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                Procedure.AppendLine("");
                Procedure.AppendLine("		INSERT INTO #RFCTMP");
                Procedure.AppendLine("		SELECT R1.RFC,'',''	FROM #RFCS R1");
                Procedure.AppendLine("		LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("		WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                Procedure.AppendLine("	END");
                Procedure.AppendLine("	ELSE BEGIN");
                Procedure.AppendLine("		IF (@ORIGEN=1) BEGIN");
                Procedure.AppendLine("			INSERT INTO #RFCTMP");
                Procedure.AppendLine("			SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                Procedure.AppendLine("			INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                Procedure.AppendLine("");
                Procedure.AppendLine("			INSERT INTO #RFCTMP");
                Procedure.AppendLine("			SELECT R1.RFC,'',''	FROM #RFCS R1");
                Procedure.AppendLine("			LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("			WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                Procedure.AppendLine("		END");
                Procedure.AppendLine("		ELSE BEGIN");
                Procedure.AppendLine("		     INSERT INTO #RFCTMP");
                Procedure.AppendLine("		     SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                Procedure.AppendLine("		     INNER JOIN @CLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                Procedure.AppendLine("");
                Procedure.AppendLine("			INSERT INTO #RFCTMP");
                Procedure.AppendLine("			SELECT R1.RFC,'',''	FROM #RFCS R1");
                Procedure.AppendLine("			LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("			WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                Procedure.AppendLine("		END");
                Procedure.AppendLine("	END");
                Procedure.AppendLine("");
                // Candidates added with a blank origin are not filtered by the joins, so this
                // delete is what drops the generic RFCs among them.
                Procedure.AppendLine("	DELETE FROM #RFCTMP where RFC in('XAXX010101000', 'XEXX010101000')");
                Procedure.AppendLine("");
                // @CONT counts every candidate RFC before matching. The final summary reports it
                // as TOTAL next to the number found.
                Procedure.AppendLine("	SET @CONT = (SELECT COUNT(*) FROM #RFCTMP)");
                // #RESULT and #RESULT2 share one layout: NUM_DOC followed by every XML field in
                // order. #TMP69 uses the download-column names instead.
                Procedure.AppendLine("	CREATE TABLE #RESULT (NUM_DOC [NUMERIC](9, 0), " + FieldName + ")");
                Procedure.AppendLine("	CREATE TABLE #RESULT2 (NUM_DOC [NUMERIC](9, 0), " + FieldName + ")");
                Procedure.AppendLine("	CREATE TABLE #TMP69 (NUM_DOC [NUMERIC](9, 0), " + listColumnsWs + ")");
                Procedure.AppendLine("	CREATE TABLE #RFCELIMINAR(NUM_DOC [NUMERIC](9, 0), RFC NVARCHAR(50), TIPO NVARCHAR(50))  ");
                Procedure.AppendLine("	CREATE TABLE #RFCDUPLICADOS([RFC] NVARCHAR(50), TOTAL INT,ORIGEN NVARCHAR(50),[TIPO] NVARCHAR(50),[PERSONA] NVARCHAR(1000),[FECHAINICIAL] NVARCHAR(100),[FECHAPUBLICACION] NVARCHAR(100))");
                Procedure.AppendLine("");
                Procedure.AppendLine("    INSERT INTO #RESULT");
                // ValuesList is built from the XML field list. Its columns follow the FieldName
                // order of #RESULT.
                Procedure.AppendLine("    SELECT 0, " + ValuesList);
                // The LEFT JOIN combined with the WHERE on LN.DESCARGADO and LN.ELIMINADO keeps
                // only RFCs found among downloaded, non-deleted list entries.
                Procedure.AppendLine("    FROM #RFCTMP R LEFT OUTER JOIN @WS_A LN ON R.RFC COLLATE DATABASE_DEFAULT = LN.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("    WHERE ISNULL(LN.DESCARGADO,0) =1 AND ISNULL(LN.ELIMINADO,0) =0");
                Procedure.AppendLine("");
                // This collects stored matches that no longer appear in the current download with
                // the same RFC, TIPO, PERSONA, FECHAINICIAL and FECHAPUBLICACION. Those rows are
                // the ones negated further down.
                Procedure.AppendLine("	INSERT INTO #RFCELIMINAR");
                Procedure.AppendLine("	SELECT A69.NUM_DOC , A69.RFC, A69.TIPO");
                Procedure.AppendLine("	FROM @RFCARTICULO69 A69");
                Procedure.AppendLine("	LEFT OUTER JOIN #RESULT R ON");
                // A NULL in any of the compared columns never equals anything. A stored row with
                // such a NULL therefore always lands in #RFCELIMINAR and is negated below, even
                // when the download still lists it.
                Procedure.AppendLine("	R.RFC COLLATE DATABASE_DEFAULT= A69.RFC COLLATE DATABASE_DEFAULT AND R.TIPO COLLATE DATABASE_DEFAULT =A69.TIPO COLLATE DATABASE_DEFAULT AND R.PERSONA COLLATE DATABASE_DEFAULT = A69.PERSONA COLLATE DATABASE_DEFAULT AND");
                Procedure.AppendLine("	R.FECHAINICIAL COLLATE DATABASE_DEFAULT = A69.FECHAINICIAL COLLATE DATABASE_DEFAULT AND R.FECHAPUBLICACION COLLATE DATABASE_DEFAULT = A69.FECHAPUBLICACION");
                Procedure.AppendLine("	WHERE R.RFC IS NULL AND A69.NUM_DOC >0");
            
                Procedure.AppendLine("");
                Procedure.AppendLine("	IF ((SELECT COUNT(*) @RFCARTICULO69)>0) BEGIN");
                Procedure.AppendLine("		/*OBTENER UN UNICO REGISTRO DE CADA RFC*/");
                // Every live stored row is copied, not one per RFC as the inline note says, so an
                // RFC can have several rows in #RESULT2. The INSERT has no column list, so
                // ValuesNull must supply exactly one value per FieldName column; this holds only
                // when every Field row has a FieldName.
                Procedure.AppendLine("		INSERT INTO #RESULT2 "); 
                Procedure.AppendLine("		SELECT LN.NUM_DOC," + ValuesNull);
                Procedure.AppendLine("		FROM @RFCARTICULO69 LN WHERE ln.NUM_DOC >0 ");
                Procedure.AppendLine("");
                // The investigation status and the user who changed it come from the stored rows.
                // This way a new verification does not reset a status set by hand.
                Procedure.AppendLine("		/*ACTUALIZAR ESTATUS DE INVESTIGACION*/");
                Procedure.AppendLine("		UPDATE  R1");
                Procedure.AppendLine("		SET R1.ESTATUSINVESTIGACION = R2.ESTATUSINVESTIGACION, R1.USUARIOCAMBIOESTATUS = R2.USUARIOCAMBIOESTATUS");
                Procedure.AppendLine("				FROM #RESULT R1");
                Procedure.AppendLine("				INNER JOIN #RESULT2 R2");
                Procedure.AppendLine("				ON R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("				WHERE R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("	END");

                Procedure.AppendLine("");
                // Records are never deleted. Negating NUM_DOC hides a row from every reader,
                // because every query in this class filters on NUM_DOC > 0. The rows hidden here
                // are the stored matches collected in #RFCELIMINAR.
                Procedure.AppendLine("	UPDATE A69 SET A69.NUM_DOC= A69.NUM_DOC *-1 FROM @RFCARTICULO69 A69");
                // The WHERE condition A.NUM_DOC = A69.NUM_DOC narrows the LEFT JOIN to an inner
                // match, so only rows listed in #RFCELIMINAR change. Example: NUM_DOC 40 becomes
                // -40.
                Procedure.AppendLine("	LEFT OUTER JOIN #RFCELIMINAR A ON A.NUM_DOC = A69.NUM_DOC");
                Procedure.AppendLine("	WHERE A69.NUM_DOC >0 AND A.NUM_DOC = A69.NUM_DOC");
                Procedure.AppendLine("");

                // The insert happens only when #RESULT2 holds no identical live row. Re-running a
                // verification with unchanged data therefore adds nothing.
                Procedure.AppendLine("	/*INSERTAR NUEVOS REGISTROS*/");
                // FHA_ALTA here is the same @FECHAVERIFICACION value that the folio update at the
                // end matches on. If the two values differ, the new rows keep a NULL NUM_DOC.
                Procedure.AppendLine("	INSERT INTO @RFCARTICULO69(CVE_BLOQ,FHA_ALTA,USUARIO," + ValuesNull.Replace("LN.", "") + ")");
                // FECHAVALIDACIONRFC is overwritten with this run's timestamp. Every other column
                // is copied from #RESULT.
                Procedure.AppendLine("	SELECT @CVE_BLOQ,@FECHAVERIFICACION,@USUARIO," + ValuesNull.Replace("LN.", "R1.").Replace("R1.FECHAVALIDACIONRFC", "@FECHAVERIFICACION").Replace("LN.FECHAVALIDACIONRFC", "@FECHAVERIFICACION"));
                Procedure.AppendLine("	FROM #RESULT R1");
                Procedure.AppendLine("	LEFT JOIN #RESULT2 T2");
                // ORIGEN is not among the match columns. A stored row that differs from the new
                // one only in origin still counts as present, and nothing is inserted for it.
                Procedure.AppendLine("	ON T2.RFC COLLATE DATABASE_DEFAULT = R1.RFC COLLATE DATABASE_DEFAULT AND T2.TIPO COLLATE DATABASE_DEFAULT = R1.TIPO COLLATE DATABASE_DEFAULT AND");
                Procedure.AppendLine("	T2.PERSONA COLLATE DATABASE_DEFAULT= R1.PERSONA COLLATE DATABASE_DEFAULT AND T2.FECHAINICIAL COLLATE DATABASE_DEFAULT= R1.FECHAINICIAL COLLATE DATABASE_DEFAULT AND T2.FECHAPUBLICACION COLLATE DATABASE_DEFAULT= R1.FECHAPUBLICACION COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("	WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                Procedure.AppendLine("");

                Procedure.AppendLine("	/*ACTUALIZAR NUM_DOC*/");
                Procedure.AppendLine("	DECLARE @NUM_DOC NUMERIC(9,0);");
                // If no row was inserted, the UPDATE below changes nothing, @NUM_DOC keeps FOL_ACT
                // - 1, and FOL_ACT is written back unchanged. Example: FOL_ACT 100 gives @NUM_DOC
                // 99, and 99 + 1 stores 100 again.
                Procedure.AppendLine("	SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ AND ESTATUS='A')-1)");
                // This assigns consecutive folios to the rows inserted in this run: it matches
                // NUM_DOC IS NULL plus this run's FHA_ALTA, and each row takes @NUM_DOC + 1
                // through the variable. MAXDOP 1 keeps the assignment on a single thread. Example:
                // FOL_ACT = 100 gives a starting @NUM_DOC of 99, so three new rows receive 100,
                // 101 and 102.
                Procedure.AppendLine("	UPDATE @RFCARTICULO69 SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAVERIFICACION OPTION(MAXDOP 1);");
                // @NUM_DOC now holds the last folio handed out, so FOL_ACT moves to the next free
                // one. In the example, 102 + 1 = 103.
                Procedure.AppendLine("	UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ;");
                Procedure.AppendLine("");
                Procedure.AppendLine("    /*BUSCAR REGISTROS DUPLICADOS*/");
                Procedure.AppendLine("	INSERT INTO #RFCDUPLICADOS");
                // #RFCDUPLICADOS gets one row, with its member count, per live group of RFC, TIPO,
                // ORIGEN, PERSONA and both dates that has more than one member.
                Procedure.AppendLine("	SELECT RFC,COUNT(RFC),ORIGEN,TIPO,PERSONA,FECHAINICIAL , FECHAPUBLICACION  FROM @RFCARTICULO69");
                Procedure.AppendLine("	WHERE NUM_DOC >0 GROUP BY RFC,TIPO,ORIGEN,PERSONA,FECHAINICIAL , FECHAPUBLICACION HAVING COUNT(RFC) >1");
                Procedure.AppendLine("");
                // For each group with more than one live row, the newest row by FHA_ALTA stays and
                // the others are negated. Afterwards only one live row is left per RFC, ORIGEN,
                // TIPO, PERSONA and date pair.
                Procedure.AppendLine("	DECLARE DELETE_CURSOR CURSOR ");
                Procedure.AppendLine("	FOR");
                Procedure.AppendLine("	SELECT RFC,ORIGEN,TIPO,PERSONA,FECHAINICIAL, FECHAPUBLICACION FROM #RFCDUPLICADOS");
                Procedure.AppendLine("	OPEN DELETE_CURSOR ");
                Procedure.AppendLine("	FETCH NEXT FROM DELETE_CURSOR INTO @RFC,@ORIGENLN,@TIPO,@PERSONA,@FECHAINICIAL, @FECHAPUBLICACION");
                Procedure.AppendLine("	WHILE @@FETCH_STATUS = 0 ");
                Procedure.AppendLine("	BEGIN");
                // Worked example: three live rows in one group, with NUM_DOC 5, 9 and 12, where 12
                // has the latest FHA_ALTA, leave 12 live and turn 5 and 9 into -5 and -9.
                Procedure.AppendLine("	    SELECT TOP 1 @NUM_DOC_TOP= NUM_DOC FROM @RFCARTICULO69");
                // GROUP BY puts NULLs together, but these equalities never match a NULL. A
                // duplicate group with a NULL in any key column therefore keeps all its rows live.
                Procedure.AppendLine("		WHERE NUM_DOC >0 AND RFC = @RFC AND ORIGEN = @ORIGENLN AND TIPO =@TIPO AND PERSONA =@PERSONA AND FECHAINICIAL = @FECHAINICIAL AND FECHAPUBLICACION = @FECHAPUBLICACION");
                Procedure.AppendLine("		ORDER BY FHA_ALTA DESC");
                Procedure.AppendLine("");
                Procedure.AppendLine("		UPDATE @RFCARTICULO69 SET NUM_DOC = NUM_DOC *-1");
                Procedure.AppendLine("		WHERE NUM_DOC >0 AND RFC = @RFC AND ORIGEN = @ORIGENLN AND TIPO =@TIPO AND PERSONA =@PERSONA AND FECHAINICIAL = @FECHAINICIAL AND FECHAPUBLICACION = @FECHAPUBLICACION  AND NUM_DOC <> @NUM_DOC_TOP");
                Procedure.AppendLine("");
                Procedure.AppendLine("	    FETCH NEXT FROM DELETE_CURSOR INTO @RFC,@ORIGENLN,@TIPO,@PERSONA,@FECHAINICIAL, @FECHAPUBLICACION");
                Procedure.AppendLine("	END");
                Procedure.AppendLine("	CLOSE DELETE_CURSOR");
                Procedure.AppendLine("	DEALLOCATE DELETE_CURSOR ");
                Procedure.AppendLine("");
                // Char(34) is the double quote. It is removed from RAZONSOCIAL on every live row.
                Procedure.AppendLine("	UPDATE @RFCARTICULO69 SET ORIGEN = UPPER(ORIGEN), RAZONSOCIAL =REPLACE(RAZONSOCIAL, Char(34), '') WHERE NUM_DOC >0");
                Procedure.AppendLine("");
                // The list dates are taken from the downloaded table #LN69_TMP, matched on RFC and
                // TIPO. That table must therefore exist in the session that runs the procedure.
                Procedure.AppendLine("	UPDATE  R1");
                // Both list dates are overwritten on every live row whose RFC and Tipo appear in
                // #LN69_TMP, not only on rows inserted in this run. If several download rows match
                // one register row, SQL Server uses one of them.
                Procedure.AppendLine("	SET R1.FechaListaSAT = R2.FHA_CAMBIO_SAT,R1.FechaActualizacionLista = R2.FHA_CAMBIO_DOC");
                Procedure.AppendLine("	FROM @RFCARTICULO69 R1");
                Procedure.AppendLine("	INNER JOIN #LN69_TMP R2");
                Procedure.AppendLine("	ON R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT AND R1.Tipo COLLATE DATABASE_DEFAULT = R2.TIPO COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("	WHERE R1.NUM_DOC >0");
                Procedure.AppendLine("");
                // There is one summary row per ORIGEN. TOTAL is the same @CONT in every row, and
                // ENCONTRADOS counts distinct RFCs matched for that origin.
                Procedure.AppendLine("	SELECT @CONT  AS TOTAL, COUNT(DISTINCT RFC) AS ENCONTRADOS,UPPER(ORIGEN) FROM #RESULT");
                // When nothing matched, GROUP BY yields no rows at all, so the caller gets an
                // empty table instead of a zero count.
                Procedure.AppendLine("	GROUP BY ORIGEN");
                Procedure.AppendLine("");
                Procedure.AppendLine("	DROP TABLE #TMP69");
                Procedure.AppendLine("	DROP TABLE #RESULT");
                Procedure.AppendLine("	DROP TABLE #RFCTMP");
                Procedure.AppendLine("	DROP TABLE #RESULT2");
                Procedure.AppendLine("	DROP TABLE #RFCDUPLICADOS");
                Procedure.AppendLine("	DROP TABLE #RFCELIMINAR");
                Procedure.AppendLine("	COMMIT TRANSACTION;");
                Procedure.AppendLine("END TRY");
                Procedure.AppendLine("BEGIN CATCH");
                Procedure.AppendLine("	ROLLBACK TRANSACTION;");
                // THROW rethrows the original error after the rollback, so InsertBookA69 receives
                // it and wraps it in its own exception.
                Procedure.AppendLine("	THROW;");
                Procedure.AppendLine("END CATCH");
                Procedure.AppendLine("END");

                // Only the text is returned. VerifyDefaultProceduresA69 fills the placeholders and
                // executes it.
                return Procedure.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.ProcedureInsertBookA69: " + ex.Message);
            }
        }

        /// <summary>
        /// Ejecutar el proceso de verificacion de 69
        /// </summary>
        /// <param name="Origen">Origen de los RFCs a verificar</param>
        /// <param name="Usuario">Usuario que realiza verificacion</param>
        /// <returns></returns>
        public DataTable InsertBookA69(CLS_Enums_Info.OriginType Origen, string Usuario, SqlConnection Connection)
        {
            try
            {
                // Runs SP_BL_InsertBookA69 on the caller's connection, which must already hold
                // #RFCS and #LN69_TMP. With the generated procedure, the returned table holds one
                // TOTAL and ENCONTRADOS row per origin.
                Hashtable Parameters = new Hashtable();
                // Usuario becomes the USUARIO value of every register row that this run inserts.
                Parameters.Add("@USUARIO", Usuario);
                Parameters.Add("@ORIGEN", Convert.ToInt32(Origen));

                return SqlHelper.GetTableFromStoredProcedure("SP_BL_InsertBookA69", Parameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.InsertBookA69: " + ex.Message);
            }
        }

        /// <summary>
        /// Obtener la lista de negra
        /// </summary>
        /// <param name="ConexionSucursales"></param>
        /// <param name="Empresa"></param>
        /// <param name="Division"></param>
        /// <param name="OriginType"></param>
        /// <param name="DivisionOrigen"></param>
        /// <returns></returns>
        public DataTable GetRFCSListaNegra(string ConexionSucursales, string Empresa, string Division, CLS_Enums_Info.OriginType OriginType, string DivisionOrigen)
        {
            DataTable dt_RFCListaNegra = new DataTable();
            StringBuilder Script = new StringBuilder();
            try
            {
                // Both the table-name lookup and the query run on ConexionSucursales, not on this
                // instance's ConnectionString, so the register that is read is the one behind that
                // connection.
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA() { ConnectionString = ConexionSucursales };
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                string WhereTemp = string.Empty;
                // Any origin other than suppliers or clients selects both.
                switch (OriginType)
                {
                    case CLS_Enums_Info.OriginType.Proveedores: WhereTemp = " and Origen = 'Proveedores'"; break;
                    case CLS_Enums_Info.OriginType.Clientes: WhereTemp = " and Origen = 'Clientes'"; break;
                    default: WhereTemp = " and Origen in('Proveedores','Clientes')"; break;
                }

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Quotes are doubled because these values are embedded as literals in the
                    // generated script.
                    string DivisionSegura = (Division ?? string.Empty).Replace("'", "''");
                    string DivisionOrigenSegura = (DivisionOrigen ?? string.Empty).Replace("'", "''");
                    string EmpresaSegura = (Empresa ?? string.Empty).Replace("'", "''");

                    // Division, DivisionOrigen and Empresa are constants repeated on every row;
                    // the other columns come from the register.
                    Script.AppendLine("create table #Articulo69 (Division nvarchar(500),DivisionOrigen nvarchar(500),Empresa nvarchar(2000), RFC nvarchar(30), RazonSocial nvarchar(2000),OrigenLN nvarchar(50), EstatusInvestigacion nvarchar(150), Tipo nvarchar(50), Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100), FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100),FechaCambio datetime, Usuario nvarchar(100))");
                    Script.AppendLine("declare @ID int");
                    Script.AppendLine("declare @RFC nvarchar(30)");
                    Script.AppendLine("set @ID =0");
                    Script.AppendLine("set @RFC =''");
                    // There is one pass per distinct live RFC, and each pass takes only the most
                    // recent row by FHA_ALTA.
                    Script.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    // WhereTemp filters both the RFC list and the per-RFC query, so an RFC stored
                    // only under another origin is skipped entirely.
                    Script.AppendLine("SELECT distinct rfc from " + HeaderTableName + " where num_doc>0 " + WhereTemp);
                    Script.AppendLine("OPEN #ListaNegra  ");
                    Script.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    Script.AppendLine("INTO @RFC");
                    Script.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    Script.AppendLine("BEGIN  ");
                    Script.AppendLine("insert into #Articulo69 ");
                    // Empty values are replaced for display: 'Sin Estatus' for the status and
                    // 'N/A' for the dates. FechaCambio and Usuario fall back to the creation date
                    // and the creating user when a row was never modified.
                    Script.AppendLine("select top 1 '" + DivisionSegura + "','" + DivisionOrigenSegura + "','" + EmpresaSegura + "',rfc,RazonSocial,Origen,CASE WHEN ISNULL(EstatusInvestigacion,'')='' THEN 'Sin Estatus' ELSE EstatusInvestigacion END,Tipo,Persona, CASE WHEN ISNULL(FechaInicial,'')='' THEN 'N/A' ELSE FechaInicial END,CASE WHEN ISNULL(FechaPublicacion,'')='' THEN 'N/A' ELSE FechaPublicacion END,CASE WHEN ISNULL(FechaListaSAT,'')='' THEN 'N/A' ELSE FechaListaSAT END,CASE WHEN ISNULL(FechaActualizacionLista,'')='' THEN 'N/A' ELSE FechaActualizacionLista END,case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end,case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end");
                    // TOP 1 with ORDER BY FHA_ALTA DESC keeps only the newest row. Example: an RFC
                    // with live rows for two different TIPO values appears once, with the TIPO of
                    // the more recent row.
                    Script.AppendLine("from " + HeaderTableName + " where num_doc>0 and RFC=@RFC " + WhereTemp + " order by FHA_ALTA desc");
                    Script.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    Script.AppendLine("END");
                    Script.AppendLine("CLOSE #ListaNegra");
                    Script.AppendLine("DEALLOCATE #ListaNegra ");
                    Script.AppendLine("select *  from #Articulo69");
                    Script.AppendLine("drop table #Articulo69");
                    dt_RFCListaNegra = SqlHelper.ExecuteDatatable(Script.ToString(), ConexionSucursales);
                }
                else
                {
                    // When no register table is configured, an empty table with the same columns
                    // is returned, so callers always get the schema.
                    Script.AppendLine("create table #Articulo69 (Division nvarchar(500),DivisionOrigen nvarchar(500),Empresa nvarchar(2000), RFC nvarchar(30), RazonSocial nvarchar(2000),OrigenLN nvarchar(50), EstatusInvestigacion nvarchar(150), Tipo nvarchar(50), Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100), FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100),FechaCambio datetime, Usuario nvarchar(100))");
                    Script.AppendLine("select *  from #Articulo69");
                    Script.AppendLine("drop table #Articulo69");
                    dt_RFCListaNegra = SqlHelper.ExecuteDatatable(Script.ToString(), ConexionSucursales);
                }

                return dt_RFCListaNegra;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.GetRFCSListaNegra: " + ex.Message);
            }
        }

        /// <summary>
        /// Metodo que concentra la creacion del procedimiento de concentrado por division 69
        /// </summary>
        /// <returns>Script de procedimiento</returns>
        public string GetConcentradoXDivisionA69()
        {
            try
            {
                StringBuilder Script = new StringBuilder();
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                // The register name is read into the shared field and spliced into the #RFCS query
                // and the per-RFC insert. This builder generates its text without checking that
                // the name is non-empty.
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);

                // This is the body of the consolidated report procedure. @ORIGEN, @Detalles,
                // @VerTotalFacturas, @Modulo, @Division, @DivisionOrigen and @Empresa are its
                // parameters.
                Script.AppendLine("DECLARE @gMaestra NVARCHAR(50)");
                Script.AppendLine("DECLARE @gMaestraSAT NVARCHAR(50)");
                Script.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                Script.AppendLine("DECLARE @FILTRO_ORIGEN NVARCHAR(100)");
                Script.AppendLine("");
                Script.AppendLine("/*");
                Script.AppendLine("@VerTotalFacturas: No Visualizar TotalFacturas =0 Visualizar TotalFacturas =1");
                Script.AppendLine("@Modulo: Guardata = 0, AuditaNET = 1, Ambos = 2");
                Script.AppendLine("@ORIGEN: Todos = 0, Proveedores = 1, Clientes = 2");
                Script.AppendLine("@Division: Division 1");
                Script.AppendLine("@DivisionOrigen: Corp\\Division 1");
                Script.AppendLine("@Empresa: LORVAVEX");
                Script.AppendLine("*/");
                Script.AppendLine("");
                // Four FLOAT total columns follow the sixteen base columns and start at 0. The
                // final SELECT decides which of the twenty columns are returned.
                Script.AppendLine("CREATE TABLE #Articulo69 (Division nvarchar(500),DivisionOrigen nvarchar(500),Empresa nvarchar(2000), RFC nvarchar(30), RazonSocial nvarchar(2000),OrigenLN nvarchar(50), EstatusInvestigacion nvarchar(150), Tipo nvarchar(50), Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100), FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100),FechaCambio datetime, Usuario nvarchar(100),UsuarioCambioEstatusInvestigacion nvarchar(50),TotalFacturasVigentesGuardata FLOAT,TotalFacturasCanceladosGuardata FLOAT,TotalFacturasVigentesAuditaNET FLOAT,TotalFacturasCanceladosAuditaNET FLOAT)");
                // The G tables collect totals from the gMaestra table, and the A tables collect
                // them from the gMaestraSAT table. Each pair is split into invoices with Cancelado
                // 0 and invoices with Cancelado 1.
                Script.AppendLine("CREATE TABLE #TempCantVigentesG (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                Script.AppendLine("CREATE TABLE #TempCantCanceladosG (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                Script.AppendLine("CREATE TABLE #TempCantVigentesA (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                Script.AppendLine("CREATE TABLE #TempCantCanceladosA (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                // This #RFCS is created inside the script and holds the register RFCs to report.
                // It is separate from the candidate table used by the verification flow.
                Script.AppendLine("CREATE TABLE #RFCS (RFC NVARCHAR(50))");
                Script.AppendLine("");
                // The invoice tables are looked up by their active register key. Either one may be
                // empty, and the corresponding totals then stay 0.
                Script.AppendLine("SET @gMaestra = (SELECT TAB_ENC from dbMAESTRA where CVE_BLOQ =( SELECT top 1 CVE_BLOQ from dbCONF_BLOQ WHERE DES_BLOQ='gMaestra' and estatus='A' ));");
                Script.AppendLine("SET @gMaestraSAT = (SELECT TAB_ENC from dbMAESTRA where CVE_BLOQ =( SELECT top 1 CVE_BLOQ from dbCONF_BLOQ WHERE DES_BLOQ='gMaestraSAT' and estatus='A' ));");
                Script.AppendLine("");
                // An @ORIGEN outside 0 to 2 leaves @FILTRO_ORIGEN NULL. The concatenated @SQL then
                // becomes NULL, and nothing is inserted.
                Script.AppendLine("IF(@ORIGEN =0) BEGIN");
                // The tripled quotes leave the variable holding 'Proveedores','Clientes' with
                // single quotes, ready to be placed inside IN (...).
                Script.AppendLine("	SET @FILTRO_ORIGEN ='''Proveedores'',''Clientes'''");
                Script.AppendLine("END ELSE BEGIN");
                Script.AppendLine("	IF(@ORIGEN =1) BEGIN ");
                Script.AppendLine("		SET @FILTRO_ORIGEN ='''Proveedores'''");
                Script.AppendLine("	END ELSE BEGIN");
                Script.AppendLine("		IF(@ORIGEN =2)BEGIN");
                Script.AppendLine("			SET @FILTRO_ORIGEN ='''Clientes'''");
                Script.AppendLine("		END");
                Script.AppendLine("	END");
                Script.AppendLine("END");
                Script.AppendLine("");
                // Example: @ORIGEN 0 produces ... Origen in ('Proveedores','Clientes'), so only
                // live register rows with those two origins supply RFCs.
                Script.AppendLine("SET @SQL= 'INSERT INTO #RFCS SELECT distinct rfc FROM " + HeaderTableName + " WHERE num_doc>0 and Origen in ('+@FILTRO_ORIGEN+')'	");
                Script.AppendLine("EXECUTE SP_EXECUTESQL @SQL");
                Script.AppendLine("");
                Script.AppendLine("DECLARE @ID INT");
                Script.AppendLine("DECLARE @RFC NVARCHAR(30)");
                Script.AppendLine("SET @ID =0");
                Script.AppendLine("SET @RFC =''");
                Script.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                Script.AppendLine("SELECT distinct rfc FROM #RFCS");
                Script.AppendLine("OPEN #ListaNegra ");
                Script.AppendLine("FETCH NEXT FROM #ListaNegra  ");
                Script.AppendLine("INTO @RFC");
                Script.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                Script.AppendLine("BEGIN  ");
                Script.AppendLine("");
                // Invoice totals are computed only when @Detalles = 0 and @VerTotalFacturas = 1.
                // @Modulo 2 uses both invoice tables, 0 only gMaestra, and any other value only
                // gMaestraSAT.
                Script.AppendLine("	IF(@Detalles=0) BEGIN");
                Script.AppendLine("	  IF (@VerTotalFacturas=1) BEGIN");
                Script.AppendLine("		  IF(@Modulo =2) BEGIN");
                Script.AppendLine("			  IF (ISNULL(@gMaestraSAT,'')<>'')BEGIN");
                Script.AppendLine("				  SET @SQL= 'INSERT INTO #TempCantVigentesA");
                // Totals are converted with the exchange rate, and a null or zero rate counts as
                // 1. Ingreso adds; Egreso and Traslado subtract. Example: an Ingreso of 100 at
                // rate 0 adds 100, and an Egreso of 50 at rate 20 subtracts 1000.
                Script.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                // Grouping by both RFCs and the origin can give several rows for one @RFC, and the
                // updates after the loop sum them per RFC. The RFC column is the receptor for
                // client invoices and the emitter otherwise, so rows where @RFC stands on the
                // other side get a different RFC and are dropped by that later join.
                Script.AppendLine("				  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= @RFC OR RFCReceptorSAT=@RFC) and CanceladoSAT =0 AND OrigenSAT in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'");
                // The RFC is passed as a parameter of the dynamic SQL. Only the table name and the
                // origin filter are concatenated.
                Script.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC=@RFC");
                Script.AppendLine("");
                Script.AppendLine("				  SET @SQL= 'INSERT INTO #TempCantCanceladosA");
                Script.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                Script.AppendLine("				  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= @RFC OR RFCReceptorSAT=@RFC) and CanceladoSAT =1 AND OrigenSAT in ('+@FILTRO_ORIGEN+')  GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'");
                Script.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC=@RFC");
                Script.AppendLine("			  END");
                Script.AppendLine("");
                Script.AppendLine("			  IF (ISNULL(@gMaestra,'')<>'')BEGIN");
                Script.AppendLine("				  SET @SQL= 'INSERT INTO #TempCantVigentesG");
                Script.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                // This query has the same shape as the gMaestraSAT ones, using the column names of
                // the gMaestra table.
                Script.AppendLine("				  FROM '+@gMaestra+' WHERE (RFCEmisor= @RFC OR RFCReceptor=@RFC) and Cancelado =0  AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen'");
                Script.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC=@RFC");
                Script.AppendLine("");
                Script.AppendLine("				  SET @SQL='INSERT INTO #TempCantCanceladosG");
                Script.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                Script.AppendLine("				  FROM '+@gMaestra+' WHERE (RFCEmisor= @RFC OR RFCReceptor=@RFC) and Cancelado =1 AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen  '");
                Script.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC=@RFC");
                Script.AppendLine("			  END");
                Script.AppendLine("		  END ELSE BEGIN");
                Script.AppendLine("			  IF (@Modulo =0 ) BEGIN");
                Script.AppendLine("					  IF (ISNULL(@gMaestra,'')<>'')BEGIN");
                Script.AppendLine("						  SET @SQL= 'INSERT INTO #TempCantVigentesG");
                Script.AppendLine("						  SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                Script.AppendLine("						  FROM '+@gMaestra+' WHERE (RFCEmisor= @RFC OR RFCReceptor=@RFC) and Cancelado =0 AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen'");
                Script.AppendLine("						  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC=@RFC");
                Script.AppendLine("");
                Script.AppendLine("						  SET @SQL='INSERT INTO #TempCantCanceladosG");
                Script.AppendLine("						  SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                Script.AppendLine("						  FROM '+@gMaestra+' WHERE (RFCEmisor= @RFC OR RFCReceptor=@RFC) and Cancelado =1 AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen '");
                Script.AppendLine("						  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC=@RFC	");
                Script.AppendLine("				      END");
                Script.AppendLine("			  END ELSE BEGIN");
                Script.AppendLine("				  IF (ISNULL(@gMaestraSAT,'')<>'')BEGIN");
                Script.AppendLine("					  SET @SQL= 'INSERT INTO #TempCantVigentesA");
                Script.AppendLine("					  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                Script.AppendLine("					  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= @RFC OR RFCReceptorSAT=@RFC) and CanceladoSAT =0 AND OrigenSAT in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'");
                Script.AppendLine("					  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC=@RFC");
                Script.AppendLine("");
                Script.AppendLine("					  SET @SQL= 'INSERT INTO #TempCantCanceladosA");
                Script.AppendLine("					  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                Script.AppendLine("					  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= @RFC OR RFCReceptorSAT=@RFC) and CanceladoSAT =1 AND OrigenSAT in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'		   ");
                Script.AppendLine("					  EXECUTE SP_EXECUTESQL @SQL, N'@RFC NVARCHAR(30)', @RFC=@RFC");
                Script.AppendLine("				  END");
                Script.AppendLine("			  END");
                Script.AppendLine("		  END");
                Script.AppendLine("	  END");
                Script.AppendLine("	END");
                Script.AppendLine("");
                Script.AppendLine("	INSERT INTO #Articulo69");
                // The invoice totals start at 0 and are filled in after the loop only for RFCs
                // that have invoices.
                Script.AppendLine("	SELECT TOP 1 @Division,@DivisionOrigen,@Empresa,rfc,RazonSocial,Origen,CASE WHEN ISNULL(EstatusInvestigacion,'')='' THEN 'Sin Estatus' ELSE EstatusInvestigacion END,Tipo,Persona, CASE WHEN ISNULL(FechaInicial,'')='' THEN 'N/A' ELSE FechaInicial END,CASE WHEN ISNULL(FechaPublicacion,'')='' THEN 'N/A' ELSE FechaPublicacion END,CASE WHEN ISNULL(FechaListaSAT,'')='' THEN 'N/A' ELSE FechaListaSAT END,CASE WHEN ISNULL(FechaActualizacionLista,'')='' THEN 'N/A' ELSE FechaActualizacionLista END,case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end,case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end,UsuarioCambioEstatus,0,0,0,0");
                // The newest live row is taken with no origin filter. When an RFC is stored under
                // both origins, its OrigenLN can therefore differ from the @ORIGEN that selected
                // it.
                Script.AppendLine(" FROM " + HeaderTableName + " WHERE num_doc>0 and RFC=@RFC ORDER BY FHA_ALTA DESC");
                Script.AppendLine("");
                Script.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                Script.AppendLine("END");
                Script.AppendLine("CLOSE #ListaNegra");
                Script.AppendLine("DEALLOCATE #ListaNegra ");
                Script.AppendLine("");
                // The columns returned depend on @Modulo: both sets of totals for 2, only the
                // gMaestra totals for 0, and only the gMaestraSAT totals otherwise. Without
                // totals, the base columns are returned.
                Script.AppendLine("IF(@Detalles=0) BEGIN");
                Script.AppendLine("  IF (@VerTotalFacturas =1) BEGIN");
                Script.AppendLine("	  IF(@Modulo =2)BEGIN");
                // RFCs with no invoice rows have no match here and keep the 0 set when they were
                // inserted.
                Script.AppendLine("		  UPDATE A69 SET A69.TotalFacturasVigentesGuardata = G.TotalFacturas  FROM #Articulo69 A69");
                Script.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                Script.AppendLine("");
                Script.AppendLine("		  UPDATE A69 SET A69.TotalFacturasCanceladosGuardata = G.TotalFacturas  FROM #Articulo69 A69");
                Script.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                Script.AppendLine("");
                Script.AppendLine("		  UPDATE A69 SET A69.TotalFacturasVigentesAuditaNET = A.TotalFacturas  FROM #Articulo69 A69");
                Script.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                Script.AppendLine("");
                Script.AppendLine("		  UPDATE A69 SET A69.TotalFacturasCanceladosAuditaNET = A.TotalFacturas  FROM #Articulo69 A69");
                Script.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT	");
                Script.AppendLine("");
                // With @Modulo 2, all twenty columns are returned through SELECT *, so adding a
                // column to #Articulo69 changes this result but not the others.
                Script.AppendLine("		  SELECT *  FROM #Articulo69");
                Script.AppendLine("");
                Script.AppendLine("	  END ELSE BEGIN");
                Script.AppendLine("		  IF (@Modulo =0) BEGIN");
                Script.AppendLine("			  UPDATE A69 SET A69.TotalFacturasVigentesGuardata = G.TotalFacturas  FROM #Articulo69 A69");
                Script.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                Script.AppendLine("");
                Script.AppendLine("			  UPDATE A69 SET A69.TotalFacturasCanceladosGuardata = G.TotalFacturas  FROM #Articulo69 A69");
                Script.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                Script.AppendLine("");
                // This list and the one for other modules carry the sixteen base columns plus two
                // totals, so both results have eighteen columns.
                Script.AppendLine("			  SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo,Persona,FechaInicial,FechaPublicacion,FechaListaSAT,FechaActualizacionLista,FechaCambio, Usuario,UsuarioCambioEstatusInvestigacion,TotalFacturasVigentesGuardata,TotalFacturasCanceladosGuardata FROM #Articulo69");
                Script.AppendLine("");
                Script.AppendLine("		  END ELSE BEGIN");
                Script.AppendLine("			  UPDATE A69 SET A69.TotalFacturasVigentesAuditaNET = A.TotalFacturas  FROM #Articulo69 A69");
                Script.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                Script.AppendLine("");
                Script.AppendLine("			  UPDATE A69 SET A69.TotalFacturasCanceladosAuditaNET = A.TotalFacturas  FROM #Articulo69 A69");
                Script.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT	");
                Script.AppendLine("			  SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo,Persona,FechaInicial,FechaPublicacion,FechaListaSAT,FechaActualizacionLista,FechaCambio, Usuario,UsuarioCambioEstatusInvestigacion,TotalFacturasVigentesAuditaNET,TotalFacturasCanceladosAuditaNET FROM #Articulo69");
                Script.AppendLine("		  END");
                Script.AppendLine("	  END");
                Script.AppendLine("  END ELSE BEGIN");
                // Without totals, only the sixteen base columns come back.
                Script.AppendLine("	  SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo,Persona,FechaInicial,FechaPublicacion,FechaListaSAT,FechaActualizacionLista,FechaCambio,Usuario,UsuarioCambioEstatusInvestigacion FROM #Articulo69");
                Script.AppendLine("  END");
                Script.AppendLine("END ELSE BEGIN");
                Script.AppendLine(" SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo,Persona,FechaInicial,FechaPublicacion,FechaListaSAT,FechaActualizacionLista,FechaCambio,Usuario,UsuarioCambioEstatusInvestigacion FROM #Articulo69");
                Script.AppendLine("END");
                Script.AppendLine("");
                Script.AppendLine("DROP TABLE #Articulo69");
                Script.AppendLine("DROP TABLE #TempCantVigentesG");
                Script.AppendLine("DROP TABLE #TempCantCanceladosG");
                Script.AppendLine("DROP TABLE #TempCantVigentesA");
                Script.AppendLine("DROP TABLE #TempCantCanceladosA");
                Script.AppendLine("DROP TABLE #RFCS");
                // Only text is returned. Apart from letter case, its parameter names match the
                // ones LoadConcentradoXDivisionA69 sends to usp_rpt_GetConcentradoArticulo69.
                return Script.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.GetConcentradoXDivisionA69: " + ex.Message);
            }
        }

        /// <summary>
        /// Metodo que muestra reporte de concentrado
        /// </summary>
        /// <param name="TotalFacturas">se Verifica el total de facturas</param>
        /// <param name="Modulo">Se verifica el modulo de facturacion</param>
        /// <param name="OriginType">Se verifica el origen de las facturas</param>
        /// <param name="Division">Se verifica la division a la que pertenece</param>
        /// <param name="Empresa">Se verifica la empresa a la cual pertenece lña division</param>
        /// <param name="DivisionOrigen">Se verifica el drbol de division y la division</param>
        /// <param name="Detalles">Se verifica si muestra detalles o no</param>
        /// <returns>Datatable con los registros encontrados</returns>
        public DataTable LoadConcentradoXDivisionA69(CLS_Enums_Info.TotalInvoices TotalFacturas, CLS_Enums_Info.InvoicesModule Modulo, CLS_Enums_Info.OriginType OriginType, string Division, string DivisionOrigen, string Empresa, CLS_Enums_Info.ConcentratedReport Detalles, string Connection)
        {
            try
            {
                BusinessLayer.Funciones.Funciones FuncionesDAL = new BusinessLayer.Funciones.Funciones();
                // Null means the report procedure is not installed on the target server.
                if (FuncionesDAL.VerifyIfStoredExists("usp_rpt_GetConcentradoArticulo69", Connection))
                {
                    // Each enum goes over as its integer value; the report script built in this
                    // class compares these parameters with small values such as 0, 1 and 2.
                    Hashtable Parameters = new Hashtable();
                    Parameters.Add("@VerTotalFacturas", Convert.ToInt32(TotalFacturas));
                    Parameters.Add("@MODULO", Convert.ToInt32(Modulo));
                    Parameters.Add("@ORIGEN", Convert.ToInt32(OriginType));
                    Parameters.Add("@DIVISION", Division);
                    Parameters.Add("@DIVISIONORIGEN", DivisionOrigen);
                    Parameters.Add("@EMPRESA", Empresa);
                    Parameters.Add("@Detalles", Convert.ToInt32(Detalles));

                    // Both the existence check and the call use the Connection argument, not
                    // ConnectionString.
                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoArticulo69", Parameters, Connection, 999);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw (new Exception(String.Format("CLS_Articulo69DAL.LoadConcentradoXDivisionA69: {0}", ex.Message)));
            }
        }

        /// <summary>
        /// Muestra el concentrado 69 por cada RFC y su header
        /// </summary>
        /// <param name="RFC">RFC a buscar</param>
        /// <param name="CurrentArticle">Origen de los articulos</param>
        /// <param name="Origin">Proveedor o cliente</param>
        /// <param name="Division">Division</param>
        /// <param name="DivisionOrigen">Arbol de divisiones</param>
        /// <param name="Empresa">Empresa de la division</param>
        /// <param name="Connection">String conexion servidor</param>
        /// <returns>Datatable de registros a mostrar</returns>
        public DataTable GetReportConcentratedHeader69(string RFC, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.OriginType Origin, string Division, string DivisionOrigen, string Empresa, string Connection)
        {
            try
            {
                // The existence check goes through CLS_FuncionesDAL, while
                // LoadConcentradoXDivisionA69 uses the business-layer Funciones; both methods
                // return null when the procedure is missing.
                Funciones.CLS_FuncionesDAL FuncionesDAL = new Funciones.CLS_FuncionesDAL();
                if (FuncionesDAL.VerifyIfStoredExists("usp_rpt_GetConcentradoArticulo69by69BHeader", Connection))
                {
                    Hashtable Parameters = new Hashtable();
                    // The RFC argument is sent under the name @RFCEMPRESA.
                    Parameters.Add("@RFCEMPRESA", RFC);
                    Parameters.Add("@EMPRESA", Empresa);
                    Parameters.Add("@CURRENTARTICLE", Convert.ToInt32(CurrentArticle));
                    Parameters.Add("@ORIGINTYPE", Convert.ToInt32(Origin));
                    Parameters.Add("@DIVISION", Division);
                    Parameters.Add("@DIVISIONORIGEN", DivisionOrigen);

                    // A longer command timeout is passed for the detail reports than for the
                    // verification calls.
                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoArticulo69by69BHeader", Parameters, Connection, 9999);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.GetReportConcentratedHeader69: " + ex.Message);
            }
        }

        /// <summary>
        /// Obbtiene los datos para el concentrado por cada uno de los articulos a mostrar en detalles
        /// </summary>
        /// <param name="RFC">rfc a buscar</param>
        /// <param name="CurrentArticle">Articulo origen RPLETE SAT_FACTURAS_PROV y RPTARTICULO</param>
        /// <param name="Origin">Se obtiene el origen si es proovedor o cliente</param>
        /// <param name="Module">Se obtinene que datos se mostraran dependiendo de si es un cliente o prov</param>
        /// <param name="Connection">string de conexion servidor de lorvavex</param>
        /// <returns>Datatable de los datos a obtener</returns>
        public DataTable GetReportConcentratedDetails69(string RFC, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.OriginType Origin, CLS_Enums_Info.InvoicesModule Module, string Connection)
        {
            try
            {
                Funciones.CLS_FuncionesDAL FuncionesDAL = new Funciones.CLS_FuncionesDAL();
                if (FuncionesDAL.VerifyIfStoredExists("usp_rpt_GetConcentradoArticulo69by69BDetails", Connection))
                {
                    Hashtable Parameters = new Hashtable();
                    // Unlike the header query, no division or company values are sent; the details
                    // are selected by RFC, article, origin and module.
                    Parameters.Add("@RFC", RFC);
                    Parameters.Add("@CURRENTARTICLE", Convert.ToInt32(CurrentArticle));
                    Parameters.Add("@ORIGINTYPE", Convert.ToInt32(Origin));
                    Parameters.Add("@MODULO", Convert.ToInt32(Module));

                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoArticulo69by69BDetails", Parameters, Connection, 9999);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.GetReportConcentratedDetails69: " + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene el encabezado y detalle del concentrado
        /// </summary>
        /// <param name="CurrentArticle">Articulo origen</param>
        /// <param name="Module">Modulo a consultar</param>
        /// <param name="Connection">Conexion servidor</param>
        /// <returns>Datatable de los datos a obtener</returns>
        public DataTable LoadHeaderAndDetail(CLS_Enums_Info.ArticleType CurrentArticle, string Module, SqlConnection Connection)
        {
            try
            {
                Hashtable Parameters = new Hashtable();
                Parameters.Add("@CURRENTARTICLE", Convert.ToInt32(CurrentArticle));
                // Module is passed as the given string, while CurrentArticle goes over as the
                // enum's integer value. No existence check is made here, so a missing procedure
                // surfaces as a wrapped SQL error.
                Parameters.Add("@MODULE", Module);

                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoHeaderAndDetails", Parameters, Connection, 9999);
            }
            catch (Exception ex)
            {
                throw (new Exception(String.Format("CLS_Articulo69DAL.LoadHeaderAndDetail: {0}", ex.Message)));
            }
        }

        /// <summary>
        /// Metodo que obtiene los registros de la bitacora de 69
        /// </summary>
        /// <returns>String del script</returns>
        public string GetBitacoraVerification69And69B()
        {
            StringBuilder Script = new StringBuilder();
            try
            {
                // The script uses @ARTICULO, @CARGAR, @EMPRESA and @DIVISION without declaring
                // them, so it has to run as the body of a procedure, or behind a header, that
                // supplies them.
                Script.AppendLine(" /* ");
                Script.AppendLine("@ARTICULO");
                Script.AppendLine("0 = 69");
                Script.AppendLine("1 = 69B");
                Script.AppendLine("*/");
                Script.AppendLine("DECLARE @FILTROSAT NVARCHAR(100)");
                Script.AppendLine("DECLARE @FILTRODOF NVARCHAR(100)");
                Script.AppendLine("DECLARE @FILTRONOT NVARCHAR(100)");
                Script.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                Script.AppendLine("DECLARE @HEADERTABLENAME NVARCHAR(50)");
                Script.AppendLine("DECLARE @CLAVEVERIFICACION NVARCHAR(50)");
                Script.AppendLine("");
                Script.AppendLine("SET @SQL =''");
                Script.AppendLine("SET @FILTROSAT =''");
                Script.AppendLine("SET @FILTRODOF =''");
                Script.AppendLine("SET @FILTRONOT =''");
                Script.AppendLine("");
                // @ARTICULO 0 reads only the latest 69 record. Otherwise the latest 69B record is
                // read, along with the DOF and notification records sharing its verification key.
                Script.AppendLine("IF (@ARTICULO =0) BEGIN");
                Script.AppendLine("	SET @FILTROSAT ='''69'''");
                Script.AppendLine("END ELSE BEGIN");
                Script.AppendLine("	SET @FILTROSAT  = '''69B'''");
                Script.AppendLine("	SET @FILTRODOF = '''DOF69B'''");
                Script.AppendLine("	SET @FILTRONOT = '''NOTIFICACIONES69B'''");
                Script.AppendLine("END");

                // If no active HistorialVerificacionArticulo69 entry exists, @HEADERTABLENAME is
                // NULL, so every @SQL built from it is NULL and SP_EXECUTESQL runs nothing. The
                // final SELECT then returns the column headers with no rows.
                Script.AppendLine("SET @HEADERTABLENAME = (SELECT TAB_ENC FROM DBMAESTRA WHERE CVE_BLOQ =( SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='HistorialVerificacionArticulo69' AND ESTATUS='A' ));");

                Script.AppendLine("");
                // #HISTORIAL holds at most three rows: the latest main record and, for 69B, the
                // latest DOF record and the latest notification record with the same key.
                Script.AppendLine("CREATE TABLE #HISTORIAL(NUM_DOC NUMERIC (9, 0),USUARIO NVARCHAR (50),FECHAVERIFICACION DATETIME,TOTALVERICACION FLOAT,CANTIDADENCONTRADOS FLOAT,CANTIDADRFCPROVEEDORES FLOAT,PROVEEDORESDUPLICADOS FLOAT,");
                Script.AppendLine("REGPROVEEDORESDUPLICADOS FLOAT,CANTIDADRFCCLIENTES FLOAT,CLIENTESDUPLICADOS FLOAT,REGCLIENTESDUPLICADOS FLOAT,REGISTROSDUPLICADOS FLOAT,TOTALCOMPROBANTESPROVEEDORES_GDA FLOAT,MONTOTOTALPROVEEDORES_GDA FLOAT,");
                Script.AppendLine("TOTALCOMPROBANTESCLIENTES_GDA FLOAT,MONTOTOTALCLIENTES_GDA FLOAT,TOTALCOMPROBANTES_GDA FLOAT,MONTOTOTALCOMPROBANTES_GDA FLOAT,TOTALCOMPROBANTESPROVEEDORES_AUD FLOAT,MONTOTOTALPROVEEDORES_AUD FLOAT,TOTALCOMPROBANTESCLIENTES_AUD FLOAT,");
                Script.AppendLine("MONTOTOTALCLIENTES_AUD FLOAT,TOTALCOMPROBANTES_AUD FLOAT,MONTOTOTALCOMPROBANTES_AUD FLOAT,ARTICULO NVARCHAR(50), MESSAGEN VARCHAR(MAX), ACCION NVARCHAR(50), CLAVEVERIFICACION NVARCHAR(50), EMPRESA NVARCHAR(MAX), DIVISION NVARCHAR(2000))");
                Script.AppendLine("");
                
                // Any @CARGAR other than 0 skips every insert, so only the empty set of renamed
                // columns is returned.
                Script.AppendLine("IF(@CARGAR =0) BEGIN");
                // CHAR(13) separates the pieces so the dynamic SQL stays readable, and the ORDER
                // BY line does not join the WHERE.
                Script.AppendLine("  SET @SQL='INSERT INTO #HISTORIAL '+ CHAR(13)");
                // TOP 1 with ORDER BY FHA_ALTA DESC takes only the newest live record of the
                // chosen article.
                Script.AppendLine("  SET @SQL =@SQL + 'SELECT top 1 NUM_DOC,USUARIO,FECHAVERIFICACION,ISNULL(TOTALVERICACION,0) ,ISNULL(CANTIDADENCONTRADOS,0),ISNULL(CANTIDADRFCPROVEEDORES,0),ISNULL(PROVEEDORESDUPLICADOS,0),'+ CHAR(13)");
                Script.AppendLine("  SET @SQL =@SQL +'ISNULL(REGPROVEEDORESDUPLICADOS,0),ISNULL(CANTIDADRFCCLIENTES,0), ISNULL(CLIENTESDUPLICADOS,0),ISNULL(REGCLIENTESDUPLICADOS,0),ISNULL(REGISTROSDUPLICADOS,0),ISNULL(TOTALCOMPROBANTESPROVEEDORES_GDA,0) ,ISNULL(MONTOTOTALPROVEEDORES_GDA,0),'+ CHAR(13)");
                Script.AppendLine("  SET @SQL =@SQL +'ISNULL(TOTALCOMPROBANTESCLIENTES_GDA,0) ,ISNULL(MONTOTOTALCLIENTES_GDA,0), ISNULL(TOTALCOMPROBANTES_GDA,0),ISNULL(MONTOTOTALCOMPROBANTES_GDA,0),ISNULL(TOTALCOMPROBANTESPROVEEDORES_AUD,0) ,ISNULL(MONTOTOTALPROVEEDORES_AUD,0),ISNULL(TOTALCOMPROBANTESCLIENTES_AUD,0),'+ CHAR(13)");
                // @EMPRESA and @DIVISION travel as parameters of the dynamic SQL and come back as
                // plain column values, so they are never concatenated into its text.
                Script.AppendLine("  SET @SQL =@SQL +'ISNULL(MONTOTOTALCLIENTES_AUD,0),ISNULL(TOTALCOMPROBANTES_AUD,0),ISNULL(MONTOTOTALCOMPROBANTES_AUD,0),ARTICULO, Message, ACCION,CLAVEVERIFICACION, @EMPRESA, @DIVISION'+ CHAR(13)");
                Script.AppendLine("  SET @SQL =@SQL +'FROM '+ @HEADERTABLENAME + CHAR(13)");
                Script.AppendLine("  SET @SQL =@SQL +'WHERE NUM_DOC >0 AND Articulo in ('+@FILTROSAT +')'+ CHAR(13)");
                Script.AppendLine("  SET @SQL =@SQL +'ORDER BY FHA_ALTA DESC'+ CHAR(13)");
                Script.AppendLine("  EXECUTE SP_EXECUTESQL @SQL, N'@EMPRESA NVARCHAR(MAX), @DIVISION NVARCHAR(MAX)', @EMPRESA=@EMPRESA, @DIVISION=@DIVISION");
                Script.AppendLine("");

                Script.AppendLine("  IF (@ARTICULO =1)BEGIN");
                // #HISTORIAL holds at most the one 69B row at this point. Its key ties the related
                // DOF and notification records to the same verification.
                Script.AppendLine("	   SELECT @CLAVEVERIFICACION = CLAVEVERIFICACION FROM #HISTORIAL ");
                Script.AppendLine("	   /*INSERTAMOS EL REGISTRO DEL DOF 69B*/");
                // If no 69B record was found, @CLAVEVERIFICACION stays NULL, and the key equality
                // in both queries below matches nothing.
                Script.AppendLine("	   SET @SQL='INSERT INTO #HISTORIAL '+ CHAR(13)");
                Script.AppendLine("	   SET @SQL =@SQL + 'SELECT top 1 NUM_DOC,USUARIO,FECHAVERIFICACION,ISNULL(TOTALVERICACION,0) ,ISNULL(CANTIDADENCONTRADOS,0),ISNULL(CANTIDADRFCPROVEEDORES,0),ISNULL(PROVEEDORESDUPLICADOS,0),'+ CHAR(13)");
                Script.AppendLine("	   SET @SQL =@SQL +'ISNULL(REGPROVEEDORESDUPLICADOS,0),ISNULL(CANTIDADRFCCLIENTES,0), ISNULL(CLIENTESDUPLICADOS,0),ISNULL(REGCLIENTESDUPLICADOS,0),ISNULL(REGISTROSDUPLICADOS,0),ISNULL(TOTALCOMPROBANTESPROVEEDORES_GDA,0) ,ISNULL(MONTOTOTALPROVEEDORES_GDA,0),'+ CHAR(13)");
                Script.AppendLine("	   SET @SQL =@SQL +'ISNULL(TOTALCOMPROBANTESCLIENTES_GDA,0) ,ISNULL(MONTOTOTALCLIENTES_GDA,0), ISNULL(TOTALCOMPROBANTES_GDA,0),ISNULL(MONTOTOTALCOMPROBANTES_GDA,0),ISNULL(TOTALCOMPROBANTESPROVEEDORES_AUD,0) ,ISNULL(MONTOTOTALPROVEEDORES_AUD,0),ISNULL(TOTALCOMPROBANTESCLIENTES_AUD,0),'+ CHAR(13)");
                Script.AppendLine("	   SET @SQL =@SQL +'ISNULL(MONTOTOTALCLIENTES_AUD,0),ISNULL(TOTALCOMPROBANTES_AUD,0),ISNULL(MONTOTOTALCOMPROBANTES_AUD,0),ARTICULO, Message, ACCION,CLAVEVERIFICACION, @EMPRESA, @DIVISION'+ CHAR(13)");
                Script.AppendLine("	   SET @SQL =@SQL +'FROM '+ @HEADERTABLENAME + CHAR(13)");
                // Example: with @ARTICULO 1, this WHERE becomes Articulo in ('DOF69B') AND
                // CLAVEVERIFICACION=@CLAVEVERIFICACION, with the key passed as a parameter.
                Script.AppendLine("	   SET @SQL =@SQL +'WHERE NUM_DOC >0 AND Articulo in ('+@FILTRODOF  +') AND CLAVEVERIFICACION=@CLAVEVERIFICACION'+ CHAR(13)");
                Script.AppendLine("	   SET @SQL =@SQL +'ORDER BY FHA_ALTA DESC'+ CHAR(13)");
                Script.AppendLine("	   EXECUTE SP_EXECUTESQL @SQL, N'@EMPRESA NVARCHAR(MAX), @DIVISION NVARCHAR(MAX), @CLAVEVERIFICACION NVARCHAR(50)', @EMPRESA=@EMPRESA, @DIVISION=@DIVISION, @CLAVEVERIFICACION=@CLAVEVERIFICACION");
                Script.AppendLine("");
                Script.AppendLine("	   /*INSERTAMOS EL REGISTRO DEL DOF 69B*/");
                // This block reads the notification record through @FILTRONOT, although the note
                // above it names the DOF record.
                Script.AppendLine("	   SET @SQL='INSERT INTO #HISTORIAL '+ CHAR(13)");
                Script.AppendLine("	   SET @SQL =@SQL + 'SELECT top 1 NUM_DOC,USUARIO,FECHAVERIFICACION,ISNULL(TOTALVERICACION,0) ,ISNULL(CANTIDADENCONTRADOS,0),ISNULL(CANTIDADRFCPROVEEDORES,0),ISNULL(PROVEEDORESDUPLICADOS,0),'+ CHAR(13)");
                Script.AppendLine("	   SET @SQL =@SQL +'ISNULL(REGPROVEEDORESDUPLICADOS,0),ISNULL(CANTIDADRFCCLIENTES,0), ISNULL(CLIENTESDUPLICADOS,0),ISNULL(REGCLIENTESDUPLICADOS,0),ISNULL(REGISTROSDUPLICADOS,0),ISNULL(TOTALCOMPROBANTESPROVEEDORES_GDA,0) ,ISNULL(MONTOTOTALPROVEEDORES_GDA,0),'+ CHAR(13)");
                Script.AppendLine("	   SET @SQL =@SQL +'ISNULL(TOTALCOMPROBANTESCLIENTES_GDA,0) ,ISNULL(MONTOTOTALCLIENTES_GDA,0), ISNULL(TOTALCOMPROBANTES_GDA,0),ISNULL(MONTOTOTALCOMPROBANTES_GDA,0),ISNULL(TOTALCOMPROBANTESPROVEEDORES_AUD,0) ,ISNULL(MONTOTOTALPROVEEDORES_AUD,0),ISNULL(TOTALCOMPROBANTESCLIENTES_AUD,0),'+ CHAR(13)");
                Script.AppendLine("	   SET @SQL =@SQL +'ISNULL(MONTOTOTALCLIENTES_AUD,0),ISNULL(TOTALCOMPROBANTES_AUD,0),ISNULL(MONTOTOTALCOMPROBANTES_AUD,0),ARTICULO, Message, ACCION,CLAVEVERIFICACION, @EMPRESA, @DIVISION'+ CHAR(13)");
                Script.AppendLine("	   SET @SQL =@SQL +'FROM '+ @HEADERTABLENAME + CHAR(13)");
                Script.AppendLine("	   SET @SQL =@SQL +'WHERE NUM_DOC >0 AND Articulo in ('+@FILTRONOT  +') AND CLAVEVERIFICACION=@CLAVEVERIFICACION'+ CHAR(13)");
                Script.AppendLine("	   SET @SQL =@SQL +'ORDER BY FHA_ALTA DESC'+ CHAR(13)");
                Script.AppendLine("	   EXECUTE SP_EXECUTESQL @SQL, N'@EMPRESA NVARCHAR(MAX), @DIVISION NVARCHAR(MAX), @CLAVEVERIFICACION NVARCHAR(50)', @EMPRESA=@EMPRESA, @DIVISION=@DIVISION, @CLAVEVERIFICACION=@CLAVEVERIFICACION");
                Script.AppendLine("  END");
                Script.AppendLine("END");
                Script.AppendLine("");
                // NUM_DOC becomes ID, and the other columns get display names with spaces, which
                // is why they are bracketed.
                Script.AppendLine("SELECT NUM_DOC AS ID,USUARIO,ARTICULO, EMPRESA, DIVISION,FECHAVERIFICACION AS [FECHA VERIFICACION] ,TOTALVERICACION AS [TOTAL RFCS VERIFICADOS],CANTIDADENCONTRADOS AS [CANTIDAD RFCS ENCONTRADOS],CANTIDADRFCPROVEEDORES AS [CANTIDAD RFC PROVEEDORES],PROVEEDORESDUPLICADOS AS [RFCS PROVEEDORES REPETIDOS],");
                Script.AppendLine("REGPROVEEDORESDUPLICADOS AS [REGISTROS RFCS PROVEEDORES REPETIDOS],CANTIDADRFCCLIENTES AS [CANTIDAD RFC CLIENTES],CLIENTESDUPLICADOS AS [RFCS CLIENTES REPETIDOS],REGCLIENTESDUPLICADOS AS [REGISTROS RFC CLIENTES REPETIDOS],REGISTROSDUPLICADOS AS [TOTAL REGISTROS RFCS REPETIDOS],TOTALCOMPROBANTESPROVEEDORES_GDA AS [TOTAL COMPROBANTES PROVEEDORES GUARDATA],MONTOTOTALPROVEEDORES_GDA AS [MONTO TOTAL PROVEEDORES GUARDATA],");
                Script.AppendLine("TOTALCOMPROBANTESCLIENTES_GDA AS [TOTAL COMPROBANTES CLIENTES_GUARDATA],MONTOTOTALCLIENTES_GDA AS [MONTO TOTAL CLIENTES GUARDATA],TOTALCOMPROBANTES_GDA AS [TOTAL COMPROBANTES GUARDATA],MONTOTOTALCOMPROBANTES_GDA AS [MONTOTOTALCOMPROBANTES_GDA],TOTALCOMPROBANTESPROVEEDORES_AUD AS [TOTAL COMPROBANTES PROVEEDORES AUDITANET],MONTOTOTALPROVEEDORES_AUD AS [MONTO TOTAL PROVEEDORES AUDITANET],TOTALCOMPROBANTESCLIENTES_AUD AS [TOTAL COMPROBANTES CLIENTES AUDITANET],");
                Script.AppendLine("MONTOTOTALCLIENTES_AUD AS [MONTO TOTAL CLIENTES AUDITANET],TOTALCOMPROBANTES_AUD AS [TOTAL COMPROBANTES AUDITANET],MONTOTOTALCOMPROBANTES_AUD AS [MONTO TOTAL COMPROBANTES AUDITANET], MESSAGEN AS MENSAJE, ACCION  FROM #HISTORIAL");
                Script.AppendLine("");
                Script.AppendLine("DROP TABLE #HISTORIAL");

                return Script.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.GetBitacoraVerification69And69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Implementado para el script nuevas RFCs
        /// </summary>
        /// <returns></returns>
        public string ScriptsNewRFCsA69()
        {
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                // The notification register is matched to register rows by RFC, TIPO, the article
                // text 'A69' and the document ID; its name is spliced into the reads and the
                // insert below.
                string TableOfNotified = MaestraDal.GetHeaderTableName("RFCS_Notificados_LN");
                StringBuilder Script = new StringBuilder();

                // @RANGO and @USUARIO are not declared in the text; they have the names
                // ExecReportNewRFCs sends when it runs a usp_rpt_ procedure.
                Script.AppendLine("DECLARE @FECHAACTUAL AS DATETIME");
                Script.AppendLine("DECLARE @FECHAINICIAL DATETIME");
                Script.AppendLine("DECLARE @CVE_BLOQ INTEGER ");
                Script.AppendLine("DECLARE @FECHAVERIFICACION DATETIME");
                Script.AppendLine("SET @FECHAACTUAL= GETDATE()");
                // @RANGO is a number of days counted back from now. Example: @RANGO 7 covers the
                // rows created in the last 7 calendar days, today included.
                Script.AppendLine("SET @FECHAINICIAL =DATEADD(DAY,-(@RANGO),@FECHAACTUAL)");

                Script.AppendLine("SET @FECHAVERIFICACION = GETDATE()");
                Script.AppendLine("");
                Script.AppendLine("SET @CVE_BLOQ = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCS_Notificados_LN' AND ESTATUS='A' )");
                Script.AppendLine("");
                Script.AppendLine("CREATE TABLE #TMPA69(ID NUMERIC (9, 0), RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR(100), TIPO NVARCHAR(50), PERSONA NVARCHAR(500),FECHAINICIAL NVARCHAR(500),FECHAPUBLICACION NVARCHAR(500), ");
                Script.AppendLine("MONTO NVARCHAR(100), MOTIVO NVARCHAR(MAX), ENTIDADFEDERATIVA NVARCHAR(500),ESTAENCONCENTRADO NVARCHAR(50),	ESTATUSINVESTIGACION NVARCHAR(500), USUARIOCAMBIOESTATUS NVARCHAR(50), ESTATUSINVESTIGACIONGENERAL NVARCHAR (500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50), FHA_ALTA DATETIME)");
                // #NOT is a snapshot of the live notification records, taken before this run
                // inserts any, so the records inserted below do not change which register rows are
                // returned.
                Script.AppendLine("CREATE TABLE #NOT (RFC NVARCHAR(50), TIPO NVARCHAR(50), ARTICULO NVARCHAR(50), NOTIFICADO BIT, DOCUMENTOID FLOAT,FHA_ALTA_RFC DATETIME)");
                Script.AppendLine("");

                Script.AppendLine("INSERT INTO #NOT ");
                Script.AppendLine("SELECT RFC,TIPO,ARTICULO,NOTIFICADO,DOCUMENTOID,FHA_ALTA_RFC FROM " + TableOfNotified + " WHERE NUM_DOC >0");
                Script.AppendLine("");

                Script.AppendLine("INSERT INTO #TMPA69");
                Script.AppendLine("SELECT A.NUM_DOC,A.RFC,A.RAZONSOCIAL,A.ORIGEN,A.TIPO,A.PERSONA,A.FECHAINICIAL,A.FECHAPUBLICACION,A.MONTO,A.MOTIVO,A.ENTIDADFEDERATIVA,A.ESTAENCONCENTRADO,A.ESTATUSINVESTIGACION,A.USUARIOCAMBIOESTATUS,A.ESTATUSINVESTIGACIONGENERAL,A.USUARIOCAMBIOESTATUSGENERAL,A.FHA_ALTA ");
                Script.AppendLine("FROM " + HeaderTableName + " A");
                // A register row matches a notification record only on all four keys: RFC, TIPO,
                // the article text 'A69', and DOCUMENTOID equal to the row's NUM_DOC.
                Script.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69' AND N.DOCUMENTOID = A.NUM_DOC ");
                // DATEADD(DD, DATEDIFF(DD, 0, x), 0) truncates to midnight, so the comparison is
                // by whole days.
                Script.AppendLine("WHERE A.NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, A.FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                // The first half selects recent rows with no notification record. The second half
                // adds rows of any age whose record exists but is still unnotified.
                Script.AppendLine("AND (N.RFC COLLATE DATABASE_DEFAULT  IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT  IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT  IS NULL AND N.DOCUMENTOID  IS NULL)");
                // UNION also removes exact duplicates between the two halves.
                Script.AppendLine("UNION");
                Script.AppendLine("SELECT A.NUM_DOC,A.RFC,A.RAZONSOCIAL,A.ORIGEN,A.TIPO,A.PERSONA,A.FECHAINICIAL,A.FECHAPUBLICACION,A.MONTO,A.MOTIVO,A.ENTIDADFEDERATIVA,A.ESTAENCONCENTRADO,A.ESTATUSINVESTIGACION,A.USUARIOCAMBIOESTATUS,A.ESTATUSINVESTIGACIONGENERAL,A.USUARIOCAMBIOESTATUSGENERAL,A.FHA_ALTA ");
                Script.AppendLine("FROM " + HeaderTableName + " A");
                Script.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69' AND N.DOCUMENTOID = A.NUM_DOC");
                Script.AppendLine("WHERE A.NUM_DOC >0 ");
                // The equality in the WHERE turns this LEFT JOIN into an inner match, and there is
                // no date limit, so older register rows keep coming back until their record is
                // marked as notified.
                Script.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69' AND N.DOCUMENTOID = A.NUM_DOC  AND ISNULL(N.NOTIFICADO,0)=0");
                Script.AppendLine("");

                // Only combinations of RFC, TIPO, 'A69' and document ID with no live notification
                // record are inserted. Each match is recorded once and starts with NOTIFICADO = 0.
                Script.AppendLine("INSERT INTO " + TableOfNotified + " (CVE_BLOQ, FHA_ALTA, NUM_DOC, USUARIO,FHA_ALTA_RFC, RFC,TIPO,ARTICULO,DOCUMENTOID,NOTIFICADO)");
                // NUM_DOC starts as NULL so the folio update below can find this run's rows.
                // Example: a register row with NUM_DOC 57 gets a record with DOCUMENTOID 57 and
                // NOTIFICADO 0.
                Script.AppendLine("SELECT @CVE_BLOQ,@FECHAVERIFICACION,NULL,@USUARIO, T.FHA_ALTA ,T.RFC,T.TIPO, 'A69',T.ID,0 FROM #TMPA69 T");
                Script.AppendLine("LEFT OUTER JOIN " + TableOfNotified + " N ON N.RFC COLLATE DATABASE_DEFAULT =  T.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =T.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69' AND N.DOCUMENTOID = T.ID  AND N.NUM_DOC>0");
                Script.AppendLine("WHERE N.RFC COLLATE DATABASE_DEFAULT  IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT  IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT  IS NULL AND N.DOCUMENTOID  IS NULL");
                Script.AppendLine("");
                Script.AppendLine("DECLARE @NUM_DOC NUMERIC(9,0)");
                Script.AppendLine("SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ= @CVE_BLOQ AND ESTATUS='A')-1)");
                // This uses the same folio assignment as the insert procedure. Rows of this run
                // are recognized by NUM_DOC IS NULL and FHA_ALTA = @FECHAVERIFICACION.
                Script.AppendLine("UPDATE " + TableOfNotified + " SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAVERIFICACION OPTION(MAXDOP 1)");
                // FOL_ACT moves past the last folio handed out; with no new records, it is written
                // back unchanged.
                Script.AppendLine("UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ");
                Script.AppendLine("");
                // Both halves are returned: rows recorded for the first time in this run, and
                // older rows whose record is still unnotified.
                Script.AppendLine("SELECT * FROM #TMPA69");
                Script.AppendLine("DROP TABLE #TMPA69");
                Script.AppendLine("DROP TABLE #NOT");
                return Script.ToString();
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
                // The existence check and the call both run on this instance's ConnectionString.
                BusinessLayer.Funciones.Funciones FuncionesDAL = new BusinessLayer.Funciones.Funciones();
                // The procedure name is built as usp_rpt_ plus ReportName. Null means that
                // procedure does not exist.
                if (FuncionesDAL.VerifyIfStoredExists("usp_rpt_" + ReportName, ConnectionString))
                {
                    Hashtable Parameters = new Hashtable();
                    // Rango goes to @RANGO; in the script from ScriptsNewRFCsA69, that is the
                    // number of days back that are covered.
                    Parameters.Add("@RANGO", Rango);
                    // The signed-in user's login is sent as @USUARIO, not taken from a parameter.
                    Parameters.Add("@USUARIO", LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login);
                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_" + ReportName, Parameters, ConnectionString, 999);
                }
                else return null;
            }
            catch (Exception ex)
            {
                throw (new Exception(String.Format("CLS_Articulo69DAL.ExecReportNewRFCs: {0}", ex.Message)));
            }
        }

        public string CreateTableTMPArt69()
        {
            StringBuilder Script = new StringBuilder();
            try
            {
                // The column order matches #RESULT in the individual script, which copies into
                // this table with SELECT *.
                Script.AppendLine("CREATE TABLE #RESULT_I_SAT69 (ID INT,RFC NVARCHAR(30),RAZONSOCIAL NVARCHAR(MAX),TIPO NVARCHAR(50),ESTATUSINVESTIGACION NVARCHAR(150),USUARIOCAMBIOESTATUS NVARCHAR(50),PERSONA NVARCHAR(1000),FECHAINICIAL NVARCHAR(100),FECHAPUBLICACION NVARCHAR(100),ORIGEN NVARCHAR(50), FECHAINICIALCORREGIDA DATETIME,ADJUNTOS BIT)");

                // Only the CREATE text is returned. It has to run on the same connection, before
                // the individual grid script, because that script inserts into this table.
                return Script.ToString();
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_Articulo69DAL.CreateTableTMPArt69: " + Ex.Message);
            }
        }

        public void ExecuteProcedureTMP(String procedureName, SqlConnection Connection)
        {
            try
            {
                // The text in procedureName runs on the caller's connection with null as the third
                // argument, and the scalar result is discarded; only its effects on that
                // connection matter.
                SqlHelper.ExecuteScalar(procedureName, Connection, null);
            }
            catch (Exception ex)
            {
                throw (new Exception(String.Format("CLS_Articulo69DAL.ExecuteProcedureTMP: {0}", ex.Message)));
            }
        }

        /// <summary>
        /// Metodo que modifica los registros de la tabla RFCARTICULO69 Tipo retorno inversiones por retorno de inversiones
        /// Cancelados por CANCELADOS
        /// Condonado por CONDONADOS
        /// Exigible por EXIGIBLES
        /// Firme por FIRMES
        /// </summary>
        public void UpdateTypeA69()
        {
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                StringBuilder Script = new StringBuilder();
                // The lookup fills the shared field; with an empty name the method does nothing.
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The case-sensitive collation limits each update to the listed spellings.
                    // Rows that are already in uppercase plural form are not rewritten.
                    Script.AppendLine("UPDATE " + HeaderTableName + " SET Tipo ='CANCELADOS' WHERE NUM_DOC > 0 AND (Tipo COLLATE Latin1_GENERAL_CS_AS ='Cancelados' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='Cancelado' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='CANCELADO')");
                    Script.AppendLine("UPDATE " + HeaderTableName + " SET Tipo ='CONDONADOS' WHERE NUM_DOC > 0 AND (Tipo COLLATE Latin1_GENERAL_CS_AS ='Condonados' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='Condonado' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='CONDONADO')");
                    // Only this exact mixed-case spelling is normalized for this type.
                    Script.AppendLine("UPDATE " + HeaderTableName + " SET Tipo ='RETORNO INVERSIONES' WHERE NUM_DOC > 0 AND Tipo COLLATE Latin1_GENERAL_CS_AS ='Retorno Inversiones'");
                    Script.AppendLine("UPDATE " + HeaderTableName + " SET Tipo ='EXIGIBLES' WHERE NUM_DOC > 0 AND (Tipo COLLATE Latin1_GENERAL_CS_AS ='Exigible' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='Exigibles' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='EXIGIBLE')	");
                    Script.AppendLine("UPDATE " + HeaderTableName + " SET Tipo ='FIRMES' WHERE NUM_DOC > 0 AND (Tipo COLLATE Latin1_GENERAL_CS_AS ='Firme' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='Firmes' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='FIRME')	");
                    Script.AppendLine("UPDATE " + HeaderTableName + " SET Tipo ='NO LOCALIZADOS' WHERE NUM_DOC > 0 AND (Tipo COLLATE Latin1_GENERAL_CS_AS ='No Localizados' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='No Localizado' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='NO LOCALIZADO')	");
                    Script.AppendLine("UPDATE " + HeaderTableName + " SET Tipo ='SENTENCIAS' WHERE NUM_DOC > 0 AND (Tipo COLLATE Latin1_GENERAL_CS_AS ='Sentencias' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='Sentencia' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='SENTENCIA')	");
                    // All seven updates go in one batch on ConnectionString, and each touches only
                    // live rows (NUM_DOC > 0).
                    SqlHelper.ExecuteNonQuery(Script.ToString(), ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.UpdateTypeA69: " + ex.Message);
            }
        }
        #endregion

    }
}
