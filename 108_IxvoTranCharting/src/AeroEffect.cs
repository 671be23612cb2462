using System;
using System.Reflection;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Observes environment settings and applies the specified glass effect when running
	/// on a platform that supports glass user interface.
	/// </summary>
	public sealed class AeroEffect : ChartEffect
	{
		private float opacity;
		private Color shadeColor;
		private Color innerOutlineColor;

		/// <summary>
		/// Initializes a new instance of the <b>AeroEffect</b> class.
		/// </summary>
		public AeroEffect()
		{
			opacity = 0.4f;
			shadeColor = Color.Black;
			innerOutlineColor = Color.White;
		}

		/// <summary>
		/// In the Bottom pass the fill brush is changed in place so its alpha is scaled by opacity.
		/// In the Top pass an inner outline and an outer shade are drawn.
		/// </summary>
		internal override void Apply(ChartEffectApplyArgs ae, EffectLocation location)
		{
			if (!ae.GlassAvailable)
				return;

			if (ae.GlassOpaque)
				return;

			// With opacity at 1, shading would not change any color, so that work is skipped.
			if (location == EffectLocation.Bottom && Math.Abs(opacity - 1.0f) > float.Epsilon)
			{
				//shade box
				SolidBrush sbr = ae.Brush as SolidBrush;
				if (sbr != null)
				{
					sbr.Color = Shade(sbr.Color);
				}
				else
				{
					LinearGradientBrush lgBrush = ae.Brush as LinearGradientBrush;
					if (lgBrush != null)
					{
						//shade colors
						Color[] lc = lgBrush.LinearColors;
						for (int i = 0; i < lc.Length; i++)
							lc[i] = Shade(lc[i]);

						// LinearColors returns a copy, so the shaded array has to be assigned
						// back.
						lgBrush.LinearColors = lc;

						//reapply blend
						FieldInfo fiUseBlend = lgBrush.GetType().GetField(
							"useBlend", BindingFlags.Instance | BindingFlags.NonPublic);
						bool useBlend = (bool)fiUseBlend.GetValue(lgBrush);

						if (useBlend)
						{
							ColorBlend cbBlend = lgBrush.InterpolationColors;
							Color[] ic = lgBrush.InterpolationColors.Colors;
							
							for (int i = 0; i < ic.Length; i++)
								ic[i] = Shade(ic[i]);

							// Reset colors
							ColorBlend cb = new ColorBlend();
							cb.Positions = cbBlend.Positions;
							cb.Colors = ic;
							lgBrush.InterpolationColors = cb;
						}
					}
					else
					{
						//shade path gradient
						PathGradientBrush pgBrush = ae.Brush as PathGradientBrush;
						if (pgBrush != null)
						{
							pgBrush.CenterColor = Shade(pgBrush.CenterColor);

							Color[] sc = pgBrush.SurroundColors;

							for (int i = 0; i < sc.Length; i++)
								sc[i] = Shade(sc[i]);

							pgBrush.SurroundColors = sc;

							//reapply blend
							ColorBlend cbBlend = pgBrush.InterpolationColors;
							// A blend with more than one position means interpolation colors were
							// set, and those need shading as well.
							if (cbBlend.Positions.Length > 1)
							{
								Color[] ic = pgBrush.InterpolationColors.Colors;

								for (int i = 0; i < ic.Length; i++)
									ic[i] = Shade(ic[i]);

								ColorBlend cb = new ColorBlend();
								cb.Positions = cbBlend.Positions;
								cb.Colors = ic;
								pgBrush.InterpolationColors = cb;
							}
							
						}
						else
						{
							//shade hatch brush
							HatchBrush hBrush = ae.Brush as HatchBrush;
							if (hBrush != null)
							{
								// Hatch brush colors are read-only, so a new brush replaces
								// ae.Brush and the old one is disposed.
								ae.Brush = new HatchBrush(
									hBrush.HatchStyle,
									Shade(hBrush.BackgroundColor),
									Shade(hBrush.ForegroundColor));
								hBrush.Dispose();
							}
						}
					}
				}
			}
			else if (location == EffectLocation.Top)
			{
				//reinforce glow
				IxvoTran.Drawing.IGraphics g = ae.Graphics;

				GraphicsPath shape = ae.GetClipPath();

				if (shape == null)
					return;

				float ds = ae.DialogScaleRate;
				float lw = ds * 3;

				Pen pen = new Pen(Color.FromArgb(200, innerOutlineColor), ae.BoxWidth + lw);
				Region clip = new Region(shape);
				Region oldClip = g.Clip;
				// Clipping to the shape keeps only the inner half of the thick pen, which forms
				// the inner outline.
				g.SetClip(clip, CombineMode.Intersect);
				g.DrawPath(pen, shape);
				g.Clip = oldClip;

				clip.Dispose();
				pen.Dispose();

				//apply dark shade
				clip = new Region(shape);
				// The infinite region minus the shape limits the shade strokes to the outside of
				// the element.
				Region oppositeClip = new Region();
				oppositeClip.MakeInfinite();
				oppositeClip.Exclude(clip);
				oldClip = g.Clip;
				g.Clip = oppositeClip;
				pen = new Pen(Color.FromArgb(10, Color.Black), ae.BoxWidth + lw);
				pen.LineJoin = LineJoin.Round;
				// Six strokes go from wide to narrow, with w = 10, 8, ... 0, and alpha rising from
				// 10 to 20. They overlap into a shadow that is darkest near the edge.
				for (int w = 10; w >= 0; w -= 2)
				{
					pen.Width = ae.BoxWidth + lw + w * ds;
					pen.Color = Color.FromArgb(10 + (10 - w), shadeColor);
					g.DrawPath(pen, shape);
				}

				pen.Dispose();
				g.Clip = oldClip;

				oppositeClip.Dispose();
				clip.Dispose();
			}
		}

		Color Shade(Color c)
		{
			// Only alpha is scaled. For example, A=200 at opacity 0.4 gives 80.
			return Color.FromArgb((int)(c.A * opacity), c);
		}

		/// <summary>
		/// Gets or sets the opacity of the Aero effect. Value must be between 0 and 1.
		/// </summary>
		public float Opacity
		{
			get { return opacity; }
			set
			{
				if (value < 0 || value > 1)
					throw new ArgumentOutOfRangeException("Opacity", value,
						"Value must be between 0 and 1.");

				if (opacity == value)
					return;

				opacity = value;
				Invalidate(Extent.Shape);
			}
		}

		/// <summary>
		/// Gets or sets the shading color applied on the top of the element fill.
		/// </summary>
		public Color ShadeColor
		{
			get { return shadeColor; }
			set
			{
				if (shadeColor == value)
					return;

				shadeColor = value;
				Invalidate(Extent.Shape);
			}
		}

		/// <summary>
		/// Gets or sets the color of the inner outline of the Aero effect.
		/// </summary>
		public Color InnerOutlineColor
		{
			get { return innerOutlineColor; }
			set
			{
				if (innerOutlineColor == value)
					return;

				innerOutlineColor = value;
				Invalidate(Extent.Shape);
			}
		}
	}
}
