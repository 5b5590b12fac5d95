/*
 * Runs the screen logic that lists, adds and deletes send permissions for users, groups and jobs,
 * with progress and results passed to a form. The FORM-gated entry methods hand a worker method to
 * callback.RunMethod on a new Thread. Each worker fires CLS_BackgroundResponseInfo events tagged
 * by StepCustom (SHOWLOADING, a LOADONGRID variant, HIDELOADING, SHOWERROR), and
 * Callback_GralCallBack relays them to OnCallback. The data helpers near the end call
 * CLS_EnviosConcentradoBAL and report success through a ref bool, adding a message to ErrorList on
 * failure; callers turn a false flag into an exception that ends in StopByError. When SERVER0 is
 * set, the instance also registers with ServerZero and answers its requests.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Threading;

using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.BackgroundTask;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using LORVAVEX.MINETRA.WinForms.Common;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    /// <summary>
    /// Clase para permisos de envios.
    /// </summary>
    public class CLS_PermisosBL
    {
        #region Variables
        /// <summary>
        /// Created by SetThread; every FireEvent and RunMethod in this class goes through it, so it
        /// must be assigned before any method that reports progress or errors runs, StopByError
        /// included.
        /// </summary>
        protected CLS_BackgroundCallBack callback;

        private bool HasError = false;

        /// <summary>
        /// Its only use in this class is to hold the value behind ConnectionString; each
        /// business-logic helper creates its own CLS_EnviosConcentradoBAL rather than using this
        /// object.
        /// </summary>
        private CLS_EnviosConcentradoDAL EnvioDAL = new CLS_EnviosConcentradoDAL();

        /// <summary>
        /// Nothing in this class assigns the two step fields; a SteepStatus request reports them as
        /// "NumeroPaso: DescripcionPaso", which is ": " while both are still empty.
        /// </summary>
        public String NumeroPaso = String.Empty;
        public String DescripcionPaso = String.Empty;
        public String ProcessName = string.Empty;
        /// <summary>
        /// The first two constructors set this to the id passed, or to "" for the parameterless
        /// one; the constructor that copies a process object leaves it null.
        /// </summary>
        public string IDProcess_SZ;
        #endregion

        #region Properties
        /// <summary>
        /// Objeto con datos del proceso
        /// </summary>
        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }

        /// <summary>
        /// Objeto server0
        /// </summary>
        public virtual CLS_ServerZeroClient S0Client { get; set; }

        /// <summary>
        /// Lista de errores
        /// </summary>
        public List<string> ErrorList { get; set; }

        /// <summary>
        /// Cadena de conexion
        /// </summary>
        public string ConnectionString {
            // The group, user and job workers open a SqlConnection with this value before
            // querying, so it has to be set before GetGroups, GetUsers or GetJobs is called.
            get { return this.EnvioDAL.ConnectionString; }
            set { this.EnvioDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Corrida automatica
        /// </summary>
        public bool AutoSend { get; set; }
        #endregion

        #region Constructores
        /// <summary>
        /// Constructor CLS_PermisosBL
        /// </summary>
        public CLS_PermisosBL()
        {
            // GetProcess must run before ConnectToServer0, which reads LorvavexProcess. SetThread
            // must also run first, because a failed connection calls StopByError, which fires
            // through callback.
            this.GetProcess("");
            this.SetThread();
            this.ConnectToServer0();
            this.IDProcess_SZ = "";
        }

        /// <summary>
        /// A non-empty IDProcess makes GetProcess set SERVER0 to true, so this overload tries to
        /// connect to ServerZero at localhost:3578; an empty id behaves like the parameterless
        /// constructor.
        /// </summary>
        public CLS_PermisosBL(string IDProcess)
        {
            this.GetProcess(IDProcess);
            this.SetThread();
            this.ConnectToServer0();
            this.IDProcess_SZ = IDProcess;
        }

        /// <summary>
        /// Constructor CLS_PermisosBL
        /// </summary>
        /// <param name="_LorvavexProcess">proceso</param>
        /// <param name="IDProcess">idproceso</param>
        public CLS_PermisosBL(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            // Copies the given process instead of building the default one; a non-empty IDProcess
            // overrides its PROCESSID and turns SERVER0 on before ConnectToServer0 checks that
            // flag.
            this.SetProcess(_LorvavexProcess, IDProcess);
            this.SetThread();
            this.ConnectToServer0();
        }
        #endregion

        #region Process

        /// <summary>
        /// Crea intancia y se conecta a server0
        /// </summary>
        public virtual void ConnectToServer0()
        {
            try
            {
                // Without a process or with SERVER0 false, no client is created and S0Client stays
                // null, which the Disconnect guards in StopByError and Finish rely on.
                if (this.LorvavexProcess != null && this.LorvavexProcess.SERVER0)
                {
                    CLS_ServerZeroClient.Client_Info client_Info = new CLS_ServerZeroClient.Client_Info()
                    {
                        Id = LorvavexProcess.PROCESSID,
                        Module = LorvavexProcess.MODULE,
                        Name = LorvavexProcess.NAME,
                        Description = LorvavexProcess.DESCRIPTION
                    };
                    this.S0Client = new CLS_ServerZeroClient(client_Info);
                    // Both handlers are attached before Connect, so a connection status raised
                    // during Connect reaches Client_OnServerZeroConnection.
                    this.S0Client.OnServerZeroConnection += new CLS_ServerZeroClient.ServerConnectionHandler(Client_OnServerZeroConnection);
                    this.S0Client.OnResquest += new CLS_ServerZeroClient.ServerZeroRequestHandler(Client_OnResquest);
                    this.S0Client.Connect(this.LorvavexProcess.SERVER0IP, this.LorvavexProcess.SERVER0PORT, 1000);
                }
            }
            catch (Exception ex)
            {
                // The message is prefixed with the method name, and StopByError then fires
                // HIDELOADING and SHOWERROR through callback.
                this.AddError(string.Format("ConnectToServer0:{0}", ex.Message));
                this.StopByError();
            }

        }

        /// <summary>
        /// Obtiene process de base de datos
        /// </summary>
        public virtual void GetProcess(string IDProcess)
        {
            try
            {
                // The default is built only when no process is set yet, so an override of
                // LorvavexProcess or an earlier SetProcess keeps its own values.
                if (this.LorvavexProcess == null)
                {
                    CLS_LorvavexProcess_BAL oCLS_LorvavexProcess_BAL = new CLS_LorvavexProcess_BAL();

                    // For example, GetProcess("") gives PROCESSID
                    // "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB" and SERVER0 false, while
                    // GetProcess("abc") gives PROCESSID "abc" and SERVER0 true. FORM starts false
                    // in both cases, so the FORM-gated entry methods and the forwarding to
                    // OnCallback do nothing until SetWithForm(true) is called.
                    LorvavexProcess = new CLS_LorvavexProcess_Info()
                    {
                        Id = 1,
                        PROCESSID = string.IsNullOrEmpty(IDProcess) ? "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB" : IDProcess,
                        MODULE = "ListasNegras",
                        NAME = "Permisos envio Listas Negras",
                        DESCRIPTION = "Permisos envio Listas Negras",
                        ISAUTO = true,
                        SERVER0 = !string.IsNullOrEmpty(IDProcess) ? true : false,
                        FORM = false,
                        SERVER0IP = "localhost",
                        SERVER0PORT = 3578
                    };
                }
            }
            catch (Exception ex)
            {
                this.AddError(string.Format("GetProcess:{0}", ex.Message));
                this.StopByError();
            }
        }

        /// <summary>
        /// Asigna process de otro objeto
        /// </summary>
        /// <param name="_LorvavexProcess">process de otro objeto</param>
        /// <param name="IDProcess">id process</param>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            // Values are copied field by field into this instance's own object, so later
            // SetIsAuto, SetWithServer0 or SetWithForm calls change only this copy. A null source
            // leaves a freshly constructed CLS_LorvavexProcess_Info in place.
            if (LorvavexProcess == null) LorvavexProcess = new CLS_LorvavexProcess_Info();
            if (_LorvavexProcess != null)
            {
                LorvavexProcess.Id = _LorvavexProcess.Id;
                LorvavexProcess.PROCESSID = string.IsNullOrEmpty(IDProcess) ? _LorvavexProcess.PROCESSID : IDProcess;
                LorvavexProcess.MODULE = _LorvavexProcess.MODULE;
                LorvavexProcess.NAME = _LorvavexProcess.NAME;
                LorvavexProcess.DESCRIPTION = _LorvavexProcess.DESCRIPTION;
                LorvavexProcess.ISAUTO = _LorvavexProcess.ISAUTO;
                // For example, IDProcess "" keeps the source's SERVER0 value, while "abc" forces
                // it to true no matter what the source says.
                LorvavexProcess.SERVER0 = string.IsNullOrEmpty(IDProcess) ? _LorvavexProcess.SERVER0 : true;
                LorvavexProcess.FORM = _LorvavexProcess.FORM;
                LorvavexProcess.SERVER0IP = _LorvavexProcess.SERVER0IP;
                LorvavexProcess.SERVER0PORT = _LorvavexProcess.SERVER0PORT;
            }
        }

        /// <summary>
        /// Copies every field as it is, with no id override, and is not called by any constructor;
        /// SERVER0 changed this way takes effect only if ConnectToServer0 runs afterwards.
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
        /// Instacia hilo en segundo plano
        /// </summary>
        public virtual void SetThread()
        {
            // Background results arrive at Callback_GralCallBack. Calling SetThread again replaces
            // the callback object and subscribes the handler to the new one.
            this.callback = new CLS_BackgroundCallBack();
            this.callback.GralCallBack += new EventHandler<LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponse>(Callback_GralCallBack);
        }
        #endregion

        #region Metodos

        /// <summary>
        /// Asigna si el proceso es automatico o no
        /// </summary>
        /// <param name="_IsAuto">si es automatico</param>
        public virtual void SetIsAuto(bool _IsAuto)
        {
            if (this.LorvavexProcess != null)
            {
                this.LorvavexProcess.ISAUTO = _IsAuto;
            }
        }

        /// <summary>
        /// Asigna si el proceso tiene conexion con server0
        /// </summary>
        /// <param name="_Withserver0">si tiene server0</param>
        public virtual void SetWithServer0(bool _Withserver0)
        {
            // Only the flag changes here; the constructor has already run ConnectToServer0, so
            // turning SERVER0 on later does not connect unless ConnectToServer0 is called again.
            if (this.LorvavexProcess != null)
            {
                this.LorvavexProcess.SERVER0 = _Withserver0;
            }
        }

        /// <summary>
        /// Asigna si el proceso tiene formulario
        /// </summary>
        /// <param name="_WithForm">si tiene formulario</param>
        public virtual void SetWithForm(bool _WithForm)
        {
            // FORM gates every thread-starting entry method and the relay of results to
            // OnCallback, so with it false those calls do nothing.
            if (this.LorvavexProcess != null)
            {
                this.LorvavexProcess.FORM = _WithForm;
            }
        }

        /// <summary>
        /// Asigna un error
        /// </summary>
        /// <param name="_error">error</param>
        public virtual void AddError(string _error)
        {
            // Errors accumulate and nothing in this class clears the list, so a later SHOWERROR
            // repeats the messages recorded by earlier failures.
            if (ErrorList == null) ErrorList = new List<string>();
            ErrorList.Add(_error);
        }

        /// <summary>
        /// Detiene proceso por error
        /// </summary>
        public virtual void StopByError()
        {
            // Ensures string.Concat below has a list, which is empty if StopByError runs before
            // any AddError.
            if (ErrorList == null) ErrorList = new List<string>();

            // S0Client is only created when LorvavexProcess is non-null, so reading SERVER0 here
            // is guarded by the first check.
            if (this.S0Client != null && this.LorvavexProcess.SERVER0) this.S0Client.Disconnect();



            this.callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "HIDELOADING"
            });
            // Messages are joined with no separator: ["GetGroupLN:a", "GetUsersLN:b"] becomes
            // "GetGroupLN:aGetUsersLN:b".
            this.callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "SHOWERROR",
                MssgGral = string.Concat(ErrorList)
            });
        }

        /// <summary>
        /// Finaliza proceso
        /// </summary>
        /// <param name="_mssg">mensaje</param>
        public virtual void Finish(string _mssg)
        {
            // Ends the ServerZero session as well, so after a Finish the instance stays
            // disconnected unless ConnectToServer0 is called again; the message goes out as
            // SHOWMSSG after HIDELOADING.
            if (this.S0Client != null && this.LorvavexProcess.SERVER0) this.S0Client.Disconnect();

            this.callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "HIDELOADING"
            });
            this.callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "SHOWMSSG",
                MssgGral = _mssg
            });
        }

        /// <summary>
        /// Finaliza proceso
        /// </summary>
        public virtual void Finish()
        {
            if (this.S0Client != null && this.LorvavexProcess.SERVER0) this.S0Client.Disconnect();

            this.callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "HIDELOADING"
            });
        }

        /// <summary>
        /// Ejutar en hilo en segundo plano con valores predeterminados
        /// </summary>
        public virtual void GetDefaultValues()
        {
            if (this.LorvavexProcess != null)
            {
                // Each call starts a new Thread through callback.RunMethod; nothing here stops two
                // loads from running at once.
                if (this.LorvavexProcess.FORM) callback.RunMethod(new Thread(() => GetDefaultValuesLN()));
            }
        }

        /// <summary>
        /// Follows the same pattern as GetDefaultValues: a FORM-gated start of GetGroupsLN on a new
        /// Thread. GetUsers and GetJobs below start GetUsersLN and GetJobLN the same way.
        /// </summary>
        public virtual void GetGroups()
        {
            if (this.LorvavexProcess != null)
            {
                if (this.LorvavexProcess.FORM) callback.RunMethod(new Thread(() => GetGroupsLN()));
            }
        }

        public virtual void GetUsers()
        {
            if (this.LorvavexProcess != null)
            {
                if (this.LorvavexProcess.FORM) callback.RunMethod(new Thread(() => GetUsersLN()));
            }
        }

        public virtual void GetJobs()
        {
            if (this.LorvavexProcess != null)
            {
                if (this.LorvavexProcess.FORM) callback.RunMethod(new Thread(() => GetJobLN()));
            }
        }

        /// <summary>
        /// Guarda Usuario, Grupo o Puesto
        /// </summary>
        /// <param name="Envios">Detalle</param>
        public virtual void SaveUserOrGroupOrJob(CLS_EnviosConcentradoInfo Envios)
        {
            // Unlike the other entry methods, this one is not handed to RunMethod and runs on the
            // caller's thread, and it does not check FORM. The order is SHOWLOADING, then save,
            // then SAVE, then a reload of the send list as LOADONGRID.
            try
            {
                bool _result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Guardando nuevo registro.",
                    MssgGral = "Por favor espere..."
                });

                // Returns 0 both when the entry already exists (after a SHOWMSSG) and when the
                // helper fails; only the ref flag tells these cases apart.
                int _NivelSeguridad = SaveUserOrGroupOrJobLN( Envios, ref _result);

                // A bare exception is enough because the helper has already put its message in
                // ErrorList, and the catch turns that list into SHOWERROR through StopByError.
                if (!_result) throw new Exception();

                // SAVE still fires with IntValue 0 when the entry was a duplicate, because that
                // case leaves _result true.
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SAVE",
                    IntValue = _NivelSeguridad,
                });
        

                DataTable table = GetDefaultValuesLN(ref _result);
                if (!_result) throw new Exception();
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRID",
                    TableValue = table
                });
            }
            catch (Exception)
            {
                StopByError();
            }
            finally
            {
                // HIDELOADING is fired here even on the error path, where StopByError has already
                // fired one, so listeners must accept it twice.
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HIDELOADING"
                });
            }
        }

        /// <summary>
        /// Obtiene datos con valores predeterminados
        /// </summary>
        public virtual void GetDefaultValuesLN()
        {
            // Loads four tables in a fixed order: modules, sends, groups, then users. The first
            // failure stops the sequence, so grids filled by earlier steps stay as they were
            // loaded.
            try
            {
                bool bl = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Obteniendo lista de permisos de envio.",
                    MssgGral = "Por favor espere..."
                });
                DataTable table = GetModulesLN(ref bl);


                if (!bl) throw new Exception();
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRIDMODULE",
                    TableValue = table
                });

                DataTable table2 = GetDefaultValuesLN(ref bl);


                if (!bl) throw new Exception();
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRID",
                    TableValue = table2
                });

                DataTable table3 = GetGroupLN(ref bl);
                if (!bl) throw new Exception();
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRIDGROUPS",
                    TableValue = table3
                });

                DataTable table4 = GetUsersLN(ref bl);
                if (!bl) throw new Exception();
                // The user table goes out as HELPUSERS here, while the standalone GetUsersLN sends
                // it as LOADONGRIDUSERS, so the form can tell the two uses apart.
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HELPUSERS",
                    TableValue = table4
                });
            }
            catch (Exception)
            {
                StopByError();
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
        /// Obtienes grupos
        /// </summary>
        public virtual void GetGroupsLN()
        {
            // The connection opens inside the try block, so an exception from Open is handled by
            // the catch below.
            SqlConnection cn = new SqlConnection(ConnectionString);
            try
            {
                cn.Open();
                bool bl = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Obteniendo lista de grupos.",
                    MssgGral = "Por favor espere..."
                });
                // The helper runs its own query and does not receive cn; what the open connection
                // settles is whether the worker goes on past Open.
                DataTable table3 = GetGroupLN(ref bl);



                if (!bl) throw new Exception();
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRIDGROUPS",
                    TableValue = table3
                });
            }
            catch (Exception)
            {
                // The exception text is not recorded here, so a failure in Open shows only the
                // messages already in ErrorList. SqlConnection.Close may be called again, so the
                // second Close in finally is harmless.
                cn.Close();
                StopByError();
            }
            finally
            {
                cn.Close();
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HIDELOADING"
                });
            }
        }

        /// <summary>
        /// Obtiene usuarios
        /// </summary>
        public virtual void GetUsersLN()
        {
            // This parameterless worker shares its name with the ref-bool query overload further
            // down, which it calls to get the table.
            SqlConnection cn = new SqlConnection(ConnectionString);
            try
            {
                cn.Open();
                bool bl = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Obteniendo lista de usuarios.",
                    MssgGral = "Por favor espere..."
                });

                DataTable table = GetUsersLN(ref bl);


                if (!bl) throw new Exception();
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRIDUSERS",
                    TableValue = table
                });
            }
            catch (Exception)
            {
                cn.Close();
                StopByError();
            }
            finally
            {
                cn.Close();
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HIDELOADING"
                });
            }
        }

        /// <summary>
        /// Follows the same pattern as GetUsersLN, with GetJobsLN as the query and LOADONGRIDJOBS
        /// as the result tag.
        /// </summary>
        public virtual void GetJobLN()
        {
            SqlConnection cn = new SqlConnection(ConnectionString);
            try
            {
                cn.Open();
                bool bl = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Obteniendo lista de puestos.",
                    MssgGral = "Por favor espere..."
                });
                DataTable table = GetJobsLN(ref bl);


                if (!bl) throw new Exception();
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRIDJOBS",
                    TableValue = table
                });
            }
            catch (Exception)
            {
                cn.Close();
                StopByError();
            }
            finally
            {
                cn.Close();
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HIDELOADING"
                });
            }
        }

        /// <summary>
        /// Ejutar en hilo en segundo plano para el borrado de envios.
        /// </summary>
        /// <param name="TempGridCheckMarkSelection"></param>
        public virtual void DeleteSend(GridCheckBoxRowSelector TempGridCheckMarkSelection)
        {
            if (this.LorvavexProcess != null)
            {
                // The grid selector is captured by the lambda and read on the background thread by
                // DeleteSendLN.
                if (this.LorvavexProcess.FORM) callback.RunMethod(new Thread(() => DeleteSendLN(TempGridCheckMarkSelection)));
            }
        }


        /// <summary>
        /// Elimina envios
        /// </summary>
        /// <param name="TempGridCheckMarkSelection">lista de envios a eliminar</param>
        public virtual void DeleteSendLN(GridCheckBoxRowSelector TempGridCheckMarkSelection)
        {
            // The order is delete, reload the send list, then Finish. On success Finish fires
            // HIDELOADING and SHOWMSSG and ends the ServerZero session, and finally fires
            // HIDELOADING once more.
            try
            {
                bool _result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Eliminando registros.",
                    MssgGral = "Por favor espere..."
                });

                this.DeleteSendLN(TempGridCheckMarkSelection,ref _result);

                // A failure partway through the deletions leaves the rows already deleted in
                // place, with no reload, because control jumps to StopByError.
                if (!_result) throw new Exception();

                DataTable table = GetDefaultValuesLN(ref _result);
                if (!_result) throw new Exception();
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRID",
                    TableValue = table
                });

                this.Finish("Proceso finalizado correctamente");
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

        #endregion

        #region Logica de negocio

        /// <summary>
        /// Metodo para obtener los asignacion de premisos
        /// </summary>
        /// <returns>tabla de permisos</returns>
        public virtual DataTable GetDefaultValuesLN(ref bool _result)
        {
            // Shared contract of the query helpers: on success they return the table with _result
            // true; on failure they return null with _result false and add "<method>:<exception
            // message>" to ErrorList. They never call StopByError themselves, so the caller
            // decides how to stop.
            try
            {
                CLS_EnviosConcentradoBAL oCLS_EnviosConcentradoBAL = new CLS_EnviosConcentradoBAL();
                DataTable table = oCLS_EnviosConcentradoBAL.GetAllSend();
                _result = true;
                return table;
            }
            catch (Exception ex)
            {
                _result = false;
                this.AddError(string.Format("GetDefaultValuesLN:{0}", ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Same contract as GetDefaultValuesLN, backed by GetSatelite; the three helpers that
        /// follow differ only in the BAL call (GetAllGroup, GetAllUser, GetAllJobs) and in the
        /// error prefix.
        /// </summary>
        public virtual DataTable GetModulesLN(ref bool _result)
        {
            try
            {
                CLS_EnviosConcentradoBAL oCLS_EnviosConcentradoBAL = new CLS_EnviosConcentradoBAL();
                DataTable table = oCLS_EnviosConcentradoBAL.GetSatelite();
                _result = true;
                return table;
            }
            catch (Exception ex)
            {
                _result = false;
                this.AddError(string.Format("GetModulesLN:{0}", ex.Message));
                return null;
            }
        }

        public virtual DataTable GetGroupLN(ref bool _result)
        {
            try
            {
                CLS_EnviosConcentradoBAL oCLS_EnviosConcentradoBAL = new CLS_EnviosConcentradoBAL();
                DataTable table = oCLS_EnviosConcentradoBAL.GetAllGroup();
                _result = true;
                return table;
            }
            catch (Exception ex)
            {
                _result = false;
                this.AddError(string.Format("GetGroupLN:{0}", ex.Message));
                return null;
            }
        }

        public virtual DataTable GetUsersLN(ref bool _result)
        {
            try
            {
                CLS_EnviosConcentradoBAL oCLS_EnviosConcentradoBAL = new CLS_EnviosConcentradoBAL();
                DataTable table = oCLS_EnviosConcentradoBAL.GetAllUser();
                _result = true;
                return table;
            }
            catch (Exception ex)
            {
                _result = false;
                this.AddError(string.Format("GetUsersLN:{0}", ex.Message));
                return null;
            }
        }

        public virtual DataTable GetJobsLN(ref bool _result)
        {
            try
            {
                CLS_EnviosConcentradoBAL oCLS_EnviosConcentradoBAL = new CLS_EnviosConcentradoBAL();
                DataTable table = oCLS_EnviosConcentradoBAL.GetAllJobs();
                _result = true;
                return table;
            }
            catch (Exception ex)
            {
                _result = false;
                this.AddError(string.Format("GetJobsLN:{0}", ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Returns the value from Save, or 0 when nothing was saved. _result is false only when an
        /// exception occurs, so a detected duplicate still counts as success.
        /// </summary>
        public virtual int SaveUserOrGroupOrJobLN(CLS_EnviosConcentradoInfo EnviosInfo, ref bool _result)
        {
            try
            {
                int num = 0;
                CLS_EnviosConcentradoBAL oCLS_EnviosConcentradoBAL = new CLS_EnviosConcentradoBAL();

                // A true result from ValidateSend is treated as "already exists": the user is
                // shown "El <Type> <UserOrGroupOrJob> ya existe..." and Save is skipped.
                if (oCLS_EnviosConcentradoBAL.ValidateSend(EnviosInfo.Type, EnviosInfo.UserOrGroupOrJob, EnviosInfo.ModuleOrSatelite))
                {
                    this.callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWMSSG",
                        MssgGral = "El " + EnviosInfo.Type + " " + EnviosInfo.UserOrGroupOrJob + " ya existe..."
                    });
                }
                else
                {
                    // This return value goes to the form as IntValue in the SAVE event.
                    num = oCLS_EnviosConcentradoBAL.Save(EnviosInfo);
                }

                _result = true;
                return num;
            }
            catch (Exception ex)
            {
                _result = false;
                this.AddError(string.Format("SaveUserOrGroupOrJobLN:{0}", ex.Message));
                return 0;
            }
        }

        public virtual void DeleteSendLN(GridCheckBoxRowSelector TempGridCheckMarkSelection, ref bool _result)
        {
            try
            {
                CLS_EnviosConcentradoBAL oCLS_EnviosConcentradoBAL = new CLS_EnviosConcentradoBAL();
                // The rows are read by selection index. An exception on any row stops the loop,
                // leaves the deletions already made in place and skips ClearSelection.
                for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                {
                    // If a selected row is not a DataRowView, the as-cast yields null and the Row
                    // access throws, which the catch records. A non-numeric NUM_DOC makes
                    // Convert.ToInt32 throw in the same way.
                    string docto = (TempGridCheckMarkSelection.GetSelectedRow(i) as DataRowView).Row["NUM_DOC"].ToString();
                    if (!string.IsNullOrEmpty(docto))
                    {
                        oCLS_EnviosConcentradoBAL.Delete(Convert.ToInt32(docto));
                    }
                }
                // The selection is cleared only after every selected row has been processed, so on
                // failure the grid still shows what was selected.
                TempGridCheckMarkSelection.ClearSelection();
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                this.AddError(string.Format("DeleteSendLN:{0}", ex.Message));
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Eventos de los hilos en segundo plano
        /// </summary>
        public event CLS_PermisosBL.Callback OnCallback;

        /// <summary>
        /// A CONTROLARDESDEAQUI step is consumed here and never reaches the form. Every other step
        /// is relayed only when FORM is true.
        /// </summary>
        private void Callback_GralCallBack(object sender, LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponse e)
        {
            switch (e.Response.StepCustom)
            {
                case "CONTROLARDESDEAQUI":
                    return;
                default:
                    // OnCallback is raised with no null check, so a handler must be attached
                    // before FORM is set to true and any background step fires.
                    if ((this.LorvavexProcess != null ? this.LorvavexProcess.FORM : false)) this.OnCallback(this, e.Response);
                    break;

            }
        }

        /// <summary>
        /// Evento cone el que controla la conexion con server0
        /// </summary>
        /// <param name="e">Evento</param>
        public delegate void Callback(object sender, LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo e);

        private void Client_OnServerZeroConnection(CLS_ServerZeroClient.ConnectionStatus e)
        {
            // A failed connection is reported like any other error: the message is added, the
            // client is disconnected and SHOWERROR fires.
            if (!e.IsConnected)
            {
                this.AddError("No se pudo conectar con ServerZero");
                this.StopByError();
            }
        }

        private void Client_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {
            // The response carries the request's Id, so ServerZero can match the reply to its
            // request.
            CLS_ServerZeroClient.Response response = new CLS_ServerZeroClient.Response(e.Id);
            switch (e.ResquestType)
            {
                case CLS_ServerZeroClient.eRequestType.SteepStatus:
                    response.OK = true;
                    response.Description = this.NumeroPaso + ": " + this.DescripcionPaso;
                    response.Data = this.NumeroPaso;
                    break;
                // Start, Cancel and Close are only acknowledged with OK and a description; nothing
                // in this class starts, cancels or closes work in response.
                case CLS_ServerZeroClient.eRequestType.Start:
                    response.OK = true;
                    response.Description = "Proceso iniciado por ServerZero";
                    break;
                case CLS_ServerZeroClient.eRequestType.Cancel:
                    response.OK = true;
                    response.Description = "Proceso cancelado por ServerZero";
                    break;
                case CLS_ServerZeroClient.eRequestType.Close:
                    response.OK = true;
                    response.Description = "Cerrado por ServerZero";
                    break;
            }
            // A request type not listed above falls through with the response's default fields and
            // is still stamped and sent.
            response.ResponseDate = DateTime.UtcNow;
            this.S0Client.SendResponse(response);
        }
        #endregion
    }
}
