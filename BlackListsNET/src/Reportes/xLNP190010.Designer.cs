namespace BlackListsNET.Forms.Reportes
{
    partial class xLNP190010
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
            this.ribbonPageHerramientas = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupOpciones = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemExportar = new DevExpress.XtraBars.BarButtonItem();
            this.gridControlFacturas = new DevExpress.XtraGrid.GridControl();
            this.gridViewFacturas = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlFacturas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewFacturas)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemExportar});
            this.RibbonControl.MaxItemId = 2;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageHerramientas});
            this.RibbonControl.Size = new System.Drawing.Size(900, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.gridControlFacturas);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(900, 420);
            // 
            // ribbonPageHerramientas
            // 
            this.ribbonPageHerramientas.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupOpciones});
            this.ribbonPageHerramientas.Name = "ribbonPageHerramientas";
            this.ribbonPageHerramientas.Text = "Herramientas";
            // 
            // ribbonPageGroupOpciones
            // 
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.barButtonItemExportar);
            this.ribbonPageGroupOpciones.Name = "ribbonPageGroupOpciones";
            this.ribbonPageGroupOpciones.Text = "Opciones";
            // 
            // barButtonItemExportar
            // 
            this.barButtonItemExportar.Caption = "Exportar a Excel";
            this.barButtonItemExportar.Id = 1;
            this.barButtonItemExportar.ImageOptions.Image = global::BlackListsNET.Properties.Resources.Excel_32;
            this.barButtonItemExportar.Name = "barButtonItemExportar";
            this.barButtonItemExportar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemExportar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExportar_ItemClick);
            // 
            // gridControlFacturas
            // 
            this.gridControlFacturas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlFacturas.Location = new System.Drawing.Point(0, 0);
            this.gridControlFacturas.MainView = this.gridViewFacturas;
            this.gridControlFacturas.MenuManager = this.RibbonControl;
            this.gridControlFacturas.Name = "gridControlFacturas";
            this.gridControlFacturas.Size = new System.Drawing.Size(900, 420);
            this.gridControlFacturas.TabIndex = 0;
            this.gridControlFacturas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewFacturas});
            // 
            // gridViewFacturas
            // 
            this.gridViewFacturas.GridControl = this.gridControlFacturas;
            this.gridViewFacturas.Name = "gridViewFacturas";
            this.gridViewFacturas.OptionsBehavior.Editable = false;
            this.gridViewFacturas.OptionsFind.AlwaysVisible = true;
            this.gridViewFacturas.OptionsView.ColumnAutoWidth = false;
            // 
            // xLNP190010
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 572);
            this.Name = "xLNP190010";
            this.Text = "Comprobantes del RFC";
            this.Load += new System.EventHandler(this.xLNP190010_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlFacturas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewFacturas)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageHerramientas;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupOpciones;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportar;
        private DevExpress.XtraGrid.GridControl gridControlFacturas;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewFacturas;
    }
}
