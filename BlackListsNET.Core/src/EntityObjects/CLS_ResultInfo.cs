namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
    /// <summary>
    /// Entidad para guardar el xml del comprobante fiscal
    /// </summary>
    public class CLS_ResultInfo
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// xml del comprobante
        /// </summary>
        public string XML { get; set; }
        /// <summary>
        /// del comprobante
        /// </summary>
        public string Folio { get; set; }
        /// <summary>
        /// del comprobante
        /// </summary>
        public string Serie { get; set; }
        /// <summary>
        /// del comprobante
        /// </summary>
        public string UUID { get; set; }
        /// <summary>
        /// RFC of the party being checked. RFCEmisor and RFCReceptor keep both sides of the
        /// comprobante, so this field shows which side matched without reading the XML.
        /// </summary>
        public string RFC { get; set; }
        /// <summary>
        /// del comprobante
        /// </summary>
        public string RFCReceptor { get; set; }
        /// <summary>
        /// del comprobante
        /// </summary>
        public string RFCEmisor { get; set; }
        /// <summary>
        /// del comprobante
        /// </summary>
        public double Total { get; set; }
        /// <summary>
        /// del comprobante
        /// </summary>
        public double TipoDeCambio { get; set; }
        /// <summary>
        /// del comprobante
        /// </summary>
        public string VersionCFDI { get; set; }        
    }
}
