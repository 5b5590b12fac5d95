/*
 * Builds a division-level concentrated report for ArticleType Articulo69 or Articulo69B, shows it
 * in a grid through callback events, and can email it as zipped Excel workbooks. Each public entry
 * point checks LorvavexProcess. When FORM is set, it hands the matching worker to
 * callback.RunMethod on a new Thread; otherwise it runs the worker inline and packs the outcome
 * into strResult. Every entry point ends with ResetError. The workers share class state: HasError
 * and ErrorList collect failures, the report datasets are read after the report builders return,
 * and NumeroPaso with DescripcionPaso record the current step. A report worker runs its mail step
 * from its finally block only when SendMail is Enviar and no error was flagged, then calls Finish.
 */
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    /// <summary>
    /// Clase que contiene los metodos y propiedades necesarios
    /// para realizar el proceso de verificacion en LINEA.
    /// </summary>
    public partial class CLS_VerificationLNBL
    {
        #region "Metodos Interfaz"

        /// <summary>
        /// Metodo para generar el reporte por division.
        /// </summary>        
        public virtual void ReporteConcentradoXDivision(ArticleType Article, ConcentratedReport Detalles, InvoicesModule Modulo, DataTable DT, SendMail SendMail, DeleteFile DeleteFile, OriginType OriginType, TotalInvoices Totalfacturas)
        {
            // With no LorvavexProcess nothing runs and strResult is left as it was, but ResetError
            // still clears the error state.
            if (LorvavexProcess != null)
            {
                // FORM chooses between background and inline execution. Only the inline branch
                // writes strResult; the threaded worker reports through callback events.
                if (LorvavexProcess.FORM)
                {
                    // The worker is wrapped in a new Thread and passed to callback.RunMethod.
                    // ResetError below follows as soon as RunMethod returns.
                    callback.RunMethod(new Thread(delegate () { ReporteConcentradoXDivisionLN(Article, Detalles, Modulo, DT, SendMail, DeleteFile, OriginType, Totalfacturas); }));
                }
                else
                {
                    ReporteConcentradoXDivisionLN(Article, Detalles, Modulo, DT, SendMail, DeleteFile, OriginType, Totalfacturas);
                    // strResult has ten pipe-separated fields: BitacoraId, then "true" or "false"
                    // from HasError, then "OK" or every ErrorList entry joined with no separator,
                    // then seven empty fields. For BitacoraId 15 and no error it reads
                    // 15|true|OK|||||||, which matches the ten columns built by GetTableRespuesta.
                    strResult = string.Format("{0}|{1}|{2}|||||||", BitacoraId, HasError ? "false" : "true", HasError ? string.Concat(ErrorList) : "OK");
                }
            }
            // ResetError runs after either branch and also when LorvavexProcess is null, so error
            // state from this call does not carry into the next one. It must stay after the
            // strResult line, which reads HasError and ErrorList.
            ResetError();
        }

        /// <summary>
        /// Same dispatch as ReporteConcentradoXDivision, but for the temp-table variant. The
        /// caller's SqlConnection is passed through unchanged to ReporteConcentradoXDivisionTLN,
        /// which builds SQL Server temp tables on it, so the connection must stay open until that
        /// worker ends.
        /// </summary>
        public virtual void ReporteConcentradoXDivision2(ArticleType Article, InvoicesModule Modulo, DataTable DT, SendMail SendMail, DeleteFile DeleteFile, OriginType OriginType, SqlConnection _Connection)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(delegate () { ReporteConcentradoXDivisionTLN(Article, Modulo, DT, SendMail, DeleteFile, OriginType, _Connection); }));
                }
                else
                {
                    ReporteConcentradoXDivisionTLN(Article, Modulo, DT, SendMail, DeleteFile, OriginType, _Connection);
                    // Built only after the inline worker returns, so HasError reflects its
                    // outcome.
                    strResult = string.Format("{0}|{1}|{2}|||||||", BitacoraId, HasError ? "false" : "true", HasError ? string.Concat(ErrorList) : "OK");
                }
            }
            ResetError();
        }

        /// <summary>
        /// Metodo para registrar la bitacora de la tabla concentrados LN por division.
        /// </summary>        
        public virtual void BitacoraConcentrdoXDivisiones(ArticleType Article, DataTable DT)
        {
            // Logging wrapper for the division concentrate table. With FORM it runs
            // BitacoraConcentradoXDivisionLN on a new Thread through callback.RunMethod; otherwise
            // it runs inline, followed by the same ten-field strResult.
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(delegate () { BitacoraConcentradoXDivisionLN(Article, DT); }));
                }
                else
                {
                    BitacoraConcentradoXDivisionLN(Article, DT);
                    strResult = string.Format("{0}|{1}|{2}|||||||", BitacoraId, HasError ? "false" : "true", HasError ? string.Concat(ErrorList) : "OK");
                }
            }
            ResetError();
        }

        /// <summary>
        /// Metodo para registrar la bitacora de la tabla concentrados LN por division.
        /// </summary>        
        public virtual void BitacoraConcentradoLNDefault(ArticleType Article, DataTable DT)
        {
            // Same pattern as BitacoraConcentrdoXDivisiones, but dispatches to
            // BitacoraConcentradoLN2Default.
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(delegate () { BitacoraConcentradoLN2Default(Article, DT); }));
                }
                else
                {
                    BitacoraConcentradoLN2Default(Article, DT);
                    strResult = string.Format("{0}|{1}|{2}|||||||", BitacoraId, HasError ? "false" : "true", HasError ? string.Concat(ErrorList) : "OK");
                }
            }
            ResetError();
        }

        /// <summary>
        /// Metodo para cargar las empresas existentes en el concentrado por division.
        /// </summary>
        public virtual void LoadEmpresasByDivision()
        {
            // Unlike the other entry points, there is no inline branch. Without FORM, the company
            // list is not loaded and only ResetError runs. LoadEmpresasByDivisionLN delivers its
            // table only through a LOADONGRID event.
            if (LorvavexProcess != null && LorvavexProcess.FORM)
            {
                callback.RunMethod(new Thread(delegate () { LoadEmpresasByDivisionLN(); }));
            }
            ResetError();
        }

        /// <summary>
        /// Metodo para verificar si se excedio el limite de consultas del RFC seleccionado.
        /// </summary>
        public virtual void VerifyConsultation()
        {
            // Passes the class's current RFCs together with ArtType to GetHistorialArticulo.
            // VerifyConsultationAll below differs only in leaving ArtType out.
            GetHistorialArticulo(RFCs, ArtType);
        }

        /// <summary>
        /// Metodo para verificar si se excedio el limite de consultas del RFC seleccionado.
        /// </summary>
        public virtual void VerifyConsultationAll()
        {
            GetHistorialArticulo(RFCs);
        }

        /// <summary>
        /// Metodo con el que se crea la tabla que mostrara los resultados de las operaciones
        /// </summary>
        /// <returns></returns>
        private DataTable GetTableRespuesta()
        {
            try
            {
                // Response table shape: Campo1 is int, Campo2 is bool, and Campo3 to Campo10 are
                // strings, ten columns in all.
                DataTable Tabla = new DataTable();
                Tabla.TableName = "Response";
                Tabla.Columns.Add("Campo1", typeof(int));
                Tabla.Columns.Add("Campo2", typeof(bool));
                // The upper bound is inclusive, so i runs from 3 through 10 and adds eight string
                // columns.
                for (int i = 3; i <= 10; i++)
                {
                    Tabla.Columns.Add($"Campo{i}", typeof(string));
                }
                return Tabla;
            }
            catch
            {
                // Any failure while building yields null rather than an exception, so callers must
                // check for null.
                return null;
            }
        }

        #endregion

        #region Metodos putros        
        /// <summary>
        /// Metodo para enviar el email
        /// </summary>        
        public virtual void SendMailConcentradoLN(ArticleType Article, ConcentratedReport Detalles, InvoicesModule Modulo, DataSet DSFact, DataSet DsConRFC, SendMail SendMail, DeleteFile DeleteFile, string EmailTo, string EmailCC, SendForm SendForm)
        {
            try
            {
                new CLS_Articulo69BAL();
                new CLS_Articulo69B_BAL();

                bool _result = true;

                // SHOWLOADING shows a wait message on the listening form before the attachments
                // are built.
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Enviando correo concentrado por division",
                    MssgGral = "Por favor espere..."
                });

                // Only ConDetalles passes the invoice dataset; SinDetalles passes null in its
                // place. Any other ConcentratedReport value skips sending, leaving _result true.
                // DsConRFC fills the inner overload's DSCon slot and DSFact its DSFact slot, so
                // the argument order differs from this method's own parameter order.
                if (Detalles == ConcentratedReport.ConDetalles)
                {
                    SendMailConcentradoLN(Article, Detalles, Modulo, DsConRFC, DSFact, SendMail, DeleteFile, EmailTo, EmailCC, ref _result);
                }
                else if (Detalles == ConcentratedReport.SinDetalles)
                {
                    SendMailConcentradoLN(Article, Detalles, Modulo, DsConRFC, null, SendMail, DeleteFile, EmailTo, EmailCC, ref _result);
                }

                // The inner overload has already logged its error through AddError. This bare
                // exception only routes control to StopByError.
                if (!_result)
                {
                    throw new Exception();
                }

                // Finish is called only for SinFormulario; with any other SendForm value, this
                // method ends without calling Finish.
                if (SendForm == SendForm.SinFormulario)
                {
                    Finish("Proceso finalizado correctamente");
                }
            }
            catch (Exception)
            {
                // Any failure, including one raised by FireEvent, ends the process through
                // StopByError.
                StopByError();
            }
        }

        #region Private
        /// <summary>
        /// Metodo que envia el correo con el reporte concentrado por division
        /// </summary>
        public virtual void SendMailConcentradoLN(ArticleType Article, ConcentratedReport Detalles, InvoicesModule Modulo, DataSet DSCon, DataSet DSFact, SendMail SendMail, DeleteFile DeleteFile, string EmailTo, string EmailCC, ref bool _result)
        {
            // Every failure below is caught at the end and turned into _result false plus an
            // ErrorList entry prefixed with SendMailConcentradoLN:. Callers learn the outcome only
            // through the ref flag.
            try
            {
                string TemplateName = string.Empty;
                string FileName = string.Empty;

                // Prefix for every workbook name: LN69 for Articulo69 and LN69B for any other
                // article type.
                if (Article == ArticleType.Articulo69)
                {
                    FileName = "LN69";
                }
                else
                {
                    FileName = "LN69B";
                }


                Funciones.Funciones _Funciones = new Funciones.Funciones();
                LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL _CLS_CompaniaBAL = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();
                // The three checks below fail before any file is written. They cover missing
                // company info, missing general configuration, and an SmtpLogin that is blank or
                // not a valid address; SmtpLogin is also used later as the sender.
                if (_CLS_CompaniaBAL.GetCompaniaInfo() == null)
                {
                    throw new Exception("No se ha configurado los datos de la compañia.");
                }
                LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration _CLS_ClientConfigurationBAL =
                    new CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration();
                LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_EstuderConfigurationInfo _CLS_EstuderConfigurationInfo =
                     _CLS_ClientConfigurationBAL.GetConfig();
                if (_CLS_EstuderConfigurationInfo == null)
                {
                    throw new Exception("No se encontró la configuración general de MINETRA (F5).");
                }
                if (string.IsNullOrWhiteSpace(_CLS_EstuderConfigurationInfo.SmtpLogin) ||
                    !CLS_Email.IsValidEmailAddress(_CLS_EstuderConfigurationInfo.SmtpLogin))
                {
                    throw new Exception("No se ha configurado el correo de salida (F5).");
                }


                // The template is chosen by article, and it supplies both the subject and the body
                // of the message.
                if (Article == ArticleType.Articulo69)
                {
                    TemplateName = "EnvioCorreoArt69";
                }
                if (Article == ArticleType.Articulo69B)
                {
                    TemplateName = "EnvioCorreoArt69B";
                }

                LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_EmailTemplate _CLS_EmailTemplateBAL = new CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_EmailTemplate();
                LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_EmailTemplateInfo _CLS_EmailTemplateINFO = _CLS_EmailTemplateBAL.GetEmailTemplate(TemplateName);

                // A missing template aborts before any folder or workbook is created.
                if (_CLS_EmailTemplateINFO == null)
                {
                    throw new Exception($"No se encontró la plantilla de correo: {TemplateName}");
                }


                string DirectorioTemporal = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Replace("file:\\", ""), "Temp");
                if (!Directory.Exists(DirectorioTemporal))
                {
                    Directory.CreateDirectory(DirectorioTemporal);
                }

                string NomArchivoExcel = string.Empty;
                string NomArchivoExcelA = string.Empty;
                string DirectorioTemp2 = string.Empty;
                string _tipoarticulo = string.Empty;
                string _rutaGen = string.Empty;
                // This 17-digit stamp, down to the millisecond, names both the per-run subfolder
                // and the workbooks. Runs sharing the Temp folder therefore only collide if they
                // start in the same millisecond.
                string Fecha = DateTime.Now.ToString("yyyyMMddHHmmssfff");

                // Every branch creates the stamped subfolder DirectorioTemp2, which the finally
                // block later deletes as a whole; only the workbook names differ. For Articulo69
                // with ConDetalles and Guardata, the name is LN69_Guardata_D_<stamp>.xlsx.
                if (Detalles == ConcentratedReport.ConDetalles)
                {
                    // Ambos prepares two names, one per module, sharing the same stamp and folder.
                    if (Modulo == InvoicesModule.Ambos)
                    {
                        //datos para directorio y archivo zip de modulo guarData
                        DirectorioTemp2 = Path.Combine(DirectorioTemporal, Fecha);
                        Directory.CreateDirectory(DirectorioTemp2);

                        NomArchivoExcel = FileName + "_" + InvoicesModule.Guardata.ToString() + "_D_" + Fecha + ".xlsx";
                        string PathArchivoExcel = Path.Combine(DirectorioTemp2, NomArchivoExcel);

                        //datos para directorio y archivo zip de modulo auditaNET
                        NomArchivoExcelA = FileName + "_" + InvoicesModule.AuditaNET.ToString() + "_D_" + Fecha + ".xlsx";
                        string PathArchivoExcelA = Path.Combine(DirectorioTemp2, NomArchivoExcelA);

                    }
                    else if (Modulo == InvoicesModule.Guardata)
                    {
                        //datos para directorio y archivo zip de modulo guarData
                        DirectorioTemp2 = Path.Combine(DirectorioTemporal, Fecha);
                        Directory.CreateDirectory(DirectorioTemp2);

                        NomArchivoExcel = FileName + "_" + InvoicesModule.Guardata.ToString() + "_D_" + Fecha + ".xlsx";
                        string PathArchivoExcel = Path.Combine(DirectorioTemp2, NomArchivoExcel);
                    }
                    else
                    {
                        //datos para directorio y archivo zip de modulo auditaNET
                        DirectorioTemp2 = Path.Combine(DirectorioTemporal, Fecha);
                        Directory.CreateDirectory(DirectorioTemp2);

                        NomArchivoExcel = FileName + "_" + InvoicesModule.AuditaNET.ToString() + "_D_" + Fecha + ".xlsx";
                        string PathArchivoExcel = Path.Combine(DirectorioTemporal, NomArchivoExcel);
                    }
                }
                else
                {
                    DirectorioTemp2 = Path.Combine(DirectorioTemporal, Fecha);
                    Directory.CreateDirectory(DirectorioTemp2);
                    // Without details the name has no module part, for example
                    // LN69B_C_<stamp>.xlsx for Articulo69B.
                    NomArchivoExcel = FileName + "_C_" + Fecha + ".xlsx";
                    string PathArchivoExcel = Path.Combine(DirectorioTemp2, NomArchivoExcel);
                }
                try
                {
                    // Attachment list: each value returned by ComprimirXLSX below is added as one
                    // entry.
                    List<string> _newFiles = new List<string>();
                    if (Detalles == ConcentratedReport.ConDetalles)
                    {
                        if (Modulo == InvoicesModule.Ambos)
                        {
                            // Both modules are exported from the same DSCon and DSFact into the
                            // stamped folder, differing only in the module name passed last. File
                            // names are passed without the extension.
                            _Funciones.ExportExcelDetails(DSCon, DSFact, DirectorioTemp2, Path.GetFileNameWithoutExtension(NomArchivoExcel), InvoicesModule.Guardata.ToString());
                            _Funciones.ExportExcelDetails(DSCon, DSFact, DirectorioTemp2, Path.GetFileNameWithoutExtension(NomArchivoExcelA), InvoicesModule.AuditaNET.ToString());

                            // A single ComprimirXLSX call covers Ambos, using a name where either
                            // module becomes Ambos. For example, LN69_AuditaNET_D_<stamp>.xlsx
                            // turns into LN69_Ambos_D_<stamp>.xlsx.
                            _newFiles.Add(_Funciones.ComprimirXLSX(NomArchivoExcelA.Replace("AuditaNET", "Ambos").Replace("Guardata", "Ambos"), DirectorioTemp2));
                        }
                        else if (Modulo == InvoicesModule.Guardata)
                        {
                            _Funciones.ExportExcelDetails(DSCon, DSFact, DirectorioTemp2, Path.GetFileNameWithoutExtension(NomArchivoExcel), InvoicesModule.Guardata.ToString());
                            _newFiles.Add(_Funciones.ComprimirXLSX(NomArchivoExcel, DirectorioTemp2));
                        }
                        else
                        {
                            _Funciones.ExportExcelDetails(DSCon, DSFact, DirectorioTemp2, Path.GetFileNameWithoutExtension(NomArchivoExcel), InvoicesModule.AuditaNET.ToString());
                            _newFiles.Add(_Funciones.ComprimirXLSX(NomArchivoExcel, DirectorioTemp2));
                        }
                    }
                    else
                    {
                        // Without details, only DSCon is exported, through ExportarExcel rather
                        // than ExportExcelDetails. DSFact, which is null when called from the
                        // SendForm overload, is not used here.
                        _Funciones.ExportarExcel(DSCon, DirectorioTemp2, Path.GetFileNameWithoutExtension(NomArchivoExcel));
                        _newFiles.Add(_Funciones.ComprimirXLSX(NomArchivoExcel, DirectorioTemp2));
                    }

                    // The file name is relative, so Correos_ANEK.txt is looked up in the process's
                    // current working directory.
                    string _correos = "Correos_ANEK.txt";
                    string sTo = string.Empty;
                    List<string> _aux = new List<string>();
                    List<string> _aux2 = new List<string>();

                    // Recipient sources in priority order: EmailTo, then the Correos_ANEK.txt
                    // file, then AdministratorEmail, then SmtpLogin alone. EmailTo is split on
                    // semicolons, and entries are kept trimmed only if valid. If none is valid,
                    // _aux stays empty, since this branch adds no fallback.
                    if (!string.IsNullOrEmpty(EmailTo))
                    {
                        foreach (string _oCorreo in EmailTo.ToString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (!string.IsNullOrWhiteSpace(_oCorreo) && CLS_Email.IsValidEmailAddress(_oCorreo))
                            {
                                _aux.Add(_oCorreo.Trim());
                            }
                        }
                        // CC entries are read only when EmailTo is given; every other source sends
                        // without copies.
                        if (!string.IsNullOrEmpty(EmailCC))
                        {
                            foreach (string _oCorreo in EmailCC.ToString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                if (!string.IsNullOrWhiteSpace(_oCorreo) && CLS_Email.IsValidEmailAddress(_oCorreo))
                                {
                                    _aux2.Add(_oCorreo.Trim());
                                }
                            }
                        }
                    }
                    else if (File.Exists(_correos) && !string.IsNullOrEmpty(File.ReadAllText(_correos)))
                    {
                        // The file holds one address per line, split on Environment.NewLine. Blank
                        // and invalid lines are dropped.
                        foreach (string _oCorreo in File.ReadAllText(_correos).Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (!string.IsNullOrWhiteSpace(_oCorreo) && CLS_Email.IsValidEmailAddress(_oCorreo))
                            {
                                _aux.Add(_oCorreo.Trim());
                            }
                        }
                        // Only in this branch does an all-invalid source fall back to SmtpLogin.
                        if (_aux.Count == 0)
                        {
                            _aux.Add(_CLS_EstuderConfigurationInfo.SmtpLogin.ToString());
                        }
                    }
                    else if (!string.IsNullOrEmpty(_CLS_EstuderConfigurationInfo.AdministratorEmail.ToString()))
                    {
                        // Semicolon-separated like EmailTo, again with no fallback when no entry
                        // is valid.
                        foreach (string _oCorreo in _CLS_EstuderConfigurationInfo.AdministratorEmail.ToString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (!string.IsNullOrWhiteSpace(_oCorreo) && CLS_Email.IsValidEmailAddress(_oCorreo))
                            {
                                _aux.Add(_oCorreo.Trim());
                            }
                        }
                    }
                    else
                    {
                        _aux.Add(_CLS_EstuderConfigurationInfo.SmtpLogin.ToString());
                    }

                    // With any other SendMail value, the workbooks and attachments are still
                    // produced, and still deleted if requested, but nothing is sent.
                    if (SendMail == SendMail.Enviar)
                    {
                        // Picks the SendEmailMessage overload without a CC list when no valid CC
                        // entry was collected. Apart from that list, both calls pass the same
                        // arguments, with SmtpLogin as both login and sender.
                        if (_aux2.Count == 0)
                        {
                            CLS_Email.SendEmailMessage(_CLS_EstuderConfigurationInfo.SmtpServer, _CLS_EstuderConfigurationInfo.SmtpPort, _CLS_EstuderConfigurationInfo.SmtpLogin,
                               _CLS_EstuderConfigurationInfo.SmtpPass, _CLS_EstuderConfigurationInfo.SmtpLogin, _CLS_EmailTemplateINFO.Subject, _aux, _CLS_EmailTemplateINFO.Subject,
                               _CLS_EmailTemplateINFO.Body, false, true, _newFiles, _CLS_EstuderConfigurationInfo.SmtpSSL);
                        }
                        else
                        {
                            CLS_Email.SendEmailMessage(_CLS_EstuderConfigurationInfo.SmtpServer, _CLS_EstuderConfigurationInfo.SmtpPort, _CLS_EstuderConfigurationInfo.SmtpLogin,
                                _CLS_EstuderConfigurationInfo.SmtpPass, _CLS_EstuderConfigurationInfo.SmtpLogin, _CLS_EmailTemplateINFO.Subject, _aux, _CLS_EmailTemplateINFO.Subject,
                                _CLS_EmailTemplateINFO.Body, false, true, _newFiles, _CLS_EstuderConfigurationInfo.SmtpSSL, _aux2);
                        }
                    }
                }
                finally
                {
                    // This cleanup runs whether the export or the send succeeded or threw. Its own
                    // errors are swallowed, so a failed delete cannot replace an earlier exception
                    // or turn a successful send into a failure.
                    try
                    {
                        if (DeleteFile == DeleteFile.Eliminar)
                        {
                            // DirectorioTemp2 is this run's stamped subfolder, so the recursive
                            // delete leaves other runs' folders under Temp in place.
                            if (Directory.Exists(DirectorioTemp2))
                            {
                                Directory.Delete(DirectorioTemp2, true);
                            }
                        }
                    }
                    catch (Exception) { }
                }
                // Reached only when nothing above threw.
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError($"SendMailConcentradoLN:{ex.Message}");
            }
        }
        /// <summary>
        /// Metodo para obtener la lista de empresas.
        /// </summary>
        public virtual void LoadEmpresasByDivisionLN()
        {
            try
            {
                bool _result = true;

                // The loading overlay is shown first and hidden only after the grid event. If
                // GetEmpresas fails, StopByError is reached without HIDELOADING being fired from
                // here.
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Obteniendo lista de empresas",
                    MssgGral = "Por favor espere..."
                });

                DataTable tabla;

                // GetEmpresas reports failure through the ref flag rather than by throwing; the
                // check below turns that into an exception.
                tabla = GetEmpresas(ref _result);

                if (!_result)
                {
                    throw new Exception();
                }

                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRID",
                    TableValue = tabla
                });

                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "HIDELOADING"
                });
            }
            catch (Exception)
            {
                StopByError();
            }
        }

        /// <summary>
        /// Metodo que Realiza el Reporte Concentrado por division.
        /// </summary>
        /// <param name="Article">Tipo de articulo.</param>
        /// <param name="DT">Datatable de donde se obtendran los existentes.</param>
        /// <param name="Detalles">Parametro que indicara si el dataset que genere es con o sin detalles.</param>
        /// <param name="SendMail">Parametro que indica si se quiere enviar el correo.</param>
        /// <param name="DeleteFile">Parametro que indica si se quiere eliminar los archivos que se van generado al finalizar el envio.</param>
        /// <param name="Modulo">Parametro que indica el modulo de donde obtendran las facturaS.</param>
        /// <param name="OriginType">Parametro que indica el tipo de origen en el que se guardaran las facturas.</param>
        /// <param name="TotalFacturas">Parametro que indica el total de facturas que va a obtener para el calculo.</param>
        /// <returns>N/A</returns>
        public virtual void ReporteConcentradoXDivisionLN(ArticleType Article, ConcentratedReport Detalles, InvoicesModule Modulo, DataTable DT, SendMail SendMail, DeleteFile DeleteFile, OriginType OriginType, TotalInvoices TotalFacturas)
        {
            try
            {
                bool _result = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Generando Reporte.",
                    MssgGral = "Por favor espere..."
                });

                // ReporteConcentradoLN2 returns the grid table and reports failure through
                // _result. The datasets sent with the table are read from DsConcentrado and
                // DsFacturas afterwards.
                DataTable tabla = ReporteConcentradoLN2(Article, Detalles, Modulo, DT, OriginType, TotalFacturas, ref _result);

                if (!_result)
                {
                    throw new Exception();
                }

                // ObjList carries DsConcentrado first and DsFacturas second, so listeners receive
                // them in that order.
                List<object> _ojbites = new List<object>();
                _ojbites.Add(DsConcentrado);
                _ojbites.Add(DsFacturas);

                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRID",
                    TableValue = tabla,
                    ObjList = _ojbites
                });
            }
            catch (Exception)
            {
                // HasError is set here so the finally block below skips the mail step after a
                // failure.
                HasError = true;
                StopByError();
            }
            finally
            {
                // Mail goes out only when requested and no error was recorded. Empty EmailTo and
                // EmailCC push recipients down to the file, administrator or SmtpLogin sources.
                // DsFacturas fills the DSFact parameter and DsConcentrado the DsConRFC parameter.
                // With SinFormulario, the mail method also calls Finish on success.
                if (SendMail == SendMail.Enviar && !HasError)
                {
                    SendMailConcentradoLN(Article, Detalles, Modulo, DsFacturas, DsConcentrado, SendMail, DeleteFile, "", "", SendForm.SinFormulario);
                }
                // Finish runs on every path, including after StopByError.
                Finish("Proceso finalizado correctamente");
            }
        }
        /// <summary>
        /// Metodo que Realiza el Reporte Concentrado por division.
        /// </summary>
        /// <param name="Article">Tipo de articulo.</param>
        /// <param name="DT">Datatable de donde se obtendran los existentes.</param>
        /// <param name="SendMail">Parametro que indica si se quiere enviar el correo.</param>
        /// <param name="DeleteFile">Parametro que indica si se quiere eliminar los archivos que se van generado al finalizar el envio.</param>
        /// <param name="Modulo">Parametro que indica el modulo de donde obtendran las facturaS.</param>
        /// <param name="OriginType">Parametro que indica el tipo de origen en el que se guardaran las facturas.</param>
        /// <param name="_Connection">Conexion en la que se crean las tablas temporales.</param>
        /// <returns>N/A</returns>
        public virtual void ReporteConcentradoXDivisionTLN(ArticleType Article, InvoicesModule Modulo, DataTable DT, SendMail SendMail, DeleteFile DeleteFile, OriginType OriginType, SqlConnection _Connection)
        {
            try
            {
                // CLS_VerificationBAL performs the temp-table drop, create and bulk-insert steps,
                // all on the same _Connection.
                CLS_VerificationBAL _VerificationBAL = new CLS_VerificationBAL();
                bool _result = true;
                // NumeroPaso and DescripcionPaso are updated before each stage, so class state
                // shows which step was running if a later call fails.
                NumeroPaso = "1";
                DescripcionPaso = "Validar tablas temporales.";
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Generando Reporte.",
                    MssgGral = "Por favor espere..."
                });
                NumeroPaso = "1.1";
                DescripcionPaso = "Eliminando tabla temporal #ConcentradoENC";
                // The temp tables are dropped first so the create steps below start with no
                // existing table. SQL Server # tables belong to the connection's session, which is
                // why every step, including the mail step, receives the same _Connection.
                _VerificationBAL.ValidateAndDeleteTableTEMP("#ConcentradoENC", _Connection);

                NumeroPaso = "1.2";
                DescripcionPaso = "Eliminando tabls temporal #ConcentradoDET";
                _VerificationBAL.ValidateAndDeleteTableTEMP("#ConcentradoDET", _Connection);

                NumeroPaso = "1.2";
                DescripcionPaso = "Generando reporte";
                // Builds the header table. The detail rows come from DtFacturasConcentradoT, which
                // is read once this call returns.
                DataTable tabla = ReporteConcentradoLNT2(Article, Modulo, DT, OriginType, _Connection, ref _result);

                if (!_result)
                {
                    throw new Exception();
                }

                NumeroPaso = "4";
                DescripcionPaso = "Creando tablas temporales.";
                NumeroPaso = "4.1";
                DescripcionPaso = "Creando tabla temporal #ConcentradoENC.";
                // CreateTableTMP receives each DataTable with its temp-table name. Creation must
                // come before the bulk inserts below, which need the tables to exist.
                _VerificationBAL.CreateTableTMP(tabla, "#ConcentradoENC", _Connection);

                NumeroPaso = "4.2";
                DescripcionPaso = "Creando tabla temporal #ConcentradoDET.";
                _VerificationBAL.CreateTableTMP(DtFacturasConcentradoT, "#ConcentradoDET", _Connection);

                NumeroPaso = "5";
                DescripcionPaso = "Actualizando tablas temporales.";
                NumeroPaso = "5.1";
                DescripcionPaso = "Actualizando tabla temporal #ConcentradoENC.";
                // Header rows go into #ConcentradoENC, and the rows of DtFacturasConcentradoT go
                // into #ConcentradoDET.
                _VerificationBAL.BulkInsert(tabla, "#ConcentradoENC", _Connection);
                NumeroPaso = "5.2";
                DescripcionPaso = "Actualizando tabla temporal #ConcentradoDET.";
                _VerificationBAL.BulkInsert(DtFacturasConcentradoT, "#ConcentradoDET", _Connection);

                // ObjList holds DsConcentradoT first and DtFacturasConcentradoT second.
                List<object> _ojbites = new List<object>();
                _ojbites.Add(DsConcentradoT);
                _ojbites.Add(DtFacturasConcentradoT);

                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRID",
                    TableValue = tabla,
                    ObjList = _ojbites
                });
            }
            catch (Exception)
            {
                // Flagged so the finally block skips sending mail.
                HasError = true;
                StopByError();
            }
            finally
            {
                if (SendMail == SendMail.Enviar && !HasError)
                {
                    NumeroPaso = "6";
                    DescripcionPaso = "Enviando Correo.";
                    // SendMailConcentradoLNAll receives the same _Connection, so it runs in the
                    // session that holds #ConcentradoENC and #ConcentradoDET.
                    SendMailConcentradoLNAll(Article, Modulo, SendMail, DeleteFile, SendForm.SinFormulario, _Connection);
                }
                // Finish is called after both success and failure.
                Finish("Proceso finalizado correctamente");
            }
        }

        #endregion
        #endregion
    }
}
