/*
 * Reads and writes rows of the book named by BookName, and builds, installs and runs the T-SQL
 * that rebuilds and queries that book. Insert, Update, Delete and GetEntityObject map a
 * CLS_ResumenGenLNInfo onto the book's header table, whose physical name the constructor resolves
 * through CLS_MAESTRA. Delete keeps a row's data and turns its NUM_DOC negative, and the generated
 * queries read book tables only where NUM_DOC > 0. The Scripts* methods return SQL text with the
 * current physical table names pasted in. The Verify* methods install two of these texts as stored
 * procedures, and the Execute*, LoadGrid* and report methods call stored procedures by name.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    /// <summary>
    /// Every method except the constructor and FormatDate wraps its body in try/catch and rethrows
    /// a plain Exception whose message is a method-name prefix plus the original message. The
    /// original exception is not attached, so callers cannot catch SqlException or any other
    /// specific type coming from this class.
    /// </summary>
    public class CLS_ResumenGenLNDAL
    {
        #region VARIABLES

        /// <summary>
        /// Created only by the constructor, and only when a system connection string is configured.
        /// ScriptsResumen69B, ScriptsResumen69 and every ScriptsLoad* method call
        /// GetHeaderTableName on it. On an instance built without that string they therefore end in
        /// a NullReferenceException, which is rethrown with the method's prefix.
        /// </summary>
        private CLS_MAESTRA MaestraDal;
        /// <summary>
        /// The logical book name. GetHeaderTableName resolves it to a physical table, and it is
        /// passed as is to InsertinBook and UpdateinBook. The same text also appears as the literal
        /// 'ResumenGenLN' in the DES_BLOQ lookups of both generated procedures, and those literals
        /// do not follow a change to this constant.
        /// </summary>
        public const string BookName = "ResumenGenLN";
        /// <summary>
        /// The physical table behind BookName. Empty means the book could not be resolved: Insert
        /// and Update then return 0 and GetEntityObject returns null, without any query being run.
        /// ScriptsNewRFCsResumenA69B overwrites this field with a fresh lookup.
        /// </summary>
        public string HeaderTableName = string.Empty;
        /// <summary>
        /// ScriptsResumen69B creates the procedure under this name, VerifyProceduresResumenA69B
        /// checks that it exists, and ExecuteNewSummary69B calls it. The three must agree, so
        /// change the name before installing, not afterwards. ProcedureSummay69 plays the same part
        /// for ScriptsResumen69, VerifyProceduresResumenA69 and ExecuteNewSummary69.
        /// </summary>
        public string ProcedureSummay69B = "usp_INSERT_RESUMENVERIFICACION69B";
        public string ProcedureSummay69 = "usp_INSERT_RESUMENVERIFICACION69";
        /// <summary>
        /// Used by Insert, Update, Delete, GetEntityObject, ScriptsNewRFCsResumenA69B,
        /// ExecReportNewRFCs and both Verify* methods. The Execute* and LoadGrid* methods ignore it
        /// and use the SqlConnection they are given.
        /// </summary>
        public string ConnectionString { set; get; }
        #endregion
        #region METODOS PARA TABLAS, VISTAS, PROCEDIMIENTOS
        /// <summary>
        /// Takes its connection from CONFIG.SystemConnectionString. When that value is null or
        /// empty nothing is set: ConnectionString stays null, MaestraDal stays null and
        /// HeaderTableName stays empty. A caller can assign ConnectionString later, but
        /// HeaderTableName remains empty until ScriptsNewRFCsResumenA69B refreshes it.
        /// </summary>
        public CLS_ResumenGenLNDAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;
                MaestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                // The physical name is looked up once, at construction, so this instance does not
                // see a table assigned to the book later. The Scripts* methods repeat the lookup
                // on every call.
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
            }
        }
        /// <summary>
        /// Formats a date for the book, or returns null when the date was never set.
        /// </summary>
        private static string FormatDate(DateTime value)
        {
            // DateTime.MinValue, the value of a DateTime that was never assigned, stands for "no
            // date" and becomes null. Any other value loses its fraction of a second, so a time of
            // 10:15:30.750 is stored as 10:15:30.
            return value == DateTime.MinValue ? null : value.ToString("yyyy-MM-dd HH:mm:ss");
        }
        /// <summary>
        /// Metodo para Insertar un registro en el CLS_RESUMENGENLN.
        /// </summary>
        /// <param name="ResumenGenLN">Objeto de Entidad.</param>
        /// <returns>Número del Movimiento Insertado.</returns>
        public int Insert(CLS_ResumenGenLNInfo ResumenGenLN)
        {
            // A failure inside InsertinBook arrives here as well, and its message is kept behind
            // the "CLS_ResumenGenLNDAL.Insert: " prefix.
            try
            {
                // A null entity is not an error. The method skips to the end and returns 0, the
                // same result as when no table name was resolved.
                if (ResumenGenLN != null)
                {

                    List<CLS_FieldValues> HeaderFieldValues = new List<CLS_FieldValues>();
                    // Insert and Update send the same seventeen columns in the same order.
                    // NUM_DOC, CVE_BLOQ, FHA_ALTA and USUARIO are not in this list, so none of
                    // them is taken from the entity.
                    HeaderFieldValues.Add(new CLS_FieldValues("RFC", ResumenGenLN.RFC, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("RazonSocial", ResumenGenLN.RazonSocial, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("Origen", ResumenGenLN.Origen, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("EstatusInvestigacionGeneral", ResumenGenLN.EstatusInvestigacionGeneral, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("UsuarioCambioEstatusGeneral", ResumenGenLN.UsuarioCambioEstatusGeneral, ModEnums.FieldType.varchar));
                    // A bool property is sent as its text, "True" or "False", tagged as Bit.
                    // Turning that text into a bit value is left to InsertinBook.
                    HeaderFieldValues.Add(new CLS_FieldValues("SAT", ResumenGenLN.SAT.ToString().Trim(), ModEnums.FieldType.Bit));
                    HeaderFieldValues.Add(new CLS_FieldValues("TipoSAT", ResumenGenLN.TipoSAT, ModEnums.FieldType.varchar));
                    // Dates are sent as invariant yyyy-MM-dd HH:mm:ss text, so the server does not
                    // read day and month by the client's culture. Milliseconds are dropped. An
                    // unset DateTime is sent as null.
                    HeaderFieldValues.Add(new CLS_FieldValues("Fecha_SAT", FormatDate(ResumenGenLN.Fecha_SAT), ModEnums.FieldType.DateTime));
                    HeaderFieldValues.Add(new CLS_FieldValues("DOF", ResumenGenLN.DOF.ToString().Trim(), ModEnums.FieldType.Bit));
                    HeaderFieldValues.Add(new CLS_FieldValues("TipoDOF", ResumenGenLN.TipoDOF, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("Fecha_DOF", FormatDate(ResumenGenLN.Fecha_DOF), ModEnums.FieldType.DateTime));
                    // Dias_Restantes is text on the entity and is sent as varchar. The 69B
                    // procedure fills this column from FN_DIFFERENCEDATEDOF, and the 69 procedure
                    // writes 0 into it.
                    HeaderFieldValues.Add(new CLS_FieldValues("Dias_Restantes", ResumenGenLN.Dias_Restantes, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("Notificaciones", ResumenGenLN.Notificaciones.ToString().Trim(), ModEnums.FieldType.Bit));
                    HeaderFieldValues.Add(new CLS_FieldValues("TipoNotificacion", ResumenGenLN.TipoNotificacion, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("Fecha_Notificacion", FormatDate(ResumenGenLN.Fecha_Notificacion), ModEnums.FieldType.DateTime));
                    HeaderFieldValues.Add(new CLS_FieldValues("Advertencia", ResumenGenLN.Advertencia, ModEnums.FieldType.varchar));
                    // Articulo separates the rows of the two summaries that share this table. The
                    // generated procedures write '69B' or '69' here, and each deletes every row
                    // carrying its own value before it rebuilds. A row saved here with either
                    // value is therefore removed the next time that procedure runs.
                    HeaderFieldValues.Add(new CLS_FieldValues("Articulo", ResumenGenLN.Articulo, ModEnums.FieldType.varchar));
                    // Without a resolved table name nothing is written, and the method falls
                    // through to return 0.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // InsertinBook receives the logical BookName, not HeaderTableName. The
                        // resolved name serves here only as a sign that the book exists. The
                        // result of InsertinBook is returned unchanged.
                        return Functions.InsertinBook(BookName, HeaderFieldValues, null, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.Insert: " + ex.Message);
            }
            // Reached only when the entity is null or HeaderTableName is empty.
            return 0;
        }

        /// <summary>
        /// Metodo para editar un registro en el CLS_RESUMENGENLN.
        /// </summary>
        /// <param name="ResumenGenLN">Objeto de Entidad.</param>
        /// <returns>Número del Movimiento Editado. 0 si no se encontro el registro.</returns>
        public int Update(CLS_ResumenGenLNInfo ResumenGenLN)
        {
            try
            {
                if (ResumenGenLN != null)
                {
                    // This list mirrors the one in Insert field for field. A column added to one
                    // list has to be added to the other as well, or the two methods will write
                    // different column sets.
                    List<CLS_FieldValues> HeaderFieldValues = new List<CLS_FieldValues>();
                    HeaderFieldValues.Add(new CLS_FieldValues("RFC", ResumenGenLN.RFC, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("RazonSocial", ResumenGenLN.RazonSocial, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("Origen", ResumenGenLN.Origen, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("EstatusInvestigacionGeneral", ResumenGenLN.EstatusInvestigacionGeneral, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("UsuarioCambioEstatusGeneral", ResumenGenLN.UsuarioCambioEstatusGeneral, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("SAT", ResumenGenLN.SAT.ToString().Trim(), ModEnums.FieldType.Bit));
                    HeaderFieldValues.Add(new CLS_FieldValues("TipoSAT", ResumenGenLN.TipoSAT, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("Fecha_SAT", FormatDate(ResumenGenLN.Fecha_SAT), ModEnums.FieldType.DateTime));
                    HeaderFieldValues.Add(new CLS_FieldValues("DOF", ResumenGenLN.DOF.ToString().Trim(), ModEnums.FieldType.Bit));
                    HeaderFieldValues.Add(new CLS_FieldValues("TipoDOF", ResumenGenLN.TipoDOF, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("Fecha_DOF", FormatDate(ResumenGenLN.Fecha_DOF), ModEnums.FieldType.DateTime));
                    HeaderFieldValues.Add(new CLS_FieldValues("Dias_Restantes", ResumenGenLN.Dias_Restantes, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("Notificaciones", ResumenGenLN.Notificaciones.ToString().Trim(), ModEnums.FieldType.Bit));
                    HeaderFieldValues.Add(new CLS_FieldValues("TipoNotificacion", ResumenGenLN.TipoNotificacion, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("Fecha_Notificacion", FormatDate(ResumenGenLN.Fecha_Notificacion), ModEnums.FieldType.DateTime));
                    HeaderFieldValues.Add(new CLS_FieldValues("Advertencia", ResumenGenLN.Advertencia, ModEnums.FieldType.varchar));
                    HeaderFieldValues.Add(new CLS_FieldValues("Articulo", ResumenGenLN.Articulo, ModEnums.FieldType.varchar));
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // The record is addressed by the entity's Id, cast to long.
                        // GetEntityObject fills Id from NUM_DOC. This method returns 0 without
                        // calling UpdateinBook when the entity is null or no table name is
                        // resolved.
                        return Functions.UpdateinBook(BookName, HeaderFieldValues, null, (long)ResumenGenLN.Id, ConnectionString);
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
        /// Metodo para borrar un registro en el CLS_RESUMENGENLN.
        /// </summary>
        /// <param name="Id">Id del registro a borrar.</param>
        /// <returns>Número de registros borrados. 0 si no se encontro ningún registro.</returns>
        public int Delete(int Id)
        {
            try
            {
                // No row is removed: NUM_DOC is negated, so record 42 becomes -42 and drops out of
                // every generated query, which reads NUM_DOC > 0, while its data stays in the
                // table. An Id that is already negative matches a deleted row and turns it
                // positive again. The trailing SELECT @@RowCount reports how many rows the UPDATE
                // touched. The method returns whatever SqlHelper.ExecuteNonQuery gives back,
                // converted to int. Unlike Insert and Update, it does not check HeaderTableName
                // first.
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id), ConnectionString));
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.Delete: " + ex.Message);
            }
        }

        #endregion
        #region METODOS PARA OBTENER ENTIDADES

        /// <summary>
        /// Metodo para obtener el objeto de entidad a partir del Id
        /// </summary>
        /// <param name="Id">Id del registro a obtener.</param>
        /// <returns>objeto de Entidad.</returns>
        public CLS_ResumenGenLNInfo GetEntityObject(int Id)
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Reads by NUM_DOC with no sign filter, so a row negated by Delete is found
                    // only when it is asked for by its negative number.
                    DataTable dtConfig = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};", HeaderTableName, Id), ConnectionString);
                    // A null table or a result with no rows gives null rather than an exception.
                    // If several rows share the number, only the first row returned is mapped.
                    if (dtConfig != null && dtConfig.Rows.Count > 0)
                    {
                        return GetEntityObject(dtConfig.Rows[0]);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                // An error from the private overload already carries this prefix, so its message
                // reaches the caller with the prefix twice.
                throw new Exception("CLS_ResumenGenLNDAL.GetEntityObject: " + ex.Message);
            }
        }

        /// <summary>
        /// Metodo para obtener el objeto de entidad.
        /// </summary>
        /// <param name="row">Fila que contiene los datos a agregar.</param>
        /// <returns>objeto de Entidad.</returns>
        private CLS_ResumenGenLNInfo GetEntityObject(DataRow row)
        {
            try
            {
                // Every column read below must exist in the row, because the DataRow indexer
                // throws for an unknown column name. A column holding DBNull leaves the matching
                // property at the value the new entity starts with. A date that FormatDate stored
                // as null therefore comes back as that starting value, not as null.
                if (row != null)
                {
                    // Each column is copied only when it holds a value, so one NULL column does
                    // not stop the others from being mapped.
                    CLS_ResumenGenLNInfo ResumenGenLN = new CLS_ResumenGenLNInfo();

                    // NUM_DOC is read into Id, the key that Update uses later. Convert.ToInt32
                    // throws if the stored number falls outside the int range.
                    if (row["NUM_DOC"] != DBNull.Value)
                    {
                        ResumenGenLN.Id = Convert.ToInt32(row["NUM_DOC"]);
                    }
                    if (row["RFC"] != DBNull.Value)
                    {
                        ResumenGenLN.RFC = row["RFC"].ToString();
                    }
                    if (row["RazonSocial"] != DBNull.Value)
                    {
                        ResumenGenLN.RazonSocial = row["RazonSocial"].ToString();
                    }
                    if (row["Origen"] != DBNull.Value)
                    {
                        ResumenGenLN.Origen = row["Origen"].ToString();
                    }
                    if (row["EstatusInvestigacionGeneral"] != DBNull.Value)
                    {
                        ResumenGenLN.EstatusInvestigacionGeneral = row["EstatusInvestigacionGeneral"].ToString();
                    }
                    if (row["UsuarioCambioEstatusGeneral"] != DBNull.Value)
                    {
                        ResumenGenLN.UsuarioCambioEstatusGeneral = row["UsuarioCambioEstatusGeneral"].ToString();
                    }
                    // Bit columns arrive as bool. Convert.ToBoolean also accepts numbers (0 is
                    // false, any other value is true) and the strings "True" and "False".
                    if (row["SAT"] != DBNull.Value)
                    {
                        ResumenGenLN.SAT = Convert.ToBoolean(row["SAT"]);
                    }
                    if (row["TipoSAT"] != DBNull.Value)
                    {
                        ResumenGenLN.TipoSAT = row["TipoSAT"].ToString();
                    }
                    // Convert.ToDateTime keeps a DateTime as it is and parses a string using the
                    // current culture.
                    if (row["Fecha_SAT"] != DBNull.Value)
                    {
                        ResumenGenLN.Fecha_SAT = Convert.ToDateTime(row["Fecha_SAT"]);
                    }
                    if (row["DOF"] != DBNull.Value)
                    {
                        ResumenGenLN.DOF = Convert.ToBoolean(row["DOF"]);
                    }
                    if (row["TipoDOF"] != DBNull.Value)
                    {
                        ResumenGenLN.TipoDOF = row["TipoDOF"].ToString();
                    }
                    if (row["Fecha_DOF"] != DBNull.Value)
                    {
                        ResumenGenLN.Fecha_DOF = Convert.ToDateTime(row["Fecha_DOF"]);
                    }
                    if (row["Dias_Restantes"] != DBNull.Value)
                    {
                        ResumenGenLN.Dias_Restantes = row["Dias_Restantes"].ToString();
                    }
                    if (row["Notificaciones"] != DBNull.Value)
                    {
                        ResumenGenLN.Notificaciones = Convert.ToBoolean(row["Notificaciones"]);
                    }
                    if (row["TipoNotificacion"] != DBNull.Value)
                    {
                        ResumenGenLN.TipoNotificacion = row["TipoNotificacion"].ToString();
                    }
                    if (row["Fecha_Notificacion"] != DBNull.Value)
                    {
                        ResumenGenLN.Fecha_Notificacion = Convert.ToDateTime(row["Fecha_Notificacion"]);
                    }
                    if (row["Advertencia"] != DBNull.Value)
                    {
                        ResumenGenLN.Advertencia = row["Advertencia"].ToString();
                    }
                    if (row["Articulo"] != DBNull.Value)
                    {
                        ResumenGenLN.Articulo = row["Articulo"].ToString();
                    }
                    return ResumenGenLN;
                }
                else
                {
                    // The private overload is only ever called here with a row taken from a table.
                    // This exception is caught by the catch just below and wrapped again, so
                    // callers see a plain Exception, not an ArgumentNullException.
                    throw new ArgumentNullException("El Valor del registro especificado está vacio.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.GetEntityObject: " + ex.Message);
            }
        }

        #endregion
        #region RESUMEN 69B

        /// <summary>
        /// Returns the full CREATE PROCEDURE text for ProcedureSummay69B, with the physical names
        /// of the three 69B source books, the summary book and its log book pasted in when the text
        /// is built. When run, the procedure rebuilds the '69B' rows from three sources in turn:
        /// SAT article rows, DOF rows and notification rows. It keeps the latest-dated rows per RFC
        /// from each source and merges them by RFC. It then replaces the stored 69B rows and
        /// appends a copy to the log book, numbered from DBCONF_BLOQ. Nothing is executed here.
        /// </summary>
        public string ScriptsResumen69B()
        {
            try
            {
                //EBooks
                CLS_MAESTRA clsMaestraDal = MaestraDal;
                // Names are resolved on every call, so a text built now uses the table each book
                // has at this moment, even if HeaderTableName was resolved earlier.
                string tableSupplier = clsMaestraDal.GetHeaderTableName("eSupplier");
                string tableClient = clsMaestraDal.GetHeaderTableName("eClient");
                string tableArticuloA69B = clsMaestraDal.GetHeaderTableName("RFCArticulo69B");
                string tableDofA69B = clsMaestraDal.GetHeaderTableName("RFCDOF69B");
                string tableNotificacionA69B = clsMaestraDal.GetHeaderTableName("RFCNotificaciones69B");
                string tableResumenGenLN = clsMaestraDal.GetHeaderTableName(BookName);
                string tableBitacoraResumenLN = clsMaestraDal.GetHeaderTableName("BitacoraResumenLN");


                StringBuilder strScritp = new StringBuilder();
                // The procedure's only input is @USUARIO, which is written to USUARIO on every row
                // it inserts. ExecuteNewSummary69B supplies it from gUsuario.Login.
                strScritp.AppendLine("CREATE PROCEDURE [dbo].[" + ProcedureSummay69B + "]");
                strScritp.AppendLine("\t@USUARIO NVARCHAR(50)");
                strScritp.AppendLine("AS");
                strScritp.AppendLine("BEGIN");
                strScritp.AppendLine("");
                strScritp.AppendLine("\tDECLARE @RFC NVARCHAR(50)");
                strScritp.AppendLine("\tDECLARE @TIPO NVARCHAR(50)");
                // @FECHA holds the whole date text of one source record, including its '//'
                // separators, while the cursor below walks the records.
                strScritp.AppendLine("\tDECLARE @FECHA NVARCHAR(500)");
                strScritp.AppendLine("\tDECLARE @FECHASEXTRAS BIT");
                strScritp.AppendLine("\tDECLARE @FECHAALTA DATETIME");
                strScritp.AppendLine("\tDECLARE @CVE_BLOQ INTEGER");
                strScritp.AppendLine("\tDECLARE @NUM_DOC NUMERIC(9,0)");
                strScritp.AppendLine("\tDECLARE @CVE_BLOQ_B INTEGER");
                strScritp.AppendLine("\t");
                // @FECHAALTA is taken once and stamped on every row inserted. The numbering steps
                // below find this run's rows by FHA_ALTA = @FECHAALTA together with NUM_DOC IS
                // NULL. Both inserts must keep using this same variable, not a fresh GETDATE().
                strScritp.AppendLine("\tSET @FECHAALTA= GETDATE()");
                // Each book's block key is looked up by its description text, among rows with
                // ESTATUS 'A'. If no such row exists the key is NULL. The rows then go in with
                // CVE_BLOQ NULL, the folio subquery returns nothing, and their NUM_DOC stays NULL.
                strScritp.AppendLine("\tSET @CVE_BLOQ  = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='ResumenGenLN' AND ESTATUS='A' )");
                strScritp.AppendLine("\tSET @CVE_BLOQ_B  = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='BitacoraResumenLN' AND ESTATUS='A' )");
                strScritp.AppendLine("");
                // #RESUMEN collects the merged result by RFC. Later INSERTs into it without a
                // column list fill it by position, so its column order must stay as declared.
                // #FECHAS and #FECHAS_REALES are reused by every section, and the two
                // #TIPO_DUPLICADO tables feed the repeated-type warning.
                strScritp.AppendLine("\tCREATE TABLE #RESUMEN (RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR(50), ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL  NVARCHAR(50), SAT BIT, TIPOSAT NVARCHAR(50), FECHA_SAT DATETIME, DOF BIT, TIPODOF NVARCHAR(50), FECHA_DOF DATETIME, DIAS_RESTANTES NVARCHAR(20), NOTIFICACIONES BIT, TIPONOTIFICACION NVARCHAR(50), FECHA_NOTIFICACION DATETIME, ADVERTENCIA NVARCHAR(MAX))");
                strScritp.AppendLine("\tCREATE TABLE #FECHAS (RFC NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME, FECHASEXTRAS BIT,DIAS_RESTANTES NVARCHAR(20))");
                strScritp.AppendLine("\tCREATE TABLE #FECHAS_REALES (RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL  NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME,DIAS_RESTANTES NVARCHAR(20))");
                strScritp.AppendLine("\tCREATE TABLE #TIPO_DUPLICADO(RFC NVARCHAR(50), TIPO NVARCHAR(50))");
                strScritp.AppendLine("\tCREATE TABLE #TIPO_DUPLICADO2(RFC NVARCHAR(50), TIPO NVARCHAR(50))");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/**************************************************************SECCION SAT****************************************************************************/");
                strScritp.AppendLine("\t/*VALIDAR Y ESTÁNDARIZAR RFCS CON UNA SOLA FECHA*/");
                // Each of the four queries takes rows whose TIPO contains one keyword and reads
                // the date from the column that belongs to that keyword. Rows whose date text
                // holds '//' are left for the cursor below. UNION drops rows equal in RFC, TIPO
                // and converted date, so two source records with the same RFC, type and date give
                // a single row. A TIPO that matches none of the four keywords adds nothing.
                // FECHASEXTRAS = 0 marks a single-date row.
                strScritp.AppendLine("\tINSERT INTO #FECHAS");
                strScritp.AppendLine("\tSELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFOSATPRESUNTO),0,'' FROM " + tableArticuloA69B + " LN WHERE LN.TIPO  LIKE '%PRESUNTO%' AND LN.INFOSATPRESUNTO NOT LIKE '%//%' AND LN.NUM_DOC >0");
                strScritp.AppendLine("\tUNION");
                strScritp.AppendLine("\tSELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFODEFINITIVO),0,'' FROM " + tableArticuloA69B + " LN WHERE LN.TIPO  LIKE '%DEFINITIVO%' AND LN.INFODEFINITIVO NOT LIKE '%//%' AND LN.NUM_DOC >0");
                strScritp.AppendLine("\tUNION");
                strScritp.AppendLine("\tSELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFOSENTENCIAFAVORABLE),0,'' FROM " + tableArticuloA69B + " LN WHERE LN.TIPO  LIKE '%SENTENCIA FAVORABLE%' AND LN.INFOSENTENCIAFAVORABLE NOT LIKE '%//%' AND LN.NUM_DOC >0");
                strScritp.AppendLine("\tUNION");
                strScritp.AppendLine("\tSELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFODESVIRTUARON),0,'' FROM " + tableArticuloA69B + " LN WHERE LN.TIPO  LIKE '%DESVIRTUADO%' AND LN.INFODESVIRTUARON NOT LIKE '%//%' AND LN.NUM_DOC >0");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*VALIDAR Y ESTANDARIZAS RFCS CON MAS DE UNA FECHA*/");
                // The cursor visits only the records whose date text holds '//', one source record
                // at a time, with the same keyword-to-column pairing as above.
                strScritp.AppendLine("\tDECLARE #CURSOR_FECHAS CURSOR FOR  ");
                strScritp.AppendLine("\t\tSELECT LN.RFC, LN.TIPO,LN.INFOSATPRESUNTO FROM " + tableArticuloA69B + " LN WHERE LN.TIPO  LIKE '%PRESUNTO%' AND LN.INFOSATPRESUNTO LIKE '%//%' AND LN.NUM_DOC >0");
                strScritp.AppendLine("\t\tUNION");
                strScritp.AppendLine("\t\tSELECT LN.RFC, LN.TIPO,LN.INFODEFINITIVO FROM " + tableArticuloA69B + " LN WHERE LN.TIPO  LIKE '%DEFINITIVO%' AND LN.INFODEFINITIVO LIKE '%//%' AND LN.NUM_DOC >0");
                strScritp.AppendLine("\t\tUNION");
                strScritp.AppendLine("\t\tSELECT LN.RFC, LN.TIPO,LN.INFOSENTENCIAFAVORABLE FROM " + tableArticuloA69B + " LN WHERE LN.TIPO  LIKE '%SENTENCIA FAVORABLE%' AND LN.INFOSENTENCIAFAVORABLE LIKE '%//%' AND LN.NUM_DOC >0");
                strScritp.AppendLine("\t\tUNION");
                strScritp.AppendLine("\t\tSELECT LN.RFC, LN.TIPO,LN.INFODESVIRTUARON FROM " + tableArticuloA69B + " LN WHERE LN.TIPO  LIKE '%DESVIRTUADO%' AND LN.INFODESVIRTUARON LIKE '%//%' AND LN.NUM_DOC >0");
                strScritp.AppendLine("\tOPEN #CURSOR_FECHAS ");
                // The first FETCH happens before the loop. When nothing qualifies, @@FETCH_STATUS
                // is non-zero, the PRINT runs and the loop is skipped.
                strScritp.AppendLine("\tFETCH NEXT FROM #CURSOR_FECHAS INTO @RFC,@TIPO,@FECHA ");
                strScritp.AppendLine("\tIF @@FETCH_STATUS <> 0 ");
                strScritp.AppendLine("\t    PRINT '         <<NONE>>' ");
                strScritp.AppendLine("\tWHILE @@FETCH_STATUS = 0 ");
                strScritp.AppendLine("\tBEGIN");
                strScritp.AppendLine("\t\tINSERT INTO #FECHAS ");
                // UTILFN_SPLIT cuts the text at each '//', and every piece becomes its own #FECHAS
                // row with FECHASEXTRAS = 1. A record holding three dates adds three rows with the
                // same RFC and TIPO.
                strScritp.AppendLine("\t\tSELECT @RFC,@TIPO,[DBO].[FN_NEWDATELN](VALUE),1,'' FROM [DBO].UTILFN_SPLIT(@FECHA,'//')");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t\tFETCH NEXT FROM #CURSOR_FECHAS INTO @RFC,@TIPO,@FECHA");
                strScritp.AppendLine("\t\tEND ");
                strScritp.AppendLine("\tCLOSE #CURSOR_FECHAS ");
                strScritp.AppendLine("\tDEALLOCATE #CURSOR_FECHAS ");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR Y AGRUPAR RFC Y TIPO DUPLICADOS POR TENER 2 FECHAS DIFERENTES */");
                // Split rows are grouped to one row per RFC and TIPO, while single-date rows are
                // added one by one below. #TIPO_DUPLICADO therefore counts source records rather
                // than dates: a record with three dates counts once, and two separate records of
                // the same RFC and TIPO count twice.
                strScritp.AppendLine("\tINSERT INTO #TIPO_DUPLICADO");
                strScritp.AppendLine("\tSELECT RFC, TIPO FROM #FECHAS WHERE FECHASEXTRAS =1 GROUP BY RFC,TIPO");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR RFCS SIN FECHAS DOBLES*/");
                strScritp.AppendLine("\tINSERT INTO #TIPO_DUPLICADO");
                strScritp.AppendLine("\tSELECT RFC,TIPO  FROM #FECHAS WHERE FECHASEXTRAS <>1");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR RFC Y TIPOS DUPLICADOS*/");
                strScritp.AppendLine("\tINSERT INTO #TIPO_DUPLICADO2");
                // Only pairs counted more than once are kept. Example: RFC X has DEFINITIVO in one
                // single-date record and in one split record, so #TIPO_DUPLICADO holds (X,
                // DEFINITIVO) twice and X gets the warning. Two single-date records with the same
                // date were merged by the UNION above and do not trigger it.
                strScritp.AppendLine("\tSELECT RFC,TIPO FROM #TIPO_DUPLICADO GROUP BY RFC,TIPO HAVING COUNT(TIPO)>1");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*OBTENER LA ULTIMA FECHA*/");
                // The latest date is taken per RFC across all types, and every row carrying that
                // date is kept. If two types of one RFC share the latest date, the RFC gets two
                // rows. MAX ignores NULL dates. An RFC whose dates all converted to NULL matches
                // nothing and drops out of this section.
                strScritp.AppendLine("\tINSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA) ");
                strScritp.AppendLine("\tSELECT DISTINCT F1.RFC, F1.TIPO, F1.FECHA FROM #FECHAS F1");
                strScritp.AppendLine("\tINNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                strScritp.AppendLine("\tON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR DATOS FALTANTES*/");
                // Name and origin are copied from the source book by RFC only. When several live
                // source rows share the RFC, SQL Server takes the values of one of them, with no
                // defined choice. The status columns are not set in this section and stay NULL.
                strScritp.AppendLine("\tUPDATE F SET F.RAZONSOCIAL = A69B.RAZONSOCIAL, F.ORIGEN = A69B.ORIGEN /*, F.ESTATUSINVESTIGACIONGENERAL = A69B.ESTATUSINVESTIGACIONGENERAL , F.USUARIOCAMBIOESTATUSGENERAL  = A69B.USUARIOCAMBIOESTATUSGENERAL */ ");
                strScritp.AppendLine("\tFROM #FECHAS_REALES F");
                strScritp.AppendLine("\tINNER JOIN  " + tableArticuloA69B + " A69B ON F.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\tWHERE A69B.NUM_DOC >0 ");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\tINSERT INTO #RESUMEN ");
                // Positional insert into #RESUMEN. It sets SAT = 1 with the type and date just
                // found, DOF and NOTIFICACIONES = 0 with empty types and NULL dates, and leaves
                // DIAS_RESTANTES and ADVERTENCIA empty.
                strScritp.AppendLine("\tSELECT RFC, RAZONSOCIAL , ORIGEN ,ESTATUSINVESTIGACIONGENERAL ,USUARIOCAMBIOESTATUSGENERAL ,1, TIPO, FECHA,0,'',NULL,'', 0,'',NULL,'' FROM #FECHAS_REALES ");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR ADVERTENCIA DE RFC CON 2 FECHA EN EL MISMO REGISTRO*/");
                // Sets the first warning on every RFC that had at least one split record,
                // replacing whatever text was there. It must run before the next UPDATE, which
                // appends to it.
                strScritp.AppendLine("\tUPDATE R SET R.ADVERTENCIA = 'EL RFC CONTIENE 2 O MAS FECHAS DENTRO DE UN SOLO REGISTRO.'");
                strScritp.AppendLine("\tFROM #RESUMEN R");
                strScritp.AppendLine("\tINNER JOIN #FECHAS F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\tWHERE F.FECHASEXTRAS = 1 ");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR ADVERTENCIA DE RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.*/");
                // Appends after a '| ' separator when a warning already exists. An RFC with a
                // split record and a repeated type ends with both texts joined by '| '. UPDATE ...
                // FROM changes each target row once, so an RFC with several repeated types still
                // gets this text only once.
                strScritp.AppendLine("\tUPDATE R SET R.ADVERTENCIA =");
                strScritp.AppendLine("\tCASE WHEN ISNULL(R.ADVERTENCIA,'') = '' THEN 'EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                strScritp.AppendLine("\t\t WHEN ISNULL(R.ADVERTENCIA,'')<> '' THEN R.ADVERTENCIA + '| EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                strScritp.AppendLine("\tEND");
                strScritp.AppendLine("\tFROM #RESUMEN R");
                strScritp.AppendLine("\tINNER JOIN #TIPO_DUPLICADO2 F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\t/***************************************************************************************************************************************/");
                strScritp.AppendLine("\t/*************************************************************SECCION DOF (DIARIO OFICIAL DE LA FEDERACION)**************************************************************************/");
                // The work tables are emptied, not dropped. The DOF section starts from nothing,
                // while #RESUMEN keeps the SAT rows.
                strScritp.AppendLine("\tDELETE FROM #FECHAS");
                strScritp.AppendLine("\tDELETE FROM #FECHAS_REALES");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*VALIDAR RFCS CON UNA SOLA FECHA*/");
                strScritp.AppendLine("\tINSERT INTO #FECHAS ");
                // Each DOF row has a single publication date, so there is no splitting cursor.
                // fn_FECHAFORMATEADA converts the date, and FN_DIFFERENCEDATEDOF derives
                // DIAS_RESTANTES from the date and the type. No UNION is used here, so equal rows
                // stay duplicated until the DISTINCT below.
                strScritp.AppendLine("\tSELECT LN.RFC, LN.TIPO,[DBO].[fn_FECHAFORMATEADA](LN.FECHADEPUBLICACION),0,[DBO].FN_DIFFERENCEDATEDOF(LN.FECHADEPUBLICACION, LN.TIPO) FROM " + tableDofA69B + " LN ");
                strScritp.AppendLine("\tWHERE LN.NUM_DOC >0");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*OBTENER LA ULTIMA FECHA*/");
                // Same latest-date rule as in the SAT section, now carrying DIAS_RESTANTES along.
                strScritp.AppendLine("\tINSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA,DIAS_RESTANTES) ");
                strScritp.AppendLine("\tSELECT DISTINCT F1.RFC, F1.TIPO, F1.FECHA,F1.DIAS_RESTANTES FROM #FECHAS F1");
                strScritp.AppendLine("\tINNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                strScritp.AppendLine("\tON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                strScritp.AppendLine("\t");
                // Unlike the SAT section, the status and the user who changed it are also copied,
                // taken from the DOF book.
                strScritp.AppendLine("\tUPDATE F SET F.RAZONSOCIAL = DOF.RAZONSOCIAL, F.ORIGEN = DOF.ORIGEN , F.ESTATUSINVESTIGACIONGENERAL = DOF.ESTATUSINVESTIGACIONGENERAL , F.USUARIOCAMBIOESTATUSGENERAL  = DOF.USUARIOCAMBIOESTATUSGENERAL  ");
                strScritp.AppendLine("\tFROM #FECHAS_REALES F");
                strScritp.AppendLine("\tINNER JOIN  " + tableDofA69B + " DOF ON F.RFC COLLATE DATABASE_DEFAULT = DOF.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\tWHERE DOF.NUM_DOC >0");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR RFC FALTANTES*/");
                // RFCs with a DOF entry but no SAT row are added with SAT = 0. The LEFT JOIN with
                // IS NULL keeps only RFCs not yet in #RESUMEN. The column list is given here, so
                // this insert does not depend on the column order of #RESUMEN.
                strScritp.AppendLine("\tINSERT INTO #RESUMEN (RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA)");
                strScritp.AppendLine("\tSELECT T2.RFC ,T2.RAZONSOCIAL, T2.ORIGEN, T2.ESTATUSINVESTIGACIONGENERAL , T2.USUARIOCAMBIOESTATUSGENERAL ,0,'',NULL,1 ,UPPER(T2.TIPO) ,T2.FECHA,T2.DIAS_RESTANTES,0,'',NULL,''");
                strScritp.AppendLine("\tFROM #FECHAS_REALES T2");
                strScritp.AppendLine("\tLEFT JOIN  #RESUMEN R1 ON R1.RFC COLLATE DATABASE_DEFAULT=T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("\tWHERE R1.RFC COLLATE DATABASE_DEFAULT IS NULL");
                strScritp.AppendLine("\t");
                // Runs after the insert above, so it sets the DOF values on the SAT rows and on
                // the rows just added, which receive the same values again. If an RFC has two
                // latest DOF rows, one of them is applied with no defined choice.
                strScritp.AppendLine("\tUPDATE R SET R.DOF = 1, R.FECHA_DOF = F.FECHA , R.TIPODOF = UPPER(F.TIPO), R.DIAS_RESTANTES = F.DIAS_RESTANTES ");
                strScritp.AppendLine("\tFROM #RESUMEN R");
                strScritp.AppendLine("\tINNER JOIN #FECHAS_REALES F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\t/***********************************************************************************************************************************************************/");
                strScritp.AppendLine("\t/*************************************************************SECCION NOTIFICACIONES**************************************************************************/");
                strScritp.AppendLine("\tDELETE FROM #FECHAS");
                strScritp.AppendLine("\tDELETE FROM #FECHAS_REALES");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*VALIDAR RFCS CON UNA SOLA FECHA*/");
                strScritp.AppendLine("\tINSERT INTO #FECHAS");
                // Notification dates come from the notification book with the same conversion as
                // DOF. DIAS_RESTANTES is left empty, and no status is copied from this source.
                strScritp.AppendLine("\tSELECT LN.RFC, LN.TIPO,[DBO].[fn_FECHAFORMATEADA](LN.FECHADEPUBLICACION),0,'' FROM " + tableNotificacionA69B + " LN ");
                strScritp.AppendLine("\tWHERE LN.NUM_DOC >0");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*OBTENER LA ULTIMA FECHA*/");
                strScritp.AppendLine("\tINSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA) ");
                strScritp.AppendLine("\tSELECT DISTINCT F1.RFC, F1.TIPO, F1.FECHA FROM #FECHAS F1");
                strScritp.AppendLine("\tINNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                strScritp.AppendLine("\tON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\tUPDATE F SET F.RAZONSOCIAL = DOF.RAZONSOCIAL, F.ORIGEN = DOF.ORIGEN");
                strScritp.AppendLine("\tFROM #FECHAS_REALES F");
                strScritp.AppendLine("\tINNER JOIN  " + tableNotificacionA69B + " DOF ON F.RFC COLLATE DATABASE_DEFAULT = DOF.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\tWHERE DOF.NUM_DOC >0 ");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR RFC FALTANTES*/");
                strScritp.AppendLine("\tINSERT INTO #RESUMEN (RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA)");
                strScritp.AppendLine("\tSELECT T2.RFC ,T2.RAZONSOCIAL, T2.ORIGEN, T2.ESTATUSINVESTIGACIONGENERAL , T2.USUARIOCAMBIOESTATUSGENERAL ,0,'',NULL,0,'',NULL,0,'' ,UPPER(T2.TIPO) ,T2.FECHA,''    ");
                strScritp.AppendLine("\tFROM #FECHAS_REALES T2");
                strScritp.AppendLine("\tLEFT JOIN  #RESUMEN R1 ON R1.RFC COLLATE DATABASE_DEFAULT=T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("\tWHERE R1.RFC COLLATE DATABASE_DEFAULT IS NULL");
                strScritp.AppendLine("\t");
                // Sets NOTIFICACIONES to 1, with the latest type and date, on every RFC found in
                // this section, including rows just inserted with the flag at 0.
                strScritp.AppendLine("\tUPDATE R SET R.NOTIFICACIONES = 1, R.FECHA_NOTIFICACION = F.FECHA , R.TIPONOTIFICACION  = UPPER(F.TIPO)");
                strScritp.AppendLine("\tFROM #RESUMEN R");
                strScritp.AppendLine("\tINNER JOIN #FECHAS_REALES F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\t/******************************************************************************************************************************************************************/");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*VACIAR BOOK DE RESUMEN*/");
                // Only the 69B rows of the summary are removed, and they are removed physically,
                // including rows that Delete had negated. The '69' rows written by the other
                // procedure stay.
                strScritp.AppendLine("\tDELETE FROM " + tableResumenGenLN + " WHERE ARTICULO='69B'");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR NUEVO RESUMEN*/");
                // NUM_DOC is inserted as NULL so that the next statements can pick out and number
                // exactly this run's rows.
                strScritp.AppendLine("\tINSERT INTO " + tableResumenGenLN + "(CVE_BLOQ,FHA_ALTA,USUARIO,NUM_DOC,RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA,ARTICULO)");
                strScritp.AppendLine("\tSELECT @CVE_BLOQ, @FECHAALTA,@USUARIO,NULL,RFC,RAZONSOCIAL,ORIGEN,ESTATUSINVESTIGACIONGENERAL,USUARIOCAMBIOESTATUSGENERAL ,SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA,'69B' FROM #RESUMEN");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR NUM_DOC DEL BOOK RESUMEN*/");
                // @NUM_DOC starts one below the book's current folio, FOL_ACT.
                strScritp.AppendLine("\tSET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ AND ESTATUS='A')-1)");
                // SET @NUM_DOC = NUM_DOC = @NUM_DOC + 1 raises the variable once per row and
                // writes the new value into that row, giving consecutive numbers. MAXDOP 1 keeps
                // the update on one thread, so the variable is raised in a single sequence.
                // Example: FOL_ACT 100 and three new rows give @NUM_DOC 99, then rows numbered
                // 100, 101 and 102, with @NUM_DOC ending at 102.
                strScritp.AppendLine("\tUPDATE " + tableResumenGenLN + "  SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAALTA OPTION(MAXDOP 1);");
                // The folio is moved past the last number used: 102 + 1 = 103 in the example. With
                // no new rows, @NUM_DOC stays at FOL_ACT - 1, so FOL_ACT is written back
                // unchanged.
                strScritp.AppendLine("\tUPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ;");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR NUEVO RESUMEN EN BITACORA*/");
                // The log book gets a copy of the same rows under its own block key and folio.
                // Nothing is deleted from it first, so each run adds a full new set and the log
                // keeps every rebuild.
                strScritp.AppendLine("\tINSERT INTO " + tableBitacoraResumenLN + "(CVE_BLOQ,FHA_ALTA,USUARIO,NUM_DOC,RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA,ARTICULO)");
                strScritp.AppendLine("\tSELECT @CVE_BLOQ_B, @FECHAALTA,@USUARIO,NULL,RFC,RAZONSOCIAL,ORIGEN,ESTATUSINVESTIGACIONGENERAL,USUARIOCAMBIOESTATUSGENERAL ,SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA,'69B' FROM #RESUMEN");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR NUM_DOC DEL BOOK BITACORA RESUMEN*/");
                strScritp.AppendLine("\tSET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ_B AND ESTATUS='A')-1)");
                strScritp.AppendLine("\tUPDATE " + tableBitacoraResumenLN + "  SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAALTA OPTION(MAXDOP 1);");
                strScritp.AppendLine("\tUPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ_B;");
                strScritp.AppendLine("\t");
                // The temp tables are dropped explicitly here. If a run fails before this point,
                // SQL Server drops temp tables created inside a procedure when the procedure ends.
                strScritp.AppendLine("\tDROP TABLE #RESUMEN");
                strScritp.AppendLine("\tDROP TABLE #FECHAS");
                strScritp.AppendLine("\tDROP TABLE #FECHAS_REALES");
                strScritp.AppendLine("\tDROP TABLE #TIPO_DUPLICADO");
                strScritp.AppendLine("\tDROP TABLE #TIPO_DUPLICADO2");
                strScritp.AppendLine("END");
                return strScritp.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.scriptsResumen69B: " + ex.Message);
            }
        }

        public string ScriptsLoadResumenGeneral69B()
        {
            try
            {
                //eBooks
                string tableSupplier = MaestraDal.GetHeaderTableName("eSupplier");
                string tableClient = MaestraDal.GetHeaderTableName("eClient");
                string tableArticuloA69B = MaestraDal.GetHeaderTableName("RFCArticulo69B");
                string tableDofA69B = MaestraDal.GetHeaderTableName("RFCDOF69B");
                string tableNotificacionA69B = MaestraDal.GetHeaderTableName("RFCNotificaciones69B");
                string tableResumenGenLN = MaestraDal.GetHeaderTableName(BookName);

                StringBuilder strScritp = new StringBuilder();
                strScritp.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                strScritp.AppendLine("");
                strScritp.AppendLine("/*");
                strScritp.AppendLine("@VERIFICAR");
                strScritp.AppendLine("0= VERIFICACION");
                strScritp.AppendLine("1= CARGAR GRID INICIO");
                strScritp.AppendLine("*/");
                strScritp.AppendLine("/*");
                strScritp.AppendLine("@ORIGEN");
                strScritp.AppendLine("0 - CLIENTES Y PROVEEDORES");
                strScritp.AppendLine("1 - PROVEEDORES");
                strScritp.AppendLine("2 -CLIENTES");
                strScritp.AppendLine("*/");
                strScritp.AppendLine("");
                strScritp.AppendLine("SET @SQL=''");
                strScritp.AppendLine("");
                // WARNING_RES is a bit flag marking rows that carry a warning. It is computed from
                // ADVERTENCIA when the stored rows are read.
                strScritp.AppendLine("CREATE TABLE #RESUMEN (RFC NVARCHAR(50), RAZON_SOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR(50), ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50), SAT BIT, TIPOSAT NVARCHAR(50), FECHA_SAT DATETIME, DOF BIT, TIPODOF NVARCHAR(50), FECHA_DOF DATETIME, DIAS_RESTANTES NVARCHAR(20), NOTIFICACIONES BIT, TIPONOTIFICACION NVARCHAR(50), FECHA_NOTIFICACION DATETIME, ADVERTENCIA NVARCHAR(MAX), WARNING_RES BIT)");
                strScritp.AppendLine("CREATE TABLE #ESTATUSGENERAL (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), ESTATUS NVARCHAR(500), CAMBIO_ESTATUS NVARCHAR(50))");
                strScritp.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX))");
                strScritp.AppendLine("");
                // Collects the statuses that are non-empty in any of the three source books. These
                // replace the status stored in the summary, so a status changed in a source after
                // the last rebuild shows here at once.
                strScritp.AppendLine("INSERT INTO #ESTATUSGENERAL");
                strScritp.AppendLine("SELECT SAT.RFC, SAT.ORIGEN, SAT.ESTATUSINVESTIGACIONGENERAL,SAT.USUARIOCAMBIOESTATUSGENERAL FROM " + tableArticuloA69B + " SAT");
                strScritp.AppendLine("WHERE SAT.NUM_DOC>0 AND ISNULL(SAT.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                strScritp.AppendLine("UNION");
                strScritp.AppendLine("SELECT DOF.RFC, DOF.ORIGEN,DOF.ESTATUSINVESTIGACIONGENERAL,DOF.USUARIOCAMBIOESTATUSGENERAL FROM " + tableDofA69B + " DOF");
                strScritp.AppendLine("WHERE DOF.NUM_DOC>0 AND ISNULL(DOF.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                strScritp.AppendLine("UNION");
                strScritp.AppendLine("SELECT NOTF.RFC, NOTF.ORIGEN,NOTF.ESTATUSINVESTIGACIONGENERAL, NOTF.USUARIOCAMBIOESTATUSGENERAL FROM " + tableNotificacionA69B + " NOTF");
                strScritp.AppendLine("WHERE NOTF.NUM_DOC>0 AND ISNULL(NOTF.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                strScritp.AppendLine("");
                strScritp.AppendLine("INSERT INTO #RESUMEN ");
                // Loads the live 69B summary rows, and an empty or NULL type becomes 'RFC SIN
                // INCIDENCIAS'. WARNING_RES is 1 when ADVERTENCIA is non-empty. A NULL warning
                // compares as unknown and yields 0.
                strScritp.AppendLine("SELECT RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL, SAT, CASE WHEN ISNULL(TIPOSAT,'')<>'' THEN TIPOSAT ELSE 'RFC SIN INCIDENCIAS' END, FECHA_SAT, DOF , CASE WHEN ISNULL(TIPODOF,'')<>'' THEN TIPODOF ELSE 'RFC SIN INCIDENCIAS' END , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, CASE WHEN ISNULL(TIPONOTIFICACION,'')<>'' THEN TIPONOTIFICACION ELSE 'RFC SIN INCIDENCIAS' END,FECHA_NOTIFICACION, ADVERTENCIA,CASE WHEN ADVERTENCIA<>'' THEN 1 ELSE 0 END FROM " + tableResumenGenLN + " WHERE NUM_DOC > 0 AND ARTICULO = '69B'");
                strScritp.AppendLine("");
                // If an RFC has different statuses in several sources, one of them is applied with
                // no defined choice. The WHERE repeats the join condition and does not narrow the
                // result.
                strScritp.AppendLine("UPDATE  T1");
                strScritp.AppendLine("SET T1.ESTATUSINVESTIGACIONGENERAL = T2.ESTATUS, T1.USUARIOCAMBIOESTATUSGENERAL = T2.CAMBIO_ESTATUS  FROM #RESUMEN T1");
                strScritp.AppendLine("INNER JOIN #ESTATUSGENERAL T2");
                strScritp.AppendLine("ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("");
                // RFCs outside the summary are added only in verification mode. With @VERIFICAR =
                // 1 the grid shows just the stored summary.
                strScritp.AppendLine("IF (@VERIFICAR =0) BEGIN");
                // @ORIGEN 0 adds clients and then suppliers, 1 adds suppliers only, and 2 adds
                // clients only; any other value adds nothing. Only live rows are matched, and the
                // two fixed RFC values in the NOT IN list are excluded.
                strScritp.AppendLine("\tIF (@ORIGEN=0) BEGIN");
                strScritp.AppendLine("\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\tSELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\tINNER JOIN " + tableClient + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("");
                strScritp.AppendLine("\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\tSELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\tINNER JOIN " + tableSupplier + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("\tEND ELSE BEGIN");
                strScritp.AppendLine("\t\tIF (@ORIGEN=1) BEGIN");
                strScritp.AppendLine("\t\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\t\tSELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\t\tINNER JOIN " + tableSupplier + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("\t\tEND ELSE BEGIN");
                strScritp.AppendLine("\t\t\tIF (@ORIGEN=2) BEGIN");
                strScritp.AppendLine("\t\t\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\t\t\tSELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\t\t\tINNER JOIN " + tableClient + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("\t\t\tEND");
                strScritp.AppendLine("\t\tEND");
                strScritp.AppendLine("\tEND");
                strScritp.AppendLine("");
                // Adds each checked RFC that has no summary row, with zero flags, 'RFC SIN
                // INCIDENCIAS' types and empty status. DISTINCT works on the whole row, so under
                // @ORIGEN 0 an RFC that is both client and supplier appears twice, once per
                // origin. WARNING_RES is not in the list and stays NULL on these rows.
                strScritp.AppendLine("\tINSERT INTO #RESUMEN (RFC, RAZON_SOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA)");
                strScritp.AppendLine("\tSELECT DISTINCT T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'','',0,'RFC SIN INCIDENCIAS',NULL,0,'RFC SIN INCIDENCIAS',NULL,'',0,'RFC SIN INCIDENCIAS',NULL,''");
                strScritp.AppendLine("\tFROM #RFCTMP T1 ");
                strScritp.AppendLine("\tLEFT JOIN #RESUMEN T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("\tWHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                strScritp.AppendLine("END");
                strScritp.AppendLine("");
                // The bracketed aliases give several result columns names that contain spaces, and
                // the DataTable receives those names.
                strScritp.AppendLine("SELECT RFC, RAZON_SOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL, SAT , TIPOSAT AS [TIPO SAT], FECHA_SAT AS [FECHA SAT], DOF , TIPODOF AS [TIPO DOF], FECHA_DOF AS [FECHA DOF], DIAS_RESTANTES AS [DIAS RESTANTES], NOTIFICACIONES, TIPONOTIFICACION AS [TIPO NOTIFICACION], FECHA_NOTIFICACION AS [FECHA NOTIFICACION], ADVERTENCIA, WARNING_RES FROM #RESUMEN ");
                strScritp.AppendLine("");
                strScritp.AppendLine("DROP TABLE #RESUMEN");
                strScritp.AppendLine("DROP TABLE #ESTATUSGENERAL");
                strScritp.AppendLine("DROP TABLE #RFCTMP");
                return strScritp.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsLoadResumenGeneral69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs the installed 69B rebuild procedure on the given connection.
        /// VerifyProceduresResumenA69B must have created it first, or the call fails. The procedure
        /// text ends without a final SELECT.
        /// </summary>
        public DataTable ExecuteNewSummary69B(SqlConnection Connection)
        {
            try
            {
                Hashtable htParameters = new Hashtable();
                // gUsuario.Login becomes USUARIO on every summary and log row the procedure
                // inserts.
                htParameters.Add("@USUARIO", gUsuario.Login);
                return SqlHelper.GetTableFromStoredProcedure(ProcedureSummay69B, htParameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception($"ExecuteNewSummary69B: {ex.Message}");
            }
        }

        #endregion
        #region RESUMEN 69B - NUEVA CONSULTA DE VERIFICACIÓN DE RFCs EN EL GRID DEL RESUMEEN GENERAL

        public DataTable LoadGridResumenA69B(string procedureName, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                Hashtable htParameters = new Hashtable();
                // Verificar is added as the enum object itself, and its conversion to a SQL value
                // is left to SqlHelper. The script compares it with 0.
                htParameters.Add("@VERIFICAR", Verificar);
                htParameters.Add("@ORIGEN", Convert.ToInt32(Origen));
                return SqlHelper.GetTableFromStoredProcedure(procedureName, htParameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception($"LoadGridResumenA69B: {ex.Message}");
            }
        }

        public string ScriptsLoadResumenIndividual69B()
        {
            try
            {
                //eBooks
                string tableSupplier = MaestraDal.GetHeaderTableName("eSupplier");
                string tableClient = MaestraDal.GetHeaderTableName("eClient");
                string tableArticuloA69B = MaestraDal.GetHeaderTableName("RFCArticulo69B");
                string tableDofA69B = MaestraDal.GetHeaderTableName("RFCDOF69B");
                string tableNotificacionA69B = MaestraDal.GetHeaderTableName("RFCNotificaciones69B");
                string tableResumenGenLN = MaestraDal.GetHeaderTableName(BookName);

                StringBuilder strScritp = new StringBuilder();
                strScritp.AppendLine("DECLARE @RFC NVARCHAR(50)");
                strScritp.AppendLine("DECLARE @TIPO NVARCHAR(50)");
                strScritp.AppendLine("DECLARE @FECHA NVARCHAR(500)");
                strScritp.AppendLine("DECLARE @FECHASEXTRAS BIT");
                strScritp.AppendLine("");
                strScritp.AppendLine("/*");
                strScritp.AppendLine("@VERIFICAR");
                strScritp.AppendLine("0= VERIFICACION");
                strScritp.AppendLine("1= CARGAR GRID INICIO");
                strScritp.AppendLine("*/");
                strScritp.AppendLine("/*");
                strScritp.AppendLine("@ORIGEN");
                strScritp.AppendLine("0 - CLIENTES Y PROVEEDORES");
                strScritp.AppendLine("1 - PROVEEDORES");
                strScritp.AppendLine("2 -CLIENTES");
                strScritp.AppendLine("*/");
                strScritp.AppendLine("");
                // The temp tables are created even when @VERIFICAR is not 0, so that the final
                // SELECT still returns an empty table with the full column set.
                strScritp.AppendLine("CREATE TABLE #RESUMEN (RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR(50), ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50), SAT BIT, TIPOSAT NVARCHAR(50), FECHA_SAT DATETIME, DOF BIT, TIPODOF NVARCHAR(50), FECHA_DOF DATETIME, DIAS_RESTANTES NVARCHAR(20), NOTIFICACIONES BIT, TIPONOTIFICACION NVARCHAR(50), FECHA_NOTIFICACION DATETIME, ADVERTENCIA NVARCHAR(MAX), WARNING_RES BIT)");
                strScritp.AppendLine("CREATE TABLE #FECHAS (RFC NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME, FECHASEXTRAS BIT,DIAS_RESTANTES NVARCHAR(20))");
                strScritp.AppendLine("CREATE TABLE #FECHAS_REALES (RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL  NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME,DIAS_RESTANTES NVARCHAR(20))");
                strScritp.AppendLine("CREATE TABLE #TIPO_DUPLICADO(RFC NVARCHAR(50), TIPO NVARCHAR(50))");
                strScritp.AppendLine("CREATE TABLE #TIPO_DUPLICADO2(RFC NVARCHAR(50), TIPO NVARCHAR(50))");
                strScritp.AppendLine("CREATE TABLE #ESTATUSGENERAL (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), ESTATUS NVARCHAR(500), CAMBIO_ESTATUS NVARCHAR(50))");
                strScritp.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX))");
                strScritp.AppendLine("");
                // All the work sits inside this block. Any other @VERIFICAR value skips straight
                // to the empty result.
                strScritp.AppendLine("IF (@VERIFICAR = 0)  BEGIN");
                strScritp.AppendLine("\t/* OBTENER ESTATUS GENERAL DEL RESUMEN*/");
                strScritp.AppendLine("\tINSERT INTO #ESTATUSGENERAL");
                strScritp.AppendLine("\tSELECT SAT.RFC, SAT.ORIGEN, SAT.ESTATUSINVESTIGACIONGENERAL,SAT.USUARIOCAMBIOESTATUSGENERAL FROM " + tableArticuloA69B + " SAT");
                strScritp.AppendLine("\tWHERE SAT.NUM_DOC>0 AND ISNULL(SAT.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                strScritp.AppendLine("\tUNION");
                strScritp.AppendLine("\tSELECT DOF.RFC, DOF.ORIGEN,DOF.ESTATUSINVESTIGACIONGENERAL,DOF.USUARIOCAMBIOESTATUSGENERAL FROM " + tableDofA69B + " DOF");
                strScritp.AppendLine("\tWHERE DOF.NUM_DOC>0 AND ISNULL(DOF.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                strScritp.AppendLine("\tUNION");
                strScritp.AppendLine("\tSELECT NOTF.RFC, NOTF.ORIGEN,NOTF.ESTATUSINVESTIGACIONGENERAL, NOTF.USUARIOCAMBIOESTATUSGENERAL FROM " + tableNotificacionA69B + " NOTF");
                strScritp.AppendLine("\tWHERE NOTF.NUM_DOC>0 AND ISNULL(NOTF.ESTATUSINVESTIGACIONGENERAL,'')<>''");
                strScritp.AppendLine("");
                strScritp.AppendLine("\t/**************************************************************SECCION SAT****************************************************************************/");
                strScritp.AppendLine("\t/*VALIDAR Y ESTÁNDARIZAR RFCS CON UNA SOLA FECHA*/");
                strScritp.AppendLine("\tINSERT INTO #FECHAS");
                // Same keyword-to-column rule and '//' test as in ScriptsResumen69B. Rows come
                // from #RESULT_I_SAT69B with no NUM_DOC filter, so whatever the caller put there
                // is used as it is.
                strScritp.AppendLine("\tSELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFOSATPRESUNTO),0,'' FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%PRESUNTO%' AND LN.INFOSATPRESUNTO NOT LIKE '%//%'");
                strScritp.AppendLine("\tUNION");
                strScritp.AppendLine("\tSELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFODEFINITIVO),0,'' FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%DEFINITIVO%' AND LN.INFODEFINITIVO NOT LIKE '%//%'");
                strScritp.AppendLine("\tUNION");
                strScritp.AppendLine("\tSELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFOSENTENCIAFAVORABLE),0,'' FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%SENTENCIA FAVORABLE%' AND LN.INFOSENTENCIAFAVORABLE NOT LIKE '%//%'");
                strScritp.AppendLine("\tUNION");
                strScritp.AppendLine("\tSELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.INFODESVIRTUARON),0,'' FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%DESVIRTUADO%' AND LN.INFODESVIRTUARON NOT LIKE '%//%'");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*VALIDAR Y ESTANDARIZAS RFCS CON MAS DE UNA FECHA*/");
                strScritp.AppendLine("\tDECLARE #CURSOR_FECHAS CURSOR FOR  ");
                strScritp.AppendLine("\t\tSELECT LN.RFC, LN.TIPO,LN.INFOSATPRESUNTO FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%PRESUNTO%' AND LN.INFOSATPRESUNTO LIKE '%//%'");
                strScritp.AppendLine("\t\tUNION");
                strScritp.AppendLine("\t\tSELECT LN.RFC, LN.TIPO,LN.INFODEFINITIVO FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%DEFINITIVO%' AND LN.INFODEFINITIVO LIKE '%//%'");
                strScritp.AppendLine("\t\tUNION");
                strScritp.AppendLine("\t\tSELECT LN.RFC, LN.TIPO,LN.INFOSENTENCIAFAVORABLE FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%SENTENCIA FAVORABLE%' AND LN.INFOSENTENCIAFAVORABLE LIKE '%//%'");
                strScritp.AppendLine("\t\tUNION");
                strScritp.AppendLine("\t\tSELECT LN.RFC, LN.TIPO,LN.INFODESVIRTUARON FROM #RESULT_I_SAT69B LN WHERE LN.TIPO  LIKE '%DESVIRTUADO%' AND LN.INFODESVIRTUARON LIKE '%//%'");
                strScritp.AppendLine("\tOPEN #CURSOR_FECHAS ");
                strScritp.AppendLine("\tFETCH NEXT FROM #CURSOR_FECHAS INTO @RFC,@TIPO,@FECHA ");
                strScritp.AppendLine("\tIF @@FETCH_STATUS <> 0 ");
                strScritp.AppendLine("\t    PRINT '         <<NONE>>' ");
                strScritp.AppendLine("\tWHILE @@FETCH_STATUS = 0 ");
                strScritp.AppendLine("\tBEGIN");
                strScritp.AppendLine("\t\tINSERT INTO #FECHAS ");
                // Each '//' piece becomes its own row with FECHASEXTRAS = 1, as in the stored
                // rebuild, and so feeds both warnings below.
                strScritp.AppendLine("\t\tSELECT @RFC,@TIPO,[DBO].[FN_NEWDATELN](VALUE),1,'' FROM [DBO].UTILFN_SPLIT(@FECHA,'//')");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t\tFETCH NEXT FROM #CURSOR_FECHAS INTO @RFC,@TIPO,@FECHA");
                strScritp.AppendLine("\t\tEND ");
                strScritp.AppendLine("\tCLOSE #CURSOR_FECHAS ");
                strScritp.AppendLine("\tDEALLOCATE #CURSOR_FECHAS ");
                strScritp.AppendLine("");
                strScritp.AppendLine("\t/*INSERTAR Y AGRUPAR RFC Y TIPO DUPLICADOS POR TENER 2 FECHAS DIFERENTES */");
                strScritp.AppendLine("\tINSERT INTO #TIPO_DUPLICADO");
                strScritp.AppendLine("\tSELECT RFC, TIPO FROM #FECHAS WHERE FECHASEXTRAS =1 GROUP BY RFC,TIPO");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR RFCS SIN FECHAS DOBLES*/");
                strScritp.AppendLine("\tINSERT INTO #TIPO_DUPLICADO");
                strScritp.AppendLine("\tSELECT RFC,TIPO  FROM #FECHAS WHERE FECHASEXTRAS <>1");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR RFC Y TIPOS DUPLICADOS*/");
                strScritp.AppendLine("\tINSERT INTO #TIPO_DUPLICADO2");
                strScritp.AppendLine("\tSELECT RFC,TIPO FROM #TIPO_DUPLICADO GROUP BY RFC,TIPO HAVING COUNT(TIPO)>1");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*OBTENER LA ULTIMA FECHA*/");
                strScritp.AppendLine("\tINSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA) ");
                // Unlike ScriptsResumen69B there is no DISTINCT here, so equal latest rows of one
                // RFC in #FECHAS each produce a #RESUMEN row.
                strScritp.AppendLine("\tSELECT F1.RFC, F1.TIPO, F1.FECHA FROM #FECHAS F1");
                strScritp.AppendLine("\tINNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                strScritp.AppendLine("\tON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR DATOS FALTANTES*/");
                strScritp.AppendLine("\tUPDATE F SET F.RAZONSOCIAL = A69B.RAZONSOCIAL, F.ORIGEN = A69B.ORIGEN /*, F.ESTATUSINVESTIGACIONGENERAL = A69B.ESTATUSINVESTIGACIONGENERAL , F.USUARIOCAMBIOESTATUSGENERAL  = A69B.USUARIOCAMBIOESTATUSGENERAL */ ");
                strScritp.AppendLine("\tFROM #FECHAS_REALES F");
                strScritp.AppendLine("\tINNER JOIN  #RESULT_I_SAT69B A69B ON F.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\tINSERT INTO #RESUMEN ");
                // Types of the other two sources start as 'RFC SIN INCIDENCIAS' here, and
                // WARNING_RES starts at 0. Rows added later by the DOF and notification sections
                // start with empty types instead.
                strScritp.AppendLine("\tSELECT RFC, RAZONSOCIAL , ORIGEN ,ESTATUSINVESTIGACIONGENERAL ,USUARIOCAMBIOESTATUSGENERAL ,1, TIPO, FECHA,0,'RFC SIN INCIDENCIAS',NULL,'', 0,'RFC SIN INCIDENCIAS',NULL,'',0 FROM #FECHAS_REALES");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR ADVERTENCIA DE RFC CON 2 FECHA EN EL MISMO REGISTRO*/");
                strScritp.AppendLine("\tUPDATE R SET R.ADVERTENCIA = 'EL RFC CONTIENE 2 O MAS FECHAS DENTRO DE UN SOLO REGISTRO.'");
                strScritp.AppendLine("\tFROM #RESUMEN R");
                strScritp.AppendLine("\tINNER JOIN #FECHAS F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\tWHERE F.FECHASEXTRAS = 1 ");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR ADVERTENCIA DE RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.*/");
                strScritp.AppendLine("\tUPDATE R SET R.ADVERTENCIA =");
                strScritp.AppendLine("\tCASE WHEN ISNULL(R.ADVERTENCIA,'') = '' THEN 'EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                strScritp.AppendLine("\t\t WHEN ISNULL(R.ADVERTENCIA,'')<> '' THEN R.ADVERTENCIA + '| EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                strScritp.AppendLine("\tEND");
                strScritp.AppendLine("\tFROM #RESUMEN R");
                strScritp.AppendLine("\tINNER JOIN #TIPO_DUPLICADO2 F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\t/***************************************************************************************************************************************/");
                strScritp.AppendLine("\t/*************************************************************SECCION DOF (DIARIO OFICIAL DE LA FEDERACION)**************************************************************************/");
                strScritp.AppendLine("\tDELETE FROM #FECHAS");
                strScritp.AppendLine("\tDELETE FROM #FECHAS_REALES");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*VALIDAR RFCS CON UNA SOLA FECHA*/");
                strScritp.AppendLine("\tINSERT INTO #FECHAS ");
                // Rows without a publication date are skipped. The date goes through FN_NEWDATELN,
                // while the stored rebuild converts DOF dates with fn_FECHAFORMATEADA.
                strScritp.AppendLine("\tSELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.FECHADEPUBLICACION),0,[DBO].FN_DIFFERENCEDATEDOF(LN.FECHADEPUBLICACION, LN.TIPO) FROM #RESULT_I_DOF69B LN WHERE LN.FECHADEPUBLICACION IS NOT NULL");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*OBTENER LA ULTIMA FECHA*/");
                strScritp.AppendLine("\tINSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA,DIAS_RESTANTES) ");
                strScritp.AppendLine("\tSELECT F1.RFC, F1.TIPO, F1.FECHA,F1.DIAS_RESTANTES FROM #FECHAS F1");
                strScritp.AppendLine("\tINNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                strScritp.AppendLine("\tON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\tUPDATE F SET F.RAZONSOCIAL = DOF.RAZONSOCIAL, F.ORIGEN = DOF.ORIGEN --, F.ESTATUSINVESTIGACIONGENERAL = DOF.ESTATUSINVESTIGACIONGENERAL , F.USUARIOCAMBIOESTATUSGENERAL  = DOF.USUARIOCAMBIOESTATUSGENERAL  ");
                strScritp.AppendLine("\tFROM #FECHAS_REALES F");
                strScritp.AppendLine("\tINNER JOIN #RESULT_I_DOF69B DOF ON F.RFC COLLATE DATABASE_DEFAULT = DOF.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR RFC FALTANTES*/");
                strScritp.AppendLine("\tINSERT INTO #RESUMEN (RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA)");
                // Same merge as in the stored rebuild: RFCs new to #RESUMEN get SAT = 0 and DOF =
                // 1, and the UPDATE that follows sets the DOF values on every matching row.
                strScritp.AppendLine("\tSELECT T2.RFC ,T2.RAZONSOCIAL, T2.ORIGEN, T2.ESTATUSINVESTIGACIONGENERAL , T2.USUARIOCAMBIOESTATUSGENERAL ,0,'',NULL,1 ,UPPER(T2.TIPO) ,T2.FECHA,T2.DIAS_RESTANTES,0,'',NULL,''");
                strScritp.AppendLine("\tFROM #FECHAS_REALES T2");
                strScritp.AppendLine("\tLEFT JOIN  #RESUMEN R1 ON R1.RFC COLLATE DATABASE_DEFAULT=T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("\tWHERE R1.RFC COLLATE DATABASE_DEFAULT IS NULL");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\tUPDATE R SET R.DOF = 1, R.FECHA_DOF = F.FECHA , R.TIPODOF = UPPER(F.TIPO), R.DIAS_RESTANTES = F.DIAS_RESTANTES ");
                strScritp.AppendLine("\tFROM #RESUMEN R");
                strScritp.AppendLine("\tINNER JOIN #FECHAS_REALES F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\t/***********************************************************************************************************************************************************/");
                strScritp.AppendLine("\t/*************************************************************SECCION NOTIFICACIONES**************************************************************************/");
                strScritp.AppendLine("\tDELETE FROM #FECHAS");
                strScritp.AppendLine("\tDELETE FROM #FECHAS_REALES");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*VALIDAR RFCS CON UNA SOLA FECHA*/");
                strScritp.AppendLine("\tINSERT INTO #FECHAS");
                // Notification rows without a publication date are skipped. The rest follow the
                // latest-date rule and set NOTIFICACIONES on the matching rows.
                strScritp.AppendLine("\tSELECT LN.RFC, LN.TIPO,[DBO].[FN_NEWDATELN](LN.FECHADEPUBLICACION),0,'' FROM #RESULT_I_NOT69B LN  WHERE LN.FECHADEPUBLICACION IS NOT NULL");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*OBTENER LA ULTIMA FECHA*/");
                strScritp.AppendLine("\tINSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA) ");
                strScritp.AppendLine("\tSELECT F1.RFC, F1.TIPO, F1.FECHA FROM #FECHAS F1");
                strScritp.AppendLine("\tINNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                strScritp.AppendLine("\tON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\tUPDATE F SET F.RAZONSOCIAL = DOF.RAZONSOCIAL, F.ORIGEN = DOF.ORIGEN");
                strScritp.AppendLine("\tFROM #FECHAS_REALES F");
                strScritp.AppendLine("\tINNER JOIN  #RESULT_I_NOT69B DOF ON F.RFC COLLATE DATABASE_DEFAULT = DOF.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR RFC FALTANTES*/");
                strScritp.AppendLine("\tINSERT INTO #RESUMEN (RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA)");
                strScritp.AppendLine("\tSELECT T2.RFC ,T2.RAZONSOCIAL, T2.ORIGEN, T2.ESTATUSINVESTIGACIONGENERAL , T2.USUARIOCAMBIOESTATUSGENERAL ,0,'',NULL,0,'',NULL,0,'' ,UPPER(T2.TIPO) ,T2.FECHA,''    ");
                strScritp.AppendLine("\tFROM #FECHAS_REALES T2");
                strScritp.AppendLine("\tLEFT JOIN  #RESUMEN R1 ON R1.RFC COLLATE DATABASE_DEFAULT=T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("\tWHERE R1.RFC COLLATE DATABASE_DEFAULT IS NULL");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\tUPDATE R SET R.NOTIFICACIONES = 1, R.FECHA_NOTIFICACION = F.FECHA , R.TIPONOTIFICACION  = UPPER(F.TIPO)");
                strScritp.AppendLine("\tFROM #RESUMEN R");
                strScritp.AppendLine("\tINNER JOIN #FECHAS_REALES F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\t/******************************************************************************************************************************************************************/");
                strScritp.AppendLine("");
                strScritp.AppendLine("\t/******************************************************************************************************************************************************************/");
                strScritp.AppendLine("\t/*ACTUALIZAR ESTATUS GENERAL Y USUARIO CAMBIO ESTATUS GENERAL*/");
                // Status is applied after all three sections, so it reaches every row built so
                // far. It comes from the persistent source books loaded into #ESTATUSGENERAL, not
                // from the #RESULT_I tables.
                strScritp.AppendLine("\tUPDATE  T1 \tSET T1.ESTATUSINVESTIGACIONGENERAL = T2.ESTATUS, T1.USUARIOCAMBIOESTATUSGENERAL = T2.CAMBIO_ESTATUS FROM #RESUMEN T1");
                strScritp.AppendLine("\tINNER JOIN #ESTATUSGENERAL T2 \tON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("\tWHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("");
                // Computed once for all rows built from the sources; a NULL ADVERTENCIA compares
                // as unknown and gives 0. Rows added after this line set WARNING_RES explicitly.
                strScritp.AppendLine("\tUPDATE #RESUMEN SET WARNING_RES =CASE WHEN ADVERTENCIA<>'' THEN 1 ELSE 0 END");
                strScritp.AppendLine("\tIF (@ORIGEN=0) BEGIN");
                strScritp.AppendLine("\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\tSELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\tINNER JOIN " + tableClient + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("");
                strScritp.AppendLine("\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\tSELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\tINNER JOIN " + tableSupplier + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("\tEND ELSE BEGIN");
                strScritp.AppendLine("\t\tIF (@ORIGEN=1) BEGIN");
                strScritp.AppendLine("\t\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\t\tSELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\t\tINNER JOIN " + tableSupplier + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("\t\tEND ELSE BEGIN");
                strScritp.AppendLine("\t\t\tIF (@ORIGEN=2) BEGIN");
                strScritp.AppendLine("\t\t\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\t\t\tSELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\t\t\tINNER JOIN " + tableClient + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("\t\t\tEND");
                strScritp.AppendLine("\t\tEND");
                strScritp.AppendLine("\tEND");
                strScritp.AppendLine("");
                // RFCs in #RFCS that were found neither as clients nor as suppliers for the chosen
                // origin are added with only the RFC. They reach the result with a NULL name and a
                // NULL origin, because UPPER of NULL is NULL, instead of being left out.
                strScritp.AppendLine("\tINSERT INTO #RFCTMP(RFC)");
                strScritp.AppendLine("\tSELECT DISTINCT T1.RFC \tFROM #RFCS T1");
                strScritp.AppendLine("\tLEFT JOIN #RFCTMP T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("\tWHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                strScritp.AppendLine("");
                // Each RFC still missing from #RESUMEN becomes a row with zero flags and 'RFC SIN
                // INCIDENCIAS' types. An RFC that is both client and supplier appears once per
                // origin.
                strScritp.AppendLine("\tINSERT INTO #RESUMEN (RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA, WARNING_RES )");
                strScritp.AppendLine("\tSELECT DISTINCT T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'','',0,'RFC SIN INCIDENCIAS',NULL,0,'RFC SIN INCIDENCIAS',NULL,'',0,'RFC SIN INCIDENCIAS',NULL,'',0");
                strScritp.AppendLine("\tFROM #RFCTMP T1 ");
                strScritp.AppendLine("\tLEFT JOIN #RESUMEN T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("\tWHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                strScritp.AppendLine("");
                strScritp.AppendLine("END");
                strScritp.AppendLine("");
                // SELECT * returns the #RESUMEN column names unchanged, without the spaced aliases
                // used by the general script.
                strScritp.AppendLine("SELECT * FROM #RESUMEN");
                strScritp.AppendLine("");
                strScritp.AppendLine("DROP TABLE #RESUMEN");
                strScritp.AppendLine("DROP TABLE #FECHAS");
                strScritp.AppendLine("DROP TABLE #FECHAS_REALES");
                strScritp.AppendLine("DROP TABLE #TIPO_DUPLICADO");
                strScritp.AppendLine("DROP TABLE #TIPO_DUPLICADO2");
                strScritp.AppendLine("DROP TABLE #ESTATUSGENERAL");
                strScritp.AppendLine("DROP TABLE #RFCTMP");
                return strScritp.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsLoadResumenIndividual69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Same call as LoadGridResumenA69B, except that both enums are converted to int before
        /// they are added.
        /// </summary>
        public DataTable LoadGridResumenIndividualA69B(string procedureName, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                Hashtable htParameters = new Hashtable();
                htParameters.Add("@VERIFICAR", Convert.ToInt32(Verificar));
                htParameters.Add("@ORIGEN", Convert.ToInt32(Origen));
                return SqlHelper.GetTableFromStoredProcedure(procedureName, htParameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception($"LoadGridResumenIndividualA69B: {ex.Message}");
            }
        }

        #endregion
        #region RESUMEN 69B - NUEVA CONSULTA DE LOS RFCs AGREGADOS

        public string ScriptsNewRFCsResumenA69B()
        {
            try
            {
                //EBooks
                CLS_MAESTRA clsMaestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                // Side effect: HeaderTableName is refreshed here, and Insert, Update, Delete and
                // GetEntityObject use the new value from then on.
                HeaderTableName = clsMaestraDal.GetHeaderTableName(BookName);
                // This book records entries that have already been notified, keyed by RFC, TIPO,
                // an ARTICULO code and DOCUMENTOID.
                string tableResumenGenLN_Notificados = clsMaestraDal.GetHeaderTableName("RFCS_Notificados_LN");
                string tableArticulo69 = clsMaestraDal.GetHeaderTableName("RFCArticulo69");
                string tableArticulo69B = clsMaestraDal.GetHeaderTableName("RFCArticulo69B");
                string tableDofA69B = clsMaestraDal.GetHeaderTableName("RFCDOF69B");
                string tableNotificacionA69B = clsMaestraDal.GetHeaderTableName("RFCNotificaciones69B");


                StringBuilder strScritp = new StringBuilder();
                strScritp.AppendLine("DECLARE @FECHAACTUAL AS DATETIME");
                strScritp.AppendLine("DECLARE @FECHAINICIAL DATETIME");
                strScritp.AppendLine("DECLARE @FECHAVERIFICACION DATETIME");
                strScritp.AppendLine("DECLARE @CVE_BLOQ INTEGER");
                strScritp.AppendLine("");
                strScritp.AppendLine("SET @FECHAACTUAL= GETDATE()");
                // The window runs back @RANGO days from now. With @RANGO = 7, both ends and
                // FHA_ALTA are cut to midnight below, so every row created from the start of the
                // day seven days ago through the end of today counts.
                strScritp.AppendLine("SET @FECHAINICIAL =DATEADD(DAY,-(@RANGO),@FECHAACTUAL)");
                strScritp.AppendLine("SET @FECHAVERIFICACION = GETDATE()");
                strScritp.AppendLine("SET @CVE_BLOQ = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCS_Notificados_LN' AND ESTATUS='A' )");
                strScritp.AppendLine("");
                // ID carries the summary row's NUM_DOC.
                strScritp.AppendLine("CREATE TABLE #RESUMEN(ID NUMERIC(9, 0),RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50),ESTATUSINVESTIGACIONGENERAL NVARCHAR (500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR (50), DOF BIT, TIPODOF NVARCHAR(1000), NOTIFICACIONES BIT, TIPONOTIFICACION NVARCHAR(1000), SAT BIT, TIPOSAT NVARCHAR(1000))");
                strScritp.AppendLine("CREATE TABLE #TMP (RFC NVARCHAR(50), ESTATUSINVESTIGACIONGENERAL NVARCHAR(500), USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50))");
                strScritp.AppendLine("CREATE TABLE #NOT (RFC NVARCHAR(50), TIPO NVARCHAR(50), ARTICULO NVARCHAR(50), NOTIFICADO BIT, DOCUMENTOID FLOAT,FHA_ALTA_RFC DATETIME)");
                strScritp.AppendLine("");
                // DOCUMENTOID is later compared with a source row's NUM_DOC, so each notified
                // entry refers to one specific source record.
                strScritp.AppendLine("INSERT INTO #NOT");
                strScritp.AppendLine("SELECT RFC,TIPO,ARTICULO,NOTIFICADO,DOCUMENTOID,FHA_ALTA_RFC FROM " + tableResumenGenLN_Notificados + " WHERE NUM_DOC >0");
                strScritp.AppendLine("");
                // Each of the three sources gets two queries joined by UNION. The first takes
                // source rows created within the window that have no notified entry for their RFC,
                // TIPO, article code and record number. The second takes rows of any age whose
                // notified entry has NOTIFICADO 0 or NULL. A record whose entry has NOTIFICADO 1
                // is never picked, and neither is an old record with no entry.
                strScritp.AppendLine("INSERT INTO #TMP");
                // UNION drops repeated rows, yet an RFC whose status or user differs between
                // sources stays in #TMP more than once.
                strScritp.AppendLine("SELECT DISTINCT A.RFC, ISNULL(A.ESTATUSINVESTIGACIONGENERAL,''),ISNULL(A.USUARIOCAMBIOESTATUSGENERAL,'')");
                strScritp.AppendLine("FROM " + tableArticulo69B + " A");
                // The article code in the ON clause ('A69B' here, 'DOFA69B' and 'NOTA69B' below)
                // keeps the entries of the three books apart when a record number repeats between
                // them.
                strScritp.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69B' AND N.DOCUMENTOID = A.NUM_DOC");
                // DATEADD(DD, DATEDIFF(DD, 0, x), 0) cuts a datetime to midnight, so the range
                // compares whole days. The IS NULL tests then keep only rows with no matching
                // notified entry.
                strScritp.AppendLine("WHERE A.NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, A.FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                strScritp.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT  IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT  IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT  IS NULL AND N.DOCUMENTOID  IS NULL");
                strScritp.AppendLine("UNION");
                strScritp.AppendLine("SELECT DISTINCT A.RFC, ISNULL(A.ESTATUSINVESTIGACIONGENERAL,''),ISNULL(A.USUARIOCAMBIOESTATUSGENERAL,'')");
                strScritp.AppendLine("FROM " + tableArticulo69B + " A");
                strScritp.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69B' AND N.DOCUMENTOID = A.NUM_DOC ");
                strScritp.AppendLine("WHERE A.NUM_DOC >0 ");
                // Repeating the join condition in WHERE makes this LEFT JOIN act as an inner join,
                // so only records that already have an entry are considered here.
                strScritp.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69B' AND N.DOCUMENTOID = A.NUM_DOC  AND ISNULL(N.NOTIFICADO,0)=0");
                strScritp.AppendLine("UNION");
                strScritp.AppendLine("SELECT DISTINCT A.RFC, ISNULL(A.ESTATUSINVESTIGACIONGENERAL,''),ISNULL(A.USUARIOCAMBIOESTATUSGENERAL,'')");
                strScritp.AppendLine("FROM " + tableDofA69B + " A");
                strScritp.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'DOFA69B' AND N.DOCUMENTOID = A.NUM_DOC ");
                strScritp.AppendLine("WHERE A.NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, A.FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                strScritp.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT  IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT  IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT  IS NULL AND N.DOCUMENTOID  IS NULL");
                strScritp.AppendLine("UNION");
                strScritp.AppendLine("SELECT DISTINCT A.RFC, ISNULL(A.ESTATUSINVESTIGACIONGENERAL,''),ISNULL(A.USUARIOCAMBIOESTATUSGENERAL,'')");
                strScritp.AppendLine("FROM " + tableDofA69B + " A");
                strScritp.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'DOFA69B' AND N.DOCUMENTOID = A.NUM_DOC ");
                strScritp.AppendLine("WHERE A.NUM_DOC >0 ");
                strScritp.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'DOFA69B' AND N.DOCUMENTOID = A.NUM_DOC  AND ISNULL(N.NOTIFICADO,0)=0");
                strScritp.AppendLine("UNION");
                strScritp.AppendLine("SELECT DISTINCT A.RFC, ISNULL(A.ESTATUSINVESTIGACIONGENERAL,''),ISNULL(A.USUARIOCAMBIOESTATUSGENERAL,'')");
                strScritp.AppendLine("FROM " + tableNotificacionA69B + " A");
                strScritp.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'NOTA69B' AND N.DOCUMENTOID = A.NUM_DOC");
                strScritp.AppendLine("WHERE A.NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, A.FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                strScritp.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT  IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT  IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT  IS NULL AND N.DOCUMENTOID  IS NULL");
                strScritp.AppendLine("UNION");
                strScritp.AppendLine("SELECT DISTINCT A.RFC, ISNULL(A.ESTATUSINVESTIGACIONGENERAL,''),ISNULL(A.USUARIOCAMBIOESTATUSGENERAL,'')");
                strScritp.AppendLine("FROM " + tableNotificacionA69B + " A");
                strScritp.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'NOTA69B' AND N.DOCUMENTOID = A.NUM_DOC ");
                strScritp.AppendLine("WHERE A.NUM_DOC >0 ");
                strScritp.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'NOTA69B' AND N.DOCUMENTOID = A.NUM_DOC  AND ISNULL(N.NOTIFICADO,0)=0");
                strScritp.AppendLine("");
                // Every live summary row is joined to #TMP by RFC with no ARTICULO filter, so both
                // the '69' and the '69B' rows of a picked RFC are listed. A summary row appears
                // once for each #TMP row of its RFC. Status and user come from the source books,
                // not from the summary.
                strScritp.AppendLine("INSERT INTO #RESUMEN");
                strScritp.AppendLine("SELECT  R.NUM_DOC,R.RFC, R.RAZONSOCIAL,R.ORIGEN, T.ESTATUSINVESTIGACIONGENERAL ,T.USUARIOCAMBIOESTATUSGENERAL ,R.DOF ,R.TIPODOF ,R.NOTIFICACIONES ,R.TIPONOTIFICACION ,R.SAT, R.TIPOSAT ");
                strScritp.AppendLine("FROM " + HeaderTableName + " R");
                strScritp.AppendLine("LEFT OUTER JOIN #TMP T ON T.RFC COLLATE DATABASE_DEFAULT = R.RFC  COLLATE DATABASE_DEFAULT");
                // The equality in WHERE turns the LEFT OUTER JOIN into an inner join, so summary
                // rows without a match in #TMP are dropped.
                strScritp.AppendLine("WHERE R.NUM_DOC >0 AND T.RFC COLLATE DATABASE_DEFAULT = R.RFC  COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("");
                strScritp.AppendLine("SELECT * FROM #RESUMEN");
                strScritp.AppendLine("");
                strScritp.AppendLine("DROP TABLE #TMP ");
                strScritp.AppendLine("DROP TABLE #RESUMEN");
                strScritp.AppendLine("DROP TABLE #NOT");
                return strScritp.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsNewRFCsResumenA69B: " + ex.Message);
            }
        }

        public DataTable ExecReportNewRFCs(string ReportName, int Rango)
        {
            try
            {
                Funciones Functions = new Funciones();
                if (Functions.VerifyIfStoredExists("usp_rpt_" + ReportName, ConnectionString))
                {
                    Hashtable htParameters = new Hashtable();
                    // Rango becomes @RANGO, the look-back in days used by
                    // ScriptsNewRFCsResumenA69B. 0 limits the window to today. A negative value
                    // puts the start after today, so only entries not yet notified are picked.
                    htParameters.Add("@RANGO", Rango);
                    htParameters.Add("@USUARIO", gUsuario.Login);
                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_" + ReportName, htParameters, ConnectionString, 999);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception($"CLS_ResumenGenLNDAL.ExecReportNewRFCs: {ex.Message}");
            }
        }

        /// <summary>
        /// Installs or refreshes the 69B rebuild procedure. The script carries the physical table
        /// names of the moment, so running this again after a book's table changes updates the
        /// procedure. It must run before ExecuteNewSummary69B.
        /// </summary>
        public void VerifyProceduresResumenA69B()
        {
            try
            {
                Funciones Functions = new Funciones();
                string Script = ScriptsResumen69B();
                if (Functions.VerifyIfStoredExists(ProcedureSummay69B, ConnectionString))
                {
                    // The replacement changes only the leading "CREATE PROCEDURE". The CREATE
                    // TABLE statements inside do not contain that phrase and stay as they are.
                    Script = Script.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                }
                // The whole text goes to the server as one batch, since CREATE or ALTER PROCEDURE
                // must be the first statement of its batch.
                SqlHelper.ExecuteNonQuery(Script, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.VerifyProceduresResumenA69B: " + ex.Message);
            }
        }
        #endregion
        #region RESUMEN 69

        /// <summary>
        /// Returns the CREATE PROCEDURE text for ProcedureSummay69, the article 69 counterpart of
        /// ScriptsResumen69B, with a single SAT section and no DOF or notification source. Its rows
        /// are stored with ARTICULO '69', so running it leaves the 69B rows alone. The delete,
        /// insert, folio numbering and log copy follow the same steps as in the 69B procedure.
        /// </summary>
        public string ScriptsResumen69()
        {
            try
            {
                //EBooks
                CLS_MAESTRA clsMaestraDal = MaestraDal;
                string tableSupplier = clsMaestraDal.GetHeaderTableName("eSupplier");
                string tableClient = clsMaestraDal.GetHeaderTableName("eClient");
                string tableArticulo69 = clsMaestraDal.GetHeaderTableName("RFCArticulo69");
                string tableResumenGenLN = clsMaestraDal.GetHeaderTableName(BookName);
                string tableBitacoraResumenLN = clsMaestraDal.GetHeaderTableName("BitacoraResumenLN");


                StringBuilder strScritp = new StringBuilder();
                strScritp.AppendLine("CREATE PROCEDURE [dbo].[" + ProcedureSummay69 + "]");
                strScritp.AppendLine("\t@USUARIO NVARCHAR(50)");
                strScritp.AppendLine("AS");
                strScritp.AppendLine("BEGIN");
                strScritp.AppendLine("");
                strScritp.AppendLine("\tDECLARE @RFC NVARCHAR(50)");
                strScritp.AppendLine("\tDECLARE @TIPO NVARCHAR(50)");
                strScritp.AppendLine("\tDECLARE @FECHA NVARCHAR(500)");
                strScritp.AppendLine("\tDECLARE @FECHASEXTRAS BIT");
                strScritp.AppendLine("\tDECLARE @FECHAALTA DATETIME");
                strScritp.AppendLine("\tDECLARE @CVE_BLOQ INTEGER");
                strScritp.AppendLine("\tDECLARE @NUM_DOC NUMERIC(9,0)");
                strScritp.AppendLine("\tDECLARE @CVE_BLOQ_B INTEGER");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\tSET @FECHAALTA= GETDATE()");
                // Uses the same block keys as the 69B procedure, so both procedures draw folios
                // from the same DBCONF_BLOQ rows.
                strScritp.AppendLine("\tSET @CVE_BLOQ  = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='ResumenGenLN' AND ESTATUS='A' )");
                strScritp.AppendLine("\tSET @CVE_BLOQ_B  = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='BitacoraResumenLN' AND ESTATUS='A' )");
                strScritp.AppendLine("");
                strScritp.AppendLine("\tCREATE TABLE #RESUMEN (RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR(50), ESTATUSINVESTIGACION NVARCHAR(500), USUARIOCAMBIOESTATUS  NVARCHAR(50), SAT BIT, TIPOSAT NVARCHAR(50), FECHA_SAT DATETIME, ADVERTENCIA NVARCHAR(MAX))");
                strScritp.AppendLine("\tCREATE TABLE #FECHAS (RFC NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME,FECHASEXTRAS BIT)");
                strScritp.AppendLine("\tCREATE TABLE #FECHAS_REALES (RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50),ESTATUSINVESTIGACION NVARCHAR(500), USUARIOCAMBIOESTATUS  NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME)");
                strScritp.AppendLine("\tCREATE TABLE #TIPO_DUPLICADO(RFC NVARCHAR(50), TIPO NVARCHAR(50))");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/**************************************************************SECCION SAT****************************************************************************/");
                strScritp.AppendLine("\t/*VALIDAR Y ESTÁNDARIZAR RFCS CON UNA SOLA FECHA*/");
                // FechaInicialCorregida is taken as stored, with no text conversion and no '//'
                // splitting. No UNION is used, so repeated records are all kept.
                strScritp.AppendLine("\tINSERT INTO #FECHAS");
                strScritp.AppendLine("\tSELECT LN.RFC,LN.Tipo,LN.FechaInicialCorregida,0 FROM " + tableArticulo69 + " LN WHERE NUM_DOC >0");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR RFC Y TIPOS DUPLICADOS*/");
                // Counts every record, including records with equal dates. Two records of RFC X
                // with the same TIPO and the same date give a count of 2 and a warning, where the
                // 69B UNION would have merged them.
                strScritp.AppendLine("\tINSERT INTO #TIPO_DUPLICADO");
                strScritp.AppendLine("\tSELECT RFC,TIPO FROM #FECHAS GROUP BY RFC,TIPO HAVING COUNT(TIPO)>1");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*OBTENER LA ULTIMA FECHA*/");
                // Same rule as for 69B: the latest date per RFC across all types, keeping every
                // type that shares that date.
                strScritp.AppendLine("\tINSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA) ");
                strScritp.AppendLine("\tSELECT DISTINCT F1.RFC, F1.TIPO, F1.FECHA FROM #FECHAS F1");
                strScritp.AppendLine("\tINNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                strScritp.AppendLine("\tON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR DATOS FALTANTES*/");
                // The status columns of #FECHAS_REALES are not set here, so they reach the summary
                // as NULL.
                strScritp.AppendLine("\tUPDATE F SET F.RAZONSOCIAL = A69.RAZONSOCIAL, F.ORIGEN = A69.ORIGEN ");
                strScritp.AppendLine("\tFROM #FECHAS_REALES F");
                strScritp.AppendLine("\tINNER JOIN  " + tableArticulo69 + " A69 ON F.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\tWHERE A69.NUM_DOC >0 ");
                strScritp.AppendLine("\t");
                // Positional insert with SAT = 1, the latest type and date, and an empty warning.
                strScritp.AppendLine("\tINSERT INTO #RESUMEN ");
                strScritp.AppendLine("\tSELECT RFC, RAZONSOCIAL , ORIGEN ,ESTATUSINVESTIGACION ,USUARIOCAMBIOESTATUS ,1, TIPO, FECHA,''  FROM #FECHAS_REALES");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR ADVERTENCIA DE RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.*/");
                strScritp.AppendLine("\tUPDATE R SET R.ADVERTENCIA =");
                strScritp.AppendLine("\tCASE WHEN ISNULL(R.ADVERTENCIA,'') = '' THEN 'EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                strScritp.AppendLine("\t\t WHEN ISNULL(R.ADVERTENCIA,'')<> '' THEN R.ADVERTENCIA + '| EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                strScritp.AppendLine("\tEND");
                strScritp.AppendLine("\tFROM #RESUMEN R");
                strScritp.AppendLine("\tINNER JOIN #TIPO_DUPLICADO F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\t/***************************************************************************************************************************************/");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*VACIAR BOOK DE RESUMEN*/");
                // Removes only the '69' rows; the '69B' rows written by the other procedure stay.
                strScritp.AppendLine("\tDELETE FROM " + tableResumenGenLN + " WHERE ARTICULO='69'");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR NUEVO RESUMEN*/");
                strScritp.AppendLine("\tINSERT INTO " + tableResumenGenLN + "(CVE_BLOQ,FHA_ALTA,USUARIO,NUM_DOC,RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA,ARTICULO)");
                // The DOF and notification columns get fixed values: 0, '' and NULL, with 0 in
                // DIAS_RESTANTES. The shorter-named status columns of #RESUMEN go into the GENERAL
                // columns of the book.
                strScritp.AppendLine("\tSELECT @CVE_BLOQ, @FECHAALTA,@USUARIO,NULL,RFC,RAZONSOCIAL,ORIGEN,ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS ,SAT , TIPOSAT , FECHA_SAT , 0 , '' , NULL, 0, 0, '', NULL, ADVERTENCIA,'69' FROM #RESUMEN");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR NUM_DOC DEL BOOK RESUMEN*/");
                // Numbering follows the 69B procedure. Rows inserted with a NULL NUM_DOC at
                // @FECHAALTA are numbered upward from FOL_ACT, and the folio is then moved past
                // the last number used.
                strScritp.AppendLine("\tSET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ AND ESTATUS='A')-1)");
                strScritp.AppendLine("\tUPDATE " + tableResumenGenLN + "  SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAALTA OPTION(MAXDOP 1);");
                strScritp.AppendLine("\tUPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ;");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*INSERTAR NUEVO RESUMEN EN BITACORA*/");
                strScritp.AppendLine("\tINSERT INTO " + tableBitacoraResumenLN + "(CVE_BLOQ,FHA_ALTA,USUARIO,NUM_DOC,RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL  , SAT , TIPOSAT , FECHA_SAT , DOF , TIPODOF , FECHA_DOF, DIAS_RESTANTES, NOTIFICACIONES, TIPONOTIFICACION, FECHA_NOTIFICACION, ADVERTENCIA,ARTICULO)");
                strScritp.AppendLine("\tSELECT @CVE_BLOQ_B, @FECHAALTA,@USUARIO,NULL,RFC,RAZONSOCIAL,ORIGEN,ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS ,SAT , TIPOSAT , FECHA_SAT , 0 , '' , NULL, 0, 0, '', NULL, ADVERTENCIA,'69' FROM #RESUMEN");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR NUM_DOC DEL BOOK BITACORA RESUMEN*/");
                strScritp.AppendLine("\tSET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ_B AND ESTATUS='A')-1)");
                strScritp.AppendLine("\tUPDATE " + tableBitacoraResumenLN + "  SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAALTA OPTION(MAXDOP 1);");
                strScritp.AppendLine("\tUPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ_B;");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\tDROP TABLE #RESUMEN");
                strScritp.AppendLine("\tDROP TABLE #FECHAS");
                strScritp.AppendLine("\tDROP TABLE #FECHAS_REALES");
                strScritp.AppendLine("\tDROP TABLE #TIPO_DUPLICADO");
                strScritp.AppendLine("END");
                return strScritp.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsResumen69: " + ex.Message);
            }
        }
        /// <summary>
        /// Same install step as VerifyProceduresResumenA69B, for ProcedureSummay69: it swaps CREATE
        /// for ALTER when the procedure already exists and sends the text as one batch.
        /// </summary>
        public void VerifyProceduresResumenA69()
        {
            try
            {
                Funciones Functions = new Funciones();
                string Script = ScriptsResumen69();
                if (Functions.VerifyIfStoredExists(ProcedureSummay69, ConnectionString))
                {
                    Script = Script.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                }
                SqlHelper.ExecuteNonQuery(Script, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.VerifyProceduresResumenA69: " + ex.Message);
            }
        }
        public DataTable ExecuteNewSummary69(SqlConnection Connection)
        {
            try
            {
                Hashtable htParameters = new Hashtable();
                htParameters.Add("@USUARIO", gUsuario.Login);
                return SqlHelper.GetTableFromStoredProcedure(ProcedureSummay69, htParameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception($"ExecuteNewSummary69: {ex.Message}");
            }
        }
        #endregion
        #region RESUMEN 69 - NUEVA CONSULTA DE VERIFICACIÓN DE RFCs EN EL GRID DEL RESUMEEN GENERAL

        public string ScriptsLoadResumenGeneral69()
        {
            try
            {
                string tableSupplier = MaestraDal.GetHeaderTableName("eSupplier");
                string tableClient = MaestraDal.GetHeaderTableName("eClient");
                string tableArticulo69 = MaestraDal.GetHeaderTableName("RFCArticulo69");
                string tableResumenGenLN = MaestraDal.GetHeaderTableName(BookName);

                StringBuilder strScritp = new StringBuilder();
                strScritp.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                strScritp.AppendLine("");
                strScritp.AppendLine("/*");
                strScritp.AppendLine("@VERIFICAR");
                strScritp.AppendLine("0= VERIFICACION");
                strScritp.AppendLine("1= CARGAR GRID INICIO");
                strScritp.AppendLine("*/");
                strScritp.AppendLine("/*");
                strScritp.AppendLine("@ORIGEN");
                strScritp.AppendLine("0 - CLIENTES Y PROVEEDORES");
                strScritp.AppendLine("1 - PROVEEDORES");
                strScritp.AppendLine("2 -CLIENTES");
                strScritp.AppendLine("*/");
                strScritp.AppendLine("");
                strScritp.AppendLine("SET @SQL=''");
                strScritp.AppendLine("");
                strScritp.AppendLine("CREATE TABLE #RESUMEN (RFC NVARCHAR(50), RAZON_SOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR(50), ESTATUSINVESTIGACION NVARCHAR(500), USUARIOCAMBIOESTATUS NVARCHAR(50), SAT BIT, TIPOSAT NVARCHAR(50), FECHA_SAT DATETIME, ADVERTENCIA NVARCHAR(MAX), WARNING_RES BIT)");
                strScritp.AppendLine("CREATE TABLE #ESTATUSGENERAL (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), ESTATUS NVARCHAR(500), CAMBIO_ESTATUS NVARCHAR(50))");
                strScritp.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX))");
                strScritp.AppendLine("");
                // Statuses come from the article 69 book only, where the columns are named
                // ESTATUSINVESTIGACION and USUARIOCAMBIOESTATUS.
                strScritp.AppendLine("INSERT INTO #ESTATUSGENERAL");
                strScritp.AppendLine("SELECT SAT.RFC, SAT.ORIGEN, SAT.ESTATUSINVESTIGACION,SAT.USUARIOCAMBIOESTATUS FROM " + tableArticulo69 + " SAT");
                strScritp.AppendLine("WHERE SAT.NUM_DOC>0 AND ISNULL(SAT.ESTATUSINVESTIGACION,'')<>''");
                strScritp.AppendLine("");
                // The summary's ESTATUSINVESTIGACIONGENERAL and USUARIOCAMBIOESTATUSGENERAL land
                // by position in the shorter-named columns of #RESUMEN, which the final SELECT
                // returns. WARNING_RES is 1 only for a non-empty warning.
                strScritp.AppendLine("INSERT INTO #RESUMEN ");
                strScritp.AppendLine("SELECT RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACIONGENERAL, USUARIOCAMBIOESTATUSGENERAL, SAT, CASE WHEN ISNULL(TIPOSAT,'')<>'' THEN TIPOSAT ELSE 'RFC SIN INCIDENCIAS' END,Fecha_SAT,  ADVERTENCIA,CASE WHEN ADVERTENCIA<>'' THEN 1 ELSE 0 END FROM " + tableResumenGenLN + " WHERE NUM_DOC > 0 AND ARTICULO = '69'");
                strScritp.AppendLine("");
                strScritp.AppendLine("UPDATE  T1");
                strScritp.AppendLine("SET T1.ESTATUSINVESTIGACION = T2.ESTATUS, T1.USUARIOCAMBIOESTATUS = T2.CAMBIO_ESTATUS  FROM #RESUMEN T1");
                strScritp.AppendLine("INNER JOIN #ESTATUSGENERAL T2");
                strScritp.AppendLine("ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("WHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("");
                // @ORIGEN works as in the 69B script: 0 adds clients and suppliers, 1 suppliers, 2
                // clients, and any other value nothing.
                strScritp.AppendLine("IF (@VERIFICAR =0) BEGIN");
                strScritp.AppendLine("\tIF (@ORIGEN=0) BEGIN");
                strScritp.AppendLine("\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\tSELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\tINNER JOIN " + tableClient + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("");
                strScritp.AppendLine("\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\tSELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\tINNER JOIN " + tableSupplier + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("\tEND ELSE BEGIN");
                strScritp.AppendLine("\t\tIF (@ORIGEN=1) BEGIN");
                strScritp.AppendLine("\t\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\t\tSELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\t\tINNER JOIN " + tableSupplier + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("\t\tEND ELSE BEGIN");
                strScritp.AppendLine("\t\t\tIF (@ORIGEN=2) BEGIN");
                strScritp.AppendLine("\t\t\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\t\t\tSELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\t\t\tINNER JOIN " + tableClient + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("\t\t\tEND");
                strScritp.AppendLine("\t\tEND");
                strScritp.AppendLine("\tEND");
                strScritp.AppendLine("");
                // WARNING_RES is not in the column list and stays NULL on these added rows.
                strScritp.AppendLine("\tINSERT INTO #RESUMEN (RFC, RAZON_SOCIAL, ORIGEN, ESTATUSINVESTIGACION, USUARIOCAMBIOESTATUS , SAT , TIPOSAT , FECHA_SAT, ADVERTENCIA)");
                strScritp.AppendLine("\tSELECT DISTINCT T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'','',0,'RFC SIN INCIDENCIAS',NULL,''");
                strScritp.AppendLine("\tFROM #RFCTMP T1 ");
                strScritp.AppendLine("\tLEFT JOIN #RESUMEN T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("\tWHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                strScritp.AppendLine("END");
                strScritp.AppendLine("");
                // Only the SAT columns exist in this result. The spaced aliases match those of the
                // 69B grid.
                strScritp.AppendLine("SELECT RFC, RAZON_SOCIAL, ORIGEN, ESTATUSINVESTIGACION, USUARIOCAMBIOESTATUS, SAT , TIPOSAT AS [TIPO SAT], FECHA_SAT AS [FECHA SAT], ADVERTENCIA, WARNING_RES FROM #RESUMEN");
                strScritp.AppendLine("");
                strScritp.AppendLine("DROP TABLE #RESUMEN");
                strScritp.AppendLine("DROP TABLE #ESTATUSGENERAL");
                strScritp.AppendLine("DROP TABLE #RFCTMP");
                return strScritp.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsLoadResumenGeneral69: " + ex.Message);
            }
        }

        /// <summary>
        /// Same call as LoadGridResumenA69B, for a 69 grid procedure. Verificar again goes in as
        /// the enum object, and Origen as its integer.
        /// </summary>
        public DataTable LoadGridResumenA69(string procedureName, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                Hashtable htParameters = new Hashtable();
                htParameters.Add("@VERIFICAR", Verificar);
                htParameters.Add("@ORIGEN", Convert.ToInt32(Origen));
                return SqlHelper.GetTableFromStoredProcedure(procedureName, htParameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.LoadGridResumenA69: " + ex.Message);
            }
        }

        public string ScriptsLoadResumenIndividual69()
        {
            try
            {
                //EBooks
                string tableSupplier = MaestraDal.GetHeaderTableName("eSupplier");
                string tableClient = MaestraDal.GetHeaderTableName("eClient");
                string tableArticulo69 = MaestraDal.GetHeaderTableName("RFCArticulo69");
                string tableResumenGenLN = MaestraDal.GetHeaderTableName(BookName);

                StringBuilder strScritp = new StringBuilder();
                strScritp.AppendLine("DECLARE @RFC NVARCHAR(50)");
                strScritp.AppendLine("DECLARE @TIPO NVARCHAR(50)");
                strScritp.AppendLine("DECLARE @FECHA NVARCHAR(500)");
                strScritp.AppendLine("DECLARE @FECHASEXTRAS BIT");
                strScritp.AppendLine("");
                strScritp.AppendLine("/*");
                strScritp.AppendLine("@VERIFICAR");
                strScritp.AppendLine("0= VERIFICACION");
                strScritp.AppendLine("1= CARGAR GRID INICIO");
                strScritp.AppendLine("*/");
                strScritp.AppendLine("/*");
                strScritp.AppendLine("@ORIGEN");
                strScritp.AppendLine("0 - CLIENTES Y PROVEEDORES");
                strScritp.AppendLine("1 - PROVEEDORES");
                strScritp.AppendLine("2 -CLIENTES");
                strScritp.AppendLine("*/");
                strScritp.AppendLine("");
                strScritp.AppendLine("CREATE TABLE #RESUMEN (RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX), ORIGEN NVARCHAR(50), ESTATUSINVESTIGACION NVARCHAR(500), USUARIOCAMBIOESTATUS  NVARCHAR(50), SAT BIT, TIPOSAT NVARCHAR(50), FECHA_SAT DATETIME, ADVERTENCIA NVARCHAR(MAX), WARNING_RES BIT)");
                strScritp.AppendLine("CREATE TABLE #FECHAS (RFC NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME,FECHASEXTRAS BIT)");
                strScritp.AppendLine("CREATE TABLE #FECHAS_REALES (RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50),ESTATUSINVESTIGACION NVARCHAR(500), USUARIOCAMBIOESTATUS  NVARCHAR(50), TIPO NVARCHAR(50), FECHA DATETIME)");
                strScritp.AppendLine("CREATE TABLE #TIPO_DUPLICADO(RFC NVARCHAR(50), TIPO NVARCHAR(50))");
                strScritp.AppendLine("CREATE TABLE #ESTATUSGENERAL (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), ESTATUS NVARCHAR(500), CAMBIO_ESTATUS NVARCHAR(50))");
                strScritp.AppendLine("CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX))");
                strScritp.AppendLine("");
                strScritp.AppendLine("IF (@VERIFICAR = 0)  BEGIN");
                strScritp.AppendLine("\t/* OBTENER ESTATUS GENERAL DEL RESUMEN*/");
                strScritp.AppendLine("\tINSERT INTO #ESTATUSGENERAL");
                strScritp.AppendLine("\tSELECT SAT.RFC, SAT.ORIGEN, SAT.ESTATUSINVESTIGACION,SAT.USUARIOCAMBIOESTATUS FROM " + tableArticulo69 + " SAT");
                strScritp.AppendLine("\tWHERE SAT.NUM_DOC>0 AND ISNULL(SAT.ESTATUSINVESTIGACION,'')<>''");
                strScritp.AppendLine("");
                strScritp.AppendLine("\t/**************************************************************SECCION SAT****************************************************************************/");
                strScritp.AppendLine("\t/*VALIDAR Y ESTÁNDARIZAR RFCS CON UNA SOLA FECHA*/");
                strScritp.AppendLine("\tINSERT INTO #FECHAS");
                // FECHAINICIALCORREGIDA is copied as stored, with no splitting, so #FECHAS holds
                // one row per record of #RESULT_I_SAT69.
                strScritp.AppendLine("\tSELECT LN.RFC,LN.TIPO,LN.FECHAINICIALCORREGIDA,0 FROM #RESULT_I_SAT69 LN");
                strScritp.AppendLine("");
                strScritp.AppendLine("\t/*INSERTAR RFC Y TIPOS DUPLICADOS*/");
                // Every repeated RFC and TIPO pair is flagged, equal dates included, as in
                // ScriptsResumen69.
                strScritp.AppendLine("\tINSERT INTO #TIPO_DUPLICADO");
                strScritp.AppendLine("\tSELECT RFC,TIPO FROM #FECHAS GROUP BY RFC,TIPO HAVING COUNT(TIPO)>1");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*OBTENER LA ULTIMA FECHA*/");
                strScritp.AppendLine("\tINSERT INTO #FECHAS_REALES (RFC, TIPO, FECHA) ");
                strScritp.AppendLine("\tSELECT F1.RFC, F1.TIPO, F1.FECHA FROM #FECHAS F1");
                strScritp.AppendLine("\tINNER JOIN (SELECT F.RFC, MAX(F.FECHA) AS MAX_FECHA FROM #FECHAS F GROUP BY F.RFC) AS R");
                strScritp.AppendLine("\tON F1.RFC = R.RFC AND F1.FECHA = R.MAX_FECHA;");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR DATOS FALTANTES*/");
                strScritp.AppendLine("\tUPDATE F SET F.RAZONSOCIAL = A69.RAZONSOCIAL, F.ORIGEN = A69.ORIGEN");
                strScritp.AppendLine("\tFROM #FECHAS_REALES F");
                strScritp.AppendLine("\tINNER JOIN  #RESULT_I_SAT69 A69 ON F.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\tINSERT INTO #RESUMEN ");
                // Positional insert with SAT = 1 and an empty warning. WARNING_RES stays 0 until
                // it is recomputed below.
                strScritp.AppendLine("\tSELECT RFC, RAZONSOCIAL , ORIGEN ,ESTATUSINVESTIGACION ,USUARIOCAMBIOESTATUS ,1, TIPO, FECHA,'',0  FROM #FECHAS_REALES");
                strScritp.AppendLine("\t");
                strScritp.AppendLine("\t/*ACTUALIZAR ADVERTENCIA DE RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.*/");
                strScritp.AppendLine("\tUPDATE R SET R.ADVERTENCIA =");
                strScritp.AppendLine("\tCASE WHEN ISNULL(R.ADVERTENCIA,'') = '' THEN 'EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                strScritp.AppendLine("\t\t WHEN ISNULL(R.ADVERTENCIA,'')<> '' THEN R.ADVERTENCIA + '| EL RFC APARECE 2 O MAS VECES CON EL MISMO TIPO PERO DIFERENTE FECHA.'");
                strScritp.AppendLine("\tEND");
                strScritp.AppendLine("\tFROM #RESUMEN R");
                strScritp.AppendLine("\tINNER JOIN #TIPO_DUPLICADO F ON R.RFC COLLATE DATABASE_DEFAULT  = F.RFC COLLATE DATABASE_DEFAULT ");
                strScritp.AppendLine("\t/***************************************************************************************************************************************/");
                strScritp.AppendLine("\t/*ACTUALIZAR ESTATUS GENERAL Y USUARIO CAMBIO ESTATUS GENERAL*/");
                strScritp.AppendLine("\tUPDATE  T1 \tSET T1.ESTATUSINVESTIGACION = T2.ESTATUS, T1.USUARIOCAMBIOESTATUS = T2.CAMBIO_ESTATUS FROM #RESUMEN T1");
                strScritp.AppendLine("\tINNER JOIN #ESTATUSGENERAL T2 \tON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("\tWHERE T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("");
                // Recomputed after the warnings are written, so an RFC that was given a warning
                // above ends with 1.
                strScritp.AppendLine("\tUPDATE #RESUMEN SET WARNING_RES =CASE WHEN ADVERTENCIA<>'' THEN 1 ELSE 0 END");
                strScritp.AppendLine("\tIF (@ORIGEN=0) BEGIN");
                strScritp.AppendLine("\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\tSELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\tINNER JOIN " + tableClient + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("");
                strScritp.AppendLine("\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\tSELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\tINNER JOIN " + tableSupplier + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("\tEND ELSE BEGIN");
                strScritp.AppendLine("\t\tIF (@ORIGEN=1) BEGIN");
                strScritp.AppendLine("\t\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\t\tSELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\t\tINNER JOIN " + tableSupplier + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("\t\tEND ELSE BEGIN");
                strScritp.AppendLine("\t\t\tIF (@ORIGEN=2) BEGIN");
                strScritp.AppendLine("\t\t\t\tINSERT INTO #RFCTMP");
                strScritp.AppendLine("\t\t\t\tSELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                strScritp.AppendLine("\t\t\t\tINNER JOIN " + tableClient + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                strScritp.AppendLine("\t\t\tEND");
                strScritp.AppendLine("\t\tEND");
                strScritp.AppendLine("\tEND");
                strScritp.AppendLine("");
                // Checked RFCs found neither as clients nor as suppliers are kept with only the
                // RFC, and they come out with a NULL name and a NULL origin.
                strScritp.AppendLine("\tINSERT INTO #RFCTMP(RFC)");
                strScritp.AppendLine("\tSELECT DISTINCT T1.RFC \tFROM #RFCS T1");
                strScritp.AppendLine("\tLEFT JOIN #RFCTMP T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("\tWHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                strScritp.AppendLine("");
                strScritp.AppendLine("\tINSERT INTO #RESUMEN (RFC, RAZONSOCIAL, ORIGEN, ESTATUSINVESTIGACION, USUARIOCAMBIOESTATUS , SAT , TIPOSAT , FECHA_SAT, ADVERTENCIA, WARNING_RES )");
                strScritp.AppendLine("\tSELECT DISTINCT T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'','',0,'RFC SIN INCIDENCIAS',NULL,'',0");
                strScritp.AppendLine("\tFROM #RFCTMP T1 ");
                strScritp.AppendLine("\tLEFT JOIN #RESUMEN T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                strScritp.AppendLine("\tWHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                strScritp.AppendLine("");
                strScritp.AppendLine("END");
                strScritp.AppendLine("");
                // Returns #RESUMEN with its own column names; the result is empty when @VERIFICAR
                // is not 0.
                strScritp.AppendLine("SELECT * FROM #RESUMEN");
                strScritp.AppendLine("");
                strScritp.AppendLine("DROP TABLE #RESUMEN");
                strScritp.AppendLine("DROP TABLE #FECHAS");
                strScritp.AppendLine("DROP TABLE #FECHAS_REALES");
                strScritp.AppendLine("DROP TABLE #TIPO_DUPLICADO");
                strScritp.AppendLine("DROP TABLE #ESTATUSGENERAL");
                strScritp.AppendLine("DROP TABLE #RFCTMP");
                return strScritp.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNDAL.ScriptsLoadResumenIndividual69: " + ex.Message);
            }
        }

        /// <summary>
        /// Same call as LoadGridResumenIndividualA69B, with both enums sent as int.
        /// </summary>
        public DataTable LoadGridResumenIndividualA69(string procedureName, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                Hashtable htParameters = new Hashtable();
                htParameters.Add("@VERIFICAR", Convert.ToInt32(Verificar));
                htParameters.Add("@ORIGEN", Convert.ToInt32(Origen));
                return SqlHelper.GetTableFromStoredProcedure(procedureName, htParameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception($"LoadGridResumenIndividualA69: {ex.Message}");
            }
        }

        #endregion
    }
}
