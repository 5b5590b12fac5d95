/*
 * Ribbon-button and tab handlers on the blacklist verification form let the user open the document
 * scanner for one checked RFC, open the DOF or notification history filtered by office number,
 * switch ribbon buttons when the tab changes, and apply an investigation status to checked rows.
 * Each click handler first checks which page of xtraTabControl is selected and then works on that
 * page's checkbox selection: individual SAT, DOF, notifications, or the summary's general
 * selection. Invalid selections show a Spanish message box and end the handler early. Exceptions
 * are caught and shown in a message box instead of being rethrown. The tab-change handler keeps
 * the summary page's general-status button and the other pages' buttons mutually exclusive.
 */
using DevExpress.XtraEditors;
using BlackListsNET.Forms.Digitalizador;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common;
using System;
using System.Data;
using System.Windows.Forms;

namespace BlackListsNET.Forms
{
    public partial class BlackListVerificationForm : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Gathers RFC, origin and article type from the single checked row on the active tab and
        /// passes them to the scan form. If the active tab is none of SAT, DOF or notifications, no
        /// check runs and the scan form opens with an empty RFC and OriginType.NONE. The tab-change
        /// handler disables this button on the summary page.
        /// </summary>
        private void DigitalizacionbarLargeButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            string RFC = string.Empty;
            string Origen = string.Empty;
            CLS_Enums_Info.OriginType OrigenRFC = CLS_Enums_Info.OriginType.NONE;
            // The SAT branch keeps the article the form is currently showing. The DOF and
            // notification branches replace it once the row has an origin.
            CLS_Enums_Info.ArticleType ArticuloRFC = CurrentArticle;

