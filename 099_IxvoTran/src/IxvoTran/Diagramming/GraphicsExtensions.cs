using System;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Lets the diagram core release a measuring surface through the IGraphics it holds
	/// (ItemLabel, Components.TextLayout): IxvoTran.Drawing's IGraphics does not derive from
	/// IDisposable, while the GdiGraphics that Diagram.CreateGraphics and CreateMeasureGraphics
	/// return does. Written from those callers.
	/// </summary>
	internal static class GraphicsExtensions
	{
		/// <summary>
		/// Disposes the graphics when it is disposable.
		/// </summary>
		public static void Dispose(this IGraphics graphics)
		{
			IDisposable disposable = graphics as IDisposable;
			if (disposable != null)
				disposable.Dispose();
		}
	}
}
