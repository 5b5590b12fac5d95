// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService): the
// client of the maker's licence web service. The licence service is not rebuilt: this stand-in
// ALWAYS REFUSES. GetProject finds no project (returns null) and makes no network call.
using System;

namespace LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService
{
    public class Service : IDisposable
    {
        /// <summary>The credentials header of the calls (not sent anywhere by the stand-in).</summary>
        public AuthSoapHd AuthSoapHdValue { get; set; }

        /// <summary>Always null: the stand-in licence service knows no project.</summary>
        public CLS_ProjectInfo GetProject(int Id)
        {
            return null;
        }

        public void Dispose()
        {
        }
    }
}
