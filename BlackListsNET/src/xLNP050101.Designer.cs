namespace BlackListsNET.Forms
{
    partial class xLNP050101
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
            this.panelControlDatos = new DevExpress.XtraEditors.PanelControl();
            this.labelControlUUID = new DevExpress.XtraEditors.LabelControl();
            this.textEditUUID = new DevExpress.XtraEditors.TextEdit();
            this.labelControlSerie = new DevExpress.XtraEditors.LabelControl();
            this.textEditSerie = new DevExpress.XtraEditors.TextEdit();
            this.labelControlFolio = new DevExpress.XtraEditors.LabelControl();
            this.textEditFolio = new DevExpress.XtraEditors.TextEdit();
            this.labelControlVersion = new DevExpress.XtraEditors.LabelControl();
            this.textEditVersion = new DevExpress.XtraEditors.TextEdit();
            this.labelControlTotal = new DevExpress.XtraEditors.LabelControl();
            this.textEditTotal = new DevExpress.XtraEditors.TextEdit();
            this.labelControlRFC = new DevExpress.XtraEditors.LabelControl();
            this.textEditRFC = new DevExpress.XtraEditors.TextEdit();
            this.labelControlRFCEmisor = new DevExpress.XtraEditors.LabelControl();
            this.textEditRFCEmisor = new DevExpress.XtraEditors.TextEdit();
            this.labelControlRFCReceptor = new DevExpress.XtraEditors.LabelControl();
            this.textEditRFCReceptor = new DevExpress.XtraEditors.TextEdit();
            this.labelControlTipoCambio = new DevExpress.XtraEditors.LabelControl();
            this.textEditTipoCambio = new DevExpress.XtraEditors.TextEdit();
            this.memoEditXML = new DevExpress.XtraEditors.MemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlDatos)).BeginInit();
            this.panelControlDatos.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControlDatos
            // 
            this.panelControlDatos.Controls.Add(this.labelControlUUID);
            this.panelControlDatos.Controls.Add(this.textEditUUID);
            this.panelControlDatos.Controls.Add(this.labelControlSerie);
            this.panelControlDatos.Controls.Add(this.textEditSerie);
            this.panelControlDatos.Controls.Add(this.labelControlFolio);
            this.panelControlDatos.Controls.Add(this.textEditFolio);
            this.panelControlDatos.Controls.Add(this.labelControlVersion);
            this.panelControlDatos.Controls.Add(this.textEditVersion);
            this.panelControlDatos.Controls.Add(this.labelControlTotal);
            this.panelControlDatos.Controls.Add(this.textEditTotal);
            this.panelControlDatos.Controls.Add(this.labelControlRFC);
            this.panelControlDatos.Controls.Add(this.textEditRFC);
            this.panelControlDatos.Controls.Add(this.labelControlRFCEmisor);
            this.panelControlDatos.Controls.Add(this.textEditRFCEmisor);
            this.panelControlDatos.Controls.Add(this.labelControlRFCReceptor);
            this.panelControlDatos.Controls.Add(this.textEditRFCReceptor);
            this.panelControlDatos.Controls.Add(this.labelControlTipoCambio);
            this.panelControlDatos.Controls.Add(this.textEditTipoCambio);
            this.panelControlDatos.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControlDatos.Location = new System.Drawing.Point(0, 0);
            this.panelControlDatos.Name = "panelControlDatos";
            this.panelControlDatos.Size = new System.Drawing.Size(784, 156);
            // 
            // labelControlUUID
            // 
            this.labelControlUUID.Location = new System.Drawing.Point(12, 15);
            this.labelControlUUID.Name = "labelControlUUID";
            this.labelControlUUID.Size = new System.Drawing.Size(95, 20);
            this.labelControlUUID.Text = "UUID:";
            // 
            // textEditUUID
            // 
            this.textEditUUID.Location = new System.Drawing.Point(112, 12);
            this.textEditUUID.Name = "textEditUUID";
            this.textEditUUID.Properties.ReadOnly = true;
            this.textEditUUID.Size = new System.Drawing.Size(300, 22);
            this.textEditUUID.TabIndex = 0;
            // 
            // labelControlSerie
            // 
            this.labelControlSerie.Location = new System.Drawing.Point(12, 43);
            this.labelControlSerie.Name = "labelControlSerie";
            this.labelControlSerie.Size = new System.Drawing.Size(95, 20);
            this.labelControlSerie.Text = "Serie:";
            // 
            // textEditSerie
            // 
            this.textEditSerie.Location = new System.Drawing.Point(112, 40);
            this.textEditSerie.Name = "textEditSerie";
            this.textEditSerie.Properties.ReadOnly = true;
            this.textEditSerie.Size = new System.Drawing.Size(300, 22);
            this.textEditSerie.TabIndex = 1;
            // 
            // labelControlFolio
            // 
            this.labelControlFolio.Location = new System.Drawing.Point(12, 71);
            this.labelControlFolio.Name = "labelControlFolio";
            this.labelControlFolio.Size = new System.Drawing.Size(95, 20);
            this.labelControlFolio.Text = "Folio:";
            // 
            // textEditFolio
            // 
            this.textEditFolio.Location = new System.Drawing.Point(112, 68);
            this.textEditFolio.Name = "textEditFolio";
            this.textEditFolio.Properties.ReadOnly = true;
            this.textEditFolio.Size = new System.Drawing.Size(300, 22);
            this.textEditFolio.TabIndex = 2;
            // 
            // labelControlVersion
            // 
            this.labelControlVersion.Location = new System.Drawing.Point(12, 99);
            this.labelControlVersion.Name = "labelControlVersion";
            this.labelControlVersion.Size = new System.Drawing.Size(95, 20);
            this.labelControlVersion.Text = "Versión CFDI:";
            // 
            // textEditVersion
            // 
            this.textEditVersion.Location = new System.Drawing.Point(112, 96);
            this.textEditVersion.Name = "textEditVersion";
            this.textEditVersion.Properties.ReadOnly = true;
            this.textEditVersion.Size = new System.Drawing.Size(300, 22);
            this.textEditVersion.TabIndex = 3;
            // 
            // labelControlTotal
            // 
            this.labelControlTotal.Location = new System.Drawing.Point(12, 127);
            this.labelControlTotal.Name = "labelControlTotal";
            this.labelControlTotal.Size = new System.Drawing.Size(95, 20);
            this.labelControlTotal.Text = "Total:";
            // 
            // textEditTotal
            // 
            this.textEditTotal.Location = new System.Drawing.Point(112, 124);
            this.textEditTotal.Name = "textEditTotal";
            this.textEditTotal.Properties.ReadOnly = true;
            this.textEditTotal.Size = new System.Drawing.Size(300, 22);
            this.textEditTotal.TabIndex = 4;
            // 
            // labelControlRFC
            // 
            this.labelControlRFC.Location = new System.Drawing.Point(430, 15);
            this.labelControlRFC.Name = "labelControlRFC";
            this.labelControlRFC.Size = new System.Drawing.Size(95, 20);
            this.labelControlRFC.Text = "RFC:";
            // 
            // textEditRFC
            // 
            this.textEditRFC.Location = new System.Drawing.Point(530, 12);
            this.textEditRFC.Name = "textEditRFC";
            this.textEditRFC.Properties.ReadOnly = true;
            this.textEditRFC.Size = new System.Drawing.Size(200, 22);
            this.textEditRFC.TabIndex = 5;
            // 
            // labelControlRFCEmisor
            // 
            this.labelControlRFCEmisor.Location = new System.Drawing.Point(430, 43);
            this.labelControlRFCEmisor.Name = "labelControlRFCEmisor";
            this.labelControlRFCEmisor.Size = new System.Drawing.Size(95, 20);
            this.labelControlRFCEmisor.Text = "RFC Emisor:";
            // 
            // textEditRFCEmisor
            // 
            this.textEditRFCEmisor.Location = new System.Drawing.Point(530, 40);
            this.textEditRFCEmisor.Name = "textEditRFCEmisor";
            this.textEditRFCEmisor.Properties.ReadOnly = true;
            this.textEditRFCEmisor.Size = new System.Drawing.Size(200, 22);
            this.textEditRFCEmisor.TabIndex = 6;
            // 
            // labelControlRFCReceptor
            // 
            this.labelControlRFCReceptor.Location = new System.Drawing.Point(430, 71);
            this.labelControlRFCReceptor.Name = "labelControlRFCReceptor";
            this.labelControlRFCReceptor.Size = new System.Drawing.Size(95, 20);
            this.labelControlRFCReceptor.Text = "RFC Receptor:";
            // 
            // textEditRFCReceptor
            // 
            this.textEditRFCReceptor.Location = new System.Drawing.Point(530, 68);
            this.textEditRFCReceptor.Name = "textEditRFCReceptor";
            this.textEditRFCReceptor.Properties.ReadOnly = true;
            this.textEditRFCReceptor.Size = new System.Drawing.Size(200, 22);
            this.textEditRFCReceptor.TabIndex = 7;
            // 
            // labelControlTipoCambio
            // 
            this.labelControlTipoCambio.Location = new System.Drawing.Point(430, 99);
            this.labelControlTipoCambio.Name = "labelControlTipoCambio";
            this.labelControlTipoCambio.Size = new System.Drawing.Size(95, 20);
            this.labelControlTipoCambio.Text = "Tipo de cambio:";
            // 
            // textEditTipoCambio
            // 
            this.textEditTipoCambio.Location = new System.Drawing.Point(530, 96);
            this.textEditTipoCambio.Name = "textEditTipoCambio";
            this.textEditTipoCambio.Properties.ReadOnly = true;
            this.textEditTipoCambio.Size = new System.Drawing.Size(200, 22);
            this.textEditTipoCambio.TabIndex = 8;
            // 
            // memoEditXML
            // 
            this.memoEditXML.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memoEditXML.Font = new System.Drawing.Font("Courier New", 9F);
            this.memoEditXML.Location = new System.Drawing.Point(0, 156);
            this.memoEditXML.Name = "memoEditXML";
            this.memoEditXML.Properties.ReadOnly = true;
            this.memoEditXML.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.memoEditXML.Size = new System.Drawing.Size(784, 405);
            this.memoEditXML.TabIndex = 9;
            this.memoEditXML.Properties.WordWrap = false;
            // 
            // xLNP050101
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.memoEditXML);
            this.Controls.Add(this.panelControlDatos);
            this.Name = "xLNP050101";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ver XML";
            this.Load += new System.EventHandler(this.xLNP050101_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlDatos)).EndInit();
            this.panelControlDatos.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControlDatos;
        private DevExpress.XtraEditors.LabelControl labelControlUUID;
        private DevExpress.XtraEditors.TextEdit textEditUUID;
        private DevExpress.XtraEditors.LabelControl labelControlSerie;
        private DevExpress.XtraEditors.TextEdit textEditSerie;
        private DevExpress.XtraEditors.LabelControl labelControlFolio;
        private DevExpress.XtraEditors.TextEdit textEditFolio;
        private DevExpress.XtraEditors.LabelControl labelControlVersion;
        private DevExpress.XtraEditors.TextEdit textEditVersion;
        private DevExpress.XtraEditors.LabelControl labelControlTotal;
        private DevExpress.XtraEditors.TextEdit textEditTotal;
        private DevExpress.XtraEditors.LabelControl labelControlRFC;
        private DevExpress.XtraEditors.TextEdit textEditRFC;
        private DevExpress.XtraEditors.LabelControl labelControlRFCEmisor;
        private DevExpress.XtraEditors.TextEdit textEditRFCEmisor;
        private DevExpress.XtraEditors.LabelControl labelControlRFCReceptor;
        private DevExpress.XtraEditors.TextEdit textEditRFCReceptor;
        private DevExpress.XtraEditors.LabelControl labelControlTipoCambio;
        private DevExpress.XtraEditors.TextEdit textEditTipoCambio;
        private DevExpress.XtraEditors.MemoEdit memoEditXML;
    }
}
