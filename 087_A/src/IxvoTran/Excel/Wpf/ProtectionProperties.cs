using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf;

/// <summary>
/// Holds collection of optional attributes with non-primitive types for representation of
/// protection state of a cell within a spreadsheet.
/// </summary>
public class ProtectionProperties
{
    private bool? isHidden;
    private bool? isLocked;

    /// <summary>
    /// Initializes a new instance of the ProtectionProperties class.
    /// </summary>
    public ProtectionProperties()
    {
    }

    /// <summary>
    /// Gets the hash code of the instance.
    /// </summary>
    /// <returns>Hash code of the instance.</returns>
    public override int GetHashCode()
    {
        // Shifting Locked keeps the pair (true, null) from hashing the same as (null, true).
        return this.Hidden.GetHashCode() ^ (Locked.GetHashCode() << 1);
    }

    /// <summary>
    /// Determines whether a specified instance equals the current object instance.
    /// Parameters need two instance of ProtectionProperties and compares their values.
    /// </summary>
    /// <param name="obj">Checked object for equality.</param>
    /// <returns><b>true</b> if equal; otherwise returns <b>false</b>.</returns>
    public override bool Equals(object obj)
    {
        ProtectionProperties pr = obj as ProtectionProperties;
        // Equality compares the two nullable flags only, so null (not set) is a different value
        // from false.
        if (pr == null)
            return false;

        return this.Hidden == pr.Hidden &&
            this.Locked == pr.Locked;
    }

    internal XElement AppendXml(XElement cellXf, WriteContext state)
    {
        return AppendXmlNamed(cellXf, XmlNamespaces.Main + "protection", state);
    }

    /// <summary>
    /// Empty flags still write an empty protection element, because the element is always added to
    /// cellXf.
    /// </summary>
    internal XElement AppendXmlNamed(XElement cellXf, XName wrapper, WriteContext state)
    {
        XElement protection = new XElement(wrapper);
        if (Hidden.HasValue)
            protection.Add(new XAttribute("hidden", Hidden.Value));
        if (Locked.HasValue)
            protection.Add(new XAttribute("locked", Locked.Value));
        cellXf.Add(protection);
        return protection;
    }

    /// <summary>
    /// Gets or sets 'Hidden' property.
    /// When true, formula will be hidden if the worksheet is
    /// protected. Default value is false.
    /// </summary>
    public bool? Hidden
    {
        get
        {
            return isHidden;
        }
        set
        {
            isHidden = value;
        }
    }

    /// <summary>
    /// Gets or sets 'Locked' property.
    /// When true, cell is locked if the worksheets is protected.
    /// Default value is true.
    /// </summary>
    public bool? Locked
    {
        get
        {
            return isLocked;
        }
        set
        {
            isLocked = value;
        }
    }
}
