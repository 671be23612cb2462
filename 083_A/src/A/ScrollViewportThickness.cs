/*
 * Turns scroll metrics into a Thickness. Whenever Offset, Extent or ViewPort changes, a shared
 * callback recomputes the Left and Right sides, so the Left side holds the space before the
 * visible part and the Right side the space after it. Top and Bottom carry over from the current
 * Thickness value.
 */
using System.Windows;

namespace A
{
    internal class ScrollViewportThickness : DependencyObject
    {
        public static DependencyProperty OffsetProperty = 
                DependencyProperty.Register(
                "Offset", 
                typeof(double), 
                typeof(ScrollViewportThickness), 
                new PropertyMetadata(0.0, new PropertyChangedCallback(OnOffsetChanged)));

        public static DependencyProperty ExtentProperty =
                DependencyProperty.Register(
                "Extent",
                typeof(double),
                typeof(ScrollViewportThickness),
                new PropertyMetadata(0.0, new PropertyChangedCallback(OnExtentChanged)));

        public static DependencyProperty ViewPortProperty =
                DependencyProperty.Register(
                "ViewPort",
                typeof(double),
                typeof(ScrollViewportThickness),
                new PropertyMetadata(0.0, new PropertyChangedCallback(OnViewPortChanged)));

        /// <summary>
        /// Thickness has no change callback, so setting it directly triggers no recompute. The next
        /// change to Offset, Extent or ViewPort overwrites its Left and Right sides.
        /// </summary>
        public static DependencyProperty ThicknessProperty =
                DependencyProperty.Register(
                "Thickness",
                typeof(Thickness),
                typeof(ScrollViewportThickness));

        /// <summary>
        /// All three callbacks fire as soon as one value is set. Setting the three properties one
        /// after another therefore produces intermediate Thickness values along the way.
        /// </summary>
        private static void OnOffsetChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as ScrollViewportThickness).UpdateThickness();
        }

        public double Offset
        {
            get { return (double)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }

        private static void OnExtentChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as ScrollViewportThickness).UpdateThickness();
        }

        public double Extent
        {
            get { return (double)GetValue(ExtentProperty); }
            set { SetValue(ExtentProperty, value); }
        }

        private static void OnViewPortChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as ScrollViewportThickness).UpdateThickness();
        }

        public double ViewPort
        {
            get { return (double)GetValue(ViewPortProperty); }
            set { SetValue(ViewPortProperty, value); }
        }

        /// <summary>
        /// Example: with Offset 20, ViewPort 50 and Extent 100, Left is 20 and Right is 100 - (20 +
        /// 50) = 30. Nothing clamps the result, so Right goes below zero when Offset + ViewPort
        /// exceeds Extent.
        /// </summary>
        private void UpdateThickness()
        {
            // Thickness is a struct, so the code edits a copy and writes it back through SetValue.
            // That write is what raises the change on ThicknessProperty.
            Thickness t = Thickness;
            t.Left = Offset;
            t.Right = Extent - (Offset + ViewPort);
            Thickness = t;
        }

        public Thickness Thickness
        {
            get { return (Thickness)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }
    }
}
