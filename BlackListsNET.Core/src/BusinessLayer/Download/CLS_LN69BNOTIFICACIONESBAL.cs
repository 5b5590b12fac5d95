namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Download
{
    /// <summary>
    /// Book LN69BNOTIFICACIONES: la lista descargada tal como la entrega el servidor de LORVAVEX.
    /// </summary>
    public class CLS_LN69BNOTIFICACIONESBAL : CLS_LN69BListBAL
    {
        public const string BookName = "LN69BNOTIFICACIONES";

        public CLS_LN69BNOTIFICACIONESBAL()
            : base(BookName, "Tabla para almacenar los RFC de las notificaciones del 69-B que se descargan del servidor de LORVAVEX.")
        {
        }
    }
}
