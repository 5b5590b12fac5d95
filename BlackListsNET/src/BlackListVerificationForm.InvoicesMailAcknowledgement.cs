/*
 * Handles the ribbon commands that act on the RFCs checked in the form's grids: opening one RFC's
 * invoices in the AuditaNET or Guardata satellite, e-mailing a verification result, recording an
 * acknowledgement and changing the investigation status. Each handler first reads
 * xtraTabControl.SelectedTabPage to pick that tab's check-mark selection (SAT, DOF, notifications
 * or summary) and the matching DataTable. It then hands them to VerificationBAL or to an eBOOK
 * process. The invoice handlers build a CLS_ButtonInfo for a subset report and pass the single
 * selected row's RFC and Origen through a hashtable. The mail handler takes its history id from
 * GetLastBitacora unless IdBitacora is set, and holds bEnableEvents false while its dialogs are
 * open. CurrentArticle, the grid tables, the selection objects and VerificationBAL come from the
 * rest of the partial class and are shared by all handlers.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common;
using ReportsGridControl = DevExpress.XtraGrid.GridControl;
namespace BlackListsNET.Forms
{
    /// <summary>Define métodos, funcionalidades y propiedades de los datos de detalles de la forma</summary>
    public partial class BlackListVerificationForm : eBookGeneralRibbonForm
    {
        #region EVENTOS

        /// <summary>
        /// Opens the invoices of one RFC in the AuditaNET satellite. Three checks gate the launch,
        /// in this order: the satellite must be registered, its subset configuration must exist,
        /// and the active tab's selection must hold exactly one row. Any failed check shows a
        /// message and launches nothing.
        /// </summary>
        private void barButtonItemComprobantesAuditaNET_ItemClick(object sender, ItemClickEventArgs e)
        {
            var BalSatellite = new LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer.CLS_SatelliteBAL();
            var SatelliteTest = new LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects.CLS_SatelliteInfo();
            // A null result means the satellite is not registered. The else branch at the end then
            // tells the user and clears the selections.
            if (BalSatellite.GetSatellite("AuditaNET") != null)
            {
                // The subset's Id becomes the button's OptionTypeId below, so without it there is
                // no subset to open and the handler stops here.
                var BALSubSet = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_SubSet().GetSubSetConfiguration("SubSetFactByPagosAuditaNET_LN");
                if (BALSubSet == null)
                {
                    MessageBox.Show("No se encuentra el subconjunto, favor de ejecutar el CHK BlackLists.", "Información",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // The button info is built in code and describes a subset report for
                // ExecuteProcess. Every field is a constant except OptionTypeId, which comes from
                // the subset found above.
                var NewButtonInfo = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_ButtonInfo();
                NewButtonInfo.MinetraOptionType =
                    (LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionTypeInfo.eMinetraElement) 5;
                // The placeholders in MinetraParameters are filled from the hashtable keys
                // FILTER_PARM01 and FILTER_PARM02 built below. The key names must stay in step
                // with this string.
                NewButtonInfo.MinetraParameters = "FILTER_PARM01=&RFC;FILTER_PARM02=&ORIGEN";
                NewButtonInfo.Description = "Visualizar facturas de RFC";
                NewButtonInfo.Enabled = true;
                // Id 10000, IdConfiguracion 1 and Order 1 are constants for this in-code button,
                // and both invoice handlers use the same values.
                NewButtonInfo.Id = 10000;
                NewButtonInfo.IdConfiguracion = 1;
                NewButtonInfo.OptionTypeId = BALSubSet.Id.ToString();
                NewButtonInfo.Order = 1;
                NewButtonInfo.ProcessType =
                    (LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_ButtonInfo.eType) 3;
                // ProgramName, Prompt and Description tell the AuditaNET report apart from the
                // Guardata one. They change together with the subset name.
                NewButtonInfo.ProgramName = "Subset_F_AuditaNET";
                NewButtonInfo.ProgramSectionName = "";
                NewButtonInfo.Prompt = "FacturaxRFC_AuditaNET";
                // Each tab has its own selection object, and the four branches differ only in
                // which one they read. Any tab other than SAT, DOF and notifications falls into
                // the last branch, which uses the general selection.
                if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
                {
                    // SelectedCount must be exactly 1. With 0 or 3 checked rows the same
                    // one-RFC-at-a-time message appears and nothing runs. The null check covers a
                    // selection object that has not been created.
                    if (TempGridCheckMarkSelectionIndividual != null && TempGridCheckMarkSelectionIndividual.SelectedCount == 1)
                    {
                        // The selected row must be a DataRowView with RFC and Origen columns. Both
                        // values are turned into strings and passed as the two filter parameters.
                        var _hashTable = new Hashtable();
                        _hashTable.Add("FILTER_PARM01",
                            (TempGridCheckMarkSelectionIndividual.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        _hashTable.Add("FILTER_PARM02",
                            (TempGridCheckMarkSelectionIndividual.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        // A new CLS_Process runs the configured report with the button info and
                        // the filter values. Nothing here waits on or checks its result.
                        new LORVAVEX.MINETRA.WinForms.eBOOK.CLS_Process().ExecuteProcess(NewButtonInfo, _hashTable);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                {
                    // Same one-row rule as the SAT branch, read from the DOF selection.
                    if (TempGridCheckMarkSelectionDOFIndividual != null && TempGridCheckMarkSelectionDOFIndividual.SelectedCount == 1)
                    {
                        var _hashTable = new Hashtable();
                        _hashTable.Add("FILTER_PARM01",
                            (TempGridCheckMarkSelectionDOFIndividual.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        _hashTable.Add("FILTER_PARM02",
                            (TempGridCheckMarkSelectionDOFIndividual.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        new LORVAVEX.MINETRA.WinForms.eBOOK.CLS_Process().ExecuteProcess(NewButtonInfo, _hashTable);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    // Same one-row rule, read from the notifications selection.
                    if (TempGridCheckMarkSelectionNOTIndividual != null &&
                        TempGridCheckMarkSelectionNOTIndividual.SelectedCount == 1)
                    {
                        var _hashTable = new Hashtable();
                        _hashTable.Add("FILTER_PARM01",
                            (TempGridCheckMarkSelectionNOTIndividual.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        _hashTable.Add("FILTER_PARM02",
                            (TempGridCheckMarkSelectionNOTIndividual.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        new LORVAVEX.MINETRA.WinForms.eBOOK.CLS_Process().ExecuteProcess(NewButtonInfo, _hashTable);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                }
                else 
                {
                    // Reached for the summary tab and for any other tab, using the general
                    // selection.
                    if (TempGridCheckMarkSelectionGeneral != null &&
                        TempGridCheckMarkSelectionGeneral.SelectedCount == 1)
                    {
                        var _hashTable = new Hashtable();
                        _hashTable.Add("FILTER_PARM01",
                            (TempGridCheckMarkSelectionGeneral.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        _hashTable.Add("FILTER_PARM02",
                            (TempGridCheckMarkSelectionGeneral.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        new LORVAVEX.MINETRA.WinForms.eBOOK.CLS_Process().ExecuteProcess(NewButtonInfo, _hashTable);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                }
            }
            else
            {
                MessageBox.Show("No se encuentra instalado AuditaNET", "Información",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Only the three individual selections are cleared here, so the general selection
                // keeps its checked rows. No null check is made, so all three selection objects
                // must exist.
                TempGridCheckMarkSelectionIndividual.ClearSelection();
                TempGridCheckMarkSelectionDOFIndividual.ClearSelection();
                TempGridCheckMarkSelectionNOTIndividual.ClearSelection();
            }
        }
        /// <summary>
        /// Sends a verification result by e-mail after two user steps: a Yes/No prompt and the
        /// recipients dialog. Exceptions are not caught here.
        /// </summary>
        private void bbEnviarMail_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // bEnableEvents is a re-entry guard. It is cleared before any work so that a
                // second click while the dialogs are open does nothing. It is set back to true
                // when nothing is sent (no history, answer No, send cancelled or no address); a
                // send releases it through the HIDELOADING step.
                if (bEnableEvents)
                {
                    bEnableEvents = false;
                    // StyleEvent is always Individual here, the style this form's verifications are
                    // logged under. The last history entry is looked up whichever tab is selected.
                    var StyleEvent = CLS_Enums_Info.GeneralOrIndividual.Individual;
                    // The empty table made here is replaced at once by the individual grid's
                    // source.
                    DataTable _DataTable = new DataTable();
                    // These casts assume each grid is bound directly to a DataTable. A grid bound
                    // to any other source makes the cast throw. The DOF, notification and summary
                    // tables are read into locals for the send, so the form fields keep their
                    // tables for the other handlers.
                    _DataTable = (DataTable)gridControlIndividual.DataSource;
                    DataTable dtDOFMail = (DataTable)gridControlDOF.DataSource;
                    DataTable dtNotMail = (DataTable)gridControlNotificaciones.DataSource;
                    DataTable dtResumenMail = (DataTable)gridControlResumen.DataSource;
                    // GetLastBitacora returns 0 when CurrentArticle has no history, and that stops
                    // the send.
                    Int32 LastId = this.GetLastBitacora(StyleEvent);

                    // Before returning, the guard is released so the button responds again.
                    if (LastId == 0)
                    {
                        MessageBox.Show("No hay información para enviar");
                        this.bEnableEvents = true;
                        return;
                    }

                    // A positive IdBitacora overrides the last history id, so the latest history
                    // only decides whether anything can be sent. For example, with last history 42
                    // and IdBitacora 57 the send uses 57. With no history at all, nothing is sent
                    // even if IdBitacora is 57.
                    if (IdBitacora > 0)
                        LastId = IdBitacora;
                    if (MessageBox.Show("¿Desea enviar el correo electrónico al administrador?", "Envío de Correo",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // ShowDialog blocks until the dialog closes, so the text boxes hold the
                        // user's final input. Both addresses are read before Cancelacion is
                        // checked but are used only when it is false, so a cancel wins over an
                        // empty address.
                        EmailRecipientsForm frm = new EmailRecipientsForm();
                        frm.ShowDialog();
                        string email_para = frm.textEditEmailPara.Text;
                        string email_cc = frm.textEditEmailCC.Text;
                        if (frm.Cancelacion)
                        {
                            MessageBox.Show("Envio cancelado", "Envío de Correo",
                                MessageBoxButtons.OK, MessageBoxIcon.Question);
                            bEnableEvents = true;
                            return;
                        }
                        // Only the To address is required, and an empty CC is passed on as it is.
                        // Neither address gets a format check.
                        if (string.IsNullOrEmpty(email_para))
                        {
                            MessageBox.Show("No se ha capturado un correo para el envio", "Envío de Correo",
                                MessageBoxButtons.OK, MessageBoxIcon.Question);
                            bEnableEvents = true;
                            return;
                        }
                        // AutoSend is saved, switched off for this manual send and restored right
                        // after SendResult, so the value set elsewhere still applies to later
                        // sends.
                        bool TempBalInvestigacion = this.VerificationBAL.AutoSend;
                        this.VerificationBAL.AutoSend = false;
                        // SendResult receives the chosen history id, the article and all four
                        // tables (individual, DOF, notifications and summary), whichever tab is
                        // selected.
                        this.VerificationBAL.SendResult(LastId, CurrentArticle, _DataTable, email_para, email_cc, dtDOFMail, dtNotMail, dtResumenMail);
                        this.VerificationBAL.AutoSend = TempBalInvestigacion;
                    }
                    else
                    {
                        bEnableEvents = true;
                    }

                }
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, so the caller sees its original stack
                // trace.
                throw;
            }
        }
        /// <summary>
        /// Returns the Id of the newest verification history for CurrentArticle and the given
        /// style, or 0 when the lookup returns null. Callers read 0 as "no history", so an entry
        /// whose Id is 0 would look the same as none.
        /// </summary>
        private int GetLastBitacora(CLS_Enums_Info.GeneralOrIndividual _Style)
        {
            // The instance created here is replaced by the lookup result on the next line.
            var entLastHis = new CLS_HistorialVerificacionArticulo69Info();
            entLastHis = new CLS_HistorialVerificacionArticulo69BAL("").GetLastHistorial(CurrentArticle, _Style);
            if (entLastHis != null)
            {
                return entLastHis.Id;
            }
            return 0;
        }
        /// <summary>
        /// Records an acknowledgement for the RFCs checked on the active tab through
        /// VerificationBAL.AcuseVerificacion, passing that tab's table and selection. Any exception
        /// is shown in a message box instead of propagating, and tabs other than the four listed do
        /// nothing.
        /// </summary>
        private void barButtonItemAcuse_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
                {
                    // At least one checked row is needed, not exactly one as in the invoice
                    // handlers. The selection gets no null check, so a null one throws and ends in
                    // the catch message.
                    if (TempGridCheckMarkSelectionIndividual.SelectedCount > 0)
                    {
                        // The SAT download date label's text goes with every tab's
                        // acknowledgement, DOF and notifications included.
                        VerificationBAL.AcuseVerificacion(DTIndividual, CurrentArticle, TempGridCheckMarkSelectionIndividual, LabelFechaDescargaSAT.Text);
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información",
                       MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                {
                    if (TempGridCheckMarkSelectionDOFIndividual.SelectedCount > 0)
                    {
                        // The DOF acknowledgement uses DtDOF and the DOF selection under
                        // CurrentArticle itself, not the DOF article type the status change uses.
                        VerificationBAL.AcuseVerificacion(DtDOF, CurrentArticle, TempGridCheckMarkSelectionDOFIndividual, LabelFechaDescargaSAT.Text);
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información",
                       MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    if (TempGridCheckMarkSelectionNOTIndividual.SelectedCount > 0)
                    {
                        VerificationBAL.AcuseVerificacion(DtNot, CurrentArticle, TempGridCheckMarkSelectionNOTIndividual, LabelFechaDescargaSAT.Text);
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información",
                       MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageResumen)
                {
                    // On the summary tab nothing is acknowledged. The button is disabled instead,
                    // and this handler never enables it again.
                    barButtonItemAcuse.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Applies the investigation status whose caption matches the clicked ribbon item to the
        /// RFCs checked on the active tab, after a Yes/No confirmation. Only the SAT, DOF and
        /// notifications tabs are handled; on any other tab the click does nothing.
        /// </summary>
        private void ButtonTEMP_ItemClick(object sender, ItemClickEventArgs e)
        {
            var BALEstatusInvestigacion = new CLS_EstatusInvestigacionBAL();
            try
            {
                string _mensaje = string.Empty;
                string _Estatus = string.Empty;
                // Finds the first _dtEstatus row whose Estatus equals the item caption. The
                // "Remover Estatus" entry maps to an empty status, which means removal. If no row
                // matches, _Estatus stays empty and the click is also treated as a removal.
                foreach (DataRow _iNewRow in _dtEstatus.Rows)
                {
                    if (e.Item.Caption == _iNewRow["Estatus"].ToString())
                    {
                        _Estatus = string.Equals(_iNewRow["Estatus"].ToString(), "Remover Estatus") == true ? string.Empty : _iNewRow["Estatus"].ToString();
                        break;
                    }
                }

                if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
                {
                    if (TempGridCheckMarkSelectionIndividual.SelectedCount > 0)
                    {
                        // A status that is empty or only whitespace selects the removal question.
                        if (string.IsNullOrWhiteSpace(_Estatus))
                        {
                            // The question is worded by count. One row gives "...El RFC
                            // seleccionado? ", and three rows give "...Los [3] RFCs
                            // seleccionados?".
                            _mensaje = "¿Desea Remover estatus a" + (TempGridCheckMarkSelectionIndividual.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionIndividual.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionIndividual.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }
                        else
                        {
                            _mensaje = "¿Desea Cambiar al Estatus [" + _Estatus + "]" + (TempGridCheckMarkSelectionIndividual.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionIndividual.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionIndividual.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }
                        if (MessageBox.Show(_mensaje,
                        "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // On the SAT tab the change is recorded under CurrentArticle itself,
                            // against DTIndividual, with style Individual.
                            this.VerificationBAL.CambiarEstatusInvestigacion(TempGridCheckMarkSelectionIndividual, _Estatus, CurrentArticle, CLS_Enums_Info.GeneralOrIndividual.Individual, DTIndividual);
                        }
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información",
                       MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                {
                   
                    // The same count check and question as the SAT tab are used. The confirmation
                    // appears even when the article is not 69-B, and then a Yes changes nothing.
                    if (TempGridCheckMarkSelectionDOFIndividual.SelectedCount > 0)
                    {
                        if (string.IsNullOrWhiteSpace(_Estatus))
                        {
                            _mensaje = "¿Desea Remover estatus a" + (TempGridCheckMarkSelectionDOFIndividual.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionDOFIndividual.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionDOFIndividual.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }
                        else
                        {
                            _mensaje = "¿Desea Cambiar al Estatus [" + _Estatus + "]" + (TempGridCheckMarkSelectionDOFIndividual.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionDOFIndividual.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionDOFIndividual.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }
                        if (MessageBox.Show(_mensaje,
                        "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // On the DOF tab the change is applied only when the current article
                            // is 69-B (the only one with a DOF tab). It is then recorded under the
                            // Article69_DOF type instead of CurrentArticle, so the DOF history
                            // stays apart from the SAT history.
                            if (this.CurrentArticle == CLS_Enums_Info.ArticleType._69B)
                                this.VerificationBAL.CambiarEstatusInvestigacion(TempGridCheckMarkSelectionDOFIndividual, _Estatus, CLS_Enums_Info.ArticleType.Article69_DOF, CLS_Enums_Info.GeneralOrIndividual.Individual, DtDOF);
                        }
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información",
                       MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    if (TempGridCheckMarkSelectionNOTIndividual.SelectedCount > 0)
                    {
                        if (string.IsNullOrWhiteSpace(_Estatus))
                        {
                            _mensaje = "¿Desea Remover estatus a" + (TempGridCheckMarkSelectionNOTIndividual.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionNOTIndividual.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionNOTIndividual.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }
                        else
                        {
                            _mensaje = "¿Desea Cambiar al Estatus [" + _Estatus + "]" + (TempGridCheckMarkSelectionNOTIndividual.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionNOTIndividual.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionNOTIndividual.SelectedCount.ToString() + "] RFCs seleccionados?");
                        }
                        if (MessageBox.Show(_mensaje,
                        "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // Same rule as the DOF tab: the change is made only for 69-B and is
                            // recorded as Article69_Not against the notifications table.
                            if(this.CurrentArticle == CLS_Enums_Info.ArticleType._69B)
                                this.VerificationBAL.CambiarEstatusInvestigacion(TempGridCheckMarkSelectionNOTIndividual, _Estatus, CLS_Enums_Info.ArticleType.Article69_Not, CLS_Enums_Info.GeneralOrIndividual.Individual, DtNot);
                        }
                    }
                    else
                    {
                        MessageBox.Show("No se ha seleccionado RFCs", "Información",
                       MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
               
               
            }
            catch (Exception ex)
            {
                // Errors from the status change are shown to the user, and the handler returns
                // normally.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }
        /// <summary>
        /// Opens the invoices of one RFC in the Guardata satellite, with the same checks, constants
        /// and filter parameters as the AuditaNET handler. Only the satellite name, subset,
        /// description, program name and prompt differ.
        /// </summary>
        private void barButtonItemComprobantesGuardata_ItemClick(object sender, ItemClickEventArgs e)
        {
            var BalSatellite = new LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer.CLS_SatelliteBAL();
            var SatelliteTest = new LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects.CLS_SatelliteInfo();
            if (BalSatellite.GetSatellite("Guardata") != null)
            {
                // Guardata has its own subset configuration, and a missing one stops the handler
                // before any button info is built.
                var BALSubSet = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_SubSet().GetSubSetConfiguration("SubSetFactByPagosGuardata_LN");
                if (BALSubSet == null)
                {
                    MessageBox.Show("No se encuentra el subconjunto, favor de ejecutar el CHK BlackLists.", "Información",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                var NewButtonInfo = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_ButtonInfo();
                NewButtonInfo.MinetraOptionType =
                    (LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionTypeInfo.eMinetraElement)5;
                NewButtonInfo.MinetraParameters = "FILTER_PARM01=&RFC;FILTER_PARM02=&ORIGEN";
                NewButtonInfo.Description = "Visualizar facturas de RFC en Guardata";
                NewButtonInfo.Enabled = true;
                NewButtonInfo.Id = 10000;
                NewButtonInfo.IdConfiguracion = 1;
                NewButtonInfo.OptionTypeId = BALSubSet.Id.ToString();
                NewButtonInfo.Order = 1;
                NewButtonInfo.ProcessType =
                    (LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_ButtonInfo.eType)3;
                NewButtonInfo.ProgramName = "Subset_F_Guardata";
                NewButtonInfo.ProgramSectionName = "";
                NewButtonInfo.Prompt = "FacturaxRFC_Guardata";
                // Unlike the AuditaNET handler, the summary tab is matched explicitly. On any tab
                // other than the four listed, nothing is launched and no message appears.
                if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
                {
                    if (TempGridCheckMarkSelectionIndividual != null && TempGridCheckMarkSelectionIndividual.SelectedCount == 1)
                    {
                        var _hashTable = new Hashtable();
                        _hashTable.Add("FILTER_PARM01",
                            (TempGridCheckMarkSelectionIndividual.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        _hashTable.Add("FILTER_PARM02",
                            (TempGridCheckMarkSelectionIndividual.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        new LORVAVEX.MINETRA.WinForms.eBOOK.CLS_Process().ExecuteProcess(NewButtonInfo, _hashTable);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                {
                    if (TempGridCheckMarkSelectionDOFIndividual!=null && TempGridCheckMarkSelectionDOFIndividual.SelectedCount == 1)
                    {
                        var _hashTable = new Hashtable();
                        _hashTable.Add("FILTER_PARM01",
                            (TempGridCheckMarkSelectionDOFIndividual.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        _hashTable.Add("FILTER_PARM02",
                            (TempGridCheckMarkSelectionDOFIndividual.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        new LORVAVEX.MINETRA.WinForms.eBOOK.CLS_Process().ExecuteProcess(NewButtonInfo, _hashTable);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    if (TempGridCheckMarkSelectionNOTIndividual != null && 
                        TempGridCheckMarkSelectionNOTIndividual.SelectedCount == 1)
                    {
                        var _hashTable = new Hashtable();
                        _hashTable.Add("FILTER_PARM01",
                            (TempGridCheckMarkSelectionNOTIndividual.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        _hashTable.Add("FILTER_PARM02",
                            (TempGridCheckMarkSelectionNOTIndividual.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        new LORVAVEX.MINETRA.WinForms.eBOOK.CLS_Process().ExecuteProcess(NewButtonInfo, _hashTable);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                }
                else if (xtraTabControl.SelectedTabPage == xtraTabPageResumen)
                {
                    // The summary tab reads the general selection, with the same exactly-one-row
                    // rule.
                    if (TempGridCheckMarkSelectionGeneral != null &&
                        TempGridCheckMarkSelectionGeneral.SelectedCount == 1)
                    {
                        var _hashTable = new Hashtable();
                        _hashTable.Add("FILTER_PARM01",
                            (TempGridCheckMarkSelectionGeneral.GetSelectedRow(0) as DataRowView)["RFC"].ToString());
                        _hashTable.Add("FILTER_PARM02",
                            (TempGridCheckMarkSelectionGeneral.GetSelectedRow(0) as DataRowView)["Origen"].ToString());
                        new LORVAVEX.MINETRA.WinForms.eBOOK.CLS_Process().ExecuteProcess(NewButtonInfo, _hashTable);
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                }
                
            }
            else
            {
                MessageBox.Show("No se encuentra instalado Guardata", "Información",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Here all four selections are cleared, the general one included. None of them
                // gets a null check, so each selection object must exist.
                TempGridCheckMarkSelectionIndividual.ClearSelection();
                TempGridCheckMarkSelectionDOFIndividual.ClearSelection();
                TempGridCheckMarkSelectionNOTIndividual.ClearSelection();
                
                TempGridCheckMarkSelectionGeneral.ClearSelection();
            }

        }
        #endregion
    }
}
