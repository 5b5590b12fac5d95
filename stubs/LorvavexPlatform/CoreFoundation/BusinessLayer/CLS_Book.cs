// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer): the
// books of the book database. A book is a row of dbCONF_BLOQ (name, folio counter) with its tables
// in dbMAESTRA: a header table with the platform's columns (CVE_ENC, CVE_BLOQ, NUM_DOC, FHA_ALTA,
// FHA_CAMBIO, USUARIO, ULTIMOUSR) plus the template's 'E' fields, and, when the template has 'D'
// fields, a detail table (CVE_DET, CVE_BLOQ, NUM_DOC plus those fields) named header + "_DET".
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer
{
    public class CLS_Book
    {
        private static readonly string[] HeaderColumns = { "CVE_ENC NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY", "CVE_BLOQ INT NULL", "NUM_DOC NUMERIC(18,0) NULL", "FHA_ALTA DATETIME NOT NULL DEFAULT GETDATE()", "FHA_CAMBIO DATETIME NULL", "USUARIO VARCHAR(50) NULL", "ULTIMOUSR VARCHAR(50) NULL" };
        private static readonly string[] DetailColumns = { "CVE_DET NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY", "CVE_BLOQ INT NULL", "NUM_DOC NUMERIC(18,0) NULL" };

        /// <summary>Book database; GLOBAL.CONFIG.SystemConnectionString when not set.</summary>
        public string ConnectionString { get; set; }

        /// <summary>The active book of that name, or null when there is none.</summary>
        public CLS_BookInfo GetBook(string BookName)
        {
            DataRow row = Db.Row(Db.Book(ConnectionString),
                "SELECT B.CVE_BLOQ, B.DES_BLOQ, B.DESCRIPCION, B.FOL_INI, B.FOL_ACT, B.MODULO, B.USUARIO, M.TAB_ENC FROM dbCONF_BLOQ B LEFT JOIN dbMAESTRA M ON M.CVE_BLOQ = B.CVE_BLOQ WHERE B.DES_BLOQ = @Book AND B.ESTATUS = 'A'",
                ("@Book", BookName));
            if (row == null) return null;
            return new CLS_BookInfo
            {
                Id = Db.Get<int>(row, "CVE_BLOQ"),
                Name = Db.Get<string>(row, "DES_BLOQ"),
                Description = Db.Get<string>(row, "DESCRIPCION"),
                InitialFolio = Db.Get<int>(row, "FOL_INI"),
                ActualFolio = Db.Get<int>(row, "FOL_ACT"),
                ModuleName = Db.Get<string>(row, "MODULO"),
                IsForModule = !row.IsNull("MODULO"),
                LastUser = Db.Get<string>(row, "USUARIO"),
                HeaderTableName = Db.Get<string>(row, "TAB_ENC")
            };
        }

        /// <summary>
        /// Registers the book when it is new and creates its tables, or adds the template's missing
        /// columns to them. Existing columns are never changed or dropped.
        /// </summary>
        /// <param name="AuthorizeRotations">Left false: no destructive change is ever made.</param>
        /// <returns>The book's id (CVE_BLOQ).</returns>
        public int VerifyBookStruct(CLS_BookInfo Book, CLS_Template Template, ref bool AuthorizeRotations)
        {
            string connection = Db.Book(ConnectionString);
            List<CLS_Template_Fields> fields = Template?.Fields ?? new List<CLS_Template_Fields>();
            bool hasDetail = fields.Any(f => f.SectionType == 'D');
            CLS_BookInfo stored = GetBook(Book.Name);
            int id;
            string header;
            if (stored == null)
            {
                header = string.IsNullOrEmpty(Book.HeaderTableName) ? Book.Name : Book.HeaderTableName;
                id = Db.Int(connection,
                    "INSERT INTO dbCONF_BLOQ (DES_BLOQ, DESCRIPCION, ESTATUS, FOL_INI, FOL_ACT, MODULO, USUARIO) VALUES (@Name, @Description, 'A', @Initial, @Actual, @Module, @User);" +
                    "DECLARE @Id INT = SCOPE_IDENTITY(); INSERT INTO dbMAESTRA (CVE_BLOQ, TAB_ENC) VALUES (@Id, @Header); SELECT @Id;",
                    ("@Name", Book.Name), ("@Description", Book.Description), ("@Initial", Math.Max(Book.InitialFolio, 1)),
                    ("@Actual", Math.Max(Book.ActualFolio, 1)), ("@Module", Book.ModuleName), ("@User", Book.LastUser), ("@Header", header));
            }
            else
            {
                id = stored.Id;
                header = stored.HeaderTableName;
                Db.Execute(connection, "UPDATE dbCONF_BLOQ SET MODULO = ISNULL(@Module, MODULO) WHERE CVE_BLOQ = @Id", ("@Module", Book.ModuleName), ("@Id", id));
            }
            VerifyTable(connection, header, HeaderColumns, fields.Where(f => f.SectionType != 'D'));
            if (hasDetail)
            {
                string detail = header + "_DET";
                Db.Execute(connection, "UPDATE dbMAESTRA SET TAB_DET = @Detail WHERE CVE_BLOQ = @Id", ("@Detail", detail), ("@Id", id));
                VerifyTable(connection, detail, DetailColumns, fields.Where(f => f.SectionType == 'D'));
            }
            return id;
        }

        private static void VerifyTable(string ConnectionString, string Table, string[] SystemColumns, IEnumerable<CLS_Template_Fields> Fields)
        {
            HashSet<string> existing = new HashSet<string>(
                Db.Table(ConnectionString, "SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @Table", ("@Table", Table))
                  .Rows.Cast<DataRow>().Select(r => (string)r[0]), StringComparer.OrdinalIgnoreCase);
            bool create = existing.Count == 0;
            if (create)
                existing.UnionWith(SystemColumns.Select(c => c.Split(' ')[0]));
            List<string> columns = new List<string>();
            foreach (CLS_Template_Fields field in Fields)
            {
                if (existing.Add(field.FieldName))
                    columns.Add(Db.Quote(field.FieldName) + " " + ColumnType(field) + " NULL");
            }
            if (create)
                Db.Execute(ConnectionString, "CREATE TABLE " + Db.Quote(Table) + " (" + string.Join(", ", SystemColumns.Concat(columns)) + ")");
            else if (columns.Count > 0)
                Db.Execute(ConnectionString, "ALTER TABLE " + Db.Quote(Table) + " ADD " + string.Join(", ", columns));
        }

        private static string ColumnType(CLS_Template_Fields Field)
        {
            switch ((Field.FieldType ?? string.Empty).ToUpperInvariant())
            {
                case "NUMERO": return "NUMERIC(18,4)";
                case "FECHA": return "DATETIME";
                case "SINO": return "BIT";
                default: return Field.Length > 0 && Field.Length <= 4000 ? "NVARCHAR(" + Field.Length + ")" : "NVARCHAR(MAX)";
            }
        }
    }
}
