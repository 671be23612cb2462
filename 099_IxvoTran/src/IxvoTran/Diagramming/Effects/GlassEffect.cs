using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using IxvoTran.Drawing;
using IxvoTran.Json;
#if MAUI
using GdiLinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using GdiPathGradientBrush = IxvoTran.Drawing.PathGradientBrush;
using GdiPen = IxvoTran.Drawing.Pen;
using GdiSolidBrush = IxvoTran.Drawing.SolidBrush;
#else
using GdiLinearGradientBrush = System.Drawing.Drawing2D.LinearGradientBrush;
using GdiPathGradientBrush = System.Drawing.Drawing2D.PathGradientBrush;
using GdiPen = System.Drawing.Pen;
using GdiSolidBrush = System.Drawing.SolidBrush;
#endif

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Makes a node look like glass: a glow rises from its bottom edge and a reflection covers
	/// its upper part. Written after the GlassEffect of 110's schedule items (the bulb and
	/// reflection proportions of its four types), for nodes drawn through IGraphics. In namespace
	/// IxvoTran.Diagramming, where its web callers (141) name it.
	/// </summary>
	public sealed class GlassEffect : NodeEffect
	{
		private Color glowColor = Color.White;
		private bool usePenAsGlow;
		private GlassEffectType type = GlassEffectType.Type1;
		private Color reflectionColor = Color.White;
		private float reflectionOpacity = 0.45f;

		/// <summary>
		/// Gets or sets the color of the glow.
		/// </summary>
		public Color GlowColor
		{
			get { return glowColor; }
			set { glowColor = value; RaisePropertyChanged("GlowColor"); }
		}

		/// <summary>
		/// Gets or sets whether the glow takes the color of each node's pen instead of GlowColor.
		/// </summary>
		public bool UsePenAsGlow
		{
			get { return usePenAsGlow; }
			set { usePenAsGlow = value; RaisePropertyChanged("UsePenAsGlow"); }
		}

		/// <summary>
		/// Gets or sets which of the four glass looks is drawn.
		/// </summary>
		public GlassEffectType Type
		{
			get { return type; }
			set
			{
				if (type != value)
				{
					type = value;
					RaisePropertyChanged("Type");
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the reflection.
		/// </summary>
		public Color ReflectionColor
		{
			get { return reflectionColor; }
			set { reflectionColor = value; RaisePropertyChanged("ReflectionColor"); }
		}

		/// <summary>
		/// Gets or sets how opaque the reflection is, from 0 to 1.
		/// </summary>
		public float ReflectionOpacity
		{
			get { return reflectionOpacity; }
			set
			{
				if (value < 0 || value > 1)
					throw new ArgumentOutOfRangeException("value");
				reflectionOpacity = value;
				RaisePropertyChanged("ReflectionOpacity");
			}
		}

		internal override void Apply(DiagramNode node, IGraphics graphics, GraphicsPath outline, RenderOptions options)
		{
			RectangleF bounds = outline.GetBounds();
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;

			Color glow = usePenAsGlow ? node.EffectivePen.Color : glowColor;
			var state = graphics.Save();
			graphics.SetClip(outline, CombineMode.Intersect);
			switch (type)
			{
				case GlassEffectType.Type2:
					DrawType2(graphics, bounds, glow);
					break;
				case GlassEffectType.Type3:
					DrawType3(graphics, bounds, glow, outline, node);
					break;
				case GlassEffectType.Type4:
					DrawType4(graphics, bounds, glow);
					break;
				default:
					DrawType1(graphics, bounds, glow);
					break;
			}
			graphics.Restore(state);
		}

		private void DrawType1(IGraphics graphics, RectangleF bounds, Color glow)
		{
			// The glow: an ellipse from 60% of the height downwards, bright at its center and
			// fading to transparent at its edge.
			using (GraphicsPath bulb = new GraphicsPath())
			{
				bulb.AddEllipse(bounds.X, bounds.Y + bounds.Height * 0.6f, bounds.Width, bounds.Height * 0.8f);
#if XAMARIN
				using (GdiPathGradientBrush brush = new GdiPathGradientBrush(bulb.ToXamarin()))
#else
				using (GdiPathGradientBrush brush = new GdiPathGradientBrush(bulb))
#endif
				{
					brush.CenterColor = Color.FromArgb(175, glow);
					brush.SurroundColors = new Color[] { Color.FromArgb(0, glow) };
					graphics.FillPath(brush, bulb);
				}
			}

			// The reflection: the upper 35% of the node, fading downwards.
			RectangleF reflection = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height * 0.35f);
			if (reflection.Height > 0)
			{
				int alpha = (int)(255 * reflectionOpacity);
#if XAMARIN
				using (GdiLinearGradientBrush brush = new GdiLinearGradientBrush(
					Color.FromArgb(alpha, reflectionColor), Color.FromArgb(alpha / 4, reflectionColor), 90f))
#else
				using (GdiLinearGradientBrush brush = new GdiLinearGradientBrush(
					new RectangleF(reflection.X, reflection.Y - 0.01f, reflection.Width, reflection.Height + 0.02f),
					Color.FromArgb(alpha, reflectionColor), Color.FromArgb(alpha / 4, reflectionColor), 90f))
#endif
					graphics.FillRectangle(brush, reflection);
			}
		}

		// 110's Type2: the lower half fades in the glow downwards, the top third fades it out, and
		// a reflection with a bowed lower edge covers the top 40%.
		private void DrawType2(IGraphics graphics, RectangleF bounds, Color glow)
		{
			FillFade(graphics, new RectangleF(bounds.X, bounds.Y + bounds.Height / 2, bounds.Width, bounds.Height / 2),
				Color.FromArgb(0, glow), glow);
			FillFade(graphics, new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height / 3),
				Color.FromArgb(125, glow), Color.FromArgb(0, glow));

			float x = bounds.Left, y = bounds.Top, right = bounds.Right;
			float bottom = bounds.Top + bounds.Height * 0.4f;
			float width = right - x, height = bottom - y;
			using (GraphicsPath reflection = new GraphicsPath())
			{
				reflection.AddLine(x, y, right, y);
				reflection.AddLine(right, y, right, bottom);
				reflection.AddBezier(right, bottom, right - width / 3, bottom - height / 4, x + width / 3, bottom - height / 4, x, bottom);
				reflection.AddLine(x, bottom, x, y);
				using (GdiSolidBrush brush = new GdiSolidBrush(Color.FromArgb(Alpha(60), reflectionColor)))
					graphics.FillPath(brush, reflection);
			}
		}

		// 110's Type3: a wide glow from the lower left, a reflection fading down the top quarter,
		// and the outline traced with the reflection color within that quarter.
		private void DrawType3(IGraphics graphics, RectangleF bounds, Color glow, GraphicsPath outline, DiagramNode node)
		{
			using (GraphicsPath bulb = new GraphicsPath())
			{
				bulb.AddEllipse(bounds.X - bounds.Width * 0.25f, bounds.Y + bounds.Height * 0.25f,
					bounds.Width * 1.5f, bounds.Height * 1.5f);
#if XAMARIN
				using (GdiPathGradientBrush brush = new GdiPathGradientBrush(bulb.ToXamarin()))
#else
				using (GdiPathGradientBrush brush = new GdiPathGradientBrush(bulb))
#endif
				{
					brush.CenterColor = Color.FromArgb(175, glow);
					brush.SurroundColors = new Color[] { Color.FromArgb(0, glow) };
					graphics.FillPath(brush, bulb);
				}
			}
			RectangleF top = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height / 4);
			FillFade(graphics, top, Color.FromArgb(Alpha(125), reflectionColor), Color.FromArgb(0, reflectionColor));
			if (top.Height <= 0)
				return;
#if MAUI
			float penWidth = (float)node.EffectivePen.Width + 3 * Constants.GetPixel(node.Parent != null ? node.Parent.MeasureUnit : MeasureUnit.Pixel);
#else
			float penWidth = node.EffectivePen.Width + 3 * Constants.GetPixel(node.Parent != null ? node.Parent.MeasureUnit : MeasureUnit.Pixel);
#endif
			var clip = graphics.Save();
			graphics.IntersectClip(top);
#if XAMARIN
			using (GdiLinearGradientBrush brush = new GdiLinearGradientBrush(
				reflectionColor, Color.FromArgb(0, reflectionColor), 90f))
#else
			using (GdiLinearGradientBrush brush = new GdiLinearGradientBrush(
				new RectangleF(top.X, top.Y - 0.01f, top.Width, top.Height + 0.02f), reflectionColor, Color.FromArgb(0, reflectionColor), 90f))
#endif
			using (GdiPen pen = new GdiPen(brush, penWidth))
				graphics.DrawPath(pen, outline);
			graphics.Restore(clip);
		}

		// 110's Type4: the reflection fades in over the upper half, and bands of the glow run
		// across the width, stronger at both edges.
		private void DrawType4(IGraphics graphics, RectangleF bounds, Color glow)
		{
			RectangleF top = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height / 2);
			FillBlend(graphics, top, 90f, new float[] { 0, 0.314f, 1 },
				new Color[] { Color.FromArgb(0, reflectionColor), Color.FromArgb(Alpha(114), reflectionColor), Color.FromArgb(Alpha(114), reflectionColor) });
			FillBlend(graphics, bounds, 0f, new float[] { 0, 0.037f, 0.143f, 0.4f, 0.857f, 0.963f, 1 },
				new Color[] { Color.FromArgb(51, glow), Color.FromArgb(33, glow), Color.FromArgb(0, glow), Color.FromArgb(32, glow),
					Color.FromArgb(0, glow), Color.FromArgb(33, glow), Color.FromArgb(51, glow) });
		}

		// 110's opacities are given for a full reflection; ReflectionOpacity scales them.
		private int Alpha(int alpha)
		{
			return Math.Min(255, (int)(alpha * reflectionOpacity / 0.45f));
		}

		private static void FillFade(IGraphics graphics, RectangleF rect, Color from, Color to)
		{
			FillBlend(graphics, rect, 90f, new float[] { 0, 1 }, new Color[] { from, to });
		}

		private static void FillBlend(IGraphics graphics, RectangleF rect, float angle, float[] positions, Color[] colors)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
