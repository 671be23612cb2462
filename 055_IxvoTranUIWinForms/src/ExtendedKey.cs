namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// A navigation or editing key of the extended block (arrows, Home, End, Page Up/Down,
    /// Insert, Delete). It types no character: it sends its virtual key as an extended key.
    /// </summary>
    public sealed class ExtendedKey : Key
    {
        public ExtendedKey()
        {
        }

        public ExtendedKey(int virtualKey)
            : this()
        {
            VirtualKey = virtualKey;
        }

        public ExtendedKey(int virtualKey, object content)
            : this(virtualKey)
        {
            Content = content;
        }

        /// <summary>Gets or sets the virtual key code.</summary>
        public int VirtualKey
        {
            get { return m_virtualKey; }
            set
            {
                m_virtualKey = value;
                RaisePropertyChanged("VirtualKey");
            }
        }

        public override void Send(bool releaseModifiers)
        {
            NativeMethods.SimulateKeyDown((byte)m_virtualKey);
            if (releaseModifiers)
                NativeMethods.ReleaseModifiers();
        }

        internal override void PressKey(bool releaseModifiers)
        {
            NativeMethods.MapAndSendInput((byte)m_virtualKey);
            if (releaseModifiers)
                NativeMethods.ReleaseModifiers();
        }

        internal override void ReleaseKey()
        {
            NativeMethods.MapAndSendInputDown((byte)m_virtualKey);
        }

        public override object Clone()
        {
            ExtendedKey key = new ExtendedKey(m_virtualKey, Content);
            Copy(key);
            return key;
        }

        public override bool Equals(object obj)
        {
            ExtendedKey key = obj as ExtendedKey;
            if (key == null)
                return false;
            return VirtualKey == key.VirtualKey;
        }

        public override int GetHashCode()
        {
            return VirtualKey.GetHashCode();
        }

        private int m_virtualKey;
    }
}
