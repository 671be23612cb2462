using System.Collections;
using System.Drawing;

/// <summary>
/// A list of rectangles and the rectangle that bounds them (RectanglePacker).
/// </summary>
/// <remarks>Ported from 047's RectCollection (the MAUI copy).</remarks>
internal class PackNode
{
	private ArrayList infoArrayList = new ArrayList();

	public ArrayList InfoArrayList
	{
		get { return infoArrayList; }
		set { infoArrayList = value; }
	}

	/// <summary>
	/// The bounds of the rectangles; an empty list gives a zero rectangle at the origin, and an
	/// element that is not a rectangle gives the empty rectangle.
	/// </summary>
	public RectangleF Bounds
	{
		get
		{
			float left = 0, top = 0, right = 0, bottom = 0;
			for (int i = 0; i < infoArrayList.Count; i++)
			{
				if (!(infoArrayList[i] is RectangleF))
					return RectangleF.Empty;

				RectangleF rect = (RectangleF)infoArrayList[i];
				if (i == 0)
				{
					left = rect.Left;
					top = rect.Top;
					right = rect.Right;
					bottom = rect.Bottom;
					continue;
				}

				if (right < rect.Right)
					right = rect.Right;
				if (bottom < rect.Bottom)
					bottom = rect.Bottom;
				if (left > rect.Left)
					left = rect.Left;
				if (top > rect.Top)
					top = rect.Top;
			}
			return new RectangleF(left, top, System.Math.Abs(right - left), System.Math.Abs(bottom - top));
		}
	}
}
