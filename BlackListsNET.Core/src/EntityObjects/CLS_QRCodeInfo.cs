namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
    /// <summary>
    /// Entidad que almacena el código QR de un comprobante
    /// </summary>
    public class CLS_QRCodeInfo
    {
        /// <summary>
        /// Identificador único de la entidad
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Identificador del comprobante
        /// </summary>
        public int ComprobanteId { get; set; }
        /// <summary>
        /// Identificador del libro del comprobante
        /// </summary>
        public int ComprobanteBookId { get; set; }
        /// <summary>
        /// Dirección del comprobante
        /// </summary>
        public CLS_Enums_Info.eCFDDirection Direction { get; set; }
        /// <summary>
        /// Imagen del código QR
        /// </summary>
        public byte[] QRCode { get; set; }
    }
}
