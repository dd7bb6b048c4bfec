/*
 * Keeps a list of strings in an XML file. The constructor loads the list and falls back to an
 * empty list when Load returns null. Every mutator rewrites the whole file at once, so no separate
 * save call is needed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Annotate.Core;
using Annotate.Core.Util;

namespace Annotate.WinForms.Search.Settings
{
  public class FileList
  {
    private readonly string path;
    private readonly List<string> files = new List<string>();

    public IEnumerable<string> Files
    {
      get { return files; }
    }

    public int Count
    {
      get { return files.Count; }
    }

    public string[] FilesArray
    {
      // ToArray returns a copy, unlike Files, which exposes the live list.
      get { return files.ToArray(); }
    }

    private Encoding encoding;

    public FileList(string path) : this(path, null)
    {
    }

    public FileList(string path, Encoding encoding)
    {
      this.path = path;
      this.encoding = encoding;
      files = (GetSerializer().Load(path) ?? new List<string>());
    }

    private GenericXmlSerializer<List<string>> GetSerializer()
    {
      return new GenericXmlSerializer<List<string>>() {Encoding = encoding};
    }

    public void Set(IEnumerable<string> filenames)
    {
      files.Clear();
      files.AddRange(filenames);
      Save();
    }

    public void Add(string fileName)
    {
      // Duplicates are skipped here but Save still runs; Set does not filter duplicates.
      if (!files.Contains(fileName))
      {
        files.Add(fileName);
      }

      Save();
    }

    public void Clear()
    {
      files.Clear();
      Save();
    }

    private void Save()
    {
      GetSerializer().Save(files, path);
    }
  }
}
