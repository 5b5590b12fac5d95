/*
 * Serves as the business layer for RFC verification under Article 69. Most methods pass their
 * arguments straight to the CLS_Articulo69DAL instance held in _Articulo69DAO and return its
 * result unchanged. The rest of the work happens here in code. It builds HTML mail bodies with @
 * placeholders and saves three mail templates by name only when no template with that name exists
 * yet. It registers the temp-table stored procedure from the DAL script and runs it by name, which
 * needs CreateStoredProcedureTableTMP to have run before ExecuteProcedureTMP. It defines the
 * DataTable result schemas and the eBook field layout, which GetBookStructure takes from a fixed
 * list or from a local XML layout depending on CHK.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using static LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Holds one CLS_Articulo69DAL per instance, so the connection string set through
    /// ConnectionString and any state that DAL keeps are shared by all forwarding calls made on the
    /// same object.
    /// </summary>
    public class CLS_Articulo69BAL
    {
        #region Variables Globales

        #region Plantilla Articulo69
        /// <summary>
        /// Groups the mail template key; its value matches the class-level EnvioCorreoListaNegra
        /// constant, so both refer to the same stored template.
        /// </summary>
        public struct EmailTemplateNames
        {
            public const string EnvioCorreoListaNegra = "EnvioCorreoArt69";
        }
        private string Lista_RFCs = string.Empty;
        /// <summary>
        /// Every forwarding method and the ConnectionString property work through this one
        /// instance, so settings made on it apply to all later forwarded calls on this object.
        /// </summary>
        private CLS_Articulo69DAL _Articulo69DAO = new CLS_Articulo69DAL();
        private string MensajeVerificacion = string.Empty;
        #endregion

        #region Validaciones RFC

        /// <summary>
        /// Used as the book Name, the header table name and the template description in
        /// GetBookStructure, so changing it changes which book and table the structure points to.
        /// </summary>
        public const string BookName = "RFCArticulo69";
        /// <summary>
        /// Version given to the template when CHK is true and the fixed field list is used.
        /// </summary>
        public const string TemplateVersion = "4.2.3.1";
        /// <summary>
        /// Starts equal to TemplateVersion and is overwritten by GetFieldCollectionStructureDinamic
        /// when the local XML has a Layout row, so it holds the XML version only after that method
        /// has run.
        /// </summary>
        public string TemplateVersionDinamic = TemplateVersion;
        /// <summary>
        /// Reads and writes straight through to the DAL's connection string; this class keeps no
        /// copy of its own.
        /// </summary>
        public string ConnectionString { get { return _Articulo69DAO.ConnectionString; } set { _Articulo69DAO.ConnectionString = value; } }
        #endregion

        #region Propiedades
        private DataTable dtSucursales = new DataTable();
        private DataTable dtConcentrado = new DataTable();
        private DataSet DsConcentrado = new DataSet();
        private DataTable dtFACTURAS = new DataTable();
        private DataSet DsFacturas = new DataSet();
        private DataSet dsVALIDATIONS = new DataSet("ARTICULO69");
        /// <summary>
        /// Picks the book layout in GetBookStructure: true uses the fixed field list and
        /// TemplateVersion, false reads fields and version from the local XML file.
        /// </summary>
        public bool CHK { get; set; }
        #endregion

        #region Constantes

        #region Camino

        /// <summary>
        /// Key for the summary mail template that MailTemplateArt69 looks up and creates.
        /// </summary>
        public const string EnvioCorreoListaNegra = "EnvioCorreoArt69";
        /// <summary>
        /// Key for the verification report template created by MailTemplateVerificationArticle69.
        /// </summary>
        public const string EnvioVerificacionA69 = "VerificacionArticulo69";
        /// <summary>
        /// Key for the new-RFCs template created by MailTemplateVerificationArticle69new.
        /// </summary>
        public const string EnvioNuevosRFCS = "EnviosNuevosRFCS_A69";
        /// <summary>
        /// Name under which the procedure record is saved and later looked up; the error text in
        /// ExecuteProcedureTMP repeats this name literally, so a rename must change both.
        /// </summary>
        public const string NameProcedureArt69 = "CREATE_RESULT_I_SAT69";
        /// <summary>
        /// Code stored on the procedure record when CreateStoredProcedureTableTMP saves it.
        /// </summary>
        public const string CodeProcedureArt69 = "PROCEDURE_ART69";
        #endregion

        #endregion

        #endregion
        #region Verificacion de Villano Articulo 69

        /// <summary>
        /// Metodo que obtiene los proveedores o clientes
        /// configurados
        /// </summary>
        /// <param name="Origen">Enum donde indicar el origen </param>
        /// <returns>System.Data.DataTable</returns>

        public DataTable GetSuppliersOrClient(CLS_Enums_Info.OriginType Origen, SqlConnection Connection)
        {
            // Runs on the caller's open connection; this class neither opens nor closes it.
            return _Articulo69DAO.GetSuppliersOrClient(Origen, Connection);
        }

        /// <summary>
        /// Metodo que retorna proveedoes y cliestes
        /// </summary>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public DataTable GetSuppliersAndClient(SqlConnection Connection)
        {
            // Same pass-through as GetSuppliersOrClient, with no origin filter given.
            return _Articulo69DAO.GetSuppliersAndClient(Connection);
        }

        /// <summary>
        /// Metodo que Verificar los RFCs Individualmente
        /// </summary>
        /// <param name="Origen">Enum donde indicar el origen</param>
        /// <returns>System.Data.DataTable</returns>
        public DataTable LoadGridIndidualA69(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificacion, SqlConnection Connection)
        {
            // Origin and load type are passed unchanged; the filtering itself happens in the DAL.
            return _Articulo69DAO.LoadGridIndidualA69(Origen, Verificacion, Connection);
        }

        /// <summary>
        /// Metodo para verificacion general
        /// </summary>
        /// <param name="Verificar">Enum donde controlar el nivel de data a verficar</param>
        /// <param name="TipoVerificacion">Enum donde controlar el tipo de verificacion </param>
        /// <param name="Origen">Enum donde indicar el origen</param>
        /// <returns>System.Data.DataTable</returns>
        public DataTable LoadGridGeneralA69(CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.OriginType Origen, SqlConnection Connection)
        {
            // All three enums go to the DAL unchanged, and the returned table is handed back as
            // is.
            return _Articulo69DAO.LoadGridGeneralA69(Verificar, TipoVerificacion, Origen, Connection);
        }

        /// <summary>
        /// Metodo que crea los procedimientos predeterminados
        /// del Art 69
        /// </summary>
        /// <param name="FromCHK">Bool indicando la llamada del metodo</param>
        public void VerifyDefaultProceduresA69(bool FromCHK)
        {
            // Uses the DAL's own connection string rather than a passed connection.
            _Articulo69DAO.VerifyDefaultProceduresA69(FromCHK);
        }

        /// <summary>
        /// Metodo que inserta los valores a la tabla
        /// dinamica del Sat
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="Usuario"></param>
        /// <param name="Connection"></param>
        public DataTable InsertBookA69(CLS_Enums_Info.OriginType Origen, string Usuario, SqlConnection Connection)
        {
            // Usuario goes to the DAL with the origin; the returned table comes straight from it.
            return _Articulo69DAO.InsertBookA69(Origen, Usuario, Connection);
        }

        /// <summary>
        /// Metodo que retornar la plantilla HTML
        /// </summary>
        /// <returns></returns>
        public string GetPlantillaArticulo69()
        {
            // Any failure while building the string is rethrown as a new Exception whose message
            // starts with the class and method name.
            try
            {
                StringBuilder builder = new StringBuilder();
                // Tokens starting with @ are left in the text; this method does not replace them,
                // so whoever sends the mail must substitute each one.
                builder.AppendLine("<p> <b><center>");
                builder.AppendLine("<p>Listado de RFC bajo el Articulo 69  </p>");
                builder.AppendLine("</center></b>");
                // @FechaVerificacionSAT marks where the process start time goes.
                builder.AppendLine("<p><center>El proceso inicio: @FechaVerificacionSAT </center></p>");
                builder.AppendLine("<hr />");
                // The first row holds ten column headings and the second row ten placeholders in
                // the same order, so adding or moving a column means editing both rows together.
                builder.AppendLine("<center> <table width='1496' border='1'>");
                builder.AppendLine("  <tr>");
                builder.AppendLine("    <td width='112'><b>Total RFC Verificados</b></td>");
                builder.AppendLine("    <td width='120'><b>Total RFCs encontrados</b></td>");
                builder.AppendLine("    <td width='151'><b>Total RFCs Clientes</b></td>");
                builder.AppendLine("    <td width='129'><b>Clientes con cambio de estatus</b></td>");
                builder.AppendLine("    <td width='148'><b>Total RFCs Proveedores</b></td>");
                builder.AppendLine("    <td width='157'><b>Proveedores con cambio de estatus</b></td>");
                builder.AppendLine("    <td width='141'><b>Reg. Clientes con cambio de estatus</b></td>");
                builder.AppendLine("    <td width='172'><b>Reg. Proveedores con cambio de estatus</b></td>");
                builder.AppendLine("    <td width='122'><b>Total RFCs con cambio de estatus</b></td>");
                builder.AppendLine("    <td width='180'><b>Total RFCs no Registrados</b></td>");
                builder.AppendLine("  </tr>");
                // Value row: each placeholder lines up with the heading in the same position above
                // it.
                builder.AppendLine("  <tr>");
                builder.AppendLine("    <td>@Tot_Ver_SAT</td>");
                builder.AppendLine("    <td>@Cant_Enc_SAT</td>");
                builder.AppendLine("    <td>@Cant_RFC_Clie_SAT</td>");
                builder.AppendLine("    <td>@Clie_Rep_SAT</td>");
                builder.AppendLine("    <td>@Cant_RFCProv_SAT</td>");
                builder.AppendLine("    <td>@Prov_Rep_SAT</td>");
                builder.AppendLine("    <td>@Reg_Clie_Rep_SAT</td>");
                builder.AppendLine("    <td>@RegProv_Rep_SAT</td>");
                builder.AppendLine("    <td>@Reg_Rep_SAT</td>");
                builder.AppendLine("    <td>@Cant_RFC_SN_Reg_SAT</td>");
                builder.AppendLine("  </tr>");
                builder.AppendLine("</table></center>");
                builder.AppendLine("<hr />");
                // @EstatusSAT sits outside the table, after the second rule, as a single status
                // line.
                builder.AppendLine("<b>Estatus Verificacion SAT: </b> @EstatusSAT");
                return builder.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BAL.GetPlantillaArticulo69: " + ex.Message);
            }
        }

        /// <summary>
        /// Metodo que retorna la lista de sucursales
        /// </summary>
        /// <param name="ConexionSucursales"></param>
        /// <param name="Empresa"></param>
        /// <returns>DataTable</returns>
        public DataTable GetListaRFCSucursales(string ConexionSucursales, string Empresa, string Division, CLS_Enums_Info.OriginType OriginType, string  DivisionOrigen)
        {
            // Forwards to the DAL method GetRFCSListaNegra, whose name differs from this one; the
            // connection here is a string, not an open SqlConnection.
            return _Articulo69DAO.GetRFCSListaNegra(ConexionSucursales, Empresa, Division, OriginType, DivisionOrigen);
        }

        /// <summary>
        /// Metodo que obtiene el concentrado de las divisiones
        /// </summary>
        /// <returns></returns>
        public DataTable LoadConcentradoXDivisionA69(CLS_Enums_Info.TotalInvoices TotalFacturas,
                                                    CLS_Enums_Info.InvoicesModule Modulo,
                                                    CLS_Enums_Info.OriginType OriginType,
                                                    string Division, string DivisionOrigen, string Empresa,
                                                    CLS_Enums_Info.ConcentratedReport Detalles, string Connection)

        {
            // Takes the connection as a string, unlike the verification methods above that take an
            // open SqlConnection.
            return _Articulo69DAO.LoadConcentradoXDivisionA69(TotalFacturas, Modulo, OriginType,
                                                             Division, DivisionOrigen, Empresa, Detalles, Connection);
        }

        /// <summary>
        /// Metodo que obtiene la cabecera del Reporte Concentrado
        /// </summary>
        /// <param name="RFC"></param>
        /// <param name="Origin"></param>
        /// <param name="Division"></param>
        /// <returns></returns>
        public DataTable GetReportConcentratedHeader69(string RFC, CLS_Enums_Info.ArticleType CurrentArticle
           , CLS_Enums_Info.OriginType Origin, string Division, string DivisionOrigen, string Empresa, string Connection)
        {
            // Header lookup for one RFC; all filters are passed to the DAL unchanged.
            return _Articulo69DAO.GetReportConcentratedHeader69(RFC, CurrentArticle, Origin, Division, DivisionOrigen, Empresa, Connection);
        }

        /// <summary>
        /// Metodo que obtiene el detalle del Reporte
        /// Concentrado
        /// </summary>
        /// <param name="RFC"></param>
        /// <param name="Origin"></param>
        /// <returns></returns>
        public DataTable GetReportConcentratedDetails69(string RFC, CLS_Enums_Info.ArticleType CurrentArticle,
              CLS_Enums_Info.OriginType Origin, CLS_Enums_Info.InvoicesModule Module, string Connection)
        {
            // Detail lookup for one RFC, filtered by article, origin and invoice module.
            return _Articulo69DAO.GetReportConcentratedDetails69(RFC, CurrentArticle, Origin, Module, Connection);
        }
        #endregion
        #region Customer for 169

        /// <summary>
        /// Metodo que crea la plantilla de
        /// Correo de Art69
        /// </summary>
        public void MailTemplateArt69()
        {
            try
            {
                // Get-or-create: the template is saved only when GetEmailTemplate returns null, so
                // an existing template is never overwritten and edits to the values below reach
                // only setups that do not have it yet.
                CLS_EmailTemplate Template = new CLS_EmailTemplate();
                CLS_EmailTemplateInfo Info = Template.GetEmailTemplate(EnvioCorreoListaNegra);
                if (Info == null)
                {
                    Info = new CLS_EmailTemplateInfo();
                    Info.Name = EnvioCorreoListaNegra;
                    Info.EmailSender = "BlackListsNET@sender.example";
                    Info.DisplayName = "BlackListsNET";
                    Info.Subject = "Resumen Consolidado Lista Negra";
                    // Fixed HTML body; unlike the other two templates it carries no @
                    // placeholders.
                    Info.Body = @"<P><FONT face=Arial>El proceso autómatico para la verificación del Art. 69 se ha ejecutado. El resultado lo puede ver en el archivo adjunto.</FONT></P>";
                    Template.Save(Info);
                }
                ;
            }
            catch (Exception ex)
            {
                // Rethrows any failure from lookup or save with the method name added to the
                // message.
                throw new Exception(string.Format("CLS_Articulo69BAL.MailTemplateArt69: {0}", ex.Message));
            }
        }
        #endregion

        #region Verification
        /// <summary>
        /// Metodo que crea la plantilla de correo
        /// de la verificacion Articulo 69
        /// </summary>
        public void MailTemplateVerificationArticle69()
        {
            try
            {
                CLS_EmailTemplate Template = new CLS_EmailTemplate();
                // Same get-or-create rule as MailTemplateArt69, keyed by EnvioVerificacionA69.
                CLS_EmailTemplateInfo Info = Template.GetEmailTemplate(EnvioVerificacionA69);
                if (Info == null)
                {
                    Info = new CLS_EmailTemplateInfo();
                    Info.Name = EnvioVerificacionA69;
                    Info.EmailSender = "BlackListsNET@sender.example";
                    Info.DisplayName = "BlackListsNET";
                    Info.Subject = "Reporte de Estados de RFCs bajo el Articulo 69";
                    // The body is the placeholder table from GetPlantillaArticulo69, so changes to
                    // that method reach only templates created after the change.
                    Info.Body = GetPlantillaArticulo69();
                    Template.Save(Info);
                }
                ;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("MailTemplateVerificationArticle69: {0}", ex.Message));
            }
        }

        #endregion

        #region New Customers
        /// <summary>
        /// Scripts new RFC
        /// </summary>
        /// <returns></returns>
        public string ScriptsNewRFCsA69()
        {
            try
            {
                // Returns the script text produced by the DAL; failures are rewrapped with this
                // method's name.
                return _Articulo69DAO.ScriptsNewRFCsA69();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BAL.ScriptsNewRFCsA69: " + ex.Message);
            }
        }

        /// <summary>
        /// Metodo que ejecuta el reporte de nuevos RFCs en Art 69
        /// </summary>
        /// <returns></returns>
        public DataTable ExecReportNewRFCs(int Rango)
        {
            try
            {
                // The DAL gets the procedure name GetNuevosRFCA69 together with Rango; this method
                // does not check or change Rango.
                return _Articulo69DAO.ExecReportNewRFCs("GetNuevosRFCA69", Rango);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BAL.ExecReportNewRFCs: " + ex.Message);
            }
        }

        /// <summary>
        /// Metodo que actualiza el correo de notificacion
        /// para nuevos clientes en Art 69
        /// </summary>
        public void MailTemplateVerificationArticle69new()
        {
            try
            {
                CLS_EmailTemplate Template = new CLS_EmailTemplate();
                // Same get-or-create rule, keyed by EnvioNuevosRFCS.
                CLS_EmailTemplateInfo Info = Template.GetEmailTemplate(EnvioNuevosRFCS);
                if (Info == null)
                {
                    Info = new CLS_EmailTemplateInfo();
                    Info.Name = EnvioNuevosRFCS;
                    Info.EmailSender = "BlackListsNET@sender.example";
                    Info.DisplayName = "BlackListsNET";
                    Info.Subject = "Nuevos RFCs en listas negras.";
                    // Body from GetPlantillaArticulo69New, stored once when the template is first
                    // created.
                    Info.Body = GetPlantillaArticulo69New();
                    Template.Save(Info);
                }
                ;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69BAL.MailTemplateVerificationArticle69new: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo que obtiene la plantilla para
        /// nuevos RFCs en Art 69
        /// </summary>
        /// <returns></returns>
        public string GetPlantillaArticulo69New()
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendLine("<strong>");
                builder.AppendLine("<center>");
                // @RFCEMPRESA, @NOMBRE and @PROYECTO are left as tokens for the sender to fill in.
                builder.AppendLine("    <p style='color:#2f5597'><strong>EMPRESA: @RFCEMPRESA - @NOMBRE - @PROYECTO</strong></p>");
                builder.AppendLine("    <p>RFCs Encontrados en Art. 69 </p>");
                builder.AppendLine("</center>");
                builder.AppendLine("</strong>");
                builder.AppendLine("</strong>");
                builder.AppendLine("<p>");
                builder.AppendLine("  <center>");
                // @FechaInicial and @FechaVerificacionSAT bound the period shown in the mail.
                builder.AppendLine("  <p>Del <b>@FechaInicial</b> al <b>@FechaVerificacionSAT</b>.</p>");
                builder.AppendLine("  <p>&nbsp;</p>");
                builder.AppendLine("  <table width='537' height='27' border='0'>");
                builder.AppendLine("      <tr>");
                builder.AppendLine("        <td width='178'><strong>Verificacion SAT</strong></td>");
                builder.AppendLine("        <td width='111'>@EstatusSAT</td>");
                // @CANT_SAT is followed by fixed text, so the substituted value should be a bare
                // count.
                builder.AppendLine("        <td width='234'>@CANT_SAT Encontrados</td>");
                builder.AppendLine("      </tr>");
                builder.AppendLine("    </table>");
                builder.AppendLine("    <p>&nbsp;</p>");
                builder.AppendLine("    <p style='font - style:italic'>La información de los RFCs se encuentran en los archivos adjuntos a este correo.</p>");
                return builder.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BAL.GetPlantillaArticulo69New: " + ex.Message);
            }
        }

        #endregion
        #region TMP Procedure

        /// <summary>
        /// Metodo que crea la tabla temporal
        /// </summary>
        /// <returns></returns>
        public string CreateTableTMPArt69()
        {
            try
            {
                // Returns the DAL's script text without running it.
                return _Articulo69DAO.CreateTableTMPArt69();
            }
            catch (Exception)
            {
                // The new exception carries only the class and method name; the original message
                // is not included.
                throw new Exception("CLS_Articulo69_BAL.CreateTableTMPArt69");
            }
        }

        /// <summary>
        /// Metodo que crea el procedimeinto que guarda
        /// la informacion que manda a actualizar el sat
        /// </summary>
        /// <returns></returns>
        public int CreateStoredProcedureTableTMP()
        {
            try
            {
                // Uses a fresh DAL rather than _Articulo69DAO, so a connection string set through
                // ConnectionString does not apply to the script request here.
                CLS_Articulo69DAL DAL = new CLS_Articulo69DAL();
                CLS_FuncionesDAL _Db = new CLS_FuncionesDAL();
                CLS_ProceduresDbBAL Procedures = new CLS_ProceduresDbBAL();
                CLS_ProgramParametersBAL _PrmtrsBAL = new CLS_ProgramParametersBAL();
                CLS_ProceduresDbInfo Info = new CLS_ProceduresDbInfo();
                List<CLS_ProgramParametersInfo> PmtrsInfo = new List<CLS_ProgramParametersInfo>();
                CLS_ProgramParametersInfo PrmtrsInfo = new CLS_ProgramParametersInfo();
                int ID = 0;
                // Looks up an existing record by name so that running this again updates that
                // record instead of starting from nothing.
                Info = _Db.GetProcedurebyName(NameProcedureArt69);
                // A missing record or one with Id of zero or less is replaced by an empty info
                // object, and the fields below are then filled in.
                if (Info == null || Info.Id <= 0)
                {
                    Info = new CLS_ProceduresDbInfo();
                }
                Info.Name = NameProcedureArt69;
                Info.Description = "Procedimeinto para crear tabla #RESULT_I_SAT69";
                Info.Code = CodeProcedureArt69;
                // The stored procedure body is the script text from the DAL, saved so
                // ExecuteProcedureTMP can read it back by name.
                Info.StoredProcedure = DAL.CreateTableTMPArt69();

                // Save returns the record id; only a positive id lets the follow-up steps run.
                ID = Procedures.Save(Info);

                if (ID > 0)
                {
                    foreach (CLS_ProgramParametersInfo InfoParams in PmtrsInfo)
                    {
                        _PrmtrsBAL.Save(InfoParams);
                    }
                    // Reloads the saved record by id and passes it to UpdateBaseStoredProcedure,
                    // so the update works on what was actually stored.
                    Info = Procedures.GetEntityObjects(ID);
                    Procedures.UpdateBaseStoredProcedure(Info);
                }
                // Returns the id from Save; a value of zero or less means the follow-up steps were
                // skipped.
                return ID;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69_BAL.CreateStoredProcedureTableTMP: " + ex.Message);
            }
        }

        /// <summary>
        /// Metodo que ejecuta el procedimiento
        /// donde se guarda la informacion sat
        /// </summary>
        public void ExecuteProcedureTMP(SqlConnection Connection)
        {
            try
            {
                CLS_FuncionesDAL FunctionDA = new CLS_FuncionesDAL();
                CLS_ProceduresDbBAL _Procedures = new CLS_ProceduresDbBAL();
                CLS_ProceduresDbInfo Info = new CLS_ProceduresDbInfo();

                // Finds the script saved by CreateStoredProcedureTableTMP; that method must have
                // run first or the lookup fails.
                Info = FunctionDA.GetProcedurebyName(NameProcedureArt69);
                // Only a null result is treated as missing here; the Id check done in
                // CreateStoredProcedureTableTMP is not repeated.
                if (Info == null)
                {
                    throw new Exception("No se encontro el procedimiento CREATE_RESULT_I_SAT69, favor de ejecutar el CHK");
                }
                // Runs the stored script text on the caller's connection; the DAL does the
                // execution.
                _Articulo69DAO.ExecuteProcedureTMP(Info.StoredProcedure, Connection);
            }
            catch (Exception ex)
            {
                // Wraps both the not-found error and any DAL failure with the class and method
                // name.
                throw new Exception("CLS_Articulo69_BAL.ExecuteProcedureTMP: " + ex.Message);
            }
        }

        /// <summary>
        /// Metodo que corrige el tipo de entidad Juridica y persona moral
        /// </summary>
        public void UpdateTypeA69()
        {
            try
            {
                // Uses the DAL's own connection string; nothing is passed in.
                _Articulo69DAO.UpdateTypeA69();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BAL.UpdateTypeA69: " + ex.Message);
            }
        }
        #endregion

        #region Functionality

        /// <summary>
        /// Metodo que maneja la estructura de los encabezados
        /// de la factura
        /// </summary>
        /// <returns></returns>
        public DataTable CreateDefaultResultTableStructureRelatedInvoices()
        {
            // Invoice detail schema; ID is typed short here, while the two summary schemas below
            // use long.
            DataTable dt = new DataTable("ARTICULO69_DETAIL")
            {
                Columns = { { "ID", typeof(short)},
                            { "RFC", typeof(string)},
                            {  "RazonSocial", typeof(string) },
                            { "Serie", typeof(string) },
                            { "Folio", typeof(string) },
                            { "UUID", typeof(string) },
                            { "Fecha", typeof(DateTime) },
                            { "Subtotal", typeof(decimal) },
                            { "Descuento", typeof(decimal) },
                            { "IVA", typeof(decimal) },
                            { "Total", typeof(decimal) },
                            { "IsCancelled", typeof(bool) }  }
            };

            return dt;
        }

        /// <summary>
        /// Metodo que maneja la estructura de los encabezados
        /// del concentrado
        /// </summary>
        /// <returns></returns>
        public DataTable CreateDefaultResultTableStructureArticulo69()
        {
            // Summary schema: the grid's Marcar flag, identity and status columns, with all dates
            // stored as strings.
            DataTable dt = new DataTable("ARTICULO69")
            {
                Columns = {   { "Marcar", typeof(bool)},
                              { "ID", typeof(long) },
                              { "RFC", typeof(string) },
                              { "RazonSocial", typeof(string) },
                              { "Tipo", typeof(string) },
                               {"IsArticulo69", typeof(bool) },
                              { "EstatusInvestigacion", typeof(string) },
                               {"Message", typeof(string) },
                              { "Persona", typeof(string) },
                              { "FechaInicial", typeof(string) },
                              { "FechaPublicacion", typeof(string) },
                              { "FechaListaSAT", typeof(string) },
                              { "FechaActualizacionLista", typeof(string) },
                              { "FechaValidacionRFC", typeof(string) },
                              { "Origen", typeof(string) } }
            };

            return dt;
        }

        /// <summary>
        /// Metodo que maneja los datos correspondientes
        /// a las inconcistencias
        /// </summary>
        /// <returns></returns>
        public DataTable CreateDefaultResultTableStructureArticulo69B()
        {
            // Also named ARTICULO69 like the table above, so putting both into one DataSet would
            // need one of them renamed.
            DataTable dt = new DataTable("ARTICULO69")
            {
                Columns = {   { "Marcar", typeof(bool)},
                              { "ID", typeof(long) },
                              { "RFC", typeof(string) },
                              { "RazonSocial", typeof(string) },
                              { "Tipo", typeof(string) },
                              { "InfoSATpresunto", typeof(string) },
                              { "InfoDOFpresunto", typeof(string) },
                              { "InfoDesvirtuaron", typeof(string) },
                              { "InfoDefinitivo", typeof(string) },
                              { "FechaSATpresunto", typeof(string) },
                              { "FechaDOFpresunto", typeof(string) },
                              { "FechaSATdesvirtuaron", typeof(string) },
                              { "FechaDOFdesvirtuaron", typeof(string) },
                              { "FechaSATdefinitivo", typeof(string) },
                              { "FechaDOFdefinitivo", typeof(string) },
                              { "FechaListaSAT", typeof(string) },
                              { "FechaActualizacionLista", typeof(string) },
                              { "FechaValidacionRFC", typeof(string) },
                              {"IsArticulo69", typeof(bool) },
                              { "EstatusInvestigacion", typeof(string) },
                              { "Origen", typeof(string) }
                              }
            };

            return dt;
        }


        /// <summary>
        /// Metodo que modifica el libro de Art 69
        /// </summary>
        public int AlaterBook69()
        {
            // Returns the DAL's integer result unchanged.
            return _Articulo69DAO.AlaterBook69();
        }



        public int CambiarEstatusInvestigacion(
        string ListaID, string Estatus
        )
        {
            // ListaID is passed as a single string; its format is decided by the DAL.
            return _Articulo69DAO.CambiarEstatusInvestigacion(

            ListaID, Estatus
            );
        }

        /// <summary>
        /// Obtiene los datos combinados de encabezado y
        /// detalle para mostrar en el documento inicial
        /// </summary>
        /// <returns>System.Data.DataTable</returns>
        public DataTable LoadHeaderAndDetail(CLS_Enums_Info.ArticleType CurrentArticle,
           string Module, SqlConnection Connection)
        {
            // Module is a plain string here, not the InvoicesModule enum used by other report
            // methods.
            return _Articulo69DAO.LoadHeaderAndDetail(CurrentArticle, Module, Connection);
        }

        #endregion

        #region Book Structures and Fields
        /// <summary>
        /// Metodo para agregar los campos del eBOOK
        /// relacionados a la lista de la entidad financiera
        /// </summary>
        /// <returns></returns>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            // Each entry in Y is a comma-separated row of twelve fields: 0 name, 1 description, 2
            // type, 3 length, 4 hide, 5 mandatory, 6 base field, 7 multiline, 8 read only, 9
            // email, 10 default value, 11 section.
            CLS_Template_Field_Collection col = new CLS_Template_Field_Collection();
            List<string> Y = new List<string>();
            // Values are split on commas later, so no value may contain a comma or the field
            // positions shift.
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "RFC", "RFC", "Texto", "50", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "RazonSocial", "RazonSocial", "Texto", "8000", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Tipo", "Tipo", "Texto", "50", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "EstatusInvestigacion", "EstatusInvestigacion", "Texto", "500", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Persona", "Persona", "Texto", "50", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaInicial", "FechaInicial", "Texto", "100", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaPublicacion", "FechaPublicacion", "Texto", "100", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaListaSAT", "FechaListaSAT", "Texto", "500", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaActualizacionLista", "FechaActualizacionLista", "Texto", "500", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaValidacionRFC", "FechaValidacionRFC", "Fecha", "0", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Origen", "Origen", "Texto", "100", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Monto", "Monto", "Texto", "100", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Motivo", "Motivo", "Texto", "5000", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "EntidadFederativa", "EntidadFederativa", "Texto", "500", "No", "No", "0", "No", "No", "No", "0", "E"));
            // SINO type with length 0, so no Length is set and the width falls back to the 112
            // minimum.
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Warning", "Warning", "SINO", "0", "No", "No", "0", "No", "No", "No", "0", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "ValorOriginal", "ValorOriginal", "Texto", "8000", "No", "No", "0", "No", "No", "No", "0", "E"));

            //Campos nuevos que se han creado por motivos de funcionalidad
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaInicialCorregida", "FechaInicialCorregida", "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"));
            // These later rows use an empty default value instead of "0"; the loop copies either
            // one unchanged.
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "UsuarioCambioEstatus", "UsuarioCambioEstatus", "Texto", "50", "No", "No", "0", "No", "No", "No", "", "E"));
            Y.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "EstaEnConcentrado", "EstaEnConcentrado", "Texto", "50", "No", "No", "0", "No", "No", "No", "", "E"));

            // Layout counters: Coord_Y starts at 5 and grows by 20 before each field, so the first
            // field lands at 25 and the second at 45; TabIndex goes 5, 10, 15 and so on.
            int Cox = 5;
            int Coy = 20;
            int taby = 0;
            int taby2 = 5;
            foreach (string item in Y)
            {
                CLS_Template_Fields Tmplt_Fiel_Prm = new CLS_Template_Fields();
                string[] words = item.Split(',');
                Cox = Cox + Coy;
                taby = taby + taby2;
                Tmplt_Fiel_Prm.Coord_X = 5;
                Tmplt_Fiel_Prm.Coord_Y = Cox;
                Tmplt_Fiel_Prm.TabIndex = taby;
                // Only the exact text "Si" gives true; "No", "si" or anything else gives false.
                Tmplt_Fiel_Prm.Hide = words[4] == "Si" ? true : false;
                Tmplt_Fiel_Prm.isMandatory = words[5] == "Si" ? true : false;
                Tmplt_Fiel_Prm.FieldName = words[0];
                Tmplt_Fiel_Prm.Description = words[1];
                // A type outside these six cases leaves FieldType unset.
                switch (words[2])
                {
                    case "Texto": Tmplt_Fiel_Prm.FieldType = "TEXTO"; break;
                    case "Clave": Tmplt_Fiel_Prm.FieldType = "CLAVE"; break;
                    case "Numero": Tmplt_Fiel_Prm.FieldType = "NUMERO"; Tmplt_Fiel_Prm.Letter = ""; break;
                    case "Fecha": Tmplt_Fiel_Prm.FieldType = "FECHA"; break;
                    case "Archivo": Tmplt_Fiel_Prm.FieldType = "ARCHIVO"; break;
                    case "SINO": Tmplt_Fiel_Prm.FieldType = "SINO"; break;
                }
                // "0" means no length, so Length keeps its default.
                if (words[3] != "0")
                    Tmplt_Fiel_Prm.Length = Convert.ToInt32(words[3]);
                // Same "0" rule for BaseField.
                if (words[6] != "0")
                    Tmplt_Fiel_Prm.BaseField = Convert.ToInt32(words[6]);
                Tmplt_Fiel_Prm.MultiLine = words[7] == "Si" ? true : false;


                Tmplt_Fiel_Prm.IsEmail = words[9] == "Si" ? true : false;
                // Width is the length clamped to 112..500: 50 gives 112, 150 gives 150, 8000 gives
                // 500, and 0 gives 112. Unlike Length, this always converts words[3], so a
                // non-numeric value throws here.
                Tmplt_Fiel_Prm.Width = Convert.ToInt32(words[3]) > 112 ? Convert.ToInt32(words[3]) > 500 ? 500 : Convert.ToInt32(words[3]) : 112;

                Tmplt_Fiel_Prm.Read_Only = words[8] == "Si" ? true : false;
                // Copied as text, so "0" and "" both pass through unchanged.
                Tmplt_Fiel_Prm.DefaultValue = words[10];
                //Si el campo se encarga de actualizar la 
                //informacion del checka //

                if (words[11] == "E") //Encabezado
                {
                    // Header and detail sections both set ActualizaChecka; a section other than E
                    // or D leaves SectionType and ActualizaChecka at their defaults.
                    Tmplt_Fiel_Prm.SectionType = 'E';
                    Tmplt_Fiel_Prm.ActualizaChecka = true;
                }
                else if (words[11] == "D")//Detalle
                {
                    // Detail section; every entry in both lists uses E, so this branch is not
                    // reached by them.
                    Tmplt_Fiel_Prm.SectionType = 'D';
                    Tmplt_Fiel_Prm.ActualizaChecka = true;
                }
                // Fields are added in list order, which also fixes their position and tab order.
                col.Add(Tmplt_Fiel_Prm);
            }
            return col;
        }

        /// <summary>
        /// Metodo que obtiene la coleccion de campos para el libro
        /// dinamico de entidades financieras
        /// </summary>
        /// <returns></returns>
        public CLS_Template_Field_Collection GetFieldCollectionStructureDinamic()
        {
            CLS_Template_Field_Collection col = new CLS_Template_Field_Collection();
            List<string> Y = new List<string>();
            // The XML path is built from DirDescargaXML in the general configuration, so that
            // configuration must be readable before the file can be found.
            CLS_ConfiguracionLNBAL ConfigurationBAL = new CLS_ConfiguracionLNBAL();
            CLS_ConfiguracionLNInfo ConfigurationInfo = ConfigurationBAL.GetGeneralConfigInfo();

            System.Data.DataSet DSet = new DataSet();
            // ReadXml throws when the file or folder does not exist; nothing here catches that
            // error.
            DSet.ReadXml(ConfigurationInfo.DirDescargaXML + @"\BlackList_A69_Local.xml");
            // With no Field table, or one without rows, Y stays empty, the method returns an empty
            // collection and TemplateVersionDinamic keeps its old value.
            if (DSet != null && DSet.Tables.Contains("Field") && DSet.Tables["Field"].Rows.Count > 0)
            {
                if (DSet != null && DSet.Tables.Contains("Layout") && DSet.Tables["Layout"].Rows.Count > 0)
                {
                    // Only the first Layout row's Version is used, and it is written to the
                    // instance field that GetBookStructure reads afterwards.
                    this.TemplateVersionDinamic = DSet.Tables["Layout"].Rows[0]["Version"].ToString();
                }
                foreach (System.Data.DataRow DtaRow in DSet.Tables["Field"].Rows)
                {
                    // These eleven names are skipped; each is compared after ToUpper, so letter
                    // case in the XML does not matter.
                    if (DtaRow["FieldName"].ToString().ToUpper() != "CVE_ENC" &&
                        DtaRow["FieldName"].ToString().ToUpper() != "CVE_BLOQ" &&
                        DtaRow["FieldName"].ToString().ToUpper() != "FHA_ALTA" &&
                        DtaRow["FieldName"].ToString().ToUpper() != "NUM_DOC" &&
                        DtaRow["FieldName"].ToString().ToUpper() != "FHA_CAMBIO" &&
                        DtaRow["FieldName"].ToString().ToUpper() != "USUARIO" &&
                        DtaRow["FieldName"].ToString().ToUpper() != "ULTIMOUSR" &&
                        DtaRow["FieldName"].ToString().ToUpper() != "ACTUALIZADO" &&
                        DtaRow["FieldName"].ToString().ToUpper() != "NUMDOCPADRE" &&
                        DtaRow["FieldName"].ToString().ToUpper() != "BLQPADRE" &&
                        DtaRow["FieldName"].ToString().ToUpper() != "CONT_ENC")
                    {
                        // Text fields keep their FieldSize, except MAX, which becomes 5000; 5000
                        // then gives a width of 500 and a Length of 5000.
                        if (DtaRow["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            Y.Add((string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                                                 DtaRow["FieldName"].ToString(),
                                                 DtaRow["FieldName"].ToString(),
                                                 "Texto",
                                                 DtaRow["FieldSize"].ToString().ToUpper() == "MAX" ? "5000" : DtaRow["FieldSize"].ToString(),
                                                 "No",
                                                 "No",
                                                 "0",
                                                 "No",
                                                 "No",
                                                 "No",
                                                 "",
                                                 "E")));
                        }
                        // Date fields are built with length 0, so they get the 112 width and no
                        // Length.
                        if (DtaRow["FieldType"].ToString().ToUpper() == "FECHA")
                        {
                            Y.Add((string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                                                 DtaRow["FieldName"].ToString(),
                                                 DtaRow["FieldName"].ToString(),
                                                 "Fecha",
                                                 "0",
                                                 "No",
                                                 "No",
                                                 "0",
                                                 "No",
                                                 "No",
                                                 "No",
                                                 "",
                                                 "E")));
                        }
                        // XML type BIT becomes the SINO yes/no field type.
                        if (DtaRow["FieldType"].ToString().ToUpper() == "BIT")
                        {
                            Y.Add((string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                                                 DtaRow["FieldName"].ToString(),
                                                 DtaRow["FieldName"].ToString(),
                                                 "SINO",
                                                 "0",
                                                 "No",
                                                 "No",
                                                 "0",
                                                 "No",
                                                 "No",
                                                 "No",
                                                 "",
                                                 "E")));
                        }
                        // Numeric fields get length 0, and the loop below clears their Letter.
                        if (DtaRow["FieldType"].ToString().ToUpper() == "NUMERO")
                        {
                            Y.Add((string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                                                 DtaRow["FieldName"].ToString(),
                                                 DtaRow["FieldName"].ToString(),
                                                 "Numero",
                                                 "0", "No", "No",
                                                 "0",
                                                 "No",
                                                 "No",
                                                 "No",
                                                 "",
                                                 "E")));
                        }
                    }
                }
            }
            // Same layout rules as the fixed list: first field at Y 25, tab index 5, each later
            // one 20 lower and 5 higher.
            int Cox = 5; int Coy = 20; int taby = 0; int taby2 = 5;
            foreach (string item in Y)
            {
                CLS_Template_Fields Tmplt_Fiel_Prm = new CLS_Template_Fields();
                string[] words = item.Split(',');
                Cox = Cox + Coy;
                taby = taby + taby2;
                Tmplt_Fiel_Prm.Coord_X = 5;
                Tmplt_Fiel_Prm.Coord_Y = Cox;
                Tmplt_Fiel_Prm.TabIndex = taby;
                Tmplt_Fiel_Prm.Hide = words[4] == "Si" ? true : false;
                Tmplt_Fiel_Prm.isMandatory = words[5] == "Si" ? true : false;
                Tmplt_Fiel_Prm.FieldName = words[0];
                Tmplt_Fiel_Prm.Description = words[1];
                switch (words[2])
                {
                    case "Texto": Tmplt_Fiel_Prm.FieldType = "TEXTO"; break;
                    case "Clave": Tmplt_Fiel_Prm.FieldType = "CLAVE"; break;
                    case "Numero": Tmplt_Fiel_Prm.FieldType = "NUMERO"; Tmplt_Fiel_Prm.Letter = ""; break;
                    case "Fecha": Tmplt_Fiel_Prm.FieldType = "FECHA"; break;
                    case "Archivo": Tmplt_Fiel_Prm.FieldType = "ARCHIVO"; break;
                    case "SINO": Tmplt_Fiel_Prm.FieldType = "SINO"; break;
                }
                if (words[3] != "0")
                    Tmplt_Fiel_Prm.Length = Convert.ToInt32(words[3]);
                if (words[6] != "0")
                    Tmplt_Fiel_Prm.BaseField = Convert.ToInt32(words[6]);
                Tmplt_Fiel_Prm.MultiLine = words[7] == "Si" ? true : false;


                Tmplt_Fiel_Prm.IsEmail = words[9] == "Si" ? true : false;
                // Same 112..500 clamp; text widths come from FieldSize, while date, yes/no and
                // number fields get 112.
                Tmplt_Fiel_Prm.Width = Convert.ToInt32(words[3]) > 112 ? Convert.ToInt32(words[3]) > 500 ? 500 : Convert.ToInt32(words[3]) : 112;

                Tmplt_Fiel_Prm.Read_Only = words[8] == "Si" ? true : false;
                // Default value is empty for every XML-built field.
                Tmplt_Fiel_Prm.DefaultValue = words[10];
                //Si el campo se encarga de actualizar la 
                //informacion del checka //

                if (words[11] == "E") //Encabezado
                {
                    Tmplt_Fiel_Prm.SectionType = 'E';
                    Tmplt_Fiel_Prm.ActualizaChecka = true;
                }
                else if (words[11] == "D")//Detalle
                {
                    Tmplt_Fiel_Prm.SectionType = 'D';
                    Tmplt_Fiel_Prm.ActualizaChecka = true;
                }
                // Field types not handled above never reach Y, so they never reach the collection
                // either.
                col.Add(Tmplt_Fiel_Prm);
            }
            return col;
        }

        /// <summary>
        /// Método para obtener la estructura del eBook de las entidades financieras
        /// </summary>
        /// <param name="AssemblyName">Nombre del ensamblado del satelite</param>
        /// <returns>CLS_BookStructure</returns>
        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            // Desc is passed separately to the structure; the book's own Description is a
            // different text set just below.
            String Desc = "Book para almacenar RFC del Articulo 69.";
            // Folios start at 1, and the last user comes from the global gUsuario login brought in
            // by the static using.
            CLS_BookInfo InfoBook = new CLS_BookInfo()
            {
                ActualFolio = 1,
                InitialFolio = 1,
                LastUser = gUsuario.Login,
                Name = CLS_Articulo69BAL.BookName,
                Description = "Tabla para almacenar RFC del Articulo 69.",
                HeaderTableName = CLS_Articulo69BAL.BookName,
                Status = CLS_BookInfo.eStatus.ACTIVO
            };

            CLS_Template tmp = new CLS_Template();
            tmp.Description = CLS_Articulo69BAL.BookName;
            // The fields are built before the version is read on the next line, so in the dynamic
            // case TemplateVersionDinamic already holds the XML's version.
            tmp.Fields = CHK ? GetFieldCollectionStructure() : GetFieldCollectionStructureDinamic();
            // CHK true uses the fixed TemplateVersion; otherwise the value loaded from the Layout
            // row, or TemplateVersion when the XML had none.
            tmp.Version = CHK ? CLS_Articulo69BAL.TemplateVersion : TemplateVersionDinamic;

            // Combines the assembly name, book info, description and template into the returned
            // structure.
            return new CLS_BookStructure(AssemblyName, InfoBook
                                           , Desc, tmp);
        }
        #endregion
    }

}
