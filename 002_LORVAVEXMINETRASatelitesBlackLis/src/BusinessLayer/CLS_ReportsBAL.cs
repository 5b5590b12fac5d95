/*
 * Registers and refreshes a set of SQL-type report definitions in the report catalogue and returns
 * the Id of each. Every builder method follows the same path: it looks the report up by a fixed
 * name through CLS_ReportBAL.GetReport, starts a new CLS_ReportInfo when nothing with a positive
 * Id comes back, overwrites the name, description, type and SQL text, builds a list of filter
 * questions, calls Save only when the report's ActualizarPorChk flag is set, and then prefers the
 * report's own Id over Save's return value. The two Acuse builders add a second step that stores
 * an embedded .rpt layout as an attachment keyed by that Id, and the Guardata and AuditaNET
 * invoice and payment builders return 0 at once unless their satellite is registered. The methods
 * share no state besides ConnectionString, and each rethrows any failure with its own class and
 * method name as a prefix.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Comprobantes;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;


namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Reportes
    /// </summary>
    public class CLS_ReportsBAL
    {
        #region <-- Variables --> 

        /// <summary>
        /// Facturas 
        /// </summary>
        public const string ReportNameFact_AuditaNET = "GetFacturasLN_AuditaNET";

        /// <summary>
        /// Pagos
        /// </summary>
        public const string ReportNamePag_AuditaNET = "GetPagosLN_AuditaNET";

        /// <summary>
        /// Facturas 
        /// </summary>
        public const string ReportNameFact_Guardata = "GetFacturasLN_Guardata";

        /// <summary>
        /// Pagos
        /// </summary>
        public const string ReportNamePag_Guardata = "GetPagosLN_Guardata";

        /// <summary>
        /// Detalles Pagos guardata
        /// </summary>
        public const string ReportNameDetPag_Guardata = "GetPagosDETLN_Guardata";

        /// <summary>
        /// Detalles Pagos AuditaNET
        /// </summary>
        public const string ReportNameDetPag_AuditaNET = "GetPagosDETLN_AuditaNET";

        /// <summary>
        /// Catalogue key for GetOrCreateReportBitacoraVerification69And69B, used for both the
        /// lookup and the stored Name. If it is renamed, the lookup misses the report stored under
        /// the old name and a new CLS_ReportInfo is started instead.
        /// </summary>
        public const string ReportNameBitacoras = "GetBitacoraVerification69And69B";

        #region ------ SummaryGeneral69B

        /// <summary>
        /// Lookup key and stored name for the general 69B load summary built by
        /// getOrCreateReportSummaryGeneral69B.
        /// </summary>
        public const string ReportSummaryGeneral69B = "GetLoadSummaryGeneralA69B";
        /// <summary>
        /// Lookup key and stored name for the individual 69B load summary built by
        /// getOrCreateReportSummaryIndividual69B.
        /// </summary>
        public const string ReportSummaryIndividual69B = "GetLoadSummaryIndividualA69B";

        #endregion

        /// <summary>
        /// Keys for the new-RFC reports. Each constant from here to ReportNewRFCResumen69B pairs
        /// with exactly one builder: getOrCreateReportNewRFCSA69, getOrCreateReportNewRFCSA69B,
        /// getOrCreateReportNewRFCSDOFA69B, getOrCreateReportNewRFCSNOTA69B and
        /// getOrCreateReportNewRFCSResumenA69B, in that order.
        /// </summary>
        public const string ReportNewRFCA69 = "GetNuevosRFCA69";
        public const string ReportNewRFCA69B = "GetNuevosRFCA69B";
        public const string ReportNewRFCDOF69B = "GetNuevosRFCDOFA69B";
        public const string ReportNewRFCNOT69B = "GetNuevosRFCNOTA69B";
        public const string ReportNewRFCResumen69B = "GetNuevosRFCResumen69B";
        /// <summary>
        /// Keys for the Article 69 load summaries, used by getOrCreateReportSummaryGeneral69 and
        /// getOrCreateReportSummaryIndividual69.
        /// </summary>
        public const string ReportSummaryGeneral69 = "GetLoadSummaryGeneralA69";
        public const string ReportSummaryIndividual69 = "GetLoadSummaryIndividualA69";

        /// <summary>
        /// Set from the global configuration in the constructor. Within this class only
        /// getOrCreateReportVerificationResultGeneralDOF69B reads it, to point its CLS_MAESTRA at a
        /// database. The other builders create their collaborators without passing it, so changing
        /// this property after construction affects only that one method.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Copies the system connection string once. Strings are immutable, so a later change to
        /// the global setting is not seen by an existing instance unless ConnectionString is
        /// assigned again.
        /// </summary>
        public CLS_ReportsBAL() 
        {
            ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        #endregion

        #region ---- Articulo 69

        public int getOrCreateReportVerificationResultIndivisual69()
        {
            try
            {
                // _Result stays 0 unless Save runs or the looked-up report already carries a
                // positive Id, so callers can read 0 as "no Id available".
                int _Result = 0;
                CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = "GetLoadIndividualA69";
                // The name string is the only identity used for the lookup; it is what ties
                // repeated calls to the same catalogue entry.
                CLS_ReportInfo rp = r.GetReport(reportName);

                // A missing report and a report with a non-positive Id are treated the same way:
                // both are replaced by a new object, so nothing from an incomplete lookup result
                // is carried into the save.
                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                // Name, description, type and SQL are overwritten even when the report already
                // exists, so a second call refreshes them instead of keeping what was stored.
                rp.Name = reportName;
                rp.Description = "Reporte Resultados de Verificacion Individual A69";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                rp.SQLStatement = A69.GetListaRFCIndividual69();

                // The question list is rebuilt from scratch on each call and passed to Save
                // together with the report. The questions keep the order in which they are added.
                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo fieldVerificar = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo fieldOrigen = new CLS_ReportQuestionInfo();


                // @VERIFICAR is a numeric equality filter whose prompt offers 0 to verify and 1 to
                // only view. Obligatorio is not set, so the question keeps whatever
                // CLS_ReportQuestionInfo holds by default.
                fieldVerificar.FilterName = "@VERIFICAR";
                fieldVerificar.FilterPrompt = "Verificar(0) o Visualizar (1)";
                fieldVerificar.FieldType = "NUMERO";
                fieldVerificar.CompareOperator = "Igual a";
                Questions.Add(fieldVerificar);

                // @ORIGEN is a numeric equality filter whose prompt lists 0, 1 and 2 as the
                // data-origin codes.
                fieldOrigen.FilterName = "@ORIGEN";
                fieldOrigen.FilterPrompt = "Origen de datos(0,1,2)";
                fieldOrigen.FieldType = "NUMERO";
                fieldOrigen.CompareOperator = "Igual a";
                Questions.Add(fieldOrigen);

                // Save is reached only when ActualizarPorChk is true. On a freshly constructed
                // report that flag holds whatever CLS_ReportInfo sets by default; when it is false
                // nothing is written and the method can return 0.
                if (rp.ActualizarPorChk)
                {
                    _Result = r.Save(rp, Questions);
                }

                // A positive Id on the report takes precedence over Save's return value. Example:
                // an existing report with Id 42 returns 42 whatever Save returned; a new report
                // whose Id is still 0 after a Save that returned 15 returns 15.
                if (rp.Id > 0)
                {
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Only the message text moves into the new exception, behind the class-and-method
                // prefix, so the caller sees, for example,
                // "CLS_ReportsBAL.getOrCreateReportVerificationResultIndivisual69: " followed by
                // the original message.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultIndivisual69: " + Ex.Message);
            }
        }

        public int getOrCreateReportVerificationResultGeneral69()
        {
            try
            {
                int _Result = 0;
                CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = "GetLoadGeneralA69";
                // Looked up by the general key, so this report is a separate catalogue entry from
                // the individual one even though both carry the same questions.
                CLS_ReportInfo rp = r.GetReport(reportName);

                // A null result or a non-positive Id leads to a new CLS_ReportInfo whose fields
                // are all set below.
                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte Resultados de Verificacion General A69";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // The general list script replaces any SQL that was stored before.
                rp.SQLStatement = A69.GetListaRFCGeneral69();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo fieldVerificar = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo fieldOrigen = new CLS_ReportQuestionInfo();


                fieldVerificar.FilterName = "@VERIFICAR";
                fieldVerificar.FilterPrompt = "Verificar(0) o Visualizar (1)";
                fieldVerificar.FieldType = "NUMERO";
                fieldVerificar.CompareOperator = "Igual a";
                Questions.Add(fieldVerificar);

                fieldOrigen.FilterName = "@ORIGEN";
                fieldOrigen.FilterPrompt = "Origen de datos(0,1,2)";
                fieldOrigen.FieldType = "NUMERO";
                fieldOrigen.CompareOperator = "Igual a";
                Questions.Add(fieldOrigen);

                // Without ActualizarPorChk the questions built above are discarded and the
                // catalogue is not touched.
                if (rp.ActualizarPorChk)
                {
                    _Result = r.Save(rp, Questions);
                }

                // When the found report already has a positive Id, that Id is returned even if
                // Save returned something different.
                if (rp.Id > 0)
                {
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // The prefix names this method, so callers can tell which builder failed.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultGeneral69: " + Ex.Message);
            }
        }

        #endregion

        #region ---- Articulo 69 - B

        public int getOrCreateReportVerificationResultIndivisual69B()
        {
            try
            {
                int _Result = 0;
                CLS_Articulo69BDAL A69B = new CLS_Articulo69BDAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = "GetLoadIndividualA69B";
                // The lookup by name decides whether the existing definition is updated or a new
                // one is started.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte Resultados de Verificacion Individual A69B";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // The SQL comes from the 69B data layer, not from CLS_Articulo69DAL.
                rp.SQLStatement = A69B.GetListaRFCIndividual69B();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo fieldVerificar = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo fieldOrigen = new CLS_ReportQuestionInfo();


                // Prompt codes: 0 verifies and 1 only views; the field is compared with "Igual a".
                fieldVerificar.FilterName = "@VERIFICAR";
                fieldVerificar.FilterPrompt = "Verificar(0) o Visualizar (1)";
                fieldVerificar.FieldType = "NUMERO";
                fieldVerificar.CompareOperator = "Igual a";
                Questions.Add(fieldVerificar);

                fieldOrigen.FilterName = "@ORIGEN";
                fieldOrigen.FilterPrompt = "Origen de datos(0,1,2)";
                fieldOrigen.FieldType = "NUMERO";
                fieldOrigen.CompareOperator = "Igual a";
                Questions.Add(fieldOrigen);

                // Both the report fields and the questions are persisted only through this call.
                if (rp.ActualizarPorChk)
                {
                    _Result = r.Save(rp, Questions);
                }

                // Example: a report found with Id 9 returns 9; a new report that Save leaves at Id
                // 0 returns Save's value.
                if (rp.Id > 0)
                {
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultIndivisual69B: " + Ex.Message);
            }
        }

        /// <summary>
        /// General Article 69B counterpart of the builder above, keyed "GetLoadGeneralA69B", with
        /// SQL from CLS_Articulo69BDAL.GetListaRFCGeneral69B and the same two numeric filters.
        /// </summary>
        public int getOrCreateReportVerificationResultGeneral69B()
        {
            try
            {
                int _Result = 0;
                CLS_Articulo69BDAL A69B = new CLS_Articulo69BDAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = "GetLoadGeneralA69B";
                // A separate key from the individual 69B report, so each of the two gets its own
                // Id.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte Resultados de Verificacion General A69B";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // Reassigned on each call, so the stored statement follows the data layer whenever
                // a save happens.
                rp.SQLStatement = A69B.GetListaRFCGeneral69B();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo fieldVerificar = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo fieldOrigen = new CLS_ReportQuestionInfo();


                fieldVerificar.FilterName = "@VERIFICAR";
                fieldVerificar.FilterPrompt = "Verificar(0) o Visualizar (1)";
                fieldVerificar.FieldType = "NUMERO";
                fieldVerificar.CompareOperator = "Igual a";
                Questions.Add(fieldVerificar);

                // @ORIGEN takes 0, 1 or 2 according to its prompt; no Obligatorio value is
                // assigned.
                fieldOrigen.FilterName = "@ORIGEN";
                fieldOrigen.FilterPrompt = "Origen de datos(0,1,2)";
                fieldOrigen.FieldType = "NUMERO";
                fieldOrigen.CompareOperator = "Igual a";
                Questions.Add(fieldOrigen);

                // With the flag off, _Result stays 0 unless the lookup found a report with a
                // positive Id.
                if (rp.ActualizarPorChk)
                {
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Only the message is kept, behind this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultGeneral69B: " + Ex.Message);
            }
        }

        #endregion

        #region ---- Acuse

        /// <summary>
        /// Ensures the internal report "AcuseVerificacionArt69" exists and, when it is saved,
        /// attaches the Article 69 acknowledgement layout to it. Its SQL is a fixed single-row
        /// SELECT with one [Mensaje] column, and it has no filter questions. The Id returned is
        /// also the key under which the .rpt attachment is stored.
        /// </summary>
        public int getOrCreateReportAcuseVerificacionArt69()
        {
            try
            {
                int _Result = 0;
                CLS_MAESTRA _Maestra = new CLS_MAESTRA();
                // The statement reads no table; it only yields one row of descriptive text, so
                // running this report through its SQL shows just that message.
                string reportSQL = "Select 'Reporte interno para visualizar el último Acuse de proceso de verificación del Artículo 69 realizado' [Mensaje]";
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = "AcuseVerificacionArt69";
                // Looked up under the literal "AcuseVerificacionArt69"; no constant in this class
                // holds this key.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte para visualizar el último Acuse de proceso de verificación del Artículo 69 realizado.";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                rp.SQLStatement = reportSQL;

                // An empty list is deliberate: the report has no filters, and Save receives zero
                // questions.
                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();

                // First of two ActualizarPorChk checks; this one saves the report definition.
                if (rp.ActualizarPorChk)
                {
                    _Result = r.Save(rp, Questions);
                }

                // The Id is settled here, before the attachment step, because that step keys the
                // attachment on _Result.
                if (rp.Id > 0)
                {
                    _Result = rp.Id;
                }

                // The attachment is written only under the same flag and only after the Id check
                // above. Done earlier, the attachment could be keyed on Save's raw return value
                // instead of the report's Id.
                if (rp.ActualizarPorChk)
                {
                    // The layout bytes come from a resource compiled into this assembly, and each
                    // save overwrites the attachment's data with them.
                    byte[] _Data = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties.Resources.AcuseVerificacionArticulo69;
                    CLS_FileAttach AttachFile = new CLS_FileAttach();
                    // The attachment is found by the pair of program section "dbCONF_REPORTES" and
                    // the report Id resolved above.
                    CLS_FileAttachInfo EFile = AttachFile.GetFileAttach("dbCONF_REPORTES", _Result, false);

                    // As with reports, a missing attachment or one with a non-positive Id is
                    // replaced by a new object bound to the same section and report Id.
                    if (EFile == null || EFile.Id <= 0)
                    {
                        EFile = new CLS_FileAttachInfo();
                        EFile.ProgramSec = "dbCONF_REPORTES";
                        EFile.IdSec =  _Result;
                    }

                    // Section and Id are reassigned for a found record as well, so an existing
                    // attachment stays bound to this report.
                    EFile.ProgramSec = "dbCONF_REPORTES";
                    EFile.IdSec = _Result;
                    // Local time from DateTime.Now, refreshed on every save.
                    EFile.AttachDate = DateTime.Now;
                    // Fixes the .rpt file name under which the layout is stored.
                    EFile.FileName = "AcuseVerificacionArticulo69.rpt";
                    EFile.FileData = _Data;
                    // Runs after the report save. If this call throws, the report has already been
                    // saved, and the error surfaces with this method's prefix.
                    AttachFile.Save(EFile);
                }
                return _Result;
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportAcuseVerificacionArt69: " + Ex.Message);
            }
        }

        /// <summary>
        /// Article 69B version of the acknowledgement builder, keyed "AcuseVerificacionArt69B". It
        /// has the same single-row message SQL, an empty question list, and a two-step save: the
        /// report first, then the AcuseVerificacionArticulo69B resource as an attachment keyed by
        /// the report's Id.
        /// </summary>
        public int getOrCreateReportAcuseVerificacionArt69B()
        {
            try
            {
                int _Result = 0;
                CLS_MAESTRA _Maestra = new CLS_MAESTRA();
                // Fixed message query with one [Mensaje] column; the text names Article 69B.
                string reportSQL = "Select 'Reporte interno para visualizar el último Acuse de proceso de verificación del Artículo 69B realizado' [Mensaje]";
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = "AcuseVerificacionArt69B";
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte para visualizar el último Acuse de proceso de verificación del Artículo 69B realizado.";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                rp.SQLStatement = reportSQL;

                // No questions are attached, so Save receives an empty list.
                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();

                if (rp.ActualizarPorChk)
                {
                    _Result = r.Save(rp, Questions);
                }

                // Resolving the Id before the attachment block matters, because IdSec below is
                // copied from _Result.
                if (rp.Id > 0)
                {
                    _Result = rp.Id;
                }

                // Repeats the flag check, so the layout is attached only in the same runs that
                // save the report.
                if (rp.ActualizarPorChk)
                {
                    // The embedded Article 69B layout; it differs from the 69 builder only in the
                    // resource and the file name.
                    byte[] _Data = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties.Resources.AcuseVerificacionArticulo69B;
                    CLS_FileAttach AttachFile = new CLS_FileAttach();
                    // Attachment lookup by section "dbCONF_REPORTES" and this report's Id.
                    CLS_FileAttachInfo EFile = AttachFile.GetFileAttach("dbCONF_REPORTES", _Result, false);

                    if (EFile == null || EFile.Id <= 0)
                    {
                        EFile = new CLS_FileAttachInfo();
                        EFile.ProgramSec = "dbCONF_REPORTES";
                        EFile.IdSec = _Result;
                    }

                    // Reassigned even for an existing attachment, so it stays tied to this report.
                    EFile.ProgramSec = "dbCONF_REPORTES";
                    EFile.IdSec = _Result;
                    EFile.AttachDate = DateTime.Now;
                    EFile.FileName = "AcuseVerificacionArticulo69B.rpt";
                    EFile.FileData = _Data;
                    // Stores the layout with the current timestamp and the name
                    // "AcuseVerificacionArticulo69B.rpt".
                    AttachFile.Save(EFile);
                }
                return _Result;
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportAcuseVerificacionArt69B: " + Ex.Message);
            }
        }

        #endregion

        #region --- Busca reporte

        /// <summary>
        /// Returns the path produced by CLS_ReportBAL.GetRPTFilePath for the report stored under
        /// ReportName, with the application's startup folder as the base path. Unlike the builders,
        /// it checks the lookup only for null, so a report returned with an Id of 0 or less is
        /// passed on with that Id. A missing report raises "No se ha encontrado el reporte.", which
        /// the catch turns into "CLS_ReportsBAL.LookForReportRPT: No se ha encontrado el reporte.".
        /// </summary>
        public string LookForReportRPT(string ReportName)
        {
            try
            {
                // Application.StartupPath is the folder of the running Windows Forms executable;
                // it is the base folder given to GetRPTFilePath.
                string _RptResult = Application.StartupPath;
                string _Result = string.Empty;
                CLS_ReportInfo rp = null;
                CLS_ReportBAL r = new CLS_ReportBAL();

                // The lookup uses the caller's name exactly as passed; the constants at the top of
                // the class are the names the builders register.
                rp = r.GetReport(ReportName);

                if (rp == null)
                {
                    throw new Exception("No se ha encontrado el reporte.");
                }

                // GetRPTFilePath receives the catalogue Id, not the name.
                return r.GetRPTFilePath(_RptResult, rp.Id);
            }
            catch (Exception Ex)
            {
                // This wrap also applies to the not-found exception thrown above, so that message
                // ends up with this method's prefix.
                throw new Exception("CLS_ReportsBAL.LookForReportRPT: " + Ex.Message);
            }
        }

        #endregion

        #region ---------- Facturas por RFC AuditaNET

        public int GetOrCreateReporteFacturasAuditaNET()
        {
            try
            {
                CLS_SatelliteBAL satelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo satelliteInfo = new CLS_SatelliteInfo();
                // The object created on the line above is replaced by this lookup's result; only
                // whether it is null is used.
                satelliteInfo = satelliteBAL.GetSatellite("AuditaNET");
                int _Result = 0;

                // Everything that touches the catalogue sits inside this check. Example: with no
                // AuditaNET satellite, _Result stays 0 and neither GetReport nor Save is called.
                if (satelliteInfo != null)
                {
                    // Declara clases DAL - BAL
                    CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                    CLS_ReportBAL _RBAL = new CLS_ReportBAL();
                    // Crea o recupera reporte 
                    string reportName = ReportNameFact_AuditaNET;
                    // Looked up by the public constant, so other code can find the same report by
                    // name.
                    CLS_ReportInfo _RInfo = _RBAL.GetReport(reportName);

                    // A null result or a non-positive Id starts a new definition.
                    if (_RInfo == null || _RInfo.Id <= 0)
                    {
                        _RInfo = new CLS_ReportInfo();
                    }

                    _RInfo.Name = reportName;
                    _RInfo.Description = "Reporte Facturas relacionas a RFC en listas Negras AuditaNET";
                    _RInfo.ReportType = CLS_ReportInfo.eReportType.SC_SQL;


                    // The same ComprobantesDAL method serves both modules; the InvoicesModule
                    // argument selects the AuditaNET variant.
                    _RInfo.SQLStatement = new ComprobantesDAL().GetFacturasGuardataAndAuditaNET(InvoicesModule.AuditaNET);

                    // Agrega preguntas
                    List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQP_RFC = new CLS_ReportQuestionInfo();
                    CLS_ReportQuestionInfo ReportQP_RO = new CLS_ReportQuestionInfo();

                    // @RFC is a required text filter compared with "Igual a"; its prompt asks for
                    // a supplier or customer RFC.
                    ReportQP_RFC.FilterName = "@RFC";
                    ReportQP_RFC.FilterPrompt = "RFC de proveedor o cliente";
                    ReportQP_RFC.FieldType = "TEXTO";
                    ReportQP_RFC.CompareOperator = "Igual a";
                    ReportQP_RFC.Obligatorio = true;
                    Questions.Add(ReportQP_RFC);

                    // @Origen is also required and textual; its prompt names Proveedores and
                    // Clientes as values, unlike the numeric 0/1/2 origin codes of the
                    // verification reports.
                    ReportQP_RO.FilterName = "@Origen";
                    ReportQP_RO.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                    ReportQP_RO.FieldType = "TEXTO";
                    ReportQP_RO.CompareOperator = "Igual a";
                    ReportQP_RO.Obligatorio = true;
                    Questions.Add(ReportQP_RO);

                    // Guarda reporte
                    if (_RInfo.ActualizarPorChk)
                    {
                        // Save's return becomes the result only until the Id check that follows.
                        _Result = _RBAL.Save(_RInfo, Questions);
                    }

                    // Recupera ID si existe
                    if (_RInfo.Id > 0)
                    {
                        // A positive Id on the definition overrides Save's return.
                        _Result = _RInfo.Id;
                    }
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Carries only the message, prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.GetOrCreateReporteFacturasAuditaNET: " + Ex.Message);
            }
        }

        #endregion

        #region --------- Pagos por RFC AuditaNET 

        /// <summary>
        /// AuditaNET payments counterpart of the invoice builder, keyed by ReportNamePag_AuditaNET.
        /// It has the same satellite gate on "AuditaNET" and the same two required text questions.
        /// The SQL comes from ComprobantesDAL.GetPagosGuardataAndAuditaNET for
        /// InvoicesModule.AuditaNET.
        /// </summary>
        public int GetOrCreateReportePagosAuditaNET()
        {
            try
            {
                CLS_SatelliteBAL satelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo satelliteInfo = new CLS_SatelliteInfo();
                // A null result here makes the method return 0 without reading or writing the
                // catalogue.
                satelliteInfo = satelliteBAL.GetSatellite("AuditaNET");
                int _Result = 0;

                if (satelliteInfo != null)
                {
                    // Declara clases DAL - BAL
                    CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                    CLS_ReportBAL _RBAL = new CLS_ReportBAL();
                    // Crea o recupera reporte 
                    string reportName = ReportNamePag_AuditaNET;
                    // Separate catalogue key from the invoice report, so the two keep separate
                    // Ids.
                    CLS_ReportInfo _RInfo = _RBAL.GetReport(reportName);

                    if (_RInfo == null || _RInfo.Id <= 0)
                    {
                        _RInfo = new CLS_ReportInfo();
                    }

                    _RInfo.Name = reportName;
                    _RInfo.Description = "Reporte pagos relacionas a RFC en listas Negras AuditaNET";
                    _RInfo.ReportType = CLS_ReportInfo.eReportType.SC_SQL;


                    // The payments script for AuditaNET; the questions below are the same as in
                    // the invoice report.
                    _RInfo.SQLStatement = new ComprobantesDAL().GetPagosGuardataAndAuditaNET(InvoicesModule.AuditaNET);

                    // Agrega preguntas
                    List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQP_RFC = new CLS_ReportQuestionInfo();
                    CLS_ReportQuestionInfo ReportQP_RO = new CLS_ReportQuestionInfo();

                    // Required text filter for the counterparty RFC.
                    ReportQP_RFC.FilterName = "@RFC";
                    ReportQP_RFC.FilterPrompt = "RFC de proveedor o cliente";
                    ReportQP_RFC.FieldType = "TEXTO";
                    ReportQP_RFC.CompareOperator = "Igual a";
                    ReportQP_RFC.Obligatorio = true;
                    Questions.Add(ReportQP_RFC);

                    // Required text filter; its prompt names Proveedores and Clientes.
                    ReportQP_RO.FilterName = "@Origen";
                    ReportQP_RO.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                    ReportQP_RO.FieldType = "TEXTO";
                    ReportQP_RO.CompareOperator = "Igual a";
                    ReportQP_RO.Obligatorio = true;
                    Questions.Add(ReportQP_RO);

                    // Guarda reporte
                    if (_RInfo.ActualizarPorChk)
                    {
                        // Runs only under ActualizarPorChk; otherwise the questions are not
                        // persisted.
                        _Result = _RBAL.Save(_RInfo, Questions);
                    }

                    // Recupera ID si existe
                    if (_RInfo.Id > 0)
                    {
                        // Example: a stored report with Id 31 returns 31; with no satellite the
                        // method never gets here and returns 0.
                        _Result = _RInfo.Id;
                    }
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // The message is prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportePagosAuditaNET: " + Ex.Message);
            }
        }

        #endregion

        #region ---------- Facturas por RFC Guardata

        /// <summary>
        /// Guardata invoice report keyed by ReportNameFact_Guardata. It mirrors the AuditaNET
        /// invoice builder, but the gate is the "Guardata" satellite and the SQL is requested for
        /// InvoicesModule.Guardata.
        /// </summary>
        public int GetOrCreateReporteFacturasGuardata()
        {
            try
            {
                CLS_SatelliteBAL satelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo satelliteInfo = new CLS_SatelliteInfo();
                // Only when this lookup returns non-null is the catalogue consulted; otherwise the
                // method returns 0.
                satelliteInfo = satelliteBAL.GetSatellite("Guardata");
                int _Result = 0;

                if (satelliteInfo != null)
                {
                    // Declara clases DAL - BAL
                    CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                    CLS_ReportBAL _RBAL = new CLS_ReportBAL();
                    // Crea o recupera reporte 
                    string reportName = ReportNameFact_Guardata;
                    // Lookup under the Guardata invoice key.
                    CLS_ReportInfo _RInfo = _RBAL.GetReport(reportName);

                    if (_RInfo == null || _RInfo.Id <= 0)
                    {
                        _RInfo = new CLS_ReportInfo();
                    }

                    _RInfo.Name = reportName;
                    _RInfo.Description = "Reporte Facturas relacionas a RFC en listas Negras Guardata";
                    _RInfo.ReportType = CLS_ReportInfo.eReportType.SC_SQL;


                    // Same data-layer method as the AuditaNET invoice report, with the Guardata
                    // module selected.
                    _RInfo.SQLStatement = new ComprobantesDAL().GetFacturasGuardataAndAuditaNET(InvoicesModule.Guardata);

                    // Agrega preguntas
                    List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQP_RFC = new CLS_ReportQuestionInfo();
                    CLS_ReportQuestionInfo ReportQP_RO = new CLS_ReportQuestionInfo();

                    // Same required @RFC text filter as the other invoice and payment reports.
                    ReportQP_RFC.FilterName = "@RFC";
                    ReportQP_RFC.FilterPrompt = "RFC de proveedor o cliente";
                    ReportQP_RFC.FieldType = "TEXTO";
                    ReportQP_RFC.CompareOperator = "Igual a";
                    ReportQP_RFC.Obligatorio = true;
                    Questions.Add(ReportQP_RFC);

                    // Required @Origen text filter; the values in its prompt are Proveedores and
                    // Clientes.
                    ReportQP_RO.FilterName = "@Origen";
                    ReportQP_RO.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                    ReportQP_RO.FieldType = "TEXTO";
                    ReportQP_RO.CompareOperator = "Igual a";
                    ReportQP_RO.Obligatorio = true;
                    Questions.Add(ReportQP_RO);

                    // Guarda reporte
                    if (_RInfo.ActualizarPorChk)
                    {
                        // Save is reached only with ActualizarPorChk set on the definition.
                        _Result = _RBAL.Save(_RInfo, Questions);
                    }

                    // Recupera ID si existe
                    if (_RInfo.Id > 0)
                    {
                        // A positive stored Id wins over Save's return.
                        _Result = _RInfo.Id;
                    }
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Only the message crosses into the new exception.
                throw new Exception("CLS_ReportsBAL.GetOrCreateReporteFacturasGuardata: " + Ex.Message);
            }
        }

        #endregion

        #region --------- Pagos por RFC Guardata 

        /// <summary>
        /// Guardata payments report keyed by ReportNamePag_Guardata. It is gated on the "Guardata"
        /// satellite, takes its SQL from GetPagosGuardataAndAuditaNET for InvoicesModule.Guardata,
        /// and asks the same two required text questions.
        /// </summary>
        public int GetOrCreateReportePagosGuardata()
        {
            try
            {
                CLS_SatelliteBAL satelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo satelliteInfo = new CLS_SatelliteInfo();
                // With no Guardata satellite, _Result stays 0 and is returned as is.
                satelliteInfo = satelliteBAL.GetSatellite("Guardata");
                int _Result = 0;

                if (satelliteInfo != null)
                {
                    // Declara clases DAL - BAL
                    CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                    CLS_ReportBAL _RBAL = new CLS_ReportBAL();
                    // Crea o recupera reporte 
                    string reportName = ReportNamePag_Guardata;
                    // Lookup under the Guardata payments key.
                    CLS_ReportInfo _RInfo = _RBAL.GetReport(reportName);

                    if (_RInfo == null || _RInfo.Id <= 0)
                    {
                        _RInfo = new CLS_ReportInfo();
                    }

                    _RInfo.Name = reportName;
                    _RInfo.Description = "Reporte pagos relacionas a RFC en listas Negras Guardata";
                    _RInfo.ReportType = CLS_ReportInfo.eReportType.SC_SQL;


                    // Payments script for the Guardata module.
                    _RInfo.SQLStatement = new ComprobantesDAL().GetPagosGuardataAndAuditaNET(InvoicesModule.Guardata);

                    // Agrega preguntas
                    List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQP_RFC = new CLS_ReportQuestionInfo();
                    CLS_ReportQuestionInfo ReportQP_RO = new CLS_ReportQuestionInfo();

                    ReportQP_RFC.FilterName = "@RFC";
                    ReportQP_RFC.FilterPrompt = "RFC de proveedor o cliente";
                    ReportQP_RFC.FieldType = "TEXTO";
                    ReportQP_RFC.CompareOperator = "Igual a";
                    ReportQP_RFC.Obligatorio = true;
                    Questions.Add(ReportQP_RFC);

                    ReportQP_RO.FilterName = "@Origen";
                    ReportQP_RO.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                    ReportQP_RO.FieldType = "TEXTO";
                    ReportQP_RO.CompareOperator = "Igual a";
                    ReportQP_RO.Obligatorio = true;
                    Questions.Add(ReportQP_RO);

                    // Guarda reporte
                    if (_RInfo.ActualizarPorChk)
                    {
                        // Persists the report and its two questions only when the flag is set.
                        _Result = _RBAL.Save(_RInfo, Questions);
                    }

                    // Recupera ID si existe
                    if (_RInfo.Id > 0)
                    {
                        // Prefers the existing Id; otherwise the result is Save's return, or 0.
                        _Result = _RInfo.Id;
                    }
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Adds this method's name to the message.
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportePagosGuardata: " + Ex.Message);
            }
        }

        #endregion

        #region ---- Detalles Pago Guardata

        /// <summary>
        /// Gets or creates the Guardata payment details report. It reads and saves the
        /// catalogue entry named by ReportNameDetPag_Guardata, separate from the Guardata payments
        /// report.
        /// </summary>
        public int GetOrCreateReporteDetallesPagosGuardata()
        {
            // The satellite gate, the questions and the SQL call,
            // GetPagosGuardataAndAuditaNET(InvoicesModule.Guardata), are the same as in
            // GetOrCreateReportePagosGuardata; only the catalogue key and the returned Id differ.
            try
            {
                CLS_SatelliteBAL satelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo satelliteInfo = new CLS_SatelliteInfo();
                // The Guardata satellite lookup decides whether anything below runs.
                satelliteInfo = satelliteBAL.GetSatellite("Guardata");
                int _Result = 0;

                if (satelliteInfo != null)
                {
                    // Declara clases DAL - BAL
                    CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                    CLS_ReportBAL _RBAL = new CLS_ReportBAL();
                    // Crea o recupera reporte 
                    string reportName = ReportNameDetPag_Guardata;
                    // Looked up under ReportNameDetPag_Guardata.
                    CLS_ReportInfo _RInfo = _RBAL.GetReport(reportName);

                    if (_RInfo == null || _RInfo.Id <= 0)
                    {
                        _RInfo = new CLS_ReportInfo();
                    }

                    _RInfo.Name = reportName;
                    _RInfo.Description = "Reporte pagos relacionas a RFC en listas Negras Guardata";
                    _RInfo.ReportType = CLS_ReportInfo.eReportType.SC_SQL;


                    // The same call with the same argument as the Guardata payments builder
                    // supplies this report's statement.
                    _RInfo.SQLStatement = new ComprobantesDAL().GetPagosGuardataAndAuditaNET(InvoicesModule.Guardata);

                    // Agrega preguntas
                    List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQP_RFC = new CLS_ReportQuestionInfo();
                    CLS_ReportQuestionInfo ReportQP_RO = new CLS_ReportQuestionInfo();

                    // Required text filter for the counterparty RFC.
                    ReportQP_RFC.FilterName = "@RFC";
                    ReportQP_RFC.FilterPrompt = "RFC de proveedor o cliente";
                    ReportQP_RFC.FieldType = "TEXTO";
                    ReportQP_RFC.CompareOperator = "Igual a";
                    ReportQP_RFC.Obligatorio = true;
                    Questions.Add(ReportQP_RFC);

                    // Required @Origen text filter.
                    ReportQP_RO.FilterName = "@Origen";
                    ReportQP_RO.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                    ReportQP_RO.FieldType = "TEXTO";
                    ReportQP_RO.CompareOperator = "Igual a";
                    ReportQP_RO.Obligatorio = true;
                    Questions.Add(ReportQP_RO);

                    // Guarda reporte
                    if (_RInfo.ActualizarPorChk)
                    {
                        // Save happens only under ActualizarPorChk.
                        _Result = _RBAL.Save(_RInfo, Questions);
                    }

                    // Recupera ID si existe
                    if (_RInfo.Id > 0)
                    {
                        // A positive existing Id overrides Save's return value.
                        _Result = _RInfo.Id;
                    }
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.GetOrCreateReporteDetallesPagosGuardata: " + Ex.Message);
            }
        }

        #endregion

        #region --- Detalles Pago AuditaNET 

        /// <summary>
        /// Gets or creates the AuditaNET payment details report. It uses the
        /// ReportNameDetPag_AuditaNET name, a catalogue entry separate from the AuditaNET
        /// payments report.
        /// </summary>
        public int GetOrCreateReporteDetallesPagosAuditaNET()
        {
            // Like its Guardata counterpart, this method reuses the payments pipeline in full. It
            // checks the "AuditaNET" satellite and takes its SQL from
            // GetPagosGuardataAndAuditaNET(InvoicesModule.AuditaNET), the call used by
            // GetOrCreateReportePagosAuditaNET.
            try
            {
                CLS_SatelliteBAL satelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo satelliteInfo = new CLS_SatelliteInfo();
                // A null satellite result leads straight to a return of 0.
                satelliteInfo = satelliteBAL.GetSatellite("AuditaNET");
                int _Result = 0;

                if (satelliteInfo != null)
                {
                    // Declara clases DAL - BAL
                    CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                    CLS_ReportBAL _RBAL = new CLS_ReportBAL();
                    // Crea o recupera reporte 
                    string reportName = ReportNameDetPag_AuditaNET;
                    // Looked up under ReportNameDetPag_AuditaNET.
                    CLS_ReportInfo _RInfo = _RBAL.GetReport(reportName);

                    if (_RInfo == null || _RInfo.Id <= 0)
                    {
                        _RInfo = new CLS_ReportInfo();
                    }

                    _RInfo.Name = reportName;
                    _RInfo.Description = "Reporte pagos relacionas a RFC en listas Negras AuditaNET";
                    _RInfo.ReportType = CLS_ReportInfo.eReportType.SC_SQL;


                    // Same payments script source as the AuditaNET payments report.
                    _RInfo.SQLStatement = new ComprobantesDAL().GetPagosGuardataAndAuditaNET(InvoicesModule.AuditaNET);

                    // Agrega preguntas
                    List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                    CLS_ReportQuestionInfo ReportQP_RFC = new CLS_ReportQuestionInfo();
                    CLS_ReportQuestionInfo ReportQP_RO = new CLS_ReportQuestionInfo();

                    // Required counterparty RFC filter.
                    ReportQP_RFC.FilterName = "@RFC";
                    ReportQP_RFC.FilterPrompt = "RFC de proveedor o cliente";
                    ReportQP_RFC.FieldType = "TEXTO";
                    ReportQP_RFC.CompareOperator = "Igual a";
                    ReportQP_RFC.Obligatorio = true;
                    Questions.Add(ReportQP_RFC);

                    // Required @Origen text filter.
                    ReportQP_RO.FilterName = "@Origen";
                    ReportQP_RO.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                    ReportQP_RO.FieldType = "TEXTO";
                    ReportQP_RO.CompareOperator = "Igual a";
                    ReportQP_RO.Obligatorio = true;
                    Questions.Add(ReportQP_RO);

                    // Guarda reporte
                    if (_RInfo.ActualizarPorChk)
                    {
                        // Persisted only with ActualizarPorChk set.
                        _Result = _RBAL.Save(_RInfo, Questions);
                    }

                    // Recupera ID si existe
                    if (_RInfo.Id > 0)
                    {
                        // A stored Id takes precedence over Save's return.
                        _Result = _RInfo.Id;
                    }
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.GetOrCreateReporteDetallesPagosAuditaNET: " + Ex.Message);
            }
        }

        #endregion

        #region ----- Concentrado pro division articulo 69 ------

        public int GetOrCreateReportConcentradoXDivisionArticulo69()
        {
            try
            {
                CLS_SatelliteBAL satelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo satelliteInfo = new CLS_SatelliteInfo();
                int _Result = 0;

                // Declara clases DAL - BAL
                CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                CLS_ReportBAL _RBAL = new CLS_ReportBAL();
                // Crea o recupera reporte 
                string reportName = "GetConcentradoArticulo69";
                // Lookup under a literal key; no constant exposes it.
                CLS_ReportInfo _RInfo = _RBAL.GetReport(reportName);

                // A null result or a non-positive Id starts a new definition.
                if (_RInfo == null || _RInfo.Id <= 0)
                {
                    _RInfo = new CLS_ReportInfo();
                }

                _RInfo.Name = reportName;
                _RInfo.Description = "Reporte para obtener RFCs que se encuentran en el articulo 69, por division.";
                _RInfo.ReportType = CLS_ReportInfo.eReportType.SC_SQL;


                // The per-division script from the Article 69 data layer.
                _RInfo.SQLStatement = A69.GetConcentradoXDivisionA69();

                // Agrega preguntas
                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo ReportQP_VTF = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_MODULE = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_ORIGIN = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_DIVISION = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_DIVISIONORIGEN = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo EMPRESA1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Details = new CLS_ReportQuestionInfo();

                // Numeric switch whose prompt reads 0 for no and 1 for yes on including totals of
                // current and cancelled invoices.
                ReportQP_VTF.FilterName = "@VerTotalFacturas";
                ReportQP_VTF.FilterPrompt = "Totales de facturas vigentes y canceladas(0 - No, 1 -Si).";
                ReportQP_VTF.FieldType = "NUMERO";
                ReportQP_VTF.CompareOperator = "Igual a";
                ReportQP_VTF.Obligatorio = true;
                Questions.Add(ReportQP_VTF);

                // Module selector: 0 Guardata, 1 AuditaNET, 2 both, according to the prompt.
                ReportQP_MODULE.FilterName = "@Modulo";
                ReportQP_MODULE.FilterPrompt = "Modulos (0 - Guardata, 1 - AuditaNET, 2 - Ambos)";
                ReportQP_MODULE.FieldType = "NUMERO";
                ReportQP_MODULE.CompareOperator = "Igual a";
                ReportQP_MODULE.Obligatorio = true;
                Questions.Add(ReportQP_MODULE);

                // Here @ORIGEN is required and its prompt defines 0 as all, 1 as suppliers and 2
                // as customers. The verification reports attach an @ORIGEN question without
                // setting Obligatorio.
                ReportQP_ORIGIN.FilterName = "@ORIGEN";
                ReportQP_ORIGIN.FilterPrompt = "Origen de datos(0 - Todos, 1 - Proveedores,2 - Clientes)";
                ReportQP_ORIGIN.FieldType = "NUMERO";
                ReportQP_ORIGIN.CompareOperator = "Igual a";
                ReportQP_ORIGIN.Obligatorio = true;
                Questions.Add(ReportQP_ORIGIN);

                // Required text filter for the division.
                ReportQP_DIVISION.FilterName = "@Division";
                ReportQP_DIVISION.FilterPrompt = "Division ala que pertenece.";
                ReportQP_DIVISION.FieldType = "TEXTO";
                ReportQP_DIVISION.CompareOperator = "Igual a";
                ReportQP_DIVISION.Obligatorio = true;
                Questions.Add(ReportQP_DIVISION);

                // Required text filter for the originating division.
                ReportQP_DIVISIONORIGEN.FilterName = "@DivisionOrigen";
                ReportQP_DIVISIONORIGEN.FilterPrompt = "Division Origen.";
                ReportQP_DIVISIONORIGEN.FieldType = "TEXTO";
                ReportQP_DIVISIONORIGEN.CompareOperator = "Igual a";
                ReportQP_DIVISIONORIGEN.Obligatorio = true;
                Questions.Add(ReportQP_DIVISIONORIGEN);

                // Required company-name text filter.
                EMPRESA1.FilterName = "@Empresa";
                EMPRESA1.FilterPrompt = "Nombre de le empresa.";
                EMPRESA1.FieldType = "TEXTO";
                EMPRESA1.CompareOperator = "Igual a";
                EMPRESA1.Obligatorio = true;
                Questions.Add(EMPRESA1);

                // Numeric 0/1 switch for including details.
                Details.FilterName = "@Detalles";
                Details.FilterPrompt = "Reporte con detalles(0 - No, 1 -Si).";
                Details.FieldType = "NUMERO";
                Details.CompareOperator = "Igual a";
                Details.Obligatorio = true;
                Questions.Add(Details);

                // Guarda reporte
                if (_RInfo.ActualizarPorChk)
                {
                    // Saves all seven questions with the definition, and only when the flag is
                    // set.
                    _Result = _RBAL.Save(_RInfo, Questions);
                }

                // Recupera ID si existe
                if (_RInfo.Id > 0)
                {
                    // Returns the stored Id when it is positive.
                    _Result = _RInfo.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69: " + Ex.Message);
            }
        }

        #endregion

        #region ------ Concentrado pro division articulo 69B

        /// <summary>
        /// Article 69B version of the per-division summary, keyed "GetConcentradoArticulo69B". It
        /// attaches the same seven required questions in the same order as the Article 69 version;
        /// only the name, the description and the SQL source differ.
        /// </summary>
        public int GetOrCreateReportConcentradoXDivisionArticulo69B()
        {
            try
            {
                CLS_SatelliteBAL satelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo satelliteInfo = new CLS_SatelliteInfo();
                int _Result = 0;

                // Declara clases DAL - BAL
                CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                CLS_ReportBAL _RBAL = new CLS_ReportBAL();
                // Crea o recupera reporte 
                string reportName = "GetConcentradoArticulo69B";
                // Literal key, separate from the Article 69 summary.
                CLS_ReportInfo _RInfo = _RBAL.GetReport(reportName);

                if (_RInfo == null || _RInfo.Id <= 0)
                {
                    _RInfo = new CLS_ReportInfo();
                }

                _RInfo.Name = reportName;
                _RInfo.Description = "Reporte para obtener RFCs que se encuentran en el articulo 69B, por division.";
                _RInfo.ReportType = CLS_ReportInfo.eReportType.SC_SQL;


                // The SQL comes from a CLS_Articulo69BDAL created inline, not from the
                // CLS_Articulo69DAL declared above.
                _RInfo.SQLStatement = new CLS_Articulo69BDAL().GetConcentradoXDivisionA69B();

                // Agrega preguntas
                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo ReportQP_VTF = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_MODULE = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_ORIGIN = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_DIVISION = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_DIVISIONORIGEN = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo EMPRESA2 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Details = new CLS_ReportQuestionInfo();

                // Same 0/1 invoice-totals switch as in the Article 69 summary.
                ReportQP_VTF.FilterName = "@VerTotalFacturas";
                ReportQP_VTF.FilterPrompt = "Totales de facturas vigentes y canceladas(0 - No, 1 -Si).";
                ReportQP_VTF.FieldType = "NUMERO";
                ReportQP_VTF.CompareOperator = "Igual a";
                ReportQP_VTF.Obligatorio = true;
                Questions.Add(ReportQP_VTF);

                // Module codes 0, 1 and 2, as in the Article 69 summary.
                ReportQP_MODULE.FilterName = "@Modulo";
                ReportQP_MODULE.FilterPrompt = "Modulos (0 - Guardata, 1 - AuditaNET, 2 - Ambos)";
                ReportQP_MODULE.FieldType = "NUMERO";
                ReportQP_MODULE.CompareOperator = "Igual a";
                ReportQP_MODULE.Obligatorio = true;
                Questions.Add(ReportQP_MODULE);

                // Required origin code: 0 all, 1 suppliers, 2 customers.
                ReportQP_ORIGIN.FilterName = "@ORIGEN";
                ReportQP_ORIGIN.FilterPrompt = "Origen de datos(0 - Todos, 1 - Proveedores,2 - Clientes)";
                ReportQP_ORIGIN.FieldType = "NUMERO";
                ReportQP_ORIGIN.CompareOperator = "Igual a";
                ReportQP_ORIGIN.Obligatorio = true;
                Questions.Add(ReportQP_ORIGIN);

                ReportQP_DIVISION.FilterName = "@Division";
                ReportQP_DIVISION.FilterPrompt = "Division ala que pertenece.";
                ReportQP_DIVISION.FieldType = "TEXTO";
                ReportQP_DIVISION.CompareOperator = "Igual a";
                ReportQP_DIVISION.Obligatorio = true;
                Questions.Add(ReportQP_DIVISION);

                ReportQP_DIVISIONORIGEN.FilterName = "@DivisionOrigen";
                ReportQP_DIVISIONORIGEN.FilterPrompt = "Division Origen.";
                ReportQP_DIVISIONORIGEN.FieldType = "TEXTO";
                ReportQP_DIVISIONORIGEN.CompareOperator = "Igual a";
                ReportQP_DIVISIONORIGEN.Obligatorio = true;
                Questions.Add(ReportQP_DIVISIONORIGEN);

                // Required company-name text filter.
                EMPRESA2.FilterName = "@Empresa";
                EMPRESA2.FilterPrompt = "Nombre de le empresa.";
                EMPRESA2.FieldType = "TEXTO";
                EMPRESA2.CompareOperator = "Igual a";
                EMPRESA2.Obligatorio = true;
                Questions.Add(EMPRESA2);

                // Numeric 0/1 details switch.
                Details.FilterName = "@Detalles";
                Details.FilterPrompt = "Reporte con detalles(0 - No, 1 -Si).";
                Details.FieldType = "NUMERO";
                Details.CompareOperator = "Igual a";
                Details.Obligatorio = true;
                Questions.Add(Details);

                // Guarda reporte
                if (_RInfo.ActualizarPorChk)
                {
                    // Saved only under ActualizarPorChk.
                    _Result = _RBAL.Save(_RInfo, Questions);
                }

                // Recupera ID si existe
                if (_RInfo.Id > 0)
                {
                    // A positive Id overrides Save's return.
                    _Result = _RInfo.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69B: " + Ex.Message);
            }
        }

        #endregion

        #region ---- DOF - Articulo 69 - B - DOS 2022 - NEW

        public int getOrCreateReportVerificationResultGeneralDOF69B()
        {
            try
            {
                CLS_MAESTRA _Maestra = new CLS_MAESTRA();
                // The table-name lookups below run against this connection string, which the
                // constructor filled from the global configuration.
                _Maestra.ConnectionString = ConnectionString;

                int _Result = 0;
                CLS_RFCDOF69BDAL _RFC = new CLS_RFCDOF69BDAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = "GetLoadGeneralDOFA69B";
                // reportSQL holds the embedded template text; the emptiness test further down
                // decides between the template path and the data-layer fallback.
                string reportSQL = Properties.Resources.usp_RPT_REPORTE_GETLOADGENERALDOFA69B.ToString();
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte Resultados de Verificacion General DOF A69B";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;

                // null and "" both lead to the fallback; any other text goes through placeholder
                // substitution.
                if (!string.IsNullOrEmpty(reportSQL))
                {
                    // The four table names are resolved from the logical names RFCDOF69B, eClient,
                    // eSupplier and Digitalizador_Articulo69. These lookups happen only on the
                    // template path.
                    string HEADER_TABLE_TABLA_RFCDOF69B = _Maestra.GetHeaderTableName("RFCDOF69B");
                    string HEADER_TABLE_ECLIENT = _Maestra.GetHeaderTableName("eClient");
                    string HEADER_TABLE_PROVEEDOR = _Maestra.GetHeaderTableName("eSupplier");
                    string HEADER_TABLE_DIGARTICULO69 = _Maestra.GetHeaderTableName("Digitalizador_Articulo69");

                    // string.Replace is ordinal and case-sensitive and replaces every occurrence,
                    // including one inside a longer token that starts with @ECLIENT. Example: a
                    // fragment "FROM @PROVEEDOR" becomes "FROM " followed by whatever
                    // GetHeaderTableName("eSupplier") returned. The substitution is done once
                    // here, so the saved SQL holds concrete table names.
                    reportSQL = reportSQL.Replace("@ECLIENT", HEADER_TABLE_ECLIENT);
                    reportSQL = reportSQL.Replace("@PROVEEDOR", HEADER_TABLE_PROVEEDOR);
                    reportSQL = reportSQL.Replace("@RFCDOF69B", HEADER_TABLE_TABLA_RFCDOF69B);
                    reportSQL = reportSQL.Replace("@DIGARTICULO69", HEADER_TABLE_DIGARTICULO69);

                    // Only the substituted text is stored; the template itself is not saved.
                    rp.SQLStatement = reportSQL;
                }
                else
                {
                    // Fallback used when the template text is empty; no substitution is applied to
                    // this statement.
                    rp.SQLStatement = _RFC.GetListaRFCDOFGeneral69B();
                }


                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo fieldVerificar = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo fieldOrigen = new CLS_ReportQuestionInfo();


                // Same optional numeric verify/view switch as the Article 69 reports.
                fieldVerificar.FilterName = "@VERIFICAR";
                fieldVerificar.FilterPrompt = "Verificar(0) o Visualizar (1)";
                fieldVerificar.FieldType = "NUMERO";
                fieldVerificar.CompareOperator = "Igual a";
                Questions.Add(fieldVerificar);

                // Numeric origin code, 0, 1 or 2 according to the prompt.
                fieldOrigen.FilterName = "@ORIGEN";
                fieldOrigen.FilterPrompt = "Origen de datos(0,1,2)";
                fieldOrigen.FieldType = "NUMERO";
                fieldOrigen.CompareOperator = "Igual a";
                Questions.Add(fieldOrigen);

                // The substituted SQL is persisted only when ActualizarPorChk is set; otherwise
                // the work above has no lasting effect.
                if (rp.ActualizarPorChk)
                {
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    // A positive stored Id wins over Save's return.
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultGeneralDOF69B: " + Ex.Message);
            }
        }

        #endregion

        #region ---- NOTIFICACIONES - Articulo 69 - B - DOS 2022 - NEW

        public int getOrCreateReportVerificationResultGeneralNOT69B()
        {
            try
            {
                int _Result = 0;
                CLS_RFCNotificaciones69BDAL _NOT = new CLS_RFCNotificaciones69BDAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = "GetLoadGeneralNOTA69B";
                // Lookup under the notifications general key.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte Resultados de Verificacion General Notificaciones A69B";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // Reassigned on every call from the notifications data layer.
                rp.SQLStatement = _NOT.GetListaRFCNOTGeneral69B();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo fieldVerificar = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo fieldOrigen = new CLS_ReportQuestionInfo();


                // Optional numeric switch: 0 verify, 1 view.
                fieldVerificar.FilterName = "@VERIFICAR";
                fieldVerificar.FilterPrompt = "Verificar(0) o Visualizar (1)";
                fieldVerificar.FieldType = "NUMERO";
                fieldVerificar.CompareOperator = "Igual a";
                Questions.Add(fieldVerificar);

                // Optional numeric origin code 0, 1 or 2.
                fieldOrigen.FilterName = "@ORIGEN";
                fieldOrigen.FilterPrompt = "Origen de datos(0,1,2)";
                fieldOrigen.FieldType = "NUMERO";
                fieldOrigen.CompareOperator = "Igual a";
                Questions.Add(fieldOrigen);

                // Saved only with ActualizarPorChk set.
                if (rp.ActualizarPorChk)
                {
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    // A positive Id overrides Save's return value.
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultGeneralNOT69B: " + Ex.Message);
            }
        }

        #endregion

        #region ---- DOF - Articulo 69 - B - DOS 2022 - NEW

        /// <summary>
        /// Get-or-create for the individual DOF Article 69B report keyed
        /// "GetLoadIndividualDOFA69B". Unlike the general DOF builder, it takes its SQL straight
        /// from CLS_RFCDOF69BDAL.GetListaRFCDOFIndividual69B, with no embedded template and no
        /// table-name substitution.
        /// </summary>
        public int getOrCreateReportVerificationResultIndividualDOF69B()
        {
            try
            {
                int _Result = 0;
                CLS_RFCDOF69BDAL _RFC = new CLS_RFCDOF69BDAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = "GetLoadIndividualDOFA69B";
                // Lookup under the DOF individual key.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte Resultados de Verificacion Individual DOF A69B";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // Data-layer SQL used as is.
                rp.SQLStatement = _RFC.GetListaRFCDOFIndividual69B();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo fieldVerificar = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo fieldOrigen = new CLS_ReportQuestionInfo();


                // Same optional numeric verify/view switch.
                fieldVerificar.FilterName = "@VERIFICAR";
                fieldVerificar.FilterPrompt = "Verificar(0) o Visualizar (1)";
                fieldVerificar.FieldType = "NUMERO";
                fieldVerificar.CompareOperator = "Igual a";
                Questions.Add(fieldVerificar);

                // Same optional numeric origin code.
                fieldOrigen.FilterName = "@ORIGEN";
                fieldOrigen.FilterPrompt = "Origen de datos(0,1,2)";
                fieldOrigen.FieldType = "NUMERO";
                fieldOrigen.CompareOperator = "Igual a";
                Questions.Add(fieldOrigen);

                if (rp.ActualizarPorChk)
                {
                    // Persisted only under ActualizarPorChk.
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    // Prefers the stored Id when it is positive.
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultIndividualDOF69B: " + Ex.Message);
            }
        }

        #endregion

        #region ---- NOT - Articulo 69 - B - DOS 2022 - NEW

        /// <summary>
        /// Get-or-create for the individual notifications Article 69B report keyed
        /// "GetLoadIndividualNOTA69B". The SQL comes from
        /// CLS_RFCNotificaciones69BDAL.GetListaRFNOTIndividual69B, with the usual two numeric
        /// questions.
        /// </summary>
        public int getOrCreateReportVerificationResultIndividualNOT69B()
        {
            try
            {
                int _Result = 0;
                CLS_RFCNotificaciones69BDAL _RFC = new CLS_RFCNotificaciones69BDAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = "GetLoadIndividualNOTA69B";
                // Lookup under the notifications individual key.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte Resultados de Verificacion Individual A69B";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // Reassigned from the notifications data layer on each call.
                rp.SQLStatement = _RFC.GetListaRFNOTIndividual69B();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo fieldVerificar = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo fieldOrigen = new CLS_ReportQuestionInfo();


                // Optional numeric verify/view switch.
                fieldVerificar.FilterName = "@VERIFICAR";
                fieldVerificar.FilterPrompt = "Verificar(0) o Visualizar (1)";
                fieldVerificar.FieldType = "NUMERO";
                fieldVerificar.CompareOperator = "Igual a";
                Questions.Add(fieldVerificar);

                // Optional numeric origin code.
                fieldOrigen.FilterName = "@ORIGEN";
                fieldOrigen.FilterPrompt = "Origen de datos(0,1,2)";
                fieldOrigen.FieldType = "NUMERO";
                fieldOrigen.CompareOperator = "Igual a";
                Questions.Add(fieldOrigen);

                if (rp.ActualizarPorChk)
                {
                    // Saved only when the flag is set.
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    // A positive Id overrides Save's return.
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultIndividualNOT69B: " + Ex.Message);
            }
        }

        #endregion

        #region ------ Concentrado pro division articulo 69

        /// <summary>
        /// Get-or-create for the header part of the combined Article 69/69B per-division summary,
        /// keyed "GetConcentradoArticulo69by69BHeader". The SQL comes from
        /// ComprobantesDAL.GetScriptsConcentratedHeader. Six required questions are attached: text
        /// filters for company RFC, company, division and originating division, and numeric codes
        /// for the article and the origin type.
        /// </summary>
        public int GetOrCreateReportConcentradoXDivisionArticulo69And69BHeader()
        {
            try
            {
                CLS_SatelliteBAL satelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo satelliteInfo = new CLS_SatelliteInfo();
                int _Result = 0;

                // Declara clases DAL - BAL
                CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                CLS_ReportBAL _RBAL = new CLS_ReportBAL();
                // Crea o recupera reporte 
                string reportName = "GetConcentradoArticulo69by69BHeader";
                // Literal key, separate from the details and combined reports.
                CLS_ReportInfo _RInfo = _RBAL.GetReport(reportName);

                if (_RInfo == null || _RInfo.Id <= 0)
                {
                    _RInfo = new CLS_ReportInfo();
                }

                _RInfo.Name = reportName;
                _RInfo.Description = "Reporte para obtener RFCs que se encuentran en el articulo 69-69B, por division Encabezado.";
                _RInfo.ReportType = CLS_ReportInfo.eReportType.SC_SQL;

                ComprobantesDAL ComprobanteDAL = new ComprobantesDAL();
                // Header script from ComprobantesDAL, reassigned on every call.
                _RInfo.SQLStatement = ComprobanteDAL.GetScriptsConcentratedHeader();

                // Agrega preguntas
                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo ReportQP_RFCCOMPANY = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_COMPANY = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_CURRENTARTICLE = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_ORIGINTYPE = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_DIVISION = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_DIVISIONORIGEN = new CLS_ReportQuestionInfo();

                // The company RFC filter is named @RFCEMPRESA here, while the details report uses
                // @RFC. A change to either name has to be made together with the script it belongs
                // to.
                ReportQP_RFCCOMPANY.FilterName = "@RFCEMPRESA";
                ReportQP_RFCCOMPANY.FilterPrompt = "RFC Empresa.";
                ReportQP_RFCCOMPANY.FieldType = "TEXTO";
                ReportQP_RFCCOMPANY.CompareOperator = "Igual a";
                ReportQP_RFCCOMPANY.Obligatorio = true;
                Questions.Add(ReportQP_RFCCOMPANY);

                // Required company text filter.
                ReportQP_COMPANY.FilterName = "@EMPRESA";
                ReportQP_COMPANY.FilterPrompt = "Empresa.";
                ReportQP_COMPANY.FieldType = "TEXTO";
                ReportQP_COMPANY.CompareOperator = "Igual a";
                ReportQP_COMPANY.Obligatorio = true;
                Questions.Add(ReportQP_COMPANY);

                // Numeric article selector: 0 for 69, 1 for 69B.
                ReportQP_CURRENTARTICLE.FilterName = "@CURRENTARTICLE";
                ReportQP_CURRENTARTICLE.FilterPrompt = "Articulo(0 - 69, 1 -69B).";
                ReportQP_CURRENTARTICLE.FieldType = "NUMERO";
                ReportQP_CURRENTARTICLE.CompareOperator = "Igual a";
                ReportQP_CURRENTARTICLE.Obligatorio = true;
                Questions.Add(ReportQP_CURRENTARTICLE);

                // Required origin type: 0 all, 1 suppliers, 2 customers.
                ReportQP_ORIGINTYPE.FilterName = "@ORIGINTYPE";
                ReportQP_ORIGINTYPE.FilterPrompt = "Origen(0 - Todos, 1 - Proveedores,2 - Clientes)";
                ReportQP_ORIGINTYPE.FieldType = "NUMERO";
                ReportQP_ORIGINTYPE.CompareOperator = "Igual a";
                ReportQP_ORIGINTYPE.Obligatorio = true;
                Questions.Add(ReportQP_ORIGINTYPE);

                // Required division text filter, upper-case @DIVISION, unlike the mixed-case
                // @Division of the older per-division reports.
                ReportQP_DIVISION.FilterName = "@DIVISION";
                ReportQP_DIVISION.FilterPrompt = "Division.";
                ReportQP_DIVISION.FieldType = "TEXTO";
                ReportQP_DIVISION.CompareOperator = "Igual a";
                ReportQP_DIVISION.Obligatorio = true;
                Questions.Add(ReportQP_DIVISION);

                // Required originating-division text filter.
                ReportQP_DIVISIONORIGEN.FilterName = "@DIVISIONORIGEN";
                ReportQP_DIVISIONORIGEN.FilterPrompt = "Division Origen.";
                ReportQP_DIVISIONORIGEN.FieldType = "TEXTO";
                ReportQP_DIVISIONORIGEN.CompareOperator = "Igual a";
                ReportQP_DIVISIONORIGEN.Obligatorio = true;
                Questions.Add(ReportQP_DIVISIONORIGEN);

                // Guarda reporte
                if (_RInfo.ActualizarPorChk)
                {
                    // Persisted only with ActualizarPorChk set.
                    _Result = _RBAL.Save(_RInfo, Questions);
                }

                // Recupera ID si existe
                if (_RInfo.Id > 0)
                {
                    // A positive stored Id wins.
                    _Result = _RInfo.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69And69BHeader: " + Ex.Message);
            }
        }

        public int GetOrCreateReportConcentradoXDivisionArticulo69And69BDetails()
        {
            try
            {
                CLS_SatelliteBAL satelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo satelliteInfo = new CLS_SatelliteInfo();
                int _Result = 0;

                // Declara clases DAL - BAL
                CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                CLS_ReportBAL _RBAL = new CLS_ReportBAL();
                // Crea o recupera reporte 
                string reportName = "GetConcentradoArticulo69by69BDetails";
                // Lookup under the details key.
                CLS_ReportInfo _RInfo = _RBAL.GetReport(reportName);

                if (_RInfo == null || _RInfo.Id <= 0)
                {
                    _RInfo = new CLS_ReportInfo();
                }

                _RInfo.Name = reportName;
                _RInfo.Description = "Reporte para obtener RFCs que se encuentran en el articulo 69-69B, por division Detalles.";
                _RInfo.ReportType = CLS_ReportInfo.eReportType.SC_SQL;

                ComprobantesDAL ComprobanteDAL = new ComprobantesDAL();
                // Details script, reassigned on each call.
                _RInfo.SQLStatement = ComprobanteDAL.GetScriptsConcentratedDetails();

                // Agrega preguntas
                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo ReportQP_RFCCOMPANY = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_CURRENTARTICLE = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_ORIGINTYPE = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_DIVISION = new CLS_ReportQuestionInfo();

                // Company RFC filter named @RFC here, not @RFCEMPRESA as in the header report.
                ReportQP_RFCCOMPANY.FilterName = "@RFC";
                ReportQP_RFCCOMPANY.FilterPrompt = "RFC Empresa.";
                ReportQP_RFCCOMPANY.FieldType = "TEXTO";
                ReportQP_RFCCOMPANY.CompareOperator = "Igual a";
                ReportQP_RFCCOMPANY.Obligatorio = true;
                Questions.Add(ReportQP_RFCCOMPANY);


                // Article selector: 0 for 69, 1 for 69B.
                ReportQP_CURRENTARTICLE.FilterName = "@CURRENTARTICLE";
                ReportQP_CURRENTARTICLE.FilterPrompt = "Articulo(0 - 69, 1 -69B).";
                ReportQP_CURRENTARTICLE.FieldType = "NUMERO";
                ReportQP_CURRENTARTICLE.CompareOperator = "Igual a";
                ReportQP_CURRENTARTICLE.Obligatorio = true;
                Questions.Add(ReportQP_CURRENTARTICLE);

                // Origin type: 0 all, 1 suppliers, 2 customers.
                ReportQP_ORIGINTYPE.FilterName = "@ORIGINTYPE";
                ReportQP_ORIGINTYPE.FilterPrompt = "Origen(0 - Todos, 1 - Proveedores,2 - Clientes)";
                ReportQP_ORIGINTYPE.FieldType = "NUMERO";
                ReportQP_ORIGINTYPE.CompareOperator = "Igual a";
                ReportQP_ORIGINTYPE.Obligatorio = true;
                Questions.Add(ReportQP_ORIGINTYPE);

                // The fourth question, held in ReportQP_DIVISION, is the numeric @MODULO filter
                // with module codes 0, 1 and 2.
                ReportQP_DIVISION.FilterName = "@MODULO";
                ReportQP_DIVISION.FilterPrompt = "Modulos (0 - Guardata, 1 - AuditaNET, 2 - Ambos)";
                ReportQP_DIVISION.FieldType = "NUMERO";
                ReportQP_DIVISION.CompareOperator = "Igual a";
                ReportQP_DIVISION.Obligatorio = true;
                Questions.Add(ReportQP_DIVISION);

                // Guarda reporte
                if (_RInfo.ActualizarPorChk)
                {
                    // Saved only under ActualizarPorChk.
                    _Result = _RBAL.Save(_RInfo, Questions);
                }

                // Recupera ID si existe
                if (_RInfo.Id > 0)
                {
                    // A positive Id overrides Save's return.
                    _Result = _RInfo.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69And69BDetails: " + Ex.Message);
            }
        }

        public int GetOrCreateReportConcentradoXDivisionHeaderAndDetails()
        {
            try
            {
                CLS_SatelliteBAL satelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo satelliteInfo = new CLS_SatelliteInfo();
                int _Result = 0;

                // Declara clases DAL - BAL
                CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                CLS_ReportBAL _RBAL = new CLS_ReportBAL();
                // Crea o recupera reporte 
                string reportName = "GetConcentradoHeaderAndDetails";
                // Lookup under the combined key.
                CLS_ReportInfo _RInfo = _RBAL.GetReport(reportName);

                if (_RInfo == null || _RInfo.Id <= 0)
                {
                    _RInfo = new CLS_ReportInfo();
                }

                _RInfo.Name = reportName;
                _RInfo.Description = "Reporte para concentrado, por division encabezado + detalles.";
                _RInfo.ReportType = CLS_ReportInfo.eReportType.SC_SQL;

                ComprobantesDAL ComprobanteDAL = new ComprobantesDAL();
                // Combined script, reassigned on each call.
                _RInfo.SQLStatement = ComprobanteDAL.GetScriptsConcentratedHeaderAndDetails();

                // Agrega preguntas
                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo ReportQP_CURRENTARTICLE = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo ReportQP_MODULE = new CLS_ReportQuestionInfo();

                // Numeric article selector: 0 for 69, 1 for 69B.
                ReportQP_CURRENTARTICLE.FilterName = "@CURRENTARTICLE";
                ReportQP_CURRENTARTICLE.FilterPrompt = "Articulo(0 - 69, 1 -69B).";
                ReportQP_CURRENTARTICLE.FieldType = "NUMERO";
                ReportQP_CURRENTARTICLE.CompareOperator = "Igual a";
                ReportQP_CURRENTARTICLE.Obligatorio = true;
                Questions.Add(ReportQP_CURRENTARTICLE);

                // @MODULE is declared as a TEXTO field, and its prompt offers only codes 0 and 1,
                // without the "both" option of the other module questions.
                ReportQP_MODULE.FilterName = "@MODULE";
                ReportQP_MODULE.FilterPrompt = "Modulos (0 - Guardata, 1 - AuditaNET)";
                ReportQP_MODULE.FieldType = "TEXTO";
                ReportQP_MODULE.CompareOperator = "Igual a";
                ReportQP_MODULE.Obligatorio = true;
                Questions.Add(ReportQP_MODULE);

                // Guarda reporte
                if (_RInfo.ActualizarPorChk)
                {
                    // Persisted only when the flag is set.
                    _Result = _RBAL.Save(_RInfo, Questions);
                }

                // Recupera ID si existe
                if (_RInfo.Id > 0)
                {
                    // A positive stored Id takes precedence.
                    _Result = _RInfo.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionHeaderAndDetails: " + Ex.Message);
            }
        }

        #endregion

        #region ----- Reporte de Bitacoras de Verificacion 

        public int GetOrCreateReportBitacoraVerification69And69B()
        {
            try
            {
                CLS_SatelliteBAL satelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo satelliteInfo = new CLS_SatelliteInfo();
                int _Result = 0;

                // Declara clases DAL - BAL
                CLS_Articulo69DAL A69 = new CLS_Articulo69DAL();
                CLS_ReportBAL _RBAL = new CLS_ReportBAL();
                // Crea o recupera reporte 
                CLS_ReportInfo _RInfo = _RBAL.GetReport(ReportNameBitacoras);

                if (_RInfo == null || _RInfo.Id <= 0)
                {
                    _RInfo = new CLS_ReportInfo();
                }

                _RInfo.Name = ReportNameBitacoras;
                _RInfo.Description = "Reporte de bitacoras de verificacion.";
                _RInfo.ReportType = CLS_ReportInfo.eReportType.SC_SQL;


                // Log script from the Article 69 data layer; it is used for both articles, and
                // @ARTICULO picks between them.
                _RInfo.SQLStatement = A69.GetBitacoraVerification69And69B();

                // Agrega preguntas
                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo ARTICULO = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo EMPRESA = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo DIVISION = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo CARGAR = new CLS_ReportQuestionInfo();

                // Required numeric article selector.
                ARTICULO.FilterName = "@ARTICULO";
                ARTICULO.FilterPrompt = "Articulo(0 - 69, 1 -69B).";
                ARTICULO.FieldType = "NUMERO";
                ARTICULO.CompareOperator = "Igual a";
                ARTICULO.Obligatorio = true;
                Questions.Add(ARTICULO);

                // Required text filter for the originating company.
                EMPRESA.FilterName = "@EMPRESA";
                EMPRESA.FilterPrompt = "Empresa Origen";
                EMPRESA.FieldType = "TEXTO";
                EMPRESA.CompareOperator = "Igual a";
                EMPRESA.Obligatorio = true;
                Questions.Add(EMPRESA);

                // Required text filter for the company's division.
                DIVISION.FilterName = "@DIVISION";
                DIVISION.FilterPrompt = "Division de la Empresa";
                DIVISION.FieldType = "TEXTO";
                DIVISION.CompareOperator = "Igual a";
                DIVISION.Obligatorio = true;
                Questions.Add(DIVISION);

                // Required numeric flag; its prompt gives 0 as loading data and 1 as not loading.
                CARGAR.FilterName = "@CARGAR";
                CARGAR.FilterPrompt = "Cargar (0 - Con carga de datos , 1 - Sin cargar datos)";
                CARGAR.FieldType = "NUMERO";
                CARGAR.CompareOperator = "Igual a";
                CARGAR.Obligatorio = true;
                Questions.Add(CARGAR);

                // Guarda reporte
                if (_RInfo.ActualizarPorChk)
                {
                    // Saved only under ActualizarPorChk.
                    _Result = _RBAL.Save(_RInfo, Questions);
                }

                // Recupera ID si existe
                if (_RInfo.Id > 0)
                {
                    // A positive Id overrides Save's return.
                    _Result = _RInfo.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportBitacoraVerification69And69B: " + Ex.Message);
            }
        }

        #endregion

        #region ------ Reporte Resumen Carga General A69B

        public int getOrCreateReportSummaryGeneral69B()
        {
            try
            {
                int _Result = 0;
                CLS_ResumenGenLNBAL _Obj = new CLS_ResumenGenLNBAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = ReportSummaryGeneral69B;
                // Lookup under the public summary constant.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte resumen de verificacion general A69B";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // Script reassigned on each call.
                rp.SQLStatement = _Obj.ScriptsLoadResumenGeneral69B();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo fieldVerificar = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo fieldOrigen = new CLS_ReportQuestionInfo();


                // Optional numeric verify/view switch.
                fieldVerificar.FilterName = "@VERIFICAR";
                fieldVerificar.FilterPrompt = "Verificar(0) o Visualizar (1)";
                fieldVerificar.FieldType = "NUMERO";
                fieldVerificar.CompareOperator = "Igual a";
                Questions.Add(fieldVerificar);

                // Optional numeric origin code 0, 1 or 2.
                fieldOrigen.FilterName = "@ORIGEN";
                fieldOrigen.FilterPrompt = "Origen de datos(0,1,2)";
                fieldOrigen.FieldType = "NUMERO";
                fieldOrigen.CompareOperator = "Igual a";
                Questions.Add(fieldOrigen);

                if (rp.ActualizarPorChk)
                {
                    // Saved only with ActualizarPorChk set.
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    // A positive stored Id wins over Save's return.
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportSummaryGeneral69B: " + Ex.Message);
            }
        }

        #endregion

        #region ------ Reporte Resumen Carga Individual A69B

        /// <summary>
        /// Individual counterpart of the 69B load summary, keyed by ReportSummaryIndividual69B,
        /// with SQL from CLS_ResumenGenLNBAL.ScriptsLoadResumenIndividual69B and the same two
        /// optional numeric questions.
        /// </summary>
        public int getOrCreateReportSummaryIndividual69B()
        {
            try
            {
                int _Result = 0;
                CLS_ResumenGenLNBAL _Obj = new CLS_ResumenGenLNBAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = ReportSummaryIndividual69B;
                // Lookup under the individual summary constant.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte resumen de verificacion individual A69B";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // Individual summary script, reassigned on each call.
                rp.SQLStatement = _Obj.ScriptsLoadResumenIndividual69B();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo fieldVerificar = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo fieldOrigen = new CLS_ReportQuestionInfo();


                fieldVerificar.FilterName = "@VERIFICAR";
                fieldVerificar.FilterPrompt = "Verificar(0) o Visualizar (1)";
                fieldVerificar.FieldType = "NUMERO";
                fieldVerificar.CompareOperator = "Igual a";
                Questions.Add(fieldVerificar);

                fieldOrigen.FilterName = "@ORIGEN";
                fieldOrigen.FilterPrompt = "Origen de datos(0,1,2)";
                fieldOrigen.FieldType = "NUMERO";
                fieldOrigen.CompareOperator = "Igual a";
                Questions.Add(fieldOrigen);

                if (rp.ActualizarPorChk)
                {
                    // Persisted only when the flag is set.
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    // Example: a stored report with Id 5 returns 5; a new one with the flag off
                    // returns 0.
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportSummaryIndividual69B: " + Ex.Message);
            }
        }

        #endregion 

        #region ------- Reporte de nuevos RFCS -- A69

        public int getOrCreateReportNewRFCSA69()
        {
            try
            {
                int _Result = 0;
                CLS_Articulo69BAL _Obj = new CLS_Articulo69BAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = ReportNewRFCA69;
                // Lookup under the public new-RFC A69 constant.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte de Nuevos RFC Listas Negras A69";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // SQL comes from a business-layer class, reassigned on each call.
                rp.SQLStatement = _Obj.ScriptsNewRFCsA69();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo Rango = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Usuario = new CLS_ReportQuestionInfo();

                // Numeric equality filter; the prompt describes it as the range of days to check.
                Rango.FilterName = "@RANGO";
                Rango.FilterPrompt = "Rango de dias a validar.";
                Rango.FieldType = "NUMERO";
                Rango.CompareOperator = "Igual a";
                Questions.Add(Rango);

                // Text equality filter for the user.
                Usuario.FilterName = "@USUARIO";
                Usuario.FilterPrompt = "USUARIO.";
                Usuario.FieldType = "TEXTO";
                Usuario.CompareOperator = "Igual a";
                Questions.Add(Usuario);

                if (rp.ActualizarPorChk)
                {
                    // Saved only under ActualizarPorChk.
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    // A positive Id overrides Save's return.
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportNewRFCSA69: " + Ex.Message);
            }
        }

        #endregion

        #region ------- Reporte de nuevos RFCS -- A69B

        public int getOrCreateReportNewRFCSA69B()
        {
            try
            {
                int _Result = 0;
                CLS_Articulo69B_BAL _Obj = new CLS_Articulo69B_BAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = ReportNewRFCA69B;
                // Lookup under the A69B new-RFC constant.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte de Nuevos RFC Listas Negras A69B";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // Business-layer script for new 69B RFCs.
                rp.SQLStatement = _Obj.ScriptsNewRFCsA69B();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo Rango = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Usuario = new CLS_ReportQuestionInfo();

                // Numeric day-range filter.
                Rango.FilterName = "@RANGO";
                Rango.FilterPrompt = "Rango de dias a validar.";
                Rango.FieldType = "NUMERO";
                Rango.CompareOperator = "Igual a";
                Questions.Add(Rango);

                // Text user filter.
                Usuario.FilterName = "@USUARIO";
                Usuario.FilterPrompt = "USUARIO.";
                Usuario.FieldType = "TEXTO";
                Usuario.CompareOperator = "Igual a";
                Questions.Add(Usuario);

                if (rp.ActualizarPorChk)
                {
                    // Persisted only when the flag is set.
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    // A positive stored Id wins.
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportNewRFCSA69B: " + Ex.Message);
            }
        }

        #endregion

        #region ------- Reporte de nuevos RFCS -- A69B (DOF)

        /// <summary>
        /// New-RFC report for the DOF Article 69B list, keyed by ReportNewRFCDOF69B, with SQL from
        /// CLS_RFCDOF69BBAL.ScriptsNewRFCsDOFA69B and the same day-range and user questions.
        /// </summary>
        public int getOrCreateReportNewRFCSDOFA69B()
        {
            try
            {
                int _Result = 0;
                CLS_RFCDOF69BBAL _Obj = new CLS_RFCDOF69BBAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = ReportNewRFCDOF69B;
                // Lookup under the DOF new-RFC constant.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte de Nuevos RFC Listas Negras DOF A69B";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // DOF new-RFC script, reassigned on each call.
                rp.SQLStatement = _Obj.ScriptsNewRFCsDOFA69B();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo Rango = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Usuario = new CLS_ReportQuestionInfo();

                // Numeric day-range filter.
                Rango.FilterName = "@RANGO";
                Rango.FilterPrompt = "Rango de dias a validar.";
                Rango.FieldType = "NUMERO";
                Rango.CompareOperator = "Igual a";
                Questions.Add(Rango);

                // Text user filter.
                Usuario.FilterName = "@USUARIO";
                Usuario.FilterPrompt = "USUARIO.";
                Usuario.FieldType = "TEXTO";
                Usuario.CompareOperator = "Igual a";
                Questions.Add(Usuario);

                if (rp.ActualizarPorChk)
                {
                    // Saved only under ActualizarPorChk.
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    // A positive Id overrides Save's return.
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportNewRFCSDOFA69B: " + Ex.Message);
            }
        }

        #endregion

        #region ------- Reporte de nuevos RFCS -- A69B (NOTIFICACIONES)

        public int getOrCreateReportNewRFCSNOTA69B()
        {
            try
            {
                int _Result = 0;
                CLS_RFCNotificaciones69BBAL _Obj = new CLS_RFCNotificaciones69BBAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = ReportNewRFCNOT69B;
                // Lookup under the notifications new-RFC constant.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte de Nuevos RFC Listas Negras NOT A69B";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // Notifications new-RFC script, reassigned on each call.
                rp.SQLStatement = _Obj.ScriptsNewRFCsNOTA69B();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo Rango = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Usuario = new CLS_ReportQuestionInfo();

                // Numeric day-range filter.
                Rango.FilterName = "@RANGO";
                Rango.FilterPrompt = "Rango de dias a validar.";
                Rango.FieldType = "NUMERO";
                Rango.CompareOperator = "Igual a";
                Questions.Add(Rango);

                // Text user filter.
                Usuario.FilterName = "@USUARIO";
                Usuario.FilterPrompt = "USUARIO.";
                Usuario.FieldType = "TEXTO";
                Usuario.CompareOperator = "Igual a";
                Questions.Add(Usuario);

                if (rp.ActualizarPorChk)
                {
                    // Persisted only when the flag is set.
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    // A positive stored Id wins.
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportNewRFCSNOTA69B: " + Ex.Message);
            }
        }

        #endregion

        #region  ---- Reporte de Nuevos resumen 69B

        /// <summary>
        /// Summary new-RFC report for Article 69B, keyed by ReportNewRFCResumen69B. Its SQL comes
        /// from CLS_ResumenGenLNBAL.ScriptsNewRFCsResumenA69B, the class that also supplies the
        /// load summaries, and it asks the same day-range and user questions as the other new-RFC
        /// reports.
        /// </summary>
        public int getOrCreateReportNewRFCSResumenA69B()
        {
            try
            {
                int _Result = 0;
                CLS_ResumenGenLNBAL _Obj = new CLS_ResumenGenLNBAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = ReportNewRFCResumen69B;
                // Lookup under the summary new-RFC constant.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte de Nuevos RFCs Resumen A69B";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // Summary script, reassigned on each call.
                rp.SQLStatement = _Obj.ScriptsNewRFCsResumenA69B();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo Rango = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Usuario = new CLS_ReportQuestionInfo();

                // Numeric day-range filter.
                Rango.FilterName = "@RANGO";
                Rango.FilterPrompt = "Rango de dias a validar.";
                Rango.FieldType = "NUMERO";
                Rango.CompareOperator = "Igual a";
                Questions.Add(Rango);

                // Text user filter.
                Usuario.FilterName = "@USUARIO";
                Usuario.FilterPrompt = "USUARIO.";
                Usuario.FieldType = "TEXTO";
                Usuario.CompareOperator = "Igual a";
                Questions.Add(Usuario);

                if (rp.ActualizarPorChk)
                {
                    // Saved only under ActualizarPorChk.
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    // A positive Id overrides Save's return.
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportNewRFCSResumenA69B: " + Ex.Message);
            }
        }

        #endregion

        #region ------ Reporte Resumen Carga General A69

        public int getOrCreateReportSummaryGeneral69()
        {
            try
            {
                int _Result = 0;
                CLS_ResumenGenLNBAL _Obj = new CLS_ResumenGenLNBAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = ReportSummaryGeneral69;
                // Lookup under the general 69 summary constant.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte resumen de verificacion general A69";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // General 69 summary script, reassigned on each call.
                rp.SQLStatement = _Obj.ScriptsLoadResumenGeneral69();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo fieldVerificar = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo fieldOrigen = new CLS_ReportQuestionInfo();


                // Optional numeric verify/view switch.
                fieldVerificar.FilterName = "@VERIFICAR";
                fieldVerificar.FilterPrompt = "Verificar(0) o Visualizar (1)";
                fieldVerificar.FieldType = "NUMERO";
                fieldVerificar.CompareOperator = "Igual a";
                Questions.Add(fieldVerificar);

                // Optional numeric origin code.
                fieldOrigen.FilterName = "@ORIGEN";
                fieldOrigen.FilterPrompt = "Origen de datos(0,1,2)";
                fieldOrigen.FieldType = "NUMERO";
                fieldOrigen.CompareOperator = "Igual a";
                Questions.Add(fieldOrigen);

                if (rp.ActualizarPorChk)
                {
                    // Persisted only with the flag set.
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    // A positive stored Id wins over Save's return.
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportSummaryGeneral69: " + Ex.Message);
            }
        }

        #endregion

        #region ------ Reporte Resumen Carga Individual A69

        /// <summary>
        /// Individual Article 69 load summary keyed by ReportSummaryIndividual69, with SQL from
        /// CLS_ResumenGenLNBAL.ScriptsLoadResumenIndividual69 and the same two optional numeric
        /// questions as the other summaries.
        /// </summary>
        public int getOrCreateReportSummaryIndividual69()
        {
            try
            {
                int _Result = 0;
                CLS_ResumenGenLNBAL _Obj = new CLS_ResumenGenLNBAL();
                CLS_ReportBAL r = new CLS_ReportBAL();
                string reportName = ReportSummaryIndividual69;
                // Lookup under the individual 69 summary constant.
                CLS_ReportInfo rp = r.GetReport(reportName);

                if (rp == null || rp.Id <= 0)
                {
                    rp = new CLS_ReportInfo();
                }

                rp.Name = reportName;
                rp.Description = "Reporte resumen de verificacion individual A69";
                rp.ReportType = CLS_ReportInfo.eReportType.SC_SQL;
                // Individual 69 summary script, reassigned on each call.
                rp.SQLStatement = _Obj.ScriptsLoadResumenIndividual69();

                List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo fieldVerificar = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo fieldOrigen = new CLS_ReportQuestionInfo();


                // Optional numeric verify/view switch.
                fieldVerificar.FilterName = "@VERIFICAR";
                fieldVerificar.FilterPrompt = "Verificar(0) o Visualizar (1)";
                fieldVerificar.FieldType = "NUMERO";
                fieldVerificar.CompareOperator = "Igual a";
                Questions.Add(fieldVerificar);

                // Optional numeric origin code 0, 1 or 2.
                fieldOrigen.FilterName = "@ORIGEN";
                fieldOrigen.FilterPrompt = "Origen de datos(0,1,2)";
                fieldOrigen.FieldType = "NUMERO";
                fieldOrigen.CompareOperator = "Igual a";
                Questions.Add(fieldOrigen);

                if (rp.ActualizarPorChk)
                {
                    // Saved only under ActualizarPorChk.
                    _Result = r.Save(rp, Questions);
                }

                if (rp.Id > 0)
                {
                    // Example: an existing report with Id 12 returns 12; with no save and no
                    // positive Id the method returns 0.
                    _Result = rp.Id;
                }

                return _Result;
            }
            catch (Exception Ex)
            {
                // Message prefixed with this method's name.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportSummaryIndividual69: " + Ex.Message);
            }
        }

        #endregion
    }
}
