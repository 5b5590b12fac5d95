/*
 * Runs one command-line-style request for the black-list satellite and returns a server response
 * object. ExecuteOption splits the argument string on spaces and calls Login. Login loads the
 * shared GLOBAL.CONFIG if needed, checks the user and stores the option key and its extra
 * parameters. GetParameters then rewrites the parameter XML, and a switch sends control to a
 * download, verification or e-mail routine. Most routines first point GLOBAL.CONFIG at a chosen
 * project through VerifySelectProject, then run a business-layer object and turn its
 * pipe-separated strResult into the ResponseSZ field via GetResponseFromString.
 */
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;
using ZServerClient = LORVAVEX.PROCNASA.BusinessLayer.CLS_ServerZeroClient.Response;

namespace BlackListsNETCore {
    /// <summary>
    /// Instance fields (IdProject, AutoSend, IDbitacora, ResponseSZ, OptionKey, ParameterList) are
    /// not reset between calls, so reusing one instance for a second ExecuteOption carries values
    /// over unless the new arguments overwrite them.
    /// </summary>
    public class CLS_Execute {
        /// <summary>
        /// Four-letter option code taken from the third space-separated token; ExecuteOption
        /// switches on it and throws for any value it does not list.
        /// </summary>
        public string OptionKey { set; get; }
        /// <summary>
        /// Tokens from the fourth one on, in order; stays null when Login sees three tokens or
        /// fewer, which each option checks before reading it.
        /// </summary>
        public List<string> ParameterList { set; get; }
        /// <summary>
        /// Response returned by ExecuteOption; every branch that finishes a job overwrites it, and
        /// the catch block replaces it with a failure response.
        /// </summary>
        ZServerClient ResponseSZ = new ZServerClient();
        /// <summary>
        /// Id de la bitacora generada en todas las opciones para obtener el detalle del resultado de la ejecución.
        /// </summary>
        string IDbitacora = "1";
        /// <summary>
        /// Ruta corporativa donde se ubica la base de datos del sistema, cuando se especifica al realizar el login correctamente.
        /// </summary>
        string PathCorp = string.Empty;
        /// <summary>
        /// Id del proyecto al que se deberá conectar. Las opciones BLAB y BLAO pueden especificar un Id de proyecto en la cadena de Texto.
        /// </summary>
        int IdProject = 0;
        /// <summary>
        /// Determina si se enviarán los correos electrónicos en automatico al finalizar el proceso, sólo aplica para las opciones BLAB, BLAO , BLAP.
        /// </summary>
        bool AutoSend = false;
        public CLS_Execute() { }
        /// <summary>
        /// Returns an empty string on success and an error message otherwise, never throwing. Token
        /// layout: [0] user, [1] password, [2] option key, [3..] option parameters. Example: tokens
        /// USR, PASS, BLAB, 5, 1 give OptionKey BLAB and ParameterList 5, 1.
        /// </summary>
        public string Login(string[] Parameters, string Path) {
            try {                
                //Validar datos de conexion guardados
                this.PathCorp = Path;
                // The configuration is read from disk only when none is loaded yet or it has no
                // system connection string, so a project chosen earlier in the same process is
                // kept.
                if(GLOBAL.CONFIG == null || string.IsNullOrEmpty(GLOBAL.CONFIG.SystemConnectionString)) {
                    GLOBAL.CONFIG = new CLS_Config99("Lorvavex", Path);
                    GLOBAL.CONFIG.Read();
                    GLOBAL.CONFIG.CONN_STRING_SIST = GLOBAL.CONFIG.EstuderConnectionString;
                    GLOBAL.CONFIG.CONN_STRING_PASS = GLOBAL.CONFIG.PassConnectionString;
                    GLOBAL.CONFIG.CONN_STRING_BOOK = GLOBAL.CONFIG.SystemConnectionString;
                    GLOBAL.CONFIG.CLAVE_SISTEMA = "BlackListsNET";
                }
                //-------------------------
                if(!SqlHelper.VerifyDatabaseConnection(GLOBAL.CONFIG.SystemConnectionString))
                    return string.Format("No fue posible conectarse con los datos de conexion: {0}", GLOBAL.CONFIG.ProjectName);
                // Both user and password tokens must be present before the user lookup runs; with
                // one token or none the method stops here.
                if(Parameters.Length > 1) {
                    if(LORVAVEX.PROCNASA.Classes.CLS_USUARIO.ExistUsuario_(Parameters[0], Parameters[1]))
                        GLOBAL.gUsuario = LORVAVEX.PROCNASA.Classes.CLS_USUARIO.GetUsuaurioByLogin_(Parameters[0]);
                    else return "El usuario especificado no existe, favor de verificar los datos.";
                } else {
                    return "No se establecieron los datos de usuario";
                }
                // A missing option key is reported as an error, and the user set into
                // GLOBAL.gUsuario above stays assigned.
                if(Parameters.Length > 2) {
                    //Opcion a seleccionar
                    this.OptionKey = Parameters[2];
                    // ParameterList is only rebuilt when extra tokens exist; otherwise it keeps
                    // its previous value, which is null on a fresh instance.
                    if(Parameters.Length > 3) {
                        this.ParameterList = new List<string>();
                        // Copies every token after the option key, so a double space in the
                        // argument string leaves an empty string entry that later comparisons
                        // treat as neither 0 nor 1.
                        for(int C = 3; C < Parameters.Length; C++)
                            this.ParameterList.Add(Parameters[C]);
                    }
                } else {
                    return "No se ha especificado la opción a ejecutar";
                }
                // An empty string is the success signal that ExecuteOption tests with
                // IsNullOrEmpty.
                return string.Empty;
            } catch(Exception ex) {
                // Any exception during config read or user lookup is turned into its message,
                // which ExecuteOption then rethrows.
                return ex.Message;
            }
        }

