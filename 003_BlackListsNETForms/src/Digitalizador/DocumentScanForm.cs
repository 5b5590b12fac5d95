using System.Data;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;

namespace BlackListsNET.Forms.Digitalizador
{
    // Skeleton: the members its callers use. The form itself is written in its own issue.
    public partial class DocumentScanForm : Form
    {
        public string RFC { get; set; }
        public OriginType Origen { get; set; }
        public ArticleType Articulo { get; set; }
    }
}
