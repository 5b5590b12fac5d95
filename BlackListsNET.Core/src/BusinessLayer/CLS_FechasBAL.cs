using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Book Fechas: fechas (día y mes, sin año) con su descripción.
    /// </summary>
    public class CLS_FechasBAL
    {
        public const string BookName = "Fechas";
        private const string TemplateVersion = "1.0.0.0";

        /// <summary>
        /// Estructura del book de fechas.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Fechas del año (día y mes) con su descripción.", TemplateVersion,
                CLS_BookStructureBuilder.GetFields("Dia,Numero,0", "Mes,Numero,0", "Descripcion,Texto,500"));
        }
    }
}
