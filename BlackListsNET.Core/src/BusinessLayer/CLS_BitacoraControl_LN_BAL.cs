using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Bitácora de las descargas de las listas del SAT (book BitacoraControl_LN: encabezado por
    /// ejecución y detalle con los totales de cada lista).
    /// </summary>
    public class CLS_BitacoraControl_LN_BAL
    {
        private CLS_BitacoraControl_LN_DAL BitacoraDAL = new CLS_BitacoraControl_LN_DAL();
        private const string TemplateVersion = "1.0.0.0";

        /// <summary>
        /// La bitácora con ese Id, o null si no existe.
        /// </summary>
        public CLS_BitacoraControl_LN_Info GetEntityObject(int Id)
        {
            try
            {
                CLS_BitacoraControl_LN_Info Info = BitacoraDAL.GetEntityObject(Id);
                return (Info != null && Info.Id > 0) ? Info : null;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraControl_LN_BAL.GetEntityObject: " + ex.Message);
            }
        }

        /// <summary>
        /// Inserta la bitácora cuando su Id es 0, en otro caso la actualiza. Devuelve su Id.
        /// </summary>
        public int Save(CLS_BitacoraControl_LN_Info BitacoraInfo)
        {
            try
            {
                if (BitacoraInfo == null)
                    return 0;
                return BitacoraInfo.Id == 0 ? BitacoraDAL.Insert(BitacoraInfo) : BitacoraDAL.Update(BitacoraInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraControl_LN_BAL.Save: " + ex.Message);
            }
        }

        /// <summary>
        /// Guarda el resultado de la descarga: fin, estatus, mensaje, fechas de cambio y detalle.
        /// </summary>
        public void UpdateResul(CLS_BitacoraControl_LN_Info BitacoraInfo)
        {
            try
            {
                BitacoraDAL.UpdateResul(BitacoraInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraControl_LN_BAL.UpdateResul: " + ex.Message);
            }
        }

        /// <summary>
        /// Marca si el correo con el resultado se envió.
        /// </summary>
        public void UpdateEnvioCorreo(CLS_BitacoraControl_LN_Info BitacoraInfo)
        {
            try
            {
                BitacoraDAL.UpdateEnvioCorreo(BitacoraInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraControl_LN_BAL.UpdateEnvioCorreo: " + ex.Message);
            }
        }

        /// <summary>
        /// Id de la última descarga terminada correctamente, 0 si no hay ninguna.
        /// </summary>
        public int GetIdLastBitacora()
        {
            return BitacoraDAL.GetIdLastBitacora();
        }

        /// <summary>
        /// Las descargas registradas, de la más reciente a la más antigua.
        /// </summary>
        public DataTable GetHistorial()
        {
            try
            {
                return BitacoraDAL.GetHistorial();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraControl_LN_BAL.GetHistorial: " + ex.Message);
            }
        }

        /// <summary>
        /// Estructura del book de la bitácora.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_BitacoraControl_LN_DAL.BookName, "Bitácora de descargas de las listas negras del SAT.", TemplateVersion,
                CLS_BookStructureBuilder.GetFields(
                    "FHA_INICIO,Fecha,0", "FHA_FIN,Fecha,0", "Evento,Texto,500", "Articulo,Numero,0", "TipoAccion,Numero,0",
                    "Estatus,Texto,50", "Mensaje,Texto,5000", "NoControl,Texto,50", "CorreoEnviado,SINO,0",
                    "FHA_CAMBIO_SAT_69,Texto,500", "FHA_CAMBIO_DOC_69,Texto,500", "FHA_CAMBIO_SAT_69B,Texto,500", "FHA_CAMBIO_DOC_69B,Texto,500",
                    "ArticuloLocal,Texto,50,D", "TipoLocal,Texto,100,D", "TOT_DescargadosLocal,Numero,0,D", "TOT_EliminadosLocal,Numero,0,D", "GranTotalLocal,Numero,0,D"));
        }
    }
}
