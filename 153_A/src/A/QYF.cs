using IxvoTran.Reporting.Wpf;
using System.Windows;
using System.Windows.Media;

namespace A
{
	/// <summary>
	/// Encapsulates functionality specific to report items 
	/// that have a <see cref="RotateTransform"/> set as their 
	/// RenderTransform (<see cref="UIElement.RenderTransform"/>).
	/// </summary>
	class QYF : DYF
	{
		private RotateTransform rotation;

		/// <summary>
		/// Initializes a new instance of the <see cref="QYF"/> class.
		/// </summary>
		/// <param name="item">Report item encapsulated by the node.</param>
		/// <param name="parent">Parent node.</param>
		public QYF(ReportItem item, PBF parent) : base(item, parent)
		{
			// Only a RotateTransform is kept; any other render transform leaves rotation null, so
			// HasTransform is false and every transform method returns its input unchanged.
			if (item.RenderTransform is RotateTransform)
				rotation = (item.RenderTransform as RotateTransform).Clone();
		}

		/// <summary>
		/// Creates a clone of the implementing instance.
		/// </summary>
		/// <param name="page">Page that represents the parent of the new clone.</param>
		/// <param name="parent">Parent to which the clone will be attached.</param>
		/// <returns>A new clone instance.</returns>
		public override PBF NF(LBF page, PBF parent)
		{
			// The constructor re-reads the item's RenderTransform, so the clone gets its own
			// RotateTransform rather than sharing this one's mutable center.
			QYF clone = new QYF(Item as ReportItem, parent);
			// Copies design and actual bounds, including the untransformed ones, so the clone
			// starts where this node was laid out.
			clone.OV(this);

			return clone;
		}
		
		/// <summary>
		/// Gets a value indicating whether the node has a transformation applied.
		/// </summary>
		protected override bool HasTransform
		{
			get { return this.rotation != null; }
		}

		/// <summary>
		/// Applies the represented transformation on <paramref name="r"/> and returns the result.
		/// </summary>
		/// <param name="r">The rectangle to transform.</param>
		/// <param name="center">The center to use.</param>
		/// <returns>The transformed rectangle.</returns>
		protected override Rect QF(Rect r, Point center)
		{
			if (this.rotation == null)
				return r;

			// The center is set on every call because one node is reused with different centers;
			// the result depends on the last center written.
			this.rotation.CenterX	= center.X;
			this.rotation.CenterY	= center.Y;
			return this.rotation.TransformBounds(r);
		}

		/// <summary>
		/// Applies the inverse of the represented transformation on <paramref name="r"/> and returns the result.
		/// </summary>
		/// <param name="r">The rectangle to transform.</param>
		/// <param name="center">The center to use.</param>
		/// <returns>The transformed rectangle.</returns>
		protected override Rect PV(Rect r, Point center)
		{
			if (this.rotation == null)
				return r;

			this.rotation.CenterX	= center.X;
			this.rotation.CenterY	= center.Y;
			GeneralTransform transform = this.rotation.Inverse;
			// A non-invertible transform yields a null Inverse, and the rectangle is then returned
			// unchanged rather than throwing.
			if (transform == null)
				return r;

			return transform.TransformBounds(r);
		}

		/// <summary>
		/// Applies the represented transformation on the points in <paramref name="p"/> in place.
		/// </summary>
		/// <param name="p">The points to transform.</param>
		/// <param name="center">The center to use.</param>
		protected override void QF(Point[] p, Point center)
		{
			if (this.rotation == null)
				return;

			this.rotation.CenterX	= center.X;
			this.rotation.CenterY	= center.Y;
			for (int i = 0; i < p.Length; i++)
				p[i] = this.rotation.Transform(p[i]);
		}

		/// <summary>
		/// Applies the inverse of the represented transformation on the points in <paramref name="p"/> in place.
		/// </summary>
		/// <param name="p">The points to transform.</param>
		/// <param name="center">The center to use.</param>
		protected override void PV(Point[] p, Point center)
		{
			if (this.rotation == null)
				return;

			this.rotation.CenterX	= center.X;
			this.rotation.CenterY	= center.Y;
			GeneralTransform transform = this.rotation.Inverse;
			// A null Inverse leaves the points untouched.
			if (transform == null)
				return;
	
			for (int i = 0; i < p.Length; i++)
				p[i] = transform.Transform(p[i]);
		}
	}
}
