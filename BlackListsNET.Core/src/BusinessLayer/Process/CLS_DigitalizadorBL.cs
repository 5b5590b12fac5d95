/*
 * Lists, attaches, deletes and exports digitized documents for one RFC, reporting each stage to a
 * form through background callback events. A constructor fills the process settings, creates the
 * callback through SetThread and then may connect to ServerZero; SetThread must come before
 * ConnectToServer0 because the connection's error path fires events through callback. Callers set
 * RFC, Origen and Articulo, then call Start, which resolves the book and document ids into private
 * fields. StartAttach and StartDelete reuse those ids. NumeroPaso and DescripcionPaso track the
 * current stage so the ServerZero status handler can report it.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Digitalizador;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Digitalizador;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using CONTROLES = LORVAVEX.MINETRA.WinForms.Common;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public class CLS_DigitalizadorBL
    {
        /// <summary>
        /// Signature of OnCallback; its argument is the Response taken from each background event
        /// that Callback_GralCallBack lets through.
        /// </summary>
        public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);

        /// <summary>
        /// Raised only in FORM mode and never for the CONTROLARDESDEAQUI step; every other fired
        /// step such as SHOWLOADING, LOADONGRID or SHOWERROR reaches the form here.
        /// </summary>
        public event Callback OnCallback;

        #region >>> Propiedades <<<

        /// <summary>
        /// Created by SetThread; every FireEvent and RunMethod call goes through it, so it must
        /// exist before any step or error path runs.
        /// </summary>
        protected CLS_BackgroundCallBack callback;

        /// <summary>
        /// Set only by GetClientOrSupplierData and read by GetListaDocumentos and AddDocument. It
        /// starts at 0 and keeps its last value when the lookup finds nothing.
        /// </summary>
        private int DocId;
        /// <summary>
        /// Same life cycle as DocId: filled from the book of the matched supplier or client, and
        /// otherwise left as it was.
        /// </summary>
        private int BookId;

        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }

        public virtual CLS_ServerZeroClient S0Client { get; set; }

        /// <summary>
        /// Created lazily by AddError or StopByError. Messages pile up until ResetError replaces
        /// the list.
        /// </summary>
        public List<string> ErrorList { get; set; }

        public CLS_BitacoraControl_LN_Info BitacoraInfo { get; set; }
        /// <summary>
        /// Set by AddError and by the catch blocks of the step methods; the finally blocks read it
        /// to choose StopByError over Finish.
        /// </summary>
        public virtual bool HasError { get; set; }

        /// <summary>
        /// Filled only by Start when not in FORM mode, as ten pipe-separated fields, for example
        /// "1|true|OK|||||||" on success.
        /// </summary>
        public string strResult { get; set; }

        /// <summary>
        /// Chooses the supplier lookup when it equals Proveedores; any other value takes the client
        /// lookup.
        /// </summary>
        public CLS_Enums_Info.OriginType Origen { get; set; }
        public string RFC { get; set; }
        public CLS_Enums_Info.ArticleType Articulo { get; set; }

        /// <summary>
        /// Stage number of the running operation, returned to ServerZero as Data and as the prefix
        /// of Description in the status reply.
        /// </summary>
        public string NumeroPaso = string.Empty;
        public string DescripcionPaso = string.Empty;
        public string ProcessName = string.Empty;

        #endregion

        #region >>> Constructores <<<

        public CLS_DigitalizadorBL()
        {
            // With an empty id GetProcess builds defaults with SERVER0 off, so ConnectToServer0
            // makes no connection.
            GetProcess(string.Empty);
            SetThread();
            ConnectToServer0();
        }

        public CLS_DigitalizadorBL(string IDProcess)
        {
            // A non-empty id becomes PROCESSID and turns SERVER0 on, so this constructor connects
            // to ServerZero.
            GetProcess(IDProcess);
            SetThread();
            ConnectToServer0();
        }

        public CLS_DigitalizadorBL(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            // The id, when not empty, overrides the copied PROCESSID and turns on SERVER0.
            SetProcess(_LorvavexProcess, IDProcess);
            SetThread();
            ConnectToServer0();
        }

        public CLS_DigitalizadorBL(CLS_LorvavexProcess_Info _LorvavexProcess)
        {
            // Copies every setting unchanged. A null argument leaves a new, unfilled settings
            // object.
            SetProcess(_LorvavexProcess);
            SetThread();
            ConnectToServer0();
        }

        #endregion

        #region >>> Administración de Proceso <<<

        /// <summary>
        /// Does nothing unless SERVER0 is set. Handlers are attached before Connect, so any status
        /// or request raised once Connect runs is handled.
        /// </summary>
        public virtual void ConnectToServer0()
        {
            try
            {
                if (LorvavexProcess != null && LorvavexProcess.SERVER0)
                {
                    CLS_ServerZeroClient.Client_Info ClienteInfo = new CLS_ServerZeroClient.Client_Info
                    {
                        Id = LorvavexProcess.PROCESSID,
                        Module = LorvavexProcess.MODULE,
                        Name = LorvavexProcess.NAME,
                        Description = LorvavexProcess.DESCRIPTION
                    };

                    S0Client = new CLS_ServerZeroClient(ClienteInfo);
                    S0Client.OnServerZeroConnection += Client_OnServerZeroConnection;
#pragma warning disable CS0618 // El tipo o el miembro están obsoletos
                    S0Client.OnResquest += Client_OnResquest;
#pragma warning restore CS0618 // El tipo o el miembro están obsoletos
                    // Address and port come from the process settings. A failed connection either
                    // throws into the catch below or is reported later through
                    // Client_OnServerZeroConnection.
                    S0Client.Connect(LorvavexProcess.SERVER0IP, LorvavexProcess.SERVER0PORT, 1000);
                }
            }
            catch (Exception Ex)
            {
                // Records the failure and fires HIDELOADING and SHOWERROR, which relies on
                // SetThread having run first.
                AddError(string.Format("ConnectToServer0:{0}", Ex.Message));
                StopByError();
            }

        }

        /// <summary>
        /// Builds default settings only when none exist yet. FORM is false in the defaults, so
        /// Start runs inline unless SetWithForm changes it.
        /// </summary>
        public virtual void GetProcess(string IDProcess)
        {
            try
            {
                if (LorvavexProcess == null)
                {
                    CLS_LorvavexProcess_BAL LorvavexProcessBAL = new CLS_LorvavexProcess_BAL();

                    LorvavexProcess = new CLS_LorvavexProcess_Info
                    {
                        Id = 1,
                        PROCESSID = string.IsNullOrEmpty(IDProcess) ? "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB" : IDProcess,
                        MODULE = "ListasNegras",
                        NAME = "DigitalizadorListasNegras",
                        DESCRIPTION = "Digitaliza documentos relacionados a Listas Negras.",
                        ISAUTO = true,
                        SERVER0 = string.IsNullOrEmpty(IDProcess) ? false : true,
                        FORM = false,
                        SERVER0IP = "localhost",
                        SERVER0PORT = 3578,
                    };
                }
            }
            catch (Exception Ex)
            {
                AddError(string.Format("GetProcess:{0}", Ex.Message));
                StopByError();
            }
        }

        /// <summary>
        /// A non-empty IDProcess overrides the copied PROCESSID and forces SERVER0 on. An empty one
        /// keeps both values from _LorvavexProcess. Fields are copied one by one into the existing
        /// instance, never shared by reference.
        /// </summary>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess, string IDProcess)
        {
            // Creates the target first so the copy below always has an object to fill.
            if (LorvavexProcess == null)
            {
                LorvavexProcess = new CLS_LorvavexProcess_Info();
            }

            // With a null source nothing is copied and the fresh instance from above stays as it
            // is.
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
        /// Plain field-by-field copy with no override; each field is assigned into the existing
        /// LorvavexProcess.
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

        #endregion

        #region >>> Administración Thread <<<

        public virtual void SetThread()
        {
            // Every call makes a new callback object and subscribes Callback_GralCallBack to it;
            // events from an earlier instance are no longer fired by this class.
            callback = new CLS_BackgroundCallBack();
            callback.GralCallBack += Callback_GralCallBack;
        }

        /// <summary>
        /// Only changes the stored flag; nothing in this class reads ISAUTO.
        /// </summary>
        public virtual void SetIsAuto(bool _IsAuto)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.ISAUTO = _IsAuto;
            }
        }

        /// <summary>
        /// Changing this after construction neither connects nor disconnects. It only decides
        /// whether StopByError and Finish call Disconnect.
        /// </summary>
        public virtual void SetWithServer0(bool _Withserver0)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.SERVER0 = _Withserver0;
            }
        }

        /// <summary>
        /// Decides both whether the Start methods run their work on a thread and whether
        /// Callback_GralCallBack forwards events to OnCallback.
        /// </summary>
        public virtual void SetWithForm(bool _WithForm)
        {
            if (LorvavexProcess != null)
            {
                LorvavexProcess.FORM = _WithForm;
            }
        }

        #endregion

        #region >>> Administracion de Errores <<<

        /// <summary>
        /// The list is created on the first error; each call appends, so duplicate messages are
        /// kept.
        /// </summary>
        public virtual void AddError(string _error)
        {
            if (ErrorList == null)
            {
                ErrorList = new List<string>();
            }

            ErrorList.Add(_error);
            HasError = true;
        }

        /// <summary>
        /// Ends a failed run: disconnects from ServerZero when connected, hides the loading view,
        /// then shows the errors.
        /// </summary>
        public virtual void StopByError()
        {
            if (ErrorList == null)
            {
                ErrorList = new List<string>();
            }

            // LorvavexProcess is dereferenced here, so it must be set whenever S0Client exists;
            // ConnectToServer0 only creates S0Client when it is.
            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }

            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            // Messages are joined with no separator, so ["A:x", "B:y"] shows as "A:xB:y". An empty
            // list gives an empty message.
            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWERROR", MssgGral = string.Join(string.Empty, ErrorList) });
        }

        /// <summary>
        /// Same shutdown as StopByError but ends with SHOWMSSG and the given text instead of the
        /// error list.
        /// </summary>
        public virtual void Finish(string _mssg)
        {
            if (S0Client != null && LorvavexProcess.SERVER0)
            {
                S0Client.Disconnect();
            }

            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWMSSG", MssgGral = _mssg});
        }

        /// <summary>
        /// HasError is cleared only together with a non-empty list; if HasError is true while the
        /// list is null or empty, it stays true.
        /// </summary>
        public virtual void ResetError()
        {
            if ((ErrorList != null) && (ErrorList.Count > 0))
            {
                ErrorList = new List<string>();
                HasError = false;
            }
        }

        #endregion

        #region >>> Proceso General <<<
        /// <summary>
        /// Runs DigitalizacionLN on a background thread when FORM is set, otherwise inline on the
        /// caller's thread. Nothing happens when LorvavexProcess is null.
        /// </summary>
        public virtual void Start()
        {
            // A null LorvavexProcess skips the work but still reaches ResetError.
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    // The lambda runs DigitalizacionLN on the thread handed to RunMethod, and the
                    // call returns to the caller right away.
                    callback.RunMethod(new Thread(() =>
                    {
                        DigitalizacionLN();
                    }));
                }
                else
                {
                    // Inline mode: DigitalizacionLN has finished before strResult is built, so
                    // HasError and ErrorList reflect this run.
                    DigitalizacionLN();
                    // The first field is always 1. The second is "false" on error, and the third
                    // is the joined errors or "OK".
                    strResult = string.Format("{0}|{1}|{2}|||||||", 1, (HasError) ? "false" : "true", (HasError) ? string.Join(string.Empty, ErrorList) : "OK");
                }
            }

            // Runs after strResult is built in inline mode, so the result string keeps the
            // messages that this clears.
            ResetError();
        }

        /// <summary>
        /// Deletes the rows checked in the grid and reloads the list, choosing thread or inline the
        /// same way Start does.
        /// </summary>
        public virtual void StartDelete(CONTROLES.GridCheckBoxRowSelector TempGridCheckMark)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() =>
                    {
                        DeleteDocument(TempGridCheckMark);
                    }));
                }
                else
                {
                    DeleteDocument(TempGridCheckMark);
                }
            }


            ResetError();
        }

        /// <summary>
        /// Attaches the file to the RFC and reloads the list, on a thread in FORM mode.
        /// </summary>
        public virtual void StartAttach(string FilePath, string Descripcion, string Observaciones)
        {
            // Only a null LorvavexProcess skips the work; ResetError still runs.
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() =>
                    {
                        AttachDocument(FilePath, Descripcion, Observaciones);
                    }));
                }
                else
                {
                    AttachDocument(FilePath, Descripcion, Observaciones);
                }
            }

            ResetError();
        }

        /// <summary>
        /// Like DeleteDocument: saves the document and reloads the grid, then Finish or StopByError.
        /// The book and document ids are the ones the last GetClientOrSupplierData left.
        /// </summary>
        public virtual void AttachDocument(string FilePath, string Descripcion, string Observaciones)
        {
            try
            {
                // Stage 1 is what a ServerZero status request reports while the file is being
                // stored.
                NumeroPaso = "1";
                DescripcionPaso = "Guardando documento digitalizado.";
                bool _isOk = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Guardando documento.", MssgGral = "Por favor espere..." });
                // AddDocument reports failure through _isOk and its own AddError entry; the throw
                // below just jumps to the shared error handling.
                AddDocument(FilePath, Descripcion, Observaciones, ref _isOk);
                if (!_isOk)
                {
                    throw new Exception();
                }

                NumeroPaso = "2";
                DescripcionPaso = "Obtener tabla de documentos digitalizados.";
                DataTable tempTable = GetListaDocumentos(ref _isOk);
                if (!_isOk)
                {
                    throw new Exception();
                }
                // The refreshed table is pushed to the grid before Finish hides the loading view.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRID", TableValue = tempTable });
            }
            catch (Exception)
            {
                HasError = true;
            }
            finally
            {
                // The finally block always ends the operation: either the errors are shown or the
                // success message is.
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
        /// Sends the file's metadata and full contents to the BAL insert, linked to the current
        /// RFC, article type, book and document ids.
        /// </summary>
        public virtual void AddDocument(string FilePath, string Descripcion, string Observaciones, ref bool _result)
        {
            try
            {
                // FileInfo gives the name, extension and full path; a missing or unreadable file
                // makes a call below throw into the catch.
                FileInfo Archivo = new FileInfo(FilePath);
                new CLS_Digitalizador_BAL().Insert(new CLS_Digitalizador_Info
                {
                    RFC = RFC,
                    TipoArticulo = Convert.ToInt32(Articulo),
                    BookId = BookId,
                    DocId = DocId,
                    Descripcion = Descripcion,
                    Observaciones = Observaciones,
                    FileFullName = Archivo.FullName,
                    FileName = Archivo.Name,
                    FileType = Archivo.Extension,
                    FileSizeDoc = Archivo.Length.ToString(),
                }, File.ReadAllBytes(FilePath));
                _result = true;
            }
            catch (Exception Ex)
            {
                _result = false;
                // _result is false and the message is recorded, but the caller decides whether to
                // stop.
                AddError(string.Format("AddDocument:{0}", Ex.Message));
            }
        }

        /// <summary>
        /// Writes the document's file to the temporary folder and returns its path, for the form
        /// to open.
        /// </summary>
        public virtual string GetDocumentFile(int Id)
        {
            // This method has no catch, so lookup and file write failures reach the caller
            // directly.
            CLS_Digitalizador_BAL DigitalizadorDocsBAL = new CLS_Digitalizador_BAL();
            CLS_Digitalizador_Info Info = DigitalizadorDocsBAL.GetEntityObject(Id);
            // Data stays null when the record is not found, and the check below turns both cases
            // into one exception.
            byte[] Data = Info == null ? null : DigitalizadorDocsBAL.GetDocumentFileFromDb(Info.FileDataId);
            if (Data == null) throw new Exception("No se encontró el archivo del documento.");
            // Uses the stored file name as given, so a same-named file in the temporary folder is
            // overwritten.
            string FilePath = Path.Combine(Path.GetTempPath(), Info.FileName);
            File.WriteAllBytes(FilePath, Data);
            return FilePath;
        }

        /// <summary>
        /// Main listing flow: resolve the supplier or client ids, fetch its document table, load
        /// the grid. Success hides the loading view with no Finish message.
        /// </summary>
        public virtual void DigitalizacionLN()
        {
            try
            {
                NumeroPaso = "1";
                DescripcionPaso = "Obtener Cliente o Proveedor.";
                bool _isOk = true;
                List<object> tempNumControl = new List<object>();
                // Also sets the BookId and DocId fields that every later step uses.
                tempNumControl = GetClientOrSupplierData(ref _isOk);
                // NUMCONTROL is fired before the failure check, so on failure the form receives a
                // null list.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "NUMCONTROL", ObjList = tempNumControl });
                if (!_isOk)
                {
                    throw new Exception();
                }

                NumeroPaso = "2";
                DescripcionPaso = "Obtener tabla de documentos digitalizados.";
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo lista de documentos.", MssgGral = "Por favor espere..." });

                // Reads the ids that step 1 stored on the instance.
                DataTable tempTable = GetListaDocumentos(ref _isOk);
                if (!_isOk)
                {
                    throw new Exception();
                }

                NumeroPaso = "3";
                DescripcionPaso = "Cargando resultados.";
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Visualizando resultados", MssgGral = "Por favor espere..." });
                // The grid is loaded before HIDELOADING so the results are in place when the
                // loading view closes.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRID", TableValue = tempTable });



                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });

                // The return still passes through finally, which does nothing when HasError is
                // false.
                return;
            }
            catch (Exception)
            {
                // The empty exceptions thrown above land here; their messages were already
                // recorded by AddError.
                HasError = true;
            }
            finally
            {
                // Only failure is reported here. Unlike AttachDocument and DeleteDocument, success
                // calls no Finish.
                if (HasError)
                {
                    StopByError();
                }
            }
        }

        /// <summary>
        /// Returns [BookId, DocId] for the matched record. When no supplier or client has this RFC,
        /// the previous ids (0 at first) are returned unchanged and _result is still true.
        /// </summary>
        public virtual List<object> GetClientOrSupplierData(ref bool _result)
        {
            try
            {
                if (Origen == CLS_Enums_Info.OriginType.Proveedores)
                {
                    CLS_SupplierBAL TempSupplierBAL = new CLS_SupplierBAL();
                    CLS_SupplierInfo TempSupplierInfo = TempSupplierBAL.GetEntityObjectByRfc(RFC);
                    if (TempSupplierInfo != null)
                    {
                        // The book is looked up by the BAL's Book_Name, so both ids come from the
                        // same origin.
                        CLS_BookInfo TempBookInfo = new CLS_Book().GetBook(TempSupplierBAL.Book_Name);
                        BookId = TempBookInfo.Id; //Guarda el ID del Libro
                        DocId = TempSupplierInfo.Id;//Guarda el ID del documento
                    }
                }
                else
                {
                    Client TempClientBAL = new Client();
                    CLS_ClientInfo TempClientInfo = TempClientBAL.GetClient(RFC);
                    if (TempClientInfo != null)
                    {
                        CLS_BookInfo TempBookInfo = new CLS_Book().GetBook(TempClientBAL.Book_Name);
                        BookId = TempBookInfo.Id;//Guarda el ID del Libro
                        DocId = TempClientInfo.Id;//Guarda el ID del documento
                    }
                }
                // Built from the fields, not from the lookup, so the list always mirrors the
                // stored state.
                List<object> tempResult = new List<object>();
                tempResult.Add(BookId);
                tempResult.Add(DocId);
                _result = true;
                return tempResult;
            }
            catch (Exception Ex)
            {
                _result = false;
                AddError(string.Format("getClientOrSupplierData:{0}", Ex.Message));
                // Returns null on failure; DigitalizacionLN still forwards it in its NUMCONTROL
                // event.
                return null;
            }

        }


        /// <summary>
        /// Queries by the current RFC, BookId, DocId and Articulo. Returns null and records an
        /// error on failure.
        /// </summary>
        public virtual DataTable GetListaDocumentos(ref bool _result)
        {
            try
            {
                CLS_Digitalizador_BAL DigitalizadorDocsBAL = new CLS_Digitalizador_BAL();

                DataTable tempDT = DigitalizadorDocsBAL.GetDocumentosDigitalizados(RFC, BookId, DocId, Articulo);

                _result = true;
                return tempDT;
            }
            catch (Exception Ex)
            {
                _result = false;
                AddError(string.Format("GetListaDocumentos:{0}", Ex.Message));
                return null;
            }

        }


        /// <summary>
        /// Same stage pattern as AttachDocument: delete, reload, show grid, then Finish or
        /// StopByError from finally.
        /// </summary>
        public virtual void DeleteDocument(CONTROLES.GridCheckBoxRowSelector TempGridCheckMark)
        {
            try
            {
                NumeroPaso = "1";
                DescripcionPaso = "Eliminando documentos digitalizados.";
                bool _isOk = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Eliminando documentos.", MssgGral = "Por favor espere..." });
                // Failures set _isOk to false and record their own messages.
                DeleteList(TempGridCheckMark, ref _isOk);
                if (!_isOk)
                {
                    throw new Exception();
                }

                NumeroPaso = "2";
                DescripcionPaso = "Obtener tabla de documentos digitalizadosr.";
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo lista de documentos.", MssgGral = "Por favor espere..." });
                DataTable tempTable = GetListaDocumentos(ref _isOk);
                if (!_isOk)
                {
                    throw new Exception();
                }

                NumeroPaso = "3";
                DescripcionPaso = "Cargando resultadosr.";
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Visualizando resultados", MssgGral = "Por favor espere..." });
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRID", TableValue = tempTable });
                return;
            }
            catch (Exception)
            {
                HasError = true;
                // The return here still runs the finally block, which calls StopByError.
                return;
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
        /// Deletes each checked row by the integer in its NUM_DOC column, read through the row's
        /// DataRowView.
        /// </summary>
        public virtual void DeleteList(CONTROLES.GridCheckBoxRowSelector TempGridCheckMark, ref bool _result)
        {
            try
            {
                CLS_Digitalizador_BAL DigitalizadorDocsBAL = new CLS_Digitalizador_BAL();


                // SelectedCount is read on each pass and rows are taken by selection index 0 to
                // SelectedCount-1.
                for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                {
                    // NUM_DOC is turned into text and then parsed, so a non-numeric value throws
                    // into the catch.
                    int numDoc = Convert.ToInt32((TempGridCheckMark.GetSelectedRow(i) as System.Data.DataRowView).Row["NUM_DOC"].ToString());
                    // Rows processed before a failure stay deleted; the catch only reports the
                    // error.
                    DigitalizadorDocsBAL.Delete(numDoc);
                }

                // Reached only when every selected row was deleted; zero selected rows also counts
                // as success.
                _result = true;
            }
            catch (Exception Ex)
            {
                _result = false;
                AddError(string.Format("DeleteList:{0}", Ex.Message));
            }
        }

        #endregion

        #region >>> Eventos <<<

        /// <summary>
        /// Forwards background events to OnCallback. CONTROLARDESDEAQUI is always held back, and
        /// nothing is forwarded outside FORM mode or before LorvavexProcess exists.
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            if (e.Response.StepCustom != "CONTROLARDESDEAQUI"
                && LorvavexProcess != null && LorvavexProcess.FORM)
            {
                OnCallback(this, e.Response);
            }
        }

        private void Client_OnServerZeroConnection(CLS_ServerZeroClient.ConnectionStatus e)
        {
            // A connected status needs no action. A lost or failed connection records the error
            // and runs the usual stop sequence.
            if (!e.IsConnected)
            {
                AddError("No se pudo conectar con ServerZero");
                StopByError();
            }
        }

        /// <summary>
        /// Replies to every ServerZero request with a response carrying the request's id so the
        /// reply can be matched to it.
        /// </summary>
        [Obsolete]
        private void Client_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {
            CLS_ServerZeroClient.Response TempZeroResponse = new CLS_ServerZeroClient.Response(e.Id);

            switch (e.ResquestType)
            {
                // Status query: reports the stage that the running operation last set, for example
                // "2: Obtener tabla de documentos digitalizados.".
                case CLS_ServerZeroClient.eRequestType.IWantToKnowHowYouAre:
                    TempZeroResponse.OK = true;
                    TempZeroResponse.Description = NumeroPaso + ": " + DescripcionPaso;
                    TempZeroResponse.Data = NumeroPaso;
                    break;

                // Start, Stop and Close are only acknowledged; this handler starts, stops or
                // closes nothing.
                case CLS_ServerZeroClient.eRequestType.Start:
                    TempZeroResponse.OK = true;
                    TempZeroResponse.Description = "Proceso iniciado por ServerZero";
                    break;

                case CLS_ServerZeroClient.eRequestType.Stop:
                    TempZeroResponse.OK = true;
                    TempZeroResponse.Description = "Proceso cancelado por ServerZero";
                    break;

                case CLS_ServerZeroClient.eRequestType.Close:
                    TempZeroResponse.OK = true;
                    TempZeroResponse.Description = "Cerrado por ServerZero";
                    break;
            }

            // Set for every reply, including request types that match no case and leave OK and
            // Description unset.
            TempZeroResponse.ResponseDate = DateTime.UtcNow;

            S0Client.SendResponse(TempZeroResponse);
        }

        #endregion
    }
}
