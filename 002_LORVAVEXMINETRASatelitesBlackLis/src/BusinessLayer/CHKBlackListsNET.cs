/*
 * Registers the BlackListsNET program with the host framework. It describes the program, lists the
 * book structures the program needs and, when executed, installs its database objects, reports,
 * menus, ribbon, background image and mail templates. GetDefaultBookStruct only gathers structures
 * from the business objects. ExecuteAssemblyBookStructure does the installing: it opens
 * connections and transactions through CLS_CHKConnections, runs the base installer, then runs each
 * setup step in a fixed order and commits. Menus and ribbon both use m_AssemblyName as program
 * code, and the ribbon finds menu options by caption, so verifyBlackListsNETMenu must run before
 * verifyRibbon.
 */
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Bitacoras;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Digitalizador;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Download;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
using LORVAVEX.PROCNASA.DataAccess;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using LORVAVEX.PROCNASA.Clases;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Comprobantes;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer {
    /// <summary>
    /// Plugs BlackListsNET into the framework through the CLS_AssemblyStructure overrides. It also
    /// exposes public helpers for creating menu items and options that return an existing entry's
    /// Id when one with the same caption is already in the list they are given.
    /// </summary>
    public class CHKBlackListsNET : CLS_AssemblyStructure
    {
        #region Default Values

        //Data Base Values
        public const string m_AssemblyName = "BlackListsNET";
        private const string m_AssemblyDescription = "";

        /// <summary>
        /// Passed as the assembly path of every "EXE" menu option built in verifyBlackListsNETMenu.
        /// Each option then differs only in caption, icon and parameter string.
        /// </summary>
        private const string m_DefaultBlackListsExe = "BlackListsNET.exe";

        #endregion

        public CHKBlackListsNET() { }

        #region

        /// <summary>
        /// Reads the name from the resource ProgramName rather than returning m_AssemblyName. The
        /// displayed name can therefore differ from the program code used to key books and menus.
        /// </summary>
        public override string GetAssemblyName() {
            return LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties.Resources.ProgramName;
        }

        public override string GetAssemblyDescription() {
            return LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties.Resources.ProgramDescription;
        }

        /// <summary>
        /// Returns the resource image ln_icono as the program icon.
        /// </summary>
        public override Image GetAssemblyIcon() {
            return LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties.Resources.ln_icono;
        }

        /// <summary>
        /// No URL is provided; callers get an empty string, not null.
        /// </summary>
        public override string GetAssemblyUrl() {
            return "";
        }

        /// <summary>
        /// Builds the list in call order, one Add per structure, for 23 entries in all; the
        /// download object contributes two of them. Nothing is installed here. Each business object
        /// only reports its structure for the program code m_AssemblyName.
        /// </summary>
        public override List<CLS_BookStructure> GetDefaultBookStruct() {

            List<CLS_BookStructure> BookStructures = new List<CLS_BookStructure>();

            CLS_DowloadBAL Downloading = new CLS_DowloadBAL();
            // CHK is set to true before the structure is requested on the download, article 69 and
            // 69B, notification, DOF and both RFC objects. The remaining objects are used without
            // setting it, so keep this flag when adding or moving one of those seven.
            Downloading.CHK = true;
            // The download object is asked for two separate structures, one for 69 and one for
            // 69B, each with an empty second argument.
            BookStructures.Add(Downloading.GetBookStructure69(m_AssemblyName, ""));
            BookStructures.Add(Downloading.GetBookStructure69B(m_AssemblyName, ""));

            CLS_ConfiguracionLNBAL BitacoraLN = new CLS_ConfiguracionLNBAL();
            BookStructures.Add(BitacoraLN.GetBookStructure(m_AssemblyName));

            CLS_BitacoraControl_LN_BAL CLS_BitacoraEx = new CLS_BitacoraControl_LN_BAL();
            BookStructures.Add(CLS_BitacoraEx.GetBookStructure(m_AssemblyName));

            CLS_Articulo69BAL CLS_Articulo69BAL = new CLS_Articulo69BAL();
            CLS_Articulo69BAL.CHK = true;
            BookStructures.Add(CLS_Articulo69BAL.GetBookStructure(m_AssemblyName));


            CLS_Articulo69B_BAL CLS_Articulo69B_BAL = new CLS_Articulo69B_BAL();
            CLS_Articulo69B_BAL.CHK = true;
            BookStructures.Add(CLS_Articulo69B_BAL.GetBookStructure(m_AssemblyName));

            CLS_HistorialVerificacionArticulo69BAL CLS_HistorialVerificacionArticulo69BAL = new CLS_HistorialVerificacionArticulo69BAL();
            BookStructures.Add(CLS_HistorialVerificacionArticulo69BAL.GetBookStructure(m_AssemblyName));

            CLS_EstatusInvestigacionBAL EstatusInvestigacionBAL = new CLS_EstatusInvestigacionBAL();
            BookStructures.Add(EstatusInvestigacionBAL.GetBookStructure(m_AssemblyName));
            

            CLS_CompaniaBAL CLS_CompaniaBAL = new CLS_CompaniaBAL();
            // Company, client and supplier books come from the framework's general business
            // objects rather than from this program's own layers. They are still registered under
            // this program code.
            BookStructures.Add(CLS_CompaniaBAL.GetCompanyInfoBookStructure(m_AssemblyName));

            Client Client = new Client();
            BookStructures.Add(Client.GetClientsBookStructure(m_AssemblyName));//Libro Clientes

            CLS_SupplierBAL Supplier = new CLS_SupplierBAL();
            BookStructures.Add(Supplier.GetBookStructure(m_AssemblyName));//Libro Proveedores

            CLS_Digitalizador_BAL CLS_Digitalizador_BAL = new CLS_Digitalizador_BAL();
            BookStructures.Add(CLS_Digitalizador_BAL.GetBookStructure(m_AssemblyName));


            CLS_LN69BNOTIFICACIONESBAL CLS_LN69BNOTIFICACIONESBAL = new CLS_LN69BNOTIFICACIONESBAL();
            CLS_LN69BNOTIFICACIONESBAL.CHK = true;
            BookStructures.Add(CLS_LN69BNOTIFICACIONESBAL.GetBookStructure(m_AssemblyName, ""));

            CLS_LN69BDOFBAL CLS_LN69BDOFBAL = new CLS_LN69BDOFBAL();
            CLS_LN69BDOFBAL.CHK = true;
            BookStructures.Add(CLS_LN69BDOFBAL.GetBookStructure(m_AssemblyName, ""));

            CLS_BitacoraDOFBAL CLS_BitacoraDOFBAL = new CLS_BitacoraDOFBAL();
            BookStructures.Add(CLS_BitacoraDOFBAL.GetBookStructure(m_AssemblyName));

            CLS_BitacoraNotificacionesBAL CLS_BitacoraNotificacionesBAL = new CLS_BitacoraNotificacionesBAL();
            BookStructures.Add(CLS_BitacoraNotificacionesBAL.GetBookStructure(m_AssemblyName));

            CLS_RFCDOF69BBAL BusinessLayer = new CLS_RFCDOF69BBAL();
            BusinessLayer.CHK = true;
            BookStructures.Add(BusinessLayer.GetBookStructure(m_AssemblyName));

            CLS_RFCNotificaciones69BBAL CLS_RFCNotificaciones69BBAL = new CLS_RFCNotificaciones69BBAL();
            CLS_RFCNotificaciones69BBAL.CHK = true;
            BookStructures.Add(CLS_RFCNotificaciones69BBAL.GetBookStructure(m_AssemblyName));

            CLS_EnviosConcentradoBAL CLS_EnviosConcentradoBAL = new CLS_EnviosConcentradoBAL();
            BookStructures.Add(CLS_EnviosConcentradoBAL.GetBookStructure(m_AssemblyName));

            CLS_BitacoraResumenLNBAL CLS_BitacoraResumenLNBAL = new CLS_BitacoraResumenLNBAL();
            BookStructures.Add(CLS_BitacoraResumenLNBAL.GetBookStructure(m_AssemblyName));

            CLS_ResumenGenLNBAL CLS_ResumenGenLNBAL = new CLS_ResumenGenLNBAL();
            BookStructures.Add(CLS_ResumenGenLNBAL.GetBookStructure(m_AssemblyName));

            CLS_FechasBAL CLS_FechasBAL = new CLS_FechasBAL();
            BookStructures.Add(CLS_FechasBAL.GetBookStructure(m_AssemblyName));

            CLS_RFCS_NotificadosBAL CLS_RFCS_NotificadosBAL = new CLS_RFCS_NotificadosBAL();
            BookStructures.Add(CLS_RFCS_NotificadosBAL.GetBookStructure(m_AssemblyName));

            return BookStructures;
        }


        /// <summary>
        /// Installs the program inside one set of connections and transactions. The base
        /// installer's result is kept in x and returned after every later step and the commit
        /// succeed. Order matters: the base call comes first, menus come before the ribbon that
        /// references their captions, and the article objects created for AlaterBook69/69B are
        /// reused for the type updates at the end.
        /// </summary>
        public override int ExecuteAssemblyBookStructure() {

            CLS_CHKConnections CHKConnections = new CLS_CHKConnections();
            try {
                // Connections must be started before the property check below, which inspects what
                // this call left on the object.
                CHKConnections.StartConnectionsAndTransactions();

                // Setup runs only if at least one public property of the connections object is
                // non-null. If every property is null, or the type has none (All is true on an
                // empty sequence), the body is skipped and 0 is returned. Neither CloseWithCommit
                // nor CloseWithRollBack is called on that path.
                if (!CHKConnections.GetType().GetProperties().All(p => p.GetValue(CHKConnections) == null)) {
                    // Runs the framework's own installation first, presumably for the structures
                    // from GetDefaultBookStruct. Its return value becomes this method's result on
                    // success.
                    int x = base.ExecuteAssemblyBookStructure();

                    // Creates or fetches the default integrador for suppliers and clients before
                    // the book alterations and procedures below.
                    verifyDefaultIntegrador();

                    this.Reportes();
                    this.Funciones();
                    this.verifyBlackListsNETMenu();
                    this.verifyRibbon();

                    // The boolean result is ignored here; InstallBackgroundImage returns true
                    // whenever it does not throw.
                    this.InstallBackgroundImage();

                    CLS_Articulo69BAL CLS_Articulo69BAL = new CLS_Articulo69BAL();
                    // The same instances are used again for UpdateTypeA69 and UpdateTypeA69B after
                    // the mail templates are created.
                    CLS_Articulo69BAL.AlaterBook69();

                    CLS_Articulo69B_BAL CLS_Articulo69B_BAL = new CLS_Articulo69B_BAL();
                    CLS_Articulo69B_BAL.AlaterBook69B();

                    CLS_HistorialVerificacionArticulo69BAL CLS_HistorialVerificacionArticulo69BAL = new CLS_HistorialVerificacionArticulo69BAL();
                    CLS_HistorialVerificacionArticulo69BAL.AlaterBookHistorial();

                    CLS_EstatusInvestigacionBAL EstatusInvestigacionBAL = new CLS_EstatusInvestigacionBAL();
                    EstatusInvestigacionBAL.InstallDefaultValues();

                    // Stored procedures and temporary-table procedures are installed after the
                    // book alterations above. Subset follows immediately after.
                    ProceduresDefault();
                    Subset();

                    CLS_ConfiguracionLNBAL ConfiguracionLNBAL = new CLS_ConfiguracionLNBAL();
                    ConfiguracionLNBAL.InsertDefaultConfig();

                    CLS_Digitalizador_BAL CLS_Digitalizador_BAL = new CLS_Digitalizador_BAL();
                    CLS_Digitalizador_BAL.AlterBook();

                    CreateTemplateMail();
                    CLS_Articulo69BAL.UpdateTypeA69();
                    CLS_Articulo69B_BAL.UpdateTypeA69B();
                    // The commit is reached only if every step above succeeded. Any exception
                    // skips it and lands in the catch block.
                    CHKConnections.CloseWithCommit();
                    return x;
                }

            }
            catch (Exception ex) {
                // A rollback is attempted only when the static SqlHelper.CHKConnections is
                // non-null. A new Exception is then thrown carrying only the original message
                // prefixed with "ExecuteAssemblyBookStructure: ", so the caller sees neither the
                // original exception type nor its stack trace.
                if (SqlHelper.CHKConnections != null) CHKConnections.CloseWithRollBack();
                throw new Exception(string.Format("ExecuteAssemblyBookStructure: {0}", ex.Message));
            }

            return 0;
        }

        /// <summary>
        /// Registers a verification button for the default supplier integrador and for the default
        /// client integrador. The Id passed to addButonIntegrador comes from a second call to
        /// GetOrCreateDefaultIntegrador on the same object, after a first call whose result is
        /// discarded.
        /// </summary>
        void verifyDefaultIntegrador()
        {
            CLS_VerificationBAL CLS_VerificationBAL = new CLS_VerificationBAL();

            CLS_SupplierBAL workingCompany = new CLS_SupplierBAL();
            workingCompany.GetOrCreateDefaultIntegrador();
            CLS_VerificationBAL.addButonIntegrador(workingCompany.GetOrCreateDefaultIntegrador().Id);

            Client workingClient = new Client();
            workingClient.GetOrCreateDefaultIntegrador();
            CLS_VerificationBAL.addButonIntegrador(workingClient.GetOrCreateDefaultIntegrador().Id);
        }

        /// <summary>
        /// Checks default stored procedures for article 69, 69B, DOF 69B and notification 69B,
        /// passing true to each, plus both summary sets. Afterwards it creates the temporary-table
        /// procedure for each of the four main business objects. It runs inside the transaction
        /// opened by ExecuteAssemblyBookStructure.
        /// </summary>
        public void ProceduresDefault()
        {

            CLS_Articulo69BAL workingArticulo = new CLS_Articulo69BAL();
            CLS_Articulo69B_BAL ArtBAL = new CLS_Articulo69B_BAL();
            CLS_RFCDOF69BBAL DOF = new CLS_RFCDOF69BBAL();
            CLS_RFCNotificaciones69BBAL NOT = new CLS_RFCNotificaciones69BBAL();
            CLS_ResumenGenLNBAL Resumen = new CLS_ResumenGenLNBAL();

            workingArticulo.VerifyDefaultProceduresA69(true);
            ArtBAL.VerifyDefaultProceduresA69B(true);
            DOF.VerifyDefaultProceduresDOFA69B(true);
            NOT.VerifyDefaultProceduresNOTA69B(true);
            Resumen.VerifyProceduresResumenA69B();
            Resumen.VerifyProceduresResumenA69();

            ArtBAL.CreateStoredProcedureTableTMP();
            DOF.CreateStoredProcedureTableTMP();
            NOT.CreateStoredProcedureTableTMP();
            workingArticulo.CreateStoredProcedureTableTMP();            
        }

        /// <summary>
        /// Installs three helper functions: the DOF date-difference function and two date functions
        /// from the 69B business object. These calls run before the menus and before
        /// ProceduresDefault in the installation order.
        /// </summary>
        public void Funciones()
        {
            CLS_RFCDOF69BBAL DOF = new CLS_RFCDOF69BBAL();
            CLS_Articulo69B_BAL ArtBAL = new CLS_Articulo69B_BAL();

            DOF.GetDifferenceDateDOFFunction();
            ArtBAL.GetNewDateLN();
            ArtBAL.GetFECHAFORMATEADA();

        }

        /// <summary>
        /// Gets or creates each report the program offers, 29 calls on one CLS_ReportsBAL instance.
        /// They cover verification results, acknowledgements, invoices and payments for two
        /// modules, division summaries, logs and new-RFC lists. Adding a report means adding its
        /// call here, since nothing else in this class installs reports.
        /// </summary>
        public void Reportes()
        {
            CLS_ReportsBAL CLS_ReportsBAL = new CLS_ReportsBAL();
            CLS_ReportsBAL.getOrCreateReportVerificationResultIndivisual69();
            CLS_ReportsBAL.getOrCreateReportVerificationResultGeneral69();
            CLS_ReportsBAL.getOrCreateReportVerificationResultGeneral69B();
            CLS_ReportsBAL.getOrCreateReportVerificationResultIndivisual69B();
            CLS_ReportsBAL.getOrCreateReportAcuseVerificacionArt69();
            CLS_ReportsBAL.getOrCreateReportAcuseVerificacionArt69B();
            CLS_ReportsBAL.GetOrCreateReporteFacturasAuditaNET();
            CLS_ReportsBAL.GetOrCreateReportePagosAuditaNET();
            CLS_ReportsBAL.GetOrCreateReporteFacturasGuardata();
            CLS_ReportsBAL.GetOrCreateReportePagosGuardata();
            CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69();
            CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69B();
            CLS_ReportsBAL.getOrCreateReportVerificationResultGeneralDOF69B();
            CLS_ReportsBAL.getOrCreateReportVerificationResultGeneralNOT69B();
            CLS_ReportsBAL.getOrCreateReportVerificationResultIndividualDOF69B();
            CLS_ReportsBAL.getOrCreateReportVerificationResultIndividualNOT69B();
            CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69And69BHeader();
            CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69And69BDetails();
            CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionHeaderAndDetails();
            CLS_ReportsBAL.GetOrCreateReportBitacoraVerification69And69B();
            CLS_ReportsBAL.getOrCreateReportSummaryGeneral69B();
            CLS_ReportsBAL.getOrCreateReportSummaryGeneral69();
            CLS_ReportsBAL.getOrCreateReportSummaryIndividual69B();
            CLS_ReportsBAL.getOrCreateReportSummaryIndividual69();
            CLS_ReportsBAL.getOrCreateReportNewRFCSA69();
            CLS_ReportsBAL.getOrCreateReportNewRFCSA69B();
            CLS_ReportsBAL.getOrCreateReportNewRFCSDOFA69B();
            CLS_ReportsBAL.getOrCreateReportNewRFCSNOTA69B();
            CLS_ReportsBAL.getOrCreateReportNewRFCSResumenA69B();
        }

        /// <summary>
        /// Gets or creates the mail templates for the download and verification processes of
        /// articles 69 and 69B and for the DOF and notification lists. It runs after the book
        /// alterations, just before the type updates and the commit.
        /// </summary>
        private void CreateTemplateMail() {
            CLS_Articulo69BAL CLS_Articulo69BAL = new CLS_Articulo69BAL();
            CLS_Articulo69B_BAL CLS_Articulo69B_BAL = new CLS_Articulo69B_BAL();
            CLS_RFCDOF69BBAL DOF = new CLS_RFCDOF69BBAL();
            CLS_RFCNotificaciones69BBAL NOT = new CLS_RFCNotificaciones69BBAL();

            CLS_Articulo69B_BAL.MailTemplateArt69B();
            CLS_Articulo69BAL.MailTemplateArt69();
            CLS_Articulo69BAL.MailTemplateVerificationArticle69();
            CLS_Articulo69B_BAL.MailTemplateVerificationArticle69B();
            CLS_Articulo69B_BAL.MailTemplateDownloadSAT();
            NOT.MailTemplateDownloadNOT69B();
            DOF.MailTemplateDownloadDOF69B();
            CLS_Articulo69BAL.MailTemplateVerificationArticle69new();
            CLS_Articulo69B_BAL.MailTemplateVerificationArticle69BNew();

        }

        /// <summary>
        /// Builds the program's menu tree under a root item captioned m_AssemblyName. Each child is
        /// placed by the Id its parent call returned, so parents must be created before their
        /// children. Menus is read once, before anything is created, and every helper call checks
        /// it by caption to reuse an existing entry instead of adding a duplicate.
        /// </summary>
        private void verifyBlackListsNETMenu() {
            try {
                CLS_MenuInfo Search = new CLS_MenuInfo();
                Search.ParentId = 0;
                Search.ProgramCode = m_AssemblyName;

                CLS_MENU MenuBAL = new CLS_MENU();
                // This list is the only source of existing entries for the whole method and is
                // never refreshed. Items created during this call are not found by later lookups
                // in the same run.
                List<CLS_MenuInfo> Menus = MenuBAL.FindBy(Search);
                LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Book config = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Book();
                CoreFoundation.eBook.EntityObjects.CLS_BookInfo Book = new CoreFoundation.eBook.EntityObjects.CLS_BookInfo();
                Book = config.GetBook("ConfiguracionLN");

                // ParentId 0 places the root at the top level, matching the search filter above.
                int RootMenuId = CreateMenuItem(MenuBAL, Menus, 0, m_AssemblyName, "", m_AssemblyName);

                /*CONFIGURACION*/
                int nodoConfiguracion = CreateMenuItem(MenuBAL, Menus, RootMenuId, "Configuración", "", m_AssemblyName);
                int IniSistema = CreateMenuItem(MenuBAL, Menus, nodoConfiguracion, "Inicializa Sistema", "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, IniSistema, "Asistente de Configuración", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAK", CLS_Image.ConvertImageToByteArray(Resources.Configuration_Wizard, ImageFormat.Png), "", m_AssemblyName);
                // The same caption "Datos de la Empresa" is also used under "Configuración
                // Básica". On a run where Menus already holds that caption, both calls return the
                // first match's Id instead of creating a second entry.
                CreateMenuOption(MenuBAL, Menus, IniSistema, "Datos de la Empresa", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAH", CLS_Image.ConvertImageToByteArray(Resources.Company_icon2, ImageFormat.Png), "", m_AssemblyName);

                int nodoConfBasica = CreateMenuItem(MenuBAL, Menus, nodoConfiguracion, "Configuración Básica", "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoConfBasica, "Configuración General", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAE", CLS_Image.ConvertImageToByteArray(Resources.Configuration_Wizard, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoConfBasica, "Datos de la Empresa", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAH", CLS_Image.ConvertImageToByteArray(Resources.Company_icon2, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoConfBasica, "Proveedores", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAF", CLS_Image.ConvertImageToByteArray(Resources.Group, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoConfBasica, "Clientes", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAG", CLS_Image.ConvertImageToByteArray(Resources.Group, ImageFormat.Png), "", m_AssemblyName);

                /*operacion*/
                int nodoOperacion = CreateMenuItem(MenuBAL, Menus, RootMenuId, "Operación", "", m_AssemblyName);

                int nodoDiaria = CreateMenuItem(MenuBAL, Menus, nodoOperacion, "Diaria", "", m_AssemblyName);


                int nodoVerificacionRFCDesktop = CreateMenuItem(MenuBAL, Menus, nodoDiaria, "Verificacion RFC Local", "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoVerificacionRFCDesktop, "Descargar Listas SAT Local", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAB 0 0", CLS_Image.ConvertImageToByteArray(Resources.DownSAT, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoVerificacionRFCDesktop, "Descargar Listas DOF Local", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAO 0 0", CLS_Image.ConvertImageToByteArray(Resources.DownloadDOF, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoVerificacionRFCDesktop, "Descargar Listas NOT Local", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAP 0 0", CLS_Image.ConvertImageToByteArray(Resources.DownloadNOT, ImageFormat.Png), "", m_AssemblyName);
                int nodoVerificacionA69Desktop = CreateMenuItem(MenuBAL, Menus, nodoVerificacionRFCDesktop, "Verificación Articulo 69", "", m_AssemblyName);
                // The local and web-service variants of these options differ only in the first
                // number after the code (1 here, 0 in the WS block). Articles 69 and 69B differ
                // only in the second number. General and Individual differ only in the code
                // itself.
                CreateMenuOption(MenuBAL, Menus, nodoVerificacionA69Desktop, "General Articulo 69", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAQ 1 0 0 0 0 0 3", CLS_Image.ConvertImageToByteArray(Resources.A69, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoVerificacionA69Desktop, "Individual Articulo 69", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAR 1 0 0 0 0 0 3", CLS_Image.ConvertImageToByteArray(Resources.A69, ImageFormat.Png), "", m_AssemblyName);
                int nodoVerificacionA69BDesktop = CreateMenuItem(MenuBAL, Menus, nodoVerificacionRFCDesktop, "Verificación Articulo 69B", "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoVerificacionA69BDesktop, "General Articulo 69B", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAQ 1 1 0 0 0 0 3", CLS_Image.ConvertImageToByteArray(Resources.A69B, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoVerificacionA69BDesktop, "Individual Articulo 69B", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAR 1 1 0 0 0 0 3", CLS_Image.ConvertImageToByteArray(Resources.A69B, ImageFormat.Png), "", m_AssemblyName);


                int nodoVerificacionRFCWS = CreateMenuItem(MenuBAL, Menus, nodoDiaria, "Verificacion RFC Web Service", "", m_AssemblyName);
                int nodoVerificacionA69WS = CreateMenuItem(MenuBAL, Menus, nodoVerificacionRFCWS, "Verificación Articulo 69 WS", "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoVerificacionA69WS, "General Articulo 69 WS", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAQ 0 0 0 0 0 0 3", CLS_Image.ConvertImageToByteArray(Resources.A69, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoVerificacionA69WS, "Individual Articulo 69 WS", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAR 0 0 0 0 0 0 3", CLS_Image.ConvertImageToByteArray(Resources.A69, ImageFormat.Png), "", m_AssemblyName);
                int nodoVerificacionA69BWS = CreateMenuItem(MenuBAL, Menus, nodoVerificacionRFCWS, "Verificación Articulo 69B WS", "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoVerificacionA69BWS, "General Articulo 69B WS", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAQ 0 1 0 0 0 0 3", CLS_Image.ConvertImageToByteArray(Resources.A69B, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoVerificacionA69BWS, "Individual Articulo 69B WS", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAR 0 1 0 0 0 0 3", CLS_Image.ConvertImageToByteArray(Resources.A69B, ImageFormat.Png), "", m_AssemblyName);

                int nodoHistoriales = CreateMenuItem(MenuBAL, Menus, nodoDiaria, "Historiales", "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoHistoriales, "Historial Archivos SAT", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAI", CLS_Image.ConvertImageToByteArray(Resources.HistorialSAT_New, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoHistoriales, "Historial RFCs", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAJ", CLS_Image.ConvertImageToByteArray(Resources.RFCX32_2, ImageFormat.Png), "", m_AssemblyName);
                int HistorialDOF = CreateMenuItem(MenuBAL, Menus, nodoHistoriales, "DOF", "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, HistorialDOF, "Historial Archivos DOF.", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAT", CLS_Image.ConvertImageToByteArray(Resources.HISTORIAL_DOF, ImageFormat.Png), "", m_AssemblyName);
                int HistorialNOT = CreateMenuItem(MenuBAL, Menus, nodoHistoriales, "Notificaciones", "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, HistorialNOT, "Historial Archivos NOT.", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAS", CLS_Image.ConvertImageToByteArray(Resources.HISTORIAL_NOT, ImageFormat.Png), "", m_AssemblyName);
                int nodoBitacora = CreateMenuItem(MenuBAL, Menus, nodoDiaria, "Bitacoras Verificacion", "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoBitacora, "V. Concentrado x Division A.69", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAN 0", CLS_Image.ConvertImageToByteArray(Resources.bitacora69, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoBitacora, "V. Concentrado x Division A.69B", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAN 1", CLS_Image.ConvertImageToByteArray(Resources.bitacora69b, ImageFormat.Png), "", m_AssemblyName);

                // Created as an empty folder; its Id is not kept, so nothing is placed under it
                // here. "Operativos" below is handled the same way.
                CreateMenuItem(MenuBAL, Menus, nodoOperacion, "Mensual", "", m_AssemblyName);


                /*Reportes*/
                int nodoReportes = CreateMenuItem(MenuBAL, Menus, nodoOperacion, "Reportes", "", m_AssemblyName);
                CreateMenuItem(MenuBAL, Menus, nodoReportes, "Operativos", "", m_AssemblyName);
                int nodoGerenciales = CreateMenuItem(MenuBAL, Menus, nodoReportes, "Gerenciales", "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoGerenciales, "Concentrado x division Art.69", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAL 0 0 0 0 0 0 0", CLS_Image.ConvertImageToByteArray(Resources.ConcentradoA69, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoGerenciales, "Concentrado x division Art.69B", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAL 1 0 0 0 0 0 0", CLS_Image.ConvertImageToByteArray(Resources.ConcentradoA69B, ImageFormat.Png), "", m_AssemblyName);
                int nodoGSubMenu = CreateMenuItem(MenuBAL, Menus, nodoGerenciales, "Concentrado x division y Permisos", "", m_AssemblyName);
                // These captions repeat the two "Concentrado x division" captions under
                // "Gerenciales". Caption-only matching reuses those existing Ids whenever Menus
                // already contains them.
                CreateMenuOption(MenuBAL, Menus, nodoGSubMenu, "Concentrado x division Art.69", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAU 0 0 0 0 0", CLS_Image.ConvertImageToByteArray(Resources.ConcentradoA69, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoGSubMenu, "Concentrado x division Art.69B", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAU 1 0 0 0 0", CLS_Image.ConvertImageToByteArray(Resources.ConcentradoA69B, ImageFormat.Png), "", m_AssemblyName);
                CreateMenuOption(MenuBAL, Menus, nodoGSubMenu, "Configurar permisos", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAV", CLS_Image.ConvertImageToByteArray(Resources.Group_Configuration, ImageFormat.Png), "", m_AssemblyName);


                /*Procesos*/
                int nodoCreacion = CreateMenuItem(MenuBAL, Menus, nodoOperacion, "Procesos", "", m_AssemblyName);
                // Passes a null icon, unlike every other option in this method.
                CreateMenuOption(MenuBAL, Menus, nodoCreacion, "Verificación de tablas", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAA", null, "", m_AssemblyName);

            }
            catch (Exception ex) {
                // Rethrows with only the message, dropping the original exception type and stack
                // trace. verifyRibbon does the same.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Adds a ribbon page for the program with two groups at positions 0 and 1. Each group is
        /// filled with menu options looked up by the exact captions created in
        /// verifyBlackListsNETMenu, so renaming a menu caption means changing it here too.
        /// </summary>
        private void verifyRibbon() {
            try {
                CLS_RibbonConfiguration RibbonConfigBAL = new CLS_RibbonConfiguration();
                int RibbonPageId = RibbonConfigBAL.RibbonAddPage(m_AssemblyName, m_AssemblyName);
                // The page Id just obtained is passed here together with the program code before
                // any groups are added.
                RibbonConfigBAL.RibbonFixGroupProgramCode(RibbonPageId, m_AssemblyName);

                int RibbonGroupId = RibbonConfigBAL.RibbonAddGroup(RibbonPageId, 0, "Verificación x Web Service", m_AssemblyName);
                List<string> MenusForAdd = new List<string>();
                MenusForAdd.Add("General Articulo 69 WS");
                MenusForAdd.Add("Individual Articulo 69 WS");
                MenusForAdd.Add("General Articulo 69B WS");
                MenusForAdd.Add("Individual Articulo 69B WS");
                RibbonConfigBAL.RibbonAddItems(RibbonGroupId, MenusForAdd, m_AssemblyName);
                // The same caption list goes to RibbonAddItems and to RibbonRemoveMissingItems, so
                // the two calls must be kept in step when items change.
                RibbonConfigBAL.RibbonRemoveMissingItems(RibbonGroupId, MenusForAdd);

                RibbonGroupId = RibbonConfigBAL.RibbonAddGroup(RibbonPageId, 1, "Catalogos", m_AssemblyName);
                MenusForAdd = new List<string>();
                MenusForAdd.Add("Clientes");
                MenusForAdd.Add("Proveedores");
                RibbonConfigBAL.RibbonAddItems(RibbonGroupId, MenusForAdd, m_AssemblyName);
                RibbonConfigBAL.RibbonRemoveMissingItems(RibbonGroupId, MenusForAdd);

                // Runs only after both groups have been filled.
                RibbonConfigBAL.RibbonRemoveEmptyGroups(RibbonPageId);
            }
            catch(Exception ex) {
                throw new Exception(ex.Message);
            }
        }        

        #endregion
        
        /// <summary>
        /// Gets or creates the subset of invoices by payments, first for AuditaNET and then for
        /// Guardata. Visual buttons are added only when a subset object is returned; a null result
        /// skips that module silently.
        /// </summary>
        void Subset() {
            var FacturasBAL = new ComprobantesBAL();
            var subsetFacturasByPagosAuditanet = FacturasBAL.GetCreateSubsetFacturasByPagos(CLS_Enums_Info.InvoicesModule.AuditaNET);
            if (subsetFacturasByPagosAuditanet != null) {
                FacturasBAL.AddBotonesVisualesToSubsetFacturas(subsetFacturasByPagosAuditanet.Id, CLS_Enums_Info.InvoicesModule.AuditaNET);
            }
            var subsetFacturasByPagosGuardata = FacturasBAL.GetCreateSubsetFacturasByPagos(CLS_Enums_Info.InvoicesModule.Guardata);
            if (subsetFacturasByPagosGuardata != null) {
                FacturasBAL.AddBotonesVisualesToSubsetFacturas(subsetFacturasByPagosGuardata.Id, CLS_Enums_Info.InvoicesModule.Guardata);
            }
        }

        /// <summary>
        /// Matches on MenuConfig.OptionName against the given list; List.Find returns the first
        /// entry with that caption. With a null list the item is always created. The parent is not
        /// compared, so an entry with the same caption under another parent also counts as
        /// existing.
        /// </summary>
        public int CreateMenuItem(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, CLS_MenuInfo MenuConfig, CLS_MenuOptionInfo OptionConfig) {
            if (Menus != null) {
                CLS_MenuInfo CLS_MenuInfoExist = Menus.Find(x => x.OptionName == MenuConfig.OptionName);
                if (CLS_MenuInfoExist != null) return CLS_MenuInfoExist.Id;
            }
            return MenuBAL.CreateMenuItem(MenuConfig, OptionConfig);
        }

        /// <summary>
        /// Same caption-only reuse as the overload above. For example, if Menus already holds
        /// "Diaria", its Id is returned and ParentId, Description and ProgramCode are not checked.
        /// Otherwise the item is created and the new Id is returned.
        /// </summary>
        public int CreateMenuItem(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, int ParentId, string Caption, string Description, string ProgramCode) {
            if (Menus != null) {
                CLS_MenuInfo CLS_MenuInfoExist = Menus.Find(x => x.OptionName == Caption);
                if (CLS_MenuInfoExist != null) return CLS_MenuInfoExist.Id;
            }
            return MenuBAL.CreateMenuItem(ParentId, Caption, Description, ProgramCode);
        }

        /// <summary>
        /// Option variant that takes a numeric OptionId instead of an executable path. It follows
        /// the same rule: the Id of an existing caption is returned unchanged, otherwise the option
        /// is created with an empty last argument.
        /// </summary>
        public int CreateMenuOption(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, int ParentId, string Caption, string Description, string OptionType, int OptionId, byte[] Icon, string UrlDocumentation, string ProgramCode) {
            if (Menus != null) {
                CLS_MenuInfo CLS_MenuInfoExist = Menus.Find(x => x.OptionName == Caption);
                if (CLS_MenuInfoExist != null) return CLS_MenuInfoExist.Id;
            }
            return MenuBAL.CreateMenuOption(ParentId, Caption, Description, OptionType, OptionId, Icon, UrlDocumentation, ProgramCode, "");
        }

        /// <summary>
        /// Used for every "EXE" option in verifyBlackListsNETMenu, with AssemblyPath set to
        /// m_DefaultBlackListsExe and a parameter string starting with "&amp;USR &amp;PASS". A
        /// caption already present in Menus keeps its old path, parameters and icon, because
        /// nothing is updated on a match.
        /// </summary>
        public int CreateMenuOption(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, int ParentId, string Caption, string Description, string OptionType, string AssemblyPath, string Parameters, byte[] Icon, string UrlDocumentacion, string ProgramCode) {
            if (Menus != null) {
                CLS_MenuInfo CLS_MenuInfoExist = Menus.Find(x => x.OptionName == Caption);
                if (CLS_MenuInfoExist != null) return CLS_MenuInfoExist.Id;
            }
            return MenuBAL.CreateMenuOption(ParentId, Caption, Description, OptionType, AssemblyPath, Parameters, Icon, UrlDocumentacion, ProgramCode, "");
        }

        private bool InstallBackgroundImage() {
            //Install image
            string ImageName = "BlackListBackground.png";
            // Environment.CurrentDirectory is the process's working directory, not necessarily the
            // folder of the executable, so the file's location depends on how the host was
            // started.
            string ImagePath = System.IO.Path.Combine(Environment.CurrentDirectory, ImageName);
            // The image is extracted from resources only when the file is absent. An existing
            // file, even one that differs, is left as it is.
            if (!System.IO.File.Exists(ImagePath)) { //Extract image from resource
                byte[] ImageContents = CLS_Image.ConvertImageToByteArray(Resources.BlackListBackground, ImageFormat.Png);
                LORVAVEX.PROCNASA.BusinessLayer.CLS_FileAccess.WriteFile(ImagePath, ImageContents);
            }
            // Existence is checked again after the write, so the client configuration is pointed
            // at the image only if the file is actually on disk at that moment.
            if (System.IO.File.Exists(ImagePath)) {
                CLS_ClientConfiguration ClientConfigBAL = new CLS_ClientConfiguration();
                ClientConfigBAL.InstallBackgroundImage(ImagePath);
            }
            return true;
        }
    }
}
