/*
 * Holds the layout of one export: the image's export size, the margins around it, padding, text
 * line metrics and flags for which extra rows to draw. Changing ExportSize rescales the four
 * margins by the width ratio. Recompute overwrites the margins with the largest margin any item
 * requires plus padding. Setting ExportSize after Recompute therefore rescales the recomputed
 * margins. Coordinate helpers derive the upper annotation row from Padding, and the lower rows
 * from the top margin, export height and line metrics. Setting RenderExif or
 * IncludeUserCredentials raises a change event, and Clone rebuilds an instance from the
 * constructor arguments only.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using Annotate.Core.Domain;

namespace Annotate.Core.Export {

	public class RenderOptions {
		private int topMargin;
		private int bottomMargin;
		private int leftMargin;
		private int rightMargin;
		private Size originalSize;
		private int fileSizeLimit = -1;
		private readonly string fileName;
		/// <summary>
		/// Default gap between text lines below the image, used by the GetLowerLineCoordinate
		/// overload that takes no spacing and by LowerRowCoordinate.
		/// </summary>
		private int lineSpacing = 3;
		private Font font;
		private int lineHeight;
		private bool drawControls = true;
		private Size exportSize;

		private bool includeUserCredentials;
		public event EventHandler IncludeUserCredentialsChanged;

		private bool renderExif;
		public event EventHandler RenderExifChanged;

		private bool includeBorderPadding;

		public bool IncludeBorderPadding {
			get { return includeBorderPadding; }
			set { includeBorderPadding = value; }
		}

		public Size OriginalSize {
			get {
				return this.originalSize;
			}
		}

		public Size ExportSize {
			get {
				return this.exportSize;
			}
			// Margins follow only the change in width; height is ignored. Example: width 800
			// changed to 400 gives a scale of 0.5, so a top margin of 70 becomes 35 and a margin
			// of 15 truncates to 7. While the stored width is still 0, margins are left unchanged.
			set {
				if (this.exportSize.Width > 0) {
					// use the width to scale the coordinate
					double widthScale = ((double)value.Width)/((double)this.exportSize.Width);

					this.topMargin = (int)(widthScale*this.topMargin);
					this.bottomMargin = (int)(widthScale*this.bottomMargin);
					this.leftMargin = (int)(widthScale*this.leftMargin);
					this.rightMargin = (int)(widthScale*this.rightMargin);
				}
				this.exportSize = value;
			}
		}

		public int BottomMargin {
			get {
				return this.bottomMargin;
			}
			set {
				this.bottomMargin = value;
			}
		}
		
		public int TopMargin {
			get {
				return this.topMargin;
			}
			set {
				this.topMargin = value;
			}
		}
		
		public int LeftMargin {
			get {
				return this.leftMargin;
			}
			set {
				this.leftMargin = value;
			}
		}

		public int RightMargin {
			get {
				return this.rightMargin;
			}
			set {
				this.rightMargin = value;
			}
		}

		public string OutputPath { get; set; }
		public string FileName {
			get {
				return this.fileName;
			}
		}

		public int Padding { get; set; }

		public bool RenderExif {
			get {
				return this.renderExif;
			}
			set {
				this.renderExif = value;
				this.OnRenderExifChanged();
			}
		}

		public bool IncludeUserCredentials {
			get {
				return this.includeUserCredentials;
			}
			set {
				this.includeUserCredentials = value;
				this.OnIncludeUserCredentialsChanged();
			}
		}

		/// <summary>
		/// Chains to the full constructor with RenderExif false; font and line height are already
		/// assigned there.
		/// </summary>
		public RenderOptions(Size exportSize, Size originalSize, Margins margins, string outputPath, string fileName, int padding, Font font, int lineHeight) :
			this (exportSize, originalSize, margins, outputPath, fileName, padding, false, font, lineHeight) {
				this.font = font;
				this.lineHeight = lineHeight;
		}

		public RenderOptions(Size exportSize, Size originalSize, Margins margins, string outputPath, string fileName, int padding, bool renderExif, Font font, int lineHeight) {
			// ExportSize goes through its setter while the stored width is still 0, so no scaling
			// happens before the margins are copied below.
			this.ExportSize = exportSize;
			this.topMargin = margins.Top;
			this.BottomMargin = margins.Bottom;
			this.leftMargin = margins.Left;
			this.rightMargin = margins.Right;
			this.originalSize = originalSize;
			this.lineHeight = lineHeight;
			this.font = font;

			this.OutputPath = outputPath;
			this.fileName = fileName;
			this.Padding = padding;
			// Goes through the setter, so RenderExifChanged is raised, but no handler can be
			// attached yet.
			this.RenderExif = renderExif;
		}

		protected void OnIncludeUserCredentialsChanged() {
			if (null != this.IncludeUserCredentialsChanged) {
				this.IncludeUserCredentialsChanged(this, new EventArgs());
			}
		}

		protected void OnRenderExifChanged () {
			if (null != this.RenderExifChanged) {
				this.RenderExifChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// The copy gets only what the constructor takes, so IncludeUserCredentials,
		/// IncludeBorderPadding, DrawControls, FileSizeLimit and LoadedFileName return to their
		/// defaults. Margins takes left, right, top, bottom in that order.
		/// </summary>
		public RenderOptions Clone() {
			return new RenderOptions(this.ExportSize, this.originalSize, new Margins(this.leftMargin, this.rightMargin, this.topMargin, this.BottomMargin), this.OutputPath, this.fileName, this.Padding, this.RenderExif, this.font, this.lineHeight);
		}

		public Point GetLocationForAnnotationsInUpperRow(int x) {
			return new Point(x, this.UpperRowCoordinate);
		}

		public Point GetLocationForAnnotationsInLowerRow(int x) {
			return new Point(x, this.LowerRowCoordinate);
		}

		public int GetLowerLineCoordinate(int lineIndex, int lineHeight) {
			return GetLowerLineCoordinate(lineIndex, lineHeight, this.lineSpacing);
		}

		/// <summary>
		/// The first line starts one spacing below the image, and each later line adds line height
		/// plus spacing. Example: top margin 70, height 600, spacing 3, line height 12 and index 2
		/// give 70+600+3+2*15 = 703.
		/// </summary>
		public int GetLowerLineCoordinate(int lineIndex, int lineHeight, int lineSpacing) {
			return this.TopMargin + this.ExportSize.Height + lineSpacing + lineIndex * (lineHeight + lineSpacing);
		}

		public int UpperRowCoordinate {
			// Integer division, so a padding of 14 or 15 both give 7.
			get { return this.Padding / 2; }
		}

		public int LowerRowCoordinate {
			get {
				// The annotation row goes below the credential line (one line) and the EXIF lines
				// (two), whichever are enabled; with both enabled it is line index 3.
				int linesConsumed = 0;
				if (this.IncludeUserCredentials) linesConsumed++;
				if (this.RenderExif) linesConsumed += 2;

				return GetLowerLineCoordinate(linesConsumed, this.lineHeight, this.lineSpacing);
			}
		}

		public Rectangle OutputRectangle {
			get {
				// The whole canvas starts at the origin, with the image framed by all four
				// margins.
				int totalWidth = this.LeftMargin + this.ExportSize.Width + this.RightMargin;
				int totalHeight = this.TopMargin + this.ExportSize.Height + this.BottomMargin;
				return new Rectangle(0, 0, totalWidth, totalHeight);
			}
		}

		public int FileSizeLimit {
			get { return this.fileSizeLimit; }
			set { this.fileSizeLimit = value; }
		}

		public Rectangle ClientRectangle {
			get {
				// The image area inside the canvas, offset by the left and top margins.
				return new Rectangle(this.leftMargin, this.topMargin, this.ExportSize.Width, this.ExportSize.Height);
			}
		}
	
		public int HorizontalMargin { get { return this.leftMargin + this.rightMargin; } }
		public int VerticalMargin { get { return this.topMargin + this.BottomMargin; } }

		public bool DrawControls {
			get { return drawControls; }
			set { this.drawControls = value; }
		}

		public double TotalHeight {
			get {
				return this.ExportSize.Height + this.VerticalMargin;
			}
		}

		public double TotalWidth {
			get {
				return this.ExportSize.Width + this.HorizontalMargin;
			}
		}

		private bool IsBelowHalf(int yCoordinate) {
			// The vertical middle of the image in canvas coordinates; odd heights round down.
			int center = TopMargin + ExportSize.Height/2;
			return yCoordinate > center;
		}

		public Edge GetPreferredEdge(Rectangle rectangle) {
			// Only the rectangle's bottom edge decides. A bottom strictly below the image's middle
			// picks the lower edge, and a bottom exactly on the middle picks the upper edge.
			int bottom = rectangle.Location.Y + rectangle.Height;
			if (IsBelowHalf(bottom)) {
				return Edge.Lower;
			}
			else {
				return Edge.Upper;
			}
		}

		private string loadedFileName;
		public string LoadedFileName { 
			get { return this.loadedFileName; }
			set { this.loadedFileName = value; }
		}

		private double GetRelativeXPadding (ICoordinateTransform transform) {
			return transform.ToRelativeWidth(this.Padding);
		}

		public double GetRelativeYPadding (ICoordinateTransform transform) {
			return transform.ToRelativeHeight(this.Padding);
		}

		public void Recompute(List<IHaveMarginRequirements> list, IAnnotationCoordinateTransform transform) {
			// The maxima start at 0, so negative requirements are ignored and an empty list yields
			// zero on every edge.
			double maxTopMargin = 0;
			double maxBottomMargin = 0;
			double maxLeftMargin = 0;
			double maxRightMargin = 0;

			foreach (IHaveMarginRequirements il in list) {
				double topMarginForThis = il.GetRequiredTopMargin(transform);
				double bottomMarginForThis = il.GetRequiredBottomMargin(transform);
				double rightMarginForThis = il.GetRequiredRightMargin(transform);
				double leftMarginForThis = il.GetRequiredLeftMargin(transform);

				if (leftMarginForThis > maxLeftMargin) {
					maxLeftMargin = leftMarginForThis;
				}

				if (rightMarginForThis > maxRightMargin) {
					maxRightMargin = rightMarginForThis;
				}

				if (topMarginForThis > maxTopMargin) {
					maxTopMargin = topMarginForThis;
				}

				if (bottomMarginForThis > maxBottomMargin) {
					maxBottomMargin = bottomMarginForThis;
				}
			}

			// Padding is converted into the transform's relative units so it can be added to the
			// requirements before being converted back to absolute margins.
			double relativeYPadding = this.GetRelativeYPadding(transform);
			double relativeXPadding = this.GetRelativeXPadding(transform);

			// options say margins around text images will include 2 stages of padding: padding around
			// the border of the image as well as padding around the text
			if (this.IncludeBorderPadding) {
				// Every edge gets padding, so even with an empty list each margin equals the
				// padding converted back through the transform.
				this.TopMargin = transform.GetHeight(maxTopMargin+relativeYPadding);
				this.BottomMargin = transform.GetHeight(maxBottomMargin+relativeYPadding);
				this.RightMargin = transform.GetWidth(maxRightMargin+relativeXPadding);
				this.LeftMargin = transform.GetWidth(maxLeftMargin+relativeXPadding);
			} else {
				// options say margins around text images will be a single stage of padding
				// unless the text images do not need padding, then the margin will be 0 on that edge
				double tb = maxTopMargin > 0 ? relativeYPadding : 0;
				double bb = maxBottomMargin > 0 ? relativeYPadding : 0;
				double lb = maxLeftMargin > 0 ? relativeXPadding : 0;
				double rb = maxRightMargin > 0 ? relativeXPadding : 0;

				this.TopMargin = transform.GetHeight(maxTopMargin+tb);
				this.BottomMargin = transform.GetHeight(maxBottomMargin+bb);
				this.RightMargin = transform.GetWidth(maxRightMargin+rb);
				this.LeftMargin = transform.GetWidth(maxLeftMargin+lb);
			}
		}

		public OptionsMemento GetMemento() {
			// The snapshot captures only the four margins, not sizes, padding or flags.
			return new OptionsMemento(this.TopMargin, this.BottomMargin, this.LeftMargin, this.RightMargin);
		}

		public static RenderOptions Create(System.Drawing.Font font, int lineHeight, Picture picture) {
			// Export and original size both take the picture's size. Top and bottom margins are
			// 70, left and right are 10, padding is 14, the output path is empty and the file name
			// comes from picture.Location.
			return new RenderOptions(picture.Contents.Size, picture.Contents.Size, new Margins(10, 10, 70, 70), "", picture.Location, 14, font, lineHeight);
		}
	}
}
