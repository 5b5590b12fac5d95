/*
 * Lists the DOF letters in a grid and lets the user download or open the checked ones. Load builds
 * the splash, the checkbox selector and the business object, attaches Oficios_OnCallback and then
 * calls CargarLista. The business object reports back through callbacks whose StepCustom names
 * what the form should do. CargarLista and Descargar are virtual, so a subclass can change the
 * list source while keeping the same handler and selector.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;

namespace BlackListsNET.Forms
{
    /// <summary>
    /// Historial Archivos DOF: the official letters (oficios) of the DOF 69-B list, through
    /// CLS_VerificationDOFBL. The checked letters are downloaded to a folder or opened in the
    /// browser. The verification forms set gridViewOficial.FindFilterText to show one letter.
    /// </summary>
    public partial class DofHistoryForm : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Created in Load even when a subclass lists another source, because the view button
        /// always opens URLs through this object.
        /// </summary>
        private CLS_VerificationDOFBL OficiosDOF;
        private CTRL_LoadingSplash splash;
        /// <summary>
        /// Built over gridViewOficial in Load; protected so an overriding Descargar passes the same
        /// checked rows.
        /// </summary>
        protected GridCheckBoxRowSelector Seleccion;

        public DofHistoryForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns a new info object on each call, so every business object built from it gets the
        /// same id, module and server settings.
        /// </summary>
        protected CLS_LorvavexProcess_Info GetProcess()
        {
            return new CLS_LorvavexProcess_Info()
            {
                Id = 1,
                PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
                MODULE = "ListasNegras",
                NAME = "Historial Oficios",
                DESCRIPTION = "Historial de oficios publicados de la lista 69B",
                ISAUTO = false,
                SERVER0 = false,
                FORM = true,
                SERVER0IP = "localhost",
                SERVER0PORT = 3578
            };
        }

        private void DofHistoryForm_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = this.Name;
            splash = new CTRL_LoadingSplash(this);
            Seleccion = new GridCheckBoxRowSelector(gridViewOficial);
            OficiosDOF = new CLS_VerificationDOFBL(GetProcess(), "");
            // The handler is attached before CargarLista so the steps raised by the first load
            // reach the grid.
            OficiosDOF.OnCallback += Oficios_OnCallback;
            CargarLista();
        }

        /// <summary>Loads the letters (step LOADONGRIDOFICIAL).</summary>
        protected virtual void CargarLista()
        {
            OficiosDOF.LoadListURLDOF();
        }

        /// <summary>Downloads the checked letters into the folder.</summary>
        protected virtual void Descargar(string Carpeta)
        {
            OficiosDOF.DownLoadURLsDOF(Seleccion, Carpeta);
        }

        protected void Oficios_OnCallback(object sender, CLS_BackgroundResponseInfo e)
        {
            try
            {
                // A step not listed here is ignored, and an exception while handling a step is
                // shown in an error box instead of reaching the business layer.
                switch (e.StepCustom)
                {
                    case "SHOWLOADING":
                        // Stays false until a HIDELOADING step arrives.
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
                    case "LOADONGRIDOFICIAL":
                        // Each load replaces the whole data source, and BestFitColumns then sizes
                        // the columns to the new rows.
                        gridControlOficial.DataSource = e.TableValue;
                        gridViewOficial.BestFitColumns();
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Guard shared by the download and view buttons; with zero checked rows it tells the user
        /// and returns false.
        /// </summary>
        private bool HaySeleccion()
        {
            if (Seleccion.SelectedCount > 0)
                return true;
            MessageBox.Show("Seleccione al menos un oficio.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        private void barButtonItemActualizar_ItemClick(object sender, ItemClickEventArgs e)
        {
            CargarLista();
        }

        private void barButtonItemDescargar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The folder dialog opens only when something is checked; cancelling it downloads
            // nothing.
            if (HaySeleccion() && folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                Descargar(folderBrowserDialog1.SelectedPath);
        }

        /// <summary>Opens the checked letters' URLs with the system's web browser.</summary>
        private void barButtonItemVer_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The launcher is chosen by platform: "xdg-open" on Unix, "explorer.exe" otherwise.
            if (HaySeleccion())
                OficiosDOF.VerOficiosDOF(Seleccion, Environment.OSVersion.Platform == PlatformID.Unix ? "xdg-open" : "explorer.exe");
        }
    }
}
