/*
 * Rectangle helpers that move each edge outward by its own margin, where negative margins shrink,
 * and keep the result from turning inside out.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;

namespace Converters
{
	internal static partial class ScheduleDateHelpers
	{
		public static Rectangle ExpandRectangle(Rectangle rectangle,
			int left, int top, int right,
			int bottom)
		{
			int newLeft = rectangle.Left - left;
			int newTop = rectangle.Top - top;
			int newRight = rectangle.Right + right;
			int newBottom = rectangle.Bottom + bottom;

			// When edges cross, both collapse to their midpoint: left 10 and right 20 with a left
			// margin of -12 give 22 and 20, so both become 21.
			if (newLeft > newRight)
			{
				newLeft = (newLeft + newRight) / 2;
				newRight = newLeft;
			}
			if (newTop > newBottom)
			{
				newTop = (newTop + newBottom) / 2;
				newBottom = newTop;
			}

			return Rectangle.FromLTRB(newLeft, newTop, newRight, newBottom);
		}

		public static Rectangle ExpandRectangleToCenter(Rectangle rectangle,
			int left, int top, int right,
			int bottom)
		{
			int newLeft = rectangle.Left - left;
			int newTop = rectangle.Top - top;
			int newRight = rectangle.Right + right;
			int newBottom = rectangle.Bottom + bottom;

			// Here each edge stops at the original center instead: the same input gives left 15
			// and right 20.
			int centerX = (rectangle.Left + rectangle.Right) / 2;
			if (newLeft > centerX)
			{
				newLeft = centerX;
			}
			if (newRight < centerX)
			{
				newRight = centerX;
			}

			int centerY = (rectangle.Top + rectangle.Bottom) / 2;
			if (newTop > centerY)
			{
				newTop = centerY;
			}
			if (newBottom < centerY)
			{
				newBottom = centerY;
			}
			
			return Rectangle.FromLTRB(newLeft, newTop, newRight, newBottom);
		}

	}
}
