/*
 * Close-image button drawn at a fixed alpha of 100 that responds only while its annotation view is
 * selected; passing null as the input mode makes its click handler a global one.
 */
#region

using System;
using System.Drawing;
using Annotate.Core.Domain;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Properties;
using Func=Annotate.Core.Util.Func<System.Drawing.Rectangle>;

#endregion

namespace Annotate.WinForms.Drawing.ControlElements
{
    public class DeleteButton : ImageButtonBoundToAnnotation
    {
        private readonly AnnotationView annotationView;

        /// <summary>
        /// Constant alpha, so the opacity never changes with mouse position.
        /// </summary>
        private static readonly AlphaValueGetter getAlpha = delegate { return 100; };

        public override bool ReactToEvents
        {
            get { return base.ReactToEvents && annotationView.IsSelected; } // only react to events if this annotation is selected
            set { base.ReactToEvents = value; }
        }

        public DeleteButton(Func parentRectangle, AnnotationView annotationView)
            : base(Resources.Close, parentRectangle, getAlpha, Color.DimGray, null)
        {
            this.annotationView = annotationView;
        }
    }
}
