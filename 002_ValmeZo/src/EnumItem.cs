using System;
using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// An enum value with its display text.
    /// </summary>
    public class EnumItem<T> where T : struct, Enum
    {
        public T Value { get; }
        public string Display { get; }

        public EnumItem(T value) : this(value, value.DescriptionAttribute()) { }

        public EnumItem(T value, string display)
        {
            Value = value;
            Display = display;
        }

        public static IEnumerable<EnumItem<T>> GetValues() => Enum.GetValues(typeof(T)).Cast<T>().Select(v => new EnumItem<T>(v)).ToList();

        public override string ToString() => Display;
    }
}
