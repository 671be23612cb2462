/*
 * Holds no data; instances are only created and passed along.
 */
using System.Windows;

internal sealed class LayoutContext
{
    public LayoutContext()
    {
    }
}
