/*
 * Relays the update and delete events of up to two annotation views through one pair of events and
 * exposes the layer view given at construction. The relay is wired once in the constructor and
 * never unhooked.
 */
using System;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Util;

namespace Annotate.WinForms
{
    class CompositeAnnotationView: IViewAnnotation
    {
        private readonly IViewLayer layerView;

        public CompositeAnnotationView(IViewAnnotation view1, IViewAnnotation view2, IViewLayer layerView)
        {
            this.layerView = layerView;
            // Either view may be null. A null view is skipped, so the composite then relays events
            // from the other view only.
            if(view1 != null)
            {
                view1.AnnotationUpdated += OnAnnotationUpdated;
                view1.AnnotationDeleted += OnAnnotationDeleted;
            }
            if(view2 != null)
            {
                view2.AnnotationUpdated += OnAnnotationUpdated;
                view2.AnnotationDeleted += OnAnnotationDeleted;
            }
        }
        /// <summary>
        /// Passes the original sender on unchanged, so listeners can tell which inner view raised
        /// the event.
        /// </summary>
        private void OnAnnotationUpdated(object sender, TEventArgs<Annotation> e)
        {
            if (AnnotationUpdated != null)
            {
                AnnotationUpdated(sender, e);
            }
        }

        private void OnAnnotationDeleted(object sender, TEventArgs<Annotation> e)
        {
            if (AnnotationDeleted != null)
            {
                AnnotationDeleted(sender, e);
            }
        }

        public event EventHandler<TEventArgs<Annotation>> AnnotationUpdated;

        public event EventHandler<TEventArgs<Annotation>> AnnotationDeleted;

        public IViewLayer LayerView
        {
            get { return layerView; }
        }
    }
}
