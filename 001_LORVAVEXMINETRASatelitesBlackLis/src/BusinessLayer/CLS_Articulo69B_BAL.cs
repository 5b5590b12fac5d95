using LORVAVEX.MINETRA.CoreFoundation.eBook;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.LogicFoundation.eBook.DataLayer;
using LORVAVEX.MINETRA.LogicFoundation.eBook.DataLayer.Administration;
using LORVAVEX.MINETRA.LogicFoundation.eBook.DataLayer.InternalBooks;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Nombre: CLS_Articulo69B_BAL
    /// Descripción: Clase que se encarga de procesar las situaciones para el Libro Art69B 
    /// </summary>
    /// 
    public class CLS_Articulo69B_BAL
    {
        #region Declaración de variables Globales

        /// <summary>
        /// The same name is used as the book name, the header table name and the template
        /// description in GetBookStructure.
        /// </summary>
        public const string BookName = "RFCArticulo69B";
        public const string TemplateVersion = "4.2.2.3";
        public const string EnvioCorreoListaNegra = "EnvioCorreoArt69B";
        public const string EnvioVerificacionA69B = "VerificacionArticulo69B";
        public const string DescargaSAT = "DescargaLocalSAT";
        public const string DescargaLocalNOT = "DescargaLocalNOT";
        /// <summary>
        /// The procedure record is stored and looked up under this name, and CodeProcedureArt69B is
        /// saved as its code.
        /// </summary>
        public const string NameProcedureArt69B = "CREATE_RESULT_I_SAT69B";
        public const string CodeProcedureArt69B = "PROCEDURE_ART69B";
        /// <summary>
        /// This starts as the fixed TemplateVersion and is replaced from the layout XML by
        /// GetFieldCollectionStructureDinamic.
        /// </summary>
        public string TemplateVersionDinamic = TemplateVersion;

        private CLS_Articulo69BDAL _Articulo69BDAO = new CLS_Articulo69BDAL();

        DataTable dtSucursales = new DataTable();
        DataTable dtConcentrado = new DataTable();
        DataSet DsConcentrado = new DataSet();
        DataSet DsFacturas = new DataSet();
        DataTable dtFACTURAS = new DataTable();

        public const string EnvioNuevosRFCS = "EnviosNuevosRFCS_A69B";
        #endregion
       

        #region Propiedades
        /// <summary>
        /// Propiedad pública que obtiene o establece la cadena de conexión
        /// </summary>   
        public string ConnectionString
        {
            get
            {
                // This only reaches _Articulo69BDAO. The DAL and BAL objects created inside the
                // stored-procedure and template methods are new instances and do not receive this
                // value.
                return _Articulo69BDAO.ConnectionString;
            }
            set
            {
                _Articulo69BDAO.ConnectionString = value;
            }
        }

        /// <summary>
        /// This selects the fixed field list and TemplateVersion in GetBookStructure. When false,
        /// the layout is read from the downloaded XML instead.
        /// </summary>
        public bool CHK { get; set; }
        #endregion

        #region Metodos
        /// <summary>
        /// Metodo para modificar la estructura del libro
        /// </summary>
        public int AlaterBook69B()
        {
            return _Articulo69BDAO.AlaterBook69B();
        }

        /// <summary>
        /// Metodo que se encarga de verificar los procedimientos por default del Articulo 69B
        /// </summary>
        public void VerifyDefaultProceduresA69B(bool FromCHK)
        {
            _Articulo69BDAO.VerifyDefaultProceduresA69B(FromCHK);
        }

        /// <summary>
        /// Método para carga todos los RFcs encntrados en las listas del SAT
        /// </summary>
        /// <returns>Retorna el DataTable con los datos cargados</returns>
        public DataTable LoadGridIndidualA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificacion, CLS_Enums_Info.VerificationType TipoVerificacion, string RFCs, SqlConnection Connection)
        {
            return _Articulo69BDAO.LoadGridIndidualA69B(Origen, Verificacion, TipoVerificacion, RFCs, Connection);
        }

        /// <summary>
        /// Método para carga todos los RFcs encntrados en las listas del SAT
        /// </summary>
        /// <returns>Retorna el DataTable con los datos cargados</returns>
        public DataTable LoadGridGeneralA69B(CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.OriginType Origen, SqlConnection Connection)
        {
            return _Articulo69BDAO.LoadGridGeneralA69B(Verificar, TipoVerificacion, Origen, Connection);
        }

        /// <summary>
        /// Metodo que Inserta los RFCs encontrados
        /// </summary>
        public DataTable InsertBookA69B(CLS_Enums_Info.OriginType Origen, string Usuario, SqlConnection Connection)
        {
            return _Articulo69BDAO.InsertBookA69B(Origen, Usuario, Connection);
        }

        /// <summary>
        /// Método para cambiar el estatus de lalista de los RFCs cargados
        /// </summary>
        /// <param name="ListaID">Cadena de saltos de linea de los RFCs</param>
        /// <param name="Estatus">Estatus al que se desea camniar</param>
        /// <returns>1 = Cambiado con éxito, 0 = No cambiaron</returns>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            return _Articulo69BDAO.CambiarEstatusInvestigacion(ListaID, Estatus);
        }

        /// <summary>
        /// Método para obtener el listado de rfc a cargar en el libro por sucursal
        /// </summary>
        /// <param name="ConexionSucursales">Cadena de conexión de las sucursales</param>
        /// <param name="Empresa">Clave de la empresa</param>
        /// <param name="Division">RFC de la división</param>
        public DataTable GetListaRFCSucursales(string ConexionSucursales, string Empresa, string Division, CLS_Enums_Info.OriginType OriginType, string DivisionOrigen)
        {
            return _Articulo69BDAO.GetRFCSListaNegra(ConexionSucursales, Empresa, Division, OriginType, DivisionOrigen);
        }

        public DataTable LoadConcentradoXDivisionA69B(CLS_Enums_Info.TotalInvoices TotalFacturas, CLS_Enums_Info.InvoicesModule Modulo, CLS_Enums_Info.OriginType OriginType, string Division, string DivisionOrigen, string Empresa, CLS_Enums_Info.ConcentratedReport Detalles, string Connection)
        {
            return _Articulo69BDAO.LoadConcentradoXDivisionA69B(TotalFacturas, Modulo, OriginType, Division, DivisionOrigen, Empresa, Detalles, Connection);
        }

        /// <summary>
        /// Método que obtiene el Template de correo de los reportes del Articulo 69B
        /// </summary>
        public string GetPlantillaArticulo69B()
        {
            try
            {
                StringBuilder stbCuerpo = new StringBuilder();

                // This builds three identical summary tables, for SAT, DOF and Notificaciones,
                // that differ only in the token suffix. A column added to one table needs a
                // matching header and token in the other two.
                stbCuerpo.AppendLine("<p> <b><center>");
                stbCuerpo.AppendLine("<p>Listado de RFC bajo el Articulo 69B SAT </p>");
                stbCuerpo.AppendLine("</center></b>");
                stbCuerpo.AppendLine("<p><center>El proceso inicio: @FechaVerificacionSAT </center></p>");
                stbCuerpo.AppendLine("<hr />");
                stbCuerpo.AppendLine("<center> <table width='1496' border='1'>");
                stbCuerpo.AppendLine("  <tr>");
                stbCuerpo.AppendLine("    <td width='112'><b>Total RFC Verificados</b></td>");
                stbCuerpo.AppendLine("    <td width='120'><b>Total RFCs encontrados</b></td>");
                stbCuerpo.AppendLine("    <td width='151'><b>Total RFCs Clientes</b></td>");
                stbCuerpo.AppendLine("    <td width='129'><b>Total RFCs Clientes Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='148'><b>Total RFCs Proveedores</b></td>");
                stbCuerpo.AppendLine("    <td width='157'><b>Total RFCs Proveedores Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='141'><b>Total Reg. RFCs Clientes Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='172'><b>Total Reg. RFCs Proveedores Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='122'><b>Total Reg. RFCs Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='180'><b>Total RFCs no Registrados</b></td>");
                stbCuerpo.AppendLine("  </tr>");
                stbCuerpo.AppendLine("  <tr>");
                stbCuerpo.AppendLine("    <td>@Tot_Ver_SAT</td>");
                stbCuerpo.AppendLine("    <td>@Cant_Enc_SAT</td>");
                stbCuerpo.AppendLine("    <td>@Cant_RFC_Clie_SAT</td>");
                stbCuerpo.AppendLine("    <td>@Clie_Rep_SAT</td>");
                stbCuerpo.AppendLine("    <td>@Cant_RFCProv_SAT</td>");
                stbCuerpo.AppendLine("    <td>@Prov_Rep_SAT</td>");
                stbCuerpo.AppendLine("    <td>@Reg_Clie_Rep_SAT</td>");
                stbCuerpo.AppendLine("    <td>@RegProv_Rep_SAT</td>");
                stbCuerpo.AppendLine("    <td>@Reg_Rep_SAT</td>");
                stbCuerpo.AppendLine("    <td>@Cant_RFC_SN_Reg_SAT</td>");
                stbCuerpo.AppendLine("  </tr>");
                stbCuerpo.AppendLine("</table></center>");
                stbCuerpo.AppendLine("<hr />");
                stbCuerpo.AppendLine("<b>Estatus Verificacion SAT: </b> @EstatusSAT");
                stbCuerpo.AppendLine("<hr />");
                stbCuerpo.AppendLine("<p> <b><center>");
                stbCuerpo.AppendLine("<p>Listado de RFC bajo el Articulo 69B DOF </p>");
                stbCuerpo.AppendLine("</center></b>");
                stbCuerpo.AppendLine("<p><center>El proceso inicio: @FechaVerificacionDOF </center></p>");
                stbCuerpo.AppendLine("<hr />");
                stbCuerpo.AppendLine("<center> <table width='1496' border='1'>");
                stbCuerpo.AppendLine("  <tr>");
                stbCuerpo.AppendLine("    <td width='112'><b>Total RFC Verificados</b></td>");
                stbCuerpo.AppendLine("    <td width='120'><b>Total RFCs encontrados</b></td>");
                stbCuerpo.AppendLine("    <td width='151'><b>Total RFCs Clientes</b></td>");
                stbCuerpo.AppendLine("    <td width='129'><b>Total RFCs Clientes Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='148'><b>Total RFCs Proveedores</b></td>");
                stbCuerpo.AppendLine("    <td width='157'><b>Total RFCs Proveedores Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='141'><b>Total Reg. RFCs Clientes Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='172'><b>Total Reg. RFCs Proveedores Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='122'><b>Total Reg. RFCs Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='180'><b>Total RFCs no Registrados</b></td>");
                stbCuerpo.AppendLine("  </tr>");
                stbCuerpo.AppendLine("  <tr>");
                stbCuerpo.AppendLine("    <td>@Tot_Ver_DOF</td>");
                stbCuerpo.AppendLine("    <td>@Cant_Enc_DOF</td>");
                stbCuerpo.AppendLine("    <td>@Cant_RFC_Clie_DOF</td>");
                stbCuerpo.AppendLine("    <td>@Clie_Rep_DOF</td>");
                stbCuerpo.AppendLine("    <td>@Cant_RFCProv_DOF</td>");
                stbCuerpo.AppendLine("    <td>@Prov_Rep_DOF</td>");
                stbCuerpo.AppendLine("    <td>@Reg_Clie_Rep_DOF</td>");
                stbCuerpo.AppendLine("    <td>@RegProv_Rep_DOF</td>");
                stbCuerpo.AppendLine("    <td>@Reg_Rep_DOF</td>");
                stbCuerpo.AppendLine("    <td>@Cant_RFC_SN_Reg_DOF</td>");
                stbCuerpo.AppendLine("  </tr>");
                stbCuerpo.AppendLine("</table></center>");
                stbCuerpo.AppendLine("<hr />");
                stbCuerpo.AppendLine("<b>Estatus Verificacion DOF: </b> @EstatusDOF");
                stbCuerpo.AppendLine("<hr />");
                stbCuerpo.AppendLine("<p> <b><center>");
                stbCuerpo.AppendLine("<p>Listado de RFC bajo el Articulo 69B Notificaciones </p>");
                stbCuerpo.AppendLine("</center></b>");
                stbCuerpo.AppendLine("<p><center>El proceso inicio: @FechaVerificacionNOT </center></p>");
                stbCuerpo.AppendLine("<hr />");
                stbCuerpo.AppendLine("<center> <table width='1496' border='1'>");
                stbCuerpo.AppendLine("  <tr>");
                stbCuerpo.AppendLine("    <td width='112'><b>Total RFC Verificados</b></td>");
                stbCuerpo.AppendLine("    <td width='120'><b>Total RFCs encontrados</b></td>");
                stbCuerpo.AppendLine("    <td width='151'><b>Total RFCs Clientes</b></td>");
                stbCuerpo.AppendLine("    <td width='129'><b>Total RFCs Clientes Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='148'><b>Total RFCs Proveedores</b></td>");
                stbCuerpo.AppendLine("    <td width='157'><b>Total RFCs Proveedores Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='141'><b>Total Reg. RFCs Clientes Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='172'><b>Total Reg. RFCs Proveedores Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='122'><b>Total Reg. RFCs Repetidos</b></td>");
                stbCuerpo.AppendLine("    <td width='180'><b>Total RFCs no Registrados</b></td>");
                stbCuerpo.AppendLine("  </tr>");
                stbCuerpo.AppendLine("  <tr>");
                stbCuerpo.AppendLine("    <td>@Tot_Ver_NOT</td>");
                stbCuerpo.AppendLine("    <td>@Cant_Enc_NOT</td>");
                stbCuerpo.AppendLine("    <td>@Cant_RFC_Clie_NOT</td>");
                stbCuerpo.AppendLine("    <td>@Clie_Rep_NOT</td>");
                stbCuerpo.AppendLine("    <td>@Cant_RFCProv_NOT</td>");
                stbCuerpo.AppendLine("    <td>@Prov_Rep_NOT</td>");
                stbCuerpo.AppendLine("    <td>@Reg_Clie_Rep_NOT</td>");
                stbCuerpo.AppendLine("    <td>@RegProv_Rep_NOT</td>");
                stbCuerpo.AppendLine("    <td>@Reg_Rep_NOT</td>");
                stbCuerpo.AppendLine("    <td>@Cant_RFC_SN_Reg_NOT</td>");
                stbCuerpo.AppendLine("  </tr>");
                stbCuerpo.AppendLine("</table></center>");
                stbCuerpo.AppendLine("<hr />");
                stbCuerpo.AppendLine("<b>Estatus Verificacion Notificaciones: </b> @EstatusNOT");
                stbCuerpo.AppendLine("");
                return stbCuerpo.ToString();

            }
            catch (Exception ex)
            {
                throw new Exception("GetPlantillaArticulo69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Metodo que obtiene el concentrado de las facturas con situación por RFC
        /// </summary>
        /// <returns>DataTable con el encabezado del concentrado</returns>
        public System.Data.DataTable GetReportConcentratedHeader69B(string RFC, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.OriginType Origin, string Division, string DivisionOrigen, string Empresa, string Connection)
        {
            return _Articulo69BDAO.GetReportConcentratedHeader69B(RFC, CurrentArticle, Origin, Division, DivisionOrigen, Empresa, Connection);
        }

        /// <summary>
        /// Metodo que obtiene el concentrado de las facturas con situación por RFC
        /// </summary>
        /// <returns>DataTable con el detalle del concentrado</returns>
        public System.Data.DataTable GetReportConcentratedDetails69B(string RFC, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.OriginType Origin, CLS_Enums_Info.InvoicesModule Module, string Connection)
        {
            return _Articulo69BDAO.GetReportConcentratedDetails69B(RFC, CurrentArticle, Origin, Module, Connection);
        }

        /// <summary>
        /// Metodo para obtener la estructura de correo de los campos
        /// </summary>
        public void MailTemplateArt69B()
        {
            try
            {

                CLS_EmailTemplate objEmailTemplateBAL = new CLS_EmailTemplate();
                CLS_EmailTemplateInfo objEmailTemplateInfo = objEmailTemplateBAL.GetEmailTemplate(EnvioCorreoListaNegra);
                // The template is only created when none exists under this name. Existing
                // templates are never overwritten, so edits to the subject or body here only reach
                // databases that lack the template.
                if (objEmailTemplateInfo == null)
                {
                    objEmailTemplateInfo = new CLS_EmailTemplateInfo();
                    objEmailTemplateInfo.Name = EnvioCorreoListaNegra;
                    objEmailTemplateInfo.EmailSender = "BlackListsNET@correo.example";
                    objEmailTemplateInfo.DisplayName = "BlackListsNET";
                    objEmailTemplateInfo.Subject = "Resumen Consolidado Lista Negra";
                    objEmailTemplateInfo.Body = "<P><FONT face=Arial>El proceso autómatico para la verificación del Art. 69B se ha ejecutado. El resultado lo puede ver en el archivo adjunto.</FONT></P>";
                    objEmailTemplateBAL.Save(objEmailTemplateInfo);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VerifyMailTemplate: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Método que sverifica los Templates de correo de los reportes del Articulo 69B
        /// </summary>
        public void MailTemplateVerificationArticle69B()
        {
            try
            {

                CLS_EmailTemplate objEmailTemplateBAL = new CLS_EmailTemplate();
                CLS_EmailTemplateInfo objEmailTemplateInfo = objEmailTemplateBAL.GetEmailTemplate(EnvioVerificacionA69B);
                // The template is created only when missing. Changes to GetPlantillaArticulo69B do
                // not replace a body that is already stored.
                if (objEmailTemplateInfo == null)
                {
                    objEmailTemplateInfo = new CLS_EmailTemplateInfo();
                    objEmailTemplateInfo.Name = EnvioVerificacionA69B;
                    objEmailTemplateInfo.EmailSender = "BlackListsNET@correo.example";
                    objEmailTemplateInfo.DisplayName = "BlackListsNET";
                    objEmailTemplateInfo.Subject = "Reporte de Estados de RFCs bajo el Articulo 69B SAT, DOF Y Notificaciones.";
                    // The body keeps its @-prefixed tokens literally. Each of the three sections
                    // uses the same token names with a _SAT, _DOF or _NOT suffix.
                    objEmailTemplateInfo.Body = GetPlantillaArticulo69B();
                    objEmailTemplateBAL.Save(objEmailTemplateInfo);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VerifyMailTemplate: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Método que verifica la creación de los Templates de correo de las Descargas del SAT
        /// </summary>
        public void MailTemplateDownloadSAT()
        {
            try
            {

                CLS_EmailTemplate objEmailTemplateBAL = new CLS_EmailTemplate();
                CLS_EmailTemplateInfo objEmailTemplateInfo = objEmailTemplateBAL.GetEmailTemplate(DescargaSAT);
                // The template is created only when missing. An existing stored body from
                // GetPlantillaDownloadSAT is kept as it is.
                if (objEmailTemplateInfo == null)
                {
                    objEmailTemplateInfo = new CLS_EmailTemplateInfo();
                    objEmailTemplateInfo.Name = DescargaSAT;
                    objEmailTemplateInfo.EmailSender = "BlackListsNET@correo.example";
                    objEmailTemplateInfo.DisplayName = "BlackListsNET";
                    objEmailTemplateInfo.Subject = "Resultados de descarga de listas negras SAT";
                    objEmailTemplateInfo.Body = GetPlantillaDownloadSAT();
                    objEmailTemplateBAL.Save(objEmailTemplateInfo);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("MailTemplateDownloadSAT: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo que obtiene la estructura del correo de las descargas del SAT
        /// </summary>
        public string GetPlantillaDownloadSAT()
        {
            try
            {
                StringBuilder stbCuerpo = new StringBuilder();
                stbCuerpo.AppendLine("<h3 style='color: #5e9ca0; text-align: center;'><span style='color: #000000;'>Resultado de descarga de listas negras.</span></h3>");
                stbCuerpo.AppendLine("<table style='margin - left: auto; margin - right: auto; '>");
                stbCuerpo.AppendLine("<tr>");
                stbCuerpo.AppendLine("<td style='text - align: right; width: 156px; '>Empresa:</td>");
                stbCuerpo.AppendLine("<td style='text - align: left; width: 348.5px; '><strong>@EMPRESA</strong></td>");
                stbCuerpo.AppendLine("</tr>");
                stbCuerpo.AppendLine("<tr>");
                stbCuerpo.AppendLine("<td style='text - align: right; width: 156px; '>Proyecto:</td>");
                stbCuerpo.AppendLine("<td style='text - align: left; width: 348.5px; '><strong>@PROYECTO</strong></td>");
                stbCuerpo.AppendLine("</tr>");
                stbCuerpo.AppendLine("<tr>");
                stbCuerpo.AppendLine("<td style='text - align: right; width: 156px; '>Folio Descarga:</td>");
                stbCuerpo.AppendLine("<td style='text - align: left; width: 348.5px; '><strong>@FOLIODESCARGA</strong></td>");
                stbCuerpo.AppendLine("</tr>");
                stbCuerpo.AppendLine("<tr style='text - align: left; '>");
                stbCuerpo.AppendLine("<td style='text - align: right; width: 156px; '>Usuario:</td>");
                stbCuerpo.AppendLine("<td style='width: 348.5px; '><strong>@USUARIO</strong></td>");
                stbCuerpo.AppendLine("</tr>");
                stbCuerpo.AppendLine("<tr style='text - align: left; '>");
                stbCuerpo.AppendLine("<td style='text - align: right; width: 156px; '>Feha de descarga:</td>");
                stbCuerpo.AppendLine("<td style='width: 348.5px; '><strong>@FECHAINICIO</strong></td>");
                stbCuerpo.AppendLine("</tr>");

                stbCuerpo.AppendLine("<tr style='text - align: left; '>");
                stbCuerpo.AppendLine("<td style='text - align: right; width: 156px; '>Fecha de Publicaci&oacute;n Art 69:</td>");
                stbCuerpo.AppendLine("<td style='width: 348.5px; '><strong>@FECHAPUBLICACION69</strong></td>");
                stbCuerpo.AppendLine("</tr>");

                stbCuerpo.AppendLine("<tr style='text - align: left; '>");
                stbCuerpo.AppendLine("<td style='text - align: right; width: 156px; '>Fecha de Publicaci&oacute;n Art 69-B:</td>");
                stbCuerpo.AppendLine("<td style='width: 348.5px; '><strong>@FECHAPUBLICACION69B</strong></td>");
                stbCuerpo.AppendLine("</tr>");

                stbCuerpo.AppendLine("<tr style='text - align: left; '>");
                stbCuerpo.AppendLine("<td style='text - align: right; width: 156px; '>Resultado:</td>");
                stbCuerpo.AppendLine("<td style='width: 348.5px; '><strong>@RESULTADO</strong></td>");
                stbCuerpo.AppendLine("</tr>");

                stbCuerpo.AppendLine("</table>");
                stbCuerpo.AppendLine("<p style='text - align: center; '>&nbsp;</p>");
                // @TABLARESULTADOS is left as the last token, after the summary table, so the
                // results table is appended below the header data.
                stbCuerpo.AppendLine("@TABLARESULTADOS");

                return stbCuerpo.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("GetPlantillaArticulo69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Metodo que cambia el estatus de investigación general de los RFCs en el registro del libro
        /// </summary>
        /// <param name="ListaRfcs">RFCs a cambiar estatus</param>
        /// <param name="Estatus">Estatus al que va a cambiar el registro</param>
        /// <returns>0 = No se cambio, 1 = Se cambio el estatus</returns>
        public int CambiarEstatusInvestigacionSATGeneral(string ListaRfcs, string Estatus)
        {
            try
            {
                return _Articulo69BDAO.CambiarEstatusInvestigacionSATGeneral(ListaRfcs, Estatus);
            }
            catch (Exception)
            {
                // The original message is dropped entirely, and callers see only this method name.
                throw new Exception("CLS_Articulo69B_BAL.CambiarEstatusInvestigacionSATGeneral");
            }
        }

        /// <summary>
        /// Metodo que obtiene el script para crear la tabla temporal de Articulo69B
        /// </summary>
        public string CreateTableTMPArt69B()
        {
            try
            {
                return _Articulo69BDAO.CreateTableTMPArt69B();
            }
            catch (Exception)
            {
                // The original message is dropped, and only this method name is reported.
                throw new Exception("CLS_Articulo69B_BAL.CreateTableTMPArt69B");
            }
        }

        #region Procedimientos almacenados
        /// <summary>
        /// Metodo que crea el procedimiento almacenado en la base de datos
        /// </summary>
        public int CreateStoredProcedureTableTMP()
        {
            try
            {
                CLS_Articulo69BDAL objArticulo69BDAL = new CLS_Articulo69BDAL();
                CLS_FuncionesDAL objFuncionesDAL = new CLS_FuncionesDAL();
                CLS_ProceduresDbBAL objProceduresDbBAL = new CLS_ProceduresDbBAL();
                CLS_ProgramParametersBAL objProgramParametersBAL = new CLS_ProgramParametersBAL();

                CLS_ProceduresDbInfo objProceduresDbInfo = new CLS_ProceduresDbInfo();
                List<CLS_ProgramParametersInfo> lstParameters = new List<CLS_ProgramParametersInfo>();
                CLS_ProgramParametersInfo objProgramParametersInfo = new CLS_ProgramParametersInfo();
                CLS_ProgramParametersInfo objProgramParametersInfo2 = new CLS_ProgramParametersInfo();
                int iResultProcedure = 0;

                // A stored procedure record is reused when found. A null result or an Id of 0 or
                // less starts a new record instead. Name, description, code and script are always
                // rewritten from this class before saving.
                objProceduresDbInfo = objFuncionesDAL.GetProcedurebyName(NameProcedureArt69B);
                if (objProceduresDbInfo == null || objProceduresDbInfo.Id <= 0)
                {
                    objProceduresDbInfo = new CLS_ProceduresDbInfo();
                }
                objProceduresDbInfo.Name = NameProcedureArt69B;
                objProceduresDbInfo.Description = "Procedimeinto para crear tabla #RESULT_I_SAT69B";
                objProceduresDbInfo.Code = CodeProcedureArt69B;
                // The script comes from a separate CLS_Articulo69BDAL instance, not from
                // _Articulo69BDAO, so the ConnectionString set on this object does not apply to
                // it.
                objProceduresDbInfo.StoredProcedure = objArticulo69BDAL.CreateTableTMPArt69B();
                // A result of 0 or less skips the reload and the base procedure update. That value
                // is returned to the caller unchanged.
                iResultProcedure = objProceduresDbBAL.Save(objProceduresDbInfo);

                int iResult = 0;
                if (iResultProcedure > 0)
                {
                    foreach (CLS_ProgramParametersInfo item in lstParameters)
                    {
                        iResult = objProgramParametersBAL.Save(item);
                    }
                    // The record is reloaded by the Id that Save returned, and only then is the
                    // database procedure updated. This means the update uses the saved script, not
                    // the in-memory object.
                    objProceduresDbInfo = objProceduresDbBAL.GetEntityObjects(iResultProcedure);
                    objProceduresDbBAL.UpdateBaseStoredProcedure(objProceduresDbInfo);
                }
                return iResultProcedure;
            }
            catch (Exception ex)
            {
                // Errors are rethrown as a plain Exception carrying only the message text. The
                // original exception type and stack are not attached.
                throw new Exception("CLS_ResumenGenLNBAL.CreateStoredProcedureTableTMP: " + ex.Message);
            }
        }
        /// <summary>
        /// Metodo que se encarga de Ejecutar el procedimiento almacenado temporal en la base de datos
        /// </summary>
        public void ExecuteProcedureTMP(SqlConnection Connection)
        {
            try
            {
                CLS_FuncionesDAL objFuncionesBAL = new CLS_FuncionesDAL();
                CLS_ProceduresDbBAL objProceduresDbBAL = new CLS_ProceduresDbBAL();
                CLS_ProceduresDbInfo objProceduresDbInfo = new CLS_ProceduresDbInfo();

                objProceduresDbInfo = objFuncionesBAL.GetProcedurebyName(NameProcedureArt69B);
                // Only a null result is treated as missing here; unlike
                // CreateStoredProcedureTableTMP, the Id is not checked. The thrown message is
                // caught below and prefixed again.
                if (objProceduresDbInfo == null)
                {
                    // The procedure name in this message is written out by hand and must be kept
                    // equal to NameProcedureArt69B.
                    throw new Exception("No se encontro el procedimiento CREATE_RESULT_I_SAT69B, favor de ejecutar el CHK");
                }
                // The script runs on the caller's connection rather than through the
                // ConnectionString property.
                _Articulo69BDAO.ExecuteProcedureTMP(objProceduresDbInfo.StoredProcedure, Connection);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_ResumenGenLNBAL.ExecuteProcedureTMP: " + ex.Message);
            }
        }

        #endregion

        public string ScriptsNewRFCsA69B()
        {
            try
            {
                return _Articulo69BDAO.ScriptsNewRFCsA69B();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69B_BAL.ScriptsNewRFCsA69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Método para comparar todos los RFC del libro COntra las listas actuales y obtener únicamente los nuevos
        /// </summary>
        public DataTable ExecReportNewRFCs(Int32 Rango)
        {
            try
            {
                // The stored procedure name is passed as a literal together with the range.
                return _Articulo69BDAO.ExecReportNewRFCs("GetNuevosRFCA69B", Rango);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69B_BAL.ExecReportNewRFCs: " + ex.Message);
            }
        }

        /// <summary>
        /// Método que verifica los Templates de correo de los reportes de correos de Nuevos RFCs
        /// </summary>
        public void MailTemplateVerificationArticle69BNew()
        {
            try
            {

                CLS_EmailTemplate objEmailTemplateBAL = new CLS_EmailTemplate();
                CLS_EmailTemplateInfo objEmailTemplateInfo = objEmailTemplateBAL.GetEmailTemplate(EnvioNuevosRFCS);
                // The template is created only when missing. An existing stored body is not
                // replaced.
                if (objEmailTemplateInfo == null)
                {
                    objEmailTemplateInfo = new CLS_EmailTemplateInfo();
                    objEmailTemplateInfo.Name = EnvioNuevosRFCS;
                    objEmailTemplateInfo.EmailSender = "BlackListsNET@correo.example";
                    objEmailTemplateInfo.DisplayName = "BlackListsNET";
                    objEmailTemplateInfo.Subject = "Nuevos RFCs en listas negras.";
                    objEmailTemplateInfo.Body = GetPlantillaArticulo69BNew();
                    objEmailTemplateBAL.Save(objEmailTemplateInfo);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("MailTemplateVerificationArticle69BNew: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo que obtiene la plantilla del correo de nuevos RFCs
        /// </summary>
        public string GetPlantillaArticulo69BNew()
        {
            try
            {
                StringBuilder stbCuerpo = new StringBuilder();
                stbCuerpo.AppendLine("<p>&nbsp;</p>");
                stbCuerpo.AppendLine("<strong>");
                stbCuerpo.AppendLine("<center>");
                stbCuerpo.AppendLine("  <p>RFCs Encontrados en Art. 69B, DOF y Notificaciones.</p>");
                // The @RFCEMPRESA, @NOMBRE and @PROYECTO tokens are kept literally in the body.
                stbCuerpo.AppendLine("  <p style='color:#2f5597'><strong>@RFCEMPRESA - <strong>@NOMBRE - (@PROYECTO)</strong></strong></p>");
                stbCuerpo.AppendLine("</center>");
                stbCuerpo.AppendLine("</strong>");
                stbCuerpo.AppendLine("<hr />");
                stbCuerpo.AppendLine("<strong>");
                stbCuerpo.AppendLine("<center>");
                stbCuerpo.AppendLine("</center>");
                stbCuerpo.AppendLine("</strong>");
                stbCuerpo.AppendLine("<p>");
                stbCuerpo.AppendLine("  <center>");
                stbCuerpo.AppendLine("    <p>Encontrados del <b>@FechaInicial</b> al <b>@FechaVerificacion</b>");
                stbCuerpo.AppendLine("    </p>");
                stbCuerpo.AppendLine("    <p>&nbsp;</p>");
                stbCuerpo.AppendLine("  <table width='409' height='27' border='0'>");
                stbCuerpo.AppendLine("      <tr>");
                stbCuerpo.AppendLine("        <td width='250'><strong>Estatus Verificacion SAT</strong></td>");
                stbCuerpo.AppendLine("        <td width='149'>@EstatusSAT</td>");
                stbCuerpo.AppendLine("      </tr>");
                stbCuerpo.AppendLine("      <tr>");
                stbCuerpo.AppendLine("        <td><strong>Estatus Verificacion DOF</strong></td>");
                stbCuerpo.AppendLine("        <td>@EstatusDOF</td>");
                stbCuerpo.AppendLine("      </tr>");
                stbCuerpo.AppendLine("      <tr>");
                stbCuerpo.AppendLine("        <td><strong>Estatus Verificacion Notificaciones</strong></td>");
                stbCuerpo.AppendLine("        <td>@EstatusNOT</td>");
                stbCuerpo.AppendLine("      </tr>");
                stbCuerpo.AppendLine("    </table>");
                stbCuerpo.AppendLine("    <p>&nbsp;</p>");
                stbCuerpo.AppendLine("    <p style='font - style:italic'>La información de los RFCs se encuentran en los archivos adjuntos a este correo.</p>");
                stbCuerpo.AppendLine("    <p>&nbsp;</p>");
                stbCuerpo.AppendLine("  </center>");
                return stbCuerpo.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("GetPlantillaArticulo69BNew: " + ex.Message);
            }
        }

        /// <summary>
        /// Metodo que obtiene la estructura de campos del lbro 
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CLS_Template_Field_Collection FieldCollectionStructure_In = new CLS_Template_Field_Collection();
            List<string> StructureFieldsname = new List<string>();
            // Each record has 12 comma-separated parts in this order: name, description, type,
            // length, hidden, mandatory, base field, multiline, read-only, e-mail variable,
            // default value, section. The reading loop below depends on this order.
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "RFC",																	//Nombre BD
                "RFC",	//Descripcion del campo
                "Texto",																//Tipo
                "50",																	//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion
                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "RazonSocial",															//Nombre BD
                "RazonSocial",	//Descripcion del campo
                "Texto",																//Tipo
                "8000",																	//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion
                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "Tipo",																	//Nombre BD
                "Tipo",		//Descripcion del campo
                "Texto",																//Tipo
                "50",																	//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion
                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "InfoSATPresunto",													//Nombre BD
                "InfoSATPresunto",//Descripcion del campo
                "Texto",																		//Tipo
                "500",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion
                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "FechaSATPresunto",													//Nombre BD
                "FechaSATPresunto",//Descripcion del campo
                "Texto",																		//Tipo
                "100",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion
                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "InfoDOFPresunto",													//Nombre BD
                "InfoDOFPresunto",//Descripcion del campo
                "Texto",																		//Tipo
                "500",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion
                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "FechaDOFPresunto",													//Nombre BD
                "FechaDOFPresunto",//Descripcion del campo
                "Texto",																		//Tipo
                "100",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion
                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "InfoDesvirtuaron",													//Nombre BD
                "InfoDesvirtuaron",//Descripcion del campo
                "Texto",																		//Tipo
                "500",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion
                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "FechaSATDesvirtuaron",										//Nombre BD
                "FechaSATDesvirtuaron", //Descripcion del campo
                "Texto",																		//Tipo
                "100",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));

            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "FechaDOFDesvirtuaron",												//Nombre BD
                "FechaDOFDesvirtuaron", //Descripcion del campo
                "Texto",																		//Tipo
                "100",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "InfoDefinitivo",														//Nombre BD
                "InfoDefinitivo",   //Descripcion del campo
                "Texto",																		//Tipo
                "500",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "FechaSATDefinitivo",												//Nombre BD
                "FechaSATDefinitivo", //Descripcion del campo
                "Texto",																		//Tipo
                "100",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "FechaDOFDefinitivo",												//Nombre BD
                "FechaDOFDefinitivo", //Descripcion del campo
                "Texto",																		//Tipo
                "100",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "FechaListaSAT",												//Nombre BD
                "FechaListaSAT", //Descripcion del campo
                "Texto",																		//Tipo
                "500",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "FechaActualizacionLista",										//Nombre BD
                "FechaActualizacionLista", //Descripcion del campo
                "Texto",																		//Tipo
                "500",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "FechaValidacionRFC",													//Nombre BD
                "FechaValidacionRFC", //Descripcion del campo
                "Fecha",																		//Tipo
                "0",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "EstatusInvestigacion",												//Nombre BD
                "EstatusInvestigacion", //Descripcion del campo
                "Texto",																		//Tipo
                "500",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "Origen",																//Nombre BD
                "Origen", //Descripcion del campo
                "Texto",																		//Tipo
                "50",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "FechaSATsentenciafavorable",										//Nombre BD
                "FechaSATsentenciafavorable", //Descripcion del campo
                "Texto",																		//Tipo
                "500",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "Infosentenciafavorable",											//Nombre BD
                "Infosentenciafavorable", //Descripcion del campo
                "Texto",																		//Tipo
                "500",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "FechaDOFsentenciafavorable",											//Nombre BD
                "FechaDOFsentenciafavorable", //Descripcion del campo
                "Texto",																		//Tipo
                "500",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "Infosentenciafavorable2",												//Nombre BD
                "Infosentenciafavorable2", //Descripcion del campo
                "Texto",																		//Tipo
                "500",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                "Warning",																//Nombre BD
                "Warning", //Descripcion del campo
                "SINO",																		//Tipo
                "0",																		//Longitud
                "No",																	//Es oculto
                "No",																	//Es obligatorio
                "0",																	//EL campo toma el valor de 
                "No",																	//Multilinea
                "No",																	//Es de solo lectura
                "No",																	//Variable para correo
                "",
                "E"																				//Seccion

                ));

            // ValorOriginal is declared with a length of 8000, but its control width is still
            // capped at 500.
            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
               "ValorOriginal",																//Nombre BD
               "ValorOriginal", //Descripcion del campo
               "Texto",																		//Tipo
               "8000",																		//Longitud
               "No",																	//Es oculto
               "No",																	//Es obligatorio
               "0",																	//EL campo toma el valor de 
               "No",																	//Multilinea
               "No",																	//Es de solo lectura
               "No",																	//Variable para correo
               "",
               "E"																				//Seccion

               ));

            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
               "FechaSATPresuntoCorregida",																//Nombre BD
               "FechaSATPresuntoCorregida", //Descripcion del campo
               "Fecha",																		//Tipo
               "0",																		//Longitud
               "No",																	//Es oculto
               "No",																	//Es obligatorio
               "0",																	//EL campo toma el valor de 
               "No",																	//Multilinea
               "No",																	//Es de solo lectura
               "No",																	//Variable para correo
               "",
               "E"																				//Seccion

               ));

            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
               "UsuarioCambioEstatus",																//Nombre BD
               "UsuarioCambioEstatus", //Descripcion del campo
               "Texto",																		//Tipo
               "50",																		//Longitud
               "No",																	//Es oculto
               "No",																	//Es obligatorio
               "0",																	//EL campo toma el valor de 
               "No",																	//Multilinea
               "No",																	//Es de solo lectura
               "No",																	//Variable para correo
               "",
               "E"																				//Seccion

               ));

            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
               "EstatusInvestigacionGeneral",													//Nombre BD
               "EstatusInvestigacionGeneral", //Descripcion del campo
               "Texto",																		//Tipo
               "500",																		//Longitud
               "No",																	//Es oculto
               "No",																	//Es obligatorio
               "0",																	//EL campo toma el valor de 
               "No",																	//Multilinea
               "No",																	//Es de solo lectura
               "No",																	//Variable para correo
               "",
               "E"																				//Seccion

               ));

            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
               "UsuarioCambioEstatusGeneral",											//Nombre BD
               "UsuarioCambioEstatusGeneral", //Descripcion del campo
               "Texto",																		//Tipo
               "50",																		//Longitud
               "No",																	//Es oculto
               "No",																	//Es obligatorio
               "0",																	//EL campo toma el valor de 
               "No",																	//Multilinea
               "No",																	//Es de solo lectura
               "No",																	//Variable para correo
               "",
               "E"																				//Seccion

               ));

            // This loop is duplicated in GetFieldCollectionStructureDinamic, and both must read
            // the same 12-part record format.
            int iSectionY = 5, iTIncrementY = 20, iSectionTabIndex = 0, iTIncrementTabIndex = 5;
            foreach (string sFieldStructure in StructureFieldsname)
            {
                CLS_Template_Fields objTemplateFields = new CLS_Template_Fields();
                // Each record is split positionally on commas. A comma inside any value, such as a
                // field name read from the XML, shifts every later index and misreads the flags.
                // Every record needs exactly 12 parts, or index 11 throws
                // IndexOutOfRangeException.
                string[] sFieldData = sFieldStructure.Split(',');

                // Positions advance before the first field is placed. The first field sits at Y 25
                // with TabIndex 5, the second at Y 45 with TabIndex 10, and the nth at 5+20n with
                // 5n. Reordering the list moves every later control.
                iSectionY = iSectionY + iTIncrementY;
                iSectionTabIndex = iSectionTabIndex + iTIncrementTabIndex;
                objTemplateFields.Coord_X = 5;
                objTemplateFields.Coord_Y = iSectionY;
                objTemplateFields.TabIndex = iSectionTabIndex;
                // Flags are true only for the exact text "Si". "No", "si" or any other value gives
                // false.
                objTemplateFields.Hide = sFieldData[4] == "Si" ? true : false;
                objTemplateFields.isMandatory = sFieldData[5] == "Si" ? true : false;
                objTemplateFields.FieldName = sFieldData[0];
                objTemplateFields.Description = sFieldData[1];
                // A type text not listed here leaves FieldType unset on the field.
                switch (sFieldData[2])
                {
                    case "Texto":
                        objTemplateFields.FieldType = "TEXTO";
                        break;
                    case "Clave":
                        objTemplateFields.FieldType = "CLAVE";
                        break;
                    case "Numero":
                        objTemplateFields.FieldType = "NUMERO";
                        objTemplateFields.Letter = ""; //letra
                        break;
                    case "Fecha":
                        objTemplateFields.FieldType = "FECHA";
                        break;
                    case "Archivo":
                        objTemplateFields.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        objTemplateFields.FieldType = "SINO";
                        break;
                }
                // Length is left unset when the length part is "0", which is the case for Fecha
                // and SINO entries.
                if (sFieldData[3] != "0")
                {
                    objTemplateFields.Length = Convert.ToInt32(sFieldData[3]);
                }
                // BaseField is only set for a non-zero value. Every entry in this list uses "0",
                // so it is never set here.
                if (sFieldData[6] != "0")
                {
                    objTemplateFields.BaseField = Convert.ToInt32(sFieldData[6]);
                }
                objTemplateFields.MultiLine = sFieldData[7] == "Si" ? true : false;
                objTemplateFields.IsEmail = sFieldData[9] == "Si" ? true : false;
                objTemplateFields.Width = (Convert.ToInt32(sFieldData[3]) > 112) ? (Convert.ToInt32(sFieldData[3]) > 500) ? 500 : Convert.ToInt32(sFieldData[3]) : 112;
                objTemplateFields.Read_Only = sFieldData[8] == "Si" ? true : false;
                objTemplateFields.DefaultValue = sFieldData[10];

                // Only "E" and "D" set a section and ActualizaChecka. Any other section letter
                // leaves both at their defaults. Every entry built in this class uses "E".
                if (sFieldData[11] == "E")
                {
                    objTemplateFields.SectionType = 'E';
                    objTemplateFields.ActualizaChecka = true;
                }
                else if (sFieldData[11] == "D")
                {
                    objTemplateFields.SectionType = 'D';
                    objTemplateFields.ActualizaChecka = true;
                }
                FieldCollectionStructure_In.Add(objTemplateFields);
            }

            return FieldCollectionStructure_In;
        }

        /// <summary>
        /// Metodo que obtiene la estructura de campos del lbro 
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructureDinamic()
        {
            CLS_Template_Field_Collection FieldCollectionStructure_In = new CLS_Template_Field_Collection();
            List<string> StructureFieldsname = new List<string>();

            CLS_ConfiguracionLNBAL blkConfBAL = new CLS_ConfiguracionLNBAL();
            CLS_ConfiguracionLNInfo ConfiguracionLNInfo = blkConfBAL.GetGeneralConfigInfo();

            DataSet dsListaLocal = new DataSet();
            // ReadXml throws if the file or directory is missing. In that case no structure is
            // returned, and GetBookStructure fails whenever CHK is false.
            dsListaLocal.ReadXml(ConfiguracionLNInfo.DirDescargaXML + "\\BlackList_A69B_Local.xml");

            // A layout without Field rows returns an empty field collection rather than failing.
            if (dsListaLocal != null && dsListaLocal.Tables.Contains("Field") && dsListaLocal.Tables["Field"].Rows.Count > 0)
            {
                if (dsListaLocal != null && dsListaLocal.Tables.Contains("Layout") && dsListaLocal.Tables["Layout"].Rows.Count > 0)
                {
                    // This mutates instance state that GetBookStructure reads afterwards. The
                    // version is only taken when the Field table has rows. With an empty or
                    // missing Field table, TemplateVersionDinamic keeps its earlier value,
                    // initially TemplateVersion.
                    TemplateVersionDinamic = dsListaLocal.Tables["Layout"].Rows[0]["Version"].ToString();
                }
                foreach (DataRow item in dsListaLocal.Tables["Field"].Rows)
                {

                    // Book-managed control columns are excluded so they are not declared again as
                    // template fields. The comparison is case-insensitive through ToUpper, so
                    // "cve_enc" is skipped as well.
                    if (item["FieldName"].ToString().ToUpper() != "CVE_ENC"
                        && item["FieldName"].ToString().ToUpper() != "CVE_BLOQ"
                        && item["FieldName"].ToString().ToUpper() != "FHA_ALTA"
                        && item["FieldName"].ToString().ToUpper() != "NUM_DOC"
                        && item["FieldName"].ToString().ToUpper() != "FHA_CAMBIO"
                        && item["FieldName"].ToString().ToUpper() != "USUARIO"
                        && item["FieldName"].ToString().ToUpper() != "ULTIMOUSR"
                        && item["FieldName"].ToString().ToUpper() != "ACTUALIZADO"
                        && item["FieldName"].ToString().ToUpper() != "NUMDOCPADRE"
                        && item["FieldName"].ToString().ToUpper() != "BLQPADRE"
                        && item["FieldName"].ToString().ToUpper() != "CONT_ENC")
                    {
                        // Only TEXTO, FECHA, BIT and NUMERO are carried over; any other FieldType
                        // in the XML is dropped silently. The checks are independent ifs, but a
                        // value can match only one of them.
                        if (item["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                           item["FieldName"].ToString(),																//Nombre BD
                           item["FieldName"].ToString(),	//Descripcion del campo
                           "Texto",																//Tipo
                           item["FieldSize"].ToString().ToUpper() == "MAX" ? "5000" : item["FieldSize"].ToString(),	//Longitud
                           "No",																	//Es oculto
                           "No",																	//Es obligatorio
                           "0",																	//EL campo toma el valor de 
                           "No",																	//Multilinea
                           "No",																//Es de solo lectura
                           "No",																	//Variable para correo
                           "",
                           "E"																			//Seccion
                           ));
                        }
                        if (item["FieldType"].ToString().ToUpper() == "FECHA")
                        {
                            // Dates carry a length of "0", so Length stays unset and the width
                            // falls back to 112.
                            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                          item["FieldName"].ToString(),																//Nombre BD
                          item["FieldName"].ToString(),	//Descripcion del campo
                          "Fecha",																//Tipo
                          "0",	//Longitud
                          "No",																	//Es oculto
                          "No",																	//Es obligatorio
                          "0",																	//EL campo toma el valor de 
                          "No",																	//Multilinea
                          "No",																//Es de solo lectura
                          "No",																	//Variable para correo
                          "",
                          "E"																			//Seccion
                          ));
                        }

                        // XML BIT columns become the SINO (yes/no) template type.
                        if (item["FieldType"].ToString().ToUpper() == "BIT")
                        {
                            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                          item["FieldName"].ToString(),																//Nombre BD
                          item["FieldName"].ToString(),	//Descripcion del campo
                          "SINO",																//Tipo
                          "0",	//Longitud
                          "No",																	//Es oculto
                          "No",																	//Es obligatorio
                          "0",																	//EL campo toma el valor de 
                          "No",																	//Multilinea
                          "No",																//Es de solo lectura
                          "No",																	//Variable para correo
                          "",
                          "E"																			//Seccion
                          ));
                        }

                        if (item["FieldType"].ToString().ToUpper() == "NUMERO")
                        {
                            // Numbers also get a length of "0", which leaves Length unset and
                            // gives a width of 112.
                            StructureFieldsname.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                          item["FieldName"].ToString(),														//Nombre BD
                          item["FieldName"].ToString(),	//Descripcion del campo
                          "Numero",																//Tipo
                          "0",	//Longitud
                          "No",																	//Es oculto
                          "No",																	//Es obligatorio
                          "0",																	//EL campo toma el valor de 
                          "No",																	//Multilinea
                          "No",																//Es de solo lectura
                          "No",																	//Variable para correo
                          "",
                          "E"																			//Seccion
                          ));
                        }
                    }


                }
            }

            int iSectionY = 5, iTIncrementY = 20, iSectionTabIndex = 0, iTIncrementTabIndex = 5;
            foreach (string sFieldStructure in StructureFieldsname)
            {
                CLS_Template_Fields objTemplateFields = new CLS_Template_Fields();
                // This loop uses the same positional split as the fixed layout. A comma inside an
                // XML FieldName would shift all the indices.
                string[] sFieldData = sFieldStructure.Split(',');

                // The stacking is the same as in the fixed layout: Y = 5+20n and TabIndex = 5n for
                // the nth field, with X fixed at 5.
                iSectionY = iSectionY + iTIncrementY;
                iSectionTabIndex = iSectionTabIndex + iTIncrementTabIndex;
                objTemplateFields.Coord_X = 5;
                objTemplateFields.Coord_Y = iSectionY;
                objTemplateFields.TabIndex = iSectionTabIndex;
                objTemplateFields.Hide = sFieldData[4] == "Si" ? true : false;
                objTemplateFields.isMandatory = sFieldData[5] == "Si" ? true : false;
                objTemplateFields.FieldName = sFieldData[0];
                objTemplateFields.Description = sFieldData[1];
                switch (sFieldData[2])
                {
                    case "Texto":
                        objTemplateFields.FieldType = "TEXTO";
                        break;
                    case "Clave":
                        objTemplateFields.FieldType = "CLAVE";
                        break;
                    case "Numero":
                        objTemplateFields.FieldType = "NUMERO";
                        objTemplateFields.Letter = ""; //letra
                        break;
                    case "Fecha":
                        objTemplateFields.FieldType = "FECHA";
                        break;
                    case "Archivo":
                        objTemplateFields.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        objTemplateFields.FieldType = "SINO";
                        break;
                }
                if (sFieldData[3] != "0")
                {
                    objTemplateFields.Length = Convert.ToInt32(sFieldData[3]);
                }
                if (sFieldData[6] != "0")
                {
                    objTemplateFields.BaseField = Convert.ToInt32(sFieldData[6]);
                }
                objTemplateFields.MultiLine = sFieldData[7] == "Si" ? true : false;
                objTemplateFields.IsEmail = sFieldData[9] == "Si" ? true : false;
                // This is the same 112..500 clamp as the fixed layout. The XML "MAX" size was
                // already turned into "5000", which lands at 500 here. Any other non-numeric
                // FieldSize from the XML throws FormatException, which aborts the whole structure.
                objTemplateFields.Width = (Convert.ToInt32(sFieldData[3]) > 112) ? (Convert.ToInt32(sFieldData[3]) > 500) ? 500 : Convert.ToInt32(sFieldData[3]) : 112;
                objTemplateFields.Read_Only = sFieldData[8] == "Si" ? true : false;
                objTemplateFields.DefaultValue = sFieldData[10];

                if (sFieldData[11] == "E")
                {
                    objTemplateFields.SectionType = 'E';
                    objTemplateFields.ActualizaChecka = true;
                }
                else if (sFieldData[11] == "D")
                {
                    objTemplateFields.SectionType = 'D';
                    objTemplateFields.ActualizaChecka = true;
                }
                FieldCollectionStructure_In.Add(objTemplateFields);
            }

            return FieldCollectionStructure_In;
        }

        /// <summary>
        /// Método que obtiene la estructura del Libro (Obligatorio)
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string _BookDesc = "Book para almacenar RFC del Articulo 69B.";
            CLS_BookInfo objBookInfo = new CLS_BookInfo();
            //datos del libro
            objBookInfo.ActualFolio = 1;
            objBookInfo.InitialFolio = 1;
            // The last user is taken from the global user's Login at the moment the structure is
            // built.
            objBookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            objBookInfo.Name = BookName;
            objBookInfo.Description = "Tabla para almacenar RFC del Articulo 69B.";
            objBookInfo.HeaderTableName = BookName;
            objBookInfo.Status = CLS_BookInfo.eStatus.Activo;


            //TEMPLATE
            CLS_Template objTemplate_In_Effect = new CLS_Template();
            objTemplate_In_Effect.Description = BookName;
            // The field list must be built before the version is read on the next line.
            // GetFieldCollectionStructureDinamic overwrites TemplateVersionDinamic from the layout
            // XML, so swapping these two lines would stamp the template with the previous version.
            // With CHK set, the fixed list is paired with the constant TemplateVersion. Otherwise
            // the list and version come from BlackList_A69B_Local.xml.
            objTemplate_In_Effect.Fields = CHK ? GetFieldCollectionStructure() : GetFieldCollectionStructureDinamic();
            objTemplate_In_Effect.Version = CHK ? TemplateVersion : TemplateVersionDinamic;
            return new CLS_BookStructure(AssemblyName, objBookInfo, _BookDesc, objTemplate_In_Effect);
        }


        #endregion

        #region Contants
        public struct EmailTemplateNames
        {
            /// <summary>
            /// This value must stay equal to the class constant EnvioCorreoListaNegra, so that both
            /// names look up the same e-mail template.
            /// </summary>
            public const string EnvioCorreoListaNegra = "EnvioCorreoArt69B";
        }
        #endregion
    }
}
