/*
 * Base class for a loaded image that holds its pixels, a cached rendered copy and lazily loaded
 * metadata, and maps relative annotation rectangles to pixels. Subclasses supply Contents and a
 * MetadataAccessor. Metadata loads through that accessor on first read and binds itself back to
 * this picture. RenderedContents applies the shared Preprocessor once and caches the result. Every
 * coordinate method measures against that rendered size.
 */
using System;
using System.Drawing;

using Annotate.Core.Export.MetadataExport;
using Annotate.Core.Util;

namespace Annotate.Core.Domain {
	public abstract class Picture : IAnnotationTransform, IDisposable {
		/// <summary>
		/// Static, so one filter applies to every picture, but only to pictures whose
		/// RenderedContents has not been cached yet.
		/// </summary>
		public static Util.Func<Picture, Image, Image> Preprocessor;

		private readonly String location;

		protected Image contents;
		private Image renderedContents;
		private Metadata metadata;

		private bool isDisposed;

		protected abstract MetadataAccessor MetadataAccessor { get; }

		public Metadata Metadata {
			get {
				if(metadata == null) {
					// If the accessor finds no stored metadata, a fresh Metadata for this picture
					// is created instead.
					var loadedMetadata = Metadata.Load(MetadataAccessor) ?? new Metadata(this);
					loadedMetadata.BindParent(this);

					metadata = loadedMetadata;
				}
				return metadata;
			}
		}

		public abstract Image Contents { get; }

		/// <summary>
		/// The contents of the picture with the filter function applied.
		/// </summary>
		public System.Drawing.Image RenderedContents {
			get {
				if(renderedContents == null) {
					Image temp = Contents;

					if(Preprocessor != null) {
						temp = Preprocessor(this, temp);
					}

					renderedContents = temp;
				}
				return renderedContents;
			}
		}

		private IAnnotationTransform Transform {
			get {
				// Builds a new transform on each call, and reading it forces RenderedContents to
				// be built.
				return new AnnotationTransform(RenderedContents.Size);
			}
		}

		public String Location {
			get {
				return location;
			}
		}

		public bool IsReadOnly { get; set; }

		public bool IsDisposed {
			get {
				return isDisposed;
			}
		}

		protected Picture(string location) {
			this.location = location;
		}

		public void AttachMetadata(Metadata metadata) {
			this.metadata = metadata;

			this.metadata.BindParent(this);
		}

		public Point GetLocation(IRelativeRectangle annotation) {
			return Transform.GetLocation(annotation);
		}

		public Size GetSize(IRelativeRectangle annotation) {
			return Transform.GetSize(annotation);
		}

		public Rectangle GetRectangle(IRelativeRectangle annotation) {
			return Transform.GetRectangle(annotation);
		}

		public int GetHeight(double relativeHeight) {
			return Transform.GetHeight(relativeHeight);
		}

		public int GetWidth(double relativeWidth) {
			return Transform.GetWidth(relativeWidth);
		}

		public string GetFingerprint() {
			return "obsolete";
		}

		public virtual void Dispose() {
			// With no contents nothing is released and IsDisposed stays false.
			if(IsDisposed || contents == null) {
				return;
			}

			DisposeContents();
			isDisposed = true;
		}

		private void DisposeContents() {
			if(contents != null) {
				contents.Dispose();
				contents = null;
			}

			if(renderedContents != null) {
				renderedContents.Dispose();
				renderedContents = null;
			}
		}

		public void Save() {
			if(contents != null) {
				MetadataAccessor.WriteMetadata(Metadata);
			}
		}

		public virtual bool SupportsExif {
			get {
				return true;
			}
		}

		public void WriteMetadata(string path) {
			MetadataAccessor.WriteMetadata(Metadata, path);
		}

		public void SaveAs(string path) {
			if(contents != null) {
				contents.Save(path);
				MetadataAccessor.WriteMetadata(Metadata, path);
			}
		}

		public virtual void PreLoad() {
			// Reads both lazy properties only so that metadata and the rendered image are ready
			// before later use.
			bool unused = Metadata.ContainsAnnotations;
			Image unused2 = RenderedContents;
		}
	}
}
