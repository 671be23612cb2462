using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using IxvoTran.Scripting;
namespace IxvoTran.Vsx;
/// <summary>
/// Represents a shape of a master: its size and position cells, geometry sections, shape data,
/// user, action, control and scratch rows, text, fill colors and the shapes of a group. Formulas in
/// any of them are evaluated against the shape, so a geometry row can read Width or Height.
/// </summary>
public class Shape<TColor, TImage> : GeometryContext where TColor : struct
{
    private Stencil<TColor, TImage> stencil;
	/// <summary>
	/// The group shape this shape belongs to; null for a master's top-level shape. Sheet
	/// references are looked up from the topmost group down.
	/// </summary>
	private Shape<TColor, TImage> parent;
	private EvaluationContext context;
	/// <summary>
	/// Raw cell values: literals or Formula objects, evaluated on every read (a Formula keeps its
	/// own result until it is reset).
	/// </summary>
	private object width;
	private object height;
	private object pinX;
	private object pinY;
	private object locPinX;
	private object locPinY;
	private object fillForeground;
	private object fillBackground;
	/// <summary>
	/// Style sheet whose fill colors stand in for fill cells the shape does not have.
	/// </summary>
	private int? fillStyle;
	private string text;
	internal Shape(Stencil<TColor, TImage> stencil)
    {
        this.stencil = stencil;
        Geometries = new List<Geometry>();
        Shapes = new List<Shape<TColor, TImage>>();
        Properties = new EvaluatorDictionary<Property>(this);
        UserValues = new EvaluatorDictionary<UserValue>(this);
        Actions = new EvaluatorDictionary<UserValue>(this);
        Controls = new EvaluatorDictionary<Control>(this);
        ScratchValues = new EvaluatorList<GeometryStorage>(this);
    }
    /// <summary>
    /// Deep copy whose values evaluate against the copy; local overrides are not copied.
    /// </summary>
    internal Shape<TColor, TImage> kq(Shape<TColor, TImage> newParent)
    {
        var copy = new Shape<TColor, TImage>(stencil);
        copy.parent = newParent;
        copy.Id = Id;
        copy.Name = Name;
        copy.text = text;
        copy.fillStyle = fillStyle;
        copy.width = ModelUtils.ResolveValue(width);
        copy.height = ModelUtils.ResolveValue(height);
        copy.pinX = ModelUtils.ResolveValue(pinX);
        copy.pinY = ModelUtils.ResolveValue(pinY);
        copy.locPinX = ModelUtils.ResolveValue(locPinX);
        copy.locPinY = ModelUtils.ResolveValue(locPinY);
        copy.fillForeground = ModelUtils.ResolveValue(fillForeground);
        copy.fillBackground = ModelUtils.ResolveValue(fillBackground);
        foreach (var geometry in Geometries)
            copy.Geometries.Add(geometry.CopyFor(copy));
        foreach (var property in Properties.GetDistinctValues())
            AddRow(copy.Properties, property.Name, property.Id, property.Clone());
        foreach (var userValue in UserValues.GetDistinctValues())
            AddRow(copy.UserValues, userValue.Name, userValue.Id, userValue.Clone());
        foreach (var action in Actions.GetDistinctValues())
            AddRow(copy.Actions, action.Name, action.Id, action.Clone());
        foreach (var control in Controls.GetDistinctValues())
            AddRow(copy.Controls, control.Name, control.Id, (Control)control.CloneStorage(copy));
        foreach (var row in ScratchValues)
            copy.ScratchValues.Add(row.CloneStorage(copy));
        foreach (var shape in Shapes)
            copy.Shapes.Add(shape.kq(copy));
        return copy;
    }
    /// <summary>
    /// Reads the layout Stencil.LoadFromXml reads: id and name attributes, one element a cell,
    /// and Geometry, Property, User, Action, Control, Scratch and Shape elements for the sections
    /// and the shapes of a group, all in the stencil's namespace.
    /// </summary>
    internal void kt(XmlElement element, XmlNamespaceManager namespaceManager)
    {
        var idAttribute = element.Attributes["id"];
        if (idAttribute != null && int.TryParse(idAttribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out var parsedId))
            Id = parsedId;
        var nameAttribute = element.Attributes["name"];
        if (nameAttribute != null)
            Name = nameAttribute.Value;
        width = ModelUtils.ParseXmlNode(element.SelectSingleNode("pf:Width", namespaceManager));
        height = ModelUtils.ParseXmlNode(element.SelectSingleNode("pf:Height", namespaceManager));
        pinX = ModelUtils.ParseXmlNode(element.SelectSingleNode("pf:PinX", namespaceManager));
        pinY = ModelUtils.ParseXmlNode(element.SelectSingleNode("pf:PinY", namespaceManager));
        locPinX = ModelUtils.ParseXmlNode(element.SelectSingleNode("pf:LocPinX", namespaceManager));
        locPinY = ModelUtils.ParseXmlNode(element.SelectSingleNode("pf:LocPinY", namespaceManager));
        fillForeground = stencil.GetColorValue(element.SelectSingleNode("pf:FillForegnd", namespaceManager));
        fillBackground = stencil.GetColorValue(element.SelectSingleNode("pf:FillBkgnd", namespaceManager));
        var fillStyleNode = element.SelectSingleNode("pf:FillStyle", namespaceManager);
        if (fillStyleNode != null && int.TryParse(fillStyleNode.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out var parsedStyle))
            fillStyle = parsedStyle;
        var textNode = element.SelectSingleNode("pf:Text", namespaceManager);
        if (textNode != null)
            text = textNode.InnerText;
        foreach (XmlElement geometryElement in element.SelectNodes("pf:Geometry", namespaceManager))
        {
            var geometry = new Geometry(this);
            geometry.LoadXml(geometryElement, namespaceManager);
            Geometries.Add(geometry);
        }
        foreach (XmlElement propertyElement in element.SelectNodes("pf:Property", namespaceManager))
        {
            var property = new Property();
            property.ReadXml(propertyElement, namespaceManager);
            AddRow(Properties, property.Name, property.Id, property);
        }
        foreach (XmlElement userElement in element.SelectNodes("pf:User", namespaceManager))
        {
            var userValue = new UserValue();
            userValue.LoadFromXml(userElement, namespaceManager);
            AddRow(UserValues, userValue.Name, userValue.Id, userValue);
        }
        foreach (XmlElement actionElement in element.SelectNodes("pf:Action", namespaceManager))
        {
            var action = new UserValue();
            action.LoadFromXml(actionElement, namespaceManager);
            AddRow(Actions, action.Name, action.Id, action);
        }
        foreach (XmlElement controlElement in element.SelectNodes("pf:Control", namespaceManager))
        {
            var control = new Control(this);
            control.Name = controlElement.GetAttribute("name");
            if (int.TryParse(controlElement.GetAttribute("id"), NumberStyles.Any, CultureInfo.InvariantCulture, out var controlId))
                control.Id = controlId;
            control.ReadValuesFromXml(controlElement, namespaceManager);
            AddRow(Controls, control.Name, control.Id, control);
        }
        foreach (XmlElement scratchElement in element.SelectNodes("pf:Scratch", namespaceManager))
        {
            var row = new GeometryStorage(this);
            row.ReadValuesFromXml(scratchElement, namespaceManager);
            ScratchValues.Add(row);
        }
        foreach (XmlElement shapeElement in element.SelectNodes("pf:Shape", namespaceManager))
        {
            var shape = new Shape<TColor, TImage>(stencil);
            shape.parent = this;
            shape.kt(shapeElement, namespaceManager);
            Shapes.Add(shape);
        }
    }
    /// <summary>
    /// Writes the unqualified layout kv reads. Every cell is written, so kv finds each one.
    /// </summary>
    internal void ku(XmlElement element)
    {
        if (Id.HasValue)
            element.SetAttribute("id", Id.Value.ToString(CultureInfo.InvariantCulture));
        if (Name != null)
            element.SetAttribute("name", Name);
        ModelUtils.WriteXmlValue(element, "Width", width);
        ModelUtils.WriteXmlValue(element, "Height", height);
        ModelUtils.WriteXmlValue(element, "PinX", pinX);
        ModelUtils.WriteXmlValue(element, "PinY", pinY);
        ModelUtils.WriteXmlValue(element, "LocPinX", locPinX);
        ModelUtils.WriteXmlValue(element, "LocPinY", locPinY);
        stencil.SetAttributeValue(element, "FillForegnd", fillForeground);
        stencil.SetAttributeValue(element, "FillBkgnd", fillBackground);
        ModelUtils.WriteXmlValue(element, "FillStyle", fillStyle);
        ModelUtils.WriteXmlValue(element, "Text", text);
        foreach (var geometry in Geometries)
            geometry.SaveXml(ModelUtils.AddChildElement(element, "Geometry"));
        foreach (var property in Properties.GetDistinctValues())
            property.WriteXml(ModelUtils.AddChildElement(element, "Property"));
        foreach (var userValue in UserValues.GetDistinctValues())
            userValue.SaveToXml(ModelUtils.AddChildElement(element, "User"));
        foreach (var action in Actions.GetDistinctValues())
            action.SaveToXml(ModelUtils.AddChildElement(element, "Action"));
        foreach (var control in Controls.GetDistinctValues())
        {
            var controlElement = ModelUtils.AddChildElement(element, "Control");
            if (control.Name != null)
                controlElement.SetAttribute("name", control.Name);
            if (control.Id.HasValue)
                controlElement.SetAttribute("id", control.Id.Value.ToString(CultureInfo.InvariantCulture));
            control.WriteValuesToXml(controlElement);
        }
        foreach (var row in ScratchValues)
            row.WriteValuesToXml(ModelUtils.AddChildElement(element, "Scratch"));
        foreach (var shape in Shapes)
            shape.ku(ModelUtils.AddChildElement(element, "Shape"));
    }
    internal void kv(XmlElement element)
    {
        var idText = element.GetAttribute("id");
        if (!string.IsNullOrEmpty(idText))
            Id = Convert.ToInt32(idText, CultureInfo.InvariantCulture);
        if (element.HasAttribute("name"))
            Name = element.GetAttribute("name");
        width = ModelUtils.SelectXmlValue(element, "Width");
        height = ModelUtils.SelectXmlValue(element, "Height");
        pinX = ModelUtils.SelectXmlValue(element, "PinX");
        pinY = ModelUtils.SelectXmlValue(element, "PinY");
        locPinX = ModelUtils.SelectXmlValue(element, "LocPinX");
        locPinY = ModelUtils.SelectXmlValue(element, "LocPinY");
        fillForeground = stencil.GetColorAttribute(element, "FillForegnd");
        fillBackground = stencil.GetColorAttribute(element, "FillBkgnd");
        fillStyle = (int?)ModelUtils.SelectXmlValue(element, "FillStyle");
        text = (string)ModelUtils.SelectXmlValue(element, "Text");
        foreach (XmlElement geometryElement in element.SelectNodes("Geometry"))
        {
            var geometry = new Geometry(this);
            geometry.LoadFromLegacyXml(geometryElement);
            Geometries.Add(geometry);
        }
        foreach (XmlElement propertyElement in element.SelectNodes("Property"))
        {
            var property = new Property();
            property.LoadAttributes(propertyElement);
            AddRow(Properties, property.Name, property.Id, property);
        }
        foreach (XmlElement userElement in element.SelectNodes("User"))
        {
            var userValue = new UserValue();
            userValue.LoadFromAttributes(userElement);
            AddRow(UserValues, userValue.Name, userValue.Id, userValue);
        }
        foreach (XmlElement actionElement in element.SelectNodes("Action"))
        {
            var action = new UserValue();
            action.LoadFromAttributes(actionElement);
            AddRow(Actions, action.Name, action.Id, action);
        }
        foreach (XmlElement controlElement in element.SelectNodes("Control"))
        {
            var control = new Control(this);
            if (controlElement.HasAttribute("name"))
                control.Name = controlElement.GetAttribute("name");
            if (controlElement.HasAttribute("id"))
                control.Id = Convert.ToInt32(controlElement.GetAttribute("id"), CultureInfo.InvariantCulture);
            control.LoadValuesFromAttributes(controlElement);
            AddRow(Controls, control.Name, control.Id, control);
        }
        foreach (XmlElement scratchElement in element.SelectNodes("Scratch"))
        {
            var row = new GeometryStorage(this);
            row.LoadValuesFromAttributes(scratchElement);
            ScratchValues.Add(row);
        }
        foreach (XmlElement shapeElement in element.SelectNodes("Shape"))
        {
            var shape = new Shape<TColor, TImage>(stencil);
            shape.parent = this;
            shape.kv(shapeElement);
            Shapes.Add(shape);
        }
    }
    /// <summary>
    /// Layout: id, name, text, fill style, the six cells, the two fill colors, then each section
    /// as a count followed by its rows, and last the shapes of a group. kx reads it in this order.
    /// </summary>
    internal void kw(BinaryWriter writer)
    {
        ModelUtils.WriteNullableInt(writer, Id);
        ModelUtils.WriteNullableString(writer, Name);
        ModelUtils.WriteNullableString(writer, text);
        ModelUtils.WriteNullableInt(writer, fillStyle);
        ModelUtils.WriteValue(writer, width);
        ModelUtils.WriteValue(writer, height);
        ModelUtils.WriteValue(writer, pinX);
        ModelUtils.WriteValue(writer, pinY);
        ModelUtils.WriteValue(writer, locPinX);
        ModelUtils.WriteValue(writer, locPinY);
        stencil.WriteColorValue(writer, fillForeground);
        stencil.WriteColorValue(writer, fillBackground);
        writer.Write(Geometries.Count);
        foreach (var geometry in Geometries)
            geometry.SaveBinary(writer);
        var properties = Properties.GetDistinctValues();
        writer.Write(properties.Count);
        foreach (var property in properties)
            property.WriteBinary(writer);
        var userValues = UserValues.GetDistinctValues();
        writer.Write(userValues.Count);
        foreach (var userValue in userValues)
            userValue.SaveToBinary(writer);
        var actions = Actions.GetDistinctValues();
        writer.Write(actions.Count);
        foreach (var action in actions)
            action.SaveToBinary(writer);
        var controls = Controls.GetDistinctValues();
        writer.Write(controls.Count);
        foreach (var control in controls)
        {
            ModelUtils.WriteNullableString(writer, control.Name);
            ModelUtils.WriteNullableInt(writer, control.Id);
            control.WriteBinary(writer);
        }
        writer.Write(ScratchValues.Count);
        foreach (var row in ScratchValues)
            row.WriteBinary(writer);
        writer.Write(Shapes.Count);
        foreach (var shape in Shapes)
            shape.kw(writer);
    }
    internal void kx(BinaryReader reader, int version)
    {
        Id = ModelUtils.ReadNullableInt(reader);
        Name = ModelUtils.ReadNullableString(reader);
        text = ModelUtils.ReadNullableString(reader);
        fillStyle = ModelUtils.ReadNullableInt(reader);
        width = ModelUtils.ReadValue(reader);
        height = ModelUtils.ReadValue(reader);
        pinX = ModelUtils.ReadValue(reader);
        pinY = ModelUtils.ReadValue(reader);
        locPinX = ModelUtils.ReadValue(reader);
        locPinY = ModelUtils.ReadValue(reader);
        fillForeground = stencil.GetColorValue(reader);
        fillBackground = stencil.GetColorValue(reader);
        var count = reader.ReadInt32();
        for (var index = 0; index < count; index++)
        {
            var geometry = new Geometry(this);
            geometry.LoadBinary(reader, version);
            Geometries.Add(geometry);
        }
        count = reader.ReadInt32();
        for (var index = 0; index < count; index++)
        {
            var property = new Property();
            property.ReadBinary(reader, version);
            AddRow(Properties, property.Name, property.Id, property);
        }
        count = reader.ReadInt32();
        for (var index = 0; index < count; index++)
        {
            var userValue = new UserValue();
            userValue.LoadFromBinary(reader, version);
            AddRow(UserValues, userValue.Name, userValue.Id, userValue);
        }
        count = reader.ReadInt32();
        for (var index = 0; index < count; index++)
        {
            var action = new UserValue();
            action.LoadFromBinary(reader, version);
            AddRow(Actions, action.Name, action.Id, action);
        }
        count = reader.ReadInt32();
        for (var index = 0; index < count; index++)
        {
            var control = new Control(this);
            control.Name = ModelUtils.ReadNullableString(reader);
            control.Id = ModelUtils.ReadNullableInt(reader);
            control.ReadBinary(reader, version);
            AddRow(Controls, control.Name, control.Id, control);
        }
        count = reader.ReadInt32();
        for (var index = 0; index < count; index++)
        {
            var row = new GeometryStorage(this);
            row.ReadBinary(reader, version);
            ScratchValues.Add(row);
        }
        count = reader.ReadInt32();
        for (var index = 0; index < count; index++)
        {
            var shape = new Shape<TColor, TImage>(stencil);
            shape.parent = this;
            shape.kx(reader, version);
            Shapes.Add(shape);
        }
    }
    /// <summary>
    /// Saves the run-time values: geometry overrides, shape data overrides and user values, then
    /// those of the group's shapes. ld reads them back into a shape read from the same stencil.
    /// </summary>
    internal void lc(BinaryWriter writer)
    {
        foreach (var geometry in Geometries)
            geometry.SaveLocalValues(writer);
        foreach (var property in Properties.GetDistinctValues())
            property.WriteLocalState(writer);
        foreach (var userValue in UserValues.GetDistinctValues())
            userValue.SaveValueToBinary(writer);
        foreach (var shape in Shapes)
            shape.lc(writer);
    }
    internal void ld(BinaryReader reader, int version)
    {
        foreach (var geometry in Geometries)
            geometry.LoadLocalValues(reader, version);
        foreach (var property in Properties.GetDistinctValues())
            property.ReadLocalState(reader, version);
        foreach (var userValue in UserValues.GetDistinctValues())
            userValue.LoadValueFromBinary(reader, version);
        foreach (var shape in Shapes)
            shape.ld(reader, version);
    }
    /// <summary>
    /// Resets the values set at run time, so the stencil's values show again.
    /// </summary>
    public void ResetLocalValues()
    {
        foreach (var geometry in Geometries)
            geometry.ResetLocalValues();
        foreach (var property in Properties.GetDistinctValues())
            property.ResetLocalValues();
        foreach (var userValue in UserValues.GetDistinctValues())
            userValue.ResetLocalValues();
        foreach (var shape in Shapes)
            shape.ResetLocalValues();
    }
    /// <summary>
    /// Drops every evaluated result, so the next read evaluates the formulas again.
    /// </summary>
    internal void le()
    {
        ResetFormula(width);
        ResetFormula(height);
        ResetFormula(pinX);
        ResetFormula(pinY);
        ResetFormula(locPinX);
        ResetFormula(locPinY);
        ResetFormula(fillForeground);
        ResetFormula(fillBackground);
        foreach (var geometry in Geometries)
        {
            geometry.ResetCachedValues();
            geometry.ReleaseResources();
        }
        foreach (var property in Properties.GetDistinctValues())
            property.ReleaseValue();
        foreach (var userValue in UserValues.GetDistinctValues())
            userValue.ReleaseStoredValue();
        foreach (var action in Actions.GetDistinctValues())
            action.ReleaseStoredValue();
        foreach (var control in Controls.GetDistinctValues())
        {
            control.ResetCache();
            control.ReleaseValues();
        }
        foreach (var row in ScratchValues)
        {
            row.ResetCache();
            row.ReleaseValues();
        }
        foreach (var shape in Shapes)
            shape.le();
    }
    /// <summary>
    /// Finds the shape a sheet reference names, by its id or its name, among the shapes of the
    /// topmost group this shape belongs to.
    /// </summary>
    internal Shape<TColor, TImage> FindShape(string name)
    {
        var root = this;
        while (root.parent != null)
            root = root.parent;
        return root.FindInGroup(name);
    }
    private Shape<TColor, TImage> FindInGroup(string name)
    {
        if (Name == name || (Id.HasValue && Id.Value.ToString(CultureInfo.InvariantCulture) == name))
            return this;
        foreach (var shape in Shapes)
        {
            var found = shape.FindInGroup(name);
            if (found != null)
                return found;
        }
        return null;
    }
    /// <summary>
    /// A Formula is evaluated in this shape's context; any other value is returned as it is.
    /// </summary>
    internal object Evaluate(object value)
    {
        if (value is Formula formula)
            return formula.Evaluate(Context);
        return value;
    }
    object GeometryContext.Evaluate(object value) => Evaluate(value);
    EvaluationContext GeometryContext.Context => Context;
    private double EvaluateCell(object value)
    {
        return Convert.ToDouble(Evaluate(value), CultureInfo.InvariantCulture);
    }
    private object EvaluateColor(object value, Func<StencilStyle<TColor, TImage>, object> styleValue)
    {
        if (value == null && fillStyle.HasValue && stencil.StyleSheets.TryGetValue(fillStyle.Value, out var style))
            value = styleValue(style);
        return Evaluate(value);
    }
    private static void ResetFormula(object value)
    {
        if (value is Formula formula)
            formula.ResetCache();
    }
    /// <summary>
    /// A row is found by name, and by its id when it has one.
    /// </summary>
    private static void AddRow<T>(EvaluatorDictionary<T> rows, string name, int? id, T row)
    {
        if (name != null)
            rows[name] = row;
        if (id.HasValue)
            rows.IdMap[id.Value] = row;
    }
    /// <summary>
    /// Gets the scripting context formulas of this shape are evaluated in.
    /// </summary>
    internal EvaluationContext Context
    {
        get
        {
            if (context == null)
                context = Formula.CreateContext(this);
            return context;
        }
    }
    /// <summary>
    /// Gets the <i>ID</i> of the shape within its master.
    /// </summary>
    public int? Id { get; private set; }
    /// <summary>
    /// Gets the name of the shape.
    /// </summary>
    public string Name { get; private set; }
    /// <summary>
    /// Gets the shape's text.
    /// </summary>
    public string Text => text;
    /// <summary>
    /// Gets the width of the shape, in inches.
    /// </summary>
    public double Width => EvaluateCell(width);
    /// <summary>
    /// Gets the height of the shape, in inches.
    /// </summary>
    public double Height => EvaluateCell(height);
    /// <summary>
    /// Gets the horizontal position of the shape's pin in its parent, in inches.
    /// </summary>
    public double PinX => EvaluateCell(pinX);
    /// <summary>
    /// Gets the vertical position of the shape's pin in its parent, in inches.
    /// </summary>
    public double PinY => EvaluateCell(pinY);
    /// <summary>
    /// Gets the horizontal position of the pin within the shape, in inches.
    /// </summary>
    public double LocPinX => EvaluateCell(locPinX);
    /// <summary>
    /// Gets the vertical position of the pin within the shape, in inches.
    /// </summary>
    public double LocPinY => EvaluateCell(locPinY);
    /// <summary>
    /// Gets the fill foreground color: the shape's own, else its fill style's.
    /// </summary>
    public object ForegroundColor => EvaluateColor(fillForeground, style => style.ForegroundColorRaw);
    /// <summary>
    /// Gets the fill background color: the shape's own, else its fill style's.
    /// </summary>
    public object BackgroundColor => EvaluateColor(fillBackground, style => style.BackgroundColorRaw);
    /// <summary>
    /// Gets the geometry sections of the shape, in order.
    /// </summary>
    public List<Geometry> Geometries { get; private set; }
    /// <summary>
    /// Gets the shapes of a group shape.
    /// </summary>
    public List<Shape<TColor, TImage>> Shapes { get; private set; }
    internal EvaluatorDictionary<Property> Properties { get; private set; }
    internal EvaluatorDictionary<UserValue> UserValues { get; private set; }
    internal EvaluatorDictionary<UserValue> Actions { get; private set; }
    internal EvaluatorDictionary<Control> Controls { get; private set; }
    internal EvaluatorList<GeometryStorage> ScratchValues { get; private set; }
    internal IPlatformHelper<TColor, TImage> PlatformHelper => stencil.PlatformHelper;
}
