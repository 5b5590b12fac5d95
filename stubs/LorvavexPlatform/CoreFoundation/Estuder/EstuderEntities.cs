// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects): the
// plain records of the settings database: client configuration, menu entries, element types.
namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    /// <summary>The client's settings: its name, the administrators' addresses (';'-separated) and the SMTP account.</summary>
    public class CLS_EstuderConfigurationInfo
    {
        public string ClientName { get; set; }
        public string AdministratorEmail { get; set; }
        public string SmtpServer { get; set; }
        public int SmtpPort { get; set; }
        public string SmtpLogin { get; set; }
        public string SmtpPass { get; set; }
        public bool SmtpSSL { get; set; }
    }

    /// <summary>A menu entry (a row of dbMENU). In a filter, 0 and null members match anything.</summary>
    public class CLS_MenuInfo
    {
        public int Id { get; set; }
        public int ParentId { get; set; }
        /// <summary>The caption.</summary>
        public string OptionName { get; set; }
        public string Description { get; set; }
        public string ProgramCode { get; set; }
    }

    /// <summary>What a menu option runs: an executable with parameters, or a platform option by id.</summary>
    public class CLS_MenuOptionInfo
    {
        /// <summary>"EXE" for an executable.</summary>
        public string OptionType { get; set; }
        public int OptionId { get; set; }
        public string AssemblyPath { get; set; }
        public string Parameters { get; set; }
        public byte[] Icon { get; set; }
        public string UrlDocumentation { get; set; }
    }

    public class CLS_OptionTypeInfo
    {
        /// <summary>Kinds of platform element a button opens.</summary>
        public enum eMinetraElement { Button = 1, eControlPanel = 2, SubSetAuditaNET = 5 }
    }
}
