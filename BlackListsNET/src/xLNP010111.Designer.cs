namespace BlackListsNET.Forms
{
    partial class xLNP010111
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
            this.OptionsRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.GralRibbonPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.DownloadBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.BarButtonItemEnvio = new DevExpress.XtraBars.BarButtonItem();
            this.Excel2BarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            this.RecomendacionLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.ResultGridControl = new DevExpress.XtraGrid.GridControl();
            this.ResultGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.AtributoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.LorvavexGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.LOCALGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ResultadoGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).BeginInit();
            this.layoutControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ResultGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResultGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.DownloadBarButtonItem,
            this.BarButtonItemEnvio,
            this.Excel2BarButtonItem});
            this.RibbonControl.MaxItemId = 4;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.OptionsRibbonPage});
            this.RibbonControl.Size = new System.Drawing.Size(790, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.layoutControl2);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(790, 438);
            // 
            // OptionsRibbonPage
            // 
            this.OptionsRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.GralRibbonPageGroup});
            this.OptionsRibbonPage.Name = "OptionsRibbonPage";
            this.OptionsRibbonPage.Text = "Opciones";
            // 
            // GralRibbonPageGroup
            // 
            this.GralRibbonPageGroup.ItemLinks.Add(this.DownloadBarButtonItem);
            this.GralRibbonPageGroup.ItemLinks.Add(this.BarButtonItemEnvio);
            this.GralRibbonPageGroup.ItemLinks.Add(this.Excel2BarButtonItem);
            this.GralRibbonPageGroup.Name = "GralRibbonPageGroup";
            this.GralRibbonPageGroup.Text = "General";
            // 
            // DownloadBarButtonItem
            // 
            this.DownloadBarButtonItem.Caption = "Descargar";
            this.DownloadBarButtonItem.Id = 1;
            this.DownloadBarButtonItem.Name = "DownloadBarButtonItem";
            this.DownloadBarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.DownloadBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DownloadBarButtonItem_ItemClick);
            // 
            // BarButtonItemEnvio
            // 
            this.BarButtonItemEnvio.Caption = "Enviar Correo";
            this.BarButtonItemEnvio.Id = 2;
            this.BarButtonItemEnvio.Name = "BarButtonItemEnvio";
            this.BarButtonItemEnvio.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.BarButtonItemEnvio.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarButtonItemEnvio_ItemClick);
            // 
            // Excel2BarButtonItem
            // 
            this.Excel2BarButtonItem.Caption = "Exportar a Excel";
            this.Excel2BarButtonItem.Id = 3;
            this.Excel2BarButtonItem.ImageOptions.Image = global::BlackListsNET.Properties.Resources.Excel_32;
            this.Excel2BarButtonItem.Name = "Excel2BarButtonItem";
            this.Excel2BarButtonItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.Excel2BarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Excel2BarButtonItem_ItemClick);
            // 
            // layoutControl2
            // 
            this.layoutControl2.Controls.Add(this.RecomendacionLabelControl);
            this.layoutControl2.Controls.Add(this.ResultGridControl);
            this.layoutControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl2.Location = new System.Drawing.Point(0, 0);
            this.layoutControl2.Name = "layoutControl2";
            this.layoutControl2.Root = this.layoutControlGroup2;
            this.layoutControl2.Size = new System.Drawing.Size(790, 438);
            this.layoutControl2.TabIndex = 1;
            // 
            // RecomendacionLabelControl
            // 
            this.RecomendacionLabelControl.Appearance.Font = new System.Drawing.Font("Tahoma", 10F);
            this.RecomendacionLabelControl.Appearance.Options.UseFont = true;
            this.RecomendacionLabelControl.Name = "RecomendacionLabelControl";
            this.RecomendacionLabelControl.StyleController = this.layoutControl2;
            this.RecomendacionLabelControl.TabIndex = 25;
            this.RecomendacionLabelControl.Text = "Obteniendo información...";
            // 
            // ResultGridControl
            // 
            this.ResultGridControl.MainView = this.ResultGridView;
            this.ResultGridControl.MenuManager = this.RibbonControl;
            this.ResultGridControl.Name = "ResultGridControl";
            this.ResultGridControl.TabIndex = 24;
            this.ResultGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.ResultGridView});
            // 
            // ResultGridView
            // 
            this.ResultGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.AtributoGridColumn,
            this.LorvavexGridColumn,
            this.LOCALGridColumn,
            this.ResultadoGridColumn});
            this.ResultGridView.GridControl = this.ResultGridControl;
            this.ResultGridView.Name = "ResultGridView";
            this.ResultGridView.OptionsBehavior.Editable = false;
            this.ResultGridView.OptionsView.ShowGroupPanel = false;
            this.ResultGridView.OptionsView.ShowViewCaption = true;
            this.ResultGridView.ViewCaption = "Información actual";
            this.ResultGridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.ResultGridView_RowStyle);
            // 
            // AtributoGridColumn
            // 
            this.AtributoGridColumn.FieldName = "ATRIBUTO";
            this.AtributoGridColumn.Name = "AtributoGridColumn";
            this.AtributoGridColumn.Visible = true;
            this.AtributoGridColumn.VisibleIndex = 0;
            // 
            // LorvavexGridColumn
            // 
            this.LorvavexGridColumn.Caption = "LORVAVEX";
            this.LorvavexGridColumn.FieldName = "LORVAVEX";
            this.LorvavexGridColumn.Name = "LorvavexGridColumn";
            this.LorvavexGridColumn.Visible = true;
            this.LorvavexGridColumn.VisibleIndex = 1;
            // 
            // LOCALGridColumn
            // 
            this.LOCALGridColumn.Caption = "LOCAL";
            this.LOCALGridColumn.FieldName = "LOCAL";
            this.LOCALGridColumn.Name = "LOCALGridColumn";
            this.LOCALGridColumn.Visible = true;
            this.LOCALGridColumn.VisibleIndex = 2;
            // 
            // ResultadoGridColumn
            // 
            this.ResultadoGridColumn.Caption = "RESULTADO";
            this.ResultadoGridColumn.FieldName = "RESULTADO";
            this.ResultadoGridColumn.Name = "ResultadoGridColumn";
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2,
            this.layoutControlItem3});
            this.layoutControlGroup2.Name = "Root";
            this.layoutControlGroup2.Size = new System.Drawing.Size(790, 438);
            this.layoutControlGroup2.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.ResultGridControl;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 20);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(770, 398);
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.RecomendacionLabelControl;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(770, 20);
            this.layoutControlItem3.TextVisible = false;
            // 
            // xLNP010111
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 599);
            this.Name = "xLNP010111";
            this.Text = "Descarga de Listas DOF";
            this.Load += new System.EventHandler(this.xLNP010111_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl2)).EndInit();
            this.layoutControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ResultGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResultGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonPage OptionsRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup GralRibbonPageGroup;
        private DevExpress.XtraBars.BarButtonItem DownloadBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem BarButtonItemEnvio;
        private DevExpress.XtraBars.BarButtonItem Excel2BarButtonItem;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraEditors.LabelControl RecomendacionLabelControl;
        private DevExpress.XtraGrid.GridControl ResultGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView ResultGridView;
        private DevExpress.XtraGrid.Columns.GridColumn AtributoGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn LorvavexGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn LOCALGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ResultadoGridColumn;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
    }
}
