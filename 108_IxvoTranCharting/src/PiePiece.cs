using System.Drawing;
using System.Windows.Forms;

using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Describes abstract visual component of a pie chart.
	/// </summary>
	public sealed class PiePiece : ChartElement
	{
		#region Members
		// calculated layout
		internal PointF m_innerLabelAt;
		internal PointF m_outerLabelAt;
		internal bool m_innerLabelVisible;

		public float PieceX;
		public float PieceY;
		internal IxvoTran.Drawing.Brush m_brush;
		internal IxvoTran.Drawing.Pen m_pen;
		internal bool m_pieceOut;
		internal double m_angle;
		internal string m_innerLabel;
		internal string m_outerLabel;
		/// <summary>
		/// Stored before rotation; rotation is applied at draw time from the piece angle.
		/// </summary>
		internal RectangleF m_innerLabelLayoutRect; // unrotated rectangle
		internal RectangleF m_outerLabelLayoutRect;
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the PiePiece class.
		/// </summary>
		public PiePiece()
		{
			// All layout fields start at zero or empty and are filled during layout; an empty
			// rectangle means not yet laid out.
			m_outerLabelAt = new PointF(0,0);
			m_innerLabelAt = new PointF(0,0);
			m_innerLabelLayoutRect = RectangleF.Empty;
			m_outerLabelLayoutRect = RectangleF.Empty;
			m_innerLabelVisible = false;
			m_innerLabel = "";
			m_outerLabel = "";
			m_angle = 0;
			// Pieces start in place, not exploded.
			m_pieceOut = false;
			PieceX = 0;
			PieceY = 0;
			// Every piece gets a default pink fill and dark gray outline, so drawing never meets a
			// null brush or pen.
			m_brush = new IxvoTran.Drawing.SolidBrush(Color.Pink);
			m_pen = new IxvoTran.Drawing.Pen(Color.FromArgb(255, 64,64,64));
			// The legend label starts at zero for each new piece.
			this.m_legendLabel = 0;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Gets the outer label of this pie piece.
		/// </summary>
		public string OuterLabel
		{
			get
			{
				return m_outerLabel;
			}
		}

		/// <summary>
		/// Gets the inner label of this pie piece.
		/// </summary>
		public string InnerLabel
		{
			get
			{
				return m_innerLabel;
			}
		}

		/// <summary>
		/// Gets the angle occupied by this pie piece.
		/// </summary>
		public double Angle
		{
			get
			{
				return m_angle;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this pie piece is exploded out of the chart.
		/// </summary>
		public bool PieceOut
		{
			get
			{
				return m_pieceOut;
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the layout rectangle of the inner label area.
		/// </summary>
		internal RectangleF InnerLabelLayoutRect
		{
			get 
			{
				return m_innerLabelLayoutRect;
			}
		}

		/// <summary>
		/// Gets the layout rectangle of the outer label area.
		/// </summary>
		internal RectangleF OuterLabelLayoutRect
		{
			get 
			{
				return m_outerLabelLayoutRect;
			}
		}

		#endregion
	}
}
