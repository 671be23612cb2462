using System;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	// Stands in no WPF copy; written from its callers, the node controllers, which read
	// MoveDirection, and the fluent extensions, which set the node's constraints.
	/// <summary>
	/// Restricts how the user can move and resize a node.
	/// </summary>
	public class NodeConstraints
	{
		/// <summary>
		/// Initializes a new instance of the NodeConstraints class without restrictions.
		/// </summary>
		public NodeConstraints()
		{
			MoveDirection = DirectionConstraint.None;
			MinWidth = MinHeight = 0;
			MaxWidth = MaxHeight = double.PositiveInfinity;
		}

		/// <summary>Gets or sets the direction in which the node can be moved.</summary>
		public DirectionConstraint MoveDirection { get; set; }

		/// <summary>Gets or sets the smallest width the node can be resized to.</summary>
		public double MinWidth { get; set; }

		/// <summary>Gets or sets the smallest height the node can be resized to.</summary>
		public double MinHeight { get; set; }

		/// <summary>Gets or sets the largest width the node can be resized to.</summary>
		public double MaxWidth { get; set; }

		/// <summary>Gets or sets the largest height the node can be resized to.</summary>
		public double MaxHeight { get; set; }

		/// <summary>Gets or sets whether resizing keeps the node's proportions.</summary>
		public bool KeepRatio { get; set; }

		/// <summary>
		/// Clamps the size of the rectangle to the constraints, keeping its top-left corner.
		/// </summary>
		internal void ApplyTo(ref Rect rect)
		{
			rect.Width = Math.Max(MinWidth, Math.Min(MaxWidth, rect.Width));
			rect.Height = Math.Max(MinHeight, Math.Min(MaxHeight, rect.Height));
		}

		/// <summary>
		/// Returns a copy of the constraints.
		/// </summary>
		internal NodeConstraints Clone()
		{
			return (NodeConstraints)MemberwiseClone();
		}
	}
}
