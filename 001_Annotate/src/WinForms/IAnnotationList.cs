/*
 * List view of annotations that binds to a layer view and can be made editable or not. It adds,
 * removes and clears annotations and exposes the selected one. It raises events when the selection
 * changes, an annotation is updated or a new annotation view appears.
 */
using System;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Util;

namespace Annotate.WinForms {
    public interface IAnnotationList {
        IViewLayer LayerView { get; set; }

        bool Editable { get; set; }
        Annotation SelectedValue { get; }
        IViewAnnotation AddAnnotation(Annotation ann, bool keyworded);
        IViewAnnotation AddAnnotation(Annotation ann);
        void BeginUpdate(Annotation annotation);
        void Remove(Annotation annotation);

        event EventHandler SelectedIndexChanged;
        void Clear();
        event EventHandler<TEventArgs<Annotation>> AnnotationUpdated;
        event EventHandler<TEventArgs<IViewAnnotation>> NewAnnotationView;
        void SuspendLayout();
        void ResumeLayout();
    }
}
