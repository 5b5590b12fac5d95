// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer): the
// platform's menu, dbMENU of the settings database. An entry with ParentId 0 is a top-level menu;
// an option also says what it runs.
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    public class CLS_MENU
    {
        /// <summary>The entries matching the filter's ProgramCode and ParentId (each only when set).</summary>
        public List<CLS_MenuInfo> FindBy(CLS_MenuInfo Filter)
        {
            DataTable table = Db.Table(Db.Estuder,
                "SELECT ID, ID_PADRE, NOMBRE_OPCION, DESCRIPCION, CODIGO_PROGRAMA FROM dbMENU WHERE (@Program IS NULL OR CODIGO_PROGRAMA = @Program) AND (@Parent = 0 OR ID_PADRE = @Parent) ORDER BY ID",
                ("@Program", string.IsNullOrEmpty(Filter.ProgramCode) ? null : Filter.ProgramCode), ("@Parent", Filter.ParentId));
            return table.Rows.Cast<DataRow>().Select(row => new CLS_MenuInfo
            {
                Id = Db.Get<int>(row, "ID"),
                ParentId = Db.Get<int>(row, "ID_PADRE"),
                OptionName = Db.Get<string>(row, "NOMBRE_OPCION"),
                Description = Db.Get<string>(row, "DESCRIPCION"),
                ProgramCode = Db.Get<string>(row, "CODIGO_PROGRAMA")
            }).ToList();
        }

        /// <summary>Adds the entry; Option is null for a menu that only holds other entries.</summary>
        /// <returns>The new entry's Id.</returns>
        public int CreateMenuItem(CLS_MenuInfo Menu, CLS_MenuOptionInfo Option)
        {
            Option = Option ?? new CLS_MenuOptionInfo();
            return Db.Int(Db.Estuder,
                "INSERT INTO dbMENU (ID_PADRE, NOMBRE_OPCION, DESCRIPCION, TIPO_OPCION, ID_OPCION, RUTA_ENSAMBLADO, PARAMETROS, ICONO, URL_DOCUMENTACION, CODIGO_PROGRAMA) " +
                "VALUES (@Parent, @Caption, @Description, @Type, @OptionId, @Path, @Parameters, @Icon, @Url, @Program); SELECT CAST(SCOPE_IDENTITY() AS INT)",
                ("@Parent", Menu.ParentId), ("@Caption", Menu.OptionName), ("@Description", Menu.Description), ("@Type", Option.OptionType),
                ("@OptionId", Option.OptionId), ("@Path", Option.AssemblyPath), ("@Parameters", Option.Parameters),
                ("@Icon", Option.Icon ?? (object)SqlBinary.Null), ("@Url", Option.UrlDocumentation), ("@Program", Menu.ProgramCode));
        }

        public int CreateMenuItem(int ParentId, string Caption, string Description, string ProgramCode)
        {
            return CreateMenuItem(Entry(ParentId, Caption, Description, ProgramCode), null);
        }

        /// <summary>Adds an option that opens the platform option OptionId.</summary>
        public int CreateMenuOption(int ParentId, string Caption, string Description, string OptionType, int OptionId, byte[] Icon, string UrlDocumentation, string ProgramCode)
        {
            return CreateMenuItem(Entry(ParentId, Caption, Description, ProgramCode),
                new CLS_MenuOptionInfo { OptionType = OptionType, OptionId = OptionId, Icon = Icon, UrlDocumentation = UrlDocumentation });
        }

        /// <summary>Adds an option that runs AssemblyPath with Parameters as its command line.</summary>
        public int CreateMenuOption(int ParentId, string Caption, string Description, string OptionType, string AssemblyPath, string Parameters, byte[] Icon, string UrlDocumentation, string ProgramCode)
        {
            return CreateMenuItem(Entry(ParentId, Caption, Description, ProgramCode),
                new CLS_MenuOptionInfo { OptionType = OptionType, AssemblyPath = AssemblyPath, Parameters = Parameters, Icon = Icon, UrlDocumentation = UrlDocumentation });
        }

        private static CLS_MenuInfo Entry(int ParentId, string Caption, string Description, string ProgramCode)
        {
            return new CLS_MenuInfo { ParentId = ParentId, OptionName = Caption, Description = Description, ProgramCode = ProgramCode };
        }
    }
}
