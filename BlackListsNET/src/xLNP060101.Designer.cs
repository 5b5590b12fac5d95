namespace BlackListsNET.Forms
{
    partial class xLNP060101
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
            this.barButtonItemActualVsAnterior = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExportar = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageHistorial = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupHerramientas = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.labelControlFechas = new DevExpress.XtraEditors.LabelControl();
            this.gridControlHistorial = new DevExpress.XtraGrid.GridControl();
            this.gridViewHistorial = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridControlDetalle = new DevExpress.XtraGrid.GridControl();
            this.gridViewDetalle = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlHistorial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHistorial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDetalle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDetalle)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemActualizar,
            this.barButtonItemActualVsAnterior,
            this.barButtonItemExportar});
            this.RibbonControl.MaxItemId = 4;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageHistorial});
            this.RibbonControl.Size = new System.Drawing.Size(1000, 130);
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.gridControlHistorial);
            this.ClientPanel.Controls.Add(this.gridControlDetalle);
            this.ClientPanel.Controls.Add(this.labelControlFechas);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(1000, 508);
            // 
            // barButtonItemActualizar
            // 
            this.barButtonItemActualizar.Caption = "Actualizar";
            this.barButtonItemActualizar.Id = 1;
            this.barButtonItemActualizar.Name = "barButtonItemActualizar";
            this.barButtonItemActualizar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemActualizar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemActualizar_ItemClick);
            // 
            // barButtonItemActualVsAnterior
            // 
            this.barButtonItemActualVsAnterior.Caption = "Actual vs Anterior";
            this.barButtonItemActualVsAnterior.Id = 2;
            this.barButtonItemActualVsAnterior.Name = "barButtonItemActualVsAnterior";
            this.barButtonItemActualVsAnterior.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemActualVsAnterior.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemActualVsAnterior_ItemClick);
            // 
            // barButtonItemExportar
            // 
            this.barButtonItemExportar.Caption = "Exportar a Excel";
            this.barButtonItemExportar.Id = 3;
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
            this.ribbonPageGroupHerramientas.ItemLinks.Add(this.barButtonItemActualizar);
            this.ribbonPageGroupHerramientas.ItemLinks.Add(this.barButtonItemActualVsAnterior);
            this.ribbonPageGroupHerramientas.ItemLinks.Add(this.barButtonItemExportar);
            this.ribbonPageGroupHerramientas.Name = "ribbonPageGroupHerramientas";
            this.ribbonPageGroupHerramientas.Text = "Herramientas";
            // 
            // labelControlFechas
            // 
            this.labelControlFechas.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelControlFechas.Name = "labelControlFechas";
            this.labelControlFechas.Size = new System.Drawing.Size(1000, 28);
            this.labelControlFechas.Text = "Última descarga:";
            // 
            // gridControlHistorial
            // 
            this.gridControlHistorial.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlHistorial.MainView = this.gridViewHistorial;
            this.gridControlHistorial.MenuManager = this.RibbonControl;
            this.gridControlHistorial.Name = "gridControlHistorial";
            this.gridControlHistorial.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewHistorial});
            // 
            // gridViewHistorial
            // 
            this.gridViewHistorial.GridControl = this.gridControlHistorial;
            this.gridViewHistorial.Name = "gridViewHistorial";
            this.gridViewHistorial.OptionsBehavior.Editable = false;
            this.gridViewHistorial.OptionsView.ColumnAutoWidth = false;
            // 
            // gridControlDetalle
            // 
            this.gridControlDetalle.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gridControlDetalle.MainView = this.gridViewDetalle;
            this.gridControlDetalle.MenuManager = this.RibbonControl;
            this.gridControlDetalle.Name = "gridControlDetalle";
            this.gridControlDetalle.Size = new System.Drawing.Size(1000, 170);
            this.gridControlDetalle.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDetalle});
            // 
            // gridViewDetalle
            // 
            this.gridViewDetalle.GridControl = this.gridControlDetalle;
            this.gridViewDetalle.Name = "gridViewDetalle";
            this.gridViewDetalle.OptionsBehavior.Editable = false;
            this.gridViewDetalle.OptionsView.ColumnAutoWidth = false;
            this.gridViewDetalle.OptionsView.ShowViewCaption = true;
            this.gridViewDetalle.ViewCaption = "Actual vs anterior";
            // 
            // xLNP060101
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 660);
            this.Name = "xLNP060101";
            this.Text = "Historial Archivos SAT";
            this.Load += new System.EventHandler(this.xLNP060101_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlHistorial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHistorial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDetalle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDetalle)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraBars.BarButtonItem barButtonItemActualizar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemActualVsAnterior;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportar;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageHistorial;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupHerramientas;
        private DevExpress.XtraEditors.LabelControl labelControlFechas;
        private DevExpress.XtraGrid.GridControl gridControlHistorial;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewHistorial;
        private DevExpress.XtraGrid.GridControl gridControlDetalle;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDetalle;
    }
}
