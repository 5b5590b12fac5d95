/*
 * Exposes the Article 69B blacklist operations to the rest of the program. Most calls are
 * forwarded to one data-access instance created with the class, so setting ConnectionString
 * configures every forwarded query at once. It also seeds three e-mail templates by name the first
 * time each is missing, building their HTML bodies from fixed markup with @-prefixed placeholders
 * that it leaves for other code to fill. It registers a stored script in the procedures catalog
 * and later runs it, and CreateStoredProcedureTableTMP must have saved the record before
 * ExecuteProcedureTMP can find it. It also describes the RFC book, using CHK to choose between a
 * hard-coded field list and one read from an XML layout file, whose version it keeps in instance
 * state that GetBookStructure reads right afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using System.Windows.Forms;
using Ionic.Zip;
using System.Drawing.Printing;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using static LORVAVEX.PROCNASA.GLOBAL;
using DevExpress.XtraEditors;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Holds no static state of its own: each instance owns its data-access object, its CHK flag
    /// and its TemplateVersionDinamic, so settings made on one instance do not reach another.
    /// </summary>
    public class CLS_Articulo69B_BAL
    {

        #region Envio Correos.

        /// <summary>
        /// Nested holder for a template name whose constant has the same value as the class-level
        /// EnvioCorreoListaNegra. MailTemplateArt69B reads the class-level one, so keeping both
        /// equal keeps every reference on the same stored template.
        /// </summary>
        public struct EmailTemplateNames
        {
            /// <summary>Plantilla del email de informacion de listanegra</summary>
            public const string EnvioCorreoListaNegra = "EnvioCorreoArt69B";
        }

        #endregion

        #region Propiedades.

        /// <summary>
        /// Reads and writes straight through to the shared data-access instance and keeps no copy
        /// here, so it must be set before any forwarding method that depends on it runs.
        /// </summary>
        public string ConnectionString
        {
            get { return _Articulo69BDAO.ConnectionString;}
            set { _Articulo69BDAO.ConnectionString = value;}
        }

        /// <summary>
        /// Chooses the field source in GetBookStructure. True uses the fixed list from
        /// GetFieldCollectionStructure with the constant TemplateVersion, and false reads the XML
        /// layout through GetFieldCollectionStructureDinamic. As an auto-property it starts false,
        /// so the XML path is taken unless a caller sets it first.
        /// </summary>
        public Boolean CHK
        {
            get; set;
        }

        #endregion Propiedades.

        #region Metodos.

        /// <summary>
        /// Forwards to the data layer and returns its integer result unchanged, without
        /// interpreting it. This method and the forwarding methods just after it have no catch
        /// block, so data-layer exceptions reach the caller as they are.
        /// </summary>
        public int AlaterBook69B()
        {
            return _Articulo69BDAO.AlaterBook69B();
        }

        /// <summary>
        /// Passes the flag through so the data layer knows whether the call comes from the CHK run.
        /// It returns nothing, so callers learn of a failure only through an exception.
        /// </summary>
        public void VerifyDefaultProceduresA69B(bool FromCHK)
        {
            _Articulo69BDAO.VerifyDefaultProceduresA69B(FromCHK);
        }

        /// <summary>
        /// Carga el grid para poder editar cada RFC.
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="Verificacion"></param>
        /// <param name="TipoVerificacion"></param>
        /// <param name="RFCs"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public System.Data.DataTable LoadGridIndidualA69B(CLS_Enums_Info.OriginType Origen,CLS_Enums_Info.LoadType Verificacion,CLS_Enums_Info.VerificationType TipoVerificacion, string RFCs, SqlConnection Connection)
        {
            // Arguments keep their declared order. LoadGridGeneralA69B takes the same enum kinds
            // in a different order, so calls to the two methods cannot be copied into each other
            // without reordering.
            return _Articulo69BDAO.LoadGridIndidualA69B(Origen, Verificacion, TipoVerificacion,RFCs,Connection);
        }

        public System.Data.DataTable LoadGridGeneralA69B(CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.OriginType Origen, SqlConnection Connection)
        {
            // Takes the load type first and the origin last, the reverse of the individual grid,
            // and queries through the caller's open SqlConnection rather than the ConnectionString
            // property.
            return _Articulo69BDAO.LoadGridGeneralA69B(Verificar, TipoVerificacion, Origen, Connection);
        }

        /// <summary>
        /// Lista las los registros del Book Lista 69B.
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="Usuario"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public System.Data.DataTable InsertBookA69B(CLS_Enums_Info.OriginType Origen, string Usuario, SqlConnection Connection)
        {
            // Returns whatever table the data layer produces for the origin and user, and passes
            // the user string through untouched, so any check on it happens below this layer.
            return _Articulo69BDAO.InsertBookA69B(Origen, Usuario, Connection);
        }

        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            // Forwards one list id and the new status, and returns the integer result without
            // checking it, so interpreting that value is the caller's job.
            return _Articulo69BDAO.CambiarEstatusInvestigacion(ListaID, Estatus);
        }

        /// <summary>
        /// Se utilizwa con los RFCs en general de una empresa con sus datos.
        /// </summary>
        /// <param name="ConexionSucursales"></param>
        /// <param name="Empresa"></param>
        /// <param name="Division"></param>
        /// <param name="OriginType"></param>
        /// <param name="DivisionOrigen"></param>
        /// <returns></returns>
        public System.Data.DataTable GetListaRFCSucursales(string ConexionSucursales, string Empresa, string Division, CLS_Enums_Info.OriginType OriginType,string DivisionOrigen)
        {
            // Calls the data layer's GetRFCSListaNegra, so a search for this method's own name
            // will not lead to the query beneath it. The connection arrives as a string, unlike
            // the grid loaders, which take an open SqlConnection.
            return _Articulo69BDAO.GetRFCSListaNegra(ConexionSucursales, Empresa, Division, OriginType, DivisionOrigen);
        }

        /// <summary>
        /// Llena el grid del reporte concentrado de facturas detalle.
        /// </summary>
        /// <param name="TotalFacturas"></param>
        /// <param name="Modulo"></param>
        /// <param name="OriginType"></param>
        /// <param name="Division"></param>
        /// <param name="DivisionOrigen"></param>
        /// <param name="Empresa"></param>
        /// <param name="Detalles"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public System.Data.DataTable LoadConcentradoXDivisionA69B(CLS_Enums_Info.TotalInvoices TotalFacturas, CLS_Enums_Info.InvoicesModule Modulo, CLS_Enums_Info.OriginType OriginType, string Division, string DivisionOrigen, string Empresa, CLS_Enums_Info.ConcentratedReport Detalles, string Connection)
        {
            // All eight arguments pass through in declaration order, and the connection is again a
            // plain string rather than an open SqlConnection.
            return _Articulo69BDAO.LoadConcentradoXDivisionA69B(TotalFacturas, Modulo, OriginType, Division, DivisionOrigen, Empresa, Detalles, Connection);
        }

        /// <summary>
        /// Envio de plantillas de correos y consultas a html.
        /// </summary>
        /// <returns></returns>
        public string GetPlantillaArticulo69B()
        {
            // Builds three blocks, SAT, DOF and Notificaciones, each holding a ten-column table
            // whose header row and value row must stay aligned cell by cell. The value cells are
            // placeholders ending in _SAT, _DOF or _NOT, and any code that fills them must use
            // those exact names. The catch only rewraps the message with the method name.
            try
            {
                StringBuilder sText = new StringBuilder();

                sText.AppendLine("<p> <b><center>");
                sText.AppendLine("<p>Listado de RFC bajo el Articulo 69B SAT </p>");
                sText.AppendLine("</center></b>");
                // The same @FechaVerificacionSAT placeholder name also appears in
                // GetPlantillaArticulo69BNew.
                sText.AppendLine("<p><center>El proceso inicio: @FechaVerificacionSAT </center></p>");
                sText.AppendLine("<hr />");
                sText.AppendLine("<center> <table width='1496' border='1'>");
                sText.AppendLine("  <tr>");
                sText.AppendLine("    <td width='112'><b>Total RFC Verificados</b></td>");
                sText.AppendLine("    <td width='120'><b>Total RFCs encontrados</b></td>");
                sText.AppendLine("    <td width='151'><b>Total RFCs Clientes</b></td>");
                // Only the SAT block labels these positions as status changes. The DOF and
                // Notificaciones blocks label the same positions as repeats, while the placeholder
                // names in all three follow one pattern.
                sText.AppendLine("    <td width='129'><b>Clientes con cambio de estatus</b></td>");
                sText.AppendLine("    <td width='148'><b>Total RFCs Proveedores</b></td>");
                sText.AppendLine("    <td width='157'><b>Proveedores con cambio de estatus</b></td>");
                sText.AppendLine("    <td width='141'><b>Reg. Clientes con cambio de estatus</b></td>");
                sText.AppendLine("    <td width='172'><b>Reg. Proveedores con cambio de estatus</b></td>");
                sText.AppendLine("    <td width='122'><b>Total RFCs con cambio de estatus</b></td>");
                sText.AppendLine("    <td width='180'><b>Total RFCs no Registrados</b></td>");
                sText.AppendLine("  </tr>");
                sText.AppendLine("  <tr>");
                // Values follow the header order above, one to one, from @Tot_Ver_SAT under the
                // verified total to @Cant_RFC_SN_Reg_SAT under the not-registered total in the
                // tenth cell.
                sText.AppendLine("    <td>@Tot_Ver_SAT</td>");
                sText.AppendLine("    <td>@Cant_Enc_SAT</td>");
                sText.AppendLine("    <td>@Cant_RFC_Clie_SAT</td>");
                sText.AppendLine("    <td>@Clie_Rep_SAT</td>");
                sText.AppendLine("    <td>@Cant_RFCProv_SAT</td>");
                sText.AppendLine("    <td>@Prov_Rep_SAT</td>");
                sText.AppendLine("    <td>@Reg_Clie_Rep_SAT</td>");
                sText.AppendLine("    <td>@RegProv_Rep_SAT</td>");
                sText.AppendLine("    <td>@Reg_Rep_SAT</td>");
                sText.AppendLine("    <td>@Cant_RFC_SN_Reg_SAT</td>");
                sText.AppendLine("  </tr>");
                sText.AppendLine("</table></center>");
                sText.AppendLine("<hr />");
                // Each block's status text goes after its table, one placeholder per block, so
                // replacing it does not touch the table markup.
                sText.AppendLine("<b>Estatus Verificacion SAT: </b> @EstatusSAT");
                sText.AppendLine("<hr />");
                sText.AppendLine("<p> <b><center>");
                sText.AppendLine("<p>Listado de RFC bajo el Articulo 69B DOF </p>");
                sText.AppendLine("</center></b>");
                sText.AppendLine("<p><center>El proceso inicio: @FechaVerificacionDOF </center></p>");
                sText.AppendLine("<hr />");
                sText.AppendLine("<center> <table width='1496' border='1'>");
                sText.AppendLine("  <tr>");
                sText.AppendLine("    <td width='112'><b>Total RFC Verificados</b></td>");
                sText.AppendLine("    <td width='120'><b>Total RFCs encontrados</b></td>");
                sText.AppendLine("    <td width='151'><b>Total RFCs Clientes</b></td>");
                sText.AppendLine("    <td width='129'><b>Total RFCs Clientes Repetidos</b></td>");
                sText.AppendLine("    <td width='148'><b>Total RFCs Proveedores</b></td>");
                sText.AppendLine("    <td width='157'><b>Total RFCs Proveedores Repetidos</b></td>");
                sText.AppendLine("    <td width='141'><b>Total Reg. RFCs Clientes Repetidos</b></td>");
                sText.AppendLine("    <td width='172'><b>Total Reg. RFCs Proveedores Repetidos</b></td>");
                sText.AppendLine("    <td width='122'><b>Total Reg. RFCs Repetidos</b></td>");
                sText.AppendLine("    <td width='180'><b>Total RFCs no Registrados</b></td>");
                sText.AppendLine("  </tr>");
                sText.AppendLine("  <tr>");
                // Same ten positions as the SAT value row, with the _DOF suffix on every
                // placeholder.
                sText.AppendLine("    <td>@Tot_Ver_DOF</td>");
                sText.AppendLine("    <td>@Cant_Enc_DOF</td>");
                sText.AppendLine("    <td>@Cant_RFC_Clie_DOF</td>");
                sText.AppendLine("    <td>@Clie_Rep_DOF</td>");
                sText.AppendLine("    <td>@Cant_RFCProv_DOF</td>");
                sText.AppendLine("    <td>@Prov_Rep_DOF</td>");
                sText.AppendLine("    <td>@Reg_Clie_Rep_DOF</td>");
                sText.AppendLine("    <td>@RegProv_Rep_DOF</td>");
                sText.AppendLine("    <td>@Reg_Rep_DOF</td>");
                sText.AppendLine("    <td>@Cant_RFC_SN_Reg_DOF</td>");
                sText.AppendLine("  </tr>");
                sText.AppendLine("</table></center>");
                sText.AppendLine("<hr />");
                sText.AppendLine("<b>Estatus Verificacion DOF: </b> @EstatusDOF");
                sText.AppendLine("<hr />");
                sText.AppendLine("<p> <b><center>");
                sText.AppendLine("<p>Listado de RFC bajo el Articulo 69B Notificaciones </p>");
                sText.AppendLine("</center></b>");
                sText.AppendLine("<p><center>El proceso inicio: @FechaVerificacionNOT </center></p>");
                sText.AppendLine("<hr />");
                sText.AppendLine("<center> <table width='1496' border='1'>");
                sText.AppendLine("  <tr>");
                sText.AppendLine("    <td width='112'><b>Total RFC Verificados</b></td>");
                sText.AppendLine("    <td width='120'><b>Total RFCs encontrados</b></td>");
                sText.AppendLine("    <td width='151'><b>Total RFCs Clientes</b></td>");
                sText.AppendLine("    <td width='129'><b>Total RFCs Clientes Repetidos</b></td>");
                sText.AppendLine("    <td width='148'><b>Total RFCs Proveedores</b></td>");
                sText.AppendLine("    <td width='157'><b>Total RFCs Proveedores Repetidos</b></td>");
                sText.AppendLine("    <td width='141'><b>Total Reg. RFCs Clientes Repetidos</b></td>");
                sText.AppendLine("    <td width='172'><b>Total Reg. RFCs Proveedores Repetidos</b></td>");
                sText.AppendLine("    <td width='122'><b>Total Reg. RFCs Repetidos</b></td>");
                sText.AppendLine("    <td width='180'><b>Total RFCs no Registrados</b></td>");
                sText.AppendLine("  </tr>");
                sText.AppendLine("  <tr>");
                // Same ten positions again, with the _NOT suffix.
                sText.AppendLine("    <td>@Tot_Ver_NOT</td>");
                sText.AppendLine("    <td>@Cant_Enc_NOT</td>");
                sText.AppendLine("    <td>@Cant_RFC_Clie_NOT</td>");
                sText.AppendLine("    <td>@Clie_Rep_NOT</td>");
                sText.AppendLine("    <td>@Cant_RFCProv_NOT</td>");
                sText.AppendLine("    <td>@Prov_Rep_NOT</td>");
                sText.AppendLine("    <td>@Reg_Clie_Rep_NOT</td>");
                sText.AppendLine("    <td>@RegProv_Rep_NOT</td>");
                sText.AppendLine("    <td>@Reg_Rep_NOT</td>");
                sText.AppendLine("    <td>@Cant_RFC_SN_Reg_NOT</td>");
                sText.AppendLine("  </tr>");
                sText.AppendLine("</table></center>");
                sText.AppendLine("<hr />");
                sText.AppendLine("<b>Estatus Verificacion Notificaciones: </b> @EstatusNOT");
                // AppendLine adds the environment's newline after every piece, so the stored body
                // is multi-line text ending with an empty line.
                sText.AppendLine("");

                return sText.ToString();
            }
            catch (Exception p)
            {
                // Rewrapping keeps only the message text, and the original exception is not
                // attached as the inner exception.
                throw new Exception("GetPlantillaArticulo69B: " + p.Message);
            }
        }

        public System.Data.DataTable GetReportConcentratedHeader69B(string RFC,CLS_Enums_Info.ArticleType CurrentArticle,CLS_Enums_Info.OriginType Origin, string Division, string DivisionOrigen, string Empresa, string Connection)
        {
            // Forwards the RFC, article, origin and division/company scope for the header part of
            // the concentrated report, with the connection given as a string.
            return _Articulo69BDAO.GetReportConcentratedHeader69B(RFC,CurrentArticle, Origin, Division, DivisionOrigen, Empresa, Connection); 
        }

        public System.Data.DataTable GetReportConcentratedDetails69B(string RFC, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.OriginType Origin, CLS_Enums_Info.InvoicesModule Module, string Connection)
        {
            // Details are selected by RFC, article, origin and invoice module only, with no
            // division or company arguments, unlike the header query above.
            return _Articulo69BDAO.GetReportConcentratedDetails69B(RFC, CurrentArticle, Origin, Module, Connection);
        }


        #region EmailTemplate.

        /// <summary>
        /// Crear el Email Template de Listas negras.
        /// </summary>
        public void MailTemplateArt69B()
        {
            // Looks the template up by name and creates it only when the lookup returns null.
            // Repeated runs change nothing once it exists, and an existing stored template, even
            // one edited later, is never overwritten, so text changes below reach only databases
            // that still lack the template.
            try
            {
                CLS_EmailTemplate fun = new CLS_EmailTemplate();
                // EnvioCorreoListaNegra here resolves to the class-level constant, not the one
                // inside EmailTemplateNames, and both hold the same name.
                CLS_EmailTemplateInfo fri = fun.GetEmailTemplate(EnvioCorreoListaNegra);

                if (fri == null)
                {
                    fri = new CLS_EmailTemplateInfo();

                    fri.Name = EnvioCorreoListaNegra;
                    fri.EmailSender = "BlackListsNET@remitente.example";
                    fri.DisplayName = "BlackListsNET";
                    fri.Subject = "Resumen Consolidado Lista Negra";
                    // Fixed body with no placeholders, pointing the reader to an attached file.
                    fri.Body = "<P><FONT face=Arial>El proceso autómatico para la verificación del Art. 69B se ha ejecutado. El resultado lo puede ver en el archivo adjunto.</FONT></P>";
                    fun.Save(fri);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69B_BAL.MailTemplateArt69B: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Crea la plancilla de email de respuesta rapidad para confirmar que se inicio el proceso.
        /// </summary>
        public void MailTemplateVerificationArticle69B()
        {
            try
            {
                CLS_EmailTemplate fun = new CLS_EmailTemplate();
                // Keyed by EnvioVerificacionA69B and follows the same create-only-if-missing rule
                // as above.
                CLS_EmailTemplateInfo fri = fun.GetEmailTemplate(EnvioVerificacionA69B);

                if (fri == null)
                {
                    fri = new CLS_EmailTemplateInfo();

                    fri.Name = EnvioVerificacionA69B;
                    fri.EmailSender = "BlackListsNET@remitente.example";
                    fri.DisplayName = "BlackListsNET";
                    fri.Subject = "Reporte de Estados de RFCs bajo el Articulo 69B SAT, DOF Y Notificaciones.";
                    // Stores the three-block HTML from GetPlantillaArticulo69B with its
                    // placeholders still in place.
                    fri.Body = GetPlantillaArticulo69B();
                    fun.Save(fri);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69B_BAL.MailTemplateVerificationArticle69B: {0}", ex.Message));
            }
        }

        #endregion

        /// <summary>
        /// Envio de plantillas de correos y consultas a html.
        /// </summary>
        /// <returns></returns>
        public void MailTemplateDownloadSAT()
        {
            try
            {
                CLS_EmailTemplate fun = new CLS_EmailTemplate();
                // DescargaSAT, declared just below, is used both for the lookup and for the new
                // record's Name, so later runs find this record and skip creation.
                CLS_EmailTemplateInfo fri = fun.GetEmailTemplate(DescargaSAT);

                if (fri == null)
                {
                    fri = new CLS_EmailTemplateInfo();

                    fri.Name = DescargaSAT;
                    fri.EmailSender = "BlackListsNET@remitente.example";
                    fri.DisplayName = "BlackListsNET";
                    fri.Subject = "Resultados de descarga de listas negras SAT";
                    // Stores the download-result markup with its @ placeholders unfilled.
                    fri.Body = GetPlantillaDownloadSAT();
                    fun.Save(fri);                 
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("CLS_Articulo69B_BAL.MailTemplateDownloadSAT: {0}",ex.Message));
            }
        }

        /// <summary>
        /// Nombre de la plantilla de correo de descargas SAT.
        /// </summary>
        public const string DescargaSAT = "DescargaLocalSAT";

        /// <summary>
        /// Crea el html que pertenece al correo de la envio de descargas.
        /// </summary>
        /// <returns></returns>
        public string GetPlantillaDownloadSAT()
        {
            // Produces a two-column table of labels and placeholders (@EMPRESA, @PROYECTO,
            // @FOLIODESCARGA, @USUARIO, @FECHAINICIO, @FECHAPUBLICACION69, @FECHAPUBLICACION69B,
            // @RESULTADO), followed by @TABLARESULTADOS on its own line.
            try
            {
                StringBuilder sText = new StringBuilder();

                sText.AppendLine("<h3 style='color: #5e9ca0; text-align: center;'><span style='color: #000000;'>Resultado de descarga de listas negras.</span></h3>");
                sText.AppendLine("<table style='margin - left: auto; margin - right: auto; '>");
                sText.AppendLine("<tr>");
                sText.AppendLine("<td style='text - align: right; width: 156px; '>Empresa:</td>");
                sText.AppendLine("<td style='text - align: left; width: 348.5px; '><strong>@EMPRESA</strong></td>");
                sText.AppendLine("</tr>");
                sText.AppendLine("<tr>");
                sText.AppendLine("<td style='text - align: right; width: 156px; '>Proyecto:</td>");
                sText.AppendLine("<td style='text - align: left; width: 348.5px; '><strong>@PROYECTO</strong></td>");
                sText.AppendLine("</tr>");
                sText.AppendLine("<tr>");
                sText.AppendLine("<td style='text - align: right; width: 156px; '>Folio Descarga:</td>");
                sText.AppendLine("<td style='text - align: left; width: 348.5px; '><strong>@FOLIODESCARGA</strong></td>");
                sText.AppendLine("</tr>");
                sText.AppendLine("<tr style='text - align: left; '>");
                sText.AppendLine("<td style='text - align: right; width: 156px; '>Usuario:</td>");
                sText.AppendLine("<td style='width: 348.5px; '><strong>@USUARIO</strong></td>");
                sText.AppendLine("</tr>");
                sText.AppendLine("<tr style='text - align: left; '>");
                sText.AppendLine("<td style='text - align: right; width: 156px; '>Feha de descarga:</td>");
                sText.AppendLine("<td style='width: 348.5px; '><strong>@FECHAINICIO</strong></td>");
                sText.AppendLine("</tr>");
                sText.AppendLine("<tr style='text - align: left; '>");
                sText.AppendLine("<td style='text - align: right; width: 156px; '>Fecha de Publicaci&oacute;n Art 69:</td>");
                sText.AppendLine("<td style='width: 348.5px; '><strong>@FECHAPUBLICACION69</strong></td>");
                sText.AppendLine("</tr>");
                sText.AppendLine("<tr style='text - align: left; '>");
                sText.AppendLine("<td style='text - align: right; width: 156px; '>Fecha de Publicaci&oacute;n Art 69-B:</td>");
                sText.AppendLine("<td style='width: 348.5px; '><strong>@FECHAPUBLICACION69B</strong></td>");
                sText.AppendLine("</tr>");
                sText.AppendLine("<tr style='text - align: left; '>");
                sText.AppendLine("<td style='text - align: right; width: 156px; '>Resultado:</td>");
                sText.AppendLine("<td style='width: 348.5px; '><strong>@RESULTADO</strong></td>");
                sText.AppendLine("</tr>");
                sText.AppendLine("</table>");
                sText.AppendLine("<p style='text - align: center; '>&nbsp;</p>");
                // Sits after the closing table tag and a spacer paragraph, so whatever markup
                // replaces it renders below the summary table, not inside it.
                sText.AppendLine("@TABLARESULTADOS");


                return sText.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69B_BAL.GetPlantillaDownloadSAT: " + ex.Message);
            }
        }


        public int CambiarEstatusInvestigacionSATGeneral(string ListaRfcs, string Estatus)
        {
            try
            {
                // The RFCs arrive as one string, and how that string is split is left to the data
                // layer.
                return _Articulo69BDAO.CambiarEstatusInvestigacionSATGeneral(ListaRfcs, Estatus);
            }
            catch (Exception)
            {
                // Unlike the other wrappers, this catch drops the original message, so the caller
                // sees only the method name.
                throw new Exception("CLS_Articulo69B_BAL.CambiarEstatusInvestigacionSATGeneral");
            }
        }

        public string CreateTableTMPArt69B()
        {
            try
            {
                // Returns script text from the data layer. CreateStoredProcedureTableTMP calls the
                // same data-layer method to fill the catalog record.
                return _Articulo69BDAO.CreateTableTMPArt69B();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69B_BAL.CreateTableTMPArt69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Registers the temporary-table script in the procedures catalog under
        /// NameProcedureArt69B. It returns Save's result as is, and only a positive value triggers
        /// the follow-up steps.
        /// </summary>
        public int CreateStoredProcedureTableTMP()
        {
            try
            {
                // This separate data-access instance, not _Articulo69BDAO, supplies the script
                // text, so the ConnectionString set on this class is not applied to it.
                CLS_Articulo69BDAL Art69BDAL = new CLS_Articulo69BDAL();
                CLS_FuncionesDAL Funciones = new CLS_FuncionesDAL();
                CLS_ProceduresDbBAL ProceduresDbBAL = new CLS_ProceduresDbBAL();
                CLS_ProgramParametersBAL ProgramParametersBAL = new CLS_ProgramParametersBAL();
                CLS_ProceduresDbInfo ProceduresDbInfo = new CLS_ProceduresDbInfo();
                List<CLS_ProgramParametersInfo> ColList = new List<CLS_ProgramParametersInfo>();
                CLS_ProgramParametersInfo ProgramParametersInfo = new CLS_ProgramParametersInfo();
                CLS_ProgramParametersInfo ProgramParameters = new CLS_ProgramParametersInfo();
              
                int Save = 0;

                // Looking up by name first lets a rerun reuse the existing record, so its Id goes
                // to Save together with the refreshed values.
                ProceduresDbInfo = Funciones.GetProcedurebyName(NameProcedureArt69B);

                // A null result and an Id of zero or less both start from a fresh object. A record
                // found with a positive Id keeps its stored values, and only the four properties
                // below are overwritten.
                if (ProceduresDbInfo == null || ProceduresDbInfo.Id <= 0)
                    ProceduresDbInfo = new CLS_ProceduresDbInfo();

                ProceduresDbInfo.Name = NameProcedureArt69B;
                ProceduresDbInfo.Description = "Procedimeinto para crear tabla #RESULT_I_SAT69B";
                ProceduresDbInfo.Code = CodeProcedureArt69B;
                // The script text is regenerated on every run, so the catalog record takes
                // whatever the data layer currently produces.
                ProceduresDbInfo.StoredProcedure = Art69BDAL.CreateTableTMPArt69B();

                Save = ProceduresDbBAL.Save(ProceduresDbInfo);

                // With a result of zero or less the method returns that value at once, and nothing
                // else is touched.
                if (Save > 0)
                {
                    foreach (CLS_ProgramParametersInfo item in ColList)
                        ProgramParametersBAL.Save(item);

                    // Reloads the record by the returned id before UpdateBaseStoredProcedure, so
                    // that call works on the stored state rather than on the object just saved.
                    ProceduresDbInfo = ProceduresDbBAL.GetEntityObjects(Save);
                    ProceduresDbBAL.UpdateBaseStoredProcedure(ProceduresDbInfo);
                }

                return Save;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69B_BAL.CreateStoredProcedureTableTMP: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs the catalog script on the caller's connection. It depends on
        /// CreateStoredProcedureTableTMP having saved the record, and when the lookup returns null
        /// the error tells the user to run CHK.
        /// </summary>
        public void ExecuteProcedureTMP(SqlConnection Connection)
        {
            try
            {
                CLS_FuncionesDAL Funciones = new CLS_FuncionesDAL();
                CLS_ProceduresDbBAL ProceduresDbBAL = new CLS_ProceduresDbBAL();
                CLS_ProceduresDbInfo ProceduresDbInfo = new CLS_ProceduresDbInfo();

                ProceduresDbInfo = Funciones.GetProcedurebyName(NameProcedureArt69B);

                if (ProceduresDbInfo == null)
                    throw new Exception("No se encontro el procedimiento " + NameProcedureArt69B + ", favor de ejecutar el CHK");

                // Running on the caller's connection matters if the script builds the
                // #RESULT_I_SAT69B table named in the catalog description. A # temporary table in
                // SQL Server lives only for that connection's session, so later reads must use the
                // same connection.
                _Articulo69BDAO.ExecuteProcedureTMP(ProceduresDbInfo.StoredProcedure, Connection);

            }
            catch (Exception ex)
            {
                // The inner message is kept, so a missing procedure surfaces as
                // "CLS_Articulo69B_BAL.ExecuteProcedureTMP: No se encontro el procedimiento
                // CREATE_RESULT_I_SAT69B, favor de ejecutar el CHK".
                throw new Exception("CLS_Articulo69B_BAL.ExecuteProcedureTMP: " + ex.Message);
            }
        }

        public string ScriptsNewRFCsA69B()
        {
            try
            {
                // Returns script text from the data layer without running it.
                return _Articulo69BDAO.ScriptsNewRFCsA69B();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69B_BAL.ScriptsNewRFCsA69B: " + ex.Message);
            }
        }

        public DataTable ExecReportNewRFCs(int Rango)
        {
            try
            {
                // The procedure name is fixed here, and Rango is passed through unchecked, so a
                // zero or negative range reaches the data layer as is.
                return _Articulo69BDAO.ExecReportNewRFCs("GetNuevosRFCA69B", Rango);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69B_BAL.ExecReportNewRFCs: " + ex.Message);
            }
        }
      
        #region EmailTemplate.

        /// <summary>
        /// Crear el Email Template de Listas negras.
        /// </summary>
        public void MailTemplateVerificationArticle69BNew()
        {
            try
            {
                // Keyed by EnvioNuevosRFCS. Like the other seeders, it creates the record only
                // when the lookup returns null, using GetPlantillaArticulo69BNew as the body.
                CLS_EmailTemplate fun = new CLS_EmailTemplate();
                CLS_EmailTemplateInfo fri = fun.GetEmailTemplate(EnvioNuevosRFCS);

                if (fri == null)
                {
                    fri = new CLS_EmailTemplateInfo();

                    fri.Name = EnvioNuevosRFCS;
                    fri.EmailSender = "BlackListsNET@remitente.example";
                    fri.DisplayName = "BlackListsNET";
                    fri.Subject = "Nuevos RFCs en listas negras.";
                    fri.Body = GetPlantillaArticulo69BNew();
                    fun.Save(fri);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69B_BAL.MailTemplateVerificationArticle69BNew: {0}", ex.Message));
            }
        }

        public string GetPlantillaArticulo69BNew()
        {
            try
            {
                // Builds a short summary: a company line with @RFCEMPRESA, @NOMBRE and @PROYECTO,
                // a date range, and a three-row table giving status and count per source
                // (@EstatusSAT with @CANT_SAT, @EstatusDOF with @CANT_DOF, @EstatusNOT with
                // @CANT_NOT).
                StringBuilder sText = new StringBuilder();              
               
                sText.AppendLine("<strong>");
                sText.AppendLine("<center>");
                sText.AppendLine("  <p style='color:#2f5597'><strong>EMPRESA: @RFCEMPRESA - @NOMBRE - @PROYECTO</strong></p>");
                sText.AppendLine("  <p>RFCs Encontrados en Art. 69B, DOF y Notificaciones.</p>");
                sText.AppendLine("</center>");
                sText.AppendLine("</strong>");
                sText.AppendLine("<center>");
                // The end of the range reuses the SAT verification date placeholder, and there is
                // no separate end-date name.
                sText.AppendLine("  <p>Del <b>@FechaInicial</b> al <b>@FechaVerificacionSAT</b></p>");
                sText.AppendLine("  <p>&nbsp;</p>");
                sText.AppendLine("  <table width='541' height='27' border='0'>");
                sText.AppendLine("    <tr>");
                sText.AppendLine("      <td width='241'><strong>Verificacion SAT</strong></td>");
                sText.AppendLine("      <td width='104'>@EstatusSAT</td>");
                sText.AppendLine("      <td width='182'>@CANT_SAT Encontrados</td>");
                sText.AppendLine("    </tr>");
                sText.AppendLine("    <tr>");
                sText.AppendLine("      <td><strong>Verificacion DOF</strong></td>");
                sText.AppendLine("      <td>@EstatusDOF</td>");
                sText.AppendLine("      <td width='182'>@CANT_DOF Encontrados</td>");
                sText.AppendLine("    </tr>");
                sText.AppendLine("    <tr>");
                sText.AppendLine("      <td><strong>Verificacion Notificaciones</strong></td>");
                sText.AppendLine("      <td>@EstatusNOT</td>");
                sText.AppendLine("      <td width='182'>@CANT_NOT Encontrados</td>");
                sText.AppendLine("    </tr>");
                sText.AppendLine("  </table>");
                sText.AppendLine("  <p>&nbsp;</p>");
                // Points to the attachments for the RFC details, so this body carries only
                // statuses and counts, never the RFC rows themselves.
                sText.AppendLine("  <p style='font - style:italic'>La información de los RFCs se encuentran en los archivos adjuntos a este correo.</p>");
                sText.AppendLine("  <p>&nbsp;</p>");
                sText.AppendLine("</center>");

                return sText.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69B_BAL.GetPlantillaArticulo69BNew: " + ex.Message);
            }
        }

        #endregion

        public void GetNewDateLN()
        {
            try
            {
                // Despite the name, nothing is returned. Whatever the data layer does stays on its
                // side, and failures come back wrapped with this method's name.
                _Articulo69BDAO.GetNewDateLN();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69B_BAL.GetNewDateLN: " + ex.Message);                
            }
        }

        public void GetFECHAFORMATEADA()
        {
            try
            {
                // Also returns nothing, and follows the same wrapping rule as the method above.
                _Articulo69BDAO.GetFECHAFORMATEADA();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69B_BAL.GetFECHAFORMATEADA: " + ex.Message);
            }
        }

        public void UpdateTypeA69B()
        {
            try
            {
                // Its message prefix reads CLS_Articulo69BAL, which is the text a log search must
                // match for failures from this call.
                _Articulo69BDAO.UpdateTypeA69B();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BAL.UpdateTypeA69B: " + ex.Message);
            }
        }

        #endregion

        #region Eliminar
        /// <summary>
        /// Obtiene los campos de la estructura
        /// </summary>
        /// <returns>CLS_Template_Field_Collection</returns>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            // Builds the fixed 30-field template. Each entry is one comma-separated record of
            // twelve positions: name, description, type keyword, length, hide, mandatory, base
            // field, multiline, read-only, e-mail, default value and section. A flag position
            // counts as true only for the exact text Si.
            CLS_Template_Field_Collection fields = new CLS_Template_Field_Collection();

            List<string> ColumnList = new List<string>();


            // Records are split on commas, so no position may itself contain a comma. The empty
            // value at index 10 becomes an empty DefaultValue.
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "RFC", "RFC", "Texto", "50", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "RazonSocial", "RazonSocial", "Texto", "8000", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Tipo", "Tipo", "Texto", "50", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "InfoSATPresunto", "InfoSATPresunto", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaSATPresunto", "FechaSATPresunto", "Texto", "100", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "InfoDOFPresunto", "InfoDOFPresunto", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaDOFPresunto", "FechaDOFPresunto", "Texto", "100", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "InfoDesvirtuaron", "InfoDesvirtuaron", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaSATDesvirtuaron", "FechaSATDesvirtuaron", "Texto", "100", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "InfodesvirtuaronDOF", "InfodesvirtuaronDOF", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaDOFDesvirtuaron", "FechaDOFDesvirtuaron", "Texto", "100", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "InfoDefinitivo", "InfoDefinitivo", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaSATDefinitivo", "FechaSATDefinitivo", "Texto", "100", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "InfodefinitivoDOF", "InfodefinitivoDOF", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaDOFDefinitivo", "FechaDOFDefinitivo", "Texto", "100", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaListaSAT", "FechaListaSAT", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaActualizacionLista", "FechaActualizacionLista", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            // Fecha and SINO entries carry length 0, so Length stays unset for them and Width
            // falls back to the 112 minimum.
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaValidacionRFC", "FechaValidacionRFC", "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "EstatusInvestigacion", "EstatusInvestigacion", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Origen", "Origen", "Texto", "50", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaSATsentenciafavorable", "FechaSATsentenciafavorable", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Infosentenciafavorable", "Infosentenciafavorable", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaDOFsentenciafavorable", "FechaDOFsentenciafavorable", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Infosentenciafavorable2", "Infosentenciafavorable2", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            // Warning is the only yes/no field in the fixed list.
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Warning", "Warning", "SINO", "0", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "ValorOriginal", "ValorOriginal", "Texto", "8000", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaSATPresuntoCorregida", "FechaSATPresuntoCorregida", "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "UsuarioCambioEstatus", "UsuarioCambioEstatus", "Texto", "50", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "EstatusInvestigacionGeneral", "EstatusInvestigacionGeneral", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "UsuarioCambioEstatusGeneral", "UsuarioCambioEstatusGeneral", "Texto", "50", "No", "No", "0", "No", "No", "No", "", "E"));

            // Layout counters: each field moves 20 units down and 5 tab steps on. The first field
            // lands at Y 25 with TabIndex 5, the second at Y 45 with TabIndex 10, and the
            // thirtieth at Y 605 with TabIndex 150.
            int Y = 5;
            int y = 20;
            int x = 0;
            int X = 5;

            foreach (string Value in ColumnList)
            {
                CLS_Template_Fields field = new CLS_Template_Fields();
                string[] it = Value.Split(',');

                Y = Y + y;
                x = x + X;
                // Every field shares the left edge at X 5, which gives a single column of fields.
                field.Coord_X = 5;
                field.Coord_Y = Y;
                field.TabIndex = x;
                field.Hide = (it[4] == "Si") ? true : false;
                field.isMandatory = (it[5] == "Si") ? true : false;
                field.FieldName = it[0];
                field.Description = it[1];

                // Type keywords outside the six cases leave FieldType at its default, and Numero
                // also clears Letter.
                switch (it[2])
                {
                    case "Texto":
                        field.FieldType = "TEXTO";
                        break;
                    case "Clave":
                        field.FieldType = "CLAVE";
                        break;
                    case "Numero":
                        field.FieldType = "NUMERO";
                        field.Letter = "";
                        break;
                    case "Fecha":
                        field.FieldType = "FECHA";
                        break;
                    case "Archivo":
                        field.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        field.FieldType = "SINO";
                        break;
                }

                // A length of 0 means no fixed length, so Length keeps its default value.
                if (it[3] != "0")
                    field.Length = Convert.ToInt32(it[3]);

                if (it[6] != "0")
                    field.BaseField = Convert.ToInt32(it[6]);

                field.MultiLine = (it[7] == "Si") ? true : false;
                field.IsEmail = (it[9] == "Si") ? true : false;
                // Width clamps the length into the range 112 to 500: 50 and 100 give 112, 500
                // stays 500, 8000 gives 500, and 0 gives 112. Convert.ToInt32 throws on length
                // text that is not a number.
                field.Width = ((Convert.ToInt32(it[3]) > 112) ? (Convert.ToInt32(it[3]) > 500 ? 500 : Convert.ToInt32(it[3])) : 112);
                field.Read_Only = (it[8] == "Si") ? true : false;
                field.DefaultValue = it[10];
                // Only E and D set a section and mark the field with ActualizaChecka, and any
                // other value leaves both at their defaults. Every fixed entry uses E.
                if (it[11] == "E")
                {
                    field.SectionType = 'E';
                    field.ActualizaChecka = true;
                }
                else if (it[11] == "D")
                {
                    field.SectionType = 'D';
                    field.ActualizaChecka = true;
                }
                fields.Add(field);
            }
            return fields;
        }

        public LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Template_Field_Collection GetFieldCollectionStructureDinamic()
        {
            // Builds the same kind of collection from BlackList_A69B_Local.xml in the configured
            // download directory, so the book's fields follow that file rather than a list in
            // code.
            CLS_Template_Field_Collection fields = new CLS_Template_Field_Collection();

            List<string> ColumnList = new List<string>();

            CLS_ConfiguracionLNBAL configBal = new CLS_ConfiguracionLNBAL();
            // Configuration is read again on every call, and DirDescargaXML is joined to the file
            // name with a backslash.
            CLS_ConfiguracionLNInfo config = configBal.GetGeneralConfigInfo();
            DataSet fileSchema = new DataSet();

            // DataSet.ReadXml throws if the file cannot be read. Nothing here catches that
            // exception, so it reaches GetBookStructure's caller unchanged.
            fileSchema.ReadXml(config.DirDescargaXML + "\\BlackList_A69B_Local.xml");

            //Mapeo a la clase de configuracion
            if (fileSchema != null && fileSchema.Tables.Contains("Field") && fileSchema.Tables["Field"].Rows.Count > 0)
            {
                // Version comes from the first Layout row and is stored in the instance field
                // TemplateVersionDinamic, which GetBookStructure reads right after this method
                // returns. This is checked only when Field rows exist, so a file with no Layout
                // table or no Field rows keeps the previous value, initially 4.2.3.0.
                if (fileSchema != null && fileSchema.Tables.Contains("Layout") && fileSchema.Tables["Layout"].Rows.Count > 0)
                {
                    TemplateVersionDinamic = fileSchema.Tables["Layout"].Rows[0]["Version"].ToString();
                }

                foreach (DataRow item in fileSchema.Tables["Field"].Rows)
                {
                    // Skips the listed control columns. Names are compared in upper case, so any
                    // casing in the file matches, and those columns never become template fields.
                    if (item["FieldName"].ToString().ToUpper() != "CVE_ENC" &&
                    item["FieldName"].ToString().ToUpper() != "CVE_BLOQ" &&
                     item["FieldName"].ToString().ToUpper() != "FHA_ALTA" &&
                     item["FieldName"].ToString().ToUpper() != "NUM_DOC" &&
                     item["FieldName"].ToString().ToUpper() != "FHA_CAMBIO" &&
                     item["FieldName"].ToString().ToUpper() != "USUARIO" &&
                     item["FieldName"].ToString().ToUpper() != "ULTIMOUSR" &&
                     item["FieldName"].ToString().ToUpper() != "ACTUALIZADO" &&
                     item["FieldName"].ToString().ToUpper() != "NUMDOCPADRE" &&
                     item["FieldName"].ToString().ToUpper() != "BLQPADRE" &&
                     item["FieldName"].ToString().ToUpper() != "CONT_ENC")
                    {
                        // Only the types TEXTO, FECHA, BIT and NUMERO produce an entry, so columns
                        // of any other type drop out of the template without notice.
                        if (item["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            // TEXTO fields keep the file's FieldSize, except MAX, which becomes
                            // 5000 and later gets Width 500. A size that is not a number makes
                            // Convert.ToInt32 throw in the loop below.
                            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", item["FieldName"].ToString(), item["FieldName"].ToString(), "Texto", item["FieldSize"].ToString().ToUpper() == "MAX" ? "5000" : item["FieldSize"].ToString(), "No", "No", "0", "No", "No", "No", "", "E"));
                        }
                        if (item["FieldType"].ToString().ToUpper() == "FECHA")
                        {
                            // Dates get length 0, as in the fixed list.
                            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", item["FieldName"].ToString(), item["FieldName"].ToString(), "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"));
                        }
                        // BIT maps to the yes/no type SINO.
                        if (item["FieldType"].ToString().ToUpper() == "BIT")
                        {
                            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", item["FieldName"].ToString(), item["FieldName"].ToString(), "SINO", "0", "No", "No", "0", "No", "No", "No", "", "E"));
                        }
                        // Numbers get length 0, so their Width takes the 112 minimum.
                        if (item["FieldType"].ToString().ToUpper() == "NUMERO")
                        {
                            ColumnList.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", item["FieldName"].ToString(), item["FieldName"].ToString(), "Numero", "0", "No", "No", "0", "No", "No", "No", "", "E"));
                        }
                    }
                }
            }

            // From here the loop matches GetFieldCollectionStructure: the same record layout, the
            // same 20-unit vertical step and 5-step tab order, and the same 112 to 500 width
            // clamp. A file without usable Field rows yields an empty collection.
            int Y = 5;
            int y = 20;
            int x = 0;
            int X = 5;

            foreach (string Value in ColumnList)
            {
                CLS_Template_Fields field = new CLS_Template_Fields();
                // Names come straight from the file, so a field name containing a comma would
                // shift every later position in this split.
                string[] it = Value.Split(',');

                Y = Y + y;
                x = x + X;
                field.Coord_X = 5;
                field.Coord_Y = Y;
                field.TabIndex = x;
                field.Hide = (it[4] == "Si") ? true : false;
                field.isMandatory = (it[5] == "Si") ? true : false;
                field.FieldName = it[0];
                field.Description = it[1];

                switch (it[2])
                {
                    case "Texto":
                        field.FieldType = "TEXTO";
                        break;
                    case "Clave":
                        field.FieldType = "CLAVE";
                        break;
                    case "Numero":
                        field.FieldType = "NUMERO";
                        field.Letter = "";
                        break;
                    case "Fecha":
                        field.FieldType = "FECHA";
                        break;
                    case "Archivo":
                        field.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        field.FieldType = "SINO";
                        break;
                }

                if (it[3] != "0")
                    field.Length = Convert.ToInt32(it[3]);

                if (it[6] != "0")
                    field.BaseField = Convert.ToInt32(it[6]);

                field.MultiLine = (it[7] == "Si") ? true : false;
                field.IsEmail = (it[9] == "Si") ? true : false;
                field.Width = ((Convert.ToInt32(it[3]) > 112) ? (Convert.ToInt32(it[3]) > 500 ? 500 : Convert.ToInt32(it[3])) : 112);
                field.Read_Only = (it[8] == "Si") ? true : false;
                field.DefaultValue = it[10];
                if (it[11] == "E")
                {
                    field.SectionType = 'E';
                    field.ActualizaChecka = true;
                }
                else if (it[11] == "D")
                {
                    field.SectionType = 'D';
                    field.ActualizaChecka = true;
                }
                fields.Add(field);
            }
            return fields;
        }
        

        #endregion

        /// <summary>
        /// Obtiene la estructura del libro para poder generar el libro.
        /// </summary>
        /// <param name="AssemblyName">Nombre del modelo</param>
        /// <returns>CLS_BookStructure</returns>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            #region Libros

            // Assembles the book: header information first, then a template whose fields and
            // version both depend on CHK.
            string Description = "Book para almacenar RFC del Articulo 69B.";
            CLS_BookInfo Book = new CLS_BookInfo();

            // Both the current and the initial folio start at 1.
            Book.ActualFolio = 1;
            Book.InitialFolio = 1;
            // LastUser comes from the global gUsuario imported with using static, so a user must
            // be set there before this runs.
            Book.LastUser = gUsuario.Login;
            // BookName serves as the book name, header table name and template description, so
            // renaming the constant changes all three.
            Book.Name = BookName;
            Book.Description = "Tabla para almacenar RFC del Articulo 69B.";
            Book.HeaderTableName = BookName;
            Book.Status = CLS_BookInfo.eStatus.Activo;

            CLS_Template BookTemplate = new CLS_Template();

            BookTemplate.Description = BookName;
            // Fields is assigned before Version, which matters on the dynamic path:
            // GetFieldCollectionStructureDinamic updates TemplateVersionDinamic, and the next line
            // reads it. Swapping the two lines would pick up the version left by an earlier call.
            BookTemplate.Fields = CHK ? GetFieldCollectionStructure() : GetFieldCollectionStructureDinamic();
            BookTemplate.Version = CHK ? TemplateVersion : TemplateVersionDinamic;
            
            #endregion

            return new CLS_BookStructure(AssemblyName, Book, Description, BookTemplate);
        }

        #region Miembros

        /// <summary>
        /// Created with the instance and reused by every forwarding method, and it is the object
        /// that the ConnectionString property reads and writes.
        /// </summary>
        private CLS_Articulo69BDAL _Articulo69BDAO = new CLS_Articulo69BDAL();

        /// <summary>
        /// Version de la plantilla.
        /// </summary>
        public const string TemplateVersion = "4.2.3.0";
        /// <summary>
        /// Starts equal to TemplateVersion and is overwritten by GetFieldCollectionStructureDinamic
        /// whenever the XML has a Layout row, so concurrent calls on one instance would share and
        /// overwrite it.
        /// </summary>
        public string TemplateVersionDinamic = "4.2.3.0";
        DataTable dtSucursales = new DataTable();
        DataTable dtConcentrado = new DataTable();
        DataSet DsConcentrado = new DataSet();
        DataSet DsFacturas = new DataSet();

        DataTable dtFACTURAS = new DataTable();

        /// <summary>
        /// Nombre del libro.
        /// </summary>
        public const string BookName = "RFCArticulo69B";     
        /// <summary>
        /// Plantilla del email de informacion de listanegra.
        /// </summary>
        public const string EnvioCorreoListaNegra = "EnvioCorreoArt69B";
        /// <summary>
        /// Nombre de la plantilla de correo de verificacion del Articulo 69B.
        /// </summary>
        public const string EnvioVerificacionA69B = "VerificacionArticulo69B";
        public const string DescargaLocalNOT = "DescargaLocalNOT";
        /// <summary>
        /// Nombre del procedimiento almacenado.
        /// </summary>
        public const string NameProcedureArt69B = "CREATE_RESULT_I_SAT69B";
        /// <summary>
        /// Codigo del procedimiento almacenado.
        /// </summary>
        public const string CodeProcedureArt69B = "PROCEDURE_ART69B";

        /// <summary>
        /// Envio de correos con envios RFCs nuevos.
        /// </summary>
        public const string EnvioNuevosRFCS = "EnviosNuevosRFCS_A69B";       

        #endregion Miembros.
    }
}
