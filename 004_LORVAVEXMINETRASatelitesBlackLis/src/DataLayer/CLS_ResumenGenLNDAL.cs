/*
 * Loads, saves and soft-deletes summary records for the ResumenGenLN book, and builds T-SQL text
 * that rebuilds and reads that summary for articles 69 and 69B. The constructor resolves the
 * connection string and the book's header table, and most script builders depend on the
 * CLS_MAESTRA instance it creates. The rebuild procedures are written as CREATE text.
 * VerifyProceduresResumenA69B/A69 switch that text to ALTER when the procedure exists and install
 * it, and ExecuteNewSummary69B/69 then run it with the current login as @USUARIO, so Verify must
 * run before Execute. The Load scripts either read the stored summary (general) or #RESULT_I_
 * temporary tables (individual), and the LoadGrid methods run a named procedure with @VERIFICAR
 * and @ORIGEN. Delete marks a row by negating NUM_DOC, and the generated SQL reads only rows with
 * NUM_DOC > 0 from stored tables.
 */
using System;
using System.Collections.Generic;
using System.Text;

using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.DataAccess;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    /// <summary>
    /// Holds its state in instance members set by the constructor, so each instance is tied to the
    /// connection string that was configured when it was created.
    /// </summary>
    public class CLS_ResumenGenLNDAL
    {

        /// <summary>
        /// Resolves book keys such as "eClient" or "RFCArticulo69B" into table names; it stays null
        /// when the constructor finds no configured connection string, and every script builder
        /// except ScriptsNewRFCsResumenA69B calls it.
        /// </summary>
        private CLS_MAESTRA MaestraDal;

        #region Propiedades

        /// <summary>
        /// Book key, not a table name: it is resolved through GetHeaderTableName and passed as is
        /// to InsertinBook and UpdateinBook. Several script builders declare a local BookName that
        /// hides this constant and holds the resolved table name instead.
        /// </summary>
        public const string BookName = "ResumenGenLN";
        /// <summary>
        /// Can be reassigned after construction; Delete, GetEntityObject, the Verify methods and
        /// ExecReportNewRFCs read it at call time, while MaestraDal keeps the value copied in the
        /// constructor.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Empty means the table lookup did not happen or found nothing; GetEntityObject, Insert
        /// and Update then return null or 0 instead of touching the database.
        /// </summary>
        public string HeaderTableName = string.Empty;
        /// <summary>
        /// Read in three places (the CREATE header, the existence check in
        /// VerifyProceduresResumenA69B and the call in ExecuteNewSummary69B), so changing it
        /// affects all three together only if done before the procedure is installed.
        /// </summary>
        public string ProcedureSummay69B= "usp_INSERT_RESUMENVERIFICACION69B";
        /// <summary>
        /// Same role as ProcedureSummay69B for the article 69 procedure built by ScriptsResumen69
        /// and run by ExecuteNewSummary69.
        /// </summary>
        public string ProcedureSummay69 = "usp_INSERT_RESUMENVERIFICACION69";

        #endregion

        #region Constructores

        /// <summary>
        /// Without a configured system connection string the instance keeps a null
        /// ConnectionString, a null MaestraDal and an empty HeaderTableName.
        /// </summary>
        public CLS_ResumenGenLNDAL()
        {
            if (!(string.IsNullOrEmpty(CONFIG.SystemConnectionString)))
            {
                ConnectionString = CONFIG.SystemConnectionString;
                this.MaestraDal = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                // The order matters: MaestraDal must exist, with the connection string, before the
                // header table for BookName can be looked up.
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
            }
        }

        #endregion

        #region CRUD
        /// <summary>
        /// Returns the record whose NUM_DOC equals Id, or null when the header table is unknown or
        /// no row matches.
        /// </summary>
        public CLS_ResumenGenLNInfo GetEntityObject(int Id)
        {
            try
            {
                if (!(string.IsNullOrEmpty(HeaderTableName)))
                {
                    // Id is an int, so only a number is formatted into the text: Id 15 gives
                    // "SELECT * FROM <table> WHERE NUM_DOC = 15;". There is no NUM_DOC > 0 filter,
                    // so passing -15 finds a row that Delete has marked.
                    DataTable Table = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};", new object[] { HeaderTableName, Id }), ConnectionString);
                    if (Table != null && Table.Rows.Count > 0)
                    {
                        // Only the first row is mapped; any further rows with the same NUM_DOC are
                        // ignored.
                        return GetEntityObject(Table.Rows[0]);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                // The rethrown exception carries only the original message with the method name in
                // front; the original exception object is not kept as inner exception.
                throw new Exception("CLS_ResumenGenLNDAL.GetEntityObject: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies each column of the row into a new entity; columns holding DBNull leave the entity
        /// property at its default value.
        /// </summary>
        private CLS_ResumenGenLNInfo GetEntityObject(DataRow row)
        {
            try
            {
                if (row != null)
                {
                    CLS_ResumenGenLNInfo Entity = new CLS_ResumenGenLNInfo();

                    // NUM_DOC becomes Id, which Update later uses to find the record again.
                    if (row["NUM_DOC"] != DBNull.Value) { Entity.Id = Convert.ToInt32(row["NUM_DOC"]); }

                    if (row["RFC"] != DBNull.Value) { Entity.RFC = row["RFC"].ToString(); }

                    if (row["RazonSocial"] != DBNull.Value) { Entity.RazonSocial = row["RazonSocial"].ToString(); }

                    if (row["Origen"] != DBNull.Value) { Entity.Origen = row["Origen"].ToString(); }

                    if (row["EstatusInvestigacionGeneral"] != DBNull.Value) { Entity.EstatusInvestigacionGeneral = row["EstatusInvestigacionGeneral"].ToString(); }

                    if (row["UsuarioCambioEstatusGeneral"] != DBNull.Value) { Entity.UsuarioCambioEstatusGeneral = row["UsuarioCambioEstatusGeneral"].ToString(); }

                    // SAT, DOF and Notificaciones are bit columns, so Convert.ToBoolean turns the
                    // stored value into true or false.
                    if (row["SAT"] != DBNull.Value) { Entity.SAT = Convert.ToBoolean(row["SAT"]); }

                    if (row["TipoSAT"] != DBNull.Value) { Entity.TipoSAT = row["TipoSAT"].ToString(); }

                    // Date columns are converted with Convert.ToDateTime; a NULL date leaves
                    // Fecha_SAT at its default.
                    if (row["Fecha_SAT"] != DBNull.Value) { Entity.Fecha_SAT = Convert.ToDateTime(row["Fecha_SAT"]); }

                    if (row["DOF"] != DBNull.Value) { Entity.DOF = Convert.ToBoolean(row["DOF"]); }

                    if (row["TipoDOF"] != DBNull.Value) { Entity.TipoDOF = row["TipoDOF"].ToString(); }

                    if (row["Fecha_DOF"] != DBNull.Value) { Entity.Fecha_DOF = Convert.ToDateTime(row["Fecha_DOF"]); }

                    // Dias_Restantes is read as text, matching the NVARCHAR(20) column the rebuild
                    // scripts fill from FN_DIFFERENCEDATEDOF.
                    if (row["Dias_Restantes"] != DBNull.Value) { Entity.Dias_Restantes = row["Dias_Restantes"].ToString(); }

                    if (row["Notificaciones"] != DBNull.Value) { Entity.Notificaciones = Convert.ToBoolean(row["Notificaciones"]); }

                    if (row["TipoNotificacion"] != DBNull.Value) { Entity.TipoNotificacion = row["TipoNotificacion"].ToString(); }

                    if (row["Fecha_Notificacion"] != DBNull.Value) { Entity.Fecha_Notificacion = Convert.ToDateTime(row["Fecha_Notificacion"]); }

                    if (row["Advertencia"] != DBNull.Value) { Entity.Advertencia = row["Advertencia"].ToString(); }

                    if (row["Articulo"] != DBNull.Value) { Entity.Articulo = row["Articulo"].ToString(); }

                    return Entity;
                }
                else
                {
                    // A null row raises here and is caught just below, so callers receive a plain
                    // Exception with this method's prefix.
                    throw new ArgumentNullException("El Valor del registro especificado está vacio.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.GetEntityObject: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the value InsertinBook reports, or 0 when the entity is null or the header table
        /// is unknown.
        /// </summary>
        public int Insert(CLS_ResumenGenLNInfo ResumenGenLN)
        {
            try
            {
                if (ResumenGenLN != null)
                {
                    // The list holds column name, value text and, for non-text columns, a field
                    // type; NUM_DOC and the audit columns are not listed.
                    List<CLS_FieldValues> FieldValues = new List<CLS_FieldValues>();
                    FieldValues.Add(new CLS_FieldValues("RFC", ResumenGenLN.RFC));
                    FieldValues.Add(new CLS_FieldValues("RazonSocial", ResumenGenLN.RazonSocial));
                    FieldValues.Add(new CLS_FieldValues("Origen", ResumenGenLN.Origen));
                    FieldValues.Add(new CLS_FieldValues("EstatusInvestigacionGeneral", ResumenGenLN.EstatusInvestigacionGeneral));
                    FieldValues.Add(new CLS_FieldValues("UsuarioCambioEstatusGeneral", ResumenGenLN.UsuarioCambioEstatusGeneral));
                    // Booleans are sent as their ToString text, "True" or "False", and marked as
                    // Bool so the helper can convert them.
                    FieldValues.Add(new CLS_FieldValues("SAT", ResumenGenLN.SAT.ToString().Trim(), ModEnums.FieldType.Bool));
                    FieldValues.Add(new CLS_FieldValues("TipoSAT", ResumenGenLN.TipoSAT));
                    // Dates are sent as text in a fixed format; a value at 15:05:09 is written
                    // with HH 15, mm 05 and ss 09, with no time zone.
                    FieldValues.Add(new CLS_FieldValues("Fecha_SAT", ResumenGenLN.Fecha_SAT.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date));
                    FieldValues.Add(new CLS_FieldValues("DOF", ResumenGenLN.DOF.ToString().Trim(), ModEnums.FieldType.Bool));
                    FieldValues.Add(new CLS_FieldValues("TipoDOF", ResumenGenLN.TipoDOF));
                    FieldValues.Add(new CLS_FieldValues("Fecha_DOF", ResumenGenLN.Fecha_DOF.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date));
                    FieldValues.Add(new CLS_FieldValues("Dias_Restantes", ResumenGenLN.Dias_Restantes));
                    FieldValues.Add(new CLS_FieldValues("Notificaciones", ResumenGenLN.Notificaciones.ToString().Trim(), ModEnums.FieldType.Bool));
                    FieldValues.Add(new CLS_FieldValues("TipoNotificacion", ResumenGenLN.TipoNotificacion));
                    FieldValues.Add(new CLS_FieldValues("Fecha_Notificacion", ResumenGenLN.Fecha_Notificacion.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date));
                    FieldValues.Add(new CLS_FieldValues("Advertencia", ResumenGenLN.Advertencia));
                    FieldValues.Add(new CLS_FieldValues("Articulo", ResumenGenLN.Articulo));
                    
                   
                    // Checked after the list is built, so a missing header table still ends in the
                    // final return 0.
                    if (!(string.IsNullOrEmpty(HeaderTableName)))
                    {
                        // The third argument is passed as null; the book key, not the resolved
                        // table name, tells InsertinBook where to write.
                        return Functions.InsertinBook(CLS_ResumenGenLNDAL.BookName, FieldValues, null, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.Insert: " + ex.Message);
            }
            // Reached when the entity is null or HeaderTableName is empty; callers cannot tell
            // these two cases apart from 0 alone.
            return 0;
        }

        /// <summary>
        /// Builds the same column list as Insert and writes it to the record identified by the
        /// entity's Id; returns 0 on null input or an unknown header table.
        /// </summary>
        public int Update(CLS_ResumenGenLNInfo ResumenGenLN)
        {
            try
            {
                if (ResumenGenLN != null)
                {
                    List<CLS_FieldValues> FieldValues = new List<CLS_FieldValues>();
                    FieldValues.Add(new CLS_FieldValues("RFC", ResumenGenLN.RFC));
                    FieldValues.Add(new CLS_FieldValues("RazonSocial", ResumenGenLN.RazonSocial));
                    FieldValues.Add(new CLS_FieldValues("Origen", ResumenGenLN.Origen));
                    FieldValues.Add(new CLS_FieldValues("EstatusInvestigacionGeneral", ResumenGenLN.EstatusInvestigacionGeneral));
                    FieldValues.Add(new CLS_FieldValues("UsuarioCambioEstatusGeneral", ResumenGenLN.UsuarioCambioEstatusGeneral));
                    FieldValues.Add(new CLS_FieldValues("SAT", ResumenGenLN.SAT.ToString().Trim(), ModEnums.FieldType.Bool));
                    FieldValues.Add(new CLS_FieldValues("TipoSAT", ResumenGenLN.TipoSAT));
                    FieldValues.Add(new CLS_FieldValues("Fecha_SAT", ResumenGenLN.Fecha_SAT.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date));
                    FieldValues.Add(new CLS_FieldValues("DOF", ResumenGenLN.DOF.ToString().Trim(), ModEnums.FieldType.Bool));
                    FieldValues.Add(new CLS_FieldValues("TipoDOF", ResumenGenLN.TipoDOF));
                    FieldValues.Add(new CLS_FieldValues("Fecha_DOF", ResumenGenLN.Fecha_DOF.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date));
                    FieldValues.Add(new CLS_FieldValues("Dias_Restantes", ResumenGenLN.Dias_Restantes));
                    FieldValues.Add(new CLS_FieldValues("Notificaciones", ResumenGenLN.Notificaciones.ToString().Trim(), ModEnums.FieldType.Bool));
                    FieldValues.Add(new CLS_FieldValues("TipoNotificacion", ResumenGenLN.TipoNotificacion));
                    FieldValues.Add(new CLS_FieldValues("Fecha_Notificacion", ResumenGenLN.Fecha_Notificacion.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date));
                    FieldValues.Add(new CLS_FieldValues("Advertencia", ResumenGenLN.Advertencia));
                    FieldValues.Add(new CLS_FieldValues("Articulo", ResumenGenLN.Articulo));
                    
                    if (!(string.IsNullOrEmpty(HeaderTableName)))
                    {
                        // ResumenGenLN.Id must hold the NUM_DOC read by GetEntityObject; an entity
                        // built from scratch keeps Id at its default.
                        return Functions.UpdateinBook(BookName, FieldValues, null, ResumenGenLN.Id, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.Update: " + ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Soft delete: NUM_DOC is multiplied by -1, so record 15 becomes -15 and drops out of
        /// every query that filters NUM_DOC &gt; 0.
        /// </summary>
        public int Delete(int Id)
        {
            try
            {
                // The statement text also contains a SELECT of @@RowCount; the method returns the
                // value SqlHelper.ExecuteNonQuery gives back, converted to int.
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id), ConnectionString));
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.Delete: " + ex.Message);
            }
        }

        #endregion

        #region ScriptsResumen69B
            /// <summary>
            /// Returns the CREATE PROCEDURE text for the article 69B rebuild. The procedure
            /// combines the latest SAT, DOF and notification entry per RFC into #RESUMEN, replaces
            /// the stored ARTICULO '69B' rows with it, appends the same rows to the
            /// BitacoraResumenLN table and numbers both sets.
            /// </summary>
            public string ScriptsResumen69B()
            {
            try
            {               
                // All table names are resolved now and baked into the text, so the installed
                // procedure keeps pointing at these tables until it is rebuilt.
                string ESUPPLIER = MaestraDal.GetHeaderTableName("eSupplier");
                string ECLIENT = MaestraDal.GetHeaderTableName("eClient");
                string RFCSA69B = MaestraDal.GetHeaderTableName("RFCArticulo69B");
                string RFCSDOF69B = MaestraDal.GetHeaderTableName("RFCDOF69B");
                string RFCSN69B = MaestraDal.GetHeaderTableName("RFCNotificaciones69B");
                // This local BookName hides the constant and holds the resolved summary table name
                // used in the DELETE and INSERT below.
                string BookName = MaestraDal.GetHeaderTableName("ResumenGenLN");
                string BookNameBitacora = MaestraDal.GetHeaderTableName("BitacoraResumenLN");

                StringBuilder SQL = new StringBuilder();
                 // VerifyProceduresResumenA69B looks for the exact text "CREATE PROCEDURE" to turn
                 // it into ALTER, so the header must keep that wording.
                 SQL.AppendLine("CREATE PROCEDURE [dbo].["+ ProcedureSummay69B + "]");
                 SQL.AppendLine("	@USUARIO NVARCHAR(50)");
                 SQL.AppendLine("AS");
                 SQL.AppendLine("BEGIN");
                 SQL.AppendLine("");
                 SQL.AppendLine("	DECLARE @RFC NVARCHAR(50)");
                 SQL.AppendLine("	DECLARE @TIPO NVARCHAR(50)");
                 SQL.AppendLine("	DECLARE @FECHA NVARCHAR(500)");
                 SQL.AppendLine("	DECLARE @FECHASEXTRAS BIT");
                 SQL.AppendLine("	DECLARE @FECHAALTA DATETIME");
                 SQL.AppendLine("	DECLARE @CVE_BLOQ INTEGER");
                 SQL.AppendLine("	DECLARE @NUM_DOC NUMERIC(9,0)");
                 SQL.AppendLine("	DECLARE @CVE_BLOQ_B INTEGER");
                 SQL.AppendLine("	");
                 // One timestamp for the whole run; the numbering steps later find this run's rows
                 // by FHA_ALTA = @FECHAALTA together with NUM_DOC IS NULL.
                 SQL.AppendLine("	SET @FECHAALTA= GETDATE()");
                 // Block keys come from active DBCONF_BLOQ entries; if none matches, the key is
                 // NULL and the new rows are inserted with CVE_BLOQ NULL.
                 SQL.AppendLine("	SET @CVE_BLOQ  = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='ResumenGenLN' AND ESTATUS='A' )");
                 SQL.AppendLine("	SET @CVE_BLOQ_B  = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='BitacoraResumenLN' AND ESTATUS='A' )");
                 SQL.AppendLine("");
                 // #FECHAS holds one row per RFC, type and date; FECHASEXTRAS marks dates that
                 // came from a field with several dates. #FECHAS_REALES keeps the latest of them,
                 // and #TIPO_DUPLICADO/#TIPO_DUPLICADO2 collect repeated RFC and type pairs.
                 SQL.AppendLine("	CREATE TABLE #RESUMEN (RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR(50), ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL  NVARCHAR(50), SAT BIT, TIPOSAT NVARCHAR(50), FECHA_SAT DATETIME, DOF BIT, TIPODOF NVARCHAR(50), FECHA_DOF DATETIME, DIAS_RESTANTES NVARCHAR(20), NOTIFICACIONES BIT, TIPONOTIFICACION NVARCHAR(50), FECHA_NOTIFICACION DATETIME, ADVERTENCIA NVARCHAR(MAX))");
                 SQL.AppendLine("	CREATE TABLE #FECHAS (RFC NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME, FECHASEXTRAS BIT,DIAS_RESTANTES NVARCHAR(20))");
                 SQL.AppendLine("	CREATE TABLE #FECHAS_REALES (RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL  NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME,DIAS_RESTANTES NVARCHAR(20))");
                 SQL.AppendLine("	CREATE TABLE #TIPO_DUPLICADO(RFC NVARCHAR(50), TIPO NVARCHAR(50))");
                 SQL.AppendLine("	CREATE TABLE #TIPO_DUPLICADO2(RFC NVARCHAR(50), TIPO NVARCHAR(50))");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/**************************************************************SECCION SAT****************************************************************************/");
                 SQL.AppendLine("	/*VALIDAR Y ESTNDARIZAR RFCS CON UNA SOLA FECHA*/");
                 // Each branch takes the date field that belongs to the row's TIPO, matched with
                 // LIKE, and only values without '//', so every such record gives one date with
                 // FECHASEXTRAS = 0. UNION also drops identical rows.
                 SQL.AppendLine("	INSERT INTO #FECHAS");
                 SQL.AppendLine("	SELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFOSATPRESUNTO),0,'' FROM " + RFCSA69B + " LN WHERE LN.TIPO  LIKE '%PRESUNTO%' AND LN.INFOSATPRESUNTO NOT LIKE '%//%' AND LN.NUM_DOC >0");
                 SQL.AppendLine("	UNION");
                 SQL.AppendLine("	SELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFODEFINITIVO),0,'' FROM " + RFCSA69B + " LN WHERE LN.TIPO  LIKE '%DEFINITIVO%' AND LN.INFODEFINITIVO NOT LIKE '%//%' AND LN.NUM_DOC >0");
                 SQL.AppendLine("	UNION");
                 SQL.AppendLine("	SELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFOSENTENCIAFAVORABLE),0,'' FROM " + RFCSA69B + " LN WHERE LN.TIPO  LIKE '%SENTENCIA FAVORABLE%' AND LN.INFOSENTENCIAFAVORABLE NOT LIKE '%//%' AND LN.NUM_DOC >0");
                 SQL.AppendLine("	UNION");
                 SQL.AppendLine("	SELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFODESVIRTUARON),0,'' FROM " + RFCSA69B + " LN WHERE LN.TIPO  LIKE '%DESVIRTUADO%' AND LN.INFODESVIRTUARON NOT LIKE '%//%' AND LN.NUM_DOC >0");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*VALIDAR Y ESTANDARIZAS RFCS CON MAS DE UNA FECHA*/");
                 // The same four branches, but only values containing '//', which hold more than
                 // one date in one field.
                 SQL.AppendLine("	DECLARE #CURSOR_FECHAS CURSOR FOR  ");
                 SQL.AppendLine("		SELECT LN.RFC, LN.TIPO,LN.INFOSATPRESUNTO FROM " + RFCSA69B + " LN WHERE LN.TIPO  LIKE '%PRESUNTO%' AND LN.INFOSATPRESUNTO LIKE '%//%' AND LN.NUM_DOC >0");
                 SQL.AppendLine("		UNION");
                 SQL.AppendLine("		SELECT LN.RFC, LN.TIPO,LN.INFODEFINITIVO FROM " + RFCSA69B + " LN WHERE LN.TIPO  LIKE '%DEFINITIVO%' AND LN.INFODEFINITIVO LIKE '%//%' AND LN.NUM_DOC >0");
                 SQL.AppendLine("		UNION");
                 SQL.AppendLine("		SELECT LN.RFC, LN.TIPO,LN.INFOSENTENCIAFAVORABLE FROM " + RFCSA69B + " LN WHERE LN.TIPO  LIKE '%SENTENCIA FAVORABLE%' AND LN.INFOSENTENCIAFAVORABLE LIKE '%//%' AND LN.NUM_DOC >0");
                 SQL.AppendLine("		UNION");
                 SQL.AppendLine("		SELECT LN.RFC, LN.TIPO,LN.INFODESVIRTUARON FROM " + RFCSA69B + " LN WHERE LN.TIPO  LIKE '%DESVIRTUADO%' AND LN.INFODESVIRTUARON LIKE '%//%' AND LN.NUM_DOC >0");
                 SQL.AppendLine("	OPEN #CURSOR_FECHAS ");
                 SQL.AppendLine("	FETCH NEXT FROM #CURSOR_FECHAS INTO @RFC,@TIPO,@FECHA ");
                 // An empty cursor only prints a marker; the loop below then runs zero times.
                 SQL.AppendLine("	IF @@FETCH_STATUS <> 0 ");
                 SQL.AppendLine("	    PRINT '         <<NONE>>' ");
                 SQL.AppendLine("	WHILE @@FETCH_STATUS = 0 ");
                 SQL.AppendLine("	BEGIN");
                 SQL.AppendLine("		INSERT INTO #FECHAS ");
                 // UTILFN_SPLIT breaks the field at '//' and each piece becomes its own date row
                 // with FECHASEXTRAS = 1; a field "a//b" yields two rows for the same RFC and
                 // type.
                 SQL.AppendLine("		SELECT @RFC,@TIPO,[DBO].[FN_NEWDATELN](VALUE),1,'' FROM [DBO].UTILFN_SPLIT(@FECHA,'//')");
                 SQL.AppendLine("	");
                 SQL.AppendLine("		FETCH NEXT FROM #CURSOR_FECHAS INTO @RFC,@TIPO,@FECHA");
                 SQL.AppendLine("		END ");
                 SQL.AppendLine("	CLOSE #CURSOR_FECHAS ");
                 SQL.AppendLine("	DEALLOCATE #CURSOR_FECHAS ");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*INSERTAR Y AGRUPAR RFC Y TIPO DUPLICADOS POR TENER 2 FECHAS DIFERENTES */");
                 // Split rows are grouped first, so the pieces of one record count once per RFC
                 // and type, while single-date rows are added one by one below.
                 SQL.AppendLine("	INSERT INTO #TIPO_DUPLICADO");
                 SQL.AppendLine("	SELECT RFC, TIPO FROM #FECHAS WHERE FECHASEXTRAS =1 GROUP BY RFC,TIPO");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*INSERTAR RFCS SIN FECHAS DOBLES*/");
                 SQL.AppendLine("	INSERT INTO #TIPO_DUPLICADO");
                 SQL.AppendLine("	SELECT RFC,TIPO  FROM #FECHAS WHERE FECHASEXTRAS <>1");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*INSERTAR RFC Y TIPOS DUPLICADOS*/");
                 // A pair counted twice means the same RFC and type came from two different
                 // records, for example one single-date row plus one split record; the pieces of
                 // one split field alone never reach a count of 2.
                 SQL.AppendLine("	INSERT INTO #TIPO_DUPLICADO2");
                 SQL.AppendLine("	SELECT RFC,TIPO FROM #TIPO_DUPLICADO GROUP BY RFC,TIPO HAVING COUNT(TIPO)>1");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*OBTENER LA ULTIMA FECHA*/");
                 // Picks the newest date per RFC across all types. If two types share that date,
                 // both rows survive and the RFC gets two summary rows. NULL dates never match
                 // MAX, so an RFC whose dates are all NULL gets no row.
                 SQL.AppendLine("	INSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA) ");
                 SQL.AppendLine("	SELECT DISTINCT F1.RFC, F1.TIPO, F1.FECHA FROM #FECHAS F1");
                 SQL.AppendLine("	INNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                 SQL.AppendLine("	ON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*ACTUALIZAR DATOS FALTANTES*/");
                 // Copies name and origin from the source table; if an RFC has several live source
                 // rows, the UPDATE takes the values from one of them. The status columns stay
                 // NULL in this section.
                 SQL.AppendLine("	UPDATE F SET F.RAZONSOCIAL = A69B.RAZONSOCIAL, F.ORIGEN = A69B.ORIGEN /*, F.ESTATUSINVESTIGACIONGENERAL = A69B.ESTATUSINVESTIGACIONGENERAL , F.USUARIOCAMBIOESTATUSGENERAL  = A69B.USUARIOCAMBIOESTATUSGENERAL */ ");
                 SQL.AppendLine("	FROM #FECHAS_REALES F");
                 SQL.AppendLine("	INNER JOIN  "+RFCSA69B+" A69B ON F.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT ");
                 SQL.AppendLine("	WHERE A69B.NUM_DOC >0 ");

                 SQL.AppendLine("	");
                 // The positional values mark SAT = 1 with the latest type and date, and leave the
                 // DOF and notification columns empty until the sections below fill them.
                 SQL.AppendLine("	INSERT INTO #RESUMEN ");
                 SQL.AppendLine("	SELECT RFC, RAZONSOCIAL , ORIGEN ,ESTATUSINVESTIGACIONGENERAL ,USUARIOCAMBIOESTATUSGENERAL ,1, TIPO, FECHA,0,'',NULL,'', 0,'',NULL,'' FROM #FECHAS_REALES ");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*ACTUALIZAR ADVERTENCIA DE RFC CON 2 FECHA EN EL MISMO REGISTRO*/");
                 // Any RFC with at least one split date gets this text, replacing what ADVERTENCIA
                 // held.
                 SQL.AppendLine("	UPDATE R SET R.ADVERTENCIA = 'EL RFC CONTIENE 2 O MAS FECHAS DENTRO DE UN SOLO REGISTRO.'");
                 SQL.AppendLine("	FROM #RESUMEN R");
                 SQL.AppendLine("	INNER JOIN #FECHAS F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                 SQL.AppendLine("	WHERE F.FECHASEXTRAS = 1 ");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*ACTUALIZAR ADVERTENCIA DE RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.*/");
                 // The second warning is appended after '| ' when a first one exists, so an RFC
                 // with both problems shows both messages in one field.
                 SQL.AppendLine("	UPDATE R SET R.ADVERTENCIA =");
                 SQL.AppendLine("	CASE WHEN ISNULL(R.ADVERTENCIA,'') = '' THEN 'EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                 SQL.AppendLine("		 WHEN ISNULL(R.ADVERTENCIA,'')<> '' THEN R.ADVERTENCIA + '| EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                 SQL.AppendLine("	END");
                 SQL.AppendLine("	FROM #RESUMEN R");
                 SQL.AppendLine("	INNER JOIN #TIPO_DUPLICADO2 F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                 SQL.AppendLine("	/***************************************************************************************************************************************/");
                 SQL.AppendLine("	/*************************************************************SECCION DOF (DIARIO OFICIAL DE LA FEDERACION)**************************************************************************/");
                 // The work tables are emptied and reused, so nothing from the SAT section leaks
                 // into the DOF dates.
                 SQL.AppendLine("	DELETE FROM #FECHAS");
                 SQL.AppendLine("	DELETE FROM #FECHAS_REALES");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*VALIDAR RFCS CON UNA SOLA FECHA*/");
                 SQL.AppendLine("	INSERT INTO #FECHAS ");
                 // DOF dates come from fn_FECHAFORMATEADA, and FN_DIFFERENCEDATEDOF derives
                 // DIAS_RESTANTES from the publication date and the type; this section has no
                 // split step.
                 SQL.AppendLine("	SELECT LN.RFC, LN.TIPO,[DBO].[fn_FECHAFORMATEADA](LN.FECHADEPUBLICACION),0,[DBO].FN_DIFFERENCEDATEDOF(LN.FECHADEPUBLICACION, LN.TIPO) FROM " + RFCSDOF69B + " LN ");
                 SQL.AppendLine("	WHERE LN.NUM_DOC >0");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*OBTENER LA ULTIMA FECHA*/");
                 SQL.AppendLine("	INSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA,DIAS_RESTANTES) ");
                 SQL.AppendLine("	SELECT DISTINCT F1.RFC, F1.TIPO, F1.FECHA,F1.DIAS_RESTANTES FROM #FECHAS F1");
                 SQL.AppendLine("	INNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                 SQL.AppendLine("	ON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                 SQL.AppendLine("	");
                 // Unlike the SAT section, this one also copies the status and the user who
                 // changed it, from the DOF table.
                 SQL.AppendLine("	UPDATE F SET F.RAZONSOCIAL = DOF.RAZONSOCIAL, F.ORIGEN = DOF.ORIGEN , F.ESTATUSINVESTIGACIONGENERAL = DOF.ESTATUSINVESTIGACIONGENERAL , F.USUARIOCAMBIOESTATUSGENERAL  = DOF.USUARIOCAMBIOESTATUSGENERAL  ");
                 SQL.AppendLine("	FROM #FECHAS_REALES F");
                 SQL.AppendLine("	INNER JOIN  "+RFCSDOF69B+" DOF ON F.RFC COLLATE DATABASE_DEFAULT = DOF.RFC COLLATE DATABASE_DEFAULT ");
                 SQL.AppendLine("	WHERE DOF.NUM_DOC >0");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*INSERTAR RFC FALTANTES*/");
                 // The LEFT JOIN with IS NULL adds only RFCs that have no SAT row yet, so each RFC
                 // keeps a single summary row where possible.
                 SQL.AppendLine("	INSERT INTO #RESUMEN (RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA)");
                 SQL.AppendLine("	SELECT T2.RFC ,T2.RAZONSOCIAL, T2.ORIGEN, T2.ESTATUSINVESTIGACIONGENERAL , T2.USUARIOCAMBIOESTATUSGENERAL ,0,'',NULL,1 ,UPPER(T2.TIPO) ,T2.FECHA,T2.DIAS_RESTANTES,0,'',NULL,''");
                 SQL.AppendLine("	FROM #FECHAS_REALES T2");
                 SQL.AppendLine("	LEFT JOIN  #RESUMEN R1 ON R1.RFC COLLATE DATABASE_DEFAULT=T2.RFC COLLATE DATABASE_DEFAULT");
                 SQL.AppendLine("	WHERE R1.RFC COLLATE DATABASE_DEFAULT IS NULL");
                 SQL.AppendLine("	");
                 // Sets the DOF fields on every matching row, including RFCs that already came
                 // from the SAT section; rows inserted just above receive the same values again.
                 SQL.AppendLine("	UPDATE R SET R.DOF = 1, R.FECHA_DOF = F.FECHA , R.TIPODOF = UPPER(F.TIPO), R.DIAS_RESTANTES = F.DIAS_RESTANTES ");
                 SQL.AppendLine("	FROM #RESUMEN R");
                 SQL.AppendLine("	INNER JOIN #FECHAS_REALES F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                 SQL.AppendLine("	/***********************************************************************************************************************************************************/");
                 SQL.AppendLine("	/*************************************************************SECCION NOTIFICACIONES**************************************************************************/");
                 // Same shape as the DOF section for notification dates; DIAS_RESTANTES is left
                 // empty here.
                 SQL.AppendLine("	DELETE FROM #FECHAS");
                 SQL.AppendLine("	DELETE FROM #FECHAS_REALES");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*VALIDAR RFCS CON UNA SOLA FECHA*/");
                 SQL.AppendLine("	INSERT INTO #FECHAS");
                 SQL.AppendLine("	SELECT LN.RFC, LN.TIPO,[DBO].[fn_FECHAFORMATEADA](LN.FECHADEPUBLICACION),0,'' FROM " + RFCSN69B + " LN ");
                 SQL.AppendLine("	WHERE LN.NUM_DOC >0");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*OBTENER LA ULTIMA FECHA*/");
                 SQL.AppendLine("	INSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA) ");
                 SQL.AppendLine("	SELECT DISTINCT F1.RFC, F1.TIPO, F1.FECHA FROM #FECHAS F1");
                 SQL.AppendLine("	INNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                 SQL.AppendLine("	ON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	UPDATE F SET F.RAZONSOCIAL = DOF.RAZONSOCIAL, F.ORIGEN = DOF.ORIGEN");
                 SQL.AppendLine("	FROM #FECHAS_REALES F");
                 SQL.AppendLine("	INNER JOIN  "+RFCSN69B+" DOF ON F.RFC COLLATE DATABASE_DEFAULT = DOF.RFC COLLATE DATABASE_DEFAULT ");
                 SQL.AppendLine("	WHERE DOF.NUM_DOC >0 ");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*INSERTAR RFC FALTANTES*/");
                 // Adds RFCs seen only in notifications, with SAT and DOF empty; the notification
                 // flag is then set to 1 by the update that follows.
                 SQL.AppendLine("	INSERT INTO #RESUMEN (RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA)");
                 SQL.AppendLine("	SELECT T2.RFC ,T2.RAZONSOCIAL, T2.ORIGEN, T2.ESTATUSINVESTIGACIONGENERAL , T2.USUARIOCAMBIOESTATUSGENERAL ,0,'',NULL,0,'',NULL,0,'' ,UPPER(T2.TIPO) ,T2.FECHA,''    ");
                 SQL.AppendLine("	FROM #FECHAS_REALES T2");
                 SQL.AppendLine("	LEFT JOIN  #RESUMEN R1 ON R1.RFC COLLATE DATABASE_DEFAULT=T2.RFC COLLATE DATABASE_DEFAULT");
                 SQL.AppendLine("	WHERE R1.RFC COLLATE DATABASE_DEFAULT IS NULL");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	UPDATE R SET R.NOTIFICACIONES = 1, R.FECHA_NOTIFICACION = F.FECHA , R.TIPONOTIFICACION  = UPPER(F.TIPO)");
                 SQL.AppendLine("	FROM #RESUMEN R");
                 SQL.AppendLine("	INNER JOIN #FECHAS_REALES F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                 SQL.AppendLine("	/******************************************************************************************************************************************************************/");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*VACIAR BOOK DE RESUMEN*/");
                 // Only rows for article 69B are removed, and they are deleted outright rather
                 // than negated, so the article 69 summary in the same table stays.
                 SQL.AppendLine("	DELETE FROM " + BookName+" WHERE ARTICULO='69B'");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*INSERTAR NUEVO RESUMEN*/");
                 // NUM_DOC is inserted as NULL so the numbering step can find exactly this run's
                 // rows.
                 SQL.AppendLine("	INSERT INTO " + BookName + "(CVE_BLOQ,FHA_ALTA,USUARIO,NUM_DOC,RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA,ARTICULO)");
                 SQL.AppendLine("	SELECT @CVE_BLOQ, @FECHAALTA,@USUARIO,NULL,RFC,RAZONSOCIAL,ORIGEN,ESTATUSINVESTIGACIONGENERAL,USUARIOCAMBIOESTATUSGENERAL ,SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA,'69B' FROM #RESUMEN");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*ACTUALIZAR NUM_DOC DEL BOOK RESUMEN*/");
                 // Starts one below the current folio: with FOL_ACT 100, @NUM_DOC starts at 99.
                 SQL.AppendLine("	SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ AND ESTATUS='A')-1)");
                 // The SET @var = column = expression form gives each updated row the next number;
                 // OPTION(MAXDOP 1) keeps the plan serial so the variable advances one row at a
                 // time. Three new rows get 100, 101 and 102, leaving @NUM_DOC at 102.
                 SQL.AppendLine("	UPDATE " + BookName + "  SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAALTA OPTION(MAXDOP 1);");
                 // Stores the next free folio: 103 after the example above. With no new rows
                 // @NUM_DOC stays 99 and FOL_ACT is written back as 100. A NULL block key or folio
                 // leaves @NUM_DOC NULL, and the rows keep NUM_DOC NULL.
                 SQL.AppendLine("	UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ;");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*INSERTAR NUEVO RESUMEN EN BITACORA*/");
                 // The log table receives the same rows under its own block key but is never
                 // cleared here, so every run adds a full copy of the summary.
                 SQL.AppendLine("	INSERT INTO " + BookNameBitacora + "(CVE_BLOQ,FHA_ALTA,USUARIO,NUM_DOC,RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA,ARTICULO)");
                 SQL.AppendLine("	SELECT @CVE_BLOQ_B, @FECHAALTA,@USUARIO,NULL,RFC,RAZONSOCIAL,ORIGEN,ESTATUSINVESTIGACIONGENERAL,USUARIOCAMBIOESTATUSGENERAL ,SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA,'69B' FROM #RESUMEN");
                 SQL.AppendLine("	");
                 SQL.AppendLine("	/*ACTUALIZAR NUM_DOC DEL BOOK BITACORA RESUMEN*/");
                 SQL.AppendLine("	SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ_B AND ESTATUS='A')-1)");
                 SQL.AppendLine("	UPDATE " + BookNameBitacora + "  SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAALTA OPTION(MAXDOP 1);");
                 SQL.AppendLine("	UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ_B;");
                 SQL.AppendLine("	");
                 // The temporary tables are dropped explicitly at the end of the procedure.
                 SQL.AppendLine("	DROP TABLE #RESUMEN");
                 SQL.AppendLine("	DROP TABLE #FECHAS");
                 SQL.AppendLine("	DROP TABLE #FECHAS_REALES");
                 SQL.AppendLine("	DROP TABLE #TIPO_DUPLICADO");
                 SQL.AppendLine("	DROP TABLE #TIPO_DUPLICADO2");
                 SQL.AppendLine("END");
                return SQL.ToString();
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.scriptsResumen69B: " + Ex.Message);
            }
            
        }

        public string ScriptsLoadResumenGeneral69B()
        {
            try
            {
                string ESUPPLIER = MaestraDal.GetHeaderTableName("eSupplier");
                string ECLIENT = MaestraDal.GetHeaderTableName("eClient");
                string RFCSA69B = MaestraDal.GetHeaderTableName("RFCArticulo69B");
                string RFCSDOF69B = MaestraDal.GetHeaderTableName("RFCDOF69B");
                string RFCSN69B = MaestraDal.GetHeaderTableName("RFCNotificaciones69B");
                string BookName = MaestraDal.GetHeaderTableName("ResumenGenLN");

                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                SQL.AppendLine("");
                SQL.AppendLine("/*");
                SQL.AppendLine("@VERIFICAR");
                SQL.AppendLine("0= VERIFICACION");
                SQL.AppendLine("1= CARGAR GRID INICIO");
                SQL.AppendLine("*/");
                SQL.AppendLine("/*");
                SQL.AppendLine("@ORIGEN");
                SQL.AppendLine("0 - CLIENTES Y PROVEEDORES");
                SQL.AppendLine("1 - PROVEEDORES");
                SQL.AppendLine("2 -CLIENTES");
                SQL.AppendLine("*/");
                SQL.AppendLine("");
                SQL.AppendLine("SET @SQL=''");
                SQL.AppendLine("");
                // Here the column is RAZON_SOCIAL, and WARNING_RES is added, so this #RESUMEN does
                // not match the one built by the rebuild procedure.
                SQL.AppendLine("CREATE TABLE #RESUMEN (RFC NVARCHAR(50), RAZON_SOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR(50), ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50), SAT BIT, TIPOSAT NVARCHAR(50), FECHA_SAT DATETIME, DOF BIT, TIPODOF NVARCHAR(50), FECHA_DOF DATETIME, DIAS_RESTANTES NVARCHAR(20), NOTIFICACIONES BIT, TIPONOTIFICACION NVARCHAR(50), FECHA_NOTIFICACION DATETIME, ADVERTENCIA NVARCHAR(MAX), WARNING_RES BIT)");
                SQL.AppendLine("CREATE TABLE #ESTATUSGENERAL (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), ESTATUS NVARCHAR(500), CAMBIO_ESTATUS NVARCHAR(50))");
                SQL.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX))");
                SQL.AppendLine("");
                // Collects the non-empty general status of each live RFC from the three source
                // tables; UNION removes exact duplicates, but an RFC can still have several
                // different statuses.
                SQL.AppendLine("INSERT INTO #ESTATUSGENERAL");
                SQL.AppendLine("SELECT SAT.RFC, SAT.ORIGEN, SAT.ESTATUSINVESTIGACIONGENERAL,SAT.USUARIOCAMBIOESTATUSGENERAL FROM " + RFCSA69B + " SAT");
                SQL.AppendLine("WHERE SAT.NUM_DOC>0 AND ISNULL(SAT.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                SQL.AppendLine("UNION");
                SQL.AppendLine("SELECT DOF.RFC, DOF.ORIGEN,DOF.ESTATUSINVESTIGACIONGENERAL,DOF.USUARIOCAMBIOESTATUSGENERAL FROM " + RFCSDOF69B + " DOF");
                SQL.AppendLine("WHERE DOF.NUM_DOC>0 AND ISNULL(DOF.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                SQL.AppendLine("UNION");
                SQL.AppendLine("SELECT NOTF.RFC, NOTF.ORIGEN,NOTF.ESTATUSINVESTIGACIONGENERAL, NOTF.USUARIOCAMBIOESTATUSGENERAL FROM " + RFCSN69B + " NOTF");
                SQL.AppendLine("WHERE NOTF.NUM_DOC>0 AND ISNULL(NOTF.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                SQL.AppendLine("");
                // Empty types are shown as 'RFC SIN INCIDENCIAS'. WARNING_RES is 1 only for a
                // non-empty ADVERTENCIA; a NULL ADVERTENCIA fails the <> test and gives 0.
                SQL.AppendLine("INSERT INTO #RESUMEN ");
                SQL.AppendLine("SELECT RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL, SAT, CASE WHEN ISNULL(TIPOSAT,'')<>'' THEN TIPOSAT ELSE 'RFC SIN INCIDENCIAS' END, FECHA_SAT, DOF , CASE WHEN ISNULL(TIPODOF,'')<>'' THEN TIPODOF ELSE 'RFC SIN INCIDENCIAS' END , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, CASE WHEN ISNULL(TIPONOTIFICACION,'')<>'' THEN TIPONOTIFICACION ELSE 'RFC SIN INCIDENCIAS' END,FECHA_NOTIFICACION, ADVERTENCIA,CASE WHEN ADVERTENCIA<>'' THEN 1 ELSE 0 END FROM " + BookName + " WHERE NUM_DOC > 0 AND ARTICULO = '69B'");
                SQL.AppendLine("");
                // Replaces the stored status with the current one from the source tables; when an
                // RFC has several status rows, one of them is used.
                SQL.AppendLine("UPDATE  T1");
                SQL.AppendLine("SET T1.ESTATUSINVESTIGACIONGENERAL = T2.ESTATUS, T1.USUARIOCAMBIOESTATUSGENERAL = T2.CAMBIO_ESTATUS  FROM #RESUMEN T1");
                SQL.AppendLine("INNER JOIN #ESTATUSGENERAL T2");
                SQL.AppendLine("ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("");
                // Only verification (0) adds RFCs; a grid load (1) returns just the stored
                // summary.
                SQL.AppendLine("IF (@VERIFICAR =0) BEGIN");
                SQL.AppendLine("	IF (@ORIGEN=0) BEGIN");
                SQL.AppendLine("		INSERT INTO #RFCTMP");
                SQL.AppendLine("		SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                // Keeps #RFCS entries that match a live client, excluding the two RFC values
                // listed.
                SQL.AppendLine("		INNER JOIN " + ECLIENT + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("");
                SQL.AppendLine("		INSERT INTO #RFCTMP");
                SQL.AppendLine("		SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("		INNER JOIN " + ESUPPLIER + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("	END ELSE BEGIN");
                SQL.AppendLine("		IF (@ORIGEN=1) BEGIN");
                SQL.AppendLine("			INSERT INTO #RFCTMP");
                SQL.AppendLine("			SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("			INNER JOIN " + ESUPPLIER + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("		END ELSE BEGIN");
                SQL.AppendLine("			IF (@ORIGEN=2) BEGIN");
                SQL.AppendLine("				INSERT INTO #RFCTMP");
                SQL.AppendLine("				SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("				INNER JOIN " + ECLIENT + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("			END");
                SQL.AppendLine("		END");
                SQL.AppendLine("	END");
                SQL.AppendLine("");
                // Adds RFCs found in the client or supplier tables that have no summary row. With
                // @ORIGEN 0, an RFC that is both client and supplier appears twice, because
                // DISTINCT also compares ORIGEN.
                SQL.AppendLine("	INSERT INTO #RESUMEN (RFC, RAZON_SOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA)");
                SQL.AppendLine("	SELECT DISTINCT T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'','',0,'RFC SIN INCIDENCIAS',NULL,0,'RFC SIN INCIDENCIAS',NULL,'',0,'RFC SIN INCIDENCIAS',NULL,''");
                SQL.AppendLine("	FROM #RFCTMP T1 ");
                SQL.AppendLine("	LEFT JOIN #RESUMEN T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("	WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                SQL.AppendLine("END");
                SQL.AppendLine("");
                // Aliases with spaces become the grid column headers, so renaming them changes
                // what callers see.
                SQL.AppendLine("SELECT RFC, RAZON_SOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL, SAT , TIPOSAT AS [TIPO SAT], FECHA_SAT AS [FECHA SAT], DOF , TIPODOF AS [TIPO DOF], FECHA_DOF AS [FECHA DOF], DIAS_RESTANTES AS [DIAS RESTANTES], NOTIFICACIONES, TIPONOTIFICACION AS [TIPO NOTIFICACION], FECHA_NOTIFICACION AS [FECHA NOTIFICACION], ADVERTENCIA, WARNING_RES FROM #RESUMEN ");
                SQL.AppendLine("");
                SQL.AppendLine("DROP TABLE #RESUMEN");
                SQL.AppendLine("DROP TABLE #ESTATUSGENERAL");
                SQL.AppendLine("DROP TABLE #RFCTMP");


                return SQL.ToString();
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsLoadResumenGeneral69B: " + Ex.Message);
            }
            
        }

        public DataTable ExecuteNewSummary69B(SqlConnection Connection)
        {
            try
            {
                DataTable tmpTable;

                Hashtable Paramters = new Hashtable();
                Paramters.Add("@USUARIO", LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login);

                tmpTable = SqlHelper.GetTableFromStoredProcedure(ProcedureSummay69B, Paramters, Connection);

                return tmpTable;
            }
            catch (Exception Ex)
            {
                throw new Exception(string.Format("ExecuteNewSummary69B: {0}", Ex.Message));
            }
        }

        public DataTable LoadGridResumenA69B(string procedureName, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                DataTable tmpTable;

                Hashtable Paramters = new Hashtable();
                Paramters.Add("@VERIFICAR", Verificar);
                Paramters.Add("@ORIGEN", Convert.ToInt32(Origen));

                tmpTable = SqlHelper.GetTableFromStoredProcedure(procedureName, Paramters, Connection);

                return tmpTable;
            }
            catch (Exception Ex)
            {
                throw new Exception(string.Format("LoadGridResumenA69B: {0}", Ex.Message));
            }
        }

        /// <summary>
        /// Returns batch text that builds the article 69B summary from #RESULT_I_SAT69B,
        /// #RESULT_I_DOF69B and #RESULT_I_NOT69B instead of the stored tables, using the same steps
        /// as the rebuild procedure. It overlays statuses from the stored tables and adds every RFC
        /// in #RFCS that has no incidences.
        /// </summary>
        public string ScriptsLoadResumenIndividual69B()
        {
            try
            {
                string ESUPPLIER = MaestraDal.GetHeaderTableName("eSupplier");
                string ECLIENT = MaestraDal.GetHeaderTableName("eClient");
                string RFCSA69B = MaestraDal.GetHeaderTableName("RFCArticulo69B");
                string RFCSDOF69B = MaestraDal.GetHeaderTableName("RFCDOF69B");
                string RFCSN69B = MaestraDal.GetHeaderTableName("RFCNotificaciones69B");
                string BookName = MaestraDal.GetHeaderTableName("ResumenGenLN");

                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("DECLARE @RFC NVARCHAR(50)");
                SQL.AppendLine("DECLARE @TIPO NVARCHAR(50)");
                SQL.AppendLine("DECLARE @FECHA NVARCHAR(500)");
                SQL.AppendLine("DECLARE @FECHASEXTRAS BIT");
                SQL.AppendLine("");
                SQL.AppendLine("/*");
                SQL.AppendLine("@VERIFICAR");
                SQL.AppendLine("0= VERIFICACION");
                SQL.AppendLine("1= CARGAR GRID INICIO");
                SQL.AppendLine("*/");
                SQL.AppendLine("/*");
                SQL.AppendLine("@ORIGEN");
                SQL.AppendLine("0 - CLIENTES Y PROVEEDORES");
                SQL.AppendLine("1 - PROVEEDORES");
                SQL.AppendLine("2 -CLIENTES");
                SQL.AppendLine("*/");
                SQL.AppendLine("");
                SQL.AppendLine("CREATE TABLE #RESUMEN (RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR(50), ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50), SAT BIT, TIPOSAT NVARCHAR(50), FECHA_SAT DATETIME, DOF BIT, TIPODOF NVARCHAR(50), FECHA_DOF DATETIME, DIAS_RESTANTES NVARCHAR(20), NOTIFICACIONES BIT, TIPONOTIFICACION NVARCHAR(50), FECHA_NOTIFICACION DATETIME, ADVERTENCIA NVARCHAR(MAX), WARNING_RES BIT)");
                SQL.AppendLine("CREATE TABLE #FECHAS (RFC NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME, FECHASEXTRAS BIT,DIAS_RESTANTES NVARCHAR(20))");
                SQL.AppendLine("CREATE TABLE #FECHAS_REALES (RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL  NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME,DIAS_RESTANTES NVARCHAR(20))");
                SQL.AppendLine("CREATE TABLE #TIPO_DUPLICADO(RFC NVARCHAR(50), TIPO NVARCHAR(50))");
                SQL.AppendLine("CREATE TABLE #TIPO_DUPLICADO2(RFC NVARCHAR(50), TIPO NVARCHAR(50))");
                SQL.AppendLine("CREATE TABLE #ESTATUSGENERAL (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), ESTATUS NVARCHAR(500), CAMBIO_ESTATUS NVARCHAR(50))");
                SQL.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX))");
                SQL.AppendLine("");
                // All the work sits inside this block; with @VERIFICAR other than 0, the batch
                // returns an empty #RESUMEN.
                SQL.AppendLine("IF (@VERIFICAR = 0)  BEGIN");
                SQL.AppendLine("	/* OBTENER ESTATUS GENERAL DEL RESUMEN*/");
                // Statuses still come from the stored source tables with NUM_DOC > 0, while the
                // dates come from the #RESULT_I_ tables.
                SQL.AppendLine("	INSERT INTO #ESTATUSGENERAL");
                SQL.AppendLine("	SELECT SAT.RFC, SAT.ORIGEN, SAT.ESTATUSINVESTIGACIONGENERAL,SAT.USUARIOCAMBIOESTATUSGENERAL FROM " + RFCSA69B + " SAT");
                SQL.AppendLine("	WHERE SAT.NUM_DOC>0 AND ISNULL(SAT.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                SQL.AppendLine("	UNION");
                SQL.AppendLine("	SELECT DOF.RFC, DOF.ORIGEN,DOF.ESTATUSINVESTIGACIONGENERAL,DOF.USUARIOCAMBIOESTATUSGENERAL FROM " + RFCSDOF69B + " DOF");
                SQL.AppendLine("	WHERE DOF.NUM_DOC>0 AND ISNULL(DOF.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                SQL.AppendLine("	UNION");
                SQL.AppendLine("	SELECT NOTF.RFC, NOTF.ORIGEN,NOTF.ESTATUSINVESTIGACIONGENERAL, NOTF.USUARIOCAMBIOESTATUSGENERAL FROM " + RFCSN69B + " NOTF");
                SQL.AppendLine("	WHERE NOTF.NUM_DOC>0 AND ISNULL(NOTF.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                SQL.AppendLine("");
                SQL.AppendLine("	/**************************************************************SECCION SAT****************************************************************************/");
                SQL.AppendLine("	/*VALIDAR Y ESTNDARIZAR RFCS CON UNA SOLA FECHA*/");
                // The #RESULT_I_ rows have no NUM_DOC filter, so every row in them counts.
                SQL.AppendLine("	INSERT INTO #FECHAS");
                SQL.AppendLine("	SELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFOSATPRESUNTO),0,'' FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%PRESUNTO%' AND LN.INFOSATPRESUNTO NOT LIKE '%//%'");
                SQL.AppendLine("	UNION");
                SQL.AppendLine("	SELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFODEFINITIVO),0,'' FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%DEFINITIVO%' AND LN.INFODEFINITIVO NOT LIKE '%//%'");
                SQL.AppendLine("	UNION");
                SQL.AppendLine("	SELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFOSENTENCIAFAVORABLE),0,'' FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%SENTENCIA FAVORABLE%' AND LN.INFOSENTENCIAFAVORABLE NOT LIKE '%//%'");
                SQL.AppendLine("	UNION");
                SQL.AppendLine("	SELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFODESVIRTUARON),0,'' FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%DESVIRTUADO%' AND LN.INFODESVIRTUARON NOT LIKE '%//%'");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*VALIDAR Y ESTANDARIZAS RFCS CON MAS DE UNA FECHA*/");
                SQL.AppendLine("	DECLARE #CURSOR_FECHAS CURSOR FOR  ");
                SQL.AppendLine("		SELECT LN.RFC, LN.TIPO,LN.INFOSATPRESUNTO FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%PRESUNTO%' AND LN.INFOSATPRESUNTO LIKE '%//%'");
                SQL.AppendLine("		UNION");
                SQL.AppendLine("		SELECT LN.RFC, LN.TIPO,LN.INFODEFINITIVO FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%DEFINITIVO%' AND LN.INFODEFINITIVO LIKE '%//%'");
                SQL.AppendLine("		UNION");
                SQL.AppendLine("		SELECT LN.RFC, LN.TIPO,LN.INFOSENTENCIAFAVORABLE FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%SENTENCIA FAVORABLE%' AND LN.INFOSENTENCIAFAVORABLE LIKE '%//%'");
                SQL.AppendLine("		UNION");
                SQL.AppendLine("		SELECT LN.RFC, LN.TIPO,LN.INFODESVIRTUARON FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%DESVIRTUADO%' AND LN.INFODESVIRTUARON LIKE '%//%'");
                SQL.AppendLine("	OPEN #CURSOR_FECHAS ");
                SQL.AppendLine("	FETCH NEXT FROM #CURSOR_FECHAS INTO @RFC,@TIPO,@FECHA ");
                SQL.AppendLine("	IF @@FETCH_STATUS <> 0 ");
                SQL.AppendLine("	    PRINT '         <<NONE>>' ");
                SQL.AppendLine("	WHILE @@FETCH_STATUS = 0 ");
                SQL.AppendLine("	BEGIN");
                SQL.AppendLine("		INSERT INTO #FECHAS ");
                SQL.AppendLine("		SELECT @RFC,@TIPO,[DBO].[FN_NEWDATELN](VALUE),1,'' FROM [DBO].UTILFN_SPLIT(@FECHA,'//')");
                SQL.AppendLine("	");
                SQL.AppendLine("		FETCH NEXT FROM #CURSOR_FECHAS INTO @RFC,@TIPO,@FECHA");
                SQL.AppendLine("		END ");
                SQL.AppendLine("	CLOSE #CURSOR_FECHAS ");
                SQL.AppendLine("	DEALLOCATE #CURSOR_FECHAS ");
                SQL.AppendLine("");
                SQL.AppendLine("	/*INSERTAR Y AGRUPAR RFC Y TIPO DUPLICADOS POR TENER 2 FECHAS DIFERENTES */");
                SQL.AppendLine("	INSERT INTO #TIPO_DUPLICADO");
                SQL.AppendLine("	SELECT RFC, TIPO FROM #FECHAS WHERE FECHASEXTRAS =1 GROUP BY RFC,TIPO");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*INSERTAR RFCS SIN FECHAS DOBLES*/");
                SQL.AppendLine("	INSERT INTO #TIPO_DUPLICADO");
                SQL.AppendLine("	SELECT RFC,TIPO  FROM #FECHAS WHERE FECHASEXTRAS <>1");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*INSERTAR RFC Y TIPOS DUPLICADOS*/");
                SQL.AppendLine("	INSERT INTO #TIPO_DUPLICADO2");
                SQL.AppendLine("	SELECT RFC,TIPO FROM #TIPO_DUPLICADO GROUP BY RFC,TIPO HAVING COUNT(TIPO)>1");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*OBTENER LA ULTIMA FECHA*/");
                SQL.AppendLine("	INSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA) ");
                // Unlike the rebuild procedure there is no DISTINCT, so identical RFC, type and
                // date rows from #FECHAS each produce a summary row.
                SQL.AppendLine("	SELECT F1.RFC, F1.TIPO, F1.FECHA FROM #FECHAS F1");
                SQL.AppendLine("	INNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                SQL.AppendLine("	ON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*ACTUALIZAR DATOS FALTANTES*/");
                SQL.AppendLine("	UPDATE F SET F.RAZONSOCIAL = A69B.RAZONSOCIAL, F.ORIGEN = A69B.ORIGEN /*, F.ESTATUSINVESTIGACIONGENERAL = A69B.ESTATUSINVESTIGACIONGENERAL , F.USUARIOCAMBIOESTATUSGENERAL  = A69B.USUARIOCAMBIOESTATUSGENERAL */ ");
                SQL.AppendLine("	FROM #FECHAS_REALES F");
                SQL.AppendLine("	INNER JOIN  #RESULT_I_SAT69B A69B ON F.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT ");
                SQL.AppendLine("	");
                SQL.AppendLine("	INSERT INTO #RESUMEN ");
                // Empty DOF and notification types are written as 'RFC SIN INCIDENCIAS', and
                // WARNING_RES starts at 0 until it is recalculated below.
                SQL.AppendLine("	SELECT RFC, RAZONSOCIAL , ORIGEN ,ESTATUSINVESTIGACIONGENERAL ,USUARIOCAMBIOESTATUSGENERAL ,1, TIPO, FECHA,0,'RFC SIN INCIDENCIAS',NULL,'', 0,'RFC SIN INCIDENCIAS',NULL,'',0 FROM #FECHAS_REALES");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*ACTUALIZAR ADVERTENCIA DE RFC CON 2 FECHA EN EL MISMO REGISTRO*/");
                SQL.AppendLine("	UPDATE R SET R.ADVERTENCIA = 'EL RFC CONTIENE 2 O MAS FECHAS DENTRO DE UN SOLO REGISTRO.'");
                SQL.AppendLine("	FROM #RESUMEN R");
                SQL.AppendLine("	INNER JOIN #FECHAS F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                SQL.AppendLine("	WHERE F.FECHASEXTRAS = 1 ");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*ACTUALIZAR ADVERTENCIA DE RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.*/");
                SQL.AppendLine("	UPDATE R SET R.ADVERTENCIA =");
                SQL.AppendLine("	CASE WHEN ISNULL(R.ADVERTENCIA,'') = '' THEN 'EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                SQL.AppendLine("		 WHEN ISNULL(R.ADVERTENCIA,'')<> '' THEN R.ADVERTENCIA + '| EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                SQL.AppendLine("	END");
                SQL.AppendLine("	FROM #RESUMEN R");
                SQL.AppendLine("	INNER JOIN #TIPO_DUPLICADO2 F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                SQL.AppendLine("	/***************************************************************************************************************************************/");
                SQL.AppendLine("	/*************************************************************SECCION DOF (DIARIO OFICIAL DE LA FEDERACION)**************************************************************************/");
                SQL.AppendLine("	DELETE FROM #FECHAS");
                SQL.AppendLine("	DELETE FROM #FECHAS_REALES");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*VALIDAR RFCS CON UNA SOLA FECHA*/");
                SQL.AppendLine("	INSERT INTO #FECHAS ");
                // Here DOF dates go through FN_NEWDATELN, not fn_FECHAFORMATEADA, and rows without
                // a publication date are skipped before MAX is taken.
                SQL.AppendLine("	SELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.FECHADEPUBLICACION),0,[DBO].FN_DIFFERENCEDATEDOF(LN.FECHADEPUBLICACION, LN.TIPO) FROM #RESULT_I_DOF69B LN WHERE LN.FECHADEPUBLICACION IS NOT NULL");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*OBTENER LA ULTIMA FECHA*/");
                SQL.AppendLine("	INSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA,DIAS_RESTANTES) ");
                SQL.AppendLine("	SELECT F1.RFC, F1.TIPO, F1.FECHA,F1.DIAS_RESTANTES FROM #FECHAS F1");
                SQL.AppendLine("	INNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                SQL.AppendLine("	ON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                SQL.AppendLine("	");
                SQL.AppendLine("	UPDATE F SET F.RAZONSOCIAL = DOF.RAZONSOCIAL, F.ORIGEN = DOF.ORIGEN --, F.ESTATUSINVESTIGACIONGENERAL = DOF.ESTATUSINVESTIGACIONGENERAL , F.USUARIOCAMBIOESTATUSGENERAL  = DOF.USUARIOCAMBIOESTATUSGENERAL  ");
                SQL.AppendLine("	FROM #FECHAS_REALES F");
                SQL.AppendLine("	INNER JOIN #RESULT_I_DOF69B DOF ON F.RFC COLLATE DATABASE_DEFAULT = DOF.RFC COLLATE DATABASE_DEFAULT ");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*INSERTAR RFC FALTANTES*/");
                SQL.AppendLine("	INSERT INTO #RESUMEN (RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA)");
                SQL.AppendLine("	SELECT T2.RFC ,T2.RAZONSOCIAL, T2.ORIGEN, T2.ESTATUSINVESTIGACIONGENERAL , T2.USUARIOCAMBIOESTATUSGENERAL ,0,'',NULL,1 ,UPPER(T2.TIPO) ,T2.FECHA,T2.DIAS_RESTANTES,0,'',NULL,''");
                SQL.AppendLine("	FROM #FECHAS_REALES T2");
                SQL.AppendLine("	LEFT JOIN  #RESUMEN R1 ON R1.RFC COLLATE DATABASE_DEFAULT=T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("	WHERE R1.RFC COLLATE DATABASE_DEFAULT IS NULL");
                SQL.AppendLine("	");
                SQL.AppendLine("	UPDATE R SET R.DOF = 1, R.FECHA_DOF = F.FECHA , R.TIPODOF = UPPER(F.TIPO), R.DIAS_RESTANTES = F.DIAS_RESTANTES ");
                SQL.AppendLine("	FROM #RESUMEN R");
                SQL.AppendLine("	INNER JOIN #FECHAS_REALES F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                SQL.AppendLine("	/***********************************************************************************************************************************************************/");
                SQL.AppendLine("	/*************************************************************SECCION NOTIFICACIONES**************************************************************************/");
                SQL.AppendLine("	DELETE FROM #FECHAS");
                SQL.AppendLine("	DELETE FROM #FECHAS_REALES");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*VALIDAR RFCS CON UNA SOLA FECHA*/");
                SQL.AppendLine("	INSERT INTO #FECHAS");
                // Notification rows without a publication date are also skipped, so they cannot
                // add an RFC with a NULL date.
                SQL.AppendLine("	SELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.FECHADEPUBLICACION),0,'' FROM #RESULT_I_NOT69B LN  WHERE LN.FECHADEPUBLICACION IS NOT NULL");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*OBTENER LA ULTIMA FECHA*/");
                SQL.AppendLine("	INSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA) ");
                SQL.AppendLine("	SELECT F1.RFC, F1.TIPO, F1.FECHA FROM #FECHAS F1");
                SQL.AppendLine("	INNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                SQL.AppendLine("	ON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                SQL.AppendLine("	");
                SQL.AppendLine("	UPDATE F SET F.RAZONSOCIAL = DOF.RAZONSOCIAL, F.ORIGEN = DOF.ORIGEN");
                SQL.AppendLine("	FROM #FECHAS_REALES F");
                SQL.AppendLine("	INNER JOIN  #RESULT_I_NOT69B DOF ON F.RFC COLLATE DATABASE_DEFAULT = DOF.RFC COLLATE DATABASE_DEFAULT ");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*INSERTAR RFC FALTANTES*/");
                SQL.AppendLine("	INSERT INTO #RESUMEN (RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA)");
                SQL.AppendLine("	SELECT T2.RFC ,T2.RAZONSOCIAL, T2.ORIGEN, T2.ESTATUSINVESTIGACIONGENERAL , T2.USUARIOCAMBIOESTATUSGENERAL ,0,'',NULL,0,'',NULL,0,'' ,UPPER(T2.TIPO) ,T2.FECHA,''    ");
                SQL.AppendLine("	FROM #FECHAS_REALES T2");
                SQL.AppendLine("	LEFT JOIN  #RESUMEN R1 ON R1.RFC COLLATE DATABASE_DEFAULT=T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("	WHERE R1.RFC COLLATE DATABASE_DEFAULT IS NULL");
                SQL.AppendLine("	");
                SQL.AppendLine("	UPDATE R SET R.NOTIFICACIONES = 1, R.FECHA_NOTIFICACION = F.FECHA , R.TIPONOTIFICACION  = UPPER(F.TIPO)");
                SQL.AppendLine("	FROM #RESUMEN R");
                SQL.AppendLine("	INNER JOIN #FECHAS_REALES F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                SQL.AppendLine("	/******************************************************************************************************************************************************************/");
                SQL.AppendLine("");
                SQL.AppendLine("	/******************************************************************************************************************************************************************/");
                SQL.AppendLine("	/*ACTUALIZAR ESTATUS GENERAL Y USUARIO CAMBIO ESTATUS GENERAL*/");
                // Applied after all three sections, so every row for an RFC, whatever section
                // created it, takes the status found in the stored tables.
                SQL.AppendLine("	UPDATE  T1 	SET T1.ESTATUSINVESTIGACIONGENERAL = T2.ESTATUS, T1.USUARIOCAMBIOESTATUSGENERAL = T2.CAMBIO_ESTATUS FROM #RESUMEN T1");
                SQL.AppendLine("	INNER JOIN #ESTATUSGENERAL T2 	ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("	WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("");
                // Recalculated once after the warnings are final; the RFCs added below set
                // WARNING_RES to 0 themselves.
                SQL.AppendLine("	UPDATE #RESUMEN SET WARNING_RES =CASE WHEN ADVERTENCIA<>'' THEN 1 ELSE 0 END");
                SQL.AppendLine("	IF (@ORIGEN=0) BEGIN");
                SQL.AppendLine("		INSERT INTO #RFCTMP");
                SQL.AppendLine("		SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("		INNER JOIN " + ECLIENT + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("");
                SQL.AppendLine("		INSERT INTO #RFCTMP");
                SQL.AppendLine("		SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("		INNER JOIN " + ESUPPLIER + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("	END ELSE BEGIN");
                SQL.AppendLine("		IF (@ORIGEN=1) BEGIN");
                SQL.AppendLine("			INSERT INTO #RFCTMP");
                SQL.AppendLine("			SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("			INNER JOIN " + ESUPPLIER + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("		END ELSE BEGIN");
                SQL.AppendLine("			IF (@ORIGEN=2) BEGIN");
                SQL.AppendLine("				INSERT INTO #RFCTMP");
                SQL.AppendLine("				SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("				INNER JOIN " + ECLIENT + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("			END");
                SQL.AppendLine("		END");
                SQL.AppendLine("	END");
                SQL.AppendLine("");
                // RFCs in #RFCS that are neither a live client nor a live supplier are still
                // added, with NULL origin and name, so every requested RFC appears in the result.
                SQL.AppendLine("	INSERT INTO #RFCTMP(RFC)");
                SQL.AppendLine("	SELECT DISTINCT T1.RFC 	FROM #RFCS T1");
                SQL.AppendLine("	LEFT JOIN #RFCTMP T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("	WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                SQL.AppendLine("");
                // DISTINCT over RFC, name and origin keeps one row per origin, so an RFC that is
                // both client and supplier still appears twice.
                SQL.AppendLine("	INSERT INTO #RESUMEN (RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA, WARNING_RES )");
                SQL.AppendLine("	SELECT DISTINCT T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'','',0,'RFC SIN INCIDENCIAS',NULL,0,'RFC SIN INCIDENCIAS',NULL,'',0,'RFC SIN INCIDENCIAS',NULL,'',0");
                SQL.AppendLine("	FROM #RFCTMP T1 ");
                SQL.AppendLine("	LEFT JOIN #RESUMEN T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("	WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                SQL.AppendLine("");
                SQL.AppendLine("END");
                SQL.AppendLine("");
                // Returns every #RESUMEN column under its table name, without the header aliases
                // the general script uses.
                SQL.AppendLine("SELECT * FROM #RESUMEN");
                SQL.AppendLine("");
                SQL.AppendLine("DROP TABLE #RESUMEN");
                SQL.AppendLine("DROP TABLE #FECHAS");
                SQL.AppendLine("DROP TABLE #FECHAS_REALES");
                SQL.AppendLine("DROP TABLE #TIPO_DUPLICADO");
                SQL.AppendLine("DROP TABLE #TIPO_DUPLICADO2");
                SQL.AppendLine("DROP TABLE #ESTATUSGENERAL");
                SQL.AppendLine("DROP TABLE #RFCTMP");



                return SQL.ToString();
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsLoadResumenIndividual69B: " + Ex.Message);
            }

        }

        /// <summary>
        /// Same call as LoadGridResumenA69B, but both enum values are converted to int before being
        /// passed.
        /// </summary>
        public DataTable LoadGridResumenIndividualA69B(string procedureName, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                DataTable tmpTable;

                Hashtable Paramters = new Hashtable();
                Paramters.Add("@VERIFICAR", Convert.ToInt32(Verificar));
                Paramters.Add("@ORIGEN", Convert.ToInt32(Origen));

                tmpTable = SqlHelper.GetTableFromStoredProcedure(procedureName, Paramters, Connection);

                return tmpTable;
            }
            catch (Exception Ex)
            {
                throw new Exception(string.Format("LoadGridResumenIndividualA69B: {0}", Ex.Message));
            }
        }

        #endregion

        #region ResumenIndividual69B

        public string ScriptsNewRFCsResumenA69B()
        {
            try
            {
                // Builds its own CLS_MAESTRA from the current ConnectionString and reassigns the
                // HeaderTableName field, so this method follows connection changes made after
                // construction.
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);

                string RFCSN = MaestraDal.GetHeaderTableName("RFCS_Notificados_LN");
                string TLNART69 = MaestraDal.GetHeaderTableName("RFCArticulo69");
                string RFCSA69B = MaestraDal.GetHeaderTableName("RFCArticulo69B");
                string RFCSDOF69B = MaestraDal.GetHeaderTableName("RFCDOF69B");
                string RFCSN69B = MaestraDal.GetHeaderTableName("RFCNotificaciones69B");

                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("DECLARE @FECHAACTUAL AS DATETIME");
                SQL.AppendLine("DECLARE @FECHAINICIAL DATETIME");
                SQL.AppendLine("DECLARE @FECHAVERIFICACION DATETIME");
                SQL.AppendLine("DECLARE @CVE_BLOQ INTEGER");

                SQL.AppendLine("");
                SQL.AppendLine("SET @FECHAACTUAL= GETDATE()");
                // Midnight is taken off both ends further down: with @RANGO 7, rows whose FHA_ALTA
                // day falls from seven days before today through today count, whatever their time
                // of day.
                SQL.AppendLine("SET @FECHAINICIAL =DATEADD(DAY,-(@RANGO),@FECHAACTUAL)");
                SQL.AppendLine("SET @FECHAVERIFICACION = GETDATE()");
                SQL.AppendLine("SET @CVE_BLOQ = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCS_Notificados_LN' AND ESTATUS='A' )");
                SQL.AppendLine("");
                SQL.AppendLine("CREATE TABLE #RESUMEN(ID NUMERIC(9, 0),RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50),ESTATUSINVESTIGACIONGENERAL NVARCHAR (500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR (50), DOF BIT, TIPODOF NVARCHAR(1000), NOTIFICACIONES BIT, TIPONOTIFICACION NVARCHAR(1000), SAT BIT, TIPOSAT NVARCHAR(1000))");
                SQL.AppendLine("CREATE TABLE #TMP (RFC NVARCHAR(50), ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50))");
                SQL.AppendLine("CREATE TABLE #NOT (RFC NVARCHAR(50), TIPO NVARCHAR(50), ARTICULO NVARCHAR(50), NOTIFICADO BIT, DOCUMENTOID FLOAT,FHA_ALTA_RFC DATETIME)");
                SQL.AppendLine("");
                // Snapshot of the live notification records, matched below by RFC, type, article
                // code and source NUM_DOC.
                SQL.AppendLine("INSERT INTO #NOT");
                SQL.AppendLine("SELECT RFC,TIPO,ARTICULO,NOTIFICADO,DOCUMENTOID,FHA_ALTA_RFC FROM "+RFCSN+" WHERE NUM_DOC >0");
                SQL.AppendLine("");
                // The first branch of each pair takes source rows created in the date range that
                // have no notification record at all. The second takes rows of any age whose
                // notification record exists but has NOTIFICADO 0 or NULL.
                SQL.AppendLine("INSERT INTO #TMP");
                SQL.AppendLine("SELECT DISTINCT A.RFC, ISNULL(A.ESTATUSINVESTIGACIONGENERAL,''),ISNULL(A.USUARIOCAMBIOESTATUSGENERAL,'')");
                SQL.AppendLine("FROM "+ RFCSA69B + " A");
                SQL.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69B' AND N.DOCUMENTOID = A.NUM_DOC");
                SQL.AppendLine("WHERE A.NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, A.FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                SQL.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT  IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT  IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT  IS NULL AND N.DOCUMENTOID  IS NULL");
                SQL.AppendLine("UNION");
                SQL.AppendLine("SELECT DISTINCT A.RFC, ISNULL(A.ESTATUSINVESTIGACIONGENERAL,''),ISNULL(A.USUARIOCAMBIOESTATUSGENERAL,'')");
                SQL.AppendLine("FROM " + RFCSA69B + " A");
                SQL.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69B' AND N.DOCUMENTOID = A.NUM_DOC ");
                SQL.AppendLine("WHERE A.NUM_DOC >0 ");
                SQL.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69B' AND N.DOCUMENTOID = A.NUM_DOC  AND ISNULL(N.NOTIFICADO,0)=0");
                SQL.AppendLine("UNION");
                SQL.AppendLine("SELECT DISTINCT A.RFC, ISNULL(A.ESTATUSINVESTIGACIONGENERAL,''),ISNULL(A.USUARIOCAMBIOESTATUSGENERAL,'')");
                SQL.AppendLine("FROM " + RFCSDOF69B + " A");
                // DOF rows are matched under article code 'DOFA69B', SAT rows under 'A69B' and
                // notification rows under 'NOTA69B', so one RFC can be pending under one code and
                // notified under another.
                SQL.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'DOFA69B' AND N.DOCUMENTOID = A.NUM_DOC ");
                SQL.AppendLine("WHERE A.NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, A.FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                SQL.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT  IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT  IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT  IS NULL AND N.DOCUMENTOID  IS NULL");
                SQL.AppendLine("UNION");
                SQL.AppendLine("SELECT DISTINCT A.RFC, ISNULL(A.ESTATUSINVESTIGACIONGENERAL,''),ISNULL(A.USUARIOCAMBIOESTATUSGENERAL,'')");
                SQL.AppendLine("FROM " + RFCSDOF69B + " A");
                SQL.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'DOFA69B' AND N.DOCUMENTOID = A.NUM_DOC ");
                SQL.AppendLine("WHERE A.NUM_DOC >0 ");
                SQL.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'DOFA69B' AND N.DOCUMENTOID = A.NUM_DOC  AND ISNULL(N.NOTIFICADO,0)=0");
                SQL.AppendLine("UNION");
                SQL.AppendLine("SELECT DISTINCT A.RFC, ISNULL(A.ESTATUSINVESTIGACIONGENERAL,''),ISNULL(A.USUARIOCAMBIOESTATUSGENERAL,'')");
                SQL.AppendLine("FROM " + RFCSN69B + " A");
                SQL.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'NOTA69B' AND N.DOCUMENTOID = A.NUM_DOC");
                SQL.AppendLine("WHERE A.NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, A.FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                SQL.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT  IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT  IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT  IS NULL AND N.DOCUMENTOID  IS NULL");
                SQL.AppendLine("UNION");
                SQL.AppendLine("SELECT DISTINCT A.RFC, ISNULL(A.ESTATUSINVESTIGACIONGENERAL,''),ISNULL(A.USUARIOCAMBIOESTATUSGENERAL,'')");
                SQL.AppendLine("FROM " + RFCSN69B + " A");
                SQL.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'NOTA69B' AND N.DOCUMENTOID = A.NUM_DOC ");
                SQL.AppendLine("WHERE A.NUM_DOC >0 ");
                SQL.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'NOTA69B' AND N.DOCUMENTOID = A.NUM_DOC  AND ISNULL(N.NOTIFICADO,0)=0");
                SQL.AppendLine("");
                // Although written as LEFT OUTER JOIN, the WHERE equality keeps only live summary
                // rows whose RFC is in #TMP. The status columns come from #TMP, and an RFC with
                // several status rows there produces several output rows.
                SQL.AppendLine("INSERT INTO #RESUMEN");
                SQL.AppendLine("SELECT  R.NUM_DOC,R.RFC, R.RAZONSOCIAL,R.ORIGEN, T.ESTATUSINVESTIGACIONGENERAL ,T.USUARIOCAMBIOESTATUSGENERAL ,R.DOF ,R.TIPODOF ,R.NOTIFICACIONES ,R.TIPONOTIFICACION ,R.SAT, R.TIPOSAT ");
                SQL.AppendLine("FROM "+HeaderTableName +" R");
                SQL.AppendLine("LEFT OUTER JOIN #TMP T ON T.RFC COLLATE DATABASE_DEFAULT = R.RFC  COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("WHERE R.NUM_DOC >0 AND T.RFC COLLATE DATABASE_DEFAULT = R.RFC  COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("");
                SQL.AppendLine("SELECT * FROM #RESUMEN");
                SQL.AppendLine("");
                SQL.AppendLine("DROP TABLE #TMP ");
                SQL.AppendLine("DROP TABLE #RESUMEN");
                SQL.AppendLine("DROP TABLE #NOT");

                return SQL.ToString();
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsNewRFCsResumenA69B: " + Ex.Message);
            }


        }

        public DataTable ExecReportNewRFCs(string ReportName, int Rango)
        {
            try
            {
                Core.BusinessLayer.Funciones.Funciones F = new Core.BusinessLayer.Funciones.Funciones();
                if (F.VerifyIfStoredExists("usp_rpt_" + ReportName, ConnectionString))
                {
                    Hashtable Paramters = new Hashtable();
                    Paramters.Add("@RANGO", Rango);
                    Paramters.Add("@USUARIO", LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login);

                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_" + ReportName, Paramters, ConnectionString);
                }

                return null;

            }
            catch (Exception Ex)
            {
                throw new Exception(string.Format("CLS_ResumenGenLNDAL.ExecReportNewRFCs: {0}", Ex.Message));
            }
        }

        /// <summary>
        /// Installs or refreshes the 69B rebuild procedure: the generated text is run as is when
        /// the procedure is absent, and as ALTER when it exists.
        /// </summary>
        public void VerifyProceduresResumenA69B()
        {
            try
            {
                Core.BusinessLayer.Funciones.Funciones db = new Core.BusinessLayer.Funciones.Funciones();
                string SQL = ScriptsResumen69B();

                if (db.VerifyIfStoredExists(ProcedureSummay69B, this.ConnectionString))
                {
                    // String.Replace changes every match, but only the procedure header contains
                    // "CREATE PROCEDURE"; the CREATE TABLE lines inside the body are untouched.
                    SQL = SQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                }

                SqlHelper.ExecuteNonQuery(SQL, this.ConnectionString);

            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.VerifyProceduresResumenA69B: " + Ex.Message); ;
            }
        }

        #endregion

        #region ResumenIndividual69

        /// <summary>
        /// Returns the CREATE PROCEDURE text for the article 69 rebuild. It has one SAT-like
        /// source, keeps the latest date per RFC, flags repeated RFC and type pairs, and writes the
        /// summary and log rows with ARTICULO '69', using the same folio numbering as the 69B
        /// procedure.
        /// </summary>
        public string ScriptsResumen69()
        {
            try
            {
                string ESUPPLIER = MaestraDal.GetHeaderTableName("eSupplier");
                string ECLIENT = MaestraDal.GetHeaderTableName("eClient");
                string RFCS = MaestraDal.GetHeaderTableName("RFCArticulo69");
                string BookName = MaestraDal.GetHeaderTableName("ResumenGenLN");
                string BookNameBitacora = MaestraDal.GetHeaderTableName("BitacoraResumenLN");

                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("CREATE PROCEDURE [dbo].[" + ProcedureSummay69 + "]");
                SQL.AppendLine("	@USUARIO NVARCHAR(50)");
                SQL.AppendLine("AS");
                SQL.AppendLine("BEGIN");
                SQL.AppendLine("");
                SQL.AppendLine("	DECLARE @RFC NVARCHAR(50)");
                SQL.AppendLine("	DECLARE @TIPO NVARCHAR(50)");
                SQL.AppendLine("	DECLARE @FECHA NVARCHAR(500)");
                SQL.AppendLine("	DECLARE @FECHASEXTRAS BIT");
                SQL.AppendLine("	DECLARE @FECHAALTA DATETIME");
                SQL.AppendLine("	DECLARE @CVE_BLOQ INTEGER");
                SQL.AppendLine("	DECLARE @NUM_DOC NUMERIC(9,0)");
                SQL.AppendLine("	DECLARE @CVE_BLOQ_B INTEGER");
                SQL.AppendLine("	");
                SQL.AppendLine("	SET @FECHAALTA= GETDATE()");
                SQL.AppendLine("	SET @CVE_BLOQ  = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='ResumenGenLN' AND ESTATUS='A' )");
                SQL.AppendLine("	SET @CVE_BLOQ_B  = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='BitacoraResumenLN' AND ESTATUS='A' )");
                SQL.AppendLine("");
                SQL.AppendLine("	CREATE TABLE #RESUMEN (RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR(50), ESTATUSINVESTIGACION NVARCHAR(500), USUARIOCAMBIOESTATUS  NVARCHAR(50), SAT BIT, TIPOSAT NVARCHAR(50), FECHA_SAT DATETIME, ADVERTENCIA NVARCHAR(MAX))");
                SQL.AppendLine("	CREATE TABLE #FECHAS (RFC NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME,FECHASEXTRAS BIT)");
                SQL.AppendLine("	CREATE TABLE #FECHAS_REALES (RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50),ESTATUSINVESTIGACION NVARCHAR(500), USUARIOCAMBIOESTATUS  NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME)");
                SQL.AppendLine("	CREATE TABLE #TIPO_DUPLICADO(RFC NVARCHAR(50), TIPO NVARCHAR(50))");
                SQL.AppendLine("	");
                SQL.AppendLine("	/**************************************************************SECCION SAT****************************************************************************/");
                SQL.AppendLine("	/*VALIDAR Y ESTNDARIZAR RFCS CON UNA SOLA FECHA*/");
                SQL.AppendLine("	INSERT INTO #FECHAS");
                // Dates are read directly from FechaInicialCorregida; there is no text conversion
                // or '//' splitting, so FECHASEXTRAS is always 0 here.
                SQL.AppendLine("	SELECT LN.RFC,LN.Tipo,LN.FechaInicialCorregida,0 FROM "+RFCS+" LN WHERE NUM_DOC >0");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*INSERTAR RFC Y TIPOS DUPLICADOS*/");
                SQL.AppendLine("	INSERT INTO #TIPO_DUPLICADO");
                // Any RFC and type pair seen in two or more live rows is flagged; for example, two
                // records of the same type with different dates.
                SQL.AppendLine("	SELECT RFC,TIPO FROM #FECHAS GROUP BY RFC,TIPO HAVING COUNT(TIPO)>1");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*OBTENER LA ULTIMA FECHA*/");
                // As in 69B, ties on the latest date keep one row per type, and RFCs whose dates
                // are all NULL are dropped.
                SQL.AppendLine("	INSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA) ");
                SQL.AppendLine("	SELECT DISTINCT F1.RFC, F1.TIPO, F1.FECHA FROM #FECHAS F1");
                SQL.AppendLine("	INNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                SQL.AppendLine("	ON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*ACTUALIZAR DATOS FALTANTES*/");
                SQL.AppendLine("	UPDATE F SET F.RAZONSOCIAL = A69.RAZONSOCIAL, F.ORIGEN = A69.ORIGEN ");
                SQL.AppendLine("	FROM #FECHAS_REALES F");
                SQL.AppendLine("	INNER JOIN  "+RFCS+" A69 ON F.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                SQL.AppendLine("	WHERE A69.NUM_DOC >0 ");
                SQL.AppendLine("	");
                SQL.AppendLine("	INSERT INTO #RESUMEN ");
                // ESTATUSINVESTIGACION and USUARIOCAMBIOESTATUS are never filled in
                // #FECHAS_REALES, so they arrive here as NULL.
                SQL.AppendLine("	SELECT RFC, RAZONSOCIAL , ORIGEN ,ESTATUSINVESTIGACION ,USUARIOCAMBIOESTATUS ,1, TIPO, FECHA,''  FROM #FECHAS_REALES");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*ACTUALIZAR ADVERTENCIA DE RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.*/");
                SQL.AppendLine("	UPDATE R SET R.ADVERTENCIA =");
                SQL.AppendLine("	CASE WHEN ISNULL(R.ADVERTENCIA,'') = '' THEN 'EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                SQL.AppendLine("		 WHEN ISNULL(R.ADVERTENCIA,'')<> '' THEN R.ADVERTENCIA + '| EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                SQL.AppendLine("	END");
                SQL.AppendLine("	FROM #RESUMEN R");
                SQL.AppendLine("	INNER JOIN #TIPO_DUPLICADO F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                SQL.AppendLine("	/***************************************************************************************************************************************/");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*VACIAR BOOK DE RESUMEN*/");
                // Only article 69 rows are removed, leaving the 69B summary in the same table.
                SQL.AppendLine("	DELETE FROM " + BookName+" WHERE ARTICULO='69'");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*INSERTAR NUEVO RESUMEN*/");
                SQL.AppendLine("	INSERT INTO " + BookName + "(CVE_BLOQ,FHA_ALTA,USUARIO,NUM_DOC,RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA,ARTICULO)");
                // DOF, notification and DIAS_RESTANTES columns are written as fixed empty values,
                // because article 69 has only the SAT part.
                SQL.AppendLine("	SELECT @CVE_BLOQ, @FECHAALTA,@USUARIO,NULL,RFC,RAZONSOCIAL,ORIGEN,ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS ,SAT , TIPOSAT , FECHA_SAT , 0 , '' , NULL, 0, 0, '', NULL, ADVERTENCIA,'69' FROM #RESUMEN");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*ACTUALIZAR NUM_DOC DEL BOOK RESUMEN*/");
                SQL.AppendLine("	SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ AND ESTATUS='A')-1)");
                // Same folio idiom as the 69B procedure: this run's NULL-numbered rows get
                // consecutive numbers starting at the current FOL_ACT of the block.
                SQL.AppendLine("	UPDATE " + BookName + "  SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAALTA OPTION(MAXDOP 1);");
                SQL.AppendLine("	UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ;");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*INSERTAR NUEVO RESUMEN EN BITACORA*/");
                SQL.AppendLine("	INSERT INTO " + BookNameBitacora + "(CVE_BLOQ,FHA_ALTA,USUARIO,NUM_DOC,RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA,ARTICULO)");
                SQL.AppendLine("	SELECT @CVE_BLOQ_B, @FECHAALTA,@USUARIO,NULL,RFC,RAZONSOCIAL,ORIGEN,ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS ,SAT , TIPOSAT , FECHA_SAT , 0 , '' , NULL, 0, 0, '', NULL, ADVERTENCIA,'69' FROM #RESUMEN");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*ACTUALIZAR NUM_DOC DEL BOOK BITACORA RESUMEN*/");
                SQL.AppendLine("	SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ_B AND ESTATUS='A')-1)");
                SQL.AppendLine("	UPDATE " + BookNameBitacora + "  SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAALTA OPTION(MAXDOP 1);");
                SQL.AppendLine("	UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ_B;");
                SQL.AppendLine("	");
                SQL.AppendLine("	DROP TABLE #RESUMEN");
                SQL.AppendLine("	DROP TABLE #FECHAS");
                SQL.AppendLine("	DROP TABLE #FECHAS_REALES");
                SQL.AppendLine("	DROP TABLE #TIPO_DUPLICADO");
                SQL.AppendLine("END");
                

                return SQL.ToString();
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsResumen69: " + Ex.Message);
            }
        }

        /// <summary>
        /// Same install step as VerifyProceduresResumenA69B, for the procedure named in
        /// ProcedureSummay69.
        /// </summary>
        public void VerifyProceduresResumenA69()
        {
            try
            {
                Core.BusinessLayer.Funciones.Funciones db = new Core.BusinessLayer.Funciones.Funciones();
                string SQL = ScriptsResumen69();

                if (db.VerifyIfStoredExists(ProcedureSummay69, this.ConnectionString))
                {
                    SQL = SQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                }

                SqlHelper.ExecuteNonQuery(SQL, this.ConnectionString);

            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.VerifyProceduresResumenA69: " + Ex.Message); ;
            }
        }

        public DataTable ExecuteNewSummary69(SqlConnection Connection)
        {
            try
            {
                DataTable tmpTable;

                Hashtable Paramters = new Hashtable();
                Paramters.Add("@USUARIO", LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login);

                tmpTable = SqlHelper.GetTableFromStoredProcedure(ProcedureSummay69, Paramters, Connection);

                return tmpTable;
            }
            catch (Exception Ex)
            {
                throw new Exception(string.Format("ExecuteNewSummary69: {0}", Ex.Message));
            }
        }

        #endregion

        #region ResumenGeneral69

        public string ScriptsLoadResumenGeneral69()
        {
            try
            {
                string ESUPPLIER = MaestraDal.GetHeaderTableName("eSupplier");
                string ECLIENT = MaestraDal.GetHeaderTableName("eClient");
                string RFCS = MaestraDal.GetHeaderTableName("RFCArticulo69");
                string BookName = MaestraDal.GetHeaderTableName("ResumenGenLN");

                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                SQL.AppendLine("");
                SQL.AppendLine("/*");
                SQL.AppendLine("@VERIFICAR");
                SQL.AppendLine("0= VERIFICACION");
                SQL.AppendLine("1= CARGAR GRID INICIO");
                SQL.AppendLine("*/");
                SQL.AppendLine("/*");
                SQL.AppendLine("@ORIGEN");
                SQL.AppendLine("0 - CLIENTES Y PROVEEDORES");
                SQL.AppendLine("1 - PROVEEDORES");
                SQL.AppendLine("2 -CLIENTES");
                SQL.AppendLine("*/");
                SQL.AppendLine("");
                SQL.AppendLine("SET @SQL=''");
                SQL.AppendLine("");
                SQL.AppendLine("CREATE TABLE #RESUMEN (RFC NVARCHAR(50), RAZON_SOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR(50), ESTATUSINVESTIGACION NVARCHAR(500), USUARIOCAMBIOESTATUS NVARCHAR(50), SAT BIT, TIPOSAT NVARCHAR(50), FECHA_SAT DATETIME, ADVERTENCIA NVARCHAR(MAX), WARNING_RES BIT)");
                SQL.AppendLine("CREATE TABLE #ESTATUSGENERAL (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), ESTATUS NVARCHAR(500), CAMBIO_ESTATUS NVARCHAR(50))");
                SQL.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX))");
                SQL.AppendLine("");
                SQL.AppendLine("INSERT INTO #ESTATUSGENERAL");
                SQL.AppendLine("SELECT SAT.RFC, SAT.ORIGEN, SAT.ESTATUSINVESTIGACION,SAT.USUARIOCAMBIOESTATUS FROM "+RFCS+" SAT");
                SQL.AppendLine("WHERE SAT.NUM_DOC>0 AND ISNULL(SAT.ESTATUSINVESTIGACION,'')<>''");
                SQL.AppendLine("");
                SQL.AppendLine("INSERT INTO #RESUMEN ");
                // Stored columns are read by their general names into this #RESUMEN's shorter
                // ESTATUSINVESTIGACION and USUARIOCAMBIOESTATUS columns, matched by position.
                SQL.AppendLine("SELECT RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL, SAT, CASE WHEN ISNULL(TIPOSAT,'')<>'' THEN TIPOSAT ELSE 'RFC SIN INCIDENCIAS' END,Fecha_SAT,  ADVERTENCIA,CASE WHEN ADVERTENCIA<>'' THEN 1 ELSE 0 END FROM " + BookName + " WHERE NUM_DOC > 0 AND ARTICULO = '69'");
                SQL.AppendLine("");
                SQL.AppendLine("UPDATE  T1");
                SQL.AppendLine("SET T1.ESTATUSINVESTIGACION = T2.ESTATUS, T1.USUARIOCAMBIOESTATUS = T2.CAMBIO_ESTATUS  FROM #RESUMEN T1");
                SQL.AppendLine("INNER JOIN #ESTATUSGENERAL T2");
                SQL.AppendLine("ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("");
                // The same @ORIGEN branches as the 69B general script; an RFC found in both tables
                // under @ORIGEN 0 is added once per origin.
                SQL.AppendLine("IF (@VERIFICAR =0) BEGIN");
                SQL.AppendLine("	IF (@ORIGEN=0) BEGIN");
                SQL.AppendLine("		INSERT INTO #RFCTMP");
                SQL.AppendLine("		SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("		INNER JOIN " + ECLIENT + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("");
                SQL.AppendLine("		INSERT INTO #RFCTMP");
                SQL.AppendLine("		SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("		INNER JOIN " + ESUPPLIER + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("	END ELSE BEGIN");
                SQL.AppendLine("		IF (@ORIGEN=1) BEGIN");
                SQL.AppendLine("			INSERT INTO #RFCTMP");
                SQL.AppendLine("			SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("			INNER JOIN " + ESUPPLIER + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("		END ELSE BEGIN");
                SQL.AppendLine("			IF (@ORIGEN=2) BEGIN");
                SQL.AppendLine("				INSERT INTO #RFCTMP");
                SQL.AppendLine("				SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("				INNER JOIN " + ECLIENT + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("			END");
                SQL.AppendLine("		END");
                SQL.AppendLine("	END");
                SQL.AppendLine("");

                SQL.AppendLine("	INSERT INTO #RESUMEN (RFC, RAZON_SOCIAL, ORIGEN, ESTATUSINVESTIGACION, USUARIOCAMBIOESTATUS , SAT , TIPOSAT , FECHA_SAT, ADVERTENCIA)");
                SQL.AppendLine("	SELECT DISTINCT T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'','',0,'RFC SIN INCIDENCIAS',NULL,''");
                SQL.AppendLine("	FROM #RFCTMP T1 ");
                SQL.AppendLine("	LEFT JOIN #RESUMEN T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("	WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                SQL.AppendLine("END");
                SQL.AppendLine("");
                // Grid headers come from these aliases, and unlike the 69B version there are no
                // DOF or notification columns.
                SQL.AppendLine("SELECT RFC, RAZON_SOCIAL, ORIGEN, ESTATUSINVESTIGACION, USUARIOCAMBIOESTATUS, SAT , TIPOSAT AS [TIPO SAT], FECHA_SAT AS [FECHA SAT], ADVERTENCIA, WARNING_RES FROM #RESUMEN");
                SQL.AppendLine("");
                SQL.AppendLine("DROP TABLE #RESUMEN");
                SQL.AppendLine("DROP TABLE #ESTATUSGENERAL");
                SQL.AppendLine("DROP TABLE #RFCTMP");

                return SQL.ToString();
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsLoadResumenGeneral69: " + Ex.Message);
            }
        }

        public DataTable LoadGridResumenA69(string procedureName, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                DataTable tmpTable;

                Hashtable Paramters = new Hashtable();
                Paramters.Add("@VERIFICAR", Verificar);
                Paramters.Add("@ORIGEN", Convert.ToInt32(Origen));

                tmpTable = SqlHelper.GetTableFromStoredProcedure(procedureName, Paramters, Connection);

                return tmpTable;
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.LoadGridResumenA69: " + Ex.Message);
            }
        }

        #endregion

        #region ResumenIndividual69



        public string ScriptsLoadResumenIndividual69()
        {
            try
            {
                string ESUPPLIER = MaestraDal.GetHeaderTableName("eSupplier");
                string ECLIENT = MaestraDal.GetHeaderTableName("eClient");
                string RFCS = MaestraDal.GetHeaderTableName("RFCArticulo69");
                string BookName = MaestraDal.GetHeaderTableName("ResumenGenLN");

                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("DECLARE @RFC NVARCHAR(50)");
                SQL.AppendLine("DECLARE @TIPO NVARCHAR(50)");
                SQL.AppendLine("DECLARE @FECHA NVARCHAR(500)");
                SQL.AppendLine("DECLARE @FECHASEXTRAS BIT");
                SQL.AppendLine("");

                SQL.AppendLine("/*");
                SQL.AppendLine("@VERIFICAR");
                SQL.AppendLine("0= VERIFICACION");
                SQL.AppendLine("1= CARGAR GRID INICIO");
                SQL.AppendLine("*/");
                SQL.AppendLine("/*");
                SQL.AppendLine("@ORIGEN");
                SQL.AppendLine("0 - CLIENTES Y PROVEEDORES");
                SQL.AppendLine("1 - PROVEEDORES");
                SQL.AppendLine("2 -CLIENTES");
                SQL.AppendLine("*/");
                SQL.AppendLine("");


                SQL.AppendLine("CREATE TABLE #RESUMEN (RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR(50), ESTATUSINVESTIGACION NVARCHAR(500), USUARIOCAMBIOESTATUS  NVARCHAR(50), SAT BIT, TIPOSAT NVARCHAR(50), FECHA_SAT DATETIME, ADVERTENCIA NVARCHAR(MAX), WARNING_RES BIT)");
                SQL.AppendLine("CREATE TABLE #FECHAS (RFC NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME,FECHASEXTRAS BIT)");
                SQL.AppendLine("CREATE TABLE #FECHAS_REALES (RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50),ESTATUSINVESTIGACION NVARCHAR(500), USUARIOCAMBIOESTATUS  NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME)");
                SQL.AppendLine("CREATE TABLE #TIPO_DUPLICADO(RFC NVARCHAR(50), TIPO NVARCHAR(50))");
                SQL.AppendLine("CREATE TABLE #ESTATUSGENERAL (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), ESTATUS NVARCHAR(500), CAMBIO_ESTATUS NVARCHAR(50))");
                SQL.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX))");
                SQL.AppendLine("");

                SQL.AppendLine("IF (@VERIFICAR = 0)  BEGIN");
                SQL.AppendLine("	/* OBTENER ESTATUS GENERAL DEL RESUMEN*/");
                SQL.AppendLine("	INSERT INTO #ESTATUSGENERAL");
                SQL.AppendLine("	SELECT SAT.RFC, SAT.ORIGEN, SAT.ESTATUSINVESTIGACION,SAT.USUARIOCAMBIOESTATUS FROM " + RFCS + " SAT");
                SQL.AppendLine("	WHERE SAT.NUM_DOC>0 AND ISNULL(SAT.ESTATUSINVESTIGACION,'')<>''");
                SQL.AppendLine("");

                SQL.AppendLine("	/**************************************************************SECCION SAT****************************************************************************/");
                SQL.AppendLine("	/*VALIDAR Y ESTNDARIZAR RFCS CON UNA SOLA FECHA*/");
                SQL.AppendLine("	INSERT INTO #FECHAS");
                // No NUM_DOC filter applies to #RESULT_I_SAT69, and its corrected date column is
                // used directly.
                SQL.AppendLine("	SELECT LN.RFC,LN.TIPO,LN.FECHAINICIALCORREGIDA,0 FROM #RESULT_I_SAT69 LN");
                SQL.AppendLine("");
                SQL.AppendLine("	/*INSERTAR RFC Y TIPOS DUPLICADOS*/");
                SQL.AppendLine("	INSERT INTO #TIPO_DUPLICADO");
                SQL.AppendLine("	SELECT RFC,TIPO FROM #FECHAS GROUP BY RFC,TIPO HAVING COUNT(TIPO)>1");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*OBTENER LA ULTIMA FECHA*/");
                SQL.AppendLine("	INSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA) ");
                SQL.AppendLine("	SELECT F1.RFC, F1.TIPO, F1.FECHA FROM #FECHAS F1");
                SQL.AppendLine("	INNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                SQL.AppendLine("	ON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*ACTUALIZAR DATOS FALTANTES*/");
                SQL.AppendLine("	UPDATE F SET F.RAZONSOCIAL = A69.RAZONSOCIAL, F.ORIGEN = A69.ORIGEN");
                SQL.AppendLine("	FROM #FECHAS_REALES F");
                SQL.AppendLine("	INNER JOIN  #RESULT_I_SAT69 A69 ON F.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                SQL.AppendLine("	");
                SQL.AppendLine("	INSERT INTO #RESUMEN ");
                SQL.AppendLine("	SELECT RFC, RAZONSOCIAL , ORIGEN ,ESTATUSINVESTIGACION ,USUARIOCAMBIOESTATUS ,1, TIPO, FECHA,'',0  FROM #FECHAS_REALES");
                SQL.AppendLine("	");
                SQL.AppendLine("	/*ACTUALIZAR ADVERTENCIA DE RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.*/");
                SQL.AppendLine("	UPDATE R SET R.ADVERTENCIA =");
                SQL.AppendLine("	CASE WHEN ISNULL(R.ADVERTENCIA,'') = '' THEN 'EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                SQL.AppendLine("		 WHEN ISNULL(R.ADVERTENCIA,'')<> '' THEN R.ADVERTENCIA + '| EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                SQL.AppendLine("	END");
                SQL.AppendLine("	FROM #RESUMEN R");
                SQL.AppendLine("	INNER JOIN #TIPO_DUPLICADO F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                SQL.AppendLine("	/***************************************************************************************************************************************/");
                SQL.AppendLine("	/*ACTUALIZAR ESTATUS GENERAL Y USUARIO CAMBIO ESTATUS GENERAL*/");
                SQL.AppendLine("	UPDATE  T1 	SET T1.ESTATUSINVESTIGACION = T2.ESTATUS, T1.USUARIOCAMBIOESTATUS = T2.CAMBIO_ESTATUS FROM #RESUMEN T1");
                SQL.AppendLine("	INNER JOIN #ESTATUSGENERAL T2 	ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("	WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("");

                // Set before the no-incidence rows are added; those rows set WARNING_RES to 0 in
                // their own INSERT.
                SQL.AppendLine("	UPDATE #RESUMEN SET WARNING_RES =CASE WHEN ADVERTENCIA<>'' THEN 1 ELSE 0 END");
                SQL.AppendLine("	IF (@ORIGEN=0) BEGIN");
                SQL.AppendLine("		INSERT INTO #RFCTMP");
                SQL.AppendLine("		SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("		INNER JOIN " + ECLIENT + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("");
                SQL.AppendLine("		INSERT INTO #RFCTMP");
                SQL.AppendLine("		SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("		INNER JOIN " + ESUPPLIER + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("	END ELSE BEGIN");
                SQL.AppendLine("		IF (@ORIGEN=1) BEGIN");
                SQL.AppendLine("			INSERT INTO #RFCTMP");
                SQL.AppendLine("			SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("			INNER JOIN " + ESUPPLIER + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("		END ELSE BEGIN");
                SQL.AppendLine("			IF (@ORIGEN=2) BEGIN");
                SQL.AppendLine("				INSERT INTO #RFCTMP");
                SQL.AppendLine("				SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                SQL.AppendLine("				INNER JOIN " + ECLIENT + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                SQL.AppendLine("			END");
                SQL.AppendLine("		END");
                SQL.AppendLine("	END");
                SQL.AppendLine("");
                // RFCs in #RFCS that are neither live clients nor live suppliers are still added,
                // with NULL origin and name, so they reach the result as rows without incidences.
                SQL.AppendLine("	INSERT INTO #RFCTMP(RFC)");
                SQL.AppendLine("	SELECT DISTINCT T1.RFC 	FROM #RFCS T1");
                SQL.AppendLine("	LEFT JOIN #RFCTMP T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("	WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                SQL.AppendLine("");
                SQL.AppendLine("	INSERT INTO #RESUMEN (RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACION, USUARIOCAMBIOESTATUS , SAT , TIPOSAT , FECHA_SAT, ADVERTENCIA, WARNING_RES )");
                SQL.AppendLine("	SELECT DISTINCT T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'','',0,'RFC SIN INCIDENCIAS',NULL,'',0");
                SQL.AppendLine("	FROM #RFCTMP T1 ");
                SQL.AppendLine("	LEFT JOIN #RESUMEN T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                SQL.AppendLine("	WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");

                SQL.AppendLine("");
                SQL.AppendLine("END");
                SQL.AppendLine("");
                SQL.AppendLine("SELECT * FROM #RESUMEN");
                SQL.AppendLine("");
                SQL.AppendLine("DROP TABLE #RESUMEN");
                SQL.AppendLine("DROP TABLE #FECHAS");
                SQL.AppendLine("DROP TABLE #FECHAS_REALES");
                SQL.AppendLine("DROP TABLE #TIPO_DUPLICADO");
                SQL.AppendLine("DROP TABLE #ESTATUSGENERAL");
                SQL.AppendLine("DROP TABLE #RFCTMP");
                return SQL.ToString();
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsLoadResumenIndividual69: " + Ex.Message);
            }
        }

        /// <summary>
        /// Same call as LoadGridResumenIndividualA69B, converting both enum values to int for the
        /// article 69 individual script.
        /// </summary>
        public DataTable LoadGridResumenIndividualA69(string procedureName, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                DataTable tmpTable;

                Hashtable Paramters = new Hashtable();
                Paramters.Add("@VERIFICAR", Convert.ToInt32(Verificar));
                Paramters.Add("@ORIGEN", Convert.ToInt32(Origen));

                tmpTable = SqlHelper.GetTableFromStoredProcedure(procedureName, Paramters, Connection);

                return tmpTable;
            }
            catch (Exception Ex)
            {
                throw new Exception(string.Format("LoadGridResumenIndividualA69: {0}", Ex.Message));
            }
        }

        #endregion
    }
}
