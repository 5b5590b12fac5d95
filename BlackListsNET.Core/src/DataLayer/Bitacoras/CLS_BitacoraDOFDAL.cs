/*
 * Reads and writes the DOF log, which is a header row plus detail rows. The rows live in tables
 * whose names are looked up once, by book name, when the object is built. Insert, Update,
 * UpdateResul and UpdateEnvioCorreo turn the entity into lists of CLS_FieldValues and pass them to
 * the eBOOK InsertinBook/UpdateinBook functions. Reads send formatted SQL through SqlHelper and
 * map each DataRow to an entity, and GetEntityObject pulls the detail rows in through GetDetalle.
 * Delete does not remove a row but negates its NUM_DOC, which GetIdLastBitacora then skips.
 * ResultDOF counts the rows of a separate book by Tipo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using static LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Bitacoras;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Bitacoras
{
    /// <summary>
    /// An instance must be created after CONFIG.SystemConnectionString is set. Otherwise
    /// ConnectionString stays null and both table names stay empty, so GetEntityObject returns null
    /// and the write methods return 0.
    /// </summary>
    public class CLS_BitacoraDOFDAL
    {
        /// <summary>
        /// Assigned only when a connection string is configured, and used only by the constructor
        /// to resolve the two table names.
        /// </summary>
        private CLS_MAESTRA MaestraDal;


        /// <summary>
        /// Key passed both to CLS_MAESTRA for the table names and to InsertinBook/UpdateinBook to
        /// pick the book to write.
        /// </summary>
        public const string BookName = "BitacoraDOF";
        /// <summary>
        /// Obtiene o establece la cadena de conexión
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// An empty value works as the "not configured" flag that most methods check before
        /// touching the database. It is a public field, so a caller can replace it after
        /// construction.
        /// </summary>
        public string HeaderTableName = string.Empty;
        /// <summary>
        /// Used only by GetDetalle, which builds no query while this is empty.
        /// </summary>
        public string DetailTableName = string.Empty;
        public CLS_BitacoraDOFDAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                //Opteniendo la cadena de conexion de la instancia de Configurer.
                ConnectionString = CONFIG.SystemConnectionString;
                MaestraDal = new CLS_MAESTRA { ConnectionString = ConnectionString };
                // Both names are resolved once here; this instance does not look them up again, so
                // changing them later needs a new instance or a direct assignment to the fields.
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                DetailTableName = MaestraDal.GetDetailTableName(BookName);
            }

        }

        /// <summary>
        /// Funcion para obtener todos los datos de una BitacoraDOF
        /// </summary>
        /// <param name="Id">ENTERO. Identificador de la Bitacora a consultar</param>
        /// <returns>ENTIDAD BitacoraDOF</returns>
        public CLS_BitacoraDOFInfo GetEntityObject(int Id)
        {
            // With no header table this returns null, the same result as an Id that matches no
            // row.
            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                // The Id is written into the SQL as text; Id 15 gives "WHERE NUM_DOC = 15". Id -15
                // finds a row hidden by Delete, and because its Id is not positive, no details are
                // loaded for it.
                DataTable dtBitacora = SqlHelper.ExecuteDatatable(String.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};", HeaderTableName, Id), ConnectionString);
                if (dtBitacora != null && dtBitacora.Rows.Count > 0)
                {
                    // Only the first matching row is mapped, even if several rows share the
                    // NUM_DOC.
                    return GetEntityObject(dtBitacora.Rows[0]);
                }
            }
            return null;
        }

        /// <summary>
        /// The row must have all ten columns, because the indexer throws on a missing name. A
        /// DBNull column leaves that property as the entity created it.
        /// </summary>
        private CLS_BitacoraDOFInfo GetEntityObject(DataRow row)
        {
            if (row != null)
            {
                CLS_BitacoraDOFInfo BitacoraDOF = new CLS_BitacoraDOFInfo();
                #region campos obtenidos de la tabla
                if (row["NUM_DOC"] != DBNull.Value)
                {
                    // A null NUM_DOC leaves Id unset, which stops the detail lookup further down.
                    BitacoraDOF.Id = Convert.ToInt32(row["NUM_DOC"]);
                }
                if (row["FHA_INI"] != DBNull.Value)
                {
                    BitacoraDOF.FHA_INI = Convert.ToDateTime(row["FHA_INI"]);
                }
                if (row["FHA_FIN"] != DBNull.Value)
                {
                    BitacoraDOF.FHA_FIN = Convert.ToDateTime(row["FHA_FIN"]);
                }
                if (row["Evento"] != DBNull.Value)
                {
                    BitacoraDOF.Evento = row["Evento"].ToString();
                }
                if (row["Articulo"] != DBNull.Value)
                {
                    // Articulo and TipoAccion are read as double, although Insert and Update send
                    // them with FieldType.Integer.
                    BitacoraDOF.Articulo = Convert.ToDouble(row["Articulo"]);
                }
                if (row["TipoAccion"] != DBNull.Value)
                {
                    BitacoraDOF.TipoAccion = Convert.ToDouble(row["TipoAccion"]);
                }
                if (row["Estatus"] != DBNull.Value)
                {
                    BitacoraDOF.Estatus = row["Estatus"].ToString();
                }
                if (row["Mensaje"] != DBNull.Value)
                {
                    BitacoraDOF.Mensaje = row["Mensaje"].ToString();
                }
                if (row["NoControl"] != DBNull.Value)
                {
                    BitacoraDOF.NoControl = row["NoControl"].ToString();
                }
                if (row["CorreoEnviado"] != DBNull.Value)
                {
                    // Convert.ToBoolean takes a bit column directly, and numeric values turn
                    // non-zero into true, matching the 1/0 that the write methods send.
                    BitacoraDOF.CorreoEnviado = Convert.ToBoolean(row["CorreoEnviado"]);
                }
                #endregion


                // Details are fetched only for a positive Id, so a negated (deleted) row or one
                // with no NUM_DOC gets no GetDetalle query.
                if (BitacoraDOF.Id > 0)
                {
                    BitacoraDOF.Detalles = GetDetalle(BitacoraDOF.Id);
                }
                return BitacoraDOF;
            }
            else
            {
                // Only reachable by a direct call with null; the public overload always passes an
                // existing row.
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
            }

        }

        /// <summary>
        /// Funcion para Insertar una Bitacora.
        /// </summary>
        /// <param name="BitacoraDOF">ENTIDAD BitacoraDOF. Objeto a Insertar.</param>
        /// <returns>ENTERO. Identificador de la BitacoraDOF insertada.</returns>
        public int Insert(CLS_BitacoraDOFInfo BitacoraDOF)
        {
            // Any failure, including a null Detalles list, is raised again as a plain Exception
            // that carries only the original message.
            try
            {
                #region Manejo del encabezado
                // A null entity writes nothing and returns 0 instead of throwing.
                if (BitacoraDOF != null)
                {
                    List<CLS_FieldValues> bookFields = new List<CLS_FieldValues>();
                    // Dates are sent as text in a fixed yyyy-MM-dd HH:mm:ss form, so the text does
                    // not depend on the machine's regional settings.
                    bookFields.Add(new CLS_FieldValues("FHA_INI", BitacoraDOF.FHA_INI.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Varchar));
                    bookFields.Add(new CLS_FieldValues("FHA_FIN", BitacoraDOF.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Varchar));
                    bookFields.Add(new CLS_FieldValues("Evento", BitacoraDOF.Evento, ModEnums.FieldType.Text));
                    // The double is turned into text in the current culture, so a whole value such
                    // as 69 becomes "69" before it is sent as an Integer field.
                    bookFields.Add(new CLS_FieldValues("Articulo", BitacoraDOF.Articulo.ToString().Trim(), ModEnums.FieldType.Integer));
                    bookFields.Add(new CLS_FieldValues("TipoAccion", BitacoraDOF.TipoAccion.ToString().Trim(), ModEnums.FieldType.Integer));
                    bookFields.Add(new CLS_FieldValues("Estatus", BitacoraDOF.Estatus, ModEnums.FieldType.Text));
                    bookFields.Add(new CLS_FieldValues("Mensaje", BitacoraDOF.Mensaje, ModEnums.FieldType.Text));
                    bookFields.Add(new CLS_FieldValues("NoControl", BitacoraDOF.NoControl, ModEnums.FieldType.Text));
                    // The flag is stored as 1 or 0: true gives "1" and false gives "0".
                    bookFields.Add(new CLS_FieldValues("CorreoEnviado", (BitacoraDOF.CorreoEnviado ? 1 : 0).ToString(), ModEnums.FieldType.Integer));
                    #endregion

                    #region Manejo de los detalles
                    // Creamos una lista de registros lista de los campos de los registros detalle
                    List<List<CLS_FieldValues>> bookDetailFields = new List<List<CLS_FieldValues>>();
                    // Detalles is enumerated without a null check; an empty list gives an empty
                    // detail list and only the header is written.
                    foreach (CLS_BitacoraDOFDETInfo detalle in BitacoraDOF.Detalles)
                    {
                        //Creamos una de campos de un registro en especifico, siendo cada renglon del registro detalle a insertar
                        List<CLS_FieldValues> detailField = new List<CLS_FieldValues>();
                        detailField.Add(new CLS_FieldValues("ArticuloLocal", detalle.ArticuloLocal, ModEnums.FieldType.Text));
                        detailField.Add(new CLS_FieldValues("TipoLocal", detalle.TipoLocal, ModEnums.FieldType.Text));
                        // TotalDescargados is a double in the entity and is sent as text for an
                        // Integer field; a value of 12 is sent as "12".
                        detailField.Add(new CLS_FieldValues("TotalDescargados", detalle.TotalDescargados.ToString().Trim(), ModEnums.FieldType.Integer));
                        bookDetailFields.Add(detailField);
                    }
                    #endregion

                    // The header table name is checked only after both lists are built; with no
                    // table the method returns 0 and nothing is written.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // Header and detail lists go together in one call, and its return value is
                        // passed straight back to the caller.
                        return LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook(BookName, bookFields, bookDetailFields, ConnectionString);
                    }
                }
            }
            catch (Exception exp)
            {
                throw new Exception(exp.Message);
            }
            // A result of 0 means nothing was written: the entity was null or no header table was
            // configured.
            return 0;
        }

        /// <summary>
        /// Funcion para Actualizar una Bitacora.
        /// </summary>
        /// <param name="BitacoraDOF">ENTIDAD BitacoraDOF. Objeto a actualizar.</param>
        /// <returns>ENTERO. Identificador de la BitacoraDOF Actualizada.</returns>
        public int Update(CLS_BitacoraDOFInfo BitacoraDOF)
        {
            // Builds the same header and detail lists as Insert; BitacoraDOF.Id picks the log to
            // change.
            try
            {
                #region Manejo del encabezado
                if (BitacoraDOF != null)
                {

                    List<CLS_FieldValues> bookFields = new List<CLS_FieldValues>();
                    bookFields.Add(new CLS_FieldValues("FHA_INI", BitacoraDOF.FHA_INI.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Varchar));
                    bookFields.Add(new CLS_FieldValues("FHA_FIN", BitacoraDOF.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Varchar));
                    bookFields.Add(new CLS_FieldValues("Evento", BitacoraDOF.Evento, ModEnums.FieldType.Text));
                    bookFields.Add(new CLS_FieldValues("Articulo", BitacoraDOF.Articulo.ToString().Trim(), ModEnums.FieldType.Integer));
                    bookFields.Add(new CLS_FieldValues("TipoAccion", BitacoraDOF.TipoAccion.ToString().Trim(), ModEnums.FieldType.Integer));
                    bookFields.Add(new CLS_FieldValues("Estatus", BitacoraDOF.Estatus, ModEnums.FieldType.Text));
                    bookFields.Add(new CLS_FieldValues("Mensaje", BitacoraDOF.Mensaje, ModEnums.FieldType.Text));
                    bookFields.Add(new CLS_FieldValues("NoControl", BitacoraDOF.NoControl, ModEnums.FieldType.Text));
                    bookFields.Add(new CLS_FieldValues("CorreoEnviado", (BitacoraDOF.CorreoEnviado ? 1 : 0).ToString(), ModEnums.FieldType.Integer));
                    #endregion

                    #region Manejo de los detalles
                    // Creamos una lista de registros lista de los campos de los registros detalle
                    List<List<CLS_FieldValues>> bookDetailFields = new List<List<CLS_FieldValues>>();
                    foreach (CLS_BitacoraDOFDETInfo detalle in BitacoraDOF.Detalles)
                    {
                        //Creamos una de campos de un registro en especifico, siendo cada renglon del registro detalle a insertar
                        List<CLS_FieldValues> detailField = new List<CLS_FieldValues>();
                        detailField.Add(new CLS_FieldValues("ArticuloLocal", detalle.ArticuloLocal, ModEnums.FieldType.Text));
                        detailField.Add(new CLS_FieldValues("TipoLocal", detalle.TipoLocal, ModEnums.FieldType.Text));
                        detailField.Add(new CLS_FieldValues("TotalDescargados", detalle.TotalDescargados.ToString().Trim(), ModEnums.FieldType.Integer));
                        bookDetailFields.Add(detailField);
                    }
                    #endregion
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // Unlike InsertinBook, this call also takes the Id of the existing log.
                        return LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.UpdateinBook(BookName, bookFields, bookDetailFields, BitacoraDOF.Id, ConnectionString);
                    }
                }
            }
            catch (Exception exp)
            {
                throw new Exception(exp.Message);
            }
            return 0;
        }

        /// <summary>
        /// Funcion para Eliminar una BitacoraDOF.
        /// </summary>
        /// <param name="Id">ENTERO. Identificador de la Bitacora a eliminar.</param>
        /// <returns>ENTERO. Cantidad de elementos afectados (Eliminados).</returns>
        public int Delete(int Id)
        {
            // A soft delete that negates the key, so 15 becomes -15 and the detail rows are left
            // alone. It does not check HeaderTableName. Calling it again with 15 matches nothing,
            // while Delete(-15) multiplies by -1 again and turns the key back into 15. The batch
            // ends with SELECT @@RowCount, and the value ExecuteNonQuery returns is converted to
            // int.
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(String.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id), ConnectionString));
        }

        /// <summary>
        /// Records a run's result: only FHA_FIN, Estatus and Mensaje are sent for the header,
        /// together with the full detail list, under the log's Id.
        /// </summary>
        public int UpdateResul(CLS_BitacoraDOFInfo BitacoraDOFInfo)
        {
            try
            {
                #region Manejo del encabezado
                if (BitacoraDOFInfo != null)
                {
                    List<CLS_FieldValues> bookFields = new List<CLS_FieldValues>();
                    bookFields.Add(new CLS_FieldValues("FHA_FIN", BitacoraDOFInfo.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Varchar));
                    bookFields.Add(new CLS_FieldValues("Estatus", BitacoraDOFInfo.Estatus, ModEnums.FieldType.Text));
                    bookFields.Add(new CLS_FieldValues("Mensaje", BitacoraDOFInfo.Mensaje, ModEnums.FieldType.Text));
                    #endregion

                    #region Manejo de los detalles
                    // Creamos una lista de registros lista de los campos de los registros detalle
                    List<List<CLS_FieldValues>> bookDetailFields = new List<List<CLS_FieldValues>>();
                    // As in Insert, a null Detalles list throws, and the catch raises it again
                    // with only its message.
                    foreach (CLS_BitacoraDOFDETInfo dtl in BitacoraDOFInfo.Detalles)
                    {
                        //Creamos una de campos de un registro en especifico, siendo cada renglon del registro detalle a insertar
                        List<CLS_FieldValues> detailField = new List<CLS_FieldValues>();
                        detailField.Add(new CLS_FieldValues("ArticuloLocal", dtl.ArticuloLocal, ModEnums.FieldType.Text));
                        detailField.Add(new CLS_FieldValues("TipoLocal", dtl.TipoLocal, ModEnums.FieldType.Text));
                        detailField.Add(new CLS_FieldValues("TotalDescargados", dtl.TotalDescargados.ToString().Trim(), ModEnums.FieldType.Integer));
                        bookDetailFields.Add(detailField);
                    }
                    #endregion
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // Returns UpdateinBook's result, or 0 below when the entity is null or no
                        // header table is configured.
                        return LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.UpdateinBook(BookName, bookFields, bookDetailFields, BitacoraDOFInfo.Id, ConnectionString);
                    }
                }
            }
            catch (Exception exp)
            {
                throw new Exception(exp.Message);
            }
            return 0;
        }

        /// <summary>
        /// Obtiene un datatable con los resultados del DOF para ser guardado depues
        /// </summary>
        /// <returns>DATATABLE</returns>
        public DataTable ResultDOF()
        {

            StringBuilder sbCommand = new StringBuilder();
            try
            {
                // A separate book, "LN69BDOF", is resolved with a new CLS_MAESTRA on every call,
                // independent of this instance's own table names.
                CLS_MAESTRA oDalMaestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                string headerBitácora = oDalMaestra.GetHeaderTableName("LN69BDOF");
                // One batch creates a temporary table, fills it with a count per Tipo, selects it
                // and drops it. The DataTable returned is the output of that SELECT.
                sbCommand.AppendLine("CREATE TABLE #Descargados (Articulo NVARCHAR(5),Tipo NVARCHAR(100),Totales INT, OrigenLN nvarchar(100))");
                sbCommand.AppendLine("INSERT INTO #Descargados ");
                // Articulo and OrigenLN are fixed text; only Tipo and the count come from the
                // table. Three rows of Tipo A and two of Tipo B give ('69B','A',3,'DOF') and
                // ('69B','B',2,'DOF'). COUNT(Tipo) skips nulls, so a null Tipo group counts 0.
                sbCommand.AppendLine("SELECT '69B',Tipo,COUNT(Tipo), 'DOF'");
                sbCommand.AppendLine("FROM " + headerBitácora);
                sbCommand.AppendLine("GROUP BY Tipo");
                sbCommand.AppendLine("SELECT * FROM #Descargados");
                // The temporary table is dropped at the end of the batch, so a later run on the
                // same session can create it again.
                sbCommand.AppendLine("DROP TABLE #Descargados");
                return SqlHelper.ExecuteDatatable(sbCommand.ToString(), ConnectionString);
            }
            catch (Exception exp)
            {
                // The method name is put before the message so the source of the failure can be
                // found.
                throw new Exception("CLS_BitacoraDOFDAL.ResultDOF: " + exp.Message);
            }
        }

        /// <summary>
        /// Funcion para Actualizar el envio de correo de una Bitacora.
        /// </summary>
        /// <param name="BitacoraDofInfo">ENTIDAD BitacoraDOF. Objeto a actualizar.</param>
        /// <returns>ENTERO. Identificador de la BitacoraDOF Actualizada.</returns>
        public int UpdateEnvioCorreo(CLS_BitacoraDOFInfo BitacoraDofInfo)
        {
            try
            {
                #region Manejo del encabezado
                if (BitacoraDofInfo != null)
                {

                    List<CLS_FieldValues> bookFields = new List<CLS_FieldValues>();
                    // Only the mail flag is sent, as 1 when CorreoEnviado is true and 0 otherwise.
                    bookFields.Add(new CLS_FieldValues("CorreoEnviado", (BitacoraDofInfo.CorreoEnviado == true) ? 1.ToString() : 0.ToString(), ModEnums.FieldType.Integer));
                    #endregion

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // Passes null for the detail list, unlike UpdateResul, which always sends
                        // one.
                        return LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.UpdateinBook(BookName, bookFields, null, BitacoraDofInfo.Id, ConnectionString);
                    }
                }
            }
            catch (Exception exp)
            {
                throw new Exception(exp.Message);
            }
            return 0;
        }

        /// <summary>
        /// Funcion para Obtener el Id de la Ultima Bitacora de DOF
        /// </summary>
        /// <returns>ENTERO. Identificador de la ultima Bitacora exitosa, 0 si no existe.</returns>
        public int GetIdLastBitacora()
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    StringBuilder StrQuery = new StringBuilder();
                    // NUM_DOC>0 leaves out logs negated by Delete, and only logs whose MENSAJE is
                    // 'OK' count. With no match, MAX still returns one row holding NULL, whose
                    // text is empty, so the method returns 0.
                    StrQuery.AppendLine("SELECT MAX(NUM_DOC) AS NUM_DOC FROM " + HeaderTableName + " WHERE NUM_DOC>0 AND MENSAJE='OK';");
                    DataTable dtLastBitacora = SqlHelper.ExecuteDatatable(StrQuery.ToString(), ConnectionString);
                    if (dtLastBitacora != null && dtLastBitacora.Rows.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(dtLastBitacora.Rows[0][0].ToString()))
                        {
                            // The value is read through its text form, so a NUM_DOC of 42 comes
                            // back as the int 42.
                            return Convert.ToInt32(dtLastBitacora.Rows[0][0].ToString());
                        }
                        else
                            return 0;
                    }
                    else
                        return 0;
                }
                else
                    return 0;
            }
            catch (Exception exp)
            {
                throw new Exception(exp.Message);
            }
        }

        public string UltimaFechaDescarga()
        {
            try
            {
                string Fecha = string.Empty;
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    StringBuilder StrQuery = new StringBuilder();
                    // Picks the newest log by NUM_DOC whose estatus is 'OK', which is a different
                    // column from the MENSAJE filter in GetIdLastBitacora. Negated keys sort last,
                    // so they are reached only when no positive key matches.
                    StrQuery.AppendLine("select top 1 FHA_INI from " + HeaderTableName + " where estatus='OK' order by NUM_DOC  desc");
                    DataTable dtLastBitacora = SqlHelper.ExecuteDatatable(StrQuery.ToString(), ConnectionString);
                    // The table is used without a null check; an empty result gives "", the same
                    // as having no header table.
                    if (dtLastBitacora.Rows.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(dtLastBitacora.Rows[0]["FHA_INI"].ToString()))
                        {
                            // HH gives a 24-hour clock and tt adds the culture's AM/PM designator.
                            // A start at half past two in the afternoon gives a time of 14:30:00
                            // followed by that designator.
                            Fecha = Convert.ToDateTime(dtLastBitacora.Rows[0]["FHA_INI"]).ToString("yyyy-MM-dd HH:mm:ss tt");
                        }
                        return Fecha;
                    }
                }
                return "";
            }
            catch (Exception exp)
            {
                throw new Exception("CLS_BitacoraDOFDAL.UltimaFechaDescarga: " + exp.Message);
            }
        }

        /// <summary>
        /// Funcion para obtener una lista de articulos por bitacora
        /// </summary>
        /// <param name="Id">ENTERO. Identificador de la Bitacora a consultar</param>
        /// <returns>LISTA de detalles de la BitacoraDOF</returns>
        public List<CLS_BitacoraDOFDETInfo> GetDetalle(int Id)
        {
            // Also called by the private GetEntityObject, once for each header row with a positive
            // Id.
            DataTable dtDetalle = null;
            string Query = string.Empty;
            try
            {
                // If DetailTableName is empty, Query stays empty and still goes to
                // ExecuteDatatable; any exception from that call is raised by the catch below.
                if (!string.IsNullOrEmpty(DetailTableName))
                {
                    // The Id is formatted into the WHERE clause, so GetDetalle(15) reads every
                    // detail row whose NUM_DOC is 15.
                    Query = string.Format("SELECT * FROM {0} WHERE NUM_DOC={1}", DetailTableName, Id);
                }
                dtDetalle = SqlHelper.ExecuteDatatable(Query, ConnectionString);
                if (dtDetalle != null && dtDetalle.Rows.Count > 0)
                {
                    List<CLS_BitacoraDOFDETInfo> listDetalle = new List<CLS_BitacoraDOFDETInfo>();
                    foreach (DataRow dr in dtDetalle.Rows)
                    {
                        // GetDetailEntityObject returns null for a row it cannot map, so the
                        // returned list can hold null entries.
                        listDetalle.Add(GetDetailEntityObject(dr));
                    }
                    return listDetalle;
                }
            }
            catch (Exception ex)
            {
                // A failed read is raised; a log with no detail rows gives an empty list.
                throw new Exception("GetDetalle: " + ex.Message);
            }
            return new List<CLS_BitacoraDOFDETInfo>();
        }

        /// <summary>
        /// Any exception while mapping, such as a missing column or a value that cannot be
        /// converted, is swallowed, and the method returns null instead of a partly filled entity.
        /// </summary>
        public CLS_BitacoraDOFDETInfo GetDetailEntityObject(DataRow row)
        {
            try
            {
                CLS_BitacoraDOFDETInfo BitacoraDOFDetail = new CLS_BitacoraDOFDETInfo();
                #region campos obtenidos de la tabla
                if (row["Num_Doc"] != DBNull.Value)
                {
                    // Here the key column is named "Num_Doc"; DataRow finds a column by name even
                    // when only the letter case differs.
                    BitacoraDOFDetail.Id = Convert.ToInt32(row["Num_Doc"]);
                }
                if (row["ArticuloLocal"] != DBNull.Value)
                {
                    BitacoraDOFDetail.ArticuloLocal = row["ArticuloLocal"].ToString();
                }
                if (row["TipoLocal"] != DBNull.Value)
                {
                    BitacoraDOFDetail.TipoLocal = row["TipoLocal"].ToString();
                }
                if (row["TotalDescargados"] != DBNull.Value)
                {
                    // TotalDescargados is read as double, the same type Insert converts to text
                    // when it writes the field.
                    BitacoraDOFDetail.TotalDescargados = Convert.ToDouble(row["TotalDescargados"]);
                }

                #endregion
                return BitacoraDOFDetail;
            }
            catch
            { }
            return null;
        }
    }
}
