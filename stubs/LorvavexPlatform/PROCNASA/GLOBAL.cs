// Stand-in for the maker's platform (LORVAVEX.PROCNASA): the process-wide state that the host
// sets up before it runs a satellite. Only the members this project uses.
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;

namespace LORVAVEX.PROCNASA
{
    public static class GLOBAL
    {
        /// <summary>Settings of the current project (connection strings and database names).</summary>
        public static CLS_Config99 CONFIG { get; set; }
        /// <summary>Settings of the corporate database.</summary>
        public static CLS_ConfigCorp CONFIG_CORP { get; set; }
        /// <summary>The user logged in.</summary>
        public static CLS_USUARIO gUsuario { get; set; }
    }
}
