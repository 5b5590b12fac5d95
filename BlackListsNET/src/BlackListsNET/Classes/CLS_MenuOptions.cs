/*
 * Takes a menu option key and a list of positional string parameters, and opens the screen or
 * starts the job that the key selects. PerformOption first loads configuration. When one parameter
 * carries a [ProjectId=n] tag, it points the global CONFIG connection settings at that project and
 * removes the tag. Each switch case then parses its own positional parameters, may switch CONFIG
 * again through VerifySelectProject, and opens a form or runs a process. The article, report and
 * XML/PDF helpers turn "0"/"1"-style codes into CLS_Enums_Info values for the forms or for
 * ComprobantesBAL. The CHKAUTO path reports progress over a named pipe and then ends the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BlackListsNET.Forms;
using BlackListsNET.Forms.Reportes;
using BlackListsNETCore;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Comprobantes;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.MINETRA.WinForms.eBook.Forms;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using CLS_ProjectInfo = LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo;

namespace BlackListsNET.Classes
{
    /// <summary>
    /// IdProject and AutoSend keep their values between calls on the same instance. The static pipe
    /// stream and the global CONFIG are shared by every instance, so one option's settings stay
    /// visible to the next.
    /// </summary>
    public class CLS_MenuOptions : LORVAVEX.MINETRA.WinForms.Common.BaseMenuOptions
    {
        #region [Variables Globales]
        public bool ExistParam = false;
        /// <summary>
        /// The project to switch to, read from a positional parameter. The default of 0 makes
        /// VerifySelectProject do nothing, so the current CONFIG stays in place.
        /// </summary>
        public int IdProject = 0;
        /// <summary>
        /// Passed to the download forms. Only a parameter of exactly "0" or "1" changes it, so any
        /// other value keeps the previous setting, which is false on a new instance.
        /// </summary>
        public bool AutoSend = false;
        /// <summary>
        /// Static, so all instances share it. ChkAuto assigns and connects it and SendMessage
        /// writes to it, so SendMessage works only after ChkAuto has assigned it.
        /// </summary>
        private static System.IO.Pipes.NamedPipeClientStream ClientStream;
        /// <summary>
        /// Used as the pipe name in ChkAuto. The single-argument NamedPipeClientStream constructor
        /// connects to a pipe of that name on the local machine.
        /// </summary>
        public const string Server = "ConnectionServer";
        #endregion

        public CLS_MenuOptions(string OptionKey) : base(OptionKey) { }

        // Este método se invoca para hacer cada una de las opciones
        public override void PerformOption()
        {
            //obtener configuracion parcial
            GetParameters();
            // Runs before any option, so a [ProjectId=n] entry anywhere in the list redirects
            // CONFIG first. Options that later call VerifySelectProject with a positional id above
            // 0 overwrite these settings again. An id of 0 leaves them as set here.
            ChangeConfig99Connection(ParameterList);

            //Quitar el Parámetro [ProjectId=] de la lista de Parámetros
            if (ParameterList != null && ParameterList.Count > 0)
            {
                // Find returns the first entry that contains the tag, or null. Only that first
                // match is removed, and the other entries keep their order.
                string ParamProjectId = ParameterList.Find(x => x.Contains("[ProjectId="));
                if (ParamProjectId != null && !string.IsNullOrEmpty(ParamProjectId))
                    ParameterList.Remove(ParamProjectId);
            }

            // Keys are matched exactly and case-sensitively. A key with no case falls through the
            // switch and nothing runs.
            switch (OptionKeys)
            {
                case "BLAA":
                    CHKBlackListsNET();

                    break;

                case "BLAB":
                    // BLAB, BLAO and BLAP share one layout: parameter 0 is the project id and
                    // parameter 1 is the auto-send flag. Convert.ToInt32 throws FormatException
                    // when parameter 0 is not numeric.
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                        IdProject = Convert.ToInt32(m_ParameterList[0].ToString());

                    if (m_ParameterList != null && m_ParameterList.Count > 1)
                    {
                        if (m_ParameterList[1].ToString() == "0")
                            AutoSend = false;

                        if (m_ParameterList[1].ToString() == "1")
                            AutoSend = true;
                    }

                    // Runs before the form is built, so anything the form reads from CONFIG
                    // already points at the chosen project.
                    VerifySelectProject(IdProject);

                    DownloadListsForm frmInvoices = new DownloadListsForm();
                    frmInvoices.AutoSend = AutoSend;
                    performForm(frmInvoices);
                    break;

                case "BLAC":
                    // Only parameter 0, the project id, is read here. The download process then
                    // starts directly, with no form.
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                        IdProject = Convert.ToInt32(m_ParameterList[0].ToString());

                    VerifySelectProject(IdProject);

                    CLS_DownloadBL downloadClass = new CLS_DownloadBL("");
                    downloadClass.Start();
                    break;

                case "BLAD":
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                    {
                        // In the article layouts the project id sits at index 4, after the four
                        // flags that the helper reads. With four or fewer entries, IdProject keeps
                        // its current value and the project is not switched.
                        if (m_ParameterList != null && m_ParameterList.Count > 4)
                            IdProject = Convert.ToInt32(m_ParameterList[4].ToString());

                        VerifySelectProject(IdProject);

                        performArticulo69(m_ParameterList);
                    }
                    else
                    {
                        // An empty or null list is rejected before any form opens. The message
                        // shows the expected command-line shape.
                        throw new Exception("Se espera el parámetro para saber si ejecutar articulo 69/69B Local o por WS. \nEjemplo: USR PASS BLAD 0");
                    }

                    break;

                case "BLAE":
                    ConfigurationForm frm0301 = new ConfigurationForm();
                    performForm(frm0301);
                    break;

                case "CHKAUTO":
                    // ChkAuto ends the process in every case, so nothing after this case runs.
                    ChkAuto();
                    break;

                case "BLAF":
                    // BLAF and BLAG differ only in the integrator name that the helper looks up.
                    performSuppliers();
                    break;

                case "BLAG":
                    performClients();
                    break;


                case "BLAH":
                    PerformCompanyConfig();
                    break;

                case "BLAI":
                    xLNP060101 frm0601 = new xLNP060101();
                    performForm(frm0601);
                    break;

                case "BLAJ":

                    xLNP070110 frm0711 = new xLNP070110();

                    // Optional: when given, parameter 0 becomes the form's RFC. Otherwise the form
                    // keeps its own value.
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                    {
                        frm0711.RFC = m_ParameterList[0].ToString();
                    }

                    performForm(frm0711);

                    break;

                case "BLAK":
                    xLNP090101 frm0901 = new xLNP090101();
                    performForm(frm0901);
                    break;

                case "VERXMLAUD":
                    // Parameter 0 is a comma-separated id list. The AUD keys use the CFDIs40
                    // module and the GDA keys use CFDIs33. With no parameters, nothing happens.
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                    {
                        PerformVerXML(m_ParameterList[0].ToString(), CLS_Enums_Info.InvoicesModule.CFDIs40);
                    }
                    break;

                case "VERXMLGDA":
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                    {
                        PerformVerXML(m_ParameterList[0].ToString(), CLS_Enums_Info.InvoicesModule.CFDIs33);
                    }
                    break;

                case "DESCXMLAUD":
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                    {
                        PerformDescXML(m_ParameterList[0].ToString(), CLS_Enums_Info.InvoicesModule.CFDIs40);
                    }
                    break;

                case "DESCXMLGDA":
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                    {
                        PerformDescXML(m_ParameterList[0].ToString(), CLS_Enums_Info.InvoicesModule.CFDIs33);
                    }
                    break;

                case "VERPDFAUD":
                    // Parameter 0 is the id list and parameter 1 is the matching comma-separated
                    // origin list. Both are read whenever the list is not empty.
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                    {
                        PerformVerPDF(m_ParameterList[0].ToString(), CLS_Enums_Info.InvoicesModule.CFDIs40, m_ParameterList[1].ToString());
                    }
                    break;

                case "VERPDFGDA":
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                    {
                        PerformVerPDF(m_ParameterList[0].ToString(), CLS_Enums_Info.InvoicesModule.CFDIs33, m_ParameterList[1].ToString());
                    }
                    break;

                case "DESCPDFAUD":
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                    {
                        PerformDescargarPDF(m_ParameterList[0].ToString(), CLS_Enums_Info.InvoicesModule.CFDIs40, m_ParameterList[1].ToString());
                    }
                    break;

                case "DESCPDFGDA":
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                    {
                        PerformDescargarPDF(m_ParameterList[0].ToString(), CLS_Enums_Info.InvoicesModule.CFDIs33, m_ParameterList[1].ToString());
                    }
                    break;

                case "PAGOS_AUD":
                    break;

                case "PAGOS_GDA":
                    break;

                case "BLAL":
                    // Only a null list is filtered out. The report helper itself reads seven
                    // entries by index.
                    if (m_ParameterList != null)
                    {
                        PerformReporteCOncentrado(m_ParameterList);
                    }
                    break;

                case "BLAN":
                    if (m_ParameterList != null)
                    {
                        performArticulo69And69BHistorial(m_ParameterList);
                    }
                    break;

                case "BLAO":
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                        IdProject = Convert.ToInt32(m_ParameterList[0].ToString());

                    if (m_ParameterList != null && m_ParameterList.Count > 1)
                    {
                        if (m_ParameterList[1].ToString() == "0")
                            AutoSend = false;

                        if (m_ParameterList[1].ToString() == "1")
                            AutoSend = true;
                    }

                    VerifySelectProject(IdProject);
                    // Same parameter handling as BLAB, with a different form.
                    xLNP010111 frmInvoicesv2 = new xLNP010111();
                    frmInvoicesv2.AutoSend = AutoSend;
                    performForm(frmInvoicesv2);
                    break;

                case "BLAP":
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                        IdProject = Convert.ToInt32(m_ParameterList[0].ToString());

                    if (m_ParameterList != null && m_ParameterList.Count > 1)
                    {
                        if (m_ParameterList[1].ToString() == "0")
                            AutoSend = false;

                        if (m_ParameterList[1].ToString() == "1")
                            AutoSend = true;
                    }

                    VerifySelectProject(IdProject);
                    xLNP010112 frmInvoicesSATDOF = new xLNP010112();
                    frmInvoicesSATDOF.AutoSend = AutoSend;
                    performForm(frmInvoicesSATDOF);
                    break;

                case "BLAQ":
                    // Same layout and checks as BLAD. Only the helper that builds the form
                    // differs.
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                    {
                        if (m_ParameterList != null && m_ParameterList.Count > 4)
                            IdProject = Convert.ToInt32(m_ParameterList[4].ToString());

                        VerifySelectProject(IdProject);

                        performArticulo69_SAT_DOF_NOTGeneral(m_ParameterList);
                    }
                    else
                    {
                        throw new Exception("Se espera el parámetro para saber si ejecutar articulo 69/69B Local o por WS. \nEjemplo: USR PASS BLAD 0");
                    }

                    break;

                case "BLAR":
                    if (m_ParameterList != null && m_ParameterList.Count > 0)
                    {
                        if (m_ParameterList != null && m_ParameterList.Count > 4)
                            IdProject = Convert.ToInt32(m_ParameterList[4].ToString());

                        VerifySelectProject(IdProject);

                        performArticulo69_SAT_DOF_NOTIndividual(m_ParameterList);
                    }
                    else
                    {
                        throw new Exception("Se espera el parámetro para saber si ejecutar articulo 69/69B Local o por WS. \nEjemplo: USR PASS BLAD 0");
                    }
                    break;

                case "BLAS":
                    NotificationHistoryForm FRM1600 = new NotificationHistoryForm();
                    // Shown with ShowDialog directly rather than through performForm, so an
                    // override of performForm does not intercept this form or the BLAT form.
                    FRM1600.ShowDialog();
                    break;

                case "BLAT":
                    DofHistoryForm FRM1700 = new DofHistoryForm();
                    FRM1700.ShowDialog();
                    break;

                case "BLAU":
                    // No null check here. PerformReporteCOncentrado2 itself shows the
                    // missing-parameters message for a null list.
                    PerformReporteCOncentrado2(m_ParameterList);
                    break;
                case "BLAV":
                    xLNP200010 RedireccionamientoSAT = new xLNP200010();
                    performForm(RedireccionamientoSAT);
                    break;

                case "TEST":
                    // Runs a fixed command line through BlackListsNETCore.CLS_Execute, independent
                    // of the parameters received.
                    new BlackListsNETCore.CLS_Execute().ExecuteOption("9f4085dd-1ccf-4bfe-814b-fc3456cb38AC",
                    "LORVAVEX XXXX BLAQ 0 1 0 1 0 1 1", @"D:\LORVAVEX\NASANET2017\ListasNegras_DEV\BlackListsNET\BlackListsNET\bin\Debug");

                    break;
            }
        }

        /// <summary>
        /// All forms open modally, so PerformOption returns only after the user closes the form.
        /// Virtual so that a test can take the form instead of showing it.
        /// </summary>
        protected virtual void performForm(Form frm)
        {
            frm.ShowDialog();
        }

        public void CHKBlackListsNET()
        {
            // Answering No returns without doing any work.
            if (MessageBox.Show("¿Confirma que desea ejecutar el proceso de verificación de tablas?", "BlackListsNET", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                CHKBlackListsNET assemblyBook = new CHKBlackListsNET();

                // Show is modeless, so the check below starts at once on the same thread while the
                // progress form stays open. If the check throws, using still disposes the form,
                // the success message is skipped and the exception propagates.
                using (xFrmProgress xfrmProgress = new xFrmProgress(assemblyBook.ProgressTable))
                {
                    xfrmProgress.Show();
                    assemblyBook.ExecuteAssemblyBookStructure();
                    xfrmProgress.Close();

                    MessageBox.Show("Proceso de verificación terminado correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Builds the verification form from up to seven positional codes. A code takes effect only
        /// when it matches one of the listed values; otherwise the default set above stays.
        /// Parameter 4 is the project id, which the caller handles, and it is not read here. Index
        /// 0 is read without a count check, so at least one entry is required, which the BLAD case
        /// guarantees.
        /// </summary>
        private void performArticulo69(List<string> m_ParameterList)
        {
            // Defaults for missing or unlisted values: Local verification, article 69, RFC origin,
            // no auto-mail, save new only, CXPPivoteHistoricas module.
            CLS_Enums_Info.VerificationType TipoVerificacion = CLS_Enums_Info.VerificationType.Local;
            CLS_Enums_Info.ArticleType CurrentArticle = CLS_Enums_Info.ArticleType.Articulo69;
            CLS_Enums_Info.OriginType Origin = CLS_Enums_Info.OriginType.RFC;
            bool AutoMail = false;
            CLS_Enums_Info.SaveInvoiceTotals TotalSaves = CLS_Enums_Info.SaveInvoiceTotals.Nuevos;

            CLS_Enums_Info.InvoicesModule InvoiceMod = CLS_Enums_Info.InvoicesModule.CXPPivoteHistoricas;

            if (m_ParameterList != null)
            {
                string TVDesc = "";
                BlackListVerificationForm xLNP020101Frm = new BlackListVerificationForm();

                // Parameter 0: "0" selects WebService and "1" selects Local. Any other value keeps
                // Local but leaves TVDesc empty, so the title then lacks the verification-type
                // word.
                if (m_ParameterList[0].ToString() == "0")
                {
                    TipoVerificacion = CLS_Enums_Info.VerificationType.WebService;
                    TVDesc = "Web Service";
                }

                if (m_ParameterList[0].ToString() == "1")
                {
                    TipoVerificacion = CLS_Enums_Info.VerificationType.Local;
                    TVDesc = "Local";
                }

                // Parameter 1 sets both the article and the window title. A value other than "0"
                // or "1" keeps article 69 and leaves the form's own title unchanged.
                if (m_ParameterList.Count > 1)
                {   // 0 = Articulo69 - 1 = Articulo69B
                    if (m_ParameterList[1].ToString() == "0")
                    {
                        CurrentArticle = CLS_Enums_Info.ArticleType.Articulo69;
                        xLNP020101Frm.Text = "Verificar Articulo 69 " + TVDesc;
                    }

                    if (m_ParameterList[1].ToString() == "1")
                    {
                        CurrentArticle = CLS_Enums_Info.ArticleType.Articulo69B;
                        xLNP020101Frm.Text = "Verificar Articulo 69-B " + TVDesc;
                    }
                }

                // 0 = OriginType.RFC - 1 = OriginType.RazonSocial 2 = OriginType.Link
                if (m_ParameterList.Count > 2 && m_ParameterList[2] != null)
                {
                    if (m_ParameterList[2].ToString() == "0")
                    {
                        Origin = CLS_Enums_Info.OriginType.RFC;
                    }
                    else if (m_ParameterList[2].ToString() == "1")
                    {
                        Origin = CLS_Enums_Info.OriginType.RazonSocial;
                    }
                    else if (m_ParameterList[2].ToString() == "2")
                    {
                        Origin = CLS_Enums_Info.OriginType.Link;
                    }
                }

                if (m_ParameterList.Count > 3)
                {   // 0 = False - 1 = True
                    // Only exactly "1" turns auto-mail on. "0", "true" or any other text leaves it
                    // false.
                    AutoMail = m_ParameterList[3].ToString() == "1";
                }

                if (m_ParameterList.Count > 5)
                {
                    // 0 = Save News - 1 = Update All
                    if (m_ParameterList[5].ToString() == "0")
                    {
                        TotalSaves = CLS_Enums_Info.SaveInvoiceTotals.Nuevos;
                    }
                    else
                    {
                        TotalSaves = CLS_Enums_Info.SaveInvoiceTotals.Todos;
                    }
                }

                // An unlisted module code such as "4" keeps the CXPPivoteHistoricas default.
                if (m_ParameterList.Count > 6)
                {   // 0 = 3.3CFDIs - 1 = 4.0CFDIs - 2 = CXPPivoteCFDIs - 3 = CXPPivoteHistoricas
                    if (m_ParameterList[6].ToString() == "0")
                    {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.CFDIs33;
                    }
                    else if (m_ParameterList[6].ToString() == "1")
                    {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.CFDIs40;
                    }
                    else if (m_ParameterList[6].ToString() == "2")
                    {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.CXPPivoteCFDIs;
                    }
                    else if (m_ParameterList[6].ToString() == "3")
                    {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.CXPPivoteHistoricas;
                    }
                }

                // performForm blocks until the user closes the form, so every property must be set
                // before that call.
                xLNP020101Frm.TipoVerificacion = TipoVerificacion;
                xLNP020101Frm.CurrentArticle = CurrentArticle;
                xLNP020101Frm.Origin = Origin;
                xLNP020101Frm.AutoMail = AutoMail;
                xLNP020101Frm.TotalSaves = TotalSaves;
                xLNP020101Frm.InvoiceMod = InvoiceMod;

                performForm(xLNP020101Frm);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Looks up the suppliers integrator configuration and opens the tracking dialog for it. An
        /// id of 0 or less counts as not found. Any exception, including one raised while the
        /// dialog is open, is rethrown as a new Exception that carries only the prefixed message,
        /// without the original as InnerException.
        /// </summary>
        private void performSuppliers()
        {
            CLS_IntegradorConfigBAL myClase = new CLS_IntegradorConfigBAL();
            try
            {
                int idIntegrador = myClase.GetId("eIntegradorProveedores");
                if (idIntegrador > 0)
                {
                    // using disposes the dialog after ShowDialog returns, because a form shown
                    // modally is not disposed by closing it.
                    using (xEBC860010 mySlt = new xEBC860010())
                    {
                        mySlt.CtrL_SeguimientoEmpresas1.idConfigIntegrador = idIntegrador;
                        mySlt.ShowDialog();
                    }
                }
                else
                {
                    throw new Exception("No se ha encontrado el book.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_ MenuOption: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Same flow as performSuppliers, for the clients integrator.
        /// </summary>
        private void performClients()
        {
            CLS_IntegradorConfigBAL myClase = new CLS_IntegradorConfigBAL();
            try
            {
                int idIntegrador = myClase.GetId("eIntegradorClientes");
                if (idIntegrador > 0)
                {
                    using (xEBC860010 mySlt = new xEBC860010())
                    {
                        mySlt.CtrL_SeguimientoEmpresas1.idConfigIntegrador = idIntegrador;
                        mySlt.ShowDialog();
                    }
                }
                else
                {
                    throw new Exception("No se ha encontrado el book.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_ MenuOption: {0}", ex.Message));
            }
        }

        private void PerformCompanyConfig()
        {
            CLS_BookInfo fact_CompanyConfig = new CLS_BookInfo();
            // The CLS_BookInfo created on the line above is replaced here by the instance that
            // GetBook returns.
            fact_CompanyConfig = new CLS_Book().GetBook("eFact_CompanyInfo");
            using (xEBC110014 mySlt = new xEBC110014())
            {
                mySlt.OnlyOneDocument = true;
                mySlt.BookId = fact_CompanyConfig.Id;
                // Opens the document one below ActualFolio; for example, with ActualFolio 5 the
                // form opens document 4. OnlyOneDocument keeps the editor on that single document.
                mySlt.DocumentNumber = fact_CompanyConfig.ActualFolio - 1;
                mySlt.ShowDialog();
            }
        }

        /// <summary>
        /// Shows a single XML result. A comma in ID means several ids were passed, and this is
        /// refused with a message. Otherwise ID must be numeric, or Convert.ToInt32 throws
        /// FormatException.
        /// </summary>
        private void PerformVerXML(string ID, CLS_Enums_Info.InvoicesModule Module)
        {
            if (!ID.Contains(","))
            {
                xLNP050101 xLNP050101Frm = new xLNP050101();
                ComprobantesBAL comprobantesBAL = new ComprobantesBAL();
                CLS_ResultInfo resultInfo = new CLS_ResultInfo();

                resultInfo = comprobantesBAL.GetResult(Convert.ToInt32(ID), Module);
                xLNP050101Frm.ResulXML = resultInfo;

                xLNP050101Frm.ShowDialog();
            }
            else
            {
                MessageBox.Show("Solo debe seleccionar un xml para poder visualizarlo.", "Ver XML", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Asks for confirmation, lets the user pick a target folder, then passes the raw
        /// comma-separated id string, not the split array, to DownloadXMLSubSet.
        /// </summary>
        private void PerformDescXML(string IDs, CLS_Enums_Info.InvoicesModule Module)
        {
            if (MessageBox.Show("¿Desea descargar los XMLs seleccionados?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                string FolderToSave = string.Empty;
                ComprobantesBAL comprobantesBAL = new ComprobantesBAL();
                char delimitador = ',';
                string[] arrayIDs = IDs.Split(delimitador);

                if (arrayIDs.Length == 0)
                {
                    MessageBox.Show("No se ha seleccionado XMLs a descargar.", "", MessageBoxButtons.OK);
                    return;
                }

                // The save dialog serves as a folder picker: only the directory of the chosen path
                // is kept, and the file name is discarded. Cancelling leaves FolderToSave empty,
                // and the download is skipped without a message.
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.FileName = "Save Here";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    FolderToSave = System.IO.Path.GetDirectoryName(saveFileDialog1.FileName);
                }

                if (!string.IsNullOrEmpty(FolderToSave))
                {
                    comprobantesBAL.DownloadXMLSubSet(IDs, Module, FolderToSave);
                }
            }
            else
            {
                MessageBox.Show("Descargar de XMLs cancelados.", "", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Opens the PDFs for the given ids. The direction comes from the first origin only, so
        /// "Proveedores,Clientes" treats every PDF as Input. The comparison is exact and
        /// case-sensitive, so "proveedores" gives Output.
        /// </summary>
        private void PerformVerPDF(string IDs, CLS_Enums_Info.InvoicesModule Module, string Origen)
        {
            char delimitador = ',';
            string[] arrayIDs = IDs.Split(delimitador);
            string[] arrayOrigenes = Origen.Split(delimitador);

            if (arrayIDs.Length == 0)
            {
                MessageBox.Show("No se ha seleccionado PDF a visualizar.", "", MessageBoxButtons.OK);
                return;
            }

            ComprobantesBAL comprobantesBAL = new ComprobantesBAL();
            comprobantesBAL.VisualizarPDFSubSet(IDs, Module, (arrayOrigenes[0] == "Proveedores" ? CLS_Enums_Info.eCFDDirection.Input : CLS_Enums_Info.eCFDDirection.Output));
        }

        /// <summary>
        /// Same confirmation and folder-picking flow as PerformDescXML, for PDFs. The direction is
        /// taken from the first origin, as in PerformVerPDF.
        /// </summary>
        private void PerformDescargarPDF(string IDs, CLS_Enums_Info.InvoicesModule Module, string Origen)
        {
            if (MessageBox.Show("¿Desea descargar los PDFs seleccionados?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                string FolderToSave = string.Empty;
                ComprobantesBAL comprobantesBAL = new ComprobantesBAL();
                char delimitador = ',';
                string[] arrayIDs = IDs.Split(delimitador);
                string[] arrayOrigenes = Origen.Split(delimitador);

                if (arrayIDs.Length == 0)
                {
                    MessageBox.Show("No se ha seleccionado PDF a descargar.", "", MessageBoxButtons.OK);
                    return;
                }

                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.FileName = "Save Here";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    FolderToSave = System.IO.Path.GetDirectoryName(saveFileDialog1.FileName);
                }

                if (!string.IsNullOrEmpty(FolderToSave))
                {
                    comprobantesBAL.DownloadPDFSubSet(IDs, Module, FolderToSave,
                    (arrayOrigenes[0] == "Proveedores" ? CLS_Enums_Info.eCFDDirection.Input : CLS_Enums_Info.eCFDDirection.Output));
                }
            }
            else
            {
                MessageBox.Show("Descargar de PDFs cancelados.", "", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Reads seven codes at fixed indexes 0–6 with no count check, so the list needs at least
        /// seven entries or the indexer throws ArgumentOutOfRangeException. Most codes are two-way:
        /// exactly "0" picks the first value and anything else picks the second.
        /// </summary>
        private void PerformReporteCOncentrado(List<string> m_ParameterList)
        {
            if (m_ParameterList != null)
            {
                xLNP110101 xLNP110101Frm = new xLNP110101();
                CLS_VerificationLNBL verificationLNBL = new CLS_VerificationLNBL("");

                CLS_Enums_Info.ArticleType type = CLS_Enums_Info.ArticleType.Articulo69;
                CLS_Enums_Info.ConcentratedReport details = CLS_Enums_Info.ConcentratedReport.Detallado;
                CLS_Enums_Info.InvoicesModule InvoiceModule = CLS_Enums_Info.InvoicesModule.CFDIs33;

                CLS_Enums_Info.SendMail Sendmail = CLS_Enums_Info.SendMail.Si;
                CLS_Enums_Info.DeleteFile DeleteFile = CLS_Enums_Info.DeleteFile.Si;
                CLS_Enums_Info.OriginType OriginType = CLS_Enums_Info.OriginType.RFC;
                CLS_Enums_Info.TotalInvoices TotalFacturas = CLS_Enums_Info.TotalInvoices.Aceptada;

                if (m_ParameterList[0].ToString() == "0")
                {
                    type = CLS_Enums_Info.ArticleType.Articulo69;
                }
                else
                {
                    type = CLS_Enums_Info.ArticleType.Articulo69B;
                }

                if (m_ParameterList[1].ToString() == "0")
                {
                    details = CLS_Enums_Info.ConcentratedReport.Detallado;
                }
                else
                {
                    details = CLS_Enums_Info.ConcentratedReport.Simple;
                }

                if (m_ParameterList[2].ToString() == "0")
                {
                    TotalFacturas = CLS_Enums_Info.TotalInvoices.Aceptada;
                }
                else
                {
                    TotalFacturas = CLS_Enums_Info.TotalInvoices.NoAceptada;
                }

                // Module codes here are "0" for CFDIs33, "1" for CFDIs40, and anything else for
                // CXPPivoteCFDIs. No code selects CXPPivoteHistoricas, unlike the article helpers,
                // where "3" selects it.
                if (m_ParameterList[3].ToString() == "0")
                {
                    InvoiceModule = CLS_Enums_Info.InvoicesModule.CFDIs33;
                }
                else
                    if (m_ParameterList[3].ToString() == "1")
                {
                    InvoiceModule = CLS_Enums_Info.InvoicesModule.CFDIs40;
                }
                else
                {
                    InvoiceModule = CLS_Enums_Info.InvoicesModule.CXPPivoteCFDIs;
                }

                // Here "0" means send mail (SendMail.Si) and any other value means no. This is the
                // reverse of the AutoMail code in the article helpers, where "1" means yes.
                if (m_ParameterList[4].ToString() == "0")
                {
                    Sendmail = CLS_Enums_Info.SendMail.Si;
                }
                else
                {
                    Sendmail = CLS_Enums_Info.SendMail.No;
                }

                // Likewise, "0" selects DeleteFile.Si and anything else selects DeleteFile.No.
                if (m_ParameterList[5].ToString() == "0")
                {
                    DeleteFile = CLS_Enums_Info.DeleteFile.Si;
                }
                else
                {
                    DeleteFile = CLS_Enums_Info.DeleteFile.No;
                }

                // Origin codes 0, 1 and 2 work as in performArticulo69, and any other value keeps
                // RFC.
                if (m_ParameterList[6].ToString() == "0")
                {
                    OriginType = CLS_Enums_Info.OriginType.RFC;
                }
                else
                    if (m_ParameterList[6].ToString() == "1")
                {
                    OriginType = CLS_Enums_Info.OriginType.RazonSocial;
                }
                else if (m_ParameterList[6].ToString() == "2")
                {
                    OriginType = CLS_Enums_Info.OriginType.Link;
                }

                xLNP110101Frm.Article = type;
                xLNP110101Frm.Detalles = details;
                xLNP110101Frm.Modulo = InvoiceModule;
                xLNP110101Frm.DeleteFile = DeleteFile;
                xLNP110101Frm.SendMail = Sendmail;
                xLNP110101Frm.OriginType = OriginType;
                xLNP110101Frm.TotalFacturas = TotalFacturas;
                // The title depends on the article only, so any parameter 0 other than "0" is
                // titled 69B.
                if (type == CLS_Enums_Info.ArticleType.Articulo69)
                    xLNP110101Frm.Text = "Reporte Concentrado x Divisiones Articulo 69";
                else
                    xLNP110101Frm.Text = "Reporte Concentrado x Divisiones Articulo 69B";
                performForm(xLNP110101Frm);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Reads only parameter 0: "0" and "1" set the article and the title, and any other value
        /// opens the form with its own defaults. At least one entry is required.
        /// </summary>
        private void performArticulo69And69BHistorial(List<string> m_ParameterList)
        {
            if (m_ParameterList != null)
            {
                BitacoraByDivisionForm xLNP150101Frm = new Forms.Reportes.BitacoraByDivisionForm();

                if (m_ParameterList[0].ToString() == "0")
                {
                    xLNP150101Frm.CurrentArticle = CLS_Enums_Info.ArticleType.Articulo69;
                    xLNP150101Frm.Text = "Bitacora Verificaciones Articulo 69 Concentrado";
                }

                if (m_ParameterList[0].ToString() == "1")
                {
                    xLNP150101Frm.CurrentArticle =   CLS_Enums_Info.ArticleType.Articulo69B;
                    xLNP150101Frm.Text = "Bitacora Verificaciones Articulo 69-B Concentrado";
                }
                performForm(xLNP150101Frm);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Points the global CONFIG at a project, and does nothing for ids of 0 or less. The
        /// project comes from the local projects file or, if it is absent there, from the license
        /// web service. If neither has it, or the connection to the book database fails, a message
        /// is shown and the whole process exits with code 0.
        /// </summary>
        private void VerifySelectProject(int idProject)
        {
            if (Convert.ToInt32(idProject) > 0)
            {
                CLS_ProjectInfo myProject = new CLS_Project().GetProjectFromSys(Convert.ToInt32(idProject));

                if (myProject == null)
                {
                    // The call carries a SOAP header whose user name and password pass through
                    // CLS_Encryption.Encrypt first. The service object is disposed when the using
                    // block ends.
                    using (Service serviceLicense = new Service())
                    {
                        serviceLicense.AuthSoapHdValue = new AuthSoapHd();
                        serviceLicense.AuthSoapHdValue.UserName = CLS_Encryption.Encrypt("usuario.licencias");
                        serviceLicense.AuthSoapHdValue.Password = CLS_Encryption.Encrypt("<LICENSE_SERVICE_PASSWORD>");
                        LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService.CLS_ProjectInfo oProjectsInfo = serviceLicense.GetProject(Convert.ToInt32(idProject));

                        if (oProjectsInfo == null)
                        {
                            MessageBox.Show(string.Format("No fue posible encontrar al proyecto [{0}] especificado en el Projects.sys", idProject));
                            // Environment.Exit ends the process here, so the code below never sees
                            // a null oProjectsInfo.
                            System.Environment.Exit(0);
                        }

                        // A project built from the service gets IdSerial 0 and an empty
                        // LicenseSerial, so CONFIG.LicenseCode becomes "0" for it.
                        myProject = new CLS_ProjectInfo();
                        myProject.EstuderDatabase = oProjectsInfo.EstuderDatabsase;
                        myProject.PasswordDatabase = oProjectsInfo.PasswordDatabase;
                        myProject.EbookDatabase = oProjectsInfo.EbookDatabase;
                        myProject.PasswordPassword = oProjectsInfo.PasswordPassword;
                        myProject.ConfigurationName = oProjectsInfo.ConfigurationName;
                        myProject.PasswordServer = oProjectsInfo.PasswordServer;
                        myProject.PasswordUser = oProjectsInfo.PasswordUser;
                        myProject.IdSerial = 0;
                        myProject.Id = oProjectsInfo.Id;
                        myProject.LicenseObjectId = oProjectsInfo.LicenseObjectId;
                        myProject.LicenseSerial = String.Empty;
                    }

                }

                // CONFIG is a shared global, so these values replace whatever an earlier step such
                // as ChangeConfig99Connection set. Server comes from PasswordServer, Username from
                // PasswordUser and Password from PasswordPassword.
                CONFIG.DbEstuder = myProject.EstuderDatabase;
                CONFIG.DbPass = myProject.PasswordDatabase;
                CONFIG.DbSystem = myProject.EbookDatabase;
                CONFIG.Password = myProject.PasswordPassword;
                CONFIG.ProjectName = myProject.ConfigurationName;
                CONFIG.Server = myProject.PasswordServer;
                CONFIG.Username = myProject.PasswordUser;
                CONFIG.LicenseCode = myProject.IdSerial.ToString();
                CONFIG.ProjectCode = myProject.Id.ToString();
                CONFIG.LicenseObjectId = myProject.LicenseObjectId;
                CONFIG.LicenseSerial = myProject.LicenseSerial;

                // A non-empty user name selects SQL authentication, and an empty or null one
                // selects integrated security. Every part is trimmed; for example, server "srv ",
                // user "u", password "p" and DbSystem "db" give
                // "server=srv;uid=u;pwd=p;database=db".
                if (!String.IsNullOrEmpty(CONFIG.Username))
                {
                    CONFIG.SystemConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}", CONFIG.Server.ToString().Trim(), CONFIG.Username.ToString().Trim(), CONFIG.Password.ToString().Trim(), CONFIG.DbSystem.ToString().Trim());
                    CONFIG.PassConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}", CONFIG.Server.ToString().Trim(), CONFIG.Username.ToString().Trim(), CONFIG.Password.ToString().Trim(), CONFIG.DbPass.ToString().Trim());
                    CONFIG.EstuderConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}", CONFIG.Server.ToString().Trim(), CONFIG.Username.ToString().Trim(), CONFIG.Password.ToString().Trim(), CONFIG.DbEstuder.ToString().Trim());
                }
                else
                {
                    CONFIG.SystemConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", CONFIG.DbSystem.ToString().Trim(), CONFIG.Server.ToString().Trim());
                    CONFIG.PassConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", CONFIG.DbPass.ToString().Trim(), CONFIG.Server.ToString().Trim());
                    CONFIG.EstuderConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", CONFIG.DbEstuder.ToString().Trim(), CONFIG.Server.ToString().Trim());
                }

                // The upper-case names are filled crosswise: CONN_STRING_SIST gets the Estuder
                // string and CONN_STRING_BOOK gets the system string.
                CONFIG.CONN_STRING_SIST = CONFIG.EstuderConnectionString;
                CONFIG.CONN_STRING_PASS = CONFIG.PassConnectionString;
                CONFIG.CONN_STRING_BOOK = CONFIG.SystemConnectionString;
                CONFIG.CLAVE_SISTEMA = BlackListsNET.Properties.Resources.ProgramName;

                // Only the system connection is tested here; the Pass and Estuder strings are not
                // checked.
                if (!SqlHelper.VerifyDatabaseConnection(CONFIG.SystemConnectionString))
                {
                    MessageBox.Show(string.Format("No fue posible contectarse al proyecto especificado: {0}", idProject));
                    System.Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// Calls CLS_Execute.GetParameters and discards every exception it raises, so PerformOption
        /// always goes on to the project and option steps.
        /// </summary>
        private void GetParameters()
        {
            string param = string.Empty;
            try
            {
                CLS_Execute myClass = new CLS_Execute();
                myClass.GetParameters();
            }
            catch { }
        }

        private void performArticulo69_SAT_DOF_NOTGeneral(List<string> m_ParameterList)
        {
            CLS_Enums_Info.VerificationType TipoVerificacion = CLS_Enums_Info.VerificationType.Local;
            CLS_Enums_Info.ArticleType CurrentArticle = CLS_Enums_Info.ArticleType.Articulo69;
            CLS_Enums_Info.OriginType Origin = CLS_Enums_Info.OriginType.RFC;
            bool AutoMail = false;
            CLS_Enums_Info.SaveInvoiceTotals TotalSaves = CLS_Enums_Info.SaveInvoiceTotals.Nuevos;

            CLS_Enums_Info.InvoicesModule InvoiceMod = CLS_Enums_Info.InvoicesModule.CXPPivoteHistoricas;

            if (m_ParameterList != null)
            {
                string TVDesc = "";
                xLNP020111 xLNP020101Frm = new xLNP020111();

                if (m_ParameterList[0].ToString() == "0")
                {
                    TipoVerificacion = CLS_Enums_Info.VerificationType.WebService;
                    TVDesc = "Web Service";
                }

                if (m_ParameterList[0].ToString() == "1")
                {
                    TipoVerificacion = CLS_Enums_Info.VerificationType.Local;
                    TVDesc = "Local";
                }

                if (m_ParameterList.Count > 1)
                {   // 0 = Articulo69 - 1 = Articulo69B
                    if (m_ParameterList[1].ToString() == "0")
                    {
                        CurrentArticle = CLS_Enums_Info.ArticleType.Articulo69;
                        xLNP020101Frm.Text = "Verificar Articulo 69 " + TVDesc + " General.";
                    }

                    if (m_ParameterList[1].ToString() == "1")
                    {
                        CurrentArticle = CLS_Enums_Info.ArticleType.Articulo69B;
                        xLNP020101Frm.Text = "Verificar Articulo 69-B " + TVDesc + " General.";
                    }
                }

                // 0 = OriginType.RFC - 1 = OriginType.RazonSocial 2 = OriginType.Link
                if (m_ParameterList.Count > 2 && m_ParameterList[2] != null)
                {
                    if (m_ParameterList[2].ToString() == "0")
                    {
                        Origin = CLS_Enums_Info.OriginType.RFC;
                    }
                    else if (m_ParameterList[2].ToString() == "1")
                    {
                        Origin = CLS_Enums_Info.OriginType.RazonSocial;
                    }
                    else if (m_ParameterList[2].ToString() == "2")
                    {
                        Origin = CLS_Enums_Info.OriginType.Link;
                    }
                }

                if (m_ParameterList.Count > 3)
                {   // 0 = False - 1 = True
                    AutoMail = m_ParameterList[3].ToString() == "1";
                }

                if (m_ParameterList.Count > 5)
                {
                    // 0 = Save News - 1 = Update All
                    if (m_ParameterList[5].ToString() == "0")
                    {
                        TotalSaves = CLS_Enums_Info.SaveInvoiceTotals.Nuevos;
                    }
                    else
                    {
                        TotalSaves = CLS_Enums_Info.SaveInvoiceTotals.Todos;
                    }
                }

                if (m_ParameterList.Count > 6)
                {   // 0 = 3.3CFDIs - 1 = 4.0CFDIs - 2 = CXPPivoteCFDIs - 3 = CXPPivoteHistoricas
                    if (m_ParameterList[6].ToString() == "0")
                    {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.CFDIs33;
                    }
                    else if (m_ParameterList[6].ToString() == "1")
                    {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.CFDIs40;
                    }
                    else if (m_ParameterList[6].ToString() == "2")
                    {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.CXPPivoteCFDIs;
                    }
                    else if (m_ParameterList[6].ToString() == "3")
                    {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.CXPPivoteHistoricas;
                    }
                }

                xLNP020101Frm.TipoVerificacion = TipoVerificacion;
                xLNP020101Frm.CurrentArticle = CurrentArticle;
                xLNP020101Frm.Origin = Origin;
                xLNP020101Frm.AutoMail = AutoMail;
                xLNP020101Frm.TotalSaves = TotalSaves;
                xLNP020101Frm.InvoiceMod = InvoiceMod;
                // This is the only setting not taken from the parameters, and it is what separates
                // this run from one built by performArticulo69.
                xLNP020101Frm.OriginVer = CLS_Enums_Info.OriginVerification.SatDof;

                performForm(xLNP020101Frm);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same layout as performArticulo69 and the same BlackListVerificationForm, but marked
        /// SatDof and titled with an " Individual" suffix.
        /// </summary>
        private void performArticulo69_SAT_DOF_NOTIndividual(List<string> m_ParameterList)
        {
            CLS_Enums_Info.VerificationType TipoVerificacion = CLS_Enums_Info.VerificationType.Local;
            CLS_Enums_Info.ArticleType CurrentArticle = CLS_Enums_Info.ArticleType.Articulo69;
            CLS_Enums_Info.OriginType Origin = CLS_Enums_Info.OriginType.RFC;
            bool AutoMail = false;
            CLS_Enums_Info.SaveInvoiceTotals TotalSaves = CLS_Enums_Info.SaveInvoiceTotals.Nuevos;

            CLS_Enums_Info.InvoicesModule InvoiceMod = CLS_Enums_Info.InvoicesModule.CXPPivoteHistoricas;


            if (m_ParameterList != null)
            {
                string TVDesc = "";
                BlackListVerificationForm xLNP020101Frm = new BlackListVerificationForm();

                if (m_ParameterList[0].ToString() == "0")
                {
                    TipoVerificacion = CLS_Enums_Info.VerificationType.WebService;
                    TVDesc = "Web Service";
                }

                if (m_ParameterList[0].ToString() == "1")
                {
                    TipoVerificacion = CLS_Enums_Info.VerificationType.Local;
                    TVDesc = "Local";
                }

                if (m_ParameterList.Count > 1)
                {   // 0 = Articulo69 - 1 = Articulo69B
                    if (m_ParameterList[1].ToString() == "0")
                    {
                        CurrentArticle = CLS_Enums_Info.ArticleType.Articulo69;
                        xLNP020101Frm.Text = "Verificar Articulo 69 " + TVDesc + " Individual";
                    }

                    if (m_ParameterList[1].ToString() == "1")
                    {
                        CurrentArticle = CLS_Enums_Info.ArticleType.Articulo69B;
                        xLNP020101Frm.Text = "Verificar Articulo 69-B " + TVDesc + " Individual";
                    }
                }

                // 0 = OriginType.RFC - 1 = OriginType.RazonSocial 2 = OriginType.Link
                if (m_ParameterList.Count > 2 && m_ParameterList[2] != null)
                {
                    if (m_ParameterList[2].ToString() == "0")
                    {
                        Origin = CLS_Enums_Info.OriginType.RFC;
                    }
                    else if (m_ParameterList[2].ToString() == "1")
                    {
                        Origin = CLS_Enums_Info.OriginType.RazonSocial;
                    }
                    else if (m_ParameterList[2].ToString() == "2")
                    {
                        Origin = CLS_Enums_Info.OriginType.Link;
                    }
                }

                if (m_ParameterList.Count > 3)
                {   // 0 = False - 1 = True
                    AutoMail = m_ParameterList[3].ToString() == "1";
                }

                if (m_ParameterList.Count > 5)
                {
                    // 0 = Save News - 1 = Update All
                    if (m_ParameterList[5].ToString() == "0")
                    {
                        TotalSaves = CLS_Enums_Info.SaveInvoiceTotals.Nuevos;
                    }
                    else
                    {
                        TotalSaves = CLS_Enums_Info.SaveInvoiceTotals.Todos;
                    }
                }

                if (m_ParameterList.Count > 6)
                {   // 0 = 3.3CFDIs - 1 = 4.0CFDIs - 2 = CXPPivoteCFDIs - 3 = CXPPivoteHistoricas
                    if (m_ParameterList[6].ToString() == "0")
                    {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.CFDIs33;
                    }
                    else if (m_ParameterList[6].ToString() == "1")
                    {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.CFDIs40;
                    }
                    else if (m_ParameterList[6].ToString() == "2")
                    {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.CXPPivoteCFDIs;
                    }
                    else if (m_ParameterList[6].ToString() == "3")
                    {
                        InvoiceMod = CLS_Enums_Info.InvoicesModule.CXPPivoteHistoricas;
                    }
                }

                xLNP020101Frm.TipoVerificacion = TipoVerificacion;
                xLNP020101Frm.CurrentArticle = CurrentArticle;
                xLNP020101Frm.Origin = Origin;
                xLNP020101Frm.AutoMail = AutoMail;
                xLNP020101Frm.TotalSaves = TotalSaves;
                xLNP020101Frm.InvoiceMod = InvoiceMod;
                xLNP020101Frm.OriginVer = CLS_Enums_Info.OriginVerification.SatDof;

                performForm(xLNP020101Frm);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Works like PerformReporteCOncentrado without the detail and invoice-total codes, so the
        /// indexes shift: 0 article, 1 module, 2 mail, 3 delete, 4 origin. All five are read
        /// without a count check, so at least five entries are required.
        /// </summary>
        private void PerformReporteCOncentrado2(List<string> m_ParameterList)
        {
            if (m_ParameterList != null)
            {
                xLNP180010 xLNP110101Frm = new xLNP180010();
                CLS_VerificationLNBL verificationLNBL = new CLS_VerificationLNBL("");

                CLS_Enums_Info.ArticleType type = CLS_Enums_Info.ArticleType.Articulo69;
                CLS_Enums_Info.InvoicesModule InvoiceModule = CLS_Enums_Info.InvoicesModule.CFDIs33;

                CLS_Enums_Info.SendMail Sendmail = CLS_Enums_Info.SendMail.Si;
                CLS_Enums_Info.DeleteFile DeleteFile = CLS_Enums_Info.DeleteFile.Si;
                CLS_Enums_Info.OriginType OriginType = CLS_Enums_Info.OriginType.RFC;

                if (m_ParameterList[0].ToString() == "0")
                {
                    type = CLS_Enums_Info.ArticleType.Articulo69;
                }
                else
                {
                    type = CLS_Enums_Info.ArticleType.Articulo69B;
                }

                // Module codes match PerformReporteCOncentrado: any value other than "0" or "1"
                // gives CXPPivoteCFDIs.
                if (m_ParameterList[1].ToString() == "0")
                {
                    InvoiceModule = CLS_Enums_Info.InvoicesModule.CFDIs33;
                }
                else
                    if (m_ParameterList[1].ToString() == "1")
                {
                    InvoiceModule = CLS_Enums_Info.InvoicesModule.CFDIs40;
                }
                else
                {
                    InvoiceModule = CLS_Enums_Info.InvoicesModule.CXPPivoteCFDIs;
                }

                // As in the other report, "0" means send mail and any other value means no.
                if (m_ParameterList[2].ToString() == "0")
                {
                    Sendmail = CLS_Enums_Info.SendMail.Si;
                }
                else
                {
                    Sendmail = CLS_Enums_Info.SendMail.No;
                }

                if (m_ParameterList[3].ToString() == "0")
                {
                    DeleteFile = CLS_Enums_Info.DeleteFile.Si;
                }
                else
                {
                    DeleteFile = CLS_Enums_Info.DeleteFile.No;
                }

                if (m_ParameterList[4].ToString() == "0")
                {
                    OriginType = CLS_Enums_Info.OriginType.RFC;
                }
                else
                    if (m_ParameterList[4].ToString() == "1")
                {
                    OriginType = CLS_Enums_Info.OriginType.RazonSocial;
                }
                else if (m_ParameterList[4].ToString() == "2")
                {
                    OriginType = CLS_Enums_Info.OriginType.Link;
                }

                xLNP110101Frm.Article = type;
                xLNP110101Frm.Modulo = InvoiceModule;
                xLNP110101Frm.DeleteFile = DeleteFile;
                xLNP110101Frm.SendMail = Sendmail;
                xLNP110101Frm.OriginType = OriginType;
                // The title depends on the article only, as in PerformReporteCOncentrado.
                if (type == CLS_Enums_Info.ArticleType.Articulo69)
                    xLNP110101Frm.Text = "Reporte Concentrado x Divisiones Articulo 69";
                else
                    xLNP110101Frm.Text = "Reporte Concentrado x Divisiones Articulo 69B";
                performForm(xLNP110101Frm);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Runs the table check unattended for a process that listens on the pipe named by Server,
        /// then ends this process whatever the outcome.
        /// </summary>
        private void ChkAuto()
        {
            try
            {
                ClientStream = new System.IO.Pipes.NamedPipeClientStream(Server);
                CHKBlackListsNET assemblyBook = new CHKBlackListsNET();
                // Connect with no argument waits without a timeout until the pipe server accepts.
                ClientStream.Connect();

                // Progress 0 and 100 are both sent before the check starts. Any later percentages
                // come only from the handler attached to the ProgressPercent event.
                ProgressPercent(0);
                assemblyBook.ProgressPercent += new CHKBlackListsNET.ProgressPercentEventHandler(ProgressPercent);

                ProgressPercent(100);

                assemblyBook.ExecuteAssemblyBookStructure();
            }
            catch (Exception ex)
            {
                // Errors go to the pipe as "[ERROR]:" plus the message. If opening the pipe was
                // what failed, this write fails as well, but the finally block still runs.
                SendMessage(string.Format("[ERROR]:{0}", ex.Message));
            }
            finally
            {
                // Exit(0) runs on success and failure alike, so only the pipe messages tell the
                // two apart.
                System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// Each percentage becomes "[PROGRESS]" followed by the number; for example, 45 is sent as
        /// "[PROGRESS]45".
        /// </summary>
        private void ProgressPercent(int Percent)
        {
            SendMessage("[PROGRESS]" + Percent.ToString());
        }

        /// <summary>
        /// Writes the text as ASCII with no separator or length prefix, so consecutive messages
        /// arrive back to back, such as "[PROGRESS]0[PROGRESS]100". Non-ASCII characters, such as
        /// accented letters in an error message, arrive as '?'.
        /// </summary>
        private void SendMessage(string Message)
        {
            byte[] outBuffer = System.Text.Encoding.ASCII.GetBytes(Message);
            ClientStream.Write(outBuffer, 0, outBuffer.Length);
        }

        /// <summary>
        /// Switches CONFIG to the project named by a [ProjectId=n] parameter, using the same lookup
        /// and connection-string steps as VerifySelectProject, but it throws on failure instead of
        /// exiting. Every exception is rethrown with a "ChangeConfig99Connection: " prefix. A list
        /// without the tag changes nothing.
        /// </summary>
        private void ChangeConfig99Connection(List<string> paramList)
        {
            try
            {
                if (paramList != null && paramList.Count > 0)
                {
                    string ParamProjectId = paramList.Find(x => x.Contains("[ProjectId="));

                    if (!string.IsNullOrEmpty(ParamProjectId))
                    {
                        // Takes the first run of digits in the entry, so "[ProjectId=27]" gives
                        // "27". An entry with no digits yields an empty string, which
                        // Convert.ToInt32 rejects with FormatException. There is no check for an
                        // id above zero, so id 0 is looked up too.
                        string SProject = System.Text.RegularExpressions.Regex.Match(ParamProjectId, @"\d+").Value;
                        CLS_ProjectInfo myProject = new CLS_Project().GetProjectFromSys(Convert.ToInt32(SProject));

                        if (myProject == null)
                        {
                            using (Service serviceLicense = new Service())
                            {
                                serviceLicense.AuthSoapHdValue = new AuthSoapHd();
                                serviceLicense.AuthSoapHdValue.UserName = CLS_Encryption.Encrypt("usuario.licencias");
                                serviceLicense.AuthSoapHdValue.Password = CLS_Encryption.Encrypt("<LICENSE_SERVICE_PASSWORD>");
                                LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService.CLS_ProjectInfo oProjectsInfo = serviceLicense.GetProject(Convert.ToInt32(SProject));

                                if (oProjectsInfo == null)
                                {
                                    // Throwing here leaves the method before CONFIG is touched, so
                                    // the previous settings stay in effect.
                                    throw new Exception(string.Format($"No fue posible encontrar al proyecto [{ SProject }] especificado en el Projects.sys"));
                                }

                                myProject = new CLS_ProjectInfo();
                                myProject.EstuderDatabase = oProjectsInfo.EstuderDatabsase;
                                myProject.PasswordDatabase = oProjectsInfo.PasswordDatabase;
                                myProject.EbookDatabase = oProjectsInfo.EbookDatabase;
                                myProject.PasswordPassword = oProjectsInfo.PasswordPassword;
                                myProject.ConfigurationName = oProjectsInfo.ConfigurationName;
                                myProject.PasswordServer = oProjectsInfo.PasswordServer;
                                myProject.PasswordUser = oProjectsInfo.PasswordUser;
                                myProject.IdSerial = 0;
                                myProject.Id = oProjectsInfo.Id;
                                myProject.LicenseObjectId = oProjectsInfo.LicenseObjectId;
                                myProject.LicenseSerial = String.Empty;
                            }
                        }

                        // From here on the assignments match VerifySelectProject. A failed
                        // connection test below is raised only after CONFIG has already been
                        // overwritten.
                        CONFIG.DbEstuder = myProject.EstuderDatabase;
                        CONFIG.DbPass = myProject.PasswordDatabase;
                        CONFIG.DbSystem = myProject.EbookDatabase;
                        CONFIG.Password = myProject.PasswordPassword;
                        CONFIG.ProjectName = myProject.ConfigurationName;
                        CONFIG.Server = myProject.PasswordServer;
                        CONFIG.Username = myProject.PasswordUser;
                        CONFIG.LicenseCode = myProject.IdSerial.ToString();
                        CONFIG.ProjectCode = myProject.Id.ToString();
                        CONFIG.LicenseObjectId = myProject.LicenseObjectId;
                        CONFIG.LicenseSerial = myProject.LicenseSerial;

                        if (!string.IsNullOrEmpty(CONFIG.Username))
                        {
                            CONFIG.SystemConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}", CONFIG.Server.ToString().Trim(), CONFIG.Username.ToString().Trim(), CONFIG.Password.ToString().Trim(), CONFIG.DbSystem.ToString().Trim());
                            CONFIG.PassConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}", CONFIG.Server.ToString().Trim(), CONFIG.Username.ToString().Trim(), CONFIG.Password.ToString().Trim(), CONFIG.DbPass.ToString().Trim());
                            CONFIG.EstuderConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}", CONFIG.Server.ToString().Trim(), CONFIG.Username.ToString().Trim(), CONFIG.Password.ToString().Trim(), CONFIG.DbEstuder.ToString().Trim());
                        }
                        else
                        {
                            CONFIG.SystemConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", CONFIG.DbSystem.ToString().Trim(), CONFIG.Server.ToString().Trim());
                            CONFIG.PassConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", CONFIG.DbPass.ToString().Trim(), CONFIG.Server.ToString().Trim());
                            CONFIG.EstuderConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", CONFIG.DbEstuder.ToString().Trim(), CONFIG.Server.ToString().Trim());
                        }

                        CONFIG.CONN_STRING_SIST = CONFIG.EstuderConnectionString;
                        CONFIG.CONN_STRING_PASS = CONFIG.PassConnectionString;
                        CONFIG.CONN_STRING_BOOK = CONFIG.SystemConnectionString;
                        CONFIG.CLAVE_SISTEMA = BlackListsNET.Properties.Resources.ProgramName;

                        // Only the system connection is tested. On failure the exception is
                        // wrapped by the catch below, like every other error in this method.
                        if (!SqlHelper.VerifyDatabaseConnection(CONFIG.SystemConnectionString))
                        {
                            throw new Exception(string.Format($"No fue posible contectarse al proyecto especificado: { SProject }"));
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"ChangeConfig99Connection: { ex.Message }");
            }
        }
    }
}
