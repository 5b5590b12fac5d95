namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process
{
    /// <summary>
    /// Esta entidad contiene la información del proceso que se esta ejecutando
    /// </summary>
    public class CLS_LorvavexProcess_Info
    {
        /// <summary>
        /// Implementación de los nombres de los campos para con la base de datos
        /// </summary>
        public class FieldNames
        {
            /// <summary>
            /// Campo de la tabla [dbo].[Sys_Procesos].[NUM_DOC]
            /// </summary>
            public const string Id = "NUM_DOC";
            /// <summary>
            /// Campo de la tabla [dbo].[Sys_Procesos].[PROCESSID]
            /// </summary>
            public const string PROCESSID = "PROCESSID";
            /// <summary>
            /// Campo de la tabla [dbo].[Sys_Procesos].[MODULE]
            /// </summary>
            public const string MODULE = "MODULE";
            /// <summary>
            /// Campo de la tabla [dbo].[Sys_Procesos].[NAME]
            /// </summary>
            public const string NAME = "NAME";
            /// <summary>
            /// Campo de la tabla [dbo].[Sys_Procesos].[DESCRIPTION]
            /// </summary>
            public const string DESCRIPTION = "DESCRIPTION";
            /// <summary>
            /// Campo de la tabla [dbo].[Sys_Procesos].[ISAUTO]
            /// </summary>
            public const string ISAUTO = "ISAUTO";
            /// <summary>
            /// Campo de la tabla [dbo].[Sys_Procesos].[SERVER0]
            /// </summary>
            public const string SERVER0 = "SERVER0";
            /// <summary>
            /// Campo de la tabla [dbo].[Sys_Procesos].[FORM]
            /// </summary>
            public const string FORM = "FORM";
        }
        /// <summary>
        /// Identificador único de el proceso en la tabla
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// El identificador del proceso
        /// </summary>
        public string PROCESSID { get; set; }
        /// <summary>
        /// A que módulo o satelite pertenece este proceso
        /// </summary>
        public string MODULE { get; set; } 
        /// <summary>
        /// El nombre del elemento
        /// </summary>
        public string NAME { get; set; }
        /// <summary>
        /// La descripción de este proceso
        /// </summary>
        public string DESCRIPTION { get; set; }
        /// <summary>
        /// Este proceso se cargará en automático en la opción automático de la aplicación de BlackListNetDesktop
        /// </summary>
        public bool ISAUTO { get; set; }
        /// <summary>
        /// Este proceso se ejecutará en el evento de inicio del programa BlackListNetDesktop
        /// </summary>
        public bool SERVER0 { get; set; }
        /// <summary>
        /// Este proceso se carga en la opción de personalizado
        /// </summary>
        public bool FORM { get; set; }
        /// <summary>
        /// Dirección IP del servidor del proceso
        /// </summary>
        public string SERVER0IP { get; set; }
        /// <summary>
        /// Puerto del servidor del proceso
        /// </summary>
        public int SERVER0PORT { get; set; }

    }
}
