using System.Collections.Generic;
using System.Linq;

namespace DorsaVel.Utilities.Extensions
{
    public static class ExtensionesDeEnumerable
    {
        /// <summary>
        /// True for null and for a sequence (or text) without elements.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items) => items == null || !items.Any();
    }
}
