/*
 * Runs the division report from a ribbon form: Load builds the verification object with a fixed
 * process descriptor, hooks its callback and opens the division picker at once, so the public
 * options must be set before the form is shown. The verification object answers through string
 * steps: SHOWLOADING and HIDELOADING drive the splash, LOADONGRID delivers the table for the grid
 * and the two data sets kept for mailing, and the message steps show its texts. Refresh repeats
 * the picker and the run, while mail and export act on what the last run loaded.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;

namespace BlackListsNET.Forms
{
    /// <summary>
    /// Concentrated report by division (BLAL): the divisions picked in DivisionListForm go to
    /// CLS_VerificationLNBL.ReporteConcentradoXDivision with the options the menu set; the result
    /// is shown grouped by division and company, and can be exported or mailed
    /// (SendMailConcentrado). Reportes/xLNP180010 is the same report on temporary tables.
    /// </summary>
    public partial class xLNP110101 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Article, Detalles, Modulo, DeleteFile and TotalFacturas go to both the report run and
        /// the mail; SendMail and OriginType go only to the run, since the mail always passes
        /// SendMail.Enviar.
        /// </summary>
        public CLS_Enums_Info.ArticleType Article { get; set; }
        public CLS_Enums_Info.ConcentratedReport Detalles { get; set; }
        public CLS_Enums_Info.InvoicesModule Modulo { get; set; }
        public CLS_Enums_Info.DeleteFile DeleteFile { get; set; }
        public CLS_Enums_Info.SendMail SendMail { get; set; }
        public CLS_Enums_Info.OriginType OriginType { get; set; }
        public CLS_Enums_Info.TotalInvoices TotalFacturas { get; set; }

        /// <summary>
        /// Created in Load; every run and every mail goes through it, and its OnCallback is how
        /// their results reach the form.
        /// </summary>
        CLS_VerificationLNBL ConsultarBAL;
        CTRL_LoadingSplash splash;
        /// <summary>
        /// Reassigned from the picker on every AbrirAyuda, before the Seleccionar check, so a
        /// cancelled pick replaces it too.
        /// </summary>
        DataTable DtEmpresa;
        /// <summary>The report's data sets, as LOADONGRID hands them; the mail is built from them.</summary>
        DataSet DsConcentrado = new DataSet();
        DataSet DsFacturas = new DataSet();
        /// <summary>
        /// True until the first Actualizar click and never set back, so cancelling or an empty pick
        /// closes the form only when it comes from Load.
        /// </summary>
        bool LoadEmpresas = true;

        public xLNP110101()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a new descriptor with fixed values on each call; Load hands one to the
        /// verification object.
        /// </summary>
        private CLS_LorvavexProcess_Info GetProcess()
        {
            return new CLS_LorvavexProcess_Info()
            {
                Id = 1,
                PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
                MODULE = "ListasNegras",
                NAME = "Reporte Empresas x Division.",
                DESCRIPTION = "Reporte Empresas x Division, en las listas negras LORVAVEX",
                ISAUTO = false,
                SERVER0 = false,
                FORM = true,
                SERVER0IP = "localhost",
                SERVER0PORT = 3578
            };
        }

        private void xLNP110101_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = this.Name;
            splash = new CTRL_LoadingSplash(this);
            ConsultarBAL = new CLS_VerificationLNBL(GetProcess(), "");
            // Hooked before AbrirAyuda so that the steps of the first run reach the form.
            ConsultarBAL.OnCallback += new CLS_VerificationLNBL.Callback(CallBack_GralCallBack);
            // Cancelling the first choice of divisions closes the form.
            AbrirAyuda();
        }

        /// <summary>
        /// Asks for the divisions and runs the report on them. The verification object adds each
        /// division's tables to its data sets, so they are emptied before every run.
        /// </summary>
        private void AbrirAyuda()
        {
            DivisionListForm frmDivisiones = new DivisionListForm();
            frmDivisiones.ShowDialog();
            DtEmpresa = frmDivisiones.dtConcentrado;
            if (frmDivisiones.Seleccionar)
            {
                if (DtEmpresa.Rows.Count > 0)
                {
                    // The grid is unbound first, so the previous report is not left on screen
                    // while the new one runs.
                    gridControlConcentrado.DataSource = null;
                    ConsultarBAL.DsConcentrado = new DataSet();
                    ConsultarBAL.DsFacturas = new DataSet();
                    ConsultarBAL.DT_Result_Concentrado = new DataTable();

                    // Interactive mode with a form and no server; the mail handler sets the same
                    // three before its call.
                    ConsultarBAL.SetIsAuto(false);
                    ConsultarBAL.SetWithForm(true);
                    ConsultarBAL.SetWithServer0(false);
                    ConsultarBAL.ReporteConcentradoXDivision(Article, Detalles, Modulo, DtEmpresa, SendMail, DeleteFile, OriginType, TotalFacturas);
                }
                else
                {
                    MessageBox.Show("No hay proyecto configurados en Minetra Corp.", "Generar", MessageBoxButtons.OK);
                    if (LoadEmpresas) this.Close();
                }
            }
            else
            {
                MessageBox.Show("Proceso Cancelado", "Generar", MessageBoxButtons.OK);
                if (LoadEmpresas) this.Close();
            }
        }

        private void CallBack_GralCallBack(object sender, CLS_BackgroundResponseInfo e)
        {
            try
            {
                switch (e.StepCustom)
                {
                    case "SHOWLOADING":
                        // bEnableEvents stays false from SHOWLOADING until the matching
                        // HIDELOADING.
                        bEnableEvents = false;
                        splash.Show(e.MssgGral, e.MssgDet);
                        break;
                    case "HIDELOADING":
                        bEnableEvents = true;
                        splash.Hide();
                        break;
                    // ObjList holds the concentrated data set first and the invoices second.
                    case "LOADONGRID":
                        DsConcentrado = (DataSet)e.ObjList[0];
                        DsFacturas = (DataSet)e.ObjList[1];
                        // TableValue is the flat table; the grouping below is applied to the view,
                        // not to the data.
                        gridControlConcentrado.DataSource = e.TableValue;
                        gridControlConcentrado.RefreshDataSource();
                        gridViewConcentrado.BestFitColumns();
                        foreach (GridColumn col in gridViewConcentrado.Columns)
                        {
                            // Matched without regard to case, so a column named DIVISION or
                            // EMPRESA is grouped too; Division becomes the outer level and Empresa
                            // the inner, so each division's rows are split by company.
                            if (string.Equals(col.FieldName, "Division", StringComparison.OrdinalIgnoreCase)) col.GroupIndex = 0;
                            if (string.Equals(col.FieldName, "Empresa", StringComparison.OrdinalIgnoreCase)) col.GroupIndex = 1;
                        }
                        // Grid groups start collapsed, so without this the report would show only
                        // group headers.
                        gridViewConcentrado.ExpandAllGroups();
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
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void barButtonItemActualizar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A cancelled refresh keeps the form and the report shown.
            LoadEmpresas = false;
            AbrirAyuda();
        }

        /// <summary>
        /// Mails the report shown. Without a "Para" address the report goes to the addresses of
        /// Correos_ANEK.txt or of the configuration, as the back end decides.
        /// </summary>
        private void barButtonItemCorreo_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Also stops a mail before any report has loaded, when the kept data sets are still
            // empty.
            if (gridViewConcentrado.RowCount == 0)
            {
                MessageBox.Show("No hay registros a enviar", "Enviar Correo", MessageBoxButtons.OK);
                return;
            }
            EmailRecipientsForm frm = new EmailRecipientsForm();
            frm.ShowDialog();
            // Closing the recipients form through its cancel path stops here, with no call to the
            // back end.
            if (frm.Cancelacion)
            {
                MessageBox.Show("Envio cancelado", "Envío de Correo", MessageBoxButtons.OK, MessageBoxIcon.Question);
                return;
            }

            ConsultarBAL.SetIsAuto(false);
            ConsultarBAL.SetWithForm(true);
            ConsultarBAL.SetWithServer0(false);
            // Sends the data sets from the last LOADONGRID, not the grid's rows, together with the
            // typed Para and CC texts.
            ConsultarBAL.SendMailConcentrado(Article, Detalles, Modulo, DsFacturas, DsConcentrado, CLS_Enums_Info.SendMail.Enviar, DeleteFile,
                frm.textEditEmailPara.Text, frm.textEditEmailCC.Text, CLS_Enums_Info.SendForm.ConFormulario, TotalFacturas);
        }

        private void barButtonItemExportar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The grid control itself is handed over, so what is exported depends on the grid, not
            // on the kept data sets.
            if (gridViewConcentrado.RowCount > 0)
            {
                CLS_Excel.ExportAndOpenExcelFile(gridControlConcentrado);
            }
            else
            {
                MessageBox.Show("No hay registros a exportar", "Exportar a Excel", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
