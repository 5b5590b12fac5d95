/*
 * Exports article 69B header and detail data to Excel files on a background thread and reports
 * progress, errors and completion as events through a shared background-callback object. It can
 * also register the process with a Server0 client. Each constructor first fills the
 * LorvavexProcess settings, with defaults or a copy. It then calls SetThread to create the
 * callback and subscribe to it, and finally ConnectToServer0. Errors build up in ErrorList until
 * StopByError shows them. Finish and StopByError both disconnect the Server0 client and hide the
 * loading indicator. Events reach OnCallback subscribers only when the FORM flag is set.
 */
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;

using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    /// <summary>
    /// Each constructor calls the virtual methods GetProcess or SetProcess, SetThread and
    /// ConnectToServer0, in that order. Overrides in a subclass therefore run before the subclass
    /// constructor body.
    /// </summary>
    public class CLS_FuncionesBL
    {
        #region EVENTS
        public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);
        /// <summary>
        /// Raised only from Callback_GralCallBack, so handlers receive events only while
        /// LorvavexProcess.FORM is true.
        /// </summary>
        public event Callback OnCallback;
        #endregion

        #region OBJECTS
        /// <summary>
        /// Created by SetThread. Every FireEvent call in this class goes through it and comes back
        /// through Callback_GralCallBack, so it must exist before any export, Finish or
        /// StopByError.
        /// </summary>
        protected CLS_BackgroundCallBack callback;
        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }
        public virtual CLS_ServerZeroClient S0Client { get; set; }
        /// <summary>
        /// Created lazily by AddError or StopByError. StopByError joins the entries with no
        /// separator.
        /// </summary>
        public List<string> ErrorList { get; set; }
        public CLS_VerificationDOFDAL VerificationDAL = new CLS_VerificationDOFDAL();
        private CLS_VerificationDOFBAL VerificacionBAL = new CLS_VerificationDOFBAL();
        #endregion

        #region VARIABLE
        /// <summary>
        /// The value lives on VerificationDAL, so the getter and setter only pass it through.
        /// </summary>
        public string ConnectionString
        {
            get { return VerificationDAL.ConnectionString; }
            set { VerificationDAL.ConnectionString = value; }
        }
        public bool AutoSend { get; set; }
        private bool HasError = false;
        /// <summary>
        /// Read by Client_OnResquest for GetStatus. With NumeroPaso "3" and DescripcionPaso
        /// "Descargando", Description becomes "3: Descargando" and Data becomes "3".
        /// </summary>
        public string NumeroPaso = string.Empty;
        public string DescripcionPaso = string.Empty;
        public string ProcessName = string.Empty;
        /// <summary>
        /// The default constructor sets this to "" and the id constructor sets it to the given id.
        /// The copy constructor leaves it null.
        /// </summary>
        public string IDProcess_SZ;
        #endregion

        #region BEHAVIOR
        /// <summary>
        /// GetProcess with an empty id sets SERVER0 to false, so ConnectToServer0 then does
        /// nothing.
        /// </summary>
        public CLS_FuncionesBL()
        {
            GetProcess(String.Empty);
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = "";
        }

        /// <summary>
        /// A non-empty id turns SERVER0 on, so the constructor connects to localhost port 3578. An
        /// empty id behaves exactly like the default constructor.
        /// </summary>
        public CLS_FuncionesBL(string IDProcess)
        {
            GetProcess(IDProcess);
            this.SetThread();
            this.ConnectToServer0();
            IDProcess_SZ = IDProcess;
        }

        /// <summary>
        /// A non-empty IDProcess replaces the copied PROCESSID and forces SERVER0 on.
        /// </summary>
        public CLS_FuncionesBL(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            SetProcess(_LorvavexProcess, IDProcess);
            this.SetThread();
            this.ConnectToServer0();
        }
        #endregion

        #region METHODS
        /// <summary>
        /// The handlers are attached before Connect, so a failed connection status reaches
        /// Client_OnServerZeroConnection. Any exception is recorded and shown through StopByError,
        /// which relies on SetThread having run first, as every constructor ensures.
        /// </summary>
        public virtual void ConnectToServer0()
        {
            try
            {
                if (LorvavexProcess != null && LorvavexProcess.SERVER0)
                {
                    CLS_ServerZeroClient.Client_Info cliInfo = new CLS_ServerZeroClient.Client_Info();
                    cliInfo.Id = LorvavexProcess.PROCESSID;
                    cliInfo.Module = LorvavexProcess.MODULE;
                    cliInfo.Name = LorvavexProcess.NAME;
                    cliInfo.Description = LorvavexProcess.DESCRIPTION;

                    S0Client = new CLS_ServerZeroClient(cliInfo);
                    S0Client.OnServerZeroConnection += new CLS_ServerZeroClient.ServerConnectionHandler(Client_OnServerZeroConnection);
                    S0Client.OnResquest += Client_OnResquest;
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
        /// Does nothing when LorvavexProcess is already set, for example by an override. Only a
        /// non-empty id turns SERVER0 on.
        /// </summary>
        public virtual void GetProcess(string IDProcess)
        {
            try
            {
                if (LorvavexProcess == null)
                {
                    CLS_LorvavexProcess_BAL LorvavexProcess_BAL = new CLS_LorvavexProcess_BAL();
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
                        SERVER0PORT = 3578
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
        /// A non-empty IDProcess overrides PROCESSID and forces SERVER0 to true. A null source
        /// leaves a fresh settings object with default field values.
        /// </summary>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            if (LorvavexProcess == null)
            {
                LorvavexProcess = new CLS_LorvavexProcess_Info();
            }

            if (_LorvavexProcess != null)
            {
                LorvavexProcess.Id = _LorvavexProcess.Id;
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
        /// Copies every field unchanged, with no id override.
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
        /// Each call replaces the callback object, so events fired afterwards go to the new one.
        /// </summary>
        public virtual void SetThread()
        {
            callback = new CLS_BackgroundCallBack();
            callback.GralCallBack += Callback_GralCallBack;
        }

        /// <summary>
        /// These setters do nothing until LorvavexProcess exists.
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

        public virtual void SetWithForm(bool _WithForm)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.FORM = _WithForm;
            }
        }

        public virtual void AddError(string _error)
        {
            if (ErrorList == null)
            {
                ErrorList = new List<string>();
            }

            ErrorList.Add(_error);
        }

        /// <summary>
        /// HIDELOADING is fired before SHOWERROR. Errors "A:x" and "B:y" are shown as "A:xB:y", and
        /// an empty list gives an empty message.
        /// </summary>
        public virtual void StopByError()
        {
            if (ErrorList == null)
            {
                ErrorList = new List<string>();
            }

            // LorvavexProcess is read without a null check, so it must be set whenever S0Client
            // exists.
            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }

            callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "HIDELOADING"
            });

            callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "SHOWERROR",
                MssgGral = string.Concat(ErrorList)
            });
        }

        /// <summary>
        /// Hides the loading indicator, then shows _mssg as a message.
        /// </summary>
        public virtual void Finish(string _mssg)
        {
            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }

            callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "HIDELOADING"
            });

            callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "SHOWMSSG",
                MssgGral = _mssg
            });
        }

        /// <summary>
        /// Only disconnects and hides the loading indicator, with no message event.
        /// </summary>
        public virtual void Finish()
        {
            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }

            callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "HIDELOADING"
            });
        }

        /// <summary>
        /// The list and HasError are reset only when at least one error is recorded. A null or
        /// empty list is left as it is.
        /// </summary>
        public virtual void ResetError()
        {
            if (ErrorList != null && ErrorList.Count > 0)
            {
                ErrorList = new List<string>();
                HasError = false;
            }
        }
        #endregion

        #region EXCEL
        /// <summary>
        /// The export starts only when FORM is true and is handed to callback.RunMethod on a new
        /// thread. Otherwise nothing is exported and only ResetError runs.
        /// </summary>
        public virtual void ExportToExcel(CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.InvoicesModule Module, string savePath, System.Data.SqlClient.SqlConnection Connection)
        {
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {
                this.callback.RunMethod(new Thread(() => ExportToExcelLN(CurrentArticle, Module, savePath, Connection)));
            }

            ResetError();
        }

        /// <summary>
        /// Shows a loading indicator, then exports one file per module. Ambos exports Guardata
        /// first and then AuditaNET. Any other module value exports nothing but still reports
        /// completion. The finally block fires HIDELOADING again on both success and failure.
        /// </summary>
        public virtual void ExportToExcelLN(CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.InvoicesModule Module, string savePath, System.Data.SqlClient.SqlConnection Connection)
        {
            try
            {
                bool _result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Exportando a Excel",
                    MssgGral = "Por favor espere..."
                });

                if (Module == CLS_Enums_Info.InvoicesModule.Ambos)
                {
                    ExportToExcelLN(CurrentArticle, nameof(CLS_Enums_Info.InvoicesModule.Guardata), savePath, Connection, ref _result);
                    // The inner method has already added its message to ErrorList. The empty
                    // exception only jumps to the catch block, where StopByError shows that
                    // message and skips the AuditaNET export.
                    if (!_result) { throw new Exception(); }

                    ExportToExcelLN(CurrentArticle, nameof(CLS_Enums_Info.InvoicesModule.AuditaNET), savePath, Connection, ref _result);
                    if (!_result) { throw new Exception(); }
                }
                else if (Module == CLS_Enums_Info.InvoicesModule.AuditaNET)
                {
                    ExportToExcelLN(CurrentArticle, nameof(CLS_Enums_Info.InvoicesModule.AuditaNET), savePath, Connection, ref _result);
                    if (!_result) { throw new Exception(); }
                }
                else if (Module == CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    ExportToExcelLN(CurrentArticle, nameof(CLS_Enums_Info.InvoicesModule.Guardata), savePath, Connection, ref _result);
                    if (!_result) { throw new Exception(); }
                }

                Finish("Exportacion Finalizada.");
            }
            catch (Exception)
            {
                this.StopByError();
            }
            finally
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HIDELOADING"
                });
            }
        }

        /// <summary>
        /// Builds the name "Concentrado_&lt;article
        /// name&gt;_&lt;module&gt;_&lt;yyyyMMddHHmmssfff&gt;.xlsx", so files differ down to the
        /// millisecond. On success it sets _result to true and returns the full path. On any
        /// exception it records the error, sets _result to false and returns "".
        /// </summary>
        public virtual string ExportToExcelLN(CLS_Enums_Info.ArticleType CurrentArticle, string Module, string savePath, System.Data.SqlClient.SqlConnection Connection, ref bool _result)
        {
            try
            {
                string figTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                string fileName = "Concentrado_" + CLS_Enums_Info.Nombre(CurrentArticle) + "_" + Module + "_" + figTime + ".xlsx";
                // Joins with a backslash, so savePath should not already end with one.
                string SavePath = savePath + "\\" + fileName;
                string result = string.Empty;

                LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones.Funciones FullDataGridsExcel = new LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones.Funciones();
                CLS_Articulo69BAL Articulo69BAL = new CLS_Articulo69BAL();
                // The data is loaded on the export thread using the caller's connection object.
                DataTable Data = Articulo69BAL.LoadHeaderAndDetail(CurrentArticle, Module, Connection);

                FullDataGridsExcel.ExportarExcel2(Data, savePath + "\\", fileName);
                
                _result = true;
                return SavePath;
            }
            catch (Exception e)
            {
                _result = false;
                AddError(string.Format("ExportToExcelLN:{0}", e.Message));
                return "";
            }
        }
        #endregion

        #region CALLBACK
        /// <summary>
        /// Events tagged CONTROLARDESDEAQUI are never forwarded. All other events are forwarded
        /// only when FORM is true.
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            if (e.Response.StepCustom != "CONTROLARDESDEAQUI")
            {
                if (LorvavexProcess != null && LorvavexProcess.FORM)
                {
                    OnCallback(this, e.Response);
                }
            }
        }

        /// <summary>
        /// Treats a lost or failed connection as fatal: it records the error and shows it through
        /// StopByError.
        /// </summary>
        void Client_OnServerZeroConnection(CLS_ServerZeroClient.ConnectionStatus e)
        {
            if (!e.IsConnected)
            {
                AddError("No se pudo conectar con ServerZero");
                StopByError();
            }
        }

        /// <summary>
        /// The response reuses the request Id. Pause, Unpause and Shutdown are only acknowledged
        /// with a text, with no change made here. Any other request type is sent with the
        /// response's default OK and Description.
        /// </summary>
        void Client_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {
            CLS_ServerZeroClient.Response response = new CLS_ServerZeroClient.Response(e.Id);
            switch (e.ResquestType)
            {
                case CLS_ServerZeroClient.eRequestType.GetStatus:
                    response.OK = true;
                    response.Description = NumeroPaso + ": " + DescripcionPaso;
                    response.Data = NumeroPaso;
                    break;
                case CLS_ServerZeroClient.eRequestType.Pause:
                    response.OK = true;
                    response.Description = "Proceso iniciado por ServerZero";
                    break;
                case CLS_ServerZeroClient.eRequestType.Unpause:
                    response.OK = true;
                    response.Description = "Proceso cancelado por ServerZero";
                    break;
                case CLS_ServerZeroClient.eRequestType.Shutdown:
                    response.OK = true;
                    response.Description = "Cerrado por ServerZero";
                    break;
            }

            // Every response, including one for an unmatched request type, is stamped in UTC and
            // sent back.
            response.ResponseDate = DateTime.UtcNow;
            S0Client.SendResponse(response);
        }
        #endregion
    }
}
