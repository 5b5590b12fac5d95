// Stand-in for the maker's platform (LORVAVEX.PROCNASA.Classes): user groups. The user-group
// relations are the platform table DBREL_GROUP_USER (GROUP_NAME, INICPW), read through SqlClient.
using System.Data;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.PROCNASA.Classes
{
    public static class CLS_GROUP
    {
        /// <summary>Every user-group relation: GROUP_NAME and the user's initials INICPW.</summary>
        public static DataTable GetAllRelations(string ConnectionString)
        {
            return SqlHelper.ExecuteDatatable("SELECT GROUP_NAME, INICPW FROM DBREL_GROUP_USER", ConnectionString);
        }
    }
}
