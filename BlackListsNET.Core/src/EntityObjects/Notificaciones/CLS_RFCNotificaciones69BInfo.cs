using System;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Notificaciones
{
    /// <summary>
    /// Entidad que guardará los RFCs del artículo 69-B
    /// </summary>
    public class CLS_RFCNotificaciones69BInfo
    {
        /// <summary>
        /// Nombre de los campos que existen en en el nombre de la tabla [dbo].[Rfcs_Detinatarios
        /// </summary>
        public class FieldNames
        {
            /// <summary>
            /// Campo que se llama <see cref="Id"/>
            /// </summary>
            public const string Id = "NUM_DOC";
            /// <summary>
            /// Campo que se llama <see cref="RFC"/>
            /// </summary>
            public const string RFC = "RFC";
            /// <summary>
            /// Campo que se llama <see cref="RazonSocial"/>
            /// </summary>
            public const string RazonSocial = "RazonSocial";
            /// <summary>
            /// Campo que se llama <see cref="Tipo"/>
            /// </summary>
            public const string Tipo = "Tipo";
            /// <summary>
            /// Campo que se llama <see cref="NUM_OFICIO"/>
            /// </summary>
            public const string NUM_OFICIO = "NUM_OFICIO";
            /// <summary>
            /// Campo que se llama <see cref="FechaDePublicacion"/>
            /// </summary>
            public const string FechaDePublicacion = "FechaDePublicacion";
            /// <summary>
            /// Campo que se llama <see cref="FhaNotificacionOficioPresuncion"/>
            /// </summary>
            public const string FhaNotificacionOficioPresuncion = "FhaNotificacionOficioPresuncion";
            /// <summary>
            /// Campo que se llama <see cref="FhaAltaDoc"/>
            /// </summary>
            public const string FhaAltaDoc = "FhaAltaDoc";
            /// <summary>
            /// Campo que se llama <see cref="URL_doc"/>
            /// </summary>
            public const string URL_doc = "URL_doc";
            /// <summary>
            /// Campo que se llama <see cref="Origen"/>
            /// </summary>
            public const string Origen = "Origen";
            /// <summary>
            /// Campo que se llama <see cref="EstatusInvestigacion"/>
            /// </summary>
            public const string EstatusInvestigacion = "EstatusInvestigacion";
            /// <summary>
            /// Campo que se llama <see cref="UsuarioCambioEstatus"/>
            /// </summary>
            public const string UsuarioCambioEstatus = "UsuarioCambioEstatus";
            /// <summary>
            /// Campo que se llama <see cref="FechaValidacionRFC"/>
            /// </summary>
            public const string FechaValidacionRFC = "FechaValidacionRFC";
            /// <summary>
            /// Campo que se llama <see cref="EstatusInvestigacionGeneral"/>
            /// </summary>
            public const string EstatusInvestigacionGeneral = "EstatusInvestigacionGeneral";
            /// <summary>
            /// Campo que se llama <see cref="UsuarioCambioEstatusGeneral"/>
            /// </summary>
            public const string UsuarioCambioEstatusGeneral = "UsuarioCambioEstatusGeneral";
        }

        /// <summary>
        /// El ID único del campo de la tabla de [dbo].[Rfcs_Detinatarios]
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// El RFC del RFC
        /// </summary>
        public string RFC { get; set; }
        /// <summary>
        /// La razón social del RFC
        /// </summary>
        public string RazonSocial { get; set; }
        /// <summary>
        /// El tipo si es que tipo de RFC, "Presunto, Sobre Registrado, etc."
        /// </summary>
        public string Tipo { get; set; }
        /// <summary>
        /// El número del oficio con el que se publicó en el SAT y DOF
        /// </summary>
        public string NUM_OFICIO { get; set; }
        /// <summary>
        /// La fecha en al que se publicó en el DOF el registro
        /// </summary>
        public string FechaDePublicacion { get; set; }
        /// <summary>
        /// La cual es la fecha en que se público en el SAT
        /// </summary>
        public string FhaNotificacionOficioPresuncion { get; set; }
        /// <summary>
        /// El momento en el que fue agregado en la lista de Proveedores
        /// </summary>
        public DateTime FhaAltaDoc { get; set; }
        /// <summary>
        /// URL donde esta el notificación del oficio de la lista del 69-B
        /// </summary>
        public string URL_doc { get; set; }
        /// <summary>
        /// El origen del RFC, es este caso si es cliente o proveedor
        /// </summary>
        public string Origen { get; set; }
        /// <summary>
        /// El estatus de la investigación
        /// </summary>
        public string EstatusInvestigacion { get; set; }
        /// <summary>
        /// El usuario que cambio el estatus
        /// </summary>
        public string UsuarioCambioEstatus { get; set; }
        /// <summary>
        /// El momento en el cual el RFC es válido
        /// </summary>
        public DateTime FechaValidacionRFC { get; set; }
        /// <summary>
        /// El estatus general del registro, este es para asignar una bandera a los RFCs que ya han sido vistos por los usuarios
        /// </summary>
        public string EstatusInvestigacionGeneral { get; set; }
        /// <summary>
        /// El usuario que cambio el estatus general
        /// </summary>
        public string UsuarioCambioEstatusGeneral { get; set; }
    }
}
