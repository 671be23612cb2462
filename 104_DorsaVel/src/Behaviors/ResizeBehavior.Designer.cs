using System;
using System.Windows;
using Microsoft.VisualBasic.CompilerServices;

namespace DorsaVel.Behaviors
{
    public sealed partial class ResizeBehavior
    {
        public static readonly DependencyProperty IsResizeElementProperty = DependencyProperty.RegisterAttached("IsResizeElement", typeof(Boolean), typeof(ResizeBehavior), new PropertyMetadata((Object)false, OnIsResizeElementPropertyChanged));
        public static readonly DependencyProperty IsWidthSizableProperty = DependencyProperty.RegisterAttached("IsWidthSizable", typeof(Boolean), typeof(ResizeBehavior), new PropertyMetadata((Object)true,null));
        public static readonly DependencyProperty IsHeightSizableProperty = DependencyProperty.RegisterAttached("IsHeightSizable", typeof(Boolean), typeof(ResizeBehavior), new PropertyMetadata((Object)true,null));
        public static readonly DependencyProperty ResizeVisualProperty = DependencyProperty.RegisterAttached("ResizeVisual", typeof(FrameworkElement), typeof(ResizeBehavior));
        public static readonly DependencyProperty PointReferenceElementProperty = DependencyProperty.RegisterAttached("PointReferenceElement", typeof(FrameworkElement), typeof(ResizeBehavior));

        public static Boolean GetIsResizeElement(FrameworkElement control) => Conversions.ToBoolean(control.GetValue(IsResizeElementProperty));

        public static void SetIsResizeElement(FrameworkElement control, Boolean value) => control.SetValue(IsResizeElementProperty, value);

        public static Boolean GetIsWidthSizable(FrameworkElement control) => Conversions.ToBoolean(control.GetValue(IsWidthSizableProperty));

        public static void SetIsWidthSizable(FrameworkElement control, Boolean value) => control.SetValue(IsWidthSizableProperty, value);

        public static Boolean GetIsHeightSizable(FrameworkElement control) => Conversions.ToBoolean(control.GetValue(IsHeightSizableProperty));

        public static void SetIsHeightSizable(FrameworkElement control, Boolean value) => control.SetValue(IsHeightSizableProperty, value);

        public static FrameworkElement GetResizeVisual(FrameworkElement control) => (FrameworkElement)control.GetValue(ResizeVisualProperty);

        public static void SetResizeVisual(FrameworkElement control, FrameworkElement value) => control.SetValue(ResizeVisualProperty, value);

        public static FrameworkElement GetPointReferenceElement(FrameworkElement control) => (FrameworkElement)control.GetValue(PointReferenceElementProperty);

        public static void SetPointReferenceElement(FrameworkElement control, FrameworkElement value) => control.SetValue(PointReferenceElementProperty, value);

        private static void OnIsResizeElementPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is FrameworkElement & args.NewValue is Boolean) 
            {
                if (!(Boolean)args.NewValue)
                {
                    ((FrameworkElement)obj).Loaded -= CreateAdorner;
                    RemoveResizeAdorners((UIElement)obj);
                    if (obj is System.Windows.Controls.Primitives.Popup)
                    {
                        ((System.Windows.Controls.Primitives.Popup)obj).Opened -= CreateAdorner;
                        RemoveResizeAdorners(((System.Windows.Controls.Primitives.Popup)obj).Child);
                    }
                    return;
                }
                // Si no se ha particularizado un Elemento de Referencia, usar el elemento que va adorned
                if (GetPointReferenceElement(obj as FrameworkElement) == null)
                {
                    SetPointReferenceElement(obj as FrameworkElement, obj as FrameworkElement);
                }

                if (((FrameworkElement)obj).IsLoaded)
                {
                    CreateAdorner(obj, (RoutedEventArgs)null);
                }
                else if (obj is System.Windows.Controls.Primitives.Popup)
                {
                    ((System.Windows.Controls.Primitives.Popup)obj).Opened -= CreateAdorner;
                    ((System.Windows.Controls.Primitives.Popup)obj).Opened += CreateAdorner;
                }
                else
                {
                    ((FrameworkElement)obj).Loaded += CreateAdorner;
                }
            }
        }

        private static void RemoveResizeAdorners(UIElement element)
        {
            if (element == null) return;
            System.Windows.Documents.AdornerLayer layer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(element);
            System.Windows.Documents.Adorner[] adorners = layer?.GetAdorners(element);
            if (adorners == null) return;
            foreach (System.Windows.Documents.Adorner adorner in adorners)
            {
                if (adorner is ResizeAdorner) layer.Remove(adorner);
            }
        }

        private static void CreateAdorner(object sender, EventArgs e)
        {
            var popup = (System.Windows.Controls.Primitives.Popup)sender;
            System.Windows.Documents.AdornerLayer.GetAdornerLayer(popup.Child).Add(new ResizeAdorner((UIElement)popup, popup.Child));
            popup.Opened -= CreateAdorner;
        }

        private static void CreateAdorner(object sender, RoutedEventArgs e)
        {
            var item = (FrameworkElement)sender;
            System.Windows.Documents.AdornerLayer adornerLayer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(item);
            if (adornerLayer.GetAdorners(item) == null)
            {
                adornerLayer.Add(new ResizeAdorner((UIElement)item));
                item.Loaded -= CreateAdorner;
            }
        }
    }
}
