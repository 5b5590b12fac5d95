// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService): the
// credentials header of the licence service.
namespace LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService
{
    public class AuthSoapHd
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
