/*
 * Reads invoice and payment data from master tables, payment-complement tables and
 * related-document tables, and builds the SQL for it. The tables come in two parallel forms: plain
 * columns for InvoicesModule.Guardata and SAT-suffixed columns for the other module. Physical
 * table names are resolved at run time by passing the fixed keys held in the private fields to
 * CLS_MAESTRA.GetHeaderTableName. Some methods run their queries and return a DataSet, a
 * DataTable, a CLS_ResultInfo or a seal string; others only return T-SQL text whose @ORIGEN and
 * @RFC parameters the caller must supply. GetRelatedInvoicesCallBack builds and runs one long
 * temporary-table batch that computes paid totals and balances for the RFCs on an article list.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using System;
using System.Collections;
using System.Data;
using System.Text;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Comprobantes
{
    /// <summary>
    /// Keeps no state apart from ConnectionString. Methods that look up table names build a new
    /// CLS_MAESTRA with this connection string, except GetRelatedInvoicesCallBack, which uses its
    /// NewConnexion argument for both the lookups and the execution.
    /// </summary>
    public class ComprobantesDAL
    {
        #region Constructor

        /// <summary>
        /// Copies the PROCNASA system connection string only when it is non-empty. Otherwise
        /// ConnectionString stays at its default until a caller assigns it, and that value is what
        /// the SqlHelper calls below receive.
        /// </summary>
        public ComprobantesDAL()
        {
            //Se utiliza la propiedad del nombre de la base de datos de PROCNASA
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                // The public setter still lets a caller replace this value after construction, and
                // later calls use whatever value is set at call time.
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Propiedad para la cadena de conexión hacia la base de datos
        /// </summary>
        public string ConnectionString { get; set; }

        #endregion

        #region Miembros

        /// <summary>
        /// These are lookup keys, not table names: each one is handed to
        /// CLS_MAESTRA.GetHeaderTableName. The plain keys serve the Guardata module and the
        /// SAT-suffixed keys serve the other module, and the two sets are always chosen together by
        /// the same module check.
        /// </summary>
        private string gMaestra = "gMaestra";
        private string gMaestraSAT = "gMaestraSAT";
        private string gComprobanteSATENC = "gComprobanteSATENC";
        private string gComprobanteENC = "gComprobanteENC";
        /// <summary>
        /// Keys of the payment tables of the payment complement. In the generated SQL, a payment
        /// row's OperacionId (or OperacionIdSAT) points to the NUM_DOC of the master row of the
        /// payment receipt.
        /// </summary>
        private string BookPagosSAT = "ComplementosPagosPagoSAT";
        private string BookPagos = "ComplementosPagosPago";
        /// <summary>
        /// Keys of the related-document tables. Their OperacionId points to a payment row's
        /// NUM_DOC, and their IdDocumento column holds the UUID of the invoice being paid. This is
        /// how the scripts below chain master → payment → related document.
        /// </summary>
        private string BookDocPagos = "ComplementosPagosDoctoRelacionado";
        private string BookDocPagosSAT = "ComplementosPagosDoctoRelacionadoSAT";

        #endregion

        #region Methods

        #region Methods2               

        /// <summary>
        /// Obtiene las facturas relacionas con el RFC por medio del LN que buscan llavar los registros de guardata con los auditaNET
        /// </summary>
        public DataSet GetRelatedInvoicesByRFCAandOrigin(string RFC, string Origin, CLS_Enums_Info.InvoicesModule Module)
        {
            // Any exception, whether from either stored procedure, from Tables.Add or from
            // building the relation, is swallowed and turns into a null return, so callers must
            // test for null rather than catch.
            try
            {
                CLS_MAESTRA OMaestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                DataTable dtFacturas = new DataTable();
                dtFacturas.TableName = "Facturas";
                DataTable dtPagos = new DataTable();
                dtPagos.TableName = "PAGOS";
                // The same two-parameter Hashtable is passed to both stored procedure calls of the
                // chosen module, so both procedures must accept @RFC and @ORIGEN.
                Hashtable parametros = new Hashtable();
                parametros.Add("@RFC", RFC);
                parametros.Add("@ORIGEN", Origin);
                // Only Guardata runs the _Guardata pair of procedures; every other module value,
                // Ambos included, runs the _AuditaNET pair.
                if (Module == CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    dtFacturas = SqlHelper.GetTableFromStoredProcedure("USP_RPT_GetFacturasLN_Guardata", parametros, ConnectionString, 999);
                    dtPagos = SqlHelper.GetTableFromStoredProcedure("USP_RPT_GetPagosLN_Guardata", parametros, ConnectionString, 999);
                }
                else
                {
                    dtFacturas = SqlHelper.GetTableFromStoredProcedure("USP_RPT_GetFacturasLN_AuditaNET", parametros, ConnectionString, 999);
                    dtPagos = SqlHelper.GetTableFromStoredProcedure("USP_RPT_GetPagosLN_AuditaNET", parametros, ConnectionString, 999);
                }


                // Invoices are added first and payments second, so Tables[0] is "Facturas"-side
                // data and Tables[1] is payments. A null result from either call makes Tables.Add
                // throw, and the method then returns null.
                DataSet dsRelacionado = new DataSet();
                dsRelacionado.Tables.Add(dtFacturas);
                dsRelacionado.Tables.Add(dtPagos);

                // Links each invoice's UUID to payments whose UUIDFACTURA matches, under the
                // relation name "Facturas" for GetChildRows. Because createConstraints is false,
                // no unique key is forced on UUID and no foreign key on UUIDFACTURA. Payments
                // pointing at an invoice not in the table, and repeated UUIDs, are therefore
                // accepted. A missing column or differing column types make this step fail and the
                // method returns null.
                DataRelation relacionados = new DataRelation("Facturas", dtFacturas.Columns["UUID"], dtPagos.Columns["UUIDFACTURA"], false);
                dsRelacionado.Relations.Add(relacionados);

                return dsRelacionado;
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Obtiene la información del registro detallado de la grilla
        /// </summary>
        public CLS_ResultInfo GetResult(int ID, CLS_Enums_Info.InvoicesModule Module)
        {
            // Every failure is rethrown as a plain Exception carrying only the message, including
            // the missing-XML exception raised below, so callers see the text but not the original
            // exception type.
            try
            {
                CLS_MAESTRA OMaestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                string final = string.Empty, Sentencia = string.Empty, NameTable = string.Empty, where = string.Empty, Columns = string.Empty;
                CLS_ResultInfo results = new CLS_ResultInfo();
                // Guardata reads plain columns; every other module reads SAT columns aliased back
                // to the same names (XmlSAT as Xml, TotalSAT as Total, and so on), so the single
                // row-reading block below serves both.
                if (Module == CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    //Tabla de guardata y columnas
                    NameTable = OMaestra.GetHeaderTableName(gMaestra);
                    // RFC is the counterpart's tax id: the emisor when Origen is 'Proveedores',
                    // otherwise the receptor. For example, a row with Origen 'Clientes' returns
                    // RFCReceptor as RFC.
                    Columns = "NUM_DOC AS ID,Xml,Folio,Serie,UUID,case when Origen ='Proveedores' then RFCEmisor else RFCReceptor end as RFC,RFCEmisor,RFCReceptor,Total,TipoCambio, Version";
                }
                else
                {
                    //Tabla de Sat y columnas
                    NameTable = OMaestra.GetHeaderTableName(gMaestraSAT);
                    Columns = "NUM_DOC AS ID,XmlSAT as Xml,FolioSAT as Folio,SerieSAT as Serie,UUIDSAT as UUID,case when OrigenSAT ='Proveedores' then RFCEmisorSAT else RFCReceptorSAT end as RFC,RFCEmisorSAT as RFCEmisor,RFCReceptorSAT as RFCReceptor,TotalSAT as Total,TipoCambioSAT as TipoCambio,VersionSAT as Version";
                }

                // When no table name is found, no query runs and the method falls through to the
                // final return null instead of throwing.
                if (!string.IsNullOrEmpty(NameTable))
                {

                    // ID is an int, so only digits (and a possible minus sign) go into the text.
                    // Because of NUM_DOC > 0, an ID of 0 or below can never match; it yields no
                    // row and ends in the missing-XML exception. Example: ID 42 gives "... WHERE
                    // (NUM_DOC > 0) AND (NUM_DOC = 42)".
                    Sentencia = string.Format("SELECT {0} FROM {1} WHERE (NUM_DOC > 0) AND (NUM_DOC = {2}) ", Columns, NameTable, ID);

                    DataTable dt = SqlHelper.ExecuteDatatable(Sentencia, ConnectionString, 999);
                    // Only the first row is read; any further rows with the same NUM_DOC are
                    // ignored.
                    if (dt != null && dt.Rows.Count > 0)
                    {

                        // ToString on a DBNull value gives an empty string, so NULL text columns
                        // arrive as "" rather than null.
                        results.XML = dt.Rows[0]["Xml"].ToString();
                        results.Folio = dt.Rows[0]["Folio"].ToString();
                        results.Serie = dt.Rows[0]["Serie"].ToString();
                        results.UUID = dt.Rows[0]["UUID"].ToString();
                        results.RFC = dt.Rows[0]["RFC"].ToString();
                        results.RFCEmisor = dt.Rows[0]["RFCEmisor"].ToString();
                        results.RFCReceptor = dt.Rows[0]["RFCReceptor"].ToString();
                        results.VersionCFDI = dt.Rows[0]["Version"].ToString();
                        results.Total = dt.Rows[0]["Total"] == DBNull.Value ? 0 : Convert.ToDouble(dt.Rows[0]["Total"].ToString());
                        results.TipoDeCambio = dt.Rows[0]["TipoCambio"] == DBNull.Value ? 1 : Convert.ToDouble(dt.Rows[0]["TipoCambio"].ToString());
                        // ID is the NUM_DOC alias, so this echoes the requested ID back once a row
                        // was found.
                        results.Id = Convert.ToInt32(dt.Rows[0]["ID"].ToString());
                    }

                    // Covers both "no row found" and "row found with an empty Xml". A caller
                    // therefore never receives a result without XML from this method while a table
                    // name exists.
                    if (string.IsNullOrEmpty(results.XML))
                    {
                        throw new Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verique el UUID seleccionado en el portal de contribuyente del SAT.");
                    }



                    return results;
                }

            }
            catch (Exception ex)
            {
                // Re-wrapping here also covers format errors from the numeric conversions above.
                throw new Exception(ex.Message);
            }
            // Reached only when GetHeaderTableName returned an empty name.
            return null;

        }

        /// <summary>
        /// Método para obtener el sello del sat para cada factura encontrada
        /// </summary>
        public string GetSelloSAT(int ID, CLS_Enums_Info.InvoicesModule Module)
        {
            // Failures are rethrown as a plain Exception carrying only the message.
            try
            {
                CLS_MAESTRA OMaestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                string final = string.Empty, Sentencia = string.Empty, NameTable = string.Empty, ColumnsSelect = string.Empty, ColumnID = string.Empty;
                // The seal is read from the header table: Guardata uses gComprobanteENC keyed by
                // IdgMaestra, and every other module uses the SAT header keyed by IdgMaestraSAT.
                // The SAT column is aliased to SelloCFD so the reader below stays the same.
                if (Module == CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    //Tabla de guardata y columnas
                    NameTable = OMaestra.GetHeaderTableName(gComprobanteENC);
                    ColumnsSelect = "SelloCFD";
                    ColumnID = "IdgMaestra";
                }
                else
                {
                    //Tabla de Sat y columnas
                    NameTable = OMaestra.GetHeaderTableName(gComprobanteSATENC);
                    ColumnsSelect = "SelloCFDSAT as SelloCFD";
                    ColumnID = "IdgMaestraSAT";
                }

                if (!string.IsNullOrEmpty(NameTable))
                {

                    // The ID is matched against the master-row foreign key, not NUM_DOC, while
                    // NUM_DOC > 0 still filters the header rows. Example: Guardata with ID 15
                    // gives "SELECT SelloCFD FROM <table> WHERE (NUM_DOC > 0) AND (IdgMaestra =
                    // 15)".
                    Sentencia = string.Format("SELECT {0} FROM {1} WHERE (NUM_DOC > 0) AND ({2} = {3}) ", ColumnsSelect, NameTable, ColumnID, ID);

                    DataTable dt = SqlHelper.ExecuteDatatable(Sentencia, ConnectionString, 999);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Only the first matching header is used; a NULL seal becomes "".
                        final = dt.Rows[0]["SelloCFD"].ToString();
                    }
                    // Returns "" when no header row matches. This differs from the null returned
                    // below when the table name could not be resolved.
                    return final;

                }

            }
            catch (Exception ex)
            {
                
                // Errors reach the caller as a new Exception with the same message.
                throw new Exception(ex.Message);
            }
            return null;

        }

        /// <summary>
        /// Permite Obtener el Codigo de rptCenterTools para consultar la facturas de auditaNET y Guardata --Método utilizado para la busqueda manual
        /// </summary>
        /// <param name="Module">Paremetro que indica cual es el módulo del que se va hacer la consulta, si DO, Guardata o AuditaNET</param>
        public string GetFacturasGuardataAndAuditaNET(CLS_Enums_Info.InvoicesModule Module)
        {
            // Returns SQL text only; nothing is executed here. Any exception gives a null string.
            try
            {
                CLS_MAESTRA OMaestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                string NameTable = string.Empty, ColumnsSelect = string.Empty, whereGm = string.Empty, whereGmSat = string.Empty;

                // Only Guardata picks the plain table; every other module value picks the SAT
                // table.
                if (Module == CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    //Tabla de guardata y columnas
                    NameTable = OMaestra.GetHeaderTableName(gMaestra);
                    // The quotes are doubled (''VIGENTE'') because this text is later placed
                    // inside the N'...' literal assigned to @SQL. When that dynamic SQL runs they
                    // become ordinary 'VIGENTE' / 'CANCELADO' literals.
                    ColumnsSelect = @"NUM_DOC AS ID, SERIE,FOLIO, FECHAFACTURACION,FECHATIMBRADO, RFCEMISOR, RAZONSOCIALEMISOR, RFCRECEPTOR,RAZONSOCIALRECEPTOR,UUID,SUBTOTAL, IVA,DESCUENTO,TOTAL,TIPOCAMBIO,MONEDA,FORMADEPAGO, METODODEPAGO,CASE WHEN ISNULL(CANCELADO, 0) = 0 THEN ''VIGENTE'' ELSE ''CANCELADO''END AS CANCELADO";
                    // Each filter is a complete T-SQL SET statement whose value is itself a quoted
                    // string, so ''PAGO'' collapses to 'PAGO'. whereGm (used for PROVEEDORES)
                    // matches on the emisor and whereGmSat (every other origin) on the receptor.
                    // Both skip payment receipts and UUIDs longer than 36 characters.
                    whereGm = @"	SET @FILTRO ='WHERE ORIGEN = @ORIGEN AND RFCEMISOR = @RFC AND TIPOCOMPROBANTE <>''PAGO'' AND LEN(UUID)<=36'";
                    whereGmSat = @"	SET @FILTRO ='WHERE ORIGEN = @ORIGEN AND RFCRECEPTOR = @RFC AND TIPOCOMPROBANTE <>''PAGO'' AND LEN(UUID)<=36'";
                }
                else
                {
                    //Tabla de Sat y columnas
                    NameTable = OMaestra.GetHeaderTableName(gMaestraSAT);
                    ColumnsSelect = @"NUM_DOC AS ID, SERIESAT as SERIE,FOLIOSAT as FOLIO, FECHAFACTURACIONSAT as FECHAFACTURACION,FECHATIMBRADOSAT as FECHATIMBRADO, RFCEMISORSAT as RFCEMISOR, RAZONSOCIALEMISORSAT as RAZONSOCIALEMISOR, RFCRECEPTORSAT as RFCRECEPTOR,RAZONSOCIALRECEPTORSAT as RAZONSOCIALRECEPTOR,UUIDSAT as UUID,SUBTOTALSAT as SUBTOTAL, IVASAT as IVA,DESCUENTOSAT as DESCUENTO,TOTALSAT as TOTAL,TIPOCAMBIOSAT as TIPOCAMBIO,MONEDASAT as MONEDA,FORMADEPAGOSAT as FORMADEPAGO, METODODEPAGOSAT as METODODEPAGO,CASE WHEN ISNULL(CANCELADOSAT, 0) = 0 THEN ''VIGENTE'' ELSE ''CANCELADO''END AS CANCELADO";
                    // The SAT variant uses the same rules as the plain one but with SAT-suffixed
                    // column names; the @ORIGEN and @RFC placeholders stay unchanged.
                    whereGm = @"	SET @FILTRO ='WHERE ORIGENSAT = @ORIGEN AND RFCEMISORSAT = @RFC AND TIPOCOMPROBANTESAT <>''PAGO'' AND LEN(UUIDSAT)<=36'";
                    whereGmSat = @"	SET @FILTRO ='WHERE ORIGENSAT = @ORIGEN AND RFCRECEPTORSAT = @RFC AND TIPOCOMPROBANTESAT <>''PAGO'' AND LEN(UUIDSAT)<=36'";
                }

                // The script declares @SQL and @FILTRO, picks the filter from @ORIGEN,
                // concatenates the SELECT and runs it through sp_executesql. The sequence of
                // AppendLine calls is the statement order.
                StringBuilder scriptPL = new StringBuilder();
                DataTable dtMaestraNET = new DataTable();
                scriptPL.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                scriptPL.AppendLine("DECLARE @FILTRO NVARCHAR(2000)");
                // The comparison is against the exact text 'PROVEEDORES'; any other @ORIGEN value
                // gets the receptor-based filter.
                scriptPL.AppendLine("IF (@ORIGEN='PROVEEDORES') BEGIN");
                scriptPL.AppendLine(whereGm);
                scriptPL.AppendLine("END");
                scriptPL.AppendLine("ELSE BEGIN");
                scriptPL.AppendLine(whereGmSat);
                scriptPL.AppendLine("END");
                // Produces, for example, N'SELECT NUM_DOC AS ID, ... FROM <table> ' + @FILTRO, so
                // the column list and table name are fixed here while the WHERE clause is chosen
                // at run time.
                scriptPL.AppendLine("SET @SQL = N'SELECT "+ ColumnsSelect+" FROM "+ NameTable+" '+ @FILTRO");
                scriptPL.AppendLine("");
                // The script uses @ORIGEN and @RFC without declaring them, so whoever executes it
                // must pass both as parameters. sp_executesql then forwards them into the dynamic
                // statement as NVARCHAR(MAX).
                scriptPL.AppendLine("EXECUTE SP_EXECUTESQL @SQL, N'@ORIGEN NVARCHAR(MAX), @RFC NVARCHAR(MAX)', @ORIGEN, @RFC");


                return scriptPL.ToString();
                
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Obtiene las facturas de pago del módulo de guardata y auditaNET
        /// </summary>
        public string GetPagosGuardataAndAuditaNET(CLS_Enums_Info.InvoicesModule Module)
        {
            // Like the previous method, this returns SQL text without running it, and returns null
            // on any exception.
            try
            {
                CLS_MAESTRA OMaestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                string tablaMaestra = string.Empty, tablaPagos = string.Empty, tablaDocRelacionados = string.Empty, columnasSelect = string.Empty;
                string whereGm = string.Empty, whereGmSat = string.Empty;
                StringBuilder scriptsInJoin = new StringBuilder();
                string ColumnUUIDDocumento = string.Empty;

                #region Variables de Guardata y audita
                // The module picks three table names and a column list in one place; mixing plain
                // and SAT names between them would break the joins below.
                if (Module == CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    //Asignar valores de busqueda
                    tablaMaestra = OMaestra.GetHeaderTableName(gMaestra);
                    tablaPagos = OMaestra.GetHeaderTableName(BookPagos);
                    tablaDocRelacionados = OMaestra.GetHeaderTableName(BookDocPagos);

                    // Unlike the previous method, 'VIGENTE' uses single quotes here, because this
                    // list goes into a static SELECT and not inside a N'...' literal. UUIDFACTURA
                    // is the paid invoice's UUID from the related document, while UUID is the
                    // payment receipt's own UUID.
                    columnasSelect = @"GM.NUM_DOC as ID,GM.RFCEMISOR, GM.RAZONSOCIALEMISOR,GM.RFCRECEPTOR,GM.RAZONSOCIALRECEPTOR,GM.SERIE,GM.FOLIO,D.IDDOCUMENTO AS UUIDFACTURA,GM.UUID,P.FECHAPAGO,GM.FECHAFACTURACION,GM.FECHATIMBRADO,CASE WHEN ISNULL(GM.CANCELADO,0)=0 THEN 'VIGENTE' ELSE 'CANCELADO'END AS CANCELADO,P.FORMADEPAGOP, P.MONEDAP, P.MONTO, D.IMPPAGADO, D.IMPSALDOANT,D.IMPSALDOINSOLUTO, D.METODODEPAGODR, D.MONEDADR, D.NUMPARCIALIDAD";
                    // These filters choose which invoices fill #UUIDS; PROVEEDORES matches on the
                    // emisor and every other origin on the receptor.
                    whereGm = @"	SET @FILTRO ='WHERE ORIGEN = @ORIGEN AND RFCEMISOR = @RFC AND TIPOCOMPROBANTE <>''PAGO'' AND LEN(UUID)<=36'";
                    whereGmSat = @"	SET @FILTRO ='WHERE ORIGEN = @ORIGEN AND RFCRECEPTOR = @RFC AND TIPOCOMPROBANTE <>''PAGO'' AND LEN(UUID)<=36'";


                    // The join chain is: master row GM of the payment receipt → payment P
                    // (OPERACIONID = GM.NUM_DOC) → related document D (OPERACIONID = P.NUM_DOC) →
                    // #UUIDS on the paid invoice's UUID. COLLATE DATABASE_DEFAULT is needed
                    // because #UUIDS lives in tempdb, whose collation can differ from the
                    // database's.
                    scriptsInJoin.AppendLine("INNER JOIN " + tablaPagos + " P ON P.OPERACIONID = GM.NUM_DOC");
                    scriptsInJoin.AppendLine("INNER JOIN " + tablaDocRelacionados + " D ON D.OPERACIONID = P.NUM_DOC ");
                    scriptsInJoin.AppendLine("INNER JOIN #UUIDS U ON U.UUID COLLATE DATABASE_DEFAULT = D.IDDOCUMENTO COLLATE DATABASE_DEFAULT");

                    // This column is copied from the filtered invoices into #UUIDS and later
                    // compared with D.IDDOCUMENTO.
                    ColumnUUIDDocumento = "UUID";
                }
                else
                {
                    //Asignar valores de busqueda
                    tablaMaestra = OMaestra.GetHeaderTableName(gMaestraSAT);
                    tablaPagos = OMaestra.GetHeaderTableName(BookPagosSAT);
                    tablaDocRelacionados = OMaestra.GetHeaderTableName(BookDocPagosSAT);

                    columnasSelect = @"GM.NUM_DOC AS ID,GM.RFCEMISORSAT as RFCEMISOR, GM.RAZONSOCIALEMISORSAT as RAZONSOCIALEMISOR,GM.RFCRECEPTORSAT as RFCRECEPTOR,GM.RAZONSOCIALRECEPTORSAT as RAZONSOCIALRECEPTOR,GM.SERIESAT as SERIE,GM.FOLIOSAT as FOLIO,D.IDDOCUMENTOSAT AS UUIDFACTURA,GM.UUIDSAT as UUID,P.FECHAPAGOSAT as FECHAPAGO,GM.FECHAFACTURACIONSAT as FECHAFACTURACION,GM.FECHATIMBRADOSAT as FECHATIMBRADO,CASE WHEN ISNULL(GM.CANCELADOSAT,0)=0 THEN 'VIGENTE' ELSE 'CANCELADO'END AS CANCELADO,P.FORMADEPAGOPSAT as FORMADEPAGOP, P.MONEDAPSAT as MONEDAP, P.MONTOSAT as MONTO, D.IMPPAGADOSAT as IMPPAGADO, D.IMPSALDOANTSAT as IMPSALDOANT,D.IMPSALDOINSOLUTOSAT as IMPSALDOINSOLUTO, D.METODODEPAGODRSAT as METODODEPAGODR,D.MONEDADRSAT as MONEDADR,D.NUMPARCIALIDADSAT as NUMPARCIALIDAD";
                    whereGm = @"	SET @FILTRO ='WHERE ORIGENSAT = @ORIGEN AND RFCEMISORSAT = @RFC AND TIPOCOMPROBANTESAT <>''PAGO'' AND LEN(UUIDSAT)<=36'";
                    whereGmSat = @"	SET @FILTRO ='WHERE ORIGENSAT = @ORIGEN AND RFCRECEPTORSAT = @RFC AND TIPOCOMPROBANTESAT <>''PAGO'' AND LEN(UUIDSAT)<=36'";

                    // The SAT chain uses OPERACIONIDSAT and IDDOCUMENTOSAT but keeps the same
                    // shape and aliases as the plain one.
                    scriptsInJoin.AppendLine("INNER JOIN " + tablaPagos + " P ON P.OPERACIONIDSAT = GM.NUM_DOC");
                    scriptsInJoin.AppendLine("INNER JOIN " + tablaDocRelacionados + " D ON D.OPERACIONIDSAT = P.NUM_DOC ");
                    scriptsInJoin.AppendLine("INNER JOIN #UUIDS U ON U.UUID COLLATE DATABASE_DEFAULT = D.IDDOCUMENTOSAT COLLATE DATABASE_DEFAULT");
                    ColumnUUIDDocumento = "UUIDSAT";

                }
                #endregion



                StringBuilder scriptPL = new StringBuilder();
                DataTable dtMaestraNET = new DataTable();
                scriptPL.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                scriptPL.AppendLine("DECLARE @FILTRO NVARCHAR(2000)");
                scriptPL.AppendLine("IF (@ORIGEN='PROVEEDORES') BEGIN");
                scriptPL.AppendLine(whereGm);
                scriptPL.AppendLine("END");
                scriptPL.AppendLine("ELSE BEGIN");
                scriptPL.AppendLine(whereGmSat);
                scriptPL.AppendLine("END");
                scriptPL.AppendLine("");
                // #UUIDS is created in the outer batch so the INSERT run inside sp_executesql can
                // see it and the static SELECT after it can still use it.
                scriptPL.AppendLine("CREATE TABLE #UUIDS (UUID NVARCHAR(50))");
                scriptPL.AppendLine("");
                // The N'...' literal stays open across the next lines; it is closed just before +
                // @FILTRO. The resulting dynamic statement is "INSERT INTO #UUIDS SELECT <uuid
                // column> FROM <master table> WHERE ...".
                scriptPL.AppendLine("SET @SQL=N'INSERT INTO #UUIDS");
                scriptPL.AppendLine("SELECT " + ColumnUUIDDocumento + " ");
                scriptPL.AppendLine("FROM " + tablaMaestra + "  '+ @FILTRO");
                scriptPL.AppendLine("");
                // Like the invoice script, this needs @ORIGEN and @RFC supplied by the caller that
                // executes the text.
                scriptPL.AppendLine("EXECUTE SP_EXECUTESQL @SQL, N'@ORIGEN NVARCHAR(MAX), @RFC NVARCHAR(MAX)', @ORIGEN, @RFC");
                // The outer SELECT has no WHERE; filtering comes only from the inner join to
                // #UUIDS. A payment that settles several selected invoices returns one row per
                // related document, and a UUID inserted twice into #UUIDS doubles its rows.
                scriptPL.AppendLine("SELECT " + columnasSelect + " FROM " + tablaMaestra + " GM");
                scriptPL.AppendLine(scriptsInJoin.ToString());
                scriptPL.AppendLine("");
                // The temp table is dropped only after the final SELECT has produced its rows.
                scriptPL.AppendLine("DROP TABLE #UUIDS");
                return scriptPL.ToString();


            }
            catch (Exception)
            {

                return null;
            }
        }


        /// <summary>
        /// Método para condensar los uuids en bloques No usado Permite regresar los uuids relacionados en concentrado
        /// </summary>
        public DataTable GetRelatedInvoicesCallBack(CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.OriginType OriginType, CLS_Enums_Info.InvoicesModule Modulo, string NewConnexion)
        {
            // These strings collect table names and SQL fragments, and they are all filled before
            // any SQL text is appended.
            string CondicionOrigin = String.Empty, CondicionRFC = string.Empty, CondicionOriginRFC = string.Empty, nTablaMaestra = string.Empty, nTablaMaestraSAT = string.Empty;
            string Join = String.Empty, nTablaArticulo69 = string.Empty, colsNaturales = string.Empty, colsTotales = string.Empty, colsPagosArt69 = string.Empty, colsPagosComunes = string.Empty;

            string nTablaDoctoRel = string.Empty, nTablaDoctoRelSat = string.Empty, nTablaPagos = string.Empty, nTablaPagosSat = string.Empty;
            string nTablaComprobanteEnc = string.Empty, nTablaComprobanteEncSat = string.Empty;

            // Stays null only if execution throws; otherwise it holds whatever
            // SqlHelper.ExecuteDatatable returns for the batch.
            DataTable resultado = null;

            // Any exception is rethrown with the method name prefixed to its message.
            try
            {
                #region Crear las tablas temporales de registros similares utsmg utsmgsat pagorel pago natsat pagorelsat  relnat relsat

                // The whole job is one batch in this StringBuilder, executed once at the end.
                // Every #temp table it creates therefore lives only during that single execution.
                StringBuilder scriptPL = new StringBuilder();
                scriptPL.AppendLine("");
                scriptPL.AppendLine("--Paso 1.Poner en tablas temporales a todos los rfcs encotrados en el artículo 69");
                #region  Poner en tablas temporales a todos los rfcs encotrados en el artículo 69
                #region Creando variables

                #region creando variables comunes
                // Both the table-name lookups and the final execution use NewConnexion, not the
                // ConnectionString property.
                CLS_MAESTRA OMaestra = new CLS_MAESTRA { ConnectionString = NewConnexion };
                nTablaMaestra = OMaestra.GetHeaderTableName(gMaestra);
                nTablaMaestraSAT = OMaestra.GetHeaderTableName(gMaestraSAT);
                nTablaPagos = OMaestra.GetHeaderTableName(BookPagos);
                nTablaPagosSat = OMaestra.GetHeaderTableName(BookPagosSAT);
                nTablaDoctoRel = OMaestra.GetHeaderTableName(BookDocPagos);
                nTablaDoctoRelSat = OMaestra.GetHeaderTableName(BookDocPagosSAT);
                //Obtener los nombres de las tablas que almacena la información del artículo 69 y 69. dependiendo del artículo
                //que eligio en el menú u objeto de tipo Variables 
                nTablaArticulo69 = CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69 ? OMaestra.GetHeaderTableName("RFCArticulo69") : OMaestra.GetHeaderTableName("RFCArticulo69B");
                nTablaComprobanteEnc = OMaestra.GetHeaderTableName(gComprobanteENC);
                nTablaComprobanteEncSat = OMaestra.GetHeaderTableName(gComprobanteSATENC);
                #endregion

                #endregion

                #region Poniendo las variables estaticas Select 


                // The listed RFC is renamed RFC_LN so every later join and the final output refer
                // to it by that one name.
                colsNaturales = "LN.RFC AS RFC_LN";
                // These are placeholder values in exactly the column order of the final result
                // (RFC_LN, MODULO, the invoice columns, then TotalDePagos through Pagado). SELECT
                // TOP 0 over this list returns an empty table with the expected columns when no
                // master table is available, so a column added to the final output must also be
                // added here.
                colsTotales = "'' AS RFC_LN,'' AS MODULO,0 AS [Anio], 0 AS [Mes], NULL AS [FechaFacturacion],NULL  AS [FechaTimbrado],'' AS [Origen],'' AS [RazonSocialEmisor], '' AS [RazonSocialReceptor], '' AS [RFCEmisor], '' AS [RFCReceptor]," +
                              "'' AS [Version],'' AS [TipoComprobante],'' AS [Folio],'' AS [Serie],'' AS [UUID], 0 AS [Cancelado],'' AS [FormaDePago],''  AS [MetodoDePago],'' AS [Moneda],0 AS [TipoCambio],0 AS [Descuento] , 0 AS [ISHPorcentaje],0 AS [ISHImporte], 0 AS [Subtotal], 0 AS [Iva], 0 AS [Total]," +
                              "0 AS [TotalDePagos],0 AS [TotalDeNotas], 0 AS [TotalPagado], 0 AS Saldo, 0 AS Pagado";

                // @FT is a placeholder: Replace("@FT", "") gives the plain columns and
                // Replace("@FT", "SAT") the SAT ones, e.g. Maestra.Anio@FT becomes Maestra.Anio or
                // Maestra.AnioSAT. Both forms are aliased to the same names. The MetodoDePago
                // labels start with a space (' PPD - Pago Parcial o Diferido'), and the final CASE
                // expressions compare against those exact strings, so both places must change
                // together.
                colsPagosArt69 = "ISNULL(Maestra.Anio@FT,0) AS [Anio], ISNULL(Maestra.Mes@FT,'') AS [Mes], Maestra.FechaFacturacion@FT AS [FechaFacturacion],FechaTimbrado@FT AS [FechaTimbrado]," + Environment.NewLine +
                            "ISNULL(Maestra.Origen@FT,'') AS [Origen],ISNULL(Maestra.RazonSocialEmisor@FT,'') AS [RazonSocialEmisor], ISNULL(Maestra.RazonSocialReceptor@FT,'') AS [RazonSocialReceptor], ISNULL(Maestra.RFCEmisor@FT,'') AS [RFCEmisor], ISNULL(Maestra.RFCReceptor@FT,'') AS [RFCReceptor]," + Environment.NewLine +
                            "ISNULL(Maestra.Version@FT,'') AS [Version]," + Environment.NewLine +
                            "CASE WHEN Maestra.Origen@FT = 'Clientes' THEN " +
                                "CASE WHEN Maestra.TipoComprobante@FT ='ingreso' THEN ' ingreso'  ELSE Maestra.TipoComprobante@FT END " +
                            "ELSE Maestra.TipoComprobante@FT END AS [TipoComprobante]," + Environment.NewLine +
                            "ISNULL(Folio@FT,'') AS [Folio],ISNULL(Maestra.Serie@FT,'') AS [Serie],ISNULL(Maestra.UUID@FT,'') AS [UUID], CASE WHEN ISNULL(Maestra.Cancelado@FT,0) =0 THEN 'NO'ELSE 'SI'END AS [Cancelado]," + Environment.NewLine +
                            "ISNULL(Maestra.FormaDePago@FT,'') AS [FormaDePago]," + Environment.NewLine +
                            "CASE Maestra.MetodoDePago@FT WHEN 'PUE' THEN ' PUE - Pago en una sola Exhibición' WHEN 'PPD' THEN ' PPD - Pago Parcial o Diferido' ELSE 'Otros' END  AS [MetodoDePago]," + Environment.NewLine +
                            "ISNULL(Maestra.Moneda@FT,'') AS [Moneda],ISNULL(Maestra.TipoCambio@FT,1) AS [TipoCambio]," + Environment.NewLine +
                            "ISNULL(Maestra.Descuento@FT,0) AS [Descuento] , ISNULL(Maestra.ISHPorcentaje@FT,0) AS [ISHPorcentaje],ISNULL(Maestra.ISHImporte@FT,0) AS [ISHImporte]," + Environment.NewLine +
                            "ISNULL(Maestra.Subtotal@FT,0) AS [Subtotal], ISNULL(Maestra.Iva@FT,0) AS [Iva], ISNULL(Maestra.Total@FT,0) AS [Total]" + Environment.NewLine;
                // Amounts stored as empty text count as 0 and everything is cast to DECIMAL(19,2).
                // The MAESTRA alias here is the master row of the payment receipt, so
                // CanceladoPago flags the payment itself; rows with CanceladoPago = 1 are later
                // left out of the payment sums.
                colsPagosComunes = "CAST( ISNULL(PAG.Monto@FT,0) AS DECIMAL(19,2)) AS [ImportePago]," +
                                   "CASE WHEN DOCREL.ImpPagado@FT = '' THEN 0 ELSE CAST(ISNULL(DOCREL.ImpPagado@FT,0) AS DECIMAL(19,2)) END AS [ImportePagado]," +
                                   " CASE WHEN DOCREL.ImpSaldoAnt@FT = '' THEN 0 ELSE CAST( ISNULL(DOCREL.ImpSaldoAnt@FT,0) AS DECIMAL(19,2)) END AS [SaldoAnterior]," +
                                   " CASE WHEN DOCREL.ImpSaldoInsoluto@FT = '' THEN 0 ELSE CAST( ISNULL(DOCREL.ImpSaldoInsoluto@FT,0) AS DECIMAL(19,2)) END AS [SaldoActual]," +
                                   " DOCREL.IdDocumento@FT as [UUIDDoctoRel]," +
                                   "CAST(ISNULL(MAESTRA.Cancelado@FT,0) AS INT) AS [CanceladoPago]"; //SI LA FACTURA ESTA CANCELADA EN EL SAT DE BÓVEDA MUESTRA UN 1 SI NO 0
                #endregion
                #region Crear las tablas temporales para Proveedores, Clientes o Ambos Origenes
                switch (OriginType)
                {
                    case CLS_Enums_Info.OriginType.Proveedores:
                        //Crear la tabla temporal de rfcs y en donde se usará
                        if (!string.IsNullOrEmpty(nTablaMaestra) || !string.IsNullOrEmpty(nTablaMaestraSAT))
                        {
                            // Both branches produce the same filter and differ only in whether
                            // columns carry the LN prefix.
                            if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                                scriptPL.AppendLine("select " + colsNaturales + " into #tmpRFC from " + nTablaArticulo69 + " LN where LN.num_doc>0 and LN.Origen = 'Proveedores'");
                            else
                                scriptPL.AppendLine("SELECT " + colsNaturales + " into #tmpRFC from " + nTablaArticulo69 + " LN where num_doc>0 and Origen = 'Proveedores'");
                        }
                        // Join still contains @FT and gets expanded separately for each module
                        // block.
                        Join = "Maestra.RFCEmisor@FT = LN.RFC_LN"; //Los datos de proveedores son los que fueron emitidos --Temporales
                        // CondicionOrigin already carries its quotes because it is pasted straight
                        // into an IN (...) list.
                        CondicionOrigin = "'Proveedores'";
                        break;
                    case CLS_Enums_Info.OriginType.Clientes:
                        if (!string.IsNullOrEmpty(nTablaMaestra) || !string.IsNullOrEmpty(nTablaMaestraSAT))
                        {
                            if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                                scriptPL.AppendLine("select " + colsNaturales + " into #tmpRFC from " + nTablaArticulo69 + " LN where LN.num_doc>0 and LN.Origen = 'Clientes'");
                            else
                                scriptPL.AppendLine("SELECT " + colsNaturales + " into #tmpRFC from " + nTablaArticulo69 + " LN where num_doc>0 and Origen = 'Clientes'");
                        }
                        Join = "Maestra.RFCReceptor@FT = LN.RFC_LN";
                        CondicionOrigin = "'Clientes'";
                        break;
                    default:
                        if (!string.IsNullOrEmpty(nTablaMaestra) || !string.IsNullOrEmpty(nTablaMaestraSAT))
                        {
                            if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo69)
                                scriptPL.AppendLine("select " + colsNaturales + " into #tmpRFC from " + nTablaArticulo69 + " LN where LN.num_doc>0 and LN.Origen in('Proveedores','Clientes')");
                            else
                                scriptPL.AppendLine("SELECT " + colsNaturales + " into #tmpRFC from " + nTablaArticulo69 + " LN where LN.num_doc>0 and LN.Origen  in ('Proveedores','Clientes')");
                        }

                        // With the OR join, an invoice is kept once for every list row whose RFC
                        // equals either its emisor or its receptor, so an invoice between two
                        // listed RFCs appears once per matching RFC.
                        Join = "Maestra.RFCReceptor@FT = LN.RFC_LN or Maestra.RFCEmisor@FT = LN.RFC_LN";
                        //OBtengo el Where según el tipo de Origen--
                        CondicionOrigin = "'Proveedores','Clientes'";
                        break;
                }
                #endregion

                #endregion
                #endregion
                #region Busquedas en las tablas para poner en una tabla temporal


                //1 -- Hacer el llamado a la facturas y pagos de guardata original 
                //guardata original
                if (!string.IsNullOrEmpty(nTablaMaestra))
                {
                    if (Modulo == CLS_Enums_Info.InvoicesModule.Guardata || Modulo == CLS_Enums_Info.InvoicesModule.Ambos)
                    {
                        //obtener las facturas de guardata original
                        scriptPL.AppendLine("/*--------------------Obteniendo Comprobantes Guardata--------------------------*/");
                        scriptPL.AppendLine("SELECT ");
                        // Expanding @FT to "" gives plain column names whose aliases are the
                        // shared result names.
                        scriptPL.AppendLine(colsPagosArt69.Replace("@FT", "") + "");//Coolumnas de guardata sin alias
                        scriptPL.AppendLine("INTO #TEMP_MAESTRA");
                        scriptPL.AppendLine("FROM #tmpRFC LN");
                        scriptPL.AppendLine("INNER JOIN " + nTablaMaestra + " Maestra ON " + Join.Replace("@FT", ""));
                        // Keeps live master rows (NUM_DOC > 0) whose UUID is exactly 36
                        // characters, excludes 'pago' and 'egreso' types, and limits the origin to
                        // CondicionOrigin.
                        scriptPL.AppendLine("WHERE (Maestra.NUM_DOC > 0) AND (LEN(Maestra.UUID) = 36) AND (Maestra.TipoComprobante NOT IN ('pago','egreso'))  AND Maestra.Origen in(" + CondicionOrigin + ")");


                        scriptPL.AppendLine("/*--------------------Obteniendo Pagos Guardata--------------------------*/");
                        // Only version 3.3 invoices have their payments looked up. Invoices of
                        // other versions still reach #TEMP1 through the DISTINCT UUID list and get
                        // TOTALDEPAGOS 0 there.
                        scriptPL.AppendLine("SELECT DISTINCT UUID INTO #TEMPUUIDSPAGOS FROM #TEMP_MAESTRA WHERE VERSION='3.3'"); //almacenar los uuids anteriores para poder obetener sus pagos
                        scriptPL.AppendLine("SELECT " + colsPagosComunes.Replace("@FT", ""));//Coolumnas de guardata sin alias
                        scriptPL.AppendLine("INTO #TEMP_PAGOSTODOS");
                        scriptPL.AppendLine("FROM #TEMPUUIDSPAGOS TMP");
                        // Goes from each invoice UUID to every related-document line that pays it,
                        // then to that line's payment and the payment's master row, giving one row
                        // per partial payment.
                        scriptPL.AppendLine("INNER JOIN " + nTablaDoctoRel + " DOCREL ON TMP.UUID = DOCREL.IdDocumento");
                        scriptPL.AppendLine("INNER JOIN " + nTablaPagos + " PAG ON DOCREL.OperacionId = PAG.NUM_DOC");
                        scriptPL.AppendLine("INNER JOIN " + nTablaMaestra + " MAESTRA ON PAG.OperacionId = MAESTRA.NUM_DOC ;"); //tabla del SAT de pago, con relación de ambas
                        scriptPL.AppendLine("DROP TABLE #TEMPUUIDSPAGOS;");


                        scriptPL.AppendLine("/*--------------------Obteniendo Notas de Credito Guardata--------------------------*/");
                        //1. Que los tipos de relación contengan uno o muchos UUID que coincidan con los uuid's de la tabla #TEMP_MAESTRA y estos tipos de relación sean igual a 01. En la tabla tempuuids solo hay el id de los uuids de la factura relacionada unicamente
                        scriptPL.AppendLine("SELECT UUID INTO #TEMPUUIDS FROM #TEMP_MAESTRA;");
                        // One row per (credit note, related invoice) pair: UUIDFACT is the note,
                        // UUIDREL the invoice, TOTALREL that invoice's total, TOTAL the sum of
                        // TOTALREL over all pairs of the same note, and PROPORCIONAL the invoice's
                        // percentage of that sum.
                        scriptPL.AppendLine("CREATE TABLE #UUIDSTEMP (UUIDFACT NVARCHAR(MAX), UUIDREL NVARCHAR(MAX), TOTAL FLOAT, TOTALREL FLOAT, PROPORCIONAL FLOAT) ");

                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("DECLARE @V_UUIDREL AS NVARCHAR(MAX)");
                        scriptPL.AppendLine("DECLARE @V_UUID AS NVARCHAR(MAX)");
                        scriptPL.AppendLine("");

                        // First pass: headers with TipoRelacion '01' whose CfdiRelacionadoUUID is
                        // a single 36-character UUID matching one of the invoices. Because the
                        // LIKE is repeated in the WHERE, headers that match no invoice drop out
                        // despite the outer join.
                        scriptPL.AppendLine("SELECT C.UUID, C.CfdiRelacionadoUUID INTO #RELACIONADOS ");
                        scriptPL.AppendLine("FROM " + nTablaComprobanteEnc + " C");
                        scriptPL.AppendLine("left outer JOIN #TEMP_MAESTRA M ON  C.CfdiRelacionadoUUID like '%'+M.UUID+'%' ");
                        scriptPL.AppendLine("WHERE NUM_DOC>0 AND C.CfdiRelacionadoUUID like '%'+M.UUID+'%' AND ISNULL(CfdiRelacionadoUUID,'')<>'' AND TipoRelacion='01' AND LEN(ISNULL(CfdiRelacionadoUUID,''))=36");
                        scriptPL.AppendLine("");
                        // Second pass: headers whose CfdiRelacionadoUUID is longer than 36
                        // characters, i.e. a comma list containing at least one invoice UUID. For
                        // each, the loop inserts one row per item that dbo.Splitfn returns for the
                        // list and ','. Example: note N relating "A,B" with A listed yields (N, A)
                        // and (N, B).
                        scriptPL.AppendLine("DECLARE #UUIDSRELATIONS CURSOR LOCAL FOR SELECT C.UUID, C.CfdiRelacionadoUUID FROM " + nTablaComprobanteEnc + " C left outer JOIN #TEMP_MAESTRA M ON  C.CfdiRelacionadoUUID like '%'+M.UUID+'%' WHERE NUM_DOC>0 AND C.CfdiRelacionadoUUID like '%'+M.UUID+'%' AND ISNULL(CfdiRelacionadoUUID,'')<>'' AND TipoRelacion='01' AND LEN(ISNULL(CfdiRelacionadoUUID,''))>36");
                        scriptPL.AppendLine("OPEN #UUIDSRELATIONS FETCH NEXT FROM #UUIDSRELATIONS INTO @V_UUID, @V_UUIDREL");
                        scriptPL.AppendLine("WHILE @@FETCH_STATUS = 0 BEGIN");
                        scriptPL.AppendLine("    INSERT INTO #RELACIONADOS SELECT @V_UUID, i.Item COLLATE DATABASE_DEFAULT FROM dbo.Splitfn(@V_UUIDREL, ',') as i");
                        scriptPL.AppendLine("    FETCH NEXT FROM #UUIDSRELATIONS INTO @V_UUID, @V_UUIDREL");
                        scriptPL.AppendLine("END");
                        scriptPL.AppendLine("CLOSE #UUIDSRELATIONS");
                        scriptPL.AppendLine("DEALLOCATE #UUIDSRELATIONS");

                        scriptPL.AppendLine("");
                        // Keeps only pairs whose related UUID equals one of the selected invoices;
                        // in the example above, (N, B) is dropped here when B is not among them.
                        scriptPL.AppendLine("INSERT INTO #UUIDSTEMP (UUIDFACT, UUIDREL)");
                        scriptPL.AppendLine("SELECT #RELACIONADOS.UUID , #TEMPUUIDS.UUID ");
                        scriptPL.AppendLine("FROM #RELACIONADOS INNER JOIN #TEMPUUIDS");
                        scriptPL.AppendLine("ON #RELACIONADOS.CfdiRelacionadoUUID = #TEMPUUIDS.UUID");
                        //3. Se obtienen los importes totales de cada UUID relacionado en cada factura
                        scriptPL.AppendLine("");
                        // Fills TOTALREL with each related invoice's own total from the master
                        // table.
                        scriptPL.AppendLine("UPDATE #UUIDSTEMP SET #UUIDSTEMP.TOTALREL = M.Total FROM (" + nTablaMaestra + " M INNER JOIN #UUIDSTEMP T ON M.UUID=T.UUIDREL COLLATE DATABASE_DEFAULT );");
                        //4. Se obtienen los importes totales de cada factura relacionada a las notas encontradas.
                        scriptPL.AppendLine("UPDATE #UUIDSTEMP SET #UUIDSTEMP.TOTAL = TT.TTT FROM (SELECT T.UUIDFACT, SUM(TOTALREL) AS TTT FROM #UUIDSTEMP T GROUP BY T.UUIDFACT) AS TT WHERE #UUIDSTEMP.UUIDFACT = TT.UUIDFACT COLLATE DATABASE_DEFAULT ;");
                        //5. Se realiza la regla de tres para obtener el porcentaje de cada imported de las UUID de una factura y asi el importe proporcional de cada UUID relacionado en cada factura
                        scriptPL.AppendLine("UPDATE #UUIDSTEMP SET #UUIDSTEMP.PROPORCIONAL = CASE WHEN ISNULL(#UUIDSTEMP.TOTAL,0)=0 THEN 0 ELSE (100 * #UUIDSTEMP.TOTALREL) / #UUIDSTEMP.TOTAL END; ");



                        //6. Obetenemos la información de cada nota de credito y aplicamos la regla de 3 el total de la nota y el proporcional obtenido de cada factura para saber cuanto es su pago inverso
                        scriptPL.AppendLine("SELECT");
                        scriptPL.AppendLine("    MAESTRA.FechaFacturacion AS [FechaPagoNC],");
                        scriptPL.AppendLine("    MAESTRA.UUID AS [UUIDNC],");
                        scriptPL.AppendLine("    CAST(ISNULL(MAESTRA.Total,0) AS FLOAT) AS [ImporteNC],");

                        // Splits the note's total by those percentages: with a note total of 250,
                        // invoice A gets 250 × 60/100 = 150.00 and C gets 100.00, each rounded to
                        // DECIMAL(19,2).
                        scriptPL.AppendLine("    CAST(CAST(ISNULL(MAESTRA.Total,0) AS DECIMAL(19,2)) * (ISNULL(TEMP.PROPORCIONAL,0)/100) AS DECIMAL(19,2)) AS [ImporteNCPagado],");
                        scriptPL.AppendLine("    Temp.UUIDRel AS [UUIDDoctoRelNC],");
                        scriptPL.AppendLine("    CAST(ISNULL(MAESTRA.Cancelado,0) AS INT) AS [CanceladoNC]");
                        scriptPL.AppendLine("INTO #TEMP_NOTASTODOS");


                        // The note's own row is read from the same master table by UUIDFACT, so a
                        // note absent from that table adds nothing.
                        scriptPL.AppendLine("FROM " + nTablaMaestra + " MAESTRA INNER JOIN #UUIDSTEMP TEMP ON MAESTRA.UUID = TEMP.UUIDFACT COLLATE DATABASE_DEFAULT ");
                        scriptPL.AppendLine("ORDER BY [FechaPagoNC] ASC ;");
                        scriptPL.AppendLine("DROP TABLE #UUIDSTEMP ;");
                        scriptPL.AppendLine("DROP TABLE #TEMPUUIDS ;");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("/*------------------------Se Crean Las Tablas Temporales Solo Con Los Datos Para Calcular Los Saldos de Guardata----------------------*/");
                        scriptPL.AppendLine("SELECT UUIDDOCTOREL, IMPORTEPAGADO INTO #TEMP_PAGOS FROM #TEMP_PAGOSTODOS WHERE CanceladoPago=0");
                        scriptPL.AppendLine("SELECT UUIDDoctoRelNC, ImporteNCPagado INTO #TEMP_NOTAS FROM #TEMP_NOTASTODOS WHERE CanceladoNC=0");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("/*----------------------------------Combinar #TEMP_MAESTRA Con Los Pagos Encontrados Guardata-----------------------------*/");
                        // One row per distinct invoice UUID. The outer join plus ISNULL gives 0
                        // for invoices without uncanceled payments, so every invoice survives into
                        // the balance step.
                        scriptPL.AppendLine("SELECT M.UUID,SUM(ISNULL(P.IMPORTEPAGADO,0)) AS TOTALDEPAGOS");
                        scriptPL.AppendLine("INTO #TEMP1 FROM (SELECT DISTINCT UUID FROM #TEMP_MAESTRA) M LEFT OUTER JOIN #TEMP_PAGOS P ON M.UUID = P.UUIDDOCTOREL COLLATE DATABASE_DEFAULT GROUP BY M.UUID");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("/*----------------------------------Combinar #TEMP1 Con Las Notas De Crédito Guardata-----------------------------*/");
                        // Adds the summed note amounts per invoice, again 0 when none exist.
                        scriptPL.AppendLine("SELECT T1.UUID, T1.TOTALDEPAGOS, SUM(ISNULL(N.IMPORTENCPAGADO,0)) AS TOTALDENOTAS");
                        scriptPL.AppendLine("INTO #TEMP2 FROM #TEMP1 T1 LEFT OUTER JOIN #TEMP_NOTAS N ON T1.UUID = N.UUIDDOCTORELNC COLLATE DATABASE_DEFAULT ");
                        scriptPL.AppendLine("GROUP BY T1.UUID, T1.TOTALDEPAGOS");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("/*-------------------------REALIZAR LA ACTUALIZACIÓN POR LOS CASOS DE IMPORTES EN LAS NOTAS DE CRÉDITO NO IDENTIFICADOS Gu-------------*/");
                        // Caps credit notes at the invoice total: notes adding up to 1200 on a
                        // 1000 invoice count as 1000. Payments are not capped here.
                        scriptPL.AppendLine("UPDATE #TEMP2 SET #TEMP2.TOTALDENOTAS = TB.TOTAL");
                        scriptPL.AppendLine("FROM #TEMP2 INNER JOIN #TEMP_MAESTRA AS TB ON #TEMP2.UUID = TB.UUID COLLATE DATABASE_DEFAULT");
                        scriptPL.AppendLine("WHERE #TEMP2.TOTALDENOTAS>TB.TOTAL");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("/*-----------------------------Consulta Final, Calculando Saldos Guardata----------------------*/");
                        // For PPD: TotalPagado = payments + notes, Saldo = Total minus that, and
                        // Pagado 'SI' once they reach the total. For PUE: TotalPagado = Total,
                        // Saldo 0, Pagado 'SI'. Any other label gives 0, 0 and 'NO'. Example: PPD
                        // total 1000, payments 300, notes 150 gives TotalPagado 450, Saldo 550,
                        // Pagado 'NO'; payments above the total give a negative Saldo.
                        scriptPL.AppendLine("SELECT 'GUARDATA' AS MODULO, M.*, T2.TOTALDEPAGOS AS [TotalDePagos], T2.TOTALDENOTAS AS [TotalDeNotas]," );
                        scriptPL.AppendLine("CASE WHEN M.METODODEPAGO = ' PPD - Pago Parcial o Diferido' THEN T2.TOTALDEPAGOS + T2.TOTALDENOTAS WHEN M.METODODEPAGO = ' PUE - Pago en una sola Exhibición' THEN M.TOTAL ELSE 0 END AS TotalPagado,"  );
                        scriptPL.AppendLine("CASE WHEN M.METODODEPAGO = ' PPD - Pago Parcial o Diferido' THEN M.TOTAL - (T2.TOTALDEPAGOS + T2.TOTALDENOTAS) ELSE 0 END AS Saldo, ");
                        scriptPL.AppendLine("CASE WHEN M.METODODEPAGO = ' PPD - Pago Parcial o Diferido' THEN " );
                        scriptPL.AppendLine("    CASE WHEN (T2.TOTALDEPAGOS + T2.TOTALDENOTAS) >= M.TOTAL THEN 'SI' ELSE 'NO' END ");
                        scriptPL.AppendLine("WHEN M.METODODEPAGO = ' PUE - Pago en una sola Exhibición' THEN 'SI'" );
                        scriptPL.AppendLine("ELSE 'NO' END  AS Pagado INTO #GUARDATAUNION");
                        scriptPL.AppendLine("FROM #TEMP2 T2 LEFT OUTER JOIN #TEMP_MAESTRA M ON T2.UUID = M.UUID COLLATE DATABASE_DEFAULT");
                        scriptPL.AppendLine("");
                        // Starts from the RFC list with a left join, so a listed RFC without
                        // invoices still gets one row with NULL invoice columns. R.* puts RFC_LN
                        // first, matching colsTotales.
                        scriptPL.AppendLine("SELECT R.*,A.* INTO #TEMPTT FROM #tmpRFC R");
                        if (OriginType == CLS_Enums_Info.OriginType.Todos)
                        {
                            scriptPL.AppendLine("LEFT OUTER JOIN #GUARDATAUNION A ON A.RFCEmisor = R.RFC_LN OR A.RFCReceptor = R.RFC_LN");
                        }
                        else
                        {
                            if (OriginType == CLS_Enums_Info.OriginType.Clientes)
                                scriptPL.AppendLine("LEFT OUTER JOIN #GUARDATAUNION A ON A.RFCReceptor = R.RFC_LN");
                            else
                                scriptPL.AppendLine("LEFT OUTER JOIN #GUARDATAUNION A ON A.RFCEmisor = R.RFC_LN");
                        }
                        
                        scriptPL.AppendLine("");
                        // Overwrites MODULO for all rows, including the RFC-only rows where the
                        // left join left it NULL.
                        scriptPL.AppendLine("UPDATE #TEMPTT SET MODULO ='GUARDATA'");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("/*-------------------------Eliminar Tablas Temporales Creadas Aquí Guardata--------------------------*/");
                        // #TEMPTT and #tmpRFC are kept because the final SELECT still reads them.
                        scriptPL.AppendLine("DROP TABLE #TEMP1");
                        scriptPL.AppendLine("DROP TABLE #TEMP2");
                        scriptPL.AppendLine("DROP TABLE #TEMP_PAGOS");
                        scriptPL.AppendLine("DROP TABLE #TEMP_NOTAS");
                        scriptPL.AppendLine("DROP TABLE #TEMP_PAGOSTODOS");
                        scriptPL.AppendLine("DROP TABLE #TEMP_NOTASTODOS");
                        scriptPL.AppendLine("DROP TABLE #TEMP_MAESTRA");
                        scriptPL.AppendLine("DROP TABLE #RELACIONADOS");
                        scriptPL.AppendLine("DROP TABLE #GUARDATAUNION");
                    }
                }

                //2 -- Hacer el llamado a la facturas y pagos de AuditaNET
                if (!string.IsNullOrEmpty(nTablaMaestraSAT))
                {
                    if (Modulo == CLS_Enums_Info.InvoicesModule.AuditaNET || Modulo == CLS_Enums_Info.InvoicesModule.Ambos)
                    {
                        //obtener las facturas del sat

                        scriptPL.AppendLine("/*--------------------Comprobantes AuditaNET--------------------------*/");
                        scriptPL.AppendLine("SELECT ");
                        // Expanding @FT to "SAT" reads SAT columns but aliases them to the same
                        // names, so the temp tables of this block expose UUID, VERSION, TOTAL and
                        // so on without the suffix.
                        scriptPL.AppendLine(colsPagosArt69.Replace("@FT", "SAT") + "");
                        scriptPL.AppendLine("INTO #TEMP_MAESTRASAT");
                        scriptPL.AppendLine("FROM #tmpRFC LN ");
                        // Join expands to, for example, Maestra.RFCEmisorSAT = LN.RFC_LN.
                        scriptPL.AppendLine("INNER JOIN  " + nTablaMaestraSAT + " Maestra ON " + Join.Replace("@FT", "SAT"));
                        scriptPL.AppendLine("WHERE (Maestra.NUM_DOC > 0) AND (LEN(Maestra.UUIDSAT) = 36) AND (Maestra.TipoComprobanteSAT NOT IN ('pago','egreso'))  AND Maestra.OrigenSAT in(" + CondicionOrigin + ")");

                        scriptPL.AppendLine("/*--------------------Obteniendo Pagos AuditaNET--------------------------*/");
                        // The temp table already carries the plain aliases, so UUID and VERSION
                        // here need no SAT suffix, while the base tables below still use the SAT
                        // column names.
                        scriptPL.AppendLine("SELECT DISTINCT UUID INTO #TEMPUUIDSPAGOSSAT FROM #TEMP_MAESTRASAT WHERE VERSION='3.3'"); //almacenar los uuids anteriores para poder obetener sus pagos
                        scriptPL.AppendLine("SELECT " + colsPagosComunes.Replace("@FT", "SAT"));
                        scriptPL.AppendLine("INTO #TEMP_PAGOSTODOSSAT");
                        scriptPL.AppendLine("FROM #TEMPUUIDSPAGOSSAT TMP");
                        scriptPL.AppendLine("INNER JOIN " + nTablaDoctoRelSat + " DOCREL ON TMP.UUID = DOCREL.IdDocumentoSAT");
                        scriptPL.AppendLine("INNER JOIN " + nTablaPagosSat + " PAG ON DOCREL.OperacionIdSAT = PAG.NUM_DOC");
                        scriptPL.AppendLine("INNER JOIN " + nTablaMaestraSAT + " MAESTRA ON PAG.OperacionIdSAT = MAESTRA.NUM_DOC ;"); //tabla del SAT de pago, con relación de ambas
                        scriptPL.AppendLine("DROP TABLE #TEMPUUIDSPAGOSSAT;");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("/*------------------------------------Obteniendo Notas de Credito AuditaNET--------------------------------------*/");
                     
                        scriptPL.AppendLine("SELECT UUID INTO #TEMPUUIDSSAT FROM #TEMP_MAESTRASAT;");
                        scriptPL.AppendLine("CREATE TABLE #UUIDSTEMPSAT (UUIDFACT NVARCHAR(MAX), UUIDREL NVARCHAR(MAX), TOTAL FLOAT, TOTALREL FLOAT, PROPORCIONAL FLOAT) ");

                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("DECLARE @V_UUIDRELSAT AS NVARCHAR(MAX)");
                        scriptPL.AppendLine("DECLARE @V_UUIDSAT AS NVARCHAR(MAX)");
                        scriptPL.AppendLine("");

                        // Same two-pass note lookup as the Guardata block, using the SAT header
                        // columns and TipoRelacionSAT '01'.
                        scriptPL.AppendLine("SELECT C.UUIDSAT, C.CfdiRelacionadoUUIDSAT INTO #RELACIONADOSSAT ");
                        scriptPL.AppendLine("FROM " + nTablaComprobanteEncSat + " C");
                        scriptPL.AppendLine("left outer JOIN #TEMP_MAESTRASAT M ON  C.CfdiRelacionadoUUIDSAT like '%'+M.UUID+'%' ");
                        scriptPL.AppendLine("WHERE NUM_DOC>0 AND C.CfdiRelacionadoUUIDSAT like '%'+M.UUID+'%' AND ISNULL(C.CfdiRelacionadoUUIDSAT,'')<>'' AND C.TipoRelacionSAT='01' AND LEN(ISNULL(C.CfdiRelacionadoUUIDSAT,''))=36");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("DECLARE #UUIDSRELATIONSSAT CURSOR LOCAL FOR SELECT C.UUIDSAT, C.CfdiRelacionadoUUIDSAT FROM " + nTablaComprobanteEncSat + " C left outer JOIN #TEMP_MAESTRASAT M ON  C.CfdiRelacionadoUUIDSAT like '%'+M.UUID+'%' WHERE NUM_DOC>0 AND C.CfdiRelacionadoUUIDSAT like '%'+M.UUID+'%' AND ISNULL(C.CfdiRelacionadoUUIDSAT,'')<>'' AND C.TipoRelacionSAT='01' AND LEN(ISNULL(C.CfdiRelacionadoUUIDSAT,''))>36");
                        scriptPL.AppendLine("OPEN #UUIDSRELATIONSSAT FETCH NEXT FROM #UUIDSRELATIONSSAT INTO @V_UUIDSAT, @V_UUIDRELSAT");
                        scriptPL.AppendLine("WHILE @@FETCH_STATUS = 0 BEGIN");
                        scriptPL.AppendLine("    INSERT INTO #RELACIONADOSSAT SELECT @V_UUIDSAT, i.Item COLLATE DATABASE_DEFAULT FROM dbo.Splitfn(@V_UUIDRELSAT, ',') as i");
                        scriptPL.AppendLine("    FETCH NEXT FROM #UUIDSRELATIONSSAT INTO @V_UUIDSAT, @V_UUIDRELSAT");
                        scriptPL.AppendLine("END");
                        scriptPL.AppendLine("CLOSE #UUIDSRELATIONSSAT");
                        scriptPL.AppendLine("DEALLOCATE #UUIDSRELATIONSSAT");
                        
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("INSERT INTO #UUIDSTEMPSAT (UUIDFACT, UUIDREL)");
                        scriptPL.AppendLine("SELECT #RELACIONADOSSAT.UUIDSAT , #TEMPUUIDSSAT.UUID ");
                        scriptPL.AppendLine("FROM #RELACIONADOSSAT INNER JOIN #TEMPUUIDSSAT ");
                        scriptPL.AppendLine("ON #RELACIONADOSSAT.CfdiRelacionadoUUIDSAT = #TEMPUUIDSSAT.UUID");
                        // The three updates repeat the proportional split on TotalSAT: related
                        // invoice total, sum per note, then percentage.
                        scriptPL.AppendLine("UPDATE #UUIDSTEMPSAT SET #UUIDSTEMPSAT.TOTALREL = M.TotalSAT FROM (" + nTablaMaestraSAT + " M INNER JOIN #UUIDSTEMPSAT T ON M.UUIDSAT=T.UUIDREL COLLATE DATABASE_DEFAULT );");
                        scriptPL.AppendLine("UPDATE #UUIDSTEMPSAT SET #UUIDSTEMPSAT.TOTAL = TT.TTT FROM (SELECT T.UUIDFACT, SUM(TOTALREL) AS TTT FROM #UUIDSTEMPSAT T GROUP BY T.UUIDFACT) AS TT WHERE #UUIDSTEMPSAT.UUIDFACT = TT.UUIDFACT COLLATE DATABASE_DEFAULT ;");
                        scriptPL.AppendLine("UPDATE #UUIDSTEMPSAT SET #UUIDSTEMPSAT.PROPORCIONAL = CASE WHEN ISNULL(#UUIDSTEMPSAT.TOTAL,0)=0 THEN 0 ELSE (100 * #UUIDSTEMPSAT.TOTALREL) / #UUIDSTEMPSAT.TOTAL END; ");
                        scriptPL.AppendLine("");

                        scriptPL.AppendLine("SELECT ");
                        scriptPL.AppendLine("    MAESTRA.FechaFacturacionSAT AS [FechaPagoNC],");
                        scriptPL.AppendLine("    MAESTRA.UUIDSAT AS [UUIDNC],");
                        scriptPL.AppendLine("    CAST(ISNULL(MAESTRA.TotalSAT,0) AS FLOAT) AS [ImporteNC],");
                        // Same rounding of each note's share as in the Guardata block.
                        scriptPL.AppendLine("    CAST(CAST(ISNULL(MAESTRA.TotalSAT,0) AS DECIMAL(19,2)) * (ISNULL(TEMP.PROPORCIONAL,0)/100) AS DECIMAL(19,2)) AS [ImporteNCPagado],");
                        scriptPL.AppendLine("    Temp.UUIDRel AS [UUIDDoctoRelNC],");
                        scriptPL.AppendLine("    CAST(ISNULL(MAESTRA.CanceladoSAT,0) AS INT) AS [CanceladoNC]");
                        scriptPL.AppendLine("INTO #TEMP_NOTASTODOSSAT ");
                        scriptPL.AppendLine("FROM " + nTablaMaestraSAT + " MAESTRA INNER JOIN #UUIDSTEMPSAT TEMP ON MAESTRA.UUIDSAT = TEMP.UUIDFACT COLLATE DATABASE_DEFAULT ");
                        scriptPL.AppendLine("ORDER BY [FechaPagoNC] ASC ;");
                        scriptPL.AppendLine("DROP TABLE #UUIDSTEMPSAT ;");
                        scriptPL.AppendLine("DROP TABLE #TEMPUUIDSSAT ;");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("/*--------------------------------------Se Crean Las Tablas Temporales Solo Con Los Datos Para Calcular Los Saldos AuditaNET------------------------------------*/");
                        scriptPL.AppendLine("SELECT UUIDDOCTOREL, IMPORTEPAGADO INTO #TEMP_PAGOSSAT FROM #TEMP_PAGOSTODOSSAT WHERE CanceladoPago=0");
                        scriptPL.AppendLine("SELECT UUIDDoctoRelNC, ImporteNCPagado INTO #TEMP_NOTASSAT FROM #TEMP_NOTASTODOSSAT WHERE CanceladoNC=0");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("/*----------------------------------Combinar #TEMP_MAESTRASAT Con Los Pagos Encontrados AuditaNET-----------------------------*/");
                        scriptPL.AppendLine("SELECT M.UUID,SUM(ISNULL(P.IMPORTEPAGADO,0)) AS TOTALDEPAGOS");
                        scriptPL.AppendLine("INTO #TEMP1SAT FROM (SELECT DISTINCT UUID FROM #TEMP_MAESTRASAT) M LEFT OUTER JOIN #TEMP_PAGOSSAT P ON M.UUID = P.UUIDDOCTOREL COLLATE DATABASE_DEFAULT ");
                        scriptPL.AppendLine("GROUP BY M.UUID");
                        
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("/*----------------------------------Combinar #TEMP1SAT Con Las Notas De Crédito Guardata-----------------------------*/");
                        scriptPL.AppendLine("SELECT T1.UUID, T1.TOTALDEPAGOS, SUM(ISNULL(N.IMPORTENCPAGADO,0)) AS TOTALDENOTAS");
                        scriptPL.AppendLine("INTO #TEMP2SAT FROM #TEMP1SAT T1 LEFT OUTER JOIN #TEMP_NOTASSAT N ON T1.UUID = N.UUIDDOCTORELNC COLLATE DATABASE_DEFAULT ");
                        scriptPL.AppendLine("GROUP BY T1.UUID, T1.TOTALDEPAGOS");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("/*Realizar La Actualización Por Los Casos De Importes En Las Notas De Crédito No Identificados AuditaNET*/");
                        // Same cap of notes at the invoice total as in the Guardata block.
                        scriptPL.AppendLine("UPDATE #TEMP2SAT SET #TEMP2SAT.TOTALDENOTAS = TB.TOTAL");
                        scriptPL.AppendLine("FROM #TEMP2SAT INNER JOIN #TEMP_MAESTRASAT AS TB ON #TEMP2SAT.UUID = TB.UUID COLLATE DATABASE_DEFAULT ");
                        scriptPL.AppendLine("WHERE #TEMP2SAT.TOTALDENOTAS>TB.TOTAL");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("/*--------------------Consulta Final, Calculando Saldos AuditaNET--------------------------------*/");
                        // Same balance rules as the Guardata block, labelled 'AUDITANET'.
                        // #TEMPTTSAT must keep the same column order and types as #TEMPTT because
                        // the two are combined with UNION ALL.
                        scriptPL.AppendLine("SELECT 'AUDITANET' AS MODULO, M.*, T2.TOTALDEPAGOS AS [TotalDePagos], T2.TOTALDENOTAS AS [TotalDeNotas],");
                        scriptPL.AppendLine("CASE WHEN M.METODODEPAGO = ' PPD - Pago Parcial o Diferido' THEN T2.TOTALDEPAGOS + T2.TOTALDENOTAS WHEN M.METODODEPAGO = ' PUE - Pago en una sola Exhibición' THEN M.TOTAL ELSE 0 END AS TotalPagado,");
                        scriptPL.AppendLine("CASE WHEN M.METODODEPAGO = ' PPD - Pago Parcial o Diferido' THEN M.TOTAL - (T2.TOTALDEPAGOS + T2.TOTALDENOTAS) ELSE 0 END AS Saldo, ");
                        scriptPL.AppendLine("CASE WHEN M.METODODEPAGO = ' PPD - Pago Parcial o Diferido' THEN ");
                        scriptPL.AppendLine("    CASE WHEN (T2.TOTALDEPAGOS + T2.TOTALDENOTAS) >= M.TOTAL THEN 'SI' ELSE 'NO' END");
                        scriptPL.AppendLine("WHEN M.METODODEPAGO = ' PUE - Pago en una sola Exhibición' THEN 'SI'");
                        scriptPL.AppendLine("ELSE 'NO' END  AS Pagado INTO #AUDITANETUNION");
                        scriptPL.AppendLine("FROM #TEMP2SAT T2 LEFT OUTER JOIN #TEMP_MAESTRASAT M ON T2.UUID = M.UUID COLLATE DATABASE_DEFAULT");
                        scriptPL.AppendLine("");
                        // Same left join from the RFC list, so RFC-only rows appear here as well.
                        scriptPL.AppendLine("SELECT R.*,A.* INTO #TEMPTTSAT FROM #tmpRFC R ");
                        if (OriginType == CLS_Enums_Info.OriginType.Todos)
                        {
                            scriptPL.AppendLine("LEFT OUTER JOIN #AUDITANETUNION A ON A.RFCEmisor = R.RFC_LN OR A.RFCReceptor = R.RFC_LN");
                        }
                        else
                        {
                            if (OriginType == CLS_Enums_Info.OriginType.Clientes)
                                scriptPL.AppendLine("LEFT OUTER JOIN #AUDITANETUNION A ON A.RFCReceptor = R.RFC_LN");
                            else
                                scriptPL.AppendLine("LEFT OUTER JOIN #AUDITANETUNION A ON A.RFCEmisor = R.RFC_LN");
                        }
                        
                        scriptPL.AppendLine("");
                        // Labels every row, including RFC rows that found no SAT invoice.
                        scriptPL.AppendLine("    UPDATE #TEMPTTSAT SET MODULO ='AUDITANET'");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("/*Eliminar Tablas Temporales Creadas Aquí AuditaNET*/");
                        scriptPL.AppendLine("DROP TABLE #TEMP1SAT");
                        scriptPL.AppendLine("DROP TABLE #TEMP2SAT");
                        scriptPL.AppendLine("DROP TABLE #TEMP_PAGOSSAT");
                        scriptPL.AppendLine("DROP TABLE #TEMP_NOTASSAT");
                        scriptPL.AppendLine("DROP TABLE #TEMP_PAGOSTODOSSAT");
                        scriptPL.AppendLine("DROP TABLE #TEMP_NOTASTODOSSAT");
                        scriptPL.AppendLine("DROP TABLE #TEMP_MAESTRASAT");
                        scriptPL.AppendLine("DROP TABLE #RELACIONADOSSAT");
                        scriptPL.AppendLine("DROP TABLE #AUDITANETUNION");
                        scriptPL.AppendLine("");
                    }
                }

                #endregion

                // Picks the final SELECT. With Ambos, it unions both results when both masters
                // exist, returns the one that exists, or returns an empty TOP 0 shape when neither
                // does. A module value that is not Ambos, Guardata or AuditaNET adds no final
                // SELECT.
                if (Modulo == CLS_Enums_Info.InvoicesModule.Ambos)
                {
                    if (string.IsNullOrEmpty(nTablaMaestra) && string.IsNullOrEmpty(nTablaMaestraSAT))
                    {
                        // TOP 0 with no FROM returns zero rows but still carries the colsTotales
                        // column names.
                        scriptPL.AppendLine("SELECT TOP 0 " + colsTotales);
                    }
                    else if (!string.IsNullOrEmpty(nTablaMaestra) && !string.IsNullOrEmpty(nTablaMaestraSAT))
                    {
                        //3 Unir resultados obtenidos en cada consulta
                        scriptPL.AppendLine("/*-------------------------------Unir resultados Guardata y AuditaNET-------------------------------------*/");
                        // UNION ALL keeps duplicates and relies on SELECT * of both temp tables
                        // lining up column by column.
                        scriptPL.AppendLine("Select * from #TEMPTT");
                        scriptPL.AppendLine("Union All");
                        scriptPL.AppendLine("Select * from #TEMPTTSAT");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("DROP TABLE #TEMPTT");
                        scriptPL.AppendLine("DROP TABLE #TEMPTTSAT");
                        scriptPL.AppendLine("DROP TABLE #tmpRFC");
                    }
                    else if (!string.IsNullOrEmpty(nTablaMaestra))
                    {
                        scriptPL.AppendLine("/*-------------------------------Resultados Guardata-------------------------------------*/");
                        scriptPL.AppendLine("Select * from #TEMPTT");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("DROP TABLE #TEMPTT");
                        scriptPL.AppendLine("DROP TABLE #tmpRFC");
                    }
                    else
                    {
                        scriptPL.AppendLine("/*-------------------------------Resultados AuditaNET-------------------------------------*/");
                        scriptPL.AppendLine("Select * from #TEMPTTSAT");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("DROP TABLE #TEMPTTSAT");
                        scriptPL.AppendLine("DROP TABLE #tmpRFC");
                    }
                }
                else if (Modulo == CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    // The Guardata-only case returns the empty shape when its master table is
                    // unavailable, even if the SAT one exists.
                    if (string.IsNullOrEmpty(nTablaMaestra))
                    {
                        scriptPL.AppendLine("SELECT TOP 0 " + colsTotales);
                    }
                    else
                    {
                        scriptPL.AppendLine("/*-------------------------------Resultados Guardata-------------------------------------*/");
                        scriptPL.AppendLine("Select * from #TEMPTT");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("DROP TABLE #TEMPTT");
                        scriptPL.AppendLine("DROP TABLE #tmpRFC");
                    }
                }
                else if (Modulo == CLS_Enums_Info.InvoicesModule.AuditaNET)
                {
                    // The AuditaNET-only case mirrors the Guardata one, using the SAT master
                    // table.
                    if (string.IsNullOrEmpty(nTablaMaestraSAT))
                    {
                        scriptPL.AppendLine("SELECT TOP 0 " + colsTotales);
                    }
                    else
                    {
                        scriptPL.AppendLine("/*-------------------------------Resultados AuditaNET-------------------------------------*/");
                        scriptPL.AppendLine("Select * from #TEMPTTSAT");
                        scriptPL.AppendLine("");
                        scriptPL.AppendLine("DROP TABLE #TEMPTTSAT");
                        scriptPL.AppendLine("DROP TABLE #tmpRFC");
                    }
                }

                //Devolver La tabla
                resultado = SqlHelper.ExecuteDatatable(scriptPL.ToString(), NewConnexion, 9999999);

                //Retorno de datos
                return resultado;

            }
            catch (Exception ex)
            {

                // Prefixes the method name to the message; the original exception object is not
                // passed on.
                throw new Exception(string.Format("ComprobantesDAL.GetRelatedInvoicesCallBack: {0}", ex.Message));
            }

        }

        /// <summary>
        /// Método para Cargar el sql que se va utilizar para los datos de la cabecera --Método condensado por bloques de 100 registros
        /// </summary>
        /// <returns>Regresa un String con el sql que se utilizará en la creación del reporte</returns>
        public string GetScriptsConcentratedHeader()
        {
            // Returns the SQL text stored in the GetConcentradoArticulo69by69BHeader project
            // resource unchanged; nothing is executed, and a failure is rethrown with its message
            // only.
            try
            {
                string sp = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties.Resources.GetConcentradoArticulo69by69BHeader;
                return sp;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Método para Cargar el sql que se va utilizar para los datos de los detalles --Método condensado por bloques de 100 registros
        /// </summary>
        /// <returns>Regresa un String con el sql que se utilizará en la creación del reporte</returns>
        public string GetScriptsConcentratedDetails()
        {
            // Returns the GetConcentradoArticulo69by69BDetails resource text unchanged, in the
            // same way as the header variant.
            try
            {
                string sp = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties.Resources.GetConcentradoArticulo69by69BDetails;
                return sp;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Método para Cargar el sql que se va utilizar para los datos de los cabeceras y datos detallados --Método condensado por bloques de 100 registros
        /// </summary>
        /// <returns>Regresa un String con el sql que se utilizará en la creación del reporte</returns>
        public string GetScriptsConcentratedHeaderAndDetails()
        {
            // Returns the GetConcentradoHeaderAndDetails resource text unchanged; any failure is
            // rethrown with its message only.
            try
            {
                string sp = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties.Resources.GetConcentradoHeaderAndDetails;
                return sp;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion
        #endregion
    }
}
