namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.BusinessLayer.Download
{
    /// <summary>
    /// Book LN69BDOF: la lista descargada tal como la entrega el servidor de LORVAVEX.
    /// </summary>
    public class CLS_LN69BDOFBAL : CLS_LN69BListBAL
    {
        public const string BookName = "LN69BDOF";

        public CLS_LN69BDOFBAL()
            : base(BookName, "Tabla para almacenar los RFC de la lista 69-B publicada en el DOF que se descargan del servidor de LORVAVEX.")
        {
        }
    }
}
