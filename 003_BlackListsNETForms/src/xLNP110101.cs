using System.Data;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;

namespace BlackListsNET.Forms
{
    // Skeleton: the members its callers use. The form itself is written in its own issue.
    public partial class xLNP110101 : Form
    {
        public ArticleType Article { get; set; }
        public ConcentratedReport Detalles { get; set; }
        public InvoicesModule Modulo { get; set; }
        public DeleteFile DeleteFile { get; set; }
        public SendMail SendMail { get; set; }
        public OriginType OriginType { get; set; }
        public TotalInvoices TotalFacturas { get; set; }
    }
}
