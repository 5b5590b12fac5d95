/*
 * Answers requests from a ServerZero client and defines the list kinds and callback delegate
 * shared by this partial class. Client_OnResquest creates a response tied to the request's Id and
 * fills it according to the request type. For a step request it reports the current NumeroPaso and
 * DescripcionPaso. It then stamps the UTC time and sends the response back through S0Client.
 */
using System;
using System.Data.SqlClient;

using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.GeneralConfig;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;

namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process
{
    public partial class CLS_VerificationLNBL
    {
        public enum ListType
        {
            Art69 = 0,
            Art69B = 1,
        }

        public delegate void Callback(object sender, LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo e); // delegado personalizado

        private void Client_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {
            // The response carries e.Id so the server can match it to the request it answers.
            CLS_ServerZeroClient.Response _response = new CLS_ServerZeroClient.Response(e.Id);
            switch (e.ResquestType)
            {
                case CLS_ServerZeroClient.eRequestType.SendStep:
                    _response.OK = true;
                    // For example, NumeroPaso "1" and DescripcionPaso "Carga" give "1: Carga".
                    _response.Description = NumeroPaso + ": " + DescripcionPaso;
                    _response.Data = NumeroPaso;
                    break;
                case CLS_ServerZeroClient.eRequestType.StartProcess:
                    _response.OK = true;
                    _response.Description = "Proceso iniciado por ServerZero";
                    break;
                case CLS_ServerZeroClient.eRequestType.CancelProcess:
                    _response.OK = true;
                    _response.Description = "Proceso cancelado por ServerZero";
                    break;
                case CLS_ServerZeroClient.eRequestType.CloseClient:
                    _response.OK = true;
                    _response.Description = "Cerrado por ServerZero";
                    break;
                // Unknown request types are still answered, but OK and Description are not set.
                default:
                    break;
            }
            _response.ResponseDate = DateTime.UtcNow;
            S0Client.SendResponse(_response);
        }
    }
}
