// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects): the
// plain records of books, templates, reports and attached files.
using System;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    /// <summary>A book: a row of dbCONF_BLOQ (Id = CVE_BLOQ, Name = DES_BLOQ, folios) and its header table.</summary>
    public class CLS_BookInfo
    {
        public enum eStatus { Active, Activo = Active, ACTIVO = Active }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string HeaderTableName { get; set; }
        public int InitialFolio { get; set; }
        /// <summary>The folio the next document takes.</summary>
        public int ActualFolio { get; set; }
        public string LastUser { get; set; }
        public eStatus Status { get; set; }
        public bool IsForModule { get; set; }
        public string ModuleName { get; set; }
        public string MandatoryParameters { get; set; }
        public string MandatoryProcess { get; set; }
    }

    public class CLS_TemplateInfo
    {
        public enum eType { Application }
    }

    public class CLS_EnvironmentVariables
    {
        /// <summary>Values the platform puts into a procedure parameter when it runs the procedure.</summary>
        public enum eVariable { None, Usuario }
    }

    public class CLS_ReportInfo
    {
        public enum eReportType { BasadoEnUnSelect = 1 }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public eReportType ReportType { get; set; }
        public string SQLStatement { get; set; }
        /// <summary>The stored procedure that runs the report, created when the report is saved.</summary>
        public string StoredProcedure { get; set; }
        /// <summary>Whether the table-structure check may rewrite the report; true for a new one.</summary>
        public bool ActualizarPorChk { get; set; } = true;
    }

    /// <summary>A question of a report, i.e. a parameter of its stored procedure.</summary>
    public class CLS_ReportQuestionInfo
    {
        public string FilterName { get; set; }
        public string FilterPrompt { get; set; }
        public string FieldType { get; set; }
        public string CompareOperator { get; set; }
        public bool Obligatorio { get; set; }
    }

    public class CLS_FileAttachInfo
    {
        public int Id { get; set; }
        public string ProgramSec { get; set; }
        public int IdSec { get; set; }
        public string FileName { get; set; }
        public DateTime AttachDate { get; set; }
        public byte[] FileData { get; set; }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks
{
    /// <summary>The company: the last document of the eFact_CompanyInfo book.</summary>
    public class CLS_CompaniaInfo
    {
        public string Rfc { get; set; }
        public string RazonSocial { get; set; }
        public string NombreComercial { get; set; }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.DefaultBooks
{
    /// <summary>A client: a document of the eClient book (Id = NUM_DOC).</summary>
    public class CLS_ClientInfo
    {
        public int Id { get; set; }
        public string Rfc { get; set; }
        public string RazonSocial { get; set; }
    }

    /// <summary>A supplier: a document of the eSupplier book (Id = NUM_DOC).</summary>
    public class CLS_SupplierInfo
    {
        public int Id { get; set; }
        public string Rfc { get; set; }
        public string RazonSocial { get; set; }
    }
}
