using System;
using System.Globalization;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using QRCoder;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Código QR de verificación del SAT de un comprobante, que el reporte del PDF del comprobante
    /// lee del book eFact_QRCode.
    /// </summary>
    public class CLS_QRCodeBAL
    {
        private CLS_QRCodeDAL QRCodeDAL = new CLS_QRCodeDAL();
        private const string UrlVerificacion = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx";

        /// <summary>
        /// Genera la imagen PNG del QR con los datos del comprobante (formato del SAT según la
        /// versión del CFDI; a partir de la 3.3 lleva la URL de verificación y los últimos 8
        /// caracteres del sello) y la guarda para el comprobante, reemplazando la que tuviera.
        /// PixelesPorModulo es el tamaño en pixeles de cada cuadro del código.
        /// </summary>
        public void BuildAndInsertQRCode(int ComprobanteBookId, int ComprobanteId, double Total, double TipoCambio, string VersionCFDI, string Sello,
            string RFCEmisor, string RFCReceptor, string UUID, int PixelesPorModulo, CLS_Enums_Info.eCFDDirection Direction)
        {
            try
            {
                string Texto;
                if ((VersionCFDI ?? string.Empty).StartsWith("3.2") || (VersionCFDI ?? string.Empty).StartsWith("3.0"))
                {
                    Texto = string.Format("?re={0}&rr={1}&tt={2}&id={3}", RFCEmisor, RFCReceptor, Total.ToString("0000000000.000000", CultureInfo.InvariantCulture), UUID);
                }
                else
                {
                    string Sello8 = (Sello ?? string.Empty).Length > 8 ? Sello.Substring(Sello.Length - 8) : (Sello ?? string.Empty);
                    Texto = string.Format("{0}?id={1}&re={2}&rr={3}&tt={4}&fe={5}", UrlVerificacion, UUID, RFCEmisor, RFCReceptor, Total.ToString("0.######", CultureInfo.InvariantCulture), Sello8);
                }

                CLS_QRCodeInfo QRCodeInfo = new CLS_QRCodeInfo();
                QRCodeInfo.ComprobanteBookId = ComprobanteBookId;
                QRCodeInfo.ComprobanteId = ComprobanteId;
                QRCodeInfo.Direction = Direction;
                using (QRCodeGenerator Generator = new QRCodeGenerator())
                using (QRCodeData Data = Generator.CreateQrCode(Texto, QRCodeGenerator.ECCLevel.M))
                {
                    QRCodeInfo.QRCode = new PngByteQRCode(Data).GetGraphic(PixelesPorModulo);
                }

                if (QRCodeDAL.QRCodeExists(ComprobanteId, ComprobanteBookId, Direction))
                    QRCodeDAL.Update(QRCodeInfo);
                else
                    QRCodeDAL.Insert(QRCodeInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_QRCodeBAL.BuildAndInsertQRCode: " + ex.Message);
            }
        }

        /// <summary>
        /// Borra el QR del comprobante.
        /// </summary>
        public void DeleteQRCode(int ComprobanteBookId, int ComprobanteId)
        {
            QRCodeDAL.DeleteQRCode(ComprobanteBookId, ComprobanteId);
        }
    }
}
