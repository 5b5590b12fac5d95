using System;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
    /// <summary>
    /// Entidad que representa a un RFC del artículo 69 del código fiscal de la federación
    /// </summary>
    public class CLS_Articulo69Info
    {
        /// <summary>
        /// Campos de de 69
        /// </summary>
        public class FielNames
        {
            /// <summary>
            /// Identificador único de la entidad
            /// </summary>
            public const string Id = "NUM_DOC";
            /// <summary>
            /// RFC del documento
            /// </summary>
            public const string RFC = "RFC";
            /// <summary>
            /// Razón social del RFC
            /// </summary>
            public const string RazonSocial = "RazonSocial";
            /// <summary>
            /// Tipo de RFC
            /// </summary>
            public const string Tipo = "Tipo";
            /// <summary>
            /// Persona
            /// </summary>
            public const string Persona = "Persona";
            /// <summary>
            /// Fecha inicial en que inicia la publición de el SAT
            /// </summary>
            public const string FechaInicial = "FechaInicial";
            /// <summary>
            /// Fecha inicial en que se publica en el DOF
            /// </summary>
            public const string FechaPublicacion = "FechaPublicacion";
            /// <summary>
            /// Fecha en que se sube la lista de the SAT de proveedores
            /// </summary>
            public const string FechaListaSAT = "FechaListaSAT";
            /// <summary>
            /// Fecha en que se actualiza la lista descargada de proovedores
            /// </summary>
            public const string FechaActualizacionLista = "FechaActualizacionLista";
            /// <summary>
            /// Fecha de validación del RFC
            /// </summary>
            public const string FechaValidacionRFC = "FechaValidacionRFC";
            /// <summary>
            /// Estatus de la investigación
            /// </summary>
            public const string EstatusInvestigacion = "EstatusInvestigacion";
            /// <summary>
            /// Origen del registro
            /// </summary>
            public const string Origen = "Origen";
            /// <summary>
            /// Monto
            /// </summary>
            public const string Monto = "Monto";
            /// <summary>
            /// Motivo
            /// </summary>
            public const string Motivo = "Motivo";
            /// <summary>
            /// Entidad Federativa
            /// </summary>
            public const string EntidadFederativa = "EntidadFederativa";
            /// <summary>
            /// Campo que se usa para el manejo de errores visuales durante la importación de RFCs desde un archivo externo
            /// </summary>
            public const string Warning = "Warning";
            /// <summary>
            /// Campo que se usa junto con <see cref="Warning"/>
            /// </summary>
            public const string ValorOriginal = "ValorOriginal";
            /// <summary>
            /// Fecha inicial corregida
            /// </summary>
            public const string FechaInicialCorregida = "FechaInicialCorregida";
            /// <summary>
            /// Usuario que realizó el cambio del RFC en estatus general
            /// </summary>
            public const string UsuarioCambioEstatus = "UsuarioCambioEstatus";
            /// <summary>
            /// Campo que almacena si el RFC esta en el concentrado de proveedores
            /// </summary>
            public const string EstaEnConcentrado = "EstaEnConcentrado";
        }

        /// <summary>
        /// Identificador único de la entidad
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// RFC del documento
        /// </summary>
        public string RFC { get; set; }
        /// <summary>
        /// Razón social del RFC
        /// </summary>
        public string RazonSocial { get; set; }
        /// <summary>
        /// Tipo de RFC
        /// </summary>
        public string Tipo { get; set; }
        /// <summary>
        /// Persona
        /// </summary>
        public string Persona { get; set; }
        /// <summary>
        /// Fecha inicial en que inicia la publición de el SAT
        /// </summary>
        public string FechaInicial { get; set; }
        /// <summary>
        /// Fecha inicial en que se publica en el DOF
        /// </summary>
        public string FechaPublicacion { get; set; }
        /// <summary>
        /// Fecha en que se sube la lista de the SAT de proveedores
        /// </summary>
        public string FechaListaSAT { get; set; }
        /// <summary>
        /// Fecha en que se actualiza la lista descargada de proovedores
        /// </summary>
        public string FechaActualizacionLista { get; set; }
        /// <summary>
        /// Fecha de validación del RFC
        /// </summary>
        public DateTime FechaValidacionRFC { get; set; }
        /// <summary>
        /// Estatus de la investigación
        /// </summary>
        public string EstatusInvestigacion { get; set; }
        /// <summary>
        /// Origen del registro
        /// </summary>
        public string Origen { get; set; }
        /// <summary>
        /// Monto
        /// </summary>
        public string Monto { get; set; }
        /// <summary>
        /// Motivo
        /// </summary>
        public string Motivo { get; set; }
        /// <summary>
        /// Entidad Federativa
        /// </summary>
        public string EntidadFederativa { get; set; }
        /// <summary>
        /// Campo que se usa para el manejo de errores visuales durante la importación de RFCs desde un archivo externo
        /// </summary>
        public bool Warning { get; set; }
        /// <summary>
        /// Campo que se usa junto con <see cref="Warning"/>
        /// </summary>
        public string ValorOriginal { get; set; }
        /// <summary>
        /// Fecha inicial corregida
        /// </summary>
        public DateTime FechaInicialCorregida { get; set; }
        /// <summary>
        /// Usuario que realizó el cambio de el estatus 
        /// </summary>
        public string UsuarioCambioEstatus { get; set; }
        /// <summary>
        /// Campo que almacena si el RFC esta en el concentrado de proveedores
        /// </summary>
        public string EstaEnConcentrado { get; set; }
    }
}
