using System;
using System.Windows.Media;

#if SILVERLIGHT
namespace IxvoTran.Mapping.Silverlight
#else
namespace IxvoTran.Mapping.Wpf
#endif
{
	/// <summary>
	/// Contains data about a layer event.
	/// </summary>
	public class LayerEventArgs : EventArgs
	{
		private Layer<Color, XamlPalette> layer;

		/// <summary>
		/// The layer is stored as given; null is accepted and can be replaced later through the
		/// setter.
		/// </summary>
		public LayerEventArgs(Layer<Color, XamlPalette> layer)
		{
			Layer = layer;
		}

		/// <summary>
		/// Gets or sets the layer of this event.
		/// </summary>
		public Layer<Color, XamlPalette> Layer
		{
			get { return layer; }
			set { layer = value; }
		}
	}
}