        /// <summary>
        /// Returns a ZServerClient response object and reports failures through that response
        /// rather than by throwing. Id is passed to each business-layer object as its process id.
        /// path becomes PathCorp through Login.
        /// </summary>
        public object ExecuteOption(string Id, string args, string path) {
            try {
                // Splitting on a single space means no token can contain a space; multiple spaces
                // produce empty tokens.
                string[] Parameters = args.Split(' ');
                string Result = string.Empty;

                // A login failure is rethrown so that the catch below builds the standard failure
                // response.
                string _login = Login(Parameters, path);
                if(!string.IsNullOrEmpty(_login))
                    throw new Exception(_login);
                // Rewrites the parameter XML file before any option runs; its own errors are
                // swallowed.
                GetParameters();
                switch(OptionKey) {
                    case "BLAB":
                        // BLAB, BLAO and BLAP share a layout: [0] project id, [1] auto-send flag.
                        // A non-numeric project id throws a FormatException that ends as a failure
                        // response.
                        if(ParameterList != null && ParameterList.Count > 0)
                            IdProject = Convert.ToInt32(ParameterList[0].ToString());
                        if(ParameterList != null && ParameterList.Count > 1) {
                            // Only 0 and 1 change AutoSend; any other value leaves the field as it
                            // was, false on a new instance.
                            if(ParameterList[1].ToString() == "0")
                                AutoSend = false;
                            if(ParameterList[1].ToString() == "1")
                                AutoSend = true;
                        }
                        // Switches GLOBAL.CONFIG to the project before the download object is
                        // created; an id of 0 keeps the current configuration.
                        VerifySelectProject(IdProject);
                        CLS_DownloadBL DLBL = new CLS_DownloadBL(Id);
                        DLBL.AutoSend = AutoSend;
                        // Start runs the standard download; BLAO and BLAP call StartDOF and
                        // StartNotifications on the same class instead.
                        DLBL.Start();
                        // Line breaks are stripped before the pipe split so a multi-line result
                        // still parses as one record.
                        Result = DLBL.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                        ResponseSZ = GetResponseFromString(Result);
                        // The log id is kept so that, if a later step throws, the failure response
                        // carries it; BLAO and BLAP read it from their own log objects.
                        IDbitacora = DLBL.BitacoraInfo.Id.ToString();
                        break;
                    case "BLAD":
                        // BLAD hands the whole parameter list to the verification routine, which
                        // throws when the list is null or empty.
                        VerifyListasNegras(ParameterList, Id);
                        break;
                    case "BLAL":
                        // With no extra parameters BLAL does nothing and the response the instance
                        // already holds is returned.
                        if(ParameterList != null) {
                            performSendEmail(ParameterList, Id);
                        }
                        break;
                    case "BLAO":
                        if(ParameterList != null && ParameterList.Count > 0)
                            IdProject = Convert.ToInt32(ParameterList[0].ToString());
                        if(ParameterList != null && ParameterList.Count > 1) {
                            if(ParameterList[1].ToString() == "0")
                                AutoSend = false;
                            if(ParameterList[1].ToString() == "1")
                                AutoSend = true;
                        }
                        VerifySelectProject(IdProject);
                        CLS_DownloadBL DLBLDOF = new CLS_DownloadBL(Id);
                        DLBLDOF.AutoSend = AutoSend;
                        // DOF variant of the download; the remaining steps match BLAB.
                        DLBLDOF.StartDOF();
                        Result = DLBLDOF.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                        ResponseSZ = GetResponseFromString(Result);
                        // Log id for this variant comes from BitacoraDOFInfo rather than
                        // BitacoraInfo.
                        IDbitacora = DLBLDOF.BitacoraDOFInfo.Id.ToString();
                        break;
                    case "BLAP":
                        //BLAP, Nueva opcion para capturar los registros del listado de notificaciones en el sat
                        if(ParameterList != null && ParameterList.Count > 0)
                            IdProject = Convert.ToInt32(ParameterList[0].ToString());
                        if(ParameterList != null && ParameterList.Count > 1) {
                            if(ParameterList[1].ToString() == "0")
                                AutoSend = false;
                            if(ParameterList[1].ToString() == "1")
                                AutoSend = true;
                        }
                        VerifySelectProject(IdProject);
                        CLS_DownloadBL DLBLDOFN = new CLS_DownloadBL(Id);
                        DLBLDOFN.AutoSend = AutoSend;
                        // Notifications variant; its log id is read from BitacoraNotInfo below.
                        DLBLDOFN.StartNotifications();
                        Result = DLBLDOFN.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                        ResponseSZ = GetResponseFromString(Result);
                        IDbitacora = DLBLDOFN.BitacoraNotInfo.Id.ToString();
                        break;
                    case "BLAQ":
                        // BLAQ uses the same parameter layout as BLAD but verifies against every
                        // origin.
                        VerifyListasNegrasGeneral_SAT_DOF_NOT(ParameterList, Id);
                        break;
                    case "BLAU":
                        if(ParameterList != null) {
                            // BLAU takes the five-position layout of performSendEmail2, which
                            // opens its own connection.
                            performSendEmail2(ParameterList, Id);
                        }
                        break;
                    case "BLAW":
                        if(ParameterList != null) {
                            // BLAW needs at least four parameters; see SendEmailNewRFCs.
                            SendEmailNewRFCs(ParameterList, Id);
                        }
                        break;
                    default:
                        // Unknown keys throw and are caught below like any other failure.
                        throw new Exception(string.Format("La opción especificada [{0}] no existe", OptionKey));
                }
                // Options that do not set ResponseSZ return whatever it already held.
                return ResponseSZ;
            } catch(Exception exc) {
                // Builds ten pipe-separated fields: log id, the word False, the message and seven
                // empty fields, so GetResponseFromString accepts it. Example: 1|False|msg|||||||
                // splits into exactly 10 parts. A message containing a pipe pushes its remainder
                // into later fields.
                ResponseSZ = GetResponseFromString(string.Format("{0}|{1}|{2}|||||||", IDbitacora, false, exc.Message));
                return ResponseSZ;
            }
        }

