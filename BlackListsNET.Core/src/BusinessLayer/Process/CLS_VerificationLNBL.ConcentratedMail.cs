/*
 * Builds consolidated Excel reports from loaded header and detail data and sends them by email. It
 * also offers two background-task entry points. SendMailConcentradoLNAll looks up recipients for
 * the logged-in user at group level, then user level, then position level. It exports one or two
 * workbooks into a Temp folder beside the assembly, compresses them as attachments, and mails them
 * through the configured SMTP account. It can then delete the files. BitacoraConcentradoLN2Default
 * loads verification history and pushes it to the caller through callback events.
 * StartSendMailNewRFC and SendMailNewRFC wrap another send overload in loading and finish events,
 * run on a thread or inline. Failures are recorded with AddError and reported through result
 * flags, not thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

using ClosedXML.Excel;

using System.Linq;
using System.Threading;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.BusinessLayer;



using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using System.Reflection;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;


namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {        
        #region BITACORA
        /// <summary>
        /// Reports its outcome only through _result. Any exception during setup, export or sending
        /// sets it false and records the message, prefixed with the method name, through AddError,
        /// so callers must check the flag and the error list. Article selects the template flow and
        /// report data. Modulo selects which workbooks are built. SendMail decides whether mail
        /// goes out, and DeleteFile whether the temp files are removed afterwards.
        /// </summary>
        public virtual void SendMailConcentradoLNAll(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.InvoicesModule Modulo, CLS_Enums_Info.SendMail SendMail, CLS_Enums_Info.DeleteFile DeleteFile, SqlConnection Connection, ref bool _result)
        {
            try
            {
                string l_flujo = string.Empty;
                string l_Modulo = string.Empty;
                if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                    l_Modulo = "Concentrado69";
                else
                    l_Modulo = "ConcentradoLN69B";

                CLS_CompaniaInfo l_CompaniaInfo;
                CLS_CompaniaBAL l_CompaniaBAL = new CLS_CompaniaBAL();
                // Company data must be configured; if it is missing, the method stops here, before
                // any file or mail work.
                l_CompaniaInfo = l_CompaniaBAL.GetCompaniaInfo();

                if (l_CompaniaInfo == null)
                    throw new Exception("No se ha configurado los datos de la compañia.");

                //Seccion para configurar correo para mandarlo

                CLS_EstuderConfigurationInfo Configurations;
                Configurations = new CLS_ClientConfiguration().GetConfig();

                if (Configurations == null)
                    throw new Exception("No se encontró la configuración general de MINETRA (F5).");

                // The SMTP login is passed below as both the login and the sender address, so it
                // must be a valid email address or the send is refused.
                if (string.IsNullOrWhiteSpace(Configurations.SmtpLogin) || !CLS_Email.IsValidEmailAddress(Configurations.SmtpLogin))
                    throw new Exception("No se ha configurado el correo de salida (F5).");

                // The flow name picks the email template that supplies the subject and body.
                // Articulo69 maps to EnvioCorreoArt69 and Articulo69B to EnvioCorreoArt69B.
                if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                    l_flujo = "EnvioCorreoArt69";

                if (Article == CLS_Enums_Info.ArticleType.Articulo69B)
                    l_flujo = "EnvioCorreoArt69B";

                CLS_EmailTemplate l_CLS_EmailTemplate = new CLS_EmailTemplate();
                CLS_EmailTemplateInfo InfoMotorConfig = l_CLS_EmailTemplate.GetEmailTemplate(l_flujo);

                if (InfoMotorConfig == null)
                    throw new Exception(string.Format("No se encontró la plantilla de correo: {0}", l_flujo));

                // CodeBase is a URI; its local path gives the assembly's folder. The same step is
                // repeated below to locate the corporate configuration.
                string l_DirectoryPath = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath), "Temp");

                // Reports are written to a Temp subfolder next to the executing assembly, which is
                // created on first use.
                if (!Directory.Exists(l_DirectoryPath))
                    Directory.CreateDirectory(l_DirectoryPath);

                string xlsxGuardata = string.Empty;
                string xlsxAuditaNET = string.Empty;
                string filenameGuardata = string.Empty;
                string filenameAuditaNET = string.Empty;
                // A millisecond timestamp (17 digits in yyyyMMddHHmmssfff form) is shared by both
                // workbook names in one run, so files from separate runs do not collide.
                string timestamp = DateTime.Now.ToString("yyyyMMddHHmmssfff");

                // Leemos la configuración corporativa para obtener la conexión a la BD de usuarios
                string l_AppPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
                string l_MinetraConnectionString = "";
                // This replaces the shared GLOBAL.CONFIG_CORP with a freshly read corporate
                // configuration. Read must run before the user database connection string is taken
                // from it.
                GLOBAL.CONFIG_CORP = new CLS_ConfigCorp("MinetraCorp", l_AppPath);
                GLOBAL.CONFIG_CORP.Read();
                l_MinetraConnectionString = GLOBAL.CONFIG_CORP.DbMinetraConnectionString;

                CLS_EnviosConcentradoBAL l_ConcentradoBAL = new CLS_EnviosConcentradoBAL();
                DataTable dtUsuariosGrupo = new DataTable();
                // The whole user table is loaded once and then filtered in memory by whichever
                // recipient level applies below.
                DataTable dtUsuariosGeneral = CLS_USUARIO.GetAllUsuarioDbMinetra(l_MinetraConnectionString);

                DataRow[] foundUsuariosEmail;
                string gruposIni = string.Empty;
                string empresasCorp = string.Empty;
                string strEmails = string.Empty;


                #region Obtenemos el email de los usuarios asociados a los grupos pertenecientes al usuario logueado en el Sistema

                // Recipients are resolved in this order: the user's group code, then the user's
                // initials, then the position code. The first level that has a send record for
                // BLACKLISTSNET is used. That record's own Email is then added after any user
                // addresses found.
                gruposIni = GLOBAL.gUsuario.GroupCode;

                // Buscar Grupo
                CLS_EnviosConcentradoInfo infoEnviosConcentradoBAL = l_ConcentradoBAL.GetEntityObject(CLS_Enums_Info.TypeSends.Grupo, gruposIni, "BlackListsNET".ToUpper());

                if (infoEnviosConcentradoBAL != null)
                {
                    // Existe el Grupo
                    dtUsuariosGrupo = CLS_GROUP.GetAllRelations(l_MinetraConnectionString);
                    // Group relation rows give the member initials (INICPW). ROOT members are
                    // skipped and the others are joined into a quoted list such as 'ABC','XYZ' for
                    // an IN filter.
                    DataRow[] foundGroup = dtUsuariosGrupo.Select("GROUP_NAME='" + gruposIni + "'");
                    if (foundGroup.Length != 0)
                    {
                        empresasCorp = "";
                        foreach (DataRow dr in foundGroup)
                        {
                            if (dr["INICPW"].ToString().ToUpper() != "ROOT")
                            {
                                if (string.IsNullOrEmpty(empresasCorp))
                                {
                                    empresasCorp = "'" + dr["INICPW"].ToString() + "'";
                                }
                                else
                                {
                                    empresasCorp = empresasCorp + ",'" + dr["INICPW"].ToString() + "'";
                                }
                            }
                        }

                        // When every member was ROOT, the list stays empty and no Select runs,
                        // which avoids an empty IN clause in the filter expression.
                        foundUsuariosEmail = string.IsNullOrEmpty(empresasCorp) ? new DataRow[0] : dtUsuariosGeneral.Select("INICPW in (" + empresasCorp + ")");
                        if (foundUsuariosEmail.Length != 0)
                        {
                            foreach (DataRow dr in foundUsuariosEmail)
                            {
                                if (dr["INICPW"].ToString().ToUpper() != "ROOT")
                                {
                                    if (string.IsNullOrEmpty(strEmails))
                                    {
                                        strEmails = dr["EMAIL"].ToString() ?? "";
                                    }
                                    else
                                    {
                                        strEmails = strEmails + ";" + dr["EMAIL"].ToString();
                                    }
                                }
                            }
                        }
                        // With no member addresses, the send record's Email becomes the only
                        // recipient. Otherwise it is appended last, after a semicolon.
                        if (string.IsNullOrEmpty(strEmails))
                        {
                            if (!string.IsNullOrEmpty(infoEnviosConcentradoBAL.Email))
                                strEmails = infoEnviosConcentradoBAL.Email;
                        }
                        else
                        {   if(!string.IsNullOrEmpty(infoEnviosConcentradoBAL.Email))
                                strEmails = strEmails + ";" + infoEnviosConcentradoBAL.Email;
                        }
                                
                    }
                }
                else
                {
                    //"No se pudo Obtener el Usuario asociado al Envío"
                    // Nivel USUARIO Obtenemos Iniciales 
                    gruposIni = GLOBAL.gUsuario.Iniciales;
                    // Buscar Usuario
                    infoEnviosConcentradoBAL = l_ConcentradoBAL.GetEntityObject(CLS_Enums_Info.TypeSends.Usuario, gruposIni, "BlackListsNET".ToUpper());

                    if (infoEnviosConcentradoBAL != null)
                    {
                        // Existe el Usuario
                        foundUsuariosEmail = dtUsuariosGeneral.Select("INICPW ='" + gruposIni + "'");
                        if (foundUsuariosEmail.Length != 0)
                        {
                            foreach (DataRow dr in foundUsuariosEmail)
                            {
                                if (dr["INICPW"].ToString().ToUpper() != "ROOT")
                                {
                                    if (string.IsNullOrEmpty(strEmails))
                                    {
                                        strEmails = dr["EMAIL"].ToString() ?? "";
                                    }
                                    else
                                    {
                                        strEmails = empresasCorp + ";" + dr["EMAIL"].ToString();
                                    }
                                }
                            }
                        }

                        if (string.IsNullOrEmpty(strEmails))
                        {
                            if (!string.IsNullOrEmpty(infoEnviosConcentradoBAL.Email))
                                strEmails = infoEnviosConcentradoBAL.Email;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(infoEnviosConcentradoBAL.Email))
                                strEmails = strEmails + ";" + infoEnviosConcentradoBAL.Email;
                        }



                    }
                    else
                    {
                        //"No se pudo Obtener el Email del Usuario asociado al Envío"
                        // Nivel PUESTO Obtenemos Puesto 
                        gruposIni = GLOBAL.gUsuario.PositionCode;
                        // At position level, the address list is reset and users are matched by
                        // their CVEPUESS position code.
                        strEmails = "";
                        // Buscar Puesto
                        infoEnviosConcentradoBAL = l_ConcentradoBAL.GetEntityObject(CLS_Enums_Info.TypeSends.Puesto, gruposIni, "BlackListsNET".ToUpper());

                        // If no send record exists at any of the three levels, strEmails stays
                        // empty, no recipients are built, and the send below goes out with an
                        // empty To list.
                        if (infoEnviosConcentradoBAL != null)
                        {
                            // Existe el Puesto
                            foundUsuariosEmail = dtUsuariosGeneral.Select("CVEPUESS ='" + gruposIni + "'");
                            if (foundUsuariosEmail.Length != 0)
                            {
                                foreach (DataRow dr in foundUsuariosEmail)
                                {
                                    if (dr["INICPW"].ToString().ToUpper() != "ROOT")
                                    {
                                        if (string.IsNullOrEmpty(strEmails))
                                        {
                                            strEmails = dr["EMAIL"].ToString() ?? "";
                                        }
                                        else
                                        {
                                            strEmails = strEmails + ";" + dr["EMAIL"].ToString() ;
                                        }
                                    }
                                }
                            }

                            if (string.IsNullOrEmpty(strEmails))
                            {
                                if (!string.IsNullOrEmpty(infoEnviosConcentradoBAL.Email))
                                    strEmails = infoEnviosConcentradoBAL.Email;
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(infoEnviosConcentradoBAL.Email))
                                    strEmails = strEmails + ";" + infoEnviosConcentradoBAL.Email;
                            }



                        }
                        else
                        {
                            //"No se pudo Obtener el Email del Puesto asociado al Envío"
                        }
                    }
                }
                #endregion

                // Ambos sets names and paths for both modules. Otherwise only one module's name
                // and path are set, and the other stays an empty string.
                if (Modulo == CLS_Enums_Info.InvoicesModule.Ambos)
                {
                    xlsxGuardata = "Concentrado_" + CLS_Enums_Info.Nombre(Article) + "_" + nameof(CLS_Enums_Info.InvoicesModule.Guardata) + "_" + timestamp + ".xlsx";
                    xlsxAuditaNET = "Concentrado_" + CLS_Enums_Info.Nombre(Article) + "_" + nameof(CLS_Enums_Info.InvoicesModule.AuditaNET) + "_" + timestamp + ".xlsx";
                    filenameGuardata = Path.Combine(l_DirectoryPath, xlsxGuardata);
                    filenameAuditaNET = Path.Combine(l_DirectoryPath, xlsxAuditaNET);
                }
                else
                {
                    if (Modulo == CLS_Enums_Info.InvoicesModule.Guardata)
                    {
                        xlsxGuardata = "Concentrado_" + CLS_Enums_Info.Nombre(Article) + "_" + nameof(CLS_Enums_Info.InvoicesModule.Guardata) + "_" + timestamp + ".xlsx";
                        filenameGuardata = Path.Combine(l_DirectoryPath, xlsxGuardata);
                    }
                    else
                    {
                        xlsxAuditaNET = "Concentrado_" + CLS_Enums_Info.Nombre(Article) + "_" + nameof(CLS_Enums_Info.InvoicesModule.AuditaNET) + "_" + timestamp + ".xlsx";
                        filenameAuditaNET = Path.Combine(l_DirectoryPath, xlsxAuditaNET);
                    }
                }
                // The inner try/finally makes cleanup run even when loading, exporting or sending
                // fails. The exception then still reaches the outer catch, which sets _result
                // false.
                try
                {
                    CLS_FuncionesBL l_CLS_FuncionesBL = new CLS_FuncionesBL();
                    Funciones.Funciones l_Funciones = new Funciones.Funciones();

                    CLS_Articulo69BAL l_CLS_Articulo69BAL = new CLS_Articulo69BAL();
                    DataTable DT_ResultsGuardata = new DataTable();
                    DataTable DT_ResultsAuditaNET = new DataTable();

                    List<string> l_ResultAttachment = new List<string>();
                    if (Modulo == CLS_Enums_Info.InvoicesModule.Ambos)
                    {
                        // Each module's data is loaded separately over the caller's connection,
                        // with the module passed by its enum name.
                        DT_ResultsGuardata = l_CLS_Articulo69BAL.LoadHeaderAndDetail(Article, nameof(CLS_Enums_Info.InvoicesModule.Guardata), Connection);
                        DT_ResultsAuditaNET = l_CLS_Articulo69BAL.LoadHeaderAndDetail(Article, nameof(CLS_Enums_Info.InvoicesModule.AuditaNET), Connection);
                        // ExportarExcel2 takes the folder with a trailing backslash plus the bare
                        // file name. ComprimirXLSXFile takes the full path built earlier, and its
                        // returned value is what gets attached to the mail.
                        l_Funciones.ExportarExcel2(DT_ResultsGuardata, l_DirectoryPath + "\\", xlsxGuardata);
                        l_Funciones.ExportarExcel2(DT_ResultsAuditaNET, l_DirectoryPath + "\\", xlsxAuditaNET);
                        l_ResultAttachment.Add(l_Funciones.ComprimirXLSXFile(filenameGuardata));
                        l_ResultAttachment.Add(l_Funciones.ComprimirXLSXFile(filenameAuditaNET));
                    }
                    else
                    {
                        if (Modulo == CLS_Enums_Info.InvoicesModule.Guardata)
                        {
                            DT_ResultsGuardata = l_CLS_Articulo69BAL.LoadHeaderAndDetail(Article, nameof(CLS_Enums_Info.InvoicesModule.Guardata), Connection);
                            l_Funciones.ExportarExcel2(DT_ResultsGuardata, l_DirectoryPath + "\\", xlsxGuardata);
                            l_ResultAttachment.Add(l_Funciones.ComprimirXLSXFile(filenameGuardata));
                        }
                        else
                        {
                            DT_ResultsAuditaNET = l_CLS_Articulo69BAL.LoadHeaderAndDetail(Article, nameof(CLS_Enums_Info.InvoicesModule.AuditaNET), Connection);
                            l_Funciones.ExportarExcel2(DT_ResultsAuditaNET, l_DirectoryPath + "\\", xlsxAuditaNET);
                            l_ResultAttachment.Add(l_Funciones.ComprimirXLSXFile(filenameAuditaNET));
                        }
                    }




                    
                    List<string> toEmails = new List<string>();
                    List<string> ccEmails = new List<string>();
                    if (!string.IsNullOrEmpty(strEmails))
                    {
                        string[] listaEmails = strEmails.ToString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);   foreach (string item in listaEmails)
                        {
                            if (toEmails.Count == 0)
                            {

                                if (!string.IsNullOrWhiteSpace(item) && CLS_Email.IsValidEmailAddress(item))
                                {
                                    toEmails.Add(item.Trim());
                                }

                            }
                            else
                            {

                                if (!string.IsNullOrWhiteSpace(item) && CLS_Email.IsValidEmailAddress(item))
                                {
                                    ccEmails.Add(item.Trim());
                                }

                            }
                        }
                    }

                    if (SendMail == CLS_Enums_Info.SendMail.Enviar)
                    {
                        // Without CC addresses, the overload without a CC list is used. The
                        // template subject fills both the display-name and subject positions, and
                        // the body is sent with the flags false and true, as passed.
                        if (ccEmails.Count == 0)
                        {
                            CLS_Email.SendEmailMessage(Configurations.SmtpServer,
                                                                Configurations.SmtpPort,
                                                                Configurations.SmtpLogin,
                                                                Configurations.SmtpPass,
                                                                Configurations.SmtpLogin,
                                                                InfoMotorConfig.Subject,
                                                                toEmails,
                                                                InfoMotorConfig.Subject,
                                                                InfoMotorConfig.Body,
                                                                false,
                                                                true,
                                                                l_ResultAttachment,
                                                                Configurations.SmtpSSL);
                        }
                        else
                        {
                            // When CC addresses exist, the same call is made through the overload
                            // that also takes the CC list.
                            if (toEmails.Count > 0)

                                CLS_Email.SendEmailMessage(Configurations.SmtpServer,
                                                                    Configurations.SmtpPort,
                                                                    Configurations.SmtpLogin,
                                                                    Configurations.SmtpPass,
                                                                    Configurations.SmtpLogin,
                                                                    InfoMotorConfig.Subject,
                                                                    toEmails,
                                                                    InfoMotorConfig.Subject,
                                                                    InfoMotorConfig.Body,
                                                                    false,
                                                                    true,
                                                                    l_ResultAttachment,
                                                                    Configurations.SmtpSSL,
                                                                    ccEmails);
                        }
                    }
                }
                finally
                {
                    try
                    {
                        // Files are deleted only when asked. An empty path from a module that was
                        // not built makes File.Exists return false, so nothing is touched for it.
                        if (DeleteFile == CLS_Enums_Info.DeleteFile.Eliminar)
                        {
                            if (File.Exists(filenameGuardata))
                            {
                                File.Delete(filenameGuardata);

                            }

                            if (File.Exists(filenameGuardata.Replace("xlsx", ".zip")))
                            {
                                File.Delete(filenameGuardata.Replace("xlsx", ".zip"));
                            }
                            if (File.Exists(filenameAuditaNET))
                            {

                                File.Delete(filenameAuditaNET);
                            }

                            if (File.Exists(filenameAuditaNET.Replace("xlsx", ".zip")))
                            {
                                File.Delete(filenameAuditaNET.Replace("xlsx", ".zip"));
                            }

                        }
                    }
                    catch (Exception)
                    {

                    }
                }
                // Success is set only after the whole send and the cleanup have completed without
                // an exception.
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("SendMailConcentradoLNAll:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Obtenemos todos los 69 que en bitacora tiene estatus igual a null
        /// </summary>
        /// <param name="Article"></param>
        public virtual void BitacoraConcentradoLN2Default(CLS_Enums_Info.ArticleType Article, DataTable DT)
        {
            try
            {
                bool _result = true;
                // The UI sees SHOWLOADING first and then LOADONGRID carrying the loaded table. On
                // failure, HasError is set and StopByError runs. Finish runs on every exit path
                // with the same message.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Cargando bitacora.", MssgGral = "Por favor espere..." });
                DataTable Bitacora = BitacoraConcentradoLN2Default(Article, DT, ref _result);
                // The inner overload signals failure through the flag, not an exception, so it is
                // turned into one here to reach the error path. Its message was already recorded
                // by AddError.
                if (!_result)
                    throw new Exception();

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRID", TableValue = Bitacora });
            }
            catch (Exception)
            {
                HasError = true;
                StopByError();
            }
            finally
            {
                Finish("Proceso cancelado");
            }
        }
        /// <summary>
        /// The result is stored in the shared DT_Result_Bitacora field, and that field is what gets
        /// returned. On failure, _result is false and whatever the field held before is returned.
        /// The query uses the instance's ConnectionString, two empty filter strings and
        /// LoadDefault.NoCargar.
        /// </summary>
        public virtual DataTable BitacoraConcentradoLN2Default(CLS_Enums_Info.ArticleType Article, DataTable DT, ref bool _result)
        {
            {
                try
                {
                    CLS_HistorialVerificacionArticulo69BAL l_CLS_HistorialVerificacionArticulo69BAL = new CLS_HistorialVerificacionArticulo69BAL();

                    DT_Result_Bitacora = l_CLS_HistorialVerificacionArticulo69BAL.GetHistorialSucursales(ConnectionString, "", "", Article, CLS_Enums_Info.LoadDefault.NoCargar);
                    _result = true;
                }
                catch (Exception ex)
                {
                    _result = false;
                    AddError(string.Format("BitacoraConcentradoLN2Default:{0}", ex.Message));
                }
                return DT_Result_Bitacora;
            }
        }
        #endregion

        public virtual void StartSendMailNewRFC(CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.DeleteFile DeleteFile,
                                                        CLS_Enums_Info.SendMailAlways SendMailAlways, int Rango, string EmailTo,string EmailCC)
        {
            // Nothing runs when LorvavexProcess is null. With FORM set, the send runs on a thread
            // through the callback and this returns at once. Otherwise it runs inline and the
            // outcome is written to strResult.
            if (LorvavexProcess != null)
            {
                // With FORM set, the send runs on a thread via callback.RunMethod. Otherwise it
                // runs inline and the result string is built from ErrorList afterwards.
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(new ThreadStart(() => SendMailNewRFC(CurrentArticle, DeleteFile, SendMailAlways, Rango, EmailTo, EmailCC))));
                else
                {
                    SendMailNewRFC(CurrentArticle, DeleteFile, SendMailAlways, Rango, EmailTo, EmailCC);

                    bool ErrorLvl = false;
                    // Failure is judged only from whether ErrorList has entries, since
                    // SendMailNewRFC returns nothing.
                    if (ErrorList != null && ErrorList.Count > 0)
                    {
                        ErrorLvl = true;
                    }
                    // The result holds pipe-separated fields: BitacoraId, "true" or "false", then
                    // "OK" or every error message joined with no separator, followed by seven
                    // empty fields. For example, BitacoraId 12 with no errors gives
                    // 12|true|OK|||||||.
                    strResult = string.Format("{0}|{1}|{2}|||||||", BitacoraId, ErrorLvl ? "false": "true", ErrorLvl ?String.Concat(ErrorList):"OK");
                }
            }
        }

        /// <summary>
        /// Wraps the overload that takes the callback and a result flag, adding the loading, finish
        /// and error events around it.
        /// </summary>
        public virtual void SendMailNewRFC(CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.DeleteFile DeleteFile,
                                                CLS_Enums_Info.SendMailAlways SendMailAlways, int Rango, string EmailTo, string EmailCC)
        {
            try
            {
                bool _result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Enviando correo", MssgGral = "Por favor espere..." });
                SendMailNewRFC(callback, CurrentArticle, DeleteFile, SendMailAlways, Rango, EmailTo, EmailCC,  ref _result);
                // A false flag becomes an exception here so that StopByError runs instead of a
                // Finish call.
                if (!_result)
                    throw new Exception();

                // En el formulario se enciende via parámetro, si true se realiza el envío automático
                // y el formulario debe enviar la entrada para bitácora via bonotones,
                // entonces ya no debe haber finalización para que se pueda ejecutar la otra tarea

                if (AutoSend)
                    Finish();
                else
                    Finish("Correo enviado correctamente");
            }
            catch (Exception)
            {
                // Errors from the inner send were already recorded by it; here the task is only
                // stopped.
                StopByError();
            }
            finally
            {                
                // HIDELOADING fires on every exit, matching the SHOWLOADING event sent at the
                // start.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });                 
            }
        }
    }
}
