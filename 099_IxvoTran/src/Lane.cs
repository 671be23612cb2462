/*
 * Two event-argument classes each hold one settable value, a Font or a StringFormat, which
 * handlers can read or replace.
 */
using System.Drawing;
using System;

internal class FontEventArgs : EventArgs
{
    private Font font;

    public Font Font
    {
        get
        {
            return font;
        }
        // Stores any value as given, including null, with no checks.
        set
        {
            font = value;
        }
    }
}

internal class StringFormatEventArgs : EventArgs
{
    private StringFormat format;

    public StringFormat Format
    {
        get
        {
            return format;
        }
        set
        {
            format = value;
        }
    }
}
