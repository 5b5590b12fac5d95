/*
 * Reads, writes and soft-deletes records of the RFCNotificaciones69B book, and builds the T-SQL
 * that checks a requested RFC list against client and supplier tables and against a working table
 * of notification rows. Most methods look up the physical header table name through
 * CLS_MAESTRA.GetHeaderTableName and splice it into SQL text, and several store that lookup back
 * into the shared HeaderTableName field, which GetEntityObject, Insert, Update and Delete then
 * use. A record whose NUM_DOC has been made negative counts as removed, so most queries here
 * filter on NUM_DOC > 0. The script builders only return text; their scripts read the session temp
 * tables #RFCS and #LN69BNOTIFICACIONES_TMP without creating them. VerifyDefaultProceduresNOTA69B
 * has to install SP_BL_InsertBookNOTA69B before InsertBookNOTA69B can call it.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.SearchList;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateRFCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;
using Funciones = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones.Funciones;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Notificaciones
{
    /// <summary>
    /// Class: CLS_RFCNotificaciones69BDAL
    /// </summary>
    public class CLS_RFCNotificaciones69BDAL
    {
        #region FIELDS

        /// <summary>
        /// Set only by the constructor, and only when a system connection string is configured; the
        /// other methods create their own local CLS_MAESTRA instead of reusing this one.
        /// </summary>
        CLS_MAESTRA MaestraDal;

        /// <summary>
		/// (string) BookName is set to RFCNotificaciones69B
		/// </summary>
		public const string BookName = "RFCNotificaciones69B";

        /// <summary>
        /// (string) XMLName is set to Notificaciones_A69B_Local.xml
        /// </summary>
        public const string XMLName = "Notificaciones_A69B_Local.xml";

        /// <summary>
        /// Session temp table that the individual script appends to at its end with INSERT ...
        /// SELECT * FROM #RESULT; it must already exist with the same twelve columns in the same
        /// order, which is the shape CreateTableTMPNotificaciones emits.
        /// </summary>
        public const string TableTMPNot = "#RESULT_I_NOT69B";
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Copied from CONFIG.SystemConnectionString by the constructor; when that setting is empty
        /// it stays null, and the methods that use it pass null on to SqlHelper and CLS_MAESTRA.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
		/// (string) Store the header table name
		/// </summary>
		public string HeaderTableName = string.Empty;

        #endregion

        #region CONSTRCUTOR
        /// <summary>
        /// Resolves the header table name once, at construction. If the configured connection
        /// string is empty, HeaderTableName stays empty, so GetEntityObject(int) returns null and
        /// Insert and Update return 0 without touching the database.
        /// </summary>
        public CLS_RFCNotificaciones69BDAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;
                MaestraDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
            }
        }
        #endregion

        #region METHOD
        /// <summary>
        /// Looks up one record by NUM_DOC in the current header table and maps the first returned
        /// row, returning null when the table name is empty or nothing matches. The filter is
        /// NUM_DOC = Id with no &gt; 0 test, so a negated id such as -15 after Delete(15) still
        /// finds the removed record.
        /// </summary>
        public CLS_RFCNotificaciones69BInfo GetEntityObject(int Id)
        {
            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                // Id is an int, so the formatted text can only be digits with an optional leading
                // minus sign.
                string Consulta = string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};", HeaderTableName, Id);
                System.Data.DataTable datatable = SqlHelper.ExecuteDatatable(Consulta, ConnectionString);
                // A null or empty table means no match; only Rows[0] is used even if several rows
                // share the number.
                if (datatable is not null && datatable.Rows.Count > 0)
                    return GetEntityObject(datatable.Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// Copies each column into the entity only when it is not DBNull, so null columns leave the
        /// entity's default values in place. FechaDePublicacion and FhaNotificacionOficioPresuncion
        /// are kept as text, while FhaAltaDoc and FechaValidacionRFC go through Convert.ToDateTime
        /// and throw if the stored value cannot be read as a date. The row must contain every
        /// column named here, otherwise the DataRow indexer throws.
        /// </summary>
        private CLS_RFCNotificaciones69BInfo GetEntityObject(System.Data.DataRow row)
        {
            if (row is not null)
            {
                var notificacion69B = new CLS_RFCNotificaciones69BInfo();
                if (row["NUM_DOC"] != DBNull.Value) notificacion69B.Id = Convert.ToInt32(row["NUM_DOC"]);
                if (row["RFC"] != DBNull.Value) notificacion69B.RFC = row["RFC"].ToString();
                if (row["RazonSocial"] != DBNull.Value) notificacion69B.RazonSocial = row["RazonSocial"].ToString();
                if (row["Tipo"] != DBNull.Value) notificacion69B.Tipo = row["Tipo"].ToString();
                if (row["NUM_OFICIO"] != DBNull.Value) notificacion69B.NUM_OFICIO = row["NUM_OFICIO"].ToString();
                if (row["FechaDePublicacion"] != DBNull.Value) notificacion69B.FechaDePublicacion = row["FechaDePublicacion"].ToString();
                if (row["FhaNotificacionOficioPresuncion"] != DBNull.Value) notificacion69B.FhaNotificacionOficioPresuncion = row["FhaNotificacionOficioPresuncion"].ToString();
                if (row["FhaAltaDoc"] != DBNull.Value) notificacion69B.FhaAltaDoc = Convert.ToDateTime(row["FhaAltaDoc"]);
                if (row["URL_doc"] != DBNull.Value) notificacion69B.URL_doc = row["URL_doc"].ToString();
                if (row["Origen"] != DBNull.Value) notificacion69B.Origen = row["Origen"].ToString();
                if (row["EstatusInvestigacion"] != DBNull.Value) notificacion69B.EstatusInvestigacion = row["EstatusInvestigacion"].ToString();
                if (row["UsuarioCambioEstatus"] != DBNull.Value) notificacion69B.UsuarioCambioEstatus = row["UsuarioCambioEstatus"].ToString();
                if (row["FechaValidacionRFC"] != DBNull.Value) notificacion69B.FechaValidacionRFC = Convert.ToDateTime(row["FechaValidacionRFC"]);
                if (row["EstatusInvestigacionGeneral"] != DBNull.Value) notificacion69B.EstatusInvestigacionGeneral = row["EstatusInvestigacionGeneral"].ToString();
                if (row["UsuarioCambioEstatusGeneral"] != DBNull.Value) notificacion69B.UsuarioCambioEstatusGeneral = row["UsuarioCambioEstatusGeneral"].ToString();
                return notificacion69B;
            }
            else
            {
                // A null row is treated as a caller error rather than as "no record"; the public
                // overload never passes null because it only hands over Rows[0] of a non-empty
                // table.
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
            }
        }

        #region INSERT

        /// <summary>
        /// Builds the column/value list for the fourteen data columns and hands it to
        /// Functions.InsertinBook under BookName; NUM_DOC is not in the list, so the entity's Id
        /// plays no part in an insert. Returns whatever InsertinBook returns, or 0 when the entity
        /// is null or the header table name is empty.
        /// </summary>
        public int Insert(CLS_RFCNotificaciones69BInfo RFCNotificaciones69B)
        {
            try
            {
                if (RFCNotificaciones69B is not null)
                {
                    List<CLS_FieldValues> list = new List<CLS_FieldValues>();
                    list.Add(new CLS_FieldValues("RFC", RFCNotificaciones69B.RFC));
                    list.Add(new CLS_FieldValues("RazonSocial", RFCNotificaciones69B.RazonSocial));
                    list.Add(new CLS_FieldValues("Tipo", RFCNotificaciones69B.Tipo));
                    list.Add(new CLS_FieldValues("NUM_OFICIO", RFCNotificaciones69B.NUM_OFICIO));
                    list.Add(new CLS_FieldValues("FechaDePublicacion", RFCNotificaciones69B.FechaDePublicacion));
                    list.Add(new CLS_FieldValues("FhaNotificacionOficioPresuncion", RFCNotificaciones69B.FhaNotificacionOficioPresuncion));
                    // Dates are sent as the text of DateTime.ToString() tagged with
                    // FieldType.DateTime, so the text follows the current culture's date format.
                    list.Add(new CLS_FieldValues("FhaAltaDoc", RFCNotificaciones69B.FhaAltaDoc.ToString().Trim(), ModEnums.FieldType.DateTime));
                    list.Add(new CLS_FieldValues("URL_doc", RFCNotificaciones69B.URL_doc));
                    list.Add(new CLS_FieldValues("Origen", RFCNotificaciones69B.Origen));
                    list.Add(new CLS_FieldValues("EstatusInvestigacion", RFCNotificaciones69B.EstatusInvestigacion));
                    list.Add(new CLS_FieldValues("UsuarioCambioEstatus", RFCNotificaciones69B.UsuarioCambioEstatus));
                    list.Add(new CLS_FieldValues("FechaValidacionRFC", RFCNotificaciones69B.FechaValidacionRFC.ToString().Trim(), ModEnums.FieldType.DateTime));
                    list.Add(new CLS_FieldValues("EstatusInvestigacionGeneral", RFCNotificaciones69B.EstatusInvestigacionGeneral));
                    list.Add(new CLS_FieldValues("UsuarioCambioEstatusGeneral", RFCNotificaciones69B.UsuarioCambioEstatusGeneral));
                    // The check comes after the list is built, so an empty table name still ends
                    // in a return of 0 rather than an exception.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.InsertinBook(BookName, list, null, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception that carries only the original message.
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Sends the same fourteen columns as Insert to Functions.UpdateinBook, with the entity's
        /// Id widened to long as the record number. Returns 0 when the entity is null or the header
        /// table name is empty; any exception is rethrown as a plain Exception with the original
        /// message.
        /// </summary>
        public int Update(CLS_RFCNotificaciones69BInfo RFCNotificaciones69B)
        {
            try
            {
                if (RFCNotificaciones69B is not null)
                {
                    List<CLS_FieldValues> list = new List<CLS_FieldValues>();
                    list.Add(new CLS_FieldValues("RFC", RFCNotificaciones69B.RFC));
                    list.Add(new CLS_FieldValues("RazonSocial", RFCNotificaciones69B.RazonSocial));
                    list.Add(new CLS_FieldValues("Tipo", RFCNotificaciones69B.Tipo));
                    list.Add(new CLS_FieldValues("NUM_OFICIO", RFCNotificaciones69B.NUM_OFICIO));
                    list.Add(new CLS_FieldValues("FechaDePublicacion", RFCNotificaciones69B.FechaDePublicacion));
                    list.Add(new CLS_FieldValues("FhaNotificacionOficioPresuncion", RFCNotificaciones69B.FhaNotificacionOficioPresuncion));
                    list.Add(new CLS_FieldValues("FhaAltaDoc", RFCNotificaciones69B.FhaAltaDoc.ToString().Trim(), ModEnums.FieldType.DateTime));
                    list.Add(new CLS_FieldValues("URL_doc", RFCNotificaciones69B.URL_doc));
                    list.Add(new CLS_FieldValues("Origen", RFCNotificaciones69B.Origen));
                    list.Add(new CLS_FieldValues("EstatusInvestigacion", RFCNotificaciones69B.EstatusInvestigacion));
                    list.Add(new CLS_FieldValues("UsuarioCambioEstatus", RFCNotificaciones69B.UsuarioCambioEstatus));
                    list.Add(new CLS_FieldValues("FechaValidacionRFC", RFCNotificaciones69B.FechaValidacionRFC.ToString().Trim(), ModEnums.FieldType.DateTime));
                    list.Add(new CLS_FieldValues("EstatusInvestigacionGeneral", RFCNotificaciones69B.EstatusInvestigacionGeneral));
                    list.Add(new CLS_FieldValues("UsuarioCambioEstatusGeneral", RFCNotificaciones69B.UsuarioCambioEstatusGeneral));
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, list, null, Convert.ToInt64(RFCNotificaciones69B.Id), ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        #endregion

        #region DELETE
        /// <summary>
        /// Soft delete: the record's NUM_DOC is multiplied by -1, so 15 becomes -15 and the NUM_DOC
        /// &gt; 0 filters in the lists and scripts stop returning it while the row stays in the
        /// table. A second call with 15 matches nothing, because the stored number is now -15.
        /// </summary>
        public int Delete(int Id)
        {
            // The trailing SELECT @@RowCount reports how many rows the UPDATE changed; the method
            // returns SqlHelper.ExecuteNonQuery's result converted to int.
            string ConsultaSQL = string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id);
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(ConsultaSQL, ConnectionString));
        }
        #endregion

        #region SCRIPTS
        public string GetListaRFCNOTGeneral69B()
        {
            StringBuilder script = new StringBuilder();
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                // The client, supplier and attachment table names are looked up by book name and
                // written into the script as literal text, so the script uses the names as they
                // resolve at the moment this method runs.
                var TablaCliente = MaestraDal.GetHeaderTableName("eClient");
                var TablaProveedor = MaestraDal.GetHeaderTableName("eSupplier");
                // Fixed session temp table name; VerifyDefaultProceduresNOTA69B substitutes the
                // same name for @WS_A, so the scripts and the insert procedure read the same
                // working data.
                var TablaTMP = "#LN69BNOTIFICACIONES_TMP";
                var TablaDOCDI = MaestraDal.GetHeaderTableName("Digitalizador_Articulo69");

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The script's own header comment documents @VERIFICAR: 0 checks the RFCs in
                    // #RFCS, 1 loads the grid from the stored records.
                    script.AppendLine("/*");
                    script.AppendLine("@VERIFICAR");
                    script.AppendLine("0= VERIFICACION");
                    script.AppendLine("1= CARGAR GRID INICIO");
                    script.AppendLine("*/");
                    script.AppendLine("");
                    // Everything runs in one transaction. On any error the CATCH block only rolls
                    // back, so the batch ends without returning its result set and without
                    // re-raising the error.
                    script.AppendLine("BEGIN TRY");
                    script.AppendLine("	BEGIN TRANSACTION;");
                    script.AppendLine("");
                    script.AppendLine(" DECLARE @FILTROORIGEN NVARCHAR(100)");
                    script.AppendLine(" DECLARE @SQL NVARCHAR(MAX)");
                    script.AppendLine(" SET @FILTROORIGEN=''");
                    script.AppendLine(" SET @SQL =''");
                    // #RESULT's column names (ID, OFICIO, FECHANOTIFICACION, FECHACAPTURANASA and
                    // the rest) are the names the returned result set exposes;
                    // ScriptsNewRFCsNOTA69B aliases its columns to the same names.
                    script.AppendLine(" CREATE TABLE #RESULT (ID INT, RFC NVARCHAR (25),RAZONSOCIAL NVARCHAR(MAX), TIPO NVARCHAR(100),OFICIO NVARCHAR (MAX),FECHADEPUBLICACION NVARCHAR(200),");
                    script.AppendLine("	FECHANOTIFICACION NVARCHAR (200),ORIGEN NVARCHAR (50),FECHACAPTURANASA DATETIME,ESTATUSINVESTIGACION NVARCHAR (500),USUARIOCAMBIODEESTATUS NVARCHAR (50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500),USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50),ADJUNTOS BIT)");
                    script.AppendLine(" CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    script.AppendLine(" CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                    script.AppendLine("");
                    // Verification branch: #RFCTMP is filled from #RFCS joined to clients,
                    // suppliers or both, depending on @ORIGEN (0 both, 1 suppliers, any other
                    // value clients), and @FILTROORIGEN is set to restrict stored records to the
                    // matching origin labels. Each join skips the two RFC values listed in its NOT
                    // IN clause.
                    script.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                    script.AppendLine("	 IF (@ORIGEN=0) BEGIN");
                    script.AppendLine("		 INSERT INTO #RFCTMP");
                    script.AppendLine("		 SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    // COLLATE DATABASE_DEFAULT on both sides lets temp-table columns, which take
                    // tempdb's collation, be compared with the database's own columns without a
                    // collation conflict.
                    script.AppendLine("		 INNER JOIN " + TablaCliente + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    script.AppendLine("");
                    script.AppendLine("		 INSERT INTO #RFCTMP");
                    script.AppendLine("		 SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    script.AppendLine("		 INNER JOIN " + TablaProveedor + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    script.AppendLine("");
                    script.AppendLine("");
                    // The doubled quotes inside the literal become single quotes in @FILTROORIGEN,
                    // giving the text AND NOTA69B.ORIGEN ... IN ('CLIENTES','PROVEEDORES') that is
                    // later appended to the dynamic query.
                    script.AppendLine("      SET @FILTROORIGEN =' AND NOTA69B.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'')'");
                    script.AppendLine("	 END");
                    script.AppendLine("");
                    script.AppendLine("	 ELSE BEGIN");
                    script.AppendLine("		 IF(@ORIGEN =1) BEGIN");
                    script.AppendLine("		   INSERT INTO #RFCTMP");
                    script.AppendLine("		   SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    script.AppendLine("		   INNER JOIN " + TablaProveedor + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    script.AppendLine("");
                    script.AppendLine("");
                    script.AppendLine("        SET @FILTROORIGEN =' AND NOTA69B.ORIGEN COLLATE DATABASE_DEFAULT =''PROVEEDORES'''");
                    script.AppendLine("		 END");
                    script.AppendLine("");
                    script.AppendLine("		 ELSE BEGIN");
                    script.AppendLine("		   INSERT INTO #RFCTMP");
                    script.AppendLine("		   SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    script.AppendLine("		   INNER JOIN " + TablaCliente + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    script.AppendLine("");
                    script.AppendLine("        SET @FILTROORIGEN =' AND NOTA69B.ORIGEN COLLATE DATABASE_DEFAULT = ''CLIENTES'''");
                    script.AppendLine("		 END");
                    script.AppendLine("	 END");
                    // Dynamic SQL is used because the origin filter is a string built at run time.
                    // The filter refers to the alias NOTA69B, which only this branch's FROM clause
                    // defines, and ADJUNTOS starts as 0 on every row.
                    script.AppendLine("  SET @SQL='INSERT INTO #RESULT");
                    script.AppendLine("  SELECT NOTA69B.NUM_DOC, NOTA69B.RFC, NOTA69B.RAZONSOCIAL, NOTA69B.TIPO, NOTA69B.NUM_OFICIO, NOTA69B.FECHADEPUBLICACION, NOTA69B.FHANOTIFICACIONOFICIOPRESUNCION, NOTA69B.ORIGEN, NOTA69B.FHAALTADOC, NOTA69B.ESTATUSINVESTIGACION, NOTA69B.USUARIOCAMBIOESTATUS,NOTA69B.ESTATUSINVESTIGACIONGENERAL,NOTA69B.USUARIOCAMBIOESTATUSGENERAL,0 ");
                    script.AppendLine(" FROM " + HeaderTableName + " NOTA69B");
                    script.AppendLine("  WHERE NOTA69B.NUM_DOC > 0 '+@FILTROORIGEN");
                    script.AppendLine("  EXECUTE SP_EXECUTESQL @SQL");
                    // Grid-load branch: @FILTROORIGEN is still empty here because it is only set
                    // under @VERIFICAR = 0, so every record with NUM_DOC > 0 is loaded whatever
                    // its origin, and ORIGEN is upper-cased.
                    script.AppendLine("	 END ELSE BEGIN");
                    script.AppendLine("   SET @SQL='INSERT INTO #RESULT SELECT NUM_DOC, RFC, RAZONSOCIAL, TIPO,NUM_OFICIO ,FECHADEPUBLICACION,FHANOTIFICACIONOFICIOPRESUNCION,UPPER(ORIGEN),FHAALTADOC,ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS,ESTATUSINVESTIGACIONGENERAL,USUARIOCAMBIOESTATUSGENERAL,0 ");
                    script.AppendLine("   FROM " + HeaderTableName + " WHERE NUM_DOC>0 '+ @FILTROORIGEN + ' ORDER BY FHAALTADOC DESC'");
                    script.AppendLine("    EXECUTE SP_EXECUTESQL @SQL");
                    script.AppendLine("  END");
                    script.AppendLine("  INSERT INTO #DOCDI");
                    // #DOCDI gets one row per distinct RFC that has a live document of article
                    // type DOF69B, with ADJUNTOS = 1; the enum is converted to its integer and
                    // written into the script as a literal.
                    script.AppendLine(@" SELECT DISTINCT (RFC), (1)AS BIT FROM " + TablaDOCDI + @" WHERE NUM_DOC >0 AND TIPOARTICULO =" + Convert.ToInt32(ArticleType.DOF69B));
                    script.AppendLine("");
                    // In verification mode each RFC in #RFCTMP that has no row in
                    // #LN69BNOTIFICACIONES_TMP is added with ID 0 and TIPO 'RFC SIN INCIDENCIAS'.
                    // Under @ORIGEN = 0 an RFC that is both a client and a supplier sits in
                    // #RFCTMP twice, so it yields two such rows.
                    script.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                    script.AppendLine("	   INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    script.AppendLine("	   SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS'");
                    script.AppendLine("	   FROM #RFCTMP T1 ");
                    script.AppendLine("    LEFT JOIN " + TablaTMP + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    script.AppendLine("	   WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    script.AppendLine("");
                    script.AppendLine("    ---DROP TABLE #RFCS");
                    script.AppendLine("  -- DROP TABLE " + TablaTMP);
                    script.AppendLine("	 END");
                    script.AppendLine("");
                    // Marks rows whose RFC has an attachment. Unmatched rows keep the 0 written by
                    // the dynamic insert, while the 'RFC SIN INCIDENCIAS' rows, inserted without
                    // ADJUNTOS, keep NULL.
                    script.AppendLine("UPDATE NOTA69B SET NOTA69B.ADJUNTOS= R.ADJUNTOS");
                    script.AppendLine("FROM #RESULT NOTA69B");
                    script.AppendLine("INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = NOTA69B.RFC COLLATE DATABASE_DEFAULT ");
                    script.AppendLine("");
                    // The result set is selected before the temp tables are dropped and the
                    // transaction commits.
                    script.AppendLine(" SELECT * FROM #RESULT");
                    script.AppendLine("");
                    script.AppendLine(" DROP TABLE #RFCTMP");
                    script.AppendLine(" DROP TABLE #RESULT");
                    script.AppendLine(" DROP TABLE #DOCDI");
                    script.AppendLine("");
                    script.AppendLine("	COMMIT TRANSACTION;");
                    script.AppendLine("END TRY");
                    script.AppendLine("BEGIN CATCH");
                    script.AppendLine("	ROLLBACK TRANSACTION;");
                    script.AppendLine("END CATCH");
                }
                return script.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public string GetListaRFNOTIndividual69B()
        {
            StringBuilder script = new StringBuilder();
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                var TablaCliente = MaestraDal.GetHeaderTableName("eClient");
                var TablaProveedor = MaestraDal.GetHeaderTableName("eSupplier");
                var TablaTMP = "#LN69BNOTIFICACIONES_TMP";
                var TablaDOCDI = MaestraDal.GetHeaderTableName("Digitalizador_Articulo69");

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    script.AppendLine("/*");
                    script.AppendLine("@VERIFICAR");
                    script.AppendLine("0= VERIFICACION");
                    script.AppendLine("1= CARGAR GRID INICIO");
                    script.AppendLine("*/");
                    script.AppendLine("");
                    script.AppendLine("BEGIN TRY");
                    script.AppendLine("	BEGIN TRANSACTION;");
                    script.AppendLine("");
                    script.AppendLine("   DECLARE @FILTROORIGEN NVARCHAR(100)");
                    script.AppendLine("   DECLARE @SQL NVARCHAR(MAX)");
                    script.AppendLine("   SET @FILTROORIGEN=''");
                    script.AppendLine("   SET @SQL =''");
                    // #RESULT has twelve columns in the same order as #NOT69B and as the table
                    // from CreateTableTMPNotificaciones; the SELECT * copies between them depend
                    // on that order.
                    script.AppendLine("   CREATE TABLE #RESULT (ID INT,  RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX), TIPO NVARCHAR(100),NUM_OFICIO NVARCHAR(MAX),FECHADEPUBLICACION NVARCHAR (200),FHANOTIFICACIONOFICIOPRESUNCION NVARCHAR (200),FHAALTADOC DATETIME,ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50),ADJUNTOS BIT)");
                    script.AppendLine("   CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    script.AppendLine("");
                    script.AppendLine("   IF (@VERIFICAR =0) BEGIN");
                    script.AppendLine("	     CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                    script.AppendLine("      CREATE TABLE #NOT69B (ID INT,RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),NUM_OFICIO NVARCHAR(MAX),FECHADEPUBLICACION NVARCHAR (200),FHANOTIFICACIONOFICIOPRESUNCION NVARCHAR (200),FHAALTADOC DATETIME,ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50),ADJUNTOS BIT)");
                    script.AppendLine("");
                    // Unlike the general script, each origin branch also adds every #RFCS entry
                    // that matched neither table, with an empty origin and name, so no requested
                    // RFC is dropped. The client and supplier joins here have no NOT IN exclusion.
                    script.AppendLine("      IF (@ORIGEN=0) BEGIN");
                    script.AppendLine("	        INSERT INTO #RFCTMP");
                    script.AppendLine("	        SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    script.AppendLine("         INNER JOIN " + TablaCliente + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    script.AppendLine("");
                    script.AppendLine("         INSERT INTO #RFCTMP");
                    script.AppendLine("         SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    script.AppendLine("         INNER JOIN " + TablaProveedor + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    script.AppendLine("");
                    script.AppendLine("         INSERT INTO #RFCTMP");
                    // The LEFT JOIN with the IS NULL test keeps only RFCs not already in #RFCTMP.
                    // For example, with #RFCS holding A and B and only A found as a client, B is
                    // added with ORIGEN ''.
                    script.AppendLine("         SELECT R1.RFC,'',''	FROM #RFCS R1");
                    script.AppendLine("         LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    script.AppendLine("         WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    script.AppendLine("");
                    script.AppendLine("         SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'','''')'");
                    script.AppendLine("      END");
                    script.AppendLine("      ELSE BEGIN");
                    script.AppendLine("	         IF(@ORIGEN =1) BEGIN");
                    script.AppendLine("             INSERT INTO #RFCTMP");
                    script.AppendLine("             SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    script.AppendLine("             INNER JOIN " + TablaProveedor + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    script.AppendLine("");
                    script.AppendLine("             INSERT INTO #RFCTMP");
                    script.AppendLine("             SELECT R1.RFC,'',''	FROM #RFCS R1");
                    script.AppendLine("             LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    script.AppendLine("             WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    script.AppendLine("");
                    script.AppendLine("             SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''PROVEEDORES'','''')'");
                    script.AppendLine("          END");
                    script.AppendLine("");
                    script.AppendLine("	         ELSE BEGIN");
                    script.AppendLine("	            INSERT INTO #RFCTMP");
                    script.AppendLine("	            SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    script.AppendLine("             INNER JOIN " + TablaCliente + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    script.AppendLine("");
                    script.AppendLine("	            INSERT INTO #RFCTMP");
                    script.AppendLine("	            SELECT R1.RFC,'',''	FROM #RFCS R1");
                    script.AppendLine("	            LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    script.AppendLine("	            WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    script.AppendLine("");
                    script.AppendLine("             SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'','''')'");
                    script.AppendLine("	         END");
                    script.AppendLine("      END");
                    script.AppendLine("      INSERT INTO #DOCDI");
                    script.AppendLine(@"      SELECT DISTINCT (RFC), (1)AS BIT FROM " + TablaDOCDI + @" WHERE NUM_DOC >0 AND TIPOARTICULO =" + Convert.ToInt32(ArticleType.DOF69B));
                    script.AppendLine("");
                    // Every working-table row becomes a candidate with ID 0 and an empty status,
                    // user and origin; the working table's NOMBRE column fills RAZONSOCIAL.
                    script.AppendLine("      INSERT INTO #NOT69B");
                    script.AppendLine("      SELECT 0,RFC,NOMBRE,TIPO,NUM_OFICIO ,FECHADEPUBLICACION,FHANOTIFICACIONOFICIOPRESUNCION ,FHAALTADOC,'','','',0");
                    script.AppendLine("     FROM " + TablaTMP);
                    script.AppendLine("");
                    // Candidates whose RFC has a live stored record take that record's NUM_DOC and
                    // investigation status. When several live records share the RFC, the UPDATE
                    // ... FROM join does not fix which one supplies the values.
                    script.AppendLine("      UPDATE A69B SET A69B.ID= R.NUM_DOC, A69B.ESTATUSINVESTIGACION =R.ESTATUSINVESTIGACION, A69B.USUARIOCAMBIOESTATUS = R.USUARIOCAMBIOESTATUS FROM #NOT69B A69B");
                    script.AppendLine("      INNER JOIN " + HeaderTableName + " R ON R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT");
                    script.AppendLine("      WHERE R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT AND R.NUM_DOC >0");
                    script.AppendLine("");
                    // ORIGEN is copied from #RFCTMP in upper case; candidates whose RFC was not in
                    // #RFCS keep ''.
                    script.AppendLine("      UPDATE A69B SET A69B.ORIGEN=  UPPER(R.ORIGEN) FROM #NOT69B A69B");
                    script.AppendLine("      INNER JOIN #RFCTMP R ON R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT");
                    script.AppendLine("      WHERE R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT");
                    script.AppendLine("");
                    script.AppendLine("");
                    // Requested RFCs with no working-table row become 'RFC SIN INCIDENCIAS'
                    // entries with ID 0.
                    script.AppendLine("      INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    script.AppendLine("	     SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS' ");
                    script.AppendLine("	     FROM #RFCTMP T1 ");
                    script.AppendLine("      LEFT JOIN " + TablaTMP + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    script.AppendLine("      WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    script.AppendLine("");
                    script.AppendLine("      INSERT INTO #RESULT SELECT * FROM #NOT69B");
                    script.AppendLine("");
                    script.AppendLine("      UPDATE A69 SET A69.ADJUNTOS= R.ADJUNTOS");
                    script.AppendLine("      FROM #RESULT A69");
                    script.AppendLine("      INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                    script.AppendLine("");
                    // Copies the finished rows into the session table so that a copy remains after
                    // #RESULT is dropped.
                    script.AppendLine("      INSERT INTO " + TableTMPNot + " SELECT * FROM #RESULT");
                    script.AppendLine("");
                    script.AppendLine("      DROP TABLE #NOT69B");
                    script.AppendLine("      DROP TABLE #RFCTMP");
                    script.AppendLine("   END");
                    script.AppendLine("");
                    // ID DESC puts candidates matched to stored records, which have a positive
                    // NUM_DOC, before the ID 0 rows.
                    script.AppendLine("   SELECT * FROM #RESULT ORDER BY ID DESC");
                    script.AppendLine("   DROP TABLE #RESULT");
                    script.AppendLine("   DROP TABLE #DOCDI");
                    script.AppendLine("");
                    script.AppendLine("	COMMIT TRANSACTION;");
                    script.AppendLine("END TRY");
                    script.AppendLine("BEGIN CATCH");
                    script.AppendLine("	ROLLBACK TRANSACTION;");
                    script.AppendLine("END CATCH");
                }
                return script.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region QUERY
        /// <summary>
        /// Runs usp_RPT_GetLoadGeneralNOTA69B on the caller's open connection. Origen is sent as
        /// its integer value, while Verificar is added as the enum itself and its conversion is
        /// left to SqlHelper; the last argument goes to SqlHelper unchanged. Errors are rethrown
        /// with the method name prefixed to the message.
        /// </summary>
        public DataTable LoadGridNOTGeneralA69B(OriginType Origen, LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                Hashtable parameter = new();
                parameter.Add("@VERIFICAR", Verificar);
                parameter.Add("@ORIGEN", Convert.ToInt32(Origen));
                return SqlHelper.GetTableFromStoredProcedure("usp_RPT_GetLoadGeneralNOTA69B", parameter, Connection, 9999);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("LoadGridNOTGeneralA69B: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Same as LoadGridNOTGeneralA69B but for usp_RPT_GetLoadIndividualNOTA69B, with 999
        /// instead of 9999 as the last SqlHelper argument.
        /// </summary>
        public DataTable LoadGridNOTIndividualA69B(OriginType Origen, LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                Hashtable parameter = new();
                parameter.Add("@VERIFICAR", Verificar);
                parameter.Add("@ORIGEN", Convert.ToInt32(Origen));
                return SqlHelper.GetTableFromStoredProcedure("usp_RPT_GetLoadIndividualNOTA69B", parameter, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("LoadGridNOTIndividualA69B: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Installs or redefines SP_BL_InsertBookNOTA69B. The text comes from the embedded resource
        /// when FromCHK is true and from ProcedureInsertBookNOTA69B otherwise; its placeholders are
        /// then replaced with real table names and the batch is executed. This has to run before
        /// InsertBookNOTA69B so the procedure exists and points at the current tables. It also
        /// refreshes the shared HeaderTableName.
        /// </summary>
        public void VerifyDefaultProceduresNOTA69B(bool FromCHK)
        {
            Funciones funciones = new Funciones();

            CLS_MAESTRA MaestraDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
            HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
            var TablaCliente = MaestraDal.GetHeaderTableName("eClient");
            var TablaProveedor = MaestraDal.GetHeaderTableName("eSupplier");

            string strSQL = string.Empty;
            if (FromCHK) strSQL = Resources.SP_BL_InsertBookNOTA69B;
            else strSQL = ProcedureInsertBookNOTA69B();

            // The placeholders are plain, case-sensitive text replacements, so the template must
            // spell them exactly this way. @WS_A becomes a session temp table, which the procedure
            // then expects the calling session to hold.
            strSQL = strSQL.Replace("@RFCNOTIFICACIONES69B", HeaderTableName);
            strSQL = strSQL.Replace("@ECLIENT", TablaCliente);
            strSQL = strSQL.Replace("@PROVEEDOR", TablaProveedor);
            strSQL = strSQL.Replace("@WS_A", "#LN69BNOTIFICACIONES_TMP");
            // When the procedure already exists, CREATE PROCEDURE is switched to ALTER PROCEDURE,
            // so running this method again updates the definition instead of failing on a
            // duplicate name.
            if (funciones.VerifyIfStoredExists("SP_BL_InsertBookNOTA69B", ConnectionString))
                strSQL = strSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

            SqlHelper.ExecuteNonQuery(strSQL, ConnectionString);
        }

        /// <summary>
        /// Calls the installed procedure with the user login and the origin as an integer (0 all, 1
        /// suppliers, 2 clients, per the procedure's header comment). It returns the procedure's
        /// final result set, which is the whole header table.
        /// </summary>
        public DataTable InsertBookNOTA69B(OriginType Origen, string Usuario, SqlConnection Connection)
        {
            try
            {
                Hashtable parameter = new();
                parameter.Add("@USUARIO", Usuario);
                parameter.Add("@ORIGEN", Convert.ToInt32(Origen));
                return SqlHelper.GetTableFromStoredProcedure("SP_BL_InsertBookNOTA69B", parameter, Connection, 9999);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("InsertBookDOFA69B: {0}", ex.Message));
            }
        }

        public string ProcedureInsertBookNOTA69B()
        {
            try
            {
                CLS_ConfiguracionLNBAL configuracionLNBAL = new CLS_ConfiguracionLNBAL();
                CLS_ConfiguracionLNInfo configuracionLNInfo = new CLS_ConfiguracionLNInfo();
                configuracionLNInfo = configuracionLNBAL.GetGeneralConfigInfo();

                DataSet xmlDataset = new DataSet();
                // The path is the configured directory, a backslash and XMLName. A file that does
                // not exist, or one without a Field table, fails here or in the loop below and
                // surfaces as a plain Exception.
                xmlDataset.ReadXml(configuracionLNInfo.DirDescargaXML + "\\" + CLS_RFCNotificaciones69BDAL.XMLName);

                string fieldType = string.Empty;
                string fields = string.Empty;
                string fieldsWS = string.Empty;
                string fieldsEnable = string.Empty;
                string fieldsSearchEngine = string.Empty;

                // Each Field row is expected to carry FieldName, FieldType, FieldSize, FieldWS and
                // Exclude columns; FieldType is compared upper-cased against TEXTO, FECHA, BIT and
                // NUMERO.
                foreach (DataRow drFieldxml in xmlDataset.Tables["Field"].Rows)
                {
                    string sizeField = string.Empty;
                    // Only TEXTO fields get a size: MAX stays MAX, a number above 4000 becomes
                    // MAX, and anything else is used as given. So 250 gives NVARCHAR(250) and 8000
                    // gives NVARCHAR(MAX); a non-numeric size other than MAX makes Convert.ToInt32
                    // throw.
                    if (!string.IsNullOrEmpty(drFieldxml["FieldSize"].ToString()))
                    {
                        if (drFieldxml["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            if (drFieldxml["FieldSize"].ToString().ToUpper() == "MAX")
                            {
                                sizeField = "MAX";
                            }
                            else
                            {
                                if (Convert.ToInt32(drFieldxml["FieldSize"].ToString()) > 4000)
                                {
                                    sizeField = "MAX";
                                }
                                else
                                {
                                    sizeField = drFieldxml["FieldSize"].ToString();
                                }
                            }
                        }
                    }

                    if (drFieldxml["FieldType"].ToString().ToUpper() == "TEXTO") fieldType = "NVARCHAR(" + sizeField + ")";
                    if (drFieldxml["FieldType"].ToString().ToUpper() == "FECHA") fieldType = "DATETIME";
                    if (drFieldxml["FieldType"].ToString().ToUpper() == "BIT") fieldType = "BIT";
                    if (drFieldxml["FieldType"].ToString().ToUpper() == "NUMERO") fieldType = "INT";

                    // fields collects the column definitions for the procedure's #RESULT and
                    // #RFCSENCONTRADOS tables, for example [RFC] NVARCHAR(13),[FHAALTADOC]
                    // DATETIME after upper-casing.
                    fields = fields + "[" + drFieldxml["FieldName"].ToString() + "] " + fieldType + ",";

                    if (drFieldxml["Exclude"].ToString() == "0")
                    {
                        fieldsWS = fieldsWS + "LN." + drFieldxml["FieldWS"].ToString() + ",";
                    }

                    // fieldsEnable is the select list that builds each found row. A field with no
                    // FieldWS, or with Exclude = 1, gets a fixed default: '' for text, null for
                    // dates, 0 for numbers and bits, and 1 for the ISARTICULO69 bit. ORIGEN always
                    // comes from #RFCTMP as R.ORIGEN, and every other field reads LN.<FieldWS>
                    // from the working table.
                    if ((string.IsNullOrEmpty(drFieldxml["FieldWS"].ToString()) || drFieldxml["Exclude"].ToString() == "1") && drFieldxml["FieldName"].ToString().ToUpper() != "ORIGEN")
                    {
                        if (drFieldxml["FieldType"].ToString().ToUpper() == "TEXTO") fieldsEnable += "'',";
                        if (drFieldxml["FieldType"].ToString().ToUpper() == "FECHA") fieldsEnable += "null,";
                        if (drFieldxml["FieldType"].ToString().ToUpper() == "BIT")
                        {
                            if (drFieldxml["FieldName"].ToString().ToUpper() == "ISARTICULO69") fieldsEnable += "1,";
                            else fieldsEnable += "0,";
                        }

                        if (drFieldxml["FieldType"].ToString().ToUpper() == "NUMERO") fieldsEnable += "0,";

                    }
                    else
                    {
                        if (drFieldxml["FieldName"].ToString().ToUpper() == "ORIGEN")
                        {
                            fieldsEnable += "R.ORIGEN,";
                        }
                        else
                        {
                            fieldsEnable = fieldsEnable + "LN." + drFieldxml["FieldWS"].ToString() + ",";
                        }
                    }

                    // fieldsSearchEngine lists the stored book's columns as LN.<FieldName>. The
                    // procedure reuses it to read stored records and, with the prefix swapped, as
                    // the column list for new rows.
                    if (!string.IsNullOrEmpty(drFieldxml["FieldName"].ToString()))
                    {
                        fieldsSearchEngine = fieldsSearchEngine + "LN." + drFieldxml["FieldName"].ToString() + ",";
                    }
                    // Reset so that an unrecognised FieldType on the next row does not reuse this
                    // row's SQL type.
                    fieldType = string.Empty;
                }
                // Drops the trailing comma and upper-cases each list. If a list is empty, for
                // example when the XML has no Field rows, Length - 1 is -1 and Substring throws.
                fields = fields.Substring(0, fields.Length - 1).ToUpper();
                fieldsWS = fieldsWS.Substring(0, fieldsWS.Length - 1).ToUpper();
                fieldsSearchEngine = fieldsSearchEngine.Substring(0, fieldsSearchEngine.Length - 1).ToUpper();
                fieldsEnable = fieldsEnable.Substring(0, fieldsEnable.Length - 1).ToUpper();

                // For example, XML rows RFC (TEXTO, 13, FieldWS Rfc, Exclude 0), Origen (TEXTO,
                // 50, no FieldWS, Exclude 1) and FhaAltaDoc (FECHA, no size, no FieldWS, Exclude
                // 1) give fields [RFC] NVARCHAR(13),[ORIGEN] NVARCHAR(50),[FHAALTADOC] DATETIME,
                // fieldsEnable LN.RFC,R.ORIGEN,NULL and fieldsSearchEngine
                // LN.RFC,LN.ORIGEN,LN.FHAALTADOC.
                StringBuilder stb = new StringBuilder();
                stb.AppendLine("CREATE PROCEDURE [dbo].[SP_BL_InsertBookNOTA69B]");
                stb.AppendLine("@USUARIO NVARCHAR(50),");
                stb.AppendLine("@ORIGEN NVARCHAR(50)");
                stb.AppendLine("");
                stb.AppendLine("AS");
                stb.AppendLine("BEGIN");
                stb.AppendLine("/* @ORIGEN");
                stb.AppendLine("ALL = 0");
                stb.AppendLine("SUPPLIERS = 1 ");
                stb.AppendLine("CLIENTS = 2*/");
                stb.AppendLine("");
                stb.AppendLine("BEGIN TRY");
                stb.AppendLine("	BEGIN TRANSACTION;");
                stb.AppendLine("DECLARE @CONT INT ");
                stb.AppendLine("DECLARE @FECHAVERIFICACION DATETIME");
                stb.AppendLine("SET @FECHAVERIFICACION = GETDATE()");
                // @CVE_BLOQ is the active DBCONF_BLOQ entry for this book; its FOL_ACT value
                // supplies the first new NUM_DOC further down.
                stb.AppendLine("DECLARE @CVE_BLOQ INTEGER = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCNOTIFICACIONES69B' AND ESTATUS='A' )");
                stb.AppendLine("");
                stb.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                stb.AppendLine("");
                // Uses the same origin split as the individual script: matched clients and/or
                // suppliers first, then every remaining #RFCS entry with an empty origin. The
                // client and supplier joins skip the two RFC values in their NOT IN clauses.
                stb.AppendLine("IF (@ORIGEN=0) BEGIN");
                stb.AppendLine("	INSERT INTO #RFCTMP");
                stb.AppendLine("	SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                stb.AppendLine("	INNER JOIN @ECLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                stb.AppendLine("");
                stb.AppendLine("	INSERT INTO #RFCTMP");
                stb.AppendLine("	SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                stb.AppendLine("	INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                stb.AppendLine("");
                stb.AppendLine("	INSERT INTO #RFCTMP");
                stb.AppendLine("	SELECT R1.RFC,'',''	FROM #RFCS R1");
                stb.AppendLine("	LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                stb.AppendLine("	WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                stb.AppendLine("END");
                stb.AppendLine("ELSE BEGIN");
                stb.AppendLine("	IF (@ORIGEN=1) BEGIN");
                stb.AppendLine("		INSERT INTO #RFCTMP");
                stb.AppendLine("		SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                stb.AppendLine("		INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                stb.AppendLine("");
                stb.AppendLine("		INSERT INTO #RFCTMP");
                stb.AppendLine("		SELECT R1.RFC,'',''	FROM #RFCS R1");
                stb.AppendLine("		LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                stb.AppendLine("		WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                stb.AppendLine("	END");
                stb.AppendLine("	ELSE BEGIN");
                stb.AppendLine("		INSERT INTO #RFCTMP");
                stb.AppendLine("		SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                stb.AppendLine("		INNER JOIN @ECLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                stb.AppendLine("");
                stb.AppendLine("		INSERT INTO #RFCTMP");
                stb.AppendLine("		SELECT R1.RFC,'',''	FROM #RFCS R1");
                stb.AppendLine("		LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                stb.AppendLine("		WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                stb.AppendLine("	END");
                stb.AppendLine("END");
                stb.AppendLine("");
                stb.AppendLine("SET @CONT = (SELECT COUNT(*) FROM #RFCTMP)");
                // #RESULT and #RFCSENCONTRADOS share the layout generated from the XML, with
                // NUM_DOC as the first column.
                stb.AppendLine("CREATE TABLE #RESULT (NUM_DOC [NUMERIC](9, 0), " + fields + ")");
                stb.AppendLine("CREATE TABLE #RFCSENCONTRADOS (NUM_DOC [NUMERIC](9, 0), " + fields + ")");
                stb.AppendLine("");
                stb.AppendLine("--BUSCAR RFCS CON ORIGENES");
                // Found rows are the requested RFCs that have at least one working-table row. The
                // WHERE equality makes the LEFT JOIN act as an inner join, and an RFC with several
                // working-table rows yields several found rows, each with NUM_DOC 0.
                stb.AppendLine("INSERT INTO #RFCSENCONTRADOS");
                stb.AppendLine("    SELECT 0," + fieldsEnable);
                stb.AppendLine("    FROM #RFCTMP R");
                stb.AppendLine("    LEFT OUTER JOIN @WS_A LN ON R.RFC COLLATE DATABASE_DEFAULT  = LN.RFC COLLATE DATABASE_DEFAULT");
                stb.AppendLine("   WHERE  R.RFC COLLATE DATABASE_DEFAULT  = LN.RFC COLLATE DATABASE_DEFAULT");
                stb.AppendLine("");
                stb.AppendLine("     /*ELIMINAR RFC NO ENCONTRADOS*/");
                // Stored records whose RFC is not among the found rows are soft-deleted by
                // negating NUM_DOC, the same convention Delete uses. This applies to every live
                // stored record, not only to those whose RFC is in #RFCS.
                stb.AppendLine("     UPDATE A69BNOT SET A69BNOT.NUM_DOC= A69BNOT.NUM_DOC *-1 FROM @RFCNOTIFICACIONES69B A69BNOT");
                stb.AppendLine("     LEFT OUTER JOIN #RFCSENCONTRADOS A ON A.RFC COLLATE DATABASE_DEFAULT = A69BNOT.RFC COLLATE DATABASE_DEFAULT");
                stb.AppendLine("     WHERE A.RFC IS NULL AND A69BNOT.NUM_DOC >0");
                stb.AppendLine("");
                stb.AppendLine("IF ((SELECT COUNT(*) @RFCNOTIFICACIONES69B)>0) BEGIN");
                stb.AppendLine("	/*registros actuales DOF*/");
                // #RESULT holds the live stored records, so the insert step below can tell new
                // rows apart from existing ones.
                stb.AppendLine("	INSERT INTO #RESULT");
                stb.AppendLine("	SELECT LN.NUM_DOC," + fieldsSearchEngine);
                stb.AppendLine("	FROM @RFCNOTIFICACIONES69B LN WHERE LN.NUM_DOC >0");
                stb.AppendLine("");
                stb.AppendLine("	/*ACTUALIZAR ESTATUS DE INVESTIGACION*/");
                // Found rows inherit the investigation status and user of stored rows with the
                // same RFC, so a new row for an RFC already on file carries that status over.
                stb.AppendLine("	UPDATE  R1");
                stb.AppendLine(" SET R1.ESTATUSINVESTIGACION = R2.ESTATUSINVESTIGACION,  R1.USUARIOCAMBIOESTATUS = R2.USUARIOCAMBIOESTATUS");
                stb.AppendLine("			FROM #RFCSENCONTRADOS R1");
                stb.AppendLine("		 INNER JOIN @RFCNOTIFICACIONES69B R2");
                stb.AppendLine("		    ON R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                stb.AppendLine("		    WHERE R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                stb.AppendLine("END");
                stb.AppendLine("");
                stb.AppendLine("/*INSERTAR NUEVOS REGISTROS*/");
                // Inserts the found rows whose RFC, NUM_OFICIO and TIPO combination is not already
                // live, stamping each with @CVE_BLOQ, this run's @FECHAVERIFICACION and @USUARIO.
                // The column list is fieldsSearchEngine without the LN. prefix, and
                // FECHAVALIDACIONRFC, when present, takes the run time instead of the
                // working-table value.
                stb.AppendLine("INSERT INTO @RFCNOTIFICACIONES69B(CVE_BLOQ,FHA_ALTA,USUARIO," + fieldsSearchEngine.Replace("LN.", "") + ")");
                stb.AppendLine("SELECT @CVE_BLOQ,@FECHAVERIFICACION,@USUARIO," + fieldsSearchEngine.Replace("LN.", "R1.").Replace("R1.FECHAVALIDACIONRFC", "@FECHAVERIFICACION").Replace("LN.FECHAVALIDACIONRFC", "@FECHAVERIFICACION"));
                stb.AppendLine("FROM #RFCSENCONTRADOS R1");
                stb.AppendLine("LEFT JOIN #RESULT T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND R1.NUM_OFICIO = T2.NUM_OFICIO AND R1.TIPO = T2.TIPO");
                stb.AppendLine("WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                stb.AppendLine("");
                stb.AppendLine("/*ACTUALIZAR NUM_DOC*/");
                // Numbers the rows just inserted. @NUM_DOC starts one below FOL_ACT, and the
                // UPDATE assigns @NUM_DOC + 1 both to the row and back to the variable; with
                // FOL_ACT 101 and three new rows they get 101, 102 and 103, and FOL_ACT becomes
                // 104.
                stb.AppendLine("DECLARE @NUM_DOC NUMERIC(9,0);");
                stb.AppendLine("SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ AND ESTATUS='A')-1)");
                // Only rows with a NULL NUM_DOC and this run's FHA_ALTA are numbered; MAXDOP 1
                // keeps the update on a single thread so the running variable advances one row at
                // a time.
                stb.AppendLine("UPDATE @RFCNOTIFICACIONES69B SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAVERIFICACION OPTION(MAXDOP 1);");
                // With no new rows the variable stays at FOL_ACT - 1, so FOL_ACT is written back
                // unchanged.
                stb.AppendLine("UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ;");
                stb.AppendLine("");
                // Puts ORIGEN in upper case on all live rows, matching the upper-cased labels the
                // grid scripts produce.
                stb.AppendLine("   UPDATE @RFCNOTIFICACIONES69B SET ORIGEN = UPPER(ORIGEN) WHERE NUM_DOC >0");
                stb.AppendLine("");
                // The procedure returns the entire header table, including soft-deleted rows with
                // a negative NUM_DOC.
                stb.AppendLine("SELECT * FROM @RFCNOTIFICACIONES69B");
                stb.AppendLine("");
                stb.AppendLine("DROP TABLE #RESULT");
                stb.AppendLine("DROP TABLE #RFCTMP");
                stb.AppendLine("DROP TABLE #RFCSENCONTRADOS");
                stb.AppendLine("	COMMIT TRANSACTION;");
                stb.AppendLine("END TRY");
                stb.AppendLine("BEGIN CATCH");
                stb.AppendLine("	ROLLBACK TRANSACTION;");
                stb.AppendLine("END CATCH");
                stb.AppendLine("");
                stb.AppendLine("END");
                return stb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region ACTIONS

        /// <summary>
        /// Sets the per-record investigation status and the changing user (gUsuario.Login) on the
        /// records whose NUM_DOC is in ListaID, a comma-separated list. The status and login are
        /// quoted by QuoteSqlValue, and the list is reduced to integer tokens by SanitizeIdList.
        /// Returns -1 when the table name cannot be resolved, otherwise SqlHelper.ExecuteScalar's
        /// result converted to int.
        /// </summary>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                string cn = MaestraDal.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(cn))
                {
                    // If ListaID contains no integers, the IN list is empty, which SQL Server
                    // rejects; that error comes back through the catch below.
                    string ConsultaSQL = string.Format("UPDATE {0} SET EstatusInvestigacion = {1}, UsuarioCambioEstatus={2} WHERE NUM_DOC in ({3});", cn, QuoteSqlValue(Estatus), QuoteSqlValue(gUsuario.Login), SanitizeIdList(ListaID));
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(ConsultaSQL, ConnectionString));
                }
                return -1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Lists each distinct combination of office number, publication date and document URL
        /// among live records. Returns an empty DataTable when the table name cannot be resolved.
        /// </summary>
        public DataTable GetListURL()
        {
            try
            {
                var dataTable = new DataTable();
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                // This local BookName hides the constant and holds the resolved table name, not
                // the book name.
                string BookName = MaestraDal.GetHeaderTableName("RFCNotificaciones69B");
                if (!string.IsNullOrEmpty(BookName))
                {
                    string ConsultaSQL = "SELECT DISTINCT NUM_OFICIO,FechaDePublicacion, URL_doc FROM " + BookName + " WHERE NUM_DOC >0";
                    dataTable = SqlHelper.ExecuteDatatable(ConsultaSQL, ConnectionString);
                }
                return dataTable;
            }
            catch (Exception ex)
            {
                throw new Exception("GetListURL: " + ex.Message);
            }
        }

        /// <summary>
        /// The history comes from ValidacionWebService.GetNOTDownloadHistory rather than from the
        /// local table read by GetListURL; any failure is rethrown with the method name prefixed.
        /// </summary>
        public DataTable GetListURLNASA()
        {
            try
            {
                var dataTable = new DataTable();
                ValidacionWebService WS = new ValidacionWebService();
                WS.Timeout = -1;
                dataTable = WS.GetNOTDownloadHistory();
                return dataTable;
            }
            catch (Exception ex)
            {
                throw new Exception("GetListURLNASA: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the general investigation status and user on every record, live or soft-deleted,
        /// whose RFC is in ListaRfcs, so one call updates all records that share an RFC. These are
        /// the ...General columns, separate from the ones CambiarEstatusInvestigacion writes.
        /// Returns -1 when the table name cannot be resolved.
        /// </summary>
        public int CambiarEstatusInvestigacionNOTGeneral(string ListaRfcs, string Estatus)
        {
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                string cn = MaestraDal.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(cn))
                {
                    string ConsultaSQL = "UPDATE " + cn + " SET EstatusInvestigacionGeneral = " + QuoteSqlValue(Estatus) + ", UsuarioCambioEstatusGeneral=" + QuoteSqlValue(gUsuario.Login) + " WHERE RFC in (" + SanitizeRfcList(ListaRfcs) + ")";
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(ConsultaSQL, ConnectionString));
                }
                return -1;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_RFCNotificaciones69BDAL.CambiarEstatusInvestigacionNOTGeneral: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns only the DDL for #RESULT_I_NOT69B. Because it is a session temp table, the
        /// caller has to run this in the same session before the individual script, which inserts
        /// into it with SELECT * and depends on this exact twelve-column order.
        /// </summary>
        public string CreateTableTMPNotificaciones()
        {
            StringBuilder script = new StringBuilder();
            try
            {
                script.AppendLine("CREATE TABLE " + TableTMPNot + " (ID INT,  RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX), TIPO NVARCHAR(100),NUM_OFICIO NVARCHAR(MAX),FECHADEPUBLICACION NVARCHAR (200),FHANOTIFICACIONOFICIOPRESUNCION NVARCHAR (200),FHAALTADOC DATETIME,ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50),ADJUNTOS BIT)");
                return script.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Passes the given name to SqlHelper.ExecuteScalar on the caller's connection, with null
        /// as the third argument, and discards the result; failures are rethrown with the method
        /// name prefixed.
        /// </summary>
        public void ExecuteProcedureTMP(string procedureName, SqlConnection Connection)
        {
            try
            {
                SqlHelper.ExecuteScalar(procedureName, Connection, null);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ExecuteProcedureTMP: {0}", ex.Message));
            }
        }

        public string ScriptsNewRFCsNOTA69B()
        {
            try
            {
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                StringBuilder script = new StringBuilder();
                script.AppendLine("DECLARE @FECHAACTUAL AS DATETIME");
                script.AppendLine("DECLARE @FECHAINICIAL DATETIME");
                script.AppendLine("SET @FECHAACTUAL= GETDATE()");
                // The start point is the current moment minus @RANGO days; with @RANGO 7 it is
                // seven days before now.
                script.AppendLine("SET @FECHAINICIAL =DATEADD(DAY,-(@RANGO),@FECHAACTUAL)");
                script.AppendLine("");
                script.AppendLine("SELECT");
                // The aliases give the columns the same names as the general grid's #RESULT (ID,
                // OFICIO, FECHANOTIFICACION, FECHACAPTURANASA).
                script.AppendLine("NUM_DOC AS ID, RFC ,RAZONSOCIAL ,ORIGEN ,TIPO, NUM_OFICIO AS  OFICIO ,FECHADEPUBLICACION , FHANOTIFICACIONOFICIOPRESUNCION AS FECHANOTIFICACION  , FHAALTADOC AS FECHACAPTURANASA ,ESTATUSINVESTIGACION ,USUARIOCAMBIOESTATUS,ESTATUSINVESTIGACIONGENERAL ,USUARIOCAMBIOESTATUSGENERAL");
                // DATEADD(DD, DATEDIFF(DD, 0, x), 0) drops the time part. So with @RANGO 7, a
                // record added at any hour today or on any of the previous seven days is included.
                script.AppendLine("FROM " + HeaderTableName + " WHERE NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                script.AppendLine("");
                return script.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_RFCNotificaciones69BDAL.ScriptsNewRFCsNOTA69B: " + ex.Message);
            }
        }

        public DataTable ExecReportNewRFCs(string ReportName, int Rango)
        {
            try
            {
                Funciones funciones = new Funciones();
                if (funciones.VerifyIfStoredExists("usp_rpt_" + ReportName, ConnectionString))
                {
                    Hashtable parameter = new();
                    parameter.Add("@RANGO", Rango);
                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_" + ReportName, parameter, ConnectionString, 999);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_RFCNotificaciones69BDAL.ExecReportNewRFCs: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Wraps a value in single quotes and doubles any embedded quote, so it's becomes 'it''s';
        /// null becomes two quotes with nothing between them.
        /// </summary>
        private static string QuoteSqlValue(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Keeps only the comma-separated tokens that parse as long and writes them back in
        /// canonical form, so " 12, abc,007" gives 12,7. An empty or all-invalid input gives an
        /// empty string.
        /// </summary>
        private static string SanitizeIdList(string ids)
        {
            List<string> list = new List<string>();
            foreach (string item in (ids ?? string.Empty).Split(','))
            {
                long id;
                if (long.TryParse(item.Trim(), out id)) list.Add(id.ToString());
            }
            return string.Join(",", list);
        }

        /// <summary>
        /// Splits on commas, trims spaces and single quotes from both ends of each token, drops
        /// empty tokens and re-quotes the rest with QuoteSqlValue. So the input ABC, 'DEF' ,, gives
        /// 'ABC','DEF', and a quote inside a token is doubled.
        /// </summary>
        private static string SanitizeRfcList(string rfcs)
        {
            List<string> list = new List<string>();
            foreach (string item in (rfcs ?? string.Empty).Split(','))
            {
                string rfc = item.Trim().Trim('\'').Trim();
                if (rfc.Length > 0) list.Add(QuoteSqlValue(rfc));
            }
            return string.Join(",", list);
        }
        #endregion

        #endregion
    }
}
