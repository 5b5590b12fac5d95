// Stand-in for the maker's platform (LORVAVEX.PROCNASA.BusinessLayer): file helpers.
using System.IO;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public static class CLS_FileAccess
    {
        /// <summary>Writes the bytes to the file, replacing it if it exists.</summary>
        public static void WriteFile(string FileName, byte[] Data)
        {
            File.WriteAllBytes(FileName, Data);
        }
    }
}
