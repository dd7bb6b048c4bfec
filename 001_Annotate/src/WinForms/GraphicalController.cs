/*
 * Keeps the list of drawable elements for one surface and passes settings, drawing, hit tests and
 * selection to each of them in list order. New elements take on the controller's current
 * ReactToEvents and ControlsEnabled values. Their Invalidated events are forwarded through the
 * controller's own Invalidated event. A single preview box is drawn beneath all elements.
 */
using System;
using System.Collections.Generic;
using Annotate.Core.Domain;
using Annotate.Core;
using System.Drawing;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Util;


namespace Annotate.WinForms {
    public class GraphicalController {
        private List<GraphicalElement> elements = new List<GraphicalElement>();
        private AnnotationPreview previewAnnotation;

        public bool AnnotationHighlightTestEnabled {
            get { return AnnotationView.HighlightTestEnabled; }
            set { AnnotationView.HighlightTestEnabled = value; }
        }

        private bool controlsEnabled = true;
        public bool ControlsEnabled {
            get { return controlsEnabled; }
            set {
                // This loop updates the elements already in the list. Elements added later pick up
                // the stored value in AddAnnotation.
                foreach(GraphicalElement element in elements) {
                    element.ControlsEnabled = value;
                }
                this.controlsEnabled = value;
            }
        }

        private bool reactToEvents = true;
        
        public bool ReactToEvents {
            get { return reactToEvents; }
            set {
                    reactToEvents = value;
                    foreach(GraphicalElement element in elements) {
                      element.ReactToEvents = value;
                      // Each element also gets SetEnabled or SetDisabled, the same as
                      // AddAnnotation applies to new elements.
                      if(value) {
                          element.SetEnabled();
                      } else {
                          element.SetDisabled();
                      }
                    }
                }
            }

        public event EventHandler Invalidated;

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removing itself between the null
        /// check and the call cannot lead to a call on null.
        /// </summary>
        protected void OnInvalidated() {
            EventHandler handler = Invalidated;
            if (handler != null)
                handler(this, new EventArgs());
        }

        public GraphicalController() {
            previewAnnotation = new AnnotationPreview();
        }

        public IViewAnnotation AddAnnotation(GraphicalElementAnnotation element) {
            elements.Add(element);
            // Any element's invalidation is passed on as the controller's own, so a single
            // subscriber can repaint the whole surface.
            element.Invalidated += new EventHandler(element_Invalidated);
            if(reactToEvents) {
                element.SetEnabled();
            } else {
                element.SetDisabled();
            }
            element.ReactToEvents = ReactToEvents;
            element.ControlsEnabled = ControlsEnabled;
            return element;
        }

        void element_Invalidated(object sender, EventArgs e) {
            OnInvalidated();
        }

        public void SetPreview(Rectangle rectangle) {
            previewAnnotation.SetPreviewRectangle(rectangle);
        }

        public void ClearPreview() {
            previewAnnotation.ClearPreview();
        }

        public void Draw(Graphics graphics) {
            // The preview is drawn first and then the elements in insertion order. Later-added
            // elements therefore paint over earlier ones and over the preview.
            previewAnnotation.Draw(graphics);
            foreach(GraphicalElement e in elements) {
                e.Draw(graphics);
            }
        }
        /// <summary>
        /// Runs the highlight test on every element and combines the results.
        /// </summary>
        public HT HighLightTest(Point location) {
            bool anyChanged = false;
            bool selectable = true;
            // There is no early exit, so every element is tested and can update its own highlight.
            // If one element reports Continue as false, the combined result is not selectable. If
            // one needs a redraw, the combined result needs one.
            foreach(GraphicalElement e in elements) {
                HT ht = e.HighlightTest(location);
                if(ht.Redraw) anyChanged = true;
                if(!ht.Continue) {
                    selectable = false;
                }
            }
            return new HT(selectable, anyChanged);
        }


        public AnnotationView HitTest(Point location) {
            foreach(GraphicalElement e in elements) {
                // Only annotation views are hit-tested. The first match in insertion order wins,
                // even though later elements are drawn on top of it.
                if(e is AnnotationView) {
                    AnnotationView av = e as AnnotationView;
                    if(av.HitTest(location)) {
                        return av;
                    }
                }
            }
            return null;
        }

        public void Select(Annotation annotation) {
            foreach(GraphicalElement e in elements) {
                e.SelectIfHasAnnotation(annotation);
            }
        }

        public void ClearSelection() {
            foreach(GraphicalElement e in elements) {
                e.IsSelected = false;
            }
        }

        public void Clear() {
            foreach(GraphicalElement e in elements) {
                // Each element is disposed before the list is emptied.
                e.Dispose();
            }
            elements.Clear();
        }

        public void Delete(Annotation value) {
            // Removes every element whose HasAnnotation matches. For annotation views, all entries
            // sharing the ID go at once.
            elements.RemoveAll(e => e.HasAnnotation(value));
        }
    }
}
