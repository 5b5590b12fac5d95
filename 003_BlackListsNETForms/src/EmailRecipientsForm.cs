using System.Data;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;

namespace BlackListsNET.Forms
{
    // Skeleton: the members its callers use. The form itself is written in its own issue.
    public partial class EmailRecipientsForm : Form
    {
        public DevExpress.XtraEditors.TextEdit textEditEmailPara { get; } = new DevExpress.XtraEditors.TextEdit();
        public DevExpress.XtraEditors.TextEdit textEditEmailCC { get; } = new DevExpress.XtraEditors.TextEdit();
        public bool Cancelacion { get; private set; } = true;
    }
}
