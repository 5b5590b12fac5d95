// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer): the field
// types the DALs declare for CLS_FieldValues. Several names are spellings of the same kind.
namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    public class ModEnums
    {
        public enum FieldType
        {
            String, Text, Texto, Varchar, ftSCRIPT,
            Integer, Number, Numeric, NumericType, NumberDec,
            Date, DateTime, DateType, Fecha,
            ftBOOLEAN
        }
    }
}
