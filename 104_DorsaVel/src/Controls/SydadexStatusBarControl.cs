/*
 * Declares a status bar control that holds three collections of DevExpress bar items: left items,
 * right items, and the sub-items of a drop-down button on the right. Its look comes from a
 * template in a XAML resource dictionary in the DorsaVel assembly. The static constructor loads
 * that template once and makes it the default for every instance. The instance constructor then
 * gives each control its own empty collections.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Bars;
using DorsaVel.Controls.Contracts;

namespace DorsaVel.Controls
{
    /// <summary>
    /// Status bar control with left and right item lists and a set of drop-down sub-items, drawn by
    /// a template loaded from the DorsaVel assembly.
    /// </summary>
    public class SydadexStatusBarControl : Control
    {
        /// <summary>
        /// The metadata default is a single collection created once and shared by every instance.
        /// The constructor replaces it, so items added to one control never show up in another.
        /// </summary>
        public static readonly DependencyProperty RightItemsProperty = DependencyProperty.Register("RightItems", typeof(ObservableCollection<BarItem>), typeof(SydadexStatusBarControl), new FrameworkPropertyMetadata(new ObservableCollection<BarItem>()));

        public static readonly DependencyProperty LeftItemsProperty = DependencyProperty.Register("LeftItems", typeof(ObservableCollection<BarItem>), typeof(SydadexStatusBarControl), new FrameworkPropertyMetadata(new ObservableCollection<BarItem>()));

        public static readonly DependencyProperty RightBallButtonSubItemsProperty = DependencyProperty.Register("RightBallButtonSubItems", typeof(ObservableCollection<BarItem>), typeof(SydadexStatusBarControl), new FrameworkPropertyMetadata(new ObservableCollection<BarItem>()));

        public ObservableCollection<BarItem> RightItems
        {
            get { return (ObservableCollection<BarItem>)GetValue(RightItemsProperty); }

            set { SetValue(RightItemsProperty, value); }
        }

        public ObservableCollection<BarItem> LeftItems
        {
            get { return (ObservableCollection<BarItem>)this.GetValue(LeftItemsProperty); }

            set { SetValue(LeftItemsProperty, value); }
        }

        public ObservableCollection<BarItem> RightBallButtonSubItems
        {
            get { return (ObservableCollection<BarItem>)GetValue(RightBallButtonSubItemsProperty); }

            set { SetValue(RightBallButtonSubItemsProperty, value); }
        }

        /// <summary>
        /// The dictionary is read through a pack URI. The entry keyed by this control's Type
        /// becomes the default Template for the type.
        /// </summary>
        static SydadexStatusBarControl()
        {
            var rd = new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/DorsaVel;component/Themes/SydadexStatusBarTemplate.xaml", UriKind.Absolute)
            };
            Control.TemplateProperty.OverrideMetadata(typeof(SydadexStatusBarControl), new FrameworkPropertyMetadata(rd[typeof(SydadexStatusBarControl)]));
        }

        public SydadexStatusBarControl()
        {
            // These three assignments give each instance its own empty collections in place of the
            // shared metadata defaults.
            LeftItems = new ObservableCollection<BarItem>();
            RightItems = new ObservableCollection<BarItem>();
            RightBallButtonSubItems = new ObservableCollection<BarItem>();
        }
    }
}
