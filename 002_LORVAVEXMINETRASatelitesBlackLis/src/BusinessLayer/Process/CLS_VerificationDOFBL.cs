/*
 * Runs list-verification and document download jobs for a host application on background threads,
 * reporting progress as events tagged with a StepCustom string. Each constructor first builds or
 * copies the process descriptor in LorvavexProcess, then creates the background callback, then
 * connects S0Client when the descriptor's SERVER0 flag is set. The public wrapper methods start a
 * worker thread only when the descriptor's FORM flag is set. Workers such as
 * LoadDefaultValuesDOF69B and LoadListURL fire SHOWLOADING, then a result step carrying a table,
 * then HIDELOADING. Inner methods that take a ref bool catch exceptions, record them with AddError
 * and report false. The calling worker turns that false into StopByError, which fires SHOWERROR
 * with the collected messages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification; 
using System.Data.Common;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF; 

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    /// <summary>
    /// Worker threads, the S0Client request handler and the calling thread all read and write the
    /// same instance fields, such as ErrorList, HasError, NumeroPaso and DescripcionPaso.
    /// </summary>
    public class CLS_VerificationDOFBL
    {
        #region VARIABLES DE CLASE
        /// <summary>
        /// Created by SetThread. Every step event in this class goes through its FireEvent, and its
        /// GralCallBack handler forwards each event to OnCallback. Its RunMethod starts the worker
        /// threads.
        /// </summary>
        protected CLS_BackgroundCallBack callback;

        public CLS_ConfiguracionLNInfo ConfigLNInfo; 

        /// <summary>
        /// Only the first two constructors set this. The third leaves it null. Its value is handed
        /// to CLS_DownloadBL.
        /// </summary>
        public string IDProcess_SZ;

        /// <summary>
        /// Worker catch blocks set this, and their finally blocks read it to choose between
        /// StopByError and a normal finish. ResetError clears it only when ErrorList has entries.
        /// </summary>
        private bool HasError = false;
         
        public DataTable dtConcentrado;
        #endregion

        #region VARIABLES PUBLICAS

        /// <summary>
        /// A Status request from S0Client reads this field and DescripcionPaso. While LoadListURL
        /// runs, the reply is "1: Cargando Lista de URLs." with Data "1".
        /// </summary>
        public string NumeroPaso = string.Empty;

        public string DescripcionPaso = string.Empty;  

        public string ProcessName = string.Empty;

        #region DOF

        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }

        public virtual CLS_ServerZeroClient S0Client { get; set; } 

        public enum ListType
        {
            Art69 = 0,
            Art69B = 1
        }
        #endregion

        #endregion

        #region PROPIEDADES 
        public List<string> ErrorList { get; set; }
        /// <summary>
        /// This property has no storage of its own. It reads and writes
        /// VerificationDAL.ConnectionString, so the DAL and every SqlConnection created in this
        /// class share one value. VerificationDAL is a field initializer, so it already exists when
        /// a constructor body runs.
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
        public CLS_ConfiguracionLNBAL ConfigLN = new CLS_ConfiguracionLNBAL();
        public VerificationType VerifyType { get; set; }
        public ArticleType ArtType { get; set; }
        public OriginType OriginType { get; set; }
        public GeneralOrIndividual StyleType { get; set; }
        public string RFCs { get; set; }
        public bool AutoSend { get; set; }
        public DataTable dtResultGeneral { get; set; }
        public DataTable dtResultIndividual { get; set; }
        /// <summary>
        /// Sent to the host as IntValue of the IDBITACORA step in
        /// ValidateGeneralArticulo69BDOF_ByList. Nothing shown assigns it, so it holds whatever the
        /// caller set, or 0.
        /// </summary>
        public int BitacoraId { get; set; }

        public string strResult { get; set; }

        public string PathLORVAVEX { get; set; }
        public InvoicesModule InvoiceMod { get; set; }
        public SaveInvoiceTotals SaveInvoice { get; set; }


        public DataTable dtResultDOFGeneral { get; set; }
        public DataTable dtResultDOFIndividual { get; set; }
        public DataTable dtResultNotifGeneral { get; set; }
        public DataTable dtResultNotifIndividual { get; set; }
        public OriginVerification OriginVer { get; set; }
        #endregion

        #region DECLARACION DE CLASES
        public CLS_VerificationDOFDAL VerificationDAL = new CLS_VerificationDOFDAL();
        /// <summary>
        /// Used by ValidateGeneralDOF69B_ByList and ValidateIndividualDOF69B. In
        /// ValidateGeneralArticulo69BDOF_ByList a local of the same name and a different type hides
        /// this field.
        /// </summary>
        CLS_VerificationDOFBAL VerificacionBAL = new CLS_VerificationDOFBAL();
        #endregion

        #region DATASET Y DATATABLE

      
        public DataSet DsConcentrado = new DataSet();
      

        public DataSet DsFacturas = new DataSet();
         

        public DataTable DT_Result_Concentrado = new DataTable();
         

        public DataTable DT_Result = new DataTable();

        #region DOF
         
        #endregion

        #region CONCENTRADO AGREGADO A BITACORA

        
        public DataTable DT_Result_ConcentradoBitacora = new DataTable();

        
        public DataTable DT_Result_Bitacora = new DataTable();

        #endregion

        #endregion

        #region DELEGADOS Y EVENTOS
        public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);
        /// <summary>
        /// Raised from Callback_GralCallBack with the inner Response, and only while
        /// LorvavexProcess.FORM is true.
        /// </summary>
        public event Callback OnCallback; 
        #endregion

        #region CONSTRUCTORES 
        public CLS_VerificationDOFBL()
        {
            // The order matters. GetProcess fills LorvavexProcess, which ConnectToServer0 reads.
            // SetThread must create callback first, because a connection failure calls
            // StopByError, which fires events through it.
            GetProcess("");
            SetThread(); 
            ConnectToServer0();
            IDProcess_SZ = "";
        }
        /// <summary>
        /// GetProcess marks SERVER0 true for a non-empty ID, so this constructor attempts the
        /// connection. A null or empty ID behaves like the parameterless constructor, except that
        /// IDProcess_SZ stores the argument.
        /// </summary>
        public CLS_VerificationDOFBL(string IDProcess)
        {
            GetProcess(IDProcess);
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = IDProcess;
        } 
        /// <summary>
        /// Copies the supplied descriptor instead of building a default one. A non-empty IDProcess
        /// replaces its PROCESSID and forces SERVER0 on before ConnectToServer0 runs.
        /// </summary>
        public CLS_VerificationDOFBL(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            SetProcess(_LorvavexProcess, IDProcess);
            SetThread();
            ConnectToServer0();  
        }
        #endregion

        #region METODOS PUBLICOS 
        #region METODOS PARA INTEGRARSE A NASAPROCESS
        #region METODOS BASE PARA MANEJO EXTERNO DEL PROCESO 
        /// <summary>
        /// Does nothing unless a descriptor exists with SERVER0 set. Any exception, including one
        /// from Connect, is recorded and ends in StopByError.
        /// </summary>
        public virtual void ConnectToServer0()
        {
            try
            {
                if (LorvavexProcess != null && LorvavexProcess.SERVER0)
                {
                    CLS_ServerZeroClient.Client_Info _CLSZero = new CLS_ServerZeroClient.Client_Info()
                    {
                        Id = LorvavexProcess.PROCESSID,
                        Module = LorvavexProcess.MODULE,
                        Name = LorvavexProcess.NAME,
                        Description = LorvavexProcess.DESCRIPTION
                    };
                    S0Client = new CLS_ServerZeroClient(_CLSZero);
                    // Both handlers are attached before Connect is called, so any status or
                    // request raised from the connection already has a handler.
                    S0Client.OnServerZeroConnection += Client_OnServerZeroConnection;
                    S0Client.OnResquest += Client_OnResquest;
                    S0Client.Connect(LorvavexProcess.SERVER0IP, LorvavexProcess.SERVER0PORT, 1000);
                }
            }
            catch (Exception _error)
            {
                AddError(string.Format("ConnectToServer0:{0}", _error.Message));
                StopByError();
            }
        }
        public virtual void GetProcess(string IDProcess)
        {
            try
            {
                // The descriptor is built only when none exists yet. On a later call the IDProcess
                // argument is ignored and the existing values stay.
                if (LorvavexProcess == null)
                {
                    CLS_LorvavexProcess_BAL _LorvavexProcessBAL = new CLS_LorvavexProcess_BAL();
                    LorvavexProcess = new CLS_LorvavexProcess_Info()
                    {
                        Id = 1,
                        PROCESSID = (string.IsNullOrEmpty(IDProcess) ? "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB" : IDProcess),
                        MODULE = "ListasNegras", //NAME DE LA APLICACION
                        NAME = "DescargaListas",//METODO AL QUE PERTENECE LA CLASE
                        DESCRIPTION = "Verificacion listas negras DOF 69B desde el servidor de Lorvavex", //DESCRIPCION DE LA CLASE
                        ISAUTO = true, //ES EJECUCION AUTOMATICA
                        SERVER0 = ((string.IsNullOrEmpty(IDProcess) ? 0 : 1) == 0 ? false : true), //CON SERVERZERO
                        FORM = false, //CON FORMULARIO DEBE SER 0
                        SERVER0IP = "localhost", //IP DEL SERVIDOR
                        SERVER0PORT = 3578 //PUERTO DE ESCUCHA DEL SERVIDOR
                    };
                }
            }
            catch (Exception _error)
            {
                AddError(string.Format("GetProcess:{0}", _error.Message));
                StopByError();
            }
        }
        /// <summary>
        /// Values are copied field by field into this instance's own descriptor, which is created
        /// here when it was null. Later SetIsAuto, SetWithServer0 or SetWithForm calls therefore do
        /// not change the caller's object. A null source leaves the descriptor as it is.
        /// </summary>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess,string IDProcess)
        { 
            if(LorvavexProcess == null)
            { 
                    LorvavexProcess = new CLS_LorvavexProcess_Info();
            }
            if (_LorvavexProcess != null)
            {
              LorvavexProcess.Id = _LorvavexProcess.Id;
              // With IDProcess "abc", PROCESSID becomes "abc" and SERVER0 is forced to true even
              // if the source said false. With an empty IDProcess, both values come from the
              // source.
              LorvavexProcess.PROCESSID = (string.IsNullOrEmpty(IDProcess) ? _LorvavexProcess.PROCESSID : IDProcess);
              LorvavexProcess.MODULE = _LorvavexProcess.MODULE;
              LorvavexProcess.NAME = _LorvavexProcess.NAME;
              LorvavexProcess.DESCRIPTION = _LorvavexProcess.DESCRIPTION;
              LorvavexProcess.ISAUTO = _LorvavexProcess.ISAUTO;
              LorvavexProcess.SERVER0 = (string.IsNullOrEmpty(IDProcess) ? _LorvavexProcess.SERVER0 : true);
              LorvavexProcess.FORM = _LorvavexProcess.FORM;
              LorvavexProcess.SERVER0IP = _LorvavexProcess.SERVER0IP;
              LorvavexProcess.SERVER0PORT= _LorvavexProcess.SERVER0PORT; 
            }
        }
        /// <summary>
        /// Copies every field as is. Unlike the constructor path, it does not connect.
        /// ConnectToServer0 must be called separately for a new SERVER0 value to take effect.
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
        /// Each call replaces callback with a new object. Events fired afterwards go only through
        /// the new one, whose handler is attached here.
        /// </summary>
        public virtual void SetThread()
        {
            callback = new CLS_BackgroundCallBack();
            callback.GralCallBack += Callback_GralCallBack; 
        }
        #region PROPIEDADES PARA SETEAR USO DE PROCESO
        /// <summary>
        /// These setters only change flags that later checks read. FORM decides whether wrapper
        /// methods start threads and whether events reach OnCallback. SERVER0 is read by
        /// ConnectToServer0 and by the disconnect checks in StopByError and Finish.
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
        /// <summary>
        /// The list is created on first use. Messages pile up until ResetError replaces the list or
        /// a worker clears it at its start.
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
        /// Creating the list here means string.Concat below always gets a list, so SHOWERROR
        /// carries an empty message when nothing was recorded.
        /// </summary>
        public virtual void StopByError()
        {
            if (ErrorList == null)
            {
                ErrorList = new List<string>();
            }
            // LorvavexProcess is dereferenced here without a null check. S0Client is only assigned
            // in ConnectToServer0, which requires LorvavexProcess to be non-null.
            if(S0Client != null && LorvavexProcess.SERVER0)
            { 
                S0Client.Disconnect(); 
            }
            callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "HIDELOADING"
            });
            // HIDELOADING is fired before SHOWERROR. Concat joins messages with no separator, so
            // ["LoadListURL:x", "y"] becomes "LoadListURL:xy".
            callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "SHOWERROR",
                MssgGral = string.Concat(ErrorList)
            });
        }
        /// <summary>
        /// Ends a run the way StopByError does, with a disconnect and HIDELOADING, then fires
        /// SHOWMSSG with the given text instead of an error.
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
        /// Disconnects and hides the loading indicator, with no message step.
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
        /// A null or empty ErrorList leaves HasError unchanged, so HasError can stay true after
        /// this call.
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
        #endregion
        //Metodos para consumirlo desde un aplicativo que funciona de manera delgada 
        #region METODOS GENERICOS DE LORVAVEX PROCESS
        //AUTOMATICO
        public virtual void ValidateGeneralArticulo69BDOF_ByList(OriginType Origen, VerificationType TipoVerificacion, SaveInvoiceTotals SaveInvoiceV, InvoicesModule InvoiceModule)
        {
            CLS_DownloadBL DownloadBL = new CLS_DownloadBL(IDProcess_SZ);
            CLS_VerificationBAL VerificacionBAL = new CLS_VerificationBAL();
            SqlConnection Connection = new SqlConnection(ConnectionString);
            try
            {
                Connection.Open();//Abrimos una conexion generica
                DataTable InvoiceHeaders = new DataTable();
                // The finally block still runs after this return. The connection is closed and
                // IDBITACORA is fired on every path, including the error path.
                return;
            }
            catch (Exception)
            {
                // No message is added here, so SHOWERROR carries only what ErrorList already held,
                // plus whatever Open threw is lost.
                StopByError();
            }
            finally
            {
                Connection.Close();
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "IDBITACORA",
                    IntValue = BitacoraId
                });
            } 
        }

        public virtual void LoadDefaultValuesDOF(OriginType Origen, ArticleType CurrentArticle)
        {
             
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {
                // The worker runs only when FORM is set. Otherwise this call does nothing except
                // ResetError.
                callback.RunMethod(new Thread(() => LoadDefaultValuesDOF69B(Origen, CurrentArticle)));
            }
            // Runs on the calling thread right after RunMethod returns, and also when no thread
            // was started.
            ResetError();
        }
        public virtual void LoadDefaultValuesDOF69B(OriginType Origen, ArticleType CurrentArticle)
        {
            SqlConnection Connection = new SqlConnection(ConnectionString);
            try
            {
                Connection.Open();
                bool Result = true;
                if (dtResultDOFGeneral != null)
                {
                    // The previous result is released and replaced with an empty table before any
                    // query. On failure dtResultDOFGeneral ends up null, because the failing load
                    // returns null. For ArticleType.Folios it stays empty and only HIDELOADING
                    // fires.
                    dtResultDOFGeneral.Dispose();
                }
                dtResultDOFGeneral = new DataTable();
                if (CurrentArticle != ArticleType.Folios)
                {
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = "Obteniendo datos verificados del DOF 69B",
                        MssgGral = "Por favor espere..."
                    });
                    this.dtResultDOFGeneral = LoadGridDOFGeneralA69B(OriginType.Todos, LoadType.CargarGrid, ref Result, ref Connection);
                    if (!Result)
                    {
                        // Turns the false flag into the catch path, so StopByError shows the
                        // message that LoadGridDOFGeneralA69B recorded.
                        throw new Exception();
                    }
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "LOADONGRIDDOF",
                        TableValue = dtResultDOFGeneral
                    }); 
                }
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HIDELOADING"
                }); 
                return;
            }
            catch (Exception)
            {
                Connection.Close();
                StopByError();
            }
            finally
            {
                Connection.Close();
            } 
        }

        /// <summary>
        /// Catches any exception from the BAL, records it with a "LoadGridDOFGeneralA69B:" prefix,
        /// sets _result to false and returns null. The connection is only passed through. The
        /// caller opens and closes it.
        /// </summary>
        public DataTable LoadGridDOFGeneralA69B(OriginType Origen, LoadType Verificar, ref bool _result, ref SqlConnection Connection)
        {
            try
            {
                var RFCDOF69B = new CLS_RFCDOF69BBAL();
                DataTable MyResult = new DataTable();
                MyResult = RFCDOF69B.LoadGridDOFGeneralA69B(Origen, Verificar, Connection);
                _result = true;
                return MyResult;
            }
            catch(Exception e)
            {
                _result = false;
                AddError(string.Format("LoadGridDOFGeneralA69B:{0}", e.Message));
                return null; 
            } 
        }
        /// <summary>
        /// Same contract as LoadGridDOFGeneralA69B, for the individual grid: returns the table with
        /// _result true, or null with _result false and a prefixed error.
        /// </summary>
        public DataTable LoadGridDOFIndividualA69B(OriginType Origen, LoadType Verificar, ref bool _result, ref SqlConnection Connection)
        {
            try
            {
                var RFCDOF69B = new CLS_RFCDOF69BBAL();
                DataTable MyResult = new DataTable();
                MyResult = RFCDOF69B.LoadGridDOFIndividualA69B(Origen, Verificar, Connection);
                _result = true;
                return MyResult;
            }
            catch (Exception e)
            {
                _result = false;
                AddError(string.Format("LoadGridDOFIndividualA69B:{0}", e.Message));
                return null;
            }
        }

        /// <summary>
        /// Forwards every argument to VerificacionBAL. _result is true only when that call returns
        /// without throwing. On failure the message is recorded and nothing is rethrown.
        /// </summary>
        public void ValidateGeneralDOF69B_ByList(OriginType Origen,
                VerificationType TipoVerificacion, ref bool _result, ref SqlConnection Connection, int IdB,
                SaveInvoiceTotals SaveInvoiceV, InvoicesModule InvoiceModule, OriginVerification OrigenVerificacion, string ClaveVerificacion)
        {
   
            try
            {
                this.VerificacionBAL.ValidateGeneralDOF69B_ByList(Origen, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OrigenVerificacion, ClaveVerificacion);
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("ValidateGeneralDOF69B_ByList:{0}", ex.Message));
            } 
        }

        /// <summary>
        /// Same contract as the general variant, with the RFC list passed through from _RFCs. The
        /// RFCs property is not read here.
        /// </summary>
        public void ValidateIndividualDOF69B(OriginType Origen, string _RFCs,
                VerificationType TipoVerificacion, ref bool _result, ref SqlConnection Connection, int IdB,
                SaveInvoiceTotals SaveInvoiceV, InvoicesModule InvoiceModule, OriginVerification OrigenVerificacion, string ClaveVerificacion)
        {

            try
            {
                this.VerificacionBAL.ValidateIndividualDOF69B(Origen, _RFCs, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OrigenVerificacion, ClaveVerificacion);
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("ValidateIndividualDOF69B:{0}", ex.Message));
            }
        }

        

        //MANUAL
        public virtual void LoadListURLDOF()
        {

            // Same gating as LoadDefaultValuesDOF: a thread starts only when FORM is set, and
            // ResetError always runs afterwards on the calling thread.
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {
                callback.RunMethod(new Thread(() => LoadListURL())); 
            }
            ResetError();
        }

        public virtual void DownLoadURLsDOF(LORVAVEX.MINETRA.WinForms.Common.GridCheckBoxRowSelector TempGridCheckMark, string DownloadDirectory)
        {

            // Starts DownLoadURLs on a worker thread when FORM is set, then resets errors on the
            // calling thread.
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {
                callback.RunMethod(new Thread(() => DownLoadURLs(TempGridCheckMark, DownloadDirectory)));
            }
            ResetError();
        }
        public virtual void VerOficiosDOF(LORVAVEX.MINETRA.WinForms.Common.GridCheckBoxRowSelector TempGridCheckMark, string Default_Browser_Path)
        {

            // Starts VerOficios on a worker thread when FORM is set, then resets errors on the
            // calling thread.
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {
                callback.RunMethod(new Thread(() => VerOficios(TempGridCheckMark, Default_Browser_Path)));
            }
            ResetError();
        }

        public virtual void LoadListURL()
        {
            try
            {
                // Errors are cleared at the start so that a SHOWERROR from this run carries only
                // this run's messages.
                HasError = false;
                if (ErrorList != null) ErrorList.Clear();
                DescripcionPaso = "Cargando Lista de URLs."; NumeroPaso = "1";
                bool _Load = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Cargando URLs de descarga sitio oficial.",
                    MssgGral = "Por favor espere..."
                });
                DataTable dtResult = LoadListURL(ref _Load);
                if (!_Load)
                {
                    throw new Exception();
                }
                // On success it fires LOADONGRIDOFICIAL and HIDELOADING but does not call Finish,
                // so S0Client stays connected.
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRIDOFICIAL",
                    TableValue = dtResult
                });
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HIDELOADING"
                }); 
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
        /// Returns the BAL's URL table with _result true. On any exception it records a
        /// "LoadListURL:" message and returns null with _result false.
        /// </summary>
        public virtual DataTable LoadListURL(ref bool _result)
        { 
            DataTable MyResult = new DataTable();
            try
            {
                var RFCDOF69B = new CLS_RFCDOF69BBAL();
                MyResult = RFCDOF69B.GetListURL(); 
                _result = true;
                return MyResult;
            }
            catch (Exception e)
            {
                _result = false;
                AddError(string.Format("LoadListURL:{0}", e.Message));
                return null;
            }
        }
        /// <summary>
        /// The finally block decides the ending. Failure goes to StopByError. Success goes to
        /// Finish with a message, which also disconnects S0Client.
        /// </summary>
        public virtual void DownLoadURLs(LORVAVEX.MINETRA.WinForms.Common.GridCheckBoxRowSelector TempGridCheckMark, string DownloadDirectory)
        { 
            try
            {
                HasError = false;
                if (ErrorList != null) ErrorList.Clear();
                DescripcionPaso = "Descargar Lista de URLs Oficios."; NumeroPaso = "1";
                bool _Load = true;
                DownLoadURLs(TempGridCheckMark, DownloadDirectory, ref _Load); 
                if (!_Load)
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
        /// Walks the selected grid rows in order and downloads each URL_doc. The first failing row
        /// ends the loop, so later rows are not attempted and earlier files stay downloaded.
        /// </summary>
        public virtual void DownLoadURLs(LORVAVEX.MINETRA.WinForms.Common.GridCheckBoxRowSelector TempGridCheckMark, string DownloadDirectory, ref bool _result)
        {
            try
            {
                var RFCNotificaciones = new Notificaciones.CLS_RFCNotificaciones69BBAL();
                // Used for the progress text. With 5 selected rows, the second one shows
                // "Descargando 2 de 5".
                int Total = TempGridCheckMark.SelectedCount;
                for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                {
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = string.Format("Descargando {0} de {1}", i + 1, Total),
                        MssgGral = "Por favor espere..."
                    });
                    string[] result;
                    string url = (TempGridCheckMark.GetSelectedRow(i) as System.Data.DataRowView)["URL_doc"].ToString() ?? "";
                    string NumOficio = (TempGridCheckMark.GetSelectedRow(i) as System.Data.DataRowView)["NUM_OFICIO"].ToString();
                    // The file name is the last '/'-separated segment. "folder/sub/file.pdf" gives
                    // "file.pdf", and a URL with no '/' gives the whole string.
                    result = url.Split(new string[] { "/" }, StringSplitOptions.None);
                    if (result.Length > 0)
                    {
                        string filename = result[result.Length - 1].ToString();
                        RFCNotificaciones.DownLoadURLs(DownloadDirectory, url, filename);
                    }
                }
                _result = true;
            }
            catch (Exception e)
            {
                _result = false;
                AddError(string.Format("DownLoadURLs:{0}", e.Message));
            }
        }
        public virtual void VerOficios(LORVAVEX.MINETRA.WinForms.Common.GridCheckBoxRowSelector TempGridCheckMark, string Default_Browser_Path)
        { 
            try
            {
                HasError = false;
                if (ErrorList != null) ErrorList.Clear();
                DescripcionPaso = "Abriebdo de URLs de Oficios."; NumeroPaso = "1";
                bool _Load = true;
                VerOficios(TempGridCheckMark, Default_Browser_Path, ref _Load);
                if (!_Load)
                {
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                // HasError is read in finally. HIDELOADING fires on both paths, so after an error
                // the host receives it twice, once from StopByError and once here.
                HasError = true; 
            }
            finally
            {
                if (HasError)
                {
                        StopByError();
                }
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HIDELOADING"
                });
            }
        }
        /// <summary>
        /// Fires a progress step for every selected row but opens only rows whose URL_doc is not
        /// empty. Each opened URL is preceded by a 2000 ms pause, so 3 URLs take at least 6
        /// seconds.
        /// </summary>
        public virtual void VerOficios(LORVAVEX.MINETRA.WinForms.Common.GridCheckBoxRowSelector TempGridCheckMark, string Default_Browser_Path, ref bool _result)
        {
            try
            {
                var RFCDOF69B = new CLS_RFCDOF69BBAL();
                int Total = TempGridCheckMark.SelectedCount;
                for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                {
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = string.Format("Abriendo {0} de {1}", i + 1, Total),
                        MssgGral = "Por favor espere..."
                    });
                    string url = (TempGridCheckMark.GetSelectedRow(i) as System.Data.DataRowView)["URL_doc"].ToString() ?? "";
                    if( !string.IsNullOrEmpty(url) )
                    {
                        System.Threading.Thread.Sleep(2000);
                        RFCDOF69B.VerOficiosDOF(url, Default_Browser_Path);
                    }
                }
                // The selection is cleared only after every row has been processed. If any open
                // throws, the selection stays as it was.
                TempGridCheckMark.ClearSelection();
                _result = true;
            }
            catch (Exception e)
            {
                _result = false;
                AddError(string.Format("VerOficios:{0}", e.Message));
            }
        }

        /// <summary>
        /// Events tagged CONTROLARDESDEAQUI are never forwarded. All other events reach OnCallback
        /// only while FORM is true, so with FORM false the host sees no progress at all.
        /// </summary>
        void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            if (e.Response.StepCustom != "CONTROLARDESDEAQUI")
            {
                if (LorvavexProcess != null && LorvavexProcess.FORM)
                {
                    OnCallback.Invoke(this, e.Response);
                } 
            }
        }
        void Client_OnServerZeroConnection(CLS_ServerZeroClient.ConnectionStatus e)
        {
            // A failed connection is recorded and ends the run. StopByError then calls Disconnect,
            // because S0Client is set and SERVER0 is true.
            if( !e.IsConnected )
            {
                AddError("No se pudo conectar con ServerZero");
                StopByError();
            }
        }
        /// <summary>
        /// Every request is answered with a response carrying the request Id and a UTC timestamp.
        /// Start, Cancel and Exit only send an OK reply and change no state here. A request type
        /// not listed is answered with OK left unset.
        /// </summary>
        void Client_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {

            CLS_ServerZeroClient.Response r = new CLS_ServerZeroClient.Response(e.Id);

            switch (e.ResquestType)
            {
                case CLS_ServerZeroClient.eRequestType.Status:
                    {
                        r.OK = true;
                        r.Description = string.Format("{0}: {1}", NumeroPaso, DescripcionPaso);
                        r.Data = NumeroPaso;
                    }
                    break;
                case CLS_ServerZeroClient.eRequestType.Start:
                    {  
                        r.OK = true;
                        r.Description = "Proceso iniciado por ServerZero";
                    }
                    break;
                case CLS_ServerZeroClient.eRequestType.Cancel:
                    {
                        r.OK = true;
                        r.Description = "Proceso cancelado por ServerZero";
                    }
                    break;
                case CLS_ServerZeroClient.eRequestType.Exit:
                    {
                        r.OK = true;
                        r.Description = "Cerrado por ServerZero";
                    }
                    break;
            }
            r.ResponseDate = DateTime.UtcNow;
            // The reply is sent through the S0Client field rather than the sender argument.
            S0Client.SendResponse(r);
        }

        #endregion
        #endregion
        #endregion
    }
}
