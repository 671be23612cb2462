using System;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	// Stands in no WPF copy (a UWP one is in 099); written from its WPF callers, the input
	// dispatcher and the pointer controllers.
	/// <summary>
	/// Holds the state of a pointer (mouse or touch contact) during an interaction: where it went
	/// down and where it is now, in diagram and in device coordinates.
	/// </summary>
	public class PointerInfo
	{
		/// <summary>
		/// Initializes a new instance of the PointerInfo class for a pointer that went down at
		/// the specified point.
		/// </summary>
		public PointerInfo(int id, Point point, Point devicePoint)
		{
			Id = id;
			StartPoint = CurrentPoint = point;
			StartDevicePoint = CurrentDevicePoint = devicePoint;
			Timestamp = DateTime.Now;
		}

		/// <summary>Gets the id of the pointer device.</summary>
		public int Id { get; private set; }

		/// <summary>Gets the point where the pointer went down, in diagram coordinates.</summary>
		public Point StartPoint { get; private set; }

		/// <summary>Gets or sets the current pointer position, in diagram coordinates.</summary>
		public Point CurrentPoint { get; set; }

		/// <summary>Gets the point where the pointer went down, in device coordinates.</summary>
		public Point StartDevicePoint { get; private set; }

		/// <summary>Gets or sets the current pointer position, in device coordinates.</summary>
		public Point CurrentDevicePoint { get; set; }

		/// <summary>Gets the time when the pointer went down.</summary>
		public DateTime Timestamp { get; private set; }
	}
}
