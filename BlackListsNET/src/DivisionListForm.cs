/*
 * Lets the user pick companies and divisions from a grid filled by CLS_VerificationLNBL. The
 * constructor builds the row selector, the splash and the business object and subscribes to its
 * callback. Load sets the process flags and starts the load. The LOADONGRID step turns the
 * returned tree into the grid's list, and Seleccionar copies only the ticked rows into a new
 * table.
 */
using System;
using System.Data;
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
    /// Lists the companies and divisions of the corporation (CLS_VerificationLNBL.LoadEmpresasByDivision)
    /// for the user to tick. "Seleccionar" leaves the ticked rows in dtConcentrado, with the
    /// columns the division reports read (Proyecto, IdProyect, Division, Origen_Division, CLAVE),
    /// and sets Seleccionar; closing any other way leaves Seleccionar false and dtConcentrado null.
    /// </summary>
    public partial class DivisionListForm : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        public DataTable dtConcentrado { get; private set; }
        public bool Seleccionar { get; private set; }

        CLS_VerificationLNBL ConsultarBAL;
        GridCheckBoxRowSelector TempGridCheckMarkSelection;
        CTRL_LoadingSplash splash;

        /// <summary>
        /// Everything is built here, before Load, so the callback is already subscribed when the
        /// load starts.
        /// </summary>
        public DivisionListForm()
        {
            InitializeComponent();
            TempGridCheckMarkSelection = new GridCheckBoxRowSelector(gridViewDivisiones);
            splash = new CTRL_LoadingSplash(this);
            ConsultarBAL = new CLS_VerificationLNBL(GetProcess(), "");
            ConsultarBAL.OnCallback += CallBack_GralCallBack;
        }

        private CLS_LorvavexProcess_Info GetProcess()
        {
            return new CLS_LorvavexProcess_Info()
            {
                Id = 1,
                PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
                MODULE = "ListasNegras",
                NAME = "Empresas x Division",
                DESCRIPTION = "Lista de empresas y divisiones del corporativo",
                ISAUTO = false,
                SERVER0 = false,
                FORM = true,
                SERVER0IP = "localhost",
                SERVER0PORT = 3578
            };
        }

        private void DivisionListForm_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = this.Name;
            // These three flags match ISAUTO, FORM and SERVER0 in GetProcess and are set before
            // the load so it runs with them.
            ConsultarBAL.SetIsAuto(false);
            ConsultarBAL.SetWithForm(true);
            ConsultarBAL.SetWithServer0(false);
            ConsultarBAL.LoadEmpresasByDivision();
        }

        private void CallBack_GralCallBack(object sender, CLS_BackgroundResponseInfo e)
        {
            try
            {
                switch (e.StepCustom)
                {
                    case "SHOWLOADING":
                        bEnableEvents = false;
                        splash.Show(e.MssgGral, e.MssgDet);
                        break;
                    case "HIDELOADING":
                        bEnableEvents = true;
                        splash.Hide();
                        break;
                    // The step carries the tree of levels and projects; the grid shows it as the
                    // list of divisions the reports walk.
                    case "LOADONGRID":
                        gridControlDivisiones.DataSource = ConsultarBAL.ListDivisions(e.TableValue);
                        gridControlDivisiones.RefreshDataSource();
                        // Column widths are fitted to the data only after it has arrived.
                        gridViewDivisiones.BestFitColumns();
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

        private void barButtonItemSeleccionar_ItemClick(object sender, ItemClickEventArgs e)
        {
            DataTable divisiones = gridControlDivisiones.DataSource as DataTable;
            // Clone copies only the columns, so the grid's own table is left untouched. With no
            // DataTable bound, the result starts as an empty table with no columns.
            dtConcentrado = divisiones == null ? new DataTable() : divisiones.Clone();
            // ImportRow copies each ticked row into the new table; ticking 2 rows out of 10 gives
            // a table of 2 rows. Ticking none still leaves an empty table with Seleccionar true.
            for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
            {
                dtConcentrado.ImportRow(((DataRowView)TempGridCheckMarkSelection.GetSelectedRow(i)).Row);
            }
            // Set before Close, so the flag is already true once the form has closed.
            Seleccionar = true;
            this.Close();
        }

        private void barButtonItemCancelar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Cancelling leaves dtConcentrado and Seleccionar as they were.
            this.Close();
        }
    }
}
