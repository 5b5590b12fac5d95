/*
 * Loads the initial grids for the Article 69 and 69B verification screens from one shared SQL
 * connection and reports each stage to the UI as callback.FireEvent step codes. It also looks up
 * the last download date and wraps sending the verification mail. LoadDefaultValuesA69 picks a
 * branch from the article, OriginVer and StyleType, then calls loaders that report failure through
 * a shared ref Boolean. Each false result is turned into an exception so that one catch can call
 * StopByError. The grids it builds are kept in the class's DataTable fields.
 */
using System;
using LORVAVEX.PROCNASA.BackgroundTask;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;
using Ionic.Zip;
using System.Data.SqlClient;
using System.Data;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.ValidateRFCNASA;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        /// <summary>
        /// Three paths: Article 69 loads either the general or the individual grid depending on
        /// StyleType. Article 69B from SAT loads both the individual and the general grid. Any
        /// other 69B origin also loads the DOF, notification and summary grids for the chosen
        /// style.
        /// </summary>
        public virtual void LoadDefaultValuesA69(CLS_Enums_Info.OriginType Origen, int CurrentArticle, CLS_Enums_Info.VerificationType TipoVerificacion)
        {
            // The DOF and notification helpers are created on every call, but they are used only
            // in the non-SAT 69B branch.
            var _CLS_VerificationDOFBL = new CLS_VerificationDOFBL();
            var _CLS_VerificationNotificationsBL = new CLS_VerificationNotificationsBL();
            // The connection is opened inside the try, so a failure to open reaches StopByError.
            // The same connection is passed by ref to every loader.
            var _conn = new SqlConnection(ConnectionString);
            try
            {
                _conn.Open();

                // One flag is passed by ref through every loader and is checked right after each
                // call, so a false from any step stops the remaining steps.
                Boolean _result = true;
                //Carga inicial de datos
                if (dtResultIndividual != null) dtResultIndividual.Dispose();
                // The old tables are disposed and replaced first, so the grid that a branch does
                // not load is left as an empty table instead of data from an earlier run.
                dtResultIndividual = new DataTable();
                if (dtResultGeneral != null) dtResultGeneral.Dispose();
                dtResultGeneral = new DataTable();

                // CurrentArticle arrives as an int, so the enum value is converted before the
                // comparison; every other value is handled as Article 69B.
                if (CurrentArticle == Convert.ToInt32(CLS_Enums_Info.ArticleType.Articulo69))
                {
                    if (StyleType == CLS_Enums_Info.GeneralOrIndividual.General)
                    {

                        dtResultGeneral = LoadGridGeneralA69(CLS_Enums_Info.LoadType.CargarGrid, TipoVerificacion, CLS_Enums_Info.OriginType.Todos, ref _result, ref _conn);
                        // The exception has no message; its only job is to send control to the
                        // catch and StopByError.
                        if (!_result) throw new Exception();

                        callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDGENERALINICIO", TableValue = dtResultGeneral });
                    }
                    else
                    {
                        callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo datos verificados del articulo 69", MssgGral = "Por favor espere..." });
                        dtResultIndividual = LoadGridIndividualA69(Origen, CLS_Enums_Info.LoadType.CargarGrid, ref _result, ref _conn);
                        if (!_result) throw new Exception();
                        callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDINDIVIDUALINICIO", TableValue = dtResultIndividual });
                    }

                    // Unlike the grid loaders, this lookup does not take the shared connection.
                    string _UltimaActSAT = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69, ref _result);
                    if (!_result) throw new Exception();
                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CONTROLDATEVERIFICATION", StrValue = _UltimaActSAT });

                    // Besides setting the flag, this call fires LOADFECHADESCARGA with the last
                    // download date, so the UI gets that event before LOADFORMAT.
                    UltimaFechaDescarga(TipoVerificacion, ref _result);
                    if (!_result) throw new Exception();

                    callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFORMAT" });
                }
                else
                {
                    // With a SAT origin, StyleType is not checked: both the individual and the
                    // general grid are loaded and sent, individual first.
                    if (OriginVer == CLS_Enums_Info.OriginVerification.SAT)
                    {
                        callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo datos verificados del articulo 69B", MssgGral = "Por favor espere..." });
                        // The empty string is passed as the fourth loader argument exactly as it
                        // is at the other 69B individual call.
                        dtResultIndividual = LoadGridIndividualA69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, TipoVerificacion, "", ref _result, ref _conn);
                        if (!_result) throw new Exception();
                        callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDINDIVIDUALINICIO", TableValue = dtResultIndividual });

                        dtResultGeneral = LoadGridGeneralA69B(CLS_Enums_Info.LoadType.CargarGrid, TipoVerificacion, CLS_Enums_Info.OriginType.Todos, ref _result, ref _conn);
                        if (!_result) throw new Exception();
                        callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDGENERALINICIO", TableValue = dtResultGeneral });


                        string _UltimaActSAT = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69B, ref _result);
                        if (!_result) throw new Exception();
                        callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CONTROLDATEVERIFICATION", StrValue = _UltimaActSAT });

                        UltimaFechaDescarga(TipoVerificacion, ref _result);
                        if (!_result) throw new Exception();
                        callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFORMAT" });


                    }
                    else
                    {
                        // The non-SAT 69B path also reads the DOF and notification download dates
                        // and loads the DOF, notification and summary grids for the selected
                        // style.
                        if (StyleType == CLS_Enums_Info.GeneralOrIndividual.General)
                        {
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo datos verificados del articulo 69B", MssgGral = "Por favor espere..." });

                            dtResultGeneral = LoadGridGeneralA69B(CLS_Enums_Info.LoadType.CargarGrid, TipoVerificacion, CLS_Enums_Info.OriginType.Todos, ref _result, ref _conn);
                            if (!_result) throw new Exception();
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDGENERALINICIO", TableValue = dtResultGeneral });

                            string _UltimaActSAT = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69B, ref _result);
                            if (!_result) throw new Exception();
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CONTROLDATEVERIFICATION", StrValue = _UltimaActSAT });

                            UltimaFechaDescarga(TipoVerificacion, ref _result);
                            if (!_result) throw new Exception();
                            // The DOF and notification download dates are read only in the non-SAT
                            // 69B branches.
                            UltimaFechaDescargaDOF(TipoVerificacion, ref _result);
                            if (!_result) throw new Exception();
                            UltimaFechaDescargaNOT(TipoVerificacion, ref _result);
                            if (!_result) throw new Exception();


                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFORMAT" });

                            // The DOF grid is loaded after LOADFORMAT has been sent for the main
                            // grid, and it gets its own LOADFORMATDOF event.
                            dtResultDOFGeneral = _CLS_VerificationDOFBL.LoadGridDOFGeneralA69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, ref _result, ref _conn);
                            if (!_result) throw new Exception();
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDDOF", TableValue = dtResultDOFGeneral });
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFORMATDOF" });


                            dtResultNotifGeneral = _CLS_VerificationNotificationsBL.LoadGridNOTGeneralA69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, ref _result, ref _conn);
                            if (!_result) throw new Exception();
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDNOT", TableValue = dtResultNotifGeneral });
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFORMATNOT" });

                            // The earlier summary table is disposed before being replaced; the
                            // constructor at the top of the method does not reset this field.
                            if (dtResumenGeneral != null) dtResumenGeneral.Dispose();
                            // The General style is passed so that the summary matches the general
                            // grid that was just loaded.
                            dtResumenGeneral = LoadGridGeneralResumen69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, CLS_Enums_Info.GeneralOrIndividual.General, ref _result, ref _conn);
                            if (!_result) throw new Exception();
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDRESUMEN", TableValue = dtResumenGeneral });
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFORMATRESUMEN" });
                        }
                        else
                        {
                            //Carga inicial de datos
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo datos verificados del articulo 69B", MssgGral = "Por favor espere..." });

                            dtResultIndividual = LoadGridIndividualA69B(CLS_Enums_Info.OriginType.Todos, CLS_Enums_Info.LoadType.CargarGrid, TipoVerificacion, "", ref _result, ref _conn);
                            if (!_result) throw new Exception();
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDINDIVIDUALINICIO", TableValue = dtResultIndividual });

                            string _UltimaActSAT = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69B, ref _result);
                            if (!_result) throw new Exception();
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CONTROLDATEVERIFICATION", StrValue = _UltimaActSAT });

                            UltimaFechaDescarga(TipoVerificacion, ref _result);
                            if (!_result) throw new Exception();
                            UltimaFechaDescargaDOF(TipoVerificacion, ref _result);
                            if (!_result) throw new Exception();
                            UltimaFechaDescargaNOT(TipoVerificacion, ref _result);
                            if (!_result) throw new Exception();

                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFORMAT" });

                            dtResultDOFIndividual = _CLS_VerificationDOFBL.LoadGridDOFIndividualA69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, ref _result, ref _conn);
                            if (!_result) throw new Exception();
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDINDIVIDUALDOF", TableValue = dtResultDOFIndividual });
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFORMATDOF" });

                            dtResultNotifIndividual = _CLS_VerificationNotificationsBL.LoadGridNOTIndividualA69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, ref _result, ref _conn);
                            if (!_result) throw new Exception();
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDINDIVIDUALNOT", TableValue = dtResultNotifIndividual });
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFORMATNOT" });

                            if (dtResumenGeneral != null) dtResumenGeneral.Dispose();
                            // The Individual summary is still stored in dtResumenGeneral and sent
                            // with the same LOADONGRIDRESUMEN step as in the general branch.
                            dtResumenGeneral = LoadGridGeneralResumen69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, CLS_Enums_Info.GeneralOrIndividual.Individual, ref _result, ref _conn);
                            if (!_result) throw new Exception();
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRIDRESUMEN", TableValue = dtResumenGeneral });
                            callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFORMATRESUMEN" });
                        }

                    }

                }

                // HIDELOADING is sent only when every step succeeds; on failure, StopByError
                // follows instead.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            }
            catch (Exception)
            {
                // The connection is closed in the catch before StopByError and again in finally;
                // SqlConnection.Close can be called on a connection that is already closed.
                _conn.Close();
                StopByError();
            }
            finally
            {
                _conn.Close();
            }

        }

        /// <summary>
        /// Gets the last download date, either from the local log or from the first row of the web
        /// service's download summary header. It sends that date to the UI as LOADFECHADESCARGA and
        /// reports success through the caller's ref flag instead of throwing.
        /// </summary>
        public virtual void UltimaFechaDescarga(CLS_Enums_Info.VerificationType VerficationType, ref Boolean _result)
        {
            try
            {
                String _UltimaActSAT = "";
                //Mostramos la ultima actualización de las listas SAT
                CLS_BitacoraControl_LN_DAL _CLS_BitacoraControl_LN_DAL = new CLS_BitacoraControl_LN_DAL();
                // The web service client is built even on the Local path, where it is not used.
                ValidacionWebService _ValidacionWebService = new ValidacionWebService();
                if (VerficationType == CLS_Enums_Info.VerificationType.Local)
                {
                    _UltimaActSAT = _CLS_BitacoraControl_LN_DAL.UltimaFechaDescarga();
                }
                else
                {
                    DataTable _dtGetDataSATWeb = _ValidacionWebService.GetDownloadSummaryHeader();
                    // If the table is null or has no rows, the date stays an empty string, and
                    // that empty string is still sent to the UI.
                    if (_dtGetDataSATWeb != null && _dtGetDataSATWeb.Rows.Count > 0)
                    {
                        // A DBNull column converts to an empty string, so a missing FHA_Inicio
                        // skips the conversion. With the 12-hour format, 14:05:09 becomes 02:05:09
                        // plus the culture's PM designator.
                        if (!String.IsNullOrEmpty(
                            _dtGetDataSATWeb.Rows[0]["FHA_Inicio"].ToString()
                            ))
                            _UltimaActSAT = Convert.ToDateTime(_dtGetDataSATWeb.Rows[0]["FHA_Inicio"]).ToString("yyyy-MM-dd hh:mm:ss tt");
                    }

                }
                //Actualizo la fecha de descarga
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADFECHADESCARGA", StrValue = _UltimaActSAT });
                // The flag is set to true only on success, so a false left by an earlier step is
                // overwritten.
                _result = true;
            }
            catch (Exception ex)
            {
                // The exception is logged with the method name as a prefix and is not rethrown;
                // the caller's check of _result decides whether to stop.
                _result = false;
                AddError(String.Format("UltimaFechaDescarga:{0}", ex.Message));
            }

        }
        /// <summary>
        /// Sends the article results by mail through SendMailArticle. It shows the loading panel
        /// during the send and always hides it afterwards. The DOF, notification and summary tables
        /// are optional and default to null.
        /// </summary>
        public virtual void SendMailArticle69(int IdBitacora, CLS_Enums_Info.ArticleType CurrentArticle, DataTable dt, String EmailTo, String EmailCC, DataTable _dtDOF = null, DataTable _dtNOT = null, DataTable _dtResumen = null)
        {
            try
            {
                Boolean _result = true;
                //Carga inicial de datos
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING", MssgDet = "Enviando correo", MssgGral = "Por favor espere..." });
                // The callback is passed on so that SendMailArticle can send its own progress
                // events; failure comes back through _result.
                SendMailArticle(callback, IdBitacora, CurrentArticle, dt, EmailTo, EmailCC, ref _result, _dtDOF, _dtNOT, _dtResumen);
                if (!_result) throw new Exception();
                // With AutoSend, the task finishes without a message; otherwise the user is shown
                // a confirmation text.
                if (AutoSend)
                    Finish();
                else
                    Finish("Correo enviado correctamente");
            }
            catch (Exception)
            {
                // The exception is discarded, and StopByError handles the error reporting.
                StopByError();
            }
            finally
            {
                // Unlike LoadDefaultValuesA69, HIDELOADING is sent here in finally, so the panel
                // is hidden after both success and failure.
                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDELOADING" });
            }

        }

    }
}
