namespace BlackListsNET.Forms
{
    partial class DofHistoryForm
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
            this.barButtonItemActualizar = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDescargar = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemVer = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageOficios = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupOficios = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.gridControlOficial = new DevExpress.XtraGrid.GridControl();
            this.gridViewOficial = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlOficial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOficial)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemActualizar,
            this.barButtonItemDescargar,
            this.barButtonItemVer});
            this.RibbonControl.MaxItemId = 4;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageOficios});
            this.RibbonControl.Size = new System.Drawing.Size(800, 130);
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.gridControlOficial);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(800, 420);
            // 
            // barButtonItemActualizar
            // 
            this.barButtonItemActualizar.Caption = "Actualizar";
            this.barButtonItemActualizar.Id = 1;
            this.barButtonItemActualizar.Name = "barButtonItemActualizar";
            this.barButtonItemActualizar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemActualizar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemActualizar_ItemClick);
            // 
            // barButtonItemDescargar
            // 
            this.barButtonItemDescargar.Caption = "Descargar";
            this.barButtonItemDescargar.Id = 2;
            this.barButtonItemDescargar.Name = "barButtonItemDescargar";
            this.barButtonItemDescargar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemDescargar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDescargar_ItemClick);
            // 
            // barButtonItemVer
            // 
            this.barButtonItemVer.Caption = "Ver oficio";
            this.barButtonItemVer.Id = 3;
            this.barButtonItemVer.Name = "barButtonItemVer";
            this.barButtonItemVer.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemVer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemVer_ItemClick);
            // 
            // ribbonPageOficios
            // 
            this.ribbonPageOficios.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupOficios});
            this.ribbonPageOficios.Name = "ribbonPageOficios";
            this.ribbonPageOficios.Text = "Oficios";
            // 
            // ribbonPageGroupOficios
            // 
            this.ribbonPageGroupOficios.ItemLinks.Add(this.barButtonItemActualizar);
            this.ribbonPageGroupOficios.ItemLinks.Add(this.barButtonItemDescargar);
            this.ribbonPageGroupOficios.ItemLinks.Add(this.barButtonItemVer);
            this.ribbonPageGroupOficios.Name = "ribbonPageGroupOficios";
            this.ribbonPageGroupOficios.Text = "Oficios publicados";
            // 
            // gridControlOficial
            // 
            this.gridControlOficial.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlOficial.MainView = this.gridViewOficial;
            this.gridControlOficial.MenuManager = this.RibbonControl;
            this.gridControlOficial.Name = "gridControlOficial";
            this.gridControlOficial.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewOficial});
            // 
            // gridViewOficial
            // 
            this.gridViewOficial.GridControl = this.gridControlOficial;
            this.gridViewOficial.Name = "gridViewOficial";
            this.gridViewOficial.OptionsBehavior.Editable = false;
            this.gridViewOficial.OptionsFind.AlwaysVisible = true;
            this.gridViewOficial.OptionsView.ColumnAutoWidth = false;
            // 
            // DofHistoryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 572);
            this.Name = "DofHistoryForm";
            this.Text = "Historial Archivos DOF.";
            this.Load += new System.EventHandler(this.DofHistoryForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlOficial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewOficial)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraBars.BarButtonItem barButtonItemActualizar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDescargar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemVer;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageOficios;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupOficios;
        private DevExpress.XtraGrid.GridControl gridControlOficial;
        public DevExpress.XtraGrid.Views.Grid.GridView gridViewOficial;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    }
}
