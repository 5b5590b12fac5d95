namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
    /// <summary>
    /// Class que almacena los ENUMS necesarios para las clases de la aplicación
    /// </summary>
    public class CLS_Enums_Info
    {
        /// <summary>
        /// Nombre con el que se declaró el valor. Varios nombres de estos enums comparten número
        /// (los que usan los formularios), y para esos valores ToString() puede dar cualquiera.
        /// </summary>
        public static string Nombre(System.Enum Valor)
        {
            foreach (System.Reflection.FieldInfo Campo in Valor.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                if (Campo.GetValue(null).Equals(Valor))
                    return Campo.Name;
            }
            return Valor.ToString();
        }
     
        /// <summary>
        /// Cual es la fuente de descarga del archivo
        /// </summary>
        public enum DownloadType
        {
            /// <summary>
            /// El archivo es descargado del servidor del SAT
            /// </summary>
            Oficial = 0,
            /// <summary>
            /// El archivo es descargado de nuestro servidor
            /// </summary>
            LORVAVEX = 1
        }

        /// <summary>
        /// Cual es el origen de la operación
        /// </summary>
        public enum OriginVerification
        {
            /// <summary>
            /// La operación o verificación viene desde el SAT
            /// </summary>
            SAT = 0,
            /// <summary>
            /// La operación o verificación viene desde LORVAVEX
            /// </summary>
            Todos = 1,
            /// <summary>
            /// Igual a <see cref="Todos"/>: se verifica SAT, DOF y notificaciones
            /// </summary>
            SatDof = Todos,
            /// <summary>
            /// Igual a <see cref="Todos"/>, como la pone la verificación general
            /// </summary>
            Matriz = Todos,
            /// <summary>
            /// Igual a <see cref="Todos"/>, como la pone la verificación individual
            /// </summary>
            Invoice = Todos
        }

        /// <summary>
        /// Cual es el evento que se esta realizando con relación al archivo de SAT
        /// </summary>
        public enum LoadType
        {
            /// <summary>
            /// El archivo se cargará en el grid de verificaciones
            /// </summary>
            CargarGridVericacion = 0,
            /// <summary>
            /// El archivo se cargará en el grid
            /// </summary>
            CargarGrid = 1,
           
        }
       
        /// <summary>
        /// Estatus de la descarga del archivo
        /// </summary>
        public enum DownloadEstatus
        {
            /// <summary>
            /// La descarga fue exitosa
            /// </summary>
            OK = 0,
            /// <summary>
            /// La descarga no fue exitosa
            /// </summary>
            Error = 1
        }

        /// <summary>
        /// La verificación se almacenará en el histórico
        /// </summary>
        public enum SaveInvoiceTotals
        {
            /// <summary>
            /// La tabla no guardará el registro de la tabla en [dbo].[Aud_YearHistory]
            /// </summary>
            NoGuardar = 0,
            /// <summary>
            /// La tabla guardará el registro en [dbo].[Aud_YearHistory]
            /// </summary>
            Guardar = 1,
            /// <summary>
            /// Igual a <see cref="NoGuardar"/> (parámetro 0 del menú)
            /// </summary>
            Nuevos = NoGuardar,
            /// <summary>
            /// Igual a <see cref="Guardar"/> (parámetro 1 del menú)
            /// </summary>
            Todos = Guardar
        }

        /// <summary>
        /// A que módulo se le realizará el cálculo de los comprobantes y montos
        /// </summary>
        public enum InvoicesModule
        {
            /// <summary>
            /// Es guardata
            /// </summary>
            Guardata = 0,
            /// <summary>
            /// Son los datos de Audita.NET
            /// </summary>
            AuditaNET = 1,
            /// <summary>
            /// El calculo se le realizará a Guardata y a Audita.NET
            /// </summary>
            Ambos = 2,
            /// <summary>
            /// No se necesita realizar el calculo
            /// </summary>
            Ninguno = 3,
            /// <summary>
            /// Igual a <see cref="Guardata"/>: comprobantes de Guardata
            /// </summary>
            CFDIs33 = Guardata,
            /// <summary>
            /// Igual a <see cref="AuditaNET"/>: comprobantes de Audita.NET
            /// </summary>
            CFDIs40 = AuditaNET,
            /// <summary>
            /// Igual a <see cref="Ambos"/>
            /// </summary>
            CXPPivoteCFDIs = Ambos,
            /// <summary>
            /// Igual a <see cref="Ninguno"/>
            /// </summary>
            CXPPivoteHistoricas = Ninguno,
            /// <summary>
            /// Igual a <see cref="Ambos"/>: se muestran los comprobantes de los dos módulos
            /// </summary>
            Null = Ambos,
            /// <summary>
            /// Igual a <see cref="AuditaNET"/>: se muestran los comprobantes del SAT (Audita.NET)
            /// </summary>
            Sat = AuditaNET,
            /// <summary>
            /// Igual a <see cref="Guardata"/>: se muestran los comprobantes de la empresa (Guardata)
            /// </summary>
            Correo = Guardata
        }

        /// <summary>
        /// El tipo de envio para búsquedas, tiene que ver con los cálculos de montos
        /// </summary>
        public enum TypeSends
        {
            /// <summary>
            /// El envio es de grupos
            /// </summary>
            Grupo = 0,
            /// <summary>
            /// El envió de usuario
            /// </summary>
            Usuario = 1,
            /// <summary>
            /// El envío es de puestos
            /// </summary>
            Puesto = 2
        }

        /// <summary>
        /// Que artículo se verificará
        /// </summary>
        public enum OriginType
        {
            /// <summary>
            /// El origen son todos los artículos
            /// </summary>
            Todos =0,
            /// <summary>
            /// El origen solo es proveedores
            /// </summary>
            Proveedores =1,
            /// <summary>
            /// El origen son clientes
            /// </summary>
            Clientes = 2,
            /// <summary>
            /// No se necesita realizar la busqueda
            /// </summary>
            Ninguno = 3,
            /// <summary>
            /// El origen es la lista de RFCs capturada en la verificación individual
            /// </summary>
            SATList = 4,
            /// <summary>
            /// Igual a <see cref="Todos"/> (parámetro 0 del menú)
            /// </summary>
            RFC = Todos,
            /// <summary>
            /// Igual a <see cref="Proveedores"/> (parámetro 1 del menú)
            /// </summary>
            RazonSocial = Proveedores,
            /// <summary>
            /// Igual a <see cref="Clientes"/> (parámetro 2 del menú)
            /// </summary>
            Link = Clientes,
            /// <summary>
            /// Igual a <see cref="Todos"/>: proveedores y clientes
            /// </summary>
            Ambos = Todos,
            /// <summary>
            /// Igual a <see cref="Todos"/>
            /// </summary>
            Matriz = Todos,
            /// <summary>
            /// Igual a <see cref="Todos"/>
            /// </summary>
            SAT = Todos,
            /// <summary>
            /// Igual a <see cref="Clientes"/>
            /// </summary>
            Contribuyentes = Clientes,
            /// <summary>
            /// Igual a <see cref="Proveedores"/>
            /// </summary>
            SAT_PROVEEDOR = Proveedores,
            /// <summary>
            /// Igual a <see cref="Clientes"/>
            /// </summary>
            SAT_CLIENTE = Clientes,
            /// <summary>
            /// Igual a <see cref="Ninguno"/>
            /// </summary>
            NONE = Ninguno
        }

        /// <summary>
        /// Agrega las fechas volteadas en el grid de 69-B
        /// </summary>
        public enum ConcentratedReport
        {
            /// <summary>
            /// No agrega las columnas en el reporte concentrado
            /// </summary>
            SinDetalles = 0,
            /// <summary>
            /// Si agrega las columnas en el reporte concentrado
            /// </summary>
            ConDetalles = 1,
            /// <summary>
            /// Igual a <see cref="ConDetalles"/>
            /// </summary>
            Detallado = ConDetalles,
            /// <summary>
            /// Igual a <see cref="SinDetalles"/>
            /// </summary>
            Simple = SinDetalles
        }

        /// <summary>
        /// Tipo de artículo que se descarga
        /// </summary>
        public enum ArticleType
        {
            /// <summary>
            /// Reproduce el listado del artículo 69
            /// </summary>
            Articulo69 =0,
            /// <summary>
            /// Reproduce el listado 69 de a+B del SAT
            /// </summary>
            Articulo69B = 1,
            /// <summary>
            /// Reproduce el listado de contribuyentes del articulo 69 publicados el DOF
            /// </summary>
            DOF69 = 2,
            /// <summary>
            /// Reproduce el listado de contribuyentes del 69-B que se publicó en el DOF
            /// </summary>
            DOF69B = 3,
            /// <summary>
            /// Reproduce el listado del articulo 69 de las notificaciones de el SAT
            /// </summary>
            NOTIFICACIONES69 = 4,
            /// <summary>
            /// Reproduce el listado del articulo 69-B de las notificaciones de el SAT
            /// </summary>
            NOTIFICACIONES69B = 5,
            /// <summary>
            /// No se reconoce el artículo, por lo tanto, no se guardará
            /// </summary>
            Ninguno = 6,
            /// <summary>
            /// Los artículos 69 y 69-B juntos
            /// </summary>
            All = 7,
            /// <summary>
            /// Igual a <see cref="Articulo69"/>
            /// </summary>
            A69 = Articulo69,
            /// <summary>
            /// Igual a <see cref="Articulo69"/>
            /// </summary>
            _69 = Articulo69,
            /// <summary>
            /// Igual a <see cref="Articulo69"/>
            /// </summary>
            Article69 = Articulo69,
            /// <summary>
            /// Igual a <see cref="Articulo69"/>: reporte de la lista del SAT
            /// </summary>
            SAT = Articulo69,
            /// <summary>
            /// Igual a <see cref="Articulo69B"/>
            /// </summary>
            A69B = Articulo69B,
            /// <summary>
            /// Igual a <see cref="Articulo69B"/>
            /// </summary>
            _69B = Articulo69B,
            /// <summary>
            /// Igual a <see cref="Articulo69B"/>
            /// </summary>
            ART69B = Articulo69B,
            /// <summary>
            /// Igual a <see cref="Articulo69B"/>: reporte de las listas del SAT, DOF y notificaciones
            /// </summary>
            DofSat = Articulo69B,
            /// <summary>
            /// Igual a <see cref="DOF69B"/>
            /// </summary>
            DOF = DOF69B,
            /// <summary>
            /// Igual a <see cref="DOF69B"/>
            /// </summary>
            Article69_DOF = DOF69B,
            /// <summary>
            /// Igual a <see cref="NOTIFICACIONES69B"/>
            /// </summary>
            NOTIFICACION = NOTIFICACIONES69B,
            /// <summary>
            /// Igual a <see cref="NOTIFICACIONES69B"/>
            /// </summary>
            NOTIFICADOS = NOTIFICACIONES69B,
            /// <summary>
            /// Igual a <see cref="NOTIFICACIONES69B"/>
            /// </summary>
            Article69_Not = NOTIFICACIONES69B
        }
        
        /// <summary>
        /// La descarga se realizó en General o Individual (todos los atributos en un archivo o individual en un archivo)
        /// Es decir una descarga con todas las listas o una de cada una
        /// </summary>
        public enum GeneralOrIndividual
        {
            /// <summary>
            /// La descarga fue todo en un solo archivo
            /// </summary>
            General = 0,
            /// <summary>
            /// Cada lista tiene su archivo
            /// </summary>
            Individual = 1
        }

        /// <summary>
        /// Verificación de archivos serviximos, puede ser con el webservices o local
        /// </summary>
        public enum VerificationType
        {
            /// <summary>
            /// Verificación servida por web services
            /// </summary>
            WebService = 0,
            /// <summary>
            /// Verificación servida local
            /// </summary>
            Local = 1,
            /// <summary>
            /// Igual a <see cref="Local"/>
            /// </summary>
            List = Local,
            /// <summary>
            /// Igual a <see cref="Local"/>
            /// </summary>
            PostSat = Local
        }

        /// <summary>
        /// Evento que manda a llamar a la macro de excel para generar el formato
        /// </summary>
        public enum SendForm
        {
            /// <summary>
            /// Genera el formato de excel
            /// </summary>
            ConFormulario = 0,
            /// <summary>
            /// No genera el formato de excel
            /// </summary>
            SinFormulario = 1,
            /// <summary>
            /// Igual a <see cref="ConFormulario"/>: envío desde el formulario
            /// </summary>
            ATG_XML = ConFormulario
        }

        /// <summary>
        /// Se envía un correo electrónico con la notificación
        /// </summary>
        public enum SendMail
        {
            /// <summary>
            /// No se manda ningún correo electrónico de notificación
            /// </summary>
            NoEnviar = 0,
            /// <summary>
            /// Si se manda con el correo electrónico para la notificación
            /// </summary>
            Enviar = 1,
            /// <summary>
            /// Igual a <see cref="Enviar"/>
            /// </summary>
            Si = Enviar,
            /// <summary>
            /// Igual a <see cref="Enviar"/>
            /// </summary>
            SI = Enviar,
            /// <summary>
            /// Igual a <see cref="NoEnviar"/>
            /// </summary>
            No = NoEnviar
        }

        /// <summary>
        /// Si debe de enviarse o no el correo electrónico 
        /// </summary>
        public enum SendMailAlways
        {
            /// <summary>
            /// Si debe de ser enviado el email
            /// </summary>
            Si = 0,
            /// <summary>
            /// No debe de ser enviado el email
            /// </summary>
            No = 1
        }

        /// <summary>
        /// Si el archivo debe o no ser eliminado del cliente
        /// </summary>
        public enum DeleteFile
        {
            /// <summary>
            /// El archivo no debe de ser eliminado
            /// </summary>
            NoELiminar = 1,
            /// <summary>
            /// El archivo debe de ser eliminado del cliente
            /// </summary>
            Eliminar = 0,
            /// <summary>
            /// Igual a <see cref="Eliminar"/>
            /// </summary>
            Si = Eliminar,
            /// <summary>
            /// Igual a <see cref="NoELiminar"/>
            /// </summary>
            No = NoELiminar
        }

        /// <summary>
        /// Si el archivo debe o no cargar algún valor por defecto
        /// </summary>
        public enum LoadDefault
        {
            /// <summary>
            /// El formulario debe de cargar algún valor por defecto
            /// </summary>
            Cargar = 0,
            /// <summary>
            /// El formulario no debe de cargar ningún valor por defecto
            /// </summary>
            NoCargar = 1
        }
        /// <summary>
        /// Si el evento debe de calcular el factureo de los clientes y proveedores
        /// </summary>
        public enum TotalInvoices
        {
            /// <summary>
            /// No debe de realizar el Cálculo
            /// </summary>
            SinTotalFacturacion = 0,
            /// <summary>
            /// Si debe de realizar el Cálculo
            /// </summary>
            ConTotalFacturacion = 1,
            /// <summary>
            /// Igual a <see cref="ConTotalFacturacion"/>
            /// </summary>
            Aceptada = ConTotalFacturacion,
            /// <summary>
            /// Igual a <see cref="SinTotalFacturacion"/>
            /// </summary>
            NoAceptada = SinTotalFacturacion
        }

        /// <summary>
        /// Dirección del comprobante
        /// </summary>
        public enum eCFDDirection
        {
            /// <summary>
            /// El comprobante fue emitido
            /// </summary>
            Emitidas = 0,
            /// <summary>
            /// El comprobante fue recibido
            /// </summary>
            Recibidas = 1,
            /// <summary>
            /// Igual a <see cref="Recibidas"/>
            /// </summary>
            Input = Recibidas,
            /// <summary>
            /// Igual a <see cref="Emitidas"/>
            /// </summary>
            Output = Emitidas
        }

        /// <summary>
        /// Columnas de la lista del artículo 69 (LN69)
        /// </summary>
        public enum A69
        {
            /// <summary>
            /// RFC del contribuyente
            /// </summary>
            RFC
        }

        /// <summary>
        /// Columnas de la lista del artículo 69-B (LN69B)
        /// </summary>
        public enum A69B
        {
            /// <summary>
            /// RFC del contribuyente
            /// </summary>
            RFC
        }
    }
}
