/*
 * Six UI modes: browse, annotate, export, preferences, help and no image.
 */
namespace Annotate.WinForms {
    public enum UIMode {
        Browse,
        Annotate,
        Export,
        Preferences,
        Help,
        NoImage
    }
}
