/*
 * Generates and runs SQL Server text for a book of RFC records and their article 69-B data. It
 * widens the book's date columns, builds a stored procedure that merges a downloaded local list
 * into the book, builds report scripts, and calls stored procedures that return DataTables. Most
 * methods first ask CLS_MAESTRA for the physical table names behind logical keys such as the book,
 * "eClient", "eSupplier" and the attachments table, then splice those names into SQL assembled in
 * a StringBuilder. The scripts expect session temp tables such as #RFCS and #LN69B_TMP to exist
 * already, and the individual script writes into #RESULT_I_SAT69B, which CreateTableTMPArt69B
 * defines. The shown SQL retires book rows by making NUM_DOC negative rather than deleting them,
 * so the reads filter on NUM_DOC > 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    /// <summary>
    /// Holds a connection string and the last resolved book table name. Each method that needs the
    /// book name resolves it again at its start, so no method depends on another having been called
    /// first.
    /// </summary>
    public class CLS_Articulo69BDAL
    {
        /// <summary>
        /// Logical key passed to CLS_MAESTRA.GetHeaderTableName to find the physical book table.
        /// Every SQL text here that touches the book uses the name returned for this key.
        /// </summary>
        public const string BookName = "RFCArticulo69B";
        /// <summary>
        /// File name of the local XML definition. ProcedureInsertBookA69B joins it to the
        /// configured download directory and reads its "Field" table to derive the column lists of
        /// the generated procedure.
        /// </summary>
        public const string XMLName = "BlackList_A69B_Local.xml";
        /// <summary>
        /// Session temp table that the individual script fills with INSERT ... SELECT * FROM
        /// #RESULT. That insert matches columns by position, so this table's definition in
        /// CreateTableTMPArt69B and #RESULT in GetListaRFCIndividual69B must keep the same columns
        /// in the same order.
        /// </summary>
        public const string TableTMPART69B = "#RESULT_I_SAT69B";

        /// <summary>
        /// Used by the methods that build their own CLS_MAESTRA or SqlConnection. Methods that take
        /// a Connection or ConexionSucursales argument run against that argument instead.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Overwritten with the resolved book table at the start of most methods. When it comes
        /// back empty, the script builders return an empty string, AlaterBook69B returns 0 and
        /// GetRFCSListaNegra returns an empty table.
        /// </summary>
        private string HeaderTableName = string.Empty;

        public CLS_Articulo69BDAL()
        {
            // The system connection string is copied only when it is non-empty. Otherwise
            // ConnectionString stays null until the caller assigns it.
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;
            }
          
        }

        /// <summary>
        /// Changes ten date columns of the book table to NVARCHAR(500) in a single batch. Returns
        /// whatever SqlHelper.ExecuteNonQuery reports, or 0 without touching the database when no
        /// book table name is registered.
        /// </summary>
        public int AlaterBook69B()
        {
            DataTable dt = new DataTable();
            try
            {

                CLS_MAESTRA objMAESTRA = new CLS_MAESTRA
                {
                    ConnectionString = ConnectionString
                };

                StringBuilder stbuilder = new StringBuilder();


                // The name returned here is pasted into every ALTER statement below, so it must be
                // a valid SQL Server object name.
                this.HeaderTableName = objMAESTRA.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {

                    // The OBJECT_ID guard makes the batch do nothing when the registered table
                    // does not exist. Without it the first ALTER would fail on a database where
                    // the book table was never created.
                    stbuilder.AppendLine("IF OBJECT_ID('" + this.HeaderTableName + "') IS NOT NULL");
                    stbuilder.AppendLine("BEGIN");
                    // Each ALTER targets one named column. A column missing from the table makes
                    // the whole batch fail, and that error surfaces through the catch below.
                    stbuilder.AppendLine("	ALTER TABLE " + this.HeaderTableName + " ALTER COLUMN FechaSATPresunto NVARCHAR(500)");
                    stbuilder.AppendLine("	ALTER TABLE " + this.HeaderTableName + " ALTER COLUMN FechaDOFPresunto NVARCHAR(500)");
                    stbuilder.AppendLine("	ALTER TABLE " + this.HeaderTableName + " ALTER COLUMN FechaSATDesvirtuaron NVARCHAR(500)");
                    stbuilder.AppendLine("	ALTER TABLE " + this.HeaderTableName + " ALTER COLUMN FechaDOFDesvirtuaron NVARCHAR(500)");
                    stbuilder.AppendLine("	ALTER TABLE " + this.HeaderTableName + " ALTER COLUMN FechaSATDefinitivo NVARCHAR(500)");
                    stbuilder.AppendLine("	ALTER TABLE " + this.HeaderTableName + " ALTER COLUMN FechaDOFDefinitivo NVARCHAR(500)");
                    stbuilder.AppendLine("	ALTER TABLE " + this.HeaderTableName + " ALTER COLUMN FechaListaSAT NVARCHAR(500)");
                    stbuilder.AppendLine("	ALTER TABLE " + this.HeaderTableName + " ALTER COLUMN FechaActualizacionLista NVARCHAR(500)");
                    stbuilder.AppendLine("	ALTER TABLE " + this.HeaderTableName + " ALTER COLUMN FechaSATsentenciafavorable NVARCHAR(500)");
                    stbuilder.AppendLine("	ALTER TABLE " + this.HeaderTableName + " ALTER COLUMN FechaDOFsentenciafavorable NVARCHAR(500)");
                    stbuilder.AppendLine("END");
                    // All ten ALTERs go to the server in one call, so they run as one batch rather
                    // than as separate round trips.
                    return SqlHelper.ExecuteNonQuery(stbuilder.ToString(), ConnectionString);
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception carrying only the original message. The other
                // methods of this class follow the same pattern.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// crea el procedimiento almacenado usado en la descarga del XML
        /// </summary>
        /// <param name="FromCHK"></param>
        public void VerifyDefaultProceduresA69B(bool FromCHK)
        {
            // Creates or updates SP_BL_InsertBookA69B so that InsertBookA69B has a procedure to
            // call. It takes the procedure text either from resources or from
            // ProcedureInsertBookA69B, then fills in the placeholders with real table names.
            Funciones functions = new Funciones();
            CLS_MAESTRA objMAESTRA = new CLS_MAESTRA
            {
                ConnectionString = ConnectionString
            };

            // Resolves the book, client, supplier and "LN69B" tables. Their names replace the
            // matching @-placeholders in the procedure text below.
            this.HeaderTableName = objMAESTRA.GetHeaderTableName(BookName);
            string Client = objMAESTRA.GetHeaderTableName("eClient");
            string Provider = objMAESTRA.GetHeaderTableName("eSupplier");
            string LocalRFCList = objMAESTRA.GetHeaderTableName("LN69B");

            string procedureName = string.Empty;
            // FromCHK true takes the fixed text stored in Resources. False generates the text from
            // the local XML field definitions, so that path fails if the XML file is missing.
            if (FromCHK) procedureName = Resources.SP_BL_InsertBookA69B;
            else procedureName = ProcedureInsertBookA69B();

                // These are plain text replacements, not SQL parameters. "@RFCARTICULO69" is
                // replaced everywhere it appears, including inside longer tokens that start with
                // it.
                procedureName = procedureName.Replace("@RFCARTICULO69", this.HeaderTableName);
        
                procedureName = procedureName.Replace("@CLIENT", Client);
                procedureName = procedureName.Replace("@PROVEEDOR", Provider);
                procedureName = procedureName.Replace("@Local_A", LocalRFCList);
                // "@WS_A" becomes the literal session temp table #LN69B_TMP. The procedure reads
                // that table at run time, so it must already be filled on the connection that
                // executes the procedure.
                procedureName = procedureName.Replace("@WS_A", "#LN69B_TMP");

                // If the procedure already exists, every "CREATE PROCEDURE" becomes "ALTER
                // PROCEDURE". That lets the method run repeatedly without failing because the
                // object already exists.
                if (functions.VerifyIfStoredExists("SP_BL_InsertBookA69B", ConnectionString)) procedureName = procedureName.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

                // Sends the whole procedure definition as one batch. CREATE/ALTER PROCEDURE must
                // be the only statement in its batch, so nothing else may be added to this text.
                SqlHelper.ExecuteNonQuery(procedureName, ConnectionString);
          
        }

        /// <summary>
        /// genera el string (query) de la creacion del procedimiento almacenado para 69-B
        /// </summary>
        /// <returns></returns>
        public string ProcedureInsertBookA69B()
        {
            // Builds the full CREATE PROCEDURE text for SP_BL_InsertBookA69B. The column lists
            // come from the "Field" rows of the local XML, and the table names stay as
            // placeholders that VerifyDefaultProceduresA69B replaces.
            try
            {
                CLS_ConfiguracionLNBAL objConfiguracionBAL = new CLS_ConfiguracionLNBAL();
                CLS_ConfiguracionLNInfo objConfiguracioninfo = new CLS_ConfiguracionLNInfo();
                // The general configuration supplies DirDescargaXML, the folder where the local
                // XML file is expected.
                objConfiguracioninfo = objConfiguracionBAL.GetGeneralConfigInfo();

                DataSet DsXML = new DataSet();
                // The path is the directory, a backslash and XMLName; for a directory "dir" that
                // gives "dir\BlackList_A69B_Local.xml". If the file has no "Field" table,
                // Tables["Field"] is null and the loop throws, which the catch rewraps.
                DsXML.ReadXml(objConfiguracioninfo.DirDescargaXML + "\\" + XMLName);

                // CommaFieldName holds the column definitions of #RESULT and #RESULT2.
                // InsertWSTable holds the definitions of #TMP69, keyed by FieldWS.
                // CommaFieldWsName is the positional SELECT list that fills #RESULT. ExecSQL lists
                // the book columns. UpdateFields is the SET list used to refresh existing book
                // rows.
                string NewColumn = string.Empty;
                string CommaFieldName = string.Empty;
                string InsertWSTable = string.Empty;
                string CommaWSFieldName = string.Empty;
                string CommaFieldWsName = string.Empty;
                string ExecSQL = string.Empty;
                string UpdateFields = string.Empty;

                // Each XML row describes one field, and one pass appends that field to every list
                // at once. This keeps the lists in the same field order, which the positional
                // INSERT ... SELECT statements rely on.
                foreach (DataRow row in DsXML.Tables["Field"].Rows)
                {
                    string Lenght = string.Empty;
                    // Only TEXTO fields get a length. "MAX" is kept as is, a number above 4000
                    // becomes MAX, and any other number is used directly: "5000" gives MAX, "255"
                    // gives 255. A non-numeric size other than MAX makes Convert.ToInt32 throw.
                    if (!string.IsNullOrEmpty(row["FieldSize"].ToString()))
                    {
                        if (row["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            if (row["FieldSize"].ToString().ToUpper() == "MAX") Lenght = "MAX";
                            else
                            {
                                if (Convert.ToInt32(row["FieldSize"].ToString()) > 4000) Lenght = "MAX";
                                else
                                {
                                    Lenght = row["FieldSize"].ToString();
                                }
                            }

                        }

                    }

                    // Maps the XML type to SQL: TEXTO to NVARCHAR(length), FECHA to DATETIME, BIT
                    // to BIT, NUMERO to INT. The comparison is on the uppercased type, so "texto"
                    // and "Texto" also match.
                    if (row["FieldType"].ToString().ToUpper() == "TEXTO") NewColumn = "NVARCHAR(" + Lenght + ")";
                    if (row["FieldType"].ToString().ToUpper() == "FECHA") NewColumn = "DATETIME";
                    if (row["FieldType"].ToString().ToUpper() == "BIT") NewColumn = "BIT";
                    if (row["FieldType"].ToString().ToUpper() == "NUMERO") NewColumn = "INT";

                    // Every field gets a definition here, whatever its Exclude value. Example:
                    // FieldName "Rfc", type TEXTO, size 13 appends "[Rfc] NVARCHAR(13),", which
                    // the later ToUpper turns into "[RFC] NVARCHAR(13)".
                    CommaFieldName = CommaFieldName + "[" + row["FieldName"].ToString() + "] " + NewColumn + ",";

                    //for Update

                    if (row["FieldName"].ToString().ToUpper() != "RFC" && row["FieldName"].ToString().ToUpper() != "RAZONSOCIAL" && row["FieldName"].ToString().ToUpper() != "TIPO" && row["FieldName"].ToString().ToUpper() != "ESTATUSINVESTIGACION"
                        && row["FieldName"].ToString().ToUpper() != "FECHAVALIDACIONRFC" && row["FieldName"].ToString().ToUpper() != "USUARIOCAMBIOESTATUS")
                    {
                        // RFC, RAZONSOCIAL, TIPO, ESTATUSINVESTIGACION, FECHAVALIDACIONRFC and
                        // USUARIOCAMBIOESTATUS are left out of the SET list. This way refreshing a
                        // book row never overwrites its matching keys or the status a user set.
                        // Example: "InfoSATPresunto" adds "A69.InfoSATPresunto =
                        // A.InfoSATPresunto", with a comma only between entries.
                        if (string.IsNullOrEmpty(UpdateFields)) UpdateFields = "A69." + row["FieldName"].ToString() + " = A." + row["FieldName"].ToString();
                        else UpdateFields = UpdateFields + ",A69." + row["FieldName"].ToString() + " = A." + row["FieldName"].ToString();
                    }

                    // fin for Update

                    if (row["Exclude"].ToString() == "0")
                    {
                        // Only rows whose Exclude text is exactly "0" get a column in #TMP69 and
                        // an "ln.<FieldWS>" entry. Any other Exclude value, including empty, skips
                        // this block.
                        if (row["FieldType"].ToString().ToUpper() == "TEXTO") NewColumn = "NVARCHAR(" + Lenght + ")";
                        if (row["FieldType"].ToString().ToUpper() == "FECHA") NewColumn = "DATETIME";
                        if (row["FieldType"].ToString().ToUpper() == "BIT") NewColumn = "BIT";
                        if (row["FieldType"].ToString().ToUpper() == "NUMERO") NewColumn = "INT";

                        InsertWSTable = InsertWSTable + "[" + row["FieldWS"].ToString() + "] " + NewColumn + ",";
                        CommaWSFieldName = CommaWSFieldName + "ln." + row["FieldWS"].ToString() + ",";
                    }

                    // When a field has no FieldWS or is excluded, a typed constant fills its place
                    // in the SELECT list instead of a column: '' for TEXTO, null for FECHA, 0 for
                    // NUMERO and for BIT, except ISARTICULO69, which gets 1. ORIGEN is never
                    // filled this way because its value comes from #RFCTMP.
                    if ((string.IsNullOrEmpty(row["FieldWS"].ToString()) || row["Exclude"].ToString() == "1") && row["FieldName"].ToString().ToUpper() != "ORIGEN")
                    {
                        if (row["FieldType"].ToString().ToUpper() == "TEXTO") CommaFieldWsName = CommaFieldWsName + "'',";
                        if (row["FieldType"].ToString().ToUpper() == "FECHA") CommaFieldWsName = CommaFieldWsName + "null,";
                        if (row["FieldType"].ToString().ToUpper() == "BIT") if (row["FieldName"].ToString().ToUpper() == "ISARTICULO69") CommaFieldWsName = CommaFieldWsName + "1,"; else CommaFieldWsName = CommaFieldWsName + "0,";
                        if (row["FieldType"].ToString().ToUpper() == "NUMERO") CommaFieldWsName = CommaFieldWsName + "0,";
                    }
                    else {
                        // ORIGEN is read from alias R (#RFCTMP), which carries CLIENTES,
                        // PROVEEDORES or ''. Every other mapped field reads its FieldWS column
                        // from the local list alias LN.
                        if (row["FieldName"].ToString().ToUpper() == "ORIGEN") CommaFieldWsName = CommaFieldWsName + "r." + row["FieldName"].ToString() + ",";
                        else CommaFieldWsName = CommaFieldWsName + "ln." + row["FieldWS"].ToString() + ",";
                    }


                    // A field with a FieldName adds "ln.<FieldName>" to ExecSQL. Later Replace
                    // calls turn this list into the INSERT column list and the matching SELECT
                    // list.
                    if (!string.IsNullOrEmpty(row["FieldName"].ToString()))
                    {
                        if (row["FieldType"].ToString().ToUpper() == "TEXTO") NewColumn = "NVARCHAR(" + Lenght + ")";
                        if (row["FieldType"].ToString().ToUpper() == "FECHA") NewColumn = "DATETIME";
                        if (row["FieldType"].ToString().ToUpper() == "BIT") NewColumn = "BIT";
                        if (row["FieldType"].ToString().ToUpper() == "NUMERO") NewColumn = "INT";

                        ExecSQL = ExecSQL + "ln." + row["FieldName"].ToString() + ",";
                    }

                    // Cleared per row so that a row with an unrecognized FieldType cannot reuse
                    // the SQL type of the row before it.
                    NewColumn = string.Empty;
                }

                // Drops the trailing comma and uppercases each list. The uppercasing is what makes
                // the later Replace("LN.", ...) calls match the "ln." prefixes. If a list is
                // empty, for example when no row has Exclude "0", Substring(0, -1) throws
                // ArgumentOutOfRangeException, which the catch rewraps.
                CommaFieldName = CommaFieldName.Substring(0, CommaFieldName.Length - 1).ToUpper();
                InsertWSTable = InsertWSTable.Substring(0, InsertWSTable.Length - 1).ToUpper();
                CommaWSFieldName = CommaWSFieldName.Substring(0, CommaWSFieldName.Length - 1).ToUpper();
                CommaFieldWsName = CommaFieldWsName.Substring(0, CommaFieldWsName.Length - 1).ToUpper();
                ExecSQL = ExecSQL.Substring(0, ExecSQL.Length - 1).ToUpper();

                string cprocedure = string.Empty;


                StringBuilder sprocedure = new StringBuilder();
                // The procedure takes the acting user, written into USUARIO of new rows, and an
                // origin selector; by the comment below, 0 means all, 1 suppliers and 2 clients.
                sprocedure.AppendLine("CREATE PROCEDURE [dbo].[SP_BL_InsertBookA69B]");
                sprocedure.AppendLine("@USUARIO NVARCHAR(50),");
                sprocedure.AppendLine("@ORIGEN NVARCHAR(50)");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("AS");
                sprocedure.AppendLine("BEGIN");
                sprocedure.AppendLine("/* @ORIGEN");
                sprocedure.AppendLine("ALL = 0");
                sprocedure.AppendLine("SUPPLIERS = 1 ");
                sprocedure.AppendLine("CLIENTS = 2*/");
                sprocedure.AppendLine("");
                // All steps run in one transaction inside TRY, so either the whole merge takes
                // effect or the CATCH rolls everything back.
                sprocedure.AppendLine("BEGIN TRY");
                sprocedure.AppendLine("	  BEGIN TRANSACTION;");
                sprocedure.AppendLine("   DECLARE @CONT INT ");
                sprocedure.AppendLine("   DECLARE @FECHAVERIFICACION DATETIME");
                sprocedure.AppendLine("   SET @FECHAVERIFICACION = GETDATE()");
                // Reads the key of the active book block from DBCONF_BLOQ. New rows are stamped
                // with it, and the folio counter FOL_ACT of that same block numbers them.
                sprocedure.AppendLine("   DECLARE @CVE_BLOQ INTEGER = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCARTICULO69B' AND ESTATUS='A' )");
                sprocedure.AppendLine("");
                // #RFCTMP collects the RFCs to verify from the session table #RFCS, tagged with
                // where they were found. #RFCS is not created here, so the caller must create and
                // fill it on the same connection first.
                sprocedure.AppendLine("   CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                sprocedure.AppendLine("");
                // @ORIGEN 0 looks in clients and suppliers, 1 only in suppliers, any other value
                // only in clients. Matches need NUM_DOC>0 and skip the two fixed RFC values.
                // Example with #RFCS {A,B,C}, where A is a client and B both: A CLIENTES, B
                // CLIENTES, B PROVEEDORES, C ''.
                sprocedure.AppendLine("   IF (@ORIGEN=0) BEGIN");
                sprocedure.AppendLine("	     INSERT INTO #RFCTMP");
                sprocedure.AppendLine("	     SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                // COLLATE DATABASE_DEFAULT on both sides of each join avoids collation-conflict
                // errors between temp tables, which live in tempdb, and tables of the current
                // database.
                sprocedure.AppendLine("	     INNER JOIN @CLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("	     INSERT INTO #RFCTMP");
                sprocedure.AppendLine("	     SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                sprocedure.AppendLine("	     INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("	     INSERT INTO #RFCTMP");
                // This anti-join adds the RFCs that matched neither table, with empty origin and
                // name, so every requested RFC stays in #RFCTMP.
                sprocedure.AppendLine("	     SELECT R1.RFC,'',''	FROM #RFCS R1");
                sprocedure.AppendLine("	     LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                sprocedure.AppendLine("	     WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                sprocedure.AppendLine("   END");
                sprocedure.AppendLine("   ELSE BEGIN");
                sprocedure.AppendLine("	     IF (@ORIGEN=1) BEGIN");
                sprocedure.AppendLine("		     INSERT INTO #RFCTMP");
                sprocedure.AppendLine("		     SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                sprocedure.AppendLine("		     INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("		     INSERT INTO #RFCTMP");
                sprocedure.AppendLine("		     SELECT R1.RFC,'',''	FROM #RFCS R1");
                sprocedure.AppendLine("		     LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                sprocedure.AppendLine("		     WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                sprocedure.AppendLine("	     END");
                sprocedure.AppendLine("	     ELSE BEGIN");
                sprocedure.AppendLine("		     INSERT INTO #RFCTMP");
                sprocedure.AppendLine("		     SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                sprocedure.AppendLine("		     INNER JOIN @CLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("		     INSERT INTO #RFCTMP");
                sprocedure.AppendLine("		     SELECT R1.RFC,'',''	FROM #RFCS R1");
                sprocedure.AppendLine("		     LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                sprocedure.AppendLine("		     WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                sprocedure.AppendLine("	     END");
                sprocedure.AppendLine("   END");
                sprocedure.AppendLine("");
                // The leftover step can bring the two fixed RFC values back in with an empty
                // origin, so they are removed again here.
                sprocedure.AppendLine("   DELETE FROM #RFCTMP WHERE RFC IN('XAXX010101000', 'XEXX010101000')");
                sprocedure.AppendLine("");
                // @CONT counts rows, not distinct RFCs. An RFC found as both client and supplier
                // counts twice, so in the example above @CONT is 4.
                sprocedure.AppendLine("   SET @CONT = (SELECT COUNT(*) FROM #RFCTMP)");
                // #RESULT and #RESULT2 share the layout NUM_DOC plus every XML field. Their
                // SELECTs match by position, so changing the field list changes all of them
                // together.
                sprocedure.AppendLine("   CREATE TABLE #RESULT (NUM_DOC [NUMERIC](9, 0), " + CommaFieldName + ")");
                sprocedure.AppendLine("   CREATE TABLE #RESULT2 (NUM_DOC [NUMERIC](9, 0), " + CommaFieldName + ")");
                sprocedure.AppendLine("   CREATE TABLE #TMP69 (NUM_DOC [NUMERIC](9, 0), " + InsertWSTable + ")");
                sprocedure.AppendLine("   CREATE TABLE #RFCDUPLICADOS([RFC] NVARCHAR(50),[TIPO] NVARCHAR(50),[FECHASATPRESUNTO] NVARCHAR(100),[FECHADOFPRESUNTO] NVARCHAR(100), TOTAL INT)");
                sprocedure.AppendLine("");
                // NUM_DOC is inserted as 0. Although the join is LEFT, the WHERE on DESCARGADO=1
                // and ELIMINADO=0 drops RFCs missing from the local list, so only downloaded,
                // non-deleted entries reach #RESULT.
                sprocedure.AppendLine("   INSERT INTO #RESULT");
                sprocedure.AppendLine("   SELECT 0, " + CommaFieldWsName);
                sprocedure.AppendLine("   FROM #RFCTMP R LEFT OUTER JOIN @WS_A LN ON R.RFC COLLATE DATABASE_DEFAULT = LN.RFC COLLATE DATABASE_DEFAULT");
                sprocedure.AppendLine("   WHERE ISNULL(LN.DESCARGADO,0) =1 AND ISNULL(LN.ELIMINADO,0) =0");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("   /*ELIMINAR RFC QUE SE CAMBIO EL TIPO*/");
                // Book rows whose RFC no longer appears in #RESULT are retired by negating
                // NUM_DOC, so 40 becomes -40. The NUM_DOC>0 condition stops a second run from
                // turning them back to positive.
                sprocedure.AppendLine("   UPDATE A69 SET A69.NUM_DOC= A69.NUM_DOC *-1 FROM @RFCARTICULO69 A69");
                sprocedure.AppendLine("   LEFT OUTER JOIN #RESULT A ON A.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                sprocedure.AppendLine("   WHERE A.RFC IS NULL AND A69.NUM_DOC >0");
                sprocedure.AppendLine("");
                // Rows that still match on both RFC and TIPO get every non-key field refreshed
                // from #RESULT. The LEFT JOIN acts as an inner join because the WHERE repeats the
                // join conditions.
                sprocedure.AppendLine("	UPDATE A69 SET " + UpdateFields);
                sprocedure.AppendLine("	FROM @RFCARTICULO69 A69");
                sprocedure.AppendLine("	LEFT OUTER JOIN #RESULT A ON A.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT AND A.TIPO COLLATE DATABASE_DEFAULT = A69.TIPO COLLATE DATABASE_DEFAULT ");
                sprocedure.AppendLine("	WHERE A.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT AND A.TIPO COLLATE DATABASE_DEFAULT = A69.TIPO COLLATE DATABASE_DEFAULT AND A69.NUM_DOC >0");
                sprocedure.AppendLine("");
                // Active book rows are copied to #RESULT2, and their investigation status and user
                // are carried into #RESULT by RFC. This way the status a user already set survives
                // into the rows inserted below.
                sprocedure.AppendLine("   IF ((SELECT COUNT(*) @RFCARTICULO69)>0) BEGIN");
                sprocedure.AppendLine("     /*OBTENER UN UNICO REGISTRO DE CADA RFC*/");
                sprocedure.AppendLine("     INSERT INTO #RESULT2 ");
                sprocedure.AppendLine("     SELECT LN.NUM_DOC," + ExecSQL);
                sprocedure.AppendLine("	    FROM @RFCARTICULO69 LN");
                sprocedure.AppendLine("	    WHERE LN.NUM_DOC >0");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("     /*ACTUALIZAR ESTATUS DE INVESTIGACION*/");
                sprocedure.AppendLine("	    UPDATE  R1");
                sprocedure.AppendLine("	    SET R1.ESTATUSINVESTIGACION = R2.ESTATUSINVESTIGACION,  R1.USUARIOCAMBIOESTATUS = R2.USUARIOCAMBIOESTATUS");
                sprocedure.AppendLine("			FROM #RESULT R1");
                sprocedure.AppendLine("			INNER JOIN #RESULT2 R2");
                sprocedure.AppendLine("			ON R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                sprocedure.AppendLine("			WHERE R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                sprocedure.AppendLine("   END");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("   /*INSERTAR NUEVOS REGISTROS*/");

                // ExecSQL gives the column list without the "LN." prefix and the SELECT list with
                // "R1.". For example "LN.RFC,LN.FECHAVALIDACIONRFC" becomes
                // "RFC,FECHAVALIDACIONRFC" and "R1.RFC,@FECHAVERIFICACION", so the validation date
                // is set to this run's timestamp.
                sprocedure.AppendLine("   INSERT INTO @RFCARTICULO69(CVE_BLOQ,FHA_ALTA,USUARIO," + ExecSQL.Replace("LN.", "") + ")");
                sprocedure.AppendLine("   SELECT @CVE_BLOQ,@FECHAVERIFICACION,@USUARIO," + ExecSQL.Replace("LN.", "R1.").Replace("R1.FECHAVALIDACIONRFC", "@FECHAVERIFICACION").Replace("LN.FECHAVALIDACIONRFC", "@FECHAVERIFICACION"));
                sprocedure.AppendLine("   FROM #RESULT R1");
                // A row counts as new when no active book row in #RESULT2 has the same RFC, TIPO
                // and FECHASATPRESUNTO. Rows that differ only in other fields were already
                // refreshed by the UPDATE above.
                sprocedure.AppendLine("   LEFT JOIN #RESULT2 T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC AND R1.TIPO = T2.TIPO AND R1.FECHASATPRESUNTO  = T2.FECHASATPRESUNTO ");
                sprocedure.AppendLine("   WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");

                sprocedure.AppendLine("");
                sprocedure.AppendLine("   /*ACTUALIZAR NUM_DOC*/");
                sprocedure.AppendLine("   DECLARE @NUM_DOC NUMERIC(9,0);");
                // Numbers this run's new rows, found by NUM_DOC NULL and FHA_ALTA equal to
                // @FECHAVERIFICACION, from the block's folio counter. Example: FOL_ACT 101 and
                // three new rows give 101, 102, 103; @NUM_DOC ends at 103 and FOL_ACT becomes 104.
                // MAXDOP 1 keeps the running-variable UPDATE on one thread.
                sprocedure.AppendLine("   SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ AND ESTATUS='A')-1)");
                sprocedure.AppendLine("   UPDATE @RFCARTICULO69 SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAVERIFICACION OPTION(MAXDOP 1);");
                sprocedure.AppendLine("   UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ;");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("   /*Eliminar registros duplicados*/");
                // Finds active groups sharing RFC, TIPO and both presumption dates that have more
                // than one row; these groups are collapsed to one row below.
                sprocedure.AppendLine("   INSERT INTO #RFCDUPLICADOS");
                sprocedure.AppendLine("   SELECT RFC,TIPO,FECHASATPRESUNTO, FECHADOFPRESUNTO,COUNT(RFC)  FROM @RFCARTICULO69");
                sprocedure.AppendLine("   WHERE NUM_DOC >0 GROUP BY RFC,TIPO,FECHASATPRESUNTO , FECHADOFPRESUNTO HAVING COUNT(RFC) >1");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("   DECLARE @RFC NVARCHAR(50)");
                sprocedure.AppendLine("   DECLARE @TIPO NVARCHAR(50)");
                sprocedure.AppendLine("   DECLARE @FECHASATPRESUNTO NVARCHAR(100)");
                sprocedure.AppendLine("   DECLARE @FECHADOFPRESUNTO NVARCHAR(100)");
                sprocedure.AppendLine("   DECLARE @NUM_DOC_TOP NUMERIC(9, 0)");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("   DECLARE DELETE_CURSOR CURSOR");
                sprocedure.AppendLine("   FOR");
                sprocedure.AppendLine("   SELECT RFC,TIPO,FECHASATPRESUNTO, FECHADOFPRESUNTO FROM #RFCDUPLICADOS");
                sprocedure.AppendLine("   OPEN DELETE_CURSOR");
                sprocedure.AppendLine("   FETCH NEXT FROM DELETE_CURSOR INTO @RFC,@TIPO,@FECHASATPRESUNTO, @FECHADOFPRESUNTO");
                sprocedure.AppendLine("   WHILE @@FETCH_STATUS = 0 ");
                sprocedure.AppendLine("   BEGIN");
                // For each duplicate group, one NUM_DOC is kept and every other row of the group
                // is negated. For example, if 10 is kept out of 10, 11 and 12, those become 10,
                // -11 and -12. The TOP 1 has no ORDER BY, so which row survives is left to the
                // server.
                sprocedure.AppendLine("      SELECT TOP 1 @NUM_DOC_TOP= NUM_DOC FROM @RFCARTICULO69  WHERE NUM_DOC >0 AND RFC = @RFC AND Tipo =@TIPO AND FECHASATPRESUNTO = @FECHASATPRESUNTO AND FECHADOFPRESUNTO = @FECHADOFPRESUNTO");
                sprocedure.AppendLine("      UPDATE @RFCARTICULO69 SET NUM_DOC = NUM_DOC *-1 WHERE NUM_DOC >0 AND RFC = @RFC AND TIPO =@TIPO AND FECHASATPRESUNTO = @FECHASATPRESUNTO AND FECHADOFPRESUNTO = @FECHADOFPRESUNTO AND NUM_DOC <> @NUM_DOC_TOP ");
                sprocedure.AppendLine("      FETCH NEXT FROM DELETE_CURSOR INTO @RFC,@TIPO,@FECHASATPRESUNTO, @FECHADOFPRESUNTO ");
                sprocedure.AppendLine("   END");
                sprocedure.AppendLine("   CLOSE DELETE_CURSOR ");
                sprocedure.AppendLine("   DEALLOCATE DELETE_CURSOR ");
                sprocedure.AppendLine("");
                // Normalizes the stored origin to upper case, since the reads compare it with
                // uppercase literals such as 'CLIENTES'.
                sprocedure.AppendLine("   UPDATE @RFCARTICULO69 SET ORIGEN = UPPER(ORIGEN) WHERE NUM_DOC >0");
                sprocedure.AppendLine("");
                // The procedure returns one row per origin in #RESULT: the @CONT total, repeated
                // on each row, plus the number of distinct RFCs found for that origin.
                sprocedure.AppendLine("   SELECT @CONT  AS TOTAL, COUNT(DISTINCT RFC) AS ENCONTRADOS,UPPER(ORIGEN) FROM #RESULT");
                sprocedure.AppendLine("   GROUP BY ORIGEN");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("   DROP TABLE #TMP69");
                sprocedure.AppendLine("   DROP TABLE #RESULT");
                sprocedure.AppendLine("   DROP TABLE #RFCTMP");
                sprocedure.AppendLine("   DROP TABLE #RESULT2");
                sprocedure.AppendLine("   DROP TABLE #RFCDUPLICADOS");
                sprocedure.AppendLine("	  COMMIT TRANSACTION;");
                sprocedure.AppendLine("END TRY");
                sprocedure.AppendLine("BEGIN CATCH");
                sprocedure.AppendLine("	ROLLBACK TRANSACTION;");
                sprocedure.AppendLine("END CATCH");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("END");
                return sprocedure.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// obtiene el script de la consulta de la tabla con el tipo de articulo
        /// </summary>
        /// <returns></returns>
        public string GetListaRFCIndividual69B()
        {
            // Returns an empty string when the book table is not registered. The script reads
            // @VERIFICAR and @ORIGEN without declaring them, so it can only run where both are
            // supplied, such as in a procedure body that declares them.
            DataTable dt = new DataTable();
            StringBuilder sprocedure = new StringBuilder();

            try
            {
                CLS_MAESTRA objMAESTRA = new CLS_MAESTRA
                {
                    ConnectionString = ConnectionString
                };

                this.HeaderTableName = objMAESTRA.GetHeaderTableName(BookName);

                string Client = objMAESTRA.GetHeaderTableName("eClient");
                string Provider = objMAESTRA.GetHeaderTableName("eSupplier");
                string LNRFC = objMAESTRA.GetHeaderTableName("LN69B");

                // The script reads the local list from the session temp table #LN69B_TMP, so that
                // table must be filled on the same connection before the script runs.
                string LocalTableName = "#LN69B_TMP";

                // Attachments are looked up in this table. An RFC with an active row whose
                // TIPOARTICULO is 1 is marked with ADJUNTOS = 1 in the result.
                string AttachmentTableName = objMAESTRA.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    // With @VERIFICAR 0 the script builds and stores the verification result. Any
                    // other value skips the whole block and returns the still empty #RESULT.
                    sprocedure.AppendLine("/*");
                    sprocedure.AppendLine("@VERIFICAR");
                    sprocedure.AppendLine("0= VERIFICACION");
                    sprocedure.AppendLine("1= CARGAR GRID INICIO");
                    sprocedure.AppendLine("*/");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("BEGIN TRY");
                    sprocedure.AppendLine("	BEGIN TRANSACTION;");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("   DECLARE @FILTROORIGEN NVARCHAR(100)");
                    sprocedure.AppendLine("   DECLARE @SQL NVARCHAR(MAX)");
                    sprocedure.AppendLine("   SET @FILTROORIGEN=''");
                    sprocedure.AppendLine("   SET @SQL =''");
                    sprocedure.AppendLine("   CREATE TABLE #RESULT (ID INT,RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),INFOSATPRESUNTO NVARCHAR(500),FECHASATPRESUNTO NVARCHAR(100),INFODOFPRESUNTO NVARCHAR(500),FECHADOFPRESUNTO NVARCHAR(100),INFODESVIRTUARON NVARCHAR(500),FECHASATDESVIRTUARON NVARCHAR(100),FECHADOFDESVIRTUARON NVARCHAR(100),INFODEFINITIVO NVARCHAR(500),");
                    sprocedure.AppendLine("					  FECHASATDEFINITIVO NVARCHAR(100),FECHADOFDEFINITIVO NVARCHAR(100),INFOSENTENCIAFAVORABLE NVARCHAR(500),INFOSENTENCIAFAVORABLE2 NVARCHAR(500),FECHASATSENTENCIAFAVORABLE NVARCHAR(100),FECHADOFSENTENCIAFAVORABLE NVARCHAR(100),ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50), FECHASATPRESUNTOCORREGIDA DATETIME,ADJUNTOS BIT)");
                    sprocedure.AppendLine("   CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("   IF (@VERIFICAR =0) BEGIN");
                    sprocedure.AppendLine("	     CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                    sprocedure.AppendLine("      CREATE TABLE #ARTICULO69B (ID INT,RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),INFOSATPRESUNTO NVARCHAR(500),FECHASATPRESUNTO NVARCHAR(100),INFODOFPRESUNTO NVARCHAR(500),FECHADOFPRESUNTO NVARCHAR(100),INFODESVIRTUARON NVARCHAR(500),FECHASATDESVIRTUARON NVARCHAR(100),FECHADOFDESVIRTUARON NVARCHAR(100),INFODEFINITIVO NVARCHAR(500),");
                    sprocedure.AppendLine("							  FECHASATDEFINITIVO NVARCHAR(100),FECHADOFDEFINITIVO NVARCHAR(100),INFOSENTENCIAFAVORABLE NVARCHAR(500),INFOSENTENCIAFAVORABLE2 NVARCHAR(500),FECHASATSENTENCIAFAVORABLE NVARCHAR(100),FECHADOFSENTENCIAFAVORABLE NVARCHAR(100),ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50),FECHASATPRESUNTOCORREGIDA DATETIME,ADJUNTOS BIT)");
                    sprocedure.AppendLine("");
                    // The origin branches follow the same 0, 1, other pattern as the insert
                    // procedure. Unlike that procedure, these joins do not exclude the two fixed
                    // RFC values, and RFCs found nowhere are still kept with an empty origin.
                    sprocedure.AppendLine("      IF (@ORIGEN=0) BEGIN");
                    sprocedure.AppendLine("	        INSERT INTO #RFCTMP");
                    sprocedure.AppendLine("	        SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    sprocedure.AppendLine("         INNER JOIN " + Client + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("         INSERT INTO #RFCTMP");
                    sprocedure.AppendLine("         SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    sprocedure.AppendLine("         INNER JOIN " + Provider + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("         INSERT INTO #RFCTMP");
                    sprocedure.AppendLine("         SELECT R1.RFC,'',''	FROM #RFCS R1");
                    sprocedure.AppendLine("         LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    sprocedure.AppendLine("         WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("         SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'','''')'");
                    sprocedure.AppendLine("      END");
                    sprocedure.AppendLine("      ELSE BEGIN");
                    sprocedure.AppendLine("	         IF(@ORIGEN =1) BEGIN");
                    sprocedure.AppendLine("             INSERT INTO #RFCTMP");
                    sprocedure.AppendLine("             SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    sprocedure.AppendLine("             INNER JOIN " + Provider + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("             INSERT INTO #RFCTMP");
                    sprocedure.AppendLine("             SELECT R1.RFC,'',''	FROM #RFCS R1");
                    sprocedure.AppendLine("             LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    sprocedure.AppendLine("             WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("             SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''PROVEEDORES'','''')'");
                    sprocedure.AppendLine("          END");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("	         ELSE BEGIN");
                    sprocedure.AppendLine("	            INSERT INTO #RFCTMP");
                    sprocedure.AppendLine("	            SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    sprocedure.AppendLine("             INNER JOIN " + Client + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("	            INSERT INTO #RFCTMP");
                    sprocedure.AppendLine("	            SELECT R1.RFC,'',''	FROM #RFCS R1");
                    sprocedure.AppendLine("	            LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    sprocedure.AppendLine("	            WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("             SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'','''')'");
                    sprocedure.AppendLine("	         END");
                    sprocedure.AppendLine("      END");
                    sprocedure.AppendLine("");
                    // Collects each RFC that has an attachment, flagged 1, to be copied onto the
                    // result rows at the end.
                    sprocedure.AppendLine("      INSERT INTO #DOCDI");
                    sprocedure.AppendLine("      SELECT DISTINCT (RFC), (1)AS BIT FROM " + AttachmentTableName + " WHERE NUM_DOC >0 AND TIPOARTICULO =1");
                    sprocedure.AppendLine("");
                    // Every local-list row is copied with ID 0 and blank status, user and origin.
                    // The column positions follow #ARTICULO69B, whose layout matches #RESULT.
                    sprocedure.AppendLine("      INSERT INTO #ARTICULO69B");
                    sprocedure.AppendLine("      SELECT 0,RFC,NOMBRE,TIPO,INFOSATPRESUNTO,FHASATPRESUNTO,INFODOFPRESUNTO,FHADOFPRESUNTO,INFODESVIRTUARON,FHASATDESVIRTUARON,FHADOFDESVIRTUARON,INFODEFINITIVO,FHASATDEFINITIVOS,FHADOFDEFINITIVOS,INFOSENTENCIAFAVORABLE,INFOSENTENCIAFAVORABLE2,FHASATSENTENCIAFAVORABLE,FHADOFSENTENCIAFAVORABLE,'','','',FECHASATPRESUNTOCORREGIDA,0");
                    sprocedure.AppendLine("      FROM " + LocalTableName);
                    sprocedure.AppendLine("");
                    // Local rows whose RFC has an active book row take its NUM_DOC as ID, plus the
                    // book's investigation status and user. Rows without a match keep ID 0.
                    sprocedure.AppendLine("      UPDATE A69 SET A69.ID= R.NUM_DOC, A69.ESTATUSINVESTIGACION =R.ESTATUSINVESTIGACION, A69.USUARIOCAMBIOESTATUS = R.USUARIOCAMBIOESTATUS FROM #ARTICULO69B A69");
                    sprocedure.AppendLine("      INNER JOIN " + this.HeaderTableName + " R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    sprocedure.AppendLine("      WHERE R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT AND R.NUM_DOC >0");
                    sprocedure.AppendLine("");
                    // Origin comes from #RFCTMP. An RFC tagged twice, as client and supplier, gets
                    // one of the two values.
                    sprocedure.AppendLine("      UPDATE A69 SET A69.ORIGEN=  UPPER(R.ORIGEN) FROM #ARTICULO69B A69");
                    sprocedure.AppendLine("      INNER JOIN #RFCTMP R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    sprocedure.AppendLine("      WHERE R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    sprocedure.AppendLine("");
                    // Requested RFCs missing from the downloaded, non-deleted local list are added
                    // as 'RFC SIN INCIDENCIAS', carrying only ID 0, RFC, name and origin.
                    sprocedure.AppendLine("      INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    sprocedure.AppendLine("	     SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS' ");
                    sprocedure.AppendLine("	     FROM #RFCTMP T1 ");
                    sprocedure.AppendLine("      LEFT JOIN " + LocalTableName + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND ISNULL(T2.DESCARGADO,0) =1 AND ISNULL(T2.ELIMINADO,0) =0");
                    sprocedure.AppendLine("      WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    sprocedure.AppendLine("");
                    // SELECT * matches by position, which works because #ARTICULO69B and #RESULT
                    // are declared with the same column list.
                    sprocedure.AppendLine("      INSERT INTO #RESULT SELECT * FROM #ARTICULO69B");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("      UPDATE A69 SET A69.ADJUNTOS= R.ADJUNTOS");
                    sprocedure.AppendLine("      FROM #RESULT A69");
                    sprocedure.AppendLine("      INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                    sprocedure.AppendLine("");
                    // Copies the result into the session table named by TableTMPART69B, which the
                    // caller must have created, for example from CreateTableTMPArt69B, on this
                    // connection.
                    sprocedure.AppendLine("      INSERT INTO " + TableTMPART69B + " SELECT * FROM #RESULT");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("      DROP TABLE #ARTICULO69B");
                    sprocedure.AppendLine("      DROP TABLE #RFCTMP");
                    sprocedure.AppendLine("   END");
                    sprocedure.AppendLine("");
                    // Sorting by ID descending lists rows matched to the book, which have positive
                    // NUM_DOC values, ahead of the rows with ID 0.
                    sprocedure.AppendLine("   SELECT * FROM #RESULT ORDER BY ID DESC");
                    sprocedure.AppendLine("   ");
                    sprocedure.AppendLine("   DROP TABLE #RESULT");
                    sprocedure.AppendLine("   DROP TABLE #DOCDI");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("	COMMIT TRANSACTION;");
                    sprocedure.AppendLine("END TRY");
                    sprocedure.AppendLine("BEGIN CATCH");
                    sprocedure.AppendLine("	ROLLBACK TRANSACTION;");
                    sprocedure.AppendLine("END CATCH");
                    sprocedure.AppendLine("");
                }
                return sprocedure.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// obtiene el script de la consulta de la tabla general con el tipo de articulo
        /// </summary>
        /// <returns></returns>
        public string GetListaRFCGeneral69B()
        {
            // Builds the general-grid script. Unlike the individual script, it reads book rows
            // directly and also carries the general investigation status and user. It returns an
            // empty string when the book table is not registered.
            DataTable dt = new DataTable();
            StringBuilder sprocedure = new StringBuilder();
            try
            {
                CLS_MAESTRA objMAESTRA = new CLS_MAESTRA
                {
                    ConnectionString = ConnectionString
                };

                this.HeaderTableName = objMAESTRA.GetHeaderTableName(BookName);
                string Client = objMAESTRA.GetHeaderTableName("eClient");
                string Provider = objMAESTRA.GetHeaderTableName("eSupplier");
                string LNRFC = objMAESTRA.GetHeaderTableName("LN69B");

                string LocalTableName = "#LN69B_TMP";


                string AttachmentTableName = objMAESTRA.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    sprocedure.AppendLine("/*");
                    sprocedure.AppendLine("@VERIFICAR");
                    sprocedure.AppendLine("0= VERIFICACION");
                    sprocedure.AppendLine("1= CARGAR GRID INICIO");
                    sprocedure.AppendLine("*/");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("BEGIN TRY");
                    sprocedure.AppendLine("	BEGIN TRANSACTION;");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine(" DECLARE @FILTROORIGEN NVARCHAR(100)");
                    sprocedure.AppendLine(" DECLARE @SQL NVARCHAR(MAX)");
                    sprocedure.AppendLine(" SET @FILTROORIGEN=''");
                    sprocedure.AppendLine(" SET @SQL =''");
                    sprocedure.AppendLine(" CREATE TABLE #RESULT (ID INT,RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),INFOSATPRESUNTO NVARCHAR(500),FECHASATPRESUNTO NVARCHAR(100),INFODOFPRESUNTO NVARCHAR(500),FECHADOFPRESUNTO NVARCHAR(100),INFODESVIRTUARON NVARCHAR(500),FECHASATDESVIRTUARON NVARCHAR(100),FECHADOFDESVIRTUARON NVARCHAR(100),INFODEFINITIVO NVARCHAR(500),");
                    sprocedure.AppendLine("					  FECHASATDEFINITIVO NVARCHAR(100),FECHADOFDEFINITIVO NVARCHAR(100),INFOSENTENCIAFAVORABLE NVARCHAR(500),INFOSENTENCIAFAVORABLE2 NVARCHAR(500),FECHASATSENTENCIAFAVORABLE NVARCHAR(100),FECHADOFSENTENCIAFAVORABLE NVARCHAR(100),ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500),USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50),ORIGEN NVARCHAR(50), FECHASATPRESUNTOCORREGIDA DATETIME,ADJUNTOS BIT)");
                    sprocedure.AppendLine(" CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    // All temp tables are created up front because the INSERTs below run inside
                    // sp_executesql. A dynamic batch can see temp tables created by its caller,
                    // but a table it created itself would disappear when it ends.
                    sprocedure.AppendLine(" CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                    sprocedure.AppendLine(" CREATE TABLE #ARTICULO69 (ID INT,RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),INFOSATPRESUNTO NVARCHAR(500),FECHASATPRESUNTO NVARCHAR(100),INFODOFPRESUNTO NVARCHAR(500),FECHADOFPRESUNTO NVARCHAR(100),INFODESVIRTUARON NVARCHAR(500),FECHASATDESVIRTUARON NVARCHAR(100),FECHADOFDESVIRTUARON NVARCHAR(100),INFODEFINITIVO NVARCHAR(500),");
                    sprocedure.AppendLine("							  FECHASATDEFINITIVO NVARCHAR(100),FECHADOFDEFINITIVO NVARCHAR(100),INFOSENTENCIAFAVORABLE NVARCHAR(500),INFOSENTENCIAFAVORABLE2 NVARCHAR(500),FECHASATSENTENCIAFAVORABLE NVARCHAR(100),FECHADOFSENTENCIAFAVORABLE NVARCHAR(100),ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500),USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50),ORIGEN NVARCHAR(50),FECHASATPRESUNTOCORREGIDA DATETIME,ADJUNTOS BIT)");
                    sprocedure.AppendLine(" CREATE TABLE #RFCLN (RFC NVARCHAR(30))");
                    sprocedure.AppendLine("");
                    // On the verification path, requested RFCs are tagged as clients or suppliers,
                    // skipping the two fixed values. Unlike the individual script, RFCs found in
                    // neither table are not added.
                    sprocedure.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                    sprocedure.AppendLine("	 IF (@ORIGEN=0) BEGIN");
                    sprocedure.AppendLine("		 INSERT INTO #RFCTMP");
                    sprocedure.AppendLine("		 SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    sprocedure.AppendLine("		 INNER JOIN " + Client + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("		 INSERT INTO #RFCTMP");
                    sprocedure.AppendLine("		 SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    sprocedure.AppendLine("		 INNER JOIN " + Provider + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("");
                    // The filter text is written with doubled quotes so that, once stored, it
                    // reads " AND A69.ORIGEN ... IN ('CLIENTES','PROVEEDORES')". It is assigned
                    // only on this path, so the other path appends an empty filter and returns
                    // every origin.
                    sprocedure.AppendLine("      SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'')'");
                    sprocedure.AppendLine("	 END");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("	 ELSE BEGIN");
                    sprocedure.AppendLine("		 IF(@ORIGEN =1) BEGIN");
                    sprocedure.AppendLine("		   INSERT INTO #RFCTMP");
                    sprocedure.AppendLine("		   SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    sprocedure.AppendLine("		   INNER JOIN " + Provider + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("        SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT =''PROVEEDORES'''");
                    sprocedure.AppendLine("		 END");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("		 ELSE BEGIN");
                    sprocedure.AppendLine("		   INSERT INTO #RFCTMP");
                    sprocedure.AppendLine("		   SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    sprocedure.AppendLine("		   INNER JOIN " + Client + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("        SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT = ''CLIENTES'''");
                    sprocedure.AppendLine("		 END");
                    sprocedure.AppendLine("	 END");
                    sprocedure.AppendLine("");
                    // #RFCLN holds the distinct RFCs that are downloaded and not deleted in the
                    // local list. The verification query keeps only book rows for these RFCs.
                    sprocedure.AppendLine("  INSERT INTO #RFCLN");
                    sprocedure.AppendLine("  SELECT DISTINCT(RFC) FROM " + LocalTableName + " WHERE  ISNULL(DESCARGADO,0) =1 AND ISNULL(ELIMINADO,0) =0");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("  SET @SQL='INSERT INTO #ARTICULO69");
                    sprocedure.AppendLine("  SELECT A69.NUM_DOC,A69.RFC,A69.RAZONSOCIAL,A69.TIPO,A69.INFOSATPRESUNTO,A69.FECHASATPRESUNTO,A69.INFODOFPRESUNTO,A69.FECHADOFPRESUNTO,A69.INFODESVIRTUARON,A69.FECHASATDESVIRTUARON,A69.FECHADOFDESVIRTUARON,A69.INFODEFINITIVO,A69.FECHASATDEFINITIVO,A69.FECHADOFDEFINITIVO,A69.INFOSENTENCIAFAVORABLE,A69.INFOSENTENCIAFAVORABLE2,A69.FECHASATSENTENCIAFAVORABLE,A69.FECHADOFSENTENCIAFAVORABLE,A69.ESTATUSINVESTIGACION,A69.USUARIOCAMBIOESTATUS,A69.ESTATUSINVESTIGACIONGENERAL,A69.USUARIOCAMBIOESTATUSGENERAL,UPPER(A69.ORIGEN),A69.FECHASATPRESUNTOCORREGIDA,0");
                    sprocedure.AppendLine("  FROM " + this.HeaderTableName + " A69");
                    // The "--" starts a SQL comment inside the dynamic text and runs only to the
                    // end of this line. The line break that AppendLine adds is what keeps the
                    // WHERE on the next line active.
                    sprocedure.AppendLine("  LEFT JOIN #RFCLN T1 ON A69.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT-- AND ISNULL(T1.DESCARGADO,0) =1 AND ISNULL(T1.ELIMINADO,0) =0");
                    sprocedure.AppendLine("  WHERE A69.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT AND A69.NUM_DOC > 0 '+@FILTROORIGEN");
                    sprocedure.AppendLine("  EXECUTE SP_EXECUTESQL @SQL");
                    sprocedure.AppendLine(" END");
                    sprocedure.AppendLine(" ELSE BEGIN");
                    // The grid-load path copies all active book rows. Its ORDER BY only affects
                    // insertion into #ARTICULO69, not the final output, which is sorted again at
                    // the end.
                    sprocedure.AppendLine("   SET @SQL='INSERT INTO #ARTICULO69");
                    sprocedure.AppendLine("   SELECT A69.NUM_DOC,A69.RFC,A69.RAZONSOCIAL,A69.TIPO,A69.INFOSATPRESUNTO,A69.FECHASATPRESUNTO,A69.INFODOFPRESUNTO,A69.FECHADOFPRESUNTO,A69.INFODESVIRTUARON,A69.FECHASATDESVIRTUARON,A69.FECHADOFDESVIRTUARON,A69.INFODEFINITIVO,A69.FECHASATDEFINITIVO,A69.FECHADOFDEFINITIVO,A69.INFOSENTENCIAFAVORABLE,A69.INFOSENTENCIAFAVORABLE2,A69.FECHASATSENTENCIAFAVORABLE,A69.FECHADOFSENTENCIAFAVORABLE,A69.ESTATUSINVESTIGACION,A69.USUARIOCAMBIOESTATUS,A69.ESTATUSINVESTIGACIONGENERAL,A69.USUARIOCAMBIOESTATUSGENERAL,UPPER(A69.ORIGEN),A69.FECHASATPRESUNTOCORREGIDA,0");
                    sprocedure.AppendLine("   FROM " + this.HeaderTableName + " A69");
                    sprocedure.AppendLine("   WHERE NUM_DOC > 0 '+@FILTROORIGEN+'");
                    sprocedure.AppendLine("   ORDER BY A69.FHA_ALTA DESC'");
                    sprocedure.AppendLine("   EXECUTE SP_EXECUTESQL @SQL");
                    sprocedure.AppendLine(" END");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine(" INSERT INTO #DOCDI");
                    sprocedure.AppendLine(" SELECT DISTINCT (RFC), (1)AS BIT FROM " + AttachmentTableName + " WHERE NUM_DOC >0 AND TIPOARTICULO =1");
                    sprocedure.AppendLine("");
                    // SELECT INTO creates #RFCDUP with the RFC and TIPO pairs that occur more than
                    // once.
                    sprocedure.AppendLine(" SELECT RFC, TIPO, COUNT(RFC) AS TOTAL INTO #RFCDUP  FROM #ARTICULO69");
                    sprocedure.AppendLine(" GROUP BY RFC, TIPO");
                    sprocedure.AppendLine(" HAVING COUNT(RFC) > 1");
                    sprocedure.AppendLine("");
                    // #RFCUNIQ gets one row per RFC and ID, holding the latest corrected
                    // presumption date for that pair. Example: RFC X with IDs 5 and 9 yields two
                    // rows, each joined back to its own ID below.
                    sprocedure.AppendLine(" SELECT A69.RFC, MAX(A69.FECHASATPRESUNTOCORREGIDA) AS FECHA,A69.ID ID INTO #RFCUNIQ FROM #ARTICULO69 A69");
                    sprocedure.AppendLine(" LEFT OUTER JOIN  #RFCDUP RD ON A69.RFC COLLATE DATABASE_DEFAULT =RD.RFC");
                    sprocedure.AppendLine(" GROUP BY  A69.RFC,A69.ID");
                    sprocedure.AppendLine(" ORDER BY A69.RFC,A69.ID");
                    sprocedure.AppendLine("");
                    // Joining back on RFC with A69.ID = RU.ID pairs each row with its own #RFCUNIQ
                    // date. The GROUP BY over all displayed columns with MAX(ID) merges rows that
                    // are identical in every shown column.
                    sprocedure.AppendLine(" INSERT INTO #RESULT SELECT MAX(A69.ID) AS ID, A69.RFC,A69.RAZONSOCIAL,A69.TIPO,A69.INFOSATPRESUNTO,A69.FECHASATPRESUNTO,A69.INFODOFPRESUNTO,A69.FECHADOFPRESUNTO,A69.INFODESVIRTUARON,A69.FECHASATDESVIRTUARON,A69.FECHADOFDESVIRTUARON,A69.INFODEFINITIVO,A69.FECHASATDEFINITIVO,A69.FECHADOFDEFINITIVO,A69.INFOSENTENCIAFAVORABLE,A69.INFOSENTENCIAFAVORABLE2,A69.FECHASATSENTENCIAFAVORABLE,A69.FECHADOFSENTENCIAFAVORABLE,A69.ESTATUSINVESTIGACION,A69.USUARIOCAMBIOESTATUS,A69.ESTATUSINVESTIGACIONGENERAL,A69.USUARIOCAMBIOESTATUSGENERAL,UPPER(A69.ORIGEN),RU.FECHA,0");
                    sprocedure.AppendLine(" FROM #ARTICULO69  A69");
                    sprocedure.AppendLine(" LEFT OUTER JOIN  #RFCUNIQ RU ON A69.RFC COLLATE DATABASE_DEFAULT =RU.RFC");
                    sprocedure.AppendLine(" WHERE A69.ID = RU.ID");
                    sprocedure.AppendLine(" GROUP BY A69.RFC,A69.RAZONSOCIAL,A69.TIPO,A69.INFOSATPRESUNTO,A69.FECHASATPRESUNTO,A69.INFODOFPRESUNTO,A69.FECHADOFPRESUNTO,A69.INFODESVIRTUARON,A69.FECHASATDESVIRTUARON,A69.FECHADOFDESVIRTUARON,A69.INFODEFINITIVO,A69.FECHASATDEFINITIVO,A69.FECHADOFDEFINITIVO,A69.INFOSENTENCIAFAVORABLE,A69.INFOSENTENCIAFAVORABLE2,A69.FECHASATSENTENCIAFAVORABLE,A69.FECHADOFSENTENCIAFAVORABLE,A69.ESTATUSINVESTIGACION,A69.USUARIOCAMBIOESTATUS,A69.ESTATUSINVESTIGACIONGENERAL,A69.USUARIOCAMBIOESTATUSGENERAL,UPPER(A69.ORIGEN),RU.FECHA");
                    sprocedure.AppendLine(" ORDER BY MAX(A69.ID), RFC, TIPO, FECHASATPRESUNTO");
                    sprocedure.AppendLine("");
                    // 'RFC SIN INCIDENCIAS' rows are added only on the verification path, because
                    // only that path fills #RFCTMP.
                    sprocedure.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                    sprocedure.AppendLine("	   INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    sprocedure.AppendLine("	   SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS'");
                    sprocedure.AppendLine("	   FROM #RFCTMP T1 ");
                    sprocedure.AppendLine("	   LEFT JOIN " + LocalTableName + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND ISNULL(T2.DESCARGADO,0) =1 AND ISNULL(T2.ELIMINADO,0) =0");
                    sprocedure.AppendLine("	   WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("	 END");
                    sprocedure.AppendLine("");
                    // Rows whose RFC has an attachment get ADJUNTOS 1. Book rows keep the 0
                    // inserted above, and the added no-incidence rows stay NULL when they have no
                    // attachment.
                    sprocedure.AppendLine("UPDATE A69 SET A69.ADJUNTOS= R.ADJUNTOS");
                    sprocedure.AppendLine("FROM #RESULT A69");
                    sprocedure.AppendLine("INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine(" SELECT * FROM #RESULT ORDER BY ID DESC");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine(" DROP TABLE #ARTICULO69");
                    sprocedure.AppendLine(" DROP TABLE #RFCDUP");
                    sprocedure.AppendLine(" DROP TABLE #RFCUNIQ");
                    sprocedure.AppendLine(" DROP TABLE #RFCTMP");
                    sprocedure.AppendLine(" DROP TABLE #RESULT");
                    sprocedure.AppendLine(" DROP TABLE #DOCDI");
                    sprocedure.AppendLine(" DROP TABLE #RFCLN");
                    sprocedure.AppendLine("");
                    sprocedure.AppendLine("	COMMIT TRANSACTION;");
                    sprocedure.AppendLine("END TRY");
                    sprocedure.AppendLine("BEGIN CATCH");
                    sprocedure.AppendLine("	ROLLBACK TRANSACTION;");
                    sprocedure.AppendLine("END CATCH");
                }
                return sprocedure.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// consulta la tabla con los tipos de articulo
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="Verificar"></param>
        /// <param name="TipoVerificacion"></param>
        /// <param name="RFCs"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public DataTable LoadGridIndidualA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.VerificationType TipoVerificacion, string RFCs, SqlConnection Connection)
        {
            try
            {
                // Only Verificar and Origen reach the procedure, both converted to their integer
                // enum values. The fixed procedure name must exist on the given connection.
                Hashtable htparameters = new Hashtable();
                htparameters.Add("@VERIFICAR", Convert.ToInt32(Verificar));
                htparameters.Add("@ORIGEN", Convert.ToInt32(Origen));
                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetLoadIndividualA69B", htparameters, Connection, 999);
            }
            catch (Exception ex)
            {

                throw new Exception(string.Format("LoadGridIndidualA69B: {0}", ex.Message));
            }
        }

        /// <summary>
        /// consulta la tabla general con los tipos de articulo
        /// </summary>
        /// <param name="Verificar"></param>
        /// <param name="TipoVerificacion"></param>
        /// <param name="Origen"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public DataTable LoadGridGeneralA69B(CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.OriginType Origen, SqlConnection Connection)
        {
            try
            {
                // Sends the same two integer parameters as the individual load, to the
                // general-load procedure.
                Hashtable htparameters = new Hashtable();
                htparameters.Add("@VERIFICAR", Convert.ToInt32(Verificar));
                htparameters.Add("@ORIGEN", Convert.ToInt32(Origen));
                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetLoadGeneralA69B", htparameters, Connection, 999);
            }
            catch (Exception ex)
            {

                throw new Exception(string.Format("LoadGridGeneralA69B: {0}", ex.Message));
            }
        }

        /// <summary>
        /// llama al procedimiento para mover los datos del xml a la tabla definitiva con los tipos de 
        /// articulo
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="Usuario"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public DataTable InsertBookA69B(CLS_Enums_Info.OriginType Origen, string Usuario, SqlConnection Connection)
        {
            try
            {
                // Runs the procedure that VerifyDefaultProceduresA69B installed. The same
                // connection must already hold #RFCS and #LN69B_TMP, because the procedure reads
                // both without creating them.
                Hashtable htParameters = new Hashtable();
                htParameters.Add("@USUARIO", Usuario);
                htParameters.Add("@ORIGEN", Convert.ToInt32(Origen));

                // The returned table is the procedure's final SELECT: the total count, the
                // distinct RFCs found and the origin, one row per origin.
                return SqlHelper.GetTableFromStoredProcedure("SP_BL_InsertBookA69B", htParameters, Connection, 999);

            }
            catch (Exception ex)
            {

                throw new Exception(string.Format("InsertBookA69B: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Actualiza el estatus de investigacion para los tipos de articulo
        /// </summary>
        /// <param name="ListaID"></param>
        /// <param name="Estatus"></param>
        /// <returns></returns>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            try
            {

                CLS_EstatusInvestigacionInfo objEstatusInvestigacionInfo = new CLS_EstatusInvestigacionInfo();
                CLS_MAESTRA objMAESTRA = new CLS_MAESTRA
                {
                    ConnectionString = ConnectionString
                };
                // Resolves the book table locally rather than through HeaderTableName. The method
                // returns -1 without touching the database when the table is not registered.
                string tableName = objMAESTRA.GetHeaderTableName(BookName);
                List<CLS_EstatusInvestigacionInfo> objlist = new List<CLS_EstatusInvestigacionInfo>();

                if (!string.IsNullOrEmpty(tableName))
                {
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    using (SqlCommand command = connection.CreateCommand())
                    {
                        // ListaID is a comma-separated list of NUM_DOC values. Each entry becomes
                        // its own parameter @Id0, @Id1 and so on, converted to decimal with the
                        // invariant culture. Example: "'12', 15 ,," gives @Id0=12 and @Id1=15. A
                        // non-numeric entry makes Convert.ToDecimal throw.
                        string idList = AddInListParameters(command, "@Id", SplitList(ListaID).Select(v => (object)Convert.ToDecimal(v, CultureInfo.InvariantCulture)));
                        // Only the table name and the generated parameter names are pasted into
                        // the text; the values travel as parameters. An empty list produces "IN
                        // ()", which SQL Server rejects, and that error reaches the catch.
                        string query = string.Format("UPDATE {0} SET EstatusInvestigacion = @Estatus, UsuarioCambioEstatus=@Usuario WHERE NUM_DOC in ({1});", tableName, idList);
                        command.CommandText = query;
                        command.Parameters.AddWithValue("@Estatus", Estatus ?? string.Empty);
                        // The user recorded as the one who changed the status comes from
                        // gUsuario.Login, with an empty string used when it is null.
                        command.Parameters.AddWithValue("@Usuario", gUsuario.Login ?? string.Empty);
                        connection.Open();
                        // The result is whatever ExecuteScalar returns for the UPDATE, converted
                        // with Convert.ToInt32.
                        return Convert.ToInt32(command.ExecuteScalar());
                    }
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Obtiene la lista negra por Division
        /// </summary>
        /// <param name="ConexionSucursales"></param>
        /// <param name="Empresa"></param>
        /// <param name="Division"></param>
        /// <param name="OriginType"></param>
        /// <param name="DivisionOrigen"></param>
        /// <returns></returns>
        public DataTable GetRFCSListaNegra(string ConexionSucursales, string Empresa, string Division, CLS_Enums_Info.OriginType OriginType, string DivisionOrigen)
        {
            DataTable dt = new DataTable();
            StringBuilder sprocedure = new StringBuilder();
            try
            {
                // Builds and runs, on the branch connection, a query that returns the most recent
                // active book row per RFC, filtered by origin and stamped with the division and
                // company values passed in.
                string filtroOrigen = string.Empty;
                CLS_MAESTRA objMAESTRA = new CLS_MAESTRA
                {
                    ConnectionString = ConexionSucursales
                };

                // Suppliers filter on 'Proveedores' and clients on 'Clientes'. Any other value
                // falls back to both, using the enum member names as the literal values.
                switch (OriginType)
                {
                    case CLS_Enums_Info.OriginType.Proveedores:
                        filtroOrigen = " and Origen = " + "'" + "Proveedores" + "'";
                        break;
                    case CLS_Enums_Info.OriginType.Clientes:
                        filtroOrigen = " and Origen = " + "'" + "Clientes" + "'";
                        break;
                    default:
                        filtroOrigen = $" and Origen in('{(CLS_Enums_Info.OriginType.Proveedores).ToString()}','{(CLS_Enums_Info.OriginType.Clientes).ToString()}')";
                        break;
                }

                this.HeaderTableName = objMAESTRA.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    // #Articulo69 is the output table. Its columns are filled by position from the
                    // SELECT inside the cursor loop, so both lists must change together.
                    sprocedure.AppendLine("create table #Articulo69 " +
                        "(Division nvarchar(500),DivisionOrigen nvarchar(500),Empresa nvarchar(2000),RFC nvarchar(30),RazonSocial nvarchar(2000),OrigenLN nvarchar(50)," +
                        "EstatusInvestigacion nvarchar(150),Tipo nvarchar(50) , InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000)," +
                        "InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100)," +
                        "FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100)," +
                        " FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100),FechaCambio datetime,Usuario nvarchar(100))");
                    sprocedure.AppendLine("declare @ID int");
                    sprocedure.AppendLine("declare @RFC nvarchar(30)");
                    sprocedure.AppendLine("set @ID =0");
                    sprocedure.AppendLine("set @RFC =''");
                    // The cursor walks each distinct active RFC that passes the origin filter, and
                    // one row per RFC is inserted.
                    sprocedure.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    sprocedure.AppendLine("SELECT distinct rfc from " + HeaderTableName + " where num_doc>0 " + filtroOrigen);
                    sprocedure.AppendLine("OPEN #ListaNegra  ");
                    sprocedure.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    sprocedure.AppendLine("INTO @RFC");
                    sprocedure.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    sprocedure.AppendLine("BEGIN  ");
                    sprocedure.AppendLine("insert into #Articulo69 ");
                    // Empty or null values are shown as 'Sin Estatus' or 'N/A'. FechaCambio falls
                    // back to FHA_ALTA and Usuario to USUARIO when there is no last change.
                    sprocedure.AppendLine("select top 1 @Division,@DivisionOrigen,@Empresa,rfc,RazonSocial,Origen" +
                        ",CASE WHEN ISNULL(EstatusInvestigacion,'')='' THEN 'Sin Estatus' ELSE EstatusInvestigacion END" +
                        ",Tipo,CASE WHEN ISNULL(InfoSATPresunto,'')='' THEN 'N/A' ELSE InfoSATPresunto END" +
                        ",CASE WHEN ISNULL(InfoDOFPresunto,'')='' THEN 'N/A' ELSE InfoDOFPresunto END" +
                        ",CASE WHEN ISNULL(InfoDesvirtuaron,'')='' THEN 'N/A' ELSE InfoDesvirtuaron END" +
                        ",CASE WHEN ISNULL(InfoDefinitivo,'')='' THEN 'N/A' ELSE InfoDefinitivo END" +
                        ",CASE WHEN ISNULL(FechaSATPresunto,'')='' THEN 'N/A' ELSE FechaSATPresunto END" +
                        ",CASE WHEN ISNULL(FechaDOFPresunto,'')='' THEN 'N/A' ELSE FechaDOFPresunto END" +
                        ", CASE WHEN ISNULL(FechaSATDesvirtuaron,'')='' THEN 'N/A' ELSE FechaSATDesvirtuaron END" +
                        ",CASE WHEN ISNULL(FechaDOFDesvirtuaron,'N/A') ='' THEN 'N/A' ELSE FechaDOFDesvirtuaron END" +
                        ",CASE WHEN ISNULL(FechaSATDefinitivo,'')='' THEN 'N/A' ELSE FechaSATDefinitivo END" +
                        ",CASE WHEN ISNULL(FechaDOFDefinitivo,'')='' THEN 'N/A' ELSE FechaDOFDefinitivo END" +
                        ", CASE WHEN ISNULL(FechaListaSAT,'')='' THEN 'N/A' ELSE FechaListaSAT END" +
                        ",CASE WHEN ISNULL(FechaActualizacionLista,'')='' THEN 'N/A' ELSE FechaActualizacionLista END" +
                        ",case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end" +
                        ",case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end");
                    // Ordering by FHA_ALTA descending with TOP 1 picks the most recently added row
                    // of that RFC within the same origin filter.
                    sprocedure.AppendLine("from " + HeaderTableName + " where num_doc>0 and RFC=@RFC " + filtroOrigen +" order by FHA_ALTA desc");
                    sprocedure.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    sprocedure.AppendLine("END");
                    sprocedure.AppendLine("CLOSE #ListaNegra");
                    sprocedure.AppendLine("DEALLOCATE #ListaNegra ");
                    sprocedure.AppendLine("select *  from #Articulo69 order by RFC");
                    sprocedure.AppendLine("drop table #Articulo69");
                    using (SqlConnection connection = new SqlConnection(ConexionSucursales))
                    using (SqlDataAdapter adapter = new SqlDataAdapter(sprocedure.ToString(), connection))
                    {
                        // @Division, @DivisionOrigen and @Empresa are real command parameters, so
                        // the script uses them as values, never as SQL text. Nulls are sent as
                        // empty strings.
                        adapter.SelectCommand.Parameters.AddWithValue("@Division", Division ?? string.Empty);
                        adapter.SelectCommand.Parameters.AddWithValue("@DivisionOrigen", DivisionOrigen ?? string.Empty);
                        adapter.SelectCommand.Parameters.AddWithValue("@Empresa", Empresa ?? string.Empty);
                        adapter.Fill(dt);
                    }
                    return dt;
                }
                else {
                    // An unregistered book table gives an empty DataTable with no columns rather
                    // than null.
                    return dt;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// genera el script del concentrado por division para los tipos de articulo
        /// </summary>
        /// <returns></returns>
        public string GetConcentradoXDivisionA69B()
        {
            // Builds the per-division summary script. It reads @ORIGEN, @Detalles,
            // @VerTotalFacturas, @Modulo, @Division, @DivisionOrigen and @Empresa without
            // declaring them, so it needs a context such as a procedure body that supplies them.
            try
            {
                StringBuilder sprocedure = new StringBuilder();

                CLS_MAESTRA objMAESTRA = new CLS_MAESTRA
                {
                    ConnectionString = ConnectionString
                };

                this.HeaderTableName = objMAESTRA.GetHeaderTableName(BookName);

                sprocedure.AppendLine("DECLARE @gMaestra NVARCHAR(50)");
                sprocedure.AppendLine("DECLARE @gMaestraSAT NVARCHAR(50)");
                sprocedure.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                sprocedure.AppendLine("DECLARE @FILTRO_ORIGEN NVARCHAR(100)");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("/*");
                sprocedure.AppendLine("@VerTotalFacturas: No Visualizar TotalFacturas =0 Visualizar TotalFacturas =1");
                sprocedure.AppendLine("@Modulo: Guardata = 0, AuditaNET = 1, Ambos = 2");
                sprocedure.AppendLine("@ORIGEN: Todos = 0, Proveedores = 1, Clientes = 2");
                sprocedure.AppendLine("@Division: Division 1");
                sprocedure.AppendLine("@DivisionOrigen: Corp\\Division 1");
                sprocedure.AppendLine("@Empresa: LORVAVEX");
                sprocedure.AppendLine("*/");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("CREATE TABLE #Articulo69B (Division nvarchar(500),DivisionOrigen nvarchar(500),Empresa nvarchar(2000),RFC nvarchar(30),RazonSocial nvarchar(2000),OrigenLN nvarchar(50)"
                                    +",EstatusInvestigacion nvarchar(150),Tipo nvarchar(50) , InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000)"
                                    + ",InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100)"
                                    +",FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100)"
                                    + ", FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100),FechaCambio datetime,Usuario nvarchar(100),UsuarioCambioEstatusInvestigacion nvarchar(50)"
                                    +",TotalFacturasVigentesGuardata FLOAT,TotalFacturasCanceladosGuardata FLOAT,TotalFacturasVigentesAuditaNET FLOAT,TotalFacturasCanceladosAuditaNET FLOAT)");
                sprocedure.AppendLine("CREATE TABLE #TempCantVigentesG (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                sprocedure.AppendLine("CREATE TABLE #TempCantCanceladosG (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                sprocedure.AppendLine("CREATE TABLE #TempCantVigentesA (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                sprocedure.AppendLine("CREATE TABLE #TempCantCanceladosA (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                sprocedure.AppendLine("CREATE TABLE #RFCS (RFC NVARCHAR(50))");
                sprocedure.AppendLine("");
                // Looks up the two invoice tables for the active "gMaestra" and "gMaestraSAT"
                // blocks. An empty result skips the totals for that source instead of failing.
                sprocedure.AppendLine("SET @gMaestra = (SELECT TAB_ENC from dbMAESTRA where CVE_BLOQ =( SELECT top 1 CVE_BLOQ from dbCONF_BLOQ WHERE DES_BLOQ='gMaestra' and estatus='A' ));");
                sprocedure.AppendLine("SET @gMaestraSAT = (SELECT TAB_ENC from dbMAESTRA where CVE_BLOQ =( SELECT top 1 CVE_BLOQ from dbCONF_BLOQ WHERE DES_BLOQ='gMaestraSAT' and estatus='A' ));");
                sprocedure.AppendLine("");
                // Turns @ORIGEN into a quoted list for dynamic IN clauses: 0 gives
                // 'Proveedores','Clientes', 1 gives 'Proveedores' and 2 gives 'Clientes'.
                sprocedure.AppendLine("IF(@ORIGEN =0) BEGIN");
                sprocedure.AppendLine("	SET @FILTRO_ORIGEN ='''Proveedores'',''Clientes'''");
                sprocedure.AppendLine("END ELSE BEGIN");
                sprocedure.AppendLine("	IF(@ORIGEN =1) BEGIN ");
                sprocedure.AppendLine("		SET @FILTRO_ORIGEN ='''Proveedores'''");
                sprocedure.AppendLine("	END ELSE BEGIN");
                sprocedure.AppendLine("		IF(@ORIGEN =2)BEGIN");
                sprocedure.AppendLine("			SET @FILTRO_ORIGEN ='''Clientes'''");
                sprocedure.AppendLine("		END");
                sprocedure.AppendLine("	END");
                sprocedure.AppendLine("END");
                sprocedure.AppendLine("");
                // #RFCS is filled through sp_executesql because the origin list is only available
                // as text at run time.
                sprocedure.AppendLine("SET @SQL= 'INSERT INTO #RFCS SELECT distinct rfc FROM " + HeaderTableName + " WHERE num_doc>0 and Origen in ('+@FILTRO_ORIGEN+')'	");
                sprocedure.AppendLine("EXECUTE SP_EXECUTESQL @SQL");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("DECLARE @ID INT");
                sprocedure.AppendLine("DECLARE @RFC NVARCHAR(30)");
                sprocedure.AppendLine("SET @ID =0");
                sprocedure.AppendLine("SET @RFC =''");
                sprocedure.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                sprocedure.AppendLine("SELECT distinct rfc FROM #RFCS");
                sprocedure.AppendLine("OPEN #ListaNegra ");
                sprocedure.AppendLine("FETCH NEXT FROM #ListaNegra  ");
                sprocedure.AppendLine("INTO @RFC");
                sprocedure.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                sprocedure.AppendLine("BEGIN  ");
                // Invoice totals are gathered only when @Detalles is 0 and @VerTotalFacturas is 1.
                // @Modulo 2 reads both sources, 0 only gMaestra (the G tables) and any other value
                // only gMaestraSAT (the A tables).
                sprocedure.AppendLine("	IF(@Detalles=0) BEGIN");
                sprocedure.AppendLine("	  IF (@VerTotalFacturas=1) BEGIN");
                sprocedure.AppendLine("		  IF(@Modulo =2) BEGIN");
                sprocedure.AppendLine("			  IF (ISNULL(@gMaestraSAT,'')<>'')BEGIN");
                sprocedure.AppendLine("				  SET @SQL= 'INSERT INTO #TempCantVigentesA");
                // Each amount is signed by document type: INGRESO counts positive, EGRESO and
                // TRASLADO negative, other types 0. A null exchange rate counts as 1. Example:
                // total 100 at rate 20 adds 2000 for INGRESO and -2000 for EGRESO. The counterpart
                // RFC is the receiver for client documents and the issuer otherwise.
                sprocedure.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                // The current RFC is pasted into the dynamic text between doubled quotes, and the
                // grouping yields one partial sum per receiver, issuer and origin.
                sprocedure.AppendLine("				  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= '''+@RFC+''' OR RFCReceptorSAT='''+@RFC+''') and CanceladoSAT =0 AND OrigenSAT in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'");
                sprocedure.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("				  SET @SQL= 'INSERT INTO #TempCantCanceladosA");
                sprocedure.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                sprocedure.AppendLine("				  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= '''+@RFC+''' OR RFCReceptorSAT='''+@RFC+''') and CanceladoSAT =1 AND OrigenSAT in ('+@FILTRO_ORIGEN+')  GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'");
                sprocedure.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL");
                sprocedure.AppendLine("			  END");
                sprocedure.AppendLine("");
                // Same calculation on the gMaestra table, whose column names have no SAT suffix.
                // Vigentes sums documents with Cancelado 0, Cancelados those with Cancelado 1.
                sprocedure.AppendLine("			  IF (ISNULL(@gMaestra,'')<>'')BEGIN");
                sprocedure.AppendLine("				  SET @SQL= 'INSERT INTO #TempCantVigentesG");
                sprocedure.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                sprocedure.AppendLine("				  FROM '+@gMaestra+' WHERE (RFCEmisor= '''+@RFC+''' OR RFCReceptor='''+@RFC+''') and Cancelado =0  AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen'");
                sprocedure.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("				  SET @SQL='INSERT INTO #TempCantCanceladosG");
                sprocedure.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                sprocedure.AppendLine("				  FROM '+@gMaestra+' WHERE (RFCEmisor= '''+@RFC+''' OR RFCReceptor='''+@RFC+''') and Cancelado =1 AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen  '");
                sprocedure.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL");
                sprocedure.AppendLine("			  END");
                sprocedure.AppendLine("		  END ELSE BEGIN");
                sprocedure.AppendLine("			  IF (@Modulo =0 ) BEGIN");
                sprocedure.AppendLine("					IF (ISNULL(@gMaestra,'')<>'')BEGIN");
                sprocedure.AppendLine("						SET @SQL= 'INSERT INTO #TempCantVigentesG");
                sprocedure.AppendLine("						SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                sprocedure.AppendLine("						FROM '+@gMaestra+' WHERE (RFCEmisor= '''+@RFC+''' OR RFCReceptor='''+@RFC+''') and Cancelado =0 AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen'");
                sprocedure.AppendLine("						EXECUTE SP_EXECUTESQL @SQL");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("						SET @SQL='INSERT INTO #TempCantCanceladosG");
                sprocedure.AppendLine("						SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                sprocedure.AppendLine("						FROM '+@gMaestra+' WHERE (RFCEmisor= '''+@RFC+''' OR RFCReceptor='''+@RFC+''') and Cancelado =1 AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen '");
                sprocedure.AppendLine("						EXECUTE SP_EXECUTESQL @SQL	");
                sprocedure.AppendLine("				    END");
                sprocedure.AppendLine("			  END ELSE BEGIN");
                sprocedure.AppendLine("				  IF (ISNULL(@gMaestraSAT,'')<>'')BEGIN");
                sprocedure.AppendLine("					  SET @SQL= 'INSERT INTO #TempCantVigentesA");
                sprocedure.AppendLine("					  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                sprocedure.AppendLine("					  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= '''+@RFC+''' OR RFCReceptorSAT='''+@RFC+''') and CanceladoSAT =0 AND OrigenSAT in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'");
                sprocedure.AppendLine("					  EXECUTE SP_EXECUTESQL @SQL");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("					  SET @SQL= 'INSERT INTO #TempCantCanceladosA");
                sprocedure.AppendLine("					  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                sprocedure.AppendLine("					  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= '''+@RFC+''' OR RFCReceptorSAT='''+@RFC+''') and CanceladoSAT =1 AND OrigenSAT in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'		   ");
                sprocedure.AppendLine("					  EXECUTE SP_EXECUTESQL @SQL");
                sprocedure.AppendLine("				  END");
                sprocedure.AppendLine("			  END");
                sprocedure.AppendLine("		  END");
                sprocedure.AppendLine("	  END");
                sprocedure.AppendLine("	END");
                sprocedure.AppendLine("");
                // The descriptive row for the RFC is its latest active book row, with no origin
                // condition, so an RFC listed as supplier can show a row stored as client. The
                // four total columns start at 0 and are filled after the loop.
                sprocedure.AppendLine("	INSERT INTO #Articulo69B");
                sprocedure.AppendLine("	SELECT TOP 1 @Division,@DivisionOrigen,@Empresa,rfc,RazonSocial,Origen" +
                    ",CASE WHEN ISNULL(EstatusInvestigacion,'')='' THEN 'Sin Estatus' ELSE EstatusInvestigacion END" +
                    ",Tipo,CASE WHEN ISNULL(InfoSATPresunto,'')='' THEN 'N/A' ELSE InfoSATPresunto END" +
                    ",CASE WHEN ISNULL(InfoDOFPresunto,'')='' THEN 'N/A' ELSE InfoDOFPresunto END" +
                    ",CASE WHEN ISNULL(InfoDesvirtuaron,'')='' THEN 'N/A' ELSE InfoDesvirtuaron END" +
                    ",CASE WHEN ISNULL(InfoDefinitivo,'')='' THEN 'N/A' ELSE InfoDefinitivo END" +
                    ",CASE WHEN ISNULL(FechaSATPresunto,'')='' THEN 'N/A' ELSE FechaSATPresunto END" +
                    ",CASE WHEN ISNULL(FechaDOFPresunto,'')='' THEN 'N/A' ELSE FechaDOFPresunto END" +
                    ", CASE WHEN ISNULL(FechaSATDesvirtuaron,'')='' THEN 'N/A' ELSE FechaSATDesvirtuaron END" +
                    ",CASE WHEN ISNULL(FechaDOFDesvirtuaron,'N/A') ='' THEN 'N/A' ELSE FechaDOFDesvirtuaron END" +
                    ",CASE WHEN ISNULL(FechaSATDefinitivo,'')='' THEN 'N/A' ELSE FechaSATDefinitivo END" +
                    ",CASE WHEN ISNULL(FechaDOFDefinitivo,'')='' THEN 'N/A' ELSE FechaDOFDefinitivo END" +
                    ", CASE WHEN ISNULL(FechaListaSAT,'')='' THEN 'N/A' ELSE FechaListaSAT END" +
                    ",CASE WHEN ISNULL(FechaActualizacionLista,'')='' THEN 'N/A' ELSE FechaActualizacionLista END" +
                    ",case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end" +
                    ",case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end,UsuarioCambioEstatus,0,0,0,0");

                sprocedure.AppendLine("	FROM " + HeaderTableName + " WHERE num_doc>0 and RFC=@RFC ORDER BY FHA_ALTA DESC");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                sprocedure.AppendLine("END");
                sprocedure.AppendLine("CLOSE #ListaNegra");
                sprocedure.AppendLine("DEALLOCATE #ListaNegra ");
                sprocedure.AppendLine("");
                // The partial sums are added up per RFC and copied onto the summary rows. The
                // columns returned depend on the branch: all four totals for module 2, only
                // Guardata totals for 0, only AuditaNET totals otherwise, and none when totals or
                // details are off.
                sprocedure.AppendLine("IF(@Detalles=0) BEGIN");
                sprocedure.AppendLine("  IF (@VerTotalFacturas =1) BEGIN");
                sprocedure.AppendLine("	  IF(@Modulo =2)BEGIN");
                sprocedure.AppendLine("		  UPDATE A69 SET A69.TotalFacturasVigentesGuardata = G.TotalFacturas  FROM #Articulo69B A69");
                sprocedure.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("		  UPDATE A69 SET A69.TotalFacturasCanceladosGuardata = G.TotalFacturas  FROM #Articulo69B A69");
                sprocedure.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("		  UPDATE A69 SET A69.TotalFacturasVigentesAuditaNET = A.TotalFacturas  FROM #Articulo69B A69");
                sprocedure.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("		  UPDATE A69 SET A69.TotalFacturasCanceladosAuditaNET = A.TotalFacturas  FROM #Articulo69B A69");
                sprocedure.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT	");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("		  SELECT *  FROM #Articulo69B");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("	  END ELSE BEGIN");
                sprocedure.AppendLine("		  IF (@Modulo =0) BEGIN");
                sprocedure.AppendLine("			  UPDATE A69 SET A69.TotalFacturasVigentesGuardata = G.TotalFacturas  FROM #Articulo69B A69");
                sprocedure.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("			  UPDATE A69 SET A69.TotalFacturasCanceladosGuardata = G.TotalFacturas  FROM #Articulo69B A69");
                sprocedure.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("			  SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo, InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo,FechaSATpresunto,FechaDOFpresunto,FechaSATdesvirtuaron,FechaDOFdesvirtuaron,FechaSATdefinitivo,FechaDOFdefinitivo, FechaListaSAT, FechaActualizacionLista,FechaCambio,Usuario,UsuarioCambioEstatusInvestigacion,TotalFacturasVigentesGuardata,TotalFacturasCanceladosGuardata FROM #Articulo69B");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("		  END ELSE BEGIN");
                sprocedure.AppendLine("			  UPDATE A69 SET A69.TotalFacturasVigentesAuditaNET = A.TotalFacturas  FROM #Articulo69B A69");
                sprocedure.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                sprocedure.AppendLine("");
                sprocedure.AppendLine("			  UPDATE A69 SET A69.TotalFacturasCanceladosAuditaNET = A.TotalFacturas  FROM #Articulo69B A69");
                sprocedure.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT	");
                sprocedure.AppendLine("			  SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo, InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo,FechaSATpresunto,FechaDOFpresunto,FechaSATdesvirtuaron,FechaDOFdesvirtuaron,FechaSATdefinitivo,FechaDOFdefinitivo, FechaListaSAT, FechaActualizacionLista,FechaCambio,Usuario,UsuarioCambioEstatusInvestigacion,TotalFacturasVigentesAuditaNET,TotalFacturasCanceladosAuditaNET FROM #Articulo69B");
                sprocedure.AppendLine("		  END");
                sprocedure.AppendLine("	   END");
                sprocedure.AppendLine("  END ELSE BEGIN");
                sprocedure.AppendLine("	  SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo, InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo,FechaSATpresunto,FechaDOFpresunto,FechaSATdesvirtuaron,FechaDOFdesvirtuaron,FechaSATdefinitivo,FechaDOFdefinitivo, FechaListaSAT, FechaActualizacionLista,FechaCambio,Usuario,UsuarioCambioEstatusInvestigacion FROM #Articulo69B");
                sprocedure.AppendLine("  END");
                sprocedure.AppendLine("END ELSE BEGIN");
                sprocedure.AppendLine("   SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo, InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo,FechaSATpresunto,FechaDOFpresunto,FechaSATdesvirtuaron,FechaDOFdesvirtuaron,FechaSATdefinitivo,FechaDOFdefinitivo, FechaListaSAT, FechaActualizacionLista,FechaCambio,Usuario,UsuarioCambioEstatusInvestigacion FROM #Articulo69B");
                sprocedure.AppendLine("END");
                sprocedure.AppendLine("DROP TABLE #Articulo69B");
                sprocedure.AppendLine("DROP TABLE #TempCantVigentesG");
                sprocedure.AppendLine("DROP TABLE #TempCantCanceladosG");
                sprocedure.AppendLine("DROP TABLE #TempCantVigentesA");
                sprocedure.AppendLine("DROP TABLE #TempCantCanceladosA");
                sprocedure.AppendLine("DROP TABLE #RFCS");

                return sprocedure.ToString();

            }
            catch (Exception ex)
            {
                throw new Exception("GetConcentradoXDivisionA69: " + ex.Message);
            }
        }

        /// <summary>
        /// obtiene la lista de rfcs por division pero considerando el tipo de articulo 
        /// </summary>
        /// <param name="TotalFacturas"></param>
        /// <param name="Modulo"></param>
        /// <param name="OriginType"></param>
        /// <param name="Division"></param>
        /// <param name="DivisionOrigen"></param>
        /// <param name="Empresa"></param>
        /// <param name="Detalles"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public DataTable LoadConcentradoXDivisionA69B(CLS_Enums_Info.TotalInvoices TotalFacturas, CLS_Enums_Info.InvoicesModule Modulo, CLS_Enums_Info.OriginType OriginType, string Division, string DivisionOrigen, string Empresa, CLS_Enums_Info.ConcentratedReport Detalles, string Connection)
        {
            try
            {
                Funciones objFunciones = new Funciones();
                // Returns null when the summary procedure is not installed on the given
                // connection, so callers must check for null before using the result.
                if (objFunciones.VerifyIfStoredExists("usp_rpt_GetConcentradoArticulo69B", Connection))
                {
                    Hashtable htParameters = new Hashtable();
                    // The flag, origin and detail enums are sent as integers; @MODULO is passed as
                    // the enum value itself.
                    htParameters.Add("@VerTotalFacturas", Convert.ToInt32(TotalFacturas));
                    htParameters.Add("@MODULO", Modulo);
                    htParameters.Add("@ORIGEN", Convert.ToInt32(OriginType));
                    htParameters.Add("@DIVISION", Division);
                    htParameters.Add("@DIVISIONORIGEN", DivisionOrigen);
                    htParameters.Add("@EMPRESA", Empresa);
                    htParameters.Add("@Detalles", Convert.ToInt32(Detalles));

                   return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoArticulo69B", htParameters, Connection, 999);
                }

                return null;
            }
            catch (Exception ex)
            {

                throw new Exception(string.Format("InsertBookA69: {0}", ex.Message));
            }
        }

        /// <summary>
        /// obtiene los encabezados para reporte del concentrado de division por tipo de articulo
        /// </summary>
        /// <param name="RFC"></param>
        /// <param name="CurrentArticle"></param>
        /// <param name="Origin"></param>
        /// <param name="Division"></param>
        /// <param name="DivisionOrigen"></param>
        /// <param name="Empresa"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public DataTable GetReportConcentratedHeader69B(string RFC, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.OriginType Origin, string Division, string DivisionOrigen, string Empresa, string Connection)
        {
            try
            {
                // Sends the company RFC, article type, origin and division values to the fixed
                // header-report procedure.
                Hashtable htParameters = new Hashtable();
                htParameters.Add("@RFCEMPRESA", RFC);
                htParameters.Add("@EMPRESA", Empresa);
                htParameters.Add("@CURRENTARTICLE", Convert.ToInt32(CurrentArticle));
                htParameters.Add("@ORIGINTYPE", Convert.ToInt32(Origin));
                htParameters.Add("@DIVISION", Division);
                htParameters.Add("@DIVISIONORIGEN", DivisionOrigen);

                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoArticulo69by69BHeader", htParameters, Connection, 9999);
            }
            catch (Exception ex)
            {

                throw new Exception(string.Format("GetReportConcentratedHeader69B: {0}", ex.Message));
            }
        }

        /// <summary>
        /// obtiene los detalles para reporte del concentrado de division por tipo de articulo
        /// </summary>
        /// <param name="RFC"></param>
        /// <param name="CurrentArticle"></param>
        /// <param name="Origin"></param>
        /// <param name="Module"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public DataTable GetReportConcentratedDetails69B(string RFC, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.OriginType Origin, CLS_Enums_Info.InvoicesModule Module, string Connection)
        {
            try
            {
                // Sends the RFC, article type, origin and module, all enums as integers, to the
                // fixed details-report procedure.
                Hashtable htParameters = new Hashtable();
                htParameters.Add("@RFC", RFC);
                htParameters.Add("@CURRENTARTICLE", Convert.ToInt32(CurrentArticle));
                htParameters.Add("@ORIGINTYPE", Convert.ToInt32(Origin));
                htParameters.Add("@MODULO", Convert.ToInt32(Module));

                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoArticulo69by69BDetails", htParameters, Connection, 9999);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetReportConcentratedDetails69B: {0}", ex.Message));
            }

        }

        /// <summary>
        /// actualiza el estatus de investigacion para el tipo de articulo
        /// </summary>
        /// <param name="ListaRfcs"></param>
        /// <param name="Estatus"></param>
        /// <returns></returns>
        public int CambiarEstatusInvestigacionSATGeneral(string ListaRfcs, string Estatus)
        {
            try
            {

                CLS_EstatusInvestigacionInfo objEstatusInvestigacionInfo = new CLS_EstatusInvestigacionInfo();
                CLS_MAESTRA objMAESTRA = new CLS_MAESTRA
                {
                    ConnectionString = ConnectionString
                };
                // Same flow as CambiarEstatusInvestigacion, except that it updates the general
                // status columns and matches rows by RFC, so every book row of a listed RFC
                // changes, including retired rows with negative NUM_DOC.
                string tableName = objMAESTRA.GetHeaderTableName(BookName);
                List<CLS_EstatusInvestigacionInfo> objlist = new List<CLS_EstatusInvestigacionInfo>();

                if (!string.IsNullOrEmpty(tableName))
                {
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    using (SqlCommand command = connection.CreateCommand())
                    {
                        // RFC values go in as strings, one parameter each (@Rfc0, @Rfc1, ...).
                        // Example: "AAA, 'BBB'" gives @Rfc0='AAA' and @Rfc1='BBB'.
                        string rfcList = AddInListParameters(command, "@Rfc", SplitList(ListaRfcs).Select(v => (object)v));
                        string query = "UPDATE " + tableName + " SET EstatusInvestigacionGeneral = @Estatus, UsuarioCambioEstatusGeneral=@Usuario WHERE RFC in (" + rfcList + ")";
                        command.CommandText = query;
                        command.Parameters.AddWithValue("@Estatus", Estatus ?? string.Empty);
                        command.Parameters.AddWithValue("@Usuario", gUsuario.Login ?? string.Empty);
                        connection.Open();
                        return Convert.ToInt32(command.ExecuteScalar());
                    }
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        private static IEnumerable<string> SplitList(string list)
        {
            // Splits on commas, trims spaces, then single quotes, then spaces again, and drops
            // empty entries. Example: " 'A' ,, B " gives ["A","B"]; null or "" gives an empty
            // list.
            return (list ?? string.Empty).Split(',').Select(v => v.Trim().Trim('\'').Trim()).Where(v => v.Length > 0).ToList();
        }

        private static string AddInListParameters(SqlCommand command, string prefix, IEnumerable<object> values)
        {
            List<string> names = new List<string>();
            foreach (object value in values)
            {
                // Parameter names are the prefix plus a zero-based counter, so each value gets a
                // unique name. The returned comma-joined names are ready to place inside an IN
                // (...) clause.
                string name = prefix + names.Count.ToString(CultureInfo.InvariantCulture);
                command.Parameters.AddWithValue(name, value);
                names.Add(name);
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// Normaliza el string query para crear la tabla example: #RESULT_I_SAT69B general
        /// </summary>
        /// <returns></returns>
        public string CreateTableTMPArt69B()
        {
            // Returns the DDL for the session table that the individual script fills. It must run
            // on the same connection before that script, and its columns must match #RESULT there
            // in order and count.
            StringBuilder stbuilder = new StringBuilder();
            try
            {
                stbuilder.AppendLine("CREATE TABLE #RESULT_I_SAT69B (ID INT,RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),INFOSATPRESUNTO NVARCHAR(500),FECHASATPRESUNTO NVARCHAR(100),INFODOFPRESUNTO NVARCHAR(500),FECHADOFPRESUNTO NVARCHAR(100),INFODESVIRTUARON NVARCHAR(500),FECHASATDESVIRTUARON NVARCHAR(100),FECHADOFDESVIRTUARON NVARCHAR(100),INFODEFINITIVO NVARCHAR(500),");
                stbuilder.AppendLine("FECHASATDEFINITIVO NVARCHAR(100),FECHADOFDEFINITIVO NVARCHAR(100),INFOSENTENCIAFAVORABLE NVARCHAR(500),INFOSENTENCIAFAVORABLE2 NVARCHAR(500),FECHASATSENTENCIAFAVORABLE NVARCHAR(100),FECHADOFSENTENCIAFAVORABLE NVARCHAR(100),ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50), FECHASATPRESUNTOCORREGIDA DATETIME,ADJUNTOS BIT)");

                return stbuilder.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
           
        }

        /// <summary>
        /// ejecuta un procedimiento almacenado y no retorna nada
        /// </summary>
        /// <param name="procedureName"></param>
        /// <param name="Connection"></param>
        public void ExecuteProcedureTMP(string procedureName, SqlConnection Connection)
        {
            try
            {
                // Runs the given SQL text through SqlHelper.ExecuteScalar on the caller's
                // connection and discards the result. Running it on the caller's connection lets
                // temp tables it creates stay visible to later calls on that connection.
                SqlHelper.ExecuteScalar(procedureName, Connection, null);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ExecuteProcedureTMP: {0}", ex.Message));
            }
        }

        /// <summary>
        /// construye el string query de los registros dados de alta dentro del rango de dias
        /// </summary>
        /// <returns></returns>
        public string ScriptsNewRFCsA69B()
        {
            try
            {
                CLS_MAESTRA objMAESTRA = new CLS_MAESTRA
                {
                    ConnectionString = ConnectionString
                };
                // Builds a query of active book rows added within the last @RANGO days. @RANGO is
                // not declared in the text, so it must be supplied where the text runs.
                this.HeaderTableName = objMAESTRA.GetHeaderTableName(BookName);

                StringBuilder stbquery = new StringBuilder();

                stbquery.AppendLine("DECLARE @FECHAACTUAL AS DATETIME");
                stbquery.AppendLine("DECLARE @FECHAINICIAL DATETIME");
                stbquery.AppendLine("SET @FECHAACTUAL= GETDATE()");
                // @RANGO counts days back from now. Example: run on day D with @RANGO 7 gives a
                // start on day D-7.
                stbquery.AppendLine("SET @FECHAINICIAL =DATEADD(DAY,-(@RANGO),@FECHAACTUAL)");
                stbquery.AppendLine("");
                stbquery.AppendLine("SELECT");
                stbquery.AppendLine("NUM_DOC AS ID,RFC,RAZONSOCIAL,ORIGEN, TIPO,INFOSATPRESUNTO,FECHASATPRESUNTO ,INFODOFPRESUNTO,FECHADOFPRESUNTO,INFODESVIRTUARON,FECHASATDESVIRTUARON,FECHADOFDESVIRTUARON,INFODEFINITIVO,");
                stbquery.AppendLine("FECHASATDEFINITIVO,FECHADOFDEFINITIVO,INFOSENTENCIAFAVORABLE,INFOSENTENCIAFAVORABLE2,FECHASATSENTENCIAFAVORABLE,FECHADOFSENTENCIAFAVORABLE,ESTATUSINVESTIGACION,");
                stbquery.AppendLine("USUARIOCAMBIOESTATUS,ESTATUSINVESTIGACIONGENERAL,USUARIOCAMBIOESTATUSGENERAL");
                // DATEADD(DD, DATEDIFF(DD, 0, x), 0) strips the time of day, so both ends are
                // whole days and the range is inclusive. With @RANGO 7 that covers eight calendar
                // days, from D-7 through D.
                stbquery.AppendLine("FROM " + this.HeaderTableName + " WHERE NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                stbquery.AppendLine("");
                return stbquery.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.ScriptsNewRFCsA69B: " + ex.Message);
            }

        }
        /// <summary>
        /// ejecuta el store procedure
        /// </summary>
        /// <param name="ReportName"></param>
        /// <param name="Rango"></param>
        /// <returns></returns>
        public DataTable ExecReportNewRFCs(string ReportName, int Rango)
        {
            try
            {
                Funciones objFunciones = new Funciones();
                // The procedure name is "usp_rpt_" plus ReportName. When that procedure does not
                // exist, the method returns null instead of a table.
                if (objFunciones.VerifyIfStoredExists("usp_rpt_" + ReportName, ConnectionString))
                {
                    Hashtable htParameters = new Hashtable();
                    htParameters.Add("@RANGO", Rango);

                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_" + ReportName, htParameters, ConnectionString, 999);
                }

                return null;
            }
            catch (Exception ex)
            {

                throw new Exception(string.Format("CLS_Articulo69BDAL.ExecReportNewRFCs: {0}", ex.Message));
            }
        }
    }
}