            try
            {



                // For each tab the outcome is decided by the selection's count. With 0 checked it
                // reports that no RFC is selected. With exactly 1 it reads the row. With 3
                // checked, or a null selection object, both checks are false and the else branch
                // shows the one-at-a-time message.
                if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
                {
                    if (TempGridCheckMarkSelectionIndividual != null && TempGridCheckMarkSelectionIndividual.SelectedCount == 0)
                    {
                        MessageBox.Show("No se ha seleccionado un RFC", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    if (TempGridCheckMarkSelectionIndividual != null && TempGridCheckMarkSelectionIndividual.SelectedCount == 1)
                    {

                        // The checked row is read through its DataRowView. The "RFC" and "Origen"
                        // column values are converted to strings.
                        RFC = ((TempGridCheckMarkSelectionIndividual.GetSelectedRow(0) as DataRowView)["RFC"]).ToString();
                        Origen = ((TempGridCheckMarkSelectionIndividual.GetSelectedRow(0) as DataRowView)["Origen"]).ToString();


                        // An empty origin stops the handler before the scan form opens. Without
                        // this check the scanner would receive an origin of NONE.
                        if (!string.IsNullOrEmpty(Origen))
                        {
                            // The comparison is done in upper case, so "Proveedores" and
                            // "PROVEEDORES" both match. A non-empty origin that matches neither
                            // word leaves OrigenRFC as NONE, and the scan form still opens.
                            if (Origen.ToUpper() == "PROVEEDORES")
                                OrigenRFC = CLS_Enums_Info.OriginType.SAT_PROVEEDOR;

                            if (Origen.ToUpper() == "CLIENTES")
                                OrigenRFC = CLS_Enums_Info.OriginType.SAT_CLIENTE;
                        }
                        else
                        {
                            MessageBox.Show("El RFC seleccionado no tiene origen", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez para adjuntar documentos", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }


                }


                // Runs the same count and origin checks against the DOF page's selection. The
                // article is forced to DOF only after the origin has passed.
                if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                {
                    if (TempGridCheckMarkSelectionDOFIndividual != null && TempGridCheckMarkSelectionDOFIndividual.SelectedCount == 0)
                    {
                        MessageBox.Show("No se ha seleccionado un RFC", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    if (TempGridCheckMarkSelectionDOFIndividual != null && TempGridCheckMarkSelectionDOFIndividual.SelectedCount == 1)
                    {

                        RFC = ((TempGridCheckMarkSelectionDOFIndividual.GetSelectedRow(0) as DataRowView)["RFC"]).ToString();
                        Origen = ((TempGridCheckMarkSelectionDOFIndividual.GetSelectedRow(0) as DataRowView)["Origen"]).ToString();


                        if (!string.IsNullOrEmpty(Origen))
                        {
                            ArticuloRFC = CLS_Enums_Info.ArticleType.DOF;

                            if (Origen.ToUpper() == "PROVEEDORES")
                                OrigenRFC = CLS_Enums_Info.OriginType.SAT_PROVEEDOR;

                            if (Origen.ToUpper() == "CLIENTES")
                                OrigenRFC = CLS_Enums_Info.OriginType.SAT_CLIENTE;
                        }
                        else
                        {
                            MessageBox.Show("El RFC seleccionado no tiene origen", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez para adjuntar documentos", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }


                }

                // Runs the same checks for the notifications page and forces the article to
                // NOTIFICACION.
                if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    if (TempGridCheckMarkSelectionNOTIndividual != null && TempGridCheckMarkSelectionNOTIndividual.SelectedCount == 0)
                    {
                        MessageBox.Show("No se ha seleccionado un RFC", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    if (TempGridCheckMarkSelectionNOTIndividual != null && TempGridCheckMarkSelectionNOTIndividual.SelectedCount == 1)
                    {

                        RFC = ((TempGridCheckMarkSelectionNOTIndividual.GetSelectedRow(0) as DataRowView)["RFC"]).ToString();
                        Origen = ((TempGridCheckMarkSelectionNOTIndividual.GetSelectedRow(0) as DataRowView)["Origen"]).ToString();


                        if (!string.IsNullOrEmpty(Origen))
                        {
                            ArticuloRFC = CLS_Enums_Info.ArticleType.NOTIFICACION;

                            if (Origen.ToUpper() == "PROVEEDORES")
                                OrigenRFC = CLS_Enums_Info.OriginType.SAT_PROVEEDOR;

                            if (Origen.ToUpper() == "CLIENTES")
                                OrigenRFC = CLS_Enums_Info.OriginType.SAT_CLIENTE;
                        }
                        else
                        {
                            MessageBox.Show("El RFC seleccionado no tiene origen", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Solo se puede seleccionar un RFC ala vez para adjuntar documentos", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                }

                // RFC, origin and article are assigned before ShowDialog. The click handler does
                // not continue until the modal scan form is closed.
                Digitalizador.DocumentScanForm FormDigitalizador = new Digitalizador.DocumentScanForm();
                FormDigitalizador.RFC = RFC;
                FormDigitalizador.Origen = OrigenRFC;
                FormDigitalizador.Articulo = ArticuloRFC;
                FormDigitalizador.ShowDialog();

            }
            catch (Exception ex)
            {
                // Prefixing the handler name tells the user which action raised the exception.
                MessageBox.Show("DigitalizacionbarLargeButtonItem_ItemClick: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens a history form for the one checked row on the DOF or notifications page. The
        /// form's grid find filter is preset to that row's office number, so the history opens
        /// already searched.
        /// </summary>
        private void barButtonItemHistorialO_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {


                // Any other page, including SAT and the summary, falls to the else branch and only
                // shows an informational message.
                if (xtraTabControl.SelectedTabPage == xtraTabPageDOF || xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {

                    if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                    {

                        // A null selection or any count other than 1 shows the one-at-a-time
                        // message, and no history form is created.
                        if (TempGridCheckMarkSelectionDOFIndividual != null && TempGridCheckMarkSelectionDOFIndividual.SelectedCount == 1)
                        {
                            var FormHistorial = new BlackListsNET.Forms.DofHistoryForm();
                            // The NUM_OFICIO value is wrapped in double quotes before it becomes
                            // FindFilterText. This makes the grid's find panel search for the
                            // number as one phrase rather than as separate words.
                            FormHistorial.gridViewOficial.FindFilterText = "\"" + ((TempGridCheckMarkSelectionDOFIndividual.GetSelectedRow(0) as DataRowView)["NUM_OFICIO"]).ToString() + "\"";

                            FormHistorial.ShowDialog();
                        }
                        else
                        {
                            MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }

                    // Only one page can be selected at a time, so at most one of the two history
                    // branches runs per click.
                    if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                    {

                        if (TempGridCheckMarkSelectionNOTIndividual != null && TempGridCheckMarkSelectionNOTIndividual.SelectedCount == 1)
                        {
                            var FormHistorial = new BlackListsNET.Forms.NotificationHistoryForm();
                            // Uses the same quoted-office-number filter as the DOF branch, but on
                            // the notification history form's grid.
                            FormHistorial.gridViewOficial.FindFilterText = "\"" + ((TempGridCheckMarkSelectionNOTIndividual.GetSelectedRow(0) as DataRowView)["NUM_OFICIO"]).ToString() + "\"";

                            FormHistorial.ShowDialog();
                        }
                        else
                        {
                            MessageBox.Show("Solo se puede seleccionar un RFC ala vez", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Esta opcion es solo para el DOF o Notificaciones", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                // Same pattern as the other handlers: the handler name is prefixed so the error
                // source can be identified.
                MessageBox.Show("barButtonItemHistorialO_ItemClick: " + ex.Message, "Eror", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Switches ribbon buttons whenever the active tab changes. On the summary page, scanning,
        /// acknowledgement and the investigation-status sub-menu are disabled and only the
        /// general-status button works. Every other page reverses that.
        /// </summary>
        private void xtraTabControl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            try
            {
                if (xtraTabControl.SelectedTabPage == xtraTabPageResumen)
                {
                    DigitalizacionbarLargeButtonItem.Enabled = false;
                    barButtonItemAcuse.Enabled = false;
                    EstInvestbarSubItem.Enabled = false;
                    barButtonItemEstatusG.Enabled = true;

                }
                else
                {
                    DigitalizacionbarLargeButtonItem.Enabled = true;
                    // The acknowledgement button is only re-enabled when Acuse is true; otherwise
                    // its current state is left alone. For example, with Acuse false, going SAT →
                    // summary → SAT leaves it disabled from the summary visit.
                    if (Acuse)
                        barButtonItemAcuse.Enabled = true;

                    EstInvestbarSubItem.Enabled = true;
                    barButtonItemEstatusG.Enabled = false;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("xtraTabControl_SelectedPageChanged: " + ex.Message, "Eror", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Applies the status named by the clicked ribbon item to every checked row on the active
        /// tab, after a yes/no confirmation. The status text is resolved from _dtEstatus first. The
        /// matching selection is then copied into its _TMP field and passed to
        /// VerificationBAL.CambiarEstatusInvestigacionGeneral.
        /// </summary>
        private void ButtonEstatusG_ItemClick(object sender, ItemClickEventArgs e)
        {
            var blEstInv = new CLS_EstatusInvestigacionBAL();

            try
            {
                string msg = string.Empty;
                string estatus = string.Empty;

                // Looks for the first status row whose "Estatus" text equals the clicked item's
                // caption. If no row matches, estatus stays empty and the action is handled as a
                // removal.
                foreach (DataRow row in _dtEstatus.Rows)
                {
                    if (e.Item.Caption == row["Estatus"].ToString())
                    {
                        // The "Remover Estatus" row maps to an empty string, which means clearing
                        // the status. A caption such as "En revisión" is passed through unchanged.
                        estatus = string.Equals(row["Estatus"].ToString(), "Remover Estatus") ? string.Empty : row["Estatus"].ToString();
                        break;
                    }
                }


                if (xtraTabControl.SelectedTabPage == xtraTabPageSAT)
                {
                    // No null check is made on the selection here. A null selection throws, and
                    // the catch below shows the exception message.
                    if (TempGridCheckMarkSelectionIndividual.SelectedCount > 0)
                    {

                        // The question changes with the count. For 1 row it ends "El RFC
                        // seleccionado?". For 3 rows it ends "Los [3] RFCs seleccionados?". An
                        // empty estatus asks about removal instead of a change.
                        if (string.IsNullOrWhiteSpace(estatus))
                            msg = "¿Desea Remover estatus a" + (TempGridCheckMarkSelectionIndividual.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionIndividual.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionIndividual.SelectedCount.ToString() + "] RFCs seleccionados?");
                        else
                            msg = "¿Desea Cambiar al Estatus [" + estatus + "]" + (TempGridCheckMarkSelectionIndividual.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionIndividual.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionIndividual.SelectedCount.ToString() + "] RFCs seleccionados?");

                        if (MessageBox.Show(msg, "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The SAT page's selection is copied into its _TMP field only after
                            // the user answers Yes. On this page the business call then runs for
                            // every article type.
                            TempGridCheckMarkSelectionSATIndividual_TMP = TempGridCheckMarkSelectionIndividual;
                            VerificationBAL.CambiarEstatusInvestigacionGeneral(TempGridCheckMarkSelectionIndividual, estatus);
                        }
                    }
                    else { MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Hand); }
                }

                if (xtraTabControl.SelectedTabPage == xtraTabPageDOF)
                {
                    if (TempGridCheckMarkSelectionDOFIndividual.SelectedCount > 0)
                    {
                        if (string.IsNullOrWhiteSpace(estatus))
                            msg = "¿Desea Remover estatus a" + (TempGridCheckMarkSelectionDOFIndividual.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionDOFIndividual.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionDOFIndividual.SelectedCount.ToString() + "] RFCs seleccionados?");
                        else
                            msg = "¿Desea Cambiar al Estatus [" + estatus + "]" + (TempGridCheckMarkSelectionDOFIndividual.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionDOFIndividual.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionDOFIndividual.SelectedCount.ToString() + "] RFCs seleccionados?");

                        if (MessageBox.Show(msg, "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The DOF selection is copied into its _TMP field on Yes even when the
                            // article check below skips the call.
                            TempGridCheckMarkSelectionDOFIndividual_TMP = TempGridCheckMarkSelectionDOFIndividual;

                            // On the DOF page the status change only runs when the current article
                            // is ART69B. For any other article the confirmation is accepted but
                            // nothing is sent.
                            if (CurrentArticle == CLS_Enums_Info.ArticleType.ART69B)
                            {
                                VerificationBAL.CambiarEstatusInvestigacionGeneral(TempGridCheckMarkSelectionDOFIndividual, estatus);
                            }
                        }
                    }
                    else { MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Hand); }
                }

                // The notifications page follows the same rules as the DOF page: confirmation, the
                // _TMP copy, then a call only for ART69B.
                if (xtraTabControl.SelectedTabPage == xtraTabPageNot)
                {
                    if (TempGridCheckMarkSelectionNOTIndividual.SelectedCount > 0)
                    {
                        if (string.IsNullOrWhiteSpace(estatus))
                            msg = "¿Desea Remover estatus a" + (TempGridCheckMarkSelectionNOTIndividual.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionNOTIndividual.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionNOTIndividual.SelectedCount.ToString() + "] RFCs seleccionados?");
                        else
                            msg = "¿Desea Cambiar al Estatus [" + estatus + "]" + (TempGridCheckMarkSelectionNOTIndividual.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionNOTIndividual.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionNOTIndividual.SelectedCount.ToString() + "] RFCs seleccionados?");


                        if (MessageBox.Show(msg, "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            TempGridCheckMarkSelectionNOTIndividual_TMP = TempGridCheckMarkSelectionNOTIndividual;

                            if (CurrentArticle == CLS_Enums_Info.ArticleType.ART69B)
                            {
                                VerificationBAL.CambiarEstatusInvestigacionGeneral(TempGridCheckMarkSelectionNOTIndividual, estatus);
                            }

                        }
                    }
                    else { MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Hand); }

                }

                // The summary page uses the general selection instead of an individual one. It has
                // the same ART69B restriction as the DOF and notification pages.
                if (xtraTabControl.SelectedTabPage == xtraTabPageResumen)
                {
                    if (TempGridCheckMarkSelectionGeneral.SelectedCount > 0)
                    {
                        if (string.IsNullOrWhiteSpace(estatus))
                            msg = "¿Desea Remover estatus a" + (TempGridCheckMarkSelectionGeneral.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");
                        else
                            msg = "¿Desea Cambiar al Estatus [" + estatus + "]" + (TempGridCheckMarkSelectionGeneral.SelectedCount == 1 ? " El " : " Los ") + (TempGridCheckMarkSelectionGeneral.SelectedCount == 1 ? "RFC seleccionado? " : "[" + TempGridCheckMarkSelectionGeneral.SelectedCount.ToString() + "] RFCs seleccionados?");

                        if (MessageBox.Show(msg, "Seleccione una opción", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            TempGridCheckMarkSelectionGeneral_TMP = TempGridCheckMarkSelectionGeneral;

                            if (CurrentArticle == CLS_Enums_Info.ArticleType.ART69B)
                            {
                                VerificationBAL.CambiarEstatusInvestigacionGeneral(TempGridCheckMarkSelectionGeneral, estatus);
                            }
                        }
                    }
                    else { MessageBox.Show("No se ha seleccionado RFCs", "Información", MessageBoxButtons.OK, MessageBoxIcon.Hand); }
                }
            }
            catch (Exception ex)
            {
                // Any failure while resolving the status, reading counts or calling the business
                // layer ends up here with only the exception message.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }



        }

        /// <summary>
        /// Releases the designer's component container when called with disposing set to true. Base
        /// disposal is called last so the form's own cleanup runs after the components are gone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
