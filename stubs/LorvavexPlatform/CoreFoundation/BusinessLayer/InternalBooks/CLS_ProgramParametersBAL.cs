// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
// .InternalBooks): the parameters of the registered stored procedures, dbPARAMETROS_PROGRAMA of the
// book database.
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    public class CLS_ProgramParametersBAL
    {
        /// <summary>The procedure's parameter of that name, or null.</summary>
        public CLS_ProgramParametersInfo GetEntityObjects(string Name, int ProcedureId)
        {
            DataRow row = Db.Row(Db.Book(null), "SELECT * FROM dbPARAMETROS_PROGRAMA WHERE NOMBRE = @Name AND ID_PROCEDIMIENTO = @Procedure",
                ("@Name", Name), ("@Procedure", ProcedureId));
            if (row == null) return null;
            return new CLS_ProgramParametersInfo
            {
                Id = Db.Get<int>(row, "ID"),
                ProcedureId = Db.Get<int>(row, "ID_PROCEDIMIENTO"),
                Name = Db.Get<string>(row, "NOMBRE"),
                Description = Db.Get<string>(row, "DESCRIPCION"),
                FieldType = Db.Get<string>(row, "TIPO_CAMPO"),
                Comparator = Db.Get<string>(row, "COMPARADOR"),
                Type = Db.Get<string>(row, "TIPO"),
                DefaultValue = Db.Get<string>(row, "VALOR_DEFECTO"),
                EnvironmentVariable = Db.Get<int>(row, "VARIABLE_ENTORNO")
            };
        }

        /// <summary>Inserts the parameter, or updates it when it has an Id.</summary>
        /// <returns>The parameter's Id.</returns>
        public int Save(CLS_ProgramParametersInfo Parameter)
        {
            Parameter.Id = Db.Int(Db.Book(null),
                "IF @Id > 0 UPDATE dbPARAMETROS_PROGRAMA SET ID_PROCEDIMIENTO = @Procedure, NOMBRE = @Name, DESCRIPCION = @Description, TIPO_CAMPO = @FieldType, COMPARADOR = @Comparator, " +
                "TIPO = @Type, VALOR_DEFECTO = @Default, VARIABLE_ENTORNO = @Variable WHERE ID = @Id " +
                "ELSE BEGIN INSERT INTO dbPARAMETROS_PROGRAMA (ID_PROCEDIMIENTO, NOMBRE, DESCRIPCION, TIPO_CAMPO, COMPARADOR, TIPO, VALOR_DEFECTO, VARIABLE_ENTORNO) " +
                "VALUES (@Procedure, @Name, @Description, @FieldType, @Comparator, @Type, @Default, @Variable); SET @Id = SCOPE_IDENTITY(); END SELECT @Id",
                ("@Id", Parameter.Id), ("@Procedure", Parameter.ProcedureId), ("@Name", Parameter.Name), ("@Description", Parameter.Description),
                ("@FieldType", Parameter.FieldType), ("@Comparator", Parameter.Comparator), ("@Type", Parameter.Type), ("@Default", Parameter.DefaultValue),
                ("@Variable", Parameter.EnvironmentVariable));
            return Parameter.Id;
        }
    }
}
