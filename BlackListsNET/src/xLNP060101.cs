/*
 * Lists the SAT list downloads and the dates of the latest one. Load wires a checkbox row selector
 * onto the history grid and a download object whose callback feeds the date label; then Cargar
 * asks for the dates and binds the log to the upper grid, and Actualizar repeats that. Actual vs
 * Anterior takes the NoControl of the one checked row and binds its comparison to the lower grid,
 * and Exportar sends the history grid to Excel.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Download;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.PROCNASA.BackgroundTask;

namespace BlackListsNET.Forms
{
    /// <summary>
    /// Historial Archivos SAT: the SAT list downloads of the download log
    /// (CLS_BitacoraControl_LN_BAL), the dates of the last download and of the lists
    /// (CLS_DownloadBL.UltimaFechaDescarga), and for one download its totals against the previous
    /// one (CLS_DowloadBAL.ResultImport2).
    /// </summary>
    public partial class xLNP060101 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Created in Load and reused by every Cargar; its callback reports the dates one at a
        /// time.
        /// </summary>
        private CLS_DownloadBL Descargas;
        private GridCheckBoxRowSelector Seleccion;
        /// <summary>
        /// One slot per date, in the order of the step names in Descargas_OnCallback; a slot stays
        /// empty until its step arrives and keeps its value across refreshes until replaced.
        /// </summary>
        private readonly string[] Fechas = { "", "", "", "" };

        public xLNP060101()
        {
            InitializeComponent();
        }

        private CLS_LorvavexProcess_Info GetProcess()
        {
            return new CLS_LorvavexProcess_Info()
            {
                Id = 1,
                PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
                MODULE = "ListasNegras",
                NAME = "Historial Archivos SAT",
                DESCRIPTION = "Historial de descargas de las listas negras 69 y 69B",
                ISAUTO = false,
                SERVER0 = false,
                FORM = true,
                SERVER0IP = "localhost",
                SERVER0PORT = 3578
            };
        }

        private void xLNP060101_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = this.Name;
            Seleccion = new GridCheckBoxRowSelector(gridViewHistorial);
            Descargas = new CLS_DownloadBL(GetProcess(), "");
            // Subscribed before Cargar so the dates requested there are not raised with no handler
            // attached.
            Descargas.OnCallback += Descargas_OnCallback;
            Cargar();
        }

        private void Cargar()
        {
            try
            {
                // The dates are not read from this call; they arrive through Descargas_OnCallback.
                Descargas.UltimaFechaDescarga();
                gridControlHistorial.DataSource = new CLS_BitacoraControl_LN_BAL().GetHistorial();
                gridViewHistorial.BestFitColumns();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:" + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Descargas_OnCallback(object sender, CLS_BackgroundResponseInfo e)
        {
            // The step's position picks the slot: LOADFECHASAT69B gives 2, the third placeholder,
            // Publicación Art. 69-B; any other step gives -1 and is ignored.
            int indice = Array.IndexOf(new[] { "LOADFECHADESCARGA", "LOADFECHASAT69", "LOADFECHASAT69B", "LOADFECHADOC69B" }, e.StepCustom);
            if (indice < 0)
                return;
            Fechas[indice] = e.StrValue;
            // Fechas is a string[], which passes as the object[] argument list, so {0} to {3} take
            // its four elements; the whole label is rebuilt on each date.
            labelControlFechas.Text = string.Format("Última descarga: {0}     Publicación Art. 69: {1}     Publicación Art. 69-B: {2}     Documento Art. 69-B: {3}", Fechas);
        }

        private void barButtonItemActualizar_ItemClick(object sender, ItemClickEventArgs e)
        {
            Cargar();
        }

        private void barButtonItemActualVsAnterior_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Zero checked rows and several checked rows both stop here.
            if (Seleccion.SelectedCount != 1)
            {
                MessageBox.Show("Seleccione una descarga.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                // The row must be a DataRowView with a NoControl column; otherwise the lookup
                // throws and the catch below shows the error.
                string noControl = (Seleccion.GetSelectedRow(0) as DataRowView)["NoControl"].ToString();
                gridViewDetalle.ViewCaption = "Descarga " + noControl + ": actual vs anterior";
                gridControlDetalle.DataSource = new CLS_DowloadBAL().ResultImport2(noControl);
                gridViewDetalle.BestFitColumns();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:" + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void barButtonItemExportar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // With no rows the export is not called.
            if (gridViewHistorial.RowCount > 0)
                CLS_Excel.ExportAndOpenExcelFile(gridControlHistorial);
            else
                MessageBox.Show("No hay registros a exportar", "Exportar", MessageBoxButtons.OK);
        }
    }
}
