// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer): the
// fields of a book template.
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer
{
    public class CLS_Template_Field_Collection : List<CLS_Template_Fields>
    {
    }
}
