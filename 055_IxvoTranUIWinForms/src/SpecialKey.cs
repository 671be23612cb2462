/*
 * A keyboard key identified only by a virtual key code and sent through NativeMethods, unlike keys
 * that send text. The Shift, Alt, AltGr and Ctrl keys and the three lock keys always go through
 * Send as a whole key action, while other codes get separate press and release input. Codes 0 and
 * -255 switch the input language instead of sending a key, and code 0 also shows the current
 * language name as its content.
 */
using System.Xml.Serialization;

namespace IxvoTran.UI.WinForms
{
    public sealed class SpecialKey : Key
    {
        public SpecialKey()
        {
        }

        public SpecialKey(int virtualKey)
            : this()
        {
            VirtualKey = virtualKey;
        }

        public SpecialKey(int virtualKey, object content)
            : this(virtualKey)
        {
            Content = content;
        }

        /// <summary>
        /// Codes 16, 17 and 18 also match two further codes each; for example, a key with code 17
        /// returns true for 17, 162 or 163, while any other code matches only itself.
        /// </summary>
        public bool IsThis(int key)
        {
            if (m_virtualKey == 16) 
            {
                return m_virtualKey == key || key == 160 || key == 161;
            }
            if (m_virtualKey == 17)
            {
                return m_virtualKey == key || key == 162 || key == 163;
            }
            if (m_virtualKey == 18)
            {
                return m_virtualKey == key || key == 164 || key == 165;
            }
            return m_virtualKey == key;
        }

        public int VirtualKey
        {
            get { return m_virtualKey; }
            set
            {
                m_virtualKey = value;
                RaisePropertyChanged("VirtualKey");
            }
        }

        public override void UpdateKey(KeyboardState keyboard)
        {
            base.UpdateKey(keyboard);
            IsLocked = NativeMethods.IsKeyLocked((byte)m_virtualKey);
            // For code 0 the content is replaced with the language name on every update.
            if (VirtualKey == 0)
                Content = NativeMethods.GetCurrentLanguageName();
        }

        public override void Send(bool releaseModifiers)
        {
            if (m_virtualKey == 0 || m_virtualKey == -255)
            {
                NativeMethods.NextLanguage();
                return;
            }

            NativeMethods.MapAndSendKey((byte)m_virtualKey);
            // Re-reading the lock state right after sending keeps IsLocked in step with the toggle
            // just made.
            IsLocked = NativeMethods.IsKeyLocked((byte)m_virtualKey);

            // Modifiers are left held when this key is itself one of the four modifiers, so
            // pressing Shift is not undone at once.
            if (!(Equals(Key.Shift) || Equals(Key.Alt) || Equals(Key.AltGr) || Equals(Key.Ctrl)) && releaseModifiers)
            {
                NativeMethods.ReleaseModifiers();
            }
        }

        private bool Isolated()
        {
            return (Equals(Key.Shift) || Equals(Key.Alt) || Equals(Key.AltGr) || Equals(Key.Ctrl));
        }

        private bool IsLock()
        {
            return (Equals(Key.CapsLock) || Equals(Key.NumLock) || Equals(Key.ScrollLock));
        }

        internal override void PressKey(bool releaseModifiers)
        {
            if (Isolated() || IsLock())
            {
                Send(releaseModifiers);
                return;
            }

            NativeMethods.MapAndSendInput((byte)m_virtualKey);
            if (releaseModifiers)
            {
                NativeMethods.ReleaseModifiers();
            }
        }

        internal override void ReleaseKey()
        {
            // These keys were fully handled by Send in PressKey, so there is nothing to release.
            if (Isolated() || IsLock())
            {
                return;
            }

            NativeMethods.MapAndSendInputDown((byte)m_virtualKey);
        }

        public override object Clone()
        {
            SpecialKey key = new SpecialKey(m_virtualKey, Content);
            Copy(key);
            return key;
        }

        public override bool Equals(object obj)
        {
            SpecialKey key = obj as SpecialKey;
            if (key == null)
                return false;

            // Content is ignored, so two keys with the same code are equal even with different
            // labels, matching GetHashCode.
            return VirtualKey == key.VirtualKey;
        }

        public override int GetHashCode()
        {
            return VirtualKey.GetHashCode();
        }

        private int m_virtualKey;
    }
}
