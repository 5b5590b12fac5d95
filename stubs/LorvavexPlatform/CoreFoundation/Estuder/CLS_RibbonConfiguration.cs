// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer): the
// platform's ribbon in the settings database: pages (dbRIBBON_PAGINAS), their groups
// (dbRIBBON_GRUPOS) and the buttons of each group (dbRIBBON_ELEMENTOS), each one a menu option of
// dbMENU found by its caption.
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    public class CLS_RibbonConfiguration
    {
        /// <returns>The Id of the page of that name, created when missing.</returns>
        public int RibbonAddPage(string Name, string ProgramCode)
        {
            return Db.Int(Db.Estuder,
                "DECLARE @Id INT = (SELECT TOP 1 ID FROM dbRIBBON_PAGINAS WHERE NOMBRE = @Name); " +
                "IF @Id IS NULL BEGIN INSERT INTO dbRIBBON_PAGINAS (NOMBRE, CODIGO_PROGRAMA) VALUES (@Name, @Program); SET @Id = SCOPE_IDENTITY(); END SELECT @Id",
                ("@Name", Name), ("@Program", ProgramCode));
        }

        /// <summary>Ties every group of the page to the program.</summary>
        public void RibbonFixGroupProgramCode(int PageId, string ProgramCode)
        {
            Db.Execute(Db.Estuder, "UPDATE dbRIBBON_GRUPOS SET CODIGO_PROGRAMA = @Program WHERE ID_PAGINA = @Page", ("@Program", ProgramCode), ("@Page", PageId));
        }

        /// <returns>The Id of the page's group of that caption, created when missing, at position Order.</returns>
        public int RibbonAddGroup(int PageId, int Order, string Caption, string ProgramCode)
        {
            return Db.Int(Db.Estuder,
                "DECLARE @Id INT = (SELECT TOP 1 ID FROM dbRIBBON_GRUPOS WHERE ID_PAGINA = @Page AND NOMBRE = @Caption); " +
                "IF @Id IS NULL BEGIN INSERT INTO dbRIBBON_GRUPOS (ID_PAGINA, ORDEN, NOMBRE, CODIGO_PROGRAMA) VALUES (@Page, @Order, @Caption, @Program); SET @Id = SCOPE_IDENTITY(); END " +
                "ELSE UPDATE dbRIBBON_GRUPOS SET ORDEN = @Order WHERE ID = @Id; SELECT @Id",
                ("@Page", PageId), ("@Order", Order), ("@Caption", Caption), ("@Program", ProgramCode));
        }

        /// <summary>Adds to the group, in list order, the program's menu options with those captions that it lacks.</summary>
        public void RibbonAddItems(int GroupId, List<string> MenuCaptions, string ProgramCode)
        {
            for (int i = 0; i < MenuCaptions.Count; i++)
            {
                Db.Execute(Db.Estuder,
                    "INSERT INTO dbRIBBON_ELEMENTOS (ID_GRUPO, ID_MENU, ORDEN) SELECT TOP 1 @Group, M.ID, @Order FROM dbMENU M " +
                    "WHERE M.NOMBRE_OPCION = @Caption AND M.CODIGO_PROGRAMA = @Program AND NOT EXISTS (SELECT 1 FROM dbRIBBON_ELEMENTOS E WHERE E.ID_GRUPO = @Group AND E.ID_MENU = M.ID) ORDER BY M.ID",
                    ("@Group", GroupId), ("@Order", i), ("@Caption", MenuCaptions[i]), ("@Program", ProgramCode));
            }
        }

        /// <summary>Removes from the group the buttons whose menu caption is not in the list.</summary>
        public void RibbonRemoveMissingItems(int GroupId, List<string> MenuCaptions)
        {
            List<(string, object)> parameters = new List<(string, object)> { ("@Group", GroupId) };
            List<string> names = new List<string>();
            foreach (string caption in MenuCaptions)
            {
                names.Add("@C" + names.Count);
                parameters.Add((names[names.Count - 1], caption));
            }
            string kept = names.Count > 0 ? "M.NOMBRE_OPCION IN (" + string.Join(", ", names) + ")" : "1 = 0";
            Db.Execute(Db.Estuder,
                "DELETE E FROM dbRIBBON_ELEMENTOS E WHERE E.ID_GRUPO = @Group AND NOT EXISTS (SELECT 1 FROM dbMENU M WHERE M.ID = E.ID_MENU AND " + kept + ")",
                parameters.ToArray());
        }

        /// <summary>Removes the page's groups that have no buttons.</summary>
        public void RibbonRemoveEmptyGroups(int PageId)
        {
            Db.Execute(Db.Estuder,
                "DELETE G FROM dbRIBBON_GRUPOS G WHERE G.ID_PAGINA = @Page AND NOT EXISTS (SELECT 1 FROM dbRIBBON_ELEMENTOS E WHERE E.ID_GRUPO = G.ID)",
                ("@Page", PageId));
        }
    }
}
