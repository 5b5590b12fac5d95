// Stand-in for the maker's platform (LORVAVEX.PROCNASA.BusinessLayer): date helpers.
using System.Globalization;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public static class CLS_DateTime
    {
        /// <summary>The short date pattern of the current culture, e.g. "dd/MM/yyyy" for es-MX.</summary>
        public static string GetCurrentDateFormatsCustom()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }
    }
}
