/*
 * Computes a 32-bit FNV-1a hash of a string, one UTF-16 character at a time, and returns zero for
 * a null string.
 */
#pragma warning disable

#region Using directives
using global::System;
using global::System.IO;
using global::System.Xml;
using global::System.Linq;
using global::System.Text;
using global::System.Windows;
using global::System.Windows.Input;
using global::System.Threading.Tasks;
using global::System.ComponentModel;
using global::System.Windows.Controls;
using global::System.Collections.Generic;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::System.Windows.Controls.Primitives;
#endregion

namespace Internals
{
    internal sealed class StringHash
    {
        internal static uint Compute(string value)
        {
            uint hash = default(global::System.UInt32);
            if (value!=null)
            {
                // An empty string skips the loop and returns this offset basis, 2166136261, so
                // null and empty strings hash differently.
                hash=2166136261u;
                int index = 0;
                while (index<value.Length)
                {
                    // Each whole 16-bit character is XORed in before multiplying by the FNV prime,
                    // so characters above 0xFF give results that differ from byte-wise FNV-1a.
                    hash=(value[index]^hash)*16777619u;
                    index++;
                }
            }
            return hash;
        }
    }
}


#pragma warning restore
