/*
 * Checks lists of RFC values against articles 69 and 69B, records each run in a verification
 * history entry, and builds the acknowledgement data set for rows selected in a grid. The four
 * Validate methods follow one path. They collect RFCs from pasted text or from the supplier and
 * client reads, get the matches through the local XML and SQL lookup or through a SOAP web service
 * with retries, and bulk-load RFCs and matches into # temporary tables on the caller's connection.
 * They then optionally read invoice totals and finally call GuardarBitacoraVerificacion. That
 * method loads the history entry for IdB, or starts a new one when none is returned, fills it and
 * saves it; on failure the Validate methods close their connections, log the error text through
 * the same method and rethrow. AcuseVerificacion69 wraps AcuseRegistros, which copies the selected
 * rows and fills blank cells through SetNullToDefaultValues.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Download;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BackgroundTask;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification
{
  
    
    /// <summary>
    /// Holds one data access object whose connection string is exposed through ConnectionString.
    /// The Validate methods create local data access objects of their own, but they still read this
    /// class's ConnectionString when they fall back to checking on the caller's connection.
    /// </summary>
    public class CLS_VerificationBAL
    {
        #region Miembros
        /// <summary>
        /// Backs ConnectionString and the thin wrapper methods (GetTotalInvoices, the temporary
        /// table helpers and BulkInsert), so setting ConnectionString first configures all of them
        /// at once.
        /// </summary>
        private CLS_VerificationDAL VerificationDAL = new CLS_VerificationDAL();
        /// <summary>
        /// The Validate and history methods declare a local array with the same name, which hides
        /// this field inside those methods.
        /// </summary>
        string Lista_RFCs = string.Empty;
        /// <summary>
        /// Set to the id returned by the last Save in GuardarBitacoraVerificacion; the same value
        /// is also returned to that method's caller.
        /// </summary>
        int IdBitacora = 0;
        #endregion
        #region Properties

        /// <summary>
        /// Reads and writes straight through to the field data object; nothing is cached here, so a
        /// new value is seen by the next call that uses that object.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return VerificationDAL.ConnectionString;
            }
            set
            {
                VerificationDAL.ConnectionString = value;
            }
        }
        #endregion
        #region Constructor

        #endregion

        #region Metodos Publicos
        /// <summary>
        /// Loads the history entry for IdB, fills it from the first row of each of the two summary
        /// tables and saves it, returning the saved id. A null or empty table leaves its counters
        /// at 0. Every Validate method in this class calls it once on success and once from its
        /// catch block, both with the same IdB.
        /// </summary>
        public int GuardarBitacoraVerificacion(int TotalVericacion, string mensaje, string Acccion, CLS_Enums_Info.ArticleType CurrentArticle, DataTable dtRFCsInternos, int IdB, DataTable dtTotales, CLS_Enums_Info.OriginVerification OrigenVer, bool Calcular,string ClaveVerificacion)
        {
            try
            {
                CLS_HistorialVerificacionArticulo69BAL HistorialA69BAL = new CLS_HistorialVerificacionArticulo69BAL();
                // When GetEntityObject returns an entry, its stored total and action are kept by
                // the rules below, while the message, counters and totals are overwritten; when it
                // returns null, a new entry is started.
                CLS_HistorialVerificacionArticulo69Info HistoryInfo = HistorialA69BAL.GetEntityObject(IdB);
                string Fecha = string.Empty;
                if (HistoryInfo == null)
                {// Si no existe la Bitacora
                    HistoryInfo = new CLS_HistorialVerificacionArticulo69Info(); ;
                    // Formatting to whole seconds and parsing back drops the fractional part, so
                    // 14:05:09.734 is stored as 14:05:09. Only a new entry gets a date; a loaded
                    // one keeps its own.
                    Fecha = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                    HistoryInfo.FechaVerificacion = Convert.ToDateTime(Fecha);
                }

                // The total is filled only while it is still 0, so a later call for the same entry
                // never replaces a non-zero total. It comes from TOTAL_VERIFICADOS in the first
                // row of dtRFCsInternos. A blank or DBNull cell gives 0 (DBNull.ToString returns
                // an empty string), and so does a null or empty table. Every caller in this class
                // passes null for that table.
                if (HistoryInfo.TotalVericacion == 0)
                {
                    if (dtRFCsInternos != null && dtRFCsInternos.Rows.Count>0)
                    {
                        if (!string.IsNullOrEmpty(dtRFCsInternos.Rows[0]["TOTAL_VERIFICADOS"].ToString()))
                            HistoryInfo.TotalVericacion = Convert.ToInt32(dtRFCsInternos.Rows[0]["TOTAL_VERIFICADOS"].ToString());
                        else
                            HistoryInfo.TotalVericacion = 0;
                    }
                    else
                    {
                        HistoryInfo.TotalVericacion = 0;
                    }
                }
                // The message is replaced on every call, so the entry keeps the text of the last
                // call: "OK" on success, or the exception message from a Validate catch block.
                HistoryInfo.Message = mensaje;
                // The action is written only while it is empty, so the first action stored for an
                // entry stays even when a later call passes a different one.
                if(string.IsNullOrEmpty(HistoryInfo.Accion))
                 HistoryInfo.Accion = Acccion;
                // Articles 69 and 69B are stored as the bare numbers, and the DOF and notification
                // types as their enum member names (ToString and nameof give the same text here).
                // Any other article value leaves Articulo as loaded, or unset on a new entry.
                if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                {
                    HistoryInfo.Articulo = "69";
                }
                else if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69B)
                {
                    HistoryInfo.Articulo = "69B";
                }
                else if (CurrentArticle == CLS_Enums_Info.ArticleType.DOF69)
                {
                    HistoryInfo.Articulo = CLS_Enums_Info.ArticleType.DOF69.ToString();
                }
                else if (CurrentArticle == CLS_Enums_Info.ArticleType.DOF69B)
                {
                    HistoryInfo.Articulo = nameof(CLS_Enums_Info.ArticleType.DOF69B);
                }
                else if (CurrentArticle == CLS_Enums_Info.ArticleType.NOTIFICACIONES69)
                {
                    HistoryInfo.Articulo = CLS_Enums_Info.ArticleType.NOTIFICACIONES69.ToString();
                }
                else if (CurrentArticle == CLS_Enums_Info.ArticleType.NOTIFICACIONES69B)
                {
                    HistoryInfo.Articulo = nameof(CLS_Enums_Info.ArticleType.NOTIFICACIONES69B);
                }
                // Stores the numeric value of the origin enum, not its name.
                HistoryInfo.Origen = Convert.ToInt32(OrigenVer);
                // These three are typed as object, but each ends up holding a boxed int: either
                // the value read below or the 0 set here.
                object CantidadEncontrados = 0;
                object CantidadRFCProveedores = 0;
                object CantidadRFCClientes = 0;
                int CantidadRFC_SN_Registrar = 0;
                int TotalComprobantesProveedores = 0;
                double TotalMontoProveedores = 0;
                int TotalComprobantesClientes = 0;
                double TotalMontoClientes = 0;
                int TotalComprobantes = 0;
                double TotalMontoComprobantes = 0;
                int TotalComprobantesProveedores_AUD = 0;
                double TotalMontoProveedores_AUD = 0;
                int TotalComprobantes_AUD = 0;
                double TotalMontoClientes_AUD = 0;
                int TotalComprobantesClientes_AUD = 0;
                double TotalMontoComprobantes_AUD = 0;
                int ClientesDuplicados = 0;
                int ProveedoresDuplicados = 0;
                int RegistrosDuplicados = 0;
                int RegClientesDuplicados = 0;
                int RegProveedoresDuplicados = 0;
                // Each counter is read from the first row of dtRFCsInternos. A blank or DBNull
                // cell is skipped, so that counter stays 0. Text that is not a valid integer makes
                // Convert.ToInt32 throw, and the catch at the end rewraps it. For example,
                // ENCONTRADOS "3" with a blank PROVEEDORES_ENCONTRADOS gives 3 found and 0
                // suppliers.
                if (dtRFCsInternos != null && dtRFCsInternos.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(dtRFCsInternos.Rows[0]["PROVEEDORES_DUPLICADOS"].ToString()))
                        ProveedoresDuplicados = Convert.ToInt32(dtRFCsInternos.Rows[0]["PROVEEDORES_DUPLICADOS"].ToString());

                    if (!string.IsNullOrEmpty(dtRFCsInternos.Rows[0]["CLIENTES_DUPLICADOS"].ToString()))
                        ClientesDuplicados = Convert.ToInt32(dtRFCsInternos.Rows[0]["CLIENTES_DUPLICADOS"].ToString());

                    if (!string.IsNullOrEmpty(dtRFCsInternos.Rows[0]["REG_PROVEEDORES_DUPLICADOS"].ToString()))
                        RegProveedoresDuplicados = Convert.ToInt32(dtRFCsInternos.Rows[0]["REG_PROVEEDORES_DUPLICADOS"].ToString());

                    if (!string.IsNullOrEmpty(dtRFCsInternos.Rows[0]["REG_CLIENTES_DUPLICADOS"].ToString()))
                        RegClientesDuplicados = Convert.ToInt32(dtRFCsInternos.Rows[0]["REG_CLIENTES_DUPLICADOS"].ToString());

                    if (!string.IsNullOrEmpty(dtRFCsInternos.Rows[0]["REGISTROS_DUPLICADOS"].ToString()))
                        RegistrosDuplicados = Convert.ToInt32(dtRFCsInternos.Rows[0]["REGISTROS_DUPLICADOS"].ToString());


                    if (!string.IsNullOrEmpty(dtRFCsInternos.Rows[0]["ENCONTRADOS"].ToString()))
                        CantidadEncontrados = Convert.ToInt32(dtRFCsInternos.Rows[0]["ENCONTRADOS"].ToString());
                    else
                        CantidadEncontrados = 0;

                    if (!string.IsNullOrEmpty(dtRFCsInternos.Rows[0]["PROVEEDORES_ENCONTRADOS"].ToString()))
                        CantidadRFCProveedores = Convert.ToInt32(dtRFCsInternos.Rows[0]["PROVEEDORES_ENCONTRADOS"].ToString());
                    else
                        CantidadRFCProveedores = 0;


                    if (!string.IsNullOrEmpty(dtRFCsInternos.Rows[0]["CLIENTES_ENCONTRADOS"].ToString()))
                        CantidadRFCClientes = Convert.ToInt32(dtRFCsInternos.Rows[0]["CLIENTES_ENCONTRADOS"].ToString());
                    else
                        CantidadRFCClientes = 0;

                    if (!string.IsNullOrEmpty(dtRFCsInternos.Rows[0]["SN_REGISTRAR_ENCONTRADOS"].ToString()))
                        CantidadRFC_SN_Registrar = Convert.ToInt32(dtRFCsInternos.Rows[0]["SN_REGISTRAR_ENCONTRADOS"].ToString());
                }
                // Invoice counts and amounts come from the first row of dtTotales in two groups of
                // six, _GDA and _AUD. Unlike the block above, non-blank cells are converted from
                // the cell object itself rather than from its text. When dtTotales is null, as in
                // every call made without saved totals, all twelve values stay 0.
                if (dtTotales != null && dtTotales.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(dtTotales.Rows[0]["TotalComprobantesProveedores_GDA"].ToString()))
                        TotalComprobantesProveedores = Convert.ToInt32(dtTotales.Rows[0]["TotalComprobantesProveedores_GDA"]);

                    if (!string.IsNullOrEmpty(dtTotales.Rows[0]["MontoTotalProveedores_GDA"].ToString()))
                        TotalMontoProveedores = Convert.ToDouble(dtTotales.Rows[0]["MontoTotalProveedores_GDA"]);

                    if (!string.IsNullOrEmpty(dtTotales.Rows[0]["TotalComprobantesClientes_GDA"].ToString()))
                        TotalComprobantesClientes = Convert.ToInt32(dtTotales.Rows[0]["TotalComprobantesClientes_GDA"]);

                    if (!string.IsNullOrEmpty(dtTotales.Rows[0]["MontoTotalClientes_GDA"].ToString()))
                        TotalMontoClientes = Convert.ToDouble(dtTotales.Rows[0]["MontoTotalClientes_GDA"]);

                    if (!string.IsNullOrEmpty(dtTotales.Rows[0]["TotalComprobantes_GDA"].ToString()))
                        TotalComprobantes = Convert.ToInt32(dtTotales.Rows[0]["TotalComprobantes_GDA"]);

                    if (!string.IsNullOrEmpty(dtTotales.Rows[0]["MontoTotalComprobantes_GDA"].ToString()))
                        TotalMontoComprobantes = Convert.ToDouble(dtTotales.Rows[0]["MontoTotalComprobantes_GDA"]);


                    if (!string.IsNullOrEmpty(dtTotales.Rows[0]["TotalComprobantesProveedores_AUD"].ToString()))
                        TotalComprobantesProveedores_AUD = Convert.ToInt32(dtTotales.Rows[0]["TotalComprobantesProveedores_AUD"]);

                    if (!string.IsNullOrEmpty(dtTotales.Rows[0]["MontoTotalProveedores_AUD"].ToString()))
                        TotalMontoProveedores_AUD = Convert.ToDouble(dtTotales.Rows[0]["MontoTotalProveedores_AUD"]);

                    if (!string.IsNullOrEmpty(dtTotales.Rows[0]["TotalComprobantes_AUD"].ToString()))
                        TotalComprobantes_AUD = Convert.ToInt32(dtTotales.Rows[0]["TotalComprobantes_AUD"]);

                    if (!string.IsNullOrEmpty(dtTotales.Rows[0]["MontoTotalClientes_AUD"].ToString()))
                        TotalMontoClientes_AUD = Convert.ToDouble(dtTotales.Rows[0]["MontoTotalClientes_AUD"]);

                    if (!string.IsNullOrEmpty(dtTotales.Rows[0]["TotalComprobantesClientes_AUD"].ToString()))
                        TotalComprobantesClientes_AUD = Convert.ToInt32(dtTotales.Rows[0]["TotalComprobantesClientes_AUD"]);

                    if (!string.IsNullOrEmpty(dtTotales.Rows[0]["MontoTotalComprobantes_AUD"].ToString()))
                        TotalMontoComprobantes_AUD = Convert.ToDouble(dtTotales.Rows[0]["MontoTotalComprobantes_AUD"]);
                }
                // Every field from here on is overwritten on each call. Saving a loaded entry
                // without totals therefore resets its stored totals, duplicate counts and found
                // counts to 0.
                HistoryInfo.TotalComprobantesProveedores_GDA = TotalComprobantesProveedores;
                HistoryInfo.MontoTotalProveedores_GDA = TotalMontoProveedores;

                HistoryInfo.TotalComprobantesClientes_GDA = TotalComprobantesClientes;
                HistoryInfo.MontoTotalClientes_GDA = TotalMontoClientes;

                HistoryInfo.TotalComprobantes_GDA = TotalComprobantes;
                HistoryInfo.MontoTotalComprobantes_GDA = TotalMontoComprobantes;

                HistoryInfo.TotalComprobantesProveedores_AUD = TotalComprobantesProveedores_AUD;
                HistoryInfo.MontoTotalProveedores_AUD = TotalMontoProveedores_AUD;

                HistoryInfo.TotalComprobantes_AUD = TotalComprobantes_AUD;
                HistoryInfo.MontoTotalClientes_AUD = TotalMontoClientes_AUD;

                HistoryInfo.TotalComprobantesClientes_AUD = TotalComprobantesClientes_AUD;
                HistoryInfo.MontoTotalComprobantes_AUD = TotalMontoComprobantes_AUD;

                HistoryInfo.ClientesDuplicados = ClientesDuplicados;
                HistoryInfo.ProveedoresDuplicados = ProveedoresDuplicados;
                HistoryInfo.RegistrosDuplicados = RegistrosDuplicados;


                HistoryInfo.RegClientesDuplicados = RegClientesDuplicados;
                HistoryInfo.RegProveedoresDuplicados = RegProveedoresDuplicados;

                HistoryInfo.CantidadRFC_SN_Registrar = CantidadRFC_SN_Registrar;

                // By this point each object holds an int, so each conversion yields the value read
                // above, or 0 when the cell was blank or the table was missing.
                if ((CantidadRFCClientes != null) && (CantidadRFCClientes != DBNull.Value))
                    HistoryInfo.CantidadRFCClientes = Convert.ToInt32(CantidadRFCClientes);
                else
                    HistoryInfo.CantidadRFCClientes = 0;

                if (CantidadRFCProveedores != null && CantidadRFCProveedores != DBNull.Value)
                    HistoryInfo.CantidadRFCProveedores = Convert.ToInt32(CantidadRFCProveedores);
                else
                    HistoryInfo.CantidadRFCProveedores = 0;

                if (CantidadEncontrados != null && CantidadEncontrados != DBNull.Value)
                    HistoryInfo.CantidadEncontrados = Convert.ToInt32(CantidadEncontrados);
                else
                    HistoryInfo.CantidadEncontrados = 0;


                // The key passed by the caller replaces any stored key on every call.
                HistoryInfo.ClaveVerificacion = ClaveVerificacion;
                CLS_HistorialVerificacionArticulo69BAL Historial69BAL = new CLS_HistorialVerificacionArticulo69BAL();
                // Save returns the entry id, which is kept in the IdBitacora field and returned to
                // the caller.
                IdBitacora = Historial69BAL.Save(HistoryInfo);
                return IdBitacora;
            }
            catch (Exception Ex)
            {
                // Any failure, including a bad conversion or a failed save, is rethrown as a new
                // Exception that carries only the prefixed message. The original exception type
                // and stack trace are not passed on.
                throw new Exception("GuardarBitacoraVerificacion: " + Ex.Message );
            }
        }
        /// <summary>
        /// Returns the invoice totals table for one origin, module and article from the field data
        /// object; GuardarBitacoraVerificacion reads its first row for the _GDA and _AUD columns.
        /// </summary>
        public DataTable GetTotalInvoices(SqlConnection Connection, CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.InvoicesModule InvoiceModule,CLS_Enums_Info.ArticleType CurrentArt)
        {
            try
            {
                DataTable dtTotales = new DataTable();
                dtTotales = VerificationDAL.GetTotalInvoices(Connection, Origen, InvoiceModule, CurrentArt);
                return dtTotales;
            }
            catch (Exception Ex)
            {
                // Closes the caller's connection before rethrowing with a prefix. The Validate
                // callers close it again in their own catch blocks, and closing an already closed
                // SqlConnection has no further effect.
                Connection.Close();
                throw new Exception("GetTotalInvoices: " + Ex.Message);
            }
        }
        public int ValidateAndDeleteTableTEMP(string TableName)
        {
            // Pass-through to the field data object; its integer result is returned unchanged.
            return VerificationDAL.ValidateAndDeleteTableTEMP(TableName);
        }
        public int ValidateAndDeleteTableTEMP(string TableName,SqlConnection _Connection)
        {
            // Same as the overload above, but it runs over a connection supplied by the caller
            // instead of the data object's own settings.
            return VerificationDAL.ValidateAndDeleteTableTEMP(TableName,_Connection);
        }
        public string CreateTableTMP(DataTable dt, string TableName, SqlConnection _Connection)
        {
            // Pass-through that creates a temporary table shaped like dt on the given connection
            // and returns the data object's string result.
            return VerificationDAL.CreateTableTMP(dt, TableName, _Connection);
        }
        public void BulkInsert(DataTable dt, string TableName, SqlConnection _Connection)
        {
            // Pass-through that loads the rows of dt into TableName over the given connection.
            VerificationDAL.BulkInsert(dt, TableName,_Connection);
        }
        /// <summary>
        /// Checks a pasted RFC list against article 69. It leaves the RFCs in #RFCs and the matches
        /// in #LN69_TMP on Connection, then logs the run. Connection is passed by ref but is never
        /// reassigned. On failure both connections are closed, the error text is logged to the same
        /// history entry, and a prefixed exception is thrown.
        /// </summary>
        public void ValidateIndividualArticulo69(CLS_Enums_Info.OriginType Origen, string RFcs, CLS_Enums_Info.VerificationType TipoVerificacion, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OrigenVerificacion, string ClaveVerificacion)
        {
            string OkColumn = "OK";
            string[] Lista_RFCs;
            DataTable dtVerifyRFCs = new DataTable();
            DataTable ds = new DataTable();
            DataTable Summary = new DataTable("Summary");
            string DateTime = string.Empty;
            DataTable dtRFC = new DataTable();
            // Single-column table that receives the parsed RFCs and is bulk-loaded into #RFCs on
            // every connection used for the check.
            dtRFC.Columns.Add("RFC", typeof(string));
            DataTable dtTotales = new DataTable();
            DataTable dtAud = new DataTable();
            // Starts as an unopened connection, so the Close in the catch block has an object to
            // call even when no project connection was opened.
            SqlConnection Conexion_PN = new SqlConnection();
            CLS_ConfiguracionLNBAL Config69BAL = new CLS_ConfiguracionLNBAL();
            // The configuration is read before the try block. A failure here escapes without
            // closing connections or writing a history entry. Its download directory and project
            // id steer the rest of the method.
            CLS_ConfiguracionLNInfo Config69Info = Config69BAL.GetGeneralConfigInfo();
            int TotalRegistros = 0;
            try
            {
                // Only "\r\n" separates entries, so a list joined with bare "\n" arrives as a
                // single entry. Split never returns null or an empty array, so the block runs for
                // any non-null text, while a null RFcs throws into the catch.
                Lista_RFCs = RFcs.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                if (Lista_RFCs != null && Lista_RFCs.Length > 0)
                {
                    TotalRegistros = 0;
                    foreach (string RFC in Lista_RFCs)
                    {
                        // Empty entries, such as the one after a trailing line break, are skipped,
                        // and the rest are trimmed. A whitespace-only entry passes this check and
                        // is added as an empty string. Example: "AAA\r\n\r\nBBB " gives the rows
                        // AAA and BBB, so TotalRegistros is 2.
                        if (!string.IsNullOrEmpty(RFC))
                        {
                            DataRow dr = dtRFC.NewRow();
                            dr["RFC"] = RFC.Trim();
                            dtRFC.Rows.Add(dr);
                        }
                    }
                    TotalRegistros = dtRFC.Rows.Count;
                    string Lista_Registros_NO_Procesados = string.Empty;
                    CLS_Articulo69BAL BookA69BAL = new CLS_Articulo69BAL();
                    // This local data object hides the field of the same name; the checks below
                    // run through it.
                    CLS_VerificationDAL VerificationDAL = new CLS_VerificationDAL();
                    Funciones.Funciones BusinessFunciones = new Funciones.Funciones();
                    DataTable dtProcess = new DataTable();
                    string tmp = "#LN69_TMP";
                    // The local list file sits in the configured download directory. It is read
                    // before the branch, so a missing or unreadable file fails the web service
                    // path as well. ds1 is later passed to CreateTableTMP and BulkIns together
                    // with the matches.
                    string XMLPath = Config69Info.DirDescargaXML + @"\LN69_Local.xml";
                    DataSet ds1 = new DataSet();
                    ds1.ReadXml(XMLPath);
                    // Holds the logged-in user's initials, or a fixed fallback string when no user
                    // is set.
                    if (GLOBAL.gUsuario != null)
                        Lista_Registros_NO_Procesados = GLOBAL.gUsuario.Iniciales;
                    else
                        Lista_Registros_NO_Procesados = "LORVAVEX";
                    // Local path: when a project id is configured, the check first runs on a
                    // separate connection built for that project. The caller's connection is used
                    // for the check only when that produced no rows or when no project is
                    // configured.
                    if (TipoVerificacion == CLS_Enums_Info.VerificationType.Local)
                    {
                        CLS_DownloadDAL download = new CLS_DownloadDAL();
                        if (Config69Info.IdProject > 0)
                        {
                            string CN = BusinessFunciones.NewConnectionString(Config69Info.IdProject);
                            Conexion_PN = new SqlConnection(CN);
                            Conexion_PN.Open();
                            // A table named with # belongs to one SQL Server session, so the RFCs
                            // are staged on this connection just before the check runs on it, and
                            // staged again on Connection below.
                            download.CreateTableRFCIndividual("#RFCs", Conexion_PN);
                            download.BulkInsIndividual(dtRFC, "#RFCs", Conexion_PN);
                            dtVerifyRFCs = VerificationDAL.ValidateListArticle69_V2(XMLPath, Conexion_PN, CN);
                            // Closed right after the check; only the returned table is carried
                            // forward.
                            Conexion_PN.Close();
                        }
                        // Staged on the caller's connection in every case, whether or not the
                        // project check ran.
                        download.CreateTableRFCIndividual("#RFCs", Connection);
                        download.BulkInsIndividual(dtRFC, "#RFCs", Connection);
                        if (dtVerifyRFCs == null || dtVerifyRFCs.Rows.Count == 0)
                            dtVerifyRFCs = VerificationDAL.ValidateListArticle69_V2(XMLPath, Connection, ConnectionString);


                        // The match table is created from the schema in ds1 and filled from
                        // dtVerifyRFCs after both checks, so it holds whichever result was kept.
                        download.CreateTableTMP(ds1, tmp, Connection);
                        download.BulkIns(dtVerifyRFCs, tmp, ds1, Connection);

                    }
                    else
                    {
                        // Web service path: the RFC list is sent as DataSet XML in a SOAP call
                        // that carries an authentication header.
                        ValidateRFCNASA.ValidacionWebService WSvalidate = new ValidateRFCNASA.ValidacionWebService();
                        ValidateRFCNASA.AuthSoapHd authHD = new ValidateRFCNASA.AuthSoapHd();
                        authHD.UserName = "YOUR_SERVICE_USER";
                        authHD.Password = "YOUR_SERVICE_PASSWORD";
                        CLS_DownloadDAL download = new CLS_DownloadDAL();
                        int i = 5;
                        string Mensaje400 = string.Empty;
                        bool Error400 = true;

                        // Naming the table RFCS sets the element name that GetXml writes for each
                        // row. Adding dtRFC to this DataSet does not stop it from being
                        // bulk-loaded later.
                        dtRFC.TableName = "RFCS";
                        DataSet dsRFCs = new DataSet();
                        dsRFCs.Tables.Add(dtRFC);
                        string cSDoctXml = dsRFCs.GetXml();
                        // Up to five attempts are made. Every failure waits 5 s before the loop
                        // checks again, including the last one, so five failures spend about 25 s
                        // sleeping. If all five fail, the last error text kept in Mensaje400 is
                        // thrown after the loop and the staging below does not run.
                        while (Error400 && i > 0)
                        {
                            try
                            {
                                // The header, the XML document and the timeout are set again on
                                // every attempt, so each retry sends the same request.
                                WSvalidate.AuthSoapHdValue = authHD;
                                System.Xml.XmlDocument docFacturas = new System.Xml.XmlDocument();
                                docFacturas.LoadXml(cSDoctXml);
                                // A timeout of -1 lets the call wait without a time limit, so an
                                // attempt ends only when the call returns or throws.
                                WSvalidate.Timeout = -1;
                                dtVerifyRFCs = WSvalidate.ValidateListArticle69_V2(docFacturas);
                                Error400 = false;
                            }
                            catch (Exception ex)
                            {
                                Mensaje400 = ex.Message;
                                i = i - 1;
                                System.Threading.Thread.Sleep(5000);
                            }
                        }
                        if (Error400)
                            throw new Exception(Mensaje400);

                        // Unlike the local path, the matches are staged before the RFC list, and
                        // both go only to the caller's connection.
                        download.CreateTableTMP(ds1, tmp, Connection);
                        download.BulkIns(dtVerifyRFCs, tmp, ds1, Connection);
                        download.CreateTableRFCIndividual("#RFCs", Connection);
                        download.BulkInsIndividual(dtRFC, "#RFCs", Connection);
                    }
                    // With Guardar, the invoice totals are read on the same connection and stored;
                    // otherwise the entry is saved with every total at 0. A failure in
                    // GetTotalInvoices closes Connection and reaches the catch below.
                    if (SaveInvoiceV == CLS_Enums_Info.SaveInvoiceTotals.Guardar)
                    {
                        dtTotales = GetTotalInvoices(Connection, Origen, InvoiceModule, CLS_Enums_Info.ArticleType.Articulo69);
                        GuardarBitacoraVerificacion(TotalRegistros, OkColumn, "VerificacionIndividual", CLS_Enums_Info.ArticleType.Articulo69, null, IdB, dtTotales, OrigenVerificacion, false,ClaveVerificacion);
                    }
                    else
                    {
                        GuardarBitacoraVerificacion(TotalRegistros, OkColumn, "VerificacionIndividual", CLS_Enums_Info.ArticleType.Articulo69, null, IdB, null, OrigenVerificacion, false, ClaveVerificacion);
                    }
                }
            }
            catch (Exception Ex)
            {
                // Both connections are closed before the error is logged. Closing an already
                // closed SqlConnection has no effect, which covers a project connection that was
                // already closed after its check.
                Connection.Close();
                if (Config69Info.IdProject > 0)
                    Conexion_PN.Close();
                // The exception text becomes the entry's message and the totals are reset to 0. If
                // this logging throws, its exception replaces the prefixed one below.
                GuardarBitacoraVerificacion(TotalRegistros, Ex.Message, "VerificacionIndividual", CLS_Enums_Info.ArticleType.Articulo69, null, IdB, null, OrigenVerificacion, false, ClaveVerificacion);
                throw new Exception("ValidateIndividualArticulo69: " + Ex.Message);
            }
        }
        /// <summary>
        /// Like the individual check, but the RFCs come from GetSuppliersOrClient or
        /// GetSuppliersAndClient on Connection, and after staging the matches are booked with
        /// InsertBookA69. TotalRegistros is the number of rows those reads return, so the logged
        /// count covers every RFC checked.
        /// </summary>
        public void ValidateGeneralArticulo69ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OrigenVerificacion, string ClaveVerificacion)
        {
            SqlConnection Conexion_PN = new SqlConnection();
            CLS_ConfiguracionLNBAL Config69BAL = new CLS_ConfiguracionLNBAL();
            CLS_ConfiguracionLNInfo Config69Info = Config69BAL.GetGeneralConfigInfo();
            DataTable dtVerifyRFCs = new DataTable();
            string OkColumn = "OK";
            string Lista_Registros_NO_Procesados = string.Empty;
            CLS_Articulo69BAL BookA69BAL = new CLS_Articulo69BAL();
            CLS_VerificationDAL VerificationDAL = new CLS_VerificationDAL();
            Funciones.Funciones BusinessFunciones = new Funciones.Funciones();
            DataTable ds = new DataTable();

            DataTable dtRFC = new DataTable();
            dtRFC.Columns.Add("RFC", typeof(string));

            DataTable dtTotales = new DataTable();
            DataTable dtAud = new DataTable();
            int TotalRegistros = 0;
            try
            {
                // The same list file and temporary table name as the individual article 69 check.
                string XMLPath = Config69Info.DirDescargaXML + @"\LN69_Local.xml";
                string tmp = "#LN69_TMP";
                if (GLOBAL.gUsuario != null)
                    Lista_Registros_NO_Procesados = GLOBAL.gUsuario.Iniciales;
                else
                    Lista_Registros_NO_Procesados = "LORVAVEX";
                DataTable dtGetTableSuppliers = new DataTable();
                DataTable dtVerifyRFCA69 = new DataTable();
                CLS_DownloadDAL download = new CLS_DownloadDAL();
                CLS_Articulo69DAL BusinessLayer = new CLS_Articulo69DAL();
                // Ambos selects the combined read; any other origin is passed unchanged to the
                // single-origin read.
                if (Origen != CLS_Enums_Info.OriginType.Ambos)
                    dtGetTableSuppliers = BusinessLayer.GetSuppliersOrClient(Origen, Connection);
                else
                    dtGetTableSuppliers = BusinessLayer.GetSuppliersAndClient(Connection);

                // Renamed to RFCS so the web service receives rows under the same element name as
                // in the individual check.
                dtGetTableSuppliers.TableName = "RFCS";
                TotalRegistros = dtGetTableSuppliers.Rows.Count;
                DataSet ds1 = new DataSet();
                // Read after the count is set, so a missing list file is logged with the real RFC
                // count.
                ds1.ReadXml(XMLPath);

                if (TipoVerificacion == CLS_Enums_Info.VerificationType.Local)
                {
                    // Same project-first rule as the individual check, using the database RFC list
                    // in place of the pasted one.
                    if (Config69Info.IdProject > 0)
                    {
                        string CN = BusinessFunciones.NewConnectionString(Config69Info.IdProject);
                        Conexion_PN = new SqlConnection(CN);
                        Conexion_PN.Open();
                        download.CreateTableRFCIndividual("#RFCs", Conexion_PN);
                        download.BulkInsIndividual(dtGetTableSuppliers, "#RFCs", Conexion_PN);
                        dtVerifyRFCs = VerificationDAL.ValidateListArticle69_V2(XMLPath, Conexion_PN, CN);
                        Conexion_PN.Close();
                    }
                    download.CreateTableRFCIndividual("#RFCs", Connection);
                    download.BulkInsIndividual(dtGetTableSuppliers, "#RFCs", Connection);
                    // Falls back to the caller's connection when the project check returned no
                    // rows or did not run; the connection string again comes from the class
                    // property.
                    if (dtVerifyRFCs == null || dtVerifyRFCs.Rows.Count == 0)
                        dtVerifyRFCs = VerificationDAL.ValidateListArticle69_V2(XMLPath, Connection, ConnectionString);
                    download.CreateTableTMP(ds1, tmp, Connection);
                    download.BulkIns(dtVerifyRFCs, tmp, ds1, Connection);

                    // Runs only after #RFCs and #LN69_TMP have been staged on Connection, and
                    // receives the user initials chosen above.
                    dtVerifyRFCA69 = BookA69BAL.InsertBookA69(Origen, Lista_Registros_NO_Procesados, Connection);

                }
                else
                {
                    // dtGetTableSuppliers joins this DataSet only on this path. A DataTable can
                    // belong to one DataSet at a time, so it must not be added to another one
                    // later in this method.
                    DataSet dsRFCs = new DataSet();
                    dsRFCs.Tables.Add(dtGetTableSuppliers);
                    string cSDoctXml = dsRFCs.GetXml();
                    ValidateRFCNASA.ValidacionWebService WSvalidate = new ValidateRFCNASA.ValidacionWebService();
                    ValidateRFCNASA.AuthSoapHd authHD = new ValidateRFCNASA.AuthSoapHd();
                    authHD.UserName = "YOUR_SERVICE_USER";
                    authHD.Password = "YOUR_SERVICE_PASSWORD";
                    CLS_DownloadDAL download2 = new CLS_DownloadDAL();
                    int iteraciones = 5;
                    string Mensaje400 = string.Empty;
                    bool Error400 = true;
                    // The retry rule is the same as in the individual check: five attempts with 5
                    // s waits. If every attempt fails, the last error is thrown before staging.
                    while (Error400 && iteraciones > 0)
                    {
                        try
                        {
                            WSvalidate.AuthSoapHdValue = authHD;
                            System.Xml.XmlDocument docFacturas = new System.Xml.XmlDocument();
                            docFacturas.LoadXml(cSDoctXml);
                            WSvalidate.Timeout = -1;
                            dtVerifyRFCs = WSvalidate.ValidateListArticle69_V2(docFacturas);
                            Error400 = false;
                        }
                        catch (Exception ex)
                        {
                            Mensaje400 = ex.Message;
                            iteraciones = iteraciones - 1;
                            System.Threading.Thread.Sleep(5000);
                        }
                    }
                    if (Error400)
                        throw new Exception(Mensaje400);

                    // Staging and booking use the second download object, but the same connection
                    // and the same order as the local path.
                    download2.CreateTableRFCIndividual("#RFCs", Connection);
                    download2.BulkInsIndividual(dtGetTableSuppliers, "#RFCs", Connection);
                    download2.CreateTableTMP(ds1, tmp, Connection);
                    download2.BulkIns(dtVerifyRFCs, tmp, ds1, Connection);
                    dtVerifyRFCA69 = BookA69BAL.InsertBookA69(Origen, Lista_Registros_NO_Procesados, Connection);
                }
                if (SaveInvoiceV == CLS_Enums_Info.SaveInvoiceTotals.Guardar)
                {
                    dtTotales = GetTotalInvoices(Connection, Origen, InvoiceModule,CLS_Enums_Info.ArticleType.Articulo69);
                    // The general action is stored only when the entry has none yet; the same IdB
                    // links this call to the error entry in the catch.
                    GuardarBitacoraVerificacion(TotalRegistros, OkColumn, "VerificacionGeneral", CLS_Enums_Info.ArticleType.Articulo69, null, IdB, dtTotales, OrigenVerificacion,false,ClaveVerificacion);
                }
                else
                {
                    GuardarBitacoraVerificacion(TotalRegistros, OkColumn, "VerificacionGeneral", CLS_Enums_Info.ArticleType.Articulo69, null, IdB, null, OrigenVerificacion, false, ClaveVerificacion);
                }

                
            }
            catch (Exception Ex)
            {
                Connection.Close();
                if (Config69Info.IdProject > 0)
                    Conexion_PN.Close();
                GuardarBitacoraVerificacion(TotalRegistros, Ex.Message, "VerificacionGeneral", CLS_Enums_Info.ArticleType.Articulo69, null, IdB, null, OrigenVerificacion, false, ClaveVerificacion);
                throw new Exception("ValidateGeneralArticulo69ByList: " + Ex.Message);
            }
        }
        /// <summary>
        /// The article 69B counterpart of ValidateIndividualArticulo69, with the same parsing,
        /// staging and logging, but using LN69B_Local.xml, the #LN69B_TMP table and the 69B
        /// validation calls.
        /// </summary>
        public void ValidateIndividualArticulo69B(CLS_Enums_Info.OriginType Origen, string RFcs, CLS_Enums_Info.VerificationType TipoVerificacion,
            ref SqlConnection Connection,int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule,
            CLS_Enums_Info.OriginVerification OrigenVerificaion, string ClaveVerificacion)
        {
            string OkColumn = "OK";
            string[] Lista_RFCs;
            DataTable dtVerifyRFCs = new DataTable();
            DataTable ds = new DataTable();
            DataTable Summary = new DataTable("Summary");
            string DateTime = string.Empty;
            DataTable dtRFC = new DataTable();
            dtRFC.Columns.Add("RFC", typeof(string));

            DataTable dtTotales = new DataTable();
            DataTable dtAud = new DataTable();
            SqlConnection Conexion_PN = new SqlConnection();
            CLS_ConfiguracionLNBAL Config69BAL = new CLS_ConfiguracionLNBAL();
            CLS_ConfiguracionLNInfo Config69Info = Config69BAL.GetGeneralConfigInfo();
            int TotalRegistros = 0;
            try
            {
                // Parsed exactly as in the article 69 check: "\r\n" separators, empty entries
                // skipped, the rest trimmed.
                Lista_RFCs = RFcs.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                if (Lista_RFCs != null && Lista_RFCs.Length > 0)
                {
                    foreach (string RFC in Lista_RFCs)
                    {
                        if (!string.IsNullOrEmpty(RFC))
                        {
                            DataRow dr = dtRFC.NewRow();
                            dr["RFC"] = RFC.Trim();
                            dtRFC.Rows.Add(dr);
                        }
                    }

                    string Lista_Registros_NO_Procesados = string.Empty;
                    CLS_Articulo69B_BAL BookA69BAL = new CLS_Articulo69B_BAL();
                    CLS_VerificationDAL VerificationDAL = new CLS_VerificationDAL();
                    Funciones.Funciones BusinessFunciones = new Funciones.Funciones();
                    DataTable dtProcess = new DataTable();
                    string tmp = "#LN69B_TMP";
                    string XMLPath = Config69Info.DirDescargaXML + @"\LN69B_Local.xml";
                    DataSet ds1 = new DataSet();
                    ds1.ReadXml(XMLPath);
                    // The count is set only after the list file is read, so when reading fails the
                    // error entry is logged with a count of 0.
                    TotalRegistros = dtRFC.Rows.Count;
                    if (GLOBAL.gUsuario != null)
                        Lista_Registros_NO_Procesados = GLOBAL.gUsuario.Iniciales;
                    else
                        Lista_Registros_NO_Procesados = "LORVAVEX";
                    if (TipoVerificacion == CLS_Enums_Info.VerificationType.Local)
                    {
                        CLS_DownloadDAL download = new CLS_DownloadDAL();
                        // A configured project is checked first on its own connection, which is
                        // closed right afterwards.
                        if (Config69Info.IdProject > 0)
                        {
                            string CN = BusinessFunciones.NewConnectionString(Config69Info.IdProject);
                            Conexion_PN = new SqlConnection(CN);
                            Conexion_PN.Open();
                            download.CreateTableRFCIndividual("#RFCs", Conexion_PN);
                            download.BulkInsIndividual(dtRFC, "#RFCs", Conexion_PN);
                            dtVerifyRFCs = VerificationDAL.ValidateListArticle69B_V2(XMLPath, Conexion_PN, CN);
                            Conexion_PN.Close();
                        }
                        download.CreateTableRFCIndividual("#RFCs", Connection);
                        download.BulkInsIndividual(dtRFC, "#RFCs", Connection);
                        if (dtVerifyRFCs == null || dtVerifyRFCs.Rows.Count == 0)
                            dtVerifyRFCs = VerificationDAL.ValidateListArticle69B_V2(XMLPath, Connection, ConnectionString);
                        download.CreateTableTMP(ds1, tmp, Connection);
                        download.BulkIns(dtVerifyRFCs, tmp, ds1, Connection);
                    }
                    else
                    {
                        ValidateRFCNASA.ValidacionWebService WSvalidate = new ValidateRFCNASA.ValidacionWebService();
                        ValidateRFCNASA.AuthSoapHd authHD = new ValidateRFCNASA.AuthSoapHd();
                        authHD.UserName = "YOUR_SERVICE_USER";
                        authHD.Password = "YOUR_SERVICE_PASSWORD";
                        CLS_DownloadDAL download = new CLS_DownloadDAL();
                        int i = 5;
                        string Mensaje400 = string.Empty;
                        bool Error400 = true;

                        dtRFC.TableName = "RFCS";
                        DataSet dsRFCs = new DataSet();
                        dsRFCs.Tables.Add(dtRFC);
                        string cSDoctXml = dsRFCs.GetXml();
                        // Five attempts with 5 s waits; after the last failure the last error text
                        // is thrown.
                        while (Error400 && i > 0)
                        {
                            try
                            {
                                WSvalidate.AuthSoapHdValue = authHD;
                                System.Xml.XmlDocument docFacturas = new System.Xml.XmlDocument();
                                docFacturas.LoadXml(cSDoctXml);
                                WSvalidate.Timeout = -1;
                                // Calls the 69B list operation inside the same five-attempt loop.
                                dtVerifyRFCs = WSvalidate.ValidateListArticle69B_V2(docFacturas);
                                Error400 = false;
                            }
                            catch (Exception ex)
                            {
                                Mensaje400 = ex.Message;
                                i = i - 1;
                                System.Threading.Thread.Sleep(5000);
                            }
                        }
                        if (Error400)
                            throw new Exception(Mensaje400);

                        // The matches are staged first, then the RFC list, as in the article 69
                        // web service path.
                        download.CreateTableTMP(ds1, tmp, Connection);
                        download.BulkIns(dtVerifyRFCs, tmp, ds1, Connection);
                        download.CreateTableRFCIndividual("#RFCs", Connection);
                        download.BulkInsIndividual(dtRFC, "#RFCs", Connection);
                    }
                    if (SaveInvoiceV == CLS_Enums_Info.SaveInvoiceTotals.Guardar)
                    {
                        // Totals are read for article 69B, so the stored invoice figures match
                        // this article.
                        dtTotales = GetTotalInvoices(Connection, Origen, InvoiceModule, CLS_Enums_Info.ArticleType.Articulo69B);
                        GuardarBitacoraVerificacion(TotalRegistros, OkColumn, "VerificacionIndividual", CLS_Enums_Info.ArticleType.Articulo69B, null, IdB, dtTotales, OrigenVerificaion,false,ClaveVerificacion);
                    }
                    else
                    {
                        GuardarBitacoraVerificacion(TotalRegistros, OkColumn, "VerificacionIndividual", CLS_Enums_Info.ArticleType.Articulo69B, null, IdB, null, OrigenVerificaion, false, ClaveVerificacion);
                    }
                }
            }
            catch (Exception Ex)
            {
                Connection.Close();
                if (Config69Info.IdProject > 0)
                    Conexion_PN.Close();
                // The error is logged as article 69B with the individual action before the
                // exception is rethrown.
                GuardarBitacoraVerificacion(TotalRegistros, Ex.Message, "VerificacionIndividual", CLS_Enums_Info.ArticleType.Articulo69B, null, IdB, null, OrigenVerificaion, false, ClaveVerificacion);
                throw new Exception("ValidateIndividualArticulo69: " + Ex.Message);
            }
        }
        /// <summary>
        /// The article 69B counterpart of the general check. The RFCs come from the same supplier
        /// and client reads as for 69, the matches go to #LN69B_TMP, and InsertBookA69B books them
        /// with the user initials.
        /// </summary>
        public void ValidateGeneralArticulo69B_ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion,
            ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule,
            CLS_Enums_Info.OriginVerification OriginVerification, string ClaveVerificacion)
        {
            SqlConnection Conexion_PN = new SqlConnection();
            CLS_ConfiguracionLNBAL Config69BAL = new CLS_ConfiguracionLNBAL();
            CLS_ConfiguracionLNInfo Config69Info = Config69BAL.GetGeneralConfigInfo();
            string OkColumn = "OK";
            DataTable dtProcess = new DataTable();
            string Lista_Registros_NO_Procesados = string.Empty;
            CLS_Articulo69B_BAL BookA69B_BAL = new CLS_Articulo69B_BAL();
            CLS_VerificationDAL VerificationDAL = new CLS_VerificationDAL();
            Funciones.Funciones BusinessFunciones = new Funciones.Funciones();
            DataTable ds = new DataTable();
            DataTable dtVerifyRFCs = new DataTable();

            DataTable dtRFC = new DataTable();
            dtRFC.Columns.Add("RFC", typeof(string));

            DataTable dtTotales = new DataTable();
            DataTable dtAud = new DataTable();
            int TotalRegistros = 0;
            try
            {
                string XMLPath = Config69Info.DirDescargaXML + @"\LN69B_Local.xml";
                string tmp = "#LN69B_TMP";

                CLS_DownloadDAL download = new CLS_DownloadDAL();
                CLS_Articulo69DAL BusinessLayer = new CLS_Articulo69DAL();
                DataTable dtGetTableSuppliers = new DataTable();
                if (Origen != CLS_Enums_Info.OriginType.Ambos)
                    dtGetTableSuppliers = BusinessLayer.GetSuppliersOrClient(Origen, Connection);
                else
                    dtGetTableSuppliers = BusinessLayer.GetSuppliersAndClient(Connection);

                dtGetTableSuppliers.TableName = "RFCS";
                DataSet ds1 = new DataSet();
                ds1.ReadXml(XMLPath);
                // Counted after the list file is read, so a missing file is logged with a count of
                // 0, unlike the article 69 general check.
                TotalRegistros = dtGetTableSuppliers.Rows.Count;
                if (GLOBAL.gUsuario != null)
                    Lista_Registros_NO_Procesados = GLOBAL.gUsuario.Iniciales;
                else
                    Lista_Registros_NO_Procesados = "LORVAVEX";
                // The local path uses the same project-first rule and fallback as the other
                // checks.
                if (TipoVerificacion == CLS_Enums_Info.VerificationType.Local)
                {
                    if (Config69Info.IdProject > 0)
                    {
                        string CN = BusinessFunciones.NewConnectionString(Config69Info.IdProject);
                        Conexion_PN = new SqlConnection(CN);
                        Conexion_PN.Open();
                        download.CreateTableRFCIndividual("#RFCs", Conexion_PN);
                        download.BulkInsIndividual(dtGetTableSuppliers, "#RFCs", Conexion_PN);
                        dtVerifyRFCs = VerificationDAL.ValidateListArticle69B_V2(XMLPath, Conexion_PN, CN);
                        Conexion_PN.Close();
                    }
                    download.CreateTableRFCIndividual("#RFCs", Connection);
                    download.BulkInsIndividual(dtGetTableSuppliers, "#RFCs", Connection);
                    if (dtVerifyRFCs == null || dtVerifyRFCs.Rows.Count == 0)
                        dtVerifyRFCs = VerificationDAL.ValidateListArticle69B_V2(XMLPath, Connection, ConnectionString);
                    download.CreateTableTMP(ds1, tmp, Connection);
                    download.BulkIns(dtVerifyRFCs, tmp, ds1, Connection);

                    // Booking runs after #RFCs and #LN69B_TMP have been staged on Connection; its
                    // result is kept in dtAud.
                    dtAud = BookA69B_BAL.InsertBookA69B(Origen, Lista_Registros_NO_Procesados, Connection);

                }
                else
                {
                    DataSet dsRFCs = new DataSet();
                    dsRFCs.Tables.Add(dtGetTableSuppliers);
                    string cSDoctXml = dsRFCs.GetXml();
                    ValidateRFCNASA.ValidacionWebService WSvalidate = new ValidateRFCNASA.ValidacionWebService();
                    ValidateRFCNASA.AuthSoapHd authHD = new ValidateRFCNASA.AuthSoapHd();
                    authHD.UserName = "YOUR_SERVICE_USER";
                    authHD.Password = "YOUR_SERVICE_PASSWORD";
                    CLS_DownloadDAL download2 = new CLS_DownloadDAL();
                    int iteraciones = 5;
                    string Mensaje400 = string.Empty;
                    bool Error400 = true;
                    // Five attempts with 5 s waits; if all fail, the last error is thrown before
                    // the staging below.
                    while (Error400 && iteraciones > 0)
                    {
                        try
                        {
                            WSvalidate.AuthSoapHdValue = authHD;
                            System.Xml.XmlDocument docFacturas = new System.Xml.XmlDocument();
                            docFacturas.LoadXml(cSDoctXml);
                            WSvalidate.Timeout = -1;
                            dtVerifyRFCs = WSvalidate.ValidateListArticle69B_V2(docFacturas);
                            Error400 = false;
                        }
                        catch (Exception ex)
                        {
                            Mensaje400 = ex.Message;
                            iteraciones = iteraciones - 1;
                            System.Threading.Thread.Sleep(5000);
                        }
                    }
                    if (Error400)
                        throw new Exception(Mensaje400);
                    // Both temporary tables are staged on the caller's connection before booking,
                    // with the RFCs first.
                    download2.CreateTableRFCIndividual("#RFCs", Connection);
                    download2.BulkInsIndividual(dtGetTableSuppliers, "#RFCs", Connection);
                    download2.CreateTableTMP(ds1, tmp, Connection);
                    download2.BulkIns(dtVerifyRFCs, tmp, ds1, Connection);

                    dtAud = BookA69B_BAL.InsertBookA69B(Origen, Lista_Registros_NO_Procesados, Connection);
                }
                if (SaveInvoiceV == CLS_Enums_Info.SaveInvoiceTotals.Guardar)
                {
                    dtTotales = GetTotalInvoices(Connection, Origen, InvoiceModule, CLS_Enums_Info.ArticleType.Articulo69B);
                    // Logged as article 69B with the general action, using totals read for 69B.
                    GuardarBitacoraVerificacion(TotalRegistros, OkColumn, "VerificacionGeneral", CLS_Enums_Info.ArticleType.Articulo69B, null, IdB, dtTotales, OriginVerification,false,ClaveVerificacion);
                }
                else
                {
                    GuardarBitacoraVerificacion(TotalRegistros, OkColumn, "VerificacionGeneral", CLS_Enums_Info.ArticleType.Articulo69B, null, IdB, null, OriginVerification, false, ClaveVerificacion);
                }
                
            }
            catch (Exception Ex)
            {
                Connection.Close();
                if (Config69Info.IdProject > 0)
                    Conexion_PN.Close();
                // Logged with the general action and article 69B, so the error lands on the same
                // entry as the success path.
                GuardarBitacoraVerificacion(TotalRegistros, Ex.Message, "VerificacionGeneral", CLS_Enums_Info.ArticleType.Articulo69B, null, IdB, null, OriginVerification, false, ClaveVerificacion);
                throw new Exception("ValidateGeneralArticulo69B_ByList: " + Ex.Message);
            }
        }
        /// <summary>
        /// Devuelve una lista con el DataSet del acuse (tabla del articulo y registros seleccionados)
        /// y la ruta del reporte correspondiente.
        /// </summary>
        public List<Object> AcuseVerificacion69(string Acuse, DataTable dt, CLS_Enums_Info.ArticleType CurrentArticle,GridCheckBoxRowSelector TempGridCheckMark,string FechaVerificacion)
        {
            try
            {
                // The list always holds two items: the acknowledgement DataSet at index 0 and the
                // report description at index 1. It is returned even when no row was selected.
                List<Object> AcuseEntrega = new List<Object>();
                DataSet dsAcuse = null;
                string RutaTemporales = string.Empty;
                dsAcuse = AcuseRegistros(Acuse, dt,CurrentArticle,TempGridCheckMark, FechaVerificacion);

                CLS_ReportsBAL ReportsBAL = new CLS_ReportsBAL();
                
                AcuseEntrega.Add(dsAcuse);
                string Layout_Name = string.Empty;
                // Any article other than 69 uses the 69B layout, including the DOF and
                // notification types.
                if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                    Layout_Name = "AcuseVerificacionArt69";
                else
                    Layout_Name = "AcuseVerificacionArt69B";
                string Descripcion_Rpt69 = ReportsBAL.LookForReportRPT(Layout_Name);
                AcuseEntrega.Add(Descripcion_Rpt69);
                
                // dsAcuse is never null here, because AcuseRegistros either returns a DataSet or
                // throws. The XML copy is written only when at least one row was selected.
                if (dsAcuse != null && dsAcuse.Tables["ValidatedRFCs"].Rows.Count > 0)
                {
                    // The copy goes to a Temp folder next to the executable, named after Acuse,
                    // and WriteXml replaces any earlier file with the same name.
                    RutaTemporales = System.Windows.Forms.Application.StartupPath + @"\Temp";
                    try
                    {
                        // Any error while creating the folder or writing the file is swallowed, so
                        // the list is still returned without the XML copy.
                        if (!System.IO.Directory.Exists(RutaTemporales))
                            System.IO.Directory.CreateDirectory(RutaTemporales);
                        if (System.IO.Directory.Exists(RutaTemporales))
                            dsAcuse.WriteXml(RutaTemporales + @"\" + Acuse + ".xml");
                    }
                    catch (Exception)
                    {
                    }
                   
                }
                else
                {
                    // Shown when no row was selected; the caller still receives the list, with an
                    // empty ValidatedRFCs table.
                    System.Windows.Forms.MessageBox.Show("No se ha seleccionado registros para visualizar.", "Acuse de Verificación", System.Windows.Forms.MessageBoxButtons.OK);
                }
                return AcuseEntrega;
            }
            catch (Exception Ex)
            {
                throw new Exception("AcuseVerificacion69: " + Ex.Message);
            }
        }
        /// <summary>
        /// Devuelve Dataset, que contiene el acuse y el contenido de la grilla
        /// </summary>
        public DataSet AcuseRegistros(string Acuse, DataTable dt, CLS_Enums_Info.ArticleType CurrentArticle, GridCheckBoxRowSelector TempGridCheckMark, string FechaVerificacion)
        {
            try
            {
                // The DataSet is named after Acuse and holds two tables: TipoArticulo, with one
                // row of date and article, and ValidatedRFCs, with the selected rows.
                DataSet dsAcuse = new DataSet(Acuse);
                DataTable ValidatedRFCs = dt;
                DataTable TipoArticulo = new DataTable("TipoArticulo");
                DataTable ValidatedRFCs2 = new DataTable("ValidatedRFCs");
                string articulo = string.Empty;
                // Clone copies only the columns of dt. The selected rows are added below with
                // ImportRow, which copies values into same-named columns together with the row
                // state.
                ValidatedRFCs2 = dt.Clone();
                ValidatedRFCs2.TableName = "ValidatedRFCs";
                TipoArticulo.Columns.Add("FechaProcesoVerificacion");
                TipoArticulo.Columns.Add("Articulo");
              
                DataRow dr = TipoArticulo.NewRow();
                // Articulo69 gives "69"; every other article, including the DOF and notification
                // types, gives "69B".
                if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                {
                    dr["Articulo"] = "69";
                    articulo = "69";
                }
                else 
                {
                    dr["Articulo"] = "69B";
                    articulo = "69B";
                }
                // The date is stored as the caller's text. Both TipoArticulo columns are strings,
                // so a blank date later becomes ".".
                dr["FechaProcesoVerificacion"] = FechaVerificacion;
                TipoArticulo.Rows.Add(dr);
                dsAcuse.Tables.Add(TipoArticulo);
                // Walks the selector's selected rows by index. Each selected item must be a
                // DataRowView, and its row's values are imported into the cloned table.
                for (int i = 0; i < TempGridCheckMark.SelectedCount; i++)
                {
                    DataRow drRow = ValidatedRFCs2.NewRow();
                    DataRow DrT = ((DataRowView)(TempGridCheckMark.GetSelectedRow(i))).Row;
                    drRow = DrT;
                    ValidatedRFCs2.ImportRow(drRow);
                }
                dsAcuse.Tables.Add(ValidatedRFCs2);

                // Fills blank cells in both tables. Its 1 or 0 result is not checked, so a failure
                // there still returns the partly filled DataSet.
                SetNullToDefaultValues(dsAcuse);

                return dsAcuse;
            }
            catch (Exception Ex)
            {
                throw new Exception("AcuseRegistros: " + Ex.Message);
            }
        }
        #endregion

        #region Metodos Privados
        /// <summary>
        /// Replaces every DBNull or blank cell in every table with a default for the column type
        /// and returns 1, or returns 0 if any step throws. Cells replaced before a failure stay
        /// replaced.
        /// </summary>
        private int SetNullToDefaultValues(DataSet dsXML)
        {
            try
            {
                if (dsXML != null && dsXML.Tables.Count > 0)
                {
                    foreach (DataTable dtLoop in dsXML.Tables)
                    {
                        if (dtLoop.Rows.Count > 0)
                        {
                            foreach (DataRow dRow in dtLoop.Rows)
                            {
                                foreach (DataColumn Column in dtLoop.Columns)
                                {
                                    // Text is trimmed before the comparison, so a whitespace-only
                                    // value counts as blank; cells of other types are blank only
                                    // when they hold DBNull.
                                    if (dRow[Column.ColumnName] == DBNull.Value || dRow[Column.ColumnName].ToString().Trim() == string.Empty)
                                    {
                                        DateTime DefaultDate = new DateTime(2000, 1, 1);
                                        // Type mapping: String becomes ".", Int32 becomes 0,
                                        // DateTime becomes 1 January 2000, Decimal and Double
                                        // become 0, and Boolean becomes false. For a Decimal
                                        // column the double 0.00 is converted when it is assigned.
                                        if (Column.DataType == Type.GetType("System.String"))
                                            dRow[Column.ColumnName] = ".";
                                        else if (Column.DataType == Type.GetType("System.Int32"))
                                            dRow[Column.ColumnName] = 0;
                                        else if (Column.DataType == Type.GetType("System.DateTime"))
                                            dRow[Column.ColumnName] = DefaultDate;
                                        else if (Column.DataType == Type.GetType("System.Decimal"))
                                            dRow[Column.ColumnName] = 0.00;
                                        else if (Column.DataType == Type.GetType("System.Double"))
                                            dRow[Column.ColumnName] = 0.00;
                                        else if (Column.DataType == Type.GetType("System.Boolean"))
                                            dRow[Column.ColumnName] = false;
                                        else
                                        {
                                            // Any other column type is switched to string before
                                            // the "." is written.
                                            Column.DataType = Type.GetType("System.String");
                                            dRow[Column.ColumnName] = ".";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }
       
        /// <summary>
        /// Asks the web service for the article 69 or 69B history of a pasted RFC list and returns
        /// its table. The list is parsed as in the individual checks, but there is a single
        /// attempt, no staging and no history entry.
        /// </summary>
        public DataTable ConsultarHistorialArticulo(string RFCs, CLS_Enums_Info.ArticleType CurrentArticle)
        {
            try
            {
                DataTable dt = new DataTable();
                DataTable dtRfcsHistorial = new DataTable();
                dtRfcsHistorial.Columns.Add("RFC");
                string[] Lista_RFCs;

                Lista_RFCs = RFCs.Split(new string[] { "\r\n" }, StringSplitOptions.None);

                foreach (string RFC in Lista_RFCs)
                {
                    if (!string.IsNullOrEmpty(RFC))
                    {
                        DataRow dr = dtRfcsHistorial.NewRow();
                        dr["RFC"] = RFC.Trim();
                        dtRfcsHistorial.Rows.Add(dr);
                    }
                }
                // Named RFCS so GetXml writes the rows under the same element name used by the
                // checks.
                dtRfcsHistorial.TableName = "RFCS";
                ValidateRFCNASA.ValidacionWebService WSvalidate = new ValidateRFCNASA.ValidacionWebService();
                ValidateRFCNASA.AuthSoapHd authHD = new ValidateRFCNASA.AuthSoapHd();
                authHD.UserName = "YOUR_SERVICE_USER";
                authHD.Password = "YOUR_SERVICE_PASSWORD";

                WSvalidate.AuthSoapHdValue = authHD;
                DataSet dsRFCs = new DataSet();
                dsRFCs.Tables.Add(dtRfcsHistorial);
                string cSDoctXml = dsRFCs.GetXml();
                System.Xml.XmlDocument docFacturas = new System.Xml.XmlDocument();
                docFacturas.LoadXml(cSDoctXml);
                // Waits without a time limit. Any failure is rethrown with only the original
                // message and no method prefix.
                WSvalidate.Timeout = -1;
                // Articulo69 calls the 69 history operation; every other article uses the 69B one.
                if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                {

                    dt = WSvalidate.GetHistoryRFCs69(docFacturas);
                }
                else
                {
                    dt = WSvalidate.GetHistoryRFCs69B(docFacturas);
                }
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }
        /// <summary>
        /// Adds a launcher button for integrator configuration IntegradorId unless a matching one
        /// already exists, and always returns true. A zero or negative id does nothing.
        /// </summary>
        public bool addButonIntegrador(int IntegradorId)
        {
            string ruta = "";
            int idButon = 0;
            if (IntegradorId > 0)
            {
                Funciones.Funciones BusinessFunciones = new Funciones.Funciones();

                CLS_Button _button = new CLS_Button();
                CLS_ButtonInfo info = new CLS_ButtonInfo();
                info.IdConfiguracion = IntegradorId;
                info.ProgramName = "Integrador";
                info.ProgramSectionName = "IntegradorPrincipal";
                info.Prompt = "Historial en Listas Negras.";
                // The search uses the same configuration id, program, section and prompt that a
                // new button is given below; a button is created only when the search returns null
                // or an empty list.
                List<CLS_ButtonInfo> ButtonsAux = _button.FindBy(info);

                if (ButtonsAux == null || ButtonsAux.Count <= 0)
                {
                    info.IdConfiguracion = IntegradorId;
                    info.ProgramName = "Integrador";
                    info.ProgramSectionName = "IntegradorPrincipal";
                    info.Prompt = "Historial en Listas Negras.";
                    info.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Button;
                    info.Description = "Mediante esta opción usted podrá consultar el historial de los proveedores y clientes en el articulo 69 y 69B";
                    info.ExeFullPath = "BlackListsNET.exe";
                    info.ExeParameters = "&USR &PASS BLAJ &RFC";
                    info.Order = 2;
                    info.Enabled = true;
                    info.ProcessType = CLS_ButtonInfo.eType.Local;
                    // The button is saved only when the icon resource path is found on disk.
                    // Without the icon nothing is saved, and the method still returns true.
                    ruta = BusinessFunciones.GetResourceIcon_Path("BtnVer69");
                    if (!string.IsNullOrEmpty(ruta) && System.IO.File.Exists(ruta))
                    {
                        info.IconPath = ruta;
                        // Save returns the new button id, which the icon upload needs; the upload
                        // also passes the current user's initials.
                        idButon = _button.Save(info);
                        _button.UploadIconImageFile(idButon, ruta, GLOBAL.gUsuario.Iniciales);
                    }
                    
                }
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Signature for handlers of background task responses; nothing in this class raises it.
        /// </summary>
        public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);
    }
}
