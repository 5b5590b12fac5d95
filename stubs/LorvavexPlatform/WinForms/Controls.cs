// Stand-in for the maker's platform (LORVAVEX.PROCNASA.Controls, LORVAVEX.PROCNASA.Forms.Generic,
// LORVAVEX.MINETRA.CoreFoundation): the loading panel shown over a form while a process runs, a
// small dialog to pick one value from a list, and the wait form of the splash screen manager.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace LORVAVEX.PROCNASA.Controls
{
    /// <summary>A panel centred over its form with a title, a detail line and a progress bar.</summary>
    public class CTRL_LoadingSplash : UserControl
    {
        private readonly Form owner;
        private readonly Label title = new Label { Dock = DockStyle.Top, Height = 24, Font = new Font(DefaultFont, FontStyle.Bold) };
        private readonly Label detail = new Label { Dock = DockStyle.Top, Height = 36 };
        private readonly ProgressBar progress = new ProgressBar { Dock = DockStyle.Top, Height = 18, Minimum = 0, Maximum = 100 };

        public CTRL_LoadingSplash(Form owner)
        {
            this.owner = owner;
            Size = new Size(360, 100);
            Padding = new Padding(10);
            BorderStyle = BorderStyle.FixedSingle;
            BackColor = SystemColors.Info;
            Visible = false;
            Controls.Add(progress);
            Controls.Add(detail);
            Controls.Add(title);
        }

        public void Show(string title, string detail)
        {
            this.title.Text = title;
            this.detail.Text = detail;
            progress.Value = 0;
            if (Parent != owner) owner.Controls.Add(this);
            Location = new Point(Math.Max(0, (owner.ClientSize.Width - Width) / 2), Math.Max(0, (owner.ClientSize.Height - Height) / 2));
            BringToFront();
            Show();
            Refresh();
        }

        public void SetDescription(string text)
        {
            detail.Text = text;
            Refresh();
        }

        /// <summary>Sets the bar, in percent (values outside 0-100 are taken as the nearest end).</summary>
        public void SetProgressValue(int value)
        {
            progress.Value = Math.Max(progress.Minimum, Math.Min(progress.Maximum, value));
            Refresh();
        }
    }
}

namespace LORVAVEX.PROCNASA.Forms.Generic
{
    /// <summary>A dialog that asks for one value of a list; OK closes it with DialogResult.OK.</summary>
    public class xFrmSimpleComboSelector : Form
    {
        public xFrmSimpleComboSelector()
        {
            ClientSize = new Size(360, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            InstructionsLabelControl = new LabelControl { Location = new Point(12, 12), Size = new Size(336, 20) };
            LabelControl = new LabelControl { Location = new Point(12, 50), Size = new Size(80, 20) };
            ComboBoxEdit = new ComboBoxEdit { Location = new Point(96, 47), Width = 252 };
            var ok = new Button { Text = "Aceptar", DialogResult = DialogResult.OK, Location = new Point(192, 92) };
            var cancel = new Button { Text = "Cancelar", DialogResult = DialogResult.Cancel, Location = new Point(273, 92) };
            Controls.AddRange(new Control[] { InstructionsLabelControl, LabelControl, ComboBoxEdit, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public LabelControl InstructionsLabelControl { get; }
        public LabelControl LabelControl { get; }
        public ComboBoxEdit ComboBoxEdit { get; }
    }
}

namespace LORVAVEX.MINETRA.CoreFoundation
{
    /// <summary>The wait form that SplashScreenManager shows while invoices are downloaded.</summary>
    public class WaitForm1 : Form
    {
        public WaitForm1() { Text = "Espere por favor"; }
    }
}
