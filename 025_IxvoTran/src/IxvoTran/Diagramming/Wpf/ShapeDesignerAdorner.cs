using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// An adorner which handles rendering in the ShapeDesignerCanvas.
	/// </summary>
	class ShapeDesignerAdorner: Adorner
	{
		ShapeDesignerCanvas canvas;

        /// <summary>
        /// Instantiates a new instance of the ShapeDesignerAdorner class.
        /// </summary>
		public ShapeDesignerAdorner(ShapeDesignerCanvas canvas)
			: base(canvas)
		{
			this.canvas = canvas;
		}

        /// <summary>
        /// Renders this adorner.
        /// </summary>
		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);
			// Drawing is delegated so the canvas renders adornments above its own content in the
			// adorner layer.
			canvas.DrawAdornments(drawingContext);
		}
	}
}
