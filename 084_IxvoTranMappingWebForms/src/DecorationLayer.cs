using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Mapping.WebForms
{
	/// <summary>
	/// Represents a layer of decorations.
	/// </summary>
	public class DecorationLayer : 
		DecorationLayerBase<Color, GdiPalette>
	{
		/// <summary>
		/// Initializes a new layer of decorations.
		/// </summary>
		/// <param name="boundingBox">World coordinates, in degrees, of the layer bounding box.</param>
		public DecorationLayer(Rect boundingBox)
            : base(boundingBox)
		{
		}
	}
}
