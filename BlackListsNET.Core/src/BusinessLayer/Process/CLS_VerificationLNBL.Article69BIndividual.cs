namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using LORVAVEX.PROCNASA.BackgroundTask;
	using LORVAVEX.PROCNASA.DataAccess;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
	using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;

	public partial class CLS_VerificationLNBL
	{
		/// <summary>
		/// Returns nothing: results are kept in dtResultIndividual, dtResultDOFIndividual,
		/// dtResultNotifIndividual and dtResumenGeneral, and each is also pushed through
		/// callback.FireEvent. Origen, RFCs, TipoVerificacion, SaveInvoiceV and InvoiceModule are
		/// passed unchanged to the RFC verification of every list.
		/// </summary>
		public virtual void ValidateIndividualArticulo69B(CLS_Enums_Info.OriginType Origen, string RFCs, CLS_Enums_Info.VerificationType TipoVerificacion, CLS_Enums_Info.SaveInvoiceTotals SaveInvoiceV, CLS_Enums_Info.InvoicesModule InvoiceModule)
		{
			CLS_VerificationDOFBL verificationDOFBL = new CLS_VerificationDOFBL();
			CLS_DownloadBL downloadBL = new CLS_DownloadBL(this.IDProcess_SZ);
			CLS_VerificationBAL verificationBAL = new CLS_VerificationBAL();
			CLS_VerificationNotificationsBL verificationNotificationsBL = new CLS_VerificationNotificationsBL();
			string processKey = string.Empty;
			int bitacoraDOFId = 0;
			int bitacoraNotifId = 0;
			// The connection is opened before the try blocks and handed by ref to each helper,
			// because SQL Server # temp tables exist only within the session that created them.
			// The select of #RESULT_I_SAT69B further down depends on this.
			SqlConnection sqlConnection = new SqlConnection(this.ConnectionString);
			sqlConnection.Open();
			// Joins the clock parts with no padding or separators, so hour 9, minute 5, second 7
			// contribute "957". The same key goes to every bitacora call and to each
			// sub-verification, which groups all records of this run under one key.
			processKey = string.Format("{0}{1}{2}{3}{4}{5}{6}", new object[]
			{
				DateTime.Now.Year,
				DateTime.Now.Month,
				DateTime.Now.Day,
				DateTime.Now.Hour,
				DateTime.Now.Minute,
				DateTime.Now.Second,
				DateTime.Now.Millisecond
			});
			// NumeroPaso and DescripcionPaso are reassigned before each stage, so after an
			// exception they still name the last stage that was reached.
			this.NumeroPaso = "1";
			this.DescripcionPaso = "Inciando bitacora.";
			// Opens the Article 69B bitacora record with id 0, an empty status and no totals. The
			// returned id is stored in BitacoraId, reused for the "OK" update after totals are
			// computed, and reported in the finally block.
			this.BitacoraId = verificationBAL.GuardarBitacoraVerificacion(0, "", "VerificacionIndividual", CLS_Enums_Info.ArticleType.Articulo69B, null, 0, null, this.OriginVer, false, processKey);
			try
			{
				// Each failure below records its message and throws a bare Exception, which this
				// catch turns into StopByError. Finish is reached only when every stage succeeds,
				// and the outer finally runs in both cases.
				try
				{
					DataTable totalsArt69B = new DataTable();
					DataTable totalsDOF = new DataTable();
					DataTable totalsNotif = new DataTable();
					// The callees receive this flag by ref and set it to false on failure. It is
					// tested right after each call, and a single false ends the run.
					bool success = true;
					string layoutArt69B = string.Empty;
					string layoutDOF = string.Empty;
					string layoutNotif = string.Empty;
					this.NumeroPaso = "2";
					this.DescripcionPaso = "Descargar layout de configuracion del Book RFCArticulo69B.";
					// SHOWLOADING events only update the progress message shown to the user. They
					// carry no data.
					this.callback.FireEvent(new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Obteniendo configuración de Art69B",
						MssgGral = "Por favor espere..."
					});
					// The Article 69B layout is kept and later checked against the LN69B book in
					// step 3.
					layoutArt69B = downloadBL.DownloadLayout(CLS_DownloadBL.ListType.Art69B, ref success);
					if (!success)
					{
						this.AddError(string.Concat(downloadBL.ErrorList));
						throw new Exception();
					}
					if (this.OriginVer == CLS_Enums_Info.OriginVerification.Todos)
					{
						this.NumeroPaso = "2.1";
						this.DescripcionPaso = "Descargar layout de configuracion del Book RFCDOF69B.";
						this.callback.FireEvent(new CLS_BackgroundResponseInfo
						{
							StepCustom = "SHOWLOADING",
							MssgDet = "Obteniendo configuración de DOF69B",
							MssgGral = "Por favor espere..."
						});
						layoutDOF = downloadBL.DownloadLayoutDOF(CLS_DownloadBL.ListType.Art69B, ref success);
						if (!success)
						{
							this.AddError(string.Concat(downloadBL.ErrorList));
							throw new Exception();
						}
						this.NumeroPaso = "2.2";
						this.DescripcionPaso = "Descargar layout de configuracion del Book RFCNotificaciones69B.";
						this.callback.FireEvent(new CLS_BackgroundResponseInfo
						{
							StepCustom = "SHOWLOADING",
							MssgDet = "Obteniendo configuración de RFCNotificaciones69B",
							MssgGral = "Por favor espere..."
						});
						layoutNotif = downloadBL.DownloadLayoutNotifications(CLS_DownloadBL.ListType.Art69B, ref success);
						if (!success)
						{
							this.AddError(string.Concat(downloadBL.ErrorList));
							throw new Exception();
						}
					}
					this.NumeroPaso = "3";
					this.DescripcionPaso = "Verificar estructura Book RFCArticulo69B.";
					this.callback.FireEvent(new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Verificando Estructura Book Articulo 69B...",
						MssgGral = "Por favor espere..."
					});
					// Each book is checked in two parts: first the book by name, then its LN book
					// against the layout downloaded in step 2.
					downloadBL.ValidateBookArticulos69And69B("RFCArticulo69B", ref success);
					if (!success)
					{
						this.AddError(string.Concat(downloadBL.ErrorList));
						throw new Exception();
					}
					this.callback.FireEvent(new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Verificando Estructura Book LN69...",
						MssgGral = "Por favor espere..."
					});
					// Unlike most failures, a failure here throws without copying
					// downloadBL.ErrorList into the errors.
					downloadBL.ValidateBookLN(layoutArt69B, "LN69B", ref success);
					if (!success)
					{
						throw new Exception();
					}
					if (this.OriginVer == CLS_Enums_Info.OriginVerification.Todos)
					{
						this.NumeroPaso = "3.1";
						this.DescripcionPaso = "Verificar estructura Book RFCDOF69B.";
						this.callback.FireEvent(new CLS_BackgroundResponseInfo
						{
							StepCustom = "SHOWLOADING",
							MssgDet = "Verificando Estructura Book RFCDOF69B...",
							MssgGral = "Por favor espere..."
						});
						downloadBL.ValidateBookArticulos69And69B("RFCDOF69B", ref success);
						if (!success)
						{
							this.AddError(string.Concat(downloadBL.ErrorList));
							throw new Exception();
						}
						this.callback.FireEvent(new CLS_BackgroundResponseInfo
						{
							StepCustom = "SHOWLOADING",
							MssgDet = "Verificando Estructura Book LN69BDOF...",
							MssgGral = "Por favor espere..."
						});
						downloadBL.ValidateBookLN(layoutDOF, "LN69BDOF", ref success);
						if (!success)
						{
							throw new Exception();
						}
						this.NumeroPaso = "3.2";
						this.DescripcionPaso = "Verificar estructura Book RFCNotificaciones69B.";
						this.callback.FireEvent(new CLS_BackgroundResponseInfo
						{
							StepCustom = "SHOWLOADING",
							MssgDet = "Verificando Estructura Book RFCNotificaciones69B...",
							MssgGral = "Por favor espere..."
						});
						downloadBL.ValidateBookArticulos69And69B("RFCNotificaciones69B", ref success);
						if (!success)
						{
							this.AddError(string.Concat(downloadBL.ErrorList));
							throw new Exception();
						}
						this.callback.FireEvent(new CLS_BackgroundResponseInfo
						{
							StepCustom = "SHOWLOADING",
							MssgDet = "Verificando Estructura Book LN69BNOTOFICACIONES...",
							MssgGral = "Por favor espere..."
						});
						downloadBL.ValidateBookLN(layoutNotif, "LN69BNOTIFICACIONES", ref success);
						if (!success)
						{
							throw new Exception();
						}
					}
					this.NumeroPaso = "4";
					this.DescripcionPaso = "Verificar procedimiento almacenado articulo 69B.";
					downloadBL.ValidateStoreProcedure("RFCArticulo69B", ref success);
					if (!success)
					{
						this.AddError(string.Concat(downloadBL.ErrorList));
						throw new Exception();
					}
					if (this.OriginVer == CLS_Enums_Info.OriginVerification.Todos)
					{
						this.NumeroPaso = "4.1";
						this.DescripcionPaso = "Verificar procedimiento almacenado RFC DOF 69B.";
						downloadBL.ValidateStoreProcedure("RFCDOF69B", ref success);
						if (!success)
						{
							this.AddError(string.Concat(downloadBL.ErrorList));
							throw new Exception();
						}
						this.NumeroPaso = "4.2";
						this.DescripcionPaso = "Verificar procedimiento almacenado RFC Notificaciones 69B.";
						downloadBL.ValidateStoreProcedure("RFCNotificaciones69B", ref success);
						if (!success)
						{
							this.AddError(string.Concat(downloadBL.ErrorList));
							throw new Exception();
						}
					}
					this.NumeroPaso = "5";
					this.DescripcionPaso = "Verificando RFCs en articulo 69B.";
					this.callback.FireEvent(new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Verificando RFC SAT...",
						MssgGral = "Por favor espere..."
					});
					// Calls the overload that does the actual RFC verification on the shared
					// connection under BitacoraId and processKey. It reports failure through
					// success rather than by throwing.
					string textVerificAuxiliar = this.ValidateIndividualArticulo69B(Origen, RFCs, TipoVerificacion, ref success, ref sqlConnection, this.BitacoraId, SaveInvoiceV, InvoiceModule, this.OriginVer, processKey);
					if (!success)
					{
						throw new Exception();
					}
					// resultTable is assigned only in step 6, from #RESULT_I_SAT69B.
					DataTable resultTable;
					try
					{
						// The DAL call is wrapped so that its exception message is recorded with
						// the method name as prefix, then sent down the same success/throw path as
						// the other failures.
						totalsArt69B = this.VerificationDAL.CalculateTotalsCheck(Origen, this.ArtType, CLS_Enums_Info.GeneralOrIndividual.Individual, sqlConnection);
					}
					catch (Exception ex)
					{
						success = false;
						this.AddError(string.Format("VerificationDAL.CalculateTotalsCheck:{0}", ex.Message));
					}
					if (!success)
					{
						throw new Exception();
					}
					try
					{
						// Completes the record opened before the try: it passes "OK", the computed
						// totals and the existing BitacoraId instead of 0.
						verificationBAL.GuardarBitacoraVerificacion(0, "OK", "VerificacionIndividual", CLS_Enums_Info.ArticleType.Articulo69B, totalsArt69B, this.BitacoraId, null, this.OriginVer, false, processKey);
					}
					catch (Exception ex2)
					{
						success = false;
						this.AddError(string.Format("VerificacionBAL.GuardarBitacoraVerificacion:{0}", ex2.Message));
					}
					if (!success)
					{
						throw new Exception();
					}
					if (this.OriginVer == CLS_Enums_Info.OriginVerification.Todos)
					{
						try
						{
							// DOF 69B gets its own bitacora record, handled the same way: open
							// with id 0, verify, compute totals, then update with "OK" under the
							// returned id.
							bitacoraDOFId = verificationBAL.GuardarBitacoraVerificacion(0, "", "VerificacionIndividual", CLS_Enums_Info.ArticleType.DOF69B, null, 0, null, this.OriginVer, false, processKey);
						}
						catch (Exception ex3)
						{
							success = false;
							this.AddError(string.Format("VerificacionBAL.GuardarBitacoraVerificacion:{0}", ex3.Message));
						}
						if (!success)
						{
							throw new Exception();
						}
						this.NumeroPaso = "5.1";
						this.DescripcionPaso = "Verificando RFCs en DOF 69B.";
						this.callback.FireEvent(new CLS_BackgroundResponseInfo
						{
							StepCustom = "SHOWLOADING",
							MssgDet = "Verificando RFC DOF A69B...",
							MssgGral = "Por favor espere..."
						});
						CLS_VerificationDOFBL dofVerification = new CLS_VerificationDOFBL();
						dofVerification.ValidateIndividualDOF69B(Origen, RFCs, TipoVerificacion, ref success, ref sqlConnection, bitacoraDOFId, SaveInvoiceV, InvoiceModule, this.OriginVer, processKey);
						if (!success)
						{
							throw new Exception();
						}
						try
						{
							totalsDOF = this.VerificationDAL.CalculateTotalsCheck(Origen, CLS_Enums_Info.ArticleType.DOF69B, CLS_Enums_Info.GeneralOrIndividual.Individual, sqlConnection);
						}
						catch (Exception ex4)
						{
							success = false;
							this.AddError(string.Format("VerificationDAL.CalculateTotalsCheck:{0}", ex4.Message));
						}
						if (!success)
						{
							throw new Exception();
						}
						try
						{
							verificationBAL.GuardarBitacoraVerificacion(0, "OK", "VerificacionIndividual", CLS_Enums_Info.ArticleType.DOF69B, totalsDOF, bitacoraDOFId, null, this.OriginVer, false, processKey);
						}
						catch (Exception ex5)
						{
							success = false;
							this.AddError(string.Format("VerificacionBAL.GuardarBitacoraVerificacion:{0}", ex5.Message));
						}
						if (!success)
						{
							throw new Exception();
						}
						try
						{
							// Notificaciones 69B repeats that sequence with its own id,
							// bitacoraNotifId. Any failure stops the run before its totals are
							// written.
							bitacoraNotifId = verificationBAL.GuardarBitacoraVerificacion(0, "", "VerificacionIndividual", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, null, 0, null, this.OriginVer, false, processKey);
						}
						catch (Exception ex6)
						{
							success = false;
							this.AddError(string.Format("VerificacionBAL.GuardarBitacoraVerificacion:{0}", ex6.Message));
						}
						if (!success)
						{
							throw new Exception();
						}
						this.NumeroPaso = "5.2";
						this.DescripcionPaso = "Verificando RFCs en Notificaciones 69B.";
						this.callback.FireEvent(new CLS_BackgroundResponseInfo
						{
							StepCustom = "SHOWLOADING",
							MssgDet = "Verificando RFC Notificaiones A69B...",
							MssgGral = "Por favor espere..."
						});
						CLS_VerificationNotificationsBL notificationsVerification = new CLS_VerificationNotificationsBL();
						notificationsVerification.ValidateIndividualNOT69B(Origen, RFCs, TipoVerificacion, ref success, ref sqlConnection, bitacoraNotifId, SaveInvoiceV, InvoiceModule, this.OriginVer, processKey);
						if (!success)
						{
							throw new Exception();
						}
						try
						{
							totalsNotif = this.VerificationDAL.CalculateTotalsCheck(Origen, CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, CLS_Enums_Info.GeneralOrIndividual.Individual, sqlConnection);
						}
						catch (Exception ex7)
						{
							success = false;
							this.AddError(string.Format("VerificationDAL.CalculateTotalsCheck:{0}", ex7.Message));
						}
						if (!success)
						{
							throw new Exception();
						}
						try
						{
							verificationBAL.GuardarBitacoraVerificacion(0, "OK", "VerificacionIndividual", CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, totalsNotif, bitacoraNotifId, null, this.OriginVer, false, processKey);
						}
						catch (Exception ex8)
						{
							success = false;
							this.AddError(string.Format("VerificacionBAL.GuardarBitacoraVerificacion:{0}", ex8.Message));
						}
						if (!success)
						{
							throw new Exception();
						}
					}
					this.NumeroPaso = "6";
					this.DescripcionPaso = "Cargando resultados articulo 69B.";
					this.callback.FireEvent(new CLS_BackgroundResponseInfo
					{
						StepCustom = "SHOWLOADING",
						MssgDet = "Obteniendo resultados de verificacion",
						MssgGral = "Por favor espere..."
					});
					// The temp result table must be built on this connection before the select
					// below reads #RESULT_I_SAT69B from it.
					this.CreatetableTMP(CLS_Enums_Info.ArticleType.Articulo69B, ref success, ref sqlConnection);
					if (!success)
					{
						throw new Exception();
					}
					resultTable = SqlHelper.ExecuteDatatable("select * from #RESULT_I_SAT69B", sqlConnection);
					// The previous run's table is disposed before the field is replaced, so
					// repeated runs do not keep the old tables.
					if (this.dtResultIndividual != null)
					{
						this.dtResultIndividual.Dispose();
					}
					this.dtResultIndividual = this.LoadGridIndividualA69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, TipoVerificacion, "", ref success, ref sqlConnection);
					if (!success)
					{
						throw new Exception();
					}
					this.callback.FireEvent(new CLS_BackgroundResponseInfo
					{
						StepCustom = "LOADONGRIDINDIVIDUALINICIO",
						TableValue = this.dtResultIndividual
					});

					if (this.OriginVer == CLS_Enums_Info.OriginVerification.Todos)
					{
						this.NumeroPaso = "6.1";
						this.DescripcionPaso = "Cargando resultados DOF 69B.";
						if (this.dtResultDOFIndividual != null)
						{
							this.dtResultDOFIndividual.Dispose();
						}
						// For DOF and Notificaciones the old table is disposed first, then the
						// temp table is built, then the grid is loaded from it.
						this.CreatetableTMP(CLS_Enums_Info.ArticleType.DOF69B, ref success, ref sqlConnection);
						if (!success)
						{
							throw new Exception();
						}
						this.dtResultDOFIndividual = verificationDOFBL.LoadGridDOFIndividualA69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, ref success, ref sqlConnection);
						if (!success)
						{
							throw new Exception();
						}
						this.callback.FireEvent(new CLS_BackgroundResponseInfo
						{
							StepCustom = "LOADONGRIDINDIVIDUALDOF",
							TableValue = this.dtResultDOFIndividual
						});
						this.NumeroPaso = "6.2";
						this.DescripcionPaso = "Cargando resultados Notificaciones 69B.";
						if (this.dtResultNotifIndividual != null)
						{
							this.dtResultNotifIndividual.Dispose();
						}
						this.CreatetableTMP(CLS_Enums_Info.ArticleType.NOTIFICACIONES69B, ref success, ref sqlConnection);
						if (!success)
						{
							throw new Exception();
						}
						this.dtResultNotifIndividual = verificationNotificationsBL.LoadGridNOTIndividualA69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, ref success, ref sqlConnection);
						if (!success)
						{
							throw new Exception();
						}
						this.callback.FireEvent(new CLS_BackgroundResponseInfo
						{
							StepCustom = "LOADONGRIDINDIVIDUALNOT",
							TableValue = this.dtResultNotifIndividual
						});
						this.NumeroPaso = "6.3";
						this.DescripcionPaso = "Cargando Resumen";
						if (this.dtResumenGeneral != null)
						{
							this.dtResumenGeneral.Dispose();
						}
						this.dtResumenGeneral = this.LoadGridGeneralResumen69B(Origen, CLS_Enums_Info.LoadType.CargarGridVericacion, CLS_Enums_Info.GeneralOrIndividual.Individual, ref success, ref sqlConnection);
						if (!success)
						{
							throw new Exception();
						}
						this.callback.FireEvent(new CLS_BackgroundResponseInfo
						{
							StepCustom = "LOADONGRIDRESUMEN",
							TableValue = this.dtResumenGeneral
						});
					}
					this.NumeroPaso = "7";
					this.DescripcionPaso = "Obteniendo fechas actualizadas de verificacion articulo 69B.";
					// The last verification date text is read after the bitacora updates and sent
					// to the caller as CONTROLDATEVERIFICATION.
					string lastVerification = this.UltimaVerificacion(CLS_Enums_Info.ArticleType.Articulo69B, ref success);
					if (!success)
					{
						throw new Exception();
					}
					this.callback.FireEvent(new CLS_BackgroundResponseInfo
					{
						StepCustom = "CONTROLDATEVERIFICATION",
						StrValue = lastVerification
					});
					try
					{
						// Temp tables are dropped one at a time in a fixed order. If one drop
						// fails, the rest are skipped and the run ends in StopByError even though
						// the grids were already sent.
						verificationBAL.ValidateAndDeleteTableTEMP("#RFCs");
					}
					catch (Exception ex9)
					{
						success = false;
						this.AddError(string.Format("VerificacionBAL.ValidateAndDeleteTableTEMP:{0}", ex9.Message));
					}
					if (!success)
					{
						throw new Exception();
					}
					try
					{
						verificationBAL.ValidateAndDeleteTableTEMP("#LN69B_TMP");
					}
					catch (Exception ex10)
					{
						success = false;
						this.AddError(string.Format("VerificacionBAL.ValidateAndDeleteTableTEMP:{0}", ex10.Message));
					}
					if (!success)
					{
						throw new Exception();
					}
					try
					{
						verificationBAL.ValidateAndDeleteTableTEMP("#LN69BDOF_TMP");
					}
					catch (Exception ex11)
					{
						success = false;
						this.AddError(string.Format("VerificacionBAL.ValidateAndDeleteTableTEMP:{0}", ex11.Message));
					}
					if (!success)
					{
						throw new Exception();
					}
					try
					{
						verificationBAL.ValidateAndDeleteTableTEMP("#LN69BNOTIFICACIONES_TMP");
					}
					catch (Exception ex12)
					{
						success = false;
						this.AddError(string.Format("VerificacionBAL.ValidateAndDeleteTableTEMP:{0}", ex12.Message));
					}
					if (!success)
					{
						throw new Exception();
					}
					// Email is sent only when AutoSend is set, and only after every earlier stage
					// has succeeded.
					if (this.AutoSend)
					{
						this.NumeroPaso = "8";
						this.DescripcionPaso = "Envio de correo electrónico.";
						this.SendResult();
					}
					// Reached only when no stage threw, so the success message never follows a
					// StopByError.
					this.Finish("Proceso finalizado correctamente");
				}
				catch (Exception)
				{
					// The caught exception is discarded; the error details come from the AddError
					// calls made before each throw.
					this.StopByError();
				}
			}
			finally
			{
				// Runs on both success and failure: it clears the 69B data tables, closes the
				// connection (ending the session that owns the # temp tables) and always reports
				// BitacoraId to the caller.
				this.DeleteDatatableTemp69B();
				sqlConnection.Close();
				this.callback.FireEvent(new CLS_BackgroundResponseInfo
				{
					StepCustom = "IDBITACORA",
					IntValue = this.BitacoraId
				});
			}

		}
	}

}
