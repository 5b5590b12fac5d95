using System;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
    /// <summary>
    /// Entidad que representa un documento de la lista negra 69-B del SAT
    /// </summary>
    public class CLS_Articulo69BInfo
    {
        /// <summary>
        /// Campos de de 69-B
        /// </summary>
        public class FielNames
        {
        /// <summary>
        /// Identificador único de la entidad
        /// </summary>
        public const string Id = "NUM_DOC";
        /// <summary>
        /// RFC del documento
        /// </summary>
        public const string RFC = "RFC";
        /// <summary>
        /// Razón social del RFC
        /// </summary>
        public const string RazonSocial = "RazonSocial";
        /// <summary>
        /// Tipo de RFC 
        /// </summary>
        public const string Tipo = "Tipo";
        /// <summary>
        /// Información de el SAT con respecto a los RFCs con operaciones presuntas
        /// </summary>
        public const string InfoSATPresunto = "InfoSATPresunto";
        /// <summary>
        /// Información de el DOF con respecto a los RFCs con operaciones presuntas
        /// </summary>
        public const string InfoDOFPresunto = "InfoDOFPresunto";
        /// <summary>
        /// Información de el SAT con respecto a los RFCs que desvirtuaron sus operaciones
        /// </summary>
        public const string InfoDesvirtuaron = "InfoDesvirtuaron";
        /// <summary>
        /// Información de el DOF con respecto a los RFCs que desvirtuaron sus operaciones
        /// </summary>
        public const string InfoDefinitivo = "InfoDefinitivo";
        /// <summary>
        /// Fecha en que inicia la publición de el SAT con respecto a los RFCs con operaciones presuntas
        /// </summary>
        public const string FechaSATPresunto = "FechaSATPresunto";
        /// <summary>
        /// Fecha en que se publica en el DOF con respecto a los RFCs con operaciones presuntas
        /// </summary>
        public const string FechaDOFPresunto = "FechaDOFPresunto";
        /// <summary>
        /// Fecha en que inicia la publicación de el SAT con respecto a los RFCs que desvirtuaron sus operaciones
        /// </summary>
        public const string FechaSATDesvirtuaron = "FechaSATDesvirtuaron";
        /// <summary>
        /// Fecha en que se publica en el DOF con respecto a los RFCs que desvirtuaron sus operaciones
        /// </summary>
        public const string FechaDOFDesvirtuaron = "FechaDOFDesvirtuaron";
        /// <summary>
        /// Fecha en que inicia la publicación de el SAT con respecto a los RFCs que son definitivos
        /// </summary>
        public const string FechaSATDefinitivo = "FechaSATDefinitivo";
        /// <summary>
        /// Fecha en que se publica en el DOF con respecto a los RFCs que son definitivos
        /// </summary>
        public const string FechaDOFDefinitivo = "FechaDOFDefinitivo";
        /// <summary>
        /// Fecha en que se sube la lista de the SAT
        /// </summary>
        public const string FechaListaSAT = "FechaListaSAT";
        /// <summary>
        /// Fecha en que se actualiza la lista descargada
        /// </summary>
        public const string FechaActualizacionLista = "FechaActualizacionLista";
        /// <summary>
        /// Fecha de validación del RFC
        /// </summary>
        public const string FechaValidacionRFC = "FechaValidacionRFC";
        /// <summary>
        /// Estatus de la investigación
        /// </summary>
        public const string EstatusInvestigacion = "EstatusInvestigacion";
        /// <summary>
        /// Origen del registro
        /// </summary>
        public const string Origen = "Origen";
        /// <summary>
        /// Fecha SAT de sentencia favorable
        /// </summary>
        public const string FechaSATsentenciafavorable = "FechaSATsentenciafavorable";
        /// <summary>
        /// Información de sentencia favorable
        /// </summary>
        public const string Infosentenciafavorable = "Infosentenciafavorable";
        /// <summary>
        /// Fecha DOF de sentencia favorable
        /// </summary>
        public const string FechaDOFsentenciafavorable = "FechaDOFsentenciafavorable";
        /// <summary>
        /// Información de sentencia favorable
        /// </summary>
        public const string Infosentenciafavorable2 = "Infosentenciafavorable2";
        /// <summary>
        /// Campo que se usa para el manejo de errores visuales durante la importación de RFCs desde un archivo externo
        /// </summary>
        public const string Warning = "Warning";
        /// <summary>
        /// Campo que se usa junto con <see cref="Warning"/>
        /// </summary>
        public const string ValorOriginal = "ValorOriginal";
        /// <summary>
        /// Fecha corregida de el SAT con respecto a los RFCs con operaciones presuntas
        /// </summary>
        public const string FechaSATPresuntoCorregida = "FechaSATPresuntoCorregida";
        /// <summary>
        /// Usuario que cambio la investigación
        /// </summary>
        public const string UsuarioCambioEstatus = "UsuarioCambioEstatus";
        /// <summary>
        /// Estatus general del RFC
        /// </summary>
        public const string EstatusInvestigacionGeneral = "EstatusInvestigacionGeneral";
        /// <summary>
        /// Usuario que realizó el cambio del RFC en estatus general
        /// </summary>
        public const string UsuarioCambioEstatusGeneral = "UsuarioCambioEstatusGeneral";
        /// <summary>
        /// Fecha SAT que desvirtuaron sus operaciones
        /// </summary>
        public const string InfodesvirtuaronDOF = "InfodesvirtuaronDOF";
        /// <summary>
        /// Fecha DOF que desvirtuaron sus operaciones
        /// </summary>
        public const string InfodefinitivoDOF = "InfodefinitivoDOF";
        }

        /// <summary>
        /// Identificador único de la entidad
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// RFC del documento
        /// </summary>
        public string RFC { get; set; }
        /// <summary>
        /// Razón social del RFC
        /// </summary>
        public string RazonSocial { get; set; }
        /// <summary>
        /// Tipo de RFC 
        /// </summary>
        public string Tipo { get; set; }
        /// <summary>
        /// Información de el SAT con respecto a los RFCs con operaciones presuntas
        /// </summary>
        public string InfoSATPresunto { get; set; }
        /// <summary>
        /// Información de el DOF con respecto a los RFCs con operaciones presuntas
        /// </summary>
        public string InfoDOFPresunto { get; set; }
        /// <summary>
        /// Información de el SAT con respecto a los RFCs que desvirtuaron sus operaciones
        /// </summary>
        public string InfoDesvirtuaron { get; set; }
        /// <summary>
        /// Información de el DOF con respecto a los RFCs que desvirtuaron sus operaciones
        /// </summary>
        public string InfoDefinitivo { get; set; }
        /// <summary>
        /// Fecha en que inicia la publición de el SAT con respecto a los RFCs con operaciones presuntas
        /// </summary>
        public string FechaSATPresunto { get; set; }
        /// <summary>
        /// Fecha en que se publica en el DOF con respecto a los RFCs con operaciones presuntas
        /// </summary>
        public string FechaDOFPresunto { get; set; }
        /// <summary>
        /// Fecha en que inicia la publicación de el SAT con respecto a los RFCs que desvirtuaron sus operaciones
        /// </summary>
        public string FechaSATDesvirtuaron { get; set; }
        /// <summary>
        /// Fecha en que se publica en el DOF con respecto a los RFCs que desvirtuaron sus operaciones
        /// </summary>
        public string FechaDOFDesvirtuaron { get; set; }
        /// <summary>
        /// Fecha en que inicia la publicación de el SAT con respecto a los RFCs que son definitivos
        /// </summary>
        public string FechaSATDefinitivo { get; set; }
        /// <summary>
        /// Fecha en que se publica en el DOF con respecto a los RFCs que son definitivos
        /// </summary>
        public string FechaDOFDefinitivo { get; set; }
        /// <summary>
        /// Fecha en que se sube la lista de the SAT
        /// </summary>
        public string FechaListaSAT { get; set; }
        /// <summary>
        /// Fecha en que se actualiza la lista descargada
        /// </summary>
        public string FechaActualizacionLista { get; set; }
        /// <summary>
        /// Fecha de validación del RFC
        /// </summary>
        public DateTime FechaValidacionRFC { get; set; }
        /// <summary>
        /// Estatus de la investigación
        /// </summary>
        public string EstatusInvestigacion { get; set; }
        /// <summary>
        /// Origen del registro
        /// </summary>
        public string Origen { get; set; }
        /// <summary>
        /// Fecha SAT de sentencia favorable
        /// </summary>
        public string FechaSATsentenciafavorable { get; set; }
        /// <summary>
        /// Información de sentencia favorable
        /// </summary>
        public string Infosentenciafavorable { get; set; }
        /// <summary>
        /// Fecha DOF de sentencia favorable
        /// </summary>
        public string FechaDOFsentenciafavorable { get; set; }
        /// <summary>
        /// Información de sentencia favorable
        /// </summary>
        public string Infosentenciafavorable2 { get; set; }
        /// <summary>
        /// Campo que se usa para el manejo de errores visuales durante la importación de RFCs desde un archivo externo
        /// </summary>
        public bool Warning { get; set; }
        /// <summary>
        /// Campo que se usa junto con <see cref="Warning"/>
        /// </summary>
        public string ValorOriginal { get; set; }
        /// <summary>
        /// Fecha corregida de el SAT con respecto a los RFCs con operaciones presuntas
        /// </summary>
        public DateTime FechaSATPresuntoCorregida { get; set; }
        /// <summary>
        /// Usuario que cambio la investigación
        /// </summary>
        public string UsuarioCambioEstatus { get; set; }
        /// <summary>
        /// Estatus general del RFC
        /// </summary>
        public string EstatusInvestigacionGeneral { get; set; }
        /// <summary>
        /// Usuario que realizó el cambio del RFC en estatus general
        /// </summary>
        public string UsuarioCambioEstatusGeneral { get; set; }
        /// <summary>
        /// Fecha SAT que desvirtuaron sus operaciones
        /// </summary>
        public string InfodesvirtuaronDOF { get; set; }
        /// <summary>
        /// Fecha DOF que desvirtuaron sus operaciones
        /// </summary>
        public string InfodefinitivoDOF { get; set; }
    }
}
