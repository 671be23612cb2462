using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;


namespace IxvoTran.Spreadsheet
{
  /// <summary>
  /// Represents part of a rich text string with uniform text format.
  /// </summary>
  [Serializable]
  public class Run
  {
    /// <summary>
    /// Defines a new run.
    /// </summary>
    public Run()
    {
    }

    /// <summary>
    /// Returns the run text.
    /// </summary>
    public override string ToString()
    {
      // Returns null when Text was never set.
      return Text;
    }

    internal bool EqualFormat(Run run)
    {
      // Nullable values match only when both are unset or both hold equal values, so an unset
      // FontBold differs from false. Text is not compared, and a null run throws.
      if (FontName == run.FontName &&
        FontSize == run.FontSize &&
        FontBold == run.FontBold &&
        FontItalic == run.FontItalic &&
        FontUnderlined == run.FontUnderlined &&
        FontStrikeout == run.FontStrikeout &&
        Superscript == run.Superscript &&
        Subscript == run.Subscript &&
        Color == run.Color)
        return true;

      return false;
    }

    internal void Initialize(Dictionary<string, object> values)
    {
      foreach (string key in values.Keys)
      {
        // Unknown keys are ignored, and properties with no key keep their current values. A value
        // of the wrong type throws.
        if (key == "FontName")
          FontName = (string)values[key];
        else if (key == "FontSize")
          FontSize = (double)values[key];
        else if (key == "b")
          FontBold = (bool)values[key];
        else if (key == "i")
          FontItalic = (bool)values[key];
        else if (key == "u")
          FontUnderlined = (bool)values[key];
        else if (key == "s")
          FontStrikeout = (bool)values[key];
        else if (key == "Superscript")
          Superscript = (bool)values[key];
        else if (key == "Subscript")
          Subscript = (bool)values[key];
        else if (key == "Color")
          Color = (Color)values[key];
      }
    }

    internal System.Drawing.FontStyle FontStyle
    {
      get
      {
        System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
        // "== true" treats null like false, so unset and false both leave the flag off. For
        // example, bold true with italic unset gives Bold only.
        if (FontBold == true)
          style |= System.Drawing.FontStyle.Bold;
        if (FontItalic == true)
          style |= System.Drawing.FontStyle.Italic;
        if (FontUnderlined == true)
          style |= System.Drawing.FontStyle.Underline;
        if (FontStrikeout == true)
          style |= System.Drawing.FontStyle.Strikeout;

        return style;
      }
    }

    /// <summary>
    /// Gets the run text.
    /// </summary>
    public string Text
    {
      get;
      set;
    }

    /// <summary>
    /// Name of the run font.
    /// </summary>
    public string FontName
    {
      get;
      set;
    }

    /// <summary>
    /// Font size of the run.
    /// </summary>
    public double? FontSize
    {
      get;
      set;
    }

    /// <summary>
    /// Indicates whether the text is displayed bold.
    /// </summary>
    public bool? FontBold
    {
      get;
      set;
    }

    /// <summary>
    /// Indicates whether the text is displayed italic.
    /// </summary>
    public bool? FontItalic
    {
      get;
      set;
    }

    /// <summary>
    /// Indicates whether the text is displayed underlined.
    /// </summary>
    public bool? FontUnderlined
    {
      get;
      set;
    }

    /// <summary>
    /// Indicates whether the text is displayed in a strikeout font.
    /// </summary>
    public bool? FontStrikeout
    {
      get;
      set;
    }

    /// <summary>
    /// Indicates whether the text is displayed as super-positioned (in-line).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool? Superscript
    {
      get;
      set;
    }

    /// <summary>
    /// Indicates whether the text is displayed as subscript.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool? Subscript
    {
      get;
      set;
    }

    /// <summary>
    /// Color of the run text.
    /// </summary>
    public Color? Color
    {
      get;
      set;
    }

    internal bool IsPlain
    {
      get
      {
        // Only fully unset formatting counts as plain. An explicit false or a default size makes
        // the run non-plain. Text is ignored.
        if (FontName == null &&
            FontSize == null &&
            FontBold == null &&
            FontItalic == null &&
            FontUnderlined == null &&
            FontStrikeout == null &&
            Superscript == null &&
            Subscript == null &&
            Color == null)
        {
          return true;
        }

        return false;
      }
    }
  }
}
