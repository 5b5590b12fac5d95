using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Digitalizador;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Digitalizador
{
    /// <summary>
    /// Documentos digitalizados de los RFC encontrados en las listas (book Digitalizador_Articulo69).
    /// </summary>
    public class CLS_Digitalizador_BAL
    {
        private CLS_Digitalizador_DAL DigitalizadorDAL = new CLS_Digitalizador_DAL();
        private const string TemplateVersion = "1.0.0.0";

        /// <summary>
        /// El documento con ese Id, o null si no existe.
        /// </summary>
        public CLS_Digitalizador_Info GetEntityObject(int Id)
        {
            CLS_Digitalizador_Info Info = DigitalizadorDAL.GetEntityObject(Id);
            return (Info != null && Info.Id > 0) ? Info : null;
        }

        /// <summary>
        /// Los documentos del RFC para el proveedor o cliente (book y documento) y el artículo dados.
        /// </summary>
        public DataTable GetDocumentosDigitalizados(string RFC, int BookId, int DocId, CLS_Enums_Info.ArticleType Articulo)
        {
            return DigitalizadorDAL.GetDocumentosDigitalizados(RFC, BookId, DocId, Articulo);
        }

        /// <summary>
        /// El contenido del archivo adjunto al book con ese FileDataId, o null si no existe.
        /// </summary>
        public byte[] GetDocumentFileFromDb(int FileDataId)
        {
            CLS_FileAttachInfo Archivo = new CLS_FileAttach().GetFileAttach(CLS_Digitalizador_DAL.BookName, FileDataId, true);
            return Archivo != null ? Archivo.FileData : null;
        }

        /// <summary>
        /// Guarda un documento nuevo: el registro en el book y el archivo como adjunto de ese
        /// registro, que queda como su FileDataId. Devuelve el Id.
        /// </summary>
        public int Insert(CLS_Digitalizador_Info Info, byte[] FileData)
        {
            Info.Id = DigitalizadorDAL.Insert(Info);
            new CLS_FileAttach().Save(new CLS_FileAttachInfo { ProgramSec = CLS_Digitalizador_DAL.BookName, IdSec = Info.Id, FileName = Info.FileName, AttachDate = DateTime.Now, FileData = FileData });
            Info.FileDataId = Info.Id;
            DigitalizadorDAL.UpdateFileDataId(Info.Id, Info.FileDataId);
            return Info.Id;
        }

        public void Delete(int Id)
        {
            DigitalizadorDAL.Delete(Id);
        }

        /// <summary>
        /// Ajusta las columnas de la tabla del book que la plantilla no puede definir.
        /// </summary>
        public void AlterBook()
        {
            DigitalizadorDAL.AlterBook();
        }

        /// <summary>
        /// Estructura del book de documentos digitalizados.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_Digitalizador_DAL.BookName, "Documentos digitalizados de los RFC encontrados en las listas negras.", TemplateVersion,
                CLS_BookStructureBuilder.GetFields(
                    "Descripcion,Texto,5000", "FileFullName,Texto,1000", "FileSizeDoc,Texto,50", "FileDataId,Numero,0", "RFC,Texto,50",
                    "TipoArticulo,Numero,0", "Observaciones,Texto,5000", "DocId,Numero,0", "BookId,Numero,0",
                    "FileName,Texto,500", "FileType,Texto,50", "Llave,Texto,100"));
        }
    }
}
