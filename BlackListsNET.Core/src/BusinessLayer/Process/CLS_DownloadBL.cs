/*
 * Downloads blacklist files as zip archives from a remote server, checks that the local tables and
 * stored procedures match the layouts the server provides, imports the extracted CSV files and
 * records each run in a log table. There are three pipelines: Download for lists 69 and 69B,
 * DownloadDOF, and DownloadNotifications. Each one is started by a Start method that runs it on a
 * background thread through callback.RunMethod when the process descriptor's FORM is set, and runs
 * it inline otherwise. Inside a pipeline every step takes a shared ref bool flag and records its
 * own message through AddError, and the pipeline's finally block closes the log, can send mail,
 * then calls either StopByError or Finish. The steps share instance state: ErrorList and HasError,
 * the step fields read by ServerZero status requests, ConfigLNInfo, and the result DataTables that
 * one step fills and a later step turns into log details.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Linq;
using Ionic.Zip;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Download;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using System.Net;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Download;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateSettingsLN;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Download;
using LORVAVEX.PROCNASA.BusinessLayer;
using static LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateRFCNASA;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Bitacoras;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Bitacoras;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;


namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
	/// <summary>
	/// Every pipeline run writes its progress, errors and results into this instance's fields, so
	/// an instance holds the state of the run in progress and of the last finished run, and
	/// ResetError is what clears the error state between runs.
	/// </summary>
	public class CLS_DownloadBL
	{
		/// <summary>
		/// Created in SetThread. Every message to the user interface goes through FireEvent with a
		/// StepCustom keyword such as SHOWLOADING or SHOWERROR, and RunMethod starts the background
		/// thread of the Start methods. Whether a message reaches OnCallback is decided in
		/// Callback_GralCallBack.
		/// </summary>
		protected CLS_BackgroundCallBack callback;

		/// <summary>
		/// Informacion de conexion para descarga de listas negras desde Lorvavex
		/// </summary>
		public CLS_ConfiguracionLNInfo ConfigLNInfo;

		/// <summary>
		/// Filled by GetResultImport with one row for each server summary row that has a matching
		/// local row. Download sends it to the grid as LOADONGRID, and DiferenciasDescarga sums its
		/// grand-total columns.
		/// </summary>
		private DataTable dtResult = null; //Resultado de importacion (LORVAVEX VS LOCAL)
		/// <summary>
		/// Set in GetResultImport from the data layer. CloseBitacora copies its rows into the log
		/// details, so GetResultImport must run before CloseBitacora for a successful run to store
		/// its per-article counts.
		/// </summary>
		private DataTable dtResultImport = null; //Resultado de importacion en bitacora
		/// <summary>
		/// Set only by ResultImport2 and read only by DiferenciasDescarga, so ResultImport2 has to
		/// run first for the second difference to be anything but zero.
		/// </summary>
		private DataTable DtActualVSAnterior = null; //Actual Vs Anterior
		/// <summary>
		/// Rebuilt from scratch on every GetResultVs call and sent to the grid as LOADONGRIDVS.
		/// </summary>
		private DataTable dtResultFinal = null; //Resultado final

		//Listas negras DOF
		private DataTable dtResultDOF = null; //Resultado de descarga lista DOF
							 //Listas negras Notificaciones
		private DataTable dtResultNot = null; //Resultado de descarga lista Notificaciones
		/// <summary>
		/// Shared by GetLastResultDOF and GetLastResultNotifications. Each call replaces the table,
		/// so the one the grid received last is from the last of the two methods that ran.
		/// </summary>
		private DataTable dtResultFinal2 = null; //Resultado final descarga DOF y Not


		/// <summary>
		/// Picks which layout DownloadLayout fetches. DownloadLayoutDOF and
		/// DownloadLayoutNotifications act only on Art69B and skip the fetch for any other value.
		/// </summary>
		public enum ListType { Art69, Art69B }

		/// <summary>
		/// The source of ConfigLNInfo. The pipelines read it again just before extraction, so the
		/// folder used for extraction reflects the configuration at that moment.
		/// </summary>
		public CLS_ConfiguracionLNBAL ConfigLN = new CLS_ConfiguracionLNBAL();


		/// <summary>
		/// Set from the first row of the server's summary header in GetResultImport, and written to
		/// the log by CloseBitacora only on a successful run. They keep their previous values when
		/// the header comes back empty.
		/// </summary>
		public string FHA_CAMBIO_SAT_69 = string.Empty;
		public string FHA_CAMBIO_DOC_69 = string.Empty;
		public string FHA_CAMBIO_SAT_69B = string.Empty;
		public string FHA_CAMBIO_DOC_69B = string.Empty;

		/// <summary>
		/// Datos del proceso descarga
		/// </summary>
		public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }

		/// <summary>
		/// Conexión con ServerZero
		/// </summary>
		public virtual CLS_ServerZeroClient S0Client { get; set; }

		/// <summary>
		/// Lista de errores
		/// </summary>
		public List<string> ErrorList { get; set; }

		/// <summary>
		/// The current step, shown to ServerZero as "NumeroPaso: DescripcionPaso" in
		/// SzClient_OnResquest. For example, during the 69 import the status reads "12: Importar
		/// archivo CSV 69 a la base de datos.". Each step sets both fields before it reports
		/// progress.
		/// </summary>
		public string DescripcionPaso = string.Empty;
		public string NumeroPaso = string.Empty;

		/// <summary>
		/// Set by OpenBitacora at the start of Download. Its Id is sent in the BITACORA event,
		/// passed to SendResult and placed first in strResult.
		/// </summary>
		public CLS_BitacoraControl_LN_Info BitacoraInfo { get; set; }

		/// <summary>
		/// Resultado del proceso
		/// </summary>
		public virtual bool HasError { get; set; }

		/// <summary>
		/// Filled after an inline run as "id|true-or-false|message" followed by seven empty fields.
		/// A successful run with log 42 gives "42|true|OK|||||||", and a failed one gives
		/// "42|false|" followed by the joined error messages.
		/// </summary>
		public string strResult { get; set; }

		/// <summary>
		/// Set by OpenBitacoraDOF and OpenBitacoraNot. Their Ids feed the BITACORA event, the
		/// AutoSend mail and strResult of StartDOF and StartNotifications.
		/// </summary>
		public CLS_BitacoraDOFInfo BitacoraDOFInfo { get; set; }
		public CLS_BitacoraNotificacionesInfo BitacoraNotInfo { get; set; }

		/// <summary>
		/// When true, each pipeline's finally block sends the result mail for the log it just
		/// closed. It passes empty To and CC, so the mail goes to the administrator addresses.
		/// </summary>
		public bool AutoSend { get; set; }

		public string IDProcess_ZS = "";
		public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);
		/// <summary>
		/// Raised from Callback_GralCallBack only when FORM is set. It is invoked without a
		/// subscriber check, so a handler must be attached before any run with FORM set.
		/// </summary>
		public event Callback OnCallback;
		public string ProcessName = string.Empty;

		/// <summary>
		/// GetProcess("") builds a default descriptor with SERVER0 off, so the ConnectToServer0
		/// call that follows does nothing. The descriptor has to exist before ConnectToServer0,
		/// because that method reads its SERVER0 flag.
		/// </summary>
		public CLS_DownloadBL()
		{
			GetProcess("");
			SetThread();
			ConnectToServer0();
			IDProcess_ZS = "";
		}

		/// <summary>
		/// A non-empty id makes GetProcess turn SERVER0 on, so this constructor tries to connect to
		/// ServerZero under that id.
		/// </summary>
		public CLS_DownloadBL(string IDProcess)
		{
			GetProcess(IDProcess);
			SetThread();
			ConnectToServer0();
			IDProcess_ZS = IDProcess;

		}

		/// <summary>
		/// Copies the caller's descriptor instead of building the default. A non-empty IDProcess
		/// replaces its id and forces SERVER0 on, as in the id-only constructor.
		/// </summary>
		public CLS_DownloadBL(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
		{
			SetProcess(_LorvavexProcess, IDProcess);
			SetThread();
			ConnectToServer0();
			IDProcess_ZS = IDProcess;
		}


		#region "Methods"
		/// <summary>
		/// Método virtual que conecta al ServerZero
		/// </summary>
		public virtual void ConnectToServer0()
		{ 

			// Connects only when the descriptor asks for ServerZero. Any failure while building
			// the client or connecting is recorded and reported through StopByError rather than
			// thrown to the constructor.
			try
			{
				if (LorvavexProcess != null && LorvavexProcess.SERVER0)
				{
					// The client is identified by the descriptor's id, module, name and
					// description, so these must be set before this point.
					var s0Info = new CLS_ServerZeroClient.Client_Info
					{
						Id = LorvavexProcess.PROCESSID,
						Module = LorvavexProcess.MODULE,
						Name = LorvavexProcess.NAME,
						Description = LorvavexProcess.DESCRIPTION 
                         
					};
					S0Client = new CLS_ServerZeroClient(s0Info);
					// The request handler is attached before Connect, so it is in place from the
					// first request after the connection opens.
					S0Client.OnResquest += SzClient_OnResquest;
                    
					// The host and port are fixed here. The SERVER0IP and SERVER0PORT values of
					// the descriptor are not read by this call.
					S0Client.Connect("localhost", 3578, 1000);
				}
			}
			catch (Exception ex)
			{
				// We only set the error - The error event needs to be register from the outside
				AddError( string.Format("ConnectToServer0:{0}", ex.Message));
				StopByError();

			}
		}


		/// <summary>
		/// Método virtual que obtiene los datos del proceso de Descarga
		/// </summary>
		public virtual void GetProcess(string IDProcess)
		{
			// Builds a descriptor only when none exists yet, so a descriptor that was set earlier
			// is kept and the id argument is then ignored.
			try
			{
				if (LorvavexProcess == null)
				{
					var exportProcessBAL = new LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process.CLS_LorvavexProcess_BAL();

					// Without an id, a fixed default id is used and SERVER0 is false. With an id,
					// that id is used and SERVER0 is true. FORM false means that by default the
					// Start methods run inline and no events are forwarded to OnCallback.
					LorvavexProcess = new CLS_LorvavexProcess_Info
					{
						Id = 1,
						PROCESSID = string.IsNullOrEmpty(IDProcess) ? "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB" : IDProcess,
						MODULE = "ListasNegras",
						NAME = "DescargaListas",
						DESCRIPTION = "Descarga las listas negras 69 y 69B desde el servidor de Lorvavex",
						ISAUTO=true,
						SERVER0= string.IsNullOrEmpty(IDProcess) ? false : true,
						FORM=false,				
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
		/// Copies the fields one by one into the existing descriptor, or into a new empty one. A
		/// null source leaves that empty descriptor, whose SERVER0 and FORM are false.
		/// </summary>
		public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
		{
			if (LorvavexProcess == null)
			{
				LorvavexProcess = new CLS_LorvavexProcess_Info();
			}

			if (_LorvavexProcess != null )
			{
				LorvavexProcess.Id = _LorvavexProcess.Id;
				// A non-empty IDProcess wins over the source's id and turns SERVER0 on, the same
				// way the id-only constructor does.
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
		/// Método que asigna el proceso de descarga
		/// </summary>
		public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess)
		{

			// Same field-by-field copy as the two-argument overload, but the source's id and
			// SERVER0 are kept as they are.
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
		/// Método que asigna el delegado para realizar la comunicación de los procesos
		/// </summary>
		public virtual void SetThread()
		{
			// Set the background response to talk with the main thread
			callback = new CLS_BackgroundCallBack();
			// Each call creates a new callback object, so anything attached to an earlier one no
			// longer receives messages. All messages then flow through Callback_GralCallBack.
			callback.GralCallBack += Callback_GralCallBack;
		}

		/// <summary>
		/// Método que asigna si es automatico
		/// </summary>
		public virtual void SetIsAuto(bool _IsAuto)
		{
			// Ignored when there is no descriptor. ISAUTO is stored here but none of the code
			// shown reads it.
			if (LorvavexProcess != null)
			{
				LorvavexProcess.ISAUTO = _IsAuto;
			}

		}



		/// <summary>
		/// Método que registra si se conecta o no a ServerZero
		/// </summary>
		public virtual void SetWithServer0(bool _Withserver0)
		{
			// The connection attempt happens in the constructors. Changing this flag afterwards
			// therefore only changes whether StopByError and Finish disconnect, unless
			// ConnectToServer0 is called again.
			if (LorvavexProcess != null)
			{
				LorvavexProcess.SERVER0 = _Withserver0;
			}

		}


		/// <summary>
		/// Método que registra si se muestran los mensajes o no
		/// </summary>
		public virtual void SetWithForm(bool _WithForm)
		{
			// FORM decides two things: whether the Start methods use a background thread, and
			// whether Callback_GralCallBack forwards messages to OnCallback.
			if (LorvavexProcess != null)
			{
				LorvavexProcess.FORM = _WithForm;
			}

		}




		/// <summary>
		/// Método que agrega un error a la lista de errores
		/// </summary>
		public virtual void AddError(string _error)
		{
			// Creates the list on first use. Setting HasError is what makes each pipeline's
			// finally block take the StopByError branch and write an error status to the log.
			if (ErrorList == null)
			{
				ErrorList = new List<string>();
			}

			ErrorList.Add(_error);
			HasError = true;

		}



		/// <summary>
		/// Método virtual que lanza un error; 
		/// Primero envía el mensaje de error a travez del delegado, para que lo muestre
		/// en la forma principal; después se desconecta de ServerZero
		/// </summary>
		public virtual void StopByError()
		{

			// The list is created here too, so the string.Join below works even when no message
			// was ever added.
			if (ErrorList == null)
			{
				ErrorList = new List<string>();
			}

			// LorvavexProcess is dereferenced only after S0Client is known non-null, and a client
			// exists only if a process was set.
			if (S0Client != null && LorvavexProcess.SERVER0)
			{
				S0Client.Disconnect();
			}

			// Hides the loading indicator first, then shows every recorded message joined with no
			// separator. Two errors "A:x" and "B:y" appear as "A:xB:y".
			callback.FireEvent(new CLS_BackgroundResponseInfo
			{
				StepCustom = "HIDELOADING"
			});
			callback.FireEvent(new CLS_BackgroundResponseInfo
			{
				StepCustom = "SHOWERROR",
				MssgGral = string.Join("", ErrorList)
			});


		}

		/// <summary>
		/// Método que termina el  proceso; desconectándose de Server Zero
		/// </summary>
		/// <param name="_mssg"></param>
		public virtual void Finish(string _mssg)
		{
			// Disconnects under the same condition as StopByError, then hides the loading
			// indicator and shows the success text in a SHOWMSSG event.
			if (S0Client != null && LorvavexProcess.SERVER0)
			{
				S0Client.Disconnect();
			}

			// Let's show the results
			callback.FireEvent(new CLS_BackgroundResponseInfo
			{
				StepCustom = "HIDELOADING"
			});
			callback.FireEvent(new CLS_BackgroundResponseInfo
			{
				StepCustom = "SHOWMSSG",
				MssgGral = _mssg
			});
		}


		/// <summary>
		/// Clears the errors only when there is at least one message. A HasError that was set
		/// without any message added stays true.
		/// </summary>
		public virtual void ResetError()
		{
			if (ErrorList != null && ErrorList.Count > 0)
			{
				ErrorList = new List<string>();
				HasError = false;
			}
		}

        public virtual void Start()
        {
            // With no descriptor nothing runs and strResult keeps its previous value.
            if (LorvavexProcess != null)
			{
				if (LorvavexProcess.FORM)
				{
					// The thread is handed to callback.RunMethod. The progress and result events
					// then come from that thread through the callback.
					callback.RunMethod(new Thread(() => Download()));
				}
				else
				{
					Download();
					// Formatted right after the inline Download returns, while ErrorList still
					// holds its messages. ResetError runs after this line.
					strResult = string.Format("{0}|{1}|{2}|||||||", BitacoraInfo.Id, HasError ? "false" : "true", HasError ? string.Join("", ErrorList) : "OK");//Resultado para NAST's Process
				}

				ResetError();

			}
		}

		/// <summary>
		/// Runs only with FORM set. It loads the server-versus-local comparison without downloading
		/// anything.
		/// </summary>
		public virtual void StartForm()
		{
			if (LorvavexProcess != null)
			{
				if (LorvavexProcess.FORM)
				{
					callback.RunMethod(new Thread(() => GetLastResultVs()));
				}

			}
			ResetError();
		}




		#endregion

		/// <summary>
		/// Metodo que descarga e importa las listas negras 69 y 69B
		/// </summary>
		public virtual void Download()
		{
			// Every step sets this flag to false on failure and records its own message. The empty
			// exception thrown after each check only jumps to the catch block, because the reason
			// is already in ErrorList.
			bool flag = true;
			string _FileZip = string.Empty;
			string _FileConfig69 = string.Empty;
			string _FileConfig69B = string.Empty;
			string _CSV69 = string.Empty;
			string _CSV69B = string.Empty;

			try
			{
				#region "Pasos"
				#region "Inicializar"
				//Paso 1 Se inicializa bitacora
				DescripcionPaso = "Iniciando Bitacora.";
				NumeroPaso = "1";
				// The log is opened first, so that its Id exists for the BITACORA event and for
				// CloseBitacora in the finally block. If it fails it throws, and no download step
				// runs.
				OpenBitacora();

				#region "Reports to Server 0"

				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "BITACORA",
						IntValue = BitacoraInfo.Id
					}
				);

				#endregion

				#endregion

				#region "Descargar zip de LORVAVEX"
				//Paso 2 Se descarga zip del servidor de Lorvavex
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Descargando listas desde Lorvavex",
						MssgGral = "Por favor espere..."
					}
				);
				// DownloadZip sets step 2 itself and returns the full path of the zip in the SAT
				// folder.
				_FileZip = DownloadZip(ref flag);
				if (!flag)
				{
					throw new Exception();
				}
				#endregion

				#region "Layout Configuracion 69"
				//Paso 3 Obtiene la configuracion 69
				DescripcionPaso = "Obtener Config de 69.";
				NumeroPaso = "3";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Obteniendo configuración de Art69",
						MssgGral = "Por favor espere..."
					}
				);
				// Returns the path of the local structure XML for list 69. That path is later
				// handed to ImportLN as the layout for the 69 CSV.
				_FileConfig69 = DownloadLayout(CLS_DownloadBL.ListType.Art69, ref flag);
				if (!flag)
				{
					throw new Exception();
				}
				#endregion

				#region "Layout Configuracion 69B"
				//Paso 4 Obtiene la configuacion 69B
				DescripcionPaso = "Obtener Config de 69B.";
				NumeroPaso = "4";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Obteniendo configuración de Art69B",
						MssgGral = "Por favor espere..."
					}
				);
				_FileConfig69B = DownloadLayout(CLS_DownloadBL.ListType.Art69B, ref flag);
				if (!flag)
				{
					throw new Exception();
				}
				#endregion

				#region "Validar Estructura Book 69"
				//Paso 5 Valida que la tabla RFCArticulo69 coincida con el xml
				DescripcionPaso = "Verificar Estructura Local de 69.";
				NumeroPaso = "5";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Verificando estructura de lista 69",
						MssgGral = "Por favor espere..."
					}
				);
				// Checks the local 69 book structure, switching to the project database when the
				// general configuration names a project.
				ValidateBookLN(_FileConfig69, "LN69", ref flag);
				if (!flag)
				{
					throw new Exception();
				}


				//Paso 6 Valida la estructura de la tabla book RFCArticulo69
				DescripcionPaso = "Verificar Estructura de Book RFCArticulo69.";
				NumeroPaso = "6";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Verificando estructura de Book RFCArticulo69",
						MssgGral = "Por favor espere..."
					}
				);
				// Checks the RFCArticulo69 book against the application's own structure, always on
				// the current system connection.
				ValidateBookArticulos69And69B("RFCArticulo69", ref flag);
				if (!flag)
				{
					throw new Exception();
				}


				//Paso 7 Valida la estructura de los store procedure de RFCArticulo69
				DescripcionPaso = "Verificar Procedimiento Almacenado SP_BL_InsertBookA69.";
				NumeroPaso = "7";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Verificando estructura de consultas",
						MssgGral = "Por favor espere..."
					}
				);
				// Verifies the stored procedures for RFCArticulo69. Any exception stops the
				// pipeline here, before the zip is opened.
				ValidateStoreProcedure("RFCArticulo69", ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				#endregion

				#region "Validar Estructura Book 69B"
				//Paso 8 Valida que la tabla RFCArticulo69B coincida con el xml
				DescripcionPaso = "Verificar Estructura Local de 69B.";
				NumeroPaso = "8";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Verificando estructura de lista 69B",
						MssgGral = "Por favor espere..."
					}
				);
				// Steps 8 to 10 repeat steps 5 to 7 for list 69B.
				ValidateBookLN(_FileConfig69B, "LN69B", ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				//Paso 9 Valida la estructura de la tabla book RFCArticulo69B
				DescripcionPaso = "Verificar Estructura de Book RFCArticulo69B.";
				NumeroPaso = "9";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Verificando estructura de Book RFCArticulo69B",
						MssgGral = "Por favor espere..."
					}
				);
				ValidateBookArticulos69And69B("RFCArticulo69B", ref flag);
				if (!flag)
				{
					throw new Exception();
				}


				//Paso 10 Valida la estructura de los store procedure de RFCArticulo69B
				DescripcionPaso = "Verificar Procedimiento Almacenado SP_BL_InsertBookA69B.";
				NumeroPaso = "10";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Verificando estructura de consulta",
						MssgGral = "Por favor espere..."
					}
				);
				ValidateStoreProcedure("RFCArticulo69B", ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				#endregion

				#region "Descomprimir lista negras"
				//Paso 11 Se descomprime el zip descargado
				DescripcionPaso = "Descomprimir archivo Zip.";
				NumeroPaso = "11";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Extrayendo listas",
						MssgGral = "Por favor espere..."
					}
				);
				// The configuration is read again right before extraction, so ExtractZip uses the
				// CSV folder as currently configured.
				ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();
				// Extracts the zip into the SAT folder and returns the full paths of both CSV
				// files through the ref arguments.
				ExtractZip(_FileZip, ref _CSV69, ref _CSV69B, ref flag);
				if (!flag)
				{
					throw new Exception();
				}
				#endregion
				#region "Importar lista negras"
				//Paso 12 Se inserta  la lista 69 en base de datos
				DescripcionPaso = "Importar archivo CSV 69 a la base de datos.";
				NumeroPaso = "12";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Importando Lista Art69",
						MssgGral = "Por favor espere..."
					}
				);
				// Each list is imported with the layout that DownloadLayout saved for it. The 69B
				// import runs only after the 69 import has succeeded.
				ImportLN(_CSV69, _FileConfig69, "LN69", ref flag);
				if (!flag)
				{
					throw new Exception();
				}


				//Paso 13 Se inserta  la lista 69B en base de datos
				DescripcionPaso = "Importar archivo CSV 69B a la base de datos.";
				NumeroPaso = "13";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Importando Lista Art69B",
						MssgGral = "Por favor espere..."
					}
				);
				ImportLN(_CSV69B, _FileConfig69B, "LN69B", ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				#endregion

				#region "Resultado de la descarga"
				//Paso 14 Se calculan los resultados de la descarga
				DescripcionPaso = "Obtener resultados de importacion.";
				NumeroPaso = "14";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Obteniendo resultados",
						MssgGral = "Por favor espere..."
					}
				);
				// Fills dtResult for the grid, as well as dtResultImport and the publication dates
				// that CloseBitacora writes into the log.
				GetResultImport(ref flag);
				if (!flag)
				{
					throw new Exception();
				}
				// Sent only when every step succeeded. A failed run never reaches this event.
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "LOADONGRID",
						TableValue = dtResult
					}
				);

				#endregion

				#endregion

			}
			catch (Exception ex)
			{
				// Reached by the empty exceptions thrown after failed steps and by anything else
				// thrown in the try block. In both cases HasError decides how the finally block
				// ends the run.
				HasError = true;
			}
			finally
			{
				//Cerrar Bitacora
				CloseBitacora();


				//Send Result
				if (AutoSend)
				{
					// The mail is sent after the log is closed. SendResult reads the log back from
					// the database, so it reports the final status and message.
					SendResult(BitacoraInfo.Id, ref flag, "", "");
				}
				// A failed run ends with the joined error messages. A successful one first
				// refreshes the comparison grid and then shows the completion message.
				if (HasError)
				{
					StopByError();
				}
				else
				{
					GetLastResultVs();
					Finish("Proceso finalizado correctamente");
				}
			}
		}

		/// <summary>
		/// Método que envia el correo de la descarga
		/// </summary>
		/// <param name="IdBitacora"></param>
		/// <param name="To"></param>
		/// <param name="CC"></param>
		public virtual void SendMailSAT(int IdBitacora, string To, string CC)
		{
			{
				// Same choice as Start: a background thread when FORM is set, otherwise an inline
				// call followed by strResult in the same format, with the given log id first.
				if (LorvavexProcess != null)
				{
					if (LorvavexProcess.FORM)
					{
						callback.RunMethod(new Thread(() => SendMailSATLN(IdBitacora, To, CC)));
					}
					else
					{
						SendMailSATLN(IdBitacora, To, CC);
						strResult = string.Format("{0}|{1}|{2}|||||||", IdBitacora, HasError ? "false" : "true", HasError ? string.Join("", ErrorList) : "OK");//Resultado para NAST's Process
					}
					ResetError();
				}
			}
		}

		/// <summary>
		/// Método que envia el correo de la descarga
		/// </summary>
		/// <param name="IdBitacora"></param>
		/// <param name="To"></param>
		/// <param name="CC"></param>
		public virtual void SendMailSATLN(int IdBitacora, string To, string CC)
		{
			// The import summary is fetched again before sending. If that fails, the mail is not
			// sent and the run ends through StopByError.
			try
			{
				bool _result = true;
				GetResultImport(ref _result);
				if (!_result)
				{
					throw new Exception();
				}

				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Enviando Correo.",
						MssgGral = "Por favor espere..."
					}
				);
				// The mail content comes from the log with the given id, not from the run held in
				// this instance.
				SendResult(IdBitacora, ref _result, To, CC);
				if (!_result)
				{
					throw new Exception();
				}
			}
			catch (Exception ex)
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

		public virtual void OpenBitacora()
		{
			try
			{
				// Concatenates the year, month, day, hour, minute, second and millisecond of
				// DateTime.Now. D2 pads each part to at least two digits, so hour 9 becomes "09",
				// and millisecond 45 gives "45" while 450 gives "450". DateTime.Now is read
				// separately for each part.
				var No_Control =
						DateTime.Now.Year.ToString("D2")
					  + DateTime.Now.Month.ToString("D2")
					  + DateTime.Now.Day.ToString("D2")
					  + DateTime.Now.Hour.ToString("D2")
					  + DateTime.Now.Minute.ToString("D2")
					  + DateTime.Now.Second.ToString("D2")
					  + DateTime.Now.Millisecond.ToString("D2");
				// The end time starts as a fixed placeholder and is replaced by the real time in
				// CloseBitacora. Articulo is set to the value that covers both lists.
				BitacoraInfo = new CLS_BitacoraControl_LN_Info
				{
					FHA_INICIO = DateTime.Now,
					FHA_FIN = new DateTime(1900, 1, 1),
					Evento = "DescargarListasNegras",
					Articulo = Convert.ToInt32(CLS_DownloadInfo.ArticuloLN.Ambos),
					TipoAccion = Convert.ToInt32(CLS_DownloadInfo.TipoEventosLN.Descargar),
					NoControl = No_Control,
					CorreoEnviado = false,
					Detalles = new List<CLS_BitacoraControl_LNDET_Info>(),
				};
				// Save returns the id of the new row, and that id is stored on the info for every
				// later update.
				var dtResultAdd = new CLS_BitacoraControl_LN_BAL().Save(BitacoraInfo);
				BitacoraInfo.Id = dtResultAdd;
			}
			catch (Exception ex)
			{
				AddError(string.Format("OpenBitacora:{0}", ex.Message));
				// The message is recorded and the exception is thrown again, so Download skips all
				// its steps. Its finally block still runs CloseBitacora.
				throw new Exception(ex.Message);
			}
		}

		public virtual void CloseBitacora()
		{
			try
			{
				DescripcionPaso = "Cerrando bitacora.";
				// Step 15 is what a status request reports while the log is being closed.
				NumeroPaso = "15";


				// On failure the log stores every message, one per line. On success it stores
				// "OK", the four publication dates and one detail row per row of dtResultImport.
				if (HasError)
				{
					BitacoraInfo.Mensaje = string.Join("\n", ErrorList);
					BitacoraInfo.Estatus = CLS_Enums_Info.DownloadEstatus.Error.ToString();
				}
				else
				{
					BitacoraInfo.Mensaje = "OK";
					BitacoraInfo.Estatus = CLS_Enums_Info.DownloadEstatus.OK.ToString();

					BitacoraInfo.FHA_CAMBIO_SAT_69 = this.FHA_CAMBIO_SAT_69;
					BitacoraInfo.FHA_CAMBIO_DOC_69 = this.FHA_CAMBIO_DOC_69;
					BitacoraInfo.FHA_CAMBIO_SAT_69B = this.FHA_CAMBIO_SAT_69B;
					BitacoraInfo.FHA_CAMBIO_DOC_69B = this.FHA_CAMBIO_DOC_69B;

					var d69 = new List<CLS_BitacoraControl_LNDET_Info>();
					if (dtResultImport != null && dtResultImport.Rows.Count > 0)
					{
						foreach (DataRow dr in dtResultImport.Rows)
						{
							var det = new CLS_BitacoraControl_LNDET_Info();
							det.ArticuloLocal = dr["ArticuloLocal"].ToString();
							det.TipoLocal = dr["TipoLocal"].ToString();
							// Each count goes through ToString and Convert.ToInt32. An empty or
							// non-numeric cell throws, the catch below records it, and the log
							// update is skipped.
							det.TOT_DescargadosLocal = Convert.ToInt32(dr["TOT_DescargadosLocal"].ToString());
							det.TOT_EliminadosLocal = Convert.ToInt32(dr["TOT_EliminadosLocal"].ToString());
							det.GranTotalLocal = Convert.ToInt32(dr["GranTotalLocal"].ToString());
							d69.Add(det);
						}
					}
					BitacoraInfo.Detalles = d69;
				}
				// The end time is written on both paths, and a single UpdateResul call saves
				// status, message, dates and details together.
				BitacoraInfo.FHA_FIN = DateTime.Now;
				new CLS_BitacoraControl_LN_BAL().UpdateResul(BitacoraInfo);

			}
			catch (Exception ex)
			{
				// Recorded like the other steps, so Download still ends with its error message.
				AddError(string.Format("CloseBitacora:{0}", ex.Message));
			}
		}


		/// <summary>
		/// Hands the layout XML, the CSV path and the book name to the data layer, which does the
		/// import.
		/// </summary>
		public void ImportLN(string _FileCSV, string _FileConfig, string _BookName, ref bool _result)
		{
			// Set to false first, so any exception leaves the caller's flag false. The failure is
			// added to ErrorList.
			_result = false;
			try
			{
				CLS_DownloadDAL dal = new CLS_DownloadDAL();
				dal.ImportarCSVLN(_FileConfig, _FileCSV, _BookName);
				_result = true;
            }
            catch (Exception ex)
			{
                _result = false;
                AddError(string.Format("ImportLN:{0}", ex.Message));
			}
        }

		/// <summary>
		/// Lists the entry names, extracts every entry into the SAT folder (overwriting files left
		/// from before), and then chooses the two CSV files by name.
		/// </summary>
		public void ExtractZip(string _FileZip, ref string _CSV69, ref string _CSV69B, ref bool _result)
		{
			_result = false;
			try
			{
				List<string> _ListEntry = new List<string>();
				using (ZipFile zip = ZipFile.Read(_FileZip))
				{
					if (zip.Entries != null && zip.Entries.Count > 0)
					{
						_ListEntry = zip.EntryFileNames.ToList();
					}

					// ExtractAllInto checks every entry's destination before anything is written.
					ExtractAllInto(zip, ConfigLNInfo.DirDescargaCSV + "\\SAT\\"
									, ExtractExistingFileAction.OverwriteSilently
								  );

					zip.Dispose();
				}

				// The first entry whose name contains an uppercase "B" becomes 69B, and list 69 is
				// the first entry whose name does not contain that name. With "Art69.csv" and
				// "Art69B.csv" this gives 69B = "Art69B.csv" and 69 = "Art69.csv". If no name
				// contains "B", the second search throws and the failure is recorded.
				_CSV69B = _ListEntry.Find(x => x.Contains("B"));
				string _69B = _CSV69B;
				_CSV69 = _ListEntry.Find(x => !x.Contains(_69B));


				// Only bare entry names are stored above. Here both become full paths under the
				// SAT folder, the same folder they were extracted into.
				_CSV69 = ConfigLNInfo.DirDescargaCSV + "\\SAT\\" + _CSV69;
				_CSV69B = ConfigLNInfo.DirDescargaCSV + "\\SAT\\" + _CSV69B;

				_result = true;
			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("ValidateBookLN:{0}", ex.Message));
			}
		}

		/// <summary>
		/// Método que valida que el book  coincide con el layout de las lista negras
		/// </summary>
		/// <param name="_FileName"></param>
		/// <param name="_TableName"></param>
		/// <param name="_result"></param>
		public virtual void ValidateBookLN(string _FileName, string _TableName, ref bool _result)
		{
			// The global connection string is saved first and restored in finally. Each check
			// changes it to the project connection for the duration of the check.
			string _connOriginal = CONFIG.SystemConnectionString;
			try
			{
				CLS_DowloadBAL _bal = new CLS_DowloadBAL();
				_bal.CHK = false;
				Funciones.Funciones _Fun = new Funciones.Funciones();

				// The name picks which structure to check: "LN69", "LN69B", "LN69BDOF" or
				// "LN69BNOTIFICACIONES". Any other name runs no check and still reports success.
				if (_TableName == "LN69")
				{
					string _con = string.Empty;
					// An IdProject greater than zero means the structure lives in a project
					// database, so a connection string for that project is built and used for both
					// reading and verifying.
					if (ConfigLNInfo.IdProject > 0)
					{
						Funciones.Funciones _FunConn = new Funciones.Funciones();
						string _cpnConn = CONFIG.SystemConnectionString;
						_con = _FunConn.NewConnectionString(ConfigLNInfo.IdProject);
						CONFIG.SystemConnectionString = _con;
						_Fun.VerificarCamposLN(_bal.GetBookStructure69("BlackListsNET", _con), "BlackListsNET", _con);
						CONFIG.SystemConnectionString = _cpnConn;
					}
					else
					{
						_con = CONFIG.SystemConnectionString;
						_Fun.VerificarCamposLN(_bal.GetBookStructure69("BlackListsNET", _con), "BlackListsNET", _con);
					} 
				}
				else if (_TableName == "LN69B")
				{
					string _con = string.Empty;
					if (ConfigLNInfo.IdProject > 0)
					{
						Funciones.Funciones _FunConn = new Funciones.Funciones();
						string _cpnConn = CONFIG.SystemConnectionString;
						_con = _FunConn.NewConnectionString(ConfigLNInfo.IdProject);
						CONFIG.SystemConnectionString = _con;
						_Fun.VerificarCamposLN(_bal.GetBookStructure69B("BlackListsNET", _con), "BlackListsNET", _con);
						CONFIG.SystemConnectionString = _cpnConn;
					}
					else
					{
						_con = CONFIG.SystemConnectionString;
						_Fun.VerificarCamposLN(_bal.GetBookStructure69B("BlackListsNET", _con), "BlackListsNET", _con);
					} 
				}
				else if (_TableName == "LN69BDOF")
				{
					string _con = string.Empty;
					CLS_LN69BDOFBAL _bal69b_dof_v2 = new CLS_LN69BDOFBAL();
					_bal69b_dof_v2.CHK = false;
					if (ConfigLNInfo.IdProject > 0)
					{
						Funciones.Funciones _FunConn = new Funciones.Funciones();
						string _cpnConn = CONFIG.SystemConnectionString;
						_con = _FunConn.NewConnectionString(ConfigLNInfo.IdProject);
						CONFIG.SystemConnectionString = _con;
						_Fun.VerificarCamposLN(_bal69b_dof_v2.GetBookStructure("BlackListsNET", _con), "BlackListsNET", _con);
						CONFIG.SystemConnectionString = _cpnConn;
					}
					else
					{
						_con = CONFIG.SystemConnectionString;
						_Fun.VerificarCamposLN(_bal69b_dof_v2.GetBookStructure("BlackListsNET", _con), "BlackListsNET", _con);
					}
				}
				else if (_TableName == "LN69BNOTIFICACIONES")
				{
					string _con = string.Empty;
					CLS_LN69BNOTIFICACIONESBAL _bal69b_not = new CLS_LN69BNOTIFICACIONESBAL();
					_bal69b_not.CHK = false;
					if (ConfigLNInfo.IdProject > 0)
					{
						Funciones.Funciones _FunConn = new Funciones.Funciones();
						string _cpnConn = CONFIG.SystemConnectionString;
						_con = _FunConn.NewConnectionString(ConfigLNInfo.IdProject);
						CONFIG.SystemConnectionString = _con;
						_Fun.VerificarCamposLN(_bal69b_not.GetBookStructure("BlackListsNET", _con), "BlackListsNET", _con);
						CONFIG.SystemConnectionString = _cpnConn;
					}
					else
					{
						_con = CONFIG.SystemConnectionString;
						_Fun.VerificarCamposLN(_bal69b_not.GetBookStructure("BlackListsNET", _con), "BlackListsNET", _con);
					}
				}
				// Success means the chosen check returned without throwing. An unrecognised name
				// also lands here.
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
				CONFIG.SystemConnectionString = _connOriginal;
			}
		}

		/// <summary>
		/// Método que descarga el layout de los CSV
		/// </summary>
		/// <param name="_listType"></param>
		/// <param name="_result"></param>
		/// <returns></returns>
		public virtual string DownloadLayout(ListType _listType, ref bool _result)
		{
			// Fetches the structure XML and the latest layout for the chosen list and saves both
			// in the XML folder, trying up to 10 times.
			try
			{
				var path = string.Empty;
				var xmlLocal69 = string.Empty;
				var xmlLocal69B = string.Empty;
				ConsultaConfiguracionesWS validar = new ConsultaConfiguracionesWS();
				var downloadPath = string.Empty;
				// Each failed attempt lowers the counter and sleeps five seconds. Two failures
				// followed by a success take three attempts and about ten seconds of waiting.
				// After ten failures the last message is thrown.
				int _intento = 10;
				string _MsgErr = string.Empty;
				bool _while = true;
				bool _result69okb = false;

				// The configuration is loaded lazily here, because this method can run before
				// Download reads it for extraction.
				if (ConfigLNInfo == null)
				{
					ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();
				}
				if (ConfigLNInfo == null)
				{
					throw new Exception("No ha realizado la Configuración General de BlackListNET.");
				}
				if (string.IsNullOrEmpty(ConfigLNInfo.DirDescargaXML))
				{
					throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");
				}
				if (!Directory.Exists(ConfigLNInfo.DirDescargaXML))
				{
					// The folder is created when it is missing, so the first run on a machine does
					// not fail on SaveXML.
					Directory.CreateDirectory(ConfigLNInfo.DirDescargaXML);
				}
				while (_while && _intento > 0)
				{
					try
					{
						var _Fun = new Funciones.Funciones();
						if (_listType == ListType.Art69)
						{
							validar.Timeout = -1;
							// Two files are saved for list 69: the local structure version, whose
							// path is returned, and the latest layout from the server, which is
							// saved but not returned.
							xmlLocal69 = validar.GetStructureVersionFileSatLocal69();
							_Fun.SaveXML("LN69_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", xmlLocal69);
							path = ConfigLNInfo.DirDescargaXML + "\\LN69_Local.xml";
							downloadPath = validar.GetStructureLastVersionLayoutBlackList69();
							_Fun.SaveXML("BlackList_A69_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", downloadPath);
						}
						else
						{
							// The 69B branch saves the same two kinds of files under 69B names.
							// Any value other than Art69 takes this branch.
							xmlLocal69B = validar.GetStructureVersionFileSatLocal69B();
							_Fun.SaveXML("LN69B_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", xmlLocal69B);
							path = ConfigLNInfo.DirDescargaXML + "\\LN69B_Local.xml";
							downloadPath = validar.GetStructureLastVersionLayoutBlackList69B();
							_Fun.SaveXML("BlackList_A69B_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", downloadPath);
						}
						_while = false;
						_result69okb = true;
					}
					catch (Exception ex)
					{
						_MsgErr = ex.Message;
						_intento--;
						_result69okb = false;
						System.Threading.Thread.Sleep(5000);
					}
				}
				// Only true after a successful attempt. Otherwise the last attempt's message is
				// rethrown and recorded by the outer catch.
				if (!_result69okb)
				{
					throw new Exception(_MsgErr);
				}
				_result = true;
				return path;
			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("DownloadLayout:{0}", ex.Message));
				return string.Empty;
			}
		}
		/// <summary>
		/// Método que descarga el Zip por medio de la url 
		/// </summary>
		/// <param name="_result"></param>
		/// <returns></returns>
		public virtual string DownloadZip(ref bool _result)
		{
			// Sets step 2 itself because Download reports no step number before calling it. It
			// returns the local path of the downloaded zip, or an empty string on failure.
			try
			{
				DescripcionPaso = "Descargar Listas Zip desde el servidor de Lorvavex.";
				NumeroPaso = "2";
				string path = string.Empty;
				ConsultaConfiguracionesWS validar = new ConsultaConfiguracionesWS();
				string downloadPath = string.Empty;

				int _intento = 10;
				string _MsgErr = string.Empty;
				bool _while = true;
				bool _result69okb = false;

				if (ConfigLNInfo == null)
				{
					ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();
				}

				if (ConfigLNInfo == null)
				{
					throw new Exception("No ha realizado la Configuración General de BlackListNET.");
				}
				// Both folders are required even though only the CSV folder is used here.
				if (string.IsNullOrEmpty(ConfigLNInfo.DirDescargaCSV))
				{
					throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");
				}
				if (string.IsNullOrEmpty(ConfigLNInfo.DirDescargaXML))
				{
					throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");
				}
				// Downloads go to a SAT subfolder. DownloadDOFZip and DownloadNotificationsZip use
				// DOF and NOT subfolders instead, so the three kinds of list never share a folder.
				if (!Directory.Exists(ConfigLNInfo.DirDescargaCSV + "\\SAT\\"))
				{
					Directory.CreateDirectory(ConfigLNInfo.DirDescargaCSV + "\\SAT\\");
				}

				while (_while && _intento > 0)
				{
					try
					{

						validar.Timeout = -1;
						// The server returns the download URL, and the local file name is its last
						// '/' segment, so ".../files/listas.zip" is saved as "SAT\listas.zip".
						var downloadURL = validar.VerificarURLCVS();
						var url = downloadURL.ToString();
						string[] _pathArray = url.Split('/');
						string fileName = _pathArray[_pathArray.Length - 1].ToString();

						path = ConfigLNInfo.DirDescargaCSV + "\\SAT\\" + fileName;
						DownloadFromURL(url, path);
						// Runs only after a successful download. Every other file in the SAT
						// folder is removed, including CSV files extracted on earlier runs, so
						// only the new zip is there before extraction.
						DeleteZipsExcept(ConfigLNInfo.DirDescargaCSV + "\\SAT", path);

						_while = false;
						_result69okb = true;
					}
					catch (Exception ex)
					{
						_MsgErr = ex.Message;
						_intento--;
						_result69okb = false;
						System.Threading.Thread.Sleep(5000);
					}
				}
				if (!_result69okb)
				{
					throw new Exception(_MsgErr);
				}

				_result = true;
				return path;
			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("DownloadZip:{0}", ex.Message));
				return string.Empty;
			}
		}

		/// <summary>
		/// Any failure is rethrown with a "DownloadFromURL" prefix, and the retry loop of the
		/// caller catches it as one failed attempt.
		/// </summary>
		public void DownloadFromURL(string URL, string Path)
		{
			try
			{
				WebClient client = new WebClient();
				client.DownloadFile(new Uri(URL), Path);
			}
			catch (Exception ex)
			{
				throw new Exception("DownloadFromURL" + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Deletes every file in the folder except the kept one, whatever the extension. Full paths
		/// are compared so that a relative and an absolute form of the same file match.
		/// </summary>
		public void DeleteZipsExcept(string Path, string FileNoDel)
		{
			try
			{
				// The loop is inside the try, so the first delete that fails stops the loop and
				// leaves the remaining files in place. No error is recorded.
				foreach (string file in Directory.GetFiles(Path))
				{
					if (System.IO.Path.GetFullPath(file) != System.IO.Path.GetFullPath(FileNoDel))
					{
						File.Delete(file);
					}
				}
			}
			catch (Exception)
			{
				//No se necesita que muestre el error
			}
		}

		/// <summary>
		/// Método que obtiene la comparacion de lo descargado de lorvavex vs local
		/// </summary>
		/// <param name="_result"></param>
		public void GetResultImport(ref bool _result)
		{
			// Builds dtResult by joining the server's per-article summary with the local import
			// summary. It also stores the server header's four publication dates on this instance.
			try
			{
				ValidacionWebService _nasaws = new ValidacionWebService();
				_nasaws.Timeout = -1;
				DataTable dtWS = _nasaws.GetSummaryDownload();
				DataTable dtHeader = _nasaws.GetDownloadSummaryHeader();
				// The dates change only when the header has at least one row, and only the first
				// row is read.
				if (dtHeader != null && dtHeader.Rows.Count > 0)
				{
					FHA_CAMBIO_SAT_69 = dtHeader.Rows[0]["FHA_CAMBIO_SAT_69"].ToString();
					FHA_CAMBIO_DOC_69 = dtHeader.Rows[0]["FHA_CAMBIO_DOC_69"].ToString();
					FHA_CAMBIO_SAT_69B = dtHeader.Rows[0]["FHA_CAMBIO_SAT_69B"].ToString();
					FHA_CAMBIO_DOC_69B = dtHeader.Rows[0]["FHA_CAMBIO_DOC_69B"].ToString();
				}
				CLS_DownloadDAL dal = new CLS_DownloadDAL();
				dtResultImport = dal.GetResultImport();
				dtResult = GetStructResult();
				// Rows are matched on article and type, ArticuloWS against ArticuloLocal and
				// TipoWS against TipoLocal. A server row with no local match is left out of the
				// grid. If the server lists (69, A) and (69B, A) and only (69, A) was imported
				// locally, dtResult gets one row.
				foreach (DataRow drWS in dtWS.Rows)
				{
					DataRow[] foundRows = dtResultImport.Select("ArticuloLocal='" + drWS["ArticuloWS"].ToString() + "' and TipoLocal='" + drWS["TipoWS"].ToString() + "'");
					if (foundRows != null && foundRows.Length > 0)
					{
						DataRow drTmp = dtResult.NewRow();
						// The string values are converted to int by the typed columns of
						// GetStructResult, so a non-numeric total throws and the failure is
						// recorded.
						drTmp["ArticuloWS"] = drWS["ArticuloWS"].ToString();
						drTmp["TipoWS"] = drWS["TipoWS"].ToString();
						drTmp["TotalesDesWS"] = drWS["Tot_DescargadoWS"].ToString();
						drTmp["TotalesElimWS"] = drWS["Tot_EliminadosWS"].ToString();
						drTmp["TotalesDesElimWS"] = drWS["GranTotalWS"].ToString();
						if (foundRows.Length > 0)
						{
							drTmp["TotalesDesLocal"] = foundRows[0]["TOT_DescargadosLocal"].ToString();
							drTmp["TotalesElimLocal"] = foundRows[0]["TOT_EliminadosLocal"].ToString();
							drTmp["TotalesDesElimLocal"] = foundRows[0]["GranTotalLocal"].ToString();
						}
						else
						{
							drTmp["TotalesDesLocal"] = 0;
							drTmp["TotalesElimLocal"] = 0;
							drTmp["TotalesDesElimLocal"] = 0;
						}
						dtResult.Rows.Add(drTmp);
					}
				}


				// dtResultImport is kept even when no server row matched, so CloseBitacora can
				// still store the local counts.
				_result = true;

			}
			catch (Exception ex)
			{

				_result = false;
				AddError(string.Format("ResultImport:{0}", ex.Message));
			}
		}

		/// <summary>
		/// Método que obtiene la informacion del estatus actual de la descarga desde SAT
		/// </summary>
		public void GetLastResultVs()
		{
			// Compares the server's current state with the most recent local log and fills the
			// comparison grid. Step 17 is what a status request reports meanwhile.
			try
			{
				DescripcionPaso = "Generando tabla de resultados de descarga.";
				NumeroPaso = "17";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Obteniendo información actual",
						MssgGral = "Por favor espere..."
					}
				);
				ValidacionWebService _nasaws = new ValidacionWebService();
				_nasaws.Timeout = -1;
				// The per-article summary and the header are both fetched on every call, with no
				// caching between calls.
				DataTable dtWS = _nasaws.GetSummaryDownload();
				DataTable dtTotWS = _nasaws.GetDownloadSummaryHeader();

				CLS_BitacoraControl_LN_BAL _BitaBal = new CLS_BitacoraControl_LN_BAL();
				// The newest log is used whatever its status, so after a failed run the comparison
				// is made against that failed log.
				int IdBitacora = _BitaBal.GetIdLastBitacora();
				CLS_BitacoraControl_LN_Info BitaInfo = _BitaBal.GetEntityObject(IdBitacora);

				// The summary goes in as dtSAT and the header as dtSATTotales. GetResultVs takes
				// its dates from the first row of the first argument and sums Tot_DescargadoWS
				// over the rows of the second.
				GetResultVs(dtTotWS, dtWS, BitaInfo);
				// Tells the form which log the grid describes, then hides the loading indicator.
				callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "BITACORA", IntValue = IdBitacora });
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "HIDELOADING"
					}
				);
			}
			catch (Exception ex)
			{
				AddError(string.Format("GetLastResultVs:{0}", ex.Message));
				StopByError();
			}
		}

		/// <summary>
		/// Método que obtiene la información comparativa local vs sat
		/// </summary>
		/// <param name="dtSAT"></param>
		/// <param name="dtSATTotales"></param>
		/// <param name="_BitaInfo"></param>
		private void GetResultVs(DataTable dtSAT, DataTable dtSATTotales, CLS_BitacoraControl_LN_Info _BitaInfo)
		{
			// Builds one row per attribute, each with the server value, the local value and a
			// match flag, then sends the grid and a recommendation. Any exception is swallowed: on
			// failure neither event is sent and nothing is added to ErrorList.
			try
			{
				dtResultFinal = new DataTable();
				dtResultFinal.Columns.Add(new DataColumn
				{
					ColumnName = "ATRIBUTO",
					DataType = typeof(string)
				});
				dtResultFinal.Columns.Add(new DataColumn
				{
					ColumnName = "SAT",
					DataType = typeof(string)
				});
				dtResultFinal.Columns.Add(new DataColumn
				{
					ColumnName = "LOCAL",
					DataType = typeof(string)
				});
				dtResultFinal.Columns.Add(new DataColumn
				{
					ColumnName = "RESULTADO",
					DataType = typeof(Boolean)
				});

				string _strReco = string.Empty;
				bool _flagReco = false;

				// An empty first table makes Rows[0] throw, and the catch of this method swallows
				// it. A missing log uses the smallest date, so its row is false.
				DateTime _Fecha_SAT = Convert.ToDateTime(dtSAT.Rows[0]["FHA_Fin"]);
				DateTime _Fecha_Local = _BitaInfo == null ? DateTime.MinValue : Convert.ToDateTime(_BitaInfo.FHA_FIN);
				DataRow dr = dtResultFinal.NewRow();
				dr["ATRIBUTO"] = "Fecha de Actualización";
				dr["SAT"] = _Fecha_SAT;
				dr["LOCAL"] = _Fecha_Local;
				// True only when the local end time is later than the server's. A server finish at
				// 10:00 with a local finish at 11:30 gives true, and the reverse gives false.
				dr["RESULTADO"] = (_Fecha_Local > _Fecha_SAT).ToString();
				dtResultFinal.Rows.Add(dr);
				// A server finish date before today adds a support warning to the recommendation
				// text, whatever the other rows hold.
				if (_Fecha_SAT.Date < DateTime.Now.Date)
				{
					_strReco = "Las listas no están actualizas desde LORVAVEX. Contactar soporte técnico.\n";
				}

				dr = dtResultFinal.NewRow();
				dr["ATRIBUTO"] = "Fecha de publicación Art. 69";
				dr["SAT"] = dtSAT.Rows[0]["FHA_CAMBIO_SAT_69"].ToString();
				dr["LOCAL"] = _BitaInfo == null ? "" : _BitaInfo.FHA_CAMBIO_SAT_69;
				// The publication dates are compared as text, so the match requires the same
				// formatting on both sides, not only the same moment.
				dr["RESULTADO"] = (dr["SAT"].ToString() == dr["LOCAL"].ToString()).ToString();
				dtResultFinal.Rows.Add(dr);

				dr = dtResultFinal.NewRow();
				dr["ATRIBUTO"] = "Fecha de publicación Art. 69-B";
				dr["SAT"] = dtSAT.Rows[0]["FHA_CAMBIO_SAT_69B"].ToString();
				dr["LOCAL"] = _BitaInfo == null ? "" : _BitaInfo.FHA_CAMBIO_SAT_69B;
				dr["RESULTADO"] = (dr["SAT"].ToString() == dr["LOCAL"].ToString()).ToString();
				dtResultFinal.Rows.Add(dr);

				// Both sides hold the same fixed text, so this row always matches and never raises
				// the recommendation.
				dr = dtResultFinal.NewRow();
				dr["ATRIBUTO"] = "Fecha de documento Art. 69";
				dr["SAT"] = "No Aplica";
				dr["LOCAL"] = "No Aplica";
				dr["RESULTADO"] = (dr["SAT"].ToString() == dr["LOCAL"].ToString()).ToString();
				dtResultFinal.Rows.Add(dr);

				dr = dtResultFinal.NewRow();
				dr["ATRIBUTO"] = "Fecha de documento Art. 69-B";
				dr["SAT"] = dtSAT.Rows[0]["FHA_CAMBIO_DOC_69B"].ToString();
				dr["LOCAL"] = _BitaInfo == null ? "" : _BitaInfo.FHA_CAMBIO_DOC_69B;
				dr["RESULTADO"] = (dr["SAT"].ToString() == dr["LOCAL"].ToString()).ToString();
				dtResultFinal.Rows.Add(dr);

				dr = dtResultFinal.NewRow();
				dr["ATRIBUTO"] = "Total de RFCs";
				// The server side sums Tot_DescargadoWS over every row. The local side sums
				// GranTotalLocal over the log details. Both are compared as text, so 1500 against
				// 1500 matches and 1500 against 1498 does not.
				dr["SAT"] = dtSATTotales.AsEnumerable().Sum(r => r.Field<int>("Tot_DescargadoWS")).ToString();
				if (_BitaInfo != null)
				{
					if (_BitaInfo.Detalles != null && _BitaInfo.Detalles.Count > 0)
					{
						dr["LOCAL"] = _BitaInfo.Detalles.Sum(r => r.GranTotalLocal);
					}
					else
					{
						dr["LOCAL"] = "0";
					}
				}
				else
				{
					dr["LOCAL"] = "0";
				}
				dr["RESULTADO"] = (dr["SAT"].ToString() == dr["LOCAL"].ToString()).ToString();

				dtResultFinal.Rows.Add(dr);

				// The string "True" or "False" written to each row was converted to the Boolean
				// column, so this filter finds every row that does not match.
				DataRow[] foundRows = dtResultFinal.Select("RESULTADO=false");
				_flagReco = foundRows != null && foundRows.Length > 0;
				if (_flagReco)
				{
					_strReco += "Se recomienda descargar listas ahora.";
				}
				else
				{
					// With every row matching, the text is replaced outright, so any warning about
					// the server's date added above is dropped.
					_strReco = "Listas negras actualizadas";
				}

				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "LOADONGRIDVS",
						TableValue = dtResultFinal
					}
				);
				// BoolValue tells the form whether a new download is recommended.
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "LOADRECOMENDACION",
						MssgGral = _strReco,
						BoolValue = _flagReco,
					}
				);
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Reads the log back by id and checks the mail configuration. It then builds an HTML table
		/// from the log details and server totals, fills the template placeholders, picks the
		/// recipients, sends, and stores whether a mail was sent.
		/// </summary>
		private void SendResult(int _IdBitacora, ref bool _result, string To, string CC)
		{
			try
			{
				DescripcionPaso = "Enviando correo electrónico.";
				NumeroPaso = "16";
				CLS_BitacoraControl_LN_BAL _bal = new CLS_BitacoraControl_LN_BAL();
				string _comNam = string.Empty;
				// A local variable with the same name as the property, so this method works only
				// with the copy read from the database.
				var BitacoraInfo = _bal.GetEntityObject(_IdBitacora);
				if (BitacoraInfo == null)
				{
					throw new Exception("No se pudo obtener la bitácora");
				}

				ValidacionWebService _nasaws = new ValidacionWebService();
				_nasaws.Timeout = -1;
				DataTable dtSATTotales = _nasaws.GetSummaryDownload();

				// Stops with the same message as a missing log when the server summary is null.
				if (dtSATTotales == null)
				{
					throw new Exception("No se pudo obtener la bitácora");
				}

				CLS_EstuderConfigurationInfo estuderConfig = new CLS_ClientConfiguration().GetConfig();
				if (estuderConfig == null)
				{
					throw new Exception("No se pudo obtener la configuración general del proyecto");
				}
				if (estuderConfig.AdministratorEmail == null)
				{
					throw new Exception("No se ha configurado el correo del Administrador");
				}
				// Stops when the sender login is empty or still equals the built-in default
				// sender.
				if (estuderConfig.SmtpLogin == "default.sender@mail.example" || string.IsNullOrEmpty(estuderConfig.SmtpLogin))
				{
					throw new Exception("No se ha configurado el correo de Salida");
				}

				CLS_EmailTemplateInfo _template = new CLS_EmailTemplate().GetEmailTemplate("DescargaLocalSAT");

				// The company name is the legal name when set, otherwise the trade name, otherwise
				// empty.
				CLS_CompaniaInfo _com = new CLS_CompaniaBAL().GetCompaniaInfo();
				if (_com != null)
				{
					if (!string.IsNullOrEmpty(_com.RazonSocial))
					{
						_comNam = _com.RazonSocial;
					}
					else if (!string.IsNullOrEmpty(_com.NombreComercial))
					{
						_comNam = _com.NombreComercial;
					}
				}

				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("<table style='margin - left: auto; margin - right: auto; '>{0}", Environment.NewLine);

				if (BitacoraInfo.Detalles != null && BitacoraInfo.Detalles.Count > 0)
				{

					// One row per log detail: article, type, the server's downloaded count, the
					// local grand total, and their difference. Without a server match the server
					// figures stay 0.
					foreach (var item in BitacoraInfo.Detalles)
					{
						DataRow[] foundRows = new DataRow[0];
						int _TotElim = 0;
						int _TotDes = 0;
						if (dtSATTotales != null && dtSATTotales.Rows.Count > 0)
						{
							foundRows = dtSATTotales.Select("ArticuloWS='" + item.ArticuloLocal + "' and TipoWS='" + item.TipoLocal + "'");
							if (foundRows.Length > 0)
							{
								if (!string.IsNullOrEmpty(foundRows[0]["TOT_DescargadoWS"].ToString()))
								{
									_TotElim = Convert.ToInt32(foundRows[0]["TOT_DescargadoWS"].ToString());
								}
								if (!string.IsNullOrEmpty(foundRows[0]["TOT_EliminadosWS"].ToString()))
								{
									_TotDes = Convert.ToInt32(foundRows[0]["TOT_EliminadosWS"].ToString());
								}
							}
						}
						var _desc = "0";
						if (foundRows.Length > 0)
						{

							_desc = string.IsNullOrEmpty(foundRows[0]["Tot_DescargadoWS"].ToString()) ? "0" : Convert.ToInt32(foundRows[0]["Tot_DescargadoWS"].ToString()).ToString();
						}

						sb.AppendFormat("<TR>{0}", Environment.NewLine);
						sb.AppendFormat("<TD WIDTH=62>{0}</TD>{1}", item.ArticuloLocal, Environment.NewLine);
						sb.AppendFormat("<TD WIDTH=140>{0}</TD>{1}", item.TipoLocal, Environment.NewLine);
						sb.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", _desc, Environment.NewLine);
						sb.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", item.GranTotalLocal, Environment.NewLine);
						// The difference is the server's downloaded count, held in _TotElim, minus
						// the local grand total. 1200 and 1195 give 5 in red, while equal totals
						// give a plain 0.
						sb.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", _TotElim - item.GranTotalLocal != 0 ? "<strong style = color:#F00>" + (_TotElim - item.GranTotalLocal).ToString() + "</strong>" : (_TotElim - item.GranTotalLocal).ToString(), Environment.NewLine);
						sb.AppendFormat("</TR>{0}", Environment.NewLine);
					}
				}
				sb.AppendFormat("</table>{0}", Environment.NewLine);
				string _Res = string.Empty;
				// Any message other than "OK" is shown in red. A failed run therefore displays its
				// joined errors.
				_Res = BitacoraInfo.Mensaje == "OK" ? "OK" : "<strong style=color:#F00>" + BitacoraInfo.Mensaje + "</strong>";
				string _bodyMail = string.Empty;
				if (_template != null)
				{
					_bodyMail = _template.Body;
				}
				// Without a template the body stays empty and the replacements below do nothing.
				// No mail is sent further down either.
				_bodyMail = _bodyMail.Replace("@TABLARESULTADOS", sb.ToString());
				_bodyMail = _bodyMail.Replace("@PROYECTO", estuderConfig.ClientName);
				_bodyMail = _bodyMail.Replace("@EMPRESA", _comNam);
				_bodyMail = _bodyMail.Replace("@FOLIODESCARGA", BitacoraInfo.Id.ToString());
				_bodyMail = _bodyMail.Replace("@USUARIO", LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
				_bodyMail = _bodyMail.Replace("@FECHAINICIO", BitacoraInfo.FHA_FIN.ToString());
				// The 69B token is replaced before the 69 token because "@FECHAPUBLICACION69" is a
				// prefix of "@FECHAPUBLICACION69B". In the other order the 69 date would be placed
				// inside the 69B token, leaving a stray "B".
				_bodyMail = _bodyMail.Replace("@FECHAPUBLICACION69B", BitacoraInfo.FHA_CAMBIO_SAT_69B.ToString());
				_bodyMail = _bodyMail.Replace("@FECHAPUBLICACION69", BitacoraInfo.FHA_CAMBIO_SAT_69.ToString());
				_bodyMail = _bodyMail.Replace("@RESULTADO", _Res);



				var listTo = new List<string>();
				var listCC = new List<string>();
				// Without To, the administrator addresses split on ';' are used as they are, or
				// the sender login when that list is empty. With To, each non-empty part is kept
				// only if IsValidEmailAddress accepts it, and CC is read only in this branch.
				if (string.IsNullOrEmpty(To))
				{
					if (!string.IsNullOrEmpty(estuderConfig.AdministratorEmail.ToString()))
					{
						foreach (var item in estuderConfig.AdministratorEmail.ToString().Split(';'))
						{
							listTo.Add(item);
						}
					}
					else
					{
						listTo.Add(estuderConfig.SmtpLogin.ToString());
					}
				}
				else
				{
					foreach (var item in To.Split(';'))
					{
						if (!string.IsNullOrEmpty(item))
						{
							if (CLS_Email.IsValidEmailAddress(item))
							{
								listTo.Add(item);
							}
						}
					}
					if (!string.IsNullOrEmpty(CC))
					{
						foreach (var item in CC.Split(';'))
						{
							if (!string.IsNullOrEmpty(item))
							{
								if (CLS_Email.IsValidEmailAddress(item))
								{
									listCC.Add(item);
								}
							}
						}
					}
				}
				bool _resultMail = false;
				if (_template != null)
				{
					// With no CC the mail is sent with whatever listTo holds. With CC it is sent
					// only when at least one To address is valid. Otherwise nothing is sent and
					// CorreoEnviado is stored as false.
					if (listCC.Count == 0)
					{
						CLS_Email.SendEmailMessage(
							estuderConfig.SmtpServer,
							estuderConfig.SmtpPort,
							estuderConfig.SmtpLogin,
							estuderConfig.SmtpPass,
							estuderConfig.SmtpLogin,
							_template.DisplayName,
							listTo,
							_template.Subject,
							_bodyMail,
							false,
							true,
							null,
							estuderConfig.SmtpSSL);
						_resultMail = true;
					}
					else if (listTo.Count > 0)
					{
						CLS_Email.SendEmailMessage(
							estuderConfig.SmtpServer,
							estuderConfig.SmtpPort,
							estuderConfig.SmtpLogin,
							estuderConfig.SmtpPass,
							estuderConfig.SmtpLogin,
							_template.DisplayName,
							listTo,
							_template.Subject,
							_bodyMail,
							false,
							true,
							null,
							estuderConfig.SmtpSSL,
							listCC);
						_resultMail = true;
					}
				}

				// The flag is written even when no mail went out, so the log shows whether the
				// last attempt actually sent one.
				BitacoraInfo.CorreoEnviado = _resultMail;
				_bal.UpdateEnvioCorreo(BitacoraInfo);
				_result = true;

			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("SendResult:{0}", ex.Message));
			}
		}

		/// <summary>
		/// Eight columns: article and type as text, then six totals typed int. Values assigned as
		/// text in GetResultImport are converted on assignment.
		/// </summary>
		private DataTable GetStructResult()
		{
			return new DataTable
			{
				Columns =
				{
					{
						"ArticuloWS"
						, typeof (string)
					},
					{
						"TipoWS"
						, typeof (string)
					},
					{
						"TotalesDesWS"
						, typeof (int)
					},
					{
						"TotalesElimWS"
						, typeof (int)
					},
					{
						"TotalesDesElimWS"
						, typeof (int)
					},
					{
						"TotalesDesLocal"
						, typeof (int)
					},
					{
						"TotalesElimLocal"
						, typeof (int)
					},
					{
						"TotalesDesElimLocal"
						, typeof (int)
					}
				}
			};
		}


		/// <summary>
		/// Reads the last download date and three document dates from the data layer and sends each
		/// as its own event. A failure is only recorded, and no StopByError follows.
		/// </summary>
		public virtual void UltimaFechaDescarga()
		{
			try
			{
				string FechaSATDescarga = "";
				string FechaSAT69_doc = "";
				string FechaSAT69B_doc = "";
				string FechaSAT69B_doc2 = "";
				CLS_DownloadDAL cls_downdal = new CLS_DownloadDAL();
				CLS_BitacoraControl_LN_DAL cls_dal = new CLS_BitacoraControl_LN_DAL();
				FechaSATDescarga = cls_dal.UltimaFechaDescarga();
				FechaSAT69_doc = cls_downdal.UltimaFechaDocSAT69();
				FechaSAT69B_doc = cls_downdal.UltimaFechaDoc69B();
				FechaSAT69B_doc2 = cls_downdal.UltimaFechaDocSAT69B();

				callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFECHADESCARGA", StrValue = FechaSATDescarga });
				callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFECHADOC69B", StrValue = FechaSAT69B_doc });
				callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFECHASAT69", StrValue = FechaSAT69_doc });
				callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFECHASAT69B", StrValue = FechaSAT69B_doc2 });

			}
			catch (Exception ex)
			{

				AddError(string.Format("UltimaFechaDescarga:{0}", ex.Message));
			}
		}


		/// <summary>
		/// Loads the totals of the log with this control number next to those of the log before it,
		/// for DiferenciasDescarga.
		/// </summary>
		public void ResultImport2(ref bool _result, string NoControl)
		{
			try
			{
				CLS_BitacoraControl_LN_DAL cls_btds = new CLS_BitacoraControl_LN_DAL();
				DtActualVSAnterior = cls_btds.GetPreviousVSCURRENTBitacora(NoControl);

				_result = true;
			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("ResultImport2:{0}", ex.Message));
			}
		}

		/// <summary>
		/// Sends two absolute differences: server against local, taken from dtResult, and current
		/// against previous, taken from DtActualVSAnterior. Missing tables or null sums leave a
		/// difference at 0.
		/// </summary>
		public void DiferenciasDescarga()
		{
			int DifLorvavexVSLocal = 0;
			int DifActVSAnterior = 0;

			int TotElim = 0;
			int TotElimLocal = 0;
			int TotDescargaAnterior = 0;


			if (dtResult != null && dtResult.Rows.Count > 0)
			{
				Object objTotElim = dtResult.Compute("SUM(TotalesDesElimWS)", "");//SAT
				if (objTotElim != null && objTotElim != DBNull.Value)
				{
					TotElim = Convert.ToInt32(objTotElim);
				}

				Object objTotElimLocal = dtResult.Compute("SUM(TotalesDesElimLocal)", "");//Local
				if (objTotElimLocal != null && objTotElimLocal != DBNull.Value)
				{
					TotElimLocal = Convert.ToInt32(objTotElimLocal);
				}

				// Server total minus local total with the sign removed: 1500 against 1490 and 1490
				// against 1500 both give 10.
				DifLorvavexVSLocal = TotElim - TotElimLocal;

				if (DifLorvavexVSLocal < 0)
				{
					DifLorvavexVSLocal = DifLorvavexVSLocal * -1;
				}
			}
			if (DtActualVSAnterior != null && DtActualVSAnterior.Rows.Count > 0)
			{
				//Datos relativos al registro mas reciente
				Object objTotActual = DtActualVSAnterior.Compute("SUM(GranTotalActual)", "");
				if (objTotActual != null && objTotActual != DBNull.Value)
				{
					// TotElimLocal is reused here to hold the current log's total. Current 1490
					// and previous 1480 give a difference of 10.
					TotElimLocal = Convert.ToInt32(objTotActual);
				}
				//Datos relativos al registro que le proecede
				Object objTotAnterior = DtActualVSAnterior.Compute("SUM(GranTotalAnterior)", "");
				if (objTotAnterior != null && objTotAnterior != DBNull.Value)
				{
					TotDescargaAnterior = Convert.ToInt32(objTotAnterior);
				}

				DifActVSAnterior = TotDescargaAnterior - TotElimLocal;

				if (DifActVSAnterior < 0)
				{
					DifActVSAnterior = DifActVSAnterior * -1;
				}
			}

			// Both events are sent even when neither table had data, so the form always receives a
			// value for each.
			callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "DIFERENCIANASAVSLOCAL", IntValue = DifLorvavexVSLocal });
			callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "DIFERENCIAACTUALVSANTERIOR", IntValue = DifActVSAnterior });

		}

		/// <summary>
		/// Método que valida la estructura de las tablas Book locales contra esta aplicación
		/// </summary>
		public virtual void ValidateBookArticulos69And69B(string _TableName, ref bool _result)
		{
			// Unlike ValidateBookLN, this always uses the current system connection and never
			// switches to a project database. An unrecognised name runs no check and reports
			// success.
			try
			{
				string _con = CONFIG.SystemConnectionString;
				Funciones.Funciones _Fun = new Funciones.Funciones();
				if (_TableName == "RFCArticulo69")
				{
					CLS_Articulo69BAL _bal = new CLS_Articulo69BAL();
					_bal.CHK = false;
					_Fun.VerificarCamposLN(_bal.GetBookStructure("BlackListsNET"), "BlackListsNET", _con);
				}
				else if (_TableName == "RFCArticulo69B")
				{
					CLS_Articulo69B_BAL _bal = new CLS_Articulo69B_BAL();
					_bal.CHK = false;
					_Fun.VerificarCamposLN(_bal.GetBookStructure("BlackListsNET"), "BlackListsNET", _con);
				}
				else if (_TableName == "RFCDOF69B")
				{
					CLS_RFCDOF69BBAL _bal = new CLS_RFCDOF69BBAL();
					_bal.CHK = false;
					_Fun.VerificarCamposLN(_bal.GetBookStructure("BlackListsNET"), "BlackListsNET", _con);
				}
				else if (_TableName == "RFCNotificaciones69B")
				{
					CLS_RFCNotificaciones69BBAL _bal = new CLS_RFCNotificaciones69BBAL();
					_bal.CHK = false;
					_Fun.VerificarCamposLN(_bal.GetBookStructure("BlackListsNET"), "BlackListsNET", _con);
				}
				_result = true;

			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("ValidateBookArticulos69And69B:{0}", ex.Message));
			}
		}


		/// <summary>
		/// Método que valida la estructura de los procedimientos almacenados y si no existe los crea 
		/// </summary>
		public virtual void ValidateStoreProcedure(string _TableName, ref bool _result)
		{
			// Each verifier is called with false. An unrecognised name does nothing and reports
			// success, and any exception becomes a recorded failure.
			try
			{
				if (_TableName == "RFCArticulo69")
				{
					CLS_Articulo69BAL _bal = new CLS_Articulo69BAL();
					_bal.VerifyDefaultProceduresA69(false);
				}
				else if (_TableName == "RFCArticulo69B")
				{
					CLS_Articulo69B_BAL _bal = new CLS_Articulo69B_BAL();
					_bal.VerifyDefaultProceduresA69B(false);
				}
				else if (_TableName == "RFCDOF69B")
				{
					CLS_RFCDOF69BBAL _bal = new CLS_RFCDOF69BBAL();
					_bal.VerifyDefaultProceduresDOFA69B(false);
				}
				else if (_TableName == "RFCNotificaciones69B")
				{
					CLS_RFCNotificaciones69BBAL _bal = new CLS_RFCNotificaciones69BBAL();
					_bal.VerifyDefaultProceduresNOTA69B(false);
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
		/// Same as Start, for the DOF pipeline. strResult carries the DOF log id, and ResetError
		/// runs even when there is no descriptor.
		/// </summary>
		public virtual void StartDOF()
		{
			if (LorvavexProcess != null)
			{
				if (LorvavexProcess.FORM)
				{
					callback.RunMethod(new Thread(() => DownloadDOF()));
				}
				else
				{
					DownloadDOF();
					strResult = string.Format("{0}|{1}|{2}|||||||", BitacoraDOFInfo.Id, HasError ? "false" : "true", HasError ? string.Join("", ErrorList) : "OK");//Resultado para NAST's Process
				}
			}
			ResetError();

		}

		/// <summary>
		/// Same as StartDOF, for the notifications pipeline and its log.
		/// </summary>
		public virtual void StartNotifications()
		{
			if (LorvavexProcess != null)
			{
				if (LorvavexProcess.FORM)
				{
					callback.RunMethod(new Thread(() => DownloadNotifications()));
				}
				else
				{
					DownloadNotifications();
					strResult = string.Format("{0}|{1}|{2}|||||||", BitacoraNotInfo.Id, HasError ? "false" : "true", HasError ? string.Join("", ErrorList) : "OK");//Resultado para NAST's Process
				}
			}
			ResetError();

		}

		/// <summary>
		/// Only with FORM set. It loads the DOF comparison grid without downloading.
		/// </summary>
		public virtual void StartFormDOF()
		{
			if (LorvavexProcess != null)
			{
				if (LorvavexProcess.FORM)
				{
					callback.RunMethod(new Thread(() => GetLastResultDOF()));
				}
			}
			ResetError();
		}

		/// <summary>
		/// Only with FORM set. It loads the notifications comparison grid without downloading.
		/// </summary>
		public virtual void StartFormNotifications()
		{
			if (LorvavexProcess != null)
			{
				if (LorvavexProcess.FORM)
				{
					callback.RunMethod(new Thread(() => GetLastResultNotifications()));
				}
			}
			ResetError();
		}
		/// <summary>
		/// Threaded or inline like Start. The inline branch formats strResult with the given log id
		/// before the errors are reset.
		/// </summary>
		public virtual void SendMailDOF(int IdBitacora, string To, string CC)
		{
			{
				if (LorvavexProcess != null)
				{
					if (LorvavexProcess.FORM)
					{
						callback.RunMethod(new Thread(() => SendMailDOFLN(IdBitacora, To, CC)));
					}
					else
					{
						SendMailDOFLN(IdBitacora, To, CC);
						strResult = string.Format("{0}|{1}|{2}|||||||", IdBitacora, HasError ? "false" : "true", HasError ? string.Join("", ErrorList) : "OK");//Resultado para NAST's Process
					}
				}
				ResetError();
			}
		}

		/// <summary>
		/// Same as SendMailDOF, for the notifications log.
		/// </summary>
		public virtual void SendMailNOT(int IdBitacora, string To, string CC)
		{
			{
				if (LorvavexProcess != null)
				{
					if (LorvavexProcess.FORM)
					{
						callback.RunMethod(new Thread(() => SendMailNOTLN(IdBitacora, To, CC)));
					}
					else
					{
						SendMailNOTLN(IdBitacora, To, CC);
						strResult = string.Format("{0}|{1}|{2}|||||||", IdBitacora, HasError ? "false" : "true", HasError ? string.Join("", ErrorList) : "OK");//Resultado para NAST's Process
					}
				}
				ResetError();
			}
		}

		/// <summary>
		/// Seven steps: open the DOF log, download the zip, fetch the layout, extract, check the
		/// local structure, import, compute the results. Unlike Download, the extraction comes
		/// before the structure check, and the finally block reports steps 8 to 10.
		/// </summary>
		public virtual void DownloadDOF()
		{
			bool flag = true;
			string _FileZip = string.Empty;
			string _FileConfig69BDOF = string.Empty;
			string _CSV69BDOF = string.Empty;
			try
			{
				#region "Pasos"
				#region "Inicializar"
				DescripcionPaso = "Iniciando Bitacora.";
				NumeroPaso = "1";
				// Throws on failure after recording it, so no step runs. The finally block still
				// closes the log.
				OpenBitacoraDOF();
				#region "Reports to Server 0"
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "BITACORA",
						IntValue = BitacoraDOFInfo.Id
					}
				);
				#endregion
				#endregion
				DescripcionPaso = "Descargar Listas Zip desde el servidor de Lorvavex.";
				NumeroPaso = "2";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Descargando listas desde Lorvavex",
						MssgGral = "Por favor espere..."
					}
				);
				_FileZip = DownloadDOFZip(ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				DescripcionPaso = "Obtener DOF de 69B.";
				NumeroPaso = "3";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Obteniendo alayout configuracion DOF 69B",
						MssgGral = "Por favor espere..."
					}
				);
				_FileConfig69BDOF = string.Empty;
				// Only the Art69B layout exists for DOF. The returned structure XML path is the
				// layout the import uses.
				_FileConfig69BDOF = DownloadLayoutDOF(ListType.Art69B, ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				//Descomprime el Zip
				DescripcionPaso = "Descomprimir archivo Zip.";
				NumeroPaso = "4";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Extrayendo listas",
						MssgGral = "Por favor espere..."
					}
				);
				string _csvDOF = string.Empty;
				string _csvNot = string.Empty;
				ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();
				// "DOF" sends the extraction to the DOF folder. The notifications path is also
				// computed, but only the DOF CSV is imported here.
				ExtractZipDOFAndNotifications(_FileZip, "DOF", ref _csvDOF, ref _csvNot, ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				DescripcionPaso = "Verificar Estructura Local de 69B DOF.";
				NumeroPaso = "5";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Verificando estructura de lista 69B DOF.",
						MssgGral = "Por favor espere..."
					}
				);
				// Switches to the project database when one is configured, the same way as for
				// lists 69 and 69B.
				ValidateBookLN(_FileConfig69BDOF, "LN69BDOF", ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				DescripcionPaso = "Importar archivo CSV DOF 69B a la base de datos.";
				NumeroPaso = "6";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Importando Lista DOF 69B.",
						MssgGral = "Por favor espere..."
					}
				);
				_CSV69BDOF = string.Empty;
				ImportLN(_csvDOF, _FileConfig69BDOF, "LN69BDOF", ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				DescripcionPaso = "Calculado resultados descarga.";
				NumeroPaso = "7";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Calculando resultados descarga.",
						MssgGral = "Por favor espere..."
					}
				);
				// Fills dtResultDOF, which CloseBitacoraDOF turns into the log details.
				GetResultImportDOF(ref flag);
				if (!flag)
				{
					throw new Exception();
				}
				#endregion
			}
			catch (Exception ex)
			{
				HasError = true;
			}
			finally
			{
				// These progress events are sent on every run, including failed ones, and the mail
				// step is announced even when AutoSend is off.
				DescripcionPaso = "Actualizando bitacoras.";
				NumeroPaso = "8";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Actualizando bitacoras.",
						MssgGral = "Por favor espere..."
					}
				);
				CloseBitacoraDOF();
				DescripcionPaso = "Enviando Correo.";
				NumeroPaso = "9";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Enviando Correo.",
						MssgGral = "Por favor espere..."
					}
				);
				if (AutoSend)
				{
					SendResultDOF(BitacoraDOFInfo.Id, ref flag, "", "");
				}
				// Same ending as Download: errors go through StopByError, and a success reloads
				// the DOF comparison before Finish.
				if (HasError)
				{
					StopByError();
				}
				else
				{
					DescripcionPaso = "Cargando resultados descarga.";
					NumeroPaso = "10";
					callback.FireEvent(
						new CLS_BackgroundResponseInfo
						{
							StepCustom = "SHOWLOADING",
							MssgDet = "Cargando resultados descarga.",
							MssgGral = "Por favor espere..."
						}
					);
					GetLastResultDOF();
					Finish("Proceso finalizado correctamente");
				}
			}
		}

		/// <summary>
		/// Mirrors DownloadDOF step by step, using the NOT folder, the notifications layout, the
		/// notifications book and the notifications log.
		/// </summary>
		public virtual void DownloadNotifications()
		{
			bool flag = true;
			string _FileZip = string.Empty;
			string _FileConfig69BNotificaciones = string.Empty;
			string _CSV69BNotificaciones = string.Empty;
			try
			{
				#region "Pasos"
				#region "Inicializar"
				DescripcionPaso = "Iniciando Bitacora.";
				NumeroPaso = "1";
				OpenBitacoraNot();
				#region "Reports to Server 0"
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "BITACORA",
						IntValue = BitacoraNotInfo.Id
					}
				);
				#endregion
				#endregion
				//Paso 2 Se descarga zip del servidor de Lorvavex
				DescripcionPaso = "Descargar Listas Zip desde el servidor de Lorvavex.";
				NumeroPaso = "2";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Descargando listas desde Lorvavex",
						MssgGral = "Por favor espere..."
					}
				);
				_FileZip = DownloadNotificationsZip(ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				//Paso 3 Obtiene la configuracion de Notificaciones 69B de Lorvavex
				DescripcionPaso = "Obtener DOF y Notificaciones de 69B.";
				NumeroPaso = "3";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Obteniendo DOF y Notificaciones de 69B.",
						MssgGral = "Por favor espere..."
					}
				);
				_FileConfig69BNotificaciones = string.Empty;
				_FileConfig69BNotificaciones = DownloadLayoutNotifications(ListType.Art69B, ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				//Paso 4 Descomprimir archivo zip
				DescripcionPaso = "Descomprimir archivo Zip.";
				NumeroPaso = "4";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Extrayendo listas",
						MssgGral = "Por favor espere..."
					}
				);
				string _csvDOF = string.Empty;
				string _csvNot = string.Empty;
				ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();
				// "NOT" sends the extraction to the NOT folder, and only the notifications CSV
				// returned here is imported.
				ExtractZipDOFAndNotifications(_FileZip, "NOT", ref _csvDOF, ref _csvNot, ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				//Paso 5 Valida que la tablas Book concida con la estructura de los layout
				DescripcionPaso = "Verificar Estructura Local de 69B Notificaciones.";
				NumeroPaso = "5";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Verificando estructura de lista 69B Notificaiones.",
						MssgGral = "Por favor espere..."
					}
				);
				ValidateBookLN(_FileConfig69BNotificaciones, "LN69BNOTIFICACIONES", ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				//Paso 6 Se inserta  la lista de Notificaciones 69B en base de datos
				DescripcionPaso = "Importar archivo CSV DOF 69B a la base de datos.";
				NumeroPaso = "6";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Importando Lista Notificaiones 69B.",
						MssgGral = "Por favor espere..."
					}
				);
				_CSV69BNotificaciones = string.Empty;
				ImportLN(_csvNot, _FileConfig69BNotificaciones, "LN69BNOTIFICACIONES", ref flag);
				if (!flag)
				{
					throw new Exception();
				}

				DescripcionPaso = "Calculado resultados descarga.";
				NumeroPaso = "7";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Calculando resultados descarga.",
						MssgGral = "Por favor espere..."
					}
				);
				// Fills dtResultNot, which CloseBitacoraNot turns into the log details.
				GetResultImportNotifications(ref flag);
				if (!flag)
				{
					throw new Exception();
				}
				#endregion
			}
			catch (Exception ex)
			{
				HasError = true;
			}
			finally
			{
				DescripcionPaso = "Actualizando bitacoras.";
				NumeroPaso = "8";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Actualizando bitacoras.",
						MssgGral = "Por favor espere..."
					}
				);
				//Cerrar Bitacora
				CloseBitacoraNot();
				DescripcionPaso = "Enviando Correo.";
				NumeroPaso = "9";
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Enviando Correo.",
						MssgGral = "Por favor espere..."
					}
				);
				//Send Result
				if (AutoSend)
				{
					// Sends the notifications template for the log just closed, before the error
					// check.
					SendResultNotifications(BitacoraNotInfo.Id, ref flag, "", "");
				}
				if (HasError)
				{
					StopByError();
				}
				else
				{
					DescripcionPaso = "Cargando resultados descarga.";
					NumeroPaso = "10";
					callback.FireEvent(
						new CLS_BackgroundResponseInfo
						{
							StepCustom = "SHOWLOADING",
							MssgDet = "Cargando resultados descarga.",
							MssgGral = "Por favor espere..."
						}
					);
					GetLastResultNotifications();
					Finish("Proceso finalizado correctamente");
				}
			}
		}

		/// <summary>
		/// Same retry scheme as DownloadZip, with up to 10 attempts and five seconds apart, but it
		/// takes the URL from VerificarURLDOF and saves into the DOF subfolder.
		/// </summary>
		public virtual string DownloadDOFZip(ref bool _result)
		{
			try
			{
				string path = string.Empty;
				ConsultaConfiguracionesWS consultaWS = new ConsultaConfiguracionesWS();
				string downloadPath = string.Empty;

				int _intento = 10;
				string _MsgErr = string.Empty;
				bool _while = true;
				bool _result69okb = false;
				if (ConfigLNInfo == null)
				{
					ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();
				}

				if (ConfigLNInfo == null)
				{
					throw new Exception("No ha realizado la Configuración General de BlackListNET.");
				}
				if (string.IsNullOrEmpty(ConfigLNInfo.DirDescargaCSV))
				{
					throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");
				}
				if (string.IsNullOrEmpty(ConfigLNInfo.DirDescargaXML))
				{
					throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");
				}
				if (!Directory.Exists(ConfigLNInfo.DirDescargaCSV + "\\DOF\\"))
				{
					Directory.CreateDirectory(ConfigLNInfo.DirDescargaCSV + "\\DOF\\");
				}
				while (_while && _intento > 0)
				{
					try
					{
						var downloadURL = consultaWS.VerificarURLDOF();
						var url = downloadURL.ToString();
						string[] _pathArray = url.Split('/');
						string fileName = _pathArray[_pathArray.Length - 1].ToString();
						path = ConfigLNInfo.DirDescargaCSV + "\\DOF\\" + fileName;
						DownloadFromURL(url, path);
						// After a successful download, everything else in the DOF folder is
						// deleted, including CSV files from earlier runs.
						DeleteZipsExcept(ConfigLNInfo.DirDescargaCSV + "\\DOF", path);

						_while = false;
						_result69okb = true;
					}
					catch (Exception ex)
					{
						_MsgErr = ex.Message;
						_intento--;
						_result69okb = false;
						System.Threading.Thread.Sleep(5000);
					}
				}
				if (!_result69okb)
				{
					throw new Exception(_MsgErr);
				}
				_result = true;
				return path;
			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("DownloadDOFZip:{0}", ex.Message));
				return string.Empty;
			}
		}

		/// <summary>
		/// Same as DownloadDOFZip, but with the notifications URL and the NOT subfolder.
		/// </summary>
		public virtual string DownloadNotificationsZip(ref bool _result)
		{
			try
			{
				string path = string.Empty;
				ConsultaConfiguracionesWS consultaWS = new ConsultaConfiguracionesWS();
				string downloadPath = string.Empty;

				int _intento = 10;
				string _MsgErr = string.Empty;
				bool _while = true;
				bool _result69okb = false;
				if (ConfigLNInfo == null)
				{
					ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();
				}

				if (ConfigLNInfo == null)
				{
					throw new Exception("No ha realizado la Configuración General de BlackListNET.");
				}
				if (string.IsNullOrEmpty(ConfigLNInfo.DirDescargaCSV))
				{
					throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");
				}
				if (string.IsNullOrEmpty(ConfigLNInfo.DirDescargaXML))
				{
					throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");
				}
				if (!Directory.Exists(ConfigLNInfo.DirDescargaCSV + "\\NOT\\"))
				{
					Directory.CreateDirectory(ConfigLNInfo.DirDescargaCSV + "\\NOT\\");
				}
				while (_while && _intento > 0)
				{
					try
					{
						var downloadURL = consultaWS.VerificarURLNotifications();
						var url = downloadURL.ToString();
						string[] _pathArray = url.Split('/');
						string fileName = _pathArray[_pathArray.Length - 1].ToString();
						path = ConfigLNInfo.DirDescargaCSV + "\\NOT\\" + fileName;
						DownloadFromURL(url, path);
						DeleteZipsExcept(ConfigLNInfo.DirDescargaCSV + "\\NOT", path);

						_while = false;
						_result69okb = true;
					}
					catch (Exception ex)
					{
						_MsgErr = ex.Message;
						_intento--;
						_result69okb = false;
						System.Threading.Thread.Sleep(5000);
					}
				}
				if (!_result69okb)
				{
					throw new Exception(_MsgErr);
				}
				_result = true;
				return path;
			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("DownloadNotificationsZip:{0}", ex.Message));
				return string.Empty;
			}
		}

		/// <summary>
		/// Same import as ImportLN. The only difference is the prefix on a recorded failure.
		/// </summary>
		public void ImportLNDOFAndNotifications(string _FileCSV, string _FileConfig, string _BookName, ref bool _result)
		{
			_result = false;
			try
			{
				CLS_DownloadDAL dal = new CLS_DownloadDAL();
				dal.ImportarCSVLN(_FileConfig, _FileCSV, _BookName);
				_result = true;
			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("ImportLNDOFAndNotifications:{0}", ex.Message));
			}

		}

		/// <summary>
		/// Only Art69B has work to do. For any other value the loop ends on its first pass and
		/// returns an empty path as a success.
		/// </summary>
		public virtual string DownloadLayoutDOF(ListType _listType, ref bool _result)
		{
			try
			{
				var path = string.Empty;
				var xmlLocalDOF = string.Empty;
				var xmlLocal69B = string.Empty;
				ConsultaConfiguracionesWS validar = new ConsultaConfiguracionesWS();
				var downloadPath = string.Empty;
				int _intento = 10;
				string _MsgErr = string.Empty;
				bool _while = true;
				bool _result69okb = false;

				if (ConfigLNInfo == null)
				{
					ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();
				}
				if (ConfigLNInfo == null)
				{
					throw new Exception("No ha realizado la Configuración General de BlackListNET.");
				}
				if (string.IsNullOrEmpty(ConfigLNInfo.DirDescargaXML))
				{
					throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");
				}
				if (!Directory.Exists(ConfigLNInfo.DirDescargaXML))
				{
					Directory.CreateDirectory(ConfigLNInfo.DirDescargaXML);
				}
				while (_while && _intento > 0)
				{
					try
					{
						var _Fun = new Funciones.Funciones();
						if (_listType == ListType.Art69B)
						{
							// The structure XML is saved as LN69BDOF_Local.xml, and that file's
							// path is returned for the check and the import. The server's latest
							// layout is saved alongside it.
							xmlLocal69B = validar.GetStructureVersionFileSatLocalDOF();
							_Fun.SaveXML("LN69BDOF_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", xmlLocal69B);
							path = ConfigLNInfo.DirDescargaXML + "\\LN69BDOF_Local.xml";
							downloadPath = validar.GetStructureLastVersionLayoutRFCDOF69B();
							_Fun.SaveXML("DOF_A69B_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", downloadPath);
						}
						_while = false;
						_result69okb = true;
					}
					catch (Exception ex)
					{
						_MsgErr = ex.Message;
						_intento--;
						_result69okb = false;
						System.Threading.Thread.Sleep(5000);
					}
				}
				if (!_result69okb)
				{
					throw new Exception(_MsgErr);
				}
				_result = true;
				return path;
			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("DownloadLayoutDOF:{0}", ex.Message));
				return string.Empty;
			}
		}

		/// <summary>
		/// Same scheme as DownloadLayoutDOF. The returned path points to the notifications
		/// structure XML, LN69BNOTIFICACIONES_Local.xml.
		/// </summary>
		public virtual string DownloadLayoutNotifications(ListType _listType, ref bool _result)
		{
			try
			{
				var path = string.Empty;
				var xmlLocalDOF = string.Empty;
				var xmlLocalNot = string.Empty;
				ConsultaConfiguracionesWS validar = new ConsultaConfiguracionesWS();
				var downloadPath = string.Empty;
				int _intento = 10;
				string _MsgErr = string.Empty;
				bool _while = true;
				bool _result69okb = false;

				if (ConfigLNInfo == null)
				{
					ConfigLNInfo = ConfigLN.GetGeneralConfigInfo();
				}
				if (ConfigLNInfo == null)
				{
					throw new Exception("No ha realizado la Configuración General de BlackListNET.");
				}
				if (string.IsNullOrEmpty(ConfigLNInfo.DirDescargaXML))
				{
					throw new Exception("No ha establecido la carpeta de descarga en la configuración general de BlackListNET.");
				}
				if (!Directory.Exists(ConfigLNInfo.DirDescargaXML))
				{
					Directory.CreateDirectory(ConfigLNInfo.DirDescargaXML);
				}
				while (_while && _intento > 0)
				{
					try
					{
						var _Fun = new Funciones.Funciones();
						if (_listType == ListType.Art69B)
						{
							xmlLocalNot = validar.GetStructureVersionFileSatLocalNotifications();
							_Fun.SaveXML("LN69BNOTIFICACIONES_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", xmlLocalNot);
							path = ConfigLNInfo.DirDescargaXML + "\\LN69BNOTIFICACIONES_Local.xml";
							downloadPath = validar.GetStructureLastVersionLayoutRFCDOF69B();
							_Fun.SaveXML("Notificaciones_A69B_Local.xml", ConfigLNInfo.DirDescargaXML + "\\", downloadPath);
						}
						_while = false;
						_result69okb = true;
					}
					catch (Exception ex)
					{
						_MsgErr = ex.Message;
						_intento--;
						_result69okb = false;
						System.Threading.Thread.Sleep(5000);
					}
				}
				if (!_result69okb)
				{
					throw new Exception(_MsgErr);
				}
				_result = true;
				return path;
			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("DownloadLayoutDOFAndNotifications:{0}", ex.Message));
				return string.Empty;
			}
		}

		/// <summary>
		/// Extrae todas las entradas del zip verificando que queden dentro de la carpeta destino
		/// </summary>
		private static void ExtractAllInto(ZipFile zip, string targetDir, ExtractExistingFileAction action)
		{
			// The destination is normalised to a full path ending in a separator, so that
			// "...\SAT" cannot match the prefix of "...\SAT2\file".
			string baseDir = Path.GetFullPath(targetDir);
			if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				baseDir += Path.DirectorySeparatorChar;
			}
			// All entries are checked before ExtractAll writes anything. An entry such as
			// "..\x.csv" resolves outside the folder and throws IOException, and then no file from
			// the archive is written.
			foreach (ZipEntry entry in zip.Entries)
			{
				string dest = Path.GetFullPath(Path.Combine(baseDir, entry.FileName));
				// The prefix comparison ignores case, matching Windows file names.
				if (!dest.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
				{
					throw new IOException("La entrada del archivo zip está fuera de la carpeta de destino: " + entry.FileName);
				}
			}
			zip.ExtractAll(targetDir, action);
		}

		/// <summary>
		/// Origen picks the folder, "DOF" or "NOT". Any other value extracts nothing, but both
		/// paths are still built and reported as success.
		/// </summary>
		public void ExtractZipDOFAndNotifications(string _FileZip, string Origen, ref string _DOF, ref string _Notifications, ref bool _result)
		{
			_result = false;
			try
			{
				List<string> _ListEntry = new List<string>();
				using (ZipFile zip = ZipFile.Read(_FileZip))
				{
					if (zip.Entries != null && zip.Entries.Count > 0)
					{
						_ListEntry = zip.EntryFileNames.ToList();
					}
					if (Origen == "DOF")
					{
						ExtractAllInto(zip, ConfigLNInfo.DirDescargaCSV + "\\DOF\\"
									, ExtractExistingFileAction.OverwriteSilently
								  );
					}
					if (Origen == "NOT")
					{
						ExtractAllInto(zip, ConfigLNInfo.DirDescargaCSV + "\\NOT\\"
									   , ExtractExistingFileAction.OverwriteSilently
									 );
					}
					zip.Dispose();
				}

				// Names are upper-cased before matching. An entry such as "Lista_69b_dof.csv" is
				// taken as the DOF list, and an entry containing both "B" and "NOTIFICACIONES" is
				// taken as the notifications list.
				_DOF = _ListEntry.Find(x => x.ToUpper().Contains("B") && x.ToUpper().Contains("DOF"));
				_Notifications = _ListEntry.Find(x => x.ToUpper().Contains("B") && x.ToUpper().Contains("NOTIFICACIONES"));

				// A missing entry is null, and concatenating null adds nothing, so the result is
				// just the folder path.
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
		/// Same control-number scheme and placeholder end time as OpenBitacora, but stored in the
		/// DOF log with the 69B article. A failure is recorded and rethrown so that DownloadDOF
		/// skips its steps.
		/// </summary>
		public virtual void OpenBitacoraDOF()
		{
			try
			{
				var No_Control =
						DateTime.Now.Year.ToString("D2")
					  + DateTime.Now.Month.ToString("D2")
					  + DateTime.Now.Day.ToString("D2")
					  + DateTime.Now.Hour.ToString("D2")
					  + DateTime.Now.Minute.ToString("D2")
					  + DateTime.Now.Second.ToString("D2")
					  + DateTime.Now.Millisecond.ToString("D2");
				BitacoraDOFInfo = new CLS_BitacoraDOFInfo
				{
					FHA_INI = DateTime.Now,
					FHA_FIN = new DateTime(1900, 1, 1),
					Evento = "Descargar ListasNegras DOF",
					Articulo = Convert.ToInt32(CLS_DownloadInfo.ArticuloLN.Articulo69B),
					TipoAccion = Convert.ToInt32(CLS_DownloadInfo.TipoEventosLN.Descargar),
					NoControl = No_Control,
					CorreoEnviado = false,
					Detalles = new List<CLS_BitacoraDOFDETInfo>(),
				};
				var dtResultAdd = new CLS_BitacoraDOFBAL().Save(BitacoraDOFInfo);
				BitacoraDOFInfo.Id = dtResultAdd;
			}
			catch (Exception ex)
			{
				AddError(string.Format("OpenBitacoraDOF:{0}", ex.Message));
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// On failure it stores the joined messages. On success it stores "OK" and one detail per
		/// row of dtResultDOF, then writes the end time and updates the log.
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

					var d69b_dof_v2 = new List<CLS_BitacoraDOFDETInfo>();
					if (dtResultDOF != null && dtResultDOF.Rows.Count > 0)
					{
						foreach (DataRow dr in dtResultDOF.Rows)
						{
							var det = new CLS_BitacoraDOFDETInfo();
							det.ArticuloLocal = dr["Articulo"].ToString();
							det.TipoLocal = dr["Tipo"].ToString();
							// An empty Totales cell counts as 0. Any other non-numeric text makes
							// Convert throw, and the failure is recorded.
							det.TotalDescargados = string.IsNullOrEmpty(dr["Totales"].ToString()) ? 0 : Convert.ToInt32(dr["Totales"].ToString());
							d69b_dof_v2.Add(det);
						}
					}
					BitacoraDOFInfo.Detalles = d69b_dof_v2;
				}
				BitacoraDOFInfo.FHA_FIN = DateTime.Now;
				new CLS_BitacoraDOFBAL().UpdateResul(BitacoraDOFInfo);

			}
			catch (Exception ex)
			{
				AddError(string.Format("CloseBitacoraDOF:{0}", ex.Message));
			}
		}

		/// <summary>
		/// Same as OpenBitacoraDOF, for the notifications log.
		/// </summary>
		public virtual void OpenBitacoraNot()
		{
			try
			{
				var No_Control =
						DateTime.Now.Year.ToString("D2")
					  + DateTime.Now.Month.ToString("D2")
					  + DateTime.Now.Day.ToString("D2")
					  + DateTime.Now.Hour.ToString("D2")
					  + DateTime.Now.Minute.ToString("D2")
					  + DateTime.Now.Second.ToString("D2")
					  + DateTime.Now.Millisecond.ToString("D2");
				BitacoraNotInfo = new CLS_BitacoraNotificacionesInfo
				{
					FHA_INI = DateTime.Now,
					FHA_FIN = new DateTime(1900, 1, 1),
					Evento = "Descargar ListasNegras Notificaciones",
					Articulo = Convert.ToInt32(CLS_DownloadInfo.ArticuloLN.Articulo69B),
					TipoAccion = Convert.ToInt32(CLS_DownloadInfo.TipoEventosLN.Descargar),
					NoControl = No_Control,
					CorreoEnviado = false,
					Detalles = new List<CLS_BitacoraNotificacionesDETInfo>(),
				};
				var dtResultAdd = new CLS_BitacoraNotificacionesBAL().Save(BitacoraNotInfo);
				BitacoraNotInfo.Id = dtResultAdd;
			}
			catch (Exception ex)
			{
				AddError(string.Format("OpenBitacoraNot:{0}", ex.Message));
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Same as CloseBitacoraDOF, reading dtResultNot into the notifications log.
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

					var d69b_not = new List<CLS_BitacoraNotificacionesDETInfo>();
					if (dtResultNot != null && dtResultNot.Rows.Count > 0)
					{
						foreach (DataRow dr in dtResultNot.Rows)
						{
							var det = new CLS_BitacoraNotificacionesDETInfo();
							det.ArticuloLocal = dr["Articulo"].ToString();
							det.TipoLocal = dr["Tipo"].ToString();
							det.TotalDescargados = string.IsNullOrEmpty(dr["Totales"].ToString()) ? 0 : Convert.ToInt32(dr["Totales"].ToString());
							d69b_not.Add(det);
						}
					}
					BitacoraNotInfo.Detalles = d69b_not;
				}
				BitacoraNotInfo.FHA_FIN = DateTime.Now;
				new CLS_BitacoraNotificacionesBAL().UpdateResul(BitacoraNotInfo);

			}
			catch (Exception ex)
			{
				AddError(string.Format("CloseBitacoraNot:{0}", ex.Message));
			}
		}

		/// <summary>
		/// dtResultDOF ends up as whatever ResultDOF returns. Its columns must include Articulo,
		/// Tipo and Totales, because CloseBitacoraDOF reads those names.
		/// </summary>
		public void GetResultImportDOF(ref bool _result)
		{
			try
			{
				var _bTmp = new CLS_BitacoraDOFBAL();
				if (dtResultDOF == null)
				{
					dtResultDOF = GetStructResultDOFAndNotifications();
				}
				dtResultDOF = _bTmp.ResultDOF();
				_result = true;
			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("GetResultImportDOF:{0}", ex.Message));
			}
		}
		/// <summary>
		/// Same as GetResultImportDOF, with ResultNot filling dtResultNot.
		/// </summary>
		public void GetResultImportNotifications(ref bool _result)
		{
			try
			{
				var _bTmp = new CLS_BitacoraNotificacionesBAL();
				if (dtResultNot == null)
				{
					dtResultNot = GetStructResultDOFAndNotifications();
				}
				dtResultNot = _bTmp.ResultNot();
				_result = true;
			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("GetResultImportNotifications:{0}", ex.Message));
			}
		}

		/// <summary>
		/// Four columns: article and type as text, and the total and list origin as int.
		/// </summary>
		private DataTable GetStructResultDOFAndNotifications()
		{
			return new DataTable
			{
				Columns =
				{
					{
						"Articulo"
						, typeof (string)
					},
					{
						"Tipo"
						, typeof (string)
					},
					{
						"Totales"
						, typeof (int)
					},
					{
						"OrigenLN"
						, typeof (int)
					}
				}
			};
		}

		/// <summary>
		/// Follows SendResult but builds the table from the log details alone, without server
		/// totals. The table tags are written only when there are details, and it uses the DOF
		/// template with fewer placeholders.
		/// </summary>
		private void SendResultDOF(int _IdBitacora, ref bool _result, string To, string CC)
		{
			try
			{
				CLS_BitacoraDOFBAL _bal = new CLS_BitacoraDOFBAL();
				string _comNam = string.Empty;
				var BitacoraInfo = _bal.GetEntityObject(_IdBitacora);
				if (BitacoraInfo == null)
				{
					throw new Exception("No se pudo obtener la bitácora");
				}
				CLS_EstuderConfigurationInfo estuderConfig = new CLS_ClientConfiguration().GetConfig();
				if (estuderConfig == null)
				{
					throw new Exception("No se pudo obtener la configuración general del proyecto");
				}
				if (estuderConfig.AdministratorEmail == null)
				{
					throw new Exception("No se ha configurado el correo del Administrador");
				}
				if (estuderConfig.SmtpLogin == "default.sender@mail.example" || string.IsNullOrEmpty(estuderConfig.SmtpLogin))
				{
					throw new Exception("No se ha configurado el correo de Salida");
				}

				CLS_EmailTemplateInfo _template = new CLS_EmailTemplate().GetEmailTemplate("DescargaLocalDOF69B");
				CLS_CompaniaInfo _com = new CLS_CompaniaBAL().GetCompaniaInfo();
				if (_com != null)
				{
					if (!string.IsNullOrEmpty(_com.RazonSocial))
					{
						_comNam = _com.RazonSocial;
					}
					else if (!string.IsNullOrEmpty(_com.NombreComercial))
					{
						_comNam = _com.NombreComercial;
					}
				}

				StringBuilder sb = new StringBuilder();
				if (BitacoraInfo.Detalles != null && BitacoraInfo.Detalles.Count > 0)
				{
					sb.AppendFormat("<table style='margin - left: auto; margin - right: auto; '>{0}", Environment.NewLine);
					foreach (var item in BitacoraInfo.Detalles)
					{
						DataRow[] foundRows = new DataRow[0];

						sb.AppendFormat("<TR>{0}", Environment.NewLine);
						sb.AppendFormat("<TD WIDTH=62>{0}</TD>{1}", item.ArticuloLocal, Environment.NewLine);
						sb.AppendFormat("<TD WIDTH=140>{0}</TD>{1}", item.TipoLocal, Environment.NewLine);
						sb.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", item.TotalDescargados, Environment.NewLine);
						sb.AppendFormat("</TR>{0}", Environment.NewLine);
					}
					sb.AppendFormat("</table>{0}", Environment.NewLine);
				}
				string _Res = string.Empty;
				_Res = BitacoraInfo.Mensaje == "OK" ? "OK" : "<strong style=color:#F00>" + BitacoraInfo.Mensaje + "</strong>";
				string _bodyMail = string.Empty;

				if (_template != null)
				{
					_bodyMail = _template.Body;
				}
				// With no details the table placeholder becomes empty text.
				_bodyMail = _bodyMail.Replace("@TABLARESULTADOS", sb.ToString());
				_bodyMail = _bodyMail.Replace("@PROYECTO", estuderConfig.ClientName);
				_bodyMail = _bodyMail.Replace("@EMPRESA", _comNam);
				_bodyMail = _bodyMail.Replace("@FOLIODESCARGA", BitacoraInfo.Id.ToString());
				_bodyMail = _bodyMail.Replace("@USUARIO", LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
				_bodyMail = _bodyMail.Replace("@FECHAINICIO", BitacoraInfo.FHA_FIN.ToString());
				_bodyMail = _bodyMail.Replace("@RESULTADO", _Res);

				var listTo = new List<string>();
				var listCC = new List<string>();
				// The recipient rules and the two send paths are the same as in SendResult.
				if (string.IsNullOrEmpty(To))
				{
					if (!string.IsNullOrEmpty(estuderConfig.AdministratorEmail.ToString()))
					{
						foreach (var item in estuderConfig.AdministratorEmail.ToString().Split(';'))
						{
							listTo.Add(item);
						}
					}
					else
					{
						listTo.Add(estuderConfig.SmtpLogin.ToString());
					}
				}
				else
				{
					foreach (var item in To.Split(';'))
					{
						if (!string.IsNullOrEmpty(item))
						{
							if (CLS_Email.IsValidEmailAddress(item))
							{
								listTo.Add(item);
							}
						}
					}
					if (!string.IsNullOrEmpty(CC))
					{
						foreach (var item in CC.Split(';'))
						{
							if (!string.IsNullOrEmpty(item))
							{
								if (CLS_Email.IsValidEmailAddress(item))
								{
									listCC.Add(item);
								}
							}
						}
					}
				}
				bool _resultMail = false;
				if (_template != null)
				{
					if (listCC.Count == 0)
					{
						CLS_Email.SendEmailMessage(
							estuderConfig.SmtpServer,
							estuderConfig.SmtpPort,
							estuderConfig.SmtpLogin,
							estuderConfig.SmtpPass,
							estuderConfig.SmtpLogin,
							_template.DisplayName,
							listTo,
							_template.Subject,
							_bodyMail,
							false,
							true,
							null,
							estuderConfig.SmtpSSL);
						_resultMail = true;
					}
					else if (listTo.Count > 0)
					{
						CLS_Email.SendEmailMessage(
							estuderConfig.SmtpServer,
							estuderConfig.SmtpPort,
							estuderConfig.SmtpLogin,
							estuderConfig.SmtpPass,
							estuderConfig.SmtpLogin,
							_template.DisplayName,
							listTo,
							_template.Subject,
							_bodyMail,
							false,
							true,
							null,
							estuderConfig.SmtpSSL,
							listCC);
						_resultMail = true;
					}
				}

				BitacoraInfo.CorreoEnviado = _resultMail;
				_bal.UpdateEnvioCorreo(BitacoraInfo);

				_result = true;
			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("SendResultDOF:{0}", ex.Message));
			}
		}

		/// <summary>
		/// Same as SendResultDOF, with the notifications log and its template.
		/// </summary>
		private void SendResultNotifications(int _IdBitacora, ref bool _result, string To, string CC)
		{
			try
			{
				CLS_BitacoraNotificacionesBAL _bal = new CLS_BitacoraNotificacionesBAL();
				string _comNam = string.Empty;
				var BitacoraInfo = _bal.GetEntityObject(_IdBitacora);
				if (BitacoraInfo == null)
				{
					throw new Exception("No se pudo obtener la bitácora");
				}
				CLS_EstuderConfigurationInfo estuderConfig = new CLS_ClientConfiguration().GetConfig();
				if (estuderConfig == null)
				{
					throw new Exception("No se pudo obtener la configuración general del proyecto");
				}
				if (estuderConfig.AdministratorEmail == null)
				{
					throw new Exception("No se ha configurado el correo del Administrador");
				}
				if (estuderConfig.SmtpLogin == "default.sender@mail.example" || string.IsNullOrEmpty(estuderConfig.SmtpLogin))
				{
					throw new Exception("No se ha configurado el correo de Salida");
				}

				CLS_EmailTemplateInfo _template = new CLS_EmailTemplate().GetEmailTemplate("DescargaLocalNOT69B");
				CLS_CompaniaInfo _com = new CLS_CompaniaBAL().GetCompaniaInfo();
				if (_com != null)
				{
					if (!string.IsNullOrEmpty(_com.RazonSocial))
					{
						_comNam = _com.RazonSocial;
					}
					else if (!string.IsNullOrEmpty(_com.NombreComercial))
					{
						_comNam = _com.NombreComercial;
					}
				}

				StringBuilder sb = new StringBuilder();
				if (BitacoraInfo.Detalles != null && BitacoraInfo.Detalles.Count > 0)
				{
					sb.AppendFormat("<table style='margin - left: auto; margin - right: auto; '>{0}", Environment.NewLine);
					foreach (var item in BitacoraInfo.Detalles)
					{
						DataRow[] foundRows = new DataRow[0];

						sb.AppendFormat("<TR>{0}", Environment.NewLine);
						sb.AppendFormat("<TD WIDTH=62>{0}</TD>{1}", item.ArticuloLocal, Environment.NewLine);
						sb.AppendFormat("<TD WIDTH=140>{0}</TD>{1}", item.TipoLocal, Environment.NewLine);
						sb.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", item.TotalDescargados, Environment.NewLine);
						sb.AppendFormat("</TR>{0}", Environment.NewLine);
					}
					sb.AppendFormat("</table>{0}", Environment.NewLine);
				}

				string _Res = string.Empty;
				_Res = BitacoraInfo.Mensaje == "OK" ? "OK" : "<strong style=color:#F00>" + BitacoraInfo.Mensaje + "</strong>";
				string _bodyMail = string.Empty;

				if (_template != null)
				{
					_bodyMail = _template.Body;
				}
				_bodyMail = _bodyMail.Replace("@TABLARESULTADOS", sb.ToString());
				_bodyMail = _bodyMail.Replace("@PROYECTO", estuderConfig.ClientName);
				_bodyMail = _bodyMail.Replace("@EMPRESA", _comNam);
				_bodyMail = _bodyMail.Replace("@FOLIODESCARGA", BitacoraInfo.Id.ToString());
				_bodyMail = _bodyMail.Replace("@USUARIO", LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
				_bodyMail = _bodyMail.Replace("@FECHAINICIO", BitacoraInfo.FHA_FIN.ToString());
				_bodyMail = _bodyMail.Replace("@RESULTADO", _Res);

				var listTo = new List<string>();
				var listCC = new List<string>();
				if (string.IsNullOrEmpty(To))
				{
					if (!string.IsNullOrEmpty(estuderConfig.AdministratorEmail.ToString()))
					{
						foreach (var item in estuderConfig.AdministratorEmail.ToString().Split(';'))
						{
							listTo.Add(item);
						}
					}
					else
					{
						listTo.Add(estuderConfig.SmtpLogin.ToString());
					}
				}
				else
				{
					foreach (var item in To.Split(';'))
					{
						if (!string.IsNullOrEmpty(item))
						{
							if (CLS_Email.IsValidEmailAddress(item))
							{
								listTo.Add(item);
							}
						}
					}
					if (!string.IsNullOrEmpty(CC))
					{
						foreach (var item in CC.Split(';'))
						{
							if (!string.IsNullOrEmpty(item))
							{
								if (CLS_Email.IsValidEmailAddress(item))
								{
									listCC.Add(item);
								}
							}
						}
					}
				}
				bool _resultMail = false;
				if (_template != null)
				{
					if (listCC.Count == 0)
					{
						CLS_Email.SendEmailMessage(
							estuderConfig.SmtpServer,
							estuderConfig.SmtpPort,
							estuderConfig.SmtpLogin,
							estuderConfig.SmtpPass,
							estuderConfig.SmtpLogin,
							_template.DisplayName,
							listTo,
							_template.Subject,
							_bodyMail,
							false,
							true,
							null,
							estuderConfig.SmtpSSL);
						_resultMail = true;
					}
					else if (listTo.Count > 0)
					{
						CLS_Email.SendEmailMessage(
							estuderConfig.SmtpServer,
							estuderConfig.SmtpPort,
							estuderConfig.SmtpLogin,
							estuderConfig.SmtpPass,
							estuderConfig.SmtpLogin,
							_template.DisplayName,
							listTo,
							_template.Subject,
							_bodyMail,
							false,
							true,
							null,
							estuderConfig.SmtpSSL,
							listCC);
						_resultMail = true;
					}
				}

				BitacoraInfo.CorreoEnviado = _resultMail;
				_bal.UpdateEnvioCorreo(BitacoraInfo);

				_result = true;
			}
			catch (Exception ex)
			{
				_result = false;
				AddError(string.Format("SendResultNot:{0}", ex.Message));
			}
		}

		/// <summary>
		/// Builds one mail covering the DOF log and the notifications log, from an embedded HTML
		/// resource. Both logs must exist.
		/// </summary>
		private void SendResultDOFAndNotifications(int _IdBDOF, int _IdBNot)
		{
			try
			{
				CLS_BitacoraDOFBAL _balDOF = new CLS_BitacoraDOFBAL();
				CLS_BitacoraNotificacionesBAL _balNot = new CLS_BitacoraNotificacionesBAL();
				var BitacoraNotInfo = _balNot.GetEntityObject(_IdBNot);
				if (BitacoraNotInfo == null)
				{
					throw new Exception("No se pudo obtener la bitácora");
				}
				var BitacoraDOFInfo = _balDOF.GetEntityObject(_IdBDOF);
				if (BitacoraDOFInfo == null)
				{
					throw new Exception("No se pudo obtener la bitácora");
				}
				CLS_EstuderConfigurationInfo estuderConfig = new CLS_ClientConfiguration().GetConfig();
				if (estuderConfig == null)
				{
					throw new Exception("No se pudo obtener la configuración general del proyecto");
				}
				if (estuderConfig.AdministratorEmail == null)
				{
					throw new Exception("No se ha configurado el correo del Administrador");
				}
				if (estuderConfig.SmtpLogin == "default.sender@mail.example" || string.IsNullOrEmpty(estuderConfig.SmtpLogin))
				{
					throw new Exception("No se ha configurado el correo de Salida");
				}

				StringBuilder sbDOF = new StringBuilder();
				if (BitacoraDOFInfo.Detalles != null && BitacoraDOFInfo.Detalles.Count > 0)
				{
					foreach (CLS_BitacoraDOFDETInfo item in BitacoraDOFInfo.Detalles)
					{
						DataRow[] foundRows = new DataRow[0];

						sbDOF.AppendFormat("<TR>{0}", Environment.NewLine);
						sbDOF.AppendFormat("<TD WIDTH=62>{0}</TD>{1}", item.ArticuloLocal, Environment.NewLine);
						sbDOF.AppendFormat("<TD WIDTH=140>{0}</TD>{1}", item.TipoLocal, Environment.NewLine);
						sbDOF.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", item.TotalDescargados, Environment.NewLine);
						sbDOF.AppendFormat("</TR>{0}", Environment.NewLine);
					}

				}


				StringBuilder sbNot = new StringBuilder();
				if (BitacoraNotInfo.Detalles != null && BitacoraNotInfo.Detalles.Count > 0)
				{

					foreach (var item in BitacoraNotInfo.Detalles)
					{
						DataRow[] foundRows = new DataRow[0];

						sbNot.AppendFormat("<TR>{0}", Environment.NewLine);
						sbNot.AppendFormat("<TD WIDTH=62>{0}</TD>{1}", item.ArticuloLocal, Environment.NewLine);
						sbNot.AppendFormat("<TD WIDTH=140>{0}</TD>{1}", item.TipoLocal, Environment.NewLine);
						sbNot.AppendFormat("<TD WIDTH=154>{0}</TD>{1}", item.TotalDescargados, Environment.NewLine);
						sbNot.AppendFormat("</TR>{0}", Environment.NewLine);

					}

				}

				string _ResDOF = string.Empty;
				_ResDOF = BitacoraDOFInfo.Mensaje == "OK" ? "OK" : "<strong style=color:#F00>" + BitacoraDOFInfo.Mensaje + "</strong>";
				string _ResNot = string.Empty;
				_ResNot = BitacoraNotInfo.Mensaje == "OK" ? "OK" : "<strong style=color:#F00>" + BitacoraNotInfo.Mensaje + "</strong>";

				string _bodyMail = Properties.Resources.src_html_Result_DofAndNot;
				_bodyMail = _bodyMail.Replace("@ROWDOF", sbDOF.ToString());
				_bodyMail = _bodyMail.Replace("@ROWNOT", sbNot.ToString());
				_bodyMail = _bodyMail.Replace("@EMPRESA", estuderConfig.ClientName);
				_bodyMail = _bodyMail.Replace("@FOLIODESCARGADOF", BitacoraDOFInfo.Id.ToString());
				_bodyMail = _bodyMail.Replace("@FOLIODESCARGANOT", BitacoraNotInfo.Id.ToString());
				_bodyMail = _bodyMail.Replace("@USUARIO", LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
				_bodyMail = _bodyMail.Replace("@FECHAINICIODOF", BitacoraDOFInfo.FHA_FIN.ToString());
				_bodyMail = _bodyMail.Replace("@FECHAINICIONOT", BitacoraNotInfo.FHA_FIN.ToString());
				_bodyMail = _bodyMail.Replace("@RESULTADODOF", _ResDOF);
				_bodyMail = _bodyMail.Replace("@RESULTADONOT", _ResNot);

				var listTo = new List<string>();
				// The whole AdministratorEmail string is added as a single recipient, without
				// splitting on ';'.
				listTo.Add(estuderConfig.AdministratorEmail);

				CLS_Email.SendEmailMessage(
					estuderConfig.SmtpServer,
					estuderConfig.SmtpPort,
					estuderConfig.SmtpLogin,
					estuderConfig.SmtpPass,
					estuderConfig.SmtpLogin,
					"Resultados de descarga de listas negras(Notificaciones) <" + estuderConfig.SmtpLogin + ">",
					listTo,
					"Resultados de descarga de listas negras",
					_bodyMail);
				// Both logs are marked as sent only after SendEmailMessage returns. A throw leaves
				// both unmarked and records the error.
				BitacoraDOFInfo.CorreoEnviado = true;
				_balDOF.UpdateEnvioCorreo(BitacoraDOFInfo);
				BitacoraNotInfo.CorreoEnviado = true;
				_balNot.UpdateEnvioCorreo(BitacoraNotInfo);
			}
			catch (Exception ex)
			{

				AddError(string.Format("SendResultDOFAndNot:{0}", ex.Message));
			}
		}

		/// <summary>
		/// Método que obtiene la informacion del estatus actual de la descarga DOF
		/// </summary>
		public void GetLastResultDOF()
		{
			// Compares the server's DOF totals and header time with the newest local DOF log, then
			// sends the grid and a recommendation. Any failure is recorded and reported through
			// StopByError.
			try
			{
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Obteniendo información actual",
						MssgGral = "Por favor espere..."
					}
				);
				CLS_BitacoraDOFBAL _BitaBal = new CLS_BitacoraDOFBAL();
				ValidacionWebService _nasaws = new ValidacionWebService();
				_nasaws.Timeout = -1;

				DataTable dtWS = _nasaws.GetSummaryDetDownloadDOF();
				DataTable dtTotWS = _nasaws.GetDownloadSummaryHeaderDOF();

				double _dtTot = 0;
				double _dtWSTot = 0;


				int IdBitacora = _BitaBal.GetIdLastBitacora();
				CLS_BitacoraDOFInfo _BitaInfo = _BitaBal.GetEntityObject(IdBitacora);

				if (_BitaInfo != null)
				{
					// A log read back always has its details, an empty list when it has none; a
					// failed read throws and is reported through StopByError.
					foreach (var item in _BitaInfo.Detalles)
					{
						_dtTot += item.TotalDescargados;
					}
				}

				if (dtWS != null && dtWS.Rows.Count > 0)
				{
					foreach (DataRow item in dtWS.Rows)
					{
						_dtWSTot += Convert.ToDouble(item["Tot_DescargadoWS"]);
					}
				}

				dtResultFinal2 = new DataTable();
				dtResultFinal2.Columns.Add(new DataColumn
				{
					ColumnName = "ATRIBUTO",
					DataType = typeof(string)
				});
				dtResultFinal2.Columns.Add(new DataColumn
				{
					ColumnName = "LORVAVEX",
					DataType = typeof(string)
				});
				dtResultFinal2.Columns.Add(new DataColumn
				{
					ColumnName = "LOCAL",
					DataType = typeof(string)
				});
				dtResultFinal2.Columns.Add(new DataColumn
				{
					ColumnName = "RESULTADO",
					DataType = typeof(Boolean)
				});

				// A missing header uses the smallest date on the server side, and a missing log
				// does the same on the local side. Both are shown as "yyyy-MM-dd HH:mm:ss".
				DateTime? _FHA_SAT = dtTotWS != null && dtTotWS.Rows.Count > 0 ? Convert.ToDateTime(dtTotWS.Rows[0]["FHA_Fin"]) : DateTime.MinValue;
				DateTime? _FHA_LOCAL = _BitaInfo == null ? DateTime.MinValue : Convert.ToDateTime(_BitaInfo.FHA_FIN);
				DataRow dr = dtResultFinal2.NewRow();
				dr["ATRIBUTO"] = "Fecha de Actualización DOF.";
				dr["LORVAVEX"] = _FHA_SAT.Value.ToString("yyyy-MM-dd HH:mm:ss");
				dr["LOCAL"] = _FHA_LOCAL.Value.ToString("yyyy-MM-dd HH:mm:ss");
				dtResultFinal2.Rows.Add(dr);

				dr = dtResultFinal2.NewRow();
				dr["ATRIBUTO"] = "DOF 69B";
				dr["LORVAVEX"] = _dtWSTot;
				dr["LOCAL"] = _dtTot;
				dtResultFinal2.Rows.Add(dr);

				// A positive number of days means the server finished after the last local run,
				// and that triggers the recommendation.
				TimeSpan diferencia = _FHA_SAT.Value - _FHA_LOCAL.Value;
				double totalDias = diferencia.TotalDays;

				string _strReco = string.Empty;
				bool _flagReco = false;
				if (totalDias > 0)
				{
					_flagReco = true;
				}
				// The totals are compared as doubles: a server total of 1000 against a local 998
				// triggers the recommendation even when the dates agree.
				if (_dtWSTot != _dtTot)
				{
					_flagReco = true;
				}
				if (_flagReco)
				{
					_strReco += "Se recomienda descargar listas del DOF ahora.";
				}
				else
				{
					_strReco = "Listas negras actualizadas";
				}

				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "LOADONGRIDVS",
						TableValue = dtResultFinal2
					}
				);
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "LOADRECOMENDACION",
						MssgGral = _strReco,
						BoolValue = _flagReco,
					}
				);
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "HIDELOADING"
					}
				);

			}
			catch (Exception ex)
			{
				AddError(string.Format("GetLastResultDOF:{0}", ex.Message));
				StopByError();
			}
		}

		/// <summary>
		/// Método que obtiene la informacion del estatus actual de la descarga de Notificaciones
		/// </summary>
		public void GetLastResultNotifications()
		{
			// Same comparison as GetLastResultDOF, using the notifications summary, header and
			// log.
			try
			{
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Obteniendo información actual",
						MssgGral = "Por favor espere..."
					}
				);
				CLS_BitacoraNotificacionesBAL _BitaBal = new CLS_BitacoraNotificacionesBAL();
				ValidacionWebService _nasaws = new ValidacionWebService();
				_nasaws.Timeout = -1;
				DataTable dtWS = _nasaws.GetSummaryDetDownloadNOT();
				DataTable dtTotWS = _nasaws.GetDownloadSummaryHeaderNOT();


				double _dtTot = 0;
				double _dtWSTot = 0;

				int IdBitacora = _BitaBal.GetIdLastBitacora();
				CLS_BitacoraNotificacionesInfo _BitaInfo = _BitaBal.GetEntityObject(IdBitacora);
				if (_BitaInfo != null)
				{
					foreach (var item in _BitaInfo.Detalles)
					{
						_dtTot += item.TotalDescargados;
					}
				}

				if (dtWS != null && dtWS.Rows.Count > 0)
				{
					foreach (DataRow item in dtWS.Rows)
					{
						_dtWSTot += Convert.ToDouble(item["Tot_DescargadoWS"]);
					}
				}

				dtResultFinal2 = new DataTable();
				dtResultFinal2.Columns.Add(new DataColumn
				{
					ColumnName = "ATRIBUTO",
					DataType = typeof(string)
				});
				dtResultFinal2.Columns.Add(new DataColumn
				{
					ColumnName = "LORVAVEX",
					DataType = typeof(string)
				});
				dtResultFinal2.Columns.Add(new DataColumn
				{
					ColumnName = "LOCAL",
					DataType = typeof(string)
				});
				dtResultFinal2.Columns.Add(new DataColumn
				{
					ColumnName = "RESULTADO",
					DataType = typeof(Boolean)
				});

				DateTime? _FHA_SAT = dtTotWS != null && dtTotWS.Rows.Count > 0 ? Convert.ToDateTime(dtTotWS.Rows[0]["FHA_Fin"]) : DateTime.MinValue;
				DateTime? _FHA_LOCAL = _BitaInfo == null ? DateTime.MinValue : Convert.ToDateTime(_BitaInfo.FHA_FIN);
				DataRow dr = dtResultFinal2.NewRow();
				dr["ATRIBUTO"] = "Fecha de Actualización Notificaciones.";
				dr["LORVAVEX"] = _FHA_SAT.Value.ToString("yyyy-MM-dd HH:mm:ss");
				dr["LOCAL"] = _FHA_LOCAL.Value.ToString("yyyy-MM-dd HH:mm:ss");
				dtResultFinal2.Rows.Add(dr);

				dr = dtResultFinal2.NewRow();
				dr["ATRIBUTO"] = "Notiticaciones 69B";
				dr["LORVAVEX"] = _dtWSTot;
				dr["LOCAL"] = _dtTot;
				dtResultFinal2.Rows.Add(dr);

				string _strReco = string.Empty;
				bool _flagReco = false;

				// The same two triggers as for DOF: a newer server time or any difference in
				// totals.
				TimeSpan diferencia = _FHA_SAT.Value - _FHA_LOCAL.Value;
				if (diferencia.TotalDays > 0)
				{
					_flagReco = true;
				}
				if (_dtWSTot != _dtTot)
				{
					_flagReco = true;
				}
				if (_flagReco)
				{
					_strReco += "Se recomienda descargar listas de Notificaciones ahora.";
				}
				else
				{
					_strReco = "Listas negras actualizadas";
				}

				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "LOADONGRIDVS",
						TableValue = dtResultFinal2
					}
				);
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "LOADRECOMENDACION",
						MssgGral = _strReco,
						BoolValue = _flagReco,
					}
				);
				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "HIDELOADING"
					}
				);

			}
			catch (Exception ex)
			{
				AddError(string.Format("GetLastResultNotifications:{0}", ex.Message));
				StopByError();
			}
		}

		/// <summary>
		/// Fetches the DOF results again, then sends the DOF mail for the given log. Either failure
		/// ends the run through StopByError.
		/// </summary>
		public virtual void SendMailDOFLN(int IdBitacora, string To, string CC)
		{
			try
			{
				bool _result = true;
				GetResultImportDOF(ref _result);
				if (!_result)
				{
					throw new Exception();
				}

				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Enviando Correo.",
						MssgGral = "Por favor espere..."
					}
				);
				SendResultDOF(IdBitacora, ref _result, To, CC);
				if (!_result)
				{
					throw new Exception();
				}
			}
			catch (Exception ex)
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
		/// Same as SendMailDOFLN, for the notifications results and mail.
		/// </summary>
		public virtual void SendMailNOTLN(int IdBitacora, string To, string CC)
		{
			try
			{
				bool _result = true;
				GetResultImportNotifications(ref _result);
				if (!_result)
				{
					throw new Exception();
				}

				callback.FireEvent(
					new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Enviando Correo.",
						MssgGral = "Por favor espere..."
					}
				);
				SendResultNotifications(IdBitacora, ref _result, To, CC);
				if (!_result)
				{
					throw new Exception();
				}
			}
			catch (Exception ex)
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
		/// Helper eventhandler to handle delegate issues from the backgroundworker
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
		{
			// Only events sent while FORM is set reach OnCallback, and the CONTROLARDESDEAQUI
			// keyword is never forwarded. Inline runs without a form therefore raise no events
			// outside this class.
			if (   e.Response.StepCustom != "CONTROLARDESDEAQUI"
				&& LorvavexProcess != null
				&& LorvavexProcess.FORM)
			{
				OnCallback(this, e.Response);
			}
		}

		/// <summary>
		/// A status that reports no connection is recorded and handled like any other fatal error.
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
		/// Answers every request with OK. A status request returns the current step, such as "14:
		/// Obtener resultados de importacion.". Start, forced end and close requests are only
		/// acknowledged, and nothing in this class changes state for them.
		/// </summary>
		private void SzClient_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
		{
			try
			{
				var r = new CLS_ServerZeroClient.Response(e.Id);

				switch (e.ResquestType)
				{
					case CLS_ServerZeroClient.eRequestType.StatusRequest:
						r.OK = true;
						r.Description = NumeroPaso + ": " + DescripcionPaso;
						break;

					case CLS_ServerZeroClient.eRequestType.StartRequest:
						r.OK = true;
						r.Description = "Proceso iniciado por ServerZero";
						break;

					case CLS_ServerZeroClient.eRequestType.ForceEndRequest:
						r.OK = true;
						r.Description = "Proceso cancelado por ServerZero";
						break;

					case CLS_ServerZeroClient.eRequestType.CloseRequest:
						r.OK = true;
						r.Description = "Cerrado por ServerZero";
						break;
				}

				// A request type not listed above still gets a response, with the default values
				// of OK and Description.
				sender.SendResponse(r);

			}
			catch
			{
				// We cannot send ErrorMessage because that would trigger the event in ServerZero itself
			}
		}

	}
}
