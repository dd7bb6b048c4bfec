/*
 * Lets the user pick an export width and height for an image, optionally locked to the original's
 * aspect ratio. The two combo boxes hold the working values: each TextChanged handler parses both
 * boxes, may rewrite the other box from the aspect, and stores the pair in ChosenSize. ChosenSize
 * clamps the pair against MaxSize and MinSize and raises ChosenSizeChanged only when the clamped
 * value differs. Writes from code go through SetWidthToView or SetHeightToView, which lower
 * recomputeAspect so the echoed TextChanged does not recompute back. OriginalSize should be set
 * first, since Aspect divides by its height.
 */
#region References

using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Annotate.WinForms.Properties;

#endregion

namespace Annotate.WinForms.Controls
{
	public class ExportSizeChooser : UserControl
	{
		private bool keepAspect;
		private Size originalSize;
		private Size chosenSize;
		/// <summary>
		/// Cleared only while a box is being written from code; otherwise true, so user edits carry
		/// over to the other box.
		/// </summary>
		private bool recomputeAspect = true;
		int preferredExportWidth = 500;

		public System.Drawing.Size OriginalSize
		{
			get { return originalSize; }
			set
			{
				// Writing the boxes fires both TextChanged handlers, which rebuild ChosenSize from
				// the displayed text.
				if (originalSize != value)
				{
					originalSize = value;
					ChosenSize = value;
					this.textBoxWidth.Text = value.Width.ToString(CultureInfo.InvariantCulture.NumberFormat);
					this.textBoxHeight.Text = value.Height.ToString(CultureInfo.InvariantCulture.NumberFormat);
				}
			}
		}

		/// <summary>
		/// Double value of the aspect ratio of the original image.
		/// </summary>
		private double Aspect
		{
			// Example: 1600x1200 gives 1.333..., so a width of 800 maps to a height of 600 after
			// truncation.
			get { return (double)this.OriginalSize.Width / (double)OriginalSize.Height; }
		}

		/// <summary>
		/// If true then the other dimension follows the aspect ratio of the original image when one is edited.
		/// </summary>
		public bool KeepAspect
		{
			get { return keepAspect; }
			set
			{
				keepAspect = value;
				pictureBoxKeepAspect.Visible = value;
				checkBoxKeepAspect.Checked = value;
			}
		}

		[Category("Validation")]
		public Size MaxSize { get; set; }

		[Category("Validation")]
		public Size MinSize { get; set; }

		public int PreferredExportWidth
		{
			get { return preferredExportWidth; }
			set
			{
				preferredExportWidth = value;
				// Scales the current chosen size so its width equals the preferred value. For
				// example, 2000x1000 with 500 gives a scale of 4.0 and boxes showing 500 and 250.
				// The boxes then drive ChosenSize through their handlers.
				double scale = (float)this.ChosenSize.Width / (float)preferredExportWidth;
				int width = (int)(ChosenSize.Width / scale);
				int height = (int)(ChosenSize.Height / scale);
				this.textBoxWidth.Text = width.ToString(CultureInfo.InvariantCulture.NumberFormat);
				this.textBoxHeight.Text = height.ToString(CultureInfo.InvariantCulture.NumberFormat);
			}
		}

		public Size ChosenSize
		{
			get { return chosenSize; }
			private set
			{
				// Zero or negative sizes are dropped and the previous size is kept. This includes
				// the 0 that ParseInt returns for text that is not a number.
				if (value.Width > 0 && value.Height > 0)
				{
					value = Validate(value);
					bool changed = value != chosenSize;
					chosenSize = value;
					if (changed)
					{
						OnChosenSizeChanged();
					}
				}
			}
		}

		public void ChooseOriginalSize()
		{
			ChosenSize = originalSize;
			PreferredExportWidth = chosenSize.Width;
		}

