using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Base of the keys of a virtual keyboard layout: position and size in layout units, a label
    /// (Content) or image, and whether the key is locked down. A derived key sends its input in
    /// Send, and updates its labels from the keyboard state in UpdateKey.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(RegularKey)), XmlInclude(typeof(SpecialKey)), XmlInclude(typeof(UnicodeKey)),
     XmlInclude(typeof(KanaKey)), XmlInclude(typeof(HangulKey)), XmlInclude(typeof(NumPadKey)),
     XmlInclude(typeof(ExtendedKey)), XmlInclude(typeof(LayoutRingKey)), XmlInclude(typeof(ClearKey))]
    public abstract class Key : ICloneable, INotifyPropertyChanged
    {
        /// <summary>The keys the keyboard compares a pressed key with.</summary>
        public static readonly SpecialKey Backspace = new SpecialKey(0x08, "Backspace");
        public static readonly SpecialKey Space = new SpecialKey(0x20, "Space");
        public static readonly SpecialKey Esc = new SpecialKey(0x1B, "Esc");
        public static readonly SpecialKey Shift = new SpecialKey(0x10, "Shift");
        public static readonly SpecialKey Ctrl = new SpecialKey(0x11, "Ctrl");
        public static readonly SpecialKey Alt = new SpecialKey(0x12, "Alt");
        public static readonly SpecialKey AltGr = new SpecialKey(0xA5, "AltGr");
        public static readonly SpecialKey CapsLock = new SpecialKey(0x14, "Caps");
        public static readonly SpecialKey NumLock = new SpecialKey(0x90, "Num");
        public static readonly SpecialKey ScrollLock = new SpecialKey(0x91, "Scroll");
        /// <summary>The language key: virtual key 0, labelled with the input language.</summary>
        public static readonly SpecialKey Lang = new SpecialKey(0, "");

        protected Key()
        {
            Width = 40;
            Height = 40;
        }

        /// <summary>Gets or sets the key's left edge in layout units.</summary>
        public double Left
        {
            get { return m_left; }
            set { m_left = value; RaisePropertyChanged("Left"); }
        }

        /// <summary>Gets or sets the key's top edge in layout units.</summary>
        public double Top
        {
            get { return m_top; }
            set { m_top = value; RaisePropertyChanged("Top"); }
        }

        /// <summary>Gets or sets the key's width in layout units.</summary>
        public double Width
        {
            get { return m_width; }
            set { m_width = value; RaisePropertyChanged("Width"); }
        }

        /// <summary>Gets or sets the key's height in layout units.</summary>
        public double Height
        {
            get { return m_height; }
            set { m_height = value; RaisePropertyChanged("Height"); }
        }

        /// <summary>Gets or sets the label shown on the key; for some keys the text it types.</summary>
        public object Content
        {
            get { return m_content; }
            set { m_content = value; RaisePropertyChanged("Content"); }
        }

        /// <summary>Gets or sets the path of an image (bitmap or SVG) drawn on the key.</summary>
        public string Image
        {
            get { return m_image; }
            set { m_image = value; RaisePropertyChanged("Image"); }
        }

        /// <summary>Gets whether the key is locked down (a held modifier or an active lock key).</summary>
        [XmlIgnore]
        public bool IsLocked
        {
            get { return m_isLocked; }
            set { m_isLocked = value; RaisePropertyChanged("IsLocked"); }
        }

        /// <summary>Sends the key's input to the target.</summary>
        /// <param name="releaseModifiers">Whether held modifier keys are released afterwards.</param>
        public abstract void Send(bool releaseModifiers);

        /// <summary>
        /// Sends only the key-down part of the key's input; ReleaseKey sends the rest. Keys that
        /// have no separate release send their whole input here.
        /// </summary>
        internal virtual void PressKey(bool releaseModifiers)
        {
            Send(releaseModifiers);
        }

        /// <summary>Finishes the input that PressKey began.</summary>
        internal virtual void ReleaseKey()
        {
        }

        /// <summary>Updates the key's labels and lock state from the keyboard.</summary>
        public virtual void UpdateKey(KeyboardState keyboard)
        {
        }

        public abstract object Clone();

        /// <summary>Copies the position, size, label, image and lock state to another key.</summary>
        protected void Copy(Key key)
        {
            key.Left = Left;
            key.Top = Top;
            key.Width = Width;
            key.Height = Height;
            key.Content = Content;
            key.Image = Image;
            key.IsLocked = IsLocked;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Raises PropertyChanged; the name some keys use.</summary>
        protected void SendPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }


        private double m_left;
        private double m_top;
        private double m_width;
        private double m_height;
        private object m_content;
        private string m_image;
        private bool m_isLocked;
    }
}
