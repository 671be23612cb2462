using System;
using System.Drawing.Drawing2D;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/ShapeDecoration.cs (Silverlight copy), ported to
	// GDI+: the fill rule is a FillMode, the brush and pen are IxvoTran.Drawing's. The XAML
	// geometry builders and the XML persistence of that copy are not ported (nothing here calls
	// them).
	/// <summary>
	/// A filled figure drawn on top of a shape's outline: its elements, the brush it is filled
	/// with, the fill mode and the pen of its outline.
	/// </summary>
	public class ShapeDecoration
	{
		private ElementTemplate[] elements;
		private IxvoTran.Drawing.Brush brush;
		private FillMode fillMode;
		private IxvoTran.Drawing.Pen pen;

		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeDecoration"/> class.
		/// </summary>
		public ShapeDecoration(ElementTemplate[] elements, IxvoTran.Drawing.Brush brush, FillMode fillMode, IxvoTran.Drawing.Pen pen)
		{
			this.elements = elements;
			this.brush = brush;
			this.fillMode = fillMode;
			this.pen = pen;
		}

		/// <summary>
		/// Gets the elements of the decoration's figure, in percents of the node rectangle.
		/// </summary>
		public ElementTemplate[] Elements
		{
			get { return elements; }
		}

		/// <summary>
		/// Gets or sets the brush that fills the decoration.
		/// </summary>
		public IxvoTran.Drawing.Brush Brush
		{
			get { return brush; }
			set { brush = value; }
		}

		/// <summary>
		/// Gets or sets whether the decoration is filled with the alternate or the winding rule.
		/// </summary>
		public FillMode FillMode
		{
			get { return fillMode; }
			set { fillMode = value; }
		}

		/// <summary>
		/// Gets or sets the pen used to stroke the decoration's outline.
		/// </summary>
		public IxvoTran.Drawing.Pen Pen
		{
			get { return pen; }
			set { pen = value; }
		}
	}
}
