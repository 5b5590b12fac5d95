// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer): one field
// of a book row (name, value as text, declared type), as the DALs pass it to Functions.
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer
{
    public class CLS_FieldValues
    {
        public CLS_FieldValues(string FieldName, string Value, ModEnums.FieldType Type = ModEnums.FieldType.String)
        {
            this.FieldName = FieldName;
            this.Value = Value;
            this.Type = Type;
        }

        public string FieldName { get; }
        public string Value { get; }
        /// <summary>The type the caller declares; the value is converted to the column's own type when written.</summary>
        public ModEnums.FieldType Type { get; }
    }
}
