/*
 * A reusable master holding an ID, a universal name, an icon and an ordered list of shapes, all
 * tied to the stencil passed at construction. The stencil reads and writes the icon, while each
 * shape serialises itself, so loading from XML elements, XML attributes or binary walks the shape
 * list in document order. Apart from that document data, per-shape run-time state can be saved and
 * restored. Restoring matches saved states to shapes by position and requires the same shape
 * count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
namespace IxvoTran.Vsx;
/// <summary>
/// Represents a master shape, to be reused in other shapes.
/// </summary>
public class Master<TColor, TImage> where TColor : struct
{
    private string universalName;
	private string id;
	/// <summary>
	/// Set to an empty list by the constructor; the readers append to it without clearing.
	/// </summary>
	private List<Shape<TColor, TImage>> shapes;
	private TImage icon;
	private const int FormatVersion = 2;
	/// <summary>
	/// Used for every shape the master creates and for all icon reading and writing; clones reuse
	/// the same stencil.
	/// </summary>
	private Stencil<TColor, TImage> stencil;
	internal Master(Stencil<TColor, TImage> stencil)
    {
        this.stencil = stencil;
        Shapes = new List<Shape<TColor, TImage>>();
    }
    public override string ToString()
    {
        return string.Format(ResourceStrings.GetString(29688), UniversalName, Id);
    }
    /// <summary>
    /// Create clone (not shallow copy) of existing Master instance.
    /// </summary>
    /// <returns><see cref="Master{TColor, TImage}"/> clone.</returns>
    public Master<TColor, TImage> Clone()
    {
        // Shapes are rebuilt through kq(null), while the icon reference is assigned as is.
        var copy = new Master<TColor, TImage>(stencil);
        copy.Id = Id;
        copy.UniversalName = UniversalName;
        copy.Icon = Icon;
        foreach (var shape in Shapes)
        {
            copy.Shapes.Add(shape.kq(null));
        }
        
        return copy;
    }
    internal void ReadXml(XmlElement element, XmlNamespaceManager namespaceManager)
    {
        // Missing attributes leave the current ID and name unchanged.
        var nameAttribute = element.Attributes[ResourceStrings.GetString(29643)];
        if (nameAttribute != null)
        {
            UniversalName = nameAttribute.Value;
        }
        
        var idAttribute = element.Attributes[ResourceStrings.GetString(29637)];
        if (idAttribute != null)
        {
            Id = idAttribute.Value;
        }
        
        Icon = stencil.ReadImage(element, ResourceStrings.GetString(29652), namespaceManager);
        // Shapes are appended after any already present, so reading into a non-empty master adds
        // to its list.
        foreach (XmlElement shapeElement in element.SelectNodes(ResourceStrings.GetString(29601), namespaceManager))
        {
            var shape = new Shape<TColor, TImage>(stencil);
            shape.kt(shapeElement, namespaceManager);
            Shapes.Add(shape);
        }
    }
    internal void WriteXml(XmlElement element)
    {
        element.SetAttribute(ResourceStrings.GetString(29574), Id);
        element.SetAttribute(ResourceStrings.GetString(28756), UniversalName);
        stencil.WriteImage(element, ResourceStrings.GetString(28713), Icon);
        // All shapes go under one container child element, one child per shape, in list order.
        var shapesElement = ModelUtils.AddChildElement(element, ResourceStrings.GetString(28708));
        foreach (var shape in Shapes)
        {
            var shapeElement = ModelUtils.AddChildElement(shapesElement, ResourceStrings.GetString(28727));
            shape.ku(shapeElement);
        }
    }
    internal void ReadXmlAttributes(XmlElement element)
    {
        // GetAttribute yields an empty string when an attribute is absent, so here the ID and name
        // are always overwritten.
        Id = element.GetAttribute(ResourceStrings.GetString(28678));
        UniversalName = element.GetAttribute(ResourceStrings.GetString(28703));
        Icon = stencil.ReadImage(element, ResourceStrings.GetString(28688));
        // The container node is expected to exist; its shape nodes are loaded in order and
        // appended.
        foreach (XmlElement shapeElement in element.SelectSingleNode(ResourceStrings.GetString(28904)).SelectNodes(ResourceStrings.GetString(28900)))
        {
            var shape = new Shape<TColor, TImage>(stencil);
            shape.kv(shapeElement);
            Shapes.Add(shape);
        }
    }
    internal void WriteBinary(BinaryWriter writer)
    {
        // BinaryWriter.Write(string) rejects null, so ID and name must be set before writing.
        // ReadBinary reads the same order: ID, name, icon, count, shapes.
        writer.Write(Id);
        writer.Write(UniversalName);
        stencil.WriteBinaryImage(writer, Icon);
        writer.Write(Shapes.Count);
        foreach (var shape in Shapes)
        {
            shape.kw(writer);
        }
    }
    internal void ReadBinary(BinaryReader reader, int version)
    {
        Id = reader.ReadString();
        UniversalName = reader.ReadString();
        Icon = stencil.ReadBinaryImage(reader);
        // The count comes before the shapes, and each shape receives the stream version.
        var count = reader.ReadInt32();
        for (var index = 0; index < count; index++)
        {
            var shape = new Shape<TColor, TImage>(stencil);
            shape.kx(reader, version);
            Shapes.Add(shape);
        }
    }
    /// <summary>
    /// Saves the master's run-time state.
    /// </summary>
    /// <param name="writer">The writer.</param>
    public void SaveLocalState(BinaryWriter writer)
    {
        // The version is written first so LoadLocalState can pass it to each shape.
        const int formatVersion = 2;
        writer.Write(formatVersion);
        writer.Write(Shapes.Count);
        foreach (var shape in Shapes)
        {
            shape.lc(writer);
        }
    }
    /// <summary>
    /// Loads the master's run-time state.
    /// </summary>
    /// <param name="reader">The reader.</param>
    public void LoadLocalState(BinaryReader reader)
    {
        var formatVersion = reader.ReadInt32();
        var shapesCount = reader.ReadInt32();
        // Local state is matched by index, so a count mismatch throws before any shape is read.
        // For example, state saved from 3 shapes fails here when loaded into a master with 4.
        if (shapesCount != Shapes.Count)
        {
            throw new InvalidOperationException(ResourceStrings.GetString(28873));
        }
        
        for (var i = 0; i < shapesCount; i++)
        {
            // Shape i receives the state saved for shape i, so the list order must match the order
            // at save time.
            Shapes[i].ld(reader, formatVersion);
        }
    }
    /// <summary>
    /// Resets local shape state.
    /// </summary>
    public void ResetLocalValues()
    {
        foreach (var shape in Shapes)
        {
            // Delegates to each shape; the master keeps no local values of its own.
            shape.ResetLocalValues();
        }
    }
    /// <summary>
    /// Resets the shape's internal cache.
    /// </summary>
    public void Invalidate()
    {
        foreach (var shape in Shapes)
        {
            shape.le();
        }
    }
    /// <summary>
    /// Gets the <i>UniversalName</i> attribute of the master.
    /// </summary>
    /// <value>The universal name.</value>
    public string UniversalName
    {
        get
        {
            return universalName;
        }
        
        private set
        {
            universalName = value;
        }
    }
    
    /// <summary>
    /// Gets the <i>ID</i> attribute of the master.
    /// </summary>
    /// <value>The ID.</value>
    public string Id
    {
        get
        {
            return id;
        }
        
        private set
        {
            id = value;
        }
    }
    
    /// <summary>
    /// Gets the shapes that the master is composed of.
    /// </summary>
    /// <value>The shapes.</value>
    public List<Shape<TColor, TImage>> Shapes
    {
        get
        {
            return shapes;
        }
        
        private set
        {
            shapes = value;
        }
    }
    
    /// <summary>
    /// Gets the master's icon.
    /// </summary>
    /// <value>The icon.</value>
    public TImage Icon
    {
        get
        {
            return icon;
        }
        
        private set
        {
            icon = value;
        }
    }
    
}
