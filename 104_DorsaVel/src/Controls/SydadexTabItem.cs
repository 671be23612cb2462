/*
 * Declares a DevExpress tab item that takes its default header template and background templates
 * from a shared style dictionary. It can also attach a DevExpress context menu to its header. The
 * header container exists only after the template is applied. Until then, the HeaderContextMenu
 * change callback finds no container and does nothing. OnApplyTemplate then finds the container,
 * makes this tab item its data context, and attaches whatever menu is set at that moment.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Printing;
using DevExpress.Xpf.RichEdit;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using Microsoft.Win32;
using Microsoft.VisualBasic.CompilerServices;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Editors;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.RichEdit.Model;
using DevExpress.Office.Model;
using DevExpress.Xpf.Utils;
using DevExpress.Xpf.Grid.HierarchyPresentation;
using DevExpress.XtraExport;
using DevExpress.XtraPrintingLinks;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Mvvm;
using System.Windows.Controls.Primitives;
using System.Data.Common;
using System.Data.Sql;
using ufSQL;
using DorsaVel.Controls.Contracts;
using System.Runtime.CompilerServices;
using DorsaVel.Controles;
using System.ComponentModel.Design;

namespace DorsaVel.Controls
{
    public class SydadexTabItem : DXTabItem
    {
        /// <summary>
        /// The dictionary is loaded once for the type. The static constructor and every instance
        /// constructor read their templates from it.
        /// </summary>
        private static readonly ResourceDictionary TabItemStyles = new ResourceDictionary
        {
            Source = new Uri("pack://application:,,,/DorsaVel;component/Themes/TabItemStyles.xaml", UriKind.Absolute)
        };

        public static readonly DependencyProperty HeaderTextProperty = DependencyProperty.Register("HeaderText", typeof(string), typeof(SydadexTabItem));
        public string HeaderText
        {
            get { return Conversions.ToString(GetValue(HeaderTextProperty)); }
            set { SetValue(HeaderTextProperty, value); }
        }
            
        /// <summary>
        /// The change callback forwards to HeaderContextMenuPropertyChanged, which applies the new
        /// menu to the header once a container exists.
        /// </summary>
        public static readonly DependencyProperty HeaderContextMenuProperty = DependencyProperty.Register("HeaderContextMenu", typeof(PopupMenu), typeof(SydadexTabItem), new FrameworkPropertyMetadata((d, e) =>
        {
            HeaderContextMenuPropertyChanged((SydadexTabItem)d, e);
        }));
        public PopupMenu HeaderContextMenu
        {
            get { return (PopupMenu)GetValue(HeaderContextMenuProperty); }
            set { SetValue(HeaderContextMenuProperty, value); }
        }

        /// <summary>
        /// The new menu, or its removal, is pushed to the header. Before the template is applied this does
        /// nothing, and OnApplyTemplate attaches the menu later.
        /// </summary>
        private static void HeaderContextMenuPropertyChanged(SydadexTabItem cti, DependencyPropertyChangedEventArgs e)
        {
            // A change from null to null is skipped. Any other change, including clearing the
            // menu, is applied.
            if (e.NewValue != null || e.OldValue != null)
            {
                cti.OverrideContextMenu();
            }
        }

        static SydadexTabItem()
        {
            // "DefaultHeaderTemplate" becomes the type-wide default header template, so a tab with
            // no HeaderTemplate of its own still uses it.
            HeaderTemplateProperty.OverrideMetadata(typeof(SydadexTabItem), new FrameworkPropertyMetadata(TabItemStyles["DefaultHeaderTemplate"]));
        }

        public SydadexTabItem()
        {
            // Both background templates are set on each instance as local values taken from the
            // shared dictionary.
            SelectedBackgroundTemplate = (DataTemplate)TabItemStyles["SelectedBackground"];
            NormalBackgroundTemplate = (DataTemplate)TabItemStyles["NormalBackground"];
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template element named "container" is located. Its parent, not the presenter
            // itself, is kept as the element that receives the context menu.
            var headerContainerPresenter = this.FindTemplateElement<HeaderContainerPresenter>("container");
            HeaderContainer = (FrameworkElement)headerContainerPresenter.Parent;
            // With this tab as the DataContext, bindings inside the header container resolve
            // against this tab item's own properties.
            HeaderContainer.DataContext = this;

            // This attaches a menu that was set before the template existed, because the change
            // callback could not attach it then.
            OverrideContextMenu();
        }

        /// <summary>
        /// This stays null until OnApplyTemplate runs, which is how OverrideContextMenu tells
        /// whether a header exists yet.
        /// </summary>
        private FrameworkElement HeaderContainer;

        private void OverrideContextMenu()
        {
            if (HeaderContainer != null)
            {
                // Passing a null HeaderContextMenu here clears the DevExpress context menu on the
                // header.
                BarManager.SetDXContextMenu(HeaderContainer, HeaderContextMenu);
            }
        }
    }
}
