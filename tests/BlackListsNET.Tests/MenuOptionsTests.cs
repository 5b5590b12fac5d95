/*
 * Checks what CLS_MenuOptions hands each form for an option code and its parameters. The nested
 * Menu splits a command string into code and parameters and overrides performForm to keep the
 * form, so PerformOption runs without showing anything. Each theory then checks the form's type
 * and the properties set from the parameters. For missing, malformed or unknown-project
 * parameters, it checks the exception type and that no form was kept.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BlackListsNET.Classes;
using BlackListsNET.Forms;
using BlackListsNET.Forms.Reportes;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using Xunit;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;

namespace BlackListsNET.Tests
{
    /// <summary>What CLS_MenuOptions gives each form from the option's parameters.</summary>
    [Collection("GLOBAL.CONFIG")]
    public class MenuOptionsTests
    {
        /// <summary>After the login the platform's settings are loaded (some forms read them when created).</summary>
        public MenuOptionsTests()
        {
            // Keeps a configuration that another test in the collection already set, and creates
            // one only when none exists.
            GLOBAL.CONFIG = GLOBAL.CONFIG ?? new CLS_Config99("Lorvavex", AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>The menu as Program.Main sets it going after the login, keeping the form instead of showing it.</summary>
        private class Menu : CLS_MenuOptions
        {
            /// <summary>
            /// Stays null unless PerformOption reaches performForm, which the failure tests rely
            /// on.
            /// </summary>
            public Form Form;

            /// <summary>
            /// "BLAQ 0 1" passes "BLAQ" to the base and keeps ["0", "1"]; "BLAB" alone keeps
            /// nothing.
            /// </summary>
            public Menu(string command) : base(command.Split(' ')[0])
            {
                // Login leaves the list null when the option has no parameters.
                var parameters = command.Split(' ').Skip(1).ToList();
                ParameterList = parameters.Count > 0 ? parameters : null;
            }

            /// <summary>
            /// Receives the form that PerformOption built and keeps it instead of showing it.
            /// </summary>
            protected override void performForm(Form frm) => Form = frm;
        }

        private static T Open<T>(string command) where T : Form
        {
            var menu = new Menu(command);
            menu.PerformOption();
            // IsType fails when no form was kept or the form has another type, and otherwise
            // returns it typed for the caller.
            return Assert.IsType<T>(menu.Form);
        }

        /// <summary>
        /// Properties are read by name because the form type differs from case to case.
        /// </summary>
        private static object Get(Form form, string property) => form.GetType().GetProperty(property).GetValue(form);

        /// <summary>
        /// Only a second parameter of 1 sets AutoSend. A value of 2, or no parameters, leaves it
        /// false.
        /// </summary>
        [Theory]
        [InlineData("BLAB 0 1", true)]
        [InlineData("BLAB 0 2", false)]
        [InlineData("BLAB", false)]
        public void DownloadFormGetsAutoSend(string command, bool autoSend)
        {
            using (var form = Open<DownloadListsForm>(command))
                Assert.Equal(autoSend, form.AutoSend);
        }

        [Theory]
        [InlineData("BLAQ 0 1 2 1 0 1 0", typeof(xLNP020111), VerificationType.WebService, ArticleType.Articulo69B, OriginType.Clientes, true, SaveInvoiceTotals.Guardar, InvoicesModule.Guardata)]
        [InlineData("BLAR 1 0 1 0 0 0 1", typeof(BlackListVerificationForm), VerificationType.Local, ArticleType.Articulo69, OriginType.Proveedores, false, SaveInvoiceTotals.NoGuardar, InvoicesModule.AuditaNET)]
        [InlineData("BLAD 0 1 0 1 0 0 2", typeof(BlackListVerificationForm), VerificationType.WebService, ArticleType.Articulo69B, OriginType.Todos, true, SaveInvoiceTotals.NoGuardar, InvoicesModule.Ambos)]
        [InlineData("BLAQ 1", typeof(xLNP020111), VerificationType.Local, ArticleType.Articulo69, OriginType.Todos, false, SaveInvoiceTotals.NoGuardar, InvoicesModule.Ninguno)]
        [InlineData("BLAR 7 7 7 7 0 0 7", typeof(BlackListVerificationForm), VerificationType.Local, ArticleType.Articulo69, OriginType.Todos, false, SaveInvoiceTotals.NoGuardar, InvoicesModule.Ninguno)]
        public void VerificationFormsGetTheOptionParameters(string command, Type formType, VerificationType type, ArticleType article,
            OriginType origin, bool autoMail, SaveInvoiceTotals totals, InvoicesModule module)
        {
            // Built directly rather than through Open, because the expected form type comes from
            // the data.
            var menu = new Menu(command);
            menu.PerformOption();
            using (Form form = menu.Form)
            {
                Assert.IsType(formType, form);
                Assert.Equal(type, Get(form, "TipoVerificacion"));
                Assert.Equal(article, Get(form, "CurrentArticle"));
                Assert.Equal(origin, Get(form, "Origin"));
                Assert.Equal(autoMail, Get(form, "AutoMail"));
                Assert.Equal(totals, Get(form, "TotalSaves"));
                Assert.Equal(module, Get(form, "InvoiceMod"));
            }
        }

        [Theory]
        [InlineData("BLAQ 1 1")]
        [InlineData("BLAR 1 1")]
        public void SatDofOptionsVerifyTheDofAndNotificationLists(string command)
        {
            var menu = new Menu(command);
            menu.PerformOption();
            using (Form form = menu.Form)
                Assert.Equal(OriginVerification.Todos, Get(form, "OriginVer"));
        }

        /// <summary>
        /// A parameter of 1 gives Articulo69B, while 5 falls to Articulo69.
        /// </summary>
        [Theory]
        [InlineData("BLAN 1", ArticleType.Articulo69B)]
        [InlineData("BLAN 5", ArticleType.Articulo69)]
        public void LogByDivisionGetsTheArticle(string command, ArticleType article)
        {
            using (var form = Open<BitacoraByDivisionForm>(command))
                Assert.Equal(article, form.CurrentArticle);
        }

        [Theory]
        [InlineData("BLAU 1 1 0 1 2", ArticleType.Articulo69B, InvoicesModule.AuditaNET, SendMail.Enviar, DeleteFile.NoELiminar, OriginType.Clientes)]
        [InlineData("BLAU 0 0 1 0 1", ArticleType.Articulo69, InvoicesModule.Guardata, SendMail.NoEnviar, DeleteFile.Eliminar, OriginType.Proveedores)]
        [InlineData("BLAU 0 3 0 0 9", ArticleType.Articulo69, InvoicesModule.Ambos, SendMail.Enviar, DeleteFile.Eliminar, OriginType.Todos)]
        public void ConcentratedReportGetsTheOptionParameters(string command, ArticleType article, InvoicesModule module,
            SendMail mail, DeleteFile delete, OriginType origin)
        {
            using (var form = Open<xLNP180010>(command))
            {
                Assert.Equal(article, form.Article);
                Assert.Equal(module, form.Modulo);
                Assert.Equal(mail, form.SendMail);
                Assert.Equal(delete, form.DeleteFile);
                Assert.Equal(origin, form.OriginType);
            }
        }

        /// <summary>
        /// Assert.Throws needs the exact type. BLAQ and BLAR without parameters throw a plain
        /// Exception, non-numeric words throw a FormatException, and BLAU with three of its five
        /// parameters throws an ArgumentOutOfRangeException.
        /// </summary>
        [Theory]
        [InlineData("BLAQ", typeof(Exception))]
        [InlineData("BLAR", typeof(Exception))]
        [InlineData("BLAQ 0 1 0 0 doce", typeof(FormatException))]
        [InlineData("BLAB uno 1", typeof(FormatException))]
        [InlineData("BLAU 0 0 0", typeof(ArgumentOutOfRangeException))]
        public void MissingOrWrongParameterOpensNoForm(string command, Type error)
        {
            var menu = new Menu(command);
            Assert.Throws(error, () => menu.PerformOption());
            Assert.Null(menu.Form);
        }

        /// <summary>
        /// As the messages show, the ProjectId parameter is looked up in Projects.sys. An id not
        /// listed there, or an empty one, throws before any form is kept.
        /// </summary>
        [Theory]
        [InlineData("BLAQ 0 1 [ProjectId=77]", "ChangeConfig99Connection: No fue posible encontrar al proyecto [77] especificado en el Projects.sys")]
        [InlineData("BLAB [ProjectId=] 0", "ChangeConfig99Connection: ")]
        public void UnknownProjectOpensNoForm(string command, string message)
        {
            var menu = new Menu(command);
            Assert.StartsWith(message, Assert.Throws<Exception>(() => menu.PerformOption()).Message);
            Assert.Null(menu.Form);
        }
    }
}
