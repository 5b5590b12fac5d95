/*
 * Exercises CLS_Execute without SQL Server. ExecuteOption is given a settings folder whose server
 * names a port nothing listens on, and GetResponseFromString is fed pipe-separated result strings.
 * Each check reads the returned Response's Data back into a DataSet and compares its Campo columns
 * with the fields of the string. The class belongs to the non-parallel "GLOBAL.CONFIG" collection
 * because it clears that process-wide setting. FreePort supplies the closed port and TempFolder
 * the settings folder.
 */
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BlackListsNETCore;
using LORVAVEX.PROCNASA;
using Xunit;
using Response = LORVAVEX.PROCNASA.BusinessLayer.CLS_ServerZeroClient.Response;

namespace BlackListsNET.Tests
{
    /// <summary>Serialises the tests that set the process-wide GLOBAL.CONFIG.</summary>
    [CollectionDefinition("GLOBAL.CONFIG", DisableParallelization = true)]
    public class GlobalConfigCollection { }

    /// <summary>The ServerZero host's entry point, CLS_Execute.ExecuteOption, with no SQL Server.</summary>
    [Collection("GLOBAL.CONFIG")]
    public class ExecuteTests
    {
        [Fact]
        public void ExecuteOption_ServerNotListening_AnswersConnectionFailureResponse()
        {
            string folder = TempFolder.Create();
            // Nothing listens on the port; the timeout rides along in the server value only to
            // spare the 15 s SqlClient otherwise keeps retrying.
            File.WriteAllText(Path.Combine(folder, "ParametrosBlackListsNET.xml"),
                "<ParametrosBlackListsNET><Server>localhost," + FreePort() + ";Connect Timeout=1</Server><Username>sa</Username>" +
                "<DbSystem>Libros</DbSystem><DbPass>Pass</DbPass><DbEstuder>Estuder</DbEstuder>" +
                "<ProjectName>ProyectoPrueba</ProjectName></ParametrosBlackListsNET>");
            // Cleared so that ExecuteOption does not run with a configuration that another test in
            // the collection left in place.
            GLOBAL.CONFIG = null;

            var response = (Response)new CLS_Execute().ExecuteOption("job-1", "USER PASS BLAB 0 0", folder);
            // Deleted before the asserts, so a failing assert still leaves no folder behind.
            Directory.Delete(folder, true);

            string message = "No fue posible conectarse con los datos de conexion: ProyectoPrueba";
            Assert.False(response.OK);
            Assert.Equal(message, response.Description);
            // Data is the error string "1|False|<message>|||||||" as DataSet "Result", table "Response".
            var data = new DataSet();
            data.ReadXml(new StringReader(response.Data));
            Assert.Equal("Result", data.DataSetName);
            DataRow row = data.Tables["Response"].Rows[0];
            Assert.Equal(new[] { "1", "False", message }, new[] { row["Campo1"], row["Campo2"], row["Campo3"] });
        }

        /// <summary>
        /// The status field matches only lowercase "true", so "True" gives OK false. The message
        /// field becomes Description either way.
        /// </summary>
        [Theory]
        [InlineData("15|true|OK|||||||", true, "OK")]
        [InlineData("15|True|OK|||||||", false, "OK")]
        [InlineData("15|false|Sin conexion|||||||", false, "Sin conexion")]
        public void GetResponseFromString_ReadsStatusAndMessageFields(string result, bool ok, string description)
        {
            Response response = new CLS_Execute().GetResponseFromString(result);

            Assert.Equal(ok, response.OK);
            Assert.Equal(description, response.Description);
            var data = new DataSet();
            data.ReadXml(new StringReader(response.Data));
            Assert.Equal("15", data.Tables["Response"].Rows[0]["Campo1"]);
        }

        [Fact]
        public void GetResponseFromString_FewerThanTenFields_GivesNoData()
        {
            // "15|true|OK" splits into three fields, short of ten, so even a "true" status yields
            // OK false and no Data.
            Response response = new CLS_Execute().GetResponseFromString("15|true|OK");

            Assert.False(response.OK);
            Assert.Null(response.Data);
        }

        internal static int FreePort()
        {
            // Port 0 lets the OS choose a free loopback port. Stopping the listener right after
            // leaves that port closed, so the connection attempt fails.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    internal static class TempFolder
    {
        public static string Create()
        {
            // The random name keeps each call's folder apart from the others in the temp
            // directory.
            string folder = Path.Combine(Path.GetTempPath(), "bltest_" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
