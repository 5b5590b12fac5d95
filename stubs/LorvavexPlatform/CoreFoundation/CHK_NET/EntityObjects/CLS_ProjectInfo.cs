// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects): a
// project of Projects.sys: its name, licence data and the server/database/credentials of its
// Estuder, password and eBook databases.
namespace LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects
{
    public class CLS_ProjectInfo
    {
        public int Id { get; set; }
        public int IdSerial { get; set; }
        public string ConfigurationName { get; set; }
        public string LicenseObjectId { get; set; }
        public string LicenseSerial { get; set; }

        public string EstuderServer { get; set; }
        public string EstuderDatabase { get; set; }
        public string EstuderUser { get; set; }
        public string EstuderPassword { get; set; }

        public string PasswordServer { get; set; }
        public string PasswordDatabase { get; set; }
        public string PasswordUser { get; set; }
        public string PasswordPassword { get; set; }

        public string EbookServer { get; set; }
        public string EbookDatabase { get; set; }
        public string EbookUser { get; set; }
        public string EbookPassword { get; set; }
    }
}
