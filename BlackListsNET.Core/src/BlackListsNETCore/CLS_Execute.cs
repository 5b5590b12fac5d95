using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.DataAccess;
using CLS_ProjectInfo = LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo;
using Response = LORVAVEX.PROCNASA.BusinessLayer.CLS_ServerZeroClient.Response;

namespace BlackListsNETCore
{
    /// <summary>
    /// Entry point for one command-line run: Login parses "USER PASS OPTION params...", an optional
    /// "[ProjectId=n]" token retargets the databases, and the option code selects the download,
    /// verification or report process. The result is always a Response, even on failure.
    /// </summary>
    public class CLS_Execute
    {

        public string OptionKey { get; set; }
        public List<string> ParameterList { get; set; }
        /// <summary>
        /// Returned by ExecuteOption. Options that skip their work, such as BLAL, BLAU or BLAW with
        /// no extra parameters, return this default Response with no Data.
        /// </summary>
        private Response ResponseSZ = new Response();
        private int IdProject;
        /// <summary>
        /// Process-log id written into the first field of the error response. It stays "1" unless a
        /// download finished far enough to report its own log id.
        /// </summary>
        private string IDbitacora = "1";
        /// <summary>
        /// Set by Login from the path argument and later handed to the report generator as
        /// PathLORVAVEX.
        /// </summary>
        private string PathCorp = string.Empty;
        /// <summary>
        /// Kept between reads, so a flag value other than "0" or "1" leaves it at false.
        /// </summary>
        private bool AutoSend;

        /// <summary>
        /// Constructor de la clase del objeto principal BlackListsNET
        /// </summary>
        public CLS_Execute()
        {

        }

