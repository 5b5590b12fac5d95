// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
// .InternalBooks): the buttons the platform adds to its screens, dbBOTONES of the book database.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    public class CLS_Button
    {
        /// <summary>The buttons matching the filter's IdConfiguracion, ProgramName, ProgramSectionName and Prompt (each only when set).</summary>
        public List<CLS_ButtonInfo> FindBy(CLS_ButtonInfo Filter)
        {
            DataTable table = Db.Table(Db.Book(null),
                "SELECT * FROM dbBOTONES WHERE (@Configuration = 0 OR ID_CONFIGURACION = @Configuration) AND (@Program IS NULL OR PROGRAMA = @Program) " +
                "AND (@Section IS NULL OR SECCION = @Section) AND (@Prompt IS NULL OR PROMPT = @Prompt) ORDER BY ORDEN",
                ("@Configuration", Filter.IdConfiguracion), ("@Program", NullIfEmpty(Filter.ProgramName)),
                ("@Section", NullIfEmpty(Filter.ProgramSectionName)), ("@Prompt", NullIfEmpty(Filter.Prompt)));
            return table.Rows.Cast<DataRow>().Select(row => new CLS_ButtonInfo
            {
                Id = Db.Get<int>(row, "ID"),
                IdConfiguracion = Db.Get<int>(row, "ID_CONFIGURACION"),
                ProgramName = Db.Get<string>(row, "PROGRAMA"),
                ProgramSectionName = Db.Get<string>(row, "SECCION"),
                Prompt = Db.Get<string>(row, "PROMPT"),
                Description = Db.Get<string>(row, "DESCRIPCION"),
                MinetraOptionType = (CLS_OptionTypeInfo.eMinetraElement)Db.Get<int>(row, "TIPO_ELEMENTO"),
                MinetraParameters = Db.Get<string>(row, "PARAMETROS_MINETRA"),
                ExeFullPath = Db.Get<string>(row, "RUTA_EXE"),
                ExeParameters = Db.Get<string>(row, "PARAMETROS_EXE"),
                OptionTypeId = Db.Get<string>(row, "ID_TIPO_OPCION"),
                Order = Db.Get<int>(row, "ORDEN"),
                ProcessType = (CLS_ButtonInfo.eType)Db.Get<int>(row, "TIPO_PROCESO"),
                Enabled = Db.Get<bool>(row, "HABILITADO"),
                IconPath = Db.Get<string>(row, "RUTA_ICONO")
            }).ToList();
        }

        /// <summary>Inserts the button, or updates it when it has an Id.</summary>
        /// <returns>The button's Id.</returns>
        public int Save(CLS_ButtonInfo Button)
        {
            Button.Id = Db.Int(Db.Book(null),
                "IF @Id > 0 UPDATE dbBOTONES SET ID_CONFIGURACION = @Configuration, PROGRAMA = @Program, SECCION = @Section, PROMPT = @Prompt, DESCRIPCION = @Description, TIPO_ELEMENTO = @Element, " +
                "PARAMETROS_MINETRA = @MinetraParameters, RUTA_EXE = @Exe, PARAMETROS_EXE = @ExeParameters, ID_TIPO_OPCION = @OptionTypeId, ORDEN = @Order, TIPO_PROCESO = @Process, HABILITADO = @Enabled, RUTA_ICONO = @Icon WHERE ID = @Id " +
                "ELSE BEGIN INSERT INTO dbBOTONES (ID_CONFIGURACION, PROGRAMA, SECCION, PROMPT, DESCRIPCION, TIPO_ELEMENTO, PARAMETROS_MINETRA, RUTA_EXE, PARAMETROS_EXE, ID_TIPO_OPCION, ORDEN, TIPO_PROCESO, HABILITADO, RUTA_ICONO) " +
                "VALUES (@Configuration, @Program, @Section, @Prompt, @Description, @Element, @MinetraParameters, @Exe, @ExeParameters, @OptionTypeId, @Order, @Process, @Enabled, @Icon); SET @Id = SCOPE_IDENTITY(); END SELECT @Id",
                ("@Id", Button.Id), ("@Configuration", Button.IdConfiguracion), ("@Program", Button.ProgramName), ("@Section", Button.ProgramSectionName),
                ("@Prompt", Button.Prompt), ("@Description", Button.Description), ("@Element", (int)Button.MinetraOptionType), ("@MinetraParameters", Button.MinetraParameters),
                ("@Exe", Button.ExeFullPath), ("@ExeParameters", Button.ExeParameters), ("@OptionTypeId", Button.OptionTypeId), ("@Order", Button.Order),
                ("@Process", (int)Button.ProcessType), ("@Enabled", Button.Enabled), ("@Icon", Button.IconPath));
            return Button.Id;
        }

        /// <summary>Stores the image file as the icon of button ButtonId.</summary>
        public void UploadIconImageFile(int ButtonId, string FilePath, string User)
        {
            Db.Execute(Db.Book(null), "UPDATE dbBOTONES SET ICONO = @Icon, USUARIO = @User WHERE ID = @Id",
                ("@Icon", File.ReadAllBytes(FilePath)), ("@User", User), ("@Id", ButtonId));
        }

        private static string NullIfEmpty(string Value)
        {
            return string.IsNullOrEmpty(Value) ? null : Value;
        }
    }
}
