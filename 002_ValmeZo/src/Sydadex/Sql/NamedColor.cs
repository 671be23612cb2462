using System;
using System.Globalization;

namespace Sydadex.Sql
{
    /// <summary>
    /// A colour given by its name or its hex code (#RRGGBB or #AARRGGBB), as written in definitions.
    /// </summary>
    [SDL("COLOR", SerializationModes.SimpleValue)]
    public class NamedColor
    {
        public string Name { get; set; }

        public NamedColor() { }

        public NamedColor(string name) => Name = name;

        /// <summary>
        /// The ARGB components of a hex code; null for a colour given by name.
        /// </summary>
        public byte[] Argb()
        {
            if (Name == null || !Name.StartsWith("#")) return null;
            var hex = Name.Substring(1);
            if (hex.Length == 6) hex = "FF" + hex;
            if (hex.Length != 8) return null;
            var r = new byte[4];
            for (int i = 0; i < 4; i++)
                r[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
            return r;
        }

        public override string ToString() => Name;
    }
}
