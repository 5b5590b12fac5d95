/*
 * Holds a header entry with start and end DateTimes, text event, status, message and control
 * fields, two double-typed fields, a sent flag and a list of CLS_BitacoraNotificacionesDETInfo
 * details. FieldNames has one constant for each scalar property; Detalles has none, so the detail
 * list is carried apart from those named fields.
 */
using System;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Bitacoras
{
    public class CLS_BitacoraNotificacionesInfo
    {
        public int Id { get; set; }
        public DateTime FHA_INI { get; set; }
        public DateTime FHA_FIN { get; set; }
        public string Evento { get; set; }
        public double Articulo { get; set; }
        public double TipoAccion { get; set; }
        public string Estatus { get; set; }
        public string Mensaje { get; set; }
        public string NoControl { get; set; }
        public bool CorreoEnviado { get; set; }
        /// <summary>
        /// Not initialized here, so it is null until a caller assigns a list.
        /// </summary>
        public List<CLS_BitacoraNotificacionesDETInfo> Detalles { get; set; }

        public class FieldNames
        {
            /// <summary>
            /// Uppercase NUM_DOC, while the detail class uses Num_Doc for its Id.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string FHA_INI = "FHA_INI";
            public const string FHA_FIN = "FHA_FIN";
            public const string Evento = "Evento";
            public const string Articulo = "Articulo";
            public const string TipoAccion = "TipoAccion";
            public const string Estatus = "Estatus";
            public const string Mensaje = "Mensaje";
            public const string NoControl = "NoControl";
            public const string CorreoEnviado = "CorreoEnviado";

            public FieldNames() {}
        }
    }
}
