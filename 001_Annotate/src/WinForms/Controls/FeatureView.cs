/*
 * Shows a version's feature descriptions in a label that fills the control, one bulleted line
 * each. Setting Version rebuilds the whole text.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Annotate.WinForms.Deployment;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// Lists the features of a version, one described feature a line.
	/// </summary>
	public class FeatureView : UserControl
	{
		private readonly Label labelFeatures;
		private ApplicationVersion version;

		public FeatureView()
		{
			labelFeatures = new Label { Dock = DockStyle.Fill, AutoSize = false };
			Controls.Add(labelFeatures);
			BackColor = Color.Transparent;
		}

		/// <summary>
		/// Hidden from the designer and its serialization, so generated form code never sets a
		/// Version.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ApplicationVersion Version
		{
			get { return version; }
			set
			{
				version = value;
				var text = new StringBuilder();
				// A null version or a null feature list leaves the label empty instead of
				// throwing.
				if (value != null && value.Features != null)
				{
					foreach (var feature in value.Features)
						text.Append("\u2022 ").AppendLine(feature.Description);
				}
				labelFeatures.Text = text.ToString();
			}
		}
	}
}
