using System;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Download
{
    /// <summary>
    /// Same shape and column names as CLS_LN69BDOFInfo, kept as a separate type for the
    /// notifications list; a change to one has to be repeated in the other by hand.
    /// </summary>
    public class CLS_LN69BNOTIFICACIONESInfo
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
        /// Stored as text, with no parsing or date check done here.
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
        /// Id maps to NUM_DOC; every other constant matches its property name exactly.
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
