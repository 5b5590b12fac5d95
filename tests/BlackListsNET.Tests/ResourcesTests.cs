using System.IO;
using System.Windows.Forms;
using BlackListsNETCore;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
using LORVAVEX.PROCNASA.BusinessLayer;
using Xunit;

namespace BlackListsNET.Tests
{
    /// <summary>The core's text resources and the settings file ParametrosBlackListsNET.xml.</summary>
    public class ResourcesTests
    {
        /// <summary>
        /// Each resource loads by the name its caller reads, and holds what the caller relies on:
        /// the object it installs (the DALs turn CREATE into ALTER and test existence by that name)
        /// or the placeholders the caller replaces.
        /// </summary>
        [Theory]
        [InlineData("SP_BL_InsertBookA69", "CREATE PROCEDURE [dbo].[SP_BL_InsertBookA69]", "@RFCARTICULO69", "@WS_A")]
        [InlineData("SP_BL_InsertBookA69B", "CREATE PROCEDURE [dbo].[SP_BL_InsertBookA69B]", "@RFCARTICULO69", "@WS_A")]
        [InlineData("SP_BL_InsertBookDOF69B", "CREATE PROCEDURE [dbo].[SP_BL_InsertBookDOFA69B]", "@RFCDOF69B", "@WS_A")]
        [InlineData("SP_BL_InsertBookNOTA69B", "CREATE PROCEDURE [dbo].[SP_BL_InsertBookNOTA69B]", "@RFCNOTIFICACIONES69B", "@WS_A")]
        [InlineData("fn_DifferenceDateDOF", "CREATE FUNCTION [dbo].[fn_DifferenceDateDOF]")]
        [InlineData("fn_NewDateLN", "CREATE FUNCTION [dbo].[fn_NewDateLN]")]
        [InlineData("fn_FECHAFORMATEADA", "CREATE FUNCTION [dbo].[fn_FECHAFORMATEADA]")]
        [InlineData("getFormattedDateA69", "@DateValue", "END")]
        [InlineData("usp_RPT_REPORTE_GETLOADGENERALDOFA69B", "@RFCDOF69B", "@ECLIENT", "@PROVEEDOR", "@DIGARTICULO69")]
        [InlineData("GetConcentradoArticulo69by69BHeader", "@CURRENTARTICLE")]
        [InlineData("GetConcentradoArticulo69by69BDetails", "@CURRENTARTICLE")]
        [InlineData("GetConcentradoHeaderAndDetails", "@CURRENTARTICLE")]
        [InlineData("src_html_Result_DofAndNot", "@ROWDOF", "@ROWNOT", "@EMPRESA", "@USUARIO", "@FOLIODESCARGADOF", "@FOLIODESCARGANOT",
            "@FECHAINICIODOF", "@FECHAINICIONOT", "@RESULTADODOF", "@RESULTADONOT")]
        [InlineData("ProgramName", "BlackListsNET")]
        public void Resource_LoadsByCallerName(string name, params string[] expected)
        {
            string text = (string)typeof(Resources).GetProperty(name).GetValue(null);

            foreach (string part in expected)
                Assert.Contains(part, text);
        }

        /// <summary>
        /// GetParameters writes the settings beside the executable, where Program.Main has Login
        /// read them (Application.StartupPath); CLS_Config99 reads them into the connection strings.
        /// </summary>
        [Fact]
        public void SettingsFile_WrittenByGetParameters_ReadsBackIntoConnectionStrings()
        {
            string file = Path.Combine(Application.StartupPath, "ParametrosBlackListsNET.xml");
            File.Delete(file);
            new CLS_Execute().GetParameters();
            var config = new CLS_Config99("Lorvavex", Application.StartupPath);
            config.Read();
            File.Delete(file);

            Assert.Equal("BlackListsNET", config.ProjectName);
            Assert.Equal("server=localhost;uid=blacklists;pwd=;database=BlackListsSystem", config.SystemConnectionString);
            Assert.Equal("server=localhost;uid=blacklists;pwd=;database=BlackListsPass", config.PassConnectionString);
            Assert.Equal("server=localhost;uid=blacklists;pwd=;database=BlackListsEstuder", config.EstuderConnectionString);
        }
    }
}
