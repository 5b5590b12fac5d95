/*
 * Keeps the report catalog's definitions of the Article 69 and 69B blacklist reports in step with
 * the code. Each getOrCreate method looks its report up by a fixed name through CLS_ReportBAL and
 * falls back to a blank CLS_ReportInfo. It then overwrites the name, description, type and SQL
 * text, builds its prompt questions, and saves only when the definition's ActualizarPorChk flag is
 * set. SQL comes from data-layer or business-layer script builders, or from embedded resources
 * whose table placeholders CLS_MAESTRA fills in. Six invoice and payment methods first require a
 * satellite record, and the two acknowledgment methods also store an embedded .rpt layout as an
 * attachment.
 */
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Comprobantes;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Notificaciones;
using LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.Linq;
using static LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Holds no data between calls apart from ConnectionString. Every method creates its own
    /// CLS_ReportBAL and helper objects, so one instance can be reused for any number of calls in
    /// any order. The getOrCreate methods return a report id, where 0 means no definition was found
    /// or saved. They rethrow failures as a new Exception whose message starts with the class and
    /// method name.
    /// </summary>
    public class CLS_ReportsBAL
    {
        #region Propiedades
        /// <summary>
        /// Set from CONFIG.SystemConnectionString by the constructor. Within this class it is read
        /// only by getOrCreateReportVerificationResultGeneralDOF69B, which hands it to CLS_MAESTRA.
        /// Every other helper here is constructed without it.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// The catalog names below are both the lookup key passed to GetReport and the value
        /// written back to ReportInfo.Name. Renaming one makes the next call search for the new
        /// name, so the row saved under the old name is no longer found and a new definition is
        /// built. They are public constants, so other code can refer to the same names.
        /// </summary>
        public const string ReportNameFact_AuditaNET = "GetFacturasLN_AuditaNET";

        /// <summary>
        /// Payments report for AuditaNET, registered by GetOrCreateReportePagosAuditaNET only when
        /// the AuditaNET satellite exists.
        /// </summary>
        public const string ReportNamePag_AuditaNET = "GetPagosLN_AuditaNET";

        /// <summary>
        /// Invoice report for Guardata, registered by GetOrCreateReporteFacturasGuardata only when
        /// the Guardata satellite exists.
        /// </summary>
        public const string ReportNameFact_Guardata = "GetFacturasLN_Guardata";

        public const string ReportNamePag_Guardata = "GetPagosLN_Guardata";

        /// <summary>
        /// Detailed Guardata payments report. It is stored with the same SQL builder call as
        /// ReportNamePag_Guardata but under this separate name, so the two are looked up as
        /// independent catalog entries.
        /// </summary>
        public const string ReportNameDetPag_Guardata = "GetPagosDETLN_Guardata";

        /// <summary>
        /// AuditaNET counterpart of ReportNameDetPag_Guardata, paired in the same way with
        /// ReportNamePag_AuditaNET.
        /// </summary>
        public const string ReportNameDetPag_AuditaNET = "GetPagosDETLN_AuditaNET";

        /// <summary>
        /// Verification log report registered by GetOrCreateReportBitacoraVerification69And69B.
        /// </summary>
        public const string ReportNameBitacoras = "GetBitacoraVerification69And69B";

        /// <summary>
        /// Summary report names for Article 69B. The general and individual variants get their
        /// scripts from the matching CLS_ResumenGenLNBAL methods.
        /// </summary>
        public const string ReportSummaryGeneral69B = "GetLoadSummaryGeneralA69B";
        public const string ReportSummaryIndividual69B = "GetLoadSummaryIndividualA69B";

        public const string ReportNewRFCA69 = "GetNuevosRFCA69";
        public const string ReportNewRFCA69B = "GetNuevosRFCA69B";
        public const string ReportNewRFCDOF69B = "GetNuevosRFCDOFA69B";
        public const string ReportNewRFCNOT69B = "GetNuevosRFCNOTA69B";
        public const string ReportNewRFCResumen69B = "GetNuevosRFCResumen69B";

        /// <summary>
        /// Summary report names for Article 69, paired with ScriptsLoadResumenGeneral69 and
        /// ScriptsLoadResumenIndividual69.
        /// </summary>
        public const string ReportSummaryGeneral69 = "GetLoadSummaryGeneralA69";
        public const string ReportSummaryIndividual69 = "GetLoadSummaryIndividualA69";

        /// <summary>
        /// Supplier-side dashboard; its SQL is the GetDashBoardLN_69_69b resource with the
        /// eSupplier and ResumenGenLN table names filled in.
        /// </summary>
        public const string ReportDasboardLN69And69B = "DashBoardLN69_69B";

        /// <summary>
        /// Incident-status dashboard. The name also produces the stored procedure name: ToUpper
        /// turns it into DASHBOARDLN_INCIDENCIAS, so the procedure becomes
        /// usp_RPT_DASHBOARDLN_INCIDENCIAS.
        /// </summary>
        public const string ReportDashboardEstatusIncidencia = "DashBoardLN_Incidencias";

        /// <summary>
        /// Client-side dashboard; same pattern as the supplier one but with the eClient table and
        /// its own resource.
        /// </summary>
        public const string ReportDashboardLN69And69BClient = "DashBoardLN69_69B_Client";
        #endregion

        /// <summary>
        /// Reads the system connection string once at construction. A caller may overwrite
        /// ConnectionString afterwards, and the DOF 69B general method picks up the new value on
        /// its next call.
        /// </summary>
        public CLS_ReportsBAL()
        {
            ConnectionString = CONFIG.SystemConnectionString;
        }

        #region Methods

        #region Reportes Art Normales (69 y 69B);

        #region Verificacion Resultados A69
        /// <summary>
        /// Returns the catalog id of GetLoadIndividualA69 after refreshing its definition. The
        /// steps here are the pattern shared by the other getOrCreate methods: look up by name,
        /// overwrite the fields, build the questions, save on the flag, then resolve the id. An
        /// existing row keeps its Id and is rewritten in place; a missing one is replaced by a new
        /// CLS_ReportInfo. The result is 0 when no row was found and Save did not run.
        /// </summary>
        public int getOrCreateReportVerificationResultIndivisual69()
        {
            try
            {
                // Stays 0 unless Save runs or the fetched definition already carries a positive
                // Id. 0 is the value returned when neither happens.
                int id = 0;
                CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "GetLoadIndividualA69";
                // The lookup is by name only, so the name string is the report's identity. Two
                // methods using the same name would rewrite the same definition.
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                // A null result and a result whose Id is at or below zero are both treated as not
                // in the catalog. The new object then has whatever defaults CLS_ReportInfo gives
                // it, including ActualizarPorChk, and that default decides whether a brand-new
                // report is saved.
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                // Name, description, type and SQL are overwritten on every call, even for an
                // existing row. A changed DAL script therefore reaches the catalog on the next
                // call with ActualizarPorChk set. Values edited in the catalog for these fields
                // are replaced at that point.
                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte Resultados de Verificacion Individual A69";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                // The SQL text is produced by CLS_Articulo69DAL when this method runs. It is only
                // stored in the definition here, never executed.
                ReportInfo.SQLStatement = Articulo69DAL.GetListaRFCIndividual69();

                // Built fresh on every call and handed to Save together with the definition. The
                // order of the Add calls is the order of the questions in the list.
                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                // @VERIFICAR and @ORIGEN are numeric 'Igual a' (equal to) questions. Obligatorio
                // is left at its CLS_ReportQuestionInfo default here, unlike the concentrado
                // reports, which set it to true on every question.
                Param1.FilterName = "@VERIFICAR";
                Param1.FilterPrompt = "Verificar(0) o Visualizar (1)";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                // The values 0, 1 and 2 are only listed in the prompt text. Nothing in this class
                // limits the number a user enters.
                Param2.FilterName = "@ORIGEN";
                Param2.FilterPrompt = "Origen de datos(0,1,2)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                // The flag is read from the definition itself, whether fetched or new. When it is
                // false the catalog is left untouched and the method only reports the existing Id.
                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                // A positive Id on the definition wins over what Save returned. For example, an
                // existing row with Id 42 returns 42 whether or not Save ran. A new definition
                // whose Id stays 0 returns Save's result, or 0 when Save was skipped.
                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception whose message is the method path followed by the
                // original message, for example
                // 'CLS_ReportsBAL.getOrCreateReportVerificationResultIndivisual69: ' plus the
                // original text. Only the message text of the caught exception is carried into the
                // new one.
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultIndivisual69: " + ex.Message);
            }
        }
        public int getOrCreateReportVerificationResultGeneral69()
        {
            try
            {
                int id = 0;
                CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "GetLoadGeneralA69";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte Resultados de Verificacion General A69";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                // Only this script call and the name tell the general A69 definition apart from
                // the individual one.
                ReportInfo.SQLStatement = Articulo69DAL.GetListaRFCGeneral69();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@VERIFICAR";
                Param1.FilterPrompt = "Verificar(0) o Visualizar (1)";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@ORIGEN";
                Param2.FilterPrompt = "Origen de datos(0,1,2)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultGeneral69: " + ex.Message);
            }
        }
        #endregion

        #region Verificacion Resultados A69B
        /// <summary>
        /// Individual Article 69B counterpart of the A69 method. It uses the name
        /// GetLoadIndividualA69B, takes its SQL from CLS_Articulo69BDAL.GetListaRFCIndividual69B,
        /// and registers the same two numeric questions.
        /// </summary>
        public int getOrCreateReportVerificationResultIndivisual69B()
        {
            try
            {
                int id = 0;
                CLS_Articulo69BDAL Articulo69BDAL = new CLS_Articulo69BDAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "GetLoadIndividualA69B";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte Resultados de Verificacion Individual A69B";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                // The article is chosen by which DAL builds the script. The A69 methods use
                // CLS_Articulo69DAL, and the A69B ones use CLS_Articulo69BDAL.
                ReportInfo.SQLStatement = Articulo69BDAL.GetListaRFCIndividual69B();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@VERIFICAR";
                Param1.FilterPrompt = "Verificar(0) o Visualizar (1)";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@ORIGEN";
                Param2.FilterPrompt = "Origen de datos(0,1,2)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultIndivisual69B: " + ex.Message);
            }
        }
        public int getOrCreateReportVerificationResultGeneral69B()
        {
            try
            {
                int id = 0;
                CLS_Articulo69BDAL Articulo69BDAL = new CLS_Articulo69BDAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "GetLoadGeneralA69B";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte Resultados de Verificacion General A69B";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = Articulo69BDAL.GetListaRFCGeneral69B();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@VERIFICAR";
                Param1.FilterPrompt = "Verificar(0) o Visualizar (1)";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@ORIGEN";
                Param2.FilterPrompt = "Origen de datos(0,1,2)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultGeneral69B: " + ex.Message);
            }
        }
        #endregion

        #region Acuses Art 69 y 69B
        /// <summary>
        /// Registers AcuseVerificacionArt69. When ActualizarPorChk is set, it also stores the
        /// embedded AcuseVerificacionArticulo69 layout as a file attached to that report. No
        /// questions are registered, and the stored SQL only yields a fixed message row.
        /// </summary>
        public int getOrCreateReportAcuseVerificacionArt69()
        {
            try
            {
                int id = 0;
                CLS_MAESTRA MAE = new CLS_MAESTRA();
                // A constant SELECT that reads no table: one row with one column named Mensaje,
                // whose text does not depend on database contents.
                string sSQL = @"Select 'Reporte interno para visualizar el último Acuse de proceso de verificación del Artículo 69 realizado' [Mensaje]";

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "AcuseVerificacionArt69";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte para visualizar el último Acuse de proceso de verificación del Artículo 69 realizado.";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = sSQL;

                // Empty but not null, so Save receives a list with zero questions. The dashboard
                // methods pass null instead.
                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }
                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                // Checked again after id is resolved because the attachment is keyed by that id.
                // The attachment is written only on calls that also went through Save. If id is
                // still 0 here, the attachment is looked up and saved under IdSec 0.
                if (ReportInfo.ActualizarPorChk)
                {
                    //Adjuntar Reporte CR.
                    byte[] ReporteRpt = Properties.Resources.AcuseVerificacionArticulo69;
                    // Attachments are addressed by the pair made of the program name
                    // dbCONF_REPORTES and the report id. When an attachment for that pair is
                    // found, it is reused rather than a new object being built.
                    CLS_FileAttach FileAttch = new CLS_FileAttach();
                    // The third argument is passed as false. The returned attachment counts as
                    // absent when it is null or its Id is not positive, mirroring the report
                    // lookup above.
                    CLS_FileAttachInfo FileMostradorInfo = FileAttch.GetFileAttach("dbCONF_REPORTES", id, false);

                    if (FileMostradorInfo == null || FileMostradorInfo.Id <= 0)
                    {
                        FileMostradorInfo = new CLS_FileAttachInfo
                        {
                            ProgramSec = "dbCONF_REPORTES",
                            IdSec = id
                        };
                    }

                    // ProgramSec and IdSec are set again after the null branch, so a fetched
                    // attachment is also bound to this program name and report id before it is
                    // saved.
                    FileMostradorInfo.ProgramSec = "dbCONF_REPORTES";
                    FileMostradorInfo.IdSec = id;
                    // Reset to the current local time on every refreshing call, so AttachDate
                    // records the last refresh, not the first upload.
                    FileMostradorInfo.AttachDate = DateTime.Now;

                    FileMostradorInfo.FileName = "AcuseVerificacionArticulo69.rpt";
                    // The stored bytes are replaced by the layout compiled into the assembly's
                    // resources, so after a refreshing call the attachment matches the deployed
                    // binary.
                    FileMostradorInfo.FileData = ReporteRpt;
                    FileAttch.Save(FileMostradorInfo);
                }


                // The report id, not an attachment id, is returned.
                return id;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportAcuseVerificacionArt69: " + ex.Message);
            }
        }
        /// <summary>
        /// Article 69B version of the acknowledgment method. It uses the name
        /// AcuseVerificacionArt69B, its own message query, and the AcuseVerificacionArticulo69B
        /// layout stored as AcuseVerificacionArticulo69B.rpt.
        /// </summary>
        public int getOrCreateReportAcuseVerificacionArt69B()
        {
            try
            {
                int id = 0;
                CLS_MAESTRA MAE = new CLS_MAESTRA();
                // Like the Article 69 query, this returns a single Mensaje row with fixed text and
                // reads no table.
                string sSQL = @"Select 'Reporte interno para visualizar el último Acuse de proceso de verificación del Artículo 69B realizado' [Mensaje]";

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "AcuseVerificacionArt69B";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte para visualizar el último Acuse de proceso de verificación del Artículo 69B realizado.";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = sSQL;

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }
                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                if (ReportInfo.ActualizarPorChk)
                {
                    //Adjuntar Reporte CR.
                    byte[] ReporteRpt = Properties.Resources.AcuseVerificacionArticulo69B;
                    CLS_FileAttach FileAttch = new CLS_FileAttach();
                    CLS_FileAttachInfo FileMostradorInfo = FileAttch.GetFileAttach("dbCONF_REPORTES", id, false);

                    if (FileMostradorInfo == null || FileMostradorInfo.Id <= 0)
                    {
                        FileMostradorInfo = new CLS_FileAttachInfo
                        {
                            ProgramSec = "dbCONF_REPORTES",
                            IdSec = id
                        };
                    }

                    FileMostradorInfo.ProgramSec = "dbCONF_REPORTES";
                    FileMostradorInfo.IdSec = id;
                    FileMostradorInfo.AttachDate = DateTime.Now;

                    FileMostradorInfo.FileName = "AcuseVerificacionArticulo69B.rpt";
                    FileMostradorInfo.FileData = ReporteRpt;
                    FileAttch.Save(FileMostradorInfo);
                }


                return id;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportAcuseVerificacionArt69B: " + ex.Message);
            }
        }
        #endregion

        #region Cargar Reportes y Adjuntarlos Automaticamente
        /// <summary>
        /// Returns the .rpt file path for a report name. It fetches the report by name, then passes
        /// the executable's startup folder and the report id to CLS_ReportBAL.GetRPTFilePath. It
        /// only reads the catalog; unlike the getOrCreate methods it never saves anything.
        /// </summary>
        public string LookForReportRPT(string ReportName)
        {
            try
            {
                // Application.StartupPath from System.Windows.Forms is the folder of the
                // executable that started the process, not the current working directory.
                string strCurrPath = System.Windows.Forms.Application.StartupPath; //Obtiene la ruta del ejecutable
                string sRPTFileName = string.Empty;

                CLS_ReportInfo Info = null;
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                Info = ReportBAL.GetReport(ReportName);

                // Only a null lookup raises the not-found error. After the catch below it surfaces
                // as 'CLS_ReportsBAL.LookForReportRPT: No se ha encontrado el reporte.'. A
                // non-null definition is passed on whatever its Id is.
                if (Info == null)
                {
                    throw new Exception("No se ha encontrado el reporte.");
                }

                // GetRPTFilePath receives the startup folder and Info.Id, and its result is
                // returned unchanged.
                sRPTFileName = ReportBAL.GetRPTFilePath(strCurrPath, Info.Id);

                return sRPTFileName;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.LookForReportRPT: " + ex.Message);
            }
        }
        #endregion

        #region Reportes Art Normal 69 Detalles

        #region Verificacion Resultados Art 69
        /// <summary>
        /// Registers GetConcentradoArticulo69, the per-division Article 69 concentrado, with seven
        /// required questions. The numeric codes are described only in the prompt texts: module 0,
        /// 1 or 2, origin 0, 1 or 2, and yes/no switches as 0 or 1. The SQL comes from
        /// CLS_Articulo69DAL.GetConcentradoXDivisionA69.
        /// </summary>
        public int GetOrCreateReportConcentradoXDivisionArticulo69()
        {
            try
            {
                //Satelite
                CLS_SatelliteBAL MerchBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo MUserOpen = new CLS_SatelliteInfo();

                int id = 0;
                CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "GetConcentradoArticulo69";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte para obtener RFCs que se encuentran en el articulo 69, por division.";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = Articulo69DAL.GetConcentradoXDivisionA69();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param3 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param4 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param5 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param6 = new CLS_ReportQuestionInfo();

                // @VerTotalFacturas is a 0/1 switch per its prompt. Obligatorio = true marks each
                // of the seven questions in this method as required.
                Param1.FilterName = "@VerTotalFacturas";
                Param1.FilterPrompt = "Totales de facturas vigentes y canceladas(0 - No, 1 -Si).";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                Param1.Obligatorio = true;
                ListaPreguntas.Add(Param1);

                // @Modulo codes per the prompt: 0 Guardata, 1 AuditaNET, 2 both.
                Param2.FilterName = "@Modulo";
                Param2.FilterPrompt = "Modulos (0 - Guardata, 1 - AuditaNET, 2 - Ambos)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                Param2.Obligatorio = true;
                ListaPreguntas.Add(Param2);

                // This @ORIGEN spells out its codes (0 all, 1 suppliers, 2 clients), which the
                // verification reports only list as 0, 1 and 2.
                Param3.FilterName = "@ORIGEN";
                Param3.FilterPrompt = "Origen de datos(0 - Todos, 1 - Proveedores,2 - Clientes)";
                Param3.FieldType = "NUMERO";
                Param3.CompareOperator = "Igual a";
                Param3.Obligatorio = true;
                ListaPreguntas.Add(Param3);

                // @Division, @DivisionOrigen and @Empresa are text questions compared with 'Igual
                // a' (equal to).
                Param4.FilterName = "@Division";
                Param4.FilterPrompt = "Division ala que pertenece.";
                Param4.FieldType = "TEXTO";
                Param4.CompareOperator = "Igual a";
                Param4.Obligatorio = true;
                ListaPreguntas.Add(Param4);

                Param5.FilterName = "@DivisionOrigen";
                Param5.FilterPrompt = "Division Origen.";
                Param5.FieldType = "TEXTO";
                Param5.CompareOperator = "Igual a";
                Param5.Obligatorio = true;
                ListaPreguntas.Add(Param5);

                Param6.FilterName = "@Empresa";
                Param6.FilterPrompt = "Nombre de le empresa.";
                Param6.FieldType = "TEXTO";
                Param6.CompareOperator = "Igual a";
                Param6.Obligatorio = true;
                ListaPreguntas.Add(Param6);

                // @Detalles is declared after the other six and added last, making it the seventh
                // question in the list passed to Save.
                CLS_ReportQuestionInfo Param7 = new CLS_ReportQuestionInfo();

                Param7.FilterName = "@Detalles";
                Param7.FilterPrompt = "Reporte con detalles(0 - No, 1 -Si).";
                Param7.FieldType = "NUMERO";
                Param7.CompareOperator = "Igual a";
                Param7.Obligatorio = true;
                ListaPreguntas.Add(Param7);

                // As in the other methods, the seven questions are only persisted when
                // ActualizarPorChk is set; otherwise the catalog keeps whatever questions it
                // already has.
                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69: " + ex.Message);
            }
        }
        #endregion

        #region Verificacion Resultados Art69B

        /// <summary>
        /// Article 69B counterpart of the per-division concentrado. It has the same seven required
        /// questions, uses the name GetConcentradoArticulo69B, and takes its SQL from
        /// CLS_Articulo69BDAL.GetConcentradoXDivisionA69B.
        /// </summary>
        public int GetOrCreateReportConcentradoXDivisionArticulo69B()
        {
            try
            {
                //Satelite
                CLS_SatelliteBAL MerchBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo MUserOpen = new CLS_SatelliteInfo();

                int id = 0;
                CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "GetConcentradoArticulo69B";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte para obtener RFCs que se encuentran en el articulo 69B, por division.";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                // A CLS_Articulo69BDAL instance created inline supplies the 69B script.
                ReportInfo.SQLStatement = new CLS_Articulo69BDAL().GetConcentradoXDivisionA69B();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param3 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param4 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param5 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param6 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@VerTotalFacturas";
                Param1.FilterPrompt = "Totales de facturas vigentes y canceladas(0 - No, 1 -Si).";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                Param1.Obligatorio = true;
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@Modulo";
                Param2.FilterPrompt = "Modulos (0 - Guardata, 1 - AuditaNET, 2 - Ambos)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                Param2.Obligatorio = true;
                ListaPreguntas.Add(Param2);

                Param3.FilterName = "@ORIGEN";
                Param3.FilterPrompt = "Origen de datos(0 - Todos, 1 - Proveedores,2 - Clientes)";
                Param3.FieldType = "NUMERO";
                Param3.CompareOperator = "Igual a";
                Param3.Obligatorio = true;
                ListaPreguntas.Add(Param3);

                Param4.FilterName = "@Division";
                Param4.FilterPrompt = "Division ala que pertenece.";
                Param4.FieldType = "TEXTO";
                Param4.CompareOperator = "Igual a";
                Param4.Obligatorio = true;
                ListaPreguntas.Add(Param4);

                Param5.FilterName = "@DivisionOrigen";
                Param5.FilterPrompt = "Division Origen.";
                Param5.FieldType = "TEXTO";
                Param5.CompareOperator = "Igual a";
                Param5.Obligatorio = true;
                ListaPreguntas.Add(Param5);

                Param6.FilterName = "@Empresa";
                Param6.FilterPrompt = "Nombre de le empresa.";
                Param6.FieldType = "TEXTO";
                Param6.CompareOperator = "Igual a";
                Param6.Obligatorio = true;
                ListaPreguntas.Add(Param6);

                CLS_ReportQuestionInfo Param7 = new CLS_ReportQuestionInfo();

                Param7.FilterName = "@Detalles";
                Param7.FilterPrompt = "Reporte con detalles(0 - No, 1 -Si).";
                Param7.FieldType = "NUMERO";
                Param7.CompareOperator = "Igual a";
                Param7.Obligatorio = true;
                ListaPreguntas.Add(Param7);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69B: " + ex.Message);
            }
        }
        #endregion

        #endregion

        #region Articulo 69B DOF
        /// <summary>
        /// Registers GetLoadGeneralDOFA69B. Its SQL prefers the embedded script
        /// usp_RPT_REPORTE_GETLOADGENERALDOFA69B, with four table placeholders swapped for real
        /// table names. It falls back to CLS_RFCDOF69BDAL.GetListaRFCDOFGeneral69B only when that
        /// resource text is empty.
        /// </summary>
        public int getOrCreateReportVerificationResultGeneralDOF69B()
        {
            try
            {
                // MAE receives this instance's ConnectionString before any GetHeaderTableName
                // call. This is the one place in the class where the property is passed on.
                CLS_MAESTRA MAE = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                int id = 0;
                CLS_RFCDOF69BDAL RFCA69B = new CLS_RFCDOF69BDAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "GetLoadGeneralDOFA69B";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte Resultados de Verificacion General DOF A69B";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;

                // Read from the assembly's resources on every call. If the resource came back
                // null, calling ToString on it would throw, and the catch below would turn that
                // into the wrapped error.
                string sSQL = Properties.Resources.usp_RPT_REPORTE_GETLOADGENERALDOFA69B.ToString();
                // An empty string selects the DAL fallback. Any non-empty text is taken as the
                // script without checking that the placeholders are present.
                if (!string.IsNullOrEmpty(sSQL))
                {
                    // Each logical table key is turned into a physical table name by
                    // CLS_MAESTRA.GetHeaderTableName. All four are resolved before any replacement
                    // is made.
                    string sTableRFCDOF69B = MAE.GetHeaderTableName("RFCDOF69B");
                    string sTableEClient = MAE.GetHeaderTableName("eClient");
                    string sTableESupplier = MAE.GetHeaderTableName("eSupplier");
                    string sTableDigitalizador = MAE.GetHeaderTableName("Digitalizador_Articulo69");

                    // string.Replace is ordinal and replaces every occurrence, including inside
                    // longer tokens; a script containing '@PROVEEDORES' would become the supplier
                    // table name followed by 'ES'. Placeholder names therefore must not be
                    // prefixes of other @-names in the script, including the @VERIFICAR and
                    // @ORIGEN parameters.
                    sSQL = sSQL.Replace("@ECLIENT", sTableEClient);
                    sSQL = sSQL.Replace("@PROVEEDOR", sTableESupplier);
                    sSQL = sSQL.Replace("@RFCDOF69B", sTableRFCDOF69B);
                    sSQL = sSQL.Replace("@DIGARTICULO69", sTableDigitalizador);

                    ReportInfo.SQLStatement = sSQL;
                }
                else
                {
                    // On the fallback path the DAL-built statement is stored as is, with no
                    // placeholder substitution.
                    ReportInfo.SQLStatement = RFCA69B.GetListaRFCDOFGeneral69B();
                }


                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@VERIFICAR";
                Param1.FilterPrompt = "Verificar(0) o Visualizar (1)";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@ORIGEN";
                Param2.FilterPrompt = "Origen de datos(0,1,2)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultGeneralDOF69B: " + ex.Message);
            }
        }

        public int getOrCreateReportVerificationResultGeneralNOT69B()
        {
            try
            {
                int id = 0;
                CLS_RFCNotificaciones69BDAL RFCNOT69B = new CLS_RFCNotificaciones69BDAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "GetLoadGeneralNOTA69B";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte Resultados de Verificacion General Notificaciones A69B";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = RFCNOT69B.GetListaRFCNOTGeneral69B();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@VERIFICAR";
                Param1.FilterPrompt = "Verificar(0) o Visualizar (1)";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@ORIGEN";
                Param2.FilterPrompt = "Origen de datos(0,1,2)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultGeneralNOT69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Individual DOF 69B report GetLoadIndividualDOFA69B. Its SQL comes straight from
        /// CLS_RFCDOF69BDAL.GetListaRFCDOFIndividual69B, without the resource-and-placeholder step
        /// of the general DOF report.
        /// </summary>
        public int getOrCreateReportVerificationResultIndividualDOF69B()
        {
            try
            {
                int id = 0;
                CLS_RFCDOF69BDAL RFCDOF69B = new CLS_RFCDOF69BDAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "GetLoadIndividualDOFA69B";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte Resultados de Verificacion Individual DOF A69B";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = RFCDOF69B.GetListaRFCDOFIndividual69B();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@VERIFICAR";
                Param1.FilterPrompt = "Verificar(0) o Visualizar (1)";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@ORIGEN";
                Param2.FilterPrompt = "Origen de datos(0,1,2)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultIndividualDOF69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Individual notifications 69B report GetLoadIndividualNOTA69B, with SQL from
        /// GetListaRFNOTIndividual69B. Its description text matches that of the plain individual
        /// A69B report, so the Name field is what tells the two apart in the catalog.
        /// </summary>
        public int getOrCreateReportVerificationResultIndividualNOT69B()
        {
            try
            {
                int id = 0;
                CLS_RFCNotificaciones69BDAL RFCNOT69B = new CLS_RFCNotificaciones69BDAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "GetLoadIndividualNOTA69B";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte Resultados de Verificacion Individual A69B";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = RFCNOT69B.GetListaRFNOTIndividual69B();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@VERIFICAR";
                Param1.FilterPrompt = "Verificar(0) o Visualizar (1)";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@ORIGEN";
                Param2.FilterPrompt = "Origen de datos(0,1,2)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportVerificationResultIndividualNOT69B: " + ex.Message);
            }
        }
        #endregion

        #region Consultas C#

        #region Detalles Facturas

        /// <summary>
        /// Registers the AuditaNET invoice report under ReportNameFact_AuditaNET only when
        /// GetSatellite('AuditaNET') returns a record. Otherwise it returns 0 without reading or
        /// writing the catalog. The SQL comes from ComprobantesDAL.GetFacturasGuardataAndAuditaNET
        /// with InvoicesModule.AuditaNET.
        /// </summary>
        public int GetOrCreateReporteFacturasAuditaNET()
        {
            try
            {
                CLS_SatelliteBAL MerchBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo MUserOpen = new CLS_SatelliteInfo();
                // The CLS_SatelliteInfo created on the line above is replaced by this result. Only
                // the null test on it matters; none of its fields are read.
                MUserOpen = MerchBAL.GetSatellite("AuditaNET");

                int id = 0;
                // With no AuditaNET satellite the whole registration is skipped and id stays 0.
                if (MUserOpen != null)
                {
                    CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                    CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                    string ReportName = ReportNameFact_AuditaNET;
                    CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                    if (ReportInfo == null || ReportInfo.Id <= 0)
                    {
                        ReportInfo = new CLS_ReportInfo();
                    }

                    ReportInfo.Name = ReportName;
                    ReportInfo.Description = "Reporte Facturas relacionas a RFC en listas Negras AuditaNET";
                    ReportInfo.ReportType = eReportType.RepTYPE_STORED;

                    ComprobantesDAL V33cDAL = new ComprobantesDAL();

                    // The module enum picks the AuditaNET variant from a builder shared with the
                    // Guardata invoice report.
                    ReportInfo.SQLStatement = V33cDAL.GetFacturasGuardataAndAuditaNET(InvoicesModule.AuditaNET);

                    List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                    CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                    // @RFC is a required text question holding the supplier or client RFC.
                    Param1.FilterName = "@RFC";
                    Param1.FilterPrompt = "RFC de proveedor o cliente";
                    Param1.FieldType = "TEXTO";
                    Param1.CompareOperator = "Igual a";
                    Param1.Obligatorio = true;
                    ListaPreguntas.Add(Param1);

                    // This @Origen is text ('Proveedores' or 'Clientes' per its prompt), not the
                    // numeric 0/1/2 code of @ORIGEN in the verification reports. The expected
                    // answers are words, not numbers.
                    Param2.FilterName = "@Origen";
                    Param2.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                    Param2.FieldType = "TEXTO";
                    Param2.CompareOperator = "Igual a";
                    Param2.Obligatorio = true;
                    ListaPreguntas.Add(Param2);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                    }

                    if (ReportInfo.Id > 0)
                    {
                        id = ReportInfo.Id;
                    }
                }

                // Here 0 covers both a missing satellite and a new definition that was not saved.
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReporteFacturasAuditaNET: " + ex.Message);
            }
        }

        #endregion

        #region Detalles Pagos

        /// <summary>
        /// AuditaNET payments counterpart of the invoice method. It has the same satellite check
        /// and the same two required text questions, uses the name ReportNamePag_AuditaNET, and
        /// takes its SQL from GetPagosGuardataAndAuditaNET(InvoicesModule.AuditaNET).
        /// </summary>
        public int GetOrCreateReportePagosAuditaNET()
        {
            try
            {
                CLS_SatelliteBAL MerchBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo MUserOpen = new CLS_SatelliteInfo();
                MUserOpen = MerchBAL.GetSatellite("AuditaNET");

                int id = 0;
                if (MUserOpen != null)
                {
                    CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                    CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                    string ReportName = ReportNamePag_AuditaNET;
                    CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                    if (ReportInfo == null || ReportInfo.Id <= 0)
                    {
                        ReportInfo = new CLS_ReportInfo();
                    }

                    ReportInfo.Name = ReportName;
                    ReportInfo.Description = "Reporte pagos relacionas a RFC en listas Negras AuditaNET";
                    ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                    ComprobantesDAL V33cDAL = new ComprobantesDAL();

                    ReportInfo.SQLStatement = V33cDAL.GetPagosGuardataAndAuditaNET(InvoicesModule.AuditaNET);
                    List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                    CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                    Param1.FilterName = "@RFC";
                    Param1.FilterPrompt = "RFC de proveedor o cliente";
                    Param1.FieldType = "TEXTO";
                    Param1.CompareOperator = "Igual a";
                    Param1.Obligatorio = true;
                    ListaPreguntas.Add(Param1);

                    Param2.FilterName = "@Origen";
                    Param2.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                    Param2.FieldType = "TEXTO";
                    Param2.CompareOperator = "Igual a";
                    Param2.Obligatorio = true;
                    ListaPreguntas.Add(Param2);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                    }

                    if (ReportInfo.Id > 0)
                    {
                        id = ReportInfo.Id;
                    }
                }

                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportePagosAuditaNET: " + ex.Message);
            }
        }

        #endregion

        #endregion

        #region Reportes Guardata y AuditaNET

        #region Reportes Art 69 AuditaNET

        #region Facturas y Pagos

        /// <summary>
        /// Guardata invoice report. It runs only if GetSatellite('Guardata') returns a record, and
        /// stores ReportNameFact_Guardata with the Guardata variant of the shared invoice builder.
        /// </summary>
        public int GetOrCreateReporteFacturasGuardata()
        {
            try
            {
                CLS_SatelliteBAL MerchBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo MUserOpen = new CLS_SatelliteInfo();
                // Looks up the Guardata satellite; the AuditaNET methods check 'AuditaNET'
                // instead, so each module's reports are only registered where its own satellite is
                // present.
                MUserOpen = MerchBAL.GetSatellite("Guardata");

                int id = 0;
                if (MUserOpen != null)
                {
                    CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                    CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                    string ReportName = ReportNameFact_Guardata;
                    CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                    if (ReportInfo == null || ReportInfo.Id <= 0)
                    {
                        ReportInfo = new CLS_ReportInfo();
                    }

                    ReportInfo.Name = ReportName;
                    ReportInfo.Description = "Reporte Facturas relacionas a RFC en listas Negras Guardata";
                    ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                    ComprobantesDAL V33cDAL = new ComprobantesDAL();

                    // Same builder as the AuditaNET invoice report; only the InvoicesModule value
                    // differs.
                    ReportInfo.SQLStatement = V33cDAL.GetFacturasGuardataAndAuditaNET(InvoicesModule.Guardata);


                    List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                    CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                    Param1.FilterName = "@RFC";
                    Param1.FilterPrompt = "RFC de proveedor o cliente";
                    Param1.FieldType = "TEXTO";
                    Param1.CompareOperator = "Igual a";
                    Param1.Obligatorio = true;
                    ListaPreguntas.Add(Param1);

                    Param2.FilterName = "@Origen";
                    Param2.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                    Param2.FieldType = "TEXTO";
                    Param2.CompareOperator = "Igual a";
                    Param2.Obligatorio = true;
                    ListaPreguntas.Add(Param2);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                    }

                    if (ReportInfo.Id > 0)
                    {
                        id = ReportInfo.Id;
                    }

                }

                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReporteFacturasGuardata: " + ex.Message);
            }
        }

        /// <summary>
        /// Guardata payments report under ReportNamePag_Guardata, with the same satellite check and
        /// questions as the Guardata invoice report.
        /// </summary>
        public int GetOrCreateReportePagosGuardata()
        {
            try
            {
                CLS_SatelliteBAL MerchBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo MUserOpen = new CLS_SatelliteInfo();
                MUserOpen = MerchBAL.GetSatellite("Guardata");

                int id = 0;
                if (MUserOpen != null)
                {
                    CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                    CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                    string ReportName = ReportNamePag_Guardata;
                    CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                    if (ReportInfo == null || ReportInfo.Id <= 0)
                    {
                        ReportInfo = new CLS_ReportInfo();
                    }

                    ReportInfo.Name = ReportName;
                    ReportInfo.Description = "Reporte pagos relacionas a RFC en listas Negras Guardata";
                    ReportInfo.ReportType = eReportType.RepTYPE_STORED;

                    ComprobantesDAL V33cDAL = new ComprobantesDAL();

                    ReportInfo.SQLStatement = V33cDAL.GetPagosGuardataAndAuditaNET(InvoicesModule.Guardata);
                    List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                    CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                    Param1.FilterName = "@RFC";
                    Param1.FilterPrompt = "RFC de proveedor o cliente";
                    Param1.FieldType = "TEXTO";
                    Param1.CompareOperator = "Igual a";
                    Param1.Obligatorio = true;
                    ListaPreguntas.Add(Param1);

                    Param2.FilterName = "@Origen";
                    Param2.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                    Param2.FieldType = "TEXTO";
                    Param2.CompareOperator = "Igual a";
                    Param2.Obligatorio = true;
                    ListaPreguntas.Add(Param2);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                    }

                    if (ReportInfo.Id > 0)
                    {
                        id = ReportInfo.Id;
                    }

                }

                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportePagosGuardata: " + ex.Message);
            }
        }
        #endregion

        #region Detalles Pagos

        /// <summary>
        /// Registers ReportNameDetPag_Guardata. Its SQL comes from the same
        /// GetPagosGuardataAndAuditaNET(InvoicesModule.Guardata) call as ReportNamePag_Guardata,
        /// with the same questions and description, so the two catalog entries differ only by name.
        /// </summary>
        public int GetOrCreateReporteDetallesPagosGuardata()
        {
            try
            {
                //Satelite
                CLS_SatelliteBAL MerchBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo MUserOpen = new CLS_SatelliteInfo();
                MUserOpen = MerchBAL.GetSatellite("Guardata");

                int id = 0;
                if (MUserOpen != null)
                {
                    CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                    CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                    string ReportName = ReportNameDetPag_Guardata;
                    CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                    if (ReportInfo == null || ReportInfo.Id <= 0)
                    {
                        ReportInfo = new CLS_ReportInfo();
                    }

                    ReportInfo.Name = ReportName;
                    ReportInfo.Description = "Reporte pagos relacionas a RFC en listas Negras Guardata";
                    ReportInfo.ReportType = eReportType.RepTYPE_STORED;

                    ComprobantesDAL V33cDAL = new ComprobantesDAL();

                    ReportInfo.SQLStatement = V33cDAL.GetPagosGuardataAndAuditaNET(InvoicesModule.Guardata);

                    List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                    CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                    Param1.FilterName = "@RFC";
                    Param1.FilterPrompt = "RFC de proveedor o cliente";
                    Param1.FieldType = "TEXTO";
                    Param1.CompareOperator = "Igual a";
                    Param1.Obligatorio = true;
                    ListaPreguntas.Add(Param1);

                    Param2.FilterName = "@Origen";
                    Param2.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                    Param2.FieldType = "TEXTO";
                    Param2.CompareOperator = "Igual a";
                    Param2.Obligatorio = true;
                    ListaPreguntas.Add(Param2);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                    }

                    if (ReportInfo.Id > 0)
                    {
                        id = ReportInfo.Id;
                    }

                }

                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReporteDetallesPagosGuardata: " + ex.Message);
            }
        }

        /// <summary>
        /// AuditaNET detailed payments report under ReportNameDetPag_AuditaNET. It uses the same
        /// SQL call, questions and description as ReportNamePag_AuditaNET and is registered only
        /// when the AuditaNET satellite exists.
        /// </summary>
        public int GetOrCreateReporteDetallesPagosAuditaNET()
        {
            try
            {
                CLS_SatelliteBAL MerchBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo MUserOpen = new CLS_SatelliteInfo();
                MUserOpen = MerchBAL.GetSatellite("AuditaNET");

                int id = 0;
                if (MUserOpen != null)
                {
                    CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                    CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                    string ReportName = ReportNameDetPag_AuditaNET;
                    CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                    if (ReportInfo == null || ReportInfo.Id <= 0)
                    {
                        ReportInfo = new CLS_ReportInfo();
                    }

                    ReportInfo.Name = ReportName;
                    ReportInfo.Description = "Reporte pagos relacionas a RFC en listas Negras AuditaNET";
                    ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                    ComprobantesDAL V33cDAL = new ComprobantesDAL();

                    ReportInfo.SQLStatement = V33cDAL.GetPagosGuardataAndAuditaNET(InvoicesModule.AuditaNET);
                    List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                    CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                    Param1.FilterName = "@RFC";
                    Param1.FilterPrompt = "RFC de proveedor o cliente";
                    Param1.FieldType = "TEXTO";
                    Param1.CompareOperator = "Igual a";
                    Param1.Obligatorio = true;
                    ListaPreguntas.Add(Param1);

                    Param2.FilterName = "@Origen";
                    Param2.FilterPrompt = "Origen de datos(Proveedores, Clientes)";
                    Param2.FieldType = "TEXTO";
                    Param2.CompareOperator = "Igual a";
                    Param2.Obligatorio = true;
                    ListaPreguntas.Add(Param2);

                    if (ReportInfo.ActualizarPorChk)
                    {
                        id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                    }

                    if (ReportInfo.Id > 0)
                    {
                        id = ReportInfo.Id;
                    }
                }

                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReporteDetallesPagosAuditaNET: " + ex.Message);
            }
        }
        #endregion

        #endregion
        #endregion

        #region Reportes Art 69 y 69B Detalles.

        #region Construccion de las consultas del concentrado --C#. -- Ingenieria inversa para poder exportar a EXCEL.
        /// <summary>
        /// Registers GetConcentradoArticulo69by69BHeader, the header query of the per-division
        /// concentrado, built by ComprobantesDAL.GetScriptsConcentratedHeader. Its six required
        /// questions identify the company, the article, the origin and the two divisions.
        /// </summary>
        public int GetOrCreateReportConcentradoXDivisionArticulo69And69BHeader()
        {
            try
            {
                //Satelite
                CLS_SatelliteBAL MerchBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo MUserOpen = new CLS_SatelliteInfo();

                int id = 0;
                CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "GetConcentradoArticulo69by69BHeader";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte para obtener RFCs que se encuentran en el articulo 69-69B, por division Encabezado.";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ComprobantesDAL V33cDAL = new ComprobantesDAL();
                //Consulta Encabezado.
                ReportInfo.SQLStatement = V33cDAL.GetScriptsConcentratedHeader();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param3 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param4 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param5 = new CLS_ReportQuestionInfo();

                // @RFCEMPRESA and @EMPRESA hold the company RFC and company name as text.
                Param1.FilterName = "@RFCEMPRESA";
                Param1.FilterPrompt = "RFC Empresa.";
                Param1.FieldType = "TEXTO";
                Param1.CompareOperator = "Igual a";
                Param1.Obligatorio = true;
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@EMPRESA";
                Param2.FilterPrompt = "Empresa.";
                Param2.FieldType = "TEXTO";
                Param2.CompareOperator = "Igual a";
                Param2.Obligatorio = true;
                ListaPreguntas.Add(Param2);

                // @CURRENTARTICLE uses 0 for Article 69 and 1 for 69B, the same coding as the
                // details and combined reports.
                Param3.FilterName = "@CURRENTARTICLE";
                Param3.FilterPrompt = "Articulo(0 - 69, 1 -69B).";
                Param3.FieldType = "NUMERO";
                Param3.CompareOperator = "Igual a";
                Param3.Obligatorio = true;
                ListaPreguntas.Add(Param3);

                // @ORIGINTYPE codes per the prompt: 0 all, 1 suppliers, 2 clients.
                Param4.FilterName = "@ORIGINTYPE";
                Param4.FilterPrompt = "Origen(0 - Todos, 1 - Proveedores,2 - Clientes)";
                Param4.FieldType = "NUMERO";
                Param4.CompareOperator = "Igual a";
                Param4.Obligatorio = true;
                ListaPreguntas.Add(Param4);

                Param5.FilterName = "@DIVISION";
                Param5.FilterPrompt = "Division.";
                Param5.FieldType = "TEXTO";
                Param5.CompareOperator = "Igual a";
                Param5.Obligatorio = true;
                ListaPreguntas.Add(Param5);

                // @DIVISIONORIGEN is declared and appended after the first five, so it is the
                // sixth question.
                CLS_ReportQuestionInfo Param6 = new CLS_ReportQuestionInfo();
                Param6.FilterName = "@DIVISIONORIGEN";
                Param6.FilterPrompt = "Division Origen.";
                Param6.FieldType = "TEXTO";
                Param6.CompareOperator = "Igual a";
                Param6.Obligatorio = true;
                ListaPreguntas.Add(Param6);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69And69BHeader: " + ex.Message);
            }
        }

        /// <summary>
        /// Details query paired with the header report. It uses the name
        /// GetConcentradoArticulo69by69BDetails, takes its SQL from GetScriptsConcentratedDetails,
        /// and registers four required questions.
        /// </summary>
        public int GetOrCreateReportConcentradoXDivisionArticulo69And69BDetails()
        {
            try
            {
                //Satelite
                CLS_SatelliteBAL MerchBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo MUserOpen = new CLS_SatelliteInfo();

                int id = 0;
                CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "GetConcentradoArticulo69by69BDetails";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte para obtener RFCs que se encuentran en el articulo 69-69B, por division Detalles.";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ComprobantesDAL V33cDAL = new ComprobantesDAL();
                ReportInfo.SQLStatement = V33cDAL.GetScriptsConcentratedDetails();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param3 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param4 = new CLS_ReportQuestionInfo();

                // Labelled 'RFC Empresa' like the header's @RFCEMPRESA, but registered as @RFC, so
                // each script receives its own parameter name.
                Param1.FilterName = "@RFC";
                Param1.FilterPrompt = "RFC Empresa.";
                Param1.FieldType = "TEXTO";
                Param1.CompareOperator = "Igual a";
                Param1.Obligatorio = true;
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@CURRENTARTICLE";
                Param2.FilterPrompt = "Articulo(0 - 69, 1 -69B).";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                Param2.Obligatorio = true;
                ListaPreguntas.Add(Param2);

                Param3.FilterName = "@ORIGINTYPE";
                Param3.FilterPrompt = "Origen(0 - Todos, 1 - Proveedores,2 - Clientes)";
                Param3.FieldType = "NUMERO";
                Param3.CompareOperator = "Igual a";
                Param3.Obligatorio = true;
                ListaPreguntas.Add(Param3);

                // @MODULO codes per the prompt: 0 Guardata, 1 AuditaNET, 2 both.
                Param4.FilterName = "@MODULO";
                Param4.FilterPrompt = "Modulos (0 - Guardata, 1 - AuditaNET, 2 - Ambos)";
                Param4.FieldType = "NUMERO";
                Param4.CompareOperator = "Igual a";
                Param4.Obligatorio = true;
                ListaPreguntas.Add(Param4);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionArticulo69And69BDetails: " + ex.Message);
            }
        }

        /// <summary>
        /// Combined header-plus-details report GetConcentradoHeaderAndDetails, with SQL from
        /// GetScriptsConcentratedHeaderAndDetails. Only the article and the module are asked for,
        /// both required.
        /// </summary>
        public int GetOrCreateReportConcentradoXDivisionHeaderAndDetails()
        {
            try
            {
                //Satelite
                CLS_SatelliteBAL MerchBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo MUserOpen = new CLS_SatelliteInfo();

                int id = 0;
                CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = "GetConcentradoHeaderAndDetails";
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte para concentrado, por division encabezado + detalles.";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;

                ComprobantesDAL V33cDAL = new ComprobantesDAL();
                ReportInfo.SQLStatement = V33cDAL.GetScriptsConcentratedHeaderAndDetails();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@CURRENTARTICLE";
                Param1.FilterPrompt = "Articulo(0 - 69, 1 -69B).";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                Param1.Obligatorio = true;
                ListaPreguntas.Add(Param1);

                // @MODULE is a text question whose prompt lists 0 for Guardata and 1 for
                // AuditaNET. The option 2 for both, offered by @MODULO elsewhere, is not listed
                // here.
                Param2.FilterName = "@MODULE";
                Param2.FilterPrompt = "Modulos (0 - Guardata, 1 - AuditaNET)";
                Param2.FieldType = "TEXTO";
                Param2.CompareOperator = "Igual a";
                Param2.Obligatorio = true;
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportConcentradoXDivisionHeaderAndDetails: " + ex.Message);
            }
        }

        #region BITACORAS DE VERIFICACION
        /// <summary>
        /// Registers the verification log report ReportNameBitacoras with SQL from
        /// CLS_Articulo69DAL.GetBitacoraVerification69And69B. It has four required questions:
        /// article, company, division and a load switch.
        /// </summary>
        public int GetOrCreateReportBitacoraVerification69And69B()
        {
            try
            {
                //Satelite
                CLS_SatelliteBAL MerchBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo MUserOpen = new CLS_SatelliteInfo();

                int id = 0;
                CLS_Articulo69DAL Articulo69DAL = new CLS_Articulo69DAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = ReportNameBitacoras;
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte de bitacoras de verificacion.";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = Articulo69DAL.GetBitacoraVerification69And69B();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param3 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param4 = new CLS_ReportQuestionInfo();

                // @ARTICULO uses 0 for Article 69 and 1 for 69B.
                Param1.FilterName = "@ARTICULO";
                Param1.FilterPrompt = "Articulo(0 - 69, 1 -69B).";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                Param1.Obligatorio = true;
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@EMPRESA";
                Param2.FilterPrompt = "Empresa Origen";
                Param2.FieldType = "TEXTO";
                Param2.CompareOperator = "Igual a";
                Param2.Obligatorio = true;
                ListaPreguntas.Add(Param2);

                Param3.FilterName = "@DIVISION";
                Param3.FilterPrompt = "Division de la Empresa";
                Param3.FieldType = "TEXTO";
                Param3.CompareOperator = "Igual a";
                Param3.Obligatorio = true;
                ListaPreguntas.Add(Param3);

                // @CARGAR per its prompt: 0 means with data loading, 1 means without loading data.
                Param4.FilterName = "@CARGAR";
                Param4.FilterPrompt = "Cargar (0 - Con carga de datos , 1 - Sin cargar datos)";
                Param4.FieldType = "NUMERO";
                Param4.CompareOperator = "Igual a";
                Param4.Obligatorio = true;
                ListaPreguntas.Add(Param4);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportBitacoraVerification69And69B: " + ex.Message);
            }
        }
        #endregion

        #region RESULTADOS AUTOMATICOS VERIFICACION MASIVA A69B - SUMMARY
        public int getOrCreateReportSummaryGeneral69B()
        {
            try
            {
                int id = 0;
                CLS_ResumenGenLNBAL ResumenGenLNBAL = new CLS_ResumenGenLNBAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = ReportSummaryGeneral69B;
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte resumen de verificacion general A69B";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = ResumenGenLNBAL.ScriptsLoadResumenGeneral69B();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@VERIFICAR";
                Param1.FilterPrompt = "Verificar(0) o Visualizar (1)";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@ORIGEN";
                Param2.FilterPrompt = "Origen de datos(0,1,2)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportSummaryGeneral69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Individual Article 69B summary under ReportSummaryIndividual69B, with its script from
        /// ScriptsLoadResumenIndividual69B.
        /// </summary>
        public int getOrCreateReportSummaryIndividual69B()
        {
            try
            {
                int id = 0;
                CLS_ResumenGenLNBAL ResumenGenLNBAL = new CLS_ResumenGenLNBAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = ReportSummaryIndividual69B;
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte resumen de verificacion individual A69B";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = ResumenGenLNBAL.ScriptsLoadResumenIndividual69B();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@VERIFICAR";
                Param1.FilterPrompt = "Verificar(0) o Visualizar (1)";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@ORIGEN";
                Param2.FilterPrompt = "Origen de datos(0,1,2)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportSummaryIndividual69B: " + ex.Message);
            }
        }
        #endregion

        #region NUEVOS RFCs DETECTADOS A69 Y A69B - A69
        public int getOrCreateReportNewRFCSA69()
        {
            try
            {
                int id = 0;
                CLS_Articulo69BAL Articulo69BAL = new CLS_Articulo69BAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = ReportNewRFCA69;
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte de Nuevos RFC Listas Negras A69";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = Articulo69BAL.ScriptsNewRFCsA69();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                // @RANGO is the number of days to check, per its prompt.
                Param1.FilterName = "@RANGO";
                Param1.FilterPrompt = "Rango de dias a validar.";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                // @USUARIO is a free text question compared with 'Igual a'.
                Param2.FilterName = "@USUARIO";
                Param2.FilterPrompt = "USUARIO.";
                Param2.FieldType = "TEXTO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }

                return id;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportNewRFCSA69: " + ex.Message);
            }
        }
        #endregion

        #region NUEVOS RFCs DETECTADOS A69 Y A69B - A69B
        /// <summary>
        /// Article 69B variant, with its script from CLS_Articulo69B_BAL.ScriptsNewRFCsA69B under
        /// ReportNewRFCA69B. CLS_Articulo69BAL and CLS_Articulo69B_BAL are distinct types; the
        /// first feeds the A69 report.
        /// </summary>
        public int getOrCreateReportNewRFCSA69B()
        {
            try
            {
                int id = 0;
                CLS_Articulo69B_BAL Articulo69BBAL = new CLS_Articulo69B_BAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = ReportNewRFCA69B;
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte de Nuevos RFC Listas Negras A69B";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = Articulo69BBAL.ScriptsNewRFCsA69B();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@RANGO";
                Param1.FilterPrompt = "Rango de dias a validar.";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@USUARIO";
                Param2.FilterPrompt = "USUARIO.";
                Param2.FieldType = "TEXTO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }

                return id;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportNewRFCSA69B: " + ex.Message);
            }
        }
        #endregion

        #region NUEVOS RFCs DETECTADOS A69 Y A69B - DOF
        public int getOrCreateReportNewRFCSDOFA69B()
        {
            try
            {
                int id = 0;
                CLS_RFCDOF69BBAL RFCDOF69BBAL = new CLS_RFCDOF69BBAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = ReportNewRFCDOF69B;
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte de Nuevos RFC Listas Negras DOF A69B";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = RFCDOF69BBAL.ScriptsNewRFCsDOFA69B();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@RANGO";
                Param1.FilterPrompt = "Rango de dias a validar.";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@USUARIO";
                Param2.FilterPrompt = "USUARIO.";
                Param2.FieldType = "TEXTO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }

                return id;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportNewRFCSDOFA69B: " + ex.Message);
            }
        }
        #endregion

        #region NUEVOS RFCs DETECTADOS A69 Y A69B - NOT
        /// <summary>
        /// Notifications variant of the new-RFC reports, with its script from ScriptsNewRFCsNOTA69B
        /// under ReportNewRFCNOT69B.
        /// </summary>
        public int getOrCreateReportNewRFCSNOTA69B()
        {
            try
            {
                int id = 0;
                // The local has the same name as its type. C# binds the call below to this
                // instance when ScriptsNewRFCsNOTA69B is an instance method, and to the type when
                // it is static.
                CLS_RFCNotificaciones69BBAL CLS_RFCNotificaciones69BBAL = new CLS_RFCNotificaciones69BBAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = ReportNewRFCNOT69B;
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte de Nuevos RFC Listas Negras NOT A69B";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = CLS_RFCNotificaciones69BBAL.ScriptsNewRFCsNOTA69B();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@RANGO";
                Param1.FilterPrompt = "Rango de dias a validar.";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@USUARIO";
                Param2.FilterPrompt = "USUARIO.";
                Param2.FieldType = "TEXTO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }

                return id;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportNewRFCSNOTA69B: " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// New-RFC summary for Article 69B under ReportNewRFCResumen69B, with its script from
        /// CLS_ResumenGenLNBAL.ScriptsNewRFCsResumenA69B and the same two optional questions.
        /// </summary>
        public int getOrCreateReportNewRFCSResumenA69B()
        {
            try
            {
                int id = 0;
                // As in the notifications method, the local shares its type's name, and the member
                // call resolves by the same language rule.
                CLS_ResumenGenLNBAL CLS_ResumenGenLNBAL = new CLS_ResumenGenLNBAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = ReportNewRFCResumen69B;
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte de Nuevos RFCs Resumen A69B";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = CLS_ResumenGenLNBAL.ScriptsNewRFCsResumenA69B();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@RANGO";
                Param1.FilterPrompt = "Rango de dias a validar.";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@USUARIO";
                Param2.FilterPrompt = "USUARIO.";
                Param2.FieldType = "TEXTO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }

                return id;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportNewRFCSResumenA69B: " + ex.Message);
            }
        }
        #endregion

        #region RESULTADOS AUTOMATICOS VERIFICACION MASIVA A69 - SUMMARY
        public int getOrCreateReportSummaryGeneral69()
        {
            try
            {
                int id = 0;
                CLS_ResumenGenLNBAL ResumenGenLNBAL = new CLS_ResumenGenLNBAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = ReportSummaryGeneral69;
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte resumen de verificacion general A69";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = ResumenGenLNBAL.ScriptsLoadResumenGeneral69();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@VERIFICAR";
                Param1.FilterPrompt = "Verificar(0) o Visualizar (1)";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@ORIGEN";
                Param2.FilterPrompt = "Origen de datos(0,1,2)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportSummaryGeneral69: " + ex.Message);
            }
        }

        /// <summary>
        /// Individual Article 69 summary under ReportSummaryIndividual69, with its script from
        /// ScriptsLoadResumenIndividual69.
        /// </summary>
        public int getOrCreateReportSummaryIndividual69()
        {
            try
            {
                int id = 0;
                CLS_ResumenGenLNBAL ResumenGenLNBAL = new CLS_ResumenGenLNBAL();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = ReportSummaryIndividual69;
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "Reporte resumen de verificacion individual A69";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                ReportInfo.SQLStatement = ResumenGenLNBAL.ScriptsLoadResumenIndividual69();

                List<CLS_ReportQuestionInfo> ListaPreguntas = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo Param1 = new CLS_ReportQuestionInfo();
                CLS_ReportQuestionInfo Param2 = new CLS_ReportQuestionInfo();

                Param1.FilterName = "@VERIFICAR";
                Param1.FilterPrompt = "Verificar(0) o Visualizar (1)";
                Param1.FieldType = "NUMERO";
                Param1.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param1);

                Param2.FilterName = "@ORIGEN";
                Param2.FilterPrompt = "Origen de datos(0,1,2)";
                Param2.FieldType = "NUMERO";
                Param2.CompareOperator = "Igual a";
                ListaPreguntas.Add(Param2);

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, ListaPreguntas);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.getOrCreateReportSummaryIndividual69: " + ex.Message);
            }
        }
        #endregion
        #endregion

        #region DashBoard Art 69 y Art 69B

        /// <summary>
        /// Registers the supplier dashboard DashBoardLN69_69B. The description carries the version
        /// found in the embedded script's header, and the SQL is that script with {0} and {1}
        /// replaced by the eSupplier and ResumenGenLN table names. No questions are registered.
        /// </summary>
        public int GetOrCreateReportDashBoardLN69And69B()
        {
            try
            {
                int id = 0;
                CLS_MAESTRA MAE = new CLS_MAESTRA();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = ReportDasboardLN69And69B;
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                // For example, a script whose first matching header line is '--Version: !v2.3.1'
                // gives the description '(v2.3.1) Reporte para el DashBoard de listas negras del
                // Art. 69 y 69B - Proveedores'. Without such a line the prefix is '(v1.0.0)'.
                ReportInfo.Description = "(" + GetQueryVersion(Properties.Resources.GetDashBoardLN_69_69b) + ") Reporte para el DashBoard de listas negras del Art. 69 y 69B - Proveedores";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;

                // Uses Replace on '{0}' and '{1}' rather than string.Format, so other braces in
                // the SQL text are left alone and cannot cause a FormatException.
                string QueryDashBoardLN69And69B = Properties.Resources.GetDashBoardLN_69_69b.Replace("{0}", MAE.GetHeaderTableName("eSupplier"));
                QueryDashBoardLN69And69B = QueryDashBoardLN69And69B.Replace("{1}", MAE.GetHeaderTableName("ResumenGenLN"));

                ReportInfo.SQLStatement = QueryDashBoardLN69And69B;

                if (ReportInfo.ActualizarPorChk)
                {
                    // The cast types the null as the question list, so the call binds to the Save
                    // that takes that list. Null is passed instead of an empty list.
                    id = ReportBAL.Save(ReportInfo, (List<CLS_ReportQuestionInfo>)null);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportDashBoardLN69And69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Client version of the dashboard. It uses the GetDashboardLN_69_69B_Clients resource, and
        /// its {0} becomes the eClient table instead of eSupplier.
        /// </summary>
        public int GetOrCreateReportDashBoardLN69And69BClient()
        {
            try
            {
                int id = 0;
                CLS_MAESTRA MAE = new CLS_MAESTRA();
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();

                string ReportName = ReportDashboardLN69And69BClient;
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                ReportInfo.Description = "(" + GetQueryVersion(Properties.Resources.GetDashboardLN_69_69B_Clients) + ") Reporte para el DashBoard de listas negras del Art. 69 y 69B - Clientes";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;

                // The same literal {0}/{1} replacement as the supplier dashboard; {1} is again the
                // ResumenGenLN table.
                string QueryDashBoardLN69And69B = Properties.Resources.GetDashboardLN_69_69B_Clients.Replace("{0}", MAE.GetHeaderTableName("eClient"));
                QueryDashBoardLN69And69B = QueryDashBoardLN69And69B.Replace("{1}", MAE.GetHeaderTableName("ResumenGenLN"));

                ReportInfo.SQLStatement = QueryDashBoardLN69And69B;

                if (ReportInfo.ActualizarPorChk)
                {
                    id = ReportBAL.Save(ReportInfo, (List<CLS_ReportQuestionInfo>)null);
                }

                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;

            }
            catch (Exception ex)
            {
                // The prefix written into the rethrown message is
                // 'CLS_ReportsBAL.GetOrCreateReportDashBoardLN69And69B_Client'.
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportDashBoardLN69And69B_Client: " + ex.Message);
            }
        }
        #endregion

        #region DASHBOARD ESTATUS INCIDENCIA
        /// <summary>
        /// Registers the incident-status dashboard DashBoardLN_Incidencias. Unlike the other
        /// dashboards it stores the embedded script unchanged and also sets StoredProcedure. It
        /// registers three questions with defaults, one of them with a help entry.
        /// </summary>
        public int GetOrCreateReportDashboardEstatusIncidencia()
        {
            // Declared outside the try. The catch rethrows, so the value is never returned from a
            // failed call.
            var id = 0;
            try
            {
                var ReportName = ReportDashboardEstatusIncidencia;
                var ReportBAL = new CLS_ReportBAL();
                var ReportInfo = ReportBAL.GetReport(ReportName);

                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                }

                ReportInfo.Name = ReportName;
                // Same version prefix as the other dashboards, built with an interpolated string.
                ReportInfo.Description = $"({GetQueryVersion(Properties.Resources.GetDashBoardLN_Incidencias)}) Reporte para el Dashboard de Listas Negras con Estatus de Incidencia";
                ReportInfo.ReportType = eReportType.RepTYPE_STORED;
                // No placeholder substitution; the resource text is stored exactly as embedded.
                ReportInfo.SQLStatement = Properties.Resources.GetDashBoardLN_Incidencias;
                // Derived from the report name: 'DashBoardLN_Incidencias'.ToUpper() gives
                // 'DASHBOARDLN_INCIDENCIAS', so the value is 'usp_RPT_DASHBOARDLN_INCIDENCIAS'.
                // Renaming ReportDashboardEstatusIncidencia changes this procedure name too, and
                // ToUpper follows the current culture.
                ReportInfo.StoredProcedure = $"usp_RPT_{ReportName.ToUpper()}";

                if (ReportInfo.ActualizarPorChk)
                {
                    // The questions are built inline only when saving, in the order @ORIGEN,
                    // @TIPOSAT, @TIPOART.
                    id = ReportBAL.Save(ReportInfo, new List<CLS_ReportQuestionInfo>
                    {
                        new CLS_ReportQuestionInfo()
                        {
                            // @ORIGEN is the only required question and defaults to 'PROVEEDORES'.
                            // Its HelpId is looked up from CLS_HELP by key on every refreshing
                            // call. @TIPOSAT and @TIPOART are optional, with empty defaults and no
                            // help entry.
                            Obligatorio = true,
                            DefaultValue = "PROVEEDORES",
                            FilterPrompt = "ORIGEN: ",
                            FilterName = "@ORIGEN",
                            FieldType = "TEXTO",
                            CompareOperator = "Igual a",
                            HelpId = new CLS_HELP().GetHelpId("AYUDA-gOrigenLN_FilteredSinNomina")
                        },
                        new CLS_ReportQuestionInfo()
                        {
                            Obligatorio = false,
                            DefaultValue = "",
                            FilterPrompt = "TIPO SAT (FIRMES, CONDONADOS, ETC...): ",
                            FilterName = "@TIPOSAT",
                            FieldType = "TEXTO",
                            CompareOperator = "Igual a",
                        },
                        new CLS_ReportQuestionInfo()
                        {
                            Obligatorio = false,
                            DefaultValue = "",
                            FilterPrompt = "TIPO ARTICULO (69 | 69B): ",
                            FilterName = "@TIPOART",
                            FieldType = "TEXTO",
                            CompareOperator = "Igual a",
                        }
                    });
                }

                // Same id resolution as the other methods: an existing positive Id overrides
                // Save's return value.
                if (ReportInfo.Id > 0)
                {
                    id = ReportInfo.Id;
                }
                return id;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ReportsBAL.GetOrCreateReportDashboardEstatusIncidencia: " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Extracts a version tag from a SQL resource's header comment. Regex.Match takes the first
        /// line (Multiline lets ^ match at each line start) that starts with '--', optional word
        /// characters and colons, optional whitespace, then '!', v or V and three digit groups. The
        /// text after the last '!' is the version. With no match, the empty Value splits into one
        /// empty string and 'v1.0.0' is returned. A null Resource makes Regex.Match throw.
        /// </summary>
        public string GetQueryVersion(string Resource)
        {
            // The dots between the digit groups are unescaped and accept any character, so
            // '--Ver:!v2-3-1' also matches and returns 'v2-3-1'. A space right after '--', as in
            // '-- Version: !v1.0.0', prevents a match, because \w* cannot skip it and \s is only
            // allowed after the colons.
            var Version = System.Text.RegularExpressions
                                    .Regex.Match(Resource, @"^--\w*:*\s{0,}![vV]\d{1,}.\d{1,}.\d{1,}\b", System.Text.RegularExpressions.RegexOptions.Multiline)
                                    .Value.Split('!')
                                    .Last();

            // Returned exactly as matched, keeping the leading v or V, for example 'V3.0.12'.
            if (!string.IsNullOrEmpty(Version))
                return Version;
            // Default used when the resource has no matching header line.
            return "v1.0.0";
        }
        #endregion
        #endregion
    }
}
