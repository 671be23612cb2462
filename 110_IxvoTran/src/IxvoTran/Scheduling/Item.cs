/*
 * Two item effects that paint over an item while it renders. GlassEffect draws in the Background
 * stage one of four gloss styles made of glow ellipses, gradient bands and reflection shapes,
 * clipped to the item path. AeroEffect fades the fill brush's colors by Opacity in the Presenter
 * stage. In the Background stage it draws a light inner outline and a layered outer shade around
 * the item path. Both skip disabled or selected items and restore any clip or smoothing mode they
 * change. Each property setter raises NotifyChanged only when the value actually changes.
 */
using System;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace IxvoTran.Scheduling
{
	namespace WinForms
	{
		/// <summary>
		/// Applies a glassy effect to item presenters.
		/// </summary>
		public sealed class GlassEffect : ItemEffect
		{
			#region Constructor

			/// <summary>
			/// Initializes the <see cref="GlassEffect"/> instance.
			/// </summary>
			public GlassEffect()
			{
				// Defaults are the Type1 style with white glow and white reflection, and the glow
				// is not taken from the item.
				this.type = GlassEffectType.Type1;
				this.color = Color.White;
				this.usePenAsGlow = false;
				this.reflectionColor = Color.White;
			}

			#endregion

			#region ItemEffect override

			internal override void Render(Item item, RenderInfo info, ItemDrawStage stage)
			{
				// Only the Background stage draws, and only for enabled, unselected items.
				if (!info.enabled || info.selected || stage != ItemDrawStage.Background) return;

				// get graphics and bounds

				IxvoTran.Drawing.IGraphics g = info.graphics;
				RectangleF bounds = (RectangleF)info.outerBounds;

				// silently ignore invalid bounds

				if (bounds.Width <= 0 || bounds.Height <= 0)
					return;

				// get the color

				Color color = this.GlowColor;

				// With UsePenAsGlow set, the glow uses info.fillColor in place of GlowColor.
				if(this.UsePenAsGlow)
				{
					color = info.fillColor;
				}


				// clip effect to the item path

				Region oldClip = g.Clip;
				// The clip is intersected with the cached item path so the gloss does not spill
				// past a rounded outline. Without a cached path it fills the rectangle under the
				// existing clip.
				if (info.cachedPath != null)
					g.SetClip(info.cachedPath, CombineMode.Intersect);

				// The previous mode is saved here and put back after the switch.
				SmoothingMode oldSmooth = g.SmoothingMode;
				g.SmoothingMode = SmoothingMode.AntiAlias;

				// render glass effect


					switch (this.Type)
					{
						case GlassEffectType.Type1:
						{
							GraphicsPath glowPath = new GraphicsPath();
							// The glow ellipse starts 60% down the item and is 80% of its height
							// tall. For a height of 100 it runs from y+60 to y+140, so only its
							// upper part shows. Its center has alpha 175 and fades to 0 at the
							// rim.
							glowPath.AddEllipse(bounds.X, bounds.Y + bounds.Height * 60 / 100f, bounds.Width, bounds.Height * 80 / 100f);
							PathGradientBrush brush = new PathGradientBrush(glowPath);
							brush.CenterColor = Color.FromArgb(175, color);
							brush.SurroundColors = new Color[] { Color.FromArgb(0, color) };
							g.FillPath(brush, glowPath);
							brush.Dispose();
							glowPath.Dispose();

							float left = bounds.Left, top = bounds.Top;
							// The highlight band covers the top 35%; for a height of 40 its bottom
							// is top+14.
							float right = bounds.Right, bottom = bounds.Top + bounds.Height * 35 / 100f;
							float width = right - left;
							float height = bottom - top;

							GraphicsPath path = new GraphicsPath();
							// When flipped, an ellipse from 20% above the top, 70% tall, ends at
							// the 50% mark.
							if (info.flipped)
							{

								path.AddEllipse(bounds.Left, bounds.Top - bounds.Height * 20 / 100f, bounds.Width, bounds.Height * 70 / 100f);
							}
							else
							{
								// The band runs along the top and down the right side, then back
								// to the middle of its bottom edge. A bezier then curves up to
								// half the band height on the left side.
								path.AddLine(left, top, right, top);
								path.AddLine(right, top, right, bottom);
								path.AddLine(right, bottom, left + width / 2, bottom);
								path.AddBezier(left + width / 2, bottom, left + width / 3, bottom, left, bottom, left, top + height / 2);
								path.AddLine(left, top + height / 2, left, top);
							}

							using (Brush pathBrush = new SolidBrush(Color.FromArgb(75, this.ReflectionColor)))
							{
								g.FillPath(pathBrush, path);
							}

							path.Dispose();
						}
						break;

						case GlassEffectType.Type2:
						{
							// base shade

							RectangleF rect = new RectangleF(bounds.Left, bounds.Top + bounds.Height / 2f, bounds.Width, bounds.Height / 2f);
							RectangleF r = rect;
							// The brush rectangle reaches half a pixel beyond the filled
							// rectangle, so the edge rows of the fill stay clear of the point
							// where the gradient wraps.
							r.Y -= 0.5f;	// off by half a pixel
							r.Height += 0.5f;

							// An angle of 90 runs the gradient top to bottom: transparent at the
							// item's middle, full glow color at its bottom.
							LinearGradientBrush shadeLgb = new LinearGradientBrush(r, Color.FromArgb(0, color), color, 90f);
							g.FillRectangle(shadeLgb, rect);

							// glow

							RectangleF glowRect = new RectangleF(bounds.Left, bounds.Top, bounds.Width, bounds.Height / 3f);
							r = glowRect;
							r.Height += 0.5f;

							// The top third fades from alpha 125 to transparent.
							LinearGradientBrush glowLgb = new LinearGradientBrush(r, Color.FromArgb(125, color), Color.FromArgb(0, color), 90f);

							g.FillRectangle(glowLgb, glowRect);

							glowLgb.Dispose();
							shadeLgb.Dispose();

							// reflection

							float left = bounds.Left, top = bounds.Top;
							// The reflection covers the top 40%. Its lower edge bows upward
							// because the bezier control points sit a quarter of the band height
							// above the bottom.
							float right = bounds.Right, bottom = bounds.Top + bounds.Height * 40 / 100f;
							float width = right - left;
							float height = bottom - top;

							GraphicsPath path = new GraphicsPath();
							path.AddLine(left, top, right, top);
							path.AddLine(right, top, right, bottom);
							path.AddBezier(right, bottom, right - width / 3, bottom - height / 4, left + width / 3, bottom - height / 4, left, bottom);
							path.AddLine(left, bottom, left, top);

							using (Brush pathBrush = new SolidBrush(Color.FromArgb(60, this.ReflectionColor)))
							{
								g.FillPath(pathBrush, path);
							}

							path.Dispose();
						}
						break;

						case GlassEffectType.Type3:
						{
							// Type3 draws nothing when the item has no path.
							GraphicsPath glowPath = info.GetPath();
							if (glowPath != null)
							{
								GraphicsPath glowPath1 = new GraphicsPath();
								// The ellipse is 150% of the bounds, shifted 25% left and 25%
								// down. For bounds 0,0,100,40 it spans x -25 to 125 and y 10 to
								// 70, so its center (50,40) lies on the bottom edge.
								glowPath1.AddEllipse(bounds.X - bounds.Width * 25/100f, bounds.Y + bounds.Height * 25/100f, bounds.Width * 150/100f, bounds.Height * 150/100f);
								PathGradientBrush brush1 = new PathGradientBrush(glowPath1);
								brush1.CenterColor = Color.FromArgb(175, color);
								brush1.SurroundColors = new Color[] { Color.FromArgb(0, color) };
								g.FillPath(brush1, glowPath1);
								brush1.Dispose();
								glowPath1.Dispose();

							// base shade

							RectangleF rect = new RectangleF(bounds.Left, bounds.Top, bounds.Width, bounds.Height / 4f);
							RectangleF r = rect;
							r.Height += 0.5f;

							// The top quarter fades from reflection color at alpha 125 to
							// transparent.
							LinearGradientBrush shadeLgb = new LinearGradientBrush(r, Color.FromArgb(125, this.ReflectionColor), Color.FromArgb(0, this.ReflectionColor), 90f);
							g.FillRectangle(shadeLgb, rect);
							shadeLgb.Dispose();

							// glow

								float radious = 3*info.borderWidth;
								LinearGradientBrush bruah =  new LinearGradientBrush(r, this.ReflectionColor, Color.FromArgb(0, this.ReflectionColor), 90f);
								Pen pen1 = new Pen(bruah, info.margin + radious);

								Region oldClip1 = g.Clip;
								// The extra clip limits the outline to the top-quarter band and is
								// undone right after drawing.
								g.SetClip(r, CombineMode.Intersect);

								g.DrawPath(pen1, glowPath);

								g.Clip = oldClip1;
								pen1.Dispose();
								bruah.Dispose();
							}
						}
						break;

						case GlassEffectType.Type4:
						{
							// Type4 draws only when the item has a path.
							if  (info.GetPath() != null)
							{
								// base shade

								RectangleF rect = new RectangleF(bounds.Left, bounds.Top, bounds.Width, bounds.Height / 2f);
								RectangleF r = rect;
								r.Height += 0.5f;

								LinearGradientBrush lgb = new LinearGradientBrush(r, Color.FromArgb(125, this.ReflectionColor), Color.FromArgb(0, this.ReflectionColor), 90f);
								
								ColorBlend blend = new ColorBlend();
								// Over the top half, the shade goes from transparent at the top
								// edge to alpha 114 at 31.4% of the band, then stays flat.
								blend.Positions = new float[] {0.0f, 0.314f, 1f};
								blend.Colors = new Color[] {Color.FromArgb(0, this.ReflectionColor), Color.FromArgb(114, this.ReflectionColor), Color.FromArgb(114, this.ReflectionColor)};
								lgb.InterpolationColors = blend;

								g.FillRectangle(lgb, rect);

								lgb.Dispose();

								// glow 

								LinearGradientBrush lg = new LinearGradientBrush(bounds, color, color, 0f);

								ColorBlend cb = new ColorBlend();
								// An angle of 0 makes this a left-to-right gradient.
								// InterpolationColors replaces the two constructor colors. The
								// alpha is 51 at both side edges, 33 at 3.7% and 96.3%, 0 at 14.3%
								// and 85.7%, and rises to 32 at 40%.
								cb.Positions = new float[] {0.0f,0.037f,0.143f,0.4f,0.857f,0.963f, 1f};
								cb.Colors = new Color[] {Color.FromArgb(51, color), Color.FromArgb(33, color), 
															Color.FromArgb(0, color), Color.FromArgb(32, color), 
														 Color.FromArgb(0, color), Color.FromArgb(33, color), 
															Color.FromArgb(51, color)};
								lg.InterpolationColors = cb;

								g.FillRectangle(lg, bounds);

								lg.Dispose();
							}
						}
						break;
					}
				

				// The state saved before the switch is restored for every Type.
				g.SmoothingMode = oldSmooth;
				g.Clip = oldClip;
			}
			#endregion

			#region Properties

			/// <summary>
			/// Specifies the style of glass effect.
			/// </summary>
			public GlassEffectType Type
			{
				get { return this.type; }
				set
				{
					// Assigning the same value raises no change notification.
					if (this.type != value)
					{
						this.type = value;
						this.NotifyChanged("Type");
					}
				}
			}

			/// <summary>
			/// Defines the glow color.
			/// </summary>
			public Color GlowColor
			{
				get { return this.color; }
				set
				{
					if (this.color != value)
					{
						this.color = value;
						this.NotifyChanged("GlowColor");
					}
				}
			}

			/// <summary>
			/// Determines whether the glow color should be derived from the pen color.
			/// </summary>
			public bool UsePenAsGlow
			{
				get { return this.usePenAsGlow; }
				set
				{
					if (this.usePenAsGlow != value)
					{
						this.usePenAsGlow = value;
						this.NotifyChanged("UsePenAsGlow");
					}
				}
			}


			/// <summary>
			/// Specifies the reflection color.
			/// </summary>
			public Color ReflectionColor
			{
					get { return this.reflectionColor; }
					set
				{
					if (this.reflectionColor != value)
					{
						this.reflectionColor = value;
						this.NotifyChanged("ReflectionColor");
					}
				}
			}

			#endregion

			#region Fields

			private GlassEffectType type;
			private Color color;
			private bool usePenAsGlow;
			private Color reflectionColor;

			#endregion
		}


		/// <summary>
		/// Determines which aero effect should be applied to a lane item.
		/// </summary>
		public sealed class AeroEffect : ItemEffect
		{
			#region Constructor

			/// <summary>
			/// Initializes the <see cref="AeroEffect"/> instance.
			/// </summary>
			public AeroEffect()
			{
				// The default opacity of 0.4 keeps 40% of each fill color's alpha.
				this.opacity = 0.4f;
				this.shadeColor = Color.Black;
				this.innerOutlineColor = Color.White;
			}

			#endregion

			#region ItemEffect override

			internal override void Render(Item item, RenderInfo info, ItemDrawStage stage)
			{
				if (!info.enabled || info.selected) return;

				// The Presenter stage draws nothing. It changes the brush in info.fillBrushValue
				// in place, or replaces it for hatch brushes, and then returns.
				if (stage == ItemDrawStage.Presenter)
				{
					// modify pen and brush colors

					if (Math.Abs(this.opacity - 1) > Single.Epsilon)
					{
						SolidBrush solidBrush = info.fillBrushValue as SolidBrush;
						if (solidBrush != null)
						{
							solidBrush.Color = ApplyAlpha(solidBrush.Color);
							return;
						}

						LinearGradientBrush linearBrush = info.fillBrushValue as LinearGradientBrush;
						if (linearBrush != null)
						{
							// The faded colors only take effect once the array is assigned back
							// through LinearColors.
							Color[] colors = linearBrush.LinearColors;
							for (int i = 0; i < colors.Length; ++i)
								colors[i] = ApplyAlpha(colors[i]);
							linearBrush.LinearColors = colors;

							// A non-public instance field named multicolor, read by reflection,
							// decides whether the interpolation colors are faded too.
							bool isMulticolor = (bool)linearBrush.GetType().GetField("multicolor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(linearBrush);
							if (isMulticolor)
							{
								ColorBlend blend = linearBrush.InterpolationColors;
								Color[] linear = linearBrush.InterpolationColors.Colors;
								for (int i = 0; i < linear.Length; ++i)
									linear[i] = ApplyAlpha(linear[i]);
								// A fresh ColorBlend is assigned so the brush picks up the faded
								// colors while keeping the original positions.
								blend = new ColorBlend();
								blend.Positions = linearBrush.InterpolationColors.Positions;
								blend.Colors = linear;
								linearBrush.InterpolationColors = blend;
							}

							return;
						}

						PathGradientBrush pathBrush = info.fillBrushValue as PathGradientBrush;
						if (pathBrush != null)
						{
							pathBrush.CenterColor = ApplyAlpha(pathBrush.CenterColor);
							Color[] surroundColors = pathBrush.SurroundColors;
							for (int i = 0; i < surroundColors.Length; ++i)
								surroundColors[i] = ApplyAlpha(surroundColors[i]);
							pathBrush.SurroundColors = surroundColors;

							ColorBlend blend = pathBrush.InterpolationColors;
							// Interpolation colors are faded only when the blend has more than one
							// position.
							if (blend.Positions.Length > 1)
							{
								Color[] linear = pathBrush.InterpolationColors.Colors;
								for (int i = 0; i < linear.Length; ++i)
									linear[i] = ApplyAlpha(linear[i]);
								blend = new ColorBlend();
								blend.Positions = pathBrush.InterpolationColors.Positions;
								blend.Colors = linear;
								pathBrush.InterpolationColors = blend;
							}

							return;
						}

						HatchBrush hatchBrush = info.fillBrushValue as HatchBrush;
						if (hatchBrush != null)
						{
							// HatchBrush colors cannot be set, so a faded copy replaces
							// info.fillBrushValue and the original is disposed.
							info.fillBrushValue = new HatchBrush(hatchBrush.HatchStyle,
													ApplyAlpha(hatchBrush.BackgroundColor),
													ApplyAlpha(hatchBrush.ForegroundColor));
							hatchBrush.Dispose();
							return;
						}
					}

					return;
				}

				// stroke presenter

				if (stage != ItemDrawStage.Background) return;

				IxvoTran.Drawing.IGraphics g = info.graphics;
				GraphicsPath p = info.GetPath();

				if (p == null) return;

				SmoothingMode oldSmooth = g.SmoothingMode;
				g.SmoothingMode = SmoothingMode.AntiAlias;
				
				// Stroke widths grow from borderWidth: the base extra width is three times it.
				float diff = info.borderWidth;
				float dif = diff*3;

				// draw the inner outline
				Pen pen = new Pen(Color.FromArgb(200, this.innerOutlineColor), info.margin + dif);

				// The white outline pen is centered on the path. Clipping to the path's region
				// keeps only its inner half, at alpha 200.
				Region complementRegion1 = new Region(p);
				Region oldClip = g.Clip;
				g.SetClip(complementRegion1, CombineMode.Intersect);

				g.DrawPath(pen, p);

				g.Clip = oldClip;
				complementRegion1.Dispose();
				pen.Dispose();		

				complementRegion1 = new Region(p);

				// An infinite region minus the item path leaves only the outside, so the shade
				// never covers the item.
				Region undo = new Region();
				undo.MakeInfinite();
				undo.Exclude(complementRegion1);
				oldClip = g.Clip;
				g.Clip = undo;

				// The color set here is replaced on each loop pass.
				pen = new Pen(Color.FromArgb(10, Color.Black), info.margin + dif);
				pen.LineJoin = LineJoin.Round;

				// Six passes run with i = 10, 8, ... 0, from widest and faintest to narrowest and
				// darkest. For a margin of 0 and a borderWidth of 1, the widths are 13, 11, 9, 7,
				// 5, 3 with alphas 10, 12, 14, 16, 18, 20. The overlaps make the shade densest
				// next to the outline.
				for (int i = 10; i >= 0; i -= 2)
				{
					pen.Width = info.margin + dif + i*diff;
					pen.Color = Color.FromArgb(10 + (10 - i), this.shadeColor);
					g.DrawPath(pen, p);
				}
				pen.Dispose();

				g.Clip = oldClip;

				undo.Dispose();
				complementRegion1.Dispose();
				
				g.SmoothingMode = oldSmooth;
			}


			private Color ApplyAlpha(Color c)
			{
				// The existing alpha is scaled and truncated: 255 × 0.4 gives 102, and 200 × 0.4
				// gives 80.
				return Color.FromArgb((int)(c.A * this.opacity), c);
			}

			#endregion

			#region Properties

			/// <summary>
			/// Defines the opacity of uncovered item area.
			/// </summary>
			public float Opacity
			{
				get { return this.opacity; }
				set
				{
					// Both 0 and 1 are accepted; an out-of-range value throws before anything
					// changes.
					if (value < 0f || value > 1f)
						throw new ArgumentOutOfRangeException("value", value, "The value of the property must be between 0.0 and 1.0.");

					if (this.opacity != value)
					{
						this.opacity = value;
						this.NotifyChanged("Opacity");
					}
				}
			}


			/// <summary>
			/// Defines the shade color.
			/// </summary>
			public Color ShadeColor
			{
				get { return this.shadeColor; }
				set
				{
					if (this.shadeColor != value)
					{
						this.shadeColor = value;
						this.NotifyChanged("ShadeColor");
					}
				}
			}

			/// <summary>
			/// Specifies the "inner outline" color.
			/// </summary>
			public Color InnerOutlineColor
			{
				get { return this.innerOutlineColor; }
				set
				{
					if (this.innerOutlineColor != value)
					{
						this.innerOutlineColor = value;
						this.NotifyChanged("InnerOutlineColor");
					}
				}
			}

			#endregion

			#region Fields

			float opacity;
			Color shadeColor;
			Color innerOutlineColor;

			#endregion
		}
	}
}
