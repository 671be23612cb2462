/*
 * A WrapPanel that, after each arrange, recomputes a MaxItemWidth that children can bind to. When
 * RowCount is above 1, it also limits the panel's own MaxWidth based on the measured text widths
 * of its children. The recalculation is queued on the dispatcher at Render priority, so it runs
 * after the current arrange pass rather than inside it. A change to MaxCalculatedWidth queues the
 * same recalculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DorsaVel.Controls
{
    public class WrapPanelLimitChildrenSize : WrapPanel
    {
        public WrapPanelLimitChildrenSize()
        {
        }

        /// <summary>
        /// Defaults to 3 rows.
        /// </summary>
        public static readonly DependencyProperty RowCountProperty =
            DependencyProperty.Register("RowCount", typeof(int), typeof(WrapPanelLimitChildrenSize),
                new FrameworkPropertyMetadata(3));

        public int RowCount
        {
            get { return (int)GetValue(RowCountProperty); }
            set { SetValue(RowCountProperty, value); }
        }

        public static readonly DependencyProperty StartItemWidthProperty =
            DependencyProperty.Register("StartItemWidth", typeof(double), typeof(WrapPanelLimitChildrenSize),
                new FrameworkPropertyMetadata(250.0));

        public double StartItemWidth
        {
            get { return (double)GetValue(StartItemWidthProperty); }
            set { SetValue(StartItemWidthProperty, value); }
        }

        /// <summary>
        /// Read-only from outside; it is set only by RecalculateMaxWidth.
        /// </summary>
        private static readonly DependencyPropertyKey MaxItemWidthPropertyKey =
            DependencyProperty.RegisterReadOnly("MaxItemWidth", typeof(double), typeof(WrapPanelLimitChildrenSize),
            new FrameworkPropertyMetadata(250.0));

        public static readonly DependencyProperty MaxItemWidthProperty =
            MaxItemWidthPropertyKey.DependencyProperty;

        public double MaxItemWidth
        {
            get { return (double)GetValue(MaxItemWidthProperty); }
            private set { SetValue(MaxItemWidthPropertyKey, value); }
        }

        public static readonly DependencyProperty MaxCalculatedWidthProperty =
            DependencyProperty.Register("MaxCalculatedWidth", typeof(double), typeof(WrapPanelLimitChildrenSize),
                new FrameworkPropertyMetadata(400.0, (a, e) => OnMaxCalculatedWidthPropertyChanged((WrapPanelLimitChildrenSize)a, e)));

        public double MaxCalculatedWidth
        {
            get { return (double)GetValue(MaxCalculatedWidthProperty); }
            set { SetValue(MaxCalculatedWidthProperty, value); }
        }

        private static void OnMaxCalculatedWidthPropertyChanged(WrapPanelLimitChildrenSize wplcs, DependencyPropertyChangedEventArgs e)
        {
            wplcs.RecalculateMaxWidth();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Size newSize = base.ArrangeOverride(finalSize);
            // Every arrange queues a recalculation. If that recalculation changes MaxWidth, layout
            // runs again and queues one more.
            RecalculateMaxWidth();
            return newSize;
        }

        private void RecalculateMaxWidth()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this.Children.Count < 6) // Si elementos es menor que 6 usar StartItemWidth como ancho MAXIMO, si no la mitad
                    MaxItemWidth = StartItemWidth;
                else
                    MaxItemWidth = StartItemWidth / 2;

                // With RowCount of 1 or less, MaxWidth is left as it is and only MaxItemWidth is
                // updated.
                if (RowCount > 1) // Si filas es mayor que uno, calcular ancho maximo utilizado entre las columnas. Establecer MAXIMO ancho.
                {
                    // This is the number of items per row, rounded up; for example, 7 children and
                    // 3 rows give ceiling(7/3) = 3.
                    int cantidadElementosPorVez = (int)Math.Ceiling((double)(Children.Count) / (double)RowCount);
                    // Text widths are sorted from widest to narrowest, each is capped at
                    // MaxItemWidth, and only the widest row's worth is kept.
                    IEnumerable<double> tWrt = (from item in Children.Cast<object>()
                                                let control = (FrameworkElement)item
                                                let textWidth = control.GetTextWidth(control.GetAllTextBlocksText())
                                                orderby textWidth descending
                                                select textWidth)
                                               .ToList()
                                               .Select(a => Math.Min(a, MaxItemWidth))
                                               .Take(cantidadElementosPorVez);
                    // Each item gets 8 units of padding, and the panel adds 20 more. With 7
                    // children, StartItemWidth is halved from 250 to 125. Widths of 300, 120 and
                    // 90 are capped to 125, 120 and 90, giving 335 + 24 = 359. Adding 20 gives
                    // 379, and the smaller of 400 and 379 is 379.
                    double textsWidth = tWrt.Sum() + (tWrt.Count() * 8);
                    MaxWidth = Math.Min(MaxCalculatedWidth, textsWidth + 20);
                }
            }), DispatcherPriority.Render);
        }
    }
}
