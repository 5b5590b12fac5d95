// Stand-in for the maker's platform (LORVAVEX.PROCNASA): general helper functions.

namespace LORVAVEX.PROCNASA
{
    public static class Funciones
    {
        /// <summary>The folder path with a trailing separator, ready to have a file name appended.</summary>
        public static string mod_path_(string Path)
        {
            if (string.IsNullOrEmpty(Path) || Path.EndsWith("\\") || Path.EndsWith("/"))
                return Path;
            return Path + System.IO.Path.DirectorySeparatorChar;
        }
    }
}
