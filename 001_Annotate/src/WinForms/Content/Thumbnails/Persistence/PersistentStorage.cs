/*
 * Disk cache for thumbnails in the local thumbs folder. A cache file name joins the first four hex
 * digits of the MD5 of the source file's content with the source file name, so an unchanged file
 * maps to the same entry again. One lock serializes saving and loading of cache files.
 * ClearThumbnailCache deletes every cached file and queues any it cannot delete for a later purge.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Annotate.Core.Util;

namespace Annotate.WinForms.Content.Thumbnails.Persistence {
  public class PersistentStorage {
    private readonly object syncLock = new object();
    public void PersistThumbnail(KeyValuePair<string, Image> thumb) {
      string filePath = thumb.Key;
      var image = thumb.Value;
      lock (syncLock) {
        try {
          // The same Image instance stays in the generator's memory map. Save failures, and a
          // source file that is gone before its hash is taken, are ignored, and the picture is
          // just not cached.
          string cachePath = GetCachePath(filePath);
          lock (image) {
            image.Save(cachePath);
          }
        } catch(Exception) {
        }
      }
    }

    public bool TryGetThumbnail(string filePath, out Image thumbnail) {
      thumbnail = null;
      // Building the path reads and hashes the whole source file outside the lock. A missing
      // source file throws here rather than returning false.
      string cachedFilePath = GetCachePath(filePath);
      lock (syncLock) {
        if (File.Exists(cachedFilePath)) {
          try {
            // Image.FromFile keeps the cache file open for as long as the image lives.
            thumbnail = Image.FromFile(cachedFilePath);
            return true;
          } catch(Exception) {
            return false;
          }
        }
      }
      return false;
    }

    private string GetCachePath(string filePath) {
      string localFolder = LocalFolders.GetAndCreateThumbsDir();
      var localDir = new DirectoryInfo(localFolder);
      string pathHash = CalculateMD5Hash(filePath).Substring(0, 4);
      // Example: for a.jpg whose hash starts with 3FA2, the name is thumb_3FA2_a.jpg. Placeholder
      // {1} puts the hash first.
      var fileName = string.Format("thumb_{1}_{0}", Path.GetFileName(filePath), pathHash);
      return Path.Combine(localDir.FullName, fileName);
    }

    private static string CalculateMD5Hash(string fileName) {
      byte[] hash;
      using (var md5 = MD5.Create()) {
        var inputBytes = File.ReadAllBytes(fileName);

        hash = md5.ComputeHash(inputBytes);
      }

      // convert byte array to hex string
      var sb = new StringBuilder();
      for (int i = 0; i < hash.Length; i++) {
        // X2 gives two uppercase hex digits per byte, so 16 bytes give 32 characters.
        sb.Append(hash[i].ToString("X2"));
      }


      return sb.ToString();
    }

    public static void ClearThumbnailCache()
    {
      string thumbDir = LocalFolders.GetAndCreateThumbsDir();
      var thumbs = Directory.GetFiles(thumbDir);
      foreach (string thumb in thumbs)
      {
        try
        {
          File.Delete(thumb);
        }
        catch (Exception ex)
        {
          Trace.WriteLine("Error when clearing thumbnail cache: " + ex);
          // Files that cannot be deleted now, such as ones an open image still holds, are passed
          // to TemporaryFile for a later purge.
          TemporaryFile.RegisterForPurge(thumb);
        }
      }
    }
  }
}
