using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	// Stands in no WPF copy (139's Silverlight one styles handle shapes by stroke and fill);
	// written from its WPF callers: the items' DrawHandles (HandlePen, HandleBrush,
	// DisabledHandleBrush, DashPen, ControlPointBrush) and the diagram's unit conversion, which
	// scales the pens.
	/// <summary>
	/// Describes how the adjustment handles of selected items are drawn.
	/// </summary>
	public class HandlesVisualStyle
	{
		/// <summary>
		/// Initializes a new instance of the HandlesVisualStyle class with black outlined, white
		/// handles and a dashed frame.
		/// </summary>
		public HandlesVisualStyle()
		{
			HandlePen = new Pen(Brushes.Black, 1);
			HandleBrush = Brushes.White;
			DisabledHandleBrush = Brushes.Gray;
			ControlPointBrush = Brushes.White;
			DashPen = new Pen(Brushes.Black, 1) { DashStyle = DashStyles.Dash };
		}

		/// <summary>Gets or sets the pen that outlines the handles.</summary>
		public Pen HandlePen { get; set; }

		/// <summary>Gets or sets the brush that fills enabled handles.</summary>
		public Brush HandleBrush { get; set; }

		/// <summary>Gets or sets the brush that fills disabled handles.</summary>
		public Brush DisabledHandleBrush { get; set; }

		/// <summary>Gets or sets the brush that fills the handles of control points.</summary>
		public Brush ControlPointBrush { get; set; }

		/// <summary>Gets or sets the pen of the dashed frame around a selected item; null draws none.</summary>
		public Pen DashPen { get; set; }
	}
}
