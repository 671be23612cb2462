/*
 * Keeps PdfFont objects keyed by name and can write itself to XML and read itself back. Lookups
 * return Clone() of an entry, and unknown names fall back to one fixed default entry. In XML, each
 * entry is an element that holds a key element and a value element. RECT is a plain integer
 * rectangle.
 */
using System.Collections.Generic;


using System.Xml;
using System.Xml.Serialization;

namespace IxvoTran.Pdf.Silverlight
{
  [XmlRoot("RECT")]
  public struct RECT
  {
    public int left;
    public int top;
    public int right;
    public int bottom;

    public RECT (int x1, int y1, int x2, int y2)
    {
      left = x1;
      top =  y1;
      right = x2;
      bottom = y2;
    }

    /// <summary>
    /// Width and Height are computed, for example left 10 and right 50 give a Width of 40, so they
    /// are kept out of the XML.
    /// </summary>
    [XmlIgnore()]
    public int Width { get { return right - left; } }
    [XmlIgnore()]
    public int Height { get { return bottom - top; } }
    
  }

  [XmlRoot("FontCache")]
  public class PdfFontCache : System.Collections.Generic.Dictionary<string, PdfFont>, IXmlSerializable
  {
    public PdfFontCache() : base() {  }


    public new PdfFont this[string Name]
    {
      get
      {
        
        // If the fallback key is missing too, the base Dictionary indexer throws
        // KeyNotFoundException.
        if (!base.ContainsKey(Name))
          return (base[App.Pdf.StringPool.ReadString(3876)] as PdfFont).Clone();
        else
          return (base[Name] as PdfFont).Clone();
        
      }
    }

    /// <summary>
    /// The key comes from font.FontName. A second font with the same name makes Dictionary.Add
    /// throw ArgumentException.
    /// </summary>
    public void Add(PdfFont font)
    {
      base.Add(font.FontName, font );
    }

    #region IXmlSerializable Members

    public System.Xml.Schema.XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(System.Xml.XmlReader reader)
    {

      XmlSerializer keySerializer = new XmlSerializer(typeof(string));
      XmlSerializer fontSerializer = new XmlSerializer(typeof(PdfFont));

      // This is read before Read() moves on. An empty element has no entries and no end tag, so
      // the method stops once that element is consumed.
      bool SimpleType = reader.IsEmptyElement;

      reader.Read();
      if (SimpleType) return;

      while (reader.NodeType != XmlNodeType.EndElement)
      {
        reader.ReadStartElement(App.Pdf.StringPool.ReadString(3887));

        reader.ReadStartElement(App.Pdf.StringPool.ReadString(3896));
        string key = keySerializer.Deserialize(reader) as string;
        reader.ReadEndElement();

        reader.ReadStartElement(App.Pdf.StringPool.ReadString(3903));
        PdfFont value = fontSerializer.Deserialize(reader) as PdfFont;
        reader.ReadEndElement();

        this.Add(key, value);
        reader.ReadEndElement();
        // MoveToContent skips whitespace, so the loop test sees the next entry or the closing tag.
        reader.MoveToContent();
      }
      // Consumes the cache's own end element.
      reader.ReadEndElement();


    }

    public void WriteXml(System.Xml.XmlWriter writer)
    {
      XmlSerializer keySerializer = new XmlSerializer(typeof(string));
      XmlSerializer fontSerializer = new XmlSerializer(typeof(PdfFont));


      foreach (var key in this.Keys)
      {
        writer.WriteStartElement(App.Pdf.StringPool.ReadString(3887));

        writer.WriteStartElement(App.Pdf.StringPool.ReadString(3896));
        keySerializer.Serialize(writer, key);
        writer.WriteEndElement();

        writer.WriteStartElement(App.Pdf.StringPool.ReadString(3903));
        // Uses base[key] to get the stored instance rather than the cloning indexer.
        fontSerializer.Serialize(writer, base[key]);
        writer.WriteEndElement();

        writer.WriteEndElement();
      }
    }
    #endregion
  }
}
