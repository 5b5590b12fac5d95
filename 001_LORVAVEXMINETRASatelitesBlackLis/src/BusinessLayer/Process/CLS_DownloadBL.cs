using System;

using System.Collections.Generic;

using System.Linq;

using System.Text;

using LORVAVEX.EVRERA.GLOBAL;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.ValidacionNetws;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateRFCNASA;

using LORVAVEX.EVRERA.BackgroundTask;

using System.Threading;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;

using LORVAVEX.EVRERA.BusinessLayer;

using System.Data;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Download;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Download;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;


using LORVAVEX.EVRERA.MANAGEDX;

using LORVAVEX.EVRERA.DATABASE;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Download;

using Ionic.Zip;

using System.IO;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;

using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;

using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;

using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;

using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;



using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Bitacoras;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Bitacoras;

using System.Net;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateSettingsLN;





namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process

{
    /// <summary>

    /// Clase con la lógica para el proceso de descarga de das listas negras

    /// </summary>

    public class CLS_DownloadBL

    {

        /// <summary>
        /// Chooses the branch in the layout methods: DownloadLayout saves the 69 pair of XML files
        /// for Art69 and the 69B pair for anything else; the DOF and Notificaciones flows always
        /// pass Art69B.
        /// </summary>
        public enum ListType { Art69, Art69B }



        #region Propiedades

        /// <summary>
        /// Background helper created by SetThread; all FireEvent and RunMethod calls go through it,
        /// so SetThread must have run before any method that reports progress, results or errors.
        /// </summary>
        protected CLS_BackgroundCallBack callback;

        /// <summary>
        /// Process descriptor built by GetProcess or copied in by SetProcess. Its FORM flag decides
        /// whether the entry points run on a thread and whether events reach OnCallback; its
        /// SERVER0 flag decides whether ConnectToServer0 connects and whether StopByError and
        /// Finish disconnect.
        /// </summary>
        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }

        /// <summary>
        /// Stays null unless ConnectToServer0 ran with SERVER0 set; StopByError and Finish test it
        /// before disconnecting.
        /// </summary>
        public virtual CLS_ServerZeroClient S0Client { get; set; }

        /// <summary>
        /// Created lazily by AddError or StopByError; each entry is a message prefixed with the
        /// name of the step that failed, such as "DownloadZip:" followed by the original text.
        /// Nothing shown clears it, so messages from an earlier run on the same instance are still
        /// joined into later reports and log records.
        /// </summary>
        public List<string> ErrorList { get; set; }

        /// <summary>
        /// Log record of the Art69/69B run: OpenBitacora creates and saves it and stores the
        /// database id returned by Save, CloseBitacora completes it, and Start reads its Id to
        /// build strResult.
        /// </summary>
        public CLS_BitacoraControl_LN_Info BitacoraInfo { get; set; }



        /// <summary>
        /// General configuration supplying DirDescargaCSV, DirDescargaXML and IdProject. The
        /// download and layout methods load it when it is still null, and each flow reloads it
        /// right before extraction, so extraction and the later steps see the configuration as it
        /// is at that moment.
        /// </summary>
        public CLS_ConfiguracionLNInfo ConfigLNInfo;

        /// <summary>
        /// Source of ConfigLNInfo through GetGeneralConfigInfo; a null result from it makes the
        /// download and layout steps fail with a configuration message.
        /// </summary>
        public CLS_ConfiguracionLNBAL ConfigLN = new CLS_ConfiguracionLNBAL();



        //Bandera para controlar un error en el proceso

        public virtual bool HasError { get; set; }

        //Controla los movimientos, pasos y caminos que toma el algoritmo

        public string strResult { get; set; }

        /// <summary>
        /// Per article and type comparison of remote and local totals, built by GetResultImport
        /// with the layout from GetStructResult; Download sends it with LOADONGRID and
        /// DiferenciasDescarga sums its grand-total columns.
        /// </summary>
        private DataTable dtResult;

        /// <summary>
        /// Local import totals from CLS_DownloadDAL.GetResultImport with the columns ArticuloLocal,
        /// TipoLocal, TOT_DescargadosLocal, TOT_EliminadosLocal and GranTotalLocal; GetResultImport
        /// joins it with the remote summary and CloseBitacora turns each row into a log detail.
        /// </summary>
        private DataTable dtResultImport;

        /// <summary>
        /// Filled by ResultImport2 for one control number and read by DiferenciasDescarga through
        /// its GranTotalActual and GranTotalAnterior columns.
        /// </summary>
        private DataTable DtActualVSAnterior;

        /// <summary>
        /// Comparison table with ATRIBUTO, SAT, LOCAL and RESULTADO columns, rebuilt from scratch
        /// on each GetResultVs call and sent with LOADONGRIDVS.
        /// </summary>
        private DataTable dtResultFinal;

        /// <summary>
        /// Log record of a DOF run, created and saved by OpenBitacoraDOF and completed by
        /// CloseBitacoraDOF; StartDOF reads its Id for strResult.
        /// </summary>
        public CLS_BitacoraDOFInfo BitacoraDOFInfo { get; set; }

        /// <summary>
        /// Totals of the DOF import as returned by CLS_BitacoraDOFBAL.ResultDOF; CloseBitacoraDOF
        /// reads its Articulo, Tipo and Totales columns.
        /// </summary>
        private DataTable dtResultDOF;



        /// <summary>
        /// Log record of a Notificaciones run, created by OpenBitacoraNot and completed by
        /// CloseBitacoraNot.
        /// </summary>
        public CLS_BitacoraNotificacionesInfo BitacoraNotInfo { get; set; }

        /// <summary>
        /// Totals of the Notificaciones import as returned by ResultNot, read by CloseBitacoraNot
        /// in the same way as dtResultDOF.
        /// </summary>
        private DataTable dtResultNot;



        /// <summary>
        /// Comparison table shared by GetLastResultDOF and GetLastResultNotifications; each call
        /// replaces it, so it holds whichever comparison ran last.
        /// </summary>
        private DataTable dtResultFinal2;







        /// <summary>
        /// The four change dates, kept as text, are copied from the first header row in
        /// GetResultImport and written into the log by CloseBitacora on success; they stay empty
        /// when the header table has no rows.
        /// </summary>
        public string FHA_CAMBIO_SAT_69 = String.Empty;

        public string FHA_CAMBIO_DOC_69 = String.Empty;

        public string FHA_CAMBIO_SAT_69B = String.Empty;

        public string FHA_CAMBIO_DOC_69B = String.Empty;



        /// <summary>
        /// Current step text and number, set at the start of each step and sent back on a
        /// ServerZero ByUser request as "NumeroPaso: DescripcionPaso", for example "11:
        /// Descomprimir archivo Zip.".
        /// </summary>
        public string DescripcionPaso = String.Empty;

        public string NumeroPaso = String.Empty;



        /// <summary>
        /// Set by each constructor to the id it received, or to an empty string by the default
        /// constructor.
        /// </summary>
        public string IDProcess_ZS = "";

        public string ProcessName = String.Empty;



        /// <summary>
        /// When true, each download flow mails its summary to the default recipients from its
        /// finally block, after the log is closed and whether or not the run failed.
        /// </summary>
        public bool AutoSend { get; set; }

        #endregion



        #region Constructores



        /// <summary>

        /// Delegado para los eventos genéricos de la clase

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);



        /// <summary>

        /// Controla los eventos genericos de la clase

        /// </summary>

        public event Callback OnCallback;





        /// <summary>

        /// Contructor principal

        /// </summary>

        public CLS_DownloadBL()
        {

            // Order matters: the descriptor must exist before ConnectToServer0 reads SERVER0, and
            // SetThread creates the callback that every reporting method uses. With the empty id
            // GetProcess sets SERVER0 false, so this constructor never connects.
            GetProcess("");

            SetThread();

            ConnectToServer0();

            IDProcess_ZS = "";

        }



        /// <summary>

        /// Constructor con parámetro

        /// </summary>

        /// <param name="IDProcess"></param>

        public CLS_DownloadBL(string IDProcess)
        {
            // A non-empty IDProcess makes GetProcess set SERVER0 true, so ConnectToServer0 tries
            // to connect; an empty one behaves like the default constructor.
            GetProcess(IDProcess);

            SetThread();

            ConnectToServer0();

            IDProcess_ZS = IDProcess;
        }



        /// <summary>

        /// Constructor con parámetros

        /// </summary>

        /// <param name="_LorvavexProcess"></param>

        /// <param name="IDProcess"></param>

        public CLS_DownloadBL(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            // Copies the given descriptor; a non-empty IDProcess replaces its PROCESSID and forces
            // SERVER0 true before ConnectToServer0 runs, while an empty one keeps both values from
            // the descriptor.
            SetProcess(_LorvavexProcess, IDProcess);

            SetThread();

            ConnectToServer0();

            IDProcess_ZS = IDProcess;
        }

        #endregion



        #region Metodos generales



        /// <summary>

        /// Se conecta con el SERVERZERO

        /// </summary>

        public virtual void ConnectToServer0()
        {
            // Connects only when a descriptor exists with SERVER0 set. The client is registered
            // with the descriptor's id, module, name and description, and incoming requests are
            // answered by SzClient_OnResquest. Any exception is recorded with the ConnectToServer0
            // prefix and reported through StopByError.
            try
            {
                if ((LorvavexProcess != null) && (LorvavexProcess.SERVER0))
                {
                    CLS_ServerZeroClient.Client_Info Info = new CLS_ServerZeroClient.Client_Info();

                    Info.Id = LorvavexProcess.PROCESSID;

                    Info.Module = LorvavexProcess.MODULE;

                    Info.Name = LorvavexProcess.NAME;

                    Info.Description = LorvavexProcess.DESCRIPTION;



                    S0Client = new CLS_ServerZeroClient(Info);

                    S0Client.OnResquest += new CLS_ServerZeroClient.ServerZeroRequestHandler(SzClient_OnResquest);

                    // Host and port are written in this call; the descriptor's SERVER0IP and
                    // SERVER0PORT values are not read here.
                    S0Client.Connect("localhost", 3578, 1000);
                }
            }
            catch (Exception ex)
            {
                AddError(string.Format("ConnectToServer0:{0}", ex.Message));
                StopByError();
            }
        }



        /// <summary>

        /// Obtiene el proceso de descarga

        /// </summary>

        /// <param name="IDProcess"></param>

        public virtual void GetProcess(string IDProcess)
        {
            // Builds a descriptor only when none exists, so it changes nothing once SetProcess has
            // filled one. A non-empty IDProcess becomes PROCESSID and switches SERVER0 on; an
            // empty one uses a fixed default id with SERVER0 off. FORM starts false and ISAUTO
            // true, so Start runs inline until SetWithForm(true) is called.
            try
            {
                if (LorvavexProcess == null)
                {
                    CLS_LorvavexProcess_BAL process = new CLS_LorvavexProcess_BAL();

                    LorvavexProcess = new CLS_LorvavexProcess_Info { Id = 1, PROCESSID = String.IsNullOrEmpty(IDProcess) == true ? "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB" : IDProcess, MODULE = "ListasNegras", NAME = "DescargaListas", DESCRIPTION = "Descarga las listas negras 69 y 69B desde el servidor de Lorvavex", ISAUTO = true, SERVER0 = String.IsNullOrEmpty(IDProcess) == true ? false : true, FORM = false, SERVER0IP = "localhost", SERVER0PORT = 3578 };
                }
            }
            catch (Exception ex)
            {
                AddError(string.Format("GetProcess:{0}", ex.Message));
                StopByError();
            }
        }



        /// <summary>

        /// Establece el ID del proceso

        /// </summary>

        /// <param name="_LorvavexProcess"></param>

        /// <param name="IDProcess"></param>

        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            // Creates the held descriptor when missing and copies every field from the argument; a
            // null argument leaves the held descriptor as it was, or newly empty. A non-empty
            // IDProcess overrides PROCESSID and forces SERVER0 true; an empty one keeps both from
            // the argument.
            if (LorvavexProcess == null)

                LorvavexProcess = new CLS_LorvavexProcess_Info();



            if (_LorvavexProcess != null)
            {
                LorvavexProcess.Id = _LorvavexProcess.Id;

                LorvavexProcess.PROCESSID = String.IsNullOrEmpty(IDProcess) == true ? _LorvavexProcess.PROCESSID : IDProcess;

                LorvavexProcess.MODULE = _LorvavexProcess.MODULE;

                LorvavexProcess.NAME = _LorvavexProcess.NAME;

                LorvavexProcess.DESCRIPTION = _LorvavexProcess.DESCRIPTION;

                LorvavexProcess.ISAUTO = _LorvavexProcess.ISAUTO;

                LorvavexProcess.SERVER0 = String.IsNullOrEmpty(IDProcess) == true ? _LorvavexProcess.SERVER0 : true;

                LorvavexProcess.FORM = _LorvavexProcess.FORM;

                LorvavexProcess.SERVER0IP = _LorvavexProcess.SERVER0IP;

                LorvavexProcess.SERVER0PORT = _LorvavexProcess.SERVER0PORT;
            }
        }



        /// <summary>

        /// Establece el proceso de descarga

        /// </summary>

        /// <param name="_LorvavexProcess"></param>

        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess)
        {
            // Same field copy as the two-argument overload, but PROCESSID and SERVER0 come from
            // the argument unchanged. It neither connects nor disconnects; in the shown code only
            // the constructors call ConnectToServer0.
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

        /// Establece el Thread que controla los eventos Gral de control del proceso.

        /// </summary>

        public virtual void SetThread()
        {
            // Creates a fresh background helper and routes its general events into
            // Callback_GralCallBack, which filters them and raises OnCallback.
            callback = new CLS_BackgroundCallBack();

            callback.GralCallBack += new EventHandler<CLS_BackgroundResponse>(Callback_GralCallBack);
        }



        /// <summary>

        /// Establece el modo automático

        /// </summary>

        /// <param name="_IsAuto"></param>

        public virtual void SetIsAuto(bool _IsAuto)
        {
            // This and the next two setters do nothing while LorvavexProcess is null.
            if (LorvavexProcess != null)
            {
                LorvavexProcess.ISAUTO = _IsAuto;
            }
        }



        /// <summary>

        /// Establece el uso del SERVERZero

        /// </summary>

        /// <param name="_Withserver0"></param>

        public virtual void SetWithServer0(bool _Withserver0)
        {
            // After construction, SERVER0 only affects whether StopByError and Finish disconnect;
            // the connection itself is made only from the constructors.
            if (LorvavexProcess != null)
            {
                LorvavexProcess.SERVER0 = _Withserver0;
            }
        }



        /// <summary>

        /// Establece el uso de formulario

        /// </summary>

        /// <param name="_WithForm"></param>

        public virtual void SetWithForm(bool _WithForm)
        {
            // FORM decides whether the Start*, StartForm* and SendMail* entry points use a thread
            // and whether events are passed on to OnCallback.
            if (LorvavexProcess != null)
            {
                LorvavexProcess.FORM = _WithForm;
            }
        }



        /// <summary>

        /// Agrega el error a la lita de errores del proceso

        /// </summary>

        /// <param name="_error"></param>

        public virtual void AddError(string _error)
        {
            // Appends the message and raises HasError but does not stop anything itself; callers
            // either return a false result to their flow, which then throws, or call StopByError
            // directly.
            if (ErrorList == null)
                ErrorList = new List<string>();



            ErrorList.Add(_error);

            HasError = true;
        }



        /// <summary>

        /// Detiene el proceso por error

        /// </summary>

        public virtual void StopByError()
        {
            // Ends a failed run: disconnects when a client exists and SERVER0 is set, hides the
            // loading indicator and shows the errors. The list is created first so string.Concat
            // below never receives null.
            if (ErrorList == null)

                ErrorList = new List<string>();



            if (S0Client != null)

                if (LorvavexProcess.SERVER0)

                    S0Client.Disconnect();



            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });

            // Messages are joined with no separator, so ["DownloadZip:timeout", "CloseBitacora:x"]
            // becomes "DownloadZip:timeoutCloseBitacora:x".
            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWERROR", MssgGral = string.Concat(ErrorList) });
        }



        /// <summary>

        /// Termina el proceso de manera correcta

        /// </summary>

        /// <param name="_mssg"></param>

        public virtual void Finish(string _mssg)
        {
            // Success counterpart of StopByError with the same disconnect rule, followed by
            // HIDELOADING and then SHOWMSSG carrying the given text.
            if (S0Client != null)

                if (LorvavexProcess.SERVER0)

                    S0Client.Disconnect();



            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWMSSG", MssgGral = _mssg });
        }



        /// <summary>

        /// Inicia el proceso de descarga de las listas 69 y La 69B

        /// </summary>

        public virtual void Start()
        {
            // With FORM set, Download runs on a thread through callback.RunMethod and this call
            // returns at once, leaving strResult untouched; without FORM, Download runs inline and
            // its outcome is written to strResult.
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => Download()));

                else
                {
                    Download();
                    // Pipe-separated result: log id, "true" or "false", then "OK" or the
                    // concatenated errors, then seven empty fields; a successful run with log id
                    // 42 gives "42|true|OK|||||||".
                    strResult =
                        $"{ BitacoraInfo.Id }|{ ((HasError == true) ? "false" : "true") }|{ ((HasError == true) ? string.Concat(ErrorList) : "OK") }|||||||";
                }
            }
        }



        /// <summary>
        /// Only acts when FORM is set: loads the remote-versus-local comparison on a background
        /// thread without downloading; with FORM off nothing happens.
        /// </summary>
        public virtual void StartForm()
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => GetLastResultVs()));
            }
        }



        /// <summary>

        /// Descarga las listas negras

        /// </summary>

        public virtual void Download()
        {
            // Main Art69/69B flow. Each step sets the step text and number, raises SHOWLOADING and
            // calls a helper that reports through _result. The finally block always closes the
            // log, may mail the result, and then either reports the errors or refreshes the
            // comparison grid and finishes.
            bool _result = true;



            try
            {
                DescripcionPaso = "Iniciando Bitacora.";

                NumeroPaso = "1";

                OpenBitacora();

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Descargando listas desde Lorvavex", MssgGral = "Por favor espere..." });

                // Downloads the current zip into the SAT folder; the returned path is kept for
                // ExtractZip in step 11, and an empty string comes back with _result false on
                // failure.
                string FileZip = DownloadZip(ref _result);



                // The exception carries no message because the failing helper already added its
                // reason to ErrorList, which StopByError shows; throwing only skips the remaining
                // steps.
                if (!_result)

                    throw new Exception();



                //El Layout69 contiene el "id" del XML que sirve para validar la estructura del CSV

                DescripcionPaso = "Obtener Config de 69.";

                NumeroPaso = "3";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo configuración de Art69", MssgGral = "Por favor espere..." });

                // Returns the full path of the saved LN69_Local.xml, which is passed to
                // ValidateBookLN in step 5 and used as the configuration file by ImportLN in step
                // 12.
                string LayOut69 = DownloadLayout(ListType.Art69, ref _result);



                if (!_result)

                    throw new Exception();



                //El Layout69b contiene el "id" del XML que sirve para validar la estructura del CSV

                DescripcionPaso = "Obtener Config de 69B.";

                NumeroPaso = "4";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo configuración de Art69B", MssgGral = "Por favor espere..." });

                string LayOut69b = DownloadLayout(ListType.Art69B, ref _result);



                if (!_result)

                    throw new Exception();



                //Verificamos que LayOut69 este echo conforme a lo creado

                DescripcionPaso = "Verificar Estructura Local de 69.";

                NumeroPaso = "5";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando estructura de lista 69", MssgGral = "Por favor espere..." });

                // Checks the local LN69 table structure, using the project connection when
                // IdProject is above 0.
                ValidateBookLN(LayOut69, "LN69", ref _result);



                if (!_result)

                    throw new Exception();



                //Verificamos la estructura del Book RFCArticulo69

                DescripcionPaso = "Verificar Estructura de Book RFCArticulo69.";

                NumeroPaso = "6";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando estructura de Book RFCArticulo69", MssgGral = "Por favor espere..." });

                // Checks the RFCArticulo69 book on the current system connection, without the
                // project switch of step 5.
                ValidateBookArticulos69And69B("RFCArticulo69", ref _result);



                if (!_result)

                    throw new Exception();



                //Verificamos que el procedimiento SP_BL_InsertBookA69 exista

                DescripcionPaso = "Verificar Procedimiento Almacenado SP_BL_InsertBookA69.";

                NumeroPaso = "7";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando estructura de consultas", MssgGral = "Por favor espere..." });

                // Verifies the default procedures of the Art69 book before any CSV is imported.
                ValidateStoreProcedure("RFCArticulo69", ref _result);



                if (!_result)

                    throw new Exception();



                //Verificamos que LayOut69b este echo conforme a lo creado

                DescripcionPaso = "Verificar Estructura Local de 69B.";

                NumeroPaso = "8";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando estructura de lista 69B", MssgGral = "Por favor espere..." });

                // Same check as step 5 for the LN69B table, using the 69B layout path from step 4.
                ValidateBookLN(LayOut69b, "LN69B", ref _result);



                if (!_result)

                    throw new Exception();



                //Verificamos la estructura del Book RFCArticulo69B

                DescripcionPaso = "Verificar Estructura de Book RFCArticulo69B.";

                NumeroPaso = "9";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando estructura de Book RFCArticulo69B", MssgGral = "Por favor espere..." });

                ValidateBookArticulos69And69B("RFCArticulo69B", ref _result);



                if (!_result)

                    throw new Exception();



                //Verificamos que el procedimiento SP_BL_InsertBookA69B exista

                DescripcionPaso = "Verificar Procedimiento Almacenado SP_BL_InsertBookA69B.";

                NumeroPaso = "10";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando estructura de consulta", MssgGral = "Por favor espere..." });

                ValidateStoreProcedure("RFCArticulo69B", ref _result);



                if (!_result)

                    throw new Exception();



                //Descomprimimos los CSV

                DescripcionPaso = "Descomprimir archivo Zip.";

                NumeroPaso = "11";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Extrayendo listas", MssgGral = "Por favor espere..." });

                string CSV69 = string.Empty;

                string CSV69B = string.Empty;



                // Reloaded even though earlier steps may have loaded it, so ExtractZip and the
                // imports use the configuration as it is now.
                ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();



                // Fills CSV69 and CSV69B with full paths under DirDescargaCSV\SAT\ chosen from the
                // archive's entry names.
                ExtractZip(FileZip, ref CSV69, ref CSV69B, ref _result);



                if (!_result)

                    throw new Exception();



                //Importamos el CSV de 69

                DescripcionPaso = "Importar archivo CSV 69 a la base de datos.";

                NumeroPaso = "12";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Importando Lista Art69", MssgGral = "Por favor espere..." });

                // Loads the 69 CSV into LN69 with the 69 layout file; the import work itself
                // happens in CLS_DownloadDAL.ImportarCSVLN.
                ImportLN(CSV69, LayOut69, "LN69", ref _result);



                if (!_result)

                    throw new Exception();



                //Importamos el CSV de 69B

                DescripcionPaso = "Importar archivo CSV 69B a la base de datos.";

                NumeroPaso = "13";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Importando Lista Art69B", MssgGral = "Por favor espere..." });

                // Same import for the 69B CSV into LN69B with the 69B layout file.
                ImportLN(CSV69B, LayOut69b, "LN69B", ref _result);



                if (!_result)

                    throw new Exception();



                //Obtnemos los resultados de la descarga

                DescripcionPaso = "Obtener resultados de importacion.";

                NumeroPaso = "14";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo resultados", MssgGral = "Por favor espere..." });

                // Fills the four change dates, dtResultImport and dtResult; CloseBitacora in the
                // finally block reads the dates and dtResultImport to write the log.
                GetResultImport(ref _result);



                if (!_result)

                    throw new Exception();




                // Sends the per-article comparison to the grid; reached only when every earlier
                // step succeeded.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRID", TableValue = dtResult });
            }
            catch (Exception ex)
            {
                // Only marks the failure; the message was added by the step that failed, or by
                // OpenBitacora, which adds it and rethrows.
                HasError = true;
            }
            finally
            {
                // Runs after a failure too, so the log record always receives an end time and, on
                // error, the joined error text.
                CloseBitacora();

                if (AutoSend)
                {
                    // Mails the stored log to the default recipients (empty To and CC). A mail
                    // failure goes through AddError and sets HasError, so the run then ends with
                    // StopByError although the log was already closed as OK.
                    SendResult(BitacoraInfo.Id, ref _result, "", "");
                }

                if (HasError)

                    StopByError();

                else
                {
                    // On success the comparison grid is rebuilt from the log returned by
                    // GetIdLastBitacora, after CloseBitacora has updated this run's record.
                    GetLastResultVs();


                    Finish("Proceso finalizado correctamente");
                }
            }



        }



        /// <summary>
        /// Sends the mail again for an existing log id to semicolon-separated To and CC addresses;
        /// on a thread when FORM is set, otherwise inline with strResult built in the same format
        /// as Start.
        /// </summary>
        public virtual void SendMailSAT(int IdBitacora, string To, string CC)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => SendMailSATLN(IdBitacora, To, CC)));

                else
                {
                    SendMailSATLN(IdBitacora, To, CC);

                    strResult =
                         $"{ IdBitacora }|{ ((HasError == true) ? "false" : "true") }|{ ((HasError == true) ? string.Concat(ErrorList) : "OK") }|||||||";
                }
            }
        }



        /// <summary>
        /// Refreshes the remote and local totals with GetResultImport, then mails the stored log
        /// IdBitacora; failure of either step ends with StopByError, success with Finish.
        /// </summary>
        public virtual void SendMailSATLN(int IdBitacora, string To, string CC)
        {
            try
            {
                bool _result = true;
                GetResultImport(ref _result);



                if (!_result)
                    throw new Exception();



                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Enviando Correo.", MssgGral = "Por favor espere..." });

                SendResult(IdBitacora, ref _result, To, CC);



                if (!_result)

                    throw new Exception();
            }
            catch (Exception ex)
            {
                HasError = true;
            }
            finally
            {
                if (HasError)
                    StopByError();

                else
                    Finish("Proceso finalizado correctamente");
            }
        }



        /// <summary>

        /// Crea un libro en la tabla de BlackListsNET para llevar un control de la descarga

        /// </summary>

        public virtual void OpenBitacora()
        {
            // Creates the log record with the start time set to now, a fixed early end date that
            // CloseBitacora replaces, both articles, a download action and an empty detail list,
            // then saves it.
            try
            {
                // Control number from the current time parts: the year keeps its 4 digits, month,
                // day, hour, minute and second are padded to 2, and milliseconds to at least 2.
                // Millisecond 7 gives "07" and 345 gives "345", so the number is 16 or 17
                // characters long.
                string NoControl =

                    DateTime.Now.Year.ToString("D2") +

                    DateTime.Now.Month.ToString("D2") +

                    DateTime.Now.Day.ToString("D2") +

                    DateTime.Now.Hour.ToString("D2") +

                    DateTime.Now.Minute.ToString("D2") +

                    DateTime.Now.Second.ToString("D2") +

                    DateTime.Now.Millisecond.ToString("D2");



                BitacoraInfo =

                new CLS_BitacoraControl_LN_Info
                {
                    FHA_INICIO = System.DateTime.Now,

                    FHA_FIN = new DateTime(1900, 1, 1),

                    Evento = "DescargarListasNegras",

                    Articulo = Convert.ToInt32(CLS_DownloadInfo.ArticuloLN.Ambos),

                    TipoAccion = Convert.ToInt32(CLS_DownloadInfo.TipoEventosLN.Descargar),

                    NoControl = NoControl,

                    CorreoEnviado = false,

                    Detalles = new List<CLS_BitacoraControl_LNDET_Info>()
                };



                // Save returns the new record id, kept in BitacoraInfo.Id for CloseBitacora,
                // SendResult and strResult.
                int Id = new CLS_BitacoraControl_LN_BAL().Save(BitacoraInfo);

                BitacoraInfo.Id = Id;
            }
            catch (Exception ex)
            {
                // Records the error and rethrows, so Download skips every later step; the new
                // exception keeps only the original message.
                AddError(string.Format("OpenBitacora:{0}", ex.Message));

                throw new Exception(ex.Message);
            }

        }



        /// <summary>

        /// Cierra el libro en la tabla de BlcakListsNet

        /// </summary>

        public virtual void CloseBitacora()
        {
            // Writes the outcome into BitacoraInfo and updates the stored record. On error Mensaje
            // holds the errors one per line; on success it holds "OK", the four change dates and
            // one detail per dtResultImport row. Its own failures are only added to ErrorList,
            // which still sets HasError for the caller's finally block.
            try
            {
                DescripcionPaso = "Cerrando bitacora.";

                NumeroPaso = "15";

                if (HasError)
                {
                    BitacoraInfo.Mensaje = string.Join("\n", ErrorList);

                    BitacoraInfo.Estatus = CLS_Enums_Info.DownloadEstatus.Error.ToString();
                }
                else
                {
                    BitacoraInfo.Mensaje = "OK";

                    BitacoraInfo.Estatus = CLS_Enums_Info.DownloadEstatus.OK.ToString();



                    BitacoraInfo.FHA_CAMBIO_SAT_69 = FHA_CAMBIO_SAT_69;

                    BitacoraInfo.FHA_CAMBIO_DOC_69 = FHA_CAMBIO_DOC_69;

                    BitacoraInfo.FHA_CAMBIO_SAT_69B = FHA_CAMBIO_SAT_69B;

                    BitacoraInfo.FHA_CAMBIO_DOC_69B = FHA_CAMBIO_DOC_69B;



                    List<CLS_BitacoraControl_LNDET_Info> lstDetalles = new List<CLS_BitacoraControl_LNDET_Info>();

                    if (dtResultImport != null && dtResultImport.Rows.Count > 0)
                    {
                        foreach (DataRow r in dtResultImport.Rows)
                        {
                            CLS_BitacoraControl_LNDET_Info Detalle = new CLS_BitacoraControl_LNDET_Info();

                            Detalle.ArticuloLocal = r["ArticuloLocal"].ToString();

                            Detalle.TipoLocal = r["TipoLocal"].ToString();

                            // Counts pass through ToString and Convert.ToInt32, so an empty or
                            // DBNull cell throws a FormatException and the whole close falls into
                            // the catch without updating the record.
                            Detalle.TOT_DescargadosLocal = Convert.ToInt32(r["TOT_DescargadosLocal"].ToString());

                            Detalle.TOT_EliminadosLocal = Convert.ToInt32(r["TOT_EliminadosLocal"].ToString());

                            Detalle.GranTotalLocal = Convert.ToInt32(r["GranTotalLocal"].ToString());



                            lstDetalles.Add(Detalle);
                        }
                    }



                    // Replaces the empty list created by OpenBitacora; with no import rows the
                    // record is saved with no details.
                    BitacoraInfo.Detalles = lstDetalles;
                }



                BitacoraInfo.FHA_FIN = System.DateTime.Now;



                // The same update is used for both outcomes; only the fields set above differ.
                new CLS_BitacoraControl_LN_BAL().UpdateResul(BitacoraInfo);
            }
            catch (Exception ex)
            {
                AddError(string.Format("CloseBitacora:{0}", ex.Message));
            }
        }





        /// <summary>

        /// Importa las listas

        /// </summary>

        /// <param name="_FileCSV"></param>

        /// <param name="_FileConfig"></param>

        /// <param name="_BookName"></param>

        /// <param name="_result"></param>

        public void ImportLN(string _FileCSV, string _FileConfig, string _BookName, ref bool _result)
        {
            // Runs the CSV import of one book with the layout file as configuration; the outcome
            // is reported only through _result, with any message added under the ImportLN prefix.
            try
            {
                CLS_DownloadDAL download = new CLS_DownloadDAL();

                download.ImportarCSVLN(_FileConfig, _FileCSV, _BookName);



                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("ImportLN:{0}", ex.Message));
            }
        }





        /// <summary>

        /// Extrae el Zip y obtiene los CSVs 69 y 69B

        /// </summary>

        /// <param name="_FileZip"></param>

        /// <param name="_CSV69"></param>

        /// <param name="_CSV69B"></param>

        /// <param name="_result"></param>

        public void ExtractZip(string _FileZip, ref string _CSV69, ref string _CSV69B, ref bool _result)
        {
            // Extracts every entry into DirDescargaCSV\SAT\ and picks the two CSV names from the
            // entry list. ConfigLNInfo must already be loaded; Download reloads it just before
            // this call.
            try
            {
                List<string> lstFileNames = new List<string>();



                // An unreadable or missing zip throws here and ends as a failed extraction with
                // _result false.
                using (ZipFile zip = ZipFile.Read(_FileZip))
                {
                    // Names are taken only when the archive has entries; with an empty archive
                    // both Find calls return null and both outputs become the bare SAT folder
                    // path.
                    if (zip.Entries != null && zip.Entries.Count > 0)

                        lstFileNames = zip.EntryFileNames.ToList();

                    ExtractEntriesInto(zip, ConfigLNInfo.DirDescargaCSV + "\\SAT\\");

                    zip.Dispose();
                }

                // The 69B file is the first name containing an uppercase B, and the 69 file is the
                // first name that does not contain the 69B name. Entries Art69.csv and Art69B.csv
                // give Art69B.csv and Art69.csv. When the list has names but none contains B, the
                // second Find calls Contains(null), which throws and ends in the catch.
                _CSV69B = lstFileNames.Find(x => x.Contains("B"));

                // Copied to a local because a ref parameter cannot be captured by the lambda
                // below.
                string temp69b = _CSV69B;

                _CSV69 = lstFileNames.Find(x => x.Contains(temp69b) == false);



                // Names are appended to the folder as they appear in the archive, so an entry
                // inside a subfolder keeps its relative path here as well.
                _CSV69 = ConfigLNInfo.DirDescargaCSV + "\\SAT\\" + _CSV69;

                _CSV69B = ConfigLNInfo.DirDescargaCSV + "\\SAT\\" + _CSV69B;


                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                // Extraction errors are recorded under the ValidateBookLN prefix.
                AddError(string.Format("ValidateBookLN:{0}", ex.Message));
            }
        }



        /// <summary>

        /// Extrae cada entrada del Zip dentro de la carpeta indicada

        /// </summary>

        /// <param name="zip"></param>

        /// <param name="_Dir"></param>

        private static void ExtractEntriesInto(ZipFile zip, string _Dir)
        {
            // Resolves the base folder to a full path ending in a separator, then resolves each
            // entry's target before extracting it. With base C:\d\SAT\ an entry ..\x.csv resolves
            // to C:\d\x.csv, which does not start with the base, so an IOException ends the loop;
            // entries extracted before it stay on disk.
            string baseDir = System.IO.Path.GetFullPath(_Dir);

            // The trailing separator is what keeps a sibling folder such as C:\d\SAT2 from passing
            // the StartsWith check against C:\d\SAT.
            if (!baseDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                baseDir += System.IO.Path.DirectorySeparatorChar;

            foreach (ZipEntry entry in zip.Entries)
            {
                string target = System.IO.Path.GetFullPath(System.IO.Path.Combine(baseDir, entry.FileName));

                // The comparison ignores case, so paths that differ only in letter case still
                // count as inside the base folder.
                if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                    throw new IOException("La entrada del archivo Zip apunta fuera de la carpeta de destino: " + entry.FileName);

                // Extract recreates the entry's relative path under the base folder, which is the
                // same path checked above, and replaces any existing file without asking.
                entry.Extract(baseDir, ExtractExistingFileAction.OverwriteSilently);
            }
        }



        /// <summary>

        /// Valida el libro de 69 o 69B ó BookLN

        /// </summary>

        /// <param name="_FileName"></param>

        /// <param name="_TableName"></param>

        /// <param name="_result"></param>

        public virtual void ValidateBookLN(string _FileName, string _TableName, ref bool _result)
        {
            // Checks the local structure of the list table named by _TableName: LN69, LN69B,
            // LN69BDOF or LN69BNOTIFICACIONES. The original connection string is saved first so
            // the finally block can put it back.
            string connOriginal = CONFIG.SystemConnectionString;
            try
            {
                CLS_DowloadBAL Book = new CLS_DowloadBAL() { CHK = false };

                Funciones.Funciones Fun = new Funciones.Funciones();



                if (_TableName == "LN69")
                {
                    string strNewConnectionString = String.Empty;

                    // With IdProject above 0, NewConnectionString builds the project connection,
                    // which is used both as argument and as CONFIG.SystemConnectionString during
                    // the check; otherwise the current system connection is used unchanged.
                    if (ConfigLNInfo.IdProject > 0)
                    {
                        Funciones.Funciones Fun1 = new Funciones.Funciones();

                        string strConnectionString = CONFIG.SystemConnectionString;

                        strNewConnectionString = Fun1.NewConnectionString(ConfigLNInfo.IdProject);



                        CONFIG.SystemConnectionString = strNewConnectionString;

                        Fun.VerificarCamposLN(Book.GetBookStructure69("BlackListsNET", strNewConnectionString), "BlackListsNET", strNewConnectionString);



                        CONFIG.SystemConnectionString = strConnectionString;
                    }
                    else
                    {
                        strNewConnectionString = CONFIG.SystemConnectionString;

                        Fun.VerificarCamposLN(Book.GetBookStructure69("BlackListsNET", strNewConnectionString), "BlackListsNET", strNewConnectionString);
                    }


                }
                else if (_TableName == "LN69B")
                {
                    string strNewConnectionString = String.Empty;

                    if (ConfigLNInfo.IdProject > 0)
                    {
                        Funciones.Funciones Fun1 = new Funciones.Funciones();

                        string strConnectionString = CONFIG.SystemConnectionString;

                        strNewConnectionString = Fun1.NewConnectionString(ConfigLNInfo.IdProject);



                        CONFIG.SystemConnectionString = strNewConnectionString;

                        Fun.VerificarCamposLN(Book.GetBookStructure69B("BlackListsNET", strNewConnectionString), "BlackListsNET", strNewConnectionString);



                        CONFIG.SystemConnectionString = strConnectionString;
                    }
                    else
                    {
                        strNewConnectionString = CONFIG.SystemConnectionString;

                        Fun.VerificarCamposLN(Book.GetBookStructure69B("BlackListsNET", strNewConnectionString), "BlackListsNET", strNewConnectionString);
                    }


                }
                else if (_TableName == "LN69BDOF")
                {
                    string strNewConnectionString = String.Empty;



                    // The DOF and Notificaciones tables take their structure from their own BAL
                    // classes instead of CLS_DowloadBAL.
                    CLS_LN69BDOFBAL Rlc = new CLS_LN69BDOFBAL() { CHK = false };



                    if (ConfigLNInfo.IdProject > 0)
                    {
                        Funciones.Funciones Fun1 = new Funciones.Funciones();

                        string strConnectionString = CONFIG.SystemConnectionString;

                        strNewConnectionString = Fun1.NewConnectionString(ConfigLNInfo.IdProject);



                        CONFIG.SystemConnectionString = strNewConnectionString;

                        Fun.VerificarCamposLN(Rlc.GetBookStructure("BlackListsNET", strNewConnectionString), "BlackListsNET", strNewConnectionString);



                        CONFIG.SystemConnectionString = strConnectionString;
                    }
                    else
                    {
                        strNewConnectionString = CONFIG.SystemConnectionString;

                        Fun.VerificarCamposLN(Rlc.GetBookStructure("BlackListsNET", strNewConnectionString), "BlackListsNET", strNewConnectionString);
                    }
                }
                else if (_TableName == "LN69BNOTIFICACIONES")
                {
                    string strNewConnectionString = String.Empty;



                    CLS_LN69BNOTIFICACIONESBAL Rlc = new CLS_LN69BNOTIFICACIONESBAL() { CHK = false };



                    if (ConfigLNInfo.IdProject > 0)
                    {
                        Funciones.Funciones Fun1 = new Funciones.Funciones();

                        string strConnectionString = CONFIG.SystemConnectionString;

                        strNewConnectionString = Fun1.NewConnectionString(ConfigLNInfo.IdProject);



                        CONFIG.SystemConnectionString = strNewConnectionString;

                        Fun.VerificarCamposLN(Rlc.GetBookStructure("BlackListsNET", strNewConnectionString), "BlackListsNET", strNewConnectionString);



                        CONFIG.SystemConnectionString = strConnectionString;
                    }
                    else
                    {
                        strNewConnectionString = CONFIG.SystemConnectionString;

                        Fun.VerificarCamposLN(Rlc.GetBookStructure("BlackListsNET", strNewConnectionString), "BlackListsNET", strNewConnectionString);
                    }
                }



                // Also reached when _TableName matches no branch, so an unknown name checks
                // nothing and counts as valid.
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("ValidateBookLN:{0}", ex.Message));
            }
            finally
            {
                // A failed check must not leave the project's connection in the configuration.
                CONFIG.SystemConnectionString = connOriginal;
            }
        }



        /// <summary>

        /// Descargar los Layouts de 69 o 69B para llevar un control interno del cambio de estructura del CSV

        /// </summary>

        /// <param name="_listType"></param>

        /// <param name="_result"></param>

        /// <returns></returns>

        public virtual string DownloadLayout(ListType _listType, ref bool _result)
        {
            // Fetches two XML structures for the chosen list and saves them under DirDescargaXML:
            // the local-file structure (LN69_Local.xml or LN69B_Local.xml) and the last layout
            // version (BlackList_A69_Local.xml or BlackList_A69B_Local.xml). Returns the full path
            // of the first, or an empty string with _result false once every attempt has failed.
            try
            {
                string xmlLNLocal = string.Empty;

                string xmlLN = string.Empty;

                string xmlA = string.Empty;

                ConsultaConfiguracionesWS Config = new ConsultaConfiguracionesWS();

                string MessageError = String.Empty;

                // Retry budget: each failed attempt waits 5000 ms before the loop tests again, for
                // at most 10 attempts, so a service that keeps failing costs about 50 seconds of
                // waiting before the last message is rethrown.
                int Intentos = 10;

                string Error = String.Empty;

                bool SEGUIRINTENTANDO = true;

                bool BanError = false;





                // Loaded on first use; still null afterwards means no general configuration
                // exists, which ends the step with that message.
                if (ConfigLNInfo == null)

                    ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();



                if (ConfigLNInfo == null)
                    throw new Exception("No ha realizado la Configuración General de BlackListNET.");



                if (String.IsNullOrEmpty(ConfigLNInfo.DirDescargaXML))
                    throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");



                // Created when missing so that SaveXML has a folder to write into.
                if (!Directory.Exists(ConfigLNInfo.DirDescargaXML))

                    Directory.CreateDirectory(ConfigLNInfo.DirDescargaXML);





                while (SEGUIRINTENTANDO && Intentos > 0)
                {
                    try
                    {
                        Funciones.Funciones f = new Funciones.Funciones();



                        if (_listType == ListType.Art69)
                        {
                            Config.Timeout = -1;

                            xmlLN = Config.GetStructureVersionFileSatLocal69();

                            f.SaveXML("LN69_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", xmlLN);

                            xmlLNLocal = ConfigLNInfo.DirDescargaXML + "\\LN69_Local.xml";



                            xmlA = Config.GetStructureLastVersionLayoutBlackList69();

                            f.SaveXML("BlackList_A69_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", xmlA);
                        }
                        else
                        {
                            xmlLN = Config.GetStructureVersionFileSatLocal69B();

                            f.SaveXML("LN69B_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", xmlLN);

                            xmlLNLocal = ConfigLNInfo.DirDescargaXML + "\\LN69B_Local.xml";



                            xmlA = Config.GetStructureLastVersionLayoutBlackList69B();

                            f.SaveXML("BlackList_A69B_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", xmlA);
                        }



                        // Both flags change only after all four calls of the attempt succeeded, so
                        // a failure in the second save repeats both downloads on the next attempt.
                        SEGUIRINTENTANDO = false;

                        BanError = true;
                    }
                    catch (Exception ex)
                    {
                        Error = ex.Message;

                        Intentos -= 1;

                        BanError = false;

                        System.Threading.Thread.Sleep(5000);
                    }
                }



                // BanError is false only when the last attempt failed, so the rethrown message is
                // the one from that last failure.
                if (!BanError)
                {
                    throw new Exception(Error);
                }



                _result = true;

                return xmlLNLocal;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("DownloadLayout:{0}", ex.Message));



                return string.Empty;
            }
        }



        /// <summary>

        /// Descargar las listas ZIP para extraer los CSVSs

        /// </summary>

        /// <param name="_result"></param>

        /// <returns></returns>

        public virtual string DownloadZip(ref bool _result)
        {
            // Asks the service for the current CSV zip URL, downloads the file into
            // DirDescargaCSV\SAT\ under the last URL segment as its name, then deletes every other
            // file in that folder. Uses the same 10-attempt, 5000 ms retry scheme as
            // DownloadLayout and returns the zip path, or an empty string with _result false.
            try
            {
                // Step 2 is set here rather than in Download, so a ServerZero status request sees
                // it during the retries.
                DescripcionPaso = "Descargar Listas Zip desde el servidor de Lorvavex.";

                NumeroPaso = "2";



                string File = string.Empty;

                ConsultaConfiguracionesWS Config = new ConsultaConfiguracionesWS();

                string URL = String.Empty;

                int Intentos = 10;

                string Error = String.Empty;

                bool SEGUIRINTENTANDO = true;

                bool BanError = false;





                if (ConfigLNInfo == null)

                    ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();



                if (ConfigLNInfo == null)
                    throw new Exception("No ha realizado la Configuración General de BlackListNET.");



                if (String.IsNullOrEmpty(ConfigLNInfo.DirDescargaCSV))
                    throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");



                if (String.IsNullOrEmpty(ConfigLNInfo.DirDescargaXML))
                    throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");



                // The SAT subfolder is created when missing; it receives the zip and, later, the
                // extracted CSV files.
                if (!Directory.Exists(ConfigLNInfo.DirDescargaCSV + "\\SAT\\"))
                    Directory.CreateDirectory(ConfigLNInfo.DirDescargaCSV + "\\SAT\\");



                while (SEGUIRINTENTANDO && Intentos > 0)
                {
                    try
                    {
                        Config.Timeout = -1;

                        URL = Config.VerificarURLCVS().ToString();

                        // The file name is the text after the last '/', so a URL whose path ends
                        // in /listas/Listas.zip saves Listas.zip; a query string would stay part
                        // of the name.
                        string[] UrlLenght = URL.Split('/');

                        string FileName = UrlLenght[UrlLenght.Length - 1].ToString();

                        File = ConfigLNInfo.DirDescargaCSV + "\\SAT\\" + FileName;

                        DownloadFromURL(URL, File);

                        // Runs after the new file is written, so the current zip is kept while
                        // every other file in SAT is removed, including the CSV files extracted by
                        // earlier runs.
                        DeleteZipsExcept(ConfigLNInfo.DirDescargaCSV + "\\SAT", File);



                        SEGUIRINTENTANDO = false;

                        BanError = true;
                    }
                    catch (Exception ex)
                    {
                        Error = ex.Message;

                        Intentos -= 1;

                        BanError = false;

                        System.Threading.Thread.Sleep(5000);
                    }
                }



                if (!BanError)
                {
                    throw new Exception(Error);
                }



                _result = true;

                return File;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("DownloadZip:{0}", ex.Message));



                return string.Empty;
            }
        }



        /// <summary>

        /// Descarga el archivo desde la URL

        /// </summary>

        /// <param name="URL"></param>

        /// <param name="Path"></param>

        public void DownloadFromURL(string URL, string Path)
        {
            // Downloads the file at URL to Path with WebClient. A failure is rethrown with the
            // text "DownloadFromURL" placed directly before the original message with no
            // separator, and that text becomes the retry error of the calling method.
            try
            {
                WebClient Client = new WebClient();



                Client.DownloadFile(new Uri(URL), Path);
            }
            catch (Exception ex)
            {
                throw new Exception("DownloadFromURL" + ex.Message);
            }
        }




        /// <summary>
        /// Deletes each file directly inside Path whose full name differs from FileNoDel;
        /// subfolders are untouched. The comparison is exact and case-sensitive, and it matches
        /// because the callers build FileNoDel from the same folder text plus a backslash and the
        /// name, the form Directory.GetFiles returns. Any exception stops the loop and is ignored,
        /// leaving the remaining files in place.
        /// </summary>
        public void DeleteZipsExcept(string Path, string FileNoDel)
        {
            try
            {
                // Process the list of files found in the directory.

                string[] _FileNames = Directory.GetFiles(Path);

                foreach (string fileName in _FileNames)
                {
                    if (fileName != FileNoDel)
                    {
                        File.Delete(fileName);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }



        /// <summary>

        /// Obtiene los resultados de la importación de los CSVs

        /// </summary>

        /// <param name="_result"></param>

        public void GetResultImport(ref bool _result)
        {
            // Combines the remote per-article summary with the local import totals into dtResult.
            // The header table from GetDownloadSummaryHeader supplies the four change dates, and
            // the local totals come from CLS_DownloadDAL and are kept in dtResultImport for
            // CloseBitacora.
            try
            {
                ValidacionWebService _WebServices = new ValidacionWebService();

                _WebServices.Timeout = -1;

                DataTable _dt = _WebServices.GetSummaryDownload();

                DataTable dt = _WebServices.GetDownloadSummaryHeader();



                // With an empty header table the change dates keep their previous values, which
                // are empty on a new instance.
                if (dt != null && dt.Rows.Count > 0)
                {
                    FHA_CAMBIO_SAT_69 = dt.Rows[0]["FHA_CAMBIO_SAT_69"].ToString();

                    FHA_CAMBIO_DOC_69 = dt.Rows[0]["FHA_CAMBIO_DOC_69"].ToString();

                    FHA_CAMBIO_SAT_69B = dt.Rows[0]["FHA_CAMBIO_SAT_69B"].ToString();

                    FHA_CAMBIO_DOC_69B = dt.Rows[0]["FHA_CAMBIO_DOC_69B"].ToString();
                }



                CLS_DownloadDAL Import = new CLS_DownloadDAL();

                // Replaced on every call, so CloseBitacora always writes the details of the most
                // recent query.
                dtResultImport = Import.GetResultImport();





                // A fresh empty table each time, so rows from an earlier call never accumulate.
                dtResult = GetStructResult();



                // Join on article and type: for each remote row the local rows with the same
                // ArticuloLocal and TipoLocal are selected and only the first is used; remote rows
                // with no local match add nothing. A remote row for article A, type T with 1250
                // downloaded and a local row for A, T with grand total 1200 give one dtResult row
                // holding both figures.
                foreach (DataRow rWs in _dt.Rows)
                {
                    DataRow[] rLocal = dtResultImport.Select("ArticuloLocal='" + rWs["ArticuloWS"].ToString() + "' and TipoLocal='" + rWs["TipoWS"].ToString() + "'");



                    if (rLocal != null && rLocal.Length > 0)
                    {
                        DataRow r = dtResult.NewRow();

                        r["ArticuloWS"] = rWs["ArticuloWS"].ToString();

                        r["TipoWS"] = rWs["TipoWS"].ToString();

                        r["TotalesDesWS"] = rWs["Tot_DescargadoWS"].ToString();

                        r["TotalesElimWS"] = rWs["Tot_EliminadosWS"].ToString();

                        r["TotalesDesElimWS"] = rWs["GranTotalWS"].ToString();



                        if (rLocal.Length > 0)
                        {
                            r["TotalesDesLocal"] = rLocal[0]["TOT_DescargadosLocal"].ToString();

                            r["TotalesElimLocal"] = rLocal[0]["TOT_EliminadosLocal"].ToString();

                            r["TotalesDesElimLocal"] = rLocal[0]["GranTotalLocal"].ToString();
                        }
                        else
                        {
                            r["TotalesDesLocal"] = 0;

                            r["TotalesElimLocal"] = 0;

                            r["TotalesDesElimLocal"] = 0;
                        }

                        dtResult.Rows.Add(r);
                    }
                }



                // Success needs every table read to complete; the catch turns any failure into a
                // ResultImport error.
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("ResultImport:{0}", ex.Message));
            }
        }



        /// <summary>

        /// Obtiene el último resultado de la descarga de listas

        /// </summary>

        public void GetLastResultVs()
        {

            // Builds the Art69/69B comparison from two remote summary tables and the log record
            // returned by GetIdLastBitacora, then hands them to GetResultVs. Errors raised before
            // that call go to StopByError; GetResultVs handles its own.
            try
            {
                DescripcionPaso = "Generando tabla de resultados de descarga.";

                NumeroPaso = "17";



                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo información actual", MssgGral = "Por favor espere..." });



                ValidacionWebService _WebServices = new ValidacionWebService();

                _WebServices.Timeout = -1;

                DataTable dtSAT = _WebServices.GetSummaryDownload();

                DataTable dtSATTotales = _WebServices.GetDownloadSummaryHeader();



                CLS_BitacoraControl_LN_BAL Control = new CLS_BitacoraControl_LN_BAL();

                int Id = Control.GetIdLastBitacora();

                CLS_BitacoraControl_LN_Info dtBita = Control.GetEntityObject(Id);



                // The header table is passed first and the summary second, so inside GetResultVs
                // the parameter named dtSAT holds the dates and the one named dtSATTotales holds
                // the per-article rows that are summed.
                GetResultVs(dtSATTotales, dtSAT, dtBita);



                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            }
            catch (Exception ex)
            {
                AddError(string.Format("GetLastResultVs:{0}", ex.Message));
                StopByError();
            }
        }



        /// <summary>

        /// Arma la tabla comparar las listas

        /// </summary>

        /// <param name="dtSAT"></param>

        /// <param name="dtSATTotales"></param>

        /// <param name="_BitaInfo"></param>

        private void GetResultVs(DataTable dtSAT, DataTable dtSATTotales, CLS_BitacoraControl_LN_Info _BitaInfo)
        {
            // Builds six ATRIBUTO rows comparing the remote (SAT column) and local values, each
            // with a RESULTADO flag, then raises LOADONGRIDVS with the table and LOADRECOMENDACION
            // with a text and a flag telling whether a new download is advised.
            try
            {
                dtResultFinal = new DataTable();



                DataColumnCollection dcc = dtResultFinal.Columns;



                DataColumn dc = new DataColumn();

                dc.ColumnName = "ATRIBUTO";

                dc.DataType = typeof(String);

                dcc.Add(dc);



                dc = new DataColumn();

                dc.ColumnName = "SAT";

                dc.DataType = typeof(String);

                dcc.Add(dc);



                dc = new DataColumn();

                dc.ColumnName = "LOCAL";

                dc.DataType = typeof(String);

                dcc.Add(dc);



                dc = new DataColumn();

                dc.ColumnName = "RESULTADO";

                dc.DataType = typeof(bool);

                dcc.Add(dc);



                string Recomendacion = string.Empty;

                bool ActualizarListas = false;



                // The remote end time comes from the first row of the first table; with no rows
                // this throws and the empty catch ends the method without raising any event.
                DateTime fecSat = Convert.ToDateTime(dtSAT.Rows[0]["FHA_Fin"]);

                // With no local log the local date is DateTime.MinValue, which makes this row
                // false.
                DateTime fecBita = _BitaInfo == null ? DateTime.MinValue : Convert.ToDateTime(_BitaInfo.FHA_FIN);



                DataRow r = dtResultFinal.NewRow();

                r["ATRIBUTO"] = "Fecha de Actualización";

                r["SAT"] = fecSat;

                r["LOCAL"] = fecBita;

                // True only when the local log finished strictly after the remote run, so equal
                // times count as false. RESULTADO is a bool column filled with "True" or "False"
                // text, which the DataTable converts.
                r["RESULTADO"] = (fecBita > fecSat).ToString();



                dtResultFinal.Rows.Add(r);



                // Date-only comparison: a remote run dated before today's calendar day adds the
                // warning line that precedes the recommendation.
                if (fecSat.Date < DateTime.Now.Date)
                {
                    Recomendacion = "Las listas no están actualizas desde LORVAVEX. Contactar soporte técnico.\n";
                }



                r = dtResultFinal.NewRow();

                r["ATRIBUTO"] = "Fecha de publicación Art. 69";

                r["SAT"] = dtSAT.Rows[0]["FHA_CAMBIO_SAT_69"].ToString();

                r["LOCAL"] = _BitaInfo == null ? "" : _BitaInfo.FHA_CAMBIO_SAT_69;

                // Publication dates are compared as exact text, so the same date written in two
                // formats counts as a mismatch.
                r["RESULTADO"] = (r["SAT"].ToString() == r["LOCAL"].ToString()).ToString();

                dtResultFinal.Rows.Add(r);



                r = dtResultFinal.NewRow();

                r["ATRIBUTO"] = "Fecha de publicación Art. 69-B";

                r["SAT"] = dtSAT.Rows[0]["FHA_CAMBIO_SAT_69B"].ToString();

                r["LOCAL"] = _BitaInfo == null ? "" : _BitaInfo.FHA_CAMBIO_SAT_69B;

                r["RESULTADO"] = (r["SAT"].ToString() == r["LOCAL"].ToString()).ToString();

                dtResultFinal.Rows.Add(r);



                r = dtResultFinal.NewRow();

                r["ATRIBUTO"] = "Fecha de documento Art. 69";

                r["SAT"] = "No Aplica";

                r["LOCAL"] = "No Aplica";

                // Both sides hold the same fixed text, so this row is always true and never
                // triggers a download.
                r["RESULTADO"] = (r["SAT"].ToString() == r["LOCAL"].ToString()).ToString();

                dtResultFinal.Rows.Add(r);



                r = dtResultFinal.NewRow();

                r["ATRIBUTO"] = "Fecha de documento Art. 69-B";

                r["SAT"] = dtSAT.Rows[0]["FHA_CAMBIO_DOC_69B"].ToString();

                r["LOCAL"] = _BitaInfo == null ? "" : _BitaInfo.FHA_CAMBIO_DOC_69B;

                r["RESULTADO"] = (r["SAT"].ToString() == r["LOCAL"].ToString()).ToString();

                dtResultFinal.Rows.Add(r);



                r = dtResultFinal.NewRow();

                r["ATRIBUTO"] = "Total de RFCs";

                // The remote total is the sum of Tot_DescargadoWS over the second table, which
                // must be an int column for Field<int>; the local total is the sum of
                // GranTotalLocal over the log details, or "0" without details. Remote rows 800 and
                // 450 give "1250" and local details 800 and 400 give 1200, so the row is false.
                r["SAT"] = dtSATTotales.AsEnumerable().Sum(r2 => r2.Field<int>("Tot_DescargadoWS")).ToString();

                if (_BitaInfo != null)

                    if (_BitaInfo.Detalles != null && _BitaInfo.Detalles.Count > 0)

                        r["LOCAL"] = _BitaInfo.Detalles.Sum(r2 => r2.GranTotalLocal);

                    else

                        r["LOCAL"] = "0";

                else
                    r["LOCAL"] = "0";



                r["RESULTADO"] = (r["SAT"].ToString() == r["LOCAL"].ToString()).ToString();

                dtResultFinal.Rows.Add(r);



                // Any false row sets ActualizarListas. When none is false the recommendation is
                // replaced outright, dropping the warning line added above; otherwise the advice
                // is appended after it.
                DataRow[] _list = dtResultFinal.Select("RESULTADO=false");



                if (_list != null && _list.Length > 0)

                    ActualizarListas = true;



                if (ActualizarListas)

                    Recomendacion += "Se recomienda descargar listas ahora.";

                else

                    Recomendacion = "Listas negras actualizadas";



                // Both results travel as events, so the caller receives them only when FORM is
                // set.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDVS", TableValue = dtResultFinal });
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADRECOMENDACION", MssgGral = Recomendacion, BoolValue = ActualizarListas });
            }
            catch (Exception ex)
            {
            }
        }



        /// <summary>

        /// Envia un correo electrónico con los resultados de la descarga

        /// </summary>

        /// <param name="_IdBitacora"></param>

        /// <param name="_result"></param>

        /// <param name="To"></param>

        /// <param name="CC"></param>

        private void SendResult(int _IdBitacora, ref bool _result, string To, string CC)
        {
            // Mails an HTML summary of a stored log: reads the record by id, the remote summary,
            // the client configuration, the DescargaLocalSAT template and the company name, fills
            // the template placeholders and sends through CLS_Email. The record's CorreoEnviado
            // flag is then saved. Any exception sets _result false and adds a SendResult error.
            try
            {
                DescripcionPaso = "Enviando correo electrónico.";

                NumeroPaso = "16";



                CLS_BitacoraControl_LN_BAL _Bitacora = new CLS_BitacoraControl_LN_BAL();

                String Empresa = string.Empty;





                // This local hides the BitacoraInfo property, so the method works on the stored
                // record for _IdBitacora rather than on the in-memory one.
                CLS_BitacoraControl_LN_Info BitacoraInfo = _Bitacora.GetEntityObject(_IdBitacora);



                if (BitacoraInfo == null)
                    throw new Exception("No se pudo obtener la bitácora");



                ValidacionWebService _WebServices = new ValidacionWebService();

                _WebServices.Timeout = -1;

                DataTable dtSAT = _WebServices.GetSummaryDownload();

                // A null remote summary stops the mail with the same message used for a missing
                // log.
                if (dtSAT == null)
                    throw new Exception("No se pudo obtener la bitácora");





                CLS_ClientConfiguration conf = new CLS_ClientConfiguration();

                CLS_EstuderConfigurationInfo config = conf.GetConfig();



                if (config == null)
                    throw new Exception("No se pudo obtener la configuración general del proyecto");



                // Preconditions: an administrator address must be configured and the SMTP login
                // must be non-empty and different from the literal tested here; otherwise nothing
                // is sent and the method fails.
                if (config.AdministratorEmail == null)
                    throw new Exception("No se ha configurado el correo del Administrador");

                if (config.SmtpLogin == "sender@mail.example" || string.IsNullOrEmpty(config.SmtpLogin))
                    throw new Exception("No se ha configurado el correo de Salida");





                CLS_EmailTemplate _EmailTemplate = new CLS_EmailTemplate();

                CLS_EmailTemplateInfo EmailTemplate = _EmailTemplate.GetEmailTemplate("DescargaLocalSAT");



                CLS_CompaniaBAL _Compania = new CLS_CompaniaBAL();

                CLS_CompaniaInfo CompaniaInfo = _Compania.GetCompaniaInfo();



                // The company name prefers RazonSocial, then NombreComercial, and stays empty when
                // neither is set or no company is found.
                if (CompaniaInfo != null)
                {
                    if (!String.IsNullOrEmpty(CompaniaInfo.RazonSocial))
                    {
                        Empresa = CompaniaInfo.RazonSocial;
                    }
                    else if (!String.IsNullOrEmpty(CompaniaInfo.NombreComercial))
                    {
                        Empresa = CompaniaInfo.NombreComercial;
                    }
                }



                StringBuilder sb = new StringBuilder();

                sb.AppendFormat(
                    "<table style='margin - left: auto; margin - right: auto; '>{0}",
                    Environment.NewLine);





                // One table row per log detail: article, type, remote downloaded count, local
                // grand total and their difference. The difference is plain when zero and red bold
                // otherwise, so 1250 remote and 1200 local show a red 50, and a detail with no
                // remote match shows 0 remote and a negative difference.
                if (BitacoraInfo.Detalles != null && BitacoraInfo.Detalles.Count > 0)
                {
                    foreach (CLS_BitacoraControl_LNDET_Info r in BitacoraInfo.Detalles)
                    {
                        DataRow[] ws = new DataRow[0];



                        int TotalWS = 0;

                        int EliminadosWS = 0;

                        int Tot_DescargadoWS = 0;

                        int cnt = 0;



                        if (dtSAT != null && dtSAT.Rows.Count > 0)
                        {
                            // Remote rows are matched on ArticuloWS and TipoWS with the detail's
                            // local article and type; only the first match is read.
                            ws = dtSAT.Select("ArticuloWS='" + r.ArticuloLocal + "' and TipoWS='" + r.TipoLocal + "'");

                            cnt = ws.Length;
                        }



                        if (cnt > 0)
                        {
                            TotalWS = string.IsNullOrEmpty(ws[0]["TOT_DescargadoWS"].ToString()) ? 0 : Convert.ToInt32(ws[0]["TOT_DescargadoWS"].ToString());

                            EliminadosWS = string.IsNullOrEmpty(ws[0]["TOT_EliminadosWS"].ToString()) ? 0 : Convert.ToInt32(ws[0]["TOT_EliminadosWS"].ToString());

                            Tot_DescargadoWS = string.IsNullOrEmpty(ws[0]["Tot_DescargadoWS"].ToString()) ? 0 : Convert.ToInt32(ws[0]["Tot_DescargadoWS"].ToString());
                        }



                        sb.AppendFormat("<TR>{0}", Environment.NewLine);

                        sb.AppendFormat("<TD WIDTH=62>{0}</TD>{1}", r.ArticuloLocal, Environment.NewLine);

                        sb.AppendFormat("<TD WIDTH=140>{0}</TD>{1}", r.TipoLocal, Environment.NewLine);

                        sb.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", Tot_DescargadoWS, Environment.NewLine);

                        sb.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", r.GranTotalLocal, Environment.NewLine);

                        sb.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", (Tot_DescargadoWS - r.GranTotalLocal) == 0 ? (Tot_DescargadoWS - r.GranTotalLocal).ToString() : "<strong style = color:#F00>" + (Tot_DescargadoWS - r.GranTotalLocal).ToString() + "</strong>", Environment.NewLine);

                        sb.AppendFormat("</TR>{0}", Environment.NewLine);
                    }
                }

                sb.AppendFormat("</table>{0}", Environment.NewLine);







                String ResultADescargar = string.Empty;



                // The log message becomes "OK" or, for an error, the stored text wrapped in red
                // bold.
                if (BitacoraInfo.Mensaje == "OK")

                    ResultADescargar = "OK";

                else
                    ResultADescargar = "<strong style=color:#F00>" + BitacoraInfo.Mensaje + "</strong>";







                string Body = string.Empty;



                // Without a template the body stays empty, the replacements change nothing, and
                // further down no mail is sent.
                if (EmailTemplate != null)
                {
                    Body = EmailTemplate.Body;
                }



                Body = Body.Replace("@TABLARESULTADOS", sb.ToString());

                Body = Body.Replace("@PROYECTO", config.ClientName);

                Body = Body.Replace("@EMPRESA", Empresa);

                Body = Body.Replace("@FOLIODESCARGA", BitacoraInfo.Id.ToString());

                // The user initials are taken from gUsuario.Iniciales.
                Body = Body.Replace("@USUARIO", gUsuario.Iniciales);

                Body = Body.Replace("@FECHAINICIO", BitacoraInfo.FHA_FIN.ToString());

                Body = Body.Replace("@FECHAPUBLICACION69", BitacoraInfo.FHA_CAMBIO_SAT_69.ToString());

                Body = Body.Replace("@FECHAPUBLICACION69B", BitacoraInfo.FHA_CAMBIO_SAT_69B.ToString());

                Body = Body.Replace("@RESULTADO", ResultADescargar);







                List<string> lstToAddresses = new List<string>();

                List<string> lstCC = new List<string>();



                // Recipient rules: with no To, the administrator value split on ';' is used as it
                // is, or the SMTP login when that value is empty, and CC is ignored. With To, each
                // ';' part is kept only when non-empty and accepted by IsValidEmailAddress, and CC
                // is filtered the same way, so an empty part between two ';' is dropped.
                if (String.IsNullOrEmpty(To))
                {
                    if (!String.IsNullOrEmpty(config.AdministratorEmail.ToString()))
                    {
                        string[] _Emails = config.AdministratorEmail.ToString().Split(';');

                        foreach (string _Email in _Emails)
                            lstToAddresses.Add(_Email);
                    }
                    else
                        lstToAddresses.Add(config.SmtpLogin.ToString());
                }
                else
                {
                    string[] _Emails = To.Split(';');

                    foreach (string _Email in _Emails)
                    {
                        if (!String.IsNullOrEmpty(_Email) && CLS_Email.IsValidEmailAddress(_Email))
                        {
                            lstToAddresses.Add(_Email);
                        }
                    }

                    if (!String.IsNullOrEmpty(CC))
                    {
                        string[] _Emailscc = CC.Split(';');

                        foreach (string _Email in _Emailscc)
                        {
                            if (!String.IsNullOrEmpty(_Email) && CLS_Email.IsValidEmailAddress(_Email))
                            {
                                lstCC.Add(_Email);
                            }
                        }
                    }
                }







                bool envioCorreo = false;





                // Send rule: with no CC the mail goes out even when the To list is empty; with CC
                // it is sent only when at least one To address passed the filter. envioCorreo is
                // true only when the send call returned without throwing.
                if (EmailTemplate != null)
                {
                    if (lstCC.Count == 0)
                    {
                        CLS_Email.SendEmailMessage(config.SmtpServer, config.SmtpPort, config.SmtpLogin, config.SmtpPass, config.SmtpLogin, EmailTemplate.DisplayName, lstToAddresses, EmailTemplate.Subject, Body, false, true, null, config.SmtpSSL);

                        envioCorreo = true;
                    }
                    else
                    {
                        if (lstToAddresses.Count > 0)
                        {
                            CLS_Email.SendEmailMessage(config.SmtpServer, config.SmtpPort, config.SmtpLogin, config.SmtpPass, config.SmtpLogin, EmailTemplate.DisplayName, lstToAddresses, EmailTemplate.Subject, Body, false, true, null, config.SmtpSSL, lstCC);

                            envioCorreo = true;
                        }
                    }
                }



                // The flag is stored even when false, so a missing template shows in the log as a
                // mail not sent.
                BitacoraInfo.CorreoEnviado = envioCorreo;

                _Bitacora.UpdateEnvioCorreo(BitacoraInfo);





                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("SendResult:{0}", ex.Message));
            }
        }



        /// <summary>

        /// Obtiene la estructura de la tabla RESULTADO

        /// </summary>

        /// <returns></returns>

        private DataTable GetStructResult()
        {
            // Empty layout for dtResult: article and type as text, then six integer totals, remote
            // first (downloaded, deleted, grand total) and local after.
            DataTable dtResult = new DataTable();

            dtResult.Columns.Add("ArticuloWS", typeof(string));

            dtResult.Columns.Add("TipoWS", typeof(string));

            dtResult.Columns.Add("TotalesDesWS", typeof(int));

            dtResult.Columns.Add("TotalesElimWS", typeof(int));

            dtResult.Columns.Add("TotalesDesElimWS", typeof(int));

            dtResult.Columns.Add("TotalesDesLocal", typeof(int));

            dtResult.Columns.Add("TotalesElimLocal", typeof(int));

            dtResult.Columns.Add("TotalesDesElimLocal", typeof(int));



            return dtResult;
        }



        /// <summary>

        /// Obtiene la ultima fecha de descarga y la penula

        /// </summary>

        public virtual void UltimaFechaDescarga()
        {
            // Reads the last log date and three document or list dates from the data layer and
            // sends each as its own LOAD* event; a failure only adds an error, without
            // StopByError.
            try
            {
                string FelchaBitacora = "";

                string FelchaDocLocalSAT69 = "";

                string FelchaDoc69B = "";

                string FelchaDocLocalSAT69B = "";




                CLS_DownloadDAL Download = new CLS_DownloadDAL();

                CLS_BitacoraControl_LN_DAL BitacoraControl = new CLS_BitacoraControl_LN_DAL();




                FelchaBitacora = BitacoraControl.UltimaFechaDescarga();

                FelchaDocLocalSAT69 = Download.UltimaFechaDocSAT69();

                FelchaDoc69B = Download.UltimaFechaDoc69B();

                FelchaDocLocalSAT69B = Download.UltimaFechaDocSAT69B();




                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFECHADESCARGA", StrValue = FelchaBitacora });

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFECHADOC69B", StrValue = FelchaDoc69B });

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFECHASAT69", StrValue = FelchaDocLocalSAT69 });

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFECHASAT69B", StrValue = FelchaDocLocalSAT69B });
            }
            catch (Exception ex)
            {
                AddError(string.Format("UltimaFechaDescarga:{0}", ex.Message));
            }

        }



        /// <summary>
        /// Loads into DtActualVSAnterior the comparison between the log with control number
        /// NoControl and the previous log, for use by DiferenciasDescarga. A failure sets _result
        /// false and adds a ResultImport2 error.
        /// </summary>
        public void ResultImport2(ref bool _result, string NoControl)
        {
            try
            {
                CLS_BitacoraControl_LN_DAL bControl = new CLS_BitacoraControl_LN_DAL();

                DtActualVSAnterior = bControl.GetPreviousVSCURRENTBitacora(NoControl);



                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("ResultImport2:{0}", ex.Message));
            }
        }





        /// <summary>
        /// Sends two absolute differences: remote versus local grand totals from dtResult, and
        /// previous versus current local grand totals from DtActualVSAnterior. Each stays 0 when
        /// its table is null or empty, so GetResultImport and ResultImport2 must run first. Remote
        /// 1250 and local 1200 give 50; previous 1180 and current 1200 give 20.
        /// </summary>
        public void DiferenciasDescarga()
        {
            int _DiferenciaLorvavex = 0;

            int _DiferenciaBitacora = 0;

            int TotalActLocal = 0;

            int TotalActWS = 0;

            int TotalAntLocal = 0;





            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                // Compute returns DBNull when the column has no non-null values, which is why each
                // sum is tested before conversion.
                Object sum = dtResult.Compute("SUM(TotalesDesElimWS)", "");

                if (sum != null && sum != DBNull.Value)

                    TotalActWS = Convert.ToInt32(sum);



                Object sum2 = dtResult.Compute("SUM(TotalesDesElimLocal)", "");

                if (sum2 != null && sum2 != DBNull.Value)

                    TotalActLocal = Convert.ToInt32(sum2);



                _DiferenciaLorvavex = TotalActWS - TotalActLocal;



                // Only the size of the gap is reported, not which side is larger.
                if (_DiferenciaLorvavex < 0)

                    _DiferenciaLorvavex = _DiferenciaLorvavex * -1;
            }



            if (DtActualVSAnterior != null && DtActualVSAnterior.Rows.Count > 0)
            {
                // TotalActLocal is reused here and now holds the current total of the log
                // comparison, no longer the dtResult sum.
                Object sum = DtActualVSAnterior.Compute("SUM(GranTotalActual)", "");

                if (sum != null && sum != DBNull.Value)

                    TotalActLocal = Convert.ToInt32(sum);



                Object sum2 = DtActualVSAnterior.Compute("SUM(GranTotalAnterior)", "");

                if (sum2 != null && sum2 != DBNull.Value)

                    TotalAntLocal = Convert.ToInt32(sum2);



                _DiferenciaBitacora = TotalAntLocal - TotalActLocal;



                if (_DiferenciaBitacora < 0)

                    _DiferenciaBitacora = _DiferenciaBitacora * -1;
            }



            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "DIFERENCIANASAVSLOCAL", IntValue = _DiferenciaLorvavex });

            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "DIFERENCIAACTUALVSANTERIOR", IntValue = _DiferenciaBitacora });
        }



        /// <summary>
        /// Checks the structure of one RFC book (RFCArticulo69, RFCArticulo69B, RFCDOF69B or
        /// RFCNotificaciones69B) on the current system connection, without the project switch used
        /// by ValidateBookLN. Any other name checks nothing and succeeds; errors are recorded under
        /// the ValidateBookLN prefix.
        /// </summary>
        public virtual void ValidateBookArticulos69And69B(string _TableName, ref bool _result)
        {
            try
            {
                string NewConnectionString = CONFIG.SystemConnectionString;

                Funciones.Funciones Fun = new Funciones.Funciones();





                if (_TableName == "RFCArticulo69")
                {
                    CLS_Articulo69BAL Book_A69 = new CLS_Articulo69BAL() { CHK = false };

                    Fun.VerificarCamposLN(Book_A69.GetBookStructure("BlackListsNET"), "BlackListsNET", NewConnectionString);
                }
                else if (_TableName == "RFCArticulo69B")
                {
                    CLS_Articulo69B_BAL Book_A69B = new CLS_Articulo69B_BAL() { CHK = false };

                    Fun.VerificarCamposLN(Book_A69B.GetBookStructure("BlackListsNET"), "BlackListsNET", NewConnectionString);
                }
                else if (_TableName == "RFCDOF69B")
                {
                    CLS_RFCDOF69BBAL Book_DOF69B = new CLS_RFCDOF69BBAL() { CHK = false };

                    Fun.VerificarCamposLN(Book_DOF69B.GetBookStructure("BlackListsNET"), "BlackListsNET", NewConnectionString);
                }
                else if (_TableName == "RFCNotificaciones69B")
                {
                    CLS_RFCNotificaciones69BBAL Book_Notificaciones69B = new CLS_RFCNotificaciones69BBAL() { CHK = false };

                    Fun.VerificarCamposLN(Book_Notificaciones69B.GetBookStructure("BlackListsNET"), "BlackListsNET", NewConnectionString);
                }



                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("ValidateBookLN:{0}", ex.Message));
            }
        }



        /// <summary>
        /// Has the book class of the named RFC book verify its default procedures, passing false to
        /// each check; an unknown name does nothing and succeeds. Exceptions become a
        /// ValidateStoreProcedure error and a false result.
        /// </summary>
        public virtual void ValidateStoreProcedure(string _TableName, ref bool _result)
        {
            try
            {
                if (_TableName == "RFCArticulo69")
                {
                    CLS_Articulo69BAL Book_A69 = new CLS_Articulo69BAL();

                    Book_A69.VerifyDefaultProceduresA69(false);
                }
                else if (_TableName == "RFCArticulo69B")
                {
                    CLS_Articulo69B_BAL Book_A69B = new CLS_Articulo69B_BAL();

                    Book_A69B.VerifyDefaultProceduresA69B(false);
                }
                else if (_TableName == "RFCDOF69B")
                {
                    CLS_RFCDOF69BBAL Book_DOF69B = new CLS_RFCDOF69BBAL();

                    Book_DOF69B.VerifyDefaultProceduresDOFA69B(false);
                }
                else if (_TableName == "RFCNotificaciones69B")
                {
                    CLS_RFCNotificaciones69BBAL Book_Notificaciones69B = new CLS_RFCNotificaciones69BBAL();

                    Book_Notificaciones69B.VerifyDefaultProceduresNOTA69B(false);
                }



                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("ValidateStoreProcedure:{0}", ex.Message));
            }

        }



        /// <summary>
        /// Same threading rule as Start for DownloadDOF; the inline path writes BitacoraDOFInfo.Id
        /// into strResult with the same pipe format.
        /// </summary>
        public virtual void StartDOF()
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => DownloadDOF()));

                else
                {
                    DownloadDOF();
                    strResult =
                        $"{ BitacoraDOFInfo.Id }|{ ((HasError == true) ? "false" : "true") }|{ ((HasError == true) ? string.Concat(ErrorList) : "OK") }|||||||";
                }
            }
        }



        /// <summary>
        /// Same threading rule as Start for DownloadNotifications; the inline path writes
        /// BitacoraNotInfo.Id into strResult.
        /// </summary>
        public virtual void StartNotifications()
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => DownloadNotifications()));

                else
                {
                    DownloadNotifications();
                    strResult =
                        $"{ BitacoraNotInfo.Id }|{ ((HasError == true) ? "false" : "true") }|{ ((HasError == true) ? string.Concat(ErrorList) : "OK") }|||||||";
                }
            }
        }



        /// <summary>
        /// Refreshes the DOF comparison on a background thread only when FORM is set; with FORM off
        /// nothing happens.
        /// </summary>
        public virtual void StartFormDOF()
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => GetLastResultDOF()));
            }
        }



        /// <summary>
        /// Refreshes the Notificaciones comparison on a background thread only when FORM is set.
        /// </summary>
        public virtual void StartFormNotifications()
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => GetLastResultNotifications()));
            }
        }



        /// <summary>
        /// Sends the DOF mail again for an existing log id, on a thread when FORM is set, otherwise
        /// inline with strResult built for IdBitacora.
        /// </summary>
        public virtual void SendMailDOF(int IdBitacora, string To, string CC)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => SendMailDOFLN(IdBitacora, To, CC)));

                else
                {
                    SendMailDOFLN(IdBitacora, To, CC);

                    strResult =
                         $"{ IdBitacora }|{ ((HasError == true) ? "false" : "true") }|{ ((HasError == true) ? string.Concat(ErrorList) : "OK") }|||||||";
                }
            }
        }

        /// <summary>
        /// Sends the Notificaciones mail again for an existing log id, with the same threading and
        /// strResult rules as SendMailDOF.
        /// </summary>
        public virtual void SendMailNOT(int IdBitacora, string To, string CC)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => SendMailNOTLN(IdBitacora, To, CC)));

                else
                {
                    SendMailNOTLN(IdBitacora, To, CC);

                    strResult =
                         $"{ IdBitacora }|{ ((HasError == true) ? "false" : "true") }|{ ((HasError == true) ? string.Concat(ErrorList) : "OK") }|||||||";
                }
            }
        }



        /// <summary>

        /// Descarga las listas negras del DOF

        /// </summary>

        public virtual void DownloadDOF()
        {
            // DOF flow with the same step pattern as Download but fewer steps: open the log and
            // announce its id, download the DOF zip, fetch the DOF layout, extract, check the
            // LN69BDOF structure, import and load the totals. The finally block closes the log,
            // may mail, then reports the errors or reloads the DOF comparison and finishes.
            bool _result = true;



            try
            {
                DescripcionPaso = "Iniciando Bitacora.";

                NumeroPaso = "1";

                OpenBitacoraDOF();

                // The log id goes to the caller as soon as the record exists, so the form has it
                // even when later steps fail.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "BITACORA", IntValue = BitacoraDOFInfo.Id });



                DescripcionPaso = "Descargar Listas Zip desde el servidor de Lorvavex.";

                NumeroPaso = "2";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Descargando listas desde Lorvavex", MssgGral = "Por favor espere..." });

                string FileZip = DownloadDOFZip(ref _result);

                if (!_result)

                    throw new Exception();



                //El Layout69b contiene el "id" del XML que sirve para validar la estructura del CSV

                DescripcionPaso = "Obtener DOF de 69B.";

                NumeroPaso = "3";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo alayout configuracion DOF 69B", MssgGral = "Por favor espere..." });

                string LayOut69b = string.Empty;

                LayOut69b = DownloadLayoutDOF(ListType.Art69B, ref _result);



                if (!_result)

                    throw new Exception();



                //Descomprimimos los CSV

                DescripcionPaso = "Descomprimir archivo Zip.";

                NumeroPaso = "4";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Extrayendo listas", MssgGral = "Por favor espere..." });

                string CSV69DOF = string.Empty;

                string CSV69NONDOF = string.Empty;



                ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();

                // Extracts into the DOF folder; only CSV69DOF feeds the import below.
                ExtractZipDOFAndNotifications(FileZip, "DOF", ref CSV69DOF, ref CSV69NONDOF, ref _result);



                if (!_result)

                    throw new Exception();



                //Verificamos que LayOut69b este echo conforme a lo creado


                DescripcionPaso = "Verificar Estructura Local de 69B DOF.";

                NumeroPaso = "5";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando estructura de lista 69B DOF.", MssgGral = "Por favor espere..." });

                ValidateBookLN(LayOut69b, "LN69BDOF", ref _result);



                if (!_result)

                    throw new Exception();



                //Importamos el CSV de 69B

                DescripcionPaso = "Importar archivo CSV DOF 69B a la base de datos.";

                NumeroPaso = "6";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Importando Lista DOF 69B.", MssgGral = "Por favor espere..." });

                // Imports the DOF CSV into LN69BDOF using the DOF layout file from step 3.
                ImportLN(CSV69DOF, LayOut69b, "LN69BDOF", ref _result);



                if (!_result)

                    throw new Exception();




                //Obtnemos los resultados de la descarga

                DescripcionPaso = "Calculado resultados descarga.";

                NumeroPaso = "7";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Calculando resultados descarga.", MssgGral = "Por favor espere..." });

                // Loads dtResultDOF, which CloseBitacoraDOF turns into the log details.
                GetResultImportDOF(ref _result);



                if (!_result)
                    throw new Exception();
            }
            catch (Exception ex)
            {
                HasError = true;
            }
            finally
            {
                DescripcionPaso = "Actualizando bitacoras.";

                NumeroPaso = "8";

                // Progress events continue inside the finally block, also after a failure, until
                // StopByError or Finish hides the indicator.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Actualizando bitacoras.", MssgGral = "Por favor espere..." });

                CloseBitacoraDOF();



                DescripcionPaso = "Enviando Correo.";

                NumeroPaso = "9";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Enviando Correo.", MssgGral = "Por favor espere..." });

                // Same rule as Download: a failed mail adds an error, so the run ends with
                // StopByError after the log was already closed.
                if (AutoSend)

                    SendResultDOF(BitacoraDOFInfo.Id, ref _result, "", "");



                if (HasError)

                    StopByError();

                else
                {
                    DescripcionPaso = "Cargando resultados descarga.";

                    NumeroPaso = "10";

                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Cargando resultados descarga.", MssgGral = "Por favor espere..." });

                    GetLastResultDOF();



                    Finish("Proceso finalizado correctamente");
                }
            }



        }



        /// <summary>

        /// Descarga las listas negras de Notificaciones

        /// </summary>

        public virtual void DownloadNotifications()
        {
            // Notificaciones flow with the same shape as DownloadDOF, using the NOT folder, the
            // Notificaciones layout and the LN69BNOTIFICACIONES table.
            bool _result = true;



            try
            {
                DescripcionPaso = "Iniciando Bitacora.";

                NumeroPaso = "1";

                OpenBitacoraNot();

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "BITACORA", IntValue = BitacoraNotInfo.Id });



                DescripcionPaso = "Descargar Listas Zip desde el servidor de Lorvavex.";

                NumeroPaso = "2";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Descargando listas desde Lorvavex", MssgGral = "Por favor espere..." });

                string FileZip = DownloadNotificationsZip(ref _result);

                if (!_result)

                    throw new Exception();



                //El Layout69b contiene el "id" del XML que sirve para validar la estructura del CSV

                DescripcionPaso = "Obtener DOF y Notificaciones de 69B.";

                NumeroPaso = "3";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo DOF y Notificaciones de 69B.", MssgGral = "Por favor espere..." });

                string LayOut69b = string.Empty;

                LayOut69b = DownloadLayoutNotifications(ListType.Art69B, ref _result);

                if (!_result)

                    throw new Exception();





                //Descomprimimos los CSV

                DescripcionPaso = "Descomprimir archivo Zip.";

                NumeroPaso = "4";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Extrayendo listas", MssgGral = "Por favor espere..." });

                string CSV69DOF = string.Empty;

                string CSV69NONDOF = string.Empty;



                ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();

                // Extracts into the NOT folder; only the Notificaciones path returned in
                // CSV69NONDOF is imported below.
                ExtractZipDOFAndNotifications(FileZip, "NOT", ref CSV69DOF, ref CSV69NONDOF, ref _result);



                if (!_result)

                    throw new Exception();





                //Verificamos que LayOut69b este echo conforme a lo creado

                DescripcionPaso = "Verificar Estructura Local de 69B Notificaciones.";

                NumeroPaso = "5";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando estructura de lista 69B Notificaiones.", MssgGral = "Por favor espere..." });

                ValidateBookLN(LayOut69b, "LN69BNOTIFICACIONES", ref _result);



                if (!_result)

                    throw new Exception();





                //Importamos el CSV de 69B

                DescripcionPaso = "Importar archivo CSV DOF 69B a la base de datos.";

                NumeroPaso = "6";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Importando Lista Notificaiones 69B.", MssgGral = "Por favor espere..." });

                // Imports the Notificaciones CSV into LN69BNOTIFICACIONES with the layout file
                // from step 3.
                ImportLN(CSV69NONDOF, LayOut69b, "LN69BNOTIFICACIONES", ref _result);



                if (!_result)

                    throw new Exception();





                //Obtnemos los resultados de la descarga

                DescripcionPaso = "Calculado resultados descarga.";

                NumeroPaso = "7";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Calculando resultados descarga.", MssgGral = "Por favor espere..." });

                GetResultImportNotifications(ref _result);



                if (!_result)
                    throw new Exception();
            }
            catch (Exception ex)
            {
                HasError = true;
            }
            finally
            {
                DescripcionPaso = "Actualizando bitacoras.";

                NumeroPaso = "8";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Actualizando bitacoras.", MssgGral = "Por favor espere..." });

                CloseBitacoraNot();



                DescripcionPaso = "Enviando Correo.";

                NumeroPaso = "9";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Enviando Correo.", MssgGral = "Por favor espere..." });

                if (AutoSend)

                    SendResultNotifications(BitacoraNotInfo.Id, ref _result, "", "");



                if (HasError)

                    StopByError();

                else
                {
                    DescripcionPaso = "Cargando resultados descarga.";

                    NumeroPaso = "10";

                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Cargando resultados descarga.", MssgGral = "Por favor espere..." });

                    GetLastResultNotifications();



                    Finish("Proceso finalizado correctamente");
                }
            }



        }



        /// <summary>
        /// Same download pattern as DownloadZip, but the URL comes from VerificarURLDOF and the
        /// file goes to DirDescargaCSV\DOF\, whose other files are then removed. No step number is
        /// set here; DownloadDOF sets step 2 before calling.
        /// </summary>
        public virtual string DownloadDOFZip(ref bool _result)
        {
            try
            {
                string File = string.Empty;

                ConsultaConfiguracionesWS Config = new ConsultaConfiguracionesWS();

                string URL = String.Empty;

                int Intentos = 10;

                string Error = String.Empty;

                bool SEGUIRINTENTANDO = true;

                bool BanError = false;





                if (ConfigLNInfo == null)

                    ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();



                if (ConfigLNInfo == null)
                    throw new Exception("No ha realizado la Configuración General de BlackListNET.");



                if (String.IsNullOrEmpty(ConfigLNInfo.DirDescargaCSV))
                    throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");



                if (String.IsNullOrEmpty(ConfigLNInfo.DirDescargaXML))
                    throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");



                if (!Directory.Exists(ConfigLNInfo.DirDescargaCSV + "\\DOF\\"))
                    Directory.CreateDirectory(ConfigLNInfo.DirDescargaCSV + "\\DOF\\");



                while (SEGUIRINTENTANDO && Intentos > 0)
                {
                    try
                    {
                        URL = Config.VerificarURLDOF().ToString();

                        string[] UrlLenght = URL.Split('/');

                        string FileName = UrlLenght[UrlLenght.Length - 1].ToString();

                        File = ConfigLNInfo.DirDescargaCSV + "\\DOF\\" + FileName;

                        DownloadFromURL(URL, File);

                        DeleteZipsExcept(ConfigLNInfo.DirDescargaCSV + "\\DOF", File);



                        SEGUIRINTENTANDO = false;

                        BanError = true;
                    }
                    catch (Exception ex)
                    {
                        Error = ex.Message;

                        Intentos -= 1;

                        BanError = false;

                        System.Threading.Thread.Sleep(5000);
                    }
                }



                if (!BanError)
                {
                    throw new Exception(Error);
                }



                _result = true;

                return File;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("DownloadDOFZip:{0}", ex.Message));



                return string.Empty;
            }
        }



        /// <summary>
        /// Same download pattern as DownloadDOFZip with the URL from VerificarURLNotifications and
        /// the NOT folder.
        /// </summary>
        public virtual string DownloadNotificationsZip(ref bool _result)
        {
            try
            {
                string File = string.Empty;

                ConsultaConfiguracionesWS Config = new ConsultaConfiguracionesWS();

                string URL = String.Empty;

                int Intentos = 10;

                string Error = String.Empty;

                bool SEGUIRINTENTANDO = true;

                bool BanError = false;





                if (ConfigLNInfo == null)

                    ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();



                if (ConfigLNInfo == null)
                    throw new Exception("No ha realizado la Configuración General de BlackListNET.");



                if (String.IsNullOrEmpty(ConfigLNInfo.DirDescargaCSV))
                    throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");



                if (String.IsNullOrEmpty(ConfigLNInfo.DirDescargaXML))
                    throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");



                if (!Directory.Exists(ConfigLNInfo.DirDescargaCSV + "\\NOT\\"))
                    Directory.CreateDirectory(ConfigLNInfo.DirDescargaCSV + "\\NOT\\");



                while (SEGUIRINTENTANDO && Intentos > 0)
                {
                    try
                    {
                        URL = Config.VerificarURLNotifications().ToString();

                        string[] UrlLenght = URL.Split('/');

                        string FileName = UrlLenght[UrlLenght.Length - 1].ToString();

                        File = ConfigLNInfo.DirDescargaCSV + "\\NOT\\" + FileName;

                        DownloadFromURL(URL, File);

                        DeleteZipsExcept(ConfigLNInfo.DirDescargaCSV + "\\NOT", File);



                        SEGUIRINTENTANDO = false;

                        BanError = true;
                    }
                    catch (Exception ex)
                    {
                        Error = ex.Message;

                        Intentos -= 1;

                        BanError = false;

                        System.Threading.Thread.Sleep(5000);
                    }
                }



                if (!BanError)
                {
                    throw new Exception(Error);
                }



                _result = true;

                return File;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("DownloadNotificationsZip:{0}", ex.Message));



                return string.Empty;
            }
        }



        /// <summary>

        /// Importa las ListasDOF y Notificaciones

        /// </summary>

        /// <param name="_FileCSV"></param>

        /// <param name="_FileConfig"></param>

        /// <param name="_BookName"></param>

        /// <param name="_result"></param>

        public void ImportLNDOFAndNotifications(string _FileCSV, string _FileConfig, string _BookName, ref bool _result)
        {
            // Same import call as ImportLN; only the error prefix differs.
            try
            {
                CLS_DownloadDAL download = new CLS_DownloadDAL();

                download.ImportarCSVLN(_FileConfig, _FileCSV, _BookName);



                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("ImportLNDOFAndNotifications:{0}", ex.Message));
            }
        }





        /// <summary>
        /// Saves the DOF local-file structure as LN69BDOF_Local.xml and the last DOF 69B layout as
        /// DOF_A69B_Local.xml under DirDescargaXML, returning the path of the first. Uses the same
        /// 10-attempt, 5000 ms retry scheme as DownloadLayout.
        /// </summary>
        public virtual string DownloadLayoutDOF(ListType _listType, ref bool _result)
        {
            try
            {
                string xmlLNLocal = string.Empty;

                string xmlLN = string.Empty;

                string xmlA = string.Empty;

                string Layout = string.Empty;

                ConsultaConfiguracionesWS Config = new ConsultaConfiguracionesWS();

                string MessageError = String.Empty;

                int Intentos = 10;

                string Error = String.Empty;

                bool SEGUIRINTENTANDO = true;

                bool BanError = false;





                if (ConfigLNInfo == null)

                    ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();



                if (ConfigLNInfo == null)
                    throw new Exception("No ha realizado la Configuración General de BlackListNET.");



                if (String.IsNullOrEmpty(ConfigLNInfo.DirDescargaXML))
                    throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");



                if (!Directory.Exists(ConfigLNInfo.DirDescargaXML))

                    Directory.CreateDirectory(ConfigLNInfo.DirDescargaXML);





                while (SEGUIRINTENTANDO && Intentos > 0)
                {
                    try
                    {
                        Funciones.Funciones f = new Funciones.Funciones();



                        if (_listType == ListType.Art69)
                        {

                        }
                        else
                        {
                            xmlLN = Config.GetStructureVersionFileSatLocalDOF();

                            f.SaveXML("LN69BDOF_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", xmlLN);

                            xmlLNLocal = ConfigLNInfo.DirDescargaXML + "\\LN69BDOF_Local.xml";



                            xmlA = Config.GetStructureLastVersionLayoutRFCDOF69B();

                            f.SaveXML("DOF_A69B_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", xmlA);
                        }



                        SEGUIRINTENTANDO = false;

                        BanError = true;
                    }
                    catch (Exception ex)
                    {
                        Error = ex.Message;

                        Intentos -= 1;

                        BanError = false;

                        System.Threading.Thread.Sleep(5000);
                    }
                }



                if (!BanError)
                {
                    throw new Exception(Error);
                }



                _result = true;

                return xmlLNLocal;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("DownloadLayoutDOF:{0}", ex.Message));



                return string.Empty;
            }
        }



        /// <summary>
        /// Saves the Notificaciones local-file structure as LN69BNOTIFICACIONES_Local.xml and the
        /// layout from GetStructureLastVersionLayoutRFCDOF69B as Notificaciones_A69B_Local.xml,
        /// returning the first path. Errors are recorded under the
        /// DownloadLayoutDOFAndNotifications prefix.
        /// </summary>
        public virtual string DownloadLayoutNotifications(ListType _listType, ref bool _result)
        {
            try
            {
                string xmlLNLocal = string.Empty;

                string xmlLN = string.Empty;

                string xmlA = string.Empty;

                ConsultaConfiguracionesWS Config = new ConsultaConfiguracionesWS();

                string MessageError = String.Empty;

                int Intentos = 10;

                string Error = String.Empty;

                bool SEGUIRINTENTANDO = true;

                bool BanError = false;





                if (ConfigLNInfo == null)

                    ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();



                if (ConfigLNInfo == null)
                    throw new Exception("No ha realizado la Configuración General de BlackListNET.");



                if (String.IsNullOrEmpty(ConfigLNInfo.DirDescargaXML))
                    throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");



                if (!Directory.Exists(ConfigLNInfo.DirDescargaXML))

                    Directory.CreateDirectory(ConfigLNInfo.DirDescargaXML);





                while (SEGUIRINTENTANDO && Intentos > 0)
                {
                    try
                    {
                        Funciones.Funciones f = new Funciones.Funciones();



                        if (_listType == ListType.Art69)
                        {

                        }
                        else
                        {
                            xmlLN = Config.GetStructureVersionFileSatLocalNotifications();

                            f.SaveXML("LN69BNOTIFICACIONES_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", xmlLN);

                            xmlLNLocal = ConfigLNInfo.DirDescargaXML + "\\LN69BNOTIFICACIONES_Local.xml";



                            xmlA = Config.GetStructureLastVersionLayoutRFCDOF69B();

                            f.SaveXML("Notificaciones_A69B_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", xmlA);
                        }



                        SEGUIRINTENTANDO = false;

                        BanError = true;
                    }
                    catch (Exception ex)
                    {
                        Error = ex.Message;

                        Intentos -= 1;

                        BanError = false;

                        System.Threading.Thread.Sleep(5000);
                    }
                }



                if (!BanError)
                {
                    throw new Exception(Error);
                }




                _result = true;

                return xmlLNLocal;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("DownloadLayoutDOFAndNotifications:{0}", ex.Message));



                return string.Empty;
            }
        }



        /// <summary>

        /// Extrae el Zip y obtiene los CSVs de DOF y Notificaciones

        /// </summary>

        /// <param name="_FileZip"></param>

        /// <param name="Origen"></param>

        /// <param name="_DOF"></param>

        /// <param name="_Notifications"></param>

        /// <param name="_result"></param>

        public void ExtractZipDOFAndNotifications(string _FileZip, string Origen, ref string _DOF, ref string _Notifications, ref bool _result)
        {
            // Extracts the archive into the DOF or NOT folder according to Origen, where any other
            // value extracts nothing, and returns both candidate paths. A name counts as DOF when
            // its uppercase form contains B and DOF, and as Notificaciones when it contains B and
            // NOTIFICACIONES, so Lista69B_Notificaciones.csv matches only the second.
            try
            {
                List<string> lstFileNames = new List<string>();



                using (ZipFile zip = ZipFile.Read(_FileZip))
                {
                    if (zip.Entries != null && zip.Entries.Count > 0)

                        lstFileNames = zip.EntryFileNames.ToList();



                    if (Origen == "DOF")
                        ExtractEntriesInto(zip, ConfigLNInfo.DirDescargaCSV + "\\DOF\\");

                    if (Origen == "NOT")
                        ExtractEntriesInto(zip, ConfigLNInfo.DirDescargaCSV + "\\NOT\\");

                    zip.Dispose();
                }



                _DOF = lstFileNames.Find(x => x.ToUpper().Contains("B") && x.ToUpper().Contains("DOF"));

                _Notifications = lstFileNames.Find(x => x.ToUpper().Contains("B") && x.ToUpper().Contains("NOTIFICACIONES"));



                // Both paths are built whatever Origen is, each in its own folder; a name that was
                // not found leaves just the folder path.
                _DOF = ConfigLNInfo.DirDescargaCSV + "\\DOF\\" + _DOF;

                _Notifications = ConfigLNInfo.DirDescargaCSV + "\\NOT\\" + _Notifications;



                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("ExtractZipDOFAndNotifications:{0}", ex.Message));
            }
        }



        /// <summary>
        /// Same as OpenBitacora for the DOF log, with article Articulo69B and the start time in
        /// FHA_INI; a failure is recorded and rethrown so DownloadDOF skips every step.
        /// </summary>
        public virtual void OpenBitacoraDOF()
        {
            try
            {
                string NoControl =

                    DateTime.Now.Year.ToString("D2") +

                    DateTime.Now.Month.ToString("D2") +

                    DateTime.Now.Day.ToString("D2") +

                    DateTime.Now.Hour.ToString("D2") +

                    DateTime.Now.Minute.ToString("D2") +

                    DateTime.Now.Second.ToString("D2") +

                    DateTime.Now.Millisecond.ToString("D2");



                BitacoraDOFInfo =

                new CLS_BitacoraDOFInfo
                {
                    FHA_INI = System.DateTime.Now,

                    FHA_FIN = new DateTime(1900, 1, 1),

                    Evento = "Descargar ListasNegras DOF",

                    Articulo = Convert.ToInt32(CLS_DownloadInfo.ArticuloLN.Articulo69B),

                    TipoAccion = Convert.ToInt32(CLS_DownloadInfo.TipoEventosLN.Descargar),

                    NoControl = NoControl,

                    CorreoEnviado = false,

                    Detalles = new List<CLS_BitacoraDOFDETInfo>()
                };



                int Id = new CLS_BitacoraDOFBAL().Save(BitacoraDOFInfo);

                BitacoraDOFInfo.Id = Id;
            }
            catch (Exception ex)
            {
                AddError(string.Format("OpenBitacoraDOF:{0}", ex.Message));
                throw new Exception(ex.Message);
            }
        }



        /// <summary>
        /// Closes the DOF log like CloseBitacora: on failure the errors joined one per line, on
        /// success "OK" plus one detail per dtResultDOF row, where an empty Totales cell counts as
        /// 0 instead of failing the conversion.
        /// </summary>
        public virtual void CloseBitacoraDOF()
        {
            try
            {
                if (HasError)
                {
                    BitacoraDOFInfo.Mensaje = string.Join("\n", ErrorList);

                    BitacoraDOFInfo.Estatus = CLS_Enums_Info.DownloadEstatus.Error.ToString();
                }
                else
                {
                    BitacoraDOFInfo.Mensaje = "OK";

                    BitacoraDOFInfo.Estatus = CLS_Enums_Info.DownloadEstatus.OK.ToString();



                    List<CLS_BitacoraDOFDETInfo> lstDetalles = new List<CLS_BitacoraDOFDETInfo>();

                    if (dtResultDOF != null && dtResultDOF.Rows.Count > 0)
                    {
                        foreach (DataRow r in dtResultDOF.Rows)
                        {
                            CLS_BitacoraDOFDETInfo Detalle = new CLS_BitacoraDOFDETInfo();

                            Detalle.ArticuloLocal = r["Articulo"].ToString();

                            Detalle.TipoLocal = r["Tipo"].ToString();

                            Detalle.TotalDescargados = string.IsNullOrEmpty(r["Totales"].ToString()) == true ? 0 : Convert.ToInt32(r["Totales"].ToString());

                            lstDetalles.Add(Detalle);
                        }
                    }



                    BitacoraDOFInfo.Detalles = lstDetalles;
                }



                BitacoraDOFInfo.FHA_FIN = System.DateTime.Now;



                new CLS_BitacoraDOFBAL().UpdateResul(BitacoraDOFInfo);
            }
            catch (Exception ex)
            {
                AddError(string.Format("CloseBitacoraDOF:{0}", ex.Message));
            }
        }



        /// <summary>
        /// Same as OpenBitacoraDOF for the Notificaciones log record.
        /// </summary>
        public virtual void OpenBitacoraNot()
        {
            try
            {
                string NoControl =

                    DateTime.Now.Year.ToString("D2") +

                    DateTime.Now.Month.ToString("D2") +

                    DateTime.Now.Day.ToString("D2") +

                    DateTime.Now.Hour.ToString("D2") +

                    DateTime.Now.Minute.ToString("D2") +

                    DateTime.Now.Second.ToString("D2") +

                    DateTime.Now.Millisecond.ToString("D2");



                BitacoraNotInfo =

                new CLS_BitacoraNotificacionesInfo
                {
                    FHA_INI = System.DateTime.Now,

                    FHA_FIN = new DateTime(1900, 1, 1),

                    Evento = "Descargar ListasNegras Notificaciones",

                    Articulo = Convert.ToInt32(CLS_DownloadInfo.ArticuloLN.Articulo69B),

                    TipoAccion = Convert.ToInt32(CLS_DownloadInfo.TipoEventosLN.Descargar),

                    NoControl = NoControl,

                    CorreoEnviado = false,

                    Detalles = new List<CLS_BitacoraNotificacionesDETInfo>()
                };



                int Id = new CLS_BitacoraNotificacionesBAL().Save(BitacoraNotInfo);

                BitacoraNotInfo.Id = Id;
            }
            catch (Exception ex)
            {
                AddError(string.Format("OpenBitacoraNot:{0}", ex.Message));
                throw new Exception(ex.Message);
            }
        }



        /// <summary>
        /// Same as CloseBitacoraDOF for the Notificaciones log, taking details from dtResultNot.
        /// </summary>
        public virtual void CloseBitacoraNot()
        {
            try
            {
                if (HasError)
                {
                    BitacoraNotInfo.Mensaje = string.Join("\n", ErrorList);

                    BitacoraNotInfo.Estatus = CLS_Enums_Info.DownloadEstatus.Error.ToString();
                }
                else
                {
                    BitacoraNotInfo.Mensaje = "OK";

                    BitacoraNotInfo.Estatus = CLS_Enums_Info.DownloadEstatus.OK.ToString();



                    List<CLS_BitacoraNotificacionesDETInfo> lstDetalles = new List<CLS_BitacoraNotificacionesDETInfo>();

                    if (dtResultNot != null && dtResultNot.Rows.Count > 0)
                    {
                        foreach (DataRow r in dtResultNot.Rows)
                        {
                            CLS_BitacoraNotificacionesDETInfo Detalle = new CLS_BitacoraNotificacionesDETInfo();

                            Detalle.ArticuloLocal = r["Articulo"].ToString();

                            Detalle.TipoLocal = r["Tipo"].ToString();

                            Detalle.TotalDescargados = string.IsNullOrEmpty(r["Totales"].ToString()) == true ? 0 : Convert.ToInt32(r["Totales"].ToString());

                            lstDetalles.Add(Detalle);
                        }
                    }



                    BitacoraNotInfo.Detalles = lstDetalles;
                }



                BitacoraNotInfo.FHA_FIN = System.DateTime.Now;



                new CLS_BitacoraNotificacionesBAL().UpdateResul(BitacoraNotInfo);
            }
            catch (Exception ex)
            {
                AddError(string.Format("CloseBitacoraNot:{0}", ex.Message));
            }
        }




        /// <summary>
        /// Replaces dtResultDOF with the table returned by CLS_BitacoraDOFBAL.ResultDOF;
        /// CloseBitacoraDOF reads its Articulo, Tipo and Totales columns.
        /// </summary>
        public void GetResultImportDOF(ref bool _result)
        {
            try
            {
                CLS_BitacoraDOFBAL bitacora = new CLS_BitacoraDOFBAL();

                if (dtResultDOF == null)

                    dtResultDOF = GetStructResultDOFAndNotifications();



                dtResultDOF = bitacora.ResultDOF();



                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("GetResultImportDOF:{0}", ex.Message));
            }
        }



        /// <summary>
        /// Replaces dtResultNot with the table returned by ResultNot, read later by
        /// CloseBitacoraNot.
        /// </summary>
        public void GetResultImportNotifications(ref bool _result)
        {
            try
            {
                CLS_BitacoraNotificacionesBAL bitacora = new CLS_BitacoraNotificacionesBAL();

                if (dtResultNot == null)

                    dtResultNot = GetStructResultDOFAndNotifications();



                dtResultNot = bitacora.ResultNot();



                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("GetResultImportNotifications:{0}", ex.Message));
            }
        }





        /// <summary>
        /// Empty layout with Articulo, Tipo, integer Totales and integer OrigenLN, matching the
        /// columns the DOF and Notificaciones close methods read.
        /// </summary>
        private DataTable GetStructResultDOFAndNotifications()
        {
            DataTable dtResult = new DataTable();

            dtResult.Columns.Add("Articulo", typeof(string));

            dtResult.Columns.Add("Tipo", typeof(string));

            dtResult.Columns.Add("Totales", typeof(int));

            dtResult.Columns.Add("OrigenLN", typeof(int));



            return dtResult;
        }



        /// <summary>
        /// DOF version of SendResult using the DescargaLocalDOF69B template. Rows show only
        /// article, type and downloaded total, without a remote comparison, and the table is left
        /// out entirely when the log has no details. Recipient and send rules match SendResult.
        /// </summary>
        private void SendResultDOF(int _IdBitacora, ref bool _result, string To, string CC)
        {
            try
            {
                CLS_BitacoraDOFBAL _Bitacora = new CLS_BitacoraDOFBAL();

                String Empresa = string.Empty;





                CLS_BitacoraDOFInfo BitacoraInfo = _Bitacora.GetEntityObject(_IdBitacora);



                if (BitacoraInfo == null)
                    throw new Exception("No se pudo obtener la bitácora");



                CLS_ClientConfiguration conf = new CLS_ClientConfiguration();

                CLS_EstuderConfigurationInfo config = conf.GetConfig();



                if (config == null)
                    throw new Exception("No se pudo obtener la configuración general del proyecto");



                if (config.AdministratorEmail == null)
                    throw new Exception("No se ha configurado el correo del Administrador");

                if (config.SmtpLogin == "sender@mail.example" || string.IsNullOrEmpty(config.SmtpLogin))
                    throw new Exception("No se ha configurado el correo de Salida");





                CLS_EmailTemplate _EmailTemplate = new CLS_EmailTemplate();

                CLS_EmailTemplateInfo EmailTemplate = _EmailTemplate.GetEmailTemplate("DescargaLocalDOF69B");



                CLS_CompaniaBAL _Compania = new CLS_CompaniaBAL();

                CLS_CompaniaInfo CompaniaInfo = _Compania.GetCompaniaInfo();



                if (CompaniaInfo != null)
                {
                    if (!String.IsNullOrEmpty(CompaniaInfo.RazonSocial))
                    {
                        Empresa = CompaniaInfo.RazonSocial;
                    }
                    else if (!String.IsNullOrEmpty(CompaniaInfo.NombreComercial))
                    {
                        Empresa = CompaniaInfo.NombreComercial;
                    }
                }



                StringBuilder sb = new StringBuilder();



                if (BitacoraInfo.Detalles != null && BitacoraInfo.Detalles.Count > 0)
                {
                    sb.AppendFormat(
                        "<table style='margin - left: auto; margin - right: auto; '>{0}",
                        Environment.NewLine);



                    foreach (CLS_BitacoraDOFDETInfo r in BitacoraInfo.Detalles)
                    {
                        DataRow[] ws = new DataRow[0];



                        sb.AppendFormat("<TR>{0}", Environment.NewLine);

                        sb.AppendFormat("<TD WIDTH=62>{0}</TD>{1}", r.ArticuloLocal, Environment.NewLine);

                        sb.AppendFormat("<TD WIDTH=140>{0}</TD>{1}", r.TipoLocal, Environment.NewLine);

                        sb.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", r.TotalDescargados, Environment.NewLine);

                        sb.AppendFormat("</TR>{0}", Environment.NewLine);
                    }



                    sb.AppendFormat("</table>{0}", Environment.NewLine);
                }







                String ResultADescargar = string.Empty;



                if (BitacoraInfo.Mensaje == "OK")

                    ResultADescargar = "OK";

                else
                    ResultADescargar = "<strong style=color:#F00>" + BitacoraInfo.Mensaje + "</strong>";







                string Body = string.Empty;



                if (EmailTemplate != null)
                {
                    Body = EmailTemplate.Body;
                }



                Body = Body.Replace("@TABLARESULTADOS", sb.ToString());

                Body = Body.Replace("@PROYECTO", config.ClientName);

                Body = Body.Replace("@EMPRESA", Empresa);

                Body = Body.Replace("@FOLIODESCARGA", BitacoraInfo.Id.ToString());

                Body = Body.Replace("@USUARIO", gUsuario.Iniciales);

                Body = Body.Replace("@FECHAINICIO", BitacoraInfo.FHA_FIN.ToString());

                Body = Body.Replace("@RESULTADO", ResultADescargar);





                List<string> lstToAddresses = new List<string>();

                List<string> lstCC = new List<string>();



                if (String.IsNullOrEmpty(To))
                {
                    if (!String.IsNullOrEmpty(config.AdministratorEmail.ToString()))
                    {
                        string[] _Emails = config.AdministratorEmail.ToString().Split(';');

                        foreach (string _Email in _Emails)
                            lstToAddresses.Add(_Email);
                    }
                    else
                        lstToAddresses.Add(config.SmtpLogin.ToString());
                }
                else
                {
                    string[] _Emails = To.Split(';');

                    foreach (string _Email in _Emails)
                    {
                        if (!String.IsNullOrEmpty(_Email) && CLS_Email.IsValidEmailAddress(_Email))
                        {
                            lstToAddresses.Add(_Email);
                        }
                    }

                    if (!String.IsNullOrEmpty(CC))
                    {
                        string[] _Emailscc = CC.Split(';');

                        foreach (string _Email in _Emailscc)
                        {
                            if (!String.IsNullOrEmpty(_Email) && CLS_Email.IsValidEmailAddress(_Email))
                            {
                                lstCC.Add(_Email);
                            }
                        }
                    }
                }





                bool envioCorreo = false;





                if (EmailTemplate != null)
                {
                    if (lstCC.Count == 0)
                    {
                        CLS_Email.SendEmailMessage(config.SmtpServer, config.SmtpPort, config.SmtpLogin, config.SmtpPass, config.SmtpLogin, EmailTemplate.DisplayName, lstToAddresses, EmailTemplate.Subject, Body, false, true, null, config.SmtpSSL);

                        envioCorreo = true;
                    }
                    else
                    {
                        if (lstToAddresses.Count > 0)
                        {
                            CLS_Email.SendEmailMessage(config.SmtpServer, config.SmtpPort, config.SmtpLogin, config.SmtpPass, config.SmtpLogin, EmailTemplate.DisplayName, lstToAddresses, EmailTemplate.Subject, Body, false, true, null, config.SmtpSSL, lstCC);

                            envioCorreo = true;
                        }
                    }
                }



                BitacoraInfo.CorreoEnviado = envioCorreo;

                _Bitacora.UpdateEnvioCorreo(BitacoraInfo);





                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("SendResultDOF:{0}", ex.Message));
            }
        }



        /// <summary>
        /// Notificaciones version using the DescargaLocalNOT69B template; otherwise it works like
        /// SendResultDOF.
        /// </summary>
        private void SendResultNotifications(int _IdBitacora, ref bool _result, string To, string CC)
        {
            try
            {
                CLS_BitacoraNotificacionesBAL _Bitacora = new CLS_BitacoraNotificacionesBAL();

                String Empresa = string.Empty;





                CLS_BitacoraNotificacionesInfo BitacoraInfo = _Bitacora.GetEntityObject(_IdBitacora);



                if (BitacoraInfo == null)
                    throw new Exception("No se pudo obtener la bitácora");



                CLS_ClientConfiguration conf = new CLS_ClientConfiguration();

                CLS_EstuderConfigurationInfo config = conf.GetConfig();



                if (config == null)
                    throw new Exception("No se pudo obtener la configuración general del proyecto");



                if (config.AdministratorEmail == null)
                    throw new Exception("No se ha configurado el correo del Administrador");

                if (config.SmtpLogin == "sender@mail.example" || string.IsNullOrEmpty(config.SmtpLogin))
                    throw new Exception("No se ha configurado el correo de Salida");





                CLS_EmailTemplate _EmailTemplate = new CLS_EmailTemplate();

                CLS_EmailTemplateInfo EmailTemplate = _EmailTemplate.GetEmailTemplate("DescargaLocalNOT69B");



                CLS_CompaniaBAL _Compania = new CLS_CompaniaBAL();

                CLS_CompaniaInfo CompaniaInfo = _Compania.GetCompaniaInfo();



                if (CompaniaInfo != null)
                {
                    if (!String.IsNullOrEmpty(CompaniaInfo.RazonSocial))
                    {
                        Empresa = CompaniaInfo.RazonSocial;
                    }
                    else if (!String.IsNullOrEmpty(CompaniaInfo.NombreComercial))
                    {
                        Empresa = CompaniaInfo.NombreComercial;
                    }
                }



                StringBuilder sb = new StringBuilder();





                if (BitacoraInfo.Detalles != null && BitacoraInfo.Detalles.Count > 0)
                {
                    sb.AppendFormat(
                        "<table style='margin - left: auto; margin - right: auto; '>{0}",
                        Environment.NewLine);



                    foreach (CLS_BitacoraNotificacionesDETInfo r in BitacoraInfo.Detalles)
                    {
                        DataRow[] ws = new DataRow[0];



                        sb.AppendFormat("<TR>{0}", Environment.NewLine);

                        sb.AppendFormat("<TD WIDTH=62>{0}</TD>{1}", r.ArticuloLocal, Environment.NewLine);

                        sb.AppendFormat("<TD WIDTH=140>{0}</TD>{1}", r.TipoLocal, Environment.NewLine);

                        sb.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", r.TotalDescargados, Environment.NewLine);

                        sb.AppendFormat("</TR>{0}", Environment.NewLine);
                    }



                    sb.AppendFormat("</table>{0}", Environment.NewLine);
                }







                String ResultADescargar = string.Empty;



                if (BitacoraInfo.Mensaje == "OK")

                    ResultADescargar = "OK";

                else
                    ResultADescargar = "<strong style=color:#F00>" + BitacoraInfo.Mensaje + "</strong>";







                string Body = string.Empty;



                if (EmailTemplate != null)
                {
                    Body = EmailTemplate.Body;
                }



                Body = Body.Replace("@TABLARESULTADOS", sb.ToString());

                Body = Body.Replace("@PROYECTO", config.ClientName);

                Body = Body.Replace("@EMPRESA", Empresa);

                Body = Body.Replace("@FOLIODESCARGA", BitacoraInfo.Id.ToString());

                Body = Body.Replace("@USUARIO", gUsuario.Iniciales);

                Body = Body.Replace("@FECHAINICIO", BitacoraInfo.FHA_FIN.ToString());

                Body = Body.Replace("@RESULTADO", ResultADescargar);





                List<string> lstToAddresses = new List<string>();

                List<string> lstCC = new List<string>();



                if (String.IsNullOrEmpty(To))
                {
                    if (!String.IsNullOrEmpty(config.AdministratorEmail.ToString()))
                    {
                        string[] _Emails = config.AdministratorEmail.ToString().Split(';');

                        foreach (string _Email in _Emails)
                            lstToAddresses.Add(_Email);
                    }
                    else
                        lstToAddresses.Add(config.SmtpLogin.ToString());
                }
                else
                {
                    string[] _Emails = To.Split(';');

                    foreach (string _Email in _Emails)
                    {
                        if (!String.IsNullOrEmpty(_Email) && CLS_Email.IsValidEmailAddress(_Email))
                        {
                            lstToAddresses.Add(_Email);
                        }
                    }

                    if (!String.IsNullOrEmpty(CC))
                    {
                        string[] _Emailscc = CC.Split(';');

                        foreach (string _Email in _Emailscc)
                        {
                            if (!String.IsNullOrEmpty(_Email) && CLS_Email.IsValidEmailAddress(_Email))
                            {
                                lstCC.Add(_Email);
                            }
                        }
                    }
                }





                bool envioCorreo = false;





                if (EmailTemplate != null)
                {
                    if (lstCC.Count == 0)
                    {
                        CLS_Email.SendEmailMessage(config.SmtpServer, config.SmtpPort, config.SmtpLogin, config.SmtpPass, config.SmtpLogin, EmailTemplate.DisplayName, lstToAddresses, EmailTemplate.Subject, Body, false, true, null, config.SmtpSSL);

                        envioCorreo = true;
                    }
                    else
                    {
                        if (lstToAddresses.Count > 0)
                        {
                            CLS_Email.SendEmailMessage(config.SmtpServer, config.SmtpPort, config.SmtpLogin, config.SmtpPass, config.SmtpLogin, EmailTemplate.DisplayName, lstToAddresses, EmailTemplate.Subject, Body, false, true, null, config.SmtpSSL, lstCC);

                            envioCorreo = true;
                        }
                    }
                }



                BitacoraInfo.CorreoEnviado = envioCorreo;

                _Bitacora.UpdateEnvioCorreo(BitacoraInfo);





                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;

                AddError(string.Format("SendResultNot:{0}", ex.Message));
            }
        }





        /// <summary>
        /// Sends one combined mail for a DOF log and a Notificaciones log, filling the embedded
        /// HTML resource with both row sets, folios, end times and results. The whole
        /// AdministratorEmail value is a single recipient, not split on ';'. Both records are then
        /// marked as mailed; the first failure adds one error and skips the remaining updates.
        /// </summary>
        private void SendResultDOFAndNotifications(int _IdBDOF, int _IdBNot)
        {
            try
            {
                CLS_BitacoraDOFBAL _BitacoraDOF = new CLS_BitacoraDOFBAL();

                CLS_BitacoraNotificacionesBAL _BitacoraNot = new CLS_BitacoraNotificacionesBAL();



                CLS_BitacoraNotificacionesInfo BitacoraInfoNot = _BitacoraNot.GetEntityObject(_IdBNot);

                if (BitacoraInfoNot == null)
                    throw new Exception("No se pudo obtener la bitácora");



                CLS_BitacoraDOFInfo BitacoraInfoDOf = _BitacoraDOF.GetEntityObject(_IdBDOF);

                if (BitacoraInfoDOf == null)
                    throw new Exception("No se pudo obtener la bitácora");





                CLS_ClientConfiguration conf = new CLS_ClientConfiguration();

                CLS_EstuderConfigurationInfo config = conf.GetConfig();



                if (config == null)
                    throw new Exception("No se pudo obtener la configuración general del proyecto");



                if (config.AdministratorEmail == null)
                    throw new Exception("No se ha configurado el correo del Administrador");

                if (config.SmtpLogin == "sender@mail.example" || string.IsNullOrEmpty(config.SmtpLogin))
                    throw new Exception("No se ha configurado el correo de Salida");





                StringBuilder sbDOF = new StringBuilder();



                if (BitacoraInfoDOf.Detalles != null && BitacoraInfoDOf.Detalles.Count > 0)
                {
                    foreach (CLS_BitacoraDOFDETInfo r in BitacoraInfoDOf.Detalles)
                    {
                        DataRow[] ws = new DataRow[0];



                        sbDOF.AppendFormat("<TR>{0}", Environment.NewLine);

                        sbDOF.AppendFormat("<TD WIDTH=62>{0}</TD>{1}", r.ArticuloLocal, Environment.NewLine);

                        sbDOF.AppendFormat("<TD WIDTH=140>{0}</TD>{1}", r.TipoLocal, Environment.NewLine);

                        sbDOF.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", r.TotalDescargados, Environment.NewLine);

                        sbDOF.AppendFormat("</TR>{0}", Environment.NewLine);
                    }
                }



                StringBuilder sbNot = new StringBuilder();



                if (BitacoraInfoNot.Detalles != null && BitacoraInfoNot.Detalles.Count > 0)
                {
                    foreach (CLS_BitacoraNotificacionesDETInfo r in BitacoraInfoNot.Detalles)
                    {
                        DataRow[] ws = new DataRow[0];



                        sbNot.AppendFormat("<TR>{0}", Environment.NewLine);

                        sbNot.AppendFormat("<TD WIDTH=62>{0}</TD>{1}", r.ArticuloLocal, Environment.NewLine);

                        sbNot.AppendFormat("<TD WIDTH=140>{0}</TD>{1}", r.TipoLocal, Environment.NewLine);

                        sbNot.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", r.TotalDescargados, Environment.NewLine);

                        sbNot.AppendFormat("</TR>{0}", Environment.NewLine);
                    }
                }





                String ResultADescargarDOF = string.Empty;

                String ResultADescargarNot = string.Empty;



                if (BitacoraInfoDOf.Mensaje == "OK")

                    ResultADescargarDOF = "OK";

                else
                    ResultADescargarDOF = "<strong style=color:#F00>" + BitacoraInfoDOf.Mensaje + "</strong>";



                if (BitacoraInfoNot.Mensaje == "OK")

                    ResultADescargarNot = "OK";

                else
                    ResultADescargarNot = "<strong style=color:#F00>" + BitacoraInfoNot.Mensaje + "</strong>";





                string Body = Resources.src_html_Result_DofAndNot;



                Body = Body.Replace("@ROWDOF", sbDOF.ToString());

                Body = Body.Replace("@ROWNOT", sbNot.ToString());



                Body = Body.Replace("@EMPRESA", config.ClientName);

                Body = Body.Replace("@FOLIODESCARGADOF", BitacoraInfoDOf.Id.ToString());

                Body = Body.Replace("@FOLIODESCARGANOT", BitacoraInfoNot.Id.ToString());

                Body = Body.Replace("@USUARIO", gUsuario.Iniciales);

                Body = Body.Replace("@FECHAINICIODOF", BitacoraInfoDOf.FHA_FIN.ToString());

                Body = Body.Replace("@FECHAINICIONOT", BitacoraInfoNot.FHA_FIN.ToString());

                Body = Body.Replace("@RESULTADODOF", ResultADescargarDOF);

                Body = Body.Replace("@RESULTADONOT", ResultADescargarNot);



                List<string> lstToAddresses = new List<string>();

                lstToAddresses.Add(config.AdministratorEmail);

                CLS_Email.SendEmailMessage(config.SmtpServer, config.SmtpPort, config.SmtpLogin, config.SmtpPass, config.SmtpLogin,

                    "Resultados de descarga de listas negras(Notificaciones) <" + config.SmtpLogin + ">", lstToAddresses,

                    "Resultados de descarga de listas negras", Body);



                BitacoraInfoDOf.CorreoEnviado = true;

                _BitacoraDOF.UpdateEnvioCorreo(BitacoraInfoDOf);



                BitacoraInfoNot.CorreoEnviado = true;

                _BitacoraNot.UpdateEnvioCorreo(BitacoraInfoNot);
            }
            catch (Exception ex)
            {
                AddError(string.Format("SendResultDOFAndNot:{0}", ex.Message));
            }
        }



        /// <summary>
        /// Builds the DOF comparison in dtResultFinal2 from the remote end time and total (sum of
        /// Tot_DescargadoWS) against the last DOF log's end time and total (sum of
        /// TotalDescargados). A download is advised when the remote time is later or the totals
        /// differ, so remote 300 and local 298 advise a download even when the dates match.
        /// </summary>
        public void GetLastResultDOF()
        {

            try
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo información actual", MssgGral = "Por favor espere..." });



                CLS_BitacoraDOFBAL Control = new CLS_BitacoraDOFBAL();



                ValidacionWebService _WebServices = new ValidacionWebService();

                _WebServices.Timeout = -1;



                DataTable dtSAT = _WebServices.GetSummaryDetDownloadDOF();

                DataTable dtSATTotales = _WebServices.GetDownloadSummaryHeaderDOF();





                double TotalDOF = 0;

                double TotalSAT = 0;



                int Id = Control.GetIdLastBitacora();

                CLS_BitacoraDOFInfo dtBita = Control.GetEntityObject(Id);



                dtResultFinal2 = new DataTable();



                DataColumnCollection dcc = dtResultFinal2.Columns;



                DataColumn dc = new DataColumn();

                dc.ColumnName = "ATRIBUTO";

                dc.DataType = typeof(String);

                dcc.Add(dc);



                dc = new DataColumn();

                dc.ColumnName = "LORVAVEX";

                dc.DataType = typeof(String);

                dcc.Add(dc);



                dc = new DataColumn();

                dc.ColumnName = "LOCAL";

                dc.DataType = typeof(String);

                dcc.Add(dc);



                dc = new DataColumn();

                dc.ColumnName = "RESULTADO";

                dc.DataType = typeof(bool);

                dcc.Add(dc);





                // With no log the local total stays 0 and the local time becomes
                // DateTime.MinValue.
                if (dtBita != null)
                {
                    foreach (CLS_BitacoraDOFDETInfo r in dtBita.Detalles)
                    {
                        TotalDOF += r.TotalDescargados;
                    }
                }



                if (dtSAT != null && dtSAT.Rows.Count > 0)
                {
                    foreach (DataRow r in dtSAT.Rows)
                    {
                        TotalSAT += Convert.ToDouble(r["Tot_DescargadoWS"]);
                    }
                }



                // Missing header rows give DateTime.MinValue, which can never be later than the
                // local time, so the date alone then never advises a download.
                DateTime fecLorvavex = dtSATTotales != null && dtSATTotales.Rows.Count > 0 ? Convert.ToDateTime(dtSATTotales.Rows[0]["FHA_Fin"]) : DateTime.MinValue;

                DateTime fecLocal = dtBita == null ? DateTime.MinValue : Convert.ToDateTime(dtBita.FHA_FIN);



                DataRow r2 = dtResultFinal2.NewRow();

                r2["ATRIBUTO"] = "Fecha de Actualización DOF.";

                r2["LORVAVEX"] = fecLorvavex.ToString("yyyy-MM-dd HH:mm:ss");

                r2["LOCAL"] = fecLocal.ToString("yyyy-MM-dd HH:mm:ss");

                dtResultFinal2.Rows.Add(r2);



                r2 = dtResultFinal2.NewRow();

                r2["ATRIBUTO"] = "DOF 69B";

                r2["LORVAVEX"] = TotalSAT;

                r2["LOCAL"] = TotalDOF;

                dtResultFinal2.Rows.Add(r2);





                // Positive days means the remote run ended after the local log; 0.5, twelve hours
                // later, is already enough to advise a download.
                TimeSpan ts = fecLorvavex - fecLocal;

                double dias = ts.TotalDays;



                string Recomendacion = string.Empty;

                bool ActualizarListas = false;



                if (dias > 0)
                    ActualizarListas = true;



                if (TotalSAT != TotalDOF)
                    ActualizarListas = true;



                if (ActualizarListas)

                    Recomendacion += "Se recomienda descargar listas del DOF ahora.";

                else

                    Recomendacion = "Listas negras actualizadas";



                // RESULTADO is not filled in these rows; the advice travels in the
                // LOADRECOMENDACION event.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDVS", TableValue = dtResultFinal2 });

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADRECOMENDACION", MssgGral = Recomendacion, BoolValue = ActualizarListas });

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            }
            catch (Exception ex)
            {
                AddError(string.Format("GetLastResultDOF:{0}", ex.Message));



                StopByError();
            }
            finally
            {
            }

        }



        /// <summary>
        /// Same comparison as GetLastResultDOF using the Notificaciones summaries and the last
        /// Notificaciones log; it overwrites dtResultFinal2 as well.
        /// </summary>
        public void GetLastResultNotifications()
        {

            try
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo información actual", MssgGral = "Por favor espere..." });



                CLS_BitacoraNotificacionesBAL Control = new CLS_BitacoraNotificacionesBAL();



                ValidacionWebService _WebServices = new ValidacionWebService();

                _WebServices.Timeout = -1;



                DataTable dtSAT = _WebServices.GetSummaryDetDownloadNOT();

                DataTable dtSATTotales = _WebServices.GetDownloadSummaryHeaderNOT();





                double TotalDOF = 0;

                double TotalSAT = 0;



                int Id = Control.GetIdLastBitacora();

                CLS_BitacoraNotificacionesInfo dtBita = Control.GetEntityObject(Id);



                dtResultFinal2 = new DataTable();



                DataColumnCollection dcc = dtResultFinal2.Columns;



                DataColumn dc = new DataColumn();

                dc.ColumnName = "ATRIBUTO";

                dc.DataType = typeof(String);

                dcc.Add(dc);



                dc = new DataColumn();

                dc.ColumnName = "LORVAVEX";

                dc.DataType = typeof(String);

                dcc.Add(dc);



                dc = new DataColumn();

                dc.ColumnName = "LOCAL";

                dc.DataType = typeof(String);

                dcc.Add(dc);



                dc = new DataColumn();

                dc.ColumnName = "RESULTADO";

                dc.DataType = typeof(bool);

                dcc.Add(dc);





                if (dtBita != null)
                {
                    foreach (CLS_BitacoraNotificacionesDETInfo r in dtBita.Detalles)
                    {
                        TotalDOF += r.TotalDescargados;
                    }
                }



                if (dtSAT != null && dtSAT.Rows.Count > 0)
                {
                    foreach (DataRow r in dtSAT.Rows)
                    {
                        TotalSAT += Convert.ToDouble(r["Tot_DescargadoWS"]);
                    }
                }



                DateTime fecLorvavex = dtSATTotales != null && dtSATTotales.Rows.Count > 0 ? Convert.ToDateTime(dtSATTotales.Rows[0]["FHA_Fin"]) : DateTime.MinValue;

                DateTime fecLocal = dtBita == null ? DateTime.MinValue : Convert.ToDateTime(dtBita.FHA_FIN);



                DataRow r2 = dtResultFinal2.NewRow();

                r2["ATRIBUTO"] = "Fecha de Actualización Notificaciones.";

                r2["LORVAVEX"] = fecLorvavex.ToString("yyyy-MM-dd HH:mm:ss");

                r2["LOCAL"] = fecLocal.ToString("yyyy-MM-dd HH:mm:ss");

                dtResultFinal2.Rows.Add(r2);



                r2 = dtResultFinal2.NewRow();

                r2["ATRIBUTO"] = "Notiticaciones 69B";

                r2["LORVAVEX"] = TotalSAT;

                r2["LOCAL"] = TotalDOF;

                dtResultFinal2.Rows.Add(r2);





                string Recomendacion = string.Empty;

                bool ActualizarListas = false;



                TimeSpan ts = fecLorvavex - fecLocal;

                double dias = ts.TotalDays;



                if (dias > 0)
                    ActualizarListas = true;



                if (TotalSAT != TotalDOF)
                    ActualizarListas = true;



                if (ActualizarListas)

                    Recomendacion += "Se recomienda descargar listas de Notificaciones ahora.";

                else

                    Recomendacion = "Listas negras actualizadas";



                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDVS", TableValue = dtResultFinal2 });

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADRECOMENDACION", MssgGral = Recomendacion, BoolValue = ActualizarListas });

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            }
            catch (Exception ex)
            {
                AddError(string.Format("GetLastResultNotifications:{0}", ex.Message));



                StopByError();
            }
            finally
            {
            }

        }



        /// <summary>
        /// Reloads the DOF totals, then mails the stored DOF log IdBitacora to To and CC; either
        /// failure ends with StopByError, success with Finish.
        /// </summary>
        public virtual void SendMailDOFLN(int IdBitacora, string To, string CC)
        {
            try
            {
                bool _result = true;
                GetResultImportDOF(ref _result);



                if (!_result)
                    throw new Exception();



                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Enviando Correo.", MssgGral = "Por favor espere..." });

                SendResultDOF(IdBitacora, ref _result, To, CC);



                if (!_result)

                    throw new Exception();
            }
            catch (Exception ex)
            {
                HasError = true;
            }
            finally
            {
                if (HasError)
                    StopByError();

                else
                    Finish("Proceso finalizado correctamente");
            }
        }



        /// <summary>
        /// Reloads the Notificaciones totals, then mails the stored Notificaciones log with the
        /// same outcome rules as SendMailDOFLN.
        /// </summary>
        public virtual void SendMailNOTLN(int IdBitacora, string To, string CC)
        {
            try
            {
                bool _result = true;
                GetResultImportNotifications(ref _result);



                if (!_result)
                    throw new Exception();



                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Enviando Correo.", MssgGral = "Por favor espere..." });

                SendResultNotifications(IdBitacora, ref _result, To, CC);



                if (!_result)

                    throw new Exception();
            }
            catch (Exception ex)
            {
                HasError = true;
            }
            finally
            {
                if (HasError)
                    StopByError();

                else
                    Finish("Proceso finalizado correctamente");
            }
        }

        #endregion



        #region Eventos



        /// <summary>

        /// Choca un evento (de respysesta) del Thread y lo convierte en un evento de tipo "Callback"

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            // Filter between the background helper and OnCallback: the CONTROLARDESDEAQUI step is
            // swallowed, and any other step is raised on OnCallback only when FORM is set. Invoke
            // is called directly, so FORM mode needs an OnCallback subscriber; without one the
            // call throws NullReferenceException.
            switch (e.Response.StepCustom)
            {
                case "CONTROLARDESDEAQUI":
                    return;
                default:
                    break;
            }

            if (LorvavexProcess != null && LorvavexProcess.FORM)
                OnCallback.Invoke(this, e.Response);
        }



        /// <summary>

        /// Controla el evento de ServerZeroClient cuando hay conexión o desconexión de ServerZero

        /// </summary>

        /// <param name="e"></param>

        private void Client_OnServerZeroConnection(CLS_ServerZeroClient.ConnectionStatus e)
        {
            // A failed or lost connection is recorded and the run is stopped with StopByError; a
            // successful one needs no action.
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

        /// Controla el evento de ServerZeroClient cuando responde una "pregunta" al ServerZero

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void SzClient_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {
            // Answers each ServerZero request with a response bound to its id. ByUser gets the
            // current step as "NumeroPaso: DescripcionPaso"; Start, Cancel and Close get an
            // acknowledging text, and this handler does not change the run for them. Other types
            // receive the response as constructed, and exceptions, including a failed
            // SendResponse, are ignored.
            try
            {
                CLS_ServerZeroClient.Response response = new CLS_ServerZeroClient.Response(e.Id);

                switch (e.ResquestType)
                {
                    case (CLS_ServerZeroClient.eRequestType.ByUser):

                        response.OK = true;

                        response.Description = NumeroPaso + ": " + DescripcionPaso;

                        break;

                    case (CLS_ServerZeroClient.eRequestType.Start):

                        response.OK = true;

                        response.Description = "Proceso iniciado por ServerZero";

                        break;

                    case (CLS_ServerZeroClient.eRequestType.Cancel):

                        response.OK = true;

                        response.Description = "Proceso cancelado por ServerZero";

                        break;

                    case (CLS_ServerZeroClient.eRequestType.Close):

                        response.OK = true;

                        response.Description = "Cerrado por ServerZero";

                        break;

                    default:

                        break;
                }

                sender.SendResponse(response);
            }
            catch { }
        }



        #endregion
    }
}
