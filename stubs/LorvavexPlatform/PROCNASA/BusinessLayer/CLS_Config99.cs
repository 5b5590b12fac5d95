// Stand-in for the maker's platform (LORVAVEX.PROCNASA): the project settings. Read() loads the
// settings file ParametrosBlackListsNET.xml from the folder given to the constructor and builds the
// three connection strings from its server, user and database names.
using System;
using System.Xml.Linq;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public class CLS_Config99
    {
        public const string FileName = "ParametrosBlackListsNET.xml";

        private readonly string folder;

        /// <param name="Company">Name of the platform's settings section (not used by the stand-in).</param>
        /// <param name="Path">Folder that holds the settings file.</param>
        public CLS_Config99(string Company, string Path)
        {
            folder = Path;
        }

        public string FilePath => System.IO.Path.Combine(folder ?? string.Empty, FileName);

        public string Server { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string DbSystem { get; set; }
        public string DbPass { get; set; }
        public string DbEstuder { get; set; }
        public string ProjectName { get; set; }
        public string ProjectCode { get; set; }
        public string LicenseCode { get; set; }
        public string LicenseSerial { get; set; }
        public string LicenseObjectId { get; set; }

        public string SystemConnectionString { get; set; }
        public string PassConnectionString { get; set; }
        public string EstuderConnectionString { get; set; }

        public string CONN_STRING_SIST { get; set; }
        public string CONN_STRING_PASS { get; set; }
        public string CONN_STRING_BOOK { get; set; }
        public string CLAVE_SISTEMA { get; set; }

        /// <summary>Reads the settings file; a missing file throws FileNotFoundException.</summary>
        public void Read()
        {
            XElement root = XDocument.Load(FilePath).Root;
            string Value(string name) => (string)root.Element(name) ?? string.Empty;
            Server = Value("Server");
            Username = Value("Username");
            Password = Value("Password");
            DbSystem = Value("DbSystem");
            DbPass = Value("DbPass");
            DbEstuder = Value("DbEstuder");
            ProjectName = Value("ProjectName");
            ProjectCode = Value("ProjectCode");
            SystemConnectionString = ConnectionString(DbSystem);
            PassConnectionString = ConnectionString(DbPass);
            EstuderConnectionString = ConnectionString(DbEstuder);
        }

        private string ConnectionString(string database)
        {
            if (String.IsNullOrEmpty(Username))
                return String.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", database, Server);
            return String.Format("server={0};uid={1};pwd={2};database={3}", Server, Username, Password, database);
        }
    }
}
