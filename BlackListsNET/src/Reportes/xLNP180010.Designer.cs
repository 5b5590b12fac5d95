namespace BlackListsNET.Forms.Reportes
{
    partial class xLNP180010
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xLNP180010));
            this.ribbonPageHerramientas = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupOpciones = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemActualizar = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCorreo = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExportar = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageGroupDetallesC = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemC_Empresa = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemC_SAT = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageGroupDetallesLN = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemSAT = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDOF = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemNOT = new DevExpress.XtraBars.BarButtonItem();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.gridControlConcentrado = new DevExpress.XtraGrid.GridControl();
            this.gridViewConcentrado = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlConcentrado)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewConcentrado)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ApplicationButtonImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image")));
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemActualizar,
            this.barButtonItemCorreo,
            this.barButtonItemExportar,
            this.barButtonItemC_Empresa,
            this.barButtonItemC_SAT,
            this.barButtonItemSAT,
            this.barButtonItemDOF,
            this.barButtonItemNOT});
            this.RibbonControl.LargeImages = this.imageCollection1;
            this.RibbonControl.MaxItemId = 17;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageHerramientas});
            this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.RibbonControl.SearchEditItem.EditWidth = 150;
            this.RibbonControl.SearchEditItem.Id = -5000;
            this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControl.Size = new System.Drawing.Size(1066, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.gridControlConcentrado);
            this.ClientPanel.Location = new System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new System.Drawing.Size(1066, 526);
            // 
            // GeneralSmallImageCollection
            // 
            this.GeneralSmallImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("GeneralSmallImageCollection.ImageStream")));
            this.GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
            // 
            // ribbonPageHerramientas
            // 
            this.ribbonPageHerramientas.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupOpciones,
            this.ribbonPageGroupDetallesC,
            this.ribbonPageGroupDetallesLN});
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
            this.barButtonItemActualizar.Id = 9;
            this.barButtonItemActualizar.ImageOptions.LargeImageIndex = 0;
            this.barButtonItemActualizar.Name = "barButtonItemActualizar";
            this.barButtonItemActualizar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemActualizar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemActualizar_ItemClick);
            // 
            // barButtonItemCorreo
            // 
            this.barButtonItemCorreo.Caption = "Enviar Correo";
            this.barButtonItemCorreo.Id = 10;
            this.barButtonItemCorreo.ImageOptions.LargeImageIndex = 1;
            this.barButtonItemCorreo.Name = "barButtonItemCorreo";
            this.barButtonItemCorreo.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemCorreo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCorreo_ItemClick);
            // 
            // barButtonItemExportar
            // 
            this.barButtonItemExportar.Caption = "Exportar a Excel";
            this.barButtonItemExportar.Id = 11;
            this.barButtonItemExportar.ImageOptions.LargeImageIndex = 8;
            this.barButtonItemExportar.Name = "barButtonItemExportar";
            this.barButtonItemExportar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemExportar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExportar_ItemClick);
            // 
            // ribbonPageGroupDetallesC
            // 
            this.ribbonPageGroupDetallesC.ItemLinks.Add(this.barButtonItemC_Empresa);
            this.ribbonPageGroupDetallesC.ItemLinks.Add(this.barButtonItemC_SAT);
            this.ribbonPageGroupDetallesC.Name = "ribbonPageGroupDetallesC";
            this.ribbonPageGroupDetallesC.Text = "Comprobantes";
            // 
            // barButtonItemC_Empresa
            // 
            this.barButtonItemC_Empresa.Caption = "Empresa";
            this.barButtonItemC_Empresa.Id = 12;
            this.barButtonItemC_Empresa.ImageOptions.LargeImageIndex = 3;
            this.barButtonItemC_Empresa.Name = "barButtonItemC_Empresa";
            this.barButtonItemC_Empresa.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemC_Empresa.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItemC_Empresa.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemC_Empresa_ItemClick);
            // 
            // barButtonItemC_SAT
            // 
            this.barButtonItemC_SAT.Caption = "SAT";
            this.barButtonItemC_SAT.Id = 13;
            this.barButtonItemC_SAT.ImageOptions.LargeImageIndex = 4;
            this.barButtonItemC_SAT.Name = "barButtonItemC_SAT";
            this.barButtonItemC_SAT.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemC_SAT.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItemC_SAT.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemC_SAT_ItemClick);
            // 
            // ribbonPageGroupDetallesLN
            // 
            this.ribbonPageGroupDetallesLN.ItemLinks.Add(this.barButtonItemSAT);
            this.ribbonPageGroupDetallesLN.ItemLinks.Add(this.barButtonItemDOF);
            this.ribbonPageGroupDetallesLN.ItemLinks.Add(this.barButtonItemNOT);
            this.ribbonPageGroupDetallesLN.Name = "ribbonPageGroupDetallesLN";
            this.ribbonPageGroupDetallesLN.Text = "Listas Negras";
            this.ribbonPageGroupDetallesLN.Visible = false;
            // 
            // barButtonItemSAT
            // 
            this.barButtonItemSAT.Caption = "SAT";
            this.barButtonItemSAT.Id = 14;
            this.barButtonItemSAT.ImageOptions.LargeImageIndex = 5;
            this.barButtonItemSAT.Name = "barButtonItemSAT";
            this.barButtonItemSAT.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemSAT.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButtonItemDOF
            // 
            this.barButtonItemDOF.Caption = "DOF";
            this.barButtonItemDOF.Id = 15;
            this.barButtonItemDOF.ImageOptions.LargeImageIndex = 6;
            this.barButtonItemDOF.Name = "barButtonItemDOF";
            this.barButtonItemDOF.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemDOF.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barButtonItemNOT
            // 
            this.barButtonItemNOT.Caption = "Notificaciones";
            this.barButtonItemNOT.Id = 16;
            this.barButtonItemNOT.ImageOptions.LargeImageIndex = 7;
            this.barButtonItemNOT.Name = "barButtonItemNOT";
            this.barButtonItemNOT.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemNOT.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageSize = new System.Drawing.Size(32, 32);
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "boreport2_32x32.png");
            this.imageCollection1.Images.SetKeyName(1, "mail_32x32.png");
            this.imageCollection1.InsertImage(global::BlackListsNET.Properties.Resources._2, "_2", typeof(global::BlackListsNET.Properties.Resources), 2);
            this.imageCollection1.Images.SetKeyName(2, "_2");
            this.imageCollection1.Images.SetKeyName(3, "Empresa.png");
            this.imageCollection1.Images.SetKeyName(4, "SATNew.png");
            this.imageCollection1.Images.SetKeyName(5, "LogoSATNew.png");
            this.imageCollection1.Images.SetKeyName(6, "LogoDOF.png");
            this.imageCollection1.Images.SetKeyName(7, "LogosNOT.png");
            this.imageCollection1.InsertImage(global::BlackListsNET.Properties.Resources.Excel_32, "Excel_32", typeof(global::BlackListsNET.Properties.Resources), 8);
            this.imageCollection1.Images.SetKeyName(8, "Excel_32");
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
            this.gridViewConcentrado.OptionsPrint.AutoWidth = false;
            this.gridViewConcentrado.OptionsView.ColumnAutoWidth = false;
            this.gridViewConcentrado.OptionsView.ShowFooter = true;
            // 
            // xLNP180010
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1066, 687);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xLNP180010.IconOptions.Icon")));
            this.Name = "xLNP180010";
            this.Text = "Reporte Concentrado";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.xLNP180010_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.xLNP180010_FormClosed);
            this.Load += new System.EventHandler(this.xLNP180010_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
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
        private DevExpress.XtraBars.BarButtonItem barButtonItemC_Empresa;
        private DevExpress.XtraBars.BarButtonItem barButtonItemC_SAT;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSAT;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDOF;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNOT;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupDetallesC;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupDetallesLN;
        private DevExpress.XtraGrid.GridControl gridControlConcentrado;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewConcentrado;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    }
}
