/*
 * Data access for the RFCNotificaciones69B book. The constructor resolves the physical header
 * table through CLS_MAESTRA and stores it with the connection string; the CRUD methods, status
 * changes and list queries all read or write that table, and many re-resolve its name first. Other
 * methods do not run SQL themselves but return T-SQL text or a generated procedure body. That text
 * reads session temp tables (#RFCS, #LN69BNOTIFICACIONES_TMP, #RESULT_I_NOT69B) and variables such
 * as @VERIFICAR, @ORIGEN, @RANGO and @USUARIO that the text never declares. It therefore runs only
 * on a connection or in a procedure where those already exist. Rows are never physically deleted:
 * a negative NUM_DOC marks a removed row, and nearly every query keeps only NUM_DOC > 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using static LORVAVEX.PROCNASA.GLOBAL;
using ModEnums = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using TDAO = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using TBO = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;


using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Notificaciones
{
    /// <summary>
    /// Descripción: Model para el DAL de Notificaciones DOF 69
    /// </summary>
    public class CLS_RFCNotificaciones69BDAL
    {
        #region Constantes

        /// <summary>
        /// Set only by the constructor, and only when a system connection string is configured;
        /// otherwise it stays null. The other methods create their own local CLS_MAESTRA instead of
        /// reusing this one.
        /// </summary>
        CLS_MAESTRA MaestraDal;
        /// <summary>
        /// Book key passed to GetHeaderTableName, InsertinBook and UpdateinBook. The physical table
        /// name comes from the lookup, not from this constant.
        /// </summary>
        public const string BookName = "RFCNotificaciones69B";
        /// <summary>
        /// File name of the XML layout that ProcedureInsertBookNOTA69B joins to the configured
        /// download directory to build the procedure columns.
        /// </summary>
        public const string XMLName = "Notificaciones_A69B_Local.xml";
        /// <summary>
        /// Same name as the temp table created by CreateTableTMPNotificaciones and filled at the
        /// end of the individual grid script.
        /// </summary>
        public const string TableTMPNot = "#RESULT_I_NOT69B";

        /// <summary>
        /// Null unless the constructor found a configured system connection string or the caller
        /// assigns one. Every query in the class uses this value except those that receive an
        /// explicit SqlConnection.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Empty means the book could not be resolved. GetEntityObject then returns null and Insert
        /// and Update return 0. Several script builders overwrite this field each time they run, so
        /// its value can change after construction.
        /// </summary>
        public string HeaderTableName = string.Empty;

        #endregion

        #region Constructores

        /// <summary>
        /// Connection and header table are taken from the global CONFIG once, at construction. A
        /// later change to CONFIG does not reach an existing instance.
        /// </summary>
        public CLS_RFCNotificaciones69BDAL()
        {
            // With no configured connection string, neither the connection nor the header table is
            // set, and the instance stays inert until a caller assigns ConnectionString.
            if (!String.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                this.ConnectionString = CONFIG.SystemConnectionString;
                MaestraDal = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                // The header table name is resolved now and reused by GetEntityObject, Insert and
                // Update, which do not look it up again.
                this.HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
            }
        }

        #endregion

        #region Metodos_CRUD

        /// <summary>
        /// Obtiene un objeto RFCNotificaciones69B
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public CLS_RFCNotificaciones69BInfo GetEntityObject(int Id)
        {
            // Without a resolved header table no query is sent and the method returns null.
            if (!String.IsNullOrEmpty(this.HeaderTableName))
            {
                // The lookup has no NUM_DOC > 0 filter. After Delete(42) the row holds -42, so
                // GetEntityObject(42) returns null but GetEntityObject(-42) still finds the row.
                DataTable theDt = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};",
                    this.HeaderTableName, Id), this.ConnectionString);
                // Only the first row is mapped; NUM_DOC is expected to identify a single row.
                if (theDt != null && theDt.Rows.Count > 0)
                {
                    return GetEntityObject(theDt.Rows[0]);
                }
            }
            // Null covers both an unresolved header table and an id with no matching row.
            return null;
        }


        /// <summary>
        /// Copies one book row into an Info object, column by column. A DBNull value leaves that
        /// property at its default. Every listed column must exist in the DataTable, because the
        /// DataRow indexer throws for an unknown column name.
        /// </summary>
        private CLS_RFCNotificaciones69BInfo GetEntityObject(DataRow row)
        {
            if (row != null)
            {
                var RFCNotificaciones69B = new CLS_RFCNotificaciones69BInfo();

                if (row["NUM_DOC"] != DBNull.Value)
                {
                    // NUM_DOC is converted to int. Book folios are NUMERIC(9,0) in the generated
                    // scripts, so they fit in an int.
                    RFCNotificaciones69B.Id = Convert.ToInt32(row["NUM_DOC"]);
                }

                if (row["RFC"] != DBNull.Value)
                {
                    RFCNotificaciones69B.RFC = row["RFC"].ToString();
                }

                if (row["RazonSocial"] != DBNull.Value)
                {
                    RFCNotificaciones69B.RazonSocial = row["RazonSocial"].ToString();
                }

                if (row["Tipo"] != DBNull.Value)
                {
                    RFCNotificaciones69B.Tipo = row["Tipo"].ToString();
                }

                if (row["NUM_OFICIO"] != DBNull.Value)
                {
                    RFCNotificaciones69B.NUM_OFICIO = row["NUM_OFICIO"].ToString();
                }

                if (row["FechaDePublicacion"] != DBNull.Value)
                {
                    // FechaDePublicacion and FhaNotificacionOficioPresuncion stay as text.
                    // FhaAltaDoc and FechaValidacionRFC are converted to DateTime, matching the
                    // NVARCHAR and DATETIME columns used in the scripts.
                    RFCNotificaciones69B.FechaDePublicacion = row["FechaDePublicacion"].ToString();
                }

                if (row["FhaNotificacionOficioPresuncion"] != DBNull.Value)
                {
                    RFCNotificaciones69B.FhaNotificacionOficioPresuncion = row["FhaNotificacionOficioPresuncion"].ToString();
                }

                if (row["FhaAltaDoc"] != DBNull.Value)
                {
                    RFCNotificaciones69B.FhaAltaDoc = Convert.ToDateTime(row["FhaAltaDoc"]);
                }

                if (row["URL_doc"] != DBNull.Value)
                {
                    RFCNotificaciones69B.URL_doc = row["URL_doc"].ToString();
                }

                if (row["Origen"] != DBNull.Value)
                {
                    RFCNotificaciones69B.Origen = row["Origen"].ToString();
                }

                if (row["EstatusInvestigacion"] != DBNull.Value)
                {
                    RFCNotificaciones69B.EstatusInvestigacion = row["EstatusInvestigacion"].ToString();
                }

                if (row["UsuarioCambioEstatus"] != DBNull.Value)
                {
                    RFCNotificaciones69B.UsuarioCambioEstatus = row["UsuarioCambioEstatus"].ToString();
                }

                if (row["FechaValidacionRFC"] != DBNull.Value)
                {
                    RFCNotificaciones69B.FechaValidacionRFC = Convert.ToDateTime(row["FechaValidacionRFC"]);
                }

                if (row["EstatusInvestigacionGeneral"] != DBNull.Value)
                {
                    RFCNotificaciones69B.EstatusInvestigacionGeneral = row["EstatusInvestigacionGeneral"].ToString();
                }

                if (row["UsuarioCambioEstatusGeneral"] != DBNull.Value)
                {
                    RFCNotificaciones69B.UsuarioCambioEstatusGeneral = row["UsuarioCambioEstatusGeneral"].ToString();
                }

                return RFCNotificaciones69B;
            }

            // A null row never produces an empty object; the caller gets an exception instead.
            throw new ArgumentNullException("El Valor del registro especificado está vacio.");
        }

        /// <summary>
        /// Inserta un objeto RFCNotificaciones69B
        /// </summary>
        /// <param name="RFCNotificaciones69B"></param>
        /// <returns></returns>
        public int Insert(CLS_RFCNotificaciones69BInfo RFCNotificaciones69B)
        {
            // Any failure while building the field list or inserting is rethrown as a plain
            // Exception carrying only the message. The original exception type and stack trace are
            // not kept.
            try
            {
                // A null entity is not an error; the method falls through and returns 0.
                if (RFCNotificaciones69B != null)
                {
                    // The field list covers every mapped column except NUM_DOC, which the book
                    // insert assigns. The names must match the book's columns exactly, and the
                    // Update list repeats them in the same order.
                    List<CLS_FieldValues> theFields = new List<CLS_FieldValues>();
                    theFields.Add(new CLS_FieldValues("RFC", RFCNotificaciones69B.RFC));
                    theFields.Add(new CLS_FieldValues("RazonSocial", RFCNotificaciones69B.RazonSocial));
                    theFields.Add(new CLS_FieldValues("Tipo", RFCNotificaciones69B.Tipo));
                    theFields.Add(new CLS_FieldValues("NUM_OFICIO", RFCNotificaciones69B.NUM_OFICIO));
                    theFields.Add(new CLS_FieldValues("FechaDePublicacion", RFCNotificaciones69B.FechaDePublicacion));
                    theFields.Add(new CLS_FieldValues("FhaNotificacionOficioPresuncion", RFCNotificaciones69B.FhaNotificacionOficioPresuncion));
                    // The two DateTime fields are sent as strings from ToString(), so their format
                    // follows the current culture. They are tagged FieldType.Date so the book
                    // helper treats them as dates rather than text.
                    theFields.Add(new CLS_FieldValues("FhaAltaDoc", RFCNotificaciones69B.FhaAltaDoc.ToString().Trim(), ModEnums.FieldType.Date));
                    theFields.Add(new CLS_FieldValues("URL_doc", RFCNotificaciones69B.URL_doc));
                    theFields.Add(new CLS_FieldValues("Origen", RFCNotificaciones69B.Origen));
                    theFields.Add(new CLS_FieldValues("EstatusInvestigacion", RFCNotificaciones69B.EstatusInvestigacion));
                    theFields.Add(new CLS_FieldValues("UsuarioCambioEstatus", RFCNotificaciones69B.UsuarioCambioEstatus));
                    theFields.Add(new CLS_FieldValues("FechaValidacionRFC", RFCNotificaciones69B.FechaValidacionRFC.ToString().Trim(), ModEnums.FieldType.Date));
                    theFields.Add(new CLS_FieldValues("EstatusInvestigacionGeneral", RFCNotificaciones69B.EstatusInvestigacionGeneral));
                    theFields.Add(new CLS_FieldValues("UsuarioCambioEstatusGeneral", RFCNotificaciones69B.UsuarioCambioEstatusGeneral));


                    // The header check comes after the list is built, so with an unresolved book
                    // the list is discarded and the method returns 0.
                    if (!String.IsNullOrEmpty(this.HeaderTableName))
                    {
                        // The value returned by InsertinBook is passed back unchanged as the new
                        // document's NUM_DOC.
                        int NUM_DOC = Functions.InsertinBook(BookName, theFields, null, ConnectionString);
                        return NUM_DOC;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            // 0 means nothing was inserted: either the entity was null or the header table was
            // unresolved.
            return 0;
        }

        /// <summary>
        /// Actualiza un objeto RFCNotificaciones69B
        /// </summary>
        /// <param name="RFCNotificaciones69B"></param>
        /// <returns></returns>
        public int Update(CLS_RFCNotificaciones69BInfo RFCNotificaciones69B)
        {
            try
            {
                if (RFCNotificaciones69B != null)
                {
                    // Same columns and conversions as Insert. A column added to one list should be
                    // added to the other, or updates and inserts will write different sets of
                    // fields.
                    List<CLS_FieldValues> theFields = new List<CLS_FieldValues>();
                    theFields.Add(new CLS_FieldValues("RFC", RFCNotificaciones69B.RFC));
                    theFields.Add(new CLS_FieldValues("RazonSocial", RFCNotificaciones69B.RazonSocial));
                    theFields.Add(new CLS_FieldValues("Tipo", RFCNotificaciones69B.Tipo));
                    theFields.Add(new CLS_FieldValues("NUM_OFICIO", RFCNotificaciones69B.NUM_OFICIO));
                    theFields.Add(new CLS_FieldValues("FechaDePublicacion", RFCNotificaciones69B.FechaDePublicacion));
                    theFields.Add(new CLS_FieldValues("FhaNotificacionOficioPresuncion", RFCNotificaciones69B.FhaNotificacionOficioPresuncion));
                    theFields.Add(new CLS_FieldValues("FhaAltaDoc", RFCNotificaciones69B.FhaAltaDoc.ToString().Trim(), ModEnums.FieldType.Date));
                    theFields.Add(new CLS_FieldValues("URL_doc", RFCNotificaciones69B.URL_doc));
                    theFields.Add(new CLS_FieldValues("Origen", RFCNotificaciones69B.Origen));
                    theFields.Add(new CLS_FieldValues("EstatusInvestigacion", RFCNotificaciones69B.EstatusInvestigacion));
                    theFields.Add(new CLS_FieldValues("UsuarioCambioEstatus", RFCNotificaciones69B.UsuarioCambioEstatus));
                    theFields.Add(new CLS_FieldValues("FechaValidacionRFC", RFCNotificaciones69B.FechaValidacionRFC.ToString().Trim(), ModEnums.FieldType.Date));
                    theFields.Add(new CLS_FieldValues("EstatusInvestigacionGeneral", RFCNotificaciones69B.EstatusInvestigacionGeneral));
                    theFields.Add(new CLS_FieldValues("UsuarioCambioEstatusGeneral", RFCNotificaciones69B.UsuarioCambioEstatusGeneral));


                    if (!String.IsNullOrEmpty(this.HeaderTableName))
                    {
                        // The entity's Id selects the row to update. The result is whatever count
                        // UpdateinBook reports.
                        int FilasAfectadas = Functions.UpdateinBook(BookName, theFields, null, RFCNotificaciones69B.Id, ConnectionString);
                        return FilasAfectadas;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            // 0 when the entity is null or the book is unresolved, which cannot be told apart from
            // an update that matched no row.
            return 0;
        }

        /// <summary>
        /// Elimina un objeto RFCNotificaciones69B
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public int Delete(int Id)
        {

            // Soft delete: NUM_DOC is negated instead of removing the row, so id 42 becomes -42
            // and drops out of every NUM_DOC > 0 query. A second call with 42 matches nothing
            // because the row now holds -42.
            int FilasAfectadas = Convert.ToInt32(SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ",
                   this.HeaderTableName, Id), this.ConnectionString));

            return FilasAfectadas;


        }

        #endregion

        #region Lista_RFCNOTGeneral69B
        public string GetListaRFCNOTGeneral69B()
        {
            StringBuilder theSql = new StringBuilder();
            try
            {
                CLS_MAESTRA theBook = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                // As a side effect, the instance's HeaderTableName field is refreshed from the
                // lookup.
                this.HeaderTableName = theBook.GetHeaderTableName(BookName);

                // Client and supplier tables are resolved through the same book lookup. Their
                // physical names are pasted straight into the SQL text.
                string ECLIENT = theBook.GetHeaderTableName("eClient");
                string PROVEEDOR = theBook.GetHeaderTableName("eSupplier");
                // Session temp table that must already be filled on the connection that runs this
                // script. The script only reads from it.
                string WS_A = "#LN69BNOTIFICACIONES_TMP";
                // Table of scanned documents. The script takes RFCs from it to set the ADJUNTOS
                // flag.
                string DIGITALIZADOR = theBook.GetHeaderTableName("Digitalizador_Articulo69");

                if (!String.IsNullOrEmpty(this.HeaderTableName))
                {
                    theSql.AppendLine("/*");
                    theSql.AppendLine("@VERIFICAR");
                    theSql.AppendLine("0= VERIFICACION");
                    theSql.AppendLine("1= CARGAR GRID INICIO");
                    theSql.AppendLine("*/");
                    theSql.AppendLine("");
                    // The whole batch runs inside TRY and one transaction. On any error the CATCH
                    // rolls back and THROW re-raises the original error to the caller.
                    theSql.AppendLine("BEGIN TRY");
                    theSql.AppendLine("	BEGIN TRANSACTION;");
                    theSql.AppendLine("");
                    theSql.AppendLine(" DECLARE @FILTROORIGEN NVARCHAR(100)");
                    theSql.AppendLine(" DECLARE @SQL NVARCHAR(MAX)");
                    theSql.AppendLine(" SET @FILTROORIGEN=''");
                    theSql.AppendLine(" SET @SQL =''");
                    // The dynamic INSERT into #RESULT has no column list, so the order of these
                    // fourteen columns must stay aligned with the SELECT lists built further down.
                    theSql.AppendLine(" CREATE TABLE #RESULT (ID INT, RFC NVARCHAR (25),RAZONSOCIAL NVARCHAR(MAX), TIPO NVARCHAR(100),OFICIO NVARCHAR (MAX),FECHADEPUBLICACION NVARCHAR(200),");
                    theSql.AppendLine("	FECHANOTIFICACION NVARCHAR (200),ORIGEN NVARCHAR (50),FECHACAPTURANASA DATETIME,ESTATUSINVESTIGACION NVARCHAR (500),USUARIOCAMBIODEESTATUS NVARCHAR (50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500),USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50),ADJUNTOS BIT)");
                    // One row per RFC that has scanned documents, with ADJUNTOS fixed at 1.
                    theSql.AppendLine(" CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    // The RFCs from #RFCS that were found among clients and/or suppliers, tagged
                    // with their origin. An RFC that is both a client and a supplier gets two rows
                    // when @ORIGEN is 0.
                    theSql.AppendLine(" CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                    theSql.AppendLine("");
                    // Branch 0 builds #RFCTMP and sets the origin filter. Any other @VERIFICAR
                    // value leaves the filter empty and lists every active row.
                    theSql.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                    theSql.AppendLine("	 IF (@ORIGEN=0) BEGIN");
                    theSql.AppendLine("		 INSERT INTO #RFCTMP");
                    theSql.AppendLine("		 SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    // Only active client rows (NUM_DOC > 0) are matched, and two fixed RFC values
                    // are excluded. COLLATE DATABASE_DEFAULT on both sides avoids a collation
                    // conflict between tempdb temp tables and the database's own tables.
                    theSql.AppendLine("		 INNER JOIN " + ECLIENT + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    theSql.AppendLine("");
                    theSql.AppendLine("		 INSERT INTO #RFCTMP");
                    theSql.AppendLine("		 SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    theSql.AppendLine("		 INNER JOIN " + PROVEEDOR + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    theSql.AppendLine("");
                    theSql.AppendLine("");
                    // The filter is text that is later pasted into dynamic SQL, so each quote is
                    // doubled here. Once this SET runs, the variable holds " AND NOTA69B.ORIGEN
                    // ... IN ('CLIENTES','PROVEEDORES')".
                    theSql.AppendLine("      SET @FILTROORIGEN =' AND NOTA69B.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'')'");
                    theSql.AppendLine("	 END");
                    theSql.AppendLine("");
                    theSql.AppendLine("	 ELSE BEGIN");
                    // @ORIGEN 1 means suppliers only. Any value other than 0 or 1 falls to the
                    // final ELSE and means clients only.
                    theSql.AppendLine("		 IF(@ORIGEN =1) BEGIN");
                    theSql.AppendLine("		   INSERT INTO #RFCTMP");
                    theSql.AppendLine("		   SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    theSql.AppendLine("		   INNER JOIN " + PROVEEDOR + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    theSql.AppendLine("");
                    theSql.AppendLine("");
                    theSql.AppendLine("        SET @FILTROORIGEN =' AND NOTA69B.ORIGEN COLLATE DATABASE_DEFAULT =''PROVEEDORES'''");
                    theSql.AppendLine("		 END");
                    theSql.AppendLine("");
                    theSql.AppendLine("		 ELSE BEGIN");
                    theSql.AppendLine("		   INSERT INTO #RFCTMP");
                    theSql.AppendLine("		   SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    theSql.AppendLine("		   INNER JOIN " + ECLIENT + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    theSql.AppendLine("");
                    theSql.AppendLine("        SET @FILTROORIGEN =' AND NOTA69B.ORIGEN COLLATE DATABASE_DEFAULT = ''CLIENTES'''");
                    theSql.AppendLine("		 END");
                    theSql.AppendLine("	 END");
                    // Dynamic SQL is used because the origin filter is a variable string. #RESULT
                    // was created in the outer batch, so the sp_executesql scope can insert into
                    // it.
                    theSql.AppendLine("   SET @SQL='INSERT INTO #RESULT");
                    theSql.AppendLine("   SELECT NOTA69B.NUM_DOC, NOTA69B.RFC, NOTA69B.RAZONSOCIAL, NOTA69B.TIPO, NOTA69B.NUM_OFICIO, NOTA69B.FECHADEPUBLICACION, NOTA69B.FHANOTIFICACIONOFICIOPRESUNCION, NOTA69B.ORIGEN, NOTA69B.FHAALTADOC, NOTA69B.ESTATUSINVESTIGACION, NOTA69B.USUARIOCAMBIOESTATUS,NOTA69B.ESTATUSINVESTIGACIONGENERAL,NOTA69B.USUARIOCAMBIOESTATUSGENERAL,0");
                    theSql.AppendLine("   FROM " + this.HeaderTableName + " NOTA69B");
                    // With an empty @FILTROORIGEN the WHERE keeps every active book row.
                    theSql.AppendLine("   WHERE NOTA69B.NUM_DOC > 0 '+@FILTROORIGEN");
                    theSql.AppendLine("   EXECUTE SP_EXECUTESQL @SQL");
                    // Non-verification branch. @FILTROORIGEN is still empty here, so all active
                    // rows are copied. Unlike branch 0, ORIGEN is upper-cased on the way in.
                    theSql.AppendLine(" END ELSE BEGIN");
                    theSql.AppendLine("   SET @SQL='INSERT INTO #RESULT SELECT NUM_DOC, RFC, RAZONSOCIAL, TIPO,NUM_OFICIO ,FECHADEPUBLICACION,FHANOTIFICACIONOFICIOPRESUNCION,UPPER(ORIGEN),FHAALTADOC,ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS,ESTATUSINVESTIGACIONGENERAL,USUARIOCAMBIOESTATUSGENERAL,0");
                    theSql.AppendLine("   FROM " + this.HeaderTableName + " WHERE NUM_DOC>0 '+ @FILTROORIGEN + ' ORDER BY FHAALTADOC DESC'");
                    theSql.AppendLine("   EXECUTE SP_EXECUTESQL @SQL");
                    theSql.AppendLine(" END");
                    theSql.AppendLine(" INSERT INTO #DOCDI");
                    // The enum value is converted to its integer at build time, so the script
                    // compares TIPOARTICULO with a numeric literal.
                    theSql.AppendLine(" SELECT DISTINCT (RFC), (1)AS BIT FROM " + DIGITALIZADOR + " WHERE NUM_DOC >0 AND TIPOARTICULO =" + Convert.ToInt32(CLS_Enums_Info.ArticleType.NOTIFICACIONES69B));
                    theSql.AppendLine("");
                    // In verification mode, every RFC found as client or supplier but absent from
                    // the downloaded list is added with ID 0 and TIPO 'RFC SIN INCIDENCIAS'. The
                    // other columns stay null.
                    theSql.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                    theSql.AppendLine("    INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    theSql.AppendLine("    SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS'");
                    theSql.AppendLine("    FROM #RFCTMP T1 ");
                    theSql.AppendLine("    LEFT JOIN " + WS_A + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    theSql.AppendLine("    WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    theSql.AppendLine(" END");
                    theSql.AppendLine("");
                    // ADJUNTOS starts at 0 and becomes 1 only for RFCs that have a scanned
                    // document for article type NOTIFICACIONES69B.
                    theSql.AppendLine(" UPDATE NOTA69B SET NOTA69B.ADJUNTOS= R.ADJUNTOS");
                    theSql.AppendLine(" FROM #RESULT NOTA69B");
                    theSql.AppendLine(" INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = NOTA69B.RFC COLLATE DATABASE_DEFAULT ");
                    theSql.AppendLine("");
                    // The only result set the script returns. The temp tables are dropped
                    // afterwards, inside the transaction.
                    theSql.AppendLine(" SELECT * FROM #RESULT");
                    theSql.AppendLine("");
                    theSql.AppendLine(" DROP TABLE #RFCTMP");
                    theSql.AppendLine(" DROP TABLE #RESULT");
                    theSql.AppendLine(" DROP TABLE #DOCDI");
                    theSql.AppendLine("");
                    theSql.AppendLine("	COMMIT TRANSACTION;");
                    theSql.AppendLine("END TRY");
                    theSql.AppendLine("BEGIN CATCH");
                    theSql.AppendLine("	ROLLBACK TRANSACTION;");
                    theSql.AppendLine("	THROW;");
                    theSql.AppendLine("END CATCH");
                }
                                
                // The returned text is empty when HeaderTableName could not be resolved, because
                // nothing was appended.
                return theSql.ToString();
            }
            catch (Exception ex)
            {
                // Errors such as a failed table lookup are rethrown as a plain Exception with only
                // the message.
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region Lista_RFCNOTIndividual69B
        /// <summary>
        /// Builds, but does not run, the T-SQL for the individual grid. Unlike the general script,
        /// it starts from the downloaded list rather than from the book. It also keeps RFCs matched
        /// in neither clients nor suppliers, and it copies its result into #RESULT_I_NOT69B, which
        /// must already exist on the same session.
        /// </summary>
        public string GetListaRFNOTIndividual69B()
        {
            StringBuilder theSql = new StringBuilder();
            try
            {
                CLS_MAESTRA theBook = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                // Refreshes the instance's HeaderTableName field as a side effect, like the other
                // script builders.
                this.HeaderTableName = theBook.GetHeaderTableName(BookName);

                string ECLIENT = theBook.GetHeaderTableName("eClient");
                string PROVEEDOR = theBook.GetHeaderTableName("eSupplier");
                string WS_A = "#LN69BNOTIFICACIONES_TMP";
                string DIGITALIZADOR = theBook.GetHeaderTableName("Digitalizador_Articulo69");
                if (!String.IsNullOrEmpty(this.HeaderTableName))
                {

                    theSql.AppendLine("/*");
                    theSql.AppendLine("@VERIFICAR");
                    theSql.AppendLine("0= VERIFICACION");
                    theSql.AppendLine("1= CARGAR GRID INICIO");
                    theSql.AppendLine("*/");
                    theSql.AppendLine("");
                    theSql.AppendLine("BEGIN TRY");
                    theSql.AppendLine("	BEGIN TRANSACTION;");
                    theSql.AppendLine("");
                    theSql.AppendLine("   DECLARE @FILTROORIGEN NVARCHAR(100)");
                    theSql.AppendLine("   DECLARE @SQL NVARCHAR(MAX)");
                    theSql.AppendLine("   SET @FILTROORIGEN=''");
                    theSql.AppendLine("   SET @SQL =''");
                    // #RESULT, #NOT69B and the #RESULT_I_NOT69B table from
                    // CreateTableTMPNotificaciones have the same fourteen columns in the same
                    // order. The script copies between them with SELECT *, which matches by
                    // position.
                    theSql.AppendLine("   CREATE TABLE #RESULT (ID INT,  RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX), TIPO NVARCHAR(100),NUM_OFICIO NVARCHAR(MAX),FECHADEPUBLICACION NVARCHAR (200),FHANOTIFICACIONOFICIOPRESUNCION NVARCHAR (200),FHAALTADOC DATETIME,ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50),ADJUNTOS BIT,ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50))");
                    theSql.AppendLine("   CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    theSql.AppendLine("");
                    // All work happens in this branch. With any other @VERIFICAR value #RESULT
                    // stays empty, so the final SELECT returns an empty set.
                    theSql.AppendLine("   IF (@VERIFICAR =0) BEGIN");
                    // These two temp tables exist only in verification mode and are dropped before
                    // the branch ends.
                    theSql.AppendLine("	     CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                    theSql.AppendLine("      CREATE TABLE #NOT69B (ID INT,RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),NUM_OFICIO NVARCHAR(MAX),FECHADEPUBLICACION NVARCHAR (200),FHANOTIFICACIONOFICIOPRESUNCION NVARCHAR (200),FHAALTADOC DATETIME,ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50),ADJUNTOS BIT,ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50))");
                    theSql.AppendLine("");
                    theSql.AppendLine("      IF (@ORIGEN=0) BEGIN");
                    theSql.AppendLine("	        INSERT INTO #RFCTMP");
                    theSql.AppendLine("	        SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    // Unlike the general script, no fixed RFC values are excluded here; only
                    // deleted rows (NUM_DOC <= 0) are skipped.
                    theSql.AppendLine("         INNER JOIN " + ECLIENT + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    theSql.AppendLine("");
                    theSql.AppendLine("         INSERT INTO #RFCTMP");
                    theSql.AppendLine("         SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    theSql.AppendLine("         INNER JOIN " + PROVEEDOR + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    theSql.AppendLine("");
                    // RFCs from #RFCS that matched no client or supplier are added with an empty
                    // origin and name. After this step every RFC in #RFCS has at least one #RFCTMP
                    // row.
                    theSql.AppendLine("         INSERT INTO #RFCTMP");
                    theSql.AppendLine("         SELECT R1.RFC,'',''	FROM #RFCS R1");
                    theSql.AppendLine("         LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    theSql.AppendLine("         WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    theSql.AppendLine("");
                    theSql.AppendLine("         SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'','''')'");
                    theSql.AppendLine("      END");
                    theSql.AppendLine("      ELSE BEGIN");
                    theSql.AppendLine("	         IF(@ORIGEN =1) BEGIN");
                    theSql.AppendLine("             INSERT INTO #RFCTMP");
                    theSql.AppendLine("             SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    theSql.AppendLine("             INNER JOIN " + PROVEEDOR + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    theSql.AppendLine("");
                    // With @ORIGEN 1 the fallback also catches RFCs that exist only as clients, so
                    // they appear with an empty origin instead of 'CLIENTES'.
                    theSql.AppendLine("             INSERT INTO #RFCTMP");
                    theSql.AppendLine("             SELECT R1.RFC,'',''	FROM #RFCS R1");
                    theSql.AppendLine("             LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    theSql.AppendLine("             WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    theSql.AppendLine("");
                    theSql.AppendLine("             SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''PROVEEDORES'','''')'");
                    theSql.AppendLine("          END");
                    theSql.AppendLine("");
                    theSql.AppendLine("	         ELSE BEGIN");
                    theSql.AppendLine("	            INSERT INTO #RFCTMP");
                    theSql.AppendLine("	            SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    theSql.AppendLine("             INNER JOIN " + ECLIENT + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    theSql.AppendLine("");
                    theSql.AppendLine("	            INSERT INTO #RFCTMP");
                    theSql.AppendLine("	            SELECT R1.RFC,'',''	FROM #RFCS R1");
                    theSql.AppendLine("	            LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    theSql.AppendLine("	            WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    theSql.AppendLine("");
                    theSql.AppendLine("             SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'','''')'");
                    theSql.AppendLine("	         END");
                    theSql.AppendLine("      END");
                    theSql.AppendLine("      INSERT INTO #DOCDI");
                    theSql.AppendLine("      SELECT DISTINCT (RFC), (1)AS BIT FROM " + DIGITALIZADOR + " WHERE NUM_DOC >0 AND TIPOARTICULO =" + Convert.ToInt32(CLS_Enums_Info.ArticleType.NOTIFICACIONES69B));
                    theSql.AppendLine("");
                    // One row per entry of the downloaded list, with ID 0, blank statuses and
                    // ADJUNTOS 0. The name is taken from the list's NOMBRE column.
                    theSql.AppendLine("      INSERT INTO #NOT69B");
                    theSql.AppendLine("      SELECT 0,RFC,NOMBRE,TIPO,NUM_OFICIO ,FECHADEPUBLICACION,FHANOTIFICACIONOFICIOPRESUNCION ,FHAALTADOC,'','','',0,'',''");
                    theSql.AppendLine("     FROM " + WS_A);
                    theSql.AppendLine("");
                    // Rows whose RFC exists among active book rows take that row's NUM_DOC as ID
                    // and its investigation statuses. Unmatched rows keep ID 0 and blank statuses.
                    theSql.AppendLine("      UPDATE A69B SET A69B.ID= R.NUM_DOC, A69B.ESTATUSINVESTIGACION =R.ESTATUSINVESTIGACION, A69B.USUARIOCAMBIOESTATUS = R.USUARIOCAMBIOESTATUS,A69B.ESTATUSINVESTIGACIONGENERAL= R.ESTATUSINVESTIGACIONGENERAL, A69B.USUARIOCAMBIOESTATUSGENERAL=R.USUARIOCAMBIOESTATUSGENERAL FROM #NOT69B A69B");
                    theSql.AppendLine("      INNER JOIN " + this.HeaderTableName + " R ON R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT");
                    theSql.AppendLine("      WHERE R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT AND R.NUM_DOC >0");
                    theSql.AppendLine("");
                    // The origin comes from #RFCTMP and is upper-cased. Downloaded RFCs that were
                    // never in #RFCS keep the empty origin.
                    theSql.AppendLine("      UPDATE A69B SET A69B.ORIGEN=  UPPER(R.ORIGEN) FROM #NOT69B A69B");
                    theSql.AppendLine("      INNER JOIN #RFCTMP R ON R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT");
                    theSql.AppendLine("      WHERE R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT");
                    theSql.AppendLine("");
                    theSql.AppendLine("");
                    // RFCs the user supplied that are not in the downloaded list are added as 'RFC
                    // SIN INCIDENCIAS' rows with ID 0.
                    theSql.AppendLine("      INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    theSql.AppendLine("	     SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS' ");
                    theSql.AppendLine("	     FROM #RFCTMP T1 ");
                    theSql.AppendLine("      LEFT JOIN " + WS_A + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    theSql.AppendLine("      WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    theSql.AppendLine("");
                    // All downloaded-list rows are then appended after the no-incidence rows.
                    theSql.AppendLine("      INSERT INTO #RESULT SELECT * FROM #NOT69B");
                    theSql.AppendLine("");
                    // ADJUNTOS becomes 1 for every result row whose RFC has a scanned document of
                    // the NOTIFICACIONES69B article type.
                    theSql.AppendLine("      UPDATE A69 SET A69.ADJUNTOS= R.ADJUNTOS");
                    theSql.AppendLine("      FROM #RESULT A69");
                    theSql.AppendLine("      INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                    theSql.AppendLine("");
                    // Copies the finished rows into the session table so they outlive this script,
                    // since #RESULT is dropped below. The insert fails if
                    // CreateTableTMPNotificaciones' table was not created on this session first.
                    theSql.AppendLine("      INSERT INTO #RESULT_I_NOT69B SELECT * FROM #RESULT");
                    theSql.AppendLine("");
                    theSql.AppendLine("      DROP TABLE #NOT69B");
                    theSql.AppendLine("      DROP TABLE #RFCTMP");
                    theSql.AppendLine("   END");
                    theSql.AppendLine("");
                    // The output column order differs from the table: ORIGEN and ADJUNTOS come
                    // last. ORDER BY ID DESC puts rows matched to book folios before the ID 0
                    // rows.
                    theSql.AppendLine("   SELECT ID,  RFC ,RAZONSOCIAL, TIPO,NUM_OFICIO,FECHADEPUBLICACION,FHANOTIFICACIONOFICIOPRESUNCION,FHAALTADOC,ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS,ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL,ORIGEN ,ADJUNTOS  FROM #RESULT ORDER BY ID DESC");
                    theSql.AppendLine("   DROP TABLE #RESULT");
                    theSql.AppendLine("   DROP TABLE #DOCDI");
                    theSql.AppendLine("");
                    theSql.AppendLine("	COMMIT TRANSACTION;");
                    theSql.AppendLine("END TRY");
                    theSql.AppendLine("BEGIN CATCH");
                    theSql.AppendLine("	ROLLBACK TRANSACTION;");
                    theSql.AppendLine("	THROW;");
                    theSql.AppendLine("END CATCH");
                }
                // Empty string when the book is unresolved.
                return theSql.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region Pestaña_General DLL
        /// <summary>
        /// Runs the general-grid procedure on the caller's connection, so temp tables the caller
        /// created on that session (#RFCS and the downloaded list) are visible to it. Origen is
        /// sent as its integer value, while Verificar is added as the enum itself. The last
        /// argument is 9999 here and 999 in the individual variant.
        /// </summary>
        public DataTable LoadGridNOTGeneralA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                Hashtable ht = new Hashtable();
                ht.Add("@VERIFICAR", Verificar);
                ht.Add("@ORIGEN", Convert.ToInt32(Origen));
                return SqlHelper.GetTableFromStoredProcedure("usp_RPT_GetLoadGeneralNOTA69B", ht, Connection, 9999);
            }
            catch (Exception ex)
            {
                // Errors are rethrown with the class and method name prefixed to the message.
                throw new Exception("CLS_RFCNotificaciones69BDAL.LoadGridNOTGeneralA69B: " + ex.Message);
            }
        }
        #endregion

        #region Pestaña_Individual DLL
        /// <summary>
        /// Same call as LoadGridNOTGeneralA69B but for usp_RPT_GetLoadIndividualNOTA69B. It also
        /// relies on the caller's session temp tables.
        /// </summary>
        public DataTable LoadGridNOTIndividualA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                Hashtable ht = new Hashtable();
                ht.Add("@VERIFICAR", Verificar);
                ht.Add("@ORIGEN", Convert.ToInt32(Origen));
                return SqlHelper.GetTableFromStoredProcedure("usp_RPT_GetLoadIndividualNOTA69B", ht, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_RFCNotificaciones69BDAL.LoadGridNOTIndividualA69B: {0}", ex.Message));
            }
        }

        #endregion
        #region NOTA69B

        #region General_DLL
        /// <summary>
        /// Actualizar Procedimientos General y Main
        /// </summary>
        /// <param name="FromCHK"> true = Valor default; falso= cadena de texto en procedimiento.</param>
        public void VerifyDefaultProceduresNOTA69B(bool FromCHK)
        {
            // Installs or refreshes SP_BL_InsertBookNOTA69B. It takes a template text, substitutes
            // the four placeholders with real table names, turns CREATE into ALTER when the
            // procedure already exists, and runs the result.
            try
            {
                TBO.Funciones Func = new TBO.Funciones();

                // Re-resolves the book, client and supplier tables on every call, so the procedure
                // always embeds the current physical names.
                CLS_MAESTRA theBook = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                this.HeaderTableName = theBook.GetHeaderTableName(BookName);

                string ECLIENT = theBook.GetHeaderTableName("eClient");
                string PROVEEDOR = theBook.GetHeaderTableName("eSupplier");

                string scriptTemp = string.Empty;
                // true uses the procedure text embedded in the project resources. false generates
                // it from the XML layout through ProcedureInsertBookNOTA69B.
                if (FromCHK)
                {     //Get Default Procedure
                    scriptTemp = Properties.Resources.SP_BL_InsertBookNOTA69B;
                }
                else
                {
                    //Get Procedure From Method
                    scriptTemp = ProcedureInsertBookNOTA69B();
                }

                // Plain, case-sensitive text replacement. The template must spell each placeholder
                // exactly like this. The text DES_BLOQ='RFCNOTIFICACIONES69B' has no @, so it is
                // left alone.
                scriptTemp = scriptTemp.Replace("@RFCNOTIFICACIONES69B", HeaderTableName);
                scriptTemp = scriptTemp.Replace("@ECLIENT", ECLIENT);
                scriptTemp = scriptTemp.Replace("@PROVEEDOR", PROVEEDOR);
                // The downloaded-list placeholder becomes a session temp table name. The installed
                // procedure can only run on a connection that already holds that table.
                scriptTemp = scriptTemp.Replace("@WS_A", "#LN69BNOTIFICACIONES_TMP");
                // Only the exact text "CREATE PROCEDURE" is switched to ALTER. Without this,
                // re-running the install on an existing procedure would fail.
                if (Func.VerifyIfStoredExists("SP_BL_InsertBookNOTA69B", ConnectionString))
                {
                    scriptTemp = scriptTemp.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                }
                // The finished DDL runs on a new command against ConnectionString, not on any
                // caller's connection.
                SqlHelper.ExecuteNonQuery(scriptTemp, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_RFCNotificaciones69BDAL.VerifyDefaultProceduresNOTA69B: " + ex.Message);
            }
        }
        #endregion
        #region Pestaña_General y Pestaña_Individual
        /// <summary>
        /// Obtener las coincidencias en el libro
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="Usuario"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public DataTable InsertBookNOTA69B(CLS_Enums_Info.OriginType Origen, string Usuario, SqlConnection Connection)
        {
            // Runs the generated procedure on the caller's connection. That session must already
            // hold #RFCS and #LN69BNOTIFICACIONES_TMP, which the procedure body reads. The result
            // is the full book table as the procedure's final SELECT returns it.
            try
            {
                Hashtable ht = new Hashtable();
                ht.Add("@USUARIO", Usuario);
                ht.Add("@ORIGEN", Convert.ToInt32(Origen));
                return SqlHelper.GetTableFromStoredProcedure("SP_BL_InsertBookNOTA69B", ht, Connection, 9999);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_RFCNotificaciones69BDAL.InsertBookNOTA69B: " + ex.Message);
            }
        }
        /// <summary>
        /// Generador de Stored Procedure
        /// </summary> 
        public string ProcedureInsertBookNOTA69B()
        {
            // Generates the body of SP_BL_InsertBookNOTA69B from the XML layout of the downloaded
            // list. The column lists in the body come from the layout, while the joins and folio
            // numbering are fixed text. Table names are left as @ placeholders for
            // VerifyDefaultProceduresNOTA69B to fill in.
            try
            {
                //Genera procedimiento a partir del layout
                CLS_ConfiguracionLNBAL ConfigBal = new CLS_ConfiguracionLNBAL();
                CLS_ConfiguracionLNInfo ConfigInfo = new CLS_ConfiguracionLNInfo();
                // The general configuration supplies the directory where the layout XML was
                // downloaded.
                ConfigInfo = ConfigBal.GetGeneralConfigInfo();

                DataSet dataSet = new DataSet();

                // The path is built with a backslash separator. ReadXml throws if the file is
                // missing, and the error surfaces through the catch below.
                dataSet.ReadXml(ConfigInfo.DirDescargaXML + "\\" + XMLName);
                string FieldType = string.Empty;
                string ListaCampos = string.Empty;
                string ListaCampos_WS = string.Empty;
                string ListaCampos_I = string.Empty;
                string ListaCampos_WS_I = string.Empty;

                // Each row of the layout's Field table is one column. FieldName, FieldType,
                // FieldSize, FieldWS and Exclude are all read as text, so every layout row needs
                // those columns.
                foreach (DataRow fila in dataSet.Tables["Field"].Rows)
                {
                    string FieldSize = string.Empty;
                    // A size applies only to TEXTO fields. "MAX" and any number above 4000 become
                    // NVARCHAR(MAX), since 4000 is the largest fixed NVARCHAR length. For example,
                    // 250 gives NVARCHAR(250) and 5000 gives NVARCHAR(MAX). A size that is neither
                    // numeric nor MAX makes Convert.ToInt32 throw.
                    if (!String.IsNullOrEmpty(fila["FieldSize"].ToString()) && fila["FieldType"].ToString().ToUpper() == "TEXTO")
                    {
                        if (fila["FieldSize"].ToString().ToUpper() == "MAX")
                        {
                            FieldSize = "MAX";
                        }
                        else if (Convert.ToInt32(fila["FieldSize"].ToString()) > 4000)
                        {
                            FieldSize = "MAX";
                        }
                        else
                        {
                            FieldSize = fila["FieldSize"].ToString();
                        }
                    }
                    // Layout types map as TEXTO to NVARCHAR(size), FECHA to DATETIME, BIT to BIT
                    // and NUMERO to INT, compared case-insensitively through ToUpper.
                    if (fila["FieldType"].ToString().ToUpper() == "TEXTO")
                    {
                        FieldType = "NVARCHAR(" + FieldSize + ")";
                    }
                    if (fila["FieldType"].ToString().ToUpper() == "FECHA")
                    {
                        FieldType = "DATETIME";
                    }
                    if (fila["FieldType"].ToString().ToUpper() == "BIT")
                    {
                        FieldType = "BIT";
                    }
                    if (fila["FieldType"].ToString().ToUpper() == "NUMERO")
                    {
                        FieldType = "INT";
                    }
                    // ListaCampos collects the column definitions for the procedure's temp tables.
                    // A TEXTO field RFC of size 50 adds "[RFC] NVARCHAR(50),".
                    ListaCampos += "[" + fila["FieldName"].ToString() + "] " + FieldType + ",";

                    // Fields with Exclude "0" add their source column from the downloaded list,
                    // prefixed LN., to ListaCampos_WS.
                    if (fila["Exclude"].ToString() == "0")
                    {
                        if (fila["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            FieldType = "NVARCHAR(" + FieldSize + ")";
                        }
                        if (fila["FieldType"].ToString().ToUpper() == "FECHA")
                        {
                            FieldType = "DATETIME";
                        }
                        if (fila["FieldType"].ToString().ToUpper() == "BIT")
                        {
                            FieldType = "BIT";
                        }
                        if (fila["FieldType"].ToString().ToUpper() == "NUMERO")
                        {
                            FieldType = "INT";
                        }
                        ListaCampos_WS += "LN." + fila["FieldWS"].ToString() + ",";
                    }
                    // ListaCampos_WS_I is the SELECT list that fills #RFCSENCONTRADOS by position.
                    // Fields with no source column, or excluded ones, get a constant: '' for text,
                    // null for dates, 0 for numbers, and 0 for bits except ISARTICULO69, which
                    // gets 1. For the four known types each row adds one entry, keeping this list
                    // aligned with ListaCampos.
                    if (String.IsNullOrEmpty(fila["FieldWS"].ToString()) || fila["Exclude"].ToString() == "1")
                    {
                        if (fila["FieldName"].ToString().ToUpper() != "ORIGEN")
                        {
                            if (fila["FieldType"].ToString().ToUpper() == "TEXTO")
                            {
                                ListaCampos_WS_I += "'',";
                            }
                            if (fila["FieldType"].ToString().ToUpper() == "FECHA")
                            {
                                ListaCampos_WS_I += "null,";
                            }
                            if (fila["FieldType"].ToString().ToUpper() == "BIT")
                            {
                                if (fila["FieldName"].ToString().ToUpper() == "ISARTICULO69")
                                {
                                    ListaCampos_WS_I += "1,";
                                }
                                else
                                {
                                    ListaCampos_WS_I += "0,";
                                }                                
                            }
                            if (fila["FieldType"].ToString().ToUpper() == "NUMERO")
                            {
                                ListaCampos_WS_I += "0,";
                            }                            
                        }
                        else
                        {
                            // ORIGEN never comes from the downloaded list. It always comes from
                            // #RFCTMP (alias R), whichever branch the field falls into.
                            ListaCampos_WS_I += "R.ORIGEN,";
                        }

                    }
                    else
                    {
                        if (fila["FieldName"].ToString().ToUpper() == "ORIGEN")
                        {
                            ListaCampos_WS_I += "R.ORIGEN,";
                        }
                        else
                        {
                            // Fields with a source column read it from the downloaded list through
                            // its FieldWS name.
                            ListaCampos_WS_I += "LN." + fila["FieldWS"].ToString() + ",";
                        }
                    }

                    // ListaCampos_I lists the book column names with an LN. prefix. It serves both
                    // as the SELECT list from the book and, after prefix replacement, as the
                    // INSERT column list.
                    if (!String.IsNullOrEmpty(fila["FieldName"].ToString()))
                    {
                        if (fila["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            FieldType = "NVARCHAR(" + FieldSize + ")";
                        }
                        if (fila["FieldType"].ToString().ToUpper() == "FECHA")
                        {
                            FieldType = "DATETIME";
                        }
                        if (fila["FieldType"].ToString().ToUpper() == "BIT")
                        {
                            FieldType = "BIT";
                        }
                        if (fila["FieldType"].ToString().ToUpper() == "NUMERO")
                        {
                            FieldType = "INT";
                        }
                        ListaCampos_I += "LN." + fila["FieldName"].ToString() + ",";
                    }
                    // FieldType is cleared so a row of an unrecognised type cannot reuse the
                    // previous row's type.
                    FieldType = String.Empty;
                }
                // Each list loses its trailing comma and is upper-cased. Upper case matters later,
                // because the INSERT text looks for "R1.FECHAVALIDACIONRFC". An empty Field table
                // leaves a list empty, and Substring(0, -1) then throws.
                ListaCampos = ListaCampos.Substring(0, ListaCampos.Length - 1).ToUpper();
                ListaCampos_WS = ListaCampos_WS.Substring(0, ListaCampos_WS.Length - 1).ToUpper();
                ListaCampos_I = ListaCampos_I.Substring(0, ListaCampos_I.Length - 1).ToUpper();
                ListaCampos_WS_I = ListaCampos_WS_I.Substring(0, ListaCampos_WS_I.Length - 1).ToUpper();


                StringBuilder scriptTemp = new StringBuilder();
                // Always emitted as CREATE. VerifyDefaultProceduresNOTA69B switches it to ALTER
                // when the procedure already exists.
                scriptTemp.AppendLine("CREATE PROCEDURE [dbo].[SP_BL_InsertBookNOTA69B]");
                scriptTemp.AppendLine("@USUARIO NVARCHAR(50),");
                // @ORIGEN is declared as NVARCHAR but compared with 0 and 1 below, which relies on
                // SQL Server's implicit conversion. InsertBookNOTA69B passes an integer.
                scriptTemp.AppendLine("@ORIGEN NVARCHAR(50)");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("AS");
                scriptTemp.AppendLine("BEGIN");
                scriptTemp.AppendLine("/* @ORIGEN");
                scriptTemp.AppendLine("ALL = 0");
                scriptTemp.AppendLine("SUPPLIERS = 1 ");
                scriptTemp.AppendLine("CLIENTS = 2*/");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("BEGIN TRY");
                scriptTemp.AppendLine("	BEGIN TRANSACTION;");
                scriptTemp.AppendLine("DECLARE @CONT INT ");
                scriptTemp.AppendLine("DECLARE @FECHAVERIFICACION DATETIME");
                scriptTemp.AppendLine("SET @FECHAVERIFICACION = GETDATE()");
                // Key of the numbering block for this book in DBCONF_BLOQ, taken from the first
                // active entry. It drives the folio assignment at the end of the procedure.
                scriptTemp.AppendLine("DECLARE @CVE_BLOQ INTEGER = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCNOTIFICACIONES69B' AND ESTATUS='A' )");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                scriptTemp.AppendLine("");
                // Same #RFCTMP construction as the individual grid script, including fallback rows
                // with an empty origin. Here the two fixed RFC values are excluded as in the
                // general script.
                scriptTemp.AppendLine("IF (@ORIGEN=0) BEGIN");
                scriptTemp.AppendLine("	INSERT INTO #RFCTMP");
                scriptTemp.AppendLine("	SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                scriptTemp.AppendLine("	INNER JOIN @ECLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("	INSERT INTO #RFCTMP");
                scriptTemp.AppendLine("	SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                scriptTemp.AppendLine("	INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("	INSERT INTO #RFCTMP");
                scriptTemp.AppendLine("	SELECT R1.RFC,'',''	FROM #RFCS R1");
                scriptTemp.AppendLine("	LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                scriptTemp.AppendLine("	WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                scriptTemp.AppendLine("END");
                scriptTemp.AppendLine("ELSE BEGIN");
                scriptTemp.AppendLine("	IF (@ORIGEN=1) BEGIN");
                scriptTemp.AppendLine("		INSERT INTO #RFCTMP");
                scriptTemp.AppendLine("		SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                scriptTemp.AppendLine("		INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("		INSERT INTO #RFCTMP");
                scriptTemp.AppendLine("		SELECT R1.RFC,'',''	FROM #RFCS R1");
                scriptTemp.AppendLine("		LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                scriptTemp.AppendLine("		WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                scriptTemp.AppendLine("	END");
                scriptTemp.AppendLine("	ELSE BEGIN");
                scriptTemp.AppendLine("		INSERT INTO #RFCTMP");
                scriptTemp.AppendLine("		SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                scriptTemp.AppendLine("		INNER JOIN @ECLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("		INSERT INTO #RFCTMP");
                scriptTemp.AppendLine("		SELECT R1.RFC,'',''	FROM #RFCS R1");
                scriptTemp.AppendLine("		LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                scriptTemp.AppendLine("		WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                scriptTemp.AppendLine("	END");
                scriptTemp.AppendLine("END");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("SET @CONT = (SELECT COUNT(*) FROM #RFCTMP)");
                // Both work tables have NUM_DOC followed by the layout columns. Their shape must
                // match ListaCampos_WS_I and ListaCampos_I position by position.
                scriptTemp.AppendLine("CREATE TABLE #RESULT (NUM_DOC [NUMERIC](9, 0), " + ListaCampos + ")");
                scriptTemp.AppendLine("CREATE TABLE #RFCSENCONTRADOS (NUM_DOC [NUMERIC](9, 0), " + ListaCampos + ")");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("--BUSCAR RFCS CON ORIGENES");
                // The WHERE repeats the join condition, so only RFCs present in both #RFCTMP and
                // the downloaded list are kept. Each match yields one row with NUM_DOC 0.
                scriptTemp.AppendLine("INSERT INTO #RFCSENCONTRADOS");
                scriptTemp.AppendLine("    SELECT 0," + ListaCampos_WS_I);
                scriptTemp.AppendLine("    FROM #RFCTMP R");
                scriptTemp.AppendLine("    LEFT OUTER JOIN @WS_A LN ON R.RFC COLLATE DATABASE_DEFAULT  = LN.RFC COLLATE DATABASE_DEFAULT");
                scriptTemp.AppendLine("   WHERE  R.RFC COLLATE DATABASE_DEFAULT  = LN.RFC COLLATE DATABASE_DEFAULT");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("     /*ELIMINAR RFC NO ENCONTRADOS*/");
                // Active book rows whose RFC was not found this time are soft-deleted by negating
                // NUM_DOC, so 15 becomes -15 and leaves the active set.
                scriptTemp.AppendLine("     UPDATE A69BNOT SET A69BNOT.NUM_DOC= A69BNOT.NUM_DOC *-1 FROM @RFCNOTIFICACIONES69B A69BNOT");
                scriptTemp.AppendLine("     LEFT OUTER JOIN #RFCSENCONTRADOS A ON A.RFC COLLATE DATABASE_DEFAULT = A69BNOT.RFC COLLATE DATABASE_DEFAULT");
                scriptTemp.AppendLine("     WHERE A.RFC IS NULL AND A69BNOT.NUM_DOC >0");
                scriptTemp.AppendLine("");
                // The count includes rows negated just above, so the block runs whenever the book
                // holds any row at all.
                scriptTemp.AppendLine("IF ((SELECT COUNT(*) FROM @RFCNOTIFICACIONES69B)>0) BEGIN");
                scriptTemp.AppendLine("	/*registros actuales DOF*/");
                scriptTemp.AppendLine("	INSERT INTO #RESULT");
                // #RESULT is a snapshot of the book's active rows after the deletions. It is used
                // only to detect which found rows are already present.
                scriptTemp.AppendLine("	SELECT LN.NUM_DOC," + ListaCampos_I);
                scriptTemp.AppendLine("	FROM @RFCNOTIFICACIONES69B LN WHERE LN.NUM_DOC >0");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("	/*ACTUALIZAR ESTATUS DE INVESTIGACION*/");
                // Found rows inherit the investigation statuses and users from the book row with
                // the same RFC. That book row may be active or already negated, so a status
                // survives a delete-and-reinsert of the same RFC.
                scriptTemp.AppendLine("	UPDATE  R1");
                scriptTemp.AppendLine(" SET R1.ESTATUSINVESTIGACION = R2.ESTATUSINVESTIGACION,  R1.USUARIOCAMBIOESTATUS = R2.USUARIOCAMBIOESTATUS, R1.ESTATUSINVESTIGACIONGENERAL= R2.ESTATUSINVESTIGACIONGENERAL, R1.USUARIOCAMBIOESTATUSGENERAL=R2.USUARIOCAMBIOESTATUSGENERAL");
                scriptTemp.AppendLine("			FROM #RFCSENCONTRADOS R1");
                scriptTemp.AppendLine("		 INNER JOIN @RFCNOTIFICACIONES69B R2");
                scriptTemp.AppendLine("		    ON R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                scriptTemp.AppendLine("		    WHERE R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                scriptTemp.AppendLine("END");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("/*INSERTAR NUEVOS REGISTROS*/");
                // New book rows are written only for found rows with no active book row sharing
                // RFC, NUM_OFICIO and TIPO. The column list is ListaCampos_I without its LN.
                // prefix. The values use R1. instead, and FECHAVALIDACIONRFC is replaced by this
                // run's timestamp, so "LN.RFC,LN.FECHAVALIDACIONRFC" becomes columns
                // "RFC,FECHAVALIDACIONRFC" with values "R1.RFC,@FECHAVERIFICACION".
                scriptTemp.AppendLine("INSERT INTO @RFCNOTIFICACIONES69B(CVE_BLOQ,FHA_ALTA,USUARIO," + ListaCampos_I.Replace("LN.", "") + ")");
                scriptTemp.AppendLine("SELECT @CVE_BLOQ,@FECHAVERIFICACION,@USUARIO," + ListaCampos_I.Replace("LN.", "R1.").Replace("R1.FECHAVALIDACIONRFC", "@FECHAVERIFICACION").Replace("LN.FECHAVALIDACIONRFC", "@FECHAVERIFICACION"));
                scriptTemp.AppendLine("FROM #RFCSENCONTRADOS R1");
                // NUM_OFICIO and TIPO are compared without COLLATE and with plain equality. A NULL
                // in either column never matches, so such rows are always inserted as new.
                scriptTemp.AppendLine("LEFT JOIN #RESULT T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND R1.NUM_OFICIO = T2.NUM_OFICIO AND R1.TIPO = T2.TIPO");
                scriptTemp.AppendLine("WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("/*ACTUALIZAR NUM_DOC*/");
                scriptTemp.AppendLine("DECLARE @NUM_DOC NUMERIC(9,0);");
                // Folio numbering: the counter starts one below FOL_ACT, and the quirky UPDATE
                // numbers each row inserted in this run (NUM_DOC still NULL and FHA_ALTA equal to
                // this run's timestamp) consecutively, with MAXDOP 1 keeping it single-threaded.
                // With FOL_ACT 100 and three new rows, the rows get 100, 101 and 102, and FOL_ACT
                // becomes 103. With no new rows FOL_ACT is rewritten as 100.
                scriptTemp.AppendLine("SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ AND ESTATUS='A')-1)");
                scriptTemp.AppendLine("UPDATE @RFCNOTIFICACIONES69B SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAVERIFICACION OPTION(MAXDOP 1);");
                scriptTemp.AppendLine("UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ;");
                scriptTemp.AppendLine("");
                // Stored origins are normalised to upper case on every active row, not just the
                // new ones.
                scriptTemp.AppendLine("   UPDATE @RFCNOTIFICACIONES69B SET ORIGEN = UPPER(ORIGEN) WHERE NUM_DOC >0");
                scriptTemp.AppendLine("");
                // Returns the whole book, including negated rows. This is the table
                // InsertBookNOTA69B hands back to its caller.
                scriptTemp.AppendLine("SELECT * FROM @RFCNOTIFICACIONES69B");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("DROP TABLE #RESULT");
                scriptTemp.AppendLine("DROP TABLE #RFCTMP");
                scriptTemp.AppendLine("DROP TABLE #RFCSENCONTRADOS");
                scriptTemp.AppendLine("	COMMIT TRANSACTION;");
                scriptTemp.AppendLine("END TRY");
                scriptTemp.AppendLine("BEGIN CATCH");
                scriptTemp.AppendLine("	ROLLBACK TRANSACTION;");
                scriptTemp.AppendLine("	THROW;");
                scriptTemp.AppendLine("END CATCH");
                scriptTemp.AppendLine("");
                scriptTemp.AppendLine("END");
                // The returned text still holds the @ECLIENT, @PROVEEDOR, @WS_A and
                // @RFCNOTIFICACIONES69B placeholders.
                return scriptTemp.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #region Pestaña_Individual
        /// <summary>
        /// Cambiar Estatus de RFC INDIVIDUAL seleccionado
        /// </summary>
        /// <param name="ListaID"></param>
        /// <param name="Estatus"></param>
        /// <returns></returns>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            // Sets the individual investigation status and the current user's login on the listed
            // folios. It returns the @@ROWCOUNT of the update, or -1 when the book cannot be
            // resolved. The local MaestraDal and HeaderTableName hide the fields of the same name
            // and leave them unchanged.
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string HeaderTableName = MaestraDal.GetHeaderTableName(BookName);

                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    // The id list is rebuilt as plain integers, so "12, '15',7" is sent as
                    // "12,15,7", and any non-numeric item throws before SQL runs. Status and login
                    // have their quotes doubled. The match is on NUM_DOC alone, so a negated folio
                    // is updated only if it is passed as a negative number.
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(string.Format("UPDATE {0} SET EstatusInvestigacion = '{1}', UsuarioCambioEstatus='{2}' WHERE NUM_DOC in ({3}); SELECT @@ROWCOUNT;",
                        HeaderTableName, EscapeSqlText(Estatus), EscapeSqlText(gUsuario.Login), FormatIdList(ListaID)), this.ConnectionString));
                }
                return -1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Tabla con los campos URL DOF.
        /// </summary>
        /// <returns></returns>
        public DataTable GetListURL()
        {
            try
            {
                // An unresolved book returns this empty table, with no columns, rather than null.
                DataTable DtList = new DataTable();
                CLS_MAESTRA theBook = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string HeaderTableName = theBook.GetHeaderTableName(BookName);

                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    // One row per distinct combination of oficio number, publication date and
                    // document URL among active rows.
                    DtList = SqlHelper.ExecuteDatatable("SELECT DISTINCT NUM_OFICIO,FechaDePublicacion, URL_doc FROM " + HeaderTableName + " WHERE NUM_DOC >0",
                        this.ConnectionString);
                }

                return DtList;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_RFCNotificaciones69BDAL.GetListURL: " + ex.Message);
            }
        }


        /// <summary>
        /// Tabla con los campos URL DOF desde LORVAVEX.
        /// </summary>
        /// <returns></returns>
        public DataTable GetListURLNASA()
        {
            try
            {
                // The download history comes straight from the web service call with no local
                // filtering. A Timeout of -1 is set on the client before the call.
                ValidateRFCNASA.ValidacionWebService ws = new ValidateRFCNASA.ValidacionWebService();
                ws.Timeout = -1;
                return ws.GetNOTDownloadHistory();
            }
            catch (Exception ex)
            {
                // Service errors are rethrown with the class and method name prefixed to the
                // message.
                throw new Exception("CLS_RFCNotificaciones69BDAL.GetListURLNASA: " + ex.Message);
            }
        }
        #endregion
        #region Pestaña_General

        /// <summary>
        /// Cambiar Estatus de RFC Generales seleccionado
        /// </summary>
        public int CambiarEstatusInvestigacionNOTGeneral(string ListaRfcs, string Estatus)
        {
            // Sets the general investigation status and user on every book row whose RFC is
            // listed, active or negated. It returns @@ROWCOUNT, or -1 when the book cannot be
            // resolved.
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string HeaderTableName = MaestraDal.GetHeaderTableName(BookName);

                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    // The RFC list is turned into quoted SQL literals by FormatTextList. The
                    // status and login go through EscapeSqlText before being concatenated.
                    return Convert.ToInt32(SqlHelper.ExecuteScalar("UPDATE " + HeaderTableName + " SET " +
                         "EstatusInvestigacionGeneral = '" + EscapeSqlText(Estatus) + "', UsuarioCambioEstatusGeneral='" + EscapeSqlText(gUsuario.Login) + "' WHERE RFC in (" + FormatTextList(ListaRfcs) + "); SELECT @@ROWCOUNT;", this.ConnectionString));
                }
                return -1;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_RFCNotificaciones69BDAL.CambiarEstatusInvestigacionNOTGeneral: " + ex.Message);
            }
        }

        /// <summary>
        /// Duplica las comillas simples de un texto para incluirlo en una literal SQL.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote, so O'Brien becomes O''Brien. Null stays null, which
            // string formatting and concatenation then render as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Convierte una lista de identificadores separados por comas en una lista numérica SQL.
        /// </summary>
        private static string FormatIdList(string list)
        {
            // A null list passes through as null without any parsing.
            if (list == null)
            {
                return null;
            }
            List<string> ids = new List<string>();
            foreach (string item in list.Split(','))
            {
                // Each item is trimmed of spaces and of surrounding single quotes, then parsed as
                // a long with invariant culture. An empty item, as in "1,,2", or any non-numeric
                // text throws FormatException.
                string value = item.Trim().Trim('\'').Trim();
                ids.Add(long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }
            return string.Join(",", ids);
        }

        /// <summary>
        /// Convierte una lista de textos separados por comas en una lista de literales SQL.
        /// </summary>
        private static string FormatTextList(string list)
        {
            // Null passes through unchanged.
            if (list == null)
            {
                return null;
            }
            List<string> items = new List<string>();
            // Items are split on every comma, so a value that itself contains a comma becomes two
            // literals.
            foreach (string item in list.Split(','))
            {
                string value = item.Trim();
                // Accepts bare, quoted or N-prefixed items. "N'AB'" loses the N, then its quotes,
                // and a doubled quote inside is collapsed before being re-escaped. So "N'AB',
                // 'C''D',E" becomes "'AB','C''D','E'".
                if (value.StartsWith("N'"))
                {
                    value = value.Substring(1);
                }
                if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                {
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                }
                items.Add("'" + EscapeSqlText(value) + "'");
            }
            return string.Join(",", items);
        }
        #endregion
        #endregion

        #region Notificaciones
        /// <summary>
        /// Creación de TablaTMP para inserción en BL_InsertBookWS 
        /// </summary>
        /// <returns></returns>
        public string CreateTableTMPNotificaciones()
        {
            // Returns only the CREATE TABLE text for the session table that the individual grid
            // script fills with SELECT *. Its column order must stay identical to that script's
            // #RESULT.
            StringBuilder theSql = new StringBuilder();

            try
            {
                theSql.AppendLine("CREATE TABLE #RESULT_I_NOT69B (ID INT,  RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX), TIPO NVARCHAR(100),NUM_OFICIO NVARCHAR(MAX),FECHADEPUBLICACION NVARCHAR (200),FHANOTIFICACIONOFICIOPRESUNCION NVARCHAR (200),FHAALTADOC DATETIME,ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50),ADJUNTOS BIT,ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50))");
                return theSql.ToString();
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// ejecuta el procedimiento insertar en bltmp
        /// </summary>
        /// <param name="procedureName"></param>
        /// <param name="Connection"></param>
        public void ExecuteProcedureTMP(string procedureName, SqlConnection Connection)
        {
            try
            {
                // The given text and connection go to ExecuteScalar with no parameters, and the
                // scalar result is discarded. Running it on the same connection as the later
                // scripts keeps any temp tables it creates available to them.
                SqlHelper.ExecuteScalar(procedureName, Connection, null);
            }
            catch (Exception ex)
            {
                // Errors are rethrown with only the method name as prefix.
                throw new Exception(string.Format("ExecuteProcedureTMP: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Procedimiento para listar nuevos RFC.
        /// </summary>
        /// <returns></returns>
        public string ScriptsNewRFCsNOTA69B()
        {
            // Builds, but does not run, a script that lists book rows needing notification and
            // registers the new ones in the RFCS_Notificados_LN book. The text expects @RANGO and
            // @USUARIO to be defined, the same parameter names ExecReportNewRFCs passes to its
            // usp_rpt_ procedure.
            try
            {
                CLS_MAESTRA theBook = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                // Refreshes the instance's HeaderTableName field as a side effect.
                this.HeaderTableName = theBook.GetHeaderTableName(CLS_RFCNotificaciones69BDAL.BookName);
                string HeaderNotificacionesName = theBook.GetHeaderTableName("RFCS_Notificados_LN");

                StringBuilder strSql = new StringBuilder();

                strSql.AppendLine("DECLARE @FECHAACTUAL AS DATETIME");
                strSql.AppendLine("DECLARE @FECHAINICIAL DATETIME");
                strSql.AppendLine("DECLARE @FECHAVERIFICACION DATETIME");
                strSql.AppendLine("DECLARE @CVE_BLOQ INTEGER");
                strSql.AppendLine("");
                strSql.AppendLine("SET @FECHAACTUAL= GETDATE()");
                // The window starts @RANGO days before now. The comparisons below cut both ends to
                // midnight, so with @RANGO 7 a run on the 15th covers rows added from the 8th
                // through the 15th inclusive.
                strSql.AppendLine("SET @FECHAINICIAL =DATEADD(DAY,-(@RANGO),@FECHAACTUAL)");
                strSql.AppendLine("SET @FECHAVERIFICACION = GETDATE()");
                // Numbering block of the notifications book, used for the folio assignment at the
                // end.
                strSql.AppendLine("SET @CVE_BLOQ = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCS_Notificados_LN' AND ESTATUS='A' )");
                strSql.AppendLine("");
                strSql.AppendLine("CREATE TABLE #TMP_NOT69B(ID NUMERIC(9, 0), RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR (50), TIPO [NVARCHAR](100),	OFICIO NVARCHAR (MAX), FECHADEPUBLICACION NVARCHAR (200),FECHANOTIFICACION NVARCHAR(200),");
                strSql.AppendLine("FECHACAPTURANASA DATETIME, ESTATUSINVESTIGACION NVARCHAR (500), USUARIOCAMBIOESTATUS NVARCHAR (50), ESTATUSINVESTIGACIONGENERAL NVARCHAR (500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR (50),FHA_ALTA DATETIME)");
                strSql.AppendLine("CREATE TABLE #NOT (RFC NVARCHAR(50), TIPO NVARCHAR(50), ARTICULO NVARCHAR(50), NOTIFICADO BIT, DOCUMENTOID FLOAT,FHA_ALTA_RFC DATETIME)");
                strSql.AppendLine("");
                // Only active notification rows are copied. A negated notification row therefore
                // no longer counts as a registration.
                strSql.AppendLine("INSERT INTO #NOT ");
                strSql.AppendLine("SELECT RFC,TIPO,ARTICULO,NOTIFICADO,DOCUMENTOID,FHA_ALTA_RFC FROM "+ HeaderNotificacionesName + " WHERE NUM_DOC >0");
                strSql.AppendLine("");
                // The first half keeps book rows added within the window that have no notification
                // row for the same RFC, TIPO, article 'NOTA69B' and DOCUMENTOID equal to the book
                // folio.
                strSql.AppendLine("INSERT INTO #TMP_NOT69B");
                strSql.AppendLine("SELECT A.NUM_DOC,A.RFC,A.RAZONSOCIAL,A.ORIGEN,A.TIPO,A.NUM_OFICIO,A.FECHADEPUBLICACION ,A.FHANOTIFICACIONOFICIOPRESUNCION,A.FHAALTADOC,A.ESTATUSINVESTIGACION,A.USUARIOCAMBIOESTATUS,A.ESTATUSINVESTIGACIONGENERAL,A.USUARIOCAMBIOESTATUSGENERAL,A.FHA_ALTA ");
                strSql.AppendLine("FROM " + HeaderTableName + " A");
                strSql.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'NOTA69B' AND N.DOCUMENTOID = A.NUM_DOC");
                strSql.AppendLine("WHERE A.NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, A.FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                strSql.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT  IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT  IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT  IS NULL AND N.DOCUMENTOID  IS NULL");
                // UNION also removes duplicate rows between the two halves.
                strSql.AppendLine("UNION");
                // The second half keeps book rows of any date that already have a matching
                // notification row whose NOTIFICADO is null or 0, so pending notifications keep
                // appearing until they are marked.
                strSql.AppendLine("SELECT A.NUM_DOC,A.RFC,A.RAZONSOCIAL,A.ORIGEN,A.TIPO,A.NUM_OFICIO,A.FECHADEPUBLICACION, A.FHANOTIFICACIONOFICIOPRESUNCION,A.FHAALTADOC,A.ESTATUSINVESTIGACION,A.USUARIOCAMBIOESTATUS,A.ESTATUSINVESTIGACIONGENERAL,A.USUARIOCAMBIOESTATUSGENERAL,A.FHA_ALTA");
                strSql.AppendLine("FROM " + HeaderTableName + " A");
                strSql.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'NOTA69B' AND N.DOCUMENTOID = A.NUM_DOC");
                strSql.AppendLine("WHERE A.NUM_DOC >0 ");
                strSql.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'NOTA69B' AND N.DOCUMENTOID = A.NUM_DOC  AND ISNULL(N.NOTIFICADO,0)=0");
                strSql.AppendLine("");
                // Notification rows are created only for temp rows with no active match, in
                // practice the first-half rows. Each new row gets DOCUMENTOID set to the book
                // folio, FHA_ALTA_RFC set to the book row's FHA_ALTA, NOTIFICADO 0, and a NULL
                // NUM_DOC filled in below.
                strSql.AppendLine("INSERT INTO " + HeaderNotificacionesName + " (CVE_BLOQ, FHA_ALTA, NUM_DOC, USUARIO,FHA_ALTA_RFC, RFC,TIPO,ARTICULO,DOCUMENTOID,NOTIFICADO)");
                strSql.AppendLine("SELECT @CVE_BLOQ,@FECHAVERIFICACION,NULL,@USUARIO, T.FHA_ALTA ,T.RFC,T.TIPO, 'NOTA69B',T.ID,0 FROM #TMP_NOT69B T");
                strSql.AppendLine("LEFT OUTER JOIN "+ HeaderNotificacionesName + " N ON N.RFC COLLATE DATABASE_DEFAULT =  T.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =T.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'NOTA69B' AND N.DOCUMENTOID = T.ID  AND N.NUM_DOC>0");
                strSql.AppendLine("WHERE N.RFC COLLATE DATABASE_DEFAULT  IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT  IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT  IS NULL AND N.DOCUMENTOID  IS NULL");
                strSql.AppendLine("");
                // Same folio scheme as the generated procedure. Rows inserted in this run (NUM_DOC
                // NULL and FHA_ALTA equal to this run's timestamp) are numbered from FOL_ACT
                // upward, and FOL_ACT then moves past the last one.
                strSql.AppendLine("DECLARE @NUM_DOC NUMERIC(9,0)");
                strSql.AppendLine("SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ= @CVE_BLOQ AND ESTATUS='A')-1)");
                strSql.AppendLine("UPDATE " + HeaderNotificacionesName + " SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAVERIFICACION OPTION(MAXDOP 1)");
                strSql.AppendLine("UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ");
                strSql.AppendLine("");
                // The result covers both newly registered and still-unnotified rows.
                strSql.AppendLine("SELECT * FROM #TMP_NOT69B");
                strSql.AppendLine("DROP TABLE #TMP_NOT69B");
                strSql.AppendLine("DROP TABLE #NOT ");
                // Returned without running anything, and never empty, because HeaderTableName is
                // not checked before building the text.
                return strSql.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_RFCNotificaciones69BDAL.ScriptsNewRFCsNOTA69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Procedimiento para listar nuevos RFC para reporte Detallado de RFCs nuevos.
        /// </summary>
        /// <returns></returns>
        public DataTable ExecReportNewRFCs(string ReportName, int Rango)
        {
            // Runs "usp_rpt_" followed by ReportName with @RANGO and the current user's login, on
            // a new connection from ConnectionString. It returns null instead of throwing when no
            // procedure by that name exists.
            try
            {

                TBO.Funciones Func = new TBO.Funciones();
                if (Func.VerifyIfStoredExists("usp_rpt_" + ReportName, this.ConnectionString))
                {
                    Hashtable Ht = new Hashtable();
                    Ht.Add("@RANGO", Rango);
                    Ht.Add("@USUARIO", gUsuario.Login);
                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_" + ReportName, Ht, this.ConnectionString, 999);
                }
                return null;
            }
            catch (Exception ex)
            {
                // Errors are rethrown with the class and method name prefixed to the message.
                throw new Exception(string.Format("CLS_RFCNotificaciones69BDAL.ExecReportNewRFCs: {0}", ex.Message));
            }
        }
        #endregion
    }
}
