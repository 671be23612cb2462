/*
 * Declares an internal enumeration with three values: W, P and U.
 */
using System.Windows;

namespace         A
{
    internal enum HQP
    {
        W,

        P,

        U,
    }    
}
