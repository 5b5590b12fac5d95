namespace BlackListsNET.Forms {
    public partial class BlackListVerificationForm : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm {
        private void InitializeComponent() {
            this.components = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(BlackListsNET.Forms.BlackListVerificationForm));
            this.ribbonPageVerificacion = new global::DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupOpciones = new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemVerificar = new global::DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCancelar = new global::DevExpress.XtraBars.BarButtonItem();
            this.VisualizarbarLargeButton = new global::DevExpress.XtraBars.BarButtonItem();
            this.bbEnviarMail = new global::DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAcuse = new global::DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemHistorialO = new global::DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageGroup1 = new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemComprobantesGuardata = new global::DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemComprobantesAuditaNET = new global::DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageGroupRFC = new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.DigitalizacionbarLargeButtonItem = new global::DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageGroupEstatus = new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.EstInvestbarSubItem = new global::DevExpress.XtraBars.BarSubItem();
            this.barButtonItemEstatusG = new global::DevExpress.XtraBars.BarSubItem();
            this.ribbonPageGroup3 = new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.barButtonItemExportar = new global::DevExpress.XtraBars.BarButtonItem();
            this.ExportPDFbarButtonItem = new global::DevExpress.XtraBars.BarButtonItem();
            this.imageCollection1 = new global::DevExpress.Utils.ImageCollection(this.components);
            this.layoutControl1 = new global::DevExpress.XtraLayout.LayoutControl();
            this.LabelFechaDescargaNOT = new global::DevExpress.XtraEditors.LabelControl();
            this.labelControlDateDescargaNOT = new global::DevExpress.XtraEditors.LabelControl();
            this.LabelFechaDescargaDOF = new global::DevExpress.XtraEditors.LabelControl();
            this.labelControlDateDescargaDOF = new global::DevExpress.XtraEditors.LabelControl();
            this.panelControl3 = new global::DevExpress.XtraEditors.PanelControl();
            this.layoutControl4 = new global::DevExpress.XtraLayout.LayoutControl();
            this.textBoxRfcs = new global::System.Windows.Forms.TextBox();
            this.simpleButtonLimpiar = new global::DevExpress.XtraEditors.SimpleButton();
            this.labelControl6 = new global::DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup4 = new global::DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem7 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new global::DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem3 = new global::DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem8 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem4 = new global::DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem5 = new global::DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem9 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.LabelUltimaVerificacion = new global::DevExpress.XtraEditors.LabelControl();
            this.labelControlDateVerificacion = new global::DevExpress.XtraEditors.LabelControl();
            this.LabelFechaDescargaSAT = new global::DevExpress.XtraEditors.LabelControl();
            this.xtraTabControl = new global::DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageResumen = new global::DevExpress.XtraTab.XtraTabPage();
            this.gridControlResumen = new global::DevExpress.XtraGrid.GridControl();
            this.gridViewResumen = new global::DevExpress.XtraGrid.Views.Grid.GridView();
            this.xtraTabPageSAT = new global::DevExpress.XtraTab.XtraTabPage();
            this.gridControlIndividual = new global::DevExpress.XtraGrid.GridControl();
            this.gridViewIndividual = new global::DevExpress.XtraGrid.Views.Grid.GridView();
            this.repositoryItemCheckEditAdjuntoIndividual = new global::DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEditMarcarIndividual = new global::DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.xtraTabPageDOF = new global::DevExpress.XtraTab.XtraTabPage();
            this.layoutControl5 = new global::DevExpress.XtraLayout.LayoutControl();
            this.gridControlDOF = new global::DevExpress.XtraGrid.GridControl();
            this.gridViewDOF = new global::DevExpress.XtraGrid.Views.Grid.GridView();
            this.layoutControlGroup5 = new global::DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem4 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.xtraTabPageNot = new global::DevExpress.XtraTab.XtraTabPage();
            this.layoutControl6 = new global::DevExpress.XtraLayout.LayoutControl();
            this.gridControlNotificaciones = new global::DevExpress.XtraGrid.GridControl();
            this.gridViewNotificaciones = new global::DevExpress.XtraGrid.Views.Grid.GridView();
            this.layoutControlGroup6 = new global::DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem2 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.labelDescargaSAT = new global::DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup1 = new global::DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem6 = new global::DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem11 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem7 = new global::DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem10 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem12 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem13 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem8 = new global::DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new global::DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem6 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem14 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem15 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem16 = new global::DevExpress.XtraLayout.LayoutControlItem();
            this.repositoryItemCheckedComboBoxEditMarcar = new global::DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.simpleSeparator1 = new global::DevExpress.XtraLayout.SimpleSeparator();
            this.imageCollection2 = new global::DevExpress.Utils.ImageCollection(this.components);
            ((global::System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControl4)).BeginInit();
            this.layoutControl4.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
            this.xtraTabControl.SuspendLayout();
            this.xtraTabPageResumen.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridControlResumen)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridViewResumen)).BeginInit();
            this.xtraTabPageSAT.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridControlIndividual)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridViewIndividual)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditAdjuntoIndividual)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditMarcarIndividual)).BeginInit();
            this.xtraTabPageDOF.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControl5)).BeginInit();
            this.layoutControl5.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridControlDOF)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridViewDOF)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlGroup5)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            this.xtraTabPageNot.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControl6)).BeginInit();
            this.layoutControl6.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridControlNotificaciones)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridViewNotificaciones)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlGroup6)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditMarcar)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.imageCollection2)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ApplicationButtonImageOptions.Image = ((global::System.Drawing.Image)(resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image")));
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new global::DevExpress.XtraBars.BarItem[] {
            this.barButtonItemCancelar,
            this.barButtonItemVerificar,
            this.barButtonItemExportar,
            this.VisualizarbarLargeButton,
            this.bbEnviarMail,
            this.DigitalizacionbarLargeButtonItem,
            this.ExportPDFbarButtonItem,
            this.EstInvestbarSubItem,
            this.barButtonItemComprobantesGuardata,
            this.barButtonItemComprobantesAuditaNET,
            this.barButtonItemAcuse,
            this.barButtonItemHistorialO,
            this.barButtonItemEstatusG});
            this.RibbonControl.LargeImages = this.imageCollection2;
            this.RibbonControl.MaxItemId = 30;
            this.RibbonControl.Pages.AddRange(new global::DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageVerificacion});
            this.RibbonControl.SearchEditItem.Alignment = global::DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.RibbonControl.SearchEditItem.EditWidth = 150;
            this.RibbonControl.SearchEditItem.Id = -5000;
            this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = global::DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControl.Size = new global::System.Drawing.Size(865, 130);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.layoutControl1);
            this.ClientPanel.Location = new global::System.Drawing.Point(0, 130);
            this.ClientPanel.Size = new global::System.Drawing.Size(865, 438);
            // 
            // GeneralSmallImageCollection
            // 
            this.GeneralSmallImageCollection.ImageStream = ((global::DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("GeneralSmallImageCollection.ImageStream")));
            this.GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
            // 
            // ribbonPageVerificacion
            // 
            this.ribbonPageVerificacion.Groups.AddRange(new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupOpciones,
            this.ribbonPageGroup1,
            this.ribbonPageGroupRFC,
            this.ribbonPageGroupEstatus,
            this.ribbonPageGroup3});
            this.ribbonPageVerificacion.Name = "ribbonPageVerificacion";
            this.ribbonPageVerificacion.Text = "Opciones";
            // 
            // ribbonPageGroupOpciones
            // 
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.barButtonItemVerificar);
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.barButtonItemCancelar);
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.VisualizarbarLargeButton);
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.bbEnviarMail);
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.barButtonItemAcuse);
            this.ribbonPageGroupOpciones.ItemLinks.Add(this.barButtonItemHistorialO);
            this.ribbonPageGroupOpciones.Name = "ribbonPageGroupOpciones";
            this.ribbonPageGroupOpciones.Text = "Verificar";
            // 
            // barButtonItemVerificar
            // 
            this.barButtonItemVerificar.Caption = "Verificar";
            this.barButtonItemVerificar.Id = 10;
            this.barButtonItemVerificar.ImageOptions.LargeImageIndex = 1;
            this.barButtonItemVerificar.Name = "barButtonItemVerificar";
            this.barButtonItemVerificar.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemVerificar.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemVerificar_ItemClick);
            // 
            // barButtonItemCancelar
            // 
            this.barButtonItemCancelar.Caption = "Cancelar";
            this.barButtonItemCancelar.Id = 9;
            this.barButtonItemCancelar.ImageOptions.LargeImageIndex = 0;
            this.barButtonItemCancelar.Name = "barButtonItemCancelar";
            this.barButtonItemCancelar.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemCancelar.Visibility = global::DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // VisualizarbarLargeButton
            // 
            this.VisualizarbarLargeButton.Caption = "Visualizar";
            this.VisualizarbarLargeButton.Id = 12;
            this.VisualizarbarLargeButton.ImageOptions.LargeImageIndex = 5;
            this.VisualizarbarLargeButton.Name = "VisualizarbarLargeButton";
            this.VisualizarbarLargeButton.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.VisualizarbarLargeButton.Visibility = global::DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // bbEnviarMail
            // 
            this.bbEnviarMail.Caption = "Enviar Correo";
            this.bbEnviarMail.Id = 13;
            this.bbEnviarMail.ImageOptions.LargeImageIndex = 4;
            this.bbEnviarMail.Name = "bbEnviarMail";
            this.bbEnviarMail.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.bbEnviarMail.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.bbEnviarMail_ItemClick);
            // 
            // barButtonItemAcuse
            // 
            this.barButtonItemAcuse.Caption = "Acuse de Verificación";
            this.barButtonItemAcuse.Enabled = false;
            this.barButtonItemAcuse.Id = 26;
            this.barButtonItemAcuse.ImageOptions.LargeImageIndex = 2;
            this.barButtonItemAcuse.Name = "barButtonItemAcuse";
            this.barButtonItemAcuse.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemAcuse.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAcuse_ItemClick);
            // 
            // barButtonItemHistorialO
            // 
            this.barButtonItemHistorialO.Caption = "Historial Oficios.";
            this.barButtonItemHistorialO.Id = 27;
            this.barButtonItemHistorialO.ImageOptions.LargeImageIndex = 3;
            this.barButtonItemHistorialO.Name = "barButtonItemHistorialO";
            this.barButtonItemHistorialO.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemHistorialO.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemHistorialO_ItemClick);
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemComprobantesGuardata);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonItemComprobantesAuditaNET);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "Ver Comprobantes";
            // 
            // barButtonItemComprobantesGuardata
            // 
            this.barButtonItemComprobantesGuardata.Caption = "Empresa";
            this.barButtonItemComprobantesGuardata.Id = 24;
            this.barButtonItemComprobantesGuardata.ImageOptions.LargeImageIndex = 9;
            this.barButtonItemComprobantesGuardata.Name = "barButtonItemComprobantesGuardata";
            this.barButtonItemComprobantesGuardata.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemComprobantesGuardata.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemComprobantesGuardata_ItemClick);
            // 
            // barButtonItemComprobantesAuditaNET
            // 
            this.barButtonItemComprobantesAuditaNET.Caption = "SAT";
            this.barButtonItemComprobantesAuditaNET.Id = 25;
            this.barButtonItemComprobantesAuditaNET.ImageOptions.LargeImageIndex = 8;
            this.barButtonItemComprobantesAuditaNET.Name = "barButtonItemComprobantesAuditaNET";
            this.barButtonItemComprobantesAuditaNET.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemComprobantesAuditaNET.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemComprobantesAuditaNET_ItemClick);
            // 
            // ribbonPageGroupRFC
            // 
            this.ribbonPageGroupRFC.ItemLinks.Add(this.DigitalizacionbarLargeButtonItem);
            this.ribbonPageGroupRFC.Name = "ribbonPageGroupRFC";
            this.ribbonPageGroupRFC.Text = "RFC";
            // 
            // DigitalizacionbarLargeButtonItem
            // 
            this.DigitalizacionbarLargeButtonItem.Caption = "Digitalizador";
            this.DigitalizacionbarLargeButtonItem.Enabled = false;
            this.DigitalizacionbarLargeButtonItem.Id = 18;
            this.DigitalizacionbarLargeButtonItem.ImageOptions.LargeImageIndex = 7;
            this.DigitalizacionbarLargeButtonItem.Name = "DigitalizacionbarLargeButtonItem";
            this.DigitalizacionbarLargeButtonItem.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.DigitalizacionbarLargeButtonItem.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.DigitalizacionbarLargeButtonItem_ItemClick);
            // 
            // ribbonPageGroupEstatus
            // 
            this.ribbonPageGroupEstatus.ItemLinks.Add(this.EstInvestbarSubItem);
            this.ribbonPageGroupEstatus.ItemLinks.Add(this.barButtonItemEstatusG);
            this.ribbonPageGroupEstatus.Name = "ribbonPageGroupEstatus";
            this.ribbonPageGroupEstatus.Text = "Estatus Investigacion";
            // 
            // EstInvestbarSubItem
            // 
            this.EstInvestbarSubItem.Caption = "Individual";
            this.EstInvestbarSubItem.Enabled = false;
            this.EstInvestbarSubItem.Id = 23;
            this.EstInvestbarSubItem.ImageOptions.LargeImageIndex = 6;
            this.EstInvestbarSubItem.Name = "EstInvestbarSubItem";
            this.EstInvestbarSubItem.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            // 
            // barButtonItemEstatusG
            // 
            this.barButtonItemEstatusG.Caption = "General";
            this.barButtonItemEstatusG.Id = 29;
            this.barButtonItemEstatusG.ImageOptions.LargeImageIndex = 11;
            this.barButtonItemEstatusG.Name = "barButtonItemEstatusG";
            this.barButtonItemEstatusG.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            // 
            // ribbonPageGroup3
            // 
            this.ribbonPageGroup3.ItemLinks.Add(this.barButtonItemExportar);
            this.ribbonPageGroup3.ItemLinks.Add(this.ExportPDFbarButtonItem);
            this.ribbonPageGroup3.Name = "ribbonPageGroup3";
            this.ribbonPageGroup3.Text = "Exportar";
            // 
            // barButtonItemExportar
            // 
            this.barButtonItemExportar.Caption = "Exportar Excel";
            this.barButtonItemExportar.Id = 11;
            this.barButtonItemExportar.ImageOptions.LargeImageIndex = 10;
            this.barButtonItemExportar.Name = "barButtonItemExportar";
            this.barButtonItemExportar.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.barButtonItemExportar.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExportar_ItemClick);
            // 
            // ExportPDFbarButtonItem
            // 
            this.ExportPDFbarButtonItem.Caption = "Exportar PDF";
            this.ExportPDFbarButtonItem.Id = 20;
            this.ExportPDFbarButtonItem.ImageOptions.LargeImageIndex = 16;
            this.ExportPDFbarButtonItem.Name = "ExportPDFbarButtonItem";
            this.ExportPDFbarButtonItem.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.ExportPDFbarButtonItem.Visibility = global::DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageSize = new global::System.Drawing.Size(32, 32);
            this.imageCollection1.ImageStream = ((global::DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "cancel_32x32.png");
            this.imageCollection1.Images.SetKeyName(1, "play_32x32.png");
            this.imageCollection1.Images.SetKeyName(2, "22.png");
            this.imageCollection1.Images.SetKeyName(3, "Reports-icon.png");
            this.imageCollection1.Images.SetKeyName(4, "emailtemplate_32x32.png");
            this.imageCollection1.Images.SetKeyName(5, "preview_32x32.png");
            this.imageCollection1.Images.SetKeyName(6, "editcontact_32x32.png");
            this.imageCollection1.Images.SetKeyName(7, "Scanner.png");
            this.imageCollection1.Images.SetKeyName(8, "SATNew.png");
            this.imageCollection1.Images.SetKeyName(9, "Empresa.png");
            this.imageCollection1.Images.SetKeyName(10, "2.png");
            this.imageCollection1.Images.SetKeyName(11, "contact_32x32.png");
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.LabelFechaDescargaNOT);
            this.layoutControl1.Controls.Add(this.labelControlDateDescargaNOT);
            this.layoutControl1.Controls.Add(this.LabelFechaDescargaDOF);
            this.layoutControl1.Controls.Add(this.labelControlDateDescargaDOF);
            this.layoutControl1.Controls.Add(this.panelControl3);
            this.layoutControl1.Controls.Add(this.LabelUltimaVerificacion);
            this.layoutControl1.Controls.Add(this.labelControlDateVerificacion);
            this.layoutControl1.Controls.Add(this.LabelFechaDescargaSAT);
            this.layoutControl1.Controls.Add(this.xtraTabControl);
            this.layoutControl1.Controls.Add(this.labelDescargaSAT);
            this.layoutControl1.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new global::System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new global::System.Drawing.Rectangle(1045, 416, 650, 400);
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new global::System.Drawing.Size(865, 438);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // LabelFechaDescargaNOT
            // 
            this.LabelFechaDescargaNOT.Appearance.Font = new global::System.Drawing.Font("Tahoma", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelFechaDescargaNOT.Appearance.Options.UseFont = true;
            this.LabelFechaDescargaNOT.Location = new global::System.Drawing.Point(223, 19);
            this.LabelFechaDescargaNOT.Name = "LabelFechaDescargaNOT";
            this.LabelFechaDescargaNOT.Size = new global::System.Drawing.Size(177, 13);
            this.LabelFechaDescargaNOT.StyleController = this.layoutControl1;
            this.LabelFechaDescargaNOT.TabIndex = 16;
            this.LabelFechaDescargaNOT.Text = "Ultima Descarga Notificaciones:";
            // 
            // labelControlDateDescargaNOT
            // 
            this.labelControlDateDescargaNOT.Location = new global::System.Drawing.Point(404, 19);
            this.labelControlDateDescargaNOT.Name = "labelControlDateDescargaNOT";
            this.labelControlDateDescargaNOT.Size = new global::System.Drawing.Size(162, 13);
            this.labelControlDateDescargaNOT.StyleController = this.layoutControl1;
            this.labelControlDateDescargaNOT.TabIndex = 15;
            this.labelControlDateDescargaNOT.Text = "                                                      ";
            // 
            // LabelFechaDescargaDOF
            // 
            this.LabelFechaDescargaDOF.Appearance.Font = new global::System.Drawing.Font("Tahoma", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelFechaDescargaDOF.Appearance.Options.UseFont = true;
            this.LabelFechaDescargaDOF.Location = new global::System.Drawing.Point(570, 19);
            this.LabelFechaDescargaDOF.Name = "LabelFechaDescargaDOF";
            this.LabelFechaDescargaDOF.Size = new global::System.Drawing.Size(121, 13);
            this.LabelFechaDescargaDOF.StyleController = this.layoutControl1;
            this.LabelFechaDescargaDOF.TabIndex = 14;
            this.LabelFechaDescargaDOF.Text = "Ultima Descarga DOF:";
            // 
            // labelControlDateDescargaDOF
            // 
            this.labelControlDateDescargaDOF.AutoSizeMode = global::DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControlDateDescargaDOF.Location = new global::System.Drawing.Point(695, 19);
            this.labelControlDateDescargaDOF.Name = "labelControlDateDescargaDOF";
            this.labelControlDateDescargaDOF.Size = new global::System.Drawing.Size(168, 13);
            this.labelControlDateDescargaDOF.StyleController = this.layoutControl1;
            this.labelControlDateDescargaDOF.TabIndex = 13;
            this.labelControlDateDescargaDOF.Text = "                                                        ";
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.layoutControl4);
            this.panelControl3.Location = new global::System.Drawing.Point(2, 56);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new global::System.Drawing.Size(200, 380);
            this.panelControl3.TabIndex = 6;
            // 
            // layoutControl4
            // 
            this.layoutControl4.Controls.Add(this.textBoxRfcs);
            this.layoutControl4.Controls.Add(this.simpleButtonLimpiar);
            this.layoutControl4.Controls.Add(this.labelControl6);
            this.layoutControl4.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.layoutControl4.Location = new global::System.Drawing.Point(2, 2);
            this.layoutControl4.Name = "layoutControl4";
            this.layoutControl4.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new global::System.Drawing.Rectangle(1012, 381, 650, 400);
            this.layoutControl4.Root = this.layoutControlGroup4;
            this.layoutControl4.Size = new global::System.Drawing.Size(196, 376);
            this.layoutControl4.TabIndex = 0;
            this.layoutControl4.Text = "layoutControl4";
            // 
            // textBoxRfcs
            // 
            this.textBoxRfcs.Location = new global::System.Drawing.Point(7, 50);
            this.textBoxRfcs.MaxLength = 16000000;
            this.textBoxRfcs.Multiline = true;
            this.textBoxRfcs.Name = "textBoxRfcs";
            this.textBoxRfcs.ScrollBars = global::System.Windows.Forms.ScrollBars.Both;
            this.textBoxRfcs.Size = new global::System.Drawing.Size(182, 319);
            this.textBoxRfcs.TabIndex = 6;
            // 
            // simpleButtonLimpiar
            // 
            this.simpleButtonLimpiar.Location = new global::System.Drawing.Point(33, 24);
            this.simpleButtonLimpiar.Name = "simpleButtonLimpiar";
            this.simpleButtonLimpiar.Size = new global::System.Drawing.Size(134, 22);
            this.simpleButtonLimpiar.StyleController = this.layoutControl4;
            this.simpleButtonLimpiar.TabIndex = 5;
            this.simpleButtonLimpiar.Text = "Limpiar";
            this.simpleButtonLimpiar.Click += new global::System.EventHandler(this.simpleButtonLimpiar_Click);
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.Font = new global::System.Drawing.Font("Tahoma", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl6.Appearance.Options.UseFont = true;
            this.labelControl6.Location = new global::System.Drawing.Point(59, 7);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new global::System.Drawing.Size(74, 13);
            this.labelControl6.StyleController = this.layoutControl4;
            this.labelControl6.TabIndex = 4;
            this.labelControl6.Text = "Buscar RFC\'s:";
            // 
            // layoutControlGroup4
            // 
            this.layoutControlGroup4.EnableIndentsWithoutBorders = global::DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup4.GroupBordersVisible = false;
            this.layoutControlGroup4.Items.AddRange(new global::DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem7,
            this.emptySpaceItem1,
            this.emptySpaceItem3,
            this.layoutControlItem8,
            this.emptySpaceItem4,
            this.emptySpaceItem5,
            this.layoutControlItem9});
            this.layoutControlGroup4.Name = "Root";
            this.layoutControlGroup4.Padding = new global::DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlGroup4.Size = new global::System.Drawing.Size(196, 376);
            this.layoutControlGroup4.TextVisible = false;
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.labelControl6;
            this.layoutControlItem7.Location = new global::System.Drawing.Point(52, 0);
            this.layoutControlItem7.MaxSize = new global::System.Drawing.Size(78, 17);
            this.layoutControlItem7.MinSize = new global::System.Drawing.Size(78, 17);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new global::System.Drawing.Size(78, 17);
            this.layoutControlItem7.SizeConstraintsType = global::DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem7.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem7.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new global::System.Drawing.Point(0, 0);
            this.emptySpaceItem1.MaxSize = new global::System.Drawing.Size(52, 17);
            this.emptySpaceItem1.MinSize = new global::System.Drawing.Size(52, 17);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new global::System.Drawing.Size(52, 17);
            this.emptySpaceItem1.SizeConstraintsType = global::DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.TextSize = new global::System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new global::System.Drawing.Point(130, 0);
            this.emptySpaceItem3.MaxSize = new global::System.Drawing.Size(56, 17);
            this.emptySpaceItem3.MinSize = new global::System.Drawing.Size(56, 17);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new global::System.Drawing.Size(56, 17);
            this.emptySpaceItem3.SizeConstraintsType = global::DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem3.TextSize = new global::System.Drawing.Size(0, 0);
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = this.simpleButtonLimpiar;
            this.layoutControlItem8.Location = new global::System.Drawing.Point(26, 17);
            this.layoutControlItem8.MaxSize = new global::System.Drawing.Size(138, 26);
            this.layoutControlItem8.MinSize = new global::System.Drawing.Size(138, 26);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new global::System.Drawing.Size(138, 26);
            this.layoutControlItem8.SizeConstraintsType = global::DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem8.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem8.TextVisible = false;
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.Location = new global::System.Drawing.Point(0, 17);
            this.emptySpaceItem4.MaxSize = new global::System.Drawing.Size(26, 26);
            this.emptySpaceItem4.MinSize = new global::System.Drawing.Size(26, 26);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new global::System.Drawing.Size(26, 26);
            this.emptySpaceItem4.SizeConstraintsType = global::DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem4.TextSize = new global::System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.Location = new global::System.Drawing.Point(164, 17);
            this.emptySpaceItem5.MaxSize = new global::System.Drawing.Size(22, 26);
            this.emptySpaceItem5.MinSize = new global::System.Drawing.Size(22, 26);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new global::System.Drawing.Size(22, 26);
            this.emptySpaceItem5.SizeConstraintsType = global::DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem5.TextSize = new global::System.Drawing.Size(0, 0);
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.textBoxRfcs;
            this.layoutControlItem9.Location = new global::System.Drawing.Point(0, 43);
            this.layoutControlItem9.MaxSize = new global::System.Drawing.Size(186, 0);
            this.layoutControlItem9.MinSize = new global::System.Drawing.Size(186, 24);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new global::System.Drawing.Size(186, 323);
            this.layoutControlItem9.SizeConstraintsType = global::DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem9.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem9.TextVisible = false;
            // 
            // LabelUltimaVerificacion
            // 
            this.LabelUltimaVerificacion.Appearance.Font = new global::System.Drawing.Font("Tahoma", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelUltimaVerificacion.Appearance.Options.UseFont = true;
            this.LabelUltimaVerificacion.Appearance.Options.UseTextOptions = true;
            this.LabelUltimaVerificacion.Appearance.TextOptions.HAlignment = global::DevExpress.Utils.HorzAlignment.Far;
            this.LabelUltimaVerificacion.ImageAlignToText = global::DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.LabelUltimaVerificacion.Location = new global::System.Drawing.Point(215, 2);
            this.LabelUltimaVerificacion.Name = "LabelUltimaVerificacion";
            this.LabelUltimaVerificacion.Size = new global::System.Drawing.Size(168, 13);
            this.LabelUltimaVerificacion.StyleController = this.layoutControl1;
            this.LabelUltimaVerificacion.TabIndex = 12;
            this.LabelUltimaVerificacion.Text = "Última verificación:";
            // 
            // labelControlDateVerificacion
            // 
            this.labelControlDateVerificacion.Location = new global::System.Drawing.Point(387, 2);
            this.labelControlDateVerificacion.Name = "labelControlDateVerificacion";
            this.labelControlDateVerificacion.Size = new global::System.Drawing.Size(148, 13);
            this.labelControlDateVerificacion.StyleController = this.layoutControl1;
            this.labelControlDateVerificacion.TabIndex = 11;
            // 
            // LabelFechaDescargaSAT
            // 
            this.LabelFechaDescargaSAT.Location = new global::System.Drawing.Point(710, 2);
            this.LabelFechaDescargaSAT.Name = "LabelFechaDescargaSAT";
            this.LabelFechaDescargaSAT.Size = new global::System.Drawing.Size(122, 13);
            this.LabelFechaDescargaSAT.StyleController = this.layoutControl1;
            this.LabelFechaDescargaSAT.TabIndex = 10;
            // 
            // xtraTabControl
            // 
            this.xtraTabControl.Location = new global::System.Drawing.Point(206, 56);
            this.xtraTabControl.Name = "xtraTabControl";
            this.xtraTabControl.SelectedTabPage = this.xtraTabPageResumen;
            this.xtraTabControl.Size = new global::System.Drawing.Size(657, 380);
            this.xtraTabControl.TabIndex = 4;
            this.xtraTabControl.TabPages.AddRange(new global::DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageResumen,
            this.xtraTabPageSAT,
            this.xtraTabPageDOF,
            this.xtraTabPageNot});
            this.xtraTabControl.SelectedPageChanged += new global::DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControl_SelectedPageChanged);
            // 
            // xtraTabPageResumen
            // 
            this.xtraTabPageResumen.Controls.Add(this.gridControlResumen);
            this.xtraTabPageResumen.Name = "xtraTabPageResumen";
            this.xtraTabPageResumen.Size = new global::System.Drawing.Size(651, 352);
            this.xtraTabPageResumen.Text = "Resumen";
            // 
            // gridControlResumen
            // 
            this.gridControlResumen.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.gridControlResumen.Location = new global::System.Drawing.Point(0, 0);
            this.gridControlResumen.MainView = this.gridViewResumen;
            this.gridControlResumen.MenuManager = this.RibbonControl;
            this.gridControlResumen.Name = "gridControlResumen";
            this.gridControlResumen.Size = new global::System.Drawing.Size(651, 352);
            this.gridControlResumen.TabIndex = 0;
            this.gridControlResumen.ViewCollection.AddRange(new global::DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewResumen});
            // 
            // gridViewResumen
            // 
            this.gridViewResumen.GridControl = this.gridControlResumen;
            this.gridViewResumen.Name = "gridViewResumen";
            this.gridViewResumen.OptionsBehavior.Editable = false;
            this.gridViewResumen.OptionsFind.AlwaysVisible = true;
            this.gridViewResumen.OptionsPrint.AutoWidth = false;
            this.gridViewResumen.OptionsView.ColumnAutoWidth = false;
            this.gridViewResumen.OptionsView.ShowFooter = true;
            // 
            // xtraTabPageSAT
            // 
            this.xtraTabPageSAT.Controls.Add(this.gridControlIndividual);
            this.xtraTabPageSAT.Name = "xtraTabPageSAT";
            this.xtraTabPageSAT.Size = new global::System.Drawing.Size(651, 350);
            this.xtraTabPageSAT.Text = "SAT";
            // 
            // gridControlIndividual
            // 
            this.gridControlIndividual.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.gridControlIndividual.Location = new global::System.Drawing.Point(0, 0);
            this.gridControlIndividual.MainView = this.gridViewIndividual;
            this.gridControlIndividual.MenuManager = this.RibbonControl;
            this.gridControlIndividual.Name = "gridControlIndividual";
            this.gridControlIndividual.RepositoryItems.AddRange(new global::DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEditAdjuntoIndividual,
            this.repositoryItemCheckEditMarcarIndividual});
            this.gridControlIndividual.Size = new global::System.Drawing.Size(651, 350);
            this.gridControlIndividual.TabIndex = 6;
            this.gridControlIndividual.ViewCollection.AddRange(new global::DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewIndividual});
            // 
            // gridViewIndividual
            // 
            this.gridViewIndividual.GridControl = this.gridControlIndividual;
            this.gridViewIndividual.Name = "gridViewIndividual";
            this.gridViewIndividual.OptionsBehavior.Editable = false;
            this.gridViewIndividual.OptionsFind.AlwaysVisible = true;
            this.gridViewIndividual.OptionsPrint.AutoWidth = false;
            this.gridViewIndividual.OptionsView.ColumnAutoWidth = false;
            this.gridViewIndividual.OptionsView.ShowFooter = true;
            // 
            // repositoryItemCheckEditAdjuntoIndividual
            // 
            this.repositoryItemCheckEditAdjuntoIndividual.AutoHeight = false;
            this.repositoryItemCheckEditAdjuntoIndividual.CheckStyle = global::DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.repositoryItemCheckEditAdjuntoIndividual.ImageOptions.ImageChecked = global::BlackListsNET.Properties.Resources.icon_attachment;
            this.repositoryItemCheckEditAdjuntoIndividual.ImageOptions.ImageGrayed = global::BlackListsNET.Properties.Resources.Disable;
            this.repositoryItemCheckEditAdjuntoIndividual.ImageOptions.ImageUnchecked = global::BlackListsNET.Properties.Resources.Disable;
            this.repositoryItemCheckEditAdjuntoIndividual.Name = "repositoryItemCheckEditAdjuntoIndividual";
            // 
            // repositoryItemCheckEditMarcarIndividual
            // 
            this.repositoryItemCheckEditMarcarIndividual.AutoHeight = false;
            this.repositoryItemCheckEditMarcarIndividual.Name = "repositoryItemCheckEditMarcarIndividual";
            // 
            // xtraTabPageDOF
            // 
            this.xtraTabPageDOF.Controls.Add(this.layoutControl5);
            this.xtraTabPageDOF.Name = "xtraTabPageDOF";
            this.xtraTabPageDOF.Size = new global::System.Drawing.Size(651, 350);
            this.xtraTabPageDOF.Text = "Diario Oficial de la Federación (DOF)";
            // 
            // layoutControl5
            // 
            this.layoutControl5.Controls.Add(this.gridControlDOF);
            this.layoutControl5.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.layoutControl5.Location = new global::System.Drawing.Point(0, 0);
            this.layoutControl5.Name = "layoutControl5";
            this.layoutControl5.Root = this.layoutControlGroup5;
            this.layoutControl5.Size = new global::System.Drawing.Size(651, 350);
            this.layoutControl5.TabIndex = 0;
            this.layoutControl5.Text = "layoutControl5";
            // 
            // gridControlDOF
            // 
            this.gridControlDOF.Location = new global::System.Drawing.Point(2, 2);
            this.gridControlDOF.MainView = this.gridViewDOF;
            this.gridControlDOF.MenuManager = this.RibbonControl;
            this.gridControlDOF.Name = "gridControlDOF";
            this.gridControlDOF.Size = new global::System.Drawing.Size(647, 346);
            this.gridControlDOF.TabIndex = 4;
            this.gridControlDOF.ViewCollection.AddRange(new global::DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDOF});
            // 
            // gridViewDOF
            // 
            this.gridViewDOF.GridControl = this.gridControlDOF;
            this.gridViewDOF.Name = "gridViewDOF";
            this.gridViewDOF.OptionsBehavior.Editable = false;
            this.gridViewDOF.OptionsFind.AlwaysVisible = true;
            this.gridViewDOF.OptionsPrint.AutoWidth = false;
            this.gridViewDOF.OptionsView.ColumnAutoWidth = false;
            this.gridViewDOF.OptionsView.ShowFooter = true;
            // 
            // layoutControlGroup5
            // 
            this.layoutControlGroup5.EnableIndentsWithoutBorders = global::DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup5.GroupBordersVisible = false;
            this.layoutControlGroup5.Items.AddRange(new global::DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem4});
            this.layoutControlGroup5.Name = "layoutControlGroup5";
            this.layoutControlGroup5.Padding = new global::DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup5.Size = new global::System.Drawing.Size(651, 350);
            this.layoutControlGroup5.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.gridControlDOF;
            this.layoutControlItem4.Location = new global::System.Drawing.Point(0, 0);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new global::System.Drawing.Size(651, 350);
            this.layoutControlItem4.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // xtraTabPageNot
            // 
            this.xtraTabPageNot.Controls.Add(this.layoutControl6);
            this.xtraTabPageNot.Name = "xtraTabPageNot";
            this.xtraTabPageNot.Size = new global::System.Drawing.Size(651, 350);
            this.xtraTabPageNot.Text = "Notificaciones";
            // 
            // layoutControl6
            // 
            this.layoutControl6.Controls.Add(this.gridControlNotificaciones);
            this.layoutControl6.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.layoutControl6.Location = new global::System.Drawing.Point(0, 0);
            this.layoutControl6.Name = "layoutControl6";
            this.layoutControl6.Root = this.layoutControlGroup6;
            this.layoutControl6.Size = new global::System.Drawing.Size(651, 350);
            this.layoutControl6.TabIndex = 0;
            this.layoutControl6.Text = "layoutControl6";
            // 
            // gridControlNotificaciones
            // 
            this.gridControlNotificaciones.Location = new global::System.Drawing.Point(2, 2);
            this.gridControlNotificaciones.MainView = this.gridViewNotificaciones;
            this.gridControlNotificaciones.MenuManager = this.RibbonControl;
            this.gridControlNotificaciones.Name = "gridControlNotificaciones";
            this.gridControlNotificaciones.Size = new global::System.Drawing.Size(647, 346);
            this.gridControlNotificaciones.TabIndex = 4;
            this.gridControlNotificaciones.ViewCollection.AddRange(new global::DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewNotificaciones});
            // 
            // gridViewNotificaciones
            // 
            this.gridViewNotificaciones.GridControl = this.gridControlNotificaciones;
            this.gridViewNotificaciones.Name = "gridViewNotificaciones";
            this.gridViewNotificaciones.OptionsBehavior.Editable = false;
            this.gridViewNotificaciones.OptionsFind.AlwaysVisible = true;
            this.gridViewNotificaciones.OptionsPrint.AutoWidth = false;
            this.gridViewNotificaciones.OptionsView.ColumnAutoWidth = false;
            this.gridViewNotificaciones.OptionsView.ShowFooter = true;
            // 
            // layoutControlGroup6
            // 
            this.layoutControlGroup6.EnableIndentsWithoutBorders = global::DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup6.GroupBordersVisible = false;
            this.layoutControlGroup6.Items.AddRange(new global::DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2});
            this.layoutControlGroup6.Name = "layoutControlGroup6";
            this.layoutControlGroup6.Padding = new global::DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup6.Size = new global::System.Drawing.Size(651, 350);
            this.layoutControlGroup6.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.gridControlNotificaciones;
            this.layoutControlItem2.Location = new global::System.Drawing.Point(0, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new global::System.Drawing.Size(651, 350);
            this.layoutControlItem2.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // labelDescargaSAT
            // 
            this.labelDescargaSAT.Appearance.Font = new global::System.Drawing.Font("Tahoma", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDescargaSAT.Appearance.Options.UseFont = true;
            this.labelDescargaSAT.Location = new global::System.Drawing.Point(539, 2);
            this.labelDescargaSAT.Name = "labelDescargaSAT";
            this.labelDescargaSAT.Size = new global::System.Drawing.Size(167, 13);
            this.labelDescargaSAT.StyleController = this.layoutControl1;
            this.labelDescargaSAT.TabIndex = 9;
            this.labelDescargaSAT.Text = "Fecha de Actualizacion Listas:";
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = global::DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new global::DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.emptySpaceItem6,
            this.layoutControlItem11,
            this.emptySpaceItem7,
            this.layoutControlItem10,
            this.layoutControlItem12,
            this.layoutControlItem13,
            this.layoutControlItem3,
            this.emptySpaceItem8,
            this.emptySpaceItem2,
            this.layoutControlItem6,
            this.layoutControlItem14,
            this.layoutControlItem15,
            this.layoutControlItem16});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Padding = new global::DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new global::System.Drawing.Size(865, 438);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.xtraTabControl;
            this.layoutControlItem1.Location = new global::System.Drawing.Point(204, 54);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new global::System.Drawing.Size(661, 384);
            this.layoutControlItem1.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // emptySpaceItem6
            // 
            this.emptySpaceItem6.AllowHotTrack = false;
            this.emptySpaceItem6.Location = new global::System.Drawing.Point(0, 0);
            this.emptySpaceItem6.Name = "emptySpaceItem6";
            this.emptySpaceItem6.Size = new global::System.Drawing.Size(213, 17);
            this.emptySpaceItem6.TextSize = new global::System.Drawing.Size(0, 0);
            // 
            // layoutControlItem11
            // 
            this.layoutControlItem11.Control = this.labelDescargaSAT;
            this.layoutControlItem11.Location = new global::System.Drawing.Point(537, 0);
            this.layoutControlItem11.Name = "layoutControlItem11";
            this.layoutControlItem11.Size = new global::System.Drawing.Size(171, 17);
            this.layoutControlItem11.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem11.TextVisible = false;
            // 
            // emptySpaceItem7
            // 
            this.emptySpaceItem7.AllowHotTrack = false;
            this.emptySpaceItem7.Location = new global::System.Drawing.Point(834, 0);
            this.emptySpaceItem7.MaxSize = new global::System.Drawing.Size(31, 17);
            this.emptySpaceItem7.MinSize = new global::System.Drawing.Size(31, 17);
            this.emptySpaceItem7.Name = "emptySpaceItem7";
            this.emptySpaceItem7.Size = new global::System.Drawing.Size(31, 17);
            this.emptySpaceItem7.SizeConstraintsType = global::DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem7.TextSize = new global::System.Drawing.Size(0, 0);
            // 
            // layoutControlItem10
            // 
            this.layoutControlItem10.Control = this.LabelFechaDescargaSAT;
            this.layoutControlItem10.Location = new global::System.Drawing.Point(708, 0);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new global::System.Drawing.Size(126, 17);
            this.layoutControlItem10.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem10.TextVisible = false;
            // 
            // layoutControlItem12
            // 
            this.layoutControlItem12.Control = this.labelControlDateVerificacion;
            this.layoutControlItem12.Location = new global::System.Drawing.Point(385, 0);
            this.layoutControlItem12.MaxSize = new global::System.Drawing.Size(152, 17);
            this.layoutControlItem12.MinSize = new global::System.Drawing.Size(152, 17);
            this.layoutControlItem12.Name = "layoutControlItem12";
            this.layoutControlItem12.Size = new global::System.Drawing.Size(152, 17);
            this.layoutControlItem12.SizeConstraintsType = global::DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem12.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem12.TextVisible = false;
            // 
            // layoutControlItem13
            // 
            this.layoutControlItem13.Control = this.LabelUltimaVerificacion;
            this.layoutControlItem13.Location = new global::System.Drawing.Point(213, 0);
            this.layoutControlItem13.MaxSize = new global::System.Drawing.Size(172, 17);
            this.layoutControlItem13.MinSize = new global::System.Drawing.Size(172, 17);
            this.layoutControlItem13.Name = "layoutControlItem13";
            this.layoutControlItem13.Size = new global::System.Drawing.Size(172, 17);
            this.layoutControlItem13.SizeConstraintsType = global::DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem13.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem13.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.panelControl3;
            this.layoutControlItem3.Location = new global::System.Drawing.Point(0, 54);
            this.layoutControlItem3.MaxSize = new global::System.Drawing.Size(204, 0);
            this.layoutControlItem3.MinSize = new global::System.Drawing.Size(204, 85);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new global::System.Drawing.Size(204, 384);
            this.layoutControlItem3.SizeConstraintsType = global::DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem3.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // emptySpaceItem8
            // 
            this.emptySpaceItem8.AllowHotTrack = false;
            this.emptySpaceItem8.Location = new global::System.Drawing.Point(0, 17);
            this.emptySpaceItem8.Name = "emptySpaceItem8";
            this.emptySpaceItem8.Size = new global::System.Drawing.Size(221, 17);
            this.emptySpaceItem8.TextSize = new global::System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new global::System.Drawing.Point(0, 34);
            this.emptySpaceItem2.MaxSize = new global::System.Drawing.Size(865, 20);
            this.emptySpaceItem2.MinSize = new global::System.Drawing.Size(865, 20);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new global::System.Drawing.Size(865, 20);
            this.emptySpaceItem2.SizeConstraintsType = global::DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem2.TextSize = new global::System.Drawing.Size(0, 0);
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.labelControlDateDescargaDOF;
            this.layoutControlItem6.Location = new global::System.Drawing.Point(693, 17);
            this.layoutControlItem6.MaxSize = new global::System.Drawing.Size(172, 17);
            this.layoutControlItem6.MinSize = new global::System.Drawing.Size(172, 17);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new global::System.Drawing.Size(172, 17);
            this.layoutControlItem6.SizeConstraintsType = global::DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem6.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextVisible = false;
            // 
            // layoutControlItem14
            // 
            this.layoutControlItem14.Control = this.LabelFechaDescargaDOF;
            this.layoutControlItem14.Location = new global::System.Drawing.Point(568, 17);
            this.layoutControlItem14.Name = "layoutControlItem14";
            this.layoutControlItem14.Size = new global::System.Drawing.Size(125, 17);
            this.layoutControlItem14.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem14.TextVisible = false;
            // 
            // layoutControlItem15
            // 
            this.layoutControlItem15.Control = this.labelControlDateDescargaNOT;
            this.layoutControlItem15.Location = new global::System.Drawing.Point(402, 17);
            this.layoutControlItem15.Name = "layoutControlItem15";
            this.layoutControlItem15.Size = new global::System.Drawing.Size(166, 17);
            this.layoutControlItem15.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem15.TextVisible = false;
            // 
            // layoutControlItem16
            // 
            this.layoutControlItem16.Control = this.LabelFechaDescargaNOT;
            this.layoutControlItem16.Location = new global::System.Drawing.Point(221, 17);
            this.layoutControlItem16.Name = "layoutControlItem16";
            this.layoutControlItem16.Size = new global::System.Drawing.Size(181, 17);
            this.layoutControlItem16.TextSize = new global::System.Drawing.Size(0, 0);
            this.layoutControlItem16.TextVisible = false;
            // 
            // repositoryItemCheckedComboBoxEditMarcar
            // 
            this.repositoryItemCheckedComboBoxEditMarcar.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[] {
            new global::DevExpress.XtraEditors.Controls.EditorButton(global::DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemCheckedComboBoxEditMarcar.Name = "repositoryItemCheckedComboBoxEditMarcar";
            // 
            // simpleSeparator1
            // 
            this.simpleSeparator1.AllowHotTrack = false;
            this.simpleSeparator1.Location = new global::System.Drawing.Point(0, 46);
            this.simpleSeparator1.Name = "simpleSeparator1";
            this.simpleSeparator1.Size = new global::System.Drawing.Size(865, 2);
            // 
            // imageCollection2
            // 
            this.imageCollection2.ImageSize = new global::System.Drawing.Size(32, 32);
            this.imageCollection2.ImageStream = ((global::DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection2.ImageStream")));
            this.imageCollection2.Images.SetKeyName(0, "Cancel4.png");
            this.imageCollection2.Images.SetKeyName(1, "next_32x32.png");
            this.imageCollection2.Images.SetKeyName(2, "insertheader_32x32.png");
            this.imageCollection2.Images.SetKeyName(3, "groupheader_32x32.png");
            this.imageCollection2.Images.SetKeyName(4, "emailtemplate_32x32.png");
            this.imageCollection2.Images.SetKeyName(5, "preview_32x32.png");
            this.imageCollection2.Images.SetKeyName(6, "editcontact_32x32.png");
            this.imageCollection2.Images.SetKeyName(7, "Scanner_32x32.png");
            this.imageCollection2.Images.SetKeyName(8, "FACTURAS_SAT_NEW.png");
            this.imageCollection2.Images.SetKeyName(9, "FACTURAS_EMPRESA.png");
            this.imageCollection2.Images.SetKeyName(10, "Excel_32.png");
            this.imageCollection2.Images.SetKeyName(11, "contact_32x32.png");
            // 
            // BlackListVerificationForm
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(865, 599);
            this.IconOptions.Icon = ((global::System.Drawing.Icon)(resources.GetObject("xLNP020112.IconOptions.Icon")));
            this.Name = "BlackListVerificationForm";
            this.Load += new global::System.EventHandler(this.BlackListVerificationForm_Load);
            ((global::System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControl4)).EndInit();
            this.layoutControl4.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            this.xtraTabPageResumen.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.gridControlResumen)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridViewResumen)).EndInit();
            this.xtraTabPageSAT.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.gridControlIndividual)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridViewIndividual)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditAdjuntoIndividual)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditMarcarIndividual)).EndInit();
            this.xtraTabPageDOF.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControl5)).EndInit();
            this.layoutControl5.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.gridControlDOF)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridViewDOF)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlGroup5)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            this.xtraTabPageNot.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControl6)).EndInit();
            this.layoutControl6.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.gridControlNotificaciones)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.gridViewNotificaciones)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlGroup6)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditMarcar)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.imageCollection2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
