// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook/eBOOK.EntityObjects
// .InternalBooks): the plain records of the platform's internal books.
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    public class CLS_DatabaseConnectionInfo
    {
        public string Server { get; set; }
        public string Database { get; set; }
        /// <summary>Empty for Windows authentication.</summary>
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class CLS_EmailTemplateInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string EmailSender { get; set; }
        public string DisplayName { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    /// <summary>A registered stored procedure: StoredProcedure holds its SQL text.</summary>
    public class CLS_ProceduresDbInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Code { get; set; }
        public string StoredProcedure { get; set; }
    }

    /// <summary>A parameter of a registered stored procedure.</summary>
    public class CLS_ProgramParametersInfo
    {
        public int Id { get; set; }
        public int ProcedureId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string FieldType { get; set; }
        public string Comparator { get; set; }
        public string Type { get; set; }
        public string DefaultValue { get; set; }
        /// <summary>A CLS_EnvironmentVariables.eVariable value; 0 for none.</summary>
        public int EnvironmentVariable { get; set; }
    }

    /// <summary>An integrator: the platform's follow-up view over the documents of a book.</summary>
    public class CLS_IntegradorConfigInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int BookId { get; set; }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks
{
    /// <summary>A button the platform adds to one of its screens; it runs a program or opens an element.</summary>
    public class CLS_ButtonInfo
    {
        public enum eProgramName { eConfiguration }
        public enum eSectionProgramName { eSubset }
        public enum eType { Local = 1, eLocal = Local, SubsecEbook = 3 }

        public int Id { get; set; }
        /// <summary>The integrator (or other configuration) the button belongs to.</summary>
        public int IdConfiguracion { get; set; }
        public string ProgramName { get; set; }
        public string ProgramSectionName { get; set; }
        public string Prompt { get; set; }
        public string Description { get; set; }
        public CLS_OptionTypeInfo.eMinetraElement MinetraOptionType { get; set; }
        public string MinetraParameters { get; set; }
        public string ExeFullPath { get; set; }
        public string ExeParameters { get; set; }
        public string OptionTypeId { get; set; }
        public int Order { get; set; }
        public eType ProcessType { get; set; }
        public bool Enabled { get; set; }
        public string IconPath { get; set; }
    }

    /// <summary>A subset: a grid over a report (and optionally a detail report), with its processes.</summary>
    public class CLS_SubsetInfo
    {
        public enum eSubSetSourceType { Report = 1 }

        public int Id { get; set; }
        public string Code { get; set; }
        public string Title { get; set; }
        public eSubSetSourceType SourceType { get; set; }
        public int SourceId { get; set; }
        public bool SourceDetail { get; set; }
        public eSubSetSourceType SourceTypeDetail { get; set; }
        public int SourceIdDetail { get; set; }
        public string RelationShipFieldEnc { get; set; }
        public string RelationShipFieldDet { get; set; }
        public bool AllowEdit { get; set; }
        public bool AllowNew { get; set; }
        public bool DisplayEmailButton { get; set; }
        public bool DisplayExcelButton { get; set; }
        public bool DisplayPreviewButton { get; set; }
        public bool MultiSelect { get; set; }
        public List<CLS_SubsetProcessInfo> Processes { get; set; } = new List<CLS_SubsetProcessInfo>();
    }

    public class CLS_SubsetProcessInfo
    {
        public string ProcessName { get; set; }
        public string FullPath { get; set; }
        public string Parameters { get; set; }
        public bool UpdateAfterExecution { get; set; }
        public bool Visible { get; set; }
    }
}
