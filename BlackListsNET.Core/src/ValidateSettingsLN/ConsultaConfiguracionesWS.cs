// The project's own client for the maker's settings web service (ConsultaConfiguracionesWS.asmx):
// a SOAP client proxy, each method a real SOAP call to Url. Url is read from the appSettings key
// "ConsultaConfiguracionesWSUrl" of the host program's .config file, and is localhost when it is not set.
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateSettingsLN
{
    /// <summary>
    /// Servicio de LORVAVEX con las direcciones de descarga de las listas y los layouts (XML) de
    /// sus archivos.
    /// </summary>
    [WebServiceBinding(Name = "ConsultaConfiguracionesWSSoap", Namespace = Namespace)]
    public class ConsultaConfiguracionesWS : SoapHttpClientProtocol
    {
        /// <summary>
        /// This must match the service's namespace, because SOAPAction is built as Namespace plus
        /// the method name.
        /// </summary>
        public const string Namespace = "http://tempuri.org/";

        public ConsultaConfiguracionesWS()
        {
            // The same rule as ValidacionWebService: only a missing key falls back to localhost,
            // and the value is fixed at construction.
            Url = ConfigurationManager.AppSettings["ConsultaConfiguracionesWSUrl"] ?? "http://localhost/ConsultaConfiguracionesWS.asmx";
        }

        /// <summary>
        /// These methods declare no SoapHeader, so no credentials are sent, unlike
        /// ValidacionWebService.
        /// </summary>
        [SoapDocumentMethod(Namespace + "VerificarURLCVS", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public string VerificarURLCVS()
        {
            // [0] is the return value. A nil answer gives null, which callers must handle before
            // using it as a URL.
            return (string)Invoke("VerificarURLCVS", new object[0])[0];
        }

        [SoapDocumentMethod(Namespace + "VerificarURLDOF", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public string VerificarURLDOF()
        {
            return (string)Invoke("VerificarURLDOF", new object[0])[0];
        }

        [SoapDocumentMethod(Namespace + "VerificarURLNotifications", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public string VerificarURLNotifications()
        {
            return (string)Invoke("VerificarURLNotifications", new object[0])[0];
        }

        [SoapDocumentMethod(Namespace + "GetStructureVersionFileSatLocal69", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public string GetStructureVersionFileSatLocal69()
        {
            // Layouts come back as XML text in a string, and parsing them is left to the caller.
            return (string)Invoke("GetStructureVersionFileSatLocal69", new object[0])[0];
        }

        [SoapDocumentMethod(Namespace + "GetStructureVersionFileSatLocal69B", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public string GetStructureVersionFileSatLocal69B()
        {
            return (string)Invoke("GetStructureVersionFileSatLocal69B", new object[0])[0];
        }

        [SoapDocumentMethod(Namespace + "GetStructureVersionFileSatLocalDOF", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public string GetStructureVersionFileSatLocalDOF()
        {
            return (string)Invoke("GetStructureVersionFileSatLocalDOF", new object[0])[0];
        }

        [SoapDocumentMethod(Namespace + "GetStructureVersionFileSatLocalNotifications", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public string GetStructureVersionFileSatLocalNotifications()
        {
            return (string)Invoke("GetStructureVersionFileSatLocalNotifications", new object[0])[0];
        }

        [SoapDocumentMethod(Namespace + "GetStructureLastVersionLayoutBlackList69", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public string GetStructureLastVersionLayoutBlackList69()
        {
            return (string)Invoke("GetStructureLastVersionLayoutBlackList69", new object[0])[0];
        }

        [SoapDocumentMethod(Namespace + "GetStructureLastVersionLayoutBlackList69B", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public string GetStructureLastVersionLayoutBlackList69B()
        {
            return (string)Invoke("GetStructureLastVersionLayoutBlackList69B", new object[0])[0];
        }

        [SoapDocumentMethod(Namespace + "GetStructureLastVersionLayoutRFCDOF69B", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public string GetStructureLastVersionLayoutRFCDOF69B()
        {
            return (string)Invoke("GetStructureLastVersionLayoutRFCDOF69B", new object[0])[0];
        }
    }
}
