using System;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
	/// <summary>
	/// Almacena los RFCs que ya se han notificado para que no se notifiquen en todas las descargas posteriores
	/// </summary>
	internal class CLS_RFCS_NotificadosInfo
	{
		/// <summary>
		/// Nombre de los campos de este objeto
		/// </summary>
		public class FieldNames
		{
            /// <summary>
            /// Nombre del campo <see cref="Id"/>
            /// </summary>
            public const string Id = "NUM_DOC";
			/// <summary>
			/// Nombre del campo <see cref="FHA_Alta_RFC"/>
			/// </summary>
			public const string FHA_Alta_RFC = "FHA_Alta_RFC";
			/// <summary>
			/// Nombre del campo <see cref="RFC"/>
			/// </summary>
			public const string RFC = "RFC";
			/// <summary>
			/// Nombre del campo <see cref="Tipo"/>
			/// </summary>
			public const string Tipo = "Tipo";
			/// <summary>
			/// Nombre del campo <see cref="Articulo"/>
			/// </summary>
			public const string Articulo = "Articulo";
			/// <summary>
			/// Nombre del campo <see cref="DocumentoId"/>
			/// </summary>
			public const string DocumentoId = "DocumentoId";
			/// <summary>
			/// Nombre del campo <see cref="Notificado"/>
			/// </summary>
			public const string Notificado = "Notificado";
        }

        /// <summary>
        /// El identificador único del RFC a notificar
        /// </summary>
        public int Id { get; set; }

		/// <summary>
		/// Fecha en que se cargo el RFC
		/// </summary>
		public DateTime FHA_Alta_RFC { get; set; }

		/// <summary>
		/// RFC
		/// </summary>
		public string RFC { get; set; }

		/// <summary>
		/// Tipo del RFC
		/// </summary>
		public string Tipo { get; set; }

		/// <summary>
		/// Articulo del RFC
		/// </summary>
		public string Articulo { get; set; }

		/// <summary>
		/// Identificador único del RFC
		/// </summary>
		public int DocumentoId { get; set; }

		/// <summary>
		/// Variable que controla si ya fue notificado o no el RFC
		/// </summary>
		public bool Notificado { get; set; }

	
	}
}
