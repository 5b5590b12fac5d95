// Stand-in for the maker's platform (LORVAVEX.MINETRA.WinForms): the base window of the platform's
// programs: a ribbon on top, the program's client panel below it and a status bar with the form's name.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace LORVAVEX.MINETRA.WinForms
{
    public class eBookGeneralRibbonForm : RibbonForm
    {
        private readonly IContainer generalComponents = new Container();

        public eBookGeneralRibbonForm()
        {
            RibbonControl = new RibbonControl();
            ClientPanel = new PanelControl { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None };
            FormNameBarStaticItem = new BarStaticItem();
            GeneralSmallImageCollection = new ImageCollection(generalComponents);
            RepositoryItemProgressBar1 = new RepositoryItemProgressBar();
            var statusBar = new Label { Dock = DockStyle.Bottom, Height = 22, BorderStyle = BorderStyle.Fixed3D, TextAlign = ContentAlignment.MiddleLeft };
            FormNameBarStaticItem.Changed += (s, e) => statusBar.Text = FormNameBarStaticItem.Caption;
            Controls.Add(ClientPanel);
            Controls.Add(statusBar);
            Controls.Add(RibbonControl);
            StartPosition = FormStartPosition.CenterScreen;
        }

        public RibbonControl RibbonControl { get; }

        /// <summary>The area below the ribbon where the program puts its controls.</summary>
        public PanelControl ClientPanel { get; }

        /// <summary>The status bar's caption (the programs show their form name in it).</summary>
        public BarStaticItem FormNameBarStaticItem { get; }

        public ImageCollection GeneralSmallImageCollection { get; }

        public RepositoryItemProgressBar RepositoryItemProgressBar1 { get; }

        /// <summary>Whether the form reacts to its commands; the programs clear it while a process runs.</summary>
        public bool bEnableEvents { get; set; } = true;

        protected override void Dispose(bool disposing)
        {
            if (disposing) generalComponents.Dispose();
            base.Dispose(disposing);
        }
    }
}
