// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
// .InternalBooks): the integrators, dbINTEGRADORES of the book database: named follow-up views over
// the documents of a book, which the platform's integrator screen opens by id.
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    public class CLS_IntegradorConfigBAL
    {
        /// <summary>Id of the integrator of that name; 0 when there is none.</summary>
        public int GetId(string Name)
        {
            return Db.Int(Db.Book(null), "SELECT ID FROM dbINTEGRADORES WHERE NOMBRE = @Name", ("@Name", Name));
        }

        /// <summary>The integrator of that name, created over the book when missing.</summary>
        internal CLS_IntegradorConfigInfo GetOrCreate(string Name, string BookName)
        {
            int bookId = new CLS_Book().GetBook(BookName)?.Id ?? 0;
            int id = Db.Int(Db.Book(null),
                "DECLARE @Id INT = (SELECT ID FROM dbINTEGRADORES WHERE NOMBRE = @Name); " +
                "IF @Id IS NULL BEGIN INSERT INTO dbINTEGRADORES (NOMBRE, CVE_BLOQ) VALUES (@Name, @Book); SET @Id = SCOPE_IDENTITY(); END SELECT @Id",
                ("@Name", Name), ("@Book", bookId));
            return new CLS_IntegradorConfigInfo { Id = id, Name = Name, BookId = bookId };
        }
    }
}
