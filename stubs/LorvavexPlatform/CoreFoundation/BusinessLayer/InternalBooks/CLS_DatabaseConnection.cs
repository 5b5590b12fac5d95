// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
// .InternalBooks): builds the connection string of another project's book database.
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    public class CLS_DatabaseConnection
    {
        /// <summary>SQL Server login when UserName is set, Windows authentication otherwise.</summary>
        public string GetConnectionString(CLS_DatabaseConnectionInfo Info)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder { DataSource = Info.Server, InitialCatalog = Info.Database };
            if (string.IsNullOrEmpty(Info.UserName))
                builder.IntegratedSecurity = true;
            else
            {
                builder.UserID = Info.UserName;
                builder.Password = Info.Password;
            }
            return builder.ConnectionString;
        }
    }
}
