// Stand-in for the maker's platform (LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects): a
// satellite program registered in the platform.
namespace LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects
{
    public class CLS_SatelliteInfo
    {
        public string Name { get; set; }
    }
}
