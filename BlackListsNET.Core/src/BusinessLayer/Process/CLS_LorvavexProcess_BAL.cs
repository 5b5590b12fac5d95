namespace LORVAVEX.MINETRA.Satelites.BlackListsNET.Core.Business.Process
{
    /// <summary>
    /// Negocio de los procesos LORVAVEX (CLS_LorvavexProcess_Info). Los procesos del módulo lo
    /// crean antes de armar su información de proceso; no tiene operaciones propias.
    /// </summary>
    public class CLS_LorvavexProcess_BAL
    {
    }
}
