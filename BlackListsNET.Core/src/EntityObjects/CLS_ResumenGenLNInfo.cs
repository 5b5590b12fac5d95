using System;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
    /// <summary>
    /// Entidad que guardará un resumen de las coincidencias encontradas en un a verificación local
    /// </summary>
    public class CLS_ResumenGenLNInfo
    {
        /// <summary>
        /// El nombre de la tabla del campo
        /// </summary>
        public class FieldNames
        {
            /// <summary>
            /// Id del campo [dbo].[LN_Resumen].[NUM_DOC]
            /// </summary>
            public const string Id = "NUM_DOC";
            /// <summary>
            /// Id del campo [dbo].[LN_Resumen].[RFC]
            /// </summary>
            public const string RFC = "RFC";
            /// <summary>
            /// Id del campo [dbo].[LN_Resumen].[RazonSocial]
            /// </summary>
            public const string RazonSocial = "RazonSocial";
            /// <summary>
            /// Id del campo [dbo].[LN_Resumen].[Origen]
            /// </summary>
            public const string Origen = "Origen";
            /// <summary>
            /// Id del campo [dbo].[LN_Resumen].[EstatusInvestigacionGeneral]
            /// </summary>
            public const string EstatusInvestigacionGeneral = "EstatusInvestigacionGeneral";
            /// <summary>
            /// Id del campo [dbo].[LN_Resumen].[UsuarioCambioEstatusGeneral]
            /// </summary>
            public const string UsuarioCambioEstatusGeneral = "UsuarioCambioEstatusGeneral";
            /// <summary>
            /// Es un valor booleano, almacena true si el RFC se localizo en la lista SAT en su respectivo registro
            /// </summary>
            public const string SAT = "SAT";
            /// <summary>
            /// Identifica si es un registro del artículo 69 o 69-B
            /// </summary>
            public const string TipoSAT = "TipoSAT";
            /// <summary>
            /// La fecha en la que este registro de la lista del SAT se publico
            /// </summary>
            public const string Fecha_SAT = "Fecha_SAT";
            /// <summary>
            /// Es un valor booleano, almacena true si el RFC se localizo en la lista DOF en su respectivo registro
            /// </summary>
            public const string DOF = "DOF";
            /// <summary>
            /// Identifica si es un registro del artículo 69 o 69-B
            /// </summary>
            public const string TipoDOF = "TipoDOF";
            /// <summary>
            /// La fecha en la que este registro de la lista del 69B se publico
            /// </summary>
            public const string Fecha_DOF = "Fecha_DOF";
            /// <summary>
            /// Este campo es calculado, este dato es extraido de la columna <see cref="Fecha_DOF"/> Y <see cref="Fecha_SAT"/> y son los días restantes para la publicación en el DOF o la presunción DOF
            /// </summary>
            public const string Dias_Restantes = "Dias_Restantes";
            /// <summary>
            /// Notificación
            /// </summary>
            public const string Notificaciones = "Notificaciones";
            /// <summary>
            /// Tipo de la notificación
            /// </summary>
            public const string TipoNotificacion = "TipoNotificacion";
            /// <summary>
            /// Fecha en que se mando la notificación
            /// </summary>
            public const string Fecha_Notificacion = "Fecha_Notificacion";
            /// <summary>
            /// Por si sale algún error
            /// </summary>
            public const string Advertencia = "Advertencia";
            /// <summary>
            /// Nos dirá si el registro es del articulo 69 o 69-B
            /// </summary>
            public const string Articulo = "Articulo";
        }
        /// <summary>
        /// Id del campo [dbo].[LN_Resumen].[NUM_DOC]
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Id del campo [dbo].[LN_Resumen].[RFC]
        /// </summary>
        public string RFC { get; set; }
        /// <summary>
        /// Id del campo [dbo].[LN_Resumen].[RazonSocial]
        /// </summary>
        public string RazonSocial { get; set; }
        /// <summary>
        /// Id del campo [dbo].[LN_Resumen].[Origen]
        /// </summary>
        public string Origen { get; set; }
        /// <summary>
        /// Id del campo [dbo].[LN_Resumen].[EstatusInvestigacionGeneral]
        /// </summary>
        public string EstatusInvestigacionGeneral { get; set; }
        /// <summary>
        /// Id del campo [dbo].[LN_Resumen].[UsuarioCambioEstatusGeneral]
        /// </summary>
        public string UsuarioCambioEstatusGeneral { get; set; }
        /// <summary>
        /// Es un valor booleano, almacena true si el RFC se localizo en la lista SAT en su respectivo registro
        /// </summary>
        public bool SAT { get; set; }
        /// <summary>
        /// Identifica si es un registro del artículo 69 o 69-B
        /// </summary>
        public string TipoSAT { get; set; }
        /// <summary>
        /// La fecha en la que este registro de la lista del SAT se publico
        /// </summary>
        public DateTime Fecha_SAT { get; set; }
        /// <summary>
        /// Es un valor booleano, almacena true si el RFC se localizo en la lista DOF en su respectivo registro
        /// </summary>
        public bool DOF { get; set; }
        /// <summary>
        /// Identifica si es un registro del artículo 69 o 69-B
        /// </summary>
        public string TipoDOF { get; set; }
        /// <summary>
        /// La fecha en la que este registro de la lista del 69B se publico
        /// </summary>
        public DateTime Fecha_DOF { get; set; }
        /// <summary>
        /// Este campo es calculado, este dato es extraido de la columna <see cref="Fecha_DOF"/> Y <see cref="Fecha_SAT"/> y son los días restantes para la publicación en el DOF o la presunción DOF
        /// </summary>
        public string  Dias_Restantes  { get; set; }
        /// <summary>
        /// Notificación
        /// </summary>
        public bool Notificaciones { get; set; }
        /// <summary>
        /// Tipo de la notificación
        /// </summary>
        public string TipoNotificacion  { get; set; }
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
