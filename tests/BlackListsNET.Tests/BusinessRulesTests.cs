using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using ClosedXML.Excel;
using Ionic.Zip;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using GLOBAL = LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.BusinessLayer;
using Xunit;

namespace BlackListsNET.Tests
{
    /// <summary>
    /// Rules of the business layer that need no database: the ZIP handling of the list downloads
    /// (CLS_DownloadBL), the Excel files the report and mail code writes (Funciones) and the books
    /// the table check creates (CHKBlackListsNET).
    /// </summary>
    [Collection("GLOBAL.CONFIG")]
    public class BusinessRulesTests
    {
        /// <summary>A download process with no ServerZero, its CSV folder set as the configuration would.</summary>
        private static CLS_DownloadBL Download(string folder)
        {
            GLOBAL.CONFIG = new CLS_Config99("Lorvavex", folder);
            return new CLS_DownloadBL("") { ConfigLNInfo = new CLS_ConfiguracionLNInfo { DirDescargaCSV = folder } };
        }

        /// <summary>A connection string to a local port where no SQL Server listens.</summary>
        private static string NoServer() => "server=localhost," + ExecuteTests.FreePort() + ";Connect Timeout=1;uid=u;pwd=p;database=d";

        private static string Zip(string folder, params string[] entries)
        {
            string file = Path.Combine(folder, "lista.zip");
            using (var zip = new ZipFile())
            {
                foreach (string entry in entries)
                    zip.AddEntry(entry, entry);
                zip.Save(file);
            }
            return file;
        }

        /// <summary>
        /// SAT download: the ZIP is extracted into &lt;DirDescargaCSV&gt;\SAT\; the 69-B list is the
        /// entry whose name has an upper-case "B", the 69 list the other one. Without such an
        /// entry, or with an entry that leaves the folder, the step fails.
        /// </summary>
        [Theory]
        [InlineData("Listado_Completo_69.csv", "Listado_Completo_69-B.csv", true)]
        [InlineData("Listado_Completo_69-B.csv", "Listado_Completo_69.csv", true)]
        [InlineData("Listado_69.csv", "Listado_69_b.csv", false)]
        [InlineData("Listado_69.csv", "../Listado_69B.csv", false)]
        public void ExtractZip_FindsThe69And69BLists(string first, string second, bool found)
        {
            string folder = TempFolder.Create();
            CLS_DownloadBL download = Download(folder);
            string csv69 = null, csv69B = null;
            bool result = false;

            download.ExtractZip(Zip(folder, first, second), ref csv69, ref csv69B, ref result);

            Assert.Equal(found, result);
            if (found)
            {
                Assert.Equal(new[] { "Listado_Completo_69.csv", "Listado_Completo_69-B.csv" },
                    new[] { File.ReadAllText(csv69), File.ReadAllText(csv69B) });
            }
            else
            {
                Assert.True(download.HasError);
                Assert.False(File.Exists(Path.Combine(folder, "Listado_69B.csv")));
            }
            Directory.Delete(folder, true);
        }

        /// <summary>DOF and notifications downloads: the lists are told apart by name, in any case.</summary>
        [Theory]
        [InlineData("DOF", "dof_69b.csv", @"\DOF\dof_69b.csv")]
        [InlineData("NOT", "Notificaciones_69B.csv", @"\NOT\Notificaciones_69B.csv")]
        public void ExtractZipDOFAndNotifications_FindsTheListOfItsOrigin(string origin, string entry, string expected)
        {
            string folder = TempFolder.Create();
            CLS_DownloadBL download = Download(folder);
            string dof = null, notifications = null;
            bool result = false;

            download.ExtractZipDOFAndNotifications(Zip(folder, entry, "Leeme.txt"), origin, ref dof, ref notifications, ref result);

            Assert.True(result);
            string found = origin == "DOF" ? dof : notifications;
            Assert.Equal(folder + expected, found);
            Assert.Equal(entry, File.ReadAllText(found));
            Directory.Delete(folder, true);
        }

