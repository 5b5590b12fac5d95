// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer): the
// satellite programs registered in the platform, looked up in its table DBSATELLITES (NAME) on the
// project's database (GLOBAL.CONFIG.SystemConnectionString), inside a running table-structure check's
// transaction when there is one.
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.PROCNASA;

namespace LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer
{
    public class CLS_SatelliteBAL
    {
        /// <summary>The satellite registered under that name, or null when it is not installed.</summary>
        public CLS_SatelliteInfo GetSatellite(string Name)
        {
            DataRow row = Db.Row(GLOBAL.CONFIG.SystemConnectionString, "SELECT NAME FROM DBSATELLITES WHERE NAME = @NAME", ("@NAME", Name ?? string.Empty));
            return row == null ? null : new CLS_SatelliteInfo { Name = Db.Get<string>(row, "NAME") };
        }
    }
}
