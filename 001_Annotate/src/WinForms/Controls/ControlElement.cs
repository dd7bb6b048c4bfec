/*
 * Base for drawable, clickable overlay elements whose fill opacity follows the mouse. A subclass
 * supplies the draw and hit-test regions. HighlightTest asks the alpha getter for an opacity at
 * the mouse point and notes whether it changed. DrawSelf then fills the draw region with the base
 * color at that opacity when ShouldDraw allows. Mouse handlers registered through the protected
 * helpers are also recorded here so that Dispose can unregister them from InputProcessor. After
 * Dispose, drawing does nothing, and hit and highlight tests return early.
 */
#region

using System;
using System.Collections.Generic;
using Annotate.WinForms.Controls.Util;
using Color=System.Drawing.Color;
using Graphics=System.Drawing.Graphics;
using Pen=System.Drawing.Pen;
using Point=System.Drawing.Point;
using Rectangle=System.Drawing.Rectangle;
using Region=System.Drawing.Region;

#endregion

namespace Annotate.WinForms.Controls
{
    /// <summary>
    /// Maps a mouse position to the alpha used when filling the element; Color.FromArgb requires it
    /// to lie in 0 to 255.
    /// </summary>
    public delegate int AlphaValueGetter(Point mouseLocation);

    public abstract class ControlElement : IDisposable, IInvalidate, IDraw
    {
        private Color BaseColor { get; set; }
        private bool isDisposed;

        protected AlphaValueGetter alphaValueGetter;
        /// <summary>
        /// Opacity from the most recent HighlightTest; it stays 0, fully transparent, until the
        /// first test runs.
        /// </summary>
        private int alphaValue;
        /// <summary>
        /// Compared with alphaValue to tell whether a highlight test changed the opacity.
        /// </summary>
        private int lastAlphaValue;

        /// <summary>
        /// Every per-mode handler, kept with its mode so Dispose can remove it from the matching
        /// InputProcessor.
        /// </summary>
        private readonly List<Util.Tuple<InputMode, MouseInputHandler>> handlers = new List<Util.Tuple<InputMode, MouseInputHandler>>();
        /// <summary>
        /// Holds handlers from both AddGlobalHandler and InsertGlobalHandler, which are removed
        /// together on Dispose.
        /// </summary>
        private readonly List<MouseInputHandler> globalHandlers = new List<MouseInputHandler>();

        /// <summary>
        /// This event is fired whenever this element needs to be redrawn
        /// </summary>
        public event EventHandler Invalidated;

        protected void OnInvalidated()
        {
            // Copying the delegate first keeps a subscriber that unsubscribes between the null
            // check and the call from causing a null reference.
            EventHandler handler = Invalidated;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        protected void InsertMouseHandler(InputMode inputMode, MouseInputHandler handler)
        {
            var inputProcessor = InputProcessor.Get(inputMode);
            inputProcessor.InsertMouseHandler(handler);
            handlers.Add(new Util.Tuple<InputMode, MouseInputHandler>(inputMode, handler));
        }

        protected void AddGlobalHandler(MouseInputHandler handler)
        {
            InputProcessor.AddGlobalHandler(handler);
            globalHandlers.Add(handler);
        }

        protected void InsertGlobalHandler(MouseInputHandler handler)
        {
            InputProcessor.InsertGlobalHandler(handler);
            globalHandlers.Add(handler);
        }

        protected ControlElement(AlphaValueGetter alphaValueGetter, Color baseColor)
        {
            this.alphaValueGetter = alphaValueGetter;
            BaseColor = baseColor;
        }

        private System.Drawing.Brush GetDrawBrush()
        {
            return new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(alphaValue, BaseColor));
        }

        public virtual HT HighlightTest(Point location)
        {
            if (!ReactToEvents)
            {
                return new HT(true, false);
            }
            if (isDisposed)
            {
                return new HT(true, false);
            }
            // Redraw is reported only when the opacity differs from the previous test; a getter
            // returning 100 twice in a row yields no redraw the second time.
            alphaValue = alphaValueGetter(location);
            bool redraw = !(alphaValue == lastAlphaValue);
            lastAlphaValue = alphaValue;
            if (CanOverrideCursor)
            {
                if (HitTest(location))
                {
                    System.Windows.Forms.Cursor.Current = cursor;
                }
                else
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
            return new HT(true, redraw);
        }

        public void DrawSelf(Graphics g, ViewState state, bool isSelected)
        {
            if (isDisposed)
            {
                return;
            }
            if (ShouldDraw(state, isSelected))
            {
                DoDrawSelf(g);
            }
        }

        /// <summary>
        /// Uses the alpha stored by the last HighlightTest; brush and region are disposed after
        /// each fill, and a null region draws nothing.
        /// </summary>
        public virtual void DoDrawSelf(Graphics g)
        {
            using (System.Drawing.Brush brush = GetDrawBrush())
            {
                using (Region region = GetDrawRegion())
                {
                    if (region != null)
                    {
                        g.FillRegion(brush, region);
                    }
                }
            }
        }

        protected abstract Region GetDrawRegion();

        protected abstract Region GetHitTestRegion();

        /// <summary>
        /// By default the element is painted only in the Highlight view state, and isSelected is
        /// ignored.
        /// </summary>
        protected virtual bool ShouldDraw(ViewState state, bool isSelected)
        {
            return state == ViewState.Highlight;
        }

        public bool HitTest(Point location)
        {
            if (!ReactToEvents)
            {
                return false;
            }
            if (isDisposed)
            {
                return false;
            }
            // The region is rebuilt for each test and disposed afterwards, and a null region
            // counts as a miss.
            using (Region region = GetHitTestRegion())
            {
                if (region != null)
                {
                    return region.IsVisible(location);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Runs once, since the flag turns repeated calls into no-ops; the cursor is disposed
        /// first, then global and per-mode handlers are unregistered.
        /// </summary>
        public virtual void Dispose()
        {
            if (!isDisposed)
            {
                DisposeCursor();
                RemoveGlobalHandlers();
                RemoveInstanceHandlers();
                isDisposed = true;
            }
        }

        private void DisposeCursor()
        {
            if (cursor != null)
            {
                cursor.Dispose();
            }
        }

        private void RemoveInstanceHandlers()
        {
            foreach (var tuple in handlers)
            {
                InputMode inputMode = tuple.Value1;
                MouseInputHandler instanceHandler = tuple.Value2;
                InputProcessor.Get(inputMode).RemoveInputHandler(instanceHandler);
            }
        }

        private void RemoveGlobalHandlers()
        {
            foreach (var globalHandler in globalHandlers)
            {
                InputProcessor.RemoveGlobalHandler(globalHandler);
            }
        }

        private bool CanOverrideCursor { get { return false; } }
        protected System.Windows.Forms.Cursor cursor;

        /// <summary>
        /// This function can react to annotation events. If false, Mouse Events are forwarded
        /// to AnnotationViews
        /// </summary>
        public virtual bool ReactToEvents
        {
            get { return reactToEvents; }
            set { reactToEvents = value; }
        }

        public void Invalidate()
        {
            OnInvalidated();
        }

        /// <summary>
        /// Defaults to true, so new elements respond to input until told otherwise.
        /// </summary>
        private bool reactToEvents = true;
    }
}
