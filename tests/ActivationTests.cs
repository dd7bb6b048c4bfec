/*
 * Tries to activate with a key file that the local licence server refuses, and checks that the
 * failure reaches the caller and leaves no activation behind.
 */
using System;
using System.IO;
using Annotate.WinForms.Activation;
using Annotate.WinForms.Content;
using Stubs.Servers;
using Xunit;

namespace Annotate.Tests
{
    public class ActivationTests
    {
        [Fact]
        public void KeyFileRefusedByTheLicenceServerLeavesTheProgramNotActivated()
        {
            // The resource ActivationServerUrl names this port.
            var keyFile = Path.Combine(Path.GetTempPath(), "annotate-key-" + Guid.NewGuid() + ".annk");
            // A unique temporary file name keeps runs apart, and the finally block removes the
            // file even when an assertion fails.
            File.WriteAllText(keyFile, "A key file the licence server never issued");
            try
            {
                using (var server = new LicenceServer(8084))
                {
                    server.Start();

                    ActivationResult result = AnnotateActivator.Instance.Activate(keyFile);

                    Assert.False(result.Success);
                    Assert.Equal("CHessianException", result.Error.GetType().Name);
                    Assert.Contains("unknown licence key", result.Error.Message);
                }
                // Checked after the server is disposed: no activation holds and no annotate.aa
                // exists in the activation folder.
                Assert.False(AnnotateActivator.Instance.IsActivated());
                Assert.False(File.Exists(Path.Combine(LocalFolders.GetAndCreateActivationDir(), "annotate.aa")));
            }
            finally
            {
                File.Delete(keyFile);
            }
        }
    }
}
