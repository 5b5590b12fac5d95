
/*
 * Carries the data for one digitized file: a description, full name, file name, type and size, an
 * RFC string, observations, several integer ids and a key string. The nested FielNames class has a
 * constant for each property; Id maps to NUM_DOC, and every other property maps to its own name.
 */
namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Digitalizador
{
    public class CLS_Digitalizador_Info
    {       
        public int Id { get; set; }
        public string Descripcion { get; set; }        
        public string FileFullName { get; set; }        
        /// <summary>
        /// The size is kept as text, so any numeric comparison or arithmetic on it needs parsing
        /// first.
        /// </summary>
        public string FileSizeDoc { get; set; }
        public int FileDataId { get; set; }
        public string RFC { get; set; }
        public int TipoArticulo { get; set; }
        public string Observaciones { get; set; }
        public int DocId { get; set; }
        public int BookId { get; set; }
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string Llave { get; set; }
        /// <summary>
        /// The nested class is named FielNames, so callers must write
        /// CLS_Digitalizador_Info.FielNames; it holds one constant for each of the thirteen
        /// properties.
        /// </summary>
        public class FielNames
        {
            /// <summary>
            /// Id is the only property whose constant differs from the property name.
            /// </summary>
            public const string Id = "NUM_DOC";        
            public const string Descripcion = "Descripcion";
            public const string FileFullName = "FileFullName";
            public const string FileSizeDoc = "FileSizeDoc";
            public const string FileDataId = "FileDataId";
            public const string RFC = "RFC";
            public const string TipoArticulo = "TipoArticulo";
            public const string Observaciones = "Observaciones";
            public const string DocId = "DocId";
            public const string BookId = "BookId";
            public const string FileName = "FileName";
            public const string FileType = "FileType";
            public const string Llave = "Llave";
            public FielNames() { }
        }

    }
}
