/*
 * Runs the mailing, acknowledgement, investigation-status, history and last-download-date steps of
 * the blacklist verification as background work that reports to the UI through callback events.
 * The UI-facing wrappers share one pattern. Each fires SHOWLOADING, then delegates to a ref-bool
 * overload that calls a BAL class and records any exception with AddError. A false result is
 * turned into an exception so a single catch calls StopByError, and every wrapper except the
 * acknowledgement calls Finish on success. SendMailArticle fills an HTML email template from
 * verification history rows, exports the result tables to compressed Excel files under the Temp
 * folder beside the executable, mails them and then deletes the files.
 */
using Ionic.Zip;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Threading;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using System.Windows.Forms;
using LORVAVEX.MINETRA.WinForms.Common;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        #region Procedimientos

        /// <summary>
        /// Método para enviar email
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="IdBitacora"></param>
        /// <param name="CurrentArticle"></param>
        /// <param name="dt"></param>
        /// <param name="EmailTo"></param>
        /// <param name="EmailCC"></param>
        /// <param name="_result"></param>
        /// <param name="_dtDOF"></param>
        /// <param name="_dtNOT"></param>
        /// <param name="_dtResumen"></param>
        public void SendMailArticle(CLS_BackgroundCallBack callback, int IdBitacora, CLS_Enums_Info.ArticleType CurrentArticle, DataTable dt, string EmailTo, string EmailCC, ref bool _result, DataTable _dtDOF = null, DataTable _dtNOT = null, DataTable _dtResumen = null)
        {
            try
            {
                // str stays empty unless no company record is found, in which case every generated
                // file name carries SIN_RFC_CONFIGURADO in its place.
                string str = string.Empty;
                CLS_CompaniaBAL companiaBal = new CLS_CompaniaBAL();
                CLS_CompaniaInfo companiaInfo = companiaBal.GetCompaniaInfo();

                if (companiaInfo == null)
                    str = "SIN_RFC_CONFIGURADO";

                CLS_EstuderConfigurationInfo CurrentEstuderBLConfiguration = new CLS_EstuderConfigurationInfo();
                CLS_ClientConfiguration CurrentClientConfiguration = new CLS_ClientConfiguration();
                CurrentEstuderBLConfiguration = CurrentClientConfiguration.GetConfig();

                CLS_Articulo69BAL bll = new CLS_Articulo69BAL();
                CLS_Articulo69B_BAL bllb = new CLS_Articulo69B_BAL();

                // A login equal to that fixed address, or an empty login, counts as no mail
                // account configured; the else branch then sets _result to false and logs the F5
                // message without building or sending anything.
                if (CurrentEstuderBLConfiguration.SmtpLogin != "demo.sender@mail.example" && !string.IsNullOrEmpty(CurrentEstuderBLConfiguration.SmtpLogin))
                {
                    // A second GetConfig result supplies the SMTP server, port, credentials and
                    // SSL flag used for sending, while CurrentEstuderBLConfiguration drives the
                    // login check and the fallback recipients.
                    CLS_ClientConfiguration cnfc = new CLS_ClientConfiguration();
                    CLS_EstuderConfigurationInfo cConf = cnfc.GetConfig();
                    CLS_EstuderConfigurationInfo clientConfiguration = cConf;

                    string message = string.Empty;
                    string TypeTemplate = "";
                    // Only Articulo69 and Articulo69B select a template; any other article type
                    // leaves TypeTemplate empty and asks GetEmailTemplate for an empty name.
                    if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                        TypeTemplate = "VerificacionArticulo69";
                    if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69B)
                        TypeTemplate = "VerificacionArticulo69B";

                    CLS_EmailTemplate objEmail = new CLS_EmailTemplate();
                    CLS_EmailTemplateInfo objEmailInfo = objEmail.GetEmailTemplate(TypeTemplate);


                    CLS_HistorialVerificacionArticulo69BAL bllHV = new CLS_HistorialVerificacionArticulo69BAL();
                    CLS_HistorialVerificacionArticulo69Info objHV = new CLS_HistorialVerificacionArticulo69Info();
                    // IdBitacora selects the history row of the verification run being reported;
                    // for 69B it also supplies the key used to find the sibling rows.
                    objHV = bllHV.GetEntityObject(IdBitacora);
                    
                    // If either the template or the history row is missing, message stays empty
                    // and the mail is still assembled with an empty body.
                    if (objEmailInfo != null)
                    {
                        if (objHV != null)
                        {
                            if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                            {
                                // The 69 body uses the same token names as the SAT section of the
                                // 69B template, all ending in SAT, so both templates can share one
                                // layout for that section.
                                message = objEmailInfo.Body;

                                message = message.Replace("@FechaVerificacionSAT", string.Format("{0}", objHV.FechaVerificacion));
                                message = message.Replace("@Tot_Ver_SAT", string.Format("{0}", objHV.TotalVericacion));
                                message = message.Replace("@Cant_Enc_SAT", string.Format("{0}", objHV.CantidadEncontrados));
                                message = message.Replace("@Cant_RFC_Clie_SAT", string.Format("{0}", objHV.CantidadRFCClientes));
                                message = message.Replace("@Clie_Rep_SAT", string.Format("{0}", objHV.ClientesDuplicados));
                                message = message.Replace("@Cant_RFCProv_SAT", string.Format("{0}", objHV.CantidadRFCProveedores));
                                message = message.Replace("@Prov_Rep_SAT", string.Format("{0}", objHV.ProveedoresDuplicados));
                                message = message.Replace("@Reg_Clie_Rep_SAT", string.Format("{0}", objHV.RegClientesDuplicados));
                                message = message.Replace("@RegProv_Rep_SAT", string.Format("{0}", objHV.RegProveedoresDuplicados));
                                message = message.Replace("@Reg_Rep_SAT", string.Format("{0}", objHV.RegistrosDuplicados));
                                message = message.Replace("@Cant_RFC_SN_Reg_SAT", string.Format("{0}", objHV.CantidadRFC_SN_Registrar));

                                // A null Message makes ToUpper throw; the outer catch then logs it
                                // and sets _result to false. The check ignores case, so "ok" also
                                // renders green (#093), and anything else renders red (#F00).
                                if (objHV.Message.ToUpper() == "OK")
                                {
                                    message = message.Replace("@EstatusSAT", "<b style='color:#093'>"+objHV.Message+"</b>");                                    
                                }
                                else
                                {
                                    message = message.Replace("@EstatusSAT", "<b style='color:#F00'>"+objHV.Message+"</b>");
                                }
                            }
                            else if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69B)
                            {
                                // All history rows sharing the run's ClaveVerificacion are
                                // fetched, one per source list, so a single 69B mail can report
                                // the SAT, DOF and notifications checks together.
                                List<CLS_HistorialVerificacionArticulo69Info> objLHV = bllHV.GetEntityObjectByClave(objHV.ClaveVerificacion);

                                if (objLHV != null)
                                {
                                    if (objLHV.Count > 0)
                                    {
                                        // The body is only loaded when at least one sibling row
                                        // exists; a null or empty list leaves message empty.
                                        message = objEmailInfo.Body;

                                        foreach (CLS_HistorialVerificacionArticulo69Info objHVF in objLHV)
                                        {
                                            string prefijo = string.Empty;

                                            // Articulo DOF69B gives prefix DOF, NOTIFICACIONES69B
                                            // gives NOT and 69B gives SAT. So a DOF row fills
                                            // @Tot_Ver_DOF, @Cant_Enc_DOF and so on. A row
                                            // matching none keeps an empty prefix and replaces the
                                            // bare tokens such as @Tot_Ver_, which also matches
                                            // the start of any suffixed token still left in the
                                            // message.
                                            if (objHVF.Articulo == nameof(CLS_Enums_Info.ArticleType.DOF69B))
                                                prefijo = "DOF";
                                            if (objHVF.Articulo == nameof(CLS_Enums_Info.ArticleType.NOTIFICACIONES69B))
                                                prefijo = "NOT";
                                            if (objHVF.Articulo == "69B")
                                                prefijo = "SAT";


                                            // string.Replace swaps every occurrence, so a token
                                            // that appears several times in the template is filled
                                            // everywhere. string.Format with {0} turns a null
                                            // value into an empty string instead of throwing.
                                            message = message.Replace("@FechaVerificacion" + prefijo, string.Format("{0}", objHVF.FechaVerificacion));
                                            message = message.Replace("@Tot_Ver_" + prefijo, string.Format("{0}", objHVF.TotalVericacion));
                                            message = message.Replace("@Cant_Enc_" + prefijo, string.Format("{0}", objHVF.CantidadEncontrados));
                                            message = message.Replace("@Cant_RFC_Clie_" + prefijo, string.Format("{0}", objHVF.CantidadRFCClientes));
                                            message = message.Replace("@Clie_Rep_" + prefijo, string.Format("{0}", objHVF.ClientesDuplicados));
                                            message = message.Replace("@Cant_RFCProv_" + prefijo, string.Format("{0}", objHVF.CantidadRFCProveedores));
                                            message = message.Replace("@Prov_Rep_" + prefijo, string.Format("{0}", objHVF.ProveedoresDuplicados));
                                            message = message.Replace("@Reg_Clie_Rep_" + prefijo, string.Format("{0}", objHVF.RegClientesDuplicados));
                                            message = message.Replace("@RegProv_Rep_" + prefijo, string.Format("{0}", objHVF.RegProveedoresDuplicados));
                                            message = message.Replace("@Reg_Rep_" + prefijo, string.Format("{0}", objHVF.RegistrosDuplicados));
                                            message = message.Replace("@Cant_RFC_SN_Reg_" + prefijo, string.Format("{0}", objHVF.CantidadRFC_SN_Registrar));

                                            // The status in every section comes from objHVF, the
                                            // history row for that section's source list.
                                            if (objHVF.Message.ToUpper() == "OK")
                                            {
                                                message = message.Replace("@Estatus" + prefijo, "<b style='color:#093'>" + objHVF.Message + "</b>");
                                            }
                                            else
                                            {
                                                message = message.Replace("@Estatus" + prefijo, "<b style='color:#F00'>" + objHVF.Message + "</b>");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The name is StartupPath\Temp\ + str + "_" + year, month, day, hour, minute
                    // and second without zero padding. Hour 1 with minute 23 and hour 12 with
                    // minute 3 both produce 123 in that part of the name.
                    string strExcel = string.Format("{0}{1}{2}_{3}{4}{5}{6}{7}{8}.xlsx", Application.StartupPath, "\\Temp\\", str, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                    string strExcelDOF = "";
                    string strExcelNOT = "";
                    string strExcelResumen = "";

                    if (OriginVer == CLS_Enums_Info.OriginVerification.Todos)
                    {
                        strExcel = string.Format("{0}{1}SAT_{2}_{3}{4}{5}{6}{7}{8}.xlsx", Application.StartupPath, "\\Temp\\", str, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                        strExcelDOF = string.Format("{0}{1}DOF_{2}_{3}{4}{5}{6}{7}{8}.xlsx", Application.StartupPath, "\\Temp\\", str, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                        strExcelNOT = string.Format("{0}{1}NOTIFICACIONES_{2}_{3}{4}{5}{6}{7}{8}.xlsx", Application.StartupPath, "\\Temp\\", str, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                        strExcelResumen = string.Format("{0}{1}RESUMEN_{2}_{3}{4}{5}{6}{7}{8}.xlsx", Application.StartupPath, "\\Temp\\", str, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                    }

                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Preparando archivo de excel de resultados", MssgGral = "Por favor espere..." });
                    Funciones.Funciones fn = new Funciones.Funciones();

                    // The main table dt is always exported, whatever the mode.
                    fn.ExportExcelXLSX(dt, strExcel);

                    // The attachment path becomes whatever ComprimirXLSXFile returns, which the
                    // cleanup below treats as the .zip archive sitting beside the .xlsx it was
                    // built from.
                    strExcel = fn.ComprimirXLSXFile(strExcel);

                    if (OriginVer == CLS_Enums_Info.OriginVerification.Todos)
                    {
                        // Each optional table is exported and compressed only when it was passed;
                        // a null table produces no file and no attachment.
                        if (_dtDOF != null)
                        {
                            fn.ExportExcelXLSX(_dtDOF, strExcelDOF);
                            strExcelDOF = fn.ComprimirXLSXFile(strExcelDOF);
                        }

                        if (_dtNOT != null)
                        {
                            fn.ExportExcelXLSX(_dtNOT, strExcelNOT);
                            strExcelNOT = fn.ComprimirXLSXFile(strExcelNOT);
                        }

                        if (_dtResumen != null)
                        {
                            fn.ExportExcelXLSX(_dtResumen, strExcelResumen);
                            strExcelResumen = fn.ComprimirXLSXFile(strExcelResumen);
                        }
                    }
                    
                    List<string> listFiles = new List<string>();
                    listFiles.Add(strExcel);
                    if (OriginVer == CLS_Enums_Info.OriginVerification.Todos)
                    {
                        if (_dtDOF != null)
                            listFiles.Add(strExcelDOF);

                        if (_dtNOT != null)
                            listFiles.Add(strExcelNOT);

                        if (_dtResumen != null)
                            listFiles.Add(strExcelResumen);
                    }
                    
                    List<string> listTo = new List<string>();
                    List<string> listCC = new List<string>();

                    // Recipients: an explicit EmailTo wins. Otherwise the administrator list from
                    // configuration is used, and if that is empty the SMTP login itself receives
                    // the mail. A null AdministratorEmail throws on ToString and ends in the outer
                    // catch.
                    if (string.IsNullOrEmpty(EmailTo))
                    {
                        if (!string.IsNullOrEmpty(CurrentEstuderBLConfiguration.AdministratorEmail.ToString()))
                        {
                            // Unlike the EmailTo path, this split keeps empty entries, so a
                            // trailing semicolon in the administrator list adds an empty
                            // recipient.
                            string[] str2 = CurrentEstuderBLConfiguration.AdministratorEmail.ToString().Split(new char[] { ';' });
                            foreach (string to in str2)
                                listTo.Add(to);
                        }
                        else
                            listTo.Add(CurrentEstuderBLConfiguration.SmtpLogin.ToString());
                    }
                    else
                    {
                        // Empty pieces are skipped, so "one;two;" yields two recipients and a
                        // trailing semicolon adds nothing.
                        string[] tos = EmailTo.Split(new char[] { ';' });

                        foreach (string to in tos)
                        {
                            if (!string.IsNullOrEmpty(to.ToString()))
                            {
                                listTo.Add(to);
                            }
                        }

                        // CC addresses are read only when EmailTo was given; with the
                        // administrator fallback, EmailCC is ignored.
                        if (!string.IsNullOrEmpty(EmailCC))
                        {
                            string[] ccs = EmailCC.Split(new char[] { ';' });

                            foreach (string cc in ccs)
                            {
                                if (!string.IsNullOrEmpty(cc.ToString()))
                                {
                                    listCC.Add(cc);
                                }
                            }
                        }

                    }

                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Enviando correo", MssgGral = "Por favor espere..." });

                    // The overload without a CC list is used when no CC addresses survived the
                    // filtering. The SMTP login doubles as the sender address, and the template
                    // subject is passed in both subject positions.
                    if (listCC.Count == 0)
                        CLS_Email.SendEmailMessage(clientConfiguration.SmtpServer, clientConfiguration.SmtpPort, clientConfiguration.SmtpLogin, clientConfiguration.SmtpPass, clientConfiguration.SmtpLogin, objEmailInfo.Subject, listTo, objEmailInfo.Subject, message, false, true, listFiles, clientConfiguration.SmtpSSL);
                    else
                        CLS_Email.SendEmailMessage(clientConfiguration.SmtpServer, clientConfiguration.SmtpPort, clientConfiguration.SmtpLogin, clientConfiguration.SmtpPass, clientConfiguration.SmtpLogin, objEmailInfo.Subject, listTo, objEmailInfo.Subject, message, false, true, listFiles, clientConfiguration.SmtpSSL, listCC);

                    // File removal runs only after the send call returns; an error while deleting
                    // is caught here and logged under the SendMailArticle prefix, so it never
                    // reaches the outer catch.
                    try
                    {
                        //Eliminamos los archivos ZIP y XLSX
                        if (File.Exists(strExcel))
                        {
                            File.Delete(strExcel);
                            // Replacing .zip with .xlsx also removes the uncompressed workbook
                            // kept next to the archive; when the path has no .zip in it, the same
                            // file is deleted twice, and File.Delete does not fail on a missing
                            // file.
                            File.Delete(strExcel.Replace(".zip", ".xlsx"));
                        }

                        if (OriginVer == CLS_Enums_Info.OriginVerification.Todos)
                        {
                            if (File.Exists(strExcelDOF))
                            {
                                File.Delete(strExcelDOF);
                                File.Delete(strExcelDOF.Replace(".zip", ".xlsx"));
                            }

                            if (File.Exists(strExcelNOT))
                            {
                                File.Delete(strExcelNOT);
                                File.Delete(strExcelNOT.Replace(".zip", ".xlsx"));
                            }

                            if (File.Exists(strExcelResumen))
                            {
                                File.Delete(strExcelResumen);
                                File.Delete(strExcelResumen.Replace(".zip", ".xlsx"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _result = false;
                        AddError(string.Format("SendMailArticle:{0}", ex.Message));
                    }

                    _result = true;
                }
                else { _result = false; AddError(string.Format("SendMailArticle:{0}", "No hay Correo Configurado. Favor de configurarlo presionando F5")); }
            }
            catch (Exception ex)
            {
                // Any failure before or during sending, including template, history, export or
                // SMTP errors, lands here with _result false and the message recorded by AddError.
                _result = false;
                AddError(string.Format("SendMailArticle:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Produces the verification acknowledgement report. It asks the ref-bool overload for the
        /// report data and sends LOADREPORTRPT with the first list item as the report object and
        /// the second as a string value.
        /// </summary>
        public void AcuseVerificacionArticulo(DataTable dt, CLS_Enums_Info.ArticleType CurrentArticle, GridCheckBoxRowSelector TempGridCheckMark, string FechaVerificacion)
        {
            try
            {
                List<object> lst = new List<object>();
                string Acuse = string.Empty;
                // Only Articulo69 selects Acuse69; every other article type, including DOF69B and
                // NOTIFICACIONES69B, selects Acuse69B.
                if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                    Acuse = "Acuse69";
                else
                    Acuse = "Acuse69B";

                bool _result = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Preparando Acuse", MssgGral = "Por favor espere..." });
                lst = AcuseVerificacionArticulo(Acuse, dt, CurrentArticle, TempGridCheckMark, FechaVerificacion , ref _result);

                // The empty exception only jumps to the catch so StopByError runs; the real
                // message was already stored by AddError in the overload.
                if (!_result)
                    throw new Exception();

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Abriendo Acuse", MssgGral = "Por favor espere..." });


                Thread.Sleep(100);
                // This relies on AcuseVerificacion69 returning at least two items. On failure the
                // overload returns an empty list, but the throw above stops execution before it is
                // indexed.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADREPORTRPT", Obj = lst[0] , StrValue = lst[1].ToString() });
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING"});
            }
            catch (Exception ex)
            {
                StopByError();
            }
            finally
            {
                // HIDELOADING is fired here on every path, so on success the UI receives it twice.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
        }

        /// <summary>
        /// Método acuse de verificacion del artículo
        /// </summary>
        /// <param name="Acuse"></param>
        /// <param name="dt"></param>
        /// <param name="CurrentArticle"></param>
        /// <param name="TempGridCheckMark"></param>
        /// <param name="FechaVerificacion"></param>
        /// <param name="_result"></param>
        /// <returns></returns>
        public List<object> AcuseVerificacionArticulo(string Acuse, DataTable dt, CLS_Enums_Info.ArticleType CurrentArticle, GridCheckBoxRowSelector TempGridCheckMark, string FechaVerificacion,ref bool _result)
        {
            // lst starts as an empty list so the catch can return it without a null check; callers
            // must test _result rather than the list.
            List<object> lst = new List<object>();
            try
            {
                CLS_VerificationBAL bl = new CLS_VerificationBAL();
                lst = bl.AcuseVerificacion69(Acuse, dt, CurrentArticle, TempGridCheckMark, FechaVerificacion);                

                _result = true;
                return lst;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("AcuseVerificacionArticulo: {0}",ex.Message));
                return lst;
            }
        }

        /// <summary>
        /// Changes the investigation status of the selected rows and reloads the matching grid with
        /// the returned table. The result is kept in dtResultGeneral, shared with the rest of the
        /// class.
        /// </summary>
        public virtual void CambiarEstatusInvestigacionLN(GridCheckBoxRowSelector TempGridCheckMark, string Estatus, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.GeneralOrIndividual TypeGenInd, DataTable dt)
        {
            try
            {
                bool _result = true;

                // The previous result table is disposed before being replaced, so any grid still
                // bound to it has to take the new table from the event fired below.
                if (dtResultGeneral != null)
                    dtResultGeneral.Dispose();

                dtResultGeneral = new DataTable();

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Cambiando estatus", MssgGral = "Por favor espere..." });


                dtResultGeneral = CambiarEstatusInvestigacionLN(TempGridCheckMark , Estatus , CurrentArticle , TypeGenInd , dt, ref _result);
                if (!_result)
                    throw new Exception();

                // The grid event name depends on TypeGenInd and on the list: Individual and General
                // views, and their SAT, DOF and notifications grids, listen for different steps.
                string Grid = TypeGenInd == CLS_Enums_Info.GeneralOrIndividual.Individual ? "LOADONGRIDINDIVIDUAL" : "LOADONGRID";
                // Examples: DOF69B with Individual fires LOADONGRIDINDIVIDUALDOF, and
                // NOTIFICACIONES69B with General fires LOADONGRIDNOT. Every other article, SAT 69
                // and 69B included, goes to LOADONGRIDINDIVIDUALINICIO or LOADONGRIDGENERALINICIO.
                if (CurrentArticle == CLS_Enums_Info.ArticleType.DOF69B)
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = Grid + "DOF", TableValue = dtResultGeneral });
                else if (CurrentArticle == CLS_Enums_Info.ArticleType.NOTIFICACIONES69B)
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = Grid + "NOT", TableValue = dtResultGeneral });
                else if (TypeGenInd == CLS_Enums_Info.GeneralOrIndividual.Individual)
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDINDIVIDUALINICIO", TableValue = dtResultGeneral });
                else
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDGENERALINICIO", TableValue = dtResultGeneral });

                Finish("Proceso finalizado correctamente");
            }
            catch (Exception ex)
            {
                StopByError();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Método cambiar estatus Investigacion LN
        /// </summary>
        /// <param name="TempGridCheckMark"></param>
        /// <param name="Estatus"></param>
        /// <param name="_result"></param>
        /// <returns></returns>
        public DataTable CambiarEstatusInvestigacionLN(GridCheckBoxRowSelector TempGridCheckMark, string Estatus, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.GeneralOrIndividual TypeGenInd,DataTable dt ,ref bool _result)
        {
            // Returns the table built by CambiarEstatusInvestigacion, or null with _result false;
            // the wrapper throws on false, so a null table is never sent to a grid.
            try
            {
                CLS_EstatusInvestigacionBAL bl = new CLS_EstatusInvestigacionBAL();
                DataTable dttemp = bl.CambiarEstatusInvestigacion(TempGridCheckMark, Estatus,CurrentArticle,dt );

                _result = true;
                return dttemp;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("CambiarEstatusInvestigacion: {0}",ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Método para obtener historial del artículo
        /// </summary>
        /// <param name="RFCs"></param>
        /// <param name="CurrentArticle"></param>
        public void GetHistorialArticulo(string RFCs, CLS_Enums_Info.ArticleType CurrentArticle)
        {
            // Loads the history of one article type for the given RFCs and sends it to the single
            // LOADONGRID grid.
            try
            {
                DataTable rt = new DataTable();
                bool _result = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo historial", MssgGral = "Por favor espere..." });

                rt = GetHistorialArticulo(RFCs, CurrentArticle, ref _result);
                if (!_result)
                    throw new Exception();

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRID", TableValue = rt});

                Finish("Proceso finalizado correctamente");
            }
            catch (Exception ex)
            {
                StopByError();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Loads both the 69 and the 69B history for the same RFC list. It stops at the first
        /// failure, before any grid event, so the UI never shows one list without the other.
        /// </summary>
        public void GetHistorialArticulo(string ListRFCs)
        {
            try
            {
                DataTable rt = new DataTable();
                DataTable rt2 = new DataTable();
                bool _result = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo historial articulo 69", MssgGral = "Por favor espere..." });

                rt = GetHistorialArticulo(ListRFCs, CLS_Enums_Info.ArticleType.Articulo69, ref _result);
                if (!_result)
                    throw new Exception();

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo historial articulo 69B", MssgGral = "Por favor espere..." });

                // _result is reused; the first call has already set it to true, so this check
                // reflects only the 69B query.
                rt2 = GetHistorialArticulo(ListRFCs, CLS_Enums_Info.ArticleType.Articulo69B, ref _result);
                if (!_result)
                    throw new Exception();

                // The 69B grid is loaded before the 69 grid; each has its own step name, so
                // listeners can tell them apart.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDA69B", TableValue = rt2 });
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDA69", TableValue = rt });

                Finish("Proceso finalizado correctamente");
            }
            catch (Exception ex)
            {
                StopByError();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Queries the history through CLS_VerificationBAL, returning null and setting _result to
        /// false on any exception.
        /// </summary>
        public DataTable GetHistorialArticulo(string RFCs, CLS_Enums_Info.ArticleType CurrentArticle, ref bool _result)
        {
            try
            {
                DataTable rt;
                CLS_VerificationBAL bl = new CLS_VerificationBAL();
                rt = bl.ConsultarHistorialArticulo(RFCs, CurrentArticle);

                _result = true;
                return rt;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("GetHistorialArticulo:{0}",ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Removes the RFC input table and the 69 scratch table by name through
        /// ValidateAndDeleteTableTEMP.
        /// </summary>
        public void DeleteDatatableTemp69()
        {
            CLS_VerificationBAL bl = new CLS_VerificationBAL();
            bl.ValidateAndDeleteTableTEMP("#RFCs");
            bl.ValidateAndDeleteTableTEMP("#LN69_TMP");
        }

        /// <summary>
        /// Removes the shared #RFCs table, the three per-list scratch tables (SAT, DOF and
        /// notifications) and the three per-list individual result tables used by the 69B
        /// verification.
        /// </summary>
        public void DeleteDatatableTemp69B()
        {
            CLS_VerificationBAL bl = new CLS_VerificationBAL();
            bl.ValidateAndDeleteTableTEMP("#RFCs");
            bl.ValidateAndDeleteTableTEMP("#LN69B_TMP");
            bl.ValidateAndDeleteTableTEMP("#LN69BDOF_TMP");
            bl.ValidateAndDeleteTableTEMP("#LN69BNOTIFICACIONES_TMP");

            bl.ValidateAndDeleteTableTEMP("#RESULT_I_SAT69B");
            bl.ValidateAndDeleteTableTEMP("#RESULT_I_DOF69B");
            bl.ValidateAndDeleteTableTEMP("#RESULT_I_NOT69B");
        }

        /// <summary>
        /// Obtener la última fecha de descarga del DOF
        /// </summary>
        public virtual void UltimaFechaDescargaDOF(CLS_Enums_Info.VerificationType VerficationType, ref bool _result)
        {
            // Reports the last DOF download date through the LOADFECHADESCARGADOF event, read
            // either from the local DOF log or from the validation web service.
            try
            {
                string fecha = "";
                DataLayer.Bitacoras.CLS_BitacoraDOFDAL bitacoraDOFDAL = new DataLayer.Bitacoras.CLS_BitacoraDOFDAL();
                ValidateRFCNASA.ValidacionWebService ws = new ValidateRFCNASA.ValidacionWebService();

                // Local verification takes the string from the DAL exactly as returned; only the
                // web-service path reformats the date.
                if (VerficationType == CLS_Enums_Info.VerificationType.Local)
                {
                    fecha = bitacoraDOFDAL.UltimaFechaDescarga();
                }
                else
                {
                    // Only the first row of the summary header is read; a null table, no rows or
                    // an empty FHA_Inicio leave fecha empty.
                    DataTable dt = ws.GetDownloadSummaryHeaderDOF();

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // A DBNull value gives an empty ToString and is skipped. The format uses a
                        // 12-hour hh with the tt designator, so 14:05:09 is shown as 02:05:09
                        // followed by the culture's PM marker.
                        if (!string.IsNullOrEmpty(dt.Rows[0]["FHA_Inicio"].ToString()))
                            fecha = Convert.ToDateTime(dt.Rows[0]["FHA_Inicio"]).ToString("yyyy-MM-dd hh:mm:ss tt");
                    }
                }
              
                // The event fires even when fecha is empty, so the UI receives a blank date rather
                // than keeping an old one.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFECHADESCARGADOF", StrValue = fecha });

                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("UltimaFechaDescargaDOF:{0}",ex.Message));
            }
        }

        /// <summary>
        /// Obtener la última fecha de descarga de la página de la SAT (NOTIFICACIONES)
        /// </summary>
        public virtual void UltimaFechaDescargaNOT(CLS_Enums_Info.VerificationType VerficationType, ref bool _result)
        {
            // Same flow as UltimaFechaDescargaDOF, but for the notifications download log, the NOT
            // web-service header and the LOADFECHADESCARGANOT event.
            try
            {
                string fecha = "";
                DataLayer.Bitacoras.CLS_BitacoraNotificacionesDAL dal = new DataLayer.Bitacoras.CLS_BitacoraNotificacionesDAL();
                ValidateRFCNASA.ValidacionWebService ws = new ValidateRFCNASA.ValidacionWebService();

                if (VerficationType == CLS_Enums_Info.VerificationType.Local)
                {
                    fecha = dal.UltimaFechaDescarga();
                }
                else
                {
                    DataTable dt = ws.GetDownloadSummaryHeaderNOT();

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Same empty and DBNull handling and the same 12-hour format as the DOF
                        // version.
                        if (!string.IsNullOrEmpty(dt.Rows[0]["FHA_Inicio"].ToString()))
                            fecha = Convert.ToDateTime(dt.Rows[0]["FHA_Inicio"]).ToString("yyyy-MM-dd hh:mm:ss tt");
                    }
                }

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFECHADESCARGANOT", StrValue = fecha });

                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("UltimaFechaDescargaNOT:{0}",ex.Message));
            }
        }
        #endregion

        /// <summary>
        /// Applies one status to the selected rows through the general status change; unlike
        /// CambiarEstatusInvestigacionLN, it loads no table.
        /// </summary>
        public virtual void CambiarEstatusInvestigacionGeneralLN(GridCheckBoxRowSelector TempGridCheckMark, string Estatus)
        {
            try
            {
                bool _result = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Cambiando estatus", MssgGral = "Por favor espere..." });
                // UPDATEESTATUS is sent before the BAL call, so listeners receive the new status
                // even when the call then fails and StopByError runs.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "UPDATEESTATUS", StrValue = Estatus });
                CambiarEstatusInvestigacionGeneralLN(TempGridCheckMark, Estatus, ref _result);
                if (!_result)
                    throw new Exception();

                Finish("Proceso finalizado correctamente");
            }
            catch (Exception ex)
            {
                StopByError();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Calls CambiarEstatusInvestigacionGeneral and reports the outcome only through _result
        /// and AddError, with no return value.
        /// </summary>
        public void CambiarEstatusInvestigacionGeneralLN(GridCheckBoxRowSelector TempGridCheckMark, string Estatus, ref bool _result)
        {
            try
            {
                CLS_EstatusInvestigacionBAL bl = new CLS_EstatusInvestigacionBAL();
                bl.CambiarEstatusInvestigacionGeneral(TempGridCheckMark, Estatus);

                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("CambiarEstatusInvestigacionGeneralLN: {0}",ex.Message));
            }
        }
    }
}
