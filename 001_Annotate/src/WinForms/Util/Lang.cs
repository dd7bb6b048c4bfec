using System;

namespace Annotate.WinForms.Util
{
	/// <summary>
	/// A language offered in the preferences: its name as shown, and the culture name stored in
	/// the setting OverrideCulture (empty for the system's own).
	/// </summary>
	public class Lang
	{
		public static readonly object[] All = {
			new Lang("System default", ""),
			new Lang("English", "en-US"),
			new Lang("Deutsch", "de-DE")
		};

		public string Name { get; private set; }
		public string Value { get; private set; }

		public Lang(string name, string value)
		{
			Name = name;
			Value = value;
		}

		/// <summary>
		/// The index in All of the given culture; an unknown or empty one gives the system default.
		/// </summary>
		public static int GetIndex(string value)
		{
			for (int i = 0; i < All.Length; i++)
			{
				if (string.Equals(((Lang)All[i]).Value, value ?? "", StringComparison.OrdinalIgnoreCase))
					return i;
			}
			return 0;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
