using System;
using Annotate.WinForms.Deployment;
using Annotate.WinForms.Properties;
using Xunit;

namespace Annotate.Tests
{
    public class PropertiesTests
    {
        [Fact]
        public void FormatStringResourceTakesTheCallersArguments()
        {
            // As GarnolioPageWorkflow.GoToRegisterPage passes them: email, real name, login.
            string url = string.Format(Resources.LinkRegisterPage, "ann@example.org", "Ann", "ann");

            Assert.Equal("http://127.0.0.1:8081/galleries/register.php?email=ann@example.org&name=Ann&login=ann", url);
        }

        [Fact]
        public void ProFeaturesResourceParsesAsReleaseInfo()
        {
            ApplicationVersion version = ReleaseInfo.LoadProFeatures();

            Assert.Equal(new Version(1, 0, 0, 0), version.GetVersion());
            Assert.NotEmpty(version.Features);
            Assert.All(version.Features, f => Assert.False(string.IsNullOrEmpty(f.Description)));
        }

        [Fact]
        public void PictureResourceLoadsAsBitmap()
        {
            // The stretched background of LeftPaneButton.
            using (var image = Resources.buttongradient)
            {
                Assert.Equal(48, image.Height);
            }
        }

        [Fact]
        public void ServerAddressesPointAtThisMachine()
        {
            foreach (string address in new[] { Settings.Default.GalleriesBaseUrl, Settings.Default.WebServiceUrl,
                Settings.Default.ReleaseInfoUrl, Resources.ActivationServerUrl, Resources.AnnotateWixSetupUrl })
            {
                Assert.True(new Uri(address).IsLoopback, address);
            }
        }
    }
}
