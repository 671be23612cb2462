/*
 * Event data that carries an item type with its old and new Style. The constructor stores all
 * three values, and the properties only read them back, so they cannot change after construction.
 */
using System;
using Windows.UI.Xaml;

namespace IxvoTran.Diagramming
{
    class ThemeChangedEventArgs : EventArgs
    {
        public ThemeChangedEventArgs(
            Type itemType,
            Style oldStyle,
            Style newStyle)
        {
            mItemType = itemType;
            mOldStyle = oldStyle;
            mNewStyle = newStyle;
        }

        public Type ItemType
        {
            get { return mItemType; }
        }

        public Style OldStyle
        {
            get { return mOldStyle; }
        }

        public Style NewStyle
        {
            get { return mNewStyle; }
        }

        Type mItemType;
        Style mOldStyle;
        Style mNewStyle;
    }
}
