// Stand-in for Pkcs12Store.Save(Stream, char[], SecureRandom, int), which PKCS12.SaveToPfx calls
// and no BouncyCastle release has. It hands on to the library's Save(Stream, char[], SecureRandom),
// so the library's own iteration count is written and the count asked for is not used.
using System.IO;
using Org.BouncyCastle.Security;

namespace Org.BouncyCastle.Pkcs
{
    public static class Pkcs12StoreExtensions
    {
        public static void Save(this Pkcs12Store store, Stream stream, char[] password, SecureRandom random, int minIterations)
        {
            store.Save(stream, password, random);
        }
    }
}
