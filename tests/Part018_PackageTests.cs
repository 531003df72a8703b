/*
 * Builds a package file from a temporary folder that holds a manifest, a model file, a web.config
 * and a runtime parameters template. The tests then check that IO can list the package, read its
 * manifest, extract files and rewrite addresses inside it. xUnit creates a new instance for each
 * test, so each test gets a fresh folder named by a new GUID. Dispose deletes that folder and
 * everything in it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Administer.Package;
using Xunit;
using File = System.IO.File;

namespace PritaNor.Blaise.Tests.Administer.Package
{
    public class Part018_PackageTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        string Source { get { return Path.Combine(_dir, "source"); } }

        string PackageFile { get { return Path.Combine(_dir, "Survey.bpkg"); } }

        public Part018_PackageTests()
        {
            Directory.CreateDirectory(Source);
            // The manifest lists both files and names the model file as both the data role file
            // and the meta file. It is saved into the source folder before IO.PackageFolder packs
            // that folder.
            Manifest.Construct("Survey", "4c7a2c14-7c41-4d35-9f0e-3c1c7c2a1b01")
                .WithFiles(new[] { "Survey.bmix", "web.config" })
                .WithDataRoleFiles(new[] { "Survey.bmix" })
                .WithMetaFile("Survey.bmix")
                .GenerateXml().Save(Path.Combine(Source, "Survey.manifest"));
            File.WriteAllText(Path.Combine(Source, "Survey.bmix"), "model");
            File.WriteAllText(Path.Combine(Source, "web.config"),
                "<configuration><appSettings><add key=\"ExternalCommunicationAddress\" value=\"http://remote.example\" />" +
                "<add key=\"ExternalCommunicationPort\" value=\"80\" /></appSettings></configuration>");
            // The $(InstrumentId) and $(ServerPark) placeholders stay in the packed file until
            // ChangeAddresses fills them in.
            File.WriteAllText(Path.Combine(Source, "runtimeParameters.json"), "{ \"instrument\": \"$(InstrumentId)\", \"serverPark\": \"$(ServerPark)\" }");
            IO.PackageFolder(PackageFile, Source);
        }

        public void Dispose() { Directory.Delete(_dir, true); }

        [Fact]
        public void PackageOfAFolderListsItsFilesAndReadsItsManifest()
        {
            Assert.Contains(IO.ListContents(PackageFile), f => f.EndsWith("Survey.bmix", StringComparison.OrdinalIgnoreCase));

            Manifest manifest = IO.GetManifest(PackageFile);

            Assert.Equal("Survey", manifest.Name);
            Assert.Equal("Survey.bmix", manifest.RuntimeConfiguration.MetaFile.Name);
            // The data role file name comes back lower-cased, even though the manifest was built
            // with "Survey.bmix".
            Assert.Equal(new[] { "survey.bmix" }, manifest.Roles.Data.Files.Select(f => f.Name));
        }

        [Fact]
        public void FileIsExtractedFromThePackage()
        {
            // GetFile matches a pattern inside the package and returns a path on disk, which the
            // test deletes after reading it.
            string file = IO.GetFile(PackageFile, "*.bmix");

            Assert.Equal("model", File.ReadAllText(file));
            File.Delete(file);
        }

        [Fact]
        public void ChangeAddressesPointsWebFilesAtTheServerPark()
        {
            // After this call, web.config carries localhost and 8031 as address and port. The
            // parameters file has its server park placeholder replaced by Park1.
            IO.ChangeAddresses(PackageFile, "4c7a2c14-7c41-4d35-9f0e-3c1c7c2a1b01", "Park1", 8031, "localhost");

            string config = File.ReadAllText(IO.GetFile(PackageFile, "web.config"));
            string parameters = File.ReadAllText(IO.GetFile(PackageFile, "runtimeParameters.json"));
            Assert.Contains("value=\"localhost\"", config);
            Assert.Contains("value=\"8031\"", config);
            Assert.Contains("Park1", parameters);
            Assert.DoesNotContain("$(ServerPark)", parameters);
        }
    }
}
