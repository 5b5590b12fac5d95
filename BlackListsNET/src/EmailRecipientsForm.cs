using System;
using DevExpress.XtraBars;

namespace BlackListsNET.Forms
{
    /// <summary>
    /// Asks for the recipients of a mail. The caller reads textEditEmailPara and textEditEmailCC
    /// after the dialog closes; Cancelacion stays true unless the user accepts. Several addresses
    /// are separated by ";", as the mail senders split them.
    /// </summary>
    public partial class EmailRecipientsForm : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        public bool Cancelacion { get; private set; } = true;

        public EmailRecipientsForm()
        {
            InitializeComponent();
        }

        private void EmailRecipientsForm_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = this.Name;
        }

        private void barButtonItemAceptar_ItemClick(object sender, ItemClickEventArgs e)
        {
            Cancelacion = false;
            this.Close();
        }

        private void barButtonItemCancelar_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Close();
        }
    }
}
