using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Historial de las verificaciones de los artículos 69 y 69-B (book
    /// HistorialVerificacionArticulo69): una entrada por verificación con sus totales.
    /// </summary>
    public class CLS_HistorialVerificacionArticulo69BAL
    {
        private CLS_HistorialVerificacionArticulo69DAL HistorialDAL = new CLS_HistorialVerificacionArticulo69DAL();
        private const string TemplateVersion = "1.0.0.0";

        public CLS_HistorialVerificacionArticulo69BAL()
        {
        }

        /// <summary>
        /// Trabaja sobre la base de datos de ConnectionString; vacío deja la del proyecto actual.
        /// </summary>
        public CLS_HistorialVerificacionArticulo69BAL(string ConnectionString)
        {
            if (!string.IsNullOrEmpty(ConnectionString))
                HistorialDAL.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// La entrada con ese Id, o null si no existe.
        /// </summary>
        public CLS_HistorialVerificacionArticulo69Info GetEntityObject(int Id)
        {
            try
            {
                CLS_HistorialVerificacionArticulo69Info Info = HistorialDAL.GetEntityObject(Id);
                return (Info != null && Info.Id > 0) ? Info : null;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_HistorialVerificacionArticulo69BAL.GetEntityObject: " + ex.Message);
            }
        }

        /// <summary>
        /// Inserta la entrada cuando su Id es 0, en otro caso la actualiza. Devuelve su Id.
        /// </summary>
        public int Save(CLS_HistorialVerificacionArticulo69Info HistorialInfo)
        {
            try
            {
                if (HistorialInfo == null)
                    return 0;
                return HistorialInfo.Id == 0 ? HistorialDAL.Insert(HistorialInfo) : HistorialDAL.Update(HistorialInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_HistorialVerificacionArticulo69BAL.Save: " + ex.Message);
            }
        }

        /// <summary>
        /// Las entradas de una misma verificación (misma clave), o null si no hay.
        /// </summary>
        public List<CLS_HistorialVerificacionArticulo69Info> GetEntityObjectByClave(string ClaveVerificacion)
        {
            return HistorialDAL.GetEntityObjectByClave(ClaveVerificacion);
        }

        /// <summary>
        /// La última entrada del artículo ("69" o "69B"), o null si no hay.
        /// </summary>
        public CLS_HistorialVerificacionArticulo69Info GetLasHistorial(string Articulo)
        {
            return HistorialDAL.GetLastHistorial(Articulo);
        }

        /// <summary>
        /// La última verificación general o individual del artículo, o null si no hay.
        /// </summary>
        public CLS_HistorialVerificacionArticulo69Info GetLastHistorial(CLS_Enums_Info.ArticleType Articulo, CLS_Enums_Info.GeneralOrIndividual Estilo)
        {
            return HistorialDAL.GetLastHistorial(Articulo, Estilo);
        }

        /// <summary>
        /// Historial de verificaciones de una empresa y división, leído de la base de datos de
        /// ConexionSucursales.
        /// </summary>
        public DataTable GetHistorialSucursales(string ConexionSucursales, string Empresa, string Division, CLS_Enums_Info.ArticleType Articulo, CLS_Enums_Info.LoadDefault Cargar)
        {
            return HistorialDAL.GetHistorialSucursales(ConexionSucursales, Empresa, Division, Articulo, Cargar);
        }

        /// <summary>
        /// Ajusta las columnas de la tabla del book que la plantilla no puede definir.
        /// </summary>
        public void AlaterBookHistorial()
        {
            HistorialDAL.AlaterBookHistorial();
        }

        /// <summary>
        /// Estructura del book del historial.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_HistorialVerificacionArticulo69DAL.BookName, "Historial de verificaciones de los artículos 69 y 69-B.", TemplateVersion,
                CLS_BookStructureBuilder.GetFields(
                    "FechaVerificacion,Fecha,0", "TotalVericacion,Numero,0", "CantidadEncontrados,Numero,0",
                    "CantidadRFCProveedores,Numero,0", "TotalComprobantesProveedores_GDA,Numero,0", "MontoTotalProveedores_GDA,Numero,0",
                    "TotalComprobantesProveedores_AUD,Numero,0", "MontoTotalProveedores_AUD,Numero,0",
                    "CantidadRFCClientes,Numero,0", "TotalComprobantesClientes_GDA,Numero,0", "MontoTotalClientes_GDA,Numero,0",
                    "TotalComprobantesClientes_AUD,Numero,0", "MontoTotalClientes_AUD,Numero,0",
                    "TotalComprobantes_GDA,Numero,0", "MontoTotalComprobantes_GDA,Numero,0", "TotalComprobantes_AUD,Numero,0", "MontoTotalComprobantes_AUD,Numero,0",
                    "Articulo,Texto,50", "Message,Texto,5000", "Accion,Texto,100", "Origen,Numero,0",
                    "ProveedoresDuplicados,Numero,0", "ClientesDuplicados,Numero,0", "RegProveedoresDuplicados,Numero,0", "RegClientesDuplicados,Numero,0",
                    "RegistrosDuplicados,Numero,0", "ClaveVerificacion,Texto,100", "CantidadRFC_SN_Registrar,Numero,0"));
        }
    }
}
