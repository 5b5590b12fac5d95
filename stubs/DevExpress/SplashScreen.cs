// Stand-in for the DevExpress WinForms splash screen manager (DevExpress.XtraSplashScreen): shows a
// wait form of the type given, with a caption and a description line, and hides it again.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraSplashScreen
{
    public class SplashScreenManager
    {
        private readonly Type formType;
        private Form form;
        private readonly Label caption = new Label { Dock = DockStyle.Top, Height = 28, Font = new Font(Control.DefaultFont, FontStyle.Bold), Text = "Espere por favor...", TextAlign = ContentAlignment.MiddleLeft };
        private readonly Label description = new Label { Dock = DockStyle.Fill, Text = "Cargando...", TextAlign = ContentAlignment.TopLeft };

        private SplashScreenManager(Type formType) { this.formType = formType; }

        /// <summary>The manager of the wait form shown now, or null when none is shown.</summary>
        public static SplashScreenManager Default { get; private set; }

        /// <summary>Shows a new wait form of type splashFormType (a Form with a parameterless constructor).</summary>
        public static void ShowForm(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened)
        {
            if (Default != null && Default.IsSplashFormVisible)
            {
                if (throwExceptionIfAlreadyOpened) throw new InvalidOperationException("A wait form is already shown.");
                return;
            }
            Default = new SplashScreenManager(splashFormType);
            Default.ShowWaitForm();
        }

        public bool IsSplashFormVisible => form != null && !form.IsDisposed && form.Visible;

        public void ShowWaitForm()
        {
            if (IsSplashFormVisible) return;
            form = (Form)Activator.CreateInstance(formType);
            form.FormBorderStyle = FormBorderStyle.FixedSingle;
            form.ControlBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.TopMost = true;
            form.ClientSize = new Size(320, 70);
            form.Padding = new Padding(12, 8, 12, 8);
            form.Controls.Add(description);
            form.Controls.Add(caption);
            form.Show();
            form.Refresh();
        }

        public void SetWaitFormCaption(string text) => Update(caption, text);

        public void SetWaitFormDescription(string text) => Update(description, text);

        public void CloseWaitForm()
        {
            if (form != null)
            {
                form.Controls.Clear();
                form.Close();
                form.Dispose();
                form = null;
            }
            if (Default == this) Default = null;
        }

        private void Update(Label label, string text)
        {
            label.Text = text;
            if (IsSplashFormVisible) form.Refresh();
        }
    }
}
