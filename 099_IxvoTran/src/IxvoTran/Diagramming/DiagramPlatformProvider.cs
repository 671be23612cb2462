using IxvoTran.Drawing;
using Xamarin.Forms;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Provides platform-dependent functionality.
	/// </summary>
	public static class DiagramPlatformProvider
	{
		/// <summary>
		/// Creates an instance of <see cref="T:IxvoTran.Diagramming.IMenuItem" />, used in <see cref="T:IxvoTran.Diagramming.CommandMenu" /> and <see cref="T:IxvoTran.Diagramming.SelectionMenuView" /> classes.
		/// </summary>
		/// <param name="source">Icon of the container view.</param>
		/// <param name="buttonSize">Container view size.</param>
		/// <param name="strokeColor">Pen used to draw container border.</param>
		/// <param name="fillBrush">Brush used to fill container.</param>
		/// <param name="imageSize">Icon size.</param>
		public static IMenuItem CreateMenuItem(ImageSource source, Size buttonSize, Pen strokeColor, Brush fillBrush, Size imageSize)
		{
			// Resolved on every call from the global dependency service, so a platform
			// implementation of IDiagramPlatformProvider must be registered before the first menu
			// item is built.
			return DependencyService.Get<IDiagramPlatformProvider>(DependencyFetchTarget.GlobalInstance)
				.CreateMenuItem(source, buttonSize, strokeColor, fillBrush, imageSize);
		}
	}
}
