/*
 * A user control that hosts one inner PictureBox and passes through its image, size mode and paint
 * and mouse events. It zooms by growing the inner box past the control's edges and pans by moving
 * it. Each zoom step changes the box by a fraction of its size, shifts it to keep its centre in
 * place, and clamps its position so it still covers the control. Zooming smaller than the control
 * falls back to ZoomFit. MouseDown stores the anchor point that MouseMove measures from, and
 * xScale holds the zoom ratio that resizing, panning checks and zoom steps all read.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.WinForms.Controls.Util;

namespace Annotate.WinForms.Controls
{
	public class SmartPictureBoxBase : UserControl, IInvalidate
	{
		PictureBox pictureBoxMain;
		IAnnotationCoordinateTransform transform;
		/// <summary>
		/// Turns on the size dump in PrintDebug, which runs only in builds where DEBUG is defined.
		/// </summary>
		public bool Log;

		public SmartPictureBoxBase()
		{
			InitializeComponent();
			pictureBoxMain.SizeMode = PictureBoxSizeMode.Zoom;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (AutoAdjustSizeMode)
			{
				if (pictureBoxMain.Image == null)
					return;
				pictureBoxMain.SizeMode = GetAutoSizeMode(pictureBoxMain.Image);
			}
			// Sizes the inner box to xScale times the control, so a zoom level survives a resize.
			// With AutoAdjustSizeMode on and no image, the method returns early and this resize is
			// skipped.
			pictureBoxMain.Width = (int)(xScale*Width);
			pictureBoxMain.Height = (int)(xScale*Height);
		}

		[Conditional("DEBUG")]
		void PrintDebug()
		{
			if (Log)
			{
				Console.WriteLine("Size: " + Size.ToString());
				Console.WriteLine("PBSize: " + pictureBoxMain.Size);
				Console.WriteLine("dx: " + (Width - pictureBoxMain.Width));
				Console.WriteLine("dy: " + (Height - pictureBoxMain.Height));
				Console.WriteLine("left: " + pictureBoxMain.Left);
				Console.WriteLine("right : " + pictureBoxMain.Right);
				Console.WriteLine("ScaleX: " + ScaleX);
				Console.WriteLine("ScaleY: " + ScaleY);
				Console.WriteLine("xscale: " + xScale);
				Console.WriteLine("yscale: " + yScale);
			}
		}

		/// <summary>
		/// Picks Zoom if the image is larger than the inner box in either dimension, otherwise
		/// CenterImage. For example, a 200x150 box with a 300x100 image gets Zoom.
		/// </summary>
		PictureBoxSizeMode GetAutoSizeMode(Image image)
		{
			if (image == null) return PictureBoxSizeMode.Zoom;
			if (pictureBoxMain.Width < image.Width || pictureBoxMain.Height < image.Height)
				return PictureBoxSizeMode.Zoom;
			return PictureBoxSizeMode.CenterImage;
		}

		public virtual Image Image
		{
			get { return pictureBoxMain.Image; }
			// Setting an image here always resets zoom and pan through ZoomFit.
			set
			{
				pictureBoxMain.Image = value;
				ZoomFit();
			}
		}

		public PictureBoxSizeMode SizeMode
		{
			get { return pictureBoxMain.SizeMode; }
			set { pictureBoxMain.SizeMode = value; }
		}

		public float LeftMargin
		{
			get
			{
				return PictureBoxUtil.GetLeftMargin(this);
			}
		}

		public float TopMargin
		{
			get
			{
				return PictureBoxUtil.GetTopMargin(this);
			}
		}

		public double PictureWidth
		{
			get
			{
				return PictureBoxUtil.GetPictureWidth(this);
			}
		}

		public double PictureHeight
		{
			get
			{
				return PictureBoxUtil.PictureHeight(this);
			}
		}

		public double RatioH
		{
			get { return PictureHeight/(float) pictureBoxMain.Height; }
		}

		public double RatioW
		{
			get { return PictureWidth/(float) pictureBoxMain.Width; }
		}

		bool autoAdjustSizeMode = true;

		[DefaultValue(true)]
		[Browsable(true)]
		[Category("Behavior")]
		public bool AutoAdjustSizeMode
		{
			get { return autoAdjustSizeMode; }
			set { autoAdjustSizeMode = value; }
		}

		/// <summary>
		/// Unlike the Image setter, this keeps the current zoom and ignores AutoAdjustSizeMode. A
		/// null image leaves the size mode unchanged.
		/// </summary>
		public void ShowPreview(Image image)
		{
			if (image != null)
			{
				if (image.Width > pictureBoxMain.Width || image.Height > pictureBoxMain.Height)
				{
					pictureBoxMain.SizeMode = PictureBoxSizeMode.Zoom;
				}
				else
				{
					pictureBoxMain.SizeMode = PictureBoxSizeMode.CenterImage;
				}
			}
			pictureBoxMain.Image = image;
		}

		public event PaintEventHandler Paint
		{
			add { pictureBoxMain.Paint += value; }
			remove { pictureBoxMain.Paint -= value; }
		}

		public event MouseEventHandler MouseDown
		{
			add { pictureBoxMain.MouseDown += value; }
			remove { pictureBoxMain.MouseDown -= value; }
		}

		public event MouseEventHandler MouseUp
		{
			add { pictureBoxMain.MouseUp += value; }
			remove { pictureBoxMain.MouseUp -= value; }
		}

		public event MouseEventHandler MouseMove
		{
			add { pictureBoxMain.MouseMove += value; }
			remove { pictureBoxMain.MouseMove -= value; }
		}

		public Control ImageSurface
		{
			get { return pictureBoxMain; }
		}

		/// <summary>
		/// Keeps the current zoom and pan, and changes the size mode only when AutoAdjustSizeMode
		/// is on.
		/// </summary>
		protected void SetImage(Image contents)
		{
			pictureBoxMain.Image = contents;
			if (AutoAdjustSizeMode)
				SizeMode = GetAutoSizeMode(pictureBoxMain.Image);
		}

		/// <summary>
		/// Let's the owner decide when we should be invalidated. Useful for large number of annotations,
		/// can be used to minimize redraws since the annotation itself cannot know when all annotations
		/// are done re-rendering
		/// </summary>
		public void Invalidate()
		{
			if(IsValidImage())
				pictureBoxMain.Invalidate();
		}


		private bool IsValidImage()
		{
			return true;
		}

		#region Component Designer generated code

		void InitializeComponent()
		{
			pictureBoxMain = new PictureBox();
			((System.ComponentModel.ISupportInitialize) (pictureBoxMain)).BeginInit();
			SuspendLayout();
			// 
			// pictureBoxMain
			// 
			pictureBoxMain.Location = new Point(0, 0);
			pictureBoxMain.Name = "pictureBoxMain";
			pictureBoxMain.Size = new Size(150, 150);
			pictureBoxMain.SizeMode = PictureBoxSizeMode.Zoom;
			pictureBoxMain.TabIndex = 0;
			pictureBoxMain.TabStop = false;
		    pictureBoxMain.MouseMove += new MouseEventHandler(pictureBoxMain_MouseMove);
		    pictureBoxMain.MouseDown += new MouseEventHandler(pictureBoxMain_MouseDown);
			// 
			// SmartPictureBoxBase
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(pictureBoxMain);
			Name = "SmartPictureBoxBase";
			((System.ComponentModel.ISupportInitialize) (pictureBoxMain)).EndInit();
			ResumeLayout(false);
		}
        #endregion

		/// <summary>
		/// e.Location is relative to the inner box, so moving the box by the offset puts the cursor
		/// back near mouseDownPos in box coordinates. That is why the anchor is never updated
		/// during a drag.
		/// </summary>
		private void pictureBoxMain_MouseMove(object sender, MouseEventArgs e)
		{
		    if (ShouldPan(e))
		    {
                Point mousePos = e.Location;
                int xDiff = mousePos.X - mouseDownPos.X;
                int yDiff = mousePos.Y - mouseDownPos.Y;
                int newX, newY;
                newX = pictureBoxMain.Location.X + xDiff;
                newY = pictureBoxMain.Location.Y + yDiff;
                newX = RestrictX(newX);
                newY = RestrictY(newY);
                pictureBoxMain.Location = new Point(newX, newY);
		    }
		}

        /// <summary>
        /// Keeps the top edge at or above zero and the bottom edge at or below the control's
        /// bottom. For a control 400 high and a box 600 high, y stays within -200 to 0.
        /// </summary>
        int RestrictY(int y)
        {
            // top most position
            y = Math.Min(0, y);
            // bottom most position
            y = Math.Max(y, Height - pictureBoxMain.Height);
            return y;
        }

        int RestrictX(int x)
        {
            // left most position
            x = Math.Min(0, x);
            // right most position
            x = Math.Max(x, Width - pictureBoxMain.Width);
            return x;
        }

	    private void pictureBoxMain_MouseDown(object sender, MouseEventArgs e)
		{
            if (ShouldPan(e))
            {
                mouseDownPos = e.Location;
            }
		}

        bool ShouldPan(MouseEventArgs e)
        {
            // All four conditions must hold: panning enabled, zoom ratio away from 1, Alt held and
            // left button pressed.
            return EnablePanning && IsScaled() && IsAltPressed() && e.Button==MouseButtons.Left;
        }

        bool IsAltPressed()
        {
            // Tests the Alt bit in the current modifier mask, so Alt combined with other modifiers
            // still counts.
            return ((int)ModifierKeys & (int) Keys.Alt) > 0;
        }

        Point mouseDownPos;

        bool enablePanning = false;

        [DefaultValue("false")]
        [Browsable(true)]
        [Category("Behavior")]
        public bool EnablePanning
        {
            get { return enablePanning; }
            set { enablePanning = value; }
        }

	    /// <summary>
	    /// xScale is the stored ratio of box width to control width, and Zoom sets yScale alongside
	    /// it.
	    /// </summary>
	    float xScale, yScale;

        double ScaleY
        {
            // Computed from the live sizes each call, unlike the stored xScale and yScale.
            get { return pictureBoxMain.Height / (double)Height; }
        }

        double ScaleX
        {
            get { return pictureBoxMain.Width / (double)Width; }
        }

        bool IsScaled()
        {
            // Treats ratios within 1 percent of 1 as not zoomed.
            return Math.Abs(xScale -1) > 0.01;
        }

        #region Zoom
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// The sign of Delta picks the direction, and both directions step by one eleventh of
			// the current size.
			Zoom(e.Delta > 0, 11);//+10/-11
		}

		public void ZoomFit()
		{
			// Puts the box back to cover the control exactly and reports a scale of 1.
			pictureBoxMain.Location = new Point(0, 0);
			pictureBoxMain.Size = Size;
            xScale = 1;
            OnScaleChanged(xScale);
		}

		public void ZoomIn()
		{
			Zoom(true, 10);
		}

		public void ZoomInMore()
		{
			Zoom(true, 4);
		}

		public void ZoomOut()
		{
			Zoom(false, 11);
		}

		public void ZoomOutMore()
		{
			Zoom(false, 5);
		}

		void Zoom(bool zoomIn, int factor)
		{
			int newW;
			int newH;
			int newX;
            int newY;
			Size curSize = pictureBoxMain.Size;
			Point curLocation = pictureBoxMain.Location;

			if (zoomIn)
			{
				// Integer steps with the shift set to half the growth keep the centre fixed. A
				// 1000x800 box at 0,0 with factor 10 becomes 1100x880 at -50,-40.
				newW = curSize.Width + curSize.Width/factor;
                newH = curSize.Height + curSize.Height/factor;
                newX = curLocation.X - curSize.Width/factor/2;
                newY = curLocation.Y - curSize.Height / factor / 2;
                // Stops growth once either side would pass 10000 pixels.
                if (newW > 10000 || newH > 10000)
					return;
			}
			else
			{
				newW = curSize.Width - curSize.Width/factor;
				newH = curSize.Height - curSize.Height/factor;
				newX = curLocation.X + curSize.Width/factor/2;
				newY = curLocation.Y + curSize.Height / factor / 2;
                // Zooming out past the control's own size snaps back to the fitted view rather
                // than leaving a gap.
                if (newW < Width || newH < Height)
				{
					ZoomFit();
					return;
				}
			}
			xScale = newW/(float) Width;
			yScale = newH/(float)Height;
			// Also catches a box already narrower than the control before this step.
			if (xScale < 1)
			{
				ZoomFit();
				return;
			}
			pictureBoxMain.Size = new Size(newW, newH);
			// Clamps the centred location so the zoomed box still covers the control.
			pictureBoxMain.Location = new Point(RestrictX(newX), RestrictY(newY));
            OnScaleChanged(xScale);
		}

		/// <summary>
		/// Hook for subclasses, called after ZoomFit and after each applied zoom step.
		/// </summary>
		protected virtual void OnScaleChanged(float xScale)
		{
		}
		#endregion

        public IAnnotationCoordinateTransform Transform
        {
            get
            {
                // Built once on first access. The lambdas read margins, picture size and scale
                // only when invoked, so the same transform follows later zooms and resizes.
                if (transform == null)
                    transform = new AnnotationTransform(
                        () => new Size((int)PictureWidth, (int)PictureHeight),
                        () => new Point((int)LeftMargin, (int)TopMargin),
                        () => ScaleX, () => ScaleY);
                return transform;
            }
        }
    }

}