        /// <summary>After a download only the new ZIP stays in the SAT folder (as DownloadZip calls it).</summary>
        [Fact]
        public void DeleteZipsExcept_KeepsOnlyTheNewDownload()
        {
            string folder = TempFolder.Create();
            Directory.CreateDirectory(Path.Combine(folder, "SAT"));
            foreach (string name in new[] { "anterior.zip", "Listado_69.csv", "nueva.zip" })
                File.WriteAllText(Path.Combine(folder, "SAT", name), name);

            Download(folder).DeleteZipsExcept(folder + "\\SAT", folder + "\\SAT\\" + "nueva.zip");

            Assert.Equal(new[] { "nueva.zip" }, Directory.GetFiles(Path.Combine(folder, "SAT")).Select(Path.GetFileName));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// An unattended SAT download (BLAB, BLAC) with no SQL Server answers a failed result that
        /// names the steps, the log that could not be opened first, instead of ending the run with
        /// an exception.
        /// </summary>
        [Fact]
        public void Download_ServerNotListening_AnswersFailedResult()
        {
            string folder = TempFolder.Create();
            CLS_DownloadBL download = Download(folder);
            GLOBAL.CONFIG.SystemConnectionString = NoServer();

            download.Start();

            Assert.StartsWith("0|false|OpenBitacora:", download.strResult);
            Assert.Contains("CloseBitacora:", download.strResult);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The forms' first loads (the SAT comparison of BLAB, the grids of the verification forms)
        /// run on a worker thread. When the web service or the database does not answer, they end
        /// by hiding the splash and showing the error, instead of leaving the splash up or
        /// throwing on the worker thread.
        /// </summary>
        [Fact]
        public void FirstLoads_ServerNotAnswering_HideTheSplashAndShowTheError()
        {
            GLOBAL.CONFIG = new CLS_Config99("Lorvavex", TempFolder.Create()) { SystemConnectionString = "" };
            var process = new LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process.CLS_LorvavexProcess_Info { FORM = true };
            var download = new CLS_DownloadBL(process, "");
            var dof = new CLS_VerificationDOFBL(process, "") { ConnectionString = NoServer() };
            var notifications = new CLS_VerificationNotificationsBL(process, "") { ConnectionString = NoServer() };
            var verification = new CLS_VerificationLNBL(process, "") { ConnectionString = NoServer() };
            var steps = new System.Collections.Generic.List<string>();
            download.OnCallback += (s, e) => steps.Add(e.StepCustom + ":" + e.MssgGral);
            dof.OnCallback += (s, e) => steps.Add(e.StepCustom);
            notifications.OnCallback += (s, e) => steps.Add(e.StepCustom);
            verification.OnCallback += (s, e) => steps.Add(e.StepCustom);

            download.GetLastResultVs();
            Assert.StartsWith("SHOWERROR:GetLastResultVs:", steps.Last());
            Assert.Contains("HIDELOADING:", steps);
            steps.Clear();
            dof.LoadDefaultValuesDOF69B(OriginType.Todos, ArticleType.DOF69B);
            notifications.LoadDefaultValuesNOT69B(OriginType.Todos, ArticleType.NOTIFICACIONES69B);
            verification.LoadDefaultValuesA69(OriginType.Todos, (int)ArticleType.Articulo69, VerificationType.Local);

            Assert.Equal(new[] { "HIDELOADING", "SHOWERROR", "HIDELOADING", "SHOWERROR", "HIDELOADING", "SHOWERROR" }, steps);
        }

        /// <summary>
        /// The DOF and notifications download logs: a failed read of a log's details is raised, so
        /// the comparison with the servers reports it instead of counting no local rows.
        /// </summary>
        [Theory]
        [InlineData(typeof(LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Bitacoras.CLS_BitacoraDOFDAL))]
        [InlineData(typeof(LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Bitacoras.CLS_BitacoraNotificacionesDAL))]
        public void LogDetails_ReadFails_RaisesTheError(Type type)
        {
            GLOBAL.CONFIG = new CLS_Config99("Lorvavex", TempFolder.Create()) { SystemConnectionString = "" };
            object dal = Activator.CreateInstance(type);
            type.GetProperty("ConnectionString").SetValue(dal, NoServer());
            type.GetField("DetailTableName").SetValue(dal, "DET");

            var error = Assert.Throws<TargetInvocationException>(() => type.GetMethod("GetDetalle").Invoke(dal, new object[] { 1 }));

            Assert.StartsWith("GetDetalle: ", error.InnerException.Message);
        }

        /// <summary>Verification mail: each result table goes as a workbook (sheet "Result") zipped on its own.</summary>
        [Fact]
        public void VerificationAttachment_IsTheResultWorkbookZipped()
        {
            string folder = TempFolder.Create();
            var results = new DataTable();
            results.Columns.Add("RFC");
            results.Columns.Add("ESTATUS");
            results.Rows.Add("AAA010101AAA", "Definitivo");
            var funciones = new Funciones();
            string xlsx = Path.Combine(folder, "SAT_20240101.xlsx");

            funciones.ExportExcelXLSX(results, xlsx);
            string zip = funciones.ComprimirXLSXFile(xlsx);

            Assert.Equal(Path.Combine(folder, "SAT_20240101.zip"), zip);
            using (var archive = ZipFile.Read(zip))
                Assert.Equal(new[] { "SAT_20240101.xlsx" }, archive.EntryFileNames);
            Assert.Equal(new[] { new[] { "RFC", "ESTATUS" }, new[] { "AAA010101AAA", "Definitivo" } }, Sheet(xlsx, "Result"));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Concentrated report with details for both modules (BLAL): one workbook per module, each
        /// sheet the flagged RFCs joined to that module's invoices, then both zipped as "Ambos".
        /// </summary>
        [Fact]
        public void ConcentratedReportWithDetails_SplitsInvoicesByModule()
        {
            string folder = TempFolder.Create();
            var concentrated = new DataSet();
            DataTable rfcs = concentrated.Tables.Add("LN69");
            rfcs.Columns.Add("RFC");
            rfcs.Columns.Add("NOMBRE");
            rfcs.Rows.Add("AAA010101AAA", "Proveedor A");
            var invoices = new DataSet();
            DataTable detail = invoices.Tables.Add("LN69");
            detail.Columns.Add("RFC_LN");
            detail.Columns.Add("UUID");
            detail.Columns.Add("MODULO");
            detail.Rows.Add("AAA010101AAA", "uuid-1", "Guardata");
            detail.Rows.Add("AAA010101AAA", "uuid-2", "AuditaNET");
            var funciones = new Funciones();

            funciones.ExportExcelDetails(concentrated, invoices, folder, "LN69_Guardata_D_1", "Guardata");
            funciones.ExportExcelDetails(concentrated, invoices, folder, "LN69_AuditaNET_D_1", "AuditaNET");
            string zip = funciones.ComprimirXLSX("LN69_Ambos_D_1.xlsx", folder);

            string[] header = { "RFC", "NOMBRE", "RFC_LN", "UUID" };
            Assert.Equal(new[] { header, new[] { "AAA010101AAA", "Proveedor A", "AAA010101AAA", "uuid-1" } },
                Sheet(Path.Combine(folder, "LN69_Guardata_D_1.xlsx"), "LN69"));
            Assert.Equal(new[] { header, new[] { "AAA010101AAA", "Proveedor A", "AAA010101AAA", "uuid-2" } },
                Sheet(Path.Combine(folder, "LN69_AuditaNET_D_1.xlsx"), "LN69"));
            using (var archive = ZipFile.Read(zip))
                Assert.Equal(new[] { "LN69_AuditaNET_D_1.xlsx", "LN69_Guardata_D_1.xlsx" }, archive.EntryFileNames.OrderBy(n => n));
            Directory.Delete(folder, true);
        }

        private static string[][] Sheet(string file, string sheet)
        {
            using (var workbook = new XLWorkbook(file))
                return workbook.Worksheet(sheet).RangeUsed().Rows()
                    .Select(row => row.Cells().Select(cell => cell.GetString()).ToArray()).ToArray();
        }

        /// <summary>
        /// Table check (BLAA): the books it creates include RFCS_Notificados_LN, which the scripts of
        /// the new-RFC mail write to.
        /// </summary>
        [Fact]
        public void TableCheck_CreatesTheNotifiedRFCsBook()
        {
            GLOBAL.CONFIG = new CLS_Config99("Lorvavex", TempFolder.Create());
            GLOBAL.gUsuario = new LORVAVEX.PROCNASA.Classes.CLS_USUARIO { Login = "USER" };

            var books = new LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.CHKBlackListsNET().GetDefaultBookStruct();

            Assert.Contains(books, book => book.Book.Name == "RFCS_Notificados_LN");
        }

        /// <summary>
        /// DOF and notifications checks: when the list query fails, the error reaches the check,
        /// which logs it, instead of an empty result that reads as "no RFC is listed".
        /// </summary>
        [Theory]
        [InlineData(typeof(CLS_VerificationDOFDAL))]
        [InlineData(typeof(CLS_VerificationNotificationsDAL))]
        public void ListCheck_QueryFails_RaisesTheError(Type type)
        {
            string folder = TempFolder.Create();
            GLOBAL.CONFIG = new CLS_Config99("Lorvavex", folder);
            string layout = Path.Combine(folder, "LN69BDOF_Local.xml");
            File.WriteAllText(layout, "<Layout><Field><FieldName>RFC</FieldName><FieldType>Texto</FieldType></Field></Layout>");
            object dal = Activator.CreateInstance(type);

            var error = Assert.Throws<TargetInvocationException>(() => type.GetMethod("ValidateListArticle69B_V2")
                .Invoke(dal, new object[] { layout, new SqlConnection(), "no es una conexion" }));

            Assert.StartsWith("ValidateListArticle69B_V2: ", error.InnerException.Message);
        }
    }
}
