/*
 * Drives the Notificaciones 69B screens of the black-list verification: it loads verified results
 * and official document URLs into grids, downloads the selected documents, and forwards
 * verification runs to CLS_VerificationNotificationsBAL. UI-facing entry points hand their work to
 * a thread through CLS_BackgroundCallBack. Progress reaches the form as CLS_BackgroundResponseInfo
 * messages tagged by StepCustom (SHOWLOADING, LOADONGRIDNOT, HIDELOADING, SHOWERROR and others),
 * relayed through OnCallback only while the process has FORM set. Worker methods report failure by
 * setting a ref bool and adding to ErrorList; their callers turn a false flag into an exception so
 * StopByError can show the collected messages. With SERVER0 on, a ServerZero client connects at
 * construction and answers status requests from NumeroPaso and DescripcionPaso.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Common;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using CrystalDecisions.CrystalReports.Engine;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public class CLS_VerificationNotificationsBL
    {
        #region DATOS
        #region ATTRIBUTES
        /// <summary>
        /// Created by SetThread. Every FireEvent and RunMethod in the class goes through it, so it
        /// must exist before any step that can reach StopByError or Finish.
        /// </summary>
        protected CLS_BackgroundCallBack callback;
        /// <summary>
        /// Set by LoadListURL and DownLoadURLs so their finally blocks can choose between
        /// StopByError and normal completion; ResetError also clears it.
        /// </summary>
        private bool HasError;
        public DataTable dtConcentrado;
        /// <summary>
        /// ServerZero process id given at construction and passed on to CLS_DownloadBL in
        /// ValidateGeneralArticulo69BNOT_ByList. The parameterless constructor sets it to an empty
        /// string.
        /// </summary>
        public string IDProcess_SZ;
        #endregion ATTRIBUTES

        #region PROPERTIES
        /// <summary>
        /// Process settings read throughout the class: FORM gates UI work and the relay to
        /// OnCallback, and SERVER0 gates connecting to and disconnecting from ServerZero.
        /// </summary>
        public virtual CLS_LorvavexProcess_Info LorvavexProcess
        {
            get;
            set;
        }

        /// <summary>
        /// Assigned only by ConnectToServer0 when SERVER0 is on. Otherwise it stays null, and the
        /// disconnect checks in StopByError and Finish skip it.
        /// </summary>
        public virtual CLS_ServerZeroClient S0Client
        {
            get;
            set;
        }

        public CLS_ConfiguracionLNInfo ConfigLNInfo = null;

        /// <summary>
        /// Created lazily by AddError and StopByError. Its entries are concatenated into the
        /// SHOWERROR message.
        /// </summary>
        public List<String> ErrorList
        {
            get;
            set;
        }

        /// <summary>
        /// Cadena de conexión que se está utilizando
        /// </summary>
        public string ConnectionString
        {
            get
            {
                // Delegates to VerificationDAL, so this property and the DAL share one value. The
                // SqlConnections created in this class read it at call time.
                return VerificationDAL.ConnectionString;
            }
            set
            {
                VerificationDAL.ConnectionString = value;
            }
        }

        /// <summary>
        /// Variable que indica el tipo de verificación que se hizo
        /// </summary>
        public CLS_Enums_Info.VerificationType VerifyType
        {
            get;
            set;
        }
        /// <summary>
        /// Variable para saber si el tipo de verificación es por consulta individual o general
        /// </summary>
        public CLS_Enums_Info.ArticleType ArtType
        {
            get;
            set;
        }

        /// <summary>
        /// Variable para saber el origen de la verificación (Todos, XML, EDocument, VFD, DIRECTA)
        /// </summary>
        public CLS_Enums_Info.OriginType OriginType
        {
            get;
            set;
        }
        /// <summary>
        /// Variable para saber el estilo de verificación (General o Individual)
        /// </summary>
        public CLS_Enums_Info.GeneralOrIndividual StyleType
        {
            get;
            set;
        }
        public CLS_ConfiguracionLNBAL ConfigLN = new CLS_ConfiguracionLNBAL();
        public CLS_VerificationNotificationsDAL VerificationDAL = new CLS_VerificationNotificationsDAL();
        private CLS_VerificationNotificationsBAL VerificacionBAL = new CLS_VerificationNotificationsBAL();
        /// <summary>
        /// NumeroPaso and DescripcionPaso hold the current step that Client_OnResquest reports to
        /// ServerZero; LoadListURL and DownLoadURLs set them to step 1.
        /// </summary>
        public string NumeroPaso = String.Empty;
        public string DescripcionPaso = String.Empty;
        public string ProcessName = String.Empty;
        public String RFCs
        {
            get;
            set;
        }
        /// <summary>
        /// Variable para saber si  la verificacion es automática
        /// </summary>
        public bool AutoSend
        {
            get;
            set;
        }
        /// <summary>
        /// Data Table para guardar el resultado de la verificacion General
        /// </summary>
        public System.Data.DataTable dtResultGeneral
        {
            get;
            set;
        }
        /// <summary>
        /// Data Table para guardar el resultado de la verificacion Individual
        /// </summary>
        public System.Data.DataTable dtResultIndividual
        {
            get;
            set;
        }
        /// <summary>
        /// Data Set para guardar el resultado de la verificacion por concentrado
        /// </summary>
        public DataSet DsConcentrado = new DataSet();
        /// <summary>
        /// Data Set para guardar las las Facturas que pertenecen al concentrado
        /// </summary>
        public DataSet DsFacturas = new DataSet();
        /// <summary>
        /// Data Table para guardar el resultado de la verificacion por concentrado
        /// </summary>
        public DataTable DT_Result_Concentrado = new DataTable();
        /// <summary>
        /// Data Table para guardar el resultado de la verificacion por facturas
        /// </summary>
        public DataTable DT_Result = new DataTable();
        /// <summary>
        /// Data Table para guardar el resultado del concentrado en bitacora de verificaciones anteriores
        /// </summary>
        public DataTable DT_Result_ConcentradoBitacora = new DataTable();
        /// <summary>
        /// Data Table para guardar el resultado de las facturas que pertenecen al concentrado
        /// </summary>
        public DataTable DT_Result_Bitacora = new DataTable();
        /// <summary>
        /// Id del registro de la bitacora
        /// </summary>
        public int BitacoraId
        {
            get;
            set;
        }
        /// <summary>
        /// Variable de tipo de texto para guardar el resultado de la verificacion General en un strgin de tipo XML
        /// </summary>
        public string strResult
        {
            get;
            set;
        }
        /// <summary>
        /// PAth de Lorvavex
        /// </summary>
        public string PathLORVAVEX
        {
            get;
            set;
        }
        /// <summary>
        /// Variable para saber el modulo que se utilizará para guardar el status de las verificaciones en las facturas
        /// </summary>
        public CLS_Enums_Info.InvoicesModule InvoiceMod
        {
            get;
            set;
        }

        /// <summary>
        /// Variable para saber si se guardara el Total en SAT_CP_COMPROBANTE, o solo en el Bitacora
        /// </summary>
        public CLS_Enums_Info.SaveInvoiceTotals SaveInvoice
        {
            get;
            set;
        }
        /// <summary>
        /// Data table para guardar el resultado de la verificación de las URLs en el módulo de Documento DOF
        /// </summary>
        public DataTable dtResultDOFGeneral
        {
            get;
            set;
        }
        public DataTable dtResultDOFIndividual
        {
            get;
            set;
        }
        public DataTable dtResultNotifGeneral
        {
            get;
            set;
        }

        public DataTable dtResultNotifIndividual
        {
            get;
            set;
        }

        public CLS_Enums_Info.OriginVerification OriginVer
        {
            get;
            set;
        }
        #endregion PROPERTIES

        #region EVENTS
        /// <summary>
        /// Signature of OnCallback; it receives the CLS_BackgroundResponseInfo taken from each
        /// background response.
        /// </summary>
        public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);

        /// <summary>
        /// Raised by Callback_GralCallBack while FORM is true. A form must subscribe before that
        /// point, because the event is invoked directly.
        /// </summary>
        public event Callback OnCallback;
        #endregion EVENTS

        public enum ListType
        {
            Art69,
            Art69B
        }
        #endregion DATOS

        #region CONSTRUCT
        /// <summary>
        /// Builds the default process settings, then the background callback, then the ServerZero
        /// client. SetThread must run before ConnectToServer0, because a failed connection calls
        /// StopByError, which fires through callback.
        /// </summary>
        public CLS_VerificationNotificationsBL()
        {
            GetProcess("");
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = "";
        }
        /// <summary>
        /// Same sequence as the parameterless constructor. A non-empty IDProcess becomes PROCESSID
        /// and turns SERVER0 on (see GetProcess), so the client connects to ServerZero.
        /// </summary>
        public CLS_VerificationNotificationsBL(string IDProcess)
        {
            GetProcess(IDProcess);
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = IDProcess;
        }


        /// <summary>
        /// Copies the given settings instead of building defaults. A non-empty IDProcess still
        /// overrides PROCESSID and forces SERVER0 on. IDProcess_SZ is not assigned by this
        /// constructor.
        /// </summary>
        public CLS_VerificationNotificationsBL(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            SetProcess(_LorvavexProcess, IDProcess);
            SetThread();
            ConnectToServer0();
        }
        #endregion CONSTRUCT

        #region METHODS
        #region CLASES
        /// <summary>
        /// Does nothing unless SERVER0 is on. The client identity comes from the process settings,
        /// and both handlers are attached before Connect so the connection status and any early
        /// request are handled. Any exception is recorded and ends the run through StopByError.
        /// </summary>
        public virtual void ConnectToServer0()
        {
            try
            {
                if (LorvavexProcess != null && LorvavexProcess.SERVER0)
                {
                    CLS_ServerZeroClient.Client_Info _Client_Info = new CLS_ServerZeroClient.Client_Info();
                    _Client_Info.Id = LorvavexProcess.PROCESSID;
                    _Client_Info.Module = LorvavexProcess.MODULE;
                    _Client_Info.Name = LorvavexProcess.NAME;
                    _Client_Info.Description = LorvavexProcess.DESCRIPTION;

                    S0Client = new CLS_ServerZeroClient(_Client_Info);
                    S0Client.OnServerZeroConnection += Client_OnServerZeroConnection;
                    S0Client.OnResquest += Client_OnResquest;
                    S0Client.Connect(LorvavexProcess.SERVER0IP, LorvavexProcess.SERVER0PORT, 1000);
                }
            }
            catch (Exception ex)
            {
                AddError(String.Format("ConnectToServer0:{0}", ex.Message));
                StopByError();
            }
        }

        /// <summary>
        /// Builds settings only when none exist yet. With a null or empty IDProcess, the built-in
        /// process id is used and SERVER0 stays off; for example, GetProcess("abc") gives PROCESSID
        /// "abc" with SERVER0 true. FORM starts off, so UI work and the callback relay stay
        /// disabled until SetWithForm(true).
        /// </summary>
        public virtual void GetProcess(string IDProcess)
        {
            try
            {
                if (LorvavexProcess == null)
                {
                    CLS_LorvavexProcess_BAL natmBAL = new CLS_LorvavexProcess_BAL();

                    LorvavexProcess = new CLS_LorvavexProcess_Info()
                    {
                        Id = 1,
                        PROCESSID = String.IsNullOrEmpty(IDProcess) ? "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB" : IDProcess,
                        MODULE = "ListasNegras",
                        NAME = "DescargaListas",
                        DESCRIPTION = "Verificacion de listas negras Notificaciones 69B desde el servidor de Lorvavex",
                        ISAUTO = true,
                        SERVER0 = String.IsNullOrEmpty(IDProcess) ? false : true,
                        FORM = false,
                        SERVER0IP = "localhost",
                        SERVER0PORT = 3578
                    };
                }
            }
            catch (Exception ex)
            {
                AddError(String.Format("GetProcess:{0}", ex.Message));
                StopByError();
            }
        }

        /// <summary>
        /// Copies field by field into this class's own instance, so later changes through SetIsAuto
        /// and the other setters do not touch the caller's object. A null source leaves the
        /// existing or newly created instance as it is.
        /// </summary>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            if (this.LorvavexProcess == null)
            {
                this.LorvavexProcess = new CLS_LorvavexProcess_Info();
            }

            if (_LorvavexProcess != null)
            {
                this.LorvavexProcess.Id = _LorvavexProcess.Id;
                this.LorvavexProcess.PROCESSID = String.IsNullOrEmpty(IDProcess) ? _LorvavexProcess.PROCESSID : IDProcess;
                this.LorvavexProcess.MODULE = _LorvavexProcess.MODULE;
                this.LorvavexProcess.NAME = _LorvavexProcess.NAME;
                this.LorvavexProcess.DESCRIPTION = _LorvavexProcess.DESCRIPTION;
                this.LorvavexProcess.ISAUTO = _LorvavexProcess.ISAUTO;
                this.LorvavexProcess.SERVER0 = String.IsNullOrEmpty(IDProcess) ? _LorvavexProcess.SERVER0 : true;
                this.LorvavexProcess.FORM = _LorvavexProcess.FORM;
                this.LorvavexProcess.SERVER0IP = _LorvavexProcess.SERVER0IP;
                this.LorvavexProcess.SERVER0PORT = _LorvavexProcess.SERVER0PORT;
            }
        }

        /// <summary>
        /// Same copy without an id override: PROCESSID and SERVER0 are taken exactly as given.
        /// </summary>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess)
        {
            if (this.LorvavexProcess == null)
            {
                this.LorvavexProcess = new CLS_LorvavexProcess_Info();
            }
            if (_LorvavexProcess != null)
            {
                this.LorvavexProcess.Id = _LorvavexProcess.Id;
                this.LorvavexProcess.PROCESSID = _LorvavexProcess.PROCESSID;
                this.LorvavexProcess.MODULE = _LorvavexProcess.MODULE;
                this.LorvavexProcess.NAME = _LorvavexProcess.NAME;
                this.LorvavexProcess.DESCRIPTION = _LorvavexProcess.DESCRIPTION;
                this.LorvavexProcess.ISAUTO = _LorvavexProcess.ISAUTO;
                this.LorvavexProcess.SERVER0 = _LorvavexProcess.SERVER0;
                this.LorvavexProcess.FORM = _LorvavexProcess.FORM;
                this.LorvavexProcess.SERVER0IP = _LorvavexProcess.SERVER0IP;
                this.LorvavexProcess.SERVER0PORT = _LorvavexProcess.SERVER0PORT;
            }
        }

        /// <summary>
        /// Each call replaces callback with a new instance and subscribes Callback_GralCallBack,
        /// the only route from background messages to OnCallback.
        /// </summary>
        public virtual void SetThread()
        {
            callback = new CLS_BackgroundCallBack();
            callback.GralCallBack += Callback_GralCallBack;
        }

        /// <summary>
        /// SetIsAuto, SetWithServer0 and SetWithForm are ignored while LorvavexProcess is null.
        /// Changing SERVER0 after construction neither creates nor connects a client; it only
        /// affects the disconnect checks.
        /// </summary>
        public virtual void SetIsAuto(bool _IsAuto)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.ISAUTO = _IsAuto;
            }
        }

        public virtual void SetWithServer0(bool _Withserver0)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.SERVER0 = _Withserver0;
            }
        }

        /// <summary>
        /// FORM must be true for LoadDefaultValuesNOT, LoadListURLNotifications and DownLoadURLsNOT
        /// to start work, and for messages to reach OnCallback.
        /// </summary>
        public virtual void SetWithForm(bool _WithForm)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.FORM = _WithForm;
            }
        }

        /// <summary>
        /// Creates the list on first use, so callers never need to check it for null.
        /// </summary>
        public virtual void AddError(String _error)
        {


            if (ErrorList == null)
            {
                ErrorList = new List<String>();
            }

            ErrorList.Add(_error);
        }

        /// <summary>
        /// Ends a failed run: it disconnects from ServerZero when a client exists, hides the
        /// loading indicator, and then sends SHOWERROR with all errors joined without a separator.
        /// For example, ["LoadListURL:timeout", "x"] becomes "LoadListURL:timeoutx". The list is
        /// created first so String.Concat always receives a list.
        /// </summary>
        public virtual void StopByError()
        {
            if (ErrorList == null)
            {
                ErrorList = new List<String>();
            }

            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }

            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWERROR", MssgGral = String.Concat(ErrorList) });
        }

        /// <summary>
        /// Successful end with a message: same disconnect and HIDELOADING as StopByError, followed
        /// by SHOWMSSG carrying _mssg.
        /// </summary>
        public virtual void Finish(string _mssg)
        {

            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }

            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWMSSG", MssgGral = _mssg });
        }

        /// <summary>
        /// Successful end without a message: only disconnects and hides the loading indicator.
        /// </summary>
        public virtual void Finish()
        {

            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }

            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
        }

        /// <summary>
        /// Resetea el contador de errores
        /// </summary>
        public virtual void ResetError()
        {
            //Limpia el control de errores
            if (ErrorList != null && ErrorList.Count > 0)
            {
                // HasError is reset only when the list had entries; with a null or empty list it
                // keeps its value.
                ErrorList = new List<String>();
                HasError = false;
            }
        }
        #endregion CLASES

        #region VERIFICACIÓN
        public virtual void ValidateGeneralArticulo69BNOT_ByList(CLS_Enums_Info.OriginType Origen,
                                                                CLS_Enums_Info.VerificationType TipoVerificacion,
                                                                CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV,
                                                                CLS_Enums_Info.InvoicesModule InvoiceModule)
        {

            // Opens a connection on ConnectionString and creates the helper objects and an empty
            // table. A failure to open goes to StopByError.
            CLS_DownloadBL downbl = new CLS_DownloadBL(IDProcess_SZ);
            CLS_VerificationBAL verbal = new CLS_VerificationBAL();
            // The connection is opened inside the try, so a failure to open it reaches StopByError.
            SqlConnection Connection = new SqlConnection(ConnectionString);
            try
            {
                Connection.Open();

                DataTable result = new DataTable();
            }
            catch (Exception)
            {

                StopByError();
            }
            finally
            {
                Connection.Close();
                // Runs after Close whether Open succeeded or not, so the UI always receives the
                // current BitacoraId, which this method does not change.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "IDBITACORA", IntValue = this.BitacoraId });
            }
        }
        #endregion VERIFICACIÓN

        #region CARGAR PANTALLA NOTIFICACIONES 69B
        /// <summary>
        /// Starts LoadDefaultValuesNOT69B on a background thread only when FORM is on; without a
        /// form nothing is loaded. ResetError runs in both cases.
        /// </summary>
        public virtual void LoadDefaultValuesNOT(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.ArticleType CurrentArticle)
        {

            if (LorvavexProcess != null && LorvavexProcess.FORM == true)
            {
                callback.RunMethod(new Thread(() =>
                {
                    LoadDefaultValuesNOT69B(Origen, CurrentArticle);
                }));
            }

            ResetError();
        }
        /// <summary>
        /// Worker for LoadDefaultValuesNOT. It disposes the previous dtResultNotifGeneral, loads
        /// the general result for all origins, and sends it to the grid as LOADONGRIDNOT. For
        /// article c68 no query runs and only HIDELOADING is sent.
        /// </summary>
        public virtual void LoadDefaultValuesNOT69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.ArticleType CurrentArticle)
        {
            SqlConnection Connection = new SqlConnection(ConnectionString);
            try
            {
                Connection.Open();
                Boolean _result = true;

                if (dtResultNotifGeneral != null)
                {
                    dtResultNotifGeneral.Dispose();
                }

                dtResultNotifGeneral = new DataTable();

                if (CurrentArticle != CLS_Enums_Info.ArticleType.c68)
                {
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo datos verificados de Notificaciones 69B", MssgGral = "Por favor espere..." });
                    dtResultNotifGeneral = LoadGridNOTGeneralA69B(CLS_Enums_Info.OriginType.Todos, CLS_Enums_Info.LoadType.CargarGrid, ref _result, ref Connection);

                    // A false flag means LoadGridNOTGeneralA69B has already recorded the cause
                    // through AddError; the bare exception only routes control to the catch and
                    // StopByError.
                    if (!_result)
                    {
                        throw new Exception();
                    }
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDNOT", TableValue = dtResultNotifGeneral });
                }

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
            catch (Exception)
            {
                // Close is called again in finally; SqlConnection.Close has no effect on an
                // already closed connection.
                Connection.Close();
                StopByError();
            }
            finally
            {
                Connection.Close();
            }
        }

        #endregion CARGAR PANTALLA NOTIFICACIONES 69B

        #region VERIFICAR, HISTORICO Y SAVE XML RESULTADO NOTIFICACIONES
        /// <summary>
        /// Metodo que se utiliza para ejecutar la primera carga de resultado del Notificaciones 69B General.
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="Verificar"></param>
        /// <param name="_result"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public System.Data.DataTable LoadGridNOTGeneralA69B(CLS_Enums_Info.OriginType Origen,
                                                            CLS_Enums_Info.LoadType Verificar,
                                                            ref Boolean _result,
                                                            ref SqlConnection Connection)
        {

            // Does not throw. On success it sets _result true and returns the BAL table. On
            // failure it sets _result false, adds the message prefixed with the method name to
            // ErrorList, and returns null, so callers must check _result before using the table.
            // This method does not open or close the connection it passes on.
            try
            {
                CLS_RFCNotificaciones69BBAL ofBAL = new CLS_RFCNotificaciones69BBAL();
                var result = ofBAL.LoadGridNOTGeneralA69B(Origen, Verificar, Connection);


                _result = true;

                return result;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(String.Format("LoadGridNOTGeneralA69B:{0}", ex.Message));

                return null;

            }
        }

        public DataTable LoadGridNOTIndividualA69B(CLS_Enums_Info.OriginType Origen,
                                                    CLS_Enums_Info.LoadType Verificar,
                                                    ref Boolean _result,
                                                    ref SqlConnection Connection)
        {
            // Same contract as LoadGridNOTGeneralA69B, applied to the individual result.
            try
            {
                CLS_RFCNotificaciones69BBAL ofBAL = new CLS_RFCNotificaciones69BBAL();
                var result = ofBAL.LoadGridNOTIndividualA69B(Origen, Verificar, Connection);
                _result = true;
                return result;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(String.Format("LoadGridNOTIndividualA69B:{0}", ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Metodo para ejecutar la verificación de notificaciones 69B por lista de archivos o por listado de rfc's
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="TipoVerificacion"></param>
        /// <param name="_result"></param>
        /// <param name="Connection"></param>
        /// <param name="IdB">Id de la Bitacora</param>
        /// <param name="OrigenVerificacion">Origen de la verificación (SAIA CORE, OPENSAIA, BLACKLISTS)</param>
        /// <param name="ClaveVerificacion">RFC's en el que se verificaran (respaldo para OpenSaia)</param>

        public void ValidateGeneralNOT69B_ByList(CLS_Enums_Info.OriginType Origen,
                                                CLS_Enums_Info.VerificationType TipoVerificacion,
                                                ref Boolean _result, ref SqlConnection Connection,
                                                int IdB,
                                                CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV,
                                                CLS_Enums_Info.InvoicesModule InvoiceModule,
                                                CLS_Enums_Info.OriginVerification OrigenVerificacion,
                                                String ClaveVerificacion)
        {
            // Passes every argument to CLS_VerificationNotificationsBAL unchanged, including the
            // connection by ref. An exception becomes _result false plus an ErrorList entry, and
            // the caller decides whether to stop.
            try
            {
                VerificacionBAL.ValidateGeneralNOT69B_ByList(Origen, TipoVerificacion,
                                                            ref Connection, IdB, SaveInvoiceV, InvoiceModule,
                                                            OrigenVerificacion, ClaveVerificacion);
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(String.Format("ValidateGeneralNOT69B_ByList:{0}", ex.Message));
            }
        }

        /// <summary>
        ///  Metodo para ejecutar la verificación de notificaciones 69B por lista de archivos o por listadoi de rfc's
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="_RFCs"></param>
        /// <param name="TipoVerificacion"></param>
        /// <param name="_result"></param>
        /// <param name="Connection"></param>
        /// <param name="IdB">Id de la Bitacora</param>
        /// <param name="OrigenVerificacion">Origen de la verificación (SAIA CORE, OPENSAIA, BLACKLISTS)</param>
        /// <param name="ClaveVerificacion">RFC's en el que se verificaran (respaldo para OpenSaia)</param>

        public void ValidateIndividualNOT69B(CLS_Enums_Info.OriginType Origen,
                                            String _RFCs,
                                            CLS_Enums_Info.VerificationType TipoVerificacion,
                                            ref Boolean _result, ref SqlConnection Connection,
                                            int IdB,
                                            CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV,
                                            CLS_Enums_Info.InvoicesModule InvoiceModule,
                                            CLS_Enums_Info.OriginVerification OrigenVerificacion,
                                            String ClaveVerificacion)
        {
            // Same wrapper for a verification limited to _RFCs.
            try
            {
                VerificacionBAL.ValidateIndividualNOT69B(Origen, _RFCs, TipoVerificacion,
                                                        ref Connection, IdB, SaveInvoiceV, InvoiceModule,
                                                        OrigenVerificacion, ClaveVerificacion);
                _result = true;

            }
            catch (Exception ex)
            {
                _result = false;
                AddError(String.Format("ValidateIndividualNOT69B:{0}", ex.Message));
            }
        }


        #endregion VERIFICAR, HISTORIXO Y SAVE XML RESULTADO NOTIFICACIONES

        #region CONTROL VERIFICACION ARCHIVOS
        public virtual void LoadListURLNotifications()
        {
            // Queues LoadListURL on a background thread only when FORM is on.
            if (LorvavexProcess != null && LorvavexProcess.FORM == true)
            {

                callback.RunMethod(new Thread(() => LoadListURL()));
            }

            ResetError();
        }

        public virtual void DownLoadURLsNOT(GridCheckBoxRowSelector TempGridCheckMark, string DownloadDirectory)
        {
            // Queues the download of the rows selected in TempGridCheckMark into
            // DownloadDirectory, again only with FORM on; the grid object is then read from the
            // worker thread.
            if (LorvavexProcess != null && LorvavexProcess.FORM == true)
            {
                callback.RunMethod(new Thread(() => DownLoadURLs(TempGridCheckMark, DownloadDirectory)));
            }
            ResetError();
        }
        #endregion CONTROL VERIFICACION ARCHIVOS

        #region VERIFICACION ARCHIVOS (facturas, oficios)
        /// <summary>
        /// Método para llenar el Grid de la pestaña Verificar de Notificaciones 69B
        /// </summary>
        public virtual void LoadListURL()
        {
            try
            {
                // Clears the error state of a previous run so StopByError shows only this run's
                // messages, and sets step 1 for ServerZero.
                HasError = false;
                if (ErrorList != null) ErrorList.Clear();
                DescripcionPaso = "Cargando Lista de URLs.";
                NumeroPaso = "1";
                bool _result = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Cargando URLs de descarga sitio oficial.", MssgGral = "Por favor espere..." });
                DataTable _dtResult = LoadListURL(ref _result);

                // On failure the message is already in ErrorList, and throwing sets HasError so
                // finally calls StopByError. On success Finish is not called, so the ServerZero
                // client stays connected.
                if (!_result)
                {
                    throw new Exception();
                }

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDOFICIAL", TableValue = _dtResult });
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
            catch (Exception)
            {
                HasError = true;
            }
            finally
            {
                if (HasError)
                {
                    StopByError();
                }
            }
        }

        /// <summary>
        /// Ejecuta el procedimiento almacenado
        /// </summary>
        /// <returns></returns>
        public virtual DataTable LoadListURL(ref bool _result)
        {
            DataTable Connection = new DataTable();
            // Same contract as the other loaders: returns the GetListURL table with _result true,
            // or null with _result false and an ErrorList entry.
            try
            {
                CLS_RFCNotificaciones69BBAL ofBAL = new CLS_RFCNotificaciones69BBAL();
                var result = ofBAL.GetListURL();
                _result = true;
                return result;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(String.Format("LoadListURL:{0}", ex.Message));
                return null;
            }
        }

        #endregion VERIFICACION ARCHIVOS (facturas, oficios)

        #region DESCARGAR ARCHIVOS OFICIO
        /// <summary>
        /// Método para la Descarga de archivos Oficio en la pestaña Archivos Documento Notificaciones 69B
        /// </summary>
        public virtual void DownLoadURLs(GridCheckBoxRowSelector TempGridCheckMark, string DownloadDirectory)
        {
            try
            {
                // Ends with Finish and a success message when every download succeeds, or with
                // StopByError otherwise; either way ServerZero is disconnected and the loading
                // indicator is hidden.
                HasError = false;
                if (ErrorList != null) ErrorList.Clear();
                DescripcionPaso = "Descargar Lista de URLs Oficios.";
                NumeroPaso = "1";

                Boolean _result = true;

                DownLoadURLs(TempGridCheckMark, DownloadDirectory, ref _result);

                if (!_result)
                {
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                HasError = true;
            }
            finally
            {
                if (HasError)
                {
                    StopByError();
                }

                else
                {
                    Finish("Proceso finalizado correctamente");
                }
            }
        }

        /// <summary>
        /// Descarga los archivos de las filas seleccionadas en el directorio indicado
        /// </summary>
        public virtual void DownLoadURLs(GridCheckBoxRowSelector TempGridCheckMark, string DownloadDirectory, ref bool _result)
        {

            // Stops at the first failing row: earlier files stay downloaded, later ones are
            // skipped, and the error is recorded.
            try
            {
                CLS_RFCNotificaciones69BBAL ofBAL = new CLS_RFCNotificaciones69BBAL();
                // The progress text uses the count taken here, while the loop condition rereads
                // SelectedCount on each pass.
                var TotalSelected = TempGridCheckMark.SelectedCount;
                for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                {
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = $"Descargando {i + 1} de {TotalSelected}", MssgGral = "Por favor espere..." });
                    string[] arrDownLoad;
                    // Each selected row must be a DataRowView with URL_doc and NUM_OFICIO columns.
                    // Any other row type throws, which ends the loop through the catch.
                    var linkURL = (TempGridCheckMark.GetSelectedRow(i) as DataRowView)["URL_doc"].ToString();
                    var crefType = (TempGridCheckMark.GetSelectedRow(i) as DataRowView)["NUM_OFICIO"].ToString();
                    // The file name is the text after the last '/'; for example,
                    // "files/oficios/ofi_01.pdf" gives "ofi_01.pdf". Split always yields at least
                    // one element, so a URL with no '/' is used whole as the name.
                    arrDownLoad = linkURL.Split('/');
                    if (arrDownLoad.Length > 0)
                    {
                        var fileName = arrDownLoad[arrDownLoad.Length - 1].ToString();

                        ofBAL.DownLoadURLs(DownloadDirectory, linkURL, fileName);
                    }

                }

                _result = true;

            }
            catch (Exception ex)
            {
                _result = false;
                AddError(String.Format("DownLoadURLs:{0}", ex.Message));
            }
        }
        #endregion DESCARGAR ARCHIVOS OFICIO

        #region CALLBACK
        /// <summary>
        /// Relays background messages to OnCallback unless they are tagged CONTROLARDESDEAQUI, and
        /// only while FORM is on. With FORM off, all progress, grid and error messages are dropped.
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            if (e.Response.StepCustom != "CONTROLARDESDEAQUI")
            {
                if (LorvavexProcess != null && LorvavexProcess.FORM)
                {
                    OnCallback.Invoke(this, e.Response);
                }
            }
        }
        #endregion CALLBACK

        #region SERVER0
        #region CLIENT EVENTS

        /// <summary>
        /// A failed connection is recorded as an error and ends the run through StopByError.
        /// </summary>
        private void Client_OnServerZeroConnection(CLS_ServerZeroClient.ConnectionStatus e)
        {
            if (!e.IsConnected)
            {
                AddError("No se pudo conectar con ServerZero");
                StopByError();
            }
        }

        /// <summary>
        /// Answers each request with a response carrying its Id. Step reports the current step; for
        /// example, during LoadListURL, Description is "1: Cargando Lista de URLs." and Data is
        /// "1". Start, Cancel and Close are only acknowledged and change no process state, and an
        /// unlisted type is sent with the response's default values.
        /// </summary>
        private void Client_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {
            CLS_ServerZeroClient.Response r = new CLS_ServerZeroClient.Response(e.Id);

            switch (e.ResquestType)
            {
                case CLS_ServerZeroClient.eRequestType.Step:
                    r.OK = true;
                    r.Description = NumeroPaso + ": " + DescripcionPaso;
                    r.Data = NumeroPaso;
                    break;
                case CLS_ServerZeroClient.eRequestType.Start:
                    r.OK = true;
                    r.Description = "Proceso iniciado por ServerZero";
                    break;
                case CLS_ServerZeroClient.eRequestType.Cancel:
                    r.OK = true;
                    r.Description = "Proceso cancelado por ServerZero";
                    break;
                case CLS_ServerZeroClient.eRequestType.Close:
                    r.OK = true;
                    r.Description = "Cerrado por ServerZero";
                    break;
            }

            // Stamped in UTC just before sending, after whichever case of the switch ran.
            r.ResponseDate = DateTime.UtcNow;
            S0Client.SendResponse(r);
        }

        #endregion CLIENT EVENTS
        #endregion SERVER0

        #endregion METHODS
    }
}
