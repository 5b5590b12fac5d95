namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
    /// <summary>
    /// Catalog entry for an investigation status. Estatus holds the value that entities such as
    /// CLS_Articulo69BInfo store in EstatusInvestigacion, and Descripcion holds its readable text.
    /// </summary>
    public class CLS_EstatusInvestigacionInfo
    {
        /// <summary>
        /// Campos del estatus de investigación
        /// </summary>
        public class FielNames
        {
        /// <summary>
        /// Identificador único de la entidad
        /// </summary>
        public const string Id = "NUM_DOC";
        /// <summary>
        /// Estatus del registro
        /// </summary>
        public const string Estatus = "Estatus";
        /// <summary>
        /// Descripción del estatus
        /// </summary>
        public const string Descripcion = "Descripcion";
        }

        /// <summary>
        /// Identificador único de la entidad
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Estatus del registro
        /// </summary>
        public string Estatus { get; set; }
        /// <summary>
        /// Descripción del estatus
        /// </summary>
        public string Descripcion { get; set; }
    }
}