        private void VerifyListasNegras(List<string> m_ParameterList, string IdProcess) {
            if(m_ParameterList != null && m_ParameterList.Count > 0) {
                CLS_Enums_Info.VerificationType verificationType = CLS_Enums_Info.VerificationType.Local;
                CLS_Enums_Info.ArticleType articleType = CLS_Enums_Info.ArticleType.Articulo69;                
                CLS_Enums_Info.OriginType origintype = CLS_Enums_Info.OriginType.Todos;
                CLS_Enums_Info.SaveInvoiceTotals save = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                CLS_Enums_Info.InvoicesModule InvoiceMod = CLS_Enums_Info.InvoicesModule.Ninguno;
                bool AutoSend = false;
                // Position 4 is read before the others because the project must be switched before
                // the verification object is built; the id also stays in the IdProject field.
                if(m_ParameterList != null && m_ParameterList.Count > 4)
                    IdProject = Convert.ToInt32(m_ParameterList[4].ToString());
                this.VerifySelectProject(IdProject);
                CLS_VerificationLNBL VerificacionBL = new CLS_VerificationLNBL(IdProcess);
                // Any value other than 0 or 1 keeps the Local default.
                if(m_ParameterList[0].ToString() == "0") { verificationType = CLS_Enums_Info.VerificationType.WebService; }
                if(m_ParameterList[0].ToString() == "1") { verificationType = CLS_Enums_Info.VerificationType.Local; }
                if(m_ParameterList.Count > 1) {
                    //0=69Simple  1=69Bis
                    if(m_ParameterList[1].ToString() == "0") { articleType = CLS_Enums_Info.ArticleType.Articulo69; }
                    if(m_ParameterList[1].ToString() == "1") { articleType = CLS_Enums_Info.ArticleType.Articulo69B; }
                }
                //proveedores/clientes/todos
                if(m_ParameterList.Count > 2) {
                    // Example: list 1 1 2 1 7 0 3 gives Local, Articulo69B, Clientes, auto-send
                    // on, project 7, NoGuardar and Ninguno.
                    if(m_ParameterList[2] != null) {
                        if(m_ParameterList[2].ToString() == "0") origintype = CLS_Enums_Info.OriginType.Todos;
                        else if(m_ParameterList[2].ToString() == "1") origintype = CLS_Enums_Info.OriginType.Proveedores;
                        else if(m_ParameterList[2].ToString() == "2") origintype = CLS_Enums_Info.OriginType.Clientes;
                    }
                }
                //Nuevo 13/11/2013
                if(m_ParameterList.Count > 3)
                    AutoSend = m_ParameterList[3].ToString() == "1" ? true : false; //Si se manda por correo el resultado                
                // Only an exact 0 means NoGuardar; any other token, including an empty one,
                // selects Guardar.
                if(m_ParameterList.Count > 5) {
                    if(m_ParameterList[5].ToString() == "0")
                        save = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                    else save = CLS_Enums_Info.SaveInvoiceTotals.Guardar;
                }
                // Position 6 maps 0, 1, 2 and 3 in that order to Guardata, AuditaNET, Ambos and
                // Ninguno; other values keep Ninguno.
                if(m_ParameterList.Count > 6) {
                    if(m_ParameterList[6].ToString() == "0") {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.Guardata;
                    } else {
                        if(m_ParameterList[6].ToString() == "1") {
                            InvoiceMod = CLS_Enums_Info.InvoicesModule.AuditaNET;
                        } else {
                            if(m_ParameterList[6].ToString() == "2") {
                                InvoiceMod = CLS_Enums_Info.InvoicesModule.Ambos;
                            } else {
                                if(m_ParameterList[6].ToString() == "3") {
                                    InvoiceMod = CLS_Enums_Info.InvoicesModule.Ninguno;
                                }
                            }
                        }
                    }
                }
                // All settings are assigned before Start, which runs the verification and fills
                // strResult.
                VerificacionBL.VerifyType = verificationType;
                VerificacionBL.ArtType = articleType;
                VerificacionBL.OriginType = origintype;
                VerificacionBL.AutoSend = AutoSend;
                VerificacionBL.InvoiceMod = InvoiceMod;
                VerificacionBL.SaveInvoice = save;
                VerificacionBL.Start();
                // strResult is flattened to one line and parsed into the shared response.
                string Result = VerificacionBL.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = this.GetResponseFromString(Result);
            } else throw new Exception("Se espera el parámetro para saber si ejecutar articulo 69/69B Local o por WS. \nEjemplo: USR PASS BLAD 0");
        }

