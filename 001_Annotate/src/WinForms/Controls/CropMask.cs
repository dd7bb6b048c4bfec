/*
 * Shades the image outside a crop rectangle and carries a dragger whose opacity depends on the
 * mouse's distance from the crop centre. The crop area comes from a preview rectangle when one is
 * set, and otherwise from the current annotation. Set replaces the annotation and drops any
 * preview. Clear can write a full crop back to the annotation and raise an update. Most operations
 * throw ObjectDisposedException once the mask is disposed.
 */
using System;
using System.Drawing;
using Annotate.Core;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.WinForms.Drawing;
using Annotate.WinForms.Drawing.ControlElements;

namespace Annotate.WinForms.Controls {
    public class CropMask : GraphicalElementAnnotation {

        private readonly Control parent; //dependency that is probably not necessary in this class
        /// <summary>
        /// When set, this rectangle is drawn instead of the annotation's own. Set and ClearPreview
        /// reset it.
        /// </summary>
        private Rectangle? overridenRectangle;
        
        public bool Enabled { get; set; }
		public ControlElement Dragger {
			get {
				return controls.Find(e => e is CropMaskDragger);
			}
		}

        private bool isDisposed;

        public CropMask(Control parent, IAnnotationCoordinateTransform transform, IViewLayer layerView)
            : base(transform, InputMode.CropAndRotate, layerView) {
            this.parent = parent;
			var cropMaskDragger = new CropMaskDragger(
				this,
				new AlphaValueGetter(GetAlphaValueBasedOnDistanceFromCenter),
				DrawingUtil.ControlGray());
			AddControl(cropMaskDragger);
			ControlsEnabled = false;
        }

		public Point GetCenterOfGravity() {
			Size size = value.GetSize(transform);
			// Halving uses integer division. For example, a 101x51 rectangle at (10,10) gives a
			// centre of (60,35).
			Size halfSize = new Size(size.Width / 2, size.Height / 2);
			return value.GetLocation(transform) + halfSize;
		}

        public void Set(Annotation value) {
            if (isDisposed) {
                throw new ObjectDisposedException("CropMask");
            }

            this.overridenRectangle = null;
			this.value = value;
		}

        public void SetPreview(Rectangle rectangle) {
            if(isDisposed) {
                throw new ObjectDisposedException("CropMask");
            }
            System.Diagnostics.Trace.WriteLine("CropMask.SetPReview" + GetHashCode());
            this.overridenRectangle = rectangle;
            this.Enabled = true;
        }

        public void ClearPreview() {
            if(isDisposed) {
                throw new ObjectDisposedException("CropMask");
            }
            this.overridenRectangle = null;
            System.Diagnostics.Trace.WriteLine("CropMask.Clearpreview " + GetHashCode());
        }

        public override HT HighlightTest(Point mouseLocation) {
            if(isDisposed) {
                throw new ObjectDisposedException("CropMask");
            }
            RefreshState(mouseLocation);
            return ControlsHighlightTest(mouseLocation);
        }

		private int GetAlphaValueBasedOnDistanceFromCenter(Point mouseLocation) {
            if(isDisposed) {
                throw new ObjectDisposedException("CropMask");
            }
			int alpha = 0;
			// With no annotation the dragger gets alpha 0. Otherwise the distance to the centre is
			// scaled by Geometry.ScaleAlphaValue against the diagonal size.
			if (HasValue) {
				Point center = GetCenterOfGravity();
				var diagonalSize = GetDiagonalSize();
				var distance = Geometry.Distance(mouseLocation, center);
				alpha = Geometry.ScaleAlphaValue(distance, diagonalSize);
			}
			return alpha;
		}

		private int GetDiagonalSize() {
			int halfWidth, halfHeight;
			{
				var rect = GetHitRectangle();
				halfWidth = rect.Width / 2;
				halfHeight = GetHitRectangle().Height / 2;
			}
			// Built from half the width and half the height; the cast below drops the fractional
			// part.
			double diagonalSize = Geometry.DistanceF(halfWidth, halfHeight);
			return (int) diagonalSize;
		}

		public override Rectangle GetHitRectangle() {
            if(isDisposed) {
                throw new ObjectDisposedException("CropMask");
            }
			if (HasValue) {
				return value.GetRectangle(transform);
			}
			// An empty rectangle at the origin stands for having no annotation.
			return default(Rectangle);
		}

		public override bool HasAnnotation(Annotation annotation) {
			// Always false, so GraphicalController.Select and Delete never match the crop mask.
			return false;
		}

		public override void Dispose() {
			base.Dispose();
            // Clear must run before isDisposed is set, because Clear throws once the flag is true.
            // Passing raiseEvent false leaves the annotation unchanged during teardown.
            if(isDisposed == false) {
			    Clear(raiseEvent:false);
                isDisposed = true;
            }
		}

        public override void DoDrawSelf(Graphics g) {
            if(isDisposed) {
                throw new ObjectDisposedException("CropMask");
            }
            // Nothing is shaded until SetPreview or an outside caller turns Enabled on. Clear
            // turns it off again.
            if (Enabled) {
                Rectangle? cropArea = GetCropArea();
                if (cropArea.HasValue) {
                    Rectangle hitRectangle = cropArea.Value;
                    // The image area is the parent control's size from the origin, so the mask
                    // shades everything in that area outside the crop rectangle.
                    Rectangle imageRectangle = new Rectangle(new Point(0, 0), parent.Size);
                    bool drawText = this.State != ViewState.Disabled;
                    DrawingUtil.DrawCropMask(g, imageRectangle, hitRectangle, drawText);
                }

			}
		}

        private Rectangle? GetCropArea() {
            if(overridenRectangle.HasValue) {
                return overridenRectangle.Value;
            } else {
                if(value != null) {
                    return value.GetRectangle(transform);
                } else {
                    return null;
                }
            }

        }

        public void Clear(bool raiseEvent) {
            if(isDisposed) {
                throw new ObjectDisposedException("CropMask");
            }
			Enabled = false;
			// Only with raiseEvent is the annotation reset to Annotation.FullCrop and listeners
			// notified. In both cases the mask forgets the annotation afterwards.
			if (value != null) {
				if (raiseEvent) {
					this.value.Update(Annotation.FullCrop);
					OnAnnotationUpdated();
				}
			}
			this.value = null;
		}

        public override void Resize(Vertex vertexBeingDragged, int diffX, int diffY) {
            if(isDisposed) {
                throw new ObjectDisposedException("CropMask");
            }
            base.Resize(vertexBeingDragged, diffX, diffY);
		}
    }
}
