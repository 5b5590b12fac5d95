/*
 * Builds consolidated blacklist reports, verification logs and report mails across a tree of
 * projects, or divisions, each with its own database. When no division table is passed in, the
 * project list from GetEmpresas is flattened by ListRows into dtConcentrado, starting at the first
 * row whose LEVEL_SUM is 1. For each division row, the project id gives a connection string, and
 * that database gives the company's RFC, its business name and a per-division table. That table is
 * merged into class-level accumulators such as DT_Result_Concentrado, DsConcentrado, DsFacturas,
 * DT_Result_ConcentradoBitacora and DT_Result_ConcentradoT. Divisions with no data get placeholder
 * rows so they still appear. The public wrappers report progress and outcome through callback
 * events, Finish and StopByError.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Comprobantes;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.PROCNASA.BackgroundTask;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        #region Reporte LN

        /// <summary>
        /// Returns the consolidated Article 69 or 69B table for every division row in DT, or for
        /// the whole project tree when DT is null. On any exception it logs through AddError and
        /// sets _result to false. The return value is the DT_Result_Concentrado field, which this
        /// method adds to but never clears, so it also carries whatever it held before the call and
        /// can be null if no division produced a table. Per-RFC tables go into DsConcentrado, and
        /// into DsFacturas when details are requested.
        /// </summary>
        public virtual DataTable ReporteConcentradoLN2(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.ConcentratedReport Detalles, CLS_Enums_Info.InvoicesModule Modulo, DataTable DT, CLS_Enums_Info.OriginType OriginType, CLS_Enums_Info.TotalInvoices Totalfacturas, ref bool _result)
        {
            var _DT = new DataTable();
            try
            {
                var _Funciones = new Funciones.Funciones();
                var _CLS_Articulo69BAL = new CLS_Articulo69BAL();
                var _CLS_Articulo69B_BAL = new CLS_Articulo69B_BAL();
                // The company info of the main connection is only checked as a precondition here;
                // the variable is overwritten for each division in the loop below.
                var CompaniaInfo = new CLS_CompaniaBAL { ConnectionString = ConnectionString }.GetCompaniaInfo();
                if (CompaniaInfo == null) throw new Exception("No se ha configurado los datos de la compañia.");

                // A null DT means the report covers every configured project, so the division list
                // is built from the project tree instead.
                if (DT == null)
                {
                    string NodeAlias = string.Empty, NodeParentLevel = string.Empty, CompanyName = string.Empty, IdNode = string.Empty, NodeClave = string.Empty;
                    bool result = true;

                    _DT = GetEmpresas(ref result);
                    // GetEmpresas has already logged its own message, so this empty exception only
                    // leaves the try block and sets _result to false.
                    if (!result) throw new Exception();
                    // Only the first row whose LEVEL_SUM is '1' is used as the root. If there is
                    // none, DT stays null, the loop below is skipped and the method still reports
                    // success.
                    var fila = _DT.Select("LEVEL_SUM='1'");
                    if (fila.Length > 0)
                    {
                        IdNode = fila[0]["ID"].ToString();
                        NodeParentLevel = fila[0]["PROJECTID"].ToString();
                        NodeAlias = fila[0]["ALIAS"].ToString();
                        CompanyName = fila[0]["PROJECTNAME"].ToString();
                        NodeClave = fila[0]["CLAVE"].ToString();

                        // dtConcentrado is a field that ListRows appends to, so it is recreated
                        // here with its five columns before the root row is added and the
                        // recursion starts.
                        dtConcentrado = new DataTable();
                        dtConcentrado.Columns.Add("Proyecto", typeof(string));
                        dtConcentrado.Columns.Add("IdProyect", typeof(string));
                        dtConcentrado.Columns.Add("Division", typeof(string));
                        dtConcentrado.Columns.Add("Origen_Division", typeof(string));
                        dtConcentrado.Columns.Add("CLAVE", typeof(string));

                        var _Row = dtConcentrado.NewRow();
                        _Row["Proyecto"] = CompanyName;
                        _Row["IdProyect"] = NodeParentLevel;
                        _Row["Division"] = NodeAlias;
                        _Row["Origen_Division"] = NodeAlias;
                        _Row["CLAVE"] = NodeClave;
                        dtConcentrado.Rows.Add(_Row); ;

                        // The root's ID is passed as the parent level, so ListRows adds every
                        // descendant below this root row; the root alias starts both the division
                        // name and the origin path.
                        ListRows(_DT, NodeAlias, IdNode, NodeAlias);
                        DT = dtConcentrado;
                    }
                }

                if (DT != null && DT.Rows.Count > 0)
                {

                    foreach (DataRow rowNode in DT.Rows)
                    {
                        var ConnectionStringDivision = string.Empty;//se usa para obtener cnx a la base de datos del proyecto.
                        // Rows with an empty IdProyect are skipped entirely, since no division
                        // connection string can be built for them.
                        if (!string.IsNullOrEmpty(rowNode["IdProyect"].ToString()))
                        {
                            //se usa para obtener cnx a la base de datos del proyecto. 
                            ConnectionStringDivision = _Funciones.NewConnectionString(Convert.ToInt32(rowNode["IdProyect"].ToString()));
                            //se usa para obtener informacion de la compañia de si mismo para conocer rfc y razon social del proyecto seleccionado
                            CompaniaInfo = new CLS_CompaniaBAL { ConnectionString = ConnectionStringDivision }.GetCompaniaInfo();
                            string _RazonSocial = "";
                            string _Rfc = string.Empty;
                            if (CompaniaInfo != null)
                            {
                                _RazonSocial = CompaniaInfo.RazonSocial;
                                _Rfc = CompaniaInfo.Rfc;
                            }
                            else
                            {
                                // Without company info the RFC is made from the project key: CLAVE
                                // "A01" gives "A01 SN RFC". That value also becomes the table name
                                // used to group this division below.
                                _Rfc = rowNode["CLAVE"].ToString() + " SN RFC";
                                _RazonSocial = "SN RazonSocial";
                            }
                            // Any article type other than Articulo69 takes the 69B path.
                            if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                                DT_Result = _CLS_Articulo69BAL.LoadConcentradoXDivisionA69(Totalfacturas, Modulo, OriginType, rowNode["Division"].ToString(), rowNode["Origen_Division"].ToString(), _RazonSocial, Detalles, ConnectionStringDivision);
                            else
                                DT_Result = _CLS_Articulo69B_BAL.LoadConcentradoXDivisionA69B(Totalfacturas, Modulo, OriginType, rowNode["Division"].ToString(), rowNode["Origen_Division"].ToString(), _RazonSocial, Detalles, ConnectionStringDivision);

                            // A null result from the division's database triggers a second load
                            // with OriginType.Ninguno against the system connection string, so the
                            // division can still contribute a table with the report's columns.
                            if (DT_Result == null)
                            {
                                if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                                    DT_Result = _CLS_Articulo69BAL.LoadConcentradoXDivisionA69(Totalfacturas, Modulo, CLS_Enums_Info.OriginType.Ninguno, rowNode["Division"].ToString(), rowNode["Origen_Division"].ToString(), _RazonSocial, Detalles, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                                else
                                    DT_Result = _CLS_Articulo69B_BAL.LoadConcentradoXDivisionA69B(Totalfacturas, Modulo, CLS_Enums_Info.OriginType.Ninguno, rowNode["Division"].ToString(), rowNode["Origen_Division"].ToString(), _RazonSocial, Detalles, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                            }

                            if (DT_Result != null)
                            {
                                // Naming the table after the RFC is what lets DsConcentrado and
                                // DsFacturas group the divisions that belong to the same company.
                                DT_Result.TableName = _Rfc;

                                // The first non-null division table fixes the schema of the
                                // consolidated table; Clone copies only the columns, and the rows
                                // come from the Merge below.
                                if (DT_Result_Concentrado == null || DT_Result_Concentrado.Columns.Count == 0)
                                    DT_Result_Concentrado = DT_Result.Clone();

                                // An empty division table adds a placeholder row with the business
                                // name, division and origin path to the consolidated table, so the
                                // division is still listed. InsertarRegistroVacio depends on the
                                // schema cloned in the previous step.
                                if (DT_Result == null || DT_Result.Rows.Count == 0) InsertarRegistroVacio(_RazonSocial, rowNode["Division"].ToString(), rowNode["Origen_Division"].ToString());

                                // Each per-division table is named after the RFC, so the rows of
                                // divisions that resolve to the same RFC are merged into the
                                // table of that name already in DsConcentrado.
                                if (DsConcentrado.Tables.Contains(_Rfc))
                                    DsConcentrado.Tables[_Rfc].Merge(DT_Result);
                                else
                                    DsConcentrado.Tables.Add(DT_Result);
                                // Merge appends this division's rows; with the default schema
                                // action, any columns missing from the consolidated table are
                                // added.
                                DT_Result_Concentrado.Merge(DT_Result);

                                if (Detalles == CLS_Enums_Info.ConcentratedReport.ConDetalles)
                                {
                                    // Related invoices are only gathered when the report is
                                    // requested with details; each table is named by RFC, so
                                    // divisions sharing an RFC are merged the same way in DsFacturas.
                                    var facturasrelacionadas = new ComprobantesDAL { ConnectionString = ConnectionStringDivision }.GetRelatedInvoicesCallBack(Article, OriginType, Modulo, ConnectionStringDivision);
                                    facturasrelacionadas.TableName = _Rfc;
                                    if (DsFacturas.Tables.Contains(_Rfc))
                                        DsFacturas.Tables[_Rfc].Merge(facturasrelacionadas);
                                    else
                                        DsFacturas.Tables.Add(facturasrelacionadas);
                                }
                            }

                        }
                    }
                }
                // _result is true even when no division produced data; callers must look at the
                // returned table to tell that case apart.
                _result = true;
            }
            catch (Exception e)
            {
                _result = false;
                AddError(string.Format("ReporteConcentradoLN2:{0}", e.Message));
            }
            // On failure the partly filled DT_Result_Concentrado is still returned, holding the
            // divisions processed before the exception.
            return DT_Result_Concentrado;
        }

        /// <summary>
        /// Loads the project tree rows from VerificationDAL for the configured PathLORVAVEX. An
        /// empty list counts as a failure: the message goes to AddError, _result2 is set to false
        /// and null is returned, so callers must test the flag before using the table.
        /// </summary>
        public virtual DataTable GetEmpresas(ref bool _result2)
        {
            try
            {
                var DTResult = new DataTable();
                var DTResult2 = new DataTable();
                var DTResult3 = new DataTable(); ;
                DTResult = VerificationDAL.GetProyectCorp(PathLORVAVEX);
                if (DTResult.Rows.Count == 0) throw new Exception("No se encuentran proyectos configurados.");
                _result2 = true;
                return DTResult;
            }
            catch (Exception e)
            {
                _result2 = false;
                AddError("GetEmpresas: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Recursively appends one row to dtConcentrado for each child of the node whose ID equals
        /// Level, depth first, so each child is followed at once by its own descendants. A child
        /// with children of its own becomes a division named by its alias, and a leaf is filed
        /// under the Division passed in. With root Corp, a child Norte and Norte's leaf Mty, Norte
        /// gets Division Norte and origin Corp\Norte, and Mty gets Division Norte and origin
        /// Corp\Norte\Mty.
        /// </summary>
        private void ListRows(DataTable node, string Division, string Level, string DivisionOrigen)
        {
            string Division2 = string.Empty;
            try
            {
                DataRow row2;
                // Select filters on the ParentID column by building a string expression, so the
                // IDs are matched through their text form.
                foreach (DataRow _Row in node.Select("ParentID='" + Level + "'"))
                {
                    row2 = dtConcentrado.NewRow();
                    // Finding any row whose parent is this child is the test of whether the child
                    // is an inner node or a leaf.
                    var sel = node.Select("ParentID='" + _Row["ID"].ToString() + "'");
                    if ((sel.Length > 0))
                    {
                        Division2 = _Row["ALIAS"].ToString();
                    }
                    else
                    {
                        Division2 = Division;
                    }
                    row2["Proyecto"] = _Row["PROJECTNAME"].ToString();
                    row2["IdProyect"] = _Row["PROJECTID"].ToString();
                    row2["Division"] = Division2;
                    // The origin path always ends with the child's own alias, even for leaves
                    // whose Division is the parent's alias.
                    row2["Origen_Division"] = DivisionOrigen + "\\" + _Row["ALIAS"].ToString();
                    row2["CLAVE"] = _Row["CLAVE"].ToString();
                    dtConcentrado.Rows.Add(row2);
                    if ((sel.Length > 0))
                    {
                        // Only inner nodes recurse, passing their own alias as the division and
                        // the extended path as the origin; leaves end the recursion.
                        ListRows(node, Division2, _Row["ID"].ToString(), DivisionOrigen + "\\" + Division2);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain exception carrying only the message, which
                // the calling report's catch then logs with AddError.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Adds to DT_Result_Concentrado a placeholder row for a division without findings. RFC,
        /// name, type, list origin, status and user are left empty, and only the company, division
        /// and origin path are filled. The table must already have these columns, which it gets
        /// from the clone of a division result.
        /// </summary>
        private void InsertarRegistroVacio(string empresa, string division, string DivisionOrigen)
        {
            var _Row = DT_Result_Concentrado.NewRow();
            _Row["RFC"] = "";
            _Row["RazonSocial"] = "";
            _Row["Tipo"] = "";
            _Row["OrigenLN"] = "";
            _Row["Empresa"] = empresa;
            _Row["EstatusInvestigacion"] = "";
            _Row["Usuario"] = "";
            _Row["Division"] = division;
            _Row["DivisionOrigen"] = DivisionOrigen;
            DT_Result_Concentrado.Rows.Add(_Row);
        }

        /// <summary>
        /// Loads the consolidated verification log for the UI: it shows a loading message and fills
        /// the grid with the result. The finally block always sends LOADFORMAT with the same table.
        /// On failure, the grid gets whatever Dt holds and the process stops with StopByError.
        /// Finish is called only when HasError is false at the end.
        /// </summary>
        public virtual void BitacoraConcentradoXDivisionLN(CLS_Enums_Info.ArticleType Article, DataTable DT)
        {
            bool _results = true;
            var Dt = new DataTable();
            try
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Cargando bitacora.", MssgGral = "Por favor espere..." });
                Dt = BitacoraConcentradoLN2(Article, DT, ref _results);
                // A false flag means BitacoraConcentradoLN2 has already logged the cause and
                // returned its empty-schema fallback table, which the catch block still loads on
                // the grid.
                if (!_results) throw new Exception();
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRID", TableValue = Dt });
            }
            catch (Exception)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRID", TableValue = Dt });
                HasError = true;
                StopByError();
            }
            finally
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFORMAT", TableValue = Dt });
                if (!HasError) Finish("Proceso finalizado correctamente");
            }
        }

        /// <summary>
        /// Builds the consolidated verification history of every division, in the same way as
        /// ReporteConcentradoLN2. The per-division source is GetHistorialSucursales and the
        /// accumulator is DT_Result_ConcentradoBitacora. On any exception the accumulator is
        /// replaced by an empty history table and _result becomes false.
        /// </summary>
        public virtual DataTable BitacoraConcentradoLN2(CLS_Enums_Info.ArticleType Article, DataTable DT, ref bool _result)
        {
            var _DT = new DataTable();
            var _Funciones = new Funciones.Funciones();
            var _CLS_HistorialVerificacionArticulo69BAL = new CLS_HistorialVerificacionArticulo69BAL();
            string NodeAlias = string.Empty, NodeParentLevel = string.Empty, CompanyName = string.Empty, IdNode = string.Empty, NodeClave = string.Empty;
            // company holds the project name of the row being processed, so the error message can
            // say which division failed.
            string company = string.Empty;
            bool result = true;
            try
            {
                var CompaniaInfo = new CLS_CompaniaBAL { ConnectionString = ConnectionString }.GetCompaniaInfo();
                if (CompaniaInfo == null) throw new Exception("No se ha configurado los datos de la compañia.");
                if (DT == null)
                {
                    _DT = GetEmpresas(ref result);
                    if (!result) throw new Exception();
                    var fila = _DT.Select("LEVEL_SUM='1'");
                    if (fila.Length > 0)
                    {
                        IdNode = fila[0]["ID"].ToString();
                        NodeParentLevel = fila[0]["PROJECTID"].ToString();
                        NodeAlias = fila[0]["ALIAS"].ToString();
                        CompanyName = fila[0]["PROJECTNAME"].ToString();
                        NodeClave = fila[0]["CLAVE"].ToString();

                        dtConcentrado = new DataTable();
                        dtConcentrado.Columns.Add("Proyecto", typeof(string));
                        dtConcentrado.Columns.Add("IdProyect", typeof(string));
                        dtConcentrado.Columns.Add("Division", typeof(string));
                        dtConcentrado.Columns.Add("Origen_Division", typeof(string));
                        dtConcentrado.Columns.Add("CLAVE", typeof(string));

                        var _Row = dtConcentrado.NewRow();
                        _Row["Proyecto"] = CompanyName;
                        _Row["IdProyect"] = NodeParentLevel;
                        _Row["Division"] = NodeAlias;
                        _Row["Origen_Division"] = NodeAlias;
                        _Row["CLAVE"] = NodeClave;
                        dtConcentrado.Rows.Add(_Row); ;

                        ListRows(_DT, NodeAlias, IdNode, NodeAlias);
                        DT = dtConcentrado;
                    }
                }

                if (DT != null && DT.Rows.Count > 0)
                {

                    foreach (DataRow rowNode in DT.Rows)
                    {
                        // This local ConnectionString hides the class's own ConnectionString
                        // inside the loop, so the history is read from the division database, not
                        // the main one.
                        var ConnectionString = string.Empty;
                        company = rowNode["Proyecto"].ToString();
                        if (!string.IsNullOrEmpty(rowNode["IdProyect"].ToString()))
                        {
                            ConnectionString = _Funciones.NewConnectionString(Convert.ToInt32(rowNode["IdProyect"].ToString()));
                            CompaniaInfo = new CLS_CompaniaBAL { ConnectionString = ConnectionString }.GetCompaniaInfo();
                            string _RazonSocial = "";
                            if (CompaniaInfo != null)
                            {
                                _RazonSocial = CompaniaInfo.RazonSocial;
                            }

                            // For an article type that is neither 69 nor 69B, neither call runs
                            // and DT_Result_Bitacora keeps its previous value, since it is a
                            // field.
                            if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                            {
                                DT_Result_Bitacora = _CLS_HistorialVerificacionArticulo69BAL.GetHistorialSucursales(ConnectionString, _RazonSocial, rowNode["Division"].ToString(), CLS_Enums_Info.ArticleType.Articulo69, CLS_Enums_Info.LoadDefault.Cargar);

                            }
                            else if (Article == CLS_Enums_Info.ArticleType.Articulo69B)
                            {
                                DT_Result_Bitacora = _CLS_HistorialVerificacionArticulo69BAL.GetHistorialSucursales(ConnectionString, _RazonSocial, rowNode["Division"].ToString(), CLS_Enums_Info.ArticleType.Articulo69B, CLS_Enums_Info.LoadDefault.Cargar);

                            }

                            // A null history falls back to an unloaded history with
                            // ArticleType.Ninguno from the same division connection, which
                            // supplies the columns needed for the clone below.
                            if (DT_Result_Bitacora == null) { DT_Result_Bitacora = _CLS_HistorialVerificacionArticulo69BAL.GetHistorialSucursales(ConnectionString, _RazonSocial, rowNode["Division"].ToString(), CLS_Enums_Info.ArticleType.Ninguno, CLS_Enums_Info.LoadDefault.NoCargar); }

                            // As in the report, the first history table defines the consolidated
                            // columns.
                            if (DT_Result_ConcentradoBitacora == null || DT_Result_ConcentradoBitacora.Columns.Count == 0) DT_Result_ConcentradoBitacora = DT_Result_Bitacora.Clone();
                            // An empty history still shows up, as one placeholder row for Article
                            // 69. For Article 69B there are three placeholder rows, one each for
                            // 69B, DOF69B and NOTIFICACIONES69B, labelled in the Articulo column.
                            if (DT_Result_Bitacora.Rows.Count == 0)
                            {
                                if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                                {
                                    InsertarRegistroVacioBitacora(_RazonSocial, rowNode["Division"].ToString(), "69");

                                }
                                else if (Article == CLS_Enums_Info.ArticleType.Articulo69B)
                                {
                                    InsertarRegistroVacioBitacora(_RazonSocial, rowNode["Division"].ToString(), "69B");
                                    InsertarRegistroVacioBitacora(_RazonSocial, rowNode["Division"].ToString(), CLS_Enums_Info.ArticleType.DOF69B.ToString());
                                    InsertarRegistroVacioBitacora(_RazonSocial, rowNode["Division"].ToString(), CLS_Enums_Info.ArticleType.NOTIFICACIONES69B.ToString());
                                }
                            }
                            DT_Result_ConcentradoBitacora.Merge(DT_Result_Bitacora);


                        }
                    }
                }
                _result = true;
            }
            catch (Exception e)
            {
                // The fallback table is read with the Ninguno type and NoCargar through a new
                // history DAL's connection string. The caller gets the log columns with no rows,
                // and the rows gathered before the failure are discarded.
                DT_Result_ConcentradoBitacora = _CLS_HistorialVerificacionArticulo69BAL.GetHistorialSucursales(new CLS_HistorialVerificacionArticulo69DAL().ConnectionString, "", "", CLS_Enums_Info.ArticleType.Ninguno, CLS_Enums_Info.LoadDefault.NoCargar);
                _result = false;
                AddError(company + "-BitacoraConcentradoLN2: " + e.Message);
            }
            return DT_Result_ConcentradoBitacora;
        }

        /// <summary>
        /// Adds a placeholder log row for a division and article, with only the user, company,
        /// article and division set. Before that, numeric columns get a default of 0, so the
        /// counters of this row are zero rather than DBNull.
        /// </summary>
        private void InsertarRegistroVacioBitacora(string empresa, string division, string Articulo)
        {
            if (DT_Result_ConcentradoBitacora != null)
            {
                foreach (DataColumn column in DT_Result_ConcentradoBitacora.Columns)
                {
                    if (column.DataType == typeof(int) || column.DataType == typeof(double) || column.DataType == typeof(decimal))
                    {
                        // DefaultValue stays on the column, so every later row created from this
                        // table, not just the placeholder, starts with 0 in its numeric columns.
                        column.DefaultValue = 0;
                    }
                }
            }
            var _Row = DT_Result_ConcentradoBitacora.NewRow();
            _Row["Usuario"] = "";
            _Row["Empresa"] = empresa;
            _Row["Articulo"] = Articulo;
            _Row["Division"] = division;
            DT_Result_ConcentradoBitacora.Rows.Add(_Row);
        }

        /// <summary>
        /// Builds a variant of the consolidated report: a header table for each division goes into
        /// DT_Result_ConcentradoT and a detail table into DtFacturasConcentradoT. NumeroPaso and
        /// DescripcionPaso are updated as it goes, so a failure can be traced to the step where it
        /// happened. Unlike ReporteConcentradoLN2, there is no retry against the system connection,
        /// and a division whose header is null contributes nothing.
        /// </summary>
        public virtual DataTable ReporteConcentradoLNT2(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.InvoicesModule Modulo, DataTable DT, CLS_Enums_Info.OriginType OriginType, SqlConnection _Connection, ref bool _result)
        {
            var _DT = new DataTable();
            try
            {
                var _Funciones = new Funciones.Funciones();
                var _CLS_Articulo69BAL = new CLS_Articulo69BAL();
                var _CLS_Articulo69B_BAL = new CLS_Articulo69B_BAL();
                var CompaniaInfo = new CLS_CompaniaBAL { ConnectionString = ConnectionString }.GetCompaniaInfo();
                if (CompaniaInfo == null) throw new Exception("No se ha configurado los datos de la compañia.");

                if (DT == null)
                {
                    // Step 2 is only recorded when the division list has to be built from the
                    // project tree.
                    NumeroPaso = "2";
                    DescripcionPaso = "Obteniendo lista de empresas.";
                    string NodeAlias = string.Empty, NodeParentLevel = string.Empty, CompanyName = string.Empty, IdNode = string.Empty, NodeClave = string.Empty;
                    bool result = true;

                    _DT = GetEmpresas(ref result);
                    if (!result) throw new Exception();
                    var fila = _DT.Select("LEVEL_SUM='1'");
                    if (fila.Length > 0)
                    {
                        IdNode = fila[0]["ID"].ToString();
                        NodeParentLevel = fila[0]["PROJECTID"].ToString();
                        NodeAlias = fila[0]["ALIAS"].ToString();
                        CompanyName = fila[0]["PROJECTNAME"].ToString();
                        NodeClave = fila[0]["CLAVE"].ToString();

                        dtConcentrado = new DataTable();
                        dtConcentrado.Columns.Add("Proyecto", typeof(string));
                        dtConcentrado.Columns.Add("IdProyect", typeof(string));
                        dtConcentrado.Columns.Add("Division", typeof(string));
                        dtConcentrado.Columns.Add("Origen_Division", typeof(string));
                        dtConcentrado.Columns.Add("CLAVE", typeof(string));

                        var _Row = dtConcentrado.NewRow();
                        _Row["Proyecto"] = CompanyName;
                        _Row["IdProyect"] = NodeParentLevel;
                        _Row["Division"] = NodeAlias;
                        _Row["Origen_Division"] = NodeAlias;
                        _Row["CLAVE"] = NodeClave;
                        dtConcentrado.Rows.Add(_Row); ;

                        ListRows(_DT, NodeAlias, IdNode, NodeAlias);
                        DT = dtConcentrado;
                    }
                }

                if (DT != null && DT.Rows.Count > 0)
                {
                    foreach (DataRow rowNode in DT.Rows)
                    {
                        // The step is set again for each division, so after a failure it points to
                        // the per-division stage rather than to the list building.
                        NumeroPaso = "3";
                        DescripcionPaso = "Obteniendo RFCs y facturas relacionadas.";
                        var ConnectionStringDivision = string.Empty;
                        if (!string.IsNullOrEmpty(rowNode["IdProyect"].ToString()))
                        {
                            ConnectionStringDivision = _Funciones.NewConnectionString(Convert.ToInt32(rowNode["IdProyect"].ToString()));
                            CompaniaInfo = new CLS_CompaniaBAL { ConnectionString = ConnectionStringDivision }.GetCompaniaInfo();
                            string _RazonSocial = "";
                            string _Rfc = string.Empty;
                            if (CompaniaInfo != null)
                            {
                                _RazonSocial = CompaniaInfo.RazonSocial;
                                _Rfc = CompaniaInfo.Rfc;
                            }
                            else
                            {
                                _Rfc = rowNode["CLAVE"].ToString() + " SN RFC";
                                _RazonSocial = "SN RazonSocial";
                            }
                            // The header query receives the RFC and the article type along with
                            // the division name, origin path and business name.
                            if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                                DT_ResultT = _CLS_Articulo69BAL.GetReportConcentratedHeader69(_Rfc, Article, OriginType, rowNode["Division"].ToString(), rowNode["Origen_Division"].ToString(), _RazonSocial, ConnectionStringDivision);
                            else
                                DT_ResultT = _CLS_Articulo69B_BAL.GetReportConcentratedHeader69B(_Rfc, Article, OriginType, rowNode["Division"].ToString(), rowNode["Origen_Division"].ToString(), _RazonSocial, ConnectionStringDivision);

                            if (DT_ResultT != null)
                            {
                                DT_ResultT.TableName = _Rfc;

                                // The first non-null header table fixes the consolidated columns.
                                if (DT_Result_ConcentradoT == null || DT_Result_ConcentradoT.Columns.Count == 0)
                                    DT_Result_ConcentradoT = DT_ResultT.Clone();

                                // A division without header rows gets a placeholder with its RFC,
                                // business name, division and origin path.
                                if (DT_ResultT == null || DT_ResultT.Rows.Count == 0) InsertarRegistroVacio2(_RazonSocial, rowNode["Division"].ToString(), rowNode["Origen_Division"].ToString(), _Rfc);
                                DT_Result_ConcentradoT.Merge(DT_ResultT);

                                DataTable dt;
                                // Details are fetched for every division that has a header table,
                                // whether or not that table had rows.
                                if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                                    dt = _CLS_Articulo69BAL.GetReportConcentratedDetails69(_Rfc, Article, OriginType, Modulo, ConnectionStringDivision);
                                else
                                    dt = _CLS_Articulo69B_BAL.GetReportConcentratedDetails69B(_Rfc, Article, OriginType, Modulo, ConnectionStringDivision);

                                // The details are tagged with the RFC as their table name before
                                // being merged into DtFacturasConcentradoT.
                                dt.TableName = _Rfc;
                                DtFacturasConcentradoT.Merge(dt);
                            }
                        }
                    }
                }
                _result = true;
            }
            catch (Exception e)
            {
                _result = false;
                AddError(string.Format("ReporteConcentradoLN2:{0}", e.Message));
            }
            return DT_Result_ConcentradoT;
        }

        /// <summary>
        /// Sends the consolidated mail per division for the given report datasets. With details,
        /// both the RFC dataset and the invoices dataset are passed, and without details the
        /// invoices argument is null. Any other Detalles value sends nothing and still counts as
        /// success. Finish runs only when SendForm is Yes, and a failure reported through _result
        /// or by an exception ends in StopByError.
        /// </summary>
        public virtual void SendMailConcentradoLN2(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.ConcentratedReport Detalles, CLS_Enums_Info.InvoicesModule Modulo, DataSet DSFact, DataSet DsConRFC, CLS_Enums_Info.SendMail SendMail, CLS_Enums_Info.DeleteFile DeleteFile, string EmailTo, string EmailCC, CLS_Enums_Info.SendForm SendForm)
        {
            try
            {
                var _CLS_Articulo69BAL = new CLS_Articulo69BAL();
                var _CLS_Articulo69B_BAL = new CLS_Articulo69B_BAL();
                bool _result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Enviando correo concentrado por division", MssgGral = "Por favor espere..." });
                // The callee takes the RFC dataset before the invoices dataset, the reverse of
                // this method's parameter order.
                if (Detalles == CLS_Enums_Info.ConcentratedReport.ConDetalles)
                    SendMailConcentradoLN(Article, Detalles, Modulo, DsConRFC, DSFact, SendMail, DeleteFile, EmailTo, EmailCC, ref _result);
                else if (Detalles == CLS_Enums_Info.ConcentratedReport.SinDetalles)
                    SendMailConcentradoLN(Article, Detalles, Modulo, DsConRFC, null, SendMail, DeleteFile, EmailTo, EmailCC, ref _result);

                if (!_result) throw new Exception();
                if (SendForm == CLS_Enums_Info.SendForm.Yes) Finish("Proceso finalizado correctamente");
            }
            catch (Exception)
            {
                StopByError();
            }
        }

        /// <summary>
        /// Adds a placeholder row to DT_Result_ConcentradoT using the upper-case header column
        /// names, including "DIVISION ORIGEN" with a space. These names must match the schema of
        /// the header table cloned earlier.
        /// </summary>
        private void InsertarRegistroVacio2(string empresa, string division, string DivisionOrigen, string RFC)
        {
            var _Row = DT_Result_ConcentradoT.NewRow();
            _Row["RFC"] = RFC;
            _Row["ORIGEN"] = "";
            _Row["EMPRESA"] = empresa;
            _Row["DIVISION"] = division;
            _Row["DIVISION ORIGEN"] = DivisionOrigen;
            DT_Result_ConcentradoT.Rows.Add(_Row);
        }

        /// <summary>
        /// Entry point for mailing the consolidated report of all divisions. With no
        /// LorvavexProcess the work runs synchronously, and with one whose FORM flag is set it is
        /// handed to callback.RunMethod on a new thread. If the FORM flag is false, nothing is
        /// sent. ResetError runs in every case right after this choice, so on the thread path it
        /// does not wait for the mail unless RunMethod does.
        /// </summary>
        public virtual void SendMailConcentradoAll(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.InvoicesModule Modulo, CLS_Enums_Info.SendMail SendMail, CLS_Enums_Info.DeleteFile DeleteFile, CLS_Enums_Info.SendForm SendForm, SqlConnection Connection)
        {
            if (LorvavexProcess != null)
            {
                if (LorvavexProcess.FORM)
                {
                    callback.RunMethod(new Thread(() =>
                    {
                        SendMailConcentradoLNAll(Article, Modulo, SendMail, DeleteFile, SendForm, Connection);
                    }));
                }
            }
            else
            {
                SendMailConcentradoLNAll(Article, Modulo, SendMail, DeleteFile, SendForm, Connection);
            }
            ResetError();
        }

        /// <summary>
        /// Wraps the overload that takes a ref result flag: it shows the loading message, turns a
        /// false flag into an exception so that StopByError runs, and calls Finish only when
        /// SendForm is Yes.
        /// </summary>
        public virtual void SendMailConcentradoLNAll(CLS_Enums_Info.ArticleType Article, CLS_Enums_Info.InvoicesModule Modulo, CLS_Enums_Info.SendMail SendMail, CLS_Enums_Info.DeleteFile DeleteFile, CLS_Enums_Info.SendForm SendForm, SqlConnection Connection)
        {
            try
            {
                var _CLS_Articulo69BAL = new CLS_Articulo69BAL();
                var _CLS_Articulo69B_BAL = new CLS_Articulo69B_BAL();
                bool _result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Enviando correo concentrado por division", MssgGral = "Por favor espere..." });
                SendMailConcentradoLNAll(Article, Modulo, SendMail, DeleteFile, Connection, ref _result);
                if (!_result) throw new Exception();
                if (SendForm == CLS_Enums_Info.SendForm.Yes) Finish("Proceso finalizado correctamente");
            }
            catch (Exception)
            {
                StopByError();
            }
        }
        #endregion
    }
}
