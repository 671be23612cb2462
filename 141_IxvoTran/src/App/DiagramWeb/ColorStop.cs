using System.Drawing;

namespace App.DiagramWeb
{
	/// <summary>
	/// Defines the position of a color in the ColorBlend of a gradient brush.
	/// </summary>
	internal class ColorStop
	{
		private float position;
		private Color color;

		public ColorStop(float position, Color color)
		{
			this.position = position;
			this.color = color;
		}

		public float Position { get { return position; } set { position = value; } }

		public Color Color { get { return color; } set { color = value; } }
	}
}
