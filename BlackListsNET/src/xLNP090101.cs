/*
 * Runs a four-step wizard over the general configuration: Load reads the stored
 * CLS_ConfiguracionLNInfo, fills the two folder boxes and the project combo from the project
 * catalog, then shows step 0. MostrarPaso shows one panel at a time and sets the title, step count
 * and buttons. Reaching the summary step copies the fields into Configuracion, which Finalizar
 * then saves. Paso, Pasos and Proyectos are shared by all handlers.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using FuncionesBL = LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones.Funciones;

namespace BlackListsNET.Forms
{
    /// <summary>
    /// Asistente de Configuración: the general configuration (CLS_ConfiguracionLNInfo: download
    /// folders and project) step by step. Nothing is saved until Finalizar.
    /// </summary>
    public partial class xLNP090101 : Form
    {
        /// <summary>
        /// Indexed like Titulos: entry i is the panel of step i. It is filled in the constructor
        /// because the panels exist only after InitializeComponent.
        /// </summary>
        private readonly PanelControl[] Pasos;
        private readonly string[] Titulos = { "Bienvenido", "Carpetas de descarga", "Proyecto", "Resumen" };
        /// <summary>
        /// Current step, 0 to 3; HabilitarSiguiente reads it to decide whether Siguiente is
        /// enabled.
        /// </summary>
        private int Paso;
        /// <summary>
        /// Its rows are added to the combo in the same order, so the combo's SelectedIndex is also
        /// the row index.
        /// </summary>
        private DataTable Proyectos;

        public xLNP090101()
        {
            InitializeComponent();
            Pasos = new PanelControl[] { panelControlBienvenida, panelControlCarpetas, panelControlProyecto, panelControlResumen };
        }

        /// <summary>
        /// The configuration being edited: the stored one, or a new one when there is none. The
        /// summary step fills it from the fields; Finalizar saves it.
        /// </summary>
        public CLS_ConfiguracionLNInfo Configuracion { get; private set; } = new CLS_ConfiguracionLNInfo();

        private void xLNP090101_Load(object sender, EventArgs e)
        {
            try
            {
                // A null result keeps the empty instance; if the call throws, the error is shown
                // and loading goes on with that instance.
                Configuracion = new CLS_ConfiguracionLNBAL().GetGeneralConfigInfo() ?? Configuracion;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:" + ex.Message, "Asistente de Configuración", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Setting Text fires HabilitarSiguiente while Paso is still 0; MostrarPaso(0) later
            // recomputes the buttons anyway.
            textEditXML.Text = Configuracion.DirDescargaXML;
            textEditCSV.Text = Configuracion.DirDescargaCSV;

            // Projects of Projects.sys, after "N/A" (Id 0: the lists are read in this project).
            FuncionesBL funciones = new FuncionesBL();
            Proyectos = funciones.ProjectsToDataTable(funciones.ProjectsCatalog());
            foreach (DataRow proyecto in Proyectos.Rows)
            {
                comboBoxEditProyecto.Properties.Items.Add(proyecto["Name"]);
                // If no row matches the stored IdProject, the selection stays at -1 and
                // LlenarConfiguracion keeps the stored project.
                if (Convert.ToInt32(proyecto["Id"]) == Configuracion.IdProject)
                    comboBoxEditProyecto.SelectedIndex = Proyectos.Rows.IndexOf(proyecto);
            }

            MostrarPaso(0);
        }

        private void MostrarPaso(int paso)
        {
            Paso = paso;
            for (int i = 0; i < Pasos.Length; i++)
                Pasos[i].Visible = i == paso;
            labelControlTitulo.Text = Titulos[paso];
            labelControlPaso.Text = string.Format("Paso {0} de {1}", paso + 1, Pasos.Length);

            // Runs on every arrival at the last step, so edits made after going back are picked
            // up. With four panels, paso 3 shows "Paso 4 de 4".
            if (paso == Pasos.Length - 1)
            {
                LlenarConfiguracion();
                labelControlResumen.Text = string.Format("Carpeta de layouts XML: {0}\nCarpeta de listas CSV: {1}\nProyecto: {2}\n\nPresione Finalizar para guardar la configuración.",
                    Configuracion.DirDescargaXML, Configuracion.DirDescargaCSV, Configuracion.IdProject == 0 ? "N/A (este proyecto)" : Configuracion.Proyecto);
            }
            simpleButtonAnterior.Enabled = paso > 0;
            simpleButtonFinalizar.Enabled = paso == Pasos.Length - 1;
            HabilitarSiguiente(null, EventArgs.Empty);
        }

        /// <summary>The folders step goes on only when both folders are given.</summary>
        private void HabilitarSiguiente(object sender, EventArgs e)
        {
            // Whitespace counts as empty. On step 1 with the CSV box blank, Siguiente is off; on
            // step 3 it is always off.
            simpleButtonSiguiente.Enabled = Paso < Pasos.Length - 1
                && (Paso != 1 || (textEditXML.Text.Trim().Length > 0 && textEditCSV.Text.Trim().Length > 0));
        }

        private void LlenarConfiguracion()
        {
            Configuracion.DirDescargaXML = textEditXML.Text.Trim();
            Configuracion.DirDescargaCSV = textEditCSV.Text.Trim();
            // The saved project stays when none is picked (it may not be in Projects.sys).
            if (comboBoxEditProyecto.SelectedIndex < 0)
                return;
            DataRow proyecto = Proyectos.Rows[comboBoxEditProyecto.SelectedIndex];
            Configuracion.IdProject = Convert.ToInt32(proyecto["Id"]);
            // Id 0 stores an empty project name.
            Configuracion.Proyecto = Configuracion.IdProject == 0 ? string.Empty : proyecto["Name"].ToString();
        }

        private void simpleButtonAnterior_Click(object sender, EventArgs e)
        {
            // Stays in range because Anterior is disabled on step 0 and Siguiente on the last
            // step.
            MostrarPaso(Paso - 1);
        }

        private void simpleButtonSiguiente_Click(object sender, EventArgs e)
        {
            MostrarPaso(Paso + 1);
        }

        private void simpleButtonFinalizar_Click(object sender, EventArgs e)
        {
            try
            {
                // Finalizar is enabled only on the summary step, where Configuracion was just
                // filled. If saving throws, the form stays open so the user can retry.
                new CLS_ConfiguracionLNBAL().Save(Configuracion);
                MessageBox.Show("Configuración guardada.", "Asistente de Configuración", MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:" + ex.Message, "Asistente de Configuración", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void simpleButtonCancelar_Click(object sender, EventArgs e)
        {
            // Closes without saving and without setting DialogResult.
            Close();
        }

        private void simpleButtonCarpeta_Click(object sender, EventArgs e)
        {
            // Both "..." buttons share this handler; the sender picks the box to fill. The dialog
            // opens at the folder already typed.
            TextEdit destino = sender == simpleButtonXML ? textEditXML : textEditCSV;
            folderBrowserDialog1.SelectedPath = destino.Text;
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                destino.Text = folderBrowserDialog1.SelectedPath;
        }
    }
}
