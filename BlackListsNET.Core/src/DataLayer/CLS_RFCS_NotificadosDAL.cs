#region Directivas

using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using static LORVAVEX.PROCNASA.GLOBAL;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

#endregion

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
	internal class CLS_RFCS_NotificadosDAL
	{

		/// <summary>
		/// Nombre del catálogo asociado a la entidad.
		/// </summary>
        public const string BookName = "RFCS_Notificados_LN";
        //Temporales
        public const string TMPSAT69 = "#TMPA69";
        public const string TMPSAT69B = "#TMPA69B";
        public const string TMPDOF69B = "#TMP_DOF69B";
        public const string TMPNOT69B = "#TMP_NOT69B";

        private CLS_MAESTRA MaestraDal;

        /// <summary>
        /// Propiedad para mantener la cadena de conexión con la base de
        /// datos en la cual se realizará la operación.
        /// </summary>
        public string ConnectionString { get; set; }

        public string HeaderTableName = string.Empty;

		/// <summary>
		/// Constructor por omisión
		/// </summary>
        public CLS_RFCS_NotificadosDAL()
		{
			// Se establece la cadena de conexión por omisión
            if (!String.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;

                MaestraDal = new CLS_MAESTRA { ConnectionString = ConnectionString };

                // The physical table name is looked up from the catalog name. If no connection
                // string is configured, it stays empty, and Insert and Update return 0 while
                // GetEntityObject returns null.
                HeaderTableName = MaestraDal.GetHeaderTableName(CLS_RFCS_NotificadosDAL.BookName);
            }
		}
        
        #region Métodos

        #region GetEntityObject

        /// <summary>
        /// Método utilizado para obtener los datos de un registro 
        /// específico.
        /// </summary>
        /// <param name="Id">Id del registro que se obtendrá de la tabla de la base de datos..</param>
        /// <returns>Entidad con los datos extraidos de la base de datos.</returns>
        public CLS_RFCS_NotificadosInfo GetEntityObject(int Id)
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Id is an int, so formatting it into the SQL cannot inject text.
                    DataTable dt = SqlHelper.ExecuteDatatable(String.Format(
                                                       "SELECT * FROM {0} WHERE NUM_DOC = {1};",
                                                       HeaderTableName,
                                                       Id),
                                       ConnectionString);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Only the first row is used; NUM_DOC is expected to identify one record.
                        return GetEntityObject(dt.Rows[0]);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                // The original exception is replaced, so callers get only its message prefixed
                // with the method name and lose the stack trace.
                throw new Exception(String.Concat("CLS_RFCS_NotificadosDAL.GetEntityObject: ", ex.Message));
            }
        }

        /// <summary>
        /// Método utilizado para obtener los datos de un registro 
        /// específico.
        /// </summary>
        /// <param name="row">Renglón del objeto DataRow con los datos de la una tabla de la base de datos</param>
        /// <returns>Entidad con los datos extraidos de la base de datos.</returns>
        private CLS_RFCS_NotificadosInfo GetEntityObject(DataRow row)
        {
            try
            {
                if (row != null)
                {
                    CLS_RFCS_NotificadosInfo NotificacionLN = new CLS_RFCS_NotificadosInfo();

                    // Each column is checked against DBNull, so a NULL column leaves the entity
                    // property at its default value.
                    if (row["NUM_DOC"] != DBNull.Value)
                    {
                        NotificacionLN.Id = Convert.ToInt32(row["NUM_DOC"]);
                    }
                    if (row["FHA_Alta_RFC"] != DBNull.Value)
                    {
                        NotificacionLN.FHA_Alta_RFC = Convert.ToDateTime(row["FHA_Alta_RFC"]); ;
                    }

                    if (row["RFC"] != DBNull.Value)
                    {
                        NotificacionLN.RFC = row["RFC"].ToString();
                    }
                    if (row["Tipo"] != DBNull.Value)
                    {
                        NotificacionLN.Tipo = row["Tipo"].ToString();
                    }
                    if (row["Articulo"] != DBNull.Value)
                    {
                        NotificacionLN.Articulo = row["Articulo"].ToString();
                    }
                    if (row["DocumentoId"] != DBNull.Value)
                    {
                        // The value goes through ToString before Convert.ToInt32, so a non-numeric
                        // text value throws a FormatException here.
                        NotificacionLN.DocumentoId = Convert.ToInt32(row["DocumentoId"].ToString());
                    }
                    if (row["Notificado"] != DBNull.Value)
                    {
                        NotificacionLN.Notificado = Convert.ToBoolean(row["Notificado"]);
                    }
                    return NotificacionLN;
                }
                // This reaches the catch below and is rethrown as a plain Exception carrying only
                // this text.
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");

            }
            catch (Exception ex)
            {
                throw new Exception(String.Concat("CLS_RFCS_NotificadosDAL.GetEntityObject: ", ex.Message));
            }
        }

        #endregion

        /// <summary>
        /// Inserta un registro cn la base de datos.
        /// </summary>
        /// <param name="NotificacionLN">Objeto de entidad a insertar en la base de datos.</param>
        /// <returns>
        /// Resultado de la inserción; 0 cuando la entidad es nula o no
        /// existe la tabla del catálogo.
        /// </returns>
        public int Insert(CLS_RFCS_NotificadosInfo NotificacionLN)
        {
            try
            {
                if (NotificacionLN != null)
                {
                  List<CLS_FieldValues> values = new List<CLS_FieldValues>
                    {   
                        new CLS_FieldValues("FHA_Alta_RFC", NotificacionLN.FHA_Alta_RFC.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.DateType),
                        new CLS_FieldValues("RFC", NotificacionLN.RFC),
                        new CLS_FieldValues("Tipo", NotificacionLN.Tipo),
                        new CLS_FieldValues("Articulo", NotificacionLN.Articulo),
                        new CLS_FieldValues("DocumentoId", NotificacionLN.DocumentoId.ToString().Trim(), ModEnums.FieldType.NumericType),
                        new CLS_FieldValues("Notificado", (NotificacionLN.Notificado? 1 : 0).ToString(), ModEnums.FieldType.NumericType),

                    };
                    
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // The list holds column names and values only; NUM_DOC is not included
                        // here.
                        return Functions.InsertinBook(BookName, values,
                                                                  null,
                                                                  ConnectionString);
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(String.Concat("CLS_RFCS_NotificadosDAL.Insert: ", ex.Message));
            }
        }

        /// <summary>
        /// Este método se utiliza para actualizar los datos de un registro 
        /// existente en la base de datos.
        /// </summary>
        /// <param name="NotificacionLN">Objeto de entidad con los datos de un registro existente a actualizar en la base de datos.</param>
        /// <returns>
        /// Resultado de la actualización; 0 cuando la entidad es nula o no
        /// existe la tabla del catálogo.
        /// </returns>
        public int Update(CLS_RFCS_NotificadosInfo NotificacionLN)
        {
            try
            {
                if (NotificacionLN != null)
                {
                    List<CLS_FieldValues> values = new List<CLS_FieldValues>
                    {   
                        new CLS_FieldValues("FHA_Alta_RFC", NotificacionLN.FHA_Alta_RFC.ToString("yyyy-MM-dd HH:mm:ss"), ModEnums.FieldType.DateType),
                        new CLS_FieldValues("RFC", NotificacionLN.RFC),
                        new CLS_FieldValues("Tipo", NotificacionLN.Tipo),
                        new CLS_FieldValues("Articulo", NotificacionLN.Articulo),
                        new CLS_FieldValues("DocumentoId", NotificacionLN.DocumentoId.ToString().Trim(), ModEnums.FieldType.NumericType),
                        new CLS_FieldValues("Notificado", (NotificacionLN.Notificado? 1 : 0).ToString(), ModEnums.FieldType.NumericType),
                    };
                    
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, values,
                                                                  null,
                                                                  NotificacionLN.Id,
                                                                  ConnectionString);
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(String.Concat("CLS_RFCS_NotificadosDAL.Update: ", ex.Message));
            }
        }

        /// <summary>
        /// Este método se utiliza para eliminar un registro de la base de datos.
        /// </summary>
        /// <param name="Id">Parámetro el cual indica el Id del registro que se eliminaŕa de la base de datos.</param>
        /// <returns>
        /// Resultado devuelto por la ejecución de la eliminación.
        /// </returns>
        public int Delete(int Id)
        {
            try
            {

                // Deletion is soft: negating NUM_DOC hides the row from GetEntityObject and
                // UptadeStatusNot while keeping its data. For example, 42 becomes -42. Calling
                // this again with -42 would turn it back to 42.
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(String.Format(
                                                   "UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ",
                                                   HeaderTableName,
                                                   Id),
                                   ConnectionString));
            }
            catch (Exception ex)
            {
                throw new Exception(String.Concat("CLS_RFCS_NotificadosDAL.Delete: ", ex.Message));
            }

        }

        public void UptadeStatusNot(string TableNameTMP, string Articulo, ref SqlConnection Connection)
        {
            try
            {
                StringBuilder querySql = new StringBuilder();
                // Doubling single quotes keeps the article text inside its SQL literal; a null
                // article becomes an empty string, so it then matches only rows whose Articulo is
                // empty.
                string articuloSql = (Articulo ?? string.Empty).Replace("'", "''");

                querySql.AppendLine("UPDATE N SET N. Notificado = 1  FROM " + HeaderTableName + " N");
                // COLLATE DATABASE_DEFAULT on both sides is needed because the # temporary table
                // lives in tempdb and may carry a different collation than this table; without it
                // the comparison can fail with a collation conflict.
                querySql.AppendLine("INNER JOIN " + TableNameTMP + " A ON N.RFC COLLATE DATABASE_DEFAULT = A.RFC COLLATE DATABASE_DEFAULT AND N.TIPO COLLATE DATABASE_DEFAULT = A.TIPO COLLATE DATABASE_DEFAULT AND N.Articulo " + "='" + articuloSql + "'");
                // NUM_DOC > 0 leaves soft-deleted rows untouched, since Delete marks a row by
                // making its NUM_DOC negative.
                querySql.AppendLine("WHERE N.RFC COLLATE DATABASE_DEFAULT = A.RFC COLLATE DATABASE_DEFAULT AND N.TIPO COLLATE DATABASE_DEFAULT = A.TIPO COLLATE DATABASE_DEFAULT AND N.Articulo " + "='" + articuloSql + "' AND N.NUM_DOC >0");
                // Runs on the caller's open connection, which a # temporary table requires,
                // because it is visible only to the session that created it. The timeout argument
                // of 999 allows long joins against large lists.
                SqlHelper.ExecuteDatatable(querySql.ToString(), Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Concat("CLS_FuncionesDAL.UptadeStatusNot: ", ex.Message));
            }
        }

        #endregion
    }
}
