using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.BackgroundTask;
using System;
using System.Data;
using static LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.CLS_Enums_Info;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        #region [METODOS]
        #region Int
        // Verificar individual articulo 69 y 69 b
        public virtual void ValidateIndividualArticulo69B(OriginType Origen, string RFCs, VerificationType TipoVerificacion,  SaveInvoiceTotals SaveInvoiceV, InvoicesModule InvoiceModule)
        {
            #region Variables

            // VerificationDOFBL and VerificationNotificationsBL are used only for the grid loads
            // in step 6; the DOF and notification verification calls in step 5 create their own
            // separate instances.
            CLS_VerificationDOFBL VerificationDOFBL = new CLS_VerificationDOFBL();
            // DownloadBL is built with IDProcess_SZ and is reused by steps 2 to 4, and its
            // ErrorList is what gets copied into this class's errors whenever one of those steps
            // reports a failure.
            CLS_DownloadBL DownloadBL = new CLS_DownloadBL(IDProcess_SZ);
            // VerificationBAL handles the log entries (GuardarBitacoraVerificacion) and the
            // removal of temporary tables at the end of the run.
            CLS_VerificationBAL VerificationBAL = new CLS_VerificationBAL();
            CLS_VerificationNotificationsBL VerificationNotificationsBL = new CLS_VerificationNotificationsBL();

            // Variables para tabla bitacora
            int BitacoraIdDOF = 0;
            int BitacoraIdNOT = 0;
            // UUIDPro is handed to every log write and to every verifier below, so all entries and
            // results from this one run carry the same run identifier.
            string UUIDPro = string.Empty;
            // The date and time parts are joined with no zero-padding, so the string length
            // varies. For example, month 3 contributes "3" while month 11 contributes "11".
            // DateTime.Now is read separately for each part, not once for the whole string.
            UUIDPro = $"{DateTime.Now.Year}{DateTime.Now.Month}{DateTime.Now.Day}{DateTime.Now.Hour}{DateTime.Now.Minute}{DateTime.Now.Second}{DateTime.Now.Millisecond}";

            // Data
            System.Data.SqlClient.SqlConnection ConnectionMinetra = new System.Data.SqlClient.SqlConnection(ConnectionString);

            // Numero paso y descripcion actual
            NumeroPaso = "1";
            // NumeroPaso and DescripcionPaso are members that are updated before each stage, so
            // they always describe the stage in progress at the moment a failure happens.
            DescripcionPaso = "Inciando bitacora.";
            // Guardar bitacora verificacion
            BitacoraId = VerificationBAL.GuardarBitacoraVerificacion(0, "", "VerificacionIndividual", ArticleType.Articulo69B, null, 0, null, OriginVer, false, UUIDPro);

            #endregion

            // Every failure inside this block follows one pattern: Iscorresct becomes false
            // (either through a ref argument or in a local catch), a message goes to AddError, and
            // then an empty Exception is thrown. That exception only carries control to the outer
            // catch; the real error text lives in the error list.
            try
            {
                #region Variables local
                // dtResult holds the DOF 69B totals. dtResumen is reused, first for the Article
                // 69B totals and then for the Notifications 69B totals, and each is saved into its
                // log entry before it is overwritten.
                DataTable dtResult = new DataTable();
                DataTable dtResumen = new DataTable();
                // Iscorresct is shared by reference with every called step; each step sets it to
                // false to report failure instead of throwing.
                bool Iscorresct = true;
                string UrlLayoutLN = string.Empty;
                string UrlLayoutDOF = string.Empty;
                string UrlLayoutNOT = string.Empty;
                #endregion

                #region Descarga libro LN69
                #region Abrir conexión
                // Abrir conexión
                try
                {
                    // The connection is opened once here and stays open until the finally block.
                    // Names starting with "#" used later are SQL Server local temporary tables,
                    // which exist only for the session that created them, so the same open
                    // connection is passed by ref to every step that touches them.
                    ConnectionMinetra.Open();
                }
                catch (Exception e)
                {
                    // An open failure is turned into the flag plus a message, so it goes through
                    // the same stop path as every other stage.
                    Iscorresct = false;
                    AddError("Error al abrir la conexion: " + e.Message);
                }

                if (!Iscorresct)
                {
                    // This throw skips every download and verification stage and jumps straight to
                    // StopByError and then the finally block.
                    throw new Exception();
                }
                #endregion 

                #region Descargar layout LN
                NumeroPaso = "2";
                DescripcionPaso = "Descargar layout de configuracion del Book RFCArticulo69B.";

                // Inicando
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Obteniendo configuración de Art69B",
                    MssgGral = "Por favor espere...",
                });

                // Descargar layout y el resultado
                UrlLayoutLN = DownloadBL.DownloadLayout(CLS_DownloadBL.ListType.Art69B, ref Iscorresct);

                // Validar si hubo errores
                if (!Iscorresct)
                {
                    // DownloadBL keeps its own error list, so its messages are copied into this
                    // class's errors before stopping.
                    AddError(string.Concat(DownloadBL.ErrorList));
                    throw new Exception();
                }

                // The branching uses the member OriginVer, not the Origen parameter; Origen is
                // only passed through to the verifiers and loaders.
                if (OriginVer == OriginVerification.Todos)
                {
                    // Descargar layout DOF
                    NumeroPaso = "2.1";
                    // DownloadLayoutDOF is called with ListType.Art69B as well, and its returned
                    // URL feeds the LN69BDOF book check in step 3.1.
                    DescripcionPaso = "Descargar layout de configuracion del Book RFCDOF69B.";

                    // Mensaje
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = "Obteniendo configuración de DOF69B",
                        MssgGral = "Por favor espere...",
                    });

                    // Descargar layout y el resultado
                    UrlLayoutDOF = DownloadBL.DownloadLayoutDOF(CLS_DownloadBL.ListType.Art69B, ref Iscorresct);

                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        // A failed DOF layout download stops the run before the notifications
                        // layout is requested.
                        AddError(string.Concat(DownloadBL.ErrorList));
                        throw new Exception();
                    }

                    // Descargar layout Notificaciones
                    NumeroPaso = "2.2";
                    // The notifications layout URL returned here is used by the
                    // LN69BNOTIFICACIONES book check in step 3.2.
                    DescripcionPaso = "Descargar layout de configuracion del Book RFCNotificaciones69B.";

                    // Mensaje
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = "Obteniendo configuración de RFCNotificaciones69B",
                        MssgGral = "Por favor espere...",
                    });

                    // Descargar layout y el resultado
                    UrlLayoutNOT = DownloadBL.DownloadLayoutNotifications(CLS_DownloadBL.ListType.Art69B, ref Iscorresct);

                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        AddError(string.Concat(DownloadBL.ErrorList));
                        // A failure in the optional lists also stops the whole run, including the
                        // Article 69B part that already succeeded.
                        throw new Exception();
                    }
                }
                #endregion

                #region Verificar estructura Book RFCArticulo69B

                #region Estructura RFCArticulo69B
                // Step 3 checks the RFC book named "RFCArticulo69B" through
                // ValidateBookArticulos69And69B, and then checks the LN book against the layout
                // downloaded in step 2.
                NumeroPaso = "3";
                DescripcionPaso = "Verificar estructura Book RFCArticulo69B.";
                // Verificando
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Verificando Estructura Book Articulo 69B...",
                    MssgGral = "Por favor espere...",
                });

                // Estructura RFC
                DownloadBL.ValidateBookArticulos69And69B("RFCArticulo69B", ref Iscorresct);

                // Validar si hubo errores
                if (!Iscorresct)
                {
                    AddError(string.Concat(DownloadBL.ErrorList));
                    // If the RFC book structure check fails, the LN69B book is never checked.
                    throw new Exception();
                }
                #endregion

                #region Estructura LN69
                // Verificando
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Verificando Estructura Book LN69...",
                    MssgGral = "Por favor espere...",
                });

                // This check uses the layout URL from step 2 with the book name "LN69B".
                DownloadBL.ValidateBookLN(UrlLayoutLN, "LN69B", ref Iscorresct);

                // Validar si hubo errores
                if (!Iscorresct)
                {
                    AddError(string.Concat(DownloadBL.ErrorList));
                    // Stopping here keeps the run from reaching the stored-procedure checks with a
                    // book that failed its structure check.
                    throw new Exception();
                }
                #endregion

                #region Estructura RFCDOF69B y RFCNotificaciones69B
                if (OriginVer == OriginVerification.Todos)
                {
                    // Estructura RFC
                    NumeroPaso = "3.1";
                    // Step 3.1 covers the DOF list.
                    DescripcionPaso = "Verificar estructura Book RFCDOF69B.";
                    // Verificando
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = "Verificando Estructura Book RFCDOF69B...",
                        MssgGral = "Por favor espere...",
                    });

                    // Estructura RFC
                    DownloadBL.ValidateBookArticulos69And69B("RFCDOF69B", ref Iscorresct);

                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        AddError(string.Concat(DownloadBL.ErrorList));
                        // If the RFCDOF69B book check fails, the LN69BDOF check below is skipped.
                        throw new Exception();
                    }

                    // Verificando
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = "Verificando Estructura Book LN69BDOF...",
                        MssgGral = "Por favor espere...",
                    });

                    // UrlLayoutDOF was set in step 2.1, and that step always runs whenever this
                    // branch is reached.
                    DownloadBL.ValidateBookLN(UrlLayoutDOF, "LN69BDOF", ref Iscorresct);

                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        AddError(string.Concat(DownloadBL.ErrorList));
                        // A DOF book failure stops the run before any notifications book is
                        // checked.
                        throw new Exception();
                    }

                    // Estructura RFC
                    NumeroPaso = "3.2";
                    // Step 3.2 covers the notifications list.
                    DescripcionPaso = "Verificar estructura Book RFCNotificaciones69B.";
                    // Verificando
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = "Verificando Estructura Book RFCNotificaciones69B...",
                        MssgGral = "Por favor espere...",
                    });

                    // Estructura RFC
                    DownloadBL.ValidateBookArticulos69And69B("RFCNotificaciones69B", ref Iscorresct);

                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        AddError(string.Concat(DownloadBL.ErrorList));
                        // If the RFCNotificaciones69B book check fails, the LN69BNOTIFICACIONES
                        // check below is skipped.
                        throw new Exception();
                    }

                    // Verificando
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = "Verificando Estructura Book LN69BNOTOFICACIONES...",
                        MssgGral = "Por favor espere...",
                    });

                    // The progress message above spells the book name differently; the name
                    // actually passed here is "LN69BNOTIFICACIONES".
                    DownloadBL.ValidateBookLN(UrlLayoutNOT, "LN69BNOTIFICACIONES", ref Iscorresct);

                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        AddError(string.Concat(DownloadBL.ErrorList));
                        // This is the last structure check, and the stored-procedure checks in
                        // step 4 only run once it passes.
                        throw new Exception();
                    }
                }
                #endregion

                #endregion

                #region Verificar SP RFCArticulo69B

                // Step 4 checks the Article 69B stored procedure through ValidateStoreProcedure;
                // it sends no progress event of its own.
                NumeroPaso = "4";
                DescripcionPaso = "Verificar procedimiento almacenado articulo 69B.";
                // Validar SP RFCArticulo69B
                DownloadBL.ValidateStoreProcedure("RFCArticulo69B", ref Iscorresct);

                // Validar si hubo errores
                if (!Iscorresct)
                {
                    AddError(string.Concat(DownloadBL.ErrorList));
                    // A failure here stops the run before any RFC is verified or any log entry is
                    // updated.
                    throw new Exception();
                }

                if (OriginVer == OriginVerification.Todos)
                {
                    // Validar SP RFCDOFArticulo69B
                    NumeroPaso = "4.1";
                    DescripcionPaso = "Verificar procedimiento almacenado RFC DOF 69B.";
                    // The name passed is "RFCDOF69B", while the comment above it reads
                    // RFCDOFArticulo69B.
                    DownloadBL.ValidateStoreProcedure("RFCDOF69B", ref Iscorresct);

                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        AddError(string.Concat(DownloadBL.ErrorList));
                        // If the DOF procedure check fails, the notifications procedure is not
                        // checked.
                        throw new Exception();
                    }

                    // Validar SP RFCNotificaciones69B
                    NumeroPaso = "4.2";
                    DescripcionPaso = "Verificar procedimiento almacenado RFC Notificaciones 69B.";
                    // Step 4.2 checks the notifications procedure.
                    DownloadBL.ValidateStoreProcedure("RFCNotificaciones69B", ref Iscorresct);

                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        AddError(string.Concat(DownloadBL.ErrorList));
                        // Reaching the end of step 4 means every book and procedure that the
                        // verification stages depend on has passed its check.
                        throw new Exception();
                    }
                }
                #endregion

                #endregion

                #region Proceso de verificacion

                #region Verificar RFCs

                NumeroPaso = "5";
                // The actual RFC check is delegated to the overload that takes ref Iscorresct and
                // the shared connection. It receives BitacoraId and UUIDPro so its results are
                // tied to the log entry created at step 1.
                DescripcionPaso = "Verificando RFCs en articulo 69B.";
                // Verificando
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Verificando RFC SAT...",
                    MssgGral = "Por favor espere...",
                });

                // RFC
                ValidateIndividualArticulo69B(Origen, RFCs, TipoVerificacion, ref Iscorresct, ref ConnectionMinetra, BitacoraId, SaveInvoiceV, InvoiceModule, OriginVer, UUIDPro);
                // Validar si hubo errores
                if (!Iscorresct)
                {
                    // No AddError call is made here, so whatever message explains this failure has
                    // to come from the overload itself.
                    throw new Exception();
                }

                // Consultar totales
                try
                {
                    // The totals use the member ArtType rather than ArticleType.Articulo69B. They
                    // are computed on the shared connection after the verification has run.
                    dtResumen = VerificationDAL.CalculateTotalsCheck(Origen, ArtType, GeneralOrIndividual.Individual, ConnectionMinetra);
                }
                catch (Exception e)
                {
                    Iscorresct = false;
                    // Exceptions from the totals query are turned into the shared flag and a
                    // message prefixed with the method name.
                    AddError(string.Format("VerificationDAL.CalculateTotalsCheck:{0}", e.Message));
                }

                // Validar si hubo errores
                if (!Iscorresct)
                {
                    throw new Exception();
                }

                // Guardar bitacora verificacion Articulo 69B
                try
                {
                    // This call updates the entry created at step 1: it passes BitacoraId instead
                    // of 0, the status "OK" and the totals table. Its return value is ignored.
                    VerificationBAL.GuardarBitacoraVerificacion(0, "OK", "VerificacionIndividual", ArticleType.Articulo69B, dtResumen, BitacoraId, null, OriginVer, false, UUIDPro);
                }
                catch (Exception e)
                {
                    Iscorresct = false;
                    AddError(string.Format("VerificacionBAL.GuardarBitacoraVerificacion:{0}", e.Message));
                }

                // Validar si hubo errores
                if (!Iscorresct)
                {
                    // If the update fails, the DOF and notification lists are never started.
                    throw new Exception();
                }

                // For each extra list the order is the same: create an empty log entry, verify
                // against it, compute totals, then update the entry with "OK" and the totals.
                if (OriginVer == OriginVerification.Todos)
                {
                    // Guardar bitacora verificacion DOF 69B
                    try
                    {
                        // Passing id 0 with an empty status creates a new entry, and the id it
                        // returns is what the DOF verifier and the later update both use.
                        BitacoraIdDOF = VerificationBAL.GuardarBitacoraVerificacion(0, "", "VerificacionIndividual", ArticleType.DOF69B, null, 0, null, OriginVer, false, UUIDPro);
                    }
                    catch (Exception e)
                    {
                        Iscorresct = false;
                        AddError(string.Format("VerificacionBAL.GuardarBitacoraVerificacion:{0}", e.Message));
                    }

                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        // If the DOF entry cannot be created, no DOF verification runs.
                        throw new Exception();
                    }

                    NumeroPaso = "5.1";
                    // Step 5.1 runs the DOF verification on the same connection, so it can use the
                    // temporary data left there by the earlier steps.
                    DescripcionPaso = "Verificando RFCs en DOF 69B.";
                    // Verificando
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = "Verificando RFC DOF A69B...",
                        MssgGral = "Por favor espere...",
                    });
                    // RFC DOF
                    CLS_VerificationDOFBL OVerificationDOF = new CLS_VerificationDOFBL();
                    // This call uses a fresh CLS_VerificationDOFBL instead of the one created at
                    // the top, and it links its output to BitacoraIdDOF.
                    OVerificationDOF.ValidateIndividualDOF69B(Origen, RFCs, TipoVerificacion, ref Iscorresct, ref ConnectionMinetra, BitacoraIdDOF, SaveInvoiceV, InvoiceModule, OriginVer, UUIDPro);
                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        // As with the 69B overload, no message is added here when the flag comes
                        // back false.
                        throw new Exception();
                    }

                    // Consultar totales
                    try
                    {
                        // The DOF totals go into dtResult, so dtResumen still holds the Article
                        // 69B totals at this point.
                        dtResult = VerificationDAL.CalculateTotalsCheck(Origen, ArticleType.DOF69B, GeneralOrIndividual.Individual, ConnectionMinetra);
                    }
                    catch (Exception e)
                    {
                        Iscorresct = false;
                        AddError(string.Format("VerificationDAL.CalculateTotalsCheck:{0}", e.Message));
                    }

                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        throw new Exception();
                    }

                    // Guardar bitacora verificacion DOF 69B
                    try
                    {
                        // This update closes the DOF entry with "OK" and the DOF totals.
                        VerificationBAL.GuardarBitacoraVerificacion(0, "OK", "VerificacionIndividual", ArticleType.DOF69B, dtResult, BitacoraIdDOF, null, OriginVer, false, UUIDPro);
                    }
                    catch (Exception e)
                    {
                        Iscorresct = false;
                        AddError(string.Format("VerificacionBAL.GuardarBitacoraVerificacion:{0}", e.Message));
                    }


                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        // Only after the DOF entry is saved does the notifications list start.
                        throw new Exception();
                    }

                    // Notificaciones
                    try
                    {
                        // The notifications log entry is created the same way as the DOF one, with
                        // id 0 and an empty status.
                        BitacoraIdNOT = VerificationBAL.GuardarBitacoraVerificacion(0, "", "VerificacionIndividual", ArticleType.NOTIFICACIONES69B, null, 0, null, OriginVer, false, UUIDPro);
                    }
                    catch (Exception e)
                    {
                        Iscorresct = false;
                        AddError(string.Format("VerificacionBAL.GuardarBitacoraVerificacion:{0}", e.Message));
                    }


                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        // If the notifications entry cannot be created, no notifications
                        // verification runs.
                        throw new Exception();
                    }

                    #region RFCs en Notificaciones 69B
                    NumeroPaso = "5.2";
                    // Step 5.2 verifies the RFCs against the notifications list.
                    DescripcionPaso = "Verificando RFCs en Notificaciones 69B.";
                    // Verificando
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = "Verificando RFC Notificaiones A69B...",
                        MssgGral = "Por favor espere...",
                    });
                    // RFC Notificaciones
                    CLS_VerificationNotificationsBL OVerificationNot = new CLS_VerificationNotificationsBL();
                    // A fresh CLS_VerificationNotificationsBL is used here too, linked to
                    // BitacoraIdNOT.
                    OVerificationNot.ValidateIndividualNOT69B(Origen, RFCs, TipoVerificacion, ref Iscorresct, ref ConnectionMinetra, BitacoraIdNOT, SaveInvoiceV, InvoiceModule, OriginVer, UUIDPro);

                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        // As in the other verifiers, any error message must already have been
                        // added by the called method.
                        throw new Exception();
                    }

                    // Consultar totales
                    try
                    {
                        dtResumen = VerificationDAL.CalculateTotalsCheck(Origen, ArticleType.NOTIFICACIONES69B, GeneralOrIndividual.Individual, ConnectionMinetra);
                    }
                    catch (Exception e)
                    {
                        Iscorresct = false;
                        AddError(string.Format("VerificationDAL.CalculateTotalsCheck:{0}", e.Message));
                    }

                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        // A failure here leaves the notifications log entry in its empty state.
                        throw new Exception();
                    }

                    // Guardar bitacora verificacion NOT 69B
                    try
                    {
                        // This update closes the notifications entry with "OK" and its totals.
                        VerificationBAL.GuardarBitacoraVerificacion(0, "OK", "VerificacionIndividual", ArticleType.NOTIFICACIONES69B, dtResumen, BitacoraIdNOT, null, OriginVer, false, UUIDPro);
                    }
                    catch (Exception e)
                    {
                        Iscorresct = false;
                        AddError(string.Format("VerificacionBAL.GuardarBitacoraVerificacion:{0}", e.Message));
                    }

                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        // This is the last check in the verification phase; everything after it
                        // only loads and publishes results.
                        throw new Exception();
                    }
                    #endregion
                }

                #endregion

                #region Cargar Grids

                // Articulo 69B
                NumeroPaso = "6";
                // Step 6 rebuilds the temporary result table for each list and then loads it into
                // a member DataTable that is sent to the caller.
                DescripcionPaso = "Cargando resultados articulo 69B.";
                // Obteniendo resultados
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWLOADING",
                    MssgDet = "Obteniendo resultados de verificacion",
                    MssgGral = "Por favor espere...",
                });

                // CreatetableTMP must run before the grid load, because the load reads the table
                // it prepares on the same connection.
                CreatetableTMP(ArticleType.Articulo69B, ref Iscorresct, ref ConnectionMinetra);
                // Validar si hubo errores
                if (!Iscorresct)
                {
                    throw new Exception();
                }

                // The previous result table is disposed before the member is reassigned, so
                // repeated runs do not keep old tables alive.
                if (dtResultIndividual != null) dtResultIndividual.Dispose();
                // The empty string and TipoVerificacion are passed through to the 69B grid loader;
                // the DOF and notifications loaders below take neither.
                dtResultIndividual = LoadGridIndividualA69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, TipoVerificacion, "", ref Iscorresct, ref ConnectionMinetra);
                // Validar si hubo errores
                if (!Iscorresct)
                {
                    throw new Exception();
                }

                // The Article 69B grid is sent to the caller right away, before the DOF and
                // notification grids are loaded.
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADONGRIDINDIVIDUALINICIO",
                    TableValue = dtResultIndividual,
                });

                if (OriginVer == OriginVerification.Todos)
                {
                    // Step 6.1 loads the DOF results: the old table is disposed, the DOF temporary
                    // table is created, and the grid is loaded through VerificationDOFBL.
                    NumeroPaso = "6.1";
                    DescripcionPaso = "Cargando resultados DOF 69B.";
                    // DOF
                    if (dtResultDOFIndividual != null) dtResultDOFIndividual.Dispose();
                    // In this step the old DOF table is disposed before CreatetableTMP runs, while
                    // for Article 69B the order is the other way round.
                    CreatetableTMP(ArticleType.DOF69B, ref Iscorresct, ref ConnectionMinetra);
                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        throw new Exception();
                    }
                    // VerificationDOFBL is the instance created at the top of the method, and it
                    // only reads through the shared connection.
                    dtResultDOFIndividual = VerificationDOFBL.LoadGridDOFIndividualA69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, ref Iscorresct, ref ConnectionMinetra);
                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        throw new Exception();
                    }

                    // The DOF grid goes out under its own StepCustom key, so the caller can tell
                    // it apart from the Article 69B grid.
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "LOADONGRIDINDIVIDUALDOF",
                        TableValue = dtResultDOFIndividual,
                    });

                    // Step 6.2 repeats the same pattern for the notifications list.
                    NumeroPaso = "6.2";
                    DescripcionPaso = "Cargando resultados Notificaciones 69B.";
                    // Notificaciones
                    if (dtResultNotifIndividual != null) dtResultNotifIndividual.Dispose();
                    // CreatetableTMP prepares the notifications temporary table on the shared
                    // connection before the grid is loaded.
                    CreatetableTMP(ArticleType.NOTIFICACIONES69B, ref Iscorresct, ref ConnectionMinetra);
                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        throw new Exception();
                    }
                    // The notifications grid is loaded through the VerificationNotificationsBL
                    // instance created at the top of the method.
                    dtResultNotifIndividual = VerificationNotificationsBL.LoadGridNOTIndividualA69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, ref Iscorresct, ref ConnectionMinetra);
                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        throw new Exception();
                    }

                    // The notifications grid is sent under the "LOADONGRIDINDIVIDUALNOT" key.
                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "LOADONGRIDINDIVIDUALNOT",
                        TableValue = dtResultNotifIndividual,
                    });

                    // Step 6.3 loads the summary last, after all three lists have been verified
                    // and logged.
                    NumeroPaso = "6.3";
                    DescripcionPaso = "Cargando Resumen";
                    // Resumen
                    if (dtResumenGeneral != null) dtResumenGeneral.Dispose();
                    // The summary is loaded with GeneralOrIndividual.Individual, matching the mode
                    // used for the totals queries in step 5.
                    dtResumenGeneral = LoadGridGeneralResumen69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, CLS_Enums_Info.GeneralOrIndividual.Individual, ref Iscorresct, ref ConnectionMinetra);
                    // Validar si hubo errores
                    if (!Iscorresct)
                    {
                        throw new Exception();
                    }

                    callback.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "LOADONGRIDRESUMEN",
                        TableValue = dtResumenGeneral,
                    });
                }
                #endregion

                #region Fecha actualizacion
                // Step 7 reads the last Article 69B verification date through UltimaVerificacion;
                // it does not use the shared connection.
                NumeroPaso = "7";
                DescripcionPaso = "Obteniendo fechas actualizadas de verificacion articulo 69B.";
                var Fecha69 = UltimaVerificacion(ArticleType.Articulo69B, ref Iscorresct);
                // If the date cannot be read, the run stops before the date control and summary
                // format events are sent.
                if (!Iscorresct)
                {
                    throw new Exception();
                }
                #endregion

                #region Actualizar control

                // The date goes to the caller as StrValue under "CONTROLDATEVERIFICATION".
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "CONTROLDATEVERIFICATION",
                    StrValue = Fecha69,
                });
                #endregion

                #region Cargar formato resumen
                // Cargando formato 
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "LOADFORMATRESUMEN",
                });
                #endregion

                #region Eliminar Datatable TMP

                // Eliminar tabla #RFCs.
                try
                {
                    // The temporary tables are removed one by one, and a failure on any of them
                    // stops the run, so the later tables in the list are not removed here.
                    VerificationBAL.ValidateAndDeleteTableTEMP("#RFCs");
                }
                catch (Exception e)
                {
                    Iscorresct = false;
                    AddError(string.Format("VerificacionBAL.ValidateAndDeleteTableTEMP:{0}", e.Message));
                }

                // Validar si hubo errores
                if (!Iscorresct)
                {
                    throw new Exception();
                }

                // Eliminar tabla #LN69B_TMP y validar que no existe
                try
                {
                    // "#LN69B_TMP" is removed next.
                    VerificationBAL.ValidateAndDeleteTableTEMP("#LN69B_TMP");
                }
                catch (Exception e)
                {
                    Iscorresct = false;
                    AddError(string.Format("VerificacionBAL.ValidateAndDeleteTableTEMP:{0}", e.Message));
                }

                // Validar si hubo errores
                if (!Iscorresct)
                {
                    throw new Exception();
                }

                // Eliminar tabla #LN69BDOF_TMP.
                try
                {
                    // The DOF and notifications temporary tables are removed whatever the value of
                    // OriginVer.
                    VerificationBAL.ValidateAndDeleteTableTEMP("#LN69BDOF_TMP");
                }
                catch (Exception e)
                {
                    Iscorresct = false;
                    AddError(string.Format("VerificacionBAL.ValidateAndDeleteTableTEMP:{0}", e.Message));
                }

                // Validar si hubo errores
                if (!Iscorresct)
                {
                    throw new Exception();
                }

                // Eliminar tabla #LN69BNOTIFICACIONES_TMP.
                try
                {
                    // This is the last temporary table to be removed.
                    VerificationBAL.ValidateAndDeleteTableTEMP("#LN69BNOTIFICACIONES_TMP");
                }
                catch (Exception e)
                {
                    Iscorresct = false;
                    AddError(string.Format("VerificacionBAL.ValidateAndDeleteTableTEMP:{0}", e.Message));
                }

                // Validar si hubo errores
                if (!Iscorresct)
                {
                    // A failure while removing the temporary tables still ends in StopByError,
                    // even though the verification and grid loading have already finished.
                    throw new Exception();
                }

             
                #endregion

                #region Envio de correo automatico
                // AutoSend is a member flag. The result mail is sent only after every earlier step
                // has passed, and before Finish.
                if (AutoSend)
                {
                    NumeroPaso = "8";
                    DescripcionPaso = "Envio de correo electrónico.";
                    // SendResult does not report through Iscorresct, so nothing here stops the run
                    // on a mail failure.
                    SendResult();
                }
                #endregion

                #endregion

                // Finish is reached only if no stage threw; otherwise StopByError runs instead.
                Finish("Proceso finalizado correctamente");

                #region TRY, CATCH, FINALLY
            }
            catch (Exception)
            {
                // The caught exception is discarded; the details are whatever was collected
                // through AddError before the throw.
                StopByError();
            }
            finally
            {
                // This cleanup runs on both success and failure, then the connection is closed and
                // the caller always receives BitacoraId, which is the Article 69B log id (0 only
                // if it was never assigned).
                DeleteDatatableTemp69B();

                // Cerrar conexión
                ConnectionMinetra.Close();
                // Manda el ID Bitacora
                callback.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "IDBITACORA",
                    IntValue = BitacoraId,
                });
            }
            #endregion
        }

        #endregion

        #endregion

    }
}
