using System.Drawing;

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
				dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			}
		}
	}
}
