/*
 * Links an annotation list view and an interactive layout in both directions. Selecting an
 * annotation in the layout starts editing it in the list, and edits made in the list are pushed
 * back into the layout. Each setter unhooks the previous object's handler before hooking the new
 * one, so swapping either one leaves a single subscription.
 */
using Annotate.WinForms.Drawing.Layouting;
using Annotate.Core.Domain;
using Annotate.WinForms.Controls;
using Annotate.Core.Util;

namespace Annotate.WinForms.Controllers
{
    public class ExportAnnotationListController
    {
        private InteractiveLayoutBase layout;
        private IAnnotationList view;


        public InteractiveLayoutBase Layout
        {
            get { return layout; }
            set
            {
                if (layout != null)
                {
                    layout.AnnotationSelected -= layout_AnnotationSelected;
                }
                layout = value;
                layout.AnnotationSelected += layout_AnnotationSelected;
            }
        }

        public IAnnotationList View
        {
            get { return view; }
            set
            {
                if (view != null)
                {
                    view.AnnotationUpdated -= view_AnnotationUpdated;
                }
                view = value;
                if (view != null)
                {
                    // Any non-null view assigned here is made editable.
                    view.Editable = true;
                    view.AnnotationUpdated += view_AnnotationUpdated;
                }
                
            }
        }

        private void view_AnnotationUpdated(object sender, TEventArgs<Annotation> e)
        {
            if (layout != null)
            {
                layout.UpdateAnnotation(e.Value);
            }
        }

        private void layout_AnnotationSelected(object sender, TEventArgs<Annotation> e)
        {
            // Relies on View having been set before the layout raises a selection.
            view.BeginUpdate(e.Value);
        }
    }
}
