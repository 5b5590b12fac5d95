/*
 * Runs invoice actions for a grid of records: it lists the invoices for an RFC and origin, writes
 * each record's stored XML to disk, renders PDFs from a Crystal report, filters payment rows for
 * one invoice, and sets up the stored subset configuration and toolbar buttons that launch these
 * actions. The grid-driven methods run on worker threads started through
 * CLS_BackgroundCallBack.RunMethod. They report each stage by firing named steps, which
 * Callback_GralCallBack passes on to OnCallback for a form to act on. The methods that take a
 * comma-separated ID string run on their own and drive a DevExpress wait form and message boxes
 * directly. Failures are collected in ErrorList, and StopByError shows them. Each PDF path inserts
 * a QR entry for a record before the report is rendered and deletes it after export.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.Business.OptionType;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Comprobantes;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.GLOBAL;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.SAT;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.EDITOR;
using System.Xml;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using System.Windows;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Comprobantes
{
    /// <summary>
    /// Holds one data-access object, one background callback and one settings object. Worker
    /// methods talk to the UI only through StepCustom names: SHOWLOADING, LOADONGRID, HIDELOADING,
    /// FINISHED, SHOWERROR and LOADREPORTRPT. The receiving form must handle all of these, and it
    /// must accept HIDELOADING several times in a row.
    /// </summary>
    public class ComprobantesBAL
    {
        #region Members

        /// <summary>
        /// Created by SetThread in both constructors. RunMethod starts the worker threads, and
        /// FireEvent sends each step through Callback_GralCallBack.
        /// </summary>
        protected CLS_BackgroundCallBack callback;
        /// <summary>
        /// Codes under which GetCreateSubsetFacturasByPagos looks up, or first creates, the subset
        /// configuration for each module. Changing one makes the next call build a new subset
        /// instead of finding the saved one.
        /// </summary>
        public const string m_DefaultSubsetCodeFactByPagAuditaNET = "SubSetFactByPagosAuditaNET_LN";
        public const string m_DefaultSubsetCodeFactByPagGuardata = "SubSetFactByPagosGuardata_LN";
        /// <summary>
        /// Action tokens placed between "&amp;USR &amp;PASS" and "&amp;ID" in the parameter strings
        /// of subset processes and buttons. There is one per action and module; _Aud is picked only
        /// for the module tested in each ternary, and _Gda for any other value.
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

        #endregion

        #region Properties

        /// <summary>
        /// Settings for this instance. Its FORM flag decides whether most Start methods and
        /// LoadPayment launch work, and whether fired steps reach OnCallback.
        /// </summary>
        public virtual CLS_LorvavexProcess_Info LorvavexProcess { get; set; }

        /// <summary>
        /// Created on first use by AddError or StopByError. Nothing in this class clears it, so
        /// StopByError joins every message added since the instance was built. DownloadXMLSubSet
        /// counts the entries first so that it shows only its own.
        /// </summary>
        public List<string> ErrorList { get; set; }

        #endregion

        /// <summary>
        /// Data access for invoice lists, stored results and seals. It is created with the instance
        /// and shared by every method.
        /// </summary>
        private ComprobantesDAL ComprobanteDAL = new ComprobantesDAL();

        /// <summary>
        /// Display texts used both as subset process names and as button prompts.
        /// AddBotonesVisualesToSubsetFacturas finds existing buttons by prompt, so renaming one of
        /// these makes it create a second button for the same action.
        /// </summary>
        public string Proc_VerXML = "Ver XML";
        public string Proc_DescargarXML = "Descargar XML";
        public string Proc_VerPDF = "Ver PDF";
        public string Proc_DescargarPDF = "Descargar PDF";
        public string Proc_PagosRelacionados = "Pagos Relacionados";

        #region Constructors

        /// <summary>
        /// Settings are filled before SetThread creates the callback. The built-in values have FORM
        /// false, so the Start methods that test FORM do nothing until SetProcess supplies settings
        /// with FORM true.
        /// </summary>
        public ComprobantesBAL()
        {
            GetProcess();
            SetThread();
        }
        /// <summary>
        /// The passed settings are copied, not kept by reference, so changes the caller makes later
        /// do not reach this instance.
        /// </summary>
        public ComprobantesBAL(CLS_LorvavexProcess_Info _LorvavexProcess)
        {
            SetProcess(_LorvavexProcess);
            SetThread();
        }

        #endregion

        #region Events

        /// <summary>
        /// Handler signature for OnCallback. The handler receives the response object of each
        /// forwarded step, with fields such as StepCustom, MssgDet, MssgGral, Obj, TableValue or
        /// ObjList, depending on the sender.
        /// </summary>
        public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);

        /// <summary>
        /// Callback_GralCallBack raises this only when LorvavexProcess.FORM is true, and never for
        /// CONTROLARDESDEAQUI.
        /// </summary>
        public event Callback OnCallback;

        #endregion

        #region Methods

        /// <summary>
        /// Starts LoadPaymentArticulo on a worker thread. It does nothing when the settings are
        /// missing or FORM is false.
        /// </summary>
        public virtual void LoadPayment(DataTable dt, string UUID)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    // The lambda captures dt and UUID, so the worker reads the caller's table. If
                    // the table changes while the filter runs, the rows it gets will differ.
                    callback.RunMethod(new System.Threading.Thread(() => LoadPaymentArticulo(dt, UUID)));
                }
            }
        }

        /// <summary>
        /// Permite agregar errores a la lista de errores
        /// </summary>
        /// <param name="_error"></param>
        public virtual void AddError(string _error)
        {
            // Creating the list here lets AddError be called before anything else has touched
            // ErrorList. Messages are kept in the order they were added.
            if (ErrorList == null) ErrorList = new List<string>();
            // Callers add "MethodName:message", and StopByError joins the entries with no
            // separator. Two errors therefore appear as one run of text, such as "DownloadXML:a
            // DownloadXML:b" without the space.
            ErrorList.Add(_error);
        }
        /// <summary>
        /// Sends HIDELOADING, then SHOWERROR with the joined messages. The wait indicator is
        /// dismissed before the error text is shown.
        /// </summary>
        public virtual void StopByError()
        {
            // Guarantees string.Join a list. With no recorded errors, SHOWERROR carries an empty
            // message.
            if (ErrorList == null) ErrorList = new List<string>();
            callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "HIDELOADING"
            });
            callback.FireEvent(new CLS_BackgroundResponseInfo()
            {
                StepCustom = "SHOWERROR",
                MssgGral = string.Join("", ErrorList)
            });
        }

        /// <summary>
        /// Fills built-in settings only when none exist, so it does not overwrite settings given
        /// earlier. The values set ISAUTO true and both SERVER0 and FORM false.
        /// </summary>
        public virtual void GetProcess()
        {
            try
            {
                if (LorvavexProcess == null)
                {
                    var p = new CLS_LorvavexProcess_BAL();
                    LorvavexProcess = new CLS_LorvavexProcess_Info()
                    {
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
            catch (Exception e)
            {
                // Records the failure with the method prefix, the same format the other methods
                // use, and then tries to report it.
                AddError(string.Format("GetProcess:{0}", e.Message));
                StopByError();
            }
        }
        /// <summary>
        /// Copies ten fields one at a time into the object this instance owns. A null argument
        /// leaves the existing, or newly created, object unchanged.
        /// </summary>
        public virtual void SetProcess(CLS_LorvavexProcess_Info _LorvavexProcess)
        {
            // Ensures there is a target object to copy into. With a null argument this is the only
            // effect.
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
        /// Runs the invoice query on a worker thread only when the settings exist and FORM is true.
        /// Otherwise it returns without doing any work or firing any events.
        /// </summary>
        public virtual void StartForm(string RFC, string Origin, CLS_Enums_Info.InvoicesModule Module)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new System.Threading.Thread(() => GetRelatedInvoicesByRFCAandOrigin(RFC, Origin, Module)));
            }
        }
        /// <summary>
        /// Same gate as StartForm. The worker reads the grid selector's selection and clears it
        /// when it finishes successfully.
        /// </summary>
        public virtual void StartDownloadXML(LORVAVEX.MINETRA.WinForms.Common.GridCheckBoxRowSelector TempGridCheckMark, CLS_Enums_Info.InvoicesModule Module, string savePath)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new System.Threading.Thread(() => DownloadXML(TempGridCheckMark, Module, savePath)));
            }
        }
        /// <summary>
        /// Starts DownloadXMLSubSet in every branch, whatever the settings or FORM hold. That
        /// method reports through a wait form and message boxes instead of events.
        /// </summary>
        public virtual void StartDownloadXMLSubSet(string IDs, CLS_Enums_Info.InvoicesModule Module, string savePath)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new System.Threading.Thread(() => DownloadXMLSubSet(IDs, Module, savePath)));
                else
                    callback.RunMethod(new System.Threading.Thread(() => DownloadXMLSubSet(IDs, Module, savePath)));
            }
            else
            {
                callback.RunMethod(new System.Threading.Thread(() => DownloadXMLSubSet(IDs, Module, savePath)));
            }
        }
        /// <summary>
        /// Starts VisualizarPDF on a worker thread only when FORM is true. Direction is passed on
        /// to each QR entry built.
        /// </summary>
        public virtual void StartViewPDF(LORVAVEX.MINETRA.WinForms.Common.GridCheckBoxRowSelector TempGridCheckMark, CLS_Enums_Info.InvoicesModule Module, CLS_Enums_Info.eCFDDirection Direction)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new System.Threading.Thread(() => VisualizarPDF(TempGridCheckMark, Module, Direction)));
            }
        }
        /// <summary>
        /// Starts DownloadPDF on a worker thread only when FORM is true. The files are written to
        /// savePath.
        /// </summary>
        public virtual void StartDownLoadPDF(LORVAVEX.MINETRA.WinForms.Common.GridCheckBoxRowSelector TempGridCheckMark, CLS_Enums_Info.InvoicesModule Module, string savePath, CLS_Enums_Info.eCFDDirection Direction)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new System.Threading.Thread(() => DownloadPDF(TempGridCheckMark, Module, savePath, Direction)));
            }
        }

        /// <summary>
        /// Every FireEvent from this instance goes to Callback_GralCallBack, which filters and
        /// forwards it. Calling this again replaces the callback object used by later Start calls.
        /// </summary>
        public virtual void SetThread()
        {
            callback = new CLS_BackgroundCallBack();
            callback.GralCallBack += Callback_GralCallBack;
        }

        //Obtner comprobantes por RFC
        public virtual void GetRelatedInvoicesByRFCAandOrigin(string RFC, string Origin, CLS_Enums_Info.InvoicesModule Module)
        {
            // Fires SHOWLOADING, then a second SHOWLOADING with new text, then LOADONGRID carrying
            // the DataSet in Obj, then HIDELOADING. Any failure skips the remaining steps and goes
            // to StopByError.
            try
            {
                var result = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Obteniendo Comprobantes",
                    MssgGral = "Por favor espere..."
                });

                var icb = new ComprobantesBAL();

                // The overload reports failure through the ref flag instead of throwing. When the
                // flag is false, the reason is already in ErrorList.
                var facturas = GetRelatedInvoicesByRFCAandOrigin(RFC, Origin, Module, ref result);

                // The empty exception only forces the jump to the catch block. Its text is not
                // used, because StopByError shows ErrorList instead.
                if (!result) throw new Exception();

                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Cargando Comprobantes",
                    MssgGral = "Por favor espere..."
                });
                // The grid data travels in Obj as a DataSet here, whereas LoadPaymentArticulo
                // sends a DataTable in TableValue. The handler has to read the field that matches
                // the sender.
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRID",
                    Obj = facturas
                });
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HIDELOADING"
                });
            }
            catch (Exception ex)
            {
                StopByError();
            }
            finally
            {
                // The finally block fires HIDELOADING again. A successful run therefore sends it
                // twice, and a failed run sends it after SHOWERROR.
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HIDELOADING"
                });
            }
        }
        /// <summary>
        /// Returns the data-access DataSet and sets _result to true. On any exception it sets
        /// _result to false, adds "GetRelatedInvoicesByRFCAandOrigin:" plus the message, and
        /// returns null.
        /// </summary>
        public virtual DataSet GetRelatedInvoicesByRFCAandOrigin(string RFC, string Origin, CLS_Enums_Info.InvoicesModule Module, ref bool _result)
        {
            try
            {
                var resultado = ComprobanteDAL.GetRelatedInvoicesByRFCAandOrigin(RFC, Origin, Module);
                _result = true;

                return resultado;
            }
            catch (Exception e)
            {
                _result = false;
                AddError(string.Format("GetRelatedInvoicesByRFCAandOrigin:{0}", e.Message));
                return null;
            }
        }
        /// <summary>
        /// Any failure from the data layer reaches callers as a plain Exception carrying only the
        /// original message. The original exception type and stack are not kept.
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
        /// Returns the stored seal text that the PDF paths pass to the QR builder. Failures are
        /// wrapped in the same way as in GetResult.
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

        //XML
        public virtual void DownloadXML(LORVAVEX.MINETRA.WinForms.Common.GridCheckBoxRowSelector TempGridCheckMark, CLS_Enums_Info.InvoicesModule Module, string savePath)
        {
            // Writes one XML file per checked row, in selection order. The first row that fails
            // ends the loop, so later rows are not written, no FINISHED step is sent and the
            // selection stays in place.
            try
            {
                // With no checked rows, the only thing that happens is the HIDELOADING step in the
                // finally block.
                if (TempGridCheckMark.SelectedCount > 0)
                {
                    var total = TempGridCheckMark.SelectedCount;
                    for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                    {
                        var result = true;
                        callback.FireEvent(new CLS_BackgroundResponseInfo()
                        {
                            StepCustom = "SHOWLOADING",
                            MssgDet = string.Format("Descargando XML {0} de {1}", i + 1, total),
                            MssgGral = "Por favor espere..."
                        });
                        // The wait is 500 ms per row, so ten selected rows spend 5 seconds in
                        // these pauses alone, on top of the query and file time.
                        System.Threading.Thread.Sleep(500);
                        // Reads the "ID" column of the selected row as text and converts it. A
                        // missing or non-numeric value throws and takes the error path.
                        int id = Convert.ToInt32((TempGridCheckMark.GetSelectedRow(i) as DataRowView)["ID"].ToString());
                        DownloadXML(id, Module, savePath, ref result);
                        if (!result) throw new Exception();
                    }
                    // HIDELOADING and FINISHED with BoolValue true are reached only when every row
                    // was written.
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "HIDELOADING"
                    });
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "FINISHED",
                        BoolValue = true
                    });
                    // The selection is cleared only on success, so after a failure the same rows
                    // can be tried again.
                    TempGridCheckMark.ClearSelection();
                }
            }
            catch (Exception ex)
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
        /// Writes one record's XML to savePath as "RFC_UUID.xml"; for example, RFC "ABC" and UUID
        /// "X1" give ABC_X1.xml. On success _result is left as passed in, so callers set it to true
        /// before calling.
        /// </summary>
        public void DownloadXML(int ID, CLS_Enums_Info.InvoicesModule Module, string savePath, ref bool _result)
        {
            try
            {
                CLS_ResultInfo cbrInfo = new CLS_ResultInfo();
                cbrInfo = GetResult(ID, Module);
                // A record whose XML column is null is reported with its UUID, and no file is
                // created.
                if (cbrInfo.XML == null) throw new Exception("No se encontro el XML del UUID: " + cbrInfo.UUID);
                var xml = new XmlDocument();
                string cleanedXML = cbrInfo.XML.Trim();
                // Removes whitespace that sits between a closing ">" and the next "<". For
                // example, "<a>\n  <b/>" becomes "<a><b/>", and "<a>  </a>" becomes "<a></a>".
                // Text that contains other characters is kept as it is.
                cleanedXML = Regex.Replace(cleanedXML, @">\s+<", "><", RegexOptions.IgnorePatternWhitespace);
                // StreamWriter(path) replaces any existing file of the same name and writes UTF-8
                // without a byte-order mark.
                StreamWriter writer = new StreamWriter(Path.Combine(savePath, String.Format("{0}_{1}.xml", cbrInfo.RFC, cbrInfo.UUID)));
                writer.Write(cleanedXML);
                writer.Close();

            }
            catch (Exception e)
            {
                // The error is recorded and the method returns normally. Each caller decides
                // whether to stop: DownloadXML on the grid throws, while DownloadXMLSubSet goes on
                // to the next ID.
                _result = false;
                AddError(String.Format("DownloadXML:{0}", e.Message));
            }
        }

        //PDF
        public virtual void VisualizarPDF(LORVAVEX.MINETRA.WinForms.Common.GridCheckBoxRowSelector TempGridCheckMark, CLS_Enums_Info.InvoicesModule Module, CLS_Enums_Info.eCFDDirection Direction)
        {
            // Builds a QR entry for each checked row, joins their IDs into one comma list, and
            // passes the report id, that list and the last row's ID to the form through
            // LOADREPORTRPT, which renders the report.
            try
            {
                if (TempGridCheckMark.SelectedCount > 0)
                {
                    CLS_ReportInfo cri = null;
                    var rbl = new CLS_ReportBAL();
                    ArrayList array = new ArrayList();
                    string ids = String.Empty;
                    // Picks report "GetComprobantesSAT" for the tested module and
                    // "GetComprobantes" for any other. VisualizarPDFSubSet, DownloadPDF and
                    // DownloadPDFSubSet use the same rule.
                    if (Module == CLS_Enums_Info.InvoicesModule.AuditaNET)
                        cri = rbl.GetReport("GetComprobantesSAT");
                    else
                        cri = rbl.GetReport("GetComprobantes");

                    // A missing report ends the run before any QR entry is built.
                    if (cri == null) throw new Exception("No se ha encontrado el reporte.");

                    int ID = 0;
                    int x = 0;
                    int total = TempGridCheckMark.SelectedCount;
                    CLS_QRCodeBAL qrBal = new CLS_QRCodeBAL();
                    CLS_ResultInfo cbrInfo = new CLS_ResultInfo();
                    // Each row shows its own progress text, for example "Procesando comprobantes 2
                    // de 3".
                    for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                    {
                        callback.FireEvent(new CLS_BackgroundResponseInfo()
                        {
                            StepCustom = "SHOWLOADING",
                            MssgDet = string.Format("Procesando comprobantes {0} de {1}", i + 1, total),
                            MssgGral = "Por favor espere..."
                        });
                        ID = Convert.ToInt32((TempGridCheckMark.GetSelectedRow(i) as DataRowView)["ID"].ToString());
                        // Every selected invoice gets its QR entry, stored under 99 with the
                        // record's Id, when GetResult returns a record.
                        cbrInfo = GetResult(ID, Module);
                        // The seal is read separately from the result record and passed to the QR
                        // builder together with the record's totals, RFCs and UUID.
                        string selloCFDI = GetSelloSAT(ID, Module);
                        if (cbrInfo != null) qrBal.BuildAndInsertQRCode(99, cbrInfo.Id, cbrInfo.Total, cbrInfo.TipoDeCambio, cbrInfo.VersionCFDI, selloCFDI, cbrInfo.RFCEmisor, cbrInfo.RFCReceptor, cbrInfo.UUID, 2, Direction);
                        // Keeps the comma list in selection order. Checked rows 4 and then 9 give
                        // "4,9".
                        if (string.IsNullOrEmpty(ids))
                        {
                            ids = ID.ToString();
                        }
                        else
                        {
                            ids = string.Format("{0},{1}", ids, ID.ToString());
                        }
                        x += 1;
                    }

                    List<object> parametros = new List<object>();
                    // The ArrayList holds a single element, the whole comma list, not one element
                    // per ID.
                    array.Add(ids);

                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = "Visualizando PDF",
                        MssgGral = "Por favor espere..."
                    });

                    // The form reads ObjList by position: report id first, then the ArrayList,
                    // then ID. After the loop, ID holds the last selected row.
                    int intIdReport = cri.Id;
                    parametros.Add(intIdReport);
                    parametros.Add(array);
                    parametros.Add(ID);
                    // This HIDELOADING carries StrValue "VerPDF" and BoolValue true, which lets
                    // the handler tell it apart from a plain hide.
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "HIDELOADING",
                        StrValue = "VerPDF",
                        BoolValue = true
                    });
                    // LOADREPORTRPT is fired after the hide, so the report opens once the wait
                    // indicator is gone.
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "LOADREPORTRPT",
                        ObjList = parametros
                    });

                    // The selection is cleared only if every step before this one succeeded.
                    TempGridCheckMark.ClearSelection();
                }
            }
            catch (Exception ex)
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
        public virtual void DownloadPDF(LORVAVEX.MINETRA.WinForms.Common.GridCheckBoxRowSelector TempGridCheckMark, CLS_Enums_Info.InvoicesModule Module, string savePath, CLS_Enums_Info.eCFDDirection Direction)
        {
            // For each checked row: find the report, insert the QR entry, load the RPT file with
            // @gMaestraIds set to that single ID, export it to savePath as "RFC_UUID.PDF", and
            // delete the QR entry. Any exception ends the loop and goes to StopByError.
            try
            {
                // With no checked rows, only the finally HIDELOADING is sent.
                if (TempGridCheckMark.SelectedCount > 0)
                {
                    CrystalDecisions.CrystalReports.Engine.ReportDocument report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    var total = TempGridCheckMark.SelectedCount;
                    for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                    {
                        callback.FireEvent(new CLS_BackgroundResponseInfo()
                        {
                            StepCustom = "SHOWLOADING",
                            MssgDet = string.Format("Descargando PDF {0} de {1}", i + 1, total),
                            MssgGral = "Por favor espere..."
                        });
                        int id = Convert.ToInt32((TempGridCheckMark.GetSelectedRow(i) as DataRowView)["ID"].ToString());
                        // The report lookup is repeated for every row. A missing report stops the
                        // run at the first row, before any file is written.
                        CLS_ReportBAL rbl = new CLS_ReportBAL();

                        CLS_ReportInfo cri = null;
                        if (Module == CLS_Enums_Info.InvoicesModule.AuditaNET)
                            cri = rbl.GetReport("GetComprobantesSAT");
                        else
                            cri = rbl.GetReport("GetComprobantes");

                        if (cri == null) throw new Exception("No se encuentra el reporte");
                        //--------------
                        //QR
                        CLS_ResultInfo cbrInfo = new CLS_ResultInfo();
                        CLS_QRCodeBAL qrBal = new CLS_QRCodeBAL();
                        cbrInfo = GetResult(id, Module);
                        string selloCFDI = GetSelloSAT(id, Module);
                        // The QR entry is inserted before the export and deleted right after it,
                        // so it exists only while this row's PDF is produced.
                        if (cbrInfo != null) qrBal.BuildAndInsertQRCode(99, cbrInfo.Id, cbrInfo.Total, cbrInfo.TipoDeCambio, cbrInfo.VersionCFDI, selloCFDI, cbrInfo.RFCEmisor, cbrInfo.RFCReceptor, cbrInfo.UUID, 2, Direction);
                        //QR
                        string name = String.Format("{0}_{1}.PDF", cbrInfo.RFC, cbrInfo.UUID);
                        // The file name follows the same RFC_UUID pattern as the XML export, with
                        // the extension ".PDF".
                        String archivo = System.IO.Path.Combine(savePath, name);
                        //--------------
                        string filepath = rbl.GetRPTFilePath(System.IO.Path.Combine(Application.StartupPath, @"RPT"), cri.Id);
                        Hashtable parametros = new Hashtable();
                        // Here @gMaestraIds receives a single ID as text, for example "9", not a
                        // comma list.
                        parametros.Add("@gMaestraIds", id.ToString());

                        // The using block disposes the loaded document after the export, and also
                        // when ExportToDisk throws.
                        using (var doc = WinForms.eBook.CLS_Report.LoadRPT(filepath, parametros))
                        {
                            doc.ExportToDisk(ExportFormatType.PortableDocFormat, archivo);
                        }
                        //Eliminar codigo QR despues de crear PDF
                        qrBal.DeleteQRCode(99, id);
                    }
                    // These steps run only after every row has been exported, and the selection is
                    // then cleared.
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "HIDELOADING"
                    });
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "FINISHED",
                        BoolValue = true
                    });
                    TempGridCheckMark.ClearSelection();
                }
            }
            catch (Exception ex)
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

        //Cargar pagos
        public virtual void LoadPaymentArticulo(DataTable dt, string UUID)
        {
            // Filters the payment rows that belong to one invoice and sends them to the grid.
            // Errors go to StopByError, which also hides the loading indicator, so there is no
            // finally block that hides it.
            try
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Cargando complementos de pago",
                    MssgGral = "Por favor espere..."
                });

                DataTable dtPago = new DataTable();
                // Doubles each single quote so the filter expression stays valid. A UUID "A'B"
                // becomes UUIDFACTURA='A''B'. A null UUID formats as UUIDFACTURA='', which matches
                // only rows with an empty value.
                DataRow[] filtro = dt.Select(string.Format("UUIDFACTURA='{0}'", UUID?.Replace("'", "''")));
                // Clone copies the columns and no rows. ImportRow then copies each matching row,
                // so the caller's table is not changed.
                dtPago = dt.Clone();
                foreach (DataRow dr in filtro)
                {
                    dtPago.ImportRow(dr);
                }

                // With no matches the grid receives an empty table that still has all of the
                // source columns.
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRID",
                    TableValue = dtPago
                });

                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HIDELOADING"
                });

            }
            catch (Exception ex)
            {
                // StopByError fires HIDELOADING and then SHOWERROR with every message collected so
                // far.
                StopByError();
            }
            finally
            {
            }
        }

        #endregion

        #region Control Callbacks

        /// <summary>
        /// Receives every FireEvent from this instance's callback. The step name decides whether
        /// the step is dropped or forwarded.
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            switch (e.Response.StepCustom)
            {
                // This step is consumed here and does not reach OnCallback.
                case "CONTROLARDESDEAQUI":
                    //Esto controla el valor del detallado que se muestra en la ventana de Espera
                    return;
                default:
                    break;
            }

            // Missing settings count as FORM false.
            if (LorvavexProcess != null ? LorvavexProcess.FORM : false) OnCallback(this, e.Response);
        }

        /// <summary>
        /// Returns the saved subset for the module's code. Missing processes or master-detail links
        /// are filled in and saved. A new subset is created when none exists, or null is returned
        /// when the master report id is not positive.
        /// </summary>
        public CLS_SubsetInfo GetCreateSubsetFacturasByPagos(CLS_Enums_Info.InvoicesModule Module)
        {
            string sqlFacturas = string.Empty;
            string sqlPagos = string.Empty;
            string code = string.Empty;
            string sqlSubset = string.Empty;
            string SubSetTitle = string.Empty;

            // A module that matches neither test leaves code, report names and title empty, and
            // the lookups below use those empty values.
            if (Module == CLS_Enums_Info.InvoicesModule.Guardata)
            {
                sqlFacturas = "GetFacturasLN_Guardata";
                sqlPagos = "GetPagosLN_Guardata";
                code = m_DefaultSubsetCodeFactByPagGuardata;
                SubSetTitle = @"Facturas y Pagos de RFC en listas negras Guardata";
            }

            if (Module == CLS_Enums_Info.InvoicesModule.AuditaNET)
            {
                sqlFacturas = "GetFacturasLN_AuditaNET";
                sqlPagos = "GetPagosLN_AuditaNET";
                code = m_DefaultSubsetCodeFactByPagAuditaNET;
                SubSetTitle = @"Facturas y Pagos de RFC en listas negras AuditaNET";
            }

            CLS_SubSet sBl = new CLS_SubSet();
            CLS_SubsetInfo ss = sBl.GetSubSetConfiguration(code);
            if (ss != null)
            {
                // The repair path runs when the process list is empty or the link field is empty.
                // A subset that already has both is returned without being saved.
                if (ss.Processes.Count == 0 || string.IsNullOrEmpty(ss.RelationShipFieldEnc))
                {
                    var rptBal = new CLS_ReportBAL();
                    // The detail report id is looked up here even when only the processes are
                    // missing. In that case it goes unused.
                    int intIdReporteDetalle = rptBal.GetId(sqlPagos);

                    List<CLS_SubsetProcessInfo> lsPInfo = new List<CLS_SubsetProcessInfo>();
                    lsPInfo = Conf_ProcesosFacturas(Module);
                    // Processes are added only to an empty list, so a saved subset with processes
                    // is not given duplicates.
                    if (ss.Processes.Count == 0)
                    {
                        foreach (var p in lsPInfo)
                        {
                            ss.Processes.Add(p);
                        }
                    }
                    // Links master column "UUID" to detail column "UUIDFACTURA", the same column
                    // LoadPaymentArticulo filters on.
                    if (string.IsNullOrEmpty(ss.RelationShipFieldEnc))
                    {
                        ss.SourceDetail = true;
                        ss.SourceIdDetail = intIdReporteDetalle;
                        ss.SourceTypeDetail = CLS_SubsetInfo.eSubSetSourceType.Report;
                        ss.RelationShipFieldEnc = "UUID";
                        ss.RelationShipFieldDet = "UUIDFACTURA";
                    }
                    // Save returns the stored id, which is written back so the returned object
                    // matches the saved record.
                    var intSavedId = sBl.Save(ss);
                    ss.Id = intSavedId;
                }
                return ss;
            }
            else
            {
                var rptBal = new CLS_ReportBAL();
                int intIdReporte = rptBal.GetId(sqlFacturas);
                int intIdReporteDetalle = rptBal.GetId(sqlPagos);
                // Only the master report id must be positive. The detail id is stored whatever
                // value it has.
                if (intIdReporte > 0)
                {
                    ss = new CLS_SubsetInfo();
                    ss.Processes = new List<CLS_SubsetProcessInfo>();
                    // The new subset is read-only, allows several selected rows, and shows the
                    // Excel and preview buttons but not the email button.
                    ss.AllowEdit = false;
                    ss.AllowNew = false;
                    ss.Code = code;
                    ss.DisplayEmailButton = false;
                    ss.DisplayExcelButton = true;
                    ss.DisplayPreviewButton = true;
                    ss.MultiSelect = true;
                    ss.SourceId = intIdReporte;
                    ss.SourceType = CLS_SubsetInfo.eSubSetSourceType.Report;
                    ss.Title = SubSetTitle;
                    ss.SourceDetail = true;
                    ss.SourceIdDetail = intIdReporteDetalle;
                    ss.SourceTypeDetail = CLS_SubsetInfo.eSubSetSourceType.Report;
                    ss.RelationShipFieldEnc = "UUID";
                    ss.RelationShipFieldDet = "UUIDFACTURA";
                    List<CLS_SubsetProcessInfo> lsPInfo = new List<CLS_SubsetProcessInfo>();
                    // The same four processes used in the repair path are attached to the new
                    // subset.
                    lsPInfo = Conf_ProcesosFacturas(Module);
                    foreach (var p in lsPInfo)
                    {
                        ss.Processes.Add(p);
                    }
                    var intSavedId = sBl.Save(ss);
                    ss.Id = intSavedId;
                    return ss;
                }
                else
                {
                    return null;
                }
            }
        }

        private List<CLS_SubsetProcessInfo> Conf_ProcesosFacturas(CLS_Enums_Info.InvoicesModule Module)
        {
            // Returns four processes in a fixed order: view XML, download XML, view PDF and
            // download PDF. Each one runs BlackListsNET.exe, is hidden and is not followed by a
            // refresh.
            List<CLS_SubsetProcessInfo> lsPInfo = new List<CLS_SubsetProcessInfo>();
            try
            {
                //(1)
                CLS_SubsetProcessInfo _SubSetProcessInfo = new CLS_SubsetProcessInfo();
                _SubSetProcessInfo.ProcessName = this.Proc_VerXML;
                _SubSetProcessInfo.FullPath = "BlackListsNET.exe";
                // For the tested module this builds "&USR &PASS VERXMLAUD &ID". Any other module
                // gets "&USR &PASS VERXMLGDA &ID".
                _SubSetProcessInfo.Parameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamVerXml_Aud : ParamVerXml_Gda) + " &ID";
                _SubSetProcessInfo.UpdateAfterExecution = false;
                _SubSetProcessInfo.Visible = false;
                lsPInfo.Add(_SubSetProcessInfo);

                //(2)
                _SubSetProcessInfo = new CLS_SubsetProcessInfo();
                _SubSetProcessInfo.ProcessName = this.Proc_DescargarXML;
                _SubSetProcessInfo.FullPath = "BlackListsNET.exe";
                _SubSetProcessInfo.Parameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamDescXml_Aud : ParamDescXml_Gda) + " &ID";
                _SubSetProcessInfo.UpdateAfterExecution = false;
                _SubSetProcessInfo.Visible = false;
                lsPInfo.Add(_SubSetProcessInfo);

                //(3)
                _SubSetProcessInfo = new CLS_SubsetProcessInfo();
                _SubSetProcessInfo.ProcessName = this.Proc_VerPDF;
                _SubSetProcessInfo.FullPath = "BlackListsNET.exe";
                // Only the two PDF processes append "&ORIGEN" after "&ID".
                _SubSetProcessInfo.Parameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamVerPDF_Aud : ParamVerPDF_Gda) + " &ID &ORIGEN";
                _SubSetProcessInfo.UpdateAfterExecution = false;
                _SubSetProcessInfo.Visible = false;
                lsPInfo.Add(_SubSetProcessInfo);

                //(4)
                _SubSetProcessInfo = new CLS_SubsetProcessInfo();
                _SubSetProcessInfo.ProcessName = this.Proc_DescargarPDF;
                _SubSetProcessInfo.FullPath = "BlackListsNET.exe";
                _SubSetProcessInfo.Parameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamDescPDF_Aud : ParamDescPDF_Gda) + " &ID &ORIGEN";
                _SubSetProcessInfo.UpdateAfterExecution = false;
                _SubSetProcessInfo.Visible = false;
                lsPInfo.Add(_SubSetProcessInfo);
            }
            catch (Exception e)
            {
                // Failures are rethrown with the method name added in front of the message.
                throw new Exception("Conf_ProcesosFacturas: " + e.Message);
            }

            return lsPInfo;
        }

        public void DownloadXMLSubSet(string IDs, CLS_Enums_Info.InvoicesModule Module, string savePath)
        {
            // Writes the XML file for each ID in a comma list. Progress is shown on a DevExpress
            // wait form, and the outcome in message boxes. Unlike DownloadXML on the grid, one
            // failed ID does not stop the others.
            try
            {
                string[] vIDs = null;
                // "4,9" splits into "4" and "9", and "4" alone becomes a one-element array.
                // Entries are not trimmed, but Convert.ToInt32 accepts surrounding spaces, so "4,
                // 9" still works. An empty entry, as in "4,", throws FormatException.
                if (IDs.Contains(","))
                {
                    char sep = ',';
                    var ids = IDs.Split(sep);
                    vIDs = new string[ids.Length];
                    for (int i = 0; i < ids.Length; i++)
                    {
                        vIDs[i] = ids[i];
                    }
                }
                else
                {
                    vIDs = new string[1];
                    vIDs[0] = IDs;
                }

                //Espera-----------------------------------------------------
                SplashScreenManager.ShowForm(new System.Windows.Forms.Form(), typeof(WaitForm1), true, true, false);
                // The wait form is shown only if it is not already visible, and then its
                // description is set.
                if (SplashScreenManager.Default != null)
                {
                    if (!SplashScreenManager.Default.IsSplashFormVisible)
                        SplashScreenManager.Default.ShowWaitForm();
                    SplashScreenManager.Default.SetWaitFormDescription("Descargando XML...");
                }
                //-----------------------------------------------------------

                int errCount = ErrorList == null ? 0 : ErrorList.Count;
                // errCount, taken just before this loop, marks where this run's messages begin in
                // ErrorList. A failing ID is recorded there, and the loop moves on.
                for (int i = 0; i < vIDs.Length; i++)
                {
                    var result = true;
                    // A non-numeric entry throws here and leaves the loop for the outer catch,
                    // which closes the wait form and shows the message.
                    int id = Convert.ToInt32(vIDs[i]);

                    //Espera-----------------------------------------------------
                    SplashScreenManager.Default.SetWaitFormCaption("Espere por favor...");
                    // Progress reads, for example, "Descargando XML... 2 de 3".
                    SplashScreenManager.Default.SetWaitFormDescription(String.Format("Descargando XML... {0} de {1}", i + 1, vIDs.Length));
                    //-----------------------------------------------------------

                    DownloadXML(id, Module, savePath, ref result);
                }

                //Espera-----------
                if (SplashScreenManager.Default.IsSplashFormVisible)
                    SplashScreenManager.Default.CloseWaitForm();
                // Shows only the messages added by this run, one per line. With 2 earlier messages
                // and 5 now, Skip(2) shows the last 3.
                if (ErrorList != null && ErrorList.Count > errCount)
                    MessageBox.Show(string.Join(Environment.NewLine, ErrorList.Skip(errCount)), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The completion message is shown even when some IDs failed, after their errors
                // have been listed.
                MessageBox.Show("Proceso descarga XML finalizado.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                //-----------
            }
            catch (Exception ex)
            {
                // Closes the wait form before the error box, so the box is not hidden behind the
                // wait form.
                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible)
                    SplashScreenManager.Default.CloseWaitForm();
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
            }
        }

        public void VisualizarPDFSubSet(string IDs, CLS_Enums_Info.InvoicesModule Module, CLS_Enums_Info.eCFDDirection Direction)
        {
            // Splits the comma list in the same way as DownloadXMLSubSet, builds a QR entry per
            // ID, and hands the whole list to one report render.
            try
            {
                string[] vIDs = null;
                if (IDs.Contains(","))
                {
                    char sep = ',';
                    var arrIds = IDs.Split(sep);
                    vIDs = new string[arrIds.Length];
                    for (int i = 0; i < arrIds.Length; i++)
                    {
                        vIDs[i] = arrIds[i];
                    }
                }
                else
                {
                    vIDs = new string[1];
                    vIDs[0] = IDs;
                }

                CLS_ReportInfo cri = null;
                var rbl = new CLS_ReportBAL();
                ArrayList array = new ArrayList();
                string ids = String.Empty;
                if (Module == CLS_Enums_Info.InvoicesModule.AuditaNET)
                    cri = rbl.GetReport("GetComprobantesSAT");
                else
                    cri = rbl.GetReport("GetComprobantes");

                // A missing report stops the method before any QR entry is built.
                if (cri == null) throw new Exception("No se ha encontrado el reporte.");

                int ID = 0;
                CLS_QRCodeBAL qrBal = new CLS_QRCodeBAL();
                CLS_ResultInfo cbrInfo = new CLS_ResultInfo();
                for (int i = 0; i < vIDs.Length; i++)
                {
                    // After this loop, ID holds the last entry and ids the full list: "4,9" gives
                    // ID 9 and ids "4,9". Each entry gets its QR code.
                    ID = Convert.ToInt32(vIDs[i]);
                    // Each ID is fetched and given a QR entry in list order. A bad ID throws out
                    // of the loop, and no report is shown.
                    cbrInfo = GetResult(ID, Module);
                    string selloCFDI = GetSelloSAT(ID, Module);
                    if (cbrInfo != null) qrBal.BuildAndInsertQRCode(99, cbrInfo.Id, cbrInfo.Total, cbrInfo.TipoDeCambio, cbrInfo.VersionCFDI, selloCFDI, cbrInfo.RFCEmisor, cbrInfo.RFCReceptor, cbrInfo.UUID, 2, Direction);
                    if (string.IsNullOrEmpty(ids))
                    {
                        ids = ID.ToString();
                    }
                    else
                    {
                        ids = string.Format("{0},{1}", ids, ID.ToString());
                    }
                }

                List<object> parametros = new List<object>();
                // As in VisualizarPDF, the ArrayList carries one element: the whole comma list.
                array.Add(ids);

                LORVAVEX.MINETRA.WinForms.eBook.CLS_Report rpt = new WinForms.eBook.CLS_Report();
                // PerformReport receives the whole comma list; the QR entries under 99 are deleted
                // after it returns.
                try
                {
                    // The third argument is 0 here, whereas VisualizarPDF sends the last ID to the
                    // form.
                    rpt.PerformReport(cri.Id, array, 0);
                }
                finally
                {
                    //Eliminar codigo QR despues de crear PDF
                    foreach (string item in vIDs)
                        qrBal.DeleteQRCode(99, Convert.ToInt32(item));
                }
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box here and not added to ErrorList.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
            }
        }

        public void DownloadPDFSubSet(string IDs, CLS_Enums_Info.InvoicesModule Module, string savePath, CLS_Enums_Info.eCFDDirection Direction)
        {
            // Exports a PDF for each ID in a comma list. Unlike DownloadXMLSubSet, the first
            // exception ends the loop, closes the wait form and shows that single message.
            try
            {
                string[] vIDs = null;
                if (IDs.Contains(","))
                {
                    char sep = ',';
                    var ids = IDs.Split(sep);
                    vIDs = new string[ids.Length];
                    for (int i = 0; i < ids.Length; i++)
                    {
                        vIDs[i] = ids[i];
                    }
                }
                else
                {
                    vIDs = new string[1];
                    vIDs[0] = IDs;
                }

                //Espera-----------------------------------------------------
                SplashScreenManager.ShowForm(new System.Windows.Forms.Form(), typeof(WaitForm1), true, true, false);
                // The wait form is shown only when it is not already visible, and its description
                // is set to the start text.
                if (SplashScreenManager.Default != null)
                {
                    if (!SplashScreenManager.Default.IsSplashFormVisible)
                        SplashScreenManager.Default.ShowWaitForm();
                    SplashScreenManager.Default.SetWaitFormDescription("Descargando PDF...");
                }
                //-----------------------------------------------------------                
                CrystalDecisions.CrystalReports.Engine.ReportDocument report = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                for (int i = 0; i < vIDs.Length; i++)
                {
                    int id = Convert.ToInt32(vIDs[i]);
                    // The report lookup repeats for each ID, as in DownloadPDF.
                    CLS_ReportBAL rbl = new CLS_ReportBAL();

                    CLS_ReportInfo cri = null;
                    if (Module == CLS_Enums_Info.InvoicesModule.AuditaNET)
                        cri = rbl.GetReport("GetComprobantesSAT");
                    else
                        cri = rbl.GetReport("GetComprobantes");

                    // A missing report ends the run at the first ID, before any file is written.
                    if (cri == null) throw new Exception("No se encuentra el reporte");
                    //--------------
                    //QR
                    CLS_ResultInfo cbrInfo = new CLS_ResultInfo();
                    CLS_QRCodeBAL qrBal = new CLS_QRCodeBAL();
                    cbrInfo = GetResult(id, Module);
                    string selloCFDI = GetSelloSAT(id, Module);
                    // The QR entry for this ID is inserted before the export. It is deleted after
                    // the using block, once the PDF exists.
                    if (cbrInfo != null) qrBal.BuildAndInsertQRCode(99, cbrInfo.Id, cbrInfo.Total, cbrInfo.TipoDeCambio, cbrInfo.VersionCFDI, selloCFDI, cbrInfo.RFCEmisor, cbrInfo.RFCReceptor, cbrInfo.UUID, 2, Direction);
                    //QR
                    string name = String.Format("{0}_{1}.PDF", cbrInfo.RFC, cbrInfo.UUID);
                    // The output name is RFC_UUID.PDF in savePath, taken from the fetched record.
                    String sFullPath = System.IO.Path.Combine(savePath, name);
                    //--------------
                    string filepath = rbl.GetRPTFilePath(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, @"RPT"), cri.Id);
                    Hashtable parametros = new Hashtable();
                    // The report filter gets just this one ID as text.
                    parametros.Add("@gMaestraIds", id.ToString());

                    //Espera-----------------------------------------------------
                    SplashScreenManager.Default.SetWaitFormCaption("Espere por favor...");
                    // Progress reads, for example, "Descargando PDF... 1 de 2".
                    SplashScreenManager.Default.SetWaitFormDescription(String.Format("Descargando PDF... {0} de {1}", i + 1, vIDs.Length));
                    //-----------------------------------------------------------

                    using (var doc = WinForms.eBook.CLS_Report.LoadRPT(filepath, parametros))
                    {
                        // The export runs inside using, so the document is disposed whether or not
                        // ExportToDisk throws.
                        doc.ExportToDisk(ExportFormatType.PortableDocFormat, sFullPath);
                    }

                    //Eliminar codigo QR despues de crear PDF
                    qrBal.DeleteQRCode(99, id);
                }

                //Espera-----------
                if (SplashScreenManager.Default.IsSplashFormVisible)
                    SplashScreenManager.Default.CloseWaitForm();
                // Reached only when every ID has been exported.
                MessageBox.Show("Proceso descarga PDF finalizado.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                //-----------
            }
            catch (Exception ex)
            {
                // Closes the wait form only if it exists and is visible, then reports the error.
                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible)
                    SplashScreenManager.Default.CloseWaitForm();
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
            }
        }

        /// <summary>
        /// For a positive IntegradorId, makes sure four list buttons exist and returns true.
        /// Otherwise it changes nothing and returns false. Each button is found by configuration
        /// id, program, section and prompt, and is created only when none is found.
        /// </summary>
        public bool AddBotonesVisualesToSubsetFacturas(int IntegradorId, CLS_Enums_Info.InvoicesModule Module)
        {
            var icoPath = string.Empty;
            int btnId = 0;
            if (IntegradorId > 0)
            {

                // Resolves the icon file paths used by the buttons.
                var bl = new Funciones();
                var btnConfBL = new CLS_Button();


                //Botón Ver XML *******************************
                CLS_ButtonInfo bConsFactPagBL = new CLS_ButtonInfo();
                bConsFactPagBL = new CLS_ButtonInfo();
                var btnInfo = btnConfBL.FindBy(bConsFactPagBL);

                bConsFactPagBL = new CLS_ButtonInfo();
                // These four fields form the lookup key, so the prompt text decides whether the
                // button already exists.
                bConsFactPagBL.IdConfiguracion = IntegradorId;
                bConsFactPagBL.ProgramName = CLS_ButtonInfo.eProgramName.SUBSETINFO.ToString();
                bConsFactPagBL.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.LIST.ToString();
                bConsFactPagBL.Prompt = this.Proc_VerXML;
                btnInfo = btnConfBL.FindBy(bConsFactPagBL);
                // A null result and an empty result both count as missing.
                if (btnInfo == null || !(btnInfo.Count > 0))
                {
                    bConsFactPagBL.IdConfiguracion = IntegradorId;
                    bConsFactPagBL.ProgramName = CLS_ButtonInfo.eProgramName.SUBSETINFO.ToString();
                    bConsFactPagBL.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.LIST.ToString();
                    bConsFactPagBL.Prompt = this.Proc_VerXML;
                    // New buttons run BlackListsNET.exe with the same parameter strings as the
                    // subset processes.
                    bConsFactPagBL.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Agent;
                    bConsFactPagBL.Description = "Mediante esta opción usted podrá visualizar el XML de la Factura.";
                    bConsFactPagBL.ExeFullPath = "BlackListsNET.exe";
                    //--------------------------
                    bConsFactPagBL.ExeParameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamVerXml_Aud : ParamVerXml_Gda) + " &ID";
                    //--------------------------
                    bConsFactPagBL.OptionTypeId = "0";
                    // Orders 1 to 4 follow the same sequence as the processes: view XML, download
                    // XML, view PDF, download PDF.
                    bConsFactPagBL.Order = 1;
                    bConsFactPagBL.ProcessType = CLS_ButtonInfo.eType.EXE;
                    bConsFactPagBL.Enabled = true;
                    icoPath = bl.GetResourceIcon_Path("BtnVerXML_New");
                    // The icon is set only when a path is found and the file exists. A missing
                    // icon still lets the button be saved.
                    if (!string.IsNullOrEmpty(icoPath) && File.Exists(icoPath))
                    {
                        bConsFactPagBL.IconPath = icoPath;
                    }
                    // Save returns the new button id, which is used to upload the icon image
                    // together with gUsuario.Iniciales.
                    btnId = btnConfBL.Save(bConsFactPagBL);
                    if (!string.IsNullOrEmpty(icoPath) && File.Exists(icoPath))
                        btnConfBL.UploadIconImageFile(btnId, icoPath, gUsuario.Iniciales);
                }
                //*********************************************

                //Botón Descargar XML *******************************
                bConsFactPagBL = new CLS_ButtonInfo();
                // The download XML button is found or created with the same key fields and the
                // prompt Proc_DescargarXML.
                bConsFactPagBL.IdConfiguracion = IntegradorId;
                bConsFactPagBL.ProgramName = CLS_ButtonInfo.eProgramName.SUBSETINFO.ToString();
                bConsFactPagBL.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.LIST.ToString();
                bConsFactPagBL.Prompt = this.Proc_DescargarXML;
                btnInfo = btnConfBL.FindBy(bConsFactPagBL);
                if (btnInfo == null || !(btnInfo.Count > 0))
                {
                    bConsFactPagBL.IdConfiguracion = IntegradorId;
                    bConsFactPagBL.ProgramName = CLS_ButtonInfo.eProgramName.SUBSETINFO.ToString();
                    bConsFactPagBL.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.LIST.ToString();
                    bConsFactPagBL.Prompt = this.Proc_DescargarXML;
                    bConsFactPagBL.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Agent;
                    bConsFactPagBL.Description = "Mediante esta opción usted podrá Descargar el XML seleccionado.";
                    bConsFactPagBL.ExeFullPath = "BlackListsNET.exe";
                    //--------------------------
                    bConsFactPagBL.ExeParameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamDescXml_Aud : ParamDescXml_Gda) + " &ID";
                    //--------------------------
                    bConsFactPagBL.OptionTypeId = "0";
                    // Second in the button order.
                    bConsFactPagBL.Order = 2;
                    bConsFactPagBL.ProcessType = CLS_ButtonInfo.eType.EXE;
                    bConsFactPagBL.Enabled = true;
                    // Its icon resource is "BtnDescXML_New", checked the same way as the first
                    // button's icon.
                    icoPath = bl.GetResourceIcon_Path("BtnDescXML_New");
                    if (!string.IsNullOrEmpty(icoPath) && File.Exists(icoPath))
                    {
                        bConsFactPagBL.IconPath = icoPath;
                    }
                    btnId = btnConfBL.Save(bConsFactPagBL);
                    if (!string.IsNullOrEmpty(icoPath) && File.Exists(icoPath))
                        btnConfBL.UploadIconImageFile(btnId, icoPath, gUsuario.Iniciales);
                }
                //*********************************************

                //Botón Ver PDF *******************************
                bConsFactPagBL = new CLS_ButtonInfo();
                // The view PDF button is found or created with the prompt Proc_VerPDF.
                bConsFactPagBL.IdConfiguracion = IntegradorId;
                bConsFactPagBL.ProgramName = CLS_ButtonInfo.eProgramName.SUBSETINFO.ToString();
                bConsFactPagBL.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.LIST.ToString();
                bConsFactPagBL.Prompt = this.Proc_VerPDF;
                btnInfo = btnConfBL.FindBy(bConsFactPagBL);
                if (btnInfo == null || !(btnInfo.Count > 0))
                {
                    bConsFactPagBL.IdConfiguracion = IntegradorId;
                    bConsFactPagBL.ProgramName = CLS_ButtonInfo.eProgramName.SUBSETINFO.ToString();
                    bConsFactPagBL.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.LIST.ToString();
                    bConsFactPagBL.Prompt = this.Proc_VerPDF;
                    bConsFactPagBL.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Agent;
                    bConsFactPagBL.Description = "Mediante esta opción usted podrá ver el PDF de la factura.";
                    bConsFactPagBL.ExeFullPath = "BlackListsNET.exe";
                    //--------------------------
                    bConsFactPagBL.ExeParameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamVerPDF_Aud : ParamVerPDF_Gda) + " &ID &ORIGEN";
                    //--------------------------
                    bConsFactPagBL.OptionTypeId = "0";
                    // Third in the button order. Its parameters end with "&ORIGEN", like the PDF
                    // processes.
                    bConsFactPagBL.Order = 3;
                    bConsFactPagBL.ProcessType = CLS_ButtonInfo.eType.EXE;
                    bConsFactPagBL.Enabled = true;
                    // Its icon resource is "BtnVerPDF_New".
                    icoPath = bl.GetResourceIcon_Path("BtnVerPDF_New");
                    if (!string.IsNullOrEmpty(icoPath) && File.Exists(icoPath))
                    {
                        bConsFactPagBL.IconPath = icoPath;
                    }
                    btnId = btnConfBL.Save(bConsFactPagBL);
                    if (!string.IsNullOrEmpty(icoPath) && File.Exists(icoPath))
                        btnConfBL.UploadIconImageFile(btnId, icoPath, gUsuario.Iniciales);
                }
                //*********************************************

                //Botón Descargar PDF *******************************
                bConsFactPagBL = new CLS_ButtonInfo();
                // The download PDF button is found or created with the prompt Proc_DescargarPDF.
                bConsFactPagBL.IdConfiguracion = IntegradorId;
                bConsFactPagBL.ProgramName = CLS_ButtonInfo.eProgramName.SUBSETINFO.ToString();
                bConsFactPagBL.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.LIST.ToString();
                bConsFactPagBL.Prompt = this.Proc_DescargarPDF;
                btnInfo = btnConfBL.FindBy(bConsFactPagBL);
                if (btnInfo == null || !(btnInfo.Count > 0))
                {
                    bConsFactPagBL.IdConfiguracion = IntegradorId;
                    bConsFactPagBL.ProgramName = CLS_ButtonInfo.eProgramName.SUBSETINFO.ToString();
                    bConsFactPagBL.ProgramSectionName = CLS_ButtonInfo.eSectionProgramName.LIST.ToString();
                    bConsFactPagBL.Prompt = this.Proc_DescargarPDF;
                    bConsFactPagBL.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Agent;
                    bConsFactPagBL.Description = "Mediante esta opción usted podrá descargar el PDF.";
                    bConsFactPagBL.ExeFullPath = "BlackListsNET.exe";
                    //--------------------------
                    bConsFactPagBL.ExeParameters = "&USR &PASS " + (Module == CLS_Enums_Info.InvoicesModule.AuditaNET ? ParamDescPDF_Aud : ParamDescPDF_Gda) + " &ID &ORIGEN";
                    //--------------------------
                    bConsFactPagBL.OptionTypeId = "0";
                    // Fourth and last in the button order.
                    bConsFactPagBL.Order = 4;
                    bConsFactPagBL.ProcessType = CLS_ButtonInfo.eType.EXE;
                    bConsFactPagBL.Enabled = true;
                    // Its icon resource is "BtnDescPDF_New". It is uploaded only if the file
                    // exists, as for the others.
                    icoPath = bl.GetResourceIcon_Path("BtnDescPDF_New");
                    if (!string.IsNullOrEmpty(icoPath) && File.Exists(icoPath))
                    {
                        bConsFactPagBL.IconPath = icoPath;
                    }
                    btnId = btnConfBL.Save(bConsFactPagBL);
                    if (!string.IsNullOrEmpty(icoPath) && File.Exists(icoPath))
                        btnConfBL.UploadIconImageFile(btnId, icoPath, gUsuario.Iniciales);
                }
                //*********************************************
                return true;
            }
            else return false;
        }

        #endregion
    }
}
