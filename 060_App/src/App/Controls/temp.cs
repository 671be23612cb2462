/*
 * Declares an attribute that ignores its string, and a control that draws double-buffered.
 */
using System;
using System.Windows.Forms;

namespace App.Controls
{
    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }

    class DoubleBufferedControl : Control
    {
        public DoubleBufferedControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Opaque skips background painting, so paint code must fill the whole client area.
            SetStyle(ControlStyles.Opaque, true);
        }
    }
}
