namespace BlackListsNET.Forms
{
    partial class xLNP070110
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
            this.barButtonItemConsultar = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExportar = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageHistorial = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupHerramientas = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.panelControlRFCs = new DevExpress.XtraEditors.PanelControl();
            this.labelControlRFCs = new DevExpress.XtraEditors.LabelControl();
            this.memoEditRFCs = new DevExpress.XtraEditors.MemoEdit();
            this.labelControlArticulo = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditArticulo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage69 = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPage69B = new DevExpress.XtraTab.XtraTabPage();
            this.gridControl69 = new DevExpress.XtraGrid.GridControl();
            this.gridView69 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridControl69B = new DevExpress.XtraGrid.GridControl();
            this.gridView69B = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl69)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView69)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl69B)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView69B)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemConsultar,
            this.barButtonItemExportar});
            this.RibbonControl.MaxItemId = 3;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageHistorial});
            this.RibbonControl.Size = new System.Drawing.Size(900, 130);
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.xtraTabControl);
            this.ClientPanel.Controls.Add(this.panelControlRFCs);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(900, 448);
            // 
            // barButtonItemConsultar
            // 
            this.barButtonItemConsultar.Caption = "Consultar";
            this.barButtonItemConsultar.Id = 1;
            this.barButtonItemConsultar.Name = "barButtonItemConsultar";
            this.barButtonItemConsultar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemConsultar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemConsultar_ItemClick);
            // 
            // barButtonItemExportar
            // 
            this.barButtonItemExportar.Caption = "Exportar a Excel";
            this.barButtonItemExportar.Id = 2;
            this.barButtonItemExportar.Name = "barButtonItemExportar";
            this.barButtonItemExportar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemExportar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExportar_ItemClick);
            // 
            // ribbonPageHistorial
            // 
            this.ribbonPageHistorial.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupHerramientas});
            this.ribbonPageHistorial.Name = "ribbonPageHistorial";
            this.ribbonPageHistorial.Text = "Historial";
            // 
            // ribbonPageGroupHerramientas
            // 
            this.ribbonPageGroupHerramientas.ItemLinks.Add(this.barButtonItemConsultar);
            this.ribbonPageGroupHerramientas.ItemLinks.Add(this.barButtonItemExportar);
            this.ribbonPageGroupHerramientas.Name = "ribbonPageGroupHerramientas";
            this.ribbonPageGroupHerramientas.Text = "Herramientas";
            // 
            // panelControlRFCs
            // 
            this.panelControlRFCs.Controls.Add(this.labelControlRFCs);
            this.panelControlRFCs.Controls.Add(this.memoEditRFCs);
            this.panelControlRFCs.Controls.Add(this.labelControlArticulo);
            this.panelControlRFCs.Controls.Add(this.comboBoxEditArticulo);
            this.panelControlRFCs.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelControlRFCs.Name = "panelControlRFCs";
            this.panelControlRFCs.Size = new System.Drawing.Size(220, 448);
            // 
            // labelControlRFCs
            // 
            this.labelControlRFCs.Location = new System.Drawing.Point(10, 10);
            this.labelControlRFCs.Name = "labelControlRFCs";
            this.labelControlRFCs.Size = new System.Drawing.Size(200, 18);
            this.labelControlRFCs.Text = "RFCs (uno por renglón):";
            // 
            // memoEditRFCs
            // 
            this.memoEditRFCs.Location = new System.Drawing.Point(10, 32);
            this.memoEditRFCs.Name = "memoEditRFCs";
            this.memoEditRFCs.Size = new System.Drawing.Size(198, 300);
            this.memoEditRFCs.TabIndex = 0;
            // 
            // labelControlArticulo
            // 
            this.labelControlArticulo.Location = new System.Drawing.Point(10, 344);
            this.labelControlArticulo.Name = "labelControlArticulo";
            this.labelControlArticulo.Size = new System.Drawing.Size(200, 18);
            this.labelControlArticulo.Text = "Artículo:";
            // 
            // comboBoxEditArticulo
            // 
            this.comboBoxEditArticulo.Location = new System.Drawing.Point(10, 366);
            this.comboBoxEditArticulo.Name = "comboBoxEditArticulo";
            this.comboBoxEditArticulo.Properties.Items.AddRange(new object[] {
            "Ambos",
            "Artículo 69",
            "Artículo 69-B"});
            this.comboBoxEditArticulo.Size = new System.Drawing.Size(198, 22);
            this.comboBoxEditArticulo.TabIndex = 1;
            // 
            // xtraTabControl
            // 
            this.xtraTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl.Name = "xtraTabControl";
            this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage69,
            this.xtraTabPage69B});
            // 
            // xtraTabPage69
            // 
            this.xtraTabPage69.Controls.Add(this.gridControl69);
            this.xtraTabPage69.Name = "xtraTabPage69";
            this.xtraTabPage69.Text = "Artículo 69";
            // 
            // xtraTabPage69B
            // 
            this.xtraTabPage69B.Controls.Add(this.gridControl69B);
            this.xtraTabPage69B.Name = "xtraTabPage69B";
            this.xtraTabPage69B.Text = "Artículo 69-B";
            // 
            // gridControl69
            // 
            this.gridControl69.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl69.MainView = this.gridView69;
            this.gridControl69.MenuManager = this.RibbonControl;
            this.gridControl69.Name = "gridControl69";
            this.gridControl69.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView69});
            // 
            // gridView69
            // 
            this.gridView69.GridControl = this.gridControl69;
            this.gridView69.Name = "gridView69";
            this.gridView69.OptionsBehavior.Editable = false;
            this.gridView69.OptionsView.ColumnAutoWidth = false;
            // 
            // gridControl69B
            // 
            this.gridControl69B.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl69B.MainView = this.gridView69B;
            this.gridControl69B.MenuManager = this.RibbonControl;
            this.gridControl69B.Name = "gridControl69B";
            this.gridControl69B.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView69B});
            // 
            // gridView69B
            // 
            this.gridView69B.GridControl = this.gridControl69B;
            this.gridView69B.Name = "gridView69B";
            this.gridView69B.OptionsBehavior.Editable = false;
            this.gridView69B.OptionsView.ColumnAutoWidth = false;
            // 
            // xLNP070110
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Name = "xLNP070110";
            this.Text = "Historial RFCs";
            this.Load += new System.EventHandler(this.xLNP070110_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl69)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView69)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl69B)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView69B)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraBars.BarButtonItem barButtonItemConsultar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportar;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageHistorial;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupHerramientas;
        private DevExpress.XtraEditors.PanelControl panelControlRFCs;
        private DevExpress.XtraEditors.LabelControl labelControlRFCs;
        private DevExpress.XtraEditors.MemoEdit memoEditRFCs;
        private DevExpress.XtraEditors.LabelControl labelControlArticulo;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditArticulo;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage69;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage69B;
        private DevExpress.XtraGrid.GridControl gridControl69;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView69;
        private DevExpress.XtraGrid.GridControl gridControl69B;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView69B;
    }
}
