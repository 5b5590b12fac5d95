/*
 * Looks up the history of RFCs on the article 69 and 69-B lists. Load builds a loading splash and
 * a verification object whose callback drives the form, defaults the article to both and, when an
 * RFC was passed in, runs the query at once. Consultar normalizes the typed RFCs, sets the
 * interactive mode and starts one of two queries; progress and results come back only through
 * ConsultaBL_OnCallback, which fills the grid on each article's tab. Exportar exports whichever
 * tab is showing.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;

namespace BlackListsNET.Forms
{
    /// <summary>
    /// Historial RFCs: the history of the typed RFCs on the article 69 and 69-B lists, through
    /// CLS_VerificationLNBL.StartConsultation (one article) or StartConsultationAll (both).
    /// </summary>
    public partial class xLNP070110 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Created once in Load; Consultar sets its RFCs, mode and article before each start.
        /// </summary>
        private CLS_VerificationLNBL ConsultaBL;
        private CTRL_LoadingSplash splash;

        public xLNP070110()
        {
            InitializeComponent();
        }

        /// <summary>RFC to look up as the form opens (the menu's BLAJ parameter).</summary>
        public string RFC { get; set; }

        private CLS_LorvavexProcess_Info GetProcess()
        {
            return new CLS_LorvavexProcess_Info()
            {
                Id = 1,
                PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
                MODULE = "ListasNegras",
                NAME = "Historial RFCs",
                DESCRIPTION = "Historial de RFCs en las listas de los articulos 69 y 69B",
                ISAUTO = false,
                SERVER0 = false,
                FORM = true,
                SERVER0IP = "localhost",
                SERVER0PORT = 3578
            };
        }

        private void xLNP070110_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = this.Name;
            splash = new CTRL_LoadingSplash(this);
            ConsultaBL = new CLS_VerificationLNBL(GetProcess(), "");
            ConsultaBL.OnCallback += ConsultaBL_OnCallback;
            // Index 0 is Ambos; it is set before the automatic query so that query covers both
            // articles.
            comboBoxEditArticulo.SelectedIndex = 0;
            memoEditRFCs.Text = RFC;
            // With no RFC passed in, the form opens empty and waits for Consultar.
            if (!string.IsNullOrEmpty(RFC))
                Consultar();
        }

        /// <summary>
        /// The RFCs go to the back end one per line (CRLF), whatever separated them in the box.
        /// </summary>
        private void Consultar()
        {
            // Upper-cased and split on line breaks, commas, semicolons, spaces and tabs, with
            // empty pieces dropped: "ab1, cd2;\r\nef3" gives AB1, CD2, EF3, joined below as
            // "AB1\r\nCD2\r\nEF3".
            string[] rfcs = memoEditRFCs.Text.ToUpperInvariant().Split(new[] { '\r', '\n', ',', ';', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (rfcs.Length == 0)
            {
                MessageBox.Show("Capture al menos un RFC.", "Historial RFCs", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ConsultaBL.RFCs = string.Join("\r\n", rfcs);
            // Same mode as GetProcess describes: not automatic, with form, without server 0.
            ConsultaBL.SetIsAuto(false);
            ConsultaBL.SetWithForm(true);
            ConsultaBL.SetWithServer0(false);
            if (comboBoxEditArticulo.SelectedIndex == 0)
            {
                ConsultaBL.StartConsultationAll();
            }
            else
            {
                // Index 1 is article 69; any other index, 2 or -1 when nothing is selected, is
                // 69-B.
                ConsultaBL.ArtType = comboBoxEditArticulo.SelectedIndex == 1 ? CLS_Enums_Info.ArticleType.Articulo69 : CLS_Enums_Info.ArticleType.Articulo69B;
                ConsultaBL.StartConsultation();
            }
        }

        private void ConsultaBL_OnCallback(object sender, CLS_BackgroundResponseInfo e)
        {
            try
            {
                switch (e.StepCustom)
                {
                    case "SHOWLOADING":
                        // Cleared while the splash shows and set again on HIDELOADING.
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
                    // One article: its own tab.
                    case "LOADONGRID":
                        // ArtType is read when the table arrives, so it is whatever Consultar last
                        // set.
                        bool es69 = ConsultaBL.ArtType == CLS_Enums_Info.ArticleType.Articulo69;
                        (es69 ? gridControl69 : gridControl69B).DataSource = e.TableValue;
                        xtraTabControl.SelectedTabPage = es69 ? xtraTabPage69 : xtraTabPage69B;
                        break;
                    // With both articles, each table lands on its own grid and the selected tab
                    // stays as it was.
                    case "LOADONGRIDA69":
                        gridControl69.DataSource = e.TableValue;
                        break;
                    case "LOADONGRIDA69B":
                        gridControl69B.DataSource = e.TableValue;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any error while handling a step is shown here instead of going back to the
                // sender.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void barButtonItemConsultar_ItemClick(object sender, ItemClickEventArgs e)
        {
            Consultar();
        }

        private void barButtonItemExportar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Any tab but article 69 exports the 69-B grid.
            DevExpress.XtraGrid.GridControl grid = xtraTabControl.SelectedTabPage == xtraTabPage69 ? gridControl69 : gridControl69B;
            if (grid.MainView.RowCount > 0)
                CLS_Excel.ExportAndOpenExcelFile(grid);
            else
                MessageBox.Show("No hay registros a exportar", "Exportar", MessageBoxButtons.OK);
        }
    }
}
