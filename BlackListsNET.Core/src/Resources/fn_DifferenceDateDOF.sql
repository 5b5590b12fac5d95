CREATE FUNCTION [dbo].[fn_DifferenceDateDOF] (@FECHADEPUBLICACION NVARCHAR(200), @TIPO NVARCHAR(100))
RETURNS INT
AS
/* Business days (Monday to Friday) left of the term that starts with a DOF 69-B publication
   (dd/mm/yyyy): 15 for a presumption (PRESUNTO), 30 for a definitive listing (DEFINITIVO).
   Negative once the term has passed; NULL for other types or a date that can't be read. */
BEGIN
    DECLARE @PLAZO INT = CASE WHEN @TIPO LIKE '%PRESUNTO%' THEN 15 WHEN @TIPO LIKE '%DEFINITIVO%' THEN 30 END;
    DECLARE @DESDE DATE = TRY_CONVERT(DATE, LTRIM(RTRIM(@FECHADEPUBLICACION)), 103);
    IF @PLAZO IS NULL OR @DESDE IS NULL RETURN NULL;

    /* Days are numbered from Monday 1900-01-01, so day n is a weekday when n % 7 < 5;
       weekdays up to day n = (n / 7) * 5 + the weekdays of its last, partial week. */
    DECLARE @A INT = DATEDIFF(DAY, '19000101', @DESDE);
    DECLARE @B INT = DATEDIFF(DAY, '19000101', CAST(GETDATE() AS DATE));
    RETURN @PLAZO - (((@B / 7) * 5 + CASE WHEN @B % 7 < 5 THEN @B % 7 + 1 ELSE 5 END)
                   - ((@A / 7) * 5 + CASE WHEN @A % 7 < 5 THEN @A % 7 + 1 ELSE 5 END));
END
