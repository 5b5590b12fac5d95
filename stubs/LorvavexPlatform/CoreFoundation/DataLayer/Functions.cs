// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer): writes a
// document (header row and optional detail rows) into a book. A new document takes the book's
// current folio (dbCONF_BLOQ.FOL_ACT) as its NUM_DOC and moves the folio on by one. Values come as
// text and are converted to each column's type in the current culture, the one the callers format
// them with; an unset date (before 1753, which SQL Server can't hold) is stored as NULL.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    public static class Functions
    {
        /// <returns>The NUM_DOC of the new document.</returns>
        public static int InsertinBook(string BookName, List<CLS_FieldValues> Fields, List<List<CLS_FieldValues>> Details, string ConnectionString)
        {
            string connection = Db.Book(ConnectionString);
            CLS_BookInfo book = OpenBook(BookName, connection, Details, out string detailTable);
            List<(string, object)> parameters = new List<(string, object)> { ("@CVE_BLOQ", book.Id), ("@USUARIO", User) };
            StringBuilder sql = new StringBuilder("SET XACT_ABORT ON; BEGIN TRAN; DECLARE @NUM_DOC INT;");
            sql.AppendLine("UPDATE dbCONF_BLOQ SET @NUM_DOC = FOL_ACT, FOL_ACT = FOL_ACT + 1 WHERE CVE_BLOQ = @CVE_BLOQ;");
            sql.AppendLine(Insert(connection, book.HeaderTableName, ", FHA_ALTA, USUARIO", ", GETDATE(), @USUARIO", Fields, parameters));
            foreach (List<CLS_FieldValues> row in Details ?? new List<List<CLS_FieldValues>>())
                sql.AppendLine(Insert(connection, detailTable, string.Empty, string.Empty, row, parameters));
            sql.AppendLine("COMMIT TRAN; SELECT @NUM_DOC;");
            return Db.Int(connection, sql.ToString(), parameters.ToArray());
        }

        /// <summary>Writes the fields into document Id; when Details is given, it replaces the document's detail rows.</summary>
        /// <returns>The number of header rows changed.</returns>
        public static int UpdateinBook(string BookName, List<CLS_FieldValues> Fields, List<List<CLS_FieldValues>> Details, long Id, string ConnectionString)
        {
            string connection = Db.Book(ConnectionString);
            CLS_BookInfo book = OpenBook(BookName, connection, Details, out string detailTable);
            List<(string, object)> parameters = new List<(string, object)> { ("@CVE_BLOQ", book.Id), ("@USUARIO", User), ("@NUM_DOC", Id) };
            DataColumnCollection columns = Columns(connection, book.HeaderTableName);
            StringBuilder sql = new StringBuilder("SET XACT_ABORT ON; BEGIN TRAN; DECLARE @ROWS INT;");
            sql.Append("UPDATE " + Db.Quote(book.HeaderTableName) + " SET ");
            foreach (CLS_FieldValues field in Fields)
                sql.Append(Db.Quote(field.FieldName) + " = " + Parameter(parameters, field, columns) + ", ");
            sql.AppendLine("FHA_CAMBIO = GETDATE(), ULTIMOUSR = @USUARIO WHERE NUM_DOC = @NUM_DOC; SET @ROWS = @@ROWCOUNT;");
            if (Details != null && detailTable.Length > 0)
            {
                sql.AppendLine("DELETE FROM " + Db.Quote(detailTable) + " WHERE NUM_DOC = @NUM_DOC;");
                foreach (List<CLS_FieldValues> row in Details)
                    sql.AppendLine(Insert(connection, detailTable, string.Empty, string.Empty, row, parameters));
            }
            sql.AppendLine("COMMIT TRAN; SELECT @ROWS;");
            return Db.Int(connection, sql.ToString(), parameters.ToArray());
        }

        private static string User
        {
            get { return GLOBAL.gUsuario?.Iniciales; }
        }

        private static CLS_BookInfo OpenBook(string BookName, string ConnectionString, List<List<CLS_FieldValues>> Details, out string DetailTable)
        {
            CLS_BookInfo book = new CLS_Book { ConnectionString = ConnectionString }.GetBook(BookName);
            if (book == null)
                throw new Exception(string.Format("No existe el libro {0}.", BookName));
            DetailTable = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetDetailTableName(BookName);
            if (Details != null && Details.Count > 0 && DetailTable.Length == 0)
                throw new Exception(string.Format("El libro {0} no tiene tabla de detalle.", BookName));
            return book;
        }

        private static string Insert(string ConnectionString, string Table, string ExtraColumns, string ExtraValues, List<CLS_FieldValues> Fields, List<(string, object)> Parameters)
        {
            DataColumnCollection columns = Columns(ConnectionString, Table);
            return string.Format("INSERT INTO {0} (CVE_BLOQ, NUM_DOC{1}{2}) VALUES (@CVE_BLOQ, @NUM_DOC{3}{4});",
                Db.Quote(Table), ExtraColumns, string.Concat(Fields.Select(f => ", " + Db.Quote(f.FieldName))),
                ExtraValues, string.Concat(Fields.Select(f => ", " + Parameter(Parameters, f, columns))));
        }

        private static DataColumnCollection Columns(string ConnectionString, string Table)
        {
            return Db.Table(ConnectionString, "SELECT TOP 0 * FROM " + Db.Quote(Table)).Columns;
        }

        /// <summary>Adds the field's value, converted to its column's type, and returns the parameter's name.</summary>
        private static string Parameter(List<(string, object)> Parameters, CLS_FieldValues Field, DataColumnCollection Columns)
        {
            string name = "@P" + Parameters.Count;
            DataColumn column = Columns[Field.FieldName];
            Parameters.Add((name, column == null ? Field.Value : ToColumnType(Field.Value, column.DataType)));
            return name;
        }

        private static object ToColumnType(string Value, Type Type)
        {
            if (Value == null) return DBNull.Value;
            if (Type == typeof(string)) return Value;
            if (Value.Trim().Length == 0) return DBNull.Value;
            bool isBool = bool.TryParse(Value, out bool flag);
            if (Type == typeof(bool)) return isBool ? flag : Value.Trim() != "0";
            if (isBool) Value = flag ? "1" : "0";
            if (Type == typeof(DateTime))
            {
                DateTime date = DateTime.Parse(Value, CultureInfo.CurrentCulture);
                return date < SqlDateTime.MinValue.Value ? (object)DBNull.Value : date;
            }
            return Convert.ChangeType(Value, Type, CultureInfo.CurrentCulture);
        }
    }
}
