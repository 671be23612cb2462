/*
 * A named shape property with a document value and format, plus a run-time override layer.
 * Document data is read from XML elements, XML attributes or binary and written back the same
 * ways. The override is set through the Value and Format setters and is saved and restored
 * separately with WriteLocalState and ReadLocalState. The getters prefer a non-null override and
 * fall back to the document data, so assigning null brings back the document value.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
namespace IxvoTran.Vsx;
/// <summary>
/// Represents a property of a shape.
/// </summary>
public class Property
{
    private string name;
	private int? id;
	private object value;
	private string format;
	/// <summary>
	/// Run-time overrides, where null means no override; Clone, WriteXml and WriteBinary leave them
	/// out.
	/// </summary>
	private object localValue;
	private string localFormat;
	internal Property()
    {
    }
    public override string ToString()
    {
        return string.Format(ResourceStrings.GetString(29010), Name, value);
    }
    /// <summary>
    /// The copy carries only document data; its local overrides start empty.
    /// </summary>
    internal Property Clone()
    {
        return new Property
        {
            Id = Id,
            Name = Name,
            format = format,
            value = ModelUtils.ResolveValue(value)
        };
    }
    internal void ReadXml(XmlElement element, XmlNamespaceManager namespaceManager)
    {
        var nameAttribute = element.Attributes[ResourceStrings.GetString(28974)];
        if (nameAttribute != null)
        {
            Name = nameAttribute.Value;
        }
        
        var idAttribute = element.Attributes[ResourceStrings.GetString(28960)];
        // The ID is parsed with NumberStyles.Any under the invariant culture; text that fails to
        // parse is ignored and leaves Id unchanged.
        if (idAttribute != null && int.TryParse(idAttribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out var parsedId))
        {
            Id = parsedId;
        }
        
        object readValue = null;
        // The value node is required: if it is missing, reading its attributes throws.
        var valueNode = element.SelectSingleNode(ResourceStrings.GetString(28967), namespaceManager);
        // A node carrying this attribute is read as a formula; otherwise the type attribute
        // decides.
        if (valueNode.Attributes[ResourceStrings.GetString(28989)] != null)
        {
            readValue = Formula.FromXml(valueNode);
        }
        else
        {
            var typeAttribute = valueNode.Attributes[ResourceStrings.GetString(28979)];
            if (typeAttribute != null)
            {
                // The type name is lower-cased first, so it matches regardless of case; a type
                // that matches neither branch leaves the value null.
                var typeName = typeAttribute.Value.ToLower();
                if (typeName == ResourceStrings.GetString(28980))
                {
                    // Boolean type: any inner XML other than this one string counts as true.
                    readValue = valueNode.InnerXml != ResourceStrings.GetString(28941);
                }
                else if (typeName == ResourceStrings.GetString(28937))
                {
                    readValue = valueNode.InnerXml;
                }
            }
            else
            {
                // Without a type attribute, the inner XML is kept as a string.
                readValue = valueNode.InnerXml;
            }
        }
        // The value is replaced even when readValue is null, while format keeps its previous value
        // if the format node is absent.
        value = readValue;
        
        var formatNode = element.SelectSingleNode(ResourceStrings.GetString(28931), namespaceManager);
        if (formatNode != null)
        {
            format = formatNode.InnerXml;
        }
    }
    internal void WriteXml(XmlElement element)
    {
        // Id, name and format attributes are written only when set, so a null Name or format comes
        // back as absent.
        if (Id.HasValue)
        {
            element.SetAttribute(ResourceStrings.GetString(28957), Id.Value.ToString(CultureInfo.InvariantCulture));
        }
        
        if (Name != null)
        {
            element.SetAttribute(ResourceStrings.GetString(28951), Name);
        }
        
        if (format != null)
        {
            element.SetAttribute(ResourceStrings.GetString(29160), format);
        }
        
        ModelUtils.WriteXmlValue(element, ResourceStrings.GetString(29155), value);
    }
    internal void LoadAttributes(XmlElement element)
    {
        var idText = element.GetAttribute(ResourceStrings.GetString(29183));
        if (!string.IsNullOrEmpty(idText))
        {
            // Unlike ReadXml, a non-numeric ID here throws FormatException instead of being
            // ignored.
            Id = Convert.ToInt32(idText, CultureInfo.InvariantCulture);
        }
        
        if (element.HasAttribute(ResourceStrings.GetString(29172))) Name = element.GetAttribute(ResourceStrings.GetString(29172));
        if (element.HasAttribute(ResourceStrings.GetString(29129))) format = element.GetAttribute(ResourceStrings.GetString(29129));
        // The value is always reassigned, whatever SelectXmlValue returns.
        value = ModelUtils.SelectXmlValue(element, ResourceStrings.GetString(30290));
    }
    internal void WriteBinary(BinaryWriter writer)
    {
        // The order Id, Name, format, value must match ReadBinary, which does not consult version.
        ModelUtils.WriteNullableInt(writer, Id);
        ModelUtils.WriteNullableString(writer, Name);
        ModelUtils.WriteNullableString(writer, format);
        ModelUtils.WriteValue(writer, value);
    }
    internal void ReadBinary(BinaryReader reader, int version)
    {
        Id = ModelUtils.ReadNullableInt(reader);
        Name = ModelUtils.ReadNullableString(reader);
        format = ModelUtils.ReadNullableString(reader);
        value = ModelUtils.ReadValue(reader);
    }
    internal void WriteLocalState(BinaryWriter writer)
    {
        // Only the overrides are written here; the document value goes through WriteBinary.
        ModelUtils.WriteValue(writer, localValue);
        ModelUtils.WriteNullableString(writer, localFormat);
    }
    internal void ReadLocalState(BinaryReader reader, int version)
    {
        localValue = ModelUtils.ReadValue(reader);
        localFormat = ModelUtils.ReadNullableString(reader);
    }
    internal void ResetLocalValues()
    {
        // Clearing both makes Value and Format fall back to the document data.
        localValue = null;
        localFormat = null;
    }
    internal void ReleaseValue()
    {
        // Only a Formula holds a cache; other values need nothing.
        if (value is Formula formula)
        {
            formula.ResetCache();
        }
    }
    /// <summary>
    /// Gets the string name of the property, as defined in the .vssx file.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
        get
        {
            return name;
        }
        
        private set
        {
            name = value;
        }
    }
    
    /// <summary>
    /// Gets the numeric ID of the property, as defined in the .vssx file.
    /// </summary>
    /// <value>The ID.</value>
    public int? Id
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
    /// Gets or sets the value of the property.
    /// </summary>
    /// <value>The value.</value>
    public object Value
    {
        get
        {
            // A non-null override wins; the setter only changes the override, so the document
            // value is never altered through this property.
            if (localValue != null)
            {
                return localValue;
            }
            
            return value;
        }
        
        set
        {
            localValue = value;
        }
    }
    
    /// <summary>
    /// Gets or sets the format string of the property.
    /// </summary>
    /// <value>The format string.</value>
    public string Format
    {
        get
        {
            if (localFormat != null)
            {
                return localFormat;
            }
            
            return format;
        }
        
        set
        {
            // Assigning null removes the format override.
            localFormat = value;
        }
    }
    
}
