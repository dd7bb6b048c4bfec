/*
 * Places text annotation captions along the top and bottom edges of the output. It searches
 * arrangements with the A* Optimize method over State objects. The score it minimises adds up the
 * connector lengths and ten times the caption area that overlaps the image edges, the EXIF and
 * credit text areas, or other captions. Once the best state is found, the top and bottom margins
 * are resized to fit the captions that ended up on each edge.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.WinForms.Controls.Util;
using Annotate.WinForms.Exif;
using Annotate.WinForms.Properties;
using AStar.Base;

namespace Annotate.WinForms.Export.XMP.Layout.AStarArrangement
{
    /// <summary>
    /// A overlap-minimizing arrangement based on A*.
    /// </summary>
    public class OptimalArrangement : RenderLayout<IRender>
    {
        /// <summary>
        /// The EXIF data and author are used only to measure the forbidden text areas that captions
        /// are scored against.
        /// </summary>
        private readonly IExifInfo exif;                
        private Credentials author;

        public OptimalArrangement(RenderOptions options, IExifInfo exif, Credentials author) 
            : base(options)
        {
            this.exif = exif;
            this.author = author;
        }

        protected override IRender Create(Annotation a)
        {
            return RenderElementFactory.Create(a, this.Transform, Options);
        }

        public override List<IRender> DoArrangeElements(List<IRender> toRender)
        {
            // This caps the search, not a target. Optimize is called with a stop condition that is
            // always false, so it runs until the cap or an empty open list, and then returns the
            // state of the last best node.
            int maxiterations = 100;
            var astar = new AstarAlgorithm<State>();
            State state = State.Create(toRender, this.Options);

            // Optimize the state unless all we have is metadata blocks
            var mustOptimize = toRender.Exists(i => !(i is IRenderMetadata));
            List<IRender> optimized;
            if (mustOptimize)
            {
                var sw = Stopwatch.StartNew();
                // Optimize works on the copies that State makes, so the list handed back comes
                // from the optimised state, not from toRender.
                State optimal = astar.Optimize(state, Heuristic, maxiterations);
                Trace.WriteLine(String.Format("Optimization took: {0} ms ({1} iterations)", sw.ElapsedMilliseconds, maxiterations));
                
                optimized = optimal.List;
            }
            else
            {
                // With only metadata blocks there is nothing to place, so the first state's list
                // is used unchanged.
                optimized = state.List;
            }
            
            // This is reset first so that GetMetadataHeight does not carry an earlier BottomMargin
            // over when there is no metadata block. LineHeight 12, metadata
            // height 40 and a 30 px bottom caption give 72 + 40 + 50 = 162.
            Options.BottomMargin = 0;
            Options.BottomMargin = 6 * LineHeight + GetMetadataHeight(toRender) + ComputeRequiredBottomMarginSize(optimized);
            Options.TopMargin = 0;
            // TopMargin is cleared first because ComputeRequiredTopMarginSize starts from the
            // current TopMargin. The margin becomes the taller of 24 and the tallest top caption
            // plus 20. A 30 px caption gives 50.
            Options.TopMargin = Math.Max(24, ComputeRequiredTopMarginSize(optimized));

            return optimized;
        }

        private int ComputeRequiredTopMarginSize(List<IRender> res)
        {
            // The search starts from the existing top margin, so the result is never less than
            // that.
            int required = Options.TopMargin;

            foreach (IRender r in res)
            {
                if (r.Type == AnnotationType.Text)
                {
                    IRenderCaption caption = r.Caption;
                    if (caption.Edge == Edge.Top)
                    {
                        Rectangle rect = caption.GetRectangle(Options);
                        if (rect.Height + 20 > required)
                        {
                            required = rect.Height + 20;
                        }
                    }

                }
            }

            return required;
        }

        private int ComputeRequiredBottomMarginSize(List<IRender> res)
        {
            // This returns 0 when no caption sits on the bottom edge, and otherwise the tallest
            // bottom caption plus 20 px.
            int required = 0;

            foreach (IRender r in res)
            {
                if (r.Type == AnnotationType.Text)
                {
                    IRenderCaption caption = r.Caption;
                    if (caption.Edge == Edge.Bottom)
                    {
                        Rectangle rect = caption.GetRectangle(Options);
                        if (rect.Height + 20 > required)
                        {
                            required = rect.Height + 20;
                        }
                    }

                }
            }

            return required;
        }
        

        private int GetMetadataHeight(List<IRender> toRender)
        {
            // Find returns the first metadata-type render. If that render does not implement
            // IRenderMetadata, the cast gives null and the fallback below is used.
            IRenderMetadata md = toRender.Find(r => r.Type == AnnotationType.Metadata) as IRenderMetadata;
            if (md != null)
            {
                return md.RequiredMetadataSize.Height;
            }

            // With no metadata block, this returns the current bottom margin, which
            // DoArrangeElements has set to 0 just before calling it.
            return Options.BottomMargin;
        }


        private double Heuristic(State state)
        {
            double lineSum = Line.SumLineLengths(state.List);            
            double overlapSum = SumOverlappingArea(state.List, 
                Options.OutputRectangle, 
                GetForbiddenRectangles(), 
                Options);

            // Overlap counts ten times as much per pixel as connector length. Lines of 200 px and
            // 15 px² of overlap score 200 + 150 = 350.
            return lineSum + overlapSum * 10;
        }

        private IEnumerable<Rectangle> GetForbiddenRectangles()
        {
            // The 1×1 bitmap only provides a Graphics object for measuring text. Because this is
            // an iterator, each enumeration runs the body again, creating the bitmap and measuring
            // the text again.
            using (Bitmap bmp = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    if (Options.RenderExif)
                    {
                        // The three EXIF text areas are forbidden only when EXIF rendering is
                        // switched on.
                        yield return GetExifRectangle(g, ExifWrapper.FormatShortExifText(exif));
                        yield return GetCameraModelRectangle(g, ExifWrapper.GetCameraModel(exif));
                        yield return GetCopyrightTextRectangle(g, ExifWrapper.FindCopyrightText(exif));
                    }
                    
                    if (Options.IncludeUserCredentials && author != null)
                    {
                        yield return GetCredentialsRectangle(g,
                            String.Format(Resources.AnnotatedByText, author.RealName));                        
                    }
                }
            }

            yield break;
        }

        public static double SumOverlappingArea(List<IRender> renders, Rectangle outputRectangle, RenderOptions options)
        {
            // The overload without forbidden areas passes an empty list, so only edge and
            // caption-to-caption overlap count.
            return SumOverlappingArea(renders, outputRectangle, new List<Rectangle>(), options);
        }

        public static double SumOverlappingArea(List<IRender> renders, Rectangle outputRectangle, IEnumerable<Rectangle> forbidRectangles, RenderOptions options)
        {
            double t = 0;

            foreach (IRender r in renders)
            {
                // Only text captions are scored. Other render types add nothing and are also
                // skipped as partners in OverlapOthers.
                if (r.Type == AnnotationType.Text)
                {
                    t += OverLapEdges(r, outputRectangle, options);
                    t += OverLapForbids(r, forbidRectangles, options);
                    t += OverlapOthers(renders, r, options);
                }
            }

            return t;
        }

        private static double OverLapForbids(IRender render, IEnumerable<Rectangle> forbidRectangles, RenderOptions options)
        {
            double sum = 0;

            foreach (Rectangle rectangle in forbidRectangles)
            {
                sum += GetIntersectionArea(render, rectangle, options);
            }

            return sum;
        }

        private static double GetIntersectionArea(IRender render, Rectangle rect, RenderOptions options)
        {
            Rectangle inter = render.Caption.GetRectangle(options);
            inter.Intersect(rect);

            // Rectangle.Intersect leaves an empty rectangle when the two do not meet, so no
            // overlap gives 0.
            return inter.Width * inter.Height;
        }

        private static double OverLapEdges(IRender render, Rectangle outputRectangle, RenderOptions options)
        {         
            Rectangle renditionRectangle = render.Caption.GetRectangle(options);
            Rectangle intersected = render.Caption.GetRectangle(options);

            intersected.Intersect(outputRectangle);

            // This is the caption area that lies outside the output. For a 100×20 caption with 30
            // px past the edge, it is 2000 minus 70×20 = 600.
            return renditionRectangle.Width * renditionRectangle.Height - 
                intersected.Width * intersected.Height;
        }

        private static double OverlapOthers(List<IRender> renders, IRender render, RenderOptions options)
        {
            double sum = 0;

            foreach (IRender other in renders)
            {
                // ReferenceEquals skips the caption itself. Each overlapping pair is counted from
                // both sides, once as render and once as other.
                if (other.Type == AnnotationType.Text && !object.ReferenceEquals(other, render))
                {
                    var intersection = other.Caption.GetRectangle(options);
                    // The other caption grows by 3 px on every side, so captions closer than 3 px
                    // apart also count as overlapping. A 50×10 caption is tested as 56×16.
                    intersection.Inflate(3, 3);
            
                    intersection.Intersect(render.Caption.GetRectangle(options));                    
                    double intersectionArea = intersection.Width * intersection.Height;
                    sum += intersectionArea;
                }
            }

            return sum;
        }

        public override Point MetadataPosition(List<IRender> elements)
        {            
            // The metadata block goes at the left margin on the third lower line, moved down by
            // the space that bottom-edge captions need.
            int y = Options.GetLowerLineCoordinate(3, LineHeight, lineSpacing);

            // Add some room for opaque captions
            int extra = ComputeRequiredBottomMarginSize(elements);

            int lmargin = Options.LeftMargin;
            return new Point(lmargin, y + extra);
        }
    }
}
