/*
 * Shows and manages the scanned documents of one RFC through CLS_DigitalizadorBL. Load builds the
 * business object from the form's properties and starts it. From then on the business object
 * drives the screen through OnCallback, where a text step name shows or hides the splash, rebinds
 * the grid or shows a message. The ribbon buttons hand the typed text, the chosen file or the
 * ticked grid rows to the business object and leave the results to arrive through that same
 * callback.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;

namespace BlackListsNET.Forms.Digitalizador
{
    /// <summary>
    /// The scanned documents of one RFC found on the lists (opened from the verification forms):
    /// lists them, attaches a file with its description, opens and deletes them, through
    /// CLS_DigitalizadorBL.
    /// </summary>
    public partial class DocumentScanForm : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Set these before the form loads: Load copies RFC, Origen and Articulo into the business
        /// object once, so later changes don't reach it.
        /// </summary>
        public string RFC { get; set; }
        public CLS_Enums_Info.OriginType Origen { get; set; }
        public CLS_Enums_Info.ArticleType Articulo { get; set; }

        /// <summary>
        /// Created in Load, not in the constructor, so it only exists once the form has loaded.
        /// </summary>
        CLS_DigitalizadorBL DigitalizadorBL;
        /// <summary>
        /// Tracks the ticked rows of gridViewDocumentos; Abrir and Eliminar read their selection
        /// from it.
        /// </summary>
        GridCheckBoxRowSelector TempGridCheckMarkSelection;
        CTRL_LoadingSplash splash;

        public DocumentScanForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Describes this screen to the business object as a process started from a form, not
        /// automatically, and not through the server; every value is fixed.
        /// </summary>
        private CLS_LorvavexProcess_Info GetProcess()
        {
            return new CLS_LorvavexProcess_Info()
            {
                Id = 1,
                PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
                MODULE = "ListasNegras",
                NAME = "Digitalizador",
                DESCRIPTION = "Documentos digitalizados de los RFC en las listas negras",
                ISAUTO = false,
                SERVER0 = false,
                FORM = true,
                SERVER0IP = "localhost",
                SERVER0PORT = 3578
            };
        }

        private void DocumentScanForm_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = this.Name;
            labelControlRFC.Text = "RFC: " + RFC;
            TempGridCheckMarkSelection = new GridCheckBoxRowSelector(gridViewDocumentos);
            splash = new CTRL_LoadingSplash(this);
            DigitalizadorBL = new CLS_DigitalizadorBL(GetProcess());
            // Subscribing before Start means the first steps the business object reports already
            // reach this form.
            DigitalizadorBL.OnCallback += new CLS_DigitalizadorBL.Callback(CallBack_GralCallBack);
            DigitalizadorBL.RFC = RFC;
            DigitalizadorBL.Origen = Origen;
            DigitalizadorBL.Articulo = Articulo;
            DigitalizadorBL.Start();
        }

        private void CallBack_GralCallBack(object sender, CLS_BackgroundResponseInfo e)
        {
            try
            {
                switch (e.StepCustom)
                {
                    case "SHOWLOADING":
                        // Events stay off while the splash is up and come back on HIDELOADING, so
                        // the two steps are expected in pairs.
                        bEnableEvents = false;
                        splash.Show(e.MssgGral, e.MssgDet);
                        break;
                    case "HIDELOADING":
                        bEnableEvents = true;
                        splash.Hide();
                        break;
                    case "LOADONGRID":
                        // Whatever table the step carries replaces the grid's previous source
                        // rather than adding to it.
                        gridControlDocumentos.DataSource = e.TableValue;
                        gridControlDocumentos.RefreshDataSource();
                        break;
                    case "SHOWMSSG":
                        MessageBox.Show(e.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    case "SHOWERROR":
                        MessageBox.Show(e.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure while handling a step is shown here instead of propagating back to the
                // business object that raised it.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void barButtonItemAdjuntar_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                DigitalizadorBL.StartAttach(openFileDialog1.FileName, textEditDescripcion.Text, textEditObservaciones.Text);
                // Both boxes are cleared as soon as the attach starts, whatever its outcome.
                textEditDescripcion.Text = string.Empty;
                textEditObservaciones.Text = string.Empty;
            }
        }

        private void barButtonItemAbrir_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Zero ticked rows or two or more are both rejected; only one document can be opened
            // at a time.
            if (TempGridCheckMarkSelection.SelectedCount != 1)
            {
                MessageBox.Show("Seleccione un documento.", "Abrir", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                // A NUM_DOC value that can't be converted throws and is reported by the catch
                // below.
                int NumDoc = Convert.ToInt32(((DataRowView)TempGridCheckMarkSelection.GetSelectedRow(0))["NUM_DOC"]);
                Process.Start(DigitalizadorBL.GetDocumentFile(NumDoc));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:" + ex.Message, "Abrir", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void barButtonItemEliminar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Unlike Abrir, any number of ticked rows from one up is accepted.
            if (TempGridCheckMarkSelection.SelectedCount == 0)
            {
                MessageBox.Show("Seleccione los documentos a eliminar.", "Eliminar", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (MessageBox.Show("¿Desea eliminar los documentos seleccionados?", "Eliminar", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The selector itself is passed, so the business object reads the ticked rows on
                // its own.
                DigitalizadorBL.StartDelete(TempGridCheckMarkSelection);
            }
        }
    }
}
