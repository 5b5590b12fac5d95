using System;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
    /// <summary>
    /// Esta entidad almacenará información resumida del que sucedio en la descaraga del archivo, es decir, si fue exitoso, que ocurrio en total y si hubo error
    /// por mantenimiento del SAT
    /// </summary>
    public class CLS_BitacoraControl_LN_Info
    {
        /// <summary>
        /// Nombres de los campos de la tabla [dbo].[Aud_Bitacora_LN_Bitacora]
        /// </summary>
        public class FieldNames
        {
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[NUM_DOC]
            /// </summary>
            public const string Id = "NUM_DOC";
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[FHA_INICIO]
            /// </summary>
            public const string FHA_INICIO = "FHA_INICIO";
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[FHA_FIN]
            /// </summary>
            public const string FHA_FIN = "FHA_FIN";
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[Evento]
            /// </summary>
            public const string Evento = "Evento";
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[Articulo]
            /// </summary>
            public const string Articulo = "Articulo";
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[TipoAccion]
            /// </summary>
            public const string TipoAccion = "TipoAccion";
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[Estatus]
            /// </summary>
            public const string Estatus = "Estatus";
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[Mensaje]
            /// </summary>
            public const string Mensaje = "Mensaje";
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[NoControl]
            /// </summary>
            public const string NoControl = "NoControl";
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[CorreoEnviado]
            /// </summary>
            public const string CorreoEnviado = "CorreoEnviado";
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[FHA_CAMBIO_SAT_69]
            /// </summary>
            public const string FHA_CAMBIO_SAT_69 = "FHA_CAMBIO_SAT_69";
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[FHA_CAMBIO_DOC_69]
            /// </summary>
            public const string FHA_CAMBIO_DOC_69 = "FHA_CAMBIO_DOC_69";
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[FHA_CAMBIO_SAT_69B]
            /// </summary>
            public const string FHA_CAMBIO_SAT_69B = "FHA_CAMBIO_SAT_69B";
            /// <summary>
            /// Campo de [dbo].[Aud_Bitacora_LN_Bitacora].[FHA_CAMBIO_DOC_69B]
            /// </summary>
            public const string FHA_CAMBIO_DOC_69B = "FHA_CAMBIO_DOC_69B";
        }
        /// <summary>
        /// El identificador único de este evento
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// La fecha en la que este evento inicio
        /// </summary>
        public DateTime FHA_INICIO { get; set; }
        /// <summary>
        /// La fecha en la que termino el evento
        /// </summary>
        public DateTime FHA_FIN { get; set; }
        /// <summary>
        /// En este campo se especifica que tipo de evento sucedio <see cref="Download.CLS_DownloadInfo.TipoEventosLN"/>
        /// </summary>
        public string Evento { get; set; }
        /// <summary>
        /// Que artículo se desargo o verifico <see cref="CLS_Enums_Info.ArticleType"/>
        /// </summary>
        public int Articulo { get; set; }
        /// <summary>
        /// El identificador del tipo de descarga del artículo verificado <see cref="CLS_Enums_Info.ArticleType"/>
        /// </summary>
        public int TipoAccion { get; set; }
        /// <summary>
        /// Cual fue el resultado del evento OK o error
        /// </summary>
        public string Estatus { get; set; }
        /// <summary>
        /// en caso de error o cualquier mensaje informativo extra
        /// </summary>
        public string Mensaje { get; set; }
        /// <summary>
        /// El número de control generado por la aplicación de LORVAVEX (BlackListsNetDesktop)
        /// </summary>
        public string NoControl { get; set; }
        /// <summary>
        /// Variable de control para el envio de correos 
        /// </summary>
        public bool CorreoEnviado { get; set; }
        /// <summary>
        /// Fecha de cambios del 69 del SAT
        /// </summary>
        public string FHA_CAMBIO_SAT_69 { get; set; }
        /// <summary>
        /// Fecha de cambio del 69 del DOF
        /// </summary>
        public string FHA_CAMBIO_DOC_69 { get; set; }
        /// <summary>
        /// Fecha de cambios del 69B del SAT
        /// </summary>
        public string FHA_CAMBIO_SAT_69B { get; set; }
        /// <summary>
        /// Fecha de cambio del 69B del DOF
        /// </summary>
        public string FHA_CAMBIO_DOC_69B { get; set; }
        /// <summary>
        /// Detalles del evento en local
        /// </summary>
        public List<CLS_BitacoraControl_LNDET_Info> Detalles { get; set; }
    }
}
