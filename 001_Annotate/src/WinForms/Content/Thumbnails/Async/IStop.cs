namespace Annotate.WinForms.Content.Thumbnails.Async {
  /// <summary>
  /// A background worker that AsyncOperations can stop at shutdown.
  /// </summary>
  public interface IStop {
    void Stop();
  }
}
