/*
 * Business layer for ResumenGenLN summary records, working through one CLS_ResumenGenLNDAL
 * instance whose connection string the ConnectionString property passes through. It loads, saves
 * and deletes summary entities, and registers the summary insert procedure with its @ORIGEN and
 * @USUARIO parameters in the procedure catalog. It runs the insert and load procedures on a
 * SqlConnection the caller supplies, getting the load procedure text from the report catalog by
 * name. It also builds the book structure, whose template fields are parsed from comma-separated
 * definition strings. Most methods catch any exception and rethrow a plain Exception carrying only
 * the message, often prefixed with class and method name, so the original exception type and stack
 * trace are lost.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Funciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;


namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer
{
    public class CLS_ResumenGenLNBAL
    {

        /// <summary>
        /// Single DAL instance for this object; every data call here and the ConnectionString
        /// property go through it, so the connection string set on this object applies to all of
        /// them.
        /// </summary>
        CLS_ResumenGenLNDAL ResumenGenLNDAL = new CLS_ResumenGenLNDAL();

        public const string BookName = "ResumenGenLN";

        #region "SP para el Resumen"

        /// <summary>
        /// Name used both to look up an existing catalog record and as the saved record's Name, so
        /// rerunning CreateStoredProcedureResumen69B rewrites the same record instead of creating a
        /// second one.
        /// </summary>
        public const string ResumenProcName = "Insert_ResumenVerificacion69B";
        public const string CodeResumen = "Procedure_Resumen69B";


        #endregion


        /// <summary>
        /// Written into the template by GetBookStructure as its version.
        /// </summary>
        private string TemplateVersion = "1.0.0.0";



        /// <summary>
        /// Stores nothing itself; reads and writes go straight to the DAL's ConnectionString, so
        /// set it before any call that relies on the DAL's own connection.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return ResumenGenLNDAL.ConnectionString;
            }
            set
            {
                ResumenGenLNDAL.ConnectionString = value;
            }
        }
        
        /// <summary>
        /// Method to get the Resumen 69B object in the database for the specified Identifier..
        /// </summary>
        /// <param name="Id">Resumen 69B identifier</param>
        /// <returns>Returns a Resumen 69B Entity Object</returns>
        public CLS_ResumenGenLNInfo GetEntityObject(int Id)
        {
            // Any exception from the DAL is rethrown as a plain Exception with the same message,
            // so callers cannot catch specific types such as SqlException.
            try
            {
                CLS_ResumenGenLNInfo cls_ResumenGenLNInfo = ResumenGenLNDAL.GetEntityObject(Id);

                // A null result and an object whose Id is 0 or negative both come back as null, so
                // callers need to check only for null.
                if ((null != cls_ResumenGenLNInfo) && (cls_ResumenGenLNInfo.Id > 0))
                {
                    return cls_ResumenGenLNInfo;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Method to insert or update a Resumen 69B entity object, depending on the "ResumenGenLNInfo.Id", if the value is zero then the 
        /// element is inserted (new element), otherwise the element is updated.
        /// </summary>
        /// <param name="ResumenGenLNInfo"></param>
        /// <returns></returns>
        public int Save(CLS_ResumenGenLNInfo ResumenGenLNInfo)
        {
            // Id decides the operation: 0 inserts, any other value, negative included, updates.
            // The returned int is whatever the DAL's Insert or Update returns.
            try
            {
                if (null != ResumenGenLNInfo)
                {
                    if (ResumenGenLNInfo.Id == 0)
                    {
                        return ResumenGenLNDAL.Insert(ResumenGenLNInfo);
                    }
                    else
                    {
                        return ResumenGenLNDAL.Update(ResumenGenLNInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            // Reached only when the argument is null; nothing touches the database and 0 is
            // returned.
            return 0;
        }


        /// <summary>
        /// Method to delete the Resumen 69B object, for the specified  Identifier.
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public int Delete(int Id)
        {
            // Not wrapped in try/catch, unlike the other methods, so DAL exceptions reach the
            // caller with their original type.
            return ResumenGenLNDAL.Delete(Id);
        }


        /// <summary>
        /// Method to create the stored procedure that inserts the verification summary, with its parameters.
        /// </summary>
        /// <returns></returns>
        public int CreateStoredProcedureResumen69B()
        {
            try
            {
                CLS_FuncionesDAL funcionesDAL = new CLS_FuncionesDAL();
                CLS_ProceduresDbBAL procedureBAL = new CLS_ProceduresDbBAL();
                CLS_ProgramParametersBAL programParametersBAL = new CLS_ProgramParametersBAL();

                CLS_ProceduresDbInfo procedureInfo = new CLS_ProceduresDbInfo();
                List<CLS_ProgramParametersInfo> parameterInfoList = new List<CLS_ProgramParametersInfo>();
                CLS_ProgramParametersInfo parameterInfo = new CLS_ProgramParametersInfo();
                CLS_ProgramParametersInfo parameterInfoTmp = new CLS_ProgramParametersInfo();

                int procedureId = 0;

                // Looks up an existing catalog record by name. A null result or one with Id <= 0
                // is replaced with a fresh object, whose Id keeps its default.
                procedureInfo = funcionesDAL.GetProcedurebyName(ResumenProcName);

                if (null == procedureInfo || procedureInfo.Id <= 0)
                {
                    procedureInfo = new CLS_ProceduresDbInfo();
                }

                procedureInfo.Name = ResumenProcName;
                procedureInfo.Description = "Procedimeinto para insertar resumen de verificacacion.";
                procedureInfo.Code = CodeResumen;
                // The procedure body is the script text produced by the DAL, so the catalog record
                // always holds that script's current form.
                procedureInfo.StoredProcedure = ResumenGenLNDAL.scriptsResumen69B();

                // The returned id is the key for the parameter lookups and saves below. If it is
                // not positive, no parameters are saved.
                procedureId = procedureBAL.Save(procedureInfo);

                int parameterId = 0;

                // A parameter is queued only when the lookup by name and procedure id returns
                // null, so repeat runs do not add duplicate @ORIGEN or @USUARIO rows.
                parameterInfo = programParametersBAL.GetEntityObjects("@ORIGEN", procedureId);
                if (parameterInfo == null)
                {
                    parameterInfoTmp = new CLS_ProgramParametersInfo();
                    parameterInfoTmp.Name = "@ORIGEN";
                    parameterInfoTmp.Description = "ORIGEN";
                    parameterInfoTmp.FieldType = "NUMERO";
                    parameterInfoTmp.Comparator = "=";
                    parameterInfoTmp.Type = "ENTRADA";
                    parameterInfoTmp.DefaultValue = "";
                    parameterInfoTmp.ProcedureId = procedureId;
                    parameterInfoList.Add(parameterInfoTmp);
                }

                parameterInfo = programParametersBAL.GetEntityObjects("@USUARIO", procedureId);
                if (parameterInfo == null)
                {
                    parameterInfoTmp = new CLS_ProgramParametersInfo();
                    parameterInfoTmp.Name = "@USUARIO";
                    parameterInfoTmp.Description = "USUARIO";
                    parameterInfoTmp.FieldType = "TEXTO";
                    parameterInfoTmp.Comparator = "=";
                    parameterInfoTmp.Type = "ENTRADA";
                    parameterInfoTmp.DefaultValue = "";
                    parameterInfoTmp.ProcedureId = procedureId;
                    // Unlike @ORIGEN, @USUARIO is also tied to the Usuario environment variable,
                    // stored as the enum's integer value.
                    parameterInfoTmp.EnvironmentVariable = Convert.ToInt32(CLS_EnvironmentVariables.eVariable.Usuario);
                    parameterInfoList.Add(parameterInfoTmp);
                }

                // Queued parameters are saved only for a positive procedure id; otherwise the list
                // is discarded and that id is returned unchanged.
                if (procedureId > 0)
                {
                    int parameterResult = 0;
                    foreach (CLS_ProgramParametersInfo parameter in parameterInfoList)
                    {
                        parameterResult = programParametersBAL.Save(parameter);

                    }
                    // The record is reloaded by id after the parameters are saved, so
                    // UpdateBaseStoredProcedure works on the stored record rather than on the
                    // in-memory object built above.
                    procedureInfo = procedureBAL.GetEntityObjects(procedureId);
                    procedureBAL.UpdateBaseStoredProcedure(procedureInfo);
                }

                return procedureId;
            }
            catch (Exception ex)
            {
                // The prefix names CreateStoredProcedureResumen, not the full method name, so
                // search logs for that text.
                throw new Exception(string.Concat("CLS_ResumenGenLNBAL.CreateStoredProcedureResumen: ", ex.Message));
            }
        }




        /// <summary>
        /// Method to execute the insert SP.
        /// </summary>
        public void ExecuteNewSummary(CLS_Enums_Info.OriginType Origen, SqlConnection Connection)
        {
            try
            {
                // The procedure name is a fixed literal here rather than ResumenProcName. The
                // origin and the caller's connection are passed to the DAL unchanged.
                ResumenGenLNDAL.ExecuteNewSummary("usp_Insert_ResumenVerificacion69B", Origen, Connection);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Concat("CLS_ResumenGenLNBAL.ExecuteInsertSummary: ", ex.Message));
            }
        }

        /// <summary>
        /// Method to execute the Load SP.
        /// </summary>
        public DataTable LoadGridResumenA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                CLS_ReportBAL reportBAL = new CLS_ReportBAL();
                // The procedure to run is not hard-coded. It is the StoredProcedure value of the
                // report catalog entry with this name. If GetReport returns null, reading
                // report.StoredProcedure throws, and that error is rethrown with this method's
                // prefix.
                CLS_ReportInfo report = reportBAL.GetReport("GetLoadSummaryGeneralA69B");

                return ResumenGenLNDAL.LoadGridResumenA69B(report.StoredProcedure, Origen, Verificar, Connection);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Concat("CLS_ResumenGenLNBAL.LoadGridResumenA69B: ", ex.Message));
            }
        }

        /// <summary>
        /// Method to get SP Load
        /// </summary>
        public string ScriptsLoadResumenGeneral69B()
        {
            try
            {
                // Returns the DAL's script text for the general load procedure; this layer does
                // not alter it.
                return ResumenGenLNDAL.ScriptsLoadResumenGeneral69B();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Concat("CLS_ResumenGenLNBAL.ScriptsLoadResumenGeneral69B: ", ex.Message));
            }
        }

        /// <summary>
        /// Method to get SP Load
        /// </summary>
        public string ScriptsLoadResumenIndividual69B()
        {
            try
            {
                // Same as ScriptsLoadResumenGeneral69B, but for the individual load procedure
                // script.
                return ResumenGenLNDAL.ScriptsLoadResumenIndividual69B();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Concat("CLS_ResumenGenLNBAL.ScriptsLoadResumenIndividual69B: ", ex.Message));
            }
        }

        /// <summary>
        /// Method to execute the Load SP.
        /// </summary>
        public DataTable LoadGridResumenIndividualA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, SqlConnection Connection)
        {
            try
            {
                CLS_ReportBAL reportBAL = new CLS_ReportBAL();
                // Same lookup-then-execute path as LoadGridResumenA69B, using the individual
                // report entry and the matching DAL method.
                CLS_ReportInfo report = reportBAL.GetReport("GetLoadSummaryIndividualA69B");

                return ResumenGenLNDAL.LoadGridResumenIndividualA69B(report.StoredProcedure, Origen, Verificar, Connection);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Concat("CLS_ResumenGenLNBAL.LoadGridResumenIndividualA69B: ", ex.Message));
            }
        }

        /// <summary>
        /// Methods to Scripts SPs Reportes
        /// </summary>
        /// <returns></returns>
        public string ScriptsNewRFCsResumenA69B()
        {
            try
            {
                return ResumenGenLNDAL.ScriptsNewRFCsResumenA69B();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Concat("CLS_ResumenGenLNBAL.ScriptsNewRFCsResumenA69B: ", ex.Message));
            }
        }

        /// <summary>
        /// Runs the new-RFC report under a fixed report name, passing Rango to the DAL unchanged.
        /// </summary>
        public DataTable ExecReportNewRFCs(int Rango)
        {
            try
            {
                // The name string given to the DAL is fixed, so changing which procedure runs
                // means changing this literal or what the DAL does with it.
                return ResumenGenLNDAL.ExecReportNewRFCs("GetNuevosRFCResumen69B", Rango);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Concat("CLS_ResumenGenLNBAL.ExecReportNewRFCs: ", ex.Message));
            }
        }
        #region LOAD BOOK

        /// <summary>
        /// Method to create the bookstructure of the report.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                // BookName serves as the book name, book description, template name and template
                // description, so all four change together. IsForModule is always set to true.
                CLS_BookInfo bookInfo = new CLS_BookInfo();
                bookInfo.Description = BookName;
                bookInfo.IsForModule = true;
                bookInfo.Name = BookName;

                CLS_Template templateInfo = new CLS_Template(BookName);

                templateInfo.Description = BookName;
                // Rebuilds the field collection on every call, so the template reflects the
                // definitions in GetTemplateFieldCollection.
                templateInfo.Fields = GetTemplateFieldCollection();
                templateInfo.Version = TemplateVersion;

                return new CLS_BookStructure(AssemblyName, bookInfo, BookName, templateInfo);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Concat("CLS_ResumenGenLNBAL.GetBookStructure: ", ex.Message));
            }
        }

        /// <summary>
        /// Builds template fields from fixed definition strings. Each string is split on commas
        /// into positional values: 0 X, 1 Y, 2 field name, 3 description, 4 type, 5 letter, 6
        /// width, 7 length, 8 mandatory, 9 base field, 10 hide, 11 multiline, 12 read-only, 13
        /// email, 14 default, 15 section, 16 documentation.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection fieldCollection = new CLS_Template_Field_Collection();

            List<string> templateFieldDefinition = new List<string>();

            // Concatenates to "0,20,RFC,RFC,Texto,,112,50,Si,0,No,No,No,No,,E,RFC verificado".
            // That gives X 0, Y 20, type TEXTO, width 112, length 50 and mandatory, with base
            // field left unset because index 9 is "0".
            templateFieldDefinition.Add(string.Concat(
                0 + ",", 20 + ",", "RFC" + ",", "RFC" + ",", "Texto" + ",", "" + ",", 112 + ",", 50 + ",",
                "Si" + ",", 0 + ",", "No" + ",", "No" + ",", "No" + ",", "No" + ",", "" + ",", "E" + ",", "RFC verificado")
                );

            templateFieldDefinition.Add(string.Concat(
                  0 + ",", 40 + ",", "RazonSocial" + ",", "RazonSocial" + ",", "Texto" + ",", "" + ",", 250 + ",", 5000 + ",",
                  "No" + ",", 0 + ",", "No" + ",", "No" + ",", "No" + ",", "No" + ",", "" + ",", "E" + ",", "Razon social del RFC")
                  );

            templateFieldDefinition.Add(string.Concat(
                 0 + ",", 60 + ",", "Origen" + ",", "Origen" + ",", "Texto" + ",", "" + ",", 112 + ",", 50 + ",",
                 "Si" + ",", 0 + ",", "No" + ",", "No" + ",", "No" + ",", "No" + ",", "" + ",", "E" + ",", "Origen del RFC proveedores o clientes")
                 );

            templateFieldDefinition.Add(string.Concat(
                0 + ",", 80 + ",", "TipoSAT" + ",", "TipoSAT" + ",", "Texto" + ",", "" + ",", 250 + ",", 1000 + ",",
                "No" + ",", 0 + ",", "No" + ",", "No" + ",", "No" + ",", "No" + ",", "" + ",", "E" + ",", "Tipos o catalogos en los cuales aparecio el RFC en el SAT.")
                );

            templateFieldDefinition.Add(string.Concat(
                0 + ",", 100 + ",", "TipoDOF" + ",", "TipoDOF" + ",", "Texto" + ",", "" + ",", 250 + ",", 1000 + ",",
                "No" + ",", 0 + ",", "No" + ",", "No" + ",", "No" + ",", "No" + ",", "" + ",", "E" + ",", "Tipos o catalogos en los cuales aparecio el RFC en el DOF.")
                );

            templateFieldDefinition.Add(string.Concat(
                0 + ",", 120 + ",", "TipoNotificacion" + ",", "TipoNotificacion" + ",", "Texto" + ",", "" + ",", 250 + ",", 1000 + ",",
                "No" + ",", 0 + ",", "No" + ",", "No" + ",", "No" + ",", "No" + ",", "" + ",", "E" + ",", "Tipos o catalogos en los cuales aparecio el RFC en las notificaciones.")
                );

            // The three yes/no flag fields use type SINO. Their Y values restart at 180, leaving a
            // gap after TipoNotificacion at 120, and then rise by 20.
            templateFieldDefinition.Add(string.Concat(
                0 + ",", 180 + ",", "SAT" + ",", "SAT" + ",", "SINO" + ",", "" + ",", 112 + ",", 50 + ",",
                "No" + ",", 0 + ",", "No" + ",", "No" + ",", "No" + ",", "No" + ",", "" + ",", "E" + ",", "Confirma si el RFC se encuentra en los catalogos de SAT.")
                );

            templateFieldDefinition.Add(string.Concat(
                0 + ",", 200 + ",", "DOF" + ",", "DOF" + ",", "SINO" + ",", "" + ",", 112 + ",", 50 + ",",
                "No" + ",", 0 + ",", "No" + ",", "No" + ",", "No" + ",", "No" + ",", "" + ",", "E" + ",", "Confirma si el RFC, se encuantra en algun catalogo de DOF")
                );

            templateFieldDefinition.Add(string.Concat(
                0 + ",", 220 + ",", "Notificaciones" + ",", "Notificaciones" + ",", "SINO" + ",", "" + ",", 112 + ",", 50 + ",",
                "No" + ",", 0 + ",", "No" + ",", "No" + ",", "No" + ",", "No" + ",", "" + ",", "E" + ",", "Confirma si el RFC, se encuantra en algun catalogo de Notificaciones")
                );



            // tabIndex is raised by inc before it is assigned, so the nine fields get 5, 10, 15 up
            // to 45 in definition order.
            int tabIndex = 0;
            int inc = 5;

            foreach (string fieldInfo in templateFieldDefinition)
            {
                CLS_Template_Fields field = new CLS_Template_Fields();
                // Split yields the 17 positional values described above. Fewer than 17 would make
                // index 16 throw IndexOutOfRangeException when Documentation is read.
                string[] fieldDefinition = fieldInfo.Split(',');
                tabIndex = tabIndex + inc;
                field.Coord_X = Convert.ToInt32(fieldDefinition[0]);
                field.Coord_Y = Convert.ToInt32(fieldDefinition[1]);
                field.TabIndex = tabIndex;
                field.FieldName = fieldDefinition[2];
                field.Description = fieldDefinition[3];
                field.Documentation = fieldDefinition[16];

                // A type value matching no case leaves FieldType at its default. Only "Numero"
                // reads index 5 into Letter; every definition here uses Texto or SINO.
                switch (fieldDefinition[4])
                {
                    case "Texto":
                        field.FieldType = "TEXTO";
                        break;
                    case "Clave":
                        field.FieldType = "CLAVE";
                        break;
                    case "Numero":
                        field.FieldType = "NUMERO";
                        field.Letter = fieldDefinition[5];
                        break;
                    case "Fecha":
                        field.FieldType = "FECHA";
                        break;
                    case "Archivo":
                        field.FieldType = "ARCHIVO";
                        break;

                    case "SINO":
                        field.FieldType = "SINO";
                        break;
                }

                field.Width = Convert.ToInt32(fieldDefinition[6]);

                // "0" means no length is given and the property keeps its default. Any other value
                // must parse as an integer or Convert.ToInt32 throws.
                if (fieldDefinition[7] != "0")
                    field.Length = Convert.ToInt32(fieldDefinition[7]);

                // Only the exact text "Si" gives true. "No", "si" or an empty value all give
                // false; the same rule applies to the four flags below.
                field.isMandatory = fieldDefinition[8] == "Si" ? true : false;

                // Same "0" rule as length: BaseField is set only when index 9 holds a nonzero
                // value.
                if (fieldDefinition[9] != "0")
                    field.BaseField = Convert.ToInt32(fieldDefinition[9]);

                field.Hide = fieldDefinition[10] == "Si" ? true : false;
                field.MultiLine = fieldDefinition[11] == "Si" ? true : false;
                field.Read_Only = fieldDefinition[12] == "Si" ? true : false;
                field.IsEmail = fieldDefinition[13] == "Si" ? true : false;
                field.DefaultValue = fieldDefinition[14];


                // Only "E" or "D" sets SectionType and turns ActualizaChecka on; any other value
                // leaves both unset. Every definition here uses "E".
                if (fieldDefinition[15] == "E")
                {
                    field.SectionType = 'E';
                    field.ActualizaChecka = true;
                }
                else if (fieldDefinition[15] == "D")
                {
                    field.SectionType = 'D';
                    field.ActualizaChecka = true;
                }


                fieldCollection.Add(field);
            }

            // Fields are added in definition order, which is also their tab order.
            return fieldCollection;
        }
        #endregion LOAD BOOK


    }
}
