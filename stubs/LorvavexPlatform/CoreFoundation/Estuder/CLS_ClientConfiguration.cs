// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer): the
// client configuration, the single row of dbCONFIGURACION_CLIENTE in the settings database.
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    public class CLS_ClientConfiguration
    {
        /// <summary>The stored settings; all members empty when nothing is configured.</summary>
        public CLS_EstuderConfigurationInfo GetConfig()
        {
            DataRow row = Db.Row(Db.Estuder, "SELECT TOP 1 * FROM dbCONFIGURACION_CLIENTE");
            if (row == null) return new CLS_EstuderConfigurationInfo();
            return new CLS_EstuderConfigurationInfo
            {
                ClientName = Db.Get<string>(row, "NOMBRE_CLIENTE"),
                AdministratorEmail = Db.Get<string>(row, "EMAIL_ADMINISTRADOR"),
                SmtpServer = Db.Get<string>(row, "SMTP_SERVIDOR"),
                SmtpPort = Db.Get<int>(row, "SMTP_PUERTO"),
                SmtpLogin = Db.Get<string>(row, "SMTP_USUARIO"),
                SmtpPass = Db.Get<string>(row, "SMTP_PASSWORD"),
                SmtpSSL = Db.Get<bool>(row, "SMTP_SSL")
            };
        }

        /// <summary>Records the image the platform shows as its background.</summary>
        public void InstallBackgroundImage(string FilePath)
        {
            Db.Execute(Db.Estuder,
                "UPDATE dbCONFIGURACION_CLIENTE SET IMAGEN_FONDO = @Path; IF @@ROWCOUNT = 0 INSERT INTO dbCONFIGURACION_CLIENTE (IMAGEN_FONDO) VALUES (@Path)",
                ("@Path", FilePath));
        }
    }
}
