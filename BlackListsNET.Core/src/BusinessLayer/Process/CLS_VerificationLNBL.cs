/*
 * Runs a blacklist verification against the 69 and 69B article lists and reports how it ended. A
 * constructor builds or copies the process description in LorvavexProcess, creates the callback
 * channel, and connects a Server 0 client if SERVER0 is set. Callers set the enum properties,
 * RFCs, SaveInvoice and InvoiceMod, then call Start, which routes through Verify to one validation
 * method. The FORM flag decides the threading: with it set, Start and the other starters hand work
 * to callback.RunMethod on a new thread; with it clear, Start runs Verify inline and writes a
 * pipe-separated summary to strResult, and the gated starters do nothing. Errors build up in
 * ErrorList through AddError, and StopByError or Finish disconnect from Server 0 and send steps
 * such as HIDELOADING through callback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using LORVAVEX.PROCNASA.BusinessLayer;
using DevExpress.XtraSplashScreen;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using System.Linq;
using LORVAVEX.PROCNASA.BackgroundTask;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        #region ATRIBUTOS PRIVADOS Y PÚBLICOS
        #region ENTITY OBJECTS
        //Se retiro el access modifier protecter del parametro
        //para poderlo acceder desde los metodos de la clase
        public CLS_ConfiguracionLNInfo ConfigLNInfo = null;
        #endregion ENTITY OBJECTS

        #region CLASES

        #region CLASES DE NEGOCIO (DataLayer.Verification.CLS_VerificationDAL)
        public CLS_ConfiguracionLNBAL ConfigLN = new CLS_ConfiguracionLNBAL();
        /// <summary>
        /// Created together with the instance, so ConnectionString can be read or set at any time;
        /// replacing this field also replaces the connection string that every data call uses.
        /// </summary>
        public CLS_VerificationDAL VerificationDAL = new CLS_VerificationDAL();
        /// <summary>
        /// Stays null until SetThread runs. StopByError, Finish and every thread starter call it
        /// directly, so a subclass that overrides SetThread must still assign it.
        /// </summary>
        protected CLS_BackgroundCallBack callback;
        #endregion CLASES DE NEGOCIO

        #endregion CLASES

        #region VARIABLES



        /// <summary>
        /// Null means there is no process description; Start, the thread starters and the
        /// SetIsAuto, SetWithServer0 and SetWithForm methods then do nothing.
        /// </summary>
        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }
        /// <summary>
        /// Assigned only in ConnectToServer0 when SERVER0 is true; otherwise it stays null and the
        /// Disconnect call in StopByError and Finish is skipped.
        /// </summary>
        public virtual CLS_ServerZeroClient S0Client { get; set; }
        /// <summary>
        /// Null until AddError or StopByError creates it; Start treats null and empty alike as no
        /// error.
        /// </summary>
        public List<string> ErrorList { get; set; }
        bool HasError = false;
        public string NumeroPaso = string.Empty;
        public string DescripcionPaso = string.Empty;
        public string ProcessName = string.Empty;
        /// <summary>
        /// Set to the id given to the first two constructors; the constructor that takes a process
        /// object does not assign it, so there it stays null.
        /// </summary>
        public string IDProcess_SZ;
        /// <summary>
        /// The connection string is stored only in VerificationDAL. Setting it here changes what
        /// every data call uses.
        /// </summary>
        public string ConnectionString
        {
            get { return VerificationDAL.ConnectionString; }
            set { VerificationDAL.ConnectionString = value; }
        }
        /// <summary>
        /// VerifyType, ArtType, StyleType and OriginType together select the validation that Verify
        /// runs; they must be set before Start or Verify is called.
        /// </summary>
        public CLS_Enums_Info.VerificationType VerifyType { get; set; }
        public CLS_Enums_Info.ArticleType ArtType { get; set; }
        public CLS_Enums_Info.OriginType OriginType { get; set; }
        public CLS_Enums_Info.GeneralOrIndividual StyleType { get; set; }
        /// <summary>
        /// Passed only to the individual validations that Verify chooses; the general ones do not
        /// receive it.
        /// </summary>
        public string RFCs { get; set; }
        public bool AutoSend { get; set; }
        /// <summary>
        /// These two tables, with the DOF and Notif pairs below, are what the parameterless
        /// SendResult chooses between according to StyleType.
        /// </summary>
        public DataTable dtResultGeneral { get; set; }
        public DataTable dtResultIndividual { get; set; }
        /// <summary>
        /// Written as the first field of strResult and sent as the log id by the parameterless
        /// SendResult.
        /// </summary>
        public int BitacoraId { get; set; }
        /// <summary>
        /// Filled only by Start when FORM is off; with FORM on it keeps its previous value.
        /// </summary>
        public string strResult { get; set; }
        public string PathLORVAVEX { get; set; }
        /// <summary>
        /// InvoiceMod and SaveInvoice are passed unchanged to whichever validation Verify selects.
        /// </summary>
        public CLS_Enums_Info.InvoicesModule InvoiceMod { get; set; }
        public CLS_Enums_Info.SaveInvoiceTotals SaveInvoice { get; set; }
        public DataTable dtResultDOFGeneral { get; set; }
        public DataTable dtResultDOFIndividual { get; set; }
        public DataTable dtResultNotifGeneral { get; set; }
        public DataTable dtResultNotifIndividual { get; set; }
        public System.Data.DataSet DsConcentrado = new System.Data.DataSet();
        public System.Data.DataSet DsFacturas = new System.Data.DataSet();
        public DataTable DT_Result_Concentrado = new DataTable();
        public DataTable DT_Result = new DataTable();
        public DataTable DT_Result_ConcentradoBitacora = new System.Data.DataTable();
        public DataTable DT_Result_Bitacora = new DataTable();
        public CLS_Enums_Info.OriginVerification OriginVer { get; set; }
        //Saber si existen diferencias entre 69 Y 69B Generales e Individuales
        public System.Data.DataTable dtResumenGeneral { get; set; }
        public System.Data.DataTable dtResumenIndividual { get; set; }
        public System.Data.DataSet DsConcentradoT = new System.Data.DataSet();
        public System.Data.DataSet DsFacturasT = new System.Data.DataSet();
        public System.Data.DataTable DT_Result_ConcentradoT = new DataTable();
        public System.Data.DataTable DT_ResultT = new DataTable();
        public System.Data.DataTable DtFacturasConcentradoT = new System.Data.DataTable();
        /// <summary>
        /// Unlike the tables above, these two are not created with the instance and start null.
        /// </summary>
        public System.Data.DataTable dtConcentrado;
        public System.Data.DataTable dtConcentradoT;
        #endregion VARIABLES

        #endregion ATRIBUTOS

        #region EVENTOS
        public event Callback OnCallback;
        #endregion EVENTOS

        #region CicloVida

        /// <summary>
        /// The order matters here. GetProcess must fill LorvavexProcess before ConnectToServer0
        /// reads SERVER0. SetThread must come before ConnectToServer0 because a connection failure
        /// reports through callback in StopByError.
        /// </summary>
        public CLS_VerificationLNBL()
        {
            this.GetProcess("");
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = "";
        }

        /// <summary>
        /// A non-empty IDProcess makes GetProcess turn SERVER0 on, so this constructor tries to
        /// connect to localhost on port 3578; IDProcess_SZ keeps the given id.
        /// </summary>
        public CLS_VerificationLNBL(string IDProcess)
        {
            this.GetProcess(IDProcess);
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = IDProcess;
        }

        /// <summary>
        /// Unlike the other constructors, this one takes its settings from the given process.
        /// Because SetProcess runs first, the connection below uses the copied SERVER0IP and
        /// SERVER0PORT.
        /// </summary>
        public CLS_VerificationLNBL(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            this.SetProcess(_LorvavexProcess, IDProcess);
            SetThread();
            ConnectToServer0();
        }


        #endregion CicloVida

        #region CONNECTION SERVER 0
        /// <summary>
        /// The constructors call this after SetThread, so a failure here can report through the
        /// callback channel.
        /// </summary>
        public virtual void ConnectToServer0()
        {
            // Any exception from building the client or connecting is caught here, so a failed
            // connection does not make the constructor throw from this call.
            try
            {
                // Nothing connects unless SERVER0 is set, so processes started without an id stay
                // local.
                if (LorvavexProcess != null && LorvavexProcess.SERVER0)
                {
                    // The client identity is copied from the process description; SERVER0IP and
                    // SERVER0PORT are used only for the Connect call.
                    CLS_ServerZeroClient.Client_Info _Client = new CLS_ServerZeroClient.Client_Info();
                    _Client.Id = LorvavexProcess.PROCESSID;
                    _Client.Module = LorvavexProcess.MODULE;
                    _Client.Name = LorvavexProcess.NAME;
                    _Client.Description = LorvavexProcess.DESCRIPTION;

                    S0Client = new CLS_ServerZeroClient(_Client);
                    // The handlers are attached before Connect so that events raised during the
                    // connection attempt reach them.
                    S0Client.OnServerZeroConnection += new CLS_ServerZeroClient.ServerConnectionHandler(Client_OnServerZeroConnection);
                    S0Client.OnResquest += new CLS_ServerZeroClient.ServerZeroRequestHandler(Client_OnResquest);
                    S0Client.Connect(LorvavexProcess.SERVER0IP, LorvavexProcess.SERVER0PORT, 1000);
                }
            }
            catch (Exception ex)
            {
                // A failed connection is recorded and stops the run through StopByError, which in
                // turn needs callback to be set.
                AddError(string.Format("ConnectToServer0:{0}", ex.Message));
                StopByError();
            }
        }
        #endregion CONNECTION SERVER 0

        #region METHODOS ASINCRONOS

        #region PROCESS


        /// <summary>
        /// The default built here has FORM false, so an instance created this way runs Start
        /// inline, and the background starters do nothing until SetWithForm(true) is called.
        /// </summary>
        public virtual void GetProcess(string IDProcess)
        {
            try
            {
                // An existing description is kept as it is, so the IDProcess argument is ignored
                // whenever LorvavexProcess is already set.
                if (LorvavexProcess == null)
                {
                    CLS_LorvavexProcess_BAL nasr_x = new CLS_LorvavexProcess_BAL();

                    // This block only runs when no process description exists yet. An empty id
                    // gives a fixed default PROCESSID with SERVER0 off. Any non-empty id turns
                    // SERVER0 on, so the instance connects to localhost on port 3578.
                    LorvavexProcess = new CLS_LorvavexProcess_Info()
                    {
                        Id = 1,
                        PROCESSID = (string.IsNullOrEmpty(IDProcess)) ? "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB" : IDProcess,
                        MODULE = "ListasNegras",
                        NAME = "DescargaListas",
                        DESCRIPTION = "Descarga las listas negras 69 y 69B desde el servidor de Lorvavex",

                        ISAUTO = true,
                        SERVER0 = (string.IsNullOrEmpty(IDProcess)) ? false : true,
                        FORM = false,

                        SERVER0IP = "localhost",
                        SERVER0PORT = 3578
                    };
                }
            }
            catch (Exception ex)
            {
                // The method name is put in front of the message, so the joined ErrorList shows
                // where each failure came from.
                AddError(string.Format("GetProcess:{0}", ex.Message));
                StopByError();
            }
        }

        /// <summary>
        /// When LorvavexProcess already exists, that object is updated in place rather than
        /// replaced, field by field, so later changes to _LorvavexProcess do not reach this
        /// instance.
        /// </summary>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            if (LorvavexProcess == null) LorvavexProcess = new CLS_LorvavexProcess_Info();

            // A null source leaves LorvavexProcess as it was, or as a blank instance if it was
            // null before.
            if (_LorvavexProcess != null)
            {
                LorvavexProcess.Id = _LorvavexProcess.Id;
                // A non-empty IDProcess overrides the copied PROCESSID and forces SERVER0 on. An
                // empty one keeps both values from the source.
                LorvavexProcess.PROCESSID = (string.IsNullOrEmpty(IDProcess)) ? _LorvavexProcess.PROCESSID : IDProcess;
                LorvavexProcess.MODULE = _LorvavexProcess.MODULE;
                LorvavexProcess.NAME = _LorvavexProcess.NAME;
                LorvavexProcess.DESCRIPTION = _LorvavexProcess.DESCRIPTION;

                LorvavexProcess.ISAUTO = _LorvavexProcess.ISAUTO;
                // For example, a source with SERVER0 false and IDProcess "abc" gives PROCESSID
                // "abc" and SERVER0 true, while an empty IDProcess keeps the source's false.
                LorvavexProcess.SERVER0 = (string.IsNullOrEmpty(IDProcess)) ? _LorvavexProcess.SERVER0 : true;
                LorvavexProcess.FORM = _LorvavexProcess.FORM;

                LorvavexProcess.SERVER0IP = _LorvavexProcess.SERVER0IP;
                LorvavexProcess.SERVER0PORT = _LorvavexProcess.SERVER0PORT;
            }
        }
        /// <summary>
        /// Same copy as the overload above but with no override, so PROCESSID and SERVER0 always
        /// come from the source.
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


        #endregion PROCESS

        #region THREAD
        /// <summary>
        /// Each call replaces callback with a new channel, and every response fired later, such as
        /// HIDELOADING, reaches Callback_GralCallBack through the handler attached here.
        /// </summary>
        public virtual void SetThread()
        {
            // This creates the channel that StopByError and Finish use. It must be set before
            // either is called.
            callback = new CLS_BackgroundCallBack();
            callback.GralCallBack += new EventHandler<CLS_BackgroundResponse>(Callback_GralCallBack);
        }
        #endregion

        #region VALIDATE
        public virtual void SetIsAuto(bool isauto)
        {
            if (LorvavexProcess != null)
            {
                // This has no effect when no process description exists.
                LorvavexProcess.ISAUTO = isauto;
            }
        }
        /// <summary>
        /// Like SetIsAuto, this is ignored when LorvavexProcess is null. Changing SERVER0 after
        /// construction neither connects nor disconnects; it only decides whether StopByError and
        /// Finish call Disconnect.
        /// </summary>
        public virtual void SetWithServer0(bool isserver)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.SERVER0 = isserver;
            }
        }
        /// <summary>
        /// FORM decides whether Start and the starters run on a background thread or, for the
        /// starters, not at all; set it before calling them.
        /// </summary>
        public virtual void SetWithForm(bool custform)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.FORM = custform;
            }
        }
        #endregion VALIDATE

        #region COMUNICATION
        public virtual void AddError(string _error)
        {
            // The list is created on first use, so ErrorList stays null until an error is added.
            if (ErrorList == null)
                ErrorList = new List<string>();

            // Errors are added in order and later joined with string.Concat and no separator, so
            // "A" followed by "B" reads "AB".
            ErrorList.Add(_error);
        }
        /// <summary>
        /// Reports the collected errors and ends the run. The list is created here too, so
        /// string.Concat below always gets a list, even when no error was added.
        /// </summary>
        public virtual void StopByError()
        {
            if (ErrorList == null)
                ErrorList = new List<string>();

            // Disconnect is only attempted when a client was created, and SERVER0 is checked so
            // that a flag switched off later also skips it.
            if (S0Client != null && LorvavexProcess.SERVER0)
                S0Client.Disconnect();

            //Manda mensajes
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            // HIDELOADING is sent before SHOWERROR, so the loading indicator closes before the
            // error text appears.
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWERROR", MssgGral = string.Concat(ErrorList) });
        }
        public virtual void Finish(string _mssg)
        {
            // Same guard as in StopByError: an instance that never created a client skips
            // Disconnect.
            if (S0Client != null && LorvavexProcess.SERVER0)
                S0Client.Disconnect();

            // Only the loading indicator is hidden; no message is shown to the user.
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            // The message then goes out as a SHOWMSSG step, so this overload does pass _mssg on,
            // unlike the parameterless Finish, which stops after HIDELOADING.
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWMSSG", MssgGral = _mssg });
        }
        /// <summary>
        /// Ends a run quietly: it disconnects if a Server 0 client exists with SERVER0 set, then
        /// only hides the loading indicator.
        /// </summary>
        public virtual void Finish()
        {
            if (S0Client != null && LorvavexProcess.SERVER0)
                S0Client.Disconnect();

            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
        }
        #endregion COMUNICATION
        #endregion METODOS ASINCRONOS

        #region METODOS SINCRONOS
        /// <summary>
        /// Entry point for the verification chosen by the enum properties; it does nothing when
        /// LorvavexProcess is null.
        /// </summary>
        public virtual void Start()
        {
            if (LorvavexProcess != null)
            {
                // With FORM set, Verify runs on a background thread and Start returns at once, so
                // strResult is not built on this path. Only the synchronous path below fills it,
                // after Verify has finished.
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => Verify()));
                else
                {
                    // Verify returns before the check below, so any error it records is counted in
                    // the result line.
                    this.Verify();
                    bool IsController = false;
                    // Any error recorded on this instance counts, including ones added by the
                    // connection or process setup.
                    if (ErrorList != null && ErrorList.Count > 0)
                    {
                        // This is set even for errors recorded before Verify ran. With BitacoraId
                        // 15 and errors "x" then "y", the result becomes "15|false|xy|||||||".
                        IsController = true;
                    }

                    // The result line is "BitacoraId|status|message|" followed by six more pipes.
                    // Status is "true" when no error was recorded, and "false" together with the
                    // concatenated errors otherwise. For example, BitacoraId 15 with no errors
                    // gives "15|true|OK|||||||".
                    strResult = string.Format("{0}|{1}|{2}|" + "||||||"
                                                , BitacoraId
                                                , IsController ? "false" : "true"
                                                , IsController ? string.Concat(ErrorList) : "OK");
                }
            }
        }
        /// <summary>
        /// Starts VerifyConsultation on a background thread through callback, so control returns to
        /// the caller before the consultation finishes.
        /// </summary>
        public virtual void StartConsultation()
        {
            if (LorvavexProcess != null)
            {
                // Consultations only run in form mode, on a background thread; otherwise the call
                // does nothing.
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() => VerifyConsultation()));
                }
            }
        }
        /// <summary>
        /// Same pattern as StartConsultation, but runs VerifyConsultationAll instead.
        /// </summary>
        public virtual void StartConsultationAll()
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() => VerifyConsultationAll()));
                }
            }
        }
        /// <summary>
        /// The Local and WebService branches are identical except for the VerificationType they
        /// pass on to the validation.
        /// </summary>
        public virtual void Verify()
        {
            // The four enums pick exactly one validation. A combination not listed here, such as
            // an unlisted OriginType, runs nothing and records no error.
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
                        // Mirrors the Articulo69 branch above but calls the 69B validations.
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

                // Same selection as the Local branch, with WebService passed as the verification
                // type.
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
        /// Uses the stored tables and BitacoraId from the last verification and passes no summary
        /// table, unlike the eight-argument call in the overload below.
        /// </summary>
        public virtual void SendResult()
        {
            // This overload runs on the caller's thread whatever FORM is. Any StyleType other than
            // General selects the individual tables. The To and CC addresses are left empty here.
            SendMailArticle69(BitacoraId, ArtType,
                                (StyleType == CLS_Enums_Info.GeneralOrIndividual.General) ? dtResultGeneral : dtResultIndividual
                                , "", "", (StyleType == CLS_Enums_Info.GeneralOrIndividual.General) ? dtResultDOFGeneral : dtResultDOFIndividual
                                , (StyleType == CLS_Enums_Info.GeneralOrIndividual.General) ? dtResultNotifGeneral : dtResultNotifIndividual);
        }
        /// <summary>
        /// Queues SendMailArticle69 on a background thread with the given tables; the three
        /// optional tables default to null when left out.
        /// </summary>
        public virtual void SendResult(int _IdBitacora, CLS_Enums_Info.ArticleType _ArtType, DataTable _dt, string EmailTo, string EmailCC
                                        , DataTable _dtDOF = null, DataTable _dtNOT = null, DataTable _dtResumen = null)
        {
            if (LorvavexProcess != null)
            {
                // When FORM is off, nothing is sent and no error is recorded. The same holds for
                // the other asynchronous starters below.
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => SendMailArticle69(_IdBitacora, _ArtType, _dt, EmailTo, EmailCC, _dtDOF, _dtNOT, _dtResumen)));
            }

        }
        #endregion METODOS SINCRONOS

        #region METODOS PARA IMPLEMENTAR ASINCRONOS - PROGRAMACIÓN INFORMÁTICA

        #region VERIFY

        /// <summary>
        /// This method and the three after it let a form start one validation directly, without
        /// Verify or the enum properties; the lambda captures the arguments, and they are used when
        /// the thread runs.
        /// </summary>
        public virtual void VerifyA69Individual(CLS_Enums_Info.OriginType Origen, string RFCs, CLS_Enums_Info.VerificationType TipoVerificacion
                                                , CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => ValidateIndividualArticulo69(Origen, RFCs, TipoVerificacion, SaveInvoiceV, InvoiceModule)));
            }
        }

        public virtual void VerifyA69General(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion
                                                , CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => ValidateGeneralArticulo69ByList(Origen, TipoVerificacion, SaveInvoiceV, InvoiceModule)));
            }
        }

        public virtual void VerifyA69BGeneral(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion
                                                , CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => ValidateGeneralArticulo69B_ByList(Origen, TipoVerificacion, SaveInvoiceV, InvoiceModule)));
            }
        }

        /// <summary>
        /// Each of these starters returns before its validation completes, so the result fields are
        /// not ready when the call returns.
        /// </summary>
        public virtual void VerifyA69BIndividual(CLS_Enums_Info.OriginType Origen, string RFCs, CLS_Enums_Info.VerificationType TipoVerificacion
                                                , CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => ValidateIndividualArticulo69B(Origen, RFCs, TipoVerificacion, SaveInvoiceV, InvoiceModule)));
            }
        }

        #endregion VERIFY

        #region SENDMAIL
        /// <summary>
        /// Calls SendMailArticle69 with only five arguments, so no DOF, notification or summary
        /// tables are passed.
        /// </summary>
        public virtual void SendMailArticle(int IdBitacora, CLS_Enums_Info.ArticleType CurrentArticle, DataTable dt, string EmailTo, string EmailCC)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => SendMailArticle69(IdBitacora, CurrentArticle, dt, EmailTo, EmailCC)));
            }

        }

        /// <summary>
        /// The lambda captures the table, row selector and date string and hands them to
        /// AcuseVerificacionArticulo on a background thread.
        /// </summary>
        public virtual void AcuseVerificacion(DataTable dt, CLS_Enums_Info.ArticleType CurrentArticle, GridCheckBoxRowSelector TempGridCheckMark, string FechaVerificacion)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => AcuseVerificacionArticulo(dt, CurrentArticle, TempGridCheckMark, FechaVerificacion)));
            }
        }

        /// <summary>
        /// Runs SendMailConcentradoLN on a background thread with the report options and data sets
        /// passed in; with FORM off, nothing is queued and no error is recorded.
        /// </summary>
        public virtual void SendMailConcentrado(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.ConcentratedReport Detalles, CLS_Enums_Info.InvoicesModule Modulo,
    System.Data.DataSet DSFact, System.Data.DataSet DsConRFC, CLS_Enums_Info.SendMail SendMail, CLS_Enums_Info.DeleteFile DeleteFile, string EmailTo, string EmailCC
    , CLS_Enums_Info.SendForm SendForm, CLS_Enums_Info.TotalInvoices TotalFacturas)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    // The mail is built on a background thread from the data sets passed in. Those
                    // sets must not be changed by the caller until it finishes.
                    callback.RunMethod(new Thread(() => SendMailConcentradoLN(Article, Detalles, Modulo, DSFact, DsConRFC, SendMail, DeleteFile, EmailTo, EmailCC, SendForm)));
                }
            }
        }

        #endregion SENDMAIL

        #endregion METODOS PARA IMPLEMENTAR ASINCRONOS - PROGRAMACIÓN INFORMÁTICA
    }
}
