/*
 * Reuses the whole window of xLNP010111 for the notifications list. It replaces only the process
 * name and description, the three CLS_DownloadBL calls and the last-log lookup.
 */
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Bitacoras;
using LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.EntityObjects.Process;

namespace BlackListsNET.Forms
{
    /// <summary>
    /// Download of the 69-B notifications list (BLAP): the window of xLNP010111 on
    /// CLS_DownloadBL.StartFormNotifications, StartNotifications and SendMailNOT, and on
    /// CLS_BitacoraNotificacionesBAL.GetIdLastBitacora.
    /// </summary>
    public partial class xLNP010112 : xLNP010111
    {
        public xLNP010112()
        {
            // Set after the base constructor's InitializeComponent, so Load shows this name in
            // FormNameBarStaticItem.
            this.Name = "xLNP010112";
            this.Text = "Descarga de Listas de Notificaciones";
        }

        protected override CLS_LorvavexProcess_Info GetProcess()
        {
            // base.GetProcess builds a new instance, so Id, PROCESSID and the flags stay as the
            // base set them.
            CLS_LorvavexProcess_Info info = base.GetProcess();
            info.NAME = "DescargaListasNOT";
            info.DESCRIPTION = "Descarga la lista de notificaciones 69B desde el servidor de Lorvavex";
            return info;
        }

        protected override void StartLastResult() => DownloadLN.StartFormNotifications();

        protected override void StartDownload() => DownloadLN.StartNotifications();

        protected override void SendMail(int IdBitacora, string To, string CC) => DownloadLN.SendMailNOT(IdBitacora, To, CC);

        protected override int GetIdLastBitacora() => new CLS_BitacoraNotificacionesBAL().GetIdLastBitacora();
    }
}
