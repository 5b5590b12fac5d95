/*
 * Holds an internal record of an identifier, a day number, a month number and a description, with
 * FieldNames giving the column name for each value.
 */
namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects
{
    /// <summary>
    /// Declared with no access modifier, so it is internal to this assembly.
    /// </summary>
    class CLS_FechasInfo
    {
        public class FieldNames
        {
            /// <summary>
            /// The identifier column is "ID" here, not the "NUM_DOC" used by the other entities in
            /// this namespace.
            /// </summary>
            public const string Id = "ID";
            public const string Dia = "Dia";
            public const string Mes = "Mes";
            public const string Descripcion = "Descripcion";
        }

        private int m_Id;
        public int Id
        {
            get { return this.m_Id; }
            set { this.m_Id = value; }
        }

        /// <summary>
        /// Dia and Mes are stored as given, with no range check.
        /// </summary>
        private int m_Dia;
        public int Dia
        {
            get { return this.m_Dia; }
            set { this.m_Dia = value; }
        }

        private int m_Mes;
        public int Mes
        {
            get { return this.m_Mes; }
            set { this.m_Mes = value; }
        }
        private string m_Descripcion;
        public string Descripcion
        {
            get { return this.m_Descripcion; }
            set { this.m_Descripcion = value; }
        }
    }
}
