using System.Windows;

namespace         A
{
    internal enum ASP
    {
        W,

        P,

        U,

        I,

        O
    }
}
