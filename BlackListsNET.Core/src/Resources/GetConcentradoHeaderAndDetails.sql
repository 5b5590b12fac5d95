/* Report GetConcentradoHeaderAndDetails: the concentrated report of the session in one table,
   each header row followed by its invoices of one module.
   The caller's session holds #ConcentradoENC (rows of GetConcentradoArticulo69by69BHeader) and
   #ConcentradoDET (rows of GetConcentradoArticulo69by69BDetails), both already of one article.
   @CURRENTARTICLE: 0 = article 69, 1 = article 69-B.
   @MODULE: Guardata ('Guardata' or '0') or AuditaNET ('AuditaNET' or '1'). */
DECLARE @MODULO NVARCHAR(20) = CASE WHEN CAST(@MODULE AS NVARCHAR(20)) IN ('1', 'AuditaNET') THEN 'AUDITANET' ELSE 'GUARDATA' END;

SELECT E.EMPRESA, E.DIVISION, E.[DIVISION ORIGEN], E.RFC, E.ORIGEN, E.RFC_LN, E.[RAZON SOCIAL], E.TIPO,
    E.[ESTATUS INVESTIGACION], E.SAT, E.DOF, E.NOTIFICACIONES, D.MODULO, D.UUID, D.SERIE, D.FOLIO, D.FECHAFACTURACION,
    D.TIPOCOMPROBANTE, D.RFCEMISOR, D.RAZONSOCIALEMISOR, D.RFCRECEPTOR, D.RAZONSOCIALRECEPTOR, D.MONEDA, D.TIPOCAMBIO,
    D.SUBTOTAL, D.IVA, D.TOTAL, D.CANCELADO
FROM #ConcentradoENC E
LEFT JOIN #ConcentradoDET D ON D.RFC = E.RFC AND D.ORIGEN = E.ORIGEN AND D.RFC_LN = E.RFC_LN AND D.MODULO = @MODULO
ORDER BY E.DIVISION, E.EMPRESA, E.ORIGEN, E.RFC_LN, D.FECHAFACTURACION;
