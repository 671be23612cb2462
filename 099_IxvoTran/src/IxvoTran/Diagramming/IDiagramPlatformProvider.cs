using IxvoTran.Drawing;
using Xamarin.Forms;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// <para>Defines an interface for generating platform-specific artifacts
	/// on the Diagram widget.</para>
	/// <para>Concrete implementations of this interface are in charge of
	/// generating platform-specific artifacts required by the Diagram widget.</para>
	/// </summary>
	public interface IDiagramPlatformProvider : IPlatformProvider
	{
		/// <summary>
		/// Creates a <see cref="IMenuItem"/> instance, according the specified parameters.
		/// </summary>
		/// <param name="source">The source to the bound image resource of the menu item.</param>
		/// <param name="buttonSize">The size of the entire menu item button. </param>
		/// <param name="strokeColor">The (border) stroke color of the menu item.</param>
		/// <param name="fillBrush">The filling brush used in the menu icon.</param>
		/// <param name="imageSize">The size of the image icon inside the menu item.</param>
		/// <returns></returns>
		IMenuItem CreateMenuItem(ImageSource source, Size buttonSize, Pen strokeColor, Brush fillBrush, Size imageSize);
	}
}
