using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Download
{
    /// <summary>
    /// Book de una lista 69-B tal como la entrega el servidor de LORVAVEX; su layout descargado es
    /// &lt;Book&gt;_Local.xml.
    /// </summary>
    public abstract class CLS_LN69BListBAL
    {
        private readonly string Name;
        private readonly string Description;
        private string TemplateVersion = "1.0.0.0";

        protected CLS_LN69BListBAL(string BookName, string Description)
        {
            Name = BookName;
            this.Description = Description;
        }

        /// <summary>
        /// Con CHK la plantilla lleva los campos fijos; sin él se toma del layout descargado.
        /// </summary>
        public bool CHK { get; set; }

        /// <summary>
        /// Estructura del book. Sin CHK los campos y la versión salen del layout que está en la
        /// carpeta de descarga de la configuración general (leída con OriginalConnection si se da).
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName, string OriginalConnection = "")
        {
            try
            {
                CLS_BookInfo BookInfo = new CLS_BookInfo();
                BookInfo.ActualFolio = 1;
                BookInfo.InitialFolio = 1;
                BookInfo.LastUser = gUsuario.Login;
                BookInfo.Name = Name;
                BookInfo.Description = Description;
                BookInfo.HeaderTableName = Name;
                BookInfo.Status = CLS_BookInfo.eStatus.Active;

                CLS_Template Template = new CLS_Template();
                Template.Description = Name;
                Template.Fields = CHK ? GetFieldCollectionStructure() : GetFieldCollectionStructureDinamic(OriginalConnection);
                Template.Version = TemplateVersion;

                return new CLS_BookStructure(AssemblyName, BookInfo, BookInfo.Description, Template);
            }
            catch (Exception ex)
            {
                throw new Exception(GetType().Name + ".GetBookStructure: " + ex.Message);
            }
        }

        private CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            return CLS_BookStructureBuilder.GetFields("RFC,Texto,25", "Nombre,Texto,5000", "Tipo,Texto,100", "NUM_OFICIO,Texto,5000",
                "FechaDePublicacion,Texto,200", "FhaNotificacionOficioPresuncion,Texto,200", "FhaAltaDoc,Fecha,0", "URL_doc,Texto,5000");
        }

        private CLS_Template_Field_Collection GetFieldCollectionStructureDinamic(string OriginalConnection)
        {
            CLS_ConfiguracionLNBAL General = new CLS_ConfiguracionLNBAL();
            if (!string.IsNullOrEmpty(OriginalConnection))
                General.ConnectionString = OriginalConnection;
            CLS_ConfiguracionLNInfo GeneralInfo = General.GetGeneralConfigInfo();
            return CLS_BookStructureBuilder.GetFieldsFromLayout(GeneralInfo.DirDescargaXML + "\\" + Name + "_Local.xml", ref TemplateVersion);
        }
    }
}
