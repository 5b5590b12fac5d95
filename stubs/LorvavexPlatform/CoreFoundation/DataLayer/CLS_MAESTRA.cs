// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer): looks up
// the tables of a book in the catalog (dbCONF_BLOQ joined with dbMAESTRA) of the book database.
namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    public class CLS_MAESTRA
    {
        private const string Lookup = "SELECT M.{0} FROM dbMAESTRA M INNER JOIN dbCONF_BLOQ B ON B.CVE_BLOQ = M.CVE_BLOQ WHERE B.DES_BLOQ = @Book AND B.ESTATUS = 'A'";

        /// <summary>Book database; GLOBAL.CONFIG.SystemConnectionString when not set.</summary>
        public string ConnectionString { get; set; }

        /// <summary>Header table of the active book; empty when there is no such book.</summary>
        public string GetHeaderTableName(string BookName)
        {
            return TableName("TAB_ENC", BookName);
        }

        /// <summary>Detail table of the active book; empty when there is no such book or it has no detail.</summary>
        public string GetDetailTableName(string BookName)
        {
            return TableName("TAB_DET", BookName);
        }

        private string TableName(string Column, string BookName)
        {
            System.Data.DataRow row = Db.Row(Db.Book(ConnectionString), string.Format(Lookup, Column), ("@Book", BookName));
            return row == null ? string.Empty : Db.Get<string>(row, Column) ?? string.Empty;
        }
    }
}
