/*
 * Builds and emails the result workbooks of an article 69 or 69B verification, produces the
 * acknowledgement report, changes investigation status, loads verification history, clears
 * temporary tables and reports the last download date. Most public entry points follow one
 * pattern: a void wrapper fires progress steps on the shared callback, calls a same-named overload
 * that takes a ref bool, and on false throws an empty exception so its catch runs StopByError. On
 * success it fires a grid or report step and, in most cases, calls Finish. The inner overloads
 * record failures through AddError and return null, an empty list or nothing.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;

using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.UtilityLayer;

using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;

using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.ExternalBooks;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Bitacoras;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateRFCNASA;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;

using LORVAVEX.MINETRA.WinForms.Common;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        #region M:EmailMethods

        public void SendMailArticle(CLS_BackgroundCallBack callback, int IdBitacora, CLS_Enums_Info.ArticleType CurrentArticle, DataTable dt, string EmailTo, string EmailCC, ref bool _result, DataTable _dtDOF = null, DataTable _dtNOT = null, DataTable _dtResumen = null)
        {
            // Any exception before the cleanup block, including template, export or send failures,
            // ends in the outer catch, which sets _result to false and logs the message.
            try
            {
                string _RFCNASA = string.Empty;
                // The RFC only becomes part of the temporary file names. When no company record
                // exists, a fixed label takes its place so a file name can still be built.
                CLS_CompaniaInfo _rfc = new CLS_CompaniaBAL().GetCompaniaInfo();
                if (_rfc == null)
                {
                    _RFCNASA = "SIN_RFC_CONFIGURADO";
                }
                else
                {
                    _RFCNASA = _rfc.Rfc;
                }

                CLS_EstuderConfigurationInfo _config = new CLS_EstuderConfigurationInfo();
                // This copy of the configuration is used for the login check and the fallback
                // recipients. The SMTP settings passed to the send call come from the second read
                // just below.
                _config = new CLS_ClientConfiguration().GetConfig();

                CLS_Articulo69BAL _Art69BAL = new CLS_Articulo69BAL();
                CLS_Articulo69B_BAL _Art69BBAL = new CLS_Articulo69B_BAL();

                // Sending happens only when the SMTP login is non-empty and differs from the
                // hard-coded login string. Otherwise the else branch reports that no mail is
                // configured.
                if (_config.SmtpLogin != "noreply@mailer.example" && !string.IsNullOrEmpty(_config.SmtpLogin))
                {
                    CLS_EstuderConfigurationInfo estuderConfigurationInfo = new CLS_ClientConfiguration().GetConfig();

                    string noVersion = string.Empty;

                    string codigoPlantilla = "";
                    // Only these two article types map to a template code. For any other type the
                    // code stays empty and is still passed to GetEmailTemplate.
                    if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                    {
                        codigoPlantilla = "VerificacionArticulo69";
                    }
                    if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69B)
                    {
                        codigoPlantilla = "VerificacionArticulo69B";
                    }

                    CLS_EmailTemplateInfo o = new CLS_EmailTemplate().GetEmailTemplate(codigoPlantilla);

                    CLS_HistorialVerificacionArticulo69BAL _historialVerificacionArticulo69BAL = new CLS_HistorialVerificacionArticulo69BAL();
                    CLS_HistorialVerificacionArticulo69Info _infoVerificacion = new CLS_HistorialVerificacionArticulo69Info();

                    // The history row for this log id supplies the counts. If either it or the
                    // template is null, the placeholder block is skipped and the body stays an
                    // empty string.
                    _infoVerificacion = _historialVerificacionArticulo69BAL.GetEntityObject(IdBitacora);

                    // Si se mando a traer el detalle del historial
                    if (o != null && _infoVerificacion != null)
                    {
                        // For article 69 only the single history row is used, and every
                        // placeholder ends in the fixed suffix SAT.
                        if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                        {
                            noVersion = o.Body;
                            noVersion = noVersion.Replace("@FechaVerificacionSAT", string.Format("{0}", _infoVerificacion.FechaVerificacion));
                            noVersion = noVersion.Replace("@Tot_Ver_SAT", string.Format("{0}", _infoVerificacion.TotalVericacion));
                            noVersion = noVersion.Replace("@Cant_Enc_SAT", string.Format("{0}", _infoVerificacion.CantidadEncontrados));
                            noVersion = noVersion.Replace("@Cant_RFC_Clie_SAT", string.Format("{0}", _infoVerificacion.CantidadRFCClientes));
                            noVersion = noVersion.Replace("@Clie_Rep_SAT", string.Format("{0}", _infoVerificacion.ClientesDuplicados));
                            noVersion = noVersion.Replace("@Cant_RFCProv_SAT", string.Format("{0}", _infoVerificacion.CantidadRFCProveedores));
                            noVersion = noVersion.Replace("@Prov_Rep_SAT", string.Format("{0}", _infoVerificacion.ProveedoresDuplicados));
                            noVersion = noVersion.Replace("@Reg_Clie_Rep_SAT", string.Format("{0}", _infoVerificacion.RegClientesDuplicados));
                            noVersion = noVersion.Replace("@RegProv_Rep_SAT", string.Format("{0}", _infoVerificacion.RegProveedoresDuplicados));
                            noVersion = noVersion.Replace("@Reg_Rep_SAT", string.Format("{0}", _infoVerificacion.RegistrosDuplicados));
                            noVersion = noVersion.Replace("@Cant_RFC_SN_Reg_SAT", string.Format("{0}", _infoVerificacion.CantidadRFC_SN_Registrar));

                            // The status is compared in upper case, so "ok" and "Ok" also count as
                            // success. Success wraps the message in green bold, and anything else
                            // wraps it in red bold.
                            if (_infoVerificacion.Message.ToUpper() == "OK")
                            {
                                noVersion = noVersion.Replace("@EstatusSAT", "<b style='color:#093'>" + _infoVerificacion.Message + "</b>");
                            }
                            else
                            {
                                noVersion = noVersion.Replace("@EstatusSAT", "<b style='color:#F00'>" + _infoVerificacion.Message + "</b>");
                            }
                        }
                        else if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69B)
                        {
                            // For 69B, every history row that shares this row's verification key
                            // is loaded. Each row fills the placeholder set for its own source
                            // list. If the list is null or empty, the body stays an empty string.
                            List<CLS_HistorialVerificacionArticulo69Info> listaHistorialInfo = _historialVerificacionArticulo69BAL.GetEntityObjectByClave(_infoVerificacion.ClaveVerificacion);

                            if (listaHistorialInfo != null && listaHistorialInfo.Count > 0)
                            {
                                noVersion = o.Body;
                                foreach (CLS_HistorialVerificacionArticulo69Info data in listaHistorialInfo)
                                {

                                    // Si viene de otro campo como DOF y NOT
                                    string _sufijo = string.Empty;
                                    // The suffix is picked from the row's Articulo text. Rows for
                                    // DOF69B fill the DOF placeholders, rows for NOTIFICACIONES69B
                                    // fill the NOT ones, and the literal "69B" fills the SAT ones.
                                    // One template can therefore hold up to three parallel blocks.
                                    if (data.Articulo == CLS_Enums_Info.ArticleType.DOF69B.ToString())
                                    {
                                        _sufijo = "DOF";
                                    }
                                    if (data.Articulo == CLS_Enums_Info.ArticleType.NOTIFICACIONES69B.ToString())
                                    {
                                        _sufijo = "NOT";
                                    }
                                    if (data.Articulo == "69B")
                                    {
                                        _sufijo = "SAT";
                                    }

                                    // Each replacement uses the same prefix plus the row's suffix.
                                    // For example, a DOF row replaces "@Tot_Ver_DOF" with its
                                    // TotalVericacion value and leaves "@Tot_Ver_SAT" for the SAT
                                    // row.
                                    noVersion = noVersion.Replace("@FechaVerificacion" + _sufijo, string.Format("{0}", data.FechaVerificacion));
                                    noVersion = noVersion.Replace("@Tot_Ver_" + _sufijo, string.Format("{0}", data.TotalVericacion));
                                    noVersion = noVersion.Replace("@Cant_Enc_" + _sufijo, string.Format("{0}", data.CantidadEncontrados));
                                    noVersion = noVersion.Replace("@Cant_RFC_Clie_" + _sufijo, string.Format("{0}", data.CantidadRFCClientes));
                                    noVersion = noVersion.Replace("@Clie_Rep_" + _sufijo, string.Format("{0}", data.ClientesDuplicados));
                                    noVersion = noVersion.Replace("@Cant_RFCProv_" + _sufijo, string.Format("{0}", data.CantidadRFCProveedores));
                                    noVersion = noVersion.Replace("@Prov_Rep_" + _sufijo, string.Format("{0}", data.ProveedoresDuplicados));
                                    noVersion = noVersion.Replace("@Reg_Clie_Rep_" + _sufijo, string.Format("{0}", data.RegClientesDuplicados));
                                    noVersion = noVersion.Replace("@RegProv_Rep_" + _sufijo, string.Format("{0}", data.RegProveedoresDuplicados));
                                    noVersion = noVersion.Replace("@Reg_Rep_" + _sufijo, string.Format("{0}", data.RegistrosDuplicados));
                                    noVersion = noVersion.Replace("@Cant_RFC_SN_Reg_" + _sufijo, string.Format("{0}", data.CantidadRFC_SN_Registrar));

                                    // The status colour follows the message of each row, so every
                                    // suffix shows the status of its own source list.
                                    if (data.Message.ToUpper() == "OK")
                                    {
                                        noVersion = noVersion.Replace("@Estatus" + _sufijo, "<b style='color:#093'>" + data.Message + "</b>");
                                    }
                                    else
                                    {
                                        noVersion = noVersion.Replace("@Estatus" + _sufijo, "<b style='color:#F00'>" + data.Message + "</b>");
                                    }
                                }
                            }
                        }
                    }

                    // Date and time parts are joined without zero padding. At 9:05:07 the time
                    // part reads "957", so file names do not have a fixed length.
                    string TempFile = string.Format("{0}{1}{2}_{3}{4}{5}{6}{7}{8}.xlsx", Application.StartupPath, @"\Temp\", _RFCNASA, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                    string TempFileDOF = string.Empty;
                    string TempFileNOT = string.Empty;
                    string TempFileResumen = string.Empty;

                    // When all origins are verified, the main file gets a SAT_ prefix and three
                    // more names are built for the DOF, NOTIFICACIONES and RESUMEN tables.
                    // Otherwise only the unprefixed main name is used.
                    if (OriginVer == CLS_Enums_Info.OriginVerification.Todos)
                    {
                        TempFile = string.Format("{0}{1}SAT_{2}_{3}{4}{5}{6}{7}{8}.xlsx", Application.StartupPath, @"\Temp\", _RFCNASA, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                        TempFileDOF = string.Format("{0}{1}DOF_{2}_{3}{4}{5}{6}{7}{8}.xlsx", Application.StartupPath, @"\Temp\", _RFCNASA, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                        TempFileNOT = string.Format("{0}{1}NOTIFICACIONES_{2}_{3}{4}{5}{6}{7}{8}.xlsx", Application.StartupPath, @"\Temp\", _RFCNASA, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                        TempFileResumen = string.Format("{0}{1}RESUMEN_{2}_{3}{4}{5}{6}{7}{8}.xlsx", Application.StartupPath, @"\Temp\", _RFCNASA, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                    }

                    // SHOWLOADING steps only update the progress text shown to the user. They do
                    // not change the flow.
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Preparando archivo de excel de resultados", MssgGral = "Por favor espere..." });

                    Funciones.Funciones _helperFunciones = new Funciones.Funciones();

                    // The workbook is written first and then compressed. TempFile is replaced by
                    // the path ComprimirXLSXFile returns, and that path is what gets attached and
                    // later deleted.
                    _helperFunciones.ExportExcelXLSX(dt, TempFile);
                    TempFile = _helperFunciones.ComprimirXLSXFile(TempFile);

                    // Each extra table is exported only if it was supplied. The attachment list
                    // below uses the same conditions, so a file is never attached unless it was
                    // built here.
                    if (OriginVer == CLS_Enums_Info.OriginVerification.Todos)
                    {
                        if (_dtDOF != null)
                        {
                            _helperFunciones.ExportExcelXLSX(_dtDOF, TempFileDOF);
                            TempFileDOF = _helperFunciones.ComprimirXLSXFile(TempFileDOF);
                        }

                        if (_dtNOT != null)
                        {
                            _helperFunciones.ExportExcelXLSX(_dtNOT, TempFileNOT);
                            TempFileNOT = _helperFunciones.ComprimirXLSXFile(TempFileNOT);
                        }

                        if (_dtResumen != null)
                        {
                            _helperFunciones.ExportExcelXLSX(_dtResumen, TempFileResumen);
                            TempFileResumen = _helperFunciones.ComprimirXLSXFile(TempFileResumen);
                        }

                    }

                    List<string> attactFileList = new List<string>();
                    attactFileList.Add(TempFile);

                    if (OriginVer == CLS_Enums_Info.OriginVerification.Todos)
                    {
                        if (_dtDOF != null)
                        {
                            attactFileList.Add(TempFileDOF);
                        }
                        if (_dtNOT != null)
                        {
                            attactFileList.Add(TempFileNOT);
                        }
                        if (_dtResumen != null)
                        {
                            attactFileList.Add(TempFileResumen);
                        }
                    }

                    List<string> emailToList = new List<string>();
                    List<string> emailCCList = new List<string>();

                    // With no explicit recipient, the administrator addresses split on ';' are
                    // used. If none are set, the SMTP login itself receives the mail. In that
                    // branch no CC list is ever built.
                    if (string.IsNullOrEmpty(EmailTo))
                    {
                        if (!string.IsNullOrEmpty(_config.AdministratorEmail.ToString()))
                        {
                            foreach (string mail in _config.AdministratorEmail.ToString().Split(';'))
                            {
                                emailToList.Add(mail);
                            }
                        }
                        else
                        {
                            emailToList.Add(_config.SmtpLogin.ToString());
                        }
                    }
                    else
                    {
                        // Empty pieces are dropped, so a trailing separator is harmless. For
                        // example, "x;y;" splits into "x", "y" and "", and only the first two are
                        // added.
                        foreach (string mail in EmailTo.Split(';'))
                        {
                            if (!string.IsNullOrEmpty(mail))
                            {
                                emailToList.Add(mail);
                            }
                        }
                        // CC addresses are read only when explicit To addresses were given. They
                        // are filtered the same way, dropping empty pieces.
                        if (!string.IsNullOrEmpty(EmailCC))
                        {
                            foreach (string mail in EmailCC.Split(';'))
                            {
                                if (!string.IsNullOrEmpty(mail))
                                {
                                    emailCCList.Add(mail);
                                }
                            }
                        }
                    }

                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Enviando correo", MssgGral = "Por favor espere..." });

                    // The overload that takes a CC list is called only when at least one CC
                    // address exists. The template subject is passed both as subject and as title,
                    // and the filled body is sent as HTML.
                    if (emailCCList.Count == 0)
                    {
                        CLS_Email.SendEmailMessage(estuderConfigurationInfo.SmtpServer, estuderConfigurationInfo.SmtpPort, estuderConfigurationInfo.SmtpLogin, estuderConfigurationInfo.SmtpPass, estuderConfigurationInfo.SmtpLogin, o.Subject, emailToList, o.Subject, noVersion, false, true, attactFileList, estuderConfigurationInfo.SmtpSSL);
                    }
                    else
                    {
                        CLS_Email.SendEmailMessage(estuderConfigurationInfo.SmtpServer, estuderConfigurationInfo.SmtpPort, estuderConfigurationInfo.SmtpLogin, estuderConfigurationInfo.SmtpPass, estuderConfigurationInfo.SmtpLogin, o.Subject, emailToList, o.Subject, noVersion, false, true, attactFileList, estuderConfigurationInfo.SmtpSSL, emailCCList);
                    }


                    // Cleanup runs after a successful send and has its own catch, so an error
                    // while deleting a file is logged separately from send errors.
                    try
                    {
                        if (System.IO.File.Exists(TempFile))
                        {
                            System.IO.File.Delete(TempFile);
                            // The second delete swaps ".zip" for ".xlsx" in the returned path, so
                            // the uncompressed workbook is removed too when the attachment was a
                            // zip.
                            System.IO.File.Delete(TempFile.Replace(".zip", ".xlsx"));
                        }

                        if (OriginVer == CLS_Enums_Info.OriginVerification.Todos)
                        {
                            if (System.IO.File.Exists(TempFileDOF))
                            {
                                System.IO.File.Delete(TempFileDOF);
                                System.IO.File.Delete(TempFileDOF.Replace(".zip", ".xlsx"));
                            }

                            if (System.IO.File.Exists(TempFileNOT))
                            {
                                System.IO.File.Delete(TempFileNOT);
                                System.IO.File.Delete(TempFileNOT.Replace(".zip", ".xlsx"));
                            }

                            if (System.IO.File.Exists(TempFileResumen))
                            {
                                System.IO.File.Delete(TempFileResumen);
                                System.IO.File.Delete(TempFileResumen.Replace(".zip", ".xlsx"));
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
                else
                {
                    // Without a usable SMTP login nothing is exported or sent. The message tells
                    // the user which key opens the mail configuration.
                    _result = false;
                    AddError(string.Format("SendMailArticle:{0}", "No hay Correo Configurado. Favor de configurarlo presionando F5"));
                    return;
                }


            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("SendMailArticle:{0}", ex.Message));
                return;
            }
        }

        #endregion

        #region M:Verificacion

        /// <summary>
        /// Chooses the acknowledgement report name, builds it through the ref-result overload and
        /// asks the UI to open it. The finally block sends HIDELOADING even when StopByError has
        /// run.
        /// </summary>
        public void AcuseVerificacionArticulo(DataTable dt, CLS_Enums_Info.ArticleType CurrentArticle, GridCheckBoxRowSelector TempGridCheckMark, string FechaVerificacion)
        {
            try
            {
                List<object> objs = new List<object>();
                string Acuse = string.Empty;

                // Every type other than Articulo69 selects the 69B acknowledgement report.
                if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                {
                    Acuse = "Acuse69";
                }
                else
                {
                    Acuse = "Acuse69B";
                }

                bool _result = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Preparando Acuse", MssgGral = "Por favor espere..." });

                objs = AcuseVerificacionArticulo(Acuse, dt, CurrentArticle, TempGridCheckMark, FechaVerificacion, ref _result);

                // The empty exception only routes a failed build into the catch below. The real
                // message was already recorded by the inner overload.
                if (!_result) { throw new Exception(); }

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Abriendo Acuse", MssgGral = "Por favor espere..." });
                // A short pause separates the "Abriendo Acuse" progress step from the report load
                // step.
                System.Threading.Thread.Sleep(100);
                // The report step expects at least two items from AcuseVerificacion69. The first
                // is passed on as the report object, and the second is sent as text.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADREPORTRPT", Obj = objs[0], StrValue = objs[1].ToString() });
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
                return;
            }
            catch (Exception)
            {
                StopByError();
                return;
            }
            finally
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            }
        }

        /// <summary>
        /// On failure this returns the empty list it started with, so callers must check _result
        /// before indexing the list.
        /// </summary>
        public List<object> AcuseVerificacionArticulo(string Acuse, DataTable dt, CLS_Enums_Info.ArticleType CurrentArticle, GridCheckBoxRowSelector TempGridCheckMark, string FechaVerificacion, ref bool _result)
        {
            List<object> objs = new List<object>();

            try
            {
                CLS_VerificationBAL _verificationBAL = new CLS_VerificationBAL();
                objs = _verificationBAL.AcuseVerificacion69(Acuse, dt, CurrentArticle, TempGridCheckMark, FechaVerificacion);
                _result = true;
                return objs;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("AcuseVerificacionArticulo: {0}", ex.Message));
                return objs;
            }
        }

        #endregion

        #region M:EstatusInvestigacion

        /// <summary>
        /// Replaces the shared dtResultGeneral with the table of updated rows and sends it to the
        /// individual or the general grid. The choice depends on TypeGenInd.
        /// </summary>
        public virtual void CambiarEstatusInvestigacionLN(GridCheckBoxRowSelector TempGridCheckMark, string Estatus, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.GeneralOrIndividual TypeGenInd, DataTable dt)
        {
            try
            {
                bool _result = true;

                // The previous result table is disposed before it is replaced. When the update
                // fails, the field is left holding null from the inner overload.
                if (dtResultGeneral != null) { dtResultGeneral.Dispose(); }

                dtResultGeneral = new DataTable();

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Cambiando estatus", MssgGral = "Por favor espere..." });

                dtResultGeneral = CambiarEstatusInvestigacionLN(TempGridCheckMark, Estatus, CurrentArticle, TypeGenInd, dt, ref _result);

                // A failed status change skips the grid load and Finish, and goes straight to
                // StopByError.
                if (!_result) { throw new Exception(); }

                // Individual requests refresh the individual grid. Every other value of TypeGenInd
                // refreshes the general grid.
                if (TypeGenInd == CLS_Enums_Info.GeneralOrIndividual.Individual)
                {
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDINDIVIDUALINICIO", TableValue = dtResultGeneral });
                }
                else
                {
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDGENERALINICIO", TableValue = dtResultGeneral });
                }

                Finish("Proceso finalizado correctamente");
            }
            catch (Exception)
            {
                StopByError();
            }
        }

        /// <summary>
        /// Delegates the status change for the selected grid rows to the investigation status
        /// business class. It returns null and logs a message if that call throws.
        /// </summary>
        public DataTable CambiarEstatusInvestigacionLN(GridCheckBoxRowSelector TempGridCheckMark, string Estatus, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.GeneralOrIndividual TypeGenInd, DataTable dt, ref bool _result)
        {
            try
            {
                CLS_EstatusInvestigacionBAL _estatusInvestigacionBAL = new CLS_EstatusInvestigacionBAL();

                DataTable dtResult = _estatusInvestigacionBAL.CambiarEstatusInvestigacion(TempGridCheckMark, Estatus, CurrentArticle, dt);
                _result = true;

                return dtResult;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("CambiarEstatusInvestigacion: {0}", ex.Message));
                return null;
            }
        }

        #endregion

        #region M:Historial

        /// <summary>
        /// Loads the history of one article type for the given RFC text and sends it to the single
        /// grid.
        /// </summary>
        public void GetHistorialArticulo(string RFCs, CLS_Enums_Info.ArticleType CurrentArticle)
        {
            try
            {
                DataTable dtHistorialArticulo = new DataTable();
                bool _result = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo historial", MssgGral = "Por favor espere..." });

                dtHistorialArticulo = GetHistorialArticulo(RFCs, CurrentArticle, ref _result);

                if (!_result) { throw new Exception(); }

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRID", TableValue = dtHistorialArticulo });
                Finish("Proceso finalizado correctamente");
            }
            catch (Exception)
            {
                StopByError();
            }
        }

        /// <summary>
        /// Loads the 69 history and then the 69B history for the same RFC list. The first failure
        /// stops the sequence, so no grid is filled unless both loads succeed.
        /// </summary>
        public void GetHistorialArticulo(string ListRFCs)
        {
            try
            {
                DataTable dtHistorialArticulo69 = new DataTable();
                DataTable dtHistorialArticulo69B = new DataTable();

                bool _result = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo historial articulo 69", MssgGral = "Por favor espere..." });

                dtHistorialArticulo69 = GetHistorialArticulo(ListRFCs, CLS_Enums_Info.ArticleType.Articulo69, ref _result);

                if (!_result) { throw new Exception(); }

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo historial articulo 69B", MssgGral = "Por favor espere..." });

                dtHistorialArticulo69B = GetHistorialArticulo(ListRFCs, CLS_Enums_Info.ArticleType.Articulo69B, ref _result);

                if (!_result) { throw new Exception(); }

                // Both grid steps are fired only after both tables are loaded. The 69B grid is
                // sent first.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDA69B", TableValue = dtHistorialArticulo69B });
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDA69", TableValue = dtHistorialArticulo69 });

                Finish("Proceso finalizado correctamente");
            }
            catch (Exception)
            {
                StopByError();
            }
        }

        /// <summary>
        /// Returns the history table from the verification business class, or null after logging
        /// when the query throws.
        /// </summary>
        public DataTable GetHistorialArticulo(string RFCs, CLS_Enums_Info.ArticleType CurrentArticle, ref bool _result)
        {
            try
            {
                CLS_VerificationBAL _verificationBAL = new CLS_VerificationBAL();

                DataTable dtResult = _verificationBAL.ConsultarHistorialArticulo(RFCs, CurrentArticle);

                _result = true;

                return dtResult;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("GetHistorialArticulo:{0}", ex.Message));

                return null;
            }
        }

        #endregion

        #region Metodos Sueltos
        /// <summary>
        /// Passes the 69 temporary table names, including the #RFCs table shared with the 69B run,
        /// to ValidateAndDeleteTableTEMP. The leading '#' marks SQL Server local temporary tables.
        /// </summary>
        public void DeleteDatatableTemp69()
        {
            CLS_VerificationBAL _verificationBAL = new CLS_VerificationBAL();

            _verificationBAL.ValidateAndDeleteTableTEMP("#RFCs");

            _verificationBAL.ValidateAndDeleteTableTEMP("#LN69_TMP");

            _verificationBAL.ValidateAndDeleteTableTEMP("#RESULT_I_SAT69");
        }

        /// <summary>
        /// Does the same for the 69B run. This covers the shared #RFCs table, the three list work
        /// tables and the three result tables, one for each of SAT, DOF and NOT.
        /// </summary>
        public void DeleteDatatableTemp69B()
        {
            CLS_VerificationBAL _verificationBAL = new CLS_VerificationBAL();

            _verificationBAL.ValidateAndDeleteTableTEMP("#RFCs");

            _verificationBAL.ValidateAndDeleteTableTEMP("#LN69B_TMP");
            _verificationBAL.ValidateAndDeleteTableTEMP("#LN69BDOF_TMP");
            _verificationBAL.ValidateAndDeleteTableTEMP("#LN69BNOTIFICACIONES_TMP");

            _verificationBAL.ValidateAndDeleteTableTEMP("#RESULT_I_SAT69B");
            _verificationBAL.ValidateAndDeleteTableTEMP("#RESULT_I_DOF69B");
            _verificationBAL.ValidateAndDeleteTableTEMP("#RESULT_I_NOT69B");
        }

        /// <summary>
        /// Sends the last DOF download date to the UI through the LOADFECHADESCARGADOF step. An
        /// empty string is sent when no date is found.
        /// </summary>
        public virtual void UltimaFechaDescargaDOF(CLS_Enums_Info.VerificationType VerficationType, ref bool _result)
        {
            try
            {
                string LastDateDownload = "";

                CLS_BitacoraDOFDAL _bitacoraDAL = new CLS_BitacoraDOFDAL();
                ValidacionWebService _validacionWebService = new ValidacionWebService();

                // Local verification reads the date from the local DOF log. Every other
                // verification type asks the validation web service for its download summary
                // header.
                if (VerficationType == CLS_Enums_Info.VerificationType.Local)
                {
                    LastDateDownload = _bitacoraDAL.UltimaFechaDescarga();
                }
                else
                {
                    DataTable _dtBitacoraDOF = _validacionWebService.GetDownloadSummaryHeaderDOF();

                    // Only the first row's FHA_Inicio is used, and only when the table exists, has
                    // rows and that value is not blank.
                    if (_dtBitacoraDOF != null && _dtBitacoraDOF.Rows.Count > 0 && !string.IsNullOrEmpty(_dtBitacoraDOF.Rows[0]["FHA_Inicio"].ToString()))
                    {
                        // The pattern uses a 12-hour clock with an AM/PM designator. A start at
                        // 14:05:09 therefore shows as "02:05:09" followed by the culture's PM
                        // marker.
                        LastDateDownload = Convert.ToDateTime(_dtBitacoraDOF.Rows[0]["FHA_Inicio"]).ToString("yyyy-MM-dd hh:mm:ss tt");
                    }
                }

                // The date step is sent before _result is set. An exception from the query skips
                // this event, and no date reaches the UI.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFECHADESCARGADOF", StrValue = LastDateDownload });

                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("UltimaFechaDescargaDOF:{0}", ex.Message));
            }
        }

        #endregion
    }
}
