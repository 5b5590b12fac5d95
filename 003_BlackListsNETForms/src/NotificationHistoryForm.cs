using System.Data;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;

namespace BlackListsNET.Forms
{
    // Skeleton: the members its callers use. The form itself is written in its own issue.
    public partial class NotificationHistoryForm : Form
    {
        public DevExpress.XtraGrid.Views.Grid.GridView gridViewOficial { get; } = new DevExpress.XtraGrid.Views.Grid.GridView();
    }
}
