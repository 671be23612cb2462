using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/HandlesVisualStyle.cs (Silverlight copy: a fill,
	// a dashed stroke), ported to GDI+ in the form Diagram's constructor sets it up (HandleBrush,
	// DashPen, EnsureInitialized).
	/// <summary>
	/// Specifies the appearance of the selection handles of items.
	/// </summary>
	public class HandlesVisualStyle
	{
		private IxvoTran.Drawing.Brush handleBrush;
		private IxvoTran.Drawing.Pen handlePen;
		private IxvoTran.Drawing.Pen dashPen;

		public HandlesVisualStyle()
		{
		}

		/// <summary>
		/// Gets or sets the brush that fills the handles.
		/// </summary>
		public IxvoTran.Drawing.Brush HandleBrush
		{
			get { return handleBrush; }
			set { handleBrush = value; }
		}

		/// <summary>
		/// Gets or sets the pen of the handles' outlines.
		/// </summary>
		public IxvoTran.Drawing.Pen HandlePen
		{
			get { return handlePen; }
			set { handlePen = value; }
		}

		/// <summary>
		/// Gets or sets the pen of the dashed frame drawn around a selected item.
		/// </summary>
		public IxvoTran.Drawing.Pen DashPen
		{
			get { return dashPen; }
			set { dashPen = value; }
		}

		/// <summary>
		/// Gets or sets the brush of the frame drawn around nodes whose HandlesStyle is HatchFrame.
		/// </summary>
		public IxvoTran.Drawing.Brush HatchBrush
		{
			get { return hatchBrush; }
			set { hatchBrush = value; }
		}

		/// <summary>
		/// Gets or sets the brush that fills the handles of nodes whose HandlesStyle is one of the
		/// HatchHandles styles.
		/// </summary>
		public IxvoTran.Drawing.Brush PatternBrush
		{
			get { return patternBrush; }
			set { patternBrush = value; }
		}

		/// <summary>
		/// Gets or sets the brush of the handles of a link's inner control points; null fills
		/// them with HandleBrush.
		/// </summary>
		public IxvoTran.Drawing.Brush ControlPointBrush
		{
			get { return controlPointBrush; }
			set { controlPointBrush = value; }
		}

		/// <summary>
		/// Gets or sets the brush of the rotation handle, which the web views' client draws.
		/// </summary>
		public IxvoTran.Drawing.Brush RotationHandleBrush
		{
			get { return rotationHandleBrush; }
			set { rotationHandleBrush = value; }
		}

		private IxvoTran.Drawing.Brush hatchBrush;
		private IxvoTran.Drawing.Brush patternBrush;
		private IxvoTran.Drawing.Brush controlPointBrush;
		private IxvoTran.Drawing.Brush rotationHandleBrush;

		/// <summary>
		/// Gives each setting left unset its default: a light gray fill (about 59% opaque, so
		/// what lies under a handle stays visible), a black hairline outline, and a black dashed
		/// frame.
		/// </summary>
		internal void EnsureInitialized()
		{
			if (handleBrush == null)
				handleBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(150, 200, 200, 200));
			if (handlePen == null)
				handlePen = new IxvoTran.Drawing.Pen(Color.Black, 0);
			if (dashPen == null)
			{
				dashPen = new IxvoTran.Drawing.Pen(Color.Black, 0);
				dashPen.DashStyle = DashStyle.Dash;
			}
		}
	}
}
