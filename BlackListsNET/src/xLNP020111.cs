/*
 * Runs a blacklist verification of RFCs and shows its results in four grids: a summary tab and the
 * SAT, DOF and Notificaciones source tabs. Load creates the status buttons, the row selectors and
 * the verification object, and subscribes DownloadLS_OnCallback to it. StartVerify clears the
 * tables, copies the form's settings onto the verification object and calls Start. The process
 * then drives the screen through named steps in the callback, which replace the DataTable fields,
 * rebind the grids and format them. The bEnableEvents flag is a busy guard shared by StartVerify,
 * the e-mail handler and the loading steps, while verificar and Acuse carry run state into which
 * ribbon buttons are enabled. Receipt, status, invoice, scanning and history actions all read the
 * selector of the active tab, so they depend on Load having run first.
 */
namespace BlackListsNET.Forms
{
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using LORVAVEX.MINETRA.WinForms;
    using System;
    using System.Windows.Forms;
    using System.Data;
    using LORVAVEX.MINETRA.WinForms.eBOOK;
    using LORVAVEX.MINETRA.WinForms.eBOOK.Forms;
    using LORVAVEX.MINETRA.WinForms.Common;
    using LORVAVEX.MINETRA.WinForms.Common.Classes;
    using DevExpress.XtraGrid.Columns;
    using System.Threading;
    using System.Collections.Generic;
    using System.Linq;
    using DevExpress.XtraGrid;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Repository;
    using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
    using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
    using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
    using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
    using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
    using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
    using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
    using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
    using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
    using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
    using LORVAVEX.PROCNASA.BackgroundTask;
    using LORVAVEX.PROCNASA.Controls;
    using LORVAVEX.PROCNASA.Forms.Generic;
    using BlackListsNET.Forms.Digitalizador;

    /// <summary>
    /// Ribbon form whose state is split between designer controls, four result tables and four row
    /// selectors. The tables and selectors are reached by tab: each handler first checks
    /// xtraTabControl.SelectedTabPage and then uses the matching pair, for example DtDOF with
    /// TempGridCheckMarkSelectionDOFGeneral on the DOF tab.
    /// </summary>
    public class xLNP020111 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Created in Load. SHOWLOADING shows it, FINISHED sets its progress to 100, and
        /// HIDELOADING hides it, so any step that uses it before Load would fail.
        /// </summary>
        private CTRL_LoadingSplash splash;
        /// <summary>
        /// Created once in Load from the GetProcess descriptor and shared by every action that
        /// starts a run, sends mail, issues a receipt or changes a status. The run flags and enum
        /// settings written onto it persist between calls, which is why StartVerify and the export
        /// handler set them again each time.
        /// </summary>
        private CLS_VerificationLNBL VerificationBAL;
        /// <summary>
        /// Bound to the SAT grid. The initial empty table is replaced, not refilled, by the
        /// LOADONGRIDGENERALINICIO step. Receipts, individual status changes and
        /// UpdateEstatusGeneral69B read whichever table the field holds at that moment.
        /// </summary>
        private DataTable DtGeneral = new DataTable();
        private DataTable DTIndividual = new DataTable();
        /// <summary>
        /// Filled in Load with the investigation statuses. The code reads its Estatus column as the
        /// button caption and its NUM_DOC column as the button Id. Both status click handlers
        /// search it by caption to turn a clicked button back into a status text.
        /// </summary>
        private DataTable _dtEstatus = new DataTable();
        /// <summary>
        /// Bound to the DOF grid and replaced by the LOADONGRIDDOF step.
        /// </summary>
        private DataTable DtDOF = new DataTable();
        /// <summary>
        /// Bound to the Notificaciones grid and replaced by the LOADONGRIDNOT step.
        /// </summary>
        private DataTable DtNot = new DataTable();
        /// <summary>
        /// Bound to the summary grid and replaced by the LOADONGRIDRESUMEN step.
        /// UpdateEstatusGeneral69B edits its rows in place so the summary shows a new status
        /// without another run.
        /// </summary>
        private DataTable DtResumen = new DataTable();
        /// <summary>
        /// Scratch reference used while Load builds status buttons. Each assignment there replaces
        /// the previous reference, so after Load it holds only the last button created, and the
        /// item from this initializer is dropped on the first pass.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem ButtonTEMP = new DevExpress.XtraBars.BarButtonItem();        
        /// <summary>
        /// One checkbox row selector per grid view: SAT, DOF, Notificaciones and the summary. They
        /// are created in Load and keep the checked rows that handlers read through SelectedCount
        /// and GetSelectedRow.
        /// </summary>
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionSATGeneral;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionDOFGeneral;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionNOTGeneral;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionGeneral;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionSATGeneral_TMP;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionDOFGeneral_TMP;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionNOTGeneral_TMP;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionGeneral_TMP;
        /// <summary>
        /// Set by StartVerify once the origin dialog is accepted, and cleared by FINISHED, SHOWMSSG
        /// or SHOWERROR. While it is true, those steps treat the run as started from this form and
        /// restore the Verify, e-mail and receipt buttons.
        /// </summary>
        private bool verificar;
        /// <summary>
        /// Zero until the IDBITACORA step supplies a history Id. The e-mail handler uses it instead
        /// of the stored latest history whenever it is greater than zero.
        /// </summary>
        private int IdBitacora;
        /// <summary>
        /// Only ever set to true, by SHOWLOADING and the end steps of a run started here. Once set
        /// it stays set for the form's lifetime, so the tab-change handler re-enables the receipt
        /// button on any source tab from then on.
        /// </summary>
        private bool Acuse;
        /// <summary>
        /// Starts false and becomes true the first time LOADFORMATRESUMEN adds the group count. It
        /// is never reset, so a second summary result does not get a second group count.
        /// </summary>
        private bool Inicio = false;

        /// <summary>
        /// Designer container. The two image collections are registered in it and released by
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCancelar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemVerificar;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageVerificacion;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupOpciones;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportar;
        private DevExpress.XtraBars.BarButtonItem VisualizarbarLargeButton;
        private DevExpress.XtraBars.BarButtonItem bbEnviarMail;
        private DevExpress.XtraBars.BarButtonItem DigitalizacionbarLargeButtonItem;
        private DevExpress.XtraBars.BarSubItem EstInvestbarSubItem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageResumen;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.LabelControl labelDescargaSAT;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraLayout.SimpleSeparator simpleSeparator1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEditMarcar;
        private DevExpress.XtraEditors.LabelControl LabelFechaDescargaSAT;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private DevExpress.XtraEditors.LabelControl LabelUltimaVerificacion;
        private DevExpress.XtraEditors.LabelControl labelControlDateVerificacion;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraBars.BarButtonItem barButtonItemComprobantesGuardata;
        private DevExpress.XtraBars.BarButtonItem barButtonItemComprobantesAuditaNET;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAcuse;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupRFC;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageDOF;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageNot;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraEditors.LabelControl labelControlDateDescargaDOF;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraEditors.LabelControl LabelFechaDescargaNOT;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraEditors.LabelControl labelControlDateDescargaNOT;
        private DevExpress.XtraEditors.LabelControl LabelFechaDescargaDOF;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItemHistorialO;
        private DevExpress.XtraBars.BarButtonItem barButtonItemHistorialONOT;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSAT;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupEstatus;
        private DevExpress.XtraGrid.GridControl gridControlResumen;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewResumen;
        private DevExpress.XtraGrid.GridControl gridControlSAT;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewSAT;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEditAdjuntos;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Adjuntos_General;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditMarcarGeneral;
        private DevExpress.XtraGrid.GridControl gridControlDOF;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDOF;
        private DevExpress.XtraGrid.GridControl gridControlNotificaciones;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewNotificaciones;
        private DevExpress.Utils.ImageCollection imageCollection2;
        private DevExpress.XtraBars.BarSubItem barButtonItemEstatusG;

        /// <summary>
        /// Chosen article. Load uses it to hide the DOF and Notificaciones parts for article 69 and
        /// to pick the defaults to load. Several handlers save status changes or pass receipts
        /// under this value.
        /// </summary>
        public CLS_Enums_Info.ArticleType CurrentArticle {get; set;}
        public bool SendMail { get; set; }
        /// <summary>
        /// Starting selection of the origin combo in SelectOrigenRfCs. An accepted dialog
        /// overwrites it, so the next run starts from the origin the user last picked.
        /// </summary>
        public CLS_Enums_Info.OriginType Origin {get; set;}
        /// <summary>
        /// Passed to LoadDefaultValues and to the verification object. The three date steps use it
        /// to choose between the "Ultima Descarga" captions for List and the "Fecha de
        /// Actualizacion" captions otherwise.
        /// </summary>
        public CLS_Enums_Info.VerificationType TipoVerificacion {get; set;}        
        /// <summary>
        /// StartVerify sets this to General before copying it, so any value set earlier does not
        /// reach the verification object.
        /// </summary>
        public CLS_Enums_Info.GeneralOrIndividual VerifyStyle { get; set; }
        /// <summary>
        /// Copied into VerificationBAL.AutoSend on each run. The e-mail handler turns AutoSend off
        /// only for its own send and then restores the value.
        /// </summary>
        public bool AutoMail { get; set; }
        /// <summary>
        /// Passed unchanged to VerificationBAL.SaveInvoice on each run.
        /// </summary>
        public CLS_Enums_Info.SaveInvoiceTotals TotalSaves {get; set;}
        /// <summary>
        /// Passed unchanged to VerificationBAL.InvoiceMod on each run.
        /// </summary>
        public CLS_Enums_Info.InvoicesModule InvoiceMod {get; set;}
        /// <summary>
        /// Copied to the verification object in Load only. StartVerify later writes Matriz over
        /// that value.
        /// </summary>
        public CLS_Enums_Info.OriginVerification OriginVer {get; set;}

        #region Prepare Updates

        /// <summary>
        /// Fixed descriptor for this process: manual, form-driven and not sent to the server. The
        /// same flags are applied to the verification object before each run.
        /// </summary>
        private CLS_LorvavexProcess_Info GetProcess()
        {
            return new CLS_LorvavexProcess_Info()
            {
                Id = 1,
                PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
                MODULE = "ListasNegras",
                NAME = "VerificacionListasNegras",
                DESCRIPTION = "Verifica los RFC en las listas negras de Contoso",
                ISAUTO = false,
                SERVER0 = false,
                FORM = true,
                SERVER0IP = "localhost",
                SERVER0PORT = 3578
            };
        }

        #endregion

        public xLNP020111()
        {
            // The layout is built here, but the verification object, the selectors and the status
            // buttons exist only after Load.
            InitializeComponent();
        }

        /// <summary>
        /// Starts a general verification. In order it takes the busy guard, asks for the origin,
        /// marks the run as started here, unbinds and clears the source tables, copies the settings
        /// onto VerificationBAL and calls Start. Everything after that arrives through
        /// DownloadLS_OnCallback. If any step throws, the exception reaches the caller and neither
        /// the guard nor the Verify button is restored on that path.
        /// </summary>
        private void StartVerify()
        {
            // The catch only rethrows with a bare throw, which keeps the original stack trace, so
            // errors surface in the ribbon click that called this method.
            try
            {
                // bEnableEvents acts as a re-entry guard. A click while a run or another action is
                // in progress returns without doing anything.
                if (bEnableEvents)
                {
                    bEnableEvents = false;
                    // Forced before _Estilo copies it below, so every run from this button is a
                    // General run whatever the property held.
                    VerifyStyle = CLS_Enums_Info.GeneralOrIndividual.General;

                    // If the origin dialog is cancelled, the guard is released and nothing else
                    // changes. The grids and tables keep their previous results.
                    if (!SelectOrigenRfCs())
                    {
                        bEnableEvents = true;
                        return;
                    }

                    // Set only after the dialog is accepted, so a cancelled dialog leaves the
                    // end-of-run steps treating any later callback as not started here.
                    verificar = true;

                    #region New Code
                    // The source grids are unbound before their tables are cleared, so the grids
                    // do not redraw rows that are being removed. The Resumen grid stays bound
                    // until LOADONGRIDRESUMEN replaces it.
                    gridControlSAT.DataSource = null;
                    gridControlDOF.DataSource = null;
                    gridControlNotificaciones.DataSource = null;
                    // Disabled right away rather than waiting for SHOWLOADING, so a second click
                    // cannot start another run before the process reports back.
                    barButtonItemVerificar.Enabled = false;

                    // The tables are emptied in place. With the three source grids already
                    // unbound, those tabs show no rows until the matching load step binds a new
                    // table.
                    DtGeneral.Clear();
                    DTIndividual.Clear();
                    DtDOF.Clear();
                    DtNot.Clear();

                    // Local copies of the form's settings. They are read once here, so a property
                    // changed during the run does not affect the values the process already has.
                    CLS_Enums_Info.ArticleType _Articulo = CurrentArticle;
                    CLS_Enums_Info.OriginType _Origen = Origin;
                    CLS_Enums_Info.VerificationType _Tipo = TipoVerificacion;
                    CLS_Enums_Info.GeneralOrIndividual _Estilo = VerifyStyle;
                    // These flags mark the run as manual, driven by this form, and not sent to the
                    // server. They must be set before Start reads them.
                    VerificationBAL.SetIsAuto(false);
                    VerificationBAL.SetWithForm(true);
                    VerificationBAL.SetWithServer0(false);
                    // All settings are written before Start, because Start is the call that reads
                    // them.
                    VerificationBAL.VerifyType = _Tipo;
                    VerificationBAL.ArtType = _Articulo;
                    VerificationBAL.OriginType = _Origen;
                    VerificationBAL.StyleType = _Estilo;
                    // The automatic-send setting follows the AutoMail property on every run.
                    VerificationBAL.AutoSend = AutoMail;
                    VerificationBAL.InvoiceMod = InvoiceMod;
                    VerificationBAL.SaveInvoice = TotalSaves;
                    // OriginVer is forced to Matriz for manual runs, overriding the value assigned
                    // in Load.
                    VerificationBAL.OriginVer = CLS_Enums_Info.OriginVerification.Matriz;                    
                    // Start reports its progress through DownloadLS_OnCallback. The Verify button
                    // stays disabled until FINISHED, SHOWMSSG or SHOWERROR enables it again.
                    VerificationBAL.Start();
                    #endregion

                }
            }
            catch (Exception)
            {
                throw;
            }
            
        }        

