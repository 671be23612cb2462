/*
 * Turns a DrawingML fill element into a brush, chosen by the element's local name: solidFill gives
 * a solid brush and gradFill a linear gradient, with colors read through the importer. For
 * gradients, each stop's position and color is collected and the stop list is padded to span 0 to
 * 1. Any other element, or a gradFill without gsLst, falls back to light gray.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.Maui.Graphics;
using IxvoTran.Drawing;
using IxvoTran.Diagramming.Import;

    class FillBrushBuilder
    {
        private XmlElement element;
        private XmlNamespaceManager namespaceManager;
        private Visio2013Importer importer;
        
        public FillBrushBuilder(XmlElement element, XmlNamespaceManager namespaceManager, Visio2013Importer importer) {
      this.element = element;
      this.namespaceManager = namespaceManager;
      this.importer = importer;
    }

        public Brush CreateBrush(Color color ) {
            // The color goes into a static field, so every instance sees the most recent call's
            // value.
            CurrentColor = color;
            Brush brush = null;

            String fillType = element.LocalName;
            switch ( fillType ) {
                case "solidFill": {
          brush = new SolidBrush(this.importer.ReadDrawingColor(this.element, this.namespaceManager));
          break;
        }
                case "gradFill": {
          XmlNode xmlNode = this.element.SelectSingleNode("a:gsLst", this.namespaceManager);
          if (xmlNode != null) {
            List<double> doubleList = new List<double>();
            List<Color> colorList = new List<Color>();
            foreach (XmlElement selectNode in xmlNode.SelectNodes("a:gs", this.namespaceManager))
            {
              // Positions are in thousandths of a percent, so pos 50000 gives 0.5.
              double position = double.Parse(selectNode.Attributes["pos"].Value, System.Globalization.CultureInfo.InvariantCulture) / 100000.0;
              doubleList.Add(position);
              Color stopColor = this.importer.ReadDrawingColor(selectNode, this.namespaceManager);
              colorList.Add(stopColor);
            }
            // Stops at 0.2 and 0.8 become 0, 0.2 and 0.8, with the first color repeated at 0, so
            // the gradient starts at its edge.
            if (doubleList[0] != 0.0) {
              doubleList.Insert(0, 0.0);
              colorList.Insert(0, colorList[0]);
            }
            // Taken after any insert at the front, so it still points at the last stop.
            int index = doubleList.Count - 1;
            if (doubleList[index] != 1.0) {
              doubleList.Add(1.0);
              colorList.Add(colorList[index]);
            }
            // The two constructor colors and the angle are placeholders that the next lines
            // replace.
            LinearGradientBrush linearGradientBrush1 = new LinearGradientBrush(Microsoft.Maui.Graphics.Colors.White, Microsoft.Maui.Graphics.Colors.Gray, 0.0);
            linearGradientBrush1.Colors = colorList.ToArray();
            linearGradientBrush1.Positions = doubleList.ToArray();
            LinearGradientBrush linearGradientBrush2 = linearGradientBrush1;
            brush = linearGradientBrush1;
            XmlNode xmlNode1 = this.element.SelectSingleNode("a:lin", this.namespaceManager);
            if (xmlNode1 != null) {
              double result;
              double.TryParse(xmlNode1.Attributes["ang"].Value, out result);
              // Angles come in 1/60000 of a degree, negated, so ang 5400000 gives -90.
              linearGradientBrush2.Angle = -result / 60000.0;
            }
          }
          break;
        }
            }

            // Reached for unknown fill types and for a gradFill without a gsLst child.
            if ( brush  == null ) {
                brush  = new SolidBrush ( Microsoft.Maui.Graphics.Colors.LightGray );
            }
            

            return brush;
        }

        /// <summary>
        /// Shared by all instances and starts as white until CreateBrush sets it.
        /// </summary>
        public static Color CurrentColor = Colors.White;
  }
