/*
 * Renders one layer of a Picture, chosen by its layer ID, into a Bitmap.
 */
using Annotate.Core;
using Annotate.Core.Domain;
using System.Drawing;

namespace Annotate.Core.Export
{
	public interface IRenderer
	{
		Bitmap Render(Picture picture, string layerID);

	}
}
