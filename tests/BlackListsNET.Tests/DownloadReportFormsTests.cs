/*
 * Drives private form handlers by reflection instead of by clicks. Field and Call search each
 * class from the form's own type up to object, so private members declared on base forms are found
 * too. Step hands a form a CLS_BackgroundResponseInfo, as if its back end had raised that step.
 * WithDialog polls for the modal dialog that a handler opens, so the test can fill it in and close
 * it. The tests share GLOBAL.CONFIG with the other classes of the "GLOBAL.CONFIG" collection, so
 * xUnit does not run them at the same time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BlackListsNET.Forms;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using Xunit;

namespace BlackListsNET.Tests
{
    /// <summary>
    /// The download, report and dialog forms (DOF and notifications downloads, division list,
    /// concentrated report, recipients, configuration), driven as the program joins them: their
    /// ribbon handlers and the steps their back end raises. No database is needed.
    /// </summary>
    [Collection("GLOBAL.CONFIG")]
    public class DownloadReportFormsTests
    {
        /// <summary>
        /// Used with DeclaredOnly in the helpers, so each level of the class chain is searched on
        /// its own; private members of a base class are not returned through the derived type.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test; a
        /// configuration left by an earlier test in the collection is kept.
        /// </summary>
        public DownloadReportFormsTests()
        {
            if (GLOBAL.CONFIG == null) GLOBAL.CONFIG = new CLS_Config99("BlackListsNET", ".");
        }

        /// <summary>
        /// Returns the value from the first class in the chain that declares the field, starting at
        /// the most derived one; if no class declares it, MissingFieldException is thrown.
        /// </summary>
        static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        static void Call(object o, string name, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Any | BindingFlags.DeclaredOnly);
                // With no arguments it passes two nulls, which fits (sender, e) handlers such as
                // barButtonItemSeleccionar_ItemClick; an exception inside the method reaches the
                // test wrapped in TargetInvocationException.
                if (m != null) { m.Invoke(o, args.Length == 0 ? new object[] { null, null } : args); return; }
            }
            throw new MissingMethodException(name);
        }

        /// <summary>
        /// Passes a null sender and e as the second argument, the shape of the forms' callback
        /// handlers.
        /// </summary>
        static void Step(object form, string handler, CLS_BackgroundResponseInfo e) => Call(form, handler, null, e);

        /// <summary>Runs the action; the modal dialog it opens is handed to onDialog once it shows.</summary>
        static void WithDialog(Action action, Action<Form> onDialog)
        {
            // A WinForms timer ticks on the UI thread; ShowDialog keeps processing messages while
            // action is blocked, so the tick still fires.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Picks the most recently opened form that is both modal and visible; until the
                // dialog shows, this returns null and the next tick tries again.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (dialog == null) return;
                // The timer is stopped before onDialog runs, so the dialog is handed over only
                // once, even if onDialog closes it.
                timer.Stop();
                onDialog(dialog);
            };
            timer.Start();
            // The timer is stopped even if action throws or opens no dialog, so no later tick acts
            // on another test's dialog.
            try { action(); } finally { timer.Stop(); }
        }

        [Fact]
        public void DivisionListForm_HandsTheTickedDivisionsInTheShapeTheReportsRead()
        {
            // The corporation's tree as GetEmpresas returns it: MX holds NORTE (which holds MTY) and SUR.
            var tree = new DataTable();
            // Every column is text; the root's ParentID is empty.
            foreach (string c in "ID,ParentID,LEVEL_SUM,ALIAS,CLAVE,PROJECTNAME,PROJECTID".Split(',')) tree.Columns.Add(c);
            tree.Rows.Add("1", "", "1", "MX", "01", "Corporativo", "1");
            tree.Rows.Add("2", "1", "2", "NORTE", "02", "Norte SA", "2");
            tree.Rows.Add("4", "2", "3", "MTY", "04", "Monterrey SA", "4");
            tree.Rows.Add("3", "1", "2", "SUR", "03", "Sur SA", "3");

            using (var form = new DivisionListForm())
            {
                Step(form, "CallBack_GralCallBack", new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRID", TableValue = tree });
                var view = (GridView)Field(form, "gridViewDivisiones");
                var shown = (DataTable)view.GridControl.DataSource;
                var tick = (Action<object>)Field(view, "ToggleRowChecked");
                // Rows 2 and 3 are MTY (level 3) and SUR (level 2), so one nested division and one
                // direct child of the root are ticked.
                tick(shown.DefaultView[2]);
                tick(shown.DefaultView[3]);
                Call(form, "barButtonItemSeleccionar_ItemClick");

                Assert.True(form.Seleccionar);
                Assert.Equal(new[] { "Proyecto", "IdProyect", "Division", "Origen_Division", "CLAVE" },
                    form.dtConcentrado.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                // For MTY: PROJECTNAME "Monterrey SA", id 4, its parent's alias NORTE, the alias
                // path from the root MX\NORTE\MTY, and key 04. SUR's parent is MX, so its path is
                // MX\SUR.
                Assert.Equal(new[] { "Monterrey SA|4|NORTE|MX\\NORTE\\MTY|04", "Sur SA|3|MX|MX\\SUR|03" },
                    form.dtConcentrado.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
            }
            using (var cancelled = new DivisionListForm())
            {
                Call(cancelled, "barButtonItemCancelar_ItemClick");
                Assert.False(cancelled.Seleccionar);
                Assert.Null(cancelled.dtConcentrado);
            }
        }

        [Theory]
        [InlineData("barButtonItemAceptar_ItemClick", false)]
        [InlineData("barButtonItemCancelar_ItemClick", true)]
        public void EmailRecipientsForm_LeavesTheAddressesAndWhetherTheUserCancelled(string button, bool cancelled)
        {
            using (var form = new EmailRecipientsForm())
            {
                // Both buttons must leave the typed addresses unchanged; only Cancelacion differs
                // between them.
                form.textEditEmailPara.Text = "a@localhost;b@localhost";
                form.textEditEmailCC.Text = "c@localhost";
                Call(form, button);
                Assert.Equal(cancelled, form.Cancelacion);
                Assert.Equal("a@localhost;b@localhost", form.textEditEmailPara.Text);
                Assert.Equal("c@localhost", form.textEditEmailCC.Text);
            }
        }

        [Theory]
        [InlineData(typeof(xLNP010111))]
        [InlineData(typeof(xLNP010112))]
        public void DownloadForms_ShowTheLastDownloadAgainstTheServersAndTheRecommendation(Type type)
        {
            // The table GetLastResultDOF / GetLastResultNotifications build: RESULTADO is left empty.
            var summary = new DataTable();
            // RESULTADO is typed bool; the first row leaves it out, so it holds DBNull.
            summary.Columns.Add("ATRIBUTO"); summary.Columns.Add("LORVAVEX"); summary.Columns.Add("LOCAL"); summary.Columns.Add("RESULTADO", typeof(bool));
            summary.Rows.Add("Fecha de Actualización DOF.", "2024-05-01 10:00:00", "0001-01-01 00:00:00");
            summary.Rows.Add("DOF 69B", "1234", "0", false);

            using (var form = (Form)Activator.CreateInstance(type))
            {
                Step(form, "DownloadLS_OnCallback", new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDVS", TableValue = summary });
                Step(form, "DownloadLS_OnCallback", new CLS_BackgroundResponseInfo { StepCustom = "LOADRECOMENDACION", MssgGral = "Se recomienda descargar listas del DOF ahora.", BoolValue = true });

                var view = (GridView)Field(form, "ResultGridView");
                Assert.Equal("1234", view.GetRowCellValue(1, view.Columns["LORVAVEX"]));
                Assert.Equal("0", view.GetRowCellValue(1, view.Columns["LOCAL"]));
                var label = (Control)Field(form, "RecomendacionLabelControl");
                Assert.Equal("Se recomienda descargar listas del DOF ahora.", label.Text);
                Assert.Equal(Color.DarkRed, label.ForeColor);

                // Only a RESULTADO that is false colours the row; an empty one leaves it as it is.
                Color RowColor(int row)
                {
                    // The constructor is reached through Any, which includes non-public members;
                    // the row handle is its only argument.
                    var args = (RowStyleEventArgs)Activator.CreateInstance(typeof(RowStyleEventArgs), Any, null, new object[] { row }, null);
                    Call(form, "ResultGridView_RowStyle", view, args);
                    return args.Appearance.BackColor;
                }
                // Row 0 (RESULTADO DBNull) keeps an empty BackColor; row 1 (false) is painted
                // Salmon.
                Assert.True(RowColor(0).IsEmpty);
                Assert.Equal(Color.Salmon, RowColor(1));
            }
        }

        /// <summary>Records what the concentrated report's mail is handed, instead of sending it.</summary>
        class MailRecorder : CLS_VerificationLNBL
        {
            public MailRecorder() : base("") { }
            public List<object> Args;
            public override void SendMailConcentrado(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.ConcentratedReport Detalles, CLS_Enums_Info.InvoicesModule Modulo,
                DataSet DSFact, DataSet DsConRFC, CLS_Enums_Info.SendMail SendMail, CLS_Enums_Info.DeleteFile DeleteFile, string EmailTo, string EmailCC,
                CLS_Enums_Info.SendForm SendForm, CLS_Enums_Info.TotalInvoices TotalFacturas)
            {
                // Records the data sets in the order DSFact, then DsConRFC, which the assertion
                // below matches against ObjList.
                Args = new List<object> { Article, Detalles, DSFact, DsConRFC, SendMail, EmailTo, EmailCC };
            }
        }

        [Fact]
        public void ConcentratedReport_MailsTheDataSetsOfItsReportToTheTypedAddresses()
        {
            var report = new DataTable();
            report.Columns.Add("RFC"); report.Columns.Add("Empresa"); report.Columns.Add("Division");
            report.Rows.Add("AAA010101AAA", "Norte SA", "NORTE");
            DataSet concentrado = new DataSet(), facturas = new DataSet();

            using (var form = new xLNP110101 { Article = CLS_Enums_Info.ArticleType.Articulo69B, Detalles = CLS_Enums_Info.ConcentratedReport.ConDetalles })
            {
                var recorder = new MailRecorder();
                // Replaces the form's business object so the mail call is only recorded.
                typeof(xLNP110101).GetField("ConsultarBAL", Any).SetValue(form, recorder);
                // ObjList holds concentrado and then facturas; the assertion expects facturas as
                // DSFact and concentrado as DsConRFC.
                Step(form, "CallBack_GralCallBack", new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRID", TableValue = report, ObjList = new List<object> { concentrado, facturas } });

                // The mail button opens EmailRecipientsForm modally. Accepting it with a To
                // address lets the click handler go on to the mail call.
                WithDialog(() => Call(form, "barButtonItemCorreo_ItemClick"), dialog =>
                {
                    var recipients = (EmailRecipientsForm)dialog;
                    recipients.textEditEmailPara.Text = "a@localhost";
                    Call(recipients, "barButtonItemAceptar_ItemClick");
                });

                // EmailCC is "" because nothing was typed in the CC box.
                Assert.Equal(new object[] { CLS_Enums_Info.ArticleType.Articulo69B, CLS_Enums_Info.ConcentratedReport.ConDetalles, facturas, concentrado,
                    CLS_Enums_Info.SendMail.Enviar, "a@localhost", "" }, recorder.Args);
            }
        }

        /// <summary>
        /// Each case fails one condition: an empty CSV folder, an XML folder of only a space, or a
        /// project id that is not a number.
        /// </summary>
        [Theory]
        [InlineData("", "/srv/xml", "0")]
        [InlineData("/srv/csv", " ", "0")]
        [InlineData("/srv/csv", "/srv/xml", "uno")]
        public void ConfigurationForm_DoesNotSaveWithoutBothFoldersAndANumericProject(string csv, string xml, string idProject)
        {
            using (var form = new ConfigurationForm())
            {
                ((Control)Field(form, "textEditDirDescargaCSV")).Text = csv;
                ((Control)Field(form, "textEditDirDescargaXML")).Text = xml;
                ((Control)Field(form, "textEditIdProject")).Text = idProject;
                string caption = null;
                // Keeps the caption of the first modal dialog and closes it, so the handler can
                // return.
                WithDialog(() => Call(form, "barButtonItemGuardar_ItemClick"), dialog => { caption = dialog.Text; dialog.Close(); });

                // The validation message, not the outcome of CLS_ConfiguracionLNBAL.Save ("Información").
                Assert.Equal("Configuración General", caption);
            }
        }
    }
}
