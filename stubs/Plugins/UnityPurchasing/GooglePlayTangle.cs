// Stands in for the obfuscated Google Play key file that Unity IAP generates into a game: no key is held here.
namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
