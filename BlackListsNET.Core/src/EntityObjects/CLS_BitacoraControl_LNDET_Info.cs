namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
    /// <summary>
    /// Esta entidad guardará la información del detalle del evento de descarga, en este caso, almacenará que tipo de artículo y cuanto
    /// registros descargo o elimino
    /// </summary>
    public class CLS_BitacoraControl_LNDET_Info
    {
        /// <summary>
        /// El identificador único de este detalle
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Artículo que descargo
        /// </summary>
        public string ArticuloLocal { get; set; }
        /// <summary>
        /// Que tipo de información descargo del artículo
        /// </summary>
        public string TipoLocal { get; set; }
        /// <summary>
        /// Que cantidad
        /// </summary>
        public int TOT_DescargadosLocal { get; set; }
        /// <summary>
        /// Que cantidad resulto eliminado
        /// </summary>
        public int TOT_EliminadosLocal   { get; set; }
        /// <summary>
        /// Total en general entre los dos
        /// </summary>
        public int GranTotalLocal { get; set; }
        
        /// <summary>
        /// Nombres para los campos del objeto <see cref="CLS_BitacoraControl_LNDET_Info"/>
        /// </summary>
        public class FieldNames
        {
            /// <summary>
            /// Campo del nombre de <see cref="CLS_BitacoraControl_LNDET_Info.Id"/> 
            /// </summary>
            public const string Id = "Num_Doc";
            /// <summary>
            /// Campo del nombre de <see cref="CLS_BitacoraControl_LNDET_Info.ArticuloLocal"/> 
            /// </summary>
            public const string ArticuloLocal = "ArticuloLocal";
            /// <summary>
            /// Campo del nombre de <see cref="CLS_BitacoraControl_LNDET_Info.TipoLocal"/>
            /// </summary>
            public const string TipoLocal = "TipoLocal";
            /// <summary>
            /// Campo del nombre de <see cref="CLS_BitacoraControl_LNDET_Info.TOT_DescargadosLocal"/> 
            /// </summary>
            public const string TOT_DescargadosLocal = "TOT_DescargadosLocal";
            /// <summary>
            /// Campo del nombre de <see cref="CLS_BitacoraControl_LNDET_Info.TOT_EliminadosLocal"/> 
            /// </summary>
            public const string TOT_EliminadosLocal = "TOT_EliminadosLocal";
            /// <summary>
            /// Campo del nombre de <see cref="CLS_BitacoraControl_LNDET_Info.GranTotalLocal"/> 
            /// </summary>
            public const string GranTotalLocal = "GranTotalLocal";
        }
    }
}
