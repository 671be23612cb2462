/*
 * Reads a list-valued property from an object through reflection, copies its items into ValueList,
 * and lays them out as a two-column Grid with one 25-pixel row per item. Each row holds a label
 * with fixed text in column 0 and an empty text box in column 1.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf
{
    public class CollectionWindow : Grid
    {
        System.Reflection.PropertyInfo info;
        object element;
        public CollectionWindow(System.Reflection.PropertyInfo propertyInfo, object selectedObject)
        {
            this.Background = new SolidColorBrush(Colors.Red);
            this.HorizontalAlignment = HorizontalAlignment.Stretch;
            this.Width = 200;
            ColumnDefinitions.Add(new ColumnDefinition());
            ColumnDefinitions.Add(new ColumnDefinition());
            info = propertyInfo;
            element = selectedObject;
            // A fresh list is assigned so items are not added to the default list shared through
            // the metadata below.
            ValueList = new List<Object>();

            // The property is read again on every pass; a value that is not an IList throws
            // InvalidCastException, and null throws NullReferenceException.
            for (int i = 0; i < ((System.Collections.IList)info.GetValue(selectedObject, null)).Count; i++)
            {
                ValueList.Add(((System.Collections.IList)info.GetValue(selectedObject, null))[i]);
            }

            // For example, three items give three rows, indices 0 to 2.
            for (int row = 0; row < ValueList.Count; row++)
            {
                RowDefinition rowDefinition = new RowDefinition();
                rowDefinition.Height = new GridLength(25);
                RowDefinitions.Add(rowDefinition);
                TextBlock label = new TextBlock() { Text = "0324985730245743058723405" };
                Grid.SetColumn(label, 0);
                Grid.SetRow(label, row);
                TextBox textBox = new TextBox();
                Grid.SetColumn(textBox, 1);
                Grid.SetRow(textBox, row);
                this.Children.Add(label);
                this.Children.Add(textBox);
            }
        }

        /// <summary>
        /// This default list instance is shared by every CollectionWindow that never sets
        /// ValueList.
        /// </summary>
        public readonly static DependencyProperty ValueListProperty = DependencyProperty.Register("ValueList", typeof(List<Object>), typeof(CollectionWindow), new PropertyMetadata(new List<Object>()));
        public List<Object> ValueList
        {
            get
            {
                return (List<Object>)this.GetValue(CollectionWindow.ValueListProperty);
            }
            set
            {
                this.SetValue(CollectionWindow.ValueListProperty, value);
            }
        }
    }
}
