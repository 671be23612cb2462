using System;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents the display information for a string.
    /// </summary>
    public class StringFormat : ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StringFormat"/> class.
        /// </summary>
        public StringFormat()
        { 
            // Only this constructor sets character trimming. The other constructors leave Trimming
            // at its enum default unless a source is copied.
            Trimming = StringTrimming.Character;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringFormat"/> class with the specified <see cref="StringFormatFlags"/> enumeration.
        /// </summary>
        /// <param name="flags">Formatting information for the <see cref="StringFormat"/>.</param>
        public StringFormat(StringFormatFlags flags)
        {
            // Only the flags are set here. Alignment, trimming and the other members keep their
            // type defaults, unlike with the parameterless constructor.
            FormatFlags = flags;
        }

        /// <summary>
        /// Initializes a new <see cref="StringFormat"/> object from the specified existing <see cref="StringFormat"/> object.
        /// </summary>
        /// <param name="sf">The <see cref="StringFormat"/> object from which to initialize the new StringFormat.</param>
        public StringFormat(StringFormat sf)
        {
            // A null source gives an instance with every member at its type default, without even
            // the character trimming of the parameterless constructor.
            if (sf == null)
                return;

            // All six properties are copied one by one. A property added to the class must also be
            // copied here, or copies silently lose it.
            Alignment = sf.Alignment;
            DigitSubstitutionLanguage = sf.DigitSubstitutionLanguage;
            FormatFlags = sf.FormatFlags;
            HotkeyPrefix = sf.HotkeyPrefix;
            LineAlignment = sf.LineAlignment;
            Trimming = sf.Trimming;
        }

        /// <summary>
        /// Gets the alignment.
        /// </summary>
        /// <value>The alignment.</value>
        public StringAlignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }
        StringAlignment alignment;

        /// <summary>
        /// Gets the digit substitution language.
        /// </summary>
        /// <value>The digit substitution language.</value>
        public int DigitSubstitutionLanguage
        {
            get { return digitSubstitutionLanguage; }
            set { digitSubstitutionLanguage = value; }
        }
        int digitSubstitutionLanguage;

        /// <summary>
        /// Gets the format flags.
        /// </summary>
        /// <value>The format flags.</value>
        public StringFormatFlags FormatFlags
        {
            get { return formatFlags; }
            set { formatFlags = value; }
        }
        StringFormatFlags formatFlags;

        /// <summary>
        /// Gets the hotkey prefix.
        /// </summary>
        /// <value>The hotkey prefix.</value>
        public HotkeyPrefix HotkeyPrefix
        {
            get { return hotkeyPrefix; }
            set { hotkeyPrefix = value; }
        }
        HotkeyPrefix hotkeyPrefix;

        /// <summary>
        /// Gets the line alignment.
        /// </summary>
        /// <value>The line alignment.</value>
        public StringAlignment LineAlignment
        {
            get { return lineAlignment; }
            set { lineAlignment = value; }
        }
        StringAlignment lineAlignment;

        /// <summary>
        /// Gets the trimming.
        /// </summary>
        /// <value>The trimming.</value>
        public StringTrimming Trimming
        {
            get { return trimming; }
            set { trimming = value; }
        }
        StringTrimming trimming;

        /// <summary>
        /// Gets a <see cref="StringFormat"/> object with text aligned on the left, text aligned at the top,
        /// character trimming and no hotkey prefix.
        /// </summary>
        /// <value>The generic default.</value>
        public static StringFormat GenericDefault
        {
            get
            {
                return new StringFormat
                {
                    Alignment = StringAlignment.Near,
                    LineAlignment = StringAlignment.Near,
                    Trimming = StringTrimming.Character,
                    HotkeyPrefix = HotkeyPrefix.None
                };
            }
        }

        /// <summary>
        /// Gets a <see cref="StringFormat"/> object with the following format flags set:
        /// FitBlackBox, LineLimit, NoClip; text aligned on the left and at the top; and no trimming.
        /// </summary>
        /// <value>The generic typographic.</value>
        public static StringFormat GenericTypographic
            = new StringFormat
            {
                FormatFlags =
                    StringFormatFlags.FitBlackBox |
                    StringFormatFlags.LineLimit |
                    StringFormatFlags.NoClip,
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Near,
                Trimming = StringTrimming.None,
                HotkeyPrefix = HotkeyPrefix.None
            };

        #region ICloneable Members

        /// <summary>
        /// Creates a new <see cref="StringFormat"/> that is a copy of the current <see cref="StringFormat"/>.
        /// </summary>
        public object Clone()
        {
            // Copies every field as it stands, so unlike the copy constructor it needs no change
            // when a field is added.
            return MemberwiseClone();
        }

        #endregion // ICloneable Members
    }
}
