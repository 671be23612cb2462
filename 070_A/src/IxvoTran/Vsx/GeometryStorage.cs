/*
 * Holds six raw operand values for a geometry row or operator and turns each one into a double on
 * demand. The values move through XML child elements, XML attributes and a binary stream. Raw
 * values live in the object fields. Each Number property asks the shared GeometryContext to
 * evaluate its raw value once, then keeps the double in a matching nullable field. Subclasses hook
 * in through XmlName, WriteTag, CloneStorage and ReadValuesFromXml. Cached numbers stay until
 * ResetCache clears them, so after values are reloaded ResetCache has to run before the Number
 * properties reflect the new values.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
namespace IxvoTran.Vsx;
/// <summary>
/// Stores state for the Geometry and GeometryOperator classes.
/// </summary>
public class GeometryStorage
{
	/// <summary>
	/// Lazily filled caches for the six Number properties; null means the value has not been
	/// evaluated since the last ResetCache.
	/// </summary>
	private double? firstNumber;
	private double? secondNumber;
	private double? thirdNumber;
	private double? fourthNumber;
	private double? fifthNumber;
	private double? sixthNumber;
	/// <summary>
	/// Raw operands as read from XML or binary, passed to the context for evaluation; ARaw exposes
	/// the third one without evaluating it.
	/// </summary>
	private object firstValue;
	private object secondValue;
	private object thirdValue;
	private object fourthValue;
	private object fifthValue;
	private object sixthValue;
	/// <summary>
	/// Evaluator for all six values; CloneStorage gives the copy the new owner's context instead of
	/// this one.
	/// </summary>
	private GeometryContext context;
	internal GeometryStorage(GeometryContext context)
    {
        this.context = context;
    }
    public override string ToString()
    {
        // Formats the runtime type name from object.ToString followed by the six raw values, not
        // the evaluated numbers.
        return string.Format(ResourceStrings.GetString(29199), new object[]{base.ToString(), firstValue, secondValue, thirdValue, fourthValue, fifthValue, sixthValue});
    }
    internal virtual GeometryStorage CloneStorage(GeometryContext newContext)
    {
        // The copy gets the new context and empty caches, so its numbers are evaluated against
        // newContext on first read.
        var copy = new GeometryStorage(newContext);
        copy.CopyFrom(this);
        return copy;
    }
    internal void CopyFrom(GeometryStorage source)
    {
        // Only raw values are copied, each passed through ResolveValue; the target's cached
        // numbers are left as they were.
        firstValue = ModelUtils.ResolveValue(source.firstValue);
        secondValue = ModelUtils.ResolveValue(source.secondValue);
        thirdValue = ModelUtils.ResolveValue(source.thirdValue);
        fourthValue = ModelUtils.ResolveValue(source.fourthValue);
        fifthValue = ModelUtils.ResolveValue(source.fifthValue);
        sixthValue = ModelUtils.ResolveValue(source.sixthValue);
    }
    internal virtual void ReadValuesFromXml(XmlElement element, XmlNamespaceManager namespaceManager)
    {
        // Children are matched by element name. A child with an unknown name is ignored and leaves
        // its field unchanged, and a repeated name overwrites, so the last one wins.
        foreach (XmlElement child in element.ChildNodes)
        {
            var name = child.Name;
            if (name == ResourceStrings.GetString(29427))
            {
                firstValue = ModelUtils.ParseXmlNode(child);
            }
            else if (name == ResourceStrings.GetString(29345))
            {
                secondValue = ModelUtils.ParseXmlNode(child);
            }
            else if (name == ResourceStrings.GetString(29351))
            {
                thirdValue = ModelUtils.ParseXmlNode(child);
            }
            else if (name == ResourceStrings.GetString(29362))
            {
                fourthValue = ModelUtils.ParseXmlNode(child);
            }
            else if (name == ResourceStrings.GetString(29613))
            {
                fifthValue = ModelUtils.ParseXmlNode(child);
            }
            else if (name == ResourceStrings.GetString(29603))
            {
                sixthValue = ModelUtils.ParseXmlNode(child);
            }
        }
    }
    internal void WriteValuesToXml(XmlElement element)
    {
        // The base XmlName returns an empty string, so plain storage gets no type attribute; only
        // subclasses that override it add one.
        var typeName = XmlName();
        if (!string.IsNullOrEmpty(typeName))
        {
            element.SetAttribute(ResourceStrings.GetString(28771), typeName);
        }
        
        // Values are written in fixed first-to-sixth order, each under its own name.
        ModelUtils.WriteXmlValue(element, ResourceStrings.GetString(28751), firstValue);
        ModelUtils.WriteXmlValue(element, ResourceStrings.GetString(28758), secondValue);
        ModelUtils.WriteXmlValue(element, ResourceStrings.GetString(30299), thirdValue);
        ModelUtils.WriteXmlValue(element, ResourceStrings.GetString(29985), fourthValue);
        ModelUtils.WriteXmlValue(element, ResourceStrings.GetString(30012), fifthValue);
        ModelUtils.WriteXmlValue(element, ResourceStrings.GetString(29972), sixthValue);
    }
    internal virtual string XmlName()
    {
        return string.Empty;
    }
    internal void LoadValuesFromAttributes(XmlElement element)
    {
        // Every field is reassigned here from whatever SelectXmlValue returns for its name, unlike
        // ReadValuesFromXml, which only touches matched children.
        firstValue = ModelUtils.SelectXmlValue(element, ResourceStrings.GetString(30081));
        secondValue = ModelUtils.SelectXmlValue(element, ResourceStrings.GetString(30096));
        thirdValue = ModelUtils.SelectXmlValue(element, ResourceStrings.GetString(30102));
        fourthValue = ModelUtils.SelectXmlValue(element, ResourceStrings.GetString(30100));
        fifthValue = ModelUtils.SelectXmlValue(element, ResourceStrings.GetString(31338));
        sixthValue = ModelUtils.SelectXmlValue(element, ResourceStrings.GetString(31341));
    }
    internal void WriteBinary(BinaryWriter writer)
    {
        // The tag from WriteTag comes before the six values; ReadBinary reads no tag, so whatever
        // an override writes has to be consumed before ReadBinary runs.
        WriteTag(writer);
        ModelUtils.WriteValue(writer, firstValue);
        ModelUtils.WriteValue(writer, secondValue);
        ModelUtils.WriteValue(writer, thirdValue);
        ModelUtils.WriteValue(writer, fourthValue);
        ModelUtils.WriteValue(writer, fifthValue);
        ModelUtils.WriteValue(writer, sixthValue);
    }
    internal virtual void WriteTag(BinaryWriter writer)
    {
    }
    internal void ReadBinary(BinaryReader reader, int version)
    {
        // Reads in the same order WriteBinary writes; version is not consulted.
        firstValue = ModelUtils.ReadValue(reader);
        secondValue = ModelUtils.ReadValue(reader);
        thirdValue = ModelUtils.ReadValue(reader);
        fourthValue = ModelUtils.ReadValue(reader);
        fifthValue = ModelUtils.ReadValue(reader);
        sixthValue = ModelUtils.ReadValue(reader);
    }
    /// <summary>
    /// Clears only this object's cached doubles; the raw values and any Formula caches are
    /// untouched, and ReleaseValues handles the latter.
    /// </summary>
    internal virtual void ResetCache()
    {
        firstNumber = null;
        secondNumber = null;
        thirdNumber = null;
        fourthNumber = null;
        fifthNumber = null;
        sixthNumber = null;
    }
    internal void ReleaseValues()
    {
        // Only Formula values hold caches to reset; other values are skipped.
        if (firstValue is Formula firstFormula)
        {
            firstFormula.ResetCache();
        }
        
        if (secondValue is Formula secondFormula)
        {
            secondFormula.ResetCache();
        }
        
        if (thirdValue is Formula thirdFormula)
        {
            thirdFormula.ResetCache();
        }
        
        if (fourthValue is Formula fourthFormula)
        {
            fourthFormula.ResetCache();
        }
        
        if (fifthValue is Formula fifthFormula)
        {
            fifthFormula.ResetCache();
        }
        
        if (sixthValue is Formula sixthFormula)
        {
            sixthFormula.ResetCache();
        }
    }
    internal object GetElementValue(string name)
    {
        // ToUpper uses the current culture, so matching ignores case under that culture; a null
        // name throws before any comparison.
        var upperName = name.ToUpper();
        if (upperName == ResourceStrings.GetString(30878))
        {
            // Each match reads through its Number property, so a lookup evaluates and caches that
            // value; an unmatched name returns null.
            return FirstNumber;
        }
        if (upperName == ResourceStrings.GetString(30876))
        {
            return SecondNumber;
        }
        if (upperName == ResourceStrings.GetString(30866))
        {
            return ThirdNumber;
        }
        if (upperName == ResourceStrings.GetString(30864))
        {
            return FourthNumber;
        }
        if (upperName == ResourceStrings.GetString(30870))
        {
            return FifthNumber;
        }
        if (upperName == ResourceStrings.GetString(30868))
        {
            return SixthNumber;
        }
        return null;
    }
    public double FirstNumber
    {
        get
        {
            if (!firstNumber.HasValue)
            {
                firstNumber = Convert.ToDouble(context.Evaluate(firstValue), CultureInfo.InvariantCulture);
            }
            
            return firstNumber.Value;
        }
        
    }
    public double SecondNumber
    {
        get
        {
            if (!secondNumber.HasValue)
            {
                secondNumber = Convert.ToDouble(context.Evaluate(secondValue), CultureInfo.InvariantCulture);
            }
            
            return secondNumber.Value;
        }
        
    }
    public double ThirdNumber
    {
        get
        {
            if (!thirdNumber.HasValue)
            {
                thirdNumber = Convert.ToDouble(context.Evaluate(thirdValue), CultureInfo.InvariantCulture);
            }
            
            return thirdNumber.Value;
        }
        
    }
    /// <summary>
    /// Gives the unevaluated third value for callers that need the raw operand rather than its
    /// number.
    /// </summary>
    internal object ARaw => thirdValue;
    public double FourthNumber
    {
        get
        {
            if (!fourthNumber.HasValue)
            {
                fourthNumber = Convert.ToDouble(context.Evaluate(fourthValue), CultureInfo.InvariantCulture);
            }
            
            return fourthNumber.Value;
        }
        
    }
    public double FifthNumber
    {
        get
        {
            if (!fifthNumber.HasValue)
            {
                fifthNumber = Convert.ToDouble(context.Evaluate(fifthValue), CultureInfo.InvariantCulture);
            }
            
            return fifthNumber.Value;
        }
        
    }
    public double SixthNumber
    {
        get
        {
            if (!sixthNumber.HasValue)
            {
                sixthNumber = Convert.ToDouble(context.Evaluate(sixthValue), CultureInfo.InvariantCulture);
            }
            
            return sixthNumber.Value;
        }
        
    }
    /// <summary>
    /// Exposes the same context the Number properties evaluate with.
    /// </summary>
    internal GeometryContext Evaluator => context;
}
