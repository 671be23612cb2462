/*
 * Turns a DrawingML fill element into a WPF brush, asking the importer to read each color. A solid
 * fill becomes a single-color brush, and a gradient fill becomes a linear gradient built from its
 * stop list and angle. Before reading any colors, the call stores its color argument in a static
 * field. When the element is neither kind, or a gradient has no stop list, the result is a light
 * gray brush.
 */
using System.Globalization;
using System.Windows.Media;
using System.Xml;
namespace IxvoTran.Diagramming.Wpf.Import
{
    class FillStyle
    {
        XmlElement xml;
        XmlNamespaceManager ns;
        Visio2013Importer importer;

		public FillStyle(XmlElement xml, XmlNamespaceManager ns,
            Visio2013Importer importer)
        {
            this.xml = xml;
            this.ns = ns;
            this.importer = importer;
        }

        /// <summary>
        /// Static, so one value is shared by every FillStyle instance, and each BrushForColor call
        /// overwrites it.
        /// </summary>
        public static Color CurrentColor = Colors.White;

        public Brush BrushForColor(Color phColor)
        {
            // Stored before any ReadColorElement call in this method.
            CurrentColor = phColor;
            Brush result = null;
            switch (xml.LocalName)
            {
                case "solidFill":
                    // In preset solution, the color may be a placeholder
                    result = new SolidColorBrush(importer.ReadColorElement(xml, ns));
                    break;

                case "gradFill":
                    // Create linear gradient brush
                    XmlNode gsLst = xml.SelectSingleNode("a:gsLst", ns);
                    if (!(gsLst is null))
                    {
                        // Get gradient direction
                        double direction = 0;
                        XmlNode linearGradient = xml.SelectSingleNode("a:lin", ns);
                        if (linearGradient != null)
                        {
                            // If parsing fails, TryParse leaves direction at 0.
                            double.TryParse(linearGradient.Attributes["ang"].Value,
                                NumberStyles.Float, CultureInfo.InvariantCulture, out direction);
                            // The angle is stored in 60000ths of a degree, so 5400000 becomes 90
                            // degrees.
                            direction /= 60000;
                        }

                        // Process all colors in the gradient.
                        // Min. 2 colors are required for a gradient with direction specified
                        GradientStopCollection colors = new GradientStopCollection();
                        foreach (XmlElement gradStop in gsLst.SelectNodes("a:gs", ns))
                        {
                            double pos = double.Parse(gradStop.Attributes["pos"].Value, CultureInfo.InvariantCulture);
                            // Positions are in thousandths of a percent, so 50000 becomes an
                            // offset of 0.5.
                            pos /= 100000;
                            Color c = importer.ReadColorElement(gradStop, ns);
							colors.Add(new GradientStop(c, pos));
						}

						// GradientBrush requires first and last color with offsets 0 and 1
						if (colors[0].Offset != 0)
						{
							// For example, stops at 0.2 and 0.8 become 0, 0.2, 0.8 and 1, with the
							// new end stops copying the colors of their neighbours.
							colors.Insert(0, new GradientStop(colors[0].Color, 0));
						}
						int last = colors.Count - 1;
						if (colors[last].Offset != 1)
						{
							colors.Add(new GradientStop(colors[last].Color, 1));
						}

						// Create brush
						result = new LinearGradientBrush(colors, direction);
                    }
                    break;
            }
            // Covers fill kinds other than solidFill and gradFill, and gradients with no gsLst.
            result = result ?? new SolidColorBrush(Colors.LightGray);
            return result;
        }
    }
}
