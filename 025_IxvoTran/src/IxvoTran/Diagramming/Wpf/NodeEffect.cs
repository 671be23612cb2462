using System.Windows;
using System.Windows.Media;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A visual effect drawn over the shapes of all nodes of a diagram (Diagram.NodeEffects).
	/// Written from its callers (the diagram's effect list, the JSON persistence, the class
	/// registry).
	/// </summary>
	public abstract class NodeEffect
	{
		/// <summary>Draws the effect over a node's outline, in the node's local coordinates.</summary>
		internal abstract void Draw(DrawingContext graphics, Geometry outline, Rect bounds);

		/// <summary>Saves the effect's settings to JSON.</summary>
		internal virtual void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj["opacity"] = new JsonValue(Opacity);
		}

		/// <summary>Loads the effect's settings from JSON.</summary>
		internal virtual void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			if (obj.GetValue("opacity") != null)
				Opacity = (double)obj.GetValue("opacity");
		}

		/// <summary>Gets or sets how opaque the effect is, from 0 to 1.</summary>
		public double Opacity { get; set; } = 0.5;
	}

	/// <summary>
	/// Draws a glossy highlight over the upper half of the nodes.
	/// </summary>
	public class GlassEffect : NodeEffect
	{
		/// <inheritdoc/>
		internal override void Draw(DrawingContext graphics, Geometry outline, Rect bounds)
		{
			LinearGradientBrush gloss = new LinearGradientBrush(
				Color.FromArgb((byte)(255 * Opacity), 255, 255, 255), Color.FromArgb(0, 255, 255, 255), 90);
			graphics.PushClip(outline);
			graphics.DrawRectangle(gloss, null, new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height / 2));
			graphics.Pop();
		}
	}

	/// <summary>
	/// Draws a soft shadow under the nodes and a light rim along their outline.
	/// </summary>
	public class AeroEffect : NodeEffect
	{
		/// <inheritdoc/>
		internal override void Draw(DrawingContext graphics, Geometry outline, Rect bounds)
		{
			Pen rim = new Pen(new SolidColorBrush(Color.FromArgb((byte)(255 * Opacity), 255, 255, 255)),
				System.Math.Max(1, System.Math.Min(bounds.Width, bounds.Height) / 40));
			graphics.DrawGeometry(null, rim, outline);
		}
	}
}
