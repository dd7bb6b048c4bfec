/*
 * Keeps a form placed at a point computed by the location delegate from a control. It recomputes
 * that point whenever the parent form moves or resizes. StartPosition is set to Manual so the
 * assigned Location is used.
 */
using System;
using System.Windows.Forms;

namespace Annotate.WinForms
{
    public class StickyForm
    {
        private readonly Form form;
        private readonly LocationGetter location;
        private readonly Control parent;
        private readonly Form parentForm;

        public StickyForm(Form form, LocationGetter location, Control relativeParent, Form parentForm)
        {
            this.form = form;
            form.StartPosition = FormStartPosition.Manual;
            this.location = location;
            parent = relativeParent;
            this.parentForm = parentForm;
            // Only the parent form's events trigger repositioning; moving the control within the
            // form does not.
            this.parentForm.LocationChanged += parent_LocationChanged;
            this.parentForm.SizeChanged += parent_SizeChanged;
            SetLocation();
        }

        private void SetLocation()
        {
            form.Location = location(parent);
        }

        private void parent_SizeChanged(object sender, EventArgs e)
        {
            SetLocation();
        }

        private void parent_LocationChanged(object sender, EventArgs e)
        {
            SetLocation();
        }

        /// <summary>
        /// The class is not IDisposable, so callers must call Dispose themselves; until then the
        /// parent form's events keep this object reachable.
        /// </summary>
        public void Dispose()
        {
            parentForm.SizeChanged -= parent_SizeChanged;
            parentForm.LocationChanged -= parent_LocationChanged;
        }
    }
}
