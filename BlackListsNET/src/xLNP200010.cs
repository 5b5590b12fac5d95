/*
 * Edits the list of who gets the concentrated report for each module. Load sets the type combo
 * before the business object exists, so that first change only clears the destination list;
 * GetDefaultValues then fills the module combo, the grid of saved recipients and the group list
 * through callback steps. Changing the type requests groups, users or jobs, and the reply fills
 * the destination combo only if that type is still chosen. Guardar saves the chosen module,
 * destination and extra address, and Eliminar deletes the rows ticked in the grid's selector.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;

namespace BlackListsNET.Forms
{
    /// <summary>
    /// Configurar permisos: who receives the concentrated report (BLAU) of each module: groups,
    /// users or jobs of the corporate database, with an extra address, through CLS_PermisosBL.
    /// </summary>
    public partial class xLNP200010 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        private CLS_PermisosBL PermisosBL;
        private CTRL_LoadingSplash splash;
        /// <summary>
        /// The grid's row selection for Eliminar; the selector itself is what DeleteSend receives.
        /// </summary>
        private GridCheckBoxRowSelector Seleccion;

        public xLNP200010()
        {
            InitializeComponent();
        }

        private CLS_LorvavexProcess_Info GetProcess()
        {
            return new CLS_LorvavexProcess_Info()
            {
                Id = 1,
                PROCESSID = "9f4085dd-1ccf-4bfe-814b-fc3456cb38AB",
                MODULE = "ListasNegras",
                NAME = "Permisos envio Listas Negras",
                DESCRIPTION = "Permisos envio Listas Negras",
                ISAUTO = false,
                SERVER0 = false,
                FORM = true,
                SERVER0IP = "localhost",
                SERVER0PORT = 3578
            };
        }

        /// <summary>
        /// The combo's index is cast straight to the enum, so the designer's item order Grupo,
        /// Usuario, Puesto has to follow the enum's values, as Load assumes when it sets the index
        /// from TypeSends.Grupo.
        /// </summary>
        private CLS_Enums_Info.TypeSends Tipo
        {
            get { return (CLS_Enums_Info.TypeSends)comboBoxEditTipo.SelectedIndex; }
        }

        private void xLNP200010_Load(object sender, EventArgs e)
        {
            FormNameBarStaticItem.Caption = this.Name;
            splash = new CTRL_LoadingSplash(this);
            Seleccion = new GridCheckBoxRowSelector(gridViewEnvios);
            // This raises SelectedIndexChanged while PermisosBL is still null, so the handler only
            // clears the destinations; the groups come from GetDefaultValues below.
            comboBoxEditTipo.SelectedIndex = (int)CLS_Enums_Info.TypeSends.Grupo;
            PermisosBL = new CLS_PermisosBL(GetProcess(), "");
            PermisosBL.OnCallback += PermisosBL_OnCallback;
            // Modules, the configured recipients and the groups.
            PermisosBL.GetDefaultValues();
        }

        private void comboBoxEditTipo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cleared first so that the previous type's names cannot be saved under the new type
            // while its list loads.
            comboBoxEditDestino.Properties.Items.Clear();
            if (PermisosBL == null)
                return;
            if (Tipo == CLS_Enums_Info.TypeSends.Grupo)
                PermisosBL.GetGroups();
            else if (Tipo == CLS_Enums_Info.TypeSends.Usuario)
                PermisosBL.GetUsers();
            else
                PermisosBL.GetJobs();
        }

        /// <summary>The choices of the current type: group names, users' initials or job codes.</summary>
        private void LlenarDestinos(CLS_Enums_Info.TypeSends tipo, DataTable tabla, string columna)
        {
            // A reply for a type that is no longer chosen is dropped; for example, groups that
            // arrive after Usuario was picked would otherwise fill the list with group names.
            if (tipo != Tipo || tabla == null)
                return;
            comboBoxEditDestino.Properties.Items.Clear();
            foreach (DataRow row in tabla.Rows)
                comboBoxEditDestino.Properties.Items.Add(row[columna].ToString());
        }

        private void PermisosBL_OnCallback(object sender, CLS_BackgroundResponseInfo e)
        {
            try
            {
                switch (e.StepCustom)
                {
                    case "SHOWLOADING":
                        bEnableEvents = false;
                        splash.Show(e.MssgGral, e.MssgDet);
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
                    case "LOADONGRID":
                        // The saved recipients; Seleccion works on this view's rows.
                        gridControlEnvios.DataSource = e.TableValue;
                        gridViewEnvios.BestFitColumns();
                        break;
                    case "LOADONGRIDMODULE":
                        comboBoxEditModulo.Properties.Items.Clear();
                        foreach (DataRow row in e.TableValue.Rows)
                            comboBoxEditModulo.Properties.Items.Add(row[CLS_EnviosConcentradoInfo.FieldNames.ModuleOrSatelite].ToString());
                        // The first module is preselected when there is one; with none the index
                        // stays -1 and Guardar refuses to save.
                        comboBoxEditModulo.SelectedIndex = comboBoxEditModulo.Properties.Items.Count > 0 ? 0 : -1;
                        break;
                    case "LOADONGRIDGROUPS":
                        LlenarDestinos(CLS_Enums_Info.TypeSends.Grupo, e.TableValue, "GROUP_NAME");
                        break;
                    case "LOADONGRIDUSERS":
                        LlenarDestinos(CLS_Enums_Info.TypeSends.Usuario, e.TableValue, "INICPW");
                        break;
                    case "LOADONGRIDJOBS":
                        LlenarDestinos(CLS_Enums_Info.TypeSends.Puesto, e.TableValue, "CVEPUESS");
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void barButtonItemActualizar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Reloads modules, recipients and groups without touching the type; if Usuario or
            // Puesto is chosen, LlenarDestinos drops the groups and the destinations stay as they
            // were.
            PermisosBL.GetDefaultValues();
        }

        private void barButtonItemGuardar_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (comboBoxEditModulo.SelectedIndex < 0 || comboBoxEditDestino.SelectedIndex < 0)
            {
                // Names the type in lower case, so Puesto gives "Seleccione el módulo y el
                // puesto."
                MessageBox.Show("Seleccione el módulo y el " + Tipo.ToString().ToLower() + ".", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Type is stored as the enum's name, such as "Usuario", and the address is trimmed, so
            // an address of only spaces is saved as an empty string.
            PermisosBL.SaveUserOrGroupOrJob(new CLS_EnviosConcentradoInfo
            {
                Type = Tipo.ToString(),
                ModuleOrSatelite = comboBoxEditModulo.Text,
                UserOrGroupOrJob = comboBoxEditDestino.Text,
                Email = textEditEmail.Text.Trim()
            });
        }

        private void barButtonItemEliminar_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Seleccion.SelectedCount == 0)
            {
                MessageBox.Show("Seleccione los permisos a eliminar.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Nothing is deleted unless the answer is Yes; the whole selector then goes to
            // DeleteSend.
            if (MessageBox.Show("¿Desea eliminar los permisos seleccionados?", "Eliminar", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                PermisosBL.DeleteSend(Seleccion);
        }
    }
}
