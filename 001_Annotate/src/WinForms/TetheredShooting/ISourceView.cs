namespace Annotate.WinForms.TetheredShooting
{
    /// <summary>
    /// A source the user can pick in the tethered view: a camera or an Eye-Fi folder. Views are
    /// rebuilt on every poll, so implementations compare by value.
    /// </summary>
    public interface ISourceView
    {
        string Description { get; }

        IImageSource CreateSource();

        void Capture();

        bool CheckConnection();
    }
}
