namespace Annotate.WinForms.Controls.Preferences
{
	/// <summary>
	/// A page of the preferences that loads its values from the stored settings and saves them back.
	/// </summary>
	public interface ISettingsControl
	{
		void LoadSettings();
		void Save();
	}
}
