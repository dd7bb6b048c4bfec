/*
 * Event data holding a picture and whether it has unsaved changes, both set in the constructor and
 * fixed afterwards.
 */
using System;
using Annotate.Core.Domain;

namespace Annotate.Core
{
    public class UnsavedChangesEventArgs : EventArgs
    {
        public Picture Picture { get; private set; }
        public bool HasUnsavedChanges { get; private set; }

        public UnsavedChangesEventArgs(Picture picture, bool hasUnsavedChanges)
        {
            Picture = picture;
            HasUnsavedChanges = hasUnsavedChanges;
        }
    }
}
