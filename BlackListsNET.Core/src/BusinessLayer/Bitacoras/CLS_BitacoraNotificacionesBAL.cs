using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Bitacoras;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Bitacoras;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Bitacoras
{
    /// <summary>
    /// Bitácora de descargas de las notificaciones del 69-B.
    /// </summary>
    public class CLS_BitacoraNotificacionesBAL
    {
        private CLS_BitacoraNotificacionesDAL BitacoraDAL = new CLS_BitacoraNotificacionesDAL();
        private const string TemplateVersion = "1.0.0.0";

        /// <summary>
        /// La bitácora con ese Id, o null si no existe.
        /// </summary>
        public CLS_BitacoraNotificacionesInfo GetEntityObject(int Id)
        {
            try
            {
                CLS_BitacoraNotificacionesInfo Info = BitacoraDAL.GetEntityObject(Id);
                return (Info != null && Info.Id > 0) ? Info : null;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraNotificacionesBAL.GetEntityObject: " + ex.Message);
            }
        }

        /// <summary>
        /// Inserta la bitácora cuando su Id es 0, en otro caso la actualiza. Devuelve su Id.
        /// </summary>
        public int Save(CLS_BitacoraNotificacionesInfo BitacoraInfo)
        {
            try
            {
                if (BitacoraInfo == null)
                    return 0;
                return BitacoraInfo.Id == 0 ? BitacoraDAL.Insert(BitacoraInfo) : BitacoraDAL.Update(BitacoraInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraNotificacionesBAL.Save: " + ex.Message);
            }
        }

        /// <summary>
        /// Guarda el resultado de la descarga con su detalle.
        /// </summary>
        public void UpdateResul(CLS_BitacoraNotificacionesInfo BitacoraInfo)
        {
            try
            {
                BitacoraDAL.UpdateResul(BitacoraInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraNotificacionesBAL.UpdateResul: " + ex.Message);
            }
        }

        /// <summary>
        /// Marca si el correo con el resultado se envió.
        /// </summary>
        public void UpdateEnvioCorreo(CLS_BitacoraNotificacionesInfo BitacoraInfo)
        {
            try
            {
                BitacoraDAL.UpdateEnvioCorreo(BitacoraInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraNotificacionesBAL.UpdateEnvioCorreo: " + ex.Message);
            }
        }

        /// <summary>
        /// Id de la última descarga registrada, 0 si no hay ninguna.
        /// </summary>
        public int GetIdLastBitacora()
        {
            return BitacoraDAL.GetIdLastBitacora();
        }

        /// <summary>
        /// Totales por tipo de la lista de notificaciones descargada.
        /// </summary>
        public DataTable ResultNot()
        {
            return BitacoraDAL.ResultNot();
        }

        /// <summary>
        /// Estructura del book de la bitácora.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_BitacoraNotificacionesDAL.BookName, "Bitácora de descargas de las notificaciones del 69-B.", TemplateVersion,
                CLS_BookStructureBuilder.GetFields(
                    "FHA_INI,Fecha,0", "FHA_FIN,Fecha,0", "Evento,Texto,500", "Articulo,Numero,0", "TipoAccion,Numero,0",
                    "Estatus,Texto,50", "Mensaje,Texto,5000", "NoControl,Texto,50", "CorreoEnviado,SINO,0",
                    "ArticuloLocal,Texto,50,D", "TipoLocal,Texto,100,D", "TotalDescargados,Numero,0,D"));
        }
    }
}
