/*
 * An item effect that works on the render context. For items drawn in the normal state it scales
 * the alpha of every colour in the context's fill brush by a configurable opacity. For highlighted
 * items it draws a light stroke inside the item's outline and a stack of widening dark strokes
 * outside it. Nothing happens when styles are off or a mask is being rendered. The three
 * properties skip unchanged values and raise change notifications otherwise.
 */
namespace IxvoTran.Scheduling
{
	public sealed class AeroEffect : ItemEffect
	{
		private double opacity;
		private global::Xamarin.Forms.Color shadeColor;
		private global::Xamarin.Forms.Color innerOutlineColor;

		public AeroEffect()
		{
			opacity = 0.4;
			shadeColor = global::Xamarin.Forms.Color.Black;
			innerOutlineColor = global::Xamarin.Forms.Color.White;
		}

		internal override void ApplyDrawState(global::IxvoTran.Scheduling.Item item, ItemRenderContext context, global::ItemDrawState state)
		{
			if (!context.ApplyStyles)
			{
				return;
			}
			if (context.Mask)
			{
				return;
			}

			// At opacity 1 the scaling would change nothing, so it is skipped. Brush types other
			// than the four handled here keep their colours.
			if (state == global::ItemDrawState.Normal && global::System.Math.Abs(opacity - 1) > double.Epsilon)
			{
				global::IxvoTran.Drawing.Brush brush = context.Brush;
				if (brush is global::IxvoTran.Drawing.SolidBrush solidBrush)
				{
					solidBrush.Color = ApplyOpacity(solidBrush.Color);
				}
				else if (brush is global::IxvoTran.Drawing.LinearGradientBrush linearBrush)
				{
					for (int index = 0; index < linearBrush.Colors.Length; index++)
					{
						linearBrush.Colors[index] = ApplyOpacity(linearBrush.Colors[index]);
					}
				}
				else if (brush is global::IxvoTran.Drawing.PathGradientBrush pathBrush)
				{
					for (int index = 0; index < pathBrush.Colors.Length; index++)
					{
						pathBrush.Colors[index] = ApplyOpacity(pathBrush.Colors[index]);
					}
				}
				else if (brush is global::IxvoTran.Drawing.HatchBrush hatchBrush)
				{
					hatchBrush.ForegroundColor = ApplyOpacity(hatchBrush.ForegroundColor);
					hatchBrush.BackgroundColor = ApplyOpacity(hatchBrush.BackgroundColor);
				}
			}

			if (state != global::ItemDrawState.Highlighted)
			{
				return;
			}

			// Reached only for highlighted items, so the opacity scaling above never runs on the
			// same draw.
			global::IxvoTran.Drawing.IGraphics graphics = context.Graphics;
			global::IxvoTran.Drawing.IGraphicsPath path = context.GetOutlinePath();
			if (path == null)
			{
				return;
			}
			double unit = context.PixelSize;
			double extraWidth = unit * 3;
			// Both passes draw 3 units wider than the pen width in context.PenWidth. Clipping to the
			// inside keeps only the inner half of this stroke, which gives the light inner
			// outline.
			global::IxvoTran.Drawing.Pen pen = new global::IxvoTran.Drawing.Pen(innerOutlineColor.WithOpacity(200), context.PenWidth + extraWidth);
			// Save and Restore bracket each clip. Without the restore, the inside clip intersected
			// with the outside clip would leave no visible area for the shadow pass.
			object graphicsState = graphics.Save();
			graphics.SetClip(path, global::IxvoTran.Drawing.CombineMode.Intersect);
			graphics.DrawPath(pen, path);
			graphics.Restore(graphicsState);
			graphicsState = graphics.Save();
			graphics.SetClip(path, global::IxvoTran.Drawing.CombineMode.Exclude);
			pen = new global::IxvoTran.Drawing.Pen(global::IxvoTran.Drawing.Colors.Black.WithOpacity(10), context.PenWidth + extraWidth);
			// Steps 10, 8, 6, 4, 2, 0 give six passes. The first pass is the widest, PenWidth + 3u
			// + 30u, so the narrower and darker passes drawn later stack up near the outline edge.
			for (int step = 10; step >= 0; step -= 2)
			{
				pen.Width = context.PenWidth + extraWidth + (step * unit * 3);
				// Step 10 gives 10 and step 0 gives 20, so the shade deepens as the stroke
				// narrows.
				pen.Color = shadeColor.WithOpacity(10 + (10 - step));
				graphics.DrawPath(pen, path);
			}
			graphics.Restore(graphicsState);
		}

		private global::Xamarin.Forms.Color ApplyOpacity(global::Xamarin.Forms.Color color)
		{
			// Example: with opacity 0.4 and a fully opaque colour (A = 1), (int)(255 × 1 × 0.4) =
			// 102.
			return color.WithOpacity((int)(255 * color.A * opacity));
		}

		public double Opacity
		{
			get
			{
				return opacity;
			}
			set
			{
				// Both 0 and 1 are allowed, and anything outside that range throws.
				if (value < 0 || value > 1)
				{
					throw new global::System.ArgumentOutOfRangeException(StringResources.GetString(18173), value, StringResources.GetString(18167));
				}
				// A value close to the current one is ignored, so no notification is raised.
				if (DoubleUtils.AreClose(opacity, value))
				{
					return;
				}
				opacity = value;
				NotifyPropertyChanged(StringResources.GetString(18122));
			}
		}

		public global::Xamarin.Forms.Color ShadeColor
		{
			get
			{
				return shadeColor;
			}
			set
			{
				if (shadeColor == value)
				{
					return;
				}
				shadeColor = value;
				NotifyPropertyChanged(StringResources.GetString(18114));
			}
		}

		public global::Xamarin.Forms.Color InnerOutlineColor
		{
			get
			{
				return innerOutlineColor;
			}
			set
			{
				if (innerOutlineColor == value)
				{
					return;
				}
				innerOutlineColor = value;
				NotifyPropertyChanged(StringResources.GetString(17727));
			}
		}
	}
}
