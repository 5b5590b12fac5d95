namespace BlackListsNET.Forms
{
    partial class EmailRecipientsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ribbonPageOpciones = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupCorreo = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemAceptar = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCancelar = new DevExpress.XtraBars.BarButtonItem();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.labelControlPara = new DevExpress.XtraEditors.LabelControl();
            this.textEditEmailPara = new DevExpress.XtraEditors.TextEdit();
            this.labelControlCC = new DevExpress.XtraEditors.LabelControl();
            this.textEditEmailCC = new DevExpress.XtraEditors.TextEdit();
            this.labelControlNota = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemLabelPara = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemPara = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemLabelCC = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemCC = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemNota = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemAceptar,
            this.barButtonItemCancelar});
            this.RibbonControl.MaxItemId = 3;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageOpciones});
            this.RibbonControl.Size = new System.Drawing.Size(480, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.layoutControl1);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(480, 110);
            // 
            // ribbonPageOpciones
            // 
            this.ribbonPageOpciones.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupCorreo});
            this.ribbonPageOpciones.Name = "ribbonPageOpciones";
            this.ribbonPageOpciones.Text = "Opciones";
            // 
            // ribbonPageGroupCorreo
            // 
            this.ribbonPageGroupCorreo.ItemLinks.Add(this.barButtonItemAceptar);
            this.ribbonPageGroupCorreo.ItemLinks.Add(this.barButtonItemCancelar);
            this.ribbonPageGroupCorreo.Name = "ribbonPageGroupCorreo";
            this.ribbonPageGroupCorreo.Text = "Destinatarios";
            // 
            // barButtonItemAceptar
            // 
            this.barButtonItemAceptar.Caption = "Aceptar";
            this.barButtonItemAceptar.Id = 1;
            this.barButtonItemAceptar.Name = "barButtonItemAceptar";
            this.barButtonItemAceptar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemAceptar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAceptar_ItemClick);
            // 
            // barButtonItemCancelar
            // 
            this.barButtonItemCancelar.Caption = "Cancelar";
            this.barButtonItemCancelar.Id = 2;
            this.barButtonItemCancelar.Name = "barButtonItemCancelar";
            this.barButtonItemCancelar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemCancelar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCancelar_ItemClick);
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.labelControlPara);
            this.layoutControl1.Controls.Add(this.textEditEmailPara);
            this.layoutControl1.Controls.Add(this.labelControlCC);
            this.layoutControl1.Controls.Add(this.textEditEmailCC);
            this.layoutControl1.Controls.Add(this.labelControlNota);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(480, 110);
            this.layoutControl1.TabIndex = 0;
            // 
            // labelControlPara
            // 
            this.labelControlPara.Name = "labelControlPara";
            this.labelControlPara.StyleController = this.layoutControl1;
            this.labelControlPara.Text = "Para:";
            // 
            // textEditEmailPara
            // 
            this.textEditEmailPara.Name = "textEditEmailPara";
            this.textEditEmailPara.TabIndex = 1;
            // 
            // labelControlCC
            // 
            this.labelControlCC.Name = "labelControlCC";
            this.labelControlCC.StyleController = this.layoutControl1;
            this.labelControlCC.Text = "CC:";
            // 
            // textEditEmailCC
            // 
            this.textEditEmailCC.Name = "textEditEmailCC";
            this.textEditEmailCC.TabIndex = 2;
            // 
            // labelControlNota
            // 
            this.labelControlNota.Name = "labelControlNota";
            this.labelControlNota.StyleController = this.layoutControl1;
            this.labelControlNota.Text = "Separe varias direcciones con punto y coma (;).";
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemLabelPara,
            this.layoutControlItemPara,
            this.layoutControlItemLabelCC,
            this.layoutControlItemCC,
            this.layoutControlItemNota});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(480, 110);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItemLabelPara
            // 
            this.layoutControlItemLabelPara.Control = this.labelControlPara;
            this.layoutControlItemLabelPara.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemLabelPara.Name = "layoutControlItemLabelPara";
            this.layoutControlItemLabelPara.Size = new System.Drawing.Size(60, 28);
            this.layoutControlItemLabelPara.TextVisible = false;
            // 
            // layoutControlItemPara
            // 
            this.layoutControlItemPara.Control = this.textEditEmailPara;
            this.layoutControlItemPara.Location = new System.Drawing.Point(60, 0);
            this.layoutControlItemPara.Name = "layoutControlItemPara";
            this.layoutControlItemPara.Size = new System.Drawing.Size(400, 28);
            this.layoutControlItemPara.TextVisible = false;
            // 
            // layoutControlItemLabelCC
            // 
            this.layoutControlItemLabelCC.Control = this.labelControlCC;
            this.layoutControlItemLabelCC.Location = new System.Drawing.Point(0, 28);
            this.layoutControlItemLabelCC.Name = "layoutControlItemLabelCC";
            this.layoutControlItemLabelCC.Size = new System.Drawing.Size(60, 28);
            this.layoutControlItemLabelCC.TextVisible = false;
            // 
            // layoutControlItemCC
            // 
            this.layoutControlItemCC.Control = this.textEditEmailCC;
            this.layoutControlItemCC.Location = new System.Drawing.Point(60, 28);
            this.layoutControlItemCC.Name = "layoutControlItemCC";
            this.layoutControlItemCC.Size = new System.Drawing.Size(400, 28);
            this.layoutControlItemCC.TextVisible = false;
            // 
            // layoutControlItemNota
            // 
            this.layoutControlItemNota.Control = this.labelControlNota;
            this.layoutControlItemNota.Location = new System.Drawing.Point(0, 56);
            this.layoutControlItemNota.Name = "layoutControlItemNota";
            this.layoutControlItemNota.Size = new System.Drawing.Size(460, 34);
            this.layoutControlItemNota.TextVisible = false;
            // 
            // EmailRecipientsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 262);
            this.Name = "EmailRecipientsForm";
            this.Text = "Destinatarios del Correo";
            this.Load += new System.EventHandler(this.EmailRecipientsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageOpciones;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupCorreo;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAceptar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCancelar;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.LabelControl labelControlPara;
        public DevExpress.XtraEditors.TextEdit textEditEmailPara;
        private DevExpress.XtraEditors.LabelControl labelControlCC;
        public DevExpress.XtraEditors.TextEdit textEditEmailCC;
        private DevExpress.XtraEditors.LabelControl labelControlNota;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLabelPara;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemPara;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLabelCC;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemCC;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemNota;
    }
}
