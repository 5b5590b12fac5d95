/*
 * Runs a manual blacklist download from a ribbon window and shows what the download reports back.
 * Load reads the general configuration and opens the configuration dialog when it is incomplete.
 * It then builds one CLS_DownloadBL, subscribes to its callback and calls StartForm. The Download
 * and mail buttons both reapply the same manual-mode flags and AutoSend before calling Start or
 * SendMailSAT on that same instance. The callback drives the splash, message boxes, grid and
 * recommendation label, and stores the log id that the mail button later passes on, so every
 * button depends on Load having finished first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Download;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using DevExpress.XtraEditors;

namespace BlackListsNET.Forms
{
    /// <summary>
    /// Window that runs the blacklist download through CLS_DownloadBL and reflects its progress,
    /// comparison grid and recommendation. All UI updates arrive through DownloadLS_OnCallback,
    /// keyed by a step name.
    /// </summary>
    public class DownloadListsForm : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Only the designer controls are built here; DownloadLN and splash stay null until
        /// DownloadListsForm_Load runs.
        /// </summary>
        public DownloadListsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Created once in Load and reused by every later download and mail send, so flags set on
        /// it persist between clicks until they are set again.
        /// </summary>
        private CLS_DownloadBL DownloadLN;
        /// <summary>
        /// Shared by the SHOWLOADING, HIDELOADING, PROGRESS and FINISHED steps; CANCEL and the
        /// message steps leave it as it is.
        /// </summary>
        private CTRL_LoadingSplash splash;
        /// <summary>
        /// Written only by the BITACORA step and read only by BarButtonItemEnvio_ItemClick.
        /// </summary>
        int IdBitacora;
        /// <summary>
        /// Copied into DownloadLN before each download or mail send, so changes made after loading
        /// still take effect on the next action.
        /// </summary>
        public bool AutoSend {  get; set; }

        /// <summary>
        /// Fixed descriptor that identifies this form-driven, manual run: ISAUTO false, FORM true,
        /// SERVER0 false. It is passed once to CLS_DownloadBL when the form loads.
        /// </summary>
        private CLS_LorvavexProcess_Info GetProcess()
        {
            // A new instance is built on every call; Load calls this once and hands the result to
            // CLS_DownloadBL.
            return new CLS_LorvavexProcess_Info()
            {
                Id = 1,
                PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
                MODULE = "ListasNegras",
                NAME = "DescargaListas",
                DESCRIPTION = "Descarga las listas negras 69 y 69B desde el servidor de Lorvavex",
                ISAUTO = false,
                SERVER0 = false,
                FORM = true,
                SERVER0IP = "localhost",
                SERVER0PORT = 3578,
            };
        }

        /// <summary>
        /// If the configuration is missing, or either download directory is empty, the
        /// configuration dialog is shown first. Loading then continues whatever the dialog
        /// returned. Any exception reports the error and closes the form.
        /// </summary>
        private void DownloadListsForm_Load(object sender, EventArgs e)
        {
            try
            {
                // InitializeComponent sets Name to "DownloadListsForm", so that is the text shown
                // here.
                FormNameBarStaticItem.Caption = this.Name;
                CLS_ConfiguracionLNInfo LocalPath = new CLS_ConfiguracionLNInfo();
                // The instance created on the line above is replaced here; the null and directory
                // checks below act only on this returned value.
                LocalPath = new CLS_ConfiguracionLNBAL().GetGeneralConfigInfo();
                // The dialog is created every time but shown only by the two branches below; with
                // a complete configuration it is never displayed.
                ConfigurationForm frm = new ConfigurationForm();
                if (LocalPath == null)
                {
                    // En blanco, no hay datos
                    frm.ShowDialog();
                    
                } else if (string.IsNullOrEmpty(LocalPath.DirDescargaCSV) || string.IsNullOrEmpty(LocalPath.DirDescargaXML))
                {
                    frm.ShowDialog();
                }

                // The splash must exist before the callback is subscribed, because the SHOWLOADING
                // and PROGRESS steps use it.
                splash = new CTRL_LoadingSplash(this);
                CLS_LorvavexProcess_Info processInfo = GetProcess();
                DownloadLN = new CLS_DownloadBL(processInfo, "");
                // The handler is attached before StartForm so that callbacks raised during
                // StartForm reach the form.
                DownloadLN.OnCallback += new CLS_DownloadBL.Callback(DownloadLS_OnCallback);
                CLS_DowloadBAL DLbal = new CLS_DowloadBAL();
                // Whatever StartForm raises, including callbacks, reaches the form through the
                // handler subscribed above.
                DownloadLN.StartForm();
            }
            catch (Exception ex)
            {
                // Both the configuration read and the CLS_DownloadBL setup sit in this try, so a
                // failure in either ends here.
                MessageBox.Show("Error:" + ex.Message, "Información", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // Closing the window here means the ribbon buttons, which dereference DownloadLN,
                // are not left reachable after a failed load.
                this.Close();
            }
            
        }

        /// <summary>
        /// The mode flags and AutoSend are reapplied before every run, so each start uses the
        /// form's current settings.
        /// </summary>
        private void DownloadBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                DownloadLN.SetIsAuto(false);
                DownloadLN.SetWithForm(true);
                DownloadLN.SetWithServer0(false);
                DownloadLN.AutoSend = AutoSend;
                // An exception thrown directly by Start is shown, but the form stays open so the
                // user can try again.
                DownloadLN.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:" + ex.Message, "Información", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void barButtonItemExportarLORVAVEXVsLocal_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonItemActualVsAnterior_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Colours every row whose RESULTADO value converts to false. Negative row handles are
        /// skipped, since in XtraGrid they mark group or special rows rather than data rows. The
        /// RESULTADO column is not visible, but its value is still read by field name.
        /// </summary>
        private void ResultGridView_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            if (e.RowHandle >= 0)
            {
                // Convert.ToBoolean turns a null cell value into false, so a row whose RESULTADO
                // is null is coloured as well.
                if (!Convert.ToBoolean(ResultGridView.GetRowCellValue(e.RowHandle, ResultGridView.Columns["RESULTADO"])))
                {
                    e.Appearance.BackColor = Color.Salmon;
                    e.Appearance.BackColor2 = Color.SeaShell;
                }

                
            }
        }

        /// <summary>
        /// The export is attempted only when the view shows at least one row; otherwise the user
        /// gets a message instead.
        /// </summary>
        private void Excel2BarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (ResultGridView.RowCount > 0)
            {
                // The whole ResultGridControl is passed, so the export follows what the grid view
                // currently holds.
                CLS_Excel.ExportAndOpenExcelFile(ResultGridControl);
            }
            else
            {
                MessageBox.Show("No hay registros a exportar", "Exportar a Excel", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Any exception from a step is caught and shown below, so it does not propagate back to
        /// the code that raised OnCallback.
        /// </summary>
        private void DownloadLS_OnCallback(object sender, CLS_BackgroundResponseInfo e)
        {
            try
            {
                // The step names are plain strings, so they must match exactly what the sender
                // emits. An unknown step is silently ignored by the default branch.
                switch (e.StepCustom)
                {
                    case "SHOWLOADING":
                        // The flag stays false for as long as the splash is visible and is set
                        // back to true only by HIDELOADING.
                        bEnableEvents = false;
                        splash.Show(e.MssgGral, e.MssgDet);
                        break;
                    case "HIDELOADING":
                        bEnableEvents = true;
                        splash.Hide();
                        break;
                    case "SHOWMSSG":
                        // SHOWMSSG and SHOWERROR both use the caption "Información" and differ
                        // only in icon; MssgDet is not shown by either.
                        MessageBox.Show(e.MssgGral, "Información", MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                        break;
                    case "SHOWERROR":
                        MessageBox.Show(e.MssgGral , "Información", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        break;
                    // A negative IntValue means only the description text changes and the progress
                    // bar keeps its current value.
                    case "PROGRESS":
                        // The description is updated on every PROGRESS step, including those that
                        // leave the bar unchanged.
                        splash.SetDescription(e.StrValue);
                        if (e.IntValue >= 0)
                        {
                            splash.SetProgressValue(e.IntValue);
                        }
                        break;
                    // The bar is forced to 100 and repainted before the one-second Sleep. Sleep
                    // blocks the UI thread, so without the Refresh the final value would not show.
                    // The splash is not hidden here; that happens only on HIDELOADING.
                    case "FINISHED":
                        splash.SetProgressValue(100);
                        splash.Refresh();
                        System.Threading.Thread.Sleep(1000);
                        MessageBox.Show("Proceso finalizado.", "Información", MessageBoxButtons.OK,
                           MessageBoxIcon.Information);
                        break;
                    // Only a message is shown; the splash stays visible until a HIDELOADING step
                    // arrives.
                    case "CANCEL":
                        MessageBox.Show("Proceso cancelado por el usuario.", "Información", MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                        break;
                    // The grid takes whatever table the sender provides. Row colouring then
                    // depends on that table having a RESULTADO field.
                    case "LOADONGRIDVS":
                        ResultGridControl.DataSource = e.TableValue;
                        // Rows are reloaded from the source, so a table changed in place and
                        // assigned again still shows its current contents.
                        ResultGridControl.RefreshDataSource();
                        break;
                    // A true BoolValue shows the recommendation text in dark red; false shows it
                    // in black.
                    case "LOADRECOMENDACION":
                        if(e.BoolValue)
                        {
                            RecomendacionLabelControl.ForeColor = Color.DarkRed;
                        }
                        else
                        {
                            RecomendacionLabelControl.ForeColor = Color.Black;
                        }
                        
                        // The text comes from MssgGral only and is set after the colour, so the
                        // label keeps the colour chosen for this step.
                        RecomendacionLabelControl.Text = e.MssgGral;
                        break;
                    // This id is kept for BarButtonItemEnvio_ItemClick. Until this step arrives it
                    // stays at 0.
                    case "BITACORA":
                        IdBitacora = e.IntValue; 
                        break;
                    default:

                        break;
                }
            }
            catch (Exception ex)
            {
                // Unlike the button handlers, this message has no "Error:" prefix.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The recipient fields are read after the dialog closes. Cancelacion is checked before the
        /// empty-address test, so a cancelled dialog never reports a missing address. The CC field
        /// may be empty.
        /// </summary>
        private void BarButtonItemEnvio_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (MessageBox.Show("¿Desea enviar el correo electrónico al administrador?", "Envío de Correo", MessageBoxButtons.YesNo,
                   MessageBoxIcon.Question) == DialogResult.Yes)

            {
                EmailRecipientsForm frm = new EmailRecipientsForm();
                frm.ShowDialog();

                // The text boxes on EmailRecipientsForm are read directly after ShowDialog
                // returns, whichever way the dialog was closed.
                string emailpara = frm.textEditEmailPara.Text;
                string emailcopia = frm.textEditEmailCC.Text;

                if (frm.Cancelacion)
                {
                    MessageBox.Show("Envio cancelado", "Envío de Correo", MessageBoxButtons.OK,
                   MessageBoxIcon.Question);
                    return;
                }

                // IsNullOrEmpty rejects only null or "", so an address made of spaces is still
                // sent on to SendMailSAT.
                if (String.IsNullOrEmpty(emailpara))
                {
                    MessageBox.Show("No se ha capturado un correo para el envio", "Envío de Correo", MessageBoxButtons.OK, MessageBoxIcon.Question);
                    return;
                }


                // The same mode flags as a download run are set before sending. IdBitacora ties
                // the mail to the log entry reported by the last BITACORA step.
                DownloadLN.SetIsAuto(false);
                DownloadLN.SetWithForm(true);
                DownloadLN.SetWithServer0(false);
                DownloadLN.AutoSend = AutoSend;
                DownloadLN.SendMailSAT(IdBitacora, emailpara, emailcopia);

            }
            else
            {
                // Answering No gives the same message as cancelling the recipients dialog.
                MessageBox.Show("Envio cancelado", "Envío de Correo", MessageBoxButtons.OK,
                   MessageBoxIcon.Question);

                
            }
        }

        /// <summary>
        /// Only imageCollection1 is constructed with this container, so it is what Dispose releases
        /// through components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Components are released only when disposing is true; base.Dispose runs in both cases.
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
        /// Builds the ribbon, grid and layout. The ribbon uses imageCollection1 as its large
        /// images, so BarButtonItemEnvio's LargeImageIndex 1 picks the second image in that
        /// collection.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadListsForm));
            this.OptionsRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.GralRibbonPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.DownloadBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.BarButtonItemEnvio = new DevExpress.XtraBars.BarButtonItem();
            this.ExportarExcelbarButtonItem = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemExportarLORVAVEXVsLocal = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemActualVsAnterior = new DevExpress.XtraBars.BarButtonItem();
            this.Excel2BarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            this.RecomendacionLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.ResultGridControl = new DevExpress.XtraGrid.GridControl();
            this.ResultGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.AtributoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SATGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.LOCALGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ResultadoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).BeginInit();
            this.layoutControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ResultGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResultGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.DownloadBarButtonItem,
            this.barSubItem1,
            this.ExportarExcelbarButtonItem,
            this.barButtonItemExportarLORVAVEXVsLocal,
            this.barButtonItemActualVsAnterior,
            this.Excel2BarButtonItem,
            this.BarButtonItemEnvio});
            this.RibbonControl.LargeImages = this.imageCollection1;
            this.RibbonControl.MaxItemId = 18;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.OptionsRibbonPage});
            this.RibbonControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1});
            this.RibbonControl.Size = new System.Drawing.Size(790, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.AutoSize = true;
            this.ClientPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientPanel.Controls.Add(this.layoutControl2);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(790, 438);
            // 
            // GeneralSmallImageCollection
            // 
            this.GeneralSmallImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("GeneralSmallImageCollection.ImageStream")));
            this.GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
            // 
            // OptionsRibbonPage
            // 
            this.OptionsRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.GralRibbonPageGroup});
            this.OptionsRibbonPage.Name = "OptionsRibbonPage";
            this.OptionsRibbonPage.Text = "Opciones";
            // 
            // GralRibbonPageGroup
            // 
            this.GralRibbonPageGroup.ItemLinks.Add(this.DownloadBarButtonItem);
            this.GralRibbonPageGroup.ItemLinks.Add(this.BarButtonItemEnvio);
            this.GralRibbonPageGroup.ItemLinks.Add(this.ExportarExcelbarButtonItem);
            this.GralRibbonPageGroup.ItemLinks.Add(this.Excel2BarButtonItem);
            this.GralRibbonPageGroup.Name = "GralRibbonPageGroup";
            this.GralRibbonPageGroup.Text = "General";
            // 
            // DownloadBarButtonItem
            // 
            this.DownloadBarButtonItem.Caption = "Descargar";
            this.DownloadBarButtonItem.Id = 9;
            this.DownloadBarButtonItem.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("DownloadBarButtonItem.ImageOptions.Image")));
            this.DownloadBarButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("DownloadBarButtonItem.ImageOptions.LargeImage")));
            this.DownloadBarButtonItem.Name = "DownloadBarButtonItem";
            this.DownloadBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.DownloadBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DownloadBarButtonItem_ItemClick);
            // 
            // BarButtonItemEnvio
            // 
            this.BarButtonItemEnvio.Caption = "Enviar Correo";
            this.BarButtonItemEnvio.Id = 17;
            this.BarButtonItemEnvio.ImageOptions.LargeImageIndex = 1;
            this.BarButtonItemEnvio.Name = "BarButtonItemEnvio";
            this.BarButtonItemEnvio.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.BarButtonItemEnvio.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonItemEnvio_ItemClick);
            // 
            // ExportarExcelbarButtonItem
            // 
            this.ExportarExcelbarButtonItem.Caption = "Exportar a Excel";
            this.ExportarExcelbarButtonItem.Id = 13;
            this.ExportarExcelbarButtonItem.ImageOptions.Image = global::BlackListsNET.Properties.Resources.Excel_32;
            this.ExportarExcelbarButtonItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemExportarLORVAVEXVsLocal),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemActualVsAnterior)});
            this.ExportarExcelbarButtonItem.Name = "ExportarExcelbarButtonItem";
            this.ExportarExcelbarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.ExportarExcelbarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButtonItemExportarLORVAVEXVsLocal
            // 
            this.barButtonItemExportarLORVAVEXVsLocal.Caption = "Resumen LORVAVEX Vs Local";
            this.barButtonItemExportarLORVAVEXVsLocal.Id = 14;
            this.barButtonItemExportarLORVAVEXVsLocal.Name = "barButtonItemExportarLORVAVEXVsLocal";
            this.barButtonItemExportarLORVAVEXVsLocal.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExportarLORVAVEXVsLocal_ItemClick);
            // 
            // barButtonItemActualVsAnterior
            // 
            this.barButtonItemActualVsAnterior.Caption = "Resumen Actual Vs Anterior";
            this.barButtonItemActualVsAnterior.Id = 15;
            this.barButtonItemActualVsAnterior.Name = "barButtonItemActualVsAnterior";
            this.barButtonItemActualVsAnterior.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemActualVsAnterior_ItemClick);
            // 
            // Excel2BarButtonItem
            // 
            this.Excel2BarButtonItem.Caption = "Exportar a Excel";
            this.Excel2BarButtonItem.Id = 16;
            this.Excel2BarButtonItem.ImageOptions.Image = global::BlackListsNET.Properties.Resources.Excel_32;
            this.Excel2BarButtonItem.Name = "Excel2BarButtonItem";
            this.Excel2BarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.Excel2BarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Excel2BarButtonItem_ItemClick);
            // 
            // layoutControl2
            // 
            this.layoutControl2.Controls.Add(this.RecomendacionLabelControl);
            this.layoutControl2.Controls.Add(this.ResultGridControl);
            this.layoutControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl2.Location = new System.Drawing.Point(0, 0);
            this.layoutControl2.Name = "layoutControl2";
            this.layoutControl2.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(576, 289, 650, 400);
            this.layoutControl2.OptionsView.UseDefaultDragAndDropRendering = false;
            this.layoutControl2.Root = this.layoutControlGroup2;
            this.layoutControl2.Size = new System.Drawing.Size(790, 438);
            this.layoutControl2.TabIndex = 1;
            this.layoutControl2.Text = "layoutControl2";
            // 
            // RecomendacionLabelControl
            // 
            this.RecomendacionLabelControl.Appearance.Font = new System.Drawing.Font("Tahoma", 10F);
            this.RecomendacionLabelControl.Appearance.Options.UseFont = true;
            this.RecomendacionLabelControl.Location = new System.Drawing.Point(12, 12);
            this.RecomendacionLabelControl.Name = "RecomendacionLabelControl";
            this.RecomendacionLabelControl.Size = new System.Drawing.Size(148, 16);
            this.RecomendacionLabelControl.StyleController = this.layoutControl2;
            this.RecomendacionLabelControl.TabIndex = 25;
            this.RecomendacionLabelControl.Text = "Obteniendo información...";
            // 
            // ResultGridControl
            // 
            this.ResultGridControl.Location = new System.Drawing.Point(12, 32);
            this.ResultGridControl.MainView = this.ResultGridView;
            this.ResultGridControl.MenuManager = this.RibbonControl;
            this.ResultGridControl.Name = "ResultGridControl";
            this.ResultGridControl.Size = new System.Drawing.Size(766, 394);
            this.ResultGridControl.TabIndex = 24;
            this.ResultGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.ResultGridView});
            // 
            // ResultGridView
            // 
            this.ResultGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.AtributoGridColumn,
            this.SATGridColumn,
            this.LOCALGridColumn,
            this.ResultadoGridColumn});
            this.ResultGridView.GridControl = this.ResultGridControl;
            this.ResultGridView.Name = "ResultGridView";
            this.ResultGridView.OptionsView.ShowGroupPanel = false;
            this.ResultGridView.OptionsView.ShowViewCaption = true;
            this.ResultGridView.ViewCaption = "Información actual";
            this.ResultGridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.ResultGridView_RowStyle);
            // 
            // AtributoGridColumn
            // 
            this.AtributoGridColumn.FieldName = "ATRIBUTO";
            this.AtributoGridColumn.Name = "AtributoGridColumn";
            this.AtributoGridColumn.Visible = true;
            this.AtributoGridColumn.VisibleIndex = 0;
            // 
            // SATGridColumn
            // 
            this.SATGridColumn.Caption = "SAT";
            this.SATGridColumn.FieldName = "SAT";
            this.SATGridColumn.Name = "SATGridColumn";
            this.SATGridColumn.Visible = true;
            this.SATGridColumn.VisibleIndex = 1;
            // 
            // LOCALGridColumn
            // 
            this.LOCALGridColumn.Caption = "LOCAL";
            this.LOCALGridColumn.FieldName = "LOCAL";
            this.LOCALGridColumn.Name = "LOCALGridColumn";
            this.LOCALGridColumn.Visible = true;
            this.LOCALGridColumn.VisibleIndex = 2;
            // 
            // ResultadoGridColumn
            // 
            this.ResultadoGridColumn.Caption = "RESULTADO";
            this.ResultadoGridColumn.FieldName = "RESULTADO";
            this.ResultadoGridColumn.Name = "ResultadoGridColumn";
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2,
            this.layoutControlItem3});
            this.layoutControlGroup2.Name = "Root";
            this.layoutControlGroup2.Size = new System.Drawing.Size(790, 438);
            this.layoutControlGroup2.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.ResultGridControl;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 20);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(770, 398);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.RecomendacionLabelControl;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(770, 20);
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // barSubItem1
            // 
            this.barSubItem1.Caption = "barSubItem1";
            this.barSubItem1.Id = 11;
            this.barSubItem1.Name = "barSubItem1";
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageSize = new System.Drawing.Size(32, 32);
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "Email Send.png");
            this.imageCollection1.Images.SetKeyName(1, "emailtemplate_32x32.png");
            this.imageCollection1.Images.SetKeyName(2, "2.png");
            // 
            // DownloadListsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 599);
            this.Name = "DownloadListsForm";
            this.Text = "Descarga de Listas Negras";
            this.Load += new System.EventHandler(this.DownloadListsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).EndInit();
            this.layoutControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ResultGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResultGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraBars.BarButtonItem DownloadBarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPage OptionsRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup GralRibbonPageGroup;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        /// <summary>
        /// Its Visibility is Never, so neither item in this submenu is shown; Excel2BarButtonItem
        /// is the visible export button.
        /// </summary>
        private DevExpress.XtraBars.BarSubItem ExportarExcelbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportarLORVAVEXVsLocal;
        private DevExpress.XtraBars.BarButtonItem barButtonItemActualVsAnterior;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        /// <summary>
        /// The grid columns bind by FieldName to ATRIBUTO, SAT, LOCAL and RESULTADO, so the table
        /// sent by LOADONGRIDVS needs those names for its values to show.
        /// </summary>
        private DevExpress.XtraGrid.GridControl ResultGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView ResultGridView;
        private DevExpress.XtraGrid.Columns.GridColumn AtributoGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn SATGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn LOCALGridColumn;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        /// <summary>
        /// This column is never set Visible, yet it is still in the view's Columns collection,
        /// which lets the RowStyle handler find it by name.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn ResultadoGridColumn;
        private DevExpress.XtraBars.BarButtonItem Excel2BarButtonItem;
        private DevExpress.XtraEditors.LabelControl RecomendacionLabelControl;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraBars.BarButtonItem BarButtonItemEnvio;
        private DevExpress.Utils.ImageCollection imageCollection1;
    }
}
