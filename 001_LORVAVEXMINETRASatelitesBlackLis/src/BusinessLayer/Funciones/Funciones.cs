/*
 * Groups unrelated helpers for a module: it registers a book structure, turns loose date strings
 * into dates, checks whether a SQL object exists, loads project settings and builds an ebook
 * connection string, writes DataTables and DataSets to .xlsx with ClosedXML, zips files with
 * DotNetZip, writes button icons to a temp folder and opens stored documents. Most methods are
 * stateless and build their own helpers; the only shared state is the DAL field used by the
 * stored-procedure lookups. NewConnectionString depends on ProjectPrincipal, and
 * ExportExcelDetails depends on ToCombinedatatable. On failure some methods rethrow with a
 * method-name prefix, while others return null, false or a 1900-01-01 date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using NASAPROCNASABL = LORVAVEX.PROCNASA.BusinessLayer;
using System.Data.OleDb;
using System.IO;
using row = System.Data.DataRow;
using System.Data;
using System.Globalization;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.PROCNASA.BusinessLayer;
using Procnasafun = LORVAVEX.PROCNASA.Funciones;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones;
using System.Drawing;
using System.Diagnostics;
using System.Data.SqlClient;
using ClosedXML.Excel;
using Ionic.Zip;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
using DevExpress.Images;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Digitalizador;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Digitalizador;
using MinetraLicenseService = LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones
{
    /// <summary>
    /// Holds no per-call state, so each method can be called on a fresh instance, as
    /// NewConnectionString does.
    /// </summary>
    public class Funciones
    {
        /// <summary>
        /// Shared by GetProcedures and GetProcedurebyName; no other member reads it.
        /// </summary>
        private CLS_FuncionesDAL FuncionesDAL = new CLS_FuncionesDAL();

        /// <summary>
        /// Merges the caller's book definition with the stored one, registers its parameters
        /// through VerifyBookStruct and caches the result in memory under AssemblyName. It returns
        /// 0 on every path that does not throw.
        /// </summary>
        public int VerificarCamposLN(CLS_BookStructure AssemblyBookStruct, string AssemblyName,string ConnectionStringNew)
        {
            CLS_Book BooksBAL = new CLS_Book() { ConnectionString = ConnectionStringNew };
            CLS_BookInfo book_ = BooksBAL.GetBook(AssemblyBookStruct.Book.Name);

            // Must run before the stored book replaces AssemblyBookStruct.Book, so that
            // MandatoryParameters and MandatoryProcess keep the caller's values even when the
            // database version is used.
            CLS_BookInfo usedBook = (CLS_BookInfo)CLS_Reflection.CopyPropertyValues(AssemblyBookStruct.Book);//Copiar el comportamiento de las propiedades personalizadas

            // When a book with that name already exists, the stored definition is kept and only
            // the module flags and custom properties below are overwritten on it.
            if (book_ != null)
                AssemblyBookStruct.Book = book_;

            //Verificar si los parámetros de el libro especificado se encuentran ya registrados
            bool IsValid = false;

            //Establecer los valores generales por lo estándar
            AssemblyBookStruct.Book.IsForModule = true;
            AssemblyBookStruct.Template.TemplateType = CLS_TemplateInfo.eType.Nativo;
            AssemblyBookStruct.Book.ModuleName = AssemblyName;

            //Propiedades personalizadas generadas para modulos y librerias
            AssemblyBookStruct.Book.MandatoryParameters = usedBook.MandatoryParameters;
            AssemblyBookStruct.Book.MandatoryProcess = usedBook.MandatoryProcess;

            //Verificar parámetros y crearlos si no existen
            int BookId = BooksBAL.VerifyBookStruct(AssemblyBookStruct.Book, AssemblyBookStruct.Template, ref IsValid);

                //Guardar de forma autmática la estructura en memoria
                CLS_AppExtAssemblyBookConfig.RegisterBookStruct(AssemblyName, BookId, AssemblyBookStruct);

            return 0;
        }

        /// <summary>
        /// _Path and _FileName are joined with plain concatenation, so _Path must already end with
        /// a directory separator.
        /// </summary>
        public void SaveXML(string _FileName, string _Path, string _strXML)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(_strXML);
                // Set after LoadXml, so whitespace nodes dropped while loading stay dropped; with
                // the flag true, Save writes the tree without adding indentation.
                doc.PreserveWhitespace = true;
                doc.Save(_Path + _FileName);

            }
            catch (Exception ex)
            {
                throw new Exception("SaveXML: " + ex.Message);
            }
        }

        /// <summary>
        /// Pulls day, month and year out of the first space-separated token that contains '/' or
        /// '-'. Any parse failure, including a missing year, yields 1900-01-01 instead of throwing.
        /// </summary>
        public DateTime FormatDateStandar(string Fecha)
        {
            try
            {
                // Time parts such as "10:00" contain neither separator, so "15/03/2021 10:00"
                // selects "15/03/2021".
                string[] NewFecha1 = Fecha.Split(' ');
                string NewFecha2 = string.Empty;
                foreach (string NewFecha in NewFecha1)
                {
                    if (NewFecha.Contains("/") || NewFecha.Contains("-"))
                    {
                        NewFecha2 = NewFecha;
                        break;
                    }
                }
                string[] FechaA = null;
                FechaA = NewFecha2.Split('/', '-');
                int dias = 0, mes = 0, año = 0, conteo = 0;

                // Reached when no token had a separator: NewFecha2 is empty, so splitting gives
                // one empty element and the whole input is read as a year; "2021" becomes
                // 2021-01-01. A non-numeric input throws and lands in the catch.
                if ((FechaA[0].ToString() == "" || FechaA[0].ToString() == " ") && FechaA.Length == 1)
                {
                    if (Convert.ToInt32(Fecha) > 1900)
                        año = Convert.ToInt32(Fecha);
                }
                else
                {
                    foreach (string objFecha in FechaA)
                    {
                        // Only the first four tokens are looked at.
                        if (conteo > 3)
                        {
                            break;
                        }
                        // The first value from 1 to 31 is taken as the day. For "15/03/2021" this
                        // gives day 15, month 3 and year 2021.
                        if (dias == 0 && Convert.ToInt32(objFecha) <= 31 && Convert.ToInt32(objFecha) > 0)
                        {
                            dias = Convert.ToInt32(objFecha);
                        }

                        else if (mes == 0 && Convert.ToInt32(objFecha) <= 12 && dias != 0 && conteo <= 3)
                        {
                            mes = Convert.ToInt32(objFecha);
                        }

                        else if (dias != 0 && mes == 0 && Convert.ToInt32(objFecha) > 12 && Convert.ToInt32(objFecha) <= 31 && conteo <= 3)
                        {
                            mes = dias;
                            dias = Convert.ToInt32(objFecha);
                        }

                        else if (dias != 0 && mes != 0 && Convert.ToInt32(objFecha) >= 1900 && conteo <= 3)
                        {
                            año = Convert.ToInt32(objFecha);
                        }
                        conteo = conteo + 1;
                    }
                }
                // A missing day or month defaults to 1, but a missing year is not defaulted.
                if (dias == 0)
                    dias = 1;
                if (mes == 0)
                    mes = 1;


                DateTime dt = new DateTime(año, mes, dias);
                return dt;
            }
            catch
            {
                return new DateTime(1900, 1, 1);

            }
        }
        
        /// <summary>
        /// Returns a date string padded to two digits in the order the current application date
        /// format expects, with a trailing space. It returns "01/01/1900" when parsing fails.
        /// </summary>
        public string FormatDateStandar2(string iDate)
        {
            try
            {
                string DateResult = string.Empty;
                string FormatDateMinetra = CLS_DateTime.GetCurrentDateFormatsCustom();
                // Any format other than exactly "dd/MM/yyyy" is handled as US style: the input is
                // parsed month-first and written as MM/dd/yyyy. For example "3/5/2021" becomes
                // "03/05/2021 ".
                if (FormatDateMinetra != "dd/MM/yyyy")
                {
                    CultureInfo culture = new CultureInfo("en-US");

                    try
                    {
                        DateTime date = DateTime.Parse( iDate, culture);//convierte formato USA
                        // Placeholder {1} is the month and {0} the day, so the output is
                        // month-first even though the day is passed first.
                        DateResult = string.Format("{1}/{0}/{2} ", (date.Day < 10 ? "0" + date.Day : date.Day.ToString()), (date.Month < 10 ? "0" + date.Month : date.Month.ToString()), date.Year.ToString());
                        return DateResult;
                    }
                    catch (Exception E)
                    {
                         return "01/01/1900";
                    }
                }
                else
                {
                    //EL NUMERO 1 Y 0 CON LA TILDE DE MEXICO ES INDISPENSABLE PARA QUE PUEDA CONSIDERE DATETIME  
                    CultureInfo Culturee = new CultureInfo("es-MX");

                    // Only the "a.m." forms are rewritten to "AM" before parsing with es-MX rules.
                    iDate = iDate.Replace("a.m.", "AM");
                    iDate = iDate.Replace("a. m.", "AM");

                    DateTime DateProveedoress = DateTime.Parse(iDate, Culturee); //Convert la fecha de texto a datetime Datetime.now debe ser fecha local

                    // Day-first output, for example "05/03/2021 " for 5 March 2021.
                    DateResult = string.Format("{0}/{1}/{2} ", (DateProveedoress.Day < 10 ? "0" + DateProveedoress.Day : DateProveedoress.Day.ToString()), (DateProveedoress.Month < 10 ? "0" + DateProveedoress.Month : DateProveedoress.Month.ToString()), DateProveedoress.Year.ToString());

                    return DateResult;
                }
            }
            catch (Exception e)
            {
                return "01/01/1900";
            }
        }


        /// <summary>
        /// Returns true when any row in sysobjects has this exact name, whatever the object's type.
        /// A null name is searched as an empty string.
        /// </summary>
        public bool VerifyIfStoredExists(string StoredName, string ConnectionString)
        {
            try
            {
                StringBuilder SqlQuery = new StringBuilder();

                // Single quotes in the name are doubled so they stay inside the SQL string
                // literal.
                SqlQuery.AppendLine("IF EXISTS (SELECT * FROM sysobjects WHERE name='" + (StoredName ?? string.Empty).Replace("'", "''") + "') BEGIN");
                SqlQuery.AppendLine("SELECT 1");
                SqlQuery.AppendLine("END");
                SqlQuery.AppendLine("ELSE BEGIN");
                SqlQuery.AppendLine("SELECT 0");
                SqlQuery.AppendLine("END");

                // The batch always returns a single 1 or 0, which Convert.ToBoolean maps to true
                // or false.
                return Convert.ToBoolean(SqlHelper.ExecuteScalar(SqlQuery.ToString(),
                    ConnectionString));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }




        /// <summary>
        /// Reads the projects from the locally serialized project list and returns null, never an
        /// empty list, when none are found or reading fails.
        /// </summary>
        public List<CLS_ProjectInfo> ProjectsCatalog()
        {
            try
            {
                List<CLS_ProjectInfo> objProjectInfo = new List<CLS_ProjectInfo>();
                CLS_Project objProject = new CLS_Project();

                //Cargar projectos desde archivo XML (última carga de proyectos)
                objProjectInfo = objProject.DeserializeProjects();

                if (objProjectInfo != null && objProjectInfo.Count > 0)
                {
                    return objProjectInfo;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Looks for the project locally first and only calls the license web service when that
        /// lookup returns null. Any failure, including in the service call, returns null.
        /// </summary>
        public CLS_ProjectInfo ProjectPrincipal(int idProject)
        {
            try
            {
                CLS_Project objProject = new CLS_Project();
                //Verificar si el proyecto local ya existe
                CLS_ProjectInfo objProjectInfo = objProject.GetProjectFromSys(idProject);

                //Obtener los datos de la configuración del servidor de licencias
                if (objProjectInfo == null)
                {
                    using (MinetraLicenseService.Service service = new MinetraLicenseService.Service())
                    {
                        service.AuthSoapHdValue = new MinetraLicenseService.AuthSoapHd();
                        // The service header receives the encrypted form of these values, not the
                        // plain text.
                        service.AuthSoapHdValue.UserName = CLS_Encryption.Encrypt("LICENSE_SERVICE_USER");
                        service.AuthSoapHdValue.Password = CLS_Encryption.Encrypt("LICENSE_SERVICE_PASSWORD");
                        MinetraLicenseService.CLS_ProjectInfo objWSInfo = service.GetProject(idProject);


                        //Vaciar información de WS a modelo local
                        objProjectInfo = new CLS_ProjectInfo();

                        objProjectInfo = new CLS_ProjectInfo();
                        objProjectInfo.EstuderDatabase = objWSInfo.EstuderDatabsase;
                        objProjectInfo.EstuderServer = objWSInfo.EstuderServer;
                        objProjectInfo.EstuderPassword = objWSInfo.EstuderPassword;
                        objProjectInfo.EstuderUser = objWSInfo.EstuderUser;
                        objProjectInfo.PasswordDatabase = objWSInfo.PasswordDatabase;
                        objProjectInfo.PasswordServer = objWSInfo.PasswordServer;
                        objProjectInfo.PasswordPassword = objWSInfo.PasswordPassword;
                        objProjectInfo.PasswordUser = objWSInfo.PasswordUser;
                        objProjectInfo.EbookDatabase = objWSInfo.EbookDatabase;
                        objProjectInfo.EbookServer = objWSInfo.EbookServer;
                        objProjectInfo.EbookUser = objWSInfo.EbookUser;
                        objProjectInfo.EbookPassword = objWSInfo.EbookPassword;
                        objProjectInfo.ConfigurationName = objWSInfo.ConfigurationName;
                        // Projects built from the service have no serial: IdSerial is 0 and
                        // LicenseSerial is empty.
                        objProjectInfo.IdSerial = 0;
                        objProjectInfo.Id = objWSInfo.Id;
                        objProjectInfo.LicenseObjectId = objWSInfo.LicenseObjectId;
                        objProjectInfo.LicenseSerial = string.Empty;

                    }
                }


                return objProjectInfo;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Builds the ebook database connection string from ProjectPrincipal's result. There is no
        /// catch, so if the project cannot be found, the null result raises an exception to the
        /// caller.
        /// </summary>
        public string NewConnectionString(int IdProject)
        {
            string connection = "";
            CLS_Project objProject = new CLS_Project();
            Funciones fun = new Funciones();
            CLS_ProjectInfo objProjectInfo = fun.ProjectPrincipal(IdProject);
            //Crear connection string
            CLS_DatabaseConnectionInfo ebookDatabaseConnectionInfo = new CLS_DatabaseConnectionInfo();
            ebookDatabaseConnectionInfo.Server = objProjectInfo.EbookServer;
            ebookDatabaseConnectionInfo.Database = objProjectInfo.EbookDatabase;
            ebookDatabaseConnectionInfo.UserName = objProjectInfo.EbookUser;
            ebookDatabaseConnectionInfo.Password = objProjectInfo.EbookPassword;
            CLS_DatabaseConnection objCLS_DatabaseConnection = new CLS_DatabaseConnection();
            connection = objCLS_DatabaseConnection.GetConnectionString(ebookDatabaseConnectionInfo);

            return connection;
        }

        /// <summary>
        /// The table is not copied, so the caller's DataTable is renamed to "Result", which
        /// ClosedXML then uses as the worksheet name.
        /// </summary>
        public void ExportExcelXLSX(DataTable dt,string FileName)
        {
            try
            {
                var workbook = new XLWorkbook();
                DataTable DtSummary = dt;
                DtSummary.TableName = "Result";
                workbook.Worksheets.Add(DtSummary);
                workbook.SaveAs(FileName);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns a two-column Id/Name table for binding. When projects exist, the first row is Id
        /// 0 with the name "N/A", followed by one row per project. A null or empty list gives the
        /// columns with no rows.
        /// </summary>
        public DataTable ProjectsToDataTable(List<CLS_ProjectInfo> Projects)
        {
            DataTable dt = new DataTable("Proyectos disponibles");

            dt.Columns.Add(new DataColumn() { ColumnName = "Id", DataType = typeof(int) });
            dt.Columns.Add(new DataColumn() { ColumnName = "Name", DataType = typeof(string) });

            if (Projects != null && Projects.Count > 0)
            {
                DataRow _DataRow = dt.NewRow();
                _DataRow["Id"] = 0;
                _DataRow["Name"] = "N/A";
                dt.Rows.Add(_DataRow);
                foreach (CLS_ProjectInfo _CLS_ProjectInfo in Projects)
                {
                    _DataRow = dt.NewRow();
                    _DataRow["Id"] = _CLS_ProjectInfo.Id;
                    _DataRow["Name"] = _CLS_ProjectInfo.ConfigurationName;
                    dt.Rows.Add(_DataRow);
                }
            }
            return dt;
        }

        /// <summary>
        /// Writes one worksheet per table, named after its TableName. It returns false without
        /// writing anything when the DataSet, Path or FileName is missing or FileName is blank.
        /// </summary>
        public bool ExportarExcel(DataSet dsXls, string Path, string FileName)
        {
            try
            {
                if (dsXls != null && Path != null && FileName != null && FileName.Trim() != "")
                {
                    var workbook = new XLWorkbook();
                    foreach (DataTable dt in dsXls.Tables)
                    {
                        var worksheet = workbook.Worksheets.Add(dt.TableName);


                        var rngHeaders = worksheet.Worksheet.Range(1, 1, 1, dt.Columns.Count);


                        //Headers
                        worksheet.Worksheet.Cell(1, 1).InsertTable(dt);
                        //Asjustar las columnas al contenido del datatable
                        worksheet.Worksheet.Columns().AdjustToContents();
                    }





                    // ".xlsx" is appended here, so FileName is passed without an extension.
                    string V_dir_Path = Procnasafun.mod_path_(Path) + FileName + ".xlsx";
                    workbook.SaveAs(V_dir_Path);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ExportarExcel: " + ex.Message);
            }
        }

        /// <summary>
        /// Saves the image chosen by btnIcon into a CXCTmp folder under the startup path and
        /// returns the full file name. A name not listed in the switch leaves Btn null, so Save
        /// throws and the error is rethrown.
        /// </summary>
        public string GetResourceIcon_Path(string btnIcon)
        {
            try
            {
                string PathTemp = Path.Combine(Application.StartupPath, "CXCTmp");
                // The timestamp has second resolution, so two calls for the same icon within one
                // second write to the same file.
                string NewFileName = btnIcon + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".PNG";
                string NewFullName = Path.Combine(PathTemp, NewFileName);

                if (Directory.Exists(PathTemp) == false)
                    Directory.CreateDirectory(PathTemp);

                Bitmap Btn = null;

                switch (btnIcon)
                {
                    case "BtnVerXML_New":
                        Btn = Resources.ExportXML;
                        break;
                    case "BtnDescXML_New":
                        Btn = ImageResourceCache.Default.GetImage("images/export/exporttoxml_32x32.png") as Bitmap;
                        break;
                    case "BtnVerPDF_New":
                        Btn = Resources.icons8_pdf_2_48; //este ico no tiene su version en 32 pq fue generado a mano en windows 10 no tiene todos los tamaños
                        break;
                    case "BtnDescPDF_New":
                        Btn = ImageResourceCache.Default.GetImage("images/export/exporttopdf_32x32.png") as Bitmap;
                        break;
                    case "BtnPagosLN_New":
                        Btn = ImageResourceCache.Default.GetImage("grayscaleimages/miscellaneous/currency_32x32.png") as Bitmap;
                        break;
                    case "BtnVer69":
                        Btn = Resources.RFCX32_2;
                        break;
                }

                Btn.Save(NewFullName);


                return NewFullName;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds one worksheet per table in DsProveedores. Each table is left-joined to the
        /// DsFacturas table with the same name on RFC = RFC_LN, then narrowed to rows whose MODULO
        /// matches the upper-cased Modulo. The joined table must end up with a MODULO column,
        /// because that column is removed before writing.
        /// </summary>
        public bool ExportExcelDetails(DataSet DsProveedores, DataSet DsFacturas, string Path, string FileName,string Modulo) 
        {
            try
            {
                if (DsProveedores != null && DsFacturas != null && Path != null && FileName != null && FileName.Trim() != "")
                {

                    var workbook = new XLWorkbook();
                    DataTable DataTableResult = new DataTable();
                    DataTable dt1 = new DataTable();
                    dt1 = DsProveedores.Tables[0].Clone();
                    DataTable CombineTable = new DataTable();
                    string DateResult = String.Empty;
                    foreach (DataTable dt in DsProveedores.Tables)
                    {

                        string NameSheet = dt.TableName;
                        var worksheet = workbook.Worksheets.Add(NameSheet);
                        // ToCombinedatatable also removes from the DsFacturas table every column
                        // whose name also appears in the supplier table, so DsFacturas is changed
                        // by this call.
                        CombineTable = ToCombinedatatable(dt, "RFC", DsFacturas.Tables[NameSheet], "RFC_LN");

                        //Verificar RFC exista en DsProveedores VS la tabla de facturas
                        int RowsMod = 0;
                        if (CombineTable.Rows.Count > 0)
                        {
                            DataRow[] RowDetail = CombineTable.Select("MODULO='" + Modulo.ToUpper() + "'");
                            RowsMod = RowDetail.Length;

                            // If no row matches the module, the whole joined table is written
                            // instead of an empty sheet.
                            if (RowsMod > 0)
                            {
                                DataTableResult = RowDetail.CopyToDataTable();
                                DataTableResult.Columns.Remove("MODULO");
                            }
                            else
                            {

                                DataTableResult = CombineTable.Copy();
                                DataTableResult.Columns.Remove("MODULO");
                            }
                        }
                        else
                        {
                            DataTableResult = CombineTable.Copy();
                            DataTableResult.Columns.Remove("MODULO");
                        }

                        //Headers
                        if (RowsMod > 0)
                        {
                            worksheet.Worksheet.Cell(1, 1).InsertTable(DataTableResult);
                        }
                        else
                        {
                            worksheet.Worksheet.Cell(1, 1).InsertTable(DataTableResult);
                        }


                        // InsertTable has already copied the values into cells, so clearing the
                        // table does not affect the sheet.
                        DataTableResult.Clear();

                        dt1.Clear();



                        //Asjustar las columnas al contenido del datatable
                        worksheet.Worksheet.Columns().AdjustToContents();

                        //Limpiar el datatable para la siguiente iteración
                        DataTableResult = CombineTable.Clone();

                    }

                    string V_dir_Path = Procnasafun.mod_path_(Path) + FileName + ".xlsx";
                    workbook.SaveAs(V_dir_Path);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ExportExcelDetails: " + ex.Message);
            }
        }

        /// <summary>
        /// Archives the whole Path directory, not only FullName, into a zip named after FullName
        /// with ".xlsx" changed to ".zip", and saves it into that same directory. If FullName is
        /// rooted, Path.Combine returns it unchanged and Path is ignored for the zip location.
        /// </summary>
        public string ComprimirXLSX(string FullName,string Path)
        {
            try
            {
                // Only the all-upper and all-lower forms of the extension are replaced.
                string NewFullName = System.IO.Path.Combine(Path, FullName.Replace(".XLSX", ".zip").Replace(".xlsx", ".zip"));

           
                using ( ZipFile zip = new ZipFile())
                {
                    zip.AddDirectory(Path);
                    zip.Save(NewFullName);

                }

                return NewFullName;
            }
            catch (Exception ex)
            {
                throw new Exception("ExportExcelDetails: " + ex.Message);
            }
        }
        /// <summary>
        /// Left-joins TableDetail onto TableHeader: the result has all header columns followed by
        /// the detail columns whose names are not in the header. Each header row appears once for
        /// each matching detail row, or once with empty detail values when there is no match.
        /// </summary>
        public DataTable ToCombinedatatable(DataTable TableHeader, string HeaderField, DataTable TableDetail, string FieldDetail)
        {

            try
            {
                DataTable DtCombine = new DataTable();
                DataTable Dt_Temp = new DataTable();

                DtCombine = TableHeader.Clone();


                // Se realiza una copia de la tabla
                var TemporalColumnas = from dc in TableDetail.Columns.Cast<DataColumn>() select new DataColumn(dc.ColumnName, dc.DataType, dc.Expression, dc.ColumnMapping);

                //La segunda tabla "Detalle" únicamente se agregan las columnas que no esten en la primer tabla "Encabezado"
                var TemporalNuevaColumnaFinal = from dc in TemporalColumnas.AsEnumerable() where !DtCombine.Columns.Contains(dc.ColumnName) select dc;

                //Una vez que se consultó esas columnas que no esten, estas columnas formaran en definitiva lo que se agregar la tabla "Encabezado"
                DtCombine.Columns.AddRange(TemporalNuevaColumnaFinal.ToArray<DataColumn>());

                List<DataColumn> RemovableColumns = new List<DataColumn>();

                // si existe una columna original repetida, se elimina esa columna en la tabla "Detalle"
                foreach (DataColumn col in TableDetail.Columns)
                {
                    if (TableHeader.Columns.Contains(col.ColumnName)) RemovableColumns.Add(col);
                }

                foreach (DataColumn col in RemovableColumns)
                {
                    TableDetail.Columns.Remove(col);
                }

                Dt_Temp = TableDetail.Copy();

                // Keys are compared with object equality, so RFC and RFC_LN must hold the same
                // type; a string never matches an int. For example, header RFC "A" with two detail
                // rows whose RFC_LN is "A" produces two result rows.
                var Final = from Leftrow in TableHeader.AsEnumerable()
                            join temp in TableDetail.AsEnumerable()
                            on Leftrow[HeaderField] equals temp[FieldDetail] into g
                            from Rightrow in g.DefaultIfEmpty()
                            select Leftrow.ItemArray.Concat(Rightrow != null ? Rightrow.ItemArray.Where(r2 => !Leftrow.ItemArray.Equals(r2)).ToArray() : (Dt_Temp.NewRow().ItemArray)).ToArray();

                foreach (object[] values in Final) DtCombine.Rows.Add(values);

                return DtCombine;


            }
            catch (Exception ex)
            {

                throw new Exception("ToCombinedatatable: " + ex.Message);
            }
        }

        /// <summary>
        /// Loads a stored document's metadata and bytes, writes them to a MINETRAFILETEMP folder
        /// under the startup path and opens the file with the process start API. Errors are shown
        /// in a message box and not rethrown; an unknown DocumentoId does nothing.
        /// </summary>
        public void OpenDocumentFile(int DocumentoId)
        {
            Process StartInfo = new Process();
            try
            {

                CLS_Digitalizador_BAL digitalizador_BAL = new CLS_Digitalizador_BAL();
                CLS_Digitalizador_Info info = digitalizador_BAL.GetEntityObject(DocumentoId);

                if (info != null)
                {
                    byte[] fileData;
                    string path = Path.Combine(Application.StartupPath, "MINETRAFILETEMP\\");
                    string fileName = info.FileName;
                    string extension = info.FileType; //el mismo tipo de dato es guardado desde la insecion
                    // The name is the current date as yyyyMMdd, an underscore, FileName and then
                    // FileType appended as-is; for FileName "report" and FileType ".pdf" it is
                    // yyyyMMdd_report.pdf.
                    string filePath = string.Format("{0}{2}_{1}{3}", path, fileName,DateTime.Now.ToString("yyyyMMdd") ,extension);

                    // A copy written earlier the same day is replaced. If that file is still open
                    // elsewhere, the delete throws and the user sees the error message.
                    if (File.Exists(filePath))
                        File.Delete(filePath);

                    //Abrir el formulario de visualizar archivo
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        //Crear carpeta temporal en donde se guardará el archivo temporalmente
                        DirectoryInfo dir = new DirectoryInfo(path);
                        if (!dir.Exists) dir.Create();
                        

                        // If no bytes come back, nothing is written and nothing is opened.
                        fileData = digitalizador_BAL.GetDocumentFileFromDb(info.FileDataId);
                        if (fileData != null)
                        {
                            //Guardar el archivo físicamente
                            CLS_FileAccess.WriteFile(filePath, fileData);

                            ProcessStartInfo _ProcessStartInfo = new ProcessStartInfo(filePath);
                            _ProcessStartInfo.WorkingDirectory = path;
                            StartInfo.StartInfo = _ProcessStartInfo;
                            StartInfo.Start();
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Error en la función OpenFile(): " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            finally
            {
            }
        }
        #region NUEVAS FUNCIONES 23/06/2021

        /// <summary>
        /// Creates a zip next to FullName that holds only that file, stored at the archive root
        /// because the directory name in the archive is empty.
        /// </summary>
        public string ComprimirXLSXFile(string FullName)
        {
            try
            {
                string NewFullName = FullName.Replace(".XLSX", ".zip").Replace(".xlsx", ".zip");


                using (ZipFile zip = new ZipFile())
                {
                    zip.AddFile(FullName,"");
                    zip.Save(NewFullName);

                }

                return NewFullName;
            }
            catch (Exception ex)
            {
                throw new Exception("ExportExcelDetails: " + ex.Message);
            }
        }


        /// <summary>
        /// Single-table form of ExportarExcel: it writes one sheet named "Resultados" and uses
        /// FileName exactly as given, so the caller must include the extension.
        /// </summary>
        public bool ExportarExcel2(DataTable dsXls, string Path, string FileName)
        {
            try
            {
                if (dsXls != null && Path != null && FileName != null && FileName.Trim() != "")
                {
                    var workbook = new XLWorkbook();
                        var worksheet = workbook.Worksheets.Add("Resultados");


                        var rngHeaders = worksheet.Worksheet.Range(1, 1, 1, dsXls.Columns.Count);


                        //Headers
                        worksheet.Worksheet.Cell(1, 1).InsertTable(dsXls);
                        //Asjustar las columnas al contenido del datatable
                        worksheet.Worksheet.Columns().AdjustToContents();
                    





                    string V_dir_Path = Procnasafun.mod_path_(Path) + FileName;
                    workbook.SaveAs(V_dir_Path);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ExportarExcel2: " + ex.Message);
            }
        }


        #endregion



        #region Stored Procedures
        /// <summary>
        /// Passes the call to the DAL and adds the method name to any error message.
        /// </summary>
        public List<CLS_ProceduresDbInfo> GetProcedures()
        {
            try
            {
                return FuncionesDAL.GetProcedures();
            }
            catch (Exception e)
            {

                throw new Exception("Funciones.GetProcedures: " + e.Message);
            }
        }

        /// <summary>
        /// Looks up one procedure by name through the DAL and prefixes any error the same way.
        /// </summary>
        public CLS_ProceduresDbInfo GetProcedurebyName(string Name)
        {
            try
            {
                return FuncionesDAL.GetProcedurebyName(Name);
            }
            catch (Exception e)
            {

                throw new Exception("Funciones.GetProcedurebyName: " + e.Message);
            }
        }

        #endregion


    }
}
