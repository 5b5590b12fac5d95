/*
 * Runs the Articulo 69 verification as a background process, either for a given RFC list
 * (individual) or for the whole list (general), and reports progress to the UI through callback
 * events. Each public virtual entry point opens one SqlConnection and starts a bitacora record. It
 * then walks numbered steps: download the Art69 layout, check book and stored-procedure structure,
 * verify through CLS_VerificationBAL, load the result grid through CLS_Articulo69BAL, read
 * last-verification dates, compute totals and write the closing bitacora. The smaller overloads
 * and loaders turn any exception into a false ref flag plus an AddError message, which the entry
 * point turns into a throw handled by StopByError.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.PROCNASA.BackgroundTask;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        #region Articulo69
        /// <summary>
        /// Metodo que realiza la verificacion individual del articulo 69.
        /// </summary>
        /// <param name="Origen">Origen.</param>
        /// <param name="RFCs">RFCS emisor.</param>
        /// <param name="TipoVerificacion">Tipo verificacion.</param>  
        /// <param name="SaveInvoiceV">Actualizar totales</param>
        public virtual void ValidateIndividualArticulo69(CLS_Enums_Info.OriginType Origen, string RFCs
            , CLS_Enums_Info.VerificationType TipoVerificacion
            , CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV
            , CLS_Enums_Info.InvoicesModule InvoiceModule
            )
        {

            // _DownloadBL gathers its own errors in ErrorList; the steps below copy them into this
            // process with AddError when a check returns false.
            CLS_DownloadBL _DownloadBL = new CLS_DownloadBL(IDProcess_SZ);
            CLS_VerificationBAL _VerificationBAL = new CLS_VerificationBAL();
            string sQuerySuffix = string.Empty;
            // One connection is opened here and shared by every later step, passed down by ref;
            // only the finally block closes it. Opening it and the first bitacora call happen
            // before the try, so an exception from either leaves the method without reaching
            // StopByError or the finally.
            SqlConnection _conn = new SqlConnection(ConnectionString);
            _conn.Open();
            // Concatenates year, month, day, hour, minute, second and millisecond with no
            // separators or zero padding. The same text goes to both bitacora calls and to the
            // verification overload as ClaveVerificacion, tying this run's records together.
            sQuerySuffix = string.Format("{0}{1}{2}{3}{4}{5}{6}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond);

            // NumeroPaso and DescripcionPaso are overwritten before each step, so when a step
            // fails they still hold the step that was running.
            this.NumeroPaso = "1";
            this.DescripcionPaso = "Inciando bitacora.";
            // Passing 0 as the id and an empty status starts a new bitacora. The returned id is
            // kept in BitacoraId and reused by the verification, the closing bitacora call and the
            // IDBITACORA event.
            this.BitacoraId = _VerificationBAL.GuardarBitacoraVerificacion(0, "", "VerificacionIndividual", CLS_Enums_Info.ArticleType.Articulo69, null, 0, null, this.OriginVer, false, sQuerySuffix);//Bitacora 0-GeneracionBitácora,
            try
            {
                string _MsgInvoice = string.Empty;
                string sMessageSum = string.Empty;
                // bcontinue is the shared ref flag. Every step sets it, and a false value is
                // turned into a bare exception so control jumps to the single catch below.
                bool bcontinue = true;

                this.NumeroPaso = "2";
                this.DescripcionPaso = "Descargar layout de configuracion.";

                // SHOWLOADING events only update the waiting message shown to the user; they do
                // not change the flow.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo configuración de Art69", MssgGral = "Por favor espere..." });

                // Returns the Art69 layout text, which is checked against the LN69 book in step 3.
                string LN69 = _DownloadBL.DownloadLayout(CLS_DownloadBL.ListType.Art69, ref bcontinue);
                // The thrown exception carries no message; the error detail reaches the process
                // only through the AddError call before it.
                if (!bcontinue) { this.AddError(string.Concat(_DownloadBL.ErrorList)); throw new Exception(); }

                this.NumeroPaso = "3";
                this.DescripcionPaso = "Verificar estructura Book RFCArticulo69.";
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book Articulo 69...", MssgGral = "Por favor espere..." });
                _DownloadBL.ValidateBookArticulos69And69B("RFCArticulo69", ref bcontinue);
                if (!bcontinue) { this.AddError(string.Concat(_DownloadBL.ErrorList)); throw new Exception(); }
                
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book LN69...", MssgGral = "Por favor espere..." });
                // Checks the LN69 book against the layout text downloaded in step 2.
                _DownloadBL.ValidateBookLN(LN69, "LN69", ref bcontinue);
                if (!bcontinue) throw new Exception();

                this.NumeroPaso = "4";
                this.DescripcionPaso = "Verificar procedimiento almacenado articulo 69.";
                // Confirms the RFCArticulo69 stored procedure before any RFC is verified.
                _DownloadBL.ValidateStoreProcedure("RFCArticulo69", ref bcontinue);
                if (!bcontinue) { this.AddError(string.Concat(_DownloadBL.ErrorList)); throw new Exception(); }


                this.NumeroPaso = "5";
                this.DescripcionPaso = "Verificando RFCs en articulo 69.";
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando RFC...", MssgGral = "Por favor espere..." });
                // Calls the ten-parameter overload below, which passes the shared connection, the
                // bitacora id and the run key to CLS_VerificationBAL. It returns an empty string
                // on success, or null with the flag cleared on failure.
                _MsgInvoice = this.ValidateIndividualArticulo69(Origen, RFCs, TipoVerificacion, ref bcontinue, ref _conn, this.BitacoraId,SaveInvoiceV,InvoiceModule, this.OriginVer, sQuerySuffix);
                if (!bcontinue) throw new Exception();


                this.NumeroPaso = "6";
                this.DescripcionPaso = "Cargando resultados articulo 69.";
                //Mostrar el Grid
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo resultados de verificacion", MssgGral = "Por favor espere..." });
                // dtResultIndividual still holds the previous run's table, so it is disposed
                // before being replaced. If loading fails the loader returns null, the field
                // becomes null and the next check stops the run.
                if (this.dtResultIndividual != null)
                    this.dtResultIndividual.Dispose();
                this.dtResultIndividual = LoadGridIndividualA69(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, ref bcontinue, ref _conn);
                if (!bcontinue) throw new Exception();
                // The UI receives the result table only after the verification step has finished
                // on the same connection.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDINDIVIDUALINICIO", TableValue = this.dtResultIndividual });


                this.NumeroPaso = "7";
                this.DescripcionPaso = "Obteniendo fechas actualizadas de verificacion articulo 69.";
                // Returns the last Articulo69 verification dates as one string, forwarded
                // unchanged in the CONTROLDATEVERIFICATION event.
                string sFechasUltVer69 = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69, ref bcontinue);
                if (!bcontinue) throw new Exception();
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CONTROLDATEVERIFICATION"
                , StrValue = sFechasUltVer69 });


                //5) muestra los totales al terminar la consulta               
                DataTable dt = new DataTable();
                // Totals are read on the same open connection as the verification, with the
                // Individual flag choosing which totals to compute. A failure is recorded and sent
                // down the same stop path as the other steps.
                try
                {
                    dt = VerificationDAL.CalculateTotalsCheck(Origen, this.ArtType, CLS_Enums_Info.GeneralOrIndividual.Individual, _conn);
                }
                catch (Exception err)
                {
                    bcontinue = false;
                    this.AddError("VerificationDAL.CalculateTotalsCheck:" + err.Message);
                }
                if (!bcontinue) throw new Exception();

                //Guardar bitacora final
                try
                {
                    // The closing call passes "OK", the totals table and the id from step 1
                    // instead of 0, against the bitacora started at the beginning.
                    _VerificationBAL.GuardarBitacoraVerificacion(0, "OK", "VerificacionIndividual", CLS_Enums_Info.ArticleType.Articulo69, dt, this.BitacoraId, null, this.OriginVer, false, sQuerySuffix);
                }
                catch (Exception err)
                {
                    bcontinue = false;
                    this.AddError("VerificacionBAL.GuardarBitacoraVerificacion:" + err.Message);
                }
                if (!bcontinue) throw new Exception();

                //Eliminar Table Temporal RFCs
                try
                {
                    // The two temporary tables are dropped one at a time, each in its own try, so
                    // the message names the call that failed. If the first drop fails, the second
                    // is not attempted.
                    _VerificationBAL.ValidateAndDeleteTableTEMP("#RFCs");
                }
                catch (Exception err)
                {
                    bcontinue = false;
                    this.AddError("VerificacionBAL.ValidateAndDeleteTableTEMP:" + err.Message);
                }
                if (!bcontinue) throw new Exception();

                //Eliminar Table Temporal LN69_TMP
                try
                {
                    _VerificationBAL.ValidateAndDeleteTableTEMP("#LN69_TMP");
                }
                catch (Exception err)
                {
                    bcontinue = false;
                    this.AddError("VerificacionBAL.ValidateAndDeleteTableTEMP:" + err.Message);
                }
                if (!bcontinue) throw new Exception();

                // Step 8 runs only when AutoSend is set; otherwise the run finishes after the
                // temporary tables are dropped.
                if (this.AutoSend)
                {
                    this.NumeroPaso = "8";
                    this.DescripcionPaso = "Envio de correo electrónico.";
                    this.SendResult();
                }

                // Finish is reached only when every step above left bcontinue true.
                this.Finish("Proceso finalizado correctamente");
            }
            catch (Exception)
            {
                // Every failure above ends here, whether a step threw or a false flag was turned
                // into a throw; the messages were already added with AddError.
                this.StopByError();
            }
            finally
            {
                // Runs on success and on failure. It calls DeleteDatatableTemp69, closes the
                // shared connection and reports BitacoraId, so the UI gets the bitacora id even
                // for a failed run.
                DeleteDatatableTemp69();
                _conn.Close();
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "IDBITACORA", IntValue = BitacoraId });
            }
        }
        #endregion

        #region ListaNegra

        /// <summary>
        /// Metodo que realiza la verificacion General del Articulo 69.
        /// </summary>
        /// <param name="Origen">Origen.</param>       
        /// <param name="TipoVerificacion">Tipo verificacion.</param>
        /// <param name="SaveInvoiceV">Actualizar totales</param>
        public virtual void ValidateGeneralArticulo69ByList(CLS_Enums_Info.OriginType Origen,
            CLS_Enums_Info.VerificationType TipoVerificacion,
            CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV,
            CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            // Same step sequence as the individual run, but without an RFC list. The verification,
            // grid load and totals run over the whole list under the VerificacionGeneral bitacora.
            CLS_DownloadBL _DownloadBL = new CLS_DownloadBL(IDProcess_SZ);
            CLS_VerificationBAL _VerificationBAL = new CLS_VerificationBAL();
            string sQuerySuffix = string.Empty;
            SqlConnection _conn = new SqlConnection(ConnectionString);
            _conn.Open();

            // Built the same way as in the individual run; it keys both bitacora calls and the
            // verification of this run.
            sQuerySuffix = string.Format("{0}{1}{2}{3}{4}{5}{6}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond);

            this.NumeroPaso = "1";
            this.DescripcionPaso = "Inciando bitacora.";
            // Starts a VerificacionGeneral bitacora with id 0; the returned id is passed to every
            // later step.
            this.BitacoraId = _VerificationBAL.GuardarBitacoraVerificacion(0, "", "VerificacionGeneral", CLS_Enums_Info.ArticleType.Articulo69, null, 0, null, this.OriginVer, false, sQuerySuffix);//Bitacora 0-GeneracionBitácora,
            try
            {
                bool bcontinue = true;
                DataTable dt = new DataTable();

                this.NumeroPaso = "2";
                this.DescripcionPaso = "Descargar layout d configuracion.";

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo configuración de Art69", MssgGral = "Por favor espere..." });


                string LN69 = _DownloadBL.DownloadLayout(CLS_DownloadBL.ListType.Art69, ref bcontinue);
                if (!bcontinue) { this.AddError(string.Concat(_DownloadBL.ErrorList)); throw new Exception(); }

                this.NumeroPaso = "3";
                this.DescripcionPaso = "Verificar estructura Book RFCArticulo69.";
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book Articulo 69...", MssgGral = "Por favor espere..." });
                // Each structure check reports through bcontinue; a false value stops the run
                // before any data is verified.
                _DownloadBL.ValidateBookArticulos69And69B("RFCArticulo69", ref bcontinue);
                if (!bcontinue) { this.AddError(string.Concat(_DownloadBL.ErrorList)); throw new Exception(); }
                                
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book LN69...", MssgGral = "Por favor espere..." });
                _DownloadBL.ValidateBookLN(LN69, "LN69", ref bcontinue);
                if (!bcontinue) throw new Exception();

                this.NumeroPaso = "4";
                this.DescripcionPaso = "Verificar procedimiento almacenado articulo 69.";
                _DownloadBL.ValidateStoreProcedure("RFCArticulo69", ref bcontinue);
                if (!bcontinue) { this.AddError(string.Concat(_DownloadBL.ErrorList)); throw new Exception(); }


                this.NumeroPaso = "5";
                this.DescripcionPaso = "Verificando RFCs en articulo 69.";
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando RFC...", MssgGral = "Por favor espere..." });
                // Calls the nine-parameter overload below. It forwards to CLS_VerificationBAL with
                // the shared connection and sets bcontinue according to whether that call threw.
                this.ValidateGeneralArticulo69ByList(Origen, TipoVerificacion, ref bcontinue, ref _conn, this.BitacoraId,SaveInvoiceV,InvoiceModule, this.OriginVer, sQuerySuffix);
                if (!bcontinue) throw new Exception();
                

                this.NumeroPaso = "6";
                this.DescripcionPaso = "Cargando resultados articulo 69.";
                //Esta parte le servira al pintado del Grid con los resultados.             
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo resultados de verificacion", MssgGral = "Por favor espere..." });
                // Disposes the previous general result table before loading the new one; a failed
                // load leaves the field null.
                if (this.dtResultGeneral != null)
                    this.dtResultGeneral.Dispose();
                // Unlike the individual loader, this one also receives TipoVerificacion, so the
                // grid reflects the kind of verification just run.
                this.dtResultGeneral = LoadGridGeneralA69(CLS_Enums_Info.LoadType.CargarGridVericacion, TipoVerificacion, Origen, ref bcontinue, ref _conn);
                if (!bcontinue) throw new Exception();            
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDGENERALINICIO", TableValue = this.dtResultGeneral });


                this.NumeroPaso = "7";
                this.DescripcionPaso = "Obteniendo fechas actualizadas de verificacion articulo 69.";
                string sFechasUltVer69 = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69, ref bcontinue);
                if (!bcontinue) throw new Exception();
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CONTROLDATEVERIFICATION", StrValue = sFechasUltVer69 });


                //5) muestra los totales al terminar la consulta               
                DataTable _dt = new DataTable();
                try
                {
                    // The General flag selects the totals for the general verification; any
                    // exception becomes a recorded error and a stop.
                    _dt = VerificationDAL.CalculateTotalsCheck(Origen, this.ArtType, CLS_Enums_Info.GeneralOrIndividual.General, _conn);
                }
                catch (Exception err)
                {
                    bcontinue = false;
                    this.AddError("VerificationDAL.CalculateTotalsCheck:" + err.Message);
                }

                if (!bcontinue) throw new Exception();

                //Guardar bitacora final
                try
                {
                    // Writes the closing "OK" bitacora with the totals table against the id from
                    // step 1.
                    _VerificationBAL.GuardarBitacoraVerificacion(0, "OK", "VerificacionGeneral", CLS_Enums_Info.ArticleType.Articulo69, _dt, this.BitacoraId, null, this.OriginVer, false, sQuerySuffix);
                }
                catch (Exception err)
                {
                    bcontinue = false;
                    this.AddError("VerificacionBAL.GuardarBitacoraVerificacion:" + err.Message);
                }
                if (!bcontinue) throw new Exception();

                //Eliminar Table Temporal RFCs
                try
                {
                    // Drops #RFCs, then #LN69_TMP; each failure is recorded and stops the run
                    // before the next step.
                    _VerificationBAL.ValidateAndDeleteTableTEMP("#RFCs");
                }
                catch (Exception err)
                {
                    bcontinue = false;
                    this.AddError("VerificacionBAL.ValidateAndDeleteTableTEMP:" + err.Message);
                }
                if (!bcontinue) throw new Exception();

                //Eliminar Table Temporal LN69_TMP
                try
                {
                    _VerificationBAL.ValidateAndDeleteTableTEMP("#LN69_TMP");
                }
                catch (Exception err)
                {
                    bcontinue = false;
                    this.AddError("VerificacionBAL.ValidateAndDeleteTableTEMP:" + err.Message);
                }
                if (!bcontinue) throw new Exception();

                // The result email is sent only when AutoSend is set.
                if (this.AutoSend)
                {
                    this.NumeroPaso = "8";
                    this.DescripcionPaso = "Envio de correo electrónico.";
                    this.SendResult();
                }
                this.Finish("Proceso finalizado correctamente");
            }
            catch (Exception)
            {
                // Single exit for every failure; the error detail was already added with AddError
                // before the throw.
                this.StopByError();
            }
            finally
            {
                // Always runs: DeleteDatatableTemp69, closing the shared connection, and the
                // IDBITACORA event with the bitacora id.
                DeleteDatatableTemp69();
                _conn.Close();
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "IDBITACORA", IntValue = BitacoraId });
            }
        }

        /// <summary>
        /// Metodo que realiza la verificacion individual del articulo 69.
        /// </summary>
        /// <param name="Origen">Origen.</param>
        /// <param name="RFCs">RFCS emisor.</param>
        /// <param name="_result">Resultado.</param>
        /// <param name="Connection">Conexión.</param>
        /// <param name="IdB">Id Bitacora.</param>
        /// <returns>Regresa un mensaje del proceso.</returns>
        public string ValidateIndividualArticulo69(CLS_Enums_Info.OriginType Origen, string RFCs
            , CLS_Enums_Info.VerificationType TipoVerificacion
            , ref bool _result
            , ref SqlConnection Connection
            , int IdB
            , CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV
            , CLS_Enums_Info.InvoicesModule InvoiceModule
            , CLS_Enums_Info.OriginVerification OrigenVerificacion
            , string ClaveVerificacion)
        {
            // Wraps the business-layer call so the orchestrator gets a flag instead of an
            // exception.
            try
            {
                // _MsgInvoice is never filled, so a successful call returns an empty string and a
                // failed one returns null.
                string _MsgInvoice = string.Empty;
                CLS_VerificationBAL _verificationBAL = new CLS_VerificationBAL();
                // Connection is passed by ref through to CLS_VerificationBAL, which receives the
                // caller's already open connection together with the bitacora id and run key.
                _verificationBAL.ValidateIndividualArticulo69(Origen, RFCs, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OrigenVerificacion, ClaveVerificacion);
                _result = true;
                return _MsgInvoice;
            }
            catch (Exception error)
            {
                // The error text is prefixed with the method name, so the process error list shows
                // which wrapper caught it.
                _result = false;
                this.AddError("ValidateIndividualArticulo69:" + error.Message);
                return null;
            }
        }

        /// <summary>
        /// Metodo que realiza la verificacion general.
        /// </summary>
        /// <param name="Origen">Origen.</param>
        /// <param name="_result">Resultado.</param>
        /// <param name="Connection">Conexión.</param>
        /// <param name="IdB">Id Bitacora.</param>
        public void ValidateGeneralArticulo69ByList(CLS_Enums_Info.OriginType Origen,
            CLS_Enums_Info.VerificationType TipoVerificacion,
            ref bool _result
            , ref SqlConnection Connection
            , int IdB
            , CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV
            , CLS_Enums_Info.InvoicesModule InvoiceModule
            , CLS_Enums_Info.OriginVerification OrigenVerificacion
            , string ClaveVerificacion)
        {
            try
            {
                // Forwards every argument to CLS_VerificationBAL with the caller's open
                // connection; only success or failure comes back, through _result.
                CLS_VerificationBAL _smallBAL = new CLS_VerificationBAL();
                _smallBAL.ValidateGeneralArticulo69ByList(Origen, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OrigenVerificacion, ClaveVerificacion);
                _result = true;
            }
            catch (Exception error)
            {
                // On failure the flag is cleared and the message added, and the caller throws to
                // reach its StopByError path.
                _result = false;
                this.AddError("ValidateGeneralArticulo69ByList:" + error.Message);
            }
        }

        /// <summary>
        /// Loads the individual Articulo69 result grid through
        /// CLS_Articulo69BAL.LoadGridIndidualA69 on the shared connection. It returns the table
        /// with _result true, or null with _result false and the message added.
        /// </summary>
        public DataTable LoadGridIndividualA69(CLS_Enums_Info.OriginType Origen
           , CLS_Enums_Info.LoadType Verificacion
           , ref bool _result
           , ref SqlConnection Connection)
        {
            try
            {
                DataTable _dt;
                CLS_Articulo69BAL _loadingArticulo69BAL = new CLS_Articulo69BAL();
                _dt = _loadingArticulo69BAL.LoadGridIndidualA69(Origen, Verificacion, Connection);
                _result = true;
                return _dt;
            }
            catch (Exception error)
            {
                // Callers must check _result before using the returned table, since a failure
                // yields null.
                _result = false;
                this.AddError("LoadGridIndividualA69:" + error.Message);
                return null;
            }
        }

        /// <summary>
        /// Cargar la grid de la vericación general.
        /// </summary>
        /// <param name="Verificar">Verificacion.</param>
        /// <param name="Origen">Origen.</param>
        /// <param name="_result">Resultado.</param>
        /// <param name="Connection">Conexión.</param>
        /// <returns>Regresa resultado.</returns>
        public DataTable LoadGridGeneralA69(CLS_Enums_Info.LoadType Verificar
           , CLS_Enums_Info.VerificationType TipoVerificacion
           , CLS_Enums_Info.OriginType Origen
           , ref bool _result
           , ref SqlConnection Connection)
        {
            // Same wrapping as the individual loader, with TipoVerificacion passed as well. On
            // failure it returns null and adds the error, so the caller must check _result first.
            try
            {
                DataTable _dt;
                CLS_Articulo69BAL _loadingArticulo69BAL = new CLS_Articulo69BAL();
                _dt = _loadingArticulo69BAL.LoadGridGeneralA69(Verificar, TipoVerificacion, Origen, Connection);
                _result = true;
                return _dt;
            }
            catch (Exception error)
            {
                _result = false;
                this.AddError("LoadGridGeneralA69:" + error.Message);
                return null;
            }
        }
        #endregion
    }
}