		private Size Validate(Size value)
		{
			// Size.Empty means no limit. A size over the limit in either dimension is scaled by
			// its longer side; 4000x3000 with a maximum of 2000x2000 gives a scale of 2.0 and a
			// result of 2000x1500.
			if (MaxSize != Size.Empty)
			{
				if (value.Width > MaxSize.Width ||
					value.Height > MaxSize.Height)
				{
					double aspectScale;
					if (value.Width > value.Height)
					{
						aspectScale = (double)value.Width / (double)MaxSize.Width;
					}
					else
					{
						aspectScale = (double)value.Height / (double)MaxSize.Height;
					}
					int maxWidth = (int)(value.Width / aspectScale);
					int maxHeight = (int)(value.Height / aspectScale);
					return new Size(maxWidth, maxHeight);
				}
			}

			if (MinSize != Size.Empty)
			{
				// A size is enlarged only when both sides are below the minimum, and it is scaled
				// by its shorter side; 50x100 with a minimum of 100x100 gives a scale of 0.5 and a
				// result of 100x200.
				if (value.Width < MinSize.Width &&
					value.Height < MinSize.Height)
				{
					double aspectScale;
					if (value.Width < value.Height)
					{
						aspectScale = (double)value.Width / (double)MinSize.Width;
					}
					else
					{
						aspectScale = (double)value.Height / (double)MinSize.Height;
					}
					int minWidth = (int)(value.Width / aspectScale);
					int minHeight = (int)(value.Height / aspectScale);
					return new Size(minWidth, minHeight);
				}
			}
			return value;
		}

		public event EventHandler ChosenSizeChanged;

		public ExportSizeChooser()
		{
			InitializeComponent();
		}

		protected void OnChosenSizeChanged()
		{
			var handler = ChosenSizeChanged;
			if (handler != null)
			{
				handler(this, new EventArgs());
			}
		}

		private void ValidateNumber(object sender, CancelEventArgs e)
		{
			TextBox box = (TextBox)sender;
			string s = box.Text;
			int i;
			e.Cancel = !int.TryParse(s, out i);
		}

		/// <summary>
		/// Returns 0 when the text is not an integer, since TryParse leaves its output at 0 on
		/// failure.
		/// </summary>
		private int ParseInt(Control box)
		{
			int i;
			int.TryParse(box.Text, out i);
			return i;
		}

		private void textBoxWidth_TextChanged(object sender, EventArgs e)
		{
			int width = GetWidthFromView();
			int height = GetHeightFromView();
			if (KeepAspect && recomputeAspect)
			{
				height = RecomputeHeightFromWidth(width);
				SetHeightToView(height);
			}
			ChosenSize = new Size(width, height);
		}

		private void textBoxHeight_TextChanged(object sender, EventArgs e)
		{
			int height = GetHeightFromView();
			int width = GetWidthFromView();
			if (KeepAspect && recomputeAspect)
			{
				width = RecomputeWidthFromHeight(height);
				SetWidthToView(width);
			}
			ChosenSize = new Size(width, height);
		}

		private void SetWidthToView(int width)
		{
			// Without this flag, writing the box would fire textBoxWidth_TextChanged, which would
			// recompute the height and write it back, starting a round trip between the two boxes.
			this.recomputeAspect = false;
			this.textBoxWidth.Text = width.ToString(CultureInfo.InvariantCulture.NumberFormat);
			this.recomputeAspect = true;
		}

		private void SetHeightToView(int height)
		{
			this.recomputeAspect = false;
			this.textBoxHeight.Text = height.ToString(CultureInfo.InvariantCulture.NumberFormat);
			this.recomputeAspect = true;
		}

		private int GetHeightFromView()
		{
			int height = this.ParseInt(this.textBoxHeight);
			return height;
		}

		private int GetWidthFromView()
		{
			int width = this.ParseInt(this.textBoxWidth);
			return width;
		}

		private int RecomputeHeightFromWidth(int width)
		{
			int height = (int)(width / Aspect);
			return height;
		}

		private int RecomputeWidthFromHeight(int height)
		{
			int width = (int)(height * Aspect);
			return width;
		}

