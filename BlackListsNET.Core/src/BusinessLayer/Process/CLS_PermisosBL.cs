/*
 * Loads, adds and deletes the black-list send permissions (per user, group or job and module) and
 * reports every step as string-tagged events through callback. The loaders and DeleteSend hand a
 * thread to callback.RunMethod only when LorvavexProcess.FORM is true. That thread runs an LN
 * method, which fires SHOWLOADING, reads or writes through CLS_EnviosConcentradoBAL, then fires a
 * load step, or StopByError on failure, and finally HIDELOADING. The out-result helpers record
 * failures in ErrorList and return a flag, and their callers turn a false flag into an exception
 * that reaches one catch. When SERVER0 is set, a ServerZero client is connected and answers status
 * requests with NumeroPaso and DescripcionPaso.
 */
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public class CLS_PermisosBL
    {
        #region [Atributos]

        /// <summary>
        /// Created by SetThread, which attaches Callback_GralCallBack to its GralCallBack event;
        /// every FireEvent and RunMethod in this class goes through it, so it must exist before any
        /// of them run.
        /// </summary>
        protected CLS_BackgroundCallBack callback;
        public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);
        /// <summary>
        /// Raised by Callback_GralCallBack with each step's info; subscribers switch on StepCustom
        /// values such as SHOWLOADING, LOADONGRID, SHOWMSSG or SHOWERROR.
        /// </summary>
        public event Callback OnCallback;

        #endregion [Atributos]

        #region [Propiedades]

        /// <summary>
        /// Read by nearly every method: FORM gates both the threaded loaders and the forwarding of
        /// events, and SERVER0 gates connecting to and disconnecting from ServerZero.
        /// </summary>
        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }
        /// <summary>
        /// Stays null unless ConnectToServer0 ran with SERVER0 true, which is why the disconnect
        /// paths test it first.
        /// </summary>
        public virtual CLS_ServerZeroClient S0Client { get; set; }
        /// <summary>
        /// Created lazily by AddError or StopByError; entries pile up until ResetError replaces the
        /// list, so a SHOWERROR message can include errors from earlier steps.
        /// </summary>
        public List<string> ErrorList { get; set; }
        /// <summary>
        /// Passes straight through to EnvioDAL; in this class it only feeds the SqlConnection
        /// objects built by the LN loaders.
        /// </summary>
        public string ConnectionString { get { return EnvioDAL.ConnectionString; } set { EnvioDAL.ConnectionString = value; } }
        public bool AutoSend { get; set; }


        #endregion [Propiedades]

        #region [BL]

        #region Constructores
        /// <summary>
        /// Field initializers run before any constructor body, so ConnectionString can be read or
        /// set from the start.
        /// </summary>
        private CLS_EnviosConcentradoDAL EnvioDAL = new CLS_EnviosConcentradoDAL();
        private bool HasError;

        /// <summary>
        /// The order matters. GetProcess fills LorvavexProcess, and SetThread creates callback
        /// before ConnectToServer0 runs, because a failed connection calls StopByError, which fires
        /// through callback. With an empty id the default process has SERVER0 false, so no
        /// connection is attempted.
        /// </summary>
        public CLS_PermisosBL()
        {
            GetProcess("");
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = "";
        }

        /// <summary>
        /// Holds the id given to the id-only constructor, or an empty string from the parameterless
        /// one; the three-argument constructor does not assign it.
        /// </summary>
        public string IDProcess_SZ;
        /// <summary>
        /// Both start empty, so a CheckProcess request reports ": " until a caller sets them; with
        /// NumeroPaso "3" and DescripcionPaso "Cargando" the response Description is "3: Cargando"
        /// and Data is "3".
        /// </summary>
        public string NumeroPaso = string.Empty;
        public string DescripcionPaso = string.Empty;
        public string ProcessName = string.Empty;

        /// <summary>
        /// LorvavexProcess is still null here, so GetProcess builds the defaults; a non-empty
        /// IDProcess turns SERVER0 on, so this constructor tries to connect to localhost:3578.
        /// </summary>
        public CLS_PermisosBL(string IDProcess)
        {
            GetProcess(IDProcess);
            SetThread();
            ConnectToServer0();
            IDProcess_SZ = IDProcess;
        }

        /// <summary>
        /// A non-empty IDProcess replaces the given PROCESSID and forces SERVER0 true; an empty one
        /// keeps both from _LorvavexProcess. A null _LorvavexProcess leaves only a newly
        /// constructed settings object.
        /// </summary>
        public CLS_PermisosBL(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            // SetProcess copies the fields into LorvavexProcess rather than keeping the caller's
            // instance, so later SetIsAuto or SetWithForm calls do not change the caller's object.
            SetProcess(_LorvavexProcess, IDProcess);
            SetThread();
            ConnectToServer0();
        }

        #endregion Constructores

        #region [Functions]

        #region Server0

        /// <summary>
        /// Does nothing unless SERVER0 is true. It builds the client identity from the process
        /// settings and attaches the connection and request handlers before calling Connect, so the
        /// connection result reaches Client_OnServerZeroConnection. It then connects to
        /// SERVER0IP:SERVER0PORT, passing 1000 as the last argument. An exception is recorded with
        /// a "ConnectToServer0:" prefix and ends the run through StopByError.
        /// </summary>
        public virtual void ConnectToServer0()
        {
            try
            {
                if (LorvavexProcess != null && LorvavexProcess.SERVER0)
                {
                    CLS_ServerZeroClient.Client_Info info = new CLS_ServerZeroClient.Client_Info
                    {
                        Id = LorvavexProcess.PROCESSID,
                        Module = LorvavexProcess.MODULE,
                        Name = LorvavexProcess.NAME,
                        Description = LorvavexProcess.DESCRIPTION
                    };
                    S0Client = new CLS_ServerZeroClient(info);
                    S0Client.OnServerZeroConnection += new CLS_ServerZeroClient.ServerConnectionHandler(Client_OnServerZeroConnection);
                    S0Client.OnResquest += new CLS_ServerZeroClient.ServerZeroRequestHandler(Client_OnResquest);
                    S0Client.Connect(LorvavexProcess.SERVER0IP, LorvavexProcess.SERVER0PORT, 1000);
                }
            }
            catch (Exception ex)
            {
                AddError(string.Format("ConnectToServer0:{0}", ex.Message));
                StopByError();
            }
        }

        #endregion Server0

        #region "Functions BL"

        /// <summary>
        /// Fills defaults only while no settings exist, so it changes nothing after SetProcess. An
        /// empty or null IDProcess keeps the built-in PROCESSID with SERVER0 false; any other id
        /// becomes PROCESSID and turns SERVER0 on. For example, GetProcess("abc") gives PROCESSID
        /// "abc", SERVER0 true and server localhost:3578. FORM starts false, so loaders and event
        /// forwarding stay off until SetWithForm(true).
        /// </summary>
        public virtual void GetProcess(string IDProcess)
        {
            #region "Segun el modulo y codigo"

            try
            {
                if (LorvavexProcess == null)
                {
                    CLS_LorvavexProcess_BAL BAL = new CLS_LorvavexProcess_BAL();
                    LorvavexProcess = new CLS_LorvavexProcess_Info()
                    {
                        Id = 1,
                        PROCESSID = string.IsNullOrEmpty(IDProcess) ? "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB" : IDProcess,
                        MODULE = "ListasNegras",
                        NAME = "Permisos envio Listas Negras",
                        DESCRIPTION = "Permisos envio Listas Negras",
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
            #endregion

        }

        /// <summary>
        /// Copies field by field onto LorvavexProcess, creating it if needed; a null source copies
        /// nothing. Example: source PROCESSID "p1" with SERVER0 false and IDProcess "p2" give
        /// PROCESSID "p2" and SERVER0 true.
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
        /// Same copy without the id override: every field, SERVER0 included, comes from the source
        /// as is. ConnectToServer0 runs only from the constructors, so new server settings set here
        /// take effect only if it is called again.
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
        /// Each call creates a fresh callback and attaches the relay handler to it; later events go
        /// through the newest instance only.
        /// </summary>
        public virtual void SetThread()
        {
            callback = new CLS_BackgroundCallBack();

            callback.GralCallBack += new EventHandler<CLS_BackgroundResponse>(Callback_GralCallBack);
        }

        /// <summary>
        /// This and the next two setters do nothing while LorvavexProcess is null.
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

        /// <summary>
        /// FORM must be true both for the loaders to start their threads and for
        /// Callback_GralCallBack to forward events; with it false the public loaders only call
        /// ResetError.
        /// </summary>
        public virtual void SetWithForm(bool _WithForm)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.FORM = _WithForm;
            }
        }

        /// <summary>
        /// Entries are appended in call order and never deduplicated; callers prefix them with
        /// their method name, as in "GetGroupLN:message".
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
        /// Disconnects from ServerZero if connected, then fires HIDELOADING and SHOWERROR. MssgGral
        /// joins every entry since the last ResetError with no separator, so "GetGroupLN:a" and
        /// "GetUsersLN:b" become "GetGroupLN:aGetUsersLN:b". The list is not cleared here.
        /// </summary>
        public virtual void StopByError()
        {
            // Creating an empty list makes SHOWERROR carry an empty message instead of passing
            // null to string.Concat, which would throw.
            if (ErrorList == null)
            {
                ErrorList = new List<string>();
            }

            #region Server0

            // This reads LorvavexProcess.SERVER0 without a null check. S0Client is only set inside
            // ConnectToServer0, after LorvavexProcess was checked to be non-null.
            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }

            #endregion Server0

            #region "Fire Event"

            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWERROR", MssgGral = string.Concat(ErrorList) });

            #endregion "Fire Event"
        }

        /// <summary>
        /// Ends a run successfully: disconnects from ServerZero like StopByError, then fires
        /// HIDELOADING and shows _mssg as a SHOWMSSG step.
        /// </summary>
        public virtual void Finish(string _mssg)
        {
            #region Server0

            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }

            #endregion Server0

            #region "Fire Event"

            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWMSSG", MssgGral = _mssg });

            #endregion "Fire Event"
        }

        /// <summary>
        /// Same as Finish(string) without the message event.
        /// </summary>
        public virtual void Finish()
        {
            #region Server0

            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }

            #endregion Server0

            #region "Fire Event"

            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });

            #endregion "Fire Event"
        }

        /// <summary>
        /// Replaces the list with a new empty one rather than clearing it; HasError is reset only
        /// when there were entries.
        /// </summary>
        public virtual void ResetError()
        {
            if (ErrorList != null && ErrorList.Count > 0)
            {
                ErrorList = new List<string>();
                HasError = false;
            }
        }

        /// <summary>
        /// ResetError runs on the caller's thread once RunMethod returns, whether or not a thread
        /// was started.
        /// </summary>
        public virtual void GetDefaultValues()
        {
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {
                // The work runs in GetDefaultValuesLN on the thread given to callback.RunMethod;
                // its events reach subscribers through OnCallback.
                callback.RunMethod(new Thread(
                    delegate ()
                    {
                        GetDefaultValuesLN();
                    }
                    ));
            }

            ResetError();
        }

        /// <summary>
        /// Same pattern as GetDefaultValues, running GetGroupsLN for the group list.
        /// </summary>
        public virtual void GetGroups()
        {
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {
                callback.RunMethod(new Thread(
                    delegate ()
                    {
                        GetGroupsLN();
                    }
                    ));
            }

            ResetError();
        }

        /// <summary>
        /// Same pattern, running GetUsersLN, which sends the users as LOADONGRIDUSERS.
        /// </summary>
        public virtual void GetUsers()
        {
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {
                callback.RunMethod(new Thread(
                    delegate ()
                    {
                        GetUsersLN();
                    }
                    ));
            }

            ResetError();
        }

        /// <summary>
        /// Same pattern, running GetJobLN for the job list.
        /// </summary>
        public virtual void GetJobs()
        {
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {
                callback.RunMethod(new Thread(
                    delegate ()
                    {
                        GetJobLN();
                    }
                    ));
            }

            ResetError();
        }

        /// <summary>
        /// The selector is captured by the delegate and read on the worker thread, where
        /// DeleteSendLN walks and then clears its selection.
        /// </summary>
        public virtual void DeleteSend(GridCheckBoxRowSelector TempGridCheckMarkSelection)
        {
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {
                callback.RunMethod(new Thread(
                    delegate ()
                    {
                        DeleteSendLN(TempGridCheckMarkSelection);
                    }
                    ));
            }

            ResetError();
        }

        /// <summary>
        /// Runs on the caller's thread, not through RunMethod, and does its work whatever FORM is;
        /// only event forwarding depends on FORM. Steps: SHOWLOADING, save, SAVE with the returned
        /// id, reload of all sends as LOADONGRID, and HIDELOADING from finally. A duplicate is not
        /// a failure: the helper returns 0 with result true, so SAVE fires with IntValue 0 after
        /// the SHOWMSSG notice.
        /// </summary>
        public virtual void SaveUserOrGroupOrJob(CLS_EnviosConcentradoInfo Envios)
        {
            try
            {
                bool result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Guardando nuevo registro.", MssgGral = "Por favor espere..." });
                int Consecutiveid = SaveUserOrGroupOrJobLN(Envios, out result);
                // The bare exception only jumps to the catch; the helper has already put the real
                // message in ErrorList.
                if (!result) { throw new Exception(); }
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SAVE", IntValue = Consecutiveid });

                DataTable tb = GetDefaultValuesLN(out result);
                if (!result) { throw new Exception(); }
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRID", TableValue = tb });
            }
            catch (Exception)
            {
                // StopByError fires HIDELOADING itself, and finally fires it again, so subscribers
                // see it twice on failure.
                StopByError();
            }
            finally
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            }
        }

        #endregion "Functions BL"

        #region "FUNCIONES NEGOCIO"

        /// <summary>
        /// Loads four tables in a fixed order and fires each as soon as it arrives: modules as
        /// LOADONGRIDMODULE, all sends as LOADONGRID, groups as LOADONGRIDGROUPS and users as
        /// HELPUSERS. The first failure stops the chain, so grids already sent stay filled and
        /// later ones are never sent.
        /// </summary>
        public virtual void GetDefaultValuesLN()
        {
            try
            {
                bool result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo lista de permisos de envio.", MssgGral = "Por favor espere..." });
                DataTable tbModules = GetModulesLN(out result);
                // Each false flag turns into an exception here so that every failure goes through
                // the single StopByError in the catch.
                if (!result) { throw new Exception(); }
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDMODULE", TableValue = tbModules });
                DataTable tb = GetDefaultValuesLN(out result);
                if (!result) { throw new Exception(); }
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRID", TableValue = tb });
                DataTable tbGroup = GetGroupLN(out result);
                if (!result) { throw new Exception(); }
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDGROUPS", TableValue = tbGroup });
                DataTable tbUsers = GetUsersLN(out result);
                if (!result) { throw new Exception(); }
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HELPUSERS", TableValue = tbUsers });
            }
            catch (Exception)
            {
                StopByError();
            }
            finally
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            }
        }

        /// <summary>
        /// The data is read through CLS_EnviosConcentradoBAL, not through Conn, which stays closed.
        /// </summary>
        public virtual void GetGroupsLN()
        {
            SqlConnection Conn = new SqlConnection(ConnectionString);
            try
            {
                bool result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo lista de grupos.", MssgGral = "Por favor espere..." });
                DataTable tbGroup = GetGroupLN(out result);
                if (!result) { throw new Exception(); }
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDGROUPS", TableValue = tbGroup });
            }
            catch (Exception)
            {
                Conn.Close();
                StopByError();
            }
            finally
            {
                Conn.Close();
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            }
        }

        /// <summary>
        /// Wraps the out-result overload of the same name; here users are sent as LOADONGRIDUSERS.
        /// Conn is closed but never opened, as in GetGroupsLN.
        /// </summary>
        public virtual void GetUsersLN()
        {
            SqlConnection Conn = new SqlConnection(ConnectionString);
            try
            {
                bool result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo lista de usuarios.", MssgGral = "Por favor espere..." });
                DataTable tbUsers = GetUsersLN(out result);
                if (!result) { throw new Exception(); }
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDUSERS", TableValue = tbUsers });
            }
            catch (Exception)
            {
                Conn.Close();
                StopByError();
            }
            finally
            {
                Conn.Close();
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            }
        }

        /// <summary>
        /// Fires LOADONGRIDJOBS with the table from GetJobsLN(out); Conn is only closed, never
        /// opened.
        /// </summary>
        public virtual void GetJobLN()
        {
            SqlConnection Conn = new SqlConnection(ConnectionString);
            try
            {
                bool result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo lista de puestos.", MssgGral = "Por favor espere..." });
                DataTable tbJobs = GetJobsLN(out result);
                if (!result) { throw new Exception(); }
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDJOBS", TableValue = tbJobs });
            }
            catch (Exception)
            {
                Conn.Close();
                StopByError();
            }
            finally
            {
                Conn.Close();
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            }
        }

        /// <summary>
        /// Deletes, reloads all sends as LOADONGRID, then calls Finish with a success message. A
        /// failure in either step skips Finish and goes to StopByError.
        /// </summary>
        public virtual void DeleteSendLN(GridCheckBoxRowSelector TempGridCheckMarkSelection)
        {
            try
            {
                bool result = true;
                //Proceso de eliminar
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Eliminando registros.", MssgGral = "Por favor espere..." });

                // Overload resolution picks the out-parameter version, so this is not a recursive
                // call.
                DeleteSendLN(TempGridCheckMarkSelection, out result);
                if (!result) { throw new Exception(); }

                DataTable tb = GetDefaultValuesLN(out result);
                if (!result) { throw new Exception(); }
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRID", TableValue = tb });

                Finish("Proceso finalizado correctamente");
            }
            catch (Exception)
            {
                StopByError();
            }
            finally
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            }
        }

        #endregion "FUNCIONES NEGOCIO"

        #region "FUNCIONES LOGIC"

        /// <summary>
        /// The five read helpers share this shape: a new CLS_EnviosConcentradoBAL per call, then
        /// either true with the table or false with null and a "Method:message" entry in ErrorList.
        /// They report failure through the flag rather than by throwing, and fire no events.
        /// </summary>
        public virtual DataTable GetDefaultValuesLN(out bool _result)
        {
            try
            {
                CLS_EnviosConcentradoBAL BAL = new CLS_EnviosConcentradoBAL();
                DataTable tb = BAL.GetAllSend();
                _result = true;
                return tb;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("GetDefaultValuesLN:{0}", ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Source of the module list that GetDefaultValuesLN sends as LOADONGRIDMODULE.
        /// </summary>
        public virtual DataTable GetModulesLN(out bool _result)
        {
            try
            {
                CLS_EnviosConcentradoBAL BAL = new CLS_EnviosConcentradoBAL();
                DataTable tb = BAL.GetSatelite();
                _result = true;
                return tb;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("GetModulesLN:{0}", ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Source of the group table, used both by the full load and by GetGroupsLN.
        /// </summary>
        public virtual DataTable GetGroupLN(out bool _result)
        {
            try
            {
                CLS_EnviosConcentradoBAL BAL = new CLS_EnviosConcentradoBAL();
                DataTable tb = BAL.GetAllGroup();
                _result = true;
                return tb;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("GetGroupLN:{0}", ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Source of the user table, sent as HELPUSERS in the full load and as LOADONGRIDUSERS on
        /// its own.
        /// </summary>
        public virtual DataTable GetUsersLN(out bool _result)
        {
            try
            {
                CLS_EnviosConcentradoBAL BAL = new CLS_EnviosConcentradoBAL();
                DataTable tb = BAL.GetAllUser();
                _result = true;
                return tb;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("GetUsersLN:{0}", ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Source of the job table sent as LOADONGRIDJOBS.
        /// </summary>
        public virtual DataTable GetJobsLN(out bool _result)
        {
            try
            {
                CLS_EnviosConcentradoBAL BAL = new CLS_EnviosConcentradoBAL();
                DataTable tb = BAL.GetAllJobs();
                _result = true;
                return tb;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("GetJobsLN:{0}", ex.Message));
                return null;
            }
        }
        #endregion "FUNCIONES LOGIC"

        #region "Functions DAL"
        /// <summary>
        /// Checks for an entry with the same Type, UserOrGroupOrJob and ModuleOrSatelite before
        /// saving. If one exists, it fires a SHOWMSSG notice, saves nothing and returns 0 with
        /// _result true; otherwise it returns what BAL.Save returns. For Type T and name N the
        /// notice reads "El T N ya existe...". A null EnviosInfo is caught and gives false and 0.
        /// </summary>
        public virtual int SaveUserOrGroupOrJobLN(CLS_EnviosConcentradoInfo EnviosInfo, out bool _result)
        {
            try
            {
                CLS_EnviosConcentradoBAL BAL = new CLS_EnviosConcentradoBAL();
                int Consecutive = 0;
                if (BAL.ValidateSend(EnviosInfo.Type, EnviosInfo.UserOrGroupOrJob, EnviosInfo.ModuleOrSatelite))
                {
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWMSSG", MssgGral = "El " + EnviosInfo.Type + " " + EnviosInfo.UserOrGroupOrJob + " ya existe..." });
                }
                else
                {
                    Consecutive =  BAL.Save(EnviosInfo);
                }
                _result = true;
                return Consecutive;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("SaveUserOrGroupOrJobLN:{0}", ex.Message));
                return 0;
            }
        }

        /// <summary>
        /// Walks the selected rows by index and deletes each by its NUM_DOC value converted to int,
        /// so NUM_DOC "42" deletes record 42. A DBNull or empty NUM_DOC turns into an empty string
        /// and is skipped. A non-numeric value throws in Convert.ToInt32, which stops the loop with
        /// earlier deletes already done. A selected item that is not a DataRowView makes the cast
        /// null and the Row access throws.
        /// </summary>
        public virtual void DeleteSendLN(GridCheckBoxRowSelector TempGridCheckMarkSelection, out bool _result)
        {
            try
            {
                CLS_EnviosConcentradoBAL BAL = new CLS_EnviosConcentradoBAL();
                for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                {
                    var row = (TempGridCheckMarkSelection.GetSelectedRow(i) as DataRowView).Row;
                    var cm_num_doc = row["NUM_DOC"].ToString();
                    if (!string.IsNullOrEmpty(cm_num_doc))
                    {
                        BAL.Delete(Convert.ToInt32(cm_num_doc));
                    }
                }
                // Reached only after every delete succeeded, so a failure leaves the selection as
                // it was.
                TempGridCheckMarkSelection.ClearSelection();
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("DeleteSendLN:{0}", ex.Message));
            }
        }

        #endregion "Functions DAL"

        #endregion [Functions]

        #endregion [BL]

        #region [Events]

        /// <summary>
        /// Steps tagged CONTROLARDESDEAQUI are dropped; all others are forwarded only when FORM is
        /// true, so with FORM false nothing reaches subscribers, SHOWERROR included.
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
        /// A failed connection is recorded as an error and ends the run through StopByError, which
        /// skips Disconnect only while S0Client is null.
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
        /// Answers each request with a response carrying the request's Id and a UTC timestamp.
        /// CheckProcess returns the current step from NumeroPaso and DescripcionPaso. StartProcess,
        /// StopProcess and Close are acknowledged with OK and a text only. Any other request type
        /// keeps the Response constructor's OK and Description but is still sent.
        /// </summary>
        private void Client_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {
            CLS_ServerZeroClient.Response oResponse = new CLS_ServerZeroClient.Response(e.Id);
            switch (e.ResquestType)
            {
                case CLS_ServerZeroClient.eRequestType.CheckProcess:
                    oResponse.OK = true;
                    oResponse.Description = NumeroPaso + ": " + DescripcionPaso;
                    oResponse.Data = NumeroPaso;
                    break;

                case CLS_ServerZeroClient.eRequestType.StartProcess:
                    oResponse.OK = true;
                    oResponse.Description = "Proceso iniciado por ServerZero";
                    break;

                case CLS_ServerZeroClient.eRequestType.StopProcess:
                    oResponse.OK = true;
                    oResponse.Description = "Proceso cancelado por ServerZero";
                    break;

                case CLS_ServerZeroClient.eRequestType.Close:
                    oResponse.OK = true;
                    oResponse.Description = "Cerrado por ServerZero";
                    break;
            }
            oResponse.ResponseDate = DateTime.UtcNow;
            S0Client.SendResponse(oResponse);
        }

        #endregion [Events]
    }
}
