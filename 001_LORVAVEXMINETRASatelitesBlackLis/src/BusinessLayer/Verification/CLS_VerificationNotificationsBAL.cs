/*
 * Checks lists of taxpayer IDs (RFC) against the Article 69-B notifications file downloaded to the
 * configured XML folder. Matching runs either through local SQL queries or through a SOAP web
 * service, and the matches are stored in a session temp table on the caller's connection. The
 * general method takes the IDs from the clients and/or suppliers read over that connection, while
 * the individual method parses them from a line-separated string. Both load the downloaded XML
 * into a DataSet that shapes the temp table, then write a verification log entry, optionally with
 * invoice totals from GetTotalInvoices. ConnectionString must be set before either call, because
 * the local fallback query uses it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Verification;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateRFCNASA;
using LORVAVEX.PROCNASA;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Download;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;
namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification
{
    /// <summary>
    /// The only state kept between calls is one DAL instance, reached through ConnectionString;
    /// each validation call creates its own remaining helpers.
    /// </summary>
    public class CLS_VerificationNotificationsBAL
    {
        /// <summary>
        /// Used only for the local fallback match on the caller's connection; the other DAL calls
        /// in this class use instances created inside each method.
        /// </summary>
        private CLS_VerificationNotificationsDAL VerificationDAL = new CLS_VerificationNotificationsDAL();

        private string Lista_RFCs = string.Empty;
        private int IdBitacora = 0;

        /// <summary>
        /// Reads and writes straight through to VerificationDAL, so the value lives in that object
        /// and is the connection string the fallback query in both validation methods receives.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return VerificationDAL.ConnectionString;
            }
            set
            {
                VerificationDAL.ConnectionString = value;
            }
        }

        /// <summary>
        /// Método para validar un listado de RFC's que se encuentran en las notificaciones del artículo 69B:
        /// 1.- Obtiene un listado de clientes o proveedores según el parámetro Origen.
        /// 2.- Lee el archivo XML descargado.
        /// 3.- Genera un DataSet con la estructura del archivo XML.
        /// 4.- Valida el listado de forma local o a través del webservice de LORVAVEX y obtiene el resultado de las coincidencias encontradas.
        /// 5.- Inserta el resultado en la tabla temporal "#LN69BNOTIFICACIONES_TMP".
        /// 6.- Guarda el libro completo de las notificaciones del artículo 69B.
        /// 7.- Guarda la bitácora de la verificación.
        /// </summary>
        public void ValidateGeneralNOT69B_ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OrigenVerificacion, string ClaveVerificacion)
        {
            // Starts as an unopened connection so the catch block can call Close on it even if the
            // project database was never reached.
            SqlConnection ConnectionProject = new SqlConnection();
            CLS_ConfiguracionLNBAL ConfigurationBAL = new CLS_ConfiguracionLNBAL();
            CLS_ConfiguracionLNInfo ConfigurationLN;
            CLS_VerificationBAL _VerificationNotificationInvoice = new CLS_VerificationBAL();
            CLS_RFCNotificaciones69BBAL _NotificationPostcardsBAL = new CLS_RFCNotificaciones69BBAL();
            CLS_VerificationDAL _VerificationDAL = new CLS_VerificationDAL();
            CLS_VerificationBAL _VerificationBAL = new CLS_VerificationBAL();
            Funciones.Funciones _NewConfigurationProject = new Funciones.Funciones();
            CLS_RFCDOF69BBAL _RFCDOF69BBAL = new CLS_RFCDOF69BBAL();

            string cMensaje = "OK";
            DataTable dtLibroCompleto = new DataTable();
            string Usuario = string.Empty;

            DataTable dtArticle69B = new DataTable();

            DataTable dtRFCs = new DataTable();

            DataTable dtFacturasSaveV = new DataTable();

            dtRFCs.Columns.Add("RFC", typeof(string));

            // Read before the try block, so a failure loading the configuration propagates as is,
            // without the wrapped message or the failure log entry; the catch block also reads
            // IdProject from it.
            ConfigurationLN = ConfigurationBAL.GetGeneralConfigInfo();
            int cantidadRelistado = 0;

            try
            {
                // The downloaded notifications file; if ReadXml below cannot load it, the
                // exception reaches the catch and is logged as a failed verification.
                string cPath = ConfigurationLN.DirDescargaXML + "\\LN69BNOTIFICACIONES_Local.xml";
                string cNameTable = "#LN69BNOTIFICACIONES_TMP";

                DataSet ds = new DataSet();
                // The DataSet's tables and columns come from the file, and CreateTableTMP and
                // BulkIns receive it as the structure for the temp table.
                ds.ReadXml(cPath);

                cantidadRelistado = dtRFCs.Rows.Count;

                // The book insert records the current user's initials, or a fixed default when no
                // user is signed in.
                if (GLOBAL.gUsuario != null)
                    Usuario = GLOBAL.gUsuario.Iniciales;
                else
                    Usuario = "LORVAVEX";

                if (TipoVerificacion == CLS_Enums_Info.VerificationType.Local)
                {
                    CLS_DownloadDAL DownloadDAL = new CLS_DownloadDAL();

                    // With a project configured, the client and supplier IDs are read over the
                    // caller's connection but matched in the project database, whose connection
                    // string NewConnectionString builds from IdProject.
                    if (ConfigurationLN.IdProject > 0)
                    {
                        CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();

                        // Ambos selects clients and suppliers together; any other origin reads
                        // only that side.
                        if (Origen != CLS_Enums_Info.OriginType.Ambos)
                            dtRFCs = Articulo69DAL.GetSuppliersOrClient(Origen, Connection);
                        else
                            dtRFCs = Articulo69DAL.GetSuppliersAndClient(Connection);

                        dtRFCs.TableName = "RFCS";
                        string ConnetionString = _NewConfigurationProject.NewConnectionString(ConfigurationLN.IdProject);

                        ConnectionProject = new SqlConnection(ConnetionString);
                        ConnectionProject.Open();

                        // A table name starting with # is a SQL Server temp table visible only to
                        // the session that created it, so #RFCs is created, filled and queried on
                        // ConnectionProject, and is dropped when that session ends.
                        DownloadDAL.CreateTableRFCIndividual("#RFCs", ConnectionProject);
                        DownloadDAL.BulkInsIndividual(dtRFCs, "#RFCs", ConnectionProject);

                        dtArticle69B = _VerificationDAL.ValidateListArticle69B_V2(cPath, ConnectionProject, ConnetionString);
                        ConnectionProject.Close();
                    }

                    // Also covers IdProject of zero or less, where dtArticle69B is still the empty
                    // table created above, so the match then runs on the caller's connection with
                    // the ConnectionString property.
                    if (dtArticle69B == null || dtArticle69B.Rows.Count == 0)
                        dtArticle69B = VerificationDAL.ValidateListArticle69B_V2(cPath, Connection, ConnectionString);

                    // This temp table belongs to the caller's connection session, so
                    // InsertBookNOTA69B has to run on the same Connection to see the rows
                    // bulk-inserted here.
                    DownloadDAL.CreateTableTMP(ds, cNameTable, Connection);
                    DownloadDAL.BulkIns(dtArticle69B, cNameTable, ds, Connection);

                    dtLibroCompleto = _NotificationPostcardsBAL.InsertBookNOTA69B(Origen, Usuario, Connection);
                }
                else
                {
                    ValidacionWebService objWebService = new ValidacionWebService();
                    AuthSoapHd authHD = new AuthSoapHd();

                    authHD.UserName = "YOUR_SERVICE_USER";
                    authHD.Password = "YOUR_SERVICE_PASSWORD";

                    CLS_DownloadDAL DownloadDAL = new CLS_DownloadDAL();

                    // Allows up to five service attempts; proceso stays true until a call returns,
                    // and iciMessageError keeps the message of the latest failure.
                    int iciIntento = 5;
                    string iciMessageError = string.Empty;
                    bool proceso = true;
                    CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();

                    if (Origen != CLS_Enums_Info.OriginType.Ambos)
                        dtRFCs = Articulo69DAL.GetSuppliersOrClient(Origen, Connection);
                    else
                        dtRFCs = Articulo69DAL.GetSuppliersAndClient(Connection);

                    dtRFCs.TableName = "RFCS";

                    System.Data.DataSet dtData = new System.Data.DataSet();

                    // The table name RFCS becomes the element name of each row in the XML that
                    // GetXml produces, which is the text sent to the service.
                    dtData.Tables.Add(dtRFCs);

                    string Srfc = dtData.GetXml();

                    while (proceso && iciIntento > 0)
                    {
                        try
                        {
                            objWebService.AuthSoapHdValue = authHD;

                            System.Xml.XmlDocument xmlTable = new System.Xml.XmlDocument();
                            xmlTable.LoadXml(Srfc);

                            // A timeout of -1 makes the SOAP client wait indefinitely for each
                            // call, so only thrown errors count as failed attempts.
                            objWebService.Timeout = -1;
                            dtArticle69B = objWebService.ValidateListArticle69BNOT(xmlTable);
                            proceso = false;
                        }
                        catch (Exception ex)
                        {
                            iciMessageError = ex.Message;
                            iciIntento--;
                            // Each failed attempt waits 5 seconds, including the last one. Five
                            // failures add 25 seconds of waiting before the last error is thrown.
                            System.Threading.Thread.Sleep(5000);
                        }
                    }

                    // Still true only when all five attempts threw; the last message is rethrown
                    // and reaches the outer catch, which logs it.
                    if (proceso)
                        throw new Exception(iciMessageError);

                    DownloadDAL.CreateTableTMP(ds, cNameTable, Connection);
                    DownloadDAL.BulkIns(dtArticle69B, cNameTable, ds, Connection);

                    dtLibroCompleto = _NotificationPostcardsBAL.InsertBookNOTA69B(Origen, Usuario, Connection);
                }

                // With Guardar, the invoice totals for this origin and module are read on the same
                // connection and stored with the log entry; otherwise the entry gets null totals.
                // The true argument marks the run as successful.
                if (SaveInvoiceV == CLS_Enums_Info.SaveInvoiceTotals.Guardar)
                {
                    dtFacturasSaveV = GetTotalInvoices(Connection, Origen, InvoiceModule, CLS_Enums_Info.ArticleType.NOTIFICACIONES69B);
                    _VerificationBAL.GuardarBitacoraVerificacion(cantidadRelistado, cMensaje, "VerificacionGeneral", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, IdB, dtFacturasSaveV, OrigenVerificacion, true, ClaveVerificacion);
                }
                else
                {
                    _VerificationBAL.GuardarBitacoraVerificacion(cantidadRelistado, cMensaje, "VerificacionGeneral", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, IdB, null, OrigenVerificacion, true, ClaveVerificacion);
                }
            }
            catch (Exception ex)
            {
                // Closes the caller's connection even though it came in by ref, so after a failure
                // the caller must reopen it before reuse.
                Connection.Close();
                if (ConfigurationLN.IdProject > 0)
                    ConnectionProject.Close();

                // Logs the failure with its message and a false success flag before rethrowing;
                // only the message travels into the new exception, prefixed with this method's
                // name.
                _VerificationBAL.GuardarBitacoraVerificacion(cantidadRelistado, ex.Message, "VerificacionGeneral", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, IdB, null, OrigenVerificacion, false, ClaveVerificacion);

                throw new Exception("ValidateGeneralNOT69B_ByList: " + ex.Message);
            }
        }

        /// <summary>
        /// Método para validar un listado de RFC's en las notificaciones del artículo 69B:
        /// 1.- Separa por renglón el listado de RFC's recibido.
        /// 2.- Lee el archivo XML descargado.
        /// 3.- Genera un DataSet con la estructura del archivo XML.
        /// 4.- Valida el listado de forma local o a través del Web Service de LORVAVEX y obtiene el resultado de las coincidencias encontradas.
        /// 5.- Inserta el resultado en la tabla temporal "#LN69BNOTIFICACIONES_TMP".
        /// 6.- Guarda la bitácora de la verificación.
        /// </summary>
        public void ValidateIndividualNOT69B(CLS_Enums_Info.OriginType Origen, string RFcs, CLS_Enums_Info.VerificationType TipoVerificacion, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OrigenVerificacion, string ClaveVerificacion)
        {
            string cMensaje = "OK";

            // Splits on the CR LF pair only, so IDs separated by a bare LF stay together in one
            // entry.
            string[] string1 = new string[] { "\r\n" };

            DataTable dtLibroCompleto = new DataTable();

            DataTable dtRFCs = new DataTable();
            string Usuario = string.Empty;

            DataTable dtArticle69B = new DataTable();

            DataTable dtFacturasSaveV = new DataTable();

            CLS_VerificationBAL _VerificationNotificationInvoice = new CLS_VerificationBAL();
            SqlConnection ConnectionProject = new SqlConnection();

            CLS_ConfiguracionLNBAL ConfigurationBAL = new CLS_ConfiguracionLNBAL();
            // Loaded outside the try block, so configuration errors skip the failure log entry
            // here as well.
            CLS_ConfiguracionLNInfo ConfigurationLN = ConfigurationBAL.GetGeneralConfigInfo();

            dtRFCs.Columns.Add("RFC", typeof(string));

            int cantidadRelistado = 0;

            try
            {
                string cPath = ConfigurationLN.DirDescargaXML + "\\LN69BNOTIFICACIONES_Local.xml";
                string cNameTable = "#LN69BNOTIFICACIONES_TMP";

                CLS_VerificationDAL _VerificationDAL = new CLS_VerificationDAL();
                Funciones.Funciones _NewConfigurationProject = new Funciones.Funciones();

                DataSet ds = new DataSet();
                ds.ReadXml(cPath);

                cantidadRelistado = dtRFCs.Rows.Count;

                if (GLOBAL.gUsuario != null)
                    Usuario = GLOBAL.gUsuario.Iniciales;
                else
                    Usuario = "LORVAVEX";

                if (TipoVerificacion == CLS_Enums_Info.VerificationType.Local)
                {
                    CLS_DownloadDAL DownloadDAL = new CLS_DownloadDAL();

                    // In the local path the RFCs string is parsed only when a project is
                    // configured; with none, dtRFCs stays empty and matching relies on the
                    // fallback query below.
                    if (ConfigurationLN.IdProject > 0)
                    {
                        if (RFcs != null && RFcs.Length > 0)
                        {
                            // Example: "ABC\r\n\r\n XYZ \r\n" splits into "ABC", "", " XYZ " and
                            // ""; the empty entries are skipped and the rest are trimmed, giving
                            // the rows ABC and XYZ. An entry of only spaces passes the empty check
                            // and is stored as an empty string.
                            string[] listaRFCs = RFcs.Split(string1, StringSplitOptions.None);

                            foreach (string RFCl in listaRFCs)
                            {
                                if (!string.IsNullOrEmpty(RFCl))
                                {
                                    DataRow data = dtRFCs.NewRow();
                                    data["RFC"] = RFCl.Trim();
                                    dtRFCs.Rows.Add(data);
                                }

                            }
                        }

                        string ConnetionString = _NewConfigurationProject.NewConnectionString(ConfigurationLN.IdProject);

                        ConnectionProject = new SqlConnection(ConnetionString);
                        ConnectionProject.Open();

                        // #RFCs is created and filled on the project connection and read there by
                        // ValidateListArticle69B_V2, so these three calls must share
                        // ConnectionProject.
                        DownloadDAL.CreateTableRFCIndividual("#RFCs", ConnectionProject);
                        DownloadDAL.BulkInsIndividual(dtRFCs, "#RFCs", ConnectionProject);

                        dtArticle69B = _VerificationDAL.ValidateListArticle69B_V2(cPath, ConnectionProject, ConnetionString);
                        ConnectionProject.Close();
                    }

                    // Falls back to the caller's connection when the project query returned null
                    // or no rows, or when no project is configured.
                    if (dtArticle69B == null || dtArticle69B.Rows.Count == 0)
                        dtArticle69B = VerificationDAL.ValidateListArticle69B_V2(cPath, Connection, ConnectionString);

                    // Unlike the general method, no book insert follows; only the temp table on
                    // the caller's connection is filled.
                    DownloadDAL.CreateTableTMP(ds, cNameTable, Connection);
                    DownloadDAL.BulkIns(dtArticle69B, cNameTable, ds, Connection);
                }
                else
                {
                    ValidacionWebService objWebService = new ValidacionWebService();
                    AuthSoapHd authHD = new AuthSoapHd();

                    authHD.UserName = "YOUR_SERVICE_USER";
                    authHD.Password = "YOUR_SERVICE_PASSWORD";

                    CLS_DownloadDAL DonwloadDAL = new CLS_DownloadDAL();

                    int iciIntento = 5;
                    string iciMessageError = string.Empty;
                    bool proceso = true;

                    // Same parsing as the local branch, but here it runs whatever the project
                    // setting is, because the list is always sent to the service.
                    if (RFcs != null && RFcs.Length > 0)
                    {
                        string[] listaRFCs = RFcs.Split(string1, StringSplitOptions.None);

                        foreach (string RFCl in listaRFCs)
                        {
                            if (!string.IsNullOrEmpty(RFCl))
                            {
                                DataRow data = dtRFCs.NewRow();
                                data["RFC"] = RFCl.Trim();
                                dtRFCs.Rows.Add(data);
                            }

                        }
                    }


                    dtRFCs.TableName = "RFCS";

                    System.Data.DataSet dtData = new System.Data.DataSet();

                    dtData.Tables.Add(dtRFCs);
                    string Srfc = dtData.GetXml();

                    // Same five-attempt retry as the general method, including the five-second
                    // pause after each failure.
                    while (proceso && iciIntento > 0)
                    {
                        try
                        {
                            objWebService.AuthSoapHdValue = authHD;

                            System.Xml.XmlDocument xmlTable = new System.Xml.XmlDocument();
                            xmlTable.LoadXml(Srfc);

                            objWebService.Timeout = -1;
                            dtArticle69B = objWebService.ValidateListArticle69BNOT(xmlTable);
                            proceso = false;
                        }
                        catch (Exception ex)
                        {
                            iciMessageError = ex.Message;
                            iciIntento--;
                            System.Threading.Thread.Sleep(5000);
                        }

                    }

                    // Reached with proceso still true only after five failed attempts; the last
                    // error message becomes the exception the outer catch logs.
                    if (proceso)
                        throw new Exception(iciMessageError);

                    DonwloadDAL.CreateTableTMP(ds, cNameTable, Connection);
                    DonwloadDAL.BulkIns(dtArticle69B, cNameTable, ds, Connection);
                }

                // The log entry is labelled VerificacionIndividual; invoice totals are attached
                // only when Guardar is requested.
                if (SaveInvoiceV == CLS_Enums_Info.SaveInvoiceTotals.Guardar)
                {
                    dtFacturasSaveV = GetTotalInvoices(Connection, Origen, InvoiceModule, CLS_Enums_Info.ArticleType.NOTIFICACIONES69B);
                    _VerificationNotificationInvoice.GuardarBitacoraVerificacion(cantidadRelistado, cMensaje, "VerificacionIndividual", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, IdB, dtFacturasSaveV, OrigenVerificacion, true, ClaveVerificacion);
                }
                else
                {
                    _VerificationNotificationInvoice.GuardarBitacoraVerificacion(cantidadRelistado, cMensaje, "VerificacionIndividual", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, IdB, null, OrigenVerificacion, true, ClaveVerificacion);
                }


            }
            catch (Exception ex)
            {
                // The caller's connection is closed here too, and the project connection only when
                // a project is configured.
                Connection.Close();
                if (ConfigurationLN.IdProject > 0)
                    ConnectionProject.Close();

                _VerificationNotificationInvoice.GuardarBitacoraVerificacion(cantidadRelistado, ex.Message, "VerificacionIndividual", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, IdB, null, OrigenVerificacion, false, ClaveVerificacion);

                throw new Exception("ValidateIndividualNOT69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Retorna en un DataTable las facturas que se verificaron.
        /// </summary>
        public DataTable GetTotalInvoices(SqlConnection Connection, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.ArticleType CurrentArt)
        {
            // Delegates to the DAL method of the same name on the given connection and returns its
            // table unchanged. When called from the validation methods a failure carries two
            // prefixes, for example "ValidateIndividualNOT69B: GetTotalInvoices: message".
            try
            {
                CLS_VerificationDAL _VerificationDAL = new CLS_VerificationDAL();
                DataTable dtFacturasSaveV = new DataTable();

                dtFacturasSaveV = _VerificationDAL.GetTotalInvoices(Connection, Origen, InvoiceModule, CurrentArt);

                return dtFacturasSaveV;
            }
            catch (Exception ex)
            {
                // Closes the passed connection before wrapping the error, so the caller's catch
                // block then closes an already closed connection.
                Connection.Close();
                throw new Exception("GetTotalInvoices: " + ex.Message);
            }
        }
    }
}
