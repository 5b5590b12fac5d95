/*
 * Reads and writes the log book named by BookName, which is stored as a header table plus a detail
 * table whose physical names the constructor looks up through CLS_MAESTRA. Reads build SQL text,
 * run it through SqlHelper, and map each DataRow to CLS_BitacoraDOFInfo, whose Detalles list
 * GetDetalle then fills. Writes turn an entity into one CLS_FieldValues list for the header and
 * one list per detail item, then pass them to InsertinBook or UpdateinBook under BookName. Delete
 * negates NUM_DOC instead of removing the row, so later lookups by the original positive number
 * miss it. Everything depends on the constructor finding a system connection string; without one
 * the table names stay empty and most methods return null, 0 or "".
 */
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Bitacoras;
using LORVAVEX.EVRERA.DataAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using ModEnums = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Bitacoras
{
    public class CLS_BitacoraDOFDAL
    {
        /// <summary>
        /// Set only in the constructor, and only when a system connection string exists; its sole
        /// job here is resolving the header and detail table names for BookName.
        /// </summary>
        private CLS_MAESTRA MaestraDal;
        /// <summary>
        /// Key used both to resolve the table names and to tell InsertinBook and UpdateinBook which
        /// book to write.
        /// </summary>
        public const string BookName = "BitacoraDOF";
        public string ConnectionString { get; set; }
        /// <summary>
        /// Stays empty when no connection string was configured, and most methods test it as the
        /// guard that decides whether to touch the database at all.
        /// </summary>
        public string HeaderTableName = string.Empty;
        public string DetailTableName = string.Empty;
        /// <summary>
        /// Reads the global connection string once; when it is null or empty, ConnectionString
        /// stays null, MaestraDal stays null and both table names stay empty.
        /// </summary>
        public CLS_BitacoraDOFDAL()
        {
            if (!string.IsNullOrEmpty(LORVAVEX.EVRERA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = LORVAVEX.EVRERA.GLOBAL.CONFIG.SystemConnectionString;
                MaestraDal = new CLS_MAESTRA { ConnectionString = ConnectionString };

                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
                DetailTableName = MaestraDal.GetDetailTableName(BookName);
            }
        }

        /// <summary>
        /// The int Id is formatted straight into the SQL, so Id 7 gives "SELECT * FROM
        /// &lt;header&gt; WHERE NUM_DOC = 7;". After Delete(7) the row holds -7, so this call
        /// returns null for it. Returns null when the table name is unknown or no row matches.
        /// </summary>
        public CLS_BitacoraDOFInfo GetEntityObject(int Id)
        {
            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                string sql = string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};", HeaderTableName, Id);
                DataTable dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);
                // Only the first row is mapped; NUM_DOC is expected to match at most one header
                // row.
                if (dt != null && dt.Rows.Count > 0) return GetEntityObject(dt.Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// Copies each column only when it is not DBNull, so a NULL column leaves the entity's
        /// default value. Columns are read by name, so a result set lacking any of them makes the
        /// DataRow indexer throw.
        /// </summary>
        private CLS_BitacoraDOFInfo GetEntityObject(DataRow row)
        {
            if (row != null)
            {
                CLS_BitacoraDOFInfo entityObject = new CLS_BitacoraDOFInfo();
                if (row["NUM_DOC"] != DBNull.Value) entityObject.Id = Convert.ToInt32(row["NUM_DOC"]);
                if (row["FHA_INI"] != DBNull.Value) entityObject.FHA_INI = Convert.ToDateTime(row["FHA_INI"]);
                if (row["FHA_FIN"] != DBNull.Value) entityObject.FHA_FIN = Convert.ToDateTime(row["FHA_FIN"]);
                if (row["Evento"] != DBNull.Value) entityObject.Evento = row["Evento"].ToString();
                if (row["Articulo"] != DBNull.Value) entityObject.Articulo = Convert.ToDouble(row["Articulo"]);
                if (row["TipoAccion"] != DBNull.Value) entityObject.TipoAccion = Convert.ToDouble(row["TipoAccion"]);
                if (row["Estatus"] != DBNull.Value) entityObject.Estatus = row["Estatus"].ToString();
                if (row["Mensaje"] != DBNull.Value) entityObject.Mensaje = row["Mensaje"].ToString();
                if (row["NoControl"] != DBNull.Value) entityObject.NoControl = row["NoControl"].ToString();
                if (row["CorreoEnviado"] != DBNull.Value) entityObject.CorreoEnviado = Convert.ToBoolean(row["CorreoEnviado"]);

                // Details are loaded only for a positive Id, so a row already marked deleted
                // (negative NUM_DOC) comes back without a detail query.
                if (entityObject.Id > 0)
                {
                    // GetDetalle returns an empty list when there are no detail rows.
                    entityObject.Detalles = GetDetalle(entityObject.Id);
                }
                return entityObject;
            }
            else
            {
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
            }
        }

        /// <summary>
        /// Returns the InsertinBook result, or 0 when the entity is null or the header table name
        /// is unknown. Any failure is rethrown as a plain Exception that carries only the original
        /// message.
        /// </summary>
        public int Insert(CLS_BitacoraDOFInfo BitacoraDOF)
        {
            try
            {
                if (BitacoraDOF != null)
                {
                    var HeadFieldsCollection = new List<MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>();
                    // The dates are sent in a fixed yyyy-MM-dd HH:mm:ss form, so the text does not
                    // depend on the machine's regional settings.
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("FHA_INI", BitacoraDOF.FHA_INI.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("FHA_FIN", BitacoraDOF.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Evento", BitacoraDOF.Evento, ModEnums.FieldType.Text));
                    // Numeric values travel as trimmed text, typed Number, for the book layer to
                    // place in the statement.
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Articulo", BitacoraDOF.Articulo.ToString().Trim(), ModEnums.FieldType.Number));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("TipoAccion", BitacoraDOF.TipoAccion.ToString().Trim(), ModEnums.FieldType.Number));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Estatus", BitacoraDOF.Estatus, ModEnums.FieldType.Text));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Mensaje", BitacoraDOF.Mensaje, ModEnums.FieldType.Text));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("NoControl", BitacoraDOF.NoControl, ModEnums.FieldType.Text));
                    // The flag is sent as 1 or 0 because the field is typed
                    // Number, as UpdateEnvioCorreo also does.
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("CorreoEnviado", (BitacoraDOF.CorreoEnviado ? 1 : 0).ToString(), ModEnums.FieldType.Number));


                    // One inner list per detail item, kept in the same order as Detalles.
                    var DetFieldsCollectionCollection = new List<List<MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>>();

                    // Enumerating Detalles throws when it is null.
                    foreach (CLS_BitacoraDOFDETInfo item in BitacoraDOF.Detalles)
                    {
                        var DetFieldsCollection = new List<MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>();
                        DetFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("ArticuloLocal", item.ArticuloLocal, ModEnums.FieldType.Text));
                        DetFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("TipoLocal", item.TipoLocal, ModEnums.FieldType.Text));
                        DetFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("TotalDescargados", item.TotalDescargados.ToString().Trim(), ModEnums.FieldType.Number));
                        DetFieldsCollectionCollection.Add(DetFieldsCollection);
                    }
                    // The detail loop above has already run by this point, so a null Detalles
                    // throws even when the table name is unknown.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook(CLS_BitacoraDOFDAL.BookName, HeadFieldsCollection, DetFieldsCollectionCollection, ConnectionString);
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
        /// Sends the same header and detail fields as Insert, plus the entity Id that selects the
        /// row to update; any field added to Insert needs the same change here to stay in step.
        /// </summary>
        public int Update(CLS_BitacoraDOFInfo BitacoraDOF)
        {
            try
            {
                if (BitacoraDOF != null)
                {
                    var HeadFieldsCollection = new List<MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>();

                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("FHA_INI", BitacoraDOF.FHA_INI.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("FHA_FIN", BitacoraDOF.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Evento", BitacoraDOF.Evento, ModEnums.FieldType.Text));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Articulo", BitacoraDOF.Articulo.ToString().Trim(), ModEnums.FieldType.Number));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("TipoAccion", BitacoraDOF.TipoAccion.ToString().Trim(), ModEnums.FieldType.Number));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Estatus", BitacoraDOF.Estatus, ModEnums.FieldType.Text));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Mensaje", BitacoraDOF.Mensaje, ModEnums.FieldType.Text));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("NoControl", BitacoraDOF.NoControl, ModEnums.FieldType.Text));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("CorreoEnviado", (BitacoraDOF.CorreoEnviado ? 1 : 0).ToString(), ModEnums.FieldType.Number));


                    var DetFieldsCollectionCollection = new List<List<MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>>();

                    // Detalles must be non-null here, as in Insert.
                    foreach (CLS_BitacoraDOFDETInfo item in BitacoraDOF.Detalles)
                    {
                        var DetFieldsCollection = new List<MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>();
                        DetFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("ArticuloLocal", item.ArticuloLocal, ModEnums.FieldType.Text));
                        DetFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("TipoLocal", item.TipoLocal, ModEnums.FieldType.Text));
                        DetFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("TotalDescargados", item.TotalDescargados.ToString().Trim(), ModEnums.FieldType.Number));
                        DetFieldsCollectionCollection.Add(DetFieldsCollection);
                    }

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // BitacoraDOF.Id selects the book entry being updated; an entity read back
                        // after Delete carries a negative Id.
                        return MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.UpdateinBook(CLS_BitacoraDOFDAL.BookName, HeadFieldsCollection, DetFieldsCollectionCollection, BitacoraDOF.Id, ConnectionString);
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
        /// Marks a row deleted by negating its number, so Id 12 becomes -12 and drops out of
        /// GetIdLastBitacora, which keeps only NUM_DOC &gt; 0. A second Delete(12) matches nothing,
        /// while Delete(-12) turns the row back into 12. Unlike the other methods, it does not
        /// check HeaderTableName first.
        /// </summary>
        public int Delete(int Id)
        {
            string sql = string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id);
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(sql, ConnectionString));
        }

        /// <summary>
        /// Only FHA_FIN, Estatus and Mensaje are passed for the header, together with the full
        /// detail list; FHA_INI, Evento, Articulo, TipoAccion, NoControl and CorreoEnviado are not
        /// in the field list.
        /// </summary>
        public int UpdateResul(CLS_BitacoraDOFInfo BitacoraDOFInfo)
        {
            try
            {
                if (BitacoraDOFInfo != null)
                {
                    var HeadFieldsCollection = new List<MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>();

                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("FHA_FIN", BitacoraDOFInfo.FHA_FIN.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.Date));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Estatus", BitacoraDOFInfo.Estatus, ModEnums.FieldType.Text));
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Mensaje", BitacoraDOFInfo.Mensaje, ModEnums.FieldType.Text));

                    var DetFieldsCollectionCollection = new List<List<MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>>();

                    // Detalles must be non-null here too, or enumeration throws before any update
                    // is sent.
                    foreach (CLS_BitacoraDOFDETInfo item in BitacoraDOFInfo.Detalles)
                    {
                        var DetFieldsCollection = new List<MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>();
                        DetFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("ArticuloLocal", item.ArticuloLocal, ModEnums.FieldType.Text));
                        DetFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("TipoLocal", item.TipoLocal, ModEnums.FieldType.Text));
                        DetFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("TotalDescargados", item.TotalDescargados.ToString().Trim(), ModEnums.FieldType.Number));
                        DetFieldsCollectionCollection.Add(DetFieldsCollection);
                    }
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.UpdateinBook(CLS_BitacoraDOFDAL.BookName, HeadFieldsCollection, DetFieldsCollectionCollection, BitacoraDOFInfo.Id, ConnectionString);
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
        /// Counts rows per Tipo in the header table of the LN69BDOF book and tags each count with
        /// the constants '69B' and 'DOF'. For three rows of Tipo A and two of Tipo B it returns
        /// ('69B','A',3,'DOF') and ('69B','B',2,'DOF'). It resolves that table name with its own
        /// CLS_MAESTRA instance and does not use this class's tables.
        /// </summary>
        public DataTable ResultDOF()
        {
            StringBuilder strBuild = new StringBuilder();
            try
            {
                CLS_MAESTRA maestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                string _headTableName_LN_DOF = maestraDal.GetHeaderTableName("LN69BDOF");
                // The column list of the temporary table sets the names and order of the DataTable
                // columns returned: Articulo, Tipo, Totales, OrigenLN.
                strBuild.AppendLine("CREATE TABLE #Descargados (Articulo NVARCHAR(5),Tipo NVARCHAR(100),Totales INT, OrigenLN nvarchar(100))");
                strBuild.AppendLine("INSERT INTO #Descargados ");
                strBuild.AppendLine("SELECT '69B',Tipo,COUNT(Tipo), 'DOF'");
                strBuild.AppendLine("FROM " + _headTableName_LN_DOF);
                strBuild.AppendLine("GROUP BY Tipo");
                // This SELECT is the result set that ExecuteDatatable returns; the DROP after it
                // only removes the temporary table from the session.
                strBuild.AppendLine("SELECT * FROM #Descargados");
                strBuild.AppendLine("DROP TABLE #Descargados");                
                return SqlHelper.ExecuteDatatable(strBuild.ToString(), ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("ResultDOF: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes only the CorreoEnviado flag, as 1 or 0, and passes null instead of a detail list,
        /// so no detail fields are supplied. Returns 0 when the entity is null or the table name is
        /// unknown.
        /// </summary>
        public int UpdateEnvioCorreo(CLS_BitacoraDOFInfo BitacoraDofInfo)
        {
            try
            {
                if (BitacoraDofInfo != null)
                {
                    var HeadFieldsCollection = new List<MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>();
                    HeadFieldsCollection.Add(new MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("CorreoEnviado", (BitacoraDofInfo.CorreoEnviado ? 1 : 0).ToString(), ModEnums.FieldType.Number));

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.UpdateinBook(CLS_BitacoraDOFDAL.BookName, HeadFieldsCollection, null, BitacoraDofInfo.Id, ConnectionString);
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
        /// Returns the highest positive NUM_DOC whose MENSAJE is 'OK'. With rows 5 'OK', 8 'ERROR'
        /// and -9 'OK' it returns 5. When nothing qualifies, MAX yields one row holding NULL, whose
        /// text is empty, so 0 is returned.
        /// </summary>
        public int GetIdLastBitacora()
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    var strBuild = new StringBuilder();
                    // This filter tests MENSAJE, whereas UltimaFechaDescarga tests the estatus
                    // column, so the two can pick different rows.
                    strBuild.AppendLine("SELECT MAX(NUM_DOC) AS NUM_DOC FROM " + HeaderTableName + " WHERE NUM_DOC>0 AND MENSAJE='OK';");
                    DataTable dt = SqlHelper.ExecuteDatatable(strBuild.ToString(), ConnectionString);
                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        if (!string.IsNullOrEmpty(dt.Rows[0][0].ToString()))
                            return Convert.ToInt32(dt.Rows[0][0].ToString());
                        return 0;
                    }
                    else return 0;
                }
                else return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns FHA_INI of the highest-numbered row whose estatus is 'OK', formatted as text. It
        /// returns "" when the table name is unknown, no row qualifies, or that FHA_INI is NULL.
        /// </summary>
        public string UltimaFechaDescarga()
        {
            try
            {
                string fechaDescarga = string.Empty;
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    var strBuild = new StringBuilder();
                    // There is no NUM_DOC > 0 filter here; because of the descending order, a
                    // deleted (negative) row is picked only when no positive 'OK' row exists.
                    strBuild.AppendLine("select top 1 FHA_INI from " + HeaderTableName + " where estatus='OK' order by NUM_DOC  desc");
                    DataTable dt = SqlHelper.ExecuteDatatable(strBuild.ToString(), ConnectionString);
                    if (dt.Rows.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(dt.Rows[0]["FHA_INI"].ToString()))
                            fechaDescarga = Convert.ToDateTime(dt.Rows[0]["FHA_INI"]).ToString("yyyy-MM-dd HH:mm:ss tt");
                        return fechaDescarga;
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                throw new Exception("UltimaFechaDescarga: "+ ex.Message);
            }
        }

        /// <summary>
        /// Returns a new list with one entry per detail row for the given NUM_DOC, or an empty list
        /// when there are none. Errors are rethrown with a "GetDetalle: " prefix on the message.
        /// </summary>
        public List<CLS_BitacoraDOFDETInfo> GetDetalle(int Id)
        {
            DataTable dt;
            string sql = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(this.DetailTableName))
                {
                    // sql is built only when the detail table name is known; otherwise the empty
                    // string from above is what gets executed.
                    sql = string.Format("SELECT * FROM {0} WHERE NUM_DOC={1}", DetailTableName, Id);
                }

                dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    List<CLS_BitacoraDOFDETInfo> result = new List<CLS_BitacoraDOFDETInfo>();
                    foreach (DataRow row in dt.Rows)
                    {
                        // GetDetailEntityObject returns null on any mapping error, so the list can
                        // hold null entries.
                        result.Add(this.GetDetailEntityObject(row));
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetDetalle: " + ex.Message);
            }
            return new List<CLS_BitacoraDOFDETInfo>();
        }

        /// <summary>
        /// The number column is read here as Num_Doc, while the header mapper reads NUM_DOC. Unlike
        /// the header mapper, any exception, including a missing column or a failed conversion, is
        /// swallowed and null is returned instead of throwing.
        /// </summary>
        public CLS_BitacoraDOFDETInfo GetDetailEntityObject(DataRow row)
        {
            try
            {
                CLS_BitacoraDOFDETInfo entity = new CLS_BitacoraDOFDETInfo();
                if (row["Num_Doc"] != DBNull.Value) entity.Id = Convert.ToInt32(row["Num_Doc"]);
                if (row["ArticuloLocal"] != DBNull.Value) entity.ArticuloLocal = row["ArticuloLocal"].ToString();
                if (row["TipoLocal"] != DBNull.Value) entity.TipoLocal = row["TipoLocal"].ToString();
                // TotalDescargados is read as a double, matching how Insert and Update send it as
                // Number text.
                if (row["TotalDescargados"] != DBNull.Value) entity.TotalDescargados = Convert.ToDouble(row["TotalDescargados"]);
                return entity;
            }
            catch
            {
                return null;
            }
        }
    }
}
