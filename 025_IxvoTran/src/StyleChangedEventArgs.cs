/*
 * Holds one style change for an item type, fixed at construction; Theme raises it on register,
 * with OldStyle null when none existed, and on unregister, with NewStyle null.
 */
using System;
using System.Windows;

class StyleChangedEventArgs : EventArgs
{
    public StyleChangedEventArgs(Type type, Style oldStyle, Style newStyle)
    {
        this.type = type;
        this.oldStyle = oldStyle;
        this.newStyle = newStyle;
    }

    public Type Type
    {
        get { return type; }
    }
    Type type;

    public Style OldStyle
    {
        get { return oldStyle; }
    }
    Style oldStyle;

    public Style NewStyle
    {
        get { return newStyle; }
    }
    Style newStyle;
}
