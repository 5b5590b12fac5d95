// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation): the data access shared by
// the book, report and settings classes below. SQL runs through System.Data.SqlClient with its
// values as parameters. While a table-structure check holds its transaction on the book database
// (SqlHelper.CHKConnections), work on that database joins the check's connection and transaction.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation
{
    internal static class Db
    {
        /// <summary>The given connection string, or the project's book database when none is set.</summary>
        internal static string Book(string ConnectionString)
        {
            return string.IsNullOrEmpty(ConnectionString) ? GLOBAL.CONFIG.SystemConnectionString : ConnectionString;
        }

        /// <summary>The platform's settings database (menus, ribbon, client configuration).</summary>
        internal static string Estuder
        {
            get { return GLOBAL.CONFIG.EstuderConnectionString; }
        }

        internal static T Run<T>(string ConnectionString, Func<SqlConnection, SqlTransaction, T> Work)
        {
            CLS_CHKConnections chk = SqlHelper.CHKConnections;
            if (chk != null && chk.SystemConnection != null && ConnectionString == GLOBAL.CONFIG.SystemConnectionString)
                return Work(chk.SystemConnection, chk.SystemTransaction);
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                return Work(connection, null);
            }
        }

        internal static DataTable Table(string ConnectionString, string Sql, params (string Name, object Value)[] Parameters)
        {
            return Run(ConnectionString, (connection, transaction) =>
            {
                using (SqlCommand command = Command(connection, transaction, Sql, Parameters))
                using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                {
                    DataTable table = new DataTable();
                    adapter.Fill(table);
                    return table;
                }
            });
        }

        /// <summary>The first row of the result, or null when there is none.</summary>
        internal static DataRow Row(string ConnectionString, string Sql, params (string Name, object Value)[] Parameters)
        {
            DataTable table = Table(ConnectionString, Sql, Parameters);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>The first value of the result as an int; 0 when it is missing or null.</summary>
        internal static int Int(string ConnectionString, string Sql, params (string Name, object Value)[] Parameters)
        {
            object value = Run(ConnectionString, (connection, transaction) =>
            {
                using (SqlCommand command = Command(connection, transaction, Sql, Parameters))
                {
                    return command.ExecuteScalar();
                }
            });
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        internal static int Execute(string ConnectionString, string Sql, params (string Name, object Value)[] Parameters)
        {
            return Run(ConnectionString, (connection, transaction) =>
            {
                using (SqlCommand command = Command(connection, transaction, Sql, Parameters))
                {
                    return command.ExecuteNonQuery();
                }
            });
        }

        /// <summary>Drops and creates the stored procedure Name with the given parameters and body.</summary>
        internal static void CreateProcedure(string ConnectionString, string Name, IEnumerable<(string Name, string FieldType)> Parameters, string Body)
        {
            string parameters = string.Join(", ", Parameters.Select(p => p.Name + " " + SqlType(p.FieldType) + " = NULL"));
            Execute(ConnectionString, "IF OBJECT_ID(@Name, 'P') IS NOT NULL DROP PROCEDURE " + Quote(Name), ("@Name", Name));
            Execute(ConnectionString, "CREATE PROCEDURE " + Quote(Name) + " " + parameters + Environment.NewLine + "AS" + Environment.NewLine + "BEGIN" + Environment.NewLine + Body + Environment.NewLine + "END");
        }

        /// <summary>SQL type of a platform field type (TEXTO, NUMERO, FECHA, SINO...).</summary>
        internal static string SqlType(string FieldType)
        {
            switch ((FieldType ?? string.Empty).ToUpperInvariant())
            {
                case "NUMERO": return "INT";
                case "FECHA": return "DATETIME";
                case "SINO": return "BIT";
                default: return "NVARCHAR(MAX)";
            }
        }

        internal static string Quote(string Identifier)
        {
            return "[" + Identifier.Replace("]", "]]") + "]";
        }

        internal static T Get<T>(DataRow Row, string Column)
        {
            object value = Row[Column];
            if (value == DBNull.Value) return default(T);
            return (T)Convert.ChangeType(value, typeof(T));
        }

        private static SqlCommand Command(SqlConnection Connection, SqlTransaction Transaction, string Sql, (string Name, object Value)[] Parameters)
        {
            SqlCommand command = new SqlCommand(Sql, Connection, Transaction);
            foreach ((string name, object value) in Parameters)
                command.Parameters.AddWithValue(name, value ?? DBNull.Value);
            return command;
        }
    }
}
