/*
 * Supplies the stamp image and stamp ratio used when exporting, and raises static events when
 * either changes. Every read first asks TrialController whether expert features are available; if
 * not, a fixed ratio and the built-in logo resource are returned and the stored settings are
 * ignored. The ratio is persisted through AnnotateSettings on each set.
 */
using System;
using System.Drawing;
using Annotate.WinForms;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.Customization;
using Annotate.WinForms.Properties;

namespace Annotate.Core.Export
{
    public class Watermark
    {
        public static event EventHandler StampChanged;

        /// <summary>
        /// The delegate is copied to a local before the null check, so a handler removed between
        /// the check and the call cannot leave a null to invoke; the sender is a new object, not a
        /// Watermark.
        /// </summary>
        public static void OnStampChanged()
        {
            var evt = StampChanged;
            if (evt != null) { evt(new object(), new EventArgs()); }
        }

        public static event EventHandler StampRatioChanged;

        protected static void OnStampRatioChanged()
        {
            var evt = StampRatioChanged;
            if (evt != null) { evt(new object(), new EventArgs()); }
        }

        /// <summary>
        /// Without expert features the stored ratio is ignored and the fixed value 8 is returned,
        /// so a ratio written by SetStampRatio only shows once those features are available.
        /// </summary>
        public static int GetStampRatio()
        {
            if (!TrialController.Instance.ExpertFeaturesAvailable)
            {
                return 8;
            }
            return AnnotateSettings.Default.StampRatio;
        }

        /// <summary>
        /// Writes and saves the setting on every call, even if the ratio is unchanged; passing
        /// false for raiseEvent updates it without notifying StampRatioChanged listeners.
        /// </summary>
        public static void SetStampRatio(int ratio, bool raiseEvent)
        {
            AnnotateSettings.Default.StampRatio = ratio;
            AnnotateSettings.Default.Save();
            if (raiseEvent)
            {
                OnStampRatioChanged();
            }
        }

        public static Image GetStamp()
        {
            bool ignored;
            return GetStamp(out ignored);
        }
        /// <summary>
        /// isDefault is true whenever the built-in logo resource comes back: expert features are
        /// off, or a stamp is wanted but CustomLogo.Get returns null. A null result with isDefault
        /// false means stamp rendering is switched off. The trial check runs first, so the built-in
        /// logo is returned even when RenderStamp is false.
        /// </summary>
        public static Image GetStamp(out bool isDefault)
        {
            if (!TrialController.Instance.ExpertFeaturesAvailable)
            {
                isDefault = true;
                return Resources.Garnolio_Logo_Annotate;
            }

            if (!AnnotateSettings.Default.RenderStamp)
            {
                isDefault = false;
                return null;
            }

            var res = CustomLogo.Get();
            if (res == null)
            {
                isDefault = true;
                return Resources.Garnolio_Logo_Annotate;
            }
            isDefault = false;
            return res;
        }
    }
}
