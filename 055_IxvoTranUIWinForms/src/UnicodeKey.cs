using System;
using System.Xml.Serialization;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Represents a key that send simbolic input to the focused application.
    /// </summary>
    public sealed class UnicodeKey : Key
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnicodeKey"/> class.
        /// </summary>
        public UnicodeKey()
        {
            Width = 40;
            Height = 40;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnicodeKey"/> class.
        /// </summary>
        /// <param name="character">Specifies the character value that this key will send</param>
        public UnicodeKey(char character)
            : this()
        {
            Character = character;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnicodeKey"/> class.
        /// </summary>
        /// <param name="character">Specifies the character value that this key will send</param>
        /// <param name="content">A content that describes this key</param>
        public UnicodeKey(char character, object content)
            : this(character)
        {
            Content = content;
        }

        /// <summary>
        /// Gets or sets the character value that this key will send
        /// </summary>
        public char Character
        {
            get { return m_char; }
            set {
                m_char = value;
                RaisePropertyChanged("Character");
            }
        }

        /// <summary>
        /// Gets lower-case represenation of key's character
        /// </summary>
        [XmlIgnore]
        public char LowerCase
        {
            get { return Char.ToLower(m_char); }
        }

        /// <summary>
        /// Gets upper-case represenation of key's character
        /// </summary>
        [XmlIgnore]
        public char UpperCase
        {
            get { return Char.ToUpper(m_char); }
        }

        /// <summary>
        /// Gets or sets the repeat count of this key
        /// </summary>
        public int Repeat
        {
            get { return m_repeat; }
            set {
                m_repeat = value;
                RaisePropertyChanged("Repeat");
            }
        }

        /// <summary>
        /// Sends the current key wit the state of the modifiers
        /// </summary>
        /// <param name="releaseModifiers">If modifiers should be released after
        /// the current key is sent</param>
        public override void Send(bool releaseModifiers)
        {
            for (int i = 0; i < Repeat; i++)
            {
                // Non-empty string content overrides the character; other content is only a label.
                if (!String.IsNullOrEmpty(Content as string))
                {
                    NativeMethods.SendSkewedString((string)Content);
                }
                else if (!NativeMethods.isShiftPressed && !NativeMethods.capsLock)
                {
                    NativeMethods.SendUnicodeChar(m_char);
                }
                else
                {
                    // ToUpper uses the current culture, so the sent letter can differ between
                    // cultures, for example for 'i'.
                    NativeMethods.SendSkewedString(m_char.ToString().ToUpper());
                }
            }

            if (releaseModifiers)
            {
                NativeMethods.ReleaseModifiers();
            }
        }

        public override object Clone()
        {
            UnicodeKey key = new UnicodeKey(m_char, Content);
            Copy(key);
            // The constructor already sets the character; this assignment skips a second property
            // change notification.
            key.m_char = m_char;
            key.Repeat = m_repeat;
            return key;
        }

        public override bool Equals(object obj)
        {
            UnicodeKey key = obj as UnicodeKey;
            if (key == null)
                return false;

            // Content takes part in equality but not in the hash, which stays consistent because
            // equal keys always share the same character.
            return Character == key.Character && object.Equals(Content, key.Content);
        }

        public override int GetHashCode()
        {
            return Character.GetHashCode();
        }

        private int m_repeat = 1;
        private char m_char;
    }

}
