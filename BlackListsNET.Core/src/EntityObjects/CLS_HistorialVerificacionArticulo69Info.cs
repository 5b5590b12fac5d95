using System;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
    /// <summary>
    /// Entidad que almacena la verificación del art. 69
    /// </summary>
	public class CLS_HistorialVerificacionArticulo69Info
	{
        /// <summary>
        /// Almacena los campos de la tabla de [dbo].[Aud_HistorialVerificacion69]
        /// </summary>
        public class FieldNames
        {
            /// <summary>
            /// El ID único del campo de la tabla de [dbo].[Aud_HistorialVerificacion69].[NUM_DOC]
            /// </summary>
            public const string Id = "NUM_DOC";
            /// <summary>
            /// Fecha de la verificación de la tabla [dbo].[Aud_HistorialVerificacion69].[FechaVerificacion]
            /// </summary>
            public const string FechaVerificacion = "FechaVerificacion";
            /// <summary>
            /// El número total de registros verificados de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalVericacion]
            /// </summary>
            public const string TotalVericacion = "TotalVericacion";
            /// <summary>
            /// El número total de registros encontrados de la tabla [dbo].[Aud_HistorialVerificacion69].[CantidadEncontradoss]
            /// </summary>
            public const string CantidadEncontrados = "CantidadEncontrados";
            /// <summary>
            /// Los RFCs encontrados de proveedores de la tabla [dbo].[Aud_HistorialVerificacion69].[CantidadRFCProveedores]
            /// </summary>
            public const string CantidadRFCProveedores = "CantidadRFCProveedores";
            /// <summary>
            /// El total de comprobantes encontrados de proveedores de Guardata de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalComprobantesProveedores_GDA]
            /// </summary>
            public const string TotalComprobantesProveedores_GDA = "TotalComprobantesProveedores_GDA";
            /// <summary>
            /// Los montos de los comprobantes de proveedores encontrados en Guardata de la tabla [dbo].[Aud_HistorialVerificacion69].[MontoTotalProveedores_GDA]
            /// </summary>
            public const string MontoTotalProveedores_GDA = "MontoTotalProveedores_GDA";
            /// <summary>
            /// El total de comprobantes encontrados de proveedores de Audita. NET de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalComprobantesProveedores_AUD]
            /// </summary>
            public const string TotalComprobantesProveedores_AUD = "TotalComprobantesProveedores_AUD";
            /// <summary>
            /// Los montos de los comprobantes de proveedores encontrados en Audita. NET de la tabla [dbo].[Aud_HistorialVerificacion69].[MontoTotalProveedores_AUD]
            /// </summary>
            public const string MontoTotalProveedores_AUD = "MontoTotalProveedores_AUD";
            /// <summary>
            /// Los RFCs encontrados de clientes de la tabla [dbo].[Aud_HistorialVerificacion69].[CantidadRFCClientes]
            /// </summary>
            public const string CantidadRFCClientes = "CantidadRFCClientes";
            /// <summary>
            /// El total de comprobantes encontrados de clientes de Guardata de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalComprobantesClientes_GDA]
            /// </summary>
            public const string TotalComprobantesClientes_GDA = "TotalComprobantesClientes_GDA";
            /// <summary>
            /// Los montos de los comprobantes de clientes encontrados en Guardata de la tabla [dbo].[Aud_HistorialVerificacion69].[MontoTotalClientes_GDA]
            /// </summary>
            public const string MontoTotalClientes_GDA = "MontoTotalClientes_GDA";
            /// <summary>
            /// El total de comprobantes encontrados de clientes de Audita. NET de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalComprobantesClientes_AUD]
            /// </summary>
            public const string TotalComprobantesClientes_AUD = "TotalComprobantesClientes_AUD";
            /// <summary>
            /// Los montos de los comprobantes de clientes encontrados en Audita. NET de la tabla [dbo].[Aud_HistorialVerificacion69].[MontoTotalClientes_AUD]
            /// </summary>
            public const string MontoTotalClientes_AUD = "MontoTotalClientes_AUD";
            /// <summary>
            /// El total de comprobantes encontrados de los clientes y proveedores de Guardata de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalComprobantes_GDA]
            /// </summary>
            public const string TotalComprobantes_GDA = "TotalComprobantes_GDA";
            /// <summary>
            /// Los montos de los comprobantes de los clientes y proveedores encontrados de Guardata [dbo].[Aud_HistorialVerificacion69].[MontoTotalComprobantes_GDA]
            /// </summary>
            public const string MontoTotalComprobantes_GDA = "MontoTotalComprobantes_GDA";
            /// <summary>
            /// El total de comprobantes encontrados de los clientes y proveedores de Audita. NET de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalComprobantes_AUD]
            /// </summary>
            public const string TotalComprobantes_AUD = "TotalComprobantes_AUD";
            /// <summary>
            /// Los montos de los comprobantes de los clientes y proveedores encontrados de Audita. NET de la tabla [dbo].[Aud_HistorialVerificacion69].[MontoTotalComprobantes_AUD]
            /// </summary>
            public const string MontoTotalComprobantes_AUD = "MontoTotalComprobantes_AUD";
            /// <summary>
            /// El artículo que se verifico o descargo de la tabla [dbo].[Aud_HistorialVerificacion69].[Articulo]
            /// </summary>
            public const string Articulo = "Articulo";
            /// <summary>
            /// El mensaje de la descarga/verificación de la tabla [dbo].[Aud_HistorialVerificacion69].[Message]
            /// </summary>
            public const string Message = "Message";
            /// <summary>
            /// La acción que se realizó, si fue verificado o descargado de la tabla [dbo].[Aud_HistorialVerificacion69].[Accion]
            /// </summary>
            public const string Accion = "Accion";
            /// <summary>
            /// Donde se origino la descarga/verificación, es este caso si lo descarga o verificación fue SAT o LORVAVEX de la tabla [dbo].[Aud_HistorialVerificacion69].[Origen]
            /// </summary>
            public const string Origen = "Origen";
            /// <summary>
            /// Los proveedores duplicados
            /// </summary>
            public const string ProveedoresDuplicados = "ProveedoresDuplicados";
            /// <summary>
            /// Los clientes duplicados
            /// </summary>
            public const string ClientesDuplicados = "ClientesDuplicados";
            /// <summary>
            /// Los RFCs de proveedores duplicados
            /// </summary>
            public const string RegProveedoresDuplicados = "RegProveedoresDuplicados";
            /// <summary>
            /// Los RFCs de clientes duplicados
            /// </summary>
            public const string RegClientesDuplicados = "RegClientesDuplicados";
            /// <summary>
            /// Los RFCs totales duplicados
            /// </summary>
            public const string RegistrosDuplicados = "RegistrosDuplicados";
			/// <summary>
			/// Clave de control de envio
			/// </summary>
			public const string ClaveVerificacion = "ClaveVerificacion";
            /// <summary>
            /// Campo <see cref="CantidadRFC_SN_Registrar"/>
            /// </summary>
            public const string CantidadRFC_SN_Registrar = "CantidadRFC_SN_Registrar";        
        }

        /// <summary>
        /// El ID único del campo de la tabla de [dbo].[Aud_HistorialVerificacion69].[NUM_DOC]
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Fecha de la verificación de la tabla [dbo].[Aud_HistorialVerificacion69].[FechaVerificacion]
        /// </summary>
        public DateTime FechaVerificacion { get; set; }
        /// <summary>
        /// El número total de registros verificados de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalVericacion]
        /// </summary>
        public double TotalVericacion { get; set; }
        /// <summary>
        /// El número total de registros encontrados de la tabla [dbo].[Aud_HistorialVerificacion69].[CantidadEncontradoss]
        /// </summary>
        public double CantidadEncontrados { get; set; }
        /// <summary>
        /// Los RFCs encontrados de proveedores de la tabla [dbo].[Aud_HistorialVerificacion69].[CantidadRFCProveedores]
        /// </summary>
        public double CantidadRFCProveedores { get; set; }
        /// <summary>
        /// El total de comprobantes encontrados de proveedores de Guardata de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalComprobantesProveedores_GDA]
        /// </summary>
        public double TotalComprobantesProveedores_GDA { get; set; }
        /// <summary>
        /// Los montos de los comprobantes de proveedores encontrados en Guardata de la tabla [dbo].[Aud_HistorialVerificacion69].[MontoTotalProveedores_GDA]
        /// </summary>
        public double MontoTotalProveedores_GDA { get; set; }
        /// <summary>
        /// El total de comprobantes encontrados de proveedores de Audita. NET de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalComprobantesProveedores_AUD]
        /// </summary>
        public double TotalComprobantesProveedores_AUD { get; set; }
        /// <summary>
        /// Los montos de los comprobantes de proveedores encontrados en Audita. NET de la tabla [dbo].[Aud_HistorialVerificacion69].[MontoTotalProveedores_AUD]
        /// </summary>
        public double MontoTotalProveedores_AUD { get; set; }
        /// <summary>
        /// Los RFCs encontrados de clientes de la tabla [dbo].[Aud_HistorialVerificacion69].[CantidadRFCClientes]
        /// </summary>
        public double CantidadRFCClientes { get; set; }
        /// <summary>
        /// El total de comprobantes encontrados de clientes de Guardata de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalComprobantesClientes_GDA]
        /// </summary>
        public double TotalComprobantesClientes_GDA { get; set; }
        /// <summary>
        /// Los montos de los comprobantes de clientes encontrados en Guardata de la tabla [dbo].[Aud_HistorialVerificacion69].[MontoTotalClientes_GDA]
        /// </summary>
        public double MontoTotalClientes_GDA { get; set; }
        /// <summary>
        /// El total de comprobantes encontrados de clientes de Audita. NET de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalComprobantesClientes_AUD]
        /// </summary>
        public double TotalComprobantesClientes_AUD { get; set; }
        /// <summary>
        /// Los montos de los comprobantes de clientes encontrados en Audita. NET de la tabla [dbo].[Aud_HistorialVerificacion69].[MontoTotalClientes_AUD]
        /// </summary>
        public double MontoTotalClientes_AUD { get; set; }
        /// <summary>
        /// El total de comprobantes encontrados de los clientes y proveedores de Guardata de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalComprobantes_GDA]
        /// </summary>
        public double TotalComprobantes_GDA { get; set; }
        /// <summary>
        /// Los montos de los comprobantes de los clientes y proveedores encontrados de Guardata [dbo].[Aud_HistorialVerificacion69].[MontoTotalComprobantes_GDA]
        /// </summary>
        public double MontoTotalComprobantes_GDA { get; set; }
        /// <summary>
        /// El total de comprobantes encontrados de los clientes y proveedores de Audita. NET de la tabla [dbo].[Aud_HistorialVerificacion69].[TotalComprobantes_AUD]
        /// </summary>
        public double TotalComprobantes_AUD { get; set; }
        /// <summary>
        /// Los montos de los comprobantes de los clientes y proveedores encontrados de Audita. NET de la tabla [dbo].[Aud_HistorialVerificacion69].[MontoTotalComprobantes_AUD]
        /// </summary>
        public double MontoTotalComprobantes_AUD { get; set; }
        /// <summary>
        /// El artículo que se verifico o descargo de la tabla [dbo].[Aud_HistorialVerificacion69].[Articulo]
        /// </summary>
        public string Articulo { get; set; }
        /// <summary>
        /// El mensaje de la descarga/verificación de la tabla [dbo].[Aud_HistorialVerificacion69].[Message]
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// La acción que se realizó, si fue verificado o descargado de la tabla [dbo].[Aud_HistorialVerificacion69].[Accion]
        /// </summary>
        public string Accion { get; set; }
        /// <summary>
        /// Donde se origino la descarga/verificación, es este caso si lo descarga o verificación fue SAT o LORVAVEX de la tabla [dbo].[Aud_HistorialVerificacion69].[Origen]
        /// </summary>
        public double Origen { get; set; }
        /// <summary>
        /// Los proveedores duplicados
        /// </summary>
        public int ProveedoresDuplicados { get; set; }
        /// <summary>
        /// Los clientes duplicados
        /// </summary>
        public int ClientesDuplicados { get; set; }
        /// <summary>
        /// Los RFCs de proveedores duplicados
        /// </summary>
        public int RegProveedoresDuplicados { get; set; }
        /// <summary>
        /// Los RFCs de clientes duplicados
        /// </summary>
        public int RegClientesDuplicados { get; set; }
        /// <summary>
        /// Los RFCs totales duplicados
        /// </summary>
        public int RegistrosDuplicados { get; set; }
        /// <summary>
        /// Clave de control de envio
        /// </summary>
        public string ClaveVerificacion { get; set; }
        /// <summary>
        /// Cantidad a registrar
        /// </summary>
        public double CantidadRFC_SN_Registrar { get; set; }
    }
}
