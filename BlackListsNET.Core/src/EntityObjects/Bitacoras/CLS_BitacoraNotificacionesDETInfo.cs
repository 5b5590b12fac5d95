/*
 * Holds one detail entry listed under CLS_BitacoraNotificacionesInfo.Detalles: an integer Id, two
 * text fields and a double total, with FieldNames naming each property.
 */
namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Bitacoras
{
    public class CLS_BitacoraNotificacionesDETInfo
    {
        public int Id { get; set; }
        public string ArticuloLocal { get; set; }
        public string TipoLocal { get; set; }
        public double TotalDescargados { get; set; }

        public class FieldNames
        {
            /// <summary>
            /// Id maps to Num_Doc, not to its property name.
            /// </summary>
            public const string Id = "Num_Doc";
            public const string ArticuloLocal = "ArticuloLocal";
            public const string TipoLocal = "TipoLocal";
            public const string TotalDescargados = "TotalDescargados";

            public FieldNames() {}
        }
    }
}
