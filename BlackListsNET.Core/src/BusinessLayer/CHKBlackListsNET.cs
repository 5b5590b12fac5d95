/*
 * Registers the BlackListsNET program with the host framework and installs everything it needs.
 * CHKBlackListsNET overrides the assembly hooks that report its name, icon and owned book
 * structures, and the hook that runs installation. ExecuteAssemblyBookStructure opens the shared
 * connections and a transaction and calls the base installer. It then runs the private helpers in
 * a fixed order: default integrators, reports, a database function, menus, ribbon, background
 * image, book alterations, stored procedures, subsets, default configuration and mail templates.
 * It commits only after all of them return. The menu helpers look up an existing entry by caption
 * before creating one, so a repeated install returns the stored Ids instead of inserting the same
 * captions again.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;

using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;

using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Digitalizador;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Download;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Bitacoras;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Comprobantes;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.PROCNASA.BusinessLayer;
using BLL = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;




namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Plugs the BlackListsNET program into the host by overriding the CLS_AssemblyStructure hooks.
    /// It keeps no instance state: every method creates the business objects it needs and works
    /// through them.
    /// </summary>
    public class CHKBlackListsNET : CLS_AssemblyStructure
    {

        /// <summary>
        /// Program code written into every menu row and ribbon entry, and the name passed to every
        /// GetBookStructure call. Changing it detaches the program from everything installed
        /// earlier under the old value.
        /// </summary>
        public const string m_AssemblyName = "BlackListsNET";

        /// <summary>
        /// Empty description constant. GetAssemblyDescription reads its text from the resources
        /// instead.
        /// </summary>
        private const string m_AssemblyDescription = "";       

        /// <summary>
        /// Executable that every menu option built in verifyBlackListsNETMenu launches, each with
        /// its own parameter string.
        /// </summary>
        private const string m_DefaultBlackListsExe = "BlackListsNET.exe";




        public CHKBlackListsNET()
        {
        }


        #region Overridden methods
        /// <summary>
        /// The displayed name comes from the resource file, not from m_AssemblyName, so the two can
        /// differ without affecting the program code used for menus and books.
        /// </summary>
        public override string GetAssemblyName() {
            return Resources.ProgramName;
        }

        public override string GetAssemblyDescription() {
            return Resources.ProgramDescription;
        }

        public override Image GetAssemblyIcon() {
            return Resources.ln_icono; 
        }

        /// <summary>
        /// No documentation URL is published for this assembly.
        /// </summary>
        public override string GetAssemblyUrl() {

            return "";
        }

        /// <summary>
        /// Builds the list of book structures the program owns, one entry per business object, in
        /// the order of the Add calls below. Several objects get CHK = true before their structure
        /// is requested, and the two download structures and the DOF and notification download
        /// structures also take an empty second argument. Each call only contributes a structure
        /// definition; nothing here writes to the database.
        /// </summary>
        public override List<CLS_BookStructure> GetDefaultBookStruct()
        {
            List<CLS_BookStructure> DefaultBooksStructure = new List<CLS_BookStructure>();
            // One download object supplies two structures, one for the 69 list and one for the 69B
            // list.
            CLS_DowloadBAL downloadFiles = new CLS_DowloadBAL() { CHK = true };
            DefaultBooksStructure.Add(downloadFiles.GetBookStructure69(m_AssemblyName, ""));
            DefaultBooksStructure.Add(downloadFiles.GetBookStructure69B(m_AssemblyName, ""));
            BLL.GeneralConfig.CLS_ConfiguracionLNBAL config = new BLL.GeneralConfig.CLS_ConfiguracionLNBAL();
            DefaultBooksStructure.Add(config.GetBookStructure(m_AssemblyName));

            CLS_BitacoraControl_LN_BAL bitacoraControl = new CLS_BitacoraControl_LN_BAL();
            DefaultBooksStructure.Add(bitacoraControl.GetBookStructure(m_AssemblyName));


            #region BlackLists 69
            CLS_Articulo69BAL articulo69 = new CLS_Articulo69BAL() { CHK = true };
            DefaultBooksStructure.Add(articulo69.GetBookStructure(m_AssemblyName));
            #endregion

            #region BlackLists 69B
            CLS_Articulo69B_BAL Articulo69B = new CLS_Articulo69B_BAL() { CHK = true };
            DefaultBooksStructure.Add(Articulo69B.GetBookStructure(m_AssemblyName));
            #endregion

            #region Historial de archvios
            CLS_HistorialVerificacionArticulo69BAL historial = new CLS_HistorialVerificacionArticulo69BAL();
            DefaultBooksStructure.Add(historial.GetBookStructure(m_AssemblyName));
            #endregion

            #region Historial Estatus de Investigacion
            CLS_EstatusInvestigacionBAL Historial = new CLS_EstatusInvestigacionBAL();
            DefaultBooksStructure.Add(Historial.GetBookStructure(m_AssemblyName));
            #endregion


            #region "Empresa"
            CLS_CompaniaBAL empresaBAL = new CLS_CompaniaBAL();
            DefaultBooksStructure.Add(empresaBAL.GetCompanyInfoBookStructure(m_AssemblyName));
            #endregion   // Empresa


            #region "Client and Supllier"
            Client client = new Client();
            DefaultBooksStructure.Add(client.GetClientsBookStructure(m_AssemblyName));



            CLS_SupplierBAL supplier = new CLS_SupplierBAL();
            DefaultBooksStructure.Add(supplier.GetBookStructure(m_AssemblyName));

            #endregion // client y supplier


            #region Digitalizador
            CLS_Digitalizador_BAL digitalizador = new CLS_Digitalizador_BAL();
            DefaultBooksStructure.Add(digitalizador.GetBookStructure(m_AssemblyName));

            #endregion

            // The DOF and notification download objects use the two-argument GetBookStructure
            // overload, like the download object above.
            CLS_LN69BNOTIFICACIONESBAL DescargaNotificaciones69b = new CLS_LN69BNOTIFICACIONESBAL() { CHK = true };
            DefaultBooksStructure.Add(DescargaNotificaciones69b.GetBookStructure(m_AssemblyName, ""));

            CLS_LN69BDOFBAL DescargaDOF69b = new CLS_LN69BDOFBAL() { CHK = true };
            DefaultBooksStructure.Add(DescargaDOF69b.GetBookStructure(m_AssemblyName, ""));

            #region Bitacoras
            CLS_BitacoraDOFBAL bitacoraDOH = new CLS_BitacoraDOFBAL();
            DefaultBooksStructure.Add(bitacoraDOH.GetBookStructure(m_AssemblyName));
            CLS_BitacoraNotificacionesBAL bitacoranotificaciones = new CLS_BitacoraNotificacionesBAL();
            DefaultBooksStructure.Add(bitacoranotificaciones.GetBookStructure(m_AssemblyName));
            #endregion
           
            #region Asuntos NOF
            CLS_RFCDOF69BBAL rfcNOFs = new CLS_RFCDOF69BBAL() { CHK = true };
            DefaultBooksStructure.Add(rfcNOFs.GetBookStructure(m_AssemblyName));
            #endregion
            
            #region Asuntos NOT
            CLS_RFCNotificaciones69BBAL rfcNOT = new CLS_RFCNotificaciones69BBAL() { CHK = true };
            DefaultBooksStructure.Add(rfcNOT.GetBookStructure(m_AssemblyName));
            #endregion

            #region Envios Concentradom
            CLS_EnviosConcentradoBAL enviosconcentrado = new CLS_EnviosConcentradoBAL();
            DefaultBooksStructure.Add(enviosconcentrado.GetBookStructure(m_AssemblyName));
            #endregion

            #region Resumen
            CLS_BitacoraResumenLNBAL resumen = new CLS_BitacoraResumenLNBAL();
            DefaultBooksStructure.Add(resumen.GetBookStructure(m_AssemblyName));
            #endregion

            #region Resumen
            CLS_ResumenGenLNBAL ResumenGeneral = new CLS_ResumenGenLNBAL();
            DefaultBooksStructure.Add(ResumenGeneral.GetBookStructure(m_AssemblyName));
            #endregion


            #region Fechas
            CLS_FechasBAL Fechas = new CLS_FechasBAL();
            DefaultBooksStructure.Add(Fechas.GetBookStructure(m_AssemblyName));
            #endregion

            CLS_RFCS_NotificadosBAL RFCSNotificados = new CLS_RFCS_NotificadosBAL();
            DefaultBooksStructure.Add(RFCSNotificados.GetBookStructure(m_AssemblyName));


            return DefaultBooksStructure;
        }



        /// <summary>
        /// Installation entry point. It opens connections and a transaction, runs the base
        /// installer and every setup helper in sequence, and commits once at the end. The base
        /// installer's result is what this method returns. If every connection property is still
        /// null after start-up, no step runs and the method returns 0 without commit or rollback.
        /// Any exception from any step causes a rollback and is rethrown.
        /// </summary>
        public override int ExecuteAssemblyBookStructure()

        {

            // The connection holder is created outside the try block so the catch block can still
            // reach it to roll back.
            CLS_CHKConnections CHKConnections = new CLS_CHKConnections();
            try
            {

                // Initializes connections and starts a transaction
                
                CHKConnections.StartConnectionsAndTransactions();

                // Reflection reads every public property of the connection holder. all is true
                // only when each one is null, i.e. no connection was opened. With an object that
                // has no public properties, All returns true and installation is skipped.
                bool all = CHKConnections.GetType().GetProperties().All(p => p.GetValue(CHKConnections) == null);
                if (!all)
                {
                    CLS_DowloadBAL downloadFiles = new CLS_DowloadBAL();
                    // The base installer runs first so the books exist before the later steps
                    // alter them, add procedures or register reports against them.
                    int result = base.ExecuteAssemblyBookStructure();

                    // Integrators are created before the menus and ribbon, and reports and the
                    // date function are in place before the book alterations that follow.
                    verifyDefaultIntegrador();
                    Reportes();                    
                    Funciones();
                
                    // The menus must exist before verifyRibbon, because the ribbon groups
                    // reference menu option captions created here.
                    verifyBlackListsNETMenu();
                    verifyRibbon();
                    InstallBackgroundImage();

                    // Alters the books created by the base installer. These calls follow the base
                    // call and come before ProceduresDefault, which creates procedures over these
                    // books.
                    CLS_Articulo69BAL A69 = new CLS_Articulo69BAL();
                    A69.AlaterBook69();

                    CLS_Articulo69B_BAL A69B = new CLS_Articulo69B_BAL();
                    A69B.AlaterBook69B();

                    CLS_HistorialVerificacionArticulo69BAL alterhistorial = new CLS_HistorialVerificacionArticulo69BAL();
                    alterhistorial.AlaterBookHistorial();

                    CLS_EstatusInvestigacionBAL Roles = new CLS_EstatusInvestigacionBAL();
                    // Fills the investigation-status book with its default values.
                    Roles.InstallDefaultValues();


                    // Stored procedures and temporary-table procedures are created after the book
                    // alterations, then the invoice subsets are built.
                    ProceduresDefault();
                    Subset();
                    #region Install
                    #region Configuración Aleta
                    // Inserts the default general configuration rows.
                    BLL.GeneralConfig.CLS_ConfiguracionLNBAL configaleta = new BLL.GeneralConfig.CLS_ConfiguracionLNBAL();
                    configaleta.InsertDefaultConfig();

                    #endregion

                    #region Digitalizador
                    CLS_Digitalizador_BAL Digitalizador = new CLS_Digitalizador_BAL();
                    Digitalizador.AlterBook();

                    #endregion

                    #endregion


                    #region TemplatesMails
                    CreateTemplateMail();
                    #endregion

                    // Commits everything done since StartConnectionsAndTransactions. This is the
                    // only commit, so a failure in any earlier step leaves nothing committed.
                    CHKConnections.CloseWithCommit(); 

                    return result;
                }
            }
            catch (Exception ex)
            {

                // Rollback depends on the static SqlHelper.CHKConnections being set, not on the
                // local holder. When the static is null, the exception is rethrown without an
                // explicit rollback.
                if (LORVAVEX.PROCNASA.DataAccess.SqlHelper.CHKConnections != null)
                {

                    CHKConnections.CloseWithRollBack();
                }
                // Only the message survives, prefixed with the method name; the original exception
                // type and stack trace are not attached to the new exception.
                throw new Exception(string.Format("ExecuteAssemblyBookStructure: {0}", ex.Message));
            }
            // Reached only when the connection check above found every property null.
            return 0;
        }

        /// <summary>
        /// Gets or creates the default integrator for suppliers and for clients, and registers a
        /// button for each through the verification object using the integrator's Id.
        /// GetOrCreateDefaultIntegrador is called twice per type; the second call supplies the Id
        /// passed to addButonIntegrador.
        /// </summary>
        private void verifyDefaultIntegrador()
        {
            CLS_VerificationBAL Verificación = new CLS_VerificationBAL();
            CLS_SupplierBAL Supplier = new CLS_SupplierBAL();
            Supplier.GetOrCreateDefaultIntegrador();
            Verificación.addButonIntegrador(Supplier.GetOrCreateDefaultIntegrador().Id);
            Client Client = new Client();
            Client.GetOrCreateDefaultIntegrador();
            Verificación.addButonIntegrador(Client.GetOrCreateDefaultIntegrador().Id);
        }

        /// <summary>
        /// Creates the database procedures for the 69, 69B, DOF 69B and notification 69B data, the
        /// 69B summary procedure, and the temporary-table procedures for the three 69B sources.
        /// </summary>
        public void ProceduresDefault()
        {
            CLS_Articulo69BAL A69 = new CLS_Articulo69BAL();
            CLS_Articulo69B_BAL A69B = new CLS_Articulo69B_BAL();
            BLL.DOF.CLS_RFCDOF69BBAL DOF69B = new BLL.DOF.CLS_RFCDOF69BBAL();
            BLL.Notificaciones.CLS_RFCNotificaciones69BBAL NOT69B = new BLL.Notificaciones.CLS_RFCNotificaciones69BBAL();
            CLS_ResumenGenLNBAL Summary = new CLS_ResumenGenLNBAL();


            // Passed as true to all four verify calls, so none of them is asked to skip
            // installation.
            bool forceInstall = true;
            // Crear los procedimientos en la base de datos.
            A69.VerifyDefaultProceduresA69(forceInstall);
            A69B.VerifyDefaultProceduresA69B(forceInstall);
            DOF69B.VerifyDefaultProceduresDOFA69B(forceInstall);
            NOT69B.VerifyDefaultProceduresNOTA69B(forceInstall);
            Summary.CreateStoredProcedureResumen69B();

            A69B.CreateStoredProcedureTableTMP();
            DOF69B.CreateStoredProcedureTableTMP();
            NOT69B.CreateStoredProcedureTableTMP();
        }

        /// <summary>
        /// Creates the database function the DOF object uses to compute date differences.
        /// </summary>
        public void Funciones(){
            BLL.DOF.CLS_RFCDOF69BBAL BAL = new BLL.DOF.CLS_RFCDOF69BBAL();
            BAL.GetDifferenceDateDOFFunction();      
        }

        /// <summary>
        /// Gets or creates every report the program ships, grouped by subject. Each call is a
        /// get-or-create, so calling Reportes on every install only adds reports that are not yet
        /// stored.
        /// </summary>
        public void Reportes()
        {
            CLS_ReportsBAL reportsBAL = new CLS_ReportsBAL();

            // Verification result reports, individual and general, for article 69 and then 69B,
            // followed by the acknowledgement reports for both.
            reportsBAL.getOrCreateReportVerificationResultIndivisual69();
            reportsBAL.getOrCreateReportVerificationResultGeneral69();

            reportsBAL.getOrCreateReportVerificationResultGeneral69B();
            reportsBAL.getOrCreateReportVerificationResultIndivisual69B();

            reportsBAL.getOrCreateReportAcuseVerificacionArt69();
            reportsBAL.getOrCreateReportAcuseVerificacionArt69B();

            //audita y guardata
            reportsBAL.GetOrCreateReporteFacturasAuditaNET();
            
            reportsBAL.GetOrCreateReportePagosAuditaNET();

            reportsBAL.GetOrCreateReporteFacturasGuardata();

            reportsBAL.GetOrCreateReportePagosGuardata();


            // Concentrated-by-division reports for 69 and 69B.
            reportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69();

            reportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69B();


            //Nuevos reportes

            //Verificación
            reportsBAL.getOrCreateReportVerificationResultGeneralDOF69B();
            reportsBAL.getOrCreateReportVerificationResultGeneralNOT69B();
            reportsBAL.getOrCreateReportVerificationResultIndividualDOF69B();
            reportsBAL.getOrCreateReportVerificationResultIndividualNOT69B();


            //Bitacoras
            reportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69And69BHeader();
            // Log reports: the 69/69B header and detail concentrates, a combined
            // header-and-details report, and the verification log.
            reportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69And69BDetails();
            reportsBAL.GetOrCreateReportConcentradoXDivisionHeaderAndDetails();
            reportsBAL.GetOrCreateReportBitacoraVerification69And69B();

            //Resumen
            reportsBAL.getOrCreateReportSummaryGeneral69B();
            reportsBAL.getOrCreateReportSummaryIndividual69B();


            //Historial Asuntos Nuevos
            reportsBAL.getOrCreateReportNewRFCSA69();
            reportsBAL.getOrCreateReportNewRFCSA69B();
            reportsBAL.getOrCreateReportNewRFCSDOFA69B();
            reportsBAL.getOrCreateReportNewRFCSNOTA69B();
            reportsBAL.getOrCreateReportNewRFCSResumenA69B();
        }
        /// <summary>
        /// Creates the mail templates used for list notices, verification results and download
        /// notices for each source. No templates are created for the DOF and notification objects
        /// beyond their download templates.
        /// </summary>
        private void CreateTemplateMail()
        {
            CLS_Articulo69BAL A69 = new CLS_Articulo69BAL();
            CLS_Articulo69B_BAL A69B = new CLS_Articulo69B_BAL();
            BLL.DOF.CLS_RFCDOF69BBAL dof69b = new BLL.DOF.CLS_RFCDOF69BBAL();
            BLL.Notificaciones.CLS_RFCNotificaciones69BBAL not69b = new BLL.Notificaciones.CLS_RFCNotificaciones69BBAL();

            // Creat Template Mail
            A69B.MailTemplateArt69B();
            A69.MailTemplateArt69();
            A69.MailTemplateVerificationArticle69();
            A69B.MailTemplateVerificationArticle69B();

            A69B.MailTemplateDownloadSAT();
            not69b.MailTemplateDownloadNOT69B();
            dof69b.MailTemplateDownloadDOF69B();

            // Second set of verification templates for 69 and 69B, created after the first set.
            A69.MailTemplateVerificationArticle69new();
            A69B.MailTemplateVerificationArticle69BNew();
        }


        /// <summary>
        /// Builds the program's menu tree under a root item named after m_AssemblyName. The tree
        /// holds Configuración, Operación, Reportes and Procesos branches, and each leaf option
        /// launches m_DefaultBlackListsExe with its own parameter string. Every item goes through
        /// the CreateMenuItem and CreateMenuOption helpers below, which return the Id of an
        /// existing entry with the same caption instead of inserting a new row.
        /// </summary>
        private void verifyBlackListsNETMenu()
        {
            try
            {
                //---------------------------------------   
                CLS_MenuInfo filter = new CLS_MenuInfo();
                // The filter selects menu rows with ParentId 0 and this program code. The list is
                // read once here, before anything is created, so items added during this call are
                // not in it and are not found by later lookups in the same call.
                filter.ParentId = 0;
                filter.ProgramCode = m_AssemblyName;
                CLS_MENU cls_menu_BAL = new CLS_MENU();
                List<CLS_MenuInfo> menus = cls_menu_BAL.FindBy(filter);
                //---------------------------------------

                CLS_Book cls_book_BAL = new CLS_Book();
                CLS_BookInfo infoLibro = new CLS_BookInfo();
                infoLibro = cls_book_BAL.GetBook("ConfiguracionLN");

                // Each variable holds the Id returned for one level and becomes the parent of the
                // next level. The same variables are reassigned as the code moves from one branch
                // to the next.
                int MenuId = 0;
                int menu = 0, submenu = 0, submenu2 = 0, submenu3 = 0, submenu4 = 0, option = 0;
                // Principal

                MenuId = CreateMenuItem(cls_menu_BAL, menus, 0, m_AssemblyName, "", m_AssemblyName);

                // Menu de Configuracion
                menu = CreateMenuItem(cls_menu_BAL, menus, MenuId, "Configuración", "", m_AssemblyName);
                submenu = CreateMenuItem(cls_menu_BAL, menus, menu, "Inicializa Sistema", "", m_AssemblyName);

                // Option parameters start with "&USR &PASS" followed by a code and, for some
                // entries, trailing digits. They are stored as given and passed to the executable.
                submenu3 = CreateMenuOption(cls_menu_BAL, menus, submenu, "Asistente de Configuración", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAK", Resources.Configuration_Wizard.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);

                submenu3 = CreateMenuOption(cls_menu_BAL, menus, submenu, "Datos de la Empresa", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAH", Resources.Company_icon2.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);

                submenu = CreateMenuItem(cls_menu_BAL, menus, menu, "Configuración Básica", "", m_AssemblyName);

                submenu3 = CreateMenuOption(cls_menu_BAL, menus, submenu, "Configuración General", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAE", Resources.Configuration_Wizard.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);


                // Same caption and parameters as the option under Inicializa Sistema. Because
                // lookup matches caption only, on later installs both calls return the same stored
                // Id.
                submenu3 = CreateMenuOption(cls_menu_BAL, menus, submenu, "Datos de la Empresa", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAH", Resources.Company_icon2.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);

                submenu3 = CreateMenuOption(cls_menu_BAL, menus, submenu, "Proveedores", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAF", Resources.Group.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);

                submenu3 = CreateMenuOption(cls_menu_BAL, menus, submenu, "Clientes", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAG", Resources.Group.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);


                submenu = CreateMenuItem(cls_menu_BAL, menus, MenuId, "Operación", "", m_AssemblyName);

                submenu2 = CreateMenuItem(cls_menu_BAL, menus, submenu, "Diaria", "", m_AssemblyName);
                // Local verification: download options for the SAT, DOF and notification lists,
                // then General and Individual verification for 69 and 69B.
                submenu3 = CreateMenuItem(cls_menu_BAL, menus, submenu2, "Verificacion RFC Local", "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu3, "Descargar Listas SAT Local", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAB 0 0", Resources.DownSAT.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu3, "Descargar Listas DOF Local", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAO 0 0", Resources.DownloadDOF.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);

                option = CreateMenuOption(cls_menu_BAL, menus, submenu3, "Descargar Listas NOT Local", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAP 0 0", Resources.DownloadNOT.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);


                submenu4 = CreateMenuItem(cls_menu_BAL, menus, submenu3, "Verificación Articulo 69", "", m_AssemblyName);
                // General and Individual entries share a structure and differ in their code and
                // trailing digits. The 69B entries differ from the 69 entries in the second digit.
                option = CreateMenuOption(cls_menu_BAL, menus, submenu4, "General Articulo 69", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAQ 1 0 0 0 0 0 3", Resources.A69.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu4, "Individual Articulo 69", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAR 1 0 0 0 0 0 3", Resources.A69.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);

                submenu4 = CreateMenuItem(cls_menu_BAL, menus, submenu3, "Verificación Articulo 69B", "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu4, "General Articulo 69B", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAQ 1 1 0 0 0 0 3", Resources.A69B.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu4, "Individual Articulo 69B", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAR 1 1 0 0 0 0 3", Resources.A69B.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);




                // Web-service verification mirrors the local branch. Its option captions end in
                // "WS", and verifyRibbon places these captions on the ribbon.
                submenu3 = CreateMenuItem(cls_menu_BAL, menus, submenu2, "Verificacion RFC Web Service", "", m_AssemblyName);
                submenu4 = CreateMenuItem(cls_menu_BAL, menus, submenu3, "Verificación Articulo 69 WS", "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu4, "General Articulo 69 WS", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAQ 0 0 0 0 0 0 3", Resources.A69.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu4, "Individual Articulo 69 WS", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAR 0 0 0 0 0 0 3", Resources.A69.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);
                submenu4 = CreateMenuItem(cls_menu_BAL, menus, submenu3, "Verificación Articulo 69B WS", "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu4, "General Articulo 69B WS", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAQ 0 1 0 0 0 0 3", Resources.A69B.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu4, "Individual Articulo 69B WS", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAR 0 1 0 0 0 0 3", Resources.A69B.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);

                
                submenu3 = CreateMenuItem(cls_menu_BAL, menus, submenu2, "Historiales", "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu3, "Historial Archivos SAT", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAI", Resources.HistorialSAT_New.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu3, "Historial RFCs", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAJ", Resources.RFCX32_2.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);
                submenu4 = CreateMenuItem(cls_menu_BAL, menus, submenu3, "DOF", "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu4, "Historial Archivos DOF.", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAT", Resources.HISTORIAL_DOF.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);
                submenu4 = CreateMenuItem(cls_menu_BAL, menus, submenu3, "Notificaciones", "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu4, "Historial Archivos NOT.", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAS", Resources.HISTORIAL_NOT.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);




                submenu3 = CreateMenuItem(cls_menu_BAL, menus, submenu2, "Bitacoras Verificacion", "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu3, "V. Concentrado x Division A.69", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAN 0", Resources.bitacora69.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);
                
                option = CreateMenuOption(cls_menu_BAL, menus, submenu3, "V. Concentrado x Division A.69B", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAN 1", Resources.bitacora69b.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);




                // Mensual is attached to submenu, which at this point holds the Operación Id, so
                // it sits beside Diaria and gets no options.
                submenu3 = CreateMenuItem(cls_menu_BAL, menus, submenu, "Mensual", "", m_AssemblyName);

                //---------------------------------------
                submenu = CreateMenuItem(cls_menu_BAL, menus, MenuId, "Reportes", "", m_AssemblyName);
                submenu2 = CreateMenuItem(cls_menu_BAL, menus, submenu, "Operativos", "", m_AssemblyName);
                // submenu2 is overwritten by Gerenciales, so Operativos gets no children and the
                // following options go under Gerenciales.
                submenu2 = CreateMenuItem(cls_menu_BAL, menus, submenu, "Gerenciales", "", m_AssemblyName);

                option = CreateMenuOption(cls_menu_BAL, menus, submenu2, "Concentrado x division Art.69", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAL 0 0 0 0 0 0 0", Resources.ConcentradoA69.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu2, "Concentrado x division Art.69B", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAL 1 0 0 0 0 0 0", Resources.ConcentradoA69B.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);



                submenu3 = CreateMenuItem(cls_menu_BAL, menus, submenu2, "Concentrado x division y Permisos", "", m_AssemblyName);
                // These captions repeat the two options just above. On a first install each call
                // creates its own row; on later installs the caption lookup returns whichever
                // stored entry Find meets first for both pairs.
                option = CreateMenuOption(cls_menu_BAL, menus, submenu3, "Concentrado x division Art.69", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAU 0 0 0 0 0", Resources.ConcentradoA69.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);
                option = CreateMenuOption(cls_menu_BAL, menus, submenu3, "Concentrado x division Art.69B", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAU 1 0 0 0 0", Resources.ConcentradoA69B.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);

                option = CreateMenuOption(cls_menu_BAL, menus, submenu3, "Configurar permisos", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAV", Resources.Group_Configuration.ConvertImageToByteArray(ImageFormat.Png), "", m_AssemblyName);


                //---------------------------------------
                submenu = CreateMenuItem(cls_menu_BAL, menus, MenuId, "Procesos", "", m_AssemblyName);

                
                // Passes a null icon, unlike the other options.
                submenu3 = CreateMenuOption(cls_menu_BAL, menus, submenu, "Verificación de tablas", "", "EXE", m_DefaultBlackListsExe, "&USR &PASS BLAA", null, "", m_AssemblyName);

            }
            catch (Exception ex)
            {
                // Rethrows with only the message. The outer catch in ExecuteAssemblyBookStructure
                // then adds its own prefix and handles the rollback.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Adds a ribbon page for the program and two groups whose items are menu option captions.
        /// After adding items to a group, it removes that group's items that are not in the current
        /// list, so the ribbon follows the lists written here. Finally it drops groups on the page
        /// that are left empty.
        /// </summary>
        private void verifyRibbon()
        {
            //verify that the ribbon (bar menu) has been installed
            try
            {
                //**************************** Insert Configuration on Ribbon******************************
                CLS_RibbonConfiguration cls_RibbonConfiguration_BAL = new CLS_RibbonConfiguration();

                // Page name and program code are both m_AssemblyName. The returned page Id is
                // reused for the fix-up and for both groups.
                int pageRibbon = cls_RibbonConfiguration_BAL.RibbonAddPage(m_AssemblyName, m_AssemblyName);
                cls_RibbonConfiguration_BAL.RibbonFixGroupProgramCode(pageRibbon, m_AssemblyName);

                //group

                int groups = cls_RibbonConfiguration_BAL.RibbonAddGroup(pageRibbon, 0, "Verificación x Web Service", m_AssemblyName);
                List<string> _MenuesToAdd = new List<string>();

                // These strings must equal the captions given to the web-service options in
                // verifyBlackListsNETMenu. A caption changed in only one place leaves the ribbon
                // out of step with the menu.
                _MenuesToAdd.Add("General Articulo 69 WS");
                _MenuesToAdd.Add("Individual Articulo 69 WS");
                _MenuesToAdd.Add("General Articulo 69B WS");
                _MenuesToAdd.Add("Individual Articulo 69B WS");


                cls_RibbonConfiguration_BAL.RibbonAddItems(groups, _MenuesToAdd, m_AssemblyName);

                //borramos los botones que no esten
                cls_RibbonConfiguration_BAL.RibbonRemoveMissingItems(groups, _MenuesToAdd);



                groups = cls_RibbonConfiguration_BAL.RibbonAddGroup(pageRibbon, 1, "Catalogos", m_AssemblyName);
                // A fresh list is built for the second group, so the first group's captions are
                // not passed to its clean-up.
                _MenuesToAdd = new List<string>();

                // Captions of the Clientes and Proveedores options under Configuración Básica.
                _MenuesToAdd.Add("Clientes");
                _MenuesToAdd.Add("Proveedores");

                cls_RibbonConfiguration_BAL.RibbonAddItems(groups, _MenuesToAdd, m_AssemblyName);

                //borramos los botones que no esten
                cls_RibbonConfiguration_BAL.RibbonRemoveMissingItems(groups, _MenuesToAdd);



                cls_RibbonConfiguration_BAL.RibbonRemoveEmptyGroups(pageRibbon);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// For the AuditaNET and Guardata invoice modules, gets or creates the invoices-by-payments
        /// subset and adds visual buttons to it. The buttons are added only when a subset comes
        /// back; a null result skips that module without error.
        /// </summary>
        private void Subset()
        {
            ComprobantesBAL c =  new ComprobantesBAL();
            
            CLS_SubsetInfo subsetAudita= c.GetCreateSubsetFacturasByPagos(CLS_Enums_Info.InvoicesModule.AuditaNET);
            if (subsetAudita != null)
                c.AddBotonesVisualesToSubsetFacturas(subsetAudita.Id, CLS_Enums_Info.InvoicesModule.AuditaNET);

            CLS_SubsetInfo subsetGuardata = c.GetCreateSubsetFacturasByPagos(CLS_Enums_Info.InvoicesModule.Guardata);
            if (subsetGuardata != null)
                c.AddBotonesVisualesToSubsetFacturas(subsetGuardata.Id, CLS_Enums_Info.InvoicesModule.Guardata);
        }

        /// <summary>
        /// Returns the Id of the first entry in Menus whose OptionName equals
        /// MenuConfig.OptionName. Only when Menus is null or has no match does it create the item
        /// from the two config objects. The lookup ignores the parent, so the same caption under
        /// another parent also counts as a match.
        /// </summary>
        public int CreateMenuItem(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, CLS_MenuInfo MenuConfig, CLS_MenuOptionInfo OptionConfig)
        {
            if (Menus != null)
            {
                CLS_MenuInfo m = Menus.Find(x => x.OptionName == MenuConfig.OptionName);
                if (m != null)
                    return m.Id;
            }
            return MenuBAL.CreateMenuItem(MenuConfig, OptionConfig);
        }

        /// <summary>
        /// Same caption-first lookup as the overload above. When nothing matches, it creates a
        /// plain menu item under ParentId and returns the new Id, which callers use as the parent
        /// of the next level.
        /// </summary>
        public int CreateMenuItem(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, int ParentId, string Caption, string Description, string ProgramCode)
        {
            if (Menus != null)
            {
                CLS_MenuInfo m = Menus.Find(x => x.OptionName == Caption);
                if (m != null)
                    return m.Id;
            }
            return MenuBAL.CreateMenuItem(ParentId
                                         , Caption
                                         , Description
                                         , ProgramCode);
        }
        /// <summary>
        /// Option overload that links the option by a numeric OptionId. It has no caller in this
        /// class; verifyBlackListsNETMenu uses the executable-path overload.
        /// </summary>
        public int CreateMenuOption(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, int ParentId, string Caption, string Description, string OptionType, int OptionId, byte[] Icon, string UrlDocumentation, string ProgramCode)
        {
            if (Menus != null)
            {
                CLS_MenuInfo m = Menus.Find(x => x.OptionName == Caption);
                if (m != null)
                    return m.Id;
            }
            return MenuBAL.CreateMenuOption(ParentId
                                             , Caption
                                             , Description
                                             , OptionType
                                             , OptionId
                                             , Icon
                                             , UrlDocumentation
                                             , ProgramCode);
        }
        /// <summary>
        /// Option overload used for every executable entry. It returns an existing caption's Id, or
        /// creates an option that runs AssemblyPath with Parameters and the given icon and
        /// documentation link.
        /// </summary>
        public int CreateMenuOption(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, int ParentId, string Caption, string Description, string OptionType, string AssemblyPath, string Parameters, byte[] Icon, string UrlDocumentacion, string ProgramCode)
        {
            if (Menus != null)
            {
                CLS_MenuInfo m = Menus.Find(x => x.OptionName == Caption);
                if (m != null)
                    return m.Id;
            }

            return MenuBAL.CreateMenuOption(ParentId
                                             , Caption
                                             , Description
                                             , OptionType
                                             , AssemblyPath
                                             , Parameters
                                             , Icon
                                             , UrlDocumentacion
                                             , ProgramCode);
        }

        /// <summary>
        /// Makes sure the background image file exists in the current working directory, then
        /// registers it with the client configuration. The path depends on
        /// Environment.CurrentDirectory at install time, not on the assembly's folder.
        /// </summary>
        private Boolean InstallBackgroundImage()
        {
            String _FileName = "BlackListBackground.png";
            String _FilePath = Path.Combine(Environment.CurrentDirectory, _FileName);
            // The image is written from the embedded resource only when no file is present, so an
            // existing file with the same name is kept and registered as is.
            if (!File.Exists(_FilePath))
            {
                Byte[] b = Properties.Resources.BlackListBackground.ConvertImageToByteArray(ImageFormat.Png);
                CLS_FileAccess.WriteFile(_FilePath, b);
            }
            // Checked again because the write might not produce the file; registration happens
            // only if it now exists.
            if (File.Exists(_FilePath))
            {
                CLS_ClientConfiguration conf = new CLS_ClientConfiguration();
                conf.InstallBackgroundImage(_FilePath);
            }
            // Returns true in every case that reaches here; a failed write shows only in whether
            // registration ran.
            return true;
        }




        #endregion // Overridden methods

    }
}
