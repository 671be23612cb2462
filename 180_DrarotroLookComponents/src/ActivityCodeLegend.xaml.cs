/*
 * Hosts the activity code legend and registers CodeValueSource, an inheritable attached property
 * whose value set on an ancestor flows down to descendant elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Domain;

namespace Drarotro.Look.Components {
    /// <summary>
    /// Interaction logic for ActivityCodeLegend.xaml
    /// </summary>
    public partial class ActivityCodeLegend {
        public ActivityCodeLegend() {
            InitializeComponent();
        }

        /// <summary>
        /// Inherits lets nested elements read a value set higher in the tree; with no value set
        /// anywhere, it reads null.
        /// </summary>
        public static readonly DependencyProperty CodeValueSourceProperty = DependencyProperty.RegisterAttached("CodeValueSource", typeof(Object), typeof(ActivityCodeLegend), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static Object GetCodeValueSource(DependencyObject obj) {
            return (Object)obj.GetValue(CodeValueSourceProperty);
        }

        public static void SetCodeValueSource(DependencyObject obj, Object value) {
            obj.SetValue(CodeValueSourceProperty, value);
        }
    }
}
