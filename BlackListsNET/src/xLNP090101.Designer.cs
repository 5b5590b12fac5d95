namespace BlackListsNET.Forms
{
    partial class xLNP090101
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
            this.panelControlEncabezado = new DevExpress.XtraEditors.PanelControl();
            this.labelControlTitulo = new DevExpress.XtraEditors.LabelControl();
            this.labelControlPaso = new DevExpress.XtraEditors.LabelControl();
            this.panelControlBienvenida = new DevExpress.XtraEditors.PanelControl();
            this.labelControlBienvenida = new DevExpress.XtraEditors.LabelControl();
            this.panelControlCarpetas = new DevExpress.XtraEditors.PanelControl();
            this.labelControlXML = new DevExpress.XtraEditors.LabelControl();
            this.textEditXML = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonXML = new DevExpress.XtraEditors.SimpleButton();
            this.labelControlCSV = new DevExpress.XtraEditors.LabelControl();
            this.textEditCSV = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonCSV = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlProyecto = new DevExpress.XtraEditors.PanelControl();
            this.labelControlProyecto = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditProyecto = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlProyectoNA = new DevExpress.XtraEditors.LabelControl();
            this.panelControlResumen = new DevExpress.XtraEditors.PanelControl();
            this.labelControlResumen = new DevExpress.XtraEditors.LabelControl();
            this.panelControlBotones = new DevExpress.XtraEditors.PanelControl();
            this.simpleButtonAnterior = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonSiguiente = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonFinalizar = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancelar = new DevExpress.XtraEditors.SimpleButton();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            // 
            // panelControlEncabezado
            // 
            this.panelControlEncabezado.Controls.Add(this.labelControlTitulo);
            this.panelControlEncabezado.Controls.Add(this.labelControlPaso);
            this.panelControlEncabezado.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControlEncabezado.Name = "panelControlEncabezado";
            this.panelControlEncabezado.Size = new System.Drawing.Size(544, 60);
            // 
            // labelControlTitulo
            // 
            this.labelControlTitulo.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControlTitulo.Location = new System.Drawing.Point(12, 8);
            this.labelControlTitulo.Name = "labelControlTitulo";
            this.labelControlTitulo.Size = new System.Drawing.Size(500, 24);
            // 
            // labelControlPaso
            // 
            this.labelControlPaso.Location = new System.Drawing.Point(12, 34);
            this.labelControlPaso.Name = "labelControlPaso";
            this.labelControlPaso.Size = new System.Drawing.Size(500, 18);
            // 
            // panelControlBienvenida
            // 
            this.panelControlBienvenida.Controls.Add(this.labelControlBienvenida);
            this.panelControlBienvenida.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlBienvenida.Name = "panelControlBienvenida";
            // 
            // labelControlBienvenida
            // 
            this.labelControlBienvenida.Location = new System.Drawing.Point(12, 16);
            this.labelControlBienvenida.Name = "labelControlBienvenida";
            this.labelControlBienvenida.Size = new System.Drawing.Size(516, 110);
            this.labelControlBienvenida.Text = "Este asistente configura BlackListsNET:\n\n- las carpetas donde se descargan los layouts XML y las listas CSV del SAT,\n- el proyecto donde se consultan las listas descargadas.\n\nPresione Siguiente para continuar.";
            // 
            // panelControlCarpetas
            // 
            this.panelControlCarpetas.Controls.Add(this.labelControlXML);
            this.panelControlCarpetas.Controls.Add(this.textEditXML);
            this.panelControlCarpetas.Controls.Add(this.simpleButtonXML);
            this.panelControlCarpetas.Controls.Add(this.labelControlCSV);
            this.panelControlCarpetas.Controls.Add(this.textEditCSV);
            this.panelControlCarpetas.Controls.Add(this.simpleButtonCSV);
            this.panelControlCarpetas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlCarpetas.Name = "panelControlCarpetas";
            // 
            // labelControlXML
            // 
            this.labelControlXML.Location = new System.Drawing.Point(12, 20);
            this.labelControlXML.Name = "labelControlXML";
            this.labelControlXML.Size = new System.Drawing.Size(440, 18);
            this.labelControlXML.Text = "Carpeta de descarga de layouts XML:";
            // 
            // textEditXML
            // 
            this.textEditXML.Location = new System.Drawing.Point(12, 42);
            this.textEditXML.Name = "textEditXML";
            this.textEditXML.Size = new System.Drawing.Size(470, 22);
            this.textEditXML.TabIndex = 0;
            this.textEditXML.TextChanged += new System.EventHandler(this.HabilitarSiguiente);
            // 
            // simpleButtonXML
            // 
            this.simpleButtonXML.Location = new System.Drawing.Point(488, 41);
            this.simpleButtonXML.Name = "simpleButtonXML";
            this.simpleButtonXML.Size = new System.Drawing.Size(36, 24);
            this.simpleButtonXML.TabIndex = 1;
            this.simpleButtonXML.Text = "...";
            this.simpleButtonXML.Click += new System.EventHandler(this.simpleButtonCarpeta_Click);
            // 
            // labelControlCSV
            // 
            this.labelControlCSV.Location = new System.Drawing.Point(12, 82);
            this.labelControlCSV.Name = "labelControlCSV";
            this.labelControlCSV.Size = new System.Drawing.Size(440, 18);
            this.labelControlCSV.Text = "Carpeta de descarga de listas CSV:";
            // 
            // textEditCSV
            // 
            this.textEditCSV.Location = new System.Drawing.Point(12, 104);
            this.textEditCSV.Name = "textEditCSV";
            this.textEditCSV.Size = new System.Drawing.Size(470, 22);
            this.textEditCSV.TabIndex = 2;
            this.textEditCSV.TextChanged += new System.EventHandler(this.HabilitarSiguiente);
            // 
            // simpleButtonCSV
            // 
            this.simpleButtonCSV.Location = new System.Drawing.Point(488, 103);
            this.simpleButtonCSV.Name = "simpleButtonCSV";
            this.simpleButtonCSV.Size = new System.Drawing.Size(36, 24);
            this.simpleButtonCSV.TabIndex = 3;
            this.simpleButtonCSV.Text = "...";
            this.simpleButtonCSV.Click += new System.EventHandler(this.simpleButtonCarpeta_Click);
            // 
            // panelControlProyecto
            // 
            this.panelControlProyecto.Controls.Add(this.labelControlProyecto);
            this.panelControlProyecto.Controls.Add(this.comboBoxEditProyecto);
            this.panelControlProyecto.Controls.Add(this.labelControlProyectoNA);
            this.panelControlProyecto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlProyecto.Name = "panelControlProyecto";
            // 
            // labelControlProyecto
            // 
            this.labelControlProyecto.Location = new System.Drawing.Point(12, 20);
            this.labelControlProyecto.Name = "labelControlProyecto";
            this.labelControlProyecto.Size = new System.Drawing.Size(512, 18);
            this.labelControlProyecto.Text = "Proyecto donde se consultan las listas negras descargadas:";
            // 
            // comboBoxEditProyecto
            // 
            this.comboBoxEditProyecto.Location = new System.Drawing.Point(12, 42);
            this.comboBoxEditProyecto.Name = "comboBoxEditProyecto";
            this.comboBoxEditProyecto.Size = new System.Drawing.Size(512, 22);
            this.comboBoxEditProyecto.TabIndex = 0;
            // 
            // labelControlProyectoNA
            // 
            this.labelControlProyectoNA.Location = new System.Drawing.Point(12, 72);
            this.labelControlProyectoNA.Name = "labelControlProyectoNA";
            this.labelControlProyectoNA.Size = new System.Drawing.Size(512, 18);
            this.labelControlProyectoNA.Text = "N/A: las listas se consultan en este proyecto.";
            // 
            // panelControlResumen
            // 
            this.panelControlResumen.Controls.Add(this.labelControlResumen);
            this.panelControlResumen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlResumen.Name = "panelControlResumen";
            // 
            // labelControlResumen
            // 
            this.labelControlResumen.Location = new System.Drawing.Point(12, 16);
            this.labelControlResumen.Name = "labelControlResumen";
            this.labelControlResumen.Size = new System.Drawing.Size(516, 110);
            // 
            // panelControlBotones
            // 
            this.panelControlBotones.Controls.Add(this.simpleButtonAnterior);
            this.panelControlBotones.Controls.Add(this.simpleButtonSiguiente);
            this.panelControlBotones.Controls.Add(this.simpleButtonFinalizar);
            this.panelControlBotones.Controls.Add(this.simpleButtonCancelar);
            this.panelControlBotones.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControlBotones.Name = "panelControlBotones";
            this.panelControlBotones.Size = new System.Drawing.Size(544, 48);
            // 
            // simpleButtonAnterior
            // 
            this.simpleButtonAnterior.Location = new System.Drawing.Point(170, 12);
            this.simpleButtonAnterior.Name = "simpleButtonAnterior";
            this.simpleButtonAnterior.Size = new System.Drawing.Size(86, 26);
            this.simpleButtonAnterior.TabIndex = 0;
            this.simpleButtonAnterior.Text = "< Anterior";
            this.simpleButtonAnterior.Click += new System.EventHandler(this.simpleButtonAnterior_Click);
            // 
            // simpleButtonSiguiente
            // 
            this.simpleButtonSiguiente.Location = new System.Drawing.Point(262, 12);
            this.simpleButtonSiguiente.Name = "simpleButtonSiguiente";
            this.simpleButtonSiguiente.Size = new System.Drawing.Size(86, 26);
            this.simpleButtonSiguiente.TabIndex = 1;
            this.simpleButtonSiguiente.Text = "Siguiente >";
            this.simpleButtonSiguiente.Click += new System.EventHandler(this.simpleButtonSiguiente_Click);
            // 
            // simpleButtonFinalizar
            // 
            this.simpleButtonFinalizar.Location = new System.Drawing.Point(354, 12);
            this.simpleButtonFinalizar.Name = "simpleButtonFinalizar";
            this.simpleButtonFinalizar.Size = new System.Drawing.Size(86, 26);
            this.simpleButtonFinalizar.TabIndex = 2;
            this.simpleButtonFinalizar.Text = "Finalizar";
            this.simpleButtonFinalizar.Click += new System.EventHandler(this.simpleButtonFinalizar_Click);
            // 
            // simpleButtonCancelar
            // 
            this.simpleButtonCancelar.Location = new System.Drawing.Point(446, 12);
            this.simpleButtonCancelar.Name = "simpleButtonCancelar";
            this.simpleButtonCancelar.Size = new System.Drawing.Size(86, 26);
            this.simpleButtonCancelar.TabIndex = 3;
            this.simpleButtonCancelar.Text = "Cancelar";
            this.simpleButtonCancelar.Click += new System.EventHandler(this.simpleButtonCancelar_Click);
            // 
            // xLNP090101
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 300);
            this.Controls.Add(this.panelControlBienvenida);
            this.Controls.Add(this.panelControlCarpetas);
            this.Controls.Add(this.panelControlProyecto);
            this.Controls.Add(this.panelControlResumen);
            this.Controls.Add(this.panelControlBotones);
            this.Controls.Add(this.panelControlEncabezado);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "xLNP090101";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Asistente de Configuración";
            this.Load += new System.EventHandler(this.xLNP090101_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControlEncabezado;
        private DevExpress.XtraEditors.LabelControl labelControlTitulo;
        private DevExpress.XtraEditors.LabelControl labelControlPaso;
        private DevExpress.XtraEditors.PanelControl panelControlBienvenida;
        private DevExpress.XtraEditors.LabelControl labelControlBienvenida;
        private DevExpress.XtraEditors.PanelControl panelControlCarpetas;
        private DevExpress.XtraEditors.LabelControl labelControlXML;
        private DevExpress.XtraEditors.TextEdit textEditXML;
        private DevExpress.XtraEditors.SimpleButton simpleButtonXML;
        private DevExpress.XtraEditors.LabelControl labelControlCSV;
        private DevExpress.XtraEditors.TextEdit textEditCSV;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCSV;
        private DevExpress.XtraEditors.PanelControl panelControlProyecto;
        private DevExpress.XtraEditors.LabelControl labelControlProyecto;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditProyecto;
        private DevExpress.XtraEditors.LabelControl labelControlProyectoNA;
        private DevExpress.XtraEditors.PanelControl panelControlResumen;
        private DevExpress.XtraEditors.LabelControl labelControlResumen;
        private DevExpress.XtraEditors.PanelControl panelControlBotones;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAnterior;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSiguiente;
        private DevExpress.XtraEditors.SimpleButton simpleButtonFinalizar;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancelar;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    }
}
