using System;
using System.Collections.Generic;

namespace Sydadex.MVC
{
    /// <summary>
    /// Values by a text key, compared ignoring case (as HTTP header and query names are).
    /// </summary>
    public class StringDictionary<T> : Dictionary<string, T>
    {
        public StringDictionary() : base(StringComparer.OrdinalIgnoreCase) { }
    }
}
