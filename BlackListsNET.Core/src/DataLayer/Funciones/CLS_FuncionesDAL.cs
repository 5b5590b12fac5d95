using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones
{
    /// <summary>
    /// Utilerías de base de datos del módulo: objetos programados, procedimientos registrados en
    /// la plataforma y tablas temporales de trabajo.
    /// </summary>
    public class CLS_FuncionesDAL
    {
        /// <summary>
        /// Tabla de la plataforma con los procedimientos registrados (dbPROCEDIMIENTOS: ID, NOMBRE, ...).
        /// </summary>
        private const string ProceduresTable = "dbPROCEDIMIENTOS";

        /// <summary>
        /// Si en la base de datos de ConnectionString existe el procedimiento o la función.
        /// </summary>
        public bool VerifyIfStoredExists(string StoredName, string ConnectionString)
        {
            try
            {
                DataTable Objects = SqlHelper.ExecuteDatatable("SELECT name FROM sys.objects WHERE type IN ('P', 'FN', 'IF', 'TF')", ConnectionString);
                return Objects.AsEnumerable().Any(Row => string.Equals(Row.Field<string>("name"), StoredName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_FuncionesDAL.VerifyIfStoredExists: " + ex.Message);
            }
        }

        /// <summary>
        /// El procedimiento registrado con ese nombre, o null si no está registrado.
        /// </summary>
        public CLS_ProceduresDbInfo GetProcedurebyName(string Name)
        {
            try
            {
                DataRow Procedure = GetProcedureRows().AsEnumerable().FirstOrDefault(Row => string.Equals(Row.Field<string>("NOMBRE"), Name, StringComparison.OrdinalIgnoreCase));
                return Procedure != null ? new CLS_ProceduresDbBAL().GetEntityObjects(Convert.ToInt32(Procedure["ID"])) : null;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_FuncionesDAL.GetProcedurebyName: " + ex.Message);
            }
        }

        /// <summary>
        /// Todos los procedimientos registrados.
        /// </summary>
        public List<CLS_ProceduresDbInfo> GetProcedures()
        {
            try
            {
                List<CLS_ProceduresDbInfo> Procedures = new List<CLS_ProceduresDbInfo>();
                CLS_ProceduresDbBAL ProceduresBAL = new CLS_ProceduresDbBAL();
                foreach (DataRow Row in GetProcedureRows().Rows)
                    Procedures.Add(ProceduresBAL.GetEntityObjects(Convert.ToInt32(Row["ID"])));
                return Procedures;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_FuncionesDAL.GetProcedures: " + ex.Message);
            }
        }

        /// <summary>
        /// Los procedimientos registrados (ID, NOMBRE), en la transacción de la verificación de
        /// tablas cuando hay una en curso.
        /// </summary>
        private DataTable GetProcedureRows()
        {
            return SqlHelper.ExecuteDatatable("SELECT ID, NOMBRE FROM " + ProceduresTable + " ORDER BY ID", CONFIG.SystemConnectionString);
        }

        /// <summary>
        /// Crea en la conexión abierta la tabla (temporal) de RFC y tipo que marca los RFC notificados.
        /// </summary>
        public void CreateTableNOT_TMP(string TableName, ref SqlConnection Connection)
        {
            using (SqlCommand Command = new SqlCommand("CREATE TABLE " + TableName + " (RFC NVARCHAR(50), TIPO NVARCHAR(500))", Connection))
                Command.ExecuteNonQuery();
        }

        /// <summary>
        /// Copia los renglones de dt a la tabla, columna por nombre, en la conexión abierta.
        /// </summary>
        public void BulkIns(DataTable dt, string TableName, ref SqlConnection Connection)
        {
            using (SqlBulkCopy BulkCopy = new SqlBulkCopy(Connection))
            {
                BulkCopy.DestinationTableName = TableName;
                foreach (DataColumn Column in dt.Columns)
                    BulkCopy.ColumnMappings.Add(Column.ColumnName, Column.ColumnName);
                BulkCopy.WriteToServer(dt);
            }
        }

        /// <summary>
        /// Borra la tabla (temporal o no) si existe, en la conexión abierta.
        /// </summary>
        public void DeleteTable(string TableName, ref SqlConnection Connection)
        {
            string ObjectName = TableName.StartsWith("#") ? "tempdb.." + TableName : TableName;
            using (SqlCommand Command = new SqlCommand("IF OBJECT_ID(@Name) IS NOT NULL DROP TABLE " + TableName, Connection))
            {
                Command.Parameters.AddWithValue("@Name", ObjectName);
                Command.ExecuteNonQuery();
            }
        }
    }
}
