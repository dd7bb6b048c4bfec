/*
 * Holds one ThumbnailGenerator in a static field, so every caller shares the same memory cache and
 * persistence thread.
 */
using Annotate.WinForms.Content.Local;
using Annotate.WinForms.Content.Thumbnails.Async;
using Annotate.WinForms.Content.Thumbnails.Persistence;

namespace Annotate.WinForms.Content {
  public class ThumbnailGeneratorFactory {
    private static ThumbnailGenerator generator = new ThumbnailGenerator();

    public static ThumbnailGenerator GetThumbnailGenerator() {
      return generator;
    }
  }
}
