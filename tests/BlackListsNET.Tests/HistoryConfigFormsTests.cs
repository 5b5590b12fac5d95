/*
 * Drives WinForms forms and background processes with no database behind them. CloseMessageBoxes
 * runs a timer that shuts the message boxes raised by the failing reads, so a test is not left
 * waiting on one. The wizard test writes a Projects.sys beside the test binaries and clicks
 * through the pages, checking Configuracion. The permission and history-download tests call
 * methods by reflection and collect the OnCallback steps to check their SHOWERROR and SHOWMSSG
 * entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BlackListsNET.Forms;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.WinForms.Common;
using Xunit;

namespace BlackListsNET.Tests
{
    /// <summary>
    /// The configuration wizard (BLAK), the invoice XML view (VERXML*) and the recipients of the
    /// concentrated report (BLAV). No database runs: the reads the forms start with fail, and the
    /// message boxes that report it are closed.
    /// </summary>
    [Collection("GLOBAL.CONFIG")]
    public class HistoryConfigFormsTests
    {
        /// <summary>
        /// Searches child controls at every depth. Single throws when no control, or more than one,
        /// has the name, so a renamed or duplicated control fails the test.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, which a modal message box keeps pumping.
        /// Every 100 ms it closes any open form whose type name contains "MessageBox". The caller
        /// disposes it with using to stop it.
        /// </summary>
        private static Timer CloseMessageBoxes()
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // ToList copies the matches first, since closing a box changes
                // Application.OpenForms while it is being enumerated.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                    box.Close();
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void Wizard_GoesOnWithBothFolders_AndGathersFoldersAndProjectForSaving()
        {
            string projects = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Projects.sys");
            // Gives the project combo a single entry, Id 5 "Empresa Sur", which the test picks
            // later. The finally block removes the file even when an assert fails.
            File.WriteAllText(projects, "<Projects><CLS_ProjectInfo><Id>5</Id><ConfigurationName>Empresa Sur</ConfigurationName></CLS_ProjectInfo></Projects>");
            try
            {
                using (CloseMessageBoxes())
                using (var wizard = new xLNP090101())
                {
                    // These preset values must survive passing the project page without a choice.
                    // They are checked after the two further clicks.
                    wizard.Configuracion.IdProject = 7;
                    wizard.Configuracion.Proyecto = "Empresa Norte";
                    wizard.Show();
                    var siguiente = Find<Button>(wizard, "simpleButtonSiguiente");
                    // The first click leaves the opening page. Siguiente then stays disabled until
                    // both folder boxes hold text.
                    siguiente.PerformClick();
                    Assert.False(siguiente.Enabled);
                    // The spaces around the path check that the saved folder is trimmed to
                    // "/srv/bl/XML".
                    Find<TextBox>(wizard, "textEditXML").Text = " /srv/bl/XML ";
                    Assert.False(siguiente.Enabled);
                    Find<TextBox>(wizard, "textEditCSV").Text = "/srv/bl/CSV";
                    Assert.True(siguiente.Enabled);

                    siguiente.PerformClick();
                    siguiente.PerformClick();
                    Assert.Equal(7, wizard.Configuracion.IdProject);
                    Assert.Equal("Empresa Norte", wizard.Configuracion.Proyecto);

                    // Going back and choosing "Empresa Sur" replaces the preset 7 and "Empresa
                    // Norte" with 5 and the name read from Projects.sys.
                    Find<Button>(wizard, "simpleButtonAnterior").PerformClick();
                    var proyecto = Find<ComboBox>(wizard, "comboBoxEditProyecto");
                    proyecto.SelectedIndex = proyecto.FindStringExact("Empresa Sur");
                    siguiente.PerformClick();

                    Assert.True(Find<Button>(wizard, "simpleButtonFinalizar").Enabled);
                    Assert.Equal("/srv/bl/XML", wizard.Configuracion.DirDescargaXML);
                    Assert.Equal("/srv/bl/CSV", wizard.Configuracion.DirDescargaCSV);
                    Assert.Equal(5, wizard.Configuracion.IdProject);
                    Assert.Equal("Empresa Sur", wizard.Configuracion.Proyecto);
                }
            }
            finally
            {
                File.Delete(projects);
            }
        }

        /// <summary>
        /// The second case is cut-off XML, which the memo shows unchanged on one line. Well-formed
        /// XML is reindented with two spaces per level.
        /// </summary>
        [Theory]
        [InlineData("<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\"><cfdi:Emisor Rfc=\"AAA010101AAA\"/></cfdi:Comprobante>",
            new[] { "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\">", "  <cfdi:Emisor Rfc=\"AAA010101AAA\" />", "</cfdi:Comprobante>" })]
        [InlineData("<cfdi:Comprobante", new[] { "<cfdi:Comprobante" })]
        public void VerXml_ShowsTheInvoiceAndItsXml(string xml, string[] lines)
        {
            var result = new CLS_ResultInfo { UUID = "6F1D3A2B-1111-4C2D-9E8F-0123456789AB", RFC = "AAA010101AAA", RFCEmisor = "AAA010101AAA", RFCReceptor = "BBB020202BBB", Total = 11600.5, XML = xml };
            using (var form = new xLNP050101 { ResulXML = result })
            {
                form.Show();
                Assert.Equal(result.UUID, Find<TextBox>(form, "textEditUUID").Text);
                Assert.Equal("BBB020202BBB", Find<TextBox>(form, "textEditRFCReceptor").Text);
                // N2 uses the current culture, so the expected text is formatted the same way
                // instead of being written out.
                Assert.Equal(11600.5.ToString("N2"), Find<TextBox>(form, "textEditTotal").Text);
                Assert.Equal(lines, Find<TextBox>(form, "memoEditXML").Lines);
            }
        }

        [Theory]
        [InlineData("GetGroupsLN", "GetGroupLN:")]
        [InlineData("GetUsersLN", "GetUsersLN:")]
        [InlineData("GetJobLN", "GetJobsLN:")]
        public void Permisos_ChoicesWithoutCorporateSettings_AreReportedToTheForm(string method, string error)
        {
            // Set only when no earlier test did. The empty system connection string leaves no
            // database to read the corporate settings from.
            if (GLOBAL.CONFIG == null)
                GLOBAL.CONFIG = new CLS_Config99("Lorvavex", AppDomain.CurrentDomain.BaseDirectory) { SystemConnectionString = "" };
            var permisos = new CLS_PermisosBL(new CLS_LorvavexProcess_Info { FORM = true }, "");
            var steps = new List<LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo>();
            permisos.OnCallback += (s, e) => steps.Add(e);

            // Each choice is a public parameterless method picked by name. The prefixes in the
            // data differ from some method names; for example, GetJobLN reports "GetJobsLN:".
            typeof(CLS_PermisosBL).GetMethod(method, Type.EmptyTypes).Invoke(permisos, null);

            var shown = steps.Single(e => e.StepCustom == "SHOWERROR").MssgGral;
            Assert.StartsWith(error, shown);
            Assert.Contains("MinetraCorp", shown);
        }

        /// <summary>
        /// The DOF and notifications history forms keep one process for all their downloads: after
        /// a failed download, one that succeeds reports that it finished, not the earlier error.
        /// </summary>
        [Theory]
        [InlineData(typeof(CLS_VerificationDOFBL))]
        [InlineData(typeof(CLS_VerificationNotificationsBL))]
        public void HistoryDownloads_AfterAFailedOne_ReportTheirOwnResult(Type type)
        {
            GLOBAL.CONFIG = new CLS_Config99("Lorvavex", AppDomain.CurrentDomain.BaseDirectory) { SystemConnectionString = "" };
            object process = Activator.CreateInstance(type, new CLS_LorvavexProcess_Info { FORM = true }, "");
            var steps = new List<CLS_BackgroundResponseInfo>();
            Action<object, CLS_BackgroundResponseInfo> record = (s, e) => steps.Add(e);
            var onCallback = type.GetEvent("OnCallback");
            // The event's handler type is known only at run time, so the Action's target and
            // method are rebound into a delegate of that type.
            onCallback.AddEventHandler(process, Delegate.CreateDelegate(onCallback.EventHandlerType, record.Target, record.Method));
            var download = type.GetMethod("DownLoadURLs", new[] { typeof(GridCheckBoxRowSelector), typeof(string) });

            // A null row selector makes this first download fail and report a "DownLoadURLs:"
            // error.
            download.Invoke(process, new object[] { null, TempFolder.Create() });
            Assert.StartsWith("DownLoadURLs:", steps.Single(e => e.StepCustom == "SHOWERROR").MssgGral);
            // Cleared so the second download is judged only by its own steps.
            steps.Clear();
            // An empty selector over a new GridView should run to the end. The asserts check that
            // the same process object reports success and carries no SHOWERROR from the first run.
            download.Invoke(process, new object[] { new GridCheckBoxRowSelector(new GridView()), TempFolder.Create() });

            Assert.DoesNotContain(steps, e => e.StepCustom == "SHOWERROR");
            Assert.Equal("Proceso finalizado correctamente", steps.Single(e => e.StepCustom == "SHOWMSSG").MssgGral);
        }
    }
}
