/*
 * Describes label text styling as plain values: font family, style, weight and stretch as names, a
 * size, four decoration flags and a color. Every setter raises a change notification. The
 * constructor assigns its defaults through those setters, so the notifications already fire while
 * the object is being built. TextDecorations is a derived, unserialized string built from the four
 * flags, so each flag setter also raises a notification for it.
 */
using System.Text;
using System.Windows.Media;
using System.Xml.Serialization;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.Domain.GanttOptions
{
    public class FontStyleOptions : ChildAwareObservableObject
    {
        /// <summary>
        /// Style, weight and stretch are kept as names such as Normal, not as typed font values.
        /// </summary>
        private string _fontFamily;
        private string _fontStyle;
        private string _fontWeight;
        private string _fontStretch;
        private double _fontSize;
        private bool _textDecorationUnderline;
        private bool _textDecorationBaseline;
        private bool _textDecorationStrikethrough;
        private bool _textDecorationOverline;
        private Brush _textColor;

        /// <summary>
        /// The defaults are Arial, Normal style, weight and stretch, size 10 and black text. The
        /// decoration flags keep their false default, so TextDecorations starts empty.
        /// </summary>
        public FontStyleOptions()
        {
            FontFamily = "Arial";
            FontStyle = "Normal";
            FontWeight = "Normal";
            FontStretch = "Normal";
            FontSize = 10;
            TextColor = Brushes.Black;
        }

        public string FontFamily
        {
            get
            {
                return _fontFamily;
            }
            set
            {
                _fontFamily = value;
                RaisePropertyChanged("FontFamily");
            }
        }

        public string FontStyle
        {
            get
            {
                return _fontStyle;
            }

            set
            {
                _fontStyle = value;
                RaisePropertyChanged("FontStyle");
            }
        }

        public string FontWeight
        {
            get
            {
                return _fontWeight;
            }
            set
            {
                _fontWeight = value;
                RaisePropertyChanged("FontWeight");
            }
        }

        public string FontStretch
        {
            get
            {
                return _fontStretch;
            }
            set
            {
                _fontStretch = value;
                RaisePropertyChanged("FontStretch");
            }
        }

        public double FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                _fontSize = value;
                RaisePropertyChanged("FontSize");
            }
        }

        public bool TextDecorationUnderline
        {
            get
            {
                return _textDecorationUnderline;
            }
            set
            {
                _textDecorationUnderline = value;
                RaisePropertyChanged("TextDecorationUnderline");
                // TextDecorations is computed from the flags and has no setter, so its
                // notification must be raised by hand whenever any flag changes, as all four flag
                // setters do.
                RaisePropertyChanged("TextDecorations");
            }
        }

        public bool TextDecorationBaseline
        {
            get
            {
                return _textDecorationBaseline;
            }
            set
            {
                _textDecorationBaseline = value;
                RaisePropertyChanged("TextDecorationBaseline");
                RaisePropertyChanged("TextDecorations");
            }
        }

        public bool TextDecorationStrikethrough
        {
            get
            {
                return _textDecorationStrikethrough;
            }
            set
            {
                _textDecorationStrikethrough = value;
                RaisePropertyChanged("TextDecorationStrikethrough");
                RaisePropertyChanged("TextDecorations");
            }
        }

        public bool TextDecorationOverline
        {
            get
            {
                return _textDecorationOverline;
            }
            set
            {
                _textDecorationOverline = value;
                RaisePropertyChanged("TextDecorationOverline");
                RaisePropertyChanged("TextDecorations");
            }
        }

        public Brush TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                _textColor = value;
                RaisePropertyChanged("TextColor");
            }
        }

        /// <summary>
        /// Not serialized, because it is rebuilt from the four serialized flags.
        /// </summary>
        [XmlIgnore]
        public string TextDecorations
        {
            get
            {
                // Each set flag is appended with a trailing comma, in the fixed order Underline,
                // Baseline, Strikethrough, Overline.
                var sb = new StringBuilder();

                if (TextDecorationUnderline)
                {
                    sb.Append("Underline,");
                }

                if (TextDecorationBaseline)
                {
                    sb.Append("Baseline,");
                }

                if (TextDecorationStrikethrough)
                {
                    sb.Append("Strikethrough,");
                }

                if (TextDecorationOverline)
                {
                    sb.Append("Overline,");
                }

                // Drops the final comma when anything was appended. With Underline and Overline
                // set the result is "Underline,Overline"; with no flags set it is an empty string,
                // never null.
                return sb.ToString().Length > 0 ? sb.ToString().Remove(sb.ToString().Length - 1) : sb.ToString();
            }
        }
    }
}
