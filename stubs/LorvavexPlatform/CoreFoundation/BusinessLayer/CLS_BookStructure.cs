// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer): a book
// an assembly owns, with the template of its tables.
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_BookStructure
    {
        public CLS_BookStructure(string AssemblyName, CLS_BookInfo Book, string Description, CLS_Template Template)
        {
            this.AssemblyName = AssemblyName;
            this.Book = Book;
            this.Description = Description;
            this.Template = Template;
        }

        public string AssemblyName { get; }
        public string Description { get; }
        public CLS_BookInfo Book { get; set; }
        public CLS_Template Template { get; }
    }
}
