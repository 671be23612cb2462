using System;
using System.Xml.Linq;

namespace IxvoTran.Excel.Wpf;

/// <summary>
/// Represents a run of formatted text with same settings, that
/// forms RichText.
/// </summary>
public class RichTextRun : Text
{
    private RunProperties runProperties;

    /// <summary>
    /// Initializes a new instance of the RichTextRun class.
    /// </summary>
    public RichTextRun()
    {
    }

    /// <summary>
    /// Gets the has code of this instance.
    /// </summary>
    /// <returns>Hash code of this instance.</returns>
    public override int GetHashCode()
    {
        // Runs with equal properties hash the same, which matches Equals. The text is left out of
        // the hash, so runs that differ only in text still collide.
        if (this.RunProperties != null)
            return this.RunProperties.GetHashCode();
        return base.GetHashCode();
    }

    /// <summary>
    /// Determines whether a specified instance equals the current object instance.
    /// </summary>
    /// <param name="obj">Checked object for equality.</param>
    /// <returns><b>true</b> if equal; otherwise returns <b>false</b>.</returns>
    public override bool Equals(object obj)
    {
        RichTextRun r = obj as RichTextRun;
        if (r == null)
            return false;

        // Two runs are equal only when both have no properties, or both have equal properties, and
        // the base Text comparison also matches.
        if (this.RunProperties == null)
        {
            if (r.RunProperties != null)
                return false;
        }
        else
        {
            if (r.RunProperties == null)
                return false;

            if (!this.RunProperties.Equals(r.RunProperties))
                return false;
        }

        return base.Equals(obj);
    }

    internal override XElement AppendXml(XElement richText, WriteContext state)
    {
        return AppendXml(richText, XmlNamespaces.Main + "r", state);
    }

    internal override XElement AppendXml(XElement parent, XName wrapper, WriteContext state)
    {
        XElement run = new XElement(wrapper);
        // Properties are written before the text element, so rPr comes before t inside the run.
        if (this.RunProperties != null)
            this.RunProperties.ToXml(run, state);
        base.AppendXml(run, XmlNamespaces.Main + "t", state);
        parent.Add(run);
        return run;
    }

    /// <summary>
    /// Gets or sets 'RunProperties' property.
    /// Formatting properties of this run of RichText.
    /// </summary>
    public RunProperties RunProperties
    {
        get
        {
            return runProperties;
        }
        set
        {
            runProperties = value;
        }
    }
}
