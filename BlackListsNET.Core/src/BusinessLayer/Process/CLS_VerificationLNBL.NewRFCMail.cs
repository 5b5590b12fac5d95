/*
 * Builds a report of newly found RFCs for an article 69 or 69B check, fills an HTML email template
 * from company data, client configuration and verification history, exports the report tables to
 * Excel files, compresses them, mails them as attachments and deletes the temporary files.
 * Progress is reported through the background callback, and failures are recorded with AddError
 * while the caller's ref flag is set. The same partial class also holds wrappers that start
 * list-processing methods on a new thread only when a form is attached, and a lookup that formats
 * the date of the latest verification for an article.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading; 

using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using DevExpress.XtraEditors;

using LORVAVEX.PROCNASA.BusinessLayer;

using RFCDOF_DOF69BBL = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF.CLS_RFCDOF69BBAL;
using RFCNOTIFICACIONES_BloqueosBL = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones.CLS_RFCNotificaciones69BBAL;
using RESUMEN_GENERALBL = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.CLS_ResumenGenLNBAL;

using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
 
  
namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        #region "--Archivos--"
        
        #region "--Descarga de archivo General--"
            #region "--SendMailNewRFC--"
            /// <summary>
            /// Reads the report tables for the last Rango days, optionally stops when nothing is
            /// new, merges the template, writes and compresses one attachment per table, resolves
            /// recipients, sends the mail and then removes the temporary files. Every step runs
            /// inside one try, so any exception that escapes the inner cleanup block sets _result
            /// to false and is logged under the "SendMailNewRFC:" prefix.
            /// </summary>
            public void SendMailNewRFC(CLS_BackgroundCallBack callback, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.DeleteFile DeleteFile, CLS_Enums_Info.SendMailAlways SendMailAlways, int Rango, string EmailTo, string EmailCC,ref bool _result)
            {
                try
                {
                    // One business object per report source: the article 69 list, the 69B list,
                    // the DOF list, the notifications list and the general summary. Only the first
                    // is used for article 69; the other four are used for 69B.
                    CLS_Articulo69BAL RFCSOnly69bControl = new CLS_Articulo69BAL();
                    CLS_Articulo69B_BAL RFCSOnly69bControl2 = new CLS_Articulo69B_BAL();
                    RFCDOF_DOF69BBL RFCSOnly69bControl3 = new RFCDOF_DOF69BBL();
                    RFCNOTIFICACIONES_BloqueosBL RFCSOnly69bControl4 = new RFCNOTIFICACIONES_BloqueosBL();
                    RESUMEN_GENERALBL RFCSOnly69bControl5 = new RESUMEN_GENERALBL();
                    // The tables start empty rather than null, so the later null checks only catch
                    // a null returned by a report call.
                    DataTable dtb_RFCS69B = new DataTable();
                    DataTable dtb_RFCS69B_DOF = new DataTable();
                    DataTable dtb_RFCS69B_NOTIF = new DataTable();
                    DataTable dtb_RESUMENGENERAL = new DataTable();

                    // Stays empty when a company is configured, so a name like "SAT__" plus the
                    // time digits has nothing between its two underscores; with no company the
                    // marker text fills that gap.
                    string FileNameADDOnly = string.Empty;
                    CLS_CompaniaBAL CompaniaControl = new CLS_CompaniaBAL();
                    CLS_CompaniaInfo CurrentCompania = CompaniaControl.GetCompaniaInfo();
                    if (CurrentCompania == null)
                        FileNameADDOnly = "SIN_RFC_CONFIGURADO";

                    CLS_EstuderConfigurationInfo CurrentClientConfiguration = new CLS_EstuderConfigurationInfo();
                    CLS_ClientConfiguration ClientControl = new CLS_ClientConfiguration();
                    CurrentClientConfiguration = ClientControl.GetConfig();

                    CLS_Articulo69BAL RFCS69bADDOnlyControl = new CLS_Articulo69BAL();
                    CLS_Articulo69B_BAL RFCSOnly69bControl1 = new CLS_Articulo69B_BAL();
                    
                    // Mail is only attempted when the SMTP login is set and differs from the fixed
                    // address it is compared to; otherwise the else branch at the end logs a
                    // configuration error.
                    if (CurrentClientConfiguration.SmtpLogin != "sender@mailhost.example" && !string.IsNullOrEmpty(CurrentClientConfiguration.SmtpLogin))
                    {
                        CLS_ClientConfiguration ClientConfigurationControl = new CLS_ClientConfiguration();
                        CLS_EstuderConfigurationInfo CurrentClientConfigurationMail = ClientConfigurationControl.GetConfig();
                        CLS_EstuderConfigurationInfo SMTPConfig = CurrentClientConfigurationMail;
                        String TemplateBody = String.Empty;
                        string Template = "";
                        // The template key follows the article; for any other article type
                        // Template stays empty and the lookup receives an empty key.
                        if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                            Template = "EnviosNuevosRFCS_A69";
                        if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69B)
                            Template = "EnviosNuevosRFCS_A69B";

                        CLS_EmailTemplate EmailTemplateCOntrol = new CLS_EmailTemplate();
                        // ETemplate may be null, in which case TemplateBody stays empty and the
                        // body merge below is skipped.
                        CLS_EmailTemplateInfo ETemplate = EmailTemplateCOntrol.GetEmailTemplate(Template);

                        CLS_HistorialVerificacionArticulo69BAL HF  = new CLS_HistorialVerificacionArticulo69BAL(); 
                        CLS_HistorialVerificacionArticulo69Info Ultimahistorial = new CLS_HistorialVerificacionArticulo69Info();
                        // The latest general verification for this article provides the
                        // verification date, its status message and, for 69B, the key that links
                        // it to the detail records read further down.
                        Ultimahistorial = HF.GetLastHistorial(CurrentArticle, CLS_Enums_Info.GeneralOrIndividual.General);

                        
                        // Article 69 fills only the main table; article 69B fills all four tables
                        // with the same Rango, so every report covers the same window.
                        if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                        {
                            dtb_RFCS69B = RFCSOnly69bControl.ExecReportNewRFCs(Rango);
                        }
                        else
                        {
                            if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69B)
                            {
                                dtb_RFCS69B = RFCSOnly69bControl2.ExecReportNewRFCs(Rango);
                                dtb_RFCS69B_DOF = RFCSOnly69bControl3.ExecReportNewRFCs(Rango);
                                dtb_RFCS69B_NOTIF = RFCSOnly69bControl4.ExecReportNewRFCs(Rango);
                                dtb_RESUMENGENERAL = RFCSOnly69bControl5.ExecReportNewRFCs(Rango);
                            }
                        }
                        // With SendMailAlways set to No, the method returns without sending when
                        // there is nothing new. For 69B the summary table is not part of this
                        // test: empty SAT, DOF and notification tables stop the mail even if the
                        // summary has rows.
                        if (SendMailAlways == CLS_Enums_Info.SendMailAlways.No)
                        {
                            if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69B)
                            {
                                if ((dtb_RFCS69B == null || dtb_RFCS69B.Rows.Count == 0) && (dtb_RFCS69B_DOF == null || dtb_RFCS69B_DOF.Rows.Count == 0) && (dtb_RFCS69B_NOTIF == null || dtb_RFCS69B_NOTIF.Rows.Count == 0)) { return; }
                            }
                            else
                            {
                                if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                                {
                                    if (dtb_RFCS69B == null || dtb_RFCS69B.Rows.Count == 0)
                                    {
                                        return;
                                    }
                                }
                            }
                        }

                        if (ETemplate != null)
                        {
                            if (Ultimahistorial != null)
                            {

                                    // The start of the reported window is the verification date
                                    // moved back by Rango days, so a verification on day D with
                                    // Rango 7 prints D minus 7 as @FechaInicial.
                                    DateTime fechaVerificacionInicial = Ultimahistorial.FechaVerificacion.AddDays((Rango * -1));
                                    if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                                    {
                                        // Article 69 merges one history record into the template;
                                        // each Replace acts on every occurrence of its
                                        // placeholder.
                                        TemplateBody = ETemplate.Body;
                                        TemplateBody = TemplateBody.Replace("@RFCEMPRESA",  CurrentCompania?.Rfc ?? "");

                                        // The legal name is preferred for @NOMBRE and the trade
                                        // name is used only when the legal name is empty. With no
                                        // company, or with both names empty, the @NOMBRE text is
                                        // left in the body.
                                        if (CurrentCompania != null)
                                        {
                                            if (!string.IsNullOrEmpty(CurrentCompania.RazonSocial))
                                            {
                                                TemplateBody = TemplateBody.Replace("@NOMBRE", CurrentCompania.RazonSocial ?? "");
                                            }
                                            else
                                            {
                                                if (!string.IsNullOrEmpty(CurrentCompania.NombreComercial))
                                                {
                                                    TemplateBody = TemplateBody.Replace("@NOMBRE", CurrentCompania.NombreComercial ?? "");
                                                }
                                            }
                                        }

                                        TemplateBody = TemplateBody.Replace("@PROYECTO", CurrentClientConfiguration.ClientName ?? "");
                                        TemplateBody = TemplateBody.Replace("@FechaVerificacion", Ultimahistorial.FechaVerificacion.ToString("yyyy/MM/dd") ?? "");
                                        TemplateBody = TemplateBody.Replace("@FechaInicial", fechaVerificacionInicial.ToString("yyyy/MM/dd") ?? "");

                                        // The status is compared without regard to case, so "ok"
                                        // and "OK" both render green (#093) and any other message
                                        // renders red (#F00). The original message text is shown
                                        // in both cases.
                                        if (Ultimahistorial.Message.ToUpper() == "OK")
                                        {
                                            TemplateBody = TemplateBody.Replace("@EstatusSAT", "<b style='color:#093'>" + Ultimahistorial.Message + "</b>");
                                        }
                                        else
                                        {
                                            TemplateBody = TemplateBody.Replace("@EstatusSAT", "<b style='color:#F00'>" + Ultimahistorial.Message + "</b>");
                                        }
                                }
                                else
                                {
                                        // Article 69B reads every history record that shares the
                                        // latest verification key, one per source, and each record
                                        // fills its own status placeholder.
                                        if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69B)
                                        {
                                            List<CLS_HistorialVerificacionArticulo69Info> lstHistorials = HF.GetEntityObjectByClave(Ultimahistorial.ClaveVerificacion);
                                            if (lstHistorials != null)
                                            {
                                                if (lstHistorials.Count > 0)
                                                {
                                                    // The body is reset once before the loop, and each
                                                    // pass then works on the text left by the previous
                                                    // pass. Shared placeholders such as
                                                    // @FechaVerificacion are therefore filled by the
                                                    // first record in the list, and later passes find
                                                    // nothing left to replace for them.
                                                    TemplateBody = ETemplate.Body;
                                                    foreach (CLS_HistorialVerificacionArticulo69Info UltimahistorialDet in lstHistorials)
                                                    {
                                                        string EstatusAnexar = string.Empty;
                                                        // The Articulo value picks the suffix: the DOF69B
                                                        // name gives "@EstatusDOF", the NOTIFICACIONES69B
                                                        // name gives "@EstatusNOT" and "69B" gives
                                                        // "@EstatusSAT". Any other value leaves the suffix
                                                        // empty, so the bare "@Estatus" text is replaced
                                                        // wherever it appears.
                                                        if (UltimahistorialDet.Articulo == nameof(CLS_Enums_Info.ArticleType.DOF69B)) EstatusAnexar = "DOF";
                                                        if (UltimahistorialDet.Articulo == nameof(CLS_Enums_Info.ArticleType.NOTIFICACIONES69B)) EstatusAnexar = "NOT";
                                                        if (UltimahistorialDet.Articulo == "69B") EstatusAnexar = "SAT";


                                                        TemplateBody = TemplateBody.Replace("@RFCEMPRESA", CurrentCompania?.Rfc ?? "");

                                                        if (CurrentCompania != null)
                                                        {
                                                            if (!string.IsNullOrEmpty(CurrentCompania.RazonSocial))
                                                            {
                                                                TemplateBody = TemplateBody.Replace("@NOMBRE", CurrentCompania.RazonSocial ?? "");
                                                            }
                                                            else
                                                            {
                                                                if (!string.IsNullOrEmpty(CurrentCompania.NombreComercial))
                                                                {
                                                                    TemplateBody = TemplateBody.Replace("@NOMBRE", CurrentCompania.NombreComercial ?? "");
                                                                }
                                                            }
                                                        }

                                                        TemplateBody = TemplateBody.Replace("@PROYECTO", CurrentClientConfiguration.ClientName ?? "");
                                                        TemplateBody = TemplateBody.Replace("@FechaVerificacion", UltimahistorialDet.FechaVerificacion.ToString("yyyy/MM/dd") ?? "");
                                                        // Every record uses the same start date, taken from
                                                        // the latest general verification rather than from
                                                        // the record itself.
                                                        TemplateBody = TemplateBody.Replace("@FechaInicial", fechaVerificacionInicial.ToString("yyyy/MM/dd") ?? "");

                                                        if (UltimahistorialDet.Message.ToUpper() == "OK")
                                                        {
                                                            TemplateBody = TemplateBody.Replace("@Estatus"+EstatusAnexar, "<b style='color:#093'>" + UltimahistorialDet.Message + "</b>");
                                                        }
                                                        else
                                                        {
                                                            TemplateBody = TemplateBody.Replace("@Estatus" + EstatusAnexar, "<b style='color:#F00'>" + UltimahistorialDet.Message + "</b>");
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                            }
                        }

                        
                        // The file name is the application start path plus "\Temp\" plus a
                        // timestamp whose parts are not zero-padded, so month 3 and day 5 appear
                        // as "35" after the year. Article 69 keeps this name; 69B replaces it with
                        // a name carrying the "SAT_" prefix.
                        string filename = string.Format("{0}{1}{2}_{3}{4}{5}{6}{7}{8}.xlsx", System.Windows.Forms.Application.StartupPath, "\\Temp\\", FileNameADDOnly, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                        string filenameDOF = string.Empty;
                        string filenameNOT = string.Empty;
                        string filenameRESUMEN = string.Empty;
                        if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69B)
                        {
                            // DateTime.Now is read separately for each name, so the four 69B names
                            // normally share the same digits but can differ when a second boundary
                            // passes between the calls.
                            filename = string.Format("{0}{1}SAT_{2}_{3}{4}{5}{6}{7}{8}.xlsx", System.Windows.Forms.Application.StartupPath, "\\Temp\\", FileNameADDOnly, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                            filenameDOF = string.Format("{0}{1}DOF_{2}_{3}{4}{5}{6}{7}{8}.xlsx", System.Windows.Forms.Application.StartupPath, "\\Temp\\", FileNameADDOnly, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                            filenameNOT = string.Format("{0}{1}NOTIFICACIONES_{2}_{3}{4}{5}{6}{7}{8}.xlsx", System.Windows.Forms.Application.StartupPath, "\\Temp\\", FileNameADDOnly, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                            filenameRESUMEN = string.Format("{0}{1}RESUMEN_{2}_{3}{4}{5}{6}{7}{8}.xlsx", System.Windows.Forms.Application.StartupPath, "\\Temp\\", FileNameADDOnly, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                        }

                        // The UI is told to show a loading message before the export, which can be
                        // slow for large tables.
                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Preparando archivo de excel de resultados", MssgGral = "Por favor espere..." });
                        Funciones.Funciones MyFuncitions = new Funciones.Funciones();
                        // The main table is always exported and compressed, even when it is empty
                        // because SendMailAlways is Yes.
                        MyFuncitions.ExportExcelXLSX(dtb_RFCS69B, filename);

                        // The compressed file's path replaces filename, and that path is what gets
                        // attached. Cleanup later builds the .xlsx path by swapping ".zip" for
                        // ".xlsx" in it, so both files are removed.
                        filename = MyFuncitions.ComprimirXLSXFile(filename);

                        if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69B)
                        {
                            // Each secondary table is exported only when it is non-null; an empty
                            // but non-null table still produces an attachment.
                            if (dtb_RFCS69B_DOF != null)
                            {
                                MyFuncitions.ExportExcelXLSX(dtb_RFCS69B_DOF, filenameDOF);
                                filenameDOF = MyFuncitions.ComprimirXLSXFile(filenameDOF);
                            }

                            if (dtb_RFCS69B_NOTIF != null)
                            {
                                MyFuncitions.ExportExcelXLSX(dtb_RFCS69B_NOTIF, filenameNOT);
                                filenameNOT = MyFuncitions.ComprimirXLSXFile(filenameNOT);
                            }
                            if (dtb_RESUMENGENERAL != null)
                            {
                                MyFuncitions.ExportExcelXLSX(dtb_RESUMENGENERAL, filenameRESUMEN);
                                filenameRESUMEN = MyFuncitions.ComprimirXLSXFile(filenameRESUMEN);
                            }
                        }

                        // The attachments follow a fixed order: the main report first, then DOF,
                        // notifications and summary for 69B. Each is added under the same null
                        // test that decided whether it was exported.
                        List<string> Attachment = new List<string>();
                        Attachment.Add(filename);
                        if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69B)
                        {
                            if (dtb_RFCS69B_DOF != null) Attachment.Add(filenameDOF);
                            if (dtb_RFCS69B_NOTIF != null) Attachment.Add(filenameNOT);
                            if (dtb_RESUMENGENERAL != null) Attachment.Add(filenameRESUMEN);
                        }


                        List<string> lstEmailsTo = new List<string>();
                        List<string> lstEmailsCc = new List<string>();
                        // When no explicit recipient is given, the administrator addresses are
                        // used, split on ';' without dropping empty parts, and the SMTP login is
                        // the fallback. CC is only read when EmailTo is supplied.
                        if (string.IsNullOrEmpty(EmailTo))
                        {                            
                            if (!string.IsNullOrEmpty(CurrentClientConfiguration.AdministratorEmail.ToString()))
                            {
                                string[] aDestinatarios = CurrentClientConfiguration.AdministratorEmail.ToString().Split(';');
                                foreach (string Dest in aDestinatarios)
                                    lstEmailsTo.Add(Dest);
                            }
                            else
                                lstEmailsTo.Add(CurrentClientConfiguration.SmtpLogin.ToString());
                        }
                        else
                        {
                            // Explicit lists skip empty entries, so "a;b;" yields two recipients
                            // instead of three.
                            string[] aDestinatarios = EmailTo.Split(';');
                            foreach (string Dest in aDestinatarios)
                            {
                                if (!string.IsNullOrEmpty(Dest))
                                {
                                    lstEmailsTo.Add(Dest);
                                }
                            }

                            if (!string.IsNullOrEmpty(EmailCC))
                            {
                                string[] aDestinatariosCC = EmailCC.Split(';');
                                foreach (string Dest in aDestinatariosCC)
                                {
                                    if (!string.IsNullOrEmpty(Dest))
                                    {
                                        lstEmailsCc.Add(Dest);
                                    }
                                }
                            }
                        }
                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Enviando correo", MssgGral = "Por favor espere..." });
                        // The overload with a CC list is used only when at least one CC address
                        // remains. In both calls the login serves as the sender, and the template
                        // subject is passed twice, the second time with the client name added in
                        // parentheses.
                        if (lstEmailsCc.Count == 0)
                            CLS_Email.SendEmailMessage(SMTPConfig.SmtpServer, SMTPConfig.SmtpPort, SMTPConfig.SmtpLogin, SMTPConfig.SmtpPass, SMTPConfig.SmtpLogin, ETemplate.Subject, lstEmailsTo, ETemplate.Subject + " (" + CurrentClientConfiguration.ClientName + ")", TemplateBody, false, true, Attachment, SMTPConfig.SmtpSSL);
                        else
                            CLS_Email.SendEmailMessage(SMTPConfig.SmtpServer, SMTPConfig.SmtpPort, SMTPConfig.SmtpLogin, SMTPConfig.SmtpPass, SMTPConfig.SmtpLogin, ETemplate.Subject, lstEmailsTo, ETemplate.Subject + " (" + CurrentClientConfiguration.ClientName + ")", TemplateBody, false, true, Attachment, SMTPConfig.SmtpSSL,lstEmailsCc);

                        // The temporary files are deleted after sending. A failure here is logged
                        // under the "SendMailArticle:" prefix rather than the method's own prefix,
                        // and it does not reach the outer catch.
                        try
                        {
                            // Existence is checked on the compressed path only; when it exists,
                            // the matching .xlsx is deleted too.
                            if (File.Exists(filename))
                            {
                                File.Delete(filename);
                                File.Delete(filename.Replace(".zip", ".xlsx"));
                            }

                            if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69B)
                            {
                                if (File.Exists(filenameDOF))
                                {
                                    File.Delete(filenameDOF);
                                    File.Delete(filenameDOF.Replace(".zip", ".xlsx"));
                                }
                                if (File.Exists(filenameNOT))
                                {
                                    File.Delete(filenameNOT);
                                    File.Delete(filenameNOT.Replace(".zip", ".xlsx"));
                                }
                                if (File.Exists(filenameRESUMEN))
                                {
                                    File.Delete(filenameRESUMEN);
                                    File.Delete(filenameRESUMEN.Replace(".zip", ".xlsx"));
                                }
                            }
                        }
                        catch (Exception Ex)
                        {
                            _result = false;
                            AddError(string.Format("SendMailArticle:{0}", Ex.Message));
                        }
                        _result = true;
                    }
                    else
                    {
                        // This branch is reached when the SMTP login is empty or equals the fixed
                        // address; the logged message tells the user to open the mail
                        // configuration with F5.
                        _result = false;
                        AddError(string.Format("SendMailNewRFC:{0}", "No hay Correo Configurado. Favor de configurarlo presionando F5"));
                    }
                }
                catch (Exception Ex)
                {
                   _result = false;
                    AddError(string.Format("SendMailNewRFC:{0}", Ex.Message));
                }
            }
        #endregion
        #endregion
        #endregion

        #region "--Metodos--"
        /// <summary>
        /// Starts LoadDefaultValuesA69 on a new thread through the callback. Nothing happens unless
        /// LorvavexProcess is set and FORM is true.
        /// </summary>
        public virtual void LoadDefaultValues(CLS_Enums_Info.OriginType Origen, int CurrentArticle, CLS_Enums_Info.VerificationType TipoVerificacion)
        {
            if (LorvavexProcess != null)
            {
                if(LorvavexProcess.FORM)callback.RunMethod(new Thread(() => this.LoadDefaultValuesA69(Origen, CurrentArticle, TipoVerificacion)));
            }
        }
        /// <summary>
        /// Starts CambiarEstatusInvestigacionLN on a new thread through the callback with the
        /// selected grid rows, the new status, the article, the general or individual scope and the
        /// table. It does nothing when LorvavexProcess is null or its FORM flag is false.
        /// </summary>
        public virtual void CambiarEstatusInvestigacion(GridCheckBoxRowSelector TempGridCheckMark, string Estatus, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.GeneralOrIndividual TypeGenInd,DataTable dt)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM) callback.RunMethod(new Thread(() => this.CambiarEstatusInvestigacionLN( TempGridCheckMark, Estatus,CurrentArticle,TypeGenInd, dt)));
            }
        }
        /// <summary>
        /// Starts CambiarEstatusInvestigacionGeneralLN on a new thread under the same
        /// LorvavexProcess and FORM checks, passing only the grid selection and the status.
        /// </summary>
        public virtual void CambiarEstatusInvestigacionGeneral(GridCheckBoxRowSelector TempGridCheckMark, string Estatus)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM) callback.RunMethod(new Thread(() => this.CambiarEstatusInvestigacionGeneralLN( TempGridCheckMark, Estatus)));
            }
        }
        #endregion

        #region "--Archivos--"
            #region "--Última Verificación --"
            /// <summary>
            /// Returns the date of the latest verification for the article as text, or an empty
            /// string when there is no history or an exception occurs; in the exception case
            /// _result is set to false and the error is logged.
            /// </summary>
            public string UltimaVerificacion(CLS_Enums_Info.ArticleType CurrentArticle, ref bool _result)
            {
                try
                {
                    string UltimaFecha = string.Empty;

                    CLS_HistorialVerificacionArticulo69Info HInfo = new CLS_HistorialVerificacionArticulo69Info();
                    CLS_HistorialVerificacionArticulo69BAL HBal = new CLS_HistorialVerificacionArticulo69BAL();

                    string Articulo = string.Empty;
                    // Only Articulo69 maps to "69"; every other article type, including DOF69B and
                    // NOTIFICACIONES69B, is looked up as "69B".
                    if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                        Articulo = "69";
                    else
                        Articulo = "69B";
                    HInfo = HBal.GetLasHistorial(Articulo);

                    if (HInfo != null)
                    {
                        if (!string.IsNullOrEmpty(HInfo.FechaVerificacion.ToString()))
                            UltimaFecha = HInfo.FechaVerificacion.ToString("yyyy-MM-dd hh:mm:ss tt");
                        return UltimaFecha;
                    }
                    else
                    {
                        // _result is set to true only when no history exists; when a date is
                        // found, the flag keeps whatever value the caller passed in.
                        _result = true;
                        return "";
                    }
                }
                catch (Exception Ex)
                {
                    _result = false;
                    AddError(string.Format("UltimaFechaDescarga:{0}", Ex.Message));
                    return "";
                }
            }
            #endregion
        #endregion
    }
}
