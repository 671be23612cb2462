using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents an <see cref="NodeEffect"/> that draws node boundary as a Windows Aero inspired glowing border.
	/// </summary>
	/// <remarks>
	/// This object implements the <see cref="NodeEffect.Apply">NodeEffect.Apply</see> method,
	/// which is called to draw the effect. See the documentation of that method for details on how
	/// the effect is rendered.
	/// </remarks>
	public sealed class AeroEffect : NodeEffect
	{
		private double opacity;

		/// <summary>
		/// Gets or sets the opacity of items drawn by the effect.
		/// </summary>
		public double Opacity
		{
			get { return opacity; }
			set
			{
				if (value < 0 || value > 1)
					throw new ArgumentOutOfRangeException("value", "Opacity must be in the range [0..1].");

				if (opacity != value)
				{
					opacity = value;
					RaisePropertyChanged("Opacity");
				}
			}
		}

		private Color shadeColor;

		/// <summary>
		/// Gets or sets the color of the glow drawn around the node.
		/// </summary>
		public Color ShadeColor
		{
			get { return shadeColor; }
			set
			{
				if (shadeColor != value)
				{
					shadeColor = value;
					RaisePropertyChanged("ShadeColor");
				}
			}
		}
		
		private Color innerOutlineColor;

		/// <summary>
		/// Gets or sets the color of the inner line.
		/// </summary>
		public Color InnerOutlineColor
		{
			get { return innerOutlineColor; }
			set
			{
				if (innerOutlineColor != value)
				{
					innerOutlineColor = value;
					RaisePropertyChanged("InnerOutlineColor");
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of <see cref="AeroEffect"/> class.
		/// </summary>
		public AeroEffect()
		{
			this.opacity = 0.4;
			this.shadeColor = System.Windows.Media.Colors.Black;
			this.innerOutlineColor = System.Windows.Media.Colors.White;
		}


		internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);

			context.WriteFloat(opacity, "Opacity", xmlElement);
			context.WriteColor(shadeColor, "ShadeColor", xmlElement);
			context.WriteColor(innerOutlineColor, "InnerOutlineColor", xmlElement);
		}

		internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);

			// Loading writes the fields directly, so the range check and the change notifications
			// are skipped.
			opacity = context.ReadDouble("Opacity", xmlElement);
			shadeColor = context.ReadColor("ShadeColor", xmlElement);
			innerOutlineColor = context.ReadColor("InnerOutlineColor", xmlElement);
		}

		/// <summary>
		/// Creates a new <see cref="AeroEffect"/> with the same property values as that of this object.
		/// </summary>
		/// <returns>A new <see cref="AeroEffect"/> object.</returns>
		public override object Clone()
		{
			// Fields are copied directly, so the clone raises no property change notifications.
			AeroEffect glow = new AeroEffect();

			glow.opacity = opacity;
			glow.shadeColor = shadeColor;
			glow.innerOutlineColor = innerOutlineColor;
			return glow;
		}

		/// <summary>
		/// Draws the effect.
		/// </summary>
		/// <param name="node">The effect will be applied to this node.</param>
		/// <param name="effectParams">Describes the conditions of the view in which the node will be drawn.</param>
		/// <remarks>
		/// <para>The methods draws a glowing border around the node, using concentric outlines that fade the specified color 
		/// into the node's background.</para>
		/// <para>Shape Opacity property of the node is multiplied by the factor specified by
		/// the Opacity property of this object.</para>
		/// </remarks>
		internal override void Apply(DiagramNode node, DiagramNode.EffectParams effectParams)
		{
			// When effects are disabled the node is left untouched, and its ShapeOpacity is not
			// scaled either.
			if (!effectParams.EnableEffects)
				return;

			// This runs before the outline check, so the node is dimmed even if no outline is
			// drawn. It multiplies on every call, so ShapeOpacity stays right only if it is reset
			// before each Apply.
			node.ShapeOpacity *= opacity;

			Geometry outline = effectParams.CreateOutline();
			if (outline == null)
				return;

			// Widths are given in pixels and converted to diagram units, so the glow looks the
			// same at any zoom.
			double unitsPerPixel = effectParams.UnitsPerPixel;

			// Draw the inner outline
			Path innerLine = new Path()
			{
				Data = outline,
				Stroke = new SolidColorBrush(Utilities.FromArgb(200, innerOutlineColor)),
				StrokeThickness = node.StrokeThickness + unitsPerPixel,
				Clip = effectParams.CreateOutline(),
				Tag = this
			};

			// The clip to the node's own outline keeps only the inner half of the stroke visible.
			effectParams.AddEffectElement(innerLine);

			// Draw surface shading
			// Creates a clip area combining node's polygon with a large rectangle.
			GeometryGroup glowOutline = new GeometryGroup();
			// The group's default EvenOdd fill rule cuts the node outline out of this huge
			// rectangle, so the shading shows only outside the node. This assumes the node lies
			// within ±50000 units.
			glowOutline.Children.Add(new RectangleGeometry()
			{
				Rect = new Rect(-50000, -50000, 100000, 100000)
			});
			glowOutline.Children.Add(effectParams.CreateOutline());

			Grid shadeLayer = new Grid()
			{
				Clip = glowOutline,
				Tag = this
			};

			// Create geometries for drawing the glowing inner border - a number of concentric shapes
			// with shrinking opacity.
			for (int i = 10; i >= 0; i -= 2)
			{
				// For i = 10, 8, ..., 0 this makes six strokes. Alpha is 20 - i (10 up to 20), and
				// width is StrokeThickness plus 11 down to 1 pixels. The widest, faintest stroke
				// is added first, so narrower, stronger strokes lie on top and stack toward the
				// edge.
				Path corner = new Path()
				{
					Data = effectParams.CreateOutline(),
					Stroke = new SolidColorBrush(Utilities.FromArgb((byte)(10 + (10 - i)), shadeColor)),
					StrokeThickness = node.StrokeThickness + (i + 1) * unitsPerPixel,
					StrokeLineJoin = PenLineJoin.Bevel
				};

				shadeLayer.Children.Add(corner);
			}
			
			effectParams.AddEffectElement(shadeLayer);
		}
	}
}
