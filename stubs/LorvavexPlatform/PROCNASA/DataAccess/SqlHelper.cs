// Stand-in for the maker's platform (LORVAVEX.PROCNASA.DataAccess): runs SQL through
// System.Data.SqlClient on the connection or connection string it is given. While a table-structure
// check holds its transaction on the book database, work on that database joins it.
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation;

namespace LORVAVEX.PROCNASA.DataAccess
{
    public static class SqlHelper
    {
        /// <summary>The open connections and transactions of a table-structure check, while one runs.</summary>
        public static CLS_CHKConnections CHKConnections { get; internal set; }

        public static DataTable ExecuteDatatable(string Sql, string ConnectionString, int Timeout = 30)
        {
            return Db.Run(ConnectionString, (connection, transaction) => Fill(new SqlCommand(Sql, connection, transaction) { CommandTimeout = Timeout }));
        }

        public static DataTable ExecuteDatatable(string Sql, SqlConnection Connection, int Timeout = 30)
        {
            return Fill(new SqlCommand(Sql, Connection) { CommandTimeout = Timeout });
        }

        public static int ExecuteNonQuery(string Sql, string ConnectionString, int Timeout = 30)
        {
            return Db.Run(ConnectionString, (connection, transaction) => ExecuteNonQuery(new SqlCommand(Sql, connection, transaction) { CommandTimeout = Timeout }));
        }

        public static int ExecuteNonQuery(string Sql, SqlConnection Connection, int Timeout = 30)
        {
            return ExecuteNonQuery(new SqlCommand(Sql, Connection) { CommandTimeout = Timeout });
        }

        public static object ExecuteScalar(string Sql, string ConnectionString)
        {
            return Db.Run(ConnectionString, (connection, transaction) => ExecuteScalar(Sql, connection, transaction));
        }

        public static object ExecuteScalar(string Sql, SqlConnection Connection, SqlTransaction Transaction)
        {
            using (SqlCommand command = new SqlCommand(Sql, Connection, Transaction))
            {
                return command.ExecuteScalar();
            }
        }

        public static DataTable GetTableFromStoredProcedure(string Procedure, Hashtable Parameters, string ConnectionString, int Timeout)
        {
            return Db.Run(ConnectionString, (connection, transaction) => GetTableFromStoredProcedure(Procedure, Parameters, connection, transaction, Timeout));
        }

        public static DataTable GetTableFromStoredProcedure(string Procedure, Hashtable Parameters, SqlConnection Connection, int Timeout)
        {
            return GetTableFromStoredProcedure(Procedure, Parameters, Connection, null, Timeout);
        }

        private static DataTable GetTableFromStoredProcedure(string Procedure, Hashtable Parameters, SqlConnection Connection, SqlTransaction Transaction, int Timeout)
        {
            using (SqlCommand command = new SqlCommand(Procedure, Connection, Transaction) { CommandType = CommandType.StoredProcedure, CommandTimeout = Timeout })
            {
                if (Parameters != null)
                {
                    foreach (DictionaryEntry parameter in Parameters)
                    {
                        string name = parameter.Key.ToString();
                        command.Parameters.AddWithValue(name.StartsWith("@") ? name : "@" + name, parameter.Value ?? DBNull.Value);
                    }
                }
                return Fill(command);
            }
        }

        /// <summary>Whether the project's book database holds a stored procedure of that name.</summary>
        public static bool StoreProcedureExists(string Name)
        {
            return Db.Int(GLOBAL.CONFIG.SystemConnectionString, "SELECT COUNT(*) FROM sys.objects WHERE type = 'P' AND name = @name", ("@name", Name)) > 0;
        }

        /// <summary>Opens and closes a connection; false when it can't be opened.</summary>
        public static bool VerifyDatabaseConnection(string ConnectionString)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(ConnectionString))
                {
                    connection.Open();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static DataTable Fill(SqlCommand command)
        {
            using (command)
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
            {
                DataTable table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        private static int ExecuteNonQuery(SqlCommand command)
        {
            using (command)
            {
                return command.ExecuteNonQuery();
            }
        }
    }
}
