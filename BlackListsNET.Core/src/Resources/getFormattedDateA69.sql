    /* Body of dbo.getFormattedDateA69(@DateValue): the caller writes the header up to BEGIN.
       A date of the article 69 list as dd/mm/yyyy text; the text itself when it is not a date. */
    RETURN ISNULL(CONVERT(VARCHAR(50), TRY_CONVERT(DATETIME, LTRIM(RTRIM(@DateValue)), 103), 103), LEFT(@DateValue, 50));
END
