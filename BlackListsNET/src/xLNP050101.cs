using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;

namespace BlackListsNET.Forms
{
    /// <summary>
    /// Ver XML: one invoice's XML and its data, as ComprobantesBAL.GetResult read them for the
    /// subset buttons VERXMLAUD / VERXMLGDA.
    /// </summary>
    public partial class xLNP050101 : Form
    {
        public xLNP050101()
        {
            InitializeComponent();
        }

        /// <summary>The invoice to show; null shows an empty form.</summary>
        public CLS_ResultInfo ResulXML { get; set; }

        private void xLNP050101_Load(object sender, EventArgs e)
        {
            if (ResulXML == null)
                return;

            Text = "Ver XML " + ResulXML.UUID;
            textEditUUID.Text = ResulXML.UUID;
            textEditSerie.Text = ResulXML.Serie;
            textEditFolio.Text = ResulXML.Folio;
            textEditVersion.Text = ResulXML.VersionCFDI;
            textEditRFC.Text = ResulXML.RFC;
            textEditRFCEmisor.Text = ResulXML.RFCEmisor;
            textEditRFCReceptor.Text = ResulXML.RFCReceptor;
            textEditTotal.Text = ResulXML.Total.ToString("N2");
            textEditTipoCambio.Text = ResulXML.TipoDeCambio.ToString();

            // The XML is shown indented; text that does not parse is shown as it came.
            try
            {
                memoEditXML.Text = XDocument.Parse(ResulXML.XML ?? "").ToString();
            }
            catch (XmlException)
            {
                memoEditXML.Text = ResulXML.XML;
            }
        }
    }
}
