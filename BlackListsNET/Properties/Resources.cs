using System.Drawing;

namespace BlackListsNET.Properties
{
    /// <summary>
    /// The program's resources. The images the forms use are not in the repository: each is a blank
    /// placeholder of its usual size.
    /// </summary>
    internal static class Resources
    {
        internal static string ProgramName => "BlackListsNET";

        internal static Image _2 => Blank(32);
        internal static Image attachment_12x12 => Blank(12);
        internal static Image Disable => Blank(12);
        internal static Image Excel_32 => Blank(32);
        internal static Image icon_attachment => Blank(16);
        internal static Image Symbol_Check => Blank(12);
        internal static Image Symbol_CheckDisable => Blank(12);
        internal static Image Symbol_Delete_12x12 => Blank(12);

        private static Image Blank(int size) => new Bitmap(size, size);
    }
}
