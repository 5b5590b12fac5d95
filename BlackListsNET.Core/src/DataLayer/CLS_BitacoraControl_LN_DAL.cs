/*
 * Reads and writes a log of runs kept as a header table plus a detail table. Both table names are
 * looked up once in the constructor, through CLS_MAESTRA, by the book name "BitacoraControl_LN".
 * Writes pass Functions.InsertinBook or UpdateinBook a list of column/value/type entries for the
 * header and one such list per detail line. Reads run SQL text through SqlHelper and map each row
 * by hand onto CLS_BitacoraControl_LN_Info and its CLS_BitacoraControl_LNDET_Info lines. Delete
 * marks a run by negating its key NUM_DOC, several queries keep only NUM_DOC > 0, and the
 * comparison queries take NUM_DOC minus one as the run before a given run.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    /// <summary>
    /// Data access for one book: header rows hold a run's dates, status, message, control number,
    /// mail flag and four change-date strings, and detail rows hold per-article totals keyed by the
    /// same NUM_DOC.
    /// </summary>
    public class CLS_BitacoraControl_LN_DAL
    {
        /// <summary>
        /// Used only in the constructor, to turn BookName into the two physical table names.
        /// </summary>
        private CLS_MAESTRA MaestraDal;
        /// <summary>
        /// Key passed both to CLS_MAESTRA, to find the tables, and to Functions, so that inserts
        /// and updates land in the same book.
        /// </summary>
        public const string BookName = "BitacoraControl_LN";

        /// <summary>
        /// Set from the system configuration in the constructor; replacing it later does not
        /// re-resolve the table names, which stay as read through the first connection.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Stays empty when no system connection string is configured; most public methods test
        /// this name and then return null, 0 or "" without touching the database.
        /// </summary>
        private string HeaderTableName = string.Empty;
        /// <summary>
        /// Used by GetDetalle and by the multi-statement queries that join header values onto
        /// detail rows.
        /// </summary>
        private string DetailTableName = string.Empty;

        #region Constructors
        /// <summary>
        /// Resolves both table names once per instance, so callers need a fresh instance to see a
        /// changed configuration.
        /// </summary>
        public CLS_BitacoraControl_LN_DAL()
        {
            // With an empty connection string, nothing is resolved and the table-name fields keep
            // their empty defaults.
            if (!string.IsNullOrEmpty(GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = GLOBAL.CONFIG.SystemConnectionString;
                MaestraDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                DetailTableName = MaestraDal.GetDetailTableName(BookName);
            }
        }
        #endregion
        /// <summary>
        /// Looks the run up by its key, so a run that Delete negated is not found under its
        /// positive Id; the result includes its detail lines.
        /// </summary>
        public CLS_BitacoraControl_LN_Info GetEntityObject(int Id)
        {
            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                // The Id is an int formatted into the text, so only digits and a sign reach the
                // query; for example Id 7 gives "WHERE NUM_DOC = 7".
                DataTable dtrows = SqlHelper.ExecuteDatatable(string.Format(@"Select * FROM {0} WHERE NUM_DOC = {1};", HeaderTableName,
                    Id), ConnectionString);

                // Only the first row is mapped; no match gives null, as does an empty header name.
                if (dtrows != null && dtrows.Rows.Count > 0)
                {
                    return GetEntityObject(dtrows.Rows[0]);
                }
            }
            return null;
        }
        /// <summary>
        /// Copies each non-null column onto a new entity, leaving the property default where the
        /// column is DBNull, and then loads the detail lines with a second query.
        /// </summary>
        private CLS_BitacoraControl_LN_Info GetEntityObject(DataRow row)
        {
            if (row != null)
            {
                var EntityObject = new CLS_BitacoraControl_LN_Info();
                // Every column named here must exist in the row; a missing one makes the indexer
                // throw instead of being skipped.
                if (row["NUM_DOC"] != DBNull.Value)
                    EntityObject.Id = Convert.ToInt32(row["NUM_DOC"]);
                if (row["FHA_INICIO"] != DBNull.Value)
                    EntityObject.FHA_INICIO = Convert.ToDateTime(row["FHA_INICIO"]);
                if (row["FHA_FIN"] != DBNull.Value)
                    EntityObject.FHA_FIN = Convert.ToDateTime(row["FHA_FIN"]);
                if (row["Evento"] != DBNull.Value)
                    EntityObject.Evento = Convert.ToString(row["Evento"]);
                if (row["Articulo"] != DBNull.Value)
                    EntityObject.Articulo = Convert.ToInt32(row["Articulo"]);
                if (row["TipoAccion"] != DBNull.Value)
                    EntityObject.TipoAccion = Convert.ToInt32(row["TipoAccion"]);
                if (row["Estatus"] != DBNull.Value)
                    EntityObject.Estatus = Convert.ToString(row["Estatus"]);
                if (row["Mensaje"] != DBNull.Value)
                    EntityObject.Mensaje = Convert.ToString(row["Mensaje"]);
                if (row["NoControl"] != DBNull.Value)
                    EntityObject.NoControl = Convert.ToString(row["NoControl"]);
                // The value goes through its text form, which Convert.ToBoolean accepts only as
                // "True" or "False", the form a bit column gives; text such as "1" throws
                // FormatException.
                if (row["CorreoEnviado"] != DBNull.Value)
                    EntityObject.CorreoEnviado = Convert.ToBoolean(row["CorreoEnviado"].ToString());
                if (row["FHA_CAMBIO_SAT_69"] != DBNull.Value)
                    EntityObject.FHA_CAMBIO_SAT_69 = Convert.ToString(row["FHA_CAMBIO_SAT_69"]);
                if (row["FHA_CAMBIO_DOC_69"] != DBNull.Value)
                    EntityObject.FHA_CAMBIO_DOC_69 = Convert.ToString(row["FHA_CAMBIO_DOC_69"]);
                if (row["FHA_CAMBIO_SAT_69B"] != DBNull.Value)
                    EntityObject.FHA_CAMBIO_SAT_69B = Convert.ToString(row["FHA_CAMBIO_SAT_69B"]);
                if (row["FHA_CAMBIO_DOC_69B"] != DBNull.Value)
                    EntityObject.FHA_CAMBIO_DOC_69B = Convert.ToString(row["FHA_CAMBIO_DOC_69B"]);
                // Details are fetched only for a positive key, so a negated run (for example -15)
                // or a row without NUM_DOC comes back with no detail query.
                if (EntityObject.Id > 0)
                {
                    EntityObject.Detalles = GetDetalle(EntityObject.Id);
                }
                return EntityObject;
            }
            else
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
        }

        /// <summary>
        /// Returns whatever InsertinBook returns, or 0 when the argument is null or the header
        /// table name is empty.
        /// </summary>
        public int Insert(CLS_BitacoraControl_LN_Info BitacoraControl_LN)
        {
            try
            {
                if (BitacoraControl_LN != null)
                {
                    List<CLS_FieldValues> values = new List<CLS_FieldValues>();
                    // Dates are written as 24-hour text, for example 2:05 PM as "14:05:00", and
                    // passed with the DateTime type so that Functions can quote them.
                    values.Add(new CLS_FieldValues("FHA_INICIO", BitacoraControl_LN.FHA_INICIO.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.DateTime));
                    values.Add(new CLS_FieldValues("FHA_FIN", BitacoraControl_LN.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.DateTime));
                    values.Add(new CLS_FieldValues("Evento", BitacoraControl_LN.Evento, ModEnums.FieldType.String));
                    // Numbers are sent as their text form, typed Numeric; Trim has no effect on an
                    // int's text but keeps the entries uniform.
                    values.Add(new CLS_FieldValues("Articulo", BitacoraControl_LN.Articulo.ToString().Trim(), ModEnums.FieldType.Numeric));
                    values.Add(new CLS_FieldValues("TipoAccion", BitacoraControl_LN.TipoAccion.ToString().Trim(), ModEnums.FieldType.Numeric));
                    values.Add(new CLS_FieldValues("Estatus", BitacoraControl_LN.Estatus, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("Mensaje", BitacoraControl_LN.Mensaje, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("NoControl", BitacoraControl_LN.NoControl, ModEnums.FieldType.String));
                    // The boolean is stored as 1 or 0 in a Numeric field, which the
                    // bit-to-"True"/"False" read in GetEntityObject expects.
                    values.Add(new CLS_FieldValues("CorreoEnviado", (BitacoraControl_LN.CorreoEnviado == true ? 1 : 0).ToString(), ModEnums.FieldType.Numeric));
                    values.Add(new CLS_FieldValues("FHA_CAMBIO_SAT_69", BitacoraControl_LN.FHA_CAMBIO_SAT_69, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("FHA_CAMBIO_DOC_69", BitacoraControl_LN.FHA_CAMBIO_DOC_69, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("FHA_CAMBIO_SAT_69B", BitacoraControl_LN.FHA_CAMBIO_SAT_69B, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("FHA_CAMBIO_DOC_69B", BitacoraControl_LN.FHA_CAMBIO_DOC_69B, ModEnums.FieldType.String));

                    // Each detail line becomes its own list of five fields, in the same order for
                    // every line.
                    List<List<CLS_FieldValues>> listDetVal = new List<List<CLS_FieldValues>>();
                    // A null or empty Detalles is allowed here and simply produces no detail
                    // lists.
                    if (BitacoraControl_LN.Detalles != null && BitacoraControl_LN.Detalles.Count > 0)
                    {
                        foreach (CLS_BitacoraControl_LNDET_Info item in BitacoraControl_LN.Detalles)
                        {
                            List<CLS_FieldValues> detValues = new List<CLS_FieldValues>();
                            detValues.Add(new CLS_FieldValues("ArticuloLocal", item.ArticuloLocal, ModEnums.FieldType.String));
                            detValues.Add(new CLS_FieldValues("TipoLocal", item.TipoLocal, ModEnums.FieldType.String));
                            detValues.Add(new CLS_FieldValues("TOT_DescargadosLocal", item.TOT_DescargadosLocal.ToString().Trim(), ModEnums.FieldType.Numeric));
                            detValues.Add(new CLS_FieldValues("TOT_EliminadosLocal", item.TOT_EliminadosLocal.ToString().Trim(), ModEnums.FieldType.Numeric));
                            detValues.Add(new CLS_FieldValues("GranTotalLocal", item.GranTotalLocal.ToString().Trim(), ModEnums.FieldType.Numeric));
                            listDetVal.Add(detValues);
                        }
                    }
                    
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // An empty detail collection is passed as null rather than as an empty
                        // list.
                        return Functions.InsertinBook(BookName, values, listDetVal.Count > 0 ? listDetVal : null, ConnectionString);
                    }
                }
            }
            catch (Exception lex)
            {
                // Rewrapping keeps only the message text; the original exception type and stack
                // trace are not carried to the caller.
                throw new Exception(lex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Rewrites every header field of the run identified by Id and passes all of its detail
        /// lines; returns UpdateinBook's result, or 0 for a null argument or an empty header name.
        /// </summary>
        public int Update(CLS_BitacoraControl_LN_Info BitacoraControl_LN)
        {
            try
            {
                if (BitacoraControl_LN != null)
                {
                    List<CLS_FieldValues> values = new List<CLS_FieldValues>();
                    // The dates use the same fixed form as Insert.
                    values.Add(new CLS_FieldValues("FHA_INICIO", BitacoraControl_LN.FHA_INICIO.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.DateTime));
                    values.Add(new CLS_FieldValues("FHA_FIN", BitacoraControl_LN.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.DateTime));
                    values.Add(new CLS_FieldValues("Evento", BitacoraControl_LN.Evento, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("Articulo", BitacoraControl_LN.Articulo.ToString().Trim(), ModEnums.FieldType.Numeric));
                    values.Add(new CLS_FieldValues("TipoAccion", BitacoraControl_LN.TipoAccion.ToString().Trim(), ModEnums.FieldType.Numeric));
                    values.Add(new CLS_FieldValues("Estatus", BitacoraControl_LN.Estatus, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("Mensaje", BitacoraControl_LN.Mensaje, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("NoControl", BitacoraControl_LN.NoControl, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("CorreoEnviado", (BitacoraControl_LN.CorreoEnviado == true ? 1 : 0).ToString(), ModEnums.FieldType.Numeric));
                    values.Add(new CLS_FieldValues("FHA_CAMBIO_SAT_69", BitacoraControl_LN.FHA_CAMBIO_SAT_69, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("FHA_CAMBIO_DOC_69", BitacoraControl_LN.FHA_CAMBIO_DOC_69, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("FHA_CAMBIO_SAT_69B", BitacoraControl_LN.FHA_CAMBIO_SAT_69B, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("FHA_CAMBIO_DOC_69B", BitacoraControl_LN.FHA_CAMBIO_DOC_69B, ModEnums.FieldType.String));

                    List<List<CLS_FieldValues>> listDetVal = new List<List<CLS_FieldValues>>();
                    // Here Detalles must not be null: a null collection throws inside the try and
                    // reaches the caller as a plain Exception. An empty collection passes an empty
                    // list, not null.
                    foreach (CLS_BitacoraControl_LNDET_Info item in BitacoraControl_LN.Detalles)
                    {
                        List<CLS_FieldValues> detValues = new List<CLS_FieldValues>();
                        detValues.Add(new CLS_FieldValues("ArticuloLocal", item.ArticuloLocal, ModEnums.FieldType.String));
                        detValues.Add(new CLS_FieldValues("TipoLocal", item.TipoLocal, ModEnums.FieldType.String));
                        detValues.Add(new CLS_FieldValues("TOT_DescargadosLocal", item.TOT_DescargadosLocal.ToString().Trim(), ModEnums.FieldType.Numeric));
                        detValues.Add(new CLS_FieldValues("TOT_EliminadosLocal", item.TOT_EliminadosLocal.ToString().Trim(), ModEnums.FieldType.Numeric));
                        detValues.Add(new CLS_FieldValues("GranTotalLocal", item.GranTotalLocal.ToString().Trim(), ModEnums.FieldType.Numeric));
                        listDetVal.Add(detValues);
                    }

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // The Id decides which run UpdateinBook writes to; an Id of 0 is passed
                        // through unchanged.
                        return Functions.UpdateinBook(BookName, values, listDetVal, BitacoraControl_LN.Id, ConnectionString);
                    }
                }
            }
            catch (Exception lex)
            {
                throw new Exception(lex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Records the outcome of a run: it writes only the end date, status, message and the four
        /// change-date strings, leaving the start date, event, article, action type, control number
        /// and mail flag as stored.
        /// </summary>
        public int UpdateResul(CLS_BitacoraControl_LN_Info BitacoraControl_LN)
        {
            try
            {
                if (BitacoraControl_LN != null)
                {
                    List<CLS_FieldValues> values = new List<CLS_FieldValues>();
                    values.Add(new CLS_FieldValues("FHA_FIN", BitacoraControl_LN.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.DateTime));
                    values.Add(new CLS_FieldValues("Estatus", BitacoraControl_LN.Estatus, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("Mensaje", BitacoraControl_LN.Mensaje, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("FHA_CAMBIO_SAT_69", BitacoraControl_LN.FHA_CAMBIO_SAT_69, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("FHA_CAMBIO_DOC_69", BitacoraControl_LN.FHA_CAMBIO_DOC_69, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("FHA_CAMBIO_SAT_69B", BitacoraControl_LN.FHA_CAMBIO_SAT_69B, ModEnums.FieldType.String));
                    values.Add(new CLS_FieldValues("FHA_CAMBIO_DOC_69B", BitacoraControl_LN.FHA_CAMBIO_DOC_69B, ModEnums.FieldType.String));

                    List<List<CLS_FieldValues>> listDetVal = new List<List<CLS_FieldValues>>();
                    // As in Update, Detalles has to be non-null, and every detail line is sent
                    // again with the partial header.
                    foreach (CLS_BitacoraControl_LNDET_Info item in BitacoraControl_LN.Detalles)
                    {
                        List<CLS_FieldValues> detValues = new List<CLS_FieldValues>();
                        detValues.Add(new CLS_FieldValues("ArticuloLocal", item.ArticuloLocal, ModEnums.FieldType.String));
                        detValues.Add(new CLS_FieldValues("TipoLocal", item.TipoLocal, ModEnums.FieldType.String));
                        detValues.Add(new CLS_FieldValues("TOT_DescargadosLocal", item.TOT_DescargadosLocal.ToString().Trim(), ModEnums.FieldType.Numeric));
                        detValues.Add(new CLS_FieldValues("TOT_EliminadosLocal", item.TOT_EliminadosLocal.ToString().Trim(), ModEnums.FieldType.Numeric));
                        detValues.Add(new CLS_FieldValues("GranTotalLocal", item.GranTotalLocal.ToString().Trim(), ModEnums.FieldType.Numeric));
                        listDetVal.Add(detValues);
                    }

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, values, listDetVal, BitacoraControl_LN.Id, ConnectionString);
                    }
                }
            }
            catch (Exception lex)
            {
                throw new Exception(lex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Changes only the mail-sent flag; passing null for the details leaves UpdateinBook with
        /// nothing to do on the detail side.
        /// </summary>
        public int UpdateEnvioCorreo(CLS_BitacoraControl_LN_Info BitacoraControl_LN)
        {
            try
            {
                if (BitacoraControl_LN != null)
                {
                    List<CLS_FieldValues> values = new List<CLS_FieldValues>();
                    // True becomes "1" and false becomes "0", the same encoding Insert and Update
                    // use.
                    values.Add(new CLS_FieldValues("CorreoEnviado", (BitacoraControl_LN.CorreoEnviado == true ? 1 : 0).ToString(), ModEnums.FieldType.Numeric));

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, values, null, BitacoraControl_LN.Id, ConnectionString);
                    }
                }
            }
            catch (Exception lex)
            {
                throw new Exception(lex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Removes a run from the positive range by negating its key, for example 15 becomes -15;
        /// the runs stay in the table but drop out of the queries that require NUM_DOC &gt; 0.
        /// </summary>
        public int Delete(int Id)
        {
            // The batch ends with SELECT @@RowCount; the returned int is whatever
            // SqlHelper.ExecuteNonQuery reports for the batch.
            return (Convert.ToInt32(SqlHelper.ExecuteNonQuery(string.Format(@"UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName,
                Id), ConnectionString)));
        }

        /// <summary>
        /// Returns the detail lines of the newest run by FHA_ALTA, each row carrying that run's key
        /// and four change-date strings, and keeping only lines whose CorreoEnviado is null or 0.
        /// </summary>
        public DataTable GetLastBitacora()
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("DECLARE @IDB INT");
                    sb.AppendLine("DECLARE @FHA_CAMBIO_SAT_69 NVARCHAR(500)");
                    sb.AppendLine("DECLARE @FHA_CAMBIO_DOC_69 NVARCHAR(500)");
                    sb.AppendLine("DECLARE @FHA_CAMBIO_SAT_69B NVARCHAR(500)");
                    sb.AppendLine("DECLARE @FHA_CAMBIO_DOC_69B NVARCHAR(500)");
                    // Starting the key at 0 means an empty header table yields a detail query for
                    // NUM_DOC 0, with the date variables left NULL.
                    sb.AppendLine("SET @IDB =0");
                    // TOP 1 with variable assignment takes the values from the newest row only;
                    // unlike the other lookups, this one does not require a positive key.
                    sb.AppendLine("SELECT TOP 1 @IDB=NUM_DOC, @FHA_CAMBIO_SAT_69= FHA_CAMBIO_SAT_69,@FHA_CAMBIO_DOC_69 =FHA_CAMBIO_DOC_69,@FHA_CAMBIO_SAT_69B =FHA_CAMBIO_SAT_69B,@FHA_CAMBIO_DOC_69B =FHA_CAMBIO_DOC_69B FROM " + HeaderTableName + " ORDER BY FHA_ALTA DESC");
                    // The header values are repeated on every detail row, so a run with three
                    // lines returns three rows that all have the same NUM_DOC and dates.
                    sb.AppendLine("SELECT @IDB as NUM_DOC,ArticuloLocal, TipoLocal, TOT_DescargadosLocal, TOT_EliminadosLocal, GranTotalLocal,@FHA_CAMBIO_SAT_69 AS FHA_CAMBIO_SAT_69,@FHA_CAMBIO_DOC_69 AS FHA_CAMBIO_DOC_69,@FHA_CAMBIO_SAT_69B AS FHA_CAMBIO_SAT_69B,@FHA_CAMBIO_DOC_69B AS FHA_CAMBIO_DOC_69B FROM " + DetailTableName + " WHERE num_doc =@IDB and isnull(CorreoEnviado,0)=0 ");
                    return LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraControl_LN_DAL.GetLastBitacora: " + ex.Message);
            }
        }
        /// <summary>
        /// Gives the highest positive key among runs whose message is "OK", or 0 when there is
        /// none.
        /// </summary>
        public int GetIdLastBitacora()
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    StringBuilder sb = new StringBuilder();
                    // MAX over no matching rows still returns one row holding NULL, which is why
                    // the value is checked as text below.
                    sb.AppendLine("SELECT MAX(NUM_DOC) AS NUM_DOC FROM " + HeaderTableName + " WHERE NUM_DOC>0 AND MENSAJE='OK';");
                    DataTable dt = LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // DBNull's text is empty, so "no successful run" turns into 0 here instead
                        // of a conversion error.
                        if(!string.IsNullOrEmpty(dt.Rows[0][0].ToString()))
                        {
                            return Convert.ToInt32(dt.Rows[0][0].ToString());
                        }
                        else
                        {
                            return 0;
                        }
                        
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
                
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraControl_LN_DAL.GetIdLastBitacora: " + ex.Message);
            }
        }
        /// <summary>
        /// Finds the newest positive run with the given control number and returns the detail lines
        /// of the run whose key is one lower, carrying the newest run's change-date strings.
        /// </summary>
        public DataTable GetPreviousBitacora(string NoControl)
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    StringBuilder sb = new StringBuilder();                   
                    sb.AppendLine("DECLARE @IDB INT");
                    sb.AppendLine("DECLARE @FHA_CAMBIO_SAT_69 NVARCHAR(500)");
                    sb.AppendLine("DECLARE @FHA_CAMBIO_DOC_69 NVARCHAR(500)");
                    sb.AppendLine("DECLARE @FHA_CAMBIO_SAT_69B NVARCHAR(500)");
                    sb.AppendLine("DECLARE @FHA_CAMBIO_DOC_69B NVARCHAR(500)");
                    sb.AppendLine("SET @IDB =0");
                    // Single quotes in the control number are doubled so that they stay inside the
                    // literal, for example A'B becomes 'A''B'; a null control number matches ''.
                    sb.AppendLine("SELECT TOP 1 @IDB=NUM_DOC,@FHA_CAMBIO_SAT_69= FHA_CAMBIO_SAT_69,@FHA_CAMBIO_DOC_69 =FHA_CAMBIO_DOC_69,@FHA_CAMBIO_SAT_69B =FHA_CAMBIO_SAT_69B,@FHA_CAMBIO_DOC_69B =FHA_CAMBIO_DOC_69B FROM " + HeaderTableName + " WHERE NoControl ='"+ (NoControl ?? string.Empty).Replace("'", "''") + "' AND NUM_DOC>0 ORDER BY FHA_ALTA DESC");
                    // The run before is taken as key minus one whatever its control number: for
                    // newest key 42 the lines of 41 are read; for key 1, or when nothing matched
                    // (key 0), the ELSE branch runs.
                    sb.AppendLine("IF ((@IDB-1)>0)BEGIN");
                    sb.AppendLine("" +
                        "	SELECT ArticuloLocal, TipoLocal, TOT_DescargadosLocal, TOT_EliminadosLocal, GranTotalLocal,@FHA_CAMBIO_SAT_69 AS FHA_CAMBIO_SAT_69,@FHA_CAMBIO_DOC_69 AS FHA_CAMBIO_DOC_69,@FHA_CAMBIO_SAT_69B AS FHA_CAMBIO_SAT_69B,@FHA_CAMBIO_DOC_69B AS FHA_CAMBIO_DOC_69B FROM " + DetailTableName + " WHERE NUM_DOC  =(@IDB-1) AND NUM_DOC >0");
                    sb.AppendLine("END");
                    sb.AppendLine("ELSE BEGIN");
                    // TOP 0 returns the same columns with no rows, so callers always get a table
                    // with a fixed shape.
                    sb.AppendLine("" +
                       "	SELECT TOP 0 ArticuloLocal, TipoLocal, TOT_DescargadosLocal, TOT_EliminadosLocal, GranTotalLocal,@FHA_CAMBIO_SAT_69 AS FHA_CAMBIO_SAT_69,@FHA_CAMBIO_DOC_69 AS FHA_CAMBIO_DOC_69,@FHA_CAMBIO_SAT_69B AS FHA_CAMBIO_SAT_69B,@FHA_CAMBIO_DOC_69B AS FHA_CAMBIO_DOC_69B FROM " + DetailTableName + " WHERE NUM_DOC>0");
                    sb.AppendLine("END");
                    return LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraControl_LN_DAL.GetPreviousBitacora: " + ex.Message);
            }
        }

        /// <summary>
        /// Compares, per article and type, the totals of the newest positive run for a control
        /// number with those of the run whose key is one lower, returning current and previous
        /// values side by side.
        /// </summary>
        public DataTable GetPreviousVSCURRENTBitacora(string NoControl)
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("DECLARE @IDB INT");
                    sb.AppendLine("DECLARE @FHA_CAMBIO_SAT_69 NVARCHAR(500)");
                    sb.AppendLine("DECLARE @FHA_CAMBIO_DOC_69 NVARCHAR(500)");
                    sb.AppendLine("DECLARE @FHA_CAMBIO_SAT_69B NVARCHAR(500)");
                    sb.AppendLine("DECLARE @FHA_CAMBIO_DOC_69B NVARCHAR(500)");
                    sb.AppendLine("SET @IDB =0");
                    sb.AppendLine("SELECT TOP 1 @IDB=NUM_DOC,@FHA_CAMBIO_SAT_69= FHA_CAMBIO_SAT_69,@FHA_CAMBIO_DOC_69 =FHA_CAMBIO_DOC_69,@FHA_CAMBIO_SAT_69B =FHA_CAMBIO_SAT_69B,@FHA_CAMBIO_DOC_69B =FHA_CAMBIO_DOC_69B FROM " + HeaderTableName + " WHERE NoControl ='" + (NoControl ?? string.Empty).Replace("'", "''") + "' AND NUM_DOC>0 ORDER BY FHA_ALTA DESC");
                    // Both temporary tables hold up to ten characters for the article and fifty
                    // for the type, and they are dropped at the end of the batch.
                    sb.AppendLine("CREATE TABLE #T1 (Articulo nvarchar(10), Tipo nvarchar(50), TOT_DescargaActual int, TOT_EliminadoActual int, GranTotalActual int,FHA_CAMBIO_SAT_69_Actual NVARCHAR(500),FHA_CAMBIO_DOC_69_Actual NVARCHAR(500),FHA_CAMBIO_SAT_69B_Actual NVARCHAR(500),FHA_CAMBIO_DOC_69B_Actual NVARCHAR(500))");
                    sb.AppendLine("CREATE TABLE #T2 (Articulo nvarchar(10), Tipo nvarchar(50), TOT_DescargaAnterior int, TOT_EliminadoAnterior int, GranTotalAnterior int,FHA_CAMBIO_SAT_69_Anterior NVARCHAR(500),FHA_CAMBIO_DOC_69_Anterior NVARCHAR(500),FHA_CAMBIO_SAT_69B_Anterior NVARCHAR(500),FHA_CAMBIO_DOC_69B_Anterior NVARCHAR(500))");
                    
                    // Current lines come from the newest matching run; if no run matched, the key
                    // is 0 and #T1 stays empty, so the result has no rows.
                    sb.AppendLine("INSERT INTO #T1 SELECT ArticuloLocal, TipoLocal ,TOT_DescargadosLocal, TOT_EliminadosLocal , GranTotalLocal,@FHA_CAMBIO_SAT_69,@FHA_CAMBIO_DOC_69,@FHA_CAMBIO_SAT_69B,@FHA_CAMBIO_DOC_69B  FROM " + DetailTableName + " WHERE NUM_DOC =@IDB  AND NUM_DOC >0");
                    sb.AppendLine("IF ((@IDB-1)>0)BEGIN");
                    // ISNULL turns a missing previous value into 0 before the join, so the
                    // comparison columns are numbers rather than NULL.
                    sb.AppendLine("	INSERT INTO #T2 SELECT ISNULL(ArticuloLocal,0), ISNULL(TipoLocal,0),ISNULL(TOT_DescargadosLocal,0), ISNULL(TOT_EliminadosLocal,0), ISNULL(GranTotalLocal,0),@FHA_CAMBIO_SAT_69,@FHA_CAMBIO_DOC_69,@FHA_CAMBIO_SAT_69B,@FHA_CAMBIO_DOC_69B FROM " + DetailTableName + " WHERE NUM_DOC =(@IDB-1) AND NUM_DOC >0");
                    sb.AppendLine("END");
                    sb.AppendLine("ELSE BEGIN");
                    // Both branches run the same insert; when key minus one is 0 or less, the
                    // NUM_DOC > 0 condition leaves #T2 empty, so every previous total comes out as
                    // 0.
                    sb.AppendLine("	INSERT INTO #T2 SELECT ISNULL(ArticuloLocal,0), ISNULL(TipoLocal,0),ISNULL(TOT_DescargadosLocal,0), ISNULL(TOT_EliminadosLocal,0), ISNULL(GranTotalLocal,0),@FHA_CAMBIO_SAT_69,@FHA_CAMBIO_DOC_69,@FHA_CAMBIO_SAT_69B,@FHA_CAMBIO_DOC_69B  FROM " + DetailTableName + " WHERE NUM_DOC =(@IDB-1) AND NUM_DOC >0");
                    sb.AppendLine("END");
                    // The result is driven by the current run: a line present only in the previous
                    // run is dropped, and a line present only in the current run shows previous
                    // totals of 0, for example 10 downloaded now against 0 before.
                    sb.AppendLine("SELECT A.Articulo, A.Tipo ,ISNULL(A.TOT_DescargaActual,0) AS TOT_DescargaActual,ISNULL(B.TOT_DescargaAnterior,0) AS TOT_DescargaAnterior, ISNULL(A.TOT_EliminadoActual,0) AS TOT_EliminadoActual, ISNULL(B.TOT_EliminadoAnterior,0) AS TOT_EliminadoAnterior, ISNULL(A.GranTotalActual,0) AS GranTotalActual, ISNULL(B.GranTotalAnterior,0) AS GranTotalAnterior,A.FHA_CAMBIO_SAT_69_Actual,B.FHA_CAMBIO_SAT_69_Anterior,A.FHA_CAMBIO_DOC_69_Actual, B.FHA_CAMBIO_DOC_69_Anterior,A.FHA_CAMBIO_SAT_69B_Actual,B.FHA_CAMBIO_SAT_69B_Anterior,A.FHA_CAMBIO_DOC_69B_Actual, B.FHA_CAMBIO_DOC_69B_Anterior from #T1  A");
                    // Lines are matched on both article and type, so the same article under two
                    // types gives two separate comparisons.
                    sb.AppendLine("LEFT OUTER JOIN #T2 B ON A.Articulo = B.Articulo AND A.Tipo = B.Tipo ");
                    sb.AppendLine("");
                    sb.AppendLine("DROP TABLE #T1");
                    sb.AppendLine("DROP TABLE #T2");
                    return LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraControl_LN_DAL.GetPreviousVSCURRENTBitacora: " + ex.Message);
            }
        }

        /// <summary>
        /// The download runs, newest first; null when the book has no table.
        /// </summary>
        public DataTable GetHistorial()
        {
            if (string.IsNullOrEmpty(HeaderTableName))
                return null;
            // Negated runs are left out, and the order is by key, not by FHA_ALTA as in the
            // latest-run lookups.
            return SqlHelper.ExecuteDatatable("SELECT NUM_DOC, FHA_INICIO, FHA_FIN, Evento, Estatus, Mensaje, NoControl, CorreoEnviado, FHA_CAMBIO_SAT_69, FHA_CAMBIO_SAT_69B, FHA_CAMBIO_DOC_69B FROM "
                + HeaderTableName + " WHERE NUM_DOC > 0 ORDER BY NUM_DOC DESC", ConnectionString);
        }

        /// <summary>
        /// Returns the start time of the run with the highest key as 12-hour text, or "" when there
        /// is no table, no row or a null date.
        /// </summary>
        public string UltimaFechaDescarga()
        {
            try
            {
                string FechaResult = string.Empty;
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    StringBuilder StrComRow = new StringBuilder();
                    // Ordering by key descending puts positive keys first, so a negated run is
                    // picked only when no positive run exists.
                    StrComRow.AppendLine("select top 1 FHA_INICIO from " + HeaderTableName + " order by NUM_DOC  desc");
                    DataTable DtRow = LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(StrComRow.ToString(), ConnectionString);
                    if (DtRow.Rows.Count > 0) {
                        if (!string.IsNullOrEmpty(DtRow.Rows[0]["FHA_INICIO"].ToString()))
                        {
                            // The "hh" and "tt" parts give 12-hour text with the culture's AM/PM
                            // designator, for example 14:05 becomes "2023-… 02:05:00 PM"; this
                            // differs from the 24-hour text used for writing.
                            FechaResult = Convert.ToDateTime(DtRow.Rows[0]["FHA_INICIO"]).ToString("yyyy-MM-dd hh:mm:ss tt");
                        }
                    }
                    return FechaResult;
                }
                else
                    return "";
            }
            catch (Exception ex)
            {
                throw new Exception("UltimaFechaDescarga: " + ex.Message);
            }
        }
        /// <summary>
        /// An empty result gives an empty list and a failure is raised. With no detail table name,
        /// the query text is empty and fails.
        /// </summary>
        public List<CLS_BitacoraControl_LNDET_Info> GetDetalle(int Id)
        {
            DataTable dtrow;
            string strCom = string.Empty;
            try
            {
                // With an empty detail name, strCom stays empty and the empty text is still sent
                // to SqlHelper.
                if (!string.IsNullOrEmpty(DetailTableName))
                {
                    strCom = string.Format("SELECT * FROM {0} WHERE NUM_DOC={1}", DetailTableName,
                        Id);
                }
                dtrow = SqlHelper.ExecuteDatatable(strCom, ConnectionString);
                if (dtrow != null && dtrow.Rows.Count > 0)
                {
                    List<CLS_BitacoraControl_LNDET_Info> ObjResult = new List<CLS_BitacoraControl_LNDET_Info>();
                    foreach (DataRow drow in dtrow.Rows)
                    {
                        // A row that fails to map adds null to the list, so callers may meet null
                        // entries among the lines.
                        ObjResult.Add(GetDetalEntityObject(drow));
                    }
                    return ObjResult;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetDetalle: " + ex.Message);
            }
            return new List<CLS_BitacoraControl_LNDET_Info>();
        }
        /// <summary>
        /// Copies each non-null detail column onto a new line and returns null instead of throwing
        /// when any column is missing or fails to convert.
        /// </summary>
        public CLS_BitacoraControl_LNDET_Info GetDetalEntityObject(DataRow row)
        {
            try
            {
                CLS_BitacoraControl_LNDET_Info objLine = new CLS_BitacoraControl_LNDET_Info();
                // The key is read as "Num_Doc", while the queries name it NUM_DOC; the lookup
                // relies on DataRow column names matching without regard to case.
                if (row["Num_Doc"] != DBNull.Value)
                    objLine.Id = Convert.ToInt32(row["Num_Doc"]);
                if (row["ArticuloLocal"] != DBNull.Value)
                    objLine.ArticuloLocal = Convert.ToString(row["ArticuloLocal"]);
                if (row["TipoLocal"] != DBNull.Value)
                    objLine.TipoLocal = Convert.ToString(row["TipoLocal"]);
                if (row["TOT_DescargadosLocal"] != DBNull.Value)
                    objLine.TOT_DescargadosLocal = Convert.ToInt32(row["TOT_DescargadosLocal"]);
                if (row["TOT_EliminadosLocal"] != DBNull.Value)
                    objLine.TOT_EliminadosLocal = Convert.ToInt32(row["TOT_EliminadosLocal"]);
                if (row["GranTotalLocal"] != DBNull.Value)
                    objLine.GranTotalLocal = Convert.ToInt32(row["GranTotalLocal"]);
                return objLine;
            }
            catch
            {

            }
            // Reached only after the empty catch, which swallows every mapping error, including a
            // null row.
            return null;

        }//FIN DE FUNCION

    }
}
