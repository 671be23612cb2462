/*
 * Paints a glass highlight over a chart element's box, but only when glass is available and not
 * opaque, and only at the top effect location. Apply picks the glow color, narrows the graphics
 * clip to the element's clip path when one is set, then draws the style chosen by type. Each style
 * layers translucent gradient fills for a glow and a reflection. The clip saved at the start is
 * put back at the end. Each property setter invalidates the shape only when its value actually
 * changes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Observes environment settings and applies the specified glass effect when running
	/// on a platform that supports glass user interface.
	/// </summary>
	public sealed class GlassEffect : ChartEffect
	{
		private GlassEffectType type;
		private Color glowColor;
		private bool usePenAsGlow;
		private Color reflectionColor;

		/// <summary>
		/// Initializes a new instance of the <b>GlassEffect</b> class.
		/// </summary>
		public GlassEffect()
		{
			// Defaults give the first style with a white glow and a white reflection, and ignore
			// the border pen.
			type = GlassEffectType.Type1;
			glowColor = Color.White;
			usePenAsGlow = false;
			reflectionColor = Color.White;
		}

		internal override void Apply(ChartEffectApplyArgs ae, EffectLocation location)
		{
			if (!ae.GlassAvailable || ae.GlassOpaque)
				return;

			// Only the top pass draws. The bottom pass leaves the fill brush alone.
			if (location != EffectLocation.Top)
				return;

			IxvoTran.Drawing.IGraphics g = ae.Graphics;
			RectangleF clipRect = ae.Box;

			// An empty or inverted box has nothing to paint, and gradient brushes need a non-zero
			// rectangle.
			if (clipRect.Width <= 0 || clipRect.Height <= 0)
				return;

			Color glowCol = glowColor;
			// The border pen's color takes the place of the glow color only when the option is on
			// and a pen exists.
			if (usePenAsGlow && ae.BoxBorderPen != null)
				glowCol = ae.BoxBorderPen.Color;

			// This clip is restored after the switch, so every case may change the clip freely.
			Region clip = g.Clip;
			if (ae.ClipPath != null)
				g.SetClip(ae.ClipPath, CombineMode.Intersect);

			switch (type)
			{
				// glow on bottom, reflection on top
				case GlassEffectType.Type1:
					GraphicsPath gp = new GraphicsPath();
					// The ellipse starts 60% down the box and is 80% as tall. For a box at Y=0
					// with height 100 it spans Y 60 to 140, so only its upper part falls inside
					// the box.
					gp.AddEllipse(
						clipRect.X,
						clipRect.Y + clipRect.Height * 60 / 100,
						clipRect.Width,
						clipRect.Height * 80 / 100
						);

					// The gradient runs from alpha 175 at the ellipse centre to fully transparent
					// at its edge.
					PathGradientBrush fillBrush = new PathGradientBrush(gp);
					fillBrush.CenterColor = Color.FromArgb(175, glowCol);
					fillBrush.SurroundColors = new Color[] { Color.FromArgb(0, glowCol) };

					g.FillPath(fillBrush, gp);

					fillBrush.Dispose();
					gp.Dispose();

					// Reflection

					float left = clipRect.Left;
					float top = clipRect.Top;
					float right = clipRect.Right;
					// The reflection covers the top 35% of the box.
					float bottom = clipRect.Top + clipRect.Height * 35 / 100;
					float width = right - left;
					float height = bottom - top;

					gp = new GraphicsPath();

					if (ae.IsCircle)
					{
						// For a circle the reflection is an ellipse. With Y=0 and height 100 it
						// spans Y -20 to 50.
						gp.AddEllipse(
							clipRect.Left,
							clipRect.Top - clipRect.Height * 20 / 100,
							clipRect.Width,
							clipRect.Height * 70 / 100
							);
					}
					else
					{
						gp.AddLine(left, top, right, top);
						gp.AddLine(right, top, right, bottom);
						// The bottom edge runs only to the middle. A curve then sweeps from there
						// to halfway up the left side.
						gp.AddLine(right, bottom, left + width / 2.0f, bottom);
						gp.AddBezier(
							left + width / 2.0f,
							bottom,
							left + width / 3.0f,
							bottom,
							left,
							bottom,
							left,
							top + height / 2.0f
							);

						gp.AddLine(left, top + height / 2.0f, left, top);
					}

					Brush brushReflection = new SolidBrush(Color.FromArgb(75, reflectionColor));
					try {
						g.FillPath(brushReflection, gp);
					} finally {if (brushReflection != null) ((IDisposable)brushReflection).Dispose();}

					gp.Dispose();
					break;

				case GlassEffectType.Type2:
					RectangleF rect = new RectangleF(
						clipRect.Left,
						clipRect.Top + (float)clipRect.Height / 2,
						clipRect.Width,
						(float)clipRect.Height / 2
						);

					// The brush rectangle is widened by half a pixel upward, so the filled
					// rectangle sits inside one gradient span and its edge row does not pick up
					// the tiled start of the next span.
					RectangleF subtractedRect = rect;
					subtractedRect.Y -= .5f;
					subtractedRect.Height += .5f;
					// An angle of 90 runs the gradient top to bottom, from transparent at the
					// middle of the box to solid glow at its bottom.
					LinearGradientBrush glowBrushL2 = new LinearGradientBrush(subtractedRect,
						Color.FromArgb(0, glowCol), glowCol, 90);

					g.FillRectangle(glowBrushL2, rect);
					glowBrushL2.Dispose();

					rect = new RectangleF(clipRect.Left,
						clipRect.Top,
						clipRect.Width,
						(float)clipRect.Height / 3);

					subtractedRect = rect;
					subtractedRect.Height += .5f;

					// The top third fades from alpha 125 at the top edge to transparent.
					LinearGradientBrush refBrushL2 = new LinearGradientBrush(subtractedRect,
						Color.FromArgb(125, glowCol),
						Color.FromArgb(0, glowCol), 90);

					g.FillRectangle(refBrushL2, rect);
					refBrushL2.Dispose();

					left = clipRect.Left;
					top = clipRect.Top;
					right = clipRect.Right;
					// The reflection reaches 40% down. Its lower edge is a curve whose control
					// points rise a quarter of the reflection's height, so the middle bows upward.
					bottom = clipRect.Top + clipRect.Height * 40 / 100;
					width = right - left;
					height = bottom - top;

					gp = new GraphicsPath();
					gp.AddLine(left, top, right, top);
					gp.AddLine(right, top, right, bottom);
					gp.AddBezier(
						right,
						bottom,
						right - width / 3.0f,
						bottom - height / 4.0f,
						left + width / 3.0f,
						bottom - height / 4.0f,
						left,
						bottom
						);
					gp.AddLine(left, bottom, left, top);

					Brush brush = new SolidBrush(Color.FromArgb(60, reflectionColor));
					try {
						g.FillPath(brush, gp);
					} finally {if (brush != null) ((IDisposable)brush).Dispose();}

					gp.Dispose();
					break;

				case GlassEffectType.Type3:
					// This style needs the element's outline path, and it draws nothing when none
					// is available.
					GraphicsPath shape = ae.GetClipPath();
					
					if (shape != null)
					{
						gp = new GraphicsPath();

						// The ellipse is 150% of the box in each direction, moved 25% left and 25%
						// down. Its centre lands at the middle of the box horizontally and at 100%
						// of its height, the box's bottom edge.
						gp.AddEllipse(
							clipRect.X - clipRect.Width * 25 / 100,
							clipRect.Y + clipRect.Height * 25 / 100,
							clipRect.Width * 150 / 100,
							clipRect.Height * 150 / 100
							);

						fillBrush = new PathGradientBrush(gp);
						fillBrush.CenterColor = Color.FromArgb(175, glowCol);
						fillBrush.SurroundColors = new Color[] { Color.FromArgb(0, glowCol) };

						g.FillPath(fillBrush, gp);

						fillBrush.Dispose();
						gp.Dispose();

						rect = new RectangleF(
							clipRect.Left,
							clipRect.Top,
							clipRect.Width,
							(float)clipRect.Height / 4);

						subtractedRect = rect;
						subtractedRect.Height += .5f;

						LinearGradientBrush refBrushL3 = new LinearGradientBrush(
							subtractedRect,
							Color.FromArgb(125, reflectionColor),
							Color.FromArgb(0, reflectionColor), 90);

						g.FillRectangle(refBrushL3, rect);
						refBrushL3.Dispose();

						float lineWidth = 3 * ae.DialogScaleRate;

						LinearGradientBrush penBrush = new LinearGradientBrush(
							subtractedRect,
							reflectionColor,
							Color.FromArgb(0, reflectionColor), 90);

						// The pen is the box border width plus a scaled 3 units. Clipping to the
						// top-quarter strip keeps only the upper part of the outline lit, fading
						// downward with the brush.
						Pen pen = new Pen(penBrush, ae.BoxWidth + lineWidth);
						Region oldClip = g.Clip;
						g.SetClip(subtractedRect, CombineMode.Intersect);

						g.DrawPath(pen, shape);
						g.Clip = oldClip;

						pen.Dispose();
						penBrush.Dispose();
					}

					break;

				case GlassEffectType.Type4:
					shape = ae.GetClipPath();
					if (shape != null)
					{
						rect = new RectangleF(
							clipRect.Left,
							clipRect.Top,
							clipRect.Width,
							(float)clipRect.Height / 2);

						subtractedRect = rect;
						subtractedRect.Height += .5f;

						LinearGradientBrush refBrushL4 = new LinearGradientBrush(
							subtractedRect,
							Color.FromArgb(125, reflectionColor),
							Color.FromArgb(0, reflectionColor), 90);

						// The blend overrides the two-color gradient: transparent at the top,
						// rising to alpha 114 by 31.4% of the height and staying there.
						ColorBlend cb1 = new ColorBlend();
						cb1.Positions = new float[] { 
							0.0f, 0.314f, 1.0f
						};
						cb1.Colors = new Color[] {
							Color.FromArgb(0, reflectionColor),
							Color.FromArgb(114, reflectionColor),
							Color.FromArgb(114, reflectionColor)
						};
						refBrushL4.InterpolationColors = cb1;

						g.FillRectangle(refBrushL4, rect);
						refBrushL4.Dispose();

						// new glow

						LinearGradientBrush glowBrushL4 = new LinearGradientBrush(clipRect, glowCol, glowCol, 0f);

						// At angle 0 the blend runs left to right: alpha 51 at both edges, 0 at
						// 14.3% and 85.7%, with a faint band of 32 at 40%.
						ColorBlend cb2 = new ColorBlend();
						cb2.Positions = new float[] {
							0.0f, 0.037f, 0.143f, 0.4f, 0.857f, 0.963f, 1.0f
						};
						cb2.Colors = new Color[] {
							Color.FromArgb(51, glowCol),
							Color.FromArgb(33, glowCol),
							Color.FromArgb(0, glowCol),
							Color.FromArgb(32, glowCol),
							Color.FromArgb(0, glowCol),
							Color.FromArgb(33, glowCol),
							Color.FromArgb(51, glowCol)
						};
						glowBrushL4.InterpolationColors = cb2;

						g.FillRectangle(glowBrushL4, clipRect);
						glowBrushL4.Dispose();
					}

					break;
			}

			// Restores the clip saved before drawing.
			g.Clip = clip;
		}
		
		/// <summary>
		/// Gets or sets the type of the effect.
		/// </summary>
		public GlassEffectType Type
		{
			get { return type; }
			set
			{
				// An unchanged value skips invalidation, so setting the same type triggers no
				// redraw.
				if (type != value)
				{
					type = value;
					Invalidate(Extent.Shape);
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the glow.
		/// </summary>
		public Color GlowColor
		{
			get { return glowColor; }
			set
			{
				if (glowColor != value)
				{
					glowColor = value;
					Invalidate(Extent.Shape);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to use the pen color as glow color.
		/// </summary>
		public bool UsePenAsGlow
		{
			get { return usePenAsGlow; }
			set
			{
				if (usePenAsGlow != value)
				{
					usePenAsGlow = value;
					Invalidate(Extent.Shape);
				}
			}
		}

		/// <summary>
		/// Gets or sets the reflection color of the effect.
		/// </summary>
		public Color ReflectionColor
		{
			get { return reflectionColor; }
			set
			{
				if (reflectionColor != value)
				{
					reflectionColor = value;
					Invalidate(Extent.Shape);
				}
			}
		}
	}
}
