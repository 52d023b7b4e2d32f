/*
 * Holds the object identifier strings that PKCS12.ChangeCsp uses when it rebuilds a store.
 */
namespace SelnoNor.Helpers
{
    public static class Oid
    {
        /// <summary>
        /// ChangeCsp uses this for both the key and certificate algorithms of the new store.
        /// </summary>
        public const string KeyTripleDESOid = "1.2.840.113549.1.12.1.3";
        /// <summary>
        /// ChangeCsp gives this key bag attribute the target CSP name as a BMP string.
        /// </summary>
        public const string ProviderNameAttr = "1.3.6.1.4.1.311.17.1";
    }
}
