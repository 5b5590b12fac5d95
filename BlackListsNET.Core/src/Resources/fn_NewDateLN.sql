CREATE FUNCTION [dbo].[fn_NewDateLN] (@TEXTO NVARCHAR(MAX))
RETURNS DATETIME
AS
/* The date inside a text of the SAT lists: a dd/mm/yyyy date, or one written out in Spanish
   ("... de fecha 3 de octubre de 2014"). NULL when there is none. */
BEGIN
    DECLARE @T NVARCHAR(MAX) = LOWER(ISNULL(@TEXTO, ''));
    DECLARE @P INT = PATINDEX('%[0-3][0-9]/[01][0-9]/[12][0-9][0-9][0-9]%', @T);
    IF @P > 0 RETURN TRY_CONVERT(DATETIME, SUBSTRING(@T, @P, 10), 103);

    DECLARE @MES INT = 1, @NOMBRE NVARCHAR(20);
    WHILE @MES <= 12
    BEGIN
        SET @NOMBRE = CHOOSE(@MES, N'enero', N'febrero', N'marzo', N'abril', N'mayo', N'junio', N'julio',
            N'agosto', N'septiembre', N'octubre', N'noviembre', N'diciembre');
        SET @P = CHARINDEX(N' de ' + @NOMBRE + N' de ', @T);
        /* day: the one or two digits before " de <mes>"; year: the four after " de <mes> de " */
        IF @P > 1
            RETURN TRY_CONVERT(DATETIME, SUBSTRING(@T, @P + LEN(@NOMBRE) + 8, 4)
                + RIGHT('0' + CAST(@MES AS VARCHAR(2)), 2)
                + RIGHT('0' + LTRIM(RIGHT(SUBSTRING(@T, 1, @P - 1), 2)), 2), 112);
        SET @MES += 1;
    END
    RETURN NULL;
END
