// Stand-in for the maker's platform (LORVAVEX.PROCNASA.Classes): the platform's user. Users are
// read from the platform's users table DBUSERS (LOGIN, PASSWORD, INICPW = initials, EMAIL,
// CVEPUESS = position code, GROUP_CODE) through System.Data.SqlClient: the sign-in checks run on the
// project's password database (GLOBAL.CONFIG.PassConnectionString).
using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.PROCNASA.Classes
{
    public class CLS_USUARIO
    {
        public string Login { get; set; }
        public string Iniciales { get; set; }
        public string GroupCode { get; set; }
        public string PositionCode { get; set; }

        /// <summary>Whether a user with that login and password exists.</summary>
        public static bool ExistUsuario_(string Login, string Password)
        {
            using (SqlConnection connection = new SqlConnection(GLOBAL.CONFIG.PassConnectionString))
            using (SqlCommand command = new SqlCommand("SELECT COUNT(*) FROM DBUSERS WHERE LOGIN = @LOGIN AND PASSWORD = @PASSWORD", connection))
            {
                command.Parameters.AddWithValue("@LOGIN", Login ?? string.Empty);
                command.Parameters.AddWithValue("@PASSWORD", Password ?? string.Empty);
                connection.Open();
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        /// <summary>The user with that login, or null.</summary>
        public static CLS_USUARIO GetUsuaurioByLogin_(string Login)
        {
            using (SqlConnection connection = new SqlConnection(GLOBAL.CONFIG.PassConnectionString))
            using (SqlCommand command = new SqlCommand("SELECT LOGIN, INICPW, GROUP_CODE, CVEPUESS FROM DBUSERS WHERE LOGIN = @LOGIN", connection))
            {
                command.Parameters.AddWithValue("@LOGIN", Login ?? string.Empty);
                connection.Open();
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        return null;
                    return new CLS_USUARIO
                    {
                        Login = Convert.ToString(reader["LOGIN"]),
                        Iniciales = Convert.ToString(reader["INICPW"]),
                        GroupCode = Convert.ToString(reader["GROUP_CODE"]),
                        PositionCode = Convert.ToString(reader["CVEPUESS"])
                    };
                }
            }
        }

        /// <summary>All users of the corporate (Minetra) database: LOGIN, INICPW, EMAIL, CVEPUESS, GROUP_CODE.</summary>
        public static DataTable GetAllUsuarioDbMinetra(string ConnectionString)
        {
            return SqlHelper.ExecuteDatatable("SELECT LOGIN, INICPW, EMAIL, CVEPUESS, GROUP_CODE FROM DBUSERS", ConnectionString);
        }
    }
}
