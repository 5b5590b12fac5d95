using System;
using System.Collections.Generic; //Para el Listado en Log de Erorres
using System.Data;
using System.Data.SqlClient;
using System.Threading;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;

using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.WinForms.Common;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    /// <summary>
    /// Runs the 69B notification loads and downloads on background threads. It reports progress
    /// through callback events and, when SERVER0 is set, to ServerZero.
    /// </summary>
    public class CLS_VerificationNotificationsBL
    {
        #region ATRIBUTOS
        #region Objetos
        public CLS_ConfiguracionLNBAL ConfigLN = new CLS_ConfiguracionLNBAL();
        public CLS_VerificationNotificationsDAL VerificationDAL = new CLS_VerificationNotificationsDAL();
        private CLS_VerificationNotificationsBAL VerificacionBAL = new CLS_VerificationNotificationsBAL();
        #endregion
       
        #region Datos de Inicio
        /// <summary>
        /// All progress and errors reach the UI through this object. It is created in SetThread.
        /// </summary>
        protected CLS_BackgroundCallBack callback;

        //System Control
        public CLS_ConfiguracionLNInfo ConfigLNInfo;
        public DataTable dtConcentrado;
        public string IDProcess_SZ;

        public event Callback OnCallback; // evento público

        private bool HasError = false;
        #endregion

        #region Datos para Listar
        /// <summary>
        /// Reported to ServerZero by SendStep. LoadListURL and DownLoadURLs update both fields.
        /// </summary>
        public string NumeroPaso = string.Empty;
        public string DescripcionPaso = string.Empty;
        public string ProcessName = string.Empty;

      //TEMP AUTO
            //VENTA
            public DataSet DsConcentrado = new DataSet();
            public DataSet DsFacturas = new DataSet();

            //COMPRA
            public DataTable DT_Result_Concentrado = new DataTable();
            public DataTable DT_Result = new DataTable();

            //BITACORA
            public DataTable DT_Result_ConcentradoBitacora = new DataTable();
            public DataTable DT_Result_Bitacora = new DataTable();
        #endregion
        #endregion

        #region PROPIEDADES
        /// <summary>
        /// Proceso LORVAVEX
        /// </summary>
        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set;} //Added virtual for Mocking
        /// <summary>
        /// Null unless SERVER0 was set when ConnectToServer0 ran.
        /// </summary>
        public virtual CLS_ServerZeroClient S0Client //Added virtual for Mocking
        {
            get;
            set;
        }

        /// <summary>
        /// Lista de errores para el Log
        /// </summary>
        public List<string> ErrorList 
        {
            get; 
            set; 
        }
        /// <summary>
        /// Delegates to VerificationDAL so this class and the DAL share one value. The grid loads
        /// open their connections with it.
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
        
        /// <summary>
        /// Defines if verify all list or only table with new items
        /// </summary>
        public CLS_Enums_Info.VerificationType VerifyType
        {
            get;
            set;
        }
        public CLS_Enums_Info.ArticleType ArtType
        {
            get;
            set;
        }
        public CLS_Enums_Info.OriginType OriginType
        {
            get;
            set;
        }
        public CLS_Enums_Info.GeneralOrIndividual StyleType
        {
            get;
            set;
        }
        /// <summary>
        /// Represents the list of RFCs captured by the user.
        /// </summary>
        public string RFCs
        {
            get;
            set;
        }

        /// <summary>
        /// Defines if save the results on database.
        /// </summary>
        public bool AutoSend //(DW)
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the result of the entire query on the view.
        /// </summary>
        public DataTable dtResultGeneral
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the result of the individual query on the view.
        /// </summary>
        public DataTable dtResultIndividual
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the ID of the global log for the inserted info.
        /// </summary>
        public int BitacoraId //(DW)
        {
            get;
            set;
        }
        public string strResult //(DW)
        {
            get;
            set;
        }
        public string PathLORVAVEX //(DW)
        {
            get;
            set;
        }

        

        /// <summary>
        /// Represents the Invoice Modules.
        /// </summary>
        public CLS_Enums_Info.InvoicesModule InvoiceMod
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the Invoice Modules.
        /// </summary>
        public CLS_Enums_Info.SaveInvoiceTotals SaveInvoice //(DW)
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the data of the query to verify the notifications on DOF
        /// </summary>
        public DataTable dtResultDOFGeneral //(DW)
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the data of the query to verify the notifications on DOF
        /// </summary>
        public DataTable dtResultDOFIndividual //(DW)
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the data of the query to verify the notifications on notifications
        /// </summary>
        public DataTable dtResultNotifGeneral //(DW)
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the data of the query to verify the notifications on notifications
        /// </summary>
        public DataTable dtResultNotifIndividual //(DW)
        {
            get;
            set;
        }

        /// <summary>
        /// Represents the new verification type
        /// </summary>
        public CLS_Enums_Info.OriginVerification OriginVer //(DW)
        {
            get;
            set;
        }

        #endregion

        #region CONSTRUCTOR
        public CLS_VerificationNotificationsBL()
        {
            // An empty id gives the built-in process with SERVER0 off, so no connection is
            // attempted.
            GetProcess("");
            // SetThread must run before ConnectToServer0, because a failed connection calls
            // StopByError, which fires events through callback.
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = "";
        }
        public CLS_VerificationNotificationsBL(string IDProcess)
        {
            GetProcess(IDProcess);
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = IDProcess;
        }
        public CLS_VerificationNotificationsBL(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            // A non-empty IDProcess forces SERVER0 on before the connection is attempted.
            SetProcess(_LorvavexProcess, IDProcess);
            SetThread();
            ConnectToServer0();
        }
        #endregion

        #region PRIVADOS
        /// <summary>
        /// Connects only when LorvavexProcess.SERVER0 is set, so S0Client stays null otherwise.
        /// Both handlers are attached before Connect so the connection status and any early request
        /// reach them.
        /// </summary>
        public virtual void ConnectToServer0()
        {
            //Connects with ServerZero
            try
            {
                if (LorvavexProcess != null)
                {
                    if (LorvavexProcess.SERVER0)
                    {
                        CLS_ServerZeroClient.Client_Info _client = new CLS_ServerZeroClient.Client_Info { Id = LorvavexProcess.PROCESSID, Module = LorvavexProcess.MODULE, Name = LorvavexProcess.NAME, Description = LorvavexProcess.DESCRIPTION };
                        S0Client = new CLS_ServerZeroClient(_client);
                        S0Client.OnServerZeroConnection += new CLS_ServerZeroClient.ServerConnectionHandler(Client_OnServerZeroConnection);
                        S0Client.OnResquest += new CLS_ServerZeroClient.ServerZeroRequestHandler(Client_OnResquest);
                        S0Client.Connect(LorvavexProcess.SERVER0IP, LorvavexProcess.SERVER0PORT, 1000);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here stops the process: the message is kept in ErrorList and the UI is
                // told to show it.
                AddError(string.Format("ConnectToServer0:{0}", ex.Message));
                StopByError();
            }
        }
        /// <summary>
        /// Only fills LorvavexProcess when it is still null, so an instance set earlier (e.g. a
        /// mock) is kept. An empty IDProcess uses a fixed built-in process id with SERVER0 off. A
        /// given id turns SERVER0 on against localhost:3578.
        /// </summary>
        public virtual void GetProcess(string IDProcess) //Added virtual for Mocking
        {
            //LorvavexProcess
            try
            {
                if (LorvavexProcess == null)
                {
                    //Lorvavex Processes Management
                    CLS_LorvavexProcess_BAL n = new CLS_LorvavexProcess_BAL();

                    LorvavexProcess = new CLS_LorvavexProcess_Info
                    {
                        Id = 1,
                        PROCESSID = string.IsNullOrEmpty(IDProcess) ? "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB" : IDProcess,
                        MODULE = "ListasNegras",
                        NAME = "DescargaListas",
                        DESCRIPTION = "Verificacion de listas negras Notificaciones 69B desde el servidor de Lorvavex",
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
        /// Copies field by field into this class's own instance rather than keeping the caller's
        /// reference, so SetIsAuto and the other setters never touch the caller's object. A
        /// non-empty IDProcess overrides PROCESSID and forces SERVER0 on. A null _LorvavexProcess
        /// leaves a default-constructed info.
        /// </summary>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess) //Added virtual for Mocking
        {
            if (LorvavexProcess == null)
                LorvavexProcess = new CLS_LorvavexProcess_Info();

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
        /// Same copy as the overload above, but PROCESSID and SERVER0 are taken as given, with no
        /// override.
        /// </summary>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess) //Added virtual for Mocking
        {
            if (LorvavexProcess == null)
                LorvavexProcess = new CLS_LorvavexProcess_Info();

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
        /// Every FireEvent on callback passes through Callback_GralCallBack before reaching
        /// OnCallback.
        /// </summary>
        public virtual void SetThread()
        {
            callback = new CLS_BackgroundCallBack();
            callback.GralCallBack += new EventHandler<LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponse>(Callback_GralCallBack);
        }

        /// <summary>
        /// This setter and the two after it do nothing while LorvavexProcess is null. FORM decides
        /// whether background work starts and whether events are forwarded.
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
        /// Creates the list on first use. Errors accumulate and are only shown, joined, by
        /// StopByError.
        /// </summary>
        public virtual void AddError(String _error)
        {
            if (ErrorList == null)
                ErrorList = new List<string>();

            ErrorList.Add(_error);
        }
        #endregion

        #region METODOS PUBLICOS VERIFICACION A 69B
        public virtual void StopByError()
        {
            if (ErrorList == null)
                ErrorList = new List<string>();

            if ((S0Client != null) && (LorvavexProcess.SERVER0))
                S0Client.Disconnect();

            //Ocultar y Mostrar mensajes generales
            callback.FireEvent(new LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            // The errors are joined with no separator, so ["A:x", "B:y"] becomes "A:xB:y".
            // HIDELOADING is fired before this, so the loading panel is gone before the error
            // appears.
            callback.FireEvent(new LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo { StepCustom = "SHOWERROR", MssgGral = string.Concat(ErrorList) });
        }
        /// <summary>
        /// Disconnects only when SERVER0 is set, then replaces the loading panel with _mssg.
        /// </summary>
        public virtual void Finish(string _mssg)
        {
            if ((S0Client != null) && (LorvavexProcess.SERVER0))
                S0Client.Disconnect();

            //Ocultar y Mostrar mensajes generales
            callback.FireEvent(new LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            callback.FireEvent(new LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo { StepCustom = "SHOWMSSG", MssgGral = _mssg });
        }
        /// <summary>
        /// Only hides the loading panel; no message is shown.
        /// </summary>
        public virtual void Finish()
        {
            if ((S0Client != null) && (LorvavexProcess.SERVER0))
                S0Client.Disconnect();

            //Ocultar y Mostrar mensajes generales
            callback.FireEvent(new LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
        }
        #region VERIFICAR LISTA CARGADA
        /// <summary>
        /// Validates General Notifications 69B by List
        /// </summary>
        /// <param name="Origen">Represents the base to check the RFCs.</param>
        /// <param name="TipoVerificacion">Represents the type of Verification.</param>
        /// <param name="SaveInvoice">Represents the type of Data Storage.</param>
        public virtual void ValidateGeneralArticulo69BNOT_ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule) //Added virtual for Mocking
        {
            //Article 69 VA
            CLS_DownloadBL obj = new CLS_DownloadBL(IDProcess_SZ);

            CLS_VerificationBAL verificacionBAL = new CLS_VerificationBAL();
            SqlConnection conexion = new SqlConnection(ConnectionString); //Connection
            try
            {
                conexion.Open();
                DataTable dtResult = new DataTable();
            }
            catch (Exception)
            {
                StopByError();
            }
            finally
            {
                conexion.Close();

                // Fired in finally, so the log id is reported whether or not the try failed.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "IDBITACORA", IntValue = BitacoraId });
            }
        }

        /// <summary>
        /// Validates Individual Notifications 69B by RFCs
        /// </summary>
        /// <param name="Origen">Represents the base to check the RFCs.</param>
        /// <param name="_RFCs">Represents the List of all RFCs captured by the user.</param>
        /// <param name="TipoVerificacion">Represents the type of Verification.</param>
        /// <param name="_result">Represents the result of the method.</param>
        /// <param name="Connection">Represents the SQL Connection with the Database.</param>
        /// <param name="SaveInvoice">Represents the type of Data Storage.</param>
        /// <param name="InvoiceModule">Represents the invoice file type which it will be verified.</param>
        /// <param name="OrigenVerificacion">Represents the list which it will be verified.</param>
        /// <param name="ClaveVerificacion">Represents the id inside the list which it will be verified.</param>
        public void ValidateIndividualNOT69B(CLS_Enums_Info.OriginType Origen, string _RFCs, CLS_Enums_Info.VerificationType TipoVerificacion, ref bool _result, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OrigenVerificacion, string ClaveVerificacion)
        {

            // Exceptions are not rethrown. They set _result to false and add to ErrorList, so the
            // caller must check _result. The connection is neither opened nor closed here; the
            // caller owns it.
            try
            {
                //dw change
                VerificacionBAL.ValidateIndividualNOT69B(Origen, _RFCs, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OrigenVerificacion, ClaveVerificacion);
                _result = true;

            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("ValidateIndividualNOT69B:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Validate General Notifications 69B by List
        /// </summary>
        /// <param name="Origen">Represents the base to check the RFCs.</param>
        /// <param name="TipoVerificacion">Represents the type of Verification.</param>
        /// <param name="_result">Represents the result of the method.</param>
        /// <param name="Connection">Represents the SQL Connection with the Database.</param>
        /// <param name="SaveInvoice">Represents the type of Data Storage.</param>
        /// <param name="InvoiceModule">Represents the invoice file type which it will be verified.</param>
        /// <param name="OrigenVerificacion">Represents the list which it will be verified.</param>
        /// <param name="ClaveVerificacion">Represents the id inside the list which it will be verified.</param>
        public void ValidateGeneralNOT69B_ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, ref bool _result, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OrigenVerificacion, string ClaveVerificacion)
        {
            // Same contract as ValidateIndividualNOT69B: failures show only through _result and
            // ErrorList, and the caller owns the connection.
            try
            {
                VerificacionBAL.ValidateGeneralNOT69B_ByList(Origen, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OrigenVerificacion, ClaveVerificacion);
                _result = true;

             }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("ValidateGeneralNOT69B_ByList:{0}", ex.Message));
            }
         }
        #endregion

        #region CARGAR GRIDS
        /// <summary>
        /// Method for Load the General notifications on the grid
        /// </summary>
        /// <param name="Origen">Origen de la información</param>
        /// <param name="Verificar">Comentario para verificacion</param>
        /// <param name="_result">Resultado</param>
        /// <param name="Connection">Coneccion a la bd</param>
        /// <returns>Tabla de informacion</returns>
        public DataTable LoadGridNOTGeneralA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, ref bool _result, ref SqlConnection Connection)
        {
            // On failure this returns null with _result false, not an empty table.
            try
            {
                DataTable dtGrid;
                CLS_RFCNotificaciones69BBAL notificacionesBAL = new CLS_RFCNotificaciones69BBAL();
                dtGrid = notificacionesBAL.LoadGridNOTGeneralA69B(Origen, Verificar, Connection);
                _result = true;
                return dtGrid;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("LoadGridNOTGeneralA69B:{0}", ex.Message));
                return null;
            }
        }
        
        /// <summary>
        /// Loads Individual Notifications 69B on grid
        /// </summary>
        /// <param name="Origen">Represents the base to check the RFCs.</param>
        /// <param name="Connection">Represents the SQL connection with the DataBase</param>
        /// <param name="Verificar">Represents if its a UpDate of Grid, or is generating a new info.</param>
        /// <param name="_result">Represents the result of the method.</param>
        /// <returns>Returns a DataTable with the Fields</returns>
        public DataTable LoadGridNOTIndividualA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, ref bool _result, ref SqlConnection Connection)
        {
            // On failure this returns null with _result false, not an empty table.
            try
            {
                DataTable dtGrid;
                CLS_RFCNotificaciones69BBAL notificacionesBAL = new CLS_RFCNotificaciones69BBAL();
                dtGrid = notificacionesBAL.LoadGridNOTIndividualA69B(Origen, Verificar, Connection);
                _result = true;
                return dtGrid;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("LoadGridNOTIndividualA69B:{0}", ex.Message));
                return null;
            }
        }
        #endregion

        #region METODOS PUBLICOS CARGAR VALORES POR DEFAULT
        
        /// <summary>
        /// Loads the 69B information
        /// </summary>
        /// <param name="Origen">Represents the base to check the RFCs.</param>
        public virtual void LoadDefaultValuesNOT(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.ArticleType CurrentArticle) //Added virtual for Mocking
        {
            // Does nothing unless FORM is set. The load then runs on a separate thread through
            // callback.RunMethod.
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => LoadDefaultValuesNOT69B(Origen, CurrentArticle)));
            }
        }

        /// <summary>
        /// Loads the 69B information
        /// </summary>
        /// <param name="Origen">Represents the base to check the RFCs.</param>
        public virtual void LoadDefaultValuesNOT69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.ArticleType CurrentArticle) //Added virtual for Mocking
        {
            SqlConnection Connection;
            Connection = new SqlConnection(ConnectionString);
            try
            {
                Connection.Open();
                bool result = true;

                //try validate
                if (dtResultNotifGeneral != null)
                    dtResultNotifGeneral.Dispose();

                // The previous table is disposed and replaced, so the grid receives a new instance
                // on each load.
                dtResultNotifGeneral = new DataTable();

                if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                {
                }
                else
                {
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo datos verificados de Notificaciones 69B", MssgGral = "Por favor espere..." });
                    //get query 69 
                    dtResultNotifGeneral = LoadGridNOTGeneralA69B(LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info.OriginType.Todos, CLS_Enums_Info.LoadType.CargarGrid, ref result, ref Connection);

                    //Note: We are passing PK Field ID as seen as Column on Wiki
                    if (result)
                        callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDNOT", TableValue = dtResultNotifGeneral });

                    else
                        throw new Exception();

                }
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });

            }
            catch (Exception ex)
            {
                Connection.Close();
                StopByError();
            }
            finally
            {
                // This also runs after the catch. Closing an already closed SqlConnection raises
                // no error.
                Connection.Close();
            }
        }

        #endregion

        #region Lista Oficiales
        /// <summary>
        /// Does nothing unless FORM is set. The load then runs on a separate thread.
        /// </summary>
        public virtual void LoadListURLNotifications()
        {
            if(LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => LoadListURL()));
            }
        }
        /// <summary>
        /// Does nothing unless FORM is set. The download then runs on a separate thread.
        /// </summary>
        public virtual void DownLoadURLsNOT(GridCheckBoxRowSelector TempGridCheckMark, string DownloadDirectory)
        {
            if(LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => DownLoadURLs(TempGridCheckMark, DownloadDirectory)));
            }
        }
        #endregion

        #region PRIVATE
        /// <summary>
        /// Load List URL from Notifications from DB
        /// </summary>
        public virtual void LoadListURL()
        {
            try
            {
                HasError = false;
                if (ErrorList != null) ErrorList.Clear();
                // Read by ServerZero SendStep, which reports it as "1: Cargando Lista de URLs."
                DescripcionPaso = "Cargando Lista de URLs.";
                NumeroPaso = "1";
                bool _result = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Cargando URLs de descarga sitio oficial.", MssgGral = "Por favor espere..." });
                DataTable dtList = LoadListURL(ref _result);
                // The empty exception only jumps to the catch; the message was already added by
                // LoadListURL(ref bool).
                if (!_result)
                    throw new Exception();
                // The grid is filled before the loading panel is hidden.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDOFICIAL", TableValue = dtList });                
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            }
            catch
            {
                HasError = true;
            }
            finally
            {
                if (HasError)
                    StopByError();
            }
        }

        /// <summary>
        /// Load List URL from Notifications from DB
        /// </summary>
        /// <param name="_result">Result</param>
        /// <returns>Datatable with List</returns>
        public virtual DataTable LoadListURL(ref bool _result) //Added virtual for Mocking
        {
            // On failure this returns null, not the empty dtList created above.
            DataTable dtList = new DataTable();
            try
            {
                CLS_RFCNotificaciones69BBAL notificacionesBAL = new CLS_RFCNotificaciones69BBAL();
                dtList = notificacionesBAL.GetListURL();
                _result = true;
                return dtList;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("LoadListURL:{0}", ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Downloads the documents of the selected URLs into the download directory.
        /// </summary>
        public virtual void DownLoadURLs(GridCheckBoxRowSelector TempGridCheckMark, string DownloadDirectory)
        {
            try
            {
                HasError = false;
                if (ErrorList != null) ErrorList.Clear();
                DescripcionPaso = "Descargar Lista de URLs Oficios.";
                NumeroPaso = "1";

                bool _result = true;

                // Failure details come from ErrorList; the empty exception below only routes to
                // the catch.
                DownLoadURLs(TempGridCheckMark, DownloadDirectory, ref _result);
                if (!_result)
                    throw new Exception();
            }
            catch
            {
                HasError = true;
            }
            finally
            {
                if (HasError)
                    StopByError();
                else
                {
                    // On success, Finish disconnects ServerZero (when SERVER0 is set) and shows
                    // the completion message.
                    Finish("Proceso finalizado correctamente");
                }
            }
        }
        public virtual void DownLoadURLs(GridCheckBoxRowSelector TempGridCheckMark, string DownloadDirectory, ref bool _result) //Added virtual for Mocking
        {
            try
            {
                CLS_RFCNotificaciones69BBAL notificacionesBAL = new CLS_RFCNotificaciones69BBAL();
                // The total is captured once so progress reads "n of total", e.g. "Descargando 2
                // de 5".
                int iCantidad = TempGridCheckMark.SelectedCount;
                for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                {
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = string.Format("Descargando {0} de {1}", i + 1, iCantidad), MssgGral = "Por favor espere..." });

                    string[] urlsplit;
                    // Each selected row must be a DataRowView with a URL_doc column. Any other row
                    // throws, which ends the loop at that row, and files already downloaded stay
                    // on disk.
                    string URL = (TempGridCheckMark.GetSelectedRow(i) as DataRowView)["URL_doc"].ToString();
                    string numoficio = (TempGridCheckMark.GetSelectedRow(i) as DataRowView)["NUM_OFICIO"].ToString();
                    // The file name is whatever follows the last "/", so ".../a/b/doc.pdf" gives
                    // "doc.pdf". A URL ending in "/" gives an empty name.
                    urlsplit = URL.Split(new[] { "/" }, System.StringSplitOptions.None);
                    if (urlsplit.Length > 0)
                    {
                        string filename = urlsplit[urlsplit.Length - 1].ToString();

                        notificacionesBAL.DownLoadURLs(DownloadDirectory, URL, filename);
                    }
                }

                _result = true;

            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("DownLoadURLs:{0}", ex.Message));
            }
        }
        #endregion
        #endregion
        
        #region EVENTOS ServerZero
        /// <summary>
        /// Responses with StepCustom "CONTROLARDESDEAQUI" are consumed here and never forwarded.
        /// All other responses go to OnCallback only when FORM is set.
        /// </summary>
        private void Callback_GralCallBack(object sender, LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponse e)
        {
            //RESPONSE
            switch (e.Response.StepCustom)
            {
                case "CONTROLARDESDEAQUI":
                    return;
                default:
                    break;
            }

            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    OnCallback(this, e.Response); //OnCallback
            }
        } //end callback
        /// <summary>
        /// Failing to connect to ServerZero is treated as fatal: an error is added and StopByError
        /// runs. A successful connection needs no action.
        /// </summary>
        private void Client_OnServerZeroConnection(CLS_ServerZeroClient.ConnectionStatus e)
        {
            if (e.IsConnected) { }
            else
            {
                //Cierre de Sesión
                AddError("No se pudo conectar con ServerZero");
                //Ocultar y Mostrar mensajes generales
                StopByError();
            }
        }

        private void Client_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {
            
            CLS_ServerZeroClient.Response _response = new CLS_ServerZeroClient.Response(e.Id);
            switch (e.ResquestType)
            {
                case CLS_ServerZeroClient.eRequestType.SendStep:
                    _response.OK = true;
                    _response.Description = NumeroPaso + ": " + DescripcionPaso;
                    _response.Data = NumeroPaso;
                    break;
                case CLS_ServerZeroClient.eRequestType.StartProcess:
                    _response.OK = true;
                    _response.Description = "Proceso iniciado por ServerZero";
                    break;
                case CLS_ServerZeroClient.eRequestType.CancelProcess:
                    _response.OK = true;
                    _response.Description = "Proceso cancelado por ServerZero";
                    break;
                case CLS_ServerZeroClient.eRequestType.CloseClient:
                    _response.OK = true;
                    _response.Description = "Cerrado por ServerZero";
                    break;
                default:
                    break;
            }
            _response.ResponseDate = DateTime.UtcNow;
            // A response is sent for every request type, including unmatched ones.
            S0Client.SendResponse(_response);
        }
        #endregion

        public delegate void Callback(object sender, LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo e); // delegado personalizado

        public enum ListType
        {
            Art69 = 0,
            Art69B = 1,
        }
    }
}
