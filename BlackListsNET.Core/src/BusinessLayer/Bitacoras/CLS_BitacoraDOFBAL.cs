using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Bitacoras;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Bitacoras;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Bitacoras
{
    /// <summary>
    /// Bitácora de descargas de la lista 69-B publicada en el DOF.
    /// </summary>
    public class CLS_BitacoraDOFBAL
    {
        private CLS_BitacoraDOFDAL BitacoraDAL = new CLS_BitacoraDOFDAL();
        private const string TemplateVersion = "1.0.0.0";

        /// <summary>
        /// La bitácora con ese Id, o null si no existe.
        /// </summary>
        public CLS_BitacoraDOFInfo GetEntityObject(int Id)
        {
            try
            {
                CLS_BitacoraDOFInfo Info = BitacoraDAL.GetEntityObject(Id);
                return (Info != null && Info.Id > 0) ? Info : null;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraDOFBAL.GetEntityObject: " + ex.Message);
            }
        }

        /// <summary>
        /// Inserta la bitácora cuando su Id es 0, en otro caso la actualiza. Devuelve su Id.
        /// </summary>
        public int Save(CLS_BitacoraDOFInfo BitacoraInfo)
        {
            try
            {
                if (BitacoraInfo == null)
                    return 0;
                return BitacoraInfo.Id == 0 ? BitacoraDAL.Insert(BitacoraInfo) : BitacoraDAL.Update(BitacoraInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraDOFBAL.Save: " + ex.Message);
            }
        }

        /// <summary>
        /// Guarda el resultado de la descarga con su detalle.
        /// </summary>
        public void UpdateResul(CLS_BitacoraDOFInfo BitacoraInfo)
        {
            try
            {
                BitacoraDAL.UpdateResul(BitacoraInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraDOFBAL.UpdateResul: " + ex.Message);
            }
        }

        /// <summary>
        /// Marca si el correo con el resultado se envió.
        /// </summary>
        public void UpdateEnvioCorreo(CLS_BitacoraDOFInfo BitacoraInfo)
        {
            try
            {
                BitacoraDAL.UpdateEnvioCorreo(BitacoraInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_BitacoraDOFBAL.UpdateEnvioCorreo: " + ex.Message);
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
        /// Totales por tipo de la lista del DOF descargada.
        /// </summary>
        public DataTable ResultDOF()
        {
            return BitacoraDAL.ResultDOF();
        }

        /// <summary>
        /// Estructura del book de la bitácora.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_BitacoraDOFDAL.BookName, "Bitácora de descargas de la lista 69-B publicada en el DOF.", TemplateVersion,
                CLS_BookStructureBuilder.GetFields(
                    "FHA_INI,Fecha,0", "FHA_FIN,Fecha,0", "Evento,Texto,500", "Articulo,Numero,0", "TipoAccion,Numero,0",
                    "Estatus,Texto,50", "Mensaje,Texto,5000", "NoControl,Texto,50", "CorreoEnviado,SINO,0",
                    "ArticuloLocal,Texto,50,D", "TipoLocal,Texto,100,D", "TotalDescargados,Numero,0,D"));
        }
    }
}
