/*
 * Runs blacklist verification for article 69 and 69B lists and the tasks that follow it:
 * acknowledgements, result mails and consolidated reports. Each constructor sets up the process
 * settings first, then SetThread, then ConnectToServer0. The connection reads LorvavexProcess, and
 * its error path fires events through callback, so that order matters. Start and the Verify, Send
 * and Acuse wrappers hand work to a background thread through callback.RunMethod when FORM is set;
 * Start alone can also run synchronously. Errors collect in ErrorList through AddError, and
 * StopByError or Finish disconnect Server Zero when SERVER0 is on and then fire HIDELOADING
 * followed by a message step. The public tables and datasets are shared slots that the validation
 * and mail routines fill and read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.ArchivosExcel;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.ArticleVerificationProcess;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Blacklists;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Customers;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Excel;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Factoraje;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Invoices;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Providers;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Security;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Data.ArticleVerificationProcess;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Blacklists;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Customers;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Factoraje;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Invoices;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Providers;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Security;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Utilities;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Customers.ErrorLoadCustomer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Data.Excel;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Data.Invoice;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Utilities;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Utilities.Mail;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        #region Propiedades del proceso

        /// <summary>
        /// Settings for the run. While it is null, Start and every wrapper below do nothing except
        /// ResetError.
        /// </summary>
        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }
        public GeneralConfig.CLS_ConfiguracionLNBAL ConfigLN = new GeneralConfig.CLS_ConfiguracionLNBAL();
        /// <summary>
        /// Set by SetThread. RunMethod and FireEvent go through it, so StopByError and Finish need
        /// it to be non-null.
        /// </summary>
        protected CLS_BackgroundCallBack callback;
        public CLS_ConfiguracionLNInfo ConfigLNInfo;
        //*******IMPORTANTE
        public virtual CLS_ServerZeroClient S0Client { get; set; }
        //*******IMPORTANTE
        public List<string> ErrorList { get; set; }
        /// <summary>
        /// Picks the success flag and message that Start writes into strResult: "true" with "OK",
        /// or "false" with the joined errors. ResetError sets it back to false.
        /// </summary>
        private Boolean HasError;
        public String NumeroPaso = string.Empty;
        public String DescripcionPaso = string.Empty;

        public String ProcessName = string.Empty;

        public System.Data.DataTable dtConcentrado;
        /// <summary>
        /// Holds the id given to the first two constructors, or "" for the parameterless one. The
        /// constructor that takes a settings object does not assign it, so it stays null there.
        /// </summary>
        public String IDProcess_SZ;
        #endregion

        #region Propiedades de Verificaciones
        /// <summary>
        /// Passes straight through to VerificationDAL. If that public field is replaced, this
        /// property reads and writes the new object.
        /// </summary>
        public string ConnectionString
        {
            get { return VerificationDAL.ConnectionString; }
            set { VerificationDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Field initializers run before the constructor bodies, so ConnectionString can be used as
        /// soon as the object exists.
        /// </summary>
        public CLS_VerificationDAL VerificationDAL = new CLS_VerificationDAL();

        /// <summary>
        /// VerifyType, ArtType, StyleType and OriginType together choose the validation routine
        /// that Verify calls.
        /// </summary>
        public CLS_Enums_Info.VerificationType VerifyType { get; set; }
        public CLS_Enums_Info.ArticleType ArtType { get; set; }
        public CLS_Enums_Info.OriginType OriginType { get; set; }
        public CLS_Enums_Info.GeneralOrIndividual StyleType { get; set; }
        public System.Data.DataSet DsConcentrado = new System.Data.DataSet();
        public System.Data.DataSet DsFacturas = new System.Data.DataSet();
        /// <summary>
        /// Used only by the Individual branches of Verify. The General branches ignore it.
        /// </summary>
        public string RFCs { get; set; }
        public bool AutoSend { get; set; }
        public System.Data.DataTable DT_Result_Concentrado = new System.Data.DataTable();
        public System.Data.DataTable DT_Result = new System.Data.DataTable();
        public System.Data.DataTable DT_Result_ConcentradoBitacora = new System.Data.DataTable();
        public System.Data.DataTable DT_Result_Bitacora = new System.Data.DataTable();
        /// <summary>
        /// SendResult() mails these General tables when StyleType is General, and the Individual
        /// tables otherwise.
        /// </summary>
        public System.Data.DataTable dtResultGeneral { get; set; }
        public System.Data.DataTable dtResultIndividual { get; set; }

        /// <summary>
        /// First field of strResult, and the log id that SendResult() passes to the mail routine.
        /// </summary>
        public int BitacoraId { get; set; }

        /// <summary>
        /// Pipe-separated result that Start builds when FORM is off: id, success flag, message,
        /// then seven empty fields. With BitacoraId 15 and no error it reads "15|true|OK|||||||".
        /// </summary>
        public string strResult { get; set; }

        public string PathLORVAVEX { get; set; }

        /// <summary>
        /// InvoiceMod and SaveInvoice are passed unchanged to every validation call in Verify.
        /// </summary>
        public CLS_Enums_Info.InvoicesModule InvoiceMod { get; set; }

        public CLS_Enums_Info.SaveInvoiceTotals SaveInvoice { get; set; }

        public System.Data.DataSet DsConcentradoT = new System.Data.DataSet();
        public System.Data.DataSet DsFacturasT = new System.Data.DataSet();
        public System.Data.DataTable DT_Result_ConcentradoT = new System.Data.DataTable();
        public System.Data.DataTable DT_ResultT = new System.Data.DataTable();
        public DataTable dtConcentradoT;
        public System.Data.DataTable DtFacturasConcentradoT = new System.Data.DataTable();

        /// <summary>
        /// The DOF and notification tables are picked by StyleType in SendResult() in the same way
        /// as the result tables.
        /// </summary>
        public System.Data.DataTable dtResultDOFGeneral { get; set; }
        public System.Data.DataTable dtResultDOFIndividual { get; set; }

        public System.Data.DataTable dtResultNotifGeneral { get; set; }
        public System.Data.DataTable dtResultNotifIndividual { get; set; }
        public CLS_Enums_Info.OriginVerification OriginVer { get; set; }

        /// <summary>
        /// SendResult() passes null as the summary table. Only the SendResult overload can forward
        /// one.
        /// </summary>
        public System.Data.DataTable dtResumenGeneral { get; set; }
        public System.Data.DataTable dtResumenIndividual { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// GetProcess("") falls back to the default id with SERVER0 off, so ConnectToServer0 makes
        /// no connection here.
        /// </summary>
        public CLS_VerificationLNBL()
        {
            GetProcess("");
            // SetThread comes before ConnectToServer0 because a failed connection calls
            // StopByError, which fires events through callback.
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = "";
        }
        /// <summary>
        /// A non-empty id turns SERVER0 on in GetProcess, so ConnectToServer0 connects to the
        /// configured host and port. An empty id behaves like the parameterless constructor.
        /// </summary>
        public CLS_VerificationLNBL(String IDProcess)
        {
            GetProcess(IDProcess);
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = IDProcess;
        }
        public CLS_VerificationLNBL(CLS_LorvavexProcess_Info _LorvavexProcess, String IDProcess)
        {
            // SetProcess copies the given settings field by field into LorvavexProcess. If
            // IDProcess is not empty, it replaces the process id and forces the Server Zero
            // connection on.
            SetProcess(_LorvavexProcess, IDProcess);
            SetThread();
            ConnectToServer0();
        }
        /// <summary>
        /// Does nothing unless settings exist and SERVER0 is set. Any exception is recorded as
        /// "ConnectToServer0:&lt;message&gt;", and then StopByError disconnects and shows the
        /// error.
        /// </summary>
        public virtual void ConnectToServer0()
        {
            try
            {
                if (LorvavexProcess != null && LorvavexProcess.SERVER0)
                {
                    // The client takes its id, module, name and description from the current
                    // settings, so SetProcess or GetProcess must already have run.
                    CLS_ServerZeroClient.Client_Info _client = new CLS_ServerZeroClient.Client_Info//Cliente de server zero que se usa para todas las comunicaciones
                    {
                        Id = LorvavexProcess.PROCESSID,
                        Module = LorvavexProcess.MODULE,
                        Name = LorvavexProcess.NAME,
                        Description = LorvavexProcess.DESCRIPTION
                    };
                    S0Client = new CLS_ServerZeroClient(_client);
                    // Both handlers are attached before Connect, so events raised while connecting
                    // are not missed.
                    S0Client.OnServerZeroConnection += Client_OnServerZeroConnection;
                    S0Client.OnResquest += Client_OnResquest;
                    S0Client.Connect(LorvavexProcess.SERVER0IP, LorvavexProcess.SERVER0PORT, 1000);
                }
            }
            catch (Exception _ex)
            {
                AddError(string.Format("ConnectToServer0:{0}", _ex.Message));
                StopByError();
            }
        }
        /// <summary>
        /// Builds default settings only when LorvavexProcess is still null, so a value set earlier,
        /// for example by a derived class, is kept. If IDProcess is null or empty, the fixed
        /// default id is used and SERVER0 is false. Any other value is used as the id and turns
        /// SERVER0 on.
        /// </summary>
        public virtual void GetProcess(String IDProcess)
        {
            try
            {
                if (LorvavexProcess == null)
                {
                    CLS_LorvavexProcess_BAL _LorvavexProcessBAL = new CLS_LorvavexProcess_BAL();
                    LorvavexProcess = new CLS_LorvavexProcess_Info
                    {
                        Id = 1,
                        PROCESSID = (String.IsNullOrEmpty(IDProcess) ? "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB" : IDProcess),
                        MODULE = "ListasNegras",
                        NAME = "DescargaListas",
                        DESCRIPTION = "Descarga las listas negras 69 y 69B desde el servidor de Lorvavex",
                        ISAUTO = true,
                        SERVER0 = (String.IsNullOrEmpty(IDProcess) ? false : true),
                        FORM = false,
                        SERVER0IP = "localhost",
                        SERVER0PORT = 3578
                    };
                }
            }
            catch (Exception _ex)
            {
                // The prefix names the failing method in the joined error text that StopByError
                // shows.
                AddError(string.Format("GetProcess:{0}", _ex.Message));
                StopByError();
            }
        }

        /// <summary>
        /// A null _LorvavexProcess leaves LorvavexProcess as an empty settings object, or unchanged
        /// if one already existed. A non-empty IDProcess overrides PROCESSID and forces SERVER0 to
        /// true.
        /// </summary>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess, String IDProcess)
        {
            if (LorvavexProcess == null)
            {
                LorvavexProcess = new CLS_LorvavexProcess_Info();
            }
            if (_LorvavexProcess != null)
            {
                LorvavexProcess.Id = _LorvavexProcess.Id;
                LorvavexProcess.PROCESSID = (String.IsNullOrEmpty(IDProcess) ? _LorvavexProcess.PROCESSID : IDProcess);
                LorvavexProcess.MODULE = _LorvavexProcess.MODULE;
                LorvavexProcess.NAME = _LorvavexProcess.NAME;
                LorvavexProcess.DESCRIPTION = _LorvavexProcess.DESCRIPTION;
                LorvavexProcess.ISAUTO = _LorvavexProcess.ISAUTO;
                LorvavexProcess.SERVER0 = (String.IsNullOrEmpty(IDProcess) ? _LorvavexProcess.SERVER0 : true);
                LorvavexProcess.FORM = _LorvavexProcess.FORM;
                LorvavexProcess.SERVER0IP = _LorvavexProcess.SERVER0IP;
                LorvavexProcess.SERVER0PORT = _LorvavexProcess.SERVER0PORT;
            }
        }
        /// <summary>
        /// Copies every field as given, including PROCESSID and SERVER0, with no id override. A
        /// null argument changes nothing beyond making sure a settings object exists.
        /// </summary>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess)
        {
            if (LorvavexProcess == null)
            {
                LorvavexProcess = new CLS_LorvavexProcess_Info();
            }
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
        /// Each call creates a new callback object and routes its GralCallBack to
        /// Callback_GralCallBack. It must run before anything that calls RunMethod or FireEvent.
        /// </summary>
        public virtual void SetThread()
        {
            callback = new CLS_BackgroundCallBack();
            callback.GralCallBack += Callback_GralCallBack;
        }
        #endregion

        #region Eventos del proceso
        /// <summary>
        /// Signature for OnCallback subscribers: the background response plus the thread it
        /// concerns.
        /// </summary>
        public delegate void Callback(CLS_BackgroundResponseInfo _callback, Thread _thread);
        public event Callback OnCallback;
        #endregion

        #region Métodos del proceso
        /// <summary>
        /// These setters do nothing until LorvavexProcess exists.
        /// </summary>
        public virtual void SetIsAuto(Boolean _IsAuto)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.ISAUTO = _IsAuto;
            }
        }
        public virtual void SetWithServer0(Boolean _Withserver0)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.SERVER0 = _Withserver0;
            }
        }
        public virtual void SetWithForm(Boolean _WithForm)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.FORM = _WithForm;
            }
        }
        /// <summary>
        /// Messages are stored without separators. StopByError and Start join them with
        /// String.Concat, so "A:x" and "B:y" show as "A:xB:y".
        /// </summary>
        public virtual void AddError(string _error)
        {
            if (ErrorList == null)
            {
                ErrorList = new List<string>();
            }
            ErrorList.Add(_error);
        }
        /// <summary>
        /// Creates ErrorList if needed, so String.Concat gets an empty list and shows an empty
        /// message instead of receiving null.
        /// </summary>
        public virtual void StopByError()
        {
            if (ErrorList == null)
            {
                ErrorList = new List<string>();
            }
            //*******IMPORTANTE
            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }
            //*******IMPORTANTE

            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWERROR", MssgGral = String.Concat(ErrorList) });
        }
        /// <summary>
        /// Same disconnect as StopByError, then a normal message instead of the error list.
        /// ErrorList is left as it is.
        /// </summary>
        public virtual void Finish(string _mssg)
        {
            //*******IMPORTANTE
            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }
            //*******IMPORTANTE

            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWMSSG", MssgGral = _mssg });
        }
        /// <summary>
        /// The list is replaced, and HasError cleared, only when it holds entries. An empty or null
        /// list leaves HasError unchanged.
        /// </summary>
        public virtual void ResetError()
        {
            if (ErrorList != null)
            {
                if (ErrorList.Count > 0)
                {
                    ErrorList = new List<string>();
                    HasError = false;
                }
            }
        }
        /// <summary>
        /// Like Finish(string), but it only hides the loading indicator and shows no message.
        /// </summary>
        public virtual void Finish()
        {
            //*******IMPORTANTE
            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }
            //*******IMPORTANTE

            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
        }
        /// <summary>
        /// With FORM set, Verify runs on a background thread through the callback, and strResult is
        /// not built. Without FORM, Verify runs on the calling thread and strResult is filled
        /// afterwards. Nothing happens when LorvavexProcess is null.
        /// </summary>
        public virtual void Start()
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() =>
                    {
                        Verify();
                    }));
                }
                else
                {
                    Verify();
                    // Built right after Verify on the calling thread. For example, BitacoraId 7
                    // with errors "A:x" and "B:y" gives "7|false|A:xB:y|||||||".
                    strResult = String.Format("{0}|{1}|{2}|||||||", BitacoraId, HasError ? "false" : "true", HasError ? String.Concat(ErrorList) : "OK");
                }
                // On the synchronous path this runs after strResult is built, so the errors are
                // captured in it before they are cleared.
                ResetError();
            }
        }

        /// <summary>
        /// Without FORM there is no synchronous fallback: nothing runs except ResetError.
        /// StartConsultationAll behaves the same way.
        /// </summary>
        public virtual void StartConsultation()
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() => { VerifyConsultation(); }));
                }
                ResetError();
            }
        }

        public virtual void StartConsultationAll()
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() => { VerifyConsultationAll(); }));
                }
                ResetError();
            }
        }
        public virtual void Verify()
        {
            switch (VerifyType)
            {
                case CLS_Enums_Info.VerificationType.Local:
                    switch (ArtType)
                    {
                        case CLS_Enums_Info.ArticleType.Articulo69:
                            switch (StyleType)
                            {
                                case CLS_Enums_Info.GeneralOrIndividual.General:
                                    switch (OriginType)
                                    {
                                        case CLS_Enums_Info.OriginType.Clientes:
                                            ValidateGeneralArticulo69ByList(CLS_Enums_Info.OriginType.Clientes, CLS_Enums_Info.VerificationType.Local, SaveInvoice, InvoiceMod);
                                            break;
                                        case CLS_Enums_Info.OriginType.Proveedores:
                                            ValidateGeneralArticulo69ByList(CLS_Enums_Info.OriginType.Proveedores, CLS_Enums_Info.VerificationType.Local, SaveInvoice, InvoiceMod);
                                            break;
                                        case CLS_Enums_Info.OriginType.Todos:
                                            ValidateGeneralArticulo69ByList(CLS_Enums_Info.OriginType.Todos, CLS_Enums_Info.VerificationType.Local, SaveInvoice, InvoiceMod);
                                            break;
                                    }
                                    break;
                                case CLS_Enums_Info.GeneralOrIndividual.Individual:
                                    ValidateIndividualArticulo69(CLS_Enums_Info.OriginType.Todos, RFCs, CLS_Enums_Info.VerificationType.Local, SaveInvoice, InvoiceMod);
                                    break;
                            }
                            break;
                        case CLS_Enums_Info.ArticleType.Articulo69B:
                            switch (StyleType)
                            {
                                case CLS_Enums_Info.GeneralOrIndividual.General:
                                    switch (OriginType)
                                    {
                                        case CLS_Enums_Info.OriginType.Clientes:
                                            ValidateGeneralArticulo69B_ByList(CLS_Enums_Info.OriginType.Clientes, CLS_Enums_Info.VerificationType.Local, SaveInvoice, InvoiceMod);
                                            break;
                                        case CLS_Enums_Info.OriginType.Proveedores:
                                            ValidateGeneralArticulo69B_ByList(CLS_Enums_Info.OriginType.Proveedores, CLS_Enums_Info.VerificationType.Local, SaveInvoice, InvoiceMod);
                                            break;
                                        case CLS_Enums_Info.OriginType.Todos:
                                            ValidateGeneralArticulo69B_ByList(CLS_Enums_Info.OriginType.Todos, CLS_Enums_Info.VerificationType.Local, SaveInvoice, InvoiceMod);
                                            break;
                                    }
                                    break;
                                case CLS_Enums_Info.GeneralOrIndividual.Individual:
                                    ValidateIndividualArticulo69B(CLS_Enums_Info.OriginType.Todos, RFCs, CLS_Enums_Info.VerificationType.Local, SaveInvoice, InvoiceMod);
                                    break;
                            }
                            break;
                    }
                    break;
                case CLS_Enums_Info.VerificationType.WebService:
                    switch (ArtType)
                    {
                        case CLS_Enums_Info.ArticleType.Articulo69:
                            switch (StyleType)
                            {
                                case CLS_Enums_Info.GeneralOrIndividual.General:
                                    switch (OriginType)
                                    {
                                        case CLS_Enums_Info.OriginType.Clientes:
                                            ValidateGeneralArticulo69ByList(CLS_Enums_Info.OriginType.Clientes, CLS_Enums_Info.VerificationType.WebService, SaveInvoice, InvoiceMod);
                                            break;
                                        case CLS_Enums_Info.OriginType.Proveedores:
                                            ValidateGeneralArticulo69ByList(CLS_Enums_Info.OriginType.Proveedores, CLS_Enums_Info.VerificationType.WebService, SaveInvoice, InvoiceMod);
                                            break;
                                        case CLS_Enums_Info.OriginType.Todos:
                                            ValidateGeneralArticulo69ByList(CLS_Enums_Info.OriginType.Todos, CLS_Enums_Info.VerificationType.WebService, SaveInvoice, InvoiceMod);
                                            break;
                                    }
                                    break;
                                case CLS_Enums_Info.GeneralOrIndividual.Individual:
                                    ValidateIndividualArticulo69(CLS_Enums_Info.OriginType.Todos, RFCs, CLS_Enums_Info.VerificationType.WebService, SaveInvoice, InvoiceMod);
                                    break;
                            }
                            break;
                        case CLS_Enums_Info.ArticleType.Articulo69B:
                            switch (StyleType)
                            {
                                case CLS_Enums_Info.GeneralOrIndividual.General:
                                    switch (OriginType)
                                    {
                                        case CLS_Enums_Info.OriginType.Clientes:
                                            ValidateGeneralArticulo69B_ByList(CLS_Enums_Info.OriginType.Clientes, CLS_Enums_Info.VerificationType.WebService, SaveInvoice, InvoiceMod);
                                            break;
                                        case CLS_Enums_Info.OriginType.Proveedores:
                                            ValidateGeneralArticulo69B_ByList(CLS_Enums_Info.OriginType.Proveedores, CLS_Enums_Info.VerificationType.WebService, SaveInvoice, InvoiceMod);
                                            break;
                                        case CLS_Enums_Info.OriginType.Todos:
                                            ValidateGeneralArticulo69B_ByList(CLS_Enums_Info.OriginType.Todos, CLS_Enums_Info.VerificationType.WebService, SaveInvoice, InvoiceMod);
                                            break;
                                    }
                                    break;
                                case CLS_Enums_Info.GeneralOrIndividual.Individual:
                                    ValidateIndividualArticulo69B(CLS_Enums_Info.OriginType.Todos, RFCs, CLS_Enums_Info.VerificationType.WebService, SaveInvoice, InvoiceMod);
                                    break;
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs on the calling thread whatever FORM is, with empty To and CC addresses and no
        /// summary table. Any StyleType other than General selects the Individual tables.
        /// </summary>
        public virtual void SendResult()
        {
            SendMailArticle69(this.BitacoraId, this.ArtType, this.StyleType == CLS_Enums_Info.GeneralOrIndividual.General ? this.dtResultGeneral : this.dtResultIndividual, "", "", this.StyleType == CLS_Enums_Info.GeneralOrIndividual.General ? this.dtResultDOFGeneral : this.dtResultDOFIndividual, this.StyleType == CLS_Enums_Info.GeneralOrIndividual.General ? this.dtResultNotifGeneral : this.dtResultNotifIndividual, null);
        }


        /// <summary>
        /// Unlike SendResult(), this sends only when FORM is set, on a background thread.
        /// ResetError runs even when LorvavexProcess is null.
        /// </summary>
        public virtual void SendResult(int _IdBitacora, CLS_Enums_Info.ArticleType _ArtType, System.Data.DataTable _dt, string EmailTo, string EmailCC, System.Data.DataTable _dtDOF = null, System.Data.DataTable _dtNOT = null, System.Data.DataTable _dtResumen = null)//OverLoad de SendResult()
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {

                    callback.RunMethod(new Thread(() => { SendMailArticle69(_IdBitacora, _ArtType, _dt, EmailTo, EmailCC, _dtDOF, _dtNOT, _dtResumen); }));
                }
            }
            ResetError();
        }

        /// <summary>
        /// Runs the individual article 69 check on a background thread only when FORM is set. The
        /// RFCs parameter hides the RFCs property, so the passed list is checked. ResetError runs
        /// in every case.
        /// </summary>
        public virtual void VerifyA69Individual(CLS_Enums_Info.OriginType Origen, string RFCs, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() =>
                    {
                        ValidateIndividualArticulo69(Origen, RFCs, TipoVerificacion, SaveInvoiceV, InvoiceModule);
                    }));
                }
            }
            ResetError();
        }
        /// <summary>
        /// General article 69 check with the given origin and verification type, only when FORM is
        /// set. ResetError always runs.
        /// </summary>
        public virtual void VerifyA69General(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() =>
                    {
                        ValidateGeneralArticulo69ByList(Origen, TipoVerificacion, SaveInvoiceV, InvoiceModule);
                    }));
                }
            }
            ResetError();
        }
        /// <summary>
        /// Same pattern as VerifyA69General, but for the article 69B list.
        /// </summary>
        public virtual void VerifyA69BGeneral(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() =>
                    {
                        ValidateGeneralArticulo69B_ByList(Origen, TipoVerificacion, SaveInvoiceV, InvoiceModule);
                    }));
                }
            }
            ResetError();
        }
        /// <summary>
        /// Same pattern as VerifyA69Individual, but for the article 69B list. The RFCs parameter
        /// again takes precedence over the property.
        /// </summary>
        public virtual void VerifyA69BIndividual(CLS_Enums_Info.OriginType Origen, string RFCs, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() =>
                    {
                        ValidateIndividualArticulo69B(Origen, RFCs, TipoVerificacion, SaveInvoiceV, InvoiceModule);
                    }));
                }
            }
            ResetError();
        }

        /// <summary>
        /// Sends the article mail with no DOF, notification or summary tables, and only when FORM
        /// is set.
        /// </summary>
        public virtual void SendMailArticle(Int32 IdBitacora, CLS_Enums_Info.ArticleType CurrentArticle, System.Data.DataTable dt, string EmailTo, string EmailCC)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() =>
                    {
                        SendMailArticle69(IdBitacora, CurrentArticle, dt, EmailTo, EmailCC, null, null, null);
                    }));
                }
            }
            ResetError();
        }

        /// <summary>
        /// Records the acknowledgement for the given table, the grid selection and the date on a
        /// background thread, only when FORM is set.
        /// </summary>
        public virtual void AcuseVerificacion(System.Data.DataTable dt, CLS_Enums_Info.ArticleType CurrentArticle, GridCheckBoxRowSelector TempGridCheckMark, string FechaVerificacion)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() =>
                    {
                        AcuseVerificacionArticulo(dt, CurrentArticle, TempGridCheckMark, FechaVerificacion);
                    }));
                }
            }
            ResetError();
        }

        /// <summary>
        /// When FORM is set, it hands the report settings, datasets and addresses to
        /// SendMailConcentradoLN on a background thread. Otherwise only ResetError runs.
        /// </summary>
        public virtual void SendMailConcentrado(
                                                    CLS_Enums_Info.ArticleType Article,
                                                    CLS_Enums_Info.ConcentratedReport Detalles,
                                                    CLS_Enums_Info.InvoicesModule Modulo,
                                                    DataSet DSFact,
                                                    DataSet DsConRFC,
                                                    CLS_Enums_Info.SendMail SendMail,
                                                    CLS_Enums_Info.DeleteFile DeleteFile,
                                                    string EmailTo,
                                                    string EmailCC,
                                                    CLS_Enums_Info.SendForm SendForm,
                                                    CLS_Enums_Info.TotalInvoices TotalFacturas)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() =>
                    {
                        SendMailConcentradoLN(Article, Detalles, Modulo, DSFact, DsConRFC, SendMail, DeleteFile, EmailTo, EmailCC, SendForm);
                    }));
                }
            }
            ResetError();
        }
        #endregion
  
    }
}
