// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer): the
// template of a book, i.e. the fields its tables hold.
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_Template
    {
        public CLS_Template()
        {
        }

        public CLS_Template(string Description)
        {
            this.Description = Description;
        }

        public string Description { get; set; }
        public string Version { get; set; }
        public CLS_TemplateInfo.eType TemplateType { get; set; }
        public CLS_Template_Field_Collection Fields { get; set; }
    }

    /// <summary>
    /// One field of a template. CLS_Book makes a column of FieldName from FieldType (TEXTO, CLAVE,
    /// NUMERO, FECHA, SINO, ARCHIVO) and Length, in the header table for section 'E' and in the detail
    /// table for section 'D'. The other members describe how the platform's editor shows the field.
    /// </summary>
    public class CLS_Template_Fields
    {
        public string FieldName { get; set; }
        public string Description { get; set; }
        public string Documentation { get; set; }
        public string FieldType { get; set; }
        public int Length { get; set; }
        public char SectionType { get; set; }
        public string DefaultValue { get; set; }
        public string Letter { get; set; }
        public int BaseField { get; set; }
        public bool isMandatory { get; set; }
        public bool Hide { get; set; }
        public bool MultiLine { get; set; }
        public bool Read_Only { get; set; }
        public bool IsEmail { get; set; }
        public bool ActualizaChecka { get; set; }
        public int Coord_X { get; set; }
        public int Coord_Y { get; set; }
        public int TabIndex { get; set; }
        public int Width { get; set; }
    }
}
