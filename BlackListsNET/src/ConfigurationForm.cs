/*
 * Loads the stored general configuration into four text editors when the form opens, lets the user
 * pick the two folders, and on Guardar checks the input before writing it back. The object read at
 * load time is kept in ConfiguracionInfo, updated in place and passed to Save, so any fields the
 * form does not show go back unchanged. A failed load closes the form. A failed save keeps the
 * form open.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;

namespace BlackListsNET.Forms
{
    /// <summary>
    /// General configuration (BLAE, and the forms that find it missing): the download folders
    /// DirDescargaCSV and DirDescargaXML and the project (IdProject, Proyecto) whose database the
    /// lists are imported into. Read and saved through CLS_ConfiguracionLNBAL.
    /// </summary>
    public partial class ConfigurationForm : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>The configuration shown; a new one (Id 0, inserted on save) when none exists.</summary>
        CLS_ConfiguracionLNInfo ConfiguracionInfo = new CLS_ConfiguracionLNInfo();

        public ConfigurationForm()
        {
            InitializeComponent();
        }

        private void ConfigurationForm_Load(object sender, EventArgs e)
        {
            try
            {
                FormNameBarStaticItem.Caption = this.Name;
                // The ?? fallback keeps the lines below from failing when no configuration is
                // stored: the editors then show the defaults of a new object.
                ConfiguracionInfo = new CLS_ConfiguracionLNBAL().GetGeneralConfigInfo() ?? new CLS_ConfiguracionLNInfo();
                textEditDirDescargaCSV.Text = ConfiguracionInfo.DirDescargaCSV;
                textEditDirDescargaXML.Text = ConfiguracionInfo.DirDescargaXML;
                textEditIdProject.Text = ConfiguracionInfo.IdProject.ToString();
                textEditProyecto.Text = ConfiguracionInfo.Proyecto;
            }
            catch (Exception ex)
            {
                // If GetGeneralConfigInfo throws, ConfiguracionInfo is still the new object made
                // when the form was created. Closing here means a later save cannot insert that
                // object in place of the stored configuration.
                MessageBox.Show("Error:" + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }

        private void simpleButtonDirDescargaCSV_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves the editor unchanged.
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                textEditDirDescargaCSV.Text = folderBrowserDialog1.SelectedPath;
        }

        private void simpleButtonDirDescargaXML_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                textEditDirDescargaXML.Text = folderBrowserDialog1.SelectedPath;
        }

        /// <summary>
        /// Both folders are required: the download and verification forms open this dialog again
        /// while either is empty.
        /// </summary>
        private void barButtonItemGuardar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Input of only whitespace counts as empty. Trimming happens only later, when the
            // values are copied.
            if (string.IsNullOrWhiteSpace(textEditDirDescargaCSV.Text) || string.IsNullOrWhiteSpace(textEditDirDescargaXML.Text))
            {
                MessageBox.Show("Capture las carpetas de descarga CSV y XML.", "Configuración General", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // An empty editor fails here instead of becoming 0. Surrounding spaces are accepted,
            // so " 12 " parses as 12, but "12a" is rejected.
            if (!int.TryParse(textEditIdProject.Text, out int IdProject))
            {
                MessageBox.Show("El Id de proyecto debe ser un número (0: el proyecto actual).", "Configuración General", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The values are copied only after both checks pass, so a rejected save leaves
            // ConfiguracionInfo as it was loaded.
            ConfiguracionInfo.DirDescargaCSV = textEditDirDescargaCSV.Text.Trim();
            ConfiguracionInfo.DirDescargaXML = textEditDirDescargaXML.Text.Trim();
            ConfiguracionInfo.IdProject = IdProject;
            ConfiguracionInfo.Proyecto = textEditProyecto.Text.Trim();
            try
            {
                new CLS_ConfiguracionLNBAL().Save(ConfiguracionInfo);
                MessageBox.Show("Configuración guardada.", "Configuración General", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Close();
            }
            catch (Exception ex)
            {
                // The form stays open with the entries, so Guardar can be pressed again. The
                // values already copied are simply overwritten on the retry.
                MessageBox.Show("Error:" + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void barButtonItemCerrar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Closing here writes nothing, so any unsaved edits are lost.
            this.Close();
        }
    }
}
