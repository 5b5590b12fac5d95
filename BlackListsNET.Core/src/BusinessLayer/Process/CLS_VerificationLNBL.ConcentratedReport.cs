/*
 * Builds consolidated verification reports by walking a tree of divisions, opening each division's
 * project database and merging the per-division results into tables kept in fields of the partial
 * class. When no division table is passed in, GetEmpresas loads the project tree. The root row
 * (LEVEL_SUM='1') is then written to the dtConcentrado field, and ListRows appends every
 * descendant depth first, so dtConcentrado must be recreated before each walk. Each report method
 * loops over those division rows and resolves the company name and RFC from that database. It then
 * loads article 69 or 69B data, adds placeholder rows for divisions that return nothing, and
 * merges everything into fields such as DT_Result_Concentrado, DsConcentrado, DsFacturas,
 * DT_Result_ConcentradoBitacora and DT_Result_ConcentradoT, none of which is reset at the start of
 * a run. The wrapper methods report progress through callback events and end with Finish or
 * StopByError.
 */
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.BackgroundTask;
using System;
using System.Data;
using System.Threading;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        #region Methods

        /// <summary>
        /// Obtiene el reporte concentrado (Mttofinal) por cada una de las divisiones o direcciones de la DB
        /// </summary>
        /// <param name="DT">Division o Dirección a revisar.</param>
        /// <returns>Data table con la lista de RFCs por empresa</returns>
        public virtual DataTable ReporteConcentradoLN2(EntityObjects.CLS_Enums_Info.ArticleType Article,
                                                       EntityObjects.CLS_Enums_Info.ConcentratedReport Detalles,
                                                       EntityObjects.CLS_Enums_Info.InvoicesModule Modulo, DataTable DT,
                                                       EntityObjects.CLS_Enums_Info.OriginType OriginType,
                                                       CLS_Enums_Info.TotalInvoices Totalfacturas, ref bool _result)
        {
            DataTable DtOrigin = new DataTable();

            try
            {
                // fx is used only inside the loop, to turn each row's IdProyect into a connection
                // string for that division's database.
                Funciones.Funciones fx = new Funciones.Funciones();

                CLS_Articulo69BAL Art69 = new CLS_Articulo69BAL();

                CLS_Articulo69B_BAL Art69B = new CLS_Articulo69B_BAL();

                CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL CompaniaBAL = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();

                // The company record of the current connection must exist before any division is
                // read; if it is missing, the whole report fails through the catch with this
                // message and _result set to false.
                CompaniaBAL.ConnectionString = this.ConnectionString;
                CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo CompaniaInfo = CompaniaBAL.GetCompaniaInfo();

                if (CompaniaInfo == null) throw new Exception("No se ha configurado los datos de la compañia.");

                // A null DT means every division: the list is built here from the project tree. A
                // caller can instead pass a table with the columns Proyecto, IdProyect, Division,
                // Origen_Division and CLAVE, as ListDivisions returns, to limit the run.
                if (DT == null)
                {
                    string ID = string.Empty, ProjectIDMaster = string.Empty, AliasMaster = string.Empty, ProjectName = string.Empty;
                    string CLAVE = string.Empty;
                    bool Result = true;

                    // GetEmpresas records its own error with AddError and reports failure through
                    // Result. The message-less exception thrown next only moves control to the
                    // catch, so the text logged for this method is the default exception message.
                    DtOrigin = this.GetEmpresas(ref Result);
                    if (!Result) throw new Exception();
                    // Only the first LEVEL_SUM='1' row is taken as the root. If there is none, DT
                    // stays null, no division is processed, and the method still ends with _result
                    // true.
                    var RowsDivMaster = DtOrigin.Select("LEVEL_SUM='1'");

                    if (RowsDivMaster.Length > 0)
                    {
                        ID = RowsDivMaster[0]["ID"].ToString();
                        ProjectIDMaster = RowsDivMaster[0]["PROJECTID"].ToString();
                        AliasMaster = RowsDivMaster[0]["ALIAS"].ToString(); // Division
                        ProjectName = RowsDivMaster[0]["PROJECTNAME"].ToString();
                        CLAVE = RowsDivMaster[0]["CLAVE"].ToString();

                        //Todo el consolidado
                        dtConcentrado = new DataTable();
                        // dtConcentrado has just been replaced by a new table. ListRows appends
                        // into this same field, so these five columns must exist before it runs.
                        dtConcentrado.Columns.Add("Proyecto", typeof(string));
                        dtConcentrado.Columns.Add("IdProyect", typeof(string));
                        dtConcentrado.Columns.Add("Division", typeof(string));
                        dtConcentrado.Columns.Add("Origen_Division", typeof(string));
                        dtConcentrado.Columns.Add("CLAVE", typeof(string));

                        DataRow rowCons = dtConcentrado.NewRow();
                        rowCons["Proyecto"] = ProjectName;
                        rowCons["IdProyect"] = ProjectIDMaster;
                        rowCons["Division"] = AliasMaster;
                        // For the root row, Division and Origen_Division both hold the root alias.
                        // ListRows extends Origen_Division with a backslash and the alias for each
                        // level below it.
                        rowCons["Origen_Division"] = AliasMaster;
                        rowCons["CLAVE"] = CLAVE;

                        dtConcentrado.Rows.Add(rowCons);

                        // Passing the root ID as Level makes ListRows start from the rows whose
                        // ParentID is the root, then descend depth first.
                        this.ListRows(DtOrigin, AliasMaster, ID, AliasMaster);//Siempre son las sub divisiones.

                        // DT now points at the dtConcentrado field itself, so the loop below
                        // iterates the freshly built division list.
                        DT = dtConcentrado;

                    }
                }

                if (DT != null && DT.Rows.Count > 0)
                {
                    foreach (DataRow row in DT.Rows)
                    {
                        string _ConnectionString = string.Empty;

                        // IdProyect must parse as Int32. A non-numeric value throws a
                        // FormatException, which ends the run through the catch while keeping the
                        // rows already merged into the fields.
                        _ConnectionString = fx.NewConnectionString(Convert.ToInt32(row["IdProyect"].ToString()));

                        CompaniaBAL = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();
                        CompaniaBAL.ConnectionString = _ConnectionString;
                        CompaniaInfo = CompaniaBAL.GetCompaniaInfo();
                        string RazonSocial = "";
                        string RFC = string.Empty;

                        // The company data of the division's own database supplies the RFC, which
                        // later names the result tables. Without it, a name is made from CLAVE: a
                        // CLAVE of "07" gives the RFC "07 SN RFC".
                        if (CompaniaInfo != null)
                        {
                            RazonSocial = CompaniaInfo.RazonSocial;
                            RFC = CompaniaInfo.Rfc;
                        }
                        else
                        {
                            RFC = row["CLAVE"].ToString() + " SN RFC";
                            RazonSocial = "SN RazonSocial";
                        }


                        // Any Article other than Articulo69 goes to the 69B loader.
                        if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                            DT_Result = Art69.LoadConcentradoXDivisionA69(Totalfacturas, Modulo, OriginType, row["Division"].ToString(),
                                                                      row["Origen_Division"].ToString(), RazonSocial,
                                                                      Detalles,
                                                                      _ConnectionString);
                        else
                            DT_Result = Art69B.LoadConcentradoXDivisionA69B(Totalfacturas, Modulo, OriginType, row["Division"].ToString(),
                                                                      row["Origen_Division"].ToString(), RazonSocial,
                                                                      Detalles,
                                                                      _ConnectionString);


                        // A null result is retried once with OriginType.Ninguno against the system
                        // connection string rather than the division's database, using the same
                        // division, origin path and company name.
                        if (DT_Result == null)
                        {
                            if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                                DT_Result = Art69.LoadConcentradoXDivisionA69(Totalfacturas, Modulo, CLS_Enums_Info.OriginType.Ninguno,
                                                                          row["Division"].ToString(),
                                                                          row["Origen_Division"].ToString(),RazonSocial, Detalles,
                                                                          PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                            else

                                DT_Result = Art69B.LoadConcentradoXDivisionA69B(Totalfacturas, Modulo,
                                                                          CLS_Enums_Info.OriginType.Ninguno,
                                                                          row["Division"].ToString(),
                                                                          row["Origen_Division"].ToString(),RazonSocial, Detalles,
                                                                          PROCNASA.GLOBAL.CONFIG.SystemConnectionString);

                        }

                        // RFC becomes the table name here and in DsConcentrado and DsFacturas;
                        // the rows of divisions that resolve to the same RFC are merged into the
                        // table of that name.
                        DT_Result.TableName = RFC;

                        // The first result fixes the schema of the consolidated table: Clone
                        // copies the columns but not the rows, and every later result is merged
                        // into it.
                        if (DT_Result_Concentrado == null || DT_Result_Concentrado.Columns.Count == 0)
                            DT_Result_Concentrado = DT_Result.Clone();

                        // The placeholder row goes only into DT_Result_Concentrado, not into
                        // DsConcentrado, so a division with no data still shows up in the
                        // consolidated table with its company and division filled in.
                        if (DT_Result == null || DT_Result.Rows.Count == 0)
                            InsertarRegistroVacio(RazonSocial, row["Division"].ToString(),
                                                  row["Origen_Division"].ToString());

                        // Example: if two divisions both resolve to RFC X, the first adds its own
                        // table under the name X, and the second merges its rows into that table.
                        if (DsConcentrado.Tables.Contains(RFC))
                            DsConcentrado.Tables[RFC].Merge(DT_Result);
                        else
                            DsConcentrado.Tables.Add(DT_Result);

                        // Every division's rows also go into the single all-divisions table,
                        // whatever their RFC.
                        DT_Result_Concentrado.Merge(DT_Result);

                        // Related invoices are fetched only for ConDetalles; SinDetalles leaves
                        // DsFacturas untouched.
                        if (Detalles == CLS_Enums_Info.ConcentratedReport.ConDetalles)
                        {
                            DataLayer.Comprobantes.ComprobantesDAL Comprobantes =
                                 new DataLayer.Comprobantes.ComprobantesDAL();

                            Comprobantes.ConnectionString = _ConnectionString;

                            // The invoice query takes only Article, OriginType, Modulo and the
                            // division's connection string, not the division name.
                            DataTable dtFacturas = Comprobantes.GetRelatedInvoicesCallBack(Article, OriginType,
                                                                                           Modulo,
                                                                                           _ConnectionString);

                            // The invoice table is named by RFC as well, so DsFacturas groups
                            // invoices under the same names as DsConcentrado.
                            dtFacturas.TableName = RFC;
                            if (DsFacturas.Tables.Contains(RFC))
                                DsFacturas.Tables[RFC].Merge(dtFacturas);
                            else
                                DsFacturas.Tables.Add(dtFacturas);
                        }
                    }
                }
                // This is also reached when no division was processed, so true means no exception
                // was raised, not that rows were found.
                _result = true;

            }
            catch (Exception Ex)
            {
                // On failure the method still returns the DT_Result_Concentrado field, which can
                // hold rows merged from divisions processed before the error.
                _result = false;
                this.AddError(string.Format("ReporteConcentradoLN2:{0}", Ex.Message));
            }

            // This is a field, not a local: it is null if no division ran and nothing had set it
            // before.
            return DT_Result_Concentrado;
        }

        /// <summary>
        /// Loads the project and division tree from VerificationDAL.GetProyectCorp using
        /// PathLORVAVEX. On success it sets _result2 to true and returns that table. An empty table
        /// or any exception sets _result2 to false, logs the message through AddError and returns
        /// null, so callers must check the flag before using the table.
        /// </summary>
        public virtual DataTable GetEmpresas(ref bool _result2)
        {
            try
            {
                DataTable dtResult = new DataTable(), dtParam = new DataTable(), row = new DataTable();


                dtResult = VerificationDAL.GetProyectCorp(this.PathLORVAVEX);

                // An empty tree counts as a failure, so callers never receive a table with zero
                // rows.
                if (dtResult.Rows.Count == 0) throw new Exception("No se encuentran proyectos configurados.");


                _result2 = true;

                return dtResult;
            }
            catch (Exception ex)
            {
                _result2 = false;
                AddError("GetEmpresas: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Las divisiones del árbol de GetEmpresas con las columnas que leen los reportes por
        /// división (Proyecto, IdProyect, Division, Origen_Division, CLAVE): la raíz (LEVEL_SUM='1')
        /// y sus subdivisiones como las recorre ListRows. Sin raíz la tabla queda vacía.
        /// </summary>
        public virtual DataTable ListDivisions(DataTable DtOrigin)
        {
            // This overwrites the shared dtConcentrado field and returns that same object, not a
            // copy. A later walk or report that rebuilds the field will replace it.
            dtConcentrado = new DataTable();
            dtConcentrado.Columns.Add("Proyecto", typeof(string));
            dtConcentrado.Columns.Add("IdProyect", typeof(string));
            dtConcentrado.Columns.Add("Division", typeof(string));
            dtConcentrado.Columns.Add("Origen_Division", typeof(string));
            dtConcentrado.Columns.Add("CLAVE", typeof(string));
            // DtOrigin must not be null; the null that GetEmpresas returns on failure has to be
            // checked before calling this method.
            DataRow[] RowsDivMaster = DtOrigin.Select("LEVEL_SUM='1'");
            if (RowsDivMaster.Length > 0)
            {
                string AliasMaster = RowsDivMaster[0]["ALIAS"].ToString();
                dtConcentrado.Rows.Add(RowsDivMaster[0]["PROJECTNAME"].ToString(), RowsDivMaster[0]["PROJECTID"].ToString(), AliasMaster, AliasMaster, RowsDivMaster[0]["CLAVE"].ToString());
                this.ListRows(DtOrigin, AliasMaster, RowsDivMaster[0]["ID"].ToString(), AliasMaster);
            }
            return dtConcentrado;
        }

        /// <summary>
        /// Recorre la tabla padre e hijos para crear un datatable con la misma estrutura para revisar las bds por división.
        /// </summary>
        /// <param name="node">Tabla con la jerargía</param>
        /// <param name="Division">Alias</param>
        /// <param name="Level">LEVEL_SUM</param>
        /// <param name="DivisionOrigen">Alias de la div con // de su origen</param>
        private void ListRows(DataTable node, string Division, string Level, string DivisionOrigen)
        {
            string _Division = string.Empty, Alias2 = string.Empty;

            try
            {
                DataRow rowCfdi;

                // The children of Level are selected by ParentID. The ID is placed in quotes
                // inside the filter expression, so it is compared with ParentID as text.
                DataRow[] RowsDiv = node.Select("ParentID='" + Level + "'");
                DataRow[] RowsDiv2;

                foreach (DataRow rowDiv in RowsDiv)
                {

                    rowCfdi = dtConcentrado.NewRow();

                    // Whether this child has children of its own decides both its Division value
                    // and whether the walk descends into it.
                    RowsDiv2 = node.Select("ParentID='" + rowDiv["ID"].ToString() + "'");


                    // A node with children becomes the Division for itself and its subtree; a leaf
                    // inherits the Division of its parent. Example: root A has B (with child D)
                    // and leaf C. B gets Division B, D gets Division B, and C gets Division A.
                    if (RowsDiv2.Length > 0)
                        _Division = rowDiv["ALIAS"].ToString();                             //Complementaria
                    else
                        _Division = Division;                                   //Principal


                    rowCfdi["Proyecto"] = rowDiv["PROJECTNAME"].ToString();
                    rowCfdi["IdProyect"] = rowDiv["PROJECTID"].ToString();


                    rowCfdi["Division"] = _Division;
                    // Origen_Division is the full path. In the example above, B is "A\B", D is
                    // "A\B\D" and C is "A\C".
                    rowCfdi["Origen_Division"] = DivisionOrigen + "\\" + rowDiv["ALIAS"].ToString();
                    rowCfdi["CLAVE"] = rowDiv["CLAVE"].ToString();

                    dtConcentrado.Rows.Add(rowCfdi);

                    // The recursion runs right after the node's own row is added, so rows appear
                    // in depth-first order: A, B, D, C. The path passed down uses _Division, which
                    // for a node with children equals its own alias. The recursion ends at rows
                    // that have no children.
                    if (RowsDiv2.Length > 0)
                        this.ListRows(node, _Division, rowDiv["ID"].ToString(), DivisionOrigen + "\\" + _Division); //Siguiente nivel
                }
            }
            catch (Exception ex)
            {

                // Callers receive a plain Exception that carries only the original message, and
                // their catch blocks log that text.
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Inserta un registro vacio en caso de que la base de datos no tenga nada.
        /// </summary>
        /// <param name="empresa"></param>
        /// <param name="division"></param>
        /// <param name="DivisionOrigen"></param>
        private void InsertarRegistroVacio(string empresa, string division, string DivisionOrigen)
        {
            // DT_Result_Concentrado must already exist with the RFC, RazonSocial, Tipo, OrigenLN,
            // Empresa, EstatusInvestigacion, Usuario, Division and DivisionOrigen columns; the
            // DataRow indexer throws if any is missing. ReporteConcentradoLN2 calls this only
            // after cloning the schema from a loader result.
            DataRow NewRow = DT_Result_Concentrado.NewRow();

            // The text columns get empty strings instead of DBNull. Any other columns in the
            // cloned schema keep their default values.
            NewRow["RFC"] = "";
            NewRow["RazonSocial"] = "";
            NewRow["Tipo"] = "";
            NewRow["OrigenLN"] = "";
            NewRow["Empresa"] = empresa;
            NewRow["EstatusInvestigacion"] = "";
            NewRow["Usuario"] = "";
            NewRow["Division"] = division;
            NewRow["DivisionOrigen"] = DivisionOrigen;

            DT_Result_Concentrado.Rows.Add(NewRow);
        }



        /// <summary>
        /// Reporte de historial por sucursales
        /// </summary>
        /// <param name="DT"></param>
        public virtual void BitacoraConcentradoXDivisionLN(EntityObjects.CLS_Enums_Info.ArticleType Article, DataTable DT)
        {
            bool Result = true;

            DataTable dtResult = new DataTable();

            try
            {
                // The loading indicator is raised before the data work starts, so the UI shows it
                // during the whole per-division loop.
                callback.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Cargando bitacora.",
                    MssgGral = "Por favor espere..."
                });

                // The returned table is kept even on failure, because BitacoraConcentradoLN2
                // returns a table in both cases.
                dtResult = this.BitacoraConcentradoLN2(Article, DT, ref Result);

                // The message-less exception only moves control to the catch. The detail has
                // already been logged by BitacoraConcentradoLN2 through AddError.
                if (!Result) throw new Exception();


                callback.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "LOADONGRID",
                    TableValue = dtResult
                });
            }
            catch (Exception)
            {

                // On failure the grid still receives the table, which after a failure inside
                // BitacoraConcentradoLN2 is the empty history table built in its catch. Only one
                // LOADONGRID event fires per run, because the one in the try is skipped by the
                // throw.
                callback.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "LOADONGRID",
                    TableValue = dtResult
                });


                // HasError is set before StopByError so that the finally block skips Finish.
                this.HasError = true;

                this.StopByError();

            }
            finally
            {
                // LOADFORMAT fires on both the success and the failure path.
                callback.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "LOADFORMAT",
                    TableValue = dtResult
                });



                // HasError is not reset in this method, so an error recorded earlier on this
                // instance also suppresses Finish here.
                if (!this.HasError)
                {
                    this.Finish("Proceso finalizado correctamente");
                }
            }
        }

        /// <summary>
        /// Reporte concentrado de las sucursales para historial.
        /// </summary>
        /// <param name="DT"></param>
        /// <returns></returns>
        public virtual DataTable BitacoraConcentradoLN2(EntityObjects.CLS_Enums_Info.ArticleType Article, DataTable DT, ref bool _result)
        {
            DataTable dtOr = new DataTable();

            Funciones.Funciones fx = new Funciones.Funciones();

            // One history object serves both articles; the article is passed to each
            // GetHistorialSucursales call.
            CLS_HistorialVerificacionArticulo69BAL CLS_HistorialVerificacionArticulo69BAL = new CLS_HistorialVerificacionArticulo69BAL();

            string ID = string.Empty, ProjectIDMaster = string.Empty, AliasMaster = string.Empty, ProjectName = string.Empty;
            string CLAVE = string.Empty;
            // Proyecto only serves to prefix the error message with the last project read in the
            // loop.
            string Proyecto = string.Empty;
            bool Result = true;

            try
            {
                CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL CompaniaBAL = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();

                CompaniaBAL.ConnectionString = this.ConnectionString;
                CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo CompaniaInfo = CompaniaBAL.GetCompaniaInfo();

                // The company record of the current connection must exist before any division is
                // read, as in ReporteConcentradoLN2.
                if (CompaniaInfo == null) throw new Exception("No se ha configurado los datos de la compañia.");



                // A null DT builds the full division list in the same way as
                // ReporteConcentradoLN2, through GetEmpresas, the LEVEL_SUM='1' root and ListRows.
                if (DT == null)
                {
                    dtOr = this.GetEmpresas(ref Result);

                    if (!Result) throw new Exception();

                    var RowsDivMaster = dtOr.Select("LEVEL_SUM='1'");

                    if (RowsDivMaster.Length > 0)
                    {
                        ID = RowsDivMaster[0]["ID"].ToString();
                        ProjectIDMaster = RowsDivMaster[0]["PROJECTID"].ToString();
                        AliasMaster = RowsDivMaster[0]["ALIAS"].ToString(); //Division
                        ProjectName = RowsDivMaster[0]["PROJECTNAME"].ToString();
                        CLAVE = RowsDivMaster[0]["CLAVE"].ToString();
                        //Todo el consolidado

                        dtConcentrado = new DataTable();
                        dtConcentrado.Columns.Add("Proyecto", typeof(string));
                        dtConcentrado.Columns.Add("IdProyect", typeof(string));
                        dtConcentrado.Columns.Add("Division", typeof(string));
                        dtConcentrado.Columns.Add("Origen_Division", typeof(string));
                        dtConcentrado.Columns.Add("CLAVE", typeof(string));

                        DataRow rowCons = dtConcentrado.NewRow();

                        rowCons["Proyecto"] = ProjectName;
                        rowCons["IdProyect"] = ProjectIDMaster;
                        rowCons["Division"] = AliasMaster;
                        rowCons["Origen_Division"] = AliasMaster;
                        rowCons["CLAVE"] = CLAVE;

                        dtConcentrado.Rows.Add(rowCons);

                        // ListRows appends the descendants of the root to the newly created
                        // dtConcentrado, depth first.
                        this.ListRows(dtOr, AliasMaster, ID, AliasMaster);//Siempre son las sub divisiones.

                        DT = dtConcentrado;

                    }
                }

                if (DT != null && DT.Rows.Count > 0)
                {
                    foreach (DataRow row in DT.Rows)
                    {
                        string _ConnectionString = string.Empty;

                        Proyecto = row["Proyecto"].ToString();

                        _ConnectionString = fx.NewConnectionString(Convert.ToInt32(row["IdProyect"].ToString()));

                        CompaniaBAL = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();
                        CompaniaBAL.ConnectionString = _ConnectionString;
                        CompaniaInfo = CompaniaBAL.GetCompaniaInfo();
                        string RazonSocial = "";

                        // Unlike the report methods, no RFC is derived here, and RazonSocial stays
                        // empty when the division's database has no company record.
                        if (CompaniaInfo != null)
                        {
                            RazonSocial = CompaniaInfo.RazonSocial;
                        }

                        if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                        {
                            DT_Result_Bitacora = CLS_HistorialVerificacionArticulo69BAL.GetHistorialSucursales(_ConnectionString,
                                    RazonSocial,
                                    row["Division"].ToString(), CLS_Enums_Info.ArticleType.Articulo69, CLS_Enums_Info.LoadDefault.Cargar);
                        }
                        else if (Article == CLS_Enums_Info.ArticleType.Articulo69B)
                        {
                            DT_Result_Bitacora = CLS_HistorialVerificacionArticulo69BAL.GetHistorialSucursales(_ConnectionString,
                                     RazonSocial,
                                     row["Division"].ToString(), CLS_Enums_Info.ArticleType.Articulo69B, CLS_Enums_Info.LoadDefault.Cargar);
                        }

                        // A null history is retried with ArticleType.Ninguno and
                        // LoadDefault.NoCargar against the same division connection string, unlike
                        // ReporteConcentradoLN2, which retries against the system connection.
                        if (DT_Result_Bitacora == null)
                            DT_Result_Bitacora = CLS_HistorialVerificacionArticulo69BAL.GetHistorialSucursales(_ConnectionString,
                                   RazonSocial,
                                    row["Division"].ToString(), CLS_Enums_Info.ArticleType.Ninguno, CLS_Enums_Info.LoadDefault.NoCargar);

                        // The first history result fixes the columns of the consolidated table;
                        // Clone copies the schema without rows.
                        if (DT_Result_ConcentradoBitacora == null || DT_Result_ConcentradoBitacora.Columns.Count == 0)
                            DT_Result_ConcentradoBitacora = DT_Result_Bitacora.Clone();


                        // Placeholders depend on the article. Articulo69 adds one row marked "69".
                        // Articulo69B adds three rows: "69B" plus the enum member names DOF69B and
                        // NOTIFICACIONES69B. Any other article adds none.
                        if (DT_Result_Bitacora.Rows.Count == 0)
                        {
                            if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                            {
                                InsertarRegistroVacioBitacora(RazonSocial, row["Division"].ToString(), "69");
                            }
                            else if (Article == CLS_Enums_Info.ArticleType.Articulo69B)
                            {
                                InsertarRegistroVacioBitacora(RazonSocial, row["Division"].ToString(), "69B");
                                InsertarRegistroVacioBitacora(RazonSocial, row["Division"].ToString(), nameof(CLS_Enums_Info.ArticleType.DOF69B));
                                InsertarRegistroVacioBitacora(RazonSocial, row["Division"].ToString(), nameof(CLS_Enums_Info.ArticleType.NOTIFICACIONES69B));
                            }
                        }

                        // The division's history rows are appended after any placeholders already
                        // added to the consolidated table.
                        DT_Result_ConcentradoBitacora.Merge(DT_Result_Bitacora);
                    }

                }
                _result = true;
            }
            catch (Exception Ex)
            {
                // A failure replaces the whole consolidated table with the result of a call that
                // uses a new DAL's connection string, empty company and division, Ninguno and
                // NoCargar. Rows merged before the failure are dropped, and callers receive this
                // table instead.
                DT_Result_ConcentradoBitacora = CLS_HistorialVerificacionArticulo69BAL
                    .GetHistorialSucursales(
                    new DataLayer.CLS_HistorialVerificacionArticulo69DAL().ConnectionString, "", "",
                    CLS_Enums_Info.ArticleType.Ninguno,
                    CLS_Enums_Info.LoadDefault.NoCargar);

                _result = false;
                // Proyecto holds the last row read, or an empty string if the failure happened
                // before the loop.
                this.AddError(Proyecto + "-BitacoraConcentradoLN2: " + Ex.Message);
            }

            return DT_Result_ConcentradoBitacora;
        }



        /// <summary>
        /// Inserta un registro vacio en caso de que la base de datos no tenga nada.
        /// </summary>
        /// <param name="empresa"></param>
        /// <param name="division"></param>
        /// <param name="Articulo"></param>
        private void InsertarRegistroVacioBitacora(string empresa, string division, string Articulo)
        {
            DataRow NewRow;

            // Numeric columns get a default of 0, so the placeholder and any later row added to
            // this shared table without those values show zero rather than DBNull. The change
            // stays on the columns for the rest of the table's life.
            if (DT_Result_ConcentradoBitacora != null)
            {
                foreach (DataColumn DC in DT_Result_ConcentradoBitacora.Columns)
                {
                    if (DC.DataType == typeof(int) || DC.DataType == typeof(Double) || DC.DataType == typeof(Decimal))
                    {
                        DC.DefaultValue = 0;
                    }
                }
            }

            // NewRow picks up the defaults just set. Only Usuario, Empresa, Articulo and Division
            // are filled explicitly, and these columns must exist in the cloned history schema.
            NewRow = DT_Result_ConcentradoBitacora.NewRow();

            NewRow["Usuario"] = "";
            NewRow["Empresa"] = empresa;
            NewRow["Articulo"] = Articulo;
            NewRow["Division"] = division;

            DT_Result_ConcentradoBitacora.Rows.Add(NewRow);
        }





        //--Concentrado RFCS---------------------------------------------------------------------------------------------------
        /// <summary>
        /// Obtiene el reporte concentrado (Mttofinal) por cada una de las divisiones o direcciones de la DB para Técnico
        /// </summary>
        /// <param name="DT">Division o Dirección a revisar.</param>
        /// <returns>Data table con la lista de RFCs por empresa</returns>
        public virtual DataTable ReporteConcentradoLNT2(EntityObjects.CLS_Enums_Info.ArticleType Article,
                                                        EntityObjects.CLS_Enums_Info.InvoicesModule Modulo,
                                                        DataTable DT,
                                                        EntityObjects.CLS_Enums_Info.OriginType OriginType,
                                                        System.Data.SqlClient.SqlConnection _Connection, ref bool _result)
        {
            //1.- Recorrer las bds, 
            //2.- por cada bd consultar la empresa y agregar sus rows por como empresa

            DataTable DtOrigin = new DataTable();

            try
            {
                Funciones.Funciones fx = new Funciones.Funciones();

                CLS_Articulo69BAL Art69 = new CLS_Articulo69BAL();

                CLS_Articulo69B_BAL Art69B = new CLS_Articulo69B_BAL();

                CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL CompaniaBAL = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();

                CompaniaBAL.ConnectionString = this.ConnectionString;
                CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo CompaniaInfo = CompaniaBAL.GetCompaniaInfo();

                // The company record of the current connection must exist before any division is
                // read, as in the other report methods.
                if (CompaniaInfo == null) throw new Exception("No se ha configurado los datos de la compañia.");

                if (DT == null)
                {
                    // NumeroPaso and DescripcionPaso record the current step: "2" while the
                    // division list is built, and "3" for each division processed. They are not
                    // cleared when the method ends.
                    NumeroPaso = "2";
                    DescripcionPaso = "Obteniendo lista de empresas.";
                    string ID = string.Empty, ProjectIDMaster = string.Empty, AliasMaster = string.Empty, ProjectName = string.Empty;
                    string CLAVE = string.Empty;
                    bool Result = true;


                    // GetEmpresas logs its own error, so the message-less exception below only
                    // moves control to the catch.
                    DtOrigin = this.GetEmpresas(ref Result);
                    if (!Result) throw new Exception();

                    // Only the first LEVEL_SUM='1' row is taken as the root. Without one, DT stays
                    // null and nothing is processed.
                    var RowsDivMaster = DtOrigin.Select("LEVEL_SUM='1'");

                    if (RowsDivMaster.Length > 0)
                    {
                        ID = RowsDivMaster[0]["ID"].ToString();
                        ProjectIDMaster = RowsDivMaster[0]["PROJECTID"].ToString();
                        AliasMaster = RowsDivMaster[0]["ALIAS"].ToString(); // Division
                        ProjectName = RowsDivMaster[0]["PROJECTNAME"].ToString();
                        CLAVE = RowsDivMaster[0]["CLAVE"].ToString();

                        dtConcentrado = new System.Data.DataTable();
                        dtConcentrado.Columns.Add("Proyecto", typeof(string));
                        dtConcentrado.Columns.Add("IdProyect", typeof(string));
                        dtConcentrado.Columns.Add("Division", typeof(string));
                        dtConcentrado.Columns.Add("Origen_Division", typeof(string));
                        dtConcentrado.Columns.Add("CLAVE", typeof(string));

                        DataRow rowCons = dtConcentrado.NewRow();
                        rowCons["Proyecto"] = ProjectName;
                        rowCons["IdProyect"] = ProjectIDMaster;
                        rowCons["Division"] = AliasMaster;
                        rowCons["Origen_Division"] = AliasMaster;
                        rowCons["CLAVE"] = CLAVE;

                        dtConcentrado.Rows.Add(rowCons);

                        this.ListRows(DtOrigin, AliasMaster, ID, AliasMaster);//Siempre son las sub divisiones.

                        DT = dtConcentrado;

                    }
                }

                if (DT != null && DT.Rows.Count > 0)
                {
                    foreach (DataRow row in DT.Rows)
                    {
                        NumeroPaso = "3";
                        DescripcionPaso = "Obteniendo RFCs y facturas relacionadas.";
                        string _ConnectionString = string.Empty;

                        // IdProyect must parse as Int32, or the run stops in the catch with the
                        // rows merged so far kept.
                        _ConnectionString = fx.NewConnectionString(Convert.ToInt32(row["IdProyect"].ToString()));

                        CompaniaBAL = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();
                        CompaniaBAL.ConnectionString = _ConnectionString;
                        CompaniaInfo = CompaniaBAL.GetCompaniaInfo();
                        string RazonSocial = "";
                        string RFC = string.Empty;

                        if (CompaniaInfo != null)
                        {
                            RazonSocial = CompaniaInfo.RazonSocial;
                            RFC = CompaniaInfo.Rfc;
                        }
                        else
                        {
                            // Same fallback as ReporteConcentradoLN2: a CLAVE of "07" gives the
                            // RFC "07 SN RFC" and the company name "SN RazonSocial".
                            RFC = row["CLAVE"].ToString() + " SN RFC";
                            RazonSocial = "SN RazonSocial";
                        }



                        // The header queries take the RFC together with the division and origin
                        // path. There is no retry against the system connection here.
                        if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                            DT_ResultT = Art69.GetReportConcentratedHeader69(RFC, Article, OriginType, row["Division"].ToString(),
                                                                          row["Origen_Division"].ToString(), RazonSocial,
                                                                          _ConnectionString);
                        else
                            DT_ResultT = Art69B.GetReportConcentratedHeader69B(RFC, Article, OriginType, row["Division"].ToString(),
                                                                          row["Origen_Division"].ToString(), RazonSocial,
                                                                          _ConnectionString);

                        DT_ResultT.TableName = RFC;

                        // The first header result fixes the columns of DT_Result_ConcentradoT;
                        // later results are merged into it.
                        if (DT_Result_ConcentradoT == null || DT_Result_ConcentradoT.Columns.Count == 0)
                            DT_Result_ConcentradoT = DT_ResultT.Clone();

                        // The placeholder carries the RFC, so a division with no header rows is
                        // still listed under its company RFC.
                        if (DT_ResultT == null || DT_ResultT.Rows.Count == 0)
                            InsertarRegistroVacio2(RazonSocial, row["Division"].ToString(),
                                                  row["Origen_Division"].ToString(), RFC);

                        DT_Result_ConcentradoT.Merge(DT_ResultT);

                        //Las facturas que se mostraran en el concentrado para ejec
                        DataTable DT69;

                        // The detail rows are queried by RFC, article, origin and module in the
                        // division's database, and they are fetched even when the header came back
                        // empty.
                        if (Article == CLS_Enums_Info.ArticleType.Articulo69)
                            DT69 = Art69.GetReportConcentratedDetails69(RFC, Article, OriginType, Modulo,
                                                                    _ConnectionString);
                        else
                            DT69 = Art69B.GetReportConcentratedDetails69B(RFC, Article, OriginType, Modulo,
                                                                    _ConnectionString);

                        // Each detail table is named by RFC before it is merged, so its rows enter
                        // DtFacturasConcentradoT under that name.
                        DT69.TableName = RFC;
                        DtFacturasConcentradoT.Merge(DT69);
                    }
                }
                _result = true;

            }
            catch (Exception Ex)
            {
                _result = false;
                // Errors are logged with the same "ReporteConcentradoLN2:" prefix as the other
                // report method.
                this.AddError(string.Format("ReporteConcentradoLN2:{0}", Ex.Message));
            }

            return DT_Result_ConcentradoT;
        }

        //--------------------------------------------------------------------------------------------------------------------------


        //--Envio de concentrado-----------------------------------------------------------------------------------------------
        /// <summary>
        /// Envio del reporte concentrado LN por mail
        /// </summary>
        public virtual void SendMailConcentradoLN2(EntityObjects.CLS_Enums_Info.ArticleType Article,
                                                  EntityObjects.CLS_Enums_Info.ConcentratedReport Detalles,
                                                  EntityObjects.CLS_Enums_Info.InvoicesModule Modulo,
                                                  DataSet DSFact,
                                                  DataSet DsConRFC,
                                                  EntityObjects.CLS_Enums_Info.SendMail SendMail,
                                                  CLS_Enums_Info.DeleteFile DeleteFile, string EmailTo,
                                                  string EmailCC,
                                                  CLS_Enums_Info.SendForm SendForm)
        {

            try
            {
                CLS_Articulo69BAL Art69 = new CLS_Articulo69BAL();

                CLS_Articulo69B_BAL Art69B = new CLS_Articulo69B_BAL();

                bool Result = true;

                // The loading indicator is raised before the mail work starts.
                callback.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Enviando correo concentrado por division",
                    MssgGral = "Por favor espere...",
                });

                // ConDetalles sends the invoice DataSet along with the RFC DataSet, and
                // SinDetalles passes null for the invoices. The callee takes DsConRFC before
                // DSFact. For any other Detalles value nothing is sent and Result stays true.
                if (Detalles == CLS_Enums_Info.ConcentratedReport.ConDetalles)
                    SendMailConcentradoLN(Article, Detalles, Modulo, DsConRFC, DSFact, SendMail, DeleteFile, EmailTo, EmailCC, ref Result);
                else if (Detalles == CLS_Enums_Info.ConcentratedReport.SinDetalles)
                    SendMailConcentradoLN(Article, Detalles, Modulo, DsConRFC, null, SendMail, DeleteFile, EmailTo, EmailCC, ref Result);

                // The message-less exception only moves control to the catch, where StopByError
                // ends the process.
                if (!Result) throw new Exception();


                // Finish is called only when a form is shown; without one, success reports nothing
                // further here.
                if (SendForm == CLS_Enums_Info.SendForm.ConFormulario)
                    this.Finish("Proceso finalizado correctamente");

            }
            catch (Exception)
            {
                // The exception itself is discarded; only StopByError is signalled.
                this.StopByError();

            }
            finally
            {
            }
        }


        /// <summary>
        /// Inserta un registro vacio en caso de que la base de datos no tenga nada.
        /// </summary>
        /// <param name="empresa"></param>
        /// <param name="division"></param>
        /// <param name="DivisionOrigen"></param>
        private void InsertarRegistroVacio2(string empresa, string division, string DivisionOrigen, string RFC)
        {
            // DT_Result_ConcentradoT must already have the RFC, ORIGEN, EMPRESA, DIVISION and
            // "DIVISION ORIGEN" columns (the last with a space), taken from the cloned header
            // schema. ReporteConcentradoLNT2 calls this only after that clone.
            DataRow NewRow = DT_Result_ConcentradoT.NewRow();

            NewRow["RFC"] = RFC;
            NewRow["ORIGEN"] = "";
            NewRow["EMPRESA"] = empresa;
            NewRow["DIVISION"] = division;
            NewRow["DIVISION ORIGEN"] = DivisionOrigen;


            DT_Result_ConcentradoT.Rows.Add(NewRow);
        }


        /// <summary>
        /// Envio del reporte concentrado LN por mail en un hilo desde lorvavex.process
        /// </summary>
        public virtual void SendMailConcentradoAll(EntityObjects.CLS_Enums_Info.ArticleType Article, EntityObjects.CLS_Enums_Info.InvoicesModule Modulo,
                                                                                             EntityObjects.CLS_Enums_Info.SendMail SendMail,
                                                                                             CLS_Enums_Info.DeleteFile DeleteFile,
                                                                                             CLS_Enums_Info.SendForm SendForm,
                                                                                             System.Data.SqlClient.SqlConnection Connection)
        {

            // Three cases: with a LorvavexProcess whose FORM is true, the work runs on a new
            // thread through callback.RunMethod. With a LorvavexProcess whose FORM is false,
            // nothing runs. Without a LorvavexProcess, it runs on the calling thread.
            if (LorvavexProcess != null)
            {
                // The lambda captures the method's arguments, so the thread uses the values passed
                // to this call.
                if (LorvavexProcess.FORM)
                    callback.RunMethod(new Thread(() => this.SendMailConcentradoLNAll(Article, Modulo, SendMail, DeleteFile,
                                                                                        SendForm, Connection)));
            }
            else
                this.SendMailConcentradoLNAll(Article, Modulo, SendMail, DeleteFile, SendForm, Connection);

        }

        /// <summary>
        /// Envio del reporte concentrado LN por mail desde aqui.process
        /// </summary>
        public virtual void SendMailConcentradoLNAll(EntityObjects.CLS_Enums_Info.ArticleType Article,
                                                    EntityObjects.CLS_Enums_Info.InvoicesModule Modulo,
                                                    EntityObjects.CLS_Enums_Info.SendMail SendMail,
                                                    CLS_Enums_Info.DeleteFile DeleteFile,
                                                    CLS_Enums_Info.SendForm SendForm,
                                                    System.Data.SqlClient.SqlConnection Connection)
        {

            try
            {
                CLS_Articulo69BAL Art69 = new CLS_Articulo69BAL();

                CLS_Articulo69B_BAL Art69B = new CLS_Articulo69B_BAL();

                bool Result = true;

                // The loading indicator is raised before the overload that does the sending is
                // called.
                callback.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Enviando correo concentrado por division",
                    MssgGral = "Por favor espere...",
                });

                // This calls the overload that reports through ref Result; a false result is
                // turned into an exception so that the catch calls StopByError.
                this.SendMailConcentradoLNAll(Article, Modulo, SendMail, DeleteFile, Connection, ref Result);

                if (!Result) throw new Exception();


                // Finish is called only when a form is shown; otherwise a successful send ends
                // without a completion event here.
                if (SendForm == CLS_Enums_Info.SendForm.ConFormulario)
                    this.Finish("Proceso finalizado correctamente");

            }
            catch (Exception)
            {
                // The exception is discarded; only StopByError is signalled.
                this.StopByError();
            }
            finally
            {
            }
        }
        //------------------------------------------------------------------------------------------------------------------
        #endregion


    }

}
