/*
 * Lays out note annotations for direct rendering. Create builds a DirectRender only for notes,
 * handing each one this layout, and DoArrangeElements places each note's caption just inside the
 * top-left corner of the note's rectangle. The layer's author is read once, at construction, and
 * exposed through Author.
 */
using System;
using System.Collections.Generic;
using Annotate.Core.Domain;
using System.Drawing;

namespace Annotate.Core.Export
{
    public class DirectRenderLayout : RenderLayout<IDirectRender>
    {
        private Credentials author;

        public DirectRenderLayout(RenderOptions options, Layer layer) : base(options) 
        { 
            this.author = layer.Author;
        }

        public Credentials Author
        {
            get { return this.author; }
        }

        /// <summary>
        /// Always the origin (0, 0), whatever elements are passed.
        /// </summary>
        public override System.Drawing.Point MetadataPosition(List<IRender> elements)
        {
            return new Point();
        }

        /// <summary>
        /// Returns null for every annotation type other than Note.
        /// </summary>
        protected override IDirectRender Create(Annotation a)
        {
            if (a.Type == AnnotationType.Note) 
            {
                return new DirectRender(a, Options, Transform, this);
            }
            else return null;
        }


        public override List<IDirectRender> DoArrangeElements(List<IDirectRender> toRender)
        {
            List<IDirectRender> toReturn = new List<IDirectRender>();
            System.Drawing.Point caption;
            foreach (IDirectRender r in toRender)
            {
                if (r.Type == AnnotationType.Note)
                {
                    // The caption sits 4 pixels right of and below the note's top-left corner, so
                    // a note at (10, 20) puts its caption at (14, 24).
                    caption = r.Note.GetRectangle(this.Options).Location;
                    caption.Offset(4, 4);
                    r.Caption.Location = caption;
                    toReturn.Add(r);
                }

                if (r.Type == AnnotationType.Tag)
                {
                    toReturn.Add(r);
                }
            }
            return toRender;
        }

       
    }
}
