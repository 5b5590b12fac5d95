/*
 * Holds one detail entry listed under CLS_BitacoraDOFInfo.Detalles: an integer Id, two text fields
 * and a double total, with FieldNames giving the external name for each property.
 */
namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Bitacoras
{
    public class CLS_BitacoraDOFDETInfo
    {
        public int Id { get; set; }
        public string ArticuloLocal { get; set; }
        public string TipoLocal { get; set; }
        public double TotalDescargados { get; set; }

        public class FieldNames
        {
            /// <summary>
            /// Id maps to Num_Doc rather than its own property name, so any name-based lookup must
            /// use this constant.
            /// </summary>
            public const string Id = "Num_Doc";
            public const string ArticuloLocal = "ArticuloLocal";
            public const string TipoLocal = "TipoLocal";
            public const string TotalDescargados = "TotalDescargados";

            public FieldNames() {}
        }
    }
}
