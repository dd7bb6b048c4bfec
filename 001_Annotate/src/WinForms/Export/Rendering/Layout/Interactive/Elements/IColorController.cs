using System.Drawing;

namespace Annotate.WinForms.Export.Rendering.Layout.Interactive.Elements
{
	/// <summary>
	/// What the colour and size buttons of ColorControl change on an element.
	/// </summary>
	public interface IColorController
	{
		void IncreaseWidth();
		void DecreaseWidth();
		void ShowTextColorPicker();
		void ShowLineColorPicker();
		void SetTextColor(Color c);
		void SetLineColor(Color c);
		void IncreaseFontSize();
		void DecreaseFontSize();
		void Invalidate();
	}
}
