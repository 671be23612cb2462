using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Abstract visitor class for traversing a Visual subtree.
	/// </summary>
	internal class DrawingVisitor
	{
		/// <summary>
		/// Determines whether the visitor has finished
		/// after processing a visual.
		/// </summary>
		public virtual bool Visit(Visual v, TransformGroup tg)
		{
			return true;
		}

		/// <summary>
		/// Determines whether the visitor has finished
		/// after processing a geometry.
		/// </summary>
		public virtual bool Visit(GeometryDrawing d, TransformGroup tg)
		{
			return true;
		}

		/// <summary>
		/// Determines whether the visitor has finished
		/// after processing a drawing group.
		/// </summary>
		public virtual bool Visit(DrawingGroup d, TransformGroup tg)
		{
			return true;
		}

		/// <summary>
		/// Visits the potential drawing group of a visual,
		/// and calls Accept on it and its drawings.
		/// </summary>
		public void Accept(Visual v)
		{
			// Visuals with their own drawing are not descended into; otherwise child visuals are
			// searched.
			DrawingGroup dr = VisualTreeHelper.GetDrawing(v);
			if (dr == null)
			{
				//process child visuals
				int n2 = VisualTreeHelper.GetChildrenCount((DependencyObject)v);
				for (int n3 = 0; n3 < n2; n3++)
				{
					Visual vis = VisualTreeHelper.GetChild((DependencyObject)v, n3) as Visual;
					if (vis != null)
						Accept(vis);
				}
			}
			else
			{
				TransformGroup tr = new TransformGroup();
				Accept(dr, tr);
			}
		}

		/// <summary>
		/// Called when visiting the children of a visual.
		/// </summary>
		public bool Accept(DrawingGroup gr, TransformGroup tg)
		{
			// The group transform is pushed before visiting so Visit sees the accumulated
			// transform; Pop must balance it on every exit.
			Utilities.Push(tg, Utilities.SafeTransform(gr.Transform));

			Visit(gr, tg);

			// Stops at the first child whose Accept returns false; the return value reports that
			// stop.
			foreach (Drawing d in gr.Children)
				if (!Accept(d, tg))
					return Utilities.Pop(tg, false);

			return Utilities.Pop(tg, true);
		}

		/// <summary>
		/// Visits a geometry drawing within a drawing group and all its child geometries.
		/// </summary>
		public bool Accept(GeometryDrawing gd, TransformGroup tg)
		{
			return Visit(gd, tg);
		}

		/// <summary>
		/// Calls the appropriate Accept method for the given drawing.
		/// </summary>
		internal bool Accept(Drawing d, TransformGroup tg)
		{
			if (d.GetType() == typeof(GeometryDrawing))
				return Accept(d as GeometryDrawing, tg);

			if (d.GetType() == typeof(DrawingGroup))
				return Accept(d as DrawingGroup, tg);

			// Text and image drawings end the traversal rather than being hit-tested.
			if (d.GetType() == typeof(GlyphRunDrawing) || d.GetType() == typeof(ImageDrawing))
				return false;

			// Any other drawing type, including subclasses of the handled ones, throws.
			throw new System.NotSupportedException("unsupported drawing type " + d.GetType());
		}
	}
}
