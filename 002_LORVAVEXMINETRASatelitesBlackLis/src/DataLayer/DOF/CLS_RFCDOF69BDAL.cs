/*
 * Reads, writes and soft-deletes records of the RFCDOF69B book, whose physical header table name
 * is looked up at run time through CLS_MAESTRA, and produces the T-SQL texts and stored-procedure
 * calls that compare lists of RFCs against that book. Single records travel as CLS_RFCDOF69BInfo
 * objects, mapped from DataRows or turned into CLS_FieldValues lists for the Functions book
 * helpers. The script builders only return text, and that SQL reads temp tables #RFCS and
 * #LN69BDOF_TMP and values @VERIFICAR, @ORIGEN, @RANGO and @USUARIO that it never creates, so it
 * runs only where those already exist. ConnectionString and HeaderTableName are shared state, and
 * several methods overwrite HeaderTableName.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.DataAccess;
using System.Collections.Generic;
using LORVAVEX.PROCNASA.Utilidades.XML;
using System.Collections;
using System.Text;
using System.Web;
using System.Windows.Forms;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.DOF
{
    /// <summary>
    /// Public methods work on ConnectionString unless they take a SqlConnection; the ones that take
    /// one rely on temp tables created earlier on that same open connection.
    /// </summary>
    public class CLS_RFCDOF69BDAL
    {
        #region ATTRIBUTES

        /// <summary>
        /// Filled only from the global system connection string in the constructor; when that
        /// setting is empty it stays null and is handed on as null to SqlHelper and CLS_MAESTRA.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Key under which CLS_MAESTRA resolves the physical header table, and also the book name
        /// given to Functions.InsertinBook and UpdateinBook, so changing it changes which table
        /// every CRUD call reaches.
        /// </summary>
        public const string BookName = "RFCDOF69B";

        /// <summary>
        /// File name of the field-definition XML; ProcedureInsertBookDOFA69B joins it with a
        /// backslash to the DirDescargaXML directory of the general configuration.
        /// </summary>
        public const string XMLName = "DOF_A69B_Local.xml";

        /// <summary>
        /// Same name as the temp table that CreateTableTMP_DOF creates and the individual listing
        /// fills; both scripts spell the name literally, so changing this constant alone changes
        /// neither.
        /// </summary>
        public const string TableTMPDOF = "#RESULT_I_DOF69B";
        #endregion

        #region PRIVATE ATTRIBUTES

        /// <summary>
        /// Physical table of the book, empty until resolved. The constructor sets it once;
        /// GetListaRFCDOFGeneral69B, GetListaRFCDOFIndividual69B, VerifyDefaultProceduresDOFA69B
        /// and ScriptsNewRFCsDOFA69B overwrite it with a fresh lookup. GetEntityObject, Insert and
        /// Update do nothing while it is empty, whereas Delete formats it into its SQL as it
        /// stands.
        /// </summary>
        public string HeaderTableName = string.Empty;

        /// <summary>
        /// Lookup helper bound to the same connection string; assigned only when the constructor
        /// finds a configured connection, and the later methods build their own CLS_MAESTRA instead
        /// of reusing it.
        /// </summary>
        private CLS_MAESTRA MaestraDal;

        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Initializes new instance of CLS_RFCDOF69BDAL
        /// </summary>
        public CLS_RFCDOF69BDAL()
        {
            // Without a configured system connection the instance keeps a null connection string,
            // an empty table name and no MaestraDal, and the read and write methods then return
            // their empty results.
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;

                MaestraDal = new CLS_MAESTRA
                {
                    ConnectionString = this.ConnectionString
                };

                // Resolving here lets the CRUD methods skip a lookup of their own; they only test
                // that the name is not empty.
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
            }
        }
        #endregion

        #region METODOS CRUD
        /// <summary>
        /// Returns the record whose NUM_DOC equals Id, or null when the table name is unknown or no
        /// row matches. Because Delete negates NUM_DOC, deleted record 17 can still be fetched by
        /// passing -17. Id is an int, so its formatted text is a plain number.
        /// </summary>
        public CLS_RFCDOF69BInfo GetEntityObject(int Id)
        {
            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                // Every column is selected because GetEntityObject(DataRow) reads fifteen of them
                // by name.
                DataTable DtResult = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};", HeaderTableName, Id), ConnectionString);
                // Only the first row is mapped; a null DataTable is treated like an empty one.
                if (DtResult != null && DtResult.Rows.Count > 0)
                {
                    return GetEntityObject(DtResult.Rows[0]);
                }
            }
            return null;
        }

        /// <summary>
        /// Copies each column into the entity, skipping DBNull so those properties keep whatever
        /// CLS_RFCDOF69BInfo starts with. Every column named here must exist in the row, since the
        /// DataRow indexer throws for an unknown column name.
        /// </summary>
        private CLS_RFCDOF69BInfo GetEntityObject(DataRow row)
        {
            if (row != null)
            {
                CLS_RFCDOF69BInfo RFCDOF69B = new CLS_RFCDOF69BInfo();

                // NUM_DOC is the record number Update and Delete work on; a soft-deleted row maps
                // to a negative Id.
                if (row["NUM_DOC"] != DBNull.Value)
                    RFCDOF69B.Id = Convert.ToInt32(row["NUM_DOC"]);

                if (row["RFC"] != DBNull.Value)
                    RFCDOF69B.RFC = row["RFC"].ToString();

                if (row["RazonSocial"] != DBNull.Value)
                    RFCDOF69B.RazonSocial = row["RazonSocial"].ToString();

                if (row["Tipo"] != DBNull.Value)
                    RFCDOF69B.Tipo = row["Tipo"].ToString();

                if (row["NUM_OFICIO"] != DBNull.Value)
                    RFCDOF69B.NUM_OFICIO = row["NUM_OFICIO"].ToString();

                // FechaDePublicacion and FhaNotificacionOficioPresuncion stay text, while
                // FhaAltaDoc and FechaValidacionRFC go through Convert.ToDateTime and throw if the
                // stored value cannot be converted.
                if (row["FechaDePublicacion"] != DBNull.Value)
                    RFCDOF69B.FechaDePublicacion = row["FechaDePublicacion"].ToString();

                if (row["FhaNotificacionOficioPresuncion"] != DBNull.Value)
                    RFCDOF69B.FhaNotificacionOficioPresuncion = row["FhaNotificacionOficioPresuncion"].ToString();

                if (row["FhaAltaDoc"] != DBNull.Value)
                    RFCDOF69B.FhaAltaDoc = Convert.ToDateTime(row["FhaAltaDoc"]);

                if (row["URL_doc"] != DBNull.Value)
                    RFCDOF69B.URL_doc = row["URL_doc"].ToString();

                if (row["Origen"] != DBNull.Value)
                    RFCDOF69B.Origen = row["Origen"].ToString();

                // EstatusInvestigacion and UsuarioCambioEstatus are the columns
                // CambiarEstatusInvestigacion writes by NUM_DOC; the two general columns below are
                // written by RFC in CambiarEstatusInvestigacionDOFGeneral.
                if (row["EstatusInvestigacion"] != DBNull.Value)
                    RFCDOF69B.EstatusInvestigacion = row["EstatusInvestigacion"].ToString();

                if (row["UsuarioCambioEstatus"] != DBNull.Value)
                    RFCDOF69B.UsuarioCambioEstatus = row["UsuarioCambioEstatus"].ToString();

                if (row["FechaValidacionRFC"] != DBNull.Value)
                    RFCDOF69B.FechaValidacionRFC = Convert.ToDateTime(row["FechaValidacionRFC"]);

                /*DOF GLOBAL*/
                if (row["EstatusInvestigacionGeneral"] != DBNull.Value)
                    RFCDOF69B.EstatusInvestigacionGeneral = row["EstatusInvestigacionGeneral"].ToString();

                if (row["UsuarioCambioEstatusGeneral"] != DBNull.Value)
                    RFCDOF69B.UsuarioCambioEstatusGeneral = row["UsuarioCambioEstatusGeneral"].ToString();

                return RFCDOF69B;
            }
            else
            {
                // A null row is rejected here; the public overload never reaches this because it
                // passes Rows[0] only after checking the count.
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
            }
        }

        /// <summary>
        /// Permite insertar un registro
        /// </summary>
        /// <param name="RFCDOF69B"></param>
        public int Insert(CLS_RFCDOF69BInfo RFCDOF69B)
        {
            // Sends all fourteen data columns by name with their field type and returns whatever
            // Functions.InsertinBook returns; a null entity or an unresolved table name skips the
            // write and returns 0. Any exception is rethrown as a plain Exception carrying only
            // the message, so callers cannot catch by the original type.
            try
            {
                if (RFCDOF69B != null)
                {
                    // NUM_DOC is not in the list, so the entity's Id plays no part in an insert.
                    List<CLS_FieldValues> FieldValues = new List<CLS_FieldValues>();
                    /*Agregar campos*/
                    FieldValues.Add(new CLS_FieldValues("RFC", RFCDOF69B.RFC, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("RazonSocial", RFCDOF69B.RazonSocial, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("Tipo", RFCDOF69B.Tipo, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("NUM_OFICIO", RFCDOF69B.NUM_OFICIO, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("FechaDePublicacion", RFCDOF69B.FechaDePublicacion, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("FhaNotificacionOficioPresuncion", RFCDOF69B.FhaNotificacionOficioPresuncion, ModEnums.FieldType.Texto));

                    // The two DateTime values go as text made by ToString(), so their format
                    // follows the current thread culture; they are marked Fecha while the
                    // publication and notification dates above go as Texto, matching how
                    // GetEntityObject reads them back.
                    FieldValues.Add(new CLS_FieldValues("FhaAltaDoc", RFCDOF69B.FhaAltaDoc.ToString().Trim(), ModEnums.FieldType.Fecha));

                    FieldValues.Add(new CLS_FieldValues("URL_doc", RFCDOF69B.URL_doc, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("Origen", RFCDOF69B.Origen, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("EstatusInvestigacion", RFCDOF69B.EstatusInvestigacion, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("UsuarioCambioEstatus", RFCDOF69B.UsuarioCambioEstatus, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("FechaValidacionRFC", RFCDOF69B.FechaValidacionRFC.ToString().Trim(), ModEnums.FieldType.Fecha));

                    FieldValues.Add(new CLS_FieldValues("EstatusInvestigacionGeneral", RFCDOF69B.EstatusInvestigacionGeneral, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("UsuarioCambioEstatusGeneral", RFCDOF69B.UsuarioCambioEstatusGeneral, ModEnums.FieldType.Texto));
                    
                    // InsertinBook receives BookName rather than HeaderTableName; the name check
                    // only decides whether the call is made.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, FieldValues, null, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Permite actualizar un registro de tipo DOF
        /// </summary>
        /// <param name="RFCDOF69B"></param>
        public int Update(CLS_RFCDOF69BInfo RFCDOF69B)
        {
            // Mirrors Insert with the same fourteen columns and passes the entity's Id to
            // Functions.UpdateinBook to pick the row; a null entity or unresolved table returns 0,
            // and errors are rethrown as a plain Exception with the original message.
            try
            {
                if (RFCDOF69B != null)
                {
                    List<CLS_FieldValues> FieldValues = new List<CLS_FieldValues>();
                    /*Agregar campos*/
                    FieldValues.Add(new CLS_FieldValues("RFC", RFCDOF69B.RFC, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("RazonSocial", RFCDOF69B.RazonSocial, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("Tipo", RFCDOF69B.Tipo, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("NUM_OFICIO", RFCDOF69B.NUM_OFICIO, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("FechaDePublicacion", RFCDOF69B.FechaDePublicacion, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("FhaNotificacionOficioPresuncion", RFCDOF69B.FhaNotificacionOficioPresuncion, ModEnums.FieldType.Texto));

                    // As in Insert, the text form of this date depends on the current culture.
                    FieldValues.Add(new CLS_FieldValues("FhaAltaDoc", RFCDOF69B.FhaAltaDoc.ToString().Trim(), ModEnums.FieldType.Fecha));

                    FieldValues.Add(new CLS_FieldValues("URL_doc", RFCDOF69B.URL_doc, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("Origen", RFCDOF69B.Origen, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("EstatusInvestigacion", RFCDOF69B.EstatusInvestigacion, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("UsuarioCambioEstatus", RFCDOF69B.UsuarioCambioEstatus, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("FechaValidacionRFC", RFCDOF69B.FechaValidacionRFC.ToString().Trim(), ModEnums.FieldType.Fecha));

                    FieldValues.Add(new CLS_FieldValues("EstatusInvestigacionGeneral", RFCDOF69B.EstatusInvestigacionGeneral, ModEnums.FieldType.Texto));

                    FieldValues.Add(new CLS_FieldValues("UsuarioCambioEstatusGeneral", RFCDOF69B.UsuarioCambioEstatusGeneral, ModEnums.FieldType.Texto));

                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.UpdateinBook(BookName, FieldValues, null, RFCDOF69B.Id, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Permite eliminar un registro
        /// </summary>
        /// <param name="Id"></param>
        public int Delete(int Id)
        {
            // Soft delete: NUM_DOC is multiplied by -1, so record 17 becomes -17 and drops out of
            // every query here that filters NUM_DOC > 0, and a second call with 17 finds no row.
            // The batch ends with SELECT @@RowCount, and whatever SqlHelper.ExecuteNonQuery
            // returns is converted to int.
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id), ConnectionString));
        }
        #endregion

        #region FUNCIONES REQUERIDAS PROCESO DOF 69B

        /*FUNCIONES DOF GENERAL*/
        public string GetListaRFCDOFGeneral69B()
        {
            DataTable dt = new DataTable();
            StringBuilder Query = new StringBuilder();

            // Returns the text of the general listing batch without running it. The batch uses
            // @VERIFICAR and @ORIGEN without declaring them and reads #RFCS and #LN69BDOF_TMP, so
            // it only runs where those exist, such as a procedure body with those parameters;
            // LoadGridDOFGeneralA69B passes exactly these two to usp_RPT_GetLoadGeneralDOFA69B. An
            // empty book table name yields an empty string.
            try
            {
                CLS_MAESTRA Maestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                // Refreshes the shared HeaderTableName; the client and supplier tables are
                // resolved under eClient and eSupplier, and only the book table name is checked
                // for emptiness.
                HeaderTableName = Maestra.GetHeaderTableName(BookName);

                string HeaderTableName2 = Maestra.GetHeaderTableName("eClient");
                string HeaderTableName3 = Maestra.GetHeaderTableName("eSupplier");

                // Holds the list the submitted RFCs are checked against; the same name replaces
                // @WS_A in VerifyDefaultProceduresDOFA69B, and the table must already exist in the
                // session that runs the batch.
                string TableName = "#LN69BDOF_TMP";
                // Table of attached documents; the batch reads it to set ADJUNTOS.
                string TableArticulo = Maestra.GetHeaderTableName("Digitalizador_Articulo69");

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The comment written into the SQL documents the two @VERIFICAR modes: 0
                    // checks a submitted RFC list, 1 loads the grid from the book alone.
                    Query.AppendLine("/*");
                    Query.AppendLine("@VERIFICAR");
                    Query.AppendLine("0= VERIFICACION");
                    Query.AppendLine("1= CARGAR GRID INICIO");
                    Query.AppendLine("*/");
                    Query.AppendLine("");
                    // The whole batch runs in one transaction; the CATCH block rolls back and
                    // raises nothing, so a failure ends with no result set instead of an error
                    // reaching the caller.
                    Query.AppendLine("BEGIN TRY");
                    Query.AppendLine("	BEGIN TRANSACTION;");
                    Query.AppendLine("");
                    // @FILTROORIGEN holds an extra WHERE fragment chosen by @ORIGEN and is
                    // concatenated into the dynamic @SQL; it stays empty when @VERIFICAR is not 0,
                    // so that path lists every live row.
                    Query.AppendLine(" DECLARE @FILTROORIGEN NVARCHAR(100)");
                    Query.AppendLine(" DECLARE @SQL NVARCHAR(MAX)");
                    Query.AppendLine(" SET @FILTROORIGEN=''");
                    Query.AppendLine(" SET @SQL =''");
                    // The INSERT INTO #RESULT SELECT statements below list no columns, so each
                    // select must return values in exactly this column order; the trailing
                    // ADJUNTOS starts as 0 and is raised to 1 later.
                    Query.AppendLine(" CREATE TABLE #RESULT (ID INT, RFC NVARCHAR (25),RAZONSOCIAL NVARCHAR(MAX), TIPO NVARCHAR(100),OFICIO NVARCHAR (MAX),FECHADEPUBLICACION NVARCHAR(200),");
                    Query.AppendLine("	FECHANOTIFICACION NVARCHAR (200),ORIGEN NVARCHAR (50),FECHACAPTURANASA DATETIME,ESTATUSINVESTIGACION NVARCHAR (500),USUARIOCAMBIODEESTATUS NVARCHAR (50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500),USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50), ADJUNTOS BIT)");
                    // #DOCDI holds each RFC that has a live attachment of the DOF69B article type;
                    // #RFCTMP holds the submitted RFCs found among clients or suppliers, with an
                    // origin label and company name.
                    Query.AppendLine(" CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    Query.AppendLine(" CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                    Query.AppendLine("");
                    // Verification path. @ORIGEN 0 looks the RFCs of #RFCS up among both clients
                    // and suppliers, 1 only suppliers, and any other value only clients, matching
                    // the ALL, SUPPLIERS and CLIENTS codes noted in the generated insert
                    // procedure.
                    Query.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                    Query.AppendLine("	 IF (@ORIGEN=0) BEGIN");
                    Query.AppendLine("		 INSERT INTO #RFCTMP");
                    Query.AppendLine("		 SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    // Both sides are forced to COLLATE DATABASE_DEFAULT because temp tables take
                    // the collation of tempdb and comparing them with user-table columns of
                    // another collation would fail. Client rows with NUM_DOC <= 0 are deleted ones
                    // and are skipped, as are the two fixed RFC values listed. An RFC that is both
                    // client and supplier gets two rows, one per origin.
                    Query.AppendLine("		 INNER JOIN " + HeaderTableName2 + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    Query.AppendLine("");
                    Query.AppendLine("		 INSERT INTO #RFCTMP");
                    Query.AppendLine("		 SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    Query.AppendLine("		 INNER JOIN " + HeaderTableName3 + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    Query.AppendLine("");

                    Query.AppendLine("");
                    // Quotes are doubled because the fragment sits inside a string literal; once
                    // stored, @FILTROORIGEN reads AND DOFA69B.ORIGEN ... IN
                    // ('CLIENTES','PROVEEDORES') and is appended after WHERE DOFA69B.NUM_DOC > 0.
                    Query.AppendLine("      SET @FILTROORIGEN =' AND DOFA69B.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'')'");
                    Query.AppendLine("	 END");
                    Query.AppendLine("");
                    Query.AppendLine("	 ELSE BEGIN");
                    Query.AppendLine("		 IF(@ORIGEN =1) BEGIN");
                    Query.AppendLine("		   INSERT INTO #RFCTMP");
                    Query.AppendLine("		   SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    Query.AppendLine("		   INNER JOIN " + HeaderTableName3 + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    Query.AppendLine("");

                    Query.AppendLine("");
                    Query.AppendLine("        SET @FILTROORIGEN =' AND DOFA69B.ORIGEN COLLATE DATABASE_DEFAULT =''PROVEEDORES'''");
                    Query.AppendLine("		 END");
                    Query.AppendLine("");
                    Query.AppendLine("		 ELSE BEGIN");
                    Query.AppendLine("		   INSERT INTO #RFCTMP");
                    Query.AppendLine("		   SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    Query.AppendLine("		   INNER JOIN " + HeaderTableName2 + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    Query.AppendLine("");
                    Query.AppendLine("        SET @FILTROORIGEN =' AND DOFA69B.ORIGEN COLLATE DATABASE_DEFAULT = ''CLIENTES'''");
                    Query.AppendLine("		 END");
                    Query.AppendLine("	 END");
                    // The SELECT is built as text and run with SP_EXECUTESQL so the origin filter
                    // can be appended; #RESULT, created by the outer batch, is visible in that
                    // inner scope, so the rows land there.
                    Query.AppendLine("  SET @SQL='INSERT INTO #RESULT");
                    Query.AppendLine("  SELECT DOFA69B.NUM_DOC, DOFA69B.RFC, DOFA69B.RAZONSOCIAL, DOFA69B.TIPO, DOFA69B.NUM_OFICIO, DOFA69B.FECHADEPUBLICACION, DOFA69B.FHANOTIFICACIONOFICIOPRESUNCION, DOFA69B.ORIGEN, DOFA69B.FHAALTADOC, DOFA69B.ESTATUSINVESTIGACION, DOFA69B.USUARIOCAMBIOESTATUS,DOFA69B.ESTATUSINVESTIGACIONGENERAL,DOFA69B.USUARIOCAMBIOESTATUSGENERAL,0 ");
                    Query.AppendLine(" FROM " + HeaderTableName + " DOFA69B");
                    Query.AppendLine("  WHERE DOFA69B.NUM_DOC > 0 '+@FILTROORIGEN");
                    Query.AppendLine("  EXECUTE SP_EXECUTESQL @SQL");
                    // Grid path: every live book row goes into #RESULT with ORIGEN upper-cased,
                    // whereas the verification path copies ORIGEN as stored.
                    Query.AppendLine("	 END ELSE BEGIN");
                    Query.AppendLine("   SET @SQL='INSERT INTO #RESULT SELECT NUM_DOC, RFC, RAZONSOCIAL, TIPO,NUM_OFICIO ,FECHADEPUBLICACION,FHANOTIFICACIONOFICIOPRESUNCION,UPPER(ORIGEN),FHAALTADOC,ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS,ESTATUSINVESTIGACIONGENERAL,USUARIOCAMBIOESTATUSGENERAL,0 ");
                    Query.AppendLine("   FROM " + HeaderTableName + " WHERE NUM_DOC>0 '+ @FILTROORIGEN + ' ORDER BY FHAALTADOC DESC'");
                    Query.AppendLine("    EXECUTE SP_EXECUTESQL @SQL");
                    Query.AppendLine("  END");
                    // Filled on both paths; DISTINCT keeps one row per RFC, and ArticleType.DOF69B
                    // is written into the text as its integer value when the text is built.
                    Query.AppendLine("  INSERT INTO #DOCDI");
                    Query.AppendLine(" SELECT DISTINCT (RFC), (1)AS BIT FROM " + TableArticulo + " WHERE NUM_DOC >0 AND TIPOARTICULO =" + Convert.ToInt32(ArticleType.DOF69B) + "");
                    Query.AppendLine("");
                    // Submitted RFCs absent from #LN69BDOF_TMP are added with ID 0 and TIPO 'RFC
                    // SIN INCIDENCIAS'; the column list omits ADJUNTOS and the other fields, so
                    // they are NULL. Example: #RFCTMP holds A and B, only A is in #LN69BDOF_TMP,
                    // so B gets one such row.
                    Query.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                    Query.AppendLine("	   INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    Query.AppendLine("	   SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS'");
                    Query.AppendLine("	   FROM #RFCTMP T1 ");
                    Query.AppendLine("    LEFT JOIN " + TableName + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    Query.AppendLine("	   WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    Query.AppendLine("");
                    Query.AppendLine("    ---DROP TABLE #RFCS");
                    Query.AppendLine("  -- DROP TABLE " + TableName);
                    Query.AppendLine("	 END");
                    Query.AppendLine("");
                    // Sets ADJUNTOS to 1 for every result row whose RFC is in #DOCDI; the rest
                    // keep 0 from the book select or NULL from the no-incidence insert.
                    Query.AppendLine("UPDATE DOFA69B SET DOFA69B.ADJUNTOS= R.ADJUNTOS");
                    Query.AppendLine("FROM #RESULT DOFA69B");
                    Query.AppendLine("INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = DOFA69B.RFC COLLATE DATABASE_DEFAULT ");
                    Query.AppendLine("");
                    // This SELECT is the only result set the batch returns; the temp tables are
                    // dropped after it.
                    Query.AppendLine(" SELECT * FROM #RESULT");
                    Query.AppendLine("");
                    Query.AppendLine(" DROP TABLE #RFCTMP");
                    Query.AppendLine(" DROP TABLE #RESULT");
                    Query.AppendLine(" DROP TABLE #DOCDI");
                    Query.AppendLine("");
                    Query.AppendLine("	COMMIT TRANSACTION;");
                    Query.AppendLine("END TRY");
                    Query.AppendLine("BEGIN CATCH");
                    Query.AppendLine("	ROLLBACK TRANSACTION;");
                    Query.AppendLine("END CATCH");
                }
                return Query.ToString();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /*FUNCIONES DOF INDIVIDUAL*/
        public string GetListaRFCDOFIndividual69B()
        {
            DataTable dt = new DataTable();
            StringBuilder Query = new StringBuilder();

            // Returns the text of the individual listing batch without running it; like the
            // general one it needs @VERIFICAR, @ORIGEN, #RFCS and #LN69BDOF_TMP, and in addition
            // #RESULT_I_DOF69B from CreateTableTMP_DOF. LoadGridDOFIndividualA69B passes the same
            // two parameters to usp_RPT_GetLoadIndividualDOFA69B. An empty book table name yields
            // an empty string.
            try
            {
                CLS_MAESTRA Maestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                // Overwrites the shared HeaderTableName; the client, supplier and attachment
                // tables are looked up by name on every call.
                HeaderTableName = Maestra.GetHeaderTableName(BookName);

                string HeaderTableName2 = Maestra.GetHeaderTableName("eClient");

                string HeaderTableName3 = Maestra.GetHeaderTableName("eSupplier");

                string TableName = "#LN69BDOF_TMP";

                string TableArticulo = Maestra.GetHeaderTableName("Digitalizador_Articulo69");

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    Query.AppendLine("/*");
                    Query.AppendLine("@VERIFICAR");
                    Query.AppendLine("0= VERIFICACION");
                    Query.AppendLine("1= CARGAR GRID INICIO");
                    Query.AppendLine("*/");
                    Query.AppendLine("");

                    Query.AppendLine("BEGIN TRY");
                    Query.AppendLine("	BEGIN TRANSACTION;");
                    Query.AppendLine("");
                    Query.AppendLine("   DECLARE @FILTROORIGEN NVARCHAR(100)");
                    Query.AppendLine("   DECLARE @SQL NVARCHAR(MAX)");
                    Query.AppendLine("   SET @FILTROORIGEN=''");
                    Query.AppendLine("   SET @SQL =''");
                    // Column order here matches #DOF69B and the #RESULT_I_DOF69B of
                    // CreateTableTMP_DOF, which the INSERT ... SELECT * statements below depend
                    // on; reordering any one of the three breaks those copies.
                    Query.AppendLine("   CREATE TABLE #RESULT (ID INT,  RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX), TIPO NVARCHAR(100),NUM_OFICIO NVARCHAR(MAX),FECHADEPUBLICACION NVARCHAR (200),FHANOTIFICACIONOFICIOPRESUNCION NVARCHAR (200),FHAALTADOC DATETIME,ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50),ADJUNTOS BIT,[ESTATUSINVESTIGACIONGENERAL] NVARCHAR(500), [USUARIOCAMBIOESTATUSGENERAL] NVARCHAR(50))");
                    Query.AppendLine("   CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    Query.AppendLine("");
                    // Everything is built inside this branch; when @VERIFICAR is not 0 #RESULT
                    // stays empty and the final SELECT returns no rows.
                    Query.AppendLine("   IF (@VERIFICAR =0) BEGIN");
                    Query.AppendLine("	     CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");

                    Query.AppendLine("      CREATE TABLE #DOF69B (ID INT,RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),NUM_OFICIO NVARCHAR(MAX),FECHADEPUBLICACION NVARCHAR (200),FHANOTIFICACIONOFICIOPRESUNCION NVARCHAR (200),FHAALTADOC DATETIME,ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50),ADJUNTOS BIT,[ESTATUSINVESTIGACIONGENERAL] NVARCHAR(500), [USUARIOCAMBIOESTATUSGENERAL] NVARCHAR(50))");
                    Query.AppendLine("");

                    // Same origin codes as the general listing, but the fixed RFC values are not
                    // excluded, and after the lookups every RFC of #RFCS still missing from
                    // #RFCTMP is added with empty origin and name. Example: #RFCS holds A and B
                    // and only A is a client, so #RFCTMP gets (A, 'CLIENTES', its name) and (B,
                    // '', '').
                    Query.AppendLine("      IF (@ORIGEN=0) BEGIN");
                    Query.AppendLine("	        INSERT INTO #RFCTMP");
                    Query.AppendLine("	        SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    Query.AppendLine("         INNER JOIN " + HeaderTableName2 + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    Query.AppendLine("");
                    Query.AppendLine("         INSERT INTO #RFCTMP");
                    Query.AppendLine("         SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    Query.AppendLine("         INNER JOIN " + HeaderTableName3 + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    Query.AppendLine("");
                    Query.AppendLine("         INSERT INTO #RFCTMP");
                    Query.AppendLine("         SELECT R1.RFC,'',''	FROM #RFCS R1");
                    Query.AppendLine("         LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    Query.AppendLine("         WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    Query.AppendLine("");
                    Query.AppendLine("         SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'','''')'");
                    Query.AppendLine("      END");

                    Query.AppendLine("      ELSE BEGIN");
                    Query.AppendLine("	         IF(@ORIGEN =1) BEGIN");
                    Query.AppendLine("             INSERT INTO #RFCTMP");
                    Query.AppendLine("             SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    Query.AppendLine("             INNER JOIN " + HeaderTableName3 + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    Query.AppendLine("");
                    Query.AppendLine("             INSERT INTO #RFCTMP");
                    Query.AppendLine("             SELECT R1.RFC,'',''	FROM #RFCS R1");
                    Query.AppendLine("             LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    Query.AppendLine("             WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    Query.AppendLine("");
                    Query.AppendLine("             SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''PROVEEDORES'','''')'");
                    Query.AppendLine("          END");
                    Query.AppendLine("");

                    Query.AppendLine("	         ELSE BEGIN");
                    Query.AppendLine("	            INSERT INTO #RFCTMP");
                    Query.AppendLine("	            SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    Query.AppendLine("             INNER JOIN " + HeaderTableName2 + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    Query.AppendLine("");
                    Query.AppendLine("	            INSERT INTO #RFCTMP");
                    Query.AppendLine("	            SELECT R1.RFC,'',''	FROM #RFCS R1");
                    Query.AppendLine("	            LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    Query.AppendLine("	            WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    Query.AppendLine("");
                    Query.AppendLine("             SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'','''')'");
                    Query.AppendLine("	         END");
                    Query.AppendLine("      END");

                    // Attachment flags as in the general listing: one row per RFC with a live
                    // DOF69B article.
                    Query.AppendLine("      INSERT INTO #DOCDI");
                    Query.AppendLine("      SELECT DISTINCT (RFC), (1)AS BIT FROM " + TableArticulo + " WHERE NUM_DOC >0 AND TIPOARTICULO =" + Convert.ToInt32(ArticleType.DOF69B) + "");
                    Query.AppendLine("");
                    // #DOF69B starts as a copy of every row of #LN69BDOF_TMP, not only those of
                    // #RFCS, with ID 0, empty statuses and ADJUNTOS 0; the list's NOMBRE column
                    // fills RAZONSOCIAL. The fourteen values must line up with the fourteen
                    // columns of #DOF69B.
                    Query.AppendLine("      INSERT INTO #DOF69B");
                    Query.AppendLine("      SELECT 0,RFC,NOMBRE,TIPO,NUM_OFICIO ,FECHADEPUBLICACION,FHANOTIFICACIONOFICIOPRESUNCION,FHAALTADOC,'','','',0,'',''");
                    Query.AppendLine("     FROM " + TableName + "");

                    Query.AppendLine("");
                    // Rows whose RFC has a live book entry take that NUM_DOC as ID plus its four
                    // status columns; the others keep ID 0. If several live book rows share an
                    // RFC, UPDATE ... FROM takes one of them without a defined choice.
                    Query.AppendLine("      UPDATE A69B SET A69B.ID= R.NUM_DOC, A69B.ESTATUSINVESTIGACION =R.ESTATUSINVESTIGACION, A69B.USUARIOCAMBIOESTATUS = R.USUARIOCAMBIOESTATUS, A69B.ESTATUSINVESTIGACIONGENERAL= R.ESTATUSINVESTIGACIONGENERAL, A69B.USUARIOCAMBIOESTATUSGENERAL=R.USUARIOCAMBIOESTATUSGENERAL FROM #DOF69B A69B");
                    Query.AppendLine("      INNER JOIN " + HeaderTableName + " R ON R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT");
                    Query.AppendLine("      WHERE R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT AND R.NUM_DOC >0");

                    Query.AppendLine("");
                    // ORIGEN comes upper-cased from #RFCTMP; list rows whose RFC was not submitted
                    // keep the empty origin.
                    Query.AppendLine("      UPDATE A69B SET A69B.ORIGEN=  UPPER(R.ORIGEN) FROM #DOF69B A69B");
                    Query.AppendLine("      INNER JOIN #RFCTMP R ON R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT");
                    Query.AppendLine("      WHERE R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT");
                    Query.AppendLine("");
                    // Submitted RFCs not in the list become 'RFC SIN INCIDENCIAS' rows with ID 0,
                    // as in the general listing; all #DOF69B rows are appended after them.
                    Query.AppendLine("      INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    Query.AppendLine("	     SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS' ");
                    Query.AppendLine("	     FROM #RFCTMP T1 ");
                    Query.AppendLine("      LEFT JOIN " + TableName + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    Query.AppendLine("      WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    Query.AppendLine("");
                    Query.AppendLine("      INSERT INTO #RESULT SELECT * FROM #DOF69B");
                    Query.AppendLine("");
                    Query.AppendLine("      UPDATE A69 SET A69.ADJUNTOS= R.ADJUNTOS");
                    Query.AppendLine("      FROM #RESULT A69");
                    Query.AppendLine("      INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                    Query.AppendLine("");
                    // Copies the finished rows into #RESULT_I_DOF69B, which exists only if
                    // CreateTableTMP_DOF's text ran earlier in the same session; otherwise this
                    // insert fails and the CATCH rolls everything back.
                    Query.AppendLine("      INSERT INTO  #RESULT_I_DOF69B SELECT * FROM #RESULT");
                    Query.AppendLine("");
                    Query.AppendLine("      DROP TABLE #DOF69B");
                    Query.AppendLine("      DROP TABLE #RFCTMP");
                    Query.AppendLine("   END");
                    Query.AppendLine("");
                    // ORDER BY ID DESC puts rows linked to book records, which carry their
                    // NUM_DOC, ahead of the ID 0 rows.
                    Query.AppendLine("   SELECT ID,  RFC ,RAZONSOCIAL, TIPO,NUM_OFICIO,FECHADEPUBLICACION,FHANOTIFICACIONOFICIOPRESUNCION,FHAALTADOC,ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS,ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL,ORIGEN ,ADJUNTOS  FROM #RESULT ORDER BY ID DESC");
                    Query.AppendLine("   DROP TABLE #RESULT");
                    Query.AppendLine("   DROP TABLE #DOCDI");
                    Query.AppendLine("");
                    Query.AppendLine("	COMMIT TRANSACTION;");
                    Query.AppendLine("END TRY");
                    Query.AppendLine("BEGIN CATCH");
                    Query.AppendLine("	ROLLBACK TRANSACTION;");
                    Query.AppendLine("END CATCH");
                }
                return Query.ToString();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Runs usp_RPT_GetLoadGeneralDOFA69B on the caller's open connection, so temp tables such
        /// as #RFCS created earlier on that connection stay in reach. Origen is converted to its
        /// integer code while Verificar is added as the enum value itself, leaving its conversion
        /// to SqlHelper. Errors come back prefixed with class and method name.
        /// </summary>
        public DataTable LoadGridDOFGeneralA69B(OriginType Origen, LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                Hashtable hash = new Hashtable();
                hash.Add("@VERIFICAR", Verificar);
                hash.Add("@ORIGEN", Convert.ToInt32(Origen));

                return SqlHelper.GetTableFromStoredProcedure("usp_RPT_GetLoadGeneralDOFA69B", hash, Connection, 999);
            }
            catch (Exception e)
            {
                throw new Exception("CLS_RFCDOF69BDAL.LoadGridDOFGeneralA69B: " + e.Message);
            }
        }

        /// <summary>
        /// Same call shape for usp_RPT_GetLoadIndividualDOFA69B; passing the open connection keeps
        /// the call in the session where temp tables made through ExecuteProcedureTMP live.
        /// </summary>
        public DataTable LoadGridDOFIndividualA69B(OriginType Origen, LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                Hashtable hash = new Hashtable();
                hash.Add("@VERIFICAR", Verificar);
                hash.Add("@ORIGEN", Convert.ToInt32(Origen));

                return SqlHelper.GetTableFromStoredProcedure("usp_RPT_GetLoadIndividualDOFA69B", hash, Connection, 999);
            }
            catch (Exception e)
            {
                throw new Exception("CLS_RFCDOF69BDAL.LoadGridDOFIndividualA69B: " + e.Message);
            }
        }

        /// <summary>
        /// Installs or refreshes the stored procedure SP_BL_InsertBookDOFA69B. FromCHK takes the
        /// text from the SP_BL_InsertBookDOF69B resource, otherwise ProcedureInsertBookDOFA69B
        /// generates it from the field XML. Tokens are swapped for table names and, if the
        /// procedure exists, CREATE PROCEDURE becomes ALTER PROCEDURE so the same text can run
        /// again. It has to run before InsertBookDOFA69B calls the procedure.
        /// </summary>
        public void VerifyDefaultProceduresDOFA69B(bool FromCHK)
        {
            try
            {
                Core.BusinessLayer.Funciones.Funciones functions = new BusinessLayer.Funciones.Funciones();

                CLS_MAESTRA Maestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                HeaderTableName = Maestra.GetHeaderTableName(BookName);

                string HeaderTableName2 = Maestra.GetHeaderTableName("eClient");

                string HeaderTableName3 = Maestra.GetHeaderTableName("eSupplier");

                string Query = string.Empty;

                if (FromCHK)
                {
                    // The resource text is used as is apart from the token and CREATE swaps below.
                    Query = Properties.Resources.SP_BL_InsertBookDOF69B;
                }
                else
                {
                    Query = ProcedureInsertBookDOFA69B();
                }

                // string.Replace changes every occurrence: @RFCDOF69B becomes the book table,
                // @ECLIENT the client table, @PROVEEDOR the supplier table and @WS_A the temp list
                // #LN69BDOF_TMP, turning the tokens into table references before the text reaches
                // the server.
                Query = Query.Replace("@RFCDOF69B", HeaderTableName);
                Query = Query.Replace("@ECLIENT", HeaderTableName2);
                Query = Query.Replace("@PROVEEDOR", HeaderTableName3);
                Query = Query.Replace("@WS_A", "#LN69BDOF_TMP");


                // Existence is checked under the procedure name the generated text creates;
                // Replace is case-sensitive, so the text must spell CREATE PROCEDURE in capitals
                // for the swap to happen.
                if (functions.VerifyIfStoredExists("SP_BL_InsertBookDOFA69B", ConnectionString))
                {
                    Query = Query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                }

                SqlHelper.ExecuteNonQuery(Query, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_RFCDOF69BDAL.VerifyDefaultProceduresDOFA69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs SP_BL_InsertBookDOFA69B with the user name and the integer origin code on the
        /// caller's connection. The generated body reads #RFCS and #LN69BDOF_TMP, so both must be
        /// created and filled on this same open connection first, and
        /// VerifyDefaultProceduresDOFA69B must have installed the procedure. The returned table is
        /// the procedure's final SELECT of the whole book table.
        /// </summary>
        public DataTable InsertBookDOFA69B(OriginType Origen, string Usuario, SqlConnection Connection)
        {
            try
            {
                Hashtable hash = new Hashtable();
                hash.Add("@USUARIO", Usuario);
                // Origin codes: 0 both clients and suppliers, 1 suppliers, any other value
                // clients, following the branches of the generated body.
                hash.Add("@ORIGEN", Convert.ToInt32(Origen));

                return SqlHelper.GetTableFromStoredProcedure("SP_BL_InsertBookDOFA69B", hash, Connection, 999);
            }
            catch (Exception e)
            {
                throw new Exception("CLS_RFCDOF69BDAL.InsertBookDOFA69B: " + e.Message);
            }
        }

        public string ProcedureInsertBookDOFA69B()
        {
            try
            {
                // The download directory comes from the general configuration read through
                // CLS_ConfiguracionLNBAL.
                CLS_ConfiguracionLNBAL objConfigBAL = new CLS_ConfiguracionLNBAL();
                CLS_ConfiguracionLNInfo objConfigInfo = new CLS_ConfiguracionLNInfo();
                objConfigInfo = objConfigBAL.GetGeneralConfigInfo();

                DataSet dt = new DataSet();
                // ReadXml loads the file into a DataSet that must contain a table named Field with
                // FieldName, FieldType, FieldSize, FieldWS and Exclude columns; without that table
                // Tables["Field"] is null and the loop throws.
                dt.ReadXml(objConfigInfo.DirDescargaXML + "\\" + XMLName);

                // Headers collects column definitions, Result the source columns of non-excluded
                // fields, Result2 the select list for #RFCSENCONTRADOS and Result3 the LN-prefixed
                // book column names.
                string Querytype = string.Empty;
                string Headers = string.Empty;
                string Result = string.Empty;
                string Result2 = string.Empty;
                string Result3 = string.Empty;

                foreach (DataRow row in dt.Tables["Field"].Rows)
                {
                    string FieldSize = string.Empty;
                    // Size is derived only for TEXTO fields: MAX stays MAX, a number above 4000
                    // becomes MAX because NVARCHAR(n) allows at most 4000, and anything else is
                    // used as written. Example: 5000 gives NVARCHAR(MAX), 13 gives NVARCHAR(13); a
                    // non-numeric size other than MAX makes Convert.ToInt32 throw.
                    if (!string.IsNullOrEmpty(row["FieldSize"].ToString()))
                    {
                        if (row["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            if (row["FieldSize"].ToString().ToUpper() == "MAX")
                                FieldSize = "MAX";
                            else
                                if (Convert.ToInt32(row["FieldSize"].ToString()) > 4000)
                                    FieldSize = "MAX";
                                else
                                    FieldSize = row["FieldSize"].ToString();
                        }
                    }
                    // TEXTO maps to NVARCHAR, FECHA to DATETIME, BIT to BIT and NUMERO to INT,
                    // compared after ToUpper so the XML may use any case. Example: a field RFC,
                    // TEXTO, 13 adds [RFC] NVARCHAR(13), to Headers.
                    if (row["FieldType"].ToString().ToUpper() == "TEXTO")
                        Querytype = "NVARCHAR(" + FieldSize + ")";
                    if (row["FieldType"].ToString().ToUpper() == "FECHA")
                        Querytype = "DATETIME";
                    if (row["FieldType"].ToString().ToUpper() == "BIT")
                        Querytype = "BIT";
                    if (row["FieldType"].ToString().ToUpper() == "NUMERO")
                        Querytype = "INT";

                    Headers += "[" + row["FieldName"].ToString() + "] " + Querytype + ",";

                    // Result gets the source column FieldWS only for fields with Exclude 0; the
                    // type recomputed here is not part of that entry.
                    if (row["Exclude"].ToString() == "0")
                    {
                        if (row["FieldType"].ToString().ToUpper() == "TEXTO")
                            Querytype = "NVARCHAR(" + FieldSize + ")";
                        if (row["FieldType"].ToString().ToUpper() == "FECHA")
                            Querytype = "DATETIME";
                        if (row["FieldType"].ToString().ToUpper() == "BIT")
                            Querytype = "BIT";
                        if (row["FieldType"].ToString().ToUpper() == "NUMERO")
                            Querytype = "INT";

                        Result += "LN." + row["FieldWS"].ToString() + "" + ",";

                    }

                    // Chooses each field's value in #RFCSENCONTRADOS. Fields without a source
                    // column or with Exclude 1 get a constant: '' for TEXTO, null for FECHA, 0 for
                    // NUMERO and BIT, except ISARTICULO69 which gets 1. ORIGEN always comes from
                    // R.ORIGEN of #RFCTMP, and every other field reads ln.FieldWS from the
                    // downloaded list. An unknown type in the constant case adds nothing, leaving
                    // Result2 one entry short of Headers.
                    if ((string.IsNullOrEmpty(row["FieldWS"].ToString()) || row["Exclude"].ToString() == "1") && row["FieldName"].ToString().ToUpper() != "ORIGEN")
                    {
                        if (row["FieldType"].ToString().ToUpper() == "TEXTO")
                            Result2 = Result2 + "'',";
                        if (row["FieldType"].ToString().ToUpper() == "FECHA")
                            Result2 = Result2 + "null,";
                        if (row["FieldType"].ToString().ToUpper() == "BIT")
                        {
                            if (row["FieldName"].ToString().ToUpper() == "ISARTICULO69")
                                Result2 = Result2 + "1,";
                            else
                                Result2 = Result2 + "0,";
                        }
                        if (row["FieldType"].ToString().ToUpper() == "NUMERO")
                            Result2 = Result2 + "0,";
                    }
                    else if (row["FieldName"].ToString().ToUpper() == "ORIGEN")
                    {
                        Result2 = Result2 + "R.ORIGEN,";
                    }
                    else
                        Result2 = Result2 + "ln." + row["FieldWS"].ToString() + "" + ",";

                    // Each named field adds LN.FieldName; later Replace calls turn that prefix
                    // into bare column names or R1. references.
                    if (!string.IsNullOrEmpty(row["FieldName"].ToString()))
                    {
                        if (row["FieldType"].ToString().ToUpper() == "TEXTO")
                            Querytype = "NVARCHAR(" + FieldSize + ")";
                        if (row["FieldType"].ToString().ToUpper() == "FECHA")
                            Querytype = "DATETIME";
                        if (row["FieldType"].ToString().ToUpper() == "BIT")
                            Querytype = "BIT";
                        if (row["FieldType"].ToString().ToUpper() == "NUMERO")
                            Querytype = "INT";

                        Result3 += "LN." + row["FieldName"].ToString() + ",";
                    }

                    // Cleared so a row of unknown type does not carry over the previous row's
                    // type.
                    Querytype = string.Empty;
                }

                // Cuts the trailing comma and upper-cases the lists; with no Field rows a list is
                // empty and Substring(0, -1) throws ArgumentOutOfRangeException. Upper-casing is
                // what lets the later Replace of LN. and R1.FECHAVALIDACIONRFC match.
                Headers = Headers.Substring(0, Headers.Length - 1).ToUpper();

                Result = Result.Substring(0, Result.Length - 1).ToUpper();
                Result3 = Result3.Substring(0, Result3.Length - 1).ToUpper();

                Result2 = Result2.Substring(0, Result2.Length - 1).ToUpper();

                string Query = string.Empty;

                StringBuilder Procedure = new StringBuilder();
                // Its parameters @USUARIO and @ORIGEN are the two values InsertBookDOFA69B passes.
                Procedure.AppendLine("CREATE PROCEDURE [dbo].[SP_BL_InsertBookDOFA69B]");
                Procedure.AppendLine("@USUARIO NVARCHAR(50),");
                Procedure.AppendLine("@ORIGEN NVARCHAR(50)");
                Procedure.AppendLine("");
                Procedure.AppendLine("AS");
                Procedure.AppendLine("BEGIN");
                Procedure.AppendLine("   /* @ORIGEN");
                Procedure.AppendLine("   ALL = 0");
                Procedure.AppendLine("   SUPPLIERS = 1 ");
                Procedure.AppendLine("   CLIENTS = 2*/");
                Procedure.AppendLine("");
                Procedure.AppendLine("   BEGIN TRY");
                Procedure.AppendLine("	    BEGIN TRANSACTION;");
                // @FECHAVERIFICACION is taken once so every row inserted in a run shares the same
                // FHA_ALTA, which the numbering step uses to find them; @CVE_BLOQ is the active
                // block key registered for RFCDOF69B in DBCONF_BLOQ.
                Procedure.AppendLine("     DECLARE @CONT INT ");
                Procedure.AppendLine("     DECLARE @FECHAVERIFICACION DATETIME");
                Procedure.AppendLine("     SET @FECHAVERIFICACION = GETDATE()");
                Procedure.AppendLine("     DECLARE @CVE_BLOQ INTEGER = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCDOF69B' AND ESTATUS='A' )");
                Procedure.AppendLine("");
                // Fills #RFCTMP from #RFCS as the individual listing does, matched clients and
                // suppliers by origin code and then the unmatched RFCs with empty origin, while
                // also skipping the two fixed RFC values and deleted client or supplier rows.
                Procedure.AppendLine("     CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                Procedure.AppendLine("");
                Procedure.AppendLine("     IF (@ORIGEN=0) BEGIN");
                Procedure.AppendLine("	       INSERT INTO #RFCTMP");
                Procedure.AppendLine("	       SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                Procedure.AppendLine("	       INNER JOIN @ECLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                Procedure.AppendLine("");
                Procedure.AppendLine("	       INSERT INTO #RFCTMP");
                Procedure.AppendLine("	       SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                Procedure.AppendLine("	       INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                Procedure.AppendLine("");
                Procedure.AppendLine("	       INSERT INTO #RFCTMP");
                Procedure.AppendLine("	       SELECT R1.RFC,'',''	FROM #RFCS R1");
                Procedure.AppendLine("	       LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("        WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                Procedure.AppendLine("     END");
                Procedure.AppendLine("     ELSE BEGIN");
                Procedure.AppendLine("	       IF (@ORIGEN=1) BEGIN");
                Procedure.AppendLine("		      INSERT INTO #RFCTMP");
                Procedure.AppendLine("		      SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                Procedure.AppendLine("	          INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                Procedure.AppendLine("");
                Procedure.AppendLine("		      INSERT INTO #RFCTMP");
                Procedure.AppendLine("		      SELECT R1.RFC,'',''	FROM #RFCS R1");
                Procedure.AppendLine("		      LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("		      WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                Procedure.AppendLine("	       END");
                Procedure.AppendLine("	       ELSE BEGIN");
                Procedure.AppendLine("		     INSERT INTO #RFCTMP");
                Procedure.AppendLine("		     SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                Procedure.AppendLine("          INNER JOIN @ECLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                Procedure.AppendLine("");
                Procedure.AppendLine("		     INSERT INTO #RFCTMP");
                Procedure.AppendLine("		     SELECT R1.RFC,'',''	FROM #RFCS R1");
                Procedure.AppendLine("		     LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("		     WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                Procedure.AppendLine("	       END");
                Procedure.AppendLine("     END");
                Procedure.AppendLine("");
                Procedure.AppendLine("     SET @CONT = (SELECT COUNT(*) FROM #RFCTMP)");
                // #RESULT and #RFCSENCONTRADOS share NUM_DOC plus the Headers columns, and the
                // insert into #RFCSENCONTRADOS lists no columns, so Result2 must give one value
                // per Field row in the same order, which the single loop above ensures for fields
                // of known type.
                Procedure.AppendLine("     CREATE TABLE #RESULT (NUM_DOC [NUMERIC](9, 0), " + Headers + ")");
                Procedure.AppendLine("     CREATE TABLE #RFCSENCONTRADOS (NUM_DOC [NUMERIC](9, 0), " + Headers + ")");
                Procedure.AppendLine("");
                Procedure.AppendLine("     --BUSCAR RFCS CON ORIGENES");
                // The WHERE repeats the join condition, so only submitted RFCs that also appear in
                // the downloaded list reach #RFCSENCONTRADOS; an RFC listed several times in the
                // download yields one row per listing.
                Procedure.AppendLine("     INSERT INTO #RFCSENCONTRADOS");
                Procedure.AppendLine("     SELECT 0," + Result2 + "");
                Procedure.AppendLine("     FROM #RFCTMP R");
                Procedure.AppendLine("     LEFT OUTER JOIN @WS_A LN ON R.RFC COLLATE DATABASE_DEFAULT  = LN.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("     WHERE  R.RFC COLLATE DATABASE_DEFAULT  = LN.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("");
                Procedure.AppendLine("     /*ELIMINAR RFC NO ENCONTRADOS*/");
                // Soft-deletes each live book row whose RFC is no longer among the found RFCs by
                // negating NUM_DOC, so 12 becomes -12 and leaves every NUM_DOC > 0 view.
                Procedure.AppendLine("     UPDATE A69BDOF SET A69BDOF.NUM_DOC= A69BDOF.NUM_DOC *-1 FROM @RFCDOF69B A69BDOF");
                Procedure.AppendLine("     LEFT OUTER JOIN #RFCSENCONTRADOS A ON A.RFC COLLATE DATABASE_DEFAULT = A69BDOF.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("     WHERE A.RFC IS NULL AND A69BDOF.NUM_DOC >0");
                Procedure.AppendLine("");
                // When the book has rows, its live rows go to #RESULT as the duplicate check, and
                // investigation statuses already recorded for an RFC are copied onto the found
                // rows so new records for that RFC inherit them.
                Procedure.AppendLine("     IF ((SELECT COUNT(*) @RFCDOF69B)>0) BEGIN");
                Procedure.AppendLine("	       /*registros actuales DOF*/");
                Procedure.AppendLine("	       INSERT INTO #RESULT");
                Procedure.AppendLine("        SELECT LN.NUM_DOC," + Result3.ToString() + "");
                Procedure.AppendLine("	       FROM @RFCDOF69B LN WHERE LN.NUM_DOC >0");
                Procedure.AppendLine("");
                Procedure.AppendLine("	       /*ACTUALIZAR ESTATUS DE INVESTIGACION*/");
                Procedure.AppendLine("	       UPDATE  R1");
                Procedure.AppendLine("        SET R1.ESTATUSINVESTIGACION = R2.ESTATUSINVESTIGACION,  R1.USUARIOCAMBIOESTATUS = R2.USUARIOCAMBIOESTATUS, R1.ESTATUSINVESTIGACIONGENERAL= R2.ESTATUSINVESTIGACIONGENERAL, R1.USUARIOCAMBIOESTATUSGENERAL=R2.USUARIOCAMBIOESTATUSGENERAL");
                Procedure.AppendLine("        FROM #RFCSENCONTRADOS R1");
                Procedure.AppendLine("        INNER JOIN @RFCDOF69B R2");
                Procedure.AppendLine("        ON R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("        WHERE R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                Procedure.AppendLine("     END");
                Procedure.AppendLine("");
                Procedure.AppendLine("     /*INSERTAR NUEVOS REGISTROS*/");
                // Inserts found rows that have no live book row with the same RFC, NUM_OFICIO and
                // TIPO. Result3 without LN. gives target columns and with R1. gives values,
                // FECHAVALIDACIONRFC taking the run's timestamp. Example:
                // LN.RFC,LN.FECHAVALIDACIONRFC gives columns RFC,FECHAVALIDACIONRFC and values
                // R1.RFC,@FECHAVERIFICACION. NUM_DOC is not listed; the next step numbers rows
                // whose NUM_DOC is NULL.
                Procedure.AppendLine("     INSERT INTO @RFCDOF69B(CVE_BLOQ,FHA_ALTA,USUARIO," + Result3.Replace("LN.", "") + ")");
                Procedure.AppendLine("     SELECT @CVE_BLOQ,@FECHAVERIFICACION,@USUARIO," + Result3.Replace("LN.", "R1.").Replace("R1.FECHAVALIDACIONRFC", "@FECHAVERIFICACION").Replace("LN.FECHAVALIDACIONRFC", "@FECHAVERIFICACION") + "");
                Procedure.AppendLine("     FROM #RFCSENCONTRADOS R1");
                Procedure.AppendLine("     LEFT JOIN #RESULT T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND R1.NUM_OFICIO = T2.NUM_OFICIO AND R1.TIPO = T2.TIPO");
                Procedure.AppendLine("     WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                Procedure.AppendLine("");
                Procedure.AppendLine("     /*ACTUALIZAR NUM_DOC*/");
                // @NUM_DOC starts one below FOL_ACT, and SET @NUM_DOC = NUM_DOC = @NUM_DOC + 1
                // gives this run's rows consecutive numbers, MAXDOP 1 keeping it on one thread.
                // Example: FOL_ACT 100 and three new rows give 100, 101 and 102, and FOL_ACT
                // becomes 103.
                Procedure.AppendLine("     DECLARE @NUM_DOC NUMERIC(9,0);");
                Procedure.AppendLine("     SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ AND ESTATUS='A')-1)");
                Procedure.AppendLine("     UPDATE @RFCDOF69B SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAVERIFICACION OPTION(MAXDOP 1);");
                Procedure.AppendLine("     UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ;");
                Procedure.AppendLine("");
                // Upper-cases ORIGEN for all live rows, not only the new ones.
                Procedure.AppendLine("   UPDATE @RFCDOF69B SET ORIGEN = UPPER(ORIGEN) WHERE NUM_DOC >0");
                Procedure.AppendLine("");
                // Returns the whole book table, negated rows included; the temp tables are dropped
                // and the transaction committed afterwards, and the CATCH rolls back without
                // raising.
                Procedure.AppendLine("     SELECT * FROM @RFCDOF69B");
                Procedure.AppendLine("");
                Procedure.AppendLine("     DROP TABLE #RESULT");
                Procedure.AppendLine("     DROP TABLE #RFCTMP");
                Procedure.AppendLine("     DROP TABLE #RFCSENCONTRADOS");
                Procedure.AppendLine("	  COMMIT TRANSACTION;");
                Procedure.AppendLine("   END TRY");
                Procedure.AppendLine("   BEGIN CATCH");
                Procedure.AppendLine("	    ROLLBACK TRANSACTION;");
                Procedure.AppendLine("   END CATCH");
                Procedure.AppendLine("");
                Procedure.AppendLine("END");

                Query = Procedure.ToString();

                return Query;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Sets EstatusInvestigacion, and UsuarioCambioEstatus from the global user's login, on the
        /// records whose NUM_DOC is in ListaID. Ids go through BuildIdList, so a non-numeric id
        /// throws before any SQL is sent. Returns -1 when the book table cannot be resolved,
        /// otherwise the batch's scalar result through Convert.ToInt32, which turns a null into 0.
        /// </summary>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            try
            {
                var NewEstatusInvestigacion = new CLS_EstatusInvestigacionInfo();
                CLS_MAESTRA Maestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                string TablaA69B = Maestra.GetHeaderTableName(BookName);

                var cprEstatusInvestigacion = new List<CLS_EstatusInvestigacionInfo>();

                if (!string.IsNullOrEmpty(TablaA69B))
                {
                    // Doubling single quotes keeps the literal intact: a status A'B is written as
                    // 'A''B' and stored as A'B.
                    string SafeEstatus = (Estatus ?? string.Empty).Replace("'", "''");
                    string SafeLogin = (PROCNASA.GLOBAL.gUsuario.Login ?? string.Empty).Replace("'", "''");
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(string.Format("UPDATE {0} SET EstatusInvestigacion = '{1}', UsuarioCambioEstatus='{2}' WHERE NUM_DOC in ({3});", TablaA69B, SafeEstatus, SafeLogin, BuildIdList(ListaID)), ConnectionString));
                }
                return -1;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Lists each distinct combination of NUM_OFICIO, FechaDePublicacion and URL_doc among live
        /// rows; an unresolved book table gives an empty DataTable without columns.
        /// </summary>
        public DataTable GetListURL()
        {
            try
            {
                DataTable Result = new DataTable();
                CLS_MAESTRA Maestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                string TablaA69B = Maestra.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(TablaA69B))
                {
                    Result = SqlHelper.ExecuteDatatable("SELECT DISTINCT NUM_OFICIO,FechaDePublicacion, URL_doc FROM " + TablaA69B + " WHERE NUM_DOC >0", ConnectionString);
                }

                return Result;
            }
            catch (Exception e)
            {
                throw new Exception("CLS_RFCDOF69BDAL.GetListURL: " + e.Message);
            }
        }

        /// <summary>
        /// Fetches the download history from the ValidateRFCNASA web service instead of the
        /// database; Timeout -1 lets the call wait without a limit, and failures come back wrapped
        /// with the method name.
        /// </summary>
        public DataTable GetListURLNASA()
        {
            try
            {
                DataTable Result = new DataTable();

                ValidateRFCNASA.ValidacionWebService WebService = new ValidateRFCNASA.ValidacionWebService();
                WebService.Timeout = -1;
                Result = WebService.GetDOFDownloadHistory();
                return Result;
            }
            catch (Exception e)
            {
                throw new Exception("CLS_RFCDOF69BDAL.GetListURLNASA: " + e.Message);
            }
        }

        /// <summary>
        /// Installs or updates the SQL function fn_DifferenceDateDOF from the resource text,
        /// switching CREATE FUNCTION to ALTER FUNCTION when it already exists; the batch from
        /// ScriptsNewRFCsDOFA69B calls this function, so it must be in place before that batch
        /// runs.
        /// </summary>
        public void GetDifferenceDateDOFFunction()
        {
            try
            {
                Core.BusinessLayer.Funciones.Funciones functions = new BusinessLayer.Funciones.Funciones();
                string Query = Core.Properties.Resources.fn_DifferenceDateDOF.ToString();

                if (functions.VerifyIfStoredExists("fn_DifferenceDateDOF", ConnectionString))
                {
                    Query = Query.Replace("CREATE FUNCTION", "ALTER FUNCTION");
                }

                SqlHelper.ExecuteNonQuery(Query, ConnectionString);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Sets the general investigation status and the changing user's login for every row whose
        /// RFC is in ListaRfcs, requoted by BuildTextList. There is no NUM_DOC filter, so
        /// soft-deleted rows of those RFCs change as well. Returns -1 without a book table.
        /// </summary>
        public int CambiarEstatusInvestigacionDOFGeneral(string ListaRfcs, string Estatus)
        {
            try
            {
                var NewEstatusInvestigacion = new CLS_EstatusInvestigacionInfo();
                CLS_MAESTRA Maestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                string TablaA69B = Maestra.GetHeaderTableName(BookName);

                var cprEstatusInvestigacion = new List<CLS_EstatusInvestigacionInfo>();

                if (!string.IsNullOrEmpty(TablaA69B))
                {
                    string SafeEstatus = (Estatus ?? string.Empty).Replace("'", "''");
                    string SafeLogin = (PROCNASA.GLOBAL.gUsuario.Login ?? string.Empty).Replace("'", "''");
                    return Convert.ToInt32(SqlHelper.ExecuteScalar("UPDATE " + TablaA69B + " SET EstatusInvestigacionGeneral = '" + SafeEstatus + "', UsuarioCambioEstatusGeneral='" + SafeLogin + "' WHERE RFC in (" + BuildTextList(ListaRfcs) + ")", ConnectionString));
                }
                return -1;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Turns a comma-separated id list into a numeric SQL list: blanks and surrounding single
        /// quotes are dropped and each item is parsed as an invariant-culture int, so the output
        /// holds only digits, minus signs and commas. Example: '12', 7 ,, gives 12,7. Non-numeric
        /// items throw FormatException, out-of-range ones OverflowException; empty input gives an
        /// empty string.
        /// </summary>
        private static string BuildIdList(string lista)
        {
            var ids = new List<string>();
            foreach (string item in (lista ?? string.Empty).Split(','))
            {
                string value = item.Trim().Trim('\'').Trim();
                if (value.Length > 0)
                    ids.Add(int.Parse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            return string.Join(",", ids);
        }

        /// <summary>
        /// Builds a quoted SQL text list: each item is trimmed, one enclosing pair of single quotes
        /// removed, inner quotes doubled and the value wrapped in quotes again, blank items
        /// skipped. Example: 'ABC', D'E gives 'ABC','D''E'. Empty input gives an empty string.
        /// </summary>
        private static string BuildTextList(string lista)
        {
            var values = new List<string>();
            foreach (string item in (lista ?? string.Empty).Split(','))
            {
                string value = item.Trim();
                if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                    value = value.Substring(1, value.Length - 2);
                if (value.Length > 0)
                    values.Add("'" + value.Replace("'", "''") + "'");
            }
            return string.Join(",", values);
        }

        /// <summary>
        /// Returns the CREATE TABLE text for #RESULT_I_DOF69B, the table the individual listing
        /// copies its rows into, so its columns must keep the order of that batch's #RESULT. Run
        /// through ExecuteProcedureTMP on an open connection, the table lasts for that session and
        /// has to exist before the listing runs on the same connection.
        /// </summary>
        public string CreateTableTMP_DOF()
        {
            StringBuilder Query = new StringBuilder();
            try
            {
                Query.AppendLine("CREATE TABLE #RESULT_I_DOF69B (ID INT,  RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX), TIPO NVARCHAR(100),NUM_OFICIO NVARCHAR(MAX),FECHADEPUBLICACION NVARCHAR (200),FHANOTIFICACIONOFICIOPRESUNCION NVARCHAR (200),FHAALTADOC DATETIME,ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50),ADJUNTOS BIT,ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50))");
                return Query.ToString();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Executes the given text through SqlHelper.ExecuteScalar on the caller's connection with
        /// no parameters and discards the result; temp tables a top-level batch creates this way
        /// last for that connection's session, which is how later calls on the same connection see
        /// them.
        /// </summary>
        public void ExecuteProcedureTMP(string procedureName, SqlConnection Connection)
        {
            try
            {
                SqlHelper.ExecuteScalar(procedureName, Connection, null);
            }
            catch (Exception e)
            {
                throw new Exception("CLS_RFCDOF69BDAL.ExecuteProcedureTMP: " + e.Message);
            }
        }

        public string ScriptsNewRFCsDOFA69B()
        {
            try
            {
                CLS_MAESTRA Maestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };

                this.HeaderTableName = Maestra.GetHeaderTableName(BookName);

                string NotHeaderTableName = Maestra.GetHeaderTableName("RFCS_Notificados_LN");

                StringBuilder Query = new StringBuilder();

                Query.AppendLine("DECLARE @FECHAACTUAL AS DATETIME");
                Query.AppendLine("DECLARE @FECHAINICIAL DATETIME");
                Query.AppendLine("DECLARE @FECHAVERIFICACION DATETIME");
                Query.AppendLine("DECLARE @CVE_BLOQ INTEGER");
                Query.AppendLine("");
                Query.AppendLine("SET @FECHAACTUAL= GETDATE()");
                // @FECHAINICIAL lies @RANGO days before now; with @RANGO 7 the window covers the
                // last seven days plus today.
                Query.AppendLine("SET @FECHAINICIAL =DATEADD(DAY,-(@RANGO),@FECHAACTUAL)");
                Query.AppendLine("SET @FECHAVERIFICACION = GETDATE()");
                Query.AppendLine("");
                // Block key used to number the new notification rows, the same way the generated
                // insert procedure numbers book rows.
                Query.AppendLine("SET @CVE_BLOQ = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCS_Notificados_LN' AND ESTATUS='A' )");
                Query.AppendLine("");
                Query.AppendLine("CREATE TABLE #TMP_DOF69B(ID NUMERIC (9, 0), RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR (MAX), ORIGEN NVARCHAR (50), TIPO NVARCHAR(100), OFICIO NVARCHAR(MAX), FECHADEPUBLICACION NVARCHAR(200), DIASRESTANTES NVARCHAR(50),");
                Query.AppendLine("FECHANOTIFICACION NVARCHAR (200), FHAALTADOC DATETIME, ESTATUSINVESTIGACION NVARCHAR(500), USUARIOCAMBIOESTATUS NVARCHAR(50), ESTATUSINVESTIGACIONGENERAL NVARCHAR(500),USUARIOCAMBIOESTATUSGENERAL NVARCHAR (50),FHA_ALTA DATETIME)");
                // #NOT is a snapshot of the live notification records; every match below also
                // requires the DOFA69B article label.
                Query.AppendLine("CREATE TABLE #NOT (RFC NVARCHAR(50), TIPO NVARCHAR(50), ARTICULO NVARCHAR(50), NOTIFICADO BIT, DOCUMENTOID FLOAT,FHA_ALTA_RFC DATETIME)");
                Query.AppendLine("");
                Query.AppendLine("INSERT INTO #NOT ");
                Query.AppendLine("SELECT RFC,TIPO,ARTICULO,NOTIFICADO,DOCUMENTOID,FHA_ALTA_RFC FROM "+NotHeaderTableName+" WHERE NUM_DOC >0");
                Query.AppendLine("");
                // First half: live book rows created within the window that have no notification
                // record for the same RFC, TIPO, article and document id NUM_DOC. FHA_ALTA and
                // both window ends are cut to midnight with DATEADD(DD, DATEDIFF(DD, 0, x), 0), so
                // a row created late on the first day still counts. DIASRESTANTES comes from
                // FN_DIFFERENCEDATEDOF on publication date and type.
                Query.AppendLine("INSERT INTO #TMP_DOF69B");
                Query.AppendLine("SELECT A.NUM_DOC,A.RFC,A.RAZONSOCIAL,A.ORIGEN,A.TIPO,A.NUM_OFICIO,A.FECHADEPUBLICACION,[DBO].FN_DIFFERENCEDATEDOF(A.FECHADEPUBLICACION, A.TIPO),A.FHANOTIFICACIONOFICIOPRESUNCION,A.FHAALTADOC,A.ESTATUSINVESTIGACION,A.USUARIOCAMBIOESTATUS,A.ESTATUSINVESTIGACIONGENERAL,A.USUARIOCAMBIOESTATUSGENERAL,A.FHA_ALTA");
                Query.AppendLine("FROM "+HeaderTableName+" A");
                Query.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'DOFA69B' AND N.DOCUMENTOID = A.NUM_DOC ");
                Query.AppendLine("WHERE A.NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, A.FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                Query.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT  IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT  IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT  IS NULL AND N.DOCUMENTOID  IS NULL");
                // Second half: rows that already have a matching notification record still marked
                // not notified, whatever their creation date; UNION also drops rows the halves
                // share.
                Query.AppendLine("UNION");
                Query.AppendLine("SELECT A.NUM_DOC,A.RFC,A.RAZONSOCIAL,A.ORIGEN,A.TIPO,A.NUM_OFICIO,A.FECHADEPUBLICACION,[DBO].FN_DIFFERENCEDATEDOF(A.FECHADEPUBLICACION, A.TIPO),A.FHANOTIFICACIONOFICIOPRESUNCION,A.FHAALTADOC,A.ESTATUSINVESTIGACION,A.USUARIOCAMBIOESTATUS,A.ESTATUSINVESTIGACIONGENERAL,A.USUARIOCAMBIOESTATUSGENERAL,A.FHA_ALTA");
                Query.AppendLine("FROM " + HeaderTableName + " A");
                Query.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'DOFA69B' AND N.DOCUMENTOID = A.NUM_DOC");
                Query.AppendLine("WHERE A.NUM_DOC >0 ");
                Query.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'DOFA69B' AND N.DOCUMENTOID = A.NUM_DOC  AND ISNULL(N.NOTIFICADO,0)=0");
                Query.AppendLine("");
                // Records an entry with NOTIFICADO 0 for each selected row lacking a live matching
                // record, copying FHA_ALTA_RFC from the book row and leaving NUM_DOC NULL for
                // numbering; rows from the second half already have one and are skipped.
                Query.AppendLine("INSERT INTO " + NotHeaderTableName + " (CVE_BLOQ, FHA_ALTA, NUM_DOC, USUARIO,FHA_ALTA_RFC, RFC,TIPO,ARTICULO,DOCUMENTOID,NOTIFICADO)");
                Query.AppendLine("SELECT @CVE_BLOQ,@FECHAVERIFICACION,NULL,@USUARIO, T.FHA_ALTA ,T.RFC,T.TIPO, 'DOFA69B',T.ID,0 FROM #TMP_DOF69B T");
                Query.AppendLine("LEFT OUTER JOIN " + NotHeaderTableName + " N ON N.RFC COLLATE DATABASE_DEFAULT =  T.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =T.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'DOFA69B' AND N.DOCUMENTOID = T.ID  AND N.NUM_DOC>0");
                Query.AppendLine("WHERE N.RFC COLLATE DATABASE_DEFAULT  IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT  IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT  IS NULL AND N.DOCUMENTOID  IS NULL");
                Query.AppendLine("");
                // Numbers this run's notification rows from the block counter as the insert
                // procedure does, then moves FOL_ACT past the last number used.
                Query.AppendLine("DECLARE @NUM_DOC NUMERIC(9,0)");
                Query.AppendLine("SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ= @CVE_BLOQ AND ESTATUS='A')-1)");
                Query.AppendLine("UPDATE " + NotHeaderTableName + " SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAVERIFICACION OPTION(MAXDOP 1)");
                Query.AppendLine("UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ	");
                Query.AppendLine("");
                // The selected rows are the batch's result; both temp tables are dropped
                // afterwards.
                Query.AppendLine("SELECT * FROM #TMP_DOF69B");
                Query.AppendLine("DROP TABLE #TMP_DOF69B");
                Query.AppendLine("DROP TABLE #NOT");
                Query.AppendLine("");
                return Query.ToString();
            }
            catch (Exception e)
            {
                throw new Exception("CLS_RFCDOF69BDAL.ScriptsNewRFCsDOFA69B: " + e.Message);
            }
        }

        public DataTable ExecReportNewRFCs(string ReportName, int Rango)
        {
            try
            {

                Core.BusinessLayer.Funciones.Funciones functions = new BusinessLayer.Funciones.Funciones();

                if (functions.VerifyIfStoredExists("usp_rpt_" + ReportName, ConnectionString))
                {
                    Hashtable hash = new Hashtable();
                    hash.Add("@RANGO", Rango);
                    hash.Add("@USUARIO", PROCNASA.GLOBAL.gUsuario.Login);

                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_" + ReportName, hash, ConnectionString, 999);


                }
                return null;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("CLS_RFCDOF69BDAL.ExecReportNewRFCs: {0}", e.Message));
            }
        }
        #endregion

    }
}
