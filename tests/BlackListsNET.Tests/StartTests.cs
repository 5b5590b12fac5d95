using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BlackListsNETCore;
using LORVAVEX.PROCNASA;
using Xunit;

namespace BlackListsNET.Tests
{
    /// <summary>The start: Program.Main logs in through CLS_Execute.Login and shows its message.</summary>
    [Collection(nameof(GLOBAL))]
    public class StartTests
    {
        [Fact]
        public void LoginNamesTheProjectWhenNoServerAnswers()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "ParametrosBlackListsNET.xml"),
                "<ParametrosBlackListsNET><Server>127.0.0.1," + port + "</Server><Username>u</Username><DbSystem>S</DbSystem>" +
                "<DbPass>P</DbPass><DbEstuder>E</DbEstuder><ProjectName>Pruebas</ProjectName></ParametrosBlackListsNET>");
            var config = GLOBAL.CONFIG;
            GLOBAL.CONFIG = null;
            try
            {
                string message = new CLS_Execute().Login(new[] { "USER", "PASS", "BLAB", "0", "0" }, folder);
                Assert.Equal("No fue posible conectarse con los datos de conexion: Pruebas", message);
            }
            finally
            {
                GLOBAL.CONFIG = config;
                Directory.Delete(folder, true);
            }
        }
    }
}
