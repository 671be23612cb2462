using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Constants;

namespace Drarotro.Look.Components
{
    /// <summary>
    /// A label shown beside each bar: the activity field it shows (SourceField), where, and how
    /// (its template and font). The label controls made from it bind their Caption to the field.
    /// </summary>
    public class BarLabelBase : Control
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.RegisterAttached("Caption", typeof(object), typeof(BarLabelBase));

        public static readonly DependencyProperty ShowProperty = DependencyProperty.Register("Show", typeof(bool), typeof(BarLabelBase), new PropertyMetadata(true));

        public static readonly DependencyProperty SourceFieldProperty = DependencyProperty.Register("SourceField", typeof(string), typeof(BarLabelBase));

        public static readonly DependencyProperty LabelPositionProperty = DependencyProperty.Register("LabelPosition", typeof(LabelPositions), typeof(BarLabelBase));

        public bool Show
        {
            get { return (bool)GetValue(ShowProperty); }
            set { SetValue(ShowProperty, value); }
        }

        public string SourceField
        {
            get { return (string)GetValue(SourceFieldProperty); }
            set { SetValue(SourceFieldProperty, value); }
        }

        public LabelPositions LabelPosition
        {
            get { return (LabelPositions)GetValue(LabelPositionProperty); }
            set { SetValue(LabelPositionProperty, value); }
        }
    }
}
