using System;
using System.Windows;
using System.Windows.Controls;

namespace Drarotro.Look.Components
{
    /// <summary>
    /// The vertical line drawn at the project's data date.
    /// </summary>
    public class DataDateLine : Control
    {
        public static readonly DependencyProperty DataDateProperty = DependencyProperty.RegisterAttached("DataDate", typeof(DateTime), typeof(DataDateLine));

        public static DateTime GetDataDate(DependencyObject obj)
        {
            return (DateTime)obj.GetValue(DataDateProperty);
        }

        public static void SetDataDate(DependencyObject obj, DateTime value)
        {
            obj.SetValue(DataDateProperty, value);
        }

        public DateTime DataDate
        {
            get { return GetDataDate(this); }
            set { SetDataDate(this, value); }
        }
    }
}
