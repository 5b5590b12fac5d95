/*
 * Downloads the LN69 and LN69B blacklist data, rebuilds their local tables, and then describes
 * those tables as book structures for the form engine. DownloadLN drives the run. It checks the
 * configured folders, logs a control entry under a time-based folio, downloads a zip from a URL
 * that the web service supplies, refreshes the XML layout templates and alters the tables to
 * match, then extracts the archive and imports each CSV through the data layer. The templates
 * written to the XML folder are shared state: the dynamic field builders read them back later, and
 * the book builders take the version those builders leave in TemplateVersion69 or
 * TemplateVersion69B. The CHK flag makes the book builders use fixed field lists instead of the
 * templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Net;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateSettingsLN;
using static LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using Ionic.Zip;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Download;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Download;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Download
{
    /// <summary>
    /// One data-layer object serves the whole instance, so setting ConnectionString here points
    /// every import, table change and result query made through DownloadDAL at the same database.
    /// </summary>
    public class CLS_DowloadBAL
    {
        /// <summary>
        /// Set only by Descargar_XML_Configuracion_CHK, to an XMLTMP folder under the process
        /// working directory.
        /// </summary>
        private String DirXMLTemp;
        /// <summary>
        /// Filled from the configuration at the start of DownloadLN. The zip path, the extraction
        /// and the import all append file names to it directly, so the configured value has to end
        /// with a separator.
        /// </summary>
        private String DirCSV = "";
        /// <summary>
        /// Template folder from the configuration. DonwloadLayoutconfiguration rewrites its files,
        /// and DownloadLN passes template paths inside it to the CSV import.
        /// </summary>
        private String DirXML = "";
        /// <summary>
        /// Created with the instance and shared by the import, table alteration, drop and result
        /// calls below.
        /// </summary>
        private CLS_DownloadDAL DownloadDAL = new CLS_DownloadDAL();
        /// <summary>
        /// Used both as the book name and as the header table name, matching the table name that
        /// the import and AlterTableDinamic receive.
        /// </summary>
        String BookNameLN69 = "LN69";
        String BookNameLN69B = "LN69B";
        /// <summary>
        /// Starting versions for the two templates. The dynamic field builders overwrite them from
        /// the Layout table, and the new value stays on the instance for later book builds.
        /// </summary>
        String TemplateVersion69 = "1.0.0.0";
        String TemplateVersion69B = "1.0.0.1";

        /// <summary>
        /// Pass-through to the data layer. It has no backing field of its own, so reading it
        /// returns whatever DownloadDAL currently holds.
        /// </summary>
        public String ConnectionString
        {
            get
            {
                return DownloadDAL.ConnectionString;
            }
            set
            {
                DownloadDAL.ConnectionString = value;
            }
        }

        /// <summary>
        /// When true, GetBookStructure69 and GetBookStructure69B use the fixed field lists and read
        /// no template file.
        /// </summary>
        public Boolean CHK { get; set; }

        /// <summary>
        /// Runs the whole refresh in a fixed order: validate configuration, log the start, download
        /// with retries, refresh templates and alter tables, extract, then import. Any step that
        /// throws stops the run at that point, and the outer catch rethrows the error with the
        /// method prefix.
        /// </summary>
        public void DownloadLN()
        {
            // The folio is a compact run id built from the current local time, e.g. 2024-03-05
            // 09:07:02.045 gives "20240305090702045"; Millisecond with "D2" still yields three
            // digits when it is 100 or more, so the length varies between 16 and 17 characters.
            String[] folioParts = new String[] { DateTime.Now.Year.ToString("D2"), DateTime.Now.Month.ToString("D2"), DateTime.Now.Day.ToString("D2"), DateTime.Now.Hour.ToString("D2"), DateTime.Now.Minute.ToString("D2"), DateTime.Now.Second.ToString("D2"), DateTime.Now.Millisecond.ToString("D2") };
            String folio = String.Concat(folioParts);
            try
            {

                // The configuration object is created without setting a connection string here,
                // unlike the dynamic field builders, which assign one before reading the same
                // configuration.
                CLS_ConfiguracionLNBAL General = new CLS_ConfiguracionLNBAL();
                CLS_ConfiguracionLNInfo GeneralInfo = General.GetGeneralConfigInfo();

                // These checks run before any logging or file work, so a missing configuration or
                // folder stops the run before anything on disk or in the log changes.
                if (GeneralInfo == null)
                    throw new Exception("No se han configurado los parametros del proyecto.");
                if (String.IsNullOrEmpty(GeneralInfo.DirDescargaXML))
                    throw new Exception("No se han configurado la carpeta de descarga de archivos layout XML");
                if (String.IsNullOrEmpty(GeneralInfo.DirDescargaCSV))
                    throw new Exception("No se han configurado la carpeta de descarga de archivos CSV");


                // The start record is saved before downloading, so a run that fails later still
                // leaves an entry under its folio.
                CLS_BitacoraControl_LN_BAL bitacora = new CLS_BitacoraControl_LN_BAL();
                CLS_BitacoraControl_LN_Info newBitacora = new CLS_BitacoraControl_LN_Info();
                newBitacora.FHA_INICIO = DateTime.Now;
                newBitacora.Evento = "Descargar de listas negras local desde WS LORVAVEX";
                // Marks the run as covering both lists, since this method imports LN69 and LN69B
                // together.
                newBitacora.Articulo = Convert.ToInt32(CLS_DownloadInfo.ArticuloLN.Ambos);

                newBitacora.TipoAccion = Convert.ToInt32(CLS_DownloadInfo.TipoEventosLN.Descargar);

                // The folio stored here is the key that ResultImport2 later takes to compare this
                // run's log against the previous one.
                newBitacora.NoControl = folio;
                bitacora.Save(newBitacora);

                DirCSV = GeneralInfo.DirDescargaCSV;
                DirXML = GeneralInfo.DirDescargaXML;
                // contTry counts the remaining attempts, cntIn stays true until one attempt
                // succeeds, and mensajeExpeption keeps the message of the latest failed attempt.
                Int32 contTry = 10;
                String mensajeExpeption = string.Empty;
                Boolean cntIn = true;

                // One service object is reused by every attempt of the loop below.
                ConsultaConfiguracionesWS ConsultaConfiguracionesWS = new ConsultaConfiguracionesWS();
                String URL = string.Empty;
                // Retries the URL lookup and download up to ten times, five seconds apart; if
                // every attempt fails the loop simply ends and the run continues with whatever URL
                // was last obtained, possibly empty.
                while ((cntIn == true) && (contTry > 0))
                {
                    try
                    {
                        // The URL is asked for again on every attempt, so a lookup failure is
                        // retried just like a download failure.
                        URL = ConsultaConfiguracionesWS.VerificarURLCVS().ToString();

                        // This call empties DirCSV before downloading. A failed attempt can
                        // therefore leave the folder empty, and the next attempt starts over from
                        // that point.
                        DeleteAndDownloadFiles(URL, DirCSV);
                        // Reached only when both the lookup and the download returned without
                        // throwing, which ends the loop.
                        cntIn = false;
                    }
                    catch (Exception ex)
                    {
                        // Trace: ten failures bring contTry from 10 to 0 with a five-second pause
                        // after each, about fifty seconds in all, and the loop then exits without
                        // throwing.
                        mensajeExpeption = ex.Message;
                        contTry--;
                        System.Threading.Thread.Sleep(5000);
                    }
                }

                // The layout templates are saved and the tables altered before extracting and
                // importing, because the import reads the template files from DirXML and expects
                // the table columns to already match them.
                DonwloadLayoutconfiguration();
                // The zip file name is the last segment of the URL, the same rule
                // DeleteAndDownloadFiles uses to name the saved file, so both must stay in step or
                // the archive will not be found.
                String[] split = URL.Split('/');
                // For a URL whose last segment is LN.zip, PathFileZip is LN.zip. With an empty URL
                // the split yields one empty element, so the name is empty and the read is given
                // the bare folder path.
                String PathFileZip = (split[(split.Length - 1)]).ToString();
                // The using block releases the archive when the block ends, including when an
                // entry check throws.
                using (ZipFile zip = ZipFile.Read(DirCSV + PathFileZip))
                {
                    // baseDir is normalized to end with a separator so that the prefix test below
                    // cannot accept a sibling folder whose name merely starts with the download
                    // folder name.
                    String baseDir = Path.GetFullPath(DirCSV);
                    // Example: a folder configured as C:\Descargas becomes C:\Descargas\ before
                    // the prefix comparison.
                    if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        baseDir += Path.DirectorySeparatorChar;
                    // Entries are checked and extracted one at a time, so entries processed before
                    // a rejected one are already on disk when the exception is raised.
                    foreach (ZipEntry entry in zip)
                    {
                        // Each entry's resolved full path must stay inside the download folder; an
                        // entry that would land outside stops the whole extraction with an
                        // exception.
                        String target = Path.GetFullPath(Path.Combine(baseDir, entry.FileName));
                        if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                            throw new Exception("Entrada de archivo ZIP fuera de la carpeta de descarga: " + entry.FileName);
                        // Extraction keeps the entry's own relative path under DirCSV and silently
                        // replaces any file of the same name.
                        entry.Extract(DirCSV, ExtractExistingFileAction.OverwriteSilently);
                    }
                    zip.Dispose();
                }
                // Every non-zip file in the CSV folder is imported; a file name containing an
                // uppercase "B" anywhere goes to the LN69B table, all others to LN69.
                foreach (var item in System.IO.Directory.GetFiles(DirCSV))
                {
                    // The per-file catch only adds the file name to the message and rethrows. The
                    // first file that fails therefore stops the loop, and later files are not
                    // imported.
                    try
                    { if (!item.Contains(".zip")) {
                        // Only the file name is tested, not the folder. Example: LN69B.csv goes to
                        // LN69B, while ln69b.csv and LN69.csv go to LN69. The template file names
                        // match the names DonwloadLayoutconfiguration saves under.
                        if (Path.GetFileName(item).Contains("B"))
                            DownloadDAL.ImportarCSVLN(DirXML + "LN69B_Local.xml", item ?? "", "LN69B");
                        else
                            DownloadDAL.ImportarCSVLN(DirXML + "LN69_Local.xml", item ?? "", "LN69");
                    }
                         }
                    catch (Exception ex) { throw new Exception("ImportarCSVLN " + Path.GetFileName(item) + ": " + ex.Message); }
                }
            }
            catch (Exception ex)
            {
                // All failures are rethrown with the method name as prefix; only the message is
                // kept, not the inner exception.
                throw new Exception("DownloadLN: " + ex.Message);
            }
        }
        /// <summary>
        /// Empties the target folder before downloading, so the folder holds only the new zip
        /// afterward; the path is built by plain concatenation, so DirName must already end with a
        /// separator.
        /// </summary>
        private void DeleteAndDownloadFiles(String URL, String DirName)
        {
            // The catch keeps only the message, so every failure reaches the retry loop in
            // DownloadLN as a plain Exception.
            try
            {
                // obteniendo path del archivo ZIP
                String[] split = URL.Split('/');
                // This derives the same last-segment file name that DownloadLN uses to open the
                // archive.
                String PathFileZip = (split[(split.Length - 1)]).ToString();
                String patch = DirName + PathFileZip;
                // eliminando archivos del directorio
                foreach (var item in System.IO.Directory.GetFiles(DirName))
                {
                    File.Delete(item);
                }
                //descargando archivos
                System.Uri uri = new System.Uri(URL);
                WebClient wc = new WebClient();
                // The file is written under the last segment of the URL, and an existing file with
                // that name has already been deleted above.
                wc.DownloadFile(uri, (patch + ""));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Fetches both layout templates from the web service, replaces the files in DirXML and
        /// adjusts the LN69 and LN69B tables to them.
        /// </summary>
        private void DonwloadLayoutconfiguration()
        {
            // This method has no catch of its own, so a failure from the service, the file system
            // or the table changes propagates unwrapped to DownloadLN.
            ConsultaConfiguracionesWS ConsultaConfiguracionesWS = new ConsultaConfiguracionesWS();
            String xmlTemplate69 = string.Empty;
            String xmlTemplate69B = string.Empty;
            // Both templates are fetched before any old file is deleted, so a failed fetch leaves
            // the previous templates in place.
            xmlTemplate69 = ConsultaConfiguracionesWS.GetStructureVersionFileSatLocal69();
            xmlTemplate69B = ConsultaConfiguracionesWS.GetStructureVersionFileSatLocal69B();

            // The folder is created when missing so the delete loop and SaveXML have a target.
            if (!Directory.Exists(DirXML))
            {
                Directory.CreateDirectory(DirXML);
            }
            //ELIMINANDO ARCHIVOS ANTERIORES
            foreach (var item in System.IO.Directory.GetFiles(DirXML))
            {
                try
                {
                    File.Delete(item);
                }
                catch (Exception ex) { }
            }

            // An empty template from the service leaves no file for that list, and
            // ValidateTableAndFields below will then fail reading it.
            if (!String.IsNullOrEmpty(xmlTemplate69B))
            {
                SaveXML("LN69B_Local.xml", DirXML, xmlTemplate69B);
            }
            if (!String.IsNullOrEmpty(xmlTemplate69))
            {
                SaveXML("LN69_Local.xml", DirXML, xmlTemplate69);
            }
            // LN69 is adjusted before LN69B. If the first call throws, the LN69B table is not
            // altered in this run.
            ValidateTableAndFields(DirXML + "LN69_Local.xml", "LN69");
            ValidateTableAndFields(DirXML + "LN69B_Local.xml", "LN69B");
        }
        /// <summary>
        /// Parsing the string through XmlDocument before saving makes a malformed template fail
        /// here instead of at table validation.
        /// </summary>
        private void SaveXML(String Name, String DirXML, String CadenaXML)
        {
            try
            {
                // LoadXml throws on text that is not well-formed XML, so nothing is written in
                // that case.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(CadenaXML);
                // This is set after LoadXml, so whitespace dropped while parsing is not restored.
                // The flag only affects how Save writes the document.
                xmlDoc.PreserveWhitespace = true;
                // The path is a plain concatenation, so DirXML must end with a separator. An
                // existing file of the same name is replaced.
                xmlDoc.Save(DirXML + Name);
            }
            catch (Exception ex)
            {
                // Only the message survives, behind a method prefix, so callers see which step
                // failed.
                throw new Exception("SaveXML: " + ex.Message);
            }
        }
        /// <summary>
        /// The template XML is read as a DataSet and handed to the data layer to alter the named
        /// table's columns to match.
        /// </summary>
        private void ValidateTableAndFields(String DirFileXML, String TableName)
        {
            try
            {
                DataSet Template = new DataSet();
                // ReadXml builds the DataSet's tables from the XML. This is the same file the
                // dynamic field builders later read for their Field and Layout tables.
                Template.ReadXml(DirFileXML);
                // The data layer receives the whole template DataSet and the table name, and any
                // column changes are made there.
                DownloadDAL.AlterTableDinamic(Template, TableName);
            }
            catch (Exception ex)
            {
                throw new Exception("ValidateTableAndFields: " + ex.Message);
            }
        }
        /// <summary>
        /// Delegates to the data layer and prefixes any failure with the method name. What the
        /// returned table holds is decided in the data layer.
        /// </summary>
        public DataTable ResultImport()
        {
            try
            {
                return DownloadDAL.GetResultImport();
            }
            catch (Exception ex)
            {
                throw new Exception("ResultImport: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns the log comparison for the given run folio, the same value DownloadLN stores as
        /// NoControl.
        /// </summary>
        public DataTable ResultImport2(String NoControl)
        {
            try
            {
                // A new log data object is created here instead of going through DownloadDAL, so
                // this instance's ConnectionString is not passed to it.
                CLS_BitacoraControl_LN_DAL bitacora = new CLS_BitacoraControl_LN_DAL();
                // Example: passing the folio from a DownloadLN run returns that run's comparison.
                // Any other string is handed on unchanged.
                return bitacora.GetPreviousVSCURRENTBitacora(NoControl);
            }
            catch (Exception ex)
            {
                throw new Exception("ResultImport2: " + ex.Message);
            }
        }
        /// <summary>
        /// Saves the current templates under an XMLTMP folder beside the working directory, without
        /// touching the tables, and returns that folder path with a trailing separator.
        /// </summary>
        public String Descargar_XML_Configuracion_CHK()
        {
            try
            {
                // Fetches the same two templates that DownloadLN uses but never calls
                // ValidateTableAndFields, so no table is changed.
                ConsultaConfiguracionesWS ConsultaConfiguracionesWS = new ConsultaConfiguracionesWS();
                String xmlTemplate69 = string.Empty;
                String xmlTemplate69B = string.Empty;
                xmlTemplate69 = ConsultaConfiguracionesWS.GetStructureVersionFileSatLocal69();
                xmlTemplate69B = ConsultaConfiguracionesWS.GetStructureVersionFileSatLocal69B();
                // The folder depends on the process working directory and is built with
                // backslashes, so the result always ends with a backslash.
                DirXMLTemp = Directory.GetCurrentDirectory() + "\\XMLTMP\\";
                if (!Directory.Exists(DirXMLTemp))
                {
                    Directory.CreateDirectory(DirXMLTemp);
                }
                //ELIMINANDO ARCHIVOS ANTERIORES
                foreach (var item in Directory.GetFiles(DirXMLTemp))
                {
                    try
                    {
                        File.Delete(item);
                    }
                    catch (Exception ex) { }
                }

                // A template the service returns empty leaves no file, but the folder path is
                // returned either way, so callers must check which files exist.
                if (!String.IsNullOrEmpty(xmlTemplate69B))
                {
                    SaveXML("LN69B_Local.xml", DirXMLTemp, xmlTemplate69B);
                }
                if (!String.IsNullOrEmpty(xmlTemplate69))
                {
                    SaveXML("LN69_Local.xml", DirXMLTemp, xmlTemplate69);
                }
                // The same path is also kept in DirXMLTemp on this instance.
                return DirXMLTemp;
            }
            catch (Exception ex)
            {
                throw new Exception("Descargar_XML_Configuracion_CHK: " + ex.Message);
            }
        }
        /// <summary>
        /// Passes the name straight to the data layer. On failure the message carries the table
        /// name for context.
        /// </summary>
        public void DropTablaLN(String TableName)
        {
            try
            {
                DownloadDAL.DropTablaLN(TableName);
            }
            catch (Exception ex)
            {
                throw new Exception("DropTablaLN " + TableName + ": " + ex.Message);
            }
        }
        /// <summary>
        /// Builds the LN69 form fields from the downloaded template; template columns that the form
        /// engine keeps for itself, such as CVE_ENC or FHA_ALTA, are left out.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure69Dinamic(String OriginalConnection)
        {

            // OriginalConnection is replaced by this object's ConnectionString only when it is
            // non-empty; an empty value is passed on as it is.
            if (!String.IsNullOrEmpty(OriginalConnection))
                OriginalConnection = ConnectionString;
            // TablaCampos holds one comma-separated row per field, in the same twelve-cell format
            // as the fixed lists, so one loop turns either source into fields.
            CLS_Template_Field_Collection Fields = new CLS_Template_Field_Collection();
            List<string> TablaCampos = new List<string>();

            // The configuration is read through the possibly replaced connection string, and only
            // its XML folder is used here.
            CLS_ConfiguracionLNBAL General = new CLS_ConfiguracionLNBAL() { ConnectionString = OriginalConnection };
            CLS_ConfiguracionLNInfo GeneralInfo = General.GetGeneralConfigInfo();

            DataSet dsTemplate = new DataSet();
            // The path joins the configured folder and the file name with a backslash. ReadXml
            // throws if the file is missing, for example before any DownloadLN run has saved it.
            dsTemplate.ReadXml(GeneralInfo.DirDescargaXML + "\\LN69_Local.xml");
            // With no Field table or no rows, TablaCampos stays empty and an empty collection is
            // returned. The version is then left unchanged.
            if (dsTemplate != null && dsTemplate.Tables.Contains("Field") && dsTemplate.Tables["Field"].Rows.Count > 0)
            {

                // A version found in the template's Layout table overwrites TemplateVersion69,
                // which GetBookStructure69 then puts on the template.
                if (dsTemplate != null && dsTemplate.Tables.Contains("Layout") && dsTemplate.Tables["Layout"].Rows.Count > 0)
                {
                    // Only the first Layout row is read, and its Version value is used as text.
                    TemplateVersion69 = dsTemplate.Tables["Layout"].Rows[0]["Version"].ToString();
                }

                // For a TEXTO field, a size of MAX in any letter case is written as length 5000,
                // which the width rule below then clamps to 500.
                foreach (DataRow item in dsTemplate.Tables["Field"].Rows)
                {
                    // Names are compared in upper case, so cve_enc or Fha_Alta are left out as
                    // well.
                    if (item["FieldName"].ToString().ToUpper() != "CVE_ENC" && item["FieldName"].ToString().ToUpper() != "CVE_BLOQ" && item["FieldName"].ToString().ToUpper() != "FHA_ALTA" && item["FieldName"].ToString().ToUpper() != "NUM_DOC" && item["FieldName"].ToString().ToUpper() != "FHA_CAMBIO" && item["FieldName"].ToString().ToUpper() != "USUARIO" && item["FieldName"].ToString().ToUpper() != "ULTIMOUSR" && item["FieldName"].ToString().ToUpper() != "ACTUALIZADO" && item["FieldName"].ToString().ToUpper() != "NUMDOCPADRE" && item["FieldName"].ToString().ToUpper() != "BLQPADRE" && item["FieldName"].ToString().ToUpper() != "CONT_ENC")
                    {
                        // Each kept field is encoded as twelve comma-separated cells: name,
                        // description, type, length, hide, mandatory, base field, multiline,
                        // read-only, email, default value and section; a field type outside TEXTO,
                        // FECHA, BIT and NUMERO adds no row.
                        if (item["FieldType"].ToString().ToUpper() == "TEXTO")
                            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", item["FieldName"].ToString(), item["FieldName"].ToString(), "Texto", item["FieldSize"].ToString().ToUpper() == "MAX" ? "5000" : item["FieldSize"].ToString(), "No", "No", "0", "No", "No", "No", "", "E"));
                        // Dates carry length 0, so Length stays at its default and the width falls
                        // to the 112 minimum.
                        if (item["FieldType"].ToString().ToUpper() == "FECHA")
                            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", item["FieldName"].ToString(), item["FieldName"].ToString(), "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"));
                        // Boolean fields get default value "0", and they are the only rows from
                        // this builder with a non-empty default.
                        if (item["FieldType"].ToString().ToUpper() == "BIT")
                            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", item["FieldName"].ToString(), item["FieldName"].ToString(), "SINO", "0", "No", "No", "0", "No", "No", "No", "0", "E"));
                        // Numbers also carry length 0, so they get the 112 minimum width.
                        if (item["FieldType"].ToString().ToUpper() == "NUMERO")
                            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", item["FieldName"].ToString(), item["FieldName"].ToString(), "Numero", "0", "No", "No", "0", "No", "No", "No", "", "E"));
                    }
                }
            }

            // Fields are stacked in one column: the first gets Y 25 and tab index 5, each next one
            // 20 pixels lower and 5 tab stops later.
            int Y = 5, Yinc = 20, TabIndex = 0, TabIndexInc = 5;
            foreach (String row in TablaCampos)
            {
                // A new field object per row; its position depends only on the row's place in the
                // list.
                CLS_Template_Fields field = new CLS_Template_Fields();
                // Splitting on commas relies on no cell containing a comma, field names included.
                String[] cells = row.Split(new char[] { ',' });
                Y = (Y + Yinc);
                TabIndex = (TabIndex + TabIndexInc);
                // Every field sits in the same left column at X 5.
                field.Coord_X = 5;
                field.Coord_Y = Y;
                field.TabIndex = TabIndex;
                // Only the exact text "Si" sets the flag. Every row built in this method carries
                // "No", so Hide and isMandatory end up false.
                field.Hide = cells[4] == "Si" ? true : false;
                field.isMandatory = cells[5] == "Si" ? true : false;
                field.FieldName = cells[0];
                field.Description = cells[1];
                // This builder emits only Texto, Fecha, SINO and Numero, so the Clave and Archivo
                // cases are not reached from here. An unknown value would leave FieldType at its
                // default.
                switch (cells[2])
                {
                    case "Texto":
                        field.FieldType = "TEXTO";
                        break;
                    case "Clave":
                        field.FieldType = "CLAVE";
                        break;
                    case "Numero":
                        field.FieldType = "NUMERO";
                        // Number fields also get an empty Letter value, which no other type sets.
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
                // A length of "0" leaves Length at its default instead of setting zero.
                if (cells[3] != "0")
                    field.Length = Convert.ToInt32(cells[3]);
                // Every row built here has "0" in this cell, so BaseField stays at its default.
                if (cells[6] != "0")
                    field.BaseField = Convert.ToInt32(cells[6]);
                field.MultiLine = cells[7] == "Si" ? true : false;
                field.IsEmail = cells[9] == "Si" ? true : false;
                // Width is the length clamped to 112..500, e.g. 25 gives 112, 300 gives 300 and
                // 8000 gives 500.
                field.Width = Convert.ToInt32(cells[3]) > 112 ? Convert.ToInt32(cells[3]) > 500 ? 500 : Convert.ToInt32(cells[3]) : 112;
                field.Read_Only = cells[8] == "Si" ? true : false;
                // Takes the empty string, or "0" for SINO fields, straight from cell ten.
                field.DefaultValue = cells[10];
                // Every row built here uses section "E"; the "D" branch is reached only if a row
                // carries that value.
                if (cells[11] == "E")
                {
                    field.SectionType = 'E';
                    field.ActualizaChecka = true;
                }
                else if (cells[11] == "D")
                {
                    field.SectionType = 'D';
                    field.ActualizaChecka = true;
                }

                // Fields are added in template row order, which is also the order of their Y
                // positions and tab indexes.
                Fields.Add(field);
            }
            return Fields;
        }
        /// <summary>
        /// Fixed LN69 field list used when CHK is set, in place of the one read from the downloaded
        /// template.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure69()
        {
            // The rows below follow the twelve-cell format of the dynamic builder, so the shared
            // layout loop reads them the same way.
            CLS_Template_Field_Collection Fields = new CLS_Template_Field_Collection();
            List<string> TablaCampos = new List<string>();
            // RFC has length 25, which the width rule raises to 112.
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "RFC", "RFC", "Texto", "25", "No", "No", "0", "No", "No", "No", "", "E"));
            // A length of 8000 sets Length to 8000 but caps Width at 500.
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Nombre", "Nombre", "Texto", "8000", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Tipo", "Tipo", "Texto", "100", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Persona", "Persona", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaIni", "FechaIni", "Texto", "100", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaPub", "FechaPub", "Texto", "100", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Monto", "Monto", "Texto", "8000", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Motivo", "Motivo", "Texto", "8000", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "EntidadFederativa", "EntidadFederativa", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            // Warning has an empty default value, while Eliminado and Descargado below default to
            // "0".
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Warning", "Warning", "SINO", "0", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "ValorOriginal", "ValorOriginal", "Texto", "8000", "No", "No", "0", "No", "No", "No", "", "E"));
            // Date rows carry length 0, so Length keeps its default and Width is 112.
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaInicialCorregida", "FechaInicialCorregida", "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FHA_CAMBIO_SAT", "FHA_CAMBIO_SAT", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FHA_CAMBIO_DOC", "FHA_CAMBIO_DOC", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Eliminado", "Eliminado", "SINO", "0", "No", "No", "0", "No", "No", "No", "0", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaEliminacion", "FechaEliminacion", "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Descargado", "Descargado", "SINO", "0", "No", "No", "0", "No", "No", "No", "0", "E"));

            // Seventeen rows: the first field gets Y 25 and tab index 5, and the last gets Y 345
            // and tab index 85.
            int Y = 5, Yinc = 20, TabIndex = 0, TabIndexInc = 5;
            foreach (String row in TablaCampos)
            {
                CLS_Template_Fields field = new CLS_Template_Fields();
                // None of the fixed rows contains an embedded comma, so each splits into exactly
                // twelve cells.
                String[] cells = row.Split(new char[] { ',' });
                Y = (Y + Yinc);
                TabIndex = (TabIndex + TabIndexInc);
                field.Coord_X = 5;
                field.Coord_Y = Y;
                field.TabIndex = TabIndex;
                field.Hide = cells[4] == "Si" ? true : false;
                field.isMandatory = cells[5] == "Si" ? true : false;
                field.FieldName = cells[0];
                field.Description = cells[1];
                switch (cells[2])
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
                if (cells[3] != "0")
                    field.Length = Convert.ToInt32(cells[3]);
                if (cells[6] != "0")
                    field.BaseField = Convert.ToInt32(cells[6]);
                field.MultiLine = cells[7] == "Si" ? true : false;
                field.IsEmail = cells[9] == "Si" ? true : false;
                // Example: FechaIni with length 100 gets width 112, Persona with 500 gets 500, and
                // Motivo with 8000 gets 500.
                field.Width = Convert.ToInt32(cells[3]) > 112 ? Convert.ToInt32(cells[3]) > 500 ? 500 : Convert.ToInt32(cells[3]) : 112;

                field.Read_Only = cells[8] == "Si" ? true : false;
                field.DefaultValue = cells[10];
                // All fixed rows use section E, so each field gets SectionType 'E' and
                // ActualizaChecka true.
                if (cells[11] == "E")
                {
                    field.SectionType = 'E';
                    field.ActualizaChecka = true;
                }
                else if (cells[11] == "D")
                {
                    field.SectionType = 'D';
                    field.ActualizaChecka = true;
                }

                // The collection keeps the order of the list above.
                Fields.Add(field);
            }

            return Fields;
        }
        /// <summary>
        /// CHK picks the fixed field list; otherwise the fields and version come from the
        /// downloaded LN69 template, so that file must exist.
        /// </summary>
        public CLS_BookStructure GetBookStructure69(String AssemblyName, String OriginalConnection = "")
        {
            // The same text is set on BookInfo.Description and passed to the structure
            // constructor.
            String Description = "Tabla para almacenar RFC del Articulo 69 que se descargaran del servidor de LORVAVEX.";
            CLS_BookInfo BookInfo = new CLS_BookInfo();
            // The book's folio counters both start at 1.
            BookInfo.ActualFolio = 1;
            BookInfo.InitialFolio = 1;
            // LastUser comes from gUsuario.Login at the moment the structure is built.
            BookInfo.LastUser = gUsuario.Login;
            BookInfo.Name = BookNameLN69;
            BookInfo.Description = "Tabla para almacenar RFC del Articulo 69 que se descargaran del servidor de LORVAVEX.";
            // The header table name equals the book name, LN69, which is also the table that the
            // import fills and AlterTableDinamic adjusts.
            BookInfo.HeaderTableName = BookNameLN69;
            BookInfo.Status = CLS_BookInfo.eStatus.Active;

            CLS_Template Template = new CLS_Template();
            Template.Description = BookNameLN69;

            // With the default empty OriginalConnection, the dynamic builder keeps it empty when
            // it creates its configuration object.
            Template.Fields = CHK ? GetFieldCollectionStructure69() : GetFieldCollectionStructure69Dinamic(OriginalConnection);
            // Read after the field list is built because the dynamic builder may overwrite
            // TemplateVersion69 from the template.
            Template.Version = TemplateVersion69;

            // Combines the caller's assembly name, the book info, the description and the template
            // into the returned structure.
            return new CLS_BookStructure(AssemblyName, BookInfo, Description, Template);
        }
        /// <summary>
        /// Same as the LN69 builder but reads LN69B_Local.xml and may overwrite TemplateVersion69B.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure69BDinamic(String OriginalConnection)
        {

            // Same replacement rule as the LN69 builder: a non-empty value becomes this object's
            // ConnectionString, and an empty one passes through.
            if (!String.IsNullOrEmpty(OriginalConnection))
                OriginalConnection = ConnectionString;
            CLS_Template_Field_Collection Fields = new CLS_Template_Field_Collection();
            List<string> TablaCampos = new List<string>();

            CLS_ConfiguracionLNBAL General = new CLS_ConfiguracionLNBAL() { ConnectionString = OriginalConnection };
            CLS_ConfiguracionLNInfo GeneralInfo = General.GetGeneralConfigInfo();

            DataSet dsTemplate = new DataSet();
            // ReadXml throws if LN69B_Local.xml is absent, for example when the service returned
            // an empty LN69B template.
            dsTemplate.ReadXml(GeneralInfo.DirDescargaXML + "\\LN69B_Local.xml");
            if (dsTemplate != null && dsTemplate.Tables.Contains("Field") && dsTemplate.Tables["Field"].Rows.Count > 0)
            {
                if (dsTemplate != null && dsTemplate.Tables.Contains("Layout") && dsTemplate.Tables["Layout"].Rows.Count > 0)
                {
                    // This writes TemplateVersion69B, which GetBookStructure69B reads after this
                    // call returns.
                    TemplateVersion69B = dsTemplate.Tables["Layout"].Rows[0]["Version"].ToString();
                }

                foreach (DataRow item in dsTemplate.Tables["Field"].Rows)
                {
                    // Same excluded column names, also compared in upper case.
                    if (item["FieldName"].ToString().ToUpper() != "CVE_ENC" && item["FieldName"].ToString().ToUpper() != "CVE_BLOQ" && item["FieldName"].ToString().ToUpper() != "FHA_ALTA" && item["FieldName"].ToString().ToUpper() != "NUM_DOC" && item["FieldName"].ToString().ToUpper() != "FHA_CAMBIO" && item["FieldName"].ToString().ToUpper() != "USUARIO" && item["FieldName"].ToString().ToUpper() != "ULTIMOUSR" && item["FieldName"].ToString().ToUpper() != "ACTUALIZADO" && item["FieldName"].ToString().ToUpper() != "NUMDOCPADRE" && item["FieldName"].ToString().ToUpper() != "BLQPADRE" && item["FieldName"].ToString().ToUpper() != "CONT_ENC")
                    {
                        // TEXTO rows keep their template size, with MAX in any case becoming 5000.
                        // Fecha and Numero rows get 0, and BIT rows become SINO with default "0".
                        if (item["FieldType"].ToString().ToUpper() == "TEXTO")
                            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", item["FieldName"].ToString(), item["FieldName"].ToString(), "Texto", item["FieldSize"].ToString().ToUpper() == "MAX" ? "5000" : item["FieldSize"].ToString(), "No", "No", "0", "No", "No", "No", "", "E"));
                        if (item["FieldType"].ToString().ToUpper() == "FECHA")
                            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", item["FieldName"].ToString(), item["FieldName"].ToString(), "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"));
                        if (item["FieldType"].ToString().ToUpper() == "BIT")
                            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", item["FieldName"].ToString(), item["FieldName"].ToString(), "SINO", "0", "No", "No", "0", "No", "No", "No", "0", "E"));
                        if (item["FieldType"].ToString().ToUpper() == "NUMERO")
                            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", item["FieldName"].ToString(), item["FieldName"].ToString(), "Numero", "0", "No", "No", "0", "No", "No", "No", "", "E"));
                    }
                }
            }

            // Same layout as the LN69 builder: the first field at Y 25 and tab index 5, each
            // following one 20 pixels and 5 tab stops further.
            int Y = 5, Yinc = 20, TabIndex = 0, TabIndexInc = 5;
            foreach (String row in TablaCampos)
            {
                CLS_Template_Fields field = new CLS_Template_Fields();
                // The row is split on commas, so a template field name containing a comma would
                // shift every later cell.
                String[] cells = row.Split(new char[] { ',' });
                Y = (Y + Yinc);
                TabIndex = (TabIndex + TabIndexInc);
                field.Coord_X = 5;
                field.Coord_Y = Y;
                field.TabIndex = TabIndex;
                field.Hide = cells[4] == "Si" ? true : false;
                field.isMandatory = cells[5] == "Si" ? true : false;
                field.FieldName = cells[0];
                field.Description = cells[1];
                switch (cells[2])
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
                // Fecha, SINO and Numero rows carry "0", so only TEXTO fields set Length here.
                if (cells[3] != "0")
                    field.Length = Convert.ToInt32(cells[3]);
                if (cells[6] != "0")
                    field.BaseField = Convert.ToInt32(cells[6]);
                field.MultiLine = cells[7] == "Si" ? true : false;
                field.IsEmail = cells[9] == "Si" ? true : false;
                // Example: a template size of 25 gives width 112, and MAX, turned into 5000, gives
                // 500.
                field.Width = Convert.ToInt32(cells[3]) > 112 ? Convert.ToInt32(cells[3]) > 500 ? 500 : Convert.ToInt32(cells[3]) : 112;
                field.Read_Only = cells[8] == "Si" ? true : false;
                field.DefaultValue = cells[10];
                // Every row this builder creates uses section E.
                if (cells[11] == "E")
                {
                    field.SectionType = 'E';
                    field.ActualizaChecka = true;
                }
                else if (cells[11] == "D")
                {
                    field.SectionType = 'D';
                    field.ActualizaChecka = true;
                }

                // Fields keep the row order of the template's Field table.
                Fields.Add(field);
            }
            return Fields;
        }
        /// <summary>
        /// Fixed LN69B field list used when CHK is set.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure69B()
        {
            // These rows follow the same twelve-cell format and pass through the same layout loop
            // as the dynamic LN69B builder.
            CLS_Template_Field_Collection Fields = new CLS_Template_Field_Collection();
            List<string> TablaCampos = new List<string>();
            // RFC length 25 gives width 112, and Nombre length 8000 gives width 500.
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "RFC", "RFC", "Texto", "25", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Nombre", "Nombre", "Texto", "8000", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Tipo", "Tipo", "Texto", "100", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Infosatpresunto", "Infosatpresunto", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Infodofpresunto", "Infodofpresunto", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Infodesvirtuaron", "Infodesvirtuaron", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Infodefinitivo", "Infodefinitivo", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "fhasatpresunto", "fhasatpresunto", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "fhadofpresunto", "fhadofpresunto", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "fhasatdesvirtuaron", "fhasatdesvirtuaron", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "fhadofdesvirtuaron", "fhadofdesvirtuaron", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "fhasatdefinitivos", "fhasatdefinitivos", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "fhadofdefinitivos", "fhadofdefinitivos", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Infosentenciafavorable", "Infosentenciafavorable", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "fhasatsentenciafavorable", "fhasatsentenciafavorable", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Infosentenciafavorable2", "Infosentenciafavorable2", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "fhadofsentenciafavorable", "fhadofsentenciafavorable", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            // Warning is a SINO field with an empty default, unlike Descargado and Eliminado
            // below.
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Warning", "Warning", "SINO", "0", "No", "No", "0", "No", "No", "No", "", "E"));
            // ValorOriginal is a text field with default value "0", the only Texto row here with a
            // non-empty default.
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "ValorOriginal", "ValorOriginal", "Texto", "8000", "No", "No", "0", "No", "No", "No", "0", "E"));
            // The single date row of this list, with length 0 and width 112.
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FechaSATPresuntoCorregida", "FechaSATPresuntoCorregida", "Fecha", "0", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FHA_CAMBIO_SAT", "FHA_CAMBIO_SAT", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "FHA_CAMBIO_DOC", "FHA_CAMBIO_DOC", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Descargado", "Descargado", "SINO", "0", "No", "No", "0", "No", "No", "No", "0", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "Eliminado", "Eliminado", "SINO", "0", "No", "No", "0", "No", "No", "No", "0", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "InfodesvirtuaronDOF", "InfodesvirtuaronDOF", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            TablaCampos.Add(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", "InfodefinitivoDOF", "InfodefinitivoDOF", "Texto", "500", "No", "No", "0", "No", "No", "No", "", "E"));
            // Twenty-six rows: the first at Y 25 and tab index 5, and the last at Y 525 and tab
            // index 130.
            int Y = 5, Yinc = 20, TabIndex = 0, TabIndexInc = 5;
            foreach (String row in TablaCampos)
            {
                CLS_Template_Fields field = new CLS_Template_Fields();
                String[] cells = row.Split(new char[] { ',' });
                Y = (Y + Yinc);
                TabIndex = (TabIndex + TabIndexInc);
                field.Coord_X = 5;
                field.Coord_Y = Y;
                field.TabIndex = TabIndex;
                field.Hide = cells[4] == "Si" ? true : false;
                field.isMandatory = cells[5] == "Si" ? true : false;
                field.FieldName = cells[0];
                field.Description = cells[1];
                switch (cells[2])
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
                if (cells[3] != "0")
                    field.Length = Convert.ToInt32(cells[3]);
                if (cells[6] != "0")
                    field.BaseField = Convert.ToInt32(cells[6]);
                field.MultiLine = cells[7] == "Si" ? true : false;
                field.IsEmail = cells[9] == "Si" ? true : false;
                // Every 500-length column here gets width 500, and the 100-length Tipo gets the
                // 112 minimum.
                field.Width = Convert.ToInt32(cells[3]) > 112 ? Convert.ToInt32(cells[3]) > 500 ? 500 : Convert.ToInt32(cells[3]) : 112;
                field.Read_Only = cells[8] == "Si" ? true : false;
                field.DefaultValue = cells[10];
                if (cells[11] == "E")
                {
                    field.SectionType = 'E';
                    field.ActualizaChecka = true;
                }
                else if (cells[11] == "D")
                {
                    field.SectionType = 'D';
                    field.ActualizaChecka = true;
                }
                // The collection keeps the order of the list above.
                Fields.Add(field);
            }
            return Fields;
        }
        /// <summary>
        /// CHK picks the fixed field list; otherwise fields and version come from the downloaded
        /// LN69B template.
        /// </summary>
        public CLS_BookStructure GetBookStructure69B(String AssemblyName, String OriginalConnection = "")
        {
            // The same text goes into BookInfo.Description and the structure constructor.
            String Description = "Tabla para almacenar RFC del Articulo 69B que se descargaran del servidor de LORVAVEX.";
            CLS_BookInfo BookInfo = new CLS_BookInfo();
            // Folio counters start at 1, as in the LN69 book.
            BookInfo.ActualFolio = 1;
            BookInfo.InitialFolio = 1;
            // LastUser is read from gUsuario.Login when this method runs.
            BookInfo.LastUser = gUsuario.Login;
            BookInfo.Name = BookNameLN69B;
            BookInfo.Description = "Tabla para almacenar RFC del Articulo 69B que se descargaran del servidor de LORVAVEX.";
            // The header table is LN69B, the table that the import fills for file names containing
            // B.
            BookInfo.HeaderTableName = BookNameLN69B;
            BookInfo.Status = CLS_BookInfo.eStatus.Active;

            CLS_Template Template = new CLS_Template();
            Template.Description = BookNameLN69B;

            // With CHK false and the default empty OriginalConnection, the dynamic builder keeps
            // the empty value when it creates its configuration object.
            Template.Fields = CHK ? GetFieldCollectionStructure69B() : GetFieldCollectionStructure69BDinamic(OriginalConnection);
            // Read after the field list so a version taken from the template is the one used.
            Template.Version = TemplateVersion69B;

            // Combines the assembly name, book info, description and LN69B template into the
            // returned structure.
            return new CLS_BookStructure(AssemblyName, BookInfo, Description, Template);
        }
    }
}
