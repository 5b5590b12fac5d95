// Stand-in for the maker's platform (LORVAVEX.PROCNASA.DataAccess): runs SQL through
// System.Data.SqlClient on the connection or connection string it is given.
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace LORVAVEX.PROCNASA.DataAccess
{
    public static class SqlHelper
    {
        /// <summary>The open connections and transactions of a table-structure check, while one runs.</summary>
        public static CLS_CHKConnections CHKConnections { get; internal set; }

        public static DataTable ExecuteDatatable(string Sql, string ConnectionString, int Timeout = 30)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                return ExecuteDatatable(Sql, connection, Timeout);
            }
        }

        public static DataTable ExecuteDatatable(string Sql, SqlConnection Connection, int Timeout = 30)
        {
            using (SqlCommand command = new SqlCommand(Sql, Connection) { CommandTimeout = Timeout })
            {
                return Fill(command);
            }
        }

        public static int ExecuteNonQuery(string Sql, string ConnectionString, int Timeout = 30)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                return ExecuteNonQuery(Sql, connection, Timeout);
            }
        }

        public static int ExecuteNonQuery(string Sql, SqlConnection Connection, int Timeout = 30)
        {
            using (SqlCommand command = new SqlCommand(Sql, Connection) { CommandTimeout = Timeout })
            {
                return command.ExecuteNonQuery();
            }
        }

        public static object ExecuteScalar(string Sql, string ConnectionString)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                return ExecuteScalar(Sql, connection, null);
            }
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
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                return GetTableFromStoredProcedure(Procedure, Parameters, connection, Timeout);
            }
        }

        public static DataTable GetTableFromStoredProcedure(string Procedure, Hashtable Parameters, SqlConnection Connection, int Timeout)
        {
            using (SqlCommand command = new SqlCommand(Procedure, Connection) { CommandType = CommandType.StoredProcedure, CommandTimeout = Timeout })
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
            using (SqlConnection connection = new SqlConnection(GLOBAL.CONFIG.SystemConnectionString))
            using (SqlCommand command = new SqlCommand("SELECT COUNT(*) FROM sys.objects WHERE type = 'P' AND name = @name", connection))
            {
                command.Parameters.AddWithValue("@name", Name);
                connection.Open();
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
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
            DataTable table = new DataTable();
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
            {
                adapter.Fill(table);
            }
            return table;
        }
    }
}
