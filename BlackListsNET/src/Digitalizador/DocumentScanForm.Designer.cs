namespace BlackListsNET.Forms.Digitalizador
{
    partial class DocumentScanForm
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
            this.ribbonPageGroupDocumentos = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemAdjuntar = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAbrir = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEliminar = new DevExpress.XtraBars.BarButtonItem();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.labelControlRFC = new DevExpress.XtraEditors.LabelControl();
            this.labelControlDescripcion = new DevExpress.XtraEditors.LabelControl();
            this.textEditDescripcion = new DevExpress.XtraEditors.TextEdit();
            this.labelControlObservaciones = new DevExpress.XtraEditors.LabelControl();
            this.textEditObservaciones = new DevExpress.XtraEditors.TextEdit();
            this.gridControlDocumentos = new DevExpress.XtraGrid.GridControl();
            this.gridViewDocumentos = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnNumDoc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDescripcion = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFileName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFileType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFileSizeDoc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnObservaciones = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFecha = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnUsuario = new DevExpress.XtraGrid.Columns.GridColumn();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemRFC = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemLabelDescripcion = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemDescripcion = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemLabelObservaciones = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemObservaciones = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemGrid = new DevExpress.XtraLayout.LayoutControlItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDocumentos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDocumentos)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemAdjuntar,
            this.barButtonItemAbrir,
            this.barButtonItemEliminar});
            this.RibbonControl.MaxItemId = 4;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageOpciones});
            this.RibbonControl.Size = new System.Drawing.Size(800, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.layoutControl1);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(800, 400);
            // 
            // ribbonPageOpciones
            // 
            this.ribbonPageOpciones.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupDocumentos});
            this.ribbonPageOpciones.Name = "ribbonPageOpciones";
            this.ribbonPageOpciones.Text = "Opciones";
            // 
            // ribbonPageGroupDocumentos
            // 
            this.ribbonPageGroupDocumentos.ItemLinks.Add(this.barButtonItemAdjuntar);
            this.ribbonPageGroupDocumentos.ItemLinks.Add(this.barButtonItemAbrir);
            this.ribbonPageGroupDocumentos.ItemLinks.Add(this.barButtonItemEliminar);
            this.ribbonPageGroupDocumentos.Name = "ribbonPageGroupDocumentos";
            this.ribbonPageGroupDocumentos.Text = "Documentos";
            // 
            // barButtonItemAdjuntar
            // 
            this.barButtonItemAdjuntar.Caption = "Adjuntar";
            this.barButtonItemAdjuntar.Id = 1;
            this.barButtonItemAdjuntar.ImageOptions.Image = global::BlackListsNET.Properties.Resources.icon_attachment;
            this.barButtonItemAdjuntar.Name = "barButtonItemAdjuntar";
            this.barButtonItemAdjuntar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemAdjuntar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAdjuntar_ItemClick);
            // 
            // barButtonItemAbrir
            // 
            this.barButtonItemAbrir.Caption = "Abrir";
            this.barButtonItemAbrir.Id = 2;
            this.barButtonItemAbrir.Name = "barButtonItemAbrir";
            this.barButtonItemAbrir.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemAbrir.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAbrir_ItemClick);
            // 
            // barButtonItemEliminar
            // 
            this.barButtonItemEliminar.Caption = "Eliminar";
            this.barButtonItemEliminar.Id = 3;
            this.barButtonItemEliminar.Name = "barButtonItemEliminar";
            this.barButtonItemEliminar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemEliminar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEliminar_ItemClick);
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.labelControlRFC);
            this.layoutControl1.Controls.Add(this.labelControlDescripcion);
            this.layoutControl1.Controls.Add(this.textEditDescripcion);
            this.layoutControl1.Controls.Add(this.labelControlObservaciones);
            this.layoutControl1.Controls.Add(this.textEditObservaciones);
            this.layoutControl1.Controls.Add(this.gridControlDocumentos);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(800, 400);
            this.layoutControl1.TabIndex = 0;
            // 
            // labelControlRFC
            // 
            this.labelControlRFC.Appearance.Font = new System.Drawing.Font("Tahoma", 10F);
            this.labelControlRFC.Appearance.Options.UseFont = true;
            this.labelControlRFC.Name = "labelControlRFC";
            this.labelControlRFC.StyleController = this.layoutControl1;
            this.labelControlRFC.Text = "RFC:";
            // 
            // labelControlDescripcion
            // 
            this.labelControlDescripcion.Name = "labelControlDescripcion";
            this.labelControlDescripcion.StyleController = this.layoutControl1;
            this.labelControlDescripcion.Text = "Descripción:";
            // 
            // textEditDescripcion
            // 
            this.textEditDescripcion.Name = "textEditDescripcion";
            this.textEditDescripcion.TabIndex = 1;
            // 
            // labelControlObservaciones
            // 
            this.labelControlObservaciones.Name = "labelControlObservaciones";
            this.labelControlObservaciones.StyleController = this.layoutControl1;
            this.labelControlObservaciones.Text = "Observaciones:";
            // 
            // textEditObservaciones
            // 
            this.textEditObservaciones.Name = "textEditObservaciones";
            this.textEditObservaciones.TabIndex = 2;
            // 
            // gridControlDocumentos
            // 
            this.gridControlDocumentos.MainView = this.gridViewDocumentos;
            this.gridControlDocumentos.MenuManager = this.RibbonControl;
            this.gridControlDocumentos.Name = "gridControlDocumentos";
            this.gridControlDocumentos.TabIndex = 3;
            this.gridControlDocumentos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDocumentos});
            // 
            // gridViewDocumentos
            // 
            this.gridViewDocumentos.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnNumDoc,
            this.gridColumnDescripcion,
            this.gridColumnFileName,
            this.gridColumnFileType,
            this.gridColumnFileSizeDoc,
            this.gridColumnObservaciones,
            this.gridColumnFecha,
            this.gridColumnUsuario});
            this.gridViewDocumentos.GridControl = this.gridControlDocumentos;
            this.gridViewDocumentos.Name = "gridViewDocumentos";
            this.gridViewDocumentos.OptionsBehavior.Editable = false;
            this.gridViewDocumentos.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumnNumDoc
            // 
            this.gridColumnNumDoc.FieldName = "NUM_DOC";
            this.gridColumnNumDoc.Name = "gridColumnNumDoc";
            // 
            // gridColumnDescripcion
            // 
            this.gridColumnDescripcion.FieldName = "Descripcion";
            this.gridColumnDescripcion.Name = "gridColumnDescripcion";
            this.gridColumnDescripcion.Caption = "Descripción";
            this.gridColumnDescripcion.Visible = true;
            this.gridColumnDescripcion.VisibleIndex = 0;
            // 
            // gridColumnFileName
            // 
            this.gridColumnFileName.FieldName = "FileName";
            this.gridColumnFileName.Name = "gridColumnFileName";
            this.gridColumnFileName.Caption = "Archivo";
            this.gridColumnFileName.Visible = true;
            this.gridColumnFileName.VisibleIndex = 1;
            // 
            // gridColumnFileType
            // 
            this.gridColumnFileType.FieldName = "FileType";
            this.gridColumnFileType.Name = "gridColumnFileType";
            this.gridColumnFileType.Caption = "Tipo";
            this.gridColumnFileType.Visible = true;
            this.gridColumnFileType.VisibleIndex = 2;
            // 
            // gridColumnFileSizeDoc
            // 
            this.gridColumnFileSizeDoc.FieldName = "FileSizeDoc";
            this.gridColumnFileSizeDoc.Name = "gridColumnFileSizeDoc";
            this.gridColumnFileSizeDoc.Caption = "Tamaño";
            this.gridColumnFileSizeDoc.Visible = true;
            this.gridColumnFileSizeDoc.VisibleIndex = 3;
            // 
            // gridColumnObservaciones
            // 
            this.gridColumnObservaciones.FieldName = "Observaciones";
            this.gridColumnObservaciones.Name = "gridColumnObservaciones";
            this.gridColumnObservaciones.Caption = "Observaciones";
            this.gridColumnObservaciones.Visible = true;
            this.gridColumnObservaciones.VisibleIndex = 4;
            // 
            // gridColumnFecha
            // 
            this.gridColumnFecha.FieldName = "FHA_ALTA";
            this.gridColumnFecha.Name = "gridColumnFecha";
            this.gridColumnFecha.Caption = "Fecha";
            this.gridColumnFecha.Visible = true;
            this.gridColumnFecha.VisibleIndex = 5;
            // 
            // gridColumnUsuario
            // 
            this.gridColumnUsuario.FieldName = "USUARIO";
            this.gridColumnUsuario.Name = "gridColumnUsuario";
            this.gridColumnUsuario.Caption = "Usuario";
            this.gridColumnUsuario.Visible = true;
            this.gridColumnUsuario.VisibleIndex = 6;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemRFC,
            this.layoutControlItemLabelDescripcion,
            this.layoutControlItemDescripcion,
            this.layoutControlItemLabelObservaciones,
            this.layoutControlItemObservaciones,
            this.layoutControlItemGrid});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(800, 400);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItemRFC
            // 
            this.layoutControlItemRFC.Control = this.labelControlRFC;
            this.layoutControlItemRFC.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemRFC.Name = "layoutControlItemRFC";
            this.layoutControlItemRFC.Size = new System.Drawing.Size(780, 24);
            this.layoutControlItemRFC.TextVisible = false;
            // 
            // layoutControlItemLabelDescripcion
            // 
            this.layoutControlItemLabelDescripcion.Control = this.labelControlDescripcion;
            this.layoutControlItemLabelDescripcion.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItemLabelDescripcion.Name = "layoutControlItemLabelDescripcion";
            this.layoutControlItemLabelDescripcion.Size = new System.Drawing.Size(110, 28);
            this.layoutControlItemLabelDescripcion.TextVisible = false;
            // 
            // layoutControlItemDescripcion
            // 
            this.layoutControlItemDescripcion.Control = this.textEditDescripcion;
            this.layoutControlItemDescripcion.Location = new System.Drawing.Point(110, 24);
            this.layoutControlItemDescripcion.Name = "layoutControlItemDescripcion";
            this.layoutControlItemDescripcion.Size = new System.Drawing.Size(670, 28);
            this.layoutControlItemDescripcion.TextVisible = false;
            // 
            // layoutControlItemLabelObservaciones
            // 
            this.layoutControlItemLabelObservaciones.Control = this.labelControlObservaciones;
            this.layoutControlItemLabelObservaciones.Location = new System.Drawing.Point(0, 52);
            this.layoutControlItemLabelObservaciones.Name = "layoutControlItemLabelObservaciones";
            this.layoutControlItemLabelObservaciones.Size = new System.Drawing.Size(110, 28);
            this.layoutControlItemLabelObservaciones.TextVisible = false;
            // 
            // layoutControlItemObservaciones
            // 
            this.layoutControlItemObservaciones.Control = this.textEditObservaciones;
            this.layoutControlItemObservaciones.Location = new System.Drawing.Point(110, 52);
            this.layoutControlItemObservaciones.Name = "layoutControlItemObservaciones";
            this.layoutControlItemObservaciones.Size = new System.Drawing.Size(670, 28);
            this.layoutControlItemObservaciones.TextVisible = false;
            // 
            // layoutControlItemGrid
            // 
            this.layoutControlItemGrid.Control = this.gridControlDocumentos;
            this.layoutControlItemGrid.Location = new System.Drawing.Point(0, 80);
            this.layoutControlItemGrid.Name = "layoutControlItemGrid";
            this.layoutControlItemGrid.Size = new System.Drawing.Size(780, 300);
            this.layoutControlItemGrid.TextVisible = false;
            // 
            // DocumentScanForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 552);
            this.Name = "DocumentScanForm";
            this.Text = "Digitalizador de Documentos";
            this.Load += new System.EventHandler(this.DocumentScanForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDocumentos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDocumentos)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageOpciones;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupDocumentos;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAdjuntar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAbrir;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEliminar;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.LabelControl labelControlRFC;
        private DevExpress.XtraEditors.LabelControl labelControlDescripcion;
        private DevExpress.XtraEditors.TextEdit textEditDescripcion;
        private DevExpress.XtraEditors.LabelControl labelControlObservaciones;
        private DevExpress.XtraEditors.TextEdit textEditObservaciones;
        private DevExpress.XtraGrid.GridControl gridControlDocumentos;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDocumentos;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnNumDoc;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDescripcion;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnFileName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnFileType;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnFileSizeDoc;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnObservaciones;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnFecha;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnUsuario;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemRFC;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLabelDescripcion;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemDescripcion;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLabelObservaciones;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemObservaciones;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemGrid;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
