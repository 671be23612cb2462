using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Represents the four sides of the border of a report element; each side has its own
	/// visibility, color, width, dash style and alignment. A new border has no visible side.
	/// </summary>
	[Serializable]
	[Editor("IxvoTran.Reporting.Design.BorderEditor, IxvoTran.Reporting.Design",
		typeof(System.Drawing.Design.UITypeEditor))]
	public class Border : ICloneable
	{
		/// <summary>
		/// Creates an empty border: all sides hidden, black, one unit wide, solid and centered.
		/// </summary>
		public Border()
		{
			leftColor = topColor = rightColor = bottomColor = Color.Black;
			leftWidth = topWidth = rightWidth = bottomWidth = 1;
			leftDashStyle = topDashStyle = rightDashStyle = bottomDashStyle = DashStyle.Solid;
			leftAlignment = topAlignment = rightAlignment = bottomAlignment = PenAlignment.Center;
		}

		/// <summary>
		/// Creates a border whose four sides are visible, in the given color and width.
		/// </summary>
		public Border(Color color, float width)
			: this()
		{
			leftVisible = topVisible = rightVisible = bottomVisible = true;
			leftColor = topColor = rightColor = bottomColor = color;
			leftWidth = topWidth = rightWidth = bottomWidth = width;
		}

		/// <summary>
		/// Creates an exact copy of this border.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// Hides all four sides.
		/// </summary>
		public void MakeEmpty()
		{
			leftVisible = topVisible = rightVisible = bottomVisible = false;
		}

		/// <summary>
		/// Gets whether no side of the border is visible.
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get { return !leftVisible && !topVisible && !rightVisible && !bottomVisible; }
		}

		[Category("Left"), DefaultValue(false)]
		public bool LeftVisible { get { return leftVisible; } set { leftVisible = value; } }
		[Category("Left")]
		public Color LeftColor { get { return leftColor; } set { leftColor = value; } }
		[Category("Left"), DefaultValue(1f)]
		public float LeftWidth { get { return leftWidth; } set { leftWidth = value; } }
		[Category("Left"), DefaultValue(DashStyle.Solid)]
		public DashStyle LeftDashStyle { get { return leftDashStyle; } set { leftDashStyle = value; } }
		[Category("Left"), DefaultValue(PenAlignment.Center)]
		public PenAlignment LeftAlignment { get { return leftAlignment; } set { leftAlignment = value; } }

		[Category("Top"), DefaultValue(false)]
		public bool TopVisible { get { return topVisible; } set { topVisible = value; } }
		[Category("Top")]
		public Color TopColor { get { return topColor; } set { topColor = value; } }
		[Category("Top"), DefaultValue(1f)]
		public float TopWidth { get { return topWidth; } set { topWidth = value; } }
		[Category("Top"), DefaultValue(DashStyle.Solid)]
		public DashStyle TopDashStyle { get { return topDashStyle; } set { topDashStyle = value; } }
		[Category("Top"), DefaultValue(PenAlignment.Center)]
		public PenAlignment TopAlignment { get { return topAlignment; } set { topAlignment = value; } }

		[Category("Right"), DefaultValue(false)]
		public bool RightVisible { get { return rightVisible; } set { rightVisible = value; } }
		[Category("Right")]
		public Color RightColor { get { return rightColor; } set { rightColor = value; } }
		[Category("Right"), DefaultValue(1f)]
		public float RightWidth { get { return rightWidth; } set { rightWidth = value; } }
		[Category("Right"), DefaultValue(DashStyle.Solid)]
		public DashStyle RightDashStyle { get { return rightDashStyle; } set { rightDashStyle = value; } }
		[Category("Right"), DefaultValue(PenAlignment.Center)]
		public PenAlignment RightAlignment { get { return rightAlignment; } set { rightAlignment = value; } }

		[Category("Bottom"), DefaultValue(false)]
		public bool BottomVisible { get { return bottomVisible; } set { bottomVisible = value; } }
		[Category("Bottom")]
		public Color BottomColor { get { return bottomColor; } set { bottomColor = value; } }
		[Category("Bottom"), DefaultValue(1f)]
		public float BottomWidth { get { return bottomWidth; } set { bottomWidth = value; } }
		[Category("Bottom"), DefaultValue(DashStyle.Solid)]
		public DashStyle BottomDashStyle { get { return bottomDashStyle; } set { bottomDashStyle = value; } }
		[Category("Bottom"), DefaultValue(PenAlignment.Center)]
		public PenAlignment BottomAlignment { get { return bottomAlignment; } set { bottomAlignment = value; } }

		private bool leftVisible, topVisible, rightVisible, bottomVisible;
		private Color leftColor, topColor, rightColor, bottomColor;
		private float leftWidth, topWidth, rightWidth, bottomWidth;
		private DashStyle leftDashStyle, topDashStyle, rightDashStyle, bottomDashStyle;
		private PenAlignment leftAlignment, topAlignment, rightAlignment, bottomAlignment;
	}
}
