using System;
using System.Collections.Generic;

#if SILVERLIGHT
    using System.Windows.Controls;
    using System.Windows;
using System.Windows.Media;
namespace IxvoTran.Reporting.Silverlight
#else
using System.Windows;
    using System.Windows.Data;
using System.Windows.Media;
namespace IxvoTran.Reporting.Wpf
#endif
{
    /// <summary>
    /// Represents a bar chart.
    /// </summary>
    public class BarChart : AxesChart
    {
        public BarChart()
        {
        }

        internal BarChart(BarChart other) : base(other)
        {
            this.BarType = other.BarType;
            this.TopLabels = other.TopLabels;
        }

        internal override void Render(Rect location, RenderTargetContext context)
        {
            System.Windows.Data.CollectionView view = System.Windows.Data.CollectionViewSource.GetDefaultView(this.DataContext) as System.Windows.Data.CollectionView;
            if (view == null)
            {
                return;
            }

            IxvoTran.Charting.Wpf.BarChart ch = new IxvoTran.Charting.Wpf.BarChart()
            {
                SnapsToDevicePixels = true,
                DataSource = view,
                Width = location.Width,
                Height = location.Height,
                Background = this.Background,
                BorderBrush = this.BorderBrush,
                BorderThickness = this.BorderThickness,
                CornerRadius = new CornerRadius(0),
                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                Title = "",
                TitleVisibility = Visibility.Collapsed,
                TitleMargin = new Thickness(0),
                PlotAreaMargin = new Thickness(0)
            };

            bool isY = this.BarType == IxvoTran.Charting.Wpf.BarType.Horizontal || this.BarType == IxvoTran.Charting.Wpf.BarType.HorizontalStack ||
               this.BarType == IxvoTran.Charting.Wpf.BarType.HorizontalOverlay;

            bool isValueOnX = this.BarType == IxvoTran.Charting.Wpf.BarType.Vertical || this.BarType == IxvoTran.Charting.Wpf.BarType.VerticalStack ||
                this.BarType == IxvoTran.Charting.Wpf.BarType.VerticalOverlay;

            IxvoTran.Charting.Wpf.Axis xAxis = new IxvoTran.Charting.Wpf.Axis()
            {
                LabelPath = this.XLabels,
                LabelType = this.XLabelType,
                Interval = this.XInterval

            };

 
            if (isValueOnX)
            {
                xAxis.MaxValue = view.Count;
            }

            xAxis.Title = "";
            ch.XAxes.Clear();
            ch.XAxes.Add(xAxis);

            IxvoTran.Charting.Wpf.Axis yAxis = new IxvoTran.Charting.Wpf.Axis()
            {
                LabelPath = this.YLabels,
                LabelType = this.YLabelType,
                Interval = this.YInterval,
            };
            if (isY)
            {
                yAxis.MaxValue = view.Count;
            }
            yAxis.Title = "";
            ch.YAxes.Clear();
            ch.YAxes.Add(yAxis);
            ch.Series.Clear();

            List<double> pos = new List<double>();
            for (int index = 1; index <= view.Count; index++)
            {
                pos.Add(index);
            }

            ch.BarType = this.BarType;
            var series = new IxvoTran.Charting.Wpf.BarSeries()
            {
               
            };
            series.XData.Clear();
            if (isValueOnX)
            {
                series.XData = new System.Windows.Media.DoubleCollection(pos);
            }
            series.XDataPath = this.XData == null ? "" : this.XData;
            series.YData.Clear();
            if (isY)
            {
                series.YData = new System.Windows.Media.DoubleCollection(pos);
            }
            series.YDataPath = this.YData == null ? "" : this.YData;
            series.TopLabelPath = this.TopLabels;

            if (this.Brushes != null)
            {
                for (int i = 0; i < this.Brushes.Count; i++)
                {
                    series.Fills.Add(this.Brushes[i]);
                    series.Strokes.Add(this.ChartStroke);
                }
            }
            else
            {
                series.Fills.Add(this.ChartBrush);
                series.Strokes.Add(this.ChartStroke);
            }
            series.StrokeThickness = this.ChartStrokeThickness;

            series.LabelFontFamily = Report.GetFontFamily(this);
            series.LabelBackground = this.LabelBackground;

            ch.Series.Add(series);

            bool render = true;
            UIElement result = ch;
            if (this.Report != null)
            {
                render = this.Report.TryPrerender(this, result, RectExtensions.GetSize(location), out result);
            }
            if (render)
            {
                context.RenderTarget.Render(result, location.Left, location.Top);
            }
        }

        internal override Chart CreateCopy()
        {
            return new BarChart(this);
        }

        #region Properties

        private static readonly Type ownerType = typeof(BarChart);

        /// <summary>
        /// The type of the bar chart.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The type of the bar chart.")]
        public IxvoTran.Charting.Wpf.BarType BarType
        {
            get { return (IxvoTran.Charting.Wpf.BarType)GetValue(BarTypeProperty); }
            set { SetValue(BarTypeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for BarType.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BarTypeProperty =
            DependencyProperty.Register(Localization.BarChart_BarTypeProperty, typeof(IxvoTran.Charting.Wpf.BarType), ownerType,
            new PropertyMetadata(IxvoTran.Charting.Wpf.BarType.Vertical));

        /// <summary>
        /// The name of the property or member of the bound object 
        /// that will supply the labels at the top of the bars.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The name of the property or member of the bound object that will supply " +
            "the labels at the top of the bars.")]
        public string TopLabels
        {
            get { return (string)GetValue(TopLabelsProperty); }
            set { SetValue(TopLabelsProperty, value); }
        }

        // Using a DependencyProperty as the backing store for TopLabels.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TopLabelsProperty =
            DependencyProperty.Register(Localization.BarChart_TopLabelsProperty, typeof(string), ownerType,
            new PropertyMetadata(null));

        #endregion

    }
}
