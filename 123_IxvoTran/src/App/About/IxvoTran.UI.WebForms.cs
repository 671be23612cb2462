/*
 * Builds the markup for a hue/saturation colour palette control in ASP.NET Web Forms. Every
 * literal it uses, such as ids, CSS classes, labels and width suffixes, is read by offset from a
 * byte blob that StringPool loads once from an embedded resource. Palette is the base control: it
 * turns off view state, stores a fallback flag and a width set through Configure, and turns that
 * width into a CSS width string in GetWidth. HueSaturationBase adds a vertical PaletteSlider and
 * renders a table with the slider, HSV inputs and RGB inputs, taking its range, labels and classes
 * from abstract members. HsvPalette supplies those members for a 0–359 slider.
 */
namespace App.About {
  using System;
  using System.Reflection;
  using System.IO;
  using System.Security;
  [SecuritySafeCritical]
  internal class StringPool
  {
    /// <summary>
    /// The static constructor fills this once, and every ReadString offset indexes into it, so
    /// those offsets only hold for this exact blob.
    /// </summary>
    internal static readonly byte[] StringBlob;
    static StringPool()
    {
      if (StringBlob == null)
      {
        // The resource name is decoded from Base64 as UTF-8 and looked up in the executing
        // assembly. The bytes come from ResourceDecryptor.ReadWithFallback, called with 97.
        string d = "TWluZEZ1c2lvbi5VSS5XZWJGb3JtcyQ="; byte[] e = System.Convert.FromBase64String(d); d = System.Text.Encoding.UTF8.GetString(e,0,e.Length); Stream f=System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(d);StringBlob=ResourceDecryptor.ReadWithFallback(97L,f);
      }
    }
    /// <summary>
    /// Reads a length-prefixed UTF-16 string at a byte offset. If the first byte's top bit is
    /// clear, that byte is the length (0–127). Top bits 10 give a 14-bit length over two bytes, and
    /// top bits 11 give a 30-bit length over four bytes. For example, 0x85 0x10 gives
    /// (0x05&lt;&lt;8)|0x10 = 1296 bytes, which is 648 characters starting at offset+2.
    /// </summary>
    internal static string ReadString(int offset)
    {
      int length=0;
      if((StringBlob[offset]&0x80)==0)
      {
        length=StringBlob[offset];
        offset++;
      }
      else if((StringBlob[offset]&0x40)==0)
      {
        length=(StringBlob[offset]&~0x80)<<8;
        length|=StringBlob[offset+1];
        offset+=2;
      }
      else
      {
        length=(StringBlob[offset]&~0xC0)<<24;
        length|=StringBlob[offset+1]<<16;
        length|=StringBlob[offset+2]<<8;
        length|=StringBlob[offset+3];
        offset+=4;
      }
      // A zero length returns the empty string without reading past the prefix.
      if(length<1) return string.Empty;
      // The length counts bytes, not characters, because Encoding.Unicode decodes little-endian
      // two-byte units.
      string text=System.Text.Encoding.Unicode.GetString(StringBlob,offset,length);
      // Interning makes repeated reads of the same offset return one shared instance.
      return string.Intern(text);
    }
  }
}
namespace IxvoTran.UI.WebForms {
  using System.Xml.Schema;
  using System.Drawing;
  using System.Drawing.Text;
  using System;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Web;
  using System.Web.UI;
  using System.Web.UI.WebControls;
  using IxvoTran.Common.WebForms;
  using App.About;
  /// <summary>
  /// Base palette control whose Render writes nothing, so subclasses emit the markup; GetWidth
  /// depends on state passed in through Configure.
  /// </summary>
  internal abstract class Palette : CompositeControl
  {
    private bool isFallback;
    private Unit colorPickerWidth;
    protected abstract string ClientScript{get;}
    protected override void Render(System.Web.UI.HtmlTextWriter writer){}
    /// <summary>
    /// The getter always returns false; the setter still passes the value to the base, which stores
    /// it but never reports it.
    /// </summary>
    public override bool EnableViewState
    {
      get
      {
        return false; 
      }
      set
      {
        base.EnableViewState = value;
      }
    }
    /// <summary>
    /// Smallest pixel width GetWidth will produce; HsvPalette raises it to 200.
    /// </summary>
    internal virtual int MaxPixelWidth
    {
      get
      {
        return 128;
      }
    }
    /// <summary>
    /// Sets the two fields GetWidth reads. Until this is called, isFallback is false, so GetWidth
    /// returns the auto string.
    /// </summary>
    internal virtual void Configure(bool fallback, Unit width)
    {
      isFallback = fallback;
      colorPickerWidth = width;
    }
    /// <summary>
    /// Overload for callers that only need the string; the pixel width and auto flag go into locals
    /// and are dropped.
    /// </summary>
    protected string GetWidth()
    {
      double d = 0;
      bool e = false;
      return GetWidth(ref d, ref e);
    }
    /// <summary>
    /// Returns a CSS width string and may set pixelWidth and isAuto. Branches that don't assign a
    /// ref argument leave the caller's value as it was, so callers should initialise both. d and e
    /// are 96 pixels and 72 points per inch.
    /// </summary>
    internal string GetWidth(ref double pixelWidth, ref bool isAuto)
    {
      if(!isFallback)
      {
        isAuto = true;
        return StringPool.ReadString(7162);
      }
      int d = 96;
      int e = 72;
      double f = colorPickerWidth.Value;
      UnitType g = colorPickerWidth.Type;
      switch(g)
      {
        case UnitType.Pixel:
          // Example: 100 pixels with the 128 floor gives Math.Max(128,100) = 128 plus the suffix
          // string; pixelWidth is not assigned here.
          return Math.Max(MaxPixelWidth,f)+StringPool.ReadString(2449);

        case UnitType.Pica:
          // A pica is 12 points, so 10 picas is 10*12/72*96 = 160, minus 10 = 150. Because 128 <
          // 150, the auto string is returned and pixelWidth stays unchanged; only widths at or
          // below the floor get pixelWidth set to the floor.
          double h = f * 12/e*d;
          h -= 10;
          if(MaxPixelWidth<h) return StringPool.ReadString(7162);
          pixelWidth = MaxPixelWidth;
          return MaxPixelWidth + StringPool.ReadString(2449);

        case UnitType.Point:
          isAuto = false;
          // Example: 90 points is 90/72*96 = 120, minus 10 = 110, so pixelWidth becomes
          // Math.Max(128,110) = 128.
          double i = f /e*d;
          i -= 10;
          pixelWidth = Math.Max(MaxPixelWidth,i);
          return pixelWidth+StringPool.ReadString(2449);

        case UnitType.Percentage:
          // The percentage value is ignored, and the result is the floor width plus the suffix.
          return MaxPixelWidth + StringPool.ReadString(2449);

        case UnitType.Inch:
        case UnitType.Mm:
        case UnitType.Cm:
          // Converts to millimetres first (centimetres ×10, inches ×25.4, millimetres unchanged),
          // then to pixels at 96 per 25.4 mm.
          f *= (colorPickerWidth.Type == UnitType.Cm ? 10 : 1);
          f *= (colorPickerWidth.Type == UnitType.Inch ? 25.4 : 1);
          f = f / 25.4 * d;
          // Example: 2 cm is 20 mm, about 75.6 pixels, which is below 128, so the floor is used. 5
          // cm is about 189 pixels, so pixelWidth becomes 189/18 ≈ 10.5 and the unit's own text is
          // returned.
          if(f<MaxPixelWidth)
          {
            pixelWidth = MaxPixelWidth;
            return MaxPixelWidth + StringPool.ReadString(2449);
          }
          pixelWidth = f / 18;
          return colorPickerWidth.ToString();

        // Any other unit, such as Em or Ex, falls back to the auto string with isAuto set.
        default:
          isAuto = true;
          return StringPool.ReadString(7162);
      }
    }
    internal bool IsFallback
    {
      get
      {
        return isFallback;
      }
    }
  }
}
namespace IxvoTran.UI.WebForms {
  using System.Xml.Schema;
  using System.Drawing;
  using System.Drawing.Text;
  using System;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Web;
  using System.Web.UI;
  using System.Web.UI.WebControls;
  using IxvoTran.Common.WebForms;
  using App.About;
  /// <summary>
  /// Lays the palette out as a table and leaves range, labels, CSS classes and container width to
  /// subclasses.
  /// </summary>
  internal abstract class HueSaturationBase : Palette
  {
    private PaletteSlider hsvSlider;
    protected abstract string SliderLabel{get;}
    protected abstract string SliderCaption{get;}
    protected abstract int MinimumValue{get;}
    protected abstract int MaximumValue{get;}
    protected abstract int DefaultValue{get;}
    protected abstract string ContainerCssClass{get;}
    protected abstract string SliderCssClass{get;}
    protected abstract string ContainerWidth{get;}
    /// <summary>
    /// Builds the slider from the subclass's minimum, maximum, default and class. hsvSlider is
    /// assigned only here, so Render needs this to have run first.
    /// </summary>
    protected override void CreateChildControls()
    {
      base.CreateChildControls();
      hsvSlider = new PaletteSlider(MinimumValue, 
        MaximumValue, DefaultValue,SliderCssClass);
      hsvSlider.ID = StringPool.ReadString(7171);
      hsvSlider.Orientation = Orientation.Vertical;
      Controls.Add(hsvSlider);          
    }
    protected override void Render(System.Web.UI.HtmlTextWriter writer)
    {
      // Palette.Render writes nothing, so this adds no output before the table.
      base.Render(writer);
      writer.AddAttribute(StringPool.ReadString(7190),StringPool.ReadString(7213));
      writer.AddAttribute(StringPool.ReadString(7220),StringPool.ReadString(7213));
      writer.AddAttribute(HtmlTextWriterAttribute.Id,ClientID);
      writer.AddAttribute(HtmlTextWriterAttribute.Class,StringPool.ReadString(7243));
      writer.AddStyleAttribute(HtmlTextWriterStyle.Width,ContainerWidth);
      writer.RenderBeginTag(HtmlTextWriterTag.Table);
      writer.RenderBeginTag(HtmlTextWriterTag.Tr);
      writer.AddAttribute(StringPool.ReadString(7258),StringPool.ReadString(7273));
      writer.AddStyleAttribute(HtmlTextWriterStyle.Padding,StringPool.ReadString(7276));
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      // The pool strings are format patterns. The ids below embed ClientID, so each control
      // instance gets its own client-side element ids.
      writer.AddAttribute(HtmlTextWriterAttribute.Class, 
        String.Format(StringPool.ReadString(7307),ContainerCssClass));
      writer.RenderBeginTag(HtmlTextWriterTag.Div);
      writer.AddAttribute(HtmlTextWriterAttribute.Id,
        String.Format(StringPool.ReadString(7364),ClientID));
      writer.AddAttribute(HtmlTextWriterAttribute.Class,ContainerCssClass);
      writer.AddAttribute(StringPool.ReadString(7405),StringPool.ReadString(7430));
      writer.RenderBeginTag(HtmlTextWriterTag.Div);
      writer.AddAttribute(HtmlTextWriterAttribute.Id,
        string.Format(StringPool.ReadString(7435),ClientID));
      writer.AddAttribute(HtmlTextWriterAttribute.Class,StringPool.ReadString(7476));
      writer.AddAttribute(StringPool.ReadString(7405),StringPool.ReadString(7430));
      writer.RenderBeginTag(HtmlTextWriterTag.Div);
      writer.RenderEndTag();
      writer.RenderEndTag(); 
      writer.RenderEndTag();
      writer.RenderEndTag();
      writer.AddAttribute(StringPool.ReadString(7258),StringPool.ReadString(7273));
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      // In design mode the slider cell is written empty.
      if(!DesignMode) 
      {
        hsvSlider.RenderControl(writer);
      }
      writer.RenderEndTag();
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      RenderHsvTable(writer);
      writer.RenderEndTag();
      writer.RenderEndTag();
      writer.RenderBeginTag(HtmlTextWriterTag.Tr);
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      RenderRgbTable(writer);
      writer.RenderEndTag();
      writer.RenderEndTag();
      writer.RenderEndTag();
    }
    /// <summary>
    /// Writes three label/input rows: the first input is followed by a degree sign, the second by a
    /// percent sign, and the third is labelled and captioned by the subclass. Each input id is
    /// ClientID plus a fixed suffix.
    /// </summary>
    private void RenderHsvTable(HtmlTextWriter writer)
    {
      writer.RenderBeginTag(HtmlTextWriterTag.Table);
      writer.RenderBeginTag(HtmlTextWriterTag.Tr); 
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      writer.Write(StringPool.ReadString(7511));
      writer.RenderEndTag();
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      RenderInput(writer,ClientID+StringPool.ReadString(7514),StringPool.ReadString(7543),StringPool.ReadString(3580));
      writer.Write('°');
      writer.RenderEndTag();
      writer.RenderEndTag(); 
      writer.RenderBeginTag(HtmlTextWriterTag.Tr); 
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      writer.AddAttribute(StringPool.ReadString(7405),StringPool.ReadString(7430));
      writer.Write(StringPool.ReadString(7562));
      writer.RenderEndTag();
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      RenderInput(writer,ClientID+StringPool.ReadString(7565),StringPool.ReadString(7543),StringPool.ReadString(3580));
      writer.AddAttribute(StringPool.ReadString(7405),StringPool.ReadString(7430));
      writer.Write('%');
      writer.RenderEndTag();
      writer.RenderEndTag();
      writer.RenderBeginTag(HtmlTextWriterTag.Tr);
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      writer.Write(SliderLabel);
      writer.RenderEndTag(); 
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      RenderInput(writer,ClientID+StringPool.ReadString(7608)
        ,StringPool.ReadString(7543),StringPool.ReadString(3580));
      writer.Write(SliderCaption);
      writer.RenderEndTag();
      writer.RenderEndTag();
      writer.RenderEndTag();
    }
    /// <summary>
    /// Reads the shared input class and type once, then writes three rows whose ids are ClientID
    /// plus a different suffix each.
    /// </summary>
    private void RenderRgbTable(HtmlTextWriter writer)
    {
      string inputClass = StringPool.ReadString(7543);
      string inputType = StringPool.ReadString(3580);
      writer.RenderBeginTag(HtmlTextWriterTag.Table);
      RenderRgbRow(writer, StringPool.ReadString(7651), ClientID + StringPool.ReadString(7654), inputClass, inputType);
      RenderRgbRow(writer, StringPool.ReadString(7683), ClientID + StringPool.ReadString(7686), inputClass, inputType);
      RenderRgbRow(writer, StringPool.ReadString(7719), ClientID + StringPool.ReadString(7722), inputClass, inputType);
      writer.RenderEndTag();
    }
    private void RenderRgbRow(HtmlTextWriter writer, string label, string id, string cssClass, string type)
    {
      writer.RenderBeginTag(HtmlTextWriterTag.Tr);
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      writer.Write(label);
      writer.RenderEndTag();
      writer.RenderBeginTag(HtmlTextWriterTag.Td);
      RenderInput(writer, id, cssClass, type);
      writer.RenderEndTag();
      writer.RenderEndTag();
    }
    /// <summary>
    /// AddAttribute queues attributes for the next RenderBeginTag, so id, class and type are added
    /// just before the Input tag to land on it. The tag is then closed at once with no content.
    /// </summary>
    private void RenderInput(System.Web.UI.HtmlTextWriter writer,string id,
      string cssClass,string type)
    {
      writer.AddAttribute(HtmlTextWriterAttribute.Id,id);
      writer.AddAttribute(HtmlTextWriterAttribute.Class,cssClass);
      writer.AddAttribute(HtmlTextWriterAttribute.Type,type);
      writer.RenderBeginTag(HtmlTextWriterTag.Input);
      writer.RenderEndTag();
    }
  }
  /// <summary>
  /// Kept out of the designer toolbox. Configures a slider from 0 to 359, starting at 0.
  /// </summary>
  [ToolboxItem(false)]
  internal class HsvPalette : HueSaturationBase
  {
    protected override string SliderLabel
    {
      get
      {
        return StringPool.ReadString(7753);
      }
    }
    protected override string SliderCaption
    {
      get
      {
        return StringPool.ReadString(7756);
      }
    }
    protected override int MinimumValue
    {
      get
      {
        return 0;
      }
    }
    protected override int MaximumValue
    {
      get
      {
        return 359;
      }
    }
    protected override int DefaultValue
    {
      get
      {
        return 0;
      }
    }
    /// <summary>
    /// Formats a pool pattern with the parent's ClientID and a second pool string; Parent must be
    /// set when this is read, or the access throws.
    /// </summary>
    protected override string ClientScript
    {
      get
      {
        return string.Format(StringPool.ReadString(7759), Parent.ClientID,
          StringPool.ReadString(6673));
      }
    }
    protected override string ContainerCssClass
    {
      get
      {
        return StringPool.ReadString(7774);
      }
    }
    protected override string SliderCssClass
    {
      get
      {
        return StringPool.ReadString(7801);
      }
    }
    protected override string ContainerWidth
    {
      get
      {
        return StringPool.ReadString(7850);
      }
    }
    /// <summary>
    /// Raises the GetWidth floor from 128 to 200, so a 100-pixel width becomes 200 plus the suffix.
    /// </summary>
    internal override int MaxPixelWidth
    {
      get
      {
        return 200;
      }
    }
  }
}