        /// <summary>
        /// Shows a modal combo dialog for the origin. It returns true and stores the choice in
        /// Origin only when the dialog returns OK with an item selected, and returns false for
        /// Cancel or an empty selection. For example, choosing the third item sets Origin to the
        /// enum value whose number is 2.
        /// </summary>
        private bool SelectOrigenRfCs()
        {
            // A new dialog is built on each call, so the items below are added to an empty combo
            // every time.
            xFrmSimpleComboSelector Frm = new xFrmSimpleComboSelector();
            Frm.Text = "Verificar";
            Frm.InstructionsLabelControl.Text = "Seleccione el tipo RFCs a verificar.";
            Frm.LabelControl.Text = "Origen:";
            Frm.StartPosition = FormStartPosition.CenterScreen;

            // The combo offers the origins 0, 1 and 2 (Todos, Proveedores, Clientes) by their
            // declared names, so the selected index casts back to OriginType; it starts on the
            // origin the menu option gave.
            foreach (string Nombre in new[] { nameof(CLS_Enums_Info.OriginType.Todos), nameof(CLS_Enums_Info.OriginType.Proveedores), nameof(CLS_Enums_Info.OriginType.Clientes) })
            {
                Frm.ComboBoxEdit.Properties.Items.Add(Nombre);
            }
            // The index comes straight from the enum's numeric value, so this line and the cast
            // back both rely on the items being added in enum order.
            Frm.ComboBoxEdit.SelectedIndex = (int)Origin;


            // A selected index of -1 is rejected even when the dialog returns OK.
            if (Frm.ShowDialog() == DialogResult.OK && Frm.ComboBoxEdit.SelectedIndex >= 0)
            {
                // The selected position is cast back to OriginType. Reordering or inserting items
                // in the list above would change which origin each position produces.
                Origin = (CLS_Enums_Info.OriginType)Frm.ComboBoxEdit.SelectedIndex;
                return true;
            }
            return false;
        }
        /// <summary>
        /// The same pattern repeats for each source grid: the ADJUNTOS cell is drawn with an
        /// attachment icon when true and a disabled icon when false.
        /// </summary>
        private void CreateImageColumnSATGeneral()
        {
            // The loop only detects whether an ADJUNTOS column exists. The body then looks the
            // column up by name, so a table with one such column runs the body once.
            foreach (DevExpress.XtraGrid.Columns.GridColumn col in gridViewSAT.Columns)
            {
                if ((col.FieldName == "ADJUNTOS"))
                {
                    // A new repository item is added every time a table loads, so repeated
                    // verifications add further unused CheckEdit items to the grid's repository.
                    RepositoryItemCheckEdit riCheck = (RepositoryItemCheckEdit)gridControlSAT.RepositoryItems.Add("CheckEdit");
                    riCheck.ImageOptions.ImageChecked = global::BlackListsNET.Properties.Resources.attachment_12x12;
                    riCheck.ImageOptions.ImageUnchecked = global::BlackListsNET.Properties.Resources.Disable;
                    // UserDefined makes the check editor draw the two images set above instead of
                    // a standard check box, so true shows the attachment icon and false shows the
                    // disabled one.
                    riCheck.CheckStyle = CheckStyles.UserDefined;
                    DevExpress.XtraGrid.Columns.GridColumn columnAdjuntos = gridViewSAT.Columns["ADJUNTOS"];
                    // Assigning ColumnEdit replaces the column's previous editor, so only the
                    // newest repository item is used for drawing.
                    columnAdjuntos.ColumnEdit = riCheck;
                    // The caption is appended to, not replaced. Each call adds another "ADJUNTOS"
                    // to the existing caption.
                    columnAdjuntos.Caption = columnAdjuntos.Caption + "ADJUNTOS";
                }
            }
        }

        /// <summary>
        /// Same steps as the SAT version, applied to the DOF grid. It is called from LOADONGRIDDOF
        /// after the grid has created its columns from the new table.
        /// </summary>
        private void CreateImageColumnDOFGeneral()
        {
            foreach (DevExpress.XtraGrid.Columns.GridColumn col in gridViewDOF.Columns)
            {
                if ((col.FieldName == "ADJUNTOS"))
                {
                    RepositoryItemCheckEdit riCheck = (RepositoryItemCheckEdit)gridControlDOF.RepositoryItems.Add("CheckEdit");
                    riCheck.ImageOptions.ImageChecked = global::BlackListsNET.Properties.Resources.attachment_12x12;
                    riCheck.ImageOptions.ImageUnchecked = global::BlackListsNET.Properties.Resources.Disable;
                    riCheck.CheckStyle = CheckStyles.UserDefined;
                    DevExpress.XtraGrid.Columns.GridColumn columnAdjuntos = gridViewDOF.Columns["ADJUNTOS"];
                    columnAdjuntos.ColumnEdit = riCheck;
                    columnAdjuntos.Caption = columnAdjuntos.Caption + "ADJUNTOS";
                }
            }
        }

        /// <summary>
        /// Same steps as the SAT version, applied to the Notificaciones grid. It is called from
        /// LOADONGRIDNOT.
        /// </summary>
        private void CreateImageColumnNOTGeneral()
        {
            foreach (DevExpress.XtraGrid.Columns.GridColumn col in gridViewNotificaciones.Columns)
            {
                if ((col.FieldName == "ADJUNTOS"))
                {
                    RepositoryItemCheckEdit riCheck = (RepositoryItemCheckEdit)gridControlNotificaciones.RepositoryItems.Add("CheckEdit");
                    riCheck.ImageOptions.ImageChecked = global::BlackListsNET.Properties.Resources.attachment_12x12;
                    riCheck.ImageOptions.ImageUnchecked = global::BlackListsNET.Properties.Resources.Disable;
                    riCheck.CheckStyle = CheckStyles.UserDefined;
                    DevExpress.XtraGrid.Columns.GridColumn columnAdjuntos = gridViewNotificaciones.Columns["ADJUNTOS"];
                    columnAdjuntos.ColumnEdit = riCheck;
                    columnAdjuntos.Caption = columnAdjuntos.Caption + "ADJUNTOS";
                }
            }
        }

        /// <summary>
        /// Returns the Id of the latest history entry for the current article and the given style,
        /// or 0 when there is none. Callers use 0 to mean "nothing has been verified".
        /// </summary>
        private int GetLastBitacora(CLS_Enums_Info.GeneralOrIndividual _Style)
        {
            // This first instance is replaced on the next line. Only the value returned by
            // GetLastHistorial is checked.
            CLS_HistorialVerificacionArticulo69Info gHistorialVerificacionBitacoraInfo = new CLS_HistorialVerificacionArticulo69Info();

            // A new history BAL is built with an empty string argument on each call. The lookup
            // uses CurrentArticle, so switching article changes which history counts as the
            // latest.
            gHistorialVerificacionBitacoraInfo = new CLS_HistorialVerificacionArticulo69BAL("").GetLastHistorial(CurrentArticle, _Style);
            if (gHistorialVerificacionBitacoraInfo != null)
            {
                return gHistorialVerificacionBitacoraInfo.Id;
            }
            return 0;
        }

