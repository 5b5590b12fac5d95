// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer): files
// attached to a record of another platform table (ProgramSec = table, IdSec = record id), kept in
// dbARCHIVOS_ADJUNTOS of the book database.
using System;
using System.Data;
using System.Data.SqlTypes;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_FileAttach
    {
        /// <summary>The file attached to that record, or null; FileData is read only when IncludeData is true.</summary>
        public CLS_FileAttachInfo GetFileAttach(string ProgramSec, int IdSec, bool IncludeData)
        {
            DataRow row = Db.Row(Db.Book(null),
                "SELECT TOP 1 ID, PROGRAMA_SEC, ID_SEC, NOMBRE_ARCHIVO, FECHA, " + (IncludeData ? "DATOS" : "NULL AS DATOS") + " FROM dbARCHIVOS_ADJUNTOS WHERE PROGRAMA_SEC = @ProgramSec AND ID_SEC = @IdSec ORDER BY ID DESC",
                ("@ProgramSec", ProgramSec), ("@IdSec", IdSec));
            if (row == null) return null;
            return new CLS_FileAttachInfo
            {
                Id = Db.Get<int>(row, "ID"),
                ProgramSec = Db.Get<string>(row, "PROGRAMA_SEC"),
                IdSec = Db.Get<int>(row, "ID_SEC"),
                FileName = Db.Get<string>(row, "NOMBRE_ARCHIVO"),
                AttachDate = Db.Get<DateTime>(row, "FECHA"),
                FileData = row.IsNull("DATOS") ? null : (byte[])row["DATOS"]
            };
        }

        /// <summary>Inserts the attachment, or updates it when it has an Id.</summary>
        public void Save(CLS_FileAttachInfo Info)
        {
            Info.Id = Db.Int(Db.Book(null),
                "IF @Id > 0 UPDATE dbARCHIVOS_ADJUNTOS SET PROGRAMA_SEC = @ProgramSec, ID_SEC = @IdSec, NOMBRE_ARCHIVO = @FileName, FECHA = @Date, DATOS = @Data WHERE ID = @Id " +
                "ELSE BEGIN INSERT INTO dbARCHIVOS_ADJUNTOS (PROGRAMA_SEC, ID_SEC, NOMBRE_ARCHIVO, FECHA, DATOS) VALUES (@ProgramSec, @IdSec, @FileName, @Date, @Data); SET @Id = SCOPE_IDENTITY(); END " +
                "SELECT @Id",
                ("@Id", Info.Id), ("@ProgramSec", Info.ProgramSec), ("@IdSec", Info.IdSec), ("@FileName", Info.FileName),
                ("@Date", Info.AttachDate), ("@Data", Info.FileData ?? (object)SqlBinary.Null));
        }
    }
}