        /// <summary>
        /// Splits on the pipe and, when at least ten fields exist, sets OK and Description from
        /// fields 1 and 2. It stores the first ten fields as one row of columns Campo1..Campo10 in
        /// a DataSet named Result, serialized to XML in Data. Fewer than ten fields return an empty
        /// response with no exception. Fields past the tenth are ignored.
        /// </summary>
        private LORVAVEX.PROCNASA.BusinessLayer.CLS_ServerZeroClient.Response GetResponseFromString(string _result) {
            ZServerClient zs = new ZServerClient();
            try {
                string[] datos = _result.Split('|');
                if(datos.Length >= 10) {
                    // OK is true only when the second field is exactly the lowercase text true;
                    // any other spelling counts as false.
                    zs.OK = datos[1] == "true";
                    zs.Description = datos[2];
                    System.Data.DataTable tabla = new System.Data.DataTable("Response");
                    // Column names are 1-based (Campo1..Campo10) while row indexes below are
                    // 0-based, so field 0 lands in Campo1.
                    for(int a = 1; a <= 10; a++)
                        tabla.Columns.Add(string.Format("Campo{0}", a.ToString()), typeof(String));
                    System.Data.DataRow row = tabla.NewRow();
                    for(int cuenta = 0; cuenta < 10; cuenta++)
                        row[cuenta] = datos[cuenta];
                    tabla.Rows.Add(row);
                    System.Data.DataSet dsResult = new System.Data.DataSet("Result");
                    dsResult.Tables.Add(tabla);
                    // GetXml wraps the single Response row inside a Result element.
                    zs.Data = dsResult.GetXml();
                }
                return zs;
            } catch(Exception ex) {
                // Rethrowing keeps only the message, so callers see the text without the original
                // stack.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Does nothing when idProject is 0 or negative, leaving GLOBAL.CONFIG as Login loaded it.
        /// Otherwise it finds the project and overwrites the database names, server, credentials
        /// and all three connection strings in GLOBAL.CONFIG. It then checks that the system
        /// database is reachable and throws if not.
        /// </summary>
        private void VerifySelectProject(int idProject) {
            if(Convert.ToInt32(idProject) > 0) {
                LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer.CLS_Project proyecto = new LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer.CLS_Project();
                // The local project list is tried first; the license web service is used only when
                // it has no entry for the id.
                LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo InfoProject = proyecto.GetProjectFromSys(Convert.ToInt32(idProject));
                if(InfoProject == null) {
                    // The service call sits in a using block so the proxy is disposed after the
                    // lookup.
                    using(LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService.Service licenseService = new LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService.Service()) {
                        licenseService.AuthSoapHdValue = new LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService.AuthSoapHd();
                        licenseService.AuthSoapHdValue.UserName = CLS_Encryption.Encrypt("service_user");
                        licenseService.AuthSoapHdValue.Password = CLS_Encryption.Encrypt("<password>");
                        LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService.CLS_ProjectInfo proy = licenseService.GetProject(Convert.ToInt32(idProject));
                        // A project missing from both sources ends the request with an exception
                        // naming the id.
                        if(proy == null) {
                            throw new Exception(string.Format("No fue posible encontrar al proyecto [{0}] especificado en el Projects.sys", idProject));
                        }
                        InfoProject = new LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo();
                        InfoProject.EstuderDatabase = proy.EstuderDatabsase;
                        InfoProject.PasswordDatabase = proy.PasswordDatabase;
                        InfoProject.EbookDatabase = proy.EbookDatabase;
                        InfoProject.PasswordPassword = proy.PasswordPassword;
                        InfoProject.ConfigurationName = proy.ConfigurationName;
                        InfoProject.PasswordServer = proy.PasswordServer;
                        InfoProject.PasswordUser = proy.PasswordUser;
                        // Projects from the web service get serial 0 and an empty license serial,
                        // which flow into LicenseCode and LicenseSerial below.
                        InfoProject.IdSerial = 0;
                        InfoProject.Id = proy.Id;
                        InfoProject.LicenseObjectId = proy.LicenseObjectId;
                        InfoProject.LicenseSerial = string.Empty;
                    }
                }
                // From here the same copy runs for both sources, so every project field in
                // GLOBAL.CONFIG is replaced, including with null values.
                GLOBAL.CONFIG.DbEstuder = InfoProject.EstuderDatabase;
                GLOBAL.CONFIG.DbPass = InfoProject.PasswordDatabase;
                GLOBAL.CONFIG.DbSystem = InfoProject.EbookDatabase;
                GLOBAL.CONFIG.Password = InfoProject.PasswordPassword;
                GLOBAL.CONFIG.ProjectName = InfoProject.ConfigurationName;
                GLOBAL.CONFIG.Server = InfoProject.PasswordServer;
                GLOBAL.CONFIG.Username = InfoProject.PasswordUser;
                GLOBAL.CONFIG.LicenseCode = InfoProject.IdSerial.ToString();
                GLOBAL.CONFIG.ProjectCode = InfoProject.Id.ToString();
                GLOBAL.CONFIG.LicenseObjectId = InfoProject.LicenseObjectId;
                GLOBAL.CONFIG.LicenseSerial = InfoProject.LicenseSerial;
                // A non-empty user name selects SQL login strings (server, uid, pwd, database);
                // otherwise Windows integrated security strings are built with the same server and
                // database names.
                if(!string.IsNullOrEmpty(GLOBAL.CONFIG.Username)) {
                    GLOBAL.CONFIG.SystemConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}", GLOBAL.CONFIG.Server.ToString().Trim(), GLOBAL.CONFIG.Username.ToString().Trim(), GLOBAL.CONFIG.Password.ToString().Trim(), GLOBAL.CONFIG.DbSystem.ToString().Trim());
                    GLOBAL.CONFIG.PassConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}", GLOBAL.CONFIG.Server.ToString().Trim(), GLOBAL.CONFIG.Username.ToString().Trim(), GLOBAL.CONFIG.Password.ToString().Trim(), GLOBAL.CONFIG.DbPass.ToString().Trim());
                    GLOBAL.CONFIG.EstuderConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}", GLOBAL.CONFIG.Server.ToString().Trim(), GLOBAL.CONFIG.Username.ToString().Trim(), GLOBAL.CONFIG.Password.ToString().Trim(), GLOBAL.CONFIG.DbEstuder.ToString().Trim());
                } else {
                    // All three strings share the server and differ only in catalog: system,
                    // password and the database held in DbEstuder.
                    GLOBAL.CONFIG.SystemConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", GLOBAL.CONFIG.DbSystem.ToString().Trim(), GLOBAL.CONFIG.Server.ToString().Trim());
                    GLOBAL.CONFIG.PassConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", GLOBAL.CONFIG.DbPass.ToString().Trim(), GLOBAL.CONFIG.Server.ToString().Trim());
                    GLOBAL.CONFIG.EstuderConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", GLOBAL.CONFIG.DbEstuder.ToString().Trim(), GLOBAL.CONFIG.Server.ToString().Trim());
                }
                // Same mapping as in Login: CONN_STRING_SIST gets the Estuder string and
                // CONN_STRING_BOOK the system string, which performSendEmail2 uses.
                GLOBAL.CONFIG.CONN_STRING_SIST = GLOBAL.CONFIG.EstuderConnectionString;
                GLOBAL.CONFIG.CONN_STRING_PASS = GLOBAL.CONFIG.PassConnectionString;
                GLOBAL.CONFIG.CONN_STRING_BOOK = GLOBAL.CONFIG.SystemConnectionString;
                // Here the system key comes from the program-name resource, overwriting the value
                // Login set.
                GLOBAL.CONFIG.CLAVE_SISTEMA = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties.Resources.ProgramName;
                // A failed connection throws after GLOBAL.CONFIG has already been changed, so the
                // shared config stays pointed at the unreachable project.
                if(!SqlHelper.VerifyDatabaseConnection(GLOBAL.CONFIG.SystemConnectionString)) {
                    throw new Exception(string.Format("No fue posible contectarse al proyecto especificado: {0}", idProject));
                }
            }
        }

