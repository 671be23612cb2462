using System.Drawing;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Describes a pointer (the mouse or a touch point) taking part in an interaction with a
	/// diagram view: where it went down and where it is now, in document and in device
	/// (client) coordinates.
	/// </summary>
	/// <remarks>
	/// Written from its callers, the view's pointer controllers; the UWP copy in 099
	/// (PointerInfo: Id, Location, Offset) keeps the same idea on Windows.Foundation types.
	/// </remarks>
	public class PointerInfo
	{
		internal PointerInfo(int id, PointF startPoint, Point startDevicePoint)
		{
			this.id = id;
			this.startPoint = this.currentPoint = startPoint;
			this.startDevicePoint = this.currentDevicePoint = startDevicePoint;
		}

		/// <summary>
		/// Moves the pointer to a new location.
		/// </summary>
		internal void MoveTo(PointF point, Point devicePoint)
		{
			currentPoint = point;
			currentDevicePoint = devicePoint;
		}

		/// <summary>
		/// Gets the identifier of the pointer.
		/// </summary>
		public int Id
		{
			get { return id; }
		}

		/// <summary>
		/// Gets the point where the pointer went down, in document coordinates.
		/// </summary>
		public PointF StartPoint
		{
			get { return startPoint; }
		}

		/// <summary>
		/// Gets the current location of the pointer, in document coordinates.
		/// </summary>
		public PointF CurrentPoint
		{
			get { return currentPoint; }
		}

		/// <summary>
		/// Gets the point where the pointer went down, in client coordinates of the view.
		/// </summary>
		public Point StartDevicePoint
		{
			get { return startDevicePoint; }
		}

		/// <summary>
		/// Gets the current location of the pointer, in client coordinates of the view.
		/// </summary>
		public Point CurrentDevicePoint
		{
			get { return currentDevicePoint; }
		}

		int id;
		PointF startPoint;
		PointF currentPoint;
		Point startDevicePoint;
		Point currentDevicePoint;
	}
}