        /// <summary>
        /// Se le especifica el usuario que ejecuta la opción y el método de login valida los datos y establece el objeto GLOBAL correspondiente.
        /// </summary>
        /// <param name="Parameters">Parámetros de ejecución enviados en Windows</param>
        /// <returns></returns>
        public string Login(string[] Parameters, string Path)
        {
            // Login reports failure by returning a message, never by throwing; an empty string
            // means success.
            try
            {
                // Stored before anything can fail, so the report options still see the path if
                // Login returns an error.
                PathCorp = Path;
                if (GLOBAL.CONFIG == null || String.IsNullOrEmpty(GLOBAL.CONFIG.SystemConnectionString))
                {
                    //Llena los parámetros del proyecto desde el parametrosBlackListsNET.xml
                    GLOBAL.CONFIG = new CLS_Config99("Lorvavex", Path);
                    GLOBAL.CONFIG.Read();
                    GLOBAL.CONFIG.CONN_STRING_SIST = GLOBAL.CONFIG.EstuderConnectionString;
                    GLOBAL.CONFIG.CONN_STRING_PASS = GLOBAL.CONFIG.PassConnectionString;
                    GLOBAL.CONFIG.CONN_STRING_BOOK = GLOBAL.CONFIG.SystemConnectionString;
                    // The literal system key set here is replaced by Resources.ProgramName
                    // whenever a project is selected later.
                    GLOBAL.CONFIG.CLAVE_SISTEMA = "BlackListsNET";
                }
                //Valida la conexión a la base de datos
                if (SqlHelper.VerifyDatabaseConnection(GLOBAL.CONFIG.SystemConnectionString))
                {
                    //Verifica si el usuario y contraseña son correctos
                    //Valida que ambos datos del usuario esten presentes dentro de la lista de parámetros y continua con las validaciones de usuario.
                    if (Parameters.Length > 1)
                    {
                        if (CLS_USUARIO.ExistUsuario_(Parameters[0], Parameters[1]))
                        {
                            // Sets the process-wide current user that the later verification and
                            // report classes run under.
                            GLOBAL.gUsuario = CLS_USUARIO.GetUsuaurioByLogin_(Parameters[0]);
                        }
                        else
                        {
                            return "El usuario especificado no existe, favor de verificar los datos.";
                        }
                    }
                    else
                    {
                        return "No se establecieron los datos de usuario";
                    }
                    //Validando que la opción del programa este presente dentro de la lista de parámetros.
                    //Y se continua con la sección de Procesos BlackListsNET.
                    if (Parameters.Length > 2)
                    {
                        // The option code is compared case-sensitively in the switch, so "blab"
                        // falls to the default error.
                        OptionKey = Parameters[2];
                        if (Parameters.Length > 3)
                        {
                            // ParameterList stays null when only three tokens are given, which is
                            // why every option checks it for null.
                            ParameterList = new List<string>();
                            for (int i = 3; i < Parameters.Length; i++)
                            {
                                ParameterList.Add(Parameters[i]);
                            }
                        }
                    }
                    else
                    {
                        return "No se ha especificado la opción a ejecutar";
                    }
                }
                else
                {
                    // The message names the configured project, not the connection string, so
                    // credentials are not echoed back.
                    return String.Format("No fue posible conectarse con los datos de conexion: {0}", GLOBAL.CONFIG.ProjectName);
                }

                // An empty return value is the success signal tested by ExecuteOption.
                return String.Empty;
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
        }

        /// <summary>
        /// Se ejecuta todas las funciones que la aplicación BlackListsNET.exe tiene.
        /// </summary>
        /// <param name="args">En esta variable se reciben <string>Usuario</string><string>Contraseña</string><string>OPCIÓN</string><string>Parámetros</string></param>
        /// <returns></returns>
        public Object ExecuteOption(string Id, string args, string path)
        {
            try
            {

                // Tokens are split on single spaces, so a value that contains a space becomes two
                // parameters. Two spaces in a row produce an empty entry that shifts every later
                // position.
                string[] parameters = args.Split(' ');
                string _result = string.Empty;
                string login = Login(parameters, path);
                if (!String.IsNullOrEmpty(login))//Si hubo error en los parámetros o en el log in se notifica el error.
                {
                    // Turned into an exception so that the catch below wraps it in the same
                    // pipe-delimited error response as every other failure.
                    throw new Exception(login);
                }
                // Runs on every call and always overwrites ParametrosBlackListsNET.xml from the
                // embedded resource.
                GetParameters();
                // This must run before the "[ProjectId=" token is removed below, because this is
                // where the token is found and read.
                ChangeConfig99Connection(ParameterList);

                #region Clean DataBase string connections

                /*
                 * De esta manera se limpia el paramtero que es utilizado para cambiar los valores de
                 * la base de datos con los que se trabaja desde CLS_Config99.cs
                */
                if (ParameterList != null && ParameterList.Count > 0)
                {
                    // The token is removed so that the option handlers, which read parameters by
                    // position, see only their own values. Find and Remove act on the first match
                    // only, so a second ProjectId token would stay in the list.
                    string connectionStr = ParameterList.Find(x => x.Contains("[ProjectId="));
                    if (!string.IsNullOrEmpty(connectionStr))
                        ParameterList.Remove(connectionStr);
                }

                #endregion

                switch (OptionKey)
                {
                    #region SAT
                    // BLAB, BLAO and BLAP share a layout: [0] project id, [1] auto-send ("0" or
                    // "1"). Only the Start method called and the log object read differ.
                    case "BLAB":
                        //Recupera el Id de proyecto enviado del BlackList80 en caso de que lo tenga.
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // A non-numeric id throws here and ends in the error response. 0
                            // leaves the project already configured in place.
                            this.IdProject = Convert.ToInt32(ParameterList[0].ToString());
                        }
                        if (ParameterList != null && ParameterList.Count > 1)
                        {
                            if (ParameterList[1].ToString() == "0")
                            {
                                AutoSend = false;
                            }
                            if (ParameterList[1].ToString() == "1")
                            {
                                AutoSend = true;
                            }
                        }

                        //Verifica que el ID de proyecto se encuentre seleccionado, y selecciona al proveedor para trabajar durante la ejecución de la aplicación.
                        VerifySelectProject(IdProject);
                        //Ejecución del proceso de descarga del BlackList del SAT.
                        CLS_DownloadBL Download = new CLS_DownloadBL(Id);
                        Download.AutoSend = AutoSend;
                        Download.Start();
                        // Line breaks are stripped so the pipe-delimited result parses as one
                        // record. For example "7|true|OK\r\n|..." becomes "7|true|OK|...".
                        _result = Download.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                        ResponseSZ = GetResponseFromString(_result);
                        // This is read only after a successful Start; if Start throws, the catch
                        // reports the previous IDbitacora.
                        IDbitacora = Download.BitacoraInfo.Id.ToString();
                        break;
                    //Se solicita que este proceso se realice a todos las razones sociales del proyecto en conjunto.
                    case "BLAD":
                        VerifyListasNegras(ParameterList, Id);
                        break;
                    case "BLAL":
                        //Se envía a realizar la búsqueda de datos para generar el email
                        if (ParameterList != null)
                        {
                            performSendEmail(ParameterList, Id);
                        }
                        break;
                    case "BLAO":
                        //Recupera el Id de proyecto enviado del BlackList80 en caso de que lo tenga.
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            this.IdProject = Convert.ToInt32(ParameterList[0].ToString());
                        }
                        if (ParameterList != null && ParameterList.Count > 1)
                        {
                            if (ParameterList[1].ToString() == "0")
                            {
                                AutoSend = false;
                            }
                            if (ParameterList[1].ToString() == "1")
                            {
                                AutoSend = true;
                            }
                        }
                        //Verifica que el ID de proyecto se encuentre seleccionado, y selecciona al proveedor para trabajar durante la ejecución de la aplicación.
                        VerifySelectProject(IdProject);
                        //Ejecución del proceso de descarga del BlackList del DOF.
                        CLS_DownloadBL downloadDOF = new CLS_DownloadBL(Id);
                        downloadDOF.AutoSend = AutoSend;
                        downloadDOF.StartDOF();
                        _result = downloadDOF.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                        ResponseSZ = GetResponseFromString(_result);
                        IDbitacora = downloadDOF.BitacoraDOFInfo.Id.ToString();
                        break;
                    case "BLAP":
                        //Recupera el Id de proyecto enviado del BlackList80 en caso de que lo tenga.
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            this.IdProject = Convert.ToInt32(ParameterList[0].ToString());
                        }
                        if (ParameterList != null && ParameterList.Count > 1)
                        {
                            if (ParameterList[1].ToString() == "0")
                            {
                                AutoSend = false;
                            }
                            if (ParameterList[1].ToString() == "1")
                            {
                                AutoSend = true;
                            }
                        }

                        //Verifica que el ID de proyecto se encuentre seleccionado, y selecciona al proveedor para trabajar durante la ejecución de la aplicación.
                        VerifySelectProject(IdProject);
                        //Ejecución del proceso de descarga del BlackList de los Avisos y Notificaciones del SAT.
                        CLS_DownloadBL downloadNotifications = new CLS_DownloadBL(Id);
                        downloadNotifications.AutoSend = AutoSend;
                        downloadNotifications.StartNotifications();
                        _result = downloadNotifications.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                        ResponseSZ = GetResponseFromString(_result);
                        IDbitacora = downloadNotifications.BitacoraNotInfo.Id.ToString();
                        break;
                    case "BLAQ":
                        // BLAQ uses the same layout as BLAD but also turns on verification of all
                        // origins, including notifications.
                        VerifyListasNegrasGeneral_SAT_DOF_NOT(ParameterList, Id);
                        break;
                    //Se solicita que este proceso se realice a todos las razones sociales del proyecto en conjunto.
                    case "BLAU":
                        //Se envía a realizar la búsqueda de datos para generar el email
                        if (ParameterList != null)
                        {
                            performSendEmail2(ParameterList, Id);
                        }
                        break;
                    case "BLAW":
                        //Se envía a realizar la búsqueda de datos para generar el email
                        if (ParameterList != null)
                        {
                            SendEmailNewRFCs(ParameterList, Id);
                        }
                        break;
                    #endregion
                    // Unknown codes throw and are reported through the catch below as a normal
                    // failed Response.
                    default:
                        throw (new Exception(String.Format("La opción especificada [{0}] no existe", OptionKey)));
                }
                return ResponseSZ;
            }
            catch (Exception ex)
            {

                // Builds ten pipe fields (id, False, message, then seven empty fields) so that
                // GetResponseFromString accepts it. A '|' inside the message shifts the fields,
                // and Description then holds only the text before that '|'.
                ResponseSZ = GetResponseFromString(String.Format("{0}|{1}|{2}|||||||", IDbitacora, false, ex.Message));
                return ResponseSZ;
            }
        }

        #region Génesis 6

        /// <summary>
        /// Se encarga de inicializar la revision de lista negras articulo 69 o 69 B del proyecto Lorvavex.
        /// </summary>
        /// <param name="m_ParameterList">Solo se espera el parámetro 1 para saber si ejecutar articulo 69/69B Local o por WS. \nEjemplo: USR PASS BLAD 0</param>
        private void VerifyListasNegras(List<string> m_ParameterList, string IdProcess)
        {
            // Parameter layout: [0] "0"=WebService, "1"=Local; [1] "0"=69, "1"=69B; [2] origin
            // 0/1/2; [3] auto-send "1"; [4] project id; [5] save totals, where any value other
            // than "0" means save; [6] invoice module 0-3. Only [0] is required, and a value
            // outside these ranges leaves the default.
            if (m_ParameterList != null && m_ParameterList.Count > 0)
            {
                CLS_Enums_Info.VerificationType VerType = CLS_Enums_Info.VerificationType.Local;
                CLS_Enums_Info.ArticleType ArtType = CLS_Enums_Info.ArticleType.Articulo69;
                CLS_Enums_Info.OriginType OriginType = CLS_Enums_Info.OriginType.Todos;
                CLS_Enums_Info.SaveInvoiceTotals Savetotals = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                CLS_Enums_Info.InvoicesModule Invoicesmod = CLS_Enums_Info.InvoicesModule.Ninguno;
                bool autoSend = false;

                //Recupera el Id de proyecto enviado del BlackList80 en caso de que lo tenga.
                if (m_ParameterList != null && m_ParameterList.Count > 4)
                {
                    // The project id sits at position 4 but is read first, so the project is
                    // selected before any other option is acted on.
                    this.IdProject = Convert.ToInt32(m_ParameterList[4].ToString());
                }

                //Verifica que el ID de proyecto se encuentre seleccionado, y selecciona al proveedor para trabajar durante la ejecución de la aplicación.
                VerifySelectProject(IdProject);

                // Created only after GLOBAL.CONFIG points at the selected project.
                CLS_VerificationLNBL VerificationLB = new CLS_VerificationLNBL(IdProcess);

                //Si la respuesta de la opción de WS es igual a 0 se utilizara el método de verificación desde el webservice.
                if (m_ParameterList[0].ToString() == "0")
                {
                    VerType = CLS_Enums_Info.VerificationType.WebService;
                }
                //Si la respuesta de la opción de WS es igual a 1 se utilizará la verificación local de BlackListsNET.exe
                if (m_ParameterList[0].ToString() == "1")
                {
                    VerType = CLS_Enums_Info.VerificationType.Local;
                }
                //Si la respuesta de la opción es igual a 0 se adjunta el artículo 69
                if (m_ParameterList.Count > 1)
                {
                    if (m_ParameterList[1].ToString() == "0")
                    {
                        ArtType = CLS_Enums_Info.ArticleType.Articulo69;
                    }
                    //Si la respuesta de la opción es igual a 1 se adjunta el artículo 69B
                    if (m_ParameterList[1].ToString() == "1")
                    {
                        ArtType = CLS_Enums_Info.ArticleType.Articulo69B;
                    }
                }
                // The null check matters because a null entry would make ToString throw.
                if (m_ParameterList.Count > 2 && m_ParameterList[2] != null)
                {
                    //Se adjuntan todos los artículos.
                    if (m_ParameterList[2].ToString() == "0")
                    {
                        OriginType = CLS_Enums_Info.OriginType.Todos;
                    }
                    //Se adjuntan solo los artículos que afectan las cuentas de contabilidad ABC del proveedor.
                    else if (m_ParameterList[2].ToString() == "1")
                    {
                        OriginType = CLS_Enums_Info.OriginType.Proveedores;
                    }
                    //Se adjuntan solo los artículos que afectan las cuentas de contabilidad ABC del cliente.
                    else if (m_ParameterList[2].ToString() == "2")
                    {
                        OriginType = CLS_Enums_Info.OriginType.Clientes;
                    }
                }
                if (m_ParameterList.Count > 3)
                {
                    if (m_ParameterList[3].ToString() == "1")
                    {
                        autoSend = true;
                    }
                }

                // Unlike the other flags, any non-"0" value here, including garbage, turns saving
                // on.
                if (m_ParameterList.Count > 5)
                {
                    if (m_ParameterList[5].ToString() == "0")
                    {
                        Savetotals = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                    }
                    else
                    {
                        Savetotals = CLS_Enums_Info.SaveInvoiceTotals.Guardar;
                    }
                }

                if (m_ParameterList.Count > 6)
                {
                    if (m_ParameterList[6].ToString() == "0")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.Guardata;
                    }
                    else if (m_ParameterList[6].ToString() == "1")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.AuditaNET;
                    }
                    else if (m_ParameterList[6].ToString() == "2")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.Ambos;
                    }
                    else if (m_ParameterList[6].ToString() == "3")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.Ninguno;
                    }
                }

                VerificationLB.VerifyType = VerType;
                VerificationLB.ArtType = ArtType;
                VerificationLB.OriginType = OriginType;
                VerificationLB.AutoSend = autoSend;
                VerificationLB.InvoiceMod = Invoicesmod;
                VerificationLB.SaveInvoice = Savetotals;
                VerificationLB.Start();
                // The same newline stripping as the download path, for the same single-record
                // parsing.
                string _result = VerificationLB.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = GetResponseFromString(_result);
            }
            else
            {
                // Reached when BLAD, or BLAQ through its own copy of this logic, is given no
                // parameters at all.
                throw (new Exception("Se espera el parámetro para saber si ejecutar articulo 69/69B Local o por WS. \nEjemplo: USR PASS BLAD 0"));
            }

        }

        /// <summary>
        /// Convierte la respuesta corespondiente a un objeto Response con los datos establecidos.
        /// </summary>
        /// <param name="_result">Respuesta de la función seleccionada del BlackList</param>
        /// <returns>Retorna un objeto del tipo Response</returns>
        internal Response GetResponseFromString(string _result)
        {
            // Parses "f1|f2|...|f10" into a Response. OK is true only when f2 is exactly lowercase
            // "true", so "True" from a bool format counts as false.
            Response response = new Response();
            try
            {
                string[] result = _result.Split('|');
                // With fewer than ten fields the Response is returned with its defaults and no
                // Data. Fields past the tenth are dropped.
                if (result.Length >= 10)
                {
                    response.OK = result[1] == "true";
                    response.Description = result[2];
                    DataTable dttable = new DataTable("Response");
                    // Columns are named Campo1..Campo10 and filled from fields 0..9. Data is the
                    // XML of a DataSet "Result" with one table "Response" and one row.
                    for (int i = 1; i <= 10; i++)
                    {
                        dttable.Columns.Add(String.Format("Campo{0}", i.ToString()), typeof(String));
                    }
                    DataRow dtrow = dttable.NewRow();
                    for (int i = 0; i < 10; i++)
                    {
                        dtrow[i] = result[i];
                    }
                    dttable.Rows.Add(dtrow);
                    DataSet dtset = new DataSet("Result");
                    dtset.Tables.Add(dttable);
                    response.Data = dtset.GetXml();
                }
                return response;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Del parámetro de proyecto se busca, en caso de encontrarse, buscar el proyecto en Projects.sys del equipo
        /// </summary>
        /// <param name="idProject"></param>
        private void VerifySelectProject(int idProject)
        {
            // An id of 0 or less leaves the connection strings from Login or from
            // ChangeConfig99Connection untouched.
            if (Convert.ToInt32(idProject) > 0)
            {
                // The local Projects.sys is tried first; the license web service is queried only
                // when the project is not found there.
                CLS_ProjectInfo proj = new CLS_Project().GetProjectFromSys(Convert.ToInt32(idProject));
                if (proj == null)
                {
                    // A service failure throws out of this method and ends in the caller's error
                    // response.
                    using (Service svc = new Service())
                    {
                        svc.AuthSoapHdValue = new AuthSoapHd();
                        svc.AuthSoapHdValue.UserName = CLS_Encryption.Encrypt("service_user");
                        svc.AuthSoapHdValue.Password = CLS_Encryption.Encrypt("PASSWORD_PLACEHOLDER");
                        var webc = svc.GetProject(Convert.ToInt32(idProject));
                        if (webc == null)
                        {
                            throw new Exception(String.Format("No fue posible encontrar al proyecto [{0}] especificado en el Projects.sys", idProject));
                        }
                        proj = new CLS_ProjectInfo();
                        proj.EstuderDatabase = webc.EstuderDatabsase;
                        proj.PasswordDatabase = webc.PasswordDatabase;
                        proj.EbookDatabase = webc.EbookDatabase;
                        proj.PasswordPassword = webc.PasswordPassword;
                        proj.ConfigurationName = webc.ConfigurationName;
                        proj.PasswordServer = webc.PasswordServer;
                        proj.PasswordUser = webc.PasswordUser;
                        // Projects that come from the service have no local serial, so LicenseCode
                        // becomes "0" and LicenseSerial becomes empty.
                        proj.IdSerial = 0;
                        proj.Id = webc.Id;
                        proj.LicenseObjectId = webc.LicenseObjectId;
                        proj.LicenseSerial = String.Empty;
                    }
                }
                // The global configuration is overwritten before the connection test below, so a
                // failed test still leaves these new values in place.
                GLOBAL.CONFIG.DbEstuder = proj.EstuderDatabase;
                GLOBAL.CONFIG.DbPass = proj.PasswordDatabase;
                GLOBAL.CONFIG.DbSystem = proj.EbookDatabase;
                GLOBAL.CONFIG.Password = proj.PasswordPassword;
                GLOBAL.CONFIG.ProjectName = proj.ConfigurationName;
                GLOBAL.CONFIG.Server = proj.PasswordServer;
                GLOBAL.CONFIG.Username = proj.PasswordUser;
                GLOBAL.CONFIG.LicenseCode = proj.IdSerial.ToString();
                GLOBAL.CONFIG.ProjectCode = proj.Id.ToString();
                GLOBAL.CONFIG.LicenseObjectId = proj.LicenseObjectId;
                GLOBAL.CONFIG.LicenseSerial = proj.LicenseSerial;

                // An empty user name switches to Windows integrated security. Example: Server
                // "srv", DbSystem "book" gives "Persist Security Info=False; Integrated
                // Security=True; Initial Catalog=book; Server=srv".
                if (!String.IsNullOrEmpty(GLOBAL.CONFIG.Username))
                {
                    // All three databases share the server and credentials and differ only in the
                    // database name. Values are trimmed, so padded fields from Projects.sys still
                    // work.
                    GLOBAL.CONFIG.SystemConnectionString = String.Format("server={0};uid={1};pwd={2};database={3}", GLOBAL.CONFIG.Server.ToString().Trim(), GLOBAL.CONFIG.Username.ToString().Trim(), GLOBAL.CONFIG.Password.ToString().Trim(), GLOBAL.CONFIG.DbSystem.ToString().Trim());
                    GLOBAL.CONFIG.PassConnectionString = String.Format("server={0};uid={1};pwd={2};database={3}", GLOBAL.CONFIG.Server.ToString().Trim(), GLOBAL.CONFIG.Username.ToString().Trim(), GLOBAL.CONFIG.Password.ToString().Trim(), GLOBAL.CONFIG.DbPass.ToString().Trim());
                    GLOBAL.CONFIG.EstuderConnectionString = String.Format("server={0};uid={1};pwd={2};database={3}", GLOBAL.CONFIG.Server.ToString().Trim(), GLOBAL.CONFIG.Username.ToString().Trim(), GLOBAL.CONFIG.Password.ToString().Trim(), GLOBAL.CONFIG.DbEstuder.ToString().Trim());
                }
                else
                {
                    GLOBAL.CONFIG.SystemConnectionString = String.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", GLOBAL.CONFIG.DbSystem.ToString().Trim(), GLOBAL.CONFIG.Server.ToString().Trim());
                    GLOBAL.CONFIG.PassConnectionString = String.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", GLOBAL.CONFIG.DbPass.ToString().Trim(), GLOBAL.CONFIG.Server.ToString().Trim());
                    GLOBAL.CONFIG.EstuderConnectionString = String.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", GLOBAL.CONFIG.DbEstuder.ToString().Trim(), GLOBAL.CONFIG.Server.ToString().Trim());
                }
                // The SIST/PASS/BOOK aliases must be refreshed too, because other code such as
                // performSendEmail2 reads CONN_STRING_BOOK rather than SystemConnectionString.
                GLOBAL.CONFIG.CONN_STRING_SIST = GLOBAL.CONFIG.EstuderConnectionString;
                GLOBAL.CONFIG.CONN_STRING_PASS = GLOBAL.CONFIG.PassConnectionString;
                GLOBAL.CONFIG.CONN_STRING_BOOK = GLOBAL.CONFIG.SystemConnectionString;
                GLOBAL.CONFIG.CLAVE_SISTEMA = Resources.ProgramName;
                // Only the system (book) database is tested; the other two are assumed to be
                // reachable.
                if (!SqlHelper.VerifyDatabaseConnection(GLOBAL.CONFIG.SystemConnectionString))
                {
                    throw new Exception(String.Format("No fue posible contectarse al proyecto especificado: {0}", idProject));
                }
            }
        }

        /// <summary>
        /// Se hacen las verificaciones necesarias y se envía a buscar los datos del correo a enviar
        /// </summary>
        private void performSendEmail(List<string> m_ParameterList, string IdProcess)
        {
            // Requires at least seven parameters, or indexing throws and the error is reported
            // with the "performSendEmail:" prefix. Layout: [0] article, [1] detail, [2] totals,
            // [3] invoice module, [4] send, [5] delete, [6] origin.
            try
            {
                CLS_VerificationLNBL VerificationLB = new CLS_VerificationLNBL(IdProcess);
                CLS_Enums_Info.ArticleType ArtType = CLS_Enums_Info.ArticleType.Articulo69;
                CLS_Enums_Info.ConcentratedReport ConcRep = CLS_Enums_Info.ConcentratedReport.SinDetalles;
                CLS_Enums_Info.InvoicesModule InvMod = CLS_Enums_Info.InvoicesModule.Guardata;
                CLS_Enums_Info.SendMail sendEmail = CLS_Enums_Info.SendMail.Enviar;
                CLS_Enums_Info.DeleteFile DelFile = CLS_Enums_Info.DeleteFile.Eliminar;
                CLS_Enums_Info.OriginType opTyp = CLS_Enums_Info.OriginType.Todos;
                CLS_Enums_Info.TotalInvoices TotInv = CLS_Enums_Info.TotalInvoices.SinTotalFacturacion;

                //Si la respuesta de la opción es igual a 0 se adjunta el artículo 69
                if (m_ParameterList[0].ToString() == "0")
                {
                    ArtType = CLS_Enums_Info.ArticleType.Articulo69;
                }
                else
                {//Si la respuesta de la opción es igual a 1 se adjunta el artículo 69B
                    ArtType = CLS_Enums_Info.ArticleType.Articulo69B;
                }

                if (m_ParameterList[1].ToString() == "0")
                {//Marca la opción de reporte consolidado a enviar sin detalles.
                    ConcRep = CLS_Enums_Info.ConcentratedReport.SinDetalles;
                }
                else
                {//Marca la opción de reporte consolidado a enviar con detalles.
                    ConcRep = CLS_Enums_Info.ConcentratedReport.ConDetalles;
                }

                if (m_ParameterList[2].ToString() == "0")
                {//Marca la opción de reporte consolidado a enviar sin totales de facturación.
                    TotInv = CLS_Enums_Info.TotalInvoices.SinTotalFacturacion;
                }
                else
                {//Marca la opción de reporte consolidado a enviar con totales de facturación.
                    TotInv = CLS_Enums_Info.TotalInvoices.ConTotalFacturacion;
                }

                // "0" and "1" pick one module; any other value means both.
                if (m_ParameterList[3].ToString() == "0")
                {//Marca la opción de reporte consolidado a enviar con el modulo automático de facturas.
                    InvMod = CLS_Enums_Info.InvoicesModule.Guardata;
                }
                else if (m_ParameterList[3].ToString() == "1")
                {//Marca la opción de reporte consolidado a enviar con el modulo automático de facturas.
                    InvMod = CLS_Enums_Info.InvoicesModule.AuditaNET;
                }
                else
                {//Marca la opción de reporte consolidado a enviar con el modulo automático de facturas.
                    InvMod = CLS_Enums_Info.InvoicesModule.Ambos;
                }

                if (m_ParameterList[4].ToString() == "0")
                {//Marca la opción de no enviar el mensaje de email
                    sendEmail = CLS_Enums_Info.SendMail.NoEnviar;
                }
                else
                {//Marca la opción de si enviar por email el mensaje.
                    sendEmail = CLS_Enums_Info.SendMail.Enviar;
                }

                // Note the inversion: "0" deletes the Excel file and any other value keeps it.
                if (m_ParameterList[5].ToString() == "0")
                {//Marca la opción para que se elimine el archivo de excel generado del consolidado.
                    DelFile = CLS_Enums_Info.DeleteFile.Eliminar;
                }
                else
                {//Marca la opción para que no se elimine el archivo de excel generado del consolidado.
                    DelFile = CLS_Enums_Info.DeleteFile.NoELiminar;
                }

                if (m_ParameterList[6].ToString() == "0")
                {//Marca la opción para enviar a busca todas las facturas que se encuentren en la base de datos de facturas en el eje de monitor de Guardata
                    opTyp = CLS_Enums_Info.OriginType.Todos;
                }
                else if (m_ParameterList[6].ToString() == "1")
                {
                    opTyp = CLS_Enums_Info.OriginType.Proveedores;
                }
                else if (m_ParameterList[6].ToString() == "2")
                {
                    opTyp = CLS_Enums_Info.OriginType.Clientes;
                }

                VerificationLB.PathLORVAVEX = PathCorp;
                // The null argument is passed in the same position as in the BLAU call.
                VerificationLB.ReporteConcentradoXDivision(ArtType, ConcRep, InvMod, null, sendEmail, DelFile, opTyp, TotInv);
                string _result = VerificationLB.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = GetResponseFromString(_result);
            }
            catch (Exception ex)
            {
                throw new Exception("performSendEmail: " + ex.Message);
            }
        }

        public void GetParameters()
        {
            string ruta = string.Empty;
            try
            {
                // The file lives beside the executable, not under the Login path. Any local edits
                // are lost on the next run.
                ruta = String.Format("{0}\\ParametrosBlackListsNET.xml", Application.StartupPath);
                if (!File.Exists(ruta))//Si no encuentra el archivo en la ruta se lo agrega.
                {
                    using (StreamWriter file = new StreamWriter(ruta))
                    {
                        file.Write(Resources.ParametrosBlackListsNET);
                        file.Close();
                    }
                }
                else
                {//Si exite lo borra y lo vuelve a crear
                    // The existing file is always deleted and rewritten; both branches write the
                    // same resource.
                    File.Delete(ruta);
                    using (StreamWriter file = new StreamWriter(ruta))
                    {
                        file.Write(Resources.ParametrosBlackListsNET);
                        file.Close();
                    }
                }
            }
            catch 
            {
            }
        }
        #endregion

        #region Génesis 7

        private void VerifyListasNegrasDOF(List<string> m_ParameterList, string IdProcess)
        {
            if (m_ParameterList != null && m_ParameterList.Count > 0)
            {
                CLS_Enums_Info.VerificationType VerType = CLS_Enums_Info.VerificationType.Local;
                CLS_Enums_Info.ArticleType ArtType = CLS_Enums_Info.ArticleType.Articulo69;
                CLS_Enums_Info.OriginType OriginType = CLS_Enums_Info.OriginType.Todos;
                CLS_Enums_Info.SaveInvoiceTotals Savetotals = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                CLS_Enums_Info.InvoicesModule Invoicesmod = CLS_Enums_Info.InvoicesModule.Ninguno;
                bool autoSend = false;

                //Recupera el Id de proyecto enviado del BlackList80 en caso de que lo tenga.
                if (m_ParameterList != null && m_ParameterList.Count > 4)
                {
                    this.IdProject = Convert.ToInt32(m_ParameterList[4].ToString());
                }

                //Verifica que el ID de proyecto se encuentre seleccionado, y selecciona al proveedor para trabajar durante la ejecución de la aplicación.
                VerifySelectProject(IdProject);

                CLS_VerificationLNBL VerificationLB = new CLS_VerificationLNBL(IdProcess);

                //Si la respuesta de la opción de WS es igual a 0 se utilizara el método de verificación desde el webservice.
                if (m_ParameterList[0].ToString() == "0")
                {
                    VerType = CLS_Enums_Info.VerificationType.WebService;
                }
                //Si la respuesta de la opción de WS es igual a 1 se utilizará la verificación local de BlackListsNET.exe
                if (m_ParameterList[0].ToString() == "1")
                {
                    VerType = CLS_Enums_Info.VerificationType.Local;
                }
                //Si la respuesta de la opción es igual a 0 se adjunta el artículo 69
                if (m_ParameterList.Count > 1)
                {
                    if (m_ParameterList[1].ToString() == "0")
                    {
                        ArtType = CLS_Enums_Info.ArticleType.Articulo69;
                    }
                    //Si la respuesta de la opción es igual a 1 se adjunta el artículo 69B
                    if (m_ParameterList[1].ToString() == "1")
                    {
                        ArtType = CLS_Enums_Info.ArticleType.Articulo69B;
                    }
                }
                if (m_ParameterList.Count > 2 && m_ParameterList[2] != null)
                {
                    //Se adjuntan todos los artículos.
                    if (m_ParameterList[2].ToString() == "0")
                    {
                        OriginType = CLS_Enums_Info.OriginType.Todos;
                    }
                    //Se adjuntan solo los artículos que afectan las cuentas de contabilidad ABC del proveedor.
                    else if (m_ParameterList[2].ToString() == "1")
                    {
                        OriginType = CLS_Enums_Info.OriginType.Proveedores;
                    }
                    //Se adjuntan solo los artículos que afectan las cuentas de contabilidad ABC del cliente.
                    else if (m_ParameterList[2].ToString() == "2")
                    {
                        OriginType = CLS_Enums_Info.OriginType.Clientes;
                    }
                }
                if (m_ParameterList.Count > 3)
                {
                    if (m_ParameterList[3].ToString() == "1")
                    {
                        autoSend = true;
                    }
                }

                if (m_ParameterList.Count > 5)
                {
                    if (m_ParameterList[5].ToString() == "0")
                    {
                        Savetotals = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                    }
                    else
                    {
                        Savetotals = CLS_Enums_Info.SaveInvoiceTotals.Guardar;
                    }
                }

                if (m_ParameterList.Count > 6)
                {
                    if (m_ParameterList[6].ToString() == "0")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.Guardata;
                    }
                    else if (m_ParameterList[6].ToString() == "1")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.AuditaNET;
                    }
                    else if (m_ParameterList[6].ToString() == "2")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.Ambos;
                    }
                    else if (m_ParameterList[6].ToString() == "3")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.Ninguno;
                    }
                }

                VerificationLB.VerifyType = VerType;
                VerificationLB.ArtType = ArtType;
                VerificationLB.OriginType = OriginType;
                VerificationLB.AutoSend = autoSend;
                VerificationLB.InvoiceMod = Invoicesmod;
                VerificationLB.SaveInvoice = Savetotals;
                VerificationLB.Start();
                string _result = VerificationLB.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = GetResponseFromString(_result);
            }
            else
            {
                throw (new Exception("Se espera el parámetro para saber si ejecutar articulo 69/69B Local o por WS. \nEjemplo: USR PASS BLAD 0"));
            }
        }

        private void VerifyListasNegrasNotifications(List<string> m_ParameterList, string IdProcess)
        {
            if (m_ParameterList != null && m_ParameterList.Count > 0)
            {
                CLS_Enums_Info.VerificationType VerType = CLS_Enums_Info.VerificationType.Local;
                CLS_Enums_Info.ArticleType ArtType = CLS_Enums_Info.ArticleType.Articulo69;
                CLS_Enums_Info.OriginType OriginType = CLS_Enums_Info.OriginType.Todos;
                CLS_Enums_Info.SaveInvoiceTotals Savetotals = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                CLS_Enums_Info.InvoicesModule Invoicesmod = CLS_Enums_Info.InvoicesModule.Ninguno;
                bool autoSend = false;

                //Recupera el Id de proyecto enviado del BlackList80 en caso de que lo tenga.
                if (m_ParameterList != null && m_ParameterList.Count > 4)
                {
                    this.IdProject = Convert.ToInt32(m_ParameterList[4].ToString());
                }

                //Verifica que el ID de proyecto se encuentre seleccionado, y selecciona al proveedor para trabajar durante la ejecución de la aplicación.
                VerifySelectProject(IdProject);

                CLS_VerificationLNBL VerificationLB = new CLS_VerificationLNBL(IdProcess);

                //Si la respuesta de la opción de WS es igual a 0 se utilizara el método de verificación desde el webservice.
                if (m_ParameterList[0].ToString() == "0")
                {
                    VerType = CLS_Enums_Info.VerificationType.WebService;
                }
                //Si la respuesta de la opción de WS es igual a 1 se utilizará la verificación local de BlackListsNET.exe
                if (m_ParameterList[0].ToString() == "1")
                {
                    VerType = CLS_Enums_Info.VerificationType.Local;
                }
                //Si la respuesta de la opción es igual a 0 se adjunta el artículo 69
                if (m_ParameterList.Count > 1)
                {
                    if (m_ParameterList[1].ToString() == "0")
                    {
                        ArtType = CLS_Enums_Info.ArticleType.Articulo69;
                    }
                    //Si la respuesta de la opción es igual a 1 se adjunta el artículo 69B
                    if (m_ParameterList[1].ToString() == "1")
                    {
                        ArtType = CLS_Enums_Info.ArticleType.Articulo69B;
                    }
                }
                if (m_ParameterList.Count > 2 && m_ParameterList[2] != null)
                {
                    //Se adjuntan todos los artículos.
                    if (m_ParameterList[2].ToString() == "0")
                    {
                        OriginType = CLS_Enums_Info.OriginType.Todos;
                    }
                    //Se adjuntan solo los artículos que afectan las cuentas de contabilidad ABC del proveedor.
                    else if (m_ParameterList[2].ToString() == "1")
                    {
                        OriginType = CLS_Enums_Info.OriginType.Proveedores;
                    }
                    //Se adjuntan solo los artículos que afectan las cuentas de contabilidad ABC del cliente.
                    else if (m_ParameterList[2].ToString() == "2")
                    {
                        OriginType = CLS_Enums_Info.OriginType.Clientes;
                    }
                }
                if (m_ParameterList.Count > 3)
                {
                    if (m_ParameterList[3].ToString() == "1")
                    {
                        autoSend = true;
                    }
                }

                if (m_ParameterList.Count > 5)
                {
                    if (m_ParameterList[5].ToString() == "0")
                    {
                        Savetotals = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                    }
                    else
                    {
                        Savetotals = CLS_Enums_Info.SaveInvoiceTotals.Guardar;
                    }
                }

                if (m_ParameterList.Count > 6)
                {
                    if (m_ParameterList[6].ToString() == "0")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.Guardata;
                    }
                    else if (m_ParameterList[6].ToString() == "1")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.AuditaNET;
                    }
                    else if (m_ParameterList[6].ToString() == "2")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.Ambos;
                    }
                    else if (m_ParameterList[6].ToString() == "3")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.Ninguno;
                    }
                }

                VerificationLB.VerifyType = VerType;
                VerificationLB.ArtType = ArtType;
                VerificationLB.OriginType = OriginType;
                VerificationLB.AutoSend = autoSend;
                VerificationLB.InvoiceMod = Invoicesmod;
                VerificationLB.SaveInvoice = Savetotals;
                VerificationLB.Start();
                string _result = VerificationLB.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = GetResponseFromString(_result);
            }
            else
            {
                throw (new Exception("Se espera el parámetro para saber si ejecutar articulo 69/69B Local o por WS. \nEjemplo: USR PASS BLAD 0"));
            }
        }

        private void VerifyListasNegrasGeneral_SAT_DOF_NOT(List<string> m_ParameterList, string IdProcess)
        {
            if (m_ParameterList != null && m_ParameterList.Count > 0)
            {
                CLS_Enums_Info.VerificationType VerType = CLS_Enums_Info.VerificationType.Local;
                CLS_Enums_Info.ArticleType ArtType = CLS_Enums_Info.ArticleType.Articulo69;
                CLS_Enums_Info.OriginType OriginType = CLS_Enums_Info.OriginType.Todos;
                CLS_Enums_Info.SaveInvoiceTotals Savetotals = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                CLS_Enums_Info.InvoicesModule Invoicesmod = CLS_Enums_Info.InvoicesModule.Ninguno;
                bool autoSend = false;

                //Recupera el Id de proyecto enviado del BlackList80 en caso de que lo tenga.
                if (m_ParameterList != null && m_ParameterList.Count > 4)
                {
                    this.IdProject = Convert.ToInt32(m_ParameterList[4].ToString());
                }

                //Verifica que el ID de proyecto se encuentre seleccionado, y selecciona al proveedor para trabajar durante la ejecución de la aplicación.
                VerifySelectProject(IdProject);

                CLS_VerificationLNBL VerificationLB = new CLS_VerificationLNBL(IdProcess);

                //Si la respuesta de la opción de WS es igual a 0 se utilizara el método de verificación desde el webservice.
                if (m_ParameterList[0].ToString() == "0")
                {
                    VerType = CLS_Enums_Info.VerificationType.WebService;
                }
                //Si la respuesta de la opción de WS es igual a 1 se utilizará la verificación local de BlackListsNET.exe
                if (m_ParameterList[0].ToString() == "1")
                {
                    VerType = CLS_Enums_Info.VerificationType.Local;
                }
                //Si la respuesta de la opción es igual a 0 se adjunta el artículo 69
                if (m_ParameterList.Count > 1)
                {
                    if (m_ParameterList[1].ToString() == "0")
                    {
                        ArtType = CLS_Enums_Info.ArticleType.Articulo69;
                    }
                    //Si la respuesta de la opción es igual a 1 se adjunta el artículo 69B
                    if (m_ParameterList[1].ToString() == "1")
                    {
                        ArtType = CLS_Enums_Info.ArticleType.Articulo69B;
                    }
                }
                if (m_ParameterList.Count > 2 && m_ParameterList[2] != null)
                {
                    //Se adjuntan todos los artículos.
                    if (m_ParameterList[2].ToString() == "0")
                    {
                        OriginType = CLS_Enums_Info.OriginType.Todos;
                    }
                    //Se adjuntan solo los artículos que afectan las cuentas de contabilidad ABC del proveedor.
                    else if (m_ParameterList[2].ToString() == "1")
                    {
                        OriginType = CLS_Enums_Info.OriginType.Proveedores;
                    }
                    //Se adjuntan solo los artículos que afectan las cuentas de contabilidad ABC del cliente.
                    else if (m_ParameterList[2].ToString() == "2")
                    {
                        OriginType = CLS_Enums_Info.OriginType.Clientes;
                    }
                }
                if (m_ParameterList.Count > 3)
                {
                    if (m_ParameterList[3].ToString() == "1")
                    {
                        autoSend = true;
                    }
                }

                if (m_ParameterList.Count > 5)
                {
                    if (m_ParameterList[5].ToString() == "0")
                    {
                        Savetotals = CLS_Enums_Info.SaveInvoiceTotals.NoGuardar;
                    }
                    else
                    {
                        Savetotals = CLS_Enums_Info.SaveInvoiceTotals.Guardar;
                    }
                }

                if (m_ParameterList.Count > 6)
                {
                    if (m_ParameterList[6].ToString() == "0")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.Guardata;
                    }
                    else if (m_ParameterList[6].ToString() == "1")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.AuditaNET;
                    }
                    else if (m_ParameterList[6].ToString() == "2")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.Ambos;
                    }
                    else if (m_ParameterList[6].ToString() == "3")
                    {
                        Invoicesmod = CLS_Enums_Info.InvoicesModule.Ninguno;
                    }
                }

                VerificationLB.VerifyType = VerType;
                VerificationLB.ArtType = ArtType;
                VerificationLB.OriginType = OriginType;
                VerificationLB.AutoSend = autoSend;
                VerificationLB.InvoiceMod = Invoicesmod;
                VerificationLB.SaveInvoice = Savetotals;
                //Se agrega la opcion de enviar tambien notificaciones.
                VerificationLB.OriginVer = CLS_Enums_Info.OriginVerification.Todos;
                VerificationLB.Start();
                string _result = VerificationLB.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = GetResponseFromString(_result);
            }
            else
            {
                throw (new Exception("Se espera el parámetro para saber si ejecutar articulo 69/69B Local o por WS. \nEjemplo: USR PASS BLAD 0"));
            }
        }

        /// <summary>
        /// Requires five parameters: [0] article, [1] invoice module, [2] send, [3] delete, [4]
        /// origin. Sending defaults to off, unlike performSendEmail.
        /// </summary>
        private void performSendEmail2(List<string> m_ParameterList, string IdProcess)
        {
            try
            {
                CLS_VerificationLNBL VerificationLB = new CLS_VerificationLNBL(IdProcess);
                CLS_VerificationBAL bal = new CLS_VerificationBAL();
                // Uses the BOOK connection string, so this must run after any project switch done
                // by ChangeConfig99Connection.
                SqlConnection Conn = new SqlConnection(GLOBAL.CONFIG.CONN_STRING_BOOK);
                CLS_Enums_Info.ArticleType ArtType = CLS_Enums_Info.ArticleType.Articulo69;
                CLS_Enums_Info.InvoicesModule InvMod = CLS_Enums_Info.InvoicesModule.Guardata;
                CLS_Enums_Info.SendMail sendEmail = CLS_Enums_Info.SendMail.NoEnviar;
                CLS_Enums_Info.DeleteFile DelFile = CLS_Enums_Info.DeleteFile.Eliminar;
                CLS_Enums_Info.OriginType opTyp = CLS_Enums_Info.OriginType.Todos;
                //Si la respuesta de la opción es igual a 0 se adjunta el artículo 69
                if (m_ParameterList[0].ToString() == "0")
                {
                    ArtType = CLS_Enums_Info.ArticleType.Articulo69;
                }
                else
                {//Si la respuesta de la opción es igual a 1 se adjunta el artículo 69B
                    ArtType = CLS_Enums_Info.ArticleType.Articulo69B;
                }

                if (m_ParameterList[1].ToString() == "0")
                {//Marca la opción de reporte consolidado a enviar con el modulo automático de facturas.
                    InvMod = CLS_Enums_Info.InvoicesModule.Guardata;
                }
                else if (m_ParameterList[1].ToString() == "1")
                {//Marca la opción de reporte consolidado a enviar con el modulo automático de facturas.
                    InvMod = CLS_Enums_Info.InvoicesModule.AuditaNET;
                }
                else
                {//Marca la opción de reporte consolidado a enviar con el modulo automático de facturas.
                    InvMod = CLS_Enums_Info.InvoicesModule.Ambos;
                }

                if (m_ParameterList[2].ToString() == "0")
                {//Marca la opción de no enviar el mensaje de email
                    sendEmail = CLS_Enums_Info.SendMail.NoEnviar;
                }
                else
                {//Marca la opción de si enviar por email el mensaje.
                    sendEmail = CLS_Enums_Info.SendMail.Enviar;
                }

                if (m_ParameterList[3].ToString() == "0")
                {//Marca la opción para que se elimine el archivo de excel generado del consolidado.
                    DelFile = CLS_Enums_Info.DeleteFile.Eliminar;
                }
                else
                {//Marca la opción para que no se elimine el archivo de excel generado del consolidado.
                    DelFile = CLS_Enums_Info.DeleteFile.NoELiminar;
                }

                if (m_ParameterList[4].ToString() == "0")
                {//Marca la opción para enviar a busca todas las facturas que se encuentren en la base de datos de facturas en el eje de monitor de Guardata
                    opTyp = CLS_Enums_Info.OriginType.Todos;
                }
                else if (m_ParameterList[4].ToString() == "1")
                {
                    opTyp = CLS_Enums_Info.OriginType.Proveedores;
                }
                else if (m_ParameterList[4].ToString() == "2")
                {
                    opTyp = CLS_Enums_Info.OriginType.Clientes;
                }

                VerificationLB.PathLORVAVEX = PathCorp;
                // One open connection is passed to the report so that the
                // #ConcentradoENC/#ConcentradoDET temp tables it creates live in this session.
                // They are dropped on the same connection before it closes.
                Conn.Open();
                VerificationLB.ReporteConcentradoXDivision2(ArtType, InvMod, null, sendEmail, DelFile, opTyp, Conn);
                // Local temp tables are visible only to the connection that created them, so they
                // cannot be dropped through another connection.
                bal.ValidateAndDeleteTableTEMP("#ConcentradoENC", Conn);
                bal.ValidateAndDeleteTableTEMP("#ConcentradoDET", Conn);
                Conn.Close();

                string _result = VerificationLB.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = GetResponseFromString(_result);
            }
            catch (Exception ex)
            {
                throw new Exception("performSendEmail: " + ex.Message);
            }
        }

        /// <summary>
        /// Layout: [0] article, [1] delete Excel, [2] always send, [3] day difference (integer,
        /// required), [4] destination, [5] copy address. Destination and copy are optional and
        /// default to empty.
        /// </summary>
        private void SendEmailNewRFCs(List<string> m_ParameterList, string IdProcess)
        {
            try
            {
                /*
                IdProject, 
                BAT_tipoListaNegra, 
                BAT_deleteExcel, 
                BAT_alwaysSendEmptyReports, 
                dias_diferencia, 
                emailDestination, 
                emailadresscopy
                 */

                CLS_VerificationLNBL VerificationLB = new CLS_VerificationLNBL(IdProcess);
                CLS_Enums_Info.ArticleType ArtType;
                CLS_Enums_Info.DeleteFile DelFile = CLS_Enums_Info.DeleteFile.Eliminar;
                CLS_Enums_Info.SendMailAlways sendm = CLS_Enums_Info.SendMailAlways.Si;
                string emailDestination = "";
                string emailAddressCopy = "";
                int dayDifference = 0;

                //Si la respuesta es igual a 0 se adjunta el artículo 69
                if (m_ParameterList[0].ToString() == "0")
                {
                    ArtType = CLS_Enums_Info.ArticleType.Articulo69;
                }
                else//Si la respuesta de la opción es igual a 1 se adjunta el artículo 69B
                {
                    ArtType = CLS_Enums_Info.ArticleType.Articulo69B;
                }
                if (m_ParameterList[1].ToString() == "0")
                {//Marca la opción para que se elimine el archivo de excel generado del consolidado.
                    DelFile = CLS_Enums_Info.DeleteFile.Eliminar;
                }
                else
                {//Marca la opción para que no se elimine el archivo de excel generado del consolidado.
                    DelFile = CLS_Enums_Info.DeleteFile.NoELiminar;
                }
                // "0" means always send, even an empty report; any other value means send only
                // when there is something to report.
                if (m_ParameterList[2].ToString() == "0")
                {//Marca la opción para que siempre se envíe el email
                    sendm = CLS_Enums_Info.SendMailAlways.Si;
                }
                else
                {//Marca la opción para que no se envíe el email
                    sendm = CLS_Enums_Info.SendMailAlways.No;
                }

                // A non-numeric value throws FormatException, which is reported with the
                // "CLS_Execute.SendEmailNewRFCs:" prefix.
                dayDifference = Convert.ToInt32(m_ParameterList[3].ToString());
                if (m_ParameterList.Count > 4)
                {
                    emailDestination = m_ParameterList[4].ToString();
                }
                if (m_ParameterList.Count > 5)
                {
                    emailAddressCopy = m_ParameterList[5].ToString();
                }

                // Auto-send is forced on for this option, whatever the flags say.
                VerificationLB.AutoSend = true;
                VerificationLB.StartSendMailNewRFC(ArtType, DelFile, sendm, dayDifference, emailDestination, emailAddressCopy);
                string _result = VerificationLB.strResult.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
                ResponseSZ = GetResponseFromString(_result);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Execute.SendEmailNewRFCs: " + ex.Message);
            }
        }
        #endregion

        private void ChangeConfig99Connection(List<string> paramList)
        {
            try
            {
                // Does nothing unless a "[ProjectId=" token is present, so runs without it keep
                // the configuration read by Login.
                if (paramList != null && paramList.Count > 0)
                {
                    string ParameterVal = paramList.Find(x => x.Contains("[ProjectId="));
                    if (!String.IsNullOrEmpty(ParameterVal))
                    {
                        // Takes the first run of digits, for example "[ProjectId=42]" gives "42".
                        // With no digits the value is empty, and the conversion throws.
                        string value = Regex.Match(ParameterVal, @"\d+").Value;  
                        // The same lookup as VerifySelectProject: Projects.sys first, then the web
                        // service.
                        CLS_ProjectInfo proj = new CLS_Project().GetProjectFromSys(Convert.ToInt32(value));
                        if (proj == null)
                        {
                            using (Service svc = new Service())
                            {
                                svc.AuthSoapHdValue = new AuthSoapHd();
                                svc.AuthSoapHdValue.UserName = CLS_Encryption.Encrypt("service_user");
                                svc.AuthSoapHdValue.Password = CLS_Encryption.Encrypt("PASSWORD_PLACEHOLDER");
                                var webc = svc.GetProject(Convert.ToInt32(value));
                                if (webc == null)
                                {
                                    throw new Exception(String.Format("No fue posible encontrar al proyecto [{0}] especificado en el Projects.sys", value));
                                }
                                proj = new CLS_ProjectInfo();
                                proj.EstuderDatabase = webc.EstuderDatabsase;
                                proj.PasswordDatabase = webc.PasswordDatabase;
                                proj.EbookDatabase = webc.EbookDatabase;
                                proj.PasswordPassword = webc.PasswordPassword;
                                proj.ConfigurationName = webc.ConfigurationName;
                                proj.PasswordServer = webc.PasswordServer;
                                proj.PasswordUser = webc.PasswordUser;
                                proj.IdSerial = 0;
                                proj.Id = webc.Id;
                                proj.LicenseObjectId = webc.LicenseObjectId;
                                proj.LicenseSerial = String.Empty;
                            }
                        }
                        // From here on this is the same connection-string rebuild as
                        // VerifySelectProject; keep both in step.
                        GLOBAL.CONFIG.DbEstuder = proj.EstuderDatabase;
                        GLOBAL.CONFIG.DbPass = proj.PasswordDatabase;
                        GLOBAL.CONFIG.DbSystem = proj.EbookDatabase;
                        GLOBAL.CONFIG.Password = proj.PasswordPassword;
                        GLOBAL.CONFIG.ProjectName = proj.ConfigurationName;
                        GLOBAL.CONFIG.Server = proj.PasswordServer;
                        GLOBAL.CONFIG.Username = proj.PasswordUser;
                        GLOBAL.CONFIG.LicenseCode = proj.IdSerial.ToString();
                        GLOBAL.CONFIG.ProjectCode = proj.Id.ToString();
                        GLOBAL.CONFIG.LicenseObjectId = proj.LicenseObjectId;
                        GLOBAL.CONFIG.LicenseSerial = proj.LicenseSerial;

                        if (!String.IsNullOrEmpty(GLOBAL.CONFIG.Username))
                        {
                            GLOBAL.CONFIG.SystemConnectionString = String.Format("server={0};uid={1};pwd={2};database={3}", GLOBAL.CONFIG.Server.ToString().Trim(), GLOBAL.CONFIG.Username.ToString().Trim(), GLOBAL.CONFIG.Password.ToString().Trim(), GLOBAL.CONFIG.DbSystem.ToString().Trim());
                            GLOBAL.CONFIG.PassConnectionString = String.Format("server={0};uid={1};pwd={2};database={3}", GLOBAL.CONFIG.Server.ToString().Trim(), GLOBAL.CONFIG.Username.ToString().Trim(), GLOBAL.CONFIG.Password.ToString().Trim(), GLOBAL.CONFIG.DbPass.ToString().Trim());
                            GLOBAL.CONFIG.EstuderConnectionString = String.Format("server={0};uid={1};pwd={2};database={3}", GLOBAL.CONFIG.Server.ToString().Trim(), GLOBAL.CONFIG.Username.ToString().Trim(), GLOBAL.CONFIG.Password.ToString().Trim(), GLOBAL.CONFIG.DbEstuder.ToString().Trim());
                        }
                        else
                        {
                            GLOBAL.CONFIG.SystemConnectionString = String.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", GLOBAL.CONFIG.DbSystem.ToString().Trim(), GLOBAL.CONFIG.Server.ToString().Trim());
                            GLOBAL.CONFIG.PassConnectionString = String.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", GLOBAL.CONFIG.DbPass.ToString().Trim(), GLOBAL.CONFIG.Server.ToString().Trim());
                            GLOBAL.CONFIG.EstuderConnectionString = String.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", GLOBAL.CONFIG.DbEstuder.ToString().Trim(), GLOBAL.CONFIG.Server.ToString().Trim());
                        }
                        GLOBAL.CONFIG.CONN_STRING_SIST = GLOBAL.CONFIG.EstuderConnectionString;
                        GLOBAL.CONFIG.CONN_STRING_PASS = GLOBAL.CONFIG.PassConnectionString;
                        GLOBAL.CONFIG.CONN_STRING_BOOK = GLOBAL.CONFIG.SystemConnectionString;
                        GLOBAL.CONFIG.CLAVE_SISTEMA = Resources.ProgramName;
                        if (!SqlHelper.VerifyDatabaseConnection(GLOBAL.CONFIG.SystemConnectionString))
                        {
                            throw new Exception(String.Format("No fue posible contectarse al proyecto especificado: {0}", value));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The prefix shows which step failed; the stack trace of the original exception is
                // not kept.
                throw new Exception("ChangeConfig99Connection: " + ex.Message);
            }
        }
    }
}
