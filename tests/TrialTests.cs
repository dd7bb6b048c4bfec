/*
 * Checks the trial period against this user's real trial code and hash file. The constructor saves
 * both, and Dispose writes them back or deletes a hash file that did not exist before. One test
 * clears both and expects a start to create a code that allows expert features. The other stores a
 * code dated 31 days back and expects features to be refused and the expiry notice shown once.
 */
using System;
using System.IO;
using System.Reflection;
using Annotate.Core.Util;
using Annotate.WinForms;
using Annotate.WinForms.Activation.TrialPeriod;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.Content;
using Annotate.WinForms.Security;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// The trial code of this user and its hash file are put back as they were afterwards.
    /// </summary>
    public class TrialTests : IDisposable
    {
        /// <summary>
        /// Read in a field initialiser, before any test changes the stored code.
        /// </summary>
        readonly string oldCode = TrialCodeLoader.Create().LoadTrialCode();
        readonly string hashFile = Path.Combine(LocalFolders.GetAndCreateActivationDir(), "th");
        readonly byte[] oldHash;

        class View : ITrialView
        {
            public int TrialExpiredShown;
            public event EventHandler GoExpert { add { } remove { } }
            /// <summary>
            /// Counts calls so a test can check the expiry notice appeared exactly once.
            /// </summary>
            public void IndicateTrialExpired() { TrialExpiredShown++; }
            public void IndicateEligibilityExpired(DateTime dueDate, Version lastVersion) { }
        }

        public TrialTests()
        {
            oldHash = File.Exists(hashFile) ? File.ReadAllBytes(hashFile) : null;
        }

        public void Dispose()
        {
            // A code that was missing is written back as an empty string.
            SetCode(oldCode ?? "");
            if (oldHash != null)
                File.WriteAllBytes(hashFile, oldHash);
            else
                File.Delete(hashFile);
        }

        static void SetCode(string code)
        {
            using (var key = ApplicationInstance.Instance.OpenOrCreateApplicationSubKey())
                key.SetValue("TC", code);
        }

        [Fact]
        public void FirstStartBeginsATrialThatAllowsExpertFeatures()
        {
            SetCode("");
            File.Delete(hashFile);

            // As MainForm's constructor does at every start.
            TrialController.Instance.StartTrial();

            Assert.False(string.IsNullOrEmpty(TrialCodeLoader.Create().LoadTrialCode()));
            Assert.True(TrialController.Instance.ExpertFeaturesAvailable);
        }

        [Fact]
        public void TrialStartedThirtyOneDaysAgoGatesExpertFeatures()
        {
            // Stored as the trial's start stores it, with the start date 31 days back.
            var password = (string)typeof(TrialController).GetField("password", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Formatted with the invariant culture's date format, so the stored start does not
            // depend on the machine's culture.
            var start = DateTime.Now.AddDays(-31).ToString(System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
            var code = Encryption.Encrypt(start, password);
            TrialCodeLoader.Create().SaveTrialCode(code);
            // The code's hash is written alongside it, as a started trial stores both.
            File.WriteAllBytes(hashFile, HashProvider.HashPassword(code));

            // A later start does not begin the trial again.
            TrialController.Instance.StartTrial();
            Assert.Equal(code, TrialCodeLoader.Create().LoadTrialCode());
            Assert.False(TrialController.Instance.ExpertFeaturesAvailable);

            var view = new View();
            // The expiry notice goes to the view given to Init, so Init must come before the check
            // for the notice to be counted.
            TrialController.Instance.Init(view);
            Assert.False(TrialController.Instance.CheckExpertFeaturesAvailable());
            Assert.Equal(1, view.TrialExpiredShown);
        }
    }
}
