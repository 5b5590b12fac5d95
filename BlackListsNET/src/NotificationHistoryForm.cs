using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Process;

namespace BlackListsNET.Forms
{
    /// <summary>
    /// Historial Archivos NOT.: the DOF history form over the letters of the 69-B notifications,
    /// listed and downloaded through CLS_VerificationNotificationsBL. Opening a letter's URL is the
    /// same for both lists.
    /// </summary>
    public class NotificationHistoryForm : DofHistoryForm
    {
        private CLS_VerificationNotificationsBL OficiosNOT;

        public NotificationHistoryForm()
        {
            Name = "NotificationHistoryForm";
            Text = "Historial Archivos NOT.";
        }

        protected override void CargarLista()
        {
            if (OficiosNOT == null)
            {
                OficiosNOT = new CLS_VerificationNotificationsBL(GetProcess(), "");
                OficiosNOT.OnCallback += Oficios_OnCallback;
            }
            OficiosNOT.LoadListURLNotifications();
        }

        protected override void Descargar(string Carpeta)
        {
            OficiosNOT.DownLoadURLsNOT(Seleccion, Carpeta);
        }
    }
}
