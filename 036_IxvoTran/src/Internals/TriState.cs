/*
 * Declares a three-valued enumeration backed by int, with members numbered 0, 1 and 2.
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
    internal enum TriState : int
    {
        /// <summary>
        /// First is zero, so it is the value of default(TriState) and of any uninitialized field of
        /// this type.
        /// </summary>
        First = 0,
        Second = 1,
        Third = 2
    }
}


#pragma warning restore
