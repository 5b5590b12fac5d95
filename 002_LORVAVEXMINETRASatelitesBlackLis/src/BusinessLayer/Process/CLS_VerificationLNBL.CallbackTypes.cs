/*
 * Answers ServerZero status requests for CLS_VerificationLNBL and declares the Callback delegate
 * and ListType enum used with it. It reads the class's NumeroPaso, DescripcionPaso and S0Client
 * members.
 */
using System;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Notificaciones;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.DataLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Verification;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Common;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
public partial class CLS_VerificationLNBL
{
#region SERVER0

    /// <summary>
    /// Replies to each request under its Id. Step returns "NumeroPaso: DescripcionPaso" with
    /// NumeroPaso as Data; for example, step "2" described as "Descarga" gives "2: Descarga" and
    /// Data "2". Start, Cancel and Close are only acknowledged, and any other type is sent with the
    /// response's default values.
    /// </summary>
    private void Client_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
    {
        CLS_ServerZeroClient.Response r = new CLS_ServerZeroClient.Response(e.Id);

        switch (e.ResquestType)
        {
            case CLS_ServerZeroClient.eRequestType.Step:
                r.OK = true;
                r.Description = NumeroPaso + ": " + DescripcionPaso;
                r.Data = NumeroPaso;
                break;
            case CLS_ServerZeroClient.eRequestType.Start:
                r.OK = true;
                r.Description = "Proceso iniciado por ServerZero";
                break;
            case CLS_ServerZeroClient.eRequestType.Cancel:
                r.OK = true;
                r.Description = "Proceso cancelado por ServerZero";
                break;
            case CLS_ServerZeroClient.eRequestType.Close:
                r.OK = true;
                r.Description = "Cerrado por ServerZero";
                break;
        }

        // Set after the switch so every reply carries a UTC timestamp, whichever branch ran.
        r.ResponseDate = DateTime.UtcNow;
        S0Client.SendResponse(r);
    }

    #endregion SERVER0

    /// <summary>
    /// Handler shape for background progress messages of type CLS_BackgroundResponseInfo.
    /// </summary>
    public delegate void Callback(object sender, CLS_BackgroundResponseInfo e);

    public enum ListType
    {
        Art69,
        Art69B
    }
}
}
