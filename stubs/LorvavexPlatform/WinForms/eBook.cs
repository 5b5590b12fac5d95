// Stand-in for the maker's platform (LORVAVEX.MINETRA.WinForms.eBOOK / .eBook and their Forms): the
// platform's document books, processes and report viewer are part of the host, not of this
// program. Their stand-ins are plain forms that show what they were asked to open; CLS_Report loads
// reports through the Crystal Reports stand-in.
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace LORVAVEX.MINETRA.WinForms.eBOOK
{
    /// <summary>Runs a book button's process (a subset view, a local program...).</summary>
    public class CLS_Process
    {
        /// <summary>
        /// The platform opens the process the button describes; the stand-in shows the button's
        /// settings and the parameters it was given.
        /// </summary>
        /// <param name="button">The button whose process is run.</param>
        public void ExecuteProcess(LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_ButtonInfo button, Hashtable parameters)
        {
            using (var form = new Form { Text = "Proceso", Size = new System.Drawing.Size(480, 420), StartPosition = FormStartPosition.CenterScreen })
            {
                var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = button, HelpVisible = false, ToolbarVisible = false };
                var list = new ListBox { Dock = DockStyle.Bottom, Height = 90 };
                if (parameters != null)
                    foreach (DictionaryEntry entry in parameters) list.Items.Add(entry.Key + " = " + entry.Value);
                form.Controls.Add(grid);
                form.Controls.Add(list);
                form.ShowDialog();
            }
        }
    }
}

namespace LORVAVEX.MINETRA.WinForms.eBOOK.Forms
{
    /// <summary>Report viewer. Crystal Reports cannot render here: it shows the report file and the data given to it.</summary>
    public class xEBR170010 : Form
    {
        private readonly Label fileLabel = new Label { Dock = DockStyle.Top, Height = 36, Padding = new Padding(6) };
        private readonly TabControl tables = new TabControl { Dock = DockStyle.Fill };
        private DataSet reportSource;

        public xEBR170010()
        {
            Text = "Reporte";
            Size = new System.Drawing.Size(760, 520);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(tables);
            Controls.Add(fileLabel);
        }

        public string RPTPath
        {
            get => fileLabel.Text;
            set => fileLabel.Text = value;
        }

        public DataSet ReportSource
        {
            get => reportSource;
            set
            {
                reportSource = value;
                tables.TabPages.Clear();
                if (value == null) return;
                foreach (DataTable table in value.Tables)
                {
                    var page = new TabPage(table.TableName);
                    page.Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = table, ReadOnly = true, AllowUserToAddRows = false });
                    tables.TabPages.Add(page);
                }
            }
        }
    }
}

namespace LORVAVEX.MINETRA.WinForms.eBook
{
    public class CLS_Report
    {
        /// <summary>Loads a report file and sets its parameters (name → value).</summary>
        public static ReportDocument LoadRPT(string rptPath, Hashtable parameters)
        {
            var report = new ReportDocument();
            report.Load(rptPath);
            if (parameters != null)
                foreach (DictionaryEntry entry in parameters) report.SetParameterValue(Convert.ToString(entry.Key), entry.Value);
            return report;
        }

        /// <summary>
        /// Shows report reportId for the documents in ids. The platform finds the report's file
        /// from its id; the stand-in's viewer shows the report and the ids it was asked for.
        /// </summary>
        /// <param name="option">The platform's print option (the callers pass 0); not used by the stand-in.</param>
        public void PerformReport(int reportId, ArrayList ids, int option)
        {
            var data = new DataSet("Reporte" + reportId);
            var table = data.Tables.Add("Documentos");
            table.Columns.Add("Id");
            if (ids != null)
                foreach (var id in ids) table.Rows.Add(Convert.ToString(id));
            using (var viewer = new eBOOK.Forms.xEBR170010 { RPTPath = "Reporte " + reportId, ReportSource = data })
                viewer.ShowDialog();
        }
    }
}

namespace LORVAVEX.MINETRA.WinForms.eBook.Forms
{
    /// <summary>The platform's book document editor: shows which book and document it was asked to open.</summary>
    public class xEBC110014 : Form
    {
        private readonly Label info = new Label { Dock = DockStyle.Fill, Padding = new Padding(12) };

        public xEBC110014()
        {
            Text = "Documento";
            Size = new System.Drawing.Size(420, 180);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(info);
        }

        public int BookId { get; set; }
        public int DocumentNumber { get; set; }
        public bool OnlyOneDocument { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            info.Text = "Libro: " + BookId + Environment.NewLine + "Documento: " + DocumentNumber
                + (OnlyOneDocument ? Environment.NewLine + "(solo este documento)" : "");
            base.OnLoad(e);
        }
    }

    /// <summary>The platform's company tracking control of an integrator configuration.</summary>
    public class CTRL_SeguimientoEmpresas : UserControl
    {
        private int id;
        private readonly Label info = new Label { Dock = DockStyle.Fill, Padding = new Padding(12) };

        public CTRL_SeguimientoEmpresas() { Controls.Add(info); }

        public int idConfigIntegrador
        {
            get => id;
            set { id = value; info.Text = "Configuración del integrador: " + value; }
        }
    }

    /// <summary>The platform's company tracking window (suppliers or clients of an integrator).</summary>
    public class xEBC860010 : Form
    {
        public xEBC860010()
        {
            Text = "Seguimiento de empresas";
            Size = new System.Drawing.Size(420, 180);
            StartPosition = FormStartPosition.CenterScreen;
            CtrL_SeguimientoEmpresas1 = new CTRL_SeguimientoEmpresas { Dock = DockStyle.Fill };
            Controls.Add(CtrL_SeguimientoEmpresas1);
        }

        public CTRL_SeguimientoEmpresas CtrL_SeguimientoEmpresas1 { get; }
    }

    /// <summary>Shows the progress list of a structure check while it runs.</summary>
    public class xFrmProgress : Form
    {
        private readonly DataTable progressTable;

        /// <param name="progressTable">The list the check fills as it goes; the window repaints at each change.</param>
        public xFrmProgress(DataTable progressTable)
        {
            this.progressTable = progressTable;
            Text = "Progreso";
            Size = new System.Drawing.Size(520, 360);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = progressTable, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill });
            progressTable.RowChanged += ProgressChanged;
        }

        private void ProgressChanged(object sender, DataRowChangeEventArgs e)
        {
            if (Visible) Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) progressTable.RowChanged -= ProgressChanged;
            base.Dispose(disposing);
        }
    }
}
