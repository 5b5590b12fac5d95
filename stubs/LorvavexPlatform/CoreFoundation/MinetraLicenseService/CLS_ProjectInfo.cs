// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService): a
// project as the licence service describes it (the stand-in service never returns one). The
// property EstuderDatabsase keeps the spelling its callers use.
namespace LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService
{
    public class CLS_ProjectInfo
    {
        public int Id { get; set; }
        public string ConfigurationName { get; set; }
        public string LicenseObjectId { get; set; }

        public string EstuderServer { get; set; }
        public string EstuderDatabsase { get; set; }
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
