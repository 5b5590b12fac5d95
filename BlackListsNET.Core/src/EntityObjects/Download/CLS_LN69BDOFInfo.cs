using System;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Download
{
    /// <summary>
    /// One listed taxpayer as read from a downloaded list. Every value is a plain property with no
    /// checks, so nulls and empty strings pass through as given.
    /// </summary>
    public class CLS_LN69BDOFInfo
    {
        /// <summary>
        /// Llave de Identificación en la tabla: Numero del documento
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Registro Federal de Contribuyentes
        /// </summary>
        public string RFC { get; set; }
        /// <summary>
        /// Razon social
        /// </summary>
        public string Nombre { get; set; }
        /// <summary>
        /// Tipo de articulopublicado
        /// </summary>
        public string Tipo { get; set; }
        /// <summary>
        /// Numer de oficio sobre la falta
        /// </summary>
        public string NUM_OFICIO { get; set; }
        /// <summary>
        /// Fecha de Publicacion Oficial
        /// </summary>
        public string FechaDePublicacion { get; set; }
        /// <summary>
        /// Kept as text like FechaDePublicacion, so no date parsing or validation happens here;
        /// only FhaAltaDoc is a DateTime.
        /// </summary>
        public string FhaNotificacionOficioPresuncion { get; set; }
        /// <summary>
        /// Fecha de Alta en la BD
        /// </summary>
        public DateTime FhaAltaDoc { get; set; }
        /// <summary>
        /// Url del documento
        /// </summary>
        public string URL_doc { get; set; }

        /// <summary>
        /// Column names used when mapping this record. Id maps to the column NUM_DOC, not "Id", so
        /// renaming the property does not rename the column.
        /// </summary>
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string RFC = "RFC";
            public const string Nombre = "Nombre";
            public const string Tipo = "Tipo";
            public const string NUM_OFICIO = "NUM_OFICIO";
            public const string FechaDePublicacion = "FechaDePublicacion";
            public const string FhaNotificacionOficioPresuncion = "FhaNotificacionOficioPresuncion";
            public const string FhaAltaDoc = "FhaAltaDoc";
            public const string URL_doc = "URL_doc";

            public FieldNames() {}
        }
    }
}
