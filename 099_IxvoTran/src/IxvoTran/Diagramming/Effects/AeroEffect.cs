using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using IxvoTran.Drawing;
using IxvoTran.Json;
#if MAUI
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Gives a node a light inner outline and a soft shade around it. Written after the
	/// AeroEffect of 110's schedule items (inner outline clipped inside the outline, a shade of
	/// widening strokes clipped outside it), for nodes drawn through IGraphics.
	/// </summary>
	public sealed class AeroEffect : NodeEffect
	{
		private float opacity = 0.4f;
		private Color shadeColor = Color.Black;
		private Color innerOutlineColor = Color.White;

		/// <summary>
		/// Gets or sets how strong the shade is, from 0 to 1.
		/// </summary>
		public float Opacity
		{
			get { return opacity; }
			set
			{
				if (value < 0 || value > 1)
					throw new ArgumentOutOfRangeException("value");
				opacity = value;
				RaisePropertyChanged("Opacity");
			}
		}

		/// <summary>
		/// Gets or sets the color of the shade around the node.
		/// </summary>
		public Color ShadeColor
		{
			get { return shadeColor; }
			set { shadeColor = value; RaisePropertyChanged("ShadeColor"); }
		}

		/// <summary>
		/// Gets or sets the color of the inner outline.
		/// </summary>
		public Color InnerOutlineColor
		{
			get { return innerOutlineColor; }
			set { innerOutlineColor = value; RaisePropertyChanged("InnerOutlineColor"); }
		}

		internal override void Apply(DiagramNode node, IGraphics graphics, GraphicsPath outline, RenderOptions options)
		{
			float unit = Constants.GetPixel(node.MeasureUnit);
			float penWidth = node.EffectivePenWidth;

			var state = graphics.Save();
			graphics.SetClip(outline, CombineMode.Intersect);
			using (GdiPen pen = new GdiPen(Color.FromArgb(200, innerOutlineColor), penWidth + unit * 3))
				graphics.DrawPath(pen, outline);
			graphics.Restore(state);

			state = graphics.Save();
			graphics.SetClip(outline, CombineMode.Exclude);
			// The widest, faintest stroke first; narrower strokes add up near the edge.
			for (int step = 10; step >= 0; step -= 2)
			{
				int alpha = (int)((10 + (10 - step)) * opacity * 2.5f);
				using (GdiPen pen = new GdiPen(Color.FromArgb(Math.Min(255, alpha), shadeColor),
					penWidth + unit * 3 + step * unit * 3))
				{
					pen.LineJoin = LineJoin.Round;
					graphics.DrawPath(pen, outline);
				}
			}
			graphics.Restore(state);
		}

		public override object Clone()
		{
			AeroEffect copy = new AeroEffect();
			copy.opacity = opacity;
			copy.shadeColor = shadeColor;
			copy.innerOutlineColor = innerOutlineColor;
			return copy;
		}

		internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			writer.Write(opacity);
			context.SaveColor(shadeColor);
			context.SaveColor(innerOutlineColor);
		}

		internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			opacity = reader.ReadSingle();
			shadeColor = context.LoadColor();
			innerOutlineColor = context.LoadColor();
		}

		internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj.Add("opacity", opacity);
			obj.Add("shadeColor", shadeColor.ToArgb());
			obj.Add("innerOutlineColor", innerOutlineColor.ToArgb());
		}

		internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			if (obj.GetValue("opacity") != null)
				opacity = (float)(double)obj["opacity"];
			if (obj.GetValue("shadeColor") != null)
				shadeColor = Color.FromArgb((int)obj["shadeColor"]);
			if (obj.GetValue("innerOutlineColor") != null)
				innerOutlineColor = Color.FromArgb((int)obj["innerOutlineColor"]);
		}
	}
}
