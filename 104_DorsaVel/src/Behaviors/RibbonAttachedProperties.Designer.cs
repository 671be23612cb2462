using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ValmeZo;
using Microsoft.VisualBasic.CompilerServices;

namespace DorsaVel.Behaviors
{
    public  sealed class RibbonAttachedProperties
    {
        public static readonly DependencyProperty IgnoreRibbonRightClickProperty = DependencyProperty.RegisterAttached("IgnoreRibbonRightClick", typeof(bool), typeof(RibbonAttachedProperties), new FrameworkPropertyMetadata(false, OnIgnoreRibbonRightClickAttachedPropertyChanged));
        private static Dictionary<DevExpress.Xpf.Ribbon.RibbonControl, List<DependencyObject>> _RightClickIgnoreOnElements = new Dictionary<DevExpress.Xpf.Ribbon.RibbonControl, List<DependencyObject>>();


        public static void SetIgnoreRibbonRightClick(DependencyObject dp, bool value) => dp.SetValue(IgnoreRibbonRightClickProperty, value);

        [AttachedPropertyBrowsableForChildren]
        public static bool GetIgnoreRibbonRightClick(DependencyObject dp) => Conversions.ToBoolean(dp.GetValue(IgnoreRibbonRightClickProperty));

        private static void OnIgnoreRibbonRightClickAttachedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d != null)
            {
                var Ribbon = d.FindRibbon();
                if (Ribbon != null)
                {
                    if (Conversions.ToBoolean(Conversions.ToBoolean(e.NewValue) && !RightClickIgnoreOnElements.ContainsKey(Ribbon)))
                    {
                        RightClickIgnoreOnElements.Add(Ribbon, new List<DependencyObject>());
                        Ribbon.RibbonPopupMenuShowing += OnRibbonPopupMenuShowing;
                    }

                    List<DependencyObject> OnElements = RightClickIgnoreOnElements.GetIfExists(Ribbon, null);
                    if (Conversions.ToBoolean(e.NewValue))
                    {
                        OnElements.Add(d);
                    }
                    // habilita-deshabilita el Menu Contextual del Ribbon
                    else if (OnElements != null && OnElements.Contains(d))
                    {
                        OnElements.Remove(d);
                        if (OnElements.Count == 0)
                        {
                            Ribbon.RibbonPopupMenuShowing -= OnRibbonPopupMenuShowing;
                            RightClickIgnoreOnElements.Remove(Ribbon);
                        }
                    }

                }
            }

        }

        private static Dictionary<DevExpress.Xpf.Ribbon.RibbonControl, List<DependencyObject>> RightClickIgnoreOnElements
        {
            get
            {
                return _RightClickIgnoreOnElements;
            }
        }

        private static void OnRibbonPopupMenuShowing(object sender, DevExpress.Xpf.Ribbon.RibbonPopupMenuShowingEventArgs e)
        {
            List<DependencyObject> OnElements = RightClickIgnoreOnElements.GetIfExists((DevExpress.Xpf.Ribbon.RibbonControl)sender, null);
            var hitElement = VisualTreeHelper.HitTest((Visual)sender, Mouse.GetPosition(sender as IInputElement)).VisualHit;
            if (OnElements != null && (hitElement is DependencyObject))
            {
                if ((new[] { (DependencyObject)hitElement }.Concat(((DependencyObject)hitElement).VisualTreeAncestors<DependencyObject>()).ToList().Any(anc => OnElements.Contains(anc))))
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
