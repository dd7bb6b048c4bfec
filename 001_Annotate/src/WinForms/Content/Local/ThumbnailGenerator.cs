/*
 * Produces thumbnails through a three-level lookup: an in-memory map, then the disk cache in
 * PersistentStorage, then decoding the file and scaling it so its longer side is 128 pixels. Newly
 * generated thumbnails also go into a queue, which the ThumbPersistenceWorker started in the
 * constructor drains through GetNewThumbs. One lock guards both the map and the queue, while
 * decoding runs outside it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Annotate.WinForms.Content.Thumbnails.Persistence;
using Annotate.WinForms.ImageLoading.FileFormats;

namespace Annotate.WinForms.Content.Local {
  public class ThumbnailGenerator {
    private readonly object syncLock = new object();
    private readonly Dictionary<string, Image> thumbs = new Dictionary<string, Image>();
    /// <summary>
    /// Holds thumbnails generated since the last GetNewThumbs call. Entries loaded from the disk
    /// cache are not added here, so they are not saved again.
    /// </summary>
    private List<KeyValuePair<string, Image>> newThumbs = new List<KeyValuePair<string, Image>>();
    private ThumbPersistenceWorker persistence;
    private PersistentStorage storage;
    private int thumbnailSize = 128;
    public PersistentStorage Persistence {
      get { return storage; }
    }

    public ThumbnailGenerator() {
      storage = new PersistentStorage();
      persistence = new ThumbPersistenceWorker(this);
      persistence.Start();
    }



    /// <summary>
    /// Copies and empties the queue under the lock, so each new thumbnail is handed out once.
    /// </summary>
    public List<KeyValuePair<string, Image>> GetNewThumbs() {
      lock (syncLock) {
        var result = new List<KeyValuePair<string, Image>>(newThumbs);
        newThumbs.Clear();
        return result;
      }
    }

    public Image GetThumbnail(string filePath) {
      // Files with an extension that RawConfiguration supports get null, and no thumbnail is
      // generated for them.
      if (RawConfiguration.HasSupportedExtension(filePath))
        return null;
      Image thumb;
      bool contains;
      lock (syncLock) {
        contains = thumbs.TryGetValue(filePath, out thumb);
      }
      if (!contains) {
        if (storage.TryGetThumbnail(filePath, out thumb)) {
          lock (syncLock) {
            thumbs[filePath] = thumb;
          }
          return thumb;
        }
        thumb = GenerateThumbnail(filePath);
        lock (syncLock) {
          // Another thread may have stored this path while the file was being decoded. In that
          // case the earlier image stays in the map and is not queued again, but this call still
          // returns its own image.
          if (!thumbs.ContainsKey(filePath)) {
            thumbs[filePath] = thumb;
            newThumbs.Add(new KeyValuePair<string, Image>(filePath, thumb));
          }
        }
      }
      return thumb;
    }

    /// <summary>
    /// Reads only the memory map: it never touches the disk and returns null for paths not yet
    /// loaded.
    /// </summary>
    public Image GetThumbnailOrDefault(string filePath) {
      Image thumb = null;
      lock (syncLock) {
        thumbs.TryGetValue(filePath, out thumb);
      }
      return thumb;
    }
    private Image GenerateThumbnail(string filePath) {
      int width;
      int height;
      using (var fullsizeImage = Image.FromFile(filePath)) {
        // Example: a 1024x768 image gives width 128 and height 128*768/1024 = 96. Integer division
        // truncates any remainder.
        if (fullsizeImage.Size.Width > fullsizeImage.Size.Height) {
          width = thumbnailSize;
          height = thumbnailSize * fullsizeImage.Size.Height / fullsizeImage.Size.Width;
        } else {
          height = thumbnailSize;
          width = thumbnailSize * fullsizeImage.Size.Width / fullsizeImage.Size.Height;
        }

        var thumb = fullsizeImage.GetThumbnailImage(width, height, ThumbnailCallback, IntPtr.Zero);
        return thumb;
      }
    }

    private bool ThumbnailCallback() {
      return true;
    }
  }
}
