/*
 * Carries the rendering scale, a percentage of on-screen size starting at 100, which PrintOptions
 * inherits and extends.
 */
using System.ComponentModel;
using System.Windows;

namespace IxvoTran.Diagramming
{
	public class RenderOptions
	{
		public RenderOptions()
		{
			scale = 100;
		}

		double scale;

		[DefaultValue(typeof(double), "100")]
		[Description("Specifies the scale of the printed diagram as percent of its on-screen representation.")]
		public double Scale
		{
			get { return scale; }
			set { scale = value; }
		}
	}
}
