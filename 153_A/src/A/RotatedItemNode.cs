/*
 * Supports items with a rotation in their render transform. The constructor clones the item's
 * RotateTransform. The transform overrides re-center that copy on the given point before mapping
 * rectangles or corner points forward or back. ItemNode.Measure uses these to fit the rotated box;
 * with no rotation, HasTransform is false and every method returns its input.
 */
using IxvoTran.Reporting.Wpf;
using System.Windows;
using System.Windows.Media;

namespace A
{
	internal class RotatedItemNode : ItemNode
	{
		private RotateTransform rotation;

		public RotatedItemNode(ReportItem item, LayoutNode parent) : base(item, parent)
		{
			if (item.RenderTransform is RotateTransform)
			{
				// The clone is re-centered on every call, so changing it doesn't touch the item's
				// own transform. Other transform types leave rotation null.
				this.rotation = ((RotateTransform)item.RenderTransform).Clone();
			}
		}

		public override LayoutNode CreateInstance(GEY context, LayoutNode parent)
		{
			RotatedItemNode instance = new RotatedItemNode(this.Item as ReportItem, parent);
			instance.CopyBounds(this);
			return instance;
		}

		protected override bool HasTransform
		{
			get
			{
				// Controls whether ItemNode.Measure takes the corner-based path.
				return this.rotation != null;
			}
		}

		protected override Rect Transform(Rect rect, Point center)
		{
			Rect result;
			if (this.rotation == null)
			{
				result = rect;
			}
			else
			{
				// The center must be set before each use because one transform object serves all
				// centers.
				this.rotation.CenterX = center.X;
				this.rotation.CenterY = center.Y;
				result = this.rotation.TransformBounds(rect);
			}
			return result;
		}

		protected override Rect InverseTransform(Rect rect, Point center)
		{
			Rect result;
			if (this.rotation == null)
			{
				result = rect;
			}
			else
			{
				this.rotation.CenterX = center.X;
				this.rotation.CenterY = center.Y;
				GeneralTransform inverse = this.rotation.Inverse;
				// When no inverse is available, the rectangle is returned unchanged.
				if (inverse == null)
				{
					result = rect;
				}
				else
				{
					result = inverse.TransformBounds(rect);
				}
			}
			return result;
		}

		protected override void Transform(Point[] points, Point center)
		{
			if (this.rotation != null)
			{
				this.rotation.CenterX = center.X;
				this.rotation.CenterY = center.Y;
				for (int i = 0; i < points.Length; i++)
				{
					points[i] = this.rotation.Transform(points[i]);
				}
			}
		}

		protected override void InverseTransform(Point[] points, Point center)
		{
			if (this.rotation != null)
			{
				this.rotation.CenterX = center.X;
				this.rotation.CenterY = center.Y;
				GeneralTransform inverse = this.rotation.Inverse;
				// Points are left unchanged when no inverse exists.
				if (inverse != null)
				{
					for (int i = 0; i < points.Length; i++)
					{
						points[i] = inverse.Transform(points[i]);
					}
				}
			}
		}
	}
}
