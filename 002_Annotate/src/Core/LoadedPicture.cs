/*
 * Keeps per-picture editing state: an undo stack for deletions, unsaved and read-only flags, and
 * random positions for new annotations. A single process-wide registry holds this state, keyed by
 * picture location. The registry's indexer creates state on first lookup, and Remove drops it so
 * the next lookup starts fresh; a missing location is ignored. Setting HasUnsavedChanges raises
 * nothing, so listeners hear of changes only when InvokeHasUnsavedChangesChanged is called.
 */
using System;
using Annotate.Core.Domain;
using System.Collections.Generic;

namespace Annotate.Core
{
    public class LoadedPicture
    {
        private readonly UndoStack deleteUndoStack = new UndoStack();

        public UndoStack DeleteUndoStack { get { return deleteUndoStack; } }

		private bool hasUnsavedChanges;

		public bool HasUnsavedChanges
		{
			get { return hasUnsavedChanges; }
            set { hasUnsavedChanges = value; }
		}

        private bool isReadOnly;

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; }
        }
        private double freePositionX = 0.1;
        private double freePositionY = 0.1;

        static Random rnd = new Random();
        int callCount = 0;

        /// <summary>
        /// Returns a value in [0.1, 0.8); for example, NextDouble 0.5 gives 0.1 + 0.35 = 0.45. The
        /// Random is static, so all pictures draw from one sequence.
        /// </summary>
        public double NextAnnotationPositionX()
        {
            return 0.1 + rnd.NextDouble() * 0.7;
        }

        public double NextAnnotationPositionY()
        {
            return 0.1 + rnd.NextDouble() * 0.7;
        }
    }

    public class LoadedPictures
    {
        private Dictionary<string, LoadedPicture> pictures = new Dictionary<string, LoadedPicture>();

		public event EventHandler<UnsavedChangesEventArgs> HasUnsavedChangesChanged;		

		public void InvokeHasUnsavedChangesChanged(Picture picture, bool hasUnsavedChanges)
		{
			// Copying to a local first means an unsubscribe between the null check and the call
			// cannot leave a null delegate to invoke.
			EventHandler<UnsavedChangesEventArgs> handler = HasUnsavedChangesChanged;
			if(handler != null)
			{
				handler(this,
					new UnsavedChangesEventArgs(picture, hasUnsavedChanges));
			}
		}

        private LoadedPictures()
        {
        }
        
        public static LoadedPictures Instance
        {
            get { return NestedLoadedPictures.instance; }
        }

        class NestedLoadedPictures
        {
            internal static readonly LoadedPictures instance = new LoadedPictures();
        }

        public LoadedPicture this[Picture key]
        {
            get
            {
                // A null picture gets a new state object that is not stored, so anything written
                // to it is lost.
                if (key == null)
                    return new LoadedPicture();
                LoadedPicture result = null;

                // Keyed by Location, so two Picture objects with the same location share one state
                // object.
                if (!this.pictures.TryGetValue(key.Location, out result))
                {
                    result = new LoadedPicture();
                    pictures.Add(key.Location, result);
                }
                return result;
            }
        }

		/// <summary>
		/// Picture must be loaded
		/// </summary>
        public void Remove(Picture picture)
		{
			string absolutePath = picture.Location;
			if (pictures.ContainsKey(absolutePath))
			{
				pictures.Remove(absolutePath);
			}
			else
			{
			}
	    }
    }
}
