using Ionic.Zip;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.DOF;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Properties;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using System;
using System.Data;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        /// <summary>
        /// Valida de forma General verificando la BD contra las listas de articulo 69B 
        /// </summary>
        public virtual void ValidateGeneralArticulo69B_ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
        {
            // XmlDescarga handles layout downloads, structure checks and stored-procedure checks,
            // and collects their errors in ErrorList. DOF and Notificacion are used only later, to
            // load their result grids.
            CLS_DownloadBL XmlDescarga = new CLS_DownloadBL(this.IDProcess_SZ);
            CLS_VerificationBAL lista = new CLS_VerificationBAL();
            CLS_VerificationDOFBL DOF = new CLS_VerificationDOFBL();
            CLS_VerificationNotificationsBL Notificacion = new CLS_VerificationNotificationsBL();
            string Clave_verificacion = string.Empty; Int32 IDBitacoraLN = 0; Int32 IDBitacoraNet = 0;
            string str69B = string.Empty;
            string strDOF = string.Empty;
            string strNOT = string.Empty;
            // This one connection is opened before the try and passed by ref to every
            // verification, totals and grid call. The finally block closes it, so all stages share
            // one session.
            System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(this.ConnectionString);
            connection.Open();

            // Year, month, day, hour, minute, second and millisecond are joined with no padding or
            // separators, so the key's length changes with the time. For example, minute 7 adds
            // "7" rather than "07". The same key is passed to every log entry and verification in
            // this run, which ties them together.
            Clave_verificacion = string.Format("{0}{1}{2}{3}{4}{5}{6}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond);

            // NumeroPaso and DescripcionPaso are overwritten at the start of each stage. When the
            // catch runs, they still describe the last stage that was entered.
            this.NumeroPaso = "1"; this.DescripcionPaso = "Inciando bitacora.";
            // Opens the Article 69B log entry with an empty status, no totals and id 0 before the
            // try. The returned id is kept in BitacoraId, reused to close the entry as "OK" after
            // the totals, and reported to the caller in the finally block.
            BitacoraId = lista.GuardarBitacoraVerificacion(0, "", "VerificacionGeneral", CLS_Enums_Info.ArticleType.Articulo69B, null, 0, null, OriginVer, false, Clave_verificacion);

            try
            {
                DataTable dtRegistrosEncontradoListaLN = new DataTable();
                DataTable dtRegistrosEncontradoListaNet = new DataTable();
                DataTable dtRegistrosEncontradoOrigen = new DataTable();

                // Every step reports success through this flag by ref. Each false result is
                // followed at once by an exception with no message, which jumps to the catch and
                // StopByError. The real error text has already been stored with AddError.
                Boolean valid = true;
                DataTable dtConfiguracionLayout = new DataTable();

                //descarga de Layuts
                this.NumeroPaso = "2";this.DescripcionPaso = "Descargar layout de configuracion del Book RFCArticulo69B.";
                // "SHOWLOADING" events show a waiting message in the UI. MssgDet names the current
                // stage.
                callback.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "SHOWLOADING", MssgDet = "Obteniendo configuración de RFCArticulo69B", MssgGral = "Por favor espere..."
                });
                // The returned layout string is kept in str69B because ValidateBookLN needs it
                // later to check the LN69B book.
                str69B = XmlDescarga.DownloadLayout(CLS_DownloadBL.ListType.Art69B, ref valid);
                if (!valid)
                {
                    // Copies the downloader's collected errors into this object's error list
                    // before aborting, because the thrown exception carries no message.
                    this.AddError(string.Concat(XmlDescarga.ErrorList));
                    throw new System.Exception();
                }

                //Descarga primero DOF
                if (OriginVer == CLS_Enums_Info.OriginVerification.Todos)
                {
                    this.NumeroPaso = "2.1"; this.DescripcionPaso = "Descargar layout de configuracion del Book RFCDOF69B.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                         StepCustom = "SHOWLOADING",MssgDet = "Obteniendo configuración de DOF69B",MssgGral = "Por favor espere..."
                    });
                  
                    // The DOF layout is needed later by the LN69BDOF structure check.
                    strDOF = XmlDescarga.DownloadLayoutDOF(CLS_DownloadBL.ListType.Art69B, ref valid);
                    if (!valid)
                    {
                        this.AddError(string.Concat(XmlDescarga.ErrorList));
                        throw new System.Exception();
                    }
                    //Descarga notificaciones
                    this.NumeroPaso = "2.2"; this.DescripcionPaso = "Descargar layout de configuracion del Book RFCNotificaciones69B.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                         StepCustom = "SHOWLOADING",MssgDet = "Obteniendo configuración de RFCNotificaciones69B",MssgGral = "Por favor espere..."
                    });
                   
                    // The Notifications layout is needed later by the LN69BNOTIFICACIONES
                    // structure check.
                    strNOT = XmlDescarga.DownloadLayoutNotifications(CLS_DownloadBL.ListType.Art69B, ref valid);
                    if (!valid)
                    {
                        this.AddError(string.Concat(XmlDescarga.ErrorList));
                        throw new System.Exception();
                    }
                    
                }

                //Estructura del book excel 69 y 69b
                this.NumeroPaso = "3"; this.DescripcionPaso = "Verificar estructura Book RFCArticulo69B.";
                callback.FireEvent(new CLS_BackgroundResponseInfo
                {
                     StepCustom = "SHOWLOADING",MssgDet = "Verificando Estructura Book Articulo 69B...",MssgGral = "Por favor espere..."
                });
                // Checks the RFCArticulo69B book structure first, then the LN69B book against the
                // layout downloaded in step 2.
                XmlDescarga.ValidateBookArticulos69And69B("RFCArticulo69B", ref valid);
                if (!valid)
                {
                    this.AddError(string.Concat(XmlDescarga.ErrorList));
                    throw new System.Exception();
                }

                callback.FireEvent(new CLS_BackgroundResponseInfo
                {
                     StepCustom = "SHOWLOADING",MssgDet = "Verificando Estructura Book LN69...",MssgGral = "Por favor espere..."
                });
                // The book name passed here is the one the layout string was downloaded for.
                XmlDescarga.ValidateBookLN(str69B, "LN69B", ref valid);
                if (!valid)
                    throw new System.Exception();


                //Estructura libro DOF 69B
                if (OriginVer == CLS_Enums_Info.OriginVerification.Todos)
                {
                    this.NumeroPaso = "3.1"; this.DescripcionPaso = "Verificar estructura Book RFCDOF69B.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                         StepCustom = "SHOWLOADING",MssgDet = "Verificando Estructura Book RFCDOF69B...",MssgGral = "Por favor espere..."
                    });
                    // Same two-part check as step 3, for the DOF book and its LN69BDOF
                    // counterpart.
                    XmlDescarga.ValidateBookArticulos69And69B("RFCDOF69B", ref valid);
                    if (!valid)
                    {
                        this.AddError(string.Concat(XmlDescarga.ErrorList));
                        throw new System.Exception();
                    }
                    callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                         StepCustom = "SHOWLOADING",MssgDet = "Verificando Estructura Book LN69BDOF...",MssgGral = "Por favor espere..."
                    });
                    XmlDescarga.ValidateBookLN(strDOF, "LN69BDOF", ref valid);
                    if (!valid)
                        throw new System.Exception();

                    //Notificaciones
                    this.NumeroPaso = "3.2"; this.DescripcionPaso = "Verificar estructura Book RFCNotificaciones69B.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                         StepCustom = "SHOWLOADING",MssgDet = "Verificando Estructura Book RFCNotificaciones69B...",MssgGral = "Por favor espere..."
                    });
                    // Same two-part check again, for the Notifications book and
                    // LN69BNOTIFICACIONES.
                    XmlDescarga.ValidateBookArticulos69And69B("RFCNotificaciones69B", ref valid);
                    if (!valid)
                    {
                        this.AddError(string.Concat(XmlDescarga.ErrorList));
                        throw new System.Exception();
                    }
                    callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                         StepCustom = "SHOWLOADING",MssgDet = "Verificando Estructura Book LN69BNOTOFICACIONES...",MssgGral = "Por favor espere..."
                    });
                    XmlDescarga.ValidateBookLN(strNOT, "LN69BNOTIFICACIONES", ref valid);
                    if (!valid)
                        throw new System.Exception();
                }
                // Verifica procedimiento almacenado
                this.NumeroPaso = "4"; this.DescripcionPaso = "Verificar procedimiento almacenado articulo 69B.";
                // Confirms the stored procedure for each list before any verification runs, so a
                // missing procedure stops the run before any RFC is checked.
                XmlDescarga.ValidateStoreProcedure("RFCArticulo69B", ref valid);
                if (!valid)
                {
                    this.AddError(string.Concat(XmlDescarga.ErrorList));
                    throw new System.Exception();
                }
                if (OriginVer == CLS_Enums_Info.OriginVerification.Todos)
                {                 
                    //Verifica Stored Procedure DOF 69B
                    this.NumeroPaso = "4.1"; this.DescripcionPaso = "Verificar procedimiento almacenado RFC DOF 69B.";
                    XmlDescarga.ValidateStoreProcedure("RFCDOF69B", ref valid);
                    if (!valid)
                    {
                        this.AddError(string.Concat(XmlDescarga.ErrorList));
                        throw new System.Exception();
                    }
                    //Verifica Stored Procedure Notificaciones 69B
                    this.NumeroPaso = "4.2"; this.DescripcionPaso = "Verificar procedimiento almacenado RFC Notificaciones 69B.";
                    XmlDescarga.ValidateStoreProcedure("RFCNotificaciones69B", ref valid);
                    if (!valid)
                    {
                        this.AddError(string.Concat(XmlDescarga.ErrorList));
                        throw new System.Exception();
                    }
                }

                this.NumeroPaso = "5"; this.DescripcionPaso = "Verificando RFCs en articulo 69B.";
                callback.FireEvent(new CLS_BackgroundResponseInfo
                {
                     StepCustom = "SHOWLOADING",MssgDet = "Verificando RFC SAT...",MssgGral = "Por favor espere..."
                });
                // Calls the overload with ref parameters further down. It hands the work to
                // CLS_VerificationBAL on the shared connection and sets valid to false instead of
                // throwing. BitacoraId links the verified rows to the log entry opened at the
                // start.
                this.ValidateGeneralArticulo69B_ByList(Origen, TipoVerificacion, ref valid, ref connection, this.BitacoraId, SaveInvoiceV, InvoiceModule, OriginVer, Clave_verificacion);
                if (!valid)
                    throw new System.Exception();

                //Calcular totales y guardar en bitacora
                try
                {
                    // Totals use ArtType, a member of this class, rather than a literal article
                    // type. Any exception is turned into valid = false with a prefixed message, so
                    // the check below can stop the run.
                    dtRegistrosEncontradoOrigen = VerificationDAL.CalculateTotalsCheck(Origen, ArtType, CLS_Enums_Info.GeneralOrIndividual.General, connection);
                }
                catch (Exception ex)
                {
                    valid = false; AddError("VerificationDAL.CalculateTotalsCheck:" + ex.Message);
                }
                if (!valid)
                {
                    throw new System.Exception();
                }
                try
                {
                    // Writes "OK" and the totals table to the entry whose id is BitacoraId,
                    // completing the log entry opened before the try.
                    lista.GuardarBitacoraVerificacion(0,"OK", "VerificacionGeneral", CLS_Enums_Info.ArticleType.Articulo69B, dtRegistrosEncontradoOrigen, BitacoraId, null, OriginVer, false, Clave_verificacion);
                }
                catch (Exception ex)
                {
                    valid = false; AddError("VerificacionBAL.GuardarBitacoraVerificacion:" + ex.Message);
                }
                if (!valid)
                {
                    throw new System.Exception();
                }

                // DOF 69B and Notifications 69B each repeat the same sequence. First a log entry
                // is opened with an empty status to get its id. Then the list is verified with
                // that id, totals are computed for that article type, and the entry is closed with
                // "OK" and the totals.
                if (OriginVer == CLS_Enums_Info.OriginVerification.Todos)
                {
                    try
                    {
                       IDBitacoraLN = lista.GuardarBitacoraVerificacion(0, "", "VerificacionGeneral", CLS_Enums_Info.ArticleType.DOF69B, null, 0, null, OriginVer, false, Clave_verificacion);
                    }
                    catch (Exception ex)
                    {
                        valid = false; AddError("VerificacionBAL.GuardarBitacoraVerificacion:" + ex.Message);
                    }
                    this.NumeroPaso = "5.1"; this.DescripcionPaso = "Verificando RFCs en DOF 69B.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                         StepCustom = "SHOWLOADING",MssgDet = "Verificando RFC DOF A69B...",MssgGral = "Por favor espere..."
                    });
                    var BLValidationDOF = new CLS_VerificationDOFBL();
                    // The DOF verification receives IDBitacoraLN, so its rows belong to the DOF
                    // log entry and not to BitacoraId.
                    BLValidationDOF.ValidateGeneralDOF69B_ByList(Origen, TipoVerificacion, ref valid, ref connection, IDBitacoraLN, SaveInvoiceV, InvoiceModule, OriginVer, Clave_verificacion);
                    if (!valid)
                    {
                        throw new System.Exception();
                    }
                    //Calcular totales y guardar en bitacora
                    try
                    {
                        // The totals for the DOF pass go into dtRegistrosEncontradoListaLN, which
                        // is used only to close the DOF log entry.
                        dtRegistrosEncontradoListaLN = VerificationDAL.CalculateTotalsCheck(Origen, CLS_Enums_Info.ArticleType.DOF69B, CLS_Enums_Info.GeneralOrIndividual.General, connection);
                    }
                    catch (Exception ex)
                    {
                        valid = false; AddError("VerificacionBAL.CalculateTotalsCheck:" + ex.Message);
                    }
                    if (!valid)
                    {
                        throw new System.Exception();
                    }
                    try
                    {
                        lista.GuardarBitacoraVerificacion(0,"OK", "VerificacionGeneral", CLS_Enums_Info.ArticleType.DOF69B, dtRegistrosEncontradoListaLN, IDBitacoraLN, null, OriginVer, false, Clave_verificacion);
                    }
                    catch (Exception ex)
                    {
                        valid = false; AddError("VerificacionBAL.GuardarBitacoraVerificacion:" + ex.Message);
                    }
                    if (!valid)
                    {
                        throw new System.Exception();
                    }
                    //Insertar bitacora Notificaciones
                    try
                    {
                        // Unlike the DOF entry above, a failure to open this entry is checked
                        // before its verification runs.
                        IDBitacoraNet = lista.GuardarBitacoraVerificacion(0, "", "VerificacionGeneral", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, 0, null, OriginVer, false, Clave_verificacion);
                    }
                    catch (Exception ex)
                    {
                        valid = false; AddError("VerificacionBAL.GuardarBitacoraVerificacion:" + ex.Message);
                    }
                    if (!valid)
                    {
                        throw new System.Exception();
                    }
                    this.NumeroPaso = "5.2"; this.DescripcionPaso = "Verificando RFCs en Notificaciones 69B.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                         StepCustom = "SHOWLOADING",MssgDet = "Verificando RFC Notificaiones A69B...",MssgGral = "Por favor espere..."
                    });
                    var BLValidationNet = new CLS_VerificationNotificationsBL();
                    // The Notifications verification receives IDBitacoraNet, the id of the entry
                    // opened just above.
                    BLValidationNet.ValidateGeneralNOT69B_ByList(Origen, TipoVerificacion, ref valid, ref connection, IDBitacoraNet, SaveInvoiceV, InvoiceModule, OriginVer, Clave_verificacion);
                    if (!valid)
                    {
                        throw new System.Exception();
                    }

                    //Calcular totales y guardar en bitacora
                    try
                    {
                        dtRegistrosEncontradoListaNet = VerificationDAL.CalculateTotalsCheck(Origen, CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, CLS_Enums_Info.GeneralOrIndividual.General,connection );
                    }
                    catch (Exception ex)
                    {
                        valid = false; AddError("VerificacionBAL.CalculateTotalsCheck:" + ex.Message);
                    }
                    if (!valid)
                    {
                        throw new System.Exception();
                    }
                    try
                    {
                        lista.GuardarBitacoraVerificacion(0, "OK", "VerificacionGeneral", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, dtRegistrosEncontradoListaNet, IDBitacoraNet, null, OriginVer, false, Clave_verificacion);
                    }
                    catch (Exception ex)
                    {
                        valid = false; AddError("VerificacionBAL.GuardarBitacoraVerificacion:" + ex.Message);
                    }
                    if (!valid)
                    {
                        throw new System.Exception();
                    }
                    this.NumeroPaso = "5.3"; this.DescripcionPaso = "Generando resumen de resultados.";
                    callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                         StepCustom = "SHOWLOADING",MssgDet = "Generando resumen de resultados...",MssgGral = "Por favor espere..."
                    });
                    this.NewResumen69B(Origen, ref valid, ref connection);
                    if (!valid)
                    {
                        throw new System.Exception();
                    }
                }
                this.NumeroPaso = "6"; this.DescripcionPaso = "Cargando resultados articulo 69B.";
                callback.FireEvent(new CLS_BackgroundResponseInfo
                {
                     StepCustom = "SHOWLOADING",MssgDet = "Obteniendo resultados de verificacion",MssgGral = "Por favor espere..."
                });
                // The result tables are members kept from earlier runs. The old table is disposed
                // before it is replaced.
                if (dtResultGeneral != null)
                    dtResultGeneral.Dispose();
                // On failure LoadGridGeneralA69B returns null and clears valid. The check below
                // throws before the null table can reach the UI event.
                dtResultGeneral = this.LoadGridGeneralA69B(CLS_Enums_Info.LoadType.CargarGridVericacion, TipoVerificacion, Origen, ref valid, ref connection);
                if (!valid)
                    throw new System.Exception();
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDGENERALINICIO", TableValue = dtResultGeneral });

                //Carga los resultados de la verificacion DOF Y Notificaciones
                if (OriginVer == CLS_Enums_Info.OriginVerification.Todos)
                {
                    this.NumeroPaso = "6.1"; this.DescripcionPaso = "Cargando resultados DOF 69B.";
                    if (dtResultDOFGeneral != null)
                        dtResultDOFGeneral.Dispose();
                    dtResultDOFGeneral = DOF.LoadGridDOFGeneralA69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, ref valid, ref connection);
                    if (!valid)
                        throw new System.Exception();
                    callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                         StepCustom = "LOADONGRIDDOF",TableValue = dtResultDOFGeneral
                    });
                    this.NumeroPaso = "6.2"; this.DescripcionPaso = "Cargando resultados Notificaciones 69B.";
                    if (dtResultNotifGeneral != null)
                        dtResultNotifGeneral.Dispose();
                    dtResultNotifGeneral = Notificacion.LoadGridNOTGeneralA69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, ref valid, ref connection);
                    if (!valid)
                        throw new System.Exception();
                    callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                         StepCustom = "LOADONGRIDNOT",TableValue = dtResultNotifGeneral
                    });
                    this.NumeroPaso = "6.3"; this.DescripcionPaso = "Cargando Resumen";
                    if (dtResumenGeneral != null)
                        dtResumenGeneral.Dispose();
                    // Passing General selects the general summary query in
                    // LoadGridGeneralResumen69B.
                    dtResumenGeneral = this.LoadGridGeneralResumen69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, CLS_Enums_Info.GeneralOrIndividual.General, ref valid, ref connection);
                    if (!valid)
                        throw new System.Exception();
                    callback.FireEvent(new CLS_BackgroundResponseInfo
                    {
                         StepCustom = "LOADONGRIDRESUMEN",TableValue = dtResumenGeneral
                    });
                }

                this.NumeroPaso = "7"; this.DescripcionPaso = "Obteniendo fechas actualizadas de verificacion articulo 69B.";
                // Reads the date of the latest Article 69B verification, which is sent to the UI
                // as a string.
                string FechaActualizacion = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69B, ref valid);
                if (!valid)
                    throw new System.Exception();

                callback.FireEvent(new CLS_BackgroundResponseInfo 
                { StepCustom = "CONTROLDATEVERIFICATION", StrValue = FechaActualizacion });

                //Elimina tablas temporales
                try
                {
                    // Each temporary table is dropped in its own try. A failure records which call
                    // failed and stops the run before the remaining tables are dropped.
                    lista.ValidateAndDeleteTableTEMP("#RFCs");
                }
                catch (Exception ex)
                {
                    valid = false; AddError("VerificacionBAL.ValidateAndDeleteTableTEMP:" + ex.Message);
                }
                if (!valid)
                    throw new System.Exception();
                try
                {
                    lista.ValidateAndDeleteTableTEMP("#LN69B_TMP");
                }
                catch (Exception ex)
                {
                    valid = false; AddError("VerificacionBAL.ValidateAndDeleteTableTEMP:" + ex.Message);
                }
                if (!valid)
                    throw new System.Exception();
                try
                {
                    lista.ValidateAndDeleteTableTEMP("#LN69BDOF_TMP");
                }
                catch (Exception ex)
                {
                    valid = false; AddError("VerificacionBAL.ValidateAndDeleteTableTEMP:" + ex.Message);
                }
                if (!valid)
                    throw new System.Exception();
                try
                {
                    lista.ValidateAndDeleteTableTEMP("#LN69BNOTIFICACIONES_TMP");
                }
                catch (Exception ex)
                {
                    valid = false; AddError("VerificacionBAL.ValidateAndDeleteTableTEMP:" + ex.Message);
                }
                if (!valid)
                    throw new System.Exception();
                // Envio de Correo
                if (this.AutoSend)
                {
                    this.NumeroPaso = "8"; this.DescripcionPaso = "Envio de correo electrónico.";
                    SendResult();
                }
                // Reached only if no stage threw. Every failure path goes to StopByError instead.
                Finish("Proceso finalizado correctamente");
               

            }
            catch (Exception)
            {
                // All the empty exceptions thrown above end here. Their error text is already
                // stored through AddError.
                StopByError();
            }
            finally
            {
                // Runs after both success and failure. It clears the temporary tables, closes the
                // shared connection, and always reports BitacoraId, which holds the id of the
                // first log entry opened.
                DeleteDatatableTemp69B();
                connection.Close();
                callback.FireEvent(new CLS_BackgroundResponseInfo
                {
                     StepCustom = "IDBITACORA",IntValue = this.BitacoraId
                });
            }
        }

        /// <summary>
        /// Valida de forma individual los RFC proporcionados contra las listas de articulo 69B
        /// </summary>
        public string ValidateIndividualArticulo69B(CLS_Enums_Info.OriginType Origen, string RFCs, CLS_Enums_Info.VerificationType TipoVerificacion, ref bool _result, ref System.Data.SqlClient.SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OriginVerification, string ClaveVerificacion)
        {
            // Returns an empty string on success and null on failure, with _result set to match.
            // Callers should check _result rather than the string's content.
            try
            {
                string my_ok = string.Empty;
                var lista_dal = new CLS_VerificationBAL();
                // The caller's connection is passed by ref, so the business layer works in the
                // same session as the caller.
                lista_dal.ValidateIndividualArticulo69B(Origen, RFCs, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OriginVerification, ClaveVerificacion);
                _result = true;

                return my_ok;
            }
            catch (Exception ea)
            {
                _result = false;
                AddError("ValidateIndividualArticulo69:" + ea.Message);
                return null;
            }
        }
        /// <summary>
        /// Valida de forma general verificando la BD contra las listas de articulo 69B
        /// </summary>
        public void ValidateGeneralArticulo69B_ByList(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.VerificationType TipoVerificacion, ref bool _result, ref System.Data.SqlClient.SqlConnection Connection, int IdB, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule, CLS_Enums_Info.OriginVerification OriginVerification, string ClaveVerificacion)
        {
            // Has the same name as the public virtual method above but a different signature. The
            // main method calls this one at step 5. It turns any exception from the business layer
            // into _result = false plus a prefixed error message.
            try
            {
                var lista_dal = new CLS_VerificationBAL();
                lista_dal.ValidateGeneralArticulo69B_ByList(Origen, TipoVerificacion, ref Connection, IdB, SaveInvoiceV, InvoiceModule, OriginVerification, ClaveVerificacion);
                _result = true;
            }
            catch (Exception ea)
            {
                _result = false;
                AddError("ValidateGeneralArticulo69B_ByList:" + ea.Message);
            }
        }
        /// <summary>
        /// Carga los datos de la verificacion de forma general Articulo 69B
        /// </summary>
        public DataTable LoadGridGeneralA69B(CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.OriginType Origen, ref bool _result, ref System.Data.SqlClient.SqlConnection Connection)
        {
            // Returns the grid table on success. On failure it returns null with _result false, so
            // callers must check the flag before using the table.
            try
            {
                DataTable dtResult;
                var GridA69B_BAL = new CLS_Articulo69B_BAL();
                dtResult = GridA69B_BAL.LoadGridGeneralA69B(Verificar, TipoVerificacion, Origen, Connection);
                _result = true;
                return dtResult;
            }
            catch (Exception e)
            {
                _result = false;
                AddError("LoadGridGeneralA69B:" + e.Message);
                return null;
            }
        }
        /// <summary>
        /// Carga los datos de forma individual, Articulo 69B
        /// </summary>
        public DataTable LoadGridIndividualA69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificacion, CLS_Enums_Info.VerificationType TipoVerificacion, string RFCs, ref bool _result, ref System.Data.SqlClient.SqlConnection Connection)
        {
            // The individual version takes the RFCs to load. Otherwise it follows the same
            // null-on-failure rule as the general loader.
            try
            {
                DataTable dtResult;
                var GridA69B_BAL = new CLS_Articulo69B_BAL();
                // The method name is spelled LoadGridIndidualA69B on the business-layer class, and
                // the call must match that spelling.
                dtResult = GridA69B_BAL.LoadGridIndidualA69B(Origen, Verificacion, TipoVerificacion, RFCs, Connection);
                _result = true;
                return dtResult;
            }
            catch (Exception e)
            {
                _result = false;
                AddError("LoadGridIndividualA69B:" + e.Message);
                return null;
            }
        }
        /// <summary>
        /// Nuevo resumen General
        /// </summary>
        public void NewResumen69B(CLS_Enums_Info.OriginType Origen, ref bool _result, ref System.Data.SqlClient.SqlConnection Connection)
        {
            
            // Builds the combined summary on the given connection. The main method calls it only
            // after all three lists are verified, because the summary covers all of them.
            try
            {
                var SN_DAL = new CLS_ResumenGenLNBAL();
                SN_DAL.ExecuteNewSummary(Origen, Connection);
                _result = true;
            }
            catch (Exception e)
            {
                _result = false;
                AddError("NewResumen69B:" + e.Message);
            }
        }
        /// <summary>
        /// Carga resumen General
        /// </summary>
        public DataTable LoadGridGeneralResumen69B(CLS_Enums_Info.OriginType Origen, CLS_Enums_Info.LoadType Verificar, CLS_Enums_Info.GeneralOrIndividual TipoVerificacion, ref bool _result, ref System.Data.SqlClient.SqlConnection Connection)
        {
            try
            {
                // If TipoVerificacion is neither General nor Individual, neither branch runs. This
                // empty new table is returned with _result true.
                var dtResult = new DataTable();
                var SN_DAL = new CLS_ResumenGenLNBAL();
                if (TipoVerificacion == CLS_Enums_Info.GeneralOrIndividual.General)
                {
                    dtResult = SN_DAL.LoadGridResumenA69B(Origen, Verificar, Connection);
                }
                else if (TipoVerificacion == CLS_Enums_Info.GeneralOrIndividual.Individual)
                {
                    dtResult = SN_DAL.LoadGridResumenIndividualA69B(Origen, Verificar, Connection);
                }

                _result = true;
                return dtResult;
            }
            catch (Exception e)
            {
                _result = false;
                AddError("LoadGridGeneralResumen69B:" + e.Message);
                return null;
            }
        }


        /// <summary>
        /// Chooses the business-layer class by article type and runs its temporary-table procedure
        /// on the shared connection. For any other article type nothing runs, and _result is still
        /// set to true.
        /// </summary>
        public void CreatetableTMP(CLS_Enums_Info.ArticleType Article, ref bool _result, ref System.Data.SqlClient.SqlConnection Connection)
        {
            try
            {
                if (Article == CLS_Enums_Info.ArticleType.Articulo69B)
                {
                    var A69B = new CLS_Articulo69B_BAL();
                    A69B.ExecuteProcedureTMP(Connection);
                }
                else if (Article == CLS_Enums_Info.ArticleType.DOF69B)
                {
                    var DOF = new CLS_RFCDOF69BBAL();
                    DOF.ExecuteProcedureTMP(Connection);
                }
                else if (Article == CLS_Enums_Info.ArticleType.NOTIFICACIONES69B)
                {
                    var Notif = new CLS_RFCNotificaciones69BBAL();
                    Notif.ExecuteProcedureTMP(Connection);
                }

                _result = true;
            }
            catch (Exception e)
            {
                _result = false;
                AddError("CreatetableTMP:" + e.Message);
            }
        }

        #region CallBack
        /// <summary>
        /// Events tagged "CONTROLARDESDEAQUI" are dropped here. All other events go to OnCallback
        /// only when the process object is set and its FORM flag is true, and are discarded
        /// otherwise.
        /// </summary>
        void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            switch (e.Response.StepCustom)
            {
                case "CONTROLARDESDEAQUI":
                   break;
                default:
                    if (this.LorvavexProcess != null && this.LorvavexProcess.FORM)
                        this.OnCallback(this, e.Response);
                    break;
            }
        }
        #endregion

        #region ServerZero
        /// <summary>
        /// A successful connection needs no action. A failed one records an error and stops the
        /// process through StopByError, the same path a failed verification stage takes.
        /// </summary>
        void Client_OnServerZeroConnection(CLS_ServerZeroClient.ConnectionStatus e)
        {
            if (e.IsConnected)
            {
            }
            else
            {
                this.AddError("No se pudo conectar con ServerZero");
                this.StopByError();
            }
        }
        #endregion
    }
}
