/*
 * Checks that preference pages save to and load from AnnotateSettings. One test flips the hint
 * setting and saves it, then drops the cached settings instance. It reads the setting back through
 * AnnotateSettings.Default and through a freshly loaded page, and afterwards restores the settings
 * file. The other test checks that loading the preferences control keeps a close choice already
 * set in the settings.
 */
using System;
using System.IO;
using System.Reflection;
using Annotate.WinForms;
using Annotate.WinForms.Content;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Controls.Preferences;
using Xunit;

namespace Annotate.Tests
{
    public class PreferencesTests
    {
        /// <summary>
        /// A new start reads the settings file again: the stored instance is dropped.
        /// </summary>
        static void Restart()
        {
            // Clears the private static field through reflection, so the next
            // AnnotateSettings.Default access builds a new instance. It is called after saving and
            // in finally blocks, so later tests start from the restored file.
            typeof(AnnotateSettings).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void GeneralPreferencesSavedAreThereAfterARestart()
        {
            var file = Path.Combine(LocalFolders.GetAndCreateOptionsDir(), "settings.xml");
            // Keeps the file's bytes, or null if there was no file, so the finally block can
            // either write them back or delete what the test created.
            var old = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                bool hints;
                using (var page = new GeneralPreferences())
                {
                    page.LoadSettings();
                    // Negating the loaded value guarantees the save changes something, whichever
                    // value the user had before.
                    hints = !page.ShowHints;
                    page.ShowHints = hints;
                    page.Save();
                }

                Restart();

                Assert.Equal(hints, AnnotateSettings.Default.ShowHints);
                using (var page = new GeneralPreferences())
                {
                    page.LoadSettings();
                    Assert.Equal(hints, page.ShowHints);
                }
            }
            finally
            {
                if (old != null)
                    File.WriteAllBytes(file, old);
                else
                    File.Delete(file);
                Restart();
            }
        }

        [Fact]
        public void AVisitToThePreferencesKeepsTheRememberedCloseChoice()
        {
            AnnotateSettings.Default.CloseBehavior = CloseBehavior.Close;
            try
            {
                using (var preferences = new PreferencesControl())
                {
                    // As MainForm loads the pages at its start; leaving them applies GetPreferences.
                    preferences.LoadSettings();
                    Assert.Equal(CloseBehavior.Close, preferences.GetPreferences().Behavior);
                }
            }
            finally
            {
                Restart();
            }
        }
    }
}
