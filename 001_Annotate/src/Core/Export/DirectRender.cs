/*
 * Renders one annotation straight onto a Graphics. It keeps the annotation, its transform and the
 * layout, and builds a BoxRenderElement for the note and a PositionedCaption for the text the
 * first time each is requested; after that it reuses them. Render draws the note and then the
 * caption. The caption holds this instance as its parent and reads the note's rectangle and Author
 * from it while drawing. Author comes from the layout given at construction, not from the layout
 * passed to Render.
 */
using System;
using System.Drawing;
using Annotate.Core.Domain;

namespace Annotate.Core.Export
{
    public class DirectRender : IDirectRender
    {
        private readonly Annotation annotation;
        private IAnnotationTransform transform;
        private readonly DirectRenderLayout layout;
        private RenderOptions options;
        private PositionedCaption caption;
        private BoxRenderElement note;

        public DirectRender(Annotation annotation, RenderOptions options, IAnnotationTransform transform,
            DirectRenderLayout layout)
        {
            this.annotation = annotation;
            this.transform = transform;
            this.layout = layout;
            this.options = options;
        }

        public object Clone()
        {
            return this;
        }

        IRenderCaption IRender.Caption
        {
            get { return Caption; }
        }

        public IRenderElement Note
        {
            get
            {
                if (note == null)
                {
                    note = new BoxRenderElement(annotation, transform);
                }

                return note;
            }
        }

        public IRenderPositionedCaption Caption
        {
            get
            {
                if (caption == null)
                {
                    // The caption gets this instance as parent so that it can reach Note and
                    // Author while it renders.
                    caption = new PositionedCaption(annotation.Text, this);
                }

                return caption;
            }
        }

        IRenderElement IRender.Note
        {
            get { return Note; }
        }

        public Line Connector
        {
            get { throw new System.NotImplementedException(); }
        }

        public Edge PreferredEdge
        {
            get
            {
                throw new System.NotImplementedException();
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public string ID
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public AnnotationType Type
        {
            get { return annotation.Type; }
        }

        public Credentials Author
        {
            get { return layout.Author; }
        }

        public void Render(Graphics graphics, IRenderLayout layout, System.Collections.Generic.List<IRender> elements)
        {
            // The note box is drawn first, so the caption that follows is painted over it rather
            // than under it.
            Note.Render(graphics, layout);
            Caption.Render(graphics, layout);
        }
    }
}
