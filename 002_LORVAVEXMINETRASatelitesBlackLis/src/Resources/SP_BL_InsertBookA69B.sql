CREATE PROCEDURE [dbo].[SP_BL_InsertBookA69B]
    @USUARIO NVARCHAR(50),
    @ORIGEN INT
AS
/* Records in the article 69-B book the RFCs of #RFCS found in the downloaded list.
   @ORIGEN: 0 = clients and suppliers, 1 = suppliers, 2 = clients.
   The caller's session holds #RFCS (RFC) and the downloaded list; the caller puts the table
   names (book, clients, suppliers, downloaded list) in place of the @ markers before installing it.
   Returns one row per origin: TOTAL RFCs checked, ENCONTRADOS in the list, ORIGEN. */
BEGIN
    SET NOCOUNT ON;
    SET XACT_ABORT ON;

    DECLARE @FECHAVERIFICACION DATETIME = GETDATE();
    DECLARE @CVE_BLOQ INT = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ = 'RFCARTICULO69B' AND ESTATUS = 'A');
    DECLARE @FOLIO NUMERIC(9, 0), @NUEVOS INT;

    /* RFCs to check, with the catalog they belong to */
    CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50));
    IF @ORIGEN <> 1
        INSERT INTO #RFCTMP SELECT R.RFC, 'CLIENTES' FROM #RFCS R
        INNER JOIN @CLIENT C ON C.RFC = R.RFC COLLATE DATABASE_DEFAULT AND C.NUM_DOC > 0;
    IF @ORIGEN <> 2
        INSERT INTO #RFCTMP SELECT R.RFC, 'PROVEEDORES' FROM #RFCS R
        INNER JOIN @PROVEEDOR P ON P.RFC = R.RFC COLLATE DATABASE_DEFAULT AND P.NUM_DOC > 0;
    INSERT INTO #RFCTMP SELECT DISTINCT R.RFC, '' FROM #RFCS R
    WHERE NOT EXISTS (SELECT 1 FROM #RFCTMP T WHERE T.RFC = R.RFC);
    DELETE FROM #RFCTMP WHERE RFC IN ('XAXX010101000', 'XEXX010101000');

    /* Matches in the list, under the book's column names; CLAVE identifies an entry of the book */
    SELECT DISTINCT R.RFC, R.ORIGEN, ISNULL(LN.Nombre, '') AS RazonSocial, LN.Tipo,
        LN.Infosatpresunto AS InfoSATPresunto, LN.fhasatpresunto AS FechaSATPresunto,
        LN.Infodofpresunto AS InfoDOFPresunto, LN.fhadofpresunto AS FechaDOFPresunto,
        LN.Infodesvirtuaron AS InfoDesvirtuaron, LN.fhasatdesvirtuaron AS FechaSATDesvirtuaron,
        LN.InfodesvirtuaronDOF, LN.fhadofdesvirtuaron AS FechaDOFDesvirtuaron,
        LN.Infodefinitivo AS InfoDefinitivo, LN.fhasatdefinitivos AS FechaSATDefinitivo,
        LN.InfodefinitivoDOF, LN.fhadofdefinitivos AS FechaDOFDefinitivo,
        LN.Infosentenciafavorable, LN.fhasatsentenciafavorable AS FechaSATsentenciafavorable,
        LN.Infosentenciafavorable2, LN.fhadofsentenciafavorable AS FechaDOFsentenciafavorable,
        LN.FHA_CAMBIO_SAT AS FechaListaSAT, LN.FHA_CAMBIO_DOC AS FechaActualizacionLista, LN.FechaSATPresuntoCorregida,
        CONCAT(R.RFC, '|', R.ORIGEN, '|', LN.Tipo, '|', LN.Infosatpresunto, '|', LN.fhasatpresunto, '|', LN.Infodofpresunto, '|',
            LN.fhadofpresunto, '|', LN.Infodesvirtuaron, '|', LN.fhasatdesvirtuaron, '|', LN.InfodesvirtuaronDOF, '|',
            LN.fhadofdesvirtuaron, '|', LN.Infodefinitivo, '|', LN.fhasatdefinitivos, '|', LN.InfodefinitivoDOF, '|',
            LN.fhadofdefinitivos, '|', LN.Infosentenciafavorable, '|', LN.fhasatsentenciafavorable, '|',
            LN.Infosentenciafavorable2, '|', LN.fhadofsentenciafavorable) AS CLAVE,
        CAST('' AS NVARCHAR(500)) AS EstatusInvestigacion, CAST('' AS NVARCHAR(50)) AS UsuarioCambioEstatus,
        CAST('' AS NVARCHAR(500)) AS EstatusInvestigacionGeneral, CAST('' AS NVARCHAR(50)) AS UsuarioCambioEstatusGeneral
    INTO #RESULT
    FROM #RFCTMP R
    INNER JOIN @WS_A LN ON LN.RFC = R.RFC
    WHERE ISNULL(LN.Descargado, 0) = 1 AND ISNULL(LN.Eliminado, 0) = 0;

    BEGIN TRANSACTION;

    /* A new entry keeps the investigation status already given to its RFC */
    UPDATE R SET R.EstatusInvestigacion = ISNULL(A.EstatusInvestigacion, ''), R.UsuarioCambioEstatus = ISNULL(A.UsuarioCambioEstatus, ''),
        R.EstatusInvestigacionGeneral = ISNULL(A.EstatusInvestigacionGeneral, ''), R.UsuarioCambioEstatusGeneral = ISNULL(A.UsuarioCambioEstatusGeneral, '')
    FROM #RESULT R
    INNER JOIN @RFCARTICULO69 A ON A.RFC = R.RFC COLLATE DATABASE_DEFAULT AND A.NUM_DOC > 0;

    /* Entries of the checked RFCs that are no longer in the list are hidden (negative NUM_DOC) */
    UPDATE A SET A.NUM_DOC = A.NUM_DOC * -1
    FROM @RFCARTICULO69 A
    WHERE A.NUM_DOC > 0
        AND EXISTS (SELECT 1 FROM #RFCTMP T WHERE T.RFC COLLATE DATABASE_DEFAULT = A.RFC)
        AND NOT EXISTS (SELECT 1 FROM #RESULT R WHERE R.CLAVE COLLATE DATABASE_DEFAULT
            = CONCAT(A.RFC, '|', A.Origen, '|', A.Tipo, '|', A.InfoSATPresunto, '|', A.FechaSATPresunto, '|', A.InfoDOFPresunto, '|',
                A.FechaDOFPresunto, '|', A.InfoDesvirtuaron, '|', A.FechaSATDesvirtuaron, '|', A.InfodesvirtuaronDOF, '|',
                A.FechaDOFDesvirtuaron, '|', A.InfoDefinitivo, '|', A.FechaSATDefinitivo, '|', A.InfodefinitivoDOF, '|',
                A.FechaDOFDefinitivo, '|', A.Infosentenciafavorable, '|', A.FechaSATsentenciafavorable, '|',
                A.Infosentenciafavorable2, '|', A.FechaDOFsentenciafavorable));

    /* New entries, numbered from the book's current folio */
    SET @FOLIO = ISNULL((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ = @CVE_BLOQ AND ESTATUS = 'A'), 1);
    INSERT INTO @RFCARTICULO69 (CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, RFC, RazonSocial, Tipo, InfoSATPresunto, FechaSATPresunto,
        InfoDOFPresunto, FechaDOFPresunto, InfoDesvirtuaron, FechaSATDesvirtuaron, InfodesvirtuaronDOF, FechaDOFDesvirtuaron,
        InfoDefinitivo, FechaSATDefinitivo, InfodefinitivoDOF, FechaDOFDefinitivo, FechaListaSAT, FechaActualizacionLista,
        FechaValidacionRFC, EstatusInvestigacion, Origen, FechaSATsentenciafavorable, Infosentenciafavorable,
        FechaDOFsentenciafavorable, Infosentenciafavorable2, Warning, ValorOriginal, FechaSATPresuntoCorregida,
        UsuarioCambioEstatus, EstatusInvestigacionGeneral, UsuarioCambioEstatusGeneral)
    SELECT @CVE_BLOQ, @FOLIO - 1 + ROW_NUMBER() OVER (ORDER BY R.ORIGEN, R.RFC), @FECHAVERIFICACION, @USUARIO, R.RFC,
        REPLACE(R.RazonSocial, CHAR(34), ''), R.Tipo, R.InfoSATPresunto, R.FechaSATPresunto,
        R.InfoDOFPresunto, R.FechaDOFPresunto, R.InfoDesvirtuaron, R.FechaSATDesvirtuaron, R.InfodesvirtuaronDOF, R.FechaDOFDesvirtuaron,
        R.InfoDefinitivo, R.FechaSATDefinitivo, R.InfodefinitivoDOF, R.FechaDOFDefinitivo, R.FechaListaSAT, R.FechaActualizacionLista,
        @FECHAVERIFICACION, R.EstatusInvestigacion, R.ORIGEN, R.FechaSATsentenciafavorable, R.Infosentenciafavorable,
        R.FechaDOFsentenciafavorable, R.Infosentenciafavorable2, 0, '', R.FechaSATPresuntoCorregida,
        R.UsuarioCambioEstatus, R.EstatusInvestigacionGeneral, R.UsuarioCambioEstatusGeneral
    FROM #RESULT R
    WHERE NOT EXISTS (SELECT 1 FROM @RFCARTICULO69 A WHERE A.NUM_DOC > 0 AND R.CLAVE COLLATE DATABASE_DEFAULT
        = CONCAT(A.RFC, '|', A.Origen, '|', A.Tipo, '|', A.InfoSATPresunto, '|', A.FechaSATPresunto, '|', A.InfoDOFPresunto, '|',
            A.FechaDOFPresunto, '|', A.InfoDesvirtuaron, '|', A.FechaSATDesvirtuaron, '|', A.InfodesvirtuaronDOF, '|',
            A.FechaDOFDesvirtuaron, '|', A.InfoDefinitivo, '|', A.FechaSATDefinitivo, '|', A.InfodefinitivoDOF, '|',
            A.FechaDOFDefinitivo, '|', A.Infosentenciafavorable, '|', A.FechaSATsentenciafavorable, '|',
            A.Infosentenciafavorable2, '|', A.FechaDOFsentenciafavorable));
    SET @NUEVOS = @@ROWCOUNT;
    UPDATE DBCONF_BLOQ SET FOL_ACT = @FOLIO + @NUEVOS WHERE CVE_BLOQ = @CVE_BLOQ;

    /* The list dates of every live entry follow the last download */
    UPDATE A SET A.FechaListaSAT = LN.FHA_CAMBIO_SAT, A.FechaActualizacionLista = LN.FHA_CAMBIO_DOC
    FROM @RFCARTICULO69 A
    INNER JOIN @WS_A LN ON LN.RFC COLLATE DATABASE_DEFAULT = A.RFC AND LN.Tipo COLLATE DATABASE_DEFAULT = A.Tipo
    WHERE A.NUM_DOC > 0;

    COMMIT TRANSACTION;

    SELECT (SELECT COUNT(*) FROM #RFCTMP) AS TOTAL, COUNT(DISTINCT RFC) AS ENCONTRADOS, ORIGEN
    FROM #RESULT GROUP BY ORIGEN;
END
