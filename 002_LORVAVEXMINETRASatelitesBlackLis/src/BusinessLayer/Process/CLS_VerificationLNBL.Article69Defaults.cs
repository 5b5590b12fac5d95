/*
 * Builds the preview for the article 69 or 69B verification, reads the last download date and
 * sends the result mail. Each grid loader takes the same SqlConnection by ref and reports success
 * through a shared bool flag. A false flag becomes an exception, so the catch calls StopByError
 * and every later step is skipped. Each loaded table is stored in a class field and then handed to
 * the background callback inside a named step event. The event order is fixed: SHOWLOADING, then
 * grid and format events in branch order, then HIDELOADING.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Enums;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Validations;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Resource;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        #region METODOS PUBLICOS

        /// <summary>
        /// Carga los datos en los objetos necesarios para mostrar la vista previa de la verificación del artículo 69
        /// </summary>
        public virtual void LoadDefaultValuesA69(CLS_Enums_Info.OriginType Origen, int CurrentArticle, CLS_Enums_Info.VerificationType TipoVerificacion)
        {
            // These two helper instances are used only in the 69B StyleType branches, where they
            // load the DOF and NOT grids through the shared connection.
            CLS_VerificationDOFBL clsBLVerDOF = new CLS_VerificationDOFBL();
            CLS_VerificationNotificationsBL clsBLVerNOT = new CLS_VerificationNotificationsBL();
            // One connection serves every grid loader in this method and is closed in finally.
            // UltimaVerificacion and UltimaFechaDescarga are not given it.
            SqlConnection SqlCn = new SqlConnection(ConnectionString);
            try
            {
                SqlCn.Open(); //Abrir conexión
                // The same flag is reused by every call below. Each callee sets it, and the check
                // after each call turns false into an exception that jumps to the catch.
                bool Ok = true;
                // The previous run's tables are disposed and both result fields are reset to empty
                // tables before any branch runs. A branch that fills only one of them therefore
                // leaves the other empty rather than holding an old result. For example, the
                // article 69 General path leaves dtResultIndividual as an empty DataTable.
                if (dtResultIndividual != null)
                {
                    dtResultIndividual.Dispose();
                }
                dtResultIndividual = new DataTable();
                if (dtResultGeneral != null) { dtResultGeneral.Dispose(); }
                dtResultGeneral = new DataTable();
                // CurrentArticle is an int compared with the enum's numeric value, so any other
                // number, not only 69B, takes the else branch.
                if (CurrentArticle == Convert.ToInt32(CLS_Enums_Info.ArticleType.Articulo69))
                {
                    if(StyleType == CLS_Enums_Info.GeneralOrIndividual.General)
                    {
                        dtResultGeneral = LoadGridGeneralA69(CLS_Enums_Info.LoadType.CargarGrid, TipoVerificacion, CLS_Enums_Info.OriginType.Todos, ref Ok, ref SqlCn);
                        if (!Ok)
                        {
                            // The bare exception carries no message and only serves to reach the
                            // catch. There StopByError runs and HIDELOADING at the end of the try
                            // is not fired.
                            throw new Exception();
                        }
                        // The step name tells the listener which grid TableValue belongs to. The
                        // summary then follows as a LOADONGRIDRESUMEN and LOADFORMATRESUMEN pair.
                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDGENERALINICIO", TableValue = dtResultGeneral });

                        // The old summary table is disposed before it is replaced. This field is
                        // not reset at the top, so it may still hold the last run's data until
                        // this line.
                        if (dtResumenGeneral != null) { dtResumenGeneral.Dispose(); }
                        dtResumenGeneral = LoadGridGeneralResumen69(Origen, CLS_Enums_Info.LoadType.CargarGrid, CLS_Enums_Info.GeneralOrIndividual.General, ref Ok, ref SqlCn);
                        if(!Ok)
                        {
                            throw new Exception();
                        }

                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDRESUMEN", TableValue = dtResumenGeneral });
                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMATRESUMEN" });
                    }
                    else
                    {
                        // Only the individual style of article 69 fires SHOWLOADING; the general
                        // style above loads without it.
                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo datos verificados del articulo 69", MssgGral = "Por favor espere..." });
                        dtResultIndividual = LoadGridIndividualA69(Origen, CLS_Enums_Info.LoadType.CargarGrid, ref Ok, ref SqlCn);
                        if (!Ok)
                        {
                            throw new Exception();
                        }
                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDINDIVIDUALINICIO", TableValue = dtResultIndividual });

                        if (dtResumenGeneral != null) { dtResumenGeneral.Dispose(); }
                        dtResumenGeneral = LoadGridGeneralResumen69(Origen, CLS_Enums_Info.LoadType.CargarGrid, CLS_Enums_Info.GeneralOrIndividual.Individual, ref Ok, ref SqlCn);
                        if (!Ok)
                        {
                            throw new Exception();
                        }

                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDRESUMEN", TableValue = dtResumenGeneral });
                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMATRESUMEN" });
                    }

                    // Both date lookups run after either style, once the grids and summary have
                    // loaded.
                    string FechaUltimaVerificacion = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69, ref Ok);
                    if (!Ok)
                    {
                        throw new Exception();
                    }
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CONTROLDATEVERIFICATION", StrValue = FechaUltimaVerificacion });

                    // UltimaFechaDescarga publishes its own LOADFECHADESCARGA event; only the Ok
                    // flag comes back here.
                    UltimaFechaDescarga(TipoVerificacion, ref Ok);
                    if (!Ok)
                    {
                        throw new Exception();
                    }

                    // LOADFORMAT is the last event of the article 69 path, after every grid and
                    // date has been sent.
                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMAT" });
                }
                else
                {
                    // When OriginVer is PreliminarDefinitivo, StyleType is ignored and both the
                    // individual and general 69B grids are loaded. No DOF, NOT or summary tables
                    // are loaded here, and no DOF or NOT download dates.
                    if (OriginVer == CLS_Enums_Info.OriginVerification.PreliminarDefinitivo)
                    {
                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo datos verificados del articulo 69B", MssgGral = "Por favor espere..." });
                        // The individual grid is loaded before the general one in this branch, so
                        // LOADONGRIDINDIVIDUALINICIO reaches the listener first.
                        dtResultIndividual = LoadGridIndividualA69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, TipoVerificacion, "", ref Ok, ref SqlCn);
                        if (!Ok)
                        {
                            throw new Exception();
                        }
                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDINDIVIDUALINICIO", TableValue = dtResultIndividual });

                        dtResultGeneral = LoadGridGeneralA69B(CLS_Enums_Info.LoadType.CargarGrid, TipoVerificacion, CLS_Enums_Info.OriginType.Todos, ref Ok, ref SqlCn);
                        if (!Ok)
                        {
                            throw new Exception();
                        }
                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDGENERALINICIO", TableValue = dtResultGeneral });

                        string FechaUltimaVerificacion = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69B, ref Ok);
                        if (!Ok)
                        {
                            throw new Exception();
                        }
                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CONTROLDATEVERIFICATION", StrValue = FechaUltimaVerificacion });

                        UltimaFechaDescarga(TipoVerificacion, ref Ok);
                        if (!Ok)
                        {
                            throw new Exception();
                        }

                        callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMAT" });
                    }
                    else
                    {
                        // Outside PreliminarDefinitivo, StyleType picks one grid style. That style
                        // also gets the DOF and NOT grids, their download dates and a 69B summary.
                        if (StyleType == CLS_Enums_Info.GeneralOrIndividual.General)
                        {
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo datos verificados del articulo 69B", MssgGral = "Por favor espere..." });

                            dtResultGeneral = LoadGridGeneralA69B(CLS_Enums_Info.LoadType.CargarGrid, TipoVerificacion, CLS_Enums_Info.OriginType.Todos, ref Ok, ref SqlCn);
                            if (!Ok)
                            {
                                throw new Exception();
                            }
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDGENERALINICIO", TableValue = dtResultGeneral });


                            string FechaUltimaVerificacion = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69B, ref Ok);
                            if (!Ok)
                            {
                                throw new Exception();
                            }
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CONTROLDATEVERIFICATION", StrValue = FechaUltimaVerificacion });

                            UltimaFechaDescarga(TipoVerificacion, ref Ok);
                            if (!Ok)
                            {
                                throw new Exception();
                            }

                            // The DOF and NOT last-download dates are read after the main one and
                            // before LOADFORMAT. A failure in either stops the load before any DOF
                            // or NOT grid is queried.
                            UltimaFechaDescargaDOF(TipoVerificacion, ref Ok);
                            if (!Ok)
                            {
                                throw new Exception();
                            }

                            UltimaFechaDescargaNOT(TipoVerificacion, ref Ok);
                            if (!Ok)
                            {
                                throw new Exception();
                            }


                            // Unlike the article 69 path, LOADFORMAT fires here before the DOF,
                            // NOT and summary grids are loaded.
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMAT" });

                            dtResultDOFGeneral = clsBLVerDOF.LoadGridDOFGeneralA69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, ref Ok, ref SqlCn);
                            if (!Ok)
                            {
                                throw new Exception();
                            }

                            // Each DOF or NOT grid is sent as a table event followed by its own
                            // format event.
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDDOF", TableValue = dtResultDOFGeneral });
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMATDOF" });

                            dtResultNotifGeneral = clsBLVerNOT.LoadGridNOTGeneralA69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, ref Ok, ref SqlCn);
                            if (!Ok)
                            {
                                throw new Exception();
                            }

                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDNOT", TableValue = dtResultNotifGeneral });
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMATNOT" });

                            // The summary is loaded last in this branch, after the DOF and NOT
                            // grids.
                            if (dtResumenGeneral != null) { dtResumenGeneral.Dispose(); }
                            dtResumenGeneral = LoadGridGeneralResumen69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, CLS_Enums_Info.GeneralOrIndividual.General, ref Ok, ref SqlCn);
                            if (!Ok)
                            {
                                throw new Exception();
                            }
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDRESUMEN", TableValue = dtResumenGeneral });
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMATRESUMEN" });

                        }
                        else
                        {
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Obteniendo datos verificados del articulo 69B", MssgGral = "Por favor espere..." });
                            // Same call as the PreliminarDefinitivo branch, but here no general
                            // grid follows.
                            dtResultIndividual = LoadGridIndividualA69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, TipoVerificacion, "", ref Ok, ref SqlCn);
                            if (!Ok)
                            {
                                throw new Exception();
                            }
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDINDIVIDUALINICIO", TableValue = dtResultIndividual });

                            string FechaUltimaVerificacion = UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69B, ref Ok);
                            if (!Ok)
                            {
                                throw new Exception();
                            }
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "CONTROLDATEVERIFICATION", StrValue = FechaUltimaVerificacion });

                            UltimaFechaDescarga(TipoVerificacion, ref Ok);
                            if (!Ok)
                            {
                                throw new Exception();
                            }

                            UltimaFechaDescargaDOF(TipoVerificacion, ref Ok);
                            if (!Ok)
                            {
                                throw new Exception();
                            }

                            UltimaFechaDescargaNOT(TipoVerificacion, ref Ok);
                            if (!Ok)
                            {
                                throw new Exception();
                            }


                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMAT" });

                            // The individual style calls the Individual loader variants and uses
                            // the step names LOADONGRIDINDIVIDUALDOF and LOADONGRIDINDIVIDUALNOT
                            // instead of LOADONGRIDDOF and LOADONGRIDNOT.
                            dtResultDOFIndividual = clsBLVerDOF.LoadGridDOFIndividualA69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, ref Ok, ref SqlCn);
                            if (!Ok)
                            {
                                throw new Exception();
                            }

                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDINDIVIDUALDOF", TableValue = dtResultDOFIndividual });
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMATDOF" });

                            dtResultNotifIndividual = clsBLVerNOT.LoadGridNOTIndividualA69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, ref Ok, ref SqlCn);
                            if (!Ok)
                            {
                                throw new Exception();
                            }

                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDINDIVIDUALNOT", TableValue = dtResultNotifIndividual });
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMATNOT" });

                            if (dtResumenGeneral != null) { dtResumenGeneral.Dispose(); }
                            // The summary loader receives Individual here and General in the
                            // branch above; that is the only difference between the two calls.
                            dtResumenGeneral = LoadGridGeneralResumen69B(Origen, CLS_Enums_Info.LoadType.CargarGrid, CLS_Enums_Info.GeneralOrIndividual.Individual, ref Ok, ref SqlCn);
                            if (!Ok)
                            {
                                throw new Exception();
                            }
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADONGRIDRESUMEN", TableValue = dtResumenGeneral });
                            callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFORMATRESUMEN" });
                        }
                    }
                }

                // Reached only when every step succeeded; a failure skips this event.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
            catch (Exception)
            {
                // The connection is closed before StopByError runs. Finally then closes it again,
                // which SqlConnection.Close allows on an already closed connection.
                SqlCn.Close();
                StopByError();
            }
            finally
            {
                SqlCn.Close();
            }
        }

        /// <summary>
        /// Carga la fecha en que se realizó la última descarga
        /// </summary>
        public virtual void UltimaFechaDescarga(CLS_Enums_Info.VerificationType VerficationType, ref bool _result)
        {
            // Errors are reported through the ref flag instead of being thrown. On any exception
            // the flag becomes false, an error prefixed with the method name is added, and no
            // LOADFECHADESCARGA event is fired.
            try
            {
                // Stays empty when the web service returns no table, no rows or a blank
                // FHA_Inicio, so the listener then receives an empty string.
                var StrData = "";
                CLS_BitacoraControl_LN_DAL clsDalBit = new CLS_BitacoraControl_LN_DAL();
                ValidateRFCNASA.ValidacionWebService clsWS = new ValidateRFCNASA.ValidacionWebService();

                // Local reads the date from the log data layer; every other verification type asks
                // the web service.
                if(VerficationType == CLS_Enums_Info.VerificationType.Local)
                {
                    //SE OBTIENE LA INFORMACIÓN DEL DÍA EN QUE SE REALIZÓ LA ÚLTIMA EJECUCIÓN DEL PROCESO BATCH
                    StrData = clsDalBit.UltimaFechaDescarga();
                }
                else
                {
                    DataTable dt = clsWS.GetDownloadSummaryHeader();
                    // Only the first row is read. The emptiness test on its text runs before the
                    // conversion, so a blank value is skipped instead of failing to parse.
                    if (dt != null && dt.Rows.Count > 0 && !string.IsNullOrEmpty(dt.Rows[0]["FHA_Inicio"].ToString()))
                    {
                        // The format uses a 12-hour clock with a designator. A start time of
                        // 14:05:09 renders as 02:05:09 PM in a culture whose PM designator is PM.
                        StrData = Convert.ToDateTime(dt.Rows[0]["FHA_Inicio"]).ToString("yyyy-MM-dd hh:mm:ss tt");
                    }
                }

                // Fired on both the local and the web service path, even when StrData is empty.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADFECHADESCARGA", StrValue = StrData });

                // The flag is set true only after the event has been fired.
                _result = true;
            }
            catch (Exception e)
            {
                _result = false;
                AddError(string.Format("UltimaFechaDescarga:{0}", e.Message));
            }
        }

        /// <summary>
        /// Método que inicia los procesos subsecuentes al desenlace de los eventos de los controles
        /// </summary>
        public virtual void SendMailArticle69(int IdBitacora, CLS_Enums_Info.ArticleType CurrentArticle, DataTable dt, string EmailTo, string EmailCC, DataTable _dtDOF = null, DataTable _dtNOT = null, DataTable _dtResumen = null)
        {
            try
            {
                // The flag is filled by SendMailArticle; false is turned into an exception so the
                // catch calls StopByError instead of Finish.
                bool Ok = true;
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWLOADING", MssgDet = "Enviando correo", MssgGral = "Por favor espere..." });
                // The callback and all optional tables go to SendMailArticle unchanged. The DOF,
                // NOT and summary tables stay null unless the caller supplies them.
                SendMailArticle(callback, IdBitacora, CurrentArticle, dt, EmailTo, EmailCC, ref Ok, _dtDOF, _dtNOT, _dtResumen);
                if (!Ok)
                {
                    throw new Exception();
                }
                // With AutoSend, Finish is called without the success text, so no sent-mail
                // message is passed.
                if (AutoSend)
                {
                    Finish();
                }
                else
                {
                    Finish("Correo enviado correctamente");
                }
            }
            catch (Exception)
            {
                StopByError();
            }
            finally
            {
                // Unlike LoadDefaultValuesA69, HIDELOADING is fired here in every case, including
                // after StopByError.
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDELOADING" });
            }
        }
        #endregion
    }
}
