/*
 * Builds a WPF brush from one fill element of imported drawing XML, choosing by the element's
 * local name: a solid fill becomes a SolidColorBrush, a gradient fill with a stop list becomes a
 * LinearGradientBrush, and anything else falls back to light gray. Fill and stop colors come from
 * the importer's cg, and each call records its color argument in the static LastColor.
 */
using IxvoTran.Diagramming.Wpf.Import;
using System.Windows.Media;
using System.Xml;

class BrushBuilder {
    private System.Xml.XmlElement fillElement;
    private System.Xml.XmlNamespaceManager namespaces;
    private IxvoTran.Diagramming.Wpf.Import.Visio2013Importer importer;

    public BrushBuilder(System.Xml.XmlElement element, System.Xml.XmlNamespaceManager namespaceManager, IxvoTran.Diagramming.Wpf.Import.Visio2013Importer visioImporter) {
        fillElement = element;
        namespaces = namespaceManager;
        importer = visioImporter;
    }

    public Brush CreateBrush(System.Windows.Media.Color color) {
        LastColor=color;
        System.Windows.Media.Brush brush = null;
        string fillType=fillElement.LocalName;
        if (fillType == "solidFill") {
            brush = new System.Windows.Media.SolidColorBrush(importer.cg(fillElement, namespaces));
        }
        else if (fillType == "gradFill") {
            System.Xml.XmlNode stopList = fillElement.SelectSingleNode("p:gsLst", namespaces);
            if (stopList != null) {
                double angle = 0;
                System.Xml.XmlNode linear = fillElement.SelectSingleNode("p:lin", namespaces);
                if (linear != null) {
                    // The ang attribute counts 60000ths of a degree, so 5400000 becomes 90 after
                    // the division below; if parsing fails, TryParse leaves the angle at 0.
                    double.TryParse(linear.Attributes["ang"].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out angle);
                    angle /= 60000;
                }
                System.Windows.Media.GradientStopCollection stops = new System.Windows.Media.GradientStopCollection();
                foreach (System.Xml.XmlElement stopElement in stopList.SelectNodes("p:gs", namespaces)) {
                    double offset = double.Parse(stopElement.Attributes["pos"].Value, System.Globalization.CultureInfo.InvariantCulture);
                    // pos counts thousandths of a percent, so 50000 becomes an offset of 0.5.
                    offset /= 100000;
                    System.Windows.Media.Color stopColor = importer.cg(stopElement, namespaces);
                    stops.Add(new System.Windows.Media.GradientStop(stopColor, offset));
                }
                // Pads the ends so the gradient spans 0 to 1: stops at 0.2 and 0.8 gain a copy of
                // the first color at 0 and of the last color at 1.
                if (stops[0].Offset != 0) {
                    stops.Insert(0, new System.Windows.Media.GradientStop(stops[0].Color, 0));
                }
                // Read after the insert above, so it indexes the final stop.
                int last = stops.Count - 1;
                if (stops[last].Offset != 1) {
                    stops.Add(new System.Windows.Media.GradientStop(stops[last].Color, 1));
                }
                brush = new LinearGradientBrush(stops, angle);
            }
        }
        if (brush == null) {
            brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
        }
        return brush;
    }

    /// <summary>
    /// Static, so all instances share it and every CreateBrush call overwrites it.
    /// </summary>
    public static System.Windows.Media.Color LastColor = System.Windows.Media.Colors.White;

}