        /// <summary>
        /// Needs seven positions, each read without a length check, so a shorter list raises an
        /// index error that is rethrown with a prefix. Layout: [0] article, [1] details, [2]
        /// invoice totals, [3] module, [4] send mail, [5] delete file, [6] origin. It does not call
        /// VerifySelectProject and works on the current GLOBAL.CONFIG.
        /// </summary>
        private void performSendEmail(List<string> m_ParameterList, string IdProcess) {
            try {
                CLS_Enums_Info.ArticleType _System69 = CLS_Enums_Info.ArticleType.Articulo69;
                CLS_Enums_Info.ConcentratedReport _Details = CLS_Enums_Info.ConcentratedReport.SinDetalles;
                CLS_Enums_Info.InvoicesModule _Modulo = CLS_Enums_Info.InvoicesModule.Guardata;
                CLS_Enums_Info.SendMail _SendMail = CLS_Enums_Info.SendMail.Enviar;
                CLS_Enums_Info.DeleteFile _Delete = CLS_Enums_Info.DeleteFile.Eliminar;
                CLS_Enums_Info.OriginType origintype = CLS_Enums_Info.OriginType.Todos;
                CLS_Enums_Info.TotalInvoices TotalFacts = CLS_Enums_Info.TotalInvoices.SinTotalFacturacion;
                CLS_VerificationLNBL BLNBL = new CLS_VerificationLNBL(IdProcess);
                // Only 0 gives Articulo69; every other value, not just 1, gives Articulo69B.
                if(m_ParameterList[0].ToString() == "0")
                    _System69 = CLS_Enums_Info.ArticleType.Articulo69;
                else _System69 = CLS_Enums_Info.ArticleType.Articulo69B;
                if(m_ParameterList[1].ToString() == "0")
                    _Details = CLS_Enums_Info.ConcentratedReport.SinDetalles;
                else _Details = CLS_Enums_Info.ConcentratedReport.ConDetalles;
                if(m_ParameterList[2].ToString() == "0") { TotalFacts = CLS_Enums_Info.TotalInvoices.SinTotalFacturacion; } else { TotalFacts = CLS_Enums_Info.TotalInvoices.ConTotalFacturacion; }
                // 0 gives Guardata, 1 AuditaNET, and any other value Ambos; there is no Ninguno
                // here.
                if(m_ParameterList[3].ToString() == "0")
                    _Modulo = CLS_Enums_Info.InvoicesModule.Guardata;
                else {
                    if(m_ParameterList[3].ToString() == "1") {
                        _Modulo = CLS_Enums_Info.InvoicesModule.AuditaNET;
                    } else {
                        _Modulo = CLS_Enums_Info.InvoicesModule.Ambos;
                    }
                }
                // Only 0 suppresses the mail; any other token sends it.
                if(m_ParameterList[4].ToString() == "0") { _SendMail = CLS_Enums_Info.SendMail.NoEnviar; } else { _SendMail = CLS_Enums_Info.SendMail.Enviar; }
                // Note the inversion: 0 means delete the generated file, anything else keeps it.
                if(m_ParameterList[5].ToString() == "0") { _Delete = CLS_Enums_Info.DeleteFile.Eliminar; } else { _Delete = CLS_Enums_Info.DeleteFile.NoELiminar; }
                if(m_ParameterList[6].ToString() == "0") { origintype = CLS_Enums_Info.OriginType.Todos; } else if(m_ParameterList[6].ToString() == "1") { origintype = CLS_Enums_Info.OriginType.Proveedores; } else if(m_ParameterList[6].ToString() == "2") origintype = CLS_Enums_Info.OriginType.Clientes;
                // PathCorp is only set by Login, so this relies on Login having run on this
                // instance.
                BLNBL.PathLORVAVEX = PathCorp;
                // The fourth argument is passed as null.
                BLNBL.ReporteConcentradoXDivision(_System69, _Details, _Modulo, null, _SendMail, _Delete, origintype, TotalFacts);
                string Result = BLNBL.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = GetResponseFromString(Result);
            } catch(Exception ex) {
                // The original exception is reduced to its message behind a method-name prefix.
                throw new Exception("performSendEmail: " + ex.Message);
            }
        }
        /// <summary>
        /// Si el archivo de configuracion no existe, se crea nuevamente, 
        /// si existe se borra y se vuelve a generar el archivo con lo que se encuentra ya en recursos.
        /// </summary>
        public void GetParameters() {
            string Archivo = string.Empty;
            // Writes the embedded ParametrosBlackListsNET resource to ParametrosBlackListsNET.xml
            // in the startup folder on every call, so any edits to that file are lost. All errors,
            // such as a read-only folder, are ignored.
            try {
                Archivo = string.Format("{0}\\ParametrosBlackListsNET.xml", Application.StartupPath);
                // Both branches write the same content; the existing file is deleted first and
                // then written again.
                if(!File.Exists(Archivo)) {
                    StreamWriter writer = new StreamWriter(Archivo);
                    writer.Write(LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties.Resources.ParametrosBlackListsNET);
                    writer.Close();
                } else {
                    File.Delete(Archivo);
                    StreamWriter writer = new StreamWriter(Archivo);
                    writer.Write(LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties.Resources.ParametrosBlackListsNET);
                    writer.Close();
                }
            } catch { }
        }

