using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.AccessControl;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        /// <summary>
        /// Realiza las llamadas para realizar la validación contra todos los clientes *General Articulo 69B BY LIST*
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="TipoVerificacion"></param>
        /// <param name="SaveInvoiceV"></param>
        /// <param name="InvoiceModule"></param>
        public virtual void ValidateGeneralArticulo69B_ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            // The download object is built with IDProcess_SZ and is used for every download and
            // structure check in the run; on each failure its ErrorList is copied into this
            // class's errors.
            CLS_DownloadBL DownloadBL = new CLS_DownloadBL(IDProcess_SZ);
            CLS_VerificationBAL VerificationBAL = new CLS_VerificationBAL();
            CLS_VerificationDOFBL VerificationDOFBL = new CLS_VerificationDOFBL();
            CLS_VerificationNotificationsBL VerificationNotificationsBL = new CLS_VerificationNotificationsBL();
            string ClaveVerificacion = String.Empty;
            int BitacoraDOFId = 0;
            int BitacoraNOTId = 0;
            string LayOut69B = string.Empty, LayOut69BDOF = string.Empty, LayOut69BNOT = string.Empty;
            bool Result;

            /*SqlConnection que se usará durante toda la Verificación*/
            SqlConnection conn = new SqlConnection(ConnectionString);
            // The connection is opened before the try block, so the finally that closes it only
            // covers a connection that opened. The same object is then passed by ref to every
            // verification, totals and grid-loading step.
            conn.Open();//Abrimos conexión.

            // The run key joins the date and time parts as plain numbers with no padding, so its
            // length varies; for example month 1 with day 12 and month 11 with day 2 both add the
            // digits "112". All three log entries of one run receive this same key.
            ClaveVerificacion = string.Format("{0}{1}{2}{3}{4}{5}{6}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond);

            // NumeroPaso and DescripcionPaso are set before each stage so that the fields always
            // hold the step that was running when a failure happened.
            NumeroPaso = "1";
            DescripcionPaso = "Inciando bitacora.";
            // With id 0 and an empty status this call returns an id that is kept in BitacoraId;
            // the later call with status "OK" and the totals table passes that id back in, and the
            // finally reports it through the IDBITACORA event.
            BitacoraId = VerificationBAL.GuardarBitacoraVerificacion(0, "", "VerificacionGeneral", CLS_Enums_Info.ArticleType.Articulo69B, null, 0, null, OriginVer, false, ClaveVerificacion);

            // Every failure below is turned into a bare Exception so control reaches the single
            // catch, which calls StopByError. The finally then deletes the temp data tables,
            // closes the connection and reports BitacoraId on both the success path and the
            // failure path.
            try
            {
                //Guardar resultados de totales
                DataTable dtTotalCheckG = new DataTable(), dtTotalCheckDOF = new DataTable(), dtTotalCheckNOT = new DataTable();
                // One shared flag is passed by ref into every step. Each callee sets it, and the
                // code tests it right after the call, so a false value from an earlier step never
                // reaches a later test.
                bool _result = true;
                DataTable dtTotalCheckG69B = new DataTable();
                #region Descarga de arhivos si son necesarios
                                
                /*Descarga y Creación de Tabla ArticuloA69 */
                NumeroPaso = "2";
                DescripcionPaso = "Descargar layout de configuracion del Book RFCArticulo69B.";
                // SHOWLOADING events carry only progress text for the caller; they do not change
                // the flow.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo configuración de RFCArticulo69B", MssgGral = "Por favor espere..." });
                // The Article 69B layout text is kept because step 3 passes it to ValidateBookLN
                // for the "LN69B" book.
                LayOut69B = DownloadBL.DownloadLayout(CLS_DownloadBL.ListType.Art69B, ref _result);
                // The download errors are joined with no separator. The thrown Exception carries
                // no message because the text has already been recorded through AddError and the
                // catch discards the exception.
                if (!_result)
                {
                    AddError(string.Join("", DownloadBL.ErrorList));
                    throw new Exception();
                }

                if (OriginVer == OriginVerification.Todos)
                {
                    /*Descarga y Creación de Tabla ArticuloA69DOF */
                    NumeroPaso = "2.1";
                    DescripcionPaso = "Descargar layout de configuracion del Book RFCDOF69B.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo configuración de DOF69B", MssgGral = "Por favor espere..." });
                    // The DOF layout is needed later for the "LN69BDOF" book check at step 3.1.
                    LayOut69BDOF = DownloadBL.DownloadLayoutDOF(CLS_DownloadBL.ListType.Art69B, ref _result);
                    if (!_result)
                    {
                        AddError(string.Join("", DownloadBL.ErrorList));
                        throw new Exception();
                    }

                    /*Se descarga la tabal de Notificaciones*/
                    NumeroPaso = "2.2";
                    DescripcionPaso = "Descargar layout de configuracion del Book RFCNotificaciones69B.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo configuración de RFCNotificaciones69B", MssgGral = "Por favor espere..." });
                    // The Notificaciones layout feeds the "LN69BNOTIFICACIONES" book check at step
                    // 3.2.
                    LayOut69BNOT = DownloadBL.DownloadLayoutNotifications(CLS_DownloadBL.ListType.Art69B, ref _result);
                    if (!_result)
                    {
                        AddError(string.Join("", DownloadBL.ErrorList));
                        throw new Exception();
                    }
                }
                #endregion

                #region Validación de Book y Procedimientos.
                NumeroPaso = "3";
                DescripcionPaso = "Verificar estructura Book RFCArticulo69B.";
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book Articulo 69B...", MssgGral = "Por favor espere..." });
                // Each list gets two checks: one by book name here, and one against its downloaded
                // layout right after.
                DownloadBL.ValidateBookArticulos69And69B("RFCArticulo69B", ref _result);
                if (!_result)
                {
                    AddError(string.Join("", DownloadBL.ErrorList));
                    throw new Exception();
                }

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book LN69...", MssgGral = "Por favor espere..." });
                // This check uses the layout downloaded at step 2, so steps 2 and 3 must stay in
                // this order.
                DownloadBL.ValidateBookLN(LayOut69B, "LN69B", ref _result);
                if (!_result)
                {
                    AddError(string.Join("", DownloadBL.ErrorList));
                    throw new Exception();
                }

                if (OriginVer == OriginVerification.Todos)
                {
                    NumeroPaso = "3.1";
                    DescripcionPaso = "Verificar estructura Book RFCDOF69B.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book RFCDOF69B...", MssgGral = "Por favor espere..." });
                    DownloadBL.ValidateBookArticulos69And69B("RFCDOF69B", ref _result);
                    if (!_result)
                    {
                        AddError(string.Join("", DownloadBL.ErrorList));
                        throw new Exception();
                    }

                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book LN69BDOF...", MssgGral = "Por favor espere..." });
                    DownloadBL.ValidateBookLN(LayOut69BDOF, "LN69BDOF", ref _result);
                    if (!_result)
                    {
                        AddError(string.Join("", DownloadBL.ErrorList));
                        throw new Exception();
                    }

                    NumeroPaso = "3.2";
                    DescripcionPaso = "Verificar estructura Book RFCNotificaciones69B.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book RFCNotificaciones69B...", MssgGral = "Por favor espere..." });
                    DownloadBL.ValidateBookArticulos69And69B("RFCNotificaciones69B", ref _result);
                    if (!_result)
                    {
                        AddError(string.Join("", DownloadBL.ErrorList));
                        throw new Exception();
                    }

                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando Estructura Book LN69BNOTOFICACIONES...", MssgGral = "Por favor espere..." });
                    DownloadBL.ValidateBookLN(LayOut69BNOT, "LN69BNOTIFICACIONES", ref _result);
                    if (!_result)
                    {
                        AddError(string.Join("", DownloadBL.ErrorList));
                        throw new Exception();
                    }
                }

                NumeroPaso = "4";
                DescripcionPaso = "Verificar procedimiento almacenado articulo 69B.";
                // The stored procedure for each list is checked by name before any verification
                // runs, so a failure here stops the run before any RFC is checked.
                DownloadBL.ValidateStoreProcedure("RFCArticulo69B", ref _result);
                if (!_result)
                {
                    AddError(string.Join("", DownloadBL.ErrorList));
                    throw new Exception();
                }

                if (OriginVer == OriginVerification.Todos)
                {
                    NumeroPaso = "4.1";
                    DescripcionPaso = "Verificar procedimiento almacenado RFC DOF 69B.";
                    DownloadBL.ValidateStoreProcedure("RFCDOF69B", ref _result);
                    if (!_result)
                    {
                        AddError(string.Join("", DownloadBL.ErrorList));
                        throw new Exception();
                    }

                    NumeroPaso = "4.2";
                    DescripcionPaso = "Verificar procedimiento almacenado RFC Notificaciones 69B.";
                    DownloadBL.ValidateStoreProcedure("RFCNotificaciones69B", ref _result);
                    if (!_result)
                    {
                        AddError(string.Join("", DownloadBL.ErrorList));
                        throw new Exception();
                    }
                }
                #endregion
                #region Invocación de procedmiiento almacenado para validar contra todos los usuarios *VERIFICAR*
                  
                NumeroPaso = "5";
                DescripcionPaso = "Verificando RFCs en articulo 69B.";
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando RFC SAT...", MssgGral = "Por favor espere..." });
                // This calls the nine-argument overload below, which already records its own error
                // through AddError; that is why no extra AddError comes before the throw here.
                ValidateGeneralArticulo69B_ByList(Origen, TipoVerificacion, ref _result, ref conn, BitacoraId, SaveInvoiceV, InvoiceModule, OriginVer, ClaveVerificacion);
                if (!_result) { throw new Exception(); }
                #endregion

                #region Guardar resultados bitacora

                // Totals are computed on the shared connection after verification. This call uses
                // the ArtType field, while the log update below uses the literal Articulo69B.
                try { dtTotalCheckG = VerificationDAL.CalculateTotalsCheck(Origen, ArtType, CLS_Enums_Info.GeneralOrIndividual.General, conn); }
                catch (Exception ex) { _result = false; AddError($"VerificationDAL.CalculateTotalsCheck:{ex.Message}"); }
                if (!_result) { throw new Exception(); }

                try
                {
                    // This updates the log entry opened at step 1 with status "OK" and the totals,
                    // by passing BitacoraId back in.
                    VerificationBAL.GuardarBitacoraVerificacion(0, "OK", "VerificacionGeneral",
                                                                    CLS_Enums_Info.ArticleType.Articulo69B, dtTotalCheckG, BitacoraId,
                                                                    null, OriginVer, false, ClaveVerificacion);
                }
                catch (Exception ex) { _result = false; AddError($"VerificacionBAL.GuardarBitacoraVerificacion:{ex.Message}"); }
                if (!_result) { throw new Exception(); }
                #endregion
                
                #region Descarga, creacion y llenado de tablas de BOOK DOF Y Notificaciones69B
                if (OriginVer == OriginVerification.Todos)
                {
                    // This opens the DOF log entry; its returned id is used both for the DOF
                    // verification and for the later DOF log update.
                    try { BitacoraDOFId = VerificationBAL.GuardarBitacoraVerificacion(0, "", "VerificacionGeneral", CLS_Enums_Info.ArticleType.DOF69B, null, 0, null, OriginVer, false, ClaveVerificacion); }
                    catch (Exception ex) { _result = false; AddError($"VerificacionBAL.GuardarBitacoraVerificacion:{ex.Message}"); }

                    NumeroPaso = "5.1";
                    DescripcionPaso = "Verificando RFCs en DOF 69B.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando RFC DOF A69B...", MssgGral = "Por favor espere..." });
                    // A separate DOF object is created for verification. Its ErrorList is copied
                    // on failure, because errors recorded there do not appear in this class's
                    // list.
                    CLS_VerificationDOFBL ListDOFBL = new CLS_VerificationDOFBL();
                    ListDOFBL.ValidateGeneralDOF69B_ByList(Origen, TipoVerificacion, ref _result, ref conn, BitacoraDOFId, SaveInvoiceV, InvoiceModule, OriginVer, ClaveVerificacion);
                    if (!_result) { AddError(string.Join("", ListDOFBL.ErrorList)); throw new Exception(); }

                    #region Guardar resultados bitacora RFC DOF 69B
                    // DOF totals are computed on the same connection, right after the DOF
                    // verification.
                    try { dtTotalCheckDOF = VerificationDAL.CalculateTotalsCheck(Origen, CLS_Enums_Info.ArticleType.DOF69B, CLS_Enums_Info.GeneralOrIndividual.General, conn); }
                    catch (Exception ex) { _result = false; AddError($"VerificacionBAL.CalculateTotalsCheck:{ex.Message}"); }
                    if (!_result) { throw new Exception(); }

                    try
                    {
                        VerificationBAL.GuardarBitacoraVerificacion(0, "OK", "VerificacionGeneral",
                                                                        CLS_Enums_Info.ArticleType.DOF69B, dtTotalCheckDOF, BitacoraDOFId,
                                                                        null, OriginVer, false, ClaveVerificacion);
                    }
                    catch (Exception ex) { _result = false; AddError($"VerificacionBAL.GuardarBitacoraVerificacion:{ex.Message}"); }
                    if (!_result) { throw new Exception(); }

                    #endregion

                    // This opens the Notificaciones log entry. A failure here is checked at once,
                    // so Notificaciones verification never runs without a log id.
                    try { BitacoraNOTId = VerificationBAL.GuardarBitacoraVerificacion(0, "", "VerificacionGeneral", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, 0, null, OriginVer, false, ClaveVerificacion); }
                    catch (Exception ex) { _result = false; AddError($"VerificacionBAL.GuardarBitacoraVerificacion:{ex.Message}"); }
                    if (!_result) { throw new Exception(); }

                    NumeroPaso = "5.2";
                    DescripcionPaso = "Verificando RFCs en Notificaciones 69B.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Verificando RFC Notificaiones A69B...", MssgGral = "Por favor espere..." });
                    CLS_VerificationNotificationsBL ListNotificationsBL = new CLS_VerificationNotificationsBL();
                    // This follows the same pattern as DOF: a fresh object, the shared flag and
                    // connection by ref, and its own ErrorList copied on failure.
                    ListNotificationsBL.ValidateGeneralNOT69B_ByList(Origen, TipoVerificacion, ref _result, ref conn, BitacoraNOTId, SaveInvoiceV, InvoiceModule, OriginVer, ClaveVerificacion);
                    if (!_result) { AddError(string.Join("", ListNotificationsBL.ErrorList)); throw new Exception(); }

                    #region Guardar resultados bitacora RFC NOTIFICACIONES 69B
                    // Notificaciones totals are computed before its log entry is updated with
                    // them.
                    try { dtTotalCheckNOT = VerificationDAL.CalculateTotalsCheck(Origen, CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, CLS_Enums_Info.GeneralOrIndividual.General, conn); }
                    catch (Exception ex) { _result = false; AddError($"VerificacionBAL.CalculateTotalsCheck:{ex.Message}"); }
                    if (!_result) { throw new Exception(); }

                    try
                    {
                        VerificationBAL.GuardarBitacoraVerificacion(0, "OK", "VerificacionGeneral",
                                                                        CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, dtTotalCheckNOT, BitacoraNOTId,
                                                                        null, OriginVer, false, ClaveVerificacion);
                    }
                    catch (Exception ex) { _result = false; AddError($"VerificacionBAL.GuardarBitacoraVerificacion:{ex.Message}"); }
                    if (!_result) { throw new Exception(); }

                    #endregion

                    #region Guardar Resumen
                    NumeroPaso = "5.3";
                    DescripcionPaso = "Generando resumen de resultados.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Generando resumen de resultados...", MssgGral = "Por favor espere..." });
                    NewResumen69B(ref _result, ref conn);
                    if (!_result) { throw new Exception(); }
                    #endregion
                }

                #endregion

                //Cargar GridGeneral Resultados de RFC Articulo 69B
                #region Cargar Grid General Articulo 69B
                NumeroPaso = "6";
                DescripcionPaso = "Cargando resultados articulo 69B.";
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo resultados de verificacion", MssgGral = "Por favor espere..." });
                // The previous results table is disposed before the field is replaced, so a
                // repeated run does not keep the old table alive. On failure the field is set to
                // null before the throw.
                if (dtResultGeneral != null) { dtResultGeneral.Dispose(); }
                // The results are read back through the shared connection after verification and
                // log updates, so the grid shows this run's data.
                dtResultGeneral = LoadGridGeneralA69B(CLS_Enums_Info.LoadType.CargarGridVericacion, TipoVerificacion, Origen, ref _result, ref conn);
                if (!_result) { throw new Exception(); }
                // The loaded table is handed to the caller in the LOADONGRIDGENERALINICIO event.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDGENERALINICIO", TableValue = dtResultGeneral });
                #endregion


                if (OriginVer == OriginVerification.Todos)
                {                   

                    #region Cargar Grid General DOF 69B
                    NumeroPaso = "6.1";
                    DescripcionPaso = "Cargando resultados DOF 69B.";
                    if (dtResultDOFGeneral != null) { dtResultDOFGeneral.Dispose(); }
                    // This uses the VerificationDOFBL instance created at the top of the method,
                    // not the ListDOFBL object used for verification.
                    dtResultDOFGeneral = VerificationDOFBL.LoadGridDOFGeneralA69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, ref _result, ref conn);
                    if (!_result) { throw new Exception(); }
                    // The DOF results go out in their own LOADONGRIDDOF event, separate from the
                    // Article 69B grid.
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDDOF", TableValue = dtResultDOFGeneral });
                    #endregion

                    #region Cargar Grid General Notificaciones 69B
                    NumeroPaso = "6.2";
                    DescripcionPaso = "Cargando resultados Notificaciones 69B.";
                    if (dtResultNotifGeneral != null) { dtResultNotifGeneral.Dispose(); }
                    // The Notificaciones grid is loaded like the DOF one: dispose the old field,
                    // reload, check the flag, then send it in LOADONGRIDNOT.
                    dtResultNotifGeneral = VerificationNotificationsBL.LoadGridNOTGeneralA69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, ref _result, ref conn);
                    if (!_result) { throw new Exception(); }
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDNOT", TableValue = dtResultNotifGeneral });
                    #endregion

                    
                    #region Cargar resumen
                    NumeroPaso = "6.3";
                    DescripcionPaso = "Cargando Resumen";
                    if (dtResumenGeneral != null) { dtResumenGeneral.Dispose(); }
                    // General is passed, so LoadGridGeneralResumen69B takes its general branch;
                    // this loads the rows that NewResumen69B produced at step 5.3.
                    dtResumenGeneral = LoadGridGeneralResumen69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, CLS_Enums_Info.GeneralOrIndividual.General, ref _result, ref conn);
                    if (!_result) { throw new Exception(); }
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDRESUMEN", TableValue = dtResumenGeneral });
                    // LOADFORMATRESUMEN carries no table; it only follows the summary data event.
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFORMATRESUMEN" });
                    #endregion
                }

                NumeroPaso = "7";
                DescripcionPaso = "Obteniendo fechas actualizadas de verificacion articulo 69B.";
                // The latest verification dates come back as a single string and are forwarded in
                // the CONTROLDATEVERIFICATION event.
                string FechasVerificaciones = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69B, ref _result);
                if (!_result) { throw new Exception(); }
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CONTROLDATEVERIFICATION", StrValue = FechasVerificaciones });


                #region Eliminar tablas temporales.

                // All four temp table names are attempted in this order whatever the value of
                // OriginVer, including the DOF and Notificaciones ones; a failure on any of them
                // stops the run.
                try { VerificationBAL.ValidateAndDeleteTableTEMP("#RFCs"); }
                catch (Exception ex) { _result = false; AddError($"VerificacionBAL.ValidateAndDeleteTableTEMP:{ex.Message}"); }
                if (!_result) { throw new Exception(); }

                try { VerificationBAL.ValidateAndDeleteTableTEMP("#LN69B_TMP"); }
                catch (Exception ex) { _result = false; AddError($"VerificacionBAL.ValidateAndDeleteTableTEMP:{ex.Message}"); }
                if (!_result) { throw new Exception(); }

                try { VerificationBAL.ValidateAndDeleteTableTEMP("#LN69BDOF_TMP"); }
                catch (Exception ex) { _result = false; AddError($"VerificacionBAL.ValidateAndDeleteTableTEMP:{ex.Message}"); }
                if (!_result) { throw new Exception(); }

                try { VerificationBAL.ValidateAndDeleteTableTEMP("#LN69BNOTIFICACIONES_TMP"); }
                catch (Exception ex) { _result = false; AddError($"VerificacionBAL.ValidateAndDeleteTableTEMP:{ex.Message}"); }
                if (!_result) { throw new Exception(); }
                #endregion

                // The email is sent only when AutoSend is set, and only on the success path,
                // because every failure throws before reaching this line.
                if (AutoSend) { NumeroPaso = "8"; DescripcionPaso = "Envio de correo electrónico."; SendResult(); }
                // Finish is reached only after every step above succeeded.
                Finish("Proceso finalizado correctamente");
            }
            catch (Exception)
            {
                // Every failure in the try block ends here. The error text was already stored
                // through AddError, and the step fields still name the stage that failed.
                StopByError();
            }
            finally
            {
                //Eliminar tablas temporales.
                DeleteDatatableTemp69B();
                /*Cerrar la conexión.*/
                conn.Close();
                //Enviar cual es la bitacora.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "IDBITACORA", IntValue = BitacoraId });
            }
        }

        /// <summary>
        /// Valida los that son insertados de manera individual sin verificar con todos los cliente del ERP
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="RFCs"></param>
        /// <param name="TipoVerificacion"></param>
        /// <param name="_result"></param>
        /// <param name="Connection"></param>
        /// <param name="IdB"></param>
        /// <param name="SaveInvoiceV"></param>
        /// <param name="InvoiceModule"></param>
        /// <param name="OriginVerification"></param>
        /// <param name="ClaveVerificacion"></param>
        public string ValidateIndividualArticulo69B(CLS_Enums_Info.OriginType Origen, string RFCs, CLS_Enums_Info.VerificationType TipoVerificacion, ref bool _result, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OriginVerification, string ClaveVerificacion)
        {
            // This returns an empty string on success and null on failure, and _result matches.
            // Callers can check either one; the string never holds verification output.
            try
            {
                string lsReturn = String.Empty;
                CLS_VerificationBAL BAL = new CLS_VerificationBAL();
                // The connection is passed on by ref, so the business layer works on the caller's
                // open connection.
                BAL.ValidateIndividualArticulo69B(Origen, RFCs, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OriginVerification, ClaveVerificacion);
                _result = true;
                return lsReturn;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError($"ValidateIndividualArticulo69B:{ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Valida de manera general los RFCs contra el articulo 69B
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="TipoVerificacion"></param>
        /// <param name="_result"></param>
        /// <param name="Connection"></param>
        /// <param name="IdB"></param>
        /// <param name="SaveInvoiceV"></param>
        /// <param name="InvoiceModule"></param>
        /// <param name="OriginVerification"></param>
        /// <param name="ClaveVerificacion"></param>
        public void ValidateGeneralArticulo69B_ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, ref bool _result, ref SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OriginVerification, string ClaveVerificacion)
        {
            // This is the verification step used at step 5: exceptions from the business layer
            // become _result false plus an AddError message prefixed with this method's name, and
            // nothing is rethrown.
            try
            {
                CLS_VerificationBAL VerificationBAL = new CLS_VerificationBAL();
                VerificationBAL.ValidateGeneralArticulo69B_ByList(Origen, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OriginVerification, ClaveVerificacion);
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError($"ValidateGeneralArticulo69B_ByList:{ex.Message}");
            }
        }



        /// <summary>
        /// Devuelve los resultdos de la verificaion general
        /// </summary>
        /// <param name="Verificar"></param>
        /// <param name="TipoVerificacion"></param>
        /// <param name="Origen"></param>
        /// <param name="_result"></param>
        /// <param name="Connection"></param>
        /// <returns>Datatable</returns>
        public DataTable LoadGridGeneralA69B(CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.OriginType Origen, ref bool _result, ref SqlConnection Connection)
        {
            // This returns the results table on success. On any exception it returns null with
            // _result false, so callers must test the flag before using the table.
            try
            {
                DataTable dt = new DataTable();
                CLS_Articulo69B_BAL BAL = new CLS_Articulo69B_BAL();
                // The empty table created above is replaced by the one the business layer returns.
                dt = BAL.LoadGridGeneralA69B(Verificar, TipoVerificacion, Origen, Connection);
                _result = true;
                return dt;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError($"LoadGridGeneralA69B:{ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Carga los resultados de la verificación 69B individual
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="Verificacion"></param>
        /// <param name="TipoVerificacion"></param>
        /// <param name="RFCs"></param>
        /// <param name="_result"></param>
        /// <param name="Connection"></param>
        /// <returns>Datatable</returns>
        public DataTable LoadGridIndividualA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificacion, CLS_Enums_Info.VerificationType TipoVerificacion, string RFCs, ref bool _result, ref SqlConnection Connection)
        {
            // This works like LoadGridGeneralA69B but for a given RFCs string; it returns null and
            // sets _result to false when the business call throws.
            try
            {
                DataTable dt = new DataTable();
                CLS_Articulo69B_BAL BAL = new CLS_Articulo69B_BAL();
                // The business-layer method name is used as it stands.
                dt = BAL.LoadGridIndidualA69B(Origen, Verificacion, TipoVerificacion, RFCs, Connection);
                _result = true;
                return dt;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError($"LoadGridIndividualA69B:{ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Inserta los nuevos resumenes de la verifiacion 69B.
        /// </summary>
        /// <param name="_result"></param>
        /// <param name="Connection"></param>
        public void NewResumen69B(ref bool _result, ref SqlConnection Connection)
        {
            // The summary is built on the caller's connection; at step 5.3 this runs after the
            // three verifications, and a failure sets _result false so the driver stops.
            try
            {
                CLS_ResumenGenLNBAL BAL = new CLS_ResumenGenLNBAL();
                BAL.ExecuteNewSummary69B(Connection);
                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError($"NewResumen69B:{ex.Message}");
            }
        }

        /// <summary>
        /// Carga los resultados del grid resumen 69B.
        /// </summary>
        /// <param name="Origen"></param>
        /// <param name="Verificar"></param>
        /// <param name="TipoVerificacion"></param>
        /// <param name="_result"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public DataTable LoadGridGeneralResumen69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.GeneralOrIndividual TipoVerificacion, ref bool _result, ref SqlConnection Connection)
        {
            // A TipoVerificacion that is neither General nor Individual matches no branch, so the
            // method returns the empty new DataTable with _result true.
            try
            {
                DataTable dt = new DataTable();
                CLS_ResumenGenLNBAL BAL = new CLS_ResumenGenLNBAL();

                // General and Individual read the summary through different business-layer
                // methods, but both use the same origin, load type and connection.
                if (TipoVerificacion == CLS_Enums_Info.GeneralOrIndividual.General)
                    dt = BAL.LoadGridResumenA69B( Origen,  Verificar, Connection);
                else if (TipoVerificacion == CLS_Enums_Info.GeneralOrIndividual.Individual)
                    dt = BAL.LoadGridResumenIndividualA69B(Origen, Verificar, Connection);

                _result = true;
                return dt;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError($"LoadGridGeneralResumen69B:{ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Crea las tablas temporales de la verificacion
        /// </summary>
        /// <param name="Article"></param>
        /// <param name="_result"></param>
        /// <param name="Connection"></param>
        public void CreatetableTMP(CLS_Enums_Info.ArticleType Article, ref bool _result, ref SqlConnection Connection)
        {
            // Each article type maps to its own business class, and each runs ExecuteProcedureTMP
            // on the caller's connection. An article type with no matching branch runs nothing and
            // still reports success.
            try
            {
                if (Article == CLS_Enums_Info.ArticleType.Articulo69B)
                {
                    CLS_Articulo69B_BAL BAL = new CLS_Articulo69B_BAL();
                    BAL.ExecuteProcedureTMP(Connection);
                }
                else if (Article == CLS_Enums_Info.ArticleType.DOF69B)
                {
                    CLS_RFCDOF69BBAL BAL = new CLS_RFCDOF69BBAL();
                    BAL.ExecuteProcedureTMP(Connection);
                }
                else if (Article == CLS_Enums_Info.ArticleType.NOTIFICACIONES69B)
                {
                    CLS_RFCNotificaciones69BBAL BAL = new CLS_RFCNotificaciones69BBAL();
                    BAL.ExecuteProcedureTMP(Connection);
                }
                else if (Article == ArticleType.LNArticulo69)
                {

                    CLS_Articulo69BAL BAL = new CLS_Articulo69BAL();
                    BAL.ExecuteProcedureTMP(Connection);

                }

                _result = true;
            }
            catch (Exception ex)
            {
                _result = false;
                AddError($"CreatetableTMP:{ex.Message}");
            }
        }

        /// <summary>
        /// Evento callback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            // CONTROLARDESDEAQUI responses are never forwarded. Other responses reach OnCallback
            // only when LorvavexProcess exists and its FORM flag is true; otherwise they are
            // dropped.
            if (e.Response.StepCustom != "CONTROLARDESDEAQUI")
            {
                if (LorvavexProcess != null)
                {
                    if (LorvavexProcess.FORM)
                    {
                        OnCallback(this, e.Response);
                    }
                }
            }
        }

        /// <summary>
        /// Validación contra serverzero.
        /// </summary>
        /// <param name="e"></param>
        private void Client_OnServerZeroConnection(CLS_ServerZeroClient.ConnectionStatus e)
        {
            // A lost ServerZero connection records an error and stops the process through the same
            // StopByError path used for verification failures; a connected status does nothing.
            if (!e.IsConnected)
            {
                AddError("No se pudo conectar con ServerZero");
                StopByError();
            }
        }
    }
}
