// Stand-in for the maker's platform (LORVAVEX.PROCNASA.Classes): the platform's user.
namespace LORVAVEX.PROCNASA.Classes
{
    public class CLS_USUARIO
    {
        public string Login { get; set; }
        public string Iniciales { get; set; }
    }
}
