/*
 * Reads and writes records of a notification log, each stored as one header row plus detail rows
 * that share its NUM_DOC. The constructor looks up both physical table names by the book name
 * through CLS_MAESTRA. Reads build a header entity from the first matching row and then load its
 * details by the same key. Writes turn the entity into field/value/type triples, one header list
 * and one list per detail, and hand them with the book name to Functions. Most methods check
 * HeaderTableName first and return 0, null or an empty string when it was never resolved.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Bitacoras;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Bitacoras
{
    /// <summary>
    /// Holds the connection string and the two table names resolved at construction. Every query
    /// depends on these, so an instance built without configuration can read or write nothing
    /// useful.
    /// </summary>
    public class CLS_BitacoraNotificacionesDAL
    {
        #region Declaraciones

        /// <summary>
        /// Key passed both to the CLS_MAESTRA table-name lookups and to
        /// Functions.InsertinBook/UpdateinBook, so header and detail tables and the write calls all
        /// follow this one value.
        /// </summary>
        public const string BookName = "BitacoraNotificaciones";
        /// <summary>
        /// Assigned only when a system connection string exists; otherwise it stays null and no
        /// table names are resolved.
        /// </summary>
        private CLS_MAESTRA MaestraDal;

        #endregion

        #region Propiedades

        /// <summary>
        /// Setting this after construction does not look the table names up again; they keep the
        /// values resolved from CONFIG.SystemConnectionString.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// An empty value means the name was never resolved; the guards in GetEntityObject, Insert,
        /// Update, UpdateResul, UpdateEnvioCorreo, GetIdLastBitacora and UltimaFechaDescarga test
        /// for exactly this.
        /// </summary>
        public string HeaderTableName = string.Empty;
        public string DetailTableName = string.Empty;

        #endregion

        #region Constructores

        public CLS_BitacoraNotificacionesDAL()
        {
            // With no configured connection string, ConnectionString stays null and both table
            // names stay empty, so the guarded methods fall through to their default results.
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                this.ConnectionString = CONFIG.SystemConnectionString;
                MaestraDal = new CLS_MAESTRA
                {
                    ConnectionString = this.ConnectionString
                };

                // Both names come from the same book, which keeps headers and details paired under
                // one NUM_DOC key.
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                DetailTableName = MaestraDal.GetDetailTableName(BookName);
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Obtiene la entidad de la bitácora de notificaciones
        /// </summary>
        public CLS_BitacoraNotificacionesInfo GetEntityObject(int Id)
        {
            // Returns null both when the table name is unresolved and when no row has this
            // NUM_DOC, so a caller cannot tell these two cases apart.
            if (!string.IsNullOrEmpty(this.HeaderTableName))
            {
                // Id is an int, so it enters the SQL text as plain decimal digits; if several rows
                // matched, only the first is used.
                var Sql = string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};", HeaderTableName, Id);
                var Table = SqlHelper.ExecuteDatatable(Sql, this.ConnectionString);

                if (Table != null && Table.Rows.Count > 0)
                    return GetEntityObject(Table.Rows[0]);
            }

            return null;
        }

        /// <summary>
        /// Each column is copied only when it is not DBNull, so a null column leaves the entity's
        /// default value in place. A null row throws instead of returning null.
        /// </summary>
        private CLS_BitacoraNotificacionesInfo GetEntityObject(DataRow row)
        {
            if (row != null)
            {
                var BitacoraNotificaciones = new CLS_BitacoraNotificacionesInfo();

                if (row["NUM_DOC"] != DBNull.Value)
                    BitacoraNotificaciones.Id = Convert.ToInt32(row["NUM_DOC"]);

                if (row["FHA_INI"] != DBNull.Value)
                    BitacoraNotificaciones.FHA_INI = Convert.ToDateTime(row["FHA_INI"]);

                if (row["FHA_FIN"] != DBNull.Value)
                    BitacoraNotificaciones.FHA_FIN = Convert.ToDateTime(row["FHA_FIN"]);

                if (row["Evento"] != DBNull.Value)
                    BitacoraNotificaciones.Evento = row["Evento"].ToString();

                // Articulo and TipoAccion are read as double, matching the Numeric field type used
                // for them when writing.
                if (row["Articulo"] != DBNull.Value)
                    BitacoraNotificaciones.Articulo = Convert.ToDouble(row["Articulo"]);

                if (row["TipoAccion"] != DBNull.Value)
                    BitacoraNotificaciones.TipoAccion = Convert.ToDouble(row["TipoAccion"]);

                if (row["Estatus"] != DBNull.Value)
                    BitacoraNotificaciones.Estatus = row["Estatus"].ToString();

                if (row["Mensaje"] != DBNull.Value)
                    BitacoraNotificaciones.Mensaje = row["Mensaje"].ToString();

                if (row["NoControl"] != DBNull.Value)
                    BitacoraNotificaciones.NoControl = row["NoControl"].ToString();

                // The flag is written as 1 or 0, and Convert.ToBoolean reads a stored 1 back as
                // true.
                if (row["CorreoEnviado"] != DBNull.Value)
                    BitacoraNotificaciones.CorreoEnviado = Convert.ToBoolean(row["CorreoEnviado"]);

                // Details are loaded only for a positive Id. A record removed by Delete, for
                // example NUM_DOC 42 stored as -42, is still returned by GetEntityObject(-42), but
                // its Detalles are not fetched.
                if (BitacoraNotificaciones.Id > 0)
                {
                    BitacoraNotificaciones.Detalles = GetDetalle(BitacoraNotificaciones.Id);
                }

                return BitacoraNotificaciones;
            }
            else
            {
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
            }
        }

        /// <summary>
        /// Returns the value given by Functions.InsertinBook, or 0 when the entity is null or the
        /// header table name is unresolved. Any failure is rethrown as a plain Exception.
        /// </summary>
        public int Insert(CLS_BitacoraNotificacionesInfo BitacoraNotificaciones)
        {
            try
            {
                if (BitacoraNotificaciones != null)
                {
                    var CabeceraCampos = new List<CLS_FieldValues>();
                    {
                        // Dates go out as text in the yyyy-MM-dd HH:mm:ss pattern, tagged as
                        // DateTime, so the time is kept to the second and fractions of a second
                        // are dropped.
                        CabeceraCampos.Add(new CLS_FieldValues("FHA_INI", BitacoraNotificaciones.FHA_INI.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.DateTime));
                        CabeceraCampos.Add(new CLS_FieldValues("FHA_FIN", BitacoraNotificaciones.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.DateTime));
                        CabeceraCampos.Add(new CLS_FieldValues("Evento", BitacoraNotificaciones.Evento, ModEnums.FieldType.Cadena));
                        CabeceraCampos.Add(new CLS_FieldValues("Articulo", BitacoraNotificaciones.Articulo.ToString().Trim(), ModEnums.FieldType.Numeric));
                        CabeceraCampos.Add(new CLS_FieldValues("TipoAccion", BitacoraNotificaciones.TipoAccion.ToString().Trim(), ModEnums.FieldType.Numeric));
                        CabeceraCampos.Add(new CLS_FieldValues("Estatus", BitacoraNotificaciones.Estatus, ModEnums.FieldType.Cadena));
                        CabeceraCampos.Add(new CLS_FieldValues("Mensaje", BitacoraNotificaciones.Mensaje, ModEnums.FieldType.Cadena));
                        CabeceraCampos.Add(new CLS_FieldValues("NoControl", BitacoraNotificaciones.NoControl, ModEnums.FieldType.Cadena));
                        // The boolean is sent as the text 1 or 0 with a Numeric type, the same
                        // encoding used in Update and UpdateEnvioCorreo.
                        CabeceraCampos.Add(new CLS_FieldValues("CorreoEnviado", (BitacoraNotificaciones.CorreoEnviado ? 1 : 0).ToString(), ModEnums.FieldType.Numeric));
                    }

                    // One inner list per detail, each with ArticuloLocal, TipoLocal and
                    // TotalDescargados in that order; the outer list keeps the order of Detalles.
                    var DetalleCampos = new List<List<CLS_FieldValues>>();
                    {
                        var DetCampos = new List<CLS_FieldValues>();
                        // Detalles must not be null. A null list makes this foreach throw, and the
                        // catch below turns that into a plain Exception.
                        foreach (var Detalle in BitacoraNotificaciones.Detalles)
                        {
                            // A new list for each detail keeps each entry separate; reusing one
                            // list would make every outer entry point to the same fields.
                            DetCampos = new List<CLS_FieldValues>();
                            DetCampos.Add(new CLS_FieldValues("ArticuloLocal", Detalle.ArticuloLocal, ModEnums.FieldType.Cadena));
                            DetCampos.Add(new CLS_FieldValues("TipoLocal", Detalle.TipoLocal, ModEnums.FieldType.Cadena));
                            DetCampos.Add(new CLS_FieldValues("TotalDescargados", Detalle.TotalDescargados.ToString().Trim(), ModEnums.FieldType.Numeric));
                            DetalleCampos.Add(DetCampos);
                        }
                    }

                    // The field lists are built even when the table name is empty, but nothing is
                    // written in that case and the method returns 0.
                    if (!string.IsNullOrEmpty(this.HeaderTableName))
                    {
                        return Functions.InsertinBook(BookName, CabeceraCampos, DetalleCampos, this.ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                // Callers get a plain Exception that carries only the original message, not the
                // original exception type.
                throw new Exception(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Sends the same header fields and details as Insert, but addressed to the existing record
        /// BitacoraNotificaciones.Id through Functions.UpdateinBook.
        /// </summary>
        public int Update(CLS_BitacoraNotificacionesInfo BitacoraNotificaciones)
        {
            try
            {
                if (BitacoraNotificaciones != null)
                {
                    var CabeceraCampos = new List<CLS_FieldValues>();
                    {
                        CabeceraCampos.Add(new CLS_FieldValues("FHA_INI", BitacoraNotificaciones.FHA_INI.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.DateTime));
                        CabeceraCampos.Add(new CLS_FieldValues("FHA_FIN", BitacoraNotificaciones.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.DateTime));
                        CabeceraCampos.Add(new CLS_FieldValues("Evento", BitacoraNotificaciones.Evento, ModEnums.FieldType.Cadena));
                        CabeceraCampos.Add(new CLS_FieldValues("Articulo", BitacoraNotificaciones.Articulo.ToString().Trim(), ModEnums.FieldType.Numeric));
                        CabeceraCampos.Add(new CLS_FieldValues("TipoAccion", BitacoraNotificaciones.TipoAccion.ToString().Trim(), ModEnums.FieldType.Numeric));
                        CabeceraCampos.Add(new CLS_FieldValues("Estatus", BitacoraNotificaciones.Estatus, ModEnums.FieldType.Cadena));
                        CabeceraCampos.Add(new CLS_FieldValues("Mensaje", BitacoraNotificaciones.Mensaje, ModEnums.FieldType.Cadena));
                        CabeceraCampos.Add(new CLS_FieldValues("NoControl", BitacoraNotificaciones.NoControl, ModEnums.FieldType.Cadena));
                        CabeceraCampos.Add(new CLS_FieldValues("CorreoEnviado", (BitacoraNotificaciones.CorreoEnviado ? 1 : 0).ToString(), ModEnums.FieldType.Numeric));
                    }

                    var DetalleCampos = new List<List<CLS_FieldValues>>();
                    {
                        var DetCampos = new List<CLS_FieldValues>();
                        foreach (var Detalle in BitacoraNotificaciones.Detalles)
                        {
                            DetCampos = new List<CLS_FieldValues>();
                            DetCampos.Add(new CLS_FieldValues("ArticuloLocal", Detalle.ArticuloLocal, ModEnums.FieldType.Cadena));
                            DetCampos.Add(new CLS_FieldValues("TipoLocal", Detalle.TipoLocal, ModEnums.FieldType.Cadena));
                            DetCampos.Add(new CLS_FieldValues("TotalDescargados", Detalle.TotalDescargados.ToString().Trim(), ModEnums.FieldType.Numeric));
                            DetalleCampos.Add(DetCampos);
                        }
                    }

                    if (!string.IsNullOrEmpty(this.HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, CabeceraCampos, DetalleCampos, BitacoraNotificaciones.Id, this.ConnectionString);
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
        /// Removes a record by negating its key instead of deleting the row. NUM_DOC 42 becomes
        /// -42, so GetEntityObject(42) then returns null, and the NUM_DOC&gt;0 filter in
        /// GetIdLastBitacora skips it.
        /// </summary>
        public int Delete(int Id)
        {
            var Sql = string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", this.HeaderTableName, Id);

            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(Sql, this.ConnectionString));
        }

        /// <summary>
        /// Updates only FHA_FIN, Estatus and Mensaje in the header, leaving FHA_INI, Evento,
        /// Articulo, TipoAccion, NoControl and CorreoEnviado as stored, and sends the full detail
        /// list as Update does.
        /// </summary>
        public int UpdateResul(CLS_BitacoraNotificacionesInfo BitacoraNotInfo)
        {
            try
            {
                if (BitacoraNotInfo != null)
                {
                    var CabeceraCampos = new List<CLS_FieldValues>();
                    {
                        CabeceraCampos.Add(new CLS_FieldValues("FHA_FIN", BitacoraNotInfo.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.DateTime));
                        CabeceraCampos.Add(new CLS_FieldValues("Estatus", BitacoraNotInfo.Estatus, ModEnums.FieldType.Cadena));
                        CabeceraCampos.Add(new CLS_FieldValues("Mensaje", BitacoraNotInfo.Mensaje, ModEnums.FieldType.Cadena));
                    }

                    var DetalleCampos = new List<List<CLS_FieldValues>>();
                    {
                        var DetCampos = new List<CLS_FieldValues>();
                        foreach (var Detalle in BitacoraNotInfo.Detalles)
                        {
                            DetCampos = new List<CLS_FieldValues>();
                            DetCampos.Add(new CLS_FieldValues("ArticuloLocal", Detalle.ArticuloLocal, ModEnums.FieldType.Cadena));
                            DetCampos.Add(new CLS_FieldValues("TipoLocal", Detalle.TipoLocal, ModEnums.FieldType.Cadena));
                            DetCampos.Add(new CLS_FieldValues("TotalDescargados", Detalle.TotalDescargados.ToString().Trim(), ModEnums.FieldType.Numeric));
                            DetalleCampos.Add(DetCampos);
                        }
                    }

                    if (!string.IsNullOrEmpty(this.HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, CabeceraCampos, DetalleCampos, BitacoraNotInfo.Id, this.ConnectionString);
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
        /// Counts the rows of another book's header table, LN69BNOTIFICACIONES, grouped by Tipo,
        /// and labels each group with the fixed values '69B' and 'DOF'. Error messages are prefixed
        /// with ResultDOF.
        /// </summary>
        public DataTable ResultNot()
        {
            var sql = new StringBuilder();
            try
            {
                var mdal = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                // Uses its own CLS_MAESTRA because this table belongs to a different book than the
                // one resolved in the constructor.
                var HeaderTable = mdal.GetHeaderTableName("LN69BNOTIFICACIONES");

                // Creating, filling, selecting and dropping the temp table all run as one batch on
                // one connection, so #Descargados exists only for this call. If Tipo A has 3 rows
                // and B has 1, the result is ('69B','A',3,'DOF') and ('69B','B',1,'DOF').
                sql.AppendLine("CREATE TABLE #Descargados (Articulo NVARCHAR(5),Tipo NVARCHAR(100),Totales INT, OrigenLN nvarchar(100))");
                sql.AppendLine("INSERT INTO #Descargados ");
                sql.AppendLine("SELECT '69B',Tipo,COUNT(Tipo), 'DOF'");
                sql.AppendLine("FROM " + HeaderTable);
                sql.AppendLine("GROUP BY Tipo");
                sql.AppendLine("SELECT * FROM #Descargados");
                sql.AppendLine("DROP TABLE #Descargados");

                return SqlHelper.ExecuteDatatable(sql.ToString(), ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("ResultDOF: " + ex.Message);
            }
        }

        /// <summary>
        /// Sends only the CorreoEnviado flag, with null in place of the detail lists, so that only
        /// this header field is sent for the record Id.
        /// </summary>
        public int UpdateEnvioCorreo(CLS_BitacoraNotificacionesInfo BitacoraNotInfo)
        {
            try
            {
                if (BitacoraNotInfo != null)
                {
                    var CabeceraCampos = new List<CLS_FieldValues>();
                    {
                        CabeceraCampos.Add(new CLS_FieldValues("CorreoEnviado", (BitacoraNotInfo.CorreoEnviado ? 1 : 0).ToString(), ModEnums.FieldType.Numeric));
                    }

                    if (!string.IsNullOrEmpty(this.HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, CabeceraCampos, null, BitacoraNotInfo.Id, this.ConnectionString);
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
        /// Returns the highest positive NUM_DOC whose MENSAJE is 'OK', or 0 when the table name is
        /// unresolved or no row qualifies.
        /// </summary>
        public int GetIdLastBitacora()
        {
            try
            {
                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    var sql = new StringBuilder();
                    sql.AppendLine("SELECT MAX(NUM_DOC) AS NUM_DOC FROM " + this.HeaderTableName + " WHERE NUM_DOC>0 AND MENSAJE='OK';");
                    DataTable dt = SqlHelper.ExecuteDatatable(sql.ToString(), this.ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // MAX over no rows still gives one row holding NULL; its ToString is
                        // empty, so that case returns 0 instead of failing in Convert.ToInt32.
                        if (!string.IsNullOrEmpty(dt.Rows[0][0].ToString()))
                            return Convert.ToInt32(dt.Rows[0][0].ToString());
                        else
                            return 0;
                    }
                    else
                        return 0;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the FHA_INI of the row with the highest NUM_DOC whose estatus is 'OK', filtered
        /// on Estatus rather than on MENSAJE as in GetIdLastBitacora. It returns an empty string
        /// when no such row exists, when FHA_INI is null, or when the table name is unresolved.
        /// </summary>
        public string UltimaFechaDescarga()
        {
            try
            {
                var fecha = string.Empty;
                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    var sql = new StringBuilder();
                    // Sorting NUM_DOC in descending order puts records negated by Delete last, so
                    // one of them is picked only when no positive 'OK' record exists.
                    sql.AppendLine("select top 1 FHA_INI from " + this.HeaderTableName + " where estatus='OK' order by NUM_DOC  desc");
                    DataTable dt = SqlHelper.ExecuteDatatable(sql.ToString(), this.ConnectionString);
                    if (dt.Rows.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(dt.Rows[0]["FHA_INI"].ToString()))
                            fecha = Convert.ToDateTime(dt.Rows[0]["FHA_INI"]).ToString("yyyy-MM-dd HH:mm:ss tt");

                        return fecha;
                    }
                }
                else
                    return "";
            }
            catch (Exception ex)
            {
                throw new Exception("UltimaFechaDescarga: " + ex.Message);
            }
            return "";
        }

        /// <summary>
        /// Loads every detail row for this NUM_DOC, in the order the query returns them, and maps
        /// each one through GetDetailEntityObject.
        /// </summary>
        public List<CLS_BitacoraNotificacionesDETInfo> GetDetalle(int Id)
        {
            DataTable Table;
            var Sql = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(this.DetailTableName))
                {
                    Sql = string.Format("SELECT * FROM {0} WHERE NUM_DOC={1}", this.DetailTableName, Id);
                }

                Table = SqlHelper.ExecuteDatatable(Sql, this.ConnectionString);

                if (Table != null && Table.Rows.Count > 0)
                {
                    var Detalles = new List<CLS_BitacoraNotificacionesDETInfo>();
                    foreach (DataRow Row in Table.Rows)
                    {
                        // GetDetailEntityObject returns null for a row it cannot convert, so the
                        // list can hold null entries alongside valid details.
                        Detalles.Add(GetDetailEntityObject(Row));
                    }
                    return Detalles;
                }
            }
            catch (Exception ex)
            {
                // A failed read is raised; a record without details gives an empty list.
                throw new Exception("GetDetalle: " + ex.Message);
            }

            return new List<CLS_BitacoraNotificacionesDETInfo>();
        }

        /// <summary>
        /// Copies each non-DBNull column into a new detail entity. Any failure, such as a missing
        /// column or a value that will not convert, returns null instead of throwing.
        /// </summary>
        public CLS_BitacoraNotificacionesDETInfo GetDetailEntityObject(DataRow row)
        {
            try
            {
                var Detalle = new CLS_BitacoraNotificacionesDETInfo();

                if (row["Num_Doc"] != DBNull.Value)
                    Detalle.Id = Convert.ToInt32(row["Num_Doc"]);

                if (row["ArticuloLocal"] != DBNull.Value)
                    Detalle.ArticuloLocal = row["ArticuloLocal"].ToString();

                if (row["TipoLocal"] != DBNull.Value)
                    Detalle.TipoLocal = row["TipoLocal"].ToString();

                // TotalDescargados is read as double; when writing, it is sent as its trimmed
                // ToString text with a Numeric type.
                if (row["TotalDescargados"] != DBNull.Value)
                    Detalle.TotalDescargados = Convert.ToDouble(row["TotalDescargados"]);

                return Detalle;
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
