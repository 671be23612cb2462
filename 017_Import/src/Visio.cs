/*
 * Turns DrawingML fill elements met during a Visio import into brushes, and holds the geometry,
 * flags and text gathered for each shape. FillBrushFactory keeps one fill element, its namespace
 * manager and the importer, whose ReadColorElement resolves colors. CreateBrush picks the brush
 * kind from the element's local name. VisioShapeInfo is a plain record that can nest child shapes
 * and find them by name.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Import;
using IxvoTran.Drawing;
using IxvoTran.Zip;
using Matrix = System.Drawing.Drawing2D.Matrix;

internal class FillBrushFactory
{
    private XmlElement xmlElem;
    private XmlNamespaceManager xmlMan;
    private Visio2013Importer importer;
    /// <summary>
    /// Static, so every factory shares it; each CreateBrush call overwrites it with the back color
    /// passed in, even though that color is otherwise unused.
    /// </summary>
    public static Color LastColor = Color.White;
    public FillBrushFactory(XmlElement elem, XmlNamespaceManager man, Visio2013Importer convert)
    {
        this.xmlElem = elem;
        this.xmlMan = man;
        this.importer = convert;
    }
    
    public IxvoTran.Drawing.Brush CreateBrush(Color back)
    {
        LastColor = back;
        IxvoTran.Drawing.Brush brush = null;
        switch (this.xmlElem.LocalName)
        {
            case "solidFill":
                brush = new IxvoTran.Drawing.SolidBrush(this.importer.ReadColorElement(this.xmlElem, this.xmlMan));
                break;
            case "gradFill":
                XmlNode node = this.xmlElem.SelectSingleNode("a:gsLst", this.xmlMan);
                if (node != null)
                {
                    List<float> poss = new List<float>();
                    List<Color> colors = new List<Color>();

                    foreach (XmlElement stop in node.SelectNodes("a:gs", this.xmlMan))
                    {
                        // Stop positions are in thousandths of a percent, so pos="50000" becomes
                        // 0.5 after the division below.
                        float pos = float.Parse(stop.Attributes["pos"].Value, CultureInfo.InvariantCulture);
                        pos /= 100000f;
                        poss.Add(pos);
                        Color col = this.importer.ReadColorElement(stop, this.xmlMan);
                        colors.Add(col);
                    }

                    // ColorBlend expects positions that start at 0 and end at 1, so a missing end
                    // is padded by repeating the nearest stop's color; stops at 0.2 and 0.8 become
                    // 0, 0.2, 0.8, 1.
                    if (poss[0] != 0f)
                    {
                        poss.Insert(0, 0f);
                        colors.Insert(0, colors[0]);
                    }

                    // Taken after the possible insert at the front, so it indexes the last stop
                    // actually read.
                    int last = poss.Count - 1;
                    if (poss[last] != 1f)
                    {
                        poss.Add(1f);
                        colors.Add(colors[last]);
                    }

                    IxvoTran.Drawing.LinearGradientBrush lgb = new IxvoTran.Drawing.LinearGradientBrush(Color.White, Color.Gray);
                    lgb.InterpolationColors = new ColorBlend(poss.Count)
                    {
                        Colors = colors.ToArray(),
                        Positions = poss.ToArray()
                    };

                    brush = lgb;

                    //Apply direction
                    XmlNode linear = this.xmlElem.SelectSingleNode("a:lin", this.xmlMan);
                    if (linear != null)
                    {
                        float ang;
                        // If parsing fails, ang stays 0 and the gradient keeps angle 0.
                        float.TryParse(linear.Attributes["ang"].Value, out ang);
                        // Angles come in 1/60000 of a degree; 5400000 gives 90 degrees, negated
                        // to turn the other way.
                        lgb.Angle = -ang / 60000;
                    }
                }
                break;
        }
        
        // Any other fill name, or a gradFill without a gsLst child, falls back to light gray.
        if (brush == null)
            brush = new IxvoTran.Drawing.SolidBrush(Color.LightGray);
        
        return brush;
    }
}

internal class VisioShapeInfo
{
    public bool IsHidden;
    public bool IsLocked;
    public float OffsetX;
    public float OffsetY;
    public float Rotation;
    public bool IsFlipped;
    /// <summary>
    /// A shape whose size is never set keeps 40 by 40.
    /// </summary>
    public float Width = 40;
    public float Height = 40;
    public List<VisioShapeInfo> Children;
    public string Text = "";
    public string Name = "";
    public XmlElement Element = null;

    /// <summary>
    /// Returns the first direct child whose Name matches exactly, or null when there are no
    /// children or none match; grandchildren are not searched.
    /// </summary>
    public VisioShapeInfo FindChildByName(string name)
    {
        if (this.Children != null)
        {
            foreach(VisioShapeInfo child in Children)
            {
                if (name == child.Name)
                    return child;
            }
        }

        return null;
    }
}
