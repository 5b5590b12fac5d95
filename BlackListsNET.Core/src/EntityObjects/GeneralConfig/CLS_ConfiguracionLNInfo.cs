namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig
{
    /// <summary>
    /// Entidad para almacenar la configuración de BlackListsNetDesktop
    /// </summary>
    public class CLS_ConfiguracionLNInfo
    {
        /// <summary>
        /// Nombres de los campos de la tabla [dbo].[Aud_SysConfig_V2]
        /// </summary>
        public class FieldNames
        {
            /// <summary>
            /// Campo de la tabla [dbo].[Aud_SysConfig_V2]
            /// </summary>
            public const string Id = "NUM_DOC";
            /// <summary>
            /// Campo de la tabla [dbo].[Aud_SysConfig_V2].[DirDescargaXML]
            /// </summary>
            public const string DirDescargaXML = "DirDescargaXML";
            /// <summary>
            /// Campo de la tabla [dbo].[Aud_SysConfig_V2].[DirDescargaCSV]
            /// </summary>
            public const string DirDescargaCSV = "DirDescargaCSV";
            /// <summary>
            /// Campo de la tabla [dbo].[Aud_SysConfig_V2].[IdProject]
            /// </summary>
            public const string IdProject = "IdProject";
            /// <summary>
            /// Campo de la tabla [dbo].[Aud_SysConfig_V2].[Proyecto]
            /// </summary>
            public const string Proyecto = "Proyecto";
        }
        /// <summary>
        /// Identificador único del registro
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Ruta donde será descargado la información del SAT
        /// </summary>
        public string DirDescargaXML { get; set; }
        /// <summary>
        /// Ruta donde será descargado la información del SAT
        /// </summary>
        public string DirDescargaCSV { get; set; }
        /// <summary>
        /// IDProject se pone estaticamente
        /// </summary>
        public int IdProject { get; set; }
        /// <summary>
        /// El proyecto mediante el cual se identifican los parametros para obtener una conexión.
        /// </summary>
        public string Proyecto { get; set; }
    }
}
