using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Book RFCS_Notificados_LN: RFCs ya notificados por el correo de RFCs nuevos, para que no se
    /// notifiquen en las descargas posteriores (lo llenan los scripts de RFCs nuevos).
    /// </summary>
    public class CLS_RFCS_NotificadosBAL
    {
        private const string TemplateVersion = "1.0.0.0";

        /// <summary>
        /// Estructura del book de RFCs notificados.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_RFCS_NotificadosDAL.BookName, "RFCs notificados de las listas negras.", TemplateVersion,
                CLS_BookStructureBuilder.GetFields("FHA_Alta_RFC,Fecha,0", "RFC,Texto,50", "Tipo,Texto,50", "Articulo,Texto,50", "DocumentoId,Numero,0", "Notificado,SINO,0"));
        }
    }
}
