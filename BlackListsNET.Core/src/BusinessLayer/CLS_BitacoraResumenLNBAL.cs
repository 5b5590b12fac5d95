using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Book BitacoraResumenLN: bitácora del resumen de la verificación del 69-B por RFC (SAT, DOF y
    /// notificaciones), que llenan los procedimientos del resumen.
    /// </summary>
    public class CLS_BitacoraResumenLNBAL
    {
        public const string BookName = "BitacoraResumenLN";
        private const string TemplateVersion = "1.0.0.0";

        /// <summary>
        /// Estructura del book de la bitácora del resumen.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Bitácora del resumen de verificación de listas negras.", TemplateVersion,
                CLS_BookStructureBuilder.GetFields(
                    "RFC,Texto,50", "RazonSocial,Texto,5000", "Origen,Texto,50", "EstatusInvestigacionGeneral,Texto,500", "UsuarioCambioEstatusGeneral,Texto,50",
                    "SAT,SINO,0", "TipoSAT,Texto,1000", "Fecha_SAT,Fecha,0",
                    "DOF,SINO,0", "TipoDOF,Texto,1000", "Fecha_DOF,Fecha,0", "Dias_Restantes,Texto,100",
                    "Notificaciones,SINO,0", "TipoNotificacion,Texto,1000", "Fecha_Notificacion,Fecha,0",
                    "Advertencia,Texto,1000", "Articulo,Texto,50"));
        }
    }
}
