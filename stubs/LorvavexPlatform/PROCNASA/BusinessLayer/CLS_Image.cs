// Stand-in for the maker's platform (LORVAVEX.PROCNASA.BusinessLayer): image helpers.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public static class CLS_Image
    {
        /// <summary>The image encoded in the given format.</summary>
        public static byte[] ConvertImageToByteArray(this Image Image, ImageFormat Format)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Image.Save(stream, Format);
                return stream.ToArray();
            }
        }
    }
}