        /// <summary>
        /// Same parameter layout, defaults and flow as VerifyListasNegras, including the project
        /// switch before the verification object is created.
        /// </summary>
        private void VerifyListasNegrasDOF(List<string> m_ParameterList, string IdProcess) {
            if(m_ParameterList != null && m_ParameterList.Count > 0) {
                CLS_Enums_Info.VerificationType verificationType = CLS_Enums_Info.VerificationType.Local;
                CLS_Enums_Info.ArticleType articleType = CLS_Enums_Info.ArticleType.Articulo69;
                CLS_Enums_Info.OriginType origintype = CLS_Enums_Info.OriginType.Todos;
                CLS_Enums_Info.SaveInvoiceTotals save = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                CLS_Enums_Info.InvoicesModule InvoiceMod = CLS_Enums_Info.InvoicesModule.Ninguno;
                bool AutoSend = false;
                if(m_ParameterList != null && m_ParameterList.Count > 4)
                    IdProject = Convert.ToInt32(m_ParameterList[4].ToString());
                this.VerifySelectProject(IdProject);
                CLS_VerificationLNBL VerificacionBL = new CLS_VerificationLNBL(IdProcess);
                if(m_ParameterList[0].ToString() == "0") { verificationType = CLS_Enums_Info.VerificationType.WebService; }
                if(m_ParameterList[0].ToString() == "1") { verificationType = CLS_Enums_Info.VerificationType.Local; }
                if(m_ParameterList.Count > 1) {
                    //0=69Simple  1=69Bis
                    if(m_ParameterList[1].ToString() == "0") { articleType = CLS_Enums_Info.ArticleType.Articulo69; }
                    if(m_ParameterList[1].ToString() == "1") { articleType = CLS_Enums_Info.ArticleType.Articulo69B; }
                }
                //proveedores/clientes/todos
                if(m_ParameterList.Count > 2) {
                    if(m_ParameterList[2] != null) {
                        if(m_ParameterList[2].ToString() == "0") origintype = CLS_Enums_Info.OriginType.Todos;
                        else if(m_ParameterList[2].ToString() == "1") origintype = CLS_Enums_Info.OriginType.Proveedores;
                        else if(m_ParameterList[2].ToString() == "2") origintype = CLS_Enums_Info.OriginType.Clientes;
                    }
                }
                //Nuevo 13/11/2013
                if(m_ParameterList.Count > 3)
                    AutoSend = m_ParameterList[3].ToString() == "1" ? true : false; //Si se manda por correo el resultado                
                if(m_ParameterList.Count > 5) {
                    if(m_ParameterList[5].ToString() == "0")
                        save = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                    else save = CLS_Enums_Info.SaveInvoiceTotals.Guardar;
                }
                if(m_ParameterList.Count > 6) {
                    if(m_ParameterList[6].ToString() == "0") {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.Guardata;
                    } else {
                        if(m_ParameterList[6].ToString() == "1") {
                            InvoiceMod = CLS_Enums_Info.InvoicesModule.AuditaNET;
                        } else {
                            if(m_ParameterList[6].ToString() == "2") {
                                InvoiceMod = CLS_Enums_Info.InvoicesModule.Ambos;
                            } else {
                                if(m_ParameterList[6].ToString() == "3") {
                                    InvoiceMod = CLS_Enums_Info.InvoicesModule.Ninguno;
                                }
                            }
                        }
                    }
                }
                VerificacionBL.VerifyType = verificationType;
                VerificacionBL.ArtType = articleType;
                VerificacionBL.OriginType = origintype;
                VerificacionBL.AutoSend = AutoSend;
                VerificacionBL.InvoiceMod = InvoiceMod;
                VerificacionBL.SaveInvoice = save;
                VerificacionBL.Start();
                string Result = VerificacionBL.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = this.GetResponseFromString(Result);
            } else throw new Exception("Se espera el parámetro para saber si ejecutar articulo 69/69B Local o por WS. \nEjemplo: USR PASS BLAD 0");
        }

        /// <summary>
        /// Same parameter layout, defaults and flow as VerifyListasNegras.
        /// </summary>
        private void VerifyListasNegrasNotifications(List<string> m_ParameterList, string IdProcess) {
            if(m_ParameterList != null && m_ParameterList.Count > 0) {
                CLS_Enums_Info.VerificationType verificationType = CLS_Enums_Info.VerificationType.Local;
                CLS_Enums_Info.ArticleType articleType = CLS_Enums_Info.ArticleType.Articulo69;
                CLS_Enums_Info.OriginType origintype = CLS_Enums_Info.OriginType.Todos;
                CLS_Enums_Info.SaveInvoiceTotals save = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                CLS_Enums_Info.InvoicesModule InvoiceMod = CLS_Enums_Info.InvoicesModule.Ninguno;
                bool AutoSend = false;
                if(m_ParameterList != null && m_ParameterList.Count > 4)
                    IdProject = Convert.ToInt32(m_ParameterList[4].ToString());
                this.VerifySelectProject(IdProject);
                CLS_VerificationLNBL VerificacionBL = new CLS_VerificationLNBL(IdProcess);
                if(m_ParameterList[0].ToString() == "0") { verificationType = CLS_Enums_Info.VerificationType.WebService; }
                if(m_ParameterList[0].ToString() == "1") { verificationType = CLS_Enums_Info.VerificationType.Local; }
                if(m_ParameterList.Count > 1) {
                    //0=69Simple  1=69Bis
                    if(m_ParameterList[1].ToString() == "0") { articleType = CLS_Enums_Info.ArticleType.Articulo69; }
                    if(m_ParameterList[1].ToString() == "1") { articleType = CLS_Enums_Info.ArticleType.Articulo69B; }
                }
                //proveedores/clientes/todos
                if(m_ParameterList.Count > 2) {
                    if(m_ParameterList[2] != null) {
                        if(m_ParameterList[2].ToString() == "0") origintype = CLS_Enums_Info.OriginType.Todos;
                        else if(m_ParameterList[2].ToString() == "1") origintype = CLS_Enums_Info.OriginType.Proveedores;
                        else if(m_ParameterList[2].ToString() == "2") origintype = CLS_Enums_Info.OriginType.Clientes;
                    }
                }
                //Nuevo 13/11/2013
                if(m_ParameterList.Count > 3)
                    AutoSend = m_ParameterList[3].ToString() == "1" ? true : false; //Si se manda por correo el resultado                
                if(m_ParameterList.Count > 5) {
                    if(m_ParameterList[5].ToString() == "0")
                        save = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                    else save = CLS_Enums_Info.SaveInvoiceTotals.Guardar;
                }
                if(m_ParameterList.Count > 6) {
                    if(m_ParameterList[6].ToString() == "0") {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.Guardata;
                    } else {
                        if(m_ParameterList[6].ToString() == "1") {
                            InvoiceMod = CLS_Enums_Info.InvoicesModule.AuditaNET;
                        } else {
                            if(m_ParameterList[6].ToString() == "2") {
                                InvoiceMod = CLS_Enums_Info.InvoicesModule.Ambos;
                            } else {
                                if(m_ParameterList[6].ToString() == "3") {
                                    InvoiceMod = CLS_Enums_Info.InvoicesModule.Ninguno;
                                }
                            }
                        }
                    }
                }
                VerificacionBL.VerifyType = verificationType;
                VerificacionBL.ArtType = articleType;
                VerificacionBL.OriginType = origintype;
                VerificacionBL.AutoSend = AutoSend;
                VerificacionBL.InvoiceMod = InvoiceMod;
                VerificacionBL.SaveInvoice = save;
                VerificacionBL.Start();
                string Result = VerificacionBL.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = this.GetResponseFromString(Result);
            } else throw new Exception("Se espera el parámetro para saber si ejecutar articulo 69/69B Local o por WS. \nEjemplo: USR PASS BLAD 0");
        }

