using System;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
	/// <summary>
	/// Esta entidad almacenará los destinos de email para el envio de concentrados
	/// </summary>
	public class CLS_EnviosConcentradoInfo
	{
		/// <summary>
		/// Nombres de lo campos de la tabla [dbo].[Aud_EnviosConcentrado]
		/// </summary>
		public class FieldNames
		{
            /// <summary>
            /// Campo de [dbo].[Aud_EnviosConcentrado].[NUM_DOC]
            /// </summary>
            public const string Id = "NUM_DOC";
            /// <summary>
            /// Campo de [dbo].[Aud_EnviosConcentrado].[Type]
            /// </summary>
            public const string Type = "Type";
            /// <summary>
            /// Campo de [dbo].[Aud_EnviosConcentrado].[ModuleOrSatelite]
            /// </summary>
            public const string ModuleOrSatelite = "ModuleOrSatelite";
            /// <summary>
            /// Campo de [dbo].[Aud_EnviosConcentrado].[UserOrGroupOrJob]
            /// </summary>
            public const string UserOrGroupOrJob = "UserOrGroupOrJob";
            /// <summary>
            /// Campo de [dbo].[Aud_EnviosConcentrado].[Email]
            /// </summary>
            public const string Email = "Email";
        }

        /// <summary>
        /// El ID único de este elemento
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Que tipo de envio es
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Que módulo pertenece
        /// </summary>
        public string ModuleOrSatelite { get; set; }
        /// <summary>
        /// Que usuario, grupo o puesto pertenece
        /// </summary>
        public string UserOrGroupOrJob { get; set; }
        /// <summary>
        /// El correo electrónico, si el envío es de usuario y si en la columna <see cref="UserOrGroupOrJob"/> es vacío se llenara con este elemento
        /// </summary>
        public string Email { get; set; }   
	
	
    }
}
