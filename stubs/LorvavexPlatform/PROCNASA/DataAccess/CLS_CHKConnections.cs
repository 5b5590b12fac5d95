// Stand-in for the maker's platform (LORVAVEX.PROCNASA.DataAccess): the connections and
// transactions that a table-structure check runs in, one per database of the project.
using System.Data.SqlClient;

namespace LORVAVEX.PROCNASA.DataAccess
{
    public class CLS_CHKConnections
    {
        public SqlConnection SystemConnection { get; private set; }
        public SqlTransaction SystemTransaction { get; private set; }

        /// <summary>Opens the book database and starts a transaction on it.</summary>
        public void StartConnectionsAndTransactions()
        {
            SystemConnection = new SqlConnection(GLOBAL.CONFIG.SystemConnectionString);
            SystemConnection.Open();
            SystemTransaction = SystemConnection.BeginTransaction();
            SqlHelper.CHKConnections = this;
        }

        public void CloseWithCommit()
        {
            SystemTransaction?.Commit();
            Close();
        }

        public void CloseWithRollBack()
        {
            SystemTransaction?.Rollback();
            Close();
        }

        private void Close()
        {
            SystemConnection?.Close();
            SystemConnection = null;
            SystemTransaction = null;
            SqlHelper.CHKConnections = null;
        }
    }
}
