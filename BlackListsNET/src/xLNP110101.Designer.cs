namespace BlackListsNET.Forms
{
    partial class xLNP110101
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
            this.barButtonItemActualizar = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCorreo = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExportar = new DevExpress.XtraBars.BarButtonItem();
            this.gridControlConcentrado = new DevExpress.XtraGrid.GridControl();
            this.gridViewConcentrado = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlConcentrado)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewConcentrado)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemActualizar,
            this.barButtonItemCorreo,
            this.barButtonItemExportar});
            this.RibbonControl.MaxItemId = 4;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageHerramientas});
            this.RibbonControl.Size = new System.Drawing.Size(1066, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.gridControlConcentrado);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(1066, 526);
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
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.barButtonItemActualizar);
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.barButtonItemCorreo);
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.barButtonItemExportar);
            this.ribbonPageGroupOpciones.Name = "ribbonPageGroupOpciones";
            this.ribbonPageGroupOpciones.Text = "Opciones";
            // 
            // barButtonItemActualizar
            // 
            this.barButtonItemActualizar.Caption = "Actualizar";
            this.barButtonItemActualizar.Id = 1;
            this.barButtonItemActualizar.Name = "barButtonItemActualizar";
            this.barButtonItemActualizar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemActualizar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemActualizar_ItemClick);
            // 
            // barButtonItemCorreo
            // 
            this.barButtonItemCorreo.Caption = "Enviar Correo";
            this.barButtonItemCorreo.Id = 2;
            this.barButtonItemCorreo.Name = "barButtonItemCorreo";
            this.barButtonItemCorreo.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemCorreo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCorreo_ItemClick);
            // 
            // barButtonItemExportar
            // 
            this.barButtonItemExportar.Caption = "Exportar a Excel";
            this.barButtonItemExportar.Id = 3;
            this.barButtonItemExportar.Name = "barButtonItemExportar";
            this.barButtonItemExportar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemExportar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExportar_ItemClick);
            // 
            // gridControlConcentrado
            // 
            this.gridControlConcentrado.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlConcentrado.Location = new System.Drawing.Point(0, 0);
            this.gridControlConcentrado.MainView = this.gridViewConcentrado;
            this.gridControlConcentrado.MenuManager = this.RibbonControl;
            this.gridControlConcentrado.Name = "gridControlConcentrado";
            this.gridControlConcentrado.Size = new System.Drawing.Size(1066, 526);
            this.gridControlConcentrado.TabIndex = 0;
            this.gridControlConcentrado.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewConcentrado});
            // 
            // gridViewConcentrado
            // 
            this.gridViewConcentrado.GridControl = this.gridControlConcentrado;
            this.gridViewConcentrado.Name = "gridViewConcentrado";
            this.gridViewConcentrado.OptionsBehavior.Editable = false;
            this.gridViewConcentrado.OptionsFind.AlwaysVisible = true;
            this.gridViewConcentrado.OptionsView.ColumnAutoWidth = false;
            // 
            // xLNP110101
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1066, 687);
            this.Name = "xLNP110101";
            this.Text = "Reporte Concentrado x Divisiones";
            this.Load += new System.EventHandler(this.xLNP110101_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlConcentrado)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewConcentrado)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageHerramientas;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupOpciones;
        private DevExpress.XtraBars.BarButtonItem barButtonItemActualizar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCorreo;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportar;
        private DevExpress.XtraGrid.GridControl gridControlConcentrado;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewConcentrado;
    }
}
