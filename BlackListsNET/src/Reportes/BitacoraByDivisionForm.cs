/*
 * Shows a log grid grouped by division and company for the current article type, driven by a
 * verification business object that reports its progress back through a callback. On load the form
 * sets up the loading splash, builds the process descriptor, creates the business object with it,
 * subscribes to its callback and then opens the division selection dialog. The user's choice in
 * that dialog decides which query runs. The callback then reacts to step names: it shows or hides
 * the splash, binds the result table, shows messages and applies the grouping. Refresh reopens the
 * same dialog, and export sends the grid to Excel when it has rows.
 */
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using System;
using System.Data;
using System.Threading;

namespace BlackListsNET.Forms.Reportes
{
    public partial class BitacoraByDivisionForm : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Used in the process description, where only _69 gives "69" and any other value gives
        /// "69B", and passed to the concentrated query; the default query always uses
        /// ArticleType.All instead.
        /// </summary>
        public CLS_Enums_Info.ArticleType CurrentArticle { get; set; }


        /// <summary>
        /// Stays null until the Load handler creates it, so AbrirAyuda must not run before Load.
        /// </summary>
        CLS_VerificationLNBL ConsultarBAL = default(CLS_VerificationLNBL);
        private CTRL_LoadingSplash splash;

        /// <summary>
        /// Holds the table returned by the division dialog and is replaced on every call to
        /// AbrirAyuda.
        /// </summary>
        DataTable DtEmpresa = null;

        public BitacoraByDivisionForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a new descriptor on each call; its auto, server and form flags match the setters
        /// AbrirAyuda calls before each query.
        /// </summary>
        private CLS_LorvavexProcess_Info GetProcess()
        {
            return new CLS_LorvavexProcess_Info()
            {
                Id = 1,
                PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
                MODULE = "ListasNegras",
                NAME = "Bitacora Empresas x Division.",
                DESCRIPTION = "Bitacora Articulo " + (CurrentArticle == CLS_Enums_Info.ArticleType._69 ? "69" : "69B") + " Concentrado",
                ISAUTO = false,
                SERVER0 = false,
                FORM = true,
                SERVER0IP = "localhost",
                SERVER0PORT = 3578
            };
        }

        private void AbrirAyuda()
        {
            // ShowDialog blocks until the dialog closes, so dtConcentrado and Seleccionar are read
            // only after the user has finished.
            DivisionListForm frmConsulta = new DivisionListForm();
            frmConsulta.ShowDialog();
            DtEmpresa = frmConsulta.dtConcentrado;
            if (frmConsulta.Seleccionar == true)
            {

                if (DtEmpresa.Rows.Count > 0)
                {

                    // Clears the grid and the business object's result table before the new query,
                    // so rows from an earlier run are not shown with the new ones.
                    gridControlBitacora.DataSource = null;
                    ConsultarBAL.DT_Result_ConcentradoBitacora = new DataTable();
                    ConsultarBAL.SetIsAuto(false);
                    ConsultarBAL.SetWithForm(true);
                    ConsultarBAL.SetWithServer0(false);
                    ConsultarBAL.BitacoraConcentrdoXDivisiones(CurrentArticle, DtEmpresa);
                }
                else
                    MessageBox.Show("No hay proyecto configurados en Minetra Corp.", "Generar", MessageBoxButtons.OK);

            }
            else
            {
                // When the dialog is not confirmed, the default query runs only if the grid is
                // empty, so cancelling a refresh keeps the current results.
                if (gridViewBitacora.RowCount == 0)
                {
                    ConsultarBAL.SetIsAuto(false);
                    ConsultarBAL.SetWithForm(true);
                    ConsultarBAL.SetWithServer0(false);
                    ConsultarBAL.BitacoraConcentradoLNDefault(CLS_Enums_Info.ArticleType.All, DtEmpresa);
                }

            }

        }

        private void BitacoraByDivisionForm_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = this.Name;
            // The splash must exist before AbrirAyuda starts a query, because the SHOWLOADING step
            // uses it.
            splash = new CTRL_LoadingSplash(this);

            var info = GetProcess();
            ConsultarBAL = new CLS_VerificationLNBL(info, "");
            ConsultarBAL.OnCallback += CallBack_GralCallBack;
            AbrirAyuda();
        }

        private void CallBack_GralCallBack(object sender, CLS_BackgroundResponseInfo e)
        {
            try
            {
                // Step names are matched exactly; any other value is ignored.
                switch (e.StepCustom)
                {
                    case "SHOWLOADING":
                        // Event handling is turned off while the splash is visible and turned back
                        // on by HIDELOADING.
                        bEnableEvents = false;
                        splash.Show(e.MssgGral, e.MssgDet);
                        break;

                    case "LOADONGRID":
                        gridControlBitacora.DataSource = e.TableValue;
                        gridControlBitacora.RefreshDataSource();
                        gridViewBitacora.BestFitColumns();
                        gridViewBitacora.ExpandAllGroups();
                        break;

                    case "FINISHED":
                        splash.SetProgressValue(100);
                        // Repaints the splash at 100% and holds it for one second on the calling
                        // thread before the message box appears.
                        splash.Refresh(); Thread.Sleep(1000);
                        MessageBox.Show("Proceso finalizado.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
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

                    case "CANCEL":
                        splash.SetProgressValue(100);
                        splash.Refresh(); Thread.Sleep(1000);
                        MessageBox.Show("Proceso cancelado.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    // Builds a two-level grouping, DIVISION first and EMPRESA second, matching
                    // field names without regard to case; for example, columns "Division" and
                    // "Empresa" give company groups nested inside division groups. If there is no
                    // EMPRESA column, grouping stays cleared.
                    case "LOADFORMAT":
                        string strcampoDivision = string.Empty;
                        gridViewBitacora.ClearGrouping();
                        foreach (DevExpress.XtraGrid.Columns.GridColumn item in this.gridViewBitacora.Columns)
                        {
                            if (item.FieldName.ToUpper() == "DIVISION")
                            {
                                strcampoDivision = item.FieldName;
                                foreach (DevExpress.XtraGrid.Columns.GridColumn item2 in this.gridViewBitacora.Columns)
                                {
                                    if (item2.FieldName.ToUpper() == "EMPRESA")
                                    {

                                        DevExpress.XtraGrid.Columns.GridColumn firstLevel = gridViewBitacora.Columns[strcampoDivision];
                                        DevExpress.XtraGrid.Columns.GridColumn secondLevel = gridViewBitacora.Columns[item2.FieldName];
                                        this.gridViewBitacora.BeginSort();
                                        firstLevel.GroupIndex = 0;
                                        secondLevel.GroupIndex = 1;
                                        this.gridViewBitacora.EndSort();
                                        this.gridViewBitacora.ExpandAllGroups();
                                        // Leaves only the inner loop; the outer loop goes on
                                        // scanning the other columns for DIVISION.
                                        break;
                                    }

                                }

                            }
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                // An exception in any step is shown as an error message and is not rethrown to the
                // business object.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void barButtonItemExportar_ItemClick(object sender, ItemClickEventArgs e)
        {

            // Exports only when the view has rows; otherwise the user is told there is nothing to
            // export.
            if (gridViewBitacora.RowCount > 0)
            {
                CLS_Excel.ExportAndOpenExcelFile(gridControlBitacora);
            }
            else
                MessageBox.Show("No hay registros a exportar", "Exportar", MessageBoxButtons.OK);
        }

        private void barButtonItemActualizar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Runs the same dialog-and-query path as the initial load.
            AbrirAyuda();
        }
    }
}
