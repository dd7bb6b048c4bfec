using Annotate.Core.Domain;

namespace Annotate.Core.Export
{
	/// <summary>
	/// An annotation rendered with its caption placed next to its note box.
	/// </summary>
	public interface IDirectRender : IRender<IRenderPositionedCaption, IRenderElement>
	{
		Credentials Author { get; }
	}
}
