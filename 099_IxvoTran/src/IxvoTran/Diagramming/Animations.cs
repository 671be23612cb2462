namespace IxvoTran.Diagramming
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using IxvoTran.Animations;
	using IxvoTran.Drawing;
	using Color = System.Drawing.Color;
	using PointF = System.Drawing.PointF;
	using RectangleF = System.Drawing.RectangleF;
	using GraphicsPath = System.Drawing.Drawing2D.GraphicsPath;

	/// <summary>
	/// Represents (and realizes) an animation of a DiagramItem.
	/// </summary>
	public class BounceAnimation : ItemAnimation
	{
		/// <summary>
		/// Constructs an animation that will work with an item to be specified later.
		/// </summary>
		public BounceAnimation(AnimationOptions options) : base(null, options)
		{
		}

		/// <summary>
		/// Constructs an animation for a specified DiagramItem.
		/// <paramref name="item"></paramref>
		/// <paramref name="options">Settings that govern the look and run-time behavior of the animation.</paramref>
		/// </summary>
		public BounceAnimation(DiagramItem item, AnimationOptions options) :
			base(item, options)
		{
		}

		/// <summary>
		/// Modifies the <see cref="IxvoTran.Diagramming.DiagramItem.Bounds"/>
		/// property of the target item, following a bounce-like motion.
		/// </summary>
		/// <param name="animationDelta">Current position [0..1] in the animation.</param>
		protected override void UpdateAnimation(double animationDelta)
		{
			// set the animated property to a new value
			if (Item != null)
			{
				Item.SetAttribute(ItemAttribute.HeightOffset, FloatValue(animationDelta));

				// invalidate the enlarged by margin item surface
				InvalidateElementSurface();
			}
		}

		/// <summary>
		/// Restores the animated property when the animation is complete.
		/// </summary>
		protected override void OnAnimationComplete(EventArgs e)
		{
			// The base handler runs first and the attribute is cleared afterwards, so the item
			// reverts only once completion has been processed.
			base.OnAnimationComplete(e);

			// restore Bounds property when the animation is over
			if (Item != null)
			{
				Item.ClearAttribute(ItemAttribute.HeightOffset);

				// invalidate the enlarged by margin item surface
				InvalidateElementSurface();
			}
		}

		void InvalidateElementSurface()
		{
			if (Item.Parent != null)
			{
				// FloatValue(0) and FloatValue(1) are the two ends of the bounce range, so the
				// widened rectangle covers the item at both extremes and at every frame between
				// them.
				float[] deltas = new float[2] { FloatValue(0), FloatValue(1) };
				RectangleF rect = Item.GetRepaintRect(false);
				foreach (float delta in deltas)
				{
					// A negative offset moves the top edge up, so the rectangle is shifted up by
					// that amount and made taller by the same amount; a positive offset only
					// extends it downwards. For example, ends of -10 and 4 turn a rect at Y=50,
					// H=20 into Y=40, H=34.
					if (delta < 0)
					{
						rect.Y += delta;
						rect.Height += Math.Abs(delta);
					}
					else
						rect.Height += delta;
				}
				Item.Parent.Invalidate(rect);
			}
		}
	}

	/// <summary>
	/// Represents (and realizes) an animation of a DiagramItem.
	/// </summary>
	public class FillColorAnimation : ItemAnimation
	{
		/// <summary>
		/// Constructs an animation that will work with an item to be specified later.
		/// </summary>
		public FillColorAnimation(AnimationOptions options) : base(null, options)
		{
		}

		/// <summary>
		/// Constructs an animation for a specified DiagramItem.
		/// <paramref name="item"></paramref>
		/// <paramref name="options">Settings that govern the look and run-time behavior of the animation.</paramref>
		/// </summary>
		public FillColorAnimation(DiagramItem item, AnimationOptions options) :
			base(item, options)
		{
		}

		/// <summary>
		/// Modifies the <see cref="IxvoTran.Diagramming.DiagramItem.Brush"/>
		/// property of the target item.
		/// </summary>
		/// <param name="animationDelta">Current position [0..1] in the animation.</param>
		protected override void UpdateAnimation(double animationDelta)
		{
			// set the animated property to a new value
			if (Item != null)
			{
				Item.SetAttribute(ItemAttribute.FillColor, ColorValue(animationDelta));

				// repaint the item
				Item.Repaint();
			}
		}

		/// <summary>
		/// Restores the animated property when the animation is complete.
		/// </summary>
		protected override void OnAnimationComplete(EventArgs e)
		{
			base.OnAnimationComplete(e);

			// restore the animated property
			if (Item != null)
			{
				// The override is always cleared. When KeepLastValue is set, the end colour is
				// then written into the real Brush so the item looks the same after the animation
				// as at its final frame.
				Item.ClearAttribute(ItemAttribute.FillColor);

				if (Options.KeepLastValue)
					Item.Brush = new SolidBrush(ColorValue(1));
				else
					// repaint the item
					Item.Repaint();
			}
		}
	}

	/// <summary>
	/// Animates a <see cref="DiagramItem"/>.
	/// </summary>
	public class ItemAnimation : Animation
	{
		private DiagramItem targetItem;

		/// <summary>
		/// Constructs an animation for an item.
		/// </summary>
		/// <param name="item">Item to animate.</param>
		/// <param name="options">Animation settings.</param>
		public ItemAnimation(DiagramItem item, AnimationOptions options) : base(null, options)
		{
			Item = item;
		}

		/// <summary>
		/// Gets or sets the target item of the animation.
		/// </summary>
		public DiagramItem Item
		{
			get { return targetItem; }
			set { targetItem = value; }
		}

		/// <summary>
		/// Returns a color that blends depending on the animation position.
		/// </summary>
		/// <param name="animationDelta">Current position [0..1] in the animation.</param>
		internal Color ColorValue(double animationDelta)
		{
			// Both endpoints must be set for a blend; each channel is interpolated linearly and
			// truncated to int. For example, from A=255,R=0 to A=255,R=200 at delta 0.5 gives
			// R=100.
			if (Options.FromValue != null && Options.ToValue != null)
			{
				Color c1 = (Color)Options.FromValue;
				Color c2 = (Color)Options.ToValue;
				return Color.FromArgb(
					(int)(c1.A + animationDelta * (c2.A-c1.A)),
					(int)(c1.R + animationDelta * (c2.R-c1.R)),
					(int)(c1.G + animationDelta * (c2.G-c1.G)),
					(int)(c1.B + animationDelta * (c2.B-c1.B)));
			}
			else
				return Color.FromArgb(
					(int)(255 * animationDelta),
					(int)(255 * animationDelta),
					(int)(255 * animationDelta));
		}

	}

	/// <summary>
	/// Represents (and realizes) an animation of a DiagramItem.
	/// </summary>
	public class OpacityAnimation : ItemAnimation
	{
		/// <summary>
		/// Constructs an animation that will work with an item to be specified later.
		/// </summary>
		public OpacityAnimation(AnimationOptions options) : base(null, options)
		{
		}

		/// <summary>
		/// Constructs an animation for a specified DiagramItem.
		/// <paramref name="item"></paramref>
		/// <paramref name="options">Settings that govern the look and run-time behavior of the animation.</paramref>
		/// </summary>
		public OpacityAnimation(DiagramItem item, AnimationOptions options) :
			base(item, options)
		{
		}

		/// <summary>
		/// Modifies the <see cref="IxvoTran.Diagramming.DiagramItem.Brush"/>
		/// property of the target item.
		/// </summary>
		/// <param name="animationDelta">Current position [0..1] in the animation.</param>
		protected override void UpdateAnimation(double animationDelta)
		{
			// set the animated property to a new value
			if (Item != null)
			{
				Item.SetAttribute(ItemAttribute.Opacity, FloatValue(animationDelta));

				// repaint the item
				Item.Repaint();
			}
		}

		/// <summary>
		/// Restores the animated property when the animation is complete.
		/// </summary>
		protected override void OnAnimationComplete(EventArgs e)
		{
			base.OnAnimationComplete(e);

			// restore the animated property
			if (Item != null)
			{
				Item.ClearAttribute(ItemAttribute.Opacity);

				// The end opacity is written to the real property only when KeepLastValue is set;
				// otherwise the item is repainted so it shows its original opacity again.
				if (Options.KeepLastValue)
					Item.Opacity = FloatValue(1);
				else
					// repaint the item
					Item.Repaint();
			}
		}
	}

	/// <summary>
	/// Represents (and realizes) an animation of a DiagramItem.
	/// </summary>
	public class PathAnimation : ItemAnimation
	{
		private float pathLength;
		private IList<PointF> polyline;

		/// <summary>
		/// Constructs an Animation that moves along a specified path.
		/// </summary>
		/// <param name="path">The path along which the item will be moved.</param>
		/// <param name="options">Settings that govern the look and run-time behavior of the animation.</param>
		public PathAnimation(GraphicsPath path, AnimationOptions options) : base(null, options)
		{
			// The path is cloned so that Flatten does not modify the caller's GraphicsPath. The
			// flattened points form the polyline, and its total length maps animationDelta to a
			// distance along it.
			GraphicsPath copy = (GraphicsPath)path.Clone();
			copy.Flatten();
			polyline = new List<PointF>(copy.PathPoints);
			pathLength = (float)InternalUtils.PathLength(copy.PathPoints);
			copy.Dispose();
		}

		/// <summary>
		/// Constructs an animation for a specified DiagramItem that
		/// moves the item along a specified path.
		/// <paramref name="item"></paramref>
		/// <param name="path">The path along which the item will be moved.</param>
		/// <param name="options">Settings that govern the look and run-time behavior of the animation.</param>
		/// </summary>
		public PathAnimation(DiagramItem item,  GraphicsPath path, AnimationOptions options) :
			base(item, options)
		{
			// Cloned for the same reason as in the other GraphicsPath constructor, so the caller's
			// path is left untouched by Flatten.
			GraphicsPath copy = (GraphicsPath)path.Clone();
			copy.Flatten();
			polyline = new List<PointF>(copy.PathPoints);
			pathLength = (float)InternalUtils.PathLength(copy.PathPoints);
			copy.Dispose();
		}

		/// <summary>
		/// Constructs an Animation that moves along a specified path.
		/// </summary>
		/// <param name="path">The path along which the item will be moved.</param>
		/// <param name="options">Settings that govern the look and run-time behavior of the animation.</param>
		public PathAnimation(IList<PointF> path, AnimationOptions options) : base(null, options)
		{
			// The caller's list is stored by reference, so changing it later changes the route
			// without updating pathLength.
			polyline = path;
			pathLength = (float)InternalUtils.PathLength(polyline.ToArray());
		}

		/// <summary>
		/// Constructs an animation for a specified DiagramItem that
		/// moves the item along a specified path.
		/// <paramref name="item"></paramref>
		/// <param name="path">The path along which the item will be moved.</param>
		/// <param name="options">Settings that govern the look and run-time behavior of the animation.</param>
		/// </summary>
		public PathAnimation(DiagramItem item,  IList<PointF> path, AnimationOptions options) :
			base(item, options)
		{
			polyline = path;
			pathLength = (float)InternalUtils.PathLength(polyline.ToArray());
		}

		/// <summary>
		/// Modifies the <see cref="IxvoTran.Diagramming.DiagramItem.Bounds"/>
		/// property of the target item, enabling it to follow the animation path.
		/// </summary>
		/// <param name="animationDelta">Current position [0..1] in the animation.</param>
		protected override void UpdateAnimation(double animationDelta)
		{
			// set the animated property to a new value
			if (Item != null)
			{
				// The delta in [0..1] is scaled to a distance along the polyline; 0.25 on a path
				// of length 400 puts the point 100 units along it.
				Item.SetAttribute(ItemAttribute.RectHandleTopLeft, InternalUtils.PointAlongLength((float)animationDelta * pathLength, polyline));

				// invalidate the item surface
				InvalidateElementSurface();
			}
		}

		/// <summary>
		/// Restores the animated property when the animation is complete.
		/// </summary>
		protected override void OnAnimationComplete(EventArgs e)
		{
			base.OnAnimationComplete(e);

			// restore Bounds property when the animation is over
			if (Item != null)
			{
				Item.ClearAttribute(ItemAttribute.RectHandleTopLeft);

				// The last point is the end of the path. Only nodes have their Bounds moved; they
				// are re-centred on that point, and this requires a non-empty polyline.
				if (Options.KeepLastValue && Item is DiagramNode node)
				{
					node.Bounds = InternalUtils.SetCenter(node.Bounds, polyline[polyline.Count - 1]);
				}

				// invalidate the item surface
				InvalidateElementSurface();
			}
		}

		void InvalidateElementSurface()
		{
			if (Item.Parent != null)
			{
				// The whole parent is invalidated because the item can be anywhere along the path,
				// so there is no single small rectangle to repaint.
				Item.Parent.Invalidate();
			}
		}
	}

	/// <summary>
	/// Represents (and realizes) an animation of a DiagramItem.
	/// </summary>
	public class PulseAnimation : ItemAnimation
	{
		/// <summary>
		/// Constructs an animation that will work with an item to be specified later.
		/// </summary>
		public PulseAnimation(AnimationOptions options) : base(null, options)
		{
		}

		/// <summary>
		/// Constructs an animation for a specified DiagramItem.
		/// <paramref name="item"></paramref>
		/// <paramref name="options">Settings that govern the look and run-time behavior of the animation.</paramref>
		/// </summary>
		public PulseAnimation(DiagramItem item, AnimationOptions options) :
			base(item, options)
		{
		}

		/// <summary>
		/// Modifies the <see cref="IxvoTran.Diagramming.DiagramItem.Bounds"/>
		/// property of the target item, following a pulse-like motion.
		/// </summary>
		/// <param name="animationDelta">Current position [0..1] in the animation.</param>
		protected override void UpdateAnimation(double animationDelta)
		{
			// set the animated property to a new value
			if (Item != null)
			{
				Item.SetAttribute(ItemAttribute.ScaleFactor, FloatValue(animationDelta));

				// invalidate the scaled by factor value item surface
				InvalidateElementSurface();
			}
		}

		/// <summary>
		/// Restores the animated property when the animation is complete.
		/// </summary>
		protected override void OnAnimationComplete(EventArgs e)
		{
			base.OnAnimationComplete(e);

			// restore Bounds property when the animation is over
			if (Item != null)
			{
				Item.ClearAttribute(ItemAttribute.ScaleFactor);

				// invalidate the scaled by factor value item surface
				InvalidateElementSurface();
			}
		}

		void InvalidateElementSurface()
		{
			if (Item.Parent != null)
			{
				// The larger of the two end scale factors bounds every intermediate frame, so
				// scaling the repaint rectangle about its centre by it covers the whole pulse.
				// This assumes the factor is not negative at either end.
				float scaleMax = Math.Max(FloatValue(0), FloatValue(1));
				RectangleF rect = Item.GetRepaintRect(false);
				rect = InternalUtils.ScaleRectCentered(rect, scaleMax, scaleMax);
				Item.Parent.Invalidate(rect);
			}
		}
	}

	/// <summary>
	/// Represents (and realizes) an animation of a DiagramItem.
	/// </summary>
	public class ShakeAnimation : ItemAnimation
	{
		/// <summary>
		/// Constructs an animation that will work with an item to be specified later.
		/// </summary>
		public ShakeAnimation(AnimationOptions options) : base(null, options)
		{
		}

		/// <summary>
		/// Constructs an animation for a specified DiagramItem.
		/// <paramref name="item"></paramref>
		/// <paramref name="options">Settings that govern the look and run-time behavior of the animation.</paramref>
		/// </summary>
		public ShakeAnimation(DiagramItem item, AnimationOptions options) :
			base(item, options)
		{
		}

		/// <summary>
		/// Modifies the <see cref="IxvoTran.Diagramming.DiagramItem.Bounds"/>
		/// property of the target item, following a shake-like motion.
		/// </summary>
		/// <param name="animationDelta">Current position [0..1] in the animation.</param>
		protected override void UpdateAnimation(double animationDelta)
		{
			// set the animated property to a new value
			if (Item != null)
			{
				Item.SetAttribute(ItemAttribute.WidthOffset, FloatValue(animationDelta));

				// invalidate the enlarged by margin item surface
				InvalidateElementSurface();
			}
		}

		/// <summary>
		/// Restores the animated property when the animation is complete.
		/// </summary>
		protected override void OnAnimationComplete(EventArgs e)
		{
			base.OnAnimationComplete(e);

			// restore Bounds property when the animation is over
			if (Item != null)
			{
				Item.ClearAttribute(ItemAttribute.WidthOffset);

				// invalidate the enlarged by margin item surface
				InvalidateElementSurface();
			}
		}

		void InvalidateElementSurface()
		{
			if (Item.Parent != null)
			{
				// Same widening as the bounce repaint, but horizontal: both ends of the range are
				// applied so every shake position lies inside the invalidated area. Ends of -5 and
				// 5 turn X=100, W=30 into X=95, W=40.
				float[] deltas = new float[2] {FloatValue(0), FloatValue(1)};
				RectangleF rect = Item.GetRepaintRect(false);
				foreach (float delta in deltas)
				{
					if (delta < 0)
					{
						rect.X += delta;
						rect.Width += Math.Abs(delta);
					}
					else
						rect.Width += delta;
				}
				Item.Parent.Invalidate(rect);
			}
		}
	}

	/// <summary>
	/// Represents (and realizes) an animation of a DiagramItem.
	/// </summary>
	public class StrokeColorAnimation : ItemAnimation
	{
		/// <summary>
		/// Constructs an animation that will work with an item to be specified later.
		/// </summary>
		public StrokeColorAnimation(AnimationOptions options) : base(null, options)
		{
		}

		/// <summary>
		/// Constructs an animation for a specified DiagramItem.
		/// <paramref name="item"></paramref>
		/// <paramref name="options">Settings that govern the look and run-time behavior of the animation.</paramref>
		/// </summary>
		public StrokeColorAnimation(DiagramItem item, AnimationOptions options) :
			base(item, options)
		{
		}

		/// <summary>
		/// Modifies the <see cref="IxvoTran.Diagramming.DiagramItem.Pen"/>
		/// property of the target item.
		/// </summary>
		/// <param name="animationDelta">Current position [0..1] in the animation.</param>
		protected override void UpdateAnimation(double animationDelta)
		{
			// set the animated property to a new value
			if (Item != null)
			{
				Item.SetAttribute(ItemAttribute.StrokeColor, ColorValue(animationDelta));

				// repaint the item
				Item.Repaint();
			}
		}

		/// <summary>
		/// Restores the animated property when the animation is complete.
		/// </summary>
		protected override void OnAnimationComplete(EventArgs e)
		{
			base.OnAnimationComplete(e);

			// restore the animated property
			if (Item != null)
			{
				Item.ClearAttribute(ItemAttribute.StrokeColor);

				// The new Pen reuses the item's current PenWidth, so only the colour changes when
				// the final value is kept.
				if (Options.KeepLastValue)
					Item.Pen = new Pen(ColorValue(1), Item.PenWidth);
				else
					// repaint the item
					Item.Repaint();
			}
		}
	}
}
