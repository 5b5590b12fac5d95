namespace BlackListsNET.Forms
{
    partial class ConfigurationForm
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
            this.ribbonPageGroupConfiguracion = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemGuardar = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCerrar = new DevExpress.XtraBars.BarButtonItem();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.labelControlDirDescargaCSV = new DevExpress.XtraEditors.LabelControl();
            this.textEditDirDescargaCSV = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlItemLabelDirDescargaCSV = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemDirDescargaCSV = new DevExpress.XtraLayout.LayoutControlItem();
            this.simpleButtonDirDescargaCSV = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlItemButtonDirDescargaCSV = new DevExpress.XtraLayout.LayoutControlItem();
            this.labelControlDirDescargaXML = new DevExpress.XtraEditors.LabelControl();
            this.textEditDirDescargaXML = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlItemLabelDirDescargaXML = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemDirDescargaXML = new DevExpress.XtraLayout.LayoutControlItem();
            this.simpleButtonDirDescargaXML = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlItemButtonDirDescargaXML = new DevExpress.XtraLayout.LayoutControlItem();
            this.labelControlIdProject = new DevExpress.XtraEditors.LabelControl();
            this.textEditIdProject = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlItemLabelIdProject = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemIdProject = new DevExpress.XtraLayout.LayoutControlItem();
            this.labelControlProyecto = new DevExpress.XtraEditors.LabelControl();
            this.textEditProyecto = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlItemLabelProyecto = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemProyecto = new DevExpress.XtraLayout.LayoutControlItem();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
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
            this.barButtonItemGuardar,
            this.barButtonItemCerrar});
            this.RibbonControl.MaxItemId = 3;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageOpciones});
            this.RibbonControl.Size = new System.Drawing.Size(540, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.layoutControl1);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(540, 132);
            // 
            // ribbonPageOpciones
            // 
            this.ribbonPageOpciones.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupConfiguracion});
            this.ribbonPageOpciones.Name = "ribbonPageOpciones";
            this.ribbonPageOpciones.Text = "Opciones";
            // 
            // ribbonPageGroupConfiguracion
            // 
            this.ribbonPageGroupConfiguracion.ItemLinks.Add(this.barButtonItemGuardar);
            this.ribbonPageGroupConfiguracion.ItemLinks.Add(this.barButtonItemCerrar);
            this.ribbonPageGroupConfiguracion.Name = "ribbonPageGroupConfiguracion";
            this.ribbonPageGroupConfiguracion.Text = "Configuración";
            // 
            // barButtonItemGuardar
            // 
            this.barButtonItemGuardar.Caption = "Guardar";
            this.barButtonItemGuardar.Id = 1;
            this.barButtonItemGuardar.Name = "barButtonItemGuardar";
            this.barButtonItemGuardar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemGuardar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemGuardar_ItemClick);
            // 
            // barButtonItemCerrar
            // 
            this.barButtonItemCerrar.Caption = "Cerrar";
            this.barButtonItemCerrar.Id = 2;
            this.barButtonItemCerrar.Name = "barButtonItemCerrar";
            this.barButtonItemCerrar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemCerrar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCerrar_ItemClick);
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.labelControlDirDescargaCSV);
            this.layoutControl1.Controls.Add(this.textEditDirDescargaCSV);
            this.layoutControl1.Controls.Add(this.simpleButtonDirDescargaCSV);
            this.layoutControl1.Controls.Add(this.labelControlDirDescargaXML);
            this.layoutControl1.Controls.Add(this.textEditDirDescargaXML);
            this.layoutControl1.Controls.Add(this.simpleButtonDirDescargaXML);
            this.layoutControl1.Controls.Add(this.labelControlIdProject);
            this.layoutControl1.Controls.Add(this.textEditIdProject);
            this.layoutControl1.Controls.Add(this.labelControlProyecto);
            this.layoutControl1.Controls.Add(this.textEditProyecto);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(540, 132);
            this.layoutControl1.TabIndex = 0;
            // 
            // labelControlDirDescargaCSV
            // 
            this.labelControlDirDescargaCSV.Name = "labelControlDirDescargaCSV";
            this.labelControlDirDescargaCSV.StyleController = this.layoutControl1;
            this.labelControlDirDescargaCSV.Text = "Carpeta de descarga CSV:";
            // 
            // textEditDirDescargaCSV
            // 
            this.textEditDirDescargaCSV.Name = "textEditDirDescargaCSV";
            this.textEditDirDescargaCSV.TabIndex = 1;
            // 
            // layoutControlItemLabelDirDescargaCSV
            // 
            this.layoutControlItemLabelDirDescargaCSV.Control = this.labelControlDirDescargaCSV;
            this.layoutControlItemLabelDirDescargaCSV.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemLabelDirDescargaCSV.Name = "layoutControlItemLabelDirDescargaCSV";
            this.layoutControlItemLabelDirDescargaCSV.Size = new System.Drawing.Size(150, 28);
            this.layoutControlItemLabelDirDescargaCSV.TextVisible = false;
            // 
            // layoutControlItemDirDescargaCSV
            // 
            this.layoutControlItemDirDescargaCSV.Control = this.textEditDirDescargaCSV;
            this.layoutControlItemDirDescargaCSV.Location = new System.Drawing.Point(150, 0);
            this.layoutControlItemDirDescargaCSV.Name = "layoutControlItemDirDescargaCSV";
            this.layoutControlItemDirDescargaCSV.Size = new System.Drawing.Size(330, 28);
            this.layoutControlItemDirDescargaCSV.TextVisible = false;
            // 
            // simpleButtonDirDescargaCSV
            // 
            this.simpleButtonDirDescargaCSV.Name = "simpleButtonDirDescargaCSV";
            this.simpleButtonDirDescargaCSV.StyleController = this.layoutControl1;
            this.simpleButtonDirDescargaCSV.TabIndex = 2;
            this.simpleButtonDirDescargaCSV.Text = "...";
            this.simpleButtonDirDescargaCSV.Click += new System.EventHandler(this.simpleButtonDirDescargaCSV_Click);
            // 
            // layoutControlItemButtonDirDescargaCSV
            // 
            this.layoutControlItemButtonDirDescargaCSV.Control = this.simpleButtonDirDescargaCSV;
            this.layoutControlItemButtonDirDescargaCSV.Location = new System.Drawing.Point(480, 0);
            this.layoutControlItemButtonDirDescargaCSV.MaxSize = new System.Drawing.Size(40, 28);
            this.layoutControlItemButtonDirDescargaCSV.MinSize = new System.Drawing.Size(40, 28);
            this.layoutControlItemButtonDirDescargaCSV.Name = "layoutControlItemButtonDirDescargaCSV";
            this.layoutControlItemButtonDirDescargaCSV.Size = new System.Drawing.Size(40, 28);
            this.layoutControlItemButtonDirDescargaCSV.TextVisible = false;
            // 
            // labelControlDirDescargaXML
            // 
            this.labelControlDirDescargaXML.Name = "labelControlDirDescargaXML";
            this.labelControlDirDescargaXML.StyleController = this.layoutControl1;
            this.labelControlDirDescargaXML.Text = "Carpeta de descarga XML:";
            // 
            // textEditDirDescargaXML
            // 
            this.textEditDirDescargaXML.Name = "textEditDirDescargaXML";
            this.textEditDirDescargaXML.TabIndex = 3;
            // 
            // layoutControlItemLabelDirDescargaXML
            // 
            this.layoutControlItemLabelDirDescargaXML.Control = this.labelControlDirDescargaXML;
            this.layoutControlItemLabelDirDescargaXML.Location = new System.Drawing.Point(0, 28);
            this.layoutControlItemLabelDirDescargaXML.Name = "layoutControlItemLabelDirDescargaXML";
            this.layoutControlItemLabelDirDescargaXML.Size = new System.Drawing.Size(150, 28);
            this.layoutControlItemLabelDirDescargaXML.TextVisible = false;
            // 
            // layoutControlItemDirDescargaXML
            // 
            this.layoutControlItemDirDescargaXML.Control = this.textEditDirDescargaXML;
            this.layoutControlItemDirDescargaXML.Location = new System.Drawing.Point(150, 28);
            this.layoutControlItemDirDescargaXML.Name = "layoutControlItemDirDescargaXML";
            this.layoutControlItemDirDescargaXML.Size = new System.Drawing.Size(330, 28);
            this.layoutControlItemDirDescargaXML.TextVisible = false;
            // 
            // simpleButtonDirDescargaXML
            // 
            this.simpleButtonDirDescargaXML.Name = "simpleButtonDirDescargaXML";
            this.simpleButtonDirDescargaXML.StyleController = this.layoutControl1;
            this.simpleButtonDirDescargaXML.TabIndex = 4;
            this.simpleButtonDirDescargaXML.Text = "...";
            this.simpleButtonDirDescargaXML.Click += new System.EventHandler(this.simpleButtonDirDescargaXML_Click);
            // 
            // layoutControlItemButtonDirDescargaXML
            // 
            this.layoutControlItemButtonDirDescargaXML.Control = this.simpleButtonDirDescargaXML;
            this.layoutControlItemButtonDirDescargaXML.Location = new System.Drawing.Point(480, 28);
            this.layoutControlItemButtonDirDescargaXML.MaxSize = new System.Drawing.Size(40, 28);
            this.layoutControlItemButtonDirDescargaXML.MinSize = new System.Drawing.Size(40, 28);
            this.layoutControlItemButtonDirDescargaXML.Name = "layoutControlItemButtonDirDescargaXML";
            this.layoutControlItemButtonDirDescargaXML.Size = new System.Drawing.Size(40, 28);
            this.layoutControlItemButtonDirDescargaXML.TextVisible = false;
            // 
            // labelControlIdProject
            // 
            this.labelControlIdProject.Name = "labelControlIdProject";
            this.labelControlIdProject.StyleController = this.layoutControl1;
            this.labelControlIdProject.Text = "Id de proyecto:";
            // 
            // textEditIdProject
            // 
            this.textEditIdProject.Name = "textEditIdProject";
            this.textEditIdProject.TabIndex = 5;
            // 
            // layoutControlItemLabelIdProject
            // 
            this.layoutControlItemLabelIdProject.Control = this.labelControlIdProject;
            this.layoutControlItemLabelIdProject.Location = new System.Drawing.Point(0, 56);
            this.layoutControlItemLabelIdProject.Name = "layoutControlItemLabelIdProject";
            this.layoutControlItemLabelIdProject.Size = new System.Drawing.Size(150, 28);
            this.layoutControlItemLabelIdProject.TextVisible = false;
            // 
            // layoutControlItemIdProject
            // 
            this.layoutControlItemIdProject.Control = this.textEditIdProject;
            this.layoutControlItemIdProject.Location = new System.Drawing.Point(150, 56);
            this.layoutControlItemIdProject.Name = "layoutControlItemIdProject";
            this.layoutControlItemIdProject.Size = new System.Drawing.Size(370, 28);
            this.layoutControlItemIdProject.TextVisible = false;
            // 
            // labelControlProyecto
            // 
            this.labelControlProyecto.Name = "labelControlProyecto";
            this.labelControlProyecto.StyleController = this.layoutControl1;
            this.labelControlProyecto.Text = "Proyecto:";
            // 
            // textEditProyecto
            // 
            this.textEditProyecto.Name = "textEditProyecto";
            this.textEditProyecto.TabIndex = 7;
            // 
            // layoutControlItemLabelProyecto
            // 
            this.layoutControlItemLabelProyecto.Control = this.labelControlProyecto;
            this.layoutControlItemLabelProyecto.Location = new System.Drawing.Point(0, 84);
            this.layoutControlItemLabelProyecto.Name = "layoutControlItemLabelProyecto";
            this.layoutControlItemLabelProyecto.Size = new System.Drawing.Size(150, 28);
            this.layoutControlItemLabelProyecto.TextVisible = false;
            // 
            // layoutControlItemProyecto
            // 
            this.layoutControlItemProyecto.Control = this.textEditProyecto;
            this.layoutControlItemProyecto.Location = new System.Drawing.Point(150, 84);
            this.layoutControlItemProyecto.Name = "layoutControlItemProyecto";
            this.layoutControlItemProyecto.Size = new System.Drawing.Size(370, 28);
            this.layoutControlItemProyecto.TextVisible = false;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemLabelDirDescargaCSV,
            this.layoutControlItemDirDescargaCSV,
            this.layoutControlItemButtonDirDescargaCSV,
            this.layoutControlItemLabelDirDescargaXML,
            this.layoutControlItemDirDescargaXML,
            this.layoutControlItemButtonDirDescargaXML,
            this.layoutControlItemLabelIdProject,
            this.layoutControlItemIdProject,
            this.layoutControlItemLabelProyecto,
            this.layoutControlItemProyecto});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(540, 132);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // ConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(540, 284);
            this.Name = "ConfigurationForm";
            this.Text = "Configuración General";
            this.Load += new System.EventHandler(this.ConfigurationForm_Load);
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
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupConfiguracion;
        private DevExpress.XtraBars.BarButtonItem barButtonItemGuardar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCerrar;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.LabelControl labelControlDirDescargaCSV;
        private DevExpress.XtraEditors.TextEdit textEditDirDescargaCSV;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLabelDirDescargaCSV;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemDirDescargaCSV;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDirDescargaCSV;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonDirDescargaCSV;
        private DevExpress.XtraEditors.LabelControl labelControlDirDescargaXML;
        private DevExpress.XtraEditors.TextEdit textEditDirDescargaXML;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLabelDirDescargaXML;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemDirDescargaXML;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDirDescargaXML;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonDirDescargaXML;
        private DevExpress.XtraEditors.LabelControl labelControlIdProject;
        private DevExpress.XtraEditors.TextEdit textEditIdProject;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLabelIdProject;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemIdProject;
        private DevExpress.XtraEditors.LabelControl labelControlProyecto;
        private DevExpress.XtraEditors.TextEdit textEditProyecto;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLabelProyecto;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemProyecto;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    }
}
