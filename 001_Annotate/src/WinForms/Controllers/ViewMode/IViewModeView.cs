/*
 * Contract for a dialog that steps through pictures and their annotations. Mapping supplies the
 * lookup from a string to a Picture.
 */
using Annotate.Core.Domain;

namespace Annotate.WinForms.Controllers.ViewMode
{
	public interface IViewModeView
	{
		Annotate.Core.Util.Func<string, Picture> Mapping { set; }
		Picture LoadedPicture { get; }
		void ShowDialog();
		void SetNavigator(Navigator navigator);
		void Next();
		void Previous();
		void NextAnnotation();
		void PreviousAnnotation();
		void BeforeHide();
		void BeforeShow();
		void Dispose();
	}
}
