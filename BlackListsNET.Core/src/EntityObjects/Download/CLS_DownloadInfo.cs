namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Download
{
    /// <summary>
    /// Esta entidad almacena la información de los datos descargados del SAT
    /// </summary>
    public class CLS_DownloadInfo
    {
        /// <summary>
        /// Implementación de los nombres de la tabla de [dbo].[Lista_de_Contribuyentes]
        /// </summary>
        public class FielNames69
        {
            /// <summary>
            /// El campo del registro [dbo].[Lista_de_Contribuyentes].[NUM_DOC]
            /// </summary>
            public const string Id = "NUM_DOC";
            /// <summary>
            /// El campo del registro [dbo].[Lista_de_Contribuyentes].[RFC]
            /// </summary>
            public const string RFC = "RFC";
            /// <summary>
            /// El campo del registro [dbo].[Lista_de_Contribuyentes].[Nombre]
            /// </summary> 
            public const string Nombre = "Nombre";
            /// <summary>
            /// El campo del registro [dbo].[Lista_de_Contribuyentes].[Tipo]
            /// </summary> 
            public const string Tipo = "Tipo";
            /// <summary>
            /// El campo del registro [dbo].[Lista_de_Contribuyentes].[Persona]
            /// </summary> 
            public const string Persona = "Persona";
            /// <summary>
            /// El campo del registro[dbo].[Lista_de_Contribuyentes].[FechaIni]
            /// </summary> 
            public const string FechaIni = "FechaIni";
            /// <summary>
            /// El campo del registro [dbo].[Lista_de_Contribuyentes].[FechaPub] 
            /// </summary> 
            public const string FechaPub = "FechaPub";
            /// <summary>
            /// El campo del registro [dbo].[Lista_de_Contribuyentes].[Monto] 
            /// </summary> 
            public const string Monto = "Monto";
            /// <summary>
            /// El campo del registro [dbo].[Lista_de_Contribuyentes].[Motivo]
            /// </summary> 
            public const string Motivo = "Motivo";
            /// <summary>
            /// El campo del registro [dbo].[Lista_de_Contribuyentes].[Eliminado]
            /// </summary> 
            public const string Eliminado = "Eliminado";
            /// <summary>
            /// El campo del registro [dbo].[Lista_de_Contribuyentes].[Descargado]
            /// </summary> 
            public const string Descargado = "Descargado";
            /// <summary>
            /// El campo del registro [dbo].[Lista_de_Contribuyentes].[FechaEliminacion]
            /// </summary> 
            public const string FechaEliminacion = "FechaEliminacion";
            /// <summary>
            /// El campo del registro [dbo].[Lista_de_Contribuyentes].[FHA_CAMBIO_SAT]
            /// </summary> 
            public const string FHA_CAMBIO_SAT = "FHA_CAMBIO_SAT";
            /// <summary>
            /// El campo del registro [dbo].[Lista_de_Contribuyentes].[FHA_CAMBIO_DOC]
            /// </summary> 
            public const string FHA_CAMBIO_DOC = "FHA_CAMBIO_DOC";

			/// <summary>
			/// El campo <see cref="EntidadFederativa"/>
			/// </summary>
			public const string EntidadFederativa = "EntidadFederativa";
            /// <summary>
            /// Variable de control, si es true, se habilitara la celda en la primera columna, si no será false
            /// </summary>
            public const string Warning = "Warning";
            /// <summary>
            /// En caso che que la variable <see cref="Warning"/> sea true este campo guardará el valor original
            /// </summary>
            public const string ValorOriginal = "ValorOriginal";
            /// <summary>
            /// Fecha inicial corregida
            /// </summary>
            public const string FechaInicialCorregida = "FechaInicialCorregida";
        }

        /// <summary>
        /// Implementación de los nombres de la tabla de [dbo].[LN_Articulo69B]
        /// </summary>
        public class FielNames69B
        {
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[NUM_DOC]
            /// </summary>
            public const string Id = "NUM_DOC";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[RFC]
            /// </summary>
            public const string RFC = "RFC";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[Nombre]
            /// </summary>
            public const string Nombre = "Nombre";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[Tipo]
            /// </summary>
            public const string Tipo = "Tipo";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[Infosatpresunto]
            /// </summary>
            public const string Infosatpresunto = "Infosatpresunto";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[Infodofpresunto]
            /// </summary>
            public const string Infodofpresunto = "Infodofpresunto";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[Infodesvirtuaron]
            /// </summary>
            public const string Infodesvirtuaron = "Infodesvirtuaron";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[Infodefinitivo]
            /// </summary>
            public const string Infodefinitivo = "Infodefinitivo";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[fhasatpresunto]
            /// </summary>
            public const string fhasatpresunto = "fhasatpresunto";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[fhadofpresunto]
            /// </summary>
            public const string fhadofpresunto = "fhadofpresunto";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[fhasatdesvirtuaron]
            /// </summary>
            public const string fhasatdesvirtuaron = "fhasatdesvirtuaron";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[fhadofdesvirtuaron]
            /// </summary>
            public const string fhadofdesvirtuaron = "fhadofdesvirtuaron";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[fhasatdefinitivos]
            /// </summary>
            public const string fhasatdefinitivos = "fhasatdefinitivos";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[fhadofdefinitivos]
            /// </summary>
            public const string fhadofdefinitivos = "fhadofdefinitivos";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[Descargado]
            /// </summary>
            public const string Descargado = "Descargado";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[Eliminado]
            /// </summary>
            public const string Eliminado = "Eliminado";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[FHA_CAMBIO_SAT]
            /// </summary>
            public const string FHA_CAMBIO_SAT = "FHA_CAMBIO_SAT";
            /// <summary>
            /// El campo del registro [dbo].[LN_Articulo69B].[FHA_CAMBIO_DOC]
            /// </summary>
            public const string FHA_CAMBIO_DOC = "FHA_CAMBIO_DOC";
            /// <summary>
            /// Implementación de los nombres de la tabla de [dbo].[LN_Articulo69B]
            /// </summary>
            public const string Infosentenciafavorable = "Infosentenciafavorable";
            /// <summary>
            /// Implementación de los nombres de la tabla de [dbo].[LN_Articulo69B]
            /// </summary>
            public const string fhasatsentenciafavorable = "fhasatsentenciafavorable";
            /// <summary>
            /// Implementación de los nombres de la tabla de [dbo].[LN_Articulo69B]
            /// </summary>
            public const string Infosentenciafavorable2 = "Infosentenciafavorable2";
            /// <summary>
            /// Implementación de los nombres de la tabla de [dbo].[LN_Articulo69B]
            /// </summary>
            public const string fhadofsentenciafavorable = "fhadofsentenciafavorable";
            /// <summary>
            /// Variable de control, si es true, se habilitara la celda en la primera columna, si no será false
            /// </summary>
            public const string Warning = "Warning";
            /// <summary>
            /// En caso che que la variable <see cref="Warning"/> sea true este campo guardará el valor original
            /// </summary>
            public const string ValorOriginal = "ValorOriginal";
            /// <summary>
            /// Fecha inicial corregida
            /// </summary>
            public const string FechaSATPresuntoCorregida = "FechaSATPresuntoCorregida";
            /// <summary>
            /// Column names for the DOF text of the desvirtuados and definitivos records. They must
            /// match the names in CLS_Articulo69BInfo.FielNames, because the same values are copied
            /// between the downloaded table and the 69-B entity.
            /// </summary>
            public const string InfodesvirtuaronDOF = "InfodesvirtuaronDOF";
            /// <summary>
            /// The name is kept exactly as the column is spelled, lowercase "definitivo" included.
            /// Column lookups by name in a DataTable are case-insensitive, but a SQL collation may
            /// be case-sensitive.
            /// </summary>
            public const string InfodefinitivoDOF = "InfodefinitivoDOF";
        }

        /// <summary>
        /// Artículos de la lista que se pueden descargar
        /// </summary>
        public enum ArticuloLN
        {
            /// <summary>
            /// El artículo que se quiere descargar es el 69
            /// </summary>
            Articulo69 = 1,

            /// <summary>
            /// El artículo que se quiere descargar es el 69-B
            /// </summary>
            Articulo69B = 2,
            /// <summary>
            /// Se quieren descargar ambos artículos
            /// </summary>
            Ambos = 3,

        }

        /// <summary>
        /// Estatus de la descarga
        /// </summary>
        public enum EstatusDescarga
        {
            /// <summary>
            /// La descarga fue exitosa
            /// </summary>
            OK = 0,
            /// <summary>
            /// La descarga no fue exitosa
            /// </summary>
            ERROR = 1

        }
        /// <summary>
        /// Eventos soprtados
        /// </summary>
        public enum Evento
        {
            /// <summary>
            /// El evento es de descarga de la lista
            /// </summary>
            DesgargaListas = 0,
            /// <summary>
            /// El evento es de verificación local de RFCs
            /// </summary>
            VerificaRFCs = 1, 
        }
        /// <summary>
        /// Tipos de eventos del control
        /// </summary>
        public enum TipoEventosLN
        {
            /// <summary>
            /// The numbering starts at 1, while the other enums in this file start at 0. Stored
            /// logs hold these integers, so renumbering or reordering these members would change
            /// the meaning of existing rows.
            /// </summary>
            Descargar = 1,
            /// <summary>
            /// The value written for a local verification event. It differs from
            /// Evento.VerificaRFCs, which is 1, so converting between the two enums needs an
            /// explicit mapping and not a cast.
            /// </summary>
            Verificar = 2,
        }
    }
}
