/*
 * Holds the position, size, rotation, flags, text and source XML of one imported shape, with child
 * shapes that can be found by name.
 */
using System.Collections.Generic;
using System.Xml;

class ShapeInfo {
    public bool IsHidden;
    public bool IsFlipped;
    public double Left;
    public double Top;
    public double Angle;
    public bool IsGroup;
    public System.Xml.XmlElement SourceElement;
    public System.Collections.Generic.List<ShapeInfo> Children;

    /// <summary>
    /// Returns the first child whose Name matches, or null when there are no children or none
    /// match.
    /// </summary>
    public ShapeInfo FindChild(string name) {
        if (Children != null) {
            foreach (ShapeInfo child in Children) {
                if (name == child.Name) {
                    return child;
                }
            }
        }
        return null;
    }

    public float Width = 40f;
    public float Height = 40f;
    public string Text = "";
    public string Name = "";

    public ShapeInfo() {
    }
}
