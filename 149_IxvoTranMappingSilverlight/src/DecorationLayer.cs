using System.Windows.Media;
using System.Windows.Markup;

#if SILVERLIGHT
namespace IxvoTran.Mapping.Silverlight
{
#else
namespace IxvoTran.Mapping
{
	using IxvoTran.Mapping.Wpf;
#endif
	/// <summary>
	/// Displays background decorations for the MapView control.
	/// </summary>
	[ContentProperty("Decorations")]
	public class DecorationLayer : DecorationLayerBase<Color, XamlPalette>
	{
		/// <overloads>
		/// Initializes a new instance of the DecorationLayer class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the DecorationLayer class.
		/// </summary>
		public DecorationLayer()
			: base(new Rect(-180, -90, 180, 90))
		{
		}

		/// <summary>
		/// Initializes a new instance of the DecorationLayer class.
		/// </summary>
		/// <param name="boundingBox">
		/// Defines the geographic location that the decoration occupies.
		/// </param>
		public DecorationLayer(Rect boundingBox)
			: base(boundingBox)
		{
		}
	}
}
