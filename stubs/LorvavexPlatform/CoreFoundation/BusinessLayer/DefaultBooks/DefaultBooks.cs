// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
// .DefaultBooks): the platform's own books of clients (eClient), suppliers (eSupplier) and the
// company (eFact_CompanyInfo). Their documents are entered in the platform's book editor; the
// satellite lists the books in its table-structure check and reads them.
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks
{
    internal static class DefaultBook
    {
        /// <summary>The structure of a book whose fields are all text, with their lengths.</summary>
        internal static CLS_BookStructure Structure(string AssemblyName, string BookName, string Description, params (string Name, int Length)[] Fields)
        {
            CLS_Template_Field_Collection fields = new CLS_Template_Field_Collection();
            foreach ((string name, int length) in Fields)
                fields.Add(new CLS_Template_Fields { FieldName = name, Description = name, FieldType = "TEXTO", Length = length, SectionType = 'E' });
            CLS_BookInfo book = new CLS_BookInfo { Name = BookName, Description = Description, HeaderTableName = BookName, InitialFolio = 1, ActualFolio = 1 };
            return new CLS_BookStructure(AssemblyName, book, Description, new CLS_Template(Description) { Fields = fields, Version = "1.0.0.0" });
        }

        /// <summary>The latest live document of the book matching the condition, or null.</summary>
        internal static DataRow Document(string ConnectionString, string BookName, string Condition, params (string Name, object Value)[] Parameters)
        {
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (table.Length == 0) return null;
            return Db.Row(Db.Book(ConnectionString), "SELECT TOP 1 * FROM " + Db.Quote(table) + " WHERE NUM_DOC > 0" + Condition + " ORDER BY NUM_DOC DESC", Parameters);
        }
    }

    public class Client
    {
        public string Book_Name
        {
            get { return "eClient"; }
        }

        public CLS_BookStructure GetClientsBookStructure(string AssemblyName)
        {
            return DefaultBook.Structure(AssemblyName, Book_Name, "Clientes", ("RFC", 20), ("RazonSocial", 500));
        }

        /// <summary>The client with that RFC, or null.</summary>
        public CLS_ClientInfo GetClient(string Rfc)
        {
            DataRow row = DefaultBook.Document(null, Book_Name, " AND RFC = @Rfc", ("@Rfc", Rfc));
            if (row == null) return null;
            return new CLS_ClientInfo { Id = Db.Get<int>(row, "NUM_DOC"), Rfc = Db.Get<string>(row, "RFC"), RazonSocial = Db.Get<string>(row, "RazonSocial") };
        }

        /// <summary>The integrator over the clients book (eIntegradorClientes), created when missing.</summary>
        public CLS_IntegradorConfigInfo GetOrCreateDefaultIntegrador()
        {
            return new CLS_IntegradorConfigBAL().GetOrCreate("eIntegradorClientes", Book_Name);
        }
    }

    public class CLS_SupplierBAL
    {
        public string Book_Name
        {
            get { return "eSupplier"; }
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return DefaultBook.Structure(AssemblyName, Book_Name, "Proveedores", ("RFC", 20), ("RazonSocial", 500));
        }

        /// <summary>The supplier with that RFC, or null.</summary>
        public CLS_SupplierInfo GetEntityObjectByRfc(string Rfc)
        {
            DataRow row = DefaultBook.Document(null, Book_Name, " AND RFC = @Rfc", ("@Rfc", Rfc));
            if (row == null) return null;
            return new CLS_SupplierInfo { Id = Db.Get<int>(row, "NUM_DOC"), Rfc = Db.Get<string>(row, "RFC"), RazonSocial = Db.Get<string>(row, "RazonSocial") };
        }

        /// <summary>The integrator over the suppliers book (eIntegradorProveedores), created when missing.</summary>
        public CLS_IntegradorConfigInfo GetOrCreateDefaultIntegrador()
        {
            return new CLS_IntegradorConfigBAL().GetOrCreate("eIntegradorProveedores", Book_Name);
        }
    }

    public class CLS_CompaniaBAL
    {
        private const string BookName = "eFact_CompanyInfo";

        /// <summary>Book database; GLOBAL.CONFIG.SystemConnectionString when not set.</summary>
        public string ConnectionString { get; set; }

        public CLS_BookStructure GetCompanyInfoBookStructure(string AssemblyName)
        {
            return DefaultBook.Structure(AssemblyName, BookName, "Datos de la empresa", ("RFC", 20), ("RazonSocial", 500), ("NombreComercial", 500));
        }

        /// <summary>The company's data (the book's latest document), or null when it has not been entered.</summary>
        public CLS_CompaniaInfo GetCompaniaInfo()
        {
            DataRow row = DefaultBook.Document(ConnectionString, BookName, string.Empty);
            if (row == null) return null;
            return new CLS_CompaniaInfo { Rfc = Db.Get<string>(row, "RFC"), RazonSocial = Db.Get<string>(row, "RazonSocial"), NombreComercial = Db.Get<string>(row, "NombreComercial") };
        }
    }
}
