// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
// .InternalBooks): the subsets, dbSUBSETS of the book database, with their processes in
// dbSUBSETS_PROCESOS.
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    public class CLS_SubSet
    {
        /// <summary>The subset with that code and its processes, or null.</summary>
        public CLS_SubsetInfo GetSubSetConfiguration(string Code)
        {
            string connection = Db.Book(null);
            DataRow row = Db.Row(connection, "SELECT * FROM dbSUBSETS WHERE CODIGO = @Code", ("@Code", Code));
            if (row == null) return null;
            CLS_SubsetInfo subset = new CLS_SubsetInfo
            {
                Id = Db.Get<int>(row, "ID"),
                Code = Db.Get<string>(row, "CODIGO"),
                Title = Db.Get<string>(row, "TITULO"),
                SourceType = (CLS_SubsetInfo.eSubSetSourceType)Db.Get<int>(row, "TIPO_ORIGEN"),
                SourceId = Db.Get<int>(row, "ID_ORIGEN"),
                SourceDetail = Db.Get<bool>(row, "ORIGEN_DETALLE"),
                SourceTypeDetail = (CLS_SubsetInfo.eSubSetSourceType)Db.Get<int>(row, "TIPO_ORIGEN_DETALLE"),
                SourceIdDetail = Db.Get<int>(row, "ID_ORIGEN_DETALLE"),
                RelationShipFieldEnc = Db.Get<string>(row, "CAMPO_RELACION_ENC"),
                RelationShipFieldDet = Db.Get<string>(row, "CAMPO_RELACION_DET"),
                AllowEdit = Db.Get<bool>(row, "PERMITIR_EDITAR"),
                AllowNew = Db.Get<bool>(row, "PERMITIR_NUEVO"),
                DisplayEmailButton = Db.Get<bool>(row, "BOTON_CORREO"),
                DisplayExcelButton = Db.Get<bool>(row, "BOTON_EXCEL"),
                DisplayPreviewButton = Db.Get<bool>(row, "BOTON_VISTA_PREVIA"),
                MultiSelect = Db.Get<bool>(row, "MULTISELECCION")
            };
            subset.Processes = Db.Table(connection, "SELECT * FROM dbSUBSETS_PROCESOS WHERE ID_SUBSET = @Id ORDER BY ID", ("@Id", subset.Id))
                .Rows.Cast<DataRow>().Select(p => new CLS_SubsetProcessInfo
                {
                    ProcessName = Db.Get<string>(p, "NOMBRE"),
                    FullPath = Db.Get<string>(p, "RUTA"),
                    Parameters = Db.Get<string>(p, "PARAMETROS"),
                    UpdateAfterExecution = Db.Get<bool>(p, "ACTUALIZAR_DESPUES"),
                    Visible = Db.Get<bool>(p, "VISIBLE")
                }).ToList();
            return subset;
        }

        /// <summary>Inserts the subset, or updates it when it has an Id, and replaces its processes.</summary>
        /// <returns>The subset's Id.</returns>
        public int Save(CLS_SubsetInfo Subset)
        {
            string connection = Db.Book(null);
            Subset.Id = Db.Int(connection,
                "IF @Id > 0 UPDATE dbSUBSETS SET CODIGO = @Code, TITULO = @Title, TIPO_ORIGEN = @SourceType, ID_ORIGEN = @SourceId, ORIGEN_DETALLE = @Detail, TIPO_ORIGEN_DETALLE = @DetailType, " +
                "ID_ORIGEN_DETALLE = @DetailId, CAMPO_RELACION_ENC = @FieldEnc, CAMPO_RELACION_DET = @FieldDet, PERMITIR_EDITAR = @Edit, PERMITIR_NUEVO = @New, BOTON_CORREO = @Email, " +
                "BOTON_EXCEL = @Excel, BOTON_VISTA_PREVIA = @Preview, MULTISELECCION = @Multi WHERE ID = @Id " +
                "ELSE BEGIN INSERT INTO dbSUBSETS (CODIGO, TITULO, TIPO_ORIGEN, ID_ORIGEN, ORIGEN_DETALLE, TIPO_ORIGEN_DETALLE, ID_ORIGEN_DETALLE, CAMPO_RELACION_ENC, CAMPO_RELACION_DET, " +
                "PERMITIR_EDITAR, PERMITIR_NUEVO, BOTON_CORREO, BOTON_EXCEL, BOTON_VISTA_PREVIA, MULTISELECCION) VALUES (@Code, @Title, @SourceType, @SourceId, @Detail, @DetailType, " +
                "@DetailId, @FieldEnc, @FieldDet, @Edit, @New, @Email, @Excel, @Preview, @Multi); SET @Id = SCOPE_IDENTITY(); END " +
                "DELETE FROM dbSUBSETS_PROCESOS WHERE ID_SUBSET = @Id; SELECT @Id",
                ("@Id", Subset.Id), ("@Code", Subset.Code), ("@Title", Subset.Title), ("@SourceType", (int)Subset.SourceType), ("@SourceId", Subset.SourceId),
                ("@Detail", Subset.SourceDetail), ("@DetailType", (int)Subset.SourceTypeDetail), ("@DetailId", Subset.SourceIdDetail),
                ("@FieldEnc", Subset.RelationShipFieldEnc), ("@FieldDet", Subset.RelationShipFieldDet), ("@Edit", Subset.AllowEdit), ("@New", Subset.AllowNew),
                ("@Email", Subset.DisplayEmailButton), ("@Excel", Subset.DisplayExcelButton), ("@Preview", Subset.DisplayPreviewButton), ("@Multi", Subset.MultiSelect));
            foreach (CLS_SubsetProcessInfo process in Subset.Processes)
            {
                Db.Execute(connection,
                    "INSERT INTO dbSUBSETS_PROCESOS (ID_SUBSET, NOMBRE, RUTA, PARAMETROS, ACTUALIZAR_DESPUES, VISIBLE) VALUES (@Subset, @Name, @Path, @Parameters, @Update, @Visible)",
                    ("@Subset", Subset.Id), ("@Name", process.ProcessName), ("@Path", process.FullPath), ("@Parameters", process.Parameters),
                    ("@Update", process.UpdateAfterExecution), ("@Visible", process.Visible));
            }
            return Subset.Id;
        }
    }
}
