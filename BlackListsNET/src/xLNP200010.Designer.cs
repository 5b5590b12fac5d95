namespace BlackListsNET.Forms
{
    partial class xLNP200010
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
            this.barButtonItemGuardar = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEliminar = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPagePermisos = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupPermisos = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.panelControlPermiso = new DevExpress.XtraEditors.PanelControl();
            this.labelControlTipo = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditTipo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlModulo = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditModulo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlDestino = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditDestino = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlEmail = new DevExpress.XtraEditors.LabelControl();
            this.textEditEmail = new DevExpress.XtraEditors.TextEdit();
            this.gridControlEnvios = new DevExpress.XtraGrid.GridControl();
            this.gridViewEnvios = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlEnvios)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewEnvios)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemActualizar,
            this.barButtonItemGuardar,
            this.barButtonItemEliminar});
            this.RibbonControl.MaxItemId = 4;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPagePermisos});
            this.RibbonControl.Size = new System.Drawing.Size(900, 130);
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.gridControlEnvios);
            this.ClientPanel.Controls.Add(this.panelControlPermiso);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(900, 448);
            // 
            // barButtonItemActualizar
            // 
            this.barButtonItemActualizar.Caption = "Actualizar";
            this.barButtonItemActualizar.Id = 1;
            this.barButtonItemActualizar.Name = "barButtonItemActualizar";
            this.barButtonItemActualizar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemActualizar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemActualizar_ItemClick);
            // 
            // barButtonItemGuardar
            // 
            this.barButtonItemGuardar.Caption = "Guardar";
            this.barButtonItemGuardar.Id = 2;
            this.barButtonItemGuardar.Name = "barButtonItemGuardar";
            this.barButtonItemGuardar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemGuardar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemGuardar_ItemClick);
            // 
            // barButtonItemEliminar
            // 
            this.barButtonItemEliminar.Caption = "Eliminar";
            this.barButtonItemEliminar.Id = 3;
            this.barButtonItemEliminar.Name = "barButtonItemEliminar";
            this.barButtonItemEliminar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemEliminar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEliminar_ItemClick);
            // 
            // ribbonPagePermisos
            // 
            this.ribbonPagePermisos.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupPermisos});
            this.ribbonPagePermisos.Name = "ribbonPagePermisos";
            this.ribbonPagePermisos.Text = "Permisos";
            // 
            // ribbonPageGroupPermisos
            // 
            this.ribbonPageGroupPermisos.ItemLinks.Add(this.barButtonItemActualizar);
            this.ribbonPageGroupPermisos.ItemLinks.Add(this.barButtonItemGuardar);
            this.ribbonPageGroupPermisos.ItemLinks.Add(this.barButtonItemEliminar);
            this.ribbonPageGroupPermisos.Name = "ribbonPageGroupPermisos";
            this.ribbonPageGroupPermisos.Text = "Envío del concentrado";
            // 
            // panelControlPermiso
            // 
            this.panelControlPermiso.Controls.Add(this.labelControlTipo);
            this.panelControlPermiso.Controls.Add(this.comboBoxEditTipo);
            this.panelControlPermiso.Controls.Add(this.labelControlModulo);
            this.panelControlPermiso.Controls.Add(this.comboBoxEditModulo);
            this.panelControlPermiso.Controls.Add(this.labelControlDestino);
            this.panelControlPermiso.Controls.Add(this.comboBoxEditDestino);
            this.panelControlPermiso.Controls.Add(this.labelControlEmail);
            this.panelControlPermiso.Controls.Add(this.textEditEmail);
            this.panelControlPermiso.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelControlPermiso.Name = "panelControlPermiso";
            this.panelControlPermiso.Size = new System.Drawing.Size(252, 448);
            // 
            // labelControlTipo
            // 
            this.labelControlTipo.Location = new System.Drawing.Point(10, 10);
            this.labelControlTipo.Name = "labelControlTipo";
            this.labelControlTipo.Size = new System.Drawing.Size(230, 18);
            this.labelControlTipo.Text = "Tipo:";
            // 
            // comboBoxEditTipo
            // 
            this.comboBoxEditTipo.Location = new System.Drawing.Point(10, 30);
            this.comboBoxEditTipo.Name = "comboBoxEditTipo";
            this.comboBoxEditTipo.Properties.Items.AddRange(new object[] {
            "Grupo",
            "Usuario",
            "Puesto"});
            this.comboBoxEditTipo.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditTipo_SelectedIndexChanged);
            this.comboBoxEditTipo.Size = new System.Drawing.Size(230, 22);
            this.comboBoxEditTipo.TabIndex = 0;
            // 
            // labelControlModulo
            // 
            this.labelControlModulo.Location = new System.Drawing.Point(10, 66);
            this.labelControlModulo.Name = "labelControlModulo";
            this.labelControlModulo.Size = new System.Drawing.Size(230, 18);
            this.labelControlModulo.Text = "Módulo:";
            // 
            // comboBoxEditModulo
            // 
            this.comboBoxEditModulo.Location = new System.Drawing.Point(10, 86);
            this.comboBoxEditModulo.Name = "comboBoxEditModulo";
            this.comboBoxEditModulo.Size = new System.Drawing.Size(230, 22);
            this.comboBoxEditModulo.TabIndex = 1;
            // 
            // labelControlDestino
            // 
            this.labelControlDestino.Location = new System.Drawing.Point(10, 122);
            this.labelControlDestino.Name = "labelControlDestino";
            this.labelControlDestino.Size = new System.Drawing.Size(230, 18);
            this.labelControlDestino.Text = "Grupo, usuario o puesto:";
            // 
            // comboBoxEditDestino
            // 
            this.comboBoxEditDestino.Location = new System.Drawing.Point(10, 142);
            this.comboBoxEditDestino.Name = "comboBoxEditDestino";
            this.comboBoxEditDestino.Size = new System.Drawing.Size(230, 22);
            this.comboBoxEditDestino.TabIndex = 2;
            // 
            // labelControlEmail
            // 
            this.labelControlEmail.Location = new System.Drawing.Point(10, 178);
            this.labelControlEmail.Name = "labelControlEmail";
            this.labelControlEmail.Size = new System.Drawing.Size(230, 18);
            this.labelControlEmail.Text = "Correo adicional:";
            // 
            // textEditEmail
            // 
            this.textEditEmail.Location = new System.Drawing.Point(10, 198);
            this.textEditEmail.Name = "textEditEmail";
            this.textEditEmail.Size = new System.Drawing.Size(230, 22);
            this.textEditEmail.TabIndex = 3;
            // 
            // gridControlEnvios
            // 
            this.gridControlEnvios.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlEnvios.MainView = this.gridViewEnvios;
            this.gridControlEnvios.MenuManager = this.RibbonControl;
            this.gridControlEnvios.Name = "gridControlEnvios";
            this.gridControlEnvios.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewEnvios});
            // 
            // gridViewEnvios
            // 
            this.gridViewEnvios.GridControl = this.gridControlEnvios;
            this.gridViewEnvios.Name = "gridViewEnvios";
            this.gridViewEnvios.OptionsBehavior.Editable = false;
            this.gridViewEnvios.OptionsView.ColumnAutoWidth = false;
            // 
            // xLNP200010
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Name = "xLNP200010";
            this.Text = "Configurar permisos";
            this.Load += new System.EventHandler(this.xLNP200010_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlEnvios)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewEnvios)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraBars.BarButtonItem barButtonItemActualizar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemGuardar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEliminar;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPagePermisos;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupPermisos;
        private DevExpress.XtraEditors.PanelControl panelControlPermiso;
        private DevExpress.XtraEditors.LabelControl labelControlTipo;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditTipo;
        private DevExpress.XtraEditors.LabelControl labelControlModulo;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditModulo;
        private DevExpress.XtraEditors.LabelControl labelControlDestino;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditDestino;
        private DevExpress.XtraEditors.LabelControl labelControlEmail;
        private DevExpress.XtraEditors.TextEdit textEditEmail;
        private DevExpress.XtraGrid.GridControl gridControlEnvios;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewEnvios;
    }
}
