/*
 * Defines a XAML element whose nested BoundProperty children, named as its content by the
 * ContentProperty attribute, are held in a list stored as a dependency property.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Dynamic;
using System.Windows.Markup;

namespace IxvoTran.Diagramming.Wpf.DataBinding
{
    /// <summary>
    /// A dictionary that supports data binding.
    /// </summary>
    [ContentProperty("BoundProperties")]
    public class DataDictionary : UIElement
    {
        /// <summary>
        /// Registered with null metadata, so there is no default list: BoundProperties reads as
        /// null until a list is assigned.
        /// </summary>
        public static readonly DependencyProperty BoundPropertiesProperty =
            DependencyProperty.Register("BoundProperties", typeof(List<BoundProperty>), typeof(DataDictionary), null);

        /// <summary>
        /// Gets or sets the bound elements.
        /// </summary>
        public List<BoundProperty> BoundProperties
        {
            get { return (List<BoundProperty>)GetValue(BoundPropertiesProperty); }
            set { SetValue(BoundPropertiesProperty, value); }
        }

        public DataDictionary()
        {
        }
    }
}
