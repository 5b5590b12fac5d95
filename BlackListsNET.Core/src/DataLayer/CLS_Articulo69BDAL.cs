/*
 * Keeps the article 69-B black-list book of a database in step with a downloaded list, and reads
 * it back for grids and reports. Each method first looks up the physical table names through
 * CLS_MAESTRA.GetHeaderTableName. It then either runs SQL directly (column changes, status
 * updates, Tipo clean-up, function installs) or returns T-SQL text for a caller to run or install.
 * The generated texts are tied together by session temporary tables they read but do not create,
 * chiefly #RFCS, #LN69B_TMP and #RESULT_I_SAT69B, so they must run on a connection that already
 * holds those tables. The insert procedure text from ProcedureInsertBookA69B has to be installed
 * by VerifyDefaultProceduresA69B before InsertBookA69B can call it by name. Book rows are retired
 * by negating NUM_DOC rather than deleted, and every read here keeps only NUM_DOC > 0.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer
{
    /// <summary>
    /// Interacción: Capa de datos de articulo 69-B.
    /// </summary>
    public class CLS_Articulo69BDAL
    {
        #region Definición de variables

        /// <summary>
        /// Representa el nombre del libro Lista Negra 69B.
        /// </summary>
        public const string BookName = "RFCArticulo69B";

        /// <summary>
        /// Definición y propiedades de la conexión a datos.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Holds the physical table name of the book as last resolved by any method of this
        /// instance. Most methods reassign it before use, so its value only reflects the most
        /// recent lookup. The two status-change methods declare a local of the same name instead
        /// and leave this field untouched.
        /// </summary>
        private string HeaderTableName = string.Empty;
        /// <summary>
        /// Nombre de la tabla Local del Servicio Web de Lista Negra 69B
        /// </summary>
        public const string XMLName = "BlackList_A69B_Local.xml";
        /// <summary>
        /// Name of the session temporary table that CreateTableTMPArt69B creates and that the
        /// individual-list script fills. It matches the literal used in both of those scripts.
        /// </summary>
        public const string TableTMPART69B = "#RESULT_I_SAT69B";

        #endregion

        #region Constructor

        /// <summary>
        /// Inicializa un nuevo objeto de capa de datos de articulo 69-B.
        /// </summary>
        public CLS_Articulo69BDAL()
        {
            // Takes the system connection string only when it is set. Otherwise ConnectionString
            // stays null until the caller assigns it.
            if (!String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        #endregion

        #region Funciones Privadas

        /// <summary>
        /// Esta función modifica la estructura del libro RFCArticulo69B.
        /// </summary>
        public int AlaterBook69B()
        {
            DataTable RFCGeneralLN = new DataTable();
            try
            {
                // The helper gets the same connection string as the ALTER batch, so the book name
                // is resolved in the database that is about to be altered.
                CLS_MAESTRA objMaestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                StringBuilder sbQuery = new StringBuilder();
                // The resolved name is also stored in the shared field. An empty result means the
                // book is not registered in this database.
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);

                // With no header table for the book nothing runs and the method returns 0.
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    sbQuery.AppendLine("IF OBJECT_ID('" + HeaderTableName + "') IS NOT NULL");
                    sbQuery.AppendLine("BEGIN");
                    // Widens the date columns to NVARCHAR(500) so the text dates from the list
                    // fit. The IF guard skips the whole block when the table is missing.
                    sbQuery.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaSATPresunto NVARCHAR(500)");
                    sbQuery.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaDOFPresunto NVARCHAR(500)");
                    sbQuery.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaSATDesvirtuaron NVARCHAR(500)");
                    sbQuery.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaDOFDesvirtuaron NVARCHAR(500)");
                    sbQuery.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaSATDefinitivo NVARCHAR(500)");
                    sbQuery.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaDOFDefinitivo NVARCHAR(500)");
                    sbQuery.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaListaSAT NVARCHAR(500)");
                    sbQuery.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaActualizacionLista NVARCHAR(500)");
                    sbQuery.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaSATsentenciafavorable NVARCHAR(500)");
                    sbQuery.AppendLine("	ALTER TABLE " + HeaderTableName + " ALTER COLUMN FechaDOFsentenciafavorable NVARCHAR(500)");
                    sbQuery.AppendLine("END");
                    // Passes back unchanged whatever SqlHelper.ExecuteNonQuery reports for the
                    // batch. A 0 from this method therefore does not by itself show whether the
                    // ALTER block ran.
                    return PROCNASA.DataAccess.SqlHelper.ExecuteNonQuery(sbQuery.ToString(), ConnectionString);
                }
                // Reached only when the book has no header table, so no SQL is sent.
                return 0;
            }
            catch (Exception ex)
            {
                // The new exception carries only the prefixed message. The original exception is
                // not attached as InnerException, so callers see the text and the new stack trace.
                throw new Exception("CLS_Articulo69BDAL.AlaterBook69B: " + ex.Message);
            }
        }

        /// <summary>
        /// FromCHK chooses the script source: the embedded resource when true, otherwise the script
        /// generated from the XML definition.
        /// </summary>
        public void VerifyDefaultProceduresA69B(bool FromCHK)
        {
            try
            {
                // Used only for the existence check that chooses between CREATE and ALTER.
                BusinessLayer.Funciones.Funciones objFunciones = new BusinessLayer.Funciones.Funciones();
                CLS_MAESTRA objMaestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                // Resolves the book table on the same database that will receive the procedure.
                // The result also overwrites the shared field.
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                // These three names replace the @CLIENT, @PROVEEDOR and @Local_A tokens of the
                // script text below. Each is looked up by book name in the same way as the header
                // table.
                var clientTableName = objMaestra.GetHeaderTableName("eClient");
                var supplierTableName = objMaestra.GetHeaderTableName("eSupplier");
                var local69TableName = objMaestra.GetHeaderTableName("LN69B");

                string queryfn = string.Empty;
                if (FromCHK)
                {
                    // The embedded text goes through the same token replacements as the generated
                    // one. It therefore has to use the same @RFCARTICULO69, @CLIENT, @PROVEEDOR,
                    // @Local_A and @WS_A tokens, spelled exactly alike.
                    queryfn = Properties.Resources.SP_BL_InsertBookA69B.ToString();
                }
                else
                {
                    // Generating the script reads the XML field definition from disk. If that read
                    // fails, the message arrives with this method's prefix wrapped around the
                    // generator's prefix.
                    queryfn = this.ProcedureInsertBookA69B();
                }

                // Replaces the placeholders in the procedure text with the real table names of
                // this database. @WS_A becomes #LN69B_TMP. That temporary table must exist in the
                // caller's session whenever the procedure runs.
                queryfn = queryfn.Replace("@RFCARTICULO69", HeaderTableName);
                // String.Replace is ordinal and case-sensitive, so only tokens spelled exactly
                // like this change. @USUARIO and @ORIGEN are not tokens and remain the procedure's
                // real parameters.
                queryfn = queryfn.Replace("@CLIENT", clientTableName);
                queryfn = queryfn.Replace("@PROVEEDOR", supplierTableName);
                queryfn = queryfn.Replace("@Local_A", local69TableName);
                queryfn = queryfn.Replace("@WS_A", "#LN69B_TMP");

                // The existence check uses the same connection string as the install, so the
                // CREATE or ALTER choice matches the database being changed.
                if (objFunciones.VerifyIfStoredExists("SP_BL_InsertBookA69B", ConnectionString))
                {
                    // The script text always starts with CREATE. It is switched to ALTER when the
                    // procedure already exists, so running this twice redefines the procedure
                    // instead of failing.
                    queryfn = queryfn.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                }
                // The whole text goes as one batch. SQL Server requires CREATE or ALTER PROCEDURE
                // to be the first statement of its batch, so nothing may precede it in either
                // script source.
                SqlHelper.ExecuteNonQuery(queryfn, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.VerifyDefaultProceduresA69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Esta función retorna el script de creación del procedimiento de insertar los datos en la lista Negra local.
        /// </summary>
        /// <returns> Type - String</returns>
        public string ProcedureInsertBookA69B()
        {
            try
            {
                // The general configuration supplies the download folder where the XML field
                // definition lives.
                CLS_ConfiguracionLNBAL Config = new CLS_ConfiguracionLNBAL();
                CLS_ConfiguracionLNInfo ConfigInfo = new CLS_ConfiguracionLNInfo();
                ConfigInfo = Config.GetGeneralConfigInfo();

                // ReadXml builds tables from the element names in the file. The loop below needs a
                // table named Field with columns FieldName, FieldType, FieldSize, FieldWS and
                // Exclude. A missing table makes Tables["Field"] null and the loop throws.
                DataSet objDataSet = new DataSet();
                // The field definition is read from the configured download folder. ReadXml throws
                // if the file is missing, and that error is rethrown with this method's prefix.
                objDataSet.ReadXml(ConfigInfo.DirDescargaXML + @"\" + XMLName);
                // Each of these strings gathers one comma-separated list across all Field rows.
                // tmpFieldNames holds column definitions for #RESULT and #RESULT2. tmpFieldWS_A
                // holds definitions for #TMP69 and tmpFieldWS holds ln. web column references.
                // tmpUnidoWS_A holds A69.X = A.X pairs, tmpsetXML the select list for #RESULT, and
                // tmpFielLN the ln. book column references.
                string tmpFieldType = string.Empty;
                string tmpFieldNames = string.Empty;
                string tmpFieldWS = string.Empty;
                string tmpFielLN = string.Empty;
                string tmpFieldWS_A = string.Empty;
                string tmpUnidoWS_A = string.Empty;
                string tmpsetXML = string.Empty;

                // Rows are handled in the order they appear in the file. Every list grows in that
                // one pass, so position in one list corresponds to position in another.
                foreach (DataRow objDataRow in objDataSet.Tables["Field"].Rows)
                {
                    // fieldsize stays empty for non-TEXTO rows and for TEXTO rows with no
                    // FieldSize. A TEXTO row therefore needs a FieldSize, or its column type
                    // becomes the text NVARCHAR() with nothing inside.
                    string fieldsize = string.Empty;
                    // Only TEXTO fields get a size. "MAX", or any number above 4000, becomes
                    // NVARCHAR(MAX) because 4000 is the largest fixed NVARCHAR length. Example:
                    // 8000 gives MAX and 250 gives NVARCHAR(250). A non-numeric size other than
                    // "MAX" makes Convert.ToInt32 throw.
                    if (!string.IsNullOrEmpty(objDataRow["FieldSize"].ToString()) && objDataRow["FieldType"].ToString().ToUpper() == "TEXTO")
                    {
                        // The "MAX" text is checked before any numeric parse, so it never reaches
                        // Convert.ToInt32.
                        if (objDataRow["FieldSize"].ToString().ToUpper() == "MAX")
                        {
                            fieldsize = "MAX";
                        }
                        else if (Convert.ToInt32(objDataRow["FieldSize"].ToString()) > 4000)
                        {
                            fieldsize = "MAX";
                        }
                        else
                        {
                            fieldsize = objDataRow["FieldSize"].ToString();
                        }
                    }

                    // FieldType is compared upper-cased, so "Texto" and "texto" also match. A type
                    // other than TEXTO, FECHA, BIT or NUMERO leaves tmpFieldType empty, and the
                    // column definition then has no type.
                    if (objDataRow["FieldType"].ToString().ToUpper() == "TEXTO")
                    {
                        tmpFieldType = "NVARCHAR(" + fieldsize + ")";
                    }
                    if (objDataRow["FieldType"].ToString().ToUpper() == "FECHA")
                    {
                        tmpFieldType = "DATETIME";
                    }
                    if (objDataRow["FieldType"].ToString().ToUpper() == "BIT")
                    {
                        tmpFieldType = "BIT";
                    }
                    if (objDataRow["FieldType"].ToString().ToUpper() == "NUMERO")
                    {
                        tmpFieldType = "INT";
                    }
                    // Every field of the XML becomes a column of #RESULT and #RESULT2, in XML
                    // order. The SELECT lists built below rely on that same order.
                    tmpFieldNames += "[" + objDataRow["FieldName"].ToString() + "] " + tmpFieldType + ",";
                    // Eight fields are kept out of the A69.X = A.X list: RFC, RAZONSOCIAL, TIPO,
                    // FECHAVALIDACIONRFC, and the four investigation status and user columns.
                    // Example: FieldName InfoSATPresunto adds "A69.InfoSATPresunto =
                    // A.InfoSATPresunto".
                    if (objDataRow["FieldName"].ToString().ToUpper() != "RFC" &&
                        objDataRow["FieldName"].ToString().ToUpper() != "RAZONSOCIAL" && objDataRow["FieldName"].ToString().ToUpper() != "TIPO"
                        && objDataRow["FieldName"].ToString().ToUpper() != "ESTATUSINVESTIGACION" && objDataRow["FieldName"].ToString().ToUpper() != "FECHAVALIDACIONRFC"
                        && objDataRow["FieldName"].ToString().ToUpper() != "USUARIOCAMBIOESTATUS" && objDataRow["FieldName"].ToString().ToUpper() != "ESTATUSINVESTIGACIONGENERAL"
                        && objDataRow["FieldName"].ToString().ToUpper() != "USUARIOCAMBIOESTATUSGENERAL"
                        )
                    {
                        // The first pair is written without a leading comma and later pairs add
                        // one. Unlike the other lists, this one needs no trimming at the end.
                        if (string.IsNullOrEmpty(tmpUnidoWS_A))
                        {
                            tmpUnidoWS_A = "A69." + objDataRow["FieldName"].ToString() + " = A." + objDataRow["FieldName"].ToString();
                        }
                        else
                        {
                            tmpUnidoWS_A += ",A69." + objDataRow["FieldName"].ToString() + " = A." + objDataRow["FieldName"].ToString();
                        }
                    }
                    // Only fields with Exclude = "0" become columns of #TMP69 and part of the web
                    // column list.
                    if (objDataRow["Exclude"].ToString() == "0")
                    {
                        // The type is recomputed because tmpFieldType is only cleared at the end
                        // of the row. The result is the same type computed above for this row.
                        if (objDataRow["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            tmpFieldType = "NVARCHAR(" + fieldsize + ")";
                        }
                        if (objDataRow["FieldType"].ToString().ToUpper() == "FECHA")
                        {
                            tmpFieldType = "DATETIME";
                        }
                        if (objDataRow["FieldType"].ToString().ToUpper() == "BIT")
                        {
                            tmpFieldType = "BIT";
                        }
                        if (objDataRow["FieldType"].ToString().ToUpper() == "NUMERO")
                        {
                            tmpFieldType = "INT";
                        }
                        // In #TMP69 the columns take their names from FieldWS, the web column
                        // name. In #RESULT they take them from FieldName. Example: FieldName
                        // RazonSocial with FieldWS Nombre yields the column [Nombre] here.
                        tmpFieldWS_A += "[" + objDataRow["FieldWS"].ToString() + "] " + tmpFieldType + ",";
                        tmpFieldWS += "ln." + objDataRow["FieldWS"].ToString() + ",";
                    }
                   
                    // Fields with no web column, or marked excluded, are filled with a type
                    // default: '' for text, null for dates, 0 for BIT and numbers. ORIGEN is the
                    // exception and always comes from the #RFCTMP row aliased r. This list must
                    // line up column by column with tmpFieldNames.
                    if (string.IsNullOrEmpty(objDataRow["FieldWS"].ToString()) || objDataRow["Exclude"].ToString() == "1")
                    {
                        if (objDataRow["FieldName"].ToString().ToUpper() != "ORIGEN")
                        {
                            if (objDataRow["FieldType"].ToString().ToUpper() == "TEXTO")
                            {
                                tmpsetXML += "''" + ",";
                            }
                            if (objDataRow["FieldType"].ToString().ToUpper() == "FECHA")
                            {
                                tmpsetXML += "null" + ",";
                            }
                            if (objDataRow["FieldType"].ToString().ToUpper() == "BIT")
                            {
                                // ISARTICULO69 is the one BIT field that defaults to 1. Every
                                // other BIT field without a web column defaults to 0.
                                if (objDataRow["FieldName"].ToString().ToUpper() == "ISARTICULO69")
                                {
                                    tmpsetXML += "1" + ",";
                                }
                                else
                                {
                                    tmpsetXML += "0" + ",";
                                }
                            }
                            if (objDataRow["FieldType"].ToString().ToUpper() == "NUMERO")
                            {
                                tmpsetXML += "0" + ",";
                            }
                        }
                        else
                        {
                            // r.ORIGEN is the label set in #RFCTMP: 'CLIENTES', 'PROVEEDORES' or
                            // '' for an RFC found in neither catalogue.
                            tmpsetXML += "r." + objDataRow["FieldName"].ToString() + ",";
                        }
                    }
                    else
                    {
                        if (objDataRow["FieldName"].ToString().ToUpper() != "ORIGEN")
                        {
                            // A field with a web column is copied from the web row aliased ln.
                            // Example: FieldWS Nombre adds "ln.Nombre," which becomes LN.NOMBRE
                            // after the upper-casing below.
                            tmpsetXML += "ln." + objDataRow["FieldWS"].ToString() + ",";
                        }
                        else
                        {
                            tmpsetXML += "r." + objDataRow["FieldName"].ToString() + ",";
                        }
                    }
                    // Rows with an empty FieldName add nothing to the ln. list used for the book
                    // insert.
                    if (!string.IsNullOrEmpty(objDataRow["FieldName"].ToString()))
                    {
                        if (objDataRow["FieldType"].ToString().ToUpper() == "TEXTO")
                        {
                            tmpFieldType = "NVARCHAR(" + fieldsize + ")";
                        }
                        if (objDataRow["FieldType"].ToString().ToUpper() == "FECHA")
                        {
                            tmpFieldType = "DATETIME";
                        }
                        if (objDataRow["FieldType"].ToString().ToUpper() == "BIT")
                        {
                            tmpFieldType = "BIT";
                        }
                        if (objDataRow["FieldType"].ToString().ToUpper() == "NUMERO")
                        {
                            tmpFieldType = "INT";
                        }
                        // Every named field is read back from the stored book under the alias ln.
                        // This list is reused for the insert column list and the select list
                        // further down.
                        tmpFielLN += "ln." + objDataRow["FieldName"].ToString() + ",";
                    }
                    // Resets the type so a row with an unknown FieldType does not inherit the
                    // previous row's type.
                    tmpFieldType = string.Empty;
                }

                // Drops the trailing comma of each list and upper-cases it. With no Field rows the
                // strings are empty and Substring(0, -1) throws. The later Replace("LN.") calls
                // depend on this upper-casing.
                tmpFieldNames = tmpFieldNames.Substring(0, tmpFieldNames.Length - 1).ToUpper();
                // tmpFieldWS and tmpFieldWS_A are filled only by rows with Exclude = "0". A
                // definition in which every field is excluded therefore fails here with the same
                // Substring error.
                tmpFieldWS = tmpFieldWS.Substring(0, tmpFieldWS.Length - 1).ToUpper();
                tmpFieldWS_A = tmpFieldWS_A.Substring(0, tmpFieldWS_A.Length - 1).ToUpper();
                // Upper-casing the select list also upper-cases the aliases r. and ln. The
                // defaults '', NULL, 0 and 1 are unchanged by it.
                tmpsetXML = tmpsetXML.Substring(0, tmpsetXML.Length - 1).ToUpper();
                tmpFielLN = tmpFielLN.Substring(0, tmpFielLN.Length - 1).ToUpper();

                StringBuilder sbProcedure = new StringBuilder();
                // This exact spelling and spacing of CREATE PROCEDURE is what the plain-text
                // switch to ALTER looks for.
                sbProcedure.AppendLine("CREATE PROCEDURE [dbo].[SP_BL_InsertBookA69B]");
                // @USUARIO is written into the USUARIO column of every row this procedure inserts.
                sbProcedure.AppendLine("@USUARIO NVARCHAR(50),");
                // Declared as NVARCHAR but compared below with the integers 0 and 1, so SQL Server
                // converts the value to int. InsertBookA69B passes the enum's integer value.
                sbProcedure.AppendLine("@ORIGEN NVARCHAR(50)");
                sbProcedure.AppendLine("");
                sbProcedure.AppendLine("AS");
                sbProcedure.AppendLine("BEGIN");
                sbProcedure.AppendLine("/* @ORIGEN");
                sbProcedure.AppendLine("ALL = 0");
                sbProcedure.AppendLine("SUPPLIERS = 1 ");
                sbProcedure.AppendLine("CLIENTS = 2*/");
                sbProcedure.AppendLine("");
                // All steps run in one transaction. Any error rolls everything back inside CATCH
                // and is raised again to the caller.
                sbProcedure.AppendLine("BEGIN TRY");
                // Every change the procedure makes, including the folio counter in DBCONF_BLOQ,
                // belongs to this one transaction.
                sbProcedure.AppendLine("   BEGIN TRANSACTION;");
                sbProcedure.AppendLine("");
                // These variables receive one duplicate group per cursor fetch further down. Their
                // types match the #RFCDUPLICADOS columns they are fetched from.
                sbProcedure.AppendLine("   DECLARE @NUM_DOC_TOP NUMERIC(9, 0)");
                sbProcedure.AppendLine("   DECLARE @RFC NVARCHAR(50)");
                sbProcedure.AppendLine("   DECLARE @TIPO NVARCHAR(50)");
                sbProcedure.AppendLine("   DECLARE @INFOSATPRESUNTO NVARCHAR(500)");
                sbProcedure.AppendLine("   DECLARE @FECHASATPRESUNTO NVARCHAR(100)");
                sbProcedure.AppendLine("   DECLARE @INFODOFPRESUNTO NVARCHAR(500)");
                sbProcedure.AppendLine("   DECLARE @FECHADOFPRESUNTO NVARCHAR(100)");
                sbProcedure.AppendLine("   DECLARE @INFODESVIRTUARON NVARCHAR(500)");
                sbProcedure.AppendLine("   DECLARE @FECHASATDESVIRTUARON NVARCHAR(100)");
                sbProcedure.AppendLine("   DECLARE @FECHADOFDESVIRTUARON NVARCHAR(100)");
                sbProcedure.AppendLine("   DECLARE @INFODEFINITIVO NVARCHAR(500)");
                sbProcedure.AppendLine("   DECLARE @FECHASATDEFINITIVO NVARCHAR(100)");
                sbProcedure.AppendLine("   DECLARE @FECHADOFDEFINITIVO NVARCHAR(100)");
                sbProcedure.AppendLine("   DECLARE @FECHASATSENTENCIAFAVORABLE NVARCHAR(500)");
                sbProcedure.AppendLine("   DECLARE @INFOSENTENCIAFAVORABLE NVARCHAR(500)");
                sbProcedure.AppendLine("   DECLARE @FECHADOFSENTENCIAFAVORABLE NVARCHAR(500)");
                sbProcedure.AppendLine("   DECLARE @INFOSENTENCIAFAVORABLE2 NVARCHAR(500)");
                sbProcedure.AppendLine("   DECLARE @ORIGENLN NVARCHAR(50)");
                sbProcedure.AppendLine("   DECLARE @FECHASATPRESUNTOCORREGIDA DATETIME");
                sbProcedure.AppendLine("   DECLARE @INFODESVIRTUARONDOF NVARCHAR(500)");
                sbProcedure.AppendLine("   DECLARE @INFODEFINITIVODOF NVARCHAR(500)");
                sbProcedure.AppendLine("   DECLARE @CONT INT ");
                sbProcedure.AppendLine("   DECLARE @FECHAVERIFICACION DATETIME");
                // GETDATE() is read once, so every row inserted in this run shares the exact same
                // FHA_ALTA. The numbering step relies on that shared value to find exactly these
                // rows.
                sbProcedure.AppendLine("   SET @FECHAVERIFICACION = GETDATE()");
                // Folio key of the RFCArticulo69B book. It is NULL when no active configuration
                // row exists.
                sbProcedure.AppendLine("   DECLARE @CVE_BLOQ INTEGER = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCARTICULO69B' AND ESTATUS='A' )");
                sbProcedure.AppendLine("");
                // #RFCS is read here but never created in this text, so it must already exist in
                // the session that calls the procedure.
                sbProcedure.AppendLine("   CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                sbProcedure.AppendLine("");
                // @ORIGEN: 0 = clients and suppliers, 1 = suppliers only, any other value =
                // clients only.
                sbProcedure.AppendLine("   IF (@ORIGEN=0) BEGIN");
                sbProcedure.AppendLine("	     INSERT INTO #RFCTMP");
                // An RFC found in both catalogues gets two rows, one per origin, when @ORIGEN is
                // 0.
                sbProcedure.AppendLine("	     SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                // Both sides use COLLATE DATABASE_DEFAULT so temporary tables (tempdb collation)
                // compare with permanent tables. Generic RFCs and rows with NUM_DOC <= 0 are
                // excluded.
                sbProcedure.AppendLine("	     INNER JOIN @CLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                sbProcedure.AppendLine("");
                sbProcedure.AppendLine("	     INSERT INTO #RFCTMP");
                // This runs after the client insert and before the catch-all insert. An RFC found
                // in both catalogues therefore keeps its two rows and is not added a third time
                // with an empty origin.
                sbProcedure.AppendLine("	     SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                sbProcedure.AppendLine("	     INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                sbProcedure.AppendLine("");
                sbProcedure.AppendLine("	     INSERT INTO #RFCTMP");
                // Adds the input RFCs that matched neither catalogue, with empty origin and name.
                // This must run after the catalogue inserts, because it anti-joins against #RFCTMP
                // itself.
                sbProcedure.AppendLine("	     SELECT R1.RFC,'',''	FROM #RFCS R1");
                sbProcedure.AppendLine("	     LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                sbProcedure.AppendLine("	     WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                sbProcedure.AppendLine("   END");
                sbProcedure.AppendLine("   ELSE BEGIN");
                sbProcedure.AppendLine("	     IF (@ORIGEN=1) BEGIN");
                sbProcedure.AppendLine("		     INSERT INTO #RFCTMP");
                sbProcedure.AppendLine("		     SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                sbProcedure.AppendLine("		     INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                sbProcedure.AppendLine("");
                sbProcedure.AppendLine("		     INSERT INTO #RFCTMP");
                sbProcedure.AppendLine("		     SELECT R1.RFC,'',''	FROM #RFCS R1");
                sbProcedure.AppendLine("		     LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                sbProcedure.AppendLine("		     WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                sbProcedure.AppendLine("	     END");
                sbProcedure.AppendLine("	     ELSE BEGIN");
                sbProcedure.AppendLine("		     INSERT INTO #RFCTMP");
                sbProcedure.AppendLine("		     SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                sbProcedure.AppendLine("		     INNER JOIN @CLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                sbProcedure.AppendLine("");
                sbProcedure.AppendLine("		     INSERT INTO #RFCTMP");
                sbProcedure.AppendLine("		     SELECT R1.RFC,'',''	FROM #RFCS R1");
                sbProcedure.AppendLine("		     LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                sbProcedure.AppendLine("		     WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                sbProcedure.AppendLine("	     END");
                sbProcedure.AppendLine("   END");
                sbProcedure.AppendLine("");
                // Removes the generic RFCs again, since the catch-all insert above does not filter
                // them.
                sbProcedure.AppendLine("   DELETE FROM #RFCTMP WHERE RFC IN('XAXX010101000', 'XEXX010101000')");
                sbProcedure.AppendLine("");
                // Total number of checked RFCs, reported in the final result set.
                sbProcedure.AppendLine("   SET @CONT = (SELECT COUNT(*) FROM #RFCTMP)");
                // #RESULT receives the fresh rows built from the web list. #RESULT2 receives a
                // snapshot of the active book rows. Both share the column layout from the XML,
                // preceded by NUM_DOC.
                sbProcedure.AppendLine("   CREATE TABLE #RESULT (NUM_DOC [NUMERIC](9, 0), " + tmpFieldNames + ")");
                sbProcedure.AppendLine("   CREATE TABLE #RESULT2 (NUM_DOC [NUMERIC](9, 0), " + tmpFieldNames + ")");
                // #TMP69 is built from the web column list, with only non-excluded fields as
                // columns.
                sbProcedure.AppendLine("   CREATE TABLE #TMP69 (NUM_DOC [NUMERIC](9, 0), " + tmpFieldWS_A + ")");
                // Holds one row per group of identical active book rows. Its columns are the
                // grouping key plus the group size in TOTAL.
                sbProcedure.AppendLine("   CREATE TABLE #RFCDUPLICADOS([RFC] NVARCHAR(50), TOTAL INT,ORIGEN NVARCHAR(50),[TIPO] NVARCHAR(50),[INFODEFINITIVO] NVARCHAR(500),[FECHASATDEFINITIVO] NVARCHAR(100),[INFODEFINITIVODOF] NVARCHAR(500),[FECHADOFDEFINITIVO] NVARCHAR(100),");
                sbProcedure.AppendLine("   [INFOSATPRESUNTO] NVARCHAR(500),[FECHASATPRESUNTO] NVARCHAR(100),[INFODOFPRESUNTO] NVARCHAR(500),[FECHADOFPRESUNTO] NVARCHAR(100),[INFODESVIRTUARON] NVARCHAR(500),[FECHASATDESVIRTUARON] NVARCHAR(100),[INFODESVIRTUARONDOF] NVARCHAR(500),");
                sbProcedure.AppendLine("   [FECHADOFDESVIRTUARON] NVARCHAR(100),[INFOSENTENCIAFAVORABLE] NVARCHAR(500),[FECHASATSENTENCIAFAVORABLE] NVARCHAR(500),[INFOSENTENCIAFAVORABLE2] NVARCHAR(500),[FECHADOFSENTENCIAFAVORABLE] NVARCHAR(500))   ");
                // Lists the stored rows that the retirement update will negate, keyed by NUM_DOC.
                sbProcedure.AppendLine("   CREATE TABLE #RFCELIMINAR(NUM_DOC [NUMERIC](9, 0), RFC NVARCHAR(50), TIPO NVARCHAR(50))");
                sbProcedure.AppendLine("");
                sbProcedure.AppendLine("   INSERT INTO #RESULT");
                // The leading 0 fills NUM_DOC, and the remaining values follow the XML order of
                // tmpFieldNames. Example: fields RFC with FieldWS RFC, Origen without one, and
                // IsArticulo69 BIT without one give "SELECT 0, LN.RFC, R.ORIGEN, 1".
                sbProcedure.AppendLine("   SELECT 0, " + tmpsetXML + "");
                // Only RFCs present in the web list and marked DESCARGADO = 1 and ELIMINADO = 0
                // pass the WHERE. The outer join therefore keeps just the matched rows.
                sbProcedure.AppendLine("   FROM #RFCTMP R LEFT OUTER JOIN @WS_A LN ON R.RFC COLLATE DATABASE_DEFAULT = LN.RFC COLLATE DATABASE_DEFAULT");
                sbProcedure.AppendLine("   WHERE ISNULL(LN.DESCARGADO,0) =1 AND ISNULL(LN.ELIMINADO,0) =0");
                sbProcedure.AppendLine("");
                sbProcedure.AppendLine("   INSERT INTO #RFCELIMINAR");
                // Only NUM_DOC is needed by the retirement update. RFC and TIPO are kept alongside
                // it in the table.
                sbProcedure.AppendLine("   SELECT A69B.NUM_DOC , A69B.RFC, A69B.TIPO");
                sbProcedure.AppendLine("   FROM @RFCARTICULO69 A69B ");
                sbProcedure.AppendLine("   LEFT OUTER JOIN #RESULT R ON ");
                // Records a stored row for retirement when no fresh result matches it on RFC, TIPO
                // and every INFO and FECHA column. Any single changed column is enough to retire
                // the old row. The insert below then adds the changed version as a new row.
                sbProcedure.AppendLine("   R.RFC COLLATE DATABASE_DEFAULT= A69B.RFC COLLATE DATABASE_DEFAULT AND R.TIPO COLLATE DATABASE_DEFAULT =A69B.TIPO COLLATE DATABASE_DEFAULT AND R.INFODEFINITIVO COLLATE DATABASE_DEFAULT= A69B.INFODEFINITIVO COLLATE DATABASE_DEFAULT AND R.FECHASATDEFINITIVO COLLATE DATABASE_DEFAULT= A69B.FECHASATDEFINITIVO COLLATE DATABASE_DEFAULT AND R.INFODEFINITIVODOF COLLATE DATABASE_DEFAULT= A69B.INFODEFINITIVODOF COLLATE DATABASE_DEFAULT AND R.FECHADOFDEFINITIVO COLLATE DATABASE_DEFAULT= A69B.FECHADOFDEFINITIVO COLLATE DATABASE_DEFAULT AND  ");
                sbProcedure.AppendLine("   R.INFOSATPRESUNTO COLLATE DATABASE_DEFAULT = A69B.INFOSATPRESUNTO COLLATE DATABASE_DEFAULT AND R.FECHASATPRESUNTO COLLATE DATABASE_DEFAULT = A69B.FECHASATPRESUNTO COLLATE DATABASE_DEFAULT AND R.INFODOFPRESUNTO COLLATE DATABASE_DEFAULT = A69B.INFODOFPRESUNTO COLLATE DATABASE_DEFAULT AND R.FECHADOFPRESUNTO COLLATE DATABASE_DEFAULT = A69B.FECHADOFPRESUNTO COLLATE DATABASE_DEFAULT AND \tR.INFODESVIRTUARON COLLATE DATABASE_DEFAULT = A69B.INFODESVIRTUARON COLLATE DATABASE_DEFAULT AND R.FECHASATDESVIRTUARON COLLATE DATABASE_DEFAULT = A69B.FECHASATDESVIRTUARON COLLATE DATABASE_DEFAULT AND R.INFODESVIRTUARONDOF COLLATE DATABASE_DEFAULT = A69B.INFODESVIRTUARONDOF COLLATE DATABASE_DEFAULT AND R.FECHADOFDESVIRTUARON COLLATE DATABASE_DEFAULT = A69B.FECHADOFDESVIRTUARON COLLATE DATABASE_DEFAULT AND");
                sbProcedure.AppendLine("   R.INFOSENTENCIAFAVORABLE COLLATE DATABASE_DEFAULT = A69B.INFOSENTENCIAFAVORABLE COLLATE DATABASE_DEFAULT AND R.FECHASATSENTENCIAFAVORABLE COLLATE DATABASE_DEFAULT = A69B.FECHASATSENTENCIAFAVORABLE COLLATE DATABASE_DEFAULT AND R.INFOSENTENCIAFAVORABLE2 COLLATE DATABASE_DEFAULT = A69B.INFOSENTENCIAFAVORABLE2 COLLATE DATABASE_DEFAULT AND R.FECHADOFSENTENCIAFAVORABLE COLLATE DATABASE_DEFAULT = A69B.FECHADOFSENTENCIAFAVORABLE COLLATE DATABASE_DEFAULT ");
                // Every stored row of an RFC that was not checked in this run also finds no match,
                // so it is retired as well. After a run, the active rows cover only the RFCs just
                // checked. A compared column that is NULL never satisfies "=", so such a row is
                // collected even when the fresh value is NULL too.
                sbProcedure.AppendLine("   WHERE R.RFC IS NULL AND A69B.NUM_DOC >0");
                sbProcedure.AppendLine("");
                // Carries the investigation statuses already stored for an RFC over to the fresh
                // results, so a re-verification does not lose them.
                sbProcedure.AppendLine("   IF ((SELECT COUNT(*) @RFCARTICULO69)>0) BEGIN");
                sbProcedure.AppendLine("     /*OBTENER UN UNICO REGISTRO DE CADA RFC*/");
                sbProcedure.AppendLine("     INSERT INTO #RESULT2 ");
                // Every active book row is copied, not one per RFC as the embedded note says. This
                // runs before the retirement update, so the snapshot still holds the rows about to
                // be negated. The insert further down compares against this snapshot.
                sbProcedure.AppendLine("     SELECT LN.NUM_DOC," + tmpFielLN + "");
                sbProcedure.AppendLine("	 FROM @RFCARTICULO69 LN");
                sbProcedure.AppendLine("	 WHERE LN.NUM_DOC >0");
                sbProcedure.AppendLine("");
                sbProcedure.AppendLine("     /*ACTUALIZAR ESTATUS DE INVESTIGACION*/");
                sbProcedure.AppendLine("	 UPDATE  R1");
                // The match is on RFC alone, so statuses can come from a stored row of another
                // TIPO. When an RFC has several stored rows, SQL Server uses one of them without a
                // defined choice.
                sbProcedure.AppendLine("	 SET R1.ESTATUSINVESTIGACION = R2.ESTATUSINVESTIGACION,  R1.USUARIOCAMBIOESTATUS = R2.USUARIOCAMBIOESTATUS,R1.ESTATUSINVESTIGACIONGENERAL= R2.ESTATUSINVESTIGACIONGENERAL, R1.USUARIOCAMBIOESTATUSGENERAL=R2.USUARIOCAMBIOESTATUSGENERAL");
                sbProcedure.AppendLine("	 FROM #RESULT R1");
                sbProcedure.AppendLine("	 INNER JOIN #RESULT2 R2");
                sbProcedure.AppendLine("	 ON R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                sbProcedure.AppendLine("	 WHERE R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
                sbProcedure.AppendLine("   END");
                sbProcedure.AppendLine("");
                // Retires a book row by negating its NUM_DOC instead of deleting it. Every read in
                // this class filters NUM_DOC > 0, so negated rows disappear from results but stay
                // in the table. The join restricts this to the rows collected in #RFCELIMINAR.
                sbProcedure.AppendLine("   UPDATE A69B SET A69B.NUM_DOC= A69B.NUM_DOC *-1 FROM @RFCARTICULO69 A69B");
                sbProcedure.AppendLine("   LEFT OUTER JOIN #RFCELIMINAR A ON A.NUM_DOC = A69B.NUM_DOC");
                sbProcedure.AppendLine("   WHERE A69B.NUM_DOC >0 AND A.NUM_DOC = A69B.NUM_DOC");
                sbProcedure.AppendLine("");
                sbProcedure.AppendLine("   /*INSERTAR NUEVOS REGISTROS*/");
                // NUM_DOC is not in this column list, so every new row starts with NULL NUM_DOC,
                // which the numbering step then fills. Example: "LN.RFC,LN.TIPO" becomes the
                // column list "RFC,TIPO".
                sbProcedure.AppendLine("   INSERT INTO @RFCARTICULO69(CVE_BLOQ,FHA_ALTA,USUARIO," + tmpFielLN.Replace("LN.", "") + ")");
                // Inserts fresh results that have no identical active row yet. FECHAVALIDACIONRFC
                // is replaced with this run's verification time.
                sbProcedure.AppendLine("   SELECT @CVE_BLOQ,@FECHAVERIFICACION,@USUARIO," + tmpFielLN.Replace("LN.", "R1.").Replace("R1.FECHAVALIDACIONRFC", "@FECHAVERIFICACION").Replace("LN.FECHAVALIDACIONRFC", "@FECHAVERIFICACION") + "");
                // R1 is #RESULT, so the inserted values are the fresh web values with the
                // carried-over statuses.
                sbProcedure.AppendLine("   FROM #RESULT R1");
                sbProcedure.AppendLine("   LEFT JOIN #RESULT2 T2 ");
                sbProcedure.AppendLine("   ON T2.RFC COLLATE DATABASE_DEFAULT = R1.RFC COLLATE DATABASE_DEFAULT AND T2.TIPO COLLATE DATABASE_DEFAULT = R1.TIPO COLLATE DATABASE_DEFAULT AND  ");
                sbProcedure.AppendLine("   T2.INFODEFINITIVO COLLATE DATABASE_DEFAULT= R1.INFODEFINITIVO COLLATE DATABASE_DEFAULT AND T2.FECHASATDEFINITIVO COLLATE DATABASE_DEFAULT= R1.FECHASATDEFINITIVO COLLATE DATABASE_DEFAULT AND T2.INFODEFINITIVODOF COLLATE DATABASE_DEFAULT= R1.INFODEFINITIVODOF COLLATE DATABASE_DEFAULT AND T2.FECHADOFDEFINITIVO COLLATE DATABASE_DEFAULT= R1.FECHADOFDEFINITIVO COLLATE DATABASE_DEFAULT AND T2.INFOSATPRESUNTO COLLATE DATABASE_DEFAULT = R1.INFOSATPRESUNTO COLLATE DATABASE_DEFAULT AND T2.FECHASATPRESUNTO COLLATE DATABASE_DEFAULT = R1.FECHASATPRESUNTO COLLATE DATABASE_DEFAULT AND T2.INFODOFPRESUNTO COLLATE DATABASE_DEFAULT = R1.INFODOFPRESUNTO COLLATE DATABASE_DEFAULT AND T2.FECHADOFPRESUNTO COLLATE DATABASE_DEFAULT = R1.FECHADOFPRESUNTO COLLATE DATABASE_DEFAULT AND");
                sbProcedure.AppendLine("   T2.INFODESVIRTUARON COLLATE DATABASE_DEFAULT = R1.INFODESVIRTUARON COLLATE DATABASE_DEFAULT AND T2.FECHASATDESVIRTUARON COLLATE DATABASE_DEFAULT = R1.FECHASATDESVIRTUARON COLLATE DATABASE_DEFAULT AND T2.INFODESVIRTUARONDOF COLLATE DATABASE_DEFAULT = R1.INFODESVIRTUARONDOF COLLATE DATABASE_DEFAULT AND T2.FECHADOFDESVIRTUARON COLLATE DATABASE_DEFAULT = R1.FECHADOFDESVIRTUARON COLLATE DATABASE_DEFAULT AND T2.INFOSENTENCIAFAVORABLE COLLATE DATABASE_DEFAULT = R1.INFOSENTENCIAFAVORABLE COLLATE DATABASE_DEFAULT AND T2.FECHASATSENTENCIAFAVORABLE COLLATE DATABASE_DEFAULT = R1.FECHASATSENTENCIAFAVORABLE COLLATE DATABASE_DEFAULT AND");
                sbProcedure.AppendLine("   T2.INFOSENTENCIAFAVORABLE2 COLLATE DATABASE_DEFAULT = R1.INFOSENTENCIAFAVORABLE2 COLLATE DATABASE_DEFAULT AND T2.FECHADOFSENTENCIAFAVORABLE COLLATE DATABASE_DEFAULT = R1.FECHADOFSENTENCIAFAVORABLE COLLATE DATABASE_DEFAULT ");
                // A fresh row identical to one in the snapshot is skipped. Since that stored row
                // also matched #RESULT, it was not retired either, so an unchanged row stays
                // exactly as it was.
                sbProcedure.AppendLine("   WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                sbProcedure.AppendLine("");
                sbProcedure.AppendLine("   /*ACTUALIZAR NUM_DOC*/");
                sbProcedure.AppendLine("   DECLARE @NUM_DOC NUMERIC(9,0);");
                // When @CVE_BLOQ is NULL this SET yields NULL. @NUM_DOC + 1 then stays NULL for
                // every row, so the new rows keep NULL NUM_DOC and the FOL_ACT update matches
                // nothing.
                sbProcedure.AppendLine("   SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ AND ESTATUS='A')-1)");
                // Numbers the rows just inserted, in sequence. The combined assignment writes
                // @NUM_DOC + 1 into each row and carries it forward. MAXDOP 1 keeps a single
                // thread so the numbers do not interleave. Example: FOL_ACT = 120 gives a start of
                // 119, three new rows get 120, 121 and 122, and FOL_ACT then becomes 123. Only
                // rows with no NUM_DOC and FHA_ALTA equal to this run's @FECHAVERIFICACION are
                // touched, so earlier rows keep their numbers.
                sbProcedure.AppendLine("   UPDATE @RFCARTICULO69 SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAVERIFICACION OPTION(MAXDOP 1);");
                // Leaves FOL_ACT one past the last number written. With no new rows @NUM_DOC stays
                // at FOL_ACT - 1, so FOL_ACT is written back with its own value.
                sbProcedure.AppendLine("   UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ;");
                sbProcedure.AppendLine("");
                sbProcedure.AppendLine("   /*Buscar registros duplicados*/");
                sbProcedure.AppendLine("   INSERT INTO #RFCDUPLICADOS");
                // GROUP BY treats NULLs as equal, so groups holding NULL columns are still
                // recorded here even though the cursor's "=" tests cannot find their rows.
                sbProcedure.AppendLine("   SELECT RFC,COUNT(RFC) ,ORIGEN,TIPO,INFODEFINITIVO,FECHASATDEFINITIVO,INFODEFINITIVODOF, FECHADOFDEFINITIVO, INFOSATPRESUNTO, FECHASATPRESUNTO, INFODOFPRESUNTO, FECHADOFPRESUNTO, INFODESVIRTUARON,");
                sbProcedure.AppendLine("   FECHASATDESVIRTUARON, INFODESVIRTUARONDOF, FECHADOFDESVIRTUARON, INFOSENTENCIAFAVORABLE, FECHASATSENTENCIAFAVORABLE, INFOSENTENCIAFAVORABLE2, FECHADOFSENTENCIAFAVORABLE");
                sbProcedure.AppendLine("   FROM @RFCARTICULO69");
                // Groups on RFC, ORIGEN, TIPO and every INFO and FECHA column. TIPO appears twice
                // in the list, which does not change the grouping. HAVING keeps only groups with
                // more than one row.
                sbProcedure.AppendLine("   WHERE NUM_DOC >0 GROUP BY RFC,ORIGEN,TIPO,TIPO,INFODEFINITIVO,FECHASATDEFINITIVO,INFODEFINITIVODOF, FECHADOFDEFINITIVO,");
                sbProcedure.AppendLine("   INFOSATPRESUNTO, FECHASATPRESUNTO, INFODOFPRESUNTO, FECHADOFPRESUNTO, INFODESVIRTUARON,FECHASATDESVIRTUARON, INFODESVIRTUARONDOF, FECHADOFDESVIRTUARON, INFOSENTENCIAFAVORABLE,");
                sbProcedure.AppendLine("   FECHASATSENTENCIAFAVORABLE, INFOSENTENCIAFAVORABLE2, FECHADOFSENTENCIAFAVORABLE HAVING COUNT(RFC) >1 ");
                sbProcedure.AppendLine("");
                // For every group of identical active rows, the cursor keeps the newest one by
                // FHA_ALTA. All other rows in the group are negated, so each exact combination
                // survives only once. The comparisons use plain "=", so groups holding NULL in any
                // compared column find no rows.
                sbProcedure.AppendLine("   DECLARE DELETE_CURSOR CURSOR");
                sbProcedure.AppendLine("   FOR");
                sbProcedure.AppendLine("   SELECT RFC, ORIGEN, TIPO, INFODEFINITIVO, FECHASATDEFINITIVO, INFODEFINITIVODOF, FECHADOFDEFINITIVO, INFOSATPRESUNTO, FECHASATPRESUNTO, INFODOFPRESUNTO, FECHADOFPRESUNTO, INFODESVIRTUARON, FECHASATDESVIRTUARON, INFODESVIRTUARONDOF, FECHADOFDESVIRTUARON, INFOSENTENCIAFAVORABLE, FECHASATSENTENCIAFAVORABLE, INFOSENTENCIAFAVORABLE2, FECHADOFSENTENCIAFAVORABLE");
                sbProcedure.AppendLine("   FROM #RFCDUPLICADOS");
                sbProcedure.AppendLine("   OPEN DELETE_CURSOR");
                sbProcedure.AppendLine("   FETCH NEXT FROM DELETE_CURSOR INTO @RFC, @ORIGENLN, @TIPO, @INFODEFINITIVO, @FECHASATDEFINITIVO, @INFODEFINITIVODOF, @FECHADOFDEFINITIVO, @INFOSATPRESUNTO, @FECHASATPRESUNTO, @INFODOFPRESUNTO, @FECHADOFPRESUNTO, @INFODESVIRTUARON, @FECHASATDESVIRTUARON, @INFODESVIRTUARONDOF, @FECHADOFDESVIRTUARON, @INFOSENTENCIAFAVORABLE, @FECHASATSENTENCIAFAVORABLE, @INFOSENTENCIAFAVORABLE2, @FECHADOFSENTENCIAFAVORABLE");
                sbProcedure.AppendLine("   WHILE @@FETCH_STATUS = 0 ");
                sbProcedure.AppendLine("   BEGIN");
                // ORDER BY FHA_ALTA DESC picks the newest row of the group. When no row matches,
                // the assignment leaves @NUM_DOC_TOP at its previous value. The UPDATE below uses
                // the same conditions, so it then changes nothing.
                sbProcedure.AppendLine("      SELECT TOP 1 @NUM_DOC_TOP= NUM_DOC FROM @RFCARTICULO69 WHERE NUM_DOC >0 AND RFC = @RFC AND ORIGEN = @ORIGENLN AND TIPO= @TIPO AND INFODEFINITIVO = @INFODEFINITIVO AND FECHASATDEFINITIVO = @FECHASATDEFINITIVO AND INFODEFINITIVODOF = @INFODEFINITIVODOF AND FECHADOFDEFINITIVO = @FECHADOFDEFINITIVO AND INFOSATPRESUNTO= @INFOSATPRESUNTO AND FECHASATPRESUNTO = @FECHASATPRESUNTO AND INFODOFPRESUNTO = @INFODOFPRESUNTO AND FECHADOFPRESUNTO = @FECHADOFPRESUNTO AND INFODESVIRTUARON = @INFODESVIRTUARON AND FECHASATDESVIRTUARON= @FECHASATDESVIRTUARON AND INFODESVIRTUARONDOF = @INFODESVIRTUARONDOF AND FECHADOFDESVIRTUARON = @FECHADOFDESVIRTUARON AND INFOSENTENCIAFAVORABLE = @INFOSENTENCIAFAVORABLE AND FECHASATSENTENCIAFAVORABLE = @FECHASATSENTENCIAFAVORABLE AND INFOSENTENCIAFAVORABLE2= @INFOSENTENCIAFAVORABLE2 AND FECHADOFSENTENCIAFAVORABLE= @FECHADOFSENTENCIAFAVORABLE ORDER BY FHA_ALTA DESC");
                // NUM_DOC <> @NUM_DOC_TOP spares the kept row and negates its twins. Example:
                // identical rows 10, 11 and 12 with 12 the newest leave 12 active, and 10 and 11
                // become -10 and -11.
                sbProcedure.AppendLine("      UPDATE @RFCARTICULO69 SET NUM_DOC = NUM_DOC *-1 WHERE NUM_DOC >0 AND RFC = @RFC AND ORIGEN = @ORIGENLN AND TIPO= @TIPO AND INFODEFINITIVO = @INFODEFINITIVO AND FECHASATDEFINITIVO = @FECHASATDEFINITIVO AND INFODEFINITIVODOF = @INFODEFINITIVODOF AND FECHADOFDEFINITIVO = @FECHADOFDEFINITIVO AND INFOSATPRESUNTO= @INFOSATPRESUNTO AND FECHASATPRESUNTO = @FECHASATPRESUNTO AND INFODOFPRESUNTO = @INFODOFPRESUNTO AND FECHADOFPRESUNTO = @FECHADOFPRESUNTO AND INFODESVIRTUARON = @INFODESVIRTUARON AND FECHASATDESVIRTUARON= @FECHASATDESVIRTUARON AND INFODESVIRTUARONDOF = @INFODESVIRTUARONDOF AND FECHADOFDESVIRTUARON = @FECHADOFDESVIRTUARON AND INFOSENTENCIAFAVORABLE = @INFOSENTENCIAFAVORABLE AND FECHASATSENTENCIAFAVORABLE = @FECHASATSENTENCIAFAVORABLE AND INFOSENTENCIAFAVORABLE2= @INFOSENTENCIAFAVORABLE2 AND FECHADOFSENTENCIAFAVORABLE= @FECHADOFSENTENCIAFAVORABLE AND NUM_DOC <> @NUM_DOC_TOP");
                sbProcedure.AppendLine("      FETCH NEXT FROM DELETE_CURSOR INTO @RFC, @ORIGENLN, @TIPO, @INFODEFINITIVO, @FECHASATDEFINITIVO, @INFODEFINITIVODOF, @FECHADOFDEFINITIVO, @INFOSATPRESUNTO, @FECHASATPRESUNTO, @INFODOFPRESUNTO, @FECHADOFPRESUNTO, @INFODESVIRTUARON, @FECHASATDESVIRTUARON, @INFODESVIRTUARONDOF, @FECHADOFDESVIRTUARON, @INFOSENTENCIAFAVORABLE, @FECHASATSENTENCIAFAVORABLE, @INFOSENTENCIAFAVORABLE2, @FECHADOFSENTENCIAFAVORABLE");
                sbProcedure.AppendLine("   END");
                sbProcedure.AppendLine("   CLOSE DELETE_CURSOR ");
                sbProcedure.AppendLine("   DEALLOCATE DELETE_CURSOR ");
                sbProcedure.AppendLine("");
                // Normalises ORIGEN to upper case and strips double quotes (CHAR(34)) from
                // business names.
                sbProcedure.AppendLine("   UPDATE @RFCARTICULO69 SET ORIGEN = UPPER(ORIGEN), RAZONSOCIAL =REPLACE(RAZONSOCIAL, Char(34), '') WHERE NUM_DOC >0");
                sbProcedure.AppendLine("");
                sbProcedure.AppendLine("   UPDATE  R1");
                // Copies the SAT and DOF change dates of the web list onto active rows, matching
                // on RFC and Tipo.
                sbProcedure.AppendLine("   SET R1.FechaListaSAT = R2.FHA_CAMBIO_SAT,R1.FechaActualizacionLista = R2.FHA_CAMBIO_DOC");
                sbProcedure.AppendLine("   FROM @RFCARTICULO69 R1");
                sbProcedure.AppendLine("   INNER JOIN #LN69B_TMP R2");
                // Every active row of the RFC and Tipo pair receives the dates. When #LN69B_TMP
                // holds several rows for the pair, SQL Server uses one of them.
                sbProcedure.AppendLine("   ON R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT AND R1.Tipo COLLATE DATABASE_DEFAULT = R2.TIPO COLLATE DATABASE_DEFAULT");
                sbProcedure.AppendLine("   WHERE R1.NUM_DOC >0");
                sbProcedure.AppendLine("");
                // Result set: total checked, distinct RFCs found, and the origin, one row per
                // origin.
                sbProcedure.AppendLine("   SELECT @CONT  AS TOTAL, COUNT(DISTINCT RFC) AS ENCONTRADOS,UPPER(ORIGEN) FROM #RESULT");
                sbProcedure.AppendLine("   GROUP BY ORIGEN");
                sbProcedure.AppendLine("");
                // The temporary tables are dropped before COMMIT. On the error path these drops
                // are skipped, and SQL Server removes the tables when the procedure ends.
                sbProcedure.AppendLine("   DROP TABLE #TMP69");
                sbProcedure.AppendLine("   DROP TABLE #RESULT");
                sbProcedure.AppendLine("   DROP TABLE #RFCTMP");
                sbProcedure.AppendLine("   DROP TABLE #RESULT2");
                sbProcedure.AppendLine("   DROP TABLE #RFCDUPLICADOS");
                sbProcedure.AppendLine("   DROP TABLE #RFCELIMINAR");
                sbProcedure.AppendLine("   COMMIT TRANSACTION;");
                sbProcedure.AppendLine("END TRY");
                sbProcedure.AppendLine("BEGIN CATCH");
                // Rolling back also undoes the folio advance in DBCONF_BLOQ. THROW then re-raises
                // the original error, which InsertBookA69B wraps with its own prefix.
                sbProcedure.AppendLine("	ROLLBACK TRANSACTION;");
                sbProcedure.AppendLine("	THROW;");
                sbProcedure.AppendLine("END CATCH");
                sbProcedure.AppendLine("");
                sbProcedure.AppendLine("END");

                return sbProcedure.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.ProcedureInsertBookA69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Esta función retorna la creación del Script para la generación de la lista negra de un solo RFC.
        /// </summary>
        /// <returns> Type - String</returns>
        public string GetListaRFCIndividual69B()
        {

            DataTable dtRFCGeneralLN = new DataTable();
            // Created outside the try so that an unregistered book returns an empty string rather
            // than null.
            StringBuilder sbQuery = new StringBuilder();
            try
            {

                #region Generacion de Script

                CLS_MAESTRA objMaestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                var clientTableName = objMaestra.GetHeaderTableName("eClient");
                var supplierTableName = objMaestra.GetHeaderTableName("eSupplier");
                var local69TableName = objMaestra.GetHeaderTableName("LN69B");
                // The web list table is referenced by this fixed name, not looked up. It has to be
                // loaded into the session before the script runs.
                var web69TableName = "#LN69B_TMP";
                // The attachments table is looked up like a book, and its name is written straight
                // into the script text.
                var dirDocs = objMaestra.GetHeaderTableName("Digitalizador_Articulo69");

                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    // @VERIFICAR and @ORIGEN are not declared in this text. The caller has to
                    // supply them, for example as parameters of the procedure that wraps this
                    // script.
                    sbQuery.AppendLine("/* @VERIFICAR: 0= VERIFICACION, 1= CARGAR GRID INICIO */");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("/*@ORIGEN: 0 = Todos, 1 = Proveedores, 2 = Clientes */");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("BEGIN TRY");
                    sbQuery.AppendLine("	BEGIN TRANSACTION;");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("   DECLARE @FILTROORIGEN NVARCHAR(100)");
                    sbQuery.AppendLine("   DECLARE @SQL NVARCHAR(MAX)");
                    sbQuery.AppendLine("   SET @FILTROORIGEN=''");
                    sbQuery.AppendLine("   SET @SQL =''");
                    // ID holds the book NUM_DOC when the RFC is stored locally, otherwise 0.
                    // ADJUNTOS is set for RFCs that have attachments.
                    sbQuery.AppendLine("   CREATE TABLE #ARTICULO69B (ID INT,RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),INFOSATPRESUNTO NVARCHAR(500),FECHASATPRESUNTO NVARCHAR(100),INFODOFPRESUNTO NVARCHAR(500),FECHADOFPRESUNTO NVARCHAR(100),INFODESVIRTUARON NVARCHAR(500),FECHASATDESVIRTUARON NVARCHAR(100),INFODESVIRTUARONDOF NVARCHAR(500),FECHADOFDESVIRTUARON NVARCHAR(100),INFODEFINITIVO NVARCHAR(500),");
                    sbQuery.AppendLine("   FECHASATDEFINITIVO NVARCHAR(100),INFODEFINITIVODOF NVARCHAR(500),FECHADOFDEFINITIVO NVARCHAR(100),INFOSENTENCIAFAVORABLE NVARCHAR(500),INFOSENTENCIAFAVORABLE2 NVARCHAR(500),FECHASATSENTENCIAFAVORABLE NVARCHAR(100),FECHADOFSENTENCIAFAVORABLE NVARCHAR(100),ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500),USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50),ORIGEN NVARCHAR(50),FECHASATPRESUNTOCORREGIDA DATETIME,ADJUNTOS BIT)");
                    // Holds one row per RFC that has at least one qualifying attachment.
                    sbQuery.AppendLine("   CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    sbQuery.AppendLine("");
                    // All filling happens inside this block. With any other @VERIFICAR value the
                    // script skips to the final SELECT and returns the empty #ARTICULO69B.
                    sbQuery.AppendLine("   IF (@VERIFICAR =0) BEGIN");
                    sbQuery.AppendLine("	  CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("      IF (@ORIGEN=0) BEGIN");
                    sbQuery.AppendLine("	        INSERT INTO #RFCTMP");
                    sbQuery.AppendLine("	        SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    // Unlike the insert procedure and the general list, these joins do not exclude
                    // the two generic RFCs.
                    sbQuery.AppendLine("          INNER JOIN " + clientTableName + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("          INSERT INTO #RFCTMP");
                    sbQuery.AppendLine("          SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    sbQuery.AppendLine("          INNER JOIN " + supplierTableName + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    sbQuery.AppendLine("");
                    // Same catch-all as the insert procedure: input RFCs found in neither
                    // catalogue are added with an empty origin and name.
                    sbQuery.AppendLine("          INSERT INTO #RFCTMP");
                    sbQuery.AppendLine("          SELECT R1.RFC,'',''	FROM #RFCS R1");
                    sbQuery.AppendLine("          LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    sbQuery.AppendLine("          WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    sbQuery.AppendLine("");
                    // The quotes are doubled because the filter is concatenated into dynamic SQL.
                    // Here the empty origin '' is also accepted, which keeps RFCs found in no
                    // catalogue.
                    sbQuery.AppendLine("          SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'','''')'");
                    sbQuery.AppendLine("	     END");
                    sbQuery.AppendLine("	     ELSE BEGIN");
                    sbQuery.AppendLine("		     IF(@ORIGEN =1) BEGIN");
                    sbQuery.AppendLine("		       INSERT INTO #RFCTMP");
                    sbQuery.AppendLine("		       SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    sbQuery.AppendLine("		       INNER JOIN " + supplierTableName + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("		       INSERT INTO #RFCTMP");
                    sbQuery.AppendLine("		       SELECT R1.RFC,'',''	FROM #RFCS R1");
                    sbQuery.AppendLine("		       LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    sbQuery.AppendLine("		       WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("             SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''PROVEEDORES'','''')'");
                    sbQuery.AppendLine("          END");
                    sbQuery.AppendLine("");
                    // Any @ORIGEN value other than 0 or 1 takes this clients-only branch.
                    sbQuery.AppendLine("		     ELSE BEGIN");
                    sbQuery.AppendLine("		        INSERT INTO #RFCTMP");
                    sbQuery.AppendLine("		        SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    sbQuery.AppendLine("             INNER JOIN " + clientTableName + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("		        INSERT INTO #RFCTMP");
                    sbQuery.AppendLine("		        SELECT R1.RFC,'',''	FROM #RFCS R1");
                    sbQuery.AppendLine("		        LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                    sbQuery.AppendLine("		        WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("             SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'','''')'");
                    sbQuery.AppendLine("		     END");
                    sbQuery.AppendLine("	     END");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("     INSERT INTO #DOCDI");
                    // Marks each RFC that has at least one attached document with TIPOARTICULO =
                    // 1. DISTINCT keeps one row per RFC.
                    sbQuery.AppendLine("     SELECT DISTINCT (RFC), (1)AS BIT FROM " + dirDocs + " WHERE NUM_DOC >0 AND TIPOARTICULO =1");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("     INSERT INTO #ARTICULO69B");
                    // Every row of the web list enters with ID 0 and empty statuses. The join
                    // below fills in the local book's NUM_DOC and statuses.
                    sbQuery.AppendLine("     SELECT 0,RFC,NOMBRE,TIPO,INFOSATPRESUNTO,FHASATPRESUNTO,INFODOFPRESUNTO,FHADOFPRESUNTO,INFODESVIRTUARON,FHASATDESVIRTUARON,INFODESVIRTUARONDOF,FHADOFDESVIRTUARON,INFODEFINITIVO,FHASATDEFINITIVOS,INFODEFINITIVODOF,FHADOFDEFINITIVOS,INFOSENTENCIAFAVORABLE,INFOSENTENCIAFAVORABLE2,FHASATSENTENCIAFAVORABLE,FHADOFSENTENCIAFAVORABLE,'','','','','',FECHASATPRESUNTOCORREGIDA,0");
                    sbQuery.AppendLine("     FROM " + web69TableName + "");
                    sbQuery.AppendLine("");
                    // An RFC with several active book rows matches several times, and ID and
                    // statuses then come from one of them.
                    sbQuery.AppendLine("     UPDATE A69 SET A69.ID= R.NUM_DOC, A69.ESTATUSINVESTIGACION =R.ESTATUSINVESTIGACION, A69.USUARIOCAMBIOESTATUS = R.USUARIOCAMBIOESTATUS,A69.ESTATUSINVESTIGACIONGENERAL= R.ESTATUSINVESTIGACIONGENERAL, A69.USUARIOCAMBIOESTATUSGENERAL=R.USUARIOCAMBIOESTATUSGENERAL FROM #ARTICULO69B A69");
                    sbQuery.AppendLine("     INNER JOIN " + HeaderTableName + " R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    sbQuery.AppendLine("     WHERE R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT AND R.NUM_DOC >0");
                    sbQuery.AppendLine("");
                    // Rows whose RFC is not among the input RFCs keep the empty ORIGEN set at
                    // insert time.
                    sbQuery.AppendLine("     UPDATE A69 SET A69.ORIGEN=  UPPER(R.ORIGEN) FROM #ARTICULO69B A69");
                    sbQuery.AppendLine("     INNER JOIN #RFCTMP R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    sbQuery.AppendLine("     WHERE R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT");
                    sbQuery.AppendLine("");
                    // RFCs without an active match in the web list are reported as 'RFC SIN
                    // INCIDENCIAS'.
                    sbQuery.AppendLine("     INSERT INTO #ARTICULO69B (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    // These rows get ID 0 and the fixed TIPO. Every column not in the insert list,
                    // ADJUNTOS included, stays NULL.
                    sbQuery.AppendLine("     SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS' ");
                    sbQuery.AppendLine("     FROM #RFCTMP T1 ");
                    sbQuery.AppendLine("     LEFT JOIN " + web69TableName + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND ISNULL(T2.DESCARGADO,0) =1 AND ISNULL(T2.ELIMINADO,0) =0");
                    sbQuery.AppendLine("     WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("     UPDATE #ARTICULO69B SET RAZONSOCIAL =REPLACE(RAZONSOCIAL, Char(34), '') ");
                    // Rows copied from the web list start with ADJUNTOS 0. Rows added as 'RFC SIN
                    // INCIDENCIAS' start with NULL unless the RFC has attachments.
                    sbQuery.AppendLine("     UPDATE A69 SET A69.ADJUNTOS= R.ADJUNTOS");
                    sbQuery.AppendLine("     FROM #ARTICULO69B A69");
                    sbQuery.AppendLine("     INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                    sbQuery.AppendLine("");
                    // #RESULT_I_SAT69B must already exist in the session. CreateTableTMPArt69B
                    // creates it with the same column order, which SELECT * depends on.
                    sbQuery.AppendLine("     INSERT INTO #RESULT_I_SAT69B SELECT * FROM #ARTICULO69B");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("     DROP TABLE #RFCTMP");
                    sbQuery.AppendLine("   END");
                    sbQuery.AppendLine("");
                    // The final SELECT runs for either @VERIFICAR value. INFOSENTENCIAFAVORABLE2
                    // is returned under the name INFOSENTENCIAFAVORABLEDOF.
                    sbQuery.AppendLine(" SELECT ID,RFC,RAZONSOCIAL,ORIGEN,ADJUNTOS,TIPO,");
                    sbQuery.AppendLine("		INFOSATPRESUNTO, FECHASATPRESUNTO, INFODOFPRESUNTO, FECHADOFPRESUNTO,");
                    sbQuery.AppendLine("		INFODESVIRTUARON, FECHASATDESVIRTUARON, INFODESVIRTUARONDOF, FECHADOFDESVIRTUARON,");
                    sbQuery.AppendLine("		INFODEFINITIVO, FECHASATDEFINITIVO, INFODEFINITIVODOF, FECHADOFDEFINITIVO,");
                    sbQuery.AppendLine("		INFOSENTENCIAFAVORABLE,FECHASATSENTENCIAFAVORABLE,INFOSENTENCIAFAVORABLE2 AS INFOSENTENCIAFAVORABLEDOF,	FECHADOFSENTENCIAFAVORABLE,");
                    sbQuery.AppendLine("		ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS,ESTATUSINVESTIGACIONGENERAL,USUARIOCAMBIOESTATUSGENERAL");
                    // ID DESC puts the rows found in the local book ahead of those with ID 0.
                    sbQuery.AppendLine("		FROM #ARTICULO69B ORDER BY ID DESC");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("   DROP TABLE #ARTICULO69B");
                    sbQuery.AppendLine("   DROP TABLE #DOCDI");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("	COMMIT TRANSACTION;");
                    sbQuery.AppendLine("END TRY");
                    sbQuery.AppendLine("BEGIN CATCH");
                    sbQuery.AppendLine("	ROLLBACK TRANSACTION;");
                    // The CATCH rolls back without re-raising. A failure inside the TRY therefore
                    // reaches the caller as no rows rather than as an error.
                    sbQuery.AppendLine("END CATCH");
                    sbQuery.AppendLine("");
                }

                #endregion

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.GetListaRFCIndividual69B: " + ex.Message);
            }
            return sbQuery.ToString();
        }

        public string GetListaRFCGeneral69B()
        {

            DataTable dtRFCGeneralLN = new DataTable();
            StringBuilder sbQuery = new StringBuilder();
            try
            {

                #region Generacion de Script

                CLS_MAESTRA objMaestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                var clientTableName = objMaestra.GetHeaderTableName("eClient");
                var supplierTableName = objMaestra.GetHeaderTableName("eSupplier");
                var local69TableName = objMaestra.GetHeaderTableName("LN69B");
                var web69TableName = "#LN69B_TMP";
                var dirDocs = objMaestra.GetHeaderTableName("Digitalizador_Articulo69");
                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    sbQuery.AppendLine("/* @VERIFICAR: 0= VERIFICACION, 1= CARGAR GRID INICIO */");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("/*@ORIGEN: 0 = Todos, 1 = Proveedores, 2 = Clientes */");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("BEGIN TRY");
                    sbQuery.AppendLine("	BEGIN TRANSACTION;");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine(" DECLARE @FILTROORIGEN NVARCHAR(100)");
                    sbQuery.AppendLine(" DECLARE @SQL NVARCHAR(MAX)");
                    sbQuery.AppendLine(" SET @FILTROORIGEN=''");
                    sbQuery.AppendLine(" SET @SQL =''");
                    // #RFCLN holds the distinct active RFCs of the web list.
                    sbQuery.AppendLine(" CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                    sbQuery.AppendLine(" CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                    sbQuery.AppendLine(" CREATE TABLE #ARTICULO69 (ID INT,RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),INFOSATPRESUNTO NVARCHAR(500),FECHASATPRESUNTO NVARCHAR(100),INFODOFPRESUNTO NVARCHAR(500),FECHADOFPRESUNTO NVARCHAR(100),INFODESVIRTUARON NVARCHAR(500),FECHASATDESVIRTUARON NVARCHAR(100),INFODESVIRTUARONDOF NVARCHAR(500),FECHADOFDESVIRTUARON NVARCHAR(100),INFODEFINITIVO NVARCHAR(500),");
                    sbQuery.AppendLine("						  FECHASATDEFINITIVO NVARCHAR(100),INFODEFINITIVODOF NVARCHAR(500),FECHADOFDEFINITIVO NVARCHAR(100),INFOSENTENCIAFAVORABLE NVARCHAR(500),INFOSENTENCIAFAVORABLE2 NVARCHAR(500),FECHASATSENTENCIAFAVORABLE NVARCHAR(100),FECHADOFSENTENCIAFAVORABLE NVARCHAR(100),ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500),USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50),ORIGEN NVARCHAR(50),FECHASATPRESUNTOCORREGIDA DATETIME,ADJUNTOS BIT)");
                    sbQuery.AppendLine(" CREATE TABLE #RFCLN (RFC NVARCHAR(30))");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                    sbQuery.AppendLine("	 IF (@ORIGEN=0) BEGIN");
                    sbQuery.AppendLine("		 INSERT INTO #RFCTMP");
                    sbQuery.AppendLine("		 SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    // The joins here exclude the two generic RFCs, and no catch-all insert
                    // follows. An input RFC found in no catalogue is therefore not in #RFCTMP and
                    // cannot appear as 'RFC SIN INCIDENCIAS'.
                    sbQuery.AppendLine("		 INNER JOIN " + clientTableName + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("		 INSERT INTO #RFCTMP");
                    sbQuery.AppendLine("		 SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    sbQuery.AppendLine("		 INNER JOIN " + supplierTableName + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("");
                    // The general list has no catch-all insert, so the filter keeps only rows with
                    // a clients or suppliers origin.
                    sbQuery.AppendLine("      SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'')'");
                    sbQuery.AppendLine("	 END");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("	 ELSE BEGIN");
                    sbQuery.AppendLine("		 IF(@ORIGEN =1) BEGIN");
                    sbQuery.AppendLine("		   INSERT INTO #RFCTMP");
                    sbQuery.AppendLine("		   SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                    sbQuery.AppendLine("		   INNER JOIN " + supplierTableName + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("");
                    // The doubled quotes become single ones once @SQL runs. Example: the filter
                    // text ends as "AND A69.ORIGEN COLLATE DATABASE_DEFAULT ='PROVEEDORES'".
                    sbQuery.AppendLine("        SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT =''PROVEEDORES'''");
                    sbQuery.AppendLine("		  END");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("		 ELSE BEGIN");
                    sbQuery.AppendLine("		   INSERT INTO #RFCTMP");
                    sbQuery.AppendLine("		   SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                    sbQuery.AppendLine("		   INNER JOIN " + clientTableName + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("        SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT = ''CLIENTES'''");
                    sbQuery.AppendLine("		  END");
                    sbQuery.AppendLine("	 END");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("  INSERT INTO #RFCLN");
                    // Active RFCs of the web list. The book rows shown while verifying are limited
                    // to these.
                    sbQuery.AppendLine("  SELECT DISTINCT(RFC) FROM " + web69TableName + " WHERE  ISNULL(DESCARGADO,0) =1 AND ISNULL(ELIMINADO,0) =0");
                    sbQuery.AppendLine("");
                    // Built as dynamic SQL so the origin filter chosen above can be appended as
                    // text.
                    sbQuery.AppendLine("  SET @SQL='INSERT INTO #ARTICULO69");
                    // NUM_DOC fills ID, UPPER normalises the origin, and the trailing 0 starts
                    // ADJUNTOS.
                    sbQuery.AppendLine("  SELECT A69.NUM_DOC,A69.RFC,A69.RAZONSOCIAL,A69.TIPO,A69.INFOSATPRESUNTO,A69.FECHASATPRESUNTO,A69.INFODOFPRESUNTO,A69.FECHADOFPRESUNTO,A69.INFODESVIRTUARON,A69.FECHASATDESVIRTUARON,A69.INFODESVIRTUARONDOF,A69.FECHADOFDESVIRTUARON,A69.INFODEFINITIVO,A69.FECHASATDEFINITIVO,A69.INFODEFINITIVODOF,A69.FECHADOFDEFINITIVO,A69.INFOSENTENCIAFAVORABLE,A69.INFOSENTENCIAFAVORABLE2,A69.FECHASATSENTENCIAFAVORABLE,A69.FECHADOFSENTENCIAFAVORABLE,A69.ESTATUSINVESTIGACION,A69.USUARIOCAMBIOESTATUS,A69.ESTATUSINVESTIGACIONGENERAL,A69.USUARIOCAMBIOESTATUSGENERAL,UPPER(A69.ORIGEN),A69.FECHASATPRESUNTOCORREGIDA,0");
                    sbQuery.AppendLine("  FROM " + HeaderTableName + " A69");
                    // The book rows are joined only to #RFCLN, not to #RFCS or #RFCTMP. In
                    // verification mode the rows shown are every active book row whose RFC is
                    // active in the web list, filtered by origin. The input RFCs affect only the
                    // rows added later.
                    sbQuery.AppendLine("  LEFT JOIN #RFCLN T1 ON A69.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT-- AND ISNULL(T1.DESCARGADO,0) =1 AND ISNULL(T1.ELIMINADO,0) =0");
                    // Repeating the join equality in the WHERE makes the LEFT JOIN behave as an
                    // inner join. The origin filter is appended after the closing quote. Example:
                    // with @ORIGEN = 2 the statement ends "A69.NUM_DOC > 0 AND A69.ORIGEN COLLATE
                    // DATABASE_DEFAULT = 'CLIENTES'".
                    sbQuery.AppendLine("  WHERE A69.RFC COLLATE DATABASE_DEFAULT = T1.RFC COLLATE DATABASE_DEFAULT AND A69.NUM_DOC > 0 '+@FILTROORIGEN");
                    sbQuery.AppendLine("  EXECUTE SP_EXECUTESQL @SQL");
                    sbQuery.AppendLine(" END");
                    sbQuery.AppendLine(" ELSE BEGIN");
                    sbQuery.AppendLine("   SET @SQL='INSERT INTO #ARTICULO69");
                    sbQuery.AppendLine("   SELECT A69.NUM_DOC,A69.RFC,A69.RAZONSOCIAL,A69.TIPO,A69.INFOSATPRESUNTO,A69.FECHASATPRESUNTO,A69.INFODOFPRESUNTO,A69.FECHADOFPRESUNTO,A69.INFODESVIRTUARON,A69.FECHASATDESVIRTUARON,A69.INFODESVIRTUARONDOF,A69.FECHADOFDESVIRTUARON,A69.INFODEFINITIVO,A69.FECHASATDEFINITIVO,A69.INFODEFINITIVODOF,A69.FECHADOFDEFINITIVO,A69.INFOSENTENCIAFAVORABLE,A69.INFOSENTENCIAFAVORABLE2,A69.FECHASATSENTENCIAFAVORABLE,A69.FECHADOFSENTENCIAFAVORABLE,A69.ESTATUSINVESTIGACION,A69.USUARIOCAMBIOESTATUS,A69.ESTATUSINVESTIGACIONGENERAL,A69.USUARIOCAMBIOESTATUSGENERAL,UPPER(A69.ORIGEN),A69.FECHASATPRESUNTOCORREGIDA,0");
                    sbQuery.AppendLine("   FROM " + HeaderTableName + " A69");
                    // Grid-load mode (@VERIFICAR <> 0) lists every active book row, newest first,
                    // without looking at #RFCS.
                    sbQuery.AppendLine("   WHERE NUM_DOC > 0 '+@FILTROORIGEN+'");
                    // The final SELECT orders rows again by ID DESC, so this ORDER BY does not set
                    // the returned order.
                    sbQuery.AppendLine("   ORDER BY A69.FHA_ALTA DESC'");
                    sbQuery.AppendLine("   EXECUTE SP_EXECUTESQL @SQL");
                    sbQuery.AppendLine(" END");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine(" INSERT INTO #DOCDI");
                    // Same attachment marking as in the individual list. It runs in both modes.
                    sbQuery.AppendLine(" SELECT DISTINCT (RFC), (1)AS BIT FROM " + dirDocs + " WHERE NUM_DOC >0 AND TIPOARTICULO =1");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("");
                    // Rows with no incidence are added only in verification mode.
                    sbQuery.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                    sbQuery.AppendLine("	   INSERT INTO #ARTICULO69 (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                    sbQuery.AppendLine("	   SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS'");
                    sbQuery.AppendLine("	   FROM #RFCTMP T1 ");
                    sbQuery.AppendLine("	   LEFT JOIN " + web69TableName + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND ISNULL(T2.DESCARGADO,0) =1 AND ISNULL(T2.ELIMINADO,0) =0");
                    sbQuery.AppendLine("	   WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                    sbQuery.AppendLine(" END");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine(" UPDATE A69 SET A69.ADJUNTOS= R.ADJUNTOS");
                    sbQuery.AppendLine(" FROM #ARTICULO69 A69");
                    sbQuery.AppendLine(" INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine(" SELECT ID,RFC,RAZONSOCIAL,ORIGEN,ADJUNTOS,TIPO,");
                    sbQuery.AppendLine("		INFOSATPRESUNTO, FECHASATPRESUNTO, INFODOFPRESUNTO, FECHADOFPRESUNTO,");
                    sbQuery.AppendLine("		INFODESVIRTUARON, FECHASATDESVIRTUARON, INFODESVIRTUARONDOF, FECHADOFDESVIRTUARON,");
                    sbQuery.AppendLine("		INFODEFINITIVO, FECHASATDEFINITIVO, INFODEFINITIVODOF, FECHADOFDEFINITIVO,");
                    sbQuery.AppendLine("		INFOSENTENCIAFAVORABLE,FECHASATSENTENCIAFAVORABLE,INFOSENTENCIAFAVORABLE2 AS INFOSENTENCIAFAVORABLEDOF,	FECHADOFSENTENCIAFAVORABLE,");
                    sbQuery.AppendLine("		ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS,ESTATUSINVESTIGACIONGENERAL,USUARIOCAMBIOESTATUSGENERAL");
                    // ID DESC puts the highest book NUM_DOC first. The 'RFC SIN INCIDENCIAS' rows,
                    // with ID 0, come last.
                    sbQuery.AppendLine("		FROM #ARTICULO69 ORDER BY ID DESC");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine(" DROP TABLE #ARTICULO69");
                    sbQuery.AppendLine(" DROP TABLE #RFCDUP");
                    sbQuery.AppendLine(" DROP TABLE #RFCTMP");
                    sbQuery.AppendLine(" DROP TABLE #DOCDI");
                    sbQuery.AppendLine(" DROP TABLE #RFCLN");
                    sbQuery.AppendLine("");
                    sbQuery.AppendLine("	COMMIT TRANSACTION;");
                    sbQuery.AppendLine("END TRY");
                    sbQuery.AppendLine("BEGIN CATCH");
                    sbQuery.AppendLine("	ROLLBACK TRANSACTION;");
                    sbQuery.AppendLine("END CATCH");
                }
                #endregion

            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.GetListaRFCGeneral69B: " + ex.Message);
            }
            return sbQuery.ToString();


        }

        /// <summary>
        /// Esta función carga el Grid de la lista negra individual.
        /// </summary>
        /// <param name="Origen"> Type - OriginType | Default - OriginType.All | Representa el tipo de origen del RFC a cargar en el expediente. </param>
        /// <param name="Verificar"> Type - LoadType | Default - LoadType.Verification | Representa el tipo de carga de la lista negra. </param>
        /// <param name="TipoVerificacion"> Type - VerificationType | Default - VerificationType.EntireProcess | Representa el tipo de verificación</param>
        /// <param name="RFCs"> Type - String | Representa la lista RFC a verificar en la lista negra. </param>
        /// <param name="Connection"> Represetna la conexión a la base de datos</param>        
        /// <returns> Type - DataTable Representa el resultado de la carga del grid de la lsita negra Indivudal</returns>
        public DataTable LoadGridIndidualA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar,
             CLS_Enums_Info.VerificationType TipoVerificacion, string RFCs, System.Data.SqlClient.SqlConnection Connection)
        {
            try
            {
                // Only @VERIFICAR and @ORIGEN are sent to the procedure, with a timeout of 999.
                Hashtable htblParameters = new Hashtable();
                // Convert.ToInt32 on an enum gives its underlying number. The scripts read
                // @VERIFICAR 0 as verification and @ORIGEN 0, 1 and 2 as all, suppliers and
                // clients, so the enum values must follow that numbering.
                htblParameters.Add("@VERIFICAR", Convert.ToInt32(Verificar));
                htblParameters.Add("@ORIGEN", Convert.ToInt32(Origen));
                // Receives the caller's SqlConnection object, not a connection string. This
                // differs from the report methods further down, which pass strings.
                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetLoadIndividualA69B", htblParameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("CLS_Articulo69BDAL.LoadGridIndidualA69B: {0}", ex.Message));

            }
        }

        /// <summary>
        /// Same call pattern as LoadGridIndidualA69B, but for the general grid procedure. Note the
        /// parameter order: Verificar, TipoVerificacion, Origen, Connection. It is not the
        /// individual method's order.
        /// </summary>
        public DataTable LoadGridGeneralA69B(CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.VerificationType TipoVerificacion
            , CLS_Enums_Info.OriginType Origen, System.Data.SqlClient.SqlConnection Connection)
        {
            try
            {
                Hashtable htblParameters = new Hashtable();
                htblParameters.Add("@VERIFICAR", Convert.ToInt32(Verificar));
                htblParameters.Add("@ORIGEN", Convert.ToInt32(Origen));
                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetLoadGeneralA69B", htblParameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("CLS_Articulo69BDAL.LoadGridGeneralA69B: {0}", ex.Message));

            }
        }

        /// <summary>
        /// Esta función ejecuta el procedimiento de insertar los registros en la lista negra local.
        /// </summary>
        /// <returns>Type - DataTable</returns>
        public DataTable InsertBookA69B(CLS_Enums_Info.OriginType Origen, string Usuario, SqlConnection Connection)
        {
            try
            {
                // Runs the installed SP_BL_InsertBookA69B. Its result is the per-origin summary
                // returned by that procedure.
                Hashtable htblParameters = new Hashtable();
                // The login given here becomes USUARIO on every book row the procedure inserts.
                htblParameters.Add("@USUARIO", Usuario);
                htblParameters.Add("@ORIGEN", Convert.ToInt32(Origen));
                // The generated procedure reads #RFCS and #LN69B_TMP without creating them, so
                // both must exist on this connection. The procedure itself must already be
                // installed through VerifyDefaultProceduresA69B.
                return SqlHelper.GetTableFromStoredProcedure("SP_BL_InsertBookA69B", htblParameters, Connection, 999);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("CLS_Articulo69BDAL.InsertBookA69B: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Esta función actualiza el estatus de investigación de los RFCs seleccionados.
        /// </summary>
        /// <param name="ListaID"> Type - String | Representa la lista de identificadores de los registros a actualizar. </param>
        /// <param name="Estatus"> Type - String | Representa el nuevo estatus de investigación. </param>
        /// <returns> Type - Integer</returns>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            try
            {
                CLS_EstatusInvestigacionInfo objArticulo69BInfo = new CLS_EstatusInvestigacionInfo();
                CLS_MAESTRA objMasterBL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                // Returns -1 when the book has no header table.
                string HeaderTableName = objMasterBL.GetHeaderTableName(BookName);
                List<CLS_EstatusInvestigacionInfo> ListaA69B = new List<CLS_EstatusInvestigacionInfo>();
                // The local HeaderTableName hides the field of the same name, so the shared field
                // is not changed by this method.
                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    StringBuilder sbListaID = new StringBuilder();
                    // Only digits and commas are kept, so the ID list placed in the statement can
                    // hold nothing else. Example: "12, 15;x" becomes "12,15". An empty result
                    // yields "IN ()", which fails and is rethrown.
                    foreach (char caracter in ListaID ?? string.Empty)
                    {
                        if (char.IsDigit(caracter) || caracter == ',')
                        {
                            sbListaID.Append(caracter);
                        }
                    }
                    // A fresh connection from ConnectionString is opened and disposed here,
                    // separate from any connection the caller holds.
                    using (SqlConnection objConnection = new SqlConnection(ConnectionString))
                    using (SqlCommand objCommand = new SqlCommand(String.Format(@"UPDATE {0} SET EstatusInvestigacion = @ESTATUS, UsuarioCambioEstatus=@USUARIO WHERE NUM_DOC in ({1}); SELECT @@ROWCOUNT;",
                        HeaderTableName, sbListaID.ToString()), objConnection))
                    {
                        // Status and user go in as parameters. Only the table name and the
                        // filtered ID list are formatted into the command text.
                        objCommand.Parameters.AddWithValue("@ESTATUS", Estatus ?? string.Empty);
                        // The user is the global login, and a null Login is stored as an empty
                        // string.
                        objCommand.Parameters.AddWithValue("@USUARIO", PROCNASA.GLOBAL.gUsuario.Login ?? string.Empty);
                        objConnection.Open();
                        // SELECT @@ROWCOUNT makes ExecuteScalar return the number of rows updated.
                        // Retired rows cannot match, because the filtered list has no minus signs.
                        // Example: "5,7,9" where 9 is not an active NUM_DOC returns 2.
                        return Convert.ToInt32(objCommand.ExecuteScalar());
                    }
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.CambiarEstatusInvestigacion: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the newest active 69-B row of each RFC from one division's database. Each row is
        /// tagged with the given division, origin path and company. An unregistered book gives an
        /// empty table.
        /// </summary>
        public DataTable GetRFCSListaNegra(string ConexionSucursales, string Empresa, string Division, CLS_Enums_Info.OriginType OriginType, string DivisionOrigen)
        {
            // Stays empty when the book is not registered in the division database.
            DataTable dtRFCSProcesar = new DataTable();
            StringBuilder sbQuery = new StringBuilder();
            try
            {
                string OriginTxt = "";
                CLS_MAESTRA objMaestra = new CLS_MAESTRA { ConnectionString = ConexionSucursales };

                // Any origin other than suppliers or clients, including All, accepts both values.
                switch (OriginType)
                {
                    case CLS_Enums_Info.OriginType.Proveedores:
                        OriginTxt = " and Origen = 'Proveedores'";
                        break;
                    case CLS_Enums_Info.OriginType.Clientes:
                        OriginTxt = " and Origen = 'Clientes'";
                        break;
                    default:
                        OriginTxt = " and Origen in('Proveedores','Clientes')";
                        break;
                }

                // The lookup goes through objMaestra, which points at ConexionSucursales, so the
                // table name belongs to the division database.
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    // The insert below has no column list, so the select list must match these
                    // columns by position.
                    sbQuery.AppendLine("create table #Articulo69 (Division nvarchar(500),DivisionOrigen nvarchar(500),Empresa nvarchar(2000),RFC nvarchar(30),RazonSocial nvarchar(2000),OrigenLN nvarchar(50),EstatusInvestigacion nvarchar(150),Tipo nvarchar(50) , InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000),InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100),FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100), FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100),FechaCambio datetime,Usuario nvarchar(100))");
                    sbQuery.AppendLine("declare @ID int");
                    sbQuery.AppendLine("declare @RFC nvarchar(30)");
                    sbQuery.AppendLine("set @ID =0");
                    sbQuery.AppendLine("set @RFC =''");
                    sbQuery.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    // One pass per distinct active RFC of the chosen origin.
                    sbQuery.AppendLine("SELECT distinct rfc from " + HeaderTableName + " where num_doc>0 " + OriginTxt);
                    sbQuery.AppendLine("OPEN #ListaNegra  ");
                    sbQuery.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    sbQuery.AppendLine("INTO @RFC");
                    sbQuery.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    sbQuery.AppendLine("BEGIN  ");
                    sbQuery.AppendLine("insert into #Articulo69 ");
                    // Takes only the newest active row of each RFC by FHA_ALTA. Empty text becomes
                    // 'N/A', and an empty status becomes 'Sin Estatus'. The change date and user
                    // fall back to the creation date and creating user.
                    sbQuery.AppendLine("select top 1 @DIVISION,@DIVISIONORIGEN,@EMPRESA,rfc,RazonSocial,Origen,CASE WHEN ISNULL(EstatusInvestigacion,'')='' THEN 'Sin Estatus' ELSE EstatusInvestigacion END,Tipo,CASE WHEN ISNULL(InfoSATPresunto,'')='' THEN 'N/A' ELSE InfoSATPresunto END,CASE WHEN ISNULL(InfoDOFPresunto,'')='' THEN 'N/A' ELSE InfoDOFPresunto END,CASE WHEN ISNULL(InfoDesvirtuaron,'')='' THEN 'N/A' ELSE InfoDesvirtuaron END,CASE WHEN ISNULL(InfoDefinitivo,'')='' THEN 'N/A' ELSE InfoDefinitivo END,CASE WHEN ISNULL(FechaSATPresunto,'')='' THEN 'N/A' ELSE FechaSATPresunto END,CASE WHEN ISNULL(FechaDOFPresunto,'')='' THEN 'N/A' ELSE FechaDOFPresunto END, CASE WHEN ISNULL(FechaSATDesvirtuaron,'')='' THEN 'N/A' ELSE FechaSATDesvirtuaron END,CASE WHEN ISNULL(FechaDOFDesvirtuaron,'N/A') ='' THEN 'N/A' ELSE FechaDOFDesvirtuaron END,CASE WHEN ISNULL(FechaSATDefinitivo,'')='' THEN 'N/A' ELSE FechaSATDefinitivo END,CASE WHEN ISNULL(FechaDOFDefinitivo,'')='' THEN 'N/A' ELSE FechaDOFDefinitivo END, CASE WHEN ISNULL(FechaListaSAT,'')='' THEN 'N/A' ELSE FechaListaSAT END,CASE WHEN ISNULL(FechaActualizacionLista,'')='' THEN 'N/A' ELSE FechaActualizacionLista END,case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end,case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end");
                    // OriginTxt is repeated here so the newest row chosen belongs to a requested
                    // origin. Without it, an RFC stored under both origins could yield the row of
                    // the other origin.
                    sbQuery.AppendLine("from " + HeaderTableName + " where num_doc>0 and RFC=@RFC " + OriginTxt + " order by FHA_ALTA desc");
                    sbQuery.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    sbQuery.AppendLine("END");
                    sbQuery.AppendLine("CLOSE #ListaNegra");
                    sbQuery.AppendLine("DEALLOCATE #ListaNegra ");
                    // Rows come back sorted by RFC, one per distinct RFC of the chosen origin.
                    sbQuery.AppendLine("select *  from #Articulo69 order by RFC");
                    sbQuery.AppendLine("drop table #Articulo69");
                    // Runs against the division's own connection string, and the book name is
                    // resolved on that same database. Division, origin and company are passed as
                    // parameters and copied into every row.
                    using (SqlConnection objConnection = new SqlConnection(ConexionSucursales))
                    using (SqlCommand objCommand = new SqlCommand(sbQuery.ToString(), objConnection))
                    using (SqlDataAdapter objAdapter = new SqlDataAdapter(objCommand))
                    {
                        objCommand.Parameters.AddWithValue("@DIVISION", Division ?? string.Empty);
                        objCommand.Parameters.AddWithValue("@DIVISIONORIGEN", DivisionOrigen ?? string.Empty);
                        objCommand.Parameters.AddWithValue("@EMPRESA", Empresa ?? string.Empty);
                        // Fill opens the closed connection itself and closes it afterwards. The
                        // only result set of the batch is the final select.
                        objAdapter.Fill(dtRFCSProcesar);
                    }
                    return dtRFCSProcesar;
                }
                return dtRFCSProcesar;
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.GetRFCSListaNegra: " + ex.Message);
            }
        }

        /// <summary>
        /// Esta función retorna el Script del concentrado por división de la lista negra 69-B.
        /// </summary>
        /// <returns> Type - String</returns>
        public string GetConcentradoXDivisionA69B()
        {
            try
            {
                StringBuilder sbQuery = new StringBuilder();
                CLS_MAESTRA objMaestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                // The book table name is fixed into the text when it is generated. The invoice
                // tables are looked up only when the script runs.
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                sbQuery.AppendLine("DECLARE @gMaestra NVARCHAR(50)");
                sbQuery.AppendLine("DECLARE @gMaestraSAT NVARCHAR(50)");
                sbQuery.AppendLine("DECLARE @SQL NVARCHAR(MAX)");
                sbQuery.AppendLine("DECLARE @FILTRO_ORIGEN NVARCHAR(100)");
                sbQuery.AppendLine("");
                // The script declares none of these inputs, nor @Detalles, which it also reads.
                // LoadConcentradoXDivisionA69B passes parameters with these names to
                // usp_rpt_GetConcentradoArticulo69B.
                sbQuery.AppendLine("/*");
                sbQuery.AppendLine("@VerTotalFacturas: No Visualizar TotalFacturas =0 Visualizar TotalFacturas =1");
                sbQuery.AppendLine("@Modulo: Guardata = 0, AuditaNET = 1, Ambos = 2");
                sbQuery.AppendLine("@ORIGEN: Todos = 0, Proveedores = 1, Clientes = 2");
                sbQuery.AppendLine("@Division: Division 1");
                sbQuery.AppendLine("@DivisionOrigen: Corp\\Division 1");
                sbQuery.AppendLine("@Empresa: LORVAVEX");
                sbQuery.AppendLine("*/");
                sbQuery.AppendLine("");
                // One row per RFC. The four FLOAT columns hold invoice totals, current and
                // cancelled, for each of the two invoice sources.
                sbQuery.AppendLine("CREATE TABLE #Articulo69B (Division nvarchar(500),DivisionOrigen nvarchar(500),Empresa nvarchar(2000),RFC nvarchar(30),RazonSocial nvarchar(2000),OrigenLN nvarchar(50),EstatusInvestigacion nvarchar(150),Tipo nvarchar(50) , InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000),InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100),FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100), FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100),FechaCambio datetime,Usuario nvarchar(100),UsuarioCambioEstatusInvestigacion nvarchar(50),TotalFacturasVigentesGuardata FLOAT,TotalFacturasCanceladosGuardata FLOAT,TotalFacturasVigentesAuditaNET FLOAT,TotalFacturasCanceladosAuditaNET FLOAT)");
                // The G tables collect totals from the @gMaestra table and the A tables from the
                // @gMaestraSAT table. They can hold several rows per RFC, which are summed per RFC
                // at the end.
                sbQuery.AppendLine("CREATE TABLE #TempCantVigentesG (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                sbQuery.AppendLine("CREATE TABLE #TempCantCanceladosG (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                sbQuery.AppendLine("CREATE TABLE #TempCantVigentesA (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                sbQuery.AppendLine("CREATE TABLE #TempCantCanceladosA (TotalFacturas FLOAT,RFC NVARCHAR(30))");
                // Here #RFCS is created by the script itself, unlike the list scripts that expect
                // the caller to provide it.
                sbQuery.AppendLine("CREATE TABLE #RFCS (RFC NVARCHAR(50))");
                sbQuery.AppendLine("");
                // Both invoice table names are resolved at run time from dbMAESTRA. When one is
                // missing, its totals are skipped and stay at 0.
                sbQuery.AppendLine("SET @gMaestra = (SELECT TAB_ENC from dbMAESTRA where CVE_BLOQ =( SELECT top 1 CVE_BLOQ from dbCONF_BLOQ WHERE DES_BLOQ='gMaestra' and estatus='A' ));");
                sbQuery.AppendLine("SET @gMaestraSAT = (SELECT TAB_ENC from dbMAESTRA where CVE_BLOQ =( SELECT top 1 CVE_BLOQ from dbCONF_BLOQ WHERE DES_BLOQ='gMaestraSAT' and estatus='A' ));");
                sbQuery.AppendLine("");
                // @ORIGEN outside 0, 1 and 2 leaves @FILTRO_ORIGEN NULL. Under the default
                // CONCAT_NULL_YIELDS_NULL setting, every @SQL built with it is then NULL as well.
                sbQuery.AppendLine("IF(@ORIGEN =0) BEGIN");
                // Example: @ORIGEN = 0 gives the text 'Proveedores','Clientes', ready to sit
                // inside IN ( ).
                sbQuery.AppendLine("	SET @FILTRO_ORIGEN ='''Proveedores'',''Clientes'''");
                sbQuery.AppendLine("END ELSE BEGIN");
                sbQuery.AppendLine("	IF(@ORIGEN =1) BEGIN ");
                sbQuery.AppendLine("		SET @FILTRO_ORIGEN ='''Proveedores'''");
                sbQuery.AppendLine("	END ELSE BEGIN");
                sbQuery.AppendLine("		IF(@ORIGEN =2)BEGIN");
                sbQuery.AppendLine("			SET @FILTRO_ORIGEN ='''Clientes'''");
                sbQuery.AppendLine("		END");
                sbQuery.AppendLine("	END");
                sbQuery.AppendLine("END");
                sbQuery.AppendLine("");
                // Distinct active RFCs of the chosen origin. Built dynamically because
                // @FILTRO_ORIGEN is a quoted list held as text.
                sbQuery.AppendLine("SET @SQL= 'INSERT INTO #RFCS SELECT distinct rfc FROM " + HeaderTableName + " WHERE num_doc>0 and Origen in ('+@FILTRO_ORIGEN+')'	");
                sbQuery.AppendLine("EXECUTE SP_EXECUTESQL @SQL");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("DECLARE @ID INT");
                sbQuery.AppendLine("DECLARE @RFC NVARCHAR(30)");
                sbQuery.AppendLine("SET @ID =0");
                sbQuery.AppendLine("SET @RFC =''");
                sbQuery.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                sbQuery.AppendLine("SELECT distinct rfc FROM #RFCS");
                sbQuery.AppendLine("OPEN #ListaNegra ");
                sbQuery.AppendLine("FETCH NEXT FROM #ListaNegra  ");
                sbQuery.AppendLine("INTO @RFC");
                sbQuery.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                sbQuery.AppendLine("BEGIN  ");
                // Invoice totals are computed only when @Detalles = 0 and @VerTotalFacturas = 1.
                // @Modulo = 2 reads both invoice sources, 0 reads only gMaestra, and any other
                // value reads only gMaestraSAT.
                sbQuery.AppendLine("	IF(@Detalles=0) BEGIN");
                sbQuery.AppendLine("	  IF (@VerTotalFacturas=1) BEGIN");
                sbQuery.AppendLine("		  IF(@Modulo =2) BEGIN");
                sbQuery.AppendLine("			  IF (ISNULL(@gMaestraSAT,'')<>'')BEGIN");
                sbQuery.AppendLine("				  SET @SQL= 'INSERT INTO #TempCantVigentesA");
                // INGRESO adds, while EGRESO and TRASLADO subtract. A NULL or zero exchange rate
                // counts as 1. Example: INGRESO 100 at rate 18.5 gives 1850, EGRESO 50 at rate 0
                // gives -50, so the total is 1800. Rows are grouped per issuer, receiver and
                // origin, so one RFC can produce several rows.
                sbQuery.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                // sp_executesql is called without parameters, so @RFC is written into the text as
                // a quoted literal. The RFC matches as issuer or receiver. For client invoices the
                // receiver is credited, otherwise the issuer. CanceladoSAT = 0 takes current
                // invoices and the next statement takes cancelled ones.
                sbQuery.AppendLine("				  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= '''+@RFC+''' OR RFCReceptorSAT='''+@RFC+''') and CanceladoSAT =0 AND OrigenSAT in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'");
                sbQuery.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("				  SET @SQL= 'INSERT INTO #TempCantCanceladosA");
                sbQuery.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                sbQuery.AppendLine("				  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= '''+@RFC+''' OR RFCReceptorSAT='''+@RFC+''') and CanceladoSAT =1 AND OrigenSAT in ('+@FILTRO_ORIGEN+')  GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'");
                sbQuery.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL");
                sbQuery.AppendLine("			  END");
                sbQuery.AppendLine("");
                // Same pair of totals for the other invoice source, using its own column names and
                // the Cancelado flag.
                sbQuery.AppendLine("			  IF (ISNULL(@gMaestra,'')<>'')BEGIN");
                sbQuery.AppendLine("				  SET @SQL= 'INSERT INTO #TempCantVigentesG");
                sbQuery.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                sbQuery.AppendLine("				  FROM '+@gMaestra+' WHERE (RFCEmisor= '''+@RFC+''' OR RFCReceptor='''+@RFC+''') and Cancelado =0  AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen'");
                sbQuery.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("				  SET @SQL='INSERT INTO #TempCantCanceladosG");
                sbQuery.AppendLine("				  SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                sbQuery.AppendLine("				  FROM '+@gMaestra+' WHERE (RFCEmisor= '''+@RFC+''' OR RFCReceptor='''+@RFC+''') and Cancelado =1 AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen  '");
                sbQuery.AppendLine("				  EXECUTE SP_EXECUTESQL @SQL");
                sbQuery.AppendLine("			  END");
                sbQuery.AppendLine("		  END ELSE BEGIN");
                // @Modulo = 0 reads only the @gMaestra table. It still requires that table to be
                // registered.
                sbQuery.AppendLine("			  IF (@Modulo =0 ) BEGIN");
                sbQuery.AppendLine("				    IF (ISNULL(@gMaestra,'')<>'')BEGIN");
                sbQuery.AppendLine("						SET @SQL= 'INSERT INTO #TempCantVigentesG");
                sbQuery.AppendLine("						SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                sbQuery.AppendLine("						FROM '+@gMaestra+' WHERE (RFCEmisor= '''+@RFC+''' OR RFCReceptor='''+@RFC+''') and Cancelado =0 AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen'");
                sbQuery.AppendLine("						EXECUTE SP_EXECUTESQL @SQL");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("						SET @SQL='INSERT INTO #TempCantCanceladosG");
                sbQuery.AppendLine("						SELECT SUM(CASE WHEN UPPER(TipoComprobante)=''INGRESO'' THEN total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)) WHEN UPPER(TipoComprobante)=''EGRESO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 WHEN UPPER(TipoComprobante)=''TRASLADO'' THEN (total*iIF(TipoCambio is null,isnull(TipoCambio,1),iIF(TipoCambio=0,replace(TipoCambio,0,1),tipoCambio)))*-1 else 0 END) AS TotalFacturas,IIF(Origen=''Clientes'',RFCReceptor, RFCEmisor) as RFC ");
                sbQuery.AppendLine("						FROM '+@gMaestra+' WHERE (RFCEmisor= '''+@RFC+''' OR RFCReceptor='''+@RFC+''') and Cancelado =1 AND Origen in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptor, RFCEmisor, Origen '");
                sbQuery.AppendLine("						EXECUTE SP_EXECUTESQL @SQL	");
                sbQuery.AppendLine("				    END");
                // Any @Modulo other than 0 or 2 reads only the @gMaestraSAT table.
                sbQuery.AppendLine("			  END ELSE BEGIN");
                sbQuery.AppendLine("				  IF (ISNULL(@gMaestraSAT,'')<>'')BEGIN");
                sbQuery.AppendLine("					  SET @SQL= 'INSERT INTO #TempCantVigentesA");
                sbQuery.AppendLine("					  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                sbQuery.AppendLine("					  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= '''+@RFC+''' OR RFCReceptorSAT='''+@RFC+''') and CanceladoSAT =0 AND OrigenSAT in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'");
                sbQuery.AppendLine("					  EXECUTE SP_EXECUTESQL @SQL");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("					  SET @SQL= 'INSERT INTO #TempCantCanceladosA");
                sbQuery.AppendLine("					  SELECT SUM(CASE WHEN UPPER(TipoComprobanteSAT)=''INGRESO'' THEN totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)) WHEN UPPER(TipoComprobanteSAT)=''EGRESO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 WHEN UPPER(TipoComprobanteSAT)=''TRASLADO'' THEN (totalsat*iIF(TipoCambioSAT is null,isnull(TipoCambioSAT,1),iIF(TipoCambioSAT=0,replace(TipoCambioSAT,0,1),tipoCambioSAT)))*-1 else 0 END) AS TotalFacturas,IIF(OrigenSAT=''Clientes'',RFCReceptorSAT, RFCEmisorSAT) as RFC ");
                sbQuery.AppendLine("					  FROM '+@gMaestraSAT+' WHERE (RFCEmisorSAT= '''+@RFC+''' OR RFCReceptorSAT='''+@RFC+''') and CanceladoSAT =1 AND OrigenSAT in ('+@FILTRO_ORIGEN+') GROUP BY RFCReceptorSAT, RFCEmisorSAT, OrigenSAT'		   ");
                sbQuery.AppendLine("					  EXECUTE SP_EXECUTESQL @SQL");
                sbQuery.AppendLine("				  END");
                sbQuery.AppendLine("			  END");
                sbQuery.AppendLine("		  END");
                sbQuery.AppendLine("	  END");
                sbQuery.AppendLine("	END");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("	INSERT INTO #Articulo69B");
                // One row per RFC, taken from its newest active record. The four invoice totals
                // start at 0 and are filled in after the loop.
                sbQuery.AppendLine("	SELECT TOP 1 @Division,@DivisionOrigen,@Empresa,rfc,RazonSocial,Origen,CASE WHEN ISNULL(EstatusInvestigacion,'')='' THEN 'Sin Estatus' ELSE EstatusInvestigacion END,Tipo,CASE WHEN ISNULL(InfoSATPresunto,'')='' THEN 'N/A' ELSE InfoSATPresunto END,CASE WHEN ISNULL(InfoDOFPresunto,'')='' THEN 'N/A' ELSE InfoDOFPresunto END,CASE WHEN ISNULL(InfoDesvirtuaron,'')='' THEN 'N/A' ELSE InfoDesvirtuaron END,CASE WHEN ISNULL(InfoDefinitivo,'')='' THEN 'N/A' ELSE InfoDefinitivo END,CASE WHEN ISNULL(FechaSATPresunto,'')='' THEN 'N/A' ELSE FechaSATPresunto END,CASE WHEN ISNULL(FechaDOFPresunto,'')='' THEN 'N/A' ELSE FechaDOFPresunto END, CASE WHEN ISNULL(FechaSATDesvirtuaron,'')='' THEN 'N/A' ELSE FechaSATDesvirtuaron END,CASE WHEN ISNULL(FechaDOFDesvirtuaron,'N/A') ='' THEN 'N/A' ELSE FechaDOFDesvirtuaron END,CASE WHEN ISNULL(FechaSATDefinitivo,'')='' THEN 'N/A' ELSE FechaSATDefinitivo END,CASE WHEN ISNULL(FechaDOFDefinitivo,'')='' THEN 'N/A' ELSE FechaDOFDefinitivo END, CASE WHEN ISNULL(FechaListaSAT,'')='' THEN 'N/A' ELSE FechaListaSAT END,CASE WHEN ISNULL(FechaActualizacionLista,'')='' THEN 'N/A' ELSE FechaActualizacionLista END,case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end,case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end,UsuarioCambioEstatus,0,0,0,0");
                // The origin filter was applied when #RFCS was filled. This select takes the
                // newest active row of the RFC whatever its origin.
                sbQuery.AppendLine("	FROM " + HeaderTableName + " WHERE num_doc>0 and RFC=@RFC ORDER BY FHA_ALTA DESC");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                sbQuery.AppendLine("END");
                sbQuery.AppendLine("CLOSE #ListaNegra");
                sbQuery.AppendLine("DEALLOCATE #ListaNegra ");
                sbQuery.AppendLine("");
                // The returned columns depend on the options. Both module totals appear only with
                // @Modulo = 2. Without totals, or when @Detalles <> 0, no total columns are
                // returned at all.
                sbQuery.AppendLine("IF(@Detalles=0) BEGIN");
                sbQuery.AppendLine("  IF (@VerTotalFacturas =1) BEGIN");
                sbQuery.AppendLine("	  IF(@Modulo =2)BEGIN");
                // Sums the temp rows per RFC, since one RFC can yield several issuer, receiver and
                // origin rows. RFCs with no invoices keep the 0 set at insert.
                sbQuery.AppendLine("		  UPDATE A69 SET A69.TotalFacturasVigentesGuardata = G.TotalFacturas  FROM #Articulo69B A69");
                sbQuery.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("		  UPDATE A69 SET A69.TotalFacturasCanceladosGuardata = G.TotalFacturas  FROM #Articulo69B A69");
                sbQuery.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("		  UPDATE A69 SET A69.TotalFacturasVigentesAuditaNET = A.TotalFacturas  FROM #Articulo69B A69");
                sbQuery.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("		  UPDATE A69 SET A69.TotalFacturasCanceladosAuditaNET = A.TotalFacturas  FROM #Articulo69B A69");
                sbQuery.AppendLine("		  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT	");
                sbQuery.AppendLine("");
                // With @Modulo = 2 every column is returned, all four totals included.
                sbQuery.AppendLine("		  SELECT *  FROM #Articulo69B");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("	  END ELSE BEGIN");
                sbQuery.AppendLine("		  IF (@Modulo =0) BEGIN");
                sbQuery.AppendLine("			  UPDATE A69 SET A69.TotalFacturasVigentesGuardata = G.TotalFacturas  FROM #Articulo69B A69");
                sbQuery.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("			  UPDATE A69 SET A69.TotalFacturasCanceladosGuardata = G.TotalFacturas  FROM #Articulo69B A69");
                sbQuery.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosG GROUP BY RFC) G on G.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                sbQuery.AppendLine("");
                // Returns the two totals filled from the @gMaestra table, and not the other pair.
                sbQuery.AppendLine("			  SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo, InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo,FechaSATpresunto,FechaDOFpresunto,FechaSATdesvirtuaron,FechaDOFdesvirtuaron,FechaSATdefinitivo,FechaDOFdefinitivo, FechaListaSAT, FechaActualizacionLista,FechaCambio,Usuario,UsuarioCambioEstatusInvestigacion,TotalFacturasVigentesGuardata,TotalFacturasCanceladosGuardata FROM #Articulo69B");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("		  END ELSE BEGIN");
                sbQuery.AppendLine("			  UPDATE A69 SET A69.TotalFacturasVigentesAuditaNET = A.TotalFacturas  FROM #Articulo69B A69");
                sbQuery.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantVigentesA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("			  UPDATE A69 SET A69.TotalFacturasCanceladosAuditaNET = A.TotalFacturas  FROM #Articulo69B A69");
                sbQuery.AppendLine("			  INNER JOIN (SELECT RFC, SUM(TotalFacturas) AS TotalFacturas FROM #TempCantCanceladosA GROUP BY RFC) A on A.RFC COLLATE DATABASE_DEFAULT = a69.rfc COLLATE DATABASE_DEFAULT	");
                // Returns the two totals filled from the @gMaestraSAT table, and not the other
                // pair.
                sbQuery.AppendLine("			  SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo, InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo,FechaSATpresunto,FechaDOFpresunto,FechaSATdesvirtuaron,FechaDOFdesvirtuaron,FechaSATdefinitivo,FechaDOFdefinitivo, FechaListaSAT, FechaActualizacionLista,FechaCambio,Usuario,UsuarioCambioEstatusInvestigacion,TotalFacturasVigentesAuditaNET,TotalFacturasCanceladosAuditaNET FROM #Articulo69B");
                sbQuery.AppendLine("		  END");
                sbQuery.AppendLine("	   END");
                sbQuery.AppendLine("  END ELSE BEGIN");
                sbQuery.AppendLine("	  SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo, InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo,FechaSATpresunto,FechaDOFpresunto,FechaSATdesvirtuaron,FechaDOFdesvirtuaron,FechaSATdefinitivo,FechaDOFdefinitivo, FechaListaSAT, FechaActualizacionLista,FechaCambio,Usuario,UsuarioCambioEstatusInvestigacion FROM #Articulo69B");
                sbQuery.AppendLine("  END");
                sbQuery.AppendLine("END ELSE BEGIN");
                sbQuery.AppendLine("   SELECT Division,DivisionOrigen,Empresa,RFC,RazonSocial,OrigenLN,EstatusInvestigacion,Tipo, InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo,FechaSATpresunto,FechaDOFpresunto,FechaSATdesvirtuaron,FechaDOFdesvirtuaron,FechaSATdefinitivo,FechaDOFdefinitivo, FechaListaSAT, FechaActualizacionLista,FechaCambio,Usuario,UsuarioCambioEstatusInvestigacion FROM #Articulo69B");
                sbQuery.AppendLine("END");
                sbQuery.AppendLine("DROP TABLE #Articulo69B");
                sbQuery.AppendLine("DROP TABLE #TempCantVigentesG");
                sbQuery.AppendLine("DROP TABLE #TempCantCanceladosG");
                sbQuery.AppendLine("DROP TABLE #TempCantVigentesA");
                sbQuery.AppendLine("DROP TABLE #TempCantCanceladosA");
                sbQuery.AppendLine("DROP TABLE #RFCS");
                // Only the text is returned. It needs the inputs named in its header note when it
                // runs.
                return sbQuery.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.GetConcentradoXDivisionA69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Esta función carga el concentrado por división de la lista negra 69-B.
        /// </summary>
        /// <param name="TotalFacturas">  Type - TotalInvoices | Default - TotalInvoices.Yes | Representa si se cargarán o no los totales de facturas. </param>
        /// <param name="Modulo"> Type - InvoicesModule | Default - InvoicesModule.AuditaNET | Representa el módulo de donde se cargarán los totales de las facturas. </param>
        /// <param name="OriginType"> Type - OriginType | Default - OriginType.All | Representa el tipo de origen del RFC a cargar en el expediente. </param>
        /// <param name="Division"> Type - String | Representa la División. </param>
        /// <param name="DivisionOrigen"> Type - String | Representa la ruta jerárquica de la División. </param>
        /// <param name="Empresa"> Type - String | Representa la empresa. </param>
        /// <param name="Detalles"> Type - ConcentratedReport | Representa el tipo de carga del concentrado. </param>
        /// <param name="Connection"> Type - String | Representa la cadena de conexión a la base de datos</param>        
        /// <returns> Type - DataTable Representa el resultado de la carga del concentrado</returns>
        public DataTable LoadConcentradoXDivisionA69B(CLS_Enums_Info.TotalInvoices TotalFacturas, CLS_Enums_Info.InvoicesModule Modulo, CLS_Enums_Info.OriginType OriginType
            , string Division, string DivisionOrigen, string Empresa, CLS_Enums_Info.ConcentratedReport Detalles, string Connection)
        {
            try
            {
                // Used only to check that the report procedure exists on the given connection
                // string.
                BusinessLayer.Funciones.Funciones objFunciones = new BusinessLayer.Funciones.Funciones();
                // Returns null instead of failing when the report procedure is not installed.
                if (objFunciones.VerifyIfStoredExists("usp_rpt_GetConcentradoArticulo69B", Connection))
                {
                    Hashtable htblParameters = new Hashtable();
                    htblParameters.Add("@VerTotalFacturas", Convert.ToInt32(TotalFacturas));
                    // @MODULO is added as the enum object itself, while the other enum arguments
                    // are converted to int first.
                    htblParameters.Add("@MODULO", Modulo);
                    htblParameters.Add("@ORIGEN", Convert.ToInt32(OriginType));
                    htblParameters.Add("@DIVISION", Division);
                    htblParameters.Add("@DIVISIONORIGEN", DivisionOrigen);
                    htblParameters.Add("@EMPRESA", Empresa);
                    // The concentrado script computes invoice totals only when @Detalles is 0.
                    htblParameters.Add("@Detalles", Convert.ToInt32(Detalles));
                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoArticulo69B", htblParameters, Connection, 999);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("CLS_Articulo69BDAL.LoadConcentradoXDivisionA69B: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Esta función carga el Encabezado del reporte concentrado Lista LN 69 y Lista LN 69B.
        /// </summary>
        /// <param name="RFC"> Type - String | Representa el RFC del expediente a consultar información. </param>
        /// <param name="CurrentArticle"> Type - ArticleType | Representa el número de artículo Ej. LN 69 o LN 69-B. </param>        
        /// <param name="Origin"> Type - OriginType | Representa el origen del expediente a consultar información. </param>
        /// <param name="Division"> Type - String | Representa la División a la que está dada de alta la empresa. </param>
        /// <param name="DivisionOrigen"> Type - String | Representaa la división de origen a la que está dada de alta la empresa. </param>
        /// <param name="Empresa"> Type - String | Representa la empresa a la que se están buscando sus incidencias. </param>
        /// <param name="Connection"> Type - String | Represetna la conexión a la base de datos</param>        
        /// <returns> Type - DataTable Representa el resultado del encabezado del reporte </returns>
        public DataTable GetReportConcentratedHeader69B(string RFC, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.OriginType Origin, string Division, string DivisionOrigen, string Empresa, string Connection)
        {
            try
            {
                // The existence check here goes through CLS_FuncionesDAL, given the connection
                // string passed in.
                CLS_FuncionesDAL filFunciones = new CLS_FuncionesDAL();
                // Returns null when the header procedure is missing. The timeout passed here is
                // 9999, compared with 999 elsewhere.
                if (filFunciones.VerifyIfStoredExists("usp_rpt_GetConcentradoArticulo69by69BHeader", Connection))
                {
                    Hashtable htblParameters = new Hashtable();
                    // The RFC is sent as @RFCEMPRESA here, whereas the detail call sends it as
                    // @RFC.
                    htblParameters.Add("@RFCEMPRESA", RFC);
                    htblParameters.Add("@EMPRESA", Empresa);
                    // Article and origin are sent as the enums' integer values.
                    htblParameters.Add("@CURRENTARTICLE", Convert.ToInt32(CurrentArticle));
                    htblParameters.Add("@ORIGINTYPE", Convert.ToInt32(Origin));
                    htblParameters.Add("@DIVISION", Division);
                    htblParameters.Add("@DIVISIONORIGEN", DivisionOrigen);
                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoArticulo69by69BHeader", htblParameters, Connection, 9999);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("CLS_Articulo69BDAL.GetReportConcentratedHeader69B: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Esta función carga el detalle del reporte concentrado Lista LN 69 y Lista LN 69B.
        /// </summary>
        /// <param name="RFC"> Type - String | Representa el RFC del expediente a consultar información. </param>
        /// <param name="CurrentArticle"> Type - ArticleType | Representa el número de artículo Ej. LN 69 o LN 69-B. </param>        
        /// <param name="Origin"> Type - OriginType | Representa el origen del expediente a consultar información. </param>        
        /// <param name="Module"> Type - InvoicesModule | Representa el Modulo EDocument, Guardata o Ambos. </param>       
        /// <param name="Connection"> Type - String | Represetna la conexión a la base de datos</param>        
        /// <returns> Type - DataTable Representa el resultado del documento Objeto de la búsqueda</returns>
        public DataTable GetReportConcentratedDetails69B(string RFC, CLS_Enums_Info.ArticleType CurrentArticle, CLS_Enums_Info.OriginType Origin, CLS_Enums_Info.InvoicesModule Module, string Connection)
        {
            try
            {
                CLS_FuncionesDAL filFunciones = new CLS_FuncionesDAL();
                // Returns null when the detail procedure is missing.
                if (filFunciones.VerifyIfStoredExists("usp_rpt_GetConcentradoArticulo69by69BDetails", Connection))
                {
                    Hashtable htblParameters = new Hashtable();
                    htblParameters.Add("@RFC", RFC);
                    htblParameters.Add("@CURRENTARTICLE", Convert.ToInt32(CurrentArticle));
                    htblParameters.Add("@ORIGINTYPE", Convert.ToInt32(Origin));
                    // Module is converted to int here, unlike the @MODULO parameter in
                    // LoadConcentradoXDivisionA69B.
                    htblParameters.Add("@MODULO", Convert.ToInt32(Module));
                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_GetConcentradoArticulo69by69BDetails", htblParameters, Connection, 9999);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.GetReportConcentratedDetails69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Esta función actualiza el estatus de investigación de los RFC seleccionados del reporte Concentrado de Lista Negra
        /// </summary>
        /// <param name="ListaRfcs"> Type - String | Representa la lista de RFCs a actualizar. </param>
        /// <param name="Estatus"> Type - String | Representa el nuevo estatus de investigación general. </param>
        /// <returns> Type - Integer | Devuelve -1 cuando no existe el libro</returns>
        public int CambiarEstatusInvestigacionSATGeneral(string ListaRfcs, string Estatus)
        {
            try
            {
                CLS_EstatusInvestigacionInfo objArticulo69BInfo = new CLS_EstatusInvestigacionInfo();
                CLS_MAESTRA objMasterBL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                // Hides the shared field, as in CambiarEstatusInvestigacion, so the field keeps
                // its earlier value.
                string HeaderTableName = objMasterBL.GetHeaderTableName(BookName);
                List<CLS_EstatusInvestigacionInfo> ListaA69B = new List<CLS_EstatusInvestigacionInfo>();
                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    // Opens its own connection from ConnectionString and disposes it at the end of
                    // the block.
                    using (SqlConnection objConnection = new SqlConnection(ConnectionString))
                    using (SqlCommand objCommand = new SqlCommand())
                    {
                        List<string> lstParametros = new List<string>();
                        int indice = 0;
                        // Each RFC becomes its own parameter, with surrounding spaces and single
                        // quotes trimmed. Example: "'AAA010101AAA', 'BBB'" becomes @RFC0 =
                        // AAA010101AAA and @RFC1 = BBB. A null or empty list yields a single @RFC0
                        // = ''.
                        foreach (string rfc in (ListaRfcs ?? string.Empty).Split(','))
                        {
                            // indice++ numbers the parameters from 0 in list order. Every
                            // parameter name is then joined into the IN list.
                            string nombreParametro = "@RFC" + indice++;
                            lstParametros.Add(nombreParametro);
                            objCommand.Parameters.AddWithValue(nombreParametro, rfc.Trim().Trim('\''));
                        }
                        // Status and user travel as parameters, like the RFCs. Only the table name
                        // is concatenated.
                        objCommand.Parameters.AddWithValue("@ESTATUS", Estatus ?? string.Empty);
                        objCommand.Parameters.AddWithValue("@USUARIO", PROCNASA.GLOBAL.gUsuario.Login ?? string.Empty);
                        // Sets the general status, which is stored apart from the per-row status
                        // changed by CambiarEstatusInvestigacion. It applies to every row of each
                        // listed RFC, including negated ones.
                        objCommand.CommandText = "UPDATE " + HeaderTableName +
                            " SET EstatusInvestigacionGeneral = @ESTATUS, UsuarioCambioEstatusGeneral=@USUARIO WHERE RFC in (" + string.Join(",", lstParametros) + "); SELECT @@ROWCOUNT;";
                        objCommand.Connection = objConnection;
                        objConnection.Open();
                        // Returns the number of rows updated, counting every row of each listed
                        // RFC. Example: an RFC with two active rows and one retired row returns 3.
                        return Convert.ToInt32(objCommand.ExecuteScalar());
                    }
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.CambiarEstatusInvestigacionSATGeneral: " + ex.Message);
            }
        }
        /// <summary>
        /// Esta función retorna el Script de creación de la tabla temporal de resultados de la lista negra 69-B.
        /// </summary>
        /// <returns> Type - String</returns>
        public string CreateTableTMPArt69B()
        {
            StringBuilder sbQuery = new StringBuilder();
            try
            {
                // Column order must stay identical to #ARTICULO69B in GetListaRFCIndividual69B,
                // because that script fills this table with SELECT *.
                sbQuery.AppendLine("CREATE TABLE #RESULT_I_SAT69B (ID INT,RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),INFOSATPRESUNTO NVARCHAR(500),FECHASATPRESUNTO NVARCHAR(100),INFODOFPRESUNTO NVARCHAR(500),FECHADOFPRESUNTO NVARCHAR(100),INFODESVIRTUARON NVARCHAR(500),FECHASATDESVIRTUARON NVARCHAR(100),INFODESVIRTUARONDOF NVARCHAR(500),FECHADOFDESVIRTUARON NVARCHAR(100),INFODEFINITIVO NVARCHAR(500),");
                sbQuery.AppendLine("FECHASATDEFINITIVO NVARCHAR(100),INFODEFINITIVODOF NVARCHAR(500),FECHADOFDEFINITIVO NVARCHAR(100),INFOSENTENCIAFAVORABLE NVARCHAR(500),INFOSENTENCIAFAVORABLE2 NVARCHAR(500),FECHASATSENTENCIAFAVORABLE NVARCHAR(100),FECHADOFSENTENCIAFAVORABLE NVARCHAR(100),ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500),USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50),ORIGEN NVARCHAR(50),FECHASATPRESUNTOCORREGIDA DATETIME,ADJUNTOS BIT)");
                // Only the text is returned. Because a # table exists only in its own session, it
                // has to run on the same connection that later runs the individual-list script.
                // ExecuteProcedureTMP can run it on a caller's connection.
                return sbQuery.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.CreateTableTMPArt69B: " + ex.Message);
            }
        }

        /// <summary>
        /// Passes the given text, the caller's connection and a null transaction to
        /// SqlHelper.ExecuteScalar, and discards the scalar result.
        /// </summary>
        public void ExecuteProcedureTMP(string procedureName, SqlConnection Connection)
        {
            try
            {
                SqlTransaction sinTransaccion = null;
                // Runs the given text without a transaction on the caller's open connection.
                SqlHelper.ExecuteScalar(procedureName, Connection, sinTransaccion);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.ExecuteProcedureTMP: " + ex.Message);
            }
        }
        public string ScriptsNewRFCsA69B()
        {
            try
            {
                CLS_MAESTRA objMasterBL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                // The book table name is stored in the shared field and written into the script.
                HeaderTableName = objMasterBL.GetHeaderTableName(BookName);

                // Log of RFCs already registered for notification. Its folios come from its own
                // DBCONF_BLOQ entry.
                var RFCSNot = objMasterBL.GetHeaderTableName("RFCS_Notificados_LN");
                StringBuilder sbQuery = new StringBuilder();

                sbQuery.AppendLine("DECLARE @FECHAACTUAL AS DATETIME");
                sbQuery.AppendLine("DECLARE @FECHAINICIAL DATETIME");
                sbQuery.AppendLine("DECLARE @FECHAVERIFICACION DATETIME");
                sbQuery.AppendLine("DECLARE @CVE_BLOQ INTEGER");
                sbQuery.AppendLine("SET @FECHAACTUAL= GETDATE()");
                // Window of @RANGO days back from now, compared by date only. Example: @RANGO = 7
                // on the 10th covers rows created from the 3rd through the 10th.
                sbQuery.AppendLine("SET @FECHAINICIAL =DATEADD(DAY,-(@RANGO),@FECHAACTUAL)");
                // A separate GETDATE() value. It stamps FHA_ALTA of the log rows and then
                // identifies exactly those rows for numbering.
                sbQuery.AppendLine("SET @FECHAVERIFICACION = GETDATE()");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("");
                // NULL when the notification book has no active configuration row. The numbering
                // step then leaves NUM_DOC NULL.
                sbQuery.AppendLine("SET @CVE_BLOQ = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCS_Notificados_LN' AND ESTATUS='A' )");
                sbQuery.AppendLine("");
                // ID receives the book row's NUM_DOC. The other columns copy the book columns
                // selected below, with FHA_ALTA last.
                sbQuery.AppendLine("CREATE TABLE #TMPA69B(ID NUMERIC (9, 0), RFC NVARCHAR(50), RAZONSOCIAL NVARCHAR(MAX),ORIGEN NVARCHAR(50),TIPO NVARCHAR(50), INFOSATPRESUNTO NVARCHAR(500),FECHASATPRESUNTO NVARCHAR(500), INFODOFPRESUNTO NVARCHAR(500),FECHADOFPRESUNTO NVARCHAR(500),");
                sbQuery.AppendLine("INFODESVIRTUARON NVARCHAR(500), FECHASATDESVIRTUARON NVARCHAR (500),INFODESVIRTUARONDOF NVARCHAR(500), FECHADOFDESVIRTUARON NVARCHAR(500),INFODEFINITIVO NVARCHAR(500), FECHASATDEFINITIVO NVARCHAR(500),INFODEFINITIVODOF NVARCHAR(500), FECHADOFDEFINITIVO NVARCHAR(500), INFOSENTENCIAFAVORABLE NVARCHAR(500),");
                sbQuery.AppendLine("INFOSENTENCIAFAVORABLE2 NVARCHAR (500), FECHASATSENTENCIAFAVORABLE NVARCHAR(500), FECHADOFSENTENCIAFAVORABLE NVARCHAR (500), ESTATUSINVESTIGACION NVARCHAR(500), USUARIOCAMBIOESTATUS NVARCHAR(50), ESTATUSINVESTIGACIONGENERAL NVARCHAR(500),");
                sbQuery.AppendLine("USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50), FHA_ALTA DATETIME)");
                sbQuery.AppendLine("CREATE TABLE #NOT (RFC NVARCHAR(50), TIPO NVARCHAR(50), ARTICULO NVARCHAR(50), NOTIFICADO BIT, DOCUMENTOID FLOAT,FHA_ALTA_RFC DATETIME)");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("INSERT INTO #NOT ");
                // Snapshot of every active log entry, for all articles. The joins below narrow it
                // with ARTICULO = 'A69B'.
                sbQuery.AppendLine("SELECT RFC,TIPO,ARTICULO,NOTIFICADO,DOCUMENTOID,FHA_ALTA_RFC FROM " + RFCSNot + " WHERE NUM_DOC >0");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("INSERT INTO #TMPA69B");
                sbQuery.AppendLine("SELECT A.NUM_DOC,A.RFC,A.RAZONSOCIAL,A.ORIGEN, A.TIPO,A.INFOSATPRESUNTO,A.FECHASATPRESUNTO ,A.INFODOFPRESUNTO,A.FECHADOFPRESUNTO,A.INFODESVIRTUARON,A.FECHASATDESVIRTUARON,A.INFODESVIRTUARONDOF ,A.FECHADOFDESVIRTUARON,A.INFODEFINITIVO,");
                sbQuery.AppendLine("A.FECHASATDEFINITIVO,A.INFODEFINITIVODOF,A.FECHADOFDEFINITIVO,A.INFOSENTENCIAFAVORABLE,A.INFOSENTENCIAFAVORABLE2,A.FECHASATSENTENCIAFAVORABLE,A.FECHADOFSENTENCIAFAVORABLE,A.ESTATUSINVESTIGACION,A.USUARIOCAMBIOESTATUS,A.ESTATUSINVESTIGACIONGENERAL,A.USUARIOCAMBIOESTATUSGENERAL,A.FHA_ALTA ");
                sbQuery.AppendLine("FROM " + HeaderTableName + " A");
                // First half: active rows created inside the window that have no log entry for the
                // same RFC, Tipo, 'A69B' and NUM_DOC.
                sbQuery.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69B' AND N.DOCUMENTOID = A.NUM_DOC");
                // DATEADD(DD, DATEDIFF(DD, 0, x), 0) cuts a date to midnight, so BETWEEN compares
                // whole days and includes both ends.
                sbQuery.AppendLine("WHERE A.NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, A.FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
                sbQuery.AppendLine("AND N.RFC COLLATE DATABASE_DEFAULT IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT IS NULL AND N.DOCUMENTOID IS NULL");
                // Second half: active rows of any date that are logged but not yet notified. UNION
                // removes the duplicates between the two halves.
                sbQuery.AppendLine("UNION");
                sbQuery.AppendLine("SELECT A.NUM_DOC,A.RFC,A.RAZONSOCIAL,A.ORIGEN, A.TIPO,A.INFOSATPRESUNTO,A.FECHASATPRESUNTO ,A.INFODOFPRESUNTO,A.FECHADOFPRESUNTO,A.INFODESVIRTUARON,A.FECHASATDESVIRTUARON,A.INFODESVIRTUARONDOF ,A.FECHADOFDESVIRTUARON,A.INFODEFINITIVO,");
                sbQuery.AppendLine("A.FECHASATDEFINITIVO,A.INFODEFINITIVODOF,A.FECHADOFDEFINITIVO,A.INFOSENTENCIAFAVORABLE,A.INFOSENTENCIAFAVORABLE2,A.FECHASATSENTENCIAFAVORABLE,A.FECHADOFSENTENCIAFAVORABLE,A.ESTATUSINVESTIGACION,A.USUARIOCAMBIOESTATUS,A.ESTATUSINVESTIGACIONGENERAL,A.USUARIOCAMBIOESTATUSGENERAL,A.FHA_ALTA");
                sbQuery.AppendLine("FROM " + HeaderTableName + " A");
                sbQuery.AppendLine("LEFT OUTER JOIN #NOT N ON N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69B' AND N.DOCUMENTOID = A.NUM_DOC");
                sbQuery.AppendLine("WHERE A.NUM_DOC >0 ");
                // Repeating the join condition here makes the outer join behave as an inner join.
                // ISNULL treats a NULL NOTIFICADO as not yet notified.
                sbQuery.AppendLine("AND  N.RFC COLLATE DATABASE_DEFAULT =  A.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =A.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69B' AND N.DOCUMENTOID = A.NUM_DOC  AND ISNULL(N.NOTIFICADO,0)=0");
                sbQuery.AppendLine("");
                // Logs only the rows without an active log entry, flagged NOTIFICADO = 0, so
                // rerunning the script adds nothing twice.
                sbQuery.AppendLine("INSERT INTO " + RFCSNot + " (CVE_BLOQ, FHA_ALTA, NUM_DOC, USUARIO,FHA_ALTA_RFC, RFC,TIPO,ARTICULO,DOCUMENTOID,NOTIFICADO)");
                // NUM_DOC goes in as NULL and is filled by the numbering step. DOCUMENTOID stores
                // the book row's NUM_DOC, which is the key the next run joins on.
                sbQuery.AppendLine("SELECT @CVE_BLOQ,@FECHAVERIFICACION,NULL,@USUARIO, T.FHA_ALTA ,T.RFC,T.TIPO, 'A69B',T.ID,0 FROM #TMPA69B T");
                // Rows from the second half already have an active entry and are skipped, so only
                // first-half rows are logged.
                sbQuery.AppendLine("LEFT OUTER JOIN " + RFCSNot + " N ON N.RFC COLLATE DATABASE_DEFAULT =  T.RFC COLLATE DATABASE_DEFAULT AND  N.TIPO COLLATE DATABASE_DEFAULT =T.TIPO COLLATE DATABASE_DEFAULT AND N.ARTICULO COLLATE DATABASE_DEFAULT = 'A69B' AND N.DOCUMENTOID = T.ID  AND N.NUM_DOC>0");
                sbQuery.AppendLine("WHERE N.RFC COLLATE DATABASE_DEFAULT  IS NULL AND  N.TIPO COLLATE DATABASE_DEFAULT  IS NULL AND N.ARTICULO COLLATE DATABASE_DEFAULT  IS NULL AND N.DOCUMENTOID  IS NULL");
                sbQuery.AppendLine("");
                sbQuery.AppendLine("DECLARE @NUM_DOC NUMERIC(9,0)");
                sbQuery.AppendLine("SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ= @CVE_BLOQ AND ESTATUS='A')-1)");
                // Uses the same sequential folio technique as the book insert. New notification
                // rows are found by a NULL NUM_DOC and this run's exact @FECHAVERIFICACION. MAXDOP
                // 1 keeps the running variable in a single sequence. FOL_ACT is then left one past
                // the last number used.
                sbQuery.AppendLine("UPDATE " + RFCSNot + " SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAVERIFICACION OPTION(MAXDOP 1)");
                sbQuery.AppendLine("UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ");
                sbQuery.AppendLine("");
                // Returns both the newly logged rows and the logged but unnotified ones. Nothing
                // in this script sets NOTIFICADO to 1, so logged rows keep appearing in the second
                // half while NOTIFICADO is 0 or NULL.
                sbQuery.AppendLine("SELECT * FROM #TMPA69B");
                sbQuery.AppendLine("DROP TABLE #TMPA69B");
                sbQuery.AppendLine("DROP TABLE #NOT");
                return sbQuery.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.ScriptsNewRFCsA69B: " + ex.Message);
            }
        }


        public DataTable ExecReportNewRFCs(string ReportName, int Rango)
        {
            try
            {
                BusinessLayer.Funciones.Funciones objFunciones = new BusinessLayer.Funciones.Funciones();
                // The procedure name is "usp_rpt_" plus ReportName. The method returns null when
                // that procedure does not exist.
                if (objFunciones.VerifyIfStoredExists("usp_rpt_" + ReportName, ConnectionString))
                {
                    Hashtable htblParameters = new Hashtable();
                    htblParameters.Add("@RANGO", Rango);
                    // The login is passed as it is here, while the status methods replace a null
                    // Login with an empty string.
                    htblParameters.Add("@USUARIO", PROCNASA.GLOBAL.gUsuario.Login);
                    // Uses the instance's ConnectionString rather than a connection supplied by
                    // the caller.
                    return SqlHelper.GetTableFromStoredProcedure("usp_rpt_" + ReportName, htblParameters, ConnectionString, 999);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.ExecReportNewRFCs: " + ex.Message);
            }
        }

        /// <summary>
        /// Installs or redefines fn_NewDateLN on the database of ConnectionString and returns
        /// nothing.
        /// </summary>
        public void GetNewDateLN()
        {
            try
            {
                BusinessLayer.Funciones.Funciones objFunciones = new BusinessLayer.Funciones.Funciones();
                // Installs the function from the embedded script. It switches CREATE to ALTER when
                // the function exists, so the call can be repeated.
                string queryfn = Properties.Resources.fn_NewDateLN.ToString();
                // Replace changes every occurrence of the exact text CREATE FUNCTION, so the
                // resource must hold it in that casing.
                if (objFunciones.VerifyIfStoredExists("fn_NewDateLN", ConnectionString))
                {
                    queryfn = queryfn.Replace("CREATE FUNCTION", "ALTER FUNCTION");
                }
                SqlHelper.ExecuteNonQuery(queryfn, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.GetNewDateLN: " + ex.Message);
            }
        }
        /// <summary>
        /// Installs or redefines fn_FECHAFORMATEADA on the database of ConnectionString and returns
        /// nothing.
        /// </summary>
        public void GetFECHAFORMATEADA()
        {
            try
            {
                BusinessLayer.Funciones.Funciones objFunciones = new BusinessLayer.Funciones.Funciones();
                // Same install pattern as GetNewDateLN, applied to fn_FECHAFORMATEADA.
                string queryfn = Properties.Resources.fn_FECHAFORMATEADA.ToString();
                if (objFunciones.VerifyIfStoredExists("fn_FECHAFORMATEADA", ConnectionString))
                {
                    // As in GetNewDateLN, only the exact text CREATE FUNCTION is switched to
                    // ALTER.
                    queryfn = queryfn.Replace("CREATE FUNCTION", "ALTER FUNCTION");
                }
                SqlHelper.ExecuteNonQuery(queryfn, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69BDAL.GetFECHAFORMATEADA: " + ex.Message);
            }
        }


        /// <summary>
        /// Rewrites variant spellings of Tipo on active book rows to one upper-case form each.
        /// Nothing runs when the book is unregistered.
        /// </summary>
        public void UpdateTypeA69B()
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                StringBuilder sbQuery = new StringBuilder();
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!String.IsNullOrEmpty(HeaderTableName))
                {
                    // Normalises the spelling of Tipo on active rows. The case-sensitive collation
                    // limits each update to the listed spellings, so values already normalised are
                    // not rewritten.
                    sbQuery.AppendLine("UPDATE " + HeaderTableName + " SET Tipo ='DEFINITIVOS' WHERE NUM_DOC > 0 AND (Tipo COLLATE Latin1_GENERAL_CS_AS ='DEFINITIVO' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='Definitivo' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='Definitivos')");
                    sbQuery.AppendLine("UPDATE " + HeaderTableName + " SET Tipo ='DESVIRTUADO' WHERE NUM_DOC > 0 AND (Tipo COLLATE Latin1_GENERAL_CS_AS ='DESVIRTUADOS' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='Desvirtuado' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='Desvirtuados')");
                    sbQuery.AppendLine("UPDATE " + HeaderTableName + " SET Tipo ='PRESUNTO' WHERE NUM_DOC > 0 AND (Tipo COLLATE Latin1_GENERAL_CS_AS ='PRESUNTOS' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='Presunto' OR Tipo COLLATE Latin1_GENERAL_CS_AS ='Presuntos')");
                    // Only the exact mixed-case 'Sentencia Favorable' is rewritten, and other
                    // spellings stay.
                    sbQuery.AppendLine("UPDATE " + HeaderTableName + " SET Tipo ='SENTENCIA FAVORABLE' WHERE NUM_DOC > 0 AND (Tipo COLLATE Latin1_GENERAL_CS_AS ='Sentencia Favorable')");
                    // Each UPDATE requires NUM_DOC > 0, so retired rows keep their original
                    // spelling.
                    SqlHelper.ExecuteNonQuery(sbQuery.ToString(), ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CLS_Articulo69DAL.UpdateTypeA69B: " + ex.Message);
            }
        }
        #endregion
    }
}
