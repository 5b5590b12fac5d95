/*
 * Reads and writes a notification log kept as a header-and-detail book. Header rows are keyed by
 * NUM_DOC, and detail rows carry the same NUM_DOC. The constructor resolves both table names once
 * from the book name through CLS_MAESTRA. Query methods treat an empty HeaderTableName as "not
 * configured" and return 0, null or an empty value. Writes pass lists of column/value pairs to
 * Functions.InsertinBook or UpdateinBook, while reads query the tables through SqlHelper and map
 * each DataRow into an info object. Delete negates NUM_DOC instead of removing the row, and
 * GetIdLastBitacora skips such rows by requiring NUM_DOC>0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Bitacoras;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Bitacoras
{
    public class CLS_BitacoraNotificacionesDAL
    {
        #region Fields

        /// <summary>
        /// Stays null when no system connection string is configured, because the constructor only
        /// creates it inside that branch.
        /// </summary>
        private CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MaestraDal;
        /// <summary>
        /// Assigned once from CONFIG in the constructor. Setting it later does not recompute
        /// HeaderTableName or DetailTableName.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Used both to look up the physical table names and as the book argument for InsertinBook
        /// and UpdateinBook.
        /// </summary>
        public const string BookName = "BitacoraNotificaciones";

        /// <summary>
        /// Empty until the constructor resolves it. Every header query checks it first, so an empty
        /// value turns those calls into no-ops that return 0, null or "".
        /// </summary>
        public string HeaderTableName = string.Empty;
        public string DetailTableName = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// When CONFIG.SystemConnectionString is null or empty, nothing is resolved.
        /// ConnectionString stays null, both table names stay empty, and the guarded methods below
        /// quietly return their default results.
        /// </summary>
        public CLS_BitacoraNotificacionesDAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;
                MaestraDal = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA { ConnectionString = ConnectionString };
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                DetailTableName = MaestraDal.GetDetailTableName(BookName);
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Reads the header row whose NUM_DOC equals Id and maps only the first row returned. A
        /// document that Delete has negated is no longer found: after Delete(7) the row holds -7,
        /// so GetEntityObject(7) returns null.
        /// </summary>
        public CLS_BitacoraNotificacionesInfo GetEntityObject(int Id)
        {
            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                var Table = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};",HeaderTableName, Id), ConnectionString);
                if (Table != null && Table.Rows.Count > 0)
                {
                    return GetEntityObject(Table.Rows[0]);
                }
            }

            return null;
        }

        /// <summary>
        /// Each column is copied only when it is not DBNull, so a null column leaves the property
        /// at its default value. A null row throws instead of returning null.
        /// </summary>
        private CLS_BitacoraNotificacionesInfo GetEntityObject(DataRow row)
        {
            if (row != null)
            {
                var bitacoranotificaciones = new CLS_BitacoraNotificacionesInfo();

                if (row["NUM_DOC"] != DBNull.Value) bitacoranotificaciones.Id = Convert.ToInt32(row["NUM_DOC"]);
                if (row["FHA_INI"] != DBNull.Value) bitacoranotificaciones.FHA_INI = Convert.ToDateTime(row["FHA_INI"]);
                if (row["FHA_FIN"] != DBNull.Value) bitacoranotificaciones.FHA_FIN = Convert.ToDateTime(row["FHA_FIN"]);
                if (row["Evento"] != DBNull.Value) bitacoranotificaciones.Evento = row["Evento"].ToString();
                if (row["Articulo"] != DBNull.Value) bitacoranotificaciones.Articulo = Convert.ToDouble(row["Articulo"]);
                if (row["TipoAccion"] != DBNull.Value) bitacoranotificaciones.TipoAccion = Convert.ToDouble(row["TipoAccion"]);
                if (row["Estatus"] != DBNull.Value) bitacoranotificaciones.Estatus = row["Estatus"].ToString();
                if (row["Mensaje"] != DBNull.Value) bitacoranotificaciones.Mensaje = row["Mensaje"].ToString();
                if (row["NoControl"] != DBNull.Value) bitacoranotificaciones.NoControl = row["NoControl"].ToString();
                if (row["CorreoEnviado"] != DBNull.Value) bitacoranotificaciones.CorreoEnviado = Convert.ToBoolean(row["CorreoEnviado"]);
                
                // Details are loaded only for a positive number, so a row whose NUM_DOC has been
                // negated by Delete gets no detail query.
                if (bitacoranotificaciones.Id > 0)
                {
                    bitacoranotificaciones.Detalles = GetDetalle(bitacoranotificaciones.Id);
                }

                return bitacoranotificaciones;
            }

            throw new ArgumentNullException("El Valor del registro especificado está vacio.");
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Builds the header columns and one column list per detail, then returns InsertinBook's
        /// result unchanged. Id is not among the columns. Returns 0 when the argument is null or
        /// the header table is unresolved. Any failure is rethrown as a plain Exception that
        /// carries only the original message.
        /// </summary>
        public int Insert(CLS_BitacoraNotificacionesInfo BitacoraNotificaciones)
        {
            try
            {
                if (BitacoraNotificaciones != null)
                {
                    List<CLS_FieldValues> ColumnValues = new List<CLS_FieldValues>();
                    // The dates are sent as text in a fixed yyyy-MM-dd HH:mm:ss form, whatever the
                    // culture of the process.
                    ColumnValues.Add(new CLS_FieldValues("FHA_INI", BitacoraNotificaciones.FHA_INI.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.String));
                    ColumnValues.Add(new CLS_FieldValues("FHA_FIN", BitacoraNotificaciones.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.String));
                    ColumnValues.Add(new CLS_FieldValues("Evento", BitacoraNotificaciones.Evento, ModEnums.FieldType.Text));
                    ColumnValues.Add(new CLS_FieldValues("Articulo", BitacoraNotificaciones.Articulo.ToString().Trim(), ModEnums.FieldType.NumberDec));
                    ColumnValues.Add(new CLS_FieldValues("TipoAccion", BitacoraNotificaciones.TipoAccion.ToString().Trim(), ModEnums.FieldType.NumberDec));
                    ColumnValues.Add(new CLS_FieldValues("Estatus", BitacoraNotificaciones.Estatus, ModEnums.FieldType.Text));
                    ColumnValues.Add(new CLS_FieldValues("Mensaje", BitacoraNotificaciones.Mensaje, ModEnums.FieldType.Text));
                    ColumnValues.Add(new CLS_FieldValues("NoControl", BitacoraNotificaciones.NoControl, ModEnums.FieldType.Text));
                    // The text sent here is bool.ToString(), so it is "True" or "False", even
                    // though the field type is NumberDec.
                    ColumnValues.Add(new CLS_FieldValues("CorreoEnviado", BitacoraNotificaciones.CorreoEnviado.ToString().Trim(), ModEnums.FieldType.NumberDec));

                    // Holds one inner list per detail, in the order of Detalles. If Detalles is
                    // null, the foreach throws, and the catch rethrows that as a plain Exception.
                    List<List<CLS_FieldValues>> dtbDETAILS = new List<List<CLS_FieldValues>>();

                    foreach (var bitacoradetalle in BitacoraNotificaciones.Detalles)
                    {
                        List<CLS_FieldValues> ColumnValuesDET = new List<CLS_FieldValues>();
                        ColumnValuesDET.Add(new CLS_FieldValues("ArticuloLocal", bitacoradetalle.ArticuloLocal, ModEnums.FieldType.Text));
                        ColumnValuesDET.Add(new CLS_FieldValues("TipoLocal", bitacoradetalle.TipoLocal, ModEnums.FieldType.Text));
                        ColumnValuesDET.Add(new CLS_FieldValues("TotalDescargados", bitacoradetalle.TotalDescargados.ToString().Trim(), ModEnums.FieldType.NumberDec));
                        dtbDETAILS.Add(ColumnValuesDET);
                    }

                    // The check comes after the lists are built, so when the header table is
                    // unresolved the lists are built for nothing and the method returns 0.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.InsertinBook(BookName, ColumnValues, dtbDETAILS, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Sends the same header columns and detail lists as Insert, but passes Id so that
        /// UpdateinBook targets an existing document. Returns UpdateinBook's result, or 0 when the
        /// argument is null or the header table is unresolved.
        /// </summary>
        public int Update(CLS_BitacoraNotificacionesInfo BitacoraNotificaciones)
        {
            try
            {

                if (BitacoraNotificaciones != null)
                {
                    List<CLS_FieldValues> ColumnValues = new List<CLS_FieldValues>();
                    ColumnValues.Add(new CLS_FieldValues("FHA_INI", BitacoraNotificaciones.FHA_INI.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.String));
                    ColumnValues.Add(new CLS_FieldValues("FHA_FIN", BitacoraNotificaciones.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.String));
                    ColumnValues.Add(new CLS_FieldValues("Evento", BitacoraNotificaciones.Evento, ModEnums.FieldType.Text));
                    ColumnValues.Add(new CLS_FieldValues("Articulo", BitacoraNotificaciones.Articulo.ToString().Trim(), ModEnums.FieldType.NumberDec));
                    ColumnValues.Add(new CLS_FieldValues("TipoAccion", BitacoraNotificaciones.TipoAccion.ToString().Trim(), ModEnums.FieldType.NumberDec));
                    ColumnValues.Add(new CLS_FieldValues("Estatus", BitacoraNotificaciones.Estatus, ModEnums.FieldType.Text));
                    ColumnValues.Add(new CLS_FieldValues("Mensaje", BitacoraNotificaciones.Mensaje, ModEnums.FieldType.Text));
                    ColumnValues.Add(new CLS_FieldValues("NoControl", BitacoraNotificaciones.NoControl, ModEnums.FieldType.Text));
                    ColumnValues.Add(new CLS_FieldValues("CorreoEnviado", BitacoraNotificaciones.CorreoEnviado.ToString().Trim(), ModEnums.FieldType.NumberDec));

                    List<List<CLS_FieldValues>> dtbDETAILS = new List<List<CLS_FieldValues>>();

                    foreach (var bitacoradetalle in BitacoraNotificaciones.Detalles)
                    {
                        List<CLS_FieldValues> ColumnValuesDET = new List<CLS_FieldValues>();
                        ColumnValuesDET.Add(new CLS_FieldValues("ArticuloLocal", bitacoradetalle.ArticuloLocal, ModEnums.FieldType.Text));
                        ColumnValuesDET.Add(new CLS_FieldValues("TipoLocal", bitacoradetalle.TipoLocal, ModEnums.FieldType.Text));
                        ColumnValuesDET.Add(new CLS_FieldValues("TotalDescargados", bitacoradetalle.TotalDescargados.ToString().Trim(), ModEnums.FieldType.NumberDec));
                        dtbDETAILS.Add(ColumnValuesDET);
                    }

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, ColumnValues, dtbDETAILS, BitacoraNotificaciones.Id, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// A soft delete that flips the sign of NUM_DOC, for example 15 becomes -15. The row and
        /// its detail rows stay in place. Calling it with a negative number flips a row back:
        /// Delete(-15) turns -15 into 15. The result is whatever ExecuteNonQuery reports, converted
        /// to int.
        /// </summary>
        public int Delete(int Id)
        {
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id), ConnectionString));
        }

        /// <summary>
        /// A narrower update. Only FHA_FIN, Estatus and Mensaje are sent for the header, together
        /// with the full detail list rebuilt from Detalles, all under the document's Id.
        /// </summary>
        public int UpdateResul(CLS_BitacoraNotificacionesInfo BitacoraNotInfo)
        {
            try
            {
                if (BitacoraNotInfo != null)
                {
                    List<CLS_FieldValues> ColumnValues = new List<CLS_FieldValues>();
                    ColumnValues.Add(new CLS_FieldValues("FHA_FIN", BitacoraNotInfo.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.String));
                    ColumnValues.Add(new CLS_FieldValues("Estatus", BitacoraNotInfo.Estatus, ModEnums.FieldType.Text));
                    ColumnValues.Add(new CLS_FieldValues("Mensaje", BitacoraNotInfo.Mensaje, ModEnums.FieldType.Text));

                    List<List<CLS_FieldValues>> dtbDETAILS = new List<List<CLS_FieldValues>>();

                    foreach (var bitacoradetalle in BitacoraNotInfo.Detalles)
                    {
                        List<CLS_FieldValues> ColumnValuesDET = new List<CLS_FieldValues>();
                        ColumnValuesDET.Add(new CLS_FieldValues("ArticuloLocal", bitacoradetalle.ArticuloLocal, ModEnums.FieldType.Text));
                        ColumnValuesDET.Add(new CLS_FieldValues("TipoLocal", bitacoradetalle.TipoLocal, ModEnums.FieldType.Text));
                        ColumnValuesDET.Add(new CLS_FieldValues("TotalDescargados", bitacoradetalle.TotalDescargados.ToString().Trim(), ModEnums.FieldType.NumberDec));
                        dtbDETAILS.Add(ColumnValuesDET);
                    }

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, ColumnValues, dtbDETAILS, BitacoraNotInfo.Id, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Runs a single T-SQL batch. It creates a temporary table, fills it with one row per
        /// distinct Tipo in the header table of the LN69BNOTIFICACIONES book, selects those rows
        /// and drops the table. For example, three rows of Tipo A and two of Tipo B give
        /// ('69B','A',3,'DOF') and ('69B','B',2,'DOF'). It resolves that table name with its own
        /// CLS_MAESTRA and does not rely on the constructor's table names.
        /// </summary>
        public DataTable ResultNot()
        {
            StringBuilder sbQuery = new StringBuilder();
            try
            {
                var maestralDAL = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA { ConnectionString = ConnectionString };
                string headerDOFCatalog = maestralDAL.GetHeaderTableName("LN69BNOTIFICACIONES");

                sbQuery.AppendLine("CREATE TABLE #Descargados (Articulo NVARCHAR(5),Tipo NVARCHAR(100),Totales INT, OrigenLN nvarchar(100))");
                sbQuery.AppendLine("INSERT INTO #Descargados ");
                // The constant '69B' and 'DOF' fill the Articulo and OrigenLN columns, matching
                // the temporary table's column order: Articulo, Tipo, Totales, OrigenLN.
                sbQuery.AppendLine($"SELECT '69B',Tipo,COUNT(Tipo), 'DOF'");
                sbQuery.AppendLine($"FROM " + headerDOFCatalog);
                sbQuery.AppendLine("GROUP BY Tipo");
                sbQuery.AppendLine("SELECT * FROM #Descargados");
                // The temporary table is dropped within the same batch, so each call starts
                // without one.
                sbQuery.AppendLine("DROP TABLE #Descargados");


                return SqlHelper.ExecuteDatatable(sbQuery.ToString(), ConnectionString);
            }
            catch (Exception ex)
            {
                // The message is prefixed so a caller can tell which query failed; the original
                // exception type is not kept.
                throw new Exception("ResultDOF: " + ex.Message);
            }
        }

        /// <summary>
        /// Updates only the CorreoEnviado column, sent as "1" or "0", and passes null for the
        /// details. Returns 0 for a null argument or an unresolved header table.
        /// </summary>
        public int UpdateEnvioCorreo(CLS_BitacoraNotificacionesInfo BitacoraNotInfo)
        {
            try
            {
                if (BitacoraNotInfo != null)
                {
                    List<CLS_FieldValues> ColumnValues = new List<CLS_FieldValues>();
                    ColumnValues.Add(new CLS_FieldValues("CorreoEnviado", (BitacoraNotInfo.CorreoEnviado == true ? 1 : 0).ToString(), ModEnums.FieldType.NumberDec));
           
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, ColumnValues, null, BitacoraNotInfo.Id, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Returns the highest positive NUM_DOC whose MENSAJE is 'OK', so soft-deleted (negated)
        /// rows never count.
        /// </summary>
        public int GetIdLastBitacora()
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    StringBuilder sbQuery = new StringBuilder();
                    // MAX over no matching rows still returns one row holding NULL.
                    sbQuery.AppendLine("SELECT MAX(NUM_DOC) AS NUM_DOC FROM " + HeaderTableName + " WHERE NUM_DOC>0 AND MENSAJE='OK';");
                    var Result = SqlHelper.ExecuteDatatable(sbQuery.ToString(), ConnectionString);
                    if (Result != null && Result.Rows.Count > 0)
                    {
                        // That NULL value converts to an empty string, so an empty log with no
                        // 'OK' rows gives 0, not an exception. With rows 3, 5 and -8 all 'OK', the
                        // result is 5.
                        if (!string.IsNullOrEmpty(Result.Rows[0][0].ToString()))
                        {
                            return Convert.ToInt32(Result.Rows[0][0].ToString());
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
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns FHA_INI of the row with the highest NUM_DOC whose estatus is 'OK', as text, or
        /// "" when there is no such row or the header table is unresolved. This filters on estatus,
        /// whereas GetIdLastBitacora filters on MENSAJE. The query has no NUM_DOC&gt;0 filter, but
        /// because it orders by NUM_DOC descending, a negated row is picked only when no positive
        /// 'OK' row exists.
        /// </summary>
        public string UltimaFechaDescarga()
        {
            try
            {
                string FhaIni = string.Empty;
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    StringBuilder sbQuery = new StringBuilder();
                    sbQuery.AppendLine("select top 1 FHA_INI from " + HeaderTableName + " where estatus='OK' order by NUM_DOC  desc");
                    var Result = SqlHelper.ExecuteDatatable(sbQuery.ToString(), ConnectionString);
                    if (Result.Rows.Count > 0)
                    {
                        // A NULL FHA_INI gives an empty ToString, so the method returns "" instead
                        // of failing on the conversion.
                        if (!string.IsNullOrEmpty(Result.Rows[0]["FHA_INI"].ToString()))
                        {
                            // HH is the 24-hour clock, and tt adds the current culture's AM/PM
                            // designator after it. For example, a quarter past two in the
                            // afternoon becomes 14:15:00 followed by the PM designator.
                            FhaIni = Convert.ToDateTime(Result.Rows[0]["FHA_INI"]).ToString("yyyy-MM-dd HH:mm:ss tt");
                        }
                        return FhaIni;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }

                
            }
            catch (Exception ex)
            {
                throw new Exception("UltimaFechaDescarga: " + ex.Message);
            }
        }

        #endregion







        #region DETALLES
        /// <summary>
        /// Loads every detail row with the given NUM_DOC and maps each one through
        /// GetDetailEntityObject. Any row that fails to map is added as a null entry, so callers
        /// may see nulls in the list.
        /// </summary>
        public List<CLS_BitacoraNotificacionesDETInfo> GetDetalle(int Id)
        {
            DataTable Table;
            var query = string.Empty;

            try
            {
                // The detail table name comes from the constructor. The query is only formatted
                // when that name is known.
                if (!string.IsNullOrEmpty(DetailTableName))
                {
                    query = string.Format("SELECT * FROM {0} WHERE NUM_DOC={1}", DetailTableName, Id);
                }

                // When DetailTableName is empty the query is still the empty string, and the
                // failed query reaches the catch below.
                Table = SqlHelper.ExecuteDatatable(query, ConnectionString);
                if (Table != null && Table.Rows.Count > 0)
                {
                    var List = new List<CLS_BitacoraNotificacionesDETInfo>();
                    foreach (DataRow row in Table.Rows)
                    {
                        List.Add(GetDetailEntityObject(row));
                    }

                    return List;
                }
            }
            catch (Exception ex)
            {
                // A failed query is raised; a document with no details gives an empty list.
                throw new Exception("GetDetalle: " + ex.Message);
            }

            return new List<CLS_BitacoraNotificacionesDETInfo>();
        }

        /// <summary>
        /// Maps one detail row, skipping DBNull columns. Any exception while reading, such as a
        /// missing column or a failed conversion, is swallowed, and the method returns null instead
        /// of a partly filled object.
        /// </summary>
        public CLS_BitacoraNotificacionesDETInfo GetDetailEntityObject(DataRow row)
        {
            try
            {
                CLS_BitacoraNotificacionesDETInfo BitacoraNotDet = new CLS_BitacoraNotificacionesDETInfo();

                // The column is read as Num_Doc here and as NUM_DOC in the header mapping. DataRow
                // column lookup by name is case-insensitive, so both forms find the same column.
                if (row["Num_Doc"] != DBNull.Value) BitacoraNotDet.Id = Convert.ToInt32(row["Num_Doc"]);
                if (row["ArticuloLocal"] != DBNull.Value) BitacoraNotDet.ArticuloLocal = row["ArticuloLocal"].ToString();
                if (row["TipoLocal"] != DBNull.Value) BitacoraNotDet.TipoLocal = row["TipoLocal"].ToString();
                if (row["TotalDescargados"] != DBNull.Value) BitacoraNotDet.TotalDescargados = Convert.ToDouble(row["TotalDescargados"]);
                


                return BitacoraNotDet;
            }
            catch { }

            return null;
        }

        #endregion
    }
}