		private void checkBoxKeepAspect_CheckedChanged(object sender, EventArgs e)
		{
			this.KeepAspect = checkBoxKeepAspect.Checked;
			//refresh the size
			int width = GetWidthFromView();
			// The height is rebuilt from the current width whether the box was just checked or
			// unchecked.
			int height = RecomputeHeightFromWidth(width);
			SetHeightToView(height);
			ChosenSize = new Size(width, height);
		}

		private void ExportSizeChooser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportSizeChooser));
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxKeepAspect = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.pictureBoxKeepAspect = new System.Windows.Forms.PictureBox();
			this.textBoxWidth = new System.Windows.Forms.ComboBox();
			this.textBoxHeight = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxKeepAspect)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// checkBoxKeepAspect
			// 
			resources.ApplyResources(this.checkBoxKeepAspect, "checkBoxKeepAspect");
			this.checkBoxKeepAspect.Name = "checkBoxKeepAspect";
			this.checkBoxKeepAspect.UseVisualStyleBackColor = true;
			this.checkBoxKeepAspect.CheckedChanged += new System.EventHandler(this.checkBoxKeepAspect_CheckedChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// pictureBoxKeepAspect
			// 
			resources.ApplyResources(this.pictureBoxKeepAspect, "pictureBoxKeepAspect");
			this.pictureBoxKeepAspect.Image = global::Annotate.WinForms.Properties.Resources.constrain_white;
			this.pictureBoxKeepAspect.Name = "pictureBoxKeepAspect";
			this.pictureBoxKeepAspect.TabStop = false;
			// 
			// textBoxWidth
			// 
			this.textBoxWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
			this.textBoxWidth.FormattingEnabled = true;
			this.textBoxWidth.Items.AddRange(new object[] {
			resources.GetString("textBoxWidth.Items"),
			resources.GetString("textBoxWidth.Items1"),
			resources.GetString("textBoxWidth.Items2"),
			resources.GetString("textBoxWidth.Items3"),
			resources.GetString("textBoxWidth.Items4"),
			resources.GetString("textBoxWidth.Items5"),
			resources.GetString("textBoxWidth.Items6"),
			resources.GetString("textBoxWidth.Items7")});
			resources.ApplyResources(this.textBoxWidth, "textBoxWidth");
			this.textBoxWidth.Name = "textBoxWidth";
			this.textBoxWidth.TextChanged += new System.EventHandler(this.textBoxWidth_TextChanged);
			// 
			// textBoxHeight
			// 
			this.textBoxHeight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
			this.textBoxHeight.FormattingEnabled = true;
			this.textBoxHeight.Items.AddRange(new object[] {
			resources.GetString("textBoxHeight.Items"),
			resources.GetString("textBoxHeight.Items1"),
			resources.GetString("textBoxHeight.Items2"),
			resources.GetString("textBoxHeight.Items3"),
			resources.GetString("textBoxHeight.Items4"),
			resources.GetString("textBoxHeight.Items5"),
			resources.GetString("textBoxHeight.Items6"),
			resources.GetString("textBoxHeight.Items7")});
			resources.ApplyResources(this.textBoxHeight, "textBoxHeight");
			this.textBoxHeight.Name = "textBoxHeight";
			this.textBoxHeight.TextChanged += new System.EventHandler(this.textBoxHeight_TextChanged);
			// 
			// ExportSizeChooser
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.textBoxHeight);
			this.Controls.Add(this.textBoxWidth);
			this.Controls.Add(this.pictureBoxKeepAspect);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.checkBoxKeepAspect);
			this.Name = "ExportSizeChooser";
			this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ExportSizeChooser_PreviewKeyDown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxKeepAspect)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private IContainer components;
		private Label label1;
		private CheckBox checkBoxKeepAspect;
		private Label label2;
		private PictureBox pictureBoxKeepAspect;
		private ComboBox textBoxWidth;
		private ComboBox textBoxHeight;
	}
}
