/*
 * Checks a set of RFCs against the data described by the downloaded file LN69BDOF_Local.xml, then
 * records the outcome in a verification log. The RFCs come either from suppliers and clients in
 * the database or from a typed list. The matches come either from a database query or from a SOAP
 * web service with retries. The result is bulk-loaded into the temp table #LN69BDOF_TMP on the
 * caller's connection; the general variant then passes it to InsertBookDOFA69B. Each run writes a
 * log entry through GuardarBitacoraVerificacion, optionally with invoice totals. A failure closes
 * the connections, writes a failed entry and rethrows the error with the method's name as a
 * prefix.
 */
namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification
{
	using System;
	using System.Data;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Download;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
	using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;

	public class CLS_VerificationDOFBAL
	{
		#region Atributos

		/// <summary>
		/// Used only for the fallback query that runs on the caller's connection; its connection
		/// string is exposed through ConnectionString.
		/// </summary>
		private CLS_VerificationDOFDAL VerificationDAL = new CLS_VerificationDOFDAL();
		private string Lista_RFCs = string.Empty;
		private int IdBitacora = 0;



		#endregion

		#region Propiedades

		/// <summary>
		/// Forwards to the data layer object, and is also passed as the third argument of the
		/// fallback query.
		/// </summary>
		public string ConnectionString
		{
			get { return this.VerificationDAL.ConnectionString; }
			set { this.VerificationDAL.ConnectionString = value; }
		}

		#endregion

		public delegate void Callback(object sender, PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo e);

		/// <summary>
		/// Verifies every supplier and/or client RFC for the given origin, then loads the matches
		/// into #LN69BDOF_TMP and passes them on to InsertBookDOFA69B. The caller's Connection is
		/// used for the temp table and is closed if anything fails, so the caller must reopen it
		/// before using it again.
		/// </summary>
		public void ValidateGeneralDOF69B_ByList(OriginType Origen
				 , VerificationType TipoVerificacion
				 , ref System.Data.SqlClient.SqlConnection Connection
				 , int IdB
				 , SaveInvoiceTotals SaveInvoiceV
				 , InvoicesModule InvoiceModule
				 , OriginVerification OrigenVerificacion
				 , string ClaveVerificacion
				 )
		{
			System.Data.SqlClient.SqlConnection Connection2 = new System.Data.SqlClient.SqlConnection();
			CLS_ConfiguracionLNBAL ConfigBAL = new CLS_ConfiguracionLNBAL();
			CLS_ConfiguracionLNInfo ConfiguracionLNInfo;
			CLS_VerificationBAL VerificationBitBAL = new CLS_VerificationBAL();


			CLS_RFCDOF69BBAL RFCDOF69BBAL = new CLS_RFCDOF69BBAL();





			CLS_VerificationDAL VerificationGeneralDAL = new CLS_VerificationDAL();
			CLS_VerificationBAL VerificationBAL = new CLS_VerificationBAL();
			Funciones FuncionesBAL = new Funciones();
			CLS_RFCDOF69BBAL DOFBAL = new CLS_RFCDOF69BBAL(); ;

			string ArticuloVerificado = "OK";
			DataTable ListaRFCArticulo69 = new DataTable();
			string Users = string.Empty;
			DataTable RFCArticle69 = new DataTable();
			DataTable FreeWeb = new DataTable();
			DataTable InvoicesTotals = new DataTable();
			FreeWeb.Columns.Add("RFC", typeof(string));
			// This call sits outside the try, so if reading the configuration fails, no
			// failed-verification log entry is written.
			ConfiguracionLNInfo = ConfigBAL.GetGeneralConfigInfo();
			int TamTableVerification = 0;
			try
			{
				string XmlPath = ConfiguracionLNInfo.DirDescargaXML + "\\LN69BDOF_Local.xml";
				string NomTabla = "#LN69BDOF_TMP";
				DataSet ds = new DataSet();

				// The DataSet read from the XML file is passed to CreateTableTMP and BulkIns,
				// which build and fill the temp table. A missing or unreadable file lands in the
				// catch and is logged as a failure.
				ds.ReadXml(XmlPath);
				TamTableVerification = FreeWeb.Rows.Count;
				// Falls back to the fixed initials when no global user is set. These initials are
				// passed to InsertBookDOFA69B.
				if (PROCNASA.GLOBAL.gUsuario != null)
					Users = PROCNASA.GLOBAL.gUsuario.Iniciales;
				else
					Users = "LORVAVEX";


				if (TipoVerificacion == VerificationType.Local)
				{
					CLS_DownloadDAL DownloadDAL = new CLS_DownloadDAL();
					// When a project id is configured, the lookup runs on a separate connection
					// built from that id. The RFCs are staged there in #RFCs, which exists only
					// for that connection's session, so it must be filled before
					// ValidateListArticle69B_V2 runs on the same connection.
					if (ConfiguracionLNInfo.IdProject > 0)
					{
						DataLayer.CLS_Articulo69DAL Articulo69DAL = new DataLayer.CLS_Articulo69DAL();
						// An origin value of 0 means both suppliers and clients are loaded; any
						// other value loads only the matching group.
						if (Origen != 0)
							FreeWeb = Articulo69DAL.GetSuppliersOrClient(Origen, Connection);
						else
							FreeWeb = Articulo69DAL.GetSuppliersAndClient(Connection);
						FreeWeb.TableName = "RFCS";
						string connectionString = FuncionesBAL.NewConnectionString(ConfiguracionLNInfo.IdProject);
						Connection2 = new System.Data.SqlClient.SqlConnection(connectionString);
						Connection2.Open();
						DownloadDAL.CreateTableRFCIndividual("#RFCs", Connection2);
						DownloadDAL.BulkInsIndividual(FreeWeb, "#RFCs", Connection2);
						ListaRFCArticulo69 = VerificationGeneralDAL.ValidateListArticle69B_V2(XmlPath, Connection2, connectionString);
						Connection2.Close();
					}
					// This also runs when a project query returned zero rows, not only when no
					// project is configured. In the unconfigured case the table is still the empty
					// one created above, so the query always runs on the caller's connection.
					if (ListaRFCArticulo69 == null || ListaRFCArticulo69.Rows.Count == 0)
						ListaRFCArticulo69 = VerificationDAL.ValidateListArticle69B_V2(XmlPath, Connection, this.ConnectionString);
					// A name that starts with '#' is a SQL Server temp table local to the session.
					// Creating it, bulk-loading it and calling InsertBookDOFA69B must therefore
					// all use the same open Connection, in this order.
					DownloadDAL.CreateTableTMP(ds, NomTabla, Connection);
					DownloadDAL.BulkIns(ListaRFCArticulo69, NomTabla, ds, Connection);
					RFCArticle69 = DOFBAL.InsertBookDOFA69B(Origen, Users, Connection);
				}
				else
				{
					ValidateRFCNASA.ValidacionWebService WebService = new ValidateRFCNASA.ValidacionWebService();
					ValidateRFCNASA.AuthSoapHd Authentication = new ValidateRFCNASA.AuthSoapHd();
					Authentication.UserName = "YOUR_SERVICE_USER";
					Authentication.Password = "YOUR_SERVICE_PASSWORD";

					CLS_DownloadDAL DownloadDAL = new CLS_DownloadDAL();
					// Allows up to five calls. If every call fails, i goes from 5 to 0, each
					// failure waits 5000 ms (about 25 seconds in total), and the loop ends with
					// Continue still true.
					int i = 5;
					string ErrorWebService = string.Empty;
					bool Continue = true;
					DataLayer.CLS_Articulo69DAL Articulo69DAL = new DataLayer.CLS_Articulo69DAL();
					if (Origen != 0)
						FreeWeb = Articulo69DAL.GetSuppliersOrClient(Origen, Connection);
					else
						FreeWeb = Articulo69DAL.GetSuppliersAndClient(Connection);
					FreeWeb.TableName = "RFCS";
					System.Data.DataSet oDataSet = new System.Data.DataSet();
					oDataSet.Tables.Add(FreeWeb);
					string xmlDataSet = oDataSet.GetXml();
					// If all attempts fail, the last error message, held in ErrorWebService, is
					// thrown after the loop.
					while (Continue == true && i > 0)
					{
						try
						{
							WebService.AuthSoapHdValue = Authentication;
							System.Xml.XmlDocument oXmlDocument = new System.Xml.XmlDocument();
							oXmlDocument.LoadXml(xmlDataSet);
							// A value of -1 removes the client-side time limit, so a single call
							// can block for as long as the service takes.
							WebService.Timeout = -1;
							ListaRFCArticulo69 = WebService.ValidateListArticle69BDOF(oXmlDocument);
							Continue = false;
						}
						catch (System.Exception ex)
						{
							ErrorWebService = ex.Message;
							i--;
							System.Threading.Thread.Sleep(5000);
						}
					}
					if (Continue)
						throw new Exception(ErrorWebService);

					DownloadDAL.CreateTableTMP(ds, NomTabla, Connection);
					DownloadDAL.BulkIns(ListaRFCArticulo69, NomTabla, ds, Connection);
					RFCArticle69 = DOFBAL.InsertBookDOFA69B(Origen, Users, Connection);
				}
				// Only when totals are requested are invoice totals queried on the same connection
				// and attached to the log entry; otherwise null is logged in their place.
				if (SaveInvoiceV == SaveInvoiceTotals.Guardar)
				{
					InvoicesTotals = this.GetTotalInvoices(Connection, Origen, InvoiceModule, ArticleType.DOF69B);
					VerificationBitBAL.GuardarBitacoraVerificacion(
				TamTableVerification, ArticuloVerificado.ToString(),
				"VerificacionGeneral", ArticleType.DOF69B, null, IdB, InvoicesTotals
				, OrigenVerificacion, true, ClaveVerificacion);
				}
				else
				{
					VerificationBitBAL.GuardarBitacoraVerificacion(
				TamTableVerification, ArticuloVerificado.ToString(),
				"VerificacionGeneral", ArticleType.DOF69B, null, IdB, null, OrigenVerificacion, true, ClaveVerificacion);
				}
			}
			catch (Exception ex)
			{
				// The caller's connection is closed on any failure. Connection2 is closed only
				// when a project id exists; closing a SqlConnection that was never opened does not
				// throw.
				Connection.Close();
				if (ConfiguracionLNInfo.IdProject > 0)
					Connection2.Close();
				VerificationBitBAL.GuardarBitacoraVerificacion(TamTableVerification, ex.Message,
									"VerificacionGeneral", ArticleType.DOF69B, null, IdB, null,
									OrigenVerificacion, false, ClaveVerificacion);
				// Only the message is carried into the new exception, so callers see text such as
				// "ValidateGeneralDOF69B_ByList: <original message>".
				throw new Exception("ValidateGeneralDOF69B_ByList: " + ex.Message);
			}
		}


		/// <summary>
		/// Verifies the RFCs typed into RFcs instead of those taken from the database. It loads the
		/// matches into #LN69BDOF_TMP but does not call InsertBookDOFA69B, and it logs under
		/// "VerificacionIndividual".
		/// </summary>
		public void ValidateIndividualDOF69B(OriginType Origen
				   , string RFcs
				   , VerificationType TipoVerificacion
				   , ref System.Data.SqlClient.SqlConnection Connection
				   , int IdB
				   , SaveInvoiceTotals SaveInvoiceV
				   , InvoicesModule InvoiceModule
				   , OriginVerification OrigenVerificacion
				   , string ClaveVerificacion
				   )
		{
			string ArticuloVerificado = "OK";
			string[] Lines;
			DataTable RFCArticle69 = new DataTable();
			DataTable ListaRFCArticulo69 = new DataTable();
			string XmlPath = string.Empty;
			DataTable FreeWeb = new DataTable();
			DataTable WebRFC = new DataTable();
			DataTable InvoicesTotals = new DataTable();
			CLS_VerificationBAL VerificationBitBAL = new CLS_VerificationBAL();
			System.Data.SqlClient.SqlConnection Connection2 = new System.Data.SqlClient.SqlConnection();

			CLS_ConfiguracionLNBAL ConfigBAL = new CLS_ConfiguracionLNBAL();
			CLS_ConfiguracionLNInfo ConfiguracionLNInfo = ConfigBAL.GetGeneralConfigInfo();
			FreeWeb.Columns.Add("RFC", typeof(string));
			int TamTableVerification = 0;
			// The input is split only on "\r\n", so lines separated by a bare "\n" stay together
			// as a single entry.
			string[] variable_split = new string[] { "\r\n" };
			try
			{
				string users = string.Empty;
				string strFileName = ConfiguracionLNInfo.DirDescargaXML + "\\LN69BDOF_Local.xml";
				string NomTabla = "#LN69BDOF_TMP";

				CLS_VerificationDAL VerificationGeneralDAL = new CLS_VerificationDAL();
				Funciones FuncionesBAL = new Funciones();
				DataTable oDataTable = new DataTable();

				DataSet ds = new DataSet();
				ds.ReadXml(strFileName);


				TamTableVerification = FreeWeb.Rows.Count;
				if (PROCNASA.GLOBAL.gUsuario != null)
					users = PROCNASA.GLOBAL.gUsuario.Iniciales;
				else
					users = "LORVAVEX";


				if (TipoVerificacion == VerificationType.Local)
				{
					CLS_DownloadDAL DownloadDAL = new CLS_DownloadDAL();
					if (ConfiguracionLNInfo.IdProject > 0)
					{
						// Empty lines are skipped and each entry is trimmed. For example,
						// "ABC\r\n\r\n DEF \r\n" gives two rows, "ABC" and "DEF".
						if (RFcs != null && RFcs.Length > 0)
						{
							Lines = RFcs.Split(variable_split, StringSplitOptions.None);
							foreach (string line in Lines)
							{
								if (!string.IsNullOrEmpty(line))
								{
									DataRow DR_RFC = FreeWeb.NewRow();
									DR_RFC["RFC"] = line.Trim();
									FreeWeb.Rows.Add(DR_RFC);
								}
							}
						}
						string connectionString = FuncionesBAL.NewConnectionString(ConfiguracionLNInfo.IdProject);
						Connection2 = new System.Data.SqlClient.SqlConnection(connectionString);
						Connection2.Open();
						DownloadDAL.CreateTableRFCIndividual("#RFCs", Connection2);
						DownloadDAL.BulkInsIndividual(FreeWeb, "#RFCs", Connection2);
						ListaRFCArticulo69 = VerificationGeneralDAL.ValidateListArticle69B_V2(strFileName, Connection2, connectionString);
						Connection2.Close();
					}
					// When no project id is configured, the typed RFCs are never staged in the
					// local path, and this query receives only the file path and the connection.
					if (ListaRFCArticulo69 == null || ListaRFCArticulo69.Rows.Count == 0)
						ListaRFCArticulo69 = VerificationDAL.ValidateListArticle69B_V2(strFileName, Connection, this.ConnectionString);
					DownloadDAL.CreateTableTMP(ds, NomTabla, Connection);
					DownloadDAL.BulkIns(ListaRFCArticulo69, NomTabla, ds, Connection);

				}
				else
				{
					ValidateRFCNASA.ValidacionWebService WebService = new ValidateRFCNASA.ValidacionWebService();
					ValidateRFCNASA.AuthSoapHd Authentication = new ValidateRFCNASA.AuthSoapHd();
					Authentication.UserName = "YOUR_SERVICE_USER";
					Authentication.Password = "YOUR_SERVICE_PASSWORD";

					CLS_DownloadDAL DownloadDAL = new CLS_DownloadDAL();
					int i = 5;
					string ErrorWebService = string.Empty;
					bool Continue = true;
					// The web path stages the typed RFCs whatever the project id. They are
					// serialized as DataSet XML in a table named RFCS, and each retry sends that
					// same XML.
					if (RFcs != null && RFcs.Length > 0)
					{
						Lines = RFcs.Split(variable_split, StringSplitOptions.None);
						foreach (string line in Lines)
						{
							if (!string.IsNullOrEmpty(line))
							{
								DataRow DR_RFC = FreeWeb.NewRow();
								DR_RFC["RFC"] = line.Trim();
								FreeWeb.Rows.Add(DR_RFC);
							}
						}
					}
					FreeWeb.TableName = "RFCS";
					System.Data.DataSet oDataSet = new System.Data.DataSet();
					oDataSet.Tables.Add(FreeWeb);
					string xmlDataSet = oDataSet.GetXml();
					while (Continue == true && i > 0)
					{
						try
						{
							WebService.AuthSoapHdValue = Authentication;
							System.Xml.XmlDocument oXmlDocument = new System.Xml.XmlDocument();
							oXmlDocument.LoadXml(xmlDataSet);
							WebService.Timeout = -1;
							ListaRFCArticulo69 = WebService.ValidateListArticle69BDOF(oXmlDocument);
							Continue = false;
						}
						catch (System.Exception ex)
						{
							ErrorWebService = ex.Message;
							i--;
							System.Threading.Thread.Sleep(5000);
						}
					}
					if (Continue)
						throw new Exception(ErrorWebService);

					DownloadDAL.CreateTableTMP(ds, NomTabla, Connection);
					DownloadDAL.BulkIns(ListaRFCArticulo69, NomTabla, ds, Connection);

				}
				if (SaveInvoiceV == SaveInvoiceTotals.Guardar)
				{
					InvoicesTotals = this.GetTotalInvoices(Connection, Origen, InvoiceModule, ArticleType.DOF69B);
					VerificationBitBAL.GuardarBitacoraVerificacion(
				TamTableVerification, ArticuloVerificado.ToString(),
				"VerificacionIndividual", ArticleType.DOF69B, null, IdB, InvoicesTotals
				, OrigenVerificacion, true, ClaveVerificacion);
				}
				else
				{
					VerificationBitBAL.GuardarBitacoraVerificacion(
				TamTableVerification, ArticuloVerificado.ToString(),
				"VerificacionIndividual", ArticleType.DOF69B, null, IdB, null, OrigenVerificacion, true, ClaveVerificacion);
				}
			}
			catch (Exception ex)
			{
				// Same cleanup as the general variant: the caller's connection is closed, and a
				// failed entry is logged before the error is rethrown with the method name as a
				// prefix.
				Connection.Close();
				if (ConfiguracionLNInfo.IdProject > 0)
					Connection2.Close();
				VerificationBitBAL.GuardarBitacoraVerificacion(TamTableVerification, ex.Message,
									"VerificacionIndividual", ArticleType.DOF69B, null, IdB, null
									, OrigenVerificacion, false, ClaveVerificacion);


				throw new Exception("ValidateIndividualArticulo69: " + ex.Message);

			}
			finally
			{

			}
		}


		/// <summary>
		/// Returns the invoice totals for the origin, module and article type by delegating to the
		/// data layer. Both verification methods call it only when SaveInvoiceTotals.Guardar is
		/// requested.
		/// </summary>
		public DataTable GetTotalInvoices(
			  System.Data.SqlClient.SqlConnection Connection
			, OriginType Origen
			, InvoicesModule InvoiceModule
			, ArticleType CurrentArt
		)
		{
			try
			{
				// This local variable hides the field of the same name, and it is of the general
				// data layer type rather than the DOF one.
				CLS_VerificationDAL VerificationDAL = new CLS_VerificationDAL();
				DataTable InvoicesTotales = new DataTable();
				InvoicesTotales = VerificationDAL.GetTotalInvoices(Connection, Origen, InvoiceModule, CurrentArt);
				return InvoicesTotales;
			}
			catch (Exception ex)
			{
				// Closes the connection that was passed in before rethrowing, so a failure here
				// also leaves the verification caller's connection closed.
				Connection.Close();
				throw new Exception("GetTotalInvoices: " + ex.Message);
			}
		}
	}
}
