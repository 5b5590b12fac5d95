/*
 * Drives one list-download window through a CLS_DownloadBL instance. Load checks the
 * configuration, builds that instance from GetProcess, subscribes to its callback, reads the last
 * log id and asks for the last result. After that, the ribbon buttons start a download, mail a log
 * or export the grid. Everything the background work reports comes back through
 * DownloadLS_OnCallback as a StepCustom keyword, which drives the splash, message boxes, grid,
 * recommendation label and stored log id. A subclass replaces the five protected virtual methods,
 * and all of them except GetProcess run only after DownloadLN has been created.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Bitacoras;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;

namespace BlackListsNET.Forms
{
    /// <summary>
    /// Download of the DOF 69-B list (BLAO): shows the last download against the server's
    /// (CLS_DownloadBL.StartFormDOF), downloads (StartDOF) and mails the result (SendMailDOF).
    /// xLNP010112 is the same window for the notifications; it overrides these calls and the
    /// log read at load (GetIdLastBitacora).
    /// </summary>
    public partial class xLNP010111 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Protected so subclass overrides can call it. It stays null until Load creates it, so the
        /// download and mail handlers depend on Load having reached that point.
        /// </summary>
        protected CLS_DownloadBL DownloadLN;
        private CTRL_LoadingSplash splash;
        /// <summary>
        /// Log id that the mail button sends. It is set at load and replaced by each BITACORA
        /// callback.
        /// </summary>
        int IdBitacora;

        /// <summary>Copied into DownloadLN before each download or mail.</summary>
        public bool AutoSend { get; set; }

        public xLNP010111()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a new instance on every call, so an override can take base.GetProcess() and
        /// change fields without affecting the base values. Its ISAUTO false, SERVER0 false and
        /// FORM true match the SetIsAuto(false), SetWithServer0(false) and SetWithForm(true) calls
        /// that the button handlers repeat.
        /// </summary>
        protected virtual CLS_LorvavexProcess_Info GetProcess()
        {
            return new CLS_LorvavexProcess_Info()
            {
                Id = 1,
                PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
                MODULE = "ListasNegras",
                NAME = "DescargaListasDOF",
                DESCRIPTION = "Descarga la lista 69B del DOF desde el servidor de Lorvavex",
                ISAUTO = false,
                SERVER0 = false,
                FORM = true,
                SERVER0IP = "localhost",
                SERVER0PORT = 3578,
            };
        }

        protected virtual void StartLastResult() => DownloadLN.StartFormDOF();

        protected virtual void StartDownload() => DownloadLN.StartDOF();

        protected virtual void SendMail(int IdBitacora, string To, string CC) => DownloadLN.SendMailDOF(IdBitacora, To, CC);

        protected virtual int GetIdLastBitacora() => new CLS_BitacoraDOFBAL().GetIdLastBitacora();

        /// <summary>
        /// The configuration dialog opens first when the general configuration or either download
        /// folder is missing, as in DownloadListsForm.
        /// </summary>
        private void xLNP010111_Load(object sender, EventArgs e)
        {
            try
            {
                FormNameBarStaticItem.Caption = this.Name;
                CLS_ConfiguracionLNInfo LocalPath = new CLS_ConfiguracionLNBAL().GetGeneralConfigInfo();
                // A null config or an empty value in either folder opens the dialog, and loading
                // continues afterwards whatever the dialog saved.
                if (LocalPath == null || string.IsNullOrEmpty(LocalPath.DirDescargaCSV) || string.IsNullOrEmpty(LocalPath.DirDescargaXML))
                {
                    new ConfigurationForm().ShowDialog();
                }

                splash = new CTRL_LoadingSplash(this);
                DownloadLN = new CLS_DownloadBL(GetProcess(), "");
                // Subscribing before StartLastResult and before any button click lets every
                // callback from those calls reach the grid, splash and labels.
                DownloadLN.OnCallback += new CLS_DownloadBL.Callback(DownloadLS_OnCallback);
                // Read before StartLastResult, so a BITACORA callback raised afterwards replaces
                // this value instead of being overwritten by it.
                IdBitacora = GetIdLastBitacora();
                StartLastResult();
            }
            catch (Exception ex)
            {
                // Any failure during load closes the window, because the handlers below need
                // DownloadLN and the callback wiring.
                MessageBox.Show("Error:" + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }

        private void DownloadBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The flags and AutoSend are set again on every click, so a change to AutoSend
                // after load takes effect on the next download.
                DownloadLN.SetIsAuto(false);
                DownloadLN.SetWithForm(true);
                DownloadLN.SetWithServer0(false);
                DownloadLN.AutoSend = AutoSend;
                StartDownload();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:" + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BarButtonItemEnvio_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Three exits leave without sending: answering anything but Yes, cancelling the
            // recipients dialog, or leaving the To box empty. The CC box may stay empty.
            if (MessageBox.Show("¿Desea enviar el correo electrónico al administrador?", "Envío de Correo", MessageBoxButtons.YesNo,
                   MessageBoxIcon.Question) != DialogResult.Yes)
            {
                MessageBox.Show("Envio cancelado", "Envío de Correo", MessageBoxButtons.OK, MessageBoxIcon.Question);
                return;
            }

            EmailRecipientsForm frm = new EmailRecipientsForm();
            frm.ShowDialog();
            if (frm.Cancelacion)
            {
                MessageBox.Show("Envio cancelado", "Envío de Correo", MessageBoxButtons.OK, MessageBoxIcon.Question);
                return;
            }
            if (String.IsNullOrEmpty(frm.textEditEmailPara.Text))
            {
                MessageBox.Show("No se ha capturado un correo para el envio", "Envío de Correo", MessageBoxButtons.OK, MessageBoxIcon.Question);
                return;
            }

            DownloadLN.SetIsAuto(false);
            DownloadLN.SetWithForm(true);
            DownloadLN.SetWithServer0(false);
            DownloadLN.AutoSend = AutoSend;
            // Sends IdBitacora as it stands now, which is the id read at load unless a later
            // BITACORA callback replaced it.
            SendMail(IdBitacora, frm.textEditEmailPara.Text, frm.textEditEmailCC.Text);
        }

        private void Excel2BarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // An empty grid shows a message instead of exporting.
            if (ResultGridView.RowCount > 0)
            {
                CLS_Excel.ExportAndOpenExcelFile(ResultGridControl);
            }
            else
            {
                MessageBox.Show("No hay registros a exportar", "Exportar a Excel", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Rows whose RESULTADO is false are coloured. The DOF and notification summaries leave
        /// RESULTADO empty, so their rows keep the default colour.
        /// </summary>
        private void ResultGridView_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            // Equals(object, object) against a boxed false matches only a cell holding bool false,
            // so true, null or DBNull values fall through. Negative row handles, which the grid
            // uses for rows that are not data rows, are excluded first.
            if (e.RowHandle >= 0 && Equals(ResultGridView.GetRowCellValue(e.RowHandle, ResultadoGridColumn), false))
            {
                e.Appearance.BackColor = Color.Salmon;
                e.Appearance.BackColor2 = Color.SeaShell;
            }
        }

        private void DownloadLS_OnCallback(object sender, CLS_BackgroundResponseInfo e)
        {
            try
            {
                // Keywords not listed here are ignored, and each case reads only the fields of e
                // that it needs.
                switch (e.StepCustom)
                {
                    case "SHOWLOADING":
                        // bEnableEvents is turned off while the splash is shown and turned back on
                        // when it hides.
                        bEnableEvents = false;
                        splash.Show(e.MssgGral, e.MssgDet);
                        break;
                    case "HIDELOADING":
                        bEnableEvents = true;
                        splash.Hide();
                        break;
                    case "SHOWMSSG":
                        MessageBox.Show(e.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    case "SHOWERROR":
                        MessageBox.Show(e.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case "LOADONGRIDVS":
                        // Replaces the grid's whole data source with the table from the callback,
                        // and the refresh makes the grid redraw from it.
                        ResultGridControl.DataSource = e.TableValue;
                        ResultGridControl.RefreshDataSource();
                        break;
                    case "LOADRECOMENDACION":
                        // BoolValue true shows the recommendation in dark red, and false shows it
                        // in black.
                        RecomendacionLabelControl.ForeColor = e.BoolValue ? Color.DarkRed : Color.Black;
                        RecomendacionLabelControl.Text = e.MssgGral;
                        break;
                    // The mail button sends the last log read at load, or the log of the last
                    // download that reported its id.
                    case "BITACORA":
                        IdBitacora = e.IntValue;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors from any case are shown in a message box and not rethrown.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
