/*
 * Builds and runs SQL Server queries over invoice headers, comprobante headers, payment
 * complements and their related documents, for RFCs kept in the article 69 and 69-B lists. There
 * are two parallel table sets: the Guardata module and the AuditaNET module, whose column names
 * carry a SAT suffix. Most methods first turn the book keys held in the fields into physical table
 * names through CLS_MAESTRA.GetHeaderTableName. They then either return a T-SQL script that the
 * caller runs with @RFC and @ORIGEN bound, or run the query themselves and return a DataSet,
 * DataTable, result entity or string. GetRelatedInvoicesCallBack takes its own connection string;
 * the other query methods share the ConnectionString property.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Comprobantes
{
    /// <summary>
    /// Keeps no per-call state other than ConnectionString and the fixed book keys, so one instance
    /// can serve any number of calls as long as the connection string has been set.
    /// </summary>
    public class ComprobantesDAL
    {
        #region Variables Locales
        /// <summary>
        /// Used both for resolving table names and for running queries. It stays null when
        /// CONFIG.SystemConnectionString is empty, so in that case it must be assigned before
        /// calling any method that reads it.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Book keys handed to GetHeaderTableName. Each plain key serves the Guardata module and
        /// its SAT-suffixed twin serves AuditaNET: invoice headers (gMaestra) and comprobante
        /// headers (gComprobanteENC), where the seal and credit-note relation columns are read.
        /// </summary>
        String gMaestra = "gMaestra";
        String gMaestraSAT = "gMaestraSAT";
        String gComprobanteSATENC = "gComprobanteSATENC";
        String gComprobanteENC = "gComprobanteENC";
        /// <summary>
        /// Book keys for payment complement nodes and for the related-document lines under each
        /// payment, again with a SAT twin for AuditaNET.
        /// </summary>
        String BookPagosSAT = "ComplementosPagosPagoSAT";
        String BookPagos = "ComplementosPagosPago";
        String BookDocPagos = "ComplementosPagosDoctoRelacionado";
        String BookDocPagosSAT = "ComplementosPagosDoctoRelacionadoSAT";

        #endregion

        #region Constructor
        public ComprobantesDAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                this.ConnectionString = CONFIG.SystemConnectionString;
            }
        }
        #endregion

        #region Propiedades
        #endregion

        #region Metodos Para el SP de Catálogo Pasa a ser el Nuevo Filtro Para la Consulta

        /// <summary>
        /// Returns a DataSet of two tables, invoices and payments, filled by stored procedures
        /// chosen by module, plus a relation from each invoice UUID to the payments whose
        /// UUIDFACTURA matches it, so callers can walk child payments per invoice row. Any
        /// exception thrown while loading or relating the tables is swallowed and null is returned.
        /// </summary>
        public DataSet GetRelatedInvoicesByRFCAandOrigin(String RFC, String Origin, CLS_Enums_Info.InvoicesModule Module)
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = this.ConnectionString;

                DataTable dtFacturas = new DataTable();
                dtFacturas.TableName = "Facturas";

                DataTable dtPagos = new DataTable();
                dtPagos.TableName = "PAGOS";

                // The same parameter table is passed to both procedure calls, so the invoice and
                // payment queries always receive identical @RFC and @ORIGEN values.
                Hashtable ht = new Hashtable();
                ht.Add("@RFC", RFC);
                ht.Add("@ORIGEN", Origin);

                // Only Guardata selects the _Guardata procedures; every other module value, Ambos
                // included, falls to the AuditaNET pair.
                if (Module == CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    dtFacturas = LORVAVEX.PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("USP_RPT_GetFacturasLN_Guardata", ht, this.ConnectionString, 999);
                    dtPagos = LORVAVEX.PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("USP_RPT_GetPagosLN_Guardata", ht, this.ConnectionString, 999);
                }
                else
                {
                    dtFacturas = LORVAVEX.PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("USP_RPT_GetFacturasLN_AuditaNET", ht, this.ConnectionString, 999);
                    dtPagos = LORVAVEX.PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure("USP_RPT_GetPagosLN_AuditaNET", ht, this.ConnectionString, 999);
                }

                // Both tables have to sit in the same DataSet before the relation is added,
                // because a DataRelation can only link columns of tables that belong to one
                // DataSet.
                DataSet ds = new DataSet() { Tables = { dtFacturas, dtPagos } };
                // Passing false creates no unique constraint on UUID and no foreign key on
                // UUIDFACTURA. Duplicate invoice UUIDs, or payments whose UUIDFACTURA has no
                // invoice row, are therefore kept instead of raising constraint errors.
                DataRelation Rel = new DataRelation("Facturas", dtFacturas.Columns["UUID"], dtPagos.Columns["UUIDFACTURA"], false);
                ds.Relations.Add(Rel);
                return ds;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Loads one invoice header by NUM_DOC into a CLS_ResultInfo. Guardata reads the plain
        /// columns; any other module reads the SAT columns aliased back to the plain names, so the
        /// row reader below works for both. The method returns null only when the header table name
        /// resolves empty. An empty XML raises an exception, and every error leaves the method as a
        /// new Exception carrying just the original message.
        /// </summary>
        public CLS_ResultInfo GetResult(int ID, CLS_Enums_Info.InvoicesModule Module)
        {
            try
            {
                CLS_MAESTRA objXPresentationMaestra;
                objXPresentationMaestra = new CLS_MAESTRA();
                objXPresentationMaestra.ConnectionString = this.ConnectionString;

                string Sqlscript = string.Empty;
                string Columns = string.Empty;
                string HeaderTableName = string.Empty;
                string NewHeaderTableName = string.Empty;
                CLS_ResultInfo local = new CLS_ResultInfo();

                if (Module == CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    NewHeaderTableName = objXPresentationMaestra.GetHeaderTableName(this.gMaestra);
                    // RFC is taken from the counterpart side: the emitter's RFC when Origen is
                    // 'Proveedores', otherwise the receiver's. For example, a row with Origen
                    // 'Clientes' reports RFCReceptor as RFC.
                    Columns = "NUM_DOC AS ID,Xml,Folio,Serie,UUID,case when Origen ='Proveedores' then RFCEmisor else RFCReceptor end as RFC,RFCEmisor,RFCReceptor,Total,TipoCambio, Version";
                }
                else
                {
                    NewHeaderTableName = objXPresentationMaestra.GetHeaderTableName(this.gMaestraSAT);
                    // Every SAT column is aliased to the Guardata name (XmlSAT as Xml, TotalSAT as
                    // Total and so on), so the same dt.Rows[0]["..."] lookups read either module.
                    Columns = "NUM_DOC AS ID,XmlSAT as Xml,FolioSAT as Folio,SerieSAT as Serie,UUIDSAT as UUID,case when OrigenSAT ='Proveedores' then RFCEmisorSAT else RFCReceptorSAT end as RFC,RFCEmisorSAT as RFCEmisor,RFCReceptorSAT as RFCReceptor,TotalSAT as Total,TipoCambioSAT as TipoCambio,VersionSAT as Version";

                }

                // An empty table name skips the query and leads to the return null at the end of
                // the method.
                if (!string.IsNullOrEmpty(NewHeaderTableName))
                {
                    // ID is an int, so it is written into the text as a plain integer literal. The
                    // NUM_DOC > 0 test means an ID of zero or below matches no row.
                    Sqlscript = string.Format("SELECT {0} FROM {1} WHERE (NUM_DOC > 0) AND (NUM_DOC = {2}) ", Columns, NewHeaderTableName, ID);
                    DataTable dt = SqlHelper.ExecuteDatatable(Sqlscript, this.ConnectionString, 999);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Only the first row is read; NUM_DOC is expected to pick a single header.
                        local.XML = dt.Rows[0]["Xml"].ToString();
                        local.Folio = dt.Rows[0]["Folio"].ToString();
                        local.Serie = dt.Rows[0]["Serie"].ToString();
                        local.UUID = dt.Rows[0]["UUID"].ToString();
                        local.RFC = dt.Rows[0]["RFC"].ToString();
                        local.RFCEmisor = dt.Rows[0]["RFCEmisor"].ToString();
                        local.RFCReceptor = dt.Rows[0]["RFCReceptor"].ToString();
                        local.VersionCFDI = dt.Rows[0]["Version"].ToString();
                        local.Total = dt.Rows[0]["Total"] == DBNull.Value ? 0 : Convert.ToDouble(dt.Rows[0]["Total"].ToString());
                        local.TipoDeCambio = dt.Rows[0]["TipoCambio"] == DBNull.Value ? 1 : Convert.ToDouble(dt.Rows[0]["TipoCambio"].ToString());
                        // ID is the NUM_DOC alias from the column list, so Id echoes the requested
                        // header number.
                        local.Id = Convert.ToInt32(dt.Rows[0]["ID"].ToString());
                    }
                    // This exception is raised inside the try, so it passes through the catch
                    // below, which rethrows a new Exception with the same message text.
                    if (string.IsNullOrEmpty(local.XML))
                    {
                        throw new System.Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verique el UUID seleccionado en el portal de contribuyente del SAT.");
                    }
                    return local;
                }
            }
            catch (Exception ex)
            {
                // The rethrow keeps only the message, so callers see a plain Exception without the
                // original type or inner exception.
                throw new System.Exception(ex.Message);
            }
            // Reached only when the header table name was empty.
            return null;
        }

        /// <summary>
        /// Returns the SelloCFD text from the comprobante header table. Guardata matches ID against
        /// IdgMaestra; other modules match against IdgMaestraSAT. The result is an empty string
        /// when no row matches and null when the table name resolves empty. Errors are rethrown
        /// carrying only their message.
        /// </summary>
        public string GetSelloSAT(int ID, CLS_Enums_Info.InvoicesModule Module)
        {
            try
            {
                CLS_MAESTRA objXPresentationMaestra;
                objXPresentationMaestra = new CLS_MAESTRA();
                objXPresentationMaestra.ConnectionString = this.ConnectionString;

                string Sello = string.Empty;
                string Columns = string.Empty;
                string HeaderTableName = string.Empty;
                string NewHeaderTableName = string.Empty;
                string WhereCondition = string.Empty;

                // WhereCondition holds the name of the column compared with ID, not a full
                // condition; it is dropped into the {2} slot of the query below.
                if (Module == CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    NewHeaderTableName = objXPresentationMaestra.GetHeaderTableName(this.gComprobanteENC);
                    Columns = "SelloCFD";
                    WhereCondition= "IdgMaestra";
                }
                else
                {
                    NewHeaderTableName = objXPresentationMaestra.GetHeaderTableName(this.gComprobanteSATENC);
                    // Aliased to SelloCFD so the single row lookup below reads either module.
                    Columns = "SelloCFDSAT as SelloCFD";
                    WhereCondition = "IdgMaestraSAT";
                }

                if (!string.IsNullOrEmpty(NewHeaderTableName))
                {
                    // With the filter NUM_DOC > 0 AND IdgMaestra = 15, for example, only
                    // comprobante rows linked to header 15 come back, and only the first one's
                    // seal is returned.
                    DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT {0} FROM {1} WHERE (NUM_DOC > 0) AND ({2} = {3}) ", Columns, NewHeaderTableName, WhereCondition, ID), this.ConnectionString, 999);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        Sello = dt.Rows[0]["SelloCFD"].ToString();
                    }
                    return Sello;
                }
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            return null;
        }

        #endregion

        #region Metodos Nuevos Para Artículo 69 Y 69-B

        /// <summary>
        /// Obtiene todas las facturas tanto de guardata como auditanet solo las de clientes o proveedores dependiendo de su rfc encontrado
        /// en el artículo 69 o 69b
        /// </summary>
        public string GetFacturasGuardataAndAuditaNET(BlackListsNET.Core.EntityObjects.CLS_Enums_Info.InvoicesModule Module)
        {
            // Builds T-SQL text and runs nothing. The caller has to execute the returned script
            // with @ORIGEN and @RFC supplied as parameters, because the script reads them without
            // declaring them. Any exception while resolving the table name yields null.
            try
            {
                CLS_MAESTRA objXPresentationMaestra;
                objXPresentationMaestra = new CLS_MAESTRA();
                objXPresentationMaestra.ConnectionString = this.ConnectionString;

                string HeaderTableName = string.Empty;
                string GetFacturasColumns = string.Empty;
                string GetFacturasWhereCondition1 = string.Empty;
                string GetFacturasWhereCondition2 = string.Empty;

                if (Module == BlackListsNET.Core.EntityObjects.CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    HeaderTableName = objXPresentationMaestra.GetHeaderTableName(this.gMaestra);
                    // The quotes around VIGENTE and CANCELADO are doubled because this column list
                    // is placed inside the N'...' literal assigned to @SQL. After one level of
                    // unquoting, the dynamic statement sees 'VIGENTE' and 'CANCELADO'. A NULL
                    // CANCELADO counts as 0 and so as VIGENTE.
                    GetFacturasColumns = "NUM_DOC AS ID, SERIE,FOLIO, FECHAFACTURACION,FECHATIMBRADO, RFCEMISOR, RAZONSOCIALEMISOR, " +
                    "RFCRECEPTOR,RAZONSOCIALRECEPTOR,UUID,SUBTOTAL, IVA,DESCUENTO,TOTAL,TIPOCAMBIO,MONEDA,FORMADEPAGO, METODODEPAGO,CASE WHEN ISNULL(CANCELADO, 0) = 0 THEN ''VIGENTE'' ELSE ''CANCELADO''END AS CANCELADO";
                    // Condition1 is used when @ORIGEN equals 'PROVEEDORES' and filters on the
                    // emitter RFC. Condition2 covers every other origin and filters on the
                    // receiver RFC. Both drop PAGO documents and UUID values longer than 36
                    // characters. The quotes in them are doubled for the same literal nesting as
                    // the column list.
                    GetFacturasWhereCondition1 = "\tSET @FILTRO ='WHERE ORIGEN = @ORIGEN AND RFCEMISOR = @RFC AND TIPOCOMPROBANTE <>''PAGO'' AND LEN(UUID)<=36'";
                    GetFacturasWhereCondition2 = "\tSET @FILTRO ='WHERE ORIGEN = @ORIGEN AND RFCRECEPTOR = @RFC AND TIPOCOMPROBANTE <>''PAGO'' AND LEN(UUID)<=36'";
                }
                else
                {
                    HeaderTableName = objXPresentationMaestra.GetHeaderTableName(this.gMaestraSAT);
                    // The SAT column list aliases every column back to the Guardata name, so
                    // callers get the same result shape from either module.
                    GetFacturasColumns = "NUM_DOC AS ID, SERIESAT as SERIE,FOLIOSAT as FOLIO, FECHAFACTURACIONSAT as FECHAFACTURACION,FECHATIMBRADOSAT as FECHATIMBRADO, RFCEMISORSAT as RFCEMISOR, " +
                    "RAZONSOCIALEMISORSAT as RAZONSOCIALEMISOR, RFCRECEPTORSAT as RFCRECEPTOR,RAZONSOCIALRECEPTORSAT as RAZONSOCIALRECEPTOR,UUIDSAT as UUID,SUBTOTALSAT as SUBTOTAL, IVASAT as IVA,DESCUENTOSAT as DESCUENTO," +
                    "TOTALSAT as TOTAL,TIPOCAMBIOSAT as TIPOCAMBIO,MONEDASAT as MONEDA,FORMADEPAGOSAT as FORMADEPAGO, METODODEPAGOSAT as METODODEPAGO,CASE WHEN ISNULL(CANCELADOSAT, 0) = 0 THEN ''VIGENTE'' ELSE ''CANCELADO''END AS CANCELADO";
                    GetFacturasWhereCondition1 = "\tSET @FILTRO ='WHERE ORIGENSAT = @ORIGEN AND RFCEMISORSAT = @RFC AND TIPOCOMPROBANTESAT <>''PAGO'' AND LEN(UUIDSAT)<=36'";
                    GetFacturasWhereCondition2 = "\tSET @FILTRO ='WHERE ORIGENSAT = @ORIGEN AND RFCRECEPTORSAT = @RFC AND TIPOCOMPROBANTESAT <>''PAGO'' AND LEN(UUIDSAT)<=36'";
                }

                // The generated batch declares @SQL and @FILTRO itself and picks the filter with
                // IF on @ORIGEN. It appends the filter after the table name and runs the text
                // through sp_executesql, forwarding @ORIGEN and @RFC as parameters. The RFC and
                // origin values are therefore bound to parameters and never become part of the SQL
                // text.
                StringBuilder SQL = new StringBuilder();
                DataTable dt = new DataTable();
                SQL.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                SQL.AppendLine("DECLARE @FILTRO NVARCHAR(2000)");
                SQL.AppendLine("IF (@ORIGEN='PROVEEDORES') BEGIN");
                SQL.AppendLine(GetFacturasWhereCondition1);
                SQL.AppendLine("END");
                SQL.AppendLine("ELSE BEGIN");
                SQL.AppendLine(GetFacturasWhereCondition2);
                SQL.AppendLine("END");
                // For Guardata with origin PROVEEDORES the executed statement becomes SELECT
                // <columns> FROM <header table> WHERE ORIGEN = @ORIGEN AND RFCEMISOR = @RFC AND
                // TIPOCOMPROBANTE <>'PAGO' AND LEN(UUID)<=36.
                SQL.AppendLine("SET @SQL = N'SELECT " + GetFacturasColumns + " FROM " + HeaderTableName + " '+ @FILTRO");
                SQL.AppendLine("");
                SQL.AppendLine("EXECUTE SP_EXECUTESQL @SQL, N'@ORIGEN NVARCHAR(MAX), @RFC NVARCHAR(MAX)', @ORIGEN, @RFC");

                return SQL.ToString();
            }
            catch(Exception ex)
            {
                return null;
            }
        }

        public string GetPagosGuardataAndAuditaNET(BlackListsNET.Core.EntityObjects.CLS_Enums_Info.InvoicesModule Module)
        {
            // Like the invoice script, this returns T-SQL text that needs @ORIGEN and @RFC bound
            // by the caller. When run, the script lists payment complement lines whose related
            // document is one of the RFC's invoices: one row per related-document line, joined to
            // its payment node and to the payment's own header.
            try
            {
                CLS_MAESTRA objXPresentationMaestra;
                objXPresentationMaestra = new CLS_MAESTRA();
                objXPresentationMaestra.ConnectionString = this.ConnectionString;

                string MasterTableName = string.Empty;
                string PayTableName = string.Empty;
                string DoctosTableName = string.Empty;
                string GetPagosColumns = string.Empty;
                string GetPagosWhereCondition1 = string.Empty;
                string GetPagosWhereCondition2 = string.Empty;
                string GetPagosInnerJoin = string.Empty;
                StringBuilder sbInnerJoin = new StringBuilder();
                String UUIDColumn = string.Empty;

                if (Module == BlackListsNET.Core.EntityObjects.CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    MasterTableName = objXPresentationMaestra.GetHeaderTableName(this.gMaestra);
                    PayTableName = objXPresentationMaestra.GetHeaderTableName(this.BookPagos);
                    DoctosTableName = objXPresentationMaestra.GetHeaderTableName(this.BookDocPagos);

                    // This column list goes into the static SELECT, not into @SQL, so its quotes
                    // are single. UUIDFACTURA is the related invoice UUID taken from the document
                    // line, and UUID is the payment header's own UUID. UUIDFACTURA is the same
                    // column name the relation in GetRelatedInvoicesByRFCAandOrigin links on.
                    GetPagosColumns = "GM.NUM_DOC as ID,GM.RFCEMISOR, GM.RAZONSOCIALEMISOR,GM.RFCRECEPTOR,GM.RAZONSOCIALRECEPTOR,GM.SERIE,GM.FOLIO," +
                        "D.IDDOCUMENTO AS UUIDFACTURA,GM.UUID,P.FECHAPAGO,GM.FECHAFACTURACION," +
                    "GM.FECHATIMBRADO,CASE WHEN ISNULL(GM.CANCELADO,0)=0 THEN 'VIGENTE' ELSE 'CANCELADO'END AS CANCELADO,P.FORMADEPAGOP, P.MONEDAP, P.MONTO, D.IMPPAGADO, D.IMPSALDOANT," +
                    "D.IMPSALDOINSOLUTO, D.METODODEPAGODR, D.MONEDADR, D.NUMPARCIALIDAD";
                    // The filter selects invoices rather than payments. Excluding TIPOCOMPROBANTE
                    // 'PAGO' here keeps payment headers themselves out of #UUIDS.
                    GetPagosWhereCondition1 = "\tSET @FILTRO ='WHERE ORIGEN = @ORIGEN AND RFCEMISOR = @RFC AND TIPOCOMPROBANTE <>''PAGO'' AND LEN(UUID)<=36'";
                    GetPagosWhereCondition2 = "\tSET @FILTRO ='WHERE ORIGEN = @ORIGEN AND RFCRECEPTOR = @RFC AND TIPOCOMPROBANTE <>''PAGO'' AND LEN(UUID)<=36'";


                    // Join chain: header GM to its payment nodes P by OPERACIONID, P to its
                    // related-document lines D by OPERACIONID, then D to #UUIDS on the related
                    // invoice UUID. COLLATE DATABASE_DEFAULT on both sides avoids a collation
                    // conflict between the temp table, created under tempdb's collation, and the
                    // permanent table.
                    sbInnerJoin.AppendLine("INNER JOIN " + PayTableName + " P ON P.OPERACIONID = GM.NUM_DOC");
                    sbInnerJoin.AppendLine("INNER JOIN " + DoctosTableName + " D ON D.OPERACIONID = P.NUM_DOC ");
                    sbInnerJoin.AppendLine("INNER JOIN #UUIDS U ON U.UUID COLLATE DATABASE_DEFAULT = D.IDDOCUMENTO COLLATE DATABASE_DEFAULT");
                    // UUIDColumn names the header column copied into #UUIDS: UUID for Guardata,
                    // UUIDSAT for AuditaNET.
                    UUIDColumn = "UUID";
                }
                else
                {
                    MasterTableName = objXPresentationMaestra.GetHeaderTableName(this.gMaestraSAT);
                    PayTableName = objXPresentationMaestra.GetHeaderTableName(this.BookPagosSAT);
                    DoctosTableName = objXPresentationMaestra.GetHeaderTableName(this.BookDocPagosSAT);

                    GetPagosColumns = "GM.NUM_DOC AS ID,GM.RFCEMISORSAT as RFCEMISOR, GM.RAZONSOCIALEMISORSAT as RAZONSOCIALEMISOR,GM.RFCRECEPTORSAT as RFCRECEPTOR,GM.RAZONSOCIALRECEPTORSAT as RAZONSOCIALRECEPTOR,GM.SERIESAT as SERIE,GM.FOLIOSAT as FOLIO," +
                        "D.IDDOCUMENTOSAT AS UUIDFACTURA,GM.UUIDSAT as UUID,P.FECHAPAGOSAT as FECHAPAGO,GM.FECHAFACTURACIONSAT as FECHAFACTURACION," +
                    "GM.FECHATIMBRADOSAT as FECHATIMBRADO,CASE WHEN ISNULL(GM.CANCELADOSAT,0)=0 THEN 'VIGENTE' ELSE 'CANCELADO'END AS CANCELADO,P.FORMADEPAGOPSAT as FORMADEPAGOP, P.MONEDAPSAT as MONEDAP, P.MONTOSAT as MONTO, D.IMPPAGADOSAT as IMPPAGADO, D.IMPSALDOANTSAT as IMPSALDOANT," +
                    "D.IMPSALDOINSOLUTOSAT as IMPSALDOINSOLUTO, D.METODODEPAGODRSAT as METODODEPAGODR,D.MONEDADRSAT as MONEDADR,D.NUMPARCIALIDADSAT as NUMPARCIALIDAD";
                    GetPagosWhereCondition1 = "\tSET @FILTRO ='WHERE ORIGENSAT = @ORIGEN AND RFCEMISORSAT = @RFC AND TIPOCOMPROBANTESAT <>''PAGO'' AND LEN(UUIDSAT)<=36'";
                    GetPagosWhereCondition2 = "\tSET @FILTRO ='WHERE ORIGENSAT = @ORIGEN AND RFCRECEPTORSAT = @RFC AND TIPOCOMPROBANTESAT <>''PAGO'' AND LEN(UUIDSAT)<=36'";

                    sbInnerJoin.AppendLine("INNER JOIN " + PayTableName + " P ON P.OPERACIONIDSAT = GM.NUM_DOC");
                    sbInnerJoin.AppendLine("INNER JOIN " + DoctosTableName + " D ON D.OPERACIONIDSAT = P.NUM_DOC ");
                    sbInnerJoin.AppendLine("INNER JOIN #UUIDS U ON U.UUID COLLATE DATABASE_DEFAULT = D.IDDOCUMENTOSAT COLLATE DATABASE_DEFAULT");
                    UUIDColumn = "UUIDSAT";
                }

                StringBuilder SQL = new StringBuilder();
                DataTable dt = new DataTable();
                SQL.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                SQL.AppendLine("DECLARE @FILTRO NVARCHAR(2000)");
                SQL.AppendLine("IF (@ORIGEN='PROVEEDORES') BEGIN");
                SQL.AppendLine(GetPagosWhereCondition1);
                SQL.AppendLine("END");
                SQL.AppendLine("ELSE BEGIN");
                SQL.AppendLine(GetPagosWhereCondition2);
                SQL.AppendLine("END");
                SQL.AppendLine("");
                // #UUIDS is created in the outer batch so that the sp_executesql call, which runs
                // in a nested scope, can insert into it. The static SELECT that follows can still
                // read it afterwards. A temp table created inside the dynamic SQL would be dropped
                // when sp_executesql returned.
                SQL.AppendLine("CREATE TABLE #UUIDS (UUID NVARCHAR(50))");
                SQL.AppendLine("");
                SQL.AppendLine("SET @SQL=N'INSERT INTO #UUIDS");
                SQL.AppendLine("SELECT " + UUIDColumn + " ");
                SQL.AppendLine("FROM " + MasterTableName + "  '+ @FILTRO");
                SQL.AppendLine("");
                SQL.AppendLine("EXECUTE SP_EXECUTESQL @SQL, N'@ORIGEN NVARCHAR(MAX), @RFC NVARCHAR(MAX)', @ORIGEN, @RFC");
                // The final SELECT is the only statement in the script that returns rows; the
                // earlier SELECT runs as an INSERT into #UUIDS.
                SQL.AppendLine("SELECT " + GetPagosColumns + " FROM " + MasterTableName + " GM");
                SQL.AppendLine(sbInnerJoin.ToString());
                SQL.AppendLine("");
                // Dropping #UUIDS at the end lets the same script run again on the same connection
                // without a name clash.
                SQL.AppendLine("DROP TABLE #UUIDS");

                return SQL.ToString();
            }
            catch (Exception exc)
            {
                return null;
            }


        }

        /// <summary>
        /// Builds one large T-SQL batch and runs it on NewConnexion, which is also used for the
        /// table-name lookups instead of ConnectionString. The result has one row per listed RFC
        /// and matching invoice, with payment and credit-note totals, paid amount, balance and a
        /// paid flag. The batch works only in temp tables: #tmpRFC first, then one chain per
        /// requested module ending in #TEMPTT or #TEMPTTSAT. The final SELECT returns one of these
        /// tables, both, or an empty result. Errors surface as an Exception whose message is
        /// prefixed with the method name.
        /// </summary>
        public DataTable GetRelatedInvoicesCallBack(CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.OriginType OriginType, CLS_Enums_Info.InvoicesModule Modulo, string NewConnexion)
        {
            string SelectEmisor = string.Empty;
            string SelectReceptor = string.Empty;
            string PrefixTableName = string.Empty;

            try
            {
                StringBuilder SQL = new StringBuilder();
                CLS_MAESTRA objXPresentationMaestra = new CLS_MAESTRA();
                objXPresentationMaestra.ConnectionString = NewConnexion;

                string MasterGuardataTableName = objXPresentationMaestra.GetHeaderTableName(this.gMaestra);
                string MasterAuditaNETTableName = objXPresentationMaestra.GetHeaderTableName(this.gMaestraSAT);

                string PagosGuardataTableName = objXPresentationMaestra.GetHeaderTableName(BookPagos);
                string PagosAuditaNETTableName = objXPresentationMaestra.GetHeaderTableName(BookPagosSAT);

                string DoctosGuardataTableName = objXPresentationMaestra.GetHeaderTableName(BookDocPagos);
                string DoctosAuditaNETTableName = objXPresentationMaestra.GetHeaderTableName(BookDocPagosSAT);

                string NotasGuardataTableName = objXPresentationMaestra.GetHeaderTableName(this.gComprobanteENC);
                string NotasAuditaNETTableName = objXPresentationMaestra.GetHeaderTableName(this.gComprobanteSATENC);

                string SelectRFC = string.Empty;
                string SelectEmpy = string.Empty;
                string SelectColumns_Comprobante = string.Empty;
                string SelectColumns_Pago = string.Empty;

                // The two article branches build identical SelectRFC and SelectEmpy text; only the
                // list table, RFCArticulo69 or RFCArticulo69B, differs.
                if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo_69)
                {
                    PrefixTableName = objXPresentationMaestra.GetHeaderTableName("RFCArticulo69");
                    SelectRFC = "LN.RFC AS RFC_LN";
                    // Column list for an empty result. Its names and order mirror #TEMPTT: RFC_LN,
                    // MODULO, the invoice columns, then TotalDePagos, TotalDeNotas, TotalPagado,
                    // Saldo and Pagado. SELECT TOP 0 therefore returns the same shape when no
                    // master table exists.
                    SelectEmpy = "'' AS RFC_LN,'' AS MODULO,0 AS [Anio], 0 AS [Mes], NULL AS [FechaFacturacion],NULL  AS [FechaTimbrado],'' AS [Origen],'' AS [RazonSocialEmisor], '' AS [RazonSocialReceptor], '' AS [RFCEmisor], '' AS [RFCReceptor],'' AS [Version],'' AS [TipoComprobante],'' AS [Folio],'' AS [Serie],'' AS [UUID], 0 AS [Cancelado],'' AS [FormaDePago],''  AS [MetodoDePago],'' AS [Moneda],0 AS [TipoCambio],0 AS [Descuento] , 0 AS [ISHPorcentaje],0 AS [ISHImporte], 0 AS [Subtotal], 0 AS [Iva], 0 AS [Total],0 AS [TotalDePagos],0 AS [TotalDeNotas], 0 AS [TotalPagado], 0 AS Saldo, 0 AS Pagado";
                }
                else
                {
                    PrefixTableName = objXPresentationMaestra.GetHeaderTableName("RFCArticulo69B");
                    SelectRFC = "LN.RFC AS RFC_LN";
                    SelectEmpy = "'' AS RFC_LN,'' AS MODULO,0 AS [Anio], 0 AS [Mes], NULL AS [FechaFacturacion],NULL  AS [FechaTimbrado],'' AS [Origen],'' AS [RazonSocialEmisor], '' AS [RazonSocialReceptor], '' AS [RFCEmisor], '' AS [RFCReceptor],'' AS [Version],'' AS [TipoComprobante],'' AS [Folio],'' AS [Serie],'' AS [UUID], 0 AS [Cancelado],'' AS [FormaDePago],''  AS [MetodoDePago],'' AS [Moneda],0 AS [TipoCambio],0 AS [Descuento] , 0 AS [ISHPorcentaje],0 AS [ISHImporte], 0 AS [Subtotal], 0 AS [Iva], 0 AS [Total],0 AS [TotalDePagos],0 AS [TotalDeNotas], 0 AS [TotalPagado], 0 AS Saldo, 0 AS Pagado";
                }

                // @FT marks every column whose name gains a suffix in AuditaNET. Replace("@FT","")
                // yields Maestra.Total for Guardata and Replace("@FT","SAT") yields
                // Maestra.TotalSAT, while the aliases stay the same so the two module results can
                // be joined with UNION ALL. PUE and PPD are turned into labels with a leading
                // space, and any other method becomes 'Otros'. The saldo CASE later compares
                // against these exact label strings, so both must change together. Clientes
                // invoices of type 'ingreso' are likewise relabelled with a leading space.
                SelectColumns_Comprobante = "ISNULL(Maestra.Anio@FT,0) AS [Anio], ISNULL(Maestra.Mes@FT,'') AS [Mes], Maestra.FechaFacturacion@FT AS [FechaFacturacion],FechaTimbrado@FT AS [FechaTimbrado]," +
                        System.Environment.NewLine + "ISNULL(Maestra.Origen@FT,'') AS [Origen],ISNULL(Maestra.RazonSocialEmisor@FT,'') AS [RazonSocialEmisor], ISNULL(Maestra.RazonSocialReceptor@FT,'') AS [RazonSocialReceptor], ISNULL(Maestra.RFCEmisor@FT,'') AS [RFCEmisor], ISNULL(Maestra.RFCReceptor@FT,'') AS [RFCReceptor]," +
                        System.Environment.NewLine + "ISNULL(Maestra.Version@FT,'') AS [Version]," +
                        System.Environment.NewLine + "CASE WHEN Maestra.Origen@FT = 'Clientes' THEN CASE WHEN Maestra.TipoComprobante@FT ='ingreso' THEN ' ingreso'  ELSE Maestra.TipoComprobante@FT END ELSE Maestra.TipoComprobante@FT END AS [TipoComprobante]," +
                        System.Environment.NewLine + "ISNULL(Folio@FT,'') AS [Folio],ISNULL(Maestra.Serie@FT,'') AS [Serie],ISNULL(Maestra.UUID@FT,'') AS [UUID], CASE WHEN ISNULL(Maestra.Cancelado@FT,0) =0 THEN 'NO'ELSE 'SI'END AS [Cancelado]," +
                        System.Environment.NewLine + "ISNULL(Maestra.FormaDePago@FT,'') AS [FormaDePago]," +
                        System.Environment.NewLine + "CASE Maestra.MetodoDePago@FT WHEN 'PUE' THEN ' PUE - Pago en una sola Exhibición' WHEN 'PPD' THEN ' PPD - Pago Parcial o Diferido' ELSE 'Otros' END  AS [MetodoDePago]," +
                        System.Environment.NewLine + "ISNULL(Maestra.Moneda@FT,'') AS [Moneda],ISNULL(Maestra.TipoCambio@FT,1) AS [TipoCambio]," +
                        System.Environment.NewLine + "ISNULL(Maestra.Descuento@FT,0) AS [Descuento] , ISNULL(Maestra.ISHPorcentaje@FT,0) AS [ISHPorcentaje],ISNULL(Maestra.ISHImporte@FT,0) AS [ISHImporte]," +
                        System.Environment.NewLine + "ISNULL(Maestra.Subtotal@FT,0) AS [Subtotal], ISNULL(Maestra.Iva@FT,0) AS [Iva], ISNULL(Maestra.Total@FT,0) AS [Total]"+ System.Environment.NewLine;

                // ImpPagado, ImpSaldoAnt and ImpSaldoInsoluto are compared with '' before the
                // cast, so empty strings count as 0 instead of failing the DECIMAL conversion;
                // NULL also becomes 0. CanceladoPago comes from the payment's own header, which is
                // joined as MAESTRA in the payment query.
                SelectColumns_Pago = "CAST( ISNULL(PAG.Monto@FT,0) AS DECIMAL(19,2)) AS [ImportePago],CASE WHEN DOCREL.ImpPagado@FT = '' THEN 0 ELSE CAST(ISNULL(DOCREL.ImpPagado@FT,0) AS DECIMAL(19,2)) END AS [ImportePagado], CASE WHEN DOCREL.ImpSaldoAnt@FT = '' THEN 0 ELSE CAST( ISNULL(DOCREL.ImpSaldoAnt@FT,0) AS DECIMAL(19,2)) END AS [SaldoAnterior], CASE WHEN DOCREL.ImpSaldoInsoluto@FT = '' THEN 0 ELSE CAST( ISNULL(DOCREL.ImpSaldoInsoluto@FT,0) AS DECIMAL(19,2)) END AS [SaldoActual], DOCREL.IdDocumento@FT as [UUIDDoctoRel],CAST(ISNULL(MAESTRA.Cancelado@FT,0) AS INT) AS [CanceladoPago]";

                SQL.AppendLine("");
                SQL.AppendLine("--Paso 1.Poner en tablas temporales a todos los rfcs encotrados en el artículo 69");
                // The switch fills #tmpRFC with the list RFCs of the requested origin. It also
                // sets the two fragments that later join the master table to that list.
                // SelectEmisor compares the list RFC with the emitter for Proveedores, with the
                // receiver for Clientes, or with either side otherwise. SelectReceptor is the IN
                // list of allowed Origen values.
                switch (OriginType)
                {
                    case CLS_Enums_Info.OriginType.Proveedores:
                        // #tmpRFC is created only when at least one master table name resolved.
                        // When both are empty, the final step emits SELECT TOP 0 and never reads
                        // #tmpRFC.
                        if (!string.IsNullOrEmpty(MasterGuardataTableName) || !string.IsNullOrEmpty(MasterAuditaNETTableName))
                        {
                            if(CurrentArticle == CLS_Enums_Info.ArticleType.Articulo_69)
                            {
                                // The 69 and 69-B branches differ only in whether num_doc and
                                // Origen are qualified with the LN alias.
                                SQL.AppendLine("select " + SelectRFC + " into #tmpRFC from " + PrefixTableName + " LN where LN.num_doc>0 and LN.Origen = 'Proveedores'");
                            } 
                            else
                            {
                                SQL.AppendLine("SELECT " + SelectRFC + " into #tmpRFC from " + PrefixTableName + " LN where num_doc>0 and Origen = 'Proveedores'");
                            }


                        }
                        //Actualizar referencia que rfc comparar
                        SelectEmisor = "Maestra.RFCEmisor@FT = LN.RFC_LN";
                        SelectReceptor = "'Proveedores'";
                        break;
                    case CLS_Enums_Info.OriginType.Clientes:
                        if (!string.IsNullOrEmpty(MasterGuardataTableName) || !string.IsNullOrEmpty(MasterAuditaNETTableName))
                        {
                            if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo_69)
                            {
                                SQL.AppendLine("select " + SelectRFC + " into #tmpRFC from " + PrefixTableName + " LN where LN.num_doc>0 and LN.Origen = 'Clientes'");
                            }
                            else
                            {
                                SQL.AppendLine("SELECT " + SelectRFC + " into #tmpRFC from " + PrefixTableName + " LN where num_doc>0 and Origen = 'Clientes'");
                            }

                        }
                        //Actualizar referencia que rfc comparar
                        SelectEmisor = "Maestra.RFCReceptor@FT = LN.RFC_LN";
                        SelectReceptor = "'Clientes'";
                        break;
                    default:
                        // Default covers every OriginType other than Proveedores and Clientes. It
                        // takes list RFCs of both origins and later matches an invoice when either
                        // its emitter or its receiver is in the list.
                        if (!string.IsNullOrEmpty(MasterGuardataTableName) || !string.IsNullOrEmpty(MasterAuditaNETTableName))
                        {
                            if (CurrentArticle == CLS_Enums_Info.ArticleType.Articulo_69)
                            {
                                SQL.AppendLine("select " + SelectRFC + " into #tmpRFC from " + PrefixTableName + " LN where LN.num_doc>0 and LN.Origen in('Proveedores','Clientes')");
                            }
                            else
                            {
                                SQL.AppendLine("SELECT " + SelectRFC + " into #tmpRFC from " + PrefixTableName + " LN where LN.num_doc>0 and LN.Origen  in ('Proveedores','Clientes')");
                            }

                        }
                        //Actualizar referencia que rfc comparar
                        SelectEmisor = "Maestra.RFCReceptor@FT = LN.RFC_LN or Maestra.RFCEmisor@FT = LN.RFC_LN";
                        SelectReceptor = "'Proveedores','Clientes'";
                        break;
                }


                //Evalua si existe la tabla para Guardata si no se realizá el where
                //Paso 2. Obtener todas las facturas del artículo 69 o 69b 
                if (!string.IsNullOrEmpty(MasterGuardataTableName))
                {
                    // Guardata runs for the Guardata and Ambos modules; its temp tables carry no
                    // suffix, so they never collide with the SAT block that may follow in the same
                    // batch.
                    if (Modulo == CLS_Enums_Info.InvoicesModule.Guardata || Modulo == CLS_Enums_Info.InvoicesModule.Ambos)
                    {
                        
                            #region Obtener Comprobantes 
                            // #TEMP_MAESTRA holds every invoice of a listed RFC that has a
                            // 36-character UUID, is not of type pago or egreso, and belongs to an
                            // allowed origin. A header that matches more than one #tmpRFC row
                            // appears once per match.
                            SQL.AppendLine("/*--------------------Obteniendo Comprobantes Guardata--------------------------*/");
                            SQL.AppendLine("SELECT ");
                            SQL.AppendLine(SelectColumns_Comprobante.Replace("@FT", "") ?? "" );
                            SQL.AppendLine("INTO #TEMP_MAESTRA");
                            SQL.AppendLine("FROM #tmpRFC LN");
                            SQL.AppendLine("INNER JOIN " + MasterGuardataTableName + " Maestra ON " + SelectEmisor.Replace("@FT", ""));
                            SQL.AppendLine("WHERE (Maestra.NUM_DOC > 0) AND (LEN(Maestra.UUID) = 36) AND (Maestra.TipoComprobante NOT IN ('pago','egreso'))  AND Maestra.Origen in(" + SelectReceptor + ")");
                            #endregion

                            #region Obtener Pagos Guardata
                            SQL.AppendLine("/*--------------------Obteniendo Pagos Guardata--------------------------*/");
                            // Only version 3.3 invoices are looked up in the payment tables.
                            // DISTINCT stops an invoice that appears twice in #TEMP_MAESTRA from
                            // doubling its payments.
                            SQL.AppendLine("SELECT DISTINCT UUID INTO #TEMPUUIDSPAGOS FROM #TEMP_MAESTRA WHERE VERSION='3.3'");
                            SQL.AppendLine("SELECT " + SelectColumns_Pago.Replace("@FT", ""));
                            SQL.AppendLine("INTO #TEMP_PAGOSTODOS");
                            SQL.AppendLine("FROM #TEMPUUIDSPAGOS TMP");
                            // Each related-document line that points to an invoice gives one row.
                            // PAG is the payment node that owns the line, and MAESTRA is that
                            // payment's header, which supplies CanceladoPago.
                            SQL.AppendLine("INNER JOIN " + DoctosGuardataTableName + " DOCREL ON TMP.UUID = DOCREL.IdDocumento");
                            SQL.AppendLine("INNER JOIN " + PagosGuardataTableName + " PAG ON DOCREL.OperacionId = PAG.NUM_DOC");
                            SQL.AppendLine("INNER JOIN " + MasterGuardataTableName + " MAESTRA ON PAG.OperacionId = MAESTRA.NUM_DOC ;");

                            SQL.AppendLine("DROP TABLE #TEMPUUIDSPAGOS;");
                            #endregion

                            #region Obtener Notas de Credito Guardata

                        // #TEMPUUIDS keeps the invoice UUIDs for matching credit notes. #UUIDSTEMP
                        // will hold one row per note and related invoice, with the proration
                        // columns filled by the updates below.
                        SQL.AppendLine("/*--------------------Obteniendo Notas de Credito Guardata--------------------------*/");
                        SQL.AppendLine("SELECT UUID INTO #TEMPUUIDS FROM #TEMP_MAESTRA;");
                        SQL.AppendLine("CREATE TABLE #UUIDSTEMP (UUIDFACT NVARCHAR(MAX), UUIDREL NVARCHAR(MAX), TOTAL FLOAT, TOTALREL FLOAT, PROPORCIONAL FLOAT) ");
                        SQL.AppendLine("");
                        SQL.AppendLine("DECLARE @V_UUIDREL AS NVARCHAR(MAX)");
                        SQL.AppendLine("DECLARE @V_UUID AS NVARCHAR(MAX)");
                        SQL.AppendLine("");
                        // #RELACIONADOS starts with credit notes whose relation type is '01' and
                        // whose related-UUID field is exactly one 36-character UUID containing an
                        // invoice UUID from #TEMP_MAESTRA.
                        SQL.AppendLine("SELECT C.UUID, C.CfdiRelacionadoUUID INTO #RELACIONADOS ");
                        SQL.AppendLine("FROM " + NotasGuardataTableName + " C");
                        SQL.AppendLine("left outer JOIN #TEMP_MAESTRA M ON  C.CfdiRelacionadoUUID like '%'+M.UUID+'%' ");
                        SQL.AppendLine("WHERE NUM_DOC>0 AND C.CfdiRelacionadoUUID like '%'+M.UUID+'%' AND ISNULL(CfdiRelacionadoUUID,'')<>'' AND TipoRelacion='01' AND LEN(ISNULL(CfdiRelacionadoUUID,''))=36");
                        SQL.AppendLine("");
                        // Notes whose related field is longer than 36 characters carry several
                        // UUIDs. The cursor walks them and splits the text on commas with
                        // dbo.Splitfn, adding one #RELACIONADOS row per item. For example, a note
                        // relating invoices A and B yields the rows (note, A) and (note, B).
                        SQL.AppendLine("DECLARE #UUIDSRELATIONS CURSOR LOCAL FOR SELECT C.UUID, C.CfdiRelacionadoUUID FROM " + NotasGuardataTableName + " C left outer JOIN #TEMP_MAESTRA M ON  C.CfdiRelacionadoUUID like '%'+M.UUID+'%' WHERE NUM_DOC>0 AND C.CfdiRelacionadoUUID like '%'+M.UUID+'%' AND ISNULL(CfdiRelacionadoUUID,'')<>'' AND TipoRelacion='01' AND LEN(ISNULL(CfdiRelacionadoUUID,''))>36");
                        SQL.AppendLine("OPEN #UUIDSRELATIONS FETCH NEXT FROM #UUIDSRELATIONS INTO @V_UUID, @V_UUIDREL");
                        SQL.AppendLine("WHILE @@FETCH_STATUS = 0 BEGIN");
                        SQL.AppendLine("    INSERT INTO #RELACIONADOS SELECT @V_UUID, i.Item COLLATE DATABASE_DEFAULT FROM dbo.Splitfn(@V_UUIDREL, ',') as i");
                        SQL.AppendLine("    FETCH NEXT FROM #UUIDSRELATIONS INTO @V_UUID, @V_UUIDREL");
                        SQL.AppendLine("END");
                        SQL.AppendLine("CLOSE #UUIDSRELATIONS");
                        SQL.AppendLine("DEALLOCATE #UUIDSRELATIONS");
                        SQL.AppendLine("");
                        // The inner join keeps only pairs whose related UUID is exactly one of the
                        // listed invoices. This also drops split items that name invoices outside
                        // the list.
                        SQL.AppendLine("INSERT INTO #UUIDSTEMP (UUIDFACT, UUIDREL)");
                        SQL.AppendLine("SELECT #RELACIONADOS.UUID , #TEMPUUIDS.UUID ");
                        SQL.AppendLine("FROM #RELACIONADOS INNER JOIN #TEMPUUIDS");
                        SQL.AppendLine("ON #RELACIONADOS.CfdiRelacionadoUUID = #TEMPUUIDS.UUID");
                        SQL.AppendLine("");
                        // TOTALREL is each related invoice's total, TOTAL is the sum of TOTALREL
                        // over all rows of the same note, and PROPORCIONAL is the invoice's
                        // percentage share. A note relating A of 600 and B of 400 gives TOTAL 1000
                        // and shares 60 and 40. Only related invoices that survived into
                        // #UUIDSTEMP count toward TOTAL, and a TOTAL of zero or NULL gives a share
                        // of 0 instead of a division.
                        SQL.AppendLine("UPDATE #UUIDSTEMP SET #UUIDSTEMP.TOTALREL = M.Total FROM (" + MasterGuardataTableName + " M INNER JOIN #UUIDSTEMP T ON M.UUID=T.UUIDREL COLLATE DATABASE_DEFAULT );");
                        SQL.AppendLine("UPDATE #UUIDSTEMP SET #UUIDSTEMP.TOTAL = TT.TTT FROM (SELECT T.UUIDFACT, SUM(TOTALREL) AS TTT FROM #UUIDSTEMP T GROUP BY T.UUIDFACT) AS TT WHERE #UUIDSTEMP.UUIDFACT = TT.UUIDFACT COLLATE DATABASE_DEFAULT ;");
                        SQL.AppendLine("UPDATE #UUIDSTEMP SET #UUIDSTEMP.PROPORCIONAL = CASE WHEN ISNULL(#UUIDSTEMP.TOTAL,0)=0 THEN 0 ELSE (100 * #UUIDSTEMP.TOTALREL) / #UUIDSTEMP.TOTAL END; ");
                        SQL.AppendLine("SELECT");
                        SQL.AppendLine("    MAESTRA.FechaFacturacion AS [FechaPagoNC],");
                        SQL.AppendLine("    MAESTRA.UUID AS [UUIDNC],");
                        SQL.AppendLine("    CAST(ISNULL(MAESTRA.Total,0) AS FLOAT) AS [ImporteNC],");
                        // The share is applied to the note's own total and rounded to two
                        // decimals. A note of 100 with shares 60 and 40 credits 60.00 to A and
                        // 40.00 to B.
                        SQL.AppendLine("    CAST(CAST(ISNULL(MAESTRA.Total,0) AS DECIMAL(19,2)) * (ISNULL(TEMP.PROPORCIONAL,0)/100) AS DECIMAL(19,2)) AS [ImporteNCPagado],");
                        SQL.AppendLine("    Temp.UUIDRel AS [UUIDDoctoRelNC],");
                        SQL.AppendLine("    CAST(ISNULL(MAESTRA.Cancelado,0) AS INT) AS [CanceladoNC]");
                        SQL.AppendLine("INTO #TEMP_NOTASTODOS");
                        SQL.AppendLine("FROM " + MasterGuardataTableName + " MAESTRA INNER JOIN #UUIDSTEMP TEMP ON MAESTRA.UUID = TEMP.UUIDFACT COLLATE DATABASE_DEFAULT ");
                        SQL.AppendLine("ORDER BY [FechaPagoNC] ASC ;");
                        SQL.AppendLine("DROP TABLE #UUIDSTEMP ;");
                        SQL.AppendLine("DROP TABLE #TEMPUUIDS ;");
                        #endregion

                        #region Obtener Tablas Temporales Solo Con Datos Para Calcular Totales Guardata
                        SQL.AppendLine("");
                        SQL.AppendLine("/*------------------------Se Crean Las Tablas Temporales Solo Con Los Datos Para Calcular Los Saldos de Guardata----------------------*/");
                        // Cancelled payments and cancelled notes are left out of the balances
                        // here, while #TEMP_PAGOSTODOS and #TEMP_NOTASTODOS still hold them until
                        // they are dropped.
                        SQL.AppendLine("SELECT UUIDDOCTOREL, IMPORTEPAGADO INTO #TEMP_PAGOS FROM #TEMP_PAGOSTODOS WHERE CanceladoPago=0");
                        SQL.AppendLine("SELECT UUIDDoctoRelNC, ImporteNCPagado INTO #TEMP_NOTAS FROM #TEMP_NOTASTODOS WHERE CanceladoNC=0");

                        #endregion

                        #region Combinar Tablas
                        SQL.AppendLine("");
                        SQL.AppendLine("/*----------------------------------Combinar #TEMP_MAESTRA Con Los Pagos Encontrados Guardata-----------------------------*/");
                        // #TEMP1 has one row per distinct invoice UUID with the sum of its
                        // non-cancelled payments. The LEFT JOIN with ISNULL gives 0 to invoices
                        // that have no payments.
                        SQL.AppendLine("SELECT M.UUID,SUM(ISNULL(P.IMPORTEPAGADO,0)) AS TOTALDEPAGOS");
                        SQL.AppendLine("INTO #TEMP1 FROM (SELECT DISTINCT UUID FROM #TEMP_MAESTRA) M LEFT OUTER JOIN #TEMP_PAGOS P ON M.UUID = P.UUIDDOCTOREL COLLATE DATABASE_DEFAULT GROUP BY M.UUID");

                        SQL.AppendLine("");
                        SQL.AppendLine("/*----------------------------------Combinar #TEMP1 Con Las Notas De Crédito Guardata-----------------------------*/");
                        // Adds the prorated credit notes per invoice in the same way, so an
                        // invoice with neither payments nor notes ends with both sums at 0.
                        SQL.AppendLine("SELECT T1.UUID, T1.TOTALDEPAGOS, SUM(ISNULL(N.IMPORTENCPAGADO,0)) AS TOTALDENOTAS");
                        SQL.AppendLine("INTO #TEMP2 FROM #TEMP1 T1 LEFT OUTER JOIN #TEMP_NOTAS N ON T1.UUID = N.UUIDDOCTORELNC COLLATE DATABASE_DEFAULT ");
                        SQL.AppendLine("GROUP BY T1.UUID, T1.TOTALDEPAGOS");
 
                        SQL.AppendLine("");
                        SQL.AppendLine("/*-------------------------REALIZAR LA ACTUALIZACIÓN POR LOS CASOS DE IMPORTES EN LAS NOTAS DE CRÉDITO NO IDENTIFICADOS Gu-------------*/");
                        // Caps the credit-note sum at the invoice total: notes summing 650 against
                        // an invoice of 500 are reduced to 500. TB.TOTAL is the Total alias from
                        // #TEMP_MAESTRA.
                        SQL.AppendLine("UPDATE #TEMP2 SET #TEMP2.TOTALDENOTAS = TB.TOTAL");
                        SQL.AppendLine("FROM #TEMP2 INNER JOIN #TEMP_MAESTRA AS TB ON #TEMP2.UUID = TB.UUID COLLATE DATABASE_DEFAULT");
                        SQL.AppendLine("WHERE #TEMP2.TOTALDENOTAS>TB.TOTAL");
              
     
                        SQL.AppendLine("");
                        SQL.AppendLine("/*-----------------------------Consulta Final, Calculando Saldos Guardata----------------------*/");
                        // For a PPD invoice of 1000 with payments 700 and notes 100, TotalPagado
                        // is 800, Saldo 200 and Pagado NO; with payments 900 the values are 1000,
                        // 0 and SI. PUE invoices count as fully paid with Saldo 0, and any other
                        // method gives 0, 0 and NO.
                        SQL.AppendLine("SELECT 'GUARDATA' AS MODULO, M.*, T2.TOTALDEPAGOS AS [TotalDePagos], T2.TOTALDENOTAS AS [TotalDeNotas],");
                        SQL.AppendLine("CASE WHEN M.METODODEPAGO = ' PPD - Pago Parcial o Diferido' THEN T2.TOTALDEPAGOS + T2.TOTALDENOTAS WHEN M.METODODEPAGO = ' PUE - Pago en una sola Exhibición' THEN M.TOTAL ELSE 0 END AS TotalPagado,");
                        SQL.AppendLine("CASE WHEN M.METODODEPAGO = ' PPD - Pago Parcial o Diferido' THEN M.TOTAL - (T2.TOTALDEPAGOS + T2.TOTALDENOTAS) ELSE 0 END AS Saldo, ");
                        SQL.AppendLine("CASE WHEN M.METODODEPAGO = ' PPD - Pago Parcial o Diferido' THEN ");
                        SQL.AppendLine("    CASE WHEN (T2.TOTALDEPAGOS + T2.TOTALDENOTAS) >= M.TOTAL THEN 'SI' ELSE 'NO' END ");
                        SQL.AppendLine("WHEN M.METODODEPAGO = ' PUE - Pago en una sola Exhibición' THEN 'SI'");
                        SQL.AppendLine("ELSE 'NO' END  AS Pagado INTO #GUARDATAUNION");
                        // M.* is joined back by UUID, so an invoice with several #TEMP_MAESTRA
                        // rows repeats its computed totals on each of them.
                        SQL.AppendLine("FROM #TEMP2 T2 LEFT OUTER JOIN #TEMP_MAESTRA M ON T2.UUID = M.UUID COLLATE DATABASE_DEFAULT");
                        SQL.AppendLine("");
                        // Starting from #tmpRFC with a LEFT JOIN keeps every listed RFC, including
                        // one with no invoices; that RFC gets a single row whose invoice columns
                        // are NULL.
                        SQL.AppendLine("SELECT R.*,A.* INTO #TEMPTT FROM #tmpRFC R");


                        // The join condition mirrors SelectEmisor, so each invoice is attached
                        // only to the list RFC it was selected for.
                        if (OriginType == CLS_Enums_Info.OriginType.Proveedores)
                        {
                            SQL.AppendLine("LEFT OUTER JOIN #GUARDATAUNION A ON A.RFCEmisor = R.RFC_LN");
                        }
                        else if (OriginType == CLS_Enums_Info.OriginType.Clientes)
                        {
                            SQL.AppendLine("LEFT OUTER JOIN #GUARDATAUNION A ON A.RFCReceptor = R.RFC_LN");
                        }
                        else
                        {
                            SQL.AppendLine("LEFT OUTER JOIN #GUARDATAUNION A ON A.RFCEmisor = R.RFC_LN OR A.RFCReceptor = R.RFC_LN");
                        }
                        
                        SQL.AppendLine("");
                        // Fills MODULO on every row, including RFCs without invoices, where the
                        // joined value was NULL.
                        SQL.AppendLine("UPDATE #TEMPTT SET MODULO ='GUARDATA'");
                        SQL.AppendLine("");


                        #endregion

                        #region Eliminación de Tablas Temporales Creadas
                        // #TEMPTT and #tmpRFC are deliberately kept here, because the final step
                        // reads them after the AuditaNET block may also have run.
                        SQL.AppendLine("/*-------------------------Eliminar Tablas Temporales Creadas Aquí Guardata--------------------------*/");
                        SQL.AppendLine("DROP TABLE #TEMP1");
                        SQL.AppendLine("DROP TABLE #TEMP2");
                        SQL.AppendLine("DROP TABLE #TEMP_PAGOS");
                        SQL.AppendLine("DROP TABLE #TEMP_NOTAS");
                        SQL.AppendLine("DROP TABLE #TEMP_PAGOSTODOS");
                        SQL.AppendLine("DROP TABLE #TEMP_NOTASTODOS");
                        SQL.AppendLine("DROP TABLE #TEMP_MAESTRA");
                        SQL.AppendLine("DROP TABLE #RELACIONADOS");
                        SQL.AppendLine("DROP TABLE #GUARDATAUNION");
                        #endregion

                    }
                }

                //Evalua si existe la tabla para AuditaNET si no se realizá el where
                //Paso 3. Obtener todos los pagos y notas de crédito de las facturas de auditanet del artículo 69 o 69b
                if (!string.IsNullOrEmpty(MasterAuditaNETTableName))
                {
                    // The AuditaNET block repeats the Guardata pipeline with @FT replaced by SAT
                    // and every temp table suffixed SAT, so both blocks can run in one batch under
                    // Ambos. Aliases stay unsuffixed, so later statements read UUID, Total and
                    // Version from #TEMP_MAESTRASAT.
                    if (Modulo == CLS_Enums_Info.InvoicesModule.AuditaNET || Modulo == CLS_Enums_Info.InvoicesModule.Ambos)
                    {

                        #region Obtener Comprobantes
                        SQL.AppendLine("/*--------------------Comprobantes AuditaNET--------------------------*/");
                        SQL.AppendLine("SELECT ");
                        SQL.AppendLine(SelectColumns_Comprobante.Replace("@FT", "SAT") ?? "");
                        SQL.AppendLine("INTO #TEMP_MAESTRASAT");
                        SQL.AppendLine("FROM #tmpRFC LN ");
                        SQL.AppendLine("INNER JOIN  " + MasterAuditaNETTableName + " Maestra ON " + SelectEmisor.Replace("@FT", "SAT") );
                        SQL.AppendLine("WHERE (Maestra.NUM_DOC > 0) AND (LEN(Maestra.UUIDSAT) = 36) AND (Maestra.TipoComprobanteSAT NOT IN ('pago','egreso'))  AND Maestra.OrigenSAT in(" + SelectReceptor + ")");
                        #endregion

                        #region Obtener Pagos AuditaNET
                        SQL.AppendLine("/*--------------------Obteniendo Pagos AuditaNET--------------------------*/");
                        // As in Guardata, only version 3.3 invoices are searched for payments,
                        // with DISTINCT protecting the sums against duplicate invoice rows.
                        SQL.AppendLine("SELECT DISTINCT UUID INTO #TEMPUUIDSPAGOSSAT FROM #TEMP_MAESTRASAT WHERE VERSION='3.3'");
                        SQL.AppendLine("SELECT " + SelectColumns_Pago.Replace("@FT", "SAT"));
                        SQL.AppendLine("INTO #TEMP_PAGOSTODOSSAT");
                        SQL.AppendLine("FROM #TEMPUUIDSPAGOSSAT TMP");
                        SQL.AppendLine("INNER JOIN " + DoctosAuditaNETTableName + " DOCREL ON TMP.UUID = DOCREL.IdDocumentoSAT");
                        SQL.AppendLine("INNER JOIN " + PagosAuditaNETTableName + " PAG ON DOCREL.OperacionIdSAT = PAG.NUM_DOC");
                        SQL.AppendLine("INNER JOIN " + MasterAuditaNETTableName + " MAESTRA ON PAG.OperacionIdSAT = MAESTRA.NUM_DOC ;");

                        SQL.AppendLine("DROP TABLE #TEMPUUIDSPAGOSSAT;");
                        #endregion

                        #region Obtener Notas de Crédito AuditaNET
                        SQL.AppendLine("");
                        SQL.AppendLine("/*------------------------------------Obteniendo Notas de Credito AuditaNET--------------------------------------*/");
                        // #TEMPUUIDSSAT and #UUIDSTEMPSAT play the same roles as their Guardata
                        // twins for matching and prorating AuditaNET credit notes.
                        SQL.AppendLine("SELECT UUID INTO #TEMPUUIDSSAT FROM #TEMP_MAESTRASAT;");
                        SQL.AppendLine("CREATE TABLE #UUIDSTEMPSAT (UUIDFACT NVARCHAR(MAX), UUIDREL NVARCHAR(MAX), TOTAL FLOAT, TOTALREL FLOAT, PROPORCIONAL FLOAT) ");
                        SQL.AppendLine("");
                        SQL.AppendLine("DECLARE @V_UUIDRELSAT AS NVARCHAR(MAX)");
                        SQL.AppendLine("DECLARE @V_UUIDSAT AS NVARCHAR(MAX)");
                        SQL.AppendLine("");
                        // #RELACIONADOSSAT keeps the SAT column names UUIDSAT and
                        // CfdiRelacionadoUUIDSAT. The cursor inserts into those columns by
                        // position, and the INSERT into #UUIDSTEMPSAT reads them by name.
                        SQL.AppendLine("SELECT C.UUIDSAT, C.CfdiRelacionadoUUIDSAT INTO #RELACIONADOSSAT ");
                        SQL.AppendLine("FROM " + NotasAuditaNETTableName + " C");
                        SQL.AppendLine("left outer JOIN #TEMP_MAESTRASAT M ON  C.CfdiRelacionadoUUIDSAT like '%'+M.UUID+'%' ");
                        SQL.AppendLine("WHERE NUM_DOC>0 AND C.CfdiRelacionadoUUIDSAT like '%'+M.UUID+'%' AND ISNULL(C.CfdiRelacionadoUUIDSAT,'')<>'' AND C.TipoRelacionSAT='01' AND LEN(ISNULL(C.CfdiRelacionadoUUIDSAT,''))=36");
                        SQL.AppendLine("");
                        SQL.AppendLine("DECLARE #UUIDSRELATIONSSAT CURSOR LOCAL FOR SELECT C.UUIDSAT, C.CfdiRelacionadoUUIDSAT FROM " + NotasAuditaNETTableName + " C left outer JOIN #TEMP_MAESTRASAT M ON  C.CfdiRelacionadoUUIDSAT like '%'+M.UUID+'%' WHERE NUM_DOC>0 AND C.CfdiRelacionadoUUIDSAT like '%'+M.UUID+'%' AND ISNULL(C.CfdiRelacionadoUUIDSAT,'')<>'' AND C.TipoRelacionSAT='01' AND LEN(ISNULL(C.CfdiRelacionadoUUIDSAT,''))>36");
                        SQL.AppendLine("OPEN #UUIDSRELATIONSSAT FETCH NEXT FROM #UUIDSRELATIONSSAT INTO @V_UUIDSAT, @V_UUIDRELSAT");
                        SQL.AppendLine("WHILE @@FETCH_STATUS = 0 BEGIN");
                        SQL.AppendLine("    INSERT INTO #RELACIONADOSSAT SELECT @V_UUIDSAT, i.Item COLLATE DATABASE_DEFAULT FROM dbo.Splitfn(@V_UUIDRELSAT, ',') as i");
                        SQL.AppendLine("    FETCH NEXT FROM #UUIDSRELATIONSSAT INTO @V_UUIDSAT, @V_UUIDRELSAT");
                        SQL.AppendLine("END");
                        SQL.AppendLine("CLOSE #UUIDSRELATIONSSAT");
                        SQL.AppendLine("DEALLOCATE #UUIDSRELATIONSSAT");
                        SQL.AppendLine("");
                        SQL.AppendLine("INSERT INTO #UUIDSTEMPSAT (UUIDFACT, UUIDREL)");
                        SQL.AppendLine("SELECT #RELACIONADOSSAT.UUIDSAT , #TEMPUUIDSSAT.UUID ");
                        SQL.AppendLine("FROM #RELACIONADOSSAT INNER JOIN #TEMPUUIDSSAT ");
                        SQL.AppendLine("ON #RELACIONADOSSAT.CfdiRelacionadoUUIDSAT = #TEMPUUIDSSAT.UUID");
                        // The same proration as in Guardata: related totals come from TotalSAT and
                        // are summed per note, and each invoice gets its percentage share.
                        SQL.AppendLine("UPDATE #UUIDSTEMPSAT SET #UUIDSTEMPSAT.TOTALREL = M.TotalSAT FROM (" + MasterAuditaNETTableName + " M INNER JOIN #UUIDSTEMPSAT T ON M.UUIDSAT=T.UUIDREL COLLATE DATABASE_DEFAULT );");
                        SQL.AppendLine("UPDATE #UUIDSTEMPSAT SET #UUIDSTEMPSAT.TOTAL = TT.TTT FROM (SELECT T.UUIDFACT, SUM(TOTALREL) AS TTT FROM #UUIDSTEMPSAT T GROUP BY T.UUIDFACT) AS TT WHERE #UUIDSTEMPSAT.UUIDFACT = TT.UUIDFACT COLLATE DATABASE_DEFAULT ;");
                        SQL.AppendLine("UPDATE #UUIDSTEMPSAT SET #UUIDSTEMPSAT.PROPORCIONAL = CASE WHEN ISNULL(#UUIDSTEMPSAT.TOTAL,0)=0 THEN 0 ELSE (100 * #UUIDSTEMPSAT.TOTALREL) / #UUIDSTEMPSAT.TOTAL END; ");
                        SQL.AppendLine("");
                        SQL.AppendLine("SELECT ");
                        SQL.AppendLine("    MAESTRA.FechaFacturacionSAT AS [FechaPagoNC],");
                        SQL.AppendLine("    MAESTRA.UUIDSAT AS [UUIDNC],");
                        SQL.AppendLine("    CAST(ISNULL(MAESTRA.TotalSAT,0) AS FLOAT) AS [ImporteNC],");
                        // The note's TotalSAT multiplied by the share gives the credited amount,
                        // rounded to two decimals.
                        SQL.AppendLine("    CAST(CAST(ISNULL(MAESTRA.TotalSAT,0) AS DECIMAL(19,2)) * (ISNULL(TEMP.PROPORCIONAL,0)/100) AS DECIMAL(19,2)) AS [ImporteNCPagado],");
                        SQL.AppendLine("    Temp.UUIDRel AS [UUIDDoctoRelNC],");
                        SQL.AppendLine("    CAST(ISNULL(MAESTRA.CanceladoSAT,0) AS INT) AS [CanceladoNC]");
                        SQL.AppendLine("INTO #TEMP_NOTASTODOSSAT ");
                        SQL.AppendLine("FROM " + MasterAuditaNETTableName + " MAESTRA INNER JOIN #UUIDSTEMPSAT TEMP ON MAESTRA.UUIDSAT = TEMP.UUIDFACT COLLATE DATABASE_DEFAULT ");
                        SQL.AppendLine("ORDER BY [FechaPagoNC] ASC ;");
                        SQL.AppendLine("DROP TABLE #UUIDSTEMPSAT ;");
                        SQL.AppendLine("DROP TABLE #TEMPUUIDSSAT ;");
                        #endregion

                        #region Obtener Tablas Temporales Solo Con Datos Para Calcular Totales AuditaNET
                        SQL.AppendLine("");
                        SQL.AppendLine("/*--------------------------------------Se Crean Las Tablas Temporales Solo Con Los Datos Para Calcular Los Saldos AuditaNET------------------------------------*/");
                        // Only non-cancelled payments and notes enter the AuditaNET balance
                        // tables.
                        SQL.AppendLine("SELECT UUIDDOCTOREL, IMPORTEPAGADO INTO #TEMP_PAGOSSAT FROM #TEMP_PAGOSTODOSSAT WHERE CanceladoPago=0");
                        SQL.AppendLine("SELECT UUIDDoctoRelNC, ImporteNCPagado INTO #TEMP_NOTASSAT FROM #TEMP_NOTASTODOSSAT WHERE CanceladoNC=0");
                        #endregion

                        #region Combinar Tablas AuditaNET
                        SQL.AppendLine("");
                        SQL.AppendLine("/*----------------------------------Combinar #TEMP_MAESTRASAT Con Los Pagos Encontrados AuditaNET-----------------------------*/");
                        SQL.AppendLine("SELECT M.UUID,SUM(ISNULL(P.IMPORTEPAGADO,0)) AS TOTALDEPAGOS");
                        // One row per distinct AuditaNET invoice with its payment sum, 0 when it
                        // has no payments.
                        SQL.AppendLine("INTO #TEMP1SAT FROM (SELECT DISTINCT UUID FROM #TEMP_MAESTRASAT) M LEFT OUTER JOIN #TEMP_PAGOSSAT P ON M.UUID = P.UUIDDOCTOREL COLLATE DATABASE_DEFAULT "); 
                        SQL.AppendLine("GROUP BY M.UUID");
                        
                        SQL.AppendLine("");
                        SQL.AppendLine("/*----------------------------------Combinar #TEMP1SAT Con Las Notas De Crédito Guardata-----------------------------*/");
                        SQL.AppendLine("SELECT T1.UUID, T1.TOTALDEPAGOS, SUM(ISNULL(N.IMPORTENCPAGADO,0)) AS TOTALDENOTAS");
                        SQL.AppendLine("INTO #TEMP2SAT FROM #TEMP1SAT T1 LEFT OUTER JOIN #TEMP_NOTASSAT N ON T1.UUID = N.UUIDDOCTORELNC COLLATE DATABASE_DEFAULT ");
                        SQL.AppendLine("GROUP BY T1.UUID, T1.TOTALDEPAGOS");

                        SQL.AppendLine("");
                        SQL.AppendLine("/*Realizar La Actualización Por Los Casos De Importes En Las Notas De Crédito No Identificados AuditaNET*/");
                        // Caps AuditaNET credit notes at the invoice total, as in Guardata.
                        SQL.AppendLine("UPDATE #TEMP2SAT SET #TEMP2SAT.TOTALDENOTAS = TB.TOTAL");
                        SQL.AppendLine("FROM #TEMP2SAT INNER JOIN #TEMP_MAESTRASAT AS TB ON #TEMP2SAT.UUID = TB.UUID COLLATE DATABASE_DEFAULT ");
                        SQL.AppendLine("WHERE #TEMP2SAT.TOTALDENOTAS>TB.TOTAL");
            
            
                        SQL.AppendLine("");
                        SQL.AppendLine("/*--------------------Consulta Final, Calculando Saldos AuditaNET--------------------------------*/");
                        // Same balance rules as Guardata; the MetodoDePago labels come from the
                        // shared column list, so the string comparisons match for both modules.
                        SQL.AppendLine("SELECT 'AUDITANET' AS MODULO, M.*, T2.TOTALDEPAGOS AS [TotalDePagos], T2.TOTALDENOTAS AS [TotalDeNotas],");
                        SQL.AppendLine("CASE WHEN M.METODODEPAGO = ' PPD - Pago Parcial o Diferido' THEN T2.TOTALDEPAGOS + T2.TOTALDENOTAS WHEN M.METODODEPAGO = ' PUE - Pago en una sola Exhibición' THEN M.TOTAL ELSE 0 END AS TotalPagado,");
                        SQL.AppendLine("CASE WHEN M.METODODEPAGO = ' PPD - Pago Parcial o Diferido' THEN M.TOTAL - (T2.TOTALDEPAGOS + T2.TOTALDENOTAS) ELSE 0 END AS Saldo, ");
                        SQL.AppendLine("CASE WHEN M.METODODEPAGO = ' PPD - Pago Parcial o Diferido' THEN ");
                        SQL.AppendLine("    CASE WHEN (T2.TOTALDEPAGOS + T2.TOTALDENOTAS) >= M.TOTAL THEN 'SI' ELSE 'NO' END");
                        SQL.AppendLine("WHEN M.METODODEPAGO = ' PUE - Pago en una sola Exhibición' THEN 'SI'");
                        SQL.AppendLine("ELSE 'NO' END  AS Pagado INTO #AUDITANETUNION");
                        SQL.AppendLine("FROM #TEMP2SAT T2 LEFT OUTER JOIN #TEMP_MAESTRASAT M ON T2.UUID = M.UUID COLLATE DATABASE_DEFAULT");
                        SQL.AppendLine("");
                        // The LEFT JOIN from #tmpRFC keeps listed RFCs without AuditaNET invoices,
                        // and the update below labels every row AUDITANET.
                        SQL.AppendLine("SELECT R.*,A.* INTO #TEMPTTSAT FROM #tmpRFC R ");

                        if (OriginType == CLS_Enums_Info.OriginType.Proveedores)
                        {
                            SQL.AppendLine("LEFT OUTER JOIN #AUDITANETUNION A ON A.RFCEmisor = R.RFC_LN");
                        }
                        else if (OriginType == CLS_Enums_Info.OriginType.Clientes)
                        {
                            SQL.AppendLine("LEFT OUTER JOIN #AUDITANETUNION A ON A.RFCReceptor = R.RFC_LN");
                        }
                        else
                        {
                            SQL.AppendLine("LEFT OUTER JOIN #AUDITANETUNION A ON A.RFCEmisor = R.RFC_LN OR A.RFCReceptor = R.RFC_LN");
                        }
                        
                        SQL.AppendLine("");
                        SQL.AppendLine("    UPDATE #TEMPTTSAT SET MODULO ='AUDITANET'");
                        SQL.AppendLine("");


                        #endregion

                        #region Eliminación de Tablas Temporales Creadas
                        // #TEMPTTSAT and #tmpRFC survive this cleanup for the final step.
                        SQL.AppendLine("/*Eliminar Tablas Temporales Creadas Aquí AuditaNET*/");
                        SQL.AppendLine("DROP TABLE #TEMP1SAT");
                        SQL.AppendLine("DROP TABLE #TEMP2SAT");
                        SQL.AppendLine("DROP TABLE #TEMP_PAGOSSAT");
                        SQL.AppendLine("DROP TABLE #TEMP_NOTASSAT");
                        SQL.AppendLine("DROP TABLE #TEMP_PAGOSTODOSSAT");
                        SQL.AppendLine("DROP TABLE #TEMP_NOTASTODOSSAT");
                        SQL.AppendLine("DROP TABLE #TEMP_MAESTRASAT");
                        SQL.AppendLine("DROP TABLE #RELACIONADOSSAT");
                        SQL.AppendLine("DROP TABLE #AUDITANETUNION");
                        SQL.AppendLine("");
                        #endregion

                    }
                }
                
                //Unir tablas temporales de Guardata y AuditaNET
                //Y regresar resultados
                if (Modulo == CLS_Enums_Info.InvoicesModule.Ambos)
                {
                    // Chooses the final SELECT from the master tables that resolved. When both
                    // exist, #TEMPTT UNION ALL #TEMPTTSAT works because both were built from the
                    // same column list and therefore share names and order. When only one exists,
                    // that module's table is returned; when none exists, SELECT TOP 0 with the
                    // empty column list is returned.
                    if (string.IsNullOrEmpty(MasterGuardataTableName) && string.IsNullOrEmpty(MasterAuditaNETTableName))
                    {
                        SQL.AppendLine("SELECT TOP 0 " + SelectEmpy);
                    }
                    else if (!string.IsNullOrEmpty(MasterGuardataTableName) && !string.IsNullOrEmpty(MasterAuditaNETTableName))
                    {
                        SQL.AppendLine("/*-------------------------------Unir resultados Guardata y AuditaNET-------------------------------------*/");
                        SQL.AppendLine("Select * from #TEMPTT");
                        SQL.AppendLine("Union All");
                        SQL.AppendLine("Select * from #TEMPTTSAT");
                        SQL.AppendLine("");
                        SQL.AppendLine("DROP TABLE #TEMPTT");
                        SQL.AppendLine("DROP TABLE #TEMPTTSAT");
                        SQL.AppendLine("DROP TABLE #tmpRFC");
                    }
                    else if (!string.IsNullOrEmpty(MasterGuardataTableName))
                    {
                        SQL.AppendLine("/*-------------------------------Resultados Guardata-------------------------------------*/");
                        SQL.AppendLine("Select * from #TEMPTT");
                        SQL.AppendLine("");
                        SQL.AppendLine("DROP TABLE #TEMPTT");
                        SQL.AppendLine("DROP TABLE #tmpRFC");
                    }
                    else
                    {
                        SQL.AppendLine("/*-------------------------------Resultados AuditaNET-------------------------------------*/");
                        SQL.AppendLine("Select * from #TEMPTTSAT");
                        SQL.AppendLine("");
                        SQL.AppendLine("DROP TABLE #TEMPTTSAT");
                        SQL.AppendLine("DROP TABLE #tmpRFC");
                    }
                }
                else if (Modulo == CLS_Enums_Info.InvoicesModule.Guardata)
                {
                    // With Guardata requested but no Guardata table, the Guardata block was
                    // skipped, so only the empty-shaped result is returned.
                    if (string.IsNullOrEmpty(MasterGuardataTableName))
                    {
                        SQL.AppendLine("SELECT TOP 0 " + SelectEmpy);
                    }
                    else
                    {
                        SQL.AppendLine("/*-------------------------------Resultados Guardata-------------------------------------*/");
                        SQL.AppendLine("Select * from #TEMPTT");
                        SQL.AppendLine("");
                        SQL.AppendLine("DROP TABLE #TEMPTT");
                        SQL.AppendLine("DROP TABLE #tmpRFC");
                    }
                }
                else if (Modulo == CLS_Enums_Info.InvoicesModule.AuditaNET)
                {
                    // With AuditaNET requested but no AuditaNET table, the empty-shaped result is
                    // returned.
                    if (string.IsNullOrEmpty(MasterAuditaNETTableName))
                    {
                        SQL.AppendLine("SELECT TOP 0 " + SelectEmpy);
                    }
                    else
                    {
                        SQL.AppendLine("/*-------------------------------Resultados AuditaNET-------------------------------------*/");
                        SQL.AppendLine("Select * from #TEMPTTSAT");
                        SQL.AppendLine("");
                        SQL.AppendLine("DROP TABLE #TEMPTTSAT");
                        SQL.AppendLine("DROP TABLE #tmpRFC");
                    }

                }

                // Runs the whole batch in one call on NewConnexion. The final SELECT is its only
                // row-returning statement, because every other SELECT writes INTO a temp table.
                return SqlHelper.ExecuteDatatable(SQL.ToString(), NewConnexion, 9999999);
            }
            catch (Exception exc)
            {
                // The method name is prefixed to the message, and the original exception is not
                // attached.
                throw new Exception(string.Format("ComprobantesDAL.GetRelatedInvoicesCallBack: {0}", exc.Message));
            }
        }

        /// <summary>
        /// Returns the header script stored in the project resources; nothing is executed here.
        /// </summary>
        public string GetScriptsConcentratedHeader()
        {
            try
            {
                return Core.Properties.Resources.GetConcentradoArticulo69by69BHeader;
            }
            catch (Exception ex)
            {
                // A resource lookup failure is rethrown as a plain Exception carrying only the
                // message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the detail script from the resources without running it.
        /// </summary>
        public string GetScriptsConcentratedDetails()
        {
            try
            {
                return Core.Properties.Resources.GetConcentradoArticulo69by69BDetails;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the combined header-and-detail script from the resources, again without
        /// executing it.
        /// </summary>
        public string GetScriptsConcentratedHeaderAndDetails()
        {
            try
            {
                return Core.Properties.Resources.GetConcentradoHeaderAndDetails;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