        private void VerifyListasNegrasGeneral_SAT_DOF_NOT(List<string> m_ParameterList, string IdProcess) {
            if(m_ParameterList != null && m_ParameterList.Count > 0) {
                CLS_Enums_Info.VerificationType verificationType = CLS_Enums_Info.VerificationType.Local;
                CLS_Enums_Info.ArticleType articleType = CLS_Enums_Info.ArticleType.Articulo69;
                CLS_Enums_Info.OriginType origintype = CLS_Enums_Info.OriginType.Todos;
                CLS_Enums_Info.SaveInvoiceTotals save = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                CLS_Enums_Info.InvoicesModule InvoiceMod = CLS_Enums_Info.InvoicesModule.Ninguno;
                bool AutoSend = false;
                if(m_ParameterList != null && m_ParameterList.Count > 4)
                    IdProject = Convert.ToInt32(m_ParameterList[4].ToString());
                this.VerifySelectProject(IdProject);
                CLS_VerificationLNBL VerificacionBL = new CLS_VerificationLNBL(IdProcess);
                if(m_ParameterList[0].ToString() == "0") { verificationType = CLS_Enums_Info.VerificationType.WebService; }
                if(m_ParameterList[0].ToString() == "1") { verificationType = CLS_Enums_Info.VerificationType.Local; }
                if(m_ParameterList.Count > 1) {
                    //0=69Simple  1=69Bis
                    if(m_ParameterList[1].ToString() == "0") { articleType = CLS_Enums_Info.ArticleType.Articulo69; }
                    if(m_ParameterList[1].ToString() == "1") { articleType = CLS_Enums_Info.ArticleType.Articulo69B; }
                }
                //proveedores/clientes/todos
                if(m_ParameterList.Count > 2) {
                    if(m_ParameterList[2] != null) {
                        if(m_ParameterList[2].ToString() == "0") origintype = CLS_Enums_Info.OriginType.Todos;
                        else if(m_ParameterList[2].ToString() == "1") origintype = CLS_Enums_Info.OriginType.Proveedores;
                        else if(m_ParameterList[2].ToString() == "2") origintype = CLS_Enums_Info.OriginType.Clientes;
                    }
                }
                //Nuevo 13/11/2013
                if(m_ParameterList.Count > 3)
                    AutoSend = m_ParameterList[3].ToString() == "1" ? true : false; //Si se manda por correo el resultado                
                if(m_ParameterList.Count > 5) {
                    if(m_ParameterList[5].ToString() == "0")
                        save = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                    else save = CLS_Enums_Info.SaveInvoiceTotals.Guardar;
                }
                if(m_ParameterList.Count > 6) {
                    if(m_ParameterList[6].ToString() == "0") {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.Guardata;
                    } else {
                        if(m_ParameterList[6].ToString() == "1") {
                            InvoiceMod = CLS_Enums_Info.InvoicesModule.AuditaNET;
                        } else {
                            if(m_ParameterList[6].ToString() == "2") {
                                InvoiceMod = CLS_Enums_Info.InvoicesModule.Ambos;
                            } else {
                                if(m_ParameterList[6].ToString() == "3") {
                                    InvoiceMod = CLS_Enums_Info.InvoicesModule.Ninguno;
                                }
                            }
                        }
                    }
                }
                VerificacionBL.VerifyType = verificationType;
                VerificacionBL.ArtType = articleType;
                VerificacionBL.OriginType = origintype;
                VerificacionBL.AutoSend = AutoSend;
                VerificacionBL.InvoiceMod = InvoiceMod;
                VerificacionBL.SaveInvoice = save;
                // Set after the shared settings and before Start, which reads it.
                VerificacionBL.OriginVer = CLS_Enums_Info.OriginVerification.Todos;
                VerificacionBL.Start();
                string Result = VerificacionBL.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = this.GetResponseFromString(Result);
            } else throw new Exception("Se espera el parámetro para saber si ejecutar articulo 69/69B Local o por WS. \nEjemplo: USR PASS BLAD 0");
        }

