/*
 * Renders one note annotation for export as a text caption, a box over the annotated area, and a
 * connector line drawn between them. The caption and box elements are created lazily on first
 * access and then reused, so Render, Connector and Clone all work on the same pair. The connector
 * is not stored; it is recomputed from both element rectangles each time it is read.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Annotate.Core.Domain;
using Annotate.Core;
using Annotate.WinForms.Drawing;
using Annotate.WinForms.Drawing.ControlElements;
using Annotate.WinForms.Controls;


namespace Annotate.Core.Export {
    public class NoteRenderer : IRender, ICloneable {
        private readonly Annotation annotation;
        private IAnnotationTransform transform;
        private TextRenderElement caption;
        private BoxRenderElement box;
        private RenderOptions options;

        public IAnnotationTransform Transform {
            get { return transform; }
        }

        /// <summary>
        /// Only the annotation is checked for null. Transform and options are stored as given and
        /// passed on to the elements when they are first built.
        /// </summary>
        public NoteRenderer(Annotation annotation, IAnnotationTransform transform, RenderOptions options) {
    		if (annotation == null) {
				throw new ArgumentNullException("annotation");
			}
			this.annotation = annotation;
            this.options = options;
            this.transform = transform;
        }

    	public IRenderCaption Caption {
            get {
                if (caption == null) {
                    caption = new TextRenderElement(annotation.Text, options);
                }
                return caption;
            }
        }

        public IRenderElement Note {
            get {
                if(box == null) {
                    box = new BoxRenderElement(annotation, transform);
                }
                return box;
            }
        }

        /// <summary>
        /// The caption is drawn first and the box second. The connector is drawn last, so it lies
        /// over both.
        /// </summary>
        public void Render(Graphics graphics, IRenderLayout layout, List<IRender> elements) {
            Caption.Render(graphics, layout);
            Note.Render(graphics, layout);

            Line line = Connector;
            DrawingUtil.RenderConnectorLine(graphics, line);
        }
        
        public override string ToString() {
            return ID;
        }

        /// <summary>
        /// Each endpoint is chosen by looking at both rectangles. Moving either the caption or the
        /// box can therefore shift both ends of the line.
        /// </summary>
        public Line Connector {
            get {
                Rectangle captionRectangle = Caption.GetRectangle(options);
                Rectangle boxRectangle = Note.GetRectangle(options);

                Point a = Geometry.GetCaptionConnectionPoint(captionRectangle, boxRectangle);
                Point b = Geometry.GetBoxConnectionPoint(boxRectangle, captionRectangle);
    			return new Line(a, b);
            }
        }

        public Edge PreferredEdge {
            get;
            set;
        }

        public string ID {
            get { return annotation.ID; }
        }


        public AnnotationType Type {
			get { return annotation.Type; }
		}

        /// <summary>
        /// The nested initializer sets Edge and XLocation on the new instance's lazily created
        /// caption, which copies the caption placement. The box is rebuilt from the same annotation
        /// and transform.
        /// </summary>
        public object Clone() {
            return new NoteRenderer(annotation, transform, options) {
                Caption = { Edge = Caption.Edge, XLocation = Caption.XLocation }, 
                PreferredEdge = PreferredEdge
            };
        }
    }
}
