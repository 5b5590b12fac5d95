/*
 * Runs the 69-B notifications check for a set of RFCs and writes the outcome to the verification
 * log. The general method takes the RFCs from the suppliers or clients stored in the database, and
 * the individual one from a CRLF-separated string. Each then either matches them locally against
 * LN69BNOTIFICACIONES_Local.xml, trying a per-project database first, or sends them as XML to a
 * SOAP service with retries. In both modes the result rows are bulk-loaded into the session temp
 * table #LN69BNOTIFICACIONES_TMP on the caller's connection, where later work on that same
 * connection can read them. GetTotalInvoices can add invoice totals to the log entry. Any failure
 * closes the caller's connection, logs the error and rethrows with the method name prefixed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using System.Xml;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Download;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateRFCNASA;
using LORVAVEX.PROCNASA;


namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification
{
    /// <summary>
    /// Capa de negocios de Articulos 69-B NOTIFICACIONES
    /// </summary>
    public class CLS_VerificationNotificationsBAL
    {
        #region [ Variables miembro ]
        //Cadena de conexión del constructor
        public string ConnectionString
        {
            // Passes straight through to the field DAL, whose connection string is used by the
            // local fallback query, so set it before calling either validation method.
            get { return VerificationDAL.ConnectionString; }
            set { VerificationDAL.ConnectionString = value; }
        }
        /// <summary>
        /// Objeto de Capa de datos
        /// </summary>
        CLS_VerificationNotificationsDAL VerificationDAL = new CLS_VerificationNotificationsDAL();
        //Lista de RFC's (Se envia un grupo de RFC's por nodo, estos se separan por esta variable)
        string Lista_RFCs = string.Empty;
        //Clave bitácora
        int IdBitacora;
        #endregion
        #region [ Métodos ]
        /// <summary>
        /// Validaciín General, 69-B NOTIFICACIONES
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="TipoVerificacion"></param>
        /// <param name="Connection"></param>
        /// <param name="IdB"></param>
        /// <param name="SaveInvoiceV">Valor que define si los totales de las facturas se guardaran en base de datos.</param>
        /// <param name="InvoiceModule">Modulo a procesar actualmente.</param>
        /// <param name="OrigenVerificacion"></param>
        /// <param name="ClaveVerificacion"></param>
        public void ValidateGeneralNOT69B_ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OrigenVerificacion, string ClaveVerificacion)
        {
            // Starts as an unopened placeholder so the catch block can close it even when no
            // per-project connection was opened; closing a never-opened SqlConnection does
            // nothing.
            SqlConnection Connection_Actual = new SqlConnection();
            CLS_ConfiguracionLNBAL ConfiguracionLN = new CLS_ConfiguracionLNBAL();
            CLS_VerificationBAL VerificationBAL = new CLS_VerificationBAL();
            CLS_ConfiguracionLNInfo ConfiguracionInfo;
            CLS_RFCNotificaciones69BBAL rFCNotificacionesBAL = new CLS_RFCNotificaciones69BBAL();
            CLS_VerificationDAL verificationDAL = new CLS_VerificationDAL();
            CLS_VerificationBAL CurrentVerificationBAL = new CLS_VerificationBAL();
            Funciones.Funciones funciones = new Funciones.Funciones();
            CLS_RFCDOF69BBAL rFCDOF69BBAL = new CLS_RFCDOF69BBAL();
            //Bandera que cambiará su comportamiento en base al resultado de la ejecución de la verificación.
            string BanderaCorreo = "OK";

            DataTable RFCsDataTable = new DataTable();
            string UsuarioLocal = string.Empty;
            DataTable ResultListArticle69B = new DataTable();
            DataTable RFCsSP = new DataTable();
            DataTable TotalInvoices = new DataTable();

            RFCsSP.Columns.Add("RFC", typeof(string));
            // Loaded before the try so the catch can read IdProject; an exception here propagates
            // unwrapped and writes no log entry.
            ConfiguracionInfo = ConfiguracionLN.GetGeneralConfigInfo();
            int RegistrosVerificados = 0;
            try
            {
                string ValidateLocalXMLFileName = ConfiguracionInfo.DirDescargaXML + "\\LN69BNOTIFICACIONES_Local.xml";
                // The # prefix makes this a SQL Server temp table tied to the session of the
                // connection that creates it, which is why it is created and filled on Connection.
                string TMP_TableName = "#LN69BNOTIFICACIONES_TMP";

                DataSet listArticle69B = new DataSet();
                // The local XML is read in both modes because its schema drives the temp table's
                // columns; a missing or unreadable file fails the whole run and is logged as an
                // error.
                listArticle69B.ReadXml(ValidateLocalXMLFileName);
                RegistrosVerificados = RFCsSP.Rows.Count;
                // UsuarioLocal is used only by InsertBookNOTA69B; without a global user a fixed
                // default set of initials is used.
                if (GLOBAL.gUsuario != null)
                {
                    UsuarioLocal = GLOBAL.gUsuario.Iniciales;
                }
                else
                {
                    UsuarioLocal = "LORVAVEX";
                }

                //Formato de fecha á DD/MM/YYY
                Thread.CurrentThread.CurrentCulture = new CultureInfo("es-MX");
                // The es-MX culture set just above stays on the calling thread after this method
                // returns, so later date and number formatting on that thread also uses it.
                if (TipoVerificacion == CLS_Enums_Info.VerificationType.Local)
                {
                    CLS_DownloadDAL DownloadDAL = new CLS_DownloadDAL();

                    //Si usaremos proyectos
                    if (ConfiguracionInfo.IdProject > 0)
                    {
                        CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                        // Ambos selects both suppliers and clients; any other origin selects one
                        // of the two lists.
                        if (Origen != CLS_Enums_Info.OriginType.Ambos)
                        {
                            RFCsSP = Articulo69DAL.GetSuppliersOrClient(Origen, Connection);
                        }
                        else
                        {
                            RFCsSP = Articulo69DAL.GetSuppliersAndClient(Connection);
                        }
                        RFCsSP.TableName = "RFCS";

                        //Inicializa una nueva instancia de la clase SqlConnection anterior.
                        string ConnString = funciones.NewConnectionString(ConfiguracionInfo.IdProject);
                        // The per-project connection string is derived from IdProject, and this
                        // second connection is separate from the caller's Connection.
                        Connection_Actual = new SqlConnection(ConnString);
                        //Abre una conexín de base de datos con las propiedades de configuraciín establecidas.
                        Connection_Actual.Open();

                        //Creamos la tabla temporal y guardamos los RFCs de los Proveedores para hacer un UPDATE
                        DownloadDAL.CreateTableRFCIndividual("#RFCs", Connection_Actual);
                        // #RFCs must be created and filled on Connection_Actual before
                        // ValidateListArticle69B_V2 runs, because the temp table exists only in
                        // that connection's session and the query is given the same connection.
                        DownloadDAL.BulkInsIndividual(RFCsSP, "#RFCs", Connection_Actual);

                        //Procesamos los datos del archivo local vs los RFC'S en la BD.
                        ResultListArticle69B = verificationDAL.ValidateListArticle69B_V2(ValidateLocalXMLFileName, Connection_Actual, ConnString);

                        //Cerramos la conexion actual.
                        Connection_Actual.Close();
                    }

                    // Falls back to the caller's database when the project query returned null or
                    // no rows. It also does so whenever IdProject is 0 or less, because
                    // ResultListArticle69B is then still the empty table created above. The
                    // fallback uses the field DAL and its ConnectionString, while the project
                    // query used the local verificationDAL with ConnString passed in.
                    if (ResultListArticle69B == null || ResultListArticle69B.Rows.Count == 0)
                    {
                        ResultListArticle69B = VerificationDAL.ValidateListArticle69B_V2(ValidateLocalXMLFileName, Connection, ConnectionString);
                    }

                    // The temp table's columns come from listArticle69B, and BulkIns is given that
                    // same DataSet, so both steps agree on the layout whichever source produced
                    // the result rows.
                    DownloadDAL.CreateTableTMP(listArticle69B, TMP_TableName, Connection);
                    DownloadDAL.BulkIns(ResultListArticle69B, TMP_TableName, listArticle69B, Connection);

                    // Runs on Connection after the temp table is loaded, with the origin and user
                    // initials; it is called in both modes of this method but never in the
                    // individual one.
                    rFCNotificacionesBAL.InsertBookNOTA69B(Origen, UsuarioLocal, Connection);

                }
                else
                {
                    // In web mode the RFC list is matched by the SOAP service; the local file is
                    // still used for the temp table layout.
                    ValidacionWebService ValidateProvider = new ValidacionWebService();
                    AuthSoapHd AuthLORVAVEX = new AuthSoapHd();
                    AuthLORVAVEX.UserName = "YOUR_SERVICE_USER";
                    AuthLORVAVEX.Password = "YOUR_SERVICE_PASSWORD";

                    CLS_DownloadDAL DownloadDAL = new CLS_DownloadDAL();
                    int maxretires = 5;
                    string ErroresTXT = string.Empty;
                    bool bandera = true;

                    CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                    if (Origen != CLS_Enums_Info.OriginType.Ambos)
                    {
                        RFCsSP = Articulo69DAL.GetSuppliersOrClient(Origen, Connection);
                    }
                    else
                    {
                        RFCsSP = Articulo69DAL.GetSuppliersAndClient(Connection);
                    }
                    // The table name becomes the row element name in the XML sent to the service.
                    RFCsSP.TableName = "RFCS";

                    DataSet dsr = new DataSet();
                    dsr.Tables.Add(RFCsSP);
                    // GetXml uses the default DataSet name as root and the table name per row; for
                    // example, two rows give
                    // <NewDataSet><RFCS><RFC>A1</RFC></RFCS><RFCS><RFC>B2</RFC></RFCS></NewDataSet>.
                    string punto = dsr.GetXml();

                    // Up to 5 attempts, with a 5000 ms pause after every failed one. Five failures
                    // add 25 s of waiting, and the last error is then thrown.
                    while (bandera && maxretires > 0)
                    {
                        try
                        {
                            ValidateProvider.AuthSoapHdValue = AuthLORVAVEX;
                            XmlDocument newXml = new XmlDocument();
                            newXml.LoadXml(punto);
                            // -1 disables the client-side timeout, so a single attempt can wait
                            // indefinitely; the retry loop only reacts to calls that end in an
                            // exception.
                            ValidateProvider.Timeout = -1;
                            ResultListArticle69B = ValidateProvider.ValidateListArticle69BNOT(newXml);
                            bandera = false;
                        }
                        catch (Exception ex)
                        {
                            string Errores = ex.Message;
                            // Only the last failure's message survives, because each catch
                            // overwrites the earlier one.
                            ErroresTXT = Errores;
                            maxretires--;
                            Thread.Sleep(5000);
                        }
                    }
                    // bandera is still true only after all attempts failed, and throwing here
                    // sends control to the outer catch, which logs the error and rewraps the
                    // message.
                    if (bandera)
                    {
                        throw new Exception(ErroresTXT);
                    }

                    // Same temp table load as the local path, here filled with the service's
                    // result rows.
                    DownloadDAL.CreateTableTMP(listArticle69B, TMP_TableName, Connection);
                    DownloadDAL.BulkIns(ResultListArticle69B, TMP_TableName, listArticle69B, Connection);

                    rFCNotificacionesBAL.InsertBookNOTA69B(Origen, UsuarioLocal, Connection);
                }
                // With Guardar, invoice totals are read from Connection after the temp table is
                // filled and attached to the success entry; otherwise the totals argument is null.
                if (SaveInvoiceV == CLS_Enums_Info.SaveInvoiceTotals.Guardar)
                {
                    TotalInvoices = GetTotalInvoices(Connection, Origen, InvoiceModule, CLS_Enums_Info.ArticleType.NOTIFICACIONES69B);
                    // Success entry: BanderaCorreo is still OK and the success flag is true.
                    CurrentVerificationBAL.GuardarBitacoraVerificacion(RegistrosVerificados, BanderaCorreo, "VerificacionGeneral", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, IdB, TotalInvoices, OrigenVerificacion, true, ClaveVerificacion);
                }
                else
                {
                    CurrentVerificationBAL.GuardarBitacoraVerificacion(RegistrosVerificados, BanderaCorreo, "VerificacionGeneral", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, IdB, null, OrigenVerificacion, true, ClaveVerificacion);
                }
            }
            catch (Exception ex)
            {
                // The caller gets its connection back closed and must reopen it before further
                // use.
                Connection.Close();
                // Connection_Actual is opened only inside the IdProject > 0 branch of the local
                // path; in web mode it is still the unopened placeholder.
                if (ConfiguracionInfo.IdProject > 0)
                {
                    Connection_Actual.Close();
                }
                // The error text takes the place of the OK flag, the success flag is false, and no
                // invoice totals are recorded.
                CurrentVerificationBAL.GuardarBitacoraVerificacion(RegistrosVerificados, ex.Message, "VerificacionGeneral", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, IdB, null, OrigenVerificacion, false, ClaveVerificacion);
                // Only the message is kept, prefixed with the method name, with no inner
                // exception; for example, a failing GetTotalInvoices surfaces as
                // ValidateGeneralNOT69B_ByList: GetTotalInvoices: followed by its message.
                throw new Exception("ValidateGeneralNOT69B_ByList: " + ex.Message);
            }

        }
        /// <summary>
        /// Realiza la verificaciín INDIVIDUAL, 69-B
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="RFcs"></param>
        /// <param name="TipoVerificacion"></param>
        /// <param name="Connection"></param>
        /// <param name="IdB"></param>
        /// <param name="SaveInvoiceV">Valor que define si los totales de las facturas se guardaran en base de datos.</param>
        /// <param name="InvoiceModule">Modulo a procesar actualmente.</param>
        /// <param name="OrigenVerificacion"></param>
        /// <param name="ClaveVerificacion">Forma en que se realiza la verificaciín(Clave).</param>
        public void ValidateIndividualNOT69B(CLS_Enums_Info.OriginType Origen, string RFcs, CLS_Enums_Info.VerificationType TipoVerificacion, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OrigenVerificacion, string ClaveVerificacion)
        {
            //Bandera que cambiará su comportamiento en base al resultado de la ejecución de la verificación.
            string BanderaCorreo = "OK";

            DataTable ResultListArticle69B = new DataTable();
            DataTable ResultListArticle69B_Temp = new DataTable();
            string UsuarioLocal = string.Empty;
            DataTable RFCsDataTable = new DataTable();
            DataTable TotalInvoices = new DataTable();

            CLS_VerificationBAL CurrentVerificationBAL = new CLS_VerificationBAL();

            // As in the general method, an unopened placeholder lets the catch close it without
            // checking whether it was opened.
            SqlConnection Connection_Actual = new SqlConnection();
            CLS_ConfiguracionLNBAL ConfiguracionLN = new CLS_ConfiguracionLNBAL();
            CLS_ConfiguracionLNInfo ConfiguracionInfo = ConfiguracionLN.GetGeneralConfigInfo();

            RFCsDataTable.Columns.Add("RFC", typeof(string));
            int RegistrosVerificados = 0;
            // Only CRLF separates RFCs: "A1\r\n\r\n B2 " yields A1 and B2, while "A1\nB2" stays
            // one value because a bare LF is not a separator.
            string[] delimitador = { "\r\n" };
            try
            {
                Lista_RFCs = string.Empty;
                string ValidateXMLFileName = ConfiguracionInfo.DirDescargaXML + "\\LN69BNOTIFICACIONES_Local.xml";
                string TMP_TableName = "#LN69BNOTIFICACIONES_TMP";

                CLS_VerificationDAL verificationDAL = new CLS_VerificationDAL();
                Funciones.Funciones funciones = new Funciones.Funciones();
                DataTable ResultListArticle69B_Temp1 = new DataTable();

                DataSet listArticle69B = new DataSet();
                listArticle69B.ReadXml(ValidateXMLFileName);
                RegistrosVerificados = RFCsDataTable.Rows.Count;

                if (GLOBAL.gUsuario != null)
                {
                    string Responsable = GLOBAL.gUsuario.Iniciales;
                }

                //Formato de fecha á DD/MM/YYY
                Thread.CurrentThread.CurrentCulture = new CultureInfo("es-MX");
                if (TipoVerificacion == CLS_Enums_Info.VerificationType.Local)
                {
                    CLS_DownloadDAL DownloadDAL = new CLS_DownloadDAL();

                    //Preparamos la lista de RFC'S para la comparación local.
                    if (ConfiguracionInfo.IdProject > 0)
                    {
                        if (RFcs != null && RFcs.Length > 0)
                        {
                            foreach (string RFC in RFcs.Split(delimitador, StringSplitOptions.None))
                            {
                                // Empty pieces from consecutive CRLFs are skipped, but a piece of
                                // only spaces passes this check and is added as an empty string
                                // after Trim.
                                if (!string.IsNullOrEmpty(RFC))
                                {
                                    DataRow dr = RFCsDataTable.NewRow();
                                    dr["RFC"] = RFC.Trim();
                                    RFCsDataTable.Rows.Add(dr);
                                }
                            }
                        }

                        //Inicializa una nueva instancia de la clase SqlConnection anterior.
                        string ConnString = funciones.NewConnectionString(ConfiguracionInfo.IdProject);
                        Connection_Actual = new SqlConnection(ConnString);
                        //Abre una conexín de base de datos con las propiedades de configuraciín establecidas.
                        Connection_Actual.Open();

                        DownloadDAL.CreateTableRFCIndividual("#RFCs", Connection_Actual);
                        DownloadDAL.BulkInsIndividual(RFCsDataTable, "#RFCs", Connection_Actual);

                        // Matches are computed for the RFCs just loaded into #RFCs on this same
                        // connection.
                        ResultListArticle69B_Temp1 = verificationDAL.ValidateListArticle69B_V2(ValidateXMLFileName, Connection_Actual, ConnString);

                        //Cerramos la conexiín actual.
                        Connection_Actual.Close();
                    }
                    // Same fallback rule as the general method: a null or empty project result, or
                    // an IdProject of 0 or less, reruns the match on the caller's connection
                    // through the field DAL.
                    if (ResultListArticle69B_Temp1 == null || ResultListArticle69B_Temp1.Rows.Count == 0)
                    {
                        ResultListArticle69B_Temp1 = VerificationDAL.ValidateListArticle69B_V2(ValidateXMLFileName, Connection, ConnectionString);
                    }
                    // The temp table is loaded here, but this method does not call
                    // InsertBookNOTA69B in either mode.
                    DownloadDAL.CreateTableTMP(listArticle69B, TMP_TableName, Connection);
                    DownloadDAL.BulkIns(ResultListArticle69B_Temp1, TMP_TableName, listArticle69B, Connection);
                }
                else
                {
                    ValidacionWebService ValidateProvider = new ValidacionWebService();
                    AuthSoapHd AuthLORVAVEX = new AuthSoapHd();
                    AuthLORVAVEX.UserName = "YOUR_SERVICE_USER";
                    AuthLORVAVEX.Password = "YOUR_SERVICE_PASSWORD";

                    CLS_DownloadDAL DownloadDAL = new CLS_DownloadDAL();
                    int maxretires = 5;
                    string ErroresTXT = string.Empty;
                    bool bandera = true;
                    // The RFC string is parsed as in the local branch; a null or empty string
                    // sends a document with no RFCS elements.
                    if (RFcs != null && RFcs.Length > 0)
                    {
                        foreach (string RFC in RFcs.Split(delimitador, StringSplitOptions.None))
                        {
                            if (!string.IsNullOrEmpty(RFC))
                            {
                                DataRow dr = RFCsDataTable.NewRow();
                                dr["RFC"] = RFC.Trim();
                                RFCsDataTable.Rows.Add(dr);
                            }
                        }
                    }

                    RFCsDataTable.TableName = "RFCS";
                    DataSet dsr = new DataSet();
                    dsr.Tables.Add(RFCsDataTable);
                    string punto = dsr.GetXml();

                    // Same scheme as the general method: five attempts, each failure followed by a
                    // 5 s pause, and the last error rethrown.
                    while (bandera && maxretires > 0)
                    {
                        try
                        {
                            ValidateProvider.AuthSoapHdValue = AuthLORVAVEX;
                            XmlDocument newXml = new XmlDocument();
                            newXml.LoadXml(punto);
                            ValidateProvider.Timeout = -1;
                            ResultListArticle69B = ValidateProvider.ValidateListArticle69BNOT(newXml);
                            bandera = false;
                        }
                        catch (Exception ex)
                        {
                            string Errores = ex.Message;
                            ErroresTXT = Errores;
                            maxretires--;
                            Thread.Sleep(5000);
                        }
                    }
                    // Reached with bandera still true only when every attempt failed.
                    if (bandera)
                    {
                        throw new Exception(ErroresTXT);
                    }

                    DownloadDAL.CreateTableTMP(listArticle69B, TMP_TableName, Connection);
                    DownloadDAL.BulkIns(ResultListArticle69B, TMP_TableName, listArticle69B, Connection);

                }
                // Totals and log entries mirror the general method but are tagged
                // VerificacionIndividual.
                if (SaveInvoiceV == CLS_Enums_Info.SaveInvoiceTotals.Guardar)
                {
                    TotalInvoices = GetTotalInvoices(Connection, Origen, InvoiceModule, CLS_Enums_Info.ArticleType.NOTIFICACIONES69B);
                    CurrentVerificationBAL.GuardarBitacoraVerificacion(RegistrosVerificados, BanderaCorreo, "VerificacionIndividual", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, IdB, TotalInvoices, OrigenVerificacion, true, ClaveVerificacion);
                }
                else
                {
                    CurrentVerificationBAL.GuardarBitacoraVerificacion(RegistrosVerificados, BanderaCorreo, "VerificacionIndividual", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, IdB, null, OrigenVerificacion, true, ClaveVerificacion);
                }
            }
            catch (Exception ex)
            {
                // Cleanup matches the general method: the caller's connection is closed and the
                // failure is logged before rethrowing.
                Connection.Close();
                if (ConfiguracionInfo.IdProject > 0)
                {
                    Connection_Actual.Close();
                }
                CurrentVerificationBAL.GuardarBitacoraVerificacion(RegistrosVerificados, ex.Message, "VerificacionIndividual", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, IdB, null, OrigenVerificacion, false, ClaveVerificacion);
                throw new Exception("ValidateIndividualNOT69B: " + ex.Message);
            }
        }
        /// <summary>
        /// Obtiene el total de facturas RFC's a procesar de cada articulo.
        /// </summary>
        /// <param name="Connection"></param>
        /// <param name="Origen"></param>
        /// <param name="InvoiceModule">Modulo a procesar actualmente.</param>
        /// <param name="CurrentArt"></param>
        /// <returns></returns>
        public DataTable GetTotalInvoices(SqlConnection Connection, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.ArticleType CurrentArt)
        {
            try
            {
                CLS_VerificationDAL CurrentDAL = new CLS_VerificationDAL();
                DataTable TotalInvoices = new DataTable();
                // Delegates to a new verification DAL using the caller's connection; this method
                // adds only error handling.
                TotalInvoices = CurrentDAL.GetTotalInvoices(Connection, Origen, InvoiceModule, CurrentArt);
                return TotalInvoices;
            }
            catch (Exception ex)
            {
                // Closes the caller's connection before rethrowing with a GetTotalInvoices prefix.
                // When called from the validation methods, their catch closes the same connection
                // again, which Close tolerates.
                Connection.Close();
                throw new Exception("GetTotalInvoices: " + ex.Message);
            }
        }
        #endregion
    }
}
