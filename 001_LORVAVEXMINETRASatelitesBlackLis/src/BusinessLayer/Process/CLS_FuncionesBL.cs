/*
 * Holds the setup and runtime glue for a blacklist verification process: it fills in a process
 * descriptor, attaches a background callback and, when the descriptor asks for it, connects to
 * ServerZero. Progress, errors and completion are reported as StepCustom events through the
 * callback, and these reach OnCallback subscribers only when the FORM flag is set. Errors pile up
 * in ErrorList until StopByError joins them into one SHOWERROR event. Excel export runs on a
 * thread started by the callback and writes one workbook per module. ServerZero requests are
 * answered with the step currently stored in NumeroPaso and DescripcionPaso.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using static LORVAVEX.PROCNASA.BusinessLayer.CLS_ServerZeroClient;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using System.Data;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public class CLS_FuncionesBL
    {
        /// <summary>
        /// Created in SetThread; StopByError, Finish and the export methods fire events through it,
        /// so SetThread must run before any of them.
        /// </summary>
        protected CLS_BackgroundCallBack callback;

        #region EVENTOS
            public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);
            public event Callback OnCallback;
        #endregion
        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }

        public virtual CLS_ServerZeroClient S0Client {get; set; }

        public List<string> ErrorList { get; set; }

        /// <summary>
        /// Reads and writes the connection string of the VerificationDAL instance, which is created
        /// by its field initializer before any constructor body runs.
        /// </summary>
        public string ConnectionString {
            get { return VerificationDAL.ConnectionString; }
            set { VerificationDAL.ConnectionString = value; }
        }

        public bool AutoSend { get; set; }

        public CLS_VerificationDOFDAL VerificationDAL = new CLS_VerificationDOFDAL();
        CLS_VerificationDOFBAL VerificacionBAL = new CLS_VerificationDOFBAL();
        bool HasError = false;

        public string IDProcess_SZ;
        /// <summary>
        /// Step number and description, set from outside this class, that the KeepAlive reply
        /// reports to ServerZero.
        /// </summary>
        public string NumeroPaso = string.Empty;
        public string DescripcionPaso = string.Empty;
        public string ProcessName = string.Empty;

        public CLS_FuncionesBL()
        {
            // GetProcess must run before ConnectToServer0, which reads LorvavexProcess, and
            // SetThread must run before it too, because a failed connection calls StopByError and
            // that fires events through callback.
            GetProcess(string.Empty);
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = "";
        }

        public CLS_FuncionesBL(string IDProcess)
        {
            // A non-empty IDProcess makes GetProcess set SERVER0 to true, so this constructor
            // connects to ServerZero, while the parameterless one does not.
            GetProcess(IDProcess);
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = IDProcess;
        }

        public CLS_FuncionesBL (CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            SetProcess(_LorvavexProcess, IDProcess);
            SetThread();
            ConnectToServer0();
        }

        public virtual void ConnectToServer0()
        {
            try
            {
                // With no descriptor or with SERVER0 false, nothing connects and S0Client stays
                // null, so the Disconnect calls elsewhere are skipped.
                if(LorvavexProcess != null && LorvavexProcess.SERVER0)
                {
                    Client_Info ClientInfo = new Client_Info()
                    {
                        Id = LorvavexProcess.PROCESSID,
                        Module = LorvavexProcess.MODULE,
                        Name = LorvavexProcess.NAME,
                        Description = LorvavexProcess.DESCRIPTION,
                    };

                    S0Client = new CLS_ServerZeroClient(ClientInfo);
                    S0Client.OnServerZeroConnection += Client_OnServerZeroConnection;
                    S0Client.OnResquest += Client_OnResquest;

                    // The outcome is reported through Client_OnServerZeroConnection, and a failed
                    // connection there also ends in StopByError.
                    S0Client.Connect(LorvavexProcess.SERVER0IP, LorvavexProcess.SERVER0PORT, 1000);
                }
            }
            catch(Exception ex)
            {
                AddError(string.Format("ConnectToServer0:{0}", ex.Message));
                StopByError();
            }
        }

        public virtual void GetProcess(string IDProcess)
        {
            try
            {
                // Builds the descriptor only when none exists yet, so one that is already set is
                // kept as it is.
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
            catch(Exception ex)
            {
                AddError(string.Format("GetProcess:{0}", ex.Message));
                StopByError();
            }
        }

        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            // Copies the source field by field into the existing descriptor instead of swapping
            // the reference, so a null source leaves the current values unchanged.
            if (LorvavexProcess == null) LorvavexProcess = new CLS_LorvavexProcess_Info();
            if(_LorvavexProcess != null)
            {
                LorvavexProcess.Id = _LorvavexProcess.Id;
                // A non-empty IDProcess overrides the source PROCESSID and forces SERVER0 to true;
                // with an empty one, both come from the source unchanged.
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

        public virtual void SetThread()
        {
            callback = new CLS_BackgroundCallBack();
            callback.GralCallBack += Callback_GralCallBack;
        }

        public virtual void SetIsAuto(bool _IsAuto)
        {
            if(LorvavexProcess != null)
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

        public virtual void SetWithForm(bool _WithForm)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.FORM = _WithForm;
            }
        }

        #region "HELPER METHODS"

        public virtual void AddError(string _error)
        {
            // The list is created on first use, so ErrorList stays null until an error is added.
            if (ErrorList == null) ErrorList = new List<string>();
            ErrorList.Add(_error);
        }

        public virtual void StopByError()
        {
            if (ErrorList == null) ErrorList = new List<string>();
            // Disconnects only when the process was set up for ServerZero, then hides the loading
            // indicator before the error message is shown.
            if (S0Client != null && LorvavexProcess.SERVER0) S0Client.Disconnect();
            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING", });
            // string.Concat joins the messages with no separator, so the errors "A:x" and "B:y"
            // appear as "A:xB:y".
            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWERROR", MssgGral = string.Concat(ErrorList), });
        }

        /// <summary>
        /// Ends a run by disconnecting from ServerZero when it is in use, hiding the loading
        /// indicator and showing the given message.
        /// </summary>
        public virtual void Finish(string _mssg)
        {
            if(S0Client != null && LorvavexProcess.SERVER0) S0Client.Disconnect();
            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING", });
            callback.FireEvent(new CLS_BackgroundResponseInfo {  StepCustom = "SHOWMSSG", MssgGral = _mssg, });
        }

        public virtual void Finish()
        {
            if (S0Client != null && LorvavexProcess.SERVER0) S0Client.Disconnect();
            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING", });
        }

        #endregion

        public virtual void ExportToExcel(CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.InvoicesModule Module, string savePath, SqlConnection Connection)
        {
            if (LorvavexProcess != null)
            {
                // Runs only when FORM is true: the export is handed to callback.RunMethod on a new
                // thread, and with FORM false the call does nothing.
                if (LorvavexProcess.FORM) callback.RunMethod(new Thread(() => ExportToExcelLN(CurrentArticle, Module, savePath, Connection)));
            }
        }

        public virtual void ExportToExcelLN(CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.InvoicesModule Module, string savePath, SqlConnection Connection)
        {
            try
            {
                bool _result = false;
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Exportando a Excel", MssgGral = "Por favor espere...", });
                // Ambos exports Guardata first and then AuditaNET, and a failure in the first
                // stops the run before the second starts.
                if (Module == CLS_Enums_Info.InvoicesModule.Ambos)
                {
                    ExportToExcelLN(CurrentArticle, CLS_Enums_Info.InvoicesModule.Guardata.ToString(), savePath, Connection, ref _result);
                    // The inner overload has already added its message to ErrorList, so this bare
                    // exception only routes control to StopByError, which shows that message.
                    if (!_result) throw new Exception();
                    ExportToExcelLN(CurrentArticle, CLS_Enums_Info.InvoicesModule.AuditaNET.ToString(), savePath, Connection, ref _result);
                    if (!_result) throw new Exception();
                }
                else if (Module == CLS_Enums_Info.InvoicesModule.AuditaNET)
                {
                    ExportToExcelLN(CurrentArticle, CLS_Enums_Info.InvoicesModule.AuditaNET.ToString(), savePath, Connection, ref _result);
                    if (!_result) throw new Exception();
                }
                else if (Module == CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    ExportToExcelLN(CurrentArticle, CLS_Enums_Info.InvoicesModule.Guardata.ToString(), savePath, Connection, ref _result);
                    if (!_result) throw new Exception();
                }

                // Finish hides the loading indicator, and the finally block then fires HIDELOADING
                // again, so hiding must tolerate a repeated event.
                Finish("Exportacion Finalizada.");
            }
            catch (Exception)
            {
                StopByError();
            }
            finally
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING", });
            }
        }

        public virtual string ExportToExcelLN(CLS_Enums_Info.ArticleType CurrentArticle, string Module, string savePath, SqlConnection Connection, ref bool _result)
        {
            try
            {
                // The timestamp runs down to milliseconds, so module Guardata gives a name like
                // "Concentrado_<article>_Guardata_<yyyyMMddHHmmssfff>.xlsx", and the two files
                // written for Ambos get different names.
                string FileNameCSV = "Concentrado_" + CurrentArticle.ToString() + "_" + Module + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx";
                string FilePath = savePath + "\\" + FileNameCSV;
                string mssgError = string.Empty;

                Funciones Exportacion = new Funciones();

                CLS_Articulo69BAL BAL = new CLS_Articulo69BAL();
                DataTable DataTableExcel = BAL.LoadHeaderAndDetail(CurrentArticle, Module, Connection);
                // The folder is passed with a trailing backslash and the file name separately,
                // which matches how FilePath is built.
                Exportacion.ExportarExcel2(DataTableExcel, savePath + "\\", FileNameCSV);
                // The caller checks the ref flag rather than the returned path; on failure the
                // flag is false and the path is empty.
                _result = true;
                return FilePath;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("ExportToExcelLN:{0}", ex.Message));
                return "";
            }
        }

        #region "EVENTOS"

        /// <summary>
        /// Relays background events to OnCallback subscribers, but only when FORM is set.
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            // Events marked CONTROLARDESDEAQUI are consumed here and never reach OnCallback
            // subscribers.
            if (e.Response.StepCustom == "CONTROLARDESDEAQUI") return;
            if (LorvavexProcess != null && LorvavexProcess.FORM) OnCallback.Invoke(this, e.Response);
        }

        private void Client_OnServerZeroConnection(ConnectionStatus e)
        {
            // A successful connection needs no action here; a failed one is recorded and ends the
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

        private void Client_OnResquest(CLS_ServerZeroClient sender, Request e)
        {
            // Each response carries the request Id so that ServerZero can match the reply to its
            // request.
            Response response = new Response(e.Id);

            switch (e.ResquestType)
            {
                // KeepAlive reports the current step, for example NumeroPaso "3" and
                // DescripcionPaso "Descarga" give the description "3: Descarga" and Data "3".
                case eRequestType.KeepAlive:
                    response.OK = true;
                    response.Description = NumeroPaso + ": " + DescripcionPaso;
                    response.Data = NumeroPaso;
                    break;
                // Start, Stop and Close are acknowledged with OK and a description, and this
                // method takes no further action for them.
                case eRequestType.Start:
                    response.OK = true;
                    response.Description = "Proceso iniciado por ServerZero";
                    break;
                case eRequestType.Stop:
                    response.OK = true;
                    response.Description = "Proceso cancelado por ServerZero";
                    break;
                case eRequestType.Close:
                    response.OK = true;
                    response.Description = "Cerrado por ServerZero";
                    break;
                // Other request types are still answered, with OK and Description left at whatever
                // values the Response constructor gives them.
                default:
                    break;
            }

            response.ResponseDate = DateTime.UtcNow;

            // A response is sent for every request, stamped with the current UTC time.
            S0Client.SendResponse(response);
        }

        #endregion
    }
}
