namespace Annotate.WinForms.Activation.UI {
	/// <summary>
	/// Where an installation stands in its period of free upgrades.
	/// </summary>
	public enum UpgradeStatus {
		Valid,
		NotYetActivated,
		PeriodIsOver
	}
}
