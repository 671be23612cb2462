/*
 * Defines a content control that never takes focus or tab stops, stretches its content both ways,
 * and carries a date and a BOV value for whatever code creates it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace A
{
    internal class CellItem : ContentControl
    {
        public CellItem()
        {
            Focusable = false;
            IsTabStop = false;

            VerticalContentAlignment = VerticalAlignment.Stretch;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        internal DateTime ItemDate { get; set; }
        internal BOV CellItemType { get; set; }
    }
}
