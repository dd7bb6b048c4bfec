/*
 * Keeps a private copy of the loaded picture's first-layer annotations and pastes fresh copies of
 * them back through the controller. Failures are not thrown but reported through the Error event
 * with a resource message, so callers must subscribe to see them. CopyAnnotations must run before
 * PasteAnnotations; until then a paste only reports an empty clipboard.
 */
using System;
using System.Collections.Generic;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms
{
    public class AnnotationClipboard
    {
        private readonly Controller controller;
        /// <summary>
        /// Null until the first copy; each copy replaces the whole list.
        /// </summary>
        private List<Annotation> annotations;
        public event EventHandler<TEventArgs<string>> Error;

        public AnnotationClipboard(Controller controller)
        {
            this.controller = controller;
        }

        private void InvokeError(string error)
        {
            EventHandler<TEventArgs<string>> handler = Error;
            if (handler != null) handler(this, new TEventArgs<string>(error));
        }

        public void CopyAnnotations()
        {
            if (!controller.IsPictureLoaded())
            {
                InvokeError(Resources.NoPictureLoaded);
                return;
            }

            // Clones are stored so later edits to the picture do not change what was copied; only
            // layer 0 is read.
            List<Annotation> copies = new List<Annotation>();
            foreach (Annotation annotation in controller.LoadedPicture.Metadata.Layers[0].Annotations)
            {
                copies.Add(annotation.Clone());
            }
            annotations = copies; // forcing copying here
        }

        public void PasteAnnotations()
        {
            // This check runs first, so with nothing copied and no picture loaded the error shown
            // is ClipboardIsEmpty.
            if (NothingToPaste())
            {
                InvokeError(Resources.ClipboardIsEmpty);
                return;
            }
            if (!controller.IsPictureLoaded())
            {
                InvokeError(Resources.NoPictureLoaded);
                return;
            }

            // Each paste puts in clones of its own, each with an ID of its own, so notes pasted
            // into several pictures do not share objects or IDs.
            controller.AddAnnotations(annotations.ConvertAll(annotation =>
            {
                Annotation copy = annotation.Clone();
                copy.ID = Guid.NewGuid().ToString();
                return copy;
            }));
        }


        private bool NothingToPaste()
        {
            // The list counts as empty only if every entry is; e.g. a textless Classic note plus a
            // Stamp is pastable, and both are then pasted.
            return annotations == null || annotations.Count == 0 || annotations.TrueForAll(IsEmpty);
        }

        private bool IsEmpty(Annotation obj)
        {
            switch (obj.Type)
            {
                case AnnotationType.Classic:
                    return string.IsNullOrEmpty(obj.Text);
                case AnnotationType.Stamp:
                    return false;
                case AnnotationType.Area:
                    return Annotation.IsFullCrop(obj);
                case AnnotationType.Any:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
