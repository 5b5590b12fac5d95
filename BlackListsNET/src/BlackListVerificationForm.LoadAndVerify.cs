/*
 * Sets up the verification form when it loads and reacts to progress messages sent by the
 * verification business object. On load it hides the tabs and controls that article A69 does not
 * use. It opens the configuration dialog when settings are missing, builds two ribbon menus of
 * investigation statuses, attaches checkbox selectors to the four grids, and creates
 * VerificationBAL with DownloadLS_OnCallback subscribed. That callback is keyed by StepCustom and
 * drives the rest: it shows and hides the splash, binds tables to the individual, DOF,
 * notification and summary grids, groups and totals them, updates date labels, and re-enables
 * buttons when the verificar flag is set.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.MINETRA.WinForms.eBOOK.Forms;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using System;
using System.Data;
using System.Windows.Forms;

namespace BlackListsNET.Forms
{
	public partial class BlackListVerificationForm : eBookGeneralRibbonForm
	{
		/// <summary>
		/// Steps run in a set order. The splash and VerificationBAL must exist, and the callback
		/// must be subscribed, before LoadDefaultValues runs, so any callback that
		/// LoadDefaultValues raises already finds a splash and a handler.
		/// </summary>
		private void BlackListVerificationForm_Load(object sender, EventArgs e)
		{
			// For A69 the third and fourth tab pages (indexes 2 and 3), the notification date
			// label, the history button, four layout items and the general status menu are hidden.
			// Other articles keep them all.
			if (CurrentArticle == ArticleType.A69)
			{
				xtraTabControl.TabPages[2].PageVisible = false;
				xtraTabControl.TabPages[3].PageVisible = false;
				LabelFechaDescargaNOT.Visible = false;
				barButtonItemHistorialO.Enabled = false;
				layoutControlItem14.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
				layoutControlItem15.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
				layoutControlItem16.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
				layoutControlItem6.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
				barButtonItemEstatusG.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			}
			CLS_ConfiguracionLNInfo configuracionLNInfo = new CLS_ConfiguracionLNInfo();
			configuracionLNInfo = new CLS_ConfiguracionLNBAL().GetGeneralConfigInfo();
			ConfigurationForm configurationForm = new ConfigurationForm();
			// The modal configuration dialog opens when no configuration comes back, or when
			// either the CSV or the XML download folder is null or empty. Loading then continues
			// whatever the user did in the dialog.
			if (configuracionLNInfo == null)
			{
				configurationForm.ShowDialog();
			}
			else if (string.IsNullOrEmpty(configuracionLNInfo.DirDescargaCSV) || string.IsNullOrEmpty(configuracionLNInfo.DirDescargaXML))
			{
				configurationForm.ShowDialog();
			}
			// Each status row yields two buttons with the same caption and an Id taken from
			// NUM_DOC. One goes into EstInvestbarSubItem and is handled by ButtonTEMP_ItemClick;
			// the other goes into barButtonItemEstatusG and is handled by
			// ButtonEstatusG_ItemClick. For example, a row with NUM_DOC 3 gives two items, each
			// with Id 3. NUM_DOC must convert to an int, or Convert.ToInt32 throws.
			CLS_EstatusInvestigacionBAL estatusInvestigacionBAL = new CLS_EstatusInvestigacionBAL();
			_dtEstatus = estatusInvestigacionBAL.ListaEstatusInvestigacion();
			foreach (DataRow row in _dtEstatus.Rows)
			{
				ButtonTEMP = new DevExpress.XtraBars.BarButtonItem(base.RibbonControl.Manager, row["Estatus"].ToString());
				ButtonTEMP.Id = Convert.ToInt32(row["NUM_DOC"]);
				ButtonTEMP.ItemClick += ButtonTEMP_ItemClick;
				EstInvestbarSubItem.AddItem(ButtonTEMP);
				ButtonTEMP = new DevExpress.XtraBars.BarButtonItem(base.RibbonControl.Manager, row["Estatus"].ToString());
				ButtonTEMP.Id = Convert.ToInt32(row["NUM_DOC"]);
				ButtonTEMP.ItemClick += ButtonEstatusG_ItemClick;
				barButtonItemEstatusG.AddItem(ButtonTEMP);
			}
			// One selector per grid view adds checkbox row selection to the individual, DOF,
			// notification and summary grids.
			TempGridCheckMarkSelectionIndividual = new GridCheckBoxRowSelector(gridViewIndividual);
			TempGridCheckMarkSelectionDOFIndividual = new GridCheckBoxRowSelector(gridViewDOF);
			TempGridCheckMarkSelectionNOTIndividual = new GridCheckBoxRowSelector(gridViewNotificaciones);
			TempGridCheckMarkSelectionGeneral = new GridCheckBoxRowSelector(gridViewResumen);
			FormNameBarStaticItem.Caption = base.Name;
			splash = new CTRL_LoadingSplash(this);
			CLS_LorvavexProcess_Info process = GetProcess();
			// The business object starts in Individual style and carries the form's OriginVer. Its
			// OnCallback event is the only path by which it updates this form.
			VerificationBAL = new CLS_VerificationLNBL(process, "")
			{
				OriginVer = OriginVer,
				StyleType = GeneralOrIndividual.Individual
			};
			VerificationBAL.OnCallback += DownloadLS_OnCallback;
			// Only A69 passes its own article code. Every other article loads defaults as A69B,
			// always with origin SAT and the form's TipoVerificacion.
			if (CurrentArticle == ArticleType.A69)
			{
				VerificationBAL.LoadDefaultValues(OriginType.SAT, Convert.ToInt32(ArticleType.A69), TipoVerificacion);
			}
			else
			{
				VerificationBAL.LoadDefaultValues(OriginType.SAT, Convert.ToInt32(ArticleType.A69B), TipoVerificacion);
			}
		}

		private void barButtonItemVerificar_ItemClick(object sender, ItemClickEventArgs e)
		{
			StartVerify();
		}

		private void simpleButtonLimpiar_Click(object sender, EventArgs e)
		{
			textBoxRfcs.Text = "";
		}

		/// <summary>
		/// Before exporting, VerificationBAL is set to not auto, with form, and not server. Only
		/// the grid of the selected tab is exported; any other tab exports nothing. Errors appear
		/// as a message box instead of propagating.
		/// </summary>
		private void barButtonItemExportar_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				VerificationBAL.SetIsAuto(isauto: false);
				VerificationBAL.SetWithForm(custform: true);
				VerificationBAL.SetWithServer0(isserver: false);
				if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
				{
					CLS_Excel.ExportAndOpenExcelFile(gridControlIndividual);
				}
				else if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
				{
					CLS_Excel.ExportAndOpenExcelFile(gridControlDOF);
				}
				else if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
				{
					CLS_Excel.ExportAndOpenExcelFile(gridControlNotificaciones);
				}
				else if (xtraTabControl.SelectedTabPage == xtraTabPageResumen)
				{
					CLS_Excel.ExportAndOpenExcelFile(gridControlResumen);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Dispatches on StepCustom. A key that matches no case does nothing. Any exception inside
		/// a case is shown in a message box, so one bad message does not stop the background
		/// process from sending later ones.
		/// </summary>
		private void DownloadLS_OnCallback(object sender, CLS_BackgroundResponseInfo e)
		{
			try
			{
				string key;
				switch (key = e.StepCustom)
				{
				// bEnableEvents stays false from here until HIDELOADING sets it back. While a
				// verification is running, the verify button is disabled so a second run cannot
				// start.
				case "SHOWLOADING":
					bEnableEvents = false;
					splash.Show(e.MssgGral, e.MssgDet);
					if (verificar)
					{
						barButtonItemVerificar.Enabled = false;
						Acuse = true;
					}
					break;
				case "LOADONGRID":
					gridControlIndividual.DataSource = e.TableValue;
					gridControlIndividual.RefreshDataSource();
					break;
				// The bar is forced to 100 and repainted, then held for one second so the full bar
				// is visible before the message box blocks. When verificar is set, the verify,
				// mail and acknowledgement buttons come back and verificar is cleared, so only the
				// first ending message resets them.
				case "FINISHED":
					splash.SetProgressValue(100);
					splash.Refresh();
					System.Threading.Thread.Sleep(1000);
					MessageBox.Show("Proceso finalizado.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					if (verificar)
					{
						barButtonItemVerificar.Enabled = true;
						verificar = false;
						bbEnviarMail.Enabled = true;
						barButtonItemAcuse.Enabled = true;
						barButtonItemAcuse.Enabled = true;
						Acuse = true;
					}
					break;
				case "HIDELOADING":
					bEnableEvents = true;
					splash.Hide();
					break;
				// Performs the same reset as FINISHED but without the progress step. SHOWERROR
				// differs from it only in the icon.
				case "SHOWMSSG":
					MessageBox.Show(e.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					if (verificar)
					{
						barButtonItemVerificar.Enabled = true;
						verificar = false;
						bbEnviarMail.Enabled = true;
						barButtonItemAcuse.Enabled = true;
						barButtonItemAcuse.Enabled = true;
						Acuse = true;
					}
					break;
				case "SHOWERROR":
					MessageBox.Show(e.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					if (verificar)
					{
						barButtonItemVerificar.Enabled = true;
						verificar = false;
						bbEnviarMail.Enabled = true;
						barButtonItemAcuse.Enabled = true;
						barButtonItemAcuse.Enabled = true;
						Acuse = true;
					}
					break;
				// Unlike LOADONGRID, this key also keeps the table in DTIndividual, expands
				// groups, fits the columns and adds the image column.
				case "LOADONGRIDINDIVIDUALINICIO":
				{
					DTIndividual = e.TableValue;
					gridControlIndividual.DataSource = DTIndividual;
					gridControlIndividual.RefreshDataSource();
					gridViewIndividual.ExpandAllGroups();
					gridViewIndividual.BestFitColumns();
					CreateImageColumnIndividual();
					break;
				}
				case "CONTROLDATEVERIFICATION":
					labelControlDateVerificacion.Text = e.StrValue;
					break;
				// The caption depends on TipoVerificacion, and a null date is shown as an empty
				// string.
				case "LOADFECHADESCARGA":
					if (TipoVerificacion == VerificationType.PostSat)
					{
						labelDescargaSAT.Text = "Ultima Descarga SAT:";
					}
					else
					{
						labelDescargaSAT.Text = "Fecha de Actualizacion Listas SAT:";
					}
					LabelFechaDescargaSAT.Text = (e.StrValue ?? "");
					break;
				// Only one date column is formatted, chosen by the article, and only when the
				// bound table contains that column. The custom format puts the four-digit year
				// first, with slashes between the parts.
				case "LOADFORMAT":
					{
						if (CurrentArticle == ArticleType.A69)
						{
							foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridViewIndividual.Columns)
							{
								if (column.FieldName == "FECHAINICIALCORREGIDA")
								{
									gridViewIndividual.Columns["FECHAINICIALCORREGIDA"].DisplayFormat.FormatString = "yyyy/MM/dd";
									gridViewIndividual.Columns["FECHAINICIALCORREGIDA"].DisplayFormat.FormatType = FormatType.Custom;
								}
							}
						}
						else
						{
							foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridViewIndividual.Columns)
							{
								if (column.FieldName == "FECHASATPRESUNTOCORREGIDA")
								{
									gridViewIndividual.Columns["FECHASATPRESUNTOCORREGIDA"].DisplayFormat.FormatString = "yyyy/MM/dd";
									gridViewIndividual.Columns["FECHASATPRESUNTOCORREGIDA"].DisplayFormat.FormatType = FormatType.Custom;
								}
							}
						}
						// Grouping is cleared first. ORIGEN becomes group level 0 and TIPO level 1
						// only when both columns exist. BeginSort/EndSort batch the two changes
						// into a single regrouping.
						gridViewIndividual.ClearGrouping();
						foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridViewIndividual.Columns)
						{
							if (!(column.FieldName == "ORIGEN"))
							{
								continue;
							}
							foreach (DevExpress.XtraGrid.Columns.GridColumn innerColumn in gridViewIndividual.Columns)
							{
								if (innerColumn.FieldName == "TIPO")
								{
									DevExpress.XtraGrid.Columns.GridColumn origenColumn = gridViewIndividual.Columns["ORIGEN"];
									DevExpress.XtraGrid.Columns.GridColumn tipoColumn = gridViewIndividual.Columns["TIPO"];
									gridViewIndividual.BeginSort();
									origenColumn.GroupIndex = 0;
									tipoColumn.GroupIndex = 1;
									gridViewIndividual.EndSort();
									gridViewIndividual.ExpandAllGroups();
									break;
								}
							}
						}
						// A count of RFC values is added at the column footer and per group. With
						// "{0:#.#}", a count of 12 reads "Total: 12", and a count of 0 renders
						// with no digits. The break stops at the first RFC column.
						foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridViewIndividual.Columns)
						{
							if (column.FieldName == "RFC")
							{
								DevExpress.XtraGrid.GridColumnSummaryItem summaryItem = new DevExpress.XtraGrid.GridColumnSummaryItem();
								summaryItem.FieldName = "RFC";
								summaryItem.SummaryType = DevExpress.Data.SummaryItemType.Count;
								summaryItem.DisplayFormat = "Total: {0:#.#}";
								gridViewIndividual.Columns["RFC"].Summary.Add(summaryItem);
								DevExpress.XtraGrid.GridGroupSummaryItem groupSummaryItem = new DevExpress.XtraGrid.GridGroupSummaryItem
								{
									FieldName = "RFC",
									SummaryType = DevExpress.Data.SummaryItemType.Count,
									DisplayFormat = "Total = {0:#.#}"
								};
								gridViewIndividual.GroupSummary.Add(groupSummaryItem);
								break;
							}
						}
						break;
					}
				// Keeps the integer from the message in IdBitacora for later use by the form.
				case "IDBITACORA":
					IdBitacora = e.IntValue;
					break;
				// Opens the report dialog modally with the DataSet from Obj and the report path
				// from StrValue. If Obj is not a DataSet, the cast throws and the catch below
				// reports it.
				case "LOADREPORTRPT":
					new xEBR170010
					{
						ReportSource = (DataSet)e.Obj,
						RPTPath = e.StrValue
					}.ShowDialog();
					break;
				// From here on, the field holds the sub-item passed in e.Obj rather than the menu
				// filled at load.
				case "BUTTONTEMP":
					EstInvestbarSubItem = new DevExpress.XtraBars.BarSubItem();
					EstInvestbarSubItem = (DevExpress.XtraBars.BarSubItem)e.Obj;
					break;
				// DOF and notification tables are handled like the individual start load, each
				// with its own stored table and image column.
				case "LOADONGRIDINDIVIDUALDOF":
					DtDOF = e.TableValue;
					gridControlDOF.DataSource = DtDOF;
					gridControlDOF.RefreshDataSource();
					gridViewDOF.ExpandAllGroups();
					gridViewDOF.BestFitColumns();
					CreateImageColumnDOFIndividual();
					break;
				case "LOADONGRIDINDIVIDUALNOT":
					DtNot = e.TableValue;
					gridControlNotificaciones.DataSource = DtNot;
					gridControlNotificaciones.RefreshDataSource();
					gridViewNotificaciones.ExpandAllGroups();
					gridViewNotificaciones.BestFitColumns();
					CreateImageColumnNOTIndividual();
					break;
				// Groups by ORIGEN then TIPO, like LOADFORMAT, but without date formatting. Here
				// the RFC summaries are checked inside the same column loop, with no break.
				case "LOADFORMATDOF":
				{
					gridViewDOF.ClearGrouping();
					foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridViewDOF.Columns)
					{
						if (column.FieldName == "ORIGEN")
						{
							foreach (DevExpress.XtraGrid.Columns.GridColumn innerColumn in gridViewDOF.Columns)
							{
								if (innerColumn.FieldName == "TIPO")
								{
									DevExpress.XtraGrid.Columns.GridColumn origenColumn = gridViewDOF.Columns["ORIGEN"];
									DevExpress.XtraGrid.Columns.GridColumn tipoColumn = gridViewDOF.Columns["TIPO"];
									gridViewDOF.BeginSort();
									origenColumn.GroupIndex = 0;
									tipoColumn.GroupIndex = 1;
									gridViewDOF.EndSort();
									gridViewDOF.ExpandAllGroups();
									break;
								}
							}
						}
						if (column.FieldName == "RFC")
						{
							DevExpress.XtraGrid.GridColumnSummaryItem summaryItem = new DevExpress.XtraGrid.GridColumnSummaryItem();
							summaryItem.FieldName = "RFC";
							summaryItem.SummaryType = DevExpress.Data.SummaryItemType.Count;
							summaryItem.DisplayFormat = "Total: {0:#.#}";
							gridViewDOF.Columns["RFC"].Summary.Add(summaryItem);
							DevExpress.XtraGrid.GridGroupSummaryItem groupSummaryItem = new DevExpress.XtraGrid.GridGroupSummaryItem
							{
								FieldName = "RFC",
								SummaryType = DevExpress.Data.SummaryItemType.Count,
								DisplayFormat = "Total = {0:#.#}"
							};
							gridViewDOF.GroupSummary.Add(groupSummaryItem);
						}
					}
					break;
				}
				case "LOADFORMATNOT":
				{
					gridViewNotificaciones.ClearGrouping();
					foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridViewNotificaciones.Columns)
					{
						if (column.FieldName == "ORIGEN")
						{
							foreach (DevExpress.XtraGrid.Columns.GridColumn innerColumn in gridViewNotificaciones.Columns)
							{
								if (innerColumn.FieldName == "TIPO")
								{
									DevExpress.XtraGrid.Columns.GridColumn origenColumn = gridViewNotificaciones.Columns["ORIGEN"];
									DevExpress.XtraGrid.Columns.GridColumn tipoColumn = gridViewNotificaciones.Columns["TIPO"];
									gridViewNotificaciones.BeginSort();
									origenColumn.GroupIndex = 0;
									tipoColumn.GroupIndex = 1;
									gridViewNotificaciones.EndSort();
									gridViewNotificaciones.ExpandAllGroups();
									break;
								}
							}
						}
						if (column.FieldName == "RFC")
						{
							DevExpress.XtraGrid.GridColumnSummaryItem summaryItem = new DevExpress.XtraGrid.GridColumnSummaryItem();
							summaryItem.FieldName = "RFC";
							summaryItem.SummaryType = DevExpress.Data.SummaryItemType.Count;
							summaryItem.DisplayFormat = "Total: {0:#.#}";
							gridViewNotificaciones.Columns["RFC"].Summary.Add(summaryItem);
							DevExpress.XtraGrid.GridGroupSummaryItem groupSummaryItem = new DevExpress.XtraGrid.GridGroupSummaryItem
							{
								FieldName = "RFC",
								SummaryType = DevExpress.Data.SummaryItemType.Count,
								DisplayFormat = "Total = {0:#.#}"
							};
							gridViewNotificaciones.GroupSummary.Add(groupSummaryItem);
						}
					}
					break;
				}
				// The caption goes into LabelFechaDescargaDOF and the date into a separate
				// control; this differs from the SAT case, where the date label takes the value.
				case "LOADFECHADESCARGADOF":
					if (TipoVerificacion == VerificationType.PostSat)
					{
						LabelFechaDescargaDOF.Text = "Ultima Descarga DOF:";
					}
					else
					{
						LabelFechaDescargaDOF.Text = "Fecha de Actualizacion Listas DOF:";
					}
					labelControlDateDescargaDOF.Text = e.StrValue;
					break;
				case "LOADFECHADESCARGANOT":
					if (TipoVerificacion == VerificationType.PostSat)
					{
						LabelFechaDescargaNOT.Text = "Ultima Descarga Notificaciones:";
					}
					else
					{
						LabelFechaDescargaNOT.Text = "Fecha de Actualizacion Listas Notificaciones:";
					}
					labelControlDateDescargaNOT.Text = e.StrValue;
					break;
				// The summary grid's columns are rebuilt from each incoming table before binding,
				// so its layout follows whatever table arrives. The image column and the rule are
				// added after binding. Best fit runs last so it measures the new columns.
				case "LOADONGRIDRESUMEN":
					DtResumen = e.TableValue;
					gridViewResumen.Columns.Clear();
					CreateColumn(gridViewResumen, DtResumen);
					gridControlResumen.DataSource = DtResumen;
					gridControlResumen.RefreshDataSource();
					gridViewResumen.ExpandAllGroups();
					CreateImageColumnGeneral();
					CreateRule(gridViewResumen);
					gridViewResumen.BestFitColumns();
					break;
				// The status text goes as-is to UpdateEstatusGeneral69B.
				case "UPDATEESTATUS":
					UpdateEstatusGeneral69B(e.StrValue);
					break;
				// The summary grid is grouped only by ORIGEN. Its column count is added on every
				// LOADFORMATRESUMEN, but the Inicio flag lets the group count be added just once
				// for the form's lifetime.
				case "LOADFORMATRESUMEN":
					gridViewResumen.ClearGrouping();
					foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridViewResumen.Columns)
					{
						if (!(column.FieldName == "ORIGEN"))
						{
							continue;
						}
						foreach (DevExpress.XtraGrid.Columns.GridColumn innerColumn in gridViewResumen.Columns)
						{
							if (innerColumn.FieldName == "ORIGEN")
							{
								DevExpress.XtraGrid.Columns.GridColumn origenColumn = gridViewResumen.Columns["ORIGEN"];
								gridViewResumen.BeginSort();
								origenColumn.GroupIndex = 0;
								gridViewResumen.EndSort();
								gridViewResumen.ExpandAllGroups();
								break;
							}
						}
					}
					{
						foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridViewResumen.Columns)
						{
							if (column.FieldName == "RFC")
							{
								DevExpress.XtraGrid.GridColumnSummaryItem summaryItem = new DevExpress.XtraGrid.GridColumnSummaryItem();
								summaryItem.FieldName = "RFC";
								summaryItem.SummaryType = DevExpress.Data.SummaryItemType.Count;
								summaryItem.DisplayFormat = "Total: {0:#.#}";
								gridViewResumen.Columns["RFC"].Summary.Add(summaryItem);
								if (!Inicio)
								{
									DevExpress.XtraGrid.GridGroupSummaryItem groupSummaryItem = new DevExpress.XtraGrid.GridGroupSummaryItem
									{
										FieldName = "RFC",
										SummaryType = DevExpress.Data.SummaryItemType.Count,
										DisplayFormat = "Total = {0:#.#}"
									};
									gridViewResumen.GroupSummary.Add(groupSummaryItem);
									Inicio = true;
								}
							}
						}
						break;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
