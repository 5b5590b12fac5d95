/*
 * Runs the Article 69 RFC verification flows and two smaller UI-driven tasks as a background
 * process. Progress goes to the UI through callback.FireEvent events keyed by StepCustom strings.
 * The public virtual entry points open one SqlConnection, start a log (bitacora) entry, check the
 * layout, books and stored procedure, run the verification, load the result and summary tables,
 * update the log with totals and drop temp tables, then end in Finish or StopByError. Each helper
 * wraps a BAL call and turns any exception into _result = false plus an AddError message; the
 * entry points convert a false _result into an empty exception that jumps to their single catch.
 */
using System;
using System.Linq;
using System.Data;
using LORVAVEX.PROCNASA.BackgroundTask;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateRFCNASA;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Bitacoras;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        #region [Métodos públicos]
        /// <summary>
        /// Sends the last notifications download date to the UI in a LOADFECHADESCARGANOT event.
        /// For Local verification the date comes from the local log table; otherwise it comes from
        /// the web service summary header. The outcome comes back through _result, not an
        /// exception: on failure the error text is queued with AddError and no event is sent.
        /// </summary>
        public virtual void UltimaFechaDescargaNOT(CLS_Enums_Info.VerificationType VerficationType, ref bool _result)
        {
            try
            {
                #region [Local Variables]
                // Stays empty when the web service returns no table, no rows or a blank
                // FHA_Inicio, and the empty string is still sent to the UI in that case.
                string str_UltimaFechaDescarga = string.Empty;
                CLS_BitacoraNotificacionesDAL BitacoraNotificacionesDAL = new CLS_BitacoraNotificacionesDAL();
                ValidacionWebService ValidacionWebService = new ValidacionWebService();
                #endregion
                // Any VerificationType other than Local takes the web service branch.
                if (VerficationType == CLS_Enums_Info.VerificationType.Local)
                {
                    str_UltimaFechaDescarga = BitacoraNotificacionesDAL.UltimaFechaDescarga();
                }
                else
                {
                    DataTable table = ValidacionWebService.GetDownloadSummaryHeaderNOT();
                    // The checks short-circuit in order, so Rows[0] is read only when at least one
                    // row exists, and only the first row is used.
                    if (table != null && table.Rows.Count > 0 &&
                        !string.IsNullOrEmpty(table.Rows[0]["FHA_Inicio"].ToString()))
                    {
                        // Reformats to a 12-hour clock with an AM/PM designator from the current
                        // culture, so 15:05:09 becomes 03:05:09 PM. Convert.ToDateTime throws if
                        // the value is not a date, and that lands in the catch below.
                        str_UltimaFechaDescarga = Convert.ToDateTime(table.Rows[0]["FHA_Inicio"]).ToString("yyyy-MM-dd hh:mm:ss tt");
                    }
                }
                // Reached only after the date is resolved; an exception earlier skips the event.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFECHADESCARGANOT", StrValue = str_UltimaFechaDescarga });
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("UltimaFechaDescargaNOT:{0}", ex.Message));
            }
        }
        /// <summary>
        /// UI entry point for changing the investigation status of the rows checked in the grid. It
        /// shows a loading message, tells the UI the new status, then delegates to the ref
        /// overload. A false result becomes an empty exception so the single catch calls
        /// StopByError; the exception carries nothing because the message was already recorded by
        /// AddError.
        /// </summary>
        public virtual void CambiarEstatusInvestigacionGeneralLN(GridCheckBoxRowSelector TempGridCheckMark, string Estatus)
        {
            try
            {
                bool result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Cambiando estatus", MssgGral = "Por favor espere..." });
                // Sent before the change is attempted, so the UI receives the target status even
                // if the update then fails.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "UPDATEESTATUS", StrValue = Estatus });
                // The ref argument selects the three-parameter overload below, so this is not a
                // recursive call to this method.
                CambiarEstatusInvestigacionGeneralLN(TempGridCheckMark, Estatus, ref result);
                if (!result)
                    throw new Exception();
                Finish("Proceso finalizado correctamente");
            }
            catch (Exception)
            {
                StopByError();
            }
        }
        /// <summary>
        /// Performs the status change through CLS_EstatusInvestigacionBAL and reports success
        /// through _result. Exceptions are swallowed, and their message is prefixed with the method
        /// name for AddError.
        /// </summary>
        public void CambiarEstatusInvestigacionGeneralLN(GridCheckBoxRowSelector TempGridCheckMark, string Estatus, ref bool _result)
        {
            try
            {
                CLS_EstatusInvestigacionBAL EsIBal = new CLS_EstatusInvestigacionBAL();
                EsIBal.CambiarEstatusInvestigacionGeneral(TempGridCheckMark, Estatus);
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("CambiarEstatusInvestigacionGeneralLN: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Individual Article 69 verification of the RFCs passed in. The connection and the log
        /// entry are created before the try, and the schema checks and verification run inside it.
        /// The finally block deletes the temp datatables, closes the connection and sends the log
        /// id to the UI, whether the run finished or stopped on error.
        /// </summary>
        public virtual void ValidateIndividualArticulo69(CLS_Enums_Info.OriginType Origen, string RFCs, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            #region [Local Variables]
            CLS_DownloadBL DownloadBL = new CLS_DownloadBL(IDProcess_SZ);
            CLS_VerificationBAL VerificationBAL = new CLS_VerificationBAL();
            string ClaveVerificacion = string.Empty;
            // One connection is opened here and passed to each data step. The '#' tables dropped
            // later are SQL Server local temp tables, which exist per session, so steps sharing
            // this connection see the same ones.
            SqlConnection Connection = new SqlConnection(ConnectionString);
            Connection.Open();
            // Builds a verification key by appending year, month, day, hour, minute, second and
            // millisecond with no separators or zero padding, so its length varies. The same key
            // goes to both log writes and to the verification call.
            ClaveVerificacion = string.Format("{0}{1}{2}{3}{4}{5}{6}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond);
            NumeroPaso = "1";
            DescripcionPaso = "Inciando bitacora.";
            // Creates the log row with an empty status and null totals. The returned id is kept in
            // BitacoraId so that step 5 and the final update refer to the same row.
            BitacoraId = VerificationBAL.GuardarBitacoraVerificacion(0, "", "VerificacionIndividual", CLS_Enums_Info.ArticleType.Articulo69, null, 0, null, OriginVer, false, ClaveVerificacion);
            #endregion
            try
            {
                #region [Validar tablas necesarias en base de datos]
                // _result_Individual is reused across the four schema checks. Each call sets it,
                // and a false value stops the run after DownloadBL's error list is copied into
                // this object's errors.
                string strLayout = string.Empty;
                bool _result_Individual = true;
                NumeroPaso = "2";
                DescripcionPaso = "Descargar layout de configuracion.";
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo configuración de Art69", MssgGral = "Por favor espere..." });
                // The layout string downloaded here is needed by ValidateBookLN below, so this
                // step must stay ahead of it.
                strLayout = DownloadBL.DownloadLayout(CLS_DownloadBL.ListType.Art69, ref _result_Individual);
                if (!_result_Individual)
                {
                    AddError(string.Concat(DownloadBL.ErrorList));
                    throw new Exception();
                }
                NumeroPaso = "3";
                DescripcionPaso = "Verificar estructura Book RFCArticulo69.";
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book Articulo 69...", MssgGral = "Por favor espere..." });
                // Checks the RFCArticulo69 book structure first, then the LN69 book against the
                // downloaded layout, then the stored procedure.
                DownloadBL.ValidateBookArticulos69And69B("RFCArticulo69", ref _result_Individual);
                if (!_result_Individual)
                {
                    AddError(string.Concat(DownloadBL.ErrorList));
                    throw new Exception();
                }
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book LN69...", MssgGral = "Por favor espere..." });
                DownloadBL.ValidateBookLN(strLayout, "LN69", ref _result_Individual);
                if (!_result_Individual)
                {
                    AddError(string.Concat(DownloadBL.ErrorList));
                    throw new Exception();
                }
                NumeroPaso = "4";
                DescripcionPaso = "Verificar procedimiento almacenado articulo 69.";
                DownloadBL.ValidateStoreProcedure("RFCArticulo69", ref _result_Individual);
                if (!_result_Individual)
                {
                    AddError(string.Concat(DownloadBL.ErrorList));
                    throw new Exception();
                }
                #endregion
                #region [Verificar RFCs en Articulo 69]
                NumeroPaso = "5";
                DescripcionPaso = "Verificando RFCs en articulo 69.";
                // _result is shared by all following steps. Because any false value throws at
                // once, it is true whenever a later step starts.
                bool _result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Verificando RFC...", MssgGral = "Por favor espere..." });
                // Runs the actual RFC check against Article 69, tied to BitacoraId and
                // ClaveVerificacion. The string this overload returns is ignored.
                ValidateIndividualArticulo69(Origen, RFCs, TipoVerificacion, ref  _result, ref Connection, BitacoraId, SaveInvoiceV, InvoiceModule, OriginVer, ClaveVerificacion);
                if (!_result)
                {
                    throw new Exception();
                }
                // Runs between the verification and the grid loads; the general flow calls
                // NewResumen69 at this point instead.
                CreatetableTMP(CLS_Enums_Info.ArticleType.Articulo69, ref _result, ref Connection);
                if (!_result)
                {
                    throw new Exception();
                }

                NumeroPaso = "6";
                DescripcionPaso = "Cargando resultados articulo 69.";
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo resultados de verificacion", MssgGral = "Por favor espere..." });
                // Any table left from an earlier run on this object is disposed before the field
                // is replaced.
                if (dtResultIndividual != null)
                {
                    dtResultIndividual.Dispose();
                }
                dtResultIndividual = LoadGridIndividualA69(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, ref _result, ref Connection);
                if (!_result)
                {
                    throw new Exception();
                }
                // The UI receives the table object itself in TableValue.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDINDIVIDUALINICIO", TableValue = dtResultIndividual });

                NumeroPaso = "7";
                DescripcionPaso = "Cargando Resumen";
                if (dtResumenGeneral != null)
                {
                    dtResumenGeneral.Dispose();
                }
                dtResumenGeneral = LoadGridGeneralResumen69(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, CLS_Enums_Info.GeneralOrIndividual.Individual, ref  _result, ref Connection);
                if (!_result)
                {
                    throw new Exception();
                }
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDRESUMEN", TableValue = dtResumenGeneral });

                NumeroPaso = "8";
                DescripcionPaso = "Obteniendo fechas actualizadas de verificacion articulo 69.";
                // Read after this run's verification, so the date sent to the UI control reflects
                // it.
                string UltimaFechaVerificacionA69 = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69, ref _result);
                if (!_result)
                {
                    throw new Exception();
                }
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CONTROLDATEVERIFICATION", StrValue = UltimaFechaVerificacionA69 });

                // LOADFORMATRESUMEN carries no data; it is sent after the summary table and the
                // date have been delivered.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMATRESUMEN" });

                DataTable TotalCheckList = new DataTable();
                #region [Calcular Totales Check articulo 69]
                // Each post-processing step below has its own try/catch that labels the error with
                // the failing call, followed by a shared check that turns it into the run-ending
                // exception. Since _result is true on entry, that check trips only when the catch
                // ran.
                try
                {
                    // Uses the ArtType member rather than a literal Articulo69 argument, with the
                    // Individual scope.
                    TotalCheckList = VerificationDAL.CalculateTotalsCheck(Origen, ArtType, CLS_Enums_Info.GeneralOrIndividual.Individual, Connection);
                }
                catch (Exception ex)
                {
                    _result = false;
                    AddError(string.Format("VerificationDAL.CalculateTotalsCheck:{0}", ex.Message));
                }
                if (!_result)
                {
                    throw new Exception();
                }
                #endregion
                #region [Actualizar Bitacora articulo 69]
                try
                {
                    // Updates the log row created at step 1 (passed as BitacoraId) with status OK
                    // and the totals table.
                    VerificationBAL.GuardarBitacoraVerificacion(0, "OK", "VerificacionIndividual", CLS_Enums_Info.ArticleType.Articulo69, TotalCheckList, BitacoraId, null, OriginVer, false, ClaveVerificacion);
                }
                catch (Exception ex)
                {
                    _result = false;
                    AddError(string.Format("VerificacionBAL.GuardarBitacoraVerificacion:{0}", ex.Message));
                }
                if (!_result)
                {
                    throw new Exception();
                }
                #endregion
                #region [Eliminar table RFC Articulo 69]
                try
                {
                    // The temp tables are dropped only after the totals and the log update have
                    // run.
                    VerificationBAL.ValidateAndDeleteTableTEMP("#RFCs");
                }
                catch (Exception ex)
                {
                    _result = false;
                    AddError(string.Format("VerificacionBAL.ValidateAndDeleteTableTEMP:{0}", ex.Message));
                }
                if (!_result)
                {
                    throw new Exception();
                }
                #endregion
                #region [Eliminar tabla LN69_TMP]
                try
                {
                    VerificationBAL.ValidateAndDeleteTableTEMP("#LN69_TMP");
                }
                catch (Exception ex)
                {
                    _result = false;
                    AddError(string.Format("VerificacionBAL.ValidateAndDeleteTableTEMP:{0}", ex.Message));
                }
                if (!_result)
                {
                    throw new Exception();
                }
                #endregion
                // Email is sent only when AutoSend is set, before Finish. An exception thrown
                // inside SendResult ends the run through StopByError.
                if (AutoSend)
                {
                    NumeroPaso = "8";
                    DescripcionPaso = "Envio de correo electrónico.";
                    SendResult();
                }
                #endregion
                Finish("Proceso finalizado correctamente");
            }
            catch (Exception)
            {
                // The exception is discarded; the details were already added with AddError where
                // the failure happened.
                StopByError();
            }
            finally
            {
                // Runs on success and failure alike, so the temp datatables are cleared and the
                // connection closed even after StopByError.
                DeleteDatatableTemp69();
                Connection.Close();
                // The log id is sent last, after cleanup, whether or not the run succeeded.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "IDBITACORA", IntValue = BitacoraId });
            }
        }
        /// <summary>
        /// General Article 69 verification, taking no RFC argument. It follows the individual flow
        /// with these differences: step 5.1 builds a new summary with NewResumen69, results go to
        /// dtResultGeneral through LOADONGRIDGENERALINICIO, and LOADFORMATRESUMEN is sent before
        /// the last verification date.
        /// </summary>
        public virtual void ValidateGeneralArticulo69ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            #region [Local Variables]
            CLS_DownloadBL DownloadBL = new CLS_DownloadBL(IDProcess_SZ);
            CLS_VerificationBAL VerificationBAL = new CLS_VerificationBAL();
            string ClaveVerificacion = string.Empty;
            SqlConnection Connection = new SqlConnection(ConnectionString);
            Connection.Open();
            ClaveVerificacion = string.Format("{0}{1}{2}{3}{4}{5}{6}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond);
            NumeroPaso = "1";
            DescripcionPaso = "Inciando bitacora.";
            // Log row labelled VerificacionGeneral. BitacoraId is overwritten, so this object
            // tracks only its latest run.
            BitacoraId = VerificationBAL.GuardarBitacoraVerificacion(0, "", "VerificacionGeneral", CLS_Enums_Info.ArticleType.Articulo69, null, 0, null, OriginVer, false, ClaveVerificacion);

            #endregion
            try
            {

                #region [Validar tablas necesarias en base de datos]
                string strLayout = string.Empty;
                bool _result_Individual = true;
                NumeroPaso = "2";
                DescripcionPaso = "Descargar layout d configuracion.";
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo configuración de Art69", MssgGral = "Por favor espere..." });
                strLayout = DownloadBL.DownloadLayout(CLS_DownloadBL.ListType.Art69, ref _result_Individual);
                if (!_result_Individual)
                {
                    AddError(string.Concat(DownloadBL.ErrorList));
                    throw new Exception();
                }
                NumeroPaso = "3";
                DescripcionPaso = "Verificar estructura Book RFCArticulo69.";
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book Articulo 69...", MssgGral = "Por favor espere..." });
                DownloadBL.ValidateBookArticulos69And69B("RFCArticulo69", ref _result_Individual);
                if (!_result_Individual)
                {
                    AddError(string.Concat(DownloadBL.ErrorList));
                    throw new Exception();
                }
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book LN69...", MssgGral = "Por favor espere..." });
                DownloadBL.ValidateBookLN(strLayout, "LN69", ref _result_Individual);
                if (!_result_Individual)
                {
                    AddError(string.Concat(DownloadBL.ErrorList));
                    throw new Exception();
                }
                NumeroPaso = "4";
                DescripcionPaso = "Verificar procedimiento almacenado articulo 69.";
                DownloadBL.ValidateStoreProcedure("RFCArticulo69", ref _result_Individual);
                if (!_result_Individual)
                {
                    AddError(string.Concat(DownloadBL.ErrorList));
                    throw new Exception();
                }
                #endregion
                #region [Verificar RFCs en Articulo 69]
                NumeroPaso = "5";
                DescripcionPaso = "Verificando RFCs en articulo 69.";
                bool _result = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Verificando RFC...", MssgGral = "Por favor espere..." });
                // The ref arguments select the nine-parameter overload below.
                ValidateGeneralArticulo69ByList(Origen, TipoVerificacion, ref _result, ref Connection, BitacoraId, SaveInvoiceV, InvoiceModule, OriginVer, ClaveVerificacion);
                if (!_result)
                {
                    throw new Exception();
                }
                NumeroPaso = "5.1";
                DescripcionPaso = "Generando resumen de resultados.";
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Generando resumen de resultados...", MssgGral = "Por favor espere..." });
                // Builds the summary on the shared connection after verification and before the
                // result grids are loaded.
                NewResumen69(ref _result, ref Connection);
                if (!_result)
                {
                    throw new Exception();
                }

                NumeroPaso = "6";
                DescripcionPaso = "Cargando resultados articulo 69.";
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo resultados de verificacion", MssgGral = "Por favor espere..." });
                if (dtResultGeneral != null)
                {
                    dtResultGeneral.Dispose();
                }
                dtResultGeneral = LoadGridGeneralA69(CLS_Enums_Info.LoadType.CargarGridVericacion, TipoVerificacion, Origen, ref _result, ref Connection);
                if (!_result)
                {
                    throw new Exception();
                }
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDGENERALINICIO", TableValue = dtResultGeneral });

                NumeroPaso = "6.3";
                DescripcionPaso = "Cargando Resumen";
                if (dtResumenGeneral != null)
                {
                    dtResumenGeneral.Dispose();
                }
                // The General scope makes LoadGridGeneralResumen69 call LoadGridResumenA69.
                dtResumenGeneral = LoadGridGeneralResumen69(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, CLS_Enums_Info.GeneralOrIndividual.General, ref  _result, ref Connection);
                if (!_result)
                {
                    throw new Exception();
                }
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDRESUMEN", TableValue = dtResumenGeneral });
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMATRESUMEN" });
                NumeroPaso = "7";
                DescripcionPaso = "Obteniendo fechas actualizadas de verificacion articulo 69.";
                string UltimaFechaVerificacionA69 = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69, ref _result);
                if (!_result)
                {
                    throw new Exception();
                }
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CONTROLDATEVERIFICATION", StrValue = UltimaFechaVerificacionA69 });

                DataTable TotalCheckList = new DataTable();
                #region [Calcular Totales Check articulo 69]
                try
                {
                    // Totals are computed for the General scope on the same connection.
                    TotalCheckList = VerificationDAL.CalculateTotalsCheck(Origen, ArtType, CLS_Enums_Info.GeneralOrIndividual.General, Connection);
                }
                catch (Exception ex)
                {
                    _result = false;
                    AddError(string.Format("VerificationDAL.CalculateTotalsCheck:{0}", ex.Message));
                }
                if (!_result)
                {
                    throw new Exception();
                }
                #endregion
                #region [Actualizar Bitacora articulo 69]
                try
                {
                    VerificationBAL.GuardarBitacoraVerificacion(0, "OK", "VerificacionGeneral", CLS_Enums_Info.ArticleType.Articulo69, TotalCheckList, BitacoraId, null, OriginVer, false, ClaveVerificacion);
                }
                catch (Exception ex)
                {
                    _result = false;
                    AddError(string.Format("VerificacionBAL.GuardarBitacoraVerificacion:{0}", ex.Message));
                }
                if (!_result)
                {
                    throw new Exception();
                }
                #endregion
                #region [Eliminar table RFC Articulo 69]
                try
                {
                    VerificationBAL.ValidateAndDeleteTableTEMP("#RFCs");
                }
                catch (Exception ex)
                {
                    _result = false;
                    AddError(string.Format("VerificacionBAL.ValidateAndDeleteTableTEMP:{0}", ex.Message));
                }
                if (!_result)
                {
                    throw new Exception();
                }
                #endregion
                #region [Eliminar tabla LN69_TMP]
                try
                {
                    VerificationBAL.ValidateAndDeleteTableTEMP("#LN69_TMP");
                }
                catch (Exception ex)
                {
                    _result = false;
                    AddError(string.Format("VerificacionBAL.ValidateAndDeleteTableTEMP:{0}", ex.Message));
                }
                if (!_result)
                {
                    throw new Exception();
                }
                #endregion
                if (AutoSend)
                {
                    NumeroPaso = "8";
                    DescripcionPaso = "Envio de correo electrónico.";
                    SendResult();
                }
                #endregion
                Finish("Proceso finalizado correctamente");
            }
            catch (Exception)
            {
                StopByError();
            }
            finally
            {
                // The same cleanup as the individual flow: temp datatables, then the connection,
                // then the log id event.
                DeleteDatatableTemp69();
                Connection.Close();
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "IDBITACORA", IntValue = BitacoraId });
            }
        }
        #endregion
        /// <summary>
        /// Thin wrapper over CLS_VerificationBAL.ValidateIndividualArticulo69 that turns an
        /// exception into _result = false and an AddError entry. It returns string.Empty on success
        /// and null on failure; callers here test _result instead of the returned value.
        /// </summary>
        public string ValidateIndividualArticulo69(CLS_Enums_Info.OriginType Origen, string RFCs, CLS_Enums_Info.VerificationType TipoVerificacion, ref bool _result, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OrigenVerificacion, string ClaveVerificacion)
        {
            try
            {
                string result = string.Empty;
                #region [Local Variables]
                CLS_VerificationBAL VerificationBAL = new CLS_VerificationBAL();
                VerificationBAL.ValidateIndividualArticulo69(Origen, RFCs, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OrigenVerificacion, ClaveVerificacion);
                #endregion
                _result = true;
                return result;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("ValidateIndividualArticulo69:{0}", ex.Message));
                return null;
            }
        }
        /// <summary>
        /// The same wrapper pattern for the general run: it sets _result to true after the BAL call
        /// returns, or to false with an AddError message when the call throws.
        /// </summary>
        public void ValidateGeneralArticulo69ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, ref bool _result, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OrigenVerificacion, string ClaveVerificacion)
        {
            try
            {
                #region [Local Variables]
                CLS_VerificationBAL VerificationBAL = new CLS_VerificationBAL();
                VerificationBAL.ValidateGeneralArticulo69ByList(Origen, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OrigenVerificacion, ClaveVerificacion);
                #endregion
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("ValidateGeneralArticulo69ByList:{0}", ex.Message));
            }
        }
        /// <summary>
        /// Returns the individual results table from CLS_Articulo69BAL using the shared connection,
        /// or null with _result false when the call throws. The caller assigns the value first and
        /// then checks _result.
        /// </summary>
        public DataTable LoadGridIndividualA69(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificacion, ref bool _result, ref SqlConnection Connection)
        {
            try
            {
                #region [Local Variables]
                CLS_Articulo69BAL Art69BAL = new CLS_Articulo69BAL();
                DataTable dataTable = Art69BAL.LoadGridIndidualA69(Origen, Verificacion, Connection);
                #endregion
                _result = true;
                return dataTable;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("LoadGridIndividualA69:{0}", ex.Message));
                return null;
            }
        }
        /// <summary>
        /// The parameter order differs from LoadGridIndividualA69: load type first, then
        /// verification type and origin, all passed to the BAL unchanged.
        /// </summary>
        public DataTable LoadGridGeneralA69(CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.OriginType Origen, ref bool _result, ref SqlConnection Connection)
        {
            try
            {
                #region [Local Variables]
                CLS_Articulo69BAL Art69BAL = new CLS_Articulo69BAL();
                DataTable dataTable = Art69BAL.LoadGridGeneralA69(Verificar, TipoVerificacion, Origen, Connection);
                #endregion
                _result = true;
                return dataTable;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("LoadGridGeneralA69:{0}", ex.Message));
                return null;
            }
        }
        /// <summary>
        /// Runs ExecuteNewSummary69 on the shared connection. It returns no data, so callers learn
        /// the outcome only from _result.
        /// </summary>
        public void NewResumen69(ref bool _result, ref SqlConnection Connection)
        {
            try
            {
                CLS_ResumenGenLNBAL ResumenGenLNBAL = new CLS_ResumenGenLNBAL();
                ResumenGenLNBAL.ExecuteNewSummary69(Connection);
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("NewResumen69:{0}", ex.Message));
            }
        }
        /// <summary>
        /// Picks the summary query by scope: General uses LoadGridResumenA69 and Individual uses
        /// LoadGridResumenIndividualA69. Any other value leaves the freshly created empty table in
        /// place and still reports success.
        /// </summary>
        public DataTable LoadGridGeneralResumen69(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.GeneralOrIndividual TipoVerificacion, ref bool _result, ref SqlConnection Connection)
        {
            try
            {
                #region [Local Variables]
                DataTable dataTable = new DataTable();
                CLS_ResumenGenLNBAL ResumenGenLNBAL = new CLS_ResumenGenLNBAL();
                if (TipoVerificacion == CLS_Enums_Info.GeneralOrIndividual.General)
                {
                    dataTable = ResumenGenLNBAL.LoadGridResumenA69(Origen, Verificar, Connection);
                }
                else if (TipoVerificacion == CLS_Enums_Info.GeneralOrIndividual.Individual)
                {
                    dataTable = ResumenGenLNBAL.LoadGridResumenIndividualA69(Origen, Verificar, Connection);
                }
                #endregion        
                _result = true;
                return dataTable;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError(string.Format("LoadGridGeneralResumen69B:{0}", ex.Message));
                return null;
            }
        }
    }
}
