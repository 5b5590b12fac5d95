/*
 * Builds and emails the consolidated Excel reports for an article type, and loads the verification
 * log into the caller's grid through background callback events. SendMailConcentradoLNAll checks
 * the company and SMTP settings and picks an email template. It then resolves recipients from the
 * group, user or position mail configuration, exports one or two Excel files per module,
 * compresses them and sends them. Last, it removes the temporary files. The public wrapper methods
 * fire SHOWLOADING or LOADONGRID events, call their ref-result overloads, and on failure raise an
 * exception so that StopByError and Finish handle it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ClosedXML.Excel;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
using LORVAVEX.EVRERA.Classes;
using System.IO;
using System.Diagnostics;
using LORVAVEX.EVRERA.BusinessLayer;
using LORVAVEX.EVRERA.BackgroundTask;
using System.Linq;
using System.Net.Mail;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        #region "Métodos de la clase"

        //Correo masivo

        public virtual void SendMailConcentradoLNAll(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.InvoicesModule Modulo, CLS_Enums_Info.SendMail SendMail, CLS_Enums_Info.DeleteFile DeleteFile, SqlConnection Connection, ref bool _result)
        {
            // Any failure in setup, recipient lookup, export or sending lands in the catch at the
            // end, which sets _result to false and records the message through AddError.
            try
            {
 
                string account_template = string.Empty;
                string FolioS69B = string.Empty;
                string FolioS69BG = string.Empty;
                string path = string.Empty;
                string pathG = string.Empty;
                string keyConfigCorp = string.Empty;

                #region Carga de MINETRA y Bitacora LN, asi como la asignacion de la plantilla

                // This instance compresses the exported workbooks; a second Funciones instance
                // below does the Excel export.
                Funciones.Funciones fn = new Funciones.Funciones();

                CLS_CompaniaBAL obj = new CLS_CompaniaBAL();

                var objInfo = obj.GetCompaniaInfo();

                // The method stops before any file or mail work if the company data or the general
                // configuration is missing.
                if (objInfo == null)
                {
                    throw new Exception("No se ha configurado los datos de la compañia.");
                }

                CLS_EstuderConfigurationInfo configurationInfo = new CLS_ClientConfiguration().GetConfig();

                if (configurationInfo == null)
                {
                    throw new Exception("No se encontró la configuración general de MINETRA (F5).");
                }

                // SmtpLogin must be a valid address because the send calls below pass it both as
                // the login and again as a later argument.
                if (string.IsNullOrWhiteSpace(configurationInfo.SmtpLogin) || !CLS_Email.IsValidEmailAddress(configurationInfo.SmtpLogin))
                    throw new Exception("No se ha configurado el correo de salida (F5).");

                // Only Articulo69 and Articulo69B select a template name here; the template lookup
                // then throws if no template is found.
                if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                {
                    account_template = "EnvioCorreoArt69";
                }
                if (Article == CLS_Enums_Info.ArticleType.Articulo69B)
                {
                    account_template = "EnvioCorreoArt69B";
                }

                CLS_EmailTemplateInfo emailTemplateInfo = new CLS_EmailTemplate().GetEmailTemplate(account_template);
                if (emailTemplateInfo == null)
                {
                    throw new Exception(String.Format("No se encontró la plantilla de correo: {0}", account_template));
                }

                // CodeBase is a file URI, so GetDirectoryName keeps a "file:\" prefix; removing it
                // leaves a plain folder path. Temp sits next to the executing assembly.
                string _writePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Replace(@"file:\", ""), "Temp");

                if (!Directory.Exists(_writePath))
                {
                    Directory.CreateDirectory(_writePath);
                }


                path = "";
                pathG = "";

                FolioS69B = "";
                FolioS69BG = "";

                // Variables de Fecha y Hora 
                var Now = DateTime.Now;

                // The yyyyMMddHHmmssfff format gives a 17-digit timestamp down to the millisecond.
                // Both file names in Ambos mode share this suffix.
                string FoliosUUIDConcecutivo = "" + Now.ToString("yyyyMMddHHmmssfff");

                string pathConfigCorpSys = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).Replace(@"file:\", "");

                keyConfigCorp = "";

                // This overwrites the process-wide CONFIG_CORP global, which other code reading
                // that global will then see. Read must run before the connection string is taken
                // from it.
                LORVAVEX.EVRERA.GLOBAL.CONFIG_CORP = new CLS_ConfigCorp("MinetraCorp", pathConfigCorpSys);

                LORVAVEX.EVRERA.GLOBAL.CONFIG_CORP.Read();
                keyConfigCorp = LORVAVEX.EVRERA.GLOBAL.CONFIG_CORP.DbMinetraConnectionString;

                CLS_EnviosConcentradoBAL EM_CONCENTRADOBAL = new CLS_EnviosConcentradoBAL();
                DataTable dtUsuariosMinetra = new DataTable();

                // This holds all users, with INICPW, EMAIL and CVEPUESS columns. Every recipient
                // branch below filters this table in memory with DataTable.Select.
                dtUsuariosMinetra = LORVAVEX.EVRERA.Classes.CLS_USUARIO.GetAllUsuarioDbMinetra(keyConfigCorp);

                string valores = string.Empty;
                string valoresUsuario = string.Empty;
                string Correo = string.Empty;

                valores = LORVAVEX.EVRERA.GLOBAL.gUsuario.GroupCode;
                // Recipient settings are looked up in order: the current user's group, then the
                // user's initials, then the position code, all under module key "BLACKLISTSNET".
                // Only the first level that finds a configuration is used.
                LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_EnviosConcentradoInfo EmailA = EM_CONCENTRADOBAL.GetEntityObject(CLS_Enums_Info.TypeSends.Grupo, valores, "BlackListsNET".ToUpper());

                if (EmailA != null)
                {
                    // Single quotes are doubled because the value is embedded in a DataTable
                    // filter expression. For example, a group named O'NEIL becomes
                    // GROUP_NAME='O''NEIL'.
                    DataRow[] dtColRelacionesGrupos = LORVAVEX.EVRERA.Classes.CLS_GROUP.GetAllRelations(keyConfigCorp).Select("GROUP_NAME='" + (valores ?? "").Replace("'", "''") + "'");
                    // The collected addresses and the configured EmailA.Email are added only when
                    // the group has at least one relation row; otherwise Correo stays empty.
                    if (dtColRelacionesGrupos.Length > 0)
                    {
                        foreach (DataRow drColUsuariosGrupos in dtColRelacionesGrupos)
                        {
                            // Builds a quoted IN list. For members JP, ROOT and AL, valoresUsuario
                            // becomes 'JP','AL', and the next Select uses INICPW in ('JP','AL').
                            if (drColUsuariosGrupos["INICPW"].ToString().ToUpper() != "ROOT")
                            {
                                if (string.IsNullOrEmpty(valoresUsuario))
                                    valoresUsuario = "'" + drColUsuariosGrupos["INICPW"].ToString().Replace("'", "''") + "'";
                                else
                                    valoresUsuario = valoresUsuario + ",'" + drColUsuariosGrupos["INICPW"].ToString().Replace("'", "''") + "'";
                            }
                        }
                        // If every group member is ROOT, valoresUsuario stays empty and no
                        // collaborator rows are selected.
                        DataRow[] collaboratorsRows = string.IsNullOrEmpty(valoresUsuario) ? new DataRow[0] : dtUsuariosMinetra.Select("INICPW in (" + valoresUsuario + ")");

                        if (collaboratorsRows.Length > 0)
                        {
                            foreach (DataRow collaboratorRow in collaboratorsRows)
                            {
                                if (collaboratorRow["INICPW"].ToString().ToUpper() != "ROOT")
                                {
                                    // Addresses are joined with ";" so they can be split again
                                    // when the To and CC lists are built.
                                    if (string.IsNullOrEmpty(Correo))
                                        Correo = collaboratorRow["EMAIL"].ToString() ?? "";
                                    else
                                        Correo = Correo + ";" + collaboratorRow["EMAIL"].ToString();
                                }
                            }
                        }
                        // The configured mailbox of the group entry is added after the members'
                        // addresses, or used alone when no member address was found.
                        if (string.IsNullOrEmpty(Correo))
                        {
                            if (!string.IsNullOrEmpty(EmailA.Email))
                                Correo = EmailA.Email;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(EmailA.Email))
                                Correo = Correo + ";" + EmailA.Email;
                        }

                    }
                }
                else
                {
                    valores = LORVAVEX.EVRERA.GLOBAL.gUsuario.Iniciales;
                    EmailA = EM_CONCENTRADOBAL.GetEntityObject(CLS_Enums_Info.TypeSends.Usuario, valores, "BlackListsNET".ToUpper());
                    if (EmailA != null)
                    {
                        // In user mode only the current user's own row is matched, so at most that
                        // user's address plus EmailA.Email is collected.
                        DataRow[] collaboratorsRows = dtUsuariosMinetra.Select("INICPW ='" + (valores ?? "").Replace("'", "''") + "'");
                        if (collaboratorsRows.Length > 0)
                        {
                            foreach (DataRow collaboratorRow in collaboratorsRows)
                            {
                                if (collaboratorRow["INICPW"].ToString().ToUpper() != "ROOT")
                                {
                                    if (string.IsNullOrEmpty(Correo))
                                        Correo = collaboratorRow["EMAIL"].ToString() ?? "";
                                    else
                                        Correo = Correo + ";" + collaboratorRow["EMAIL"].ToString(); ;
                                }
                            }
                        }

                        if (string.IsNullOrEmpty(Correo))
                        {
                            if (!string.IsNullOrEmpty(EmailA.Email))
                                Correo = EmailA.Email;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(EmailA.Email))
                                Correo = Correo + ";" + EmailA.Email;
                        }
                    }
                    else
                    {
                        valores = LORVAVEX.EVRERA.GLOBAL.gUsuario.PositionCode;
                        // Correo is cleared here before collecting addresses for everyone holding
                        // the same position code (CVEPUESS).
                        Correo = "";
                        EmailA = EM_CONCENTRADOBAL.GetEntityObject(CLS_Enums_Info.TypeSends.Puesto, valores, "BlackListsNET".ToUpper());
                        if (EmailA != null)
                        {
                            DataRow[] collaboratorsRows = dtUsuariosMinetra.Select("CVEPUESS ='" + (valores ?? "").Replace("'", "''") + "'");
                            if (collaboratorsRows.Length > 0)
                            {
                                foreach (DataRow collaboratorRow in collaboratorsRows)
                                {
                                    if (collaboratorRow["INICPW"].ToString().ToUpper() != "ROOT")
                                    {
                                        if (string.IsNullOrEmpty(Correo))
                                            Correo = collaboratorRow["EMAIL"].ToString() ?? "";
                                        else
                                            Correo = Correo + ";" + collaboratorRow["EMAIL"].ToString();
                                    }
                                }
                            }

                            if (string.IsNullOrEmpty(Correo))
                            {
                                if (!string.IsNullOrEmpty(EmailA.Email))
                                    Correo = EmailA.Email;
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(EmailA.Email))
                                    Correo = Correo + ";" + EmailA.Email;
                            }
                        }
                    }
                }
                #endregion

                #region Generacion de Excel


                // Ambos produces two workbooks, named with AuditaNET and Guardata. Any other
                // module value produces one workbook, and pathG stays empty.
                if (Modulo == CLS_Enums_Info.InvoicesModule.Ambos)
                {
                    FolioS69B = "Concentrado_" + Article.ToString() + "_" + CLS_Enums_Info.InvoicesModule.AuditaNET.ToString() + "_" + FoliosUUIDConcecutivo + ".xlsx";
                    FolioS69BG = "Concentrado_" + Article.ToString() + "_" + CLS_Enums_Info.InvoicesModule.Guardata.ToString() + "_" + FoliosUUIDConcecutivo + ".xlsx";
                    path = Path.Combine(_writePath, FolioS69B);
                    pathG = Path.Combine(_writePath, FolioS69BG);
                }
                else if (Modulo == CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    FolioS69B = "Concentrado_" + Article.ToString() + "_" + CLS_Enums_Info.InvoicesModule.Guardata.ToString() + "_" + FoliosUUIDConcecutivo + ".xlsx";
                    path = Path.Combine(_writePath, FolioS69B);
                }
                else
                {
                    FolioS69B = "Concentrado_" + Article.ToString() + "_" + CLS_Enums_Info.InvoicesModule.AuditaNET.ToString() + "_" + FoliosUUIDConcecutivo + ".xlsx";
                    path = Path.Combine(_writePath, FolioS69B);
                }


                // The finally below deletes the temporary files even when loading, exporting or
                // sending throws. The exception then still reaches the outer catch.
                try
                {
                    CLS_FuncionesBL funcionesBL = new CLS_FuncionesBL();
                    Funciones.Funciones funciones = new Funciones.Funciones();
                    CLS_Articulo69BAL articulo69BAL = new CLS_Articulo69BAL();
                    DataTable DT_MasterData = new DataTable();
                    DataTable DT_MasterDataG = new DataTable();

                    List<string> AttachedFilePaths = new List<string>();

                    if (Modulo == CLS_Enums_Info.InvoicesModule.Ambos)
                    {
                        // The Guardata data goes to FolioS69BG, the file named Guardata, and the
                        // AuditaNET data goes to FolioS69B. So each file name matches its data
                        // even though the table variable names are crossed.
                        DT_MasterData = articulo69BAL.LoadHeaderAndDetail(Article, CLS_Enums_Info.InvoicesModule.Guardata.ToString(), Connection);
                        DT_MasterDataG = articulo69BAL.LoadHeaderAndDetail(Article, CLS_Enums_Info.InvoicesModule.AuditaNET.ToString(), Connection);

                        funciones.ExportarExcel2(DT_MasterData, _writePath + @"\", FolioS69BG);
                        funciones.ExportarExcel2(DT_MasterDataG, _writePath + @"\", FolioS69B);

                        // The list receives whatever path ComprimirXLSXFile returns for each
                        // workbook; those paths are the attachments.
                        AttachedFilePaths.Add(fn.ComprimirXLSXFile(path));
                        AttachedFilePaths.Add(fn.ComprimirXLSXFile(pathG));
                    }
                    else if (Modulo == CLS_Enums_Info.InvoicesModule.Guardata)
                    {
                        DT_MasterData = articulo69BAL.LoadHeaderAndDetail(Article, CLS_Enums_Info.InvoicesModule.Guardata.ToString(), Connection);

                        funciones.ExportarExcel2(DT_MasterData, _writePath + @"\", FolioS69B);
                        AttachedFilePaths.Add(fn.ComprimirXLSXFile(path));
                    }
                    else
                    {
                        DT_MasterDataG = articulo69BAL.LoadHeaderAndDetail(Article, CLS_Enums_Info.InvoicesModule.AuditaNET.ToString(), Connection);

                        funciones.ExportarExcel2(DT_MasterDataG, _writePath + @"\", FolioS69B);
                        AttachedFilePaths.Add(fn.ComprimirXLSXFile(path));
                    }
                    #endregion

                    #region Info correo

                    List<string> listEmail = new List<string>();
                    List<string> listCC = new List<string>();

                    if (!string.IsNullOrEmpty(Correo))
                    {
                        foreach (var email in Correo.ToString().Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (listEmail.Count == 0)
                            {
                                if (!string.IsNullOrWhiteSpace(email) && CLS_Email.IsValidEmailAddress(email))
                                {
                                    listEmail.Add(email.Trim());
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(email) && CLS_Email.IsValidEmailAddress(email))
                                {
                                    listCC.Add(email.Trim());
                                }
                            }
                        }
                    }

                    // With any other SendMail value the files are still generated and compressed,
                    // but nothing is sent.
                    if (SendMail == CLS_Enums_Info.SendMail.Enviar)
                    {
                        // Without CC addresses, the overload without a CC list is used. It is
                        // called even when listEmail ended up empty.
                        if (listCC.Count == 0)
                        {
                            CLS_Email.SendEmailMessage(configurationInfo.SmtpServer, configurationInfo.SmtpPort, configurationInfo.SmtpLogin, configurationInfo.SmtpPass
                                        , configurationInfo.SmtpLogin, emailTemplateInfo.Subject, listEmail, emailTemplateInfo.Subject, emailTemplateInfo.Body, false, true, AttachedFilePaths, configurationInfo.SmtpSSL);
                            
                        }
                        else
                        {
                            if (listEmail.Count > 0)
                            {
                                // The same call as above, with listCC passed as the extra last
                                // argument.
                                CLS_Email.SendEmailMessage(configurationInfo.SmtpServer, configurationInfo.SmtpPort, configurationInfo.SmtpLogin, configurationInfo.SmtpPass
                               , configurationInfo.SmtpLogin, emailTemplateInfo.Subject, listEmail, emailTemplateInfo.Subject, emailTemplateInfo.Body, false, true, AttachedFilePaths, configurationInfo.SmtpSSL, listCC);
                            }
                        }
                    }

                    #region Borrado de archivos
                }
                finally
                {
                    try
                    {
                        // Files are removed only when the caller asks for it. The .xlsx and the
                        // path with "xlsx" replaced by ".zip" are both checked, for the main and
                        // the second workbook.
                        if (DeleteFile == CLS_Enums_Info.DeleteFile.DeleteFile)
                        {
                            if (System.IO.File.Exists(path))
                            {
                                System.IO.File.Delete(path);
                            }

                            if (System.IO.File.Exists(path.Replace("xlsx", ".zip")))
                            {
                                System.IO.File.Delete(path.Replace("xlsx", ".zip"));
                            }


                            // In single-module mode pathG is an empty string, so File.Exists
                            // returns false and nothing is deleted for it.
                            if (System.IO.File.Exists(pathG))
                            {
                                System.IO.File.Delete(pathG);
                            }

                            if (System.IO.File.Exists(pathG.Replace("xlsx", ".zip")))
                            {
                                System.IO.File.Delete(pathG.Replace("xlsx", ".zip"));
                            }

                        }
                    }
                    catch (Exception)
                    {
                    }


                    #endregion
                }

                // This is reached only when setup, export and the optional send all completed
                // without an exception.
                _result = true;
                #endregion
            }
            catch (Exception ex)
            {
                _result = false;
                AddError("SendMailConcentradoLNAll:" + ex.Message);
            }
        }

        /// <summary>
        /// This is the background entry point for loading the log: it shows the loading indicator,
        /// fills the grid through LOADONGRID, and signals errors through HasError and StopByError.
        /// </summary>
        public virtual void BitacoraConcentradoLN2Default(CLS_Enums_Info.ArticleType Article, DataTable DT)
        {
            try
            {
                bool result = true;

                // The UI is told to show a loading message before the history query runs.
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {

                    StepCustom = "SHOWLOADING",
                    MssgDet = "Cargando bitacora.",
                    MssgGral = "Por favor espere..."
                });

                DataTable DT_LOAD_INFO_BIT = BitacoraConcentradoLN2Default(Article, DT, ref result);

                // The ref overload reports failure through result rather than throwing, so an
                // exception is raised here to send control to the StopByError path.
                if (!result)
                    throw new Exception();

                // On success the loaded table is handed to the UI through the callback event.
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {

                    StepCustom = "LOADONGRID",
                    TableValue = DT_LOAD_INFO_BIT
                });
            }
            catch (Exception ex)
            {
                HasError = true;
                StopByError();
            }
            finally
            {
                // Finish with this message runs on both the success and the failure path, because
                // it sits in finally.
                Finish("Proceso cancelado");
            }
        }

        /// <summary>
        /// Loads the verification history for all branches and the given article. The data is
        /// stored in the DT_Result_Bitacora field and also returned, so the field keeps the last
        /// loaded table.
        /// </summary>
        public virtual DataTable BitacoraConcentradoLN2Default(CLS_Enums_Info.ArticleType Article, DataTable DT, ref bool _result)
        {
            try
            {
                Funciones.Funciones fn = new Funciones.Funciones();

                CLS_HistorialVerificacionArticulo69BAL lst = new CLS_HistorialVerificacionArticulo69BAL();

                // The empty strings and LoadDefault.NoCargar are passed straight to
                // GetHistorialSucursales together with the class-level ConnectionString.
                DT_Result_Bitacora = lst.GetHistorialSucursales(ConnectionString, "", "", Article, CLS_Enums_Info.LoadDefault.NoCargar);

                _result = true;
            }
            catch (Exception ex)
            {
                // On failure the method still returns DT_Result_Bitacora, which then holds
                // whatever value it had before this call.
                _result = false;
                AddError("BitacoraConcentradoLN2Default:" + ex.Message);
            }

            return DT_Result_Bitacora;
        }

        /// <summary>
        /// When FORM is set, the work runs on a separate thread through the callback. Otherwise it
        /// runs inline and strResult is formatted with the log id, a success flag and the errors or
        /// "OK". Nothing runs when LorvavexProcess is null.
        /// </summary>
        public virtual void StartSendMailNewRFC(CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.DeleteFile DeleteFile, CLS_Enums_Info.SendMailAlways SendMailAlways, int Rango, string EmailTo, string EmailCC)
        {


            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    // The same SendMailNewRFC work is started on a new thread through
                    // callback.RunMethod; strResult is not set in this branch.
                    callback.RunMethod(new Thread(() => SendMailNewRFC(CurrentArticle, DeleteFile, SendMailAlways, Rango, EmailTo, EmailCC)));
                }
                else
                {
                    SendMailNewRFC(CurrentArticle, DeleteFile, SendMailAlways, Rango, EmailTo, EmailCC);
                    // String.Concat joins the errors with no separator, followed by seven empty
                    // pipe fields. For example, BitacoraId 15 with no errors gives
                    // "15|true|OK|||||||".
                    strResult = String.Format(@"{0}|{1}|{2}|||||||", BitacoraId, (HasError ? "false" : "true"), (HasError ? string.Concat(ErrorList) : "OK"));
                }
            }


            // ResetError runs after both branches. Inline, strResult has already captured the
            // error text by then, so the order of these two steps matters.
            ResetError();
        }

        /// <summary>
        /// This is the thread body: it wraps the callback-based overload with loading indicators
        /// and reports the outcome through Finish or StopByError.
        /// </summary>
        public virtual void SendMailNewRFC(CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.DeleteFile DeleteFile, CLS_Enums_Info.SendMailAlways SendMailAlways, int Rango, string EmailTo, string EmailCC)
        {
            try
            {
                bool result = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Preparando correo",
                    MssgGral = "Por favor espere..."
                });

                // The overload receives the callback and reports success through result; the
                // recipients, range and delete option are passed through unchanged.
                SendMailNewRFC(callback, CurrentArticle, DeleteFile, SendMailAlways, Rango, EmailTo, EmailCC, ref result);

                // A false result is turned into an exception so that StopByError handles it in the
                // catch.
                if (!result)
                    throw new Exception();

                // When AutoSend is set, Finish is called without the user-facing success message.
                if (AutoSend)
                {
                    Finish();
                }
                else
                {
                    Finish("Correo enviado correctamente");
                }
            }
            catch (Exception ex)
            {
                StopByError();
            }
            finally
            {
                // HIDELOADING is fired in finally, so the indicator shown at the start is hidden
                // whether sending succeeded or failed.
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HIDELOADING"
                });
            }
        }

        #endregion
    }
}
