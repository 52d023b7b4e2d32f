/*
 * Tests the PKCS12 helpers and the main view model on a PFX built in code with BouncyCastle.
 * CreatePfx writes two key entries and one certificate-only entry into a per-test temporary
 * folder. The first test loads that file, runs ChangeCsp, saves and reloads, then checks every
 * key's provider attribute and what must stay unchanged. The second test checks when the command
 * is enabled and how the password test answers.
 */
using System;
using System.IO;
using System.Linq;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;
using SelnoNor.Helpers;
using SelnoNor.ViewModels;
using Xunit;

// Every view model sets the one LocalizeDictionary culture, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelnoNor.Tests
{
    public class OpenAndChangeCspTests : IDisposable
    {
        /// <summary>
        /// The same password writes the input file, reads it back and protects the output, so the
        /// reload after saving must succeed with it.
        /// </summary>
        private const string Password = "secret1";
        /// <summary>
        /// The attribute id under which the friendly name is stored; the test later checks that
        /// this attribute survives ChangeCsp.
        /// </summary>
        private const string FriendlyNameOid = "1.2.840.113549.1.9.20";
        private const string TargetCsp = "Microsoft Software Key Storage Provider";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder, which
        /// Dispose deletes with its contents.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory().FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// A key that names a provider and has a friendly name, a key with neither, and a
        /// certificate without a key.
        /// </summary>
        private string CreatePfx()
        {
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            LinkedDictionary attributes = new LinkedDictionary();
            attributes.Add(FriendlyNameOid, new DerBmpString("signing"));
            // The key starts with a different provider, so the test can see it replaced rather
            // than added beside the old one.
            attributes.Add(Oid.ProviderNameAttr, new DerBmpString("Microsoft Strong Cryptographic Provider"));
            AddKey(store, "signing", attributes);
            // With null attributes the key has no bag attributes, so ChangeCsp must add a provider
            // where none was.
            AddKey(store, "plain", null);
            // The generated key is discarded, which leaves "ca" as a certificate-only entry.
            store.SetCertificateEntry("ca", new X509CertificateEntry(CreateCertificate("ca", out _)));

            string path = Path.Combine(_dir, "input.pfx");
            using (FileStream file = File.Create(path))
            {
                store.Save(file, Password.ToCharArray(), new SecureRandom());
            }
            return path;
        }

        private static void AddKey(Pkcs12Store store, string name, LinkedDictionary attributes)
        {
            X509CertificateEntry certificate = new X509CertificateEntry(CreateCertificate(name, out AsymmetricKeyParameter key));
            // A null dictionary selects the constructor without attributes.
            AsymmetricKeyEntry entry = attributes == null ? new AsymmetricKeyEntry(key) : new AsymmetricKeyEntry(key, attributes);
            store.SetKeyEntry(name, entry, new[] { certificate });
        }

        private static X509Certificate CreateCertificate(string name, out AsymmetricKeyParameter privateKey)
        {
            RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();
            X509V3CertificateGenerator certificate = new X509V3CertificateGenerator();
            // Issuer and subject are the same name and the certificate is signed with its own
            // private key, so it is self-signed.
            certificate.SetSerialNumber(BigInteger.One);
            certificate.SetIssuerDN(new X509Name("CN=" + name));
            certificate.SetSubjectDN(new X509Name("CN=" + name));
            // The validity runs from a day before to a day after now, so the certificate is
            // current while the test runs.
            certificate.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            certificate.SetNotAfter(DateTime.UtcNow.AddDays(1));
            certificate.SetPublicKey(pair.Public);
            privateKey = pair.Private;
            return certificate.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private));
        }

        [Fact]
        public void ChangeCspAndSaveGivesEveryKeyTheTargetProviderOnce()
        {
            Pkcs12Store original = PKCS12.LoadPfx(CreatePfx(), Password);
            string output = Path.Combine(_dir, "output.pfx");
            PKCS12.SaveToPfx(PKCS12.ChangeCsp(original, TargetCsp), Password, output);

            Pkcs12Store saved = PKCS12.LoadPfx(output, Password);
            // Only aliases with key entries are kept, so "ca" drops out here.
            string[] keys = saved.Aliases.Cast<string>().Where(saved.IsKeyEntry).ToArray();
            // The aliases are sorted before comparing, so the assertion does not depend on the
            // store's order.
            Assert.Equal(new[] { "plain", "signing" }, keys.OrderBy(alias => alias));
            foreach (string alias in keys)
            {
                AsymmetricKeyEntry key = saved.GetKey(alias);
                // Exactly one provider attribute must remain, so the old provider is neither kept
                // beside the new one nor duplicated.
                Assert.Single(key.BagAttributeKeys.Cast<string>(), name => name == Oid.ProviderNameAttr);
                Assert.Equal(TargetCsp, ((DerBmpString)key[Oid.ProviderNameAttr]).GetString());
            }
            Assert.Equal("signing", ((DerBmpString)saved.GetKey("signing")[FriendlyNameOid]).GetString());
            // The certificate-only entry must come through unchanged and still as a certificate
            // entry.
            Assert.Equal(original.GetCertificate("ca").Certificate, saved.GetCertificate("ca").Certificate);
            Assert.True(saved.IsCertificateEntry("ca"));

            // The saved file must also open through the view model with the same password.
            MainWindowViewModel vm = new MainWindowViewModel() { InputPfxFile = output, Password = Password };
            Assert.True(vm.TestPassword());
        }

        [Fact]
        public void OpenAcceptsOnlyTheRightPasswordOfAnExistingFile()
        {
            MainWindowViewModel vm = new MainWindowViewModel();
            // With no input file the command is disabled; once a file is set it is enabled even
            // before any password is given.
            Assert.False(vm.ChangeCspAndSaveCommand.CanExecute(null));

            vm.InputPfxFile = CreatePfx();
            Assert.True(vm.ChangeCspAndSaveCommand.CanExecute(null));
            vm.Password = "wrong";
            // A wrong password gives false rather than an exception.
            Assert.False(vm.TestPassword());
            vm.Password = Password;
            Assert.True(vm.TestPassword());

            // A path to a file that does not exist also gives false.
            vm.InputPfxFile = Path.Combine(_dir, "missing.pfx");
            Assert.False(vm.TestPassword());
        }
    }
}
