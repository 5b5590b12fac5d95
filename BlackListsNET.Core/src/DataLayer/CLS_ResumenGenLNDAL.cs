/*
 * Reads and writes rows of the ResumenGenLN book and builds the T-SQL text for the 69-B summary.
 * The rebuild script merges the SAT, DOF and notification lists into one row per RFC and origin.
 * Two load scripts return that data for display, and a third query returns summary rows whose RFCs
 * reached a list within a number of days. The constructor resolves the connection string and
 * header table once, and the entity and CRUD methods depend on both. The scripts use @ORIGEN,
 * @VERIFICAR, @USUARIO and @RANGO without declaring them, and the remaining methods pass
 * parameters with those names to a stored procedure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    /// <summary>
    /// Data access for the ResumenGenLN book: entity reads and writes, soft delete, and the T-SQL
    /// text that builds the 69-B summary and reads it back.
    /// </summary>
    public class CLS_ResumenGenLNDAL
    {
        #region "CONFIG"

        /// <summary>
        /// Resolves book names to physical header table names for the whole class. It is set only
        /// in the constructor, and only when a system connection string exists.
        /// ScriptsNewRFCsResumenA69B builds its own resolver instead of using this one.
        /// </summary>
        private CLS_MAESTRA MaestraDal;
        /// <summary>
        /// The same text serves as the registry key for the header table and as the book passed to
        /// Functions.InsertinBook and UpdateinBook. The rebuild script also repeats it as the
        /// literal 'ResumenGenLN', so the two must change together.
        /// </summary>
        public const string BookName = "ResumenGenLN";
        /// <summary>
        /// Strings are immutable, so assigning a new value here after construction does not change
        /// the connection string already given to MaestraDal. It changes only what SqlHelper,
        /// Functions and ScriptsNewRFCsResumenA69B use.
        /// </summary>
        public string ConnectionString { get; set; } = null;
        /// <summary>
        /// The empty string is the marker for "no table known": GetEntityObject, Insert and Update
        /// test it with IsNullOrEmpty before touching the database. The value is pasted straight
        /// into SQL text. ScriptsNewRFCsResumenA69B reassigns it.
        /// </summary>
        public string HeaderTableName = string.Empty;

        /// <summary>
        /// Without a system connection string, MaestraDal stays null and HeaderTableName stays
        /// empty. The entity and CRUD methods then return null or 0, and the script builders fail
        /// once they reach MaestraDal.
        /// </summary>
        public CLS_ResumenGenLNDAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;
                // The resolver gets the same connection string, so header names are looked up in
                // the same database that the queries later run against.
                MaestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                // Looked up once per instance. The entity and CRUD methods keep using this value
                // until ScriptsNewRFCsResumenA69B refreshes it.
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
            }
        }
        #endregion
        #region "ENTITY OBJECT"

        /// <summary>
        /// Returns null when no header table is known or no row has this NUM_DOC. A soft-deleted
        /// row can be found only by its negative Id.
        /// </summary>
        public CLS_ResumenGenLNInfo GetEntityObject(int Id)
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Id is an int, so only digits and an optional minus sign reach the text. For
                    // example, Id 15 against table T gives "SELECT * FROM T WHERE NUM_DOC = 15;",
                    // and Id -15 finds the row that Delete retired from 15. SELECT * brings back
                    // every column the row reader needs.
                    var _sql = string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};", HeaderTableName, Id);
                    var _dt = SqlHelper.ExecuteDatatable(_sql, ConnectionString);

                    // With no ORDER BY, when several rows share a NUM_DOC the one used is
                    // whichever the server returns first.
                    if (_dt != null && _dt.Rows.Count > 0)
                        return GetEntityObject(_dt.Rows[0]);
                    else
                        return null;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                // Rewrapped with the method name in front; only the message is carried over.
                throw new Exception("CLS_ResumenGenLNDAL.GetEntityObject: " + ex.Message);
            }
        }

        /// <summary>
        /// Columns holding DBNull leave the entity's default values. A missing column throws, so
        /// the row must have every column read here.
        /// </summary>
        private CLS_ResumenGenLNInfo GetEntityObject(DataRow row)
        {
            try
            {
                if (row != null)
                {
                    // A fresh entity is created for each row, so a column skipped for DBNull keeps
                    // the default set by the entity class, not a value from an earlier row.
                    CLS_ResumenGenLNInfo _entity = new CLS_ResumenGenLNInfo();
                    // NUM_DOC becomes Id, the same key that Update and Delete take back. A
                    // negative, retired value passes through unchanged.
                    if (row["NUM_DOC"] != System.DBNull.Value) _entity.Id = Convert.ToInt32(row["NUM_DOC"]);
                    // Text columns are copied with ToString, so no trimming or case change happens
                    // here.
                    if (row["RFC"] != System.DBNull.Value) _entity.RFC = row["RFC"].ToString();
                    if (row["RazonSocial"] != System.DBNull.Value) _entity.RazonSocial = row["RazonSocial"].ToString();
                    if (row["Origen"] != System.DBNull.Value) _entity.Origen = row["Origen"].ToString();
                    if (row["TipoSAT"] != System.DBNull.Value) _entity.TipoSAT = row["TipoSAT"].ToString();
                    if (row["TipoDOF"] != System.DBNull.Value) _entity.TipoDOF = row["TipoDOF"].ToString();
                    if (row["TipoNotificacion"] != System.DBNull.Value) _entity.TipoNotificacion =row["TipoNotificacion"].ToString();
                    // BIT columns arrive as bool. Convert.ToBoolean also accepts the "True" and
                    // "False" text that Insert and Update send, and any nonzero number counts as
                    // true.
                    if (row["SAT"] != System.DBNull.Value) _entity.SAT = Convert.ToBoolean(row["SAT"]);
                    if (row["DOF"] != System.DBNull.Value) _entity.DOF = Convert.ToBoolean(row["DOF"]);
                    if (row["Notificaciones"] != System.DBNull.Value) _entity.Notificaciones = Convert.ToBoolean(row["Notificaciones"]);
                    // Only the ten listed columns are read. CVE_BLOQ, FHA_ALTA and USUARIO, which
                    // the rebuild script writes, are not carried into the entity.
                    return _entity;
                }
                else
                    throw new ArgumentNullException("El Valor del registro especificado está vacio.");
            }
            catch (Exception ex)
            {
                // This also catches the ArgumentNullException raised for a null row. Callers
                // therefore only ever see a plain Exception with the method prefix, and the
                // original type and stack trace are dropped.
                throw new Exception("CLS_ResumenGenLNDAL.GetEntityObject: " + ex.Message);
            }
        }
        #endregion

        #region "CRUD"


        /// <summary>
        /// Returns 0 without writing when the entity is null or no header table is known. Booleans
        /// are sent as "True" or "False" text tagged ftBOOLEAN.
        /// </summary>
        public int Insert(CLS_ResumenGenLNInfo ResumenGenLN)
        {
            try
            {
                if (ResumenGenLN != null)
                {
                    // Only these nine columns are sent. NUM_DOC and the CVE_BLOQ, FHA_ALTA and
                    // USUARIO columns that the rebuild script fills are not part of the list.
                    List<CLS_FieldValues> _fieldAndValues = new List<CLS_FieldValues>();
                    // ftSCRIPT values are the entity's strings as they are. A null property is
                    // passed on as null, and what happens to it is left to Functions.InsertinBook.
                    _fieldAndValues.Add(new CLS_FieldValues("RFC", ResumenGenLN.RFC, ModEnums.FieldType.ftSCRIPT));
                    _fieldAndValues.Add(new CLS_FieldValues("RazonSocial", ResumenGenLN.RazonSocial, ModEnums.FieldType.ftSCRIPT));
                    _fieldAndValues.Add(new CLS_FieldValues("Origen", ResumenGenLN.Origen, ModEnums.FieldType.ftSCRIPT));
                    _fieldAndValues.Add(new CLS_FieldValues("TipoSAT", ResumenGenLN.TipoSAT, ModEnums.FieldType.ftSCRIPT));
                    _fieldAndValues.Add(new CLS_FieldValues("TipoDOF", ResumenGenLN.TipoDOF, ModEnums.FieldType.ftSCRIPT));
                    _fieldAndValues.Add(new CLS_FieldValues("TipoNotificacion", ResumenGenLN.TipoNotificacion, ModEnums.FieldType.ftSCRIPT));
                    // bool.ToString yields exactly "True" or "False", so the trimmed text is one
                    // of those two words.
                    _fieldAndValues.Add(new CLS_FieldValues("SAT", ResumenGenLN.SAT.ToString().Trim(), ModEnums.FieldType.ftBOOLEAN));
                    _fieldAndValues.Add(new CLS_FieldValues("DOF", ResumenGenLN.DOF.ToString().Trim(), ModEnums.FieldType.ftBOOLEAN));
                    _fieldAndValues.Add(new CLS_FieldValues("Notificaciones", ResumenGenLN.Notificaciones.ToString().Trim(), ModEnums.FieldType.ftBOOLEAN));

                    // The field list is built before this check, so with no header table the list
                    // is thrown away and the method falls through to return 0.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, _fieldAndValues, null, ConnectionString);

                }

                // Both the null entity and the missing table end here, so a 0 result does not say
                // which case happened. When the insert does run, the book helper's own return
                // value is passed through instead.
                return 0;
            }
            catch (Exception ex)
            {
                // The inner error is reduced to its message under the method prefix, and its type
                // and stack trace are lost.
                throw new Exception("CLS_ResumenGenLNDAL.Insert: " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the same field list as Insert, keyed by Id, and returns 0 in the same cases.
        /// </summary>
        public int Update(CLS_ResumenGenLNInfo ResumenGenLN)
        {
            try
            {
                if (ResumenGenLN != null)
                {
                    // Built in the same order and with the same types as in Insert, so a column
                    // added to one list normally has to be added to the other.
                    List<CLS_FieldValues> _fieldAndValues = new List<CLS_FieldValues>();

                    _fieldAndValues.Add(new CLS_FieldValues("RFC", ResumenGenLN.RFC, ModEnums.FieldType.ftSCRIPT));
                    _fieldAndValues.Add(new CLS_FieldValues("RazonSocial", ResumenGenLN.RazonSocial, ModEnums.FieldType.ftSCRIPT));
                    _fieldAndValues.Add(new CLS_FieldValues("Origen", ResumenGenLN.Origen, ModEnums.FieldType.ftSCRIPT));
                    _fieldAndValues.Add(new CLS_FieldValues("TipoSAT", ResumenGenLN.TipoSAT, ModEnums.FieldType.ftSCRIPT));
                    _fieldAndValues.Add(new CLS_FieldValues("TipoDOF", ResumenGenLN.TipoDOF, ModEnums.FieldType.ftSCRIPT));
                    _fieldAndValues.Add(new CLS_FieldValues("TipoNotificacion", ResumenGenLN.TipoNotificacion, ModEnums.FieldType.ftSCRIPT));
                    _fieldAndValues.Add(new CLS_FieldValues("SAT", ResumenGenLN.SAT.ToString().Trim(), ModEnums.FieldType.ftBOOLEAN));
                    _fieldAndValues.Add(new CLS_FieldValues("DOF", ResumenGenLN.DOF.ToString().Trim(), ModEnums.FieldType.ftBOOLEAN));
                    _fieldAndValues.Add(new CLS_FieldValues("Notificaciones", ResumenGenLN.Notificaciones.ToString().Trim(), ModEnums.FieldType.ftBOOLEAN));

                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.UpdateinBook(BookName, _fieldAndValues, null, ResumenGenLN.Id, ConnectionString);
                }

                // Reached for a null entity or an empty HeaderTableName, and nothing is written.
                return 0;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.Update: " + ex.Message);
            }
        }

        public int Delete(int Id)
        {
            try
            {
                // Soft delete: flipping the sign hides the row from every NUM_DOC > 0 filter but
                // keeps it in the table. A second call with the same Id matches nothing, because
                // the stored value is now negative.
                var _query = string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id);
                // Convert.ToInt32 turns the helper's result into the int this method returns.
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(_query, ConnectionString));
            }
            catch(Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.Delete: " + ex.Message);
            }
        }
        #endregion
        #region "SCRIPTS"

        /// <summary>
        /// Builds the text that rebuilds the summary and appends the same rows to the log. Header
        /// table names are looked up again on each call.
        /// </summary>
        public string scriptsResumen69B()
        {
            // Every header name below is fetched through MaestraDal, so a DAL created without a
            // system connection string fails on the first lookup and lands in the catch.
            try
            {
                // Names come from the book registry, so these literals must match the registered
                // book names.
                string headerProveedor = MaestraDal.GetHeaderTableName("eSupplier");
                string headerCliente = MaestraDal.GetHeaderTableName("eClient");
                string headerSAT = MaestraDal.GetHeaderTableName("RFCArticulo69B");
                string headerDOF = MaestraDal.GetHeaderTableName("RFCDOF69B");
                string headerNotificaciones = MaestraDal.GetHeaderTableName("RFCNotificaciones69B");
                string headerResumenGenLN = MaestraDal.GetHeaderTableName(BookName);
                // The log book's table takes the same rows as the summary, but its folio is
                // numbered on its own.
                string headerBitacoraResumenGenLn = MaestraDal.GetHeaderTableName("BitacoraResumenLN");


                // Every piece goes in with AppendLine, which ends it with a line break. The
                // trailing "--RFCDOF69B" comments rely on that break; without it, they would
                // comment out the text that follows.
                System.Text.StringBuilder _query = new System.Text.StringBuilder();

                // @FECHAALTA stamps the run, the two CVE_BLOQ keys point to the summary and log
                // rows in DBCONF_BLOQ, and @NUM_DOC is the running folio counter.
                _query.AppendLine("DECLARE @FECHAALTA DATETIME");
                _query.AppendLine("DECLARE @CVE_BLOQ INTEGER");
                _query.AppendLine("DECLARE @NUM_DOC NUMERIC(9,0)");
                _query.AppendLine("DECLARE @CVE_BLOQ_B INTEGER");
                _query.AppendLine("");
                // Read once so that every row inserted in this run gets the same FHA_ALTA. The
                // numbering updates below find their rows by this exact value, so it must not be
                // read again per insert.
                _query.AppendLine("SET @FECHAALTA= GETDATE()");
                // 'ResumenGenLN' must match BookName, and 'BitacoraResumenLN' the book name used
                // for the log's header table. Otherwise these keys come back NULL and the folio
                // steps find no row.
                _query.AppendLine("SET @CVE_BLOQ  = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='ResumenGenLN' AND ESTATUS='A' )");
                _query.AppendLine("SET @CVE_BLOQ_B  = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='BitacoraResumenLN' AND ESTATUS='A' )");
                _query.AppendLine("");

                // Types are stored as comma-joined text, so these columns are far wider than the
                // 50-character TIPO of the status tables.
                _query.AppendLine("CREATE TABLE #TMP(RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50), TIPO_SAT NVARCHAR(1000), TIPO_DOF NVARCHAR(1000), TIPO_NOTIFICACION NVARCHAR(1000), SAT BIT, DOF BIT, NOTIFICACIONES BIT)");
                // Each of the three status tables holds one row per active list entry whose RFC is
                // already in #TMP. Its TIPO values are later joined into the matching TIPO_
                // column. Later statements spell this name #ESTATUS_SAT.
                _query.AppendLine("CREATE TABLE #ESTATUS_sAT (RFC NVARCHAR(50),TIPO NVARCHAR(50), ORIGEN NVARCHAR(50))");
                _query.AppendLine("CREATE TABLE #ESTATUS_DOF (RFC NVARCHAR(50),TIPO NVARCHAR(50), ORIGEN NVARCHAR(50))");
                _query.AppendLine("CREATE TABLE #ESTATUS_NOT (RFC NVARCHAR(50),TIPO NVARCHAR(50), ORIGEN NVARCHAR(50))");
                _query.AppendLine("");
                // @ORIGEN and @USUARIO are not declared in this text, so it runs only where both
                // are supplied as parameters, as ExecuteNewSummary does for the procedure it
                // calls. 0 takes suppliers and clients, 1 only suppliers, 2 only clients.
                _query.AppendLine("IF (@ORIGEN=0) BEGIN");
                // No column list is given, so each SELECT below must supply exactly nine values in
                // #TMP's column order.
                _query.AppendLine("	INSERT INTO #TMP");
                // UNION drops repeated rows, so an RFC found on several lists gives one row per
                // origin. The empty types and zero flags are filled in by the steps below.
                // RAZONSOCIAL is NULL when the RFC is not in the catalog.
                _query.AppendLine("	SELECT SAT.RFC, P.RAZONSOCIAL,'PROVEEDORES','','','',0,0,0 FROM "+ headerSAT +" SAT");
                _query.AppendLine("	LEFT JOIN "+ headerProveedor +" P ON P.RFC = SAT.RFC ");
                // NUM_DOC > 0 keeps only active rows. Delete retires a row by making its NUM_DOC
                // negative.
                _query.AppendLine("	WHERE SAT.NUM_DOC>0 AND ORIGEN ='PROVEEDORES'");
                // Each origin branch pairs the list rows of that origin with the matching catalog:
                // suppliers with the supplier table, clients with the client table.
                _query.AppendLine("	UNION");
                _query.AppendLine("	SELECT DOF.RFC, P.RAZONSOCIAL,'PROVEEDORES','','','',0,0,0 FROM "+ headerDOF +" DOF");
                _query.AppendLine("	LEFT JOIN "+ headerProveedor +" P ON P.RFC = DOF.RFC ");
                _query.AppendLine("	WHERE DOF.NUM_DOC>0 AND ORIGEN ='PROVEEDORES'--RFCDOF69B");
                _query.AppendLine("	UNION");
                _query.AppendLine("	SELECT NOTF.RFC, P.RAZONSOCIAL,'PROVEEDORES','','','',0,0,0  FROM "+ headerNotificaciones  +" NOTF");
                _query.AppendLine("	LEFT JOIN "+ headerProveedor  +" P ON P.RFC = NOTF.RFC ");
                _query.AppendLine("	WHERE NOTF.NUM_DOC>0 AND ORIGEN ='PROVEEDORES'--RFCNOTIFICACIONES69B");
                _query.AppendLine("	UNION");
                // The client half mirrors the supplier half and takes the name from the client
                // catalog instead.
                _query.AppendLine("	SELECT SAT.RFC, C.RAZONSOCIAL,'CLIENTES','','','',0,0,0 FROM "+ headerSAT +" SAT");
                _query.AppendLine("	LEFT JOIN "+ headerCliente +" C ON C.RFC = SAT.RFC ");
                _query.AppendLine("	WHERE SAT.NUM_DOC>0 AND ORIGEN ='CLIENTES'");
                _query.AppendLine("	UNION");
                _query.AppendLine("	SELECT DOF.RFC, C.RAZONSOCIAL,'CLIENTES','','','',0,0,0 FROM "+ headerDOF +" DOF");
                _query.AppendLine("	LEFT JOIN "+ headerCliente +" C ON C.RFC = DOF.RFC ");
                _query.AppendLine("	WHERE DOF.NUM_DOC>0 AND ORIGEN ='CLIENTES'--RFCDOF69B");
                _query.AppendLine("	UNION");
                _query.AppendLine("	SELECT NOTF.RFC, C.RAZONSOCIAL,'CLIENTES','','','',0,0,0  FROM "+ headerNotificaciones +" NOTF");
                _query.AppendLine("	LEFT JOIN "+ headerCliente +"  C ON C.RFC = NOTF.RFC ");
                _query.AppendLine("	WHERE NOTF.NUM_DOC>0 AND ORIGEN ='CLIENTES'--RFCNOTIFICACIONES69B");
                // This branch and the two below repeat the same SELECTs limited to one origin. A
                // change to the mode-0 text has to be copied into them.
                _query.AppendLine("END ELSE BEGIN");
                _query.AppendLine("	IF (@ORIGEN=1) BEGIN");
                _query.AppendLine("		INSERT INTO #TMP");
                _query.AppendLine("		SELECT SAT.RFC, P.RAZONSOCIAL,'PROVEEDORES','','','',0,0,0 FROM "+ headerSAT +" SAT");
                _query.AppendLine("		LEFT JOIN "+ headerProveedor +" P ON P.RFC = SAT.RFC ");
                _query.AppendLine("		WHERE SAT.NUM_DOC>0 AND ORIGEN ='PROVEEDORES'");
                _query.AppendLine("		UNION");
                _query.AppendLine("		SELECT DOF.RFC, P.RAZONSOCIAL,'PROVEEDORES','','','',0,0,0 FROM "+ headerDOF +" DOF");
                _query.AppendLine("		LEFT JOIN "+ headerProveedor +" P ON P.RFC = DOF.RFC ");
                _query.AppendLine("		WHERE DOF.NUM_DOC>0 AND ORIGEN ='PROVEEDORES'--RFCDOF69B");
                _query.AppendLine("		UNION");
                _query.AppendLine("		SELECT NOTF.RFC, P.RAZONSOCIAL,'PROVEEDORES','','','',0,0,0  FROM "+ headerNotificaciones +" NOTF");
                _query.AppendLine("		LEFT JOIN "+ headerProveedor +" P ON P.RFC = NOTF.RFC ");
                _query.AppendLine("		WHERE NOTF.NUM_DOC>0 AND ORIGEN ='PROVEEDORES'--RFCNOTIFICACIONES69B");
                _query.AppendLine("	END ELSE BEGIN");
                // An @ORIGEN of 2 is the last case tested. No ELSE follows, so other values skip
                // every insert.
                _query.AppendLine("		IF (@ORIGEN = 2) BEGIN");
                _query.AppendLine("			INSERT INTO #TMP");
                _query.AppendLine("			SELECT SAT.RFC, C.RAZONSOCIAL,'CLIENTES','','','',0,0,0 FROM "+ headerSAT +" SAT");
                _query.AppendLine("			LEFT JOIN "+ headerCliente +" C ON C.RFC = SAT.RFC ");
                _query.AppendLine("			WHERE SAT.NUM_DOC>0 AND ORIGEN ='CLIENTES'");
                _query.AppendLine("			UNION");
                _query.AppendLine("			SELECT DOF.RFC, C.RAZONSOCIAL,'CLIENTES','','','',0,0,0 FROM "+ headerDOF +" DOF");
                _query.AppendLine("			LEFT JOIN "+ headerCliente +" C ON C.RFC = DOF.RFC ");
                _query.AppendLine("			WHERE DOF.NUM_DOC>0 AND ORIGEN ='CLIENTES'--RFCDOF69B");
                _query.AppendLine("			UNION");
                _query.AppendLine("			SELECT NOTF.RFC, C.RAZONSOCIAL,'CLIENTES','','','',0,0,0  FROM "+ headerNotificaciones +" NOTF");
                _query.AppendLine("			LEFT JOIN "+ headerCliente +" C ON C.RFC = NOTF.RFC ");
                _query.AppendLine("			WHERE NOTF.NUM_DOC>0 AND ORIGEN ='CLIENTES'--RFCNOTIFICACIONES69B");
                _query.AppendLine("		END");
                _query.AppendLine("	END");
                _query.AppendLine("END");
                _query.AppendLine("");
                // The three flag updates set SAT, DOF or NOTIFICACIONES to 1 on each #TMP row
                // whose RFC has at least one active entry on that list. A row not matched keeps
                // the 0 it was inserted with.
                _query.AppendLine("/*SAT 69B*/");
                _query.AppendLine("UPDATE  T1");
                _query.AppendLine("SET T1.SAT = 1 FROM #TMP T1");
                _query.AppendLine("INNER JOIN "+ headerSAT +" T2");
                // Temporary tables take tempdb's collation. Forcing both sides to DATABASE_DEFAULT
                // lets them be compared with permanent-table columns without a collation conflict.
                _query.AppendLine("ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                // The flag is matched by RFC only, so an RFC on the list is marked on every origin
                // row it has in #TMP.
                _query.AppendLine("WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND T2.NUM_DOC >0");
                _query.AppendLine("");
                _query.AppendLine("INSERT INTO #ESTATUS_SAT");
                // The stored ORIGEN is the list row's own. The per-RFC cursor later compares it
                // with the #TMP origin, so only entries with the same origin text end up in a
                // row's type list.
                _query.AppendLine("SELECT SAT.RFC,SAT.TIPO,SAT.ORIGEN FROM "+ headerSAT +" SAT");
                // The equality in WHERE turns this outer join into an inner one, so only list
                // entries for RFCs already in #TMP are kept.
                _query.AppendLine("LEFT JOIN #TMP T ON  SAT.RFC COLLATE DATABASE_DEFAULT = T.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("WHERE SAT.NUM_DOC >0 AND SAT.RFC COLLATE DATABASE_DEFAULT = T.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("");
                _query.AppendLine("/*DOF 69B*/");
                _query.AppendLine("UPDATE  T1");
                _query.AppendLine("SET T1.DOF  = 1 FROM #TMP T1");
                _query.AppendLine("INNER JOIN "+ headerDOF +" T2");
                _query.AppendLine("ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND T2.NUM_DOC >0");
                _query.AppendLine("");
                // Same filtering as the SAT status load, applied to the DOF list.
                _query.AppendLine("INSERT INTO #ESTATUS_DOF");
                _query.AppendLine("SELECT DOF.RFC,DOF.TIPO,DOF.ORIGEN FROM "+ headerDOF +" DOF");
                _query.AppendLine("LEFT JOIN #TMP T ON  DOF.RFC COLLATE DATABASE_DEFAULT = T.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("WHERE DOF.NUM_DOC >0 AND DOF.RFC COLLATE DATABASE_DEFAULT = T.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("");
                _query.AppendLine("/*NOTIFICACIONES 69B*/");
                _query.AppendLine("UPDATE  T1");
                _query.AppendLine("SET T1.NOTIFICACIONES  = 1 FROM #TMP T1");
                _query.AppendLine("INNER JOIN "+ headerNotificaciones +" T2");
                _query.AppendLine("ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND T2.NUM_DOC >0");
                _query.AppendLine("");
                // Same filtering again, for the notifications list.
                _query.AppendLine("INSERT INTO #ESTATUS_NOT ");
                _query.AppendLine("SELECT NOTF.RFC,NOTF.TIPO,NOTF.ORIGEN FROM "+ headerNotificaciones  +" NOTF");
                _query.AppendLine("LEFT JOIN #TMP T ON  NOTF.RFC COLLATE DATABASE_DEFAULT = T.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("WHERE NOTF.NUM_DOC >0 AND NOTF.RFC COLLATE DATABASE_DEFAULT = T.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("");
                // These variables are declared after the status tables are filled and are used
                // only by the cursors below.
                _query.AppendLine("DECLARE @RFC NVARCHAR(50)");
                _query.AppendLine("DECLARE @ORIGEN_RFC NVARCHAR(50)");
                _query.AppendLine("DECLARE @LISTA_ESTATUS NVARCHAR(MAX)");
                _query.AppendLine("DECLARE @ESTATUS NVARCHAR(500)");
                _query.AppendLine("DECLARE @TIPO NVARCHAR(50)");
                _query.AppendLine("");
                // Starting @LISTA_ESTATUS at empty makes the first TIPO fetched take the no-comma
                // branch.
                _query.AppendLine("SET @RFC=''");
                _query.AppendLine("SET @ORIGEN_RFC=''");
                _query.AppendLine("SET @LISTA_ESTATUS=''");
                _query.AppendLine("SET @ESTATUS=''");
                _query.AppendLine("SET @TIPO=''");
                _query.AppendLine("");
                // DISTINCT gives one pass per RFC and origin pair. Each list is written to every
                // #TMP row of that pair.
                _query.AppendLine("DECLARE #ESTATUS_C CURSOR FOR");
                // The cursor reads #TMP once, when it is opened, and the updates made to #TMP
                // inside the loop do not change which pairs it returns.
                _query.AppendLine("SELECT DISTINCT RFC,ORIGEN ");
                _query.AppendLine("FROM #TMP ");
                _query.AppendLine("OPEN #ESTATUS_C ");
                _query.AppendLine("");
                // The first fetch happens before the loop, so the WHILE test sees the outer
                // cursor's status on entry.
                _query.AppendLine("FETCH NEXT FROM #ESTATUS_C INTO @RFC,  @ORIGEN_RFC");
                // PRINT only emits a message and does not touch the data.
                _query.AppendLine("IF @@FETCH_STATUS <> 0   ");
                _query.AppendLine("    PRINT '         <<None>>' ");
                _query.AppendLine("WHILE @@FETCH_STATUS = 0 ");
                _query.AppendLine("BEGIN");
                _query.AppendLine("	/*SAT*/");
                // Declared, closed and deallocated on each pass of the outer loop. Declaring the
                // same name again fails while the previous cursor is still allocated.
                _query.AppendLine("	DECLARE #UNIR_ESTATUS_SAT CURSOR FOR");
                // Reads the pair's SAT entries in no set order, since there is no ORDER BY, so the
                // order of the names in the joined text is not fixed.
                _query.AppendLine("	SELECT TIPO FROM #ESTATUS_SAT WHERE RFC =   @RFC AND ORIGEN =   @ORIGEN_RFC");
                _query.AppendLine("	OPEN #UNIR_ESTATUS_SAT");
                // A pair with no SAT entries fails this first fetch. The inner loop is then
                // skipped and @LISTA_ESTATUS stays empty.
                _query.AppendLine("	FETCH NEXT FROM #UNIR_ESTATUS_SAT INTO @TIPO");
                _query.AppendLine("	IF @@FETCH_STATUS <> 0");
                _query.AppendLine("		PRINT '<<None>>'");
                _query.AppendLine("	WHILE @@FETCH_STATUS = 0 ");
                _query.AppendLine("	BEGIN");
                // Joins the TIPO values for one RFC and origin with commas and no leading comma:
                // entries 'X' and 'Y' give 'X,Y'. The joined text must fit the 1000 characters of
                // TIPO_SAT.
                _query.AppendLine("		IF ISNULL(@LISTA_ESTATUS,'')='' BEGIN");
                _query.AppendLine("			SET @LISTA_ESTATUS= @TIPO");
                _query.AppendLine("		END ELSE BEGIN");
                _query.AppendLine("			SET @LISTA_ESTATUS= @LISTA_ESTATUS +','+@TIPO ");
                _query.AppendLine("		END");
                _query.AppendLine("		FETCH NEXT FROM #UNIR_ESTATUS_SAT INTO  @TIPO");
                _query.AppendLine("		END ");
                _query.AppendLine("	CLOSE #UNIR_ESTATUS_SAT ");
                _query.AppendLine("	DEALLOCATE #UNIR_ESTATUS_SAT ");
                _query.AppendLine("");
                // Writes the joined list into every #TMP row of this RFC and origin. An empty list
                // overwrites the '' that was inserted with the same ''.
                _query.AppendLine("	UPDATE #TMP SET TIPO_SAT = @LISTA_ESTATUS WHERE RFC = @RFC AND ORIGEN =@ORIGEN_RFC");
                // Cleared before the next list so that values never carry over from SAT into DOF,
                // or into the next RFC. An RFC with no entries gets an empty string in that
                // column.
                _query.AppendLine("	SET @LISTA_ESTATUS=''");
                _query.AppendLine("	SET @TIPO=''");
                _query.AppendLine("	SET @LISTA_ESTATUS =''");
                _query.AppendLine("");
                _query.AppendLine("	/*DOF*/");
                // This and the notifications block below repeat the SAT steps against #ESTATUS_DOF
                // and #ESTATUS_NOT, filling TIPO_DOF and TIPO_NOTIFICACION.
                _query.AppendLine("	DECLARE #UNIR_ESTATUS_DOF CURSOR FOR");
                _query.AppendLine("	SELECT TIPO FROM #ESTATUS_DOF WHERE RFC =   @RFC AND ORIGEN =   @ORIGEN_RFC");
                _query.AppendLine("	OPEN #UNIR_ESTATUS_DOF");
                _query.AppendLine("	FETCH NEXT FROM #UNIR_ESTATUS_DOF INTO @TIPO");
                _query.AppendLine("	IF @@FETCH_STATUS <> 0");
                _query.AppendLine("		PRINT '<<None>>'");
                _query.AppendLine("	WHILE @@FETCH_STATUS = 0 ");
                _query.AppendLine("	BEGIN");
                _query.AppendLine("		IF ISNULL(@LISTA_ESTATUS,'')='' BEGIN");
                _query.AppendLine("			SET @LISTA_ESTATUS= @TIPO");
                _query.AppendLine("		END ELSE BEGIN");
                _query.AppendLine("			SET @LISTA_ESTATUS= @LISTA_ESTATUS +','+@TIPO ");
                _query.AppendLine("		END");
                _query.AppendLine("		FETCH NEXT FROM #UNIR_ESTATUS_DOF INTO  @TIPO");
                _query.AppendLine("		END ");
                _query.AppendLine("	CLOSE #UNIR_ESTATUS_DOF");
                _query.AppendLine("	DEALLOCATE #UNIR_ESTATUS_DOF");
                _query.AppendLine("");
                // Writes the DOF list, which the reset lines below then clear before the
                // notifications pass.
                _query.AppendLine("	UPDATE #TMP SET TIPO_DOF = @LISTA_ESTATUS WHERE RFC = @RFC AND ORIGEN =@ORIGEN_RFC");
                _query.AppendLine("	SET @LISTA_ESTATUS=''");
                _query.AppendLine("	SET @TIPO=''");
                _query.AppendLine("	SET @LISTA_ESTATUS =''");
                _query.AppendLine("");
                _query.AppendLine("	/*NOTIFICACIONES*/");
                _query.AppendLine("	DECLARE #UNIR_ESTATUS_NOT CURSOR FOR");
                _query.AppendLine("	SELECT TIPO");
                _query.AppendLine("	FROM #ESTATUS_NOT WHERE RFC =   @RFC AND ORIGEN =   @ORIGEN_RFC");
                _query.AppendLine("	OPEN #UNIR_ESTATUS_NOT");
                _query.AppendLine("	FETCH NEXT FROM #UNIR_ESTATUS_NOT INTO @TIPO");
                _query.AppendLine("	IF @@FETCH_STATUS <> 0 ");
                _query.AppendLine("		PRINT '<<None>>'");
                _query.AppendLine("	WHILE @@FETCH_STATUS = 0  ");
                _query.AppendLine("	BEGIN");
                _query.AppendLine("		IF ISNULL(@LISTA_ESTATUS,'')='' BEGIN");
                _query.AppendLine("			SET @LISTA_ESTATUS= @TIPO");
                _query.AppendLine("		END ELSE BEGIN");
                _query.AppendLine("			SET @LISTA_ESTATUS= @LISTA_ESTATUS +','+@TIPO ");
                _query.AppendLine("		END");
                _query.AppendLine("		FETCH NEXT FROM #UNIR_ESTATUS_NOT INTO  @TIPO");
                _query.AppendLine("		END");
                _query.AppendLine("	CLOSE #UNIR_ESTATUS_NOT ");
                _query.AppendLine("	DEALLOCATE #UNIR_ESTATUS_NOT");
                _query.AppendLine("");
                // Writes the notifications list. The reset after it leaves @LISTA_ESTATUS empty
                // for the next RFC's SAT pass.
                _query.AppendLine("	UPDATE #TMP SET TIPO_NOTIFICACION = @LISTA_ESTATUS WHERE RFC = @RFC AND ORIGEN =@ORIGEN_RFC ");
                _query.AppendLine("	SET @LISTA_ESTATUS=''");
                _query.AppendLine("	SET @TIPO=''");
                _query.AppendLine("	SET @LISTA_ESTATUS =''");
                // @@FETCH_STATUS reports the latest fetch on any cursor, and every inner cursor
                // leaves it non-zero. This outer FETCH must stay the last statement in the loop
                // body, or the WHILE test reads an inner cursor's status.
                _query.AppendLine("	FETCH NEXT FROM #ESTATUS_C INTO  @RFC,  @ORIGEN_RFC");
                _query.AppendLine("	END");
                // The outer cursor is released before the book tables are changed. Nothing after
                // this point reads a cursor.
                _query.AppendLine("CLOSE #ESTATUS_C");
                _query.AppendLine("DEALLOCATE #ESTATUS_C");
                _query.AppendLine("");
                _query.AppendLine("/*VACIAR BOOK DE RESUMEN*/");
                // The summary is rebuilt from scratch on every run, while the log below only
                // grows. An @ORIGEN other than 0, 1 or 2 leaves #TMP empty, so the summary then
                // ends up empty.
                _query.AppendLine("TRUNCATE TABLE "+ headerResumenGenLN +"");
                _query.AppendLine("");
                _query.AppendLine("/*INSERTAR NUEVO RESUMEN*/");
                // NUM_DOC goes in as NULL on purpose. The numbering update below finds this run's
                // rows by that NULL together with @FECHAALTA.
                _query.AppendLine("INSERT INTO "+ headerResumenGenLN +"(CVE_BLOQ,FHA_ALTA,USUARIO,NUM_DOC,RFC,RAZONSOCIAL,ORIGEN,TIPOSAT,TIPODOF,TIPONOTIFICACION, SAT,DOF,NOTIFICACIONES)");
                // @USUARIO comes from the caller's parameters, ExecuteNewSummary sends the login
                // of the current user. Every row of the run gets the same user and timestamp.
                _query.AppendLine("SELECT @CVE_BLOQ, @FECHAALTA,@USUARIO,NULL,RFC,RAZONSOCIAL,ORIGEN,TIPO_SAT,TIPO_DOF,TIPO_NOTIFICACION , SAT, DOF, NOTIFICACIONES FROM #TMP");
                _query.AppendLine("");
                _query.AppendLine("/*ACTUALIZAR NUM_DOC DEL BOOK RESUMEN*/");
                // Starts one below the current folio so that the first increment in the next
                // statement lands on FOL_ACT itself.
                _query.AppendLine("SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ AND ESTATUS='A')-1)");
                // This "SET @NUM_DOC = NUM_DOC = @NUM_DOC + 1" form raises the variable and writes
                // it into each row in one pass, and MAXDOP 1 keeps that pass serial. Only rows
                // inserted in this run match, because they alone have a NULL NUM_DOC and this
                // run's @FECHAALTA. Example: FOL_ACT 100 and three new rows give NUM_DOC 100, 101
                // and 102, and @NUM_DOC ends at 102.
                _query.AppendLine("UPDATE "+ headerResumenGenLN +"  SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAALTA OPTION(MAXDOP 1);");
                // Stores the next free folio, which is 103 in the example above. When #TMP is
                // empty no row gets a number, @NUM_DOC stays at FOL_ACT - 1, and FOL_ACT is
                // written back unchanged.
                _query.AppendLine("UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ;");
                _query.AppendLine("");
                _query.AppendLine("/*INSERTAR NUEVO RESUMEN EN BITACORA*/");
                // The log uses its own key, @CVE_BLOQ_B, with the same timestamp and user, and
                // again a NULL NUM_DOC that is filled in below.
                _query.AppendLine("INSERT INTO "+ headerBitacoraResumenGenLn +"(CVE_BLOQ,FHA_ALTA,USUARIO,NUM_DOC,RFC,RAZONSOCIAL,ORIGEN,TIPOSAT,TIPODOF,TIPONOTIFICACION, SAT,DOF,NOTIFICACIONES)");
                _query.AppendLine("SELECT @CVE_BLOQ_B, @FECHAALTA,@USUARIO,NULL,RFC,RAZONSOCIAL,ORIGEN,TIPO_SAT,TIPO_DOF,TIPO_NOTIFICACION , SAT, DOF, NOTIFICACIONES FROM #TMP");
                _query.AppendLine("");
                _query.AppendLine("/*ACTUALIZAR NUM_DOC DEL BOOK BITACORA RESUMEN*/");
                // @NUM_DOC is reloaded from the log book's own folio row, so the two books keep
                // separate sequences. Going on from the summary's last value would carry the
                // summary's numbers into the log.
                _query.AppendLine("SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ_B AND ESTATUS='A')-1)");
                // Same one-pass numbering as the summary, now counting up from the log's own
                // folio.
                _query.AppendLine("UPDATE "+ headerBitacoraResumenGenLn +"  SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAALTA OPTION(MAXDOP 1);");
                // Stores the log's next free folio in the same way as for the summary.
                _query.AppendLine("UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ_B;");
                _query.AppendLine("");
                // The temporary tables are dropped explicitly at the end. An error earlier in the
                // text stops before these lines.
                _query.AppendLine("DROP TABLE #ESTATUS_SAT");
                _query.AppendLine("DROP TABLE #ESTATUS_DOF ");
                _query.AppendLine("DROP TABLE #ESTATUS_NOT ");
                _query.AppendLine("DROP TABLE #TMP");
                // Only text is returned. Running it is left to the caller, and it needs @ORIGEN
                // and @USUARIO supplied.
                return _query.ToString();
            }
            catch (Exception ex)
            {
                // The usual cause here is a failed header lookup, including the null MaestraDal
                // left by a constructor that found no connection string.
                throw new Exception("CLS_ResumenGenLNDAL.scriptsResumen69B: " + ex.Message);
            }
        }

        public string ScriptsLoadResumenGeneral69B()
        {
            try
            {
                // The supplier and client catalogs are used only in verification mode, to confirm
                // that each RFC from #RFCS exists and to take its name.
                string headerProveedor = MaestraDal.GetHeaderTableName("eSupplier");
                string headerCliente = MaestraDal.GetHeaderTableName("eClient");
                string headerSAT = MaestraDal.GetHeaderTableName("RFCArticulo69B");
                string headerDOF = MaestraDal.GetHeaderTableName("RFCDOF69B");
                string headerNotificaciones = MaestraDal.GetHeaderTableName("RFCNotificaciones69B");
                string headerResumenGenLN = MaestraDal.GetHeaderTableName(BookName);

                System.Text.StringBuilder _query = new System.Text.StringBuilder();

                // @SQL holds the dynamically built SELECT that copies the summary into #TMP.
                _query.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                _query.AppendLine("");
                _query.AppendLine("/*");
                _query.AppendLine("@VERIFICAR");
                _query.AppendLine("0= VERIFICACION");
                _query.AppendLine("1= CARGAR GRID INICIO");
                _query.AppendLine("*/");

                _query.AppendLine("/*");
                _query.AppendLine("@ORIGEN");
                _query.AppendLine("0 - CLIENTES Y PROVEEDORES");
                _query.AppendLine("1 - PROVEEDORES");
                _query.AppendLine("2 -CLIENTES");
                _query.AppendLine("*/");
                _query.AppendLine("");
                // Starting from empty text lets the statements below append to @SQL with +.
                _query.AppendLine("SET @SQL=''");
                // On error, CATCH returns one row with an ERROR column instead of raising, then
                // rolls back. Callers have to check the returned table for that column.
                _query.AppendLine("BEGIN TRY");
                // The temporary tables and every change are inside the transaction, so a failure
                // rolls them back together with the work.
                _query.AppendLine("	BEGIN TRANSACTION;");
                // ESTATUSINVESTIGACIONGENERAL starts empty and is filled from the lists further
                // down.
                _query.AppendLine("	CREATE TABLE #TMP(RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), TIPO_SAT NVARCHAR(1000), TIPO_DOF NVARCHAR(1000), TIPO_NOTIFICACION NVARCHAR(1000), SAT BIT, DOF BIT, NOTIFICACIONES BIT)");
                // Holds RFCs from #RFCS that have an active catalog row, tagged with the origin of
                // that catalog.
                _query.AppendLine("	CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                // Collects the non-empty general statuses from the three active lists, to be
                // copied onto #TMP rows.
                _query.AppendLine("	CREATE TABLE #ESTATUSGENERAL (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), ESTATUS NVARCHAR(500))");
                _query.AppendLine("");
                // The origin filter is appended as text and run through sp_executesql. With an
                // @ORIGEN other than 0, 1 or 2 only the NUM_DOC filter applies, so every origin is
                // read.
                _query.AppendLine("	SET @SQL='INSERT INTO #TMP'+ CHAR(13) ");
                // The empty fourth value fills ESTATUSINVESTIGACIONGENERAL, which is set from the
                // lists below.
                _query.AppendLine("	SET @SQL= @SQL + 'SELECT RFC, RAZONSOCIAL, ORIGEN,'''' ,TIPOSAT , TIPODOF , TIPONOTIFICACION ,SAT,DOF,NOTIFICACIONES FROM "+ headerResumenGenLN +" WHERE NUM_DOC >0'");
                // Example: @ORIGEN 1 produces "... WHERE NUM_DOC >0 AND ORIGEN IN
                // ('PROVEEDORES')".
                _query.AppendLine("	IF (@ORIGEN =0) BEGIN");
                _query.AppendLine("		SET @SQL = @SQL + ' AND ORIGEN IN (''PROVEEDORES'',''CLIENTES'')'");
                _query.AppendLine("	END ELSE BEGIN");
                _query.AppendLine("		IF (@ORIGEN =1) BEGIN");
                _query.AppendLine("			SET @SQL = @SQL + ' AND ORIGEN IN (''PROVEEDORES'')'");
                _query.AppendLine("		END ELSE BEGIN");
                _query.AppendLine("			IF (@ORIGEN =2) BEGIN");
                _query.AppendLine("				SET @SQL = @SQL + ' AND ORIGEN IN (''CLIENTES'')'");
                _query.AppendLine("			END");
                _query.AppendLine("		END");
                _query.AppendLine("	END");
                // The dynamic batch runs in the same session, so it can fill the #TMP created
                // above.
                _query.AppendLine("	EXECUTE SP_EXECUTESQL @SQL");
                _query.AppendLine("");
                // Takes only statuses from active list rows whose status is not empty. UNION
                // removes identical RFC, origin and status triples.
                _query.AppendLine("	INSERT INTO #ESTATUSGENERAL");
                // The status is read from the lists themselves, not from the summary, which has no
                // such column.
                _query.AppendLine("	SELECT SAT.RFC, SAT.ORIGEN, SAT.ESTATUSINVESTIGACIONGENERAL FROM "+ headerSAT +" SAT");
                _query.AppendLine("	WHERE SAT.NUM_DOC>0 AND ISNULL(SAT.ESTATUSINVESTIGACIONGENERAL,'')<>'' ");
                _query.AppendLine("	UNION");
                _query.AppendLine("	SELECT DOF.RFC, DOF.ORIGEN,DOF.ESTATUSINVESTIGACIONGENERAL FROM "+ headerDOF +" DOF");
                _query.AppendLine("	WHERE DOF.NUM_DOC>0AND ISNULL(DOF.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                _query.AppendLine("	UNION");
                _query.AppendLine("	SELECT NOTF.RFC, NOTF.ORIGEN,NOTF.ESTATUSINVESTIGACIONGENERAL  FROM "+ headerNotificaciones  +" NOTF");
                _query.AppendLine("	WHERE NOTF.NUM_DOC>0AND ISNULL(NOTF.ESTATUSINVESTIGACIONGENERAL,'')<>''	");
                _query.AppendLine("");
                _query.AppendLine("	UPDATE  T1");
                // Matched by RFC only, so the status goes onto that RFC's rows under both origins.
                _query.AppendLine("	SET T1.ESTATUSINVESTIGACIONGENERAL = T2.ESTATUS FROM #TMP T1");
                _query.AppendLine("	INNER JOIN #ESTATUSGENERAL T2");
                _query.AppendLine("	ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("	WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("");
                // Verification mode only. RFCs in #RFCS that have an active catalog row get a row
                // marked 'RFC SIN INCIDENCIAS' when they are not already in the summary. The two
                // listed RFCs are never added.
                _query.AppendLine("	IF (@VERIFICAR =0) BEGIN");
                _query.AppendLine("		IF (@ORIGEN=0) BEGIN");
                _query.AppendLine("			INSERT INTO #RFCTMP");
                _query.AppendLine("			SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                _query.AppendLine("			INNER JOIN "+ headerCliente +" CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                _query.AppendLine("");
                // The supplier pass runs after the client pass. Both go into #RFCTMP with their
                // own origin tag.
                _query.AppendLine("			INSERT INTO #RFCTMP");
                _query.AppendLine("			SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                _query.AppendLine("			INNER JOIN "+ headerProveedor +" PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                _query.AppendLine("		END ELSE BEGIN");
                _query.AppendLine("			IF (@ORIGEN=1) BEGIN");
                _query.AppendLine("				INSERT INTO #RFCTMP");
                _query.AppendLine("				SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                _query.AppendLine("				INNER JOIN "+ headerProveedor +" PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                _query.AppendLine("			END ELSE BEGIN");
                _query.AppendLine("				IF (@ORIGEN=2) BEGIN");
                _query.AppendLine("					INSERT INTO #RFCTMP");
                _query.AppendLine("					SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                _query.AppendLine("					INNER JOIN "+ headerCliente +" CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                _query.AppendLine("				END");
                _query.AppendLine("			END");
                _query.AppendLine("		END");
                _query.AppendLine("");
                // ESTATUSINVESTIGACIONGENERAL is left out of the column list, so these added rows
                // carry NULL there, not ''.
                _query.AppendLine("		INSERT INTO #TMP (RFC,RAZONSOCIAL,ORIGEN,TIPO_SAT ,TIPO_DOF,  TIPO_NOTIFICACION , SAT,DOF,NOTIFICACIONES  )");
                // All three type columns are set to the clean-RFC label and the three flags to 0,
                // because these RFCs appear on no list in the summary.
                _query.AppendLine("		SELECT T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS','RFC SIN INCIDENCIAS','RFC SIN INCIDENCIAS',0,0,0");
                _query.AppendLine("		FROM #RFCTMP T1");
                // Keeps only RFCs that have no #TMP row under any origin.
                _query.AppendLine("		LEFT JOIN #TMP T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT ");
                // A #RFCTMP RFC with two origins and no summary row is added twice, once per
                // origin.
                _query.AppendLine("		WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                _query.AppendLine("");
                _query.AppendLine("	END");
                _query.AppendLine("");
                // Any type that is still blank, including the empty lists the summary build
                // writes, is shown as 'RFC SIN INCIDENCIAS'.
                _query.AppendLine("	UPDATE #TMP SET TIPO_SAT ='RFC SIN INCIDENCIAS' WHERE ISNULL(TIPO_SAT,'') =''");
                _query.AppendLine("	UPDATE #TMP SET TIPO_DOF ='RFC SIN INCIDENCIAS' WHERE ISNULL(TIPO_DOF ,'') =''");
                _query.AppendLine("	UPDATE #TMP SET TIPO_NOTIFICACION  ='RFC SIN INCIDENCIAS' WHERE ISNULL(TIPO_NOTIFICACION,'') =''");
                _query.AppendLine("");
                // Same columns, order and aliases as the final SELECT of the individual load, so
                // both results have one shape.
                _query.AppendLine("	SELECT RFC, RAZONSOCIAL,ORIGEN,ESTATUSINVESTIGACIONGENERAL,DOF ,TIPO_DOF AS [TIPODOF] ,NOTIFICACIONES ,TIPO_NOTIFICACION AS [TIPONOTIFICACION] ,SAT, TIPO_SAT AS [TIPOSAT]  FROM #TMP");
                _query.AppendLine("");
                // The temporary tables are dropped inside TRY before the commit. On error, the
                // rollback discards them along with the rest.
                _query.AppendLine("	DROP TABLE #TMP");
                _query.AppendLine("	DROP TABLE #RFCTMP");
                _query.AppendLine("	DROP TABLE #ESTATUSGENERAL");
                // The commit is reached only when every statement succeeded.
                _query.AppendLine("	COMMIT TRANSACTION;");
                _query.AppendLine("END TRY");
                _query.AppendLine("BEGIN CATCH");
                // The error row is selected before the rollback, so the caller gets a one-column
                // table in place of the usual result set.
                _query.AppendLine("	SELECT ERROR_MESSAGE() AS ERROR");
                _query.AppendLine("	ROLLBACK TRANSACTION;");
                _query.AppendLine("END CATCH");

                // Like the other builders, this returns text only, and it is expected to run where
                // @ORIGEN and @VERIFICAR are defined.
                return _query.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsLoadResumen69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs the named stored procedure on the caller's open connection with the two parameters
        /// the rebuild text reads. The returned table is whatever that procedure selects. The 999
        /// is handed to SqlHelper as is.
        /// </summary>
        public DataTable ExecuteNewSummary(string procedureName, CLS_Enums_Info.OriginType Origen, SqlConnection Connection)
        {
            try
            {
                Hashtable _parameters = new Hashtable();
                // gUsuario comes from the static GLOBAL import, so the user recorded in the
                // summary and log is whoever is logged in when this runs.
                _parameters.Add("@USUARIO", gUsuario.Login);
                // Convert.ToInt32 on an enum yields its underlying number. The script treats 0, 1
                // and 2 as both origins, suppliers and clients.
                _parameters.Add("@ORIGEN", Convert.ToInt32(Origen));

                return SqlHelper.GetTableFromStoredProcedure(procedureName, _parameters, Connection, 999);
            }
            catch(Exception ex)
            {
                // Unlike the other methods, the prefix here carries no class name.
                throw new Exception(string.Format("ExecuteNewSummary: {0}", ex.Message));
            }
        }
        public DataTable LoadGridResumenA69B(string procedureName, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar,SqlConnection Connection)
        {
            try
            {
                Hashtable _parameters = new Hashtable();
                _parameters.Add("@VERIFICAR", Verificar);
                // The origin is sent as its underlying number, the form the script's IF tests
                // compare against.
                _parameters.Add("@ORIGEN", Convert.ToInt32(Origen));

                return SqlHelper.GetTableFromStoredProcedure(procedureName, _parameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("LoadGridResumenA69B: {0}", ex.Message));
            }
        }

        public string ScriptsLoadResumenIndividual69B()
        {
            try
            {
                string headerProveedor = MaestraDal.GetHeaderTableName("eSupplier");
                string headerCliente = MaestraDal.GetHeaderTableName("eClient");
                string headerSAT = MaestraDal.GetHeaderTableName("RFCArticulo69B");
                string headerDOF = MaestraDal.GetHeaderTableName("RFCDOF69B");
                string headerNotificaciones = MaestraDal.GetHeaderTableName("RFCNotificaciones69B");
                string headerResumenGenLN = MaestraDal.GetHeaderTableName(BookName);

                System.Text.StringBuilder _query = new System.Text.StringBuilder();

                // The header, the comment block and the TRY and transaction frame match the
                // general load, so both return the same result or error shape.
                _query.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                _query.AppendLine("");
                _query.AppendLine("/*");
                _query.AppendLine("@VERIFICAR");
                _query.AppendLine("0= VERIFICACION");
                _query.AppendLine("1= CARGAR GRID INICIO");
                _query.AppendLine("*/");

                _query.AppendLine("/*");
                _query.AppendLine("@ORIGEN");
                _query.AppendLine("0 - CLIENTES Y PROVEEDORES");
                _query.AppendLine("1 - PROVEEDORES");
                _query.AppendLine("2 -CLIENTES");
                _query.AppendLine("*/");
                _query.AppendLine("");
                _query.AppendLine("SET @SQL=''");
                _query.AppendLine("BEGIN TRY");
                _query.AppendLine("	BEGIN TRANSACTION;");
                // Same ten-column #TMP as the general load, built here from the #RESULT_I tables
                // instead of the stored summary.
                _query.AppendLine("	CREATE TABLE #TMP(RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), TIPO_SAT NVARCHAR(1000), TIPO_DOF NVARCHAR(1000), TIPO_NOTIFICACION NVARCHAR(1000), SAT BIT, DOF BIT, NOTIFICACIONES BIT)");
                _query.AppendLine("	CREATE TABLE #ESTATUS_SAT (RFC NVARCHAR(50),TIPO NVARCHAR(50), ORIGEN NVARCHAR(50))");
                _query.AppendLine("	CREATE TABLE #ESTATUS_DOF (RFC NVARCHAR(50),TIPO NVARCHAR(50), ORIGEN NVARCHAR(50))");
                _query.AppendLine("	CREATE TABLE #ESTATUS_NOT (RFC NVARCHAR(50),TIPO NVARCHAR(50), ORIGEN NVARCHAR(50))");
                _query.AppendLine("	CREATE TABLE #ESTATUSGENERAL (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), ESTATUS NVARCHAR(500))");
                // #RFCTMP lists every requested RFC: the catalog ones with their origin and name,
                // and the rest with empty text.
                _query.AppendLine("	CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                _query.AppendLine("");
                _query.AppendLine("	IF (@VERIFICAR = 0)  BEGIN");
                _query.AppendLine("		IF (@ORIGEN=0) BEGIN");
                // As in the general load, the two listed RFCs are kept out. Here they reach
                // #RFCTMP only through the empty-origin step below.
                _query.AppendLine("			INSERT INTO #RFCTMP");
                _query.AppendLine("			SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                _query.AppendLine("			INNER JOIN "+ headerCliente +" CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                _query.AppendLine("");
                _query.AppendLine("			INSERT INTO #RFCTMP");
                _query.AppendLine("			SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                _query.AppendLine("			INNER JOIN "+ headerProveedor +" PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                _query.AppendLine("");
                // RFCs from #RFCS found in no catalog are kept with an empty origin and name, so
                // they still get a row at the end.
                _query.AppendLine("			INSERT INTO #RFCTMP");
                _query.AppendLine("			SELECT R1.RFC,'',''	FROM #RFCS R1");
                _query.AppendLine("			LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("			WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                _query.AppendLine("");
                // The SELECTs below cover, for each list, supplier hits, client hits and hits
                // without an origin. UNION merges identical rows.
                _query.AppendLine("			INSERT INTO #TMP");
                // #TMP has ten columns here. The extra empty value fills
                // ESTATUSINVESTIGACIONGENERAL.
                _query.AppendLine("			SELECT SAT.RFC, P.RAZONSOCIAL,'PROVEEDORES','','','','',0,0,0 FROM #RESULT_I_SAT69B SAT");
                // The name is taken from any catalog row with this RFC, because this join has no
                // NUM_DOC filter, unlike the #RFCTMP inserts.
                _query.AppendLine("			LEFT JOIN "+ headerProveedor +" P ON P.RFC COLLATE DATABASE_DEFAULT = SAT.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("			WHERE ORIGEN ='PROVEEDORES'");
                _query.AppendLine("			UNION");
                _query.AppendLine("			SELECT DOF.RFC, P.RAZONSOCIAL,'PROVEEDORES','','','','',0,0,0 FROM #RESULT_I_DOF69B DOF");
                _query.AppendLine("			LEFT JOIN "+ headerProveedor +" P ON P.RFC COLLATE DATABASE_DEFAULT = DOF.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("			WHERE ORIGEN ='PROVEEDORES'--RFCDOF69B");
                _query.AppendLine("			UNION");
                _query.AppendLine("			SELECT NOTF.RFC, P.RAZONSOCIAL,'PROVEEDORES','','','','',0,0,0  FROM #RESULT_I_NOT69B NOTF");
                _query.AppendLine("			LEFT JOIN "+ headerProveedor +" P ON P.RFC COLLATE DATABASE_DEFAULT = NOTF.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("			WHERE ORIGEN ='PROVEEDORES'--RFCNOTIFICACIONES69B");
                _query.AppendLine("			UNION");
                _query.AppendLine("			SELECT SAT.RFC, C.RAZONSOCIAL,'CLIENTES','','','','',0,0,0 FROM #RESULT_I_SAT69B SAT");
                _query.AppendLine("			LEFT JOIN "+ headerCliente +" C ON C.RFC COLLATE DATABASE_DEFAULT = SAT.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("			WHERE ORIGEN ='CLIENTES'");
                _query.AppendLine("			UNION");
                _query.AppendLine("			SELECT DOF.RFC, C.RAZONSOCIAL,'CLIENTES','','','','',0,0,0 FROM #RESULT_I_DOF69B DOF");
                _query.AppendLine("			LEFT JOIN "+ headerCliente +" C ON C.RFC COLLATE DATABASE_DEFAULT = DOF.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("			WHERE  ORIGEN ='CLIENTES'--RFCDOF69B");
                _query.AppendLine("			UNION");
                _query.AppendLine("			SELECT NOTF.RFC, C.RAZONSOCIAL,'CLIENTES','','','','',0,0,0  FROM #RESULT_I_NOT69B NOTF");
                _query.AppendLine("			LEFT JOIN "+ headerCliente +" C ON C.RFC COLLATE DATABASE_DEFAULT = NOTF.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("			WHERE ORIGEN ='CLIENTES'--RFCNOTIFICACIONES69B");
                _query.AppendLine("			UNION");
                // Hits with no origin come in with an empty origin and name. Entries marked 'RFC
                // SIN INCIDENCIAS' are left out, so a clean result on its own adds no row.
                _query.AppendLine("			SELECT SAT.RFC, '','','','','','',0,0,0 FROM #RESULT_I_SAT69B SAT");
                _query.AppendLine("			WHERE ISNULL(ORIGEN,'') ='' AND ISNULL(SAT.TIPO,'')<>'RFC SIN INCIDENCIAS'");
                _query.AppendLine("			UNION");
                _query.AppendLine("			SELECT DOF.RFC, '','','','','','',0,0,0 FROM #RESULT_I_DOF69B DOF");
                _query.AppendLine("			WHERE ISNULL(ORIGEN,'') ='' AND ISNULL(DOF.TIPO,'')<>'RFC SIN INCIDENCIAS'");
                _query.AppendLine("			UNION");
                _query.AppendLine("			SELECT NOTF.RFC, '','','','','','',0,0,0 FROM #RESULT_I_NOT69B NOTF");
                _query.AppendLine("			WHERE ISNULL(ORIGEN,'') ='' AND ISNULL(NOTF.TIPO,'')<>'RFC SIN INCIDENCIAS'");
                // The @ORIGEN 1 and 2 branches repeat this pattern for a single catalog and keep
                // the empty-origin SELECTs.
                _query.AppendLine("		END ELSE BEGIN");
                _query.AppendLine("			IF (@ORIGEN=1) BEGIN");
                _query.AppendLine("				INSERT INTO #RFCTMP");
                _query.AppendLine("				SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                _query.AppendLine("				INNER JOIN "+ headerProveedor +" PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                _query.AppendLine("");
                _query.AppendLine("				INSERT INTO #RFCTMP");
                _query.AppendLine("				SELECT R1.RFC,'',''	FROM #RFCS R1");
                _query.AppendLine("				LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("				WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                _query.AppendLine("");
                // Only supplier hits and hits without an origin are kept in this branch. Client
                // hits from the result tables are ignored.
                _query.AppendLine("				INSERT INTO #TMP");
                _query.AppendLine("				SELECT SAT.RFC, P.RAZONSOCIAL,'PROVEEDORES','','','','',0,0,0 FROM #RESULT_I_SAT69B SAT");
                _query.AppendLine("				LEFT JOIN "+ headerProveedor +" P ON P.RFC COLLATE DATABASE_DEFAULT = SAT.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("				WHERE  ORIGEN ='PROVEEDORES'");
                _query.AppendLine("				UNION");
                _query.AppendLine("				SELECT DOF.RFC, P.RAZONSOCIAL,'PROVEEDORES','','','','',0,0,0 FROM #RESULT_I_DOF69B DOF");
                _query.AppendLine("				LEFT JOIN "+ headerProveedor +" P ON P.RFC COLLATE DATABASE_DEFAULT = DOF.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("				WHERE  ORIGEN ='PROVEEDORES'--RFCDOF69B");
                _query.AppendLine("				UNION");
                _query.AppendLine("				SELECT NOTF.RFC, P.RAZONSOCIAL,'PROVEEDORES','','','','',0,0,0  FROM #RESULT_I_NOT69B NOTF");
                _query.AppendLine("				LEFT JOIN "+ headerProveedor +" P ON P.RFC COLLATE DATABASE_DEFAULT = NOTF.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("				WHERE ORIGEN ='PROVEEDORES'--RFCNOTIFICACIONES69B");
                _query.AppendLine("				UNION");
                _query.AppendLine("				SELECT SAT.RFC, '','','','','','',0,0,0 FROM #RESULT_I_SAT69B SAT");
                _query.AppendLine("				WHERE ISNULL(ORIGEN,'') ='' AND ISNULL(SAT.TIPO,'')<>'RFC SIN INCIDENCIAS'");
                _query.AppendLine("				UNION");
                _query.AppendLine("				SELECT DOF.RFC, '','','','','','',0,0,0 FROM #RESULT_I_DOF69B DOF");
                _query.AppendLine("				WHERE ISNULL(ORIGEN,'') ='' AND ISNULL(DOF.TIPO,'')<>'RFC SIN INCIDENCIAS'");
                _query.AppendLine("				UNION");
                _query.AppendLine("				SELECT NOTF.RFC, '','','','','','',0,0,0 FROM #RESULT_I_NOT69B NOTF");
                _query.AppendLine("				WHERE ISNULL(ORIGEN,'') ='' AND ISNULL(NOTF.TIPO,'')<>'RFC SIN INCIDENCIAS'");
                _query.AppendLine("");
                _query.AppendLine("				END ELSE BEGIN");
                // As in the rebuild, an @ORIGEN other than 0, 1 or 2 leaves both #RFCTMP and #TMP
                // empty at this point.
                _query.AppendLine("				IF (@ORIGEN = 2) BEGIN");
                _query.AppendLine("					INSERT INTO #RFCTMP");
                _query.AppendLine("					SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                _query.AppendLine("					INNER JOIN "+ headerCliente +" CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                _query.AppendLine("");
                _query.AppendLine("					INSERT INTO #RFCTMP");
                _query.AppendLine("					SELECT R1.RFC,'',''	FROM #RFCS R1");
                _query.AppendLine("					LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("					WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                _query.AppendLine("");
                _query.AppendLine("					INSERT INTO #TMP");
                _query.AppendLine("					SELECT SAT.RFC, C.RAZONSOCIAL,'CLIENTES','','','','',0,0,0 FROM #RESULT_I_SAT69B SAT");
                _query.AppendLine("					LEFT JOIN "+ headerCliente +" C ON C.RFC COLLATE DATABASE_DEFAULT = SAT.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("					WHERE ORIGEN ='CLIENTES'");
                _query.AppendLine("					UNION");
                _query.AppendLine("					SELECT DOF.RFC, C.RAZONSOCIAL,'CLIENTES','','','','',0,0,0 FROM #RESULT_I_DOF69B DOF");
                _query.AppendLine("					LEFT JOIN "+ headerCliente +" C ON C.RFC COLLATE DATABASE_DEFAULT = DOF.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("					WHERE ORIGEN ='CLIENTES'--RFCDOF69B");
                _query.AppendLine("					UNION");
                _query.AppendLine("					SELECT NOTF.RFC, C.RAZONSOCIAL,'CLIENTES','','','','',0,0,0  FROM #RESULT_I_NOT69B NOTF");
                _query.AppendLine("					LEFT JOIN "+ headerCliente +" C ON C.RFC COLLATE DATABASE_DEFAULT = NOTF.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("					WHERE ORIGEN ='CLIENTES'--RFCNOTIFICACIONES69B");
                _query.AppendLine("					UNION");
                _query.AppendLine("					SELECT SAT.RFC, '','','','','','',0,0,0 FROM #RESULT_I_SAT69B SAT");
                _query.AppendLine("					WHERE ISNULL(ORIGEN,'') ='' AND ISNULL(SAT.TIPO,'')<>'RFC SIN INCIDENCIAS'");
                _query.AppendLine("					UNION");
                _query.AppendLine("					SELECT DOF.RFC, '','','','','','',0,0,0 FROM #RESULT_I_DOF69B DOF");
                _query.AppendLine("					WHERE ISNULL(ORIGEN,'') ='' AND ISNULL(DOF.TIPO,'')<>'RFC SIN INCIDENCIAS'");
                _query.AppendLine("					UNION");
                _query.AppendLine("					SELECT NOTF.RFC, '','','','','','',0,0,0 FROM #RESULT_I_NOT69B NOTF");
                _query.AppendLine("					WHERE ISNULL(ORIGEN,'') ='' AND ISNULL(NOTF.TIPO,'')<>'RFC SIN INCIDENCIAS'");
                _query.AppendLine("				END");
                _query.AppendLine("			END");
                _query.AppendLine("		END");
                _query.AppendLine("");
                _query.AppendLine("		/*SAT 69B*/");
                // The flags are matched by RFC only, as in the rebuild, so an RFC present under
                // two origins gets the flag on both rows.
                _query.AppendLine("		UPDATE  T1");
                _query.AppendLine("		SET T1.SAT = 1 FROM #TMP T1");
                _query.AppendLine("		INNER JOIN #RESULT_I_SAT69B T2");
                _query.AppendLine("		ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                // Entries marked 'RFC SIN INCIDENCIAS' do not set the flag.
                _query.AppendLine("		WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND ISNULL(T2.TIPO,'') <>'RFC SIN INCIDENCIAS'");
                _query.AppendLine("");
                // Unlike the flags, the type lists take every matching entry, including 'RFC SIN
                // INCIDENCIAS'.
                _query.AppendLine("		INSERT INTO #ESTATUS_SAT");
                // The ORIGEN stored here comes from the result row. Entries with no origin still
                // match #TMP rows whose origin is also empty.
                _query.AppendLine("		SELECT SAT.RFC,SAT.TIPO,SAT.ORIGEN FROM #RESULT_I_SAT69B SAT");
                _query.AppendLine("		LEFT JOIN #TMP T ON  SAT.RFC COLLATE DATABASE_DEFAULT = T.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("		WHERE SAT.RFC COLLATE DATABASE_DEFAULT = T.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("");
                _query.AppendLine("		/*DOF 69B*/");
                _query.AppendLine("		UPDATE  T1");
                _query.AppendLine("		SET T1.DOF  = 1 FROM #TMP T1");
                _query.AppendLine("		INNER JOIN #RESULT_I_DOF69B T2");
                _query.AppendLine("		ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("		WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND ISNULL(T2.TIPO,'') <>'RFC SIN INCIDENCIAS'");
                _query.AppendLine("");
                _query.AppendLine("		INSERT INTO #ESTATUS_DOF");
                _query.AppendLine("		SELECT DOF.RFC,DOF.TIPO,DOF.ORIGEN FROM #RESULT_I_DOF69B DOF");
                _query.AppendLine("		LEFT JOIN #TMP T ON  DOF.RFC COLLATE DATABASE_DEFAULT = T.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("		WHERE DOF.RFC COLLATE DATABASE_DEFAULT = T.RFC COLLATE DATABASE_DEFAULT ");
                _query.AppendLine("");
                _query.AppendLine("		/*NOTIFICACIONES 69B*/");
                _query.AppendLine("		UPDATE  T1");
                _query.AppendLine("		SET T1.NOTIFICACIONES  = 1 FROM #TMP T1");
                _query.AppendLine("		INNER JOIN #RESULT_I_NOT69B T2");
                _query.AppendLine("		ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("		WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND ISNULL(T2.TIPO,'') <>'RFC SIN INCIDENCIAS'");
                _query.AppendLine("");
                _query.AppendLine("		INSERT INTO #ESTATUS_NOT ");
                _query.AppendLine("		SELECT NOTF.RFC,NOTF.TIPO,NOTF.ORIGEN FROM #RESULT_I_NOT69B NOTF");
                _query.AppendLine("		LEFT JOIN #TMP T ON  NOTF.RFC COLLATE DATABASE_DEFAULT = T.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("		WHERE NOTF.RFC COLLATE DATABASE_DEFAULT = T.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("");
                // The cursor block below repeats the rebuild's logic, turning each RFC and origin
                // pair's entries into comma-joined type lists.
                _query.AppendLine("		DECLARE @RFC NVARCHAR(50)");
                _query.AppendLine("		DECLARE @ORIGEN_RFC NVARCHAR(50)");
                _query.AppendLine("		DECLARE @LISTA_ESTATUS NVARCHAR(MAX)");
                _query.AppendLine("		DECLARE @ESTATUS NVARCHAR(500)");
                _query.AppendLine("		DECLARE @TIPO NVARCHAR(50)");
                _query.AppendLine("");
                _query.AppendLine("		SET @RFC=''");
                _query.AppendLine("		SET @ORIGEN_RFC=''");
                _query.AppendLine("		SET @LISTA_ESTATUS=''");
                _query.AppendLine("		SET @ESTATUS=''");
                _query.AppendLine("		SET @TIPO=''");
                _query.AppendLine("");
                // Declared inside the IF block, so with @VERIFICAR not 0 no cursor is created and
                // nothing needs to be released.
                _query.AppendLine("		DECLARE #ESTATUS_C CURSOR FOR ");
                _query.AppendLine("		SELECT DISTINCT RFC,ORIGEN ");
                _query.AppendLine("		FROM #TMP ");
                _query.AppendLine("		OPEN #ESTATUS_C ");
                // An empty #TMP fails this fetch, and the loop is skipped entirely.
                _query.AppendLine("		FETCH NEXT FROM #ESTATUS_C INTO @RFC,  @ORIGEN_RFC");
                _query.AppendLine("		IF @@FETCH_STATUS <> 0 ");
                _query.AppendLine("			PRINT '<<None>>' ");
                _query.AppendLine("		WHILE @@FETCH_STATUS = 0 ");
                _query.AppendLine("		BEGIN");
                _query.AppendLine("			/*SAT*/");
                _query.AppendLine("			DECLARE #UNIR_ESTATUS_SAT CURSOR FOR ");
                _query.AppendLine("			SELECT TIPO FROM #ESTATUS_SAT WHERE RFC =   @RFC AND ORIGEN =   @ORIGEN_RFC");
                _query.AppendLine("			OPEN #UNIR_ESTATUS_SAT ");
                _query.AppendLine("			FETCH NEXT FROM #UNIR_ESTATUS_SAT INTO @TIPO");
                _query.AppendLine("			IF @@FETCH_STATUS <> 0 ");
                _query.AppendLine("				PRINT '<<None>>'");
                _query.AppendLine("			WHILE @@FETCH_STATUS = 0 ");
                _query.AppendLine("			BEGIN");
                _query.AppendLine("				IF ISNULL(@LISTA_ESTATUS,'')='' BEGIN");
                _query.AppendLine("					SET @LISTA_ESTATUS= @TIPO ");
                _query.AppendLine("				END ELSE BEGIN");
                _query.AppendLine("					SET @LISTA_ESTATUS= @LISTA_ESTATUS +','+@TIPO ");
                _query.AppendLine("				END");
                _query.AppendLine("");
                _query.AppendLine("				FETCH NEXT FROM #UNIR_ESTATUS_SAT INTO  @TIPO");
                _query.AppendLine("				END");
                _query.AppendLine("			CLOSE #UNIR_ESTATUS_SAT");
                _query.AppendLine("			DEALLOCATE #UNIR_ESTATUS_SAT ");
                _query.AppendLine("");
                // When a clean entry and a real hit share a pair, both TIPO values are joined,
                // because the status tables did not filter on the label.
                _query.AppendLine("			UPDATE #TMP SET TIPO_SAT = @LISTA_ESTATUS WHERE RFC = @RFC AND ORIGEN =@ORIGEN_RFC ");
                _query.AppendLine("			SET @LISTA_ESTATUS=''");
                _query.AppendLine("			SET @TIPO=''");
                _query.AppendLine("			SET @LISTA_ESTATUS =''");
                _query.AppendLine("");
                _query.AppendLine("			/*DOF*/");
                _query.AppendLine("			DECLARE #UNIR_ESTATUS_DOF CURSOR FOR 	  ");
                _query.AppendLine("			SELECT TIPO FROM #ESTATUS_DOF WHERE RFC =   @RFC AND ORIGEN =   @ORIGEN_RFC");
                _query.AppendLine("			OPEN #UNIR_ESTATUS_DOF");
                _query.AppendLine("			FETCH NEXT FROM #UNIR_ESTATUS_DOF INTO @TIPO");
                _query.AppendLine("			IF @@FETCH_STATUS <> 0");
                _query.AppendLine("				PRINT '<<None>>'");
                _query.AppendLine("			WHILE @@FETCH_STATUS = 0 ");
                _query.AppendLine("			BEGIN ");
                _query.AppendLine("				IF ISNULL(@LISTA_ESTATUS,'')='' BEGIN");
                _query.AppendLine("					SET @LISTA_ESTATUS= @TIPO");
                _query.AppendLine("				END ELSE BEGIN");
                _query.AppendLine("					SET @LISTA_ESTATUS= @LISTA_ESTATUS +','+@TIPO ");
                _query.AppendLine("				END");
                _query.AppendLine("");
                _query.AppendLine("				FETCH NEXT FROM #UNIR_ESTATUS_DOF INTO  @TIPO");
                _query.AppendLine("				END");
                _query.AppendLine("");
                _query.AppendLine("			CLOSE #UNIR_ESTATUS_DOF");
                _query.AppendLine("			DEALLOCATE #UNIR_ESTATUS_DOF");
                _query.AppendLine("");
                // Writes the pair's DOF list before the reset lines clear it.
                _query.AppendLine("			UPDATE #TMP SET TIPO_DOF = @LISTA_ESTATUS WHERE RFC = @RFC AND ORIGEN =@ORIGEN_RFC ");
                _query.AppendLine("			SET @LISTA_ESTATUS='' ");
                _query.AppendLine("			SET @TIPO=''");
                _query.AppendLine("			SET @LISTA_ESTATUS =''");
                _query.AppendLine("");
                _query.AppendLine("			/*NOTIFICACIONES*/	");
                _query.AppendLine("			DECLARE #UNIR_ESTATUS_NOT CURSOR FOR ");
                _query.AppendLine("			SELECT TIPO ");
                _query.AppendLine("			FROM #ESTATUS_NOT WHERE RFC =   @RFC AND ORIGEN =   @ORIGEN_RFC");
                _query.AppendLine("			OPEN #UNIR_ESTATUS_NOT ");
                _query.AppendLine("			FETCH NEXT FROM #UNIR_ESTATUS_NOT INTO @TIPO");
                _query.AppendLine("			IF @@FETCH_STATUS <> 0 ");
                _query.AppendLine("				PRINT '<<None>>'");
                _query.AppendLine("			WHILE @@FETCH_STATUS = 0 ");
                _query.AppendLine("			BEGIN");
                _query.AppendLine("				IF ISNULL(@LISTA_ESTATUS,'')='' BEGIN");
                _query.AppendLine("					SET @LISTA_ESTATUS= @TIPO ");
                _query.AppendLine("				END ELSE BEGIN");
                _query.AppendLine("					SET @LISTA_ESTATUS= @LISTA_ESTATUS +','+@TIPO ");
                _query.AppendLine("				END");
                _query.AppendLine("");
                _query.AppendLine("				FETCH NEXT FROM #UNIR_ESTATUS_NOT INTO  @TIPO");
                _query.AppendLine("				END");
                _query.AppendLine("			CLOSE #UNIR_ESTATUS_NOT ");
                _query.AppendLine("			DEALLOCATE #UNIR_ESTATUS_NOT");
                _query.AppendLine("");
                // Writes the pair's notifications list. After the reset below, @LISTA_ESTATUS is
                // empty again when the next pair's SAT pass starts.
                _query.AppendLine("			UPDATE #TMP SET TIPO_NOTIFICACION = @LISTA_ESTATUS WHERE RFC = @RFC AND ORIGEN =@ORIGEN_RFC");
                _query.AppendLine("			SET @LISTA_ESTATUS=''");
                _query.AppendLine("			SET @TIPO=''");
                _query.AppendLine("			SET @LISTA_ESTATUS =''");
                _query.AppendLine("");
                // The outer fetch stays the last statement in the loop body here too.
                _query.AppendLine("			FETCH NEXT FROM #ESTATUS_C INTO  @RFC,  @ORIGEN_RFC ");
                _query.AppendLine("			END ");
                _query.AppendLine("");
                _query.AppendLine("		CLOSE #ESTATUS_C");
                _query.AppendLine("		DEALLOCATE #ESTATUS_C ");
                _query.AppendLine("");
                // The general status comes from the stored active lists, not from the #RESULT_I
                // tables.
                _query.AppendLine("		INSERT INTO #ESTATUSGENERAL");
                _query.AppendLine("		SELECT SAT.RFC, SAT.ORIGEN, SAT.ESTATUSINVESTIGACIONGENERAL FROM "+ headerSAT +" SAT");
                _query.AppendLine("		WHERE SAT.NUM_DOC>0 AND ISNULL(SAT.ESTATUSINVESTIGACIONGENERAL,'')<>'' ");
                _query.AppendLine("		UNION");
                _query.AppendLine("		SELECT DOF.RFC, DOF.ORIGEN,DOF.ESTATUSINVESTIGACIONGENERAL FROM "+ headerDOF +" DOF");
                _query.AppendLine("		WHERE DOF.NUM_DOC>0AND ISNULL(DOF.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                _query.AppendLine("		UNION");
                _query.AppendLine("		SELECT NOTF.RFC, NOTF.ORIGEN,NOTF.ESTATUSINVESTIGACIONGENERAL  FROM "+ headerNotificaciones +" NOTF");
                _query.AppendLine("		WHERE NOTF.NUM_DOC>0AND ISNULL(NOTF.ESTATUSINVESTIGACIONGENERAL,'')<>''	");
                _query.AppendLine("");
                // As in the general load, an RFC with several statuses receives one of them, and
                // which one is not defined.
                _query.AppendLine("		UPDATE  T1");
                _query.AppendLine("		SET T1.ESTATUSINVESTIGACIONGENERAL = T2.ESTATUS FROM #TMP T1");
                _query.AppendLine("		INNER JOIN #ESTATUSGENERAL T2");
                _query.AppendLine("		ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("		WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                _query.AppendLine("");
                // RFCs still missing from #TMP, including those with an empty origin, get a row
                // with all three types set to 'RFC SIN INCIDENCIAS'. UPPER leaves an empty origin
                // empty.
                _query.AppendLine("		INSERT INTO #TMP (RFC,RAZONSOCIAL,ORIGEN,ESTATUSINVESTIGACIONGENERAL,TIPO_SAT ,TIPO_DOF,  TIPO_NOTIFICACION , SAT,DOF,NOTIFICACIONES  )");
                _query.AppendLine("		SELECT T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'','RFC SIN INCIDENCIAS','RFC SIN INCIDENCIAS','RFC SIN INCIDENCIAS',0,0,0");
                _query.AppendLine("		FROM #RFCTMP T1 ");
                _query.AppendLine("		LEFT JOIN #TMP T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT ");
                _query.AppendLine("		WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                // Closes the @VERIFICAR = 0 block. The SELECT and cleanup below run in both modes.
                _query.AppendLine("   END");
                _query.AppendLine("");
                // There is no later step that fills blank types, so a pair that has entries on
                // only one list keeps empty text in the other two type columns.
                _query.AppendLine("	SELECT RFC, RAZONSOCIAL,ORIGEN,ESTATUSINVESTIGACIONGENERAL,DOF ,TIPO_DOF AS [TIPODOF] ,NOTIFICACIONES ,TIPO_NOTIFICACION AS [TIPONOTIFICACION] ,SAT, TIPO_SAT AS [TIPOSAT]  FROM #TMP");
                _query.AppendLine("");
                // The cursor-only status tables are dropped here along with the rest. They exist
                // in both modes because they are created before the IF.
                _query.AppendLine("	DROP TABLE #ESTATUS_SAT");
                _query.AppendLine("	DROP TABLE #ESTATUS_DOF ");
                _query.AppendLine("	DROP TABLE #ESTATUS_NOT ");
                _query.AppendLine("	DROP TABLE #TMP");
                _query.AppendLine("	DROP TABLE #ESTATUSGENERAL");
                _query.AppendLine("	DROP TABLE #RFCTMP");
                _query.AppendLine("	COMMIT TRANSACTION;");
                _query.AppendLine("END TRY");
                _query.AppendLine("BEGIN CATCH");
                // As in the general load, callers must look for the ERROR column before reading
                // the normal result columns.
                _query.AppendLine("	SELECT ERROR_MESSAGE() AS ERROR");
                _query.AppendLine("	ROLLBACK TRANSACTION;");
                _query.AppendLine("END CATCH");

                return _query.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsLoadResumen69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs the named procedure for the individual check with both enums sent as their
        /// underlying numbers. The #RESULT_I tables and #RFCS must be visible to that procedure.
        /// </summary>
        public DataTable LoadGridResumenIndividualA69B(string procedureName, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                Hashtable _parameters = new Hashtable();
                // Example: a LoadType whose value is 0 sends @VERIFICAR 0, which runs the full
                // verification path.
                _parameters.Add("@VERIFICAR", Convert.ToInt32(Verificar));
                _parameters.Add("@ORIGEN", Convert.ToInt32(Origen));

                // The caller's SqlConnection is used, so temporary tables that the caller created
                // on that connection are in scope for the procedure.
                return SqlHelper.GetTableFromStoredProcedure(procedureName, _parameters, Connection, 999);
            }
            catch (Exception ex)
            {
                // Only the method name and the inner message are kept.
                throw new Exception(string.Format("LoadGridResumenIndividualA69B: {0}", ex.Message));
            }
        }

        public string ScriptsNewRFCsResumenA69B()
        {
            try
            {
                // A new resolver is built from the current ConnectionString instead of MaestraDal,
                // so a connection string assigned after construction is used here.
                var _maestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                string headerSAT = _maestraDal.GetHeaderTableName("RFCArticulo69B");
                string headerDOF = _maestraDal.GetHeaderTableName("RFCDOF69B");
                string headerNotificaciones = _maestraDal.GetHeaderTableName("RFCNotificaciones69B");
                // This also updates the shared field, so later GetEntityObject, Insert and Update
                // calls on this instance use the refreshed table name.
                HeaderTableName = _maestraDal.GetHeaderTableName(BookName);

                System.Text.StringBuilder _query = new System.Text.StringBuilder();

                _query.AppendLine("DECLARE @FECHAACTUAL AS DATETIME");
                _query.AppendLine("DECLARE @FECHAINICIAL DATETIME");
                // One GETDATE() reading is used for both ends of the window, so the range is
                // consistent within the run.
                _query.AppendLine("SET @FECHAACTUAL= GETDATE()");
                // @RANGO is subtracted in days. For example, 7 with @FECHAACTUAL on the 10th at
                // 15:00 gives the 3rd at 15:00, which the comparison below then truncates to
                // midnight.
                _query.AppendLine("SET @FECHAINICIAL =DATEADD(DAY,-(@RANGO),@FECHAACTUAL)");
                _query.AppendLine("");
                // Holds the RFCs, with their status, that were added to any list inside the
                // window.
                _query.AppendLine("CREATE TABLE #TMP (RFC NVARCHAR(50), ESTATUSINVESTIGACIONGENERAL NVARCHAR(500))");
                _query.AppendLine("");
                _query.AppendLine("INSERT INTO #TMP ");
                // UNION merges identical RFC and status pairs. An RFC listed with two different
                // statuses keeps two #TMP rows, and the final join then returns its summary rows
                // once per status.
                _query.AppendLine("SELECT RFC,ISNULL(EstatusInvestigacionGeneral ,'')");
                // Cutting both sides to midnight compares whole days, and both ends are included.
                // Example: @RANGO 7 run on the 10th covers rows dated the 3rd through the 10th,
                // eight calendar days; @RANGO 0 covers today only.
                _query.AppendLine("FROM "+ headerSAT +" WHERE NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                _query.AppendLine("UNION ");
                _query.AppendLine("SELECT RFC,ISNULL(EstatusInvestigacionGeneral ,'')");
                _query.AppendLine("FROM "+ headerDOF +" WHERE NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                _query.AppendLine("UNION");
                _query.AppendLine("SELECT RFC,ISNULL(EstatusInvestigacionGeneral ,'')");
                _query.AppendLine("FROM "+ headerNotificaciones +" WHERE NUM_DOC >0  AND DATEADD(DD, DATEDIFF(DD, 0, FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                _query.AppendLine("");
                // The empty fourth column stands where the load scripts return
                // ESTATUSINVESTIGACIONGENERAL, so the column order matches theirs.
                _query.AppendLine("SELECT R.RFC, R.RAZONSOCIAL,R.ORIGEN, '',R.DOF ,R.TIPODOF ,R.NOTIFICACIONES ,R.TIPONOTIFICACION ,R.SAT, R.TIPOSAT");
                // Uses the HeaderTableName just refreshed above, so the text names the current
                // summary table.
                _query.AppendLine("FROM "+ HeaderTableName +" R");
                _query.AppendLine("LEFT OUTER JOIN #TMP T ON T.RFC COLLATE DATABASE_DEFAULT = R.RFC  COLLATE DATABASE_DEFAULT");
                // The equality in WHERE makes this an inner join. An RFC held under both origins
                // returns both summary rows.
                _query.AppendLine("where R.NUM_DOC >0 AND T.RFC COLLATE DATABASE_DEFAULT = R.RFC  COLLATE DATABASE_DEFAULT");
                _query.AppendLine("");
                // #TMP is dropped once the final SELECT has produced its rows.
                _query.AppendLine("DROP TABLE #TMP ");


                // The text needs @RANGO supplied, and ExecReportNewRFCs sends it to the usp_rpt_
                // procedure it calls.
                return _query.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsNewRFCsA69: " + ex.Message);
            }
        }

        public DataTable ExecReportNewRFCs(string ReportName, int Rango)
        {
            try
            {
                BusinessLayer.Funciones.Funciones _funcionesBlackList = new BusinessLayer.Funciones.Funciones();
                // The existence check and the call build the name the same way, so they always
                // refer to the same procedure.
                if (_funcionesBlackList.VerifyIfStoredExists("usp_rpt_" + ReportName, ConnectionString))
                {
                    Hashtable _parameters = new Hashtable();
                    _parameters.Add("@RANGO", Rango);
                    // This uses the connection-string overload of the helper, so it opens its own
                    // connection instead of taking one from the caller.
                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_" + ReportName, _parameters,ConnectionString, 999);
                }
                else
                    return null;
            }catch(Exception ex)
            {
                // Any failure, including one from the existence check, comes back under this
                // prefix with only its message.
                throw new Exception(string.Format("CLS_ResumenGenLNDAL.ExecReportNewRFCs: {0}", ex.Message));
            }
        }


        #endregion
    }
}
