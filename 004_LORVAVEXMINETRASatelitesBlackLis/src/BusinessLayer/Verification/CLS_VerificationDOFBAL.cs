/*
 * Checks taxpayer RFCs against a local XML list file, either through the data layer or through a
 * SOAP web service, and stores the results in a session temp table before writing a verification
 * log entry. Both validators follow the same path. They read the list file from the configured
 * download folder, collect RFCs from the database or from a caller string, and get a result table,
 * locally or remotely. Then they bulk-load that table into #LN69BDOF_TMP on the caller's
 * connection and log the outcome, with invoice totals when asked. The local fallback uses the DAL
 * field, so ConnectionString must be set first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateRFCNASA;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Download;
using LORVAVEX.PROCNASA;
using System.Globalization;
using System.Threading;
using System.Xml;
using LORVAVEX.MinetraPresentation;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;
using ClosedXML.Excel;
using LORVAVEX.PROCNASA.BackgroundTask;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification
{
    /// <summary>
    /// Business wrapper for the DOF 69-B checks. It keeps one CLS_VerificationDOFDAL whose
    /// connection string is reached only through the ConnectionString property.
    /// </summary>
    public class CLS_VerificationDOFBAL
    {
        /// <summary>
        /// The local-mode fallback reaches this field as this.VerificationDAL, because inside the
        /// validators a local variable of type CLS_VerificationDAL has the same name.
        /// </summary>
        private CLS_VerificationDOFDAL VerificationDAL = new CLS_VerificationDOFDAL();
        private int IdBitacora = 0;
        private string Lista_RFCs = string.Empty;

        public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);

        /// <summary>
        /// Passes straight through to the DAL field, which holds the value; the validators pass it
        /// to that DAL in their fallback call.
        /// </summary>
        public string ConnectionString
        {
            get { return VerificationDAL.ConnectionString; }
            set { VerificationDAL.ConnectionString = value; }
        }
        public CLS_VerificationDOFBAL()
        {
        }
        #region VerificacionDOF_Locales
        /// <summary>
        /// Función para Verificar los Contribuyentes en la lista de Contribuyentes.
        /// </summary>
        /// <param name="Origen">Factura de Clientes o Proveedores que se va a Verificar.</param>
        public void ValidateGeneralDOF69B_ByList(OriginType Origen, VerificationType TipoVerificacion, ref SqlConnection Connection, int IdB, SaveInvoiceTotals SaveInvoiceV, InvoicesModule InvoiceModule, OriginVerification OrigenVerificacion, string ClaveVerificacion)
        {
            // Stays an unopened connection unless the project branch replaces it. The catch block
            // closes it only when IdProject is positive, which is the only case where it was
            // opened.
            var ConnectionTest = new SqlConnection();
            var ConfigLNBAL = new CLS_ConfiguracionLNBAL();
            var VerificationBAL = new CLS_VerificationBAL();
            CLS_ConfiguracionLNInfo ConfigLN;
            var RFCDOFBAL = new CLS_RFCDOF69BBAL();
            var VerificationDAL = new CLS_VerificationDAL();
            var VerificationBAL1 = new CLS_VerificationBAL();
            var Funciones = new Funciones.Funciones();
            var RFCDOF69BBAL = new CLS_RFCDOF69BBAL();
            var Status = "OK";
            DataTable RFCRespuesta = new DataTable();
            var UserName = string.Empty;
            DataTable RFCS = new DataTable();
            DataTable RFCsResp = new DataTable();
            DataTable RespRFCs = new DataTable();
            RFCS.Columns.Add("RFC", typeof(string));
            // Read before the try, so ConfigLN is assigned when the catch block uses it. An
            // exception thrown here reaches the caller unwrapped and writes no log entry.
            ConfigLN = ConfigLNBAL.GetGeneralConfigInfo();
            var NoInvoices = 0;
            try
            {
                // The same XML file serves two roles: the list handed to the local validation
                // call, and the schema source for the temp table below.
                var LN69B = ConfigLN.DirDescargaXML + "\\LN69BDOF_Local.xml";
                // The leading "#" makes this a SQL Server local temp table. It exists only in the
                // session of Connection, so the later steps that rely on it must use that same
                // open connection.
                var TableTMP = "#LN69BDOF_TMP";
                DataSet Ds69BDOF = new DataSet();
                // Throws if the file is missing. The catch then logs the message and rethrows with
                // the method-name prefix.
                Ds69BDOF.ReadXml(LN69B);
                NoInvoices = RFCS.Rows.Count;
                if (GLOBAL.gUsuario != null)
                    UserName = GLOBAL.gUsuario.Iniciales;
                else
                    UserName = "LORVAVEX";
                // Changes the culture of the calling thread and leaves it changed after the method
                // returns, which affects later number and date formatting on that thread.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("es-MX");

                if (TipoVerificacion == VerificationType.Local)
                {
                    var DownloadDAL = new CLS_DownloadDAL();
                    #region Nuevas Conexiones para validacion individual para 3 bases de datos
                    // With a positive project id, the RFCs are validated on a separate database
                    // built from that id, before any attempt on the caller's connection.
                    if (ConfigLN.IdProject > 0)
                    {
                        CLS_Articulo69DAL clsArt69 = new CLS_Articulo69DAL();
                        // Any origin except PreVerificacion loads only that origin's suppliers or
                        // clients; pre-verification loads both.
                        if (Origen != OriginType.PreVerificacion)
                        {
                            RFCS = clsArt69.GetSuppliersOrClient(Origen, Connection);
                        }
                        else {
                            RFCS = clsArt69.GetSuppliersAndClient(Connection);
                        }                        
                        RFCS.TableName = "RFCS";
                        string stringConecctionRFC = Funciones.NewConnectionString(ConfigLN.IdProject);
                        // #RFCs must be created, filled and validated on this single open
                        // connection, because closing it drops the temp table.
                        ConnectionTest = new SqlConnection(stringConecctionRFC);
                        ConnectionTest.Open();
                        //Se genera tabla temporal en local
                        DownloadDAL.CreateTableRFCIndividual("#RFCs", ConnectionTest);
                        //Se llena tabla tempororal con los RFCs
                        DownloadDAL.BulkInsIndividual(RFCS, "#RFCs", ConnectionTest);
                        // The local variable (CLS_VerificationDAL) is used here, not the field,
                        // and it gets both the open project connection and its string.
                        RFCsResp = VerificationDAL.ValidateListArticle69B_V2(LN69B, ConnectionTest, stringConecctionRFC);
                        // Closed on success, so #RFCs is gone once the result table has been
                        // returned.
                        ConnectionTest.Close();
                    }
                    // Covers two cases: the project branch was skipped, or it returned no rows.
                    // The list is then validated with the field DAL on the caller's connection and
                    // the ConnectionString value.
                    if (RFCsResp == null || RFCsResp.Rows.Count == 0)
                    {
                        RFCsResp = this.VerificationDAL.ValidateListArticle69B_V2(LN69B, Connection, ConnectionString);
                    }
                    #endregion
                    // Builds #LN69BDOF_TMP from the list file's schema and bulk-loads the
                    // validation result into it. InsertBookDOFA69B then runs on the same
                    // connection, so the session table stays visible.
                    DownloadDAL.CreateTableTMP(Ds69BDOF, TableTMP, Connection);
                    DownloadDAL.BulkIns(RFCsResp, TableTMP, Ds69BDOF, Connection);
                    RFCDOF69BBAL.InsertBookDOFA69B(Origen, UserName, Connection);

                }
                else
                {
                    var WebService = new ValidacionWebService();
                    var authSoapHd = new AuthSoapHd();
                    // Add SOAP Headers.                
                    authSoapHd.UserName = "<SERVICE_USER>";
                    authSoapHd.Password = "<SERVICE_PASSWORD>";

                    //Solo Se limpiar la Tabla y Se Cargar la Nueva Información DOE FACT
                    var DownloadDAL = new CLS_DownloadDAL();
                    //Numero maximo de reintentos
                    int Retries = 5;
                    string strError = string.Empty;
                    //Varible para indicar que se otuvo resupesta del WebService
                    bool Error = true;
                    CLS_Articulo69DAL clsArt69 = new CLS_Articulo69DAL();
                    if (Origen != OriginType.PreVerificacion)
                    {
                        RFCS = clsArt69.GetSuppliersOrClient(Origen, Connection);
                    }
                    else {
                        RFCS = clsArt69.GetSuppliersAndClient(Connection);
                    }                    
                    RFCS.TableName = "RFCS";
                    // The collection initializer adds RFCS to the new DataSet. Because
                    // RFCS.TableName was set to "RFCS" just before, GetXml emits the rows as
                    // <RFCS> elements.
                    DataSet ds = new DataSet()
                    {
                        Tables = { RFCS }
                    };
                    string resultXML = ds.GetXml();
                    // There are at most 5 attempts, with a 5 s pause after every failure,
                    // including the last, so up to 25 s of sleeping. If all attempts fail, the
                    // last message, held in strError, is thrown.
                    while (Error == true && Retries > 0)
                    {
                        try
                        {
                            WebService.AuthSoapHdValue = authSoapHd;
                            XmlDocument doc = new XmlDocument();
                            doc.LoadXml(resultXML);
                            // -1 removes the client time limit, so one attempt can block for as
                            // long as the service takes. Only exceptions, not slowness, trigger a
                            // retry.
                            WebService.Timeout = -1;
                            RFCsResp = WebService.ValidateListArticle69BDOF(doc);
                            Error = false;
                        }
                        catch (Exception ex)
                        {
                            strError = ex.Message;
                            Retries -= 1;
                            Thread.Sleep(5000);
                        }
                    }

                    // Reached only when all five attempts failed. The outer catch then logs this
                    // message and prefixes it with the method name.
                    if (Error)
                        throw new Exception(strError);
                    DownloadDAL.CreateTableTMP(Ds69BDOF, TableTMP, Connection);
                    DownloadDAL.BulkIns(RFCsResp, TableTMP, Ds69BDOF, Connection);
                    //Guardamos el plegable del Libro del Administrador
                    RFCDOF69BBAL.InsertBookDOFA69B(Origen, UserName, Connection);
                }

                // Guardar adds per-type invoice totals to the log entry; any other value logs
                // without totals. The log is written with the success flag true in both cases.
                if (SaveInvoiceV == SaveInvoiceTotals.Guardar)
                {
                    RFCRespuesta = GetTotalInvoices(Connection, Origen, InvoiceModule, ArticleType.DOF69B);
                    VerificationBAL.GuardarBitacoraVerificacion(NoInvoices, Status, "VerificacionGeneral", ArticleType.DOF69B, null, IdB, RFCRespuesta, OrigenVerificacion, true, ClaveVerificacion);
                }
                else {
                    VerificationBAL.GuardarBitacoraVerificacion(NoInvoices, Status, "VerificacionGeneral", ArticleType.DOF69B, null, IdB, null, OrigenVerificacion, true, ClaveVerificacion);
                }
            }
            catch (Exception Ex)
            {
                // Closes the caller's connection, which also drops #LN69BDOF_TMP if it was
                // created. A caller that keeps using the ref connection must reopen it.
                Connection.Close();
                //Solo Si hubo una coneccion para modifricar el archivo por RFCs
                if (ConfigLN.IdProject > 0)
                {
                    ConnectionTest.Close();
                }
                //Solo se termina el proceso pero siempre guarda lo que va
                VerificationBAL.GuardarBitacoraVerificacion(NoInvoices, Ex.Message, "VerificacionGeneral", ArticleType.DOF69B, null, IdB, null, OrigenVerificacion, false, ClaveVerificacion);
                // Only the message is kept in the new exception; the original stack trace and
                // inner exception are not attached.
                throw new Exception("ValidateGeneralDOF69B_ByList: " + Ex.Message);
            }
        }
        /// <summary>
        /// Same flow as the list validator, except that the RFCs come from a CRLF-separated string
        /// instead of the database. It does not call InsertBookDOFA69B, and it logs as
        /// "VerificacionIndividual".
        /// </summary>
        public void ValidateIndividualDOF69B(OriginType Origen, string RFcs, VerificationType TipoVerificacion, ref SqlConnection Connection, int IdB, SaveInvoiceTotals SaveInvoiceV, InvoicesModule InvoiceModule, OriginVerification OrigenVerificacion, string ClaveVerificacion) {
            var Status = "OK";
            var UserName = string.Empty;
            DataTable RespValidacion = new DataTable();
            DataTable RFCRespuesta = new DataTable();
            DataTable RFCS = new DataTable();
            DataTable RFCsResp = new DataTable();
            var VerificationBAL1 = new CLS_VerificationBAL();
            SqlConnection ConnectionTest = new SqlConnection();
            var ConfigLNBAL = new CLS_ConfiguracionLNBAL();
            CLS_ConfiguracionLNInfo ConfigLN = ConfigLNBAL.GetGeneralConfigInfo();
            RFCS.Columns.Add("RFC", typeof(string));
            int NoRFCs = 0;
            // Only the two-character sequence CR LF separates entries. "A\nB" therefore stays a
            // single value, because Trim removes only leading and trailing whitespace.
            string[] sDelimiter = new[] { "\r\n" };
            try
            {
                string strError = string.Empty;
                var LN69BDOF = ConfigLN.DirDescargaXML + "\\LN69BDOF_Local.xml";
                var TableTMP = "#LN69BDOF_TMP";
                var VerificationDAL = new CLS_VerificationDAL();
                var Funciones = new Funciones.Funciones();
                var dtData = new DataTable();
                
                DataSet Ds69BDOF = new DataSet();
                Ds69BDOF.ReadXml(LN69BDOF);
                NoRFCs = RFCS.Rows.Count;
                // Unlike the list validator, this one has no fallback initials, so UserName stays
                // empty when no user is logged in.
                if (GLOBAL.gUsuario != null)
                    UserName = GLOBAL.gUsuario.Iniciales;
                // cultura es-MX
                Thread.CurrentThread.CurrentCulture = new CultureInfo("es-MX");

                if (TipoVerificacion == VerificationType.Local)
                {
                    var DownloadDAL = new CLS_DownloadDAL();
                    #region Nuevas Conexiones para validacion individual para 3 bases de datos

                    if (ConfigLN.IdProject > 0)
                    {
                        // Here the caller's string is parsed only when IdProject is positive. For
                        // example, "X1\r\n\r\n X2 " gives the rows "X1" and "X2": the empty middle
                        // entry is skipped and the spaces are trimmed.
                        if (RFcs != null && RFcs.Length > 0)
                        {
                            foreach (string valor in RFcs.Split(sDelimiter, StringSplitOptions.None))
                            {
                                if (!string.IsNullOrEmpty(valor))
                                {
                                    DataRow fila = RFCS.NewRow();
                                    fila["RFC"] = valor.Trim();
                                    RFCS.Rows.Add(fila);
                                }
                            }
                        }
                        string stringConecctionRFC = Funciones.NewConnectionString(ConfigLN.IdProject);
                        ConnectionTest = new SqlConnection(stringConecctionRFC);
                        ConnectionTest.Open();
                        //Se genera tabla temporal en local
                        DownloadDAL.CreateTableRFCIndividual("#RFCs", ConnectionTest);
                        //Se llena tabla tempororal con los RFCs
                        DownloadDAL.BulkInsIndividual(RFCS, "#RFCs", ConnectionTest);
                        RFCsResp = VerificationDAL.ValidateListArticle69B_V2(LN69BDOF, ConnectionTest, stringConecctionRFC);
                        ConnectionTest.Close();
                    }
                    // If the project branch was skipped or found nothing, the field DAL validates
                    // on the caller's connection. That call does not receive the parsed RFC table.
                    if (RFCsResp == null || RFCsResp.Rows.Count ==0)
                    {
                        RFCsResp = this.VerificationDAL.ValidateListArticle69B_V2(LN69BDOF, Connection, ConnectionString);
                    }
                    #endregion
                    // The results go into #LN69BDOF_TMP on the caller's connection, where they
                    // stay only while that connection is open.
                    DownloadDAL.CreateTableTMP(Ds69BDOF, TableTMP, Connection);
                    DownloadDAL.BulkIns(RFCsResp, TableTMP, Ds69BDOF, Connection);

                }
                else
                {
                    //Coneccion para la validacion individual por RFC
                    var WebService = new ValidacionWebService();
                    var authSoapHd = new AuthSoapHd();
                    // Add SOAP Headers.                
                    authSoapHd.UserName = "<SERVICE_USER>";
                    authSoapHd.Password = "<SERVICE_PASSWORD>";

                    //Solo Se limpiar la Tabla y Se Cargar la Nueva Información DOE FACT
                    var DownloadDAL = new CLS_DownloadDAL();
                    //Numero maximo de reintentos
                    int Retries = 5;
                    //Varible para indicar que se otuvo resupesta del WebService
                    bool Error = true;
                    // Web-service mode always parses the string, whatever the project id. A null
                    // or empty string sends an RFCS table with no rows.
                    if (RFcs != null && RFcs.Length > 0)
                    {
                        foreach (string valor in RFcs.Split(sDelimiter, StringSplitOptions.None))
                        {
                            if (!string.IsNullOrEmpty(valor))
                            {
                                DataRow fila = RFCS.NewRow();
                                fila["RFC"] = valor.Trim();
                                RFCS.Rows.Add(fila);
                            }
                        }
                    }
                    RFCS.TableName = "RFCS";
                    DataSet ds = new DataSet()
                    {
                        Tables = { RFCS }
                    };
                    // GetXml() returns a String.                
                    string resultXML = ds.GetXml();
                    // There are at most 5 attempts, with a 5 s pause after every failure,
                    // including the last. If all fail, the last error is thrown.
                    while (Error == true && Retries > 0)
                    {
                        try
                        {
                            WebService.AuthSoapHdValue = authSoapHd;
                            XmlDocument doc = new XmlDocument();
                            doc.LoadXml(resultXML);
                            WebService.Timeout = -1;
                            RFCsResp = WebService.ValidateListArticle69BDOF(doc);
                            Error = false;
                        }
                        catch (Exception ex)
                        {
                            strError = ex.Message;
                            Retries -= 1;
                            Thread.Sleep(5000);
                        }
                    }

                    if (Error)
                        throw new Exception(strError);
                    DownloadDAL.CreateTableTMP(Ds69BDOF, TableTMP, Connection);
                    DownloadDAL.BulkIns(RFCsResp, TableTMP, Ds69BDOF, Connection);
                }

                // Same logging rule as the list validator. NoRFCs is the count passed as the first
                // log argument.
                if (SaveInvoiceV == SaveInvoiceTotals.Guardar)
                {
                    RFCRespuesta = GetTotalInvoices(Connection, Origen, InvoiceModule, ArticleType.DOF69B);
                    VerificationBAL1.GuardarBitacoraVerificacion(NoRFCs, Status, "VerificacionIndividual", ArticleType.DOF69B, null, IdB, RFCRespuesta, OrigenVerificacion, true, ClaveVerificacion);
                }
                else
                {
                    VerificationBAL1.GuardarBitacoraVerificacion(NoRFCs, Status, "VerificacionIndividual", ArticleType.DOF69B, null, IdB, null, OrigenVerificacion, true, ClaveVerificacion);
                }
            }
            catch (Exception Ex)
            {
                // Same cleanup as the list validator: the caller's connection is closed, and the
                // project connection is closed when a project id is configured.
                Connection.Close();
                //Solo Si hubo una coneccion para modifricar el archivo por RFCs
                if (ConfigLN.IdProject > 0)
                {
                    ConnectionTest.Close();
                }
                //Solo se termina el proceso pero siempre guarda lo que va
                VerificationBAL1.GuardarBitacoraVerificacion(NoRFCs, Ex.Message, "VerificacionIndividual", ArticleType.DOF69B, null, IdB, null, OrigenVerificacion, false, ClaveVerificacion);
                throw new Exception("ValidateIndividualArticulo69: " + Ex.Message);
            }
        }
        /// <summary>
        /// Función para obtener la cantidad por Tipo de Factura
        /// </summary>
        /// <param name="Connection"> Conexión a la base de datos </param>
        /// <returns></returns>
        public DataTable GetTotalInvoices(SqlConnection Connection, OriginType Origen, InvoicesModule InvoiceModule, ArticleType CurrentArt)
        {
            // Delegates to CLS_VerificationDAL.GetTotalInvoices with the same connection, which is
            // the one holding #LN69BDOF_TMP when it is called from the validators. On failure it
            // closes that connection and rethrows with the "GetTotalInvoices: " prefix.
            try
            {
                var VerificationDAL = new CLS_VerificationDAL();
                var dt = new DataTable();
                return VerificationDAL.GetTotalInvoices(Connection, Origen, InvoiceModule, CurrentArt);
            }
            catch (Exception Ex)
            {
                Connection.Close();
                throw new Exception("GetTotalInvoices: " + Ex.Message);
            }
        }
        #endregion
    }
}
