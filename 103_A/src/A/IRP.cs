/*
 * Declares an internal enumeration with a single value, W.
 */
using System.Windows;

namespace         A
{
    internal enum IRP
    {
        W
    }
}
