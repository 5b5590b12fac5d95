/*
 * Runs the DOF article 69B blacklist work for a form: it loads the verified-RFC grid, lists the
 * official notice URLs, downloads the selected notice files and opens them in a browser. Each
 * public entry point either runs directly or is wrapped by a method that starts it on a new Thread
 * through callback.RunMethod, and only when LorvavexProcess.FORM is true. Progress and results
 * leave as CLS_BackgroundResponseInfo messages keyed by StepCustom, such as SHOWLOADING,
 * LOADONGRIDDOF, HIDELOADING, SHOWERROR or SHOWMSSG. Callback_GralCallBack forwards these messages
 * to OnCallback. Failures are collected in ErrorList and reported once by StopByError. When the
 * process is bound to ServerZero, a client answers status requests using NumeroPaso and
 * DescripcionPaso.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Download;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;


using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using System.Threading;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    /// <summary>
    /// The constructors must run GetProcess or SetProcess first, then SetThread, then
    /// ConnectToServer0. The connection failure path calls StopByError, which fires through
    /// callback, so callback has to exist before a connection is attempted.
    /// </summary>
    public class CLS_VerificationDOFBL
    {
        /// <summary>
        /// Signature of OnCallback. The form receives the same CLS_BackgroundResponseInfo that the
        /// background step fired.
        /// </summary>
        public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);
        /// <summary>
        /// Evento que actualiza el formulario que lanzó el proceso
        /// </summary>
        public event Callback OnCallback;
        /// <summary>
        /// Hilo que controla el progreso
        /// </summary>
        protected CLS_BackgroundCallBack callback;

        /// <summary>
        /// Información del proceso
        /// </summary>
        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }

        /// <summary>
        /// Cliente de ServerZero
        /// </summary>
        public virtual CLS_ServerZeroClient S0Client { get; set; }
        /// <summary>
        /// Lista de errores
        /// </summary>
        public List<String> ErrorList { get; set; }

        public CLS_ConfiguracionLNInfo ConfigLNInfo;
        public CLS_ConfiguracionLNBAL ConfigLN = new CLS_ConfiguracionLNBAL();

        /// <summary>
        /// Holds the connection string that every method here uses to open its own SqlConnection.
        /// </summary>
        public CLS_VerificationDOFDAL VerificationDAL = new CLS_VerificationDOFDAL();
        /// <summary>
        /// Pass-through to VerificationDAL. It must be set before LoadDefaultValuesDOF69B or
        /// ValidateGeneralArticulo69BDOF_ByList runs, because both build a SqlConnection from it.
        /// </summary>
        public String ConnectionString
        {
            get { return VerificationDAL.ConnectionString; }
            set { VerificationDAL.ConnectionString = value; }
        }
        public CLS_Enums_Info.VerificationType VerifyType { get; set; }
        public CLS_Enums_Info.ArticleType ArtType { get; set; }
        public CLS_Enums_Info.OriginType OriginType { get; set; }
        public CLS_Enums_Info.GeneralOrIndividual StyleType { get; set; }
        public String RFCs { get; set; }
        public bool AutoSend { get; set; }
        public DataTable dtResultGeneral { get; set; }
        public DataTable dtResultIndividual { get; set; }
        public enum ListType
        {
            Art69,
            Art69B
        }
        public int BitacoraId { get; set; }
        public string strResult { get; set; }
        public string PathLORVAVEX { get; set; }
        public CLS_Enums_Info.InvoicesModule InvoiceMod { get; set; }

        public CLS_Enums_Info.SaveInvoiceTotals SaveInvoice { get; set; }

        /// <summary>
        /// Replaced by each run of LoadDefaultValuesDOF69B, which disposes the previous table
        /// before loading a new one.
        /// </summary>
        public DataTable dtResultDOFGeneral { get; set; }
        public DataTable dtResultDOFIndividual { get; set; }
        public DataTable dtResultNotifGeneral { get; set; }
        public DataTable dtResultNotifIndividual { get; set; }

        public CLS_Enums_Info.OriginVerification OriginVer { get; set; }

        /// <summary>
        /// Target of ValidateGeneralDOF69B_ByList and ValidateIndividualDOF69B, which only wrap its
        /// methods with error capture.
        /// </summary>
        private CLS_VerificationDOFBAL VerificacionBAL = new CLS_VerificationDOFBAL();

        /// <summary>
        /// Shared by LoadListURL, DownLoadURLs and VerOficios. Each one resets it at its start and
        /// reads it in its finally block to choose between StopByError and the success path.
        /// </summary>
        bool HasError = false;
        /// <summary>
        /// Número del paso
        /// </summary>
        public String NumeroPaso = String.Empty;

        /// <summary>
        /// Descripción del paso
        /// </summary>
        public String DescripcionPaso = String.Empty;

        /// <summary>
        /// Nombre del proceso
        /// </summary>
        public String ProcessName = String.Empty;

        public DataSet DsConcentrado = new DataSet();

        public DataSet DsFacturas = new DataSet();

        public DataTable DT_Result_Concentrado = new DataTable();
        public DataTable DT_Result = new DataTable();

        public DataTable DT_Result_ConcentradoBitacora = new DataTable();
        public DataTable DT_Result_Bitacora = new DataTable();
        public DataTable dtConcentrado;

        /// <summary>
        /// Empty for the parameterless constructor and the IDProcess value for the second one. The
        /// third constructor does not assign it, so it keeps null there.
        /// ValidateGeneralArticulo69BDOF_ByList hands this value to CLS_DownloadBL.
        /// </summary>
        public String IDProcess_SZ;
        #region Constructors
        /// <summary>
        /// Constructor para lanzarlo de manera local y no con el server0
        /// </summary>
        public CLS_VerificationDOFBL()
        {
            // With an empty id, GetProcess builds a process with SERVER0 false, so the
            // ConnectToServer0 call below does nothing.
            GetProcess("");
            SetThread();
            ConnectToServer0();
            // Assigned after the connection attempt. Nothing in ConnectToServer0 reads it.
            IDProcess_SZ = "";
        }
        /// <summary>
        /// Constructor para lanzarlo con el server0
        /// </summary>
        /// <param name="IDProcess"></param>
        public CLS_VerificationDOFBL(string IDProcess)
        {
            // A non-empty IDProcess makes GetProcess set SERVER0 to true, so ConnectToServer0
            // below opens the ServerZero client.
            GetProcess(IDProcess);
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = IDProcess;
        }

        /// <summary>
        /// Constructor asignando manualmente la clase con la info del procesoen Lorvavex 
        /// </summary>
        /// <param name="_LorvavexProcess"></param>
        /// <param name="IDProcess"></param>
        public CLS_VerificationDOFBL(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            // A non-empty IDProcess overrides the given PROCESSID and forces SERVER0 to true
            // before ConnectToServer0 checks it.
            SetProcess(_LorvavexProcess, IDProcess);
            SetThread();
            ConnectToServer0();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Si el proceso está atado al server0 nos conectamos al mismo
        /// </summary>
        public virtual void ConnectToServer0()
        {
            try
            {
                // Nothing happens unless SERVER0 is true. S0Client therefore stays null for local
                // runs, and Finish and StopByError test it for null before disconnecting.
                if (LorvavexProcess != null && LorvavexProcess.SERVER0)
                {
                    // The ServerZero client identifies itself with the process id, module, name
                    // and description taken from LorvavexProcess.
                    CLS_ServerZeroClient.Client_Info client = new CLS_ServerZeroClient.Client_Info()
                    {
                        Id = LorvavexProcess.PROCESSID,
                        Module = LorvavexProcess.MODULE,
                        Name = LorvavexProcess.NAME,
                        Description = LorvavexProcess.DESCRIPTION,
                    };
                    S0Client = new CLS_ServerZeroClient(client);
                    // Handlers are attached before Connect so that a connection status or request
                    // raised during the connect is not missed.
                    S0Client.OnServerZeroConnection += Client_OnServerZeroConnection;
                    S0Client.OnResquest += Client_OnResquest;
                    // The final argument, 1000, is passed as given to the client's Connect
                    // together with the host and port held in LorvavexProcess.
                    S0Client.Connect(LorvavexProcess.SERVER0IP, LorvavexProcess.SERVER0PORT, 1000);
                }
            }
            catch (Exception ex)
            {
                AddError(string.Format("ConnectToServer0:{0}", ex.Message));
                StopByError();
            }
        }

        /// <summary>
        /// Builds default process info only when none exists yet. An empty IDProcess gives a
        /// built-in PROCESSID and SERVER0 false. For example, IDProcess "abc" gives PROCESSID "abc"
        /// and SERVER0 true. MODULE, NAME, DESCRIPTION, ISAUTO, FORM and the ServerZero host and
        /// port are fixed values.
        /// </summary>
        public virtual void GetProcess(string IDProcess)
        {
            try
            {
                if (LorvavexProcess == null)
                {
                    CLS_LorvavexProcess_BAL LorvavexProcessBAL = new CLS_LorvavexProcess_BAL();
                    LorvavexProcess = new CLS_LorvavexProcess_Info()
                    {
                        Id = 1,
                        PROCESSID = string.IsNullOrEmpty(IDProcess) ? "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB" : IDProcess,
                        MODULE = "ListasNegras",
                        NAME = "DescargaListas",
                        DESCRIPTION = "Verificacion listas negras DOF 69B desde el servidor de Lorvavex",
                        ISAUTO = true,
                        SERVER0 = string.IsNullOrEmpty(IDProcess) ? false : true,
                        FORM = false,
                        SERVER0IP = "localhost",
                        SERVER0PORT = 3578,
                    };
                }
            }
            catch (Exception ex)
            {
                AddError(string.Format("GetProcess:{0}", ex.Message));
                StopByError();
            }
        }
        /// <summary>
        /// Método para asignar los valores del proceso desde afuera
        /// </summary>
        /// <param name="_LorvavexProcess"></param>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            // Copies field by field into this instance's own LorvavexProcess rather than keeping
            // the caller's object. A null source leaves an empty CLS_LorvavexProcess_Info in
            // place.
            if (LorvavexProcess == null) LorvavexProcess = new CLS_LorvavexProcess_Info();
            if (_LorvavexProcess != null)
            {
                LorvavexProcess.Id = _LorvavexProcess.Id;
                // An empty IDProcess keeps the source's PROCESSID and SERVER0. A non-empty one
                // replaces PROCESSID and forces SERVER0 to true.
                LorvavexProcess.PROCESSID = string.IsNullOrEmpty(IDProcess) ? _LorvavexProcess.PROCESSID : IDProcess;
                LorvavexProcess.MODULE = _LorvavexProcess.MODULE;
                LorvavexProcess.NAME = _LorvavexProcess.NAME;
                LorvavexProcess.DESCRIPTION = _LorvavexProcess.DESCRIPTION;
                LorvavexProcess.ISAUTO = _LorvavexProcess.ISAUTO;
                LorvavexProcess.SERVER0 = string.IsNullOrEmpty(IDProcess) ? _LorvavexProcess.SERVER0 : true;
                LorvavexProcess.FORM = _LorvavexProcess.FORM;
                LorvavexProcess.SERVER0IP = _LorvavexProcess.SERVER0IP;
                LorvavexProcess.SERVER0PORT = _LorvavexProcess.SERVER0PORT;
            }
        }

        /// <summary>
        /// Same copy as the other overload, but every field, including PROCESSID and SERVER0, is
        /// taken from the source unchanged.
        /// </summary>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess)
        {
            if (LorvavexProcess == null) LorvavexProcess = new CLS_LorvavexProcess_Info();
            if (_LorvavexProcess != null)
            {
                LorvavexProcess.Id = _LorvavexProcess.Id;
                LorvavexProcess.PROCESSID = _LorvavexProcess.PROCESSID;
                LorvavexProcess.MODULE = _LorvavexProcess.MODULE;
                LorvavexProcess.NAME = _LorvavexProcess.NAME;
                LorvavexProcess.DESCRIPTION = _LorvavexProcess.DESCRIPTION;
                LorvavexProcess.ISAUTO = _LorvavexProcess.ISAUTO;
                LorvavexProcess.SERVER0 = _LorvavexProcess.SERVER0;
                LorvavexProcess.FORM = _LorvavexProcess.FORM;
                LorvavexProcess.SERVER0IP = _LorvavexProcess.SERVER0IP;
                LorvavexProcess.SERVER0PORT = _LorvavexProcess.SERVER0PORT;
            }
        }


        /// <summary>
        /// Método para inicializar el thread
        /// </summary>
        public virtual void SetThread()
        {
            // Each call creates a new CLS_BackgroundCallBack. A handler attached to an earlier
            // instance no longer receives the events this class fires.
            callback = new CLS_BackgroundCallBack();
            callback.GralCallBack += new EventHandler<CLS_BackgroundResponse>(Callback_GralCallBack);
        }
        /// <summary>
        /// Si se asigna True, el proceso no pregunta (MessageBox.Show) en algún paso.
        /// </summary>
        /// <param name="_IsAuto"></param>
        public virtual void SetIsAuto(bool _IsAuto)
        {
            // These setters are ignored while LorvavexProcess is null.
            if (LorvavexProcess != null)
            {
                LorvavexProcess.ISAUTO = _IsAuto;
            }
        }

        /// <summary>
        /// Si el parámetro es True, se conecta a Server0 para actualizar el progreso, y acepta cancelar el proceso forzado por el server0
        /// </summary>
        /// <param name="_Withserver0"></param>
        public virtual void SetWithServer0(bool _Withserver0)
        {
            // Changing this after construction does not connect or disconnect by itself. It
            // changes whether Finish and StopByError call Disconnect, unless ConnectToServer0 is
            // called again.
            if (LorvavexProcess != null)
            {
                LorvavexProcess.SERVER0 = _Withserver0;
            }
        }
        /// <summary>
        /// Si el parámetro es False, no actualiza el formulario que lanzó el proceso.
        /// </summary>
        /// <param name="_WithForm"></param>
        public virtual void SetWithForm(bool _WithForm)
        {
            if (LorvavexProcess != null)
            {
                // With FORM false, the ...DOF wrapper methods start no thread and
                // Callback_GralCallBack stops raising OnCallback.
                LorvavexProcess.FORM = _WithForm;
            }
        }
        /// <summary>
        /// Guarda un error en la lista de errores
        /// </summary>
        /// <param name="_error"></param>
        public virtual void AddError(string _error)
        {
            // The list is created on first use, so callers may find ErrorList null until an error
            // is added.
            if (ErrorList == null) ErrorList = new List<string>();
            ErrorList.Add(_error);
        }
        /// <summary>
        /// Cierra el proceso por error, actualiza el progreso, cierra la conexión con el server0 y si es que hay, actualiza el formulario que lo lanzó.
        /// </summary>
        public virtual void StopByError()
        {
            //Agregué esto porque cuando el clienteSZ no estaba inicializado marcaba error
            if (ErrorList == null) ErrorList = new List<string>();
            // The server connection is closed only while SERVER0 is still true, and S0Client is
            // only created when LorvavexProcess is not null.
            if (S0Client != null && LorvavexProcess.SERVER0) S0Client.Disconnect();
            // The loading indicator is hidden first, then every collected error is sent in one
            // SHOWERROR message. The messages are joined with no separator, so "A:x" and "B:y"
            // arrive as "A:xB:y".
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWERROR", MssgGral = string.Join("", ErrorList) });
        }
        /// <summary>
        /// Cierra el proceso después de terminar, pero indica el mensaje
        /// </summary>
        /// <param name="_mssg"></param>
        public virtual void Finish(string _mssg)
        {
            // Same shutdown as StopByError, but it ends with a SHOWMSSG carrying the given text
            // instead of the error list.
            if (S0Client != null && LorvavexProcess.SERVER0) S0Client.Disconnect();
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWMSSG", MssgGral = _mssg });
        }
        /// <summary>
        /// Cierra el proceso después de terminar
        /// </summary>
        public virtual void Finish()
        {
            // Hides the loading indicator and disconnects from ServerZero, with no message for the
            // form.
            if (S0Client != null && LorvavexProcess.SERVER0) S0Client.Disconnect();
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
        }

        /// <summary>
        /// Opens and closes a connection built from ConnectionString. A failure to open is reported
        /// through StopByError. CLS_DownloadBL receives IDProcess_SZ.
        /// </summary>
        public virtual void ValidateGeneralArticulo69BDOF_ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            CLS_DownloadBL download = new CLS_DownloadBL(IDProcess_SZ);
            CLS_VerificationBAL BAL = new CLS_VerificationBAL();
            var sqlCon = new SqlConnection(ConnectionString);
            try
            {
                sqlCon.Open();
            }
            catch (Exception)
            {
                StopByError();
            }
            finally
            {
                sqlCon.Close();
                // Runs in finally, so IDBITACORA with the current BitacoraId is fired whether or
                // not the connection opened.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "IDBITACORA", IntValue = BitacoraId });
            }
        }

        /// <summary>
        /// Llenar la grilla de general de RFCs
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="CurrentArticle"></param>
        public virtual void LoadDefaultValuesDOF(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.ArticleType CurrentArticle)
        {
            // Does nothing when LorvavexProcess is null or FORM is false. Otherwise
            // LoadDefaultValuesDOF69B runs on a new thread started by callback.RunMethod.
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM) callback.RunMethod(new Thread(() => LoadDefaultValuesDOF69B(Origen, CurrentArticle)));
            }
        }

        /// <summary>
        /// Worker for LoadDefaultValuesDOF. It owns one SqlConnection for the whole load and closes
        /// it in finally. Any failure is turned into StopByError, whose message comes from the
        /// entries the helpers added to ErrorList.
        /// </summary>
        public virtual void LoadDefaultValuesDOF69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.ArticleType CurrentArticle)
        {
            var sqlCon = new SqlConnection(ConnectionString);
            try
            {
                sqlCon.Open();
                bool _result = true;
                // The previous general table is disposed and replaced by an empty one before
                // loading. For Articulo69 the table stays empty and only HIDELOADING is fired.
                if (dtResultDOFGeneral != null) dtResultDOFGeneral.Dispose();
                dtResultDOFGeneral = new DataTable();
                if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                {
                }
                else
                {
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo datos verificados del DOF 69B", MssgGral = "Por favor espere..." });
                    dtResultDOFGeneral = LoadGridDOFGeneralA69B(CLS_Enums_Info.OriginType.Todos, CLS_Enums_Info.LoadType.CargarGrid, ref _result, ref sqlCon);
                    // The helper has already recorded the error text. This bare exception only
                    // routes control into the catch block, which calls StopByError.
                    if (!_result) throw new Exception();
                    // The grid is sent before HIDELOADING, so the form receives the data while the
                    // loading indicator is still up.
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDDOF", TableValue = dtResultDOFGeneral });
                }
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
            catch (Exception)
            {
                sqlCon.Close();
                StopByError();
            }
            finally
            {
                sqlCon.Close();
            }
        }

        /// <summary>
        /// Obtener la informacion del General69B, cuando se carga por demanda
        /// </summary>
        public DataTable LoadGridDOFGeneralA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, ref bool _result, ref SqlConnection Connection)
        {
            // Follows the ref-bool pattern used throughout the class. On success it returns the
            // table and sets _result true. On any exception it returns null, sets _result false
            // and records "LoadGridDOFGeneralA69B:" plus the exception message.
            try
            {
                DataTable dtResult;
                CLS_RFCDOF69BBAL DOF69BBAL = new CLS_RFCDOF69BBAL();

                // The connection is passed as received; the caller opens it beforehand and remains
                // its owner.
                dtResult = DOF69BBAL.LoadGridDOFGeneralA69B(Origen, Verificar, Connection);
                _result = true;
                return dtResult;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("LoadGridDOFGeneralA69B:{0}", ex.Message));
                return null;
            }
            
        }

        /// <summary>
        /// Obtener la informacion del Individual69B, cuando se carga por demanda
        /// </summary>
        public DataTable LoadGridDOFIndividualA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, ref bool _result, ref SqlConnection Connection)
        {
            // Same pattern as LoadGridDOFGeneralA69B, for the individual grid. It returns null
            // with _result false on failure.
            try
            {
                DataTable dtResult;
                CLS_RFCDOF69BBAL DOF69BBAL = new CLS_RFCDOF69BBAL();

                dtResult = DOF69BBAL.LoadGridDOFIndividualA69B(Origen, Verificar, Connection);
                _result = true;
                return dtResult;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("LoadGridDOFIndividualA69B:{0}", ex.Message));
                return null;
            }
            
        }

        /// <summary>
        /// Delegates to VerificacionBAL. Connection is passed by ref so the BAL call can replace it
        /// and the caller will see the replacement.
        /// </summary>
        public void ValidateGeneralDOF69B_ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, ref bool _result, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OrigenVerificacion, String ClaveVerificacion)
        {
            try
            {
                VerificacionBAL.ValidateGeneralDOF69B_ByList(Origen, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OrigenVerificacion, ClaveVerificacion);
                _result = true;
            }
            catch (Exception ex)
            {
                // The exception is not rethrown. Callers must check _result, and the text waits in
                // ErrorList until StopByError reports it.
                _result = false;
                AddError(string.Format("ValidateGeneralDOF69B_ByList:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Individual-RFC variant of ValidateGeneralDOF69B_ByList. _RFCs is passed through
        /// unchanged to VerificacionBAL, with the same error capture.
        /// </summary>
        public void ValidateIndividualDOF69B(CLS_Enums_Info.OriginType Origen, String _RFCs, CLS_Enums_Info.VerificationType TipoVerificacion, ref bool _result, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OrigenVerificacion, String ClaveVerificacion)
        {
            try
            {
                VerificacionBAL.ValidateIndividualDOF69B(Origen, _RFCs, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OrigenVerificacion, ClaveVerificacion);
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("ValidateIndividualDOF69B:{0}", ex.Message));
            }
        }

        //Notificaciones
        public virtual void LoadListURLDOF()
        {
            // Starts LoadListURL on a new thread only when FORM is true; otherwise the call does
            // nothing.
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM) callback.RunMethod(new Thread(() => LoadListURL()));
            }
        }

        public virtual void DownLoadURLsDOF(GridCheckBoxRowSelector TempGridCheckMark, String DownloadDirectory)
        {
            if (LorvavexProcess != null)
            {
                // The lambda captures the grid selector and directory, so the worker thread reads
                // the selection as it is when the thread runs.
                if (LorvavexProcess.FORM) callback.RunMethod(new Thread(() => DownLoadURLs(TempGridCheckMark, DownloadDirectory)));
            }
        }

        public virtual void VerOficiosDOF(GridCheckBoxRowSelector TempGridCheckMark, String Default_Browser_Path)
        {
            if (LorvavexProcess != null)
            {
                // Starts VerOficios on a new thread only when FORM is true.
                if (LorvavexProcess.FORM) callback.RunMethod(new Thread(() => VerOficios(TempGridCheckMark, Default_Browser_Path)));
            }
        }

        public virtual void LoadListURL()
        {
            try
            {
                // Clearing the error state first keeps errors from an earlier run out of this
                // run's SHOWERROR message.
                HasError = false;
                if (ErrorList != null) ErrorList.Clear();
                // These step values are what a ServerZero Running request reports while this step
                // runs.
                DescripcionPaso = "Cargando Lista de URLs.";
                NumeroPaso = "1";
                bool _result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Cargando URLs de descarga sitio oficial.", MssgGral = "Por favor espere..." });

                // Calls the overload that returns the table and reports success through _result.
                DataTable DT_ListURL = LoadListURL(ref _result);

                if (!_result) throw new Exception();
                // The URL table is sent to the form as LOADONGRIDOFICIAL before the loading
                // indicator is hidden.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDOFICIAL", TableValue = DT_ListURL });

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
            catch (Exception)
            {
                HasError = true;
            }
            finally
            {
                // StopByError runs in finally only when HasError was set. On success HIDELOADING
                // has already been fired in the try block.
                if (HasError) StopByError();
            }
        }

        /// <summary>
        /// Returns the URL table from CLS_RFCDOF69BBAL.GetListURL. On failure it returns null with
        /// _result false and records "LoadListURL:" plus the exception message.
        /// </summary>
        public virtual DataTable LoadListURL(ref bool _result)
        {
            DataTable DT_ListURL = new DataTable();
            try
            {
                CLS_RFCDOF69BBAL DOF69BBAL = new CLS_RFCDOF69BBAL();
                DT_ListURL = DOF69BBAL.GetListURL();
                _result = true;
                return DT_ListURL;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("LoadListURL:{0}", ex.Message));
                return null;
            }

        }
        public virtual void DownLoadURLs(GridCheckBoxRowSelector TempGridCheckMark, String DownloadDirectory)
        {
            try
            {
                HasError = false;
                if (ErrorList != null) ErrorList.Clear();
                DescripcionPaso = "Descargar Lista de URLs Oficios.";
                NumeroPaso = "1";
                bool _result = true;
                // The error text, if any, is recorded by the overload. A false _result is turned
                // into an exception so the finally block takes the StopByError path.
                DownLoadURLs(TempGridCheckMark, DownloadDirectory, ref _result);

                if (!_result) throw new Exception();
            }
            catch (Exception)
            {
                HasError = true;
            }
            finally
            {
                if (HasError) StopByError();
                else
                {
                    // On success Finish hides the loading indicator, disconnects from ServerZero
                    // when bound to it, and shows the completion message.
                    Finish("Proceso finalizado correctamente");
                }
            }
        }

        public virtual void DownLoadURLs(GridCheckBoxRowSelector TempGridCheckMark, String DownloadDirectory, ref bool _result)
        {
            try
            {
                CLS_RFCNotificaciones69BBAL Oficios69B = new CLS_RFCNotificaciones69BBAL();
                // Contador is read once and used only in the progress text. The loop condition
                // reads SelectedCount again on each pass.
                int Contador = TempGridCheckMark.SelectedCount;
                for (int j = 0; j < TempGridCheckMark.SelectedCount; j++)
                {
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Descargando " + (j + 1) + " de " + Contador, MssgGral = "Por favor espere..." });
                    String[] Part;
                    // URL_doc is read from each selected row. The row must be a DataRowView that
                    // has this column, or the cast and indexer throw and end the whole loop.
                    string tmp = (TempGridCheckMark.GetSelectedRow(j) as DataRowView)["URL_doc"].ToString() ?? "";
                    string Oficio = (TempGridCheckMark.GetSelectedRow(j) as DataRowView)["NUM_OFICIO"].ToString();


                    string[] sep = { @"/" };
                    // The file name is the text after the last "/". For example, "a/b/c.pdf"
                    // splits into "a", "b" and "c.pdf", giving "c.pdf"; a URL with no "/" is used
                    // whole as the name.
                    Part = tmp.Split(sep, StringSplitOptions.None);
                    if (Part.Length > 0)
                    {
                        int last = Part.Length - 1;
                        String create = Part[last].ToString();
                        // Each file goes into DownloadDirectory under the name taken from its URL.
                        Oficios69B.DownLoadURLs(DownloadDirectory, tmp, create);
                    }
                }
                _result = true;
            }

            catch (Exception ex)
            {
                // An exception stops the loop. Files already downloaded stay in place, and the
                // remaining selected rows are not attempted.
                _result = false;
                AddError(string.Format("DownLoadURLs:{0}", ex.Message));

            }
        }

        public virtual void VerOficios(GridCheckBoxRowSelector TempGridCheckMark, String Default_Browser_Path)
        {
            try
            {
                // Same reset and step bookkeeping as LoadListURL, read by ServerZero Running
                // requests.
                HasError = false;
                if (ErrorList != null) ErrorList.Clear();
                DescripcionPaso = "Abriebdo de URLs de Oficios.";
                NumeroPaso = "1";
                bool _result = true;
                VerOficios(TempGridCheckMark, Default_Browser_Path, ref _result);
                if (!_result) throw new Exception();
            }
            catch (Exception)
            {
                HasError = true;
            }
            finally
            {
                // The finally block always fires HIDELOADING, even after StopByError has fired
                // one. On success there is no Finish, so no message is shown and ServerZero is not
                // disconnected here.
                if (HasError) StopByError();
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
        }

        public virtual void VerOficios(GridCheckBoxRowSelector TempGridCheckMark, String Default_Browser_Path, ref bool _result)
        {
            try
            {
                CLS_RFCDOF69BBAL Oficios69B = new CLS_RFCDOF69BBAL();
                int Contador = TempGridCheckMark.SelectedCount;
                // Rows whose URL_doc is empty are skipped. Each non-empty URL waits 2000 ms before
                // it is opened with the given browser path, so opening three documents takes at
                // least six seconds.
                for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                {
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Abriendo " + (i + 1) + " de " + Contador, MssgGral = "Por favor espere..." });
                    string tmp = (TempGridCheckMark.GetSelectedRow(i) as DataRowView)["URL_doc"].ToString() ?? "";
                    if (!String.IsNullOrEmpty(tmp))
                    {
                        System.Threading.Thread.Sleep(2000);
                        Oficios69B.VerOficiosDOF(tmp, Default_Browser_Path);
                    }
                }
                // The selection is cleared only after every row has been handled. An exception
                // leaves it unchanged.
                TempGridCheckMark.ClearSelection();
                _result = true;
            }
            catch (Exception ex)
            {
                // Records "VerOficios:" plus the exception message. The caller turns the false
                // _result into StopByError.
                _result = false;
                AddError(string.Format("VerOficios:{0}", ex.Message));
            }
        }
        #endregion
        #region events
        /// <summary>
        /// Evento que maneja la comunicación con el formulario mediante el Callback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            // A CONTROLARDESDEAQUI response stops here. Every other StepCustom reaches the form,
            // but only when FORM is true.
            switch (e.Response.StepCustom)
            {
                case "CONTROLARDESDEAQUI":
                    break;
                default:
                    if (LorvavexProcess != null && LorvavexProcess.FORM) OnCallback(this, e.Response);
                    break;
            }

        }
        /// <summary>
        /// Evento que indica el estatus de la conexión con el server0
        /// </summary>
        private void Client_OnServerZeroConnection(CLS_ServerZeroClient.ConnectionStatus e)
        {
            // A successful connection needs no action. A failed one records the error and ends the
            // process through StopByError.
            if (e.IsConnected)
            {
            }
            else
            {
                AddError("No se pudo conectar con ServerZero");
                StopByError();
            }
        }
        /// <summary>
        /// Evento que se acciona cuando se le pega al Procnasaserver, y responde con el status del proceso
        /// </summary>
        private void Client_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {
            // The response carries the request Id so that ServerZero can match it to its request.
            CLS_ServerZeroClient.Response r = new CLS_ServerZeroClient.Response(e.Id);
            switch (e.ResquestType)
            {
                case CLS_ServerZeroClient.eRequestType.Running:
                    r.OK = true;
                    // Running reports the current step. For example, NumeroPaso "1" with
                    // DescripcionPaso "Cargando Lista de URLs." gives Description "1: Cargando
                    // Lista de URLs." and Data "1".
                    r.Description = NumeroPaso + ": " + DescripcionPaso;
                    r.Data = NumeroPaso;
                    break;
                case CLS_ServerZeroClient.eRequestType.Start:
                    // Start, Cancel and Close only send an acknowledgement. Nothing in this
                    // handler starts, cancels or closes any work.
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
            // Any other request type still gets a response, with OK and Description left at their
            // defaults. Every response is stamped in UTC before it is sent.
            r.ResponseDate = DateTime.UtcNow;
            S0Client.SendResponse(r);
        }
        #endregion
        #region Fields

        #endregion
    }
}
