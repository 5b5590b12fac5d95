/*
 * Holds shared helpers for the black-list module: registering an assembly's book structure,
 * parsing and reformatting date strings, resolving project settings and an ebook connection
 * string, exporting DataTables and DataSets to Excel with ClosedXML, zipping exports, left-joining
 * two tables, opening stored documents and wrapping CLS_FuncionesDAL database calls. Most methods
 * are independent, but NewConnectionString depends on ProjectPrincipal, and ExportExcelDetails
 * depends on ToCombinedatatable. Most methods catch errors and rethrow a new Exception whose
 * message carries a method-name prefix. A few return a fallback instead: 1900-01-01 dates, null
 * projects, or a message box.
 */
namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones
{
	using System;
	using System.Data.SqlClient;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Xml;
	
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones;
	using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
	using LORVAVEX.PROCNASA.BusinessLayer;
	using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
	using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
	using ClosedXML.Excel;
	using System.Data;
	using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Digitalizador;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Digitalizador;
	using DevExpress.XtraSplashScreen;
	using Ionic.Zip;


	using System.IO;
	using System.Linq;
	using System.Diagnostics;
	using DevExpress.XtraEditors;
	using System.Drawing;
	using LicObj = LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo;
	using Syswin = System.Windows.Forms;
	using System.Web.Services.Protocols;

	public class Funciones
	{
		/// <summary>
		/// Single data-access instance shared by every DAL wrapper below; it is created with the
		/// object and holds no per-call state here.
		/// </summary>
		private CLS_FuncionesDAL FuncionesDAL = new CLS_FuncionesDAL();

		/// <summary>
		/// Uses the book already stored in the database when one exists, but keeps the mandatory
		/// parameters and process from the assembly's own definition. It then verifies the
		/// structure and registers the resulting book id for the assembly; the return value is
		/// always 0.
		/// </summary>
		public int VerificarCamposLN(CoreFoundation.eBook.BusinessLayer.CLS_BookStructure AssemblyBookStruct, string AssemblyName, string ConnectionStringNew)
		{
			CLS_Book Libro = new CLS_Book();
			Libro.ConnectionString = ConnectionStringNew;
			bool AutorizacionRotaciones = false;

			var bookBD = Libro.GetBook(AssemblyBookStruct.Book.Name);
			// Captured before the stored book may replace AssemblyBookStruct.Book below, so the
			// assembly's mandatory settings can still be read afterwards.
			var libroEnsamblado = (CoreFoundation.eBook.EntityObjects.CLS_BookInfo)CLS_Reflection.CopyPropertyValues(AssemblyBookStruct.Book);

			if (bookBD != null)
				AssemblyBookStruct.Book = bookBD;

			AssemblyBookStruct.Book.IsForModule = true;
			AssemblyBookStruct.Template.TemplateType = CoreFoundation.eBook.EntityObjects.CLS_TemplateInfo.eType.Application;
			AssemblyBookStruct.Book.ModuleName = AssemblyName;

			AssemblyBookStruct.Book.MandatoryParameters = libroEnsamblado.MandatoryParameters;
			AssemblyBookStruct.Book.MandatoryProcess = libroEnsamblado.MandatoryProcess;
			// VerifyBookStruct returns the book id passed to the registration;
			// AutorizacionRotaciones is filled by reference but not used afterwards.
			int BookId = Libro.VerifyBookStruct(AssemblyBookStruct.Book, AssemblyBookStruct.Template, ref AutorizacionRotaciones);
			CLS_AppExtAssemblyBookConfig.RegisterBookStruct(AssemblyName, BookId, AssemblyBookStruct);

			return 0;
		}

		/// <summary>
		/// _Path and _FileName are concatenated directly, so _Path must already end with a
		/// directory separator.
		/// </summary>
		public void SaveXML(string _FileName, string _Path, string _strXML)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				// A null resolver keeps LoadXml from fetching external DTDs or entities named in
				// the XML.
				doc.XmlResolver = null;
				doc.LoadXml(_strXML); //loading into XmlDocument XML encoded data   
				doc.PreserveWhitespace = true;
				doc.Save(_Path + _FileName);
			}
			catch (Exception ex)
			{
				throw new Exception("SaveXML: " + ex.Message);
			}

		}

		/// <summary>
		/// Pulls the first space-separated token containing '/' or '-' and reads its parts as day,
		/// month and year. It returns 1900-01-01 when anything fails, including a year left at 0.
		/// </summary>
		public DateTime FormatDateStandar(string Fecha)
		{
			try
			{
				String[] ArrayTime = Fecha.Split(' ');
				String Em = String.Empty;

				foreach (var item in ArrayTime)
				{
					if (item.Contains("/") || item.Contains("-"))
					{
						Em = item;
						break;
					}
				}

				String[] _ArrayTime = Em.Split('/', '-');
				int _Day = 0, _Mounth = 0, _Year = 0, _ContTime = 0;

				// No date token found: Em is empty, so the split yields one empty part and the
				// whole input is read as a bare year, e.g. "2020" gives 2020-01-01. A value of
				// 1900 or less leaves the year at 0, and the DateTime constructor then throws.
				if ((_ArrayTime[0].ToString() == "" || _ArrayTime[0].ToString() == " ") && _ArrayTime.Length == 1)
				{
					if (Convert.ToInt32(Fecha) > 1900)
						_Year = Convert.ToInt32(Fecha);
				}
				else
				{
					foreach (var TimeItem in _ArrayTime)
					{
						// Only the first four parts are examined.
						if (_ContTime > 0 && _ContTime > 3)
							break;

						// Trace "03/15/2020": 3 becomes the day; 15 cannot be a month, so the
						// third branch swaps it in (month 3, day 15); 2020 becomes the year. A
						// year-first token such as "2020/03/15" never sets a year and ends in the
						// 1900-01-01 fallback.
						if (_Day == 0 && Convert.ToInt32(TimeItem) <= 31 && Convert.ToInt32(TimeItem) > 0)
							_Day = Convert.ToInt32(TimeItem);
						else if (_Mounth == 0 && Convert.ToInt32(TimeItem) <= 12 && _Day != 0 && _ContTime <= 3)
							_Mounth = Convert.ToInt32(TimeItem);
						else if (_Day != 0 && _Mounth == 0 && Convert.ToInt32(TimeItem) > 12 && Convert.ToInt32(TimeItem) <= 31 && _ContTime <= 3)
						{
							_Mounth = _Day;
							_Day = Convert.ToInt32(TimeItem);
						}
						else if (_Day != 0 && _Mounth != 0 && Convert.ToInt32(TimeItem) >= 1900 && _ContTime <= 3)
							_Year = Convert.ToInt32(TimeItem);
						_ContTime++;
					}
				}

				// Missing day or month defaults to 1.
				if (_Day == 0) _Day = 1;
				if (_Mounth == 0) _Mounth = 1;

				return new DateTime(_Year, _Mounth, _Day);
			}
			catch
			{
				return new DateTime(1900, 1, 1);
			}
		}

		/// <summary>
		/// Returns a two-digit, slash-separated date ending in a trailing space. The field order
		/// follows the format that CLS_DateTime.GetCurrentDateFormatsCustom reports. The
		/// "01/01/1900" fallback has no trailing space.
		/// </summary>
		public String FormatDateStandar2(String iDate)
		{
			String FormatDate;
			System.Globalization.CultureInfo Culture;
			DateTime dateTime;
			int result;

			try
			{
				FormatDate = String.Empty;

				// Any format other than dd/MM/yyyy parses as en-US and writes month first, e.g.
				// "3/5/2021" becomes "03/05/2021 ".
				if (CLS_DateTime.GetCurrentDateFormatsCustom() != "dd/MM/yyyy")
				{
					Culture = new System.Globalization.CultureInfo("en-US");

					try
					{
						dateTime = DateTime.Parse(iDate, Culture);
						FormatDate = string.Format("{1}/{0}/{2} ",
													dateTime.Day >= 10 ? dateTime.Day.ToString() : "0" + dateTime.Day.ToString(),
													dateTime.Month >= 10 ? dateTime.Month.ToString() : "0" + dateTime.Month.ToString(),
													(result = dateTime.Year).ToString()
													);
						return FormatDate;

					}
					catch
					{
						return "01/01/1900";
					}
				}
				else
				{
					Culture = new System.Globalization.CultureInfo("es-MX");
					// Only the a.m. spellings are rewritten to AM before parsing with es-MX; the
					// output is day first.
					iDate = iDate.Replace("a.m.", "AM");
					iDate = iDate.Replace("a. m.", "AM");

					dateTime = DateTime.Parse(iDate, Culture);
					FormatDate = string.Format("{0}/{1}/{2} ",
												dateTime.Day >= 10 ? dateTime.Day.ToString() : "0" + dateTime.Day.ToString(),
												dateTime.Month >= 10 ? dateTime.Month.ToString() : "0" + dateTime.Month.ToString(),
												(result = dateTime.Year).ToString()
												);

					return FormatDate;
				}
			}
			catch
			{
				return "01/01/1900";
			}
		}

		public bool VerifyIfStoredExists(String StoredName, String ConnectionString)
		{
			try
			{
				return this.FuncionesDAL.VerifyIfStoredExists(StoredName, ConnectionString);
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Returns null rather than an empty list when there are no projects or deserializing
		/// fails.
		/// </summary>
		public List<CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo> ProjectsCatalog()
		{
			try
			{
				List<CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo> Projects = new List<CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo>();
				Projects = new CLS_Project().DeserializeProjects();

				if (Projects != null && Projects.Count > 0)
					return Projects;

				return null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Looks the project up locally first and falls back to the license web service only when
		/// that lookup returns null. Any exception, including from the service, yields null.
		/// </summary>
		public CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo ProjectPrincipal(int idProject)
		{
			try
			{
				var project = new CoreFoundation.Chk_Net.BusinessLayer.CLS_Project().GetProjectFromSys(idProject);

				if (project == null)
				{
					using (LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService.Service ws = new CoreFoundation.MinetraLicenseService.Service())
					{
						// The credentials sent in the SOAP header are passed through
						// CLS_Encryption.Encrypt first.
						ws.AuthSoapHdValue = new CoreFoundation.MinetraLicenseService.AuthSoapHd()
						{
							UserName = CLS_Encryption.Encrypt("license_user"),
							Password = CLS_Encryption.Encrypt("<PASSWORD>"),
						};

						CoreFoundation.MinetraLicenseService.CLS_ProjectInfo pro = ws.GetProject(idProject);

						project = new CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo();

						// Maps the service's project fields onto the local entity; IdSerial and
						// LicenseSerial are set to 0 and empty because they are not taken from the
						// service result.
						project = new CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo()
						{
							EstuderDatabase = pro.EstuderDatabsase,
							EstuderServer = pro.EstuderServer,
							EstuderPassword = pro.EstuderPassword,
							EstuderUser = pro.EstuderUser,

							PasswordDatabase = pro.PasswordDatabase,
							PasswordServer = pro.PasswordServer,
							PasswordPassword = pro.PasswordPassword,
							PasswordUser = pro.PasswordUser,

							EbookDatabase = pro.EbookDatabase,
							EbookServer = pro.EbookServer,
							EbookUser = pro.EbookUser,
							EbookPassword = pro.EbookPassword,

							ConfigurationName = pro.ConfigurationName,
							IdSerial = 0,
							Id = pro.Id,
							LicenseObjectId = pro.LicenseObjectId,
							LicenseSerial = String.Empty,
						};
					}
				}
					

				return project;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Builds the connection string from the project's ebook server, database and credentials.
		/// A null result from ProjectPrincipal makes the property reads below throw.
		/// </summary>
		public String NewConnectionString(int IdProject)
		{
			CLS_Project Proyecto = new CLS_Project();
			Funciones oFunciones = new Funciones();
			var proyect = oFunciones.ProjectPrincipal(IdProject);

			CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_DatabaseConnectionInfo DatabaseConnnectionInfo = new CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_DatabaseConnectionInfo();
			DatabaseConnnectionInfo.Server = proyect.EbookServer;
			DatabaseConnnectionInfo.Database = proyect.EbookDatabase;
			DatabaseConnnectionInfo.UserName = proyect.EbookUser;
			DatabaseConnnectionInfo.Password = proyect.EbookPassword;

			CLS_DatabaseConnection oDataB = new CLS_DatabaseConnection();
			return oDataB.GetConnectionString(DatabaseConnnectionInfo);
		}

		/// <summary>
		/// dt_ refers to the caller's table, so the caller's DataTable is renamed to "Result";
		/// ClosedXML names the worksheet after it.
		/// </summary>
		public void ExportExcelXLSX(DataTable dt, string FileName)
		{
			try
			{
				XLWorkbook wb = new XLWorkbook();
				var dt_ = dt;
				dt_.TableName = "Result";
				wb.Worksheets.Add(dt_);
				wb.SaveAs(FileName);
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Adds a leading "N/A" row with Id 0 only when there is at least one project; null or
		/// empty input gives a table with columns and no rows.
		/// </summary>
		public DataTable ProjectsToDataTable(List<LicObj> Projects)
		{
			DataTable Dt = new DataTable("Proyectos disponibles");

			Dt.Columns.Add(new DataColumn() { ColumnName = "Id", DataType = typeof(int) });
			Dt.Columns.Add(new DataColumn() { ColumnName = "Name", DataType = typeof(String) });

			if(Projects != null && Projects.Count > 0)
			{
				DataRow dr = Dt.NewRow();
				dr["Id"] = 0;
				dr["Name"] = "N/A";
				Dt.Rows.Add(dr);

				foreach (var item in Projects)
				{
					dr = Dt.NewRow();
					dr["Id"] = item.Id;
					dr["Name"] = item.ConfigurationName;
					Dt.Rows.Add(dr);
				}
			}

			return Dt;
		}

		/// <summary>
		/// Saves the named button image as a PNG under CXCTmp in the startup folder and returns its
		/// path. The file name carries a timestamp down to the second, e.g.
		/// BtnVer69_20240101120000.PNG.
		/// </summary>
		public String GetResourceIcon_Path(String btnIcon)
		{
			try
			{
				String x_path=Path.Combine(System.Windows.Forms.Application.StartupPath, "CXCTmp");
				String NFile = btnIcon +"_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".PNG";

				String full_path = Path.Combine(x_path, NFile);
				

				if (!Directory.Exists(x_path))
				{
					Directory.CreateDirectory(x_path);
				}
				Bitmap xIcon = null;

				switch (btnIcon)
				{
					case "BtnVerXML_New":
						xIcon = Resources.ExportXML;
						break;
					case "BtnDescXML_New":
						xIcon = (Bitmap)DevExpress.Images.ImageResourceCache.Default.GetImage("images/export/exporttoxml_32x32.png");
						break;
					case "BtnVerPDF_New":
						xIcon = Resources.icons8_pdf_2_48;
						break;
					case "BtnDescPDF_New":
						xIcon = (Bitmap)DevExpress.Images.ImageResourceCache.Default.GetImage("images/export/exporttopdf_32x32.png");
						break;
						case "BtnPagosLN_New":
						xIcon = (Bitmap)DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/miscellaneous/currency_32x32.png");
						break;
					case "BtnVer69":
						xIcon = Resources.RFCX32_2;
						break;
						

                }

				// A name not listed in the switch leaves xIcon null, so this call throws, and the
				// exception is rethrown with its message.
				xIcon.Save(full_path);

				return full_path;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Writes one worksheet per table, named after the table, and saves to the folder plus
		/// FileName plus ".xlsx". When any argument is missing or FileName is blank it returns
		/// false without writing.
		/// </summary>
		public Boolean ExportarExcel(DataSet dsXls, string Path, string FileName)
		{
			try
			{
				if (dsXls != null && Path != null && FileName != null && FileName.Trim() != "")

					using (XLWorkbook LibroExcel = new XLWorkbook())
					{
						foreach (DataTable dt in dsXls.Tables)
						{
							var hojaExcel = LibroExcel.Worksheets.Add(dt.TableName);
							hojaExcel.Worksheet.Range(1, 1, 1, dt.Columns.Count);
							hojaExcel.Worksheet.Cell(1, 1).InsertTable(dt);
							hojaExcel.Worksheet.Columns().AdjustToContents();
						}

						string FullPath = LORVAVEX.PROCNASA.Funciones.mod_path_(Path) + FileName + ".xlsx";
						LibroExcel.SaveAs(FullPath);
						return true;
					}

				return false;

			}
			catch (Exception ex)
			{
				throw new Exception("ExportarExcel: " + ex.Message);
			}
		}

		/// <summary>
		/// For each table in DsProveedores, it left-joins the DsFacturas table with the same name
		/// on RFC = RFC_LN and writes the result to its own sheet. When some joined rows have
		/// MODULO equal to Modulo (case-insensitive on the argument only), it keeps only those
		/// rows; otherwise it keeps all rows. The MODULO column must exist in the joined table,
		/// because Remove throws otherwise.
		/// </summary>
		public Boolean ExportExcelDetails(DataSet DsProveedores,DataSet DsFacturas, string Path, string FileName, String Modulo)
		{
			try
			{
				if (DsProveedores != null && DsFacturas != null && Path != null && FileName != null && FileName.Trim() != "")

					using (XLWorkbook LibroExcel = new XLWorkbook())
					{
						DataTable dtFilter = new DataTable();
						DataTable dtColumns = new DataTable();
						dtFilter = DsProveedores.Tables[0].Clone();
						DataTable dtCombine = new DataTable();

						foreach (DataTable dtHeader in DsProveedores.Tables)
						{
							string TableName= dtHeader.TableName;
							var hojaExcel = LibroExcel.Worksheets.Add(TableName);
							dtCombine = ToCombinedatatable(dtHeader, "RFC", DsFacturas.Tables[TableName], "RFC_LN");

							int count = 0;
							if (dtCombine.Rows.Count > 0)
							{
								// Quotes are doubled so the value stays a valid string literal in
								// the DataTable.Select filter expression.
								DataRow[] drWhere = dtCombine.Select("MODULO='" + Modulo.ToUpper().Replace("'", "''") + "'");
								count = drWhere.Length;

								if (count > 0)
								{
									dtColumns = drWhere.CopyToDataTable();
									dtColumns.Columns.Remove("MODULO");
								}
								else
								{
									 dtColumns = dtCombine.Copy();
									dtColumns.Columns.Remove("MODULO");
								}
							}
							else
							{
								dtColumns = dtCombine.Copy();
								dtColumns.Columns.Remove("MODULO");
							}

							if (count > 0)
							{
								hojaExcel.Worksheet.Cell(1, 1).InsertTable(dtColumns);
							}
							else
							{
								hojaExcel.Worksheet.Cell(1, 1).InsertTable(dtColumns);
							}

							dtColumns.Clear();
							dtFilter.Clear();

							hojaExcel.Worksheet.Columns().AdjustToContents();

							dtColumns = dtCombine.Clone();
						}

						string FullPath = LORVAVEX.PROCNASA.Funciones.mod_path_(Path) + FileName + ".xlsx";
						LibroExcel.SaveAs(FullPath);
						return true;
					}

				return false;

			}
			catch (Exception ex)
			{
				throw new Exception("ExportExcelDetails: " + ex.Message);
			}
		}

		/// <summary>
		/// Zips the whole Path directory into a .zip named from FullName and saved inside that same
		/// directory. It returns the zip path.
		/// </summary>
		public String ComprimirXLSX(string FullName, string Path)
		{
			try
			{
				string NewFile = System.IO.Path.Combine(Path, FullName.Replace(".XLSX", ".zip").Replace(".xlsx", ".zip"));

				using (ZipFile zip = new ZipFile())
				{
					zip.AddDirectory(Path);
					zip.Save((NewFile ?? ""));
				}

				return NewFile;
			}
			catch (Exception ex)
			{
				throw new Exception("ComprimirXLSX: " + ex.Message);
			}
		}

		/// <summary>
		/// Left outer join: the result has every header column, plus detail columns whose names are
		/// not already in the header. Each header row appears once per matching detail row, or once
		/// with empty detail values when nothing matches.
		/// </summary>
		public DataTable ToCombinedatatable(DataTable TableHeader, string HeaderField,
															DataTable TableDetail, string FieldDetail)
		{

			try
			{
				DataTable dtCombine = new DataTable();
				DataTable Dt_Temp = new DataTable();

				dtCombine = TableHeader.Clone();
				// Example: header (RFC, Nombre) and detail (RFC_LN, Nombre, Total, MODULO) give
				// RFC, Nombre, RFC_LN, Total, MODULO.
				dtCombine.Columns.AddRange(TableDetail.Columns.OfType<DataColumn>().Select(d => new DataColumn(d.ColumnName, d.DataType, d.Expression, d.ColumnMapping)).Where(dc => !dtCombine.Columns.Contains(dc.ColumnName)).ToArray());

				List<DataColumn> removeColumns = new List<DataColumn>();
				foreach (DataColumn column in TableDetail.Columns)
				{
					// Duplicate-named columns are removed from the caller's TableDetail itself, so
					// its remaining ItemArray values line up with the columns just added.
					if (TableHeader.Columns.Contains(column.ColumnName))
						removeColumns.Add(column);
				}

				//Remuevo las columnas que no necesito en el combine
				foreach (DataColumn column in removeColumns)
				{
					TableDetail.Columns.Remove(column);
				}


				// Copied after the removal so that its NewRow has exactly the detail columns,
				// which supplies the empty values for unmatched header rows.
				Dt_Temp = TableDetail.Copy();


				var lista = from Leftrow in TableHeader.AsEnumerable()
							join Rightrow
							in TableDetail.AsEnumerable()
							on Leftrow[HeaderField]
								equals Rightrow[FieldDetail]
							into temp
							from Rightrow in temp.DefaultIfEmpty()
							select Leftrow.ItemArray.Concat(Rightrow != null ? Rightrow.ItemArray.Where(r2 => !Leftrow.ItemArray.Equals(r2)) : Dt_Temp.NewRow().ItemArray).ToArray();

				foreach (var row in lista)
				{
					dtCombine.Rows.Add(row);
				}

				return dtCombine;
			}
			catch (Exception ex)
			{
				throw new Exception("ToCombinedatatable: " + ex.Message);
			}
		}

		/// <summary>
		/// Writes the stored document into MINETRAFILETEMP under the startup folder and opens it
		/// with the process start machinery. Errors are shown in a warning message box instead of
		/// being thrown.
		/// </summary>
		public void OpenDocumentFile(int DocumentoId)
		{
			var Proceso = new Process();

			try
			{
				CLS_Digitalizador_BAL BL = new CLS_Digitalizador_BAL();
				CLS_Digitalizador_Info info = BL.GetEntityObject(DocumentoId);

				if (info != null)
				{
					var RootPath = Path.Combine(Syswin.Application.StartupPath, "MINETRAFILETEMP\\");
					var FileName = info.FileName;
					var Extension = info.FileType;
					// The name is the date, an underscore, the stored file name and its type, e.g.
					// folder plus "20240101_contrato.pdf", so reopening on the same day reuses the
					// name.
					var NFileName = String.Format("{0}{2}_{1}{3}", RootPath, FileName, DateTime.Now.ToString("yyyyMMdd"), Extension);

					if (File.Exists(NFileName))
					{
						File.Delete(NFileName);
					}

					if (!String.IsNullOrEmpty(NFileName))
					{
						DirectoryInfo dInfo_dr = new DirectoryInfo(RootPath);
						if (!dInfo_dr.Exists)
						{
							dInfo_dr.Create();
						}

						var DocumentFile = BL.GetDocumentFileFromDb(info.FileDataId);
						// Nothing is opened when the database returns no file content.
						if (DocumentFile != null)
						{
							LORVAVEX.PROCNASA.BusinessLayer.CLS_FileAccess.WriteFile(NFileName, DocumentFile);

							System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(NFileName);
							startInfo.WorkingDirectory = RootPath;
							Proceso.StartInfo = startInfo;
							Proceso.Start();
						}

					}
				}
			}
			catch (Exception ex)
			{
				Syswin.MessageBox.Show("Error en la función OpenFile(): " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Adds the single file at the archive root and saves the zip beside it, swapping an .xlsx
		/// or .XLSX extension for .zip.
		/// </summary>
		public String ComprimirXLSXFile(string FullName)
		{
			try
			{
				string NewFile = FullName.Replace(".XLSX", ".zip").Replace(".xlsx", ".zip");

				using (ZipFile zip = new ZipFile())
				{
					zip.AddFile((FullName ?? ""), "");
					zip.Save((NewFile ?? ""));
				}

				return NewFile;
			}
			catch (Exception ex)
			{
				throw new Exception("ComprimirXLSXFile: " + ex.Message);
			}
		}

		/// <summary>
		/// Writes one DataTable to a sheet named "Resultados". Unlike ExportarExcel, FileName is
		/// used as given, so the caller must include the extension.
		/// </summary>
		public Boolean ExportarExcel2(DataTable dsXls, string Path, string FileName)
		{
			try
			{
				if (dsXls != null && Path != null && FileName != null && FileName.Trim() != "")

					using (XLWorkbook LibroExcel = new XLWorkbook())
					{
						var hojaExcel = LibroExcel.Worksheets.Add("Resultados");
						hojaExcel.Worksheet.Range(1, 1, 1, dsXls.Columns.Count);
						hojaExcel.Worksheet.Cell(1, 1).InsertTable(dsXls);
						hojaExcel.Worksheet.Columns().AdjustToContents();

						string FullPath = LORVAVEX.PROCNASA.Funciones.mod_path_(Path) + FileName;
						LibroExcel.SaveAs(FullPath);
						return true;
					}

				return false;

			}
			catch (Exception ex)
			{
				throw new Exception("ExportarExcel2: " + ex.Message);
			}
		}

		/// <summary>
		/// Obtener procedimientos
		/// </summary>
		public List<CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_ProceduresDbInfo> GetProcedures()
		{
			try
			{
				return FuncionesDAL.GetProcedures();
			}
			catch (Exception ex)
			{
				throw new Exception("Funciones.GetProcedures: " + ex.Message);
			}
		}

		/// <summary>
		/// Obtener procedimiento por nombre
		/// </summary>
		public CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_ProceduresDbInfo GetProcedurebyName(String Name)
		{
			try
			{
				return FuncionesDAL.GetProcedurebyName(Name);
			}
			catch (Exception ex)
			{
				throw new Exception("Funciones.GetProcedurebyName: " + ex.Message);
			}
		}

		/// <summary>
		/// Crear tabla
		/// </summary>
		public void CreateTableNOT_TMP(String TableName, ref SqlConnection Connection)
		{
			try
			{
				FuncionesDAL.CreateTableNOT_TMP(TableName, ref Connection);

			}
			catch (Exception ex)
			{
				throw new Exception("Funciones.CreateTableNOT_TMP: " + ex.Message);
			}
		}

		/// <summary>
		/// Insertar registros
		/// </summary>
		public void BulkIns(DataTable dt, String TableName, ref SqlConnection Connection)
		{
			try
			{
				FuncionesDAL.BulkIns(dt, TableName, ref Connection);
			}
			catch (Exception ex)
			{
				throw new Exception("Funciones.BulkIns: " + ex.Message);
			}
		}

		/// <summary>
		/// Eliminar tabla por nombre
		/// </summary>
		public void DeleteTable(String TableName, ref SqlConnection Connection)
		{
			try
			{
				FuncionesDAL.DeleteTable(TableName, ref Connection);
			}
			catch (Exception ex)
			{
				throw new Exception("Funciones.DeleteTable: " + ex.Message);
			}
		}
	}
}
