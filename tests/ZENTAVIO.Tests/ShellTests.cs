using System;
using System.Threading;
using Xunit;
using ZENTAVIO.Helper;

namespace ZENTAVIO.Tests
{
    public class ShellTests
    {
        [Fact]
        public void UpdateIsOfferedOnlyForANewerParsableVersion()
        {
            var service = new UpdateService();
            string current = service.GetCurrentVersion();

            Assert.True(service.IsNewVersionAvailable(current, "4.01.08.14"));
            Assert.True(service.IsNewVersionAvailable(current, "4.2"));
            Assert.False(service.IsNewVersionAvailable(current, current));
            Assert.False(service.IsNewVersionAvailable(current, "4.01.08.9"));
            Assert.False(service.IsNewVersionAvailable(current, "ERROR: Timeout."));
            // Each update downloads to a name of its own in the temp folder.
            Assert.NotEqual(service.GetDownloadPath(), new UpdateService().GetDownloadPath());
            // The download dialog's Cancel reaches the download through its token.
            Assert.ThrowsAnyAsync<OperationCanceledException>(() => service.DownloadInstallerAsync(null, new CancellationToken(true))).GetAwaiter().GetResult();
        }
    }
}
