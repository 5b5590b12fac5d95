/*
 * Reads, inserts, links and soft-deletes records of the Digitalizador_Articulo69 book, and widens
 * two of its text columns. Every operation first resolves the book's physical table through
 * GetHeaderTableName, which throws when the book does not exist. Reads and the delete run
 * parameterised SqlClient commands directly; insert and update go through the platform book
 * functions with CLS_FieldValues lists. The business layer stores a document in three steps:
 * Insert creates the record, the file is saved as an attachment under the new Id, then
 * UpdateFileDataId writes that Id into FileDataId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Digitalizador;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    /// <summary>
    /// Acceso al book Digitalizador_Articulo69: los documentos digitalizados de un RFC (el archivo
    /// se guarda como adjunto de la plataforma; el registro lleva su FileDataId).
    /// </summary>
    public class CLS_Digitalizador_DAL
    {
        public const string BookName = "Digitalizador_Articulo69";

        /// <summary>
        /// Set from CONFIG.SystemConnectionString when that is non-empty; otherwise it stays null
        /// until assigned.
        /// </summary>
        public string ConnectionString { get; set; }

        public CLS_Digitalizador_DAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
                ConnectionString = CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// A missing book is an error here, with a message asking to run the table verification.
        /// </summary>
        private string GetHeaderTableName()
        {
            string HeaderTableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrEmpty(HeaderTableName))
                throw new Exception("No existe el book " + BookName + "; ejecute la verificación de tablas.");
            return HeaderTableName;
        }

        /// <summary>
        /// El documento con ese Id, o null si no existe.
        /// </summary>
        public CLS_Digitalizador_Info GetEntityObject(int Id)
        {
            try
            {
                // The adapter opens and closes the connection itself. There is no NUM_DOC > 0
                // filter, but a deleted document still can't be found by its Id: after Delete,
                // document 12 has NUM_DOC -12, so asking for 12 returns no row and null.
                DataTable dt = new DataTable();
                using (SqlConnection Connection = new SqlConnection(ConnectionString))
                using (SqlCommand Command = new SqlCommand(string.Format("SELECT * FROM {0} WHERE NUM_DOC = @Id", GetHeaderTableName()), Connection))
                {
                    Command.Parameters.AddWithValue("@Id", Id);
                    new SqlDataAdapter(Command).Fill(dt);
                }
                if (dt.Rows.Count == 0)
                    return null;

                DataRow row = dt.Rows[0];
                CLS_Digitalizador_Info Info = new CLS_Digitalizador_Info();
                Info.Id = Convert.ToInt32(row[CLS_Digitalizador_Info.FielNames.Id]);
                Info.Descripcion = Convert.ToString(row[CLS_Digitalizador_Info.FielNames.Descripcion]);
                Info.FileFullName = Convert.ToString(row[CLS_Digitalizador_Info.FielNames.FileFullName]);
                Info.FileSizeDoc = Convert.ToString(row[CLS_Digitalizador_Info.FielNames.FileSizeDoc]);
                Info.RFC = Convert.ToString(row[CLS_Digitalizador_Info.FielNames.RFC]);
                Info.Observaciones = Convert.ToString(row[CLS_Digitalizador_Info.FielNames.Observaciones]);
                Info.FileName = Convert.ToString(row[CLS_Digitalizador_Info.FielNames.FileName]);
                Info.FileType = Convert.ToString(row[CLS_Digitalizador_Info.FielNames.FileType]);
                Info.Llave = Convert.ToString(row[CLS_Digitalizador_Info.FielNames.Llave]);
                // These numeric columns may be NULL; they are read only when present, otherwise
                // the Info keeps its starting values.
                if (row[CLS_Digitalizador_Info.FielNames.FileDataId] != DBNull.Value)
                    Info.FileDataId = Convert.ToInt32(row[CLS_Digitalizador_Info.FielNames.FileDataId]);
                if (row[CLS_Digitalizador_Info.FielNames.TipoArticulo] != DBNull.Value)
                    Info.TipoArticulo = Convert.ToInt32(row[CLS_Digitalizador_Info.FielNames.TipoArticulo]);
                if (row[CLS_Digitalizador_Info.FielNames.DocId] != DBNull.Value)
                    Info.DocId = Convert.ToInt32(row[CLS_Digitalizador_Info.FielNames.DocId]);
                if (row[CLS_Digitalizador_Info.FielNames.BookId] != DBNull.Value)
                    Info.BookId = Convert.ToInt32(row[CLS_Digitalizador_Info.FielNames.BookId]);
                return Info;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Digitalizador_DAL.GetEntityObject: " + ex.Message);
            }
        }

        /// <summary>
        /// Los documentos del RFC para el proveedor o cliente (book y documento) y el artículo dados.
        /// </summary>
        public DataTable GetDocumentosDigitalizados(string RFC, int BookId, int DocId, CLS_Enums_Info.ArticleType Articulo)
        {
            try
            {
                DataTable dt = new DataTable();
                using (SqlConnection Connection = new SqlConnection(ConnectionString))
                using (SqlCommand Command = new SqlCommand(string.Format("SELECT NUM_DOC, RFC, Descripcion, FileName, FileType, FileSizeDoc, Observaciones, FHA_ALTA, USUARIO FROM {0} WHERE NUM_DOC > 0 AND RFC = @RFC AND BookId = @BookId AND DocId = @DocId AND TipoArticulo = @TipoArticulo ORDER BY NUM_DOC", GetHeaderTableName()), Connection))
                {
                    // A null RFC is sent as an empty string, so it matches only rows whose RFC is
                    // empty.
                    Command.Parameters.AddWithValue("@RFC", RFC ?? string.Empty);
                    Command.Parameters.AddWithValue("@BookId", BookId);
                    Command.Parameters.AddWithValue("@DocId", DocId);
                    // The article is sent as its underlying integer, the same number Insert stores
                    // in TipoArticulo.
                    Command.Parameters.AddWithValue("@TipoArticulo", Convert.ToInt32(Articulo));
                    new SqlDataAdapter(Command).Fill(dt);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Digitalizador_DAL.GetDocumentosDigitalizados: " + ex.Message);
            }
        }

        /// <summary>
        /// Inserta el documento; devuelve su Id (NUM_DOC).
        /// </summary>
        public int Insert(CLS_Digitalizador_Info Info)
        {
            // Text fields are passed without a field type; numeric ones go as decimal text with
            // the Numeric type.
            List<CLS_FieldValues> values = new List<CLS_FieldValues>();
            values.Add(new CLS_FieldValues(CLS_Digitalizador_Info.FielNames.Descripcion, Info.Descripcion));
            values.Add(new CLS_FieldValues(CLS_Digitalizador_Info.FielNames.FileFullName, Info.FileFullName));
            values.Add(new CLS_FieldValues(CLS_Digitalizador_Info.FielNames.FileSizeDoc, Info.FileSizeDoc));
            // At this point FileDataId is whatever Info already holds; the business layer writes
            // the real link afterwards with UpdateFileDataId.
            values.Add(new CLS_FieldValues(CLS_Digitalizador_Info.FielNames.FileDataId, Info.FileDataId.ToString(), ModEnums.FieldType.Numeric));
            values.Add(new CLS_FieldValues(CLS_Digitalizador_Info.FielNames.RFC, Info.RFC));
            values.Add(new CLS_FieldValues(CLS_Digitalizador_Info.FielNames.TipoArticulo, Info.TipoArticulo.ToString(), ModEnums.FieldType.Numeric));
            values.Add(new CLS_FieldValues(CLS_Digitalizador_Info.FielNames.Observaciones, Info.Observaciones));
            values.Add(new CLS_FieldValues(CLS_Digitalizador_Info.FielNames.DocId, Info.DocId.ToString(), ModEnums.FieldType.Numeric));
            values.Add(new CLS_FieldValues(CLS_Digitalizador_Info.FielNames.BookId, Info.BookId.ToString(), ModEnums.FieldType.Numeric));
            values.Add(new CLS_FieldValues(CLS_Digitalizador_Info.FielNames.FileName, Info.FileName));
            values.Add(new CLS_FieldValues(CLS_Digitalizador_Info.FielNames.FileType, Info.FileType));
            values.Add(new CLS_FieldValues(CLS_Digitalizador_Info.FielNames.Llave, Info.Llave));
            // The business layer uses the returned value as the new document Id and as the
            // attachment key.
            return Functions.InsertinBook(BookName, values, null, ConnectionString);
        }

        /// <summary>
        /// Liga el documento con su archivo adjunto.
        /// </summary>
        public int UpdateFileDataId(int Id, int FileDataId)
        {
            List<CLS_FieldValues> values = new List<CLS_FieldValues>();
            // Only FileDataId is sent; CLS_Digitalizador_BAL passes the document's own Id here,
            // because the attachment is saved under that Id.
            values.Add(new CLS_FieldValues(CLS_Digitalizador_Info.FielNames.FileDataId, FileDataId.ToString(), ModEnums.FieldType.Numeric));
            return Functions.UpdateinBook(BookName, values, null, Id, ConnectionString);
        }

        /// <summary>
        /// Borrado lógico: NUM_DOC se vuelve negativo, como en los demás books del módulo.
        /// </summary>
        public int Delete(int Id)
        {
            // Multiplying by -1 turns 12 into -12; because the WHERE matches only the positive Id,
            // a second call with 12 affects 0 rows and does not flip it back. Exceptions are not
            // wrapped here.
            using (SqlConnection Connection = new SqlConnection(ConnectionString))
            using (SqlCommand Command = new SqlCommand(string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = @Id", GetHeaderTableName()), Connection))
            {
                Command.Parameters.AddWithValue("@Id", Id);
                // ExecuteNonQuery needs an open connection, unlike the adapter fills above.
                Connection.Open();
                // Returns the number of rows affected, 0 when the Id is not a live document.
                return Command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Amplía a nvarchar(MAX) la descripción y las observaciones de la tabla del book.
        /// </summary>
        public int AlterBook()
        {
            try
            {
                string HeaderTableName = GetHeaderTableName();
                StringBuilder Script = new StringBuilder();
                // The OBJECT_ID guard runs both ALTERs only if the table exists; running the
                // script again just reapplies the same column type.
                Script.AppendLine("IF OBJECT_ID('" + HeaderTableName + "') IS NOT NULL");
                Script.AppendLine("BEGIN");
                Script.AppendLine("\tALTER TABLE " + HeaderTableName + " ALTER COLUMN Descripcion nvarchar(MAX)");
                Script.AppendLine("\tALTER TABLE " + HeaderTableName + " ALTER COLUMN Observaciones nvarchar(MAX)");
                Script.AppendLine("END");
                return SqlHelper.ExecuteNonQuery(Script.ToString(), ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Digitalizador_DAL.AlterBook: " + ex.Message);
            }
        }
    }
}
