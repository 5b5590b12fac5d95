/*
 * Reads, writes and soft-deletes rows of one verification-history table, whose physical name is
 * looked up from a book name and kept in HeaderTableName. The constructor resolves that name from
 * the system connection string. GetLastHistorial and AlaterBookHistorial resolve it again on each
 * call and overwrite the shared field. Every public read funnels its rows through the private
 * GetEntityObject(DataRow) mapper. Insert and Update send the same ordered field list to the book
 * helpers, and Delete negates NUM_DOC. The filtered reads keep only rows with NUM_DOC > 0, so they
 * skip deleted rows.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using System.Collections;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    public class CLS_HistorialVerificacionArticulo69DAL
    {
        /// <summary>
        /// Used only by the constructor to resolve HeaderTableName; it stays null when no system
        /// connection string is configured, and the other methods create their own CLS_MAESTRA
        /// instead of reusing it.
        /// </summary>
        CLS_MAESTRA MaestraDal;
        // Propiedades
        public const string BookName = "HistorialVerificacionArticulo69";
        /// <summary>
        /// Setting this after construction does not refresh HeaderTableName; the new database is
        /// only consulted for the table name when GetLastHistorial or AlaterBookHistorial runs.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Empty means no table was resolved; Insert, Update, GetEntityObject and
        /// GetEntityObjectByClave then do nothing and return 0 or null rather than failing.
        /// </summary>
        public string HeaderTableName = string.Empty;

        // CRUD
        public CLS_HistorialVerificacionArticulo69DAL()
        {
            // Without a configured system connection string the instance keeps a null
            // ConnectionString and an empty HeaderTableName, so the guarded methods below become
            // no-ops.
            if (!String.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;
                MaestraDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                // Resolving the table name here lets Insert, Update and the by-id and by-key reads
                // work without first calling one of the refreshing methods.
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
            }
        }
        //GetEntityObject
        public CLS_HistorialVerificacionArticulo69Info GetEntityObject(int Id)
        {
            // Returns null both when no table is resolved and when no row matches, so callers
            // cannot tell the two cases apart.
            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                // Unlike the other reads, this one has no NUM_DOC > 0 filter: GetEntityObject(-5)
                // returns the row that Delete(5) negated, with Id set to -5.
                DataTable dt = SqlHelper.ExecuteDatatable(String.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};", HeaderTableName, Id), ConnectionString);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Only the first row is mapped; NUM_DOC is treated as a unique key.
                    return GetEntityObject(dt.Rows[0]);
                }
            }
            return null;
        }
        /// <summary>
        /// Every column is read by name, so the query must return all of them; a missing column
        /// makes the DataRow indexer throw ArgumentException. A DBNull value leaves the property at
        /// its default instead of failing.
        /// </summary>
        private CLS_HistorialVerificacionArticulo69Info GetEntityObject(DataRow row)
        {
            if (row != null)
            {
                var Result = new CLS_HistorialVerificacionArticulo69Info();
                // NUM_DOC is the table's key and becomes Id; Update later passes Id back to
                // UpdateinBook to locate the row.
                if (row["NUM_DOC"] != DBNull.Value)
                {
                    Result.Id = Convert.ToInt32(row["NUM_DOC"]);
                }
                if (row["FechaVerificacion"] != DBNull.Value)
                {
                    Result.FechaVerificacion = Convert.ToDateTime(row["FechaVerificacion"]);
                }
                if (row["TotalVericacion"] != DBNull.Value)
                {
                    // The count and amount columns are all read as double. A numeric database
                    // value such as 12 becomes 12.0, and a text value goes through Convert's
                    // string parsing.
                    Result.TotalVericacion = Convert.ToDouble(row["TotalVericacion"]);
                }
                if (row["CantidadEncontrados"] != DBNull.Value)
                {
                    Result.CantidadEncontrados = Convert.ToDouble(row["CantidadEncontrados"]);
                }
                if (row["CantidadRFCProveedores"] != DBNull.Value)
                {
                    Result.CantidadRFCProveedores = Convert.ToDouble(row["CantidadRFCProveedores"]);
                }
                if (row["TotalComprobantesProveedores_GDA"] != DBNull.Value)
                {
                    Result.TotalComprobantesProveedores_GDA = Convert.ToDouble(row["TotalComprobantesProveedores_GDA"]);
                }
                if (row["MontoTotalProveedores_GDA"] != DBNull.Value)
                {
                    Result.MontoTotalProveedores_GDA = Convert.ToDouble(row["MontoTotalProveedores_GDA"]);
                }
                if (row["TotalComprobantesProveedores_AUD"] != DBNull.Value)
                {
                    Result.TotalComprobantesProveedores_AUD = Convert.ToDouble(row["TotalComprobantesProveedores_AUD"]);
                }
                if (row["MontoTotalProveedores_AUD"] != DBNull.Value)
                {
                    Result.MontoTotalProveedores_AUD = Convert.ToDouble(row["MontoTotalProveedores_AUD"]);
                }
                if (row["CantidadRFCClientes"] != DBNull.Value)
                {
                    Result.CantidadRFCClientes = Convert.ToDouble(row["CantidadRFCClientes"]);
                }
                if (row["TotalComprobantesClientes_GDA"] != DBNull.Value)
                {
                    Result.TotalComprobantesClientes_GDA = Convert.ToDouble(row["TotalComprobantesClientes_GDA"]);
                }
                if (row["MontoTotalClientes_GDA"] != DBNull.Value)
                {
                    Result.MontoTotalClientes_GDA = Convert.ToDouble(row["MontoTotalClientes_GDA"]);
                }
                if (row["TotalComprobantesClientes_AUD"] != DBNull.Value)
                {
                    Result.TotalComprobantesClientes_AUD = Convert.ToDouble(row["TotalComprobantesClientes_AUD"]);
                }
                if (row["MontoTotalClientes_AUD"] != DBNull.Value)
                {
                    Result.MontoTotalClientes_AUD = Convert.ToDouble(row["MontoTotalClientes_AUD"]);
                }
                if (row["TotalComprobantes_GDA"] != DBNull.Value)
                {
                    Result.TotalComprobantes_GDA = Convert.ToDouble(row["TotalComprobantes_GDA"]);
                }
                if (row["MontoTotalComprobantes_GDA"] != DBNull.Value)
                {
                    Result.MontoTotalComprobantes_GDA = Convert.ToDouble(row["MontoTotalComprobantes_GDA"]);
                }
                if (row["TotalComprobantes_AUD"] != DBNull.Value)
                {
                    Result.TotalComprobantes_AUD = Convert.ToDouble(row["TotalComprobantes_AUD"]);
                }
                if (row["MontoTotalComprobantes_AUD"] != DBNull.Value)
                {
                    Result.MontoTotalComprobantes_AUD = Convert.ToDouble(row["MontoTotalComprobantes_AUD"]);
                }
                if (row["Articulo"] != DBNull.Value)
                {
                    Result.Articulo = row["Articulo"].ToString();
                }
                if (row["Message"] != DBNull.Value)
                {
                    Result.Message = row["Message"].ToString();
                }
                if (row["Accion"] != DBNull.Value)
                {
                    Result.Accion = row["Accion"].ToString();
                }
                if (row["Origen"] != DBNull.Value)
                {
                    // Origen is read as a double even though its name suggests a code, so its
                    // property and the Number field in Insert must stay numeric.
                    Result.Origen = Convert.ToDouble(row["Origen"]);
                }
                // The five duplicate counters are the only int-typed numeric values; a fractional
                // value in the database would be rounded by Convert.ToInt32.
                if (row["ProveedoresDuplicados"] != DBNull.Value)
                {
                    Result.ProveedoresDuplicados = Convert.ToInt32(row["ProveedoresDuplicados"]);
                }
                if (row["ClientesDuplicados"] != DBNull.Value)
                {
                    Result.ClientesDuplicados = Convert.ToInt32(row["ClientesDuplicados"]);
                }
                if (row["RegClientesDuplicados"] != DBNull.Value)
                {
                    Result.RegClientesDuplicados = Convert.ToInt32(row["RegClientesDuplicados"]);
                }
                if (row["RegProveedoresDuplicados"] != DBNull.Value)
                {
                    Result.RegProveedoresDuplicados = Convert.ToInt32(row["RegProveedoresDuplicados"]);
                }
                if (row["RegistrosDuplicados"] != DBNull.Value)
                {
                    Result.RegistrosDuplicados = Convert.ToInt32(row["RegistrosDuplicados"]);
                }
                // ClaveVerificacion groups history rows, and GetEntityObjectByClave returns every
                // row sharing one value.
                if (row["ClaveVerificacion"] != DBNull.Value)
                {
                    Result.ClaveVerificacion = row["ClaveVerificacion"].ToString();
                }
                if (row["CantidadRFC_SN_Registrar"] != DBNull.Value)
                {
                    Result.CantidadRFC_SN_Registrar = Convert.ToDouble(row["CantidadRFC_SN_Registrar"]);
                }
                return Result;
            }
            // Reached only for a null row; the public callers pass rows from non-empty tables, so
            // this guards the mapper itself.
            throw new ArgumentNullException("El Valor del registro especificado está vacio.");
        }
        //Insert
        public int Insert(CLS_HistorialVerificacionArticulo69Info HistorialVerificacionArticulo69)
        {
            // Any failure is rethrown as a plain Exception carrying only the original message, so
            // upstream handlers see neither the original exception type nor the inner exception.
            try
            {
                // A null entity skips all database work and falls through to return 0.
                if (HistorialVerificacionArticulo69 != null)
                {
                    // NUM_DOC is not in the list: the book helper produces the key on insert, and
                    // Update passes it separately. Column names here must match those read in
                    // GetEntityObject.
                    var fields = new List<CLS_FieldValues>();
                    // DateTime.ToString() with no format uses the current thread culture, so the
                    // text sent depends on the process culture settings.
                    fields.Add(new CLS_FieldValues("FechaVerificacion", HistorialVerificacionArticulo69.FechaVerificacion.ToString().Trim(), ModEnums.FieldType.DateTime));
                    // Numeric values are sent as text from double.ToString(), which also follows
                    // the current culture; for example 1234.5 becomes "1234.5" or "1234,5"
                    // depending on the decimal separator.
                    fields.Add(new CLS_FieldValues("TotalVericacion", HistorialVerificacionArticulo69.TotalVericacion.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("CantidadEncontrados", HistorialVerificacionArticulo69.CantidadEncontrados.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("CantidadRFCProveedores", HistorialVerificacionArticulo69.CantidadRFCProveedores.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("TotalComprobantesProveedores_GDA", HistorialVerificacionArticulo69.TotalComprobantesProveedores_GDA.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("MontoTotalProveedores_GDA", HistorialVerificacionArticulo69.MontoTotalProveedores_GDA.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("TotalComprobantesProveedores_AUD", HistorialVerificacionArticulo69.TotalComprobantesProveedores_AUD.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("MontoTotalProveedores_AUD", HistorialVerificacionArticulo69.MontoTotalProveedores_AUD.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("CantidadRFCClientes", HistorialVerificacionArticulo69.CantidadRFCClientes.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("TotalComprobantesClientes_GDA", HistorialVerificacionArticulo69.TotalComprobantesClientes_GDA.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("MontoTotalClientes_GDA", HistorialVerificacionArticulo69.MontoTotalClientes_GDA.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("TotalComprobantesClientes_AUD", HistorialVerificacionArticulo69.TotalComprobantesClientes_AUD.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("MontoTotalClientes_AUD", HistorialVerificacionArticulo69.MontoTotalClientes_AUD.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("TotalComprobantes_GDA", HistorialVerificacionArticulo69.TotalComprobantes_GDA.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("MontoTotalComprobantes_GDA", HistorialVerificacionArticulo69.MontoTotalComprobantes_GDA.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("TotalComprobantes_AUD", HistorialVerificacionArticulo69.TotalComprobantes_AUD.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("MontoTotalComprobantes_AUD", HistorialVerificacionArticulo69.MontoTotalComprobantes_AUD.ToString().Trim(), ModEnums.FieldType.Number));
                    // The string fields are passed as-is, without Trim and possibly null, unlike
                    // the numeric fields, which are converted and trimmed.
                    fields.Add(new CLS_FieldValues("Articulo", HistorialVerificacionArticulo69.Articulo, ModEnums.FieldType.String));
                    fields.Add(new CLS_FieldValues("Message", HistorialVerificacionArticulo69.Message, ModEnums.FieldType.String));
                    fields.Add(new CLS_FieldValues("Accion", HistorialVerificacionArticulo69.Accion, ModEnums.FieldType.String));
                    fields.Add(new CLS_FieldValues("Origen", HistorialVerificacionArticulo69.Origen.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("ProveedoresDuplicados", HistorialVerificacionArticulo69.ProveedoresDuplicados.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("ClientesDuplicados", HistorialVerificacionArticulo69.ClientesDuplicados.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("RegClientesDuplicados", HistorialVerificacionArticulo69.RegClientesDuplicados.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("RegProveedoresDuplicados", HistorialVerificacionArticulo69.RegProveedoresDuplicados.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("RegistrosDuplicados", HistorialVerificacionArticulo69.RegistrosDuplicados.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("ClaveVerificacion", HistorialVerificacionArticulo69.ClaveVerificacion, ModEnums.FieldType.String));
                    fields.Add(new CLS_FieldValues("CantidadRFC_SN_Registrar", HistorialVerificacionArticulo69.CantidadRFC_SN_Registrar.ToString().Trim(), ModEnums.FieldType.Number));

                    // The list is built before this check, so an empty table name only costs that
                    // allocation before the method returns 0.
                    if (!String.IsNullOrEmpty(HeaderTableName))
                    {
                        // HeaderTableName only gates the call; the helper receives BookName and
                        // resolves the target table on its own. Its return value is passed to the
                        // caller unchanged.
                        return Functions.InsertinBook(BookName, fields, null, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }
        //Update
        public int Update(CLS_HistorialVerificacionArticulo69Info HistorialVerificacionArticulo69)
        {
            // Same wrapping as Insert: the caller receives a new Exception with just the message
            // text.
            try
            {
                if (HistorialVerificacionArticulo69 != null)
                {
                    // The field list and its formatting rules are identical to Insert; a column
                    // added to one method has to be added to the other and to the mapper.
                    var fields = new List<CLS_FieldValues>();
                    fields.Add(new CLS_FieldValues("FechaVerificacion", HistorialVerificacionArticulo69.FechaVerificacion.ToString().Trim(), ModEnums.FieldType.DateTime));
                    fields.Add(new CLS_FieldValues("TotalVericacion", HistorialVerificacionArticulo69.TotalVericacion.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("CantidadEncontrados", HistorialVerificacionArticulo69.CantidadEncontrados.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("CantidadRFCProveedores", HistorialVerificacionArticulo69.CantidadRFCProveedores.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("TotalComprobantesProveedores_GDA", HistorialVerificacionArticulo69.TotalComprobantesProveedores_GDA.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("MontoTotalProveedores_GDA", HistorialVerificacionArticulo69.MontoTotalProveedores_GDA.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("TotalComprobantesProveedores_AUD", HistorialVerificacionArticulo69.TotalComprobantesProveedores_AUD.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("MontoTotalProveedores_AUD", HistorialVerificacionArticulo69.MontoTotalProveedores_AUD.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("CantidadRFCClientes", HistorialVerificacionArticulo69.CantidadRFCClientes.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("TotalComprobantesClientes_GDA", HistorialVerificacionArticulo69.TotalComprobantesClientes_GDA.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("MontoTotalClientes_GDA", HistorialVerificacionArticulo69.MontoTotalClientes_GDA.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("TotalComprobantesClientes_AUD", HistorialVerificacionArticulo69.TotalComprobantesClientes_AUD.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("MontoTotalClientes_AUD", HistorialVerificacionArticulo69.MontoTotalClientes_AUD.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("TotalComprobantes_GDA", HistorialVerificacionArticulo69.TotalComprobantes_GDA.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("MontoTotalComprobantes_GDA", HistorialVerificacionArticulo69.MontoTotalComprobantes_GDA.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("TotalComprobantes_AUD", HistorialVerificacionArticulo69.TotalComprobantes_AUD.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("MontoTotalComprobantes_AUD", HistorialVerificacionArticulo69.MontoTotalComprobantes_AUD.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("Articulo", HistorialVerificacionArticulo69.Articulo, ModEnums.FieldType.String));
                    fields.Add(new CLS_FieldValues("Message", HistorialVerificacionArticulo69.Message, ModEnums.FieldType.String));
                    fields.Add(new CLS_FieldValues("Accion", HistorialVerificacionArticulo69.Accion, ModEnums.FieldType.String));
                    fields.Add(new CLS_FieldValues("Origen", HistorialVerificacionArticulo69.Origen.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("ProveedoresDuplicados", HistorialVerificacionArticulo69.ProveedoresDuplicados.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("ClientesDuplicados", HistorialVerificacionArticulo69.ClientesDuplicados.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("RegClientesDuplicados", HistorialVerificacionArticulo69.RegClientesDuplicados.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("RegProveedoresDuplicados", HistorialVerificacionArticulo69.RegProveedoresDuplicados.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("RegistrosDuplicados", HistorialVerificacionArticulo69.RegistrosDuplicados.ToString().Trim(), ModEnums.FieldType.Number));
                    fields.Add(new CLS_FieldValues("ClaveVerificacion", HistorialVerificacionArticulo69.ClaveVerificacion, ModEnums.FieldType.String));
                    fields.Add(new CLS_FieldValues("CantidadRFC_SN_Registrar", HistorialVerificacionArticulo69.CantidadRFC_SN_Registrar.ToString().Trim(), ModEnums.FieldType.Number));

                    if (!String.IsNullOrEmpty(HeaderTableName))
                    {
                        // The entity's Id is the NUM_DOC read by GetEntityObject; a default Id of
                        // 0 on an entity that never came from the database gives the helper key 0.
                        return Functions.UpdateinBook(BookName, fields, null, HistorialVerificacionArticulo69.Id, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }
        //Delete
        public int Delete(int Id)
        {
            // Soft delete: NUM_DOC 7 becomes -7, so the NUM_DOC > 0 filters in GetLastHistorial
            // and GetEntityObjectByClave no longer see it. Calling Delete(7) again then matches
            // nothing. The result of SqlHelper.ExecuteNonQuery is converted to int and returned.
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(String.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id), ConnectionString));
        }

        //Sincronizar Sucursales
        public DataTable GetHistorialSucursales(string ConexionSucursales, string Empresa, string Division, ArticleType CurrentArticle, LoadDefault LoadDefault)
        {
            // Starts as an empty table so the method returns an empty, non-null DataTable when the
            // report definition is not found.
            DataTable Result = new DataTable();
            try
            {
                // This read goes to the database named by ConexionSucursales, not the instance
                // ConnectionString, and it does not use HeaderTableName.
                var bookBal = new CLS_ReportBAL { ConnectionString = ConexionSucursales };
                // The stored procedure name is not fixed here; it comes from the report definition
                // registered under this key in that database.
                var bookInfo = bookBal.GetReport("GetBitacoraVerification69And69B");
                if (bookInfo != null)
                {
                    var parameters = new Hashtable();
                    // Both enums are passed as their underlying integer values, so changing their
                    // declared values changes what the procedure receives.
                    parameters.Add("@ARTICULO", Convert.ToInt32(CurrentArticle));
                    parameters.Add("@EMPRESA", Empresa);
                    parameters.Add("@DIVISION", Division);
                    parameters.Add("@CARGAR", Convert.ToInt32(LoadDefault));

                    // The trailing 999 is handed unchanged to
                    // SqlHelper.GetTableFromStoredProcedure.
                    Result = SqlHelper.GetTableFromStoredProcedure(bookInfo.StoredProcedure, parameters, ConexionSucursales,999);
                }
                return Result;
            }
            catch (Exception ex)
            {
                // Prefixing the method name keeps the source identifiable, since the original
                // exception type is not kept.
                throw new Exception(String.Format("GetHistorialSucursales: {0}", ex.Message));
            }
        }

        //GetLastHistorial
        public CLS_HistorialVerificacionArticulo69Info GetLastHistorial(string ArticleType)
        {
            try
            {
                var dataTable = new DataTable();
                var scriptBuilder = new StringBuilder();
                // A null or empty article returns null before any database call or table-name
                // refresh.
                if (String.IsNullOrEmpty(ArticleType)) return null;
                //
                var bookDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                // Overwrites the shared HeaderTableName, so a successful call here also enables
                // Insert, Update and the other reads on this instance, and an empty result
                // disables them.
                HeaderTableName = bookDal.GetHeaderTableName(BookName);
                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    // TOP 1 with ORDER BY FHA_ALTA DESC picks the most recently created live row.
                    // Doubling single quotes keeps an input like 69'B inside the string literal as
                    // 69''B.
                    scriptBuilder.AppendLine(string.Format("select top 1 * from {0} where num_doc > 0  and Articulo = '{1}' order by FHA_ALTA desc", HeaderTableName, ArticleType.Replace("'", "''")));
                    dataTable = SqlHelper.ExecuteDatatable(scriptBuilder.ToString(), ConnectionString);
                    // Maps the single row through the shared mapper; no row yields null.
                    if (dataTable != null && dataTable.Rows.Count > 0) return GetEntityObject(dataTable.Rows[0]);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetLastHistorial: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Builds the same latest-row query as the string overload, but derives both filter values
        /// from enums instead of taking free text.
        /// </summary>
        public CLS_HistorialVerificacionArticulo69Info GetLastHistorial(ArticleType _ArticleType, GeneralOrIndividual _Style)
        {
            try
            {
                var dataTable = new DataTable();
                var scriptBuilder = new StringBuilder();
                string ArticleType = string.Empty;
                string Style = string.Empty;
                // Any ArticleType value other than Article69 maps to "69B", so a new enum member
                // would silently be treated as 69B.
                if (_ArticleType == CLS_Enums_Info.ArticleType.Article69) ArticleType = "69";
                else ArticleType = "69B";

                // For example, (Article69B, Individual) filters on Articulo = '69B' and Accion =
                // 'VerificacionIndividual'. Any style other than General counts as individual.
                if (_Style == GeneralOrIndividual.General) Style = "VerificacionGeneral";
                else Style = "VerificacionIndividual";
                //
                var bookDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                // Refreshes the shared HeaderTableName exactly as the string overload does.
                HeaderTableName = bookDal.GetHeaderTableName(BookName);
                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    // Both inserted values come from the fixed strings chosen above, so no quote
                    // doubling is applied here.
                    scriptBuilder.AppendLine(string.Format("select top 1 * from {0} where num_doc > 0  and Articulo = '{1}' and Accion ='{2}' order by FHA_ALTA desc", HeaderTableName, ArticleType, Style));
                    dataTable = SqlHelper.ExecuteDatatable(scriptBuilder.ToString(), ConnectionString);
                    // As in the other overload, only the newest matching live row is mapped, and
                    // no match returns null.
                    if (dataTable != null && dataTable.Rows.Count > 0) return GetEntityObject(dataTable.Rows[0]);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetLastHistorial: {0}", ex.Message));
            }
        }


        //AlaterBookHistorial
        public int AlaterBookHistorial()
        {
            // Unused local; the method returns an int and never fills a table.
            var dataTable = new DataTable();
            try
            {
                var bookDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                var scriptBuilder = new StringBuilder();
                // Also refreshes the shared HeaderTableName, so this call can reconfigure the
                // instance for the other methods.
                HeaderTableName = bookDal.GetHeaderTableName(BookName);
                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    // The OBJECT_ID guard makes the script a no-op when the table does not yet
                    // exist, so it can run before the book table is created. Running it again only
                    // reapplies the same column type.
                    scriptBuilder.AppendLine("IF OBJECT_ID('" + HeaderTableName + "') IS NOT NULL");
                    scriptBuilder.AppendLine("BEGIN");
                    // Widening Message to nvarchar(MAX) lets Insert and Update store messages of
                    // any length.
                    scriptBuilder.AppendLine("\tALTER TABLE " + HeaderTableName + " ALTER COLUMN [Message] nvarchar(MAX)");
                    scriptBuilder.AppendLine("END");
                    //Ejecuta la query
                    return SqlHelper.ExecuteNonQuery(scriptBuilder.ToString(), ConnectionString);
                }
                // Returns 0 without contacting the table when no name could be resolved.
                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_HistorialVerificacionArticulo69DAL.AlaterBookHistorial: " + ex.Message);
            }
        }

        /// <summary>
        /// Uses HeaderTableName as last set by the constructor or by a refreshing method, and does
        /// not resolve it again itself.
        /// </summary>
        public List<CLS_HistorialVerificacionArticulo69Info> GetEntityObjectByClave(string ClaveVerificacion)
        {
            try
            {
                // With no resolved table name the method returns null, the same result as finding
                // no rows.
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    List<CLS_HistorialVerificacionArticulo69Info> Result = new List<CLS_HistorialVerificacionArticulo69Info>();
                    // A null key is treated as an empty string, and single quotes are doubled as
                    // in GetLastHistorial. Deleted rows, which have a negative NUM_DOC, are
                    // excluded.
                    DataTable dt = SqlHelper.ExecuteDatatable("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC >0 and ClaveVerificacion='" + (ClaveVerificacion ?? string.Empty).Replace("'", "''") + "'", ConnectionString);
                    // An empty result returns null rather than an empty list, so callers must
                    // null-check before iterating.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Rows come back in whatever order the database returns, since the query
                        // has no ORDER BY.
                        foreach (DataRow Row in dt.Rows)
                        {
                            Result.Add(GetEntityObject(Row));
                        }
                        return Result;
                    }
                    return null;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Wraps failures from the query or the mapper with the class and method name,
                // keeping only the message text.
                throw new Exception("CLS_HistorialVerificacionArticulo69DAL.GetEntityObjectByClave: " + ex.Message);
            }
        }
    }
}
