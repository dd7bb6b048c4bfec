/*
 * Event arguments that carry a sequence of annotations, starting as an empty list rather than
 * null.
 */
using System;
using System.Collections.Generic;
using Annotate.Core.Domain;

namespace Annotate.Core
{
	public class AnnotationIteration : EventArgs
	{
		public IEnumerable<Annotation> Annotations { get; set; }

		public AnnotationIteration()
		{
			Annotations = new List<Annotation>();
		}
	}
}
