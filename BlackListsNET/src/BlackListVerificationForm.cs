/*
 * Shows the results of a blacklist check of RFCs in four grids (summary, SAT, DOF and
 * notifications) and starts a check for the RFCs typed into a text box. StartVerify copies the
 * form's public settings and the text box contents onto the shared CLS_VerificationLNBL object and
 * calls Start, but only while bEnableEvents is true. The result tables DTIndividual, DtDOF, DtNot
 * and DtResumen are shared state. UpdateEstatusGeneral69B writes a status and the current user's
 * login into every table that has the status columns, for each RFC checked in the summary grid,
 * then refreshes all four grids. CreateColumn, CreateRule and the CreateImageColumn helpers set up
 * the grids, and the helpers change only columns that already exist, so columns must be created
 * before they are called.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using CoreBlackListsBL = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
using LORVAVEX.PROCNASA.Controls;
using System.Xml.Serialization;
using System.Data.OleDb;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common;
using System.Linq;


namespace BlackListsNET.Forms
{
    /// <summary>
    /// Forma que se usa como contenedora para los resultados de la verificacion
    /// de los rfcs en lista negras.
    /// </summary>
    public partial class BlackListVerificationForm : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        CTRL_LoadingSplash splash;
        #region "CONTROLES GRID"
        private DevExpress.XtraBars.BarButtonItem ButtonTEMP = new DevExpress.XtraBars.BarButtonItem();
        #endregion CONTROLES GRID
        /// <summary>
        /// CurrentArticle, TipoVerificacion, AutoMail, InvoiceMod and TotalSaves are copied onto
        /// VerificationBAL by StartVerify, so they must be set before a check starts.
        /// </summary>
        public LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info.ArticleType CurrentArticle { get; set; }
        public bool SendMail { get; set; }
        /// <summary>
        /// StartVerify overwrites Origin and VerifyStyle with fixed values, and SelectOrigenRfCs
        /// also writes Origin, so a caller's value here does not reach the verification object.
        /// </summary>
        public LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info.OriginType Origin { get; set; }
        public LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info.VerificationType TipoVerificacion { get; set; }
        public LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info.GeneralOrIndividual VerifyStyle { get; set; }
        public bool AutoMail { get; set; }
        public LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info.SaveInvoiceTotals TotalSaves { get; set; }
        public LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info.InvoicesModule InvoiceMod { get; set; }
        public LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info.OriginVerification OriginVer { get; set; }
        /// <summary>
        /// Receives every setting in StartVerify and runs the verification through Start; it must
        /// be non-null when StartVerify runs.
        /// </summary>
        private CLS_VerificationLNBL VerificationBAL;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionIndividual;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionDOFIndividual;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionNOTIndividual;
        /// <summary>
        /// Holds the rows checked in the summary grid; UpdateEstatusGeneral69B reads its
        /// SelectedCount and GetSelectedRow to learn which RFCs to update.
        /// </summary>
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionGeneral;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionSATIndividual_TMP;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionDOFIndividual_TMP;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionNOTIndividual_TMP;
        private GridCheckBoxRowSelector TempGridCheckMarkSelectionGeneral_TMP;
        /// <summary>
        /// DTIndividual, DtDOF, DtNot and DtResumen back the SAT, DOF, notifications and summary
        /// grids; the grids show edits to these rows once RefreshDataSource is called.
        /// </summary>
        private DataTable DTIndividual = new DataTable();
        private DataTable _dtEstatus = new DataTable();
        private DataTable DtDOF = new DataTable();
        private DataTable DtNot = new DataTable();
        private DataTable DtResumen = new DataTable();
        /// <summary>
        /// Set to true each time StartVerify actually launches a check.
        /// </summary>
        private bool verificar;
        private int IdBitacora;
        private bool Acuse;
        private bool Inicio;

        #region "CONTROLES FORMA"
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCancelar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemVerificar;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageVerificacion;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupOpciones;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportar;
        private DevExpress.XtraBars.BarButtonItem VisualizarbarLargeButton;
        private DevExpress.XtraBars.BarButtonItem bbEnviarMail;
        private DevExpress.XtraBars.BarButtonItem DigitalizacionbarLargeButtonItem;
        private DevExpress.XtraBars.BarButtonItem ExportPDFbarButtonItem;
        private DevExpress.XtraBars.BarSubItem EstInvestbarSubItem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private ImageCollection imageCollection1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private XtraTabControl xtraTabControl;
        private XtraTabPage xtraTabPageResumen;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private LabelControl labelDescargaSAT;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraLayout.SimpleSeparator simpleSeparator1;
        private RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEditMarcar;
        private PanelControl panelControl3;
        private DevExpress.XtraLayout.LayoutControl layoutControl4;
        private System.Windows.Forms.TextBox textBoxRfcs;
        private SimpleButton simpleButtonLimpiar;
        private LabelControl labelControl6;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private LabelControl LabelFechaDescargaSAT;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private LabelControl LabelUltimaVerificacion;
        private LabelControl labelControlDateVerificacion;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraBars.BarButtonItem barButtonItemComprobantesGuardata;
        private DevExpress.XtraBars.BarButtonItem barButtonItemComprobantesAuditaNET;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAcuse;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupRFC;
        private XtraTabPage xtraTabPageDOF;
        private XtraTabPage xtraTabPageNot;
        private DevExpress.XtraLayout.LayoutControl layoutControl5;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup5;
        private DevExpress.XtraLayout.LayoutControl layoutControl6;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup6;
        private GridControl gridControlDOF;
        private GridView gridViewDOF;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private GridControl gridControlNotificaciones;
        private GridView gridViewNotificaciones;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private LabelControl labelControlDateDescargaDOF;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private LabelControl LabelFechaDescargaDOF;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private LabelControl labelControlDateDescargaNOT;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private LabelControl LabelFechaDescargaNOT;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private DevExpress.XtraBars.BarButtonItem barButtonItemHistorialO;
        private ImageCollection imageCollection2;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupEstatus;
        private XtraTabPage xtraTabPageSAT;
        private GridControl gridControlIndividual;
        private GridView gridViewIndividual;
        private RepositoryItemCheckEdit repositoryItemCheckEditAdjuntoIndividual;
        private RepositoryItemCheckEdit repositoryItemCheckEditMarcarIndividual;
        private GridControl gridControlResumen;
        private GridView gridViewResumen;
        private DevExpress.XtraBars.BarSubItem barButtonItemEstatusG;
        #endregion CONTROLES FORMA

		

        public BlackListVerificationForm()
		{
			InitializeComponent();

		}
		/// <summary>
		/// Obtiene la informacion del proceso de verificacion de listas negras
		/// </summary>
		/// <returns>Informacion del proceso</returns>
		private CLS_LorvavexProcess_Info GetProcess()
		{
			// Returns a new descriptor on every call, with fixed values, so changes made by a
			// caller to one instance do not carry over to the next call. ISAUTO false, FORM true
			// and SERVER0 false match the SetIsAuto, SetWithForm and SetWithServer0 calls in
			// StartVerify.
			CLS_LorvavexProcess_Info objLrNegras = new CLS_LorvavexProcess_Info
			{
				Id = 1,
				PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
				MODULE = "ListasNegras",
				NAME = "VerificacionListasNegras",
				DESCRIPTION = "Verifica los RFC en las listas negras de Lorvavex",
				ISAUTO = false,
				SERVER0 = false,
				FORM = true,
				SERVER0IP = "localhost",
				SERVER0PORT = 3578
			};
			return objLrNegras;
		}

		/// <summary>
		/// Hilo que realiza la verificacion
		/// </summary>
		private void StartVerify()
		{
			try
			{
				// bEnableEvents works as a one-shot gate: it is set to false before anything else,
				// and this method never sets it back. A second call does nothing until other code
				// sets it to true again.
				if (bEnableEvents == true)
				{
					bEnableEvents = false;
					// Style and origin are always forced to Individual and SATList here, whatever was
					// set on the public properties or chosen in SelectOrigenRfCs: the typed list is
					// verified, logged and mailed as an individual verification.
					VerifyStyle = CLS_Enums_Info.GeneralOrIndividual.Individual;
					Origin = CLS_Enums_Info.OriginType.SATList;
					verificar = true;
					((DevExpress.XtraBars.BarItem)barButtonItemVerificar).Enabled = false;
					// Clears the previous SAT results so rows from an earlier run do not mix with
					// the new ones.
					DTIndividual.Clear();
					// The text box contents are passed on as typed, without splitting or checking
					// here; an empty box is forwarded as an empty string.
					string rfcs = textBoxRfcs.Text;
					VerificationBAL.SetIsAuto(false);
					VerificationBAL.SetWithForm(true);
					VerificationBAL.SetWithServer0(false);
					VerificationBAL.VerifyType = TipoVerificacion;
					VerificationBAL.ArtType = CurrentArticle;
					VerificationBAL.OriginType = Origin;
					VerificationBAL.StyleType = VerifyStyle;
					VerificationBAL.RFCs = rfcs;
					VerificationBAL.AutoSend = AutoMail;
					VerificationBAL.InvoiceMod = InvoiceMod;
					VerificationBAL.SaveInvoice = TotalSaves;
					// OriginVer is always Invoice here, whatever the public OriginVer property
					// holds.
					VerificationBAL.OriginVer = CLS_Enums_Info.OriginVerification.Invoice;
					// Start is called only after every property above is assigned, so the
					// verification object reads a complete configuration.
					VerificationBAL.Start();
				}
			}
			catch (Exception)
			{
				// The bare throw passes the exception on with its original stack trace, so callers
				// see the failure exactly as raised.
				throw;
			}
		}

		/// <summary>
		/// Muestra la ventana para seleccionar el origen de la cadena de rfcs a verificar
		/// </summary>
		/// <returns>Verdadero si todo es correcto de lo contrario falso</returns>
		private bool SelectOrigenRfCs()
		{
			bool result = false;
			LORVAVEX.PROCNASA.Forms.Generic.xFrmSimpleComboSelector frm = new LORVAVEX.PROCNASA.Forms.Generic.xFrmSimpleComboSelector();
			frm.Text = "Verificar";
			frm.InstructionsLabelControl.Text = "Seleccione el tipo RFCs a verificar.";
			frm.LabelControl.Text = "Origen:";
			frm.StartPosition = FormStartPosition.CenterScreen;
			string defaultStyle = string.Empty;

			// The origins 0, 1 and 2 by their declared names, so each index matches an enum member
			// by position.
			foreach (string s in new[] { nameof(CLS_Enums_Info.OriginType.Todos), nameof(CLS_Enums_Info.OriginType.Proveedores), nameof(CLS_Enums_Info.OriginType.Clientes) })
			{
				frm.ComboBoxEdit.Properties.Items.Add(s);
			}
			frm.ComboBoxEdit.SelectedIndex = 0;
			// On Cancel or any result other than OK, Origin stays as it was and the method returns
			// false.
			if (frm.ShowDialog() == DialogResult.OK)
			{
				// SelectedIndex can be -1 when the combo has no selection; that case also returns
				// false without changing Origin.
				if (frm.ComboBoxEdit.SelectedIndex >= 0)
				{
					// The index is cast straight to OriginType, so picking Clientes (index 2)
					// yields the enum member whose value is 2.
					Origin = (CLS_Enums_Info.OriginType)frm.ComboBoxEdit.SelectedIndex;
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Crea en el grid de SAT lo que será la columna para
		/// indicar que tiene adjuntos
		/// </summary>
		private void CreateImageColumnIndividual()
		{
			#region ImageAdjuntosIndividual
			{
				// The loop looks for the ADJUNTOS column; if the grid has none, nothing changes.
				foreach (GridColumn gc in gridViewIndividual.Columns)
				{
					if (gc.FieldName == "ADJUNTOS")
					{
						// A UserDefined check style makes the editor draw the two images instead
						// of a check box, so a true value shows the attachment icon and a false
						// value shows the disabled icon.
						RepositoryItemCheckEdit rice = (RepositoryItemCheckEdit)gridControlIndividual.RepositoryItems.Add("CheckEdit");
						rice.ImageOptions.ImageChecked = Properties.Resources.attachment_12x12;
						rice.ImageOptions.ImageUnchecked = Properties.Resources.Disable;
						rice.CheckStyle = CheckStyles.UserDefined;
						GridColumn column = gridViewIndividual.Columns["ADJUNTOS"];
						column.ColumnEdit = rice;
						// The text is appended to the existing caption: an empty caption becomes
						// "ADJUNTOS" and a caption "X" becomes "XADJUNTOS". Each call adds another
						// editor and appends the text again.
						column.Caption = column.Caption + "ADJUNTOS";
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Crea en el grid de DOF lo que será la columna para
		/// indicar que tiene adjuntos
		/// </summary>
		private void CreateImageColumnDOFIndividual()
		{
			#region ImageAdjuntosIndividual
			{
				// Same setup as CreateImageColumnIndividual, applied to the DOF grid and its own
				// repository.
				foreach (GridColumn gc in gridViewDOF.Columns)
				{
					if (gc.FieldName == "ADJUNTOS")
					{
						RepositoryItemCheckEdit rice = (RepositoryItemCheckEdit)gridControlDOF.RepositoryItems.Add("CheckEdit");
						rice.ImageOptions.ImageChecked = Properties.Resources.attachment_12x12;
						rice.ImageOptions.ImageUnchecked = Properties.Resources.Disable;
						rice.CheckStyle = CheckStyles.UserDefined;
						GridColumn column = gridViewDOF.Columns["ADJUNTOS"];
						column.ColumnEdit = rice;
						column.Caption = column.Caption + "ADJUNTOS";
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Crea en el grid de notificaciones lo que será la columna para
		/// indicar que tiene adjuntos
		/// </summary>
		private void CreateImageColumnNOTIndividual()
		{
			#region ImageAdjuntosIndividual
			{
				// Same setup as CreateImageColumnIndividual, applied to the notifications grid and
				// its own repository.
				foreach (GridColumn gc in gridViewNotificaciones.Columns)
				{
					if (gc.FieldName == "ADJUNTOS")
					{
						RepositoryItemCheckEdit rice = (RepositoryItemCheckEdit)gridControlNotificaciones.RepositoryItems.Add("CheckEdit");
						rice.ImageOptions.ImageChecked = Properties.Resources.attachment_12x12;
						rice.ImageOptions.ImageUnchecked = Properties.Resources.Disable;
						rice.CheckStyle = CheckStyles.UserDefined;
						GridColumn column = gridViewNotificaciones.Columns["ADJUNTOS"];
						column.ColumnEdit = rice;
						column.Caption = column.Caption + "ADJUNTOS";
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Crear ImageCell
		/// </summary>
		private void CreateImageColumnGeneral()
		{
			try
			{	// Create a new image cell editor.
				#region ImageAdjuntosSAT
				{
					// Each of the SAT, DOF and NOTIFICACIONES boolean columns in the summary grid
					// gets its own check editor with check and disabled symbols, showing in which
					// list each RFC was found.
					foreach (GridColumn gc in gridViewResumen.Columns)
					{
						if (gc.FieldName == "SAT")
						{
							RepositoryItemCheckEdit rice = (RepositoryItemCheckEdit)gridControlResumen.RepositoryItems.Add("CheckEdit");
							rice.ImageOptions.ImageChecked = Properties.Resources.Symbol_Check;
							rice.ImageOptions.ImageUnchecked = Properties.Resources.Symbol_CheckDisable;
							rice.CheckStyle = CheckStyles.UserDefined;
							gridViewResumen.Columns["SAT"].ColumnEdit = rice;
						}
						if (gc.FieldName == "DOF")
						{
							RepositoryItemCheckEdit rice = (RepositoryItemCheckEdit)gridControlResumen.RepositoryItems.Add("CheckEdit");
							rice.ImageOptions.ImageChecked = Properties.Resources.Symbol_Check;
							rice.ImageOptions.ImageUnchecked = Properties.Resources.Symbol_CheckDisable;
							rice.CheckStyle = CheckStyles.UserDefined;
							gridViewResumen.Columns["DOF"].ColumnEdit = rice;
						}
						if (gc.FieldName == "NOTIFICACIONES")
						{
							RepositoryItemCheckEdit rice = (RepositoryItemCheckEdit)gridControlResumen.RepositoryItems.Add("CheckEdit");
							rice.ImageOptions.ImageChecked = Properties.Resources.Symbol_Check;
							rice.ImageOptions.ImageUnchecked = Properties.Resources.Symbol_CheckDisable;
							rice.CheckStyle = CheckStyles.UserDefined;
							gridViewResumen.Columns["NOTIFICACIONES"].ColumnEdit = rice;
						}
					}
				}
				#endregion
			}
			catch (Exception)
			{
			}
		}

	    /// <summary>
		/// Actualiza estatus general del grid general
		/// </summary>
		private void UpdateEstatusGeneral69B(string Estatus)
	    {
		    try
		    {
			   
			    bool estatusGral = false;
			    bool usuarioEstatusGral = false;
			    bool estatusGraldof = false;
			    bool usuarioEstatusGraldof = false;
			    bool estatusGralNot = false;
			    bool usuarioEstatusGralNot = false;
			    bool estatusGralRes = false;
			    bool usuarioEstatusGralRes = false;

			    // Column presence is checked once per table before the loop, so a table without
			    // these columns is skipped rather than failing on a missing column.
			    if (DTIndividual.Columns.Contains("EstatusInvestigacionGeneral".ToUpper()))
			    {
				    estatusGral = true;

			    }

			    if (DTIndividual.Columns.Contains("UsuarioCambioEstatusGeneral".ToUpper()))
			    {
				    usuarioEstatusGral = true;

			    }

			    if (DtDOF.Columns.Contains("EstatusInvestigacionGeneral".ToUpper()))
			    {
				    estatusGraldof = true;

			    }

			    if (DtDOF.Columns.Contains("UsuarioCambioEstatusGeneral".ToUpper()))
			    {
				    usuarioEstatusGraldof = true;

			    }


			    if (DtResumen.Columns.Contains("EstatusInvestigacionGeneral".ToUpper()))
			    {
				    estatusGralRes = true;

			    }

			    if (DtResumen.Columns.Contains("UsuarioCambioEstatusGeneral".ToUpper()))
			    {
				    usuarioEstatusGralRes = true;

			    }

			    if (DtNot.Columns.Contains("EstatusInvestigacionGeneral".ToUpper()))
			    {
				    estatusGralNot = true;

			    }

			    if (DtNot.Columns.Contains("UsuarioCambioEstatusGeneral".ToUpper()))
			    {
				    usuarioEstatusGralNot = true;

			    }

			    // Only the summary tab is handled; with any other tab selected, no table changes
			    // and no grid is refreshed.
			    switch (xtraTabControl.SelectedTabPage)
			    {
				    case var s1 when s1 == xtraTabPageResumen:
						for (int i = 0; i < TempGridCheckMarkSelectionGeneral.SelectedCount; i++)
					    {
						    // Doubling single quotes keeps the RFC a valid literal in the Select
						    // filter: O'X becomes O''X and the filter reads [RFC] = 'O''X'.
						    string Rfc = ((TempGridCheckMarkSelectionGeneral.GetSelectedRow(i) as DataRowView).Row["RFC"].ToString()).Replace("'", "''");
							
						    if (estatusGral)
						    {
							    // Every row with a matching RFC is updated, not just the first, so
							    // an RFC listed twice gets the status on both rows. ToList comes
							    // from System.Linq and gives the row array a ForEach.
							    DTIndividual.Select("[RFC] = '" + Rfc + "'").ToList().ForEach(r =>r["ESTATUSINVESTIGACIONGENERAL"] = Estatus);
						    }
						    if (usuarioEstatusGral)
						    {
							    // The user column always gets the login of the current global
							    // user, not a value passed in.
							    DTIndividual.Select("[RFC] = '" + Rfc + "'").ToList().ForEach(r => r["USUARIOCAMBIOESTATUSGENERAL"] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login);
						    }
						    if (estatusGraldof)
						    {
							     DtDOF.Select("[RFC] = '" + Rfc + "'").ToList().ForEach(r =>r["ESTATUSINVESTIGACIONGENERAL"] = Estatus);
						    }
						    if (usuarioEstatusGraldof)
						    {
							     DtDOF.Select("[RFC] = '" + Rfc + "'").ToList().ForEach(r => r["USUARIOCAMBIOESTATUSGENERAL"] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login);
						    }
						    if (estatusGralNot)
						    {
							     DtNot.Select("[RFC] = '" + Rfc + "'").ToList().ForEach(r =>r["ESTATUSINVESTIGACIONGENERAL"] = Estatus);
						    }
						    if (usuarioEstatusGralNot)
						    {
							     DtNot.Select("[RFC] = '" + Rfc + "'").ToList().ForEach(r => r["USUARIOCAMBIOESTATUSGENERAL"] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login);
						    }
						    if (estatusGralRes)
						    {
							     DtResumen.Select("[RFC] = '" + Rfc + "'").ToList().ForEach(r =>r["ESTATUSINVESTIGACIONGENERAL"] = Estatus);
						    }
						    if (usuarioEstatusGralRes)
						    {
							     DtResumen.Select("[RFC] = '" + Rfc + "'").ToList().ForEach(r => r["USUARIOCAMBIOESTATUSGENERAL"] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login);
						    }
					    }

					   
					    // The grids are refreshed only after all selected RFCs are processed, so
					    // each grid redraws once rather than once per row.
					    gridControlResumen.RefreshDataSource();
					    gridControlDOF.RefreshDataSource();
					    gridControlIndividual.RefreshDataSource();
					    gridControlNotificaciones.RefreshDataSource();

					    break;
					  
						
			    }
			    
		    }
		    catch (Exception ex)
		    {
			    // The wrapper keeps only the message with a method prefix, so the original
			    // exception type and stack trace do not reach the caller.
			    throw new Exception("UpdateEstatusGeneral: " + ex.Message);
		    }

	    }
        public void CreateColumn(GridView gv, DataTable dt)
        {
            try
            {
                var column = new GridColumnSummaryItem();
                // A grid that already has more than one column is left as it is, so columns are
                // generated only once. With zero or one column, every column of dt is added.
                if (gv.Columns.Count > 1) { return; }

                // A null table adds no columns and raises no error.
                if (dt != null)
                {

                    foreach (DataColumn dc in dt.Columns)
                    {
                        GridColumn gridcol = new GridColumn();
                        // The field name is the column name in upper case, and the caption also
                        // swaps underscores for spaces: fecha_alta becomes field FECHA_ALTA with
                        // caption FECHA ALTA.
                        gridcol.FieldName = dc.ColumnName.ToUpper();
                        gridcol.Caption = dc.ColumnName.ToUpper().Replace("_", " ");

                        // The comparison uses the upper-cased name, so a source column named
                        // warning_res is also hidden. It stays in the grid so CreateRule can still
                        // evaluate it.
                        if (gridcol.FieldName != "WARNING_RES")
                        {
                            gridcol.Visible = true;

                        }
                        else
                        {
                            gridcol.Visible = false;
                        }


                        gv.Columns.Add(gridcol);

                    }

                }


            }
            catch (Exception ex)

            {

                throw new Exception("CreateColumn: " + ex.Message);

            }
        }
        
      

	    private void CreateRule(GridView gv)
        {
            try
            {
                GridFormatRule gfr = new GridFormatRule();
                // Clearing first leaves the collection empty, so the check below passes and the
                // grid ends up with this single rule.
                gv.FormatRules.Clear();
                if (gv.FormatRules.Count == 0)
                {
                    DevExpress.XtraEditors.FormatConditionRuleValue conditional = new DevExpress.XtraEditors.FormatConditionRuleValue();

                    // The rule is bound to WARNING_RES only when the grid has that column;
                    // otherwise it is added without a column.
                    if (gv.Columns.ColumnByFieldName("WARNING_RES") != null)
                        gfr.Column = gv.Columns["WARNING_RES"];


                    // "Red Fill" is one of the format appearances predefined by the library. The
                    // cell is compared with bool.TrueString ("True"), and ApplyToRow paints the
                    // whole row whenever WARNING_RES is true.
                    conditional.PredefinedName = "Red Fill";
                    conditional.Condition = DevExpress.XtraEditors.FormatCondition.Equal;
                    conditional.Value1 = bool.TrueString.ToString();

                    gfr.Rule = conditional;
                    gfr.ApplyToRow = true;
                    gfr.Name = "Advertencia";

                    gv.FormatRules.Add(gfr);
                }

            }
            catch (Exception wex)
            {

                // As in CreateColumn, only the message is kept, prefixed with the method name.
                throw new Exception("CreateRule: " + wex.Message);

            }
        }
    }
}
