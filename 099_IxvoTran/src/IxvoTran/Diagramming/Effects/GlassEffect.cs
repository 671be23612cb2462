using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using IxvoTran.Drawing;
using IxvoTran.Json;

namespace IxvoTran.Diagramming.Effects
{
	/// <summary>
	/// Makes a node look like glass: a glow rises from its bottom edge and a reflection covers
	/// its upper part. Written after the GlassEffect of 110's schedule items (its bulb and
	/// reflection proportions), for nodes drawn through IGraphics.
	/// </summary>
	public sealed class GlassEffect : NodeEffect
	{
		private Color glowColor = Color.White;
		private bool useBorderAsGlow;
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
		public bool UseBorderAsGlow
		{
			get { return useBorderAsGlow; }
			set { useBorderAsGlow = value; RaisePropertyChanged("UseBorderAsGlow"); }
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

			Color glow = useBorderAsGlow ? node.EffectivePen.Color : glowColor;
			var state = graphics.Save();
			graphics.SetClip(outline, CombineMode.Intersect);

			// The glow: an ellipse from 60% of the height downwards, bright at its center and
			// fading to transparent at its edge.
			using (GraphicsPath bulb = new GraphicsPath())
			{
				bulb.AddEllipse(bounds.X, bounds.Y + bounds.Height * 0.6f, bounds.Width, bounds.Height * 0.8f);
				using (System.Drawing.Drawing2D.PathGradientBrush brush = new System.Drawing.Drawing2D.PathGradientBrush(bulb))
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
				using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(
					new RectangleF(reflection.X, reflection.Y - 0.01f, reflection.Width, reflection.Height + 0.02f),
					Color.FromArgb(alpha, reflectionColor), Color.FromArgb(alpha / 4, reflectionColor), 90f))
					graphics.FillRectangle(brush, reflection);
			}
			graphics.Restore(state);
		}

		public override object Clone()
		{
			GlassEffect copy = new GlassEffect();
			copy.glowColor = glowColor;
			copy.useBorderAsGlow = useBorderAsGlow;
			copy.reflectionColor = reflectionColor;
			copy.reflectionOpacity = reflectionOpacity;
			return copy;
		}

		internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			context.SaveColor(glowColor);
			writer.Write(useBorderAsGlow);
			context.SaveColor(reflectionColor);
			writer.Write(reflectionOpacity);
		}

		internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			glowColor = context.LoadColor();
			useBorderAsGlow = reader.ReadBoolean();
			reflectionColor = context.LoadColor();
			reflectionOpacity = reader.ReadSingle();
		}

		internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj.Add("glowColor", glowColor.ToArgb());
			obj.Add("useBorderAsGlow", useBorderAsGlow);
			obj.Add("reflectionColor", reflectionColor.ToArgb());
			obj.Add("reflectionOpacity", reflectionOpacity);
		}

		internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			if (obj.GetValue("glowColor") != null)
				glowColor = Color.FromArgb((int)obj["glowColor"]);
			if (obj.GetValue("useBorderAsGlow") != null)
				useBorderAsGlow = (bool)obj["useBorderAsGlow"];
			if (obj.GetValue("reflectionColor") != null)
				reflectionColor = Color.FromArgb((int)obj["reflectionColor"]);
			if (obj.GetValue("reflectionOpacity") != null)
				reflectionOpacity = (float)(double)obj["reflectionOpacity"];
		}
	}
}
