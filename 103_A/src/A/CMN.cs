/*
 * Declares an internal enumeration with nine values, W through WN.
 */
using System.Windows;

namespace         A
{
    internal enum CMN
    {
        W,

        P,

        U,

        I,

        O,

        K,

        J,

        V,

        WN,        
    }
}