#if XAMARIN
			using (GdiLinearGradientBrush brush = new GdiLinearGradientBrush(
				colors[0], colors[colors.Length - 1], angle))
#else
			using (GdiLinearGradientBrush brush = new GdiLinearGradientBrush(
				new RectangleF(rect.X - 0.01f, rect.Y - 0.01f, rect.Width + 0.02f, rect.Height + 0.02f), colors[0], colors[colors.Length - 1], angle))
#endif
			{
				ColorBlend blend = new ColorBlend(colors.Length);
				blend.Positions = positions;
				blend.Colors = colors;
				brush.InterpolationColors = blend;
				graphics.FillRectangle(brush, rect);
			}
		}

		public override object Clone()
		{
			GlassEffect copy = new GlassEffect();
			copy.glowColor = glowColor;
			copy.usePenAsGlow = usePenAsGlow;
			copy.type = type;
			copy.reflectionColor = reflectionColor;
			copy.reflectionOpacity = reflectionOpacity;
			return copy;
		}

		internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			context.SaveColor(glowColor);
			writer.Write(usePenAsGlow);
			context.SaveColor(reflectionColor);
			writer.Write(reflectionOpacity);
		}

		internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			glowColor = context.LoadColor();
			usePenAsGlow = reader.ReadBoolean();
			reflectionColor = context.LoadColor();
			reflectionOpacity = reader.ReadSingle();
		}

		internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj.Add("glowColor", glowColor.ToArgb());
			obj.Add("usePenAsGlow", usePenAsGlow);
			obj.Add("type", (int)type);
			obj.Add("reflectionColor", reflectionColor.ToArgb());
			obj.Add("reflectionOpacity", reflectionOpacity);
		}

		internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			if (obj.GetValue("glowColor") != null)
				glowColor = Color.FromArgb((int)obj["glowColor"]);
			if (obj.GetValue("usePenAsGlow") != null)
				usePenAsGlow = (bool)obj["usePenAsGlow"];
			if (obj.GetValue("type") != null)
				type = (GlassEffectType)(int)obj["type"];
			if (obj.GetValue("reflectionColor") != null)
				reflectionColor = Color.FromArgb((int)obj["reflectionColor"]);
			if (obj.GetValue("reflectionOpacity") != null)
				reflectionOpacity = (float)(double)obj["reflectionOpacity"];
		}
	}
}