        /// <summary>
        /// Five positions, none length-checked: [0] article, [1] module, [2] send mail, [3] delete
        /// file, [4] origin. It opens one connection to CONN_STRING_BOOK and passes it to the
        /// report, then drops the #ConcentradoENC and #ConcentradoDET temp tables on that same
        /// connection.
        /// </summary>
        private void performSendEmail2(List<string> m_ParameterList, string IdProcess) {
            try {
                CLS_VerificationLNBL BLNBL = new CLS_VerificationLNBL(IdProcess);
                LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification.CLS_VerificationBAL _VerificationBL = new LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification.CLS_VerificationBAL();
                // The connection string is read from GLOBAL.CONFIG as it stands; this option has
                // no project id, so it uses the project Login loaded.
                SqlConnection cnn = new SqlConnection(GLOBAL.CONFIG.CONN_STRING_BOOK);
                CLS_Enums_Info.ArticleType _System69 = CLS_Enums_Info.ArticleType.Articulo69;
                CLS_Enums_Info.InvoicesModule _Modulo = CLS_Enums_Info.InvoicesModule.Guardata;
                CLS_Enums_Info.SendMail _SendMail = CLS_Enums_Info.SendMail.NoEnviar;
                CLS_Enums_Info.DeleteFile _Delete = CLS_Enums_Info.DeleteFile.Eliminar;
                CLS_Enums_Info.OriginType origintype = CLS_Enums_Info.OriginType.Todos;

                // Only 0 gives Articulo69; every other value gives Articulo69B.
                if(m_ParameterList[0].ToString() == "0")
                    _System69 = CLS_Enums_Info.ArticleType.Articulo69;
                else _System69 = CLS_Enums_Info.ArticleType.Articulo69B;
                // 0 gives Guardata, 1 AuditaNET, and anything else Ambos.
                if(m_ParameterList[1].ToString() == "0")
                    _Modulo = CLS_Enums_Info.InvoicesModule.Guardata;
                else {
                    if(m_ParameterList[1].ToString() == "1") {
                        _Modulo = CLS_Enums_Info.InvoicesModule.AuditaNET;
                    } else {
                        _Modulo = CLS_Enums_Info.InvoicesModule.Ambos;
                    }
                }
                // Here too only 0 suppresses the mail.
                if(m_ParameterList[2].ToString() == "0") { _SendMail = CLS_Enums_Info.SendMail.NoEnviar; } else { _SendMail = CLS_Enums_Info.SendMail.Enviar; }
                if(m_ParameterList[3].ToString() == "0") { _Delete = CLS_Enums_Info.DeleteFile.Eliminar; } else { _Delete = CLS_Enums_Info.DeleteFile.NoELiminar; }
                if(m_ParameterList[4].ToString() == "0") { origintype = CLS_Enums_Info.OriginType.Todos; } else { if(m_ParameterList[4].ToString() == "1") { origintype = CLS_Enums_Info.OriginType.Proveedores; } else { if(m_ParameterList[4].ToString() == "2") origintype = CLS_Enums_Info.OriginType.Clientes; } }
                BLNBL.PathLORVAVEX = PathCorp;
                // The connection must be open before the report, which works inside it.
                cnn.Open();
                BLNBL.ReporteConcentradoXDivision2(_System69, _Modulo, null, _SendMail, _Delete, origintype, cnn);

                // Tables whose names start with # are local SQL Server temp tables visible only to
                // the session that created them, so they are checked and dropped on the same
                // connection the report used.
                _VerificationBL.ValidateAndDeleteTableTEMP("#ConcentradoENC", cnn);
                _VerificationBL.ValidateAndDeleteTableTEMP("#ConcentradoDET", cnn);
                // Closed only on the success path; if an earlier step throws, control goes
                // straight to the catch.
                cnn.Close();

                string Result = BLNBL.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = GetResponseFromString(Result);
            } catch(Exception ex) {
                // Errors carry the performSendEmail prefix text.
                throw new Exception("performSendEmail: " + ex.Message);
            }
        }

        /// <summary>
        /// Needs at least four positions: [0] article, [1] delete file, [2] send-always choice, [3]
        /// numeric process id. Optional [4] extra e-mail addresses and [5] message body. Because
        /// the argument string is split on spaces, [4] and [5] can each hold only one space-free
        /// token. Extra words move to positions the method never reads.
        /// </summary>
        private void SendEmailNewRFCs(List<string> m_ParameterList, string IdProcess) {
            try {
                CLS_VerificationLNBL BLNBL = new CLS_VerificationLNBL(IdProcess);
                CLS_Enums_Info.ArticleType _System69;
                CLS_Enums_Info.DeleteFile _Delete = CLS_Enums_Info.DeleteFile.Eliminar;
                CLS_Enums_Info.SendMailAlways _SendMail = CLS_Enums_Info.SendMailAlways.Si;

                #region Texto html
                string AditionalEmails = "";
                string MessageBody = "";
                #endregion

                int ProcessID = 0;
                if(m_ParameterList[0].ToString() == "0")
                    _System69 = CLS_Enums_Info.ArticleType.Articulo69;
                else _System69 = CLS_Enums_Info.ArticleType.Articulo69B;
                if(m_ParameterList[1].ToString() == "0") { _Delete = CLS_Enums_Info.DeleteFile.Eliminar; } else { _Delete = CLS_Enums_Info.DeleteFile.NoELiminar; }
                // Inverted: 0 selects SendMailAlways.Si and any other value No.
                if(m_ParameterList[2].ToString() == "0") { _SendMail = CLS_Enums_Info.SendMailAlways.Si; } else { _SendMail = CLS_Enums_Info.SendMailAlways.No; }
                // A non-numeric process id throws a FormatException, which is wrapped below.
                ProcessID = Convert.ToInt32(m_ParameterList[3].ToString());
                // Missing optional positions leave AditionalEmails and MessageBody as empty
                // strings.
                if(m_ParameterList.Count > 4) {
                    AditionalEmails = m_ParameterList[4].ToString();
                }
                if(m_ParameterList.Count > 5) {
                    MessageBody = m_ParameterList[5].ToString();
                }

                // AutoSend is set to true no matter what the parameters say.
                BLNBL.AutoSend = true; //forzar envio de correos
                // The parsed values go straight to the business layer, which fills strResult for
                // parsing below.
                BLNBL.StartSendMailNewRFC(_System69, _Delete, _SendMail, ProcessID, AditionalEmails, MessageBody);
                string Result = BLNBL.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = GetResponseFromString(Result);
            } catch(Exception ex) {
                // The prefix names the class and method so the failure response shows where it
                // came from.
                throw new Exception("CLS_Execute.SendEmailNewRFCs: " + ex.Message);
            }
        }
    }
}
