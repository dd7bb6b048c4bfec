/*
 * Holds a single preview rectangle and draws it as a translucent green annotation box. It is drawn
 * only after SetPreviewRectangle and until the next ClearPreview.
 */
using System.Drawing;
using Annotate.Core.Domain;
using System.Diagnostics;

namespace Annotate.WinForms.Controls {
    public class AnnotationPreview {
        private readonly Color currentColor = Color.FromArgb(100, Color.Green);
        
        private Rectangle previewRectangle;
        private bool enabled;

        public AnnotationPreview() {}

        public void SetPreviewRectangle(Rectangle value) {
            Trace.WriteLine("AnnotationPreview.SetPreviewRectangle" + GetHashCode());

            this.previewRectangle = value;
            this.enabled = true;
        }

        /// <summary>
        /// Only the flag is turned off and the last rectangle is kept. The next SetPreviewRectangle
        /// replaces it.
        /// </summary>
        public void ClearPreview() {
            Trace.WriteLine("AnnotationPreview.ClearPreview" + GetHashCode());
            this.enabled = false;
        }

        public void Draw(Graphics g) {
            if(enabled) {
                Rectangle rectangle = previewRectangle;
                DrawingUtil.DrawAnnotationBoxRectangle(g, rectangle, currentColor);
            }
        }
    }
}
