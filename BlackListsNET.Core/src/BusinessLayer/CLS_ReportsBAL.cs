/*
 * Registers, in a shared report repository, the report definitions used by the blacklist (Article
 * 69, 69B, DOF and notification) screens, and locates the .rpt file for a named report. Each
 * getOrCreate method follows the same path: look the report up by its fixed name, reuse it or
 * start a blank CLS_ReportInfo, overwrite its name, description, type and SQL text, build the list
 * of prompts, save only when the stored row allows it, and return an Id. The SQL text comes from
 * data-layer or business-layer classes, or, for two acknowledgement reports and the general DOF
 * report, from embedded resources. The methods share no state beyond ConnectionString, so they can
 * be called independently and in any order.
 */
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Comprobantes;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
using static LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Stateless report registrar: every public method builds its own CLS_ReportBAL and data-access
    /// objects per call, so repeated calls re-read the repository and re-apply the definition
    /// instead of reusing cached results.
    /// </summary>
    public class CLS_ReportsBAL
    {
        /// <summary>
        /// Repository keys for the AuditaNET invoice and payment reports. The same string is
        /// written to CLS_ReportInfo.Name and used for GetReport lookups, so changing a value here
        /// makes the next call create a new report row instead of updating the existing one.
        /// </summary>
        public const string ReportNameFact_AuditaNET = "GetFacturasLN_AuditaNET";
        public const string ReportNamePag_AuditaNET = "GetPagosLN_AuditaNET";

        /// <summary>
        /// Guardata counterparts of the AuditaNET keys above; GetOrCreateReporteFacturasGuardata
        /// and GetOrCreateReportePagosGuardata store their reports under these names.
        /// </summary>
        public const string ReportNameFact_Guardata = "GetFacturasLN_Guardata";
        public const string ReportNamePag_Guardata = "GetPagosLN_Guardata";

        /// <summary>
        /// Keys for the payment-detail reports. GetOrCreateReporteDetallesPagosGuardata and
        /// GetOrCreateReporteDetallesPagosAuditaNET store their definitions under these names,
        /// separate from the plain payment reports.
        /// </summary>
        public const string ReportNameDetPag_Guardata = "GetPagosDETLN_Guardata";
        public const string ReportNameDetPag_AuditaNET = "GetPagosDETLN_AuditaNET";

        /// <summary>
        /// Key of the verification log report shared by Articles 69 and 69B;
        /// GetOrCreateReportBitacoraVerification69And69B saves under this name.
        /// </summary>
        public const string ReportNameBitacoras = "GetBitacoraVerification69And69B";

        /// <summary>
        /// Keys for the 69B summary reports whose SQL text comes from CLS_ResumenGenLNBAL.
        /// </summary>
        public const string ReportSummaryGeneral69B = "GetLoadSummaryGeneralA69B";
        public const string ReportSummaryIndividual69B = "GetLoadSummaryIndividualA69B";

        public const string ReportNewRFCA69 = "GetNuevosRFCA69";
        public const string ReportNewRFCA69B = "GetNuevosRFCA69B";
        public const string ReportNewRFCDOF69B = "GetNuevosRFCDOFA69B";
        public const string ReportNewRFCNOT69B = "GetNuevosRFCNOTA69B";
        public const string ReportNewRFCResumen69B = "GetNuevosRFCResumen69B";

        #region Global Properties

        /// <summary>
        /// Connection string for the system database. Among the methods here, only
        /// getOrCreateReportVerificationResultGeneralDOF69B reads it, passing it to CLS_MAESTRA
        /// when it resolves table names; the other methods rely on the helper classes they create.
        /// </summary>
        public string ConnectionString { get; set; }

        #endregion

        #region Constructors

        public CLS_ReportsBAL()
        {
            // Seeds the connection from the global configuration (CONFIG comes in through the
            // static import of GLOBAL), so a new instance is ready without further setup; callers
            // may still assign ConnectionString before calling the DOF general report method.
            ConnectionString = CONFIG.SystemConnectionString;
        }

        #endregion

        #region Reportes para obtener o crear reportes del reposito.

        /// <summary>
        /// Obtiene o Crea el Reporte de Informacion del Articulo 69 Verificacion resultado individual.
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado.</returns>
        public int getOrCreateReportVerificationResultIndivisual69()
        {
            // Starts at 0, which is what the caller gets when nothing is saved and no existing
            // report has a positive Id.
            int result = 0;
            CLS_Articulo69DAL oArticulo69DAL = new CLS_Articulo69DAL();

            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string _NombreReporte = "GetLoadIndividualA69";
            // Looks the definition up by name; a null result or a non-positive Id both count as
            // "not registered yet".
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(_NombreReporte);

            // A blank CLS_ReportInfo is used so that Save can create a new row; an existing one is
            // kept so Save updates it in place.
            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            // Name, description and type are overwritten on every call, so any manual edits to
            // these fields in the repository are replaced whenever the report is saved again.
            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte Resultados de Verificacion Individual A69";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // The SQL text is taken from the Article 69 data layer on each call, so changes to
            // that query reach the stored report the next time this method runs with saving
            // allowed.
            oReportInfo.SQLStatement = oArticulo69DAL.GetListaRFCIndividual69();

            // Prompts are rebuilt from scratch each call and handed to Save together with the
            // report, in the order they are added here.
            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();

            // First prompt: a number where, per its text, 0 means verify and 1 means only view.
            // Obligatorio is not set here, unlike the invoice and concentrado reports below.
            _q1.FilterName = "@VERIFICAR";
            _q1.FilterPrompt = "Verificar(0) o Visualizar (1)";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            // Second prompt: numeric data origin, with the prompt text allowing 0, 1 or 2.
            _q2.FilterName = "@ORIGEN";
            _q2.FilterPrompt = "Origen de datos(0,1,2)";
            _q2.FieldType = "NUMERO";
            _q2.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q2);

            // Saving only happens when the report's ActualizarPorChk flag is set, so a stored
            // report with the flag cleared is left untouched here.
            if (oReportInfo.ActualizarPorChk)
                result = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // A positive Id wins over Save's return. Example: existing report Id 17 with the flag
            // set, Save runs and the method returns 17; same report with the flag cleared, nothing
            // is saved and 17 is still returned; no stored report, Save returns 42 and the Id
            // stays non-positive, so 42 is returned.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Informacion del Articulo 69 Verificacion resultado General
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado</returns>
        public int getOrCreateReportVerificationResultGeneral69()
        {
            // Same get-or-save flow as the individual Article 69 report, under the name
            // GetLoadGeneralA69.
            int result = 0;
            CLS_Articulo69DAL oArticulo69DAL = new CLS_Articulo69DAL();

            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string _NombreReporte = "GetLoadGeneralA69";
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(_NombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte Resultados de Verificacion General A69";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // Only the statement source differs from the individual variant: the general list
            // query from CLS_Articulo69DAL.
            oReportInfo.SQLStatement = oArticulo69DAL.GetListaRFCGeneral69();

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();

            // Identical @VERIFICAR and @ORIGEN prompts to the individual report, so the same input
            // screen can serve both.
            _q1.FilterName = "@VERIFICAR";
            _q1.FilterPrompt = "Verificar(0) o Visualizar (1)";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            _q2.FilterName = "@ORIGEN";
            _q2.FilterPrompt = "Origen de datos(0,1,2)";
            _q2.FieldType = "NUMERO";
            _q2.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q2);

            // Save only when the stored definition allows it; otherwise the existing Id, if any,
            // is returned below.
            if (oReportInfo.ActualizarPorChk)
                result = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Existing positive Id overrides Save's return value; with no stored report and no
            // save, 0 comes back.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Informacion del Articulo 69B Verificacion resultado individual.
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado.</returns>
        public int getOrCreateReportVerificationResultIndivisual69B()
        {
            // Article 69B individual results, stored as GetLoadIndividualA69B with SQL from
            // CLS_Articulo69BDAL.
            int result = 0;
            CLS_Articulo69BDAL oArticulo69BDAL = new CLS_Articulo69BDAL();

            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string _NombreReporte = "GetLoadIndividualA69B";
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(_NombreReporte);

            // Missing or non-positive Id means a new definition is built; otherwise the stored one
            // is updated in place.
            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte Resultados de Verificacion Individual A69B";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // Article 69B individual list query; the prompts below match the Article 69 reports
            // one for one.
            oReportInfo.SQLStatement = oArticulo69BDAL.GetListaRFCIndividual69B();

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();

            _q1.FilterName = "@VERIFICAR";
            _q1.FilterPrompt = "Verificar(0) o Visualizar (1)";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            _q2.FilterName = "@ORIGEN";
            _q2.FilterPrompt = "Origen de datos(0,1,2)";
            _q2.FieldType = "NUMERO";
            _q2.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q2);

            // Same guard as the other verification reports: no save unless ActualizarPorChk is set
            // on the looked-up or new object.
            if (oReportInfo.ActualizarPorChk)
                result = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Returns the stored Id when positive, else whatever Save returned, else 0.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Informacion del Articulo 69B Verificacion resultado General.
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado.</returns>
        public int getOrCreateReportVerificationResultGeneral69B()
        {
            // Article 69B general results under GetLoadGeneralA69B; the flow mirrors the other
            // three verification-result methods.
            int result = 0;
            CLS_Articulo69BDAL oArticulo69BDAL = new CLS_Articulo69BDAL();

            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string _NombreReporte = "GetLoadGeneralA69B";
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(_NombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte Resultados de Verificacion General A69B";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // General 69B list query from CLS_Articulo69BDAL.
            oReportInfo.SQLStatement = oArticulo69BDAL.GetListaRFCGeneral69B();

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();

            _q1.FilterName = "@VERIFICAR";
            _q1.FilterPrompt = "Verificar(0) o Visualizar (1)";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            _q2.FilterName = "@ORIGEN";
            _q2.FilterPrompt = "Origen de datos(0,1,2)";
            _q2.FieldType = "NUMERO";
            _q2.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q2);

            // Save gate and Id preference, as in the other verification-result methods.
            if (oReportInfo.ActualizarPorChk)
                result = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte del Acuse de verificacion del Articulo 69
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado.</returns>
        public int getOrCreateReportAcuseVerificacionArt69()
        {
            // Result ends up as the report Id and is then reused as the key of the attached .rpt
            // file, so it must be set before the attachment block runs.
            int result = 0;

            CLS_MAESTRA data = new CLS_MAESTRA();

            // Placeholder query returning one row with a single Mensaje column; the report's
            // actual layout comes from the .rpt file attached below, not from this SELECT.
            string _consulta = @"Select 'Reporte interno para visualizar el último Acuse de proceso de verificación del Artículo 69 realizado' [Mensaje]";

            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();

            string _NombreReporte = "AcuseVerificacionArt69";
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(_NombreReporte);

            // Same reuse-or-create rule as the other reports: null or non-positive Id means a
            // blank definition.
            if (oReportInfo == null || oReportInfo.Id <= 0)
            {
                oReportInfo = new CLS_ReportInfo();
            }
            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte para visualizar el último Acuse de proceso de verificación del Artículo 69 realizado.";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
            oReportInfo.SQLStatement = _consulta;

            // Empty prompt list: this report asks the user nothing, and Save receives a list with
            // no entries.
            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            // The report row must be saved and its Id resolved before the attachment block,
            // because that Id becomes the attachment's IdSec.
            if (oReportInfo.ActualizarPorChk)
                result = oReportBAL.Save(oReportInfo, _LstReportQuestions);
            // Positive Id replaces Save's return, as in every other method here.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            // The attachment is written under the same flag as the report, so a report with saving
            // disabled keeps whatever .rpt is already attached.
            if (oReportInfo.ActualizarPorChk)
            {
                // The .rpt layout is compiled into the assembly as a resource; each run with
                // saving allowed overwrites the stored file with this copy.
                byte[] _fileData = Resources.AcuseVerificacionArticulo69;
                CLS_FileAttach oFileAttachBAL = new CLS_FileAttach();
                // Attachments are keyed by the table name "dbCONF_REPORTES" plus the report Id; if
                // result is still 0 here, the attachment is looked up and saved under 0.
                CLS_FileAttachInfo oAttach = oFileAttachBAL.GetFileAttach("dbCONF_REPORTES", result, false);
                // No stored attachment, or one with a non-positive Id, means a new one is built.
                if (oAttach == null || oAttach.Id <= 0)
                    oAttach = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = result };
                // ProgramSec and IdSec are assigned again after the branch so a reused attachment
                // is always tied to this table and report Id, whatever it held before.
                oAttach.ProgramSec = "dbCONF_REPORTES";
                oAttach.IdSec = result;
                // The attachment date is refreshed to the local time of each save.
                oAttach.AttachDate = DateTime.Now;
                // The file name is fixed, so repeated saves replace one attachment instead of
                // adding differently named files.
                oAttach.FileName = "AcuseVerificacionArticulo69.rpt";
                oAttach.FileData = _fileData;
                oFileAttachBAL.Save(oAttach);
            }

            return result;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte del Acuse de verificacion del Articulo 69B
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado.</returns>
        public int getOrCreateReportAcuseVerificacionArt69B()
        {
            // Article 69B version of the acknowledgement report; result again doubles as the
            // attachment key.
            int result = 0;

            CLS_MAESTRA data = new CLS_MAESTRA();

            // Placeholder single-row SELECT; the real output comes from the attached 69B .rpt
            // layout.
            string _consulta = @"Select 'Reporte interno para visualizar el último Acuse de proceso de verificación del Artículo 69B realizado' [Mensaje]";

            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();

            string _NombreReporte = "AcuseVerificacionArt69B";
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(_NombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
            {
                oReportInfo = new CLS_ReportInfo();
            }
            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte para visualizar el último Acuse de proceso de verificación del Artículo 69B realizado.";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
            oReportInfo.SQLStatement = _consulta;

            // No prompts for this report either.
            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            // Save first so the Id is known before the file is attached.
            if (oReportInfo.ActualizarPorChk)
                result = oReportBAL.Save(oReportInfo, _LstReportQuestions);
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            // Attachment refresh happens only when the report row itself may be updated.
            if (oReportInfo.ActualizarPorChk)
            {
                // Embedded 69B layout, written over any stored copy for this report.
                byte[] _fileData = Resources.AcuseVerificacionArticulo69B;
                CLS_FileAttach oFileAttachBAL = new CLS_FileAttach();
                // Same "dbCONF_REPORTES" plus report Id keying as the Article 69 acknowledgement.
                CLS_FileAttachInfo oAttach = oFileAttachBAL.GetFileAttach("dbCONF_REPORTES", result, false);
                if (oAttach == null || oAttach.Id <= 0)
                    oAttach = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = result };
                // Re-pin the keys on a reused attachment so it cannot point at another report.
                oAttach.ProgramSec = "dbCONF_REPORTES";
                oAttach.IdSec = result;
                oAttach.AttachDate = DateTime.Now;
                // Fixed file name for the 69B layout.
                oAttach.FileName = "AcuseVerificacionArticulo69B.rpt";
                oAttach.FileData = _fileData;
                // Persists the attachment; the return value is not used, so the method still
                // returns the report Id.
                oFileAttachBAL.Save(oAttach);
            }

            return result;
        }


        /// <summary>
        /// Obtener el nombre del archivo .rpt
        /// </summary>
        /// <param name="ReportName">El Nombre del reporte a buscar.</param>
        /// <returns>La ruta local del archivo .rpt que se mostrara en el reportViewerMain.</returns>
        public string LookForReportRPT(string ReportName)
        {
            // Resolves a report name to the local path of its .rpt file by way of the repository
            // Id.
            try
            {
                // Application.StartupPath is the directory of the running executable; it is passed
                // on as the base folder for the .rpt path.
                string appPath = Application.StartupPath; //The best way to get the path in which the executable is found and is running.
                string ReportNamePath = string.Empty;

                CLS_ReportInfo _ReportInfo = null;
                CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
                // Looks the report up by the same name key that the getOrCreate methods store.
                _ReportInfo = oReportBAL.GetReport(ReportName);

                // Unlike the getOrCreate methods, a missing report is an error here, raised with a
                // Spanish message; a found report with a non-positive Id still goes on to
                // GetRPTFilePath.
                if (_ReportInfo == null)
                    throw new Exception("No se ha encontrado el reporte.");

                // The path is built by CLS_ReportBAL from the startup folder and the report Id.
                return oReportBAL.GetRPTFilePath(appPath, _ReportInfo.Id);
            }
            catch (Exception ex)
            {
                // Any failure, including the not-found case above, is passed on to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Obtiene o Crea el reporte de Facturas Relacionadas con RFC's de Listas Negras AuditaNET Art 69.
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReporteFacturasAuditaNET()
        {

            // Stays 0 when the AuditaNET module is not registered, because then nothing is read or
            // saved.
            int _Res = 0;
            CLS_SatelliteBAL oChkNETBAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo oChkNETInfo = new CLS_SatelliteInfo();
            // The report is only registered when GetSatellite finds an "AuditaNET" entry; the
            // blank CLS_SatelliteInfo created on the line above is replaced by this lookup.
            oChkNETInfo = oChkNETBAL.GetSatellite("AuditaNET");

            // A null satellite skips everything and returns 0, so callers can use 0 to tell that
            // the module is absent or the report was not saved.
            if (oChkNETInfo != null)
            {
                CLS_Articulo69DAL oCLS_Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
                string nombreReporte = ReportNameFact_AuditaNET;
                // Looks the report up by the public AuditaNET invoice key.
                CLS_ReportInfo oReportInfo = oReportBAL.GetReport(nombreReporte);

                // Reuse the stored definition when its Id is positive, otherwise start a new one.
                if (oReportInfo == null || oReportInfo.Id <= 0)
                    oReportInfo = new CLS_ReportInfo();

                oReportInfo.Name = nombreReporte;
                oReportInfo.Description = "Reporte Facturas relacionas a RFC en listas Negras AuditaNET";
                oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

                // Invoice query shared with the Guardata report; the InvoicesModule argument
                // selects the AuditaNET variant.
                oReportInfo.SQLStatement = new ComprobantesDAL().GetFacturasGuardataAndAuditaNET(CLS_Enums_Info.InvoicesModule.AuditaNET);

                List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();
                // Both prompts of the invoice and payment reports are text fields marked as
                // required, unlike the verification reports above.
                _q1.FilterName = "@RFC";
                _q1.FilterPrompt = "RFC de proveedor o cliente";
                _q1.FieldType = "TEXTO";
                _q1.CompareOperator = "Igual a";
                // Marked as required, so the RFC must be supplied.
                _q1.Obligatorio = true;
                _LstReportQuestions.Add(_q1);

                // Second required text prompt naming the origin; its text lists Proveedores and
                // Clientes as the values.
                _q2.FilterName = "@Origen";
                _q2.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                _q2.FieldType = "TEXTO";
                _q2.CompareOperator = "Igual a";
                _q2.Obligatorio = true;
                _LstReportQuestions.Add(_q2);

                // Saved only when the stored definition permits updates.
                if (oReportInfo.ActualizarPorChk)
                    _Res = oReportBAL.Save(oReportInfo, _LstReportQuestions);

                // Existing positive Id replaces the Save result, as in the other methods.
                if (oReportInfo.Id > 0)

                    _Res = oReportInfo.Id;
            }

            // 0 here means the satellite was missing, or nothing was saved and no stored Id
            // existed.
            return _Res;
        }

        /// <summary>
        /// Obtiene o Crea el reporte de Pagos Relacionados con RFC's de Listas Negras AuditaNET Art 69.
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReportePagosAuditaNET()
        {
            // Payment-report registration for AuditaNET, gated on the satellite exactly like the
            // invoice report.
            CLS_SatelliteBAL oChkNETBAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo oChkNETInfo = new CLS_SatelliteInfo();

            // No "AuditaNET" satellite means the method returns 0 without touching the repository.
            oChkNETInfo = oChkNETBAL.GetSatellite("AuditaNET");
            int _Res = 0;
            if (oChkNETInfo != null)
            {
                CLS_Articulo69DAL oCLS_Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
                string nombreReporte = ReportNamePag_AuditaNET;
                // Lookup by the AuditaNET payment key.
                CLS_ReportInfo oReportInfo = oReportBAL.GetReport(nombreReporte);

                // Reuse the stored definition when its Id is positive, otherwise start a new one.
                if (oReportInfo == null || oReportInfo.Id <= 0)
                    oReportInfo = new CLS_ReportInfo();

                oReportInfo.Name = nombreReporte;
                oReportInfo.Description = "Reporte pagos relacionas a RFC en listas Negras AuditaNET";
                oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
                // Payment query from ComprobantesDAL, AuditaNET variant.
                oReportInfo.SQLStatement = new ComprobantesDAL().GetPagosGuardataAndAuditaNET(CLS_Enums_Info.InvoicesModule.AuditaNET);

                List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();
                // Same required @RFC and @Origen text prompts as the invoice report.
                _q1.FilterName = "@RFC";
                _q1.FilterPrompt = "RFC de proveedor o cliente";
                _q1.FieldType = "TEXTO";
                _q1.CompareOperator = "Igual a";
                _q1.Obligatorio = true;
                _LstReportQuestions.Add(_q1);

                _q2.FilterName = "@Origen";
                _q2.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                _q2.FieldType = "TEXTO";
                _q2.CompareOperator = "Igual a";
                _q2.Obligatorio = true;
                _LstReportQuestions.Add(_q2);

                // Save gate as elsewhere.
                if (oReportInfo.ActualizarPorChk)
                    _Res = oReportBAL.Save(oReportInfo, _LstReportQuestions);

                // Prefer the stored Id when positive.
                if (oReportInfo.Id > 0)

                    _Res = oReportInfo.Id;
            }

            return _Res;
        }

        ///<summary>
        /// Obtiene o Crea el reporte de Facturas Relacionadas con RFC's de Listas Negras Guardata Art 69.
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReporteFacturasGuardata()
        {
            // Guardata invoice report; registered only when a "Guardata" satellite exists.
            CLS_SatelliteBAL oChkNETBAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo oChkNETInfo = new CLS_SatelliteInfo();
            oChkNETInfo = oChkNETBAL.GetSatellite("Guardata");
            int _Res = 0;
            // Missing satellite: returns 0 and leaves the repository unchanged.
            if (oChkNETInfo != null)
            {
                CLS_Articulo69DAL oCLS_Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
                string nombreReporte = ReportNameFact_Guardata;
                // Lookup by the Guardata invoice key.
                CLS_ReportInfo oReportInfo = oReportBAL.GetReport(nombreReporte);

                if (oReportInfo == null || oReportInfo.Id <= 0)
                    oReportInfo = new CLS_ReportInfo();

                oReportInfo.Name = nombreReporte;
                oReportInfo.Description = "Reporte Facturas relacionas a RFC en listas Negras Guardata";
                oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
                // Shared invoice query, Guardata variant.
                oReportInfo.SQLStatement = new ComprobantesDAL().GetFacturasGuardataAndAuditaNET(CLS_Enums_Info.InvoicesModule.Guardata);

                List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();
                // Required RFC and origin text prompts, identical to the AuditaNET reports.
                _q1.FilterName = "@RFC";
                _q1.FilterPrompt = "RFC de proveedor o cliente";
                _q1.FieldType = "TEXTO";
                _q1.CompareOperator = "Igual a";
                _q1.Obligatorio = true;
                _LstReportQuestions.Add(_q1);

                _q2.FilterName = "@Origen";
                _q2.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                _q2.FieldType = "TEXTO";
                _q2.CompareOperator = "Igual a";
                _q2.Obligatorio = true;
                _LstReportQuestions.Add(_q2);

                // Save gate on ActualizarPorChk.
                if (oReportInfo.ActualizarPorChk)
                    _Res = oReportBAL.Save(oReportInfo, _LstReportQuestions);

                // Stored positive Id takes precedence.
                if (oReportInfo.Id > 0)

                    _Res = oReportInfo.Id;
            }

            return _Res;
        }

        ///<summary>
        /// Obtiene o Crea el reporte de Pagos Relacionados con RFC's de Listas Negras Guardata Art 69.
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReportePagosGuardata()
        {
            // Guardata payment report, gated on the "Guardata" satellite.
            CLS_SatelliteBAL oChkNETBAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo oChkNETInfo = new CLS_SatelliteInfo();
            oChkNETInfo = oChkNETBAL.GetSatellite("Guardata");
            int _Res = 0;
            if (oChkNETInfo != null)
            {
                CLS_Articulo69DAL oCLS_Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
                string nombreReporte = ReportNamePag_Guardata;
                // Lookup by the Guardata payment key.
                CLS_ReportInfo oReportInfo = oReportBAL.GetReport(nombreReporte);

                if (oReportInfo == null || oReportInfo.Id <= 0)
                    oReportInfo = new CLS_ReportInfo();

                oReportInfo.Name = nombreReporte;
                oReportInfo.Description = "Reporte pagos relacionas a RFC en listas Negras Guardata";
                oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
                // Payment query, Guardata variant.
                oReportInfo.SQLStatement = new ComprobantesDAL().GetPagosGuardataAndAuditaNET(CLS_Enums_Info.InvoicesModule.Guardata);

                List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();
                // Required RFC and origin text prompts.
                _q1.FilterName = "@RFC";
                _q1.FilterPrompt = "RFC de proveedor o cliente";
                _q1.FieldType = "TEXTO";
                _q1.CompareOperator = "Igual a";
                _q1.Obligatorio = true;
                _LstReportQuestions.Add(_q1);

                _q2.FilterName = "@Origen";
                _q2.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                _q2.FieldType = "TEXTO";
                _q2.CompareOperator = "Igual a";
                _q2.Obligatorio = true;
                _LstReportQuestions.Add(_q2);

                // Save gate as elsewhere.
                if (oReportInfo.ActualizarPorChk)
                    _Res = oReportBAL.Save(oReportInfo, _LstReportQuestions);

                // Stored positive Id takes precedence over Save's return.
                if (oReportInfo.Id > 0)

                    _Res = oReportInfo.Id;
            }

            return _Res;
        }

        /// <summary>
        /// Obtiene o Crea el reporte de Pagos Relacionados con RFC's de Listas Negras Guardata Art 69.
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReporteDetallesPagosGuardata()
        {
            // Guardata payment-detail report, also skipped entirely when no "Guardata" satellite
            // is found.
            CLS_SatelliteBAL oChkNETBAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo oChkNETInfo = new CLS_SatelliteInfo();
            oChkNETInfo = oChkNETBAL.GetSatellite("Guardata");
            int _Res = 0;
            if (oChkNETInfo != null)
            {
                CLS_Articulo69DAL oCLS_Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
                string nombreReporte = ReportNameDetPag_Guardata;
                // Stored under the payment-detail key, so it is a separate repository row from the
                // plain Guardata payment report.
                CLS_ReportInfo oReportInfo = oReportBAL.GetReport(nombreReporte);

                if (oReportInfo == null || oReportInfo.Id <= 0)
                    oReportInfo = new CLS_ReportInfo();

                oReportInfo.Name = nombreReporte;
                oReportInfo.Description = "Reporte pagos relacionas a RFC en listas Negras Guardata";
                oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
                // The statement and description are the same ones the plain Guardata payment
                // report uses; only the stored name tells the two apart.
                oReportInfo.SQLStatement = new ComprobantesDAL().GetPagosGuardataAndAuditaNET(CLS_Enums_Info.InvoicesModule.Guardata);

                List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();
                // Same required RFC and origin prompts as the payment report.
                _q1.FilterName = "@RFC";
                _q1.FilterPrompt = "RFC de proveedor o cliente";
                _q1.FieldType = "TEXTO";
                _q1.CompareOperator = "Igual a";
                _q1.Obligatorio = true;
                _LstReportQuestions.Add(_q1);

                _q2.FilterName = "@Origen";
                _q2.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                _q2.FieldType = "TEXTO";
                _q2.CompareOperator = "Igual a";
                _q2.Obligatorio = true;
                _LstReportQuestions.Add(_q2);

                // Save gate on ActualizarPorChk.
                if (oReportInfo.ActualizarPorChk)
                    _Res = oReportBAL.Save(oReportInfo, _LstReportQuestions);

                // Stored positive Id takes precedence.
                if (oReportInfo.Id > 0)

                    _Res = oReportInfo.Id;
            }

            return _Res;
        }

        /// <summary>
        /// Obtiene o Crea el reporte de Detalles de Pagos Relacionados con RFC's de Listas Negras Audita Art 69.
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReporteDetallesPagosAuditaNET()
        {
            // AuditaNET payment-detail report, gated on the "AuditaNET" satellite.
            CLS_SatelliteBAL oChkNETBAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo oChkNETInfo = new CLS_SatelliteInfo();

            oChkNETInfo = oChkNETBAL.GetSatellite("AuditaNET");
            int _Res = 0;
            if (oChkNETInfo != null)
            {
                CLS_Articulo69DAL oCLS_Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
                string nombreReporte = ReportNameDetPag_AuditaNET;
                // Lookup by the AuditaNET payment-detail key.
                CLS_ReportInfo oReportInfo = oReportBAL.GetReport(nombreReporte);

                if (oReportInfo == null || oReportInfo.Id <= 0)
                    oReportInfo = new CLS_ReportInfo();

                oReportInfo.Name = nombreReporte;
                oReportInfo.Description = "Reporte pagos relacionas a RFC en listas Negras AuditaNET";
                oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
                // Same AuditaNET payment statement as GetOrCreateReportePagosAuditaNET, stored
                // under the detail name.
                oReportInfo.SQLStatement = new ComprobantesDAL().GetPagosGuardataAndAuditaNET(CLS_Enums_Info.InvoicesModule.AuditaNET);

                List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();
                // Required RFC and origin prompts.
                _q1.FilterName = "@RFC";
                _q1.FilterPrompt = "RFC de proveedor o cliente";
                _q1.FieldType = "TEXTO";
                _q1.CompareOperator = "Igual a";
                _q1.Obligatorio = true;
                _LstReportQuestions.Add(_q1);

                _q2.FilterName = "@Origen";
                _q2.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                _q2.FieldType = "TEXTO";
                _q2.CompareOperator = "Igual a";
                _q2.Obligatorio = true;
                _LstReportQuestions.Add(_q2);

                // Save gate on ActualizarPorChk.
                if (oReportInfo.ActualizarPorChk)
                    _Res = oReportBAL.Save(oReportInfo, _LstReportQuestions);

                // Stored positive Id takes precedence.
                if (oReportInfo.Id > 0)

                    _Res = oReportInfo.Id;
            }

            return _Res;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Articulo 69 para mostrar el concentrado de RFC's por
        /// Division
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReportConcentradoXDivisionArticulo69()
        {
            // No satellite check here: this report is registered whether or not Guardata or
            // AuditaNET is present, since the satellite lookup result is never consulted.
            CLS_SatelliteBAL oChkNETBAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo oChkNETInfo = new CLS_SatelliteInfo();
            int _Res = 0;
            CLS_Articulo69DAL oCLS_Articulo69DAL = new CLS_Articulo69DAL();
            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string nombreReporte = "GetConcentradoArticulo69";
            // Looks up the Article 69 by-division summary under a literal name rather than one of
            // the public constants.
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(nombreReporte);

            // Reuse the stored definition when its Id is positive, otherwise start a new one.
            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = nombreReporte;
            oReportInfo.Description = "Reporte para obtener RFCs que se encuentran en el articulo 69, por division.";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
            // Statement from the Article 69 data layer's by-division query.
            oReportInfo.SQLStatement = new CLS_Articulo69DAL().GetConcentradoXDivisionA69();

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q3 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q4 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q5 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q6 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q7 = new CLS_ReportQuestionInfo();

            // Seven required prompts, added in this order; each numeric one documents its codes in
            // the prompt text, for example 0 = No and 1 = Sí for totals.
            _q1.FilterName = "@VerTotalFacturas";
            _q1.FilterPrompt = "Totales de facturas vigentes y canceladas(0 - No, 1 -Si).";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _q1.Obligatorio = true;
            _LstReportQuestions.Add(_q1);

            // Module selector: 0 Guardata, 1 AuditaNET, 2 both, per the prompt text.
            _q2.FilterName = "@Modulo";
            _q2.FilterPrompt = "Modulos (0 - Guardata, 1 - AuditaNET, 2 - Ambos)";
            _q2.FieldType = "NUMERO";
            _q2.CompareOperator = "Igual a";
            _q2.Obligatorio = true;
            _LstReportQuestions.Add(_q2);

            // Origin selector: 0 all, 1 suppliers, 2 clients.
            _q3.FilterName = "@ORIGEN";
            _q3.FilterPrompt = "Origen de datos(0 - Todos, 1 - Proveedores,2 - Clientes)";
            _q3.FieldType = "NUMERO";
            _q3.CompareOperator = "Igual a";
            _q3.Obligatorio = true;
            _LstReportQuestions.Add(_q3);

            // Division, source division and company are free-text prompts.
            _q4.FilterName = "@Division";
            _q4.FilterPrompt = "Division ala que pertenece.";
            _q4.FieldType = "TEXTO";
            _q4.CompareOperator = "Igual a";
            _q4.Obligatorio = true;
            _LstReportQuestions.Add(_q4);

            _q5.FilterName = "@DivisionOrigen";
            _q5.FilterPrompt = "Division Origen.";
            _q5.FieldType = "TEXTO";
            _q5.CompareOperator = "Igual a";
            _q5.Obligatorio = true;
            _LstReportQuestions.Add(_q5);

            _q6.FilterName = "@Empresa";
            _q6.FilterPrompt = "Nombre de le empresa.";
            _q6.FieldType = "TEXTO";
            _q6.CompareOperator = "Igual a";
            _q6.Obligatorio = true;
            _LstReportQuestions.Add(_q6);

            // Final numeric switch for whether details are included (0 no, 1 yes).
            _q7.FilterName = "@Detalles";
            _q7.FilterPrompt = "Reporte con detalles(0 - No, 1 -Si).";
            _q7.FieldType = "NUMERO";
            _q7.CompareOperator = "Igual a";
            _q7.Obligatorio = true;
            _LstReportQuestions.Add(_q7);

            // Save only when the stored definition allows it.
            if (oReportInfo.ActualizarPorChk)
                _Res = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                _Res = oReportInfo.Id;

            return _Res;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Articulo 69B para mostrar el concentrado de RFC's por
        /// Division
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReportConcentradoXDivisionArticulo69B()
        {
            // Article 69B by-division summary; like the Article 69 version, it does not depend on
            // any satellite being registered.
            CLS_SatelliteBAL oChkNETBAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo oChkNETInfo = new CLS_SatelliteInfo();
            int _Res = 0;
            CLS_Articulo69DAL oCLS_Articulo69DAL = new CLS_Articulo69DAL();
            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string nombreReporte = "GetConcentradoArticulo69B";
            // Looked up under the literal name GetConcentradoArticulo69B.
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(nombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = nombreReporte;
            oReportInfo.Description = "Reporte para obtener RFCs que se encuentran en el articulo 69B, por division.";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
            // Statement from the Article 69B data layer; the seven prompts below match the Article
            // 69 version field for field.
            oReportInfo.SQLStatement = new CLS_Articulo69BDAL().GetConcentradoXDivisionA69B();

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q3 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q4 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q5 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q6 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q7 = new CLS_ReportQuestionInfo();

            // Prompts are in the same order and with the same codes as
            // GetOrCreateReportConcentradoXDivisionArticulo69.
            _q1.FilterName = "@VerTotalFacturas";
            _q1.FilterPrompt = "Totales de facturas vigentes y canceladas(0 - No, 1 -Si).";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _q1.Obligatorio = true;
            _LstReportQuestions.Add(_q1);

            _q2.FilterName = "@Modulo";
            _q2.FilterPrompt = "Modulos (0 - Guardata, 1 - AuditaNET, 2 - Ambos)";
            _q2.FieldType = "NUMERO";
            _q2.CompareOperator = "Igual a";
            _q2.Obligatorio = true;
            _LstReportQuestions.Add(_q2);

            _q3.FilterName = "@ORIGEN";
            _q3.FilterPrompt = "Origen de datos(0 - Todos, 1 - Proveedores,2 - Clientes)";
            _q3.FieldType = "NUMERO";
            _q3.CompareOperator = "Igual a";
            _q3.Obligatorio = true;
            _LstReportQuestions.Add(_q3);

            _q4.FilterName = "@Division";
            _q4.FilterPrompt = "Division ala que pertenece.";
            _q4.FieldType = "TEXTO";
            _q4.CompareOperator = "Igual a";
            _q4.Obligatorio = true;
            _LstReportQuestions.Add(_q4);

            _q5.FilterName = "@DivisionOrigen";
            _q5.FilterPrompt = "Division Origen.";
            _q5.FieldType = "TEXTO";
            _q5.CompareOperator = "Igual a";
            _q5.Obligatorio = true;
            _LstReportQuestions.Add(_q5);

            _q6.FilterName = "@Empresa";
            _q6.FilterPrompt = "Nombre de le empresa.";
            _q6.FieldType = "TEXTO";
            _q6.CompareOperator = "Igual a";
            _q6.Obligatorio = true;
            _LstReportQuestions.Add(_q6);

            _q7.FilterName = "@Detalles";
            _q7.FilterPrompt = "Reporte con detalles(0 - No, 1 -Si).";
            _q7.FieldType = "NUMERO";
            _q7.CompareOperator = "Igual a";
            _q7.Obligatorio = true;
            _LstReportQuestions.Add(_q7);

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                _Res = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                _Res = oReportInfo.Id;

            return _Res;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Informacion del Articulo 69B DOF Verificacion resultado General
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado</returns>
        public int getOrCreateReportVerificationResultGeneralDOF69B()
        {
            // Helper used only to resolve the real object names of the tables that the embedded
            // script refers to; it receives this instance's ConnectionString.
            CLS_MAESTRA data = new CLS_MAESTRA()
            {
                ConnectionString = ConnectionString,
            };
            // Returned as 0 unless a save happens or the stored report has a positive Id.
            int result = 0;
            CLS_RFCDOF69BDAL oRFCDOF69BDAL = new CLS_RFCDOF69BDAL();

            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string _NombreReporte = "GetLoadGeneralDOFA69B";
            // Embedded SQL Server script for this report; when present, it takes priority over the
            // data-layer query.
            string _useSpScript = Resources.usp_RPT_REPORTE_GETLOADGENERALDOFA69B.ToString();
            // Lookup by the literal name GetLoadGeneralDOFA69B.
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(_NombreReporte);

            // Reuse the stored definition when its Id is positive, otherwise start a new one.
            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte Resultados de Verificacion General DOF A69B";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
            // A non-empty resource is used after placeholder substitution; a null or empty one
            // falls back to the DOF data-layer query in the else branch.
            if (!String.IsNullOrEmpty(_useSpScript))
            {
                //Obtenemos los object names de las tablas.
                var _RFCDOF69BTableName = data.GetHeaderTableName("RFCDOF69B");
                // Each logical table name is resolved to its object name, so the script works
                // whatever names the tables carry in this installation.
                var _eClientName = data.GetHeaderTableName("eClient");
                var _eSupplierName = data.GetHeaderTableName("eSupplier");
                var _DigArt69Name = data.GetHeaderTableName("Digitalizador_Articulo69");
                //Reemplazamos en el script de SQLSERVER los object names.
                _useSpScript = _useSpScript.Replace("@ECLIENT", _eClientName);
                // string.Replace is ordinal and case-sensitive and replaces every occurrence, so
                // tokens in the script must match exactly, for example "@PROVEEDOR" in upper case.
                _useSpScript = _useSpScript.Replace("@PROVEEDOR", _eSupplierName);
                _useSpScript = _useSpScript.Replace("@RFCDOF69B", _RFCDOF69BTableName);
                _useSpScript = _useSpScript.Replace("@DIGARTICULO69", _DigArt69Name);
                // The stored statement is the fully substituted script; the placeholders never
                // reach the repository.
                oReportInfo.SQLStatement = _useSpScript;
            }
            else
            {
                // Fallback when the resource is empty: the general DOF list query from
                // CLS_RFCDOF69BDAL.
                oReportInfo.SQLStatement = oRFCDOF69BDAL.GetListaRFCDOFGeneral69B();
            }

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();

            // Same optional @VERIFICAR and @ORIGEN numeric prompts as the other
            // verification-result reports.
            _q1.FilterName = "@VERIFICAR";
            _q1.FilterPrompt = "Verificar(0) o Visualizar (1)";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            _q2.FilterName = "@ORIGEN";
            _q2.FilterPrompt = "Origen de datos(0,1,2)";
            _q2.FieldType = "NUMERO";
            _q2.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q2);

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                result = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Informacion del Articulo 69B Notificaciones Verificacion resultado General
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado</returns>
        public int getOrCreateReportVerificationResultGeneralNOT69B()
        {
            // 69B notifications, general results, following the standard get-or-save flow.
            int result = 0;
            CLS_RFCNotificaciones69BDAL oRFCNOT69BDAL = new CLS_RFCNotificaciones69BDAL();

            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string _NombreReporte = "GetLoadGeneralNOTA69B";
            // Lookup by the literal name GetLoadGeneralNOTA69B.
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(_NombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte Resultados de Verificacion General Notificaciones A69B";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // Statement from the 69B notifications data layer.
            oReportInfo.SQLStatement = oRFCNOT69BDAL.GetListaRFCNOTGeneral69B();

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();

            // Standard verification prompts: @VERIFICAR (0 verify, 1 view) and @ORIGEN (0, 1, 2).
            _q1.FilterName = "@VERIFICAR";
            _q1.FilterPrompt = "Verificar(0) o Visualizar (1)";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            _q2.FilterName = "@ORIGEN";
            _q2.FilterPrompt = "Origen de datos(0,1,2)";
            _q2.FieldType = "NUMERO";
            _q2.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q2);

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                result = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Informacion del Articulo 69B DOF Verificacion resultado Individual
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado.</returns>
        public int getOrCreateReportVerificationResultIndividualDOF69B()
        {
            // 69B DOF individual results; unlike the general DOF report, the SQL always comes from
            // the data layer, with no resource script or name substitution.
            int result = 0;
            CLS_RFCDOF69BDAL oRFCDOF69BDAL = new CLS_RFCDOF69BDAL();

            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string _NombreReporte = "GetLoadIndividualDOFA69B";
            // Lookup by the literal name GetLoadIndividualDOFA69B.
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(_NombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte Resultados de Verificacion Individual DOF A69B";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // Individual DOF list query.
            oReportInfo.SQLStatement = oRFCDOF69BDAL.GetListaRFCDOFIndividual69B();

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();

            // Standard verification prompts.
            _q1.FilterName = "@VERIFICAR";
            _q1.FilterPrompt = "Verificar(0) o Visualizar (1)";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            _q2.FilterName = "@ORIGEN";
            _q2.FilterPrompt = "Origen de datos(0,1,2)";
            _q2.FieldType = "NUMERO";
            _q2.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q2);

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                result = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Informacion del Articulo 69B Notificaciones Verificacion resultado Individual
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado</returns>
        public int getOrCreateReportVerificationResultIndividualNOT69B()
        {
            // 69B notifications, individual results, using the standard flow.
            int result = 0;
            CLS_RFCNotificaciones69BDAL oRFCNOT69BDAL = new CLS_RFCNotificaciones69BDAL();

            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string _NombreReporte = "GetLoadIndividualNOTA69B";
            // Lookup by the literal name GetLoadIndividualNOTA69B.
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(_NombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte Resultados de Verificacion Individual A69B";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // Individual notifications query from CLS_RFCNotificaciones69BDAL.
            oReportInfo.SQLStatement = oRFCNOT69BDAL.GetListaRFNOTIndividual69B();

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();

            // Standard verification prompts.
            _q1.FilterName = "@VERIFICAR";
            _q1.FilterPrompt = "Verificar(0) o Visualizar (1)";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            _q2.FilterName = "@ORIGEN";
            _q2.FilterPrompt = "Origen de datos(0,1,2)";
            _q2.FieldType = "NUMERO";
            _q2.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q2);

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                result = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        /// <summary>
        /// Crea o actualiza el reporte de Concentrado por Division Encabezado de Listas Negras.
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReportConcentradoXDivisionArticulo69And69BHeader()
        {
            // Header part of the combined 69/69B by-division summary; registered regardless of
            // satellites.
            CLS_SatelliteBAL oChkNETBAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo oChkNETInfo = new CLS_SatelliteInfo();
            int _Res = 0;
            CLS_Articulo69DAL oCLS_Articulo69DAL = new CLS_Articulo69DAL();
            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string nombreReporte = "GetConcentradoArticulo69by69BHeader";
            // Lookup by the literal name GetConcentradoArticulo69by69BHeader.
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(nombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = nombreReporte;
            oReportInfo.Description = "Reporte para obtener RFCs que se encuentran en el articulo 69-69B, por division Encabezado.";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
            // Header script from ComprobantesDAL.
            oReportInfo.SQLStatement = new ComprobantesDAL().GetScriptsConcentratedHeader();

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q3 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q4 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q5 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q6 = new CLS_ReportQuestionInfo();

            // Six required prompts identify the company by RFC and name, then the article, origin
            // and divisions.
            _q1.FilterName = "@RFCEMPRESA";
            _q1.FilterPrompt = "RFC Empresa.";
            _q1.FieldType = "TEXTO";
            _q1.CompareOperator = "Igual a";
            _q1.Obligatorio = true;
            _LstReportQuestions.Add(_q1);

            _q2.FilterName = "@EMPRESA";
            _q2.FilterPrompt = "Empresa.";
            _q2.FieldType = "TEXTO";
            _q2.CompareOperator = "Igual a";
            _q2.Obligatorio = true;
            _LstReportQuestions.Add(_q2);

            // Article selector shared by the combined reports: 0 means Article 69, 1 means 69B.
            _q3.FilterName = "@CURRENTARTICLE";
            _q3.FilterPrompt = "Articulo(0 - 69, 1 -69B).";
            _q3.FieldType = "NUMERO";
            _q3.CompareOperator = "Igual a";
            _q3.Obligatorio = true;
            _LstReportQuestions.Add(_q3);

            // Origin codes as in the other summaries: 0 all, 1 suppliers, 2 clients.
            _q4.FilterName = "@ORIGINTYPE";
            _q4.FilterPrompt = "Origen(0 - Todos, 1 - Proveedores,2 - Clientes)";
            _q4.FieldType = "NUMERO";
            _q4.CompareOperator = "Igual a";
            _q4.Obligatorio = true;
            _LstReportQuestions.Add(_q4);

            // Division and source division are free text.
            _q5.FilterName = "@DIVISION";
            _q5.FilterPrompt = "Division.";
            _q5.FieldType = "TEXTO";
            _q5.CompareOperator = "Igual a";
            _q5.Obligatorio = true;
            _LstReportQuestions.Add(_q5);

            _q6.FilterName = "@DIVISIONORIGEN";
            _q6.FilterPrompt = "Division Origen.";
            _q6.FieldType = "TEXTO";
            _q6.CompareOperator = "Igual a";
            _q6.Obligatorio = true;
            _LstReportQuestions.Add(_q6);

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                _Res = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                _Res = oReportInfo.Id;

            return _Res;
        }

        /// <summary>
        /// Crea o actualiza el reporte de Concentrado por Division Details de Listas Negras.
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReportConcentradoXDivisionArticulo69And69BDetails()
        {
            // Detail part of the combined by-division summary, paired with the header report
            // above.
            CLS_SatelliteBAL oChkNETBAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo oChkNETInfo = new CLS_SatelliteInfo();
            int _Res = 0;
            CLS_Articulo69DAL oCLS_Articulo69DAL = new CLS_Articulo69DAL();
            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string nombreReporte = "GetConcentradoArticulo69by69BDetails";
            // Lookup by the literal name GetConcentradoArticulo69by69BDetails.
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(nombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = nombreReporte;
            oReportInfo.Description = "Reporte para obtener RFCs que se encuentran en el articulo 69-69B, por division Detalles.";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
            // Details script from ComprobantesDAL.
            oReportInfo.SQLStatement = new ComprobantesDAL().GetScriptsConcentratedDetails();

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q3 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q4 = new CLS_ReportQuestionInfo();

            // Four required prompts: company RFC, article, origin and module.
            _q1.FilterName = "@RFC";
            _q1.FilterPrompt = "RFC Empresa.";
            _q1.FieldType = "TEXTO";
            _q1.CompareOperator = "Igual a";
            _q1.Obligatorio = true;
            _LstReportQuestions.Add(_q1);

            // Article code uses the same 0/1 convention as the header report.
            _q2.FilterName = "@CURRENTARTICLE";
            _q2.FilterPrompt = "Articulo(0 - 69, 1 -69B).";
            _q2.FieldType = "NUMERO";
            _q2.CompareOperator = "Igual a";
            _q2.Obligatorio = true;
            _LstReportQuestions.Add(_q2);

            _q3.FilterName = "@ORIGINTYPE";
            _q3.FilterPrompt = "Origen(0 - Todos, 1 - Proveedores,2 - Clientes)";
            _q3.FieldType = "NUMERO";
            _q3.CompareOperator = "Igual a";
            _q3.Obligatorio = true;
            _LstReportQuestions.Add(_q3);

            // Module codes: 0 Guardata, 1 AuditaNET, 2 both.
            _q4.FilterName = "@MODULO";
            _q4.FilterPrompt = "Modulos (0 - Guardata, 1 - AuditaNET, 2 - Ambos)";
            _q4.FieldType = "NUMERO";
            _q4.CompareOperator = "Igual a";
            _q4.Obligatorio = true;
            _LstReportQuestions.Add(_q4);

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                _Res = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                _Res = oReportInfo.Id;

            return _Res;
        }

        /// <summary>
        /// Obtiene o Crea el reporte de Concentrado por Division Articulo 69 & Articulo 69B.
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReportConcentradoXDivisionHeaderAndDetails()
        {

            // Combined header-and-details summary, registered without any satellite check.
            CLS_SatelliteBAL oChkNETBAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo oChkNETInfo = new CLS_SatelliteInfo();
            int _Res = 0;
            CLS_Articulo69DAL oCLS_Articulo69DAL = new CLS_Articulo69DAL();
            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string nombreReporte = "GetConcentradoHeaderAndDetails";
            // Lookup by the literal name GetConcentradoHeaderAndDetails.
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(nombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = nombreReporte;
            oReportInfo.Description = "Reporte para concentrado, por division encabezado + detalles.";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
            // Combined script from ComprobantesDAL.
            oReportInfo.SQLStatement = new ComprobantesDAL().GetScriptsConcentratedHeaderAndDetails();

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();

            // Two required prompts: the 0/1 article code and the module.
            _q1.FilterName = "@CURRENTARTICLE";
            _q1.FilterPrompt = "Articulo(0 - 69, 1 -69B).";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _q1.Obligatorio = true;
            _LstReportQuestions.Add(_q1);

            // Module is declared as a text field here, while its prompt text lists only 0 Guardata
            // and 1 AuditaNET.
            _q2.FilterName = "@MODULE";
            _q2.FilterPrompt = "Modulos (0 - Guardata, 1 - AuditaNET)";
            _q2.FieldType = "TEXTO";
            _q2.CompareOperator = "Igual a";
            _q2.Obligatorio = true;
            _LstReportQuestions.Add(_q2);

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                _Res = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                _Res = oReportInfo.Id;

            return _Res;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Informacion del Articulo 69 & Art 69B - Bitacora de Verificacion. 
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado.</returns>
        public int GetOrCreateReportBitacoraVerification69And69B()
        {
            // Verification log for both articles, stored under the public ReportNameBitacoras key;
            // no satellite check.
            CLS_SatelliteBAL oChkNETBAL = new CLS_SatelliteBAL();
            CLS_SatelliteInfo oChkNETInfo = new CLS_SatelliteInfo();
            int _Res = 0;
            CLS_Articulo69DAL oCLS_Articulo69DAL = new CLS_Articulo69DAL();
            CLS_ReportBAL oReportBAL = new CLS_ReportBAL();
            string nombreReporte = ReportNameBitacoras;
            // Lookup by the public ReportNameBitacoras key.
            CLS_ReportInfo oReportInfo = oReportBAL.GetReport(nombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = nombreReporte;
            oReportInfo.Description = "Reporte de bitacoras de verificacion.";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;
            // Log query from the Article 69 data layer, covering both articles.
            oReportInfo.SQLStatement = new CLS_Articulo69DAL().GetBitacoraVerification69And69B();

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();
            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q3 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q4 = new CLS_ReportQuestionInfo();
            // Required article code, 0 for Article 69 and 1 for 69B.
            _q1.FilterName = "@ARTICULO";
            _q1.FilterPrompt = "Articulo(0 - 69, 1 -69B).";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _q1.Obligatorio = true;
            _LstReportQuestions.Add(_q1);

            // Company and division of origin are required text prompts.
            _q2.FilterName = "@EMPRESA";
            _q2.FilterPrompt = "Empresa Origen";
            _q2.FieldType = "TEXTO";
            _q2.CompareOperator = "Igual a";
            _q2.Obligatorio = true;
            _LstReportQuestions.Add(_q2);

            _q3.FilterName = "@DIVISION";
            _q3.FilterPrompt = "Division de la Empresa";
            _q3.FieldType = "TEXTO";
            _q3.CompareOperator = "Igual a";
            _q3.Obligatorio = true;
            _LstReportQuestions.Add(_q3);

            // Load switch: per the prompt, 0 loads data and 1 does not.
            _q4.FilterName = "@CARGAR";
            _q4.FilterPrompt = "Cargar (0 - Con carga de datos , 1 - Sin cargar datos)";
            _q4.FieldType = "NUMERO";
            _q4.CompareOperator = "Igual a";
            _q4.Obligatorio = true;
            _LstReportQuestions.Add(_q4);

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                _Res = oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                _Res = oReportInfo.Id;

            return _Res;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Resumen Generador que contiene registros de consultas y afectaciones
        /// realizadas por los usuarios de Verificacion A69B General
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado</returns>
        public int getOrCreateReportSummaryGeneral69B()
        {
            // Returned as 0 unless a save happens or a stored positive Id exists.
            int result = 0;
            // Supplies the summary SQL; despite the variable name, this is the business-layer
            // class CLS_ResumenGenLNBAL.
            CLS_ResumenGenLNBAL _oResumenGenLNDAL = new CLS_ResumenGenLNBAL();

            CLS_ReportBAL _oReportBAL = new CLS_ReportBAL();

            #region Llenamos propiedades ReportInfo

            // Stored under the public ReportSummaryGeneral69B key.
            string _NombreReporte = ReportSummaryGeneral69B;

            // Look the report up by that key; a null result or non-positive Id starts a new
            // definition.
            CLS_ReportInfo oReportInfo = _oReportBAL.GetReport(_NombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte resumen de verificacion general A69B";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // General 69B summary script.
            oReportInfo.SQLStatement = _oResumenGenLNDAL.ScriptsLoadResumenGeneral69B();

            #endregion Llenamos propiedades ReportInfo

            #region Llenamos preguntas del reporte

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();

            // Same optional verification and origin prompts as the result reports.
            _q1.FilterName = "@VERIFICAR";
            _q1.FilterPrompt = "Verificar(0) o Visualizar (1)";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            _q2.FilterName = "@ORIGEN";
            _q2.FilterPrompt = "Origen de datos(0,1,2)";
            _q2.FieldType = "NUMERO";
            _q2.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q2);

            #endregion Llenamos preguntas del reporte

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                result = _oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Resumen Generador que contiene registros de consultas y afectaciones
        /// realizadas por los usuarios de Verificacion A69B Individual
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado</returns>
        public int getOrCreateReportSummaryIndividual69B()
        {
            // Individual counterpart of the general 69B summary, with the same flow and prompts.
            int result = 0;
            CLS_ResumenGenLNBAL _oResumenGenLNDAL = new CLS_ResumenGenLNBAL();

            CLS_ReportBAL _oReportBAL = new CLS_ReportBAL();

            #region Llenamos propiedades ReportInfo

            // Stored under the public ReportSummaryIndividual69B key.
            string _NombreReporte = ReportSummaryIndividual69B;

            CLS_ReportInfo oReportInfo = _oReportBAL.GetReport(_NombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte resumen de verificacion individual A69B";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // Individual 69B summary script from the same class.
            oReportInfo.SQLStatement = _oResumenGenLNDAL.ScriptsLoadResumenIndividual69B();

            #endregion Llenamos propiedades ReportInfo

            #region Llenamos preguntas del reporte

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();
            CLS_ReportQuestionInfo _q2 = new CLS_ReportQuestionInfo();

            // Optional verification and origin prompts.
            _q1.FilterName = "@VERIFICAR";
            _q1.FilterPrompt = "Verificar(0) o Visualizar (1)";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            _q2.FilterName = "@ORIGEN";
            _q2.FilterPrompt = "Origen de datos(0,1,2)";
            _q2.FieldType = "NUMERO";
            _q2.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q2);

            #endregion Llenamos preguntas del reporte

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                result = _oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Nuevos RFCs de Listas Negras Art 69.
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado</returns>
        public int getOrCreateReportNewRFCSA69()
        {
            // The new-RFC reports below differ only in key, description and script source; each
            // asks for a single @RANGO value.
            int result = 0;
            CLS_Articulo69BAL oCLS_Articulo69BAL = new CLS_Articulo69BAL();

            CLS_ReportBAL _oReportBAL = new CLS_ReportBAL();

            #region Llenamos propiedades ReportInfo

            // Stored under the public ReportNewRFCA69 key.
            string _NombreReporte = ReportNewRFCA69;

            CLS_ReportInfo oReportInfo = _oReportBAL.GetReport(_NombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte de Nuevos RFC Listas Negras A69";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // Article 69 new-RFC script from CLS_Articulo69BAL.
            oReportInfo.SQLStatement = oCLS_Articulo69BAL.ScriptsNewRFCsA69();

            #endregion Llenamos propiedades ReportInfo

            #region Llenamos preguntas del reporte

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();

            // Only prompt: a numeric range of days to check, not marked as required.
            _q1.FilterName = "@RANGO";
            _q1.FilterPrompt = "Rango de dias a validar.";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            #endregion Llenamos preguntas del reporte

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                result = _oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Nuevos RFCs de Listas Negras Art 69B.
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado</returns>
        public int getOrCreateReportNewRFCSA69B()
        {
            // Article 69B new-RFC report, sourced from CLS_Articulo69B_BAL.
            int result = 0;
            CLS_Articulo69B_BAL oCLS_Articulo69B_BAL = new CLS_Articulo69B_BAL();

            CLS_ReportBAL _oReportBAL = new CLS_ReportBAL();

            #region Llenamos propiedades ReportInfo

            // Stored under the public ReportNewRFCA69B key.
            string _NombreReporte = ReportNewRFCA69B;

            CLS_ReportInfo oReportInfo = _oReportBAL.GetReport(_NombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte de Nuevos RFC Listas Negras A69B";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // Article 69B new-RFC script.
            oReportInfo.SQLStatement = oCLS_Articulo69B_BAL.ScriptsNewRFCsA69B();

            #endregion Llenamos propiedades ReportInfo

            #region Llenamos preguntas del reporte

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();

            // Single numeric day-range prompt.
            _q1.FilterName = "@RANGO";
            _q1.FilterPrompt = "Rango de dias a validar.";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            #endregion Llenamos preguntas del reporte

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                result = _oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Nuevos RFCs de Listas Negras Art 69B DOF
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado</returns>
        public int getOrCreateReportNewRFCSDOFA69B()
        {
            // DOF 69B new-RFC report, sourced from CLS_RFCDOF69BBAL.
            int result = 0;
            CLS_RFCDOF69BBAL oCLS_RFCDOF69BBAL = new CLS_RFCDOF69BBAL();

            CLS_ReportBAL _oReportBAL = new CLS_ReportBAL();

            #region Llenamos propiedades ReportInfo

            // Stored under the public ReportNewRFCDOF69B key.
            string _NombreReporte = ReportNewRFCDOF69B;

            CLS_ReportInfo oReportInfo = _oReportBAL.GetReport(_NombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte de Nuevos RFC Listas Negras DOF A69B";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // DOF new-RFC script.
            oReportInfo.SQLStatement = oCLS_RFCDOF69BBAL.ScriptsNewRFCsDOFA69B();

            #endregion Llenamos propiedades ReportInfo

            #region Llenamos preguntas del reporte

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();

            // Single numeric day-range prompt.
            _q1.FilterName = "@RANGO";
            _q1.FilterPrompt = "Rango de dias a validar.";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            #endregion Llenamos preguntas del reporte

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                result = _oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        /// <summary>
        /// Obtiene o Crea el Reporte de Nuevos RFCs de Listas Negras Art 69B Notificaciones
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado</returns>
        public int getOrCreateReportNewRFCSNOTA69B()
        {
            // Notifications 69B new-RFC report, sourced from CLS_RFCNotificaciones69BBAL.
            int result = 0;
            CLS_RFCNotificaciones69BBAL oCLS_RFCNotificaciones69BBAL = new CLS_RFCNotificaciones69BBAL();

            CLS_ReportBAL _oReportBAL = new CLS_ReportBAL();

            #region Llenamos propiedades ReportInfo

            // Stored under the public ReportNewRFCNOT69B key.
            string _NombreReporte = ReportNewRFCNOT69B;

            CLS_ReportInfo oReportInfo = _oReportBAL.GetReport(_NombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte de Nuevos RFC Listas Negras NOT A69B";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // Notifications new-RFC script.
            oReportInfo.SQLStatement = oCLS_RFCNotificaciones69BBAL.ScriptsNewRFCsNOTA69B();

            #endregion Llenamos propiedades ReportInfo

            #region Llenamos preguntas del reporte

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();

            // Single numeric day-range prompt.
            _q1.FilterName = "@RANGO";
            _q1.FilterPrompt = "Rango de dias a validar.";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            #endregion Llenamos preguntas del reporte

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                result = _oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }


        /// <summary>
        /// Obtiene o Crea el Reporte de Nuevos RFCs de Listas Negras Art 69B Resumen con rango de fechas.
        /// </summary>
        /// <returns>El Id del reporte actualizado o creado</returns>
        public int getOrCreateReportNewRFCSResumenA69B()
        {
            // 69B new-RFC summary, sourced from CLS_ResumenGenLNBAL like the other summary
            // reports.
            int result = 0;
            CLS_ResumenGenLNBAL oCLS_ResumenGenLNBAL = new CLS_ResumenGenLNBAL();

            CLS_ReportBAL _oReportBAL = new CLS_ReportBAL();

            #region Llenamos propiedades ReportInfo

            // Stored under the public ReportNewRFCResumen69B key.
            string _NombreReporte = ReportNewRFCResumen69B;

            CLS_ReportInfo oReportInfo = _oReportBAL.GetReport(_NombreReporte);

            if (oReportInfo == null || oReportInfo.Id <= 0)
                oReportInfo = new CLS_ReportInfo();

            oReportInfo.Name = _NombreReporte;
            oReportInfo.Description = "Reporte de Nuevos RFCs Resumen A69B";
            oReportInfo.ReportType = CLS_ReportInfo.eReportType.BasadoEnUnSelect;

            // Summary new-RFC script.
            oReportInfo.SQLStatement = oCLS_ResumenGenLNBAL.ScriptsNewRFCsResumenA69B();

            #endregion Llenamos propiedades ReportInfo

            #region Llenamos preguntas del reporte

            List<CLS_ReportQuestionInfo> _LstReportQuestions = new List<CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo _q1 = new CLS_ReportQuestionInfo();

            // The date range is asked for as a single number of days, like the other new-RFC
            // reports.
            _q1.FilterName = "@RANGO";
            _q1.FilterPrompt = "Rango de dias a validar.";
            _q1.FieldType = "NUMERO";
            _q1.CompareOperator = "Igual a";
            _LstReportQuestions.Add(_q1);

            #endregion Llenamos preguntas del reporte

            // Save gate on ActualizarPorChk.
            if (oReportInfo.ActualizarPorChk)
                result = _oReportBAL.Save(oReportInfo, _LstReportQuestions);

            // Stored positive Id takes precedence; otherwise Save's result or 0 is returned.
            if (oReportInfo.Id > 0)
                result = oReportInfo.Id;

            return result;
        }

        #endregion Reportes para obtener o crear reportes del reposito.
    }
}
