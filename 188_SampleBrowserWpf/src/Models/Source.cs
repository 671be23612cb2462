/*
 * Models one source link read from XML, with the language attribute and the path text, plus two
 * indices filled in after loading.
 */
using System.Xml.Serialization;

namespace SampleBrowser.Wpf.Models
{
    public class Source
    {
        [XmlAttribute("language")] public string Language { get; set; }

        [XmlText] public string Path { get; set; }

        public string LanguageViewModel => "↓ " + Language;

        public int SampleIndex { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// Gives a tag such as "2-0", which the samples view splits back into the sample index and
        /// the source index.
        /// </summary>
        public string Tag => SampleIndex + "-" + Index;
    }
}
