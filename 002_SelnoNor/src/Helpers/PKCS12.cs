using System.IO;
using System.Linq;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Collections;

namespace SelnoNor.Helpers
{
    /// <summary>
    /// Builds copies of bundles in which every private key carries the requested provider name,
    /// leaving certificates as they are.
    /// </summary>
    public static class PKCS12
    {
        /// <summary>
        /// Changes CSP of container.
        /// </summary>
        public static Pkcs12Store ChangeCsp(Pkcs12Store pkcs12Store, string targetCsp)
        {
            // Create new store
            Pkcs12Store store = new Pkcs12StoreBuilder()
                .SetKeyAlgorithm(new DerObjectIdentifier(Oid.KeyTripleDESOid))
                .SetCertAlgorithm(new DerObjectIdentifier(Oid.KeyTripleDESOid))
                .SetUseDerEncoding(true)
                .Build();

            // Enumerate current store aliases
            foreach (string alias in pkcs12Store.Aliases)
            {
                // Only key entries carry a provider attribute, so other aliases are copied
                // unchanged.
                if (pkcs12Store.IsKeyEntry(alias))
                {
                    // Get key entry
                    AsymmetricKeyEntry key = pkcs12Store.GetKey(alias);

                    // Create new list of attributes
                    LinkedDictionary linkedDictionary = new LinkedDictionary();

                    // Tracks whether an existing provider attribute was overwritten, so exactly
                    // one is present afterwards.
                    bool replaced = false;

                    // Replace provider name
                    foreach (string attributeName in key.BagAttributeKeys)
                    {
                        // Replacing in place keeps the attribute order of the source bag.
                        if(attributeName == Oid.ProviderNameAttr)
                        {
                            replaced = true;
                            AddProvider(targetCsp, linkedDictionary);
                        }
                        else
                        {
                            // Other bag attributes, such as the friendly name, are carried over
                            // with the same values.
                            linkedDictionary.Add(attributeName, key[attributeName]);
                        }
                    }

                    // Provider name attribute was not found - add it at the end of the list
                    if(!replaced)
                    {
                        // Keys without a provider attribute still receive one, so every key in the
                        // result names the target provider.
                        AddProvider(targetCsp, linkedDictionary);
                    }

                    // Add key values back
                    store.SetKeyEntry(alias, new AsymmetricKeyEntry(key.Key, linkedDictionary), pkcs12Store.GetCertificateChain(alias));
                }
                else
                {
                    // Just copy certificate
                    store.SetCertificateEntry(alias, pkcs12Store.GetCertificate(alias));
                }
            }

            // Return new container
            return store;
        }

        private static void AddProvider(string targetCsp, LinkedDictionary linkedDictionary)
        {
            // The provider name is stored as a BMP (UTF-16) string.
            linkedDictionary.Add(Oid.ProviderNameAttr, new DerBmpString(targetCsp));
        }

        /// <summary>
        /// Loads PFX file from the path specified.
        /// </summary>
        /// <param name="fileName">PFX file path.</param>
        /// <param name="password">Password.</param>
        /// <returns>Pkcs12Store containing the PFX.</returns>
        public static Pkcs12Store LoadPfx(string fileName, string password)
        {
            // Open file stream
            using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Load PFX into memory
                var store = new Pkcs12StoreBuilder().Build();
                // The password is passed as its characters.
                store.Load(file, password.ToArray());

                return store;
            }
        }

        /// <summary>
        /// Saves Pkcs12Store into PFX file.
        /// </summary>
        /// <param name="minIterations">2000 by default (should be sufficient for most)</param>
        public static void SaveToPfx(Pkcs12Store store, string password, string path, int minIterations = 2000)
        {
            // The store is saved to memory first because the bytes must be re-encoded before
            // writing.
            using (MemoryStream ms = new MemoryStream())
            {
                // A fresh random source gives new salts, and minIterations sets the key-derivation
                // iteration count.
                store.Save(ms, password.ToCharArray(), new SecureRandom(), minIterations);
                // Re-encodes with definite lengths; the password is needed to recompute the
                // integrity MAC over the re-encoded content.
                File.WriteAllBytes(path, Pkcs12Utilities.ConvertToDefiniteLength(ms.ToArray(), password.ToArray()));
            }
        }
    }
}
