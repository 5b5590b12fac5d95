// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
// .InternalBooks): which book structures each satellite assembly has verified in this process.
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    public static class CLS_AppExtAssemblyBookConfig
    {
        private static readonly Dictionary<string, Dictionary<int, CLS_BookStructure>> Registered = new Dictionary<string, Dictionary<int, CLS_BookStructure>>();

        public static void RegisterBookStruct(string AssemblyName, int BookId, CLS_BookStructure BookStruct)
        {
            lock (Registered)
            {
                if (!Registered.TryGetValue(AssemblyName, out Dictionary<int, CLS_BookStructure> books))
                    Registered[AssemblyName] = books = new Dictionary<int, CLS_BookStructure>();
                books[BookId] = BookStruct;
            }
        }
    }
}
