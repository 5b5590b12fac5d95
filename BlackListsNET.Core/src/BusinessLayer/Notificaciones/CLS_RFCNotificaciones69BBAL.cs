/*
 * Acts as the business layer for the A69B notification book: it passes record, grid, status and
 * URL operations to one shared data-layer instance, downloads XML files from URLs, seeds an email
 * template, and stores and runs a SQL script held as a procedure record. GetBookStructure chooses
 * between a fixed list of 14 fields and a list read from a local XML file. Both field lists are
 * built as comma-separated spec strings and turned into template fields by the same layout loop.
 * CreateStoredProcedureTableTMP must save the procedure record before ExecuteProcedureTMP can find
 * it by NameProcedureNOT69B. Most methods rethrow failures as a plain Exception that carries only
 * the inner message, sometimes with a method-name prefix.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Notificaciones;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Text;
using System.Xml
    ;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Notificaciones;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones
{
    /// <summary>
    /// Instances hold state between calls: the CHK flag, TemplateVersionDinamic and the data-layer
    /// instance. The same object must therefore be used when one call relies on another.
    /// </summary>
    public class CLS_RFCNotificaciones69BBAL

    {
        /// <summary>
        /// Reads and writes the connection string of the private data-layer instance, so setting it
        /// here affects every method that goes through that field.
        /// </summary>
        public string      ConnectionString
        {
            get { return RFCNotificaciones69BDAL.ConnectionString; }
            set { RFCNotificaciones69BDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Used as both the Name and the Description of the book built in GetBookStructure.
        /// </summary>
        public const string BookName = "RFCNotificaciones69B";
        public const string TemplateVersion = "1.0.0.2";
        /// <summary>
        /// File name that GetTemplateFieldCollectionDinamic joins to the configured download folder
        /// with a backslash.
        /// </summary>
        public const string XMLName = "Notificaciones_A69B_Local.xml";

        /// <summary>
        /// Lookup key for the email template. MailTemplateDownloadNOT69B creates a template under
        /// this name only when none exists yet.
        /// </summary>
        public const string DescargaLocalNOT69B = "DescargaLocalNOT69B";
        /// <summary>
        /// Lookup key for the procedure record. CreateStoredProcedureTableTMP saves it under this
        /// name and ExecuteProcedureTMP looks it up by the same name.
        /// </summary>
        public const string NameProcedureNOT69B = "CREATE_RESULT_I_NOT69B";
        public const string CodeProcedureNOT69B = "PROCEDURE_NOT69B";

        /// <summary>
        /// Starts equal to TemplateVersion. GetTemplateFieldCollectionDinamic overwrites it with
        /// the Version value of the first Layout row in the XML file, if that row exists.
        /// </summary>
        public string TemplateVersionDinamic = "1.0.0.2";

        /// <summary>
        /// When true, GetBookStructure uses the fixed field list and TemplateVersion. When false,
        /// it uses the XML-driven list and TemplateVersionDinamic.
        /// </summary>
        public bool CHK { get; set; }
        /// <summary>
        /// Shared by every delegating method in this class. CreateStoredProcedureTableTMP is the
        /// exception: it builds its own separate instance.
        /// </summary>
        private LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Notificaciones.CLS_RFCNotificaciones69BDAL RFCNotificaciones69BDAL = new LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Notificaciones.CLS_RFCNotificaciones69BDAL();

        /// <summary>
        /// Returns null both when the data layer returns null and when the loaded record's Id is
        /// zero or negative. Callers therefore only need one null check to treat a record as
        /// missing.
        /// </summary>
        public CLS_RFCNotificaciones69BInfo GetEntityObject(int Id)
        {
            try
            {
                CLS_RFCNotificaciones69BInfo RFCNotificaciones69B = RFCNotificaciones69BDAL.GetEntityObject(Id);

                if (RFCNotificaciones69B != null && RFCNotificaciones69B.Id > 0)
                    return RFCNotificaciones69B;
                else
                    return null;
            }
            catch (Exception Ex)
            {
                // Only the message is kept. The original exception type and stack trace are lost,
                // so callers can only catch the general Exception type.
                throw new Exception(Ex.Message);
            }
        }

        /// <summary>
        /// Picks insert or update from the Id. A null input skips both and falls through to return
        /// 0.
        /// </summary>
        public int Save(CLS_RFCNotificaciones69BInfo RFCNotificaciones69BInfo)
        {
            try
            {
                if (RFCNotificaciones69BInfo != null)
                {
                    // Id 0 means a new record. Any other value, including a negative one, is sent
                    // to Update.
                    if (RFCNotificaciones69BInfo.Id == 0)
                    {
                        return RFCNotificaciones69BDAL.Insert(RFCNotificaciones69BInfo);
                    }
                    else
                    {
                        return RFCNotificaciones69BDAL.Update(RFCNotificaciones69BInfo);
                    }
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            // Reached only when the input is null, because both branches above return.
            return 0;
        }

        public int Delete(int Id)
        {
            return RFCNotificaciones69BDAL.Delete(Id);
        }
        /// <summary>
        /// FromCHK is passed through unchanged; its meaning is decided in the data layer.
        /// </summary>
        public void VerifyDefaultProceduresNOTA69B(bool FromCHK)
        {
            RFCNotificaciones69BDAL.VerifyDefaultProceduresNOTA69B(FromCHK);
        }

        /// <summary>
        /// The caller owns the SqlConnection, so opening it and any transaction scope stay with the
        /// caller.
        /// </summary>
        public DataTable InsertBookNOTA69B(CLS_Enums_Info.OriginType Origen, string Usuario, SqlConnection Connection)
        {
            return RFCNotificaciones69BDAL.InsertBookNOTA69B(Origen, Usuario, Connection);
        }

        public DataTable LoadGridNOTGeneralA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            return RFCNotificaciones69BDAL.LoadGridNOTGeneralA69B(Origen, Verificar, Connection);
        }

        /// <summary>
        /// ListaID is passed to the data layer as a single string, and the int result comes back
        /// unchanged.
        /// </summary>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            return RFCNotificaciones69BDAL.CambiarEstatusInvestigacion(ListaID, Estatus);
        }

        public DataTable LoadGridNOTIndividualA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            return RFCNotificaciones69BDAL.LoadGridNOTIndividualA69B(Origen, Verificar, Connection);
        }

        /// <summary>
        /// Obtiene el listado de URLs para descargar las Notificaciones A69B
        /// </summary>
        /// <returns> Datatable con listado de URLs </returns>
        public DataTable GetListURL()
        {
            return RFCNotificaciones69BDAL.GetListURL();
        }

        /// <summary>
        /// Descarga de los XMLs en las direcciones locales
        /// </summary>
        /// <param name="DirDownload">Ruta de descarga donde se guardan los XMLs</param>
        /// <param name="URL">Url de descarga</param>
        /// <param name="Archivo">Nombre del Archivo XML</param>
        public void DownLoadURLs(string DirDownload, string URL, string Archivo)
        {
            // The file path is built by plain concatenation with a backslash. A DirDownload that
            // already ends in a backslash gives a doubled separator.
            try
            {
                string DirFile = DirDownload + "\\" + Archivo;
                WebClient MyDownload = new WebClient();
                // An invalid URL makes the Uri constructor throw, and a failed transfer throws
                // from DownloadFile. Both end up in the catch below with a "DownLoadURLs:" prefix.
                MyDownload.DownloadFile(new Uri(URL), DirFile);
            }
            catch (Exception Ex)
            {
                throw new Exception("DownLoadURLs: " + Ex.Message);
            }
        }
        public DataTable GetListURLNASA()
        {
            return RFCNotificaciones69BDAL.GetListURLNASA();
        }

        /// <summary>
        /// Creates the template at most once. If a template with this name already exists, its
        /// sender, subject and body are left untouched, so later changes to
        /// GetPlantillaDownloadNOT69B do not reach it.
        /// </summary>
        public void MailTemplateDownloadNOT69B()
        {
            try
            {
                CLS_EmailTemplate MyTemplate = new CLS_EmailTemplate();
                CLS_EmailTemplateInfo EmailTemplate = MyTemplate.GetEmailTemplate(DescargaLocalNOT69B);

                // Only a missing template triggers the seed values below. The body comes from
                // GetPlantillaDownloadNOT69B.
                if (EmailTemplate == null)
                {
                    EmailTemplate = new CLS_EmailTemplateInfo();
                    EmailTemplate.Name = DescargaLocalNOT69B;
                    EmailTemplate.EmailSender = "BlackListsNET@correo.example";
                    EmailTemplate.DisplayName = "BlackListsNET";
                    EmailTemplate.Subject = "Resultados de descarga de listas negras Notificaciones A69B";
                    EmailTemplate.Body = GetPlantillaDownloadNOT69B();
                    MyTemplate.Save(EmailTemplate);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(string.Format("CLS_RFCNotificaciones69BBAL.MailTemplateDownloadNOT69B: {0}", Ex.Message));
            }
        }
        public string GetPlantillaDownloadNOT69B()
        {
            try
            {
                StringBuilder Body = new StringBuilder();
                // The tokens that start with @ (EMPRESA, PROYECTO, FOLIODESCARGA, USUARIO,
                // FECHAINICIO, RESULTADO) are kept as literal text. Nothing in this method
                // replaces them.
                Body.AppendLine("<h3 style='color: #5e9ca0; text-align: center;'><span style='color: #000000;'>Resultado de descarga de listas negras Notificaciiones A69B.</span></h3>");
                Body.AppendLine("<table style='margin - left: auto; margin - right: auto; '>");
                Body.AppendLine("<tr>");
                Body.AppendLine("<td style='text - align: right; width: 156px; '>Empresa:</td>");
                Body.AppendLine("<td style='text - align: left; width: 348.5px; '><strong>@EMPRESA</strong></td>");
                Body.AppendLine("</tr>");
                Body.AppendLine("<tr>");
                Body.AppendLine("<td style='text - align: right; width: 156px; '>Proyecto:</td>");
                Body.AppendLine("<td style='text - align: left; width: 348.5px; '><strong>@PROYECTO</strong></td>");
                Body.AppendLine("</tr>");
                Body.AppendLine("<tr>");
                Body.AppendLine("<td style='text - align: right; width: 156px; '>Folio Descarga:</td>");
                Body.AppendLine("<td style='text - align: left; width: 348.5px; '><strong>@FOLIODESCARGA</strong></td>");
                Body.AppendLine("</tr>");
                Body.AppendLine("<tr style='text - align: left; '>");
                Body.AppendLine("<td style='text - align: right; width: 156px; '>Usuario:</td>");
                Body.AppendLine("<td style='width: 348.5px; '><strong>@USUARIO</strong></td>");
                Body.AppendLine("</tr>");
                Body.AppendLine("<tr style='text - align: left; '>");
                Body.AppendLine("<td style='text - align: right; width: 156px; '>Feha de descarga:</td>");
                Body.AppendLine("<td style='width: 348.5px; '><strong>@FECHAINICIO</strong></td>");
                Body.AppendLine("</tr>");
                Body.AppendLine("<tr style='text - align: left; '>");
                Body.AppendLine("<td style='text - align: right; width: 156px; '>Resultado:</td>");
                Body.AppendLine("<td style='width: 348.5px; '><strong>@RESULTADO</strong></td>");
                Body.AppendLine("</tr>");
                Body.AppendLine("</table>");
                Body.AppendLine("<p style='text - align: center; '>&nbsp;</p>");
                // Sits on its own line after the summary table, where a results table can be put
                // in place of this token.
                Body.AppendLine("@TABLARESULTADOS");
                return Body.ToString();
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_RFCNotificaciones69BBAL.GetPlantillaDownloadNOT69B: " + Ex.Message);
            }
        }

        /// <summary>
        /// Same pattern as CambiarEstatusInvestigacion, but it takes a list of RFCs instead of
        /// record Ids.
        /// </summary>
        public int CambiarEstatusInvestigacionNOTGeneral(string ListaRFCs, string Estatus)
        {
            return RFCNotificaciones69BDAL.CambiarEstatusInvestigacionNOTGeneral(ListaRFCs, Estatus);
        }

        /// <summary>
        /// Returns the script text from the data layer without changing it.
        /// CreateStoredProcedureTableTMP stores that same text as the procedure body.
        /// </summary>
        public string CreateTableTMPNotificaciones()
        {
            try
            {
                return RFCNotificaciones69BDAL.CreateTableTMPNotificaciones();
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_RFCNotificaciones69BBAL.CreateTableTMPNotificaciones: " + Ex.Message);
            }
        }
        /// <summary>
        /// Crea el procedimiento Nuevo en base de datos
        /// </summary>
        /// <returns></returns>
        public int CreateStoredProcedureTableTMP()
        {
            try
            {
                // This second data-layer instance is separate from the shared field and is used
                // only to produce the script text.
                CLS_RFCNotificaciones69BDAL MyDAL = new CLS_RFCNotificaciones69BDAL();
               LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones.CLS_FuncionesDAL MyDALHelper = new LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones.CLS_FuncionesDAL();
                CLS_ProceduresDbBAL MyBALProcedimiento = new CLS_ProceduresDbBAL();
                CLS_ProgramParametersBAL MyBALPrgParam = new CLS_ProgramParametersBAL();
                CLS_ProceduresDbInfo MyProcedure = new CLS_ProceduresDbInfo();
                List<CLS_ProgramParametersInfo> LstPrgParam = new List<CLS_ProgramParametersInfo>();
                CLS_ProgramParametersInfo MyProgramParameters = new CLS_ProgramParametersInfo();
                CLS_ProgramParametersInfo MyProgramParameters1 = new CLS_ProgramParametersInfo();
                Int32 Id = 0;

                // Reuses an existing record with the same name, so repeated calls update one
                // record instead of adding duplicates.
                MyProcedure = MyDALHelper.GetProcedurebyName(NameProcedureNOT69B);

                // A null result or an Id of zero or less counts as "not stored yet". A fresh
                // object with no Id is then saved, which creates the record.
                if (MyProcedure == null || MyProcedure.Id <= 0)
                    MyProcedure = new CLS_ProceduresDbInfo();

                MyProcedure.Name = NameProcedureNOT69B;
                MyProcedure.Description = "Procedimeinto para crear tabla #RESULT_I_NOT69B";
                MyProcedure.Code = CodeProcedureNOT69B;
                // The stored procedure body is always regenerated from the current script text,
                // even when the record already existed.
                MyProcedure.StoredProcedure = MyDAL.CreateTableTMPNotificaciones();

                // Save returns the record Id. A non-positive value skips the follow-up steps, and
                // that value is returned as is.
                Id = MyBALProcedimiento.Save(MyProcedure);

                if (Id > 0)
                {
                    foreach (CLS_ProgramParametersInfo Param in LstPrgParam)
                    {
                        MyBALPrgParam.Save(Param);
                    }

                    // Reloads the saved record by Id, so UpdateBaseStoredProcedure works on the
                    // stored state rather than on the local object.
                    MyProcedure = MyBALProcedimiento.GetEntityObjects(Id);
                    MyBALProcedimiento.UpdateBaseStoredProcedure(MyProcedure);
                }
                // Callers can treat a value greater than zero as success, since only that case
                // runs the reload and the base update.
                return Id;
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_RFCNotificaciones69BBAL.CreateStoredProcedureTableTMP: " + Ex.Message);
            }
        }
        /// <summary>
        /// Depends on CreateStoredProcedureTableTMP having stored the record. The error text points
        /// the user to running the CHK.
        /// </summary>
        public void ExecuteProcedureTMP(SqlConnection Connection)
        {
            try
            {
                LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones.CLS_FuncionesDAL MyDALHelper = new LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones.CLS_FuncionesDAL();
                CLS_ProceduresDbBAL MyBALProcedimiento = new CLS_ProceduresDbBAL();
                CLS_ProceduresDbInfo MyProcedure = new CLS_ProceduresDbInfo();

                MyProcedure = MyDALHelper.GetProcedurebyName(NameProcedureNOT69B);

                // Only a null lookup result is rejected here. A record that is found is executed
                // with whatever StoredProcedure text it holds.
                if (MyProcedure == null)
                    throw new Exception("No se encontro el procedimiento CREATE_RESULT_I_NOT69B, favor de ejecutar el CHK");

                // The script runs on the caller's connection. A SQL Server # temporary table, as
                // named in the description set by CreateStoredProcedureTableTMP, exists only for
                // that session, so later queries must use the same open connection.
                RFCNotificaciones69BDAL.ExecuteProcedureTMP(MyProcedure.StoredProcedure, Connection);
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_RFCNotificaciones69BBAL.ExecuteProcedureTMP: " + Ex.Message);
            }
        }
        public string ScriptsNewRFCsNOTA69B()
        {
            try
            {
                return RFCNotificaciones69BDAL.ScriptsNewRFCsNOTA69B();
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_RFCNotificaciones69BBAL.ScriptsNewRFCsNOTA69B: " + Ex.Message);
            }
        }

        /// <summary>
        /// Rango is passed through together with a fixed report name, so this method always runs
        /// the new-RFC report and no other.
        /// </summary>
        public DataTable ExecReportNewRFCs(int Rango)
        {
            try
            {
                return RFCNotificaciones69BDAL.ExecReportNewRFCs("GetNuevosRFCNOTA69B", Rango);
            }
            catch (Exception Ex)
            {
                throw new Exception("CLS_RFCNotificaciones69BBAL.ExecReportNewRFCs: " + Ex.Message);
            }
        }


        /// <summary>
        /// Name and Description of the book both come from BookName, and the template is marked for
        /// module use.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo Book;
                CLS_BookStructure Structure;
                Book = new CLS_BookInfo();
                Book.Description = BookName;
                Book.IsForModule = true;
                Book.Name = BookName;
                CLS_Template myTemplate = new CLS_Template();
                myTemplate.Description = "Tabla para RFCs encontrados en notificaciones LN.";
                // This line must run before the next one. In the dynamic case,
                // GetTemplateFieldCollectionDinamic is what refreshes TemplateVersionDinamic from
                // the XML, so the version read next is the one from the file.
                myTemplate.Fields = CHK ? GetTemplateFieldCollection() : GetTemplateFieldCollectionDinamic();
                myTemplate.Version = CHK ? TemplateVersion : TemplateVersionDinamic;
                Structure = new CLS_BookStructure(AssemblyName, Book, BookName, myTemplate);
                return Structure;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBookStructure:  {0}", ex.Message));
            }
        }

        /// <summary>
        /// Each spec string has the column order shown later in the dynamic method: FieldName,
        /// Description, FieldType, FieldSize, Hide, isMandatory, FieldBase, MultiLine, ReadOnly,
        /// IsEmail, Default, SectionType. The loop below splits on commas, so no value may contain
        /// a comma.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection MD2Collection = new CLS_Template_Field_Collection();

            List<string> l_elements = new List<string>();
      
            // Field name and description are the same. The size sets Length and Width; for
            // example, 25 gives Length 25 and the minimum Width of 112.
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "RFC", "RFC", "Texto", "25", "No", "No", "0", "No", "No", "No", "", "E"));
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "RazonSocial", "RazonSocial", "Texto", "5000", "No", "No", "0", "No", "No", "No", "", "E"));
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Tipo", "Tipo", "Texto", "100", "No", "No", "0", "No", "No", "No", "", "E"));
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "NUM_OFICIO", "NUM_OFICIO", "Texto", "5000", "No", "No", "0", "No", "No", "No", "", "E"));
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaDePublicacion", "FechaDePublicacion", "Texto", "200", "No", "No", "0", "No", "No", "No", "", "E"));
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FhaNotificacionOficioPresuncion", "FhaNotificacionOficioPresuncion", "Texto", "200", "No", "No", "0", "No", "No", "No", "", "E"));
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FhaAltaDoc", "FhaAltaDoc", "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"));
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "URL_doc", "URL_doc", "Texto", "5000", "No", "No", "0", "No", "No", "No", "", "E"));
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Origen", "Origen", "Texto", "50", "No", "No", "0", "No", "No", "No", "", "E"));
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "EstatusInvestigacion", "EstatusInvestigacion", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "UsuarioCambioEstatus", "UsuarioCambioEstatus", "Texto", "50", "No", "No", "0", "No", "No", "No", "", "E"));
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaValidacionRFC", "FechaValidacionRFC", "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"));
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "EstatusInvestigacionGeneral", "EstatusInvestigacionGeneral", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "UsuarioCambioEstatusGeneral", "UsuarioCambioEstatusGeneral", "Texto", "50", "No", "No", "0", "No", "No", "No", "", "E"));

            // Layout runs down a single column. Y starts at 5 and grows by 20 before each field,
            // and TabIndex grows by 5. With 14 fields, the first sits at Y 25 with TabIndex 5 and
            // the last at Y 285 with TabIndex 70.
            int Coord_Y = 5;
            int Coord_X = 20;
            int TabIndex = 0;
            int TabIndexincrement = 5;
            foreach (string Element in l_elements)
            {
                CLS_Template_Fields FieldT = new CLS_Template_Fields();

                string[] elements = Element.Split(',');

                // The offset is added before the field is placed, so no field ever sits at the
                // starting Y of 5.
                Coord_Y = Coord_Y + Coord_X;
                TabIndex = TabIndex + TabIndexincrement;

                //Establecer los datos basicos
                FieldT.Coord_X = 5;
                FieldT.Coord_Y = Coord_Y;

                FieldT.TabIndex = TabIndex;
                // Only the exact text "Si" turns a flag on. Any other value, including "No" or
                // "si", leaves it false.
                FieldT.Hide = elements[4] == "Si" ? true : false;
                FieldT.isMandatory = elements[5] == "Si" ? true : false;

                //Nombre del Campo
                FieldT.FieldName = elements[0];

                //Descripción del campo
                FieldT.Description = elements[1];

                //Tipo de campo
                switch (elements[2])
                {
                    // Maps the spec type word to the template type code. A type word not listed
                    // here leaves FieldType unset.
                    case "Texto":
                        FieldT.FieldType = "TEXTO"; //Texto
                        break;
                    case "Clave":
                        FieldT.FieldType = "CLAVE"; //Clave
                        break;
                    case "Numero":
                        FieldT.FieldType = "NUMERO"; //Números
                        FieldT.Letter = ""; //llenar solo si es NUMERO
                        break;
                    case "Fecha":
                        FieldT.FieldType = "FECHA"; //Fecha
                        break;
                    case "Archivo":
                        FieldT.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        FieldT.FieldType = "SINO"; //SI/NO
                        break;
                }
                //Población del campo
                if (elements[3] != "0")
                    FieldT.Length = Convert.ToInt32(elements[3]);

                // A FieldBase of "0" leaves BaseField unset. Every spec in this file uses "0".
                if (elements[6] != "0")
                    FieldT.BaseField = Convert.ToInt32(elements[6]);

                // Column 7 sets MultiLine and column 9 sets IsEmail. Column 8 is read separately
                // below for Read_Only.
                FieldT.MultiLine = elements[7] == "Si" ? true : false;
                FieldT.IsEmail = elements[9] == "Si" ? true : false;

                // Width is the size clamped to the range 112 to 500. Sizes 0 and 25 give 112, 200
                // gives 200, and 5000 gives 500. A non-numeric size makes Convert throw.
                FieldT.Width = Convert.ToInt32(elements[3]) > 112 ? Convert.ToInt32(elements[3]) > 500 ? 500 : Convert.ToInt32(elements[3]) : 112;
                FieldT.Read_Only = elements[8] == "Si" ? true : false;

                FieldT.DefaultValue = elements[10];

                // Every spec built in this file uses "E", so every field gets section 'E' with
                // ActualizaChecka set. "D" is handled in the same way.
                if (elements[11] == "E")
                {
                    FieldT.SectionType = 'E';
                    FieldT.ActualizaChecka = true;
                }
                else if (elements[11] == "D")
                {
                    FieldT.SectionType = 'D';
                    FieldT.ActualizaChecka = true;
                }
                MD2Collection.Add(FieldT);
            }
            return MD2Collection;
        }

        /// <summary>
        /// Builds the field list from the local XML layout file instead of a fixed list. If the
        /// Field table is missing or empty, it returns an empty collection and
        /// TemplateVersionDinamic keeps its previous value.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFieldCollectionDinamic()
        {
            CLS_Template_Field_Collection MD2Collection = new CLS_Template_Field_Collection();
            List<string> l_elements = new List<string>();
            

           
            // The general configuration supplies DirDescargaXML, the folder where the layout file
            // is expected.
            LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig.CLS_ConfiguracionLNBAL ZCls_ConfiguracionBAL = new LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig.CLS_ConfiguracionLNBAL();
            LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig.CLS_ConfiguracionLNInfo ZCls_ConfiguracionInfo = ZCls_ConfiguracionBAL.GetGeneralConfigInfo();

            DataSet Lds_XML = new DataSet();
            // ReadXml throws if the file is missing or malformed. There is no catch here, so the
            // exception reaches GetBookStructure, which wraps it.
            Lds_XML.ReadXml(ZCls_ConfiguracionInfo.DirDescargaXML + "\\" + XMLName);

            // Field rows are processed only when the file produced a non-empty Field table.
            if (Lds_XML != null && Lds_XML.Tables.Contains("Field") && Lds_XML.Tables["Field"].Rows.Count > 0)
            {
                // The version is read only when Field rows exist, so a file with a Layout row but
                // no fields leaves the version unchanged.
                if (Lds_XML != null && Lds_XML.Tables.Contains("Layout") && Lds_XML.Tables["Layout"].Rows.Count > 0)
                {
                    TemplateVersionDinamic = Lds_XML.Tables["Layout"].Rows[0]["Version"].ToString();
                }

                foreach (DataRow dr in Lds_XML.Tables["Field"].Rows)
                {
                    // The 11 listed control columns are dropped. The names are compared in upper
                    // case, so "usuario" and "Usuario" are both excluded.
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
                          dr["FieldName"].ToString().ToUpper() != "CONT_ENC"
                          )
                    {

                        // Only four source types produce entries: TEXTO, FECHA, BIT and NUMERO. A
                        // row with any other FieldType adds nothing. The type comparisons are
                        // case-insensitive.
                        if (dr["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            // A FieldSize of "MAX", in any case, becomes 5000, which gives Length
                            // 5000 and the maximum Width of 500. Any other size is copied as text
                            // and must be an integer for the layout loop.
                            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                            dr["FieldName"].ToString(), dr["FieldName"].ToString(), "Texto", dr["FieldSize"].ToString().ToUpper() == "MAX" ? "5000" : dr["FieldSize"].ToString(), "No", "No", "0", "No", "No", "No", "", "E") //FieldName,Description,FieldType,FieldSize,Hide,isMandatory,FieldBase,MultiLine,ReadOnly,IsEmail,Default,SectionType
                          );
                        }

                        // Date fields get size "0", so Length stays unset and Width falls to the
                        // minimum of 112.
                        if (dr["FieldType"].ToString().ToUpper() == "FECHA")
                        {
                            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                            dr["FieldName"].ToString(), dr["FieldName"].ToString(), "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E")
                          );
                        }

                        // BIT in the file maps to the SINO yes/no type.
                        if (dr["FieldType"].ToString().ToUpper() == "BIT")
                        {
                            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                                dr["FieldName"].ToString(), dr["FieldName"].ToString(), "SINO", "0", "No", "No", "0", "No", "No", "No", "", "E")
                              );
                        }
                        // NUMERO fields get size "0". In the layout loop they also get an empty
                        // Letter.
                        if (dr["FieldType"].ToString().ToUpper() == "NUMERO")
                        {
                            l_elements.Add(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                                dr["FieldName"].ToString(), dr["FieldName"].ToString(), "Numero", "0", "No", "No", "0", "No", "No", "No", "", "E")
                              );
                        }
                    }
                }
            }


            // This loop repeats the layout logic of GetTemplateFieldCollection, so the same
            // positions, tab steps and width limits apply. Any change to one copy has to be made
            // in the other to keep the templates consistent.
            int Coord_Y = 5;
            int Coord_X = 20;
            int TabIndex = 0;
            int TabIndexincrement = 5;
            // Fields keep the row order of the XML file, so that order sets their Y positions and
            // TabIndex values.
            foreach (string Element in l_elements)
            {
                CLS_Template_Fields FieldT = new CLS_Template_Fields();

                string[] elements = Element.Split(',');

                Coord_Y = Coord_Y + Coord_X;
                TabIndex = TabIndex + TabIndexincrement;

                //Establecer los datos basicos
                FieldT.Coord_X = 5;
                FieldT.Coord_Y = Coord_Y;

                FieldT.TabIndex = TabIndex;
                FieldT.Hide = elements[4] == "Si" ? true : false;
                FieldT.isMandatory = elements[5] == "Si" ? true : false;

                //Nombre del Campo
                FieldT.FieldName = elements[0];

                //Descripción del campo
                FieldT.Description = elements[1];

                //Tipo de campo
                switch (elements[2])
                {
                    case "Texto":
                        FieldT.FieldType = "TEXTO"; //Texto
                        break;
                    case "Clave":
                        FieldT.FieldType = "CLAVE"; //Clave
                        break;
                    case "Numero":
                        FieldT.FieldType = "NUMERO"; //Números
                        FieldT.Letter = ""; //llenar solo si es NUMERO
                        break;
                    case "Fecha":
                        FieldT.FieldType = "FECHA"; //Fecha
                        break;
                    case "Archivo":
                        FieldT.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        FieldT.FieldType = "SINO"; //SI/NO
                        break;
                }
                //Población del campo
                if (elements[3] != "0")
                    FieldT.Length = Convert.ToInt32(elements[3]);

                if (elements[6] != "0")
                    FieldT.BaseField = Convert.ToInt32(elements[6]);

                FieldT.MultiLine = elements[7] == "Si" ? true : false;
                FieldT.IsEmail = elements[9] == "Si" ? true : false;

                // The same 112 to 500 clamp as the fixed list. For example, a text size of 300
                // from the file gives Width 300, and "MAX" gives 500.
                FieldT.Width = Convert.ToInt32(elements[3]) > 112 ? Convert.ToInt32(elements[3]) > 500 ? 500 : Convert.ToInt32(elements[3]) : 112;
                FieldT.Read_Only = elements[8] == "Si" ? true : false;

                FieldT.DefaultValue = elements[10];

                // All dynamic entries are built with "E", so they all land in section 'E' with
                // ActualizaChecka set.
                if (elements[11] == "E")
                {
                    FieldT.SectionType = 'E';
                    FieldT.ActualizaChecka = true;
                }
                else if (elements[11] == "D")
                {
                    FieldT.SectionType = 'D';
                    FieldT.ActualizaChecka = true;
                }
                MD2Collection.Add(FieldT);
            }
            // An empty collection is returned when no usable Field rows were found.
            return MD2Collection;
        }
    }
}
