// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
// .InternalBooks): the registered stored procedures, dbPROCEDIMIENTOS of the book database (their
// parameters are in dbPARAMETROS_PROGRAMA). UpdateBaseStoredProcedure creates the database
// procedure usp_<Name> from the registered text and parameters.
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    public class CLS_ProceduresDbBAL
    {
        /// <summary>The registered procedure with that Id, or null.</summary>
        public CLS_ProceduresDbInfo GetEntityObjects(int Id)
        {
            DataRow row = Db.Row(Db.Book(null), "SELECT * FROM dbPROCEDIMIENTOS WHERE ID = @Id", ("@Id", Id));
            if (row == null) return null;
            return new CLS_ProceduresDbInfo
            {
                Id = Db.Get<int>(row, "ID"),
                Name = Db.Get<string>(row, "NOMBRE"),
                Description = Db.Get<string>(row, "DESCRIPCION"),
                Code = Db.Get<string>(row, "CODIGO"),
                StoredProcedure = Db.Get<string>(row, "SCRIPT")
            };
        }

        /// <summary>Inserts the procedure, or updates it when it has an Id.</summary>
        /// <returns>The procedure's Id.</returns>
        public int Save(CLS_ProceduresDbInfo Procedure)
        {
            Procedure.Id = Db.Int(Db.Book(null),
                "IF @Id > 0 UPDATE dbPROCEDIMIENTOS SET NOMBRE = @Name, DESCRIPCION = @Description, CODIGO = @Code, SCRIPT = @Script WHERE ID = @Id " +
                "ELSE BEGIN INSERT INTO dbPROCEDIMIENTOS (NOMBRE, DESCRIPCION, CODIGO, SCRIPT) VALUES (@Name, @Description, @Code, @Script); SET @Id = SCOPE_IDENTITY(); END SELECT @Id",
                ("@Id", Procedure.Id), ("@Name", Procedure.Name), ("@Description", Procedure.Description), ("@Code", Procedure.Code), ("@Script", Procedure.StoredProcedure));
            return Procedure.Id;
        }

        /// <summary>Creates (or recreates) the database procedure usp_&lt;Name&gt; with the registered parameters and text.</summary>
        public void UpdateBaseStoredProcedure(CLS_ProceduresDbInfo Procedure)
        {
            string connection = Db.Book(null);
            var parameters = Db.Table(connection, "SELECT NOMBRE, TIPO_CAMPO FROM dbPARAMETROS_PROGRAMA WHERE ID_PROCEDIMIENTO = @Id ORDER BY ID", ("@Id", Procedure.Id))
                .Rows.Cast<DataRow>().Select(row => (Db.Get<string>(row, "NOMBRE"), Db.Get<string>(row, "TIPO_CAMPO")));
            Db.CreateProcedure(connection, "usp_" + Procedure.Name, parameters.ToList(), Procedure.StoredProcedure);
        }
    }
}
