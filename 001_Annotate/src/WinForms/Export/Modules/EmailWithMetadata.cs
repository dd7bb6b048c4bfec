/*
 * Offers an email export that passes the picture as it is to the workflow controller, without
 * rendering it first.
 */
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.WinForms.Properties;
using Annotate.WinForms.Export.XMP;

namespace Annotate.WinForms.Export.Modules
{
	public class EmailWithMetadata : ExportModuleBase
	{
	
		/// <summary>
		/// Supplied by the caller; this module owns no email logic of its own.
		/// </summary>
		private readonly WorkflowController workflow;

		public EmailWithMetadata(WorkflowController workflow)
			: base(
			Resources.Mail_48x48,
			"MailMetadata",
			Resources.EmailWithMetadataDescription,
			Resources.EmailWithMetadataCaption)
		{
			this.workflow = workflow;
		}

        public override void Export(Picture picture, RenderOptions options)
		{
			workflow.SendViaEmail(picture);
		}
	}
}
