/*
 * Carries the address for viewing a newly created Mantis entry after upload.
 */
using System;

namespace Annotate.WinForms.Export.Modules
{
	public class MantisUploadComplete
	{
		public Uri ContinuationUrl { get; private set; }

		public MantisUploadComplete(Uri continuationUrl)
		{
			ContinuationUrl = continuationUrl;
		}
	}
}
