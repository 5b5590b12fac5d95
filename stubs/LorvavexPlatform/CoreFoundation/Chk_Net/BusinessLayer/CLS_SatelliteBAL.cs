// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer): the
// satellite programs registered in the platform, looked up in its table DBSATELLITES (NAME) on the
// project's database (GLOBAL.CONFIG.SystemConnectionString) through SqlClient.
using System;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.PROCNASA;

namespace LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer
{
    public class CLS_SatelliteBAL
    {
        /// <summary>The satellite registered under that name, or null when it is not installed.</summary>
        public CLS_SatelliteInfo GetSatellite(string Name)
        {
            using (SqlConnection connection = new SqlConnection(GLOBAL.CONFIG.SystemConnectionString))
            using (SqlCommand command = new SqlCommand("SELECT NAME FROM DBSATELLITES WHERE NAME = @NAME", connection))
            {
                command.Parameters.AddWithValue("@NAME", Name ?? string.Empty);
                connection.Open();
                object name = command.ExecuteScalar();
                if (name == null || name == DBNull.Value)
                    return null;
                return new CLS_SatelliteInfo { Name = name.ToString() };
            }
        }
    }
}
