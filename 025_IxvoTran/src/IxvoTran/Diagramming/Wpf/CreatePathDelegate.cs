using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Creates a path geometry from shape data.
	/// </summary>
	public delegate PathGeometry CreatePathDelegate(ShapeData shapeData);
}
