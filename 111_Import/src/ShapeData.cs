/// <summary>
/// Holds one imported shape's name, text, position, size, rotation, flags and source XML element,
/// plus optional child shapes that can be found by name.
/// </summary>
internal class ShapeData {
    public bool IsHidden;
    public bool IsLocked;
    public double Left;
    public double Top;
    public double Rotation;
    public bool IsPlaceholder;
    public System.Xml.XmlElement SourceElement;
    public System.Collections.Generic.List<ShapeData> Children;

    /// <summary>
    /// Returns the first child whose Name matches exactly, or null if there are no children or no
    /// match.
    /// </summary>
    public ShapeData FindChildByName(string name )  {
      if ( Children  != null ) {
        
        foreach ( ShapeData child   in  Children ) {
          if ( name == child.Name ) {
            return  child;
          }
        }
      }
      return null;
    }
    public double Height = 40d;
    public double Width = 40d;
    public string Text = "";
    public string Name = "";

        public ShapeData() {
        }
}
