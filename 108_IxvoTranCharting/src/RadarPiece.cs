using System.Drawing;
using System.Windows.Forms;

using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Describes abstract visual component of a radar chart.
	/// </summary>
	public sealed class RadarPiece : ChartElement
	{
		#region Members
		// calculated layout
		internal RectangleF m_innerLabelLayoutRect; // unrotated rectangle
		internal RectangleF m_outerLabelLayoutRect;

		/// <summary>
		/// Labels start as empty strings, so readers of AxisLabel and OuterLabel never get null
		/// from a fresh piece.
		/// </summary>
		internal string m_axisLabel;
		internal string m_outerLabel;
		internal double m_value;
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the RadarPiece class.
		/// </summary>
		public RadarPiece()
		{
			m_outerLabel = "";
			m_axisLabel = "";
			
			// Empty rectangles mark layout that has not been calculated yet.
			m_innerLabelLayoutRect = RectangleF.Empty;
			m_outerLabelLayoutRect = RectangleF.Empty;

			m_value = 0;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Gets the data value represented by this radar piece.
		/// </summary>
		public double Value
		{
			get
			{
				return this.m_value;
			}
		}

		/// <summary>
		/// Gets the outer label of this radar piece.
		/// </summary>
		public string OuterLabel
		{
			get
			{
				return m_outerLabel;
			}
		}


		/// <summary>
		/// Gets the axis label of this radar piece.
		/// </summary>
		public string AxisLabel
		{
			get
			{
				return m_axisLabel;
			}
		}

	
		#endregion
	}
}
