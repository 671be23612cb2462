using System.Drawing;

namespace IxvoTran.Mapping.WinForms
{
	/// <summary>
	/// Represents a layer on which map Decorations reside.
	/// </summary>
	public class DecorationLayer : DecorationLayerBase<System.Drawing.Color, GdiPalette>
	{
		/// <summary>
		/// Initializes a new instance of the DecorationLayer class.
		/// </summary>
		/// <param name="boundingBox">The area that the layer covers.</param>
		public DecorationLayer(Rect boundingBox) : base(boundingBox) { }
	}
}
