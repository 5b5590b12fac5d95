using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common.Classes;

namespace BlackListsNET.Forms.Reportes
{
    /// <summary>
    /// The invoices behind one RFC of the concentrated report (xLNP180010 hands them in DtPrin,
    /// already filtered by RFC, origin and module), shown in a grid that can be exported.
    /// </summary>
    public partial class xLNP190010 : eBookGeneralRibbonForm
    {
        public DataTable DtPrin { get; set; }

        public xLNP190010()
        {
            InitializeComponent();
        }

        private void xLNP190010_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = this.Name;
            gridControlFacturas.DataSource = DtPrin;
            gridControlFacturas.RefreshDataSource();
            gridViewFacturas.BestFitColumns();
        }

        private void barButtonItemExportar_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (gridViewFacturas.RowCount > 0)
            {
                CLS_Excel.ExportAndOpenExcelFile(gridControlFacturas);
            }
            else
            {
                MessageBox.Show("No hay registros a exportar", "Exportar a Excel", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
