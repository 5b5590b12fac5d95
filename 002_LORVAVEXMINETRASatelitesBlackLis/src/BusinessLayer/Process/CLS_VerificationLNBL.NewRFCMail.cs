/*
 * Emails a report of RFCs returned by the new-RFC reports for article 69 or 69B over a day range,
 * with Excel attachments, then marks those RFCs as notified in the database. It also hands
 * list-checking work to background threads and reports the date of the last verification.
 * SendMailNewRFC runs one fixed sequence: read company and SMTP settings, load the template and
 * the latest verification history, fetch the tables, fill the template placeholders, export and
 * compress each table, send, mark the rows through session temp tables, and delete the temporary
 * files. Progress is kept in the shared NumeroPaso and DescripcionPaso fields and shown through
 * callback events. Failures go to AddError and the ref _result flag rather than being thrown.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Data.SqlClient;
using System.Windows.Forms;

using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.DataLayer;
using LORVAVEX.PROCNASA.EntityObjects;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.WinForms.Forms;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.DataLayer;

using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        #region Métodos de Correos
        public void SendMailNewRFC(CLS_BackgroundCallBack callback, ArticleType CurrentArticle, DeleteFile DeleteFile,SendMailAlways SendMailAlways, int Rango, String EmailTo, String EmailCC, ref Boolean _result)
        {
            // The connection is created up front so that the outer catch can call Close even when
            // the failure happens before the real connection is opened. Closing a connection that
            // was never opened does nothing.
            SqlConnection SqlConn = new SqlConnection();
            try
            {
                //Instanciar variables
                CLS_Articulo69BAL rfc_69 = new CLS_Articulo69BAL();
                CLS_Articulo69B_BAL rfc_69b = new CLS_Articulo69B_BAL();
                CLS_RFCDOF69BBAL rfc_69_dof = new CLS_RFCDOF69BBAL();
                CLS_RFCNotificaciones69BBAL rfc_69_not = new CLS_RFCNotificaciones69BBAL();
                CLS_ResumenGenLNBAL rfc_Inv = new CLS_ResumenGenLNBAL();
                CLS_RFCS_NotificadosBAL rfcsNotificados = new CLS_RFCS_NotificadosBAL();
                DataTable dtNewRFC69_LN = new DataTable();
                DataTable dtNewRFC69_LN_DOF = new DataTable();
                DataTable dtNewRFC69_LN_NOT = new DataTable();
                DataTable dtNewRFC_SIC_LN = new DataTable();
                string rfc_new = string.Empty;
                int RowsNewRFC69_ln = 0;
                int RowsNewRFC69_ln_dof = 0;
                int RowsNewRFC69_ln_not = 0;
                CLS_CompaniaBAL companiaBAL = new CLS_CompaniaBAL();
                CLS_CompaniaInfo companiaInfo = new CLS_CompaniaInfo();
                companiaInfo = companiaBAL.GetCompaniaInfo();

                // Without company data the literal "SIN_RFC_CONFIGURADO" goes into the attachment
                // file names, and the company placeholders in the body are replaced with empty
                // text.
                if (companiaInfo == null)
                {
                    rfc_new = "SIN_RFC_CONFIGURADO";
                }
                else
                {
                    rfc_new = companiaInfo.Rfc;
                }
                CLS_EstuderConfigurationInfo EstuderConfigurationInfo = new CLS_EstuderConfigurationInfo();
                CLS_ClientConfiguration BALEstuderConfig = new CLS_ClientConfiguration();
                EstuderConfigurationInfo = BALEstuderConfig.GetConfig();
                new CLS_Articulo69BAL();
                new CLS_Articulo69B_BAL();

                // Mail is sent only when the SMTP login is non-empty and differs from the built-in
                // default sender address. Otherwise the else branch records a configuration error
                // and no report is fetched.
                if (EstuderConfigurationInfo.SmtpLogin != "remitente.predeterminado@correo.example" && !String.IsNullOrEmpty(EstuderConfigurationInfo.SmtpLogin))
                {
                    CLS_EstuderConfigurationInfo infosmtp = new CLS_EstuderConfigurationInfo();
                    CLS_ClientConfiguration smtpCon = new CLS_ClientConfiguration();
                    // The SMTP host, port, credentials and SSL flag for the send are taken from
                    // this second read of the client configuration.
                    infosmtp = smtpCon.GetConfig();
                    string Cuerpo = String.Empty;
                    String PlantillaCorreo = "";

                    // The two article checks are independent, so any other article value leaves
                    // the template name empty. It then also fetches no tables and marks nothing.
                    if (CurrentArticle == ArticleType.Articulo69)
                    {
                        PlantillaCorreo = "EnviosNuevosRFCS_A69";
                    }

                    if (CurrentArticle == ArticleType.Articulo69B)
                    {
                        PlantillaCorreo = "EnviosNuevosRFCS_A69B";
                    }

                    CLS_EmailTemplateInfo EmailTemplate = new CLS_EmailTemplateInfo();
                    CLS_EmailTemplate BALEmailTemplate = new CLS_EmailTemplate();
                    EmailTemplate = BALEmailTemplate.GetEmailTemplate(PlantillaCorreo);

                    CLS_HistorialVerificacionArticulo69BAL SQLHistorialVerificacionArticulo69 = new CLS_HistorialVerificacionArticulo69BAL();

                    CLS_HistorialVerificacionArticulo69Info HistorialVerificacion = new CLS_HistorialVerificacionArticulo69Info();

                    // The most recent general verification for the article supplies the dates and
                    // status text for the body. For 69B, its ClaveVerificacion is also used to
                    // find the sibling entries.
                    HistorialVerificacion = SQLHistorialVerificacionArticulo69.GetLastHistorial(CurrentArticle, GeneralOrIndividual.General);

                    // NumeroPaso and DescripcionPaso are shared fields that record the step being
                    // run, so a later failure can be tied to the stage that was in progress.
                    NumeroPaso = "1";
                    DescripcionPaso = "Obteniendo nuevos RFCS";

                    if (CurrentArticle == ArticleType.Articulo69)
                    {
                        dtNewRFC69_LN = rfc_69.ExecReportNewRFCs(Rango);
                    }

                    // Article 69B draws on four sources: the SAT list, the DOF publications, the
                    // notifications, and a summary table. The summary is attached and counted in
                    // files, but it plays no part in the empty check or in the notified-status
                    // update.
                    if (CurrentArticle == ArticleType.Articulo69B)
                    {
                        dtNewRFC69_LN = rfc_69b.ExecReportNewRFCs(Rango);
                        dtNewRFC69_LN_DOF = rfc_69_dof.ExecReportNewRFCs(Rango);
                        dtNewRFC69_LN_NOT = rfc_69_not.ExecReportNewRFCs(Rango);

                        dtNewRFC_SIC_LN = rfc_Inv.ExecReportNewRFCs(Rango);
                    }

                    // With SendMailAlways.No, nothing is sent when every counted table is null or
                    // empty. For 69B that means the SAT, DOF and notification tables; the summary
                    // is ignored. For 69 it is the single table. For example, 69B with zero SAT
                    // rows, zero DOF rows and two notification rows still sends.
                    if (SendMailAlways == SendMailAlways.No)
                    {
                        if (CurrentArticle == ArticleType.Articulo69B)
                        {
                            if ((dtNewRFC69_LN == null || dtNewRFC69_LN.Rows.Count == 0) &&
                                (dtNewRFC69_LN_DOF == null || dtNewRFC69_LN_DOF.Rows.Count == 0) &&
                                (dtNewRFC69_LN_NOT == null || dtNewRFC69_LN_NOT.Rows.Count == 0))
                            {
                                // Returning here skips the send, the database update and the file
                                // cleanup, and _result is left untouched.
                                return;
                            }
                        }
                        if (CurrentArticle == ArticleType.Articulo69)
                        {
                            if (dtNewRFC69_LN == null || dtNewRFC69_LN.Rows.Count == 0)
                            {
                                return;
                            }
                        }
                    }

                    // Counts stay 0 for tables that were not fetched or came back null. The body
                    // placeholders therefore show 0 instead of failing.
                    if (dtNewRFC69_LN != null)
                    {
                        RowsNewRFC69_ln = dtNewRFC69_LN.Rows.Count;
                    }

                    if (dtNewRFC69_LN_DOF != null)
                    {
                        RowsNewRFC69_ln_dof = dtNewRFC69_LN_DOF.Rows.Count;
                    }

                    if (dtNewRFC69_LN_NOT != null)
                    {
                        RowsNewRFC69_ln_not = dtNewRFC69_LN_NOT.Rows.Count;
                    }

                    NumeroPaso = "2";
                    DescripcionPaso = "Obteniendo plantilla de correo";

                    //Configurar cuerpo del correo
                    if (EmailTemplate != null && HistorialVerificacion!=null)
                    {
                        DateTime dtFechaVeri = HistorialVerificacion.FechaVerificacion;
                        // The start date is the verification date minus Rango days. For example,
                        // Rango 7 gives a date one week before the verification.
                        DateTime dtFechaInicial = dtFechaVeri.AddDays(Rango * -1);

                        if (CurrentArticle == ArticleType.Articulo69)
                        {
                            // If the template or the history is missing, this block is skipped and
                            // the mail goes out with an empty body.
                            Cuerpo = EmailTemplate.Body;
                            Cuerpo = Cuerpo.Replace("@RFCEMPRESA", companiaInfo?.Rfc ?? "");
                            // @NOMBRE takes the legal name and falls back to the trade name. When
                            // both are empty the placeholder stays in the text as written.
                            if (companiaInfo != null)
                            {
                                if (!String.IsNullOrEmpty(companiaInfo.RazonSocial))
                                {
                                    Cuerpo = Cuerpo.Replace("@NOMBRE", companiaInfo.RazonSocial ?? "");
                                }
                                else if (!String.IsNullOrEmpty(companiaInfo.NombreComercial))
                                {
                                    Cuerpo = Cuerpo.Replace("@NOMBRE", companiaInfo.NombreComercial ?? "");
                                }
                            }
                            Cuerpo = Cuerpo.Replace("@PROYECTO", EstuderConfigurationInfo.ClientName ?? "");
                            Cuerpo = Cuerpo.Replace("@FechaVerificacion", HistorialVerificacion.FechaVerificacion.ToString("yyyy/MM/dd") ?? "");
                            Cuerpo = Cuerpo.Replace("@FechaInicial", dtFechaInicial.ToString("yyyy/MM/dd") ?? "");
                            Cuerpo = Cuerpo.Replace("@CANT_SAT", RowsNewRFC69_ln.ToString());

                            // The comparison ignores case, so "ok" or "Ok" is shown in green. Any
                            // other message is shown in red.
                            if (HistorialVerificacion.Message.ToUpper() == "OK")
                                Cuerpo = Cuerpo.Replace("@EstatusSAT", "<b style='color:#093'>" + HistorialVerificacion.Message + "</b>");
                            else
                                Cuerpo = Cuerpo.Replace("@EstatusSAT", "<b style='color:#F00'>" + HistorialVerificacion.Message + "</b>");
                        }

                        if (CurrentArticle == ArticleType.Articulo69B)
                        {
                            // Every history entry sharing the same verification key is fetched,
                            // one per source, so each source's status can be shown in the same
                            // mail.
                            List<CLS_HistorialVerificacionArticulo69Info> ListaHistorialVerificacionArticulo69 = SQLHistorialVerificacionArticulo69.GetEntityObjectByClave(HistorialVerificacion.ClaveVerificacion);

                            if (ListaHistorialVerificacionArticulo69 != null && ListaHistorialVerificacionArticulo69.Count > 0)
                            {
                                // The body is only set when sibling entries exist. With none, the
                                // 69B mail has an empty body.
                                Cuerpo = EmailTemplate.Body;
                                foreach (CLS_HistorialVerificacionArticulo69Info itemHistoria in ListaHistorialVerificacionArticulo69)
                                {
                                    // The article text of each entry picks the status placeholder
                                    // suffix: DOF, NOT or SAT. The result is @EstatusDOF,
                                    // @EstatusNOT or @EstatusSAT.
                                    string ArticuloProceso = string.Empty;
                                    if (itemHistoria.Articulo == ArticleType.DOF69B.ToString())
                                    {
                                        ArticuloProceso = "DOF";
                                    }
                                    if (itemHistoria.Articulo == ArticleType.NOTIFICACIONES69B.ToString())
                                    {
                                        ArticuloProceso = "NOT";
                                    }
                                    if (itemHistoria.Articulo == "69B")
                                    {
                                        ArticuloProceso = "SAT";
                                    }

                                    // Replace removes each shared placeholder the first time
                                    // through the loop. Later passes change nothing, so
                                    // @FechaVerificacion ends up with the date of the first entry
                                    // in the list.
                                    Cuerpo = Cuerpo.Replace("@RFCEMPRESA", companiaInfo?.Rfc ?? "");
                                    if (companiaInfo != null)
                                    {
                                        if (!String.IsNullOrEmpty(companiaInfo.RazonSocial))
                                        {
                                            Cuerpo = Cuerpo.Replace("@NOMBRE", companiaInfo.RazonSocial ?? "");
                                        }
                                        else if (!String.IsNullOrEmpty(companiaInfo.NombreComercial))
                                        {
                                            Cuerpo = Cuerpo.Replace("@NOMBRE", companiaInfo.NombreComercial ?? "");
                                        }
                                    }
                                    Cuerpo = Cuerpo.Replace("@PROYECTO", EstuderConfigurationInfo.ClientName ?? "");
                                    Cuerpo = Cuerpo.Replace("@FechaVerificacion", itemHistoria.FechaVerificacion.ToString("yyyy/MM/dd") ?? "");
                                    Cuerpo = Cuerpo.Replace("@FechaInicial", dtFechaInicial.ToString("yyyy/MM/dd") ?? "");
                                    Cuerpo = Cuerpo.Replace("@CANT_SAT", RowsNewRFC69_ln.ToString());
                                    Cuerpo = Cuerpo.Replace("@CANT_DOF", RowsNewRFC69_ln_dof.ToString());
                                    Cuerpo = Cuerpo.Replace("@CANT_NOT", RowsNewRFC69_ln_not.ToString());

                                    // Each @Estatus* placeholder gets the message of its own
                                    // history entry, itemHistoria.Message.
                                    if (itemHistoria.Message.ToUpper() == "OK")
                                        Cuerpo = Cuerpo.Replace("@Estatus" + ArticuloProceso, "<b style='color:#093'>" + itemHistoria.Message + "</b>");
                                    else
                                        Cuerpo = Cuerpo.Replace("@Estatus" + ArticuloProceso, "<b style='color:#F00'>" + itemHistoria.Message + "</b>");
                                }
                            }
                        }
                    }

                    // The path is the startup folder, then Temp, then the RFC, then year, month,
                    // day, hour, minute and second with no zero padding. For example, 9:05:03
                    // contributes "953". This is the only name used for article 69.
                    string PathArchivoLN = string.Format("{0}{1}{2}_{3}{4}{5}{6}{7}{8}.xlsx",
                        Application.StartupPath, @"\Temp\", rfc_new,
                        DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                    string PathArchivoDOF_LN = String.Empty;
                    string PathArchivoNOT_LN = String.Empty;
                    string PathArchivoRES_LN = String.Empty;

                    NumeroPaso = "3";
                    DescripcionPaso = "Generando archvos de excel";

                    // For 69B, each report gets its own prefix (SAT_, DOF_, NOTIFICACIONES_,
                    // RESUMEN_) so that the four files do not overwrite each other.
                    if (CurrentArticle == ArticleType.Articulo69B)
                    {
                        PathArchivoLN = string.Format("{0}{1}SAT_{2}_{3}{4}{5}{6}{7}{8}.xlsx",
                         Application.StartupPath, @"\Temp\", rfc_new,
                         DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                        PathArchivoDOF_LN = string.Format("{0}{1}DOF_{2}_{3}{4}{5}{6}{7}{8}.xlsx",
                     Application.StartupPath, @"\Temp\", rfc_new,
                     DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                        PathArchivoNOT_LN = string.Format("{0}{1}NOTIFICACIONES_{2}_{3}{4}{5}{6}{7}{8}.xlsx",
                      Application.StartupPath, @"\Temp\", rfc_new,
                      DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                        PathArchivoRES_LN = string.Format("{0}{1}RESUMEN_{2}_{3}{4}{5}{6}{7}{8}.xlsx",
                    Application.StartupPath, @"\Temp\", rfc_new,
                    DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                    }

                    // The SHOWLOADING event updates the waiting indicator in the UI while the
                    // workbooks are written.
                    callback.FireEvent(new
                        CLS_BackgroundResponseInfo
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = "Preparando archivo de excel de resultados",
                        MssgGral = "Por favor espere..."
                    });

                    // The same helper object also runs the temp-table steps below, on the
                    // connection passed to it.
                    Funciones.Funciones DataTableExcel = new Funciones.Funciones();
                    DataTableExcel.ExportExcelXLSX(dtNewRFC69_LN, PathArchivoLN);
                    // The compressed file's path replaces the xlsx path. That compressed file is
                    // what gets attached, and the cleanup later works out the xlsx name from it by
                    // swapping ".zip" for ".xlsx".
                    PathArchivoLN = DataTableExcel.ComprimirXLSXFile(PathArchivoLN);


                    // A table that exists but has no rows is still exported and attached. Only
                    // null tables are skipped.
                    if (CurrentArticle == ArticleType.Articulo69B)
                    {
                        if (dtNewRFC69_LN_DOF != null)
                        {
                            DataTableExcel.ExportExcelXLSX(dtNewRFC69_LN_DOF, PathArchivoDOF_LN); /*DOF SAT*/
                            PathArchivoDOF_LN = DataTableExcel.ComprimirXLSXFile(PathArchivoDOF_LN);
                        }

                        if (dtNewRFC69_LN_NOT != null)
                        {
                            DataTableExcel.ExportExcelXLSX(dtNewRFC69_LN_NOT, PathArchivoNOT_LN); /*NOTIFICACIONES SAT*/
                            PathArchivoNOT_LN = DataTableExcel.ComprimirXLSXFile(PathArchivoNOT_LN);
                        }

                        if (dtNewRFC_SIC_LN != null)
                        {
                            DataTableExcel.ExportExcelXLSX(dtNewRFC_SIC_LN, PathArchivoRES_LN); /*RESUMEN*/
                            PathArchivoRES_LN = DataTableExcel.ComprimirXLSXFile(PathArchivoRES_LN);
                        }
                    }


                    // The main report is always attached. The extra 69B files are added under the
                    // same null checks that controlled their export.
                    List<string> attachments = new List<string>();
                    attachments.Add(PathArchivoLN);

                    if (CurrentArticle == ArticleType.Articulo69B)
                    {
                        if (dtNewRFC69_LN_DOF != null)
                            attachments.Add(PathArchivoDOF_LN);

                        if (dtNewRFC69_LN_NOT != null)
                            attachments.Add(PathArchivoNOT_LN);

                        if (dtNewRFC_SIC_LN != null)
                            attachments.Add(PathArchivoRES_LN);
                    }

                    List<string> EmailsTo = new List<string>();
                    List<string> EmailsCc = new List<string>();

                    // With no explicit recipient, the mail goes to the administrator list split on
                    // ';', or to the sender account when that list is empty. Entries from the
                    // administrator list are not filtered, so "a;b;" adds an empty third address.
                    // EmailCC is only read when EmailTo is given.
                    if (String.IsNullOrEmpty(EmailTo))
                    {
                        if (!String.IsNullOrEmpty(EstuderConfigurationInfo.AdministratorEmail.ToString()))
                        {
                            foreach (string correo in EstuderConfigurationInfo.AdministratorEmail.ToString().Split(';'))
                            {
                                EmailsTo.Add(correo);
                            }
                        }
                        else
                        {
                            EmailsTo.Add(EstuderConfigurationInfo.SmtpLogin.ToString());
                        }
                    }
                    else
                    {
                        // Empty pieces are dropped, so "a;;b;" gives the two addresses a and b.
                        foreach (string correo in EmailTo.Split(';'))
                        {
                            if (!String.IsNullOrEmpty(correo))
                            {
                                EmailsTo.Add(correo);
                            }
                        }

                        if (!String.IsNullOrEmpty(EmailCC))
                        {
                            foreach (string correo in EmailCC.Split(';'))
                            {
                                if (!String.IsNullOrEmpty(correo))
                                {
                                    EmailsCc.Add(correo);
                                }
                            }
                        }
                    }
                    NumeroPaso = "4";
                    DescripcionPaso = "Enviando correo";
                    callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = "Enviando correo",
                        MssgGral = "Por favor espere..."
                    });

                    // The overload with a CC list is called only when at least one CC address
                    // remains after filtering. The sender is the SMTP login, and the subject is
                    // passed both as it is and with the client name appended in parentheses.
                    if (EmailsCc.Count == 0)
                    {
                        CLS_Email.SendEmailMessage(infosmtp.SmtpServer, infosmtp.SmtpPort, infosmtp.SmtpLogin, infosmtp.SmtpPass, infosmtp.SmtpLogin, EmailTemplate.Subject, EmailsTo, EmailTemplate.Subject + " (" + EstuderConfigurationInfo.ClientName + ")", Cuerpo, false, true, attachments, infosmtp.SmtpSSL);
                    }
                    else
                    {
                        CLS_Email.SendEmailMessage(infosmtp.SmtpServer, infosmtp.SmtpPort, infosmtp.SmtpLogin, infosmtp.SmtpPass, infosmtp.SmtpLogin, EmailTemplate.Subject, EmailsTo, EmailTemplate.Subject + " (" + EstuderConfigurationInfo.ClientName + ")", Cuerpo, false, true, attachments, infosmtp.SmtpSSL, EmailsCc);

                    }
                    // The RFCs are marked only after the send call. If the send throws, the outer
                    // catch runs and nothing is marked.
                    SqlConn = new SqlConnection(ConnectionString);
                    SqlConn.Open();
                    NumeroPaso = "5";
                    DescripcionPaso = "Actualizar RFCs notificados correctamente";

                    // Each table follows the same order on one open connection: build the rows to
                    // mark, create the temp table, bulk-copy the rows, update the status from it,
                    // then drop it. Names starting with '#' are SQL Server session temp tables, so
                    // every step must use this same connection.
                    if (CurrentArticle == ArticleType.Articulo69B)
                    {

                        if (dtNewRFC69_LN != null)
                        {
                            DataTable dtTmpLN = new DataTable();
                            // The tag passed here (A69B, DOFA69B, NOTA69B or A69) names the
                            // source. The same tag has to be passed to UptadeStatusNot for the
                            // matching temp table.
                            dtTmpLN = rfcsNotificados.GetRowsTMP_Not(dtNewRFC69_LN, "A69B");

                            DataTableExcel.CreateTableNOT_TMP("#TMPA69B", ref SqlConn);
                            DataTableExcel.BulkIns(dtTmpLN, "#TMPA69B", ref SqlConn);
                            rfcsNotificados.UptadeStatusNot("#TMPA69B", "A69B", ref SqlConn);
                            // Dropping the temp table right away lets a name like #TMPA69B be
                            // created again in a later run on the same session without clashing.
                            DataTableExcel.DeleteTable("#TMPA69B", ref SqlConn);
                        }

                        if (dtNewRFC69_LN_DOF != null)
                        {
                            DataTable dtTmpDofLN = new DataTable();
                            dtTmpDofLN = rfcsNotificados.GetRowsTMP_Not(dtNewRFC69_LN_DOF, "DOFA69B");

                            DataTableExcel.CreateTableNOT_TMP("#TMP_DOF69B", ref SqlConn);
                            DataTableExcel.BulkIns(dtTmpDofLN, "#TMP_DOF69B", ref SqlConn);
                            rfcsNotificados.UptadeStatusNot("#TMP_DOF69B", "DOFA69B", ref SqlConn);
                            DataTableExcel.DeleteTable("#TMP_DOF69B", ref SqlConn);
                        }

                        if (dtNewRFC69_LN_NOT != null)
                        {
                            DataTable dtTmpNOTLN = new DataTable();
                            dtTmpNOTLN = rfcsNotificados.GetRowsTMP_Not(dtNewRFC69_LN_NOT, "NOTA69B");

                            DataTableExcel.CreateTableNOT_TMP("#TMP_NOT69B", ref SqlConn);
                            DataTableExcel.BulkIns(dtTmpNOTLN, "#TMP_NOT69B", ref SqlConn);
                            rfcsNotificados.UptadeStatusNot("#TMP_NOT69B", "NOTA69B", ref SqlConn);
                            DataTableExcel.DeleteTable("#TMP_NOT69B", ref SqlConn);

                        }
                    }
                    else
                    {
                        // Any article other than 69B takes this branch and is marked under the A69
                        // tag.
                        if (dtNewRFC69_LN != null)
                        {
                            DataTable dtTmpLN = new DataTable();
                            dtTmpLN = rfcsNotificados.GetRowsTMP_Not(dtNewRFC69_LN, "A69");

                            DataTableExcel.CreateTableNOT_TMP("#TMPA69", ref SqlConn);
                            DataTableExcel.BulkIns(dtTmpLN, "#TMPA69", ref SqlConn);
                            rfcsNotificados.UptadeStatusNot("#TMPA69", "A69", ref SqlConn);
                            DataTableExcel.DeleteTable("#TMPA69", ref SqlConn);
                        }
                    }
                    SqlConn.Close();

                    NumeroPaso = "6";
                    DescripcionPaso = "Limpiando archivos temporales";
                    // Cleanup errors are caught here, so a leftover file is only logged. It does
                    // not reach the outer catch after the mail has gone out and the RFCs have been
                    // marked.
                    try
                    {
                        if (File.Exists(PathArchivoLN))
                        {
                            File.Delete(PathArchivoLN);
                            // Both the compressed file and the original workbook are deleted. The
                            // workbook name comes from swapping ".zip" for ".xlsx" in the attached
                            // path.
                            File.Delete(PathArchivoLN.Replace(".zip", ".xlsx"));
                        }

                        if (CurrentArticle == ArticleType.Articulo69B)
                        {
                            if (File.Exists(PathArchivoDOF_LN))
                            {
                                File.Delete(PathArchivoDOF_LN);
                                File.Delete(PathArchivoDOF_LN.Replace(".zip", ".xlsx"));
                            }

                            if (File.Exists(PathArchivoNOT_LN))
                            {
                                File.Delete(PathArchivoNOT_LN);
                                File.Delete(PathArchivoNOT_LN.Replace(".zip", ".xlsx"));
                            }

                            if (File.Exists(PathArchivoRES_LN))
                            {
                                File.Delete(PathArchivoRES_LN);
                                File.Delete(PathArchivoRES_LN.Replace(".zip", ".xlsx"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _result = false;
                        AddError(String.Format("SendMailArticle:{0}", ex.Message));
                    }
                    _result = true;
                }
                else
                {
                    // Reached when the SMTP login is empty or still the default address. Nothing
                    // is fetched, sent or marked.
                    _result = false;
                    AddError(String.Format("SendMailNewRFC:{0}", "No hay Correo Configurado. Favor de configurarlo presionando F5"));
                }
            }
            catch (Exception ex)
            {
                // Closes the connection if an error happened while it was open, for example during
                // the temp-table updates. Then the failure is logged and reported through _result.
                SqlConn.Close();
                _result = false;
                AddError(String.Format("SendMailNewRFC:{0}", ex.Message));
            }
        }
        #endregion
        #region Métodos de Verificación Lista Negra
        /// <summary>
        /// The actual work runs on a new thread through callback.RunMethod, and only when the
        /// process object exists with FORM set. ResetError runs in every case, right after the
        /// dispatch.
        /// </summary>
        public virtual void LoadDefaultValues(OriginType Origen, Int32 CurrentArticle,VerificationType TipoVerificacion)
        {
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {

                callback.RunMethod(new Thread(() => { LoadDefaultValuesA69(Origen, CurrentArticle, TipoVerificacion); }));
            }
            ResetError();
        }

        /// <summary>
        /// Passes the grid selection, the new status, the article, the general/individual scope and
        /// the table to CambiarEstatusInvestigacionLN on a background thread. The same FORM check
        /// applies as in LoadDefaultValues.
        /// </summary>
        public virtual void CambiarEstatusInvestigacion(GridCheckBoxRowSelector TempGridCheckMark, String Estatus, ArticleType CurrentArticle,GeneralOrIndividual TypeGenInd,DataTable dt)
        {
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {
                callback.RunMethod(new Thread(() => { CambiarEstatusInvestigacionLN(TempGridCheckMark, Estatus, CurrentArticle, TypeGenInd,dt); }));
            }
            ResetError();
        }

        /// <summary>
        /// Same dispatch pattern for the general status change: the grid selection and status go to
        /// CambiarEstatusInvestigacionGeneralLN on a new thread.
        /// </summary>
        public virtual void CambiarEstatusInvestigacionGeneral(GridCheckBoxRowSelector TempGridCheckMark, String Estatus)
        {
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {
                callback.RunMethod(new Thread(() => { CambiarEstatusInvestigacionGeneralLN(TempGridCheckMark, Estatus); }));
            }
            ResetError();
        }
        #endregion
        #region Métodos para consultar
        /// <summary>
        /// Returns the date of the last recorded verification for the article as text, or an empty
        /// string. An empty string with _result true means no history was found; an empty string
        /// with _result false means the lookup failed.
        /// </summary>
        public String UltimaVerificacion(ArticleType CurrentArticle,ref Boolean _result)
        {
            try
            {
                string FechaUltimaVerificacion = string.Empty;
                CLS_HistorialVerificacionArticulo69Info HistorialVerificacion = new CLS_HistorialVerificacionArticulo69Info();
                CLS_HistorialVerificacionArticulo69BAL SQLHistorialVerificacionArticulo69 = new CLS_HistorialVerificacionArticulo69BAL();

                string Articulo = string.Empty;
                // Only Articulo69 maps to "69". Every other article value, including the DOF and
                // notification kinds, is looked up as "69B".
                if (CurrentArticle == ArticleType.Articulo69)
                {
                    Articulo = "69";
                }
                else
                {
                    Articulo = "69B";
                }

                HistorialVerificacion = SQLHistorialVerificacionArticulo69.GetLasHistorial(Articulo);
                if (HistorialVerificacion != null)
                {
                    if (!String.IsNullOrEmpty(HistorialVerificacion.FechaVerificacion.ToString()))
                    {
                        // The format uses a 12-hour clock with an AM/PM marker. For example,
                        // 15:07:09 is shown as "03:07:09 PM"; the marker text follows the current
                        // culture.
                        FechaUltimaVerificacion = HistorialVerificacion.FechaVerificacion.ToString("yyyy-MM-dd hh:mm:ss tt");
                    }

                    return FechaUltimaVerificacion;
                }
                else
                {
                    // A missing history is not an error. The caller gets _result true and an empty
                    // string.
                    _result = true;
                    return "";
                }
            }
            catch (Exception ex)
            {
                // Errors are logged under the "UltimaFechaDescarga" label and reported as an empty
                // string with _result false.
                _result = false;
                AddError(String.Format("UltimaFechaDescarga:{0}", ex.Message));
                return "";
            }
        }
        #endregion
    }
}
