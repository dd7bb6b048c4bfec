/*
 * Implements the upgrade prompts as dialogs over a parent form, darkened by the shader. Each
 * method may be called from any thread: off the UI thread it re-invokes itself through the
 * parent's Invoke, and results come back as a boxed bool. Accepted prompts lead to the purchase
 * page or a download page.
 */
using System;
using System.Windows.Forms;
using Annotate.Core.Util;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Deployment.Updates
{
    public class UpgradeView : IUpgradeView
    {
        private const string dotNetSP2Url =
            "http://www.microsoft.com/downloads/details.aspx?familyid=5B2C0358-915B-4EB5-9B1D-10E506DA9D0F&displaylang=en";

        Form parent;
        Shader shader;

        public UpgradeView(Form parent, Shader shader)
        {
            this.parent = parent;
            this.shader = shader;
        }

        public bool AskIfPerformUpdate()
        {
            if (parent.InvokeRequired)
            {
                // Invoke runs this same method on the UI thread, where InvokeRequired is false,
                // and blocks the caller until the user answers.
                return (bool) parent.Invoke(new Annotate.Core.Util.Func<bool>(AskIfPerformUpdate));
            }
            return Question.Show(Resources.UpdateIsAvailable, shader, parent);
        }

        public bool AskIfRestart()
        {
            if (parent.InvokeRequired)
            {
                return (bool) parent.Invoke(new Annotate.Core.Util.Func<bool>(AskIfRestart));
            }
            return Question.Show(Resources.Question_RestartAfterUpdate, shader, parent);
        }

        public void IndicateUpgradePeriodExpired()
        {
            if (parent.InvokeRequired)
            {
                parent.Invoke(new MethodInvoker(IndicateUpgradePeriodExpired));
                return;
            }

            // A stored setting suppresses this notice entirely once it has been turned off.
            if (!AnnotateSettings.Default.ShowUpgradePeriodIsOverNotification)
            {
                return;
            }

            // SaveSetting is handed to the dialog, and whatever bool it passes back becomes the
            // stored setting.
            var buy = Question.Show(Resources.FreeUpgradesAreOver, shader, parent,
                                    true, SaveSetting);
            if (buy)
            {
                ApplicationWorkflow.GotoPurchaseProPage();
            }
        }

        /// <summary>
        /// Saving straight away keeps the choice across later runs.
        /// </summary>
        void SaveSetting(bool obj)
        {
            AnnotateSettings.Default.ShowUpgradePeriodIsOverNotification = obj;
            AnnotateSettings.Default.Save();
        }

        public void IndicateDotNetFrameworkSP2Missing()
        {
            if (parent.InvokeRequired)
            {
                parent.Invoke(new Annotate.Core.Util.Action(IndicateDotNetFrameworkSP2Missing));
                return;
            }
            bool download = Question.Show(Resources.DotNet2SP2NotFound_DownloadQuestion, shader, parent);
            if (download)
            {
                // Opens the fixed download address held in the constant above.
                ApplicationWorkflow.OpenUrl(dotNetSP2Url);
            }
        }
    }
}
