/*
 * Part of CLS_VerificationLNBL that produces the concentrated report by division, writes it to
 * Excel, zips it and emails it, and loads the company list by division. The public entry points
 * either start their worker on a thread through callback.RunMethod when LorvavexProcess.FORM is
 * set, or run it inline and then build strResult from BitacoraId, HasError and ErrorList. The
 * workers report progress to the form through callback.FireEvent steps such as SHOWLOADING,
 * LOADONGRID and HIDELOADING, and finish with Finish or StopByError. The report workers read
 * shared state after generating the report, such as DsConcentrado, DsFacturas, DsConcentradoT and
 * DtFacturasConcentradoT, and then optionally call the mail senders. The temporary-table variant
 * must drop, create and fill #ConcentradoENC and #ConcentradoDET in that order on the connection
 * it is given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using System.IO;
using System.Reflection;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.PROCNASA.BusinessLayer;
using System.Data.OleDb;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{



    public partial class CLS_VerificationLNBL
    {
        #region Methods

        #region Method Reporte Concentrado y Fatlantes por Division

        /// <summary>
        /// Genera el reporte concentrado por división, en un hilo cuando se ejecuta desde formulario.
        /// </summary>
        /// <param name="Detalles">propiedad que indica si se quiere el reporte con detalles ó sin detalles</param>
        /// <param name="Article">propiedad que indica si el articulo es 69 ó 69b</param>
        /// <param name="Modulo">portiedad que indica si el modulo es por guardata, auditanet ó los 2.</param>
        /// <param name="DT">datatable que contiene un ícono y un rfc por cada renglón </param>
        /// <param name="SendMail">Envio de correo</param>
        /// <param name="DeleteFile">Borrado de archivo</param>
        public virtual void ReporteConcentradoXDivision(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.ConcentratedReport Detalles, CLS_Enums_Info.InvoicesModule Modulo, DataTable DT, CLS_Enums_Info.SendMail SendMail, CLS_Enums_Info.DeleteFile DeleteFile,CLS_Enums_Info.OriginType OriginType,CLS_Enums_Info.TotalInvoices Totalfacturas)
        {
            // The else pairs with the FORM check, so a null LorvavexProcess does nothing and
            // leaves strResult as it was. In FORM mode the work runs on a thread and this method
            // returns at once, with no result string.
            if (LorvavexProcess != null)
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => ReporteConcentradoXDivisionLN(Article, Detalles, Modulo, DT,SendMail, DeleteFile,OriginType,Totalfacturas)));
                else
                {
                    // The inline path blocks until the worker returns, so ErrorList and HasError
                    // already hold the worker's outcome when the result string is built below.
                    ReporteConcentradoXDivisionLN(Article, Detalles, Modulo, DT, SendMail, DeleteFile,OriginType, Totalfacturas);

                    // HasError is only ever set to true here, never cleared, so an error flagged
                    // earlier in the worker (its catch sets HasError) still counts even when
                    // ErrorList is empty.
                    if (ErrorList != null && ErrorList.Count > 0)
                    {
                        HasError = true;
                    }

                    // The result has ten pipe-separated fields, the same count as the columns of
                    // GetTableRespuesta. For example, BitacoraId 42 with no errors gives
                    // "42|true|OK|||||||". With errors the second field is "false" and the third
                    // is the concatenation of ErrorList.
                    strResult = String.Format("{0}|{1}|{2}|||||||"
                        , BitacoraId
                        , HasError ? "false" : "true"
                        , HasError ? string.Concat(ErrorList) : "OK");
                }
        }

        /// <summary>
        /// Genera el reporte concentrado por división con tablas temporales, en un hilo cuando se ejecuta desde formulario.
        /// </summary>
        /// <param name="Article">propiedad que indica si el articulo es 69 ó 69b</param>
        /// <param name="Modulo">portiedad que indica si el modulo es por guardata, auditanet ó los 2.</param>
        /// <param name="DT">datatable que contiene un ícono y un rfc por cada renglón </param>
        /// <param name="SendMail">Envio de correo</param>
        /// <param name="DeleteFile">Borrado de archivo</param>
        public virtual void ReporteConcentradoXDivision2(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.InvoicesModule Modulo, DataTable DT, CLS_Enums_Info.SendMail SendMail, CLS_Enums_Info.DeleteFile DeleteFile, CLS_Enums_Info.OriginType OriginType, SqlConnection _Connection)
        {
            // This has the same dispatch rules as ReporteConcentradoXDivision. The else pairs with
            // the FORM check, so a null LorvavexProcess runs nothing. The connection is handed to
            // the worker, which creates its temporary tables on it.
            if (LorvavexProcess != null)
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => ReporteConcentradoXDivisionTLN(Article, Modulo, DT, SendMail, DeleteFile, OriginType, _Connection)));
                else
                {
                // The worker's finally block calls Finish, and possibly the mail sender, before
                // control comes back here to build strResult.
                ReporteConcentradoXDivisionTLN(Article, Modulo, DT, SendMail, DeleteFile, OriginType, _Connection);

                    if (ErrorList != null && ErrorList.Count > 0)
                    {
                        HasError = true;
                    }

                    // The format is the same as in ReporteConcentradoXDivision, so callers parse
                    // both results the same way.
                    strResult = String.Format("{0}|{1}|{2}|||||||"
                        , BitacoraId
                        , HasError ? "false" : "true"
                        , HasError ? string.Concat(ErrorList) : "OK");
                }
        }

        #endregion

        #region Method Bitacora

        /// <summary>
        /// Llamar al método hilo de las divisiones para guardar en la bitacora
        /// </summary>
        public virtual void BitacoraConcentrdoXDivisiones(CLS_Enums_Info.ArticleType Article, DataTable DT)
        {
            // Despite its indentation, the else below belongs to the FORM check because of C#
            // dangling-else rules. A null LorvavexProcess therefore does nothing, and the threaded
            // path sets no strResult.
            if (LorvavexProcess != null)
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() => BitacoraConcentradoXDivisionLN(Article, DT)));
                }
            else
                {
                    // Inline path: runs the log worker synchronously so its errors are visible in
                    // ErrorList immediately afterwards.
                    BitacoraConcentradoXDivisionLN(Article, DT);

                    if (ErrorList != null && ErrorList.Count > 0)
                    {
                        HasError = true;
                    }

                    // Same ten-field result string as the report methods: BitacoraId, a success
                    // flag, then either "OK" or the concatenated errors.
                    strResult = String.Format("{0}|{1}|{2}|||||||"
                        , BitacoraId
                        , HasError ? "false" : "true"
                        , HasError ? string.Concat(ErrorList) : "OK");
                }
        }

        /// <summary>
        /// Follows the same dispatch pattern as BitacoraConcentrdoXDivisiones, but delegates to
        /// BitacoraConcentradoLN2Default.
        /// </summary>
        public virtual void BitacoraConcentradoLNDefault(CLS_Enums_Info.ArticleType Article, DataTable DT)
        {
            // The else pairs with the FORM check, so null LorvavexProcess skips both paths.
            if (LorvavexProcess != null)
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() => BitacoraConcentradoLN2Default(Article, DT)));
                }
                else
                {
                    BitacoraConcentradoLN2Default(Article, DT);

                    if (ErrorList != null && ErrorList.Count > 0)
                    {
                        HasError = true;
                    }

                    // Builds the same result layout as the other entry points so the caller can
                    // read it uniformly.
                    strResult = String.Format("{0}|{1}|{2}|||||||"
                        , BitacoraId
                        , HasError ? "false" : "true"
                        , HasError ? string.Concat(ErrorList) : "OK");
                }
        }

        #endregion

        #region Menu Empresas

        /// <summary>
        /// Only the threaded form path exists here. When FORM is false, or LorvavexProcess is null,
        /// the call does nothing and strResult is not touched.
        /// </summary>
        public virtual void LoadEmpresasByDivision()
        {
            if (LorvavexProcess != null)
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => LoadEmpresasByDivisionLN()));
        }

        #endregion Menu Empresas

        #region Verify

        /// <summary>
        /// Queries the article history for the current RFCs field, passing ArtType as the article
        /// type.
        /// </summary>
        public virtual void VerifyConsultation()
        {
            GetHistorialArticulo(RFCs, ArtType);
        }
        /// <summary>
        /// Calls the GetHistorialArticulo overload that takes only RFCs, with no ArtType argument.
        /// </summary>
        public virtual void VerifyConsultationAll()
        {
            GetHistorialArticulo(RFCs);
        }

        /// <summary>
        /// Regresa una Tabla para la respuesta al envio de datos
        /// </summary>
        /// <returns></returns>
        private DataTable GetTableRespuesta()
        {
            // The table has ten columns named "Response" fields Campo1..Campo10: Campo1 is Int32,
            // Campo2 is Boolean, and Campo3 through Campo10 (eight columns from the loop i =
            // 3..10) are String. This mirrors the id, flag and text fields of strResult.
            try
            {
                DataTable _Table = new DataTable();
                _Table.TableName = "Response";
                _Table.Columns.Add("Campo1", typeof(Int32));
                _Table.Columns.Add("Campo2", typeof(Boolean));
                for (int i = 3; i <= 10; i++)
                {
                    _Table.Columns.Add(String.Format("Campo{0}", i), typeof(String));
                }
                return _Table;
            }
            catch
            {
                // Any exception while building the schema yields null instead of throwing, so
                // callers must check for null.
                return null;
            }
        }

        #endregion Verify



        #endregion Methods

        #region Hilos

        #region Reporte Concentrado y Fatlantes por Division - Hilo

        /// <summary>
        /// Envía el Concentrado y Faltantes por División por Correo.
        /// </summary>
        /// <param name="Detalles">propiedad que indica si se quiere el reporte con detalles ó sin detalles</param>
        /// <param name="Article">propiedad que indica si el articulo es 69 ó 69b</param>
        /// <param name="Modulo">propiedad que indica si el modulo es por guardata, auditanet ó los 2.</param>
        /// <param name="SendMail">propiedad que indica si se envia ó no por correo</param>
        /// <param name="DeleteFile">propiedad que indica si se elimina ó no el archivo </param>
        /// <param name="EmailTo">Correo destino</param>
        /// <param name="EmailCC">Correo de copia</param>
        /// <param name="SendForm">propiedad que es para saber si se muestra en formulario final el label de pantalla</param>
        
            public virtual void SendMailConcentradoLN(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.ConcentratedReport Detalles, CLS_Enums_Info.InvoicesModule Modulo
                                                , DataSet DSFact
                                                , DataSet DsConRFC, CLS_Enums_Info.SendMail SendMail, CLS_Enums_Info.DeleteFile DeleteFile, string EmailTo, string EmailCC, CLS_Enums_Info.SendForm SendForm)
        {


            // This overload wraps the ref-bool overload below. It shows the loading message,
            // translates a false CreateLog into an exception so control reaches StopByError, and
            // calls Finish only when SendForm is ConFormulario.
            try
            {
                CLS_Articulo69BAL Articulo69BAL = new CLS_Articulo69BAL();
                CLS_Articulo69B_BAL Articulo69B_BAL = new CLS_Articulo69B_BAL();
                bool CreateLog = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Enviando correo concentrado por division", MssgGral = "Por favor espere..." });
                // The parameter order differs between the overloads: DsConRFC goes into DSCon and
                // DSFact into DSFact. With SinDetalles, the per-invoice dataset is replaced by
                // null because only the concentrated sheet is exported.
                if (Detalles == CLS_Enums_Info.ConcentratedReport.ConDetalles) SendMailConcentradoLN(Article, Detalles, Modulo, DsConRFC, DSFact, SendMail, DeleteFile, EmailTo, EmailCC, ref CreateLog);
                else if (Detalles == CLS_Enums_Info.ConcentratedReport.SinDetalles) SendMailConcentradoLN(Article, Detalles, Modulo, DsConRFC, null, SendMail, DeleteFile, EmailTo, EmailCC, ref CreateLog);
                // If Detalles is neither ConDetalles nor SinDetalles, no send happens and
                // CreateLog stays true. The process then ends as if it had succeeded.
                if (!CreateLog) throw new Exception();
                if (SendForm == CLS_Enums_Info.SendForm.ConFormulario) Finish("Proceso finalizado correctamente");
            }
            catch (Exception ex)
            {
                // The exception itself is discarded. Details were already recorded by AddError
                // inside the inner overload when it failed.
                StopByError();
            }
            finally
            { }
        }

        

        /// <summary>
        /// Envía el Concentrado y Faltantes por División por Correo.
        /// </summary>
        /// <param name="Detalles">propiedad que indica si se quiere el reporte con detalles ó sin detalles</param>
        /// <param name="Article">propiedad que indica si el articulo es 69 ó 69b</param>
        /// <param name="Modulo">propiedad que indica si el modulo es por guardata, auditanet ó los 2.</param>
        /// <param name="DSFact">dataset que contiene los detalles de cada factura (no concentrados)</param>
        /// <param name="DSCon">dataset que contiene los detalles por concentrados de cada factura</param>
        /// <param name="SendMail">propiedad que indica si se envia ó no por correo</param>
        /// <param name="DeleteFile">propiedad que indica si se elimina ó no el archivo </param>
        /// <param name="EmailTo">Correo destino</param>
        /// <param name="EmailCC">Correo de copia</param>
        /// <param name="_result">is success or not a boolean </param>
        public virtual void SendMailConcentradoLN(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.ConcentratedReport Detalles, CLS_Enums_Info.InvoicesModule Modulo
                                              , DataSet DSCon, DataSet DSFact
                                              , CLS_Enums_Info.SendMail SendMail, CLS_Enums_Info.DeleteFile DeleteFile, string EmailTo, string EmailCC, ref bool _result)
        {

            // Any failure is caught at the bottom, recorded through AddError with a
            // "SendMailConcentradoLN:" prefix and signalled through _result = false. The method
            // itself does not rethrow.
            try
            {

                string _tipoCorreo = string.Empty;
                string _NameSheet = string.Empty;
                // The sheet prefix is "LN69" only for Articulo69. Every other article value,
                // including Articulo69B, gets "LN69B".
                if (Article == CLS_Enums_Info.ArticleType.Articulo69) _NameSheet = "LN69"; else _NameSheet = "LN69B";
                Funciones.Funciones Funciones = new Funciones.Funciones();


                #region Compañia

                CLS_CompaniaInfo _compañiaInfo; //Información de la compañía macheada
                CLS_CompaniaBAL _compañiaBAL = new CLS_CompaniaBAL(); //Instancia de compañía BAL a la base de datos
                _compañiaInfo = _compañiaBAL.GetCompaniaInfo();
                // Company configuration must exist before anything is exported. Otherwise the
                // method stops here and no files are created.
                if (_compañiaInfo == null) throw new Exception("No se ha configurado los datos de la compañia.");

                #endregion

                #region Estuder

                CLS_ClientConfiguration _ClientConfiguration = new CLS_ClientConfiguration();
                CLS_EstuderConfigurationInfo _estuder = _ClientConfiguration.GetConfig();
                if (_estuder == null) throw new Exception("No se encontró la configuración general de MINETRA (F5).");

                // The SMTP login is also used as the sender address and as a fallback recipient,
                // so it must be present and a valid address.
                if (string.IsNullOrWhiteSpace(_estuder.SmtpLogin) || !CLS_Email.IsValidEmailAddress(_estuder.SmtpLogin))
                    throw new Exception("No se ha configurado el correo de salida (F5).");

                #endregion


                // If Article matches neither value, _tipoCorreo stays empty, and the template
                // lookup below is done with an empty name.
                if (Article == CLS_Enums_Info.ArticleType.Articulo69) _tipoCorreo = "EnvioCorreoArt69";
                if (Article == CLS_Enums_Info.ArticleType.Articulo69B) _tipoCorreo = "EnvioCorreoArt69B";
                
                CLS_EmailTemplate Email = new CLS_EmailTemplate();
                CLS_EmailTemplateInfo info = Email.GetEmailTemplate(_tipoCorreo);

                if (info == null)
                    throw new Exception(string.Format("No se encontró la plantilla de correo: {0}", _tipoCorreo));

                // Files go to a "Temp" folder next to the executing assembly. The CodeBase URI is
                // converted to a local path first, so a file: URI becomes a normal directory path.
                string url = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath), "Temp");

                if (!Directory.Exists(url)) Directory.CreateDirectory(url);
                string NameFile = string.Empty;
                string NameFileA = string.Empty;
                string NameFile2 = string.Empty;

                string NameFileZipA = string.Empty;
                string NameFileZipG = string.Empty;

                // The timestamp has 17 digits, down to milliseconds, and names both the working
                // subfolder and the workbooks. Runs that start in different milliseconds therefore
                // do not collide.
                string f = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                if (Detalles == CLS_Enums_Info.ConcentratedReport.ConDetalles)
                {
                    // With both modules, two workbooks share one subfolder. For example,
                    // Articulo69 yields LN69_Guardata_D_<f>.xlsx and LN69_AuditaNET_D_<f>.xlsx
                    // inside Temp\<f>.
                    if (Modulo == CLS_Enums_Info.InvoicesModule.Ambos)
                    {
                        NameFileA = System.IO.Path.Combine(url, f);
                        Directory.CreateDirectory(NameFileA);
                        NameFile = _NameSheet + "_" + nameof(CLS_Enums_Info.InvoicesModule.Guardata) + "_D_" + f + ".xlsx";
                        NameFileZipA = System.IO.Path.Combine(NameFileA, NameFile);

                        NameFile2 = _NameSheet + "_" + nameof(CLS_Enums_Info.InvoicesModule.AuditaNET) + "_D_" + f + ".xlsx";
                        NameFileZipG = System.IO.Path.Combine(NameFileA, NameFile2);

                    }
                    else
                    {
                        if (Modulo == CLS_Enums_Info.InvoicesModule.Guardata)
                        {
                            NameFileA = System.IO.Path.Combine(url, f);
                            Directory.CreateDirectory(NameFileA);
                            NameFile = _NameSheet + "_" + nameof(CLS_Enums_Info.InvoicesModule.Guardata) + "_D_" + f + ".xlsx";
                            NameFileZipA = System.IO.Path.Combine(NameFileA, NameFile);
                        }
                        else
                        {
                            NameFileA = System.IO.Path.Combine(url, f);
                            Directory.CreateDirectory(NameFileA);
                            NameFile2 = _NameSheet + "_" + nameof(CLS_Enums_Info.InvoicesModule.AuditaNET) + "_D_" + f + ".xlsx";
                            NameFileZipA = System.IO.Path.Combine(url, NameFile2);
                        }
                    }
                }
                else
                {
                    // Without details a single workbook is produced, for example LN69B_C_<f>.xlsx
                    // inside Temp\<f>. This happens regardless of Modulo.
                    NameFileA = System.IO.Path.Combine(url, f);
                    Directory.CreateDirectory(NameFileA);
                    NameFile = _NameSheet + "_C_" + f + ".xlsx";
                    NameFileZipA = System.IO.Path.Combine(NameFileA, NameFile);

                }
                // The inner try/finally makes sure the cleanup of the working folder runs whether
                // the export and send succeed or throw. Any exception still propagates to the
                // outer catch afterwards.
                try
                {

                    List<string> FileAttach = new List<string>();
                    if (Detalles == CLS_Enums_Info.ConcentratedReport.ConDetalles)
                    {

                        if (Modulo == CLS_Enums_Info.InvoicesModule.Ambos)
                        {
                            // Both detailed exports write into the same folder NameFileA,
                            // differing only in file name and module label.
                            Funciones.ExportExcelDetails(DSCon, DSFact, NameFileA, Path.GetFileNameWithoutExtension(NameFile), nameof(CLS_Enums_Info.InvoicesModule.Guardata));
                            Funciones.ExportExcelDetails(DSCon, DSFact, NameFileA, Path.GetFileNameWithoutExtension(NameFile2), nameof(CLS_Enums_Info.InvoicesModule.AuditaNET));

                            // Only one archive is attached for both modules. Its name is the
                            // AuditaNET workbook name with the module text replaced by "Ambos",
                            // for example LN69_Ambos_D_<f>.xlsx, and it is compressed from the
                            // shared folder.
                            FileAttach.Add(Funciones.ComprimirXLSX(NameFile2.Replace(nameof(CLS_Enums_Info.InvoicesModule.AuditaNET), nameof(CLS_Enums_Info.InvoicesModule.Ambos)).Replace(nameof(CLS_Enums_Info.InvoicesModule.Guardata), nameof(CLS_Enums_Info.InvoicesModule.Ambos)), NameFileA));

                        }
                        else
                        {
                            if (Modulo == CLS_Enums_Info.InvoicesModule.Guardata)
                            {
                                Funciones.ExportExcelDetails(DSCon, DSFact, NameFileA, Path.GetFileNameWithoutExtension(NameFile), nameof(CLS_Enums_Info.InvoicesModule.Guardata));
                                FileAttach.Add(Funciones.ComprimirXLSX(NameFile, NameFileA));
                            }
                            else
                            {
                                Funciones.ExportExcelDetails(DSCon, DSFact, NameFileA, Path.GetFileNameWithoutExtension(NameFile2), nameof(CLS_Enums_Info.InvoicesModule.AuditaNET));
                                FileAttach.Add(Funciones.ComprimirXLSX(NameFile2, NameFileA));
                            }

                        }
                    }
                    else
                    {
                        // The concentrated-only export uses just DSCon. DSFact is ignored on this
                        // path, which is why the wrapper can pass null.
                        Funciones.ExportarExcel(DSCon, NameFileA, Path.GetFileNameWithoutExtension(NameFile));
                        FileAttach.Add(Funciones.ComprimirXLSX(NameFile, NameFileA));
                    }

                    // This is a relative path, so it is resolved against the process's current
                    // working directory, not the Temp folder.
                    string _FileName = "Correos_ANEK.txt";
                    string Mails = string.Empty;


                    List<string> lstTo = new List<string>();
                    List<string> lstCC = new List<string>();


                    // An explicit EmailTo takes priority. Entries are split on ";", empty pieces
                    // are dropped, and each is validated before trimming. EmailCC is only read on
                    // this branch, so CC is ignored when EmailTo is empty.
                    if (!string.IsNullOrEmpty(EmailTo))
                    {
                        string[] _arrayTo = EmailTo.ToString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string _correoTo in _arrayTo)
                        {
                            if (!string.IsNullOrWhiteSpace(_correoTo) && CLS_Email.IsValidEmailAddress(_correoTo))
                            {
                                lstTo.Add(_correoTo.Trim());
                            }
                        }

                        if (!string.IsNullOrEmpty(EmailCC))
                        {
                            _arrayTo = EmailCC.ToString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string _Email in _arrayTo)
                            {
                                if (!string.IsNullOrWhiteSpace(_Email) && CLS_Email.IsValidEmailAddress(_Email))
                                {
                                    lstCC.Add(_Email.Trim());
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without EmailTo, the recipients come from the text file, one address per
                        // line. If the file exists but yields no valid address, the SMTP login
                        // receives the mail.
                        if (File.Exists(_FileName) && !string.IsNullOrEmpty(File.ReadAllText(_FileName)))
                        {
                            Mails = File.ReadAllText(_FileName);
                            string[] arrayEmail = Mails.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string _Email in arrayEmail)
                            {
                                if (!string.IsNullOrWhiteSpace(_Email) && CLS_Email.IsValidEmailAddress(_Email))
                                {
                                    lstTo.Add(_Email.Trim());
                                }
                            }
                            if (lstTo.Count == 0) lstTo.Add(_estuder.SmtpLogin.ToString());
                        }
                        else
                        {
                            // Without the file, AdministratorEmail is split on ";" like EmailTo.
                            // If it is empty, the SMTP login is used instead.
                            if (!string.IsNullOrEmpty(_estuder.AdministratorEmail.ToString()))
                            {
                                string[] _arrayTo = _estuder.AdministratorEmail.ToString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string _Email in _arrayTo)
                                {
                                    if (!string.IsNullOrWhiteSpace(_Email) && CLS_Email.IsValidEmailAddress(_Email))
                                    {
                                        lstTo.Add(_Email.Trim());
                                    }
                                }
                            }
                            else lstTo.Add(_estuder.SmtpLogin.ToString());
                        }
                    }

                    // The attachments are built and the recipients resolved even when SendMail is
                    // not Enviar. In that case the work is done but nothing is sent.
                    if (SendMail == CLS_Enums_Info.SendMail.Enviar)
                    {

                        // The overload without a CC list is used when no CC address survived
                        // validation. Otherwise the CC list is appended. The template subject is
                        // passed in both of its subject positions.
                        if (lstCC.Count == 0) CLS_Email.SendEmailMessage(_estuder.SmtpServer, _estuder.SmtpPort, _estuder.SmtpLogin, _estuder.SmtpPass,
                        _estuder.SmtpLogin, info.Subject, lstTo, info.Subject, info.Body, false, true, FileAttach, _estuder.SmtpSSL);
                        else CLS_Email.SendEmailMessage(_estuder.SmtpServer, _estuder.SmtpPort, _estuder.SmtpLogin, _estuder.SmtpPass,
                        _estuder.SmtpLogin, info.Subject, lstTo, info.Subject, info.Body, false, true, FileAttach, _estuder.SmtpSSL, lstCC);
                    }

                }
                finally
                {
                    try
                    {
                        // Cleanup removes the whole timestamped subfolder, including the workbooks
                        // and anything else written into it, only when DeleteFile is Eliminar.
                        if (DeleteFile == CLS_Enums_Info.DeleteFile.Eliminar)
                        {
                            if (Directory.Exists(NameFileA))
                            {

                                // Recursive delete. Errors here are swallowed, so a failure to
                                // clean up never changes _result or hides the original exception.
                                Directory.Delete(NameFileA, true);

                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // Reached only when every step above completed without throwing, including the
                // send when it was requested.
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                // The message is stored for the caller. The ref flag lets the wrapper overload
                // decide whether to call StopByError.
                AddError(String.Format("SendMailConcentradoLN:{0}", ex.Message));
            }
        }

        #endregion Reporte Concentrado y Fatlantes por Division - Hilo

        #region Methods Empresas

        /// <summary>
        /// The worker shows a loading message, fetches the companies, pushes them to the grid and
        /// hides the loading message, in that order.
        /// </summary>
        public virtual void LoadEmpresasByDivisionLN()
        {
            try
            {

                DataTable _empresasLN;
                bool CreateLog = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo lista de empresas", MssgGral = "Por favor espere..." });
                _empresasLN = GetEmpresas(ref CreateLog);
                // GetEmpresas reports failure through its ref flag rather than by throwing. This
                // converts it into an exception so the catch calls StopByError and the grid and
                // hide steps are skipped.
                if (!CreateLog) throw new Exception();
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRID", TableValue = _empresasLN });
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });

            }
            catch (Exception ex)
            {
                StopByError();
            }
            finally
            { }
        }

        #endregion

        #region Methods Reporte Concentrado y fatlantes por Division - Hilo

        /// <summary>
        /// The worker generates the report table, sends it with the two datasets to the form, and
        /// then optionally mails the result. Finish runs in every case.
        /// </summary>
        public virtual void ReporteConcentradoXDivisionLN(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.ConcentratedReport Detalles, CLS_Enums_Info.InvoicesModule Modulo, DataTable DT, CLS_Enums_Info.SendMail SendMail, CLS_Enums_Info.DeleteFile DeleteFile, CLS_Enums_Info.OriginType OriginType,
                    CLS_Enums_Info.TotalInvoices TotalFacturas)
        {

            try
            {
                bool result = true;

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Generando Reporte.", MssgGral = "Por favor espere..." });

                // The report call signals failure through the ref result flag. The datasets
                // DsConcentrado and DsFacturas are read from the instance immediately afterwards.
                DataTable _DT = ReporteConcentradoLN2(Article, Detalles, Modulo, DT, OriginType, TotalFacturas, ref result);

                // Turning a false flag into an exception routes it into the catch, which sets
                // HasError. The finally block then skips the mail.
                if (!result) throw new Exception();
                List<object> obj = new List<object>();

                // The order matters to the receiver of ObjList: the concentrated dataset is first
                // and the invoice dataset second.
                obj.Add(DsConcentrado);
                obj.Add(DsFacturas);

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRID", TableValue = _DT, ObjList = obj });

            }
            catch (Exception ex)
            {
                // HasError must be set before the finally block runs, because that block uses it
                // to decide whether to send the mail.
                HasError = true;
                StopByError();
            }
            finally
            {
                // The mail goes only when requested and generation succeeded. The empty EmailTo
                // and EmailCC strings make the sender fall back to the recipient file or the
                // configured addresses.
                if (SendMail == CLS_Enums_Info.SendMail.Enviar)
                {
                    if (!HasError)
                    {
                        SendMailConcentradoLN(Article, Detalles, Modulo, DsFacturas, DsConcentrado, SendMail, DeleteFile, "", "", CLS_Enums_Info.SendForm.SinFormulario);
                    }
                }
                // Finish is called even after StopByError on the failure path, because it sits in
                // the finally block.
                Finish("Proceso finalizado correctamente");

            }
        }

        /// <summary>
        /// This variant stages the report in session-scoped SQL Server temporary tables on the
        /// supplied connection. All steps therefore need that same open connection, and each step
        /// records NumeroPaso and DescripcionPaso for progress or error context.
        /// </summary>
        public virtual void ReporteConcentradoXDivisionTLN(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.InvoicesModule Modulo, DataTable DT, CLS_Enums_Info.SendMail SendMail, CLS_Enums_Info.DeleteFile DeleteFile, CLS_Enums_Info.OriginType OriginType, SqlConnection _Connection)
        {

            try
            {
                CLS_VerificationBAL VerificationBAL = new CLS_VerificationBAL();
                bool result = true;
                NumeroPaso = "1";
                DescripcionPaso = "Validar tablas temporales.";
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Generando Reporte.", MssgGral = "Por favor espere..." });

                NumeroPaso = "1.1";
                DescripcionPaso = "Eliminando tabla temporal #ConcentradoENC";
                // Any leftover #ConcentradoENC and #ConcentradoDET from an earlier run on this
                // connection are dropped first, so the create steps below do not clash with
                // existing tables.
                VerificationBAL.ValidateAndDeleteTableTEMP("#ConcentradoENC", _Connection);
                NumeroPaso = "1.2";
                DescripcionPaso = "Eliminando tabls temporal #ConcentradoDET";
                VerificationBAL.ValidateAndDeleteTableTEMP("#ConcentradoDET", _Connection);
                NumeroPaso = "1.2";
                DescripcionPaso = "Generando reporte";
                // The report call fills the header table returned here. The detail rows are read
                // afterwards from DtFacturasConcentradoT, which must be populated by the time the
                // create and insert steps run.
                DataTable _DT = ReporteConcentradoLNT2(Article, Modulo, DT, OriginType, _Connection, ref result);

                if (!result) throw new Exception();

                NumeroPaso = "4";
                DescripcionPaso = "Creando tablas temporales.";
                NumeroPaso = "4.1";
                DescripcionPaso = "Creando tabla temporal #ConcentradoENC.";
                // Each temporary table is created from the schema of its DataTable before any bulk
                // insert. Inserting first would target a table that does not exist yet.
                VerificationBAL.CreateTableTMP(_DT, "#ConcentradoENC", _Connection);
                NumeroPaso = "4.2";
                DescripcionPaso = "Creando tabla temporal #ConcentradoDET.";
                VerificationBAL.CreateTableTMP(DtFacturasConcentradoT, "#ConcentradoDET", _Connection);
                NumeroPaso = "5";
                DescripcionPaso = "Actualizando tablas temporales.";
                NumeroPaso = "5.1";
                DescripcionPaso = "Actualizando tabla temporal #ConcentradoENC.";
                // The header rows go into #ConcentradoENC and the detail rows into
                // #ConcentradoDET, each matching the table whose schema created it.
                VerificationBAL.BulkInsert(_DT, "#ConcentradoENC", _Connection);
                NumeroPaso = "5.2";
                DescripcionPaso = "Actualizando tabla temporal #ConcentradoDET.";
                VerificationBAL.BulkInsert(DtFacturasConcentradoT, "#ConcentradoDET", _Connection);

                List<object> obj = new List<object>();
                // The form receives the concentrated dataset first and the detail table second in
                // ObjList.
                obj.Add(DsConcentradoT);
                obj.Add(DtFacturasConcentradoT);
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRID", TableValue = _DT, ObjList = obj });

            }
            catch (Exception ex)
            {
                // Any failure in dropping, generating, creating or inserting ends up here, and the
                // flag suppresses the mail in the finally block.
                HasError = true;
                StopByError();
            }
            finally
            {
                if (SendMail == CLS_Enums_Info.SendMail.Enviar)
                {
                    if (!HasError)
                    {
                        NumeroPaso = "6";
                        DescripcionPaso = "Enviando Correo.";
                        // The mail step gets the same connection, so it runs while the temporary
                        // tables filled above still exist in that session.
                        SendMailConcentradoLNAll(Article, Modulo, SendMail, DeleteFile, CLS_Enums_Info.SendForm.SinFormulario,_Connection);
                    }
                }
                // As in the non-temporary variant, Finish runs even after an error has already
                // been reported through StopByError.
                Finish("Proceso finalizado correctamente");

            }
        }
        #endregion
        #endregion
    }

}
