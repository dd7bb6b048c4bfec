/*
 * Applies indexing settings. It saves the enable flag, replaces the stored folder list when it
 * differs from the new one, and starts, restarts or stops the shared FileIndexer to match.
 */
using System.Collections.Generic;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Search.Settings
{
  public class IndexOptions
  {
    private bool enableIndexing;
    private IEnumerable<string> newFolders;

    public IndexOptions(bool enableIndexing, IEnumerable<string> newFolders)
    {
      this.enableIndexing = enableIndexing;
      this.newFolders = newFolders;
    }

    public bool EnableIndexing
    {
      get { return enableIndexing; }
    }

    public IEnumerable<string> NewFolders
    {
      get { return newFolders; }
    }

    public void Apply(bool isClosing, Core.IPictureFactory pf)
    {
      // Compared with the running state before anything is changed, so it shows whether indexing
      // must be switched on or off.
      var enablingChanged = EnableIndexing != FileIndexer.Instance.IsRunning;
      AnnotateSettings.Default.EnableIndexing = EnableIndexing;
      AnnotateSettings.Default.Save();

      var initialFolders = IndexedFolders.Load();
      bool hasChanged = !SetComparer.EqualSets(NewFolders, initialFolders.Files);
      if (hasChanged)
      {
        initialFolders.Set(NewFolders);
        if (EnableIndexing)
        {
          if (!isClosing)
          {
            if (!FileIndexer.Instance.Initialized)
            {
              FileIndexer.Instance.Init(pf, FieldParser.Create());
            }
            FileIndexer.Instance.Restart();
          }
        }
        else
        {
          FileIndexer.Instance.Stop();
        }
      }

      // When closing, only the flag and folder list are saved, plus a Stop if indexing was turned
      // off with changed folders; nothing is started.
      if (isClosing)
        return ;

      if (enablingChanged || hasChanged)
      {
        if (EnableIndexing)
        {
          if (!FileIndexer.Instance.Initialized)
          {
            FileIndexer.Instance.Init(pf, FieldParser.Create());
          }
          // A changed folder list needs a Restart; if only the flag changed, Run is called
          // instead.
          if (hasChanged)
            FileIndexer.Instance.Restart();
          else
            FileIndexer.Instance.Run();
        }
        else
        {
          FileIndexer.Instance.Stop();
        }
      }
    }
  }
}
