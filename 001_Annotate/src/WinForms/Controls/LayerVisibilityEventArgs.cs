using System;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// A layer of the list whose display state the user changed.
	/// </summary>
	public class LayerVisibilityEventArgs : EventArgs
	{
		public LayerVisibilityEventArgs(string layerId, State state)
		{
			LayerId = layerId;
			State = state;
		}

		public string LayerId { get; private set; }

		public State State { get; private set; }
	}
}