        /// <summary>
        /// The SAT, DOF and NOTIFICACIONES columns of the summary show a check icon or a disabled
        /// icon instead of true or false. Any error here is ignored, so the summary still displays
        /// without the icons.
        /// </summary>
        private void CreateImageColumnGeneral()
        {
            // Each of the three field names is checked separately, and each matching column gets
            // its own repository item. For example, a summary with SAT and DOF columns but no
            // NOTIFICACIONES column gets two items.
            try
            {
                foreach (DevExpress.XtraGrid.Columns.GridColumn col in gridViewResumen.Columns)
                {
                    if ((col.FieldName == "SAT"))
                    {
                        // LOADONGRIDRESUMEN clears and recreates the summary columns, and new
                        // columns carry no editor. The icon editors must therefore be assigned
                        // again after every CreateColumn, which is why that step calls this method
                        // each time.
                        RepositoryItemCheckEdit riCheck = (RepositoryItemCheckEdit)gridControlResumen.RepositoryItems.Add("CheckEdit");
                        riCheck.ImageOptions.ImageChecked = global::BlackListsNET.Properties.Resources.Symbol_Check;
                        riCheck.ImageOptions.ImageUnchecked = global::BlackListsNET.Properties.Resources.Symbol_CheckDisable;
                        riCheck.CheckStyle = CheckStyles.UserDefined;
                        gridViewResumen.Columns["SAT"].ColumnEdit = riCheck;
                    }
                    if ((col.FieldName == "DOF"))
                    {
                        RepositoryItemCheckEdit riCheck = (RepositoryItemCheckEdit)gridControlResumen.RepositoryItems.Add("CheckEdit");
                        riCheck.ImageOptions.ImageChecked = global::BlackListsNET.Properties.Resources.Symbol_Check;
                        riCheck.ImageOptions.ImageUnchecked = global::BlackListsNET.Properties.Resources.Symbol_CheckDisable;
                        riCheck.CheckStyle = CheckStyles.UserDefined;
                        gridViewResumen.Columns["DOF"].ColumnEdit = riCheck;
                    }
                    if ((col.FieldName == "NOTIFICACIONES"))
                    {
                        RepositoryItemCheckEdit riCheck = (RepositoryItemCheckEdit)gridControlResumen.RepositoryItems.Add("CheckEdit");
                        riCheck.ImageOptions.ImageChecked = global::BlackListsNET.Properties.Resources.Symbol_Check;
                        riCheck.ImageOptions.ImageUnchecked = global::BlackListsNET.Properties.Resources.Symbol_CheckDisable;
                        riCheck.CheckStyle = CheckStyles.UserDefined;
                        gridViewResumen.Columns["NOTIFICACIONES"].ColumnEdit = riCheck;
                    }
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// This method applies a general investigation status received from the background process
        /// to every loaded table, and stamps the current user's login as the user who made the
        /// change.
        /// </summary>
        private void UpdateEstatusGeneral69B(string Estatus)
        {
            // The eight flags record, for each of the four tables, whether it has the status
            // column and the user column. A missing column only skips that table's writes, as the
            // existing comment says.
            try
            {
                bool bEstatus = false;
                bool bUsuario = false;
                bool bEstatusDOF = false;
                bool bUsuarioDOF = false;
                bool bEstatusNot = false;
                bool bUsuarioNOt = false;
                bool bEstatusResumen = false;
                bool bUsuarioResumen = false;

                // Column names are compared in upper case because CreateColumn and the background
                // tables use upper-case field names. A column missing from a table simply skips
                // that table's update instead of throwing.
                if (DtGeneral.Columns.Contains("EstatusInvestigacionGeneral".ToUpper()))
                {
                    bEstatus = true;
                }
                if (DtGeneral.Columns.Contains("UsuarioCambioEstatusGeneral".ToUpper()))
                {
                    bUsuario = true;
                }

                if (DtDOF.Columns.Contains("EstatusInvestigacionGeneral".ToUpper()))
                {
                    bEstatusDOF = true;
                }
                if (DtDOF.Columns.Contains("UsuarioCambioEstatusGeneral".ToUpper()))
                {
                    bUsuarioDOF = true;
                }

                // These literals are already upper case, so they give the same names as the
                // ToUpper calls used for the other tables.
                if (DtResumen.Columns.Contains("ESTATUSINVESTIGACIONGENERAL"))
                {
                    bEstatusResumen = true;
                }
                if (DtResumen.Columns.Contains("USUARIOCAMBIOESTATUSGENERAL"))
                {
                    bUsuarioResumen = true;
                }

                if (DtNot.Columns.Contains("EstatusInvestigacionGeneral".ToUpper()))
                {
                    bEstatusNot = true;
                }
                if (DtNot.Columns.Contains("UsuarioCambioEstatusGeneral".ToUpper()))
                {
                    bUsuarioNOt = true;
                }

                // Status changes are copied into the local tables only when the Resumen tab is
                // active. From any other tab this method leaves every table and grid untouched,
                // even though it still checks the columns.
                if (xtraTabControl.SelectedTabPage == xtraTabPageResumen)
                {
                    // Each selected summary row is matched by RFC in all four tables, so one RFC
                    // that appears in several sources gets the same status and user in each of
                    // them.
                    for (int i = 0; i < TempGridCheckMarkSelectionGeneral.SelectedCount; i++)
                    {
                        // Single quotes are doubled so that an RFC containing an apostrophe still
                        // forms a valid DataTable.Select filter literal. For example, O'RX becomes
                        // O''RX inside the brackets-and-quotes expression built below.
                        string RFC = (TempGridCheckMarkSelectionGeneral.GetSelectedRow(i) as DataRowView).Row["RFC"].ToString().Replace("'", "''");
                        if (bEstatus)
                        {
                            // Select can return several rows for one RFC, for example when the
                            // same RFC is both a supplier and a customer. ToList materialises them
                            // before ForEach writes to each row.
                            DtGeneral.Select("[" + "RFC" + "] = '" + RFC + "'").ToList().ForEach(r => r[("ESTATUSINVESTIGACIONGENERAL")] = Estatus);
                        }
                        if (bUsuario)
                        {
                            // The login is read at the moment of the write, so every row changed
                            // in one call gets the same user.
                            DtGeneral.Select("[" + "RFC" + "] = '" + RFC + "'").ToList().ForEach(r => r[("USUARIOCAMBIOESTATUSGENERAL")] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login);
                        }
                        if (bEstatusDOF)
                        {
                            DtDOF.Select("[" + "RFC" + "] = '" + RFC + "'").ToList().ForEach(r => r[("ESTATUSINVESTIGACIONGENERAL")] = Estatus);
                        }
                        if (bUsuarioDOF)
                        {
                            DtDOF.Select("[" + "RFC" + "] = '" + RFC + "'").ToList().ForEach(r => r[("USUARIOCAMBIOESTATUSGENERAL")] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login);
                        }
                        if (bEstatusNot)
                        {
                            DtNot.Select("[" + "RFC" + "] = '" + RFC + "'").ToList().ForEach(r => r[("ESTATUSINVESTIGACIONGENERAL")] = Estatus);
                        }
                        if (bUsuarioNOt)
                        {
                            DtNot.Select("[" + "RFC" + "] = '" + RFC + "'").ToList().ForEach(r => r[("USUARIOCAMBIOESTATUSGENERAL")] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login);
                        }
                        if (bEstatusResumen)
                        {
                            // These writes change rows in the table bound to the summary grid
                            // itself, so the checked rows show the new status after the refresh
                            // below.
                            DtResumen.Select("[" + "RFC" + "] = '" + RFC + "'").ToList().ForEach(r => r[("ESTATUSINVESTIGACIONGENERAL")] = Estatus);
                        }
                        if (bUsuarioResumen)
                        {
                            DtResumen.Select("[" + "RFC" + "] = '" + RFC + "'").ToList().ForEach(r => r[("USUARIOCAMBIOESTATUSGENERAL")] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login);
                        }
                    }
                    // All four grids are refreshed because the loop above may have changed rows
                    // bound to any of them, not only the Resumen grid.
                    gridControlResumen.RefreshDataSource();
                    gridControlDOF.RefreshDataSource();
                    gridControlSAT.RefreshDataSource();
                    gridControlNotificaciones.RefreshDataSource();
                }


            }
            catch (Exception ex)
            {
                // The original exception is wrapped with the method name as a prefix. Only its
                // message is kept, not its stack trace.
                throw new Exception("UpdateEstatusGeneral: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds unbound grid columns that mirror a table's columns, so the grid later binds to
        /// them by field name. For example, a table with columns rfc, warning_res and Fecha_Alta
        /// gets fields RFC, WARNING_RES (hidden) and FECHA_ALTA, captioned RFC, WARNING RES and
        /// FECHA ALTA.
        /// </summary>
        public void CreateColumn(DevExpress.XtraGrid.Views.Grid.GridView gv, DataTable dt)
        {
            try
            {
                // If the view already has more than one column, the method does nothing. A caller
                // that wants a rebuild must clear the columns first, as LOADONGRIDRESUMEN does.
                if (gv.Columns.Count > 1)
                {
                    return;
                }
                // A null table adds no columns and raises no error.
                if (dt != null)
                {
                    GridColumn Column;

                    foreach (DataColumn dc in dt.Columns)
                    {
                        // A new column object is created for each table column. Nothing is reused
                        // between calls, which is why callers clear the view before a rebuild.
                        Column = new GridColumn();
                        // Field names are forced to upper case so the later lookups by "RFC",
                        // "ORIGEN", "SAT", "DOF" and the status columns match, whatever case the
                        // source table uses.
                        Column.FieldName = dc.ColumnName.ToUpper();
                        // The caption only swaps underscores for spaces on top of the upper-cased
                        // name, so the visible header and the field name differ only in those
                        // characters.
                        Column.Caption = dc.ColumnName.ToUpper().Replace("_", " ");
                        // WARNING_RES is kept as a hidden column. The format rule still reads it
                        // to colour the row.
                        if (Column.FieldName != "WARNING_RES")
                        {
                            Column.Visible = true;
                        }
                        else
                        {
                            Column.Visible = false;
                        }
                        gv.Columns.Add(Column);

                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept, prefixed with the method name. The caller in the
                // callback shows it to the user.
                throw new Exception("CreateColumn: " + ex.Message);

            }
        }

        /// <summary>
        /// Puts one row-level highlight rule on the view, keyed to WARNING_RES. LOADONGRIDRESUMEN
        /// calls it after CreateColumn, because the rule needs that column to exist.
        /// </summary>
        private void CreateRule(DevExpress.XtraGrid.Views.Grid.GridView gv)
        {

            try
            {
                // The rule object is created before the old rules are cleared. It is added at the
                // end only if every setting step succeeds.
                DevExpress.XtraGrid.GridFormatRule gridFormatRule = new DevExpress.XtraGrid.GridFormatRule();
                // Existing rules are removed first, so calling this again leaves exactly one
                // "Advertencia" rule rather than duplicates. Because of that, the Count check
                // below is always true.
                gv.FormatRules.Clear();
                if (gv.FormatRules.Count == 0)
                {
                    DevExpress.XtraEditors.FormatConditionRuleValue condition_Greater_70 = new DevExpress.XtraEditors.FormatConditionRuleValue();
                    // If WARNING_RES is missing, the rule is added without a column.
                    if (gv.Columns.ColumnByFieldName("WARNING_RES") != null)
                    {
                        // The column is looked up by field name first, so the indexer below is
                        // used only when the column exists.
                        gridFormatRule.Column = gv.Columns["WARNING_RES"];
                    }
                    // PredefinedName picks one of the library's built-in appearances by name, so
                    // the fill colour comes from that preset rather than from colours set here.
                    condition_Greater_70.PredefinedName = "Red Fill";
                    condition_Greater_70.Condition = DevExpress.XtraEditors.FormatCondition.Equal;
                    // The comparison value is the string "True", and ApplyToRow fills the whole
                    // row red when WARNING_RES equals it.
                    condition_Greater_70.Value1 = Boolean.TrueString;
                    gridFormatRule.Rule = condition_Greater_70;
                    // With ApplyToRow, the fill covers every cell of a matching row, even though
                    // WARNING_RES itself is hidden.
                    gridFormatRule.ApplyToRow = true;
                    gridFormatRule.Name = "Advertencia";


                    gv.FormatRules.Add(gridFormatRule);


                }

            }
            catch (Exception ex)
            {
                // Only the message is kept, prefixed with the method name. The calling step's
                // catch shows it.
                throw new Exception("CreateRule: " + ex.Message);

            }

        }

        /// <summary>
        /// Prepares everything the handlers depend on. It adjusts the layout for article 69, checks
        /// the configuration, builds two status buttons per status, creates the four row selectors
        /// and the verification object, subscribes the callback and loads default values. Nothing
        /// here starts a verification.
        /// </summary>
        private void xLNP020111_Load(object sender, EventArgs e)
        {
            // Article 69 uses only the Resumen and SAT tabs. Tabs at index 2 and 3 (DOF and
            // Notificaciones, in the order set in InitializeComponent) are hidden together with
            // their date labels. Reordering the tab pages would change which tabs are hidden.
            if (CurrentArticle == CLS_Enums_Info.ArticleType._69)
            {
                xtraTabControl.TabPages[2].PageVisible = false;
                xtraTabControl.TabPages[3].PageVisible = false;
                LabelFechaDescargaNOT.Visible = false;
                barButtonItemHistorialO.Enabled = false;
                layoutControlItem6.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutControlItem5.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutControlItem9.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutControlItem8.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                emptySpaceItem2.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                // The General status sub-item is hidden for article 69, so the summary-tab general
                // status path cannot be reached from the ribbon for that article.
                barButtonItemEstatusG.Visibility = BarItemVisibility.Never;
                
            }

            // This first instance is replaced on the next line. Only the result of
            // GetGeneralConfigInfo is checked.
            CLS_ConfiguracionLNInfo gConfiliguracionLNInfo = new CLS_ConfiguracionLNInfo();
            gConfiliguracionLNInfo = new CLS_ConfiguracionLNBAL().GetGeneralConfigInfo();
            // The configuration form is created even when it is not shown. Both branches below
            // show the same instance.
            ConfigurationForm _ConfigFrm = new ConfigurationForm();

            // The configuration form is shown when no configuration exists or when either download
            // folder is empty. Loading continues after it closes, whatever the user did.
            if (gConfiliguracionLNInfo == null)
            {
                // ShowDialog blocks Load until the form is closed. Its result is not checked, so
                // loading continues either way.
                _ConfigFrm.ShowDialog();
            }
            else if (string.IsNullOrEmpty(gConfiliguracionLNInfo.DirDescargaCSV) || string.IsNullOrEmpty(gConfiliguracionLNInfo.DirDescargaXML))
            {
                _ConfigFrm.ShowDialog();
            }

            CLS_EstatusInvestigacionBAL _BAL = new CLS_EstatusInvestigacionBAL();
            // The status list is read once per Load. Statuses added elsewhere afterwards have no
            // button until the form is opened again.
            _dtEstatus = _BAL.ListaEstatusInvestigacion();
            // Each investigation status produces two buttons with the same caption and Id: one for
            // the individual sub-item and one for the General sub-item. The click handlers find
            // the status again by comparing captions, so captions must be unique within the status
            // list.
            foreach (DataRow item in _dtEstatus.Rows)
            {
                // This constructor registers the new item with the ribbon's bar manager, using the
                // status text as caption.
                ButtonTEMP = new BarButtonItem(RibbonControl.Manager,item["Estatus"].ToString());
                
                // The item Id is taken from NUM_DOC. Convert.ToInt32 throws if that value is
                // DBNull or not numeric.
                ButtonTEMP.Id = Convert.ToInt32(item["NUM_DOC"]);
                ButtonTEMP.ItemClick += ButtonTEMP_ItemClick;
                // The first button of each pair goes to the individual sub-item and runs
                // ButtonTEMP_ItemClick.
                EstInvestbarSubItem.AddItem(ButtonTEMP);

                // A second item is created instead of linking the first one again, because it
                // needs a different ItemClick handler.
                ButtonTEMP = new BarButtonItem(RibbonControl.Manager,item["Estatus"].ToString());
               
                ButtonTEMP.Id = Convert.ToInt32(item["NUM_DOC"]);
                // The second button goes to the General sub-item and runs
                // ButtonEstatusG_ItemClick.
                ButtonTEMP.ItemClick += ButtonEstatusG_ItemClick;
                barButtonItemEstatusG.AddItem(ButtonTEMP);
                
            }
            
            // The row selectors are created only here, after the views exist. Handlers that use
            // them without a null check depend on Load having run.
            TempGridCheckMarkSelectionSATGeneral = new GridCheckBoxRowSelector(this.gridViewSAT);
            TempGridCheckMarkSelectionDOFGeneral = new GridCheckBoxRowSelector(this.gridViewDOF);
            TempGridCheckMarkSelectionNOTGeneral = new GridCheckBoxRowSelector(this.gridViewNotificaciones);
            TempGridCheckMarkSelectionGeneral = new GridCheckBoxRowSelector(this.gridViewResumen);

            #region New Code

            // Name is set to "xLNP020111" in InitializeComponent, so the status bar shows that
            // form name unless a caller changes Name before Load.
            FormNameBarStaticItem.Caption = Name;
            // The splash is created for this form and shown or hidden only by the loading steps in
            // the callback.
            splash = new CTRL_LoadingSplash(this);
            // The process descriptor is rebuilt on every Load with the fixed values below, and it
            // is the only argument that identifies this process to the verification component.
            CLS_LorvavexProcess_Info process = GetProcess();
            // The second argument is an empty string. The descriptor from GetProcess is the only
            // data that identifies this process.
            VerificationBAL = new CLS_VerificationLNBL(process, "");
            // The caller's OriginVer reaches the verification object here, before the defaults
            // load. Each manual run replaces it later.
            VerificationBAL.OriginVer = OriginVer;
            // The callback is subscribed before the defaults are loaded, so any step that
            // LoadDefaultValues raises already reaches DownloadLS_OnCallback.
            VerificationBAL.OnCallback += DownloadLS_OnCallback;
            // Any article other than 69 loads the 69B defaults. Both calls start from origin
            // Matriz, not from the Origin property.
            if (CurrentArticle == CLS_Enums_Info.ArticleType._69)
            {
                // Default values are loaded for article 69 with the form's verification type. Any
                // steps they produce arrive through the callback subscribed above.
                VerificationBAL.LoadDefaultValues(CLS_Enums_Info.OriginType.Matriz, (int)CLS_Enums_Info.ArticleType._69, TipoVerificacion);
            }
            else
            {
                VerificationBAL.LoadDefaultValues(CLS_Enums_Info.OriginType.Matriz, (int)CLS_Enums_Info.ArticleType._69B, TipoVerificacion);
            }
            
            #endregion
        }

        /// <summary>
        /// Calls StartVerify directly, so an exception it rethrows leaves this ribbon click handler
        /// unhandled.
        /// </summary>
        private void barButtonItemVerificar_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            StartVerify();            
        }

        private void simpleButtonLimpiar_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Export acts on whichever tab is visible, so it uses that grid's current filter, grouping
        /// and layout rather than the underlying table.
        /// </summary>
        private void barButtonItemExportar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Export uses a single catch. Any failure, including one inside the export call, is
            // shown as a message box and the form stays open.
            try
            {
                // The run flags are reset here as well, which matters if an automatic run changed
                // them on the shared verification object.
                VerificationBAL.SetIsAuto(false);
                VerificationBAL.SetWithForm(true);
                VerificationBAL.SetWithServer0(false);

                if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
                {
                    // The grid control is passed, not its table, so the export reflects the grid's
                    // columns, grouping, filter and summaries.
                    CLS_Excel.ExportAndOpenExcelFile(gridControlSAT);                    
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                {
                    CLS_Excel.ExportAndOpenExcelFile(gridControlDOF);
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    CLS_Excel.ExportAndOpenExcelFile(gridControlNotificaciones);
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageResumen)
                {
                    CLS_Excel.ExportAndOpenExcelFile(gridControlResumen);
                }
            }
            catch (Exception ex)
            {
                // The error is shown with the "Información" caption but the error icon, the same
                // pattern the other handlers use.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Routes every notification from the verification object to the matching screen update.
        /// One call handles one step, so steps that depend on each other, such as a load step and
        /// its format step, rely on the process sending them in order.
        /// </summary>
        private void DownloadLS_OnCallback(object sender, CLS_BackgroundResponseInfo e)
        {
            #region New Code
            try
            {
                // Every UI change made by the verification process arrives here as a step name.
                // The string in StepCustom decides which control or table is updated, and unknown
                // steps are ignored.
                switch (e.StepCustom)
                {
                    // While the splash is visible, bEnableEvents is false, so StartVerify and the
                    // e-mail button do nothing if they are clicked again. The HIDELOADING step
                    // restores it.
                    case "SHOWLOADING":
                        bEnableEvents = false;
                        // The splash shows the general and detail texts that the process supplies
                        // with this step.
                        splash.Show(e.MssgGral, e.MssgDet);
                        // Only a run started from this form disables Verify and records Acuse.
                        // Loading shown for other work, such as a status change, leaves the ribbon
                        // as it is.
                        if (verificar)
                        {
                            barButtonItemVerificar.Enabled = false;
                            // Acuse records that a verification has run. The tab-change handler
                            // uses it to decide whether the receipt button may be re-enabled on
                            // the SAT, DOF and Notificaciones tabs.
                            Acuse = true;
                        }                        
                        break;

                    case "FINISHED":
                        // The bar is set to 100 before the pause below, so the last frame the user
                        // sees is the full bar.
                        splash.SetProgressValue(100);                        
                        // Refresh repaints the splash immediately, because the Sleep that follows
                        // blocks the UI thread and no paint messages are handled during it.
                        splash.Refresh();
                        // The one-second pause keeps the splash visible at 100 percent before the
                        // completion message covers it. It blocks the UI thread for that second.
                        Thread.Sleep(1000);
                        // This message box is modal, so the buttons below are re-enabled only
                        // after the user closes it.
                        MessageBox.Show("Proceso finalizado.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        // The buttons are re-enabled only for a run started from this form, which
                        // sets verificar. Callbacks from a run started elsewhere leave the ribbon
                        // state as it is.
                        if (verificar)
                        {
                            barButtonItemVerificar.Enabled = true;
                            verificar = false;
                            bbEnviarMail.Enabled = true;
                            barButtonItemAcuse.Enabled = true;
                            Acuse = true;                            
                        }
                        
                        break;

                    case "HIDELOADING":
                        // Releases the busy guard taken by SHOWLOADING or by StartVerify. Until
                        // this step arrives, Verify and e-mail clicks do nothing.
                        bEnableEvents = true;
                        splash.Hide();
                        break;

                    // SHOWMSSG and SHOWERROR end a user-started run the same way FINISHED does, so
                    // the Verify, e-mail and receipt buttons come back even when the process stops
                    // early.
                    case "SHOWMSSG":
                        
                        // The process's general message is shown as information, and the run is
                        // then treated as finished.
                        MessageBox.Show(e.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        if (verificar)
                        {
                            barButtonItemVerificar.Enabled = true;
                            verificar = false;
                            bbEnviarMail.Enabled = true;
                            barButtonItemAcuse.Enabled = true;
                            Acuse = true;
                        }
                        break;

                    case "SHOWERROR":
                        // Errors from the process use the same caption as information messages but
                        // the error icon.
                        MessageBox.Show(e.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        if (verificar)
                        {
                            barButtonItemVerificar.Enabled = true;
                            verificar = false;
                            bbEnviarMail.Enabled = true;
                            barButtonItemAcuse.Enabled = true;
                            Acuse = true;
                        }
                        break;

                    case "LOADONGRIDGENERALINICIO":
                        // The field is replaced by the table from the callback, not filled in
                        // place. The Clear calls in StartVerify therefore act on the previous
                        // table, and later code reads the new one.
                        DtGeneral = e.TableValue;
                        gridControlSAT.DataSource = DtGeneral;
                        this.gridControlSAT.RefreshDataSource();
                        // Groups are expanded before LOADFORMAT applies the grouping, and
                        // LOADFORMAT expands them again after grouping.
                        gridViewSAT.ExpandAllGroups();
                        // The attachment editor can only be set after the DataSource has created
                        // the grid columns. If no ADJUNTOS column exists, nothing is changed.
                        CreateImageColumnSATGeneral();
                        // Column widths are fitted after the attachment editor is set, so the
                        // ADJUNTOS column is sized for the icon editor.
                        gridViewSAT.BestFitColumns();
                        break;
                    case "CONTROLDATEVERIFICATION":
                        // The last-verification date arrives as text and is shown exactly as
                        // given.
                        this.labelControlDateVerificacion.Text = e.StrValue;
                        break;
                    case "LOADFECHADESCARGA":

                        if (TipoVerificacion == CLS_Enums_Info.VerificationType.List)
                        {
                            labelDescargaSAT.Text = "Ultima Descarga SAT:";                            
                        }
                        else
                        {
                            labelDescargaSAT.Text = "Fecha de Actualizacion Listas SAT:";                            
                        }

                        // A null value becomes an empty string, so the label is cleared rather
                        // than keeping the previous date.
                        LabelFechaDescargaSAT.Text = e.StrValue ?? "";
                        break;
                    case "LOADFORMAT":
                        // Only one date column is formatted for each article type:
                        // FECHAINICIALCORREGIDA for article 69 and FECHASATPRESUNTOCORREGIDA
                        // otherwise. The loop guards against a column that is absent from the
                        // current result.
                        if (CurrentArticle == CLS_Enums_Info.ArticleType._69)
                        {
                            // Each column is visited and matched by FieldName, so the indexer
                            // below is used only when that column exists in the current result.
                            foreach (var item in gridViewSAT.Columns)
                            {
                                if (((GridColumn)item).FieldName == "FECHAINICIALCORREGIDA")
                                {
                                    // The pattern shows a four-digit year, then month and day,
                                    // separated by slashes. The Custom format type below makes the
                                    // grid apply this pattern as given.
                                    this.gridViewSAT.Columns["FECHAINICIALCORREGIDA"].DisplayFormat.FormatString = "yyyy/MM/dd";
                                    this.gridViewSAT.Columns["FECHAINICIALCORREGIDA"].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                                }
                            }
                        }
                        else
                        {
                            foreach (var item in gridViewSAT.Columns)
                            {
                                if (((GridColumn)item).FieldName == "FECHASATPRESUNTOCORREGIDA")
                                {
                                    this.gridViewSAT.Columns["FECHASATPRESUNTOCORREGIDA"].DisplayFormat.FormatString = "yyyy/MM/dd";
                                    this.gridViewSAT.Columns["FECHASATPRESUNTOCORREGIDA"].DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                                }
                            }
                        }

                        // Grouping is cleared first, so a repeated LOADFORMAT does not stack group
                        // levels. ORIGEN becomes the outer group and TIPO the inner one, but only
                        // when both columns exist.
                        gridViewSAT.ClearGrouping();
                        foreach (var item in gridViewSAT.Columns)
                        {
                            if (((GridColumn)item).FieldName == "ORIGEN")
                            {
                                foreach (var item2 in gridViewSAT.Columns)
                                {
                                    if (((GridColumn)item2).FieldName == "TIPO")
                                    {
                                        // Both columns are fetched by name once the nested loop
                                        // has confirmed that TIPO exists.
                                        GridColumn Origen = gridViewSAT.Columns["ORIGEN"];
                                        GridColumn Tipo = gridViewSAT.Columns["TIPO"];
                                        // BeginSort and EndSort wrap both GroupIndex changes, so
                                        // the view regroups once instead of twice.
                                        this.gridViewSAT.BeginSort();
                                        Origen.GroupIndex = 0;
                                        Tipo.GroupIndex = 1;
                                        this.gridViewSAT.EndSort();
                                        gridViewSAT.ExpandAllGroups();
                                        // This break leaves only the inner loop. The outer loop
                                        // keeps scanning but finds no second ORIGEN column.
                                        break;
                                    }
                                }
                            }
                        }
                        // A new footer and group count are added each time this step runs. Running
                        // it twice on the same view adds the summaries twice.
                        foreach (var item in this.gridViewSAT.Columns)
                        {
                            if (((GridColumn)item).FieldName == "RFC")
                            {
                                DevExpress.XtraGrid.GridColumnSummaryItem footer = new DevExpress.XtraGrid.GridColumnSummaryItem();
                                footer.FieldName = "RFC";
                                footer.SummaryType = DevExpress.Data.SummaryItemType.Count;
                                // With the format #.#, a count of 12 shows as "Total: 12", while a
                                // count of 0 shows as "Total: " because # drops zero digits.
                                footer.DisplayFormat = "Total: {0:#.#}";
                                this.gridViewSAT.Columns["RFC"].Summary.Add(footer);
                                DevExpress.XtraGrid.GridGroupSummaryItem subTotal = new DevExpress.XtraGrid.GridGroupSummaryItem();
                                subTotal.FieldName = "RFC";
                                subTotal.SummaryType = DevExpress.Data.SummaryItemType.Count;
                                subTotal.DisplayFormat = "Total = {0:#.#}";
                                gridViewSAT.GroupSummary.Add(subTotal);

                                // Stops at the RFC column, because the summaries only need to be
                                // added once per run of this step.
                                break;
                            }
                        }
                        break;

                    case "IDBITACORA":
                        // Keeps the history Id for the e-mail handler. A later IDBITACORA step
                        // replaces it.
                        IdBitacora = e.IntValue;
                        break;

                    case "LOADREPORTRPT":
                        // Opens a modal report window with the DataSet from Obj and the report
                        // path from StrValue. If Obj is not a DataSet, the cast throws and the
                        // catch below shows the error.
                        xEBR170010 newrptfrm = new xEBR170010();
                        newrptfrm.ReportSource = (DataSet)e.Obj;
                        newrptfrm.RPTPath = e.StrValue;
                        newrptfrm.ShowDialog();                        
                        break;

                    case "BUTTONTEMP":
                        // The sub-item is replaced by the object the process supplies. The buttons
                        // that Load added to the previous sub-item are not moved onto it.
                        EstInvestbarSubItem = new BarSubItem();
                        EstInvestbarSubItem = (BarSubItem)e.Obj;
                        break;

                    case "LOADONGRIDDOF":
                        // Same sequence as the SAT load step: replace the field, bind, refresh,
                        // expand, set the attachment editor and fit the columns.
                        DtDOF = e.TableValue;
                        gridControlDOF.DataSource = DtDOF;
                        this.gridControlDOF.RefreshDataSource();
                        gridViewDOF.ExpandAllGroups();
                        CreateImageColumnDOFGeneral();
                        gridViewDOF.BestFitColumns();
                        break;
                    case "LOADONGRIDNOT":
                        // Same sequence as the SAT load step, applied to the Notificaciones table
                        // and grid.
                        DtNot = e.TableValue;
                        gridControlNotificaciones.DataSource = DtNot;
                        this.gridControlNotificaciones.RefreshDataSource();
                        gridViewNotificaciones.ExpandAllGroups();
                        CreateImageColumnNOTGeneral();
                        gridViewNotificaciones.BestFitColumns();
                        break;
                    case "LOADFORMATDOF":
                        // Grouping is cleared first, so a repeated step does not add group levels.
                        // The footer and group count below are still added again on every run of
                        // this step.
                        gridViewDOF.ClearGrouping();
                        // Unlike the SAT step, this loop does not stop at RFC. It visits every
                        // column, and the trailing continue has no effect.
                        foreach (DevExpress.XtraGrid.Columns.GridColumn item in gridViewDOF.Columns)
                        {
                            // ORIGEN becomes the outer group and TIPO the inner one, but only when
                            // both columns are present.
                            if (item.FieldName == "ORIGEN")
                            {
                                foreach (var item2 in gridViewDOF.Columns)
                                {
                                    if (((GridColumn)item2).FieldName == "TIPO")
                                    {
                                        GridColumn Origen = gridViewDOF.Columns["ORIGEN"];
                                        GridColumn Tipo = gridViewDOF.Columns["TIPO"];
                                        this.gridViewDOF.BeginSort();
                                        Origen.GroupIndex = 0;
                                        Tipo.GroupIndex = 1;
                                        this.gridViewDOF.EndSort();
                                        gridViewDOF.ExpandAllGroups();
                                        break;
                                    }
                                }
                            }
                            // The footer counts RFC values under the RFC column, and the group
                            // count shows the same count in each group row.
                            if (item.FieldName == "RFC")
                            {
                                DevExpress.XtraGrid.GridColumnSummaryItem footer = new DevExpress.XtraGrid.GridColumnSummaryItem();
                                footer.FieldName = "RFC";
                                footer.SummaryType = DevExpress.Data.SummaryItemType.Count;
                                footer.DisplayFormat = "Total: {0:#.#}";
                                this.gridViewDOF.Columns["RFC"].Summary.Add(footer);
                                DevExpress.XtraGrid.GridGroupSummaryItem subTotal = new DevExpress.XtraGrid.GridGroupSummaryItem();
                                subTotal.FieldName = "RFC";
                                subTotal.SummaryType = DevExpress.Data.SummaryItemType.Count;
                                subTotal.DisplayFormat = "Total = {0:#.#}";
                                gridViewDOF.GroupSummary.Add(subTotal);
                                
                            }
                            continue;
                        }
                        break;

                    case "LOADFORMATNOT":
                        // Same grouping and summary steps as LOADFORMATDOF, applied to the
                        // Notificaciones view.
                        gridViewNotificaciones.ClearGrouping();
                        foreach (DevExpress.XtraGrid.Columns.GridColumn item in gridViewNotificaciones.Columns)
                        {
                            if (item.FieldName == "ORIGEN")
                            {
                                foreach (var item2 in gridViewNotificaciones.Columns)
                                {
                                    if (((GridColumn)item2).FieldName == "TIPO")
                                    {
                                        GridColumn Origen = gridViewNotificaciones.Columns["ORIGEN"];
                                        GridColumn Tipo = gridViewNotificaciones.Columns["TIPO"];
                                        this.gridViewNotificaciones.BeginSort();
                                        Origen.GroupIndex = 0;
                                        Tipo.GroupIndex = 1;
                                        this.gridViewNotificaciones.EndSort();
                                        gridViewNotificaciones.ExpandAllGroups();
                                        break;
                                    }
                                }
                            }
                            if (item.FieldName == "RFC")
                            {
                                DevExpress.XtraGrid.GridColumnSummaryItem footer = new DevExpress.XtraGrid.GridColumnSummaryItem();
                                footer.FieldName = "RFC";
                                footer.SummaryType = DevExpress.Data.SummaryItemType.Count;
                                footer.DisplayFormat = "Total: {0:#.#}";
                                this.gridViewNotificaciones.Columns["RFC"].Summary.Add(footer);
                                DevExpress.XtraGrid.GridGroupSummaryItem subTotal = new DevExpress.XtraGrid.GridGroupSummaryItem();
                                subTotal.FieldName = "RFC";
                                subTotal.SummaryType = DevExpress.Data.SummaryItemType.Count;
                                subTotal.DisplayFormat = "Total = {0:#.#}";
                                gridViewNotificaciones.GroupSummary.Add(subTotal);
                            }
                            continue;
                        }
                        break;
                    case "LOADFECHADESCARGADOF":

                        // The caption wording follows the verification type, as with the SAT date
                        // label.
                        if (TipoVerificacion == CLS_Enums_Info.VerificationType.List)
                        {
                            LabelFechaDescargaDOF.Text = "Ultima Descarga DOF:";
                        }
                        else
                        {
                            LabelFechaDescargaDOF.Text = "Fecha de Actualizacion Listas DOF:";
                        }

                        // The date text is assigned as given. Unlike the SAT step there is no
                        // fallback to an empty string.
                        labelControlDateDescargaDOF.Text = e.StrValue;

                        break;
                    case "LOADFECHADESCARGANOT":

                        if (TipoVerificacion == CLS_Enums_Info.VerificationType.List)
                        {
                            LabelFechaDescargaNOT.Text = "Ultima Descarga Notificaciones:";
                        }
                        else
                        {
                            LabelFechaDescargaNOT.Text = "Fecha de Actualizacion Listas Notificaciones:";
                        }

                        // The date text is assigned as given, with no fallback.
                        labelControlDateDescargaNOT.Text = e.StrValue;

                        break;
                    case "LOADONGRIDRESUMEN":

                        DtResumen = e.TableValue;

                        // Columns are cleared before CreateColumn, because CreateColumn returns
                        // early when the view already has more than one column. Without this, a
                        // second summary result would keep the first result's columns.
                        gridViewResumen.Columns.Clear();

                        CreateColumn(gridViewResumen, DtResumen);

                        // The DataSource is bound after the columns are created, so the grid uses
                        // those upper-case columns instead of generating its own.
                        gridControlResumen.DataSource = DtResumen;
                        

                        this.gridControlResumen.RefreshDataSource();
                        // The summary has no grouping at this point. LOADFORMATRESUMEN groups it
                        // by ORIGEN and expands again.
                        gridViewResumen.ExpandAllGroups();
                        CreateImageColumnGeneral();
                        // The row-highlight rule depends on the WARNING_RES column that
                        // CreateColumn added, so it must run after CreateColumn.
                        CreateRule(gridViewResumen);
                        gridViewResumen.BestFitColumns();

                        
                        break;
                    case "UPDATEESTATUS":
                        // The status text from the process is applied to the local tables, and
                        // only if the summary tab is active when the step arrives.
                        UpdateEstatusGeneral69B(e.StrValue);
                        break;
                    case "LOADFORMATRESUMEN":
                        // Grouping is cleared first, so ORIGEN is the only group level after this
                        // step.
                        gridViewResumen.ClearGrouping();

                        foreach (DevExpress.XtraGrid.Columns.GridColumn item in gridViewResumen.Columns)
                        {
                            // The inner loop looks for ORIGEN again and so finds the same column
                            // the outer loop already matched.
                            if (item.FieldName == "ORIGEN")
                            {
                                foreach (var item2 in gridViewResumen.Columns)
                                {
                                    if (((GridColumn)item2).FieldName == "ORIGEN")
                                    {
                                        // The Resumen view is grouped by ORIGEN only. It has no
                                        // TIPO level, unlike the source tabs.
                                        GridColumn Origen = gridViewResumen.Columns["ORIGEN"];
                                        this.gridViewResumen.BeginSort();
                                        Origen.GroupIndex = 0;
                                        this.gridViewResumen.EndSort();
                                        gridViewResumen.ExpandAllGroups();
                                        break;
                                    }
                                }
                            }
                            if (item.FieldName == "RFC")
                            {
                                DevExpress.XtraGrid.GridColumnSummaryItem footer = new DevExpress.XtraGrid.GridColumnSummaryItem();
                                footer.FieldName = "RFC";
                                footer.SummaryType = DevExpress.Data.SummaryItemType.Count;
                                footer.DisplayFormat = "Total: {0:#.#}";
                                this.gridViewResumen.Columns["RFC"].Summary.Add(footer);
                                // Inicio makes sure the group count is added to the Resumen view
                                // only once for the form's lifetime. The RFC footer, however, is
                                // added again on every LOADFORMATRESUMEN.
                                if (!Inicio)
                                {
                                    DevExpress.XtraGrid.GridGroupSummaryItem subTotal = new DevExpress.XtraGrid.GridGroupSummaryItem();
                                    subTotal.FieldName = "RFC";
                                    subTotal.SummaryType = DevExpress.Data.SummaryItemType.Count;
                                    subTotal.DisplayFormat = "Total = {0:#.#}";
                                    gridViewResumen.GroupSummary.Add(subTotal);
                                    Inicio = true;
                                }
                            }
                            continue;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure inside a callback step is shown to the user and swallowed, so the
                // background process keeps sending steps.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);                
            }
            #endregion
        }
        
        /// <summary>
        /// Opens the invoice subset for one RFC and its origin. The option is offered only when the
        /// satellite is registered and its subset exists.
        /// </summary>
        private void barButtonItemComprobantesAuditaNET_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Lists RFC invoices through a named satellite and a named subset. The satellite must
            // be found first, then the subset. Each tab branch requires exactly one checked row
            // and passes its RFC and origin as filter parameters.
            CLS_SatelliteBAL _Satellite_BAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo _Satellite_Info = new CLS_SatelliteInfo();
            // This first instance is replaced by the lookup result. A null result means the
            // satellite is not registered and leads to the else branch.
            _Satellite_Info = _Satellite_BAL.GetSatellite("AuditaNET");

            if (_Satellite_Info != null)
            {
                // The subset is looked up by its configured name. If it is missing, the handler
                // shows a message and stops before building the button.
                CLS_SubsetInfo _CLS_Subset_Info = new CLS_SubSet().GetSubSetConfiguration("SubSetFactByPagosAuditaNET_LN");
                if (_CLS_Subset_Info == null)
                {
                    MessageBox.Show("No se encuentra el subconjunto, favor de ejecutar el CHK BlackLists.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                CLS_ButtonInfo objButton = new CLS_ButtonInfo();
                // The button object describes the process to run. Its fields are fixed here apart
                // from OptionTypeId, which comes from the subset found above.
                objButton.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.SubSetAuditaNET;
                // The placeholders &RFC and &ORIGEN are matched to FILTER_PARM01 and
                // FILTER_PARM02, which are filled below from the single selected row.
                objButton.MinetraParameters = "FILTER_PARM01=&RFC;FILTER_PARM02=&ORIGEN";
                objButton.Description = "Visualizar facturas de RFC";
                objButton.Enabled = true;
                // The Id and configuration values are fixed, so every call describes the same
                // button.
                objButton.Id = 10000;
                objButton.IdConfiguracion = 1;
                // The subset's Id is passed as text, so the process runs the subset that the
                // lookup found.
                objButton.OptionTypeId = _CLS_Subset_Info.Id.ToString();
                objButton.Order = 1;
                objButton.ProcessType = CLS_ButtonInfo.eType.SubsecEbook;
                objButton.ProgramName = "Subset_F_AuditaNET";
                objButton.ProgramSectionName = "";
                objButton.Prompt = "FacturaxRFC_AuditaNET";


                // Each branch reads the checked row of its own tab's selector. A tab with nothing
                // checked shows the same message as one with several rows checked.
                if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
                {
                    // Exactly one selected row is required. Both zero and two or more selected
                    // rows show the same "one RFC at a time" message.
                    if (this.TempGridCheckMarkSelectionSATGeneral != null && this.TempGridCheckMarkSelectionSATGeneral.SelectedCount == 1)
                    {
                        // A new Hashtable is built on each call, so the two keys are added once
                        // and Add cannot meet a duplicate key.
                        System.Collections.Hashtable ClaseTethaParametros = new System.Collections.Hashtable();

                        ClaseTethaParametros.Add("FILTER_PARM01", (this.TempGridCheckMarkSelectionSATGeneral.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        // The column is read as "Origen" while the grids use "ORIGEN". This works
                        // because DataRow column lookup by name falls back to a case-insensitive
                        // match.
                        ClaseTethaParametros.Add("FILTER_PARM02", (this.TempGridCheckMarkSelectionSATGeneral.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        // The process receives the button description and the two filter values.
                        // Any exception here is not caught in this handler.
                        new CLS_Process().ExecuteProcess(objButton, ClaseTethaParametros);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                {
                    if (this.TempGridCheckMarkSelectionDOFGeneral != null && this.TempGridCheckMarkSelectionDOFGeneral.SelectedCount == 1)
                    {
                        System.Collections.Hashtable ClaseTethaParametros = new System.Collections.Hashtable();
                        ClaseTethaParametros.Add("FILTER_PARM01", (this.TempGridCheckMarkSelectionDOFGeneral.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        ClaseTethaParametros.Add("FILTER_PARM02", (this.TempGridCheckMarkSelectionDOFGeneral.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        new CLS_Process().ExecuteProcess(objButton, ClaseTethaParametros);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    if (this.TempGridCheckMarkSelectionNOTGeneral != null && this.TempGridCheckMarkSelectionNOTGeneral.SelectedCount == 1)
                    {
                        System.Collections.Hashtable ClaseTethaParametros = new System.Collections.Hashtable();
                        ClaseTethaParametros.Add("FILTER_PARM01", (this.TempGridCheckMarkSelectionNOTGeneral.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        ClaseTethaParametros.Add("FILTER_PARM02", (this.TempGridCheckMarkSelectionNOTGeneral.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        new CLS_Process().ExecuteProcess(objButton, ClaseTethaParametros);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageResumen)
                {
                    if (this.TempGridCheckMarkSelectionGeneral != null && this.TempGridCheckMarkSelectionGeneral.SelectedCount == 1)
                    {
                        System.Collections.Hashtable ClaseTethaParametros = new System.Collections.Hashtable();
                        ClaseTethaParametros.Add("FILTER_PARM01", (this.TempGridCheckMarkSelectionGeneral.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        ClaseTethaParametros.Add("FILTER_PARM02", (this.TempGridCheckMarkSelectionGeneral.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        new CLS_Process().ExecuteProcess(objButton, ClaseTethaParametros);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            else
            {
                // The message names the satellite that was looked up.
                MessageBox.Show("No se encuentra instalado AuditaNET", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Selections on all four tabs are cleared when the satellite is missing, so the
                // next action starts with no rows marked.
                TempGridCheckMarkSelectionSATGeneral.ClearSelection();
                TempGridCheckMarkSelectionDOFGeneral.ClearSelection();
                TempGridCheckMarkSelectionNOTGeneral.ClearSelection();
                TempGridCheckMarkSelectionGeneral.ClearSelection();
            }
        }

        /// <summary>
        /// Sends the result e-mail using the tables now bound to the grids. The history Id comes
        /// from the stored history unless a run in this session reported a newer one.
        /// </summary>
        private void bbEnviarMail_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Sends the results by e-mail after a history check, a confirmation and a recipients
            // dialog. The busy guard is released on each early exit and on a No answer. After a
            // send, the next release comes from a later HIDELOADING step.
            try
            {
                if (bEnableEvents)
                {
                    bEnableEvents = false;
                    // The style is set twice to General. Only that value reaches GetLastBitacora.
                    CLS_Enums_Info.GeneralOrIndividual _style = CLS_Enums_Info.GeneralOrIndividual.General;
                    DataTable dtIndividual = new DataTable();
                    _style = CLS_Enums_Info.GeneralOrIndividual.General;
                    // A grid with no DataSource, as between StartVerify and its load step, makes
                    // this cast yield null, and that null is what SendResult receives.
                    dtIndividual = (DataTable)gridControlSAT.DataSource;
                    // The bound tables are read back, so the e-mail uses exactly what the grids
                    // currently show.
                    DataTable dtDOFMail = (DataTable)gridControlDOF.DataSource;
                    DataTable dtNotMail = (DataTable)gridControlNotificaciones.DataSource;
                    DataTable dtResumenMail = (DataTable)gridControlResumen.DataSource;
                    // The stored history is checked first. A zero result ends the handler even if
                    // an IDBITACORA step supplied an Id in this session.
                    int IdBitacoraInd = GetLastBitacora(_style);
                    // Without any stored history there is nothing to send. The guard is released
                    // before returning.
                    if (IdBitacoraInd == 0)
                    {
                        MessageBox.Show("No hay información para enviar");
                        bEnableEvents = true;
                        return;
                    }
                    // An Id reported by the IDBITACORA callback during this session takes priority
                    // over the one read from storage.
                    if (IdBitacora > 0)
                    {
                        IdBitacoraInd = IdBitacora;
                    }
                    // Answering No only releases the guard. Nothing is sent and no history is
                    // touched.
                    if (MessageBox.Show("¿Desea enviar el correo electrónico al administrador?", "Envío de Correo", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The recipients dialog is modal. Its text boxes are read after it closes,
                        // before the cancel flag is checked.
                        EmailRecipientsForm frm = new EmailRecipientsForm();
                        frm.ShowDialog();
                        string EMAIL = frm.textEditEmailPara.Text;
                        string EMAILCC = frm.textEditEmailCC.Text;
                        if (frm.Cancelacion)
                        {
                            MessageBox.Show("Envio cancelado", "Envío de Correo", MessageBoxButtons.OK, MessageBoxIcon.Question);
                            bEnableEvents = true;
                            return;
                        }
                        // An empty To field stops the send. The CC field may be empty.
                        if (string.IsNullOrEmpty(EMAIL))
                        {
                            MessageBox.Show("No se ha capturado un correo para el envio", "Envío de Correo", MessageBoxButtons.OK, MessageBoxIcon.Question);
                            bEnableEvents = true;
                            return;
                        }
                        // Automatic sending is turned off only for this call, so SendResult uses
                        // the addresses typed here. The previous setting is restored afterwards.
                        bool AutomanticEnvio = VerificationBAL.AutoSend;
                        VerificationBAL.AutoSend = false;
                        // After a successful send bEnableEvents is not set back here, so it
                        // depends on a later callback such as HIDELOADING to release the guard.
                        VerificationBAL.SendResult(IdBitacoraInd, CurrentArticle, dtIndividual, EMAIL, EMAILCC, dtDOFMail, dtNotMail, dtResumenMail);
                        VerificationBAL.AutoSend = AutomanticEnvio;
                    }
                    else
                    {
                        // The guard is released when the user declines the e-mail.
                        bEnableEvents = true;
                    }
                }
            }
            catch (Exception)
            {
                // The bare throw keeps the stack trace. If it runs after the guard was taken, the
                // guard stays false.
                throw;
            }
        }

        /// <summary>
        /// The receipt is issued for the rows selected on the active source tab. On the Resumen tab
        /// the button is disabled instead.
        /// </summary>
        private void barButtonItemAcuse_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Issues a verification receipt for the checked rows of the active source tab. The
            // table, the selector and the SAT date text are passed to AcuseVerificacion. With
            // nothing checked, an error message is shown instead.
            try
            {
                if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
                {
                    if (TempGridCheckMarkSelectionSATGeneral.SelectedCount > 0)
                    {
                        // The selector is passed along with the table, so AcuseVerificacion can
                        // tell which rows were checked.
                        VerificationBAL.AcuseVerificacion(DtGeneral, CurrentArticle, TempGridCheckMarkSelectionSATGeneral, LabelFechaDescargaSAT.Text);
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                {
                    if (TempGridCheckMarkSelectionDOFGeneral.SelectedCount > 0)
                    {
                        // The DOF and Notificaciones receipts also pass the SAT date label, not
                        // their own download dates.
                        VerificationBAL.AcuseVerificacion(DtDOF, CurrentArticle, TempGridCheckMarkSelectionDOFGeneral, LabelFechaDescargaSAT.Text);
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    if (TempGridCheckMarkSelectionNOTGeneral.SelectedCount > 0)
                    {
                        VerificationBAL.AcuseVerificacion(DtNot, CurrentArticle, TempGridCheckMarkSelectionNOTGeneral, LabelFechaDescargaSAT.Text);
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageResumen)
                {
                    // On the summary tab the click only disables the button. No receipt is issued.
                    barButtonItemAcuse.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure in AcuseVerificacion or a selector is shown as a message box, and
                // the form stays open.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets an individual investigation status on the selected rows of the active source tab.
        /// The "Remover Estatus" entry maps to an empty status, which means the status is removed.
        /// </summary>
        private void ButtonTEMP_ItemClick(object sender, ItemClickEventArgs e)
        {
            CLS_EstatusInvestigacionBAL _BAL = new CLS_EstatusInvestigacionBAL();
            try
            {
                string Pregunta = string.Empty;
                string Estatus = string.Empty;

                // Captions are compared with exact string equality, so a status whose caption
                // differs only in case or spacing does not match.
                foreach (DataRow item in _dtEstatus.Rows)
                {
                    // The status is found by matching the clicked caption. If nothing matches,
                    // Estatus stays empty and the action is treated as a removal.
                    if (e.Item.Caption == item["Estatus"].ToString())
                    {
                        // For example, the "Remover Estatus" caption gives an empty Estatus, and
                        // the prompt below then asks about removing the status instead of changing
                        // it.
                        Estatus = string.Equals(item["Estatus"].ToString(), "Remover Estatus") ? string.Empty : item["Estatus"].ToString();
                        break;
                    }
                }

                // The summary tab has no branch here, so a click from that tab does nothing. The
                // tab-change handler disables this sub-item there.
                if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
                {
                    if (TempGridCheckMarkSelectionSATGeneral.SelectedCount > 0)
                    {
                        // IsNullOrWhiteSpace treats the removal case and a status of blanks the
                        // same way.
                        if (String.IsNullOrWhiteSpace(Estatus))
                        {
                            Pregunta = "¿Desea Remover estatus a"
                                + (TempGridCheckMarkSelectionSATGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionSATGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionSATGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }
                        else
                        {
                            // For example, with three rows checked and status Revisado, the prompt
                            // reads "¿Desea Cambiar al Estatus [Revisado] Los [3] RFCs
                            // seleccionados?". With one row it ends in "El RFC seleccionado?".
                            Pregunta = "¿Desea Cambiar al Estatus [" + Estatus + "]"
                                + (TempGridCheckMarkSelectionSATGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionSATGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionSATGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }

                        if (MessageBox.Show(Pregunta, "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The SAT tab saves under CurrentArticle and passes
                            // GeneralOrIndividual.General, together with the SAT table, for every
                            // article.
                            VerificationBAL.CambiarEstatusInvestigacion(TempGridCheckMarkSelectionSATGeneral, Estatus, CurrentArticle, CLS_Enums_Info.GeneralOrIndividual.General, DtGeneral);
                        }
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                {
                    if (TempGridCheckMarkSelectionDOFGeneral.SelectedCount > 0)
                    {
                        if (String.IsNullOrWhiteSpace(Estatus))
                        {
                            Pregunta = "¿Desea Remover estatus a"
                                + (TempGridCheckMarkSelectionDOFGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionDOFGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionDOFGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }
                        else
                        {
                            Pregunta = "¿Desea Cambiar al Estatus [" + Estatus + "]"
                                + (TempGridCheckMarkSelectionDOFGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionDOFGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionDOFGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }

                        // For DOF and Notificaciones the status is saved only for article 69B. For
                        // other articles the confirmation is shown, but nothing is saved.
                        if (MessageBox.Show(Pregunta, "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes && CurrentArticle == CLS_Enums_Info.ArticleType._69B)
                        {
                            // DOF rows are saved under the DOF article type, not CurrentArticle,
                            // so their status is kept separately from the SAT list's status.
                            VerificationBAL.CambiarEstatusInvestigacion(TempGridCheckMarkSelectionDOFGeneral, Estatus, CLS_Enums_Info.ArticleType.DOF, CLS_Enums_Info.GeneralOrIndividual.General, DtDOF);
                        }

                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    if (TempGridCheckMarkSelectionNOTGeneral.SelectedCount > 0)
                    {
                        if (String.IsNullOrWhiteSpace(Estatus))
                        {
                            Pregunta = "¿Desea Remover estatus a"
                                + (TempGridCheckMarkSelectionNOTGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionNOTGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionNOTGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }
                        else
                        {
                            Pregunta = "¿Desea Cambiar al Estatus [" + Estatus + "]"
                                + (TempGridCheckMarkSelectionNOTGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionNOTGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionNOTGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }

                        if (MessageBox.Show(Pregunta, "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes && CurrentArticle == CLS_Enums_Info.ArticleType._69B)
                        {
                            // Notificaciones rows are saved under the NOTIFICADOS article type,
                            // separate from the SAT and DOF statuses.
                            VerificationBAL.CambiarEstatusInvestigacion(TempGridCheckMarkSelectionNOTGeneral, Estatus, CLS_Enums_Info.ArticleType.NOTIFICADOS, CLS_Enums_Info.GeneralOrIndividual.General, DtNot);
                        }
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the status change are shown as a message box instead of leaving the
                // handler.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This is the same flow as the AuditaNET handler but uses the Guardata satellite and
        /// subset. The option type is still SubSetAuditaNET.
        /// </summary>
        private void barButtonItemComprobantesGuardata_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Same flow as the other invoice handler, with a different satellite and subset name
            // and different program and prompt values. The satellite must be registered, the
            // subset must exist and exactly one row must be checked.
            CLS_SatelliteBAL _Satellite_BAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo _Satellite_Info = new CLS_SatelliteInfo();
            // A null result leads to the else branch, which shows a message and clears the checks
            // on all four tabs.
            _Satellite_Info = _Satellite_BAL.GetSatellite("Guardata");

            if (_Satellite_Info != null)
            {
                // A missing subset stops the handler before any parameters are built.
                CLS_SubsetInfo _CLS_Subset_Info = new CLS_SubSet().GetSubSetConfiguration("SubSetFactByPagosGuardata_LN");
                if (_CLS_Subset_Info == null)
                {
                    MessageBox.Show("No se encuentra el subconjunto, favor de ejecutar el CHK BlackLists.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                CLS_ButtonInfo objButton = new CLS_ButtonInfo();
                objButton.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.SubSetAuditaNET;
                objButton.MinetraParameters = "FILTER_PARM01=&RFC;FILTER_PARM02=&ORIGEN";
                objButton.Description = "Visualizar facturas de RFC en Guardata";
                objButton.Enabled = true;
                objButton.Id = 10000;
                objButton.IdConfiguracion = 1;
                objButton.OptionTypeId = _CLS_Subset_Info.Id.ToString();
                objButton.Order = 1;
                objButton.ProcessType = CLS_ButtonInfo.eType.SubsecEbook;
                // The program name and prompt differ from the other invoice handler. The parameter
                // placeholders are the same.
                objButton.ProgramName = "Subset_F_Guardata";
                objButton.ProgramSectionName = "";
                objButton.Prompt = "FacturaxRFC_Guardata";


                if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
                {
                    if (this.TempGridCheckMarkSelectionSATGeneral != null && this.TempGridCheckMarkSelectionSATGeneral.SelectedCount == 1)
                    {
                        System.Collections.Hashtable ClaseTethaParametros = new System.Collections.Hashtable();
                        ClaseTethaParametros.Add("FILTER_PARM01", (this.TempGridCheckMarkSelectionSATGeneral.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        ClaseTethaParametros.Add("FILTER_PARM02", (this.TempGridCheckMarkSelectionSATGeneral.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        // Only the checked row of the SAT tab is used. Its RFC and origin are
                        // passed as the two filters.
                        new CLS_Process().ExecuteProcess(objButton, ClaseTethaParametros);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                {
                    if (this.TempGridCheckMarkSelectionDOFGeneral != null && this.TempGridCheckMarkSelectionDOFGeneral.SelectedCount == 1)
                    {
                        System.Collections.Hashtable ClaseTethaParametros = new System.Collections.Hashtable();
                        ClaseTethaParametros.Add("FILTER_PARM01", (this.TempGridCheckMarkSelectionDOFGeneral.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        ClaseTethaParametros.Add("FILTER_PARM02", (this.TempGridCheckMarkSelectionDOFGeneral.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        new CLS_Process().ExecuteProcess(objButton, ClaseTethaParametros);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    if (this.TempGridCheckMarkSelectionNOTGeneral != null && this.TempGridCheckMarkSelectionNOTGeneral.SelectedCount == 1)
                    {
                        System.Collections.Hashtable ClaseTethaParametros = new System.Collections.Hashtable();
                        ClaseTethaParametros.Add("FILTER_PARM01", (this.TempGridCheckMarkSelectionNOTGeneral.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        ClaseTethaParametros.Add("FILTER_PARM02", (this.TempGridCheckMarkSelectionNOTGeneral.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        new CLS_Process().ExecuteProcess(objButton, ClaseTethaParametros);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageResumen)
                {
                    if (this.TempGridCheckMarkSelectionGeneral != null && this.TempGridCheckMarkSelectionGeneral.SelectedCount == 1)
                    {
                        System.Collections.Hashtable ClaseTethaParametros = new System.Collections.Hashtable();
                        ClaseTethaParametros.Add("FILTER_PARM01", (this.TempGridCheckMarkSelectionGeneral.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        ClaseTethaParametros.Add("FILTER_PARM02", (this.TempGridCheckMarkSelectionGeneral.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        new CLS_Process().ExecuteProcess(objButton, ClaseTethaParametros);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            else
            {
                MessageBox.Show("No se encuentra instalado Guardata", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // These calls use all four selectors without null checks, so they rely on Load
                // having created them.
                TempGridCheckMarkSelectionSATGeneral.ClearSelection();
                TempGridCheckMarkSelectionDOFGeneral.ClearSelection();
                TempGridCheckMarkSelectionNOTGeneral.ClearSelection();
                TempGridCheckMarkSelectionGeneral.ClearSelection();
            }
        }

        /// <summary>
        /// Opens the document scanner for one RFC. The article is the current one on the SAT tab,
        /// and DOF or NOTIFICADOS on those tabs. The origin defaults to Matriz unless the row says
        /// PROVEEDORES or CLIENTES.
        /// </summary>
        private void DigitalizacionbarLargeButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens the document scanner for one checked RFC. The article and origin start from
            // defaults, and only a valid single-row selection on a source tab changes them. Cases
            // with no selection, several selected rows or an empty origin end with a warning and
            // no scanner.
            string RFC = string.Empty;
            string Origen = string.Empty;
            // Matriz stays the origin for any origin text other than PROVEEDORES or CLIENTES.
            CLS_Enums_Info.OriginType _Origen = CLS_Enums_Info.OriginType.Matriz;
            CLS_Enums_Info.ArticleType _Articulo = CurrentArticle;

            try
            {
                if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
                {
                    // With no row selected, this warning is followed by the "one at a time"
                    // warning in the else branch below, so the user sees two messages.
                    if (TempGridCheckMarkSelectionSATGeneral != null && this.TempGridCheckMarkSelectionSATGeneral.SelectedCount == 0)
                    {
                        MessageBox.Show("No se ha seleccionado un RFC", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    if (TempGridCheckMarkSelectionSATGeneral != null && this.TempGridCheckMarkSelectionSATGeneral.SelectedCount == 1)
                    {
                        RFC = (TempGridCheckMarkSelectionSATGeneral.GetSelectedRow(0) as DataRowView)["RFC"].ToString();

                        Origen = (TempGridCheckMarkSelectionSATGeneral.GetSelectedRow(0) as DataRowView)["Origen"].ToString();
                        if (!string.IsNullOrEmpty(Origen))
                        {
                            // The text is upper-cased before comparing, so "Proveedores" and
                            // "proveedores" both match.
                            if (Origen.ToUpper() == "PROVEEDORES")
                            {
                                _Origen = CLS_Enums_Info.OriginType.Proveedores;
                            }
                            if (Origen.ToUpper() == "CLIENTES")
                            {
                                // A CLIENTES origin maps to OriginType.Contribuyentes.
                                _Origen = CLS_Enums_Info.OriginType.Contribuyentes;
                            }
                        }
                        else
                        {
                            // A row with an empty origin stops the handler before the scanner
                            // opens.
                            MessageBox.Show("El RFC seleccionado no tiene origen", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez para adjuntar documentos", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                {
                    if (TempGridCheckMarkSelectionDOFGeneral != null && this.TempGridCheckMarkSelectionDOFGeneral.SelectedCount == 0)
                    {
                        MessageBox.Show("No se ha seleccionado un RFC", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    if (TempGridCheckMarkSelectionDOFGeneral != null && this.TempGridCheckMarkSelectionDOFGeneral.SelectedCount == 1)
                    {
                        RFC = (TempGridCheckMarkSelectionDOFGeneral.GetSelectedRow(0) as DataRowView)["RFC"].ToString();
                        Origen = (TempGridCheckMarkSelectionDOFGeneral.GetSelectedRow(0) as DataRowView)["Origen"].ToString();
                        if (!string.IsNullOrEmpty(Origen))
                        {
                            // The article switches to DOF only once the row has a non-empty
                            // origin, so every path that returns early leaves the article
                            // unchanged.
                            _Articulo = CLS_Enums_Info.ArticleType.DOF;
                            if (Origen.ToUpper() == "PROVEEDORES")
                            {
                                _Origen = CLS_Enums_Info.OriginType.Proveedores;
                            }
                            if (Origen.ToUpper() == "CLIENTES")
                            {
                                _Origen = CLS_Enums_Info.OriginType.Contribuyentes;
                            }
                        }
                        else
                        {
                            MessageBox.Show("El RFC seleccionado no tiene origen", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez para adjuntar documentos", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    if (TempGridCheckMarkSelectionNOTGeneral != null && this.TempGridCheckMarkSelectionNOTGeneral.SelectedCount == 0)
                    {
                        MessageBox.Show("No se ha seleccionado un RFC", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    if (TempGridCheckMarkSelectionNOTGeneral != null && this.TempGridCheckMarkSelectionNOTGeneral.SelectedCount == 1)
                    {
                        RFC = (TempGridCheckMarkSelectionNOTGeneral.GetSelectedRow(0) as DataRowView)["RFC"].ToString();
                        Origen = (TempGridCheckMarkSelectionNOTGeneral.GetSelectedRow(0) as DataRowView)["Origen"].ToString();
                        if (!string.IsNullOrEmpty(Origen))
                        {
                            // The article switches to NOTIFICADOS on this tab, matching the type
                            // used when Notificaciones statuses are saved.
                            _Articulo = CLS_Enums_Info.ArticleType.NOTIFICADOS;
                            if (Origen.ToUpper() == "PROVEEDORES")
                            {
                                _Origen = CLS_Enums_Info.OriginType.Proveedores;
                            }
                            if (Origen.ToUpper() == "CLIENTES")
                            {
                                _Origen = CLS_Enums_Info.OriginType.Contribuyentes;
                            }
                        }
                        else
                        {
                            MessageBox.Show("El RFC seleccionado no tiene origen", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez para adjuntar documentos", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                // From the Resumen tab none of the branches run, so the scanner opens with an
                // empty RFC and the default origin. The tab-change handler normally disables this
                // button on that tab.
                DocumentScanForm _digitalizador = new DocumentScanForm();

                // The scanner receives the RFC, the mapped origin and the article chosen above,
                // and is shown modally.
                _digitalizador.RFC = RFC;
                _digitalizador.Origen = _Origen;
                _digitalizador.Articulo = _Articulo;
                _digitalizador.ShowDialog();
            }
            catch (Exception ex)
            {
                // Errors are prefixed with the handler name so the message shows where they came
                // from.
                MessageBox.Show("DigitalizacionbarLargeButtonItem_ItemClick: " + ex.Message);
            }

        }

        /// <summary>
        /// Opens the notice history filtered to the selected row's OFICIO value, only from the DOF
        /// or Notificaciones tab.
        /// </summary>
        private void barButtonItemHistorialO_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Any other tab gets the "solo para el DOF o Notificaciones" message and no
                // history window.
                if (xtraTabControl.SelectedTabPage == xtraTabPageDOF || xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                    {
                        if (TempGridCheckMarkSelectionDOFGeneral != null && this.TempGridCheckMarkSelectionDOFGeneral.SelectedCount == 1)
                        {
                            DofHistoryForm _DOF = new DofHistoryForm();
                            // The OFICIO value is wrapped in double quotes so the find panel
                            // searches for it as one exact phrase instead of separate words.
                            _DOF.gridViewOficial.FindFilterText = "\"" + (TempGridCheckMarkSelectionDOFGeneral.GetSelectedRow(0) as DataRowView)["OFICIO"].ToString() + "\"";
                            _DOF.ShowDialog();
                        }
                        else
                        {
                            MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    // This is a second if rather than an else-if. Only one tab can be selected, so
                    // at most one of the two branches runs.
                    if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                    {
                        if (TempGridCheckMarkSelectionNOTGeneral != null && this.TempGridCheckMarkSelectionNOTGeneral.SelectedCount == 1)
                        {
                            // The history window is created and shown modally. Its find panel
                            // starts filtered to the row's OFICIO value, quoted in the same way as
                            // in the DOF branch.
                            NotificationHistoryForm _Not = new NotificationHistoryForm();
                            _Not.gridViewOficial.FindFilterText = "\"" + (TempGridCheckMarkSelectionNOTGeneral.GetSelectedRow(0) as DataRowView)["OFICIO"].ToString() + "\"";
                            _Not.ShowDialog();
                        }
                        else
                        {
                            MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Esta opcion es solo para el DOF o Notificaciones", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            catch (Exception ex)
            {
                // Any failure, for example a missing OFICIO column in the row, is shown with the
                // handler name as a prefix.
                MessageBox.Show("barButtonItemHistorialO_ItemClick: " + ex.Message, "Eror", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps the ribbon consistent with the tab. The summary allows only the general status
        /// action, while source tabs allow scanning, individual status and, after a run, the
        /// receipt.
        /// </summary>
        private void xtraTabControl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            try
            {
                // The summary tab allows only the General status action, and the source tabs allow
                // the rest. The individual and General status sub-items are always in opposite
                // states.
                if (xtraTabControl.SelectedTabPage == xtraTabPageResumen)
                {
                    DigitalizacionbarLargeButtonItem.Enabled = false;
                    barButtonItemAcuse.Enabled = false;
                    // EstInvestbarSubItem is whatever object the field holds now. After a
                    // BUTTONTEMP step that is the sub-item supplied by the process, not the one
                    // Load filled.
                    EstInvestbarSubItem.Enabled = false;
                    barButtonItemEstatusG.Enabled = true;
                }
                else
                {
                    // The scanner button starts disabled in InitializeComponent and becomes usable
                    // the first time a source tab is selected.
                    DigitalizacionbarLargeButtonItem.Enabled = true;
                    // Acuse is set after a verification has been started or finished, so the
                    // receipt stays disabled on source tabs until then.
                    if (Acuse)
                    {
                        barButtonItemAcuse.Enabled = true;
                    }                    
                    EstInvestbarSubItem.Enabled = true;
                    barButtonItemEstatusG.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("xtraTabControl_SelectedPageChanged: " + ex.Message, "Eror", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Sets a general investigation status. The result returns through the UPDATEESTATUS
        /// callback, which updates the local tables. Except on the SAT tab, the call is made only
        /// for article 69B.
        /// </summary>
        private void ButtonEstatusG_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Sets a general investigation status on the checked rows of the active tab, asking
            // for confirmation first. The change goes through CambiarEstatusInvestigacionGeneral,
            // and the local tables are updated when the process sends UPDATEESTATUS.
            CLS_EstatusInvestigacionBAL _BAL = new CLS_EstatusInvestigacionBAL();
            try
            {
                string Pregunta = string.Empty;
                string Estatus = string.Empty;

                // The caption lookup matches the individual handler's, so a "Remover Estatus"
                // click sends an empty status.
                foreach (DataRow item in _dtEstatus.Rows)
                {
                    if (e.Item.Caption == item["Estatus"].ToString())
                    {
                        Estatus = string.Equals(item["Estatus"].ToString(), "Remover Estatus") ? string.Empty : item["Estatus"].ToString();
                        break;
                    }
                }

                if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
                {
                    if (TempGridCheckMarkSelectionSATGeneral.SelectedCount > 0)
                    {
                        if (String.IsNullOrWhiteSpace(Estatus))
                        {
                            Pregunta = "¿Desea Remover estatus a"
                                + (TempGridCheckMarkSelectionSATGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionSATGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionSATGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }
                        else
                        {
                            Pregunta = "¿Desea Cambiar al Estatus [" + Estatus + "]"
                                + (TempGridCheckMarkSelectionSATGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionSATGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionSATGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }

                        if (MessageBox.Show(Pregunta, "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The _TMP fields keep the selector used for the last general change.
                            // They point to the same object, not a copy of its selection.
                            TempGridCheckMarkSelectionSATGeneral_TMP = TempGridCheckMarkSelectionSATGeneral;
                            // From the SAT tab the general change is sent for every article. Only
                            // the other tabs also require article 69B.
                            VerificationBAL.CambiarEstatusInvestigacionGeneral(TempGridCheckMarkSelectionSATGeneral, Estatus);
                        }
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                {
                    if (TempGridCheckMarkSelectionDOFGeneral.SelectedCount > 0)
                    {
                        if (String.IsNullOrWhiteSpace(Estatus))
                        {
                            Pregunta = "¿Desea Remover estatus a"
                                + (TempGridCheckMarkSelectionDOFGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionDOFGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionDOFGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }
                        else
                        {
                            Pregunta = "¿Desea Cambiar al Estatus [" + Estatus + "]"
                                + (TempGridCheckMarkSelectionDOFGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionDOFGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionDOFGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }

                        if (MessageBox.Show(Pregunta, "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            TempGridCheckMarkSelectionDOFGeneral_TMP = TempGridCheckMarkSelectionDOFGeneral;
                            if (CurrentArticle == CLS_Enums_Info.ArticleType._69B)
                            {
                                // For any article other than 69B, confirming on the DOF tab stores
                                // the selector reference but sends nothing.
                                VerificationBAL.CambiarEstatusInvestigacionGeneral(TempGridCheckMarkSelectionDOFGeneral, Estatus);
                            }
                        }

                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    if (TempGridCheckMarkSelectionNOTGeneral.SelectedCount > 0)
                    {
                        if (String.IsNullOrWhiteSpace(Estatus))
                        {
                            Pregunta = "¿Desea Remover estatus a"
                                + (TempGridCheckMarkSelectionNOTGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionNOTGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionNOTGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }
                        else
                        {
                            Pregunta = "¿Desea Cambiar al Estatus [" + Estatus + "]"
                                + (TempGridCheckMarkSelectionNOTGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionNOTGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionNOTGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }

                        if (MessageBox.Show(Pregunta, "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            TempGridCheckMarkSelectionNOTGeneral_TMP = TempGridCheckMarkSelectionNOTGeneral;
                            if (CurrentArticle == CLS_Enums_Info.ArticleType._69B)
                            {
                                VerificationBAL.CambiarEstatusInvestigacionGeneral(TempGridCheckMarkSelectionNOTGeneral, Estatus);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageResumen)
                {
                    // The summary selector used here is also the one UpdateEstatusGeneral69B reads
                    // when the process replies, so the same checked rows get the new status
                    // locally.
                    if (TempGridCheckMarkSelectionGeneral.SelectedCount > 0)
                    {
                        if (String.IsNullOrWhiteSpace(Estatus))
                        {
                            Pregunta = "¿Desea Remover estatus a"
                                + (TempGridCheckMarkSelectionGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }
                        else
                        {
                            Pregunta = "¿Desea Cambiar al Estatus [" + Estatus + "]"
                                + (TempGridCheckMarkSelectionGeneral.SelectedCount == 1 ? " El " : " Los ")
                                + (TempGridCheckMarkSelectionGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }

                        if (MessageBox.Show(Pregunta, "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            TempGridCheckMarkSelectionGeneral_TMP = TempGridCheckMarkSelectionGeneral;
                            // On the Resumen tab, article 69 gets the confirmation but no change.
                            // Load also hides this sub-item for article 69.
                            if (CurrentArticle == CLS_Enums_Info.ArticleType._69B)
                            {
                                VerificationBAL.CambiarEstatusInvestigacionGeneral(TempGridCheckMarkSelectionGeneral, Estatus);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Wired to the ribbon's Click event in InitializeComponent. A click on the ribbon does
        /// nothing.
        /// </summary>
        private void RibbonControl_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only components registered in the designer container, such as the two image collections,
        /// are released here. base.Dispose then releases the form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the ribbon, the layout and the four tab pages, and wires the click, tab-change
        /// and Load handlers. Tab pages are added in the order Resumen, SAT, DOF, Notificaciones,
        /// and Load hides tabs by those positions. The receipt button, the scanner button and the
        /// individual status sub-item start disabled. The ribbon's large images come from
        /// imageCollection2, so each LargeImageIndex refers to that collection.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xLNP020111));
            this.ribbonPageVerificacion = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupOpciones = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemVerificar = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCancelar = new DevExpress.XtraBars.BarButtonItem();
            this.VisualizarbarLargeButton = new DevExpress.XtraBars.BarButtonItem();
            this.bbEnviarMail = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAcuse = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemHistorialO = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemComprobantesGuardata = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemComprobantesAuditaNET = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageGroupRFC = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.DigitalizacionbarLargeButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageGroupEstatus = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.EstInvestbarSubItem = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemEstatusG = new DevExpress.XtraBars.BarSubItem();
            this.ribbonPageGroup3 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemExportar = new DevExpress.XtraBars.BarButtonItem();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.labelControlDateDescargaNOT = new DevExpress.XtraEditors.LabelControl();
            this.LabelFechaDescargaDOF = new DevExpress.XtraEditors.LabelControl();
            this.LabelFechaDescargaNOT = new DevExpress.XtraEditors.LabelControl();
            this.labelControlDateDescargaDOF = new DevExpress.XtraEditors.LabelControl();
            this.LabelUltimaVerificacion = new DevExpress.XtraEditors.LabelControl();
            this.labelControlDateVerificacion = new DevExpress.XtraEditors.LabelControl();
            this.LabelFechaDescargaSAT = new DevExpress.XtraEditors.LabelControl();
            this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageResumen = new DevExpress.XtraTab.XtraTabPage();
            this.gridControlResumen = new DevExpress.XtraGrid.GridControl();
            this.gridViewResumen = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.xtraTabPageSAT = new DevExpress.XtraTab.XtraTabPage();
            this.gridControlSAT = new DevExpress.XtraGrid.GridControl();
            this.gridViewSAT = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.repositoryItemCheckedComboBoxEditAdjuntos = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.repositoryItemCheckEdit_Adjuntos_General = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEditMarcarGeneral = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.xtraTabPageDOF = new DevExpress.XtraTab.XtraTabPage();
            this.gridControlDOF = new DevExpress.XtraGrid.GridControl();
            this.gridViewDOF = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.xtraTabPageNot = new DevExpress.XtraTab.XtraTabPage();
            this.gridControlNotificaciones = new DevExpress.XtraGrid.GridControl();
            this.gridViewNotificaciones = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.labelDescargaSAT = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.repositoryItemCheckedComboBoxEditMarcar = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.simpleSeparator1 = new DevExpress.XtraLayout.SimpleSeparator();
            this.barButtonItemHistorialONOT = new DevExpress.XtraBars.BarButtonItem();
            this.imageCollection2 = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
            this.xtraTabControl.SuspendLayout();
            this.xtraTabPageResumen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlResumen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewResumen)).BeginInit();
            this.xtraTabPageSAT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSAT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSAT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditAdjuntos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Adjuntos_General)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditMarcarGeneral)).BeginInit();
            this.xtraTabPageDOF.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDOF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDOF)).BeginInit();
            this.xtraTabPageNot.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlNotificaciones)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewNotificaciones)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditMarcar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection2)).BeginInit();
            this.SuspendLayout();

            this.RibbonControl.ApplicationButtonImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image")));
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemCancelar,
            this.barButtonItemVerificar,
            this.barButtonItemExportar,
            this.VisualizarbarLargeButton,
            this.bbEnviarMail,
            this.DigitalizacionbarLargeButtonItem,
            this.EstInvestbarSubItem,
            this.barButtonItemComprobantesGuardata,
            this.barButtonItemComprobantesAuditaNET,
            this.barButtonItemAcuse,
            this.barButtonItemHistorialO,
            this.barButtonItemHistorialONOT,
            this.barButtonItemEstatusG});
            this.RibbonControl.LargeImages = this.imageCollection2;
            this.RibbonControl.MaxItemId = 32;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageVerificacion});
            this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.RibbonControl.SearchEditItem.EditWidth = 150;
            this.RibbonControl.SearchEditItem.Id = -5000;
            this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControl.Size = new System.Drawing.Size(868, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            this.RibbonControl.Click += new System.EventHandler(this.RibbonControl_Click);

            this.ClientPanel.Controls.Add(this.layoutControl1);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(868, 438);

            this.GeneralSmallImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("GeneralSmallImageCollection.ImageStream")));
            this.GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(5, "Close32x32.ico");
            this.GeneralSmallImageCollection.Images.SetKeyName(6, "Help32X32.ico");

            this.ribbonPageVerificacion.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupOpciones,
            this.ribbonPageGroup1,
            this.ribbonPageGroupRFC,
            this.ribbonPageGroupEstatus,
            this.ribbonPageGroup3});
            this.ribbonPageVerificacion.Name = "ribbonPageVerificacion";
            this.ribbonPageVerificacion.Text = "Opciones";

            this.ribbonPageGroupOpciones.ItemLinks.Add(this.barButtonItemVerificar);
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.barButtonItemCancelar);
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.VisualizarbarLargeButton);
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.bbEnviarMail);
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.barButtonItemAcuse);
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.barButtonItemHistorialO);
            this.ribbonPageGroupOpciones.Name = "ribbonPageGroupOpciones";
            this.ribbonPageGroupOpciones.Text = "Verificar";

            this.barButtonItemVerificar.Caption = "Verificar";
            this.barButtonItemVerificar.Id = 10;
            this.barButtonItemVerificar.ImageOptions.LargeImageIndex = 1;
            this.barButtonItemVerificar.Name = "barButtonItemVerificar";
            this.barButtonItemVerificar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.All;
            this.barButtonItemVerificar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemVerificar_ItemClick);

            this.barButtonItemCancelar.Caption = "Cancelar";
            this.barButtonItemCancelar.Id = 9;
            this.barButtonItemCancelar.ImageOptions.LargeImageIndex = 0;
            this.barButtonItemCancelar.Name = "barButtonItemCancelar";
            this.barButtonItemCancelar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemCancelar.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInCustomizing;

            this.VisualizarbarLargeButton.Caption = "Visualizar";
            this.VisualizarbarLargeButton.Id = 12;
            this.VisualizarbarLargeButton.ImageOptions.LargeImageIndex = 5;
            this.VisualizarbarLargeButton.Name = "VisualizarbarLargeButton";
            this.VisualizarbarLargeButton.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.VisualizarbarLargeButton.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInCustomizing;

            this.bbEnviarMail.Caption = "Enviar Correo";
            this.bbEnviarMail.Id = 13;
            this.bbEnviarMail.ImageOptions.LargeImageIndex = 4;
            this.bbEnviarMail.Name = "bbEnviarMail";
            this.bbEnviarMail.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.bbEnviarMail.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbEnviarMail_ItemClick);

            this.barButtonItemAcuse.Caption = "Acuse de Verificación";
            this.barButtonItemAcuse.Enabled = false;
            this.barButtonItemAcuse.Id = 26;
            this.barButtonItemAcuse.ImageOptions.LargeImageIndex = 2;
            this.barButtonItemAcuse.Name = "barButtonItemAcuse";
            this.barButtonItemAcuse.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemAcuse.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAcuse_ItemClick);

            this.barButtonItemHistorialO.Caption = "Historial Oficios.";
            this.barButtonItemHistorialO.Id = 27;
            this.barButtonItemHistorialO.ImageOptions.LargeImageIndex = 3;
            this.barButtonItemHistorialO.Name = "barButtonItemHistorialO";
            this.barButtonItemHistorialO.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemHistorialO.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemHistorialO_ItemClick);

            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemComprobantesGuardata);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemComprobantesAuditaNET);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "Ver Comprobantes";

            this.barButtonItemComprobantesGuardata.Caption = "Empresa";
            this.barButtonItemComprobantesGuardata.Id = 24;
            this.barButtonItemComprobantesGuardata.ImageOptions.LargeImageIndex = 9;
            this.barButtonItemComprobantesGuardata.Name = "barButtonItemComprobantesGuardata";
            this.barButtonItemComprobantesGuardata.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemComprobantesGuardata.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemComprobantesGuardata_ItemClick);

            this.barButtonItemComprobantesAuditaNET.Caption = "SAT";
            this.barButtonItemComprobantesAuditaNET.Id = 25;
            this.barButtonItemComprobantesAuditaNET.ImageOptions.LargeImageIndex = 8;
            this.barButtonItemComprobantesAuditaNET.Name = "barButtonItemComprobantesAuditaNET";
            this.barButtonItemComprobantesAuditaNET.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemComprobantesAuditaNET.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemComprobantesAuditaNET_ItemClick);

            this.ribbonPageGroupRFC.ItemLinks.Add(this.DigitalizacionbarLargeButtonItem);
            this.ribbonPageGroupRFC.Name = "ribbonPageGroupRFC";
            this.ribbonPageGroupRFC.Text = "RFC";

            this.DigitalizacionbarLargeButtonItem.Caption = "Digitalizador";
            this.DigitalizacionbarLargeButtonItem.Enabled = false;
            this.DigitalizacionbarLargeButtonItem.Id = 18;
            this.DigitalizacionbarLargeButtonItem.ImageOptions.LargeImageIndex = 7;
            this.DigitalizacionbarLargeButtonItem.Name = "DigitalizacionbarLargeButtonItem";
            this.DigitalizacionbarLargeButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.DigitalizacionbarLargeButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DigitalizacionbarLargeButtonItem_ItemClick);

            this.ribbonPageGroupEstatus.ItemLinks.Add(this.EstInvestbarSubItem);
            this.ribbonPageGroupEstatus.ItemLinks.Add(this.barButtonItemEstatusG);
            this.ribbonPageGroupEstatus.Name = "ribbonPageGroupEstatus";
            this.ribbonPageGroupEstatus.Text = "Estatus Investigación";

            this.EstInvestbarSubItem.Caption = "individual";
            this.EstInvestbarSubItem.Enabled = false;
            this.EstInvestbarSubItem.Id = 23;
            this.EstInvestbarSubItem.ImageOptions.LargeImageIndex = 6;
            this.EstInvestbarSubItem.Name = "EstInvestbarSubItem";
            this.EstInvestbarSubItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;

            this.barButtonItemEstatusG.Caption = "General";
            this.barButtonItemEstatusG.Id = 31;
            this.barButtonItemEstatusG.ImageOptions.LargeImageIndex = 11;
            this.barButtonItemEstatusG.Name = "barButtonItemEstatusG";
            this.barButtonItemEstatusG.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;

            this.ribbonPageGroup3.ItemLinks.Add(this.barButtonItemExportar);
            this.ribbonPageGroup3.Name = "ribbonPageGroup3";
            this.ribbonPageGroup3.Text = "Exportar";

            this.barButtonItemExportar.Caption = "Exportar Excel";
            this.barButtonItemExportar.Id = 11;
            this.barButtonItemExportar.ImageOptions.LargeImageIndex = 10;
            this.barButtonItemExportar.Name = "barButtonItemExportar";
            this.barButtonItemExportar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemExportar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExportar_ItemClick);

            this.imageCollection1.ImageSize = new System.Drawing.Size(32, 32);
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "cancel_32x32.png");
            this.imageCollection1.Images.SetKeyName(1, "play_32x32.png");
            this.imageCollection1.Images.SetKeyName(2, "22.png");
            this.imageCollection1.Images.SetKeyName(3, "Reports-icon.png");
            this.imageCollection1.Images.SetKeyName(4, "emailtemplate_32x32.png");
            this.imageCollection1.Images.SetKeyName(5, "preview_32x32.png");
            this.imageCollection1.Images.SetKeyName(6, "editcontact_32x32.png");
            this.imageCollection1.Images.SetKeyName(7, "Scanner.png");
            this.imageCollection1.Images.SetKeyName(8, "SATNew.png");
            this.imageCollection1.Images.SetKeyName(9, "Empresa.png");
            this.imageCollection1.Images.SetKeyName(10, "Excel_32.png");
            this.imageCollection1.Images.SetKeyName(11, "InvestigacionGeneral.png");

            this.layoutControl1.Controls.Add(this.labelControlDateDescargaNOT);
            this.layoutControl1.Controls.Add(this.LabelFechaDescargaDOF);
            this.layoutControl1.Controls.Add(this.LabelFechaDescargaNOT);
            this.layoutControl1.Controls.Add(this.labelControlDateDescargaDOF);
            this.layoutControl1.Controls.Add(this.LabelUltimaVerificacion);
            this.layoutControl1.Controls.Add(this.labelControlDateVerificacion);
            this.layoutControl1.Controls.Add(this.LabelFechaDescargaSAT);
            this.layoutControl1.Controls.Add(this.xtraTabControl);
            this.layoutControl1.Controls.Add(this.labelDescargaSAT);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1045, 416, 650, 400);
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(868, 438);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";

            this.labelControlDateDescargaNOT.Location = new System.Drawing.Point(389, 19);
            this.labelControlDateDescargaNOT.Name = "labelControlDateDescargaNOT";
            this.labelControlDateDescargaNOT.Size = new System.Drawing.Size(162, 13);
            this.labelControlDateDescargaNOT.StyleController = this.layoutControl1;
            this.labelControlDateDescargaNOT.TabIndex = 19;
            this.labelControlDateDescargaNOT.Text = "                                                      ";

            this.LabelFechaDescargaDOF.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelFechaDescargaDOF.Appearance.Options.UseFont = true;
            this.LabelFechaDescargaDOF.Location = new System.Drawing.Point(555, 19);
            this.LabelFechaDescargaDOF.Name = "LabelFechaDescargaDOF";
            this.LabelFechaDescargaDOF.Size = new System.Drawing.Size(121, 13);
            this.LabelFechaDescargaDOF.StyleController = this.layoutControl1;
            this.LabelFechaDescargaDOF.TabIndex = 18;
            this.LabelFechaDescargaDOF.Text = "Ultima Descarga DOF:";

            this.LabelFechaDescargaNOT.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelFechaDescargaNOT.Appearance.Options.UseFont = true;
            this.LabelFechaDescargaNOT.Location = new System.Drawing.Point(208, 19);
            this.LabelFechaDescargaNOT.Name = "LabelFechaDescargaNOT";
            this.LabelFechaDescargaNOT.Size = new System.Drawing.Size(177, 13);
            this.LabelFechaDescargaNOT.StyleController = this.layoutControl1;
            this.LabelFechaDescargaNOT.TabIndex = 17;
            this.LabelFechaDescargaNOT.Text = "Ultima Descarga Notificaciones:";

            this.labelControlDateDescargaDOF.Location = new System.Drawing.Point(680, 19);
            this.labelControlDateDescargaDOF.Name = "labelControlDateDescargaDOF";
            this.labelControlDateDescargaDOF.Size = new System.Drawing.Size(156, 13);
            this.labelControlDateDescargaDOF.StyleController = this.layoutControl1;
            this.labelControlDateDescargaDOF.TabIndex = 16;
            this.labelControlDateDescargaDOF.Text = "                                                    ";

            this.LabelUltimaVerificacion.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelUltimaVerificacion.Appearance.Options.UseFont = true;
            this.LabelUltimaVerificacion.Appearance.Options.UseTextOptions = true;
            this.LabelUltimaVerificacion.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.LabelUltimaVerificacion.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.LabelUltimaVerificacion.Location = new System.Drawing.Point(180, 2);
            this.LabelUltimaVerificacion.Name = "LabelUltimaVerificacion";
            this.LabelUltimaVerificacion.Size = new System.Drawing.Size(168, 13);
            this.LabelUltimaVerificacion.StyleController = this.layoutControl1;
            this.LabelUltimaVerificacion.TabIndex = 12;
            this.LabelUltimaVerificacion.Text = "Última verificación:";

            this.labelControlDateVerificacion.Location = new System.Drawing.Point(352, 2);
            this.labelControlDateVerificacion.Name = "labelControlDateVerificacion";
            this.labelControlDateVerificacion.Size = new System.Drawing.Size(148, 13);
            this.labelControlDateVerificacion.StyleController = this.layoutControl1;
            this.labelControlDateVerificacion.TabIndex = 11;

            this.LabelFechaDescargaSAT.Location = new System.Drawing.Point(675, 2);
            this.LabelFechaDescargaSAT.Name = "LabelFechaDescargaSAT";
            this.LabelFechaDescargaSAT.Size = new System.Drawing.Size(160, 13);
            this.LabelFechaDescargaSAT.StyleController = this.layoutControl1;
            this.LabelFechaDescargaSAT.TabIndex = 10;

            this.xtraTabControl.Location = new System.Drawing.Point(2, 56);
            this.xtraTabControl.Name = "xtraTabControl";
            this.xtraTabControl.SelectedTabPage = this.xtraTabPageResumen;
            this.xtraTabControl.Size = new System.Drawing.Size(864, 380);
            this.xtraTabControl.TabIndex = 4;
            this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageResumen,
            this.xtraTabPageSAT,
            this.xtraTabPageDOF,
            this.xtraTabPageNot});
            this.xtraTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControl_SelectedPageChanged);

            this.xtraTabPageResumen.Controls.Add(this.gridControlResumen);
            this.xtraTabPageResumen.Name = "xtraTabPageResumen";
            this.xtraTabPageResumen.Size = new System.Drawing.Size(858, 352);
            this.xtraTabPageResumen.Text = "Resumen";

            this.gridControlResumen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlResumen.Location = new System.Drawing.Point(0, 0);
            this.gridControlResumen.MainView = this.gridViewResumen;
            this.gridControlResumen.MenuManager = this.RibbonControl;
            this.gridControlResumen.Name = "gridControlResumen";
            this.gridControlResumen.Size = new System.Drawing.Size(858, 352);
            this.gridControlResumen.TabIndex = 1;
            this.gridControlResumen.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewResumen});

            this.gridViewResumen.GridControl = this.gridControlResumen;
            this.gridViewResumen.Name = "gridViewResumen";
            this.gridViewResumen.OptionsBehavior.Editable = false;
            this.gridViewResumen.OptionsFind.AlwaysVisible = true;
            this.gridViewResumen.OptionsPrint.AutoWidth = false;
            this.gridViewResumen.OptionsView.ColumnAutoWidth = false;
            this.gridViewResumen.OptionsView.ShowFooter = true;

            this.xtraTabPageSAT.Controls.Add(this.gridControlSAT);
            this.xtraTabPageSAT.Name = "xtraTabPageSAT";
            this.xtraTabPageSAT.Size = new System.Drawing.Size(858, 352);
            this.xtraTabPageSAT.Text = "SAT";

            this.gridControlSAT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlSAT.Location = new System.Drawing.Point(0, 0);
            this.gridControlSAT.MainView = this.gridViewSAT;
            this.gridControlSAT.MenuManager = this.RibbonControl;
            this.gridControlSAT.Name = "gridControlSAT";
            this.gridControlSAT.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckedComboBoxEditAdjuntos,
            this.repositoryItemCheckEdit_Adjuntos_General,
            this.repositoryItemCheckEditMarcarGeneral});
            this.gridControlSAT.Size = new System.Drawing.Size(858, 352);
            this.gridControlSAT.TabIndex = 6;
            this.gridControlSAT.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewSAT});

            this.gridViewSAT.GridControl = this.gridControlSAT;
            this.gridViewSAT.Name = "gridViewSAT";
            this.gridViewSAT.OptionsBehavior.Editable = false;
            this.gridViewSAT.OptionsFind.AlwaysVisible = true;
            this.gridViewSAT.OptionsPrint.AutoWidth = false;
            this.gridViewSAT.OptionsView.ColumnAutoWidth = false;
            this.gridViewSAT.OptionsView.ShowFooter = true;

            this.repositoryItemCheckedComboBoxEditAdjuntos.Name = "repositoryItemCheckedComboBoxEditAdjuntos";

            this.repositoryItemCheckEdit_Adjuntos_General.AutoHeight = false;
            this.repositoryItemCheckEdit_Adjuntos_General.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.repositoryItemCheckEdit_Adjuntos_General.ImageOptions.ImageChecked = global::BlackListsNET.Properties.Resources.icon_attachment;
            this.repositoryItemCheckEdit_Adjuntos_General.ImageOptions.ImageGrayed = global::BlackListsNET.Properties.Resources.Disable;
            this.repositoryItemCheckEdit_Adjuntos_General.ImageOptions.ImageUnchecked = global::BlackListsNET.Properties.Resources.Disable;
            this.repositoryItemCheckEdit_Adjuntos_General.Name = "repositoryItemCheckEdit_Adjuntos_General";

            this.repositoryItemCheckEditMarcarGeneral.AutoHeight = false;
            this.repositoryItemCheckEditMarcarGeneral.Name = "repositoryItemCheckEditMarcarGeneral";

            this.xtraTabPageDOF.Controls.Add(this.gridControlDOF);
            this.xtraTabPageDOF.Name = "xtraTabPageDOF";
            this.xtraTabPageDOF.Size = new System.Drawing.Size(858, 352);
            this.xtraTabPageDOF.Text = "Diario Oficial de la Federación (DOF)";

            this.gridControlDOF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlDOF.Location = new System.Drawing.Point(0, 0);
            this.gridControlDOF.MainView = this.gridViewDOF;
            this.gridControlDOF.MenuManager = this.RibbonControl;
            this.gridControlDOF.Name = "gridControlDOF";
            this.gridControlDOF.Size = new System.Drawing.Size(858, 352);
            this.gridControlDOF.TabIndex = 5;
            this.gridControlDOF.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDOF});

            this.gridViewDOF.GridControl = this.gridControlDOF;
            this.gridViewDOF.Name = "gridViewDOF";
            this.gridViewDOF.OptionsBehavior.Editable = false;
            this.gridViewDOF.OptionsFind.AlwaysVisible = true;
            this.gridViewDOF.OptionsView.ColumnAutoWidth = false;
            this.gridViewDOF.OptionsView.ShowFooter = true;

            this.xtraTabPageNot.Controls.Add(this.gridControlNotificaciones);
            this.xtraTabPageNot.Name = "xtraTabPageNot";
            this.xtraTabPageNot.Size = new System.Drawing.Size(858, 352);
            this.xtraTabPageNot.Text = "Notificaciones";

            this.gridControlNotificaciones.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlNotificaciones.Location = new System.Drawing.Point(0, 0);
            this.gridControlNotificaciones.MainView = this.gridViewNotificaciones;
            this.gridControlNotificaciones.MenuManager = this.RibbonControl;
            this.gridControlNotificaciones.Name = "gridControlNotificaciones";
            this.gridControlNotificaciones.Size = new System.Drawing.Size(858, 352);
            this.gridControlNotificaciones.TabIndex = 5;
            this.gridControlNotificaciones.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewNotificaciones});

            this.gridViewNotificaciones.GridControl = this.gridControlNotificaciones;
            this.gridViewNotificaciones.Name = "gridViewNotificaciones";
            this.gridViewNotificaciones.OptionsBehavior.Editable = false;
            this.gridViewNotificaciones.OptionsFind.AlwaysVisible = true;
            this.gridViewNotificaciones.OptionsView.ColumnAutoWidth = false;
            this.gridViewNotificaciones.OptionsView.ShowFooter = true;

            this.labelDescargaSAT.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDescargaSAT.Appearance.Options.UseFont = true;
            this.labelDescargaSAT.Location = new System.Drawing.Point(504, 2);
            this.labelDescargaSAT.Name = "labelDescargaSAT";
            this.labelDescargaSAT.Size = new System.Drawing.Size(167, 13);
            this.labelDescargaSAT.StyleController = this.layoutControl1;
            this.labelDescargaSAT.TabIndex = 9;
            this.labelDescargaSAT.Text = "Fecha de Actualizacion Listas:";

            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.emptySpaceItem6,
            this.layoutControlItem11,
            this.emptySpaceItem7,
            this.layoutControlItem10,
            this.layoutControlItem12,
            this.layoutControlItem13,
            this.emptySpaceItem1,
            this.emptySpaceItem2,
            this.layoutControlItem8,
            this.layoutControlItem6,
            this.layoutControlItem9,
            this.layoutControlItem5,
            this.emptySpaceItem3});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(868, 438);
            this.layoutControlGroup1.TextVisible = false;

            this.layoutControlItem1.Control = this.xtraTabControl;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 54);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(868, 384);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;

            this.emptySpaceItem6.AllowHotTrack = false;
            this.emptySpaceItem6.Location = new System.Drawing.Point(0, 0);
            this.emptySpaceItem6.Name = "emptySpaceItem6";
            this.emptySpaceItem6.Size = new System.Drawing.Size(178, 17);
            this.emptySpaceItem6.TextSize = new System.Drawing.Size(0, 0);

            this.layoutControlItem11.Control = this.labelDescargaSAT;
            this.layoutControlItem11.Location = new System.Drawing.Point(502, 0);
            this.layoutControlItem11.Name = "layoutControlItem11";
            this.layoutControlItem11.Size = new System.Drawing.Size(171, 17);
            this.layoutControlItem11.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem11.TextVisible = false;

            this.emptySpaceItem7.AllowHotTrack = false;
            this.emptySpaceItem7.Location = new System.Drawing.Point(837, 0);
            this.emptySpaceItem7.MaxSize = new System.Drawing.Size(31, 17);
            this.emptySpaceItem7.MinSize = new System.Drawing.Size(31, 17);
            this.emptySpaceItem7.Name = "emptySpaceItem7";
            this.emptySpaceItem7.Size = new System.Drawing.Size(31, 17);
            this.emptySpaceItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);

            this.layoutControlItem10.Control = this.LabelFechaDescargaSAT;
            this.layoutControlItem10.Location = new System.Drawing.Point(673, 0);
            this.layoutControlItem10.MaxSize = new System.Drawing.Size(164, 17);
            this.layoutControlItem10.MinSize = new System.Drawing.Size(164, 17);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new System.Drawing.Size(164, 17);
            this.layoutControlItem10.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem10.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem10.TextVisible = false;

            this.layoutControlItem12.Control = this.labelControlDateVerificacion;
            this.layoutControlItem12.Location = new System.Drawing.Point(350, 0);
            this.layoutControlItem12.MaxSize = new System.Drawing.Size(152, 17);
            this.layoutControlItem12.MinSize = new System.Drawing.Size(152, 17);
            this.layoutControlItem12.Name = "layoutControlItem12";
            this.layoutControlItem12.Size = new System.Drawing.Size(152, 17);
            this.layoutControlItem12.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem12.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem12.TextVisible = false;

            this.layoutControlItem13.Control = this.LabelUltimaVerificacion;
            this.layoutControlItem13.Location = new System.Drawing.Point(178, 0);
            this.layoutControlItem13.MaxSize = new System.Drawing.Size(172, 17);
            this.layoutControlItem13.MinSize = new System.Drawing.Size(172, 17);
            this.layoutControlItem13.Name = "layoutControlItem13";
            this.layoutControlItem13.Size = new System.Drawing.Size(172, 17);
            this.layoutControlItem13.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem13.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem13.TextVisible = false;

            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 17);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(206, 17);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);

            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 34);
            this.emptySpaceItem2.MaxSize = new System.Drawing.Size(868, 20);
            this.emptySpaceItem2.MinSize = new System.Drawing.Size(868, 20);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(868, 20);
            this.emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);

            this.layoutControlItem8.Control = this.labelControlDateDescargaDOF;
            this.layoutControlItem8.Location = new System.Drawing.Point(678, 17);
            this.layoutControlItem8.MaxSize = new System.Drawing.Size(160, 17);
            this.layoutControlItem8.MinSize = new System.Drawing.Size(160, 17);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new System.Drawing.Size(160, 17);
            this.layoutControlItem8.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem8.TextVisible = false;

            this.layoutControlItem6.Control = this.LabelFechaDescargaNOT;
            this.layoutControlItem6.Location = new System.Drawing.Point(206, 17);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(181, 17);
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextVisible = false;

            this.layoutControlItem9.Control = this.LabelFechaDescargaDOF;
            this.layoutControlItem9.Location = new System.Drawing.Point(553, 17);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(125, 17);
            this.layoutControlItem9.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem9.TextVisible = false;

            this.layoutControlItem5.Control = this.labelControlDateDescargaNOT;
            this.layoutControlItem5.Location = new System.Drawing.Point(387, 17);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new System.Drawing.Size(166, 17);
            this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem5.TextVisible = false;

            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(838, 17);
            this.emptySpaceItem3.MaxSize = new System.Drawing.Size(30, 17);
            this.emptySpaceItem3.MinSize = new System.Drawing.Size(30, 17);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(30, 17);
            this.emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);

            this.repositoryItemCheckedComboBoxEditMarcar.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemCheckedComboBoxEditMarcar.Name = "repositoryItemCheckedComboBoxEditMarcar";

            this.simpleSeparator1.AllowHotTrack = false;
            this.simpleSeparator1.Location = new System.Drawing.Point(0, 46);
            this.simpleSeparator1.Name = "simpleSeparator1";
            this.simpleSeparator1.Size = new System.Drawing.Size(865, 2);

            this.barButtonItemHistorialONOT.Caption = "Historial O. NOT.";
            this.barButtonItemHistorialONOT.Id = 28;
            this.barButtonItemHistorialONOT.ImageOptions.LargeImageIndex = 23;
            this.barButtonItemHistorialONOT.Name = "barButtonItemHistorialONOT";
            this.barButtonItemHistorialONOT.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;

            this.imageCollection2.ImageSize = new System.Drawing.Size(32, 32);
            this.imageCollection2.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection2.ImageStream")));
            this.imageCollection2.Images.SetKeyName(0, "Cancel4.png");
            this.imageCollection2.Images.SetKeyName(1, "next_32x32.png");
            this.imageCollection2.Images.SetKeyName(2, "insertheader_32x32.png");
            this.imageCollection2.Images.SetKeyName(3, "groupheader_32x32.png");
            this.imageCollection2.Images.SetKeyName(4, "emailtemplate_32x32.png");
            this.imageCollection2.Images.SetKeyName(5, "preview_32x32.png");
            this.imageCollection2.Images.SetKeyName(6, "editcontact_32x32.png");
            this.imageCollection2.Images.SetKeyName(7, "Scanner_32x32.png");
            this.imageCollection2.Images.SetKeyName(8, "FACTURAS_SAT_NEW.png");
            this.imageCollection2.Images.SetKeyName(9, "FACTURAS_EMPRESA.png");
            this.imageCollection2.Images.SetKeyName(10, "Excel_32.png");
            this.imageCollection2.Images.SetKeyName(11, "contact_32x32.png");

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(868, 599);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xLNP020111.IconOptions.Icon")));
            this.Name = "xLNP020111";
            this.Load += new System.EventHandler(this.xLNP020111_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            this.xtraTabPageResumen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlResumen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewResumen)).EndInit();
            this.xtraTabPageSAT.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSAT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSAT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditAdjuntos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Adjuntos_General)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditMarcarGeneral)).EndInit();
            this.xtraTabPageDOF.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDOF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDOF)).EndInit();
            this.xtraTabPageNot.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlNotificaciones)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewNotificaciones)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditMarcar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
