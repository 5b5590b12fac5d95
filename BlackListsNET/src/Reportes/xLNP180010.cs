/*
 * Shows a consolidated blacklist report for companies chosen by division, grouped in a read-only
 * grid. On load the form opens one SQL connection, builds a verification business object with the
 * fixed process description from GetProcess, routes its callback to CallBack_GralCallBack, and
 * calls AbrirAyuda, which shows a division picker and starts ReporteConcentradoXDivision2. The
 * business object then drives the UI through step codes: splash on and off, result tables into the
 * grid, and messages. Ribbon buttons reopen the picker, send mail, export to Excel, or open a
 * detail dialog filtered from DT_Facturas for the one checked row. The same _Connection goes to
 * every call and is closed when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common;
using static LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.Controls;

using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;

using BlackListsNET.Properties;


namespace BlackListsNET.Forms.Reportes
{
    public partial class xLNP180010 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Rows returned by the division picker in AbrirAyuda, passed as the company set for the
        /// report.
        /// </summary>
        System.Data.DataTable DtEmpresa;
        /// <summary>
        /// Summary table from the last LOADONGRID step; the same object is bound to the grid.
        /// </summary>
        private DataTable DT_Concentrado;
        /// <summary>
        /// Detail rows from ObjList[1] of LOADONGRID, filtered by the two voucher buttons; replaced
        /// by an empty table when a new report starts.
        /// </summary>
        private DataTable DT_Facturas;
  
       
        /// <summary>
        /// Created in Load for this form; shown on SHOWLOADING and hidden on HIDELOADING.
        /// </summary>
        CTRL_LoadingSplash splash;
        /// <summary>
        /// One instance for the form's life; it must exist before AbrirAyuda runs, because
        /// AbrirAyuda resets its data sets and starts the report on it.
        /// </summary>
        CLS_VerificationLNBL ConsultarBAL;
        /// <summary>
        /// Check-box selector on gridViewConcentrado; the voucher buttons act only when exactly one
        /// row is checked.
        /// </summary>
        GridCheckBoxRowSelector TempGridCheckMarkSelection;
        /// <summary>
        /// Used only in the closing handlers, for the two temporary table names.
        /// </summary>
        CLS_VerificationBAL VerificacionBAL = new CLS_VerificationBAL();
        /// <summary>
        /// True until the first refresh. While true, cancelling the picker closes the form; after
        /// Actualizar sets it false, a cancel keeps the form and its current grid.
        /// </summary>
        bool LoadEmpresas = true;

        /// <summary>
        /// Opened in Load and shared by the report, mail, export and closing calls; closed in the
        /// closing handlers.
        /// </summary>
        SqlConnection _Connection;


        #region PROPERTIES
        /// <summary>
        /// Read in Load to choose the blacklist buttons, and passed to the report, mail and export
        /// calls, so the caller must set it before the form loads.
        /// </summary>
        public CLS_Enums_Info.ArticleType Article
        {
            get;
            set;
        }
        /// <summary>
        /// Chooses the voucher buttons in Load and is passed to the report, mail and export calls.
        /// </summary>
        public CLS_Enums_Info.InvoicesModule Modulo
        {
            get;
            set;
        }
        /// <summary>
        /// Passed only to the report call; the mail button always sends SendMail.SI instead.
        /// </summary>
        public CLS_Enums_Info.SendMail SendMail
        {
            get;
            set;
        }
        /// <summary>
        /// Passed to both the report call and the mail call.
        /// </summary>
        public CLS_Enums_Info.DeleteFile DeleteFile
        {
            get;
            set;
        }

        /// <summary>
        /// Passed only to the report call in AbrirAyuda.
        /// </summary>
        public CLS_Enums_Info.OriginType OriginType
        {
            get;
            set;
        }
        #endregion


        /// <summary>
        /// Only builds the controls; the properties above are read later, in Load.
        /// </summary>
        public xLNP180010()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Order matters: the connection is opened and ConsultarBAL is built and subscribed before
        /// AbrirAyuda, which starts the report with _Connection and expects its callback steps to
        /// reach this form.
        /// </summary>
        private void xLNP180010_Load(object sender, EventArgs e)
        {
            _Connection = new SqlConnection(LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK);
            _Connection.Open();

            FormNameBarStaticItem.Caption = this.Name;

            TempGridCheckMarkSelection = new GridCheckBoxRowSelector(gridViewConcentrado);

            splash = new CTRL_LoadingSplash(this);

            //EVENT
            CLS_LorvavexProcess_Info infoPro = GetProcess();
            // Each business object gets its own process description from GetProcess.
            ConsultarBAL = new CLS_VerificationLNBL(infoPro, "");
            ConsultarBAL.OnCallback += new CLS_VerificationLNBL.Callback(CallBack_GralCallBack);
            // Runs the picker modally inside Load; cancelling here closes the form, because
            // LoadEmpresas is still true.
            AbrirAyuda();           
            
            // Both voucher buttons start hidden in the designer. Null shows both, Sat shows only
            // the SAT one, Correo only the Empresa one; any other value leaves both hidden.
            if (Modulo == CLS_Enums_Info.InvoicesModule.Null)
            {
                barButtonItemC_Empresa.Visibility = BarItemVisibility.Always;
                barButtonItemC_SAT.Visibility = BarItemVisibility.Always;
            }
            else if (Modulo == CLS_Enums_Info.InvoicesModule.Sat)
            {
                barButtonItemC_SAT.Visibility = BarItemVisibility.Always;
            }
            else if (Modulo == CLS_Enums_Info.InvoicesModule.Correo)
            {
                barButtonItemC_Empresa.Visibility = BarItemVisibility.Always;
            }

            // SAT shows one blacklist button and DofSat shows all three; other values leave them
            // hidden.
            if (Article == CLS_Enums_Info.ArticleType.SAT)
            {
                barButtonItemSAT.Visibility = BarItemVisibility.Always;
            }
            else if (Article == CLS_Enums_Info.ArticleType.DofSat)
            {
                barButtonItemSAT.Visibility = BarItemVisibility.Always;
                barButtonItemDOF.Visibility = BarItemVisibility.Always;
                barButtonItemNOT.Visibility = BarItemVisibility.Always;
            }
        }


        /// <summary>
        /// Dispatches on e.StepCustom; unknown codes are ignored, and any exception raised while
        /// handling a step is shown in an error box instead of reaching the business object.
        /// </summary>
        void CallBack_GralCallBack(Object sender, LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo e)
        {
            try
            {
                string StepCustom = e.StepCustom;

                switch (StepCustom)
                {
                    case "SHOWLOADING":
                        // Cleared while the splash is up and set back on HIDELOADING.
                        bEnableEvents = false;

                        splash.Show(e.MssgGral, e.MssgDet);
                        break;

                    case "LOADONGRID":
                        // DT_Concentrado and the grid's data source point to the same table.
                        DT_Concentrado = e.TableValue;

                        gridControlConcentrado.DataSource = e.TableValue;
                        gridControlConcentrado.RefreshDataSource();
                        gridViewConcentrado.BestFitColumns();

                        // Runs after binding, because it edits the columns the new data source
                        // created.
                        CreateImage();




                        List<object> objList = new List<object>();
                        objList = e.ObjList;
                        // Index 1 of ObjList must hold the detail table; any other type fails the
                        // cast, and the outer catch reports it.
                        DT_Facturas = (DataTable)objList[1];

                        // Groups by DIVISION, then EMPRESA, then ORIGEN. A column is indexed only
                        // after its field name is found in the loop, so a missing column is
                        // skipped instead of failing.
                        foreach (GridColumn col in gridViewConcentrado.Columns)
                        {
                            if (col.FieldName == "DIVISION")
                            {
                                gridViewConcentrado.Columns["DIVISION"].GroupIndex = 0;
                            }
                            if (col.FieldName == "EMPRESA")
                            {
                                gridViewConcentrado.Columns["EMPRESA"].GroupIndex = 1;
                            }
                            if (col.FieldName == "ORIGEN")
                            {
                                gridViewConcentrado.Columns["ORIGEN"].GroupIndex = 2;
                            }
                        }
                        // Expands every group so the detail rows show without clicks.
                        gridViewConcentrado.ExpandAllGroups();

                        break;

                    case "FINISHED":
                        // Holds the full progress bar on screen for one second before the
                        // completion message.
                        splash.SetProgressValue(100);
                        splash.Refresh();
                        System.Threading.Thread.Sleep(1000);                        
                        MessageBox.Show("Proceso finalizado.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;

                    case "HIDELOADING":
                        bEnableEvents = true;
                        splash.Hide();
                        break;

                    case "SHOWMSSG":
                        MessageBox.Show(e.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;

                    case "SHOWERROR":
                        MessageBox.Show(e.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Acts only if GetSatellite("Guardata") returns a value and exactly one row is checked;
        /// otherwise the click does nothing. The checked row's RFC, ORIGEN and RFC_LN select its
        /// detail rows with MODULO='GUARDATA'.
        /// </summary>
        private void barButtonItemC_Empresa_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                CLS_SatelliteBAL SatelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo SatelliteBO = new CLS_SatelliteInfo();

                if (SatelliteBAL.GetSatellite("Guardata") != null && TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount == 1)
                {
                    string RFCInvoice = (TempGridCheckMarkSelection.GetSelectedRow(0) as DataRowView)["RFC"].ToString();
                    string Origin = (TempGridCheckMarkSelection.GetSelectedRow(0) as DataRowView)["ORIGEN"].ToString();
                    string RFCLN = (TempGridCheckMarkSelection.GetSelectedRow(0) as DataRowView)["RFC_LN"].ToString();

                    DataView TemporalDataView = new DataView(this.DT_Facturas);
                    // Single quotes are doubled so a value with an apostrophe stays a literal in
                    // the filter, for example O'Brien becomes 'O''Brien'.
                    DataRow[] dtRow = DT_Facturas.Select("RFC='" + RFCInvoice.Replace("'", "''") + "' AND ORIGEN ='" + Origin.Replace("'", "''") + "' AND RFC_LN='" + RFCLN.Replace("'", "''") + "' AND MODULO='GUARDATA'");
                    xLNP190010 frmP190 = new xLNP190010();

                    // The clone has DT_Facturas' columns and no rows, so with no match the dialog
                    // still gets the schema; CopyToDataTable would throw on an empty array, hence
                    // the length check.
                    DataTable dtdatosdetalles = DT_Facturas.Clone();

                    if (dtRow.Length > 0)
                    {
                        dtdatosdetalles = dtRow.CopyToDataTable();
                    }
                    frmP190.DtPrin = dtdatosdetalles;
                    frmP190.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Runs only when a folder is confirmed. A new business object is made per click, and its
        /// callback goes to the same handler, so the splash and messages behave as for the report.
        /// </summary>
        private void barButtonItemExportar_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DialogResult result = folderBrowserDialog1.ShowDialog();
            string foldername = string.Empty;
            if (result == DialogResult.OK)
            {
                foldername = folderBrowserDialog1.SelectedPath;

                CLS_FuncionesBL FuncionesBAL = new CLS_FuncionesBL(GetProcess(), "");
                FuncionesBAL.OnCallback += new CLS_FuncionesBL.Callback(CallBack_GralCallBack);

                FuncionesBAL.SetIsAuto(false);
                FuncionesBAL.SetWithForm(true);
                FuncionesBAL.SetWithServer0(false);
                FuncionesBAL.ExportToExcel(Article, Modulo, foldername, _Connection);               
            }
        }

        /// <summary>
        /// Passes both temporary table names on the shared connection before closing it; tables
        /// named with # exist only within that connection's session.
        /// </summary>
        private void xLNP180010_FormClosed(object sender, FormClosedEventArgs e)
        {
            VerificacionBAL.ValidateAndDeleteTableTEMP("#ConcentradoENC", _Connection);
            VerificacionBAL.ValidateAndDeleteTableTEMP("#ConcentradoDET", _Connection);
            _Connection.Close();
        }

        /// <summary>
        /// FormClosing is raised before FormClosed, so this sequence runs first.
        /// </summary>
        private void xLNP180010_FormClosing(object sender, FormClosingEventArgs e)
        {
            VerificacionBAL.ValidateAndDeleteTableTEMP("#ConcentradoENC", _Connection);
            VerificacionBAL.ValidateAndDeleteTableTEMP("#ConcentradoDET", _Connection);
            _Connection.Close();
        }

        /// <summary>
        /// Same flow as the Empresa button, but requires GetSatellite("AuditaNET") and filters the
        /// rows with MODULO='AUDITANET'.
        /// </summary>
        private void barButtonItemC_SAT_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                CLS_SatelliteBAL SatelliteBAL = new CLS_SatelliteBAL();
                CLS_SatelliteInfo SatelliteBO = new CLS_SatelliteInfo();

                if (SatelliteBAL.GetSatellite("AuditaNET") != null && TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount == 1)
                {
                    string RFCInvoice = (TempGridCheckMarkSelection.GetSelectedRow(0) as DataRowView)["RFC"].ToString();
                    string Origin = (TempGridCheckMarkSelection.GetSelectedRow(0) as DataRowView)["ORIGEN"].ToString();
                    string RFCLN = (TempGridCheckMarkSelection.GetSelectedRow(0) as DataRowView)["RFC_LN"].ToString();

                    DataView TemporalDataView = new DataView(this.DT_Facturas);
                    DataRow[] dtRow = DT_Facturas.Select("RFC='" + RFCInvoice.Replace("'", "''") + "' AND ORIGEN ='" + Origin.Replace("'", "''") + "' AND RFC_LN='" + RFCLN.Replace("'", "''") + "' AND MODULO='AUDITANET'");
                    xLNP190010 frmP190 = new xLNP190010();

                    DataTable dtdatosdetalles = DT_Facturas.Clone();

                    if (dtRow.Length > 0)
                    {
                        dtdatosdetalles = dtRow.CopyToDataTable();
                    }
                    frmP190.DtPrin = dtdatosdetalles;
                    frmP190.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Clears LoadEmpresas first, so cancelling the reopened picker keeps the form open with
        /// the existing data.
        /// </summary>
        private void barButtonItemActualizar_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            LoadEmpresas = false;
            AbrirAyuda();
        }

        /// <summary>
        /// Asks only when the grid has rows. It always passes SendMail.SI and SendForm.ATG_XML,
        /// whatever the SendMail property holds; declining sets bEnableEvents back to true.
        /// </summary>
        private void barButtonItemCorreo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (gridViewConcentrado.RowCount > 0)
            {
                DialogResult Result = MessageBox.Show("¿Desea enviar el correo electrónico?", "Envío de Correo", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (Result == DialogResult.Yes)
                {

                    ConsultarBAL.SetIsAuto(false);
                    ConsultarBAL.SetWithForm(true);
                    ConsultarBAL.SetWithServer0(false);
                    ConsultarBAL.SendMailConcentradoAll(Article, Modulo, CLS_Enums_Info.SendMail.SI, DeleteFile, CLS_Enums_Info.SendForm.ATG_XML,_Connection);
                }
                else
                {
                    bEnableEvents = true;
                }

            }
            else
            {
                MessageBox.Show("No hay registros a enviar", "Enviar Correo", MessageBoxButtons.OK);
            }


        }


        #region CONTROLES
        /// <summary>
        /// Each call returns a new object with the same fixed values, so Load and export give their
        /// business objects equal but separate process descriptions.
        /// </summary>
        private CLS_LorvavexProcess_Info GetProcess()
        {
            // Create entity obj...
            CLS_LorvavexProcess_Info Info = new CLS_LorvavexProcess_Info()
            {
                Id = 1,
                
                PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
                MODULE = "ListasNegras",

                NAME = "Reporte Empresas x Division 2.",
                DESCRIPTION = "Reporte Empresas x Division 2, en las listas negras LORVAVEX",

                ISAUTO = false,
                SERVER0 = false,
                FORM = true,
                SERVER0IP = "localhost",
                SERVER0PORT = 3578
            };

            return Info;
        }

        /// <summary>
        /// Shows the division picker modally and reads its dtConcentrado, which is used only when
        /// Seleccionar is true. Before starting a report it unbinds the grid and replaces
        /// DT_Facturas and the five result containers on ConsultarBAL, so results from the last run
        /// do not carry over.
        /// </summary>
        private void AbrirAyuda()
        {
            DivisionListForm frmP120101 = new DivisionListForm();
            frmP120101.ShowDialog();
            DtEmpresa = frmP120101.dtConcentrado;
            if (frmP120101.Seleccionar)
            {
                if (DtEmpresa.Rows.Count > 0)
                {
                    //Limpiando los datos             
                    gridControlConcentrado.DataSource = null;
                    DT_Facturas = new DataTable();

                    ConsultarBAL.DsConcentradoT = new DataSet();
                    ConsultarBAL.DsFacturasT = new DataSet();
                    ConsultarBAL.DtFacturasConcentradoT = new DataTable();
                    ConsultarBAL.dtConcentradoT = new DataTable();
                    ConsultarBAL.DT_Result_ConcentradoT = new DataTable();

                    ConsultarBAL.SetIsAuto(false);
                    ConsultarBAL.SetWithForm(true);
                    ConsultarBAL.SetWithServer0(false);
                    ConsultarBAL.ReporteConcentradoXDivision2(Article, Modulo, DtEmpresa, SendMail, DeleteFile, OriginType, _Connection);                   
                }
                else
                {
                    // A confirmed selection with no rows closes the form whatever LoadEmpresas
                    // holds.
                    MessageBox.Show("No hay proyecto configurados en Minetra Corp.", "Generar", MessageBoxButtons.OK);
                    this.Close();
                }
            }
            else
            {
                MessageBox.Show("Proceso Cancelado", "Generar", MessageBoxButtons.OK);
                // Closes only during the first load; after a refresh the cancel just shows the
                // message.
                if (LoadEmpresas == true)
                {
                    this.Close();
                }

            }

        }

        /// <summary>
        /// For each SAT, DOF or NOTIFICACIONES column present, adds a new check editor to the
        /// grid's repository, assigns it to that column, and appends the field name to the caption
        /// the column already has.
        /// </summary>
        private void CreateImage()
        {

            foreach (GridColumn col in gridViewConcentrado.Columns)
            {
                if (col.FieldName == "SAT")
                {
                    RepositoryItemCheckEdit item;

                    item = (RepositoryItemCheckEdit)gridControlConcentrado.RepositoryItems.Add("CheckEdit");
                    // Unchecked and grayed share one image, so an indeterminate or null value
                    // looks the same as false.
                    item.ImageOptions.ImageChecked = Resources.Symbol_Check;
                    item.ImageOptions.ImageUnchecked = Resources.Symbol_Delete_12x12;
                    item.ImageOptions.ImageGrayed = Resources.Symbol_Delete_12x12;
                    item.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
                    GridColumn column = gridViewConcentrado.Columns["SAT"];
                    column.ColumnEdit = item;
                    column.Caption = column.Caption + "SAT";
                }

                if (col.FieldName == "DOF")
                {
                    RepositoryItemCheckEdit item;

                    item = (RepositoryItemCheckEdit)gridControlConcentrado.RepositoryItems.Add("CheckEdit");
                    item.ImageOptions.ImageChecked = Resources.Symbol_Check;
                    item.ImageOptions.ImageUnchecked = Resources.Symbol_Delete_12x12;
                    item.ImageOptions.ImageGrayed = Resources.Symbol_Delete_12x12;
                    item.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
                    GridColumn column = gridViewConcentrado.Columns["DOF"];
                    column.ColumnEdit = item;
                    column.Caption = column.Caption + "DOF";

                }

                if (col.FieldName == "NOTIFICACIONES")
                {
                    RepositoryItemCheckEdit item;

                    item = (RepositoryItemCheckEdit)gridControlConcentrado.RepositoryItems.Add("CheckEdit");
                    item.ImageOptions.ImageChecked = Resources.Symbol_Check;
                    item.ImageOptions.ImageUnchecked = Resources.Symbol_Delete_12x12;
                    item.ImageOptions.ImageGrayed = Resources.Symbol_Delete_12x12;
                    item.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
                    GridColumn column = gridViewConcentrado.Columns["NOTIFICACIONES"];
                    column.ColumnEdit = item;
                    column.Caption = column.Caption + "NOTIFICACIONES";

                }
            }
        }

        #endregion
    }

}
