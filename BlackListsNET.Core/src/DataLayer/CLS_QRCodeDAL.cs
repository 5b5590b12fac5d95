/*
 * Stores, updates and deletes QR code rows in an eBOOK header table, each row keyed by
 * ComprobanteId, ComprobanteBookId and Direction. Every method finds the table name by passing
 * BookName to CLS_MAESTRA.GetHeaderTableName, using this instance's ConnectionString, so that
 * property must hold a value before any call. QRCodeExists lets a caller choose between Insert and
 * Update. Insert takes the next folio from the dbconf_bloq counter and advances it in the same
 * batch, while Update rewrites the row and returns the folio it already has. DeleteQRCode removes
 * rows and may move that counter back by one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    public class CLS_QRCodeDAL
    {
        // Declare a bok Id for the QR Code - It is required to obtain the current folio
        public const string BookName = "eFact_QRCode";

        // Procedimiento Almacenado que obtiene la información del QRCode
        public const string SPComprobanteQRCode = "usp_RPT_GetComprobanteQRCode";

        /// <summary>
        /// Public and settable, so a caller can replace the value taken from global configuration
        /// after construction.
        /// </summary>
        public string ConnectionString { get; set; }

        #region Constructores

        /// <summary>
        /// Assigns the connection string only when the global system connection string is
        /// non-empty; otherwise ConnectionString stays unset until a caller assigns it.
        /// </summary>
        public CLS_QRCodeDAL()
        {
            // Verificar si se debe usar una cadena de conexión diferente
            if (!string.IsNullOrEmpty(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Consulta si ya existe el código de barras en la tabla
        /// </summary>
        public bool QRCodeExists(int ComprobanteId, int ComprobanteBookId, CLS_Enums_Info.eCFDDirection Direction)
        {
            try
            {
                string TableName = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA { ConnectionString = this.ConnectionString }.GetHeaderTableName(BookName);
                // The batch returns a single 0 or 1. For example, ComprobanteId 15,
                // ComprobanteBookId 3 and a Direction whose enum value is 1 become
                // "…ComprobanteId=15 and ComprobanteBookId=3 and Direction=1…" in the SQL text,
                // and a matching row yields 1, so the method returns true.
                if (Convert.ToInt32(SqlHelper.ExecuteScalar(string.Format("if exists(select num_doc from {0} where ComprobanteId={1} and ComprobanteBookId={2} and Direction={3}) select 1; else select 0;", TableName, ComprobanteId, ComprobanteBookId, Convert.ToInt32(Direction)), this.ConnectionString)) == 1)
                {
                    //Ya existe el QR en el book... actualizar
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Only the inner message is kept, prefixed with the class and method name.
                throw new Exception("CLS_QRCodeDAO.QRCodeExists: " + ex.Message);
            }
        }

        /// <summary>
        /// Inserta un registro en la tabla.
        /// Devuelve el folio de Codigo de Barras
        /// </summary>
        /// <param name="QRCodeInfo">Objeto que se quiere insertar</param>
        /// <returns></returns>
        public int Insert(CLS_QRCodeInfo QRCodeInfo)
        {
            StringBuilder Sql = new StringBuilder();
            SqlConnection Connection = null;
            SqlCommand commandInsert = null;
            int CodigoBarras = 0;


            try
            {
                if (QRCodeInfo == null)
                {
                    throw new Exception("No recibí el objeto QRCodeInfo");
                }

                LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA Maestra = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA() { ConnectionString = this.ConnectionString };

                string TableName = Maestra.GetHeaderTableName(BookName);

                if (string.IsNullOrEmpty(TableName))
                {
                    throw new Exception("No fue posible encontrar la tabla de encabezado del book " + TableName);
                }

                // Falls back to a fixed value when there is no global user or the user's initials
                // are blank, so the Usuario column always gets a value.
                string Iniciales = "LORVAVEX";
                if (PROCNASA.GLOBAL.gUsuario != null && !string.IsNullOrEmpty(LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales))
                {
                    Iniciales = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales;
                }

                Connection = new SqlConnection(this.ConnectionString);
                Connection.Open();

                commandInsert = new SqlCommand();
                commandInsert.Connection = Connection;
                commandInsert.CommandType = CommandType.Text;

                Sql.AppendLine("declare @NextFolio int;");
                Sql.AppendLine("declare @Cve_bloq int;");

                Sql.AppendLine("begin tran");
                // The updlock and holdlock hints keep the dbconf_bloq row locked until the
                // transaction ends, so two concurrent inserts cannot read the same fol_act. For
                // example, with fol_act at 41 the new row gets Num_doc 41, fol_act becomes 42, and
                // the batch returns 41.
                Sql.AppendLine(string.Format("select @NextFolio = fol_act, @Cve_bloq = cve_bloq from dbconf_bloq with (updlock, holdlock) where des_bloq = '{0}' and estatus = 'A';", BookName));
                Sql.AppendLine("if @@error > 0 rollback tran;");
                Sql.AppendLine("insert into " + TableName + " (Cve_bloq, Num_doc, Fha_alta, Usuario,ComprobanteBookId, ComprobanteId, Direction, QRCode) values (@Cve_bloq, @NextFolio, getdate(), @Usuario, @ComprobanteBookId, @ComprobanteId, @Direction, @QRCode)");
                Sql.AppendLine("if @@error > 0 rollback tran;");
                Sql.AppendLine("update dbconf_bloq set fol_act = @NextFolio + 1 where cve_bloq = @Cve_bloq;");
                Sql.AppendLine("if @@error > 0 rollback tran;");
                Sql.AppendLine("commit tran");
                // This is the only statement in the batch that returns a result set, because the
                // variable assignment, the insert and the counter update return no rows, so
                // ExecuteScalar reads this value.
                Sql.AppendLine("select @NextFolio;");

                commandInsert.CommandText = Sql.ToString();

                // Row values go in as parameters. Only the table name and BookName are formatted
                // into the SQL text.
                commandInsert.Parameters.AddWithValue("@Usuario", Iniciales);
                commandInsert.Parameters.AddWithValue("@ComprobanteBookId", QRCodeInfo.ComprobanteBookId);
                commandInsert.Parameters.AddWithValue("@ComprobanteId", QRCodeInfo.ComprobanteId);
                commandInsert.Parameters.AddWithValue("@Direction", Convert.ToInt32(QRCodeInfo.Direction));
                commandInsert.Parameters.AddWithValue("@QRCode", QRCodeInfo.QRCode);

                try
                {
                    // The direct cast needs an int result, which @NextFolio is declared as.
                    CodigoBarras = (int)commandInsert.ExecuteScalar(); // Obtener el folio asignado
                }
                catch (Exception ex)
                {
                    // Appends the full batch text to the message so that the failing SQL can be
                    // seen together with the error.
                    throw new Exception(ex.Message + Environment.NewLine + "Al intentar ejecutar: " + Sql.ToString());
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_QRCodeDAO.Insert: " + ex.Message);
            }
            finally
            {
                // Runs on success and on failure: the connection is closed, then the command and
                // the connection are disposed.
                if (Connection != null)
                {
                    Connection.Close();
                }
                if (commandInsert != null)
                {
                    commandInsert.Dispose();
                }
                if (Connection != null)
                {
                    Connection.Dispose();
                }
            }
            return CodigoBarras;
        }

        public int Update(CLS_QRCodeInfo QRCodeInfo)
        {
            SqlConnection Connection = null;
            SqlCommand commandUpdate = null;
            int NextFolio = 0;

            try
            {
                string TableName = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);

                if (string.IsNullOrEmpty(TableName))
                {
                    throw new Exception(string.Format("No fue posible encontrar la tabla de encabezado del book {0}", TableName));
                }

                Connection = new SqlConnection(this.ConnectionString);
                Connection.Open();

                commandUpdate = new SqlCommand();
                commandUpdate.Connection = Connection;
                commandUpdate.CommandType = CommandType.Text;
                // FHA_CAMBIO gets the local time as invariant-culture text in "yyyyMMdd HH:mm:ss"
                // form. The SET writes the key columns back with the same values used in the
                // WHERE. The trailing select returns the matched row's num_doc, which becomes the
                // method's result.
                commandUpdate.CommandText = string.Format("UPDATE {0} SET FHA_CAMBIO = '{1}', ComprobanteBookId = @ComprobanteBookId, ComprobanteId = @ComprobanteId, Direction = @Direction, QRCode = @QRCode WHERE ComprobanteId = @ComprobanteId and ComprobanteBookId = @ComprobanteBookId and Direction = @Direction; select num_doc from {0} WHERE ComprobanteId = @ComprobanteId and ComprobanteBookId = @ComprobanteBookId and Direction = @Direction",
                                                       TableName, DateTime.Now.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture));

                // Each parameter is declared with an explicit SQL type and a source column name,
                // then given its value separately below. QRCode is declared as VarBinary with the
                // largest possible size.
                commandUpdate.Parameters.Add(new SqlParameter("@ComprobanteBookId", SqlDbType.Float, 50, "ComprobanteBookId"));
                commandUpdate.Parameters.Add(new SqlParameter("@ComprobanteId", SqlDbType.Float, 50, "ComprobanteId"));
                commandUpdate.Parameters.Add(new SqlParameter("@Direction", SqlDbType.Float, 50, "Direction"));
                commandUpdate.Parameters.Add(new SqlParameter("@QRCode", SqlDbType.VarBinary, Int32.MaxValue, "QRCode"));

                // These assignments set the value of each parameter declared just above.
                commandUpdate.Parameters["@ComprobanteBookId"].Value = QRCodeInfo.ComprobanteBookId;
                commandUpdate.Parameters["@ComprobanteId"].Value = QRCodeInfo.ComprobanteId;
                commandUpdate.Parameters["@Direction"].Value = Convert.ToInt32(QRCodeInfo.Direction);
                commandUpdate.Parameters["@QRCode"].Value = QRCodeInfo.QRCode;

                // If no row matches, the select returns no rows and ExecuteScalar gives null.
                // Casting null to int throws, and the catch below wraps that exception.
                NextFolio = (int)commandUpdate.ExecuteScalar();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_QRCodeDAO.Update: " + ex.Message);
            }
            finally
            {
                if (Connection != null)
                {
                    Connection.Close();
                }
                if (commandUpdate != null)
                {
                    commandUpdate.Dispose();
                }
                if (Connection != null)
                {
                    Connection.Dispose();
                }
            }

            return NextFolio;
        }

        /// <summary>
        /// Returns 1 when the batch runs and 0 when any exception occurs, including failure to find
        /// the table. A run that deletes no rows still returns 1.
        /// </summary>
        public int DeleteQRCode(int BookId, int Id)
        {
            try
            {
                // Rows are matched on ComprobanteId and ComprobanteBookId only, so rows for every
                // Direction of that voucher are deleted.
                string TableName = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
                StringBuilder SQL = new StringBuilder();

                // The table variable collects the num_doc of each deleted row through the OUTPUT
                // clause, so the counter update in the same batch can check them.
                SQL.AppendLine("declare @Deleted table (num_doc int);");
                SQL.AppendLine(string.Format("Delete from {0} output deleted.num_doc into @Deleted where ComprobanteId = {1} and comprobanteBookId = {2}", TableName, Id, BookId));
                // Moves the folio counter back by one after the delete, only when a deleted row
                // held the latest folio.
                SQL.AppendLine("Update dbconf_bloq set Fol_Act = (Fol_Act - 1) where des_bloq = 'eFact_QRCode' and exists(select 1 from @Deleted d where d.num_doc = dbconf_bloq.Fol_Act - 1) ");

                // For example, with Fol_Act at 42 the last folio issued is 41. Deleting the row
                // with num_doc 41 sets Fol_Act to 41, so the next Insert reuses folio 41. Deleting
                // the row with num_doc 30 leaves Fol_Act at 42.
                SqlHelper.ExecuteNonQuery(SQL.ToString(), ConnectionString);

                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        #endregion
    }
}
