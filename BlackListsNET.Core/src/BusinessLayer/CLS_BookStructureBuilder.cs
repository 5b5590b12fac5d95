using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    /// <summary>
    /// Arma las estructuras (CLS_BookStructure) de los books propios del módulo que instala
    /// CHKBlackListsNET. Cada campo se describe como "Campo,Tipo,Largo[,Sección]": Tipo es Texto,
    /// Numero, Fecha o SINO; Largo 0 deja el largo por omisión de la plataforma; Sección es E
    /// (encabezado, por omisión) o D (detalle).
    /// </summary>
    internal static class CLS_BookStructureBuilder
    {
        /// <summary>
        /// Campos que la plataforma agrega a todo book; se omiten al leer un layout descargado.
        /// </summary>
        private static readonly string[] SystemFields = { "CVE_ENC", "CVE_BLOQ", "FHA_ALTA", "NUM_DOC", "FHA_CAMBIO", "USUARIO", "ULTIMOUSR", "ACTUALIZADO", "NUMDOCPADRE", "BLQPADRE", "CONT_ENC" };

        /// <summary>
        /// Estructura de un book del módulo con su plantilla.
        /// </summary>
        public static CLS_BookStructure Build(string AssemblyName, string BookName, string Description, string Version, CLS_Template_Field_Collection Fields)
        {
            CLS_BookInfo BookInfo = new CLS_BookInfo();
            BookInfo.Name = BookName;
            BookInfo.Description = Description;
            BookInfo.IsForModule = true;

            CLS_Template Template = new CLS_Template(BookName);
            Template.Description = Description;
            Template.Fields = Fields;
            Template.Version = Version;

            return new CLS_BookStructure(AssemblyName, BookInfo, BookName, Template);
        }

        /// <summary>
        /// Campos de la plantilla a partir de sus definiciones "Campo,Tipo,Largo[,Sección]".
        /// </summary>
        public static CLS_Template_Field_Collection GetFields(params string[] Definitions)
        {
            CLS_Template_Field_Collection Fields = new CLS_Template_Field_Collection();
            int Y = 5, TabIndex = 0;
            foreach (string Definition in Definitions)
            {
                string[] Cells = Definition.Split(',');
                int Length = Convert.ToInt32(Cells[2]);
                CLS_Template_Fields Field = new CLS_Template_Fields();
                Y += 20;
                TabIndex += 5;
                Field.Coord_X = 5;
                Field.Coord_Y = Y;
                Field.TabIndex = TabIndex;
                Field.FieldName = Cells[0];
                Field.Description = Cells[0];
                Field.FieldType = Cells[1].ToUpper();
                if (Length > 0)
                    Field.Length = Length;
                Field.Width = Length > 112 ? Math.Min(Length, 500) : 112;
                Field.Letter = "";
                Field.DefaultValue = Field.FieldType == "SINO" ? "0" : "";
                Field.SectionType = Cells.Length > 3 ? Cells[3][0] : 'E';
                Field.ActualizaChecka = true;
                Fields.Add(Field);
            }
            return Fields;
        }

        /// <summary>
        /// Campos de la plantilla según el layout descargado del servidor de LORVAVEX (tablas Field
        /// y Layout del XML). Version toma la versión del layout cuando éste la trae.
        /// </summary>
        public static CLS_Template_Field_Collection GetFieldsFromLayout(string LayoutFile, ref string Version)
        {
            DataSet Layout = new DataSet();
            Layout.ReadXml(LayoutFile);
            if (Layout.Tables.Contains("Layout") && Layout.Tables["Layout"].Rows.Count > 0)
                Version = Layout.Tables["Layout"].Rows[0]["Version"].ToString();

            System.Collections.Generic.List<string> Definitions = new System.Collections.Generic.List<string>();
            if (Layout.Tables.Contains("Field"))
            {
                foreach (DataRow Row in Layout.Tables["Field"].Rows)
                {
                    string Name = Row["FieldName"].ToString();
                    if (Array.IndexOf(SystemFields, Name.ToUpper()) >= 0)
                        continue;
                    switch (Row["FieldType"].ToString().ToUpper())
                    {
                        case "TEXTO":
                            string Size = Row["FieldSize"].ToString().ToUpper();
                            Definitions.Add(string.Format("{0},Texto,{1}", Name, Size == "MAX" ? "5000" : Size));
                            break;
                        case "FECHA":
                            Definitions.Add(Name + ",Fecha,0");
                            break;
                        case "BIT":
                            Definitions.Add(Name + ",SINO,0");
                            break;
                        case "NUMERO":
                            Definitions.Add(Name + ",Numero,0");
                            break;
                    }
                }
            }
            return GetFields(Definitions.ToArray());
        }
    }
}
