using System;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.DOF
{
    /// <summary>
    /// Taxpayer record with review data on top of the published fields. RFC and NUM_OFICIO are
    /// plain strings with no format check here.
    /// </summary>
    public class CLS_RFCDOF69BInfo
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
        public string RazonSocial { get; set; }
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
        /// Text, not DateTime, so any value from the source is kept unparsed.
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
        /// Dato que indica la forma en la que ingreso los datos. 0 => Manual, 1 => Batch, 2 => WS
        /// </summary>
        public string Origen { get; set; }

        /// <summary>
        /// BL, no listados, etc...
        /// </summary>
        public string EstatusInvestigacion { get; set; }

        /// <summary>
        /// Usuario que cambio el estatus de la investigación
        /// </summary>
        public string UsuarioCambioEstatus { get; set; }

        /// <summary>
        /// Si el RFC fue consultado y no pasó validación, se guarda la fecha y hora en que fue consultado.
        /// </summary>
        public DateTime FechaValidacionRFC { get; set; }

        /// <summary>
        /// Holds a second review status next to EstatusInvestigacion; nothing here ties the two
        /// values together, so each can be set separately.
        /// </summary>
        public string EstatusInvestigacionGeneral { get; set; }

        /// <summary>
        /// Pairs with EstatusInvestigacionGeneral the way UsuarioCambioEstatus pairs with
        /// EstatusInvestigacion.
        /// </summary>
        public string UsuarioCambioEstatusGeneral { get; set; }

        /// <summary>
        /// Column names for mapping. Id maps to NUM_DOC; a new property needs a constant here too,
        /// or it has no column name to map to.
        /// </summary>
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string RFC = "RFC";
            public const string RazonSocial = "RazonSocial";
            public const string Tipo = "Tipo";
            public const string NUM_OFICIO = "NUM_OFICIO";
            public const string FechaDePublicacion = "FechaDePublicacion";
            public const string FhaNotificacionOficioPresuncion = "FhaNotificacionOficioPresuncion";
            public const string FhaAltaDoc = "FhaAltaDoc";
            public const string URL_doc = "URL_doc";
            public const string Origen = "Origen";
            public const string EstatusInvestigacion = "EstatusInvestigacion";
            public const string UsuarioCambioEstatus = "UsuarioCambioEstatus";
            public const string FechaValidacionRFC = "FechaValidacionRFC";
            public const string EstatusInvestigacionGeneral = "EstatusInvestigacionGeneral";
            public const string UsuarioCambioEstatusGeneral = "UsuarioCambioEstatusGeneral";

            public FieldNames() {}
        }
    }
}
