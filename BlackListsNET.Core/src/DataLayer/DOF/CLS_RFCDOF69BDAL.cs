/*
 * Stores and queries RFCDOF69B book records and builds the T-SQL that checks client and supplier
 * RFCs against the list in #LN69BDOF_TMP. The header table's name comes from CLS_MAESTRA using
 * BookName. Single records are read, inserted, updated and soft-deleted, and a row counts as live
 * only while its NUM_DOC is positive. The generated scripts and the SP_BL_InsertBookDOFA69B
 * procedure read the session temp tables #RFCS and #LN69BDOF_TMP but never create them, so the
 * session that runs them must create those first. That is why the grid and insert calls take a
 * SqlConnection. VerifyDefaultProceduresDOFA69B must install the procedure before
 * InsertBookDOFA69B calls it, and GetDifferenceDateDOFFunction must install fn_DifferenceDateDOF
 * before the query from ScriptsNewRFCsDOFA69B runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using System.Collections;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateRFCNASA;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Funciones;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.DOF
{
   /// <summary>
   /// Holds no state beyond the connection string, the resolved header table name and one
   /// CLS_MAESTRA instance. Several methods re-resolve the table name and overwrite HeaderTableName
   /// as a side effect, so its value reflects the last such call.
   /// </summary>
   public class CLS_RFCDOF69BDAL
   {
      /// <summary>
      /// Created by the constructor only when a system connection string exists, and replaced by
      /// VerifyDefaultProceduresDOFA69B; otherwise it stays null.
      /// </summary>
      private CLS_MAESTRA MaestraDal;
      /// <summary>
      /// Key passed to GetHeaderTableName to find the physical table. The generated procedure also
      /// looks up DBCONF_BLOQ with DES_BLOQ='RFCDOF69B', the same text, so changing this value
      /// without changing that literal breaks folio numbering.
      /// </summary>
      public const string BookName = "RFCDOF69B";
      /// <summary>
      /// File name only; ProcedureInsertBookDOFA69B joins it to the configured download directory
      /// with a backslash.
      /// </summary>
      public const string XMLName = "DOF_A69B_Local.xml";
      /// <summary>
      /// A session-local temp table. It is created by the script from CreateTableTMP_DOF and filled
      /// by the individual list script, so both must run on the same connection.
      /// </summary>
      public const string TableTMPDOF = "#RESULT_I_DOF69B";
      /// <summary>
      /// Set from the global system connection string in the constructor and used for every call
      /// that does not take an explicit SqlConnection.
      /// </summary>
      public string ConnectionString
      {
         get;
         set;
      }
      /// <summary>
      /// Empty until resolved. GetEntityObject, Insert and Update treat an empty value as "no
      /// table" and return null or 0 without touching the database.
      /// </summary>
      public string HeaderTableName = string.Empty;
      /// <summary>
      /// Inicializa la clase <see cref="CLS_RFCDOF69BDAL"/> class.
      /// </summary>
      public CLS_RFCDOF69BDAL()
      {
         // With no global connection string, nothing is resolved: ConnectionString and MaestraDal
         // stay null and HeaderTableName stays empty, so the read and write methods later fall
         // back to null or 0.
         if(!string.IsNullOrEmpty(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
         {
            this.ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            // The helper needs the connection string before GetHeaderTableName can query anything,
            // which is why the string is assigned first.
            this.MaestraDal = new CLS_MAESTRA
                                  {
                                     ConnectionString = this.ConnectionString,
                                  };
            // Looks up the table for BookName once, at construction; methods that need a fresh
            // value look it up again.
            this.HeaderTableName = this.MaestraDal.GetHeaderTableName(CLS_RFCDOF69BDAL.BookName);
         }
      }

      /// <summary>
      /// Gets the entity object.
      /// </summary>
      /// <param name="Id">The id.</param>
      /// <returns></returns>
      public CLS_RFCDOF69BInfo GetEntityObject(Int32 Id)
      {
         // Without a resolved table there is nothing to query, so the method falls through to
         // return null.
         if(!string.IsNullOrEmpty(this.HeaderTableName))
         {
            // Id is an Int32 formatted into the text, so only digits and a minus sign can appear
            // in the filter. A soft-deleted record has a negated NUM_DOC, so asking for 15 after
            // Delete(15) finds nothing, because the row now holds -15.
            var strSql = string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};",
               this.HeaderTableName,
               Id);

            // Builds the entity from the first row only; if more rows match, the rest are ignored.
            DataTable dt = SqlHelper.ExecuteDatatable(strSql, this.ConnectionString);

            // Returns null both when the table is empty and when the query yields a null table.
            if(dt != null && dt.Rows.Count > 0)
               return GetEntityObject(dt.Rows[0]);
         }
         // Reached when HeaderTableName is empty or no row has this NUM_DOC.
         return null;
      }

      /// <summary>
      /// Gets the entity object.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <returns></returns>
      private CLS_RFCDOF69BInfo GetEntityObject(DataRow row)
      {
         // Maps one header row to an entity. Every listed column must exist in the row, because
         // the DataRow indexer throws ArgumentException for an unknown column name. A DBNull value
         // simply leaves the property at its default.
         if(row != null)
         {
            CLS_RFCDOF69BInfo RFCDOF69B = new CLS_RFCDOF69BInfo();

            // NUM_DOC and the two date columns are converted; all other columns are copied as
            // their string form.
            if(row["NUM_DOC"] != DBNull.Value)
               RFCDOF69B.Id = Convert.ToInt32(row["NUM_DOC"]);
            if(row["RFC"] != DBNull.Value)
               RFCDOF69B.RFC = row["RFC"].ToString();
            if(row["RazonSocial"] != DBNull.Value)
               RFCDOF69B.RazonSocial = row["RazonSocial"].ToString();
            if(row["Tipo"] != DBNull.Value)
               RFCDOF69B.Tipo = row["Tipo"].ToString();
            if(row["NUM_OFICIO"] != DBNull.Value)
               RFCDOF69B.NUM_OFICIO = row["NUM_OFICIO"].ToString();
            if(row["FechaDePublicacion"] != DBNull.Value)
               RFCDOF69B.FechaDePublicacion = row["FechaDePublicacion"].ToString();
            if(row["FhaNotificacionOficioPresuncion"] != DBNull.Value)
               RFCDOF69B.FhaNotificacionOficioPresuncion = row["FhaNotificacionOficioPresuncion"].ToString();
            // FhaAltaDoc and FechaValidacionRFC go through Convert.ToDateTime, so a non-date value
            // in those columns throws here instead of being skipped.
            if(row["FhaAltaDoc"] != DBNull.Value)
               RFCDOF69B.FhaAltaDoc = Convert.ToDateTime(row["FhaAltaDoc"]);
            if(row["URL_doc"] != DBNull.Value)
               RFCDOF69B.URL_doc = row["URL_doc"].ToString();
            if(row["Origen"] != DBNull.Value)
               RFCDOF69B.Origen = row["Origen"].ToString();
            if(row["EstatusInvestigacion"] != DBNull.Value)
               RFCDOF69B.EstatusInvestigacion = row["EstatusInvestigacion"].ToString();
            if(row["UsuarioCambioEstatus"] != DBNull.Value)
               RFCDOF69B.UsuarioCambioEstatus = row["UsuarioCambioEstatus"].ToString();
            if(row["FechaValidacionRFC"] != DBNull.Value)
               RFCDOF69B.FechaValidacionRFC = Convert.ToDateTime(row["FechaValidacionRFC"]);
            if(row["EstatusInvestigacionGeneral"] != DBNull.Value)
               RFCDOF69B.EstatusInvestigacionGeneral = row["EstatusInvestigacionGeneral"].ToString();
            if(row["UsuarioCambioEstatusGeneral"] != DBNull.Value)
               RFCDOF69B.UsuarioCambioEstatusGeneral = row["UsuarioCambioEstatusGeneral"].ToString();

            // The returned object is new on every call and holds no link to the DataRow.
            return RFCDOF69B;
         }
         else
         {
            // A null row is the only case that throws from this method itself; the public overload
            // never passes null, because it checks for rows first.
            throw new
                   ArgumentNullException("El Valor del registro especificado está vacio.");
         }
      }

      /// <summary>
      /// Insert un registro en la tabla especificada
      /// </summary>
      /// <param name="RFCDOF69B">The RFCDOF69B info.</param>
      /// <returns></returns>
      public Int32 Insert(CLS_RFCDOF69BInfo RFCDOF69B)
      {
         // Any failure is rethrown as a plain Exception that carries only the original message, so
         // callers cannot catch specific exception types from here.
         try
         {
            // A null entity skips everything and the method returns 0.
            if(RFCDOF69B != null)
            {
               // Column names in this list must match the header table's columns. The same list
               // appears in Update, so adding a column means changing both.
               List<LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues> Fields = new List<LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>();

                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("RFC", RFCDOF69B.RFC, ModEnums.FieldType.Texto));
                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("RazonSocial", RFCDOF69B.RazonSocial, ModEnums.FieldType.Texto));
                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Tipo", RFCDOF69B.Tipo, ModEnums.FieldType.Texto));
                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("NUM_OFICIO", RFCDOF69B.NUM_OFICIO, ModEnums.FieldType.Texto));
                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("FechaDePublicacion", RFCDOF69B.FechaDePublicacion, ModEnums.FieldType.Texto));
                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("FhaNotificacionOficioPresuncion", RFCDOF69B.FhaNotificacionOficioPresuncion, ModEnums.FieldType.Texto));
                // The two DateTime properties are turned into text with DateTime.ToString, which
                // uses the current culture's format, and are marked as Fecha. The text must be in
                // a form the insert helper can store as a date.
                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("FhaAltaDoc", RFCDOF69B.FhaAltaDoc.ToString().Trim(), ModEnums.FieldType.Fecha));
                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("URL_doc", RFCDOF69B.URL_doc, ModEnums.FieldType.Texto));
                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Origen", RFCDOF69B.Origen, ModEnums.FieldType.Texto));
                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("EstatusInvestigacion", RFCDOF69B.EstatusInvestigacion, ModEnums.FieldType.Texto));
                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("UsuarioCambioEstatus", RFCDOF69B.UsuarioCambioEstatus, ModEnums.FieldType.Texto));
                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("FechaValidacionRFC", RFCDOF69B.FechaValidacionRFC.ToString().Trim(), ModEnums.FieldType.Fecha));
                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("EstatusInvestigacionGeneral", RFCDOF69B.EstatusInvestigacionGeneral, ModEnums.FieldType.Texto));
                Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("UsuarioCambioEstatusGeneral", RFCDOF69B.UsuarioCambioEstatusGeneral, ModEnums.FieldType.Texto));

                // The table name itself is not passed; InsertinBook receives BookName and
                // presumably resolves the table itself. This check only stops the insert when the
                // constructor found no table.
                if(!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    // Returns whatever InsertinBook reports. The method returns 0 for a null
                    // entity or a missing table.
                    return Functions.InsertinBook(CLS_RFCDOF69BDAL.BookName, Fields, null, this.ConnectionString);
                }
            }
         }
         catch(Exception ex)
         {
            // Wrapping keeps the message but drops the inner exception and the original stack
            // trace.
            throw new Exception(ex.Message);
         }
         // 0 means nothing was attempted, not that a row with key 0 was written.
         return 0;
      }

      /// <summary>
      /// Modificas el registro especificado en la tabla especificada
      /// </summary>
      /// <param name="RFCDOF69B">The RFCDOF69B info.</param>
      /// <returns></returns>
      public Int32 Update(CLS_RFCDOF69BInfo RFCDOF69B)
      {
         // Like Insert, any error surfaces as a plain Exception carrying only the message.
         try
         {
            if (RFCDOF69B != null)
            {
               List<LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues> Fields = new List<LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>();

               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("RFC", RFCDOF69B.RFC, ModEnums.FieldType.Texto));
               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("RazonSocial", RFCDOF69B.RazonSocial, ModEnums.FieldType.Texto));
               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Tipo", RFCDOF69B.Tipo, ModEnums.FieldType.Texto));
               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("NUM_OFICIO", RFCDOF69B.NUM_OFICIO, ModEnums.FieldType.Texto));
               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("FechaDePublicacion", RFCDOF69B.FechaDePublicacion, ModEnums.FieldType.Texto));
               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("FhaNotificacionOficioPresuncion", RFCDOF69B.FhaNotificacionOficioPresuncion, ModEnums.FieldType.Texto));
               // Same culture-dependent DateTime-to-text conversion as in Insert, so the date
               // columns are rewritten on every update, including default DateTime values.
               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("FhaAltaDoc", RFCDOF69B.FhaAltaDoc.ToString().Trim(), ModEnums.FieldType.Fecha));
               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("URL_doc", RFCDOF69B.URL_doc, ModEnums.FieldType.Texto));
               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Origen", RFCDOF69B.Origen, ModEnums.FieldType.Texto));
               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("EstatusInvestigacion", RFCDOF69B.EstatusInvestigacion, ModEnums.FieldType.Texto));
               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("UsuarioCambioEstatus", RFCDOF69B.UsuarioCambioEstatus, ModEnums.FieldType.Texto));
               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("FechaValidacionRFC", RFCDOF69B.FechaValidacionRFC.ToString().Trim(), ModEnums.FieldType.Fecha));
               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("EstatusInvestigacionGeneral", RFCDOF69B.EstatusInvestigacionGeneral, ModEnums.FieldType.Texto));
               Fields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("UsuarioCambioEstatusGeneral", RFCDOF69B.UsuarioCambioEstatusGeneral, ModEnums.FieldType.Texto));

               // An empty HeaderTableName skips the update and the method returns 0.
               if (!string.IsNullOrEmpty(this.HeaderTableName))
               {
                     // RFCDOF69B.Id selects the record to update; a soft-deleted record's negated
                     // NUM_DOC will not match a positive Id.
                     return Functions.UpdateinBook(CLS_RFCDOF69BDAL.BookName,
                                                   Fields,
                                                   null,
                                                   RFCDOF69B.Id,
                                                   this.ConnectionString);
               }                
            }
         }
         catch (Exception ex)
         {
            throw new Exception(ex.Message);
         }
         // Reached for a null entity or a missing table.
         return 0;
      }

      /// <summary>
      /// Deletes the specified id.
      /// </summary>
      /// <param name="Id">The id.</param>
      /// <returns></returns>
      public Int32 Delete(Int32 Id)
      {
         // Soft delete: multiplying NUM_DOC by -1 keeps the row but hides it from every query in
         // this class that filters NUM_DOC > 0. For example, record 42 becomes -42. Unlike the
         // other methods, this one does not check HeaderTableName first, and Id is an Int32, so
         // only a number reaches the text.
         string strSql = string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id);
         // The value comes from SqlHelper.ExecuteNonQuery converted to Int32; what it holds
         // depends on that helper.
         return Convert.ToInt32(SqlHelper.ExecuteNonQuery(strSql, this.ConnectionString));
      }

      /// <summary>
      /// Builds the general DOF 69-B list script.
      /// </summary>
      /// <returns></returns>
      public string GetListaRFCDOFGeneral69B()
       {
           //verificar / Carga
           StringBuilder sb = new StringBuilder();
           // Builds T-SQL text only; nothing is executed here. The script uses @VERIFICAR and
           // @ORIGEN without declaring them, the same parameter names that LoadGridDOFGeneralA69B
           // passes, and it reads #RFCS and #LN69BDOF_TMP, which it never creates.
           try
           {
               CLS_MAESTRA MaestraDAL = new CLS_MAESTRA
               {
                   ConnectionString = this.ConnectionString,
               };

               // Refreshes the shared HeaderTableName field as a side effect, so later calls on
               // this instance see the newly resolved name.
               HeaderTableName = MaestraDAL.GetHeaderTableName(CLS_RFCDOF69BDAL.BookName);
               string tableE = MaestraDAL.GetHeaderTableName("eClient");
               string tableP = MaestraDAL.GetHeaderTableName("eSupplier");
               // A session temp table, not a resolved book table; the script only reads it, so the
               // caller's session must have filled it.
               string tableLN = "#LN69BDOF_TMP";
               // Attachment data lives in this separate book; it is read only for rows of the
               // DOF69B article type.
               string TableDigitalizador_Articulo69 = MaestraDAL.GetHeaderTableName("Digitalizador_Articulo69");

               // If the header table is not configured, the method returns an empty string instead
               // of a partial script.
               if (!string.IsNullOrEmpty(HeaderTableName))
               {
                   // The SQL comment records the @VERIFICAR meanings: 0 runs verification against
                   // the input RFCs, 1 loads the grid from stored records.
                   sb.AppendLine("/*");
                   sb.AppendLine("@VERIFICAR");
                   sb.AppendLine("0= VERIFICACION");
                   sb.AppendLine("1= CARGAR GRID INICIO");
                   sb.AppendLine("*/");

                   sb.AppendLine("");
                   // Everything runs inside one transaction. The CATCH block at the end rolls back
                   // and does not re-raise, so a failing run returns no result set instead of an
                   // error.
                   sb.AppendLine("BEGIN TRY");
                   sb.AppendLine("	BEGIN TRANSACTION;");
                   sb.AppendLine("");
                   sb.AppendLine(" DECLARE @FILTROORIGEN NVARCHAR(100)");
                   sb.AppendLine(" DECLARE @SQL NVARCHAR(MAX)");
                   // @FILTROORIGEN starts empty, so in the load branch, where it is never set, the
                   // dynamic query has no origin filter.
                   sb.AppendLine(" SET @FILTROORIGEN=''");
                   sb.AppendLine(" SET @SQL =''");
                   // #RESULT is the single output shape. ADJUNTOS starts at 0 through the literal
                   // in the inserts below and is set to 1 later for RFCs that have attachments.
                   sb.AppendLine(" CREATE TABLE #RESULT (ID INT, RFC NVARCHAR (25),RAZONSOCIAL NVARCHAR(MAX), TIPO NVARCHAR(100),OFICIO NVARCHAR (MAX),FECHADEPUBLICACION NVARCHAR(200),");
                   sb.AppendLine("	FECHANOTIFICACION NVARCHAR (200),ORIGEN NVARCHAR (50),FECHACAPTURANASA DATETIME,ESTATUSINVESTIGACION NVARCHAR (500),USUARIOCAMBIODEESTATUS NVARCHAR (50),ESTATUSINVESTIGACIONGENERAL NVARCHAR(500),USUARIOCAMBIOESTATUSGENERAL NVARCHAR(50), ADJUNTOS BIT)");
                  //DOCUMENTOS ADJUNTOS
                  sb.AppendLine(" CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                   // Holds each input RFC that matched a client or supplier, tagged with its
                   // origin and name; an RFC in both books gets two rows.
                   sb.AppendLine(" CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                   sb.AppendLine("");
                   // Verification mode: the input RFCs in #RFCS are matched to the client and
                   // supplier books before the stored records are read.
                   sb.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                   // @ORIGEN 0 takes both books, 1 takes suppliers only, and any other value takes
                   // clients only. The matching @FILTROORIGEN text keeps stored rows to the same
                   // origins.
                   sb.AppendLine("	 IF (@ORIGEN=0) BEGIN");
                   sb.AppendLine("		 INSERT INTO #RFCTMP");
                   sb.AppendLine("		 SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                   // Only live client rows (NUM_DOC > 0) match. The two listed RFC values are
                   // excluded, and COLLATE DATABASE_DEFAULT on both sides avoids collation
                   // conflicts between temp tables and database tables.
                   sb.AppendLine("		 INNER JOIN " + tableE + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                   sb.AppendLine("");
                   sb.AppendLine("		 INSERT INTO #RFCTMP");
                   sb.AppendLine("		 SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                   sb.AppendLine("		 INNER JOIN " + tableP + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                   sb.AppendLine("");
                   sb.AppendLine("");
                   // Quotes are doubled because this text is spliced into the dynamic @SQL string,
                   // where '' becomes one quote.
                   sb.AppendLine("      SET @FILTROORIGEN =' AND DOFA69B.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'')'");
                   sb.AppendLine("	 END");
                   sb.AppendLine("");
                   sb.AppendLine("	 ELSE BEGIN");
                   // Supplier-only path: the same join and exclusions as above, restricted to the
                   // supplier book.
                   sb.AppendLine("		 IF(@ORIGEN =1) BEGIN");
                   sb.AppendLine("		   INSERT INTO #RFCTMP");
                   sb.AppendLine("		   SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                   sb.AppendLine("		   INNER JOIN " + tableP + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                   sb.AppendLine("");
                   sb.AppendLine("");
                   sb.AppendLine("        SET @FILTROORIGEN =' AND DOFA69B.ORIGEN COLLATE DATABASE_DEFAULT =''PROVEEDORES'''");
                   sb.AppendLine("		 END");
                   sb.AppendLine("");
                   // Fallback for any @ORIGEN other than 0 or 1: clients only.
                   sb.AppendLine("		 ELSE BEGIN");
                   sb.AppendLine("		   INSERT INTO #RFCTMP");
                   sb.AppendLine("		   SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                   sb.AppendLine("		   INNER JOIN " + tableE + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
                   sb.AppendLine("");
                   sb.AppendLine("        SET @FILTROORIGEN =' AND DOFA69B.ORIGEN COLLATE DATABASE_DEFAULT = ''CLIENTES'''");
                   sb.AppendLine("		 END");
                   sb.AppendLine("	 END");
                   // Dynamic SQL lets @FILTROORIGEN be appended to the WHERE clause; the table
                   // name is fixed into the text when the C# string is built. The trailing 0 fills
                   // ADJUNTOS.
                   sb.AppendLine("  SET @SQL='INSERT INTO #RESULT");
                   sb.AppendLine("  SELECT DOFA69B.NUM_DOC, DOFA69B.RFC, DOFA69B.RAZONSOCIAL, DOFA69B.TIPO, DOFA69B.NUM_OFICIO, DOFA69B.FECHADEPUBLICACION, DOFA69B.FHANOTIFICACIONOFICIOPRESUNCION, DOFA69B.ORIGEN, DOFA69B.FHAALTADOC, DOFA69B.ESTATUSINVESTIGACION, DOFA69B.USUARIOCAMBIOESTATUS,DOFA69B.ESTATUSINVESTIGACIONGENERAL,DOFA69B.USUARIOCAMBIOESTATUSGENERAL,0 ");
                   sb.AppendLine(" FROM " + HeaderTableName + " DOFA69B");
                   // The filter text starts with " AND", so it extends NUM_DOC > 0. For @ORIGEN =
                   // 1 the clause becomes NUM_DOC > 0 AND DOFA69B.ORIGEN = 'PROVEEDORES'.
                   sb.AppendLine("  WHERE DOFA69B.NUM_DOC > 0 '+@FILTROORIGEN");
                   sb.AppendLine("  EXECUTE SP_EXECUTESQL @SQL");
                   // Load mode: every live stored record is copied, with ORIGEN upper-cased and no
                   // origin filter, because @FILTROORIGEN is still empty on this path.
                   sb.AppendLine("	 END ELSE BEGIN");
                   // The SELECT list must stay in #RESULT's column order, because the INSERT names
                   // no columns.
                   sb.AppendLine("   SET @SQL='INSERT INTO #RESULT SELECT NUM_DOC, RFC, RAZONSOCIAL, TIPO,NUM_OFICIO ,FECHADEPUBLICACION,FHANOTIFICACIONOFICIOPRESUNCION,UPPER(ORIGEN),FHAALTADOC,ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS,ESTATUSINVESTIGACIONGENERAL,USUARIOCAMBIOESTATUSGENERAL,0 ");
                   sb.AppendLine("   FROM " + HeaderTableName + " WHERE NUM_DOC>0 '+ @FILTROORIGEN + ' ORDER BY FHAALTADOC DESC'");
                   sb.AppendLine("    EXECUTE SP_EXECUTESQL @SQL");
                   sb.AppendLine("  END");

                // Marks every RFC that has at least one live attachment of the DOF69B article
                // type; DISTINCT keeps one row per RFC, so the later update join cannot multiply
                // rows.
                sb.AppendLine("  INSERT INTO #DOCDI");
                // The article type is written as the enum's integer value, so the TIPOARTICULO
                // column must store that same numbering.
                sb.AppendLine(string.Format(" SELECT DISTINCT (RFC), (1)AS BIT FROM {0} WHERE NUM_DOC >0 AND TIPOARTICULO ={1}", TableDigitalizador_Articulo69, (int)EntityObjects.CLS_Enums_Info.ArticleType.DOF69B));

                sb.AppendLine("");
                // Adds the input RFCs that matched a client or supplier but are absent from
                // #LN69BDOF_TMP, with ID 0 and the fixed TIPO text 'RFC SIN INCIDENCIAS', so clean
                // RFCs still appear in the grid.
                sb.AppendLine(" IF (@VERIFICAR =0) BEGIN");
                sb.AppendLine("	   INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                // The anti-join (LEFT JOIN plus IS NULL on the right side) keeps only RFCs with no
                // list entry; an RFC found in the list is left out here.
                sb.AppendLine("	   SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS'");
                sb.AppendLine("	   FROM #RFCTMP T1 ");
                sb.AppendLine("    LEFT JOIN " + tableLN + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                sb.AppendLine("	   WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                sb.AppendLine("");
                sb.AppendLine("    ---DROP TABLE #RFCS");
                sb.AppendLine("  -- DROP TABLE " + tableLN);
                sb.AppendLine("	 END");
                sb.AppendLine("");
                // Sets ADJUNTOS from #DOCDI for any result row whose RFC has attachments; the
                // other rows keep the 0 they were inserted with.
                sb.AppendLine("UPDATE DOFA69B SET DOFA69B.ADJUNTOS= R.ADJUNTOS");
                sb.AppendLine("FROM #RESULT DOFA69B");
                sb.AppendLine("INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = DOFA69B.RFC COLLATE DATABASE_DEFAULT ");
                sb.AppendLine("");
                // This SELECT is the script's only result set; the temp tables are dropped after
                // it and before the commit.
                sb.AppendLine(" SELECT * FROM #RESULT");
                sb.AppendLine("");
                sb.AppendLine(" DROP TABLE #RFCTMP");
                sb.AppendLine(" DROP TABLE #RESULT");
                sb.AppendLine(" DROP TABLE #DOCDI");
                sb.AppendLine("");
                sb.AppendLine("	COMMIT TRANSACTION;");
                sb.AppendLine("END TRY");
                // On error the transaction is rolled back and the error is swallowed, so the
                // caller gets no rows and no exception from this block.
                sb.AppendLine("BEGIN CATCH");
                sb.AppendLine("	ROLLBACK TRANSACTION;");
                sb.AppendLine("END CATCH");
              }
              // Returns an empty string when no header table was found.
              return sb.ToString();
           }
           catch (Exception ex)
           {
               // Rethrows with the message only.
               throw new Exception(ex.Message);
           }  
      }
       /// <summary>
       /// Builds the individual DOF 69-B list script.
       /// </summary>
       /// <returns></returns>
       public string GetListaRFCDOFIndividual69B()
       {
           //verificar / Carga
           StringBuilder sb = new StringBuilder();
           try
           {
               // Builds the individual-list script. Compared with the general one, every input RFC
               // is kept, including RFCs found in neither book. Each list entry becomes its own
               // row, the result is also copied into #RESULT_I_DOF69B, and only verification mode
               // (@VERIFICAR = 0) fills #RESULT.
               CLS_MAESTRA MaestraDAL = new CLS_MAESTRA
               {
                   ConnectionString = this.ConnectionString,
               };

               // Overwrites the shared HeaderTableName field, as in the general script.
               HeaderTableName = MaestraDAL.GetHeaderTableName(CLS_RFCDOF69BDAL.BookName);
               string tableE = MaestraDAL.GetHeaderTableName("eClient");
               string tableP = MaestraDAL.GetHeaderTableName("eSupplier");
               // Read as a list whose columns include RFC, NOMBRE, TIPO, NUM_OFICIO,
               // FECHADEPUBLICACION, FHANOTIFICACIONOFICIOPRESUNCION and FHAALTADOC; the session
               // must create it before the script runs.
               string tableLN = "#LN69BDOF_TMP";
               string TableDigitalizador_Articulo69 = MaestraDAL.GetHeaderTableName("Digitalizador_Articulo69");

               // No header table means an empty script.
               if (!string.IsNullOrEmpty(HeaderTableName))
               {
                   sb.AppendLine("/*");
                   sb.AppendLine("@VERIFICAR");
                   sb.AppendLine("0= VERIFICACION");
                   sb.AppendLine("1= CARGAR GRID INICIO");
                   sb.AppendLine("*/");

                   sb.AppendLine("");
                   sb.AppendLine("BEGIN TRY");
                   sb.AppendLine("	BEGIN TRANSACTION;");
                   sb.AppendLine("");
                   sb.AppendLine("   DECLARE @FILTROORIGEN NVARCHAR(100)");
                   sb.AppendLine("   DECLARE @SQL NVARCHAR(MAX)");
                   sb.AppendLine("   SET @FILTROORIGEN=''");
                   sb.AppendLine("   SET @SQL =''");
                   // #RESULT, #DOF69B and the #RESULT_I_DOF69B table from CreateTableTMP_DOF share
                   // the same twelve columns in the same order. The script copies between them
                   // with SELECT *, so changing one definition means changing all three.
                   sb.AppendLine("   CREATE TABLE #RESULT (ID INT,  RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX), TIPO NVARCHAR(100),NUM_OFICIO NVARCHAR(MAX),FECHADEPUBLICACION NVARCHAR (200),FHANOTIFICACIONOFICIOPRESUNCION NVARCHAR (200),FHAALTADOC DATETIME,ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50),ADJUNTOS BIT)");
                   sb.AppendLine("   CREATE TABLE #DOCDI (RFC NVARCHAR(30),ADJUNTOS BIT)");
                   sb.AppendLine("");
                   // All of the work sits in this branch; when @VERIFICAR is not 0, #RESULT stays
                   // empty and the final SELECT returns no rows.
                   sb.AppendLine("   IF (@VERIFICAR =0) BEGIN");
                   sb.AppendLine("	     CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
                   // Working copy of the list entries, later enriched with stored IDs, statuses
                   // and origins before it is merged into #RESULT.
                   sb.AppendLine("      CREATE TABLE #DOF69B (ID INT,RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(4000),TIPO NVARCHAR(50),NUM_OFICIO NVARCHAR(MAX),FECHADEPUBLICACION NVARCHAR (200),FHANOTIFICACIONOFICIOPRESUNCION NVARCHAR (200),FHAALTADOC DATETIME,ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50),ADJUNTOS BIT)");
                   sb.AppendLine("");
                   // Same @ORIGEN meanings as the general script (0 both, 1 suppliers, else
                   // clients). This variant does not exclude the two fixed RFC values.
                   sb.AppendLine("      IF (@ORIGEN=0) BEGIN");
                   sb.AppendLine("	        INSERT INTO #RFCTMP");
                   sb.AppendLine("	        SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                   sb.AppendLine("         INNER JOIN " + tableE + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                   sb.AppendLine("");
                   sb.AppendLine("         INSERT INTO #RFCTMP");
                   sb.AppendLine("         SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                   sb.AppendLine("         INNER JOIN " + tableP + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                   sb.AppendLine("");
                   // Adds every input RFC that matched neither book, with an empty origin and
                   // name, so it still reaches the output; the anti-join runs after the book
                   // inserts, so RFCs already added are skipped.
                   sb.AppendLine("         INSERT INTO #RFCTMP");
                   sb.AppendLine("         SELECT R1.RFC,'',''	FROM #RFCS R1");
                   sb.AppendLine("         LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                   sb.AppendLine("         WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                   sb.AppendLine("");
                   // The empty string '' is included so that RFCs matched to no book still pass
                   // the origin filter.
                   sb.AppendLine("         SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'',''PROVEEDORES'','''')'");
                   sb.AppendLine("      END");
                   sb.AppendLine("      ELSE BEGIN");
                   // Supplier-only path with the same fill-in of unmatched RFCs.
                   sb.AppendLine("	         IF(@ORIGEN =1) BEGIN");
                   sb.AppendLine("             INSERT INTO #RFCTMP");
                   sb.AppendLine("             SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
                   sb.AppendLine("             INNER JOIN " + tableP + " PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0");
                   sb.AppendLine("");
                   sb.AppendLine("             INSERT INTO #RFCTMP");
                   sb.AppendLine("             SELECT R1.RFC,'',''	FROM #RFCS R1");
                   sb.AppendLine("             LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                   sb.AppendLine("             WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                   sb.AppendLine("");
                   sb.AppendLine("             SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''PROVEEDORES'','''')'");
                   sb.AppendLine("          END");
                   sb.AppendLine("");
                   // Client-only fallback for any other @ORIGEN value.
                   sb.AppendLine("	         ELSE BEGIN");
                   sb.AppendLine("	            INSERT INTO #RFCTMP");
                   sb.AppendLine("	            SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
                   sb.AppendLine("             INNER JOIN " + tableE + " CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0");
                   sb.AppendLine("");
                   sb.AppendLine("	            INSERT INTO #RFCTMP");
                   sb.AppendLine("	            SELECT R1.RFC,'',''	FROM #RFCS R1");
                   sb.AppendLine("	            LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                   sb.AppendLine("	            WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                   sb.AppendLine("");
                   sb.AppendLine("             SET @FILTROORIGEN =' AND A69.ORIGEN COLLATE DATABASE_DEFAULT IN (''CLIENTES'','''')'");
                   sb.AppendLine("	         END");
                   sb.AppendLine("      END");
                   // The attachment flags are collected here, before the merge; they are applied
                   // to #RESULT once all rows are in.
                   sb.AppendLine("      INSERT INTO #DOCDI");
                   sb.AppendLine(string.Format("      SELECT DISTINCT (RFC), (1)AS BIT FROM {0} WHERE NUM_DOC >0 AND TIPOARTICULO ={1}", TableDigitalizador_Articulo69, (int)EntityObjects.CLS_Enums_Info.ArticleType.DOF69B));
                    

                   sb.AppendLine("");
                   // Each list entry becomes a row with ID 0, the list's NOMBRE as the name, and
                   // empty status, user and origin. The trailing 0 is ADJUNTOS, and the column
                   // order matches #DOF69B.
                   sb.AppendLine("      INSERT INTO #DOF69B");
                   sb.AppendLine("      SELECT 0,RFC,NOMBRE,TIPO,NUM_OFICIO ,FECHADEPUBLICACION,FHANOTIFICACIONOFICIOPRESUNCION,FHAALTADOC,'','','',0");
                   sb.AppendLine("     FROM " + tableLN );
                   sb.AppendLine("");
                   // Copies NUM_DOC and the investigation status from live stored records with the
                   // same RFC. If several live records share an RFC, which values land is not
                   // fixed by the join. Entries with no stored record keep ID 0.
                   sb.AppendLine("      UPDATE A69B SET A69B.ID= R.NUM_DOC, A69B.ESTATUSINVESTIGACION =R.ESTATUSINVESTIGACION, A69B.USUARIOCAMBIOESTATUS = R.USUARIOCAMBIOESTATUS FROM #DOF69B A69B");
                   sb.AppendLine("      INNER JOIN " + HeaderTableName + " R ON R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT");
                   sb.AppendLine("      WHERE R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT AND R.NUM_DOC >0");
                   sb.AppendLine("");
                   // Fills the origin from #RFCTMP, upper-cased. An RFC matched to both books
                   // joins two #RFCTMP rows, so only one of the two origins ends up on the row.
                   sb.AppendLine("      UPDATE A69B SET A69B.ORIGEN=  UPPER(R.ORIGEN) FROM #DOF69B A69B");
                   sb.AppendLine("      INNER JOIN #RFCTMP R ON R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT");
                   sb.AppendLine("      WHERE R.RFC COLLATE DATABASE_DEFAULT = A69B.RFC COLLATE DATABASE_DEFAULT");
                  sb.AppendLine("");
                   // Input RFCs missing from the list get the 'RFC SIN INCIDENCIAS' row with ID 0,
                   // as in the general script.
                   sb.AppendLine("      INSERT INTO #RESULT (ID,RFC,RAZONSOCIAL,ORIGEN,TIPO)");
                   sb.AppendLine("	     SELECT 0,T1.RFC,T1.RAZONSOCIAL,UPPER(T1.ORIGEN),'RFC SIN INCIDENCIAS' ");
                   sb.AppendLine("	     FROM #RFCTMP T1 ");
                   sb.AppendLine("      LEFT JOIN " + tableLN + " T2 ON T1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
                   sb.AppendLine("      WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
                   sb.AppendLine("");
                   // SELECT * relies on #DOF69B having exactly #RESULT's column order.
                   sb.AppendLine("      INSERT INTO #RESULT SELECT * FROM #DOF69B");
                   sb.AppendLine("");
                  // RFCs found in #DOCDI get ADJUNTOS = 1, whether the row came from the list or
                  // from the clean-RFC rows.
                  sb.AppendLine("      UPDATE A69 SET A69.ADJUNTOS= R.ADJUNTOS");
                  sb.AppendLine("      FROM #RESULT A69");
                  sb.AppendLine("      INNER JOIN #DOCDI R ON R.RFC COLLATE DATABASE_DEFAULT = A69.RFC COLLATE DATABASE_DEFAULT ");
                   // The next line copies #RESULT into #RESULT_I_DOF69B with SELECT *, so that
                   // table must already exist in this session (see CreateTableTMP_DOF) and keep
                   // the same column order; otherwise the insert fails and the CATCH rolls
                   // everything back.
                   sb.AppendLine("");
                  //REFRESCAR TABLA TMP
                  sb.AppendLine("      INSERT INTO  " + TableTMPDOF + " SELECT * FROM #RESULT");
                  sb.AppendLine("");
                   sb.AppendLine("      DROP TABLE #DOF69B");
                   sb.AppendLine("      DROP TABLE #RFCTMP");
                   sb.AppendLine("   END");
                   sb.AppendLine("");
                   // Sorting by ID descending puts the largest stored NUM_DOC values first and the
                   // ID-0 rows (clean RFCs and list entries without a stored record) last.
                   sb.AppendLine("   SELECT * FROM #RESULT ORDER BY ID DESC");
                   sb.AppendLine("   DROP TABLE #RESULT");
                   sb.AppendLine("   DROP TABLE #DOCDI");
                   sb.AppendLine("");
                   sb.AppendLine("	COMMIT TRANSACTION;");
                   sb.AppendLine("END TRY");
                   // As in the general script, an error rolls back silently without re-raising.
                   sb.AppendLine("BEGIN CATCH");
                   sb.AppendLine("	ROLLBACK TRANSACTION;");
                   sb.AppendLine("END CATCH");
               }
               // Empty when the header table is not configured.
               return sb.ToString();
           }
           catch (Exception ex)
           {
               throw new Exception(ex.Message);
           }
       }
      /// <summary>Loads the grid DOFA69 b.</summary>
      /// <param name="Origen">The Origen.</param>
      /// <param name="Verificar">The verificar.</param>
      /// <param name="Connection">The Connection.</param>
      /// <returns></returns>
      public DataTable LoadGridDOFGeneralA69B(
            CLS_Enums_Info.OriginType Origen,
            CLS_Enums_Info.LoadType Verificar,
         SqlConnection Connection )
      {
         try
         {
            // @VERIFICAR receives the enum value itself, while @ORIGEN is converted to Int32
            // explicitly. The procedure must declare both parameters under these names.
            Hashtable htParametros = new Hashtable
                             {
                                {"@VERIFICAR",Verificar} , //0-Verificacion , 1- Carga ListaDOF69B
                                {"@ORIGEN", Convert.ToInt32(Origen)},
                             };

            // Runs on the caller's open SqlConnection so that the procedure can see session temp
            // tables such as #RFCS created earlier on that connection.
            return SqlHelper.GetTableFromStoredProcedure(
                 "usp_RPT_GetLoadGeneralDOFA69B"
                ,htParametros
                ,Connection
                ,999);
         }
         catch (Exception ex)
         {
            // The message prefix names the general loader and is the same one the individual
            // loader uses.
            throw new Exception(string.Format("LoadGridDOFA69B: {0}",ex.Message));
         }
      }
      /// <summary>Loads the grid DOFA69 b.</summary>
      /// <param name="Origen">The Origen.</param>
      /// <param name="Verificar">The verificar.</param>
      /// <param name="Connection">The Connection.</param>
      /// <returns></returns>
      public DataTable LoadGridDOFIndividualA69B(
            CLS_Enums_Info.OriginType Origen,
            CLS_Enums_Info.LoadType Verificar,
         SqlConnection Connection)
      {
         try
         {
            // Same parameter set as the general loader: @VERIFICAR for the mode and @ORIGEN as an
            // integer origin.
            Hashtable htParametros = new Hashtable
                             {
                                {"@VERIFICAR",Verificar} , //0-Verificacion , 1- Carga ListaDOF69B
                                {"@ORIGEN", Convert.ToInt32(Origen)},
                             };

            // Uses the caller's connection so that session temp tables, including
            // #RESULT_I_DOF69B, are visible to the procedure.
            return SqlHelper.GetTableFromStoredProcedure(
                 "usp_RPT_GetLoadIndividualDOFA69B"
                ,htParametros
                , Connection
                , 999);
         }
         catch (Exception ex)
         {
            throw new Exception(string.Format("LoadGridDOFA69B: {0}", ex.Message));
         }
      }
      /// <summary>
      /// Installs or updates SP_BL_InsertBookDOFA69B. FromCHK picks the script embedded in
      /// resources; otherwise the script is generated from the local XML metadata. In both cases
      /// the placeholders are replaced with real table names before execution. It must run before
      /// InsertBookDOFA69B, and it re-resolves and overwrites HeaderTableName and MaestraDal.
      /// </summary>
      public void VerifyDefaultProceduresDOFA69B(bool FromCHK)
      {
          BusinessLayer.Funciones.Funciones objFunciones = new BusinessLayer.Funciones.Funciones();
          MaestraDal = new CLS_MAESTRA
          {
              ConnectionString = this.ConnectionString,
          };
          // All three names are looked up fresh, so the installed procedure targets the tables
          // configured at install time; later configuration changes need a reinstall.
          this.HeaderTableName = MaestraDal.GetHeaderTableName(CLS_RFCDOF69BDAL.BookName);
          string tableE = MaestraDal.GetHeaderTableName("eClient");
          string tableP = MaestraDal.GetHeaderTableName("eSupplier");

          string script = string.Empty;
          // Either source must contain CREATE PROCEDURE and the @RFCDOF69B, @ECLIENT, @PROVEEDOR
          // and @WS_A placeholders verbatim, or the replacements below do nothing.
          if (FromCHK)
            script = Properties.Resources.SP_BL_InsertBookDOF69B;
          else
            script = ProcedureInsertBookDOFA69B();

          // Plain text replacement: any other occurrence of these tokens in the script, even
          // inside a comment, is replaced too. Real parameters such as @USUARIO and @ORIGEN are
          // unaffected because they differ from the placeholders.
          script = script.Replace("@RFCDOF69B", this.HeaderTableName);
          script = script.Replace("@ECLIENT", tableE);
          script = script.Replace("@PROVEEDOR", tableP);
          script = script.Replace("@WS_A", "#LN69BDOF_TMP");

          // Switching CREATE to ALTER lets the same method run repeatedly; without it, a second
          // run would fail because the procedure already exists.
          if (objFunciones.VerifyIfStoredExists("SP_BL_InsertBookDOFA69B", this.ConnectionString))
             script = script.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

          // Executed as one batch on a separate connection from the configured connection string;
          // the temp tables it references only need to exist when the procedure runs, not when it
          // is created.
          SqlHelper.ExecuteNonQuery(script, this.ConnectionString);
      }
      /// <summary>
      /// Runs SP_BL_InsertBookDOFA69B and returns its final result set, which is every row of the
      /// header table. The connection passed in must already hold #RFCS and #LN69BDOF_TMP, and the
      /// procedure must have been installed by VerifyDefaultProceduresDOFA69B.
      /// </summary>
      public DataTable InsertBookDOFA69B(
            CLS_Enums_Info.OriginType Origen,
            string Usuario,
         SqlConnection Connection)
      {
         try
         {
             // @USUARIO is stamped as USUARIO on each new row. @ORIGEN is sent as an integer even
             // though the generated procedure declares it NVARCHAR(50); SQL Server converts it for
             // the comparisons.
             Hashtable htParametros = new Hashtable
                                          {
                                             {"@USUARIO",Usuario},
                                             {"@ORIGEN", Convert.ToInt32(Origen)},
                                          };

             // The procedure name is fixed; if it does not exist the call fails and the error is
             // rethrown with the InsertBookDOFA69B prefix.
             return SqlHelper.GetTableFromStoredProcedure(
                  "SP_BL_InsertBookDOFA69B"
                 , htParametros
                 , Connection
                 , 999);
         }
         catch (Exception ex)
         {
            throw new Exception(string.Format("InsertBookDOFA69B: {0}", ex.Message));
         }
      }

      /// <summary>
      /// Generates the CREATE PROCEDURE text for SP_BL_InsertBookDOFA69B. The table layout comes
      /// from the "Field" rows of the local XML metadata file in the configured download directory.
      /// That procedure matches input RFCs to the books and soft-deletes stored records whose RFC
      /// was not found. It then appends new list entries and numbers them from the DBCONF_BLOQ
      /// folio.
      /// </summary>
      public string ProcedureInsertBookDOFA69B()
      {
         try
         {
            CLS_ConfiguracionLNBAL _DAL = new CLS_ConfiguracionLNBAL();
            CLS_ConfiguracionLNInfo _configBook = new CLS_ConfiguracionLNInfo();
            // The general configuration supplies DirDescargaXML, the folder that holds the
            // metadata file.
            _configBook = _DAL.GetGeneralConfigInfo();

            //cargar configuracion 
            DataSet dsMetadataLocal = new DataSet();
            // DTDs are ignored and no resolver is set, so the reader fetches no external entities
            // or documents while loading the metadata.
            XmlReaderSettings xmlSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            // A missing file makes XmlReader.Create throw, and the error is rethrown with its
            // message only.
            using (XmlReader xmlReader = XmlReader.Create(_configBook.DirDescargaXML + "\\" + XMLName, xmlSettings))
               dsMetadataLocal.ReadXml(xmlReader);

            // The loop fills four comma-separated lists, one entry per Field row where that row
            // qualifies: column definitions, list-field references, SELECT expressions for found
            // RFCs, and column references by name.
            string StringFieldType = string.Empty;
            string StringFieldList = string.Empty;
            string StringScope = string.Empty;
            string StringWSFields= string.Empty;
            string StringWSDef = string.Empty;

            // The metadata must contain a "Field" table; otherwise Tables["Field"] is null and the
            // loop throws. Each row is read through its FieldName, FieldType, FieldSize, FieldWS
            // and Exclude columns.
            foreach (DataRow drFieldsLocal in dsMetadataLocal.Tables["Field"].Rows)
            {
               string FieldSizebyFieldTypeString = string.Empty;
               // Only TEXTO fields get a size; for other types FieldSizebyFieldTypeString stays
               // empty and is not used.
               if(!string.IsNullOrEmpty(drFieldsLocal["FieldSize"].ToString()))
               {
                  if (drFieldsLocal["FieldType"].ToString().ToUpper() == "TEXTO")
                  {
                     if(drFieldsLocal["FieldSize"].ToString().ToUpper() =="MAX")
                     {
                        FieldSizebyFieldTypeString = "MAX";
                     }
                     else
                     {
                        // Sizes above 4000 become MAX. For example, 250 gives NVARCHAR(250) and
                        // 5000 gives NVARCHAR(MAX). A size that is neither MAX nor an integer
                        // makes Convert.ToInt32 throw.
                        if(Convert.ToInt32(drFieldsLocal["FieldSize"].ToString()) >4000)
                        {
                           FieldSizebyFieldTypeString = "MAX";
                        }
                        else
                        {
                           FieldSizebyFieldTypeString = drFieldsLocal["FieldSize"].ToString();
                        }
                     }
                  }
               }

               // Maps the four metadata types, compared in upper case, to SQL types: TEXTO to
               // NVARCHAR(size), FECHA to DATETIME, BIT to BIT, NUMERO to INT.
               if (drFieldsLocal["FieldType"].ToString().ToUpper() == "TEXTO")
                  StringFieldType = "NVARCHAR(" + FieldSizebyFieldTypeString + ")";

               if (drFieldsLocal["FieldType"].ToString().ToUpper() == "FECHA")
                  StringFieldType = "DATETIME";

               if (drFieldsLocal["FieldType"].ToString().ToUpper() == "BIT")
                  StringFieldType = "BIT";

               if (drFieldsLocal["FieldType"].ToString().ToUpper() == "NUMERO")
                  StringFieldType = "INT";

               // Every row adds one bracketed column definition, so the temp table columns follow
               // the XML row order.
               StringFieldList = StringFieldList + "[" + drFieldsLocal["FieldName"].ToString() + "] " + StringFieldType + ",";

               // Only rows whose Exclude is "0" add a list-field reference; the type assignments
               // inside repeat the ones above.
               if(drFieldsLocal["Exclude"].ToString() == "0")
               {
                  if (drFieldsLocal["FieldType"].ToString().ToUpper() == "TEXTO")
                     StringFieldType = "NVARCHAR(" + FieldSizebyFieldTypeString + ")";

                  if (drFieldsLocal["FieldType"].ToString().ToUpper() == "FECHA")
                     StringFieldType = "DATETIME";

                  if (drFieldsLocal["FieldType"].ToString().ToUpper() == "BIT")
                     StringFieldType = "BIT";

                  if (drFieldsLocal["FieldType"].ToString().ToUpper() == "NUMERO")
                     StringFieldType = "INT";

                  // This list is built from FieldWS names, but the procedure text below does not
                  // include it.
                  StringWSFields = StringWSFields + "LN." + drFieldsLocal["FieldWS"].ToString() + ",";
               }

               // Chooses the SELECT expression for each column of #RFCSENCONTRADOS. Fields with no
               // list source (empty FieldWS, or Exclude "1") get a constant. ORIGEN always takes
               // R.ORIGEN from #RFCTMP. Every other field reads ln.<FieldWS>. Each Field row must
               // add exactly one expression so the positions line up with StringFieldList.
               if ((string.IsNullOrEmpty(drFieldsLocal["FieldWS"].ToString()) ||  drFieldsLocal["Exclude"].ToString() == "1" )  && drFieldsLocal["FieldName"].ToString().ToUpper() !="ORIGEN")
               {
                  if (drFieldsLocal["FieldType"].ToString().ToUpper() == "TEXTO")
                     StringScope = StringScope + "'',";

                  if (drFieldsLocal["FieldType"].ToString().ToUpper() == "FECHA")
                     StringScope = StringScope + "null,";

                  // A BIT field defaults to 0 unless it is ISARTICULO69, which is set to 1 for
                  // every found RFC.
                  if (drFieldsLocal["FieldType"].ToString().ToUpper() == "BIT")
                  {
                     if (drFieldsLocal["FieldName"].ToString().ToUpper() == "ISARTICULO69")
                        StringScope = StringScope + "1,";
                     else
                        StringScope = StringScope + "0,";
                  }

                  if (drFieldsLocal["FieldType"].ToString().ToUpper() == "NUMERO")
                     StringScope = StringScope + "0,";
               }
               else
               {
                  // ORIGEN comes from the matched book row, not from the list, so a found RFC
                  // carries 'CLIENTES', 'PROVEEDORES' or ''.
                  if(drFieldsLocal["FieldName"].ToString().ToUpper()=="ORIGEN")
                  {
                     StringScope = StringScope + "R.ORIGEN,";
                  }
                  else
                  {
                     StringScope = StringScope + "ln." + drFieldsLocal["FieldWS"].ToString() + ",";
                  }
               }

               // Every row with a FieldName adds LN.<FieldName>. The list serves both as the
               // SELECT of stored rows and, with the prefix changed, as the column list of the
               // insert, so the metadata names must match the header table's columns.
               if (!string.IsNullOrEmpty(drFieldsLocal["FieldName"].ToString()))
               {
                     if (drFieldsLocal["FieldType"].ToString().ToUpper() == "TEXTO")
                        StringFieldType = "NVARCHAR(" + FieldSizebyFieldTypeString + ")";

                     if (drFieldsLocal["FieldType"].ToString().ToUpper() == "FECHA")
                        StringFieldType = "DATETIME";

                     if (drFieldsLocal["FieldType"].ToString().ToUpper() == "BIT")
                        StringFieldType = "BIT";

                     if (drFieldsLocal["FieldType"].ToString().ToUpper() == "NUMERO")
                        StringFieldType = "INT";

                     // The type assignments just above have no effect on this list; only the name
                     // is appended.
                     StringWSDef = StringWSDef + "LN." + drFieldsLocal["FieldName"].ToString() + ",";
               }
               // Reset so that a row with an unrecognized type does not reuse the previous row's
               // SQL type.
               StringFieldType = string.Empty;
            }

            // Drops the trailing comma and upper-cases the whole list. Each list needs at least
            // one entry; an empty list makes Substring receive a length of -1 and throw.
            StringFieldList = StringFieldList.Substring(0, StringFieldList.Length - 1).ToUpper();
            StringWSFields = StringWSFields.Substring(0, StringWSFields.Length - 1).ToUpper();
            StringWSDef = StringWSDef.Substring(0, StringWSDef.Length - 1).ToUpper();
            StringScope = StringScope.Substring(0, StringScope.Length - 1).ToUpper();

            // The procedure text below still contains the @ECLIENT, @PROVEEDOR, @WS_A and
            // @RFCDOF69B placeholders; VerifyDefaultProceduresDOFA69B replaces them before
            // execution.
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("CREATE PROCEDURE [dbo].[SP_BL_InsertBookDOFA69B]");
            builder.AppendLine("@USUARIO NVARCHAR(50),");
            // Compared with 0 and 1 below; any other value takes the client-only branch.
            builder.AppendLine("@ORIGEN NVARCHAR(50)");
            builder.AppendLine("");
            builder.AppendLine("AS");
            builder.AppendLine("BEGIN");
            builder.AppendLine("   /* @ORIGEN");
            builder.AppendLine("   ALL = 0");
            builder.AppendLine("   SUPPLIERS = 1 ");
            builder.AppendLine("   CLIENTS = 2*/");
            builder.AppendLine("");
            builder.AppendLine("   BEGIN TRY");
            builder.AppendLine("	    BEGIN TRANSACTION;");
            // @CONT is set to the row count of #RFCTMP and not used after that.
            builder.AppendLine("     DECLARE @CONT INT ");
            builder.AppendLine("     DECLARE @FECHAVERIFICACION DATETIME");
            builder.AppendLine("     SET @FECHAVERIFICACION = GETDATE()");
            // The folio block for this book; if no active row exists, @CVE_BLOQ is NULL and the
            // numbering steps below find no folio.
            builder.AppendLine("     DECLARE @CVE_BLOQ INTEGER = (SELECT TOP 1 CVE_BLOQ FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCDOF69B' AND ESTATUS='A' )");
            builder.AppendLine("");
            // Same origin-tagged RFC table as in the list scripts; #RFCS must already exist in the
            // calling session.
            builder.AppendLine("     CREATE TABLE #RFCTMP (RFC NVARCHAR(50), ORIGEN NVARCHAR(50), RAZONSOCIAL NVARCHAR(4000))");
            builder.AppendLine("");
            // Both books, then a fill-in row with empty origin for every input RFC that matched
            // neither, so every input RFC reaches the list lookup.
            builder.AppendLine("     IF (@ORIGEN=0) BEGIN");
            builder.AppendLine("	       INSERT INTO #RFCTMP");
            builder.AppendLine("	       SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
            builder.AppendLine("	       INNER JOIN @ECLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
            builder.AppendLine("");
            builder.AppendLine("	       INSERT INTO #RFCTMP");
            builder.AppendLine("	       SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
            builder.AppendLine("	       INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
            builder.AppendLine("");
            // The anti-join runs after both book inserts, so only RFCs still missing get the blank
            // row.
            builder.AppendLine("	       INSERT INTO #RFCTMP");
            builder.AppendLine("	       SELECT R1.RFC,'',''	FROM #RFCS R1");
            builder.AppendLine("	       LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
            builder.AppendLine("        WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
            builder.AppendLine("     END");
            builder.AppendLine("     ELSE BEGIN");
            builder.AppendLine("	       IF (@ORIGEN=1) BEGIN");
            builder.AppendLine("		      INSERT INTO #RFCTMP");
            builder.AppendLine("		      SELECT RFC.RFC,'PROVEEDORES',PROV.RAZONSOCIAL FROM #RFCS RFC");
            builder.AppendLine("	          INNER JOIN @PROVEEDOR PROV ON RFC.RFC COLLATE DATABASE_DEFAULT = PROV.RFC COLLATE DATABASE_DEFAULT AND PROV.NUM_DOC>0 AND PROV.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
            builder.AppendLine("");
            builder.AppendLine("		      INSERT INTO #RFCTMP");
            builder.AppendLine("		      SELECT R1.RFC,'',''	FROM #RFCS R1");
            builder.AppendLine("		      LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
            builder.AppendLine("		      WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
            builder.AppendLine("	       END");
            builder.AppendLine("	       ELSE BEGIN");
            builder.AppendLine("		     INSERT INTO #RFCTMP");
            builder.AppendLine("		     SELECT RFC.RFC,'CLIENTES',CLI.RAZONSOCIAL FROM #RFCS RFC");
            builder.AppendLine("          INNER JOIN @ECLIENT CLI ON RFC.RFC COLLATE DATABASE_DEFAULT = CLI.RFC COLLATE DATABASE_DEFAULT AND CLI.NUM_DOC>0 AND CLI.RFC NOT IN('XAXX010101000', 'XEXX010101000')");
            builder.AppendLine("");
            builder.AppendLine("		     INSERT INTO #RFCTMP");
            builder.AppendLine("		     SELECT R1.RFC,'',''	FROM #RFCS R1");
            builder.AppendLine("		     LEFT OUTER JOIN #RFCTMP  T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT");
            builder.AppendLine("		     WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
            builder.AppendLine("	       END");
            builder.AppendLine("     END");
            builder.AppendLine("");
            // Counts the collected RFCs into @CONT.
            builder.AppendLine("     SET @CONT = (SELECT COUNT(*) FROM #RFCTMP)");
            // Both temp tables share NUM_DOC plus the metadata columns in XML order; the INSERT
            // statements below list no target columns and so depend on that order.
            builder.AppendLine("     CREATE TABLE #RESULT (NUM_DOC [NUMERIC](9, 0), " + StringFieldList + ")");
            builder.AppendLine("     CREATE TABLE #RFCSENCONTRADOS (NUM_DOC [NUMERIC](9, 0), " + StringFieldList + ")");
            builder.AppendLine("");
            builder.AppendLine("     --BUSCAR RFCS CON ORIGENES");
            // Builds one row per input RFC and list entry that match; the leading 0 fills NUM_DOC.
            builder.AppendLine("     INSERT INTO #RFCSENCONTRADOS");
            builder.AppendLine("     SELECT 0," + StringScope);
            builder.AppendLine("     FROM #RFCTMP R");
            // The WHERE repeats the join condition, so rows without a list match are dropped and
            // the LEFT OUTER JOIN acts as an inner join.
            builder.AppendLine("     LEFT OUTER JOIN @WS_A LN ON R.RFC COLLATE DATABASE_DEFAULT  = LN.RFC COLLATE DATABASE_DEFAULT");
            builder.AppendLine("     WHERE  R.RFC COLLATE DATABASE_DEFAULT  = LN.RFC COLLATE DATABASE_DEFAULT");
            builder.AppendLine("");
            builder.AppendLine("     /*ELIMINAR RFC NO ENCONTRADOS*/");
            // Soft-deletes every live stored record whose RFC is not among the found RFCs by
            // negating NUM_DOC. For example, record 17 becomes -17 and disappears from every
            // NUM_DOC > 0 query.
            builder.AppendLine("     UPDATE A69BDOF SET A69BDOF.NUM_DOC= A69BDOF.NUM_DOC *-1 FROM @RFCDOF69B A69BDOF");
            builder.AppendLine("     LEFT OUTER JOIN #RFCSENCONTRADOS A ON A.RFC COLLATE DATABASE_DEFAULT = A69BDOF.RFC COLLATE DATABASE_DEFAULT");
            builder.AppendLine("     WHERE A.RFC IS NULL AND A69BDOF.NUM_DOC >0");
            builder.AppendLine("");
            // Only when the header table has any rows: snapshot the live records into #RESULT and
            // copy their investigation status onto the found rows.
            builder.AppendLine("     IF ((SELECT COUNT(*) FROM @RFCDOF69B)>0) BEGIN");
            builder.AppendLine("	       /*registros actuales DOF*/");
            builder.AppendLine("	       INSERT INTO #RESULT");
            // NUM_DOC plus the metadata columns by name, matching #RESULT's column order.
            builder.AppendLine("        SELECT LN.NUM_DOC," + StringWSDef);
            builder.AppendLine("	       FROM @RFCDOF69B LN WHERE LN.NUM_DOC >0");
            builder.AppendLine("");
            builder.AppendLine("	       /*ACTUALIZAR ESTATUS DE INVESTIGACION*/");
            // Found RFCs take the investigation status and user stored for the same RFC. If the
            // RFC has several stored rows, which values win is not fixed by the join.
            builder.AppendLine("	       UPDATE  R1");
            builder.AppendLine("        SET R1.ESTATUSINVESTIGACION = R2.ESTATUSINVESTIGACION,  R1.USUARIOCAMBIOESTATUS = R2.USUARIOCAMBIOESTATUS");
            builder.AppendLine("        FROM #RFCSENCONTRADOS R1");
            builder.AppendLine("        INNER JOIN @RFCDOF69B R2");
            builder.AppendLine("        ON R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
            builder.AppendLine("        WHERE R1.RFC COLLATE DATABASE_DEFAULT = R2.RFC COLLATE DATABASE_DEFAULT");
            builder.AppendLine("     END");
            builder.AppendLine("");
            builder.AppendLine("     /*INSERTAR NUEVOS REGISTROS*/");
            // Stripping the LN. prefix turns the reference list into the insert's column list,
            // after the CVE_BLOQ, FHA_ALTA and USUARIO audit columns.
            builder.AppendLine("     INSERT INTO @RFCDOF69B(CVE_BLOQ,FHA_ALTA,USUARIO," + StringWSDef.Replace("LN.", "") + ")");
            // The prefix becomes R1. to read from #RFCSENCONTRADOS, and FECHAVALIDACIONRFC is
            // replaced by the run timestamp, so new rows record this run as their validation time.
            builder.AppendLine("     SELECT @CVE_BLOQ,@FECHAVERIFICACION,@USUARIO," + StringWSDef.Replace("LN.", "R1.").Replace("R1.FECHAVALIDACIONRFC", "@FECHAVERIFICACION").Replace("LN.FECHAVALIDACIONRFC", "@FECHAVERIFICACION"));
            builder.AppendLine("     FROM #RFCSENCONTRADOS R1");
            // A found row is new only if no live stored record has the same RFC, NUM_OFICIO and
            // TIPO. A known RFC with a new NUM_OFICIO is inserted as a separate record.
            builder.AppendLine("     LEFT JOIN #RESULT T2 ON R1.RFC COLLATE DATABASE_DEFAULT = T2.RFC COLLATE DATABASE_DEFAULT AND R1.NUM_OFICIO = T2.NUM_OFICIO AND R1.TIPO = T2.TIPO");
            builder.AppendLine("     WHERE T2.RFC COLLATE DATABASE_DEFAULT IS NULL");
            builder.AppendLine("");
            builder.AppendLine("     /*ACTUALIZAR NUM_DOC*/");
            builder.AppendLine("     DECLARE @NUM_DOC NUMERIC(9,0);");
            // Starts one below the current folio so that the first increment yields the folio
            // itself.
            builder.AppendLine("     SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE CVE_BLOQ=@CVE_BLOQ AND ESTATUS='A')-1)");
            // New rows are the ones with NULL NUM_DOC and this run's FHA_ALTA. The
            // variable-and-column assignment numbers them in sequence, and MAXDOP 1 keeps the
            // update single-threaded. For example, with FOL_ACT 100 and three new rows, @NUM_DOC
            // starts at 99, the rows get 100, 101 and 102, and @NUM_DOC ends at 102.
            builder.AppendLine("     UPDATE @RFCDOF69B SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL AND FHA_ALTA = @FECHAVERIFICACION OPTION(MAXDOP 1);");
            // Continuing the example, FOL_ACT becomes 103. With no new rows, @NUM_DOC stays at 99
            // and FOL_ACT is rewritten as 100, unchanged.
            builder.AppendLine("     UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE CVE_BLOQ=@CVE_BLOQ;");
            builder.AppendLine("");
            // Normalizes ORIGEN to upper case on every live row, not only on the rows inserted in
            // this run.
            builder.AppendLine("   UPDATE @RFCDOF69B SET ORIGEN = UPPER(ORIGEN) WHERE NUM_DOC >0");
            builder.AppendLine("");
            // The result set is the whole header table, including soft-deleted rows with negative
            // NUM_DOC.
            builder.AppendLine("     SELECT * FROM @RFCDOF69B");
            builder.AppendLine("");
            builder.AppendLine("     DROP TABLE #RESULT");
            builder.AppendLine("     DROP TABLE #RFCTMP");
            builder.AppendLine("     DROP TABLE #RFCSENCONTRADOS");
            builder.AppendLine("	  COMMIT TRANSACTION;");
            builder.AppendLine("   END TRY");
            builder.AppendLine("   BEGIN CATCH");
            // The rollback also undoes the FOL_ACT change in DBCONF_BLOQ, so numbering stays
            // consistent with the rows kept. The error is then re-raised to the caller.
            builder.AppendLine("	    ROLLBACK TRANSACTION;");
            builder.AppendLine("	    THROW;");
            builder.AppendLine("   END CATCH");
            builder.AppendLine("");
            builder.AppendLine("END");

            // Returns the text only; VerifyDefaultProceduresDOFA69B replaces the placeholders and
            // executes it.
            return builder.ToString();
         }
         catch (Exception ex)
         {
            throw new Exception(ex.Message);
         }
      }
       
      /// <summary>
      /// Updates the estatus de investigacion.
      /// </summary>
      /// <param name="ListaID">The lista ID.</param>
      /// <param name="Estatus">The estatus.</param>
      /// <returns></returns>
      public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
      {
         // Sets the individual investigation status and the current user on the records whose
         // NUM_DOC is in ListaID. The row count comes from @@ROWCOUNT; -1 means no header table
         // was found.
         try
         {
            CLS_MAESTRA MaestraDAL = new CLS_MAESTRA
            {
                ConnectionString = this.ConnectionString,
            };
            // Resolved into a local variable, so unlike the list builders this method leaves
            // HeaderTableName untouched.
            string tableHeader = MaestraDAL.GetHeaderTableName(CLS_RFCDOF69BDAL.BookName);

            if (!string.IsNullOrEmpty(tableHeader))
            {
               // Single quotes are doubled so the status and login stay inside their SQL string
               // literals; a null value becomes an empty string.
               string safeEstatus = (Estatus ?? string.Empty).Replace("'", "''");
               string safeLogin = (LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login ?? string.Empty).Replace("'", "''");
               // Keeps only digits, commas, whitespace and hyphens. For example, "12, 15;x,-3"
               // becomes "12, 15,-3". An empty or fully stripped list leaves IN () empty, which is
               // a SQL syntax error and surfaces as an exception.
               string safeListaID = Regex.Replace(ListaID ?? string.Empty, @"[^0-9,\s-]", string.Empty);
               // Filters on NUM_DOC values, so a soft-deleted record is updated only if its
               // negative number is listed.
               string strSql = string.Format("UPDATE {0} SET EstatusInvestigacion = '{1}', UsuarioCambioEstatus='{2}' WHERE NUM_DOC in ({3}); SELECT @@ROWCOUNT;", tableHeader, safeEstatus, safeLogin, safeListaID);
               // ExecuteScalar returns the value of the trailing SELECT @@ROWCOUNT, which is the
               // number of rows the UPDATE changed.
               return Convert.ToInt32(SqlHelper.ExecuteScalar(strSql, this.ConnectionString)); 
            }
            // -1 tells callers the book has no header table, which is different from 0 rows
            // updated.
            return -1;
         }
         catch (Exception ex)
         {
            throw new Exception(ex.Message);
         }
      }
      /// <summary>Gets all.</summary>
      /// <returns></returns>
      public DataTable GetListURL()
      {
          // Returns the distinct NUM_OFICIO, publication date and document URL combinations among
          // live records; duplicates across RFCs collapse to one row.
          try
          {
              DataTable dt = new DataTable();

              CLS_MAESTRA MaestraDAL = new CLS_MAESTRA
              {
                  ConnectionString = this.ConnectionString,
              };
              string tableHeader = MaestraDAL.GetHeaderTableName(CLS_RFCDOF69BDAL.BookName);

              if (!string.IsNullOrEmpty(tableHeader))
              {
                  // Soft-deleted rows (NUM_DOC ≤ 0) are excluded.
                  var strSql = "SELECT DISTINCT NUM_OFICIO,FechaDePublicacion, URL_doc FROM " + tableHeader + " WHERE NUM_DOC >0";
                  dt = SqlHelper.ExecuteDatatable(strSql, this.ConnectionString);
              }
              // An empty, column-less DataTable when the header table is not configured.
              return dt;
          }
          catch (Exception ex)
          {
              throw new Exception("GetListURL: " + ex.Message);
          }
      }
      /// <summary>Gets all.</summary>
      /// <returns></returns>
      public DataTable GetListURLNASA()
      {
          // Fetches the download history from ValidacionWebService instead of the database.
          try
          {
              DataTable dt = new DataTable();
              ValidacionWebService vWS = new ValidacionWebService();
              //configurar tiempo infinito del servidor.
              vWS.Timeout = -1;
              // The table comes straight from the service; any failure is rethrown with the
              // GetListURLNASA prefix.
              dt = vWS.GetDOFDownloadHistory();

              return dt;
          }
          catch (Exception ex)
          {
              throw new Exception("GetListURLNASA: " + ex.Message);
          }
      }
      /// <summary>
      /// Funcion para devolver el número de días restantes o vencidos a partir de la fecha de publicación y el tipo de incidencia
      /// </summary>
      public void GetDifferenceDateDOFFunction()
      {
          // Installs or updates fn_DifferenceDateDOF from the embedded resource script. The query
          // built by ScriptsNewRFCsDOFA69B calls this function, so it must exist before that query
          // runs.
          try
          {
              BusinessLayer.Funciones.Funciones objFunciones = new BusinessLayer.Funciones.Funciones();
              string FunctionScript = Properties.Resources.fn_DifferenceDateDOF.ToString();

              // Running it again alters the existing function instead of failing on CREATE; the
              // resource must contain the exact text CREATE FUNCTION for this switch to work.
              if (objFunciones.VerifyIfStoredExists("fn_DifferenceDateDOF", this.ConnectionString))
                  FunctionScript = FunctionScript.Replace("CREATE FUNCTION", "ALTER FUNCTION");

              //ejecutar script
              SqlHelper.ExecuteNonQuery(FunctionScript, this.ConnectionString);
          }
          catch (Exception ex)
          {
              throw new Exception(ex.Message);
          }

      }

      /// <summary>Updates the estatus de investigacion DOF general.</summary>
      /// <param name="ListaRfcs">The lista ID.</param>
      /// <param name="Estatus">The estatus.</param>
      /// <returns></returns>
      public int CambiarEstatusInvestigacionDOFGeneral(string ListaRfcs, string Estatus)
      {
          // Sets the general investigation status and user on every record, live or deleted, whose
          // RFC is in the comma-separated list. It returns the affected row count, or -1 when
          // there is no header table.
          try
          {
              CLS_MAESTRA MaestraDAL = new CLS_MAESTRA
              {
                  ConnectionString = this.ConnectionString,
              };
              string tableHeader = MaestraDAL.GetHeaderTableName(CLS_RFCDOF69BDAL.BookName);

              if (!string.IsNullOrEmpty(tableHeader))
              {
                  // Both values are quote-escaped the same way as in CambiarEstatusInvestigacion.
                  string safeEstatus = (Estatus ?? string.Empty).Replace("'", "''");
                  string safeLogin = (LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login ?? string.Empty).Replace("'", "''");
                  List<string> rfcLiterals = new List<string>();
                  // A null or empty list still yields one empty element, so the filter becomes RFC
                  // IN ('') and only rows with an empty RFC are updated.
                  foreach (string rfc in (ListaRfcs ?? string.Empty).Split(','))
                  {
                      // Trims spaces and surrounding quotes, so both plain and pre-quoted items
                      // work. For example, " 'AB12' ,CD34" becomes 'AB12','CD34'.
                      string value = rfc.Trim().Trim('\'').Trim();
                      rfcLiterals.Add("'" + value.Replace("'", "''") + "'");
                  }
                  // Matches by RFC rather than by NUM_DOC, so every record sharing an RFC gets the
                  // same general status.
                  string strSql = "UPDATE " + tableHeader + " SET EstatusInvestigacionGeneral = '" + safeEstatus + "', UsuarioCambioEstatusGeneral='" + safeLogin + "' WHERE RFC in (" + string.Join(",", rfcLiterals) + "); SELECT @@ROWCOUNT;";
                  return Convert.ToInt32(SqlHelper.ExecuteScalar(strSql, this.ConnectionString));
              }
              // Same -1 convention as the individual status update.
              return -1;
          }
          catch (Exception ex)
          {
              throw new Exception(ex.Message);
          }
      }
      /// <summary>
      /// Returns, without running it, the CREATE TABLE text for #RESULT_I_DOF69B. Its twelve
      /// columns must keep the same order as #RESULT in the individual list script, which copies
      /// into it with SELECT *. As a local temp table, it is visible only to the session that
      /// creates it.
      /// </summary>
      public string CreateTableTMP_DOF()
      {
          StringBuilder sb = new StringBuilder();
          try
          {
              // Calling this text twice in the same session fails, because the table already
              // exists.
              sb.AppendLine("CREATE TABLE " + TableTMPDOF + " (ID INT,  RFC NVARCHAR(50),RAZONSOCIAL NVARCHAR(MAX), TIPO NVARCHAR(100),NUM_OFICIO NVARCHAR(MAX),FECHADEPUBLICACION NVARCHAR (200),FHANOTIFICACIONOFICIOPRESUNCION NVARCHAR (200),FHAALTADOC DATETIME,ESTATUSINVESTIGACION NVARCHAR(500),USUARIOCAMBIOESTATUS NVARCHAR(50),ORIGEN NVARCHAR(50),ADJUNTOS BIT)");
              return sb.ToString();
          }
          catch (Exception ex)
          {
              throw new Exception(ex.Message);
          }
      }
      /// <summary>
      /// Runs the given text on the caller's connection with no transaction and discards the scalar
      /// result. Using the caller's connection keeps session temp tables visible to the command.
      /// </summary>
      public void ExecuteProcedureTMP(String procedureName,SqlConnection Connection)
      {
          try
          {
            // The explicit cast picks the SqlHelper overload that takes a connection and a
            // transaction; errors come back prefixed with ExecuteProcedureTMP.
            SqlHelper.ExecuteScalar(procedureName, Connection, (SqlTransaction)null);
          }
          catch (Exception ex)
          {
             throw new Exception(string.Format("ExecuteProcedureTMP: {0}", ex.Message));
          }
      }
      public string ScriptsNewRFCsDOFA69B()
      {
          try
          {
              CLS_MAESTRA MaestraDAL = new CLS_MAESTRA
              {
                  ConnectionString = this.ConnectionString,
              };

              // Overwrites the shared HeaderTableName field as a side effect; an empty name
              // produces a query with no table after FROM.
              HeaderTableName = MaestraDAL.GetHeaderTableName(CLS_RFCDOF69BDAL.BookName);
              StringBuilder sb = new StringBuilder();

              //GET NUEVOS
              sb.AppendLine("DECLARE @FECHAACTUAL AS DATETIME");
              sb.AppendLine("DECLARE @FECHAINICIAL DATETIME");
              sb.AppendLine("SET @FECHAACTUAL= GETDATE()");
              // Subtracts @RANGO whole days from now. For example, @RANGO 7 run on the 10th gives
              // a start on the 3rd at the same time of day.
              sb.AppendLine("SET @FECHAINICIAL =DATEADD(DAY,-(@RANGO),@FECHAACTUAL)");
              sb.AppendLine("");
              sb.AppendLine("SELECT");
              // Renames several columns (NUM_DOC to ID, NUM_OFICIO to OFICIO, FHAALTADOC to
              // FECHACAPTURANASA) and adds DIASRESTANTES from the function, using the publication
              // date and TIPO.
              sb.AppendLine("NUM_DOC AS ID, RFC ,RAZONSOCIAL, ORIGEN,TIPO, NUM_OFICIO AS OFICIO,FECHADEPUBLICACION, [DBO].FN_DIFFERENCEDATEDOF(FECHADEPUBLICACION, TIPO) AS DIASRESTANTES , FHANOTIFICACIONOFICIOPRESUNCION AS FECHANOTIFICACION , FHAALTADOC AS FECHACAPTURANASA ,ESTATUSINVESTIGACION,USUARIOCAMBIOESTATUS,ESTATUSINVESTIGACIONGENERAL ,USUARIOCAMBIOESTATUSGENERAL");
              // DATEADD(DD, DATEDIFF(DD, 0, x), 0) cuts off the time of day, so the range covers
              // whole days inclusive; in the example, anything added on the 3rd through the 10th
              // qualifies. The filter uses FHA_ALTA, not FHAALTADOC.
              sb.AppendLine("FROM " + HeaderTableName + " WHERE NUM_DOC >0 AND DATEADD(DD, DATEDIFF(DD, 0, FHA_ALTA), 0) BETWEEN DATEADD(DD, DATEDIFF(DD, 0, @FECHAINICIAL), 0) AND DATEADD(DD, DATEDIFF(DD, 0, @FECHAACTUAL), 0)");
              sb.AppendLine("");
              return sb.ToString();
          }
          catch (Exception ex)
          {
              throw new Exception("CLS_RFCDOF69BDAL.ScriptsNewRFCsDOFA69B: " + ex.Message);
          }
      }
      public DataTable ExecReportNewRFCs(string ReportName,int Rango)
      {
        try
        {
            BusinessLayer.Funciones.Funciones objFunciones = new BusinessLayer.Funciones.Funciones();
            // The existence check avoids a SQL error when the named report has not been installed.
            if (objFunciones.VerifyIfStoredExists("usp_rpt_" + ReportName, this.ConnectionString))
            {
                Hashtable htParametros = new Hashtable();
                  htParametros.Add("@RANGO", Rango);
                // Uses the configured connection string rather than a caller's connection, so
                // session temp tables from other calls are not visible here.
                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_" + ReportName, htParametros, this.ConnectionString, 999);
            }
            // Null, not an empty table, signals that the report procedure is missing.
            return null;
        }
        catch (Exception ex)
        {
            throw new Exception(string.Format("CLS_RFCDOF69BDAL.ExecReportNewRFCs: {0}", ex.Message));
        }
      }
   }
}
