// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer): the
// base of a satellite's table-structure check. ExecuteAssemblyBookStructure creates the platform's
// tables that are missing, then creates or completes the tables of every book the assembly lists in
// GetDefaultBookStruct, reporting each book in ProgressTable and through ProgressPercent.
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_AssemblyStructure
    {
        public delegate void ProgressPercentEventHandler(int Percent);

        /// <summary>Raised after each book with the percentage of books done.</summary>
        public event ProgressPercentEventHandler ProgressPercent;

        /// <summary>One row per book of the check: columns Book and Status.</summary>
        public DataTable ProgressTable { get; } = new DataTable("Progress") { Columns = { "Book", "Status" } };

        public virtual string GetAssemblyName()
        {
            return string.Empty;
        }

        public virtual string GetAssemblyDescription()
        {
            return string.Empty;
        }

        public virtual Image GetAssemblyIcon()
        {
            return null;
        }

        public virtual string GetAssemblyUrl()
        {
            return string.Empty;
        }

        public virtual List<CLS_BookStructure> GetDefaultBookStruct()
        {
            return new List<CLS_BookStructure>();
        }

        /// <returns>The number of books verified.</returns>
        public virtual int ExecuteAssemblyBookStructure()
        {
            Db.Execute(Db.Book(null), PlatformSchema.BookDatabase);
            Db.Execute(Db.Estuder, PlatformSchema.EstuderDatabase);

            List<CLS_BookStructure> books = GetDefaultBookStruct();
            ProgressTable.Rows.Clear();
            foreach (CLS_BookStructure structure in books)
                ProgressTable.Rows.Add(structure.Book.Name, "Pendiente");

            CLS_Book book = new CLS_Book();
            for (int i = 0; i < books.Count; i++)
            {
                bool authorizeRotations = false;
                books[i].Book.ModuleName = books[i].AssemblyName;
                book.VerifyBookStruct(books[i].Book, books[i].Template, ref authorizeRotations);
                ProgressTable.Rows[i]["Status"] = "Verificado";
                ProgressPercent?.Invoke((i + 1) * 100 / books.Count);
            }
            return books.Count;
        }
    }
}
