using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// The keys of a virtual keyboard with their places, in layout units, and the layout's size.
    /// The built-in layouts of the keyboard modes are made here; a custom layout is built in code
    /// or read from an XML file (the XmlSerializer form of this class). In a layout ring, Label or
    /// Image names the layout on the ring key.
    /// </summary>
    [Serializable]
    public class KeyboardLayout
    {
        private const int Unit = 40;
        private const int Gap = 2;

        /// <summary>
        /// Selects another layout of an input language that has several (with the Japanese
        /// layout, 1 selects the alternative kana input).
        /// </summary>
        public static int AlternativeLayout = 0;

        public KeyboardLayout()
        {
            Keys = new List<Key>();
        }

        /// <summary>Gets or sets the keys.</summary>
        public List<Key> Keys { get; set; }

        /// <summary>Gets or sets the layout's width in layout units.</summary>
        public float Width { get; set; }

        /// <summary>Gets or sets the layout's height in layout units.</summary>
        public float Height { get; set; }

        /// <summary>Gets or sets the text that names the layout on a layout ring key.</summary>
        public string Label { get; set; }

        /// <summary>Gets or sets the image that names the layout on a layout ring key.</summary>
        public string Image { get; set; }

        /// <summary>Reads a layout from an XML file.</summary>
        public static KeyboardLayout Create(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                KeyboardLayout layout = (KeyboardLayout)new XmlSerializer(typeof(KeyboardLayout)).Deserialize(stream);
                layout.FitSize();
                return layout;
            }
        }

        /// <summary>Writes the layout to an XML file that Create reads.</summary>
        public void Save(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
                new XmlSerializer(typeof(KeyboardLayout)).Serialize(stream, this);
        }

        /// <summary>
        /// Makes the keyboard's working copy of a template layout. With autoFill, each regular key
        /// that has no text of its own takes the key at the same place in the current input
        /// language (QWERTY, AZERTY, ...).
        /// </summary>
        public static KeyboardLayout ApplyLayout(KeyboardLayout template, bool autoFill)
        {
            KeyboardLayout layout = new KeyboardLayout();
            layout.Width = template.Width;
            layout.Height = template.Height;
            layout.Label = template.Label;
            layout.Image = template.Image;
            foreach (Key key in template.Keys)
            {
                Key copy = (Key)key.Clone();
                RegularKey regular = copy as RegularKey;
                if (autoFill && regular != null && regular.Content == null)
                    regular.VirtualKey = NativeMethods.MapToCurrentLayout(regular.VirtualKey);
                layout.Keys.Add(copy);
            }
            layout.FitSize();
            return layout;
        }

        /// <summary>The main block: digits, letters, punctuation and the modifier keys.</summary>
        public static KeyboardLayout DefaultLayout()
        {
            KeyboardLayout layout = new KeyboardLayout();
            layout.AddMainBlock(0, 0);
            layout.FitSize();
            return layout;
        }

        /// <summary>The main block with the navigation keys and the numeric keypad beside it.</summary>
        public static KeyboardLayout ExtendedLayout()
        {
            KeyboardLayout layout = new KeyboardLayout();
            float x = layout.AddMainBlock(0, 0) + 3 * Gap;

            layout.Add(new ExtendedKey(0x2D, "Ins"), x, 0, 1);
            layout.Add(new ExtendedKey(0x24, "Home"), x + Step(1), 0, 1);
            layout.Add(new ExtendedKey(0x21, "PgUp"), x + Step(2), 0, 1);
            layout.Add(new ExtendedKey(0x2E, "Del"), x, Step(1), 1);
            layout.Add(new ExtendedKey(0x23, "End"), x + Step(1), Step(1), 1);
            layout.Add(new ExtendedKey(0x22, "PgDn"), x + Step(2), Step(1), 1);
            layout.Add(new ExtendedKey(0x26, "\u2191"), x + Step(1), Step(3), 1);
            layout.Add(new ExtendedKey(0x25, "\u2190"), x, Step(4), 1);
            layout.Add(new ExtendedKey(0x28, "\u2193"), x + Step(1), Step(4), 1);
            layout.Add(new ExtendedKey(0x27, "\u2192"), x + Step(2), Step(4), 1);

            x += Step(3) + 2 * Gap;
            layout.Add(new SpecialKey(0x90, "Num"), x, 0, 1);
            layout.Add(new RegularKey(0x6F), x + Step(1), 0, 1);
            layout.Add(new RegularKey(0x6A), x + Step(2), 0, 1);
            layout.Add(new RegularKey(0x6D), x + Step(3), 0, 1);
            layout.Add(new NumPadKey(0x24, "Home"), x, Step(1), 1);
            layout.Add(new NumPadKey(0x26, "\u2191"), x + Step(1), Step(1), 1);
            layout.Add(new NumPadKey(0x21, "PgUp"), x + Step(2), Step(1), 1);
            layout.Add(new RegularKey(0x6B), x + Step(3), Step(1), 1, 2);
            layout.Add(new NumPadKey(0x25, "\u2190"), x, Step(2), 1);
            layout.Add(new NumPadKey(0x65, ""), x + Step(1), Step(2), 1);
            layout.Add(new NumPadKey(0x27, "\u2192"), x + Step(2), Step(2), 1);
            layout.Add(new NumPadKey(0x23, "End"), x, Step(3), 1);
            layout.Add(new NumPadKey(0x28, "\u2193"), x + Step(1), Step(3), 1);
            layout.Add(new NumPadKey(0x22, "PgDn"), x + Step(2), Step(3), 1);
            layout.Add(new SpecialKey(0x0D, "Enter"), x + Step(3), Step(3), 1, 2);
            layout.Add(new NumPadKey(0x2D, "Ins"), x, Step(4), 2);
            layout.Add(new NumPadKey(0x2E, "Del"), x + Step(2), Step(4), 1);

            layout.FitSize();
            return layout;
        }

        /// <summary>Three rows of letters, with Shift, Space and Backspace below.</summary>
        public static KeyboardLayout CompactLayout()
        {
            KeyboardLayout layout = new KeyboardLayout();
            layout.AddRegularRow("QWERTYUIOP", 0, 0);
            layout.AddRegularRow("ASDFGHJKL", Unit / 2, Step(1));
            layout.AddRegularRow("ZXCVBNM", Unit + Gap, Step(2));
            layout.Add(new SpecialKey(0x10, "Shift"), 0, Step(3), 2);
            layout.Add(new SpecialKey(0x20, "Space"), Step(2), Step(3), 6);
            layout.Add(new SpecialKey(0x08, "Backspace"), Step(8), Step(3), 2);
            layout.FitSize();
            return layout;
        }

        /// <summary>A telephone-like pad: 7 8 9, 4 5 6, 1 2 3, then Backspace 0 Enter.</summary>
        public static KeyboardLayout Numeric3x4Layout()
        {
            KeyboardLayout layout = new KeyboardLayout();
            layout.AddDigitRows();
            layout.Add(new SpecialKey(0x08, "\u2190"), 0, Step(3), 1);
            layout.Add(new RegularKey('0'), Step(1), Step(3), 1);
            layout.Add(new SpecialKey(0x0D, "Enter"), Step(2), Step(3), 1);
            layout.FitSize();
            return layout;
        }

        /// <summary>The digit pad with a column of arithmetic keys: / * - +.</summary>
        public static KeyboardLayout Numeric4x4Layout()
        {
            KeyboardLayout layout = new KeyboardLayout();
            layout.AddDigitRows();
            layout.Add(new RegularKey('0'), 0, Step(3), 1);
            layout.Add(new RegularKey(0xBE), Step(1), Step(3), 1);
            layout.Add(new SpecialKey(0x08, "\u2190"), Step(2), Step(3), 1);
            layout.Add(new RegularKey(0x6F), Step(3), 0, 1);
            layout.Add(new RegularKey(0x6A), Step(3), Step(1), 1);
            layout.Add(new RegularKey(0x6D), Step(3), Step(2), 1);
            layout.Add(new RegularKey(0x6B), Step(3), Step(3), 1);
            layout.FitSize();
            return layout;
        }

        /// <summary>Adds the five rows of the main block at (x, y); returns its right edge.</summary>
        private float AddMainBlock(float x, float y)
        {
            float width = Step(15) - Gap;
            float right = AddRegularRow("\u00C01234567890\u00BD\u00BB", x, y);
            Add(new SpecialKey(0x08, "Backspace"), right, y, width - (right - x));

            Add(new SpecialKey(0x09, "Tab"), x, y + Step(1), 1.5f);
            right = AddRegularRow("QWERTYUIOP\u00DB\u00DD", x + Step(1.5f), y + Step(1));
            Add(new RegularKey(0xDC), right, y + Step(1), width - (right - x));

            Add(new SpecialKey(0x14, "Caps"), x, y + Step(2), 1.75f);
            right = AddRegularRow("ASDFGHJKL\u00BA\u00DE", x + Step(1.75f), y + Step(2));
            Add(new SpecialKey(0x0D, "Enter"), right, y + Step(2), width - (right - x));

            Add(new SpecialKey(0x10, "Shift"), x, y + Step(3), 2.25f);
            right = AddRegularRow("ZXCVBNM\u00BC\u00BE\u00BF", x + Step(2.25f), y + Step(3));
            Add(new SpecialKey(0x10, "Shift"), right, y + Step(3), width - (right - x));

            Add(new SpecialKey(0x11, "Ctrl"), x, y + Step(4), 1.5f);
            Add(new SpecialKey(0, ""), x + Step(1.5f), y + Step(4), 1.25f);
            Add(new SpecialKey(0x12, "Alt"), x + Step(2.75f), y + Step(4), 1.5f);
            Add(new SpecialKey(0x20, "Space"), x + Step(4.25f), y + Step(4), 6.5f);
            Add(new SpecialKey(0xA5, "AltGr"), x + Step(10.75f), y + Step(4), 1.5f);
            Add(new SpecialKey(0x11, "Ctrl"), x + Step(12.25f), y + Step(4), width - Step(12.25f));
            return x + width;
        }

        private void AddDigitRows()
        {
            AddRegularRow("789", 0, 0);
            AddRegularRow("456", 0, Step(1));
            AddRegularRow("123", 0, Step(2));
        }

        /// <summary>Adds a row of regular keys, one a virtual key code; returns where it ends.</summary>
        private float AddRegularRow(string virtualKeys, float x, float y)
        {
            foreach (char vk in virtualKeys)
            {
                Add(new RegularKey(vk), x, y, 1);
                x += Step(1);
            }
            return x;
        }

        /// <summary>Places a key; a width below 20 counts in key units, above in layout units.</summary>
        private void Add(Key key, float x, float y, float width, float rows = 1)
        {
            key.Left = x;
            key.Top = y;
            key.Width = width < 20 ? Step(width) - Gap : width;
            key.Height = Step(rows) - Gap;
            Keys.Add(key);
        }

        private static float Step(float units)
        {
            return units * (Unit + Gap);
        }

        /// <summary>Takes the bounds of the keys as the size where none is given.</summary>
        private void FitSize()
        {
            if (Width > 0 && Height > 0)
                return;
            foreach (Key key in Keys)
            {
                Width = Math.Max(Width, (float)(key.Left + key.Width));
                Height = Math.Max(Height, (float)(key.Top + key.Height));
            }
        }
    }
}
