/*
 * Checks Adinfo's advertising identifiers against a shared folder made new under the temp folder
 * for each run. GetUuid must create a valid GUID, write it to the file uuid followed by one
 * newline and return the same id on the next call, and a damaged file must be replaced by a new
 * valid id. GetTIFA with no device id must refuse, and limit ad tracking must start off. The
 * static constructor runs before any test: it points TIZEN_SHARED_TRUSTED_PATH at that folder and
 * makes an Application, so every test finds both already in place.
 */
using System;
using System.IO;
using Tizen.Applications;
using Tizen.TV.Service.Adinfo;
using Xunit;

namespace FrontEnd.Tests.Advertising
{
    public class AdinfoTests
    {
        private class AdApp : Application
        {
        }

        /// <summary>
        /// The GUID in the folder name keeps a run from finding a uuid file left by an earlier run.
        /// </summary>
        private static readonly string Shared = Path.Combine(Path.GetTempPath(), "adinfo-tests-" + Guid.NewGuid().ToString("N"));

        static AdinfoTests()
        {
            Environment.SetEnvironmentVariable("TIZEN_SHARED_TRUSTED_PATH", Shared);
            // The instance is dropped at once; it is made only for what its construction does
            // before the first test runs.
            new AdApp();
        }

        [Fact]
        public void UuidIsKeptInItsFile()
        {
            string uuid = Adinfo.GetUuid();
            Assert.True(Guid.TryParse(uuid, out _));
            Assert.Equal(uuid + "\n", File.ReadAllText(Path.Combine(Shared, "uuid")));
            Assert.Equal(uuid, Adinfo.GetUuid());
        }

        [Fact]
        public void DamagedUuidFileIsReplaced()
        {
            string file = Path.Combine(Shared, "uuid");
            // Called first so the uuid file exists before it is damaged, whatever order the tests
            // run in, since they all share one folder.
            Adinfo.GetUuid();
            File.WriteAllText(file, "not-an-id\n");
            string uuid = Adinfo.GetUuid();
            Assert.True(Guid.TryParse(uuid, out _));
            Assert.Equal(uuid + "\n", File.ReadAllText(file));
        }

        [Fact]
        public void TifaWithoutDeviceIdIsAnInvalidState()
        {
            // Nothing in this class sets a device id, so GetTIFA must throw
            // InvalidOperationException rather than return a value.
            Assert.Throws<InvalidOperationException>(() => Adinfo.GetTIFA());
        }

        [Fact]
        public void LimitAdTrackingIsOffByDefault()
        {
            Assert.False(Adinfo.IsLATEnabled());
        }
    }
}
