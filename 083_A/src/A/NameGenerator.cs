using System;

namespace A
{
    /// <summary>
    /// This class provides support for generating unique names.
    /// </summary>
    internal sealed class NameGenerator
    {
        /// <summary>
        /// The private constructor stops instances from being created, so callers can reach only
        /// the static methods.
        /// </summary>
        private NameGenerator()
        {
        }

        /// <summary>
        /// Gets a unique name.
        /// </summary>
        public static String GetUniqueName()
        {
            return NameGenerator.GetUniqueName("");
        }

        /// <summary>
        /// Gets a unique name prefixed by the specified string.
        /// </summary>
        public static String GetUniqueName(String prefix)
        {
            // A null prefix concatenates as an empty string, so the result is the prefix followed
            // by a new 36-character GUID.
            return prefix + System.Guid.NewGuid().ToString();
        }
    }
}
