using System;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
    /// <summary>
    /// Entidad que guardará en bitácora el resumen de las coincidencias encontradas en una verificación
    /// </summary>
    public class CLS_BitacoraResumenLNInfo
    {
        /// <summary>
        /// Nombres de los campos de la entidad
        /// </summary>
        public class FieldNames
        {
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.Id"/>
            /// </summary>
            public const string Id = "NUM_DOC";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.RFC"/>
            /// </summary>
            public const string RFC = "RFC";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.RazonSocial"/>
            /// </summary>
            public const string RazonSocial = "RazonSocial";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.Origen"/>
            /// </summary>
            public const string Origen = "Origen";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.EstatusInvestigacionGeneral"/>
            /// </summary>
            public const string EstatusInvestigacionGeneral = "EstatusInvestigacionGeneral";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.UsuarioCambioEstatusGeneral"/>
            /// </summary>
            public const string UsuarioCambioEstatusGeneral = "UsuarioCambioEstatusGeneral";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.SAT"/>
            /// </summary>
            public const string SAT = "SAT";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.TipoSAT"/>
            /// </summary>
            public const string TipoSAT = "TipoSAT";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.Fecha_SAT"/>
            /// </summary>
            public const string Fecha_SAT = "Fecha_SAT";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.DOF"/>
            /// </summary>
            public const string DOF = "DOF";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.TipoDOF"/>
            /// </summary>
            public const string TipoDOF = "TipoDOF";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.Fecha_DOF"/>
            /// </summary>
            public const string Fecha_DOF = "Fecha_DOF";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.Dias_Restantes"/>
            /// </summary>
            public const string Dias_Restantes = "Dias_Restantes";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.Notificaciones"/>
            /// </summary>
            public const string Notificaciones = "Notificaciones";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.TipoNotificacion"/>
            /// </summary>
            public const string TipoNotificacion = "TipoNotificacion";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.Fecha_Notificacion"/>
            /// </summary>
            public const string Fecha_Notificacion = "Fecha_Notificacion";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.Advertencia"/>
            /// </summary>
            public const string Advertencia = "Advertencia";
            /// <summary>
            /// Campo <see cref="CLS_BitacoraResumenLNInfo.Articulo"/>
            /// </summary>
            public const string Articulo = "Articulo";
        }
        /// <summary>
        /// Identificador único del registro
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// RFC del registro
        /// </summary>
        public string RFC { get; set; }
        /// <summary>
        /// Razón social del RFC
        /// </summary>
        public string RazonSocial { get; set; }
        /// <summary>
        /// Origen del registro
        /// </summary>
        public string Origen { get; set; }
        /// <summary>
        /// Estatus general de la investigación
        /// </summary>
        public string EstatusInvestigacionGeneral { get; set; }
        /// <summary>
        /// Usuario que cambió el estatus general
        /// </summary>
        public string UsuarioCambioEstatusGeneral { get; set; }
        /// <summary>
        /// Es true si el RFC se localizo en la lista SAT
        /// </summary>
        public bool SAT { get; set; }
        /// <summary>
        /// Tipo del registro en la lista SAT
        /// </summary>
        public string TipoSAT { get; set; }
        /// <summary>
        /// La fecha de publicación en la lista SAT
        /// </summary>
        public DateTime Fecha_SAT { get; set; }
        /// <summary>
        /// Es true si el RFC se localizo en la lista DOF
        /// </summary>
        public bool DOF { get; set; }
        /// <summary>
        /// Tipo del registro en la lista DOF
        /// </summary>
        public string TipoDOF { get; set; }
        /// <summary>
        /// La fecha de publicación en el DOF
        /// </summary>
        public DateTime Fecha_DOF { get; set; }
        /// <summary>
        /// Días restantes para la publicación en el DOF
        /// </summary>
        public string Dias_Restantes { get; set; }
        /// <summary>
        /// Notificación
        /// </summary>
        public bool Notificaciones { get; set; }
        /// <summary>
        /// Tipo de la notificación
        /// </summary>
        public string TipoNotificacion { get; set; }
        /// <summary>
        /// Fecha en que se mando la notificación
        /// </summary>
        public DateTime Fecha_Notificacion { get; set; }
        /// <summary>
        /// Por si sale algún error
        /// </summary>
        public string Advertencia { get; set; }
        /// <summary>
        /// Nos dirá si el registro es del articulo 69 o 69-B
        /// </summary>
        public string Articulo { get; set; }
    }
}
