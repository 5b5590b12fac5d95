// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer): the
// report catalog (dbCONF_REPORTES, questions in dbCONF_REPORTES_PREGUNTAS) of the book database.
// Saving a report also creates its stored procedure usp_rpt_<Name>, whose parameters are the report's
// questions and the user (@USUARIO), all NULL by default, and whose body is the report's SQL; callers
// run it by StoredProcedure. The Crystal template of a report is a file attached to it (ProgramSec
// "dbCONF_REPORTES").
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_ReportBAL
    {
        /// <summary>Book database; GLOBAL.CONFIG.SystemConnectionString when not set.</summary>
        public string ConnectionString { get; set; }

        /// <summary>The report of that name, or null.</summary>
        public CLS_ReportInfo GetReport(string Name)
        {
            DataRow row = Db.Row(Db.Book(ConnectionString), "SELECT * FROM dbCONF_REPORTES WHERE NOMBRE = @Name", ("@Name", Name));
            if (row == null) return null;
            return new CLS_ReportInfo
            {
                Id = Db.Get<int>(row, "ID"),
                Name = Db.Get<string>(row, "NOMBRE"),
                Description = Db.Get<string>(row, "DESCRIPCION"),
                ReportType = (CLS_ReportInfo.eReportType)Db.Get<int>(row, "TIPO"),
                SQLStatement = Db.Get<string>(row, "SENTENCIA_SQL"),
                StoredProcedure = Db.Get<string>(row, "PROCEDIMIENTO"),
                ActualizarPorChk = Db.Get<bool>(row, "ACTUALIZAR_CHK")
            };
        }

        /// <summary>Id of the report of that name; 0 when there is none.</summary>
        public int GetId(string Name)
        {
            return Db.Int(Db.Book(ConnectionString), "SELECT ID FROM dbCONF_REPORTES WHERE NOMBRE = @Name", ("@Name", Name));
        }

        /// <summary>Inserts or updates the report, replaces its questions and recreates its stored procedure.</summary>
        /// <returns>The report's Id.</returns>
        public int Save(CLS_ReportInfo Report, List<CLS_ReportQuestionInfo> Questions)
        {
            string connection = Db.Book(ConnectionString);
            Report.StoredProcedure = "usp_rpt_" + Report.Name;
            Report.Id = Db.Int(connection,
                "IF @Id > 0 UPDATE dbCONF_REPORTES SET NOMBRE = @Name, DESCRIPCION = @Description, TIPO = @Type, SENTENCIA_SQL = @Sql, PROCEDIMIENTO = @Procedure, ACTUALIZAR_CHK = @Update WHERE ID = @Id " +
                "ELSE BEGIN INSERT INTO dbCONF_REPORTES (NOMBRE, DESCRIPCION, TIPO, SENTENCIA_SQL, PROCEDIMIENTO, ACTUALIZAR_CHK) VALUES (@Name, @Description, @Type, @Sql, @Procedure, @Update); SET @Id = SCOPE_IDENTITY(); END " +
                "DELETE FROM dbCONF_REPORTES_PREGUNTAS WHERE ID_REPORTE = @Id; SELECT @Id",
                ("@Id", Report.Id), ("@Name", Report.Name), ("@Description", Report.Description), ("@Type", (int)Report.ReportType),
                ("@Sql", Report.SQLStatement), ("@Procedure", Report.StoredProcedure), ("@Update", Report.ActualizarPorChk));
            foreach (CLS_ReportQuestionInfo question in Questions)
            {
                Db.Execute(connection,
                    "INSERT INTO dbCONF_REPORTES_PREGUNTAS (ID_REPORTE, FILTRO, PROMPT, TIPO_CAMPO, OPERADOR, OBLIGATORIO) VALUES (@Report, @Filter, @Prompt, @Type, @Operator, @Mandatory)",
                    ("@Report", Report.Id), ("@Filter", question.FilterName), ("@Prompt", question.FilterPrompt),
                    ("@Type", question.FieldType), ("@Operator", question.CompareOperator), ("@Mandatory", question.Obligatorio));
            }
            IEnumerable<(string, string)> parameters = Questions.Select(q => (q.FilterName, q.FieldType));
            if (!Questions.Any(q => string.Equals(q.FilterName, "@USUARIO", System.StringComparison.OrdinalIgnoreCase)))
                parameters = parameters.Concat(new[] { ("@USUARIO", "TEXTO") });
            Db.CreateProcedure(connection, Report.StoredProcedure, parameters, Report.SQLStatement);
            return Report.Id;
        }

        /// <summary>Writes the report's attached .rpt into Folder and returns its path; empty when the report has none.</summary>
        public string GetRPTFilePath(string Folder, int ReportId)
        {
            CLS_FileAttachInfo attach = new CLS_FileAttach().GetFileAttach("dbCONF_REPORTES", ReportId, true);
            if (attach == null || attach.FileData == null) return string.Empty;
            Directory.CreateDirectory(Folder);
            string path = Path.Combine(Folder, attach.FileName);
            File.WriteAllBytes(path, attach.FileData);
            return path;
        }
    }
}
