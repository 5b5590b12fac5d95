// The project's own client for the maker's RFC validation web service (ValidacionWebService.asmx):
// a SOAP client proxy, each method a real SOAP call to Url. Url is read from the appSettings key
// "ValidacionWebServiceUrl" of the host program's .config file, and is localhost when it is not set.
using System.Configuration;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateRFCNASA
{
    /// <summary>
    /// Encabezado SOAP con el usuario y la contraseña del servicio.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(Namespace = ValidacionWebService.Namespace)]
    public class AuthSoapHd : SoapHeader
    {
        /// <summary>
        /// Both values are serialized as child elements of the header in Namespace. They travel as
        /// plain text inside the SOAP envelope.
        /// </summary>
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Servicio de LORVAVEX que valida listas de RFC contra las listas negras y da los resúmenes
    /// e historiales de sus descargas.
    /// </summary>
    [WebServiceBinding(Name = "ValidacionWebServiceSoap", Namespace = Namespace)]
    public class ValidacionWebService : SoapHttpClientProtocol
    {
        public const string Namespace = "http://tempuri.org/";

        public ValidacionWebService()
        {
            // Url is read once per instance. ?? covers only a missing key, so an empty value stays
            // empty, and later config changes do not reach existing instances.
            Url = ConfigurationManager.AppSettings["ValidacionWebServiceUrl"] ?? "http://localhost/ValidacionWebService.asmx";
        }

        /// <summary>
        /// Set this before calling; every method below sends it as its SOAP header.
        /// </summary>
        public AuthSoapHd AuthSoapHdValue { get; set; }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "GetSummaryDownload", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable GetSummaryDownload()
        {
            // Invoke returns the return value first and then any out values, so [0] is the result.
            // The cast throws if the service answers with anything but a DataTable.
            return (DataTable)Invoke("GetSummaryDownload", new object[0])[0];
        }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "GetDownloadSummaryHeader", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable GetDownloadSummaryHeader()
        {
            return (DataTable)Invoke("GetDownloadSummaryHeader", new object[0])[0];
        }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "GetSummaryDetDownloadDOF", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable GetSummaryDetDownloadDOF()
        {
            return (DataTable)Invoke("GetSummaryDetDownloadDOF", new object[0])[0];
        }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "GetDownloadSummaryHeaderDOF", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable GetDownloadSummaryHeaderDOF()
        {
            return (DataTable)Invoke("GetDownloadSummaryHeaderDOF", new object[0])[0];
        }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "GetSummaryDetDownloadNOT", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable GetSummaryDetDownloadNOT()
        {
            return (DataTable)Invoke("GetSummaryDetDownloadNOT", new object[0])[0];
        }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "GetDownloadSummaryHeaderNOT", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable GetDownloadSummaryHeaderNOT()
        {
            return (DataTable)Invoke("GetDownloadSummaryHeaderNOT", new object[0])[0];
        }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "GetDOFDownloadHistory", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable GetDOFDownloadHistory()
        {
            return (DataTable)Invoke("GetDOFDownloadHistory", new object[0])[0];
        }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "GetNOTDownloadHistory", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable GetNOTDownloadHistory()
        {
            return (DataTable)Invoke("GetNOTDownloadHistory", new object[0])[0];
        }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "ValidateListArticle69_V2", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable ValidateListArticle69_V2(XmlDocument RFCs)
        {
            // The whole XmlDocument is serialized inside the request element as the RFCs
            // parameter.
            return (DataTable)Invoke("ValidateListArticle69_V2", new object[] { RFCs })[0];
        }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "ValidateListArticle69B_V2", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable ValidateListArticle69B_V2(XmlDocument RFCs)
        {
            return (DataTable)Invoke("ValidateListArticle69B_V2", new object[] { RFCs })[0];
        }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "ValidateListArticle69BDOF", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable ValidateListArticle69BDOF(XmlDocument RFCs)
        {
            return (DataTable)Invoke("ValidateListArticle69BDOF", new object[] { RFCs })[0];
        }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "ValidateListArticle69BNOT", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable ValidateListArticle69BNOT(XmlDocument RFCs)
        {
            return (DataTable)Invoke("ValidateListArticle69BNOT", new object[] { RFCs })[0];
        }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "GetHistoryRFCs69", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable GetHistoryRFCs69(XmlDocument RFCs)
        {
            return (DataTable)Invoke("GetHistoryRFCs69", new object[] { RFCs })[0];
        }

        [SoapHeader("AuthSoapHdValue")]
        [SoapDocumentMethod(Namespace + "GetHistoryRFCs69B", RequestNamespace = Namespace, ResponseNamespace = Namespace)]
        public DataTable GetHistoryRFCs69B(XmlDocument RFCs)
        {
            return (DataTable)Invoke("GetHistoryRFCs69B", new object[] { RFCs })[0];
        }
    }
}
