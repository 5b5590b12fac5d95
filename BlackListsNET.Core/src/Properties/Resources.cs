// Hand-written accessor for the core library's resources, in place of the designer-generated
// Resources.Designer.cs. Text and .rpt entries are the files of src/Resources embedded by the
// csproj under their file name; the images are blank placeholders.
using System.Drawing;
using System.IO;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties
{
    /// <summary>
    /// Recursos de BlackListsNET.Core: scripts SQL, plantillas, reportes de Crystal e imágenes.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Contenido del recurso incrustado FileName (p. ej. "SP_BL_InsertBookA69.sql"); si falta
        /// se informa con una excepción que dice cuál.
        /// </summary>
        private static Stream Open(string FileName)
        {
            // Manifest resource names are matched exactly and case-sensitively. The csproj must
            // embed each file under its bare file name, not the default name prefixed with
            // namespace and folder.
            Stream Content = typeof(Resources).Assembly.GetManifestResourceStream(FileName);
            if (Content == null)
                throw new FileNotFoundException("BlackListsNET.Core no incluye el recurso " + FileName + " (src/Resources/" + FileName + ").", FileName);
            return Content;
        }

        private static string Text(string FileName)
        {
            // Disposing the reader also closes the resource stream. The encoding comes from the
            // byte-order mark and is UTF-8 otherwise.
            using (StreamReader Reader = new StreamReader(Open(FileName)))
                return Reader.ReadToEnd();
        }

        private static byte[] Bytes(string FileName)
        {
            // The resource is copied into a standalone array so the stream can be closed before
            // returning.
            using (Stream Content = Open(FileName))
            using (MemoryStream Copy = new MemoryStream())
            {
                Content.CopyTo(Copy);
                return Copy.ToArray();
            }
        }

        /// <summary>
        /// Imagen en blanco que ocupa el lugar de los iconos del módulo.
        /// </summary>
        private static Bitmap Blank()
        {
            // A new 32x32 bitmap is created on every access, and its pixels are all zero. The
            // caller owns it and should dispose it.
            return new Bitmap(32, 32);
        }

        /// <summary>
        /// Every property rereads the resource on each access, and nothing is cached. Only the two
        /// name texts are trimmed, for example to drop a trailing newline from the file. XML, HTML
        /// and SQL are returned untouched.
        /// </summary>
        public static string ProgramName { get { return Text("ProgramName.txt").Trim(); } }
        public static string ProgramDescription { get { return Text("ProgramDescription.txt").Trim(); } }
        public static string ParametrosBlackListsNET { get { return Text("ParametrosBlackListsNET.xml"); } }
        public static string src_html_Result_DofAndNot { get { return Text("src_html_Result_DofAndNot.html"); } }

        public static string fn_DifferenceDateDOF { get { return Text("fn_DifferenceDateDOF.sql"); } }
        public static string fn_FECHAFORMATEADA { get { return Text("fn_FECHAFORMATEADA.sql"); } }
        public static string fn_NewDateLN { get { return Text("fn_NewDateLN.sql"); } }
        public static string getFormattedDateA69 { get { return Text("getFormattedDateA69.sql"); } }
        public static string GetConcentradoArticulo69by69BDetails { get { return Text("GetConcentradoArticulo69by69BDetails.sql"); } }
        public static string GetConcentradoArticulo69by69BHeader { get { return Text("GetConcentradoArticulo69by69BHeader.sql"); } }
        public static string GetConcentradoHeaderAndDetails { get { return Text("GetConcentradoHeaderAndDetails.sql"); } }
        public static string SP_BL_InsertBookA69 { get { return Text("SP_BL_InsertBookA69.sql"); } }
        public static string SP_BL_InsertBookA69B { get { return Text("SP_BL_InsertBookA69B.sql"); } }
        public static string SP_BL_InsertBookDOF69B { get { return Text("SP_BL_InsertBookDOF69B.sql"); } }
        public static string SP_BL_InsertBookNOTA69B { get { return Text("SP_BL_InsertBookNOTA69B.sql"); } }
        public static string usp_RPT_REPORTE_GETLOADGENERALDOFA69B { get { return Text("usp_RPT_REPORTE_GETLOADGENERALDOFA69B.sql"); } }

        /// <summary>
        /// Crystal .rpt files are binary, so they are read as bytes and never through a
        /// StreamReader.
        /// </summary>
        public static byte[] AcuseVerificacionArticulo69 { get { return Bytes("AcuseVerificacionArticulo69.rpt"); } }
        public static byte[] AcuseVerificacionArticulo69B { get { return Bytes("AcuseVerificacionArticulo69B.rpt"); } }

        public static Bitmap A69 { get { return Blank(); } }
        public static Bitmap A69B { get { return Blank(); } }
        public static Bitmap bitacora69 { get { return Blank(); } }
        public static Bitmap bitacora69b { get { return Blank(); } }
        public static Bitmap BlackListBackground { get { return Blank(); } }
        public static Bitmap Company_icon2 { get { return Blank(); } }
        public static Bitmap ConcentradoA69 { get { return Blank(); } }
        public static Bitmap ConcentradoA69B { get { return Blank(); } }
        public static Bitmap Configuration_Wizard { get { return Blank(); } }
        public static Bitmap DownloadDOF { get { return Blank(); } }
        public static Bitmap DownloadNOT { get { return Blank(); } }
        public static Bitmap DownSAT { get { return Blank(); } }
        public static Bitmap ExportXML { get { return Blank(); } }
        public static Bitmap Group { get { return Blank(); } }
        public static Bitmap Group_Configuration { get { return Blank(); } }
        public static Bitmap HISTORIAL_DOF { get { return Blank(); } }
        public static Bitmap HISTORIAL_NOT { get { return Blank(); } }
        public static Bitmap HistorialSAT_New { get { return Blank(); } }
        public static Bitmap icons8_pdf_2_48 { get { return Blank(); } }
        public static Bitmap ln_icono { get { return Blank(); } }
        public static Bitmap RFCX32_2 { get { return Blank(); } }
    }
}
