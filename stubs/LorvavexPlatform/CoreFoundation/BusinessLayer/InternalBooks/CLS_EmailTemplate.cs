// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
// .InternalBooks): the mail templates, dbPLANTILLAS_CORREO of the book database, one per name.
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    public class CLS_EmailTemplate
    {
        /// <summary>The template of that name, or null.</summary>
        public CLS_EmailTemplateInfo GetEmailTemplate(string Name)
        {
            DataRow row = Db.Row(Db.Book(null), "SELECT * FROM dbPLANTILLAS_CORREO WHERE NOMBRE = @Name", ("@Name", Name));
            if (row == null) return null;
            return new CLS_EmailTemplateInfo
            {
                Id = Db.Get<int>(row, "ID"),
                Name = Db.Get<string>(row, "NOMBRE"),
                EmailSender = Db.Get<string>(row, "REMITENTE"),
                DisplayName = Db.Get<string>(row, "NOMBRE_MOSTRAR"),
                Subject = Db.Get<string>(row, "ASUNTO"),
                Body = Db.Get<string>(row, "CUERPO")
            };
        }

        /// <summary>Stores the template under its name, replacing one of the same name.</summary>
        public void Save(CLS_EmailTemplateInfo Template)
        {
            Template.Id = Db.Int(Db.Book(null),
                "DECLARE @Id INT = (SELECT ID FROM dbPLANTILLAS_CORREO WHERE NOMBRE = @Name); " +
                "IF @Id IS NULL BEGIN INSERT INTO dbPLANTILLAS_CORREO (NOMBRE, REMITENTE, NOMBRE_MOSTRAR, ASUNTO, CUERPO) VALUES (@Name, @Sender, @Display, @Subject, @Body); SET @Id = SCOPE_IDENTITY(); END " +
                "ELSE UPDATE dbPLANTILLAS_CORREO SET REMITENTE = @Sender, NOMBRE_MOSTRAR = @Display, ASUNTO = @Subject, CUERPO = @Body WHERE ID = @Id; SELECT @Id",
                ("@Name", Template.Name), ("@Sender", Template.EmailSender), ("@Display", Template.DisplayName), ("@Subject", Template.Subject), ("@Body", Template.Body));
        }
    }
}
