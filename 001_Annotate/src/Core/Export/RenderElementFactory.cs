/*
 * Picks the export renderer for an annotation by its type. Crop annotations get no renderer from
 * Create; a crop renderer is built separately through CreateCropRenderer.
 */
using System;
using Annotate.Core.Domain;
using Annotate.Core;
using Annotate.WinForms.Drawing.ControlElements;

namespace Annotate.Core.Export {
	internal static class RenderElementFactory {
        public static IRender Create(Annotation annotation, IAnnotationTransform transform, RenderOptions options) {
            switch (annotation.Type) {
				case AnnotationType.Tags:
					return new MetadataRenderer(annotation, options);
				case AnnotationType.Note:
					return new NoteRenderer(annotation, transform, options);
				case AnnotationType.Crop:
					// Callers receive null for crops and have to skip it.
					return null;
					//AnnotationType.Crop not supported
				default:
					throw new ApplicationException("Enum value out of range");
			} 
        }

		public static IRenderCrop CreateCropRenderer(Annotation crop) {
			CropRenderer cropRenderer = new CropRenderer(crop);
			return cropRenderer;
		}

    }
}
