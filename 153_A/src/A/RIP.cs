/*
 * Node whose item may carry a rotation; its transform hooks rotate rectangles and points forward
 * or back about a given center and return the input unchanged when there is no rotation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Reporting.Wpf;

namespace A
{
	internal class RIP : ZIP
	{
		private RotateTransform rotation;

		public RIP(ReportItem item,EIP parent) : base(item,parent)
		{
			if (item.RenderTransform is RotateTransform)
			{
				// Cloned so that setting the center below does not change the item's own
				// transform.
				rotation=((RotateTransform)item.RenderTransform).Clone();
			}
		}

		public override EIP GP(PaginationState context,EIP parent)
		{
			RIP copy=new RIP(Item as ReportItem,parent);
			copy.VM(this);
			return copy;
		}

		protected override bool HasTransform=> rotation!=null;

		protected override Rect EP(Rect rect,Point center)
		{
			if (rotation==null)
			{
				return rect;
			}
			// The center is set on every call because the single clone is shared by all calls.
			rotation.CenterX=center.X;
			rotation.CenterY=center.Y;
			return rotation.TransformBounds(rect);
		}

		protected override Rect YM(Rect rect,Point center)
		{
			if (rotation==null)
			{
				return rect;
			}
			rotation.CenterX=center.X;
			rotation.CenterY=center.Y;
			// A rotation without an inverse leaves the input unchanged.
			GeneralTransform inverse=rotation.Inverse;
			if (inverse==null)
			{
				return rect;
			}
			return inverse.TransformBounds(rect);
		}

		protected override void EP(Point[] points,Point center)
		{
			if (rotation==null)
			{
				return;
			}
			rotation.CenterX=center.X;
			rotation.CenterY=center.Y;
			for (int i = 0; i < points.Length; i++)
			{
				// The points are transformed in place in the caller's array.
				points[i]=rotation.Transform(points[i]);
			}
		}

		protected override void YM(Point[] points,Point center)
		{
			if (rotation==null)
			{
				return;
			}
			rotation.CenterX=center.X;
			rotation.CenterY=center.Y;
			GeneralTransform inverse=rotation.Inverse;
			if (inverse==null)
			{
				return;
			}
			for (int i = 0; i < points.Length; i++)
			{
				points[i]=inverse.Transform(points[i]);
			}
		}
	}
}
