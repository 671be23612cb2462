using System;
using System.Xml.Serialization;

namespace IxvoTran.UI.WinForms
{
   
    /// <summary>
    /// Represents a regular key in a keyboard.
    /// </summary>

    public sealed class RegularKey : Key
    {
        /// <summary>
        /// Gets or sets a value indicating whether the alt key is locked when the key is pressed
        /// </summary>
        [Obsolete("This property is obsolete.")]
        [XmlIgnore]
        public bool AltLock
        {
            get { return m_altLock; }
            set
            {
                m_altLock = value;
                RaisePropertyChanged("AltLock");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the shift key is locked when the key is pressed
        /// </summary>
        [Obsolete("This property is obsolete.")]
        [XmlIgnore]
        public bool ShiftLock
        {
            get { return m_shiftLock; }
            set
            {
                m_shiftLock = value;
                RaisePropertyChanged("ShiftLock");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the alt gr key is locked when the key is pressed
        /// </summary>
        [Obsolete("This property is obsolete.")]
        [XmlIgnore]
        public bool AltGrLock
        {
            get { return m_altGrLock; }
            set
            {
                m_altGrLock = value;
                RaisePropertyChanged("AltGrLock");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control key is locked when the key is pressed
        /// </summary>
        [Obsolete("This property is obsolete.")]
        [XmlIgnore]
        public bool ControlLock
        {
            get { return m_controlLock; }
            set
            {
                m_controlLock = value;
                RaisePropertyChanged("ControlLock");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegularKey"/> class.
        /// </summary>
        public RegularKey()
        {
            Width = 40;
            Height = 40;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegularKey"/> class.
        /// </summary>
        /// <param name="virtualKey">A code that represents this key</param>
        public RegularKey(int virtualKey)
            : this()
        {
            VirtualKey = virtualKey;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegularKey"/> class.
        /// </summary>
        /// <param name="virtualKey">A code that represents this key</param>
        /// <param name="content">A content that describes this key</param>
        public RegularKey(int virtualKey, object content)
            : this(virtualKey)
        {
            Content = content;
        }

        /// <summary>
        /// Gets the value of this key when no modifier is pressed
        /// </summary>
        [XmlIgnore]
        public string LowerCase
        {
            get { return m_case; }
            private set 
            {
                m_case = value;
                RaisePropertyChanged("LowerCase");
            }
        }

        /// <summary>
        /// Gets the value of this key when shift key is pressed
        /// </summary>
        [XmlIgnore]
        public string UpperCase
        {
            get { return m_case1; }
            private set 
            {
                m_case1 = value;
                RaisePropertyChanged("UpperCase");
            }
        }

        /// <summary>
        /// Gets the value of this key when alt gr key is pressed
        /// </summary>
        [XmlIgnore]
        public string AlterCase
        {
            get { return m_case2; }
            private set 
            {
                m_case2 = value;
                RaisePropertyChanged("AlterCase");
            }
        }

        /// <summary>
        /// Gets the value of this key when caps key is locked
        /// </summary>
        [XmlIgnore]
        public string CapitalCase
        {
            get { return m_case3; }
            private set 
            {
                m_case3 = value;
                RaisePropertyChanged("CapitalCase");
            }
        }

        /// <summary>
        /// Gets a value that overrides the current case
        /// </summary>
        [XmlIgnore]
        public string OverrideLabel
        {
            get { return m_overrideLabel; }
            private set 
            {
                m_overrideLabel = value;
                RaisePropertyChanged("OverrideLabel");
            }
        }

        /// <summary>
        /// Gets or sets the virtual key.
        /// </summary>
        public int VirtualKey
        {
            get { return m_content; }
            set
            {
                m_content = value;
                RaisePropertyChanged("VirtualKey");
                // The virtual key is truncated to a byte here, so only values 0 to 255 map to
                // distinct key states; setting this refreshes all four case labels at once.
                KeyStates keys = NativeMethods.GetKeyStates((byte)m_content);
                UpperCase = keys.ShiftCase;
                LowerCase = keys.NormalCase;
                AlterCase = keys.AltGrCase;
                CapitalCase = keys.CapitalCase;
            }
        }

        /// <summary>
        /// Gets or sets the repeat count of the key
        /// </summary>
        public int Repeat
        {
            get { return m_repeat; }
            set 
            {
                m_repeat = value;
                RaisePropertyChanged("Repeat");
            }
        }

        /// <summary>
        /// Gets the value corresponding to the state of the keyboard
        /// </summary>
        [XmlIgnore]
        public string CurrentCase
        {
            get { return m_currentCase; }
            private set 
            {
                m_currentCase = value;
                RaisePropertyChanged("CurrentCase");
            }
        }

        /// <summary>
        /// Sends the current key wit the state of the modifiers
        /// </summary>
        /// <param name="releaseModifiers">If modifiers should be released after
        /// the current key is sent</param>
        public override void Send(bool releaseModifiers)
        {
            // Repeat defaults to 1; zero or a negative value sends nothing, though modifiers may
            // still be released below.
            for (int i = 0; i < Repeat; i++)
            {
                // Content, when set, takes priority over the virtual key and is typed as text
                // instead of a mapped key stroke.
                if (Content == null)
                {
                    // The obsolete lock flags are still passed here, so they continue to affect
                    // what Send produces even though they are not serialized.
                    NativeMethods.MapAndSendInput(ShiftLock, ControlLock, AltLock, AltGrLock, (byte)m_content);
                }
                else
                {
                    NativeMethods.SendString(Content.ToString());
                }
            }

            if (releaseModifiers)
                NativeMethods.ReleaseModifiers();
        }

        internal override void PressKey(bool releaseModifiers)
        {
            for (int i = 0; i < Repeat; i++)
            {
                if (Content == null)
                {
                    // Unlike Send, this path ignores the lock flags and maps the key on its own.
                    NativeMethods.MapAndSendInput((byte)m_content);
                }
                else
                {
                    NativeMethods.SendString(Content.ToString());
                }
            }

            if (releaseModifiers)
                NativeMethods.ReleaseModifiers();
        }

        /// <summary>
        /// Only keys without Content have a key stroke to finish here; text content is sent whole
        /// when pressed.
        /// </summary>
        internal override void ReleaseKey()
        {
            if (Content == null)
            {
                NativeMethods.MapAndSendInputDown((byte)m_content);
            }
        }

        public override object Clone()
        {
            // Constructing with the virtual key recomputes the case labels for the copy instead of
            // copying them.
            RegularKey key = new RegularKey(m_content, Content);
            Copy(key);
            key.AltGrLock = m_altGrLock;
            key.AltLock = m_altLock;
            key.ControlLock = m_controlLock;
            key.Repeat = m_repeat;
            key.ShiftLock = m_shiftLock;
            return key;
        }

        public override bool Equals(object obj)
        {
            RegularKey key = obj as RegularKey;
            if (key == null)
                return false;

            // Equality uses only Content and VirtualKey, so keys differing in Repeat, lock flags
            // or size still compare equal.
            if (!object.Equals(Content, key.Content))
                return false;

            return VirtualKey == key.VirtualKey;
        }

        public override int GetHashCode()
        {
            // Hash combines the same two fields Equals compares, keeping equal keys in the same
            // bucket; 397 spreads Content bits before the XOR.
            if (Content != null)
                return Content.GetHashCode() * 397 ^ VirtualKey.GetHashCode();

            return VirtualKey.GetHashCode();
        }

        public override void UpdateKey(KeyboardState keyboard)
        {
            KeyStates keys = NativeMethods.GetKeyStates((byte)m_content);
            UpperCase = keys.ShiftCase;
            LowerCase = keys.NormalCase;
            AlterCase = keys.AltGrCase;
            CapitalCase = keys.CapitalCase;

            // Override the appearance of the key when exactly one case exists.
            string[] cases = new string[] { UpperCase, LowerCase, AlterCase, CapitalCase };
            int casesCount = 0;
            foreach (string caseItem in cases)
            {
                if (caseItem != null)
                {
                    casesCount++;
                }
            }

            // The fallback order below is normal, shift, alt gr, then caps, matching the order the
            // labels are tried.
            if (casesCount == 1)
            {
                OverrideLabel = m_case;
                if (OverrideLabel == null)
                {
                    OverrideLabel = m_case1;
                }
                if (OverrideLabel == null)
                {
                    OverrideLabel = m_case2;
                }
                if (OverrideLabel == null)
                {
                    OverrideLabel = m_case3;
                }
            }
            else
            {
                // With zero or several labels the override is cleared so CurrentCase drives the
                // display.
                OverrideLabel = null;
            }

            CurrentCase = keys.Cases;
        }

        private string m_overrideLabel;
        private int m_content;
        private string m_case;
        private string m_case1;
        private string m_case2;
        private string m_case3;
        private int m_repeat = 1;
        private bool m_shiftLock;
        private string m_currentCase;
        private bool m_altLock;
        private bool m_altGrLock;
        private bool m_controlLock;
    }
}
