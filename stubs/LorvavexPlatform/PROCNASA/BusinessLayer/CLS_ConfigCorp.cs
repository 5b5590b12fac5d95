// Stand-in for the maker's platform (LORVAVEX.PROCNASA.BusinessLayer): the settings of the
// corporate database. Read() loads MinetraCorp.sys (plain XML in the stand-in) from the folder given.
using System;
using System.Xml.Linq;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public class CLS_ConfigCorp
    {
        private readonly string file;

        /// <param name="Name">Name of the settings file, without the .sys extension.</param>
        /// <param name="Path">Folder that holds it.</param>
        public CLS_ConfigCorp(string Name, string Path)
        {
            file = System.IO.Path.Combine(Path ?? string.Empty, Name + ".sys");
        }

        public string DbMinetraConnectionString { get; private set; }

        public void Read()
        {
            XElement root = XDocument.Load(file).Root;
            string Value(string name) => (string)root.Element(name) ?? string.Empty;
            DbMinetraConnectionString = String.IsNullOrEmpty(Value("Username"))
                ? String.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", Value("Database"), Value("Server"))
                : String.Format("server={0};uid={1};pwd={2};database={3}", Value("Server"), Value("Username"), Value("Password"), Value("Database"));
        }
    }
}
