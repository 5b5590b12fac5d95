/*
 * Drives the invoice screens of the black-list module. It loads related invoices and payment rows,
 * writes invoice XML and PDF files, shows invoice reports, and sets up the invoice subset with its
 * four action buttons. Each grid-based Start* method passes a worker method to callback.RunMethod
 * on a new Thread. The worker reports progress by firing CLS_BackgroundResponseInfo steps such as
 * SHOWLOADING, LOADONGRID, FINISHED and HIDELOADING, and Callback_GralCallBack forwards them to
 * OnCallback only while LorvavexProcess.FORM is true. The *SubSet methods take a comma-separated
 * ID string instead, drive a DevExpress wait form and message boxes themselves, and send no
 * callbacks. The subset setup and the button setup build the same four actions from the same
 * prompts and parameter strings, so the two must be changed together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;

using LORVAVEX.MINETRA.CoreFoundation;

using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

using static LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.BackgroundTask;

using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using LORVAVEX.MINETRA.WinForms.Common;
using System.Text.RegularExpressions;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Comprobantes;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using CrystalDecisions.CrystalReports.Engine;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using System.Xml.XPath;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Comprobantes
{

    /// <summary>
    /// Holds one LorvavexProcess, one callback and one ComprobantesDAL per instance. Its ErrorList
    /// is shared by every operation run on that instance, including the ones the Start* methods run
    /// on worker threads.
    /// </summary>
    public class ComprobantesBAL
    {
        /// <summary>
        /// Assigned only by SetThread. Every Start* method and every grid worker fires its steps
        /// through it, so a subclass that overrides SetThread must still assign it and attach
        /// Callback_GralCallBack, or those methods fail on a null reference.
        /// </summary>
        protected CLS_BackgroundCallBack callback;
        /// <summary>
        /// Created together with the instance. GetResult, GetSelloSAT and the related-invoice query
        /// all read through it.
        /// </summary>
        private ComprobantesDAL ComprobanteDAL = new ComprobantesDAL();
        /// <summary>
        /// Receives the forwarded worker steps. It is invoked with no null check whenever FORM is
        /// true, so a handler has to be attached before any work starts on a FORM instance.
        /// </summary>
        public event Callback OnCallback;
        public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);

        /// <summary>
        /// Subset codes, one per module, that GetCreateSubsetFacturasByPagos looks up and saves
        /// under. A subset saved under either code is found again by the same code on later calls.
        /// </summary>
        public const string m_DefaultSubsetCodeFactByPagAuditaNET = "SubSetFactByPagosAuditaNET_LN";
        public const string m_DefaultSubsetCodeFactByPagGuardata = "SubSetFactByPagosGuardata_LN";

        /// <summary>
        /// Third token of the action parameter strings built in Conf_ProcesosFacturas and
        /// AddBotonesVisualesToSubsetFacturas. The _Aud value is picked for the AuditaNET module
        /// and the _Gda value for every other module. For example, Ver XML under AuditaNET gives
        /// "&amp;USR &amp;PASS VERXMLAUD &amp;ID".
        /// </summary>
        public const string ParamVerXml_Aud = "VERXMLAUD";
        public const string ParamVerXml_Gda = "VERXMLGDA";
        public const string ParamDescXml_Aud = "DESCXMLAUD";
        public const string ParamDescXml_Gda = "DESCXMLGDA";
        public const string ParamVerPDF_Aud = "VERPDFAUD";
        public const string ParamVerPDF_Gda = "VERPDFGDA";
        public const string ParamDescPDF_Aud = "DESCPDFAUD";
        public const string ParamDescPDF_Gda = "DESCPDFGDA";

        public const string ParamPagos_Aud = "PAGOS_AUD";
        public const string ParamPagos_Gda = "PAGOS_GDA";

        /// <summary>
        /// FORM on this object gates most of the class. Unless it is true, the grid Start* methods
        /// and LoadPayment do nothing, and no callback step reaches OnCallback.
        /// </summary>
        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }
        /// <summary>
        /// Filled by AddError and read by StopByError and DownloadXMLSubSet. No method here empties
        /// it, so messages from an earlier failed operation on the same instance are still included
        /// when a later one reports its errors.
        /// </summary>
        public List<string> ErrorList { get; set; }

        /// <summary>
        /// These names serve as the process names in Conf_ProcesosFacturas and as the button
        /// prompts that AddBotonesVisualesToSubsetFacturas searches on. They are public and
        /// writable. Changing one before the button setup runs makes its search miss the stored
        /// button, so another one is saved.
        /// </summary>
        public string Proc_VerXML = "Ver XML";
        public string Proc_DescargarXML = "Descargar XML";
        public string Proc_VerPDF = "Ver PDF";
        public string Proc_DescargarPDF = "Descargar PDF";
        public string Proc_PagosRelacionados = "Pagos Relacionados";



        /// <summary>
        /// Used when no process is supplied. GetProcess fills in the built-in description with FORM
        /// false, so on this instance the grid Start* methods and LoadPayment do nothing and
        /// callbacks are not forwarded. StartDownloadXMLSubSet and the *SubSet methods do not
        /// depend on FORM.
        /// </summary>
        public ComprobantesBAL()
        {
            GetProcess();
            SetThread();
        }
        /// <summary>
        /// Copies the supplied process description. A caller that passes FORM true gets the grid
        /// operations and the forwarded callback steps.
        /// </summary>
        public ComprobantesBAL(CLS_LorvavexProcess_Info _LorvavexProcess)
        {
            // SetProcess must run before SetThread only if the callback handler depends on the
            // process. The handler reads LorvavexProcess at event time, so either order works for
            // it.
            SetProcess(_LorvavexProcess);
            SetThread();
        }

        /// <summary>
        /// Filters the payment rows for one invoice on a worker thread. Nothing happens unless FORM
        /// is true.
        /// </summary>
        public virtual void LoadPayment(DataTable dt, string UUID)
        {
            if (LorvavexProcess != null && LorvavexProcess.FORM) 
            {
                callback.RunMethod(new Thread(new ThreadStart(() => LoadPaymentArticulo(dt, UUID))));
            }
        }

        #region Error
        /// <summary>
        /// Creates the list on first use and appends the message as given. Callers prefix it with
        /// the method name, as in "DownloadXML:message".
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
        /// Reports failure to the screen in two steps: HIDELOADING first, then SHOWERROR with every
        /// collected message joined with no separator. The exception caught by a worker is not
        /// passed in, so only messages already given to AddError appear in SHOWERROR.
        /// </summary>
        public virtual void StopByError()
        {
            if (ErrorList == null)
            {
                ErrorList = new List<string>();
            }
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWERROR", MssgGral = string.Join("", ErrorList) });
        }
        #endregion

        #region Config
        /// <summary>
        /// Fills LorvavexProcess with the built-in description only while it is still null, so a
        /// value set earlier, for example by a subclass, is kept. The built-in description has
        /// ISAUTO true and FORM false.
        /// </summary>
        public virtual void GetProcess()
        {
            try
            {
                if (LorvavexProcess == null)
                {
                    CLS_LorvavexProcess_BAL _LorvavexProces_BAL = new CLS_LorvavexProcess_BAL();
                    LorvavexProcess = new CLS_LorvavexProcess_Info() {
                        Id = 1,
                        PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
                        MODULE = "ListasNegras",
                        NAME = "DescargaListas",
                        DESCRIPTION = "Descarga las listas negras 69 y 69B desde el servidor de Lorvavex",
                        ISAUTO = true,
                        SERVER0 = false,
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
        /// Copies the fields into the existing instance instead of keeping the caller's object, so
        /// later changes the caller makes to its own instance are not seen here. A null argument
        /// leaves an empty CLS_LorvavexProcess_Info, with FORM false.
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

        #region CFDOnDemand
        /// <summary>
        /// Loads the related invoices asynchronously. As with the other Start* methods, nothing
        /// happens unless LorvavexProcess.FORM is true.
        /// </summary>
        public virtual void StartForm(string RFC, string Origin, CLS_Enums_Info.InvoicesModule Module)
        {
            // The lambda captures the arguments, and they are used on the worker thread. The
            // result reaches the screen as a LOADONGRID step.
            if (LorvavexProcess != null && LorvavexProcess.FORM) 
            {
                callback.RunMethod(new Thread(new ThreadStart(() => GetRelatedInvoicesByRFCAandOrigin(RFC, Origin, Module))));
            }
        }

        /// <summary>
        /// The worker thread reads the grid selector while the download runs. It clears the
        /// selection there only after every selected row has been written.
        /// </summary>
        public virtual void StartDownloadXML(GridCheckBoxRowSelector TempGridCheckMark, CLS_Enums_Info.InvoicesModule Module,  string savePath)
        {
            if (LorvavexProcess != null && LorvavexProcess.FORM) 
            {
                callback.RunMethod(new Thread(new ThreadStart(() => DownloadXML(TempGridCheckMark,Module,  savePath)))); 
            }
        }

        /// <summary>
        /// Unlike the other Start* methods, all three branches start the same download. It
        /// therefore runs whether FORM is true or false, and even when LorvavexProcess is null. The
        /// worker shows its own wait form and message boxes rather than sending steps.
        /// </summary>
        public virtual void StartDownloadXMLSubSet(string IDs, CLS_Enums_Info.InvoicesModule Module, string savePath)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(new ThreadStart(() => DownloadXMLSubSet(IDs, Module, savePath))));
                }
                else
                {
                    callback.RunMethod(new Thread(new ThreadStart(() => DownloadXMLSubSet(IDs, Module, savePath))));
                }
            }
            else
            {
                callback.RunMethod(new Thread(new ThreadStart(() => DownloadXMLSubSet(IDs, Module, savePath))));
            }
        }

        /// <summary>
        /// Builds one report for all selected rows on a worker thread. Nothing happens unless FORM
        /// is true.
        /// </summary>
        public virtual void StartViewPDF(GridCheckBoxRowSelector TempGridCheckMark, CLS_Enums_Info.InvoicesModule Module,CLS_Enums_Info.eCFDDirection Direction)
        {
            if (LorvavexProcess != null && LorvavexProcess.FORM) 
            {
                callback.RunMethod(new Thread(new ThreadStart(() => VisualizarPDF(TempGridCheckMark,Module, Direction))));  
            }
        }
        /// <summary>
        /// Writes one PDF per selected row into savePath on a worker thread. Nothing happens unless
        /// FORM is true.
        /// </summary>
        public virtual void StartDownLoadPDF(GridCheckBoxRowSelector TempGridCheckMark, CLS_Enums_Info.InvoicesModule Module, string savePath, CLS_Enums_Info.eCFDDirection Direction)
        {
            if (LorvavexProcess != null && LorvavexProcess.FORM) 
            {
                callback.RunMethod(new Thread(new ThreadStart(() => DownloadPDF(TempGridCheckMark,Module, savePath, Direction)))); 
            }
        }


        //CallBack
        public virtual void SetThread()
        {
            // Creates the callback and routes every step fired on it to Callback_GralCallBack.
            // Calling this again replaces the field with a new object.
            callback = new CLS_BackgroundCallBack();
            callback.GralCallBack += new EventHandler<CLS_BackgroundResponse>(Callback_GralCallBack);
        }

        //Metodos
        public virtual void GetRelatedInvoicesByRFCAandOrigin(string RFC, string Origin, CLS_Enums_Info.InvoicesModule Module)
        {
            try
            {
                // The flag starts true. The overload below sets it through ref, true on success
                // and false on failure.
                bool lsOperationSucceded = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo Comprobantes", MssgGral = "Por favor espere..." });
                ComprobantesBAL _ComprobantesBAL = new ComprobantesBAL();

                // This overload catches its own exception, records the message in ErrorList and
                // returns null. Failure is therefore detected through the flag, not through an
                // exception.
                DataSet ldsInvoicesListData =  GetRelatedInvoicesByRFCAandOrigin(RFC, Origin, Module, ref lsOperationSucceded);
                // Throwing here moves control to the catch, where StopByError shows the message
                // the helper already recorded. LOADONGRID is thus never sent with a null DataSet.
                if (lsOperationSucceded == false)
                {
                    throw new Exception();
                }

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Cargando Comprobantes", MssgGral = "Por favor espere..." });

                // The DataSet travels in Obj, while LoadPaymentArticulo sends its rows in
                // TableValue. The screen handling LOADONGRID has to check which of the two is set.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRID", Obj = ldsInvoicesListData });

                // HIDELOADING is sent here and again in finally, and on failure StopByError sends
                // one before finally does. Either way the screen receives it twice per run and
                // must accept the repeat.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
            catch (Exception ex)
            {
                StopByError();
            }
            finally
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
        }

        /// <summary>
        /// Synchronous form of the query. It returns the DAL's DataSet with _result true, or null
        /// with _result false and the message in ErrorList. It does not throw for DAL failures.
        /// </summary>
        public virtual DataSet GetRelatedInvoicesByRFCAandOrigin(string RFC, string Origin, CLS_Enums_Info.InvoicesModule Module, ref bool _result)
        {
            try
            {
                DataSet ldsInvoicesListData = ComprobanteDAL.GetRelatedInvoicesByRFCAandOrigin(RFC, Origin, Module);
                _result = true;
                return ldsInvoicesListData;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("GetRelatedInvoicesByRFCAandOrigin:{0}", ex.Message));

                return null;
            }
        }

        /// <summary>
        /// Rethrows any DAL failure as a plain Exception carrying only the message. Callers cannot
        /// see the original exception type and get no inner exception.
        /// </summary>
        public CLS_ResultInfo GetResult(int ID, CLS_Enums_Info.InvoicesModule Module)
        {
            try
            {
                return ComprobanteDAL.GetResult(ID, Module);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Same error handling as GetResult. The PDF and report methods pass the returned value to
        /// BuildAndInsertQRCode.
        /// </summary>
        public string GetSelloSAT(int ID, CLS_Enums_Info.InvoicesModule Module)
        {
            try
            {
                return ComprobanteDAL.GetSelloSAT(ID, Module);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes one XML file per selected row and stops at the first row that fails. Files
        /// written for earlier rows stay in savePath, and the selection is left as it was.
        /// </summary>
        public virtual void DownloadXML(GridCheckBoxRowSelector TempGridCheckMark, CLS_Enums_Info.InvoicesModule Module, string savePath)
        {
            try
            {
                // With no selection, nothing is written and the only step sent is the HIDELOADING
                // from finally.
                if (TempGridCheckMark.SelectedCount > 0)
                {
                    int NumDocs = TempGridCheckMark.SelectedCount;

                    for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                    {
                        bool lsOperationSucceded = true;

                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = string.Format("Descargando XML {0} de {1}", i + 1, NumDocs), MssgGral = "Por favor espere..." });
                        // Each row waits half a second after its progress step, so ten rows take
                        // at least five seconds before any disk time.
                        Thread.Sleep(500);

                        DataRowView drSelectedRow = TempGridCheckMark.GetSelectedRow(i) as DataRowView;

                        // The selected row must be a DataRowView whose ID column holds an integer.
                        // Otherwise the cast gives null or the conversion throws, and the run
                        // stops through the catch.
                        int ID = Convert.ToInt32(drSelectedRow["ID"].ToString());
                        DownloadXML(ID,Module, savePath, ref lsOperationSucceded);
                        // The helper only records the failure. Throwing here turns it into a stop
                        // for the whole loop.
                        if (lsOperationSucceded == false)
                        {
                            throw new Exception();
                        }
                    }
                    // FINISHED with BoolValue true, and the cleared selection, follow only when
                    // every selected row was written.
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });

                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "FINISHED", BoolValue = true });
                    TempGridCheckMark.ClearSelection();
                }
            }
            catch (Exception ex)
            {
                StopByError();
            }
            finally
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
        }
        /// <summary>
        /// Writes the stored XML for one ID to savePath as RFC_UUID.xml. It only ever sets _result
        /// to false, never back to true, so callers pass true in, and a false from an earlier call
        /// stays false. If GetResult returns null, the XML check throws a null reference exception,
        /// which is caught and recorded like any other failure.
        /// </summary>
        public void DownloadXML(int ID, CLS_Enums_Info.InvoicesModule Module, string savePath, ref bool _result)
        {
            try
            {
                CLS_ResultInfo _ResultInfo = new CLS_ResultInfo();
                _ResultInfo = GetResult(ID, Module);

                // Missing XML is reported together with the UUID, so the message names the invoice
                // that failed.
                if (_ResultInfo.XML == null)
                {
                    throw new Exception("No se encontro el XML del UUID: " + _ResultInfo.UUID);
                }

                XmlDocument xmlDocument = new XmlDocument();
                // Surrounding whitespace is trimmed first. The pattern below then drops every
                // whitespace run between a > and the next <. For example, <a> followed by a line
                // break, two spaces and <b>1</b> becomes <a><b>1</b>. Likewise <c> </c> becomes
                // <c></c>, so element text made only of whitespace is removed too, while text
                // holding any other character is untouched.
                string TheXmlString = _ResultInfo.XML.Trim();

                // remove the whitespace between tags
                TheXmlString = Regex.Replace(TheXmlString, @">\s+<", "><");

                string FileName = "";

                // The file name joins the RFC and UUID of the stored record. Two IDs with the same
                // RFC and UUID write to the same file, and the later one replaces the earlier.
                FileName = _ResultInfo.RFC + "_" + _ResultInfo.UUID + ".xml";

                // A StreamWriter opened with only a path overwrites an existing file and writes
                // UTF-8 without a byte order mark.
                StreamWriter sw = new StreamWriter(Path.Combine(savePath, FileName));
                sw.Write(TheXmlString);
                sw.Close();
            }
            catch (Exception ex)
            {
                // The message is prefixed with DownloadXML: and kept in ErrorList for the caller
                // to show.
                _result = false;
                AddError(string.Format("DownloadXML:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Builds one report request for all selected IDs. Each selected ID gets a QR code, and the
        /// last one appears in OL as the single ID. No DeleteQRCode runs here, so the inserted QR
        /// rows stay in place for the viewer.
        /// </summary>
        public virtual void VisualizarPDF(GridCheckBoxRowSelector TempGridCheckMark, CLS_Enums_Info.InvoicesModule Module, CLS_Enums_Info.eCFDDirection Direction)
        {
            try
            {
                if (TempGridCheckMark.SelectedCount > 0)
                {
                    CLS_ReportInfo _ReportInfo = null;
                    CLS_ReportBAL _ReportBAL = new CLS_ReportBAL();

                    ArrayList _ArrayListIDs = new ArrayList();
                    string IDs = string.Empty;

                    // AuditaNET uses the GetComprobantesSAT report, and every other module,
                    // Guardata included, uses GetComprobantes. DownloadPDF and the *SubSet methods
                    // make the same choice.
                    if (Module == CLS_Enums_Info.InvoicesModule.AuditaNET)
                    {
                        _ReportInfo = _ReportBAL.GetReport("GetComprobantesSAT");
                    }
                    else
                    {
                        _ReportInfo = _ReportBAL.GetReport("GetComprobantes");
                    }
                    if (_ReportInfo == null)
                    {
                        throw new Exception("No se ha encontrado el reporte.");
                    }

                    int ID = 0;
                    int NumDocs = 0;
                    int NumSlcDocs = TempGridCheckMark.SelectedCount;
                    CLS_QRCodeBAL _QRCodeBAL = new CLS_QRCodeBAL();
                    CLS_ResultInfo _Result = new CLS_ResultInfo();

                    // The loop collects the IDs into one comma-separated string: selected IDs 5, 8
                    // and 13 give "5,8,13". That string becomes the single element of
                    // _ArrayListIDs.
                    for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                    {
                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = string.Format("Procesando comprobantes {0} de {1}", i + 1, NumSlcDocs), MssgGral = "Por favor espere..." });
                        DataRowView drSelectedRow = TempGridCheckMark.GetSelectedRow(i) as DataRowView;
                        ID = Convert.ToInt32(drSelectedRow["ID"].ToString());
                        // The report shows every selected invoice, so each one gets its QR code.
                        _Result = GetResult(ID, Module);
                        string strSelloSAT = GetSelloSAT(ID, Module);
                        // A row whose result is null gets no QR code, but its ID is still added to
                        // the report list.
                        if (_Result != null)
                        {
                            _QRCodeBAL.BuildAndInsertQRCode(99, _Result.Id, _Result.Total, _Result.TipoDeCambio, _Result.VersionCFDI, strSelloSAT, _Result.RFCEmisor, _Result.RFCReceptor, _Result.UUID, 2, Direction);
                        }
                        if (string.IsNullOrEmpty(IDs))
                        {
                            IDs = ID.ToString();
                        }
                        else
                        {
                            IDs = string.Format("{0},{1}", IDs, ID.ToString());
                        }
                        NumDocs++;
                    }

                    _ArrayListIDs.Add(IDs);

                    List<object> OL = new List<object>();

                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Visualizando PDF", MssgGral = "Por favor espere..." });

                    // OL is positional: the report id, then the ArrayList holding the ID string,
                    // then the last ID. The screen handling LOADREPORTRPT reads the items in this
                    // order.
                    int ReportId = _ReportInfo.Id;
                    OL.Add(ReportId);
                    OL.Add(_ArrayListIDs);
                    OL.Add(ID);

                    // This HIDELOADING carries StrValue VerPDF and BoolValue true, which sets it
                    // apart from the plain HIDELOADING sent in finally. It arrives before
                    // LOADREPORTRPT.
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING", StrValue = "VerPDF", BoolValue = true });
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADREPORTRPT", ObjList = OL });
                    // The selection is cleared only after LOADREPORTRPT has been fired. On failure
                    // it stays as it was.
                    TempGridCheckMark.ClearSelection();
                }
            }
            catch (Exception ex)
            {
                StopByError();
            }
            finally
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
        }
        /// <summary>
        /// Exports one PDF per selected row into savePath, named RFC_UUID.PDF. Each row runs its
        /// own report lookup, QR insert, export and QR delete. The first exception stops the
        /// remaining rows, and PDFs already exported stay on disk.
        /// </summary>
        public virtual void DownloadPDF(GridCheckBoxRowSelector TempGridCheckMark, CLS_Enums_Info.InvoicesModule Module, string savePath, CLS_Enums_Info.eCFDDirection Direction)
        {
            try
            {
                if (TempGridCheckMark.SelectedCount > 0)
                {
                    CrystalDecisions.CrystalReports.Engine.ReportDocument _ReportDocument = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    int NumDocs = TempGridCheckMark.SelectedCount;

                    for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                    {
                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = string.Format("Descargando PDF {0} de {1}", i + 1, NumDocs), MssgGral = "Por favor espere..." });
                        DataRowView drSelectedRow = TempGridCheckMark.GetSelectedRow(i) as DataRowView;

                        int ID = Convert.ToInt32(drSelectedRow["ID"].ToString());

                        CLS_ReportBAL _ReportBAL = new CLS_ReportBAL();
                        CLS_ReportInfo _ReportInfo = null;



                        // The report is looked up again for every row. A missing report stops the
                        // run at the first row.
                        if (Module == CLS_Enums_Info.InvoicesModule.AuditaNET)
                        {
                            _ReportInfo = _ReportBAL.GetReport("GetComprobantesSAT");
                        }
                        else 
                        {
                            _ReportInfo = _ReportBAL.GetReport("GetComprobantes");
                        }
                        if (_ReportInfo == null)
                        {
                            throw new Exception("No se encuentra el reporte");
                        }

                        CLS_ResultInfo _Resultinfo = new CLS_ResultInfo();
                        CLS_QRCodeBAL _QRCodeBAL = new CLS_QRCodeBAL();
                        // If GetResult returns null, no QR code is inserted and building the file
                        // name below throws, which stops the run.
                        _Resultinfo = GetResult(ID, Module);
                        string strSelloSAT = GetSelloSAT(ID, Module);
                        if (_Resultinfo != null)
                        {
                            _QRCodeBAL.BuildAndInsertQRCode(99, _Resultinfo.Id, _Resultinfo.Total, _Resultinfo.TipoDeCambio, _Resultinfo.VersionCFDI, strSelloSAT, _Resultinfo.RFCEmisor, _Resultinfo.RFCReceptor, _Resultinfo.UUID, 2, Direction);
                        }
                        string FileName = "";
                        FileName = _Resultinfo.RFC + "_" + _Resultinfo.UUID + ".PDF";

                        string FilePath = Path.Combine(savePath, FileName);
                        // The RPT file is resolved by report id under the RPT folder next to the
                        // executable.
                        string RPTFilePath = _ReportBAL.GetRPTFilePath(Path.Combine(Application.StartupPath, "RPT"), _ReportInfo.Id);

                        System.Collections.Hashtable ht = new System.Collections.Hashtable();
                        // The report gets a single ID in @gMaestraIds, unlike VisualizarPDF, which
                        // passes a comma-separated list. Each exported PDF therefore holds one
                        // invoice.
                        ht.Add("@gMaestraIds",ID.ToString());
                        // The using block disposes the loaded report after each export, so every
                        // row opens its RPT file afresh.
                        using (CrystalDecisions.CrystalReports.Engine.ReportDocument _Report = CLS_Report.LoadRPT(RPTFilePath, ht))
                        {
                            _Report.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, FilePath);
                        }

                        // The QR row inserted for this ID is removed only after the export has
                        // finished. The call uses the same first argument, 99, that
                        // BuildAndInsertQRCode received.
                        _QRCodeBAL.DeleteQRCode(99, ID);
                    }
                    // As in DownloadXML, FINISHED and the cleared selection follow only a complete
                    // run.
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });

                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "FINISHED", BoolValue = true });
                    TempGridCheckMark.ClearSelection();
                }
            }
            catch (Exception ex)
            {
                StopByError();
            }
            finally 
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
        }
        #endregion


        /// <summary>
        /// Runs on the worker started by LoadPayment. Select matches the rows whose UUIDFACTURA
        /// column equals UUID. Clone copies only the columns, and ImportRow copies each matching
        /// row into the new table, so the source table keeps its rows. With no match, an empty
        /// table with the same columns is still sent.
        /// </summary>
        public virtual void LoadPaymentArticulo(DataTable dt, string UUID)
        {
            try
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Cargando complementos de pago", MssgGral = "Por favor espere..." });

                DataTable dtLoadOnGrid = new DataTable();

                // UUID is placed inside single quotes in the filter expression. It has to be a
                // plain value with no quote of its own, or Select throws and the run ends in
                // StopByError.
                var lsoResults = dt.Select(string.Format("UUIDFACTURA='{0}'", UUID));

                dtLoadOnGrid = dt.Clone();
                foreach (var item in lsoResults)
                {
                    dtLoadOnGrid.ImportRow(item);
                }

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRID", TableValue = dtLoadOnGrid });

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
            catch (Exception ex)
            {
                // There is no finally here, so on failure the HIDELOADING comes from StopByError.
                StopByError();
            }

        }


        #region Aux
        /// <summary>
        /// Forwards each step fired by a worker to OnCallback, with this instance as sender. Steps
        /// marked CONTROLARDESDEAQUI are not forwarded, and nothing is forwarded unless FORM is
        /// true. The check reads LorvavexProcess when the step arrives, not when the worker
        /// started.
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
        /// Returns the subset for the module, repairing or creating it in storage as needed.
        /// Guardata and AuditaNET each set a report code, a payment report code and a subset code.
        /// Any other module leaves all three empty, so the lookups below run with empty codes.
        /// </summary>
        public CLS_SubsetInfo GetCreateSubsetFacturasByPagos(CLS_Enums_Info.InvoicesModule Module)
        {
            string lsReportCode = string.Empty;
            string lsReportCodePagos = string.Empty;
            string lsSubSetCode = string.Empty;
            string lsSubSetDescription = string.Empty;

            if (Module == CLS_Enums_Info.InvoicesModule.Guardata)
            {
                lsReportCode = "GetFacturasLN_Guardata";
                lsReportCodePagos = "GetPagosLN_Guardata";
                lsSubSetCode = m_DefaultSubsetCodeFactByPagGuardata;
                lsSubSetDescription = "Facturas y Pagos de RFC en listas negras Guardata";
            }
            if (Module == CLS_Enums_Info.InvoicesModule.AuditaNET)
            {
                lsReportCode = "GetFacturasLN_AuditaNET";
                lsReportCodePagos = "GetPagosLN_AuditaNET";
                lsSubSetCode = m_DefaultSubsetCodeFactByPagAuditaNET;
                lsSubSetDescription = "Facturas y Pagos de RFC en listas negras AuditaNET";
            }

            CLS_SubSet _SubSet = new CLS_SubSet();
            // An existing subset is returned in every case. It is saved first only when it has no
            // processes or no header relationship field.
            CLS_SubsetInfo _SubSetInfo = _SubSet.GetSubSetConfiguration(lsSubSetCode);
            if (_SubSetInfo != null)
            {
                // For example, a stored subset with four processes and an empty
                // RelationShipFieldEnc keeps its processes. It only gets the payment report as its
                // detail source and is then saved.
                if (_SubSetInfo.Processes.Count == 0 || String.IsNullOrEmpty(_SubSetInfo.RelationShipFieldEnc))
                {
                    CLS_ReportBAL _ReportBAL = new CLS_ReportBAL();
                    int ReportIdDetail = _ReportBAL.GetId(lsReportCodePagos);

                    List<CLS_SubsetProcessInfo> _SubsetProcessDetailsInfo = new List<CLS_SubsetProcessInfo>();
                    _SubsetProcessDetailsInfo = Conf_ProcesosFacturas(Module);

                    // Processes are added only to an empty list, so an existing list is never
                    // merged with the defaults.
                    if (_SubSetInfo.Processes.Count == 0)
                    {
                        foreach (var item in _SubsetProcessDetailsInfo)
                        {
                            _SubSetInfo.Processes.Add(item);
                        }
                    }

                    // The header UUID is matched with the detail UUIDFACTURA, the same column
                    // LoadPaymentArticulo filters on.
                    if (String.IsNullOrEmpty(_SubSetInfo.RelationShipFieldEnc))
                    {
                        _SubSetInfo.SourceDetail = true;
                        _SubSetInfo.SourceIdDetail = ReportIdDetail;
                        _SubSetInfo.SourceTypeDetail = CLS_SubsetInfo.eSubSetSourceType.Report;
                        _SubSetInfo.RelationShipFieldEnc = "UUID";
                        _SubSetInfo.RelationShipFieldDet = "UUIDFACTURA";
                    }

                    // Save returns the id, which is stored back so the returned object carries it.
                    _SubSetInfo.Id = _SubSet.Save(_SubSetInfo);
                }

                return _SubSetInfo;
            }


            // No subset exists under the code, so a new one is built from the invoice report and
            // the payment report.
            CLS_ReportBAL _ReportBALs = new CLS_ReportBAL();
            int ReportId = _ReportBALs.GetId(lsReportCode);

            int ReportIdDet = _ReportBALs.GetId(lsReportCodePagos);


            // Only the invoice report id is checked. When it is not positive, nothing is saved and
            // null is returned. The payment report id is used as looked up.
            if (ReportId > 0)
            {
                _SubSetInfo = new CLS_SubsetInfo();
                _SubSetInfo.Processes = new List<CLS_SubsetProcessInfo>();
                // The new subset allows no editing and no new rows. It shows the Excel and preview
                // buttons but not the email button, and it allows selecting several rows.
                _SubSetInfo.AllowEdit = false;
                _SubSetInfo.AllowNew = false;
                _SubSetInfo.Code = lsSubSetCode;
                _SubSetInfo.DisplayEmailButton = false;
                _SubSetInfo.DisplayExcelButton = true;
                _SubSetInfo.DisplayPreviewButton = true;
                _SubSetInfo.MultiSelect = true;
                _SubSetInfo.SourceId = ReportId;
                _SubSetInfo.SourceType = CLS_SubsetInfo.eSubSetSourceType.Report;
                _SubSetInfo.Title = lsSubSetDescription;

                _SubSetInfo.SourceDetail = true;
                _SubSetInfo.SourceIdDetail = ReportIdDet;
                _SubSetInfo.SourceTypeDetail = CLS_SubsetInfo.eSubSetSourceType.Report;
                _SubSetInfo.RelationShipFieldEnc = "UUID";
                _SubSetInfo.RelationShipFieldDet = "UUIDFACTURA";


                List<CLS_SubsetProcessInfo> _SubsetProcessDetailsInfo = new List<CLS_SubsetProcessInfo>();
                // The four default processes are added in this order: Ver XML, Descargar XML, Ver
                // PDF, Descargar PDF.
                var lsoConf_ProcesosFacturas = Conf_ProcesosFacturas(Module);
                foreach (var item in lsoConf_ProcesosFacturas)
                {
                    _SubSetInfo.Processes.Add(item);
                }

                _SubSetInfo.Id = _SubSet.Save(_SubSetInfo);
                return _SubSetInfo;
            }

            return null;
        }
        /// <summary>
        /// Builds the four actions that the subset offers for its rows. Each points at
        /// BlackListsNET.exe with a parameter line of placeholders. The XML actions end with
        /// &amp;ID and the PDF ones with &amp;ID &amp;ORIGEN. None is updated after execution, and
        /// all are marked not visible.
        /// </summary>
        private List<CLS_SubsetProcessInfo> Conf_ProcesosFacturas(CLS_Enums_Info.InvoicesModule Module)
        {
            List<CLS_SubsetProcessInfo> List_ProcesoInfo = new List<CLS_SubsetProcessInfo>();
            try
            {
                CLS_SubsetProcessInfo ProcesoInfo = new CLS_SubsetProcessInfo();

                ProcesoInfo.ProcessName = Proc_VerXML;
                ProcesoInfo.FullPath = "BlackListsNET.exe";
                // Example: for Guardata, or any module other than AuditaNET, this line is "&USR
                // &PASS VERXMLGDA &ID".
                ProcesoInfo.Parameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamVerXml_Aud : ParamVerXml_Gda) + " &ID";
                ProcesoInfo.UpdateAfterExecution = false;
                ProcesoInfo.Visible = false;
                List_ProcesoInfo.Add(ProcesoInfo);

                ProcesoInfo = new CLS_SubsetProcessInfo();
                ProcesoInfo.ProcessName = Proc_DescargarXML;
                ProcesoInfo.FullPath = "BlackListsNET.exe";
                ProcesoInfo.Parameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamDescXml_Aud : ParamDescXml_Gda) + " &ID";
                ProcesoInfo.UpdateAfterExecution = false;
                ProcesoInfo.Visible = false;
                List_ProcesoInfo.Add(ProcesoInfo);

                ProcesoInfo = new CLS_SubsetProcessInfo();
                ProcesoInfo.ProcessName = Proc_VerPDF;
                ProcesoInfo.FullPath = "BlackListsNET.exe";
                ProcesoInfo.Parameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamVerPDF_Aud : ParamVerPDF_Gda) + " &ID &ORIGEN";
                ProcesoInfo.UpdateAfterExecution = false;
                ProcesoInfo.Visible = false;
                List_ProcesoInfo.Add(ProcesoInfo);

                ProcesoInfo = new CLS_SubsetProcessInfo();
                ProcesoInfo.ProcessName = Proc_DescargarPDF;
                ProcesoInfo.FullPath = "BlackListsNET.exe";
                ProcesoInfo.Parameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamDescPDF_Aud : ParamDescPDF_Gda) + " &ID &ORIGEN";
                ProcesoInfo.UpdateAfterExecution = false;
                ProcesoInfo.Visible = false;
                List_ProcesoInfo.Add(ProcesoInfo);
            }
            catch (Exception ex)
            {
                // Rethrown with the method name as a prefix. Only the message of the original
                // exception is kept.
                throw new Exception("Conf_ProcesosFacturas: " + ex.Message);
            }
            return List_ProcesoInfo;
        }

        /// <summary>
        /// Runs the subset download on a wait form. When any file fails, the collected errors are
        /// shown instead of the completion message. An exception closes the wait form and is shown
        /// in a message.
        /// </summary>
        public void DownloadXMLSubSet(string IDs, CLS_Enums_Info.InvoicesModule Module, string savePath)
        {
            try
            {
                string[] arreglo = null;
                // The ID string is split on commas into arreglo, and a string with no comma
                // becomes a one-item array. For example, "5,8" gives 5 and 8. "5,,8" gives an
                // empty item that Convert.ToInt32 rejects, which ends in the catch. Spaces around
                // a number, as in "5, 8", are accepted by the conversion. A null string fails at
                // Contains and is reported through the catch.
                if (IDs.Contains(","))
                {
                    char D = ',';
                    string[] datos = IDs.Split(D);
                    arreglo = new string[datos.Length];
                    for (int x = 0; x < datos.Length; x++)
                    {
                        arreglo[x] = datos[x];
                    }
                }
                else
                {
                    arreglo = new string[1];
                    arreglo[0] = IDs;
                }

                // The wait form is shown over a new Form that is never displayed. If the default
                // manager exists but its form is not visible yet, ShowWaitForm is called as well.
                SplashScreenManager.ShowForm(new Form(), typeof(CoreFoundation.WaitForm1), true, true, false);
                if (SplashScreenManager.Default != null)
                {
                    if (!SplashScreenManager.Default.IsSplashFormVisible)
                    {
                        SplashScreenManager.Default.ShowWaitForm();
                    }
                    SplashScreenManager.Default.SetWaitFormDescription("Descargando XML...");
                }
                bool lbAllSucceded = true;
                // Unlike the grid download, a failed ID does not stop the loop. The helper records
                // the error, the flag is cleared and the next ID is tried.
                for (int i = 0; i < arreglo.Length; i++)
                {
                    bool lsOperationSucceded = true;

                    int ID = Convert.ToInt32(arreglo[i]);
                    // These calls use SplashScreenManager.Default without the null check made
                    // above. They rely on ShowForm having registered the default manager.
                    SplashScreenManager.Default.SetWaitFormCaption("Espere por favor...");
                    SplashScreenManager.Default.SetWaitFormDescription(string.Format("Descargando XML... {0} de {1}", i + 1, arreglo.Length));
                    DownloadXML(ID,Module, savePath, ref lsOperationSucceded);
                    if (!lsOperationSucceded)
                    {
                        lbAllSucceded = false;
                    }
                }
                if (SplashScreenManager.Default.IsSplashFormVisible)
                {
                    SplashScreenManager.Default.CloseWaitForm();
                }
                if (lbAllSucceded)
                {
                    MessageBox.Show("Proceso descarga XML finalizado.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // On any failure, the message lists every entry of ErrorList, one per line.
                    // This includes entries left over from earlier operations on this instance.
                    MessageBox.Show(string.Join(Environment.NewLine, ErrorList), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // This catch covers failures outside DownloadXML, such as a bad ID in the list.
                // Files written before the failure stay in savePath.
                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible)
                {
                    SplashScreenManager.Default.CloseWaitForm();
                }
                MessageBox.Show(string.Format("DownloadXMLSubSet:{0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows one report for all IDs. As in VisualizarPDF, each ID gets a QR code. Those codes
        /// are deleted as soon as PerformReport returns or fails, so they survive only if the
        /// report has finished reading them by then. An error is shown in a message.
        /// </summary>
        public void VisualizarPDFSubSet(string IDs, CLS_Enums_Info.InvoicesModule Module, CLS_Enums_Info.eCFDDirection Direction)
        {
            try
            {
                string[] arreglo = null;
                // Uses the same splitting rules as DownloadXMLSubSet.
                if (IDs.Contains(","))
                {
                    char D = ',';
                    string[] datos = IDs.Split(D);
                    arreglo = new string[datos.Length];
                    for (int x = 0; x < datos.Length; x++)
                    {
                        arreglo[x] = datos[x];
                    }
                }
                else
                {
                    arreglo = new string[1];
                    arreglo[0] = IDs;
                }

                CLS_ReportInfo _ReportInfo = null;
                CLS_ReportBAL _ReportBAL = new CLS_ReportBAL();

                ArrayList _ArrayListIDs = new ArrayList();
                string IDs2 = string.Empty;


                if (Module == CLS_Enums_Info.InvoicesModule.AuditaNET)
                {
                    _ReportInfo = _ReportBAL.GetReport("GetComprobantesSAT");
                }
                else
                {
                    _ReportInfo = _ReportBAL.GetReport("GetComprobantes");
                }

                if (_ReportInfo == null)
                {
                    throw new Exception("No se ha encontrado el reporte.");
                }

                int ID = 0;
                CLS_QRCodeBAL _QRCodeBAL = new CLS_QRCodeBAL();
                CLS_ResultInfo _Result = new CLS_ResultInfo();

                // Unlike DownloadPDFSubSet, the report is looked up once before the loop. Every ID
                // gets its QR code before the single report runs.
                for (int i = 0; i < arreglo.Length; i++)
                {
                    ID = Convert.ToInt32(arreglo[i]);
                    _Result = GetResult(ID, Module);
                    string strSelloSAT = GetSelloSAT(ID, Module);
                    if (_Result != null)
                    {
                        _QRCodeBAL.BuildAndInsertQRCode(99, _Result.Id, _Result.Total, _Result.TipoDeCambio, _Result.VersionCFDI, strSelloSAT, _Result.RFCEmisor, _Result.RFCReceptor, _Result.UUID, 2, Direction);
                    }
                    if (string.IsNullOrEmpty(IDs2))
                    {
                        IDs2 = ID.ToString();
                    }
                    else
                    {
                        IDs2 = string.Format("{0},{1}", IDs2, ID.ToString());
                    }
                }

                List<object> OL = new List<object>();
                // The IDs are rebuilt from the converted numbers, so "05, 8" reaches the report as
                // "5,8".
                _ArrayListIDs.Add(IDs2);

                try
                {
                    // PerformReport receives the report id and the ArrayList holding the one ID
                    // string.
                    new CLS_Report().PerformReport(_ReportInfo.Id, _ArrayListIDs, 0);
                }
                finally
                {
                    // Deletion runs for every ID in the list, also when PerformReport throws. In
                    // that case the exception then goes on to the outer catch.
                    foreach (string Item in arreglo)
                        _QRCodeBAL.DeleteQRCode(99, Convert.ToInt32(Item));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("VisualizarPDFSubSet:{0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Subset counterpart of DownloadPDF, showing a wait form instead of sending callbacks. An
        /// exception thrown at any ID stops the remaining IDs, closes the wait form and is shown in a message.
        /// </summary>
        public void DownloadPDFSubSet(string IDs, CLS_Enums_Info.InvoicesModule Module, string savePath, CLS_Enums_Info.eCFDDirection Direction)
        {
            try
            {
                string[] arreglo = null;

                // Uses the same splitting rules as DownloadXMLSubSet.
                if (IDs.Contains(","))
                {
                    char D = ',';
                    string[] datos = IDs.Split(D);
                    arreglo = new string[datos.Length];
                    for (int x = 0; x < datos.Length; x++)
                    {
                        arreglo[x] = datos[x];
                    }
                }
                else
                {
                    arreglo = new string[1];
                    arreglo[0] = IDs;
                }

                SplashScreenManager.ShowForm(new Form(), typeof(CoreFoundation.WaitForm1), true, true, false);
                if (SplashScreenManager.Default != null)
                {
                    if (!SplashScreenManager.Default.IsSplashFormVisible)
                    {
                        SplashScreenManager.Default.ShowWaitForm();
                    }
                    SplashScreenManager.Default.SetWaitFormDescription("Descargando PDF...");
                }

                CrystalDecisions.CrystalReports.Engine.ReportDocument _ReportDocument = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                int NumDocs = arreglo.Length;

                // Each ID is exported in its own pass, in the same order of steps as DownloadPDF.
                // The report is looked up again, the QR code is inserted, the PDF is written as
                // RFC_UUID.PDF and the QR row is deleted.
                for (int i = 0; i < arreglo.Length; i++)
                {
                    int ID = Convert.ToInt32(arreglo[i]);

                    CLS_ReportBAL _ReportBAL = new CLS_ReportBAL();
                    CLS_ReportInfo _ReportInfo = null;

                    if (Module == CLS_Enums_Info.InvoicesModule.AuditaNET)
                    {
                        _ReportInfo = _ReportBAL.GetReport("GetComprobantesSAT");
                    }
                    else 
                    {
                        _ReportInfo = _ReportBAL.GetReport("GetComprobantes");
                    }
                    if (_ReportInfo == null)
                    {
                        throw new Exception("No se encuentra el reporte");
                    }

                    CLS_ResultInfo _Resultinfo = new CLS_ResultInfo();
                    CLS_QRCodeBAL _QRCodeBAL = new CLS_QRCodeBAL();
                    _Resultinfo = GetResult(ID, Module);
                    string strSelloSAT = GetSelloSAT(ID, Module);
                    if (_Resultinfo != null)
                    {
                        _QRCodeBAL.BuildAndInsertQRCode(99, _Resultinfo.Id, _Resultinfo.Total, _Resultinfo.TipoDeCambio, _Resultinfo.VersionCFDI, strSelloSAT, _Resultinfo.RFCEmisor, _Resultinfo.RFCReceptor, _Resultinfo.UUID, 2, Direction);
                    }
                    string FileName = "";
                    FileName = _Resultinfo.RFC + "_" + _Resultinfo.UUID + ".PDF";

                    string FilePath = Path.Combine(savePath, FileName);
                    string RPTFilePath = _ReportBAL.GetRPTFilePath(Path.Combine(Application.StartupPath, "RPT"), _ReportInfo.Id);

                    System.Collections.Hashtable ht = new System.Collections.Hashtable();
                    // One ID is passed per export, so each PDF holds one invoice.
                    ht.Add("@gMaestraIds", ID.ToString());

                    SplashScreenManager.Default.SetWaitFormCaption("Espere por favor...");
                    SplashScreenManager.Default.SetWaitFormDescription(string.Format("Descargando PDF... {0} de {1}", i + 1, arreglo.Length));
                    using (CrystalDecisions.CrystalReports.Engine.ReportDocument _Report = CLS_Report.LoadRPT(RPTFilePath, ht))
                    {
                        _Report.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, FilePath);
                    }

                    // Reached only after a successful export. A thrown exception ends the loop in
                    // the catch and skips the remaining IDs.
                    _QRCodeBAL.DeleteQRCode(99, ID);
                }

                if (SplashScreenManager.Default.IsSplashFormVisible)
                {
                    SplashScreenManager.Default.CloseWaitForm();
                }
                // The completion message appears only when every ID was exported.
                MessageBox.Show("Proceso descarga PDF finalizado.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible)
                {
                    SplashScreenManager.Default.CloseWaitForm();
                }
                MessageBox.Show(string.Format("DownloadPDFSubSet:{0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Saves the four action buttons for configuration IntegradorId: Ver XML, Descargar XML,
        /// Ver PDF and Descargar PDF, in that order. Each button is saved only when FindBy finds
        /// none with the same configuration, program, section and prompt, so running this again
        /// adds no duplicates. It returns true for any positive IntegradorId, even when all four
        /// already existed, and otherwise returns false without saving anything.
        /// </summary>
        public bool AddBotonesVisualesToSubsetFacturas(int IntegradorId, CLS_Enums_Info.InvoicesModule Module)
        {
            string logo = string.Empty;
            int Id = 0;

            if (IntegradorId > 0)
            {

                Funciones.Funciones _Comprobante_Funciones = new Funciones.Funciones();
                CLS_Button _Button = new CLS_Button();
                CLS_ButtonInfo _ButtonInfo = new CLS_ButtonInfo();
                _ButtonInfo = new CLS_ButtonInfo();
                List<CLS_ButtonInfo> _ButtonInfoList = _Button.FindBy(_ButtonInfo);

                //Programa de VerXML
                _ButtonInfo = new CLS_ButtonInfo();
                _ButtonInfo.IdConfiguracion = IntegradorId;
                _ButtonInfo.ProgramName = CLS_ButtonInfo.eProgramName.eConfiguration.ToString();
                _ButtonInfo.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.eSubset.ToString();
                _ButtonInfo.Prompt = Proc_VerXML;
                // The filter object is searched on first. When nothing matches, the same object is
                // filled in and saved, so the key fields stored are the ones just searched for.
                _ButtonInfoList = _Button.FindBy(_ButtonInfo);
                if (_ButtonInfoList == null || _ButtonInfoList.Count <= 0)
                {
                    _ButtonInfo.IdConfiguracion = IntegradorId;
                    _ButtonInfo.ProgramName = CLS_ButtonInfo.eProgramName.eConfiguration.ToString();
                    _ButtonInfo.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.eSubset.ToString();
                    _ButtonInfo.Prompt = Proc_VerXML;
                    _ButtonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.eControlPanel;
                    _ButtonInfo.Description = "Mediante esta opción usted podrá visualizar el XML de la Factura.";
                    _ButtonInfo.ExeFullPath = "BlackListsNET.exe";
                    // This parameter line matches the Ver XML process from Conf_ProcesosFacturas,
                    // and a change to one has to be made in the other.
                    _ButtonInfo.ExeParameters = "&USR &PASS "+ (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamVerXml_Aud : ParamVerXml_Gda)  +" &ID";
                    _ButtonInfo.OptionTypeId = "0";
                    // Order runs from 1 to 4 across the four buttons, matching the process order
                    // of the subset.
                    _ButtonInfo.Order = 1;
                    _ButtonInfo.ProcessType = CLS_ButtonInfo.eType.eLocal;
                    _ButtonInfo.Enabled = true;
                    // The icon path is used only when the file exists. Otherwise the button is
                    // saved without an icon and nothing is uploaded.
                    logo = _Comprobante_Funciones.GetResourceIcon_Path("BtnVerXML_New");

                    // The icon is uploaded under the id that Save returns for this button.
                    if (!String.IsNullOrEmpty(logo) && System.IO.File.Exists(logo))
                    {
                        _ButtonInfo.IconPath = logo;
                    }
                    Id = _Button.Save(_ButtonInfo);
                    // The upload is recorded with the initials of the global current user.
                    if (!String.IsNullOrEmpty(logo) && System.IO.File.Exists(logo))
                        _Button.UploadIconImageFile(Id, logo, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                }
                //Programa de DescargarXML
                _ButtonInfo = new CLS_ButtonInfo();
                _ButtonInfo.IdConfiguracion = IntegradorId;
                _ButtonInfo.ProgramName = CLS_ButtonInfo.eProgramName.eConfiguration.ToString();
                _ButtonInfo.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.eSubset.ToString();
                _ButtonInfo.Prompt = Proc_DescargarXML;
                // Same find-or-create steps as above, for the Descargar XML prompt.
                _ButtonInfoList = _Button.FindBy(_ButtonInfo);
                if (_ButtonInfoList == null || _ButtonInfoList.Count <= 0)
                {
                    _ButtonInfo.IdConfiguracion = IntegradorId;
                    _ButtonInfo.ProgramName = CLS_ButtonInfo.eProgramName.eConfiguration.ToString();
                    _ButtonInfo.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.eSubset.ToString();
                    _ButtonInfo.Prompt = Proc_DescargarXML;
                    _ButtonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.eControlPanel;
                    _ButtonInfo.Description = "Mediante esta opción usted podrá Descargar el XML seleccionado.";
                    _ButtonInfo.ExeFullPath = "BlackListsNET.exe";
                    _ButtonInfo.ExeParameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamDescXml_Aud : ParamDescXml_Gda)  + " &ID";
                    _ButtonInfo.OptionTypeId = "0";
                    _ButtonInfo.Order = 2;
                    _ButtonInfo.ProcessType = CLS_ButtonInfo.eType.eLocal;
                    _ButtonInfo.Enabled = true;
                    logo = _Comprobante_Funciones.GetResourceIcon_Path("BtnDescXML_New");
                    if (!String.IsNullOrEmpty(logo) && System.IO.File.Exists(logo))
                    {
                        _ButtonInfo.IconPath = logo;
                    }
                    Id = _Button.Save(_ButtonInfo);
                    if (!String.IsNullOrEmpty(logo) && System.IO.File.Exists(logo))
                        _Button.UploadIconImageFile(Id, logo, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                }
                //Programa de VerPDF
                _ButtonInfo = new CLS_ButtonInfo();
                _ButtonInfo.IdConfiguracion = IntegradorId;
                _ButtonInfo.ProgramName = CLS_ButtonInfo.eProgramName.eConfiguration.ToString();
                _ButtonInfo.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.eSubset.ToString();
                _ButtonInfo.Prompt = Proc_VerPDF;
                // Same steps for Ver PDF. Its parameters end in &ID &ORIGEN, like the PDF
                // processes of the subset.
                _ButtonInfoList = _Button.FindBy(_ButtonInfo);
                if (_ButtonInfoList == null || _ButtonInfoList.Count <= 0)
                {
                    _ButtonInfo.IdConfiguracion = IntegradorId;
                    _ButtonInfo.ProgramName = CLS_ButtonInfo.eProgramName.eConfiguration.ToString();
                    _ButtonInfo.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.eSubset.ToString();
                    _ButtonInfo.Prompt = Proc_VerPDF;
                    _ButtonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.eControlPanel;
                    _ButtonInfo.Description = "Mediante esta opción usted podrá ver el PDF de la factura.";
                    _ButtonInfo.ExeFullPath = "BlackListsNET.exe";
                    _ButtonInfo.ExeParameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamVerPDF_Aud : ParamVerPDF_Gda)  + " &ID &ORIGEN";
                    _ButtonInfo.OptionTypeId = "0";
                    _ButtonInfo.Order = 3;
                    _ButtonInfo.ProcessType = CLS_ButtonInfo.eType.eLocal;
                    _ButtonInfo.Enabled = true;
                    logo = _Comprobante_Funciones.GetResourceIcon_Path("BtnVerPDF_New");
                    if (!String.IsNullOrEmpty(logo) && System.IO.File.Exists(logo))
                    {
                        _ButtonInfo.IconPath = logo;
                    }
                    Id = _Button.Save(_ButtonInfo);
                    if (!String.IsNullOrEmpty(logo) && System.IO.File.Exists(logo))
                        _Button.UploadIconImageFile(Id, logo, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                }
                //Programa de DescargarPDF
                _ButtonInfo = new CLS_ButtonInfo();
                _ButtonInfo.IdConfiguracion = IntegradorId;
                _ButtonInfo.ProgramName = CLS_ButtonInfo.eProgramName.eConfiguration.ToString();
                _ButtonInfo.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.eSubset.ToString();
                _ButtonInfo.Prompt = Proc_DescargarPDF;
                // Same steps for Descargar PDF, the last button, with Order 4.
                _ButtonInfoList = _Button.FindBy(_ButtonInfo);
                if (_ButtonInfoList == null || _ButtonInfoList.Count <= 0)
                {
                    _ButtonInfo.IdConfiguracion = IntegradorId;
                    _ButtonInfo.ProgramName = CLS_ButtonInfo.eProgramName.eConfiguration.ToString();
                    _ButtonInfo.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.eSubset.ToString();
                    _ButtonInfo.Prompt = Proc_DescargarPDF;
                    _ButtonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.eControlPanel;
                    _ButtonInfo.Description = "Mediante esta opción usted podrá descargar el PDF.";
                    _ButtonInfo.ExeFullPath = "BlackListsNET.exe";
                    _ButtonInfo.ExeParameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamDescPDF_Aud : ParamDescPDF_Gda) + " &ID &ORIGEN";
                    _ButtonInfo.OptionTypeId = "0";
                    _ButtonInfo.Order = 4;
                    _ButtonInfo.ProcessType = CLS_ButtonInfo.eType.eLocal;
                    _ButtonInfo.Enabled = true;
                    logo = _Comprobante_Funciones.GetResourceIcon_Path("BtnDescPDF_New");
                    if (!String.IsNullOrEmpty(logo) && System.IO.File.Exists(logo))
                    {
                        _ButtonInfo.IconPath = logo;
                    }
                    Id = _Button.Save(_ButtonInfo);
                    if (!String.IsNullOrEmpty(logo) && System.IO.File.Exists(logo))
                        _Button.UploadIconImageFile(Id, logo, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                }

                return true;
            }
            else
            {
                return false;
            }

        }

        #endregion

    }
}
