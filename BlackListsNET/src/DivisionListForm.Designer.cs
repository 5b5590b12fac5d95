namespace BlackListsNET.Forms
{
    partial class DivisionListForm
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
            this.ribbonPageGroupEmpresas = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemSeleccionar = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCancelar = new DevExpress.XtraBars.BarButtonItem();
            this.gridControlDivisiones = new DevExpress.XtraGrid.GridControl();
            this.gridViewDivisiones = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnProyecto = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDivision = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnOrigen = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnClave = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDivisiones)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDivisiones)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemSeleccionar,
            this.barButtonItemCancelar});
            this.RibbonControl.MaxItemId = 3;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageOpciones});
            this.RibbonControl.Size = new System.Drawing.Size(700, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.gridControlDivisiones);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(700, 380);
            // 
            // ribbonPageOpciones
            // 
            this.ribbonPageOpciones.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupEmpresas});
            this.ribbonPageOpciones.Name = "ribbonPageOpciones";
            this.ribbonPageOpciones.Text = "Opciones";
            // 
            // ribbonPageGroupEmpresas
            // 
            this.ribbonPageGroupEmpresas.ItemLinks.Add(this.barButtonItemSeleccionar);
            this.ribbonPageGroupEmpresas.ItemLinks.Add(this.barButtonItemCancelar);
            this.ribbonPageGroupEmpresas.Name = "ribbonPageGroupEmpresas";
            this.ribbonPageGroupEmpresas.Text = "Empresas";
            // 
            // barButtonItemSeleccionar
            // 
            this.barButtonItemSeleccionar.Caption = "Seleccionar";
            this.barButtonItemSeleccionar.Id = 1;
            this.barButtonItemSeleccionar.Name = "barButtonItemSeleccionar";
            this.barButtonItemSeleccionar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemSeleccionar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSeleccionar_ItemClick);
            // 
            // barButtonItemCancelar
            // 
            this.barButtonItemCancelar.Caption = "Cancelar";
            this.barButtonItemCancelar.Id = 2;
            this.barButtonItemCancelar.Name = "barButtonItemCancelar";
            this.barButtonItemCancelar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemCancelar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCancelar_ItemClick);
            // 
            // gridControlDivisiones
            // 
            this.gridControlDivisiones.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlDivisiones.Location = new System.Drawing.Point(0, 0);
            this.gridControlDivisiones.MainView = this.gridViewDivisiones;
            this.gridControlDivisiones.MenuManager = this.RibbonControl;
            this.gridControlDivisiones.Name = "gridControlDivisiones";
            this.gridControlDivisiones.Size = new System.Drawing.Size(700, 380);
            this.gridControlDivisiones.TabIndex = 0;
            this.gridControlDivisiones.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDivisiones});
            // 
            // gridViewDivisiones
            // 
            this.gridViewDivisiones.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnProyecto,
            this.gridColumnDivision,
            this.gridColumnOrigen,
            this.gridColumnClave});
            this.gridViewDivisiones.GridControl = this.gridControlDivisiones;
            this.gridViewDivisiones.Name = "gridViewDivisiones";
            this.gridViewDivisiones.OptionsBehavior.Editable = false;
            this.gridViewDivisiones.OptionsFind.AlwaysVisible = true;
            this.gridViewDivisiones.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumnProyecto
            // 
            this.gridColumnProyecto.Caption = "Empresa";
            this.gridColumnProyecto.FieldName = "Proyecto";
            this.gridColumnProyecto.Name = "gridColumnProyecto";
            this.gridColumnProyecto.Visible = true;
            this.gridColumnProyecto.VisibleIndex = 0;
            // 
            // gridColumnDivision
            // 
            this.gridColumnDivision.Caption = "División";
            this.gridColumnDivision.FieldName = "Division";
            this.gridColumnDivision.Name = "gridColumnDivision";
            this.gridColumnDivision.Visible = true;
            this.gridColumnDivision.VisibleIndex = 1;
            // 
            // gridColumnOrigen
            // 
            this.gridColumnOrigen.Caption = "Origen";
            this.gridColumnOrigen.FieldName = "Origen_Division";
            this.gridColumnOrigen.Name = "gridColumnOrigen";
            this.gridColumnOrigen.Visible = true;
            this.gridColumnOrigen.VisibleIndex = 2;
            // 
            // gridColumnClave
            // 
            this.gridColumnClave.Caption = "Clave";
            this.gridColumnClave.FieldName = "CLAVE";
            this.gridColumnClave.Name = "gridColumnClave";
            this.gridColumnClave.Visible = true;
            this.gridColumnClave.VisibleIndex = 3;
            // 
            // DivisionListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 532);
            this.Name = "DivisionListForm";
            this.Text = "Empresas por División";
            this.Load += new System.EventHandler(this.DivisionListForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDivisiones)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDivisiones)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageOpciones;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupEmpresas;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSeleccionar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCancelar;
        private DevExpress.XtraGrid.GridControl gridControlDivisiones;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDivisiones;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnProyecto;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDivision;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnOrigen;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnClave;
    }
}
