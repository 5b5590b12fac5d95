/*
 * Business layer for the DOF article 69-B RFC list. Most methods pass straight to one shared
 * CLS_RFCDOF69BDAL instance, and failures are rethrown as plain exceptions, most of them prefixed
 * with the class and method name. Other parts of the class download files, open a browser, create
 * the email template for download results once, and register and run a stored script that builds
 * the temporary result table. Call CreateStoredProcedureTableTMP before ExecuteProcedureTMP,
 * because the second method reads the saved script by name. GetBookStructure builds the book's
 * field template, and CHK picks between a fixed field list and one read from the locally
 * downloaded XML layout.
 */
namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;
    using System.Net;
    using System.Net.Mail;
    using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.DOF;
    using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.DOF;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
    using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
    using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
    using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones;
    using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
    using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
    using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;

    public class CLS_RFCDOF69BBAL
    {
        #region "Configuración"

        /// <summary>
        /// Reads and writes the connection string of the shared DAL instance declared further down.
        /// That field is initialized when the object is constructed, so this property works before
        /// any other call.
        /// </summary>
        public string ConnectionString { get { return RFCDOF69BDAL.ConnectionString; } set { RFCDOF69BDAL.ConnectionString = value; } }
        /// <summary>
        /// Selects the template source in GetBookStructure. When true it uses the hard-coded field
        /// list and TemplateVersion; when false it uses the XML-driven list and
        /// TemplateVersionDinamic.
        /// </summary>
        public bool CHK { get; set; }

        #endregion

        #region "Constantes"
        /// <summary>
        /// Used as both the book name and the book description in GetBookStructure.
        /// </summary>
        public const string BookName = "RFCDOF69B";
        public const string TemplateVersion = "1.0.0.2";
        /// <summary>
        /// This is a mutable instance field, not a constant. GetTemplateFieldCollectionDinamic
        /// overwrites it with the Layout version from the XML. It keeps its previous value when the
        /// XML has no Layout rows.
        /// </summary>
        public string TemplateVersionDinamic = "1.0.0.2";
        /// <summary>
        /// Name of the layout file under the configured XML download directory.
        /// GetTemplateFieldCollectionDinamic repeats the same text as a literal instead of using
        /// this constant, so a rename must change both.
        /// </summary>
        public const string XMLName = "DOF_A69B_Local.xml";
        /// <summary>
        /// Lookup key for the stored email template, and the name given to it when
        /// MailTemplateDownloadDOF69B creates it.
        /// </summary>
        public const string DescargaLocalDOF69B = "DescargaLocalDOF69B";
        /// <summary>
        /// Name used to find the saved table-creation script. CreateStoredProcedureTableTMP and
        /// ExecuteProcedureTMP must agree on it, and the error message in ExecuteProcedureTMP
        /// repeats it as literal text.
        /// </summary>
        public const string NameProcedureDOF69B = "CREATE_RESULT_I_DOF69B";
        public const string CodeProcedureDOF69B = "PROCEDURE_DOF69B";

        #endregion

        #region "Stored Procedures"

        /// <summary>
        /// Treats a record with Id 0 or less the same as no record: both return null, so callers
        /// only need a null check. Any failure is rethrown as a plain Exception that keeps only the
        /// original message.
        /// </summary>
        public LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.DOF.CLS_RFCDOF69BInfo GetEntityObject(int Id)
        {
            try
            {
                LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.DOF.CLS_RFCDOF69BInfo RFCDOF69BInfo =
                    RFCDOF69BDAL.GetEntityObject(Id);
                if (RFCDOF69BInfo != null && RFCDOF69BInfo.Id > 0) return RFCDOF69BInfo;
                else return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Chooses insert or update by Id. Id 0 inserts, and any other value, negative ones
        /// included, updates. A null entity returns 0 without touching the DAL. The return value is
        /// whatever the chosen DAL call returns.
        /// </summary>
        public int Save(LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.DOF.CLS_RFCDOF69BInfo RFCDOF69BInfo)
        {
            try
            {
                if (RFCDOF69BInfo != null)
                {
                    if (RFCDOF69BInfo.Id == 0) return RFCDOF69BDAL.Insert(RFCDOF69BInfo);
                    else return RFCDOF69BDAL.Update(RFCDOF69BInfo);
                }
                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Has no try/catch, so DAL exceptions reach the caller unwrapped and without the
        /// class-name prefix that the other methods add.
        /// </summary>
        public int Delete(int Id)
        {
            return RFCDOF69BDAL.Delete(Id);
        }
        #endregion

        #region "RFC Data Base A.69-B"

        /// <summary>
        /// These grid, insert and status methods pass the caller's SqlConnection or arguments
        /// through to the DAL unchanged. They add no checks or wrapping, so exceptions arrive
        /// exactly as the DAL throws them.
        /// </summary>
        public DataTable LoadGridDOFGeneralA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            return RFCDOF69BDAL.LoadGridDOFGeneralA69B(Origen, Verificar, Connection);
        }

        public DataTable LoadGridDOFIndividualA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            return RFCDOF69BDAL.LoadGridDOFIndividualA69B(Origen, Verificar, Connection);
        }

        public DataTable InsertBookDOFA69B(CLS_Enums_Info.OriginType Origen, string Usuario, SqlConnection Connection)
        {
            return RFCDOF69BDAL.InsertBookDOFA69B(Origen, Usuario, Connection);
        }

        public void VerifyDefaultProceduresDOFA69B(bool FromCHK)
        {
            RFCDOF69BDAL.VerifyDefaultProceduresDOFA69B(FromCHK);
        }

        /// <summary>
        /// The ID list arrives as one string and is not parsed or validated here; its format is
        /// whatever the DAL expects.
        /// </summary>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            return RFCDOF69BDAL.CambiarEstatusInvestigacion(ListaID, Estatus);
        }

        #endregion

        #region "Descarga Local DOF A69B"

        public DataTable GetListURL()
        {
            return RFCDOF69BDAL.GetListURL();
        }

        /// <summary>
        /// Builds the target path by joining directory and file name with a backslash, so
        /// DirDownload should not already end in one. A null URL becomes an empty string, which the
        /// Uri constructor rejects. That error and any download error come back wrapped with this
        /// method's name.
        /// </summary>
        public void DownLoadURLs(string DirDownload, string URL, string Archivo)
        {
            try
            {
                string DesContent = DirDownload + "\\" + Archivo;

                WebClient LocalURL = new WebClient();
                // DownloadFile blocks until the whole file is written and overwrites an existing
                // file at the same path.
                LocalURL.DownloadFile(new Uri(URL ?? ""), DesContent ?? "");
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_RFCDOF69BBAL.DownLoadURLs: " + ex.Message);
            }
        }

        /// <summary>
        /// Launches the given browser executable with the URL as its only command-line argument.
        /// The method returns right after the process starts and does not wait for it. A bad path
        /// surfaces as a wrapped exception from Start.
        /// </summary>
        public void VerOficiosDOF(string URL, string Default_Browser_Path)
        {
            try
            {
                System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo();
                System.Diagnostics.Process p = new System.Diagnostics.Process();

                sInfo.FileName = Default_Browser_Path;
                sInfo.Arguments = URL;
                p.StartInfo = sInfo;
                p.Start();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_RFCDOF69BBAL.VerOficiosDOF: " + ex.Message);
            }
        }

        public DataTable GetListURLNASA()
        {
            return RFCDOF69BDAL.GetListURLNASA();
        }

        /// <summary>
        /// Creates the template only when none is stored under DescargaLocalDOF69B. An existing
        /// template is never overwritten, so later edits to GetPlantillaDownloadDOF69B reach only
        /// installations that have no stored template yet. Calling this repeatedly is harmless.
        /// </summary>
        public void MailTemplateDownloadDOF69B()
        {
            try
            {
                CLS_EmailTemplate BALEmailTemplate = new CLS_EmailTemplate();

                CLS_EmailTemplateInfo EmailTemplateInfo = BALEmailTemplate.GetEmailTemplate(DescargaLocalDOF69B);

                if (EmailTemplateInfo == null)
                {
                    EmailTemplateInfo = new CLS_EmailTemplateInfo();
                    EmailTemplateInfo.Name = DescargaLocalDOF69B;
                    EmailTemplateInfo.EmailSender = "BlackListsNET@notificaciones.example";
                    EmailTemplateInfo.DisplayName = "BlackListsNET";
                    EmailTemplateInfo.Subject = "Resultados de descarga de listas negras DOF A69B";
                    // The body is the HTML from GetPlantillaDownloadDOF69B, with its @ tokens
                    // still unreplaced.
                    EmailTemplateInfo.Body = GetPlantillaDownloadDOF69B();
                    BALEmailTemplate.Save(EmailTemplateInfo);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("CLS_RFCDOF69BBAL.MailTemplateDownloadDOF69B: {0}", ex.Message));
            }
        }

        public string GetPlantillaDownloadDOF69B()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("<h3 style='color: #5e9ca0; text-align: center;'><span style='color: #000000;'>Resultado de descarga de listas negras DOF A69B.</span></h3>");
                sb.AppendLine("<table style='margin - left: auto; margin - right: auto; '>");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td style='text - align: right; width: 156px; '>Empresa:</td>");
                sb.AppendLine("<td style='text - align: left; width: 348.5px; '><strong>@EMPRESA</strong></td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td style='text - align: right; width: 156px; '>Proyecto:</td>");
                sb.AppendLine("<td style='text - align: left; width: 348.5px; '><strong>@PROYECTO</strong></td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td style='text - align: right; width: 156px; '>Folio Descarga:</td>");
                sb.AppendLine("<td style='text - align: left; width: 348.5px; '><strong>@FOLIODESCARGA</strong></td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr style='text - align: left; '>");
                sb.AppendLine("<td style='text - align: right; width: 156px; '>Usuario:</td>");
                sb.AppendLine("<td style='width: 348.5px; '><strong>@USUARIO</strong></td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr style='text - align: left; '>");
                sb.AppendLine("<td style='text - align: right; width: 156px; '>Feha de descarga:</td>");
                sb.AppendLine("<td style='width: 348.5px; '><strong>@FECHAINICIO</strong></td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr style='text - align: left; '>");
                sb.AppendLine("<td style='text - align: right; width: 156px; '>Resultado:</td>");
                sb.AppendLine("<td style='width: 348.5px; '><strong>@RESULTADO</strong></td>");
                sb.AppendLine("</tr>");
                sb.AppendLine("</table>");
                sb.AppendLine("<p style='text - align: center; '>&nbsp;</p>");
                sb.AppendLine("@TABLARESULTADOS");

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_RFCDOF69BBAL.GetPlantillaDownloadDOF69B: " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Runs the DAL routine and discards any result; the only outcome visible here is an
        /// exception on failure.
        /// </summary>
        public void GetDifferenceDateDOFFunction()
        {
            try
            {
                RFCDOF69BDAL.GetDifferenceDateDOFFunction();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public int CambiarEstatusInvestigacionDOFGeneral(string ListaRFCs, string Estatus)
        {
            try
            {
                return RFCDOF69BDAL.CambiarEstatusInvestigacionDOFGeneral(ListaRFCs, Estatus);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_RFCDOF69BBAL.CambiarEstatusInvestigacionDOFGeneral: " + ex.Message);
            }
        }

        #region "Utileria Origen Cambio"
        /// <summary>
        /// Single DAL instance shared by every instance method and by the ConnectionString
        /// property. CreateStoredProcedureTableTMP builds its own separate DAL instance instead of
        /// using this one.
        /// </summary>
        CLS_RFCDOF69BDAL RFCDOF69BDAL = new CLS_RFCDOF69BDAL();
        /// <summary>
        /// Returns the script text from the DAL. CreateStoredProcedureTableTMP stores the same kind
        /// of text as the saved procedure body.
        /// </summary>
        public string CreateTableTMP_DOF()
        {
            try
            {
                return RFCDOF69BDAL.CreateTableTMP_DOF();
            }
            catch (Exception oEx)
            {
                throw new Exception("CLS_RFCDOF69BBAL.CreateTableTMP_DOF: " + oEx.Message);
            }
        }

        /// <summary>
        /// Upserts the procedure record that holds the temporary-table script. If a record exists
        /// by name, it is reused and its fields are overwritten; otherwise a new one is built.
        /// Return value: the id from Save, where 0 or less means the save gave no id and the
        /// follow-up steps were skipped.
        /// </summary>
        public int CreateStoredProcedureTableTMP()
        {
            try
            {
                CLS_RFCDOF69BDAL rfc69BDAL = new CLS_RFCDOF69BDAL();
                CLS_FuncionesDAL funcionesDAL = new CLS_FuncionesDAL();
                CLS_ProceduresDbBAL LocalProceduresDbBAL = new CLS_ProceduresDbBAL();
                CLS_ProgramParametersBAL LocalProgramParametersBAL = new CLS_ProgramParametersBAL();
                CLS_ProceduresDbInfo LocalProceduresDbInfo = new CLS_ProceduresDbInfo();
                List<CLS_ProgramParametersInfo> lstProgramParametersInfo = new List<CLS_ProgramParametersInfo>();
                int IdProcedureTMP = 0;
                LocalProceduresDbInfo = funcionesDAL.GetProcedurebyName(NameProcedureDOF69B);

                // A record with Id 0 or less counts as missing and is replaced by a fresh object,
                // so Save sees a new entity instead of a half-loaded one.
                if (LocalProceduresDbInfo == null || LocalProceduresDbInfo.Id <= 0)
                {
                    LocalProceduresDbInfo = new CLS_ProceduresDbInfo();
                }

                LocalProceduresDbInfo.Name = NameProcedureDOF69B;
                LocalProceduresDbInfo.Description = "Procedimeinto para crear tabla #RESULT_I_DOF69B";
                LocalProceduresDbInfo.Code = CodeProcedureDOF69B;
                // The script text is regenerated on every call, so rerunning this method refreshes
                // the stored body with the DAL's current script.
                LocalProceduresDbInfo.StoredProcedure = rfc69BDAL.CreateTableTMP_DOF();

                IdProcedureTMP = LocalProceduresDbBAL.Save(LocalProceduresDbInfo);

                // The parameter saves, the reload by id and UpdateBaseStoredProcedure happen only
                // after a positive id. The reload gives UpdateBaseStoredProcedure the record as
                // persisted, not the local object.
                if (IdProcedureTMP > 0)
                {
                    foreach (CLS_ProgramParametersInfo lstParam in lstProgramParametersInfo)
                    {
                        LocalProgramParametersBAL.Save(lstParam);
                    }

                    LocalProceduresDbInfo = LocalProceduresDbBAL.GetEntityObjects(IdProcedureTMP);

                    LocalProceduresDbBAL.UpdateBaseStoredProcedure(LocalProceduresDbInfo);
                }

                return IdProcedureTMP;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_RFCDOF69BBAL.CreateStoredProcedureTableTMP: " + ex.Message);
            }

        }

        /// <summary>
        /// Depends on CreateStoredProcedureTableTMP having saved the procedure earlier. It looks
        /// the procedure up by the same name and runs its stored script text on the caller's
        /// connection.
        /// </summary>
        public void ExecuteProcedureTMP(SqlConnection Connection)
        {
            try
            {
                CLS_FuncionesDAL funcionesDAL = new CLS_FuncionesDAL();
                CLS_ProceduresDbBAL LocalProceduresDbBAL = new CLS_ProceduresDbBAL();
                CLS_ProceduresDbInfo LocalProceduresDbInfo = new CLS_ProceduresDbInfo();
                LocalProceduresDbInfo = funcionesDAL.GetProcedurebyName(NameProcedureDOF69B);
                // Only a null lookup result is rejected here. The message tells the user to run
                // CHK, which is the step that registers the procedure.
                if (LocalProceduresDbInfo == null)
                    throw new Exception("No se encontro el procedimiento CREATE_RESULT_I_DOF69B, favor de ejecutar el CHK");
                RFCDOF69BDAL.ExecuteProcedureTMP(LocalProceduresDbInfo.StoredProcedure, Connection);
            }
            catch (Exception oEx)
            {
                throw new Exception("CLS_RFCDOF69BBAL.ExecuteProcedureTMP: " + oEx.Message);
            }
        }

        public string ScriptsNewRFCsDOFA69B()
        {
            try
            {
                return RFCDOF69BDAL.ScriptsNewRFCsDOFA69B();
            }
            catch (Exception oEx)
            {
                throw new Exception("CLS_RFCDOF69BBAL.ScriptsNewRFCsDOFA69B: " + oEx.Message);
            }
        }

        /// <summary>
        /// The report name is fixed to GetNuevosRFCDOFA69B. Rango is passed through unchanged, with
        /// no range check here.
        /// </summary>
        public DataTable ExecReportNewRFCs(int Rango)
        {
            try
            {
                return RFCDOF69BDAL.ExecReportNewRFCs("GetNuevosRFCDOFA69B", Rango);
            }
            catch (Exception oEx)
            {
                throw new Exception("CLS_RFCDOF69BBAL.ExecReportNewRFCs: " + oEx.Message);
            }
        }
        #endregion

        #region "Utileria Schema DOF"

        /// <summary>
        /// Builds a module book whose name and description are both BookName.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo oBookinfo = new CLS_BookInfo();
                oBookinfo.Description = BookName;
                oBookinfo.IsForModule = true;
                oBookinfo.Name = BookName;

                CLS_Template LocalTemplate = new CLS_Template();
                LocalTemplate.Description = "Tabla para RFCs encontrados en DOF LN.";
                // Fields must be assigned before Version. In dynamic mode, building the fields
                // reads the XML and updates TemplateVersionDinamic, so the next line picks up that
                // version instead of a stale one.
                LocalTemplate.Fields = CHK ? GetTemplateFieldCollection() : GetTemplateFieldCollectionDinamic();
                LocalTemplate.Version = CHK ? TemplateVersion : TemplateVersionDinamic;
                return new CLS_BookStructure(AssemblyName, oBookinfo, BookName, LocalTemplate);
            }
            catch (Exception oEx)
            {
                throw new Exception(String.Format("GetBookStructure:  {0}", oEx.Message));
            }
        }

        /// <summary>
        /// Each entry is a 12-value comma-separated row: name, description, type, length, hidden,
        /// mandatory, base field, multiline, read-only, email, default value, section. The loop
        /// below splits on commas, so no value may contain one. Every row here is an unhidden,
        /// optional, editable "E" section field.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection oTemplateFieldCollection = new CLS_Template_Field_Collection();

            List<string> lstFields = new List<string>();
            
            lstFields.Add(
              string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "RFC", "RFC", "Texto", "25", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            lstFields.Add(
              string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "RazonSocial", "RazonSocial", "Texto", "5000", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            lstFields.Add(
               string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "Tipo", "Tipo", "Texto", "100", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            lstFields.Add(
              string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "NUM_OFICIO", "NUM_OFICIO", "Texto", "5000", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            lstFields.Add(
              string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "FechaDePublicacion", "FechaDePublicacion", "Texto", "200", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            lstFields.Add(
               string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "FhaNotificacionOficioPresuncion", "FhaNotificacionOficioPresuncion", "Texto", "200", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            lstFields.Add(
               string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "FhaAltaDoc", "FhaAltaDoc", "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            lstFields.Add(
              string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "URL_doc", "URL_doc", "Texto", "5000", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            lstFields.Add(
               string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "Origen", "Origen", "Texto", "50", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            lstFields.Add(
               string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "EstatusInvestigacion", "EstatusInvestigacion", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            lstFields.Add(
               string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "UsuarioCambioEstatus", "UsuarioCambioEstatus", "Texto", "50", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            lstFields.Add(
               string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "FechaValidacionRFC", "FechaValidacionRFC", "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            lstFields.Add(
               string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "EstatusInvestigacionGeneral", "EstatusInvestigacionGeneral", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            lstFields.Add(
               string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                    "UsuarioCambioEstatusGeneral", "UsuarioCambioEstatusGeneral", "Texto", "50", "No", "No", "0", "No", "No", "No", "", "E"
               )
            );
            
            // The first field lands at Y=25 (5 plus one 20 step), the second at 45, and so on. Tab
            // indexes run 5, 10, 15, because both counters advance before use.
            int intCoord_Y = 3 + 2;
            int intStep_Y = 20;

            int intTabIndex = 0;
            int intStep_TabIndex = 5;

            foreach (string sField in lstFields)
            {
                CLS_Template_Fields Field = new CLS_Template_Fields();

                var Temp_Fields = sField.Split(',');

                intCoord_Y += intStep_Y;
                intTabIndex += intStep_TabIndex;

                Field.Coord_X = 5;
                Field.Coord_Y = intCoord_Y;
                Field.TabIndex = intTabIndex;
                Field.Hide = Temp_Fields[4] == "Si" ? true : false;
                Field.isMandatory = Temp_Fields[5] == "Si" ? true : false;
                Field.FieldName = Temp_Fields[0];
                Field.Description = Temp_Fields[1];

                // A type text outside these cases leaves FieldType at its default value.
                switch (Temp_Fields[2])
                {
                    case "Texto":
                        Field.FieldType = "TEXTO";
                        break;

                    case "Clave":
                        Field.FieldType = "CLAVE";
                        break;

                    case "Numero":
                        Field.FieldType = "NUMERO";
                        Field.Letter = "";
                        break;

                    case "Fecha":
                        Field.FieldType = "FECHA";
                        break;

                    case "Archivo":
                        Field.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        Field.FieldType = "SINO";
                        break;
                }

                // A length of "0", used by the date rows, leaves Length at its default instead of
                // setting it to zero.
                if (Temp_Fields[3] != "0")
                    Field.Length = Convert.ToInt32(Temp_Fields[3]);

                if (Temp_Fields[6] != "0")
                    Field.BaseField = Convert.ToInt32(Temp_Fields[6]);

                Field.MultiLine = Temp_Fields[7] == "Si" ? true : false;
                Field.IsEmail = Temp_Fields[9] == "Si" ? true : false;
                // Width is the declared length clamped to between 112 and 500. Examples: RFC 25
                // gives 112, Tipo 100 gives 112, EstatusInvestigacion 500 gives 500, RazonSocial
                // 5000 gives 500, and date fields with "0" get 112.
                Field.Width = Convert.ToInt32(Temp_Fields[3]) > 112 ? Convert.ToInt32(Temp_Fields[3]) > 500 ? 500 : Convert.ToInt32(Temp_Fields[3]) : 112;
                Field.Read_Only = Temp_Fields[8] == "Si" ? true : false;
                Field.DefaultValue = Temp_Fields[10];

                // Both section codes also set ActualizaChecka; any other code leaves SectionType
                // and ActualizaChecka at their defaults.
                if (Temp_Fields[11] == "E")// Expediente
                {
                    Field.SectionType = 'E';
                    Field.ActualizaChecka = true;
                }
                else if (Temp_Fields[11] == "D") // Donativo
                {
                    Field.SectionType = 'D';
                    Field.ActualizaChecka = true;
                }

                oTemplateFieldCollection.Add(Field);
            }

            return oTemplateFieldCollection;
        }

        /// <summary>
        /// Builds the same kind of collection as GetTemplateFieldCollection, but from the Field
        /// rows of the downloaded XML instead of a fixed list. It also updates
        /// TemplateVersionDinamic from the Layout table. When the XML has no Field rows, the result
        /// is an empty collection.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFieldCollectionDinamic()
        {
            CLS_Template_Field_Collection oTemplateFieldCollection = new CLS_Template_Field_Collection();
            List<string> lstFields = new List<string>();
            CLS_ConfiguracionLNBAL LocalGeneralConfigLNBAL = new CLS_ConfiguracionLNBAL();
            CLS_ConfiguracionLNInfo resultWSGeneralConfiguratioInfo = LocalGeneralConfigLNBAL.GetGeneralConfigInfo();

            DataSet ds = new DataSet();
            // ReadXml throws if the file is missing or malformed. Unlike the other methods, this
            // one has no try/catch, so the raw exception reaches GetBookStructure, which wraps it.
            ds.ReadXml(resultWSGeneralConfiguratioInfo.DirDescargaXML + @"\" + "DOF_A69B_Local.xml");

            if (ds != null && ds.Tables.Contains("Field") && ds.Tables["Field"].Rows.Count > 0)
            {
                if (ds != null && ds.Tables.Contains("Layout") && ds.Tables["Layout"].Rows.Count > 0)
                {
                    TemplateVersionDinamic = ds.Tables["Layout"].Rows[0]["Version"].ToString();
                }

                foreach (DataRow dr in ds.Tables["Field"].Rows)
                {
                    // Skips the book's system columns by case-insensitive name, so only business
                    // columns become template fields.
                    if (dr["FieldName"].ToString().ToUpper() != "CVE_ENC" &&
                       dr["FieldName"].ToString().ToUpper() != "CVE_BLOQ" &&
                       dr["FieldName"].ToString().ToUpper() != "FHA_ALTA" &&
                       dr["FieldName"].ToString().ToUpper() != "NUM_DOC" &&
                       dr["FieldName"].ToString().ToUpper() != "FHA_CAMBIO" &&
                       dr["FieldName"].ToString().ToUpper() != "USUARIO" &&
                       dr["FieldName"].ToString().ToUpper() != "ULTIMOUSR" &&
                       dr["FieldName"].ToString().ToUpper() != "ACTUALIZADO" &&
                       dr["FieldName"].ToString().ToUpper() != "NUMDOCPADRE" &&
                       dr["FieldName"].ToString().ToUpper() != "BLQPADRE" &&
                       dr["FieldName"].ToString().ToUpper() != "CONT_ENC")
                    {
                        // Only four XML types are mapped: TEXTO to Texto, FECHA to Fecha, BIT to
                        // SINO, and NUMERO to Numero. Rows of any other type are dropped silently.
                        if (dr["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            lstFields.Add(
                                string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                                     dr["FieldName"].ToString(), dr["FieldName"].ToString(), "Texto", dr["FieldSize"].ToString().ToUpper() == "MAX" ? "5000" : dr["FieldSize"].ToString(), "No", "No", "0", "No", "No", "No", "", "E"
                                   )
                            );
                        }
                        if (dr["FieldType"].ToString().ToUpper() == "FECHA")
                        {
                            lstFields.Add(
                                string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                                     dr["FieldName"].ToString(), dr["FieldName"].ToString(), "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"
                                   )
                            );
                        }
                        if (dr["FieldType"].ToString().ToUpper() == "BIT")
                        {
                            lstFields.Add(
                                string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                                     dr["FieldName"].ToString(), dr["FieldName"].ToString(), "SINO", "0", "No", "No", "0", "No", "No", "No", "", "E"
                                   )
                            );
                        }
                        if (dr["FieldType"].ToString().ToUpper() == "NUMERO")
                        {
                            lstFields.Add(
                                string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                                     dr["FieldName"].ToString(), dr["FieldName"].ToString(), "Numero", "0", "No", "No", "0", "No", "No", "No", "", "E"
                                   )
                            );
                        }
                    }
                }
            }

            int intStep_Y = 20;
            int intTab_Index = 5;

            // Starts at Y=5 like the fixed list (3+2), so both variants place fields at the same
            // coordinates.
            int intCoord_Y = 5;
            int intTabIndex = 0;

            foreach (string sField in lstFields)
            {
                CLS_Template_Fields Field = new CLS_Template_Fields();

                var Temp_Fields = sField.Split(',');

                intCoord_Y += intStep_Y;
                intTabIndex += intTab_Index;

                Field.Coord_X = 5;
                Field.Coord_Y = intCoord_Y;
                Field.TabIndex = intTabIndex;
                Field.Hide = Temp_Fields[4] == "Si" ? true : false;
                Field.isMandatory = Temp_Fields[5] == "Si" ? true : false;
                Field.FieldName = Temp_Fields[0];
                Field.Description = Temp_Fields[1];

                switch (Temp_Fields[2])
                {
                    case "Texto":
                        Field.FieldType = "TEXTO";
                        break;

                    case "Clave":
                        Field.FieldType = "CLAVE";
                        break;

                    case "Numero":
                        Field.FieldType = "NUMERO";
                        Field.Letter = "";
                        break;

                    case "Fecha":
                        Field.FieldType = "FECHA";
                        break;

                    case "Archivo":
                        Field.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        Field.FieldType = "SINO";
                        break;
                }

                if (Temp_Fields[3] != "0")
                    Field.Length = Convert.ToInt32(Temp_Fields[3]);

                if (Temp_Fields[6] != "0")
                    Field.BaseField = Convert.ToInt32(Temp_Fields[6]);

                Field.MultiLine = Temp_Fields[7] == "Si" ? true : false;
                Field.IsEmail = Temp_Fields[9] == "Si" ? true : false;
                // The same clamp as the fixed list: non-text fields carry "0" and get width 112,
                // and a MAX text field gets 500.
                Field.Width = Convert.ToInt32(Temp_Fields[3]) > 112 ? Convert.ToInt32(Temp_Fields[3]) > 500 ? 500 : Convert.ToInt32(Temp_Fields[3]) : 112;
                Field.Read_Only = Temp_Fields[8] == "Si" ? true : false;
                Field.DefaultValue = Temp_Fields[10];

                if (Temp_Fields[11] == "E")// Expediente
                {
                    Field.SectionType = 'E';
                    Field.ActualizaChecka = true;
                }
                else if (Temp_Fields[11] == "D") // Donativo
                {
                    Field.SectionType = 'D';
                    Field.ActualizaChecka = true;
                }

                oTemplateFieldCollection.Add(Field);
            }

            return oTemplateFieldCollection;
        }

        #endregion

    }
}
